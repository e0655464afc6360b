/*
 * Sets up a verification dialog for either an email address or a mobile number, chosen by the
 * "type" query value. The "number" query value is shown as the current binding and pre-filled into
 * the input. The "change" flag picks which of the two panels, binded or binding, stays visible.
 * The send-code and change buttons get client handlers that pass 2 for email and 1 for mobile. Any
 * other type leaves every control as the markup declares it.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using Shove;
using SolteVex.Business;
using Shove.DatabaseFactory;
using SolteVex.Web.UI.WebControls;

using SolteVex.Site.Business;

using static SolteVex.Site.Business.SiteBackGroundLogic;
using static SolteVex.Site.Business.SitePublicEnum;

public partial class Admin_ManagerCheckBind : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            BindData();
        }
    }

    private void BindData()
    {
        string type = Request["type"];
        // A missing or unparsable "change" value counts as false, so the page shows the current
        // binding rather than the form for a new one.
        bool change = _Convert.StrToBool(Request["change"], false);
        string number = Request["number"];
       
        if (type == "email")
        {
            title.Text = "邮箱验证";
            aSendCheck.Attributes.Add("onclick", "SendCheckCode(2)");
            // Email input is capped at 50 characters and mobile input at 11, the length of a
            // mainland mobile number.
            ainmobile.MaxLength =50;
        }
        else if (type == "mobile")
        {
            title.Text = "手机验证";
            aSendCheck.Attributes.Add("onclick", "SendCheckCode(1)");
            ainmobile.MaxLength = 11;
        }
        else
        {
            // An unknown or missing type stops here, before any label, panel or handler is set.
            return;
        }

        if (type == "email")
        {
            
            // The value is HTML-encoded before it goes into the display label, since it comes
            // straight from the query string.
            bbindcontent.Text = HttpUtility.HtmlEncode(number);
            ainmobile.Text = number;
            if (!change) //没有更换，所以应该显示是否绑定的内容
            {
                // Without a change request the entry form (binding) is hidden and only the current
                // value (binded) shows; with one, the reverse.
                binding.Visible = false;
            }
            else
            {
                binded.Visible = false;
            }
            bbindtip.Text = "你当前已绑定邮箱：";
            bchange.Text = "更换邮箱";
            alabelmobile.Text="请输入邮箱：";
            alabelcode.Text = "请输入邮箱验证码：";
            bchange.Attributes.Add("onclick", "changeBind(2)");
        }
        else if (type == "mobile")
        {
            bbindcontent.Text = HttpUtility.HtmlEncode(number);
            ainmobile.Text = number;
            if (!change) //没有更换，所以应该显示是否绑定的内容
            {
                binding.Visible = false;
            }
            else
            {
                binded.Visible = false;
            }
            bbindtip.Text = "你当前已绑定手机号码：";
            bchange.Text = "更换手机";
            alabelmobile.Text="请输入手机号码：";
            alabelcode.Text = "请输入手机验证码：";
            bchange.Attributes.Add("onclick", "changeBind(1)");
        }
    }
}
