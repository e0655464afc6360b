/*
 * Represents one message in the message center list as a clickable row, and drives the detail view
 * that opens from that row. The constructor stores the message's fields and maps the server's
 * source type to a local category; on load, InitNotify paints the summary and the read icon. A
 * click marks the message read, either in the local SQLite tables or through
 * PublicValue.messageLogics followed by a local update. It then either opens the message's http(s)
 * link or fills the HTML template and shows it in a WebBrowser inside the parent FrmDeskMessage,
 * with previous, next and back links. Previous or next loads the neighbouring row's fields into
 * this same control and replays the click, and deleting works on the same fields.
 */
using SolteVex.MessageClient;
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Windows.Forms;
using System.Drawing;

using Shove;

using SolteVex.Properties;

namespace SolteVex.SystemForms
{
    /// <summary>
    /// 消息中心中使用的消息模板
    /// </summary>
    public partial class UC_MessageInformation : UserControl
    {
        /// <summary>
        /// 消息类型
        /// </summary>
        enum _notifyType
        {
            /// <summary>
            /// The numeric values are local to this control; the server's _type codes 1, 2 and 3
            /// are mapped onto them in the constructor rather than cast.
            /// </summary>
            应用消息 = 0, 系统消息 = 1, 已删除消息 = 2
        }

        /// <summary>
        /// The owning message form, whose panels, pager and left menu this control hides, refreshes
        /// and fills when a message is opened or deleted.
        /// </summary>
        private FrmDeskMessage frmMessage;
        /// <summary>
        /// Local row Id in t_notifys or t_app_notifys, used in every local SQL statement; the
        /// delete handler rejects values below 1.
        /// </summary>
        public long notify_id;
        public string notify_type_name;
        public string notify_title;
        public string notify_content_cut_html;
        public string notify_date;
        public string notify_reader_count;
        public string notify_author;
        /// <summary>
        /// Holds the publisher passed to the constructor and is what the detail template shows;
        /// previous/next navigation replaces notify_author but not this field.
        /// </summary>
        public string author;
        public string notify_author_eims_id;
        public string notify_url;
        public int is_del;
        public int is_read;
        /// <summary>
        /// Values of zero or below, together with the type name "系统消息", send a click down the
        /// local-only read path in notify_Click.
        /// </summary>
        public int notify_type_id;
        public string notify_content_html;
        /// <summary>
        /// Decides which local table a message lives in: when it converts to a number greater than
        /// zero the app table is used, otherwise t_notifys.
        /// </summary>
        public string application_id;
        /// <summary>
        /// Server-side Id, passed to the messageLogics read-count calls; the local Id in notify_id
        /// is used for SQL instead.
        /// </summary>
        public long notify_unifyID;

        /// <summary>
        /// 当前模板的消息类型
        /// </summary>
        _notifyType current_notify_type = _notifyType.系统消息;


        /// <summary>
        /// 实例化消息模板 (程序启动时唯一register信息时使用)
        /// </summary>
        /// <param name="frmMessage">窗体实例</param>
        /// <param name="notify_id">消息ID</param>
        /// <param name="notify_type_name">消息类型</param>
        /// <param name="notify_title">消息标题</param>
        /// <param name="notify_content">消息概览</param>
        /// <param name="notify_date">消息生成时间</param>
        /// <param name="notify_reader_count">消息同步次数</param>
        /// <param name="notify_author">消息发布者</param>
        /// <param name="notify_author_eims_id">消息发布者在犀牛云的ID</param>
        /// <param name="notify_url">消息链接地址</param>
        /// <param name="is_del">消息是否删除</param>
        /// <param name="is_read">消息是否已读</param>
        /// <param name="notify_type_id">消息类型ID-与服务器统一</param>
        /// <param name="_type">消息来源类型-与服务器统一</param>
        /// <param name="application_id">来源应用Id</param>
        /// <param name="notify_unifyID">服务器端的ID</param>
        /// <param name="onlyRegister">是否只用于注册消息中心</param>
        public UC_MessageInformation(FrmDeskMessage frmMessage,
            long notify_id,
            string notify_type_name,
            string notify_title,
            string notify_content,
            string notify_date,
            string notify_reader_count,
            string notify_author,
            string notify_author_eims_id,
            string notify_url,
            int is_del,
            int is_read,
            int notify_type_id,
            short _type,
            string application_id,
            long notify_unifyID,
            ref bool onlyRegister)
        {
            // The designer controls must exist before the style flags are set and before the label
            // handlers below are attached.
            InitializeComponent();

            // User painting, painting everything in WM_PAINT and double buffering together reduce
            // flicker when many of these rows are drawn in the list.
            this.SetStyle(ControlStyles.UserPaint, true);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.DoubleBuffer, true);

