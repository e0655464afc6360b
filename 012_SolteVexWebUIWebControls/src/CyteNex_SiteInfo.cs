/*
 * A web control that writes one piece of site information, picked by the SiteInfo enum, straight
 * into the page output. OnLoad sets a private flag, and Render checks it. Before load it writes
 * the enum member's name; after load it reads the matching value from SitePublicValue.SiteInfo and
 * writes that. Render replaces the WebControl rendering entirely, so no wrapping element is
 * emitted, and the inherited style properties, hidden from the property grid, do not reach the
 * output.
 */
namespace SolteVex.Web.UI.WebControls
{
    using System;
    using System.ComponentModel;
    using System.ComponentModel.Design;
    using System.Drawing;
    using System.Web;
    using System.Web.UI;
    using System.Web.UI.WebControls;

    /// <summary>
    /// 站点信息
    /// </summary>
    [DefaultProperty("SiteInfo")]
    [ToolboxData("<{0}:CyteNex_SiteInfo runat=server></{0}:CyteNex_SiteInfo>")]
    public class CyteNex_SiteInfo : System.Web.UI.WebControls.WebControl
    {
        /// <summary>
        /// 状态保持
        /// </summary>
        private Boolean isLoaded;

        /// <summary>
        /// 类型
        /// </summary>
        private Enums.SiteInfo _SiteInfo = Enums.SiteInfo.公司名称;

        /// <summary>
        /// 初始化实例
        /// </summary>
        public CyteNex_SiteInfo()
        {

        }

        #region 父类不支持属性

        /// <summary>
        /// 与至和键的关联
        /// </summary>
        [Browsable(false)]
        public override Int16 TabIndex
        {
            // Every override in this region only adds Browsable(false) to hide the member from the
            // property grid; get and set pass straight to base, so markup or code can still assign
            // them with the same effect as before.
            get { return base.TabIndex; }
            set { base.TabIndex = value; }
        }
        /// <summary>
        /// 快捷键
        /// </summary>
        [Browsable(false)]
        public override String AccessKey
        {
            get { return base.AccessKey; }
            set { base.AccessKey = value; }
        }
        /// <summary>
        /// 高度
        /// </summary>
        [Browsable(false)]
        public override System.Web.UI.WebControls.Unit Height
        {
            // Height, Width, colors, borders and CssClass would normally be written as attributes
            // of the wrapping tag, which this control's Render never emits, so setting them does
            // not change the output.
            get { return base.Height; }
            set { base.Height = value; }
        }
        /// <summary>
        /// 宽
        /// </summary>
        [Browsable(false)]
        public override System.Web.UI.WebControls.Unit Width
        {
            get { return base.Width; }
            set { base.Width = value; }
        }
        /// <summary>
        /// 背景
        /// </summary>
        [Browsable(false)]
        public override Color BackColor
        {
            get { return base.BackColor; }
            set { base.BackColor = value; }
        }
        /// <summary>
        /// 边色
        /// </summary>
        [Browsable(false)]
        public override Color BorderColor
        {
            get { return base.BorderColor; }
            set { base.BorderColor = value; }
        }
        /// <summary>
        /// 边样式
        /// </summary>
        [Browsable(false)]
        public override System.Web.UI.WebControls.BorderStyle BorderStyle
        {
            get { return base.BorderStyle; }
            set { base.BorderStyle = value; }
        }
        /// <summary>
        /// 边宽
        /// </summary>
        [Browsable(false)]
        public override System.Web.UI.WebControls.Unit BorderWidth
        {
            get { return base.BorderWidth; }
            set { base.BorderWidth = value; }
        }
        /// <summary>
        /// Css 类
        /// </summary>
        [Browsable(false)]
        public override string CssClass
        {
            get { return base.CssClass; }
            set { base.CssClass = value; }
        }
        /// <summary>
        /// 字型
        /// </summary>
        [Browsable(false)]
        public override System.Web.UI.WebControls.FontInfo Font
        {
            // Only a getter, since the inherited Font property is read-only; its sub-properties
            // can still be changed through the returned FontInfo.
            get { return base.Font; }
        }
        /// <summary>
        /// 前景色
        /// </summary>
        [Browsable(false)]
        public override Color ForeColor
        {
            get { return base.ForeColor; }
            set { base.ForeColor = value; }
        }
        /// <summary>
        /// 为否
        /// </summary>
        [Browsable(false)]
        public override bool Enabled
        {
            get { return base.Enabled; }
            set { base.Enabled = value; }
        }
        /// <summary>
        /// 启主题
        /// </summary>
        [Browsable(false)]
        public override bool EnableTheming
        {
            get { return base.EnableTheming; }
            set { base.EnableTheming = value; }
        }
        /// <summary>
        /// 启状态
        /// </summary>
        [Browsable(false)]
        public override bool EnableViewState
        {
            // Hiding EnableViewState in the grid does not change view state behavior; the value
            // still comes from base.
            get { return base.EnableViewState; }
            set { base.EnableViewState = value; }
        }
        /// <summary>
        /// 皮肤
        /// </summary>
        [Browsable(false)]
        public override string SkinID
        {
            get { return base.SkinID; }
            set { base.SkinID = value; }
        }
        /// <summary>
        /// 提示
        /// </summary>
        [Browsable(false)]
        public override string ToolTip
        {
            get { return base.ToolTip; }
            set { base.ToolTip = value; }
        }
        /// <summary>
        /// 视区
        /// </summary>
        [Browsable(false)]
        public override bool Visible
        {
            // Visible still works through base: a control set invisible is skipped by the page,
            // and this Render is not called.
            get { return base.Visible; }
            set { base.Visible = value; }
        }
        #endregion

