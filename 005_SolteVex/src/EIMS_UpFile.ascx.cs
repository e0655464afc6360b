/*
 * Provides an admin user control with up to four image upload slots, one per data channel (PC,
 * mobile, WeChat, App), bound to the field names in BindField and their current values in
 * BindValue. On every load, InitData labels each slot's tab by its field-name prefix, hides later
 * slots whose channel is closed or absent, and shows a preview of the stored image. On submit the
 * host calls Save, which runs each slot through SaveImage. SaveImage checks size and type, writes
 * the file under SaveFolder, then may crop it and apply a watermark control found on the page.
 * Save then writes the resulting file names back into BindValue, reusing the first slot's name
 * where a later slot takes none of its own.
 */
using System;
using System.Web;
using System.Web.Profile;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using SolteVex.Ajax;
using SolteVex.Ajax.Admin;
using SolteVex.Site.Business;
using Shove;
using System.IO;
using System.Drawing.Imaging;
using System.Data.SqlClient;
using System.Xml;


public partial class Admin_Controls_EIMS_UpFile : System.Web.UI.UserControl, IUserControl
{
    private int _ControlIndex;
    #region 事件定义
    #endregion

    #region 系统事件重载
    protected void Page_Load(object sender, EventArgs e)
    {
        // InitData runs on every load, postbacks included, so tab markup, preview URLs and hidden
        // flags are rebuilt on each request. BindField and BindValue must already hold entries by
        // then, because InitData reads BindField[0] and the BindValue entries directly.
        InitData();
    }
    #endregion

    #region 页面私有变量定义

    private string _SaveFolder = string.Empty;
    private bool _Enabled=true;
    private int _MaxLength = 50;

    /// <summary>
    /// Falls back to Private\ProductImg\Other\ and creates the folder under the application root on each
    /// read. A creation failure is only logged and the folder is still returned.
    /// </summary>
    public string SaveFolder
    {
        get
        {
            string folder = string.Empty;
            if (!string.IsNullOrEmpty(_SaveFolder))
            {
                folder = _SaveFolder;
            }
            else
            {
                folder = "Private\\ProductImg\\Other\\";
            }

            // The existence check and the creation use the folder combined with the application's
            // physical root. The returned value stays relative, so callers prefix it themselves,
            // either with MapPath or with the site URL.
            if (!Directory.Exists(Path.Combine(HttpContext.Current.Server.MapPath("~/"), folder)))
            {
                try
                {
                    Directory.CreateDirectory(Path.Combine(HttpContext.Current.Server.MapPath("~/"), folder));
                }
                catch (Exception ex)
                {
                    SitePublicFunction.SysError(ex);
                }
            }
            return folder;
        }
        set
        {
            // An empty path is rejected with an exception, so the default folder applies only
            // while nothing has been assigned.
            if (string.IsNullOrEmpty(value))
            {
                throw new Exception(@"设置不能为空，且必须正确");
            }
            _SaveFolder = value;
        }
    }

    /// <summary>
    /// Up to four field names. Index 0 always feeds the first slot, and the array length decides
    /// how many of slots 2 to 4 are processed by Save and shown by InitData.
    /// </summary>
    private string[] _BindField = new string[4];
    public string[] BindField
    {
        get { return _BindField; }
        set { _BindField = value; }
    }

    /// <summary>
    /// Stored values, parallel to BindField by index. Save reads the old entries and then replaces
    /// the whole array; InitData turns each entry into a preview URL.
    /// </summary>
    private string[] _BindValue = new string[4];
    public string[] BindValue
    {
        get { return _BindValue; }
        set { _BindValue = value; }
    }
    #endregion

