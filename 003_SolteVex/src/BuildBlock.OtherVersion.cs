/*
 * Hosts a web page in a borderless WebBrowser and lets that page's script call this form's public
 * methods. The constructor reads the PC/mobile view from SourceDesignXml and builds a URL from
 * AppConfig.SDUrlPageBlock, the page name, a timestamp and that view. It then navigates, and once
 * the page finishes loading it calls the page's load_client_block_data script. Script callbacks
 * pass edits, deletions and lookups to the FrmDesigner given to the constructor, and several of
 * them bracket the change between CurrentPageSaveDefault and CurrentPageOpenDefault. Edit-area
 * switches and the OS view are kept in static state on SourceDesignXml, and closing the form sets
 * OsView back to PC. The handlers in the test region read and rewrite HTML files.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using System.Text;
using SolteVex.BuildData.AppCode;
using System.Net;
using SolteVex.BuildData.Windows;
using System.Runtime.InteropServices;

namespace SolteVex
{
    /// <summary>
    /// ComVisible is required because the constructor assigns this form to
    /// webBuild.ObjectForScripting, and WebBrowser rejects an object whose type is not COM-visible.
    /// </summary>
    [ComVisible(true)]
    public class BuildBlock : Form
    {
        /// <summary>
        /// Every script callback below sends its work to this FrmDesigner, so it must be set before
        /// the page can call in.
        /// </summary>
        public FrmDesigner mF;

        /// <summary>
        /// 构建区块页面名称
        /// </summary>
        private string mPageName = "index.aspx";

        /// <summary>
        /// 构建类型：0,未知，1：PC端，2：移动端 
        /// </summary>
        private SourceDesignXml.OsEnum mOsView;
        /// <summary>
        /// Only close_create reads this; it closes the form if the field is non-null.
        /// </summary>
        private BuildCreate bc;

        /// <summary>
        /// 源设计器下载路径（补换行前）
        /// </summary>
        private string xPath = "D:\\任务清单\\源设计器\\源\\xn_c_index_46_wrap\\code.txt";

        /// <summary>
        /// 构建区块窗口
        /// </summary>
        /// <param name="frm">主窗口</param>
        /// <param name="nPageName">构建区块页面名称</param>
        public BuildBlock(FrmDesigner frm, string nPageName)
        { 

            // Must run first, because webBuild and btn_cancel are created here and used in the
            // lines below.
            InitializeComponent();

            // The view is read once and used in GetUrl; it is also written to the static
            // SourceDesignXml.OsView, which the FormClosed handler sets back to PC, so the value
            // lasts only while this form is open.
            mOsView = SourceDesignXml.GetIsPcOrMobile();
            SourceDesignXml.OsView = mOsView;
            FormClosed += new FormClosedEventHandler(BuildBlock_FormClosed);
            btn_cancel.Visible = false;

            mF = frm;
            // A null or empty page name keeps the default "index.aspx".
            if (!string.IsNullOrEmpty(nPageName))
            {
                mPageName = nPageName;
            }
            // Set before Navigate, so the page's script can reach the public methods through
            // window.external as soon as it runs.
            webBuild.ObjectForScripting = this;
            // Attached before the first navigation, so the first load's completion is not missed.
            webBuild.DocumentCompleted += new WebBrowserDocumentCompletedEventHandler(webBuild_DocumentCompleted);
            
            string strUrl = GetUrl();
            if (!string.IsNullOrEmpty(strUrl))
            {
                webBuild.Navigate(strUrl);
            }

            this.KeyDown += new KeyEventHandler(BuildBlock_KeyDown);
            btnTest.Click += new System.EventHandler(btnTest_Click);
            webBuild.PreviewKeyDown += new PreviewKeyDownEventHandler(webBuild_PreviewKeyDown);
        }

        #region 与JS交互方法

        /// <summary>
        /// 窗口关闭
        /// </summary>
        private void BuildBlock_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Sets the shared static view back to PC whatever view this form used, so code that
            // runs after the form closes sees the PC view.
            SourceDesignXml.OsView = SourceDesignXml.OsEnum.PC;
        }

        /// <summary>
        /// 粘贴时触发
        /// </summary>
        private void webBuild_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            // InitializeComponent sets WebBrowserShortcutsEnabled to false, so the browser does
            // not handle Ctrl+V by itself; this handler runs the Paste command directly.
            if (e.Control && e.KeyCode == Keys.V)
            {
                webBuild.Document.ExecCommand("Paste", false, null);
            }
        }

        /// <summary>
        /// 按键事件
        /// </summary>
        private void BuildBlock_KeyDown(object sender, KeyEventArgs e)
        {
            // Same paste handling as the browser's PreviewKeyDown, for key presses the form itself
            // receives.
            if (e.Control && e.KeyCode == Keys.V)
            {
                webBuild.Document.ExecCommand("Paste", false, null);
            }
        }

        /// <summary>
        ///取出Url
        /// </summary>
        private string GetUrl()
        {
            string mstWriter = AppConfig.SDUrlPageBlock;
            string cNow, strWriterUrl;
            // Ticks differ on each call, so repeated navigations to the same page get distinct
            // URLs.
            cNow = DateTime.Now.Ticks.ToString().ToString();
            // For example, page "index.aspx" and a view whose integer value is 1 give
            // "<SDUrlPageBlock>?p=index.aspx&dt=<ticks>&os=1"; os is the enum's integer value.
            strWriterUrl = string.Format("{0}?p={1}&dt={2}&os={3}", mstWriter, mPageName, cNow, (int)mOsView);

            return strWriterUrl;
        }

        /// <summary>
        /// 构建区块配置页面
        /// </summary>
        private void btnTest_Click(object sender, EventArgs e)
        {
            // A fresh GetUrl gives a new dt value, so the page is requested again rather than
            // reused.
            webBuild.Navigate(GetUrl());
            webBuild.DocumentCompleted += new WebBrowserDocumentCompletedEventHandler(webBuild_DocumentCompleted);
        }

        /// <summary>
        /// 加载完成
        /// </summary>
        private void webBuild_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            // DocumentCompleted also fires for frames, so this check skips completions that happen
            // while the top-level document is still loading.
            if (webBuild.ReadyState != WebBrowserReadyState.Complete)
            {
                return;
            }

            // Completions for a frame carry the frame's URL, so only the event for the top-level
            // page goes on to call the script.
            if (e.Url.AbsolutePath != webBuild.Url.AbsolutePath)
            { 
                return;
            }
            // The loaded page must define a script function with this name, or the call finds
            // nothing to run.
            webBuild.Document.InvokeScript("load_client_block_data");
        }

        /// <summary>
        ///使设计器读取区块内容并替换到子区、母区和尺寸变更中
        /// </summary>
        /// <param name="message">标签切片内容 数据格式：标签数据库编号或标签切片标识1^标签数据库编号或标签切片标识2^标签数据库编号或标签切片标识3</param>
        public void getContext(string message)
        {
            // An empty message closes the form without saving, editing or reopening the current
            // page.
            if (string.IsNullOrEmpty(message))
            { 
                close_buildblock();
                return;
            }

            // For example "12^ab^34" gives three entries, and each is trimmed and passed to
            // EditPage in that order.
            string[] strlg = message.Split(new[] { '^' });

            //当前页面先保存不开下次
            mF.CurrentPageSaveDefault();

            if (strlg != null && strlg.Length > 0)
            {
                foreach (string tlgg in strlg)
                {
                    mF.EditPage(tlgg.Trim());
                }
            }

            // The form closes only after all edits, and the current page is reopened after that.
            close_buildblock();

            //当前页面再打开
            mF.CurrentPageOpenDefault();
        }

        /// <summary>
        /// 在指定区块中添加布局产品(追加形式)
        /// </summary>
        /// <param name="message">> 标签数据库编号或标签切片标识1,标签布局数据库编号1^标签数据库编号或标签切片标识2,标签布局数据库编号2</param>
        public void getContextList(string message)
        {
            // The save and close happen before the empty check, so an empty message leaves the
            // page saved but skips CurrentPageOpenDefault.
            mF.CurrentPageSaveDefault();
            close_buildblock();

            if (string.IsNullOrEmpty(message))
            { return; }

            mF.IsCloseAllFile();
            // true makes EditPageList append; upContextList passes false with the same message
            // format.
            mF.EditPageList(message, true);

            //当前页面再打开
            mF.CurrentPageOpenDefault();
        }

        /// <summary>
        /// 在指定区块中添加布局产品(覆盖形式)
        /// </summary>
        /// <param name="message">> 标签数据库编号或标签切片标识1,标签布局数据库编号1^标签数据库编号或标签切片标识2,标签布局数据库编号2</param>
        public void upContextList(string message)
        {
            mF.CurrentPageSaveDefault();
            close_buildblock();

            if (string.IsNullOrEmpty(message))
            {
                return;
            }

            mF.IsCloseAllFile();
            // false makes EditPageList overwrite instead of append.
            mF.EditPageList(message, false);

            //当前页面再打开
            mF.CurrentPageOpenDefault();
        }

        /// <summary>
        /// 获取切片信息
        /// </summary>
        /// <param name="nAreaId">标签数据库编号或标签切片标识</param>
        public string getPageBlock(string nAreaId)
        {
            // The designer's string is returned to the calling script unchanged.
            return mF.getPageBlock(nAreaId);
        }

        /// <summary>
        ///查看控件是否具有分页的能力，如果有通过页面大小的事件中的参数获取设置分页数1
        /// </summary>
        /// <param name="nControlId">标签数据库编号或标签切片标识</param>
        public string getDataPageSize(string nControlId)
        {
            // The designer's string is returned to the calling script unchanged.
            return mF.getDataPageSize(nControlId);
        }

        /// <summary>
        ///删除区块中的标签或标签布局
        /// </summary>
        /// <param name="nIdOrNumberMsg">标签数据库编号或标签布局数据库编号</param>
        public void DeletePage(string nIdOrNumberMsg)
        {
            mF.CurrentPageSaveDefault();
            // The page path is read after the save, and the deletion applies to that file.
            mF.OwnerDeletePage(nIdOrNumberMsg, mF.GetCurrentPageFullPath());
            mF.CurrentPageOpenDefault();
        } 

        /// <summary>
        ///删除当前页面中的所有标签和标签布局(该方法废弃，无法准确判定，之后页面配置出了问题不要查了,使用OwnerDeleteAllPage方法)
        /// </summary>
        /// <param name="nIdOrNumberMsg">标签数据库编号或标签布局数据库编号</param>
        public void DeleteAllPage(string nIdOrNumberMsg)
        {
            mF.CurrentPageSaveDefault();
            // Unlike DeletePage, this closes all open files before deleting.
            mF.IsCloseAllFile();
            mF.DeleteAllPage(nIdOrNumberMsg);
            mF.CurrentPageOpenDefault();
        }

        /// <summary>
        /// 控制编辑区
        /// </summary>
        /// <param name="nIsEdit">是否编辑0不编辑1编辑</param>
        /// <param name="nArea">区块O=页面,A=页面aspx，J=页面js,C=页面css,I=静态图片</param>
        public void EditArea(string nIsEdit, string nArea)
        {
            // Trims and lowercases the area, so "A" and " a " both select aspx; "o" from the
            // summary has no case, so it and any other letter do nothing.
            string nAreaTmp = (nArea ?? "").Trim().ToLower();
            // A null or blank area returns before the switch, and no flag changes.
            if (string.IsNullOrEmpty(nArea) || string.IsNullOrEmpty(nArea.Trim()))
            { return;  }

            switch (nAreaTmp)
            {
                case "a":
                    //页面aspx
                    IsEditAspx(nIsEdit);
                    break;
                case "j":
                    //页面js
                    IsEditJs(nIsEdit);
                    break;
                case "c":
                    //页面css
                    IsEditCss(nIsEdit);
                    break;
                case "i":
                    //静态图片
                    IsEditImage(nIsEdit);
                    break;
            } 
        }

        /// <summary>
        /// 控制编辑区
        /// </summary>
        /// <param name="nIsEdit">页面aspx</param>
        public void IsEditAspx(string nIsEdit)
        {
            if (string.IsNullOrEmpty(nIsEdit) || string.IsNullOrEmpty(nIsEdit.Trim()))
            { return; }

            // Only "0" after trimming turns editing off; any other non-blank value, such as "1" or
            // "yes", turns it on, and a blank value leaves the flag as it was.
            SourceDesignXml.IsEditAspx = ("0" == nIsEdit.Trim().ToLower()) ? false : true;
        }

        /// <summary>
        /// 控制编辑区
        /// </summary>
        /// <param name="nIsEdit">页面js</param>
        public void IsEditJs(string nIsEdit)
        {
            if (string.IsNullOrEmpty(nIsEdit) || string.IsNullOrEmpty(nIsEdit.Trim()))
            { return; }

            // Same rule as the aspx flag: only "0" disables it.
            SourceDesignXml.IsEditJs = ("0" == nIsEdit.Trim().ToLower()) ? false : true;
        }
         
        /// <summary>
        /// 控制编辑区
        /// </summary>
        /// <param name="nIsEdit">页面css</param>
        public void IsEditCss(string nIsEdit)
        {
            if (string.IsNullOrEmpty(nIsEdit) || string.IsNullOrEmpty(nIsEdit.Trim()))
            { return; }

            // Same rule as the aspx flag: only "0" disables it.
            SourceDesignXml.IsEditCss = ("0" == nIsEdit.Trim().ToLower()) ? false : true;
        }
         
        /// <summary>
        /// 控制编辑区
        /// </summary>
        /// <param name="nIsEdit">静态图片</param>
        public void IsEditImage(string nIsEdit)
        {
            if (string.IsNullOrEmpty(nIsEdit) || string.IsNullOrEmpty(nIsEdit.Trim()))
            { return; }

            // Same rule as the aspx flag: only "0" disables it.
            SourceDesignXml.IsEditImage = ("0" == nIsEdit.Trim().ToLower()) ? false : true;
        }

        /// <summary>
        /// 取区块列表 0:未知，1：PC端，2：移动端
        /// </summary>
        /// <param name="_I">0:未知，1：PC端，2：移动端</param>
        /// <returns>区块列表</returns>
        public string GetBlockList(int _I)
        {
            // _I is passed through unchanged to the stored list for that view.
            return SourceDesignXml.GetTempBlockList(_I);
        }

        /// <summary>
        /// 存区块列表 0:未知，1：PC端，2：移动端
        /// </summary>
        /// <param name="_I">0:未知，1：PC端，2：移动端</param>
        /// <param name="_S">区块列表</param>
        public void SetBlockList(int _I, string _S)
        {
            // Stores _S under view _I, where GetBlockList reads it back.
            SourceDesignXml.SetTempBlockList(_I, _S);
        }

        /// <summary>
        /// 取客户端版本号
        /// </summary>
        /// <returns>V2版客户端为2</returns>
        public string GetClientVersion()
        {
            // A constant that the page's script can read to tell which client it is talking to.
            return "2";//clientVersion
        }
        #endregion

        #region 测试

        /// <summary>
        /// 测试 操作完HTML代码以下为整个源设计器代码
        /// </summary>
        private void btngetid_Click(object sender, EventArgs e)
        {

            // 获取 整个源设计器代码
            while (webBuild.ReadyState != WebBrowserReadyState.Complete)
            {
                // Pumps window messages until the browser finishes loading, so the Document and
                // its elements below are available.
                Application.DoEvents();
            }

            // Reads the file at xPath with the system default encoding; GetInnerHtml gives "" if
            // the file does not exist.
            string _inerHtmlText = GetInnerHtml(xPath, Encoding.Default);


            string _containerSign = tbgetid.Text;

            mshtml.HTMLDocument _htmlDocument = (mshtml.HTMLDocument)webBuild.Document.DomDocument;

            HtmlElement htmlEl = webBuild.Document.GetElementById("divPager");
            // These attributes mark divPager, and they match the is_design_source filter in the
            // loop below.
            htmlEl.SetAttribute("ds_name", "xn_c_index_46_wrap");
            htmlEl.SetAttribute("ds_number", "111111");
            htmlEl.SetAttribute("is_design_source", "true");

            ((mshtml.DispHTMLDocument)_htmlDocument).getElementById("ea_h");

            // Replaces divPager's children with the file's text, which MSHTML parses into
            // elements.
            htmlEl.InnerHtml = _inerHtmlText;

            string _updateText = htmlEl.InnerHtml;
            string _currText = htmlEl.OuterHtml;


            HtmlElementCollection alldiv = webBuild.Document.GetElementsByTagName("div");
            if (alldiv != null)
            {
                foreach (HtmlElement div in alldiv)
                {
                    // Only divs whose is_design_source attribute reads "true", such as divPager
                    // after the lines above, get past this check.
                    if (div.GetAttribute("is_design_source") != "true")
                    { continue; }

                    string tOuterHtml = div.OuterHtml;
                    string tInnerHtml = div.InnerHtml;
                }
            
            }

        }

        /// <summary>
        /// GetInnerHtml 读取HTML 内容
        /// </summary>
        /// <param name="fileFullPath">文件全路径</param>
        /// <param name="encod">编码</param>
        /// <returns></returns>
        public static string GetInnerHtml(string fileFullPath, Encoding encod)
        {
            // A missing file gives "" instead of an exception; read errors from an existing file
            // are still thrown.
            string html = "";
            if (File.Exists(fileFullPath))
            {
                using (StreamReader sr = new StreamReader(fileFullPath, encod))
                {
                    html = sr.ReadToEnd();
                }
            }

            return html;
        }

        /// <summary>
        /// SetInnerHtml 写入HTML 文件
        /// </summary>
        /// <param name="targetFileFullPath">目标路径</param>
        /// <param name="writeContent">写内容</param>
        /// <param name="encod">编码</param>
        public static bool SetInnerHtml(string targetFileFullPath, string writeContent, Encoding encod)
        {
            bool result = false;
            try
            {
                // Only an existing file is overwritten (truncated, not appended); a missing path
                // returns false and creates no file.
                if (File.Exists(targetFileFullPath))
                {
                    using (StreamWriter sw = new StreamWriter(targetFileFullPath, false, encod))
                    {
                        sw.Write(writeContent);
                        sw.Flush();

                        result = true;
                    }
                }
            }
            catch
            { 
                // Any write exception turns into a false result instead of being thrown.
                result = false;
            }
            return result;
        }

        /// <summary>
        /// 关闭创建页面
        /// </summary>
        public void close_create()
        {
            try
            {
                // Exceptions from closing are swallowed, so close_buildblock still goes on to
                // close this form.
                if (bc != null) { bc.Close(); }
            }
            catch
            { 
            }
        }

        /// <summary>
        /// 关闭构建区块
        /// </summary>
        public void close_buildblock()
        {
            //关闭创建页面
            close_create();

            //关闭构建区块
            this.Close();
        }

        private void btn_createsite_Click(object sender, EventArgs e)
        {
            string tfile = "E:\\My Work Spaces\\SolteVex_Designer\\PageTEST\\" + tbFile.Text;
            // The file's HTML is loaded into a hidden browser, so MSHTML parses it and can write
            // back its own serialized form.
            string ihtml = GetInnerHtml(tfile, Encoding.UTF8);

            WebBrowser wb = new System.Windows.Forms.WebBrowser();
            // Navigating first, and waiting until it completes, gives wb a document to Write into.
            wb.Navigate("about:blank");
            while (wb.ReadyState != WebBrowserReadyState.Complete)
            {
                Application.DoEvents();
            }
            // Set before Write, so script errors in the loaded HTML show no dialogs.
            wb.ScriptErrorsSuppressed = true;
            
            wb.Document.Write(ihtml);
            string getAllText = wb.DocumentText; //获取html页面对应的字符串
            // The file is rewritten unless the text starts with "<HTML></HTML>" and is at most 15
            // characters, that is, an empty document with at most a trailing line break.
            if (!getAllText.StartsWith("<HTML></HTML>", StringComparison.OrdinalIgnoreCase) || getAllText.Length > 15)
            {
                SetInnerHtml(tfile, getAllText, Encoding.UTF8);
            }
            // The visible browser shows the file's original text, not the re-serialized version.
            webBuild.DocumentText = ihtml;
        }

        /// <summary>
        /// 完成
        /// </summary>
        private void wc_DownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
        {
            if (e.Error != null)
            { 
                string error = e.Error.Message;
            }
        }

        //有下载更新
        private void wc_DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
            // The percentage becomes the form's title, so 42 shows as "42%".
            int temp = e.ProgressPercentage;
            this.Text = temp + "%";
        }

        private void btn_cancel_Click(object sender, EventArgs e)
        {
            // Same steps as close_buildblock: close the form bc refers to, if any, then this one.
            close_create();

            this.Close();
        }

        #endregion

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            // Managed components are disposed only when disposing is true, meaning a call through
            // Dispose() rather than the finalizer.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.webBuild = new System.Windows.Forms.WebBrowser();
            this.btnTest = new System.Windows.Forms.Button();
            this.tbUrl = new System.Windows.Forms.TextBox();
            this.btngetid = new System.Windows.Forms.Button();
            this.tbgetid = new System.Windows.Forms.TextBox();
            this.tbNumber = new System.Windows.Forms.TextBox();
            this.btn_createsite = new System.Windows.Forms.Button();
            this.tbFile = new System.Windows.Forms.TextBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.btn_cancel = new System.Windows.Forms.Button();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // webBuild
            // 
            this.webBuild.Dock = System.Windows.Forms.DockStyle.Fill;
            this.webBuild.Location = new System.Drawing.Point(0, 0);
            this.webBuild.MinimumSize = new System.Drawing.Size(20, 20);
            this.webBuild.Name = "webBuild";
            this.webBuild.ScriptErrorsSuppressed = true;
            this.webBuild.ScrollBarsEnabled = false;
            this.webBuild.Size = new System.Drawing.Size(1278, 653);
            this.webBuild.TabIndex = 0;
            this.webBuild.WebBrowserShortcutsEnabled = false;
            // 
            // btnTest
            // 
            this.btnTest.Location = new System.Drawing.Point(17, 18);
            this.btnTest.Name = "btnTest";
            this.btnTest.Size = new System.Drawing.Size(75, 23);
            this.btnTest.TabIndex = 1;
            this.btnTest.Text = "Button";
            this.btnTest.UseVisualStyleBackColor = true;
            // 
            // tbUrl
            // 
            this.tbUrl.Location = new System.Drawing.Point(110, 18);
            this.tbUrl.Name = "tbUrl";
            this.tbUrl.Size = new System.Drawing.Size(645, 21);
            this.tbUrl.TabIndex = 2;
            this.tbUrl.Text = "http://admin.example/DataManagement/BuildBlock/PageBlock.aspx";
            // 
            // btngetid
            // 
            this.btngetid.Location = new System.Drawing.Point(17, 48);
            this.btngetid.Name = "btngetid";
            this.btngetid.Size = new System.Drawing.Size(75, 23);
            this.btngetid.TabIndex = 3;
            this.btngetid.Text = "button1";
            this.btngetid.UseVisualStyleBackColor = true;
            this.btngetid.Click += new System.EventHandler(this.btngetid_Click);
            // 
            // tbgetid
            // 
            this.tbgetid.Location = new System.Drawing.Point(110, 46);
            this.tbgetid.Name = "tbgetid";
            this.tbgetid.Size = new System.Drawing.Size(104, 21);
            this.tbgetid.TabIndex = 4;
            // 
            // tbNumber
            // 
            this.tbNumber.Location = new System.Drawing.Point(262, 45);
            this.tbNumber.Name = "tbNumber";
            this.tbNumber.Size = new System.Drawing.Size(100, 21);
            this.tbNumber.TabIndex = 5;
            // 
            // btn_createsite
            // 
            this.btn_createsite.Location = new System.Drawing.Point(702, 48);
            this.btn_createsite.Name = "btn_createsite";
            this.btn_createsite.Size = new System.Drawing.Size(75, 23);
            this.btn_createsite.TabIndex = 6;
            this.btn_createsite.Text = "Create Site";
            this.btn_createsite.UseVisualStyleBackColor = true;
            this.btn_createsite.Click += new System.EventHandler(this.btn_createsite_Click);
            // 
            // tbFile
            // 
            this.tbFile.Location = new System.Drawing.Point(400, 45);
            this.tbFile.Name = "tbFile";
            this.tbFile.Size = new System.Drawing.Size(282, 21);
            this.tbFile.TabIndex = 7;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.btnTest);
            this.panel1.Controls.Add(this.tbFile);
            this.panel1.Controls.Add(this.tbUrl);
            this.panel1.Controls.Add(this.btn_createsite);
            this.panel1.Controls.Add(this.btngetid);
            this.panel1.Controls.Add(this.tbNumber);
            this.panel1.Controls.Add(this.tbgetid);
            this.panel1.Location = new System.Drawing.Point(65, 12);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(842, 17);
            this.panel1.TabIndex = 8;
            this.panel1.Visible = false;
            // 
            // btn_cancel
            // 
            this.btn_cancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btn_cancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_cancel.Location = new System.Drawing.Point(1017, 606);
            this.btn_cancel.Name = "btn_cancel";
            this.btn_cancel.Size = new System.Drawing.Size(182, 24);
            this.btn_cancel.TabIndex = 9;
            this.btn_cancel.Text = "取消未完成的操作并退出";
            this.btn_cancel.UseVisualStyleBackColor = true;
            this.btn_cancel.Click += new System.EventHandler(this.btn_cancel_Click);
            // 
            // BuildBlock
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1278, 653);
            this.Controls.Add(this.btn_cancel);
            this.Controls.Add(this.webBuild);
            this.Controls.Add(this.panel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "BuildBlock";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "BuildBlock";
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion

        #region  成员

        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Fills the whole client area and hosts the page whose script calls back into this form.
        /// </summary>
        private WebBrowser webBuild;
        private Button btnTest;
        private TextBox tbUrl;
        private Button btngetid;
        private TextBox tbgetid;
        private TextBox tbNumber;
        private Button btn_createsite;
        private TextBox tbFile;
        /// <summary>
        /// InitializeComponent hides this panel, which holds the test buttons and text boxes.
        /// </summary>
        private Panel panel1;
        /// <summary>
        /// The constructor hides this button, so btn_cancel_Click runs only if other code makes it
        /// visible.
        /// </summary>
        private Button btn_cancel;

        #endregion
    }
}
