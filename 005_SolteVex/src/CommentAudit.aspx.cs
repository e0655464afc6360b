/*
 * Dialog page for auditing comments on news or product items. The column id nId picks the table:
 * T_NewsComments for news columns and T_ProductComments for product columns. With way 1, the first
 * load reads the comment with the given Id and shows its audit text and pass or fail state. On
 * submit, lnkbtnSubmit_Click checks the text and radio choice. Then, inside one transaction, it
 * sets AuditId, Status, AuditResult and IsShow on that comment (way 1) or on the rows matching the
 * posted cnd (way 2), and reports back to the parent dialog.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Shove;
using Shove.DatabaseFactory;
using Shove._Web;
using SolteVex.Site.Business;
using SolteVex.Site.Service;
using SolteVex.Site.Business.Navigate.Public;
using SolteVex.Site.Business.Navigate.AdminRule;
using SolteVex.Site.Business.Navigate.Base;
using static SolteVex.Site.Business.SiteBackGroundLogic;

public partial class CommentAudit : AdminBasePage
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            //审核方式
            int way = _Convert.StrToInt(Request["way"], 0);
            // Only single-comment audits preload data; for way 2 the form starts blank.
            if (way == 1)
            {
                // Resolves to the private DataBind below, which hides the base control's
                // data-binding method inside this class.
                this.DataBind();
            }
        }
    }
    private void DataBind()
    {
        string option = Request["option"] == null ? string.Empty : Request["option"].ToString();
        //栏目Id
        int nId = Request["nId"] == null ? -1 : _Convert.StrToInt(Request["nId"].ToString(), -1);
        //资料Id
        long Id = Request["Id"] == null ? -1 : _Convert.StrToLong(Request["Id"].ToString(), -1);
        string table = string.Empty;
        Navigate navigate = Navigate.Create(nId);        
        // The comment-service check applies only when option is "comment"; other option values
        // skip it.
        if (option == "comment" && !SitePublicValue.Service.IsOpenComments)
        {
            EIMS3_BPublicFunction.CloseDialog("未开启评论服务", false);
            return;
        }
        // Columns of any other data type alert and stop, because only news and product items carry
        // comments.
        if (navigate.DataTypeId == (int)SitePublicEnum.NavigateDataType.News)
        {
            table = "T_NewsComments";
        }
        else if (navigate.DataTypeId == (int)SitePublicEnum.NavigateDataType.Product)
        {
            table = "T_ProductComments";
        }
        else
        {
            EIMS3_BPublicFunction.Alert(this.Page, navigate.DataType + "不存在评论");
            return;
        }
        BackLogic backLogic = new BackLogic();
        string error = string.Empty;
        DataTable commentDt = backLogic.GetTableByNameWithCondition(table, "Id=" + Id, out error);
        //先判断该条评论是否存在
        if (commentDt == null || commentDt.Rows.Count == 0)
        {
            EIMS3_BPublicFunction.Alert(this.Page, "未知的评论");
            return;
        }
        this.txtAuditComment.Text = commentDt.Rows[0]["AuditResult"].ToString();
        // An unparseable Status reads as 0. Any status other than 通过 or 未通过 leaves both radios
        // unchecked, so the admin must choose before submitting.
        int status = _Convert.StrToInt(commentDt.Rows[0]["Status"].ToString(),0);
        if (status == (int)SitePublicEnum.CommentStatus.通过)
        {
            this.radPass.Checked = true;
        }
        else if (status == (int)SitePublicEnum.CommentStatus.未通过)
        {
            this.radNOPass.Checked = true;
        }
    }
    protected void lnkbtnSubmit_Click(object sender, EventArgs e)
    {
        //审核方式
        int way = _Convert.StrToInt(Request["way"], 0);
        int status = 0;
        bool ifShow = false;
        //审核结果
        string result = Shove._Web.Utility.FilteSqlInfusion(this.txtAuditComment.Text.Trim());
        if (string.IsNullOrEmpty(result))
        {
            EIMS3_BPublicFunction.Alert(this.Page, "评论内容不能为空!");
            return;
        }
        // A passed comment is made visible (IsShow true) and a failed one hidden; without a choice
        // the submit stops.
        if (radPass.Checked)
        {
            ifShow = true;
            status = (int)SitePublicEnum.CommentStatus.通过;
        }
        else if (radNOPass.Checked)
        {
            ifShow = false;
            status = (int)SitePublicEnum.CommentStatus.未通过;
        }
        else
        {
            EIMS3_BPublicFunction.Alert(this.Page, "请选择评论审核结果!");
            return;
        }
        string option = Request["option"] == null ? string.Empty : Request["option"].ToString();
        //栏目Id
        int nId = Request["nId"] == null ? -1 : _Convert.StrToInt(Request["nId"].ToString(), -1);
        //资料Id
        long Id = Request["Id"] == null ? -1 : _Convert.StrToLong(Request["Id"].ToString(), -1);
        string table = string.Empty;
        string condition = string.Empty;
        Navigate navigate = Navigate.Create(nId);

        if (navigate.DataTypeId == (int)SitePublicEnum.NavigateDataType.News)
        {
            table = "T_NewsComments";
        }
        else if (navigate.DataTypeId == (int)SitePublicEnum.NavigateDataType.Product)
        {
            table = "T_ProductComments";
        }
        else
        {
            // Other data types return without any message on submit.
            return;
        }
        // Way 1 targets the single Id, and way 2 uses the posted cnd text as the whole WHERE
        // condition. Any other way leaves the condition empty.
        if (way == 1)
        {
            condition = "Id=" + Id;
        }
        else if (way == 2)
        {
            condition = Request["cnd"] == null ? string.Empty : Request["cnd"].ToString();
        }
        Factory dbFactory = new FactoryManager().factory;
        // The update runs inside a transaction that is either committed or rolled back on every
        // path, and the factory is closed each time.
        dbFactory.BeginTransaction();
        long count = -1;
        try
        {
            //设置评论为已审核状态
            count = dbFactory.Update(table, new Factory.FieldCollect(new string[] { "AuditId", "Status", "AuditResult", "IsShow" }),
                      new Factory.FieldValueCollect(new object[] { AdminUser.Current().ID, status, txtAuditComment.Text, ifShow }), condition);
            // Only a negative count is treated as failure; an update that touches 0 rows still
            // commits and reports success.
            if (count < 0)
            {
                dbFactory.RollbackTranscation();
                dbFactory.Close();
                // The alert includes the condition text, so the admin sees which filter failed.
                EIMS3_BPublicFunction.Alert(this.Page, "未知的评论!我是查询条件：" + condition);
                return;
            }
        }
        catch (Exception ex)
        {
            dbFactory.RollbackTranscation();
            dbFactory.Close();
            SitePublicFunction.RecordError(ex);
            EIMS3_BPublicFunction.CloseDialog("审核失败，出现异常!", false);
            return;
        }
        // The transaction is committed before the parent dialog is told the audit succeeded.
        if (count >= 0)
        {
            dbFactory.CommitTranscation();
            dbFactory.Close();
            //success
            Response.Write("<script type=\"text/javascript\" language=\"javascript\">window.parent.JqueryDialog.SubmitCompleted ('审核成功', 'true', 'true');</script>");
            return;
        }
        dbFactory.RollbackTranscation();
        dbFactory.Close();
        EIMS3_BPublicFunction.CloseDialog("审核失败!", false);
    }
}
