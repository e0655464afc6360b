/*
 * Renders facts about one stored file for a content item: its size in KB, its extension with a
 * matching icon, or both. Render asks GetData for the content item. GetData takes the id from the
 * "Id" query value when one is present and picks the data source from NavigateId. Render then
 * looks for the file under two fixed folders and writes spans after the control's own tag, as
 * ShowFileProperty selects. OnLoad sets a flag so that a render without a load, as in a designer
 * preview, shows only a placeholder. The Browsable(false) overrides hide inherited style members
 * from the property grid.
 */
using System;
using System.ComponentModel;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.Design;
using System.Drawing.Design;
using SolteVex.Site.Business;
using SolteVex.Site.Business.Navigate.Base;
using System.IO;
using Shove;

namespace SolteVex.Web.UI.WebControls
{
    /// <summary>
    /// 返回文件的各个属性
    /// </summary>
    [ToolboxData("<{0}:CyteNex_DataProperty runat=server></{0}:CyteNex_DataProperty>")]
    [DefaultProperty("ShowFileProperty")]
    public class CyteNex_DataProperty : WebControl
    {
        /// <summary>
        /// -1 means no content was chosen in markup. GetData overwrites it whenever the request
        /// carries an "Id" value.
        /// </summary>
        private long _ContentId = -1;

        /// <summary>
        /// 0 loads from the file library and a positive value loads through that column. A negative
        /// value matches neither branch in GetData, so nothing is rendered.
        /// </summary>
        private int _NavigateId = 0;

