/*
 * Fills the site grid one page at a time from the business layer, draws text for the operation
 * cells, and builds the search filter that the page query needs. Search resets to page one, then
 * loads rows and rebuilds the pager. InitBaiduMenu clears the Baidu binding state and starts a
 * background thread. That thread posts a signed form request to the current site and stores the
 * returned table. GetBaiduInfo reads that table later. The WebBrowser handlers show or hide the
 * loading image during navigation and open pop-ups inside the same browser.
 */
using SolteVex.MessageClient;
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Net;
using System.Threading;
using System.Windows.Forms;

namespace SolteVex
{
    /// <summary>
    /// 网站管理窗体：网站列表的分页读取、查询，百度统计的绑定信息，以及网页区域的事件。
    /// </summary>
    public partial class FrmSiteAnalysis
    {
        /// <summary>
        /// 网站列表每页的行数
        /// </summary>
        private const int PageSize = 19;

        private delegate void baidu_clickmenu(Label sender);

        private delegate void baidu_clickshowsites(int a);

        /// <summary>
        /// ControlVisible below has the same signature, so it can be wrapped in this delegate.
        /// </summary>
        private delegate void DControlVisible(Control ctrl, bool visible);

        private void ControlVisible(Control ctrl, bool visible)
        {
            ctrl.Visible = visible;
        }

        #region 网站列表

        /// <summary>
        /// 读取网站列表的一页（currType：1 我的网站，3 我使用的网站，4 我家族的网站）
        /// </summary>
        private void GetCurrPageSite(int page)
        {
            // Only the three list views load rows; any other currType leaves the grid untouched,
            // including its current rows.
            if (currType != 1 && currType != 3 && currType != 4)
            {
                return;
            }
            string strSearchType;
            string strKey;
            short typenumb;
            GetSearchCondition(out strSearchType, out strKey, out typenumb);

            Business.ClientBusinessLogic clientBll = new Business.ClientBusinessLogic();
            // The query gets the filter from GetSearchCondition, the release-state combo index,
            // the page size and the 1-based page number.
            DataTable table = clientBll.Client_Get_SiteAnalyses_SiteList(PublicValue.currentLoginedUser.ID, typenumb,
                                                                   strSearchType, strKey, cb_ReleaseState.SelectedIndex, type, PageSize, page);
            // The grid is cleared before the null check, so a failed query shows an empty list
            // rather than the previous page.
            dgv.Rows.Clear();
            if (table == null)
            {
                return;
            }
            for (int i = 0; i < table.Rows.Count; i++)
            {
                DataRow dr = table.Rows[i];
                string mobile = "未开通";
                // m_on = "1" takes precedence over m_state = "2"; a site with neither shows the
                // default "not opened" text.
                if (dr["m_on"].ToString() == "1")
                {
                    mobile = "已开通";
                }
                else if (dr["m_state"].ToString() == "2")
                {
                    mobile = "申请中";
                }
                // The serial number continues across pages: page 2, first row gives (2-1)*19+0+1 =
                // 20. The trailing empty string fills the option column, whose content is drawn by
                // dgv_CellPainting.
                dgv.Rows.Add(dr["UnifyId"].ToString(),
                    ((page - 1) * PageSize + i + 1).ToString(),
                    dr["Name"].ToString(),
                    dr["site_alias"].ToString(),
                    dr["domain_name"].ToString(),
                    dr["create_time"].ToString(),
                    mobile,
                    dr["DirectoryPath"].ToString(),
                    dr["OwnerId"].ToString(),
                    "");
            }
        }

        /// <summary>
        /// “操作”列的各个操作：{ 操作号, 左, 上, 右, 下 }（相对单元格），与 SiteOptionHelp.GetOptionItem 按 ImageType 判断的位置一致
        /// </summary>
        private static readonly int[][][] OptionBoxes = new int[][][] {
            new int[][] { new int[] { 1, 3, 12, 65, 25 }, new int[] { 2, 77, 12, 125, 25 }, new int[] { 3, 135, 12, 183, 25 },
                new int[] { 8, 3, 27, 29, 40 }, new int[] { 6, 40, 27, 64, 40 }, new int[] { 7, 74, 27, 98, 40 }, new int[] { 4, 110, 27, 158, 40 }, new int[] { 5, 168, 27, 216, 40 } },
            new int[][] { new int[] { 1, 3, 12, 65, 25 }, new int[] { 2, 77, 12, 125, 25 }, new int[] { 3, 135, 12, 183, 25 },
                new int[] { 8, 3, 27, 29, 40 }, new int[] { 6, 40, 27, 64, 40 } },
            new int[][] { new int[] { 1, 3, 7, 65, 18 }, new int[] { 2, 77, 7, 125, 18 }, new int[] { 3, 135, 7, 183, 18 },
                new int[] { 8, 3, 20, 29, 31 }, new int[] { 6, 40, 20, 64, 31 }, new int[] { 7, 74, 20, 98, 31 }, new int[] { 4, 110, 20, 158, 31 },
                new int[] { 10, 168, 20, 182, 31 }, new int[] { 10, 3, 33, 40, 44 } } };