            this.frmMessage = frmMessage;
            this.notify_id = notify_id;
            this.notify_type_name = notify_type_name;
            // The list row gets a shortened title and an HTML-stripped, shortened summary, while
            // the full HTML is kept in notify_content_html for the detail view.
            this.notify_title = _String.Cut(notify_title, 40);
            this.notify_content_cut_html = _String.HtmlTextCut(notify_content, 91);
            this.notify_content_html = notify_content;
            this.notify_date = notify_date;
            this.notify_reader_count = notify_reader_count;
            this.notify_author = notify_author;
            this.author = notify_author;
            this.notify_author_eims_id = notify_author_eims_id;
            this.notify_url = notify_url;
            this.is_del = is_del;
            this.is_read = is_read;
            this.notify_type_id = notify_type_id;
            this.application_id = application_id;
            this.notify_unifyID = notify_unifyID;

            // Server code 1 maps to 应用消息, 2 to 系统消息 and 3 to 已删除消息; any other value leaves the
            // default 系统消息 from the field initialiser.
            switch (_type)
            {
                case 1:
                    this.current_notify_type = _notifyType.应用消息;
                    break;
                case 2:
                    this.current_notify_type = _notifyType.系统消息;
                    break;
                case 3:
                    this.current_notify_type = _notifyType.已删除消息;
                    break;
            }


            // Type name, title, the info link and the "more" panel all lead to the same
            // open-and-mark-read handler; only the delete link has its own handler.
            this.Load += new EventHandler(UC_MessageInformation_Load);
            lb_notify_type_name.Click += new EventHandler(notify_Click);
            lb_notify_title.Click += new EventHandler(notify_Click);
            link_info.Click += new EventHandler(notify_Click);
            pl_notify_more.Click += new EventHandler(notify_Click);
            link_delete.Click += new EventHandler(link_delete_Click);
        }

        /// <summary>
        /// 删除消息链接
        /// </summary>
        private void link_delete_Click(object sender, EventArgs e)
        {
            // Ids below 1 cannot name a stored row, so the user is told and nothing is built or
            // run.
            if (notify_id < 1)
            {
                ShoveMessageBox sb = new ShoveMessageBox("获取消息ID失败, 请重试", "系统提示", MessageBoxButtons.OK);
                sb.ShowDialog();
                return;
            }

            string _sql = string.Empty;
            // A message already flagged as deleted (is_del == 1) is removed for good, while any
            // other message is only flagged IsDel = 1 so it moves to the deleted list. The table
            // is chosen by application_id, e.g. "12" gives t_app_notifys and an empty value gives
            // t_notifys.
            if (is_del == 1)
            {   //是否是应用消息
                if (_Convert.StrToLong(application_id, -1) > 0)
                {
                    _sql = string.Format("delete from t_app_notifys where `Id` = {0}", notify_id.ToString());
                }
                else
                {
                    _sql = string.Format("delete from t_notifys where `Id` = {0}", notify_id.ToString());
                }
            }
            else
            {
                if (_Convert.StrToLong(application_id, -1) > 0)
                {
                    _sql = string.Format("update t_app_notifys set `IsDel` = 1 where `Id` = {0}", notify_id.ToString());
                }
                else
                {
                    _sql = string.Format("update t_notifys set `IsDel` = 1 where `Id` = {0}", notify_id.ToString());
                }
            }

            // The statement is built first but runs only after the user answers Yes; answering No
            // leaves the database and the row unchanged.
            ShoveMessageBox sbox = new ShoveMessageBox("确定删除选中项?", "系统提示", MessageBoxButtons.YesNo, ShoveMessageBoxIcon.Information);
            if (sbox.ShowDialog() == DialogResult.Yes)
            {
                // On success the left menu counts and the desktop's new-message indicator are
                // refreshed, and this row is hidden rather than removed from its parent.
                if (SQLiteHelper.ExecuteNonQuery(_sql, PublicValue.currentLoginedUser.ID) == false)
                {
                    ShoveMessageBox sb = new ShoveMessageBox("删除失败, 请重试", "系统提示", MessageBoxButtons.OK, ShoveMessageBoxIcon.Error);
                    sb.ShowDialog();
                }
                else
                {
                    ShoveMessageBox sb = new ShoveMessageBox("删除成功", "系统提示", MessageBoxButtons.OK, ShoveMessageBoxIcon.success);
                    sb.ShowDialog();
                    frmMessage.RefreshFrmMessageLeftMenu();
                    frmMessage.Frm_ApplicationDesk.SetNotifyNewPicBoxDisplay();
                    this.Visible = false;
                }
            }
        }

