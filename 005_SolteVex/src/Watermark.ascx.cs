/*
 * Lets an editor pick image or text watermark settings, stores them as one semicolon-separated
 * string, and stamps watermarks onto image files. InitMark, run on first load, restores the
 * controls from BindValue[0]. Save writes the current choices back into BindValue and stores any
 * uploaded watermark image. Mark loads each source image, asks WaterMark to draw the chosen mark,
 * and overwrites the file. AfterSave finds a saved record's image fields and routes them through
 * MarkDeviceImage into Mark. IsMarked and WaterImage are kept in ViewState so they survive
 * postbacks between these calls.
 */
using System;
using System.Collections;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using Shove;

using SolteVex.Site.Business;
using SolteVex.Site.Business.Navigate.Public;
using SolteVex.Site.Business.Navigate.Base;
using SolteVex.Web.UI.WebControls;
using System.Drawing.Text;
using System.Collections.Generic;
using System.IO;
using System.Drawing;
using System.Reflection;
using System.Threading;

public class Admin_Controls_EIMS_Mark : System.Web.UI.UserControl, IUserControl, IWaterMark
{
    #region 

    /// <summary>
    /// Both arrays start with one empty element, so InitMark can read BindValue[0] before any value
    /// is assigned.
    /// </summary>
    private string[] _BindField = new string[] { string.Empty };
    private string[] _BindValue = new string[] { string.Empty };
    private string _SourceImagePath = string.Empty;
    private string _WaterImage = string.Empty;
    private bool _Enabled = true;
    private string _SaveFolder = string.Empty;
    private int _MaxLength = 50;    
    
    #endregion

    protected System.Web.UI.WebControls.CheckBox addWater;
    protected DropDownList ddlMarkImg;
    protected DropDownList ddlLocation;
    protected DropDownList ddlMarkType;
    protected DropDownList ddlFontType;
    protected DropDownList ddlFontMark;
    protected DropDownList ddlMultiColor;
    protected System.Web.UI.WebControls.TextBox txtFontSize;
    protected System.Web.UI.WebControls.CheckBox cbxIsBold;
    protected System.Web.UI.WebControls.TextBox txtContent;
    protected HtmlGenericControl textMark;
    protected DropDownList ddlTransparency;
    protected FileUpload fuMarkImgPath;
    protected HtmlGenericControl imageMark;
    protected HtmlGenericControl watermarkset;

    protected System.Web.Profile.DefaultProfile Profile
    {
        get
        {
            return (System.Web.Profile.DefaultProfile)this.Context.Profile;
        }
    }

    protected HttpApplication ApplicationInstance
    {
        get
        {
            return this.Context.ApplicationInstance;
        }
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        // Raises the request timeout to 600 seconds, since Mark may load, draw and rewrite several
        // large images in one request.
        Server.ScriptTimeout = 600;
        // Controls are restored from BindValue only on the first request; postbacks keep their
        // posted state.
        if (!IsPostBack)
        {
            InitMark();
        }
    }

    private bool _IsMarked;
    /// <summary>
    /// 是否已打上水印
    /// </summary>
    private bool IsMarked
    {
        // ViewState wins over the field, so a value set during the first request is still seen on
        // postbacks.
        get
        {
            object marked = ViewState["IsMarked"];
            return marked != null ? (bool)marked : _IsMarked;
        }
        set
        {
            _IsMarked = value;
            ViewState["IsMarked"] = value;
        }
    }

    #region OptionImage 图片水印