        private static string OptionText(int op)
        {
            switch (op)
            {
                case 1: return "服务器数据";
                case 2: return "本地数据";
                case 3: return "发布网站";
                case 4: return "网站信息";
                case 5: return "手机网站";
                case 6: return "设计";
                case 7: return "同步";
                case 8: return "浏览";
                case 10: return "服务";
            }
            return "";
        }

        /// <summary>
        /// “操作”列画出各个操作（原来是一张按钮图，这里的图片是空白占位图，所以写出文字）
        /// </summary>
        private void dgv_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            // Only body cells of the "option" column are custom drawn. If ImageType has no layout
            // in OptionBoxes, normal painting is left in place.
            if (e.RowIndex < 0 || e.ColumnIndex < 0 || dgv.Columns[e.ColumnIndex].Name != "option" || ImageType < 0 || ImageType >= OptionBoxes.Length)
            {
                return;
            }
            e.Paint(e.CellBounds, DataGridViewPaintParts.Background | DataGridViewPaintParts.Border);
            using (Font font = new Font(dgv.Font.FontFamily, 8F))
            {
                foreach (int[] box in OptionBoxes[ImageType])
                {
                    // Box edges are offsets inside the cell. For example, {1, 3, 12, 65, 25} gives
                    // a rectangle at cell X+3, Y+12, 62 wide and 14 high, because the bottom edge
                    // is inclusive.
                    Rectangle r = new Rectangle(e.CellBounds.X + box[1], e.CellBounds.Y + box[2], box[3] - box[1], box[4] - box[2] + 1);
                    // Operation codes with no text in OptionText draw an empty string.
                    TextRenderer.DrawText(e.Graphics, OptionText(box[0]), font, r, Color.FromArgb(45, 120, 200), TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.NoPadding);
                }
            }
            // Marking the event handled stops the grid from painting its own cell content over the
            // drawn text.
            e.Handled = true;
        }

        /// <summary>
        /// 查询条件：查询字段、查询内容（输入提示不算内容）、列表类型
        /// </summary>
        private void GetSearchCondition(out string strSearchType, out string strKey, out short typenumb)
        {
            strSearchType = string.Empty;
            strKey = tbKey.Text.Trim();
            if (cb_SearchType.SelectedIndex >= 0)
            {
                strSearchType = cb_SearchType.Text.Trim();
                // When the box still holds its prompt text ("请输入" plus the field name), the prompt
                // is treated as an empty keyword.
                if (strKey == "请输入" + strSearchType)
                {
                    strKey = string.Empty;
                }
            }
            else
            {
                // Without a selected search field, no keyword is sent.
                strKey = string.Empty;
            }
            // Maps the list view to the query type: currType 3 gives 2, 4 gives 3, and anything
            // else, including 1, gives 1.
            typenumb = 1;
            if (currType == 3)
            {
                typenumb = 2;
            }
            else if (currType == 4)
            {
                typenumb = 3;
            }
        }

        /// <summary>
        /// 按查询栏的条件从第一页重新列出网站
        /// </summary>
        private void Search()
        {
            // currPage is reset before loading so the pager built by InitPageTools matches the
            // page shown.
            currPage = 1;
            GetCurrPageSite(1);
            InitPageTools();
        }

        #endregion

        #region 百度统计

