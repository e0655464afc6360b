/*
 * On first load only, fills the message remark and the email title and body editor from two stored
 * option values. The email value holds the title and the body joined by "###"; a postback keeps
 * what the user has since typed.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using static SolteVex.Site.Business.SiteBackGroundLogic;
using SolteVex.Site.Service;

public partial class ActiveUserCaptcha1 : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!Page.IsPostBack)
        {
            string msgValue = SolteVex.Site.Service.Option.Create(11198).Value;
            string emailValue = Option.Create(11199).Value;
            if (!string.IsNullOrEmpty(msgValue))
            {
                msgRemark.Text = msgValue;
                msgRemark.Style.Add("color", "black");
                msgRemark.Attributes.Remove("isempty");
            }
            if (!string.IsNullOrEmpty(emailValue))
            {
                // An email value with no "###" marker, or more than one, does not split into
                // exactly two parts, so both email fields stay unset.
                string[] arr = System.Text.RegularExpressions.Regex.Split(emailValue, "###");
                if (arr.Length == 2)
                {
                    txtEmailTitle.Value = arr[0].ToString();
                    KindEditor1.Value = arr[1].ToString();
                }
            }
        }
    }
}