    /// <summary>
    /// 初始化水印控件
    /// </summary>
    private void InitMark()
    {
        if (!Enabled)
        {
            this.addWater.Enabled = false;
            return;
        }

        this.addWater.Attributes.Add("onclick", "OpenWaterMark(this,'" + this.watermarkset.ClientID + "','" + this.ddlMarkType.ClientID + "');");
        this.ddlMarkType.Attributes.Add("onchange", "ChangeWaterType(this,'" + textMark.ClientID + "','" + imageMark.ClientID + "')");
        this.InitFont();
        this.ColorList();

        // An empty stored value means the record has no watermark yet, so AfterSave will mark it.
        if (string.IsNullOrEmpty(this.BindValue[0]))
        {
            this.IsMarked = false;
            return;
        }

        // Any non-empty value counts as already marked, even one too short to restore. AfterSave
        // then skips marking.
        this.IsMarked = true;
        string[] datas = this.BindValue[0].Split(';');
        if (datas.Length <= 1)
        {
            return;
        }

        this.addWater.Checked = true;
        this.watermarkset.Style.Add("display", "");
        // Part 0 is the image option, part 1 the location and part 2 the mark type.
        this.ddlMarkImg.SelectedValue = datas[0];

        if (!ShowOptionImg)
        {
            ddlMarkImg.Visible=false;
        }

        this.ddlLocation.SelectedValue = datas[1];
        this.ddlMarkType.SelectedValue = datas[2];

        // Image mark: part 3 is transparency and the optional part 4 is the watermark file path.
        // For example, "小图;L;0;0.5;D:\\w.png" restores transparency 0.5 and WaterImage D:\\w.png.
        if (this.ddlMarkType.SelectedValue == "0")
        {
            this.ddlTransparency.SelectedValue = datas[3];
            if (datas.Length >= 5)
            {
                this.WaterImage = datas[4];
            }
            this.imageMark.Style.Add("display", "");
            return;
        }

        // Text mark: parts 3 to 7 are font, colour name, size, bold and text. Part 8 is the text
        // opacity, defaulting to "0.8" when absent.
        if (this.ddlMarkType.SelectedValue == "1")
        {
            this.ddlFontType.SelectedValue = datas[3];
            this.ddlMultiColor.SelectedValue = datas[4];

            // Tints the colour dropdown with the restored colour name so the choice is visible.
            this.ddlMultiColor.Attributes.Add("style", "background-color:" + datas[4]);


            this.txtFontSize.Text = datas[5];
            this.cbxIsBold.Checked = _Convert.StrToBool(datas[6], false);
            this.txtContent.Text = datas[7];
            this.ddlFontMark.SelectedValue = datas.Length >= 9 ? datas[8] : "0.8";
            this.textMark.Style.Add("display", "");
        }
    }

    /// <summary>
    /// 初始化字体列表
    /// </summary>
    private void InitFont()
    {
        InstalledFontCollection fm = new InstalledFontCollection();
        ArrayList al = new ArrayList();
        foreach (FontFamily ff in fm.Families)
        {
            al.Add(ff.Name);
        }
        this.ddlFontType.DataSource = al;
        this.ddlFontType.DataBind();
    }

    /// <summary>
    /// 初始化颜色列表
    /// </summary>
    private void ColorList()
    {
        // Keeps KnownColor names that are not also SystemColors property names. For example, "Red"
        // is kept while "Control" is dropped, so only fixed colours remain.
        string[] stringKnowColor = Enum.GetNames(typeof(KnownColor));
        PropertyInfo[] prpInfo = typeof(SystemColors).GetProperties();
        string[] stringUserColor = new string[prpInfo.Length];
        int i = 0;
        foreach (PropertyInfo prp in prpInfo)
        {
            stringUserColor[i++] = prp.Name;
        }
        ArrayList al = new ArrayList();
        foreach (string kcolor in stringKnowColor)
        {
            if (Array.IndexOf(stringUserColor, kcolor) < 0)
            {
                al.Add(kcolor);
            }
        }
        this.ddlMultiColor.DataSource = al;
        this.ddlMultiColor.DataBind();

        for (int c = 0; c < this.ddlMultiColor.Items.Count; c++)
        {
            // Each option gets its own colour as a background.
            this.ddlMultiColor.Items[c].Attributes.Add("style", "background-color:" + this.ddlMultiColor.Items[c].Value);
        }

        this.ddlMultiColor.Attributes.Add("style", "background-color:" + this.ddlMultiColor.SelectedValue);
    }

    private bool _ShowOptionImg;
    private bool ShowOptionImg
    {
        get
        {
            return _ShowOptionImg;
        }
        set
        {
            _ShowOptionImg = value;
        }
    }