        /// <summary>
        /// 将当前窗体上的消息全部设置为已读ALL
        /// </summary>
        /// <param name="para">参数信息</param>
        private void frmMessage_SetALLRead(MessageParameter para)
        {
            // Expects a comma-separated id list, possibly with quoted items, and the rows
            // currently shown.
            string _ids = para.ids;
            DataTable source_list = para.sourcelist;

            List<string> _safe_ids = new List<string>();
            // Each item is trimmed of spaces and single quotes and kept only if it parses as a
            // long, so the IN list holds only integers; e.g. "'4', 7,x" yields "4,7". A null list
            // gives no ids.
            foreach (string _id in (_ids ?? string.Empty).Split(','))
            {
                long _value;
                if (long.TryParse(_id.Trim().Trim('\''), out _value))
                    _safe_ids.Add(_value.ToString());
            }

            StringBuilder _sql = new StringBuilder();
            if (source_list != null && source_list.Rows.Count > 0)
            {
                // Only system messages are marked read locally here, and only when there is at
                // least one valid id and a non-empty source list; every listed row gets IsRead = 1
                // and its ReaderCount raised by one, treating NULL as 0.
                if (para.notity_from.Equals("系统消息") && _safe_ids.Count > 0)
                {
                    _sql.Append(string.Format("update t_notifys set `IsRead` = 1,`ReaderCount` = ifnull(`ReaderCount`,0) + 1 where `Id` in ({0}) ", string.Join(",", _safe_ids)));
                    SQLiteHelper.ExecuteNonQuery(_sql.ToString(), PublicValue.currentLoginedUser.ID);
                }
                else
                {
                    //应用消息通过接口统一提交到服务器，此处无需提交是否已读
                }
            }    
        }

