/*
 * Lets an administrator view a news or product comment, or an advisory entry, and write or change
 * the administrator reply to it. On first load, InitData checks that the matching service and the
 * owning category's reply flag are on, then fills in the original text and any existing reply. On
 * submit, lbSubmit_Click updates or inserts the reply row and copies its text into the original's
 * ReplyContent, all inside one transaction. Both methods read the same option, nId and Id query
 * values and pick the comment table from the navigation's data type. Both find the reply as the
 * row whose ParentID is the comment Id, with UserId 0 and the matching DataType.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using SolteVex.Site.Business;
using SolteVex.Site.Business.Navigate.Public;
using static SolteVex.Site.Business.SiteBackGroundLogic;
using SolteVex.Site.Service;
using Shove.DatabaseFactory;
using Shove._Security;
using Shove;

public partial class CommentEdit1 : AdminBasePage
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // Only the first load fills the boxes, so that on postback the reply typed into
        // tbReplyContent survives and reaches lbSubmit_Click.
        if (!IsPostBack)
        {
            InitData();
        }
    }

    private void InitData()
    {
        string option = Request["option"] == null ? string.Empty : Request["option"].ToString();
        // A missing or unparsable nId or Id becomes -1, which is passed unchanged to
        // Navigate.Create and to the Id lookup below.
        int nId = Request["nId"] == null ? -1 : Shove._Convert.StrToInt(Request["nId"].ToString(), -1);
        long commentId = Request["Id"] == null ? -1 : Shove._Convert.StrToLong(Request["Id"].ToString(), -1);

        string commentTable = string.Empty;
        string ownerField = string.Empty;
        // Stays -1 when option is neither comment nor advisory; then neither reply-flag check
        // below applies, and the reply lookup matches DataType=-1.
        int typeId = -1;

        Navigate nav = Navigate.Create(nId);
        if (option == "comment")//编辑评论
        {
            if (!SitePublicValue.Service.IsOpenComments)
            {
                EIMS3_BPublicFunction.CloseDialog("未开启评论服务", false);
                return;
            }
            this.contentLabel.Text = "评论内容：";
            typeId = (int)DataCommentEnum.comment;
        }
        else if (option == "advisory")//编辑咨询意见
        {
            if (!SitePublicValue.Service.IsOpenAdvisory)
            {
                EIMS3_BPublicFunction.CloseDialog("未开启咨询服务", false);
                return;
            }
            this.contentLabel.Text = "咨询内容：";
            typeId = (int)DataCommentEnum.advisory;
        }

        // Only news and product navigations have comment tables; ownerField names the column in
        // the comment row that holds the commented item's Id, which is used below to find that
        // item's category.
        switch (nav.DataTypeId)
        {
            case (int)DataTypeEnum.News:
                commentTable = "T_NewsComments";
                ownerField = "NewsId";
                break;
            case (int)DataTypeEnum.Product:
                commentTable = "T_ProductComments";
                ownerField = "ProductID";
                string images = string.Empty;
                // The product comment's image names come from ProductComment.Current() as one
                // comma-separated string; each piece is attribute-encoded and becomes a 60x60
                // thumbnail under Private/Comment.
                string commentImages = ProductComment.Current().Images;
                string[] imageArray = commentImages.Split(',');
                for (int i = 0; i < imageArray.Length; i++)
                {
                    images += "<img src='../../../Private/Comment/" + HttpUtility.HtmlAttributeEncode(imageArray[i]) + "' width='60' height='60' style='margin-right:10px;' />";
                }
                this.commentImages.InnerHtml = images;
                break;
            default:
                EIMS3_BPublicFunction.Alert(this.Page, nav.DataType + "不存在评论");
                return;
        }

        BackLogic backLogic = new BackLogic();
        string where = string.Empty;
        DataTable dt = backLogic.GetTableByNameWithCondition(commentTable, "Id=" + commentId, out where);
        if (dt == null || dt.Rows.Count == 0)
        {
            EIMS3_BPublicFunction.Alert(this.Page, "未知的评论");
            return;
        }

        // Finds the category of the commented item: the subquery takes the item's TypeId from the
        // content table. For example, a comment with NewsId 42 yields the category whose Id equals
        // the TypeId of news row 42; that category row carries the reply-permission flags.
        DataTable ownerDt = backLogic.GetTableByNameWithCondition(nav.TypeTable, "Id in (select TypeId from " + nav.ContentTable + " where Id=" + dt.Rows[0][ownerField].ToString() + ")", out where);
        if (ownerDt == null || ownerDt.Rows.Count == 0)
        {
            EIMS3_BPublicFunction.CloseDialog("不存在的" + nav.DataType, false);
            return;
        }
        // Reply flags that are missing or unparsable count as false, so an unset column closes the
        // dialog.
        if (option == "comment" && !Shove._Convert.StrToBool(ownerDt.Rows[0]["isAllowReplyComments"].ToString(), false))
        {
            EIMS3_BPublicFunction.CloseDialog("未开启回复功能", false);
            return;
        }
        if (option == "advisory" && !Shove._Convert.StrToBool(ownerDt.Rows[0]["IsAllowReplyAdvisory"].ToString(), false))
        {
            EIMS3_BPublicFunction.CloseDialog("未开启回复功能", false);
            return;
        }

        tbContent.Text = dt.Rows[0]["Content"].ToString();
        // The existing administrator reply is the child row that lbSubmit_Click writes with UserId
        // 0; only the first match is shown.
        dt = backLogic.GetTableByNameWithCondition(commentTable, "[ParentID]=" + commentId + " and UserId=0 and DataType=" + typeId, out where);
        if (dt != null && dt.Rows.Count > 0)
        {
            tbReplyContent.Text = dt.Rows[0]["content"].ToString();
        }
    }

    /// <summary>
    /// Checks only that the navigation is news or product and that the reply is non-empty; the
    /// service and reply-flag checks are done in InitData.
    /// </summary>
    protected void lbSubmit_Click(object sender, EventArgs e)
    {
        string option = Request["option"] == null ? string.Empty : Request["option"].ToString();
        int nId = Request["nId"] == null ? -1 : Shove._Convert.StrToInt(Request["nId"].ToString(), -1);
        long commentId = Request["Id"] == null ? -1 : Shove._Convert.StrToLong(Request["Id"].ToString(), -1);

        string commentTable = string.Empty;
        string ownerField = string.Empty;
        // Defaults to comment, so an unknown option saves the reply with the comment DataType,
        // whereas in InitData it stays -1.
        int typeId = (int)DataCommentEnum.comment;
        Navigate nav = Navigate.Create(nId);
        if (nav.DataTypeId == (int)DataTypeEnum.News)
        {
            commentTable = "T_NewsComments";
            ownerField = "NewsId";
        }
        else if (nav.DataTypeId == (int)DataTypeEnum.Product)
        {
            commentTable = "T_ProductComments";
            ownerField = "ProductID";
        }
        else
        {
            return;
        }

        if (option == "comment")
        {
            typeId = (int)DataCommentEnum.comment;
        }
        else if (option == "advisory")
        {
            typeId = (int)DataCommentEnum.advisory;
        }
        // The trimmed text is filtered before the empty check, so the check applies to the
        // filtered text.
        string content = Shove._Web.Utility.FilteSqlInfusion(tbReplyContent.Text.Trim());
        if (string.IsNullOrEmpty(content))
        {
            EIMS3_BPublicFunction.Alert(this.Page, "评论内容不能为空!");
            return;
        }

        FactoryManager fm = new FactoryManager();
        Factory factory = fm.factory;

        // All writes below share this transaction; the reply row and the original's ReplyContent
        // are committed together only when the final update succeeds.
        factory.BeginTransaction();
        long result = -1;
        try
        {
            // An existing reply is updated in place, refreshing its DateTime and Content, so a
            // second submit overwrites the reply instead of adding another.
            DataTable dt = factory.Open(commentTable, null, "[ParentID]=" + commentId + " and UserId=0 and DataType=" + typeId, "", 0, 0);
            if (dt != null && dt.Rows.Count > 0)
            {
                result = factory.Update(commentTable, new Factory.FieldCollect("DateTime", "Content"), new Factory.FieldValueCollect(SitePublicFunction.FormatDateTimeToString(DateTime.Now), content), "[ParentID]=" + commentId + " and UserId=0 and DataType=" + typeId);
                if (result <= 0)
                {
                    factory.RollbackTranscation();
                    factory.Close();
                    EIMS3_BPublicFunction.Alert(this.Page, "未知的评论!");
                    return;
                }
            }
            else
            {
                // No reply exists yet, so the original comment is loaded to copy its owner Id into
                // the new reply row; if the comment is missing, the handler stops here.
                dt = factory.Open(commentTable, null, "Id=" + commentId, "", 0, 0);
                if (dt == null || dt.Rows.Count == 0)
                {
                    factory.Close();
                    EIMS3_BPublicFunction.Alert(this.Page, "未知的评论!");
                    return;
                }

                // Field names and values pair by position. The reply gets the current time, the
                // fixed administrator nickname and UserId 0, the marker the reply lookups use. It
                // also gets the original's owner Id (-1 if unparsable), ParentId set to commentId,
                // and the chosen DataType.
                result = factory.Insert(commentTable,
                    new Factory.FieldCollect("DateTime", "NickName", "UserId", ownerField, "Content", "ParentId", "DataType"),
                    new Factory.FieldValueCollect(SitePublicFunction.FormatDateTimeToString(DateTime.Now), "管理员", 0, Shove._Convert.StrToLong(dt.Rows[0][ownerField].ToString(), -1), content, commentId, typeId));
                if (result <= 0)
                {
                    factory.RollbackTranscation();
                    factory.Close();
                    EIMS3_BPublicFunction.Alert(this.Page, "未知的评论!");
                    return;
                }
            }

            // Copies the reply text onto the original comment. This result alone decides commit or
            // rollback below, because earlier failures have already returned.
            result = factory.Update(commentTable, new Factory.FieldCollect("ReplyContent"), new Factory.FieldValueCollect(content), "Id=" + commentId);
        }
        catch (Exception ex)
        {
            factory.RollbackTranscation();
            factory.Close();
            SitePublicFunction.RecordError(ex);
            EIMS3_BPublicFunction.CloseDialog("回复失败，出现异常!", false);
            return;
        }

        if (result > 0)
        {
            factory.CommitTranscation();
            factory.Close();
            EIMS3_BPublicFunction.CloseDialog("回复成功!", false);
        }
        else
        {
            factory.RollbackTranscation();
            factory.Close();
            EIMS3_BPublicFunction.CloseDialog("回复失败!", false);
        }
    }
}