    /// <summary>
    /// Replaces the image-option list with the comma-separated entries, dropping empty ones. A
    /// blank value keeps the current items but still flags the list as shown. The value must not be
    /// null, because Trim is called on it.
    /// </summary>
    public string OptionImgList
    {
        set
        {
            if (!string.IsNullOrEmpty(value.Trim()))
            {
                string[] optionImg = value.Split(new char[]{','},StringSplitOptions.RemoveEmptyEntries);
                this.ddlMarkImg.Items.Clear();
                this.ddlMarkImg.DataSource = optionImg;
                this.ddlMarkImg.DataBind();
            }
            ShowOptionImg = true;
        }
    }

    /// <summary>
    /// 当前选择的选项
    /// </summary>
    public string CurrentOption
    {
        get
        {
            return this.ddlMarkImg.Text;
        }
    }

    /// <summary>
    /// 待绑定的列
    /// </summary>
    public string[] BindField
    {
        get
        {
            return _BindField;
        }
        set
        {
            _BindField = value;
        }
    }

    /// <summary>
    /// 待绑定的值
    /// </summary>
    public string[] BindValue
    {
        get
        {
            return _BindValue;
        }
        set
        {
            _BindValue = value;
        }
    }

    /// <summary>
    /// 原图片地址
    /// </summary>
    public string SourceImagePath
    {
        get
        {
            return _SourceImagePath;
        }
        set
        {
            this._SourceImagePath = value;
        }
    }

    /// <summary>
    /// 水印图片
    /// </summary>
    public string WaterImage
    {
        get
        {
            string stored = ViewState["WaterImage"] as string;
            return stored != null ? stored : _WaterImage;
        }
        set
        {
            this._WaterImage = value;
            ViewState["WaterImage"] = value;
        }
    }

    /// <summary>
    /// The assigned value itself is not read. The setter looks up the navigation node from the
    /// request's option and nId and picks image options by its data type. Other data types leave
    /// the list unchanged.
    /// </summary>
    public string InitValue
    {
        set
        {
            SitePublicEnum.Model currentType = (SitePublicEnum.Model)_Convert.StrToInt(Request["option"], -1);

            if (currentType == SitePublicEnum.Model.NewCms || currentType == SitePublicEnum.Model.Cms)
            {
                int nId=_Convert.StrToInt(Request["nId"],-1);

                Navigate navigate = Navigate.Create(nId);

                if (navigate.DataTypeId == (int)SitePublicEnum.DeviceDataType.PC数据)
                {
                    this.OptionImgList = "大图和小图,小图,大图";
                }
                else if (navigate.DataTypeId == (int)SitePublicEnum.DeviceDataType.手机数据)
                {
                    this.OptionImgList = "图片";
                }
            }
        }
    }

    /// <summary>
    /// 是否可用
    /// </summary>
    public bool Enabled
    {
        get
        {
            return _Enabled;
        }
        set
        {
            _Enabled = value;
        }
    }
    
    /// <summary>
    /// 控件索引
    /// </summary>
    public int ControlIndex
    {
        get
        {
            return _ControlIndex;
        }
        set
        {
            _ControlIndex = value;
        }
    }    
    
    /// <summary>
    /// 保存路径
    /// </summary>
    public string SaveFolder
    {
        get
        {
            return _SaveFolder;
        }
        set
        {
            this._SaveFolder = value;
        }
    }

    public int MaxLength
    {
        get
        {
            return _MaxLength;
        }
        set
        {
            _MaxLength = value;
        }
    }

    private int _ControlIndex;

    #endregion

    #region IWaterMark 成员

    /// <summary>
    /// 水印图片
    /// </summary>
    public string OptionImage 
    {
        get
        {
            return this.ddlMarkImg.SelectedValue;
        }
    }