        /// <summary>
        /// 标题消息'已读'
        /// </summary>
        public void notify_Click(object sender, EventArgs e)
        {
            // Scrolls the list back to the top, keeping the horizontal position, before the list
            // is hidden or refreshed.
            frmMessage.p_main.AutoScrollPosition = new Point(frmMessage.p_main.AutoScrollPosition.X, 0);

            #region 文本和图标设置为已读样式以及设置阅读量，并修改本地数据库
            // Local-only system messages (no server type id) are counted in SQLite alone: the
            // count is raised by one and read back, so the label shows the stored value rather
            // than a local guess.
            if (notify_type_id <= 0 && notify_type_name == "系统消息")
            {
                SQLiteHelper.ExecuteNonQuery("update t_notifys set `IsRead` = 1,`ReaderCount` = ifnull(`ReaderCount`,0) + 1 where `Id` = " + notify_id.ToString(), PublicValue.currentLoginedUser.ID);

                is_read = 1;
                pb_read_state.Image = Resources.notify_read_1;

                notify_reader_count = SQLiteHelper.ExecuteScalar("select `ReaderCount` from t_notifys where `Id` = " + notify_id.ToString(), PublicValue.currentLoginedUser.ID).ToString();
                lb_notify_reader_count.Text = notify_reader_count;
                lb_notify_reader_count.ForeColor = Color.Gray;
                lb_notify_reader_count.Cursor = Cursor.Current;
                // Removing a newly created delegate still detaches the handler added in
                // InitNotify, because delegates compare equal by target and method; if none was
                // attached nothing happens. This ends the "未同步" click behaviour.
                lb_notify_reader_count.Click -= new EventHandler(lb_notify_reader_count_Click);
            }
            else
            {
                long new_read_count = 0;
                string message = "";
                int result = 0;
                string sql_table_name = "";
                // Server-backed messages report the read to the server first. Deleted messages use
                // application_id to pick between the app and system calls and tables, the same
                // rule the delete handler uses.
                if (this.current_notify_type == _notifyType.应用消息)
                {
                    result = PublicValue.messageLogics.set_application_notify_read_count(this.notify_unifyID, ref new_read_count, ref message);
                    sql_table_name = "t_app_notifys";
                }
                else if (this.current_notify_type == _notifyType.系统消息)
                {
                    result = PublicValue.messageLogics.set_notify_read_count(this.notify_unifyID, ref new_read_count, ref message);
                    sql_table_name = "t_notifys";
                }
                else if (this.current_notify_type == _notifyType.已删除消息)
                {
                    if (_Convert.StrToLong(application_id, -1) > 0)
                    {
                        result = PublicValue.messageLogics.set_application_notify_read_count(this.notify_unifyID, ref new_read_count, ref message);
                        sql_table_name = "t_app_notifys";
                    }
                    else
                    {
                        result = PublicValue.messageLogics.set_notify_read_count(this.notify_unifyID, ref new_read_count, ref message);
                        sql_table_name = "t_notifys";
                    }
                }


                // A result of zero or more counts as success: the new count from the server is
                // shown and written locally along with IsRead = 1.
                if (result >= 0)
                {
                    this.notify_reader_count = new_read_count.ToString();

                    is_read = 1;
                    pb_read_state.Image = Resources.notify_read_1;
                    lb_notify_reader_count.Text = notify_reader_count;
                    lb_notify_reader_count.ForeColor = Color.Gray;
                    lb_notify_reader_count.Cursor = Cursor.Current;
                    lb_notify_reader_count.Click -= new EventHandler(lb_notify_reader_count_Click);

                    SQLiteHelper.ExecuteNonQuery("update " + sql_table_name + " set `IsRead` = 1,`ReaderCount` = " + this.notify_reader_count + " where `Id` = " + notify_id.ToString(), PublicValue.currentLoginedUser.ID);
                }
                else if (result == -2)
                {
                    ShoveMessageBox sb = new ShoveMessageBox("消息已被删除或者不存在", "系统提示");
                    sb.ShowDialog();

                    SQLiteHelper.ExecuteNonQuery("delete from " + sql_table_name + " where `Id` = " + notify_id.ToString(), PublicValue.currentLoginedUser.ID);
                    this.Visible = false;
                    frmMessage.RefreshFrmMessageLeftMenu();
                    frmMessage.Frm_ApplicationDesk.SetNotifyNewPicBoxDisplay();
                    return;
                }
            }
            #endregion


            // Refreshed after any read change so unread counts and the desktop indicator match the
            // database before the content is shown.
            frmMessage.RefreshFrmMessageLeftMenu();
            frmMessage.Frm_ApplicationDesk.SetNotifyNewPicBoxDisplay();

            frmMessage.DisPalyTop(false);

            // A message with a link opens it externally instead of showing the template. Only
            // absolute http or https addresses pass; anything else, or a failure to start the
            // process, shows an error and returns.
            if (!string.IsNullOrEmpty(notify_url))
            {
                Uri _uri;
                if (!Uri.TryCreate(notify_url.Trim(), UriKind.Absolute, out _uri)
                    || (_uri.Scheme != Uri.UriSchemeHttp && _uri.Scheme != Uri.UriSchemeHttps))
                {
                    ShoveMessageBox _sb = new ShoveMessageBox("消息链接地址有误, 请稍后再试", "系统提示");
                    _sb.ShowDialog();
                    return;
                }

                try
                {
                    System.Diagnostics.Process.Start(_uri.AbsoluteUri);
                }
                catch
                {
                    ShoveMessageBox _sb = new ShoveMessageBox("消息链接地址有误, 请稍后再试", "系统提示");
                    _sb.ShowDialog();
                    return;
                }

                frmMessage.p_main.AutoScrollPosition = new Point(0, 0);
                return;
            }

            #region 消息内容加载

            // The template text is loaded first, but the file at Msg_template_path must also
            // exist; an empty template or a missing file stops with an install error.
            string html = AppConfig.Msg_template_html();

            if (!System.IO.File.Exists(AppConfig.Msg_template_path) || html == "")
            {
                ShoveMessageBox _sb = new ShoveMessageBox("模板文件不存在, 请检查安装是否完全", "系统提示");
                _sb.ShowDialog();

                return;
            }

            try
            {
                // Bracketed placeholders are replaced with the user and message values; an empty
                // company name or title gets a fixed fallback text, and a date that cannot be
                // converted shows as 1900-01-01 00:00. Any exception during substitution is
                // reported as a damaged template.
                html = html.Replace("[notity_user_id]", PublicValue.currentLoginedUser.ID.ToString());
                html = html.Replace("[notity_user_company]", PublicValue.currentLoginedUser.company_name == "" ? "暂无公司名称" : PublicValue.currentLoginedUser.company_name);
                html = html.Replace("[notify_title]", notify_title == "" ? "无标题" : notify_title);
                html = html.Replace("[notify_date]", _Convert.StrToDateTime(notify_date, "1900-01-01 00:00").ToString("yyyy-MM-dd HH:mm"));
                html = html.Replace("[notify_author]", this.author);
                html = html.Replace("[notify_read_count]", notify_reader_count);
                html = html.Replace("[notify_content]", notify_content_html);
            }
            catch
            {
                ShoveMessageBox _sb = new ShoveMessageBox("模板文件已损坏, 请重新安装", "系统提示");
                _sb.ShowDialog();
                return;
            }

            // Removes the previous detail browser before a new one is added under the same name,
            // so the right panel holds at most one "webbrowser_detail". The list panels are hidden
            // next so the browser can fill the area.
            ClearFrmMessageControls_webbrowser();
            SetFrmMessageControlsHide();

            // Browser shortcuts and the context menu are turned off. The name set here is the key
            // that ClearFrmMessageControls_webbrowser looks for on the next open.
            WebBrowser _wb = new WebBrowser();
            _wb.Dock = DockStyle.Fill;
            _wb.DocumentText = html;
            _wb.Name = "webbrowser_detail";
            _wb.WebBrowserShortcutsEnabled = false;
            _wb.IsWebBrowserContextMenuEnabled = false;

            CreateFrmMessageControlsPages(_wb, this.notify_id);

            frmMessage.panel_right.Controls.Add(_wb);

            #endregion
        }

