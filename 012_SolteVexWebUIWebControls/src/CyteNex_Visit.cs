/*
 * Adds a startup script that reports a page visit to an external counting service. The script
 * carries the site id, the statistics password value, the logged-in user, and an event name and
 * description. Render does this only after OnLoad has run and only when the site service has visit
 * statistics switched on. On a detail page it first reads a content id from the request, loads
 * that content and its column, and replaces EventName and EventInfo with values built from them.
 * Otherwise the values configured in markup are sent as they are.
 */
using System;
using System.Text;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.ComponentModel;
using SolteVex.Site.Business.Navigate.Base;
using SolteVex.Site.Business;
using Shove;
using SolteVex.Web.UI;
using SolteVex.Site.Service;

namespace SolteVex.Web.UI.WebControls
{
    /// <summary>
    /// 访问统计控件
    /// </summary>
    [ToolboxData("<{0}:CyteNex_Visit runat=server></{0}:CyteNex_Visit>")]
    public class CyteNex_Visit : WebControl
    {
        /// <summary>
        /// The numeric values here do not match the arguments Render passes to DataFactory.Create
        /// for each kind.
        /// </summary>
        public enum detailType
        {
             新闻=1,
             产品,
             文件
        }
                /// <summary>
        /// 是否已经装载
        /// </summary>
        private bool _IsLoad = false;

        /// <summary>
        /// When false, Render sends EventName and EventInfo exactly as configured.
        /// </summary>
        private bool _IsDetailPage = false;

        private string _EventName = string.Empty;

        private string _EventInfo = string.Empty;

        /// <summary>
        /// The request key read on detail pages. It defaults to "Id".
        /// </summary>
        private string _DetailProductIdParaName = "Id";

        /// <summary>
        /// Defaults to 产品 even though 新闻 is the first value in the enum.
        /// </summary>
        private  detailType _DetailType = detailType.产品;

        public CyteNex_Visit()
        {
            // View state is off, so the event values Render assigns on a detail page are not kept
            // for the next request.
            this.EnableViewState = false;
        }

        /// <summary>
        /// 不显示的属性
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
        /// <summary>
        /// 不显示的属性
        /// </summary>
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
        /// <summary>
        /// 不显示的属性
        /// </summary>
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
        /// <summary>
        /// 不显示的属性
        /// </summary>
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
        /// <summary>
        /// 不显示的属性
        /// </summary>
        [Browsable(false)]
        public override System.Drawing.Color BackColor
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
        /// <summary>
        /// 不显示的属性
        /// </summary>
        [Browsable(false)]
        public override System.Drawing.Color BorderColor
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
        /// <summary>
        /// 不显示的属性
        /// </summary>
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
        /// <summary>
        /// 不显示的属性
        /// </summary>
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
        /// <summary>
        /// 不显示的属性
        /// </summary>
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
        /// <summary>
        /// 不显示的属性
        /// </summary>
        [Browsable(false)]
        public override FontInfo Font
        {
            get
            {
                return base.Font;
            }
        }
        /// <summary>
        /// 不显示的属性
        /// </summary>
        [Browsable(false)]
        public override System.Drawing.Color ForeColor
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
        /// <summary>
        /// 不显示的属性
        /// </summary>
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
        /// <summary>
        /// 不显示的属性
        /// </summary>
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
        /// 不显示的属性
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
        /// <summary>
        /// 不显示的属性
        /// </summary>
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
        /// <summary>
        /// 不显示的属性
        /// </summary>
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
        /// <summary>
        /// 不显示的属性
        /// </summary>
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
        /// <summary>
        /// 当前控件登记的编号
        /// </summary>
        [Category("常规设置")]
        [DisplayName("控件ID")]
        [Description("设置控件的ID编号")]
        [NotifyParentProperty(true)]
        [Browsable(true)]
        public override string ID
        {
            // Overridden only to show ID in the property grid under the general category. Get and
            // set go straight to the base.
            get
            {
                return base.ID;
            }
            set
            {
                base.ID = value;
            }
        }
        
