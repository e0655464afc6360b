/*
 * Lists the user's messages in pages of eight, grouped by a left-hand menu. currentType and
 * currentPage are the shared state: menu clicks and the pager links change them and call ShowList,
 * which reloads the group through GetNotifysPages and builds one item per row of the page.
 * RefreshFrmMessageLeftMenu may be called from any thread and rebuilds the menu with unread
 * counts. CreateFrmMessageShowNotify jumps straight to one message's detail. The close label only
 * hides the form, so the instance keeps its group and page.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using SolteVex.MessageClient;
using SolteVex.SystemForms;

namespace SolteVex
{
    /// <summary>
    /// 消息中心：左边按消息类型分组（全部、系统消息、应用消息及 T_NotifyType 的类型，括号里是未读数），
    /// 右边分页列出消息（每条一个 UC_MessageInformation），点开一条在右边显示详细内容。
    /// 消息在用户本机数据库的 t_notifys（系统消息）和 t_app_notifys（应用消息）里。
    /// </summary>
    public class FrmDeskMessage : Form
    {
        private const int PageSize = 8;

        public FrmApplicationDesk Frm_ApplicationDesk;
        public Panel panel_left;
        public Panel panel_right;
        public Panel panel_top;
        public Panel panel1;
        public Panel p_main;
        public Panel plPager;
        public Panel panel_page_count;
        private Label lbTitle;
        private Label lbPage;
        private LinkLabel lnkPrev;
        private LinkLabel lnkNext;
        private Label lbClose;

        /// <summary>
        /// 当前分组：-2 全部，-1 系统消息，0 应用消息，其他是消息类型编号
        /// </summary>
        private long currentType = -2;
        private int currentPage = 0;
        /// <summary>
        /// The last table loaded by ShowList; the next-page link and CreateFrmMessageShowNotify
        /// read it instead of querying again.
        /// </summary>
        private DataTable currentNotifys;

        public FrmDeskMessage(FrmApplicationDesk desk)
        {
            this.Frm_ApplicationDesk = desk;
            InitializeComponent();
            AppConfig.InitializeUI(this);
            // The menu and the list are filled only after InitializeComponent has created
            // panel_left and p_main.
            RefreshFrmMessageLeftMenu();
            ShowList();
        }

        private void InitializeComponent()
        {
            this.panel_left = new Panel();
            this.panel_right = new Panel();
            this.panel_top = new Panel();
            this.panel1 = new Panel();
            this.p_main = new Panel();
            this.plPager = new Panel();
            this.panel_page_count = new Panel();
            this.lbTitle = new Label();
            this.lbPage = new Label();
            this.lnkPrev = new LinkLabel();
            this.lnkNext = new LinkLabel();
            this.lbClose = new Label();

            this.lbTitle.Text = "消息中心";
            this.lbTitle.ForeColor = Color.White;
            this.lbTitle.Location = new Point(10, 8);
            this.lbTitle.AutoSize = true;
            this.lbClose.Text = "✕";
            this.lbClose.ForeColor = Color.White;
            this.lbClose.Cursor = Cursors.Hand;
            this.lbClose.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.lbClose.Location = new Point(700, 8);
            this.lbClose.Size = new Size(20, 20);
            this.lbClose.Click += delegate { this.Hide(); };

            this.panel_top.BackColor = Color.FromArgb(45, 120, 200);
            this.panel_top.Dock = DockStyle.Top;
            this.panel_top.Size = new Size(730, 32);
            this.panel_top.Name = "panel_top";
            this.panel_top.Controls.Add(this.lbTitle);
            this.panel_top.Controls.Add(this.lbClose);

            this.panel_left.BackColor = Color.FromArgb(236, 242, 248);
            this.panel_left.Dock = DockStyle.Left;
            this.panel_left.Width = 150;
            this.panel_left.Name = "panel_left";

            this.panel1.Dock = DockStyle.Top;
            this.panel1.Height = 6;
            this.panel1.Name = "panel1";

            this.p_main.AutoScroll = true;
            this.p_main.Dock = DockStyle.Fill;
            this.p_main.Name = "p_main";

            this.lnkPrev.Text = "上一页";
            this.lnkPrev.Location = new Point(10, 6);
            this.lnkPrev.AutoSize = true;
            this.lnkPrev.LinkClicked += delegate { if (currentPage > 0) { currentPage--; ShowList(); } };
            this.lnkNext.Text = "下一页";
            this.lnkNext.Location = new Point(70, 6);
            this.lnkNext.AutoSize = true;
            this.lnkNext.LinkClicked += delegate { if ((currentPage + 1) * PageSize < (currentNotifys == null ? 0 : currentNotifys.Rows.Count)) { currentPage++; ShowList(); } };
            this.lbPage.Location = new Point(0, 6);
            this.lbPage.AutoSize = true;
            this.panel_page_count.Dock = DockStyle.Right;
            this.panel_page_count.Width = 160;
            this.panel_page_count.Name = "panel_page_count";
            this.panel_page_count.Controls.Add(this.lbPage);
            this.plPager.Dock = DockStyle.Bottom;
            this.plPager.Height = 28;
            this.plPager.Name = "plPager";
            this.plPager.Controls.Add(this.lnkPrev);
            this.plPager.Controls.Add(this.lnkNext);
            this.plPager.Controls.Add(this.panel_page_count);

            this.panel_right.BackColor = Color.White;
            this.panel_right.Dock = DockStyle.Fill;
            this.panel_right.Name = "panel_right";
            this.panel_right.Controls.Add(this.p_main);
            this.panel_right.Controls.Add(this.panel1);
            this.panel_right.Controls.Add(this.plPager);

            this.ClientSize = new Size(730, 480);
            this.Controls.Add(this.panel_right);
            this.Controls.Add(this.panel_left);
            this.Controls.Add(this.panel_top);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = "FrmDeskMessage";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "消息中心";
        }

        #region 左边的类型菜单

        /// <summary>
        /// 重建左边的类型菜单（含未读数）
        /// </summary>
        public void RefreshFrmMessageLeftMenu()
        {
            // Calls from other threads are queued with BeginInvoke and return at once, so the
            // rebuild always runs on the UI thread.
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new MethodInvoker(RefreshFrmMessageLeftMenu));
                return;
            }
            long user = PublicValue.currentLoginedUser.ID;
            // The menu is rebuilt from scratch each time, so the counts and the highlight reflect
            // the current data.
            panel_left.Controls.Clear();
            int top = 10;
            // Each AddMenu call returns the next top. The fixed entries sit at 10, 38 and 66, and
            // the first type from T_NotifyType sits at 94.
            top = AddMenu("全部消息", -2, PublicFunction.GetNotifyCount(), top);
            top = AddMenu("系统消息", -1, Count("select count(1) from t_notifys where `IsDel` = 0 and `IsRead` = 0", user), top);
            top = AddMenu("应用消息", 0, Count("select count(1) from t_app_notifys where `IsDel` = 0 and `IsRead` = 0", user), top);
            DataTable types = SQLiteHelper.GetDataTable("select [UnifyId],[Name] from T_NotifyType");
            if (types != null)
            {
                foreach (DataRow dr in types.Rows)
                {
                    // An id that does not parse becomes -3, which matches none of the reserved
                    // groups -2, -1 and 0.
                    long typeId = Shove._Convert.StrToLong(dr["UnifyId"].ToString(), -3);
                    // Per-type unread counts come only from t_notifys. This matches
                    // GetNotifysPages, where a type filter applies to system messages alone.
                    int unread = Count("select count(1) from t_notifys where `IsDel` = 0 and `IsRead` = 0 and `TypeId` = " + typeId, user);
                    top = AddMenu(dr["Name"].ToString(), typeId, unread, top);
                }
            }
        }

        private int Count(string sql, long user)
        {
            int n = SQLiteHelper.ExecuteScalar(sql, user);
            return n < 0 ? 0 : n;
        }

        private int AddMenu(string text, long typeId, int unread, int top)
        {
            Label lb = new Label();
            // Three unread messages give "系统消息（3）"; zero leaves the plain name.
            lb.Text = unread > 0 ? string.Format("{0}（{1}）", text, unread) : text;
            lb.Location = new Point(10, top);
            lb.Size = new Size(130, 24);
            lb.Cursor = Cursors.Hand;
            lb.ForeColor = typeId == currentType ? Color.FromArgb(45, 120, 200) : Color.FromArgb(60, 60, 60);
            // Each label's handler keeps its own typeId. A click switches the group, goes back to
            // the first page, rebuilds the menu so the highlight moves, and reloads the list.
            lb.Click += delegate
            {
                currentType = typeId;
                currentPage = 0;
                RefreshFrmMessageLeftMenu();
                ShowList();
            };
            panel_left.Controls.Add(lb);
            return top + 28;
        }

        #endregion

        #region 消息列表

        /// <summary>
        /// 当前分组的全部消息（Id 从新到旧），详细页用它找上一条、下一条
        /// </summary>
        public DataTable GetNotifysPages()
        {
            long user = PublicValue.currentLoginedUser.ID;
            // Both selects return the same columns. The system select adds an empty ApplicationId
            // and Source 0; the app select keeps its ApplicationId and adds Source 1. This lets
            // union all join them.
            string system = "select n.[Id],n.[UnifyId],n.[TypeId],n.[Title],n.[Content],n.[DateTime],n.[ReaderCount],n.[SenderId],n.[LinkUrl],n.[IsDel],n.[IsRead],'' as [ApplicationId],0 as [Source],'系统消息' as [TypeName] from t_notifys n where n.[IsDel] = 0";
            string app = "select [Id],[UnifyId],[TypeId],[Title],[Content],[DateTime],[ReaderCount],[SenderId],[LinkUrl],[IsDel],[IsRead],[ApplicationId],1 as [Source],'应用消息' as [TypeName] from t_app_notifys where [IsDel] = 0";
            // 类型名称在共用库的 T_NotifyType 里
            DataTable types = SQLiteHelper.GetDataTable("select [UnifyId],[Name] from T_NotifyType");
            string sql;
            // -2 joins both tables and -1 and 0 each pick one table. Any other value filters the
            // system messages by TypeId through the n alias.
            if (currentType == -2) sql = system + " union all " + app;
            else if (currentType == -1) sql = system;
            else if (currentType == 0) sql = app;
            else sql = system + " and n.[TypeId] = " + currentType;
            // The outer select sorts the whole result by Id, newest first, across both tables.
            DataTable dt = SQLiteHelper.GetDataTable("select * from (" + sql + ") order by [Id] desc", user);
            if (dt != null && types != null)
            {
                foreach (DataRow dr in dt.Rows)
                {
                    DataRow[] type = types.Select("UnifyId = " + Shove._Convert.StrToLong(dr["TypeId"].ToString(), -3));
                    // Only system rows get their type name from T_NotifyType. App rows, and system
                    // rows with an unknown type, keep the constant name.
                    if (dr["Source"].ToString() == "0" && type.Length > 0) dr["TypeName"] = type[0]["Name"];
                }
            }
            return dt;
        }

        /// <summary>
        /// 重新读取并显示消息列表（有新消息时）
        /// </summary>
        public void BindNotify()
        {
            ShowList();
        }

        private void ShowList()
        {
            currentNotifys = GetNotifysPages();
            DisPalyTop(true);
            p_main.Controls.Clear();
            int total = currentNotifys == null ? 0 : currentNotifys.Rows.Count;
            // With 17 messages, (17 + 7) / 8 = 3 pages. With none there is still 1 page, shown as
            // "第 1/1 页，共 0 条".
            int pages = Math.Max(1, (total + PageSize - 1) / PageSize);
            lbPage.Text = string.Format("第 {0}/{1} 页，共 {2} 条", currentPage + 1, pages, total);
            if (total == 0) return;
            int top = 0;
            // On the third page (currentPage 2) of 17 messages, the loop runs while i <
            // Math.Min(17, 24), so only index 16 is shown.
            for (int i = currentPage * PageSize; i < Math.Min(total, (currentPage + 1) * PageSize); i++)
            {
                UC_MessageInformation uc = CreateItem(currentNotifys.Rows[i]);
                if (uc == null) continue;
                uc.Location = new Point(0, top);
                // Items take the panel's width, stack by their own heights, and stretch with the
                // panel.
                uc.Width = p_main.ClientSize.Width;
                uc.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
                p_main.Controls.Add(uc);
                top += uc.Height;
            }
        }

        private UC_MessageInformation CreateItem(DataRow dr)
        {
            bool onlyRegister = false;
            // An unparsable Id or UnifyId becomes -1, and unparsable flags and TypeId become 0;
            // the row's ApplicationId is passed through as text.
            return new UC_MessageInformation(this,
                Shove._Convert.StrToLong(dr["Id"].ToString(), -1),
                dr["TypeName"].ToString(),
                dr["Title"].ToString(),
                dr["Content"].ToString(),
                dr["DateTime"].ToString(),
                dr["ReaderCount"].ToString(),
                "",
                dr["SenderId"].ToString(),
                dr["LinkUrl"].ToString(),
                Shove._Convert.StrToInt(dr["IsDel"].ToString(), 0),
                Shove._Convert.StrToInt(dr["IsRead"].ToString(), 0),
                Shove._Convert.StrToInt(dr["TypeId"].ToString(), 0),
                Shove._Convert.StrToShort(dr["Source"].ToString(), 0),
                dr["ApplicationId"].ToString(),
                Shove._Convert.StrToLong(dr["UnifyId"].ToString(), -1),
                ref onlyRegister);
        }

        #endregion

        #region 详细内容

        /// <summary>
        /// 显示或隐藏列表部分（看详细内容时隐藏）
        /// </summary>
        public void DisPalyTop(bool display)
        {
            // List mode shows the list, the pager and the spacer, and detail mode hides them; the
            // top bar stays visible either way.
            p_main.Visible = display;
            plPager.Visible = display;
            panel1.Visible = display;
            panel_page_count.Visible = display;
            panel_top.Visible = true;
        }

        /// <summary>
        /// 显示详细内容时的布局：详细内容占满右边
        /// </summary>
        public void SetFrmMesssageDetailDisplay()
        {
            DisPalyTop(false);
            foreach (Control c in panel_right.Controls)
            {
                // The detail control is found only by the name webbrowser_detail; if panel_right
                // has none, nothing is docked.
                if (c.Name == "webbrowser_detail") c.Dock = DockStyle.Fill;
            }
        }

        /// <summary>
        /// 打开一条消息（通知窗口点击时）：系统消息在 t_notifys，应用消息在 t_app_notifys
        /// </summary>
        public void CreateFrmMessageShowNotify(long notify_id, bool is_system)
        {
            // is_system picks the system group (-1) or the app group (0), so the message is looked
            // up only among that table's rows.
            currentType = is_system ? -1 : 0;
            currentPage = 0;
            ShowList();
            if (currentNotifys == null) return;
            DataRow[] rows = currentNotifys.Select("Id = " + notify_id);
            // A message that is not in the loaded group, such as one marked IsDel, opens nothing.
            if (rows.Length == 0) return;
            UC_MessageInformation uc = CreateItem(rows[0]);
            // The item stays hidden in panel_right; it exists only so that its notify_Click opens
            // the detail for that row.
            uc.Visible = false;
            panel_right.Controls.Add(uc);
            uc.notify_Click(uc, EventArgs.Empty);
        }

        #endregion
    }
}