        /// <summary>
        /// 初始化
        /// </summary>
        private void UC_MessageInformation_Load(object sender, EventArgs e)
        {
            // Labels are filled before their colours are set; the colours are applied on Load
            // instead of in the designer.
            InitNotify();
            lb_notify_type_name.ForeColor = Color.FromArgb(45, 101, 162);
            lb_notify_title.ForeColor = Color.FromArgb(52, 52, 54);
            this.lb_notify_content.ForeColor = Color.FromArgb(103, 103, 103);
        }

        /// <summary>
        /// 消息未同步时支持修改
        /// </summary>
        private void lb_notify_reader_count_Click(object sender, EventArgs e)
        {
            // Only attached while the reader count shows "未同步", so clicking that label runs the
            // same open-and-mark-read path as the title.
            notify_Click(sender, e);
        }

        #region 初始化消息

        private void InitNotify()
        {
            // Fills the row labels from the fields. The date is shown with seconds here, unlike
            // the minute precision of the detail template.
            lb_notify_type_name.Text = "【" + this.notify_type_name + "】";
            lb_notify_title.Text = notify_title;
            this.lb_notify_content.Text = notify_content_cut_html;
            lb_notify_date.Text = _Convert.StrToDateTime(notify_date, "1900-01-01 00:00").ToString("yyyy-MM-dd HH:mm:ss");

            lb_notify_reader_count.Text = notify_reader_count;
            // A count that is zero or not a number is shown as "未同步" in blue with a hand cursor
            // and becomes clickable; notify_Click removes this handler again once a count is
            // stored.
            if (_Convert.StrToInt(notify_reader_count, 0) == 0)
            {
                lb_notify_reader_count.Text = "未同步";
                lb_notify_reader_count.ForeColor = Color.MediumBlue;
                lb_notify_reader_count.Cursor = Cursors.Hand;
                lb_notify_reader_count.Click += new EventHandler(lb_notify_reader_count_Click);
            }

            lb_notify_author.Text = "发布者：" + notify_author;
            lb_notify_author_eims_id.Text = "发布者 犀牛云账号：" + notify_author_eims_id;

            //更改已读图片
            pb_read_state.Size = new Size(15, 15);
            // The 15x15 read-state icon sits 15 pixels right of the title's current width, so it
            // follows the title length; is_read == 1 picks the read image, any other value the
            // unread one.
            pb_read_state.Location = new Point((lb_notify_title.Location.X + lb_notify_title.Width + 15), 3);
            if (this.is_read == 1)
                pb_read_state.Image = Resources.notify_read_1;
            else
                pb_read_state.Image = Resources.notify_read_0;
        }
        #endregion