    /// <summary>
    /// 保存
    /// </summary>
    public bool Save()
    {
        if (!this.addWater.Checked)
        {
            return true;
        }

        string path = string.Empty;

        if (this.fuMarkImgPath.HasFile)
        {
            FileInfo fi = new FileInfo(this.fuMarkImgPath.FileName);

            // Rejects uploads whose content does not decode to an image matching the file's
            // extension.
            if (!IsImageOfExtension(this.fuMarkImgPath.FileContent, fi.Extension))
            {
                return false;
            }

            // The file name is a timestamp to the second plus the original extension.
            string fileName = DateTime.Now.ToString("yyMMddHHmmss") + new Random(DateTime.Now.Millisecond).Next(1) + fi.Extension;

            try
            {
                string saveFolderPath = this.Server.MapPath(SaveFolder);

                // A mapped path containing a dot is treated as a file path, and its directory is
                // used instead.
                if (saveFolderPath.Contains("."))
                {
                    path = new FileInfo(saveFolderPath).DirectoryName;
                }
                else
                {
                    path = saveFolderPath;
                }

                path = Path.Combine(path, fileName);

                this.fuMarkImgPath.PostedFile.SaveAs(path);
                // Stored in ViewState so later postbacks and Mark can load this file when nothing
                // is uploaded.
                WaterImage = path;
            }
            catch
            {
                return false;
            }
        }
        else
        {
            // Without a new upload, the previously saved watermark path is reused.
            path = this.WaterImage;
        }

        string markValue = string.Empty;

        // Produces the format InitMark parses, for example "大图;L;1;Arial;Red;12;True;Text;0.8" for
        // text. bool.ToString gives "True" or "False".
        markValue = this.ddlMarkImg.SelectedValue;
        markValue += ";" + this.ddlLocation.SelectedValue;
        markValue += ";" + this.ddlMarkType.SelectedValue;

        if (this.ddlMarkType.SelectedValue == "0")
        {
            markValue += ";" + this.ddlTransparency.SelectedValue;
        }
        else if (this.ddlMarkType.SelectedValue == "1")
        {
            markValue += ";" + this.ddlFontType.SelectedValue;
            markValue += ";" + this.ddlMultiColor.SelectedValue;
            markValue += ";" + this.txtFontSize.Text;
            markValue += ";" + this.cbxIsBold.Checked;
            markValue += ";" + this.txtContent.Text;
            markValue += ";" + this.ddlFontMark.SelectedValue;
        }

        // The path is appended last so it lands at index 4, where InitMark reads it.
        if (this.ddlMarkType.SelectedValue == "0")
        {
            markValue += ";" + path;
        }

        this.BindValue = new string[] { markValue };

        return true;
    }

    /// <summary>
    /// 上传内容是否为图片且扩展名与其格式相符
    /// </summary>
    private static bool IsImageOfExtension(Stream content, string extension)
    {
        if (content == null || string.IsNullOrEmpty(extension))
        {
            return false;
        }
        try
        {
            using (System.Drawing.Image img = System.Drawing.Image.FromStream(content))
            {
                foreach (System.Drawing.Imaging.ImageCodecInfo codec in System.Drawing.Imaging.ImageCodecInfo.GetImageDecoders())
                {
                    if (codec.FormatID != img.RawFormat.Guid || string.IsNullOrEmpty(codec.FilenameExtension))
                    {
                        continue;
                    }
                    foreach (string pattern in codec.FilenameExtension.Split(';'))
                    {
                        if (string.Equals(pattern.Trim().TrimStart('*'), extension, StringComparison.OrdinalIgnoreCase))
                        {
                            return true;
                        }
                    }
                }
            }
        }
        catch (ArgumentException)
        {
        }
        catch (OutOfMemoryException)
        {
        }
        finally
        {
            // Rewinds the stream so Save and Mark can read the same upload again.
            if (content.CanSeek)
            {
                content.Position = 0;
            }
        }
        return false;
    }

    /// <summary>
    /// 打水印
    /// </summary>
    public bool Mark()
    {
        List<string> img = new List<string>();
        img.Add(SourceImagePath);

        return Mark(img);
    }

