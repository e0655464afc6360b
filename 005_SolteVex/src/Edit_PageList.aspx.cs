/*
 * Admin page that lists the .aspx files in the application's physical root folder that have no
 * T_PowerList entry for the group given by groupId. BindData requires parentId, op and groupId in
 * the query string, but only groupId is read after that check. It then loads the group's power
 * names and renders each unlisted file as an li element whose id is the file name without ".aspx".
 */
using System;
using System.Data;
using System.IO;
using System.Web;
using System.Web.Profile;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.Security;
using Shove;
using Shove._Web;
using SolteVex.Ajax;
using Shove.DatabaseFactory;
using SolteVex.Site.Business;
using System.Text;
using FieldCollect = Shove.DatabaseFactory.Factory.FieldCollect;

public partial class Edit_PageList : AdminBasePage,System.Web.SessionState.IRequiresSessionState
{
    protected DefaultProfile Profile
    {
        get { return (DefaultProfile)Context.Profile; }
    }

    protected HttpApplication ApplicationInstance
    {
        get
        {
            return Context.ApplicationInstance;
        }
    }

    #region 页面加载
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            BindData();
        }
    }
    #endregion

    private void BindData()
    {
        // Each missing parameter shows an alert and leaves the list empty.
        if (Request.QueryString["parentId"] == null)
        {
            EIMS3_BPublicFunction.Alert(Page, "不存在参数　上级ID");
            return;
        }
        else if (Request.QueryString["op"] == null)
        {
            EIMS3_BPublicFunction.Alert(Page, "不存在参数 操作");
            return;
        }
        else if (Request.QueryString["groupId"] == null)
        {
            EIMS3_BPublicFunction.Alert(Page, "不存在参数　组ID");
            return;
        }

        // A non-numeric groupId becomes -1.
        int groupId = Shove._Convert.StrToInt(Request.QueryString["groupId"], -1);
        StringBuilder sb = new StringBuilder();
        EIMS_Editor1.Value = "暂无";

        Factory factory = new FactoryManager().factory;
        DataTable dt = null;
        try
        {
            dt = factory.Open("T_PowerList", new FieldCollect("*"), "GroupId=" + groupId, "", 0, 0);
          
        }
        catch (Exception ex)
        {
            // On a query failure the error is reported and the list is not built.
            factory.Close();
            SitePublicFunction.SysError(ex);
            factory.Close();
            return;
        }
       

        factory.Close();

        // Directory.GetFiles is not recursive, so only files directly in the root folder are
        // checked.
        string[] arrfiles = GetFiles(Request.PhysicalApplicationPath);

        foreach (string str in arrfiles)
        {
            if (str.EndsWith(@".aspx"))
            {
                string strName = Path.GetFileName(str);  

                // Single quotes are doubled for the DataTable.Select filter, so "a'b.aspx" is
                // matched as 'a''b.aspx'.
                if (dt.Select("PowerName='" + strName.Replace("'", "''") + "'").Length == 0)
                {
                    // Removing the last five characters drops ".aspx", so "Login.aspx" gets the id
                    // "Login".
                    sb.Append("<li id='" + strName.Substring(0, strName.Length - 5) + "'>" + strName + "</li>");

                }
            }
        }


        ulpageList.InnerHtml = sb.ToString();

    }

    private string[] GetFiles(string path)
    {
        string[] dir = Directory.GetFiles(path);//文件夹
        return dir;

    }

}