    #region 方法
    public bool Save()
    {
        // Save returns false as soon as any processed slot's SaveImage returns 0, and BindValue is
        // then left unchanged; only a complete pass replaces it.
        int dataType = 1;
        string[] value = new string[BindField.Length];
        string fileName = string.Empty;
        // Optional page control. When it is absent, the device-override checks below count as
        // false.
        IEquelData equelData = this.Page.FindControl("EquelData") as IEquelData;
        bool isReadonly = false;
        // The first slot always runs with data type 1 and skips the read-only and opened checks.
        // Any positive result, 2 included, counts as success here.
        int result = SaveImage(BindField[0], upFile1, hddTrimImage1, hddImageSrc1, dataType, out fileName);
        if (result <= 0)
        {
            return false;
        }
        if (string.IsNullOrEmpty(fileName))//没有上传则取之前的值
        {
            value[0] = BindValue[0];
        }
        else//否则取上传的值
        {
            value[0] = fileName;
        }
        if (BindField.Length > 1)
        {
            // The data type comes from the field prefix. A slot whose channel is switched off gets
            // an empty value, and a read-only slot keeps its previous value.
            GetTabName(BindField[1], out dataType, out isReadonly);
            if (isReadonly)
            {
                value[1] = BindValue[1];
            }
            else if (IsOpened(dataType))
            {
                result = SaveImage(BindField[1], upFile2, hddTrimImage2, hddImageSrc2, dataType, out fileName);
                if (result <= 0)
                {
                    return false;
                }
                if (result == 1)
                {
                    // When the page reports the channel as overridden (IsOverDevice), the slot
                    // copies the first slot's new value even if a file was uploaded. Otherwise an
                    // empty upload keeps the previous value.
                    if (string.IsNullOrEmpty(fileName) || (equelData != null && equelData.IsOverDevice(dataType)))//没有上传或设备关闭则取之前的值
                    {
                        value[1] = equelData != null && equelData.IsOverDevice(dataType) ? value[0] : BindValue[1];
                    }
                    else//上传并设备开启则取上传的值
                    {
                        value[1] = fileName;
                    }
                }
                else if (result == 2)//没有上传且源不存在图片，直接取第一个值
                {
                    // Result 2 means nothing was uploaded and the slot's hidden flag is 2. For
                    // example, with BindField {"BigImageUrl","M_BigImageUrl"}, mobile open and a
                    // new file "ab.jpg" only in slot 1, value becomes {"ab.jpg","ab.jpg"}.
                    value[1] = value[0];
                }
            }
            else
            {
                value[1] = string.Empty;
            }
        }
        // Slots 3 and 4 follow the same rules as slot 2.
        if (BindField.Length > 2)
        {
            GetTabName(BindField[2], out dataType, out isReadonly);
            if (isReadonly)
            {
                value[2] = BindValue[2];
            }
            else if (IsOpened(dataType))
            {
                result = SaveImage(BindField[2], upFile3, hddTrimImage3, hddImageSrc3, dataType, out fileName);
                if (result <= 0)
                {
                    return false;
                }
                if (result == 1)
                {
                    if (string.IsNullOrEmpty(fileName) || (equelData != null && equelData.IsOverDevice(dataType)))
                    {
                        value[2] = equelData != null && equelData.IsOverDevice(dataType) ? value[0] : BindValue[2];
                    }
                    else
                    {
                        value[2] = fileName;
                    }
                }
                else if (result == 2)
                {
                    value[2] = value[0];
                }
            }
            else
            {
                value[2] = string.Empty;
            }
        }
        if (BindField.Length > 3)
        {
            GetTabName(BindField[3], out dataType, out isReadonly);
            if (isReadonly)
            {
                value[3] = BindValue[3];
            }
            else if (IsOpened(dataType))
            {
                result = SaveImage(BindField[3], upFile4, hddTrimImage4, hddImageSrc4, dataType, out fileName);
                if (result <= 0)
                {
                    return false;
                }
                if (result == 1)
                {
                    if (string.IsNullOrEmpty(fileName) || (equelData != null && equelData.IsOverDevice(dataType)))
                    {
                        value[3] = equelData != null && equelData.IsOverDevice(dataType) ? value[0] : BindValue[3];
                    }
                    else
                    {
                        value[3] = fileName;
                    }
                }
                else if (result == 2)
                {
                    value[3] = value[0];
                }
            }
            else
            {
                value[3] = string.Empty;
            }
        }

        // The new array's length equals BindField.Length, so BindValue is resized to match the
        // fields.
        BindValue = value;
        return true;
    }