        #region 获取新消息详细窗体所要的数据
        /// <summary>
        /// 隐藏消息中心左边面板
        /// </summary>
        private void SetFrmMessageControlsHide()
        {
            // Hides the pager, list and top panels so the detail browser docked in panel_right is
            // the only visible content; link_back_Click brings the list back.
            frmMessage.plPager.Visible = false;
            frmMessage.p_main.Visible = false;
            frmMessage.panel_top.Visible = false;
            frmMessage.panel_page_count.Visible = false;
            frmMessage.panel1.Visible = false;
        }

        /// <summary>
        /// Builds the 28-pixel bottom bar inside the detail browser with previous, next and back
        /// links. The bar is skipped entirely, back link included, when GetNotifysPages returns
        /// null or no rows.
        /// </summary>
        private void CreateFrmMessageControlsPages(WebBrowser wb, long not_id)
        {
            ClearFrmMessageCOntrols_Panel();

            DataTable source_sort = frmMessage.GetNotifysPages();

            if (source_sort == null || source_sort.Rows.Count < 1)
                return;

            Panel _panel = new Panel();
            _panel.Name = "temp_panel";
            _panel.Anchor = AnchorStyles.None;
            _panel.Height = 28;
            _panel.BackColor = Color.Transparent;
            _panel.Dock = DockStyle.Bottom;


            #region 上一条

            //找到比nid大的中最小的
            DataRow[] drs_up = source_sort.Select("Id > " + not_id.ToString(), " Id desc");

            // "上一条" is the smallest Id above the current one: the rows above are sorted
            // descending, so the last element is the nearest. With Ids 3, 5, 8, 10 and current 5,
            // the matches are 10, 8 and 8 is chosen. The link stays hidden when nothing is above.
            LinkLabel link_up = new LinkLabel();
            link_up.LinkBehavior = LinkBehavior.NeverUnderline;
            link_up.Anchor = AnchorStyles.Left;
            link_up.Location = new Point(60, 8);
            link_up.Width = 300;
            link_up.Visible = false;
            link_up.LinkColor = Color.Gray;
            if (drs_up.Length > 0)      //有上一条
            {
                link_up.Text = "上一条：" + _String.Cut(drs_up[drs_up.Length - 1]["Title"].ToString(), 18);
                // The whole DataRow goes into Tag so link_upDwon_Click can reload every field from
                // it without another query.
                link_up.Tag = drs_up[drs_up.Length - 1];
                link_up.Click += new EventHandler(link_upDwon_Click);
                link_up.Visible = true;
            }
            _panel.Controls.Add(link_up);

            #endregion

            #region 下一条

            //找到比nid小的中最大的
            DataRow[] drs_down = source_sort.Select("Id < " + not_id.ToString(), " Id desc");

            // "下一条" is the largest Id below the current one: matches sorted descending put the
            // nearest first, so with Ids 3, 5, 8, 10 and current 5 the result is 3.
            LinkLabel link_down = new LinkLabel();
            link_down.Width = 300;
            link_down.LinkBehavior = LinkBehavior.NeverUnderline;
            link_down.Anchor = AnchorStyles.Right;
            link_down.Location = new Point(-230, 8);
            link_down.Visible = false;
            link_down.LinkColor = Color.Gray;
            if (drs_down.Length > 0)
            {
                link_down.Text = "下一条：" + _String.Cut(drs_down[0]["Title"].ToString(), 18);
                link_down.Tag = drs_down[0];
                link_down.Click += new EventHandler(link_upDwon_Click);
                link_down.Visible = true;
            }
            _panel.Controls.Add(link_down);

            #endregion

            #region 返回
            LinkLabel link_back = new LinkLabel();
            link_back.Text = "返回";
            link_back.Width = 30;
            link_back.LinkBehavior = LinkBehavior.NeverUnderline;
            link_back.Anchor = AnchorStyles.Right;
            link_back.Location = new Point(120, 8);
            link_back.Click += new EventHandler(link_back_Click);
            link_back.LinkColor = Color.Gray;
            _panel.Controls.Add(link_back);
            #endregion

            wb.Controls.Add(_panel);
        }

