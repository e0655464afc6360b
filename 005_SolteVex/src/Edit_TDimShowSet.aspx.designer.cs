//------------------------------------------------------------------------------
// Control fields of Admin_Edit_TDimShowSet (the page markup's server controls).
//------------------------------------------------------------------------------

public partial class Admin_Edit_TDimShowSet
{
    protected global::System.Web.UI.HtmlControls.HtmlForm Form1;
    protected global::System.Web.UI.WebControls.CheckBox chkAPPAndroid;
    protected global::System.Web.UI.WebControls.CheckBox chkAPPIOS;
    protected global::System.Web.UI.WebControls.CheckBox chkMobile;
    protected global::System.Web.UI.WebControls.CheckBox chkWeiXin;
    protected global::System.Web.UI.WebControls.DropDownList dropAPPAndLevel;
    protected global::System.Web.UI.WebControls.DropDownList dropAPPIOSLevel;
    protected global::System.Web.UI.WebControls.DropDownList dropMobileLevel;
    protected global::System.Web.UI.WebControls.DropDownList dropWeiXinLevel;
    protected global::System.Web.UI.WebControls.FileUpload eHead_Upload;
    protected global::System.Web.UI.WebControls.TextBox txtAPPAndLevel;
    protected global::System.Web.UI.WebControls.TextBox txtAPPAndVertical;
    protected global::System.Web.UI.WebControls.TextBox txtAPPAndWelcome;
    protected global::System.Web.UI.WebControls.TextBox txtAPPIOSLevel;
    protected global::System.Web.UI.WebControls.TextBox txtAPPIOSVertical;
    protected global::System.Web.UI.WebControls.TextBox txtAPPIOSWelcome;
    protected global::System.Web.UI.WebControls.TextBox txtMobileLevel;
    protected global::System.Web.UI.WebControls.TextBox txtMobileVertical;
    protected global::System.Web.UI.WebControls.TextBox txtMobileWelcome;
    protected global::System.Web.UI.WebControls.TextBox txtWeiXinLevel;
    protected global::System.Web.UI.WebControls.TextBox txtWeiXinVertical;
    protected global::System.Web.UI.WebControls.TextBox txtWeiXinWelcome;
}