    string _InitValue = string.Empty;
    /// <summary>
    /// Write-only. Expects a '|'-separated string whose second part is an XML document with a
    /// Config root. For example,
    /// "x|&lt;Config&gt;&lt;Type&gt;1&lt;/Type&gt;&lt;SavePath&gt;Private\A\&lt;/SavePath&gt;&lt;/Config&gt;"
    /// sets SaveFolder to Private\A\. Empty input, a Type other than 1 to 3, or an empty SavePath
    /// leaves SaveFolder as it was.
    /// </summary>
    public string InitValue
    {
        set
        {
            if (string.IsNullOrEmpty(value))
            {
                return;
            }
            string[] strArray = value.Split('|');
            string releSettingType = this.GetReleSetting(strArray[1], "Type");
            if (releSettingType != "1" && releSettingType != "2" && releSettingType != "3")
            {
                return;
            }
            string ss = this.GetReleSetting(strArray[1], "SavePath");
            if (string.IsNullOrEmpty(ss))
            {
                return;
            }
            this.SaveFolder = ss;
        }
    }

    public bool Enabled
    {
        get
        {
            return _Enabled;
        }
        set
        {
            // Setting the flag switches all four FileUpload controls together, while reading it
            // returns only the stored flag.
            _Enabled = value;
            upFile1.Enabled = value;
            upFile2.Enabled = value;
            upFile3.Enabled = value;
            upFile4.Enabled = value;
        }
    }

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

    /// <summary>
    /// 保存后执行
    /// </summary>
    /// <param name="nId"></param>
    /// <returns></returns>
    public bool AfterSave(int nId, int dataType, SitePublicEnum.TableType type, long lineId, out string erMsg)
    {
        // Does no work and always succeeds with an empty message.
        erMsg = string.Empty;
        return true;
    }