        /// <summary>
        /// Holds the icon URLs set in markup. It is exposed only through the read-only FileIco and
        /// is set to null in Dispose.
        /// </summary>
        private ICO _FileIco = new ICO();
        /// <summary>
        /// 不显示的属性
        /// </summary>
        [Browsable(false)]
        public override short TabIndex
        {
            // Each hidden override passes get and set straight to WebControl. Browsable(false)
            // only removes the member from the designer's property grid, so runtime behaviour is
            // unchanged here and in the overrides that follow.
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
            // The base Font is get-only, so this override has no setter either.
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

        public CyteNex_DataProperty()
        {
            // View state is off, so every property is rebuilt from markup on each request. The
            // ContentId that GetData assigns from the query string does not carry over to a
            // postback.
            this.EnableViewState = false;
        }

        /// <summary>
        /// 栏目ID
        /// </summary>
        [DisplayName("栏目ID")]
        [Description("设置栏目ID,默认值为0(此时搜索范围为整个文件内容表),栏目类型只能是文件和产品")]
        [Category("常规设置")]
        public int NavigateId
        {
            // The description states that 0 searches the whole file content table. Column types
            // are limited to file and product.
            get
            {
                return _NavigateId;
            }
            set
            {
                _NavigateId = value;
            }
        }

        /// <summary>
        /// 内容ID
        /// </summary>
        [Category("常规设置")]
        [Description("设置内容表的行号")]
        [DisplayName("内容ID")]
        public long ContentId
        {
            // Read by GetData after any query-string override, so the designer value is used only
            // when the request has no "Id".
            get
            {
                return _ContentId;
            }
            set
            {
                _ContentId = value;
            }
        }

        /// <summary>
        /// 文件类型 is 0, which makes it the value an unset enum field holds.
        /// </summary>
        public enum FileDataPropery
        {
            文件类型=0,
            文件大小,
            全部
        }

        /// <summary>
        /// Never initialised, so it starts as 文件类型 and a control without this attribute shows only
        /// the type and icon.
        /// </summary>
        private FileDataPropery _ShowFileProperty;

        /// <summary>
        /// 要显示的文件属性
        /// </summary>
        [DisplayName("显示文件属性")]
        [Description("设置要显示文件数据的属性")]
        [Category("常规设置")]
        public FileDataPropery ShowFileProperty
        {
            get
            {
                return _ShowFileProperty;
            }
            set
            {
                _ShowFileProperty = value;
            }
        }
        /// <summary>
        /// 文件的ico集合
        /// </summary>
        [Serializable]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        public class ICO
        {
            /// <summary>
            /// Every icon defaults to empty. An empty icon still produces an img tag whose src is
            /// empty.
            /// </summary>
            private string _videosIco = string.Empty;
            /// <summary>
            /// 视频的ico地址
            /// </summary>
            [Editor(typeof(ImageUrlEditor), typeof(UITypeEditor))]
            [Description("设置视频文件图标")]
            [DisplayName("视频文件图标")]
            [NotifyParentProperty(true)]
            public string VideosIco
            {
                get
                {
                    return _videosIco;
                }
                set
                {
                    _videosIco = value;
                }
            }
            private string _wordIco = string.Empty;
            /// <summary>
            /// word的ICO地址
            /// </summary>
            [DisplayName("Word文件图标")]
            [Description("设置Word文件图标")]
            [Editor(typeof(ImageUrlEditor), typeof(UITypeEditor))]
            [NotifyParentProperty(true)]
            public string WordIco
            {
                get
                {
                    return _wordIco;
                }
                set
                {
                    _wordIco = value;
                }
            }
            private string _excelIco = string.Empty;
            /// <summary>
            /// excel的ICO地址
            /// </summary>
            [DisplayName("Excel文件图标")]
            [Description("设置Excel文件图标")]
            [Editor(typeof(ImageUrlEditor), typeof(UITypeEditor))]
            [NotifyParentProperty(true)]
            public string ExcelIco
            {
                get
                {
                    return _excelIco;
                }
                set
                {
                    _excelIco = value;
                }
            }
            private string _pdfIco = string.Empty;
            /// <summary>
            /// Pdf的ICO地址
            /// </summary>
            [Editor(typeof(ImageUrlEditor), typeof(UITypeEditor))]
            [Description("设置Pdf文件图标")]
            [DisplayName("Pdf文件图标")]
            [NotifyParentProperty(true)]
            public string PdfIco
            {
                get
                {
                    return _pdfIco;
                }
                set
                {
                    _pdfIco = value;
                }
            }
            private string _rarIco = string.Empty;
            /// <summary>
            /// rar的ICO地址
            /// </summary>
            [DisplayName("压缩文件图标")]
            [Description("设置压缩文件图标")]
            [Editor(typeof(ImageUrlEditor), typeof(UITypeEditor))]
            [NotifyParentProperty(true)]
            public string RarIco
            {
                get
                {
                    return _rarIco;
                }
                set
                {
                    _rarIco = value;
                }
            }
            private string _txtIco = string.Empty;
            /// <summary>
            /// txt的ico地址
            /// </summary>
            [NotifyParentProperty(true)]
            [Description("设置文本文件图标")]
            [Editor(typeof(ImageUrlEditor), typeof(UITypeEditor))]
            [DisplayName("文本文件图标")]
            public string TxtIco
            {
                get
                {
                    return _txtIco;
                }
                set
                {
                    _txtIco = value;
                }
            }
            private string _imgIco = string.Empty;
            /// <summary>
            /// image的ICO地址
            /// </summary>
            [Editor(typeof(ImageUrlEditor), typeof(UITypeEditor))]
            [Description("设置图片文件图标")]
            [DisplayName("图片文件图标")]
            [NotifyParentProperty(true)]
            public string ImgIco
            {
                get
                {
                    return _imgIco;
                }
                set
                {
                    _imgIco = value;
                }
            }
            private string _flashIco = string.Empty;
            /// <summary>
            /// flash的ico
            /// </summary>
            [DisplayName("Flash文件图标")]
            [Description("设置Flash文件图标")]
            [Editor(typeof(ImageUrlEditor), typeof(UITypeEditor))]
            [NotifyParentProperty(true)]
            public string FlashIco
            {
                get
                {
                    return _flashIco;
                }
                set
                {
                    _flashIco = value;
                }
            }
        }
        /// <summary>
        /// 设置ICO图标
        /// </summary>
        [Description("设置各类型文件相对应的图标")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [NotifyParentProperty(true)]
        [Category("常规设置")]
        [DisplayName("类型标识图标")]
        public ICO FileIco
        {
            // There is no setter. With DesignerSerializationVisibility.Content the designer
            // persists the sub-properties of this one instance rather than replacing the object,
            // and NotifyParentProperty on each ICO member marks FileIco as changed when an icon is
            // edited.
            get
            {
                return _FileIco;
            }
        }

        /// <summary>
        /// 文件大小单位样式名
        /// </summary>
        [DisplayName("文件大小单位样式名")]
        [Category("样式设置")]
        [Description("设置文件大小单位样式名")]
        public string UnitClassName
        {
            // When empty, the KB unit span is written without a class attribute. The other
            // class-name properties behave the same way.
            get
            {
                return _UnitClassName;
            }
            set
            {
                _UnitClassName = value;
            }
        }

        /// <summary>
        /// 文件大小样式名
        /// </summary>
        [DisplayName("文件大小样式名")]
        [Category("样式设置")]
        [Description("设置文件单位样式名")]
        public string SizeClassName
        {
            get
            {
                return _SizeClassName;
            }
            set
            {
                _SizeClassName = value;
            }
        }

        /// <summary>
        /// 文件类型样式名
        /// </summary>
        [Category("样式设置")]
        [DisplayName("文件类型样式名")]
        [Description("设置文件类型样式名")]
        public string TypeClassName
        {
            get
            {
                return _TypeClassName;
            }
            set
            {
                _TypeClassName = value;
            }
        }
        /// <summary>
        /// 文件类型图标样式名
        /// </summary>
        [DisplayName("文件类型图标样式名")]
        [Category("样式设置")]
        [Description("设置文件类型图标样式名")]
        public string TypeImgeClassName
        {
            get
            {
                return _TypeImgeClassName;
            }
            set
            {
                _TypeImgeClassName = value;
            }
        }

        /// <summary>
        /// The style-class fields default to empty, so no class attribute is written unless one is
        /// set.
        /// </summary>
        private string _UnitClassName = string.Empty;

        private string _SizeClassName = string.Empty;

        private string _TypeClassName = string.Empty;

        private string _TypeImgeClassName = string.Empty;

        /// <summary>
        /// 获取数据
        /// </summary>
        /// <returns></returns>
        private IDataContent GetData()
        {
            // A present "Id" request value takes precedence over the ContentId property. An absent
            // one leaves ContentId as configured.
            if (HttpContext.Current.Request["Id"] != null)
            {
                // The value is converted with -1 as the fallback, and the check below rejects
                // anything not positive. For example, Id=abc gives -1 and Id=0 gives 0, and both
                // are rejected.
                long id = _Convert.StrToLong(HttpContext.Current.Request["Id"], -1);
                if (id <= 0)
                {
                    // Reports the bad parameter through SysError and returns null, which makes
                    // Render write nothing.
                    SitePublicFunction.SysError(new Exception("无效的参数"));
                    return null;
                }
                // Stores the query id back into the property, so anything reading ContentId later
                // in this request sees the query value.
                ContentId = id;
            }
            //是文件库内的文件
            IDataContent content = null;
            if (NavigateId == 0)
            {
                // NavigateId 0 builds the content straight from the file library by ContentId.
                content = SolteVex.Site.Business.Navigate.Public.File.Create(ContentId);                
            }
            //是栏目下面的文件
            else if (NavigateId>0)
            {
                SolteVex.Site.Business.Navigate.Public.Navigate n = SolteVex.Site.Business.Navigate.Public.Navigate.Create(NavigateId);
                // A column with no content table leaves content null, and nothing is rendered.
                if (!string.IsNullOrEmpty(n.ContentTable))
                {
                    content = n.CreateContent(ContentId);
                    // Discards content that belongs to another column. For example, with
                    // NavigateId 5 and an Id whose type lies under column 7, content becomes null,
                    // so a page bound to one column cannot show another column's file. An ID of 0
                    // or less is passed through, and Render rejects it.
                    if (content.ID > 0 && content.Type.NavigateId != NavigateId)
                    {
                        content = null;
                    }
                }
            }
            // May be null. Render treats null and an ID below 1 alike.
            return content;
        }
        private bool _isloaded = false;
        protected override void OnLoad(EventArgs e)
        {
            // Render checks this flag to tell a live page request from a render that never went
            // through the load stage.
            _isloaded = true;
            base.OnLoad(e);
        }

        protected override void Render(HtmlTextWriter writer)
        {
           
            // WebControl.Render writes the control's begin tag, contents and end tag. Everything
            // written below therefore lands after the control's own element.
            base.Render(writer);
            if (!_isloaded)
            {
                writer.Write("<span>数据属性标识控件</span>");
                return;
            }
            IDataContent content = GetData();
            // A missing content item or a non-positive ID renders nothing beyond the empty outer
            // tag.
            if (content == null || content.ID < 1)
                return;
            string path = string.Empty;
            // FileUrl is treated as a path relative to the storage folders checked below.
            string url = content.GetPropertyToString("FileUrl");
            // Private\Files is tried first and Private\ProductFiles second, both under the
            // application base directory. If the file exists in neither, nothing is written, not
            // even the type.
            if (System.IO.File.Exists(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Private\\Files\\" + url)))
            {
                path = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Private\\Files\\" + url);
            }
            else if (System.IO.File.Exists(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Private\\ProductFiles\\" + url)))
            {
                path = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Private\\ProductFiles\\" + url);
            }
            else
            {
                return;
            }
            if (ShowFileProperty == FileDataPropery.全部 || ShowFileProperty == FileDataPropery.文件大小)
            {
                FileInfo file = new FileInfo(path);
                // Size uses integer division into whole KB. For example, 1500 bytes gives 1 and
                // anything under 1024 bytes gives 0KB.
                writer.Write("<span" + (string.IsNullOrEmpty(SizeClassName) ? ">" : " class=\"" + this.SizeClassName + "\">") + (file.Length / 1024).ToString() + "</span><span" + (string.IsNullOrEmpty(UnitClassName) ? ">" : " class=\"" + UnitClassName + "\">") + "KB</span>");
            }
            // This check is independent of the size block, so 全部 writes the size spans first and
            // then the type span and icon.
            if (ShowFileProperty == FileDataPropery.全部 || ShowFileProperty == FileDataPropery.文件类型)
            {
                FileInfo file = new FileInfo(path);
                // Lowercased with the leading dot trimmed. For example, "Report.DOCX" yields
                // "docx", which is also the text written into the type span.
                string ex = file.Extension.ToLower().Trim('.');
                string ico = string.Empty;
                // Each list is wrapped in commas so only whole entries match. ",docx," is found,
                // while a partial such as "oc" becomes ",oc," and is not.
                if (",doc,docx,dotx,dot,".Contains("," + ex + ","))
                {
                    ico = this.FileIco.WordIco;
                }
                else if (ex == "txt")
                {
                    ico = this.FileIco.TxtIco;
                }
                else if (",xls,xlsx,xlsb,xltx,".Contains("," + ex + ","))
                {
                    ico = this.FileIco.ExcelIco;
                }
                else if (ex == "pdf")
                {
                    ico = this.FileIco.PdfIco;
                }
                else if (",rar,zip,".Contains("," + ex + ","))
                {
                    ico = this.FileIco.RarIco;
                }
                else if (",fla,flv,swf,".Contains("," + ex + ","))
                {
                    ico = this.FileIco.FlashIco;
                }
                else if (",avi,av,mov,mv,mp4,mtv,wmv,rm,asf,dat,ra,ram,wav,rmvb,3gp,".Contains("," + ex + ","))
                {
                    ico = this.FileIco.VideosIco;
                }
                else if (",jpg,gif,bmp,png,tiff,tif,ico,jpeg,jfif,".Contains("," + ex + ","))
                {
                    // An extension in none of the lists, such as "mp3", keeps an empty icon.
                    ico = this.FileIco.ImgIco;
                }
                // The img tag is always written in this branch, even when ico is empty.
                writer.Write("<span" + (string.IsNullOrEmpty(TypeClassName) ? ">" : " class=\"" + this.TypeClassName + "\">") + ex + "</span><img" + (string.IsNullOrEmpty(TypeImgeClassName) ? string.Empty : " class=\"" + TypeImgeClassName + "\"") + " src=\"" + ico + "\">");
            }
        }
        public override void Dispose()
        {
            // Drops the icon collection before the base class disposes the control. FileIco
            // returns null after this.
            _FileIco = null;
            
            base.Dispose();
        }
    }
}
