/*
 * On the first, non-postback request, this control shows one of two page controls and hides the
 * other, depending on whether the site-user cookie yields a positive user ID. The controls are
 * looked up on the page's form by the IDs in LoginCtrlId and LoginedCtrlId. Nothing is toggled
 * unless both IDs are set.
 */
using System;
using System.ComponentModel;
using System.Web.UI;

namespace SolteVex.Web.UI.WebControls
{
    /// <summary>
    /// LoginStatus 的摘要说明。
    /// </summary>
    [
        DefaultProperty("LoginCtrlId"),
        ToolboxData("<{0}:CyteNex_LoginStatus runat=server></{0}:CyteNex_LoginStatus>")
    ]
    public class CyteNex_LoginStatus : System.Web.UI.WebControls.CompositeControl
    {
        #region 构造函数
        public CyteNex_LoginStatus()
        {
            
        }
        #endregion 构造函数
        #region 设置登陆前容器控件ID
        private string _LoginCtrlId = String.Empty;
        [
            Category("自定义属性"),
            Description("设置登陆前容器控件ID"),
            DisplayName("登陆前容器控件ID")
        ]
        public string LoginCtrlId
        {
            get 
            {
                return _LoginCtrlId;
            }
            set 
            {
                _LoginCtrlId = value;
            }
        }

        #endregion 设置登陆前容器控件ID
        #region 设置登陆后容器控件ID
        private string _LoginedCtrlId = String.Empty;
        [
            Category("自定义属性"),
            Description("设置登陆后容器控件ID"),
            DisplayName("登陆后容器控件ID")
        ]
        public string LoginedCtrlId
        {
            get 
            {
                return _LoginedCtrlId;
            }
            set 
            {
                _LoginedCtrlId = value;
            }
        }
        #endregion
        protected override void OnLoad(EventArgs e)
        {
            // Only the initial request toggles visibility; on postbacks the controls keep whatever
            // Visible values they already have.
            if (!this.Page.IsPostBack)
            {
                int siteUserID = -1;
                // siteUserID starts at -1, and -1 is also passed as ParseToInt's second argument;
                // only a result above zero counts as signed in.
                siteUserID = PublicFunction.ParseToInt(PublicFunction.GetSiteUserIDFromCookie(), -1);

                // Both IDs must be non-empty. If either is missing, neither control is touched.
                if (!String.IsNullOrEmpty(LoginCtrlId) && !String.IsNullOrEmpty(LoginedCtrlId))
                {
                    // FindControl on Page.Form searches within the form's naming container, so a
                    // control nested inside another naming container is not found. A lookup that
                    // returns null is then simply skipped below.
                    System.Web.UI.Control beforeLoginControl = this.Page.Form.FindControl(LoginCtrlId);
                    System.Web.UI.Control afterLoginControl = this.Page.Form.FindControl(LoginedCtrlId);

                    // For example, a cookie that yields 15 shows the post-login control and hides
                    // the other; a result of 0 or -1 does the reverse.
                    if (siteUserID > 0)
                    {
                        if (afterLoginControl != null)
                            afterLoginControl.Visible = true;
                        if (beforeLoginControl != null)
                            beforeLoginControl.Visible = false;
                    }
                    else
                    {
                        if (afterLoginControl != null)
                            afterLoginControl.Visible = false;
                        if (beforeLoginControl != null)
                            beforeLoginControl.Visible = true;
                    }
                }
            }
            // base.OnLoad runs after the toggling, so Load handlers on this control see the
            // visibility already set.
            base.OnLoad(e);
        }
    }
}
