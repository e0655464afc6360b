/*
 * A dialog that hosts the site-creation web page in a WebBrowser and exposes itself to that page's
 * script as window.external. The page reads the PC and mobile page lists and the IsShowControl
 * flag through the public getters, then calls create_submit or close_create. Each of those sets
 * the dialog result, forwards the call to the Default window that was passed in, if any, and then
 * closes the form.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace SolteVex.BuildData.Windows
{
    /// <summary>
    /// 新建源设计站点的窗口：浏览器中打开源设计服务的建站页（AppConfig.SDUrlBuildCreate，带上 PC 与手机页面列表），
    /// 页面脚本经 window.external 调用下面的公共方法提交或关闭；提交时窗口以 OK 关闭，并通知打开它的 Default 窗口。
    /// </summary>
    [ComVisible(true)]
    public class BuildCreate : Form
    {
        /// <summary>
        /// The browser is created in the constructor and fills the whole form.
        /// </summary>
        private WebBrowser webCreate;
        private Default mDefault;
        /// <summary>
        /// Both lists hold non-null strings, because the constructor replaces null with an empty
        /// string.
        /// </summary>
        private string mPageList = "";
        private string mPageListMobile = "";

        /// <summary>
        /// 页面是否显示建站的选项控件（由页面经 GetIsShowControl 读取）。
        /// </summary>
        public bool IsShowControl = false;

        /// <summary>
        /// This overload passes empty page lists.
        /// </summary>
        public BuildCreate(string nUrl, Default nDefault) : this(nUrl, nDefault, "", "")
        {
        }

        public BuildCreate(string nUrl, Default nDefault, string nPageList, string nPageListMobile)
        {
            mDefault = nDefault;
            mPageList = nPageList ?? "";
            mPageListMobile = nPageListMobile ?? "";

            Text = "新建站点";
            StartPosition = FormStartPosition.CenterScreen;
            ClientSize = new Size(800, 560);
            webCreate = new WebBrowser();
            webCreate.Dock = DockStyle.Fill;
            webCreate.ScriptErrorsSuppressed = true;
            // Page script can call only the public members of this form, which is why the class is
            // marked ComVisible.
            webCreate.ObjectForScripting = this;
            Controls.Add(webCreate);
            if (!string.IsNullOrEmpty(nUrl))
            {
                // A fresh tick count makes each URL unique, so a cached page is not reused.
                // "page.aspx" gets "?dt=…" appended, while "page.aspx?a=1" gets "&dt=…". An empty
                // or null URL leaves the browser blank.
                webCreate.Navigate(nUrl + (nUrl.Contains("?") ? "&" : "?") + "dt=" + DateTime.Now.Ticks.ToString());
            }
        }

        /// <summary>
        /// 页面读取 PC 页面列表。
        /// </summary>
        public string GetPageList()
        {
            // The page always receives a string here, never null.
            return mPageList;
        }

        /// <summary>
        /// 页面读取手机页面列表。
        /// </summary>
        public string GetPageListMobile()
        {
            return mPageListMobile;
        }

        /// <summary>
        /// Exposed as a method so the page script can read the public IsShowControl field; it is
        /// false unless set before the page asks for it.
        /// </summary>
        public bool GetIsShowControl()
        {
            return IsShowControl;
        }

        /// <summary>
        /// 页面提交建站：窗口以 OK 关闭。
        /// </summary>
        public void create_submit()
        {
            // The result is set before the Default callback and before Close, so a caller waiting
            // on ShowDialog sees OK.
            DialogResult = DialogResult.OK;
            if (mDefault != null)
            {
                mDefault.create_submit();
            }
            Close();
        }

        /// <summary>
        /// 页面取消建站：窗口以 Cancel 关闭。
        /// </summary>
        public void close_create()
        {
            // The result is set to Cancel before the Default callback runs and the form closes.
            DialogResult = DialogResult.Cancel;
            if (mDefault != null)
            {
                mDefault.close_create();
            }
            Close();
        }
    }
}
