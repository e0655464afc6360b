/*
 * Hosts a borderless form whose embedded browser loads a block-picking web page and exposes this
 * form to that page's script through ObjectForScripting. When the top-level document finishes
 * loading, the form calls the page's load_client_block_data function. The page then calls public
 * methods such as getContext, getContextList, DeletePage or EditArea, and these forward to the
 * owning FrmDesigner, usually between CurrentPageSaveDefault and CurrentPageOpenDefault. Edit
 * flags and the PC/mobile view are kept in static state on SourceDesignXml, and the view is reset
 * to PC when the form closes.
 */
using System;
using System.ComponentModel;
using System.Text;
using System.Windows.Forms;
using System.Runtime.InteropServices;

using mshtml;
using Shove;

namespace SolteVex
{
    [ComVisible(true)]
    public partial class BuildBlock : Form
    {
        /// <summary>
        /// Owning designer form, set by the constructor; every page-editing callback dereferences
        /// it, so it must be non-null before the page script calls back.
        /// </summary>
        public FrmDesigner mF = null;
        /// <summary>
        /// Sent as the p query parameter; kept only when the constructor receives null or empty.
        /// </summary>
        private string mPageName = "index.aspx";
        /// <summary>
        /// Its integer value is sent as the os query parameter by GetUrl.
        /// </summary>
        private BuildData.AppCode.SourceDesignXml.OsEnum mOsView = BuildData.AppCode.SourceDesignXml.OsEnum.PC;
        //创建新建站点用到的变量
        string xPath = "D:\\任务清单\\源设计器\\源\\xn_c_index_46_wrap\\code.txt";
        /// <summary>
        /// Only null-checked and closed in close_create.
        /// </summary>
        BuildData.Windows.BuildCreate bc = null;

        public BuildBlock(FrmDesigner frm,string nPageName)
        {
            InitializeComponent();
            // Reads the PC/mobile choice once and publishes it to the static OsView, which
            // BuildBlock_FormClosed later puts back to PC.
            mOsView = BuildData.AppCode.SourceDesignXml.GetIsPcOrMobile();
            BuildData.AppCode.SourceDesignXml.OsView = mOsView;
            this.FormClosed += new FormClosedEventHandler(BuildBlock_FormClosed);
            this.btn_cancel.Visible = false;
          
            this.mF = frm;

            if (!string.IsNullOrEmpty(nPageName))
                mPageName = nPageName;
            // Set before Navigate so the first page load can already reach this form's public
            // methods; ComVisible(true) on the class makes them callable from script.
            this.webBuild.ObjectForScripting = this;
            this.webBuild.DocumentCompleted += new WebBrowserDocumentCompletedEventHandler(webBuild_DocumentCompleted);
            string url = GetUrl();
            if (!string.IsNullOrEmpty(url))
                this.webBuild.Navigate(url);

            // Ctrl+V is handled both here and in the browser's PreviewKeyDown, and both send the
            // document's Paste command.
            this.KeyDown += new KeyEventHandler(BuildBlock_KeyDown);
            this.btnTest.Click += new EventHandler(btnTest_Click);
            this.webBuild.PreviewKeyDown += new PreviewKeyDownEventHandler(webBuild_PreviewKeyDown);

        }

        void BuildBlock_FormClosed(object sender, FormClosedEventArgs e)
        {
            BuildData.AppCode.SourceDesignXml.OsView = BuildData.AppCode.SourceDesignXml.OsEnum.PC;
        }

        /// <summary>
        /// Needs a loaded Document, because ExecCommand is called on it directly.
        /// </summary>
        void webBuild_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            if (e.Control && e.KeyCode == Keys.V)
            {
                this.webBuild.Document.ExecCommand("Paste", false, null);
            }
        }