        /// <summary>
        /// 事件名称
        /// </summary>
        [Description("设置当前页面统计名称,比如\"支付\"")]
        [DisplayName("事件名称")]
        [Category("常规设置")]
        [NotifyParentProperty(true)]
        [Browsable(true)]
        public string EventName
        {
            get
            {
                return _EventName;
            }
            set
            {
                _EventName = value;
            }
        }
        /// <summary>
        /// 事件描述
        /// </summary>
        [Description("设置事件描述,对事件进一步描述说明")]
        [DisplayName("事件描述")]
        [Category("常规设置")]
        [NotifyParentProperty(true)]
        [Browsable(true)]
        public string EventInfo
        {
            get
            {
                return _EventInfo;
            }
            set
            {
                _EventInfo = value;
            }
        }
        /// <summary>
        /// 是否为详情页
        /// </summary>
        [Category("常规设置")]
        [DisplayName("是否为详情页")]
        [Description("设置是否为详情页")]
        [NotifyParentProperty(true)]
        [Browsable(true)]
        public bool IsDetailPage
        {
            get
            {
                return _IsDetailPage;
            }
            set
            {
                _IsDetailPage = value;
            }
        }
        /// <summary>
        /// 详情页产品ID参数名称
        /// </summary>
        [Browsable(true)]
        [Category("常规设置")]
        [DisplayName("详情页ID参数名称")]
        [Description("设置详情页产品ID参数名称")]
        [NotifyParentProperty(true)]
        public string DetailProductIdParaName
        {
            get
            {
                return _DetailProductIdParaName;
            }
            set
            {
                _DetailProductIdParaName = value;
            }
        }
        /// <summary>
        /// 详情页类型
        /// </summary>
        [NotifyParentProperty(true)]
        [Category("常规设置")]
        [Browsable(true)]
        [DisplayName("详情页类型")]
        [Description("设置详情页类型")]
        public detailType DetailType
        {
            get
            {
                return _DetailType;
            }
            set
            {
                _DetailType = value;
            }
        }
        /// <summary>
        /// load事件
        /// </summary>
        /// <param name="e"></param>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Set after base.OnLoad. Render uses it to tell a live request from a designer
            // preview.
            _IsLoad = true;
        }
        /// <summary>
        /// 呈现出来
        /// </summary>
        /// <param name="writer"></param>
        protected override void Render(HtmlTextWriter writer)
        {
            // Writes the control's own tag first. The visit script itself is registered with the
            // page, not written here.
            base.Render(writer);
            if (!_IsLoad)
            {
                // A render without a load shows only a label and registers no script.
                writer.Write("访问统计");
                return;
            }
            //不需要完成访问统计的时候
            if (!SitePublicValue.Service.IsOpenVisitStatistics)
            {
                // With statistics switched off, the control leaves nothing but its empty tag.
                return;
            }
            //补充数据
            long uid=-1;
            // Anonymous visitors are reported with uid -1 and an empty name.
            string uname = string.Empty;
            SolteVex.Site.Service.User user = SolteVex.Site.Service.User.Current();
            if(user.IsLogin)
            {
                uname = user.Name;
                uid = user.ID;
            }
            //详情页补充数据
            string eventinfo = string.Empty;
            string eventname = string.Empty;

            long dataid = -1;
            //详情页处理
            if (this.IsDetailPage)
            {
                // A missing or non-numeric parameter gives -1. The detail block is then skipped
                // and the configured EventName and EventInfo are sent unchanged.
                dataid = _Convert.StrToLong(this.Page.Request[DetailProductIdParaName], -1);
                if (dataid > 0)
                {
                    IDataContent content;
                    if (this.DetailType == detailType.产品)
                    {
                        // Each detail kind maps to a fixed DataFactory argument (产品 to 1, 新闻 to 2,
                        // 文件 to 3). These arguments differ from the enum's own values, so the enum
                        // cannot be cast in their place.
                        content = DataFactory.Create(1).CreateContent(dataid);
                    }
                    else if (this.DetailType == detailType.新闻)
                    {
                        content = DataFactory.Create(2).CreateContent(dataid);
                    }
                    else if (this.DetailType == detailType.文件)
                    {
                        content = DataFactory.Create(3).CreateContent(dataid);
                    }
                    else
                    {
                        // Reached only for a value outside the enum. It returns before any script
                        // is registered.
                        return;
                    }
                    // The column is looked up from the content's type. Its name and ids feed both
                    // event strings below.
                    SolteVex.Site.Business.Navigate.Public.Navigate n = SolteVex.Site.Business.Navigate.Public.Navigate.Create(content.Type.NavigateId);
                    //事件信息
                    eventinfo = n.GetPropertyToString("Name") + "," + content.TypeId.ToString() + ",";
                    //事件名称
                    eventname = n.DataTypeId.ToString() + "." + n.ID.ToString() + "." + content.TypeId.ToString() + "." + dataid.ToString();
                    // The description ends with a field that depends on the kind: AliaName for
                    // products, Title for news, Name for files. For example, column "Parts", type
                    // 12 and alias "Bolt" give "Parts,12,Bolt".
                    if (this.DetailType == detailType.产品)
                    {
                        eventinfo += content.GetPropertyToString("AliaName");
                    }
                    else if (this.DetailType == detailType.新闻)
                    {
                        eventinfo += content.GetPropertyToString("Title");
                    }
                    else if (this.DetailType == detailType.文件)
                    {
                        eventinfo += content.GetPropertyToString("Name");
                    }
                    this.EventName = "-" + eventname;
                    this.EventInfo = eventinfo;
                }
            }
            //运行地址
            string script = "http://" + SitePublicValue.RunEnvironmentUrlPrefix + "c.visitcounter.example/c.do";
            // The user name and both event strings are URL-encoded as UTF-8, while sid, pwd and
            // uid are appended as they are. The script is registered under the fixed key "visited"
            // for the page type, so a second instance on the same page adds no second script.
            Page.ClientScript.RegisterStartupScript(Page.GetType(), "visited", "<script type=\"text/javascript\" src=\"" + script + "?sid=" + SitePublicFunction.GetSiteId() + "&pwd=" + SitePublicValue.VisitStatisticsPws + "&uid=" + uid + "&un=" + System.Web.HttpUtility.UrlEncode(uname, System.Text.Encoding.UTF8) + "&event=" + System.Web.HttpUtility.UrlEncode(EventName, System.Text.Encoding.UTF8) + "&event_info=" + System.Web.HttpUtility.UrlEncode(EventInfo, System.Text.Encoding.UTF8) + "&speed=0\"></script>");
        }
    }
}
