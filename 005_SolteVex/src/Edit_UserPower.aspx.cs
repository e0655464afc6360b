/*
 * Shows user groups in a grid with one checkbox per group. A box is checked when the single user
 * given by the "Id" request value belongs to that group. BindData runs on every request, postbacks
 * included. Several comma-separated ids give a list with every box unchecked, and admins who are
 * not the owner see only groups with no BackUGroupId or one equal to their own ID.
 * GridView1_RowDataBound sets each row's id attribute, name and checkbox, and the OK button calls
 * the client-side User_SetGroup.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using SolteVex.Site.Business;
using SolteVex.Site.Service.Base;
using SolteVex.Site.Business.Navigate.AdminRule;

using SolteVex.Site.Business.Navigate.Base;
using SolteVex.Site.Cache;
using DataHelper;
using SolteVex.Web.UI.WebControls;
using Shove;


public partial class Edit_UserPower : AdminBasePage
{

    protected void Page_Load(object sender, EventArgs e)
    {
        BindData();
    }

    private void BindData()
    {
        //获取参数
        if (HttpContext.Current.Request["Id"] == null)
            return;
        string Ids = HttpContext.Current.Request["Id"].ToString();
        DataTable dt = null;
        DBFactory _dbFactory = DBFactory.Create(false);
        string sql = string.Empty;
        string adminExpression = string.Empty;
        if (!AdminUser.Current().IsOwer)
        {
            // The filter is appended after the join or table name, so it applies to group rows in
            // both queries below.
            adminExpression = @" where a.BackUGroupId is null or a.BackUGroupId = " + AdminUser.Current().ID;
        }
        // "5" splits into one part and uses the membership join; "5,7" gives two parts and the
        // query without membership data.
        if (Ids.Split(',').Length == 1)
        {
            // The join matches membership rows only for this user id, so UserPower is non-null
            // only for groups the user is in.
            long userId = Shove._Convert.StrToLong(Ids, -1);
            sql = @"
                select 
                    a.*,b.UserId as UserPower 
                from T_UserGroup a 
                left outer join T_UserInUGroup b on a.id=b.GroupId and b.UserId=" + userId + adminExpression;
        }
        else
        {
            // UserPower is NULL for every row here, so no checkbox starts checked when several
            // users are edited.
            sql = "select *,NULL as UserPower from T_UserGroup as a" + adminExpression;
        }
        try
        {
            // The factory is closed right after a successful query; on an exception it is closed
            // with true, the error is reported and no grid is bound.
            dt = _dbFactory.Factory.ExecuteQuery(sql);
            _dbFactory.CloseFactory();
        }
        catch (Exception ex)
        {
            _dbFactory.CloseFactory(true);
            SitePublicFunction.SysError(ex);
            return;
        }
        if (dt == null || dt.Rows.Count == 0)
        {
            // With no groups, the container's content is replaced by a message and the OK button
            // gets no handler.
            HtmlGenericControl htmlCont = (HtmlGenericControl)Page.FindControl("container");
            htmlCont.InnerHtml = "<p style=\"text-align:center;color:red;\">权限组数据不存在,您需要先添加权限组</p>";
            return;
        }
        GridView1.DataSource = dt;
        GridView1.DataBind();
        okBtn.Attributes.Add("onclick", "User_SetGroup(null,'dataList')");        
    }

    protected void GridView1_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            // Each data row carries its group Id in a BindId attribute.
            e.Row.Attributes.Add("BindId", DataBinder.Eval(e.Row.DataItem, "Id").ToString());
            Label powerName = (Label)e.Row.FindControl("powerName");
            powerName.Text = DataBinder.Eval(e.Row.DataItem, "Name").ToString();
            HtmlInputCheckBox powerGroup = (HtmlInputCheckBox)e.Row.FindControl("powerGroup");
            // A NULL UserPower comes back as DBNull, whose ToString is empty, so the box is
            // checked only for a matched membership row.
            string powerValue = DataBinder.Eval(e.Row.DataItem, "UserPower").ToString();            
            powerGroup.Checked = string.IsNullOrEmpty(powerValue) ? false : true;
        }
    }
}
