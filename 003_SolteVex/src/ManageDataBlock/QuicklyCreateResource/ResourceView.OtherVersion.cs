/*
 * Hosts a page served by the server in a borderless window and lets that page's script call back
 * into the form to upload site resources. The constructor and the PC/mobile tab switch each pick a
 * page list and navigate to a URL that carries an encrypted user and site token. When a document
 * finishes loading, the form passes the page list and any unbuilt-page text to the page script.
 * The script then calls the public win* methods: winuploadc splits a task list and drives
 * wincommit, wintransfer, UpDateSkin and UpDateProject, which build paths under the site folder
 * with PathCombine, zip folders and hand each file to UpLoadView. The static mOsView chooses
 * between the PC paths and the "m" mobile paths for all of these.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Web;

using Shove;
using TelviRen;
using SolteVex.BuildData.AppCode;
using OsEnum = SolteVex.BuildData.AppCode.SourceDesignXml.OsEnum;
using SolteVex.BuildData.AppCode.SitesFunction;
using IO = System.IO;

namespace SolteVex.ManageDataBlock.QuicklyCreateResource
{
    /// <summary>
    /// ComVisible lets the WebBrowser expose this form to page script as window.external, so script
    /// can call its public methods; that is why they take and return plain strings.
    /// </summary>
    [ComVisible(true)]
    public class ResourceView : Form
    {
        #region 变量
        /// <summary>
        /// Both ids stay -1 until the constructor copies them in; GetUrl, wingetsecurity and every
        /// upload send them as they are.
        /// </summary>
        public long mSiteId = -1;
        public long mUserId = -1;
        public string mSiteName = "";
        private string mSiteDirectory = "";
        /// <summary>
        /// Because the field is static, every open ResourceView shares one value. The constructor
        /// and the tab switch set it, and wincommit can switch it to MOBILE in the middle of a
        /// batch; later path choices and CheckErrorPageString then follow the mobile side.
        /// </summary>
        public static OsEnum mOsView;
        /// <summary>
        /// Holds the page names for the current tab, joined with '|'. Every tab switch refreshes
        /// it, and PageNameList trims its outer separators before the page receives it.
        /// </summary>
        private string _PageNameList;
        private string _mErrorPageString = "";
        private string _MobileErrorPageString = "";
        private string _BlockBigSmallImage;
        private string _Area;
        private string _PageName;

        private System.ComponentModel.IContainer components = null;
        private WebBrowser webMain;
        private Panel panel_display;
        private Label label1;
        private Button btn_cancel;
        private Panel panel_close;
        private Panel panel1;
        private Panel panel_title;
        private Panel panel2;
        private TabControl tbSelected;
        private TabPage tabPage1;
        private TabPage tabPage2;
        #endregion

        #region 初始化   
        public ResourceView(Sites nSite, long nUserId, string nSitePath, string nErrorPageString, string nMobileErrorPageString)
        {
            InitializeComponent();
            // With a null site the form closes before any handler is wired or any page is
            // requested, so no other field is set.
            if (nSite == null)
            {
                Close();
                return;
            }

            this.tbSelected.SelectedIndexChanged += new EventHandler(tbSelected_SelectedIndexChanged);
            this.Load += new EventHandler(ResourceView_Load);

            // Cleared on each open; only a later winsavedefault call from page script turns it on
            // again.
            SourceDesignXml.IsSaveDefault = false;

            mOsView = OsEnum.PC;

            mSiteName = nSite.Name;
            mSiteId = nSite.UnifyId;
            mUserId = nUserId;
            mErrorPageString = nErrorPageString;
            MobileErrorPageString = nMobileErrorPageString;
            // Only the folder of nSitePath is kept, and every resource path below is relative to
            // it. Example: "D:\Sites\a\site.xml" gives "D:\Sites\a".
            mSiteDirectory = System.IO.Path.GetDirectoryName(nSitePath);

            this._PageNameList = SourceDesign.GetPcPageList(mSiteDirectory, false, null);
            // ObjectForScripting is set before navigating so the loaded page can call back at
            // once; os=0 tells the page it is showing the PC side.
            this.webMain.ObjectForScripting = this;
            this.webMain.Navigate(this.GetUrl() + "&os=0");
        }

        #region tbSelected_SelectedIndexChanged - 选项卡切换
        /// <summary>
        /// Index 0 is the PC tab and 1 the mobile tab; any other index changes nothing. Each switch
        /// resets mOsView, reloads the matching page list and navigates again. That fires
        /// DocumentCompleted again, so the page receives the new list and error text.
        /// </summary>
        private void tbSelected_SelectedIndexChanged(object sender, EventArgs e)
        {
            TabControl tb = sender as TabControl;
            if (tb != null)
            {
                int tbIndex = tb.SelectedIndex;
                if (tbIndex == 0)
                {
                    mOsView = OsEnum.PC;

                    this._PageNameList = SourceDesign.GetPcPageList(mSiteDirectory, false, null);
                    this.webMain.ObjectForScripting = this;
                    this.webMain.Navigate(this.GetUrl() + "&os=0");
                }
                else if (tbIndex == 1)
                {
                    mOsView = OsEnum.MOBILE;

                    this._PageNameList = SourceDesign.GetMobilePageList(mSiteDirectory, false, null);
                    this.webMain.ObjectForScripting = this;
                    this.webMain.Navigate(this.GetUrl() + "&os=1");
                }
            }
        }
        #endregion
        #endregion

        #region GetUrl() - 获取URL地址
        private string GetUrl()
        {
            // The token is "EIMS|" plus the user id, site id and key, joined by '|', then
            // encrypted by SESE and URL-encoded. Example: user 5 and site 9 give "EIMS|5|9|"
            // followed by the key. The sid and uid values are also sent in clear.
            string security = HttpUtility.UrlEncode(SESE("EIMS|" + mUserId.ToString() + "|" + mSiteId.ToString() + "|" + PublicFunction.m_Key));
            // Rewrites each '+' in the encoded token as "%2b" and each space as "%20" before the
            // token goes into the query.
            security = security.Replace("+", "%2b").Replace(" ", "%20");

            string sUrl = AppConfig.SDUrlUpLoadFilePageView;  //加载HTML地址
            string sEncodeUrlPara;
            string sUrlPara;

            // d carries the current tick count, so every navigation uses a different URL.
            sEncodeUrlPara = System.DateTime.Now.Ticks.ToString();
            sUrlPara = string.Format("{0}?sid={1}&uid={2}&key={3}&d={4}", sUrl, mSiteId, mUserId, security, sEncodeUrlPara);
            return sUrlPara;
        }
        #endregion

        #region PageNameList - 获取所有页面名称集
        /// <summary>
        /// 获取所有页面名称集
        /// </summary>
        /// <returns></returns>
        public string PageNameList()
        {
            // Example: "|index|about|" gives "index|about"; a null or empty list gives "".
            if (!string.IsNullOrEmpty(this._PageNameList))
            {
                return this._PageNameList.Trim('|');
            }
            return "";
        }
        #endregion

        #region ResourceView_Load - 页面加载完成后触发事件
        private void ResourceView_Load(object sender, EventArgs e)
        {
            // The handler is attached only once the form loads, so only documents that finish
            // after that point reach webMain_DocumentCompleted.
            this.webMain.DocumentCompleted += new WebBrowserDocumentCompletedEventHandler(webMain_DocumentCompleted);
        }
        #endregion

        #region webMain_DocumentCompleted - 网页加载完成事件
        private void webMain_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            // Runs after each completed navigation. It passes the page list to the script function
            // SetClientAllPage, hides the loading overlay panel_display, and then lets
            // CheckErrorPageString pass the unbuilt-page text.
            string pageNameList = this.PageNameList();
            this.webMain.Document.InvokeScript("SetClientAllPage", new Object[] { pageNameList });
            this.panel_display.Visible = false;

            this.CheckErrorPageString();
        }
        #endregion

        #region SESE - 加密
        private string SESE(string nInput)
        {
            // Encrypts the UTF-8 text with PublicFunction.m_Key. GetUrl and wingetoption both go
            // through here; wingetsecurity calls the same encryptor directly.
            return Shove._Security.Encrypt.EncryptSES(nInput, PublicFunction.m_Key, "utf-8");
        }
        #endregion

        #region 按钮交互

        #region btn_cancel_Click - 取消
        private void btn_cancel_Click(object sender, EventArgs e)
        {
            // On a modal form, setting DialogResult closes it; the close panel and the hidden
            // cancel button both report Cancel.
            DialogResult = DialogResult.Cancel;
        }
        #endregion     

        #region panel_close_Click - 关闭
        private void panel_close_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }
        #endregion

        #region panel1_MouseMove - 鼠标移动
        private void panel1_MouseMove(object sender, MouseEventArgs e)
        {
            // Only while the left button is held over the title strip are the form handle and "M"
            // passed to WinAPI.senderAPI.
            if (e.Button == MouseButtons.Left)
            {
                WinAPI.senderAPI(this.Handle, "M");
            }
        }
        #endregion
        #endregion

        #region BlockBigSmallImage - 版块大小图片序号
        public string BlockBigSmallImage
        {
            get { return _BlockBigSmallImage; }
            set { _BlockBigSmallImage = value; }
        }
        #endregion

        #region LoadImageLocalPath() - 加载本地图片路径
        public void LoadImageLocalPath()
        {
            string bannerImagePath = "";
            // Called from page script. If the dialog is cancelled, BlockBigSmallImage keeps its
            // previous value; only a chosen file replaces it. The filter offers one entry per
            // extension.
            OpenFileDialog imageDialog = new OpenFileDialog();
            imageDialog.Filter = "支持格式 (*.jpg)|*.jpg| (*.png)|*.png| (*.gif)|*.gif";
            if (imageDialog.ShowDialog() == DialogResult.OK)
            {
                bannerImagePath = imageDialog.FileName;
            }
            if (!string.IsNullOrEmpty(bannerImagePath))
            {
                this._BlockBigSmallImage = bannerImagePath;
            }
        }
        #endregion

        #region 资源录入(WinXX_XX)

        #region wingetoption() - 获取站点版本
        public string wingetoption()
        {
            // Returns the ToString text of the site-version dictionary, encrypted the same way as
            // the URL token.
            return SESE(AppConfig.Dict_Sites_Version.ToString());
        }
        #endregion

        #region winuploadc() - 校验传输专用的资源录入及图片传输
        public string winuploadc(string paralist,string iseditimage)
        {
            string returnResult = "true";
            string errormsg = "";
            // Tasks in paralist are split on '^'. Each task is '|'-separated: service id, area id,
            // resource name, and at least one more field. Blank tasks are skipped.
            List<string> listinfo = DataItems.StringToList(paralist, '^');
            if (listinfo != null && listinfo.Count > 0)
            {
                foreach (string item in listinfo)
                {
                    if (!string.IsNullOrEmpty(item) && !string.IsNullOrEmpty(item.Trim()))
                    {
                        // Outer '|' characters are trimmed so the first field is the service id.
                        // wintransfer's outcome reaches the caller only through errormsg.
                        returnResult = this.wincommit(item.Trim('|'), ref errormsg);
                        if (!string.IsNullOrEmpty(iseditimage) && iseditimage.Trim() == "1")
                        {
                            this.wintransfer(item.Trim('|'), ref errormsg);
                        }

                        if (returnResult != "true")
                        {
                            returnResult = "false";
                        }
                    }
                }
                // Skin and project archives are sent only when image editing was requested and the
                // result is still "true".
                if (returnResult == "true" && !string.IsNullOrEmpty(iseditimage) && iseditimage.Trim() == "1")
                {
                    returnResult = this.UpDateSkin(returnResult);
                    // UpDateProject runs only after a good skin upload, and its "" (nothing to
                    // send) keeps that outcome.
                    if (returnResult == "true")
                    {
                        string projectResult = this.UpDateProject(returnResult);
                        if (!string.IsNullOrEmpty(projectResult))
                            returnResult = projectResult;
                    }
                }
            }
            else
            {
                errormsg = "无任务！";
            }


            // With errormsg still empty the caller gets the completion text, or "传输失败" or the
            // upload's message when returnResult is not "true". Otherwise it gets the text the
            // uploads left in errormsg, or "无任务！" when paralist holds no task.
            if (string.IsNullOrEmpty(errormsg) && string.IsNullOrEmpty(errormsg.Trim()))
            {
                if (returnResult == "true")
                {
                    return "传输完成";
                }
                else
                {
                    return (string.IsNullOrEmpty(returnResult) || returnResult == "false") ? "传输失败" : returnResult;
                }
            }
            else
            {
                return errormsg;
            }
        }
        #endregion

        #region UpDateSkin() - 更新皮肤设置
        /// <summary>
        /// 更新皮肤设置
        /// </summary>
        /// <returns></returns>
        private string UpDateSkin(string nR)
        {
            string skinName = "创意";
            string result = nR;
            string errorMsg = "";
            // PathCombine strips the leading backslash, so "\Images\..." stays under the site
            // folder instead of replacing it.
            string fileName = PathCombine(this.mSiteDirectory, "\\Images\\SitePageListView\\" + skinName);
            if (mOsView == OsEnum.MOBILE)
            {
                fileName = PathCombine(this.mSiteDirectory, "\\m\\Images\\SitePageListView\\" + skinName);
            }

            // Compresses at level 6 and swallows failures. Only the zip that exists afterwards
            // matters, so an archive left from an earlier run is still sent when the folder is
            // gone or compression fails.
            if (IO.Directory.Exists(fileName))
            {
                try
                {
                    Shove._IO.File.CompressDirectory.Compress(fileName, (fileName + ".zip"), 6, false);
                }
                catch { }
            }
            fileName += ".zip";
            // Having no archive at all counts as success, so the skin upload is optional.
            if (!IO.File.Exists(fileName))
            {
                return "true";
            }

            // The archive goes to the transfer address with service id -1 and the OS view value as
            // the area id; IsError and errorMsg carry the outcome.
            UpLoadView upLoadView = new UpLoadView(fileName,
                -1,
                (int)mOsView,
                mSiteId,
                ref errorMsg,
                AppConfig.SDUrlTransferFileAddr);
            if (upLoadView.IsError)
            {
                result = errorMsg;
            }
            else
            {
                result = "true";
            }
            return result;
        }
        #endregion

        #region UpDateProject - 更新最新的方案文件
        /// <summary>
        /// 更新最新的方案文件
        /// </summary>
        /// <param name="nR"></param>
        /// <returns></returns>
        private string UpDateProject(string nR)
        {
            string result = nR;
            string errorMsg = "";
            // Looks in the ProjectZip folder for the current view. A missing folder, or one with
            // no .zip file, returns "", which leaves winuploadc's "true" in place. Only the first
            // name GetFiles returns is uploaded.
            string fileName = PathCombine(this.mSiteDirectory, "\\Images\\SitePageListView\\提案\\ProjectZip");
            if (mOsView == OsEnum.MOBILE)
            {
                fileName = PathCombine(this.mSiteDirectory, "\\m\\Images\\SitePageListView\\提案\\ProjectZip");
            }
            if (!IO.Directory.Exists(fileName))
            {
                return "";
            }
            string[] files = IO.Directory.GetFiles(fileName, "*.zip", IO.SearchOption.TopDirectoryOnly);
            if (files == null || files.Length <= 0)
            {
                return "";
            }
            fileName = files[0];
            // Covers the file disappearing between listing and upload.
            if (!IO.File.Exists(fileName))
            {
                return "true";
            }

            UpLoadView upLoadView = new UpLoadView(fileName,
                -1,
                (int)mOsView,
                mSiteId,
                ref errorMsg,
                AppConfig.SDUrlTransferFileAddr);
            if (upLoadView.IsError)
            {
                result = errorMsg;
            }
            else
            {
                result = "true";
            }
            return result;
        }
        #endregion

        #region 获得页面区域字符串
        /// <summary>
        /// Maps PC ids (1–6, 31, 32, their thousand multiples, 100001 and 100001000) and mobile ids
        /// 1001–1008 to area codes used as folder and zip names. Example: 3, 31, 1003 and 32000 all
        /// give "ea_ba". An unknown id such as 7 gives "error", which callers then use as the file
        /// name.
        /// </summary>
        public string GetPageAreaString(long area_id)
        {
            string area = "";
            if (area_id == 1 || area_id == 1000 || area_id == 1001)
            {
                area = "ea_h";
            }
            else if (area_id == 2 || area_id == 2000 || area_id == 1002)
            {
                area = "ea_n";
            }
            else if (area_id == 3 || area_id == 31 || area_id == 32 || area_id == 31000 || area_id == 32000 || area_id == 1003)
            {
                area = "ea_ba";
            }
            else if (area_id == 4 || area_id == 4000 || area_id == 1005)
            {
                area = "ea_b";
            }
            else if (area_id == 5 || area_id == 5000 || area_id == 1006)
            {
                area = "ea_bg";
            }
            else if (area_id == 6 || area_id == 6000)
            {
                area = "ea_m";
            }
            else if (area_id == 100001 || area_id == 100001000 || area_id == 1004)
            {
                area = "ea_c";
            }
            else if (area_id == 1007)
            {
                area = "ea_mu";
            }
            //右浮动条
            else if (area_id == 1008)
            {
                area = "ea_sh";
            }
            else
            {
                return "error";
            }
            return area;
        }
        #endregion

        #region 保存任务
        public string wincommit(string para, ref string errorMsg)
        {
            string return_string = "false";
            // Each call handles one task. Fewer than four '|' fields return "false" without
            // touching errorMsg, and non-numeric ids become -1.
            List<string> list = DataItems.StringToList(para, '|');

            if (list != null && list.Count > 3)
            {
                long service_id = _Convert.StrToLong(list[0], -1);
                long area_id = _Convert.StrToLong(list[1], -1);
                string area = GetPageAreaString(area_id);
                // Any mobile id from 1001 to 1008 forces the static mOsView to MOBILE. This upload
                // and later ones in the batch then use the "m\" paths; nothing here sets it back
                // to PC.
                if (area_id >= 1001 && area_id <= 1008)
                {
                    mOsView = OsEnum.MOBILE;
                }
                string name = list[2];
                // Example: name "top" with area 1 gives Resources\top\ea_h.zip under the site
                // folder; the mobile view uses m\Resources\top\... instead.
                string fileName = ResourceView.PathCombine(this.mSiteDirectory, "Resources\\" + name + "\\" + area + ".zip");
                if (mOsView == OsEnum.MOBILE)
                {
                    fileName = ResourceView.PathCombine(this.mSiteDirectory, "m\\Resources\\" + name + "\\" + area + ".zip");
                }
                // A name holding ".." or a rooted path could point outside the site folder; such
                // tasks return "false" before any upload.
                if (!IsUnderDirectory(this.mSiteDirectory, fileName))
                {
                    return return_string;
                }
                // Resource archives go to the upload address, not to the transfer address used for
                // images, skins and projects.
                UpLoadView upLoadView = new UpLoadView(
                    fileName,
                    service_id,
                    area_id,
                    mSiteId,
                    ref errorMsg,
                    AppConfig.SDUrlUpLoadFileAddr);

                if (upLoadView.IsError)
                {
                    return_string = errorMsg;
                }
                else
                {
                    return_string = "true";
                }
            }
            return return_string;
        }
        #endregion

        #region 传输文件
        public string wintransfer(string para, ref string errorMsg)
        {
            string return_string = "false";
            // Uses the same task format and checks as wincommit, but zips the folder
            // Images\SitePageListView\name\area and sends it to the transfer address. It does not
            // change mOsView; it follows whatever value wincommit left.
            List<string> list = DataItems.StringToList(para, '|');

            if (list != null && list.Count > 3)
            {
                long service_id = _Convert.StrToLong(list[0], -1);
                long area_id = _Convert.StrToLong(list[1], -1);
                string area = GetPageAreaString(area_id);
                string name = list[2];

                string fileName = PathCombine(this.mSiteDirectory, "\\Images\\SitePageListView\\" + name + "\\" + area);
                if (mOsView == OsEnum.MOBILE)
                {
                    fileName = PathCombine(this.mSiteDirectory, "\\m\\Images\\SitePageListView\\" + name + "\\" + area);
                }
                if (!IsUnderDirectory(this.mSiteDirectory, fileName))
                {
                    return return_string;
                }
                if (IO.Directory.Exists(fileName))
                {
                    try
                    {
                        // Compression failures are swallowed; whether the archive exists
                        // afterwards decides if anything is uploaded. With neither folder nor
                        // archive, the task returns "true".
                        Shove._IO.File.CompressDirectory.Compress(fileName, (fileName + ".zip"), 6, false);
                    }
                    catch { }
                }
                fileName += ".zip";
                if (!IO.File.Exists(fileName))
                {
                    return_string = "true";
                    return return_string;
                }

                UpLoadView upLoadView = new UpLoadView(
                    fileName,
                    service_id,
                    area_id,
                    mSiteId,
                    ref errorMsg,
                    AppConfig.SDUrlTransferFileAddr);

                if (upLoadView.IsError)
                {
                    return_string = errorMsg;
                }
                else
                {
                    return_string = "true";
                }
            }
            return return_string;
        }
        #endregion

        private static bool IsUnderDirectory(string nBaseDirectory, string nPath)
        {
            try
            {
                // Both paths are resolved to full form so ".." segments collapse before comparing.
                // A trailing '\' on the base stops "C:\site2\x" from passing as inside "C:\site".
                // The comparison ignores case, and any exception from bad path text returns false.
                string basePath = IO.Path.GetFullPath(PathCombine(nBaseDirectory, ""));
                if (!basePath.EndsWith("\\"))
                {
                    basePath += "\\";
                }
                string fullPath = IO.Path.GetFullPath(nPath);
                return fullPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase);
            }
            catch (Exception)
            {
                return false;
            }
        }
        #endregion 资源录入(WinXX_XX)

        #region winsitename() - 获取站点名称
        /// <summary>
        /// 获取站点名称
        /// </summary>
        /// <returns></returns>
        public string winsitename()
        {
            return mSiteName;
        }
        #endregion

        #region winsavedefault() - 更新站点保存BanNer文件
        /// <summary>
        /// 更新站点保存BanNer文件
        /// </summary>
        /// <param name="nIsSaveDefault"></param>
        public void winsavedefault(string nIsSaveDefault)
        {
            // Blank input leaves the flag unchanged; "1" turns it on, and any other text turns it
            // off.
            if (string.IsNullOrEmpty(nIsSaveDefault) || string.IsNullOrEmpty(nIsSaveDefault.Trim()))
            {
                return;
            }
            SourceDesignXml.IsSaveDefault = (nIsSaveDefault.Trim() == "1" ? true : false);
        }
        #endregion

        #region wingetsecurity() - 获取两个特殊页面安全校验值
        /// <summary>
        ///获取两个特殊页面安全校验值
        /// </summary>
        /// <returns></returns>
        public string wingetsecurity()
        {
            long tempid = AppConfig.App_Login_Count_Client + 1;
            // The fields are joined with no separator. Example: user 12, site 34 and a login count
            // of 4 (plus one gives 5) produce "12345" before encryption.
            string tString = string.Format("{0}{1}{2}", mUserId, mSiteId, tempid);

            string vString = Shove._Security.Encrypt.EncryptSES(tString, PublicFunction.m_Key, "utf-8");

            return vString;
        }

        #endregion
        public string mErrorPageString
        {
            get { return _mErrorPageString; }
            set { _mErrorPageString = value; }
        }

        public string MobileErrorPageString
        {
            get { return _MobileErrorPageString; }
            set { _MobileErrorPageString = value; }
        }
        #region CheckErrorPageString() - 检查"页面未生成数量"是否需要让浏览器反解
        /// <summary>
        /// 检查"页面未生成数量"是否需要让浏览器反解
        /// </summary>
        public void CheckErrorPageString()
        {
            // Picks the mobile or PC text by the current view, and calls the script function
            // wincheckErrorLabel only when that text is not blank.
            if (mOsView == OsEnum.MOBILE)
            {
                if (!string.IsNullOrEmpty(MobileErrorPageString) && !string.IsNullOrEmpty(MobileErrorPageString.Trim()))
                {
                    this.webMain.Document.InvokeScript("wincheckErrorLabel", new Object[] { this.MobileErrorPageString });
                }
            }
            else
            {
                if (!string.IsNullOrEmpty(mErrorPageString) && !string.IsNullOrEmpty(mErrorPageString.Trim()))
                {
                    this.webMain.Document.InvokeScript("wincheckErrorLabel", new Object[] { this.mErrorPageString });
                }
            }
        }
        #endregion
        #region 获取资源封包相关文件

        #region Area - 当前资源编辑位置-H/N/BA/BG/B/C/M/SS（SiteSkin）
        /// <summary>
        /// 当前资源编辑位置
        /// </summary>
        public string Area
        {
            get { return _Area; }
            private set { _Area = value; }
        }
        #endregion

        #region PageName - 当前资源编辑页面名称
        /// <summary>
        /// 当前资源编辑页面名称
        /// </summary>
        public string PageName
        {
            get { return _PageName; }
            private set { _PageName = value; }
        }
        #endregion

        #region PathCombine() - 获取符合路径规则的路径
        /// <summary>
        /// 获取符合路径规则的路径
        /// </summary>
        /// <param name="str1"></param>
        /// <param name="str2"></param>
        /// <returns></returns>
        public static string PathCombine(string str1, string str2)
        {
            string combinePath = "";
            try
            {
                // Example: ("D:\site\", "/m/Images") gives "D:\site\m\Images". Leading separators
                // are removed from str2 because Path.Combine returns its second argument unchanged
                // when that argument is rooted.
                str1 = str1.TrimEnd('\\').TrimEnd('/');
                str1 = string.Format("{0}\\", str1);
                str2 = str2.TrimStart('\\').TrimStart('/');
                combinePath = IO.Path.Combine(str1, str2);
                // Together with the replace below, this turns every separator in the result into a
                // backslash.
                combinePath = combinePath.Replace("\\", "/");
                if (!string.IsNullOrEmpty(combinePath))
                {
                    combinePath = combinePath.Replace("/", "\\");
                }
                return combinePath;
            }
            catch
            {
                try
                {
                    // Reached when the first attempt throws, for example on a null argument. If
                    // this plain Path.Combine throws as well, the method returns "".
                    combinePath = IO.Path.Combine(str1, str2.TrimStart('\\').TrimStart('/'));
                }
                catch (Exception)
                {
                }
            }
            if (!string.IsNullOrEmpty(combinePath))
            {
                combinePath = combinePath.Replace("/", "\\");
            }
            return combinePath;
        }
        #endregion


        /// <summary>
        /// Values 1–6, 31 and 100001 match ids that GetPageAreaString maps. Mobiles (100) has no
        /// mapping there, so it yields "error".
        /// </summary>
        public enum ePageArea
        {
            // 页头
            Heads = 1,
            // 导航
            Navigates = 2,
            // Banner
            Banners = 3,
            // banner特殊格式处理
            Banners_JS = 31,
            // 页脚
            Bottoms = 4,
            // 背景
            Backgrounds = 5,
            // 营销活动
            Marketings = 6,
            // 手机端
            Mobiles = 100,
            // 区域内容
            Contents = 100001

        }
        #endregion

        #region 窗体设计
        protected override void Dispose(bool disposing)
        {
            // Components are released only on explicit disposal; the base call then releases the
            // form and its controls.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// panel_display is added to the form's controls before panel2, which puts it in front, so
        /// the loading message covers the browser until a document completes. Both tab pages have
        /// zero height and serve only as tab headers; the browser lives in panel2.
        /// </summary>
        private void InitializeComponent()
        {
            this.webMain = new WebBrowser();
            this.panel_display = new Panel();
            this.label1 = new Label();
            this.btn_cancel = new Button();
            this.panel_close = new Panel();
            this.panel1 = new Panel();
            this.tbSelected = new TabControl();
            this.tabPage1 = new TabPage();
            this.tabPage2 = new TabPage();
            this.panel_title = new Panel();
            this.panel2 = new Panel();
            this.panel_display.SuspendLayout();
            this.panel1.SuspendLayout();
            this.tbSelected.SuspendLayout();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // webMain
            // 
            this.webMain.Dock = DockStyle.Fill;
            this.webMain.Location = new Point(5, 5);
            this.webMain.MinimumSize = new Size(20, 20);
            this.webMain.Name = "webMain";
            this.webMain.Size = new Size(960, 796);
            this.webMain.TabIndex = 0;
            // 
            // panel_display
            // 
            this.panel_display.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.panel_display.BackColor = SystemColors.Window;
            this.panel_display.Controls.Add(this.label1);
            this.panel_display.Controls.Add(this.btn_cancel);
            this.panel_display.Location = new Point(169, 318);
            this.panel_display.Name = "panel_display";
            this.panel_display.Size = new Size(632, 200);
            this.panel_display.TabIndex = 4;
            // 
            // label1
            // 
            this.label1.Font = new Font("楷体", 15F, FontStyle.Italic, GraphicsUnit.Point, ((byte)(134)));
            this.label1.Image = SolteVex.Properties.Resources.xubox_loading0;
            this.label1.ImageAlign = ContentAlignment.BottomCenter;
            this.label1.Location = new Point(179, 73);
            this.label1.Name = "label1";
            this.label1.Size = new Size(274, 55);
            this.label1.TabIndex = 1;
            this.label1.Text = "正在进行安全验证，请等待！";
            // 
            // btn_cancel
            // 
            this.btn_cancel.FlatStyle = FlatStyle.Flat;
            this.btn_cancel.Location = new Point(241, 126);
            this.btn_cancel.Name = "btn_cancel";
            this.btn_cancel.Size = new Size(108, 24);
            this.btn_cancel.TabIndex = 2;
            this.btn_cancel.Text = "取消加载";
            this.btn_cancel.UseVisualStyleBackColor = true;
            this.btn_cancel.Visible = false;
            this.btn_cancel.Click += new EventHandler(this.btn_cancel_Click);
            // 
            // panel_close
            // 
            this.panel_close.BackgroundImage = SolteVex.Properties.Resources.sd_upload_close;
            this.panel_close.BackgroundImageLayout = ImageLayout.Center;
            this.panel_close.Cursor = Cursors.Hand;
            this.panel_close.Dock = DockStyle.Right;
            this.panel_close.Location = new Point(935, 0);
            this.panel_close.Name = "panel_close";
            this.panel_close.Size = new Size(35, 30);
            this.panel_close.TabIndex = 5;
            this.panel_close.Click += new EventHandler(this.panel_close_Click);
            // 
            // panel1
            // 
            this.panel1.BackgroundImage = SolteVex.Properties.Resources.sd_upload_empty;
            this.panel1.Controls.Add(this.tbSelected);
            this.panel1.Controls.Add(this.panel_title);
            this.panel1.Controls.Add(this.panel_close);
            this.panel1.Dock = DockStyle.Top;
            this.panel1.Location = new Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(970, 30);
            this.panel1.TabIndex = 6;
            this.panel1.MouseMove += new MouseEventHandler(this.panel1_MouseMove);
            // 
            // tbSelected
            // 
            this.tbSelected.Appearance = TabAppearance.FlatButtons;
            this.tbSelected.Controls.Add(this.tabPage1);
            this.tbSelected.Controls.Add(this.tabPage2);
            this.tbSelected.Location = new Point(107, 4);
            this.tbSelected.Multiline = true;
            this.tbSelected.Name = "tbSelected";
            this.tbSelected.SelectedIndex = 0;
            this.tbSelected.Size = new Size(209, 20);
            this.tbSelected.SizeMode = TabSizeMode.Fixed;
            this.tbSelected.TabIndex = 7;
            // 
            // tabPage1
            // 
            this.tabPage1.BackColor = Color.FromArgb(229, 229, 229);
            this.tabPage1.Location = new Point(4, 25);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new Padding(3);
            this.tabPage1.Size = new Size(201, 0);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "PC";
            // 
            // tabPage2
            // 
            this.tabPage2.BackColor = Color.FromArgb(229, 229, 229);
            this.tabPage2.Location = new Point(4, 25);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new Padding(3);
            this.tabPage2.Size = new Size(201, 0);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "手机";
            // 
            // panel_title
            // 
            this.panel_title.BackgroundImage = SolteVex.Properties.Resources.sd_upload_title;
            this.panel_title.Dock = DockStyle.Left;
            this.panel_title.Location = new Point(0, 0);
            this.panel_title.Name = "panel_title";
            this.panel_title.Size = new Size(86, 30);
            this.panel_title.TabIndex = 6;
            // 
            // panel2
            // 
            this.panel2.BackColor = Color.FromArgb(229, 229, 229);
            this.panel2.Controls.Add(this.webMain);
            this.panel2.Dock = DockStyle.Fill;
            this.panel2.Location = new Point(0, 30);
            this.panel2.Name = "panel2";
            this.panel2.Padding = new Padding(5);
            this.panel2.Size = new Size(970, 806);
            this.panel2.TabIndex = 0;
            // 
            // ResourceView
            // 
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(970, 836);
            this.Controls.Add(this.panel_display);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel1);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = "ResourceView";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "ResourceView";
            this.panel_display.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.tbSelected.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
