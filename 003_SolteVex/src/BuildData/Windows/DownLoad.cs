/*
 * Shows a borderless, screen-centred window whose embedded web page displays the progress of
 * downloading one remote file to a local path. On Load it navigates the browser to a view address
 * from AppConfig and starts an asynchronous WebClient download. Progress percentages go to the
 * page's setProgress script once the page is loaded. Completion records the outcome in IsDownOver
 * and IsError and then closes the form, while closing early cancels the download. Page script
 * calls back into view_close and view_move through ObjectForScripting.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Net;
using System.IO;
using System.Runtime.InteropServices;

using TelviRen;
using System.Security.Permissions;

namespace SolteVex.BuildData.Windows
{
    /// <summary>
    /// 下载（文件）窗口
    /// </summary>
    [ComVisibleAttribute(true)]
    public partial class DownLoad : Form
    {
        /// <summary>
        /// Setting LocalFullPath here also creates its parent folder if missing, so the folder
        /// exists before Load starts the download.
        /// </summary>
        public DownLoad(string nRemoteFileName, string nLocalFullPath)
        {
            InitializeComponent();
            RemoteFileName = nRemoteFileName;
            LocalFullPath = nLocalFullPath;
            this.StartPosition = FormStartPosition.CenterScreen;//窗体显示在屏幕中心
            // Exposes this COM-visible form to the page's script, which is how view_close and
            // view_move are reached.
            webBrowser1.ObjectForScripting = this;
            this.Load += new EventHandler(DownLoad_Load);
        }
        void DownLoad_Load(object sender, EventArgs e)
        {
            // Attached before Navigate so the first page load's completion is handled.
            this.webBrowser1.DocumentCompleted += new WebBrowserDocumentCompletedEventHandler(webBrowser1_DocumentCompleted);
            string ViewWebUrl = AppConfig.SDUrlDownLoadViewDomain;
            string RequestWebUrl = AppConfig.SDUrlDownLoadDomain;
            webBrowser1.Navigate(ViewWebUrl);
            this.FormClosed += new FormClosedEventHandler(DownLoad_FormClosed);
            using (WebClient web = new WebClient())
            {
                downloadClient = web;
                // The current tick count goes in as dt so each request URL differs, e.g.
                // RequestWebUrl?dt=<ticks>&name=a.zip.
                string url = RequestWebUrl + "?dt=" + System.DateTime.Now.Ticks.ToString()
                    + "&name=" + RemoteFileName;
                System.Uri uri = new System.Uri(url);
                web.DownloadFileCompleted += new System.ComponentModel.AsyncCompletedEventHandler(web_DownloadFileCompleted);
                web.DownloadProgressChanged += new DownloadProgressChangedEventHandler(web_DownloadProgressChanged);
                web.DownloadFileAsync(uri, LocalFullPath);
            }
        }
        void DownLoad_FormClosed(object sender, FormClosedEventArgs e)
        {
            // downloadClient is null if Load never ran or an earlier close already cleared it.
            if (downloadClient == null) return;
            downloadClient.DownloadFileCompleted -= new System.ComponentModel.AsyncCompletedEventHandler(web_DownloadFileCompleted);
            downloadClient.DownloadProgressChanged -= new DownloadProgressChangedEventHandler(web_DownloadProgressChanged);
            downloadClient.CancelAsync();
            downloadClient = null;
        }
        void webBrowser1_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            // Only a completed document whose path matches the browser's own URL marks the page
            // ready for setProgress calls.
            if (webBrowser1.ReadyState != WebBrowserReadyState.Complete) return;
            if (e.Url.AbsolutePath != webBrowser1.Url.AbsolutePath) return;
            this.IsLoaded = true;
        }
        void web_DownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
        {
            try
            {
                // IsError starts true, is set true on an error and reset to false only when the
                // download was neither cancelled nor failed, so a cancelled download keeps its
                // earlier value.
                IsDownOver = true;
                if (e != null && e.Error != null && !string.IsNullOrEmpty(e.Error.ToString()))
                {
                    IsError = true;
                }
                if (e != null && !e.Cancelled && (e.Error == null || string.IsNullOrEmpty(e.Error.ToString())))
                {
                    IsError = false;
                }
            }
            catch (Exception)
            {
            }
            try
            {
                // Shows 100% and pauses one second before closing; script failures are swallowed
                // so Close still runs.
                webBrowser1.Document.InvokeScript("setProgress", new object[] { 100 });
                System.Threading.Thread.Sleep(1000);
            }
            catch
            {
            }
            try
            {
                Close();
            }
            catch
            {
            }
        }
        void web_DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
            // Progress reported before the page has loaded is dropped rather than sent to an
            // unfinished page.
            if (IsLoaded && webBrowser1.Document != null)
                webBrowser1.Document.InvokeScript("setProgress", new object[] { e.ProgressPercentage });
        }
        
        #region 属性
        private string _RemoteFileName;
        /// <summary>
        /// 远程文件名称（完整路径）
        /// </summary>
        public string RemoteFileName
        {
            get { return _RemoteFileName; }
            set { _RemoteFileName = value; }
        }
        private string _LocalFullPath;
        /// <summary>
        /// 本地文件全路经（保存全路经）
        /// </summary>
        public string LocalFullPath
        {
            get { return _LocalFullPath; }
            set
            {
                _LocalFullPath = value;
                // A null or empty path skips folder creation.
                if (!string.IsNullOrEmpty(_LocalFullPath))
                {
                    string DirectoryFullName = Path.GetDirectoryName(_LocalFullPath);
                    if (!Directory.Exists(DirectoryFullName)) Directory.CreateDirectory(DirectoryFullName);
                }
            }
        }
        /// <summary>
        /// Defaults to true, so a download that never reports success counts as an error.
        /// </summary>
        private bool _IsError = true;
        /// <summary>
        /// 是否出错
        /// </summary>
        public bool IsError
        {
            get { return _IsError; }
            set { _IsError = value; }
        }
        private bool _IsDownOver = false;
        /// <summary>
        /// 是否下载完成
        /// </summary>
        public bool IsDownOver
        {
            get { return _IsDownOver; }
            set { _IsDownOver = value; }
        }
        private bool IsLoaded = false;
        private WebClient downloadClient;
        #endregion

        #region JS调用
        /// <summary>
        /// Closing raises DownLoad_FormClosed, which cancels any running download.
        /// </summary>
        public void view_close()
        {
            Close();
            this.DialogResult = DialogResult.Cancel;
        }
        //移动窗口
        public void view_move(object para)
        {
            // Only the argument "1" starts a window move through WinAPI.senderAPI; other values
            // are ignored.
            if (para != null && para.ToString() == "1")
                WinAPI.senderAPI(this.Handle, "M");
        }
        #endregion
    }
}
