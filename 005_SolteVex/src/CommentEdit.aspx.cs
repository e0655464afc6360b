/*
 * Admin dialog for replying to a comment or advisory entry on news or product content. On the
 * first request, InitData checks the site-wide service switch and picks the comments table from
 * the navigation data type. It then loads the comment, checks that the owning type record allows
 * replies, and shows the comment with any existing admin reply. lbSubmit_Click repeats the table
 * choice from the same "option", "nId" and "Id" query values. Inside one transaction, it updates
 * the existing admin reply row or inserts a new one, then copies the reply text into the original
 * comment's ReplyContent. It commits only when that last update affects rows.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Shove;
using SolteVex.Site.Business.Navigate.Public;
using SolteVex.Site.Business;
using Shove;
using static SolteVex.Site.Business.SiteBackGroundLogic;
using Shove.DatabaseFactory;
using SolteVex.Site.Business.Navigate.Base;
using SolteVex.Site.Business.Navigate.Others;
using SolteVex.Web.UI;
using SolteVex.Web.UI.WebControls;
using _Web = Shove._Web;

public class CommentEdit : AdminBasePage
{
    protected Label contentLabel;
    protected TextBox tbContent;
    protected TextBox tbReplyContent;
    protected HtmlTableRow replyTr;
    protected LinkButton lbSubmit;
    protected HtmlForm form1;

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            InitData();
        }
    }

    private void InitData()
    {
        // option selects comment or advisory handling; DataType 1 or 2 is the value later matched
        // against the DataType column to find the admin reply.
        SitePublicEnum.Model option = (SitePublicEnum.Model)(_Convert.StrToInt(Request["option"], -1));
        long nid = _Convert.StrToInt(Request["nId"], -1);
        long id = _Convert.StrToLong(Request["Id"], -1);

        string table = string.Empty;
        string field = string.Empty;
        int DataType = -1;
        Navigate navigate = Navigate.Create(nid);

        // Any other option leaves DataType at -1 and the label unchanged, so the reply lookup
        // searches with DataType=-1.
        switch (option)
        {
            case SitePublicEnum.Model.comment:
                {
                    // With the service switched off, the dialog closes before anything is loaded.
                    if (!SitePublicValue.Service.IsOpenComments)
                    {
                        EIMS3_BPublicFunction.CloseDialog("未开启评论服务");
                        return;
                    }
                    contentLabel.Text = "评论内容：";
                    DataType = 1;
                    break;
                }
            case SitePublicEnum.Model.advisory:
                {
                    if (!SitePublicValue.Service.IsOpenAdvisory)
                    {
                        EIMS3_BPublicFunction.CloseDialog("未开启咨询服务");
                        return;
                    }
                    contentLabel.Text = "咨询内容：";
                    DataType = 2;
                    break;
                }
        }

        // DataTypeId 2 uses the news comment table and 1 the product one; field names the column
        // in that table that points at the commented content row.
        if (navigate.DataTypeId == 2)
        {
            table = "T_NewsComments";
            field = "NewsId";
        }
        else if (navigate.DataTypeId == 1)
        {
            table = "T_ProductComments";
            field = "ProductID";
        }
        else
        {
            EIMS3_BPublicFunction.Alert(this.Page, navigate.DataType + "不存在评论");
            return;
        }

        BackLogic backLogic = new BackLogic();
        string strError = string.Empty;

        // The comment row is fetched by Id; its field column then leads to the content item.
        DataTable dt = backLogic.GetTableByNameWithCondition(table, "Id=" + id, out strError);
        if (dt == null || dt.Rows.Count == 0)
        {
            EIMS3_BPublicFunction.Alert(Page, "未知的评论");
            return;
        }

        // The subquery goes from comment to content row to type row: for a comment whose NewsId is
        // 30, it loads the type row whose Id equals the TypeId of content row 30. That type row
        // carries the per-category reply switches checked below.
        DataTable tempTable = backLogic.GetTableByNameWithCondition(navigate.TypeTable, "Id in (select TypeId from " + navigate.ContentTable + " where Id=" + dt.Rows[0][field] + ")", out strError);
        if (tempTable == null || tempTable.Rows.Count == 0)
        {
            EIMS3_BPublicFunction.CloseDialog("不存在的" + navigate.DataType);
            return;
        }

        // The switch is parsed with false as the fallback, so a missing or unparsable value blocks
        // replying.
        if ((option == SitePublicEnum.Model.comment) && !_Convert.StrToBool(tempTable.Rows[0]["isAllowReplyComments"].ToString(), false))
        {
            EIMS3_BPublicFunction.CloseDialog("未开启回复功能");
            return;
        }
        if ((option == SitePublicEnum.Model.advisory) && !_Convert.StrToBool(tempTable.Rows[0]["IsAllowReplyAdvisory"].ToString(), false))
        {
            EIMS3_BPublicFunction.CloseDialog("未开启回复功能");
            return;
        }

        tbContent.Text = dt.Rows[0]["Content"].ToString();

        // An admin reply is a child row whose ParentID is the comment id, with UserId 0 and the
        // same DataType; the first match pre-fills the reply box.
        dt = backLogic.GetTableByNameWithCondition(table, "[ParentID]=" + id + " and UserId=0 and DataType=" + DataType, out strError);
        if (dt != null && dt.Rows.Count > 0)
        {
            tbReplyContent.Text = dt.Rows[0]["content"].ToString();
        }

    }

    protected void lbSubmit_Click(object sender, EventArgs e)
    {
        SitePublicEnum.Model option = (SitePublicEnum.Model)(_Convert.StrToInt(Request["option"], -1));
        // The query values are read again because nothing computed in InitData is kept across the
        // postback.
        int nid = Request["nId"] == null ? -1 : _Convert.StrToInt(Request["nId"].ToString(), -1);
        long id = Request["Id"] == null ? -1 : _Convert.StrToLong(Request["Id"].ToString(), -1);
        string table = string.Empty;
        string field = string.Empty;
        // dataType starts at 1, so any option other than advisory is saved as a comment reply.
        int dataType = 1;


        Navigate navigate = Navigate.Create(nid);

        if (navigate.DataTypeId == 2)
        {
            table = "T_NewsComments";
            field = "NewsId";
        }
        else if (navigate.DataTypeId == 1)
        {
            table = "T_ProductComments";
            field = "ProductID";
        }
        else
        {
            // An unsupported data type returns without a message here; InitData has already
            // alerted on the first load.
            return;
        }

        if (option == SitePublicEnum.Model.comment)
        {
            dataType = 1;
        }
        else if (option == SitePublicEnum.Model.advisory)
        {
            dataType = 2;
        }

        // The empty check runs on the filtered text, so input that the filter reduces to nothing
        // is rejected too.
        string content = _Web.Utility.FilteSqlInfusion(tbReplyContent.Text.Trim());
        if (string.IsNullOrEmpty(content))
        {
            EIMS3_BPublicFunction.Alert(Page, "评论内容不能为空!");
            return;
        }

        FactoryManager fm = new FactoryManager();

        Factory factory = fm.factory;
        // The writes below share this transaction; each failure path closes the factory, and those
        // after a write also roll back.
        factory.BeginTransaction();

        long result = -1;
        try
        {
            // An existing admin reply gets new DateTime and Content values; otherwise a reply row
            // is inserted.
            DataTable dt = factory.Open(table, null, "[ParentID]=" + id + " and UserId=0 and DataType=" + dataType, "", 0, 0);
            if (dt != null && dt.Rows.Count > 0)
            {
                result = factory.Update(table, new Factory.FieldCollect(new string[] { "DateTime", "Content" }), new Factory.FieldValueCollect(new object[] { SitePublicFunction.FormatDateTimeToString(DateTime.Now), content }), "[ParentID]=" + id + " and UserId=0 and DataType=" + dataType);

                // Zero affected rows means the reply row vanished, so the transaction is rolled
                // back.
                if (result <= 0)
                {
                    factory.RollbackTranscation();
                    factory.Close();
                    EIMS3_BPublicFunction.Alert(Page, "未知的评论!");
                    return;
                }
            }
            else
            {
                // Confirms the original comment exists and supplies the content id copied into the
                // new reply.
                dt = factory.Open(table, null, "Id=" + id, "", 0, 0);
                if (dt == null || dt.Rows.Count == 0)
                {
                    factory.Close();
                    EIMS3_BPublicFunction.Alert(Page, "未知的评论!");
                    return;
                }

                // The new row uses the admin nickname, UserId 0, ParentId set to the comment id
                // and the current dataType, the same keys the lookups above use to find it again;
                // the content id is parsed with -1 as the fallback.
                result = factory.Insert(table, new Factory.FieldCollect(new string[] { "DateTime", "NickName", "UserId", field, "Content", "ParentId", "DataType" }), new Factory.FieldValueCollect(new object[] { SitePublicFunction.FormatDateTimeToString(DateTime.Now), "管理员", 0, _Convert.StrToLong(dt.Rows[0][field].ToString(), -1), content, id, dataType }));


                if (result <= 0)
                {
                    factory.RollbackTranscation();
                    factory.Close();
                    EIMS3_BPublicFunction.Alert(Page, "未知的评论!");
                    return;
                }
            }

            // This update's affected count alone decides commit or rollback below, so the reply
            // write above is undone if the original comment receives no ReplyContent.
            result = factory.Update(table, new Factory.FieldCollect(new string[] { "ReplyContent" }), new Factory.FieldValueCollect(new object[] { content }), "Id=" + id);
        }
        catch (Exception ex)
        {
            // Any exception rolls back, records the error and closes the dialog with a failure
            // message.
            factory.RollbackTranscation();
            factory.Close();
            SitePublicFunction.RecordError(ex);
            EIMS3_BPublicFunction.CloseDialog("回复失败，出现异常!");
            return;
        }

        // result here comes only from the ReplyContent update.
        if (result > 0)
        {
            factory.CommitTranscation();
            factory.Close();
            EIMS3_BPublicFunction.CloseDialog("回复成功!");
        }
        else
        {
            factory.RollbackTranscation();
            factory.Close();
            EIMS3_BPublicFunction.CloseDialog("回复失败!");
        }
    }
}