    /// <summary>
    /// 保存图片
    /// </summary>
    /// <param name="fieldName">字段名</param>
    /// <param name="upFile">上传控件</param>
    /// <param name="hddTrimImage">截图信息</param>
    /// <param name="dataType">数据类型</param>
    /// <param name="fileName">保存的名字</param>
    /// <returns>0:失败;1:已保存成功或有上传;2:没有上传且源不存在图片</returns>
    protected int SaveImage(string fieldName, FileUpload upFile, HiddenField hddTrimImage, HiddenField hddHasUpfile, int dataType, out string fileName)
    {
        // fileName stays empty on every path that does not write a new file, and Save reads an
        // empty name as "keep the old value".
        fileName = string.Empty;
        if (!upFile.HasFile)
        {
            // When no file was posted, the slot's hidden field decides the result: 2 means reuse
            // the first slot, anything else gives 1 (keep). A missing or non-numeric value parses
            // as -1 and so gives 1.
            if (Shove._Convert.StrToInt(hddHasUpfile.Value, -1) == 2)
            {
                return 2;
            }
            return 1;
        }
        string ext = Path.GetExtension(upFile.FileName).ToLower();
        // The size limit depends on the extension. The message rounds down by integer division, so
        // a 1536000-byte limit shows as "1M" and a 512000-byte limit as "500KB".
        long fileSize = DataListFunction.GetUploadFileSize(ext);
        if (upFile.PostedFile.ContentLength > fileSize)
        {
            string size = fileSize < 1024 * 1024 ? fileSize / 1024 + "KB" : fileSize / 1024 / 1024 + "M";
            EIMS3_BPublicFunction.Alert(this.Page, "上传的文件应小于" + size + "！");
            return 0;
        }

        string savePath = this.Page.Server.MapPath("~/") + SaveFolder + "/";
        if (string.IsNullOrEmpty(savePath))
        {
            return 0;
        }
        if (string.IsNullOrEmpty(upFile.FileName))
        {
            return 0;
        }
        if (!SitePublicFunction.LegalUploadFile(upFile.FileName, string.Empty))
        {
            EIMS3_BPublicFunction.Alert(this.Page, "不支持您上传的文件类型");
            return 0;
        }
        // The stored name is the GetMd516 result of the original name, a timestamp down to
        // ten-thousandths of a second and the byte length, plus the lowercased extension. The same
        // file uploaded at another moment therefore gets another name.
        fileName = SitePublicFunction.GetMd516(upFile.FileName + DateTime.Now.ToString("yyyyMMddHHmmssffff", System.Globalization.DateTimeFormatInfo.InvariantInfo) + upFile.PostedFile.ContentLength) + ext;
        if (!string.IsNullOrEmpty(fileName) && File.Exists(savePath + fileName))
        {
            File.Delete(savePath + fileName);
        }
        try
        {
            upFile.PostedFile.SaveAs(savePath + fileName);
        }
        catch (Exception ex)
        {
            // On a write failure the name is cleared and the exception message is shown to the
            // user.
            fileName = string.Empty;
            EIMS3_BPublicFunction.Alert(this.Page, "上传的文件时出现错误:" + ex.Message);
            return 0;
        }
        if (!string.IsNullOrEmpty(hddTrimImage.Value))
        {
            EIMS3_BTrimImage bll = new EIMS3_BTrimImage();
            // Crop data is a ';'-separated list read by position as width, height, x and y, each
            // in "key:value" form, such as "w:200;h:100;x:10;y:5". Unparsable numbers become -1.
            // The image is cropped in place, using the relative path for both source and target.
            string[] para = hddTrimImage.Value.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
            int width = Shove._Convert.StrToInt(para[0].Split(':')[1], -1);
            int height = Shove._Convert.StrToInt(para[1].Split(':')[1], -1);
            int x = Shove._Convert.StrToInt(para[2].Split(':')[1], -1);
            int y = Shove._Convert.StrToInt(para[3].Split(':')[1], -1);
            string newFilePath = string.Empty;
            if (!bll.TrimImage(SaveFolder + "\\" + fileName, SaveFolder + "\\" + fileName, width, height, x, y, out newFilePath))
            {
                // A failed crop clears the name and fails the slot, although the uncropped file
                // was already written to disk.
                fileName = string.Empty;
                return 0;
            }
        }
        // 如果有水印控制
        var waterMarkCtl = this.Page.Form.FindControl("E_PlaceHolder") as PlaceHolder;
        // The watermark area is expected to be a PlaceHolder whose first child is an HtmlTable,
        // with the candidate control as the first control in the second cell of each row.
        if (waterMarkCtl != null)
        {
            // 取得控件表格
            HtmlTable controlTable = (HtmlTable)waterMarkCtl.Controls[0];
            // 遍历表格每行
            for (int i = 0; i < controlTable.Rows.Count; i++)
            {
                // 如果是水印控件
                Control controlCheck = controlTable.Rows[i].Cells[1].Controls[0];
                // Comparing the base type name picks out instances of the watermark user control,
                // because ASP.NET generates each .ascx's runtime type as a subclass of its
                // code-behind class.
                if ((controlCheck.GetType().BaseType.Name == "Admin_Controls_EIMS_Mark"))
                {
                    IWaterMark iNew = (IWaterMark)controlCheck;
                    IUserControl iSave = (IUserControl)controlCheck;
                    // 如果菜单系统设置是大图加水印 则使用加水印系统保存大图片
                    if ((iNew.OptionImage == "大图" && fieldName.Contains("BigImageUrl")) || (iNew.OptionImage == "小图" && fieldName.Contains("SmallImageUrl")) || (iNew.OptionImage == "大图和小图" && (fieldName.Contains("BigImageUrl") || fieldName.Contains("SmallImageUrl"))) || (iNew.OptionImage == "图片" && fieldName.Contains("ImageUrl")))
                    {
                        // OptionImage selects which fields get the mark: 大图 marks BigImageUrl
                        // fields, 小图 marks SmallImageUrl, 大图和小图 marks both, and 图片 marks any field
                        // containing ImageUrl, which also covers the other two. The source path is
                        // passed app-relative with ~/.
                        iNew.SourceImagePath = "~/" + SaveFolder + "\\" + fileName;
                        iSave.SaveFolder = iNew.SourceImagePath;
                        if (!iNew.Mark())
                        {
                            // A failed Mark fails the slot, but fileName still holds the name of
                            // the file already saved.
                            return 0;
                        }
                    }

                }

            }
        }
        // A result of 1 here means the new file is on disk and fileName holds its name.
        return 1;
    }

    /// <summary>
    /// 获取预存的信息
    /// </summary>
    /// <param name="releValue"></param>
    /// <returns></returns>
    protected string GetReleSetting(string releValue, string settingName)
    {
        // Looks up Config/settingName in the XML. A missing node or the literal text "null" gives
        // an empty string, and a parse error is logged and also gives an empty string.
        try
        {
            XmlDocument xml = new XmlDocument();
            xml.LoadXml(releValue);
            XmlNodeList node = xml.SelectNodes("Config/" + settingName);
            if (node.Count == 0 || node[0].InnerText == "null")
            {
                return "";
            }
            return node[0].InnerText;
        }
        catch (Exception ex)
        {
            SitePublicFunction.SysError(ex);
            return string.Empty;
        }
    }