        /// <summary>
        /// 当前网站的百度统计绑定信息（站点后台 F8_Options 的 11128 至 11133 项）：
        /// 在后台线程中向网站的接口 API/Option.asmx 读取，读到会员名时为已绑定（baidu_isLogin = 1）。
        /// </summary>
        private void InitBaiduMenu()
        {
            // State is cleared first, so a site without a URL, or a failed read, leaves the menu
            // in the unbound state.
            baidu_isLogin = 0;
            baidu_Info = null;
            siteUrl = string.Empty;
            Sites current = Sites.GetSiteInformationByUnifyId(Shove._Convert.StrToLong(PublicValue.nowSite.SiteId, -1), PublicValue.currentLoginedUser.ID);
            if (current == null || string.IsNullOrEmpty(current.Url))
            {
                leftlayout_baiduvisited.Visible = false;
                return;
            }
            siteUrl = current.Url.StartsWith("http") ? current.Url.TrimEnd('/') : "http://" + current.Url.TrimEnd('/');
            leftlayout_baiduvisited.Visible = true;

            // Values are copied into locals so the thread works with this call's site even if the
            // fields change meanwhile.
            string url = siteUrl;
            long userId = PublicValue.currentLoginedUser.ID;
            long siteId = current.UnifyId;
            initMenu = new Thread(delegate ()
            {
                DataTable dt = ReadBaiduConfig(url, userId, siteId);
                if (dt != null && dt.Columns.Contains("Id") && dt.Columns.Contains("Value"))
                {
                    // The table is stored only when it has both Id and Value columns; otherwise
                    // baidu_Info stays null. Item 11128 having a value is what marks the site as
                    // bound.
                    baidu_Info = dt;
                    baidu_isLogin = string.IsNullOrEmpty(GetBaiduInfo(11128)) ? 0 : 1;
                }
            });
            // Being a background thread, it does not keep the process alive if the form closes
            // while the request is pending.
            initMenu.IsBackground = true;
            initMenu.Start();
        }

        /// <summary>
        /// 调用网站接口 GetBaiduVisitSatisticsConfig（签名 MD5(eimsId+siteId+timestamp+publickey)）
        /// </summary>
        private static DataTable ReadBaiduConfig(string url, long userId, long siteId)
        {
            try
            {
                string timestamp = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                // The signature uses the raw timestamp, while the form body carries it
                // URL-escaped, so the server must unescape before checking.
                string sign = Shove._Security.Encrypt.MD5(userId.ToString() + siteId.ToString() + timestamp + PublicFunction.m_Key);
                string data = "eimsId=" + userId + "&siteId=" + siteId + "&timestamp=" + Uri.EscapeDataString(timestamp) + "&sign=" + sign;
                using (WebClient client = new WebClient())
                {
                    client.Headers[HttpRequestHeader.ContentType] = "application/x-www-form-urlencoded";
                    string xml = client.UploadString(url + "/API/Option.asmx/GetBaiduVisitSatisticsConfig", data);
                    DataSet ds = new DataSet();
                    // Only the first table of the returned XML is used. Any network or parse
                    // failure falls to the catch and returns null.
                    ds.ReadXml(new StringReader(xml), XmlReadMode.Auto);
                    return ds.Tables.Count > 0 ? ds.Tables[0] : null;
                }
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// 百度统计绑定信息中的一项（没有时为空）
        /// </summary>
        private string GetBaiduInfo(int id)
        {
            // The field is read once into a local, so a table replaced by the loading thread
            // mid-call cannot be swapped out between the checks and the Select.
            DataTable dt = baidu_Info;
            if (dt == null || !dt.Columns.Contains("Id") || !dt.Columns.Contains("Value"))
            {
                return string.Empty;
            }
            // The filter is numeric, for example "Id=11128". Only the first matching row counts;
            // no match gives an empty string.
            DataRow[] rows = dt.Select("Id=" + id.ToString());
            return rows.Length == 0 ? string.Empty : rows[0]["Value"].ToString();
        }

        #endregion

        #region 网页区域

        private void wbNotifyManager_Navigating(object sender, WebBrowserNavigatingEventArgs e)
        {
            webLoading.Visible = true;
            webLoading.BringToFront();
        }

        private void wbNotifyManager_Navigated(object sender, WebBrowserNavigatedEventArgs e)
        {
            // Records the last navigated address, or an empty string when the event carries none.
            errorUrl = e.Url == null ? "" : e.Url.ToString();
        }

        private void wbNotifyManager_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            webLoading.Visible = false;
        }

        /// <summary>
        /// 网页中要打开的新窗口在本窗口中打开
        /// </summary>
        private void wbNotifyManager_NewWindow(object sender, CancelEventArgs e)
        {
            // The pop-up is always cancelled. The link address is taken from the status text and
            // opened here only when it starts with "http".
            e.Cancel = true;
            string url = wbNotifyManager.StatusText;
            if (!string.IsNullOrEmpty(url) && url.StartsWith("http"))
            {
                wbNotifyManager.Navigate(url);
            }
        }

        private void wbNotifyManager_ProgressChanged(object sender, WebBrowserProgressChangedEventArgs e)
        {
            // The loading image stays visible only while progress is partway, for example 50 of
            // 100. A progress of -1, a value equal to the maximum, or a maximum of 0 hides it.
            webLoading.Visible = e.MaximumProgress > 0 && e.CurrentProgress >= 0 && e.CurrentProgress < e.MaximumProgress;
        }

        #endregion
    }
}
