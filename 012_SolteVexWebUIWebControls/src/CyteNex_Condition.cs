/*
 * Hides server-side elements on the page according to whether the current user is logged in and
 * which user group they belong to. During Load, the login check runs first and the group check
 * second. Each check builds a comma-separated list of element IDs from its settings object and
 * passes it to HideDiv, which looks each ID up in the page form and sets it invisible. Neither
 * check ever makes an element visible again, so an element hidden by either check stays hidden.
 * The isLoaded flag tells Render whether Load ran; if it did not, as on a design surface, a text
 * label is written instead.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace SolteVex.Web.UI.WebControls
{
	/// <summary>
	/// 按用户条件来显示或隐藏 Div
	/// </summary>
	[ToolboxData("<{0}:CyteNex_Condition runat=server></{0}:CyteNex_Condition>")]
	public class CyteNex_Condition : WebControl
	{
		#region 属性设置

		#region 屏蔽
		/// <summary>
		/// These overrides only forward to the base control; Browsable(false) hides each one from
		/// the property grid, because the control exists to toggle other elements rather than to
		/// draw itself.
		/// </summary>
		[Browsable(false)]
		public override short TabIndex
		{
			get { return base.TabIndex; }
            set { base.TabIndex = value; }
		}
		[Browsable(false)]
		public override string AccessKey
		{
			get { return base.AccessKey; }
			set { base.AccessKey = value; }
		}
		[Browsable(false)]
		public override Unit Height
		{
			get { return base.Height; }
			set { base.Height = value; }
		}

		[Browsable(false)]
		public override Unit Width
		{
			get { return base.Width; }
			set { base.Width = value; }
		}

		[Browsable(false)]
		public override Color BackColor
		{
			get { return base.BackColor; }
			set { base.BackColor = value; }
		}

		[Browsable(false)]
		public override Color BorderColor
		{
			get { return base.BorderColor; }
			set { base.BorderColor = value; }
		}

		[Browsable(false)]
		public override BorderStyle BorderStyle
		{
			get { return base.BorderStyle; }
			set { base.BorderStyle = value; }
		}

		[Browsable(false)]
		public override Unit BorderWidth
		{
			get { return base.BorderWidth; }
			set { base.BorderWidth = value; }
		}

		[Browsable(false)]
		public override string CssClass
		{
			get { return base.CssClass; }
			set { base.CssClass = value; }
		}

		/// <summary>
		/// Font has only a getter in the base class, so only the getter is overridden.
		/// </summary>
		[Browsable(false)]
		public override FontInfo Font
		{
			get { return base.Font; }
		}

		[Browsable(false)]
		public override Color ForeColor
		{
			get { return base.ForeColor; }
			set { base.ForeColor = value; }
		}

		[Browsable(false)]
		public override bool Enabled
		{
			get { return base.Enabled; }
			set { base.Enabled = value; }
		}

		[Browsable(false)]
		public override bool EnableTheming
		{
			get { return base.EnableTheming; }
			set { base.EnableTheming = value; }
		}

		[Browsable(false)]
		public override bool EnableViewState
		{
			get { return base.EnableViewState; }
			set { base.EnableViewState = value; }
		}

		[Browsable(false)]
		public override string SkinID
		{
			get { return base.SkinID; }
			set { base.SkinID = value; }
		}

		[Browsable(false)]
		public override string ToolTip
		{
			get { return base.ToolTip; }
			set { base.ToolTip = value; }
		}

		[Browsable(false)]
		public override bool Visible
		{
			get { return base.Visible; }
			set { base.Visible = value; }
		}

		/// <summary>
		/// 控件ID
		/// </summary>
		[Description("建议一个页面只放置一个且放页面在其他控件的最上面")]
		[DisplayName("控件ID")]
		[Category("常规设置")]
		[NotifyParentProperty(true)]
		public override string ID
		{
			get { return base.ID; }
			set { base.ID = value; }
		}

		#endregion

        #region 会员条件对象
        /// <summary>
        /// The instance is created here and exposed read-only;
        /// DesignerSerializationVisibility.Content makes the designer persist its inner properties
        /// rather than replace the object.
        /// </summary>
        private LoginCondition _LC = new LoginCondition();
        /// <summary>
        /// 会员登陆条件
        /// </summary>
        [DisplayName("会员登陆条件")]
        [Browsable(true)]
        [Category("显示和隐藏设置")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [NotifyParentProperty(true)]
        public LoginCondition LC { get { return this._LC; } }

        /// <summary>
        /// Same persistence pattern as the login settings, for the group-based rules.
        /// </summary>
        private UGroupCondition _UC = new UGroupCondition();
        /// <summary>
        /// 会员组条件
        /// </summary>
        [Browsable(true)]
        [DisplayName("会员组条件")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [NotifyParentProperty(true)]
        [Category("显示和隐藏设置")]
        public UGroupCondition UC { get { return this._UC; } }

        #endregion

		#endregion 属性设置

        /// <summary>
        /// Set only in OnLoad, so Render can tell a real request apart from a pass that skipped
        /// Load.
        /// </summary>
        bool isLoaded = false;

		/// <summary>
		/// The flag is set before the checks, so Render sees it even if a check changes nothing.
		/// </summary>
		protected override void OnLoad(EventArgs e)
        {
            isLoaded = true;

            // The login check runs before the group check; both only hide elements, so their
            // effects add up.
            this.UserLoginCondition();

            this.GroupCondition();

            // Base OnLoad runs after the hiding, so Load handlers on this control already see the
            // final visibility.
            base.OnLoad(e);
        }

        /// <summary>
        /// 会员登陆条件判断
        /// </summary>
        private void UserLoginCondition()
        {
            // IsOpen defaults to false, so the login rule does nothing until it is turned on in
            // markup or the designer.
            if (!this.LC.IsOpen) return;
            // Exactly one of the two lists is hidden: logged-in users lose LogoutShowDiv and
            // guests lose LoginShowDiv.
            if (SolteVex.Site.Service.User.Current().IsLogin)
            {
                //如果登陆则隐藏未登陆的部分
                this.HideDiv(this.LC.LogoutShowDiv);
            }
            else
            {
                //如果未登陆则隐藏登陆的部分
                this.HideDiv(this.LC.LoginShowDiv);
            }

        }

        /// <summary>
        /// 会员组条件判断
        /// </summary>
        private void GroupCondition()
        {
            // Independent of the login settings; this check has its own IsOpen switch and its own
            // LogoutShowDiv.
            if (!this.UC.IsOpen) return;

            SolteVex.Site.Service.User u = SolteVex.Site.Service.User.Current();

            // For a guest, every group list is hidden and this object's LogoutShowDiv stays
            // visible.
            if (!u.IsLogin)
            {
                this.HideDiv(this.UC.Group1Div + "," + this.UC.Group2Div + "," + this.UC.OtherDiv);
                return;
            }

            // A logged-in user without a group sees none of the four lists, including the
            // logged-out one.
            if (u.UserGroup == null)
            {
                this.HideDiv(this.UC.LogoutShowDiv + "," + this.UC.Group1Div + "," + this.UC.Group2Div + "," + this.UC.OtherDiv);
                return;
            }

            // Wrapping both sides in commas makes the match whole-ID only. For example, with group
            // 7, the setting "3,7" becomes ",3,7," and matches ",7,", but "17" becomes ",17," and
            // does not. Spaces are not trimmed, so "3, 7" would not match 7.
            string ugid = "," + u.UserGroup.ID.ToString() + ",";

            // Group1 is tested first, so a group ID listed in both Group1ID and Group2ID shows
            // only Group1Div.
            if (!string.IsNullOrEmpty(this.UC.Group1ID) && ("," + this.UC.Group1ID + ",").Contains(ugid))
            {
                this.HideDiv(this.UC.LogoutShowDiv + "," + this.UC.Group2Div + "," + this.UC.OtherDiv);
            }
            else if (!string.IsNullOrEmpty(this.UC.Group2ID) && ("," + this.UC.Group2ID + ",").Contains(ugid))
            {
                this.HideDiv(this.UC.LogoutShowDiv + "," + this.UC.Group1Div + "," + this.UC.OtherDiv);
            }
            else
            {
                // Groups matched by neither list fall through here and see only OtherDiv.
                this.HideDiv(this.UC.LogoutShowDiv + "," + this.UC.Group1Div + "," + this.UC.Group2Div);
            }
        }

        /// <summary>
        /// 按ID隐藏一个或多个div
        /// </summary>
        /// <param name="ids"></param>
        private void HideDiv(string ids)
        {
            // Empty properties joined with commas give strings like ",,x,", and RemoveEmptyEntries
            // drops the empty pieces, so unset lists hide nothing.
            string[] idss = ids.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

            HtmlGenericControl div;

            foreach (string id in idss)
            {
                // FindControl searches only within the form's naming container, and the cast skips
                // controls that are not HtmlGenericControl, such as server-side tables or inputs.
                div = this.Page.Form.FindControl(id) as HtmlGenericControl;
                // IDs with no matching control are silently ignored.
                if (div != null) div.Visible = false;
            }
        }

        protected override void Render(HtmlTextWriter writer)
        {
            // Without Load, as in the designer, the placeholder text makes the otherwise empty
            // control visible on the design surface.
            if (!this.isLoaded)
            {
                writer.Write("条件显示控件");
            }

            // Base rendering still happens in both cases, so the control's own outer tag is always
            // written.
            base.Render(writer);
        }

        public override void Dispose()
        {
            // Clears the settings references before base disposal; the LC and UC getters return
            // null afterwards.
            this._LC = null;
            this._UC = null;
            base.Dispose();
        }

        #region 会员登陆条件子类
        /// <summary>
        /// 会员登陆条件设定
        /// </summary>
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [Serializable]
        public class LoginCondition
        {
            /// <summary>
            /// 登陆或未登陆设定
            /// </summary>
            private string _LoginShowDiv = string.Empty;
            /// <summary>
            /// The value is a comma-separated list of IDs handed to HideDiv when the user is logged
            /// out.
            /// </summary>
            [Description("设置已登陆显示 DIV, div 必须加有属性 runat='server',多个用','分隔")]
            [Browsable(true)]
            [DisplayName("已登陆显示 DIV")]
            [NotifyParentProperty(true)]
            public string LoginShowDiv { get { return this._LoginShowDiv; } set { this._LoginShowDiv = value; } }

            private string _LogoutShowDiv = string.Empty;
            [Description("设置未登陆显示 DIV, div 必须加有属性 runat='server',多个用','分隔")]
            [Browsable(true)]
            [DisplayName("未登陆显示 DIV")]
            [NotifyParentProperty(true)]
            public string LogoutShowDiv { get { return this._LogoutShowDiv; } set { this._LogoutShowDiv = value; } }

            /// <summary>
            /// The login check returns immediately while this is false.
            /// </summary>
            private bool _IsOpen = false;
            [Description("设置是否开启会员条件判断")]
            [DisplayName("开启会员条件判断")]
            [NotifyParentProperty(true)]
            [Browsable(true)]
            public bool IsOpen { get { return this._IsOpen; } set { this._IsOpen = value; } }
        }
        #endregion

        #region 会员组条件子类
        /// <summary>
        /// 会员组设定
        /// </summary>
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [Serializable]
        public class UGroupCondition
        {
            private string _LogoutShowDiv = string.Empty;
            [Description("设置未登陆显示 DIV, div 必须加有属性 runat='server',多个用','分隔")]
            [Browsable(true)]
            [NotifyParentProperty(true)]
            [DisplayName("未登陆显示 DIV")]
            public string LogoutShowDiv { get { return this._LogoutShowDiv; } set { this._LogoutShowDiv = value; } }

            private string _Group1Div = string.Empty;
            [Description("设置已登陆会员组1显示 DIV, div 必须加有属性 runat='server',多个用','分隔")]
            [DisplayName("已登陆会员组1显示 DIV")]
            [Browsable(true)]
            [NotifyParentProperty(true)]
            public string Group1Div { get { return this._Group1Div; } set { this._Group1Div = value; } }

            /// <summary>
            /// The value is compared against the user's group ID as whole comma-separated entries,
            /// without trimming spaces.
            /// </summary>
            private string _Group1ID = string.Empty;
            [DisplayName("已登陆会员组1 ID")]
            [Browsable(true)]
            [Description("设置已登陆会员组1 ID,多个以','分隔")]
			[NotifyParentProperty(true)]
			public string Group1ID { get { return this._Group1ID; } set { this._Group1ID = value; } }

            private string _Group2Div = string.Empty;
            [Browsable(true)]
            [NotifyParentProperty(true)]
            [DisplayName("已登陆会员组2显示 DIV")]
            [Description("设置已登陆会员组2显示 DIV, div 必须加有属性 runat='server',多个用','分隔")]
            public string Group2Div { get { return this._Group2Div; } set { this._Group2Div = value; } }

            private string _Group2ID = string.Empty;
            [Browsable(true)]
            [DisplayName("已登陆会员组2 ID")]
            [Description("设置已登陆会员组2 ID,多个以','分隔")]
            [NotifyParentProperty(true)]
            public string Group2ID { get { return this._Group2ID; } set { this._Group2ID = value; } }

            private string _OtherDiv = string.Empty;
            [Browsable(true)]
            [DisplayName("已登陆其他组显示 DIV")]
            [Description("设置已登陆其他组显示 DIV, div 必须加有属性 runat='server',多个用','分隔")]
            [NotifyParentProperty(true)]
            public string OtherDiv { get { return this._OtherDiv; } set { this._OtherDiv = value; } }

            /// <summary>
            /// The group check returns immediately while this is false.
            /// </summary>
            private bool _IsOpen = false;
            [Description("设置是否开启会员组条件判断")]
            [DisplayName("开启会员组条件判断")]
            [NotifyParentProperty(true)]
            [Browsable(true)]
            public bool IsOpen { get { return this._IsOpen; } set { this._IsOpen = value; } }
        }
        #endregion
    }
}