    protected string GetTabName(string field, out int dataType, out bool isReadonly)
    {
        // Returns the tab caption and sets the data type: 1 PC, 2 mobile, 3 WeChat, 4 App.
        // Prefixes are tested in order, so an M_ field is mobile even when the query string asks
        // for WeChat.
        string model = Request["option"] == null ? string.Empty : Request["option"].ToString();
        // A missing or non-numeric DataType query value defaults to 1.
        int type = Shove._Convert.StrToInt(Request["DataType"], 1);
        dataType = 1;
        isReadonly = false;
        if (field.StartsWith("M_"))
        {
            dataType = 2;
            return "手机数据";
        }
        // && binds tighter than ||, so WeChat is chosen when DataType=3 and option=type in the
        // query, or when the field starts with W_.
        if (type == 3 && model == "type" || field.StartsWith("W_"))
        {
            dataType = 3;
            return "微信数据";
        }
        if (field.StartsWith("App_"))
        {
            dataType = 4;
            return "App数据";
        }
        dataType = 1;
        return "PC数据";
    }
    protected bool IsOpened(int dataType)
    {
        // PC is always open; mobile, WeChat and App follow the site's service switches. Any other
        // type counts as closed, which makes Save blank that slot.
        if (dataType == 1)
        {
            return true;
        }
        else if (dataType == 2)
        {
            return SitePublicValue.Service.IsOpenMobile > 0;
        }
        else if (dataType == 3)
        {
            return SitePublicValue.Service.IsOpenWeChat > 0;
        }
        else if (dataType == 4)
        {
            return SitePublicValue.Service.IsOpenApp > 0;
        }
        return false;
    }
    protected string GetDataImage(int dataType)
    {
        // Returns the suffix for the tab icon: type 3 gives ../Images/eque3_1.png, and unknown
        // types give an empty suffix.
        if (dataType == 1)
        {
            return "1_1";
        }
        else if (dataType == 2)
        {
            return "2_1";
        }
        else if (dataType == 3)
        {
            return "3_1";
        }
        else if (dataType == 4)
        {
            return "4_1";
        }
        return string.Empty;
    }
    #endregion

