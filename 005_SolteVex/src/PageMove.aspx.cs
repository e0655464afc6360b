/*
 * Builds, on first load, an HTML list of all navigation entries except the one named by the Id
 * query value. It fills ulNvgList with one li element per entry, each using the entry id as its
 * element id and its name as its text. Without an Id the list stays empty.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.Text;
using System.IO;
using SolteVex.Site.Business;
using Shove.DatabaseFactory;

public partial class PageMove : AdminBasePage
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            string id = "-1";
            if (Request.QueryString["Id"] != null)
            {
                id = Request.QueryString["Id"];
            }
            else
            {
                return;
            }

            StringBuilder statis = new StringBuilder();
            StringBuilder statis2 = new StringBuilder();
            DataTable dt = null;
            Factory db = new FactoryManager().factory;
            try
            {
                // Single quotes in the Id are doubled so the value stays one SQL string literal.
                dt = db.ExecuteQuery("SELECT * FROM VT_Navigates where id<>'" + id.Replace("'", "''") + "'");
            }
            catch (Exception ex)
            {
                db.Close();
                // The factory is closed before the error is reported, and the list is left empty.
                SitePublicFunction.SysError(ex);
                return;
            }
            db.Close();

            if (dt != null)
            {
                foreach (DataRow dr in dt.Rows)
                {
                    statis.Append("<li id='" + dr["id"].ToString() + "' >" + dr["name"].ToString() + "</li>");
                }
                this.ulNvgList.InnerHtml = statis.ToString();


            }

        }

    }
    private string[] GetFiles(string path)
    {
        // Returns the full paths of the files directly in path, without subdirectories or their
        // contents.
        string[] strs = Directory.GetFiles(path);

        return strs;


    }

	protected new System.Web.Profile.DefaultProfile Profile
	{
		get
		{
			return (System.Web.Profile.DefaultProfile)this.Context.Profile;
		}
	}
	protected new System.Web.HttpApplication ApplicationInstance
	{
		get
		{
			return this.Context.ApplicationInstance;
		}
	}
}