        /// <summary>
        /// 清除消息中心
        /// </summary>
        private void ClearFrmMessageControls_webbrowser()
        {
            // Removes by the name given to the detail browser in notify_Click; when none is
            // present nothing changes.
            if (frmMessage.panel_right.Controls.ContainsKey("webbrowser_detail"))
                frmMessage.panel_right.Controls.RemoveByKey("webbrowser_detail");
        }

        /// <summary>
        /// 清除浏览器中关于上下条记录的panel
        /// </summary>
        private void ClearFrmMessageCOntrols_Panel()
        {
            // Looks up the bar by the name "temp_panel" that CreateFrmMessageControlsPages
            // assigns, and removes it from panel_right when found.
            if (frmMessage.panel_right.Controls.ContainsKey("temp_panel"))
                frmMessage.panel_right.Controls.RemoveByKey("temp_panel");
        }

        /// <summary>
        /// 创建消息来源文本
        /// </summary>
        /// <param name="application_id">应用Id</param>
        private string CreateApplicationSource(string application_id)
        {
            // A value that cannot be converted becomes -1 in the lookup. The first matching
            // application's Name plus "消息中心" is returned, and a fixed default source text when no
            // row matches.
            long _application_id = _Convert.StrToLong(application_id, -1);
            DataTable _source = SQLiteHelper.GetDataTable("select `Name` from t_applications where `UnifyId` = " + _application_id.ToString());
            if (_source != null && _source.Rows.Count > 0)
                return _source.Rows[0][0].ToString() + "消息中心";
            return "犀牛云";
        }

        #endregion

        #region 浏览器button事件

        /// <summary>
        /// 返回到消息列表
        /// </summary>
        private void link_back_Click(object sender, EventArgs e)
        {
            // Restores the list view after the detail view, scrolls to the top and shows the top
            // area again.
            frmMessage.SetFrmMesssageDetailDisplay();
            frmMessage.p_main.AutoScrollPosition = new Point(0, 0);
            frmMessage.panel1.Visible = true;

            frmMessage.DisPalyTop(true);
        }

        private void link_upDwon_Click(object sender, EventArgs e)
        {
            // The sender is always one of the previous/next links, whose Tag holds the
            // neighbouring DataRow.
            LinkLabel link = (LinkLabel)sender;

            if (link != null)
            {
                DataRow _row = (DataRow)link.Tag;
                // Replaces this control's fields with the neighbouring row's values, so the same
                // instance now stands for that message. An Id that cannot be converted becomes 0,
                // and TypeId or UnifyID become -1.
                this.notify_id = _Convert.StrToLong(_row["Id"].ToString(), 0);

                this.notify_title = _row["Title"].ToString();
                this.notify_content_cut_html = _String.HtmlTextCut(_row["Content"].ToString(), 91);
                this.notify_content_html = _row["Content"].ToString();
                this.notify_date = _row["DateTime"].ToString();
                this.notify_reader_count = _row["ReaderCount"].ToString();
                this.notify_author = CreateApplicationSource(_row["Id"].ToString());
                this.notify_author_eims_id = _row["SenderId"].ToString();
                this.notify_url = _row["LinkUrl"].ToString();
                // IsDel and IsRead may come back as boolean text or as 1, so both "true" (any
                // case) and "1" count as set, and anything else as 0.
                this.is_del = (_row["IsDel"].ToString().ToLower() == "true" || _row["IsDel"].ToString() == "1") ? 1 : 0;
                this.is_read = (_row["IsRead"].ToString().ToLower() == "true" || _row["IsRead"].ToString() == "1") ? 1 : 0;
                this.notify_type_id = _Convert.StrToInt(_row["TypeId"].ToString(), -1);
                this.application_id = _row["applicationId"].ToString();
                this.notify_unifyID = _Convert.StrToLong(_row["UnifyID"].ToString(), -1);

                // Replays the normal open path for the neighbour, so it is marked read, counted
                // and shown, and the bottom bar is rebuilt around its Id.
                this.notify_Click(sender, e);
            }
        }
        #endregion


    }
}
