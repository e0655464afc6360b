/*
 * Renders a barcode image for one record's field. OnLoad can replace ContentId with an id taken
 * from the request. At render time, BindData uses NavigateId's DataTypeId and TableType to load
 * that record as a type or a content item. RenderControl reads the BindField value, encodes it in
 * the chosen Format, saves it as a PNG under a web-root folder named after the record's TypeId,
 * and writes an img tag pointing there. Because ContentId is read in BindData, OnLoad has to run
 * before rendering for a request id to take effect.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using SolteVex.Site.Business;
using SolteVex.Site.Business.Navigate.Public;
using SolteVex.Site.Business.Navigate.Base;
using Shove._Web;
using System.IO;
using Shove;
using com.google.zxing.common;
using Shove.InformationCode;

namespace SolteVex.Web.UI.WebControls
{
    /// <summary>
    /// 条码图片控件。
    /// </summary>
    [ToolboxData("<{0}:CyteNex_BarCode runat=server></{0}:CyteNex_BarCode>")]
    [DefaultProperty("NavigateId")]
    public class CyteNex_BarCode : System.Web.UI.WebControls.WebControl
    {
        /// <summary>
        /// 数据类型
        /// </summary>
        public enum tableType
        {
            /// <summary>
            /// 类别数据
            /// </summary>
            类别数据,
            /// <summary>
            /// 内容数据
            /// </summary>
            内容数据
        }

        /// <summary>
        /// 条码类型
        /// </summary>
        public enum BarFormat
        {
            /// <summary>
            /// 一维码
            /// </summary>
            CODE_128,
            /// <summary>
            ///  一维码
            /// </summary>
            CODE_39,
            /// <summary>
            /// 二维码
            /// </summary>
            DATAMATRIX,
            /// <summary>
            /// 一维码
            /// </summary>
            EAN_13,
            /// <summary>
            /// 一维码
            /// </summary>
            EAN_8,
            /// <summary>
            /// 一维码
            /// </summary>
            ITF,
            /// <summary>
            /// 二维码
            /// </summary>
            PDF417,
            /// <summary>
            /// 二维码
            /// </summary>
            QR_CODE,
            /// <summary>
            /// 一维码
            /// </summary>
            UPC_A,
            /// <summary>
            /// 一维码
            /// </summary>
            UPC_E

        }

        #region 阻止属性
        /// <summary>
        /// These overrides only pass through to the base control. BrowsableAttribute(false) hides
        /// them from the designer's property grid, so the image is sized through BarWidth and
        /// BarHeight rather than Width and Height.
        /// </summary>
        [BrowsableAttribute(false)]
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

        [BrowsableAttribute(false)]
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
        [BrowsableAttribute(false)]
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
        [BrowsableAttribute(false)]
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
        [BrowsableAttribute(false)]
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
        [BrowsableAttribute(false)]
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
        [BrowsableAttribute(false)]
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
        [BrowsableAttribute(false)]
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
        [BrowsableAttribute(false)]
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
        /// Only a getter is overridden, as the base Font property returns a FontInfo object that is
        /// changed in place rather than replaced.
        /// </summary>
        [BrowsableAttribute(false)]
        public override FontInfo Font
        {
            get
            {
                return base.Font;
            }
        }
        [BrowsableAttribute(false)]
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

        [BrowsableAttribute(false)]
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
        [BrowsableAttribute(false)]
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
        [BrowsableAttribute(false)]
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
        [BrowsableAttribute(false)]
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
        [BrowsableAttribute(false)]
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
        [BrowsableAttribute(false)]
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
        #endregion

        #region 公共属性
        [DescriptionAttribute("控件ID"),
        NotifyParentProperty(true),
        DisplayName("控件ID"),
        CategoryAttribute("常规设置")]
        public override string ID
        {
            get { return base.ID; }
            set { base.ID = value; }
        }
        #endregion

        #region 显示属性
        /// <summary>
        /// BindData passes this to Navigate.Create, and the navigate's DataTypeId selects the data
        /// factory used to load the record.
        /// </summary>
        private int _NavigateId = -1;
        [CategoryAttribute("常规设置"),
        NotifyParentProperty(true),
        DisplayName("栏目ID"),
        DescriptionAttribute("设置栏目ID")]
        public int NavigateId
        {
            get
            {
                return this._NavigateId;
            }
            set
            {
                this._NavigateId = value;
            }
        }

        /// <summary>
        /// Selects whether BindData loads the record with CreateType (类别数据) or CreateContent (内容数据,
        /// the default).
        /// </summary>
        private tableType _TableType = tableType.内容数据;

        [DescriptionAttribute("设置绑定栏目的数据(类别数据/内容数据)"),
        CategoryAttribute("常规设置"),
        DisplayName("栏目数据类型"),
        NotifyParentProperty(true)]
        public tableType TableType
        {
            get
            {
                return this._TableType;
            }
            set
            {
                this._TableType = value;
            }
        }

        /// <summary>
        /// Starts at -1. OnLoad overwrites it when IsOpenId is on and the request carries a valid
        /// ReceiveIdName value; otherwise the configured value is used.
        /// </summary>
        private long _ContentId = -1;

        [DescriptionAttribute("设置内容ID"),
        NotifyParentProperty(true),
        CategoryAttribute("常规设置"),
        DisplayName("内容ID")]
        public long ContentId
        {
            get { return _ContentId; }
            set { _ContentId = value; }
        }

        /// <summary>
        /// Names the record property whose string value is encoded. BindData strips surrounding
        /// square brackets and stores the result back here, so "[Title]" becomes "Title". When
        /// empty, RenderControl writes a red prompt instead of an image.
        /// </summary>
        private string _BindField = string.Empty;

        [DescriptionAttribute("设置绑定内容表字段"),
        CategoryAttribute("常规设置"),
        NotifyParentProperty(true),
        DisplayName("绑定字段")]
        public string BindField
        {
            get { return _BindField; }
            set { _BindField = value; }
        }

        /// <summary>
        /// Passed as the width argument to QrCode.CreateCode.
        /// </summary>
        private int _BarWidth = 100;

        [CategoryAttribute("常规设置"),
        DescriptionAttribute("二维码图片宽度"),
        NotifyParentProperty(true),
        DisplayName("二维码图片宽度")]
        public int BarWidth
        {
            get { return _BarWidth; }
            set { _BarWidth = value; }
        }

        /// <summary>
        /// Passed as the height argument to QrCode.CreateCode.
        /// </summary>
        private int _BarHeight = 100;


        [CategoryAttribute("常规设置"),
        DisplayName("二维码图片高度"),
        NotifyParentProperty(true),
        DescriptionAttribute("二维码图片高度")]
        public int BarHeight
        {
            get { return _BarHeight; }
            set { _BarHeight = value; }
        }

        /// <summary>
        /// When true, OnLoad may take ContentId from the current request instead of the configured
        /// value.
        /// </summary>
        private bool _IsOpenId = true;

        [DescriptionAttribute("设置是否开启接ID参数"),
         NotifyParentProperty(true),
         DisplayName("是否开启接ID参数"),
         CategoryAttribute("常规设置")]
        public bool IsOpenId
        {
            get { return _IsOpenId; }
            set { _IsOpenId = value; }
        }

        /// <summary>
        /// The key looked up with HttpRequest's indexer, which searches query string, form, cookies
        /// and server variables.
        /// </summary>
        private string _ReceiveIdName = "Id";

        [CategoryAttribute("常规设置"),
        NotifyParentProperty(true),
        DisplayName("接收ID参数名称"),
        DescriptionAttribute("设置接收ID参数名称")]
        public string ReceiveIdName
        {
            get { return _ReceiveIdName; }
            set { _ReceiveIdName = value; }
        }

        /// <summary>
        /// Defaults to QR_CODE; RenderControl maps each member to the zxing BarcodeFormat of the
        /// same name.
        /// </summary>
        private BarFormat _Format = BarFormat.QR_CODE;

        [CategoryAttribute("常规设置"),
        DescriptionAttribute("设置编码格式"),
        DisplayName("编码格式"),
        NotifyParentProperty(true)]
        public BarFormat Format
        {
            get { return _Format; }
            set { _Format = value; }
        }

        #endregion

        #region 加载
        /// <summary>
        /// 加载条码
        /// </summary>
        /// <param name="e"></param>
        protected override void OnLoad(EventArgs e)
        {
            // A request such as ?Id=25 sets ContentId to 25. "abc" converts to the fallback -1,
            // and a negative number is also rejected: both report "无效的参数" through SysError and
            // return before base.OnLoad runs. If the key is absent, ContentId is left unchanged.
            if (this.IsOpenId && HttpContext.Current.Request[ReceiveIdName] != null)
            {
                long idtemp = _Convert.StrToLong(HttpContext.Current.Request[ReceiveIdName].ToString(), -1);
                if (idtemp < 0)
                {
                    SitePublicFunction.SysError(new Exception("无效的参数"));
                    return;
                }
                this.ContentId = idtemp;
            }
            base.OnLoad(e);
        }

        /// <summary>
        /// Returns null when BindField is empty; otherwise loads the record as a type or a content
        /// item with ContentId. TrimEnd and TrimStart remove every trailing ']' and leading '[',
        /// and BindField is overwritten with the trimmed name before RenderControl reads it.
        /// </summary>
        private IService BindData()
        {
            if (string.IsNullOrEmpty(this.BindField))
            {
                return null;
            }
            this.BindField = this.BindField.TrimEnd(']');
            this.BindField = this.BindField.TrimStart('[');
            SolteVex.Site.Business.Navigate.Public.Navigate Navigate = SolteVex.Site.Business.Navigate.Public.Navigate.Create(NavigateId);
            IService AttrParameter = null;
            if (this.TableType == tableType.类别数据)
            {
                // In both branches, the factory for the navigate's DataTypeId builds the service,
                // and ContentId serves as the id.
                AttrParameter = DataFactory.Create(Navigate.DataTypeId).CreateType(this.ContentId);
            }
            else
            {
                AttrParameter = DataFactory.Create(Navigate.DataTypeId).CreateContent(this.ContentId);
            }
            return AttrParameter;
        }

        /// <summary>
        /// 重写Render
        /// </summary>
        /// <param name="writer"></param>
        public override void RenderControl(HtmlTextWriter writer)
        {
            // Overrides RenderControl instead of Render, so this Visible check is what stops a
            // hidden control from producing any output.
            if (!Visible)
            {
                return;
            }

            // Checked here before BindData so the designer or page shows a visible prompt;
            // BindData's own empty check would otherwise just yield null and render nothing.
            if (string.IsNullOrEmpty(this.BindField))
            {
                writer.Write("<span style=\"color:red\">请输入二维码内容字段</span>");
                return;
            }
            IService AttrParameter = BindData();
            // If no record service is produced, nothing is written.
            if (AttrParameter == null)
            {
                return;
            }
            // MapPath("/") gives the site root's physical path; the URL path and the disk path
            // below are built in parallel from it.
            string filepath = HttpContext.Current.Server.MapPath("/");
            string FileDir=string.Empty;
            string returnurl;
            // Images are grouped by the record's TypeId. A TypeId of 7 gives the URL folder
            // /Images/BarCode7 and the disk folder <root>\Images\BarCode7; records without a
            // TypeId property share BarCode0.
            if (AttrParameter.ExistProperty("TypeId"))
            {
                string TypeId = AttrParameter.GetPropertyToString("TypeId");
                FileDir = "/Images/BarCode" + TypeId;
                filepath = Path.Combine(filepath, "Images\\BarCode" + TypeId);
            }
            else
            {
                 FileDir = "/Images/BarCode0";;
                filepath = Path.Combine(filepath, "Images\\BarCode0");
            }
            // A missing folder is created on first use. If creation fails, the exception is logged
            // and reported, and the method returns without writing an img tag.
            if (!Directory.Exists(filepath))
            {
                //目录不存在,创建目录
                try
                {
                    Directory.CreateDirectory(filepath);
                }
                catch (Exception exp)
                {
                    SitePublicFunction.RecordError(exp);
                    SitePublicFunction.SysError(exp);
                    return;
                }
            }
            // QR_CODE is the starting value, and the switch replaces it for every BarFormat
            // member.
            com.google.zxing.BarcodeFormat codeformat = com.google.zxing.BarcodeFormat.QR_CODE;
            switch (this.Format)
            {
                case BarFormat.CODE_128: codeformat = com.google.zxing.BarcodeFormat.CODE_128;  break;
                case BarFormat.CODE_39:  codeformat = com.google.zxing.BarcodeFormat.CODE_39; break;
                case BarFormat.DATAMATRIX: codeformat = com.google.zxing.BarcodeFormat.DATAMATRIX; break;
                case BarFormat.EAN_13: codeformat = com.google.zxing.BarcodeFormat.EAN_13; break;
                case BarFormat.EAN_8: codeformat = com.google.zxing.BarcodeFormat.EAN_8; break;
                case BarFormat.ITF: codeformat = com.google.zxing.BarcodeFormat.ITF;break;
                case BarFormat.PDF417: codeformat = com.google.zxing.BarcodeFormat.PDF417; break;
                case BarFormat.QR_CODE: codeformat = com.google.zxing.BarcodeFormat.QR_CODE;break;
                case BarFormat.UPC_A: codeformat = com.google.zxing.BarcodeFormat.UPC_A;break;
                case BarFormat.UPC_E: codeformat = com.google.zxing.BarcodeFormat.UPC_E;break;
            }    
            // The file name comes from the record's ID, so ID 42 under TypeId 7 becomes
            // <root>\Images\BarCode7\BarCode42.png, served as /Images/BarCode7/BarCode42.png.
            // CreateCode is called on every render, and two records with the same ID and TypeId
            // map to the same file.
            filepath = filepath + "\\BarCode" + AttrParameter.ID.ToString() + ".png";
            returnurl = FileDir + "/BarCode" + AttrParameter.ID.ToString() + ".png";
                try
                {
                    // Encodes the bound field's current string value at BarWidth by BarHeight as a
                    // PNG at filepath. Any exception from encoding or saving is caught and a
                    // placeholder span is written, but the img tag below is still emitted
                    // afterwards.
                    QrCode.CreateCode(AttrParameter.GetPropertyToString(this.BindField), codeformat, this.BarWidth, this.BarHeight, filepath, System.Drawing.Imaging.ImageFormat.Png);
                }
                catch 
                {
                    
                    writer.Write("<span style=\"height:" +this.BarWidth+ "px;width:"+this.BarHeight+"px;\">二维码控件</span>");
                }
               
            
            // Using ClientID as the class name lets page CSS target this control's image; src is
            // the URL built in parallel with the file path.
            writer.Write("<img class=\""+this.ClientID+"\" src=\"" + returnurl + "\">");
            // After the image, the base control then renders its own WebControl output.
            base.RenderControl(writer);
        }

        #endregion
    }
}