    #region 界面初始化
    /// <summary>
    /// 界面初始化
    /// </summary>
    protected void InitData()
    {
        // The ClientIDs passed to the client functions refer to this instance's own tab panels,
        // upload inputs, crop fields and config areas, so each tab and crop button works on its
        // matching slot.
        tag1.Attributes.Add("onclick", "ChangeEditTabli(this,'" + upImage1.ClientID + "',2)");
        tag2.Attributes.Add("onclick", "ChangeEditTabli(this,'" + upImage2.ClientID + "',2)");
        tag3.Attributes.Add("onclick", "ChangeEditTabli(this,'" + upImage3.ClientID + "',2)");
        tag4.Attributes.Add("onclick", "ChangeEditTabli(this,'" + upImage4.ClientID + "',2)");
        trimBtn1.Attributes.Add("onclick", "TrimImage(this,'" + upFile1.ClientID + "','" + hddTrimImage1.ClientID + "','" + showConfig1.ClientID + "')");
        trimBtn2.Attributes.Add("onclick", "TrimImage(this,'" + upFile2.ClientID + "','" + hddTrimImage2.ClientID + "','" + showConfig2.ClientID + "')");
        trimBtn3.Attributes.Add("onclick", "TrimImage(this,'" + upFile3.ClientID + "','" + hddTrimImage3.ClientID + "','" + showConfig3.ClientID + "')");
        trimBtn4.Attributes.Add("onclick", "TrimImage(this,'" + upFile4.ClientID + "','" + hddTrimImage4.ClientID + "','" + showConfig4.ClientID + "')");

        int nId = Shove._Convert.StrToInt(this.Page.Request["nId"], -1);
        // The option query value is read as a model number, defaulting to 1. The two search models
        // pass "c" or "t" to the size lookup, and all others pass an empty string.
        SitePublicEnum.Model model = (SitePublicEnum.Model)Shove._Convert.StrToInt(this.Page.Request["option"], 1);
        string types = string.Empty;
        if (model == SitePublicEnum.Model.搜索热度)
        {
            types = "c";
        }
        else if (model == SitePublicEnum.Model.搜索标签)
        {
            types = "t";
        }
        
        // 图片尺寸
        string picSize = SitePublicValue.UploadImageSize(nId, types, BindField[0].ToString());
        // The size hint uses the jpg limit for every slot. When a picture size is configured for
        // the field, that size is shown instead.
        long fileSize = DataListFunction.GetUploadFileSize("jpg");
        string size = fileSize < 1024 * 1024 ? fileSize / 1024 + "KB" : fileSize / 1024 / 1024 + "M";
        imgeSize1.Text = string.IsNullOrEmpty(picSize) ? "文件小于" + size : "图片尺寸：" + picSize;
        if (BindField.Length > 1)
        {
            picSize = SitePublicValue.UploadImageSize(nId, types, BindField[1].ToString());
            imgeSize2.Text = string.IsNullOrEmpty(picSize) ? "文件小于" + size : "图片尺寸：" + picSize;
        }
        else
        {
            imgeSize2.Text = "文件小于" + size;
        }
        if (BindField.Length > 2)
        {
            picSize = SitePublicValue.UploadImageSize(nId, types, BindField[2].ToString());
            imgeSize3.Text = string.IsNullOrEmpty(picSize) ? "文件小于" + size : "图片尺寸：" + picSize;
        }
        else
        {
            imgeSize3.Text = "文件小于" + size;
        }
        if (BindField.Length > 3)
        {
            picSize = SitePublicValue.UploadImageSize(nId, types, BindField[3].ToString());
            imgeSize4.Text = string.IsNullOrEmpty(picSize) ? "文件小于" + size : "图片尺寸：" + picSize;
        }
        else
        {
            imgeSize4.Text = "文件小于" + size;
        }

        int dataType = 1;
        bool isReadonly = false;
        // Slot 1 takes its caption from its own field's type, but it stays visible even when that
        // channel is closed, unlike slots 2 to 4.
        string tabName = GetTabName(BindField[0], out dataType, out isReadonly);
        if (IsOpened(dataType))
        {
            tag1.InnerHtml = "<a><img src=\"../Images/eque" + GetDataImage(dataType) + ".png\" />" + tabName + "</a>";
            // A value already holding a /Private/ or /Images/ path is used as the preview URL
            // unchanged, and an empty value hides the preview. A bare file name is joined to the
            // site URL and SaveFolder with forward slashes.
            if (BindValue[0].Contains("/Private/") || BindValue[0].Contains("/Images/"))
            {
                viewImage1.ImageUrl = BindValue[0];
            }
            else if (string.IsNullOrEmpty(BindValue[0]))
            {
                viewImage1.Visible = false;
            }
            else
            {
                viewImage1.ImageUrl = EIMS3_BPublicFunction.GetUrl() + "/" + SaveFolder.Replace("\\", "/") + "/" + BindValue[0];
            }
            if (!string.IsNullOrEmpty(viewImage1.ImageUrl))
            {
                // A random query parameter makes the browser fetch the image again instead of
                // showing a cached copy.
                viewImage1.ImageUrl += "?t=" + new Random().Next().ToString();
            }
            viewImage1.Attributes.Add("onclick", "window.open('" + viewImage1.ImageUrl + "')");
            if (isReadonly)
            {
                upFile1.Attributes.Add("disabled", "disabled");
            }
        }
        if (BindField.Length > 1)
        {
            tabName = GetTabName(BindField[1], out dataType, out isReadonly);
            if (IsOpened(dataType))
            {
                tag2.Visible = true;
                tag2.InnerHtml = "<a><img src=\"../Images/eque" + GetDataImage(dataType) + ".png\" />" + tabName + "</a>";
                if (BindValue[1].Contains("/Private/") || BindValue[1].Contains("/Images/"))
                {
                    viewImage2.ImageUrl = BindValue[1];
                }
                else if (string.IsNullOrEmpty(BindValue[1]))
                {
                    viewImage2.Visible = false;
                }
                else
                {
                    viewImage2.ImageUrl = EIMS3_BPublicFunction.GetUrl() + "/" + SaveFolder.Replace("\\", "/") + "/" + BindValue[1];
                }
                if (!string.IsNullOrEmpty(viewImage2.ImageUrl))
                {
                    viewImage2.ImageUrl += "?t=" + new Random().Next().ToString();
                }
                viewImage2.Attributes.Add("onclick", "window.open('" + viewImage2.ImageUrl + "')");
                // SaveImage reads this flag back on postback: it is "1" when a stored image exists
                // and empty otherwise. Slot 1's flag is not set here.
                hddImageSrc2.Value = string.IsNullOrEmpty(BindValue[1]) ? string.Empty : "1";
                if (isReadonly)
                {
                    upFile2.Attributes.Add("disabled", "disabled");
                }
            }
            else
            {
                // A closed channel hides both the tab and its upload panel, and Save then stores
                // an empty value for that slot.
                tag2.Visible = false;
                upImage2.Visible = false;
            }
        }
        else
        {
            tag2.Visible = false;
            upImage2.Visible = false;
        }
        if (BindField.Length > 2)
        {
            tabName = GetTabName(BindField[2], out dataType, out isReadonly);
            if (IsOpened(dataType))
            {
                tag3.Visible = true;
                tag3.InnerHtml = "<a><img src=\"../Images/eque" + GetDataImage(dataType) + ".png\" />" + tabName + "</a>";
                if (BindValue[2].Contains("/Private/") || BindValue[2].Contains("/Images/"))
                {
                    viewImage3.ImageUrl = BindValue[2];
                }
                else if (string.IsNullOrEmpty(BindValue[2]))
                {
                    viewImage3.Visible = false;
                }
                else
                {
                    viewImage3.ImageUrl = EIMS3_BPublicFunction.GetUrl() + "/" + SaveFolder.Replace("\\", "/") + "/" + BindValue[2];
                }
                if (!string.IsNullOrEmpty(viewImage3.ImageUrl))
                {
                    viewImage3.ImageUrl += "?t=" + new Random().Next().ToString();
                }
                viewImage3.Attributes.Add("onclick", "window.open('" + viewImage3.ImageUrl + "')");
                hddImageSrc3.Value = string.IsNullOrEmpty(BindValue[2]) ? string.Empty : "1";
                if (isReadonly)
                {
                    upFile3.Attributes.Add("disabled", "disabled");
                }
            }
            else
            {
                tag3.Visible = false;
                upImage3.Visible = false;
            }
        }
        else
        {
            tag3.Visible = false;
            upImage3.Visible = false;
        }
        if (BindField.Length > 3)
        {
            tabName = GetTabName(BindField[3], out dataType, out isReadonly);
            if (IsOpened(dataType))
            {
                tag4.Visible = true;
                tag4.InnerHtml = "<a><img src=\"../Images/eque" + GetDataImage(dataType) + ".png\" />" + tabName + "</a>";
                if (BindValue[3].Contains("/Private/") || BindValue[3].Contains("/Images/"))
                {
                    viewImage4.ImageUrl = BindValue[3];
                }
                else if (string.IsNullOrEmpty(BindValue[3]))
                {
                    viewImage4.Visible = false;
                }
                else
                {
                    viewImage4.ImageUrl = EIMS3_BPublicFunction.GetUrl() + "/" + SaveFolder.Replace("\\", "/") + "/" + BindValue[3];
                }
                if (!string.IsNullOrEmpty(viewImage4.ImageUrl))
                {
                    viewImage4.ImageUrl += "?t=" + new Random().Next().ToString();
                }
                viewImage4.Attributes.Add("onclick", "window.open('" + viewImage4.ImageUrl + "')");
                hddImageSrc4.Value = string.IsNullOrEmpty(BindValue[3]) ? string.Empty : "1";
                if (isReadonly)
                {
                    upFile4.Attributes.Add("disabled", "disabled");
                }
            }
            else
            {
                tag4.Visible = false;
                upImage4.Visible = false;
            }
        }
        else
        {
            tag4.Visible = false;
            upImage4.Visible = false;
        }
    }
    #endregion

    protected DefaultProfile Profile
    {
        get
        {
            // Gives typed access to the request's profile by casting it to DefaultProfile.
            return (DefaultProfile)Context.Profile;
        }
    }

    protected HttpApplication ApplicationInstance
    {
        get
        {
            return Context.ApplicationInstance;
        }
    }

}
