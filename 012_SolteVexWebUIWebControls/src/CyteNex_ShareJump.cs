/*
 * Turns a shared link into a redirect to the matching detail page. OnLoad reads Id and nId from
 * the request, loads the Navigate for nId and its content row, then looks nId up in
 * Config/SharePage.xml. From that file it picks a PC or mobile page for the device in
 * CachePage.FromDevice. It then adds nId, the content's TypeId for that page's device, and id to
 * the URL and redirects. Each failure instead writes a log line and, if the form has a Label named
 * ErrorMsg, shows a message there.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.ComponentModel;
using Shove;
using SolteVex.Site.Business;
using System.Web.SessionState;
using System.Web.Caching;
using System.Management;
using System.Xml;
using System.IO;
using SolteVex.Site.Business.Navigate.Public;
using SolteVex.Site.Business.Navigate.Base;
using SolteVex.Site.Log;
using SolteVex.Site.Cache;

namespace SolteVex.Web.UI.WebControls
{
    [ToolboxData("<{0}:CyteNex_ShareJump runat=server></{0}:CyteNex_ShareJump>")]
    [DefaultProperty("PageMode")]
    public class CyteNex_ShareJump : WebControl
    {
        /// <summary>
        /// OnLoad sets this at its start, and Render reads it so that Text is written only when
        /// OnLoad has not run.
        /// </summary>
        bool _IsLoad;
        private string _Text = "分享跳转";

        public CyteNex_ShareJump()
        {

        }

        #region Lay out property

        /// <summary>
        /// This and the following overrides only hide inherited properties from the designer grid
        /// through Browsable(false); behaviour is unchanged.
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

        #endregion

        #region object appearance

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

        #endregion

        #region 其他属性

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

        #endregion

        [Category("常规设置")]
        [DisplayName("控件ID")]
        [NotifyParentProperty(true)]
        public override string ID
        {
            get
            {
                return base.ID;
            }
            set
            {
                base.ID = value;
            }
        }


        [NotifyParentProperty(true)]
        [Category("常用选项")]
        [Description("设置控件显示文本")]
        [DisplayName("文本")]
        public virtual string Text
        {
            get { return _Text; }
            set { _Text = value; }
        }

        protected override void OnLoad(EventArgs e)
        {
            _IsLoad = true;

            // Both parameters must parse to 1 or more. A missing or non-numeric value gives -1 and
            // stops after a SysError report, whereas Id=15&nId=3 passes.
            long _id = _Convert.StrToLong(this.Page.Request["Id"], -1);
            if (_id < 1)
            {
                SitePublicFunction.SysError(new Exception("无效的参数"));
                return;
            }
            // nId is parsed as an int and widened to long.
            long _nId = _Convert.StrToInt(this.Page.Request["nId"], -1);
            if (_nId < 1)
            {
                SitePublicFunction.SysError(new Exception("无效的参数"));
                return;
            }
            Navigate navigate = Navigate.Create(_nId);
            if (String.IsNullOrEmpty(navigate.ContentTable))           //不是内容数据类型，不分享
                return;
            //获取详情数据
            IDataContent content = navigate.CreateContent(_id);
            // A missing content row, or one whose ID is below 1, ends the request here after an
            // info log line.
            if (content == null || content.ID < 1)
            {
                RuntimeLog.Write.Info("#分享数据,分享数据不存在,参数:nid="+_nId+"|id="+_id);
                Label lblMsg = this.Page.Form.FindControl("ErrorMsg") as Label;
                if (lblMsg != null)
                    lblMsg.Text = "分享数据不存在";
                return;
            }
            
            //检测映射关系是否存在
            string filePageSets = string.Empty;
            // The mapping file is read from the application base directory, and when it is absent
            // the user is told this column has no detail page.
            filePageSets = AppDomain.CurrentDomain.BaseDirectory + "Config/SharePage.xml";
            if (!System.IO.File.Exists(filePageSets))
            {
                Label lblMsg = this.Page.Form.FindControl("ErrorMsg") as Label;
                if (lblMsg != null)
                    lblMsg.Text = "栏目" + _nId + "没有相应的详情页"; ;
                return;
            }

            //获取分享的跳转页信息，没有找到跳转页，则告知用户失败
            XmlDocument xmlDoc = new XmlDocument();
            string jumpToUrl = string.Empty;
            try
            {
                xmlDoc.Load(filePageSets);
                if (xmlDoc == null)
                    return;
                if (xmlDoc.SelectNodes("/config").Count < 1)
                    return;
                //提取资源页和目标页列表
                XmlNodeList xmlNodeList = xmlDoc.SelectNodes("/config")[0].ChildNodes;
                // Every child is checked with no break, so when several share an nid the last
                // match decides the URL. A child with no nid attribute throws and goes to the
                // catch.
                foreach (XmlNode childNode in xmlNodeList)
                {
                    int nId = _Convert.StrToInt(childNode.Attributes["nid"].Value,-1);
                    if (nId == _nId) 
                    {
                        // FromDevice 1 prefers pcpage and 2 prefers mobilepage. Each falls back to
                        // the other attribute only when it is empty and the other device's data is
                        // enabled. Any other FromDevice value, or disabled data for the preferred
                        // device, leaves the URL empty.
                        if (CachePage.FromDevice == 1)      //来自PC端
                        {
                            if (SitePublicFunction.IsEnabled((int)SitePublicEnum.DeviceDataType.PC数据))
                            {
                                jumpToUrl = childNode.Attributes["pcpage"].Value;
                                if (string.IsNullOrEmpty(jumpToUrl)
                                    && SitePublicFunction.IsEnabled((int)SitePublicEnum.DeviceDataType.手机数据))
                                {
                                    jumpToUrl = childNode.Attributes["mobilepage"].Value;
                                }
                                // Leading slashes are trimmed, so "a.aspx" and "/a.aspx" both join
                                // the site domain with exactly one '/'.
                                jumpToUrl = SitePublicValue.SiteInfo.Domain + "/" + jumpToUrl.TrimStart('/');
                            }
                        }
                        else if (CachePage.FromDevice == 2)
                        {
                            if (SitePublicFunction.IsEnabled((int)SitePublicEnum.DeviceDataType.手机数据))
                            {
                                jumpToUrl = childNode.Attributes["mobilepage"].Value;
                                if (string.IsNullOrEmpty(jumpToUrl)
                                    && SitePublicFunction.IsEnabled((int)SitePublicEnum.DeviceDataType.PC数据))
                                {
                                    jumpToUrl = childNode.Attributes["pcpage"].Value;
                                }
                                // This is the same join as for PC pages, but on MobileDomain.
                                jumpToUrl = SitePublicValue.SiteInfo.MobileDomain + "/" + jumpToUrl.TrimStart('/');
                            }
                        }
                    }
                }
            }
            catch (Exception err)
            {
                // Any XML load or attribute error is recorded and the request ends without setting
                // an ErrorMsg text.
                SitePublicFunction.RecordError(err);
                return;
            }
            finally
            {
                xmlDoc = null;
            }
            if(string.IsNullOrEmpty(jumpToUrl.Trim()))
            {
                RuntimeLog.Write.Info("#分享数据,未在配置表找到分享的页面,参数:nid=" + _nId + "|id=" + _id);
                Label lblMsg = this.Page.Form.FindControl("ErrorMsg") as Label;
                if (lblMsg != null)
                    lblMsg.Text = "未在配置表找到分享的页面";
                return ;
            }

            long _typId =  -1;
            string typeNname = string.Empty;
            // The device used for TypeId comes from the final URL, not from FromDevice. A URL
            // containing "/m/" in any case reads the mobile TypeId, even for a PC visitor sent on
            // to a mobile page.
            if (jumpToUrl.ToLower().Contains("/m/"))
            {
                typeNname = "手机";
                _typId = content.GetPropertyToLong(SitePublicEnum.DeviceDataType.手机数据, "TypeId");
            }
            else
            {
                typeNname = "PC";
                _typId = content.GetPropertyToLong(SitePublicEnum.DeviceDataType.PC数据, "TypeId");
            }
            // A TypeId below 1 means the content has no type for the chosen device, so no redirect
            // happens.
            if (_typId < 1)
            {
                RuntimeLog.Write.Info("#分享数据,无效的类别ID,可能当前数据不属于" + typeNname 
                     + "数据,参数:nid=" + _nId + "|id=" + _id+"-->TO URL:"+jumpToUrl);
                Label lblMsg = this.Page.Form.FindControl("ErrorMsg") as Label;
                if (lblMsg != null)
                    lblMsg.Text = "无效的类别ID,可能当前数据不属于" + typeNname;
                return;
            }
            // Names and values are passed to MergeUrlParas as arrays in matching order, for
            // example nId 3, typeId 7 and id 15.
            jumpToUrl = SitePublicFunction.MergeUrlParas(jumpToUrl, false, new string[] { "nId", "typeId", "id" },
                new string[] { _nId.ToString(), _typId.ToString(), _id.ToString() });
            // Response.Redirect ends the response, so on success nothing after this line runs.
            this.Context.Response.Redirect(jumpToUrl);
        }



        protected override void Render(HtmlTextWriter writer)
        {
            // After a real load the control writes no markup of its own, and Text appears only
            // when OnLoad did not run.
            if (!_IsLoad)
                writer.Write(this.Text);
        }
    }
}