    /// <summary>
    /// Sorts the caller's list in place so duplicates sit next to each other, then skips repeats
    /// and missing files. An image that fails to load returns false and stops the loop.
    /// </summary>
    public bool Mark(List<string> sourceImags)
    {
        if (!this.addWater.Checked)
        {
            return true;
        }

        // An image mark needs either a fresh upload or a stored watermark path.
        if (this.ddlMarkType.SelectedValue == "0" && !this.fuMarkImgPath.HasFile && string.IsNullOrEmpty(this.WaterImage))
        {
            SitePublicFunction.Alert(this.Page, "请选择水印图片");
            return false;
        }

        WaterMark wm = new WaterMark();

        string context = this.txtContent.Text;
        bool bold = this.cbxIsBold.Checked;
        Color color = Color.FromName(this.ddlMultiColor.SelectedItem.Text);
        float transparency = 0F;
        FontFamily fontFamily = new FontFamily(this.ddlFontType.SelectedValue);
        // A non-numeric font size falls back to 12.
        int size = _Convert.StrToInt(this.txtFontSize.Text, 12);
        string location = this.ddlLocation.SelectedValue;
        System.Drawing.Image image = null;

        string fileName;

        sourceImags.Sort();
        string lastSourceImg = string.Empty;

        foreach (string sourceImg in sourceImags)
        {
            if (string.IsNullOrEmpty(sourceImg) || lastSourceImg == sourceImg)
            {
                continue;
            }

            lastSourceImg = sourceImg;

            // A path containing ':' is taken as physical; anything else is mapped from the site
            // root.
            fileName = sourceImg.Contains(":") ? sourceImg : Server.MapPath(sourceImg);

            if (!System.IO.File.Exists(fileName))
            {
                continue;
            }


            try
            {
                image = System.Drawing.Image.FromFile(fileName);
            }
            catch
            {
                return false;
            }

            System.Drawing.Imaging.ImageFormat imageFormat = null;

            // Only names containing ".png" after the first character are saved as PNG; every other
            // image is re-encoded as JPEG.
            if (sourceImg.ToLower().IndexOf(".png") > 0)
            {
                imageFormat = System.Drawing.Imaging.ImageFormat.Png;
            }
            else
            {
                imageFormat = System.Drawing.Imaging.ImageFormat.Jpeg;
            }

            System.Drawing.Image waterImage = null;
            System.Drawing.Image markImage = null;

            if (this.ddlMarkType.SelectedValue == "0")
            {
                transparency = _Convert.StrToFloat(this.ddlTransparency.SelectedValue, 0F);

                if (this.fuMarkImgPath.HasFile)
                {
                    try
                    {
                        if (fuMarkImgPath.FileContent.CanSeek)
                        {
                            // IsImageOfExtension already read the upload, so it is rewound before
                            // decoding again.
                            fuMarkImgPath.FileContent.Position = 0;
                        }
                        waterImage = System.Drawing.Image.FromStream(fuMarkImgPath.FileContent);
                    }
                    catch
                    {
                        return false;
                    }
                }
                else if (!string.IsNullOrEmpty(this.WaterImage))
                {
                    waterImage = System.Drawing.Image.FromFile(this.WaterImage);
                }
                else
                {
                    image.Dispose();
                    return false;
                }

                // WaterMark.Mark returns the marked image; a null result is handled after the
                // source is disposed.
                markImage = wm.Mark(image, imageFormat, MarkType.Image, context, waterImage, 0, 0, bold, color, transparency, fontFamily, size, location);
            }
            else if (this.ddlMarkType.SelectedValue == "1")
            {
                transparency = _Convert.StrToFloat(this.ddlFontMark.SelectedValue, 0F);
                markImage = wm.Mark(image, imageFormat, MarkType.Text, context, waterImage, 0, 0, bold, color, transparency, fontFamily, size, location);
            }

            // The source must be disposed before saving, because an image loaded with
            // Image.FromFile keeps its file locked and the result overwrites that same file.
            image.Dispose();
            if (waterImage != null)
            {
                waterImage.Dispose();
            }

            // A null result ends the whole call with true, so later images in the list are not
            // visited.
            if (markImage == null)
            {
                return true;
            }
            try
            {
                markImage.Save(fileName, imageFormat);
            }
            catch (Exception ex)
            {
                SitePublicFunction.RecordError(ex);
            }
            markImage.Dispose();

            Thread.Sleep(20);
        }

        wm = null;

        return true;
    }

