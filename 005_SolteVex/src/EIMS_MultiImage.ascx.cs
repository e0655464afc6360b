/*
 * Shows the images listed in a hidden field as a table: a name, picture and description list when
 * entries carry '|'-separated titles, or otherwise a list with order boxes and delete links.
 * Page_Load hands InitImageList the hidden field's own value, and InitImageList picks the layout
 * and then sets a hint showing either a configured image size or the upload size limit.
 * InitValue's second '|' part is XML whose Config/SaveFolder element sets the folder put in front
 * of every image path, and reading SaveFolder creates that folder on disk when missing. Reordering
 * and deleting are left to client-side ReleImages functions keyed by the hidden field and table
 * ids, while Save itself does nothing.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Xml;
using SolteVex.Site.Business;
using Shove;
using SolteVex.Ajax.Admin;

public partial class EIMS_MultiImage : System.Web.UI.UserControl, IUserControl
{
    /// <summary>
    /// Holds one field name; BindField exposes it as a one-element array and keeps only the first
    /// entry on set.
    /// </summary>
    private string _BindField = string.Empty;
    private int _MaxLength = 50;
    /// <summary>
    /// Empty means the SaveFolder getter falls back to its default folder.
    /// </summary>
    private string _SaveFolder = string.Empty;
    #region IEquelsControl 成员
    /// <summary>
    /// Unlike the editor control, this one starts with Enabled false.
    /// </summary>
    private bool _Enabled = false;
    private int _ControlIndex = 0;

    protected void Page_Load(object sender, EventArgs e)
    {
        // BindValue reads hddImages, so this lays out whatever value the hidden field holds at
        // load.
        InitImageList(BindValue[0]);
    }

    /// <summary>
    /// 绑定图片列表
    /// </summary>
    /// <param name="images"></param>
    private void InitImageList(string images)
    {
        this.hddImages.Value = images;
        // One '|' anywhere picks the titled layout for every entry, so
        // "a.jpg|Front|Side,b.jpg|Back|Rear" goes to HaveTitle.
        if (images.Contains("|"))
        {
            HaveTitle(images);
        }
        else
        {
            Normal(images);
        }

        // nId and option come from the query string, with -1 when missing or not a number.
        int nId = _Convert.StrToInt(Page.Request["nId"], -1);
        // The option number is cast to a Model; Pro gives "c", Column gives "t" and anything else
        // leaves an empty string.
        SitePublicEnum.Model Type = (SitePublicEnum.Model)_Convert.StrToInt(Page.Request["option"], -1);
        string str = string.Empty;
        if (Type == SitePublicEnum.Model.Pro) str = "c";
        else if (Type == SitePublicEnum.Model.Column) str = "t";
        // When a size is configured for this item, kind and bound field, it is shown and the
        // upload size limit is skipped.
        string size = SitePublicValue.UploadImageSize(nId, str, this.BindField[0].ToString());
        if (!string.IsNullOrEmpty(size))
        {
            this.prompt.InnerText = "(上传图片尺寸：" + size + ")";
            return;
        }

        long length = DataListFunction.GetUploadFileSize("jpg");
        // Integer division truncates: 524288 bytes shows "512KB", 3145728 shows "3M" and 1572864
        // also shows "1M".
        string _size = length < 1024 * 1024 ? (length / 1024) + "KB" : (length / (1024 * 1024)) + "M";
        this.prompt.InnerText = "（文件小于" + _size + "）";
    }

    /// <summary>
    /// 返回有图片标题
    /// </summary>
    /// <param name="images"></param>
    private void HaveTitle(string images)
    {
        HtmlTableRow row0 = new HtmlTableRow();
        HtmlTableCell cell0 = new HtmlTableCell();
        cell0.Style.Value = "width: 150px;";
        row0.Controls.Add(cell0);
        HtmlGenericControl div0 = new HtmlGenericControl();
        div0.InnerText = "图片名称";
        cell0.Controls.Add(div0);
        HtmlTableCell cell1 = new HtmlTableCell();
        cell1.Style.Value = "width: 80px;";
        row0.Controls.Add(cell1);
        HtmlGenericControl div5 = new HtmlGenericControl();
        div5.InnerText = "图片";
        cell1.Controls.Add(div5);
        HtmlTableCell cell5 = new HtmlTableCell();
        cell5.Style.Value = "width: 350px;";
        row0.Controls.Add(cell5);
        HtmlGenericControl div6 = new HtmlGenericControl();
        div6.InnerText = "描述";
        cell5.Controls.Add(div6);

        this.imgsTable.Rows.Add(row0);

        // The two fixed rows are hidden in the titled layout, which only shows rows built here.
        this.row1.Visible = false;
        this.row2.Visible = false;
        // Entries are split on commas with empty ones dropped, so a trailing comma adds no row.
        string[] _images = images.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
        int i = 1;
        foreach (string imgs in _images)
        {
            // Each entry must read path|name|description; with fewer than two '|' the img[1] or
            // img[2] lookup below throws IndexOutOfRangeException.
            string[] img = imgs.Split('|');

            HtmlTableRow row = new HtmlTableRow();

            HtmlTableCell cell01 = new HtmlTableCell();
            row.Controls.Add(cell01);
            HtmlGenericControl div01 = new HtmlGenericControl();
            div01.InnerText = img[1];
            cell01.Controls.Add(div01);

            HtmlTableCell cell02 = new HtmlTableCell();
            row.Controls.Add(cell02);
            HtmlImage imgValue = new HtmlImage();
            imgValue.Style.Add("cursor", "pointer");
            // The path is appended to SaveFolder, so "a.jpg" with the default folder becomes
            // "/Private/ProductImg/Other/a.jpg".
            imgValue.Src = this.SaveFolder + img[0];
            imgValue.Style.Add("height", "50px");
            imgValue.Style.Add("width", "50px");
            // JavaScriptStringEncode escapes quotes and backslashes so the path stays inside the
            // single-quoted window.open argument.
            imgValue.Attributes.Add("onclick", "window.open('" + HttpUtility.JavaScriptStringEncode(this.SaveFolder + img[0]) + "')");
            cell02.Controls.Add(imgValue);

            HtmlTableCell cell03 = new HtmlTableCell();
            row.Controls.Add(cell03);
            HtmlGenericControl div03 = new HtmlGenericControl();
            div03.InnerText = img[2];
            cell03.Controls.Add(div03);

            this.imgsTable.Rows.Add(row);

            i++;
        }
    }

    /// <summary>
    /// 返回无图片标题
    /// </summary>
    /// <param name="images"></param>
    private void Normal(string images)
    {
        //图片标头
        HtmlTableRow row0 = new HtmlTableRow();
        // Header row with four columns: order, name, picture and action.
        HtmlTableCell cell0 = new HtmlTableCell();
        cell0.Style.Value = "width: 30px;";
        row0.Controls.Add(cell0);
        HtmlGenericControl div0 = new HtmlGenericControl();
        div0.InnerText = "排序";
        cell0.Controls.Add(div0);
        HtmlTableCell cell1 = new HtmlTableCell();
        cell1.Style.Value = "width: 250px; text-align: center;";
        row0.Controls.Add(cell1);
        HtmlGenericControl div1 = new HtmlGenericControl();
        div1.InnerText = "图片名称";
        cell1.Controls.Add(div1);
        HtmlTableCell cell2 = new HtmlTableCell();
        cell2.Style.Value = "width: 80px;";
        row0.Controls.Add(cell2);
        HtmlGenericControl div2 = new HtmlGenericControl();
        div2.InnerText = "图片";
        cell2.Controls.Add(div2);
        HtmlTableCell cell3 = new HtmlTableCell();
        cell3.Style.Value = "width: 50px;";
        row0.Controls.Add(cell3);
        HtmlGenericControl div3 = new HtmlGenericControl();
        div3.InnerText = "操作";
        cell3.Controls.Add(div3);

        this.imgsTable.Rows.Add(row0);

        string[] _images = images.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
        int i = 1;
        foreach (string imgs in _images)
        {
            string img = imgs.Split('|')[0];

            HtmlTableRow row = new HtmlTableRow();

            HtmlTableCell cell01 = new HtmlTableCell();
            row.Controls.Add(cell01);
            TextBox text01 = new TextBox();
            // The order box starts at the entry's 1-based position; on blur ResetImageList gets
            // the hidden field and table ids.
            text01.Text = i.ToString();
            text01.Width = 20;
            text01.Height = 12;
            text01.Attributes.Add("onblur", "ReleImages.ResetImageList('" + this.hddImages.ClientID + "','" + this.imgsTable.ClientID + "')");
            cell01.Controls.Add(text01);

            HtmlTableCell cell02 = new HtmlTableCell();
            row.Controls.Add(cell02);
            HtmlGenericControl div01 = new HtmlGenericControl();
            // The name cell shows the whole entry text.
            div01.InnerText = imgs;
            cell02.Controls.Add(div01);

            HtmlTableCell cell03 = new HtmlTableCell();
            row.Controls.Add(cell03);
            HtmlImage imgValue = new HtmlImage();
            imgValue.Style.Add("cursor", "pointer");
            imgValue.Src = this.SaveFolder + img;
            imgValue.Style.Add("height", "50px");
            imgValue.Style.Add("width", "50px");
            imgValue.Attributes.Add("onclick", "window.open('" + HttpUtility.JavaScriptStringEncode(this.SaveFolder + img) + "')");
            cell03.Controls.Add(imgValue);

            HtmlTableCell cell04 = new HtmlTableCell();
            row.Controls.Add(cell04);
            HtmlGenericControl div04 = new HtmlGenericControl();
            div04.Style.Add("cursor", "pointer");
            div04.InnerText = "删除";
            // Delete hands the client the encoded image path together with the hidden field and
            // table ids.
            div04.Attributes.Add("onclick", "ReleImages.DeleteFile(this,'" + HttpUtility.JavaScriptStringEncode(img) + "','" + this.hddImages.ClientID + "','" + this.imgsTable.ClientID + "')");
            cell04.Controls.Add(div04);

            this.imgsTable.Rows.Add(row);

            i++;
        }
    }

    /// <summary>
    /// 是否启用
    /// </summary>
    public bool Enabled { get { return _Enabled; } set { _Enabled = value; } }

    /// <summary>
    /// 序号
    /// </summary>
    public int ControlIndex { get { return _ControlIndex; } set { _ControlIndex = value; } }

    /// <summary>
    /// 绑定的字段
    /// </summary>
    public string[] BindField { get { return new string[] { this._BindField }; } set { this._BindField = value[0]; } }

    /// <summary>
    /// 绑定的值
    /// </summary>
    public string[] BindValue { get { return new string[] { this.hddImages.Value }; } set { this.hddImages.Value = value[0]; } }

    /// <summary>
    /// 最大长度
    /// </summary>
    public int MaxLength { get { return _MaxLength; } set { _MaxLength = value; } }

    /// <summary>
    /// 初始化参数
    /// </summary>
    public string InitValue
    {
        set
        {
            // Null or empty input is ignored; otherwise the value needs at least one '|', or
            // cellItems[1] throws.
            if (string.IsNullOrEmpty(value)) return;
            string[] cellItems = value.Split(new char[] { '|' });
            // For "x|<Config><SaveFolder>img/pro</SaveFolder></Config>" the folder becomes
            // "/img/pro/" through the setter.
            this.SaveFolder = GetReleSetting(cellItems[1], "SaveFolder");
        }
    }

    /// <summary>
    /// 获取保存文件目录
    /// </summary>
    public string SaveFolder
    {
        get
        {
            // Falls back to "/Private/ProductImg/Other/" when no folder was set.
            string ftp = string.Empty;
            if (!string.IsNullOrEmpty(_SaveFolder)) ftp = _SaveFolder;
            else ftp = "/Private/ProductImg/Other/";
            // Every read checks the disk, and the layout methods read this twice per image.
            if (!System.IO.Directory.Exists(HttpContext.Current.Server.MapPath("~" + ftp)))
            {
                try
                {
                    System.IO.Directory.CreateDirectory(HttpContext.Current.Server.MapPath("~" + ftp));
                }
                catch (Exception bugs)
                {
                    // A failed create is logged and the path is still returned.
                    SitePublicFunction.SysError(bugs);
                }
            }

            return ftp;
        }
        set
        {
            // Normalises slashes: "img/pro" and "/img/pro/" both become "/img/pro/". An empty value
            // stays empty, so the default folder is used.
            if (!string.IsNullOrEmpty(value)) value = "/" + value.Trim('/') + "/";
            _SaveFolder = value;
        }
    }

    /// <summary>
    /// 执行保存
    /// </summary>
    public bool Save()
    {
        // Writes nothing; the host gets the list through BindValue, which reads the hidden field.
        return true;
    }

    /// <summary>
    /// Does nothing after a save and always reports success with an empty message.
    /// </summary>
    public bool AfterSave(int nId, int dataType, SitePublicEnum.TableType type, long lineId, out string erMsg)
    {
        erMsg = string.Empty;
        return true;
    }

    /// <summary>
    /// 根据ReleValue取得设定的值
    /// </summary>
    /// <param name="releValue">关联设定值</param>
    /// <param name="settingName">显示名称</param>
    protected string GetReleSetting(string releValue, string settingName)
    {
        try
        {
            XmlDocument doc = new XmlDocument();
            // Setting XmlResolver to null stops the parser from fetching external DTDs or
            // entities.
            doc.XmlResolver = null;
            doc.LoadXml(releValue);
            // Looks for the setting as a child of a root Config element.
            XmlNodeList nodes = doc.SelectNodes("Config/" + settingName);
            // A missing element and the text "null" both count as not set and give an empty
            // string.
            if (nodes.Count == 0 || nodes[0].InnerText == "null")
            {
                return "";
            }
            else
            {
                return nodes[0].InnerText;
            }
        }
        catch (Exception error)
        {
            // Malformed XML is logged and treated as not set.
            SitePublicFunction.SysError(error);
            return string.Empty;
        }
    }
    #endregion;
}
