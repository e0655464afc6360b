/*
 * Renders an image, optionally wrapped in a link, whose source and link can come from a database
 * record. OnLoad reads the id and TypeId query values. When DataSource is set, it calls GetData,
 * which picks a record and overwrites Src and LinkUrl from the bound fields. Render then writes
 * the markup from those properties, so it relies on OnLoad having run first in the same request.
 * View state is off, so every request rebuilds these values from markup and the query string.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.ComponentModel;


namespace SolteVex.Web.UI.WebControls
{
    [ToolboxData("<{0}:CyteNex_Image runat=server></{0}:CyteNex_Image>")]
    [DefaultValue("Src")]
    public class CyteNex_Image : WebControl
    {
        /// <summary>
        /// Condition text that PublicFunction.GetSqlCondition splits into table name, description,
        /// join, logic and order; left empty, no record is loaded at all.
        /// </summary>
        private string _DataSource=string.Empty;
        private string _Title=string.Empty;
        private string _Alt=string.Empty;
        private bool _IsShowLink;
        private bool _IsShowTypeInfo;
        /// <summary>
        /// True lets the query's id or TypeId pick the record in GetData; false goes straight to
        /// the first-row lookup.
        /// </summary>
        private bool _IsChange=true;
        /// <summary>
        /// Starts as "#"; GetData appends the LinkBindField value to whatever this holds.
        /// </summary>
        private string _LinkUrl="#";
        private bool _IsAppendParam=true;
        /// <summary>
        /// Render writes the member name through ToString as the anchor's target attribute, so the
        /// names must stay valid HTML target keywords.
        /// </summary>
        public enum LinkType { _self = 0, _blank = 1, _parent = 2, _top = 3 }
        private LinkType _Target;
        private string _Src=string.Empty;
        /// <summary>
        /// Prefix joined to the bound image path in GetData: one trailing slash is trimmed here and
        /// a leading slash from the value, e.g. "/img/" and "/a.jpg" give "/img/a.jpg".
        /// </summary>
        private string _RootUrl=string.Empty;
        /// <summary>
        /// Width and height start at 50; a zero in either one makes Render omit both attributes.
        /// </summary>
        private int _ImageWidth=50;
        private int _ImageHeight=50;
        private string _BindField=string.Empty;
        public enum WithParas { Id = 0, JobId = 1 }
        private string _LinkBindField=string.Empty;
        /// <summary>
        /// Comma-separated query names copied onto the link in Render when IsShowTypeInfo is off;
        /// "Id" by default.
        /// </summary>
        private string _UrlParas="Id";

        public CyteNex_Image()
        {
            // With view state off, Src and LinkUrl set by GetData are never persisted and are
            // recomputed on each request.
            this.EnableViewState = false;
        }

        [Description("设置数据源绑定条件")]
        [Editor(typeof(DataBindEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [Browsable(true), DefaultValue(""),Category("自定义属性"),DisplayName("数据源")]
        public virtual string DataSource
        {
            get { return _DataSource; }
            set { _DataSource = value; }
        }

        [Category("自定义属性"), Description("设置标签提示文本（title）"),DisplayName("标签提示文本")]
        public virtual string Title
        {
            get { return _Title; }
            set { _Title = value; }
        }
        [Description("设置标记文本（alt）"),Category("自定义属性"),DisplayName("标记文本")]
        public virtual string Alt
        {
            get { return _Alt; }
            set { _Alt = value; }
        }

        [Description("设置控件显示链接"),DisplayName("是否显示链接"),Category("自定义属性")]
        public virtual bool IsShowLink
        {
            get { return _IsShowLink; }
            set { _IsShowLink = value; }
        }

        [Description("设置控件图片是否根据地址栏参数相应变化"),DisplayName("图片是否根据参数变化"),Category("自定义属性")]
        public virtual bool IsChange
        {
            get { return _IsChange; }
            set { _IsChange = value; }
        }

        [Category("自定义属性"),DisplayName("图片是否显示类别信息"),Description("设置控件文本是否显示类别本身的图片")]
        public virtual bool IsShowTypeInfo
        {
            get { return _IsShowTypeInfo; }
            set { _IsShowTypeInfo = value; }
        }

        [Category("自定义属性"), DisplayName("链接地址"), Description("设置链接地址")]
        public virtual string LinkUrl
        {
            get { return _LinkUrl; }
            set { _LinkUrl = value; }
        }

        [Category("自定义属性"), DisplayName("是否带上地址栏参数"), Description("设置是否带上地址栏参数,比如：(?id=)")]
        public virtual bool IsAppendParam
        {
            get { return _IsAppendParam; }
            set { _IsAppendParam = value; }
        }

        [Category("自定义属性"), DisplayName("链接打开方式"), Description("设置链接打开方式")]
        public virtual LinkType Target
        {
            get { return _Target; }
            set { _Target = value; }
        }

        [Description("设置图片地址"),DisplayName("图片地址")]
        [Editor(typeof(System.Web.UI.Design.ImageUrlEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [Category("自定义属性")]
        public virtual string Src
        {
            get { return _Src; }
            set { _Src = value; }
        }

        [DisplayName("图片路径根目录")]
        [Category("自定义属性")]
        [Description("图片路径根目录")]
        public string RootUrl
        {
            get { return _RootUrl; }
            set { _RootUrl = value; }
        }

        [Category("自定义属性"),DisplayName("图片宽度"), Description("设置图片宽度")]
        public virtual int ImageWidth
        {
            get { return _ImageWidth; }
            set { _ImageWidth = value; }
        }

        [Category("自定义属性"), Description("设置图片高度"),DisplayName("图片高度")]
        public virtual int ImageHeight
        {
            get { return _ImageHeight; }
            set { _ImageHeight = value; }
        }

        [Category("自定义属性"), Description("设置图片绑定字段名"), DisplayName("图片绑定字段名")]
        public virtual string BindField
        {
            get { return _BindField; }
            set { _BindField = value; }
        }

        [Description("设置链接绑定字段名")]
        [Category("自定义属性"),DisplayName("链接绑定字段名")]
        public virtual string LinkBindField
        {
            get { return _LinkBindField; }
            set { _LinkBindField = value; }
        }

        [Description("设置地址栏参数，多个以‘,’分隔")]
        [Category("自定义属性")]
        [DisplayName("地址栏参数")]
        public virtual string UrlParas
        {
            get { return _UrlParas; }
            set { _UrlParas = value; }
        }
        protected override void OnLoad(EventArgs e)
        {
            //取id，typeid参数
            int id = -1;
            int type_id = -1;
            // A present id that converts to zero or below, including the -1 fallback passed in,
            // raises SysError and returns before GetData, so Src and LinkUrl keep their markup
            // values.
            if (this.Page.Request["id"] != null)
            {
                id = Shove._Convert.StrToInt(this.Page.Request["id"], -1);
                if (id <= 0)
                {
                    SolteVex.Site.Business.SitePublicFunction.SysError(new Exception("无效的参数"));
                    return;
                }
            }
            if (this.Page.Request["TypeId"] != null)
            {
                type_id = Shove._Convert.StrToInt(this.Page.Request["TypeId"], -1);
                if (type_id <= 0)
                {
                    SolteVex.Site.Business.SitePublicFunction.SysError(new Exception("无效的参数"));
                    return;
                }
            }

            // Without a DataSource the control only renders its configured properties.
            if (!string.IsNullOrEmpty(this.DataSource))
            {
                this.GetData(id, type_id);
            }
        }
        /// <summary>
        /// Chooses the record by priority. A type record is used when IsShowTypeInfo and IsChange
        /// are set and TypeId is present. Otherwise a content record is used when IsChange is set
        /// and id is present. Otherwise the first row of a general query is used. For example,
        /// ?TypeId=5&amp;id=9 with IsShowTypeInfo on loads type 5; with it off, it loads content 9.
        /// </summary>
        private void GetData(int id,int type_id)
        {
            //获、取得表描述信息;

            string searchStr = "";
            string tableDesc = "";//表描述
            string joinObj = "";//表间链
            string joinLogic = "";//表间逻辑
            string tableFullName = "";//表名
            string orderBy = "";

            // Fills the five locals by ref from the DataSource text; the table name drives every
            // factory call below.
            PublicFunction.GetSqlCondition(this.DataSource, ref searchStr, ref tableFullName, ref tableDesc, ref joinObj, ref joinLogic, ref orderBy);
            SolteVex.Site.Business.Navigate.Base.IService obj = null;
            
            //按类别
            if (this.IsShowTypeInfo && this.IsChange && type_id != -1)
                obj = SolteVex.Site.Business.Navigate.Base.DataFactory.CreateByTable(tableFullName).CreateType(type_id);
            //按内容
            else if (this.IsChange && id != -1)
                obj = SolteVex.Site.Business.Navigate.Base.DataFactory.CreateByTable(tableFullName).CreateContent(id);
            else if (tableFullName != "" && tableDesc != "")
            {
                // Builds the filter from the join text and the logic text. For example,
                // "a.Id=b.AId" with "b.State=1" gives "a.Id=b.AId and b.State=1", and logic alone
                // is used as it stands.
                if (joinObj != "")
                {
                    if (joinLogic != "")
                        joinObj += " and " + joinLogic;
                }
                else
                {
                    if (joinLogic != "")
                        joinObj = joinLogic;
                }
                
                var objs = SolteVex.Site.Business.Navigate.Base.DataCollectionFactory.CreateByTable(tableFullName).CreateGeneral().ChildrensByObject(joinObj, orderBy, 0, 1);
                // Only the first element of the returned list is used; an empty list leaves no
                // record.
                obj = objs.Count == 0 ? null : objs[0];
            }
            #region 绑定项
            // With no record, Src and LinkUrl keep the values set in markup.
            if (obj != null)
            {
                if (!string.IsNullOrEmpty(this.BindField))
                    this.Src = this.RootUrl.TrimEnd('/') +"/"+ ((DataHelper.IData)obj).GetPropertyToString(this.BindField).TrimStart('/');
                if (!string.IsNullOrEmpty(this.LinkBindField))
                    this.LinkUrl += ((DataHelper.IData)obj).GetPropertyToString(this.LinkBindField);
            }
            #endregion
            
        }
        /// <summary>
        /// Writes one of three layouts: a link carrying TypeId, a link carrying the UrlParas
        /// values, or a bare image.
        /// </summary>
        protected override void Render(HtmlTextWriter writer)
        {
            if (this.IsShowLink)
            {
                if (this.IsShowTypeInfo)
                {
                    string url = this.LinkUrl;
                    // The query's TypeId is passed on under the name Id, joined with "&" when the
                    // URL already has "?" and with "?" otherwise.
                    if (this.IsAppendParam && Page.Request["TypeId"] != null)
                        url = url.Contains("?") ? url + "&Id=" + HttpUtility.UrlEncode(Page.Request["TypeId"]) : url + "?Id=" + HttpUtility.UrlEncode(Page.Request["TypeId"]);
                    // A zero width or height drops both size attributes so the browser uses the
                    // image's natural size.
                    if (ImageWidth == 0 || ImageHeight == 0)
                        writer.Write("<a href=\"" + url + "\" target=\"" + this.Target.ToString() + "\"><img class=\"" + this.CssClass + "\" border=\"0\"  src=\"" + this.Src + "\" alt=\"" + this.Alt + "\" title=\"" + this.Title + "\" /></a>");
                    else
                        writer.Write("<a href=\"" + url + "\" target=\"" + this.Target.ToString() + "\"><img class=\"" + this.CssClass + "\" border=\"0\"  width=\"" + this.ImageWidth + "\" height=\"" + this.ImageHeight + "\" src=\"" + this.Src + "\" alt=\"" + this.Alt + "\" title=\"" + this.Title + "\" /></a>");
                }
                else
                {
                    //附带的地址栏参数
                    //拼接地址栏参数
                    string[] paras = this.UrlParas.Split(',');
                    string theOtherParas = string.Empty;
                    if (IsAppendParam && paras.Length > 0)
                    {
                        foreach (string para in paras)
                        {
                            if (!string.IsNullOrEmpty(para))
                                if (Page.Request[para] != null)
                                    theOtherParas += (string.IsNullOrEmpty(theOtherParas) ? HttpUtility.UrlEncode(para) + "=" + HttpUtility.UrlEncode(Page.Request[para]) : "&" + HttpUtility.UrlEncode(para) + "=" + HttpUtility.UrlEncode(Page.Request[para]));
                        }
                    }
                    string url = this.LinkUrl;
                    // Adds the collected pairs after "&" or "?", depending on whether LinkUrl
                    // already has a query part; adds nothing when none were found.
                    url += url.Contains("?") ? (string.IsNullOrEmpty(theOtherParas) ? "" : "&" + theOtherParas) : (string.IsNullOrEmpty(theOtherParas) ? "" : "?" + theOtherParas);
                    if (ImageWidth == 0 || ImageHeight == 0)
                        writer.Write("<a href=\"" + url + "\" target=\"" + this.Target.ToString() + "\"><img class=\"" + this.CssClass + "\" border=\"0\" src=\"" + this.Src + "\" alt=\"" + this.Alt + "\" title=\"" + this.Title + "\" /></a>");
                    else
                        writer.Write("<a href=\"" + url + "\" target=\"" + this.Target.ToString() + "\"><img class=\"" + this.CssClass + "\" border=\"0\"  width=\"" + this.ImageWidth + "\" height=\"" + this.ImageHeight + "\" src=\"" + this.Src + "\" alt=\"" + this.Alt + "\" title=\"" + this.Title + "\" /></a>");
                }
            }
            else
            {
                // Only this unlinked branch passes Src through PublicFunction.FilterImageUrl; the
                // linked branches write Src as it stands.
                if (ImageWidth == 0 || ImageHeight == 0)
                    writer.Write("<img class=\"" + CssClass + "\" border=\"0\" src=\"" + PublicFunction.FilterImageUrl(this.Src) + "\" alt=\"" + this.Alt + "\" title=\"" + this.Title + "\" />");
                else
                    writer.Write("<img class=\"" + CssClass + "\" border=\"0\" width=\"" + this.ImageWidth + "\" height=\"" + this.ImageHeight + "\" src=\"" + PublicFunction.FilterImageUrl(this.Src) + "\" alt=\"" + this.Alt + "\" title=\"" + this.Title + "\" />");
            }
            // WebControl's own rendering then writes the control's outer tag, a span by default,
            // after the markup written above.
            base.Render(writer);
        }
    }
}
