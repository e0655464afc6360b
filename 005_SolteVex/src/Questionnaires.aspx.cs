/*
 * An admin page that shows questionnaire statistics for one navigation item. On first load,
 * BindData reads option, nId and Id from the request, shows the name of row Id from the
 * navigation's type table, and fills CompanyList with questionnaire types. GetViewStatistical then
 * binds the question list for the selected type, optionally narrowed by a typeId list. As each
 * question row is bound, rptDataStatistical_ItemDataBound fills a nested repeater with that
 * question's answer percentages, based on the row's participant count.
 */
using System;
using System.Data;
using System.Web;
using System.Collections.Generic;
using System.Web.UI.WebControls;
using Shove;
using Shove.Database;
using Shove.DatabaseFactory;
using SolteVex.Site.Business;
using SolteVex.Site.Business.Navigate;
using SolteVex.Site.Business.Navigate.Public;
using SolteVex.Site.Business.Navigate.Field;
using static SolteVex.Site.Business.SiteBackGroundLogic;
using SolteVex.Site.Business.Navigate.Base;
using Questionnaire = SolteVex.Site.Business.SiteBackGroundLogic.Questionnaire;
public partial class Admin_Edit_Questionnaires : AdminBasePage
{
    public String option = "";
    public String nId = "";
    public String id = "";

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            BindData();
            // After BindData, CompanyList.Text is the selected type id; it is 0 when the list is
            // empty or BindData returned early.
            int companyId = _Convert.StrToInt(CompanyList.Text, 0);
            GetViewStatistical(companyId);
        }
    }

    protected void BindData()
    {
        // All three query values are required; if any is missing, the name and list stay unbound
        // and the statistics load with parent id 0.
        if (HttpContext.Current.Request["option"] == null)
        {
            return;
        }

        if (HttpContext.Current.Request["nId"] == null)
        {
            return;
        }

        if (HttpContext.Current.Request["Id"] == null)
        {
            return;
        }

        this.option = HttpContext.Current.Request["option"].ToString().ToLower();
        this.nId = HttpContext.Current.Request["nId"].ToString();
        this.id = HttpContext.Current.Request["Id"];

        // int.Parse throws when nId is not numeric, unlike the tolerant parsing used for Id.
        Navigate navigate = Navigate.Create(int.Parse(nId));
        //查询问卷调查列表
        DataTable dt = GetDataTable(navigate.TypeTable, "Id=" + _Convert.StrToLong(id, 0), "");
        if (dt == null || dt.Rows.Count == 0)
        {
            return;
        }

        lbName.Text = dt.Rows[0]["Name"].ToString();

        //查询问卷调查类型标题
        Questionnaire bll = new Questionnaire();
        String outInfo = string.Empty;
        // This keeps only types whose Id appears as RelatedId in detail rows belonging to this
        // navigation's types, ordered by Id and then ParentId.
        dt = bll.GetQuestionnaireType("Id in ( SELECT DISTINCT RelatedId from T_QuestionnaireDetail where TypeId " +
              "in (select Id from T_QuestionnaireTypes where NavigateId=" + this.nId + "))", "Id ASC,ParentId ASC", out outInfo);
        CompanyList.DataSource = dt;
        CompanyList.DataTextField = "Name";
        CompanyList.DataValueField = "Id";
        CompanyList.DataBind();
    }

    /// <summary>
    /// 获取数据表查询对象
    /// </summary>
    /// <param name="table">数据表名</param>
    /// <param name="condition">条件</param>
    /// <param name="order">排序</param>
    /// <returns></returns>
    protected DataTable GetDataTable(string table, string condition, string order)
    {
        // The method returns null when Open throws; the connection is closed on both paths before
        // the error is passed to SysError.
        DataTable dt = null;
        Factory db = new FactoryManager().factory;
        try
        {
            dt = db.Open(table, null, condition, order, 0, 0);
            db.Close();
        }
        catch (Exception e)
        {
            db.Close();
            SitePublicFunction.SysError(e);
        }
        return dt;
    }

    /// <summary>
    /// 获取问卷调查类型列表
    /// </summary>
    /// <param name="ParentId"></param>
    /// <returns></returns>
    public DataTable GetTypeList(int ParentId)
    {
        Questionnaire bill = new Questionnaire();
        string query = string.Empty;
        // This returns the types whose ParentId equals the argument; the query text from the out
        // parameter is discarded.
        return bill.GetQuestionnaireType("ParentId=" + ParentId.ToString(), "", out query);
    }

    /// <param name="condition"></param>
    /// <returns></returns>
    public DataTable GetViewByCondition(string condition)
    {
        Questionnaire bill = new Questionnaire();
        string query = string.Empty;
        // The condition is passed through unchanged, and the out query text is discarded.
        return bill.GetQuestionnaireByCondition(condition, 0, 0, out query);
    }
    /// <summary>
    /// 获取统计结果列表
    /// </summary>
    public void GetViewStatistical(int parentId)
    {
        string typeIdsCond = string.Empty;
        if (Request["typeId"] != null)
        {
            // For example, typeId "3, 7,x" becomes "Id in (3,7)"; without typeId the condition
            // stays empty.
            typeIdsCond = "Id in (" + ToIdList(Request["typeId"].ToString()) + ")";
        }
        Questionnaire bill = new Questionnaire();
        bool hasQuestions = false;
        string query = string.Empty;
        rptDataStatistical.DataSource = bill.GetQuestionnaireQuestions(typeIdsCond, parentId, out hasQuestions, out query);
        rptDataStatistical.DataBind();
        // The question heading is shown only when the business call reports that questions exist.
        nameTypeTitle.Visible = hasQuestions;
    }

    /// <summary>
    /// Only parts that parse as long are kept, trimmed and reformatted, then joined with commas;
    /// for example, " 12,abc,5" gives "12,5".
    /// </summary>
    private static string ToIdList(string ids)
    {
        List<string> list = new List<string>();
        foreach (string part in ids.Split(','))
        {
            long value;
            if (long.TryParse(part.Trim(), out value))
            {
                list.Add(value.ToString());
            }
        }
        return string.Join(",", list.ToArray());
    }

    /// <summary>
    /// 类别内容问题列表，在绑定时触发
    /// </summary>
    /// <param name="sender">Repeater</param>
    /// <param name="e">RepeaterItemEventArgs</param>
    protected void rptDataStatistical_ItemDataBound(object sender, RepeaterItemEventArgs e)
    {
        // Header, footer and separator items are skipped, since only data rows carry a
        // DataRowView.
        if (e.Item.ItemType == ListItemType.AlternatingItem || e.Item.ItemType == ListItemType.Item)
        {
            Repeater rptStatistical = e.Item.FindControl("rptStatisticalDetails") as Repeater;
            if (rptStatistical == null)
            { return; }
            DataRowView drv = (DataRowView)e.Item.DataItem;
            string typeId = drv["Id"].ToString();
            Questionnaire questionnaire = new Questionnaire();
            string query = string.Empty;
            // PartiNumber falls back to 0 when it is not numeric, and each bound question row runs
            // its own percentage query.
            rptStatistical.DataSource = questionnaire.GetQuestionnaireQuestionPercent("TypeId=" + typeId, _Convert.StrToLong(drv["PartiNumber"].ToString(), 0), out query);
            rptStatistical.DataBind();
        }
    }
}