        void BuildBlock_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Control && e.KeyCode == Keys.V)
            {
                this.webBuild.Document.ExecCommand("Paste", false, null);
            }
        }
        /// <summary>
        /// With page index.aspx this yields
        /// "{SDUrlPageBlock}?p=index.aspx&amp;dt={ticks}&amp;os={(int)mOsView}"; the tick count
        /// changes on each call, so every navigation uses a distinct URL.
        /// </summary>
        private string GetUrl()
        {
            string url = AppConfig.SDUrlPageBlock;
            string dt = DateTime.Now.Ticks.ToString();
            return string.Format("{0}?p={1}&dt={2}&os={3}", url,mPageName,dt, (int)this.mOsView);
        }
        private void btnTest_Click(object sender, EventArgs e)
        {
            this.webBuild.Navigate(GetUrl());
            // Each click adds one more DocumentCompleted subscription on top of the constructor's,
            // so a later load runs webBuild_DocumentCompleted once per subscription.
            this.webBuild.DocumentCompleted += new WebBrowserDocumentCompletedEventHandler(webBuild_DocumentCompleted);
        }

        #region 客户端内部应调用的方法
        /// <summary>
        /// An empty message only closes the form. Otherwise it is a caret-separated list, e.g.
        /// "a.aspx ^ b.aspx" opens "a.aspx" and then "b.aspx" after the current page is saved, and
        /// the default page is reopened after the form closes.
        /// </summary>
        public void getContext(string message)
        {
            if (string.IsNullOrEmpty(message))
            {
                this.close_buildblock();
                return;
            }
            string[] arr = message.Split('^');
            mF.CurrentPageSaveDefault();
            if (arr != null && arr.Length > 0)
            {
                foreach (string file in arr)
                {
                    mF.EditPage(file.Trim());
                }
            }
            this.close_buildblock();
            mF.CurrentPageOpenDefault();
        }
        /// <summary>
        /// Saves and closes even when the message is empty, unlike getContext; it differs from
        /// upContextList only in passing true to EditPageList.
        /// </summary>
        public void getContextList(string message)
        {
            mF.CurrentPageSaveDefault();
            this.close_buildblock();
            if (string.IsNullOrEmpty(message))
                return;
            mF.IsCloseAllFile();
            mF.EditPageList(message, true);
            mF.CurrentPageOpenDefault();
        }
        public void upContextList(string message)
        {
            mF.CurrentPageSaveDefault();
            this.close_buildblock();
            if (string.IsNullOrEmpty(message))
                return;
            mF.IsCloseAllFile();
            mF.EditPageList(message, false);
            mF.CurrentPageOpenDefault();
        }

        /// <summary>
        /// Pass-through lookups answered by the designer for the page script.
        /// </summary>
        public string getPageBlock(string nAreaId)
        {
            return mF.getPageBlock(nAreaId);
        }
        public string getDataPageSize(string nControlId)
        {
            return mF.getDataPageSize(nControlId);
        }

        #region 2014-09-01 【编辑页面】Start
        /// <summary>
        /// 传入页面Id和模块Id或模块编号，删除模块；
        /// 推荐使用传入Id的方式，如果无Id，使用编号。
        /// </summary>
        /// <param name="nIdOrNumberMsg">模块Id或模块编号，格式：{4}^{1730}^名称</param>
        public void DeletePage(string nIdOrNumberMsg)
        {
            // Saves first, deletes relative to the current page's full path, then reopens the
            // default page.
            mF.CurrentPageSaveDefault();
            mF.OwnerDeletePage(nIdOrNumberMsg, mF.GetCurrentPageFullPath());
            mF.CurrentPageOpenDefault();
        }
        public void DeleteAllPage(string nIdOrNumberMsg)
        {
            mF.CurrentPageSaveDefault();
            // Unlike DeletePage, all open files are closed before the bulk delete.
            mF.IsCloseAllFile();
            mF.DeleteAllPage(nIdOrNumberMsg);
            mF.CurrentPageOpenDefault();
        }
        #endregion

        public void EditArea(string nIsEdit,string nArea)
        {
            // The ?? makes this null-safe before the emptiness check; trimming and lowercasing
            // mean " A " selects the aspx flag, and unknown codes are ignored.
            string nTypeArea = (nArea ?? "").Trim().ToLower();
            if (string.IsNullOrEmpty(nArea)||string.IsNullOrEmpty(nArea.Trim()))
                return;
            switch (nTypeArea)
            { 
                case "a":
                    IsEditAspx(nIsEdit);
                    break;
                case "j":
                    IsEditJs(nIsEdit);
                    break;
                case "c":
                    IsEditCss(nIsEdit);
                    break;
                case "i":
                    IsEditImage(nIsEdit);
                    break;
            }
        }
        /// <summary>
        /// Only "0" after trimming sets the flag to false; any other non-blank text, such as "1" or
        /// "no", sets it true, and blank input leaves it unchanged. IsEditJs, IsEditCss and
        /// IsEditImage follow the same rule.
        /// </summary>
        public void IsEditAspx(string nIsEdit)
        { 
            if (string.IsNullOrEmpty(nIsEdit)||string.IsNullOrEmpty(nIsEdit.Trim()))
                return;
            BuildData.AppCode.SourceDesignXml.IsEditAspx = (nIsEdit.Trim().ToLower() == "0" ? false : true);
        }
        public void IsEditJs(string nIsEdit)
        {
            if (string.IsNullOrEmpty(nIsEdit) || string.IsNullOrEmpty(nIsEdit.Trim()))
                return;
            BuildData.AppCode.SourceDesignXml.IsEditJs = (nIsEdit.Trim().ToLower() == "0" ? false : true);
        }
        public void IsEditCss(string nIsEdit)
        {
            if (string.IsNullOrEmpty(nIsEdit) || string.IsNullOrEmpty(nIsEdit.Trim()))
                return;
            BuildData.AppCode.SourceDesignXml.IsEditCss = (nIsEdit.Trim().ToLower() == "0" ? false : true);
        }
        public void IsEditImage(string nIsEdit)
        {
            if (string.IsNullOrEmpty(nIsEdit) || string.IsNullOrEmpty(nIsEdit.Trim()))
                return;
            BuildData.AppCode.SourceDesignXml.IsEditImage = (nIsEdit.Trim().ToLower() == "0" ? false : true);
        }
        /// <summary>
        /// Index-based get and set on the static temporary block list held by SourceDesignXml.
        /// </summary>
        public string GetBlockList(int _I)
        {
            return BuildData.AppCode.SourceDesignXml.GetTempBlockList(_I);
        }
        public void SetBlockList(int _I, string _S)
        {
            BuildData.AppCode.SourceDesignXml.SetTempBlockList(_I,_S);
        }

        /// <summary>
        /// Fixed version string reported to the page script.
        /// </summary>
        public string GetClientVersion()
        {
            return "2";
        }
        #endregion

        #region 创建site
        /// <summary>
        /// DocumentCompleted also fires for frames, so the ReadyState check and the matching
        /// AbsolutePath check let the script call run only for the completed top-level document.
        /// </summary>
        void webBuild_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            if (this.webBuild.ReadyState != WebBrowserReadyState.Complete)
                return;
            if (e.Url.AbsolutePath != this.webBuild.Url.AbsolutePath)
                return;
            this.webBuild.Document.InvokeScript("load_client_block_data");
        }

        /// <summary>
        /// Pumps the message loop until the browser is complete. It then reads the file at xPath
        /// with the system default encoding, tags divPager with three attributes and replaces its
        /// content. If the page has no divPager element, GetElementById returns null and
        /// SetAttribute throws.
        /// </summary>
        private void btngetid_Click(object sender, EventArgs e)
        {
            while (this.webBuild.ReadyState != WebBrowserReadyState.Complete)
            {
                Application.DoEvents();
            }
            string xdmlText = GetInnerHtml(this.xPath, System.Text.Encoding.Default);
            string url = tbgetid.Text;

            HTMLDocument doc = (HTMLDocument)this.webBuild.Document.DomDocument;//世界

            HtmlElement list = this.webBuild.Document.GetElementById("divPager");//容器

            list.SetAttribute("ds_name", "xn_c_index_46_wrap");//名字
            list.SetAttribute("ds_number", "111111");//编号
            list.SetAttribute("is_design_source", "true");//唯一性判断 

            IHTMLElement div = ((DispHTMLDocument)doc).getElementById("ea_h");
            list.InnerHtml = xdmlText;
            string AAA = list.InnerHtml;
            string BBB = list.OuterHtml;
            HtmlElementCollection divAll = this.webBuild.Document.GetElementsByTagName("div");//所有的div
            if (divAll != null)
            {
                foreach (HtmlElement h in divAll)
                {
                    if (h.GetAttribute("is_design_source") == "true")
                    {
                        string ccC = h.OuterHtml;
                        string abc = h.InnerHtml;
                    }
                }
            }
        }
        /// <summary>
        /// Returns an empty string when the file does not exist; otherwise returns the whole file
        /// decoded with the given encoding.
        /// </summary>
        public static string GetInnerHtml(string fileFullPath, System.Text.Encoding encod)
        {
            string aspxXml = "";
            if (System.IO.File.Exists(fileFullPath))
            {
                var sr = new System.IO.StreamReader(fileFullPath, encod);
                using (sr)
                {
                    aspxXml = sr.ReadToEnd();
                }
            }
            return aspxXml;
        }
        /// <summary>
        /// Overwrites only an existing file. It returns false if the file is missing or if writing
        /// throws, and true otherwise.
        /// </summary>
        public static bool SetInnerHtml(string targetFileFullPath, string writeContent, System.Text.Encoding encod)
        {
            bool nResult = true;
            try
            {
                if (System.IO.File.Exists(targetFileFullPath))
                {
                    var sw = new System.IO.StreamWriter(targetFileFullPath, false, encod);
                    using (sw)
                    {
                        sw.Write(writeContent);
                        sw.Flush();
                        nResult = true;
                    }
                }
                else
                    return false;
            }
            catch { nResult = false; }
            return nResult;
        }
        /// <summary>
        /// Exceptions from closing bc are swallowed, so closing the form still proceeds.
        /// </summary>
        public void close_create()
        {
            try
            {
                if (bc != null)
                {
                    bc.Close();
                }
            }
            catch { }
        }
        /// <summary>
        /// Close raises FormClosed, which resets the shared OsView to PC.
        /// </summary>
        public void close_buildblock()
        {
            close_create();
            Close();
        }
        /// <summary>
        /// Writes the file's UTF-8 text into a blank scratch browser so the browser reparses it,
        /// then writes the reparsed DocumentText back to the file, and finally shows the original
        /// text in webBuild.
        /// </summary>
        private void btn_createsite_Click(object sender, EventArgs e)
        {
            string targetFileFullPath = @"E:\My Work Spaces\SolteVex_Designer\PageTEST\" + this.tbFile.Text;
            string writeContent = GetInnerHtml(targetFileFullPath, System.Text.Encoding.UTF8);
            WebBrowser scratchBrowser = new WebBrowser();
            scratchBrowser.Navigate("about:blank");
            while (scratchBrowser.ReadyState != WebBrowserReadyState.Complete)
            {
                Application.DoEvents();
            }
            scratchBrowser.ScriptErrorsSuppressed = true;
            scratchBrowser.Document.Write(writeContent);
            string documentText = scratchBrowser.DocumentText;
            // Skips the write only for a result that starts with "<HTML></HTML>" and is at most 15
            // characters; for example, the bare 13-character "<HTML></HTML>" is not written, while
            // any result longer than 15 characters is.
            if (!documentText.StartsWith("<HTML></HTML>", StringComparison.OrdinalIgnoreCase) || documentText.Length > 15)
                SetInnerHtml(targetFileFullPath, documentText, System.Text.Encoding.UTF8);
            webBuild.DocumentText = writeContent;
        }
        private void wc_DownloadFileCompleted(object sender, System.ComponentModel.AsyncCompletedEventArgs e)
        {
            string strErr = e.Error == null ? "" : e.Error.Message;
            bool bErr = e.Cancelled;
            string str = e.ToString();
        }

        private void wc_DownloadProgressChanged(object sender, System.Net.DownloadProgressChangedEventArgs e)
        {
            int baifenbi = e.ProgressPercentage;//获取当前已下载的百分比（0-100）  
            // Shows download progress in the form title, e.g. 42 becomes "42%".
            this.Text = baifenbi + "%";//以%形式同步显示滚动条  
        }

        private void btn_cancel_Click(object sender, EventArgs e)
        {
            // Same sequence as close_buildblock: close bc first, then the form.
            close_create();
            this.Close();
        }
        #endregion 创建site
    }
}