        /// <summary>
        /// 显示类型
        /// </summary>
        [Browsable(true)]
        [DisplayName("显示站点内容")]
        [Description("设置显示站点信息内容")]
        [Category("常用选项")]
        public Enums.SiteInfo SiteInfo
        {
            set
            {
                // The setter stores the choice with no range check; a value outside the nine cases
                // handled in Render writes an empty string.
                this._SiteInfo = value;
            }
            get
            {
                return this._SiteInfo;
            }
        }

        /// <summary>
        /// 载入站点信息
        /// </summary>
        /// <param name="e">载入参数对象</param>
        protected override void OnLoad(EventArgs e)
        {
            // The flag is set only here and nothing resets it, so once OnLoad has run on this
            // instance, Render switches from placeholder text to real site data.
            this.isLoaded = true;
            // Calling base.OnLoad keeps the Load event raised for any handlers attached to this
            // control.
            base.OnLoad(e);
        }

        /// <summary>
        /// 绘制 HTML 
        /// </summary>
        /// <param name="writer">输出对象</param>
        protected override void Render(HtmlTextWriter writer)
        {
            //判断是否已经装载
            if (!this.isLoaded)
            {
                // Writes the enum member's name, e.g. the default 公司名称, in place of data when
                // Render runs before OnLoad on this instance.
                writer.Write(this.SiteInfo.ToString());
                return;
            }

            // Starts empty, so an unmatched SiteInfo value falls through the switch, which has no
            // default case, and nothing is written.
            string ResultHtml = string.Empty;
            switch (this.SiteInfo)
            {
                case Enums.SiteInfo.公司名称:
                    {
                        // Each case reads one property of SitePublicValue.SiteInfo on every
                        // render; nothing is cached in this control.
                        ResultHtml = SolteVex.Site.Business.SitePublicValue.SiteInfo.Company;
                        break;
                    }
                case Enums.SiteInfo.网站名称:
                    {
                        ResultHtml = SolteVex.Site.Business.SitePublicValue.SiteInfo.SiteName;
                        break;
                    }
                case Enums.SiteInfo.域名:
                    {
                        ResultHtml = SolteVex.Site.Business.SitePublicValue.SiteInfo.Domain;
                        break;
                    }
                case Enums.SiteInfo.ICP备案号:
                    {
                        // The ICP filing number case reads the property named IPC.
                        ResultHtml = SolteVex.Site.Business.SitePublicValue.SiteInfo.IPC;
                        break;
                    }
                case Enums.SiteInfo.传真:
                    {
                        ResultHtml = SolteVex.Site.Business.SitePublicValue.SiteInfo.Fax;
                        break;
                    }
                case Enums.SiteInfo.地址:
                    {
                        ResultHtml = SolteVex.Site.Business.SitePublicValue.SiteInfo.Address;
                        break;
                    }
                case Enums.SiteInfo.联系电话:
                    {
                        ResultHtml = SolteVex.Site.Business.SitePublicValue.SiteInfo.Telephone;
                        break;
                    }
                case Enums.SiteInfo.邮编:
                    {
                        ResultHtml = SolteVex.Site.Business.SitePublicValue.SiteInfo.PostCode;
                        break;
                    }
                case Enums.SiteInfo.公司简称:
                    {
                        ResultHtml = SolteVex.Site.Business.SitePublicValue.SiteInfo.CompanyShortName;
                        break;
                    }
            }

            // Only the selected text is written, with no surrounding tag.
            writer.Write(ResultHtml);
        }
    }
}
