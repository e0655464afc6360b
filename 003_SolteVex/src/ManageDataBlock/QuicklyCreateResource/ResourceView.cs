/*
 * Shows a web page in a borderless form and exposes the form to that page's script through
 * ObjectForScripting, so the page can call the public methods here. The constructor and the tab
 * handler set the shared static mOsView, rebuild the page list and navigate to an encrypted URL.
 * When a document finishes loading, the page list and error-page text are pushed into the page.
 * Upload requests from the page arrive as '^'-separated entries in winuploadc. Each entry is
 * parsed by wincommit and wintransfer, which map area ids to folder names, keep paths inside the
 * site directory and hand zip files to UpLoadView. After a successful batch with image editing,
 * the skin and project archives are also sent.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using Microsoft.Win32;
using Shove;
using TelviRen;
using SolteVex.BuildData.AppCode;
using SolteVex.Properties;


namespace SolteVex.ManageDataBlock.QuicklyCreateResource
{
    [System.Runtime.InteropServices.ComVisibleAttribute(true)]
    public partial class ResourceView : Form
    {
        /// <summary>
        /// Static, so every instance shares it. It is reset to PC in the constructor, switched by
        /// the tab handler, and read by the upload methods to choose between the site folder and
        /// its m subfolder.
        /// </summary>
        static public SolteVex.BuildData.AppCode.SourceDesignXml.OsEnum  mOsView = SolteVex.BuildData.AppCode.SourceDesignXml.OsEnum.PC;
        public long mSiteId = -1;  //用户自己获得相应站点key值,否则为-1
        public long mUserId = -1;
        public string mSiteName = "";//用户自己获得相应站点名,否则为""
        /// <summary>
        /// Directory part of the site path passed to the constructor. Every resource path is built
        /// under it, and IsInSiteDirectory uses it as the root.
        /// </summary>
        private string mSiteDirectory = "";
       
        string _mErrorPageString = "";
        string _MobileErrorPageString = "";
        public ResourceView(Sites nSite,long nUserId,string nSitePath,string nErrorPageString,string nMobileErrorPageString)
        {
            InitializeComponent();

            // With no site, the form closes before any handler is attached or any navigation
            // starts.
            if (nSite == null)
            {
                Close();
                return;
            }
            tbSelected.SelectedIndexChanged += new EventHandler(tbSelected_SelectedIndexChanged);
            this.Load += new EventHandler(ResourceView_Load);
            // Clears the shared save-default flag on every open; the page can set it again through
            // winsavedefault.
            SolteVex.BuildData.AppCode.SourceDesignXml.IsSaveDefault = false;
            mOsView = SolteVex.BuildData.AppCode.SourceDesignXml.OsEnum.PC;
	        mSiteName=nSite.Name;
	    	mSiteId=nSite.UnifyId;
	        mUserId=nUserId;
            _mErrorPageString = nErrorPageString;
            _MobileErrorPageString = nMobileErrorPageString;
            this.mSiteDirectory = Path.GetDirectoryName(nSitePath);
            _PageNameList=SolteVex.BuildData.AppCode.SourceDesign.GetPcPageList(mSiteDirectory, false, null);
            this.webMain.ObjectForScripting = this;
            // os=0 tells the page it is in PC mode. The tab handler sends os=1 for mobile.
            this.webMain.Navigate(GetUrl() + "&os=0");
           
        }
        private void tbSelected_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Tab 0 is PC and tab 1 is mobile. Each switch reloads the matching page list before
            // navigating, so the next DocumentCompleted pushes that list.
            TabControl tbp = sender as TabControl;
            if (tbp!=null)
            {
                int selectIndex = tbp.SelectedIndex;
	            if (selectIndex==0)
                {
                    mOsView = SolteVex.BuildData.AppCode.SourceDesignXml.OsEnum.PC;
                    _PageNameList = SolteVex.BuildData.AppCode.SourceDesign.GetPcPageList(mSiteDirectory, false, null);
                    this.webMain.ObjectForScripting = this;
            	    this.webMain.Navigate(GetUrl()+"&os=0");
                }
				else if(selectIndex==1)
                {
                    mOsView = SolteVex.BuildData.AppCode.SourceDesignXml.OsEnum.MOBILE;
                    _PageNameList = SolteVex.BuildData.AppCode.SourceDesign.GetMobilePageList(mSiteDirectory, false, null);
                    this.webMain.ObjectForScripting = this;
                    this.webMain.Navigate(GetUrl()+"&os=1");
                }	    
                
            }
        }
        private string GetUrl()
        {
            // The user id, the site id and the shared key are joined with '|', then encrypted and
            // URL-encoded. The plus sign and the space are then forced to %2b and %20, so they
            // survive being read back as a query string.
            string url = System.Web.HttpUtility.UrlEncode(SESE("EIMS|" + this.mUserId.ToString() + "|" + this.mSiteId.ToString() + "|" + PublicFunction.m_Key));
            url = url.Replace("+", "%2b").Replace(" ", "%20");
            string urlAddress = AppConfig.SDUrlUpLoadFilePageView;
            // Current ticks go into the d parameter, which makes every generated URL distinct.
            string ticks = System.DateTime.Now.Ticks.ToString();
            string page = string.Format("{0}?sid={1}&uid={2}&key={3}&d={4}", urlAddress, this.mSiteId, this.mUserId, url, ticks);
            return page;
        }
        /// <summary>
        /// Strips separators from both ends only. For example, "|a|b|" becomes "a|b", and an empty
        /// list gives "".
        /// </summary>
        public string PageNameList()
        {
            if (!String.IsNullOrEmpty(_PageNameList))
                return _PageNameList.Trim(new char[] { '|' });
            return "";
        }
        void ResourceView_Load(object sender, EventArgs e)
        {
            // The handler is attached here rather than in the constructor, so it is in place from
            // the Load event onward.
            this.webMain.DocumentCompleted += new WebBrowserDocumentCompletedEventHandler(webMain_DocumentCompleted);
        }

        void webMain_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            string pname=PageNameList();
            // Sends the page list to the page's SetClientAllPage function, then hides the loading
            // panel that covered the browser.
            this.webMain.Document.InvokeScript("SetClientAllPage", new object[] { pname });
            this.panel_display.Visible = false;
            CheckErrorPageString();
        }

        private string SESE(string nInput)
	    {
	    	return Shove._Security.Encrypt.EncryptSES(nInput, PublicFunction.m_Key, "utf-8");
	    }

        private void btn_cancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
        }

        private void panel_close_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Only a left-button drag on the top bar passes the window handle to WinAPI.senderAPI.
        /// </summary>
        private void panel1_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                WinAPI.senderAPI(this.Handle, "M");
            }
        }

        public string BlockBigSmallImage
        {
            get
            {
                return _BlockBigSmallImage;
            }
            set
            {
                _BlockBigSmallImage = value;
            }
        }
        /// <summary>
        /// Keeps the previous image path when the dialog is cancelled or returns no file name.
        /// </summary>
        public void LoadImageLocalPath()
        {
            string filepath="";
	        OpenFileDialog dialog=new OpenFileDialog( );
            dialog.Filter = "支持格式 (*.jpg;*.png;*.gif)|*.jpg;*.png;*.gif";
            if(dialog.ShowDialog()==DialogResult.OK)
            { 
               filepath = dialog.FileName;
            }
            if (!String.IsNullOrEmpty(filepath))
            {
                _BlockBigSmallImage = filepath;
            }
        }

        public string wingetoption()
        {
            return SESE(AppConfig.Dict_Sites_Version.ToString());
        }

        /// <summary>
        /// paralist holds '^'-separated entries of the form pageId|areaId|pageName|…, and each one
        /// is trimmed of outer '|' before parsing. hr is reassigned for each non-blank entry, so
        /// after the loop it reflects the last entry. Any non-empty msg, whether "无任务！" or one
        /// filled in by an upload through ref, is returned in place of the result text.
        /// </summary>
        public string winuploadc(string paralist, string iseditimage)
        {
            string hr = "true";
            string msg = "";
            List<string> ls = DataItems.StringToList(paralist, '^');
            if (ls != null && ls.Count > 0)
            {
                foreach (string s in ls)
                {
                   
                    if (string.IsNullOrEmpty(s) || string.IsNullOrEmpty(s.Trim()))
                    { continue; }
                    hr = wincommit(s.Trim(new char[] { '|' }), ref msg);
                    // When iseditimage is "1", each entry's preview images are also compressed and
                    // transferred. That step's outcome only adds to msg and does not change hr.
                    if (!String.IsNullOrEmpty(iseditimage) && iseditimage.Trim() == "1")
                    {
                        wintransfer(s.Trim(new char[] { '|' }), ref msg);
                    }

                    if (hr != "true")
                    {
                        hr = "false";
                        
                    }
                }

                // Skin and project archives are sent only when the batch ended as "true". An empty
                // result from UpDateProject means there was nothing to send, and hr is kept.
                if (hr == "true" && !string.IsNullOrEmpty(iseditimage) && iseditimage.Trim()=="1") //皮肤创意和提案
                {
                    hr = UpDateSkin(hr);
                    if (hr == "true")
                    {
                        string projectResult = UpDateProject(hr);
                        if (!string.IsNullOrEmpty(projectResult))
                            hr = projectResult;
                    }
                }
            }
            else
            {
                msg = "无任务！";
            }
            // With no message, success returns the fixed completion text. A failure returns the
            // fixed failure text when hr is empty or "false", and returns hr itself otherwise.
            if (string.IsNullOrEmpty(msg) && string.IsNullOrEmpty(msg.Trim()))
            {
                if(hr=="true")
                   return "传输完成";
                else
                    return (string.IsNullOrEmpty(hr) || hr == "false") ? "传输失败" : hr;
            }
            return msg;
        }
        /// <summary>
        /// Compresses the fixed subfolder under Images\SitePageListView, or under
        /// m\Images\SitePageListView in mobile mode, into a sibling .zip and uploads it. A missing
        /// archive counts as success. An upload error returns the message that UpLoadView wrote to
        /// msg.
        /// </summary>
        private string UpDateSkin(string nR)
        {
            string pname = "创意";
            string a = nR;
            string msg = "";
            string _ResourceDirectory = PathCombine(this.mSiteDirectory, "\\Images\\SitePageListView\\" + pname);
            if (mOsView == SolteVex.BuildData.AppCode.SourceDesignXml.OsEnum.MOBILE)
                _ResourceDirectory = PathCombine(this.mSiteDirectory, "\\m\\Images\\SitePageListView\\" + pname);
            if (Directory.Exists(_ResourceDirectory))
            {
                try
                {
                    // Compression errors are swallowed. Any .zip left from an earlier run is then
                    // still found and uploaded by the next check.
                    Shove._IO.File.CompressDirectory.Compress(_ResourceDirectory,_ResourceDirectory + ".zip", 6, false);
                }
                catch
                { 
                }
               
            }
            _ResourceDirectory = _ResourceDirectory + ".zip";
            if (File.Exists(_ResourceDirectory))
            {
                // Uses page id -1 and passes the OS mode, as an int, where wincommit passes an
                // area id.
                UpLoadView upLoadView = new UpLoadView(_ResourceDirectory,-1,(int)mOsView,this.mSiteId, ref msg,AppConfig.SDUrlTransferFileAddr);
                if (upLoadView.IsError)
                {
                    a = msg;
                }
                else
                {
                    a = "true";
                }
            }
            else
            {
                return "true";
            }
            return a;
        }
        /// <summary>
        /// Uploads the first .zip that GetFiles lists in the ProjectZip folder. Returns "" when the
        /// folder or any zip is missing, which winuploadc treats as leaving its result unchanged.
        /// </summary>
        private string UpDateProject(string nR)
        {
            string a = nR;
            string msg = "";
            string _ResourceDirectory = PathCombine(this.mSiteDirectory, "\\Images\\SitePageListView\\提案\\ProjectZip");
            if (mOsView == SolteVex.BuildData.AppCode.SourceDesignXml.OsEnum.MOBILE)
                _ResourceDirectory = PathCombine(this.mSiteDirectory, "\\m\\Images\\SitePageListView\\提案\\ProjectZip");


            if (!Directory.Exists(_ResourceDirectory))
                return "";
            string[] fs = Directory.GetFiles(_ResourceDirectory, "*.zip", SearchOption.TopDirectoryOnly);
            if (fs == null || fs.Length <= 0)
                return "";
            _ResourceDirectory = fs[0];
            if (!File.Exists(_ResourceDirectory))
            {
                return "true";
            }
            UpLoadView upLoadView = new UpLoadView(_ResourceDirectory, -1, (int)mOsView,this.mSiteId, ref msg, AppConfig.SDUrlTransferFileAddr);
            if (upLoadView.IsError)
            {
                a = msg;
            }
            else
            {
                a = "true";
            }
            return a;
        }

        /// <summary>
        /// Maps both the short and the thousand-fold form of an area id to one folder code. For
        /// example, 3, 31, 32, 31000 and 32000 all give "ea_ba". Any other id, such as 7, gives
        /// "error", which then becomes part of the file name.
        /// </summary>
        public string GetPageAreaString(long area_id)
        {
            string _page_Area;
            if (area_id == 1 || area_id == 1000)
                _page_Area = "ea_h";
            else if (area_id == 2 || area_id == 2000)
                _page_Area = "ea_n";
            else if (area_id == 3 || area_id == 31 || area_id == 32 || area_id == 31000 || area_id == 32000)
                _page_Area = "ea_ba";
            else if (area_id == 4 || area_id == 4000)
                _page_Area = "ea_b";
            else if (area_id == 5 || area_id == 5000)
                _page_Area = "ea_bg";
            else if (area_id == 6 || area_id == 6000)
                _page_Area = "ea_m";
            else if (area_id == 100001 || area_id == 100001000)
                _page_Area = "ea_c";
            else
                return "error";
           return _page_Area;
        }
        /// <summary>
        /// Needs at least four '|'-separated fields. With fewer, it returns "false" and errorMsg is
        /// left alone. For example, "12|2000|index|x" in PC mode targets Resources\index\ea_n.zip
        /// under the site directory.
        /// </summary>
        public string wincommit(string para, ref string errorMsg)
        {
            string hr = "false";
                List<string> ls = DataItems.StringToList(para, '|');
                if (ls != null && ls.Count > 3)
                {
                    long pageId = Shove._Convert.StrToLong(ls[0], -1);
                    long areaId = Shove._Convert.StrToLong(ls[1], -1);
                    string area = GetPageAreaString(areaId);
                    string pname = ls[2];
                    string ResourceDirectory =PathCombine(this.mSiteDirectory, "Resources\\" + pname + "\\" + area + ".zip");
                    if (mOsView == SolteVex.BuildData.AppCode.SourceDesignXml.OsEnum.MOBILE)
                        ResourceDirectory = PathCombine(this.mSiteDirectory, "m\\Resources\\" + pname + "\\" + area + ".zip");
                    // A page name containing ".." or a rooted path could resolve outside the site
                    // folder. Such paths are refused with "false" before any upload.
                    if (!IsInSiteDirectory(ResourceDirectory))
                    {
                        return hr;
                    }
                    // The raw areaId is sent, not the folder code, and it goes to the upload
                    // address rather than the transfer address.
                    UpLoadView upLoadView = new UpLoadView(ResourceDirectory, pageId, areaId,this.mSiteId,ref errorMsg, AppConfig.SDUrlUpLoadFileAddr);
                    if (upLoadView.IsError)
                    {
                        hr = errorMsg;
                    }
                    else
                    {
                        hr = "true";
                    }

                }
            return hr;
        }
        /// <summary>
        /// Parses the same fields as wincommit. It then compresses
        /// Images\SitePageListView\pageName\areaCode, or the m\ variant, into a .zip and sends it
        /// to the transfer address. No folder and no archive counts as success.
        /// </summary>
        public string wintransfer(string para, ref string errorMsg)
        {
            string hr = "false";
                List<string> ls = DataItems.StringToList(para, '|');
                if (ls != null && ls.Count > 3)
                {
                    long pageId = Shove._Convert.StrToLong(ls[0], -1);
                    long areaId = Shove._Convert.StrToLong(ls[1], -1);
                    string area = GetPageAreaString(areaId);
                    string pname = ls[2];
                    string _ResourceDirectory = PathCombine(this.mSiteDirectory, "\\Images\\SitePageListView\\" + pname + "\\" + area);
                    if (mOsView == SolteVex.BuildData.AppCode.SourceDesignXml.OsEnum.MOBILE)
                        _ResourceDirectory = PathCombine(this.mSiteDirectory, "\\m\\Images\\SitePageListView\\" + pname + "\\" + area);
                    if (!IsInSiteDirectory(_ResourceDirectory))
                    {
                        return hr;
                    }
                
                    if (Directory.Exists(_ResourceDirectory))
                    {
                        try
                        {
                            Shove._IO.File.CompressDirectory.Compress(_ResourceDirectory,_ResourceDirectory + ".zip", 6, false);
                        }
                        catch 
                        {
                        }
                       
                    }
                    _ResourceDirectory = _ResourceDirectory + ".zip";
                    if (!File.Exists(_ResourceDirectory))
                    {
                       hr = "true";
                       return hr;
                    }
                    UpLoadView upLoadView = new UpLoadView(_ResourceDirectory, pageId, areaId, this.mSiteId, ref errorMsg, AppConfig.SDUrlTransferFileAddr);
                    if (upLoadView.IsError)
                    {
                        hr = errorMsg;
                    }
                    else
                    {
                        hr = "true";
                    }

                }
          
            return hr;   
        }
        public string winsitename()
        {
            return this.mSiteName;
        }

        /// <summary>
        /// Both paths are resolved in full before comparing. The trailing separator on the root
        /// keeps a sibling such as "SiteX" from passing as inside "Site". Any resolution error
        /// counts as outside.
        /// </summary>
        private bool IsInSiteDirectory(string nPath)
        {
            try
            {
                string root = Path.GetFullPath(PathCombine(this.mSiteDirectory, ""));
                if (!root.EndsWith("\\"))
                    root = root + "\\";
                string full = Path.GetFullPath(nPath);
                return full.StartsWith(root, StringComparison.OrdinalIgnoreCase);
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// "1" sets the shared flag and any other non-blank text clears it. Blank input leaves it
        /// unchanged.
        /// </summary>
        public void winsavedefault(string nIsSaveDefault)
        {
            if (string.IsNullOrEmpty(nIsSaveDefault) || string.IsNullOrEmpty(nIsSaveDefault.Trim()))
                return;
            SolteVex.BuildData.AppCode.SourceDesignXml.IsSaveDefault = nIsSaveDefault.Trim() == "1" ? true : false;
        }

        /// <summary>
        /// The three numbers are joined with no separator before encryption. For example, user 5,
        /// site 12 and a login count of 3 give "5124".
        /// </summary>
        public string wingetsecurity()
        {
            long count = AppConfig.App_Login_Count_Client + 1;
            string data = string.Format("{0}{1}{2}", this.mUserId, this.mSiteId, count);
            string security = Shove._Security.Encrypt.EncryptSES(data, PublicFunction.m_Key, "utf-8");
            return security;
        }


        public string mErrorPageString
        {
            get
            {
                return _mErrorPageString;
            }
            set
            {
                _mErrorPageString = value;
            }
        }
        public string MobileErrorPageString
        {
            get
            {
                return _MobileErrorPageString;
            }
            set
            {
                _MobileErrorPageString = value;
            }
        }
        /// <summary>
        /// Sends only the error-page text for the current mode, and only when that text is not
        /// blank.
        /// </summary>
        public void CheckErrorPageString()
        {
            if (mOsView == SolteVex.BuildData.AppCode.SourceDesignXml.OsEnum.MOBILE)
            {
                if (!string.IsNullOrEmpty(MobileErrorPageString) && !string.IsNullOrEmpty(MobileErrorPageString.Trim()))
                    this.webMain.Document.InvokeScript("wincheckErrorLabel", new object[] { MobileErrorPageString });
            }
            else
            {
                if (!string.IsNullOrEmpty(mErrorPageString) && !string.IsNullOrEmpty(mErrorPageString.Trim()))
                    this.webMain.Document.InvokeScript("wincheckErrorLabel", new object[] { mErrorPageString });
            }
        }

        string _Area;


        public string Area
        {
            get { return _Area; }
            private set { _Area = value; }
        }
        string _PageName;
        string _PageNameList;
        string _BlockBigSmallImage;
        public string PageName
        {
            get { return _PageName; }
            private set { _PageName = value; }
        }
        /// <summary>
        /// Leading separators are removed from path2 because Path.Combine would otherwise return a
        /// rooted second path on its own. For example, ("C:\site\", "\Images\x") gives
        /// "C:\site\Images\x". The two Replace calls turn every '/' into '\'. A null argument ends
        /// in the catch blocks and yields "".
        /// </summary>
        public static string PathCombine(string path1,string path2)
        {

            string s = "";
            try
            {
                path1 = path1.TrimEnd(new char[] { '\\' }).TrimEnd(new char[] { '/' });
                path1 = string.Format("{0}\\", path1);
                path2 = path2.TrimStart(new char[] { '\\' }).TrimStart(new char[] { '/' });
                s = System.IO.Path.Combine(path1, path2);
                s = s.Replace("\\", "/");
                if (!string.IsNullOrEmpty(s))
                    s = s.Replace("/", "\\");
                return s;
            }
            catch 
            {
                try
                {
                    s = System.IO.Path.Combine(path1, path2.TrimStart(new char[] { '\\' }).TrimStart(new char[] { '/' }));
                }
                catch 
                {
                }
                
            }
            if (!string.IsNullOrEmpty(s))
                s = s.Replace("/", "\\");
            return s;
        }
        /// <summary>
        /// Its member names serve as folder names in GetResourceFolderName.
        /// </summary>
        public enum ePageArea
        {
            Heads = 1,
            Navigates = 2,
            Banners = 3,
            Banners_JS=31,
            Bottoms = 4,
            Backgrounds = 5,
            Mobiles = 100,
            Marketings = 6,
            Contents = 100001
        };

        /// <summary>
        /// Records pn and area in PageName and Area, then builds the path under a fixed base
        /// folder. For example, area "ea_h" yields …\Resources\pn\ea_h\bes\Heads\ea_h.
        /// </summary>
        private string RootDirectory(String pn, string area)
        {
            PageName = pn;
            Area = area;

            string RootDirectory = PathCombine("D:\\任务清单\\源设计器\\拆包\\上传行业\\h_红色富有亲和力\\", @"Resources\" + PageName);
            RootDirectory = PathCombine(RootDirectory, Area + "/bes" + "/" + GetResourceFolderName(Area) + "/" + Area.ToString());
            return RootDirectory;
        }

        /// <summary>
        /// Turns a folder code back into an ePageArea name. For example, "ea_n" gives "Navigates",
        /// and an unknown code gives "".
        /// </summary>
        private static string GetResourceFolderName(string para)
        {
            switch (para)
            {
                case "ea_h":
                    return ePageArea.Heads.ToString();
                case "ea_n":
                    return ePageArea.Navigates.ToString();
                case "ea_ba":
                    return ePageArea.Banners.ToString();
                case "ea_b":
                    return ePageArea.Bottoms.ToString();
                case "ea_c":
                    return ePageArea.Contents.ToString();
                case "ea_m":
                    return ePageArea.Marketings.ToString();
                case "ea_bg":
                    return ePageArea.Backgrounds.ToString();
                default:
                    return "";
            }
        }
    }
}
