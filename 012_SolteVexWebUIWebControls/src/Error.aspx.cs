/*
 * Error page code-behind that shows the request's Tip and ClassName values in two labels. Each
 * value is URL-decoded, then HTML-encoded, so any markup in it is shown as text rather than run.
 */
namespace SolteVex.Web.UI.WebControls
{
    #region 系统命名空间

    using System;
    using System.Web;
    using System.Web.UI;
    using System.Web.UI.WebControls;

    #endregion

    /// <summary>
    /// Error 页代码。
    /// </summary>
    public class Error : Page
    {
        protected void Page_Load(object sender, System.EventArgs e)
        {
                // The label is found by ID on the page's own controls, so the markup must declare
                // ErrorDescription.
                Label ErrorDescription=(Label)Page.FindControl("ErrorDescription");
                ErrorDescription.Text="错误描述："+ HttpUtility.HtmlEncode(HttpUtility.UrlDecode(Request["Tip"]));

                //显示WebControl控件异常类名
                try
                {
                    // The try lets the page still load when labErrorSource is absent from the
                    // markup, since the failure is swallowed.
                    Label labErrorSource=(Label)Page.FindControl("labErrorSource");
                    labErrorSource.Text="错误源："+HttpUtility.HtmlEncode(HttpUtility.UrlDecode(Request["ClassName"]));
                }
                catch{}
          
        }
    }
}
