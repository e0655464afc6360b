/*
 * Admin dialog page that edits which back-office users and groups may open one navigation column.
 * T_BPower rows with that column's Id as PowerId and Type 'navigate' name the entries that are not
 * selected; every entry from Rule.GetUsersId without such a row counts as selected. BindData
 * renders selected entries as checked boxes in visitUserList and the listed ones as rows in
 * allUserList or allGroupList. Save deletes the column's rows and inserts one for each entry
 * missing from the posted selectedIds, then rebuilds the rules through Rule.ResetUserRule.
 */
using System;
using System.Data;
using System.Text;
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
using SolteVex.Site.Business.Navigate.Public;
using SolteVex.Site.Business.Navigate.AdminRule;
using SolteVex.Site.Service.Base;
using Rule = SolteVex.Site.Business.Navigate.AdminRule.Rule;

public partial class BackGLinePower : AdminBasePage
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            BindData();
        }
    }

    protected void BindData()
    {
        // A missing or non-numeric Id, or any value below 1, leaves the page unfilled.
        long navigateId = _Convert.StrToLong(Request["Id"], -1);
        if (navigateId < 1)
        {
            return;
        }
        Navigate navigate = Navigate.Create(navigateId);

        this.Page.Title = "编辑'" + navigate.Name + "'栏目的访问权限";
        navigteName.InnerHtml = navigate.Name;

        // Each row has Id, Name, GroupId and IdType, where IdType 'G' marks a group and 'U' a
        // user.
        DataTable aminUserList = Rule.GetUsersId();
        // Numbers the checkboxes vList0, vList1 and so on; each onclick passes its own element id
        // to CancelUserPower.
        int userCount = 0;

        StringBuilder regUserList = new StringBuilder();

        DataTable power = null;
        DBFactory dbFactory = DBFactory.Create(false);
        try
        {
            power = dbFactory.Factory.ExecuteQuery("select * from T_BPower where PowerId=" + navigateId + " and Type='navigate'");
        }
        catch (Exception ex)
        {
            dbFactory.CloseFactory(true);
            SitePublicFunction.SysError(ex);
            return;
        }
        dbFactory.CloseFactory(false);

        // With no stored rows, every entry is rendered checked in visitUserList and nothing goes
        // to the two tables.
        if (power == null || power.Rows.Count == 0)//表示都可以
        {
            foreach (DataRow row in aminUserList.Rows)
            {
                string Name = "";
                // Groups are labelled by name and users as "Id(Name)", for example "5(admin)"; any
                // other IdType gets an empty label.
                if (row["IdType"].ToString() == "G")
                {
                    Name = row["Name"].ToString();
                }
                else if (row["IdType"].ToString() == "U")
                {
                    Name = row["Id"].ToString() + "(" + row["Name"].ToString() + ")";
                }
                regUserList.Append("<div><input type='checkbox' idType=\"" + row["IdType"].ToString() + "\" GroupId=\"" + row["GroupId"].ToString() + "\" BindId=\"" + row["Id"].ToString() + "\" checked id=\"vList" + userCount.ToString() + "\" onclick=\"CancelUserPower('vList" + userCount.ToString() + "')\" /><span>" + Name + "</span></div>");
                userCount = userCount + 1;
            }
            visitUserList.InnerHtml = regUserList.ToString();
            return;
        }
        foreach (DataRow var in power.Rows)
        {
            string Name = "";
            string idType = "U";
            string groupId = "";
            string userId = "";
            // Finds the entry for this stored row. If there is not exactly one match, idType stays
            // "U" and the ids stay empty, so the row lands in the user table with a blank label.
            DataRow[] rows = aminUserList.Select("Id=" + var["UserId"].ToString());
            if (rows.Length == 1)
            {
                idType = rows[0]["IdType"].ToString();
                groupId = rows[0]["GroupId"].ToString();
                userId = rows[0]["Id"].ToString();
                if (rows[0]["IdType"].ToString() == "G")
                {
                    Name = rows[0]["Name"].ToString();
                }
                else if (rows[0]["IdType"].ToString() == "U")
                {
                    Name = rows[0]["Id"].ToString() + "(" + rows[0]["Name"].ToString() + ")";
                }
            }
            HtmlTableRow tr = new HtmlTableRow();
            HtmlTableCell td = new HtmlTableCell();
            // The checkbox's idType attribute comes from the stored row, while the table choice
            // below uses the type found in the entry list.
            td.InnerHtml = "<input type='checkbox' BindId=\"" + userId + "\" idType='" + var["IdType"].ToString() + "' GroupId=\"" + groupId + "\" />";
            tr.Cells.Add(td);
            HtmlTableCell td1 = new HtmlTableCell();
            td1.InnerHtml = Name;
            tr.Cells.Add(td1);
            if (idType == "U")
            {
                allUserList.Rows.Add(tr);
            }
            else
            {
                allGroupList.Rows.Add(tr);
            }
        }
        foreach (DataRow row in aminUserList.Rows)
        {
            string Name = "";
            if (row["IdType"].ToString() == "G")
            {
                Name = row["Name"].ToString();
            }
            else if (row["IdType"].ToString() == "U")
            {
                Name = row["Id"].ToString() + "(" + row["Name"].ToString() + ")";
            }
            // Only entries with no stored row are added to the checked list, so each entry appears
            // in exactly one place.
            DataRow[] rows = power.Select("UserId=" + row["Id"].ToString());
            if (rows.Length <= 0)
            {
                regUserList.Append("<div><input type='checkbox' idType=\"" + row["IdType"].ToString() + "\" GroupId=\"" + row["GroupId"].ToString() + "\" BindId=\"" + row["Id"].ToString() + "\" checked id=\"vList" + userCount.ToString() + "\" onclick=\"CancelUserPower('vList" + userCount.ToString() + "')\" /><span>" + Name + "</span></div>");
                userCount = userCount + 1;
            }
        }
        visitUserList.InnerHtml = regUserList.ToString();
        // The two tables are disposed only on this path; the early returns above skip it.
        if (power != null)
        {
            power.Dispose();
        }
        if (aminUserList != null)
        {
            aminUserList.Dispose();
        }
    }

    /// <summary>
    /// Rewrites the column's T_BPower rows from selectedIds and returns false on a missing or
    /// negative Id, a database error or a failed rule reset. Id 0 passes the check here.
    /// </summary>
    protected bool Save()
    {
        if (Request["Id"] == null)
        {
            return false;
        }
        long powerId = _Convert.StrToLong(Request["Id"], -1);
        if (powerId < 0)
        {
            return false;
        }
        string selectedId = selectedIds.Value;

        DataTable aminUserList = Rule.GetUsersId();

        DBFactory dbFactory = DBFactory.Create(true);
        try
        {
            // All existing rows for the column are removed first, so the inserts below fully
            // replace them.
            dbFactory.Factory.ExecuteNonQuery("delete from T_BPower where PowerId=" + powerId + " and Type='navigate'");
        }
        catch (Exception ex)
        {
            dbFactory.CloseFactory(true);
            SitePublicFunction.SysError(ex);
            return false;
        }
        // Wrapping in commas makes Contains match whole ids only. For example "3,12" becomes
        // ",3,12,", so entry 1 tests ",1," and is not matched inside ",12,".
        selectedId = "," + selectedId + ",";

        foreach (DataRow row in aminUserList.Rows)
        {
            if (selectedId.Contains("," + row["Id"].ToString() + ",") == false)
            {
                try
                {
                    // PowerId is written from the raw Request["Id"] text, and IdType from the
                    // entry, so groups and users are stored alike.
                    dbFactory.Factory.Insert("T_BPower", new Factory.FieldCollect(new string[] { "UserId", "PowerId", "Type", "IdType" }), new Factory.FieldValueCollect(new object[] { row["Id"].ToString(), Request["Id"].ToString(), "navigate", row["IdType"].ToString() }));
                }
                catch (Exception ex)
                {
                    // An insert failure closes the factory and returns false, leaving any rows
                    // already inserted to however CloseFactory(true) handles them.
                    dbFactory.CloseFactory(true);
                    SitePublicFunction.SysError(ex);
                    return false;
                }
            }
        }
        dbFactory.CloseFactory(false);

        // Runs after the factory is closed, so the rebuilt rules see the new rows.
        if (!Rule.ResetUserRule())
        {
            EIMS3_BPublicFunction.Alert(this.Page, "操作失败");
            return false;
        }
        return true;
    }

    /// <summary>
    /// Only a successful Save notifies the parent dialog; failures either alerted inside Save or
    /// return without output.
    /// </summary>
    protected void confrim_Click(object sender, EventArgs e)
    {
        if (Save())
        {
            Response.Write("<script type='text/javascript'>window.parent.JqueryDialog.SubmitCompleted ('操作成功', 'true', 'true');</script>");
        }
    }
}
