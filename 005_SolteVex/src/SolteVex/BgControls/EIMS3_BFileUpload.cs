/*
 * A FileUpload control that writes its own table around the file input and stores the posted file
 * when Save is called. InitConfig reads the file type, a size limit in KB and the save folder from
 * a <Config> XML string. Save checks size and extension and writes the file under a hashed name in
 * SaveFolder. It then optionally crops the file using the hidden TrimImage field, applies marks
 * from watermark controls in E_PlaceHolder, and for navigation data type 3 records the client file
 * name under SourceFileUrl. BindField and BindValue are parallel arrays of field names and values;
 * Render uses BindValue[0] for the preview or download link.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;
using SolteVex.Ajax.Admin;
using SolteVex.Site.Business;
using System.ComponentModel;
using System.Xml;
using System.Web.UI.HtmlControls;
using System.IO;
using System.Web;
using SolteVex.Site.Business.Navigate.Public;
using Shove;
using SolteVex.Site.Business.Navigate.Base;

namespace SolteVex.BgControls
{
    /// <summary>
    /// 自定义上传控件
    /// </summary>
    public class EIMS3_BFileUpload : FileUpload, INamingContainer
    {
        /// <summary>
        /// 截图区域参数
        /// </summary>
        private HiddenField trimImage = new HiddenField();
        /// <summary>
        /// 获取或设置保存路径
        /// </summary>
        private string _SaveFolder = string.Empty;
        /// <summary>
        /// 与上传控件绑定,将值提交到相应表字段
        /// </summary>
        private string[] _BindField = new string[] { string.Empty };
        /// <summary>
        /// 保存后的文件名
        /// </summary>
        private string[] _BindValue = new string[] { string.Empty };
        /// <summary>
        /// 文件大小
        /// </summary>
        private long _FileSize = -1;
        /// <summary>
        /// 文件类型
        /// </summary>
        private int _FileType = 1;

        /// <summary>
        /// 构造函数
        /// </summary>
        public EIMS3_BFileUpload()
        {
        }

        /// <summary>
        /// Adds the hidden crop field with ID TrimImage on every load. Because this control is an
        /// INamingContainer, the field's ClientID carries this control's prefix, and Render passes
        /// that ClientID to the client script.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            trimImage.ID = "TrimImage";
            this.Controls.Add(trimImage);
            base.OnLoad(e);
        }
        /// <summary>
        /// 设置获取图片的保存路径,此路与根目录的相对路径
        /// </summary>
        [NotifyParentProperty(true)]
        [DisplayName("保存相对路径")]
        [Description("设置或获取文件保存路径，此为相对路径")]
        [Category("自定义属性")]
        [Browsable(true)]
        public string SaveFolder
        {
            // Relative to the site root, defaulting to Private\ProductImg\Other\. Every read
            // creates the directory if it is missing; a creation error is logged and the name is
            // still returned.
            get
            {
                string saveFolder = string.Empty;
                if (!string.IsNullOrEmpty(_SaveFolder))
                {
                    saveFolder = _SaveFolder;
                }
                else
                {
                    saveFolder = "Private\\ProductImg\\Other\\";
                }

                if (!Directory.Exists(Path.Combine(HttpContext.Current.Server.MapPath("/"), saveFolder)))
                {
                    try
                    {
                        Directory.CreateDirectory(Path.Combine(HttpContext.Current.Server.MapPath("/"), saveFolder));
                    }
                    catch (Exception ex)
                    {
                        SitePublicFunction.SysError(ex);
                    }
                }
                return saveFolder;
            }
            set
            {
                // An empty folder throws; InitConfig skips empty SavePath values before reaching
                // this.
                if (string.IsNullOrEmpty(value))
                {
                    throw new Exception("设置不能为空，且必须正确");
                }
                _SaveFolder = value;
            }
        }

        /// <summary>
        /// 配置绑定的工具和字段等级
        /// </summary>
        [NotifyParentProperty(true)]
        [DisplayName("提交数据到表字段名和原始的字段名")]
        [Description("提交表单时,将数据提交到其对应的数据表的字段名")]
        [Category("自定义属性")]
        [Browsable(true)]
        public string[] BindField
        {
            get { return _BindField; }
            set { _BindField = value; }
        }

        /// <summary>
        /// 上传保存成功后的文件名
        /// </summary>
        [DisplayName("上传保存后的文件")]
        [Description("获取上传保存后的文件")]
        [Category("自定义属性")]
        [NotifyParentProperty(false)]
        [Browsable(true)]
        public string[] BindValue
        {
            get { return _BindValue; }
            set { _BindValue = value; }
        }

        /// <summary>
        /// 保存至服务器上
        /// </summary>
         [DisplayName("保存或删除文件")]
        [Category("自定义方法")]
        public bool Save()
        {
            // With no file posted, Save returns true and BindValue is left as it is.
            if (HasFile == false)
            {
                return true;
            }
            // FileSize is compared in bytes with ContentLength; InitConfig converts the configured
            // KB to bytes.
            if (PostedFile.ContentLength > FileSize)
            {
                // Under 1 MB the limit is shown in whole KB, otherwise in whole MB, both
                // truncated. Example: 512000 gives "500KB" and 1572864 gives "1M".
                string strFileSize = (FileSize < 1024 * 1024) ? ((long)(FileSize / 1024)).ToString() + "KB" : ((long)(FileSize / (1024 * 1024))).ToString() + "M";
                EIMS3_BPublicFunction.Alert(Page, "上传的文件应小于" + strFileSize + "！");
                return false;
            }

            // MapPath("~/") gives the application root, and reading SaveFolder also creates the
            // folder if it is missing.
            string savePath = Page.Server.MapPath("~/") + SaveFolder + "/";
            if (string.IsNullOrEmpty(savePath))
            {
                return true;
            }

            if (string.IsNullOrEmpty(FileName))
            {
                return true;
            }

            string ext = Path.GetExtension(FileName).ToLower();

            // A file type that LegalUploadFile rejects alerts the user and returns false before
            // anything is written.
            if (!SitePublicFunction.LegalUploadFile(FileName, string.Empty))
            {
                EIMS3_BPublicFunction.Alert(Page, "不支持您上传的文件类型");
                return false;
            }

            // The stored name hashes the client file name, the time to ten-thousandths of a second
            // and the byte length, then adds the lower-cased extension. Repeated uploads of one
            // file therefore normally get different names.
            string strTmp = PostedFile.FileName + DateTime.Now.ToString("yyyyMMddHHmmssffff",
                System.Globalization.DateTimeFormatInfo.InvariantInfo) + PostedFile.ContentLength;

            string fileName = SitePublicFunction.GetMd516(strTmp) + ext;

            //删除原文件
            if (!string.IsNullOrEmpty(fileName) && System.IO.File.Exists(savePath + fileName))
            {
                // A file already at that path is removed first so the new upload takes its place.
                System.IO.File.Delete(savePath + fileName);
            }

            try
            {
                PostedFile.SaveAs(savePath + fileName);
            }
            catch (Exception ex)
            {
                // A write error is shown to the user with the exception text, and Save returns
                // false.
                EIMS3_BPublicFunction.Alert(Page, "上传的文件时出现错误:" + ex.Message);
                return false;
            }
            // BindValue is replaced by a single entry holding the stored name; the SourceFileUrl
            // step below may lengthen it again.
            BindValue = new string[] { fileName.TrimStart(new char[] { '\'' }).TrimEnd(new char[] { '\'' }) };

            #region 裁剪图片
            if (!string.IsNullOrEmpty(trimImage.Value))
            {
                EIMS3_BTrimImage imgTrim = new EIMS3_BTrimImage();
                // The value is read as four "name:value" pairs split on ';' and taken by position
                // as width, height, X and Y; non-numbers become -1. Example:
                // "w:200;h:150;x:10;y:20" gives 200, 150, 10 and 20.
                string[] arrData = trimImage.Value.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
                int W = Shove._Convert.StrToInt(arrData[0].Split(':')[1], -1);
                int H = Shove._Convert.StrToInt(arrData[1].Split(':')[1], -1);
                int X = Shove._Convert.StrToInt(arrData[2].Split(':')[1], -1);
                int Y = Shove._Convert.StrToInt(arrData[3].Split(':')[1], -1);
                string rs = string.Empty;
                // Crops in place, since source and target are the same path. On failure Save
                // returns false, and the uploaded file is already on disk.
                if (!imgTrim.TrimImage(SaveFolder + "\\" + fileName, SaveFolder + "\\" + fileName, W, H, X, Y, out rs))
                {
                    return false;
                }
            }
            #endregion

            #region 水印处理
            // Expects the first child of E_PlaceHolder to be a table whose rows hold a control in
            // the second cell. Only controls whose base type is named Admin_Controls_EIMS_Mark are
            // used.
            PlaceHolder ph = Page.Form.FindControl("E_PlaceHolder") as PlaceHolder;
            if (ph != null)
            {
                HtmlTable ht = (HtmlTable)ph.Controls[0];
                for (int i = 0; i < ht.Rows.Count; i++)
                {
                    Control c = ht.Rows[i].Cells[1].Controls[0];
                    if (c.GetType().BaseType.Name == "Admin_Controls_EIMS_Mark")
                    {
                        IWaterMark iw = (IWaterMark)c;
                        IUserControl iuc = (IUserControl)c;
                        // Only BindField[0] is tested. 大图 matches BigImageUrl, 小图 matches
                        // SmallImageUrl and 大图和小图 matches either. 图片 matches any name containing
                        // ImageUrl, so it includes the other two.
                        if ((iw.OptionImage == "大图" && BindField[0].Contains("BigImageUrl")) ||
                            (iw.OptionImage == "小图" && BindField[0].Contains("SmallImageUrl")) ||
                            (iw.OptionImage == "大图和小图" && (BindField[0].Contains("BigImageUrl") || BindField[0].Contains("SmallImageUrl"))) ||
                            (iw.OptionImage == "图片" && BindField[0].Contains("ImageUrl")))
                        {
                            // The stored file's app-relative path is passed as both the source and
                            // the control's SaveFolder; a failing Mark returns false.
                            iw.SourceImagePath = "~/" + SaveFolder + "\\" + fileName;
                            iuc.SaveFolder = iw.SourceImagePath;
                            if (!iw.Mark())
                            {
                                return false;
                            }
                        }
                    }
                }
            }
            #endregion

            // Runs only when a FileUrl field is bound and the navigation item for the nId query
            // value has DataTypeId 3.
            if (IsHaveFileUrl() && ((DataNavigate)SolteVex.Site.Business.Navigate.Public.Navigate.Create(Shove._Convert.StrToLong(Page.Request["nId"], -1))).DataTypeId == 3)
            {
                bool isExit = false;
                // Pads BindValue with empty strings up to BindField's length so every field index
                // has a value slot.
                while (BindValue.Length < BindField.Length)
                {
                    BindValue = MergerArray(BindValue, string.Empty);
                }
                // An existing SourceFileUrl field gets the client file name at its own index.
                // Otherwise the field name and the value are appended together, keeping both
                // arrays aligned. Example: {FileUrl} and {ab12.zip} become {FileUrl,
                // SourceFileUrl} and {ab12.zip, report.zip}.
                for (int i = 0; i < BindField.Length; i++)
                {
                    if (BindField[i] == "SourceFileUrl")
                    {
                        BindValue[i] = FileName;
                        isExit = true;
                        break;
                    }
                }
                if (!isExit)
                {
                    BindField = MergerArray(BindField, "SourceFileUrl");
                    BindValue = MergerArray(BindValue, FileName);
                }
            }
            return true;
        }

        /// <summary>
        /// 合并数组
        /// </summary>
        /// <param name="Source"></param>
        /// <param name="str"></param>
        /// <returns></returns>
        public string[] MergerArray(string[] Source, string str)
        {
            // Returns a new array one element longer than Source, with str last; Source itself is
            // unchanged.
            string[] newInfo = new string[Source.Length + 1];
            Source.CopyTo(newInfo, 0);
            newInfo[Source.Length] = str;
            return newInfo;
        }



        #region 类型和大小

        /// <summary>
        /// 文件类型
        /// </summary>
        [Description("1为图片,2为视频,3文件,4音频")]
        [DisplayName("文件类型")]
        [Category("自定义方法")]
        public int FileType
        {
            get
            {
                return _FileType;
            }
            set
            {
                _FileType = value;
            }
        }
        /// <summary>
        /// 文件大小
        /// </summary>
        [Description("单位KB")]
        [DisplayName("文件大小")]
        [Category("自定义方法")]
        public long FileSize
        {
            get
            {
                // A size of 0 or less is replaced on first read by the site limit for jpg when
                // FileType is 1, otherwise for zip, and the result is cached.
                if (_FileSize <= 0)
                {
                    if (FileType == 1)
                    {
                        _FileSize = DataListFunction.GetUploadFileSize("jpg");
                    }
                    else
                    {
                        _FileSize = DataListFunction.GetUploadFileSize("zip");
                    }
                }
                return _FileSize;
            }
            set
            {
                _FileSize = value;
            }
        }

        public string InitConfig
        {
            set
            {
                // An empty configuration leaves every default in place.
                if (string.IsNullOrEmpty(value))
                {
                    return;
                }
                string type = GetReleSetting(value, "Type");
                if (!string.IsNullOrEmpty(type))
                {
                    FileType = Shove._Convert.StrToInt(type, 1);
                }
                // Set on every call from the configured KB times 1024. A missing value gives 0,
                // which the getter replaces with the site default. Example:
                // <FileSize>200</FileSize> gives 204800.
                FileSize = Shove._Convert.StrToInt(GetReleSetting(value, "FileSize"), 0) * 1024;
                string savePath = GetReleSetting(value, "SavePath");
                if (string.IsNullOrEmpty(savePath))
                {
                    return;
                }
                // Strips forward slashes from both ends so the path joins between the root and the
                // file name; backslashes stay.
                SaveFolder = savePath.Trim(new char[] { '/' });
            }
        }

        /// <summary>
        /// Returns the text of the first Config/settingName element. A missing element, the text
        /// "null" or unparsable XML gives "", and parse errors are logged.
        /// </summary>
        protected string GetReleSetting(string releValue, string settingName)
        {
            try
            {
                XmlDocument xmlDocs = new XmlDocument();
                xmlDocs.XmlResolver = null;
                xmlDocs.LoadXml(releValue);
                XmlNodeList nodes = xmlDocs.SelectNodes("Config/" + settingName);
                if (nodes.Count == 0 || nodes[0].InnerText == "null")
                {
                    return "";
                }
                return nodes[0].InnerText;
            }
            catch (Exception ex)
            {
                SitePublicFunction.SysError(ex);
                return string.Empty;
            }
        }
        /// <summary>
        /// 检查是否存在FileUrl
        /// </summary>
        /// <returns></returns>
        private bool IsHaveFileUrl()
        {
            foreach (string s in BindField)
            {
                if (s == "FileUrl")
                {
                    return true;
                }
            }
            return false;
        }


        protected override void Render(HtmlTextWriter writer)
        {
            // Missing or non-numeric nId, Id and option query values become -1.
            int nId = Shove._Convert.StrToInt(Page.Request["nId"], -1);
            long id = Shove._Convert.StrToInt(Page.Request["Id"], -1);
            int opId = Shove._Convert.StrToInt(Page.Request["option"], -1);
            // FileType values 1 to 4 give the image, video, file and audio labels; any other value
            // gives the file label.
            string typeString = FileType == 1 ? "图片" : FileType == 2 ? "视频" : FileType == 3 ? "文件" : FileType == 4 ? "语音" : "文件";

            #region 项目中对应功能规定的图片尺寸获取
            string defType = string.Empty;
            // Option 18 picks size type "c" and 17 picks "t"; UploadImageSize then looks up the
            // required dimensions for this navigation item and BindField[0].
            if (opId == 18)
            {
                defType = "c";
            }
            else if (opId == 17)
            {
                defType = "t";
            }
            string uploadImageSize = SitePublicValue.UploadImageSize(nId, defType, BindField[0].ToString());
            #endregion

            string strFileSize = (FileSize < 1024 * 1024) ? ((long)(FileSize / 1024)).ToString() + "KB" : ((long)(FileSize / (1024 * 1024))).ToString() + "M";

            writer.Write("<table style=\"width:450px;border:1px #CCCCCC dashed;margin-left:15px;\">");
            writer.Write("<tr>");
            writer.Write("<td style=\"width:70px;text-align:right;vertical-align:middle;line-height:25px;\">选择" + typeString + "：</td>");
            writer.Write("<td style=\"width:430px;\">");
            base.Render(writer);
            // Required image dimensions, when they exist, replace the size-limit hint.
            string wri = string.IsNullOrEmpty(uploadImageSize) ? "文件小于" + strFileSize : "图片尺寸：" + uploadImageSize;
            writer.Write("<span style=\"color:red;line-height:25px;\">&nbsp;&nbsp;&nbsp;&nbsp;(" + wri + ")</span></td>");
            writer.Write("</tr>");
            // Only images get the crop row. Its button passes this control's ID, the hidden
            // field's ID and the config span's ID to the client TrimImage function.
            if (FileType == 1)
            {
                writer.Write("<tr class='trimImage'>");
                writer.Write("<td style=\"width:70px;text-align:right;vertical-align:middle;\">截图区域：</td>");
                writer.Write("<td><span id=\"" + ClientID + "_TrimConfig\"></span><input type=\"button\" id=\"" + ClientID + "_TrimButton\" value=\"截图\" class=\"inputButton\" onclick=\"TrimImage(this,'" + this.ClientID + "','" + this.trimImage.ClientID + "','" + ClientID + "_TrimConfig')\" style=\"float:none;height:22px;\" /></td>");
                writer.Write("</tr>");
            }
            writer.Write("<tr>");
            writer.Write("<td style=\"width:70px;text-align:right;vertical-align:middle;\">" + (FileType == 1 ? "预览区" : "下载") + "：</td>");
            writer.Write("<td style=\"width:330px;\">");
            // Names ending in .jpg, .gif, .png or .bmp, compared case-sensitively, show a 100x100
            // thumbnail. Other names show a download link, and an empty name shows nothing.
            if (BindValue[0].ToString().EndsWith(".jpg") || BindValue[0].ToString().EndsWith(".gif") || BindValue[0].ToString().EndsWith(".png") || BindValue[0].ToString().EndsWith(".bmp"))
            {
                string path = string.Empty;
                // Values already containing /Private/ or /Images/ are used unchanged; bare names
                // are joined to the site URL and SaveFolder with forward slashes.
                if (BindValue[0].ToString().Contains("/Private/") || BindValue[0].ToString().Contains("/Images/"))
                {
                    path = BindValue[0].ToString();
                }
                else
                {
                    path = EIMS3_BPublicFunction.GetUrl() + "/" + SaveFolder.Replace("\\", "/") + "/" + BindValue[0];
                }
                // The random t parameter makes the browser load the image again rather than a
                // cached copy; clicking the image opens DownLoadFile.aspx through
                // DownFiles.Download.
                writer.Write("<p style=\"padding:0px;margin:0px;\">" + (string.IsNullOrEmpty(BindValue[0].ToString()) ? string.Empty : ("<img style=\"height:100px;width:100px;margin-left:15px;cursor:pointer\" src=\"" + path + "?t=" + new Random().Next().ToString() + "\" onclick=\"DownFiles.Download('/Admin/Others/DownLoadFile.aspx?id=" + id + "&nid=" + nId + "&option=" + opId + "&file=/" + SaveFolder.Replace("\\", "/") + "/" + BindValue[0] + "&saveFileName=" + BindValue[0] + "')\" >")) + "</p>");
                writer.Write("</td>");
            }
            else
            {
                writer.Write("<p style=\"padding:0px;margin:0px;\">" + (string.IsNullOrEmpty(BindValue[0].ToString()) ? string.Empty : ("<a href='javascript:void(0)' onclick=\"DownFiles.Download('/Admin/Others/DownLoadFile.aspx?id=" + id + "&nid=" + nId + "&option=" + opId + "&file=/" + SaveFolder.Replace("\\", "/") + "/" + BindValue[0] + "&saveFileName=" + BindValue[0].ToString() + "')\">" + BindValue[0].ToString() + "</a>")) + "</p>");
                writer.Write("</td>");
            }
            writer.Write("</tr>");
            writer.Write("</table>");
        }
    }
    #endregion
}