    /// <summary>
    /// 保存后处理
    /// </summary>
    public bool AfterSave(int nId, int dataType, SitePublicEnum.TableType type, long lineId,out string erMsg)
    {
        erMsg=string.Empty;
        if (IsMarked || !this.addWater.Checked)
        {
            return true;
        }

        IService iNavigate = null;
        Navigate navigate = Navigate.Create(nId);

        long tableId = -1;
        SitePublicEnum.Model option = (SitePublicEnum.Model)_Convert.StrToInt(this.Page.Request["option"], -1);

        // Only content and type tables are handled; any other table type returns true without
        // marking.
        if (type == SitePublicEnum.TableType.Content)
        {
            tableId = navigate.ContentTableId;
        }
        else if (type == SitePublicEnum.TableType.Type)
        {
            tableId = navigate.TypeTableId;
        }
        else
        {
            return true;
        }

        string[] imageFields = null;

        iNavigate = SolteVex.Site.Business.Navigate.Base.DataFactory.CreateByTable(tableId).CreateGeneral(lineId);

        // For 手机数据 nodes, the four device image fields are marked only when the record exists and
        // has an ImageUrl.
        if (navigate.DataTypeId == (int)SolteVex.Site.Business.SitePublicEnum.DeviceDataType.手机数据)
        {
            if (iNavigate.ID > 0 && !string.IsNullOrEmpty(iNavigate.GetPropertyToString("ImageUrl")))
            {
                imageFields = new string[] { "ImageUrl", "M_ImageUrl", "W_ImageUrl", "App_ImageUrl" };
                MarkDeviceImage(iNavigate, navigate.DataTypeId, option, imageFields);
            }
        }
        else if (navigate.DataTypeId == (int)SolteVex.Site.Business.SitePublicEnum.DeviceDataType.PC数据)
        {
            if (iNavigate.ID > 0)
            {
                // The option text selects the fields. "大图和小图" contains both 小图 and 大图, so small
                // and big images are both marked; "小图" marks only small ones.
                if (this.ddlMarkImg.SelectedValue.Contains("小图"))
                {
                    imageFields = new string[] { "SmallImageUrl", "M_SmallImageUrl", "W_SmallImageUrl", "App_SmallImageUrl" };
                    this.MarkDeviceImage(iNavigate, navigate.DataTypeId, option, imageFields);
                }

                if (this.ddlMarkImg.SelectedValue.Contains("大图"))
                {
                    imageFields = new string[] { "BigImageUrl", "M_BigImageUrl", "W_BigImageUrl", "App_BigImageUrl" };
                    this.MarkDeviceImage(iNavigate, navigate.DataTypeId, option, imageFields);
                }
            }
        }
        return true;
    }

    /// <summary>
    /// 打设备图片水印
    /// </summary>
    private bool MarkDeviceImage(IService iTable, int naviTypeId, SitePublicEnum.Model option, string[] imageField)
    {
        if (imageField == null || imageField.Length == 0)
        {
            return true;
        }

        string sourceImag = string.Empty;
        List<string> sourceImags = new List<string>();

        for (int i = 0; i < imageField.Length; i++)
        {
            SitePublicEnum.DeviceDataType deviceDataType = SitePublicEnum.DeviceDataType.PC数据;

            if (imageField[i].StartsWith("M_"))
            {
                deviceDataType = SitePublicEnum.DeviceDataType.手机数据;
            }
            else if (imageField[i].StartsWith("W_"))
            {
                deviceDataType = SitePublicEnum.DeviceDataType.微信数据;
            }else if (imageField[i].StartsWith("App_"))
            {
                deviceDataType = SitePublicEnum.DeviceDataType.APP数据;
            }

            sourceImag = iTable.GetPropertyToString(deviceDataType, imageField[i].ToString());
            if (!string.IsNullOrEmpty(sourceImag))
            {
                if (!sourceImag.Contains("/Private/") && !sourceImag.Contains("/Images/"))
                {

                    SaveFolder = "/" + NavigateType.Create(naviTypeId).FileSaveFloter(option, imageField[i].ToString(), "图片");

                    sourceImag = Path.Combine(SaveFolder, sourceImag);
                }

                sourceImags.Add(sourceImag);
            }
        }

        // Empty fields are skipped, so an empty list reaches Mark and returns true.
        return Mark(sourceImags);
    }

    #endregion
}
