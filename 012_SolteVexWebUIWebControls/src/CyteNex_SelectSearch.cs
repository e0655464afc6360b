/*
 * Renders a search form whose inputs come from a user-supplied template, followed by a button that
 * calls the client script SelectSearch. CreateChildControls instantiates the template, or an empty
 * one, inside a SelectSearchTemplater child, and DataBind forces this to happen before binding. At
 * render time the range pairs in RF are rewritten to client ids prefixed with this control's
 * ClientID. They are then joined into one string and passed to the script together with ResultPage
 * and the new-window flag. Most inherited style properties are only hidden from the property grid
 * and still pass through to the base control.
 */
namespace SolteVex.Web.UI.WebControls
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Security.Permissions;
    using System.Web;
    using System.Web.UI;
    using System.Web.UI.WebControls;

    [DefaultProperty("SearchBtnText"), Designer(typeof(CyteNex_SelectSearchDesigner)), ToolboxData("<{0}:CyteNex_SelectSearch runat=\"server\"><Template></Template></{0}:CyteNex_SelectSearch>"), PersistChildren(false)]
    [AspNetHostingPermission(SecurityAction.Demand, Level = AspNetHostingPermissionLevel.Minimal), AspNetHostingPermission(SecurityAction.InheritanceDemand, Level = AspNetHostingPermissionLevel.Minimal)]
    public class CyteNex_SelectSearch : CompositeControl
    {
        /// <summary>
        /// Holds up to four range pairs, SearchOne to SearchFour. Render rewrites these values in
        /// place, so after the first render they hold prefixed ids.
        /// </summary>
        private RangField _RF = new RangField();
        /// <summary>
        /// The result page passed to the client script when none is set.
        /// </summary>
        private string _ResultPage = "EIMS_C_25.aspx";
        private string _SearchBtnText = "搜索";
        private ITemplate templateValue;
        /// <summary>
        /// The template container built by CreateChildControls. It is null until then and is
        /// disposed with this control.
        /// </summary>
        private SelectSearchTemplater ownerValue;
        private bool _IsResultInNewWindow;
        private bool _EnterSearch;

        public CyteNex_SelectSearch()
        {
            // View state is off, so property values must come from markup or code on every
            // request; nothing set at run time survives a postback through view state.
            this.EnableViewState = false;
        }

        public override void DataBind()
        {
            // Building the children first means the template's controls exist when base.DataBind
            // walks the tree, so binding expressions inside the template get evaluated.
            this.CreateChildControls();
            // Marks the children as built so a later EnsureChildControls does not call
            // CreateChildControls again and replace the freshly bound controls.
            this.ChildControlsCreated = true;
            base.DataBind();
        }

        public override void Dispose()
        {
            // Drops the references to the template and the range settings before disposing the
            // templater child.
            this.templateValue = null;
            this._RF = null;
            if (this.ownerValue != null)
            {
                this.ownerValue.Dispose();
            }
            base.Dispose();
        }

        protected override void Render(HtmlTextWriter writer)
        {
            // Collects the qualified pairs as a,b;c,d. A group is added only when it splits into
            // exactly two parts. An empty group, or one with one or three fields, is left out and
            // left unchanged.
            string rangeFieldIds = string.Empty;
            if (!string.IsNullOrEmpty(this._RF.SearchOne))
            {
                string[] searchOneFields = this._RF.SearchOne.Split(new char[] { ',' });
                if (searchOneFields.Length == 2)
                {
                    // Each side is trimmed and given the prefix ClientID_ unless it already starts
                    // with ClientID. With ClientID ss1 and SearchOne " Price1 ,Price2", the pair
                    // becomes ss1_Price1,ss1_Price2. The StartsWith test keeps a second render
                    // from adding the prefix twice.
                    searchOneFields[0] = searchOneFields[0].Trim().StartsWith(this.ClientID) ? searchOneFields[0].Trim() : (this.ClientID + "_" + searchOneFields[0].Trim());
                    searchOneFields[1] = searchOneFields[1].Trim().StartsWith(this.ClientID) ? searchOneFields[1].Trim() : (this.ClientID + "_" + searchOneFields[1].Trim());
                    this._RF.SearchOne = searchOneFields[0] + "," + searchOneFields[1];
                    rangeFieldIds = this._RF.SearchOne;
                }
            }
            if (!string.IsNullOrEmpty(this._RF.SearchTwo))
            {
                string[] searchTwoFields = this._RF.SearchTwo.Split(new char[] { ',' });
                if (searchTwoFields.Length == 2)
                {
                    searchTwoFields[0] = searchTwoFields[0].Trim().StartsWith(this.ClientID) ? searchTwoFields[0].Trim() : (this.ClientID + "_" + searchTwoFields[0].Trim());
                    searchTwoFields[1] = searchTwoFields[1].Trim().StartsWith(this.ClientID) ? searchTwoFields[1].Trim() : (this.ClientID + "_" + searchTwoFields[1].Trim());
                    this._RF.SearchTwo = searchTwoFields[0] + "," + searchTwoFields[1];
                    // Later groups always start with a semicolon, even when the groups before them
                    // were skipped.
                    rangeFieldIds = rangeFieldIds + ";" + this._RF.SearchTwo;
                }
            }
            if (!string.IsNullOrEmpty(this._RF.SearchThree))
            {
                string[] searchThreeFields = this._RF.SearchThree.Split(new char[] { ',' });
                if (searchThreeFields.Length == 2)
                {
                    searchThreeFields[0] = searchThreeFields[0].Trim().StartsWith(this.ClientID) ? searchThreeFields[0].Trim() : (this.ClientID + "_" + searchThreeFields[0].Trim());
                    searchThreeFields[1] = searchThreeFields[1].Trim().StartsWith(this.ClientID) ? searchThreeFields[1].Trim() : (this.ClientID + "_" + searchThreeFields[1].Trim());
                    this._RF.SearchThree = searchThreeFields[0] + "," + searchThreeFields[1];
                    rangeFieldIds = rangeFieldIds + ";" + this._RF.SearchThree;
                }
            }
            if (!string.IsNullOrEmpty(this._RF.SearchFour))
            {
                string[] searchFourFields = this._RF.SearchFour.Split(new char[] { ',' });
                if (searchFourFields.Length == 2)
                {
                    searchFourFields[0] = searchFourFields[0].Trim().StartsWith(this.ClientID) ? searchFourFields[0].Trim() : (this.ClientID + "_" + searchFourFields[0].Trim());
                    searchFourFields[1] = searchFourFields[1].Trim().StartsWith(this.ClientID) ? searchFourFields[1].Trim() : (this.ClientID + "_" + searchFourFields[1].Trim());
                    this._RF.SearchFour = searchFourFields[0] + "," + searchFourFields[1];
                    rangeFieldIds = rangeFieldIds + ";" + this._RF.SearchFour;
                }
            }
            // Removes a leading semicolon. If only SearchTwo is valid, the string is ;x_a,x_b
            // before this line and x_a,x_b after it. If no group is valid, it stays empty.
            rangeFieldIds = rangeFieldIds.TrimStart(new char[] { ';' });
            if (this.EnterSearch)
            {
                // With EnterSearch on, the wrapper gets the id ClientID_Div and a keydown handler.
                // The handler passes the button id ClientID_btn to SolteVex_Complate, a script
                // function this control does not emit.
                writer.WriteLine("<div id=\"" + this.ClientID + "_Div\" onkeydown=\"SolteVex_Complate(event,'" + this.ClientID + "_btn')\" >");
            }
            else
            {
                // Without EnterSearch, the wrapper carries the ClientID itself and has no key
                // handler.
                writer.WriteLine("<div id=\"" + this.ClientID + "\" >");
            }
            // Writes the control's own tag and its children, which means the instantiated template
            // inside the templater.
            base.Render(writer);
            // The click handler passes the ClientID, ResultPage, the joined range string and a
            // true or false literal for IsResultInNewWindow, for example
            // SelectSearch('ss1','EIMS_C_25.aspx','ss1_a,ss1_b',false). Values are inserted as
            // they are stored.
            writer.Write(string.Concat(new object[] { "<div class=\"", this.ClientID, "_btndiv\"><input type=\"button\" id=\"", this.ClientID, "_btn\" value=\"", this.SearchBtnText, "\" onclick=\"SelectSearch('", this.ClientID, "','", this.ResultPage, "','", rangeFieldIds, "',", this.IsResultInNewWindow ? "true" : "false", ")\" /></div>" }));
            writer.WriteLine("</div>");
        }

        protected override void CreateChildControls()
        {
            // Clears the previous children so that calling this again, as DataBind does, leaves
            // exactly one templater.
            this.Controls.Clear();
            this.ownerValue = new SelectSearchTemplater();
            ITemplate template = this.templateValue;
            if (template == null)
            {
                // DefaultTemplate adds nothing, so with no template set the templater is still
                // created and renders empty.
                template = new DefaultTemplate();
            }
            // The template's controls become children of the templater rather than of this
            // control, and Owner exposes that templater.
            template.InstantiateIn(this.ownerValue);
            this.Controls.Add(this.ownerValue);
        }

        /// <summary>
        /// Get-only. Content serialization tells the designer to persist the sub-properties of the
        /// existing RangField instead of replacing the object.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content), NotifyParentProperty(true), Description("设置范围搜索选项,限制最多同时有四组范围"), DisplayName("范围搜索选项"), Category("自定义属性")]
        public RangField RF
        {
            get
            {
                return this._RF;
            }
        }

        [Category("自定义属性"), Description("设置搜索结果显示页面,搜索结果只能绑定单个栏目或多个相同数据类型的栏目"), DisplayName("结果显示页面"), NotifyParentProperty(true)]
        public string ResultPage
        {
            get
            {
                return this._ResultPage;
            }
            set
            {
                this._ResultPage = value;
            }
        }

        [Category("自定义属性"), Description("设置搜索按钮显示文字"), DisplayName("搜索按钮文字"), NotifyParentProperty(true)]
        public string SearchBtnText
        {
            get
            {
                return this._SearchBtnText;
            }
            set
            {
                this._SearchBtnText = value;
            }
        }

        [Description("设置是否在新窗口显示搜结果"), DisplayName("在新窗口显示结果"), Category("自定义属性"), NotifyParentProperty(true)]
        public bool IsResultInNewWindow
        {
            get
            {
                return this._IsResultInNewWindow;
            }
            set
            {
                this._IsResultInNewWindow = value;
            }
        }

        [Category("自定义属性"), DisplayName("按下Enter键搜索"), Description("设置是否按下Enter键搜索"), NotifyParentProperty(true)]
        public bool EnterSearch
        {
            get
            {
                return this._EnterSearch;
            }
            set
            {
                this._EnterSearch = value;
            }
        }

        /// <summary>
        /// InnerProperty persistence fills this from the Template element in markup. It must be set
        /// before CreateChildControls runs to take effect.
        /// </summary>
        [TemplateContainer(typeof(CyteNex_SelectSearch)), DefaultValue(typeof(ITemplate), ""), Description("Control template"), Browsable(false), PersistenceMode(PersistenceMode.InnerProperty)]
        public virtual ITemplate Template
        {
            get
            {
                return this.templateValue;
            }
            set
            {
                this.templateValue = value;
            }
        }

        /// <summary>
        /// Null until the child controls are created; hidden from the property grid and from
        /// designer serialization.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public SelectSearchTemplater Owner
        {
            get
            {
                return this.ownerValue;
            }
        }

        /// <summary>
        /// This override and the ones below only add Browsable(false) to hide inherited properties
        /// from the property grid. Each getter and setter passes straight to the base, so values
        /// set in markup or code still apply.
        /// </summary>
        [Browsable(false)]
        public override short TabIndex
        {
            get
            {
                return base.TabIndex;
            }
            set
            {
                base.TabIndex = value;
            }
        }

        [Browsable(false)]
        public override string AccessKey
        {
            get
            {
                return base.AccessKey;
            }
            set
            {
                base.AccessKey = value;
            }
        }

        [Browsable(false)]
        public override Unit Height
        {
            get
            {
                return base.Height;
            }
            set
            {
                base.Height = value;
            }
        }

        [Browsable(false)]
        public override Unit Width
        {
            get
            {
                return base.Width;
            }
            set
            {
                base.Width = value;
            }
        }

        [Browsable(false)]
        public override Color BackColor
        {
            get
            {
                return base.BackColor;
            }
            set
            {
                base.BackColor = value;
            }
        }

        [Browsable(false)]
        public override Color BorderColor
        {
            get
            {
                return base.BorderColor;
            }
            set
            {
                base.BorderColor = value;
            }
        }

        [Browsable(false)]
        public override BorderStyle BorderStyle
        {
            get
            {
                return base.BorderStyle;
            }
            set
            {
                base.BorderStyle = value;
            }
        }

        [Browsable(false)]
        public override Unit BorderWidth
        {
            get
            {
                return base.BorderWidth;
            }
            set
            {
                base.BorderWidth = value;
            }
        }

        [Browsable(false)]
        public override string CssClass
        {
            get
            {
                return base.CssClass;
            }
            set
            {
                base.CssClass = value;
            }
        }

        [Browsable(false)]
        public override FontInfo Font
        {
            get
            {
                return base.Font;
            }
        }

        [Browsable(false)]
        public override Color ForeColor
        {
            get
            {
                return base.ForeColor;
            }
            set
            {
                base.ForeColor = value;
            }
        }

        [Browsable(false)]
        public override bool Enabled
        {
            get
            {
                return base.Enabled;
            }
            set
            {
                base.Enabled = value;
            }
        }

        [Browsable(false)]
        public override bool EnableTheming
        {
            get
            {
                return base.EnableTheming;
            }
            set
            {
                base.EnableTheming = value;
            }
        }

        /// <summary>
        /// Hidden like the others, but the constructor sets it to false, so its starting value
        /// differs from the base default.
        /// </summary>
        [Browsable(false)]
        public override bool EnableViewState
        {
            get
            {
                return base.EnableViewState;
            }
            set
            {
                base.EnableViewState = value;
            }
        }

        [Browsable(false)]
        public override string SkinID
        {
            get
            {
                return base.SkinID;
            }
            set
            {
                base.SkinID = value;
            }
        }

        [Browsable(false)]
        public override string ToolTip
        {
            get
            {
                return base.ToolTip;
            }
            set
            {
                base.ToolTip = value;
            }
        }

        [Browsable(false)]
        public override bool Visible
        {
            get
            {
                return base.Visible;
            }
            set
            {
                base.Visible = value;
            }
        }
    }
}
