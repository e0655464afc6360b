/*
 * Reports the site builder version found in a project file in the application root. For a request
 * carrying a login cookie, it also sets the DatabaseReadOnly app setting. The response is one
 * line: a pipe-separated timestamp and version text, followed by "passpost" or "errorpost".
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

public partial class Admin_Others_BankOfHelp : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        string siteView = "无效的网站文件";
        string[] files = System.IO.Directory.GetFiles(Server.MapPath("~"));
        // Each .eims file is read in turn, so when several exist the last one processed decides
        // siteView.
        foreach (var item in files)
        {
            if (item.ToLower().EndsWith(".eims"))
            {
                try
                {
                    System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
                    // With a null resolver, Load does not fetch external DTDs or entities.
                    doc.XmlResolver = null;
                    doc.Load(item);
                    // Only the first Project element is used; Item(0) returns null when there is
                    // none, which the next check handles.
                    System.Xml.XmlElement element = (System.Xml.XmlElement)doc.GetElementsByTagName("Project").Item(0);
                    if (element == null)
                    {
                        siteView = "工程信息损坏";
                    }
                    else if (element.HasAttribute("siteBuilderVersion"))
                    {
                        siteView = element.GetAttribute("siteBuilderVersion");
                    }
                    else
                    {
                        siteView = "工程信息损坏";
                    }
                }
                catch
                {
                    // Any load or parse failure resets siteView to the invalid-file message.
                    siteView = "无效的网站文件";
                }
            }
        }
        string returnValue = "|" + System.DateTime.Now.ToString() + "|" + siteView + "|";
        string result = "errorpost";
        try
        {
            // The version above is open (the desktop reads it); the switch takes a logged-in back office user, as AdminBasePage checks.
            if (Request["webcon"] != null && Shove._Convert.StrToLong(EIMS3_BPublicFunction.GetCookieParas("loginid"), -1) != -1)
            {
                // Only the exact trimmed text "true" turns read-only on; any other value, such as
                // "yes", writes "false".
                bool writeValue = Request["webcon"].ToString().Trim() == "true" ? true : false;
                try
                {
                    EIMS3_BPublicFunction.SetConfigKeyValue("appSettings", "DatabaseReadOnly", writeValue == true ? "true" : "false");
                    // result becomes passpost only when the setting write throws nothing.
                    result = "passpost";
                }
                catch { }
            }
        }
        catch
        {
            result = "errorpost";
        }
        finally
        {
            // Writing in finally means output is sent even when the outer block fails, for example
            // "|<time>|<version>|errorpost".
            this.Response.Write(returnValue+result);
        }

    }

}
