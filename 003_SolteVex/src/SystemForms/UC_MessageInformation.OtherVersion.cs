/*
 * Draws one message row in FrmDeskMessage's list: a cut title and content, the date, the read
 * count and a read-state icon. A click marks the message as read. A system message with no type id
 * is marked only in the local SQLite table; others go through PublicValue.messageLogics by
 * notify_unifyID. The click then opens either the message's http or https link in the browser, or
 * a detail page built from an HTML template inside the form's right panel with previous, next and
 * back links. Delete flags the local row as deleted, or removes it if it was already flagged. The
 * control works directly on FrmDeskMessage's panels.
 */
using SolteVex.MessageClient;
namespace SolteVex.SystemForms
{
    using Shove;
    using SolteVex.Properties;
    using System;
    using System.ComponentModel;
    using System.Data;
    using System.Diagnostics;
    using System.Drawing;
    using System.IO;
    using System.Windows.Forms;
    using TelviRen;

    public class UC_MessageInformation : UserControl
    {
        private Panel panel_title_split_background;
        private Label lb_notify_type_name;
        private Label lb_notify_title;
        private Panel pl_notify_more;
        private Label lb_notify_date;
        private Label lb_notify_reader_count;
        private Label lb_notify_author;
        private Label lb_notify_author_eims_id;
        private ShoveSpacingLabel lb_notify_content;
        private Panel pl_other;
        private LinkLabel link_delete;
        private Label label1;
        private PictureBox pb_read_state;
        private LinkLabel link_info;
        private IContainer components = null;
        private FrmDeskMessage frmMessage = null;
        /// <summary>
        /// These public fields hold the message being shown. link_upDwon_Click overwrites them, so
        /// one control can open other messages in turn.
        /// </summary>
        public string application_id;
        public string author;
        public string notify_author;
        public string notify_author_eims_id;
        public string notify_content_cut_html;
        public string notify_content_html;
        private _notifyType current_notify_type = _notifyType.系统消息;
        public string notify_date;
        public long notify_id;
        public string notify_reader_count;
        public string notify_title;
        public string notify_type_name;
        public int notify_type_id;
        public string notify_url;
        public long notify_unifyID = 0;
        public int is_del;
        public int is_read;

        public UC_MessageInformation(FrmDeskMessage frmMessage, long notify_id, string notify_type_name, string notify_title, string notify_content, string notify_date, string notify_reader_count, string notify_author, string notify_author_eims_id, string notify_url, int is_del, int is_read, int notify_type_id, short _type, string application_id, long notify_unifyID)
        {
            this.InitializeComponent();
            // The control paints itself into a buffer, so redraws do not flicker.
            this.SetStyle(ControlStyles.UserPaint, true);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.DoubleBuffer, true);
            this.frmMessage = frmMessage;
            this.notify_id = notify_id;
            this.notify_type_name = notify_type_name;
            this.notify_title = _String.Cut(notify_title, 40);
            // Only the display copies are cut. notify_content_html keeps the full content for the
            // detail page.
            this.notify_content_cut_html = _String.HtmlTextCut(notify_content, 0x5b);
            this.notify_content_html = notify_content;
            this.notify_date = notify_date;
            this.notify_reader_count = notify_reader_count;
            this.notify_author = notify_author;
            // author keeps the constructor's author for the detail template. notify_author is
            // replaced with an application source name when paging to another message.
            this.author = notify_author;
            this.notify_author_eims_id = notify_author_eims_id;
            this.notify_url = notify_url;
            this.is_del = is_del;
            this.is_read = is_read;
            this.notify_type_id = notify_type_id;
            this.application_id = application_id;
            this.notify_unifyID = notify_unifyID;
            // _type 1 is an application message, 2 a system message and 3 a deleted message. Any
            // other value keeps the default, 系统消息.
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
            this.Load += new EventHandler(this.UC_MessageInformation_Load);
            // The type name, title, info link and more panel all open the message. The read-count
            // label is wired separately in InitNotify, and only while the count is unsynced.
            this.lb_notify_type_name.Click += new EventHandler(this.notify_Click);
            this.lb_notify_title.Click += new EventHandler(this.notify_Click);
            this.link_info.Click += new EventHandler(this.notify_Click);
            this.pl_notify_more.Click += new EventHandler(this.notify_Click);
            this.link_delete.Click += new EventHandler(this.link_delete_Click);
        }

        private void link_delete_Click(object sender, EventArgs e)
        {
            // An id below 1 is reported and no statement is run.
            if (this.notify_id < 1L)
            {
                ShoveMessageBox box = new ShoveMessageBox("获取消息ID失败, 请重试", "系统提示", MessageBoxButtons.OK);
                box.ShowDialog();
            }
            else
            {
                string cmdText = string.Empty;
                // A message already flagged as deleted (is_del 1) is removed from its table;
                // otherwise it is only flagged IsDel = 1. A positive application_id selects
                // t_app_notifys, and anything else, including unparseable text, selects t_notifys.
                // Example: is_del 0 and application_id "12" give the IsDel update on
                // t_app_notifys.
                if (this.is_del == 1)
                {
                    if (_Convert.StrToLong(this.application_id, -1L) > 0L)
                    {
                        cmdText = string.Format("delete from t_app_notifys where `Id` = {0}", this.notify_id.ToString());
                    }
                    else
                    {
                        cmdText = string.Format("delete from t_notifys where `Id` = {0}", this.notify_id.ToString());
                    }
                }
                else if (_Convert.StrToLong(this.application_id, -1L) > 0L)
                {
                    cmdText = string.Format("update t_app_notifys set `IsDel` = 1 where `Id` = {0}", this.notify_id.ToString());
                }
                else
                {
                    cmdText = string.Format("update t_notifys set `IsDel` = 1 where `Id` = {0}", this.notify_id.ToString());
                }
                ShoveMessageBox box4 = new ShoveMessageBox("确定删除选中项?", "系统提示", MessageBoxButtons.YesNo, ShoveMessageBoxIcon.Information);
                // The statement is built first but runs only if the user confirms with Yes.
                if (box4.ShowDialog() == DialogResult.Yes)
                {
                    if (!SQLiteHelper.ExecuteNonQuery(cmdText, PublicValue.currentLoginedUser.ID))
                    {
                        ShoveMessageBox box2 = new ShoveMessageBox("删除失败, 请重试", "系统提示", MessageBoxButtons.OK, ShoveMessageBoxIcon.Error);
                        box2.ShowDialog();
                    }
                    else
                    {
                        ShoveMessageBox box3 = new ShoveMessageBox("删除成功", "系统提示", MessageBoxButtons.OK, ShoveMessageBoxIcon.success);
                        box3.ShowDialog();
                        // After a success, the left menu and the desk's new-message icon are
                        // refreshed, and this row is hidden rather than removed from its parent.
                        this.frmMessage.RefreshFrmMessageLeftMenu();
                        this.frmMessage.Frm_ApplicationDesk.SetNotifyNewPicBoxDisplay();
                        base.Visible = false;
                    }
                }
            }
        }

        public void notify_Click(object sender, EventArgs e)
        {
            this.frmMessage.p_main.AutoScrollPosition = new Point(this.frmMessage.p_main.AutoScrollPosition.X, 0);
            long read_count = 0L;
            string ret_info = "";
            // A system message without a type id is counted only locally. ReaderCount is
            // incremented, with null counted as 0, then read back for display. Every other message
            // asks the server through messageLogics and copies the returned count into the local
            // row.
            if ((this.notify_type_id <= 0) && (this.notify_type_name == "系统消息"))
            {
                SQLiteHelper.ExecuteNonQuery("update t_notifys set `IsRead` = 1,`ReaderCount` = ifnull(`ReaderCount`,0) + 1 where `Id` = " + this.notify_id.ToString(), PublicValue.currentLoginedUser.ID);
                this.is_read = 1;
                this.pb_read_state.Image = Resources.notify_read_1;
                this.notify_reader_count = SQLiteHelper.ExecuteScalar("select `ReaderCount` from t_notifys where `Id` = " + this.notify_id.ToString(), PublicValue.currentLoginedUser.ID).ToString();
                this.lb_notify_reader_count.Text = this.notify_reader_count;
                this.lb_notify_reader_count.ForeColor = ColorTranslator.FromHtml("Gray");
                this.lb_notify_reader_count.Cursor = Cursor.Current;
                // Once the message is read, the count label stops acting as a link. Removing the
                // handler has no effect if InitNotify never added it.
                this.lb_notify_reader_count.Click -= new EventHandler(this.lb_notify_reader_count_Click);
            }
            else
            {
                int set_count = 0;
                string table_name = "";
                // The remote call and the local table follow the message kind. Application
                // messages use t_app_notifys and system messages use t_notifys. Deleted messages
                // choose by whether application_id parses to a positive number.
                if (this.current_notify_type == _notifyType.应用消息)
                {
                    set_count = PublicValue.messageLogics.set_application_notify_read_count(this.notify_unifyID, ref read_count, ref ret_info);
                    table_name = "t_app_notifys";
                }
                else if (this.current_notify_type == _notifyType.系统消息)
                {
                    set_count = PublicValue.messageLogics.set_notify_read_count(this.notify_unifyID, ref read_count, ref ret_info);
                    table_name = "t_notifys";
                }
                else if (this.current_notify_type == _notifyType.已删除消息)
                {
                    if (_Convert.StrToLong(this.application_id, -1L) > 0L)
                    {
                        set_count = PublicValue.messageLogics.set_application_notify_read_count(this.notify_unifyID, ref read_count, ref ret_info);
                        table_name = "t_app_notifys";
                    }
                    else
                    {
                        set_count = PublicValue.messageLogics.set_notify_read_count(this.notify_unifyID, ref read_count, ref ret_info);
                        table_name = "t_notifys";
                    }
                }
                // A non-negative result stores the server's read_count locally and marks the row
                // read. A result of -2 is treated as a deleted or missing message: the local row
                // is deleted, this row is hidden and the method stops. Any other negative result
                // changes nothing and falls through to opening the message.
                if (set_count >= 0)
                {
                    this.notify_reader_count = read_count.ToString();
                    this.is_read = 1;
                    this.pb_read_state.Image = Resources.notify_read_1;
                    this.lb_notify_reader_count.Text = this.notify_reader_count;
                    this.lb_notify_reader_count.ForeColor = ColorTranslator.FromHtml("Gray");
                    this.lb_notify_reader_count.Cursor = Cursor.Current;
                    this.lb_notify_reader_count.Click -= new EventHandler(this.lb_notify_reader_count_Click);
                    SQLiteHelper.ExecuteNonQuery(string.Concat(new object[] { "update ", table_name, " set `IsRead` = 1,`ReaderCount` = ", this.notify_reader_count, " where `Id` = ", this.notify_id.ToString() }), PublicValue.currentLoginedUser.ID);
                }
                else
                {
                    if (set_count == -2)
                    {
                        ShoveMessageBox box = new ShoveMessageBox("消息已被删除或者不存在", "系统提示");
                        box.ShowDialog();
                        SQLiteHelper.ExecuteNonQuery("delete from " + table_name + " where `Id` = " + this.notify_id.ToString(), PublicValue.currentLoginedUser.ID);
                        this.Visible = false;
                        this.frmMessage.RefreshFrmMessageLeftMenu();
                        this.frmMessage.Frm_ApplicationDesk.SetNotifyNewPicBoxDisplay();
                        return;
                    }
                }
            }
            // Every path that reaches this point refreshes the menu and the new-message icon
            // before the message is shown. DisPalyTop(false) here is undone by link_back_Click
            // with true.
            this.frmMessage.RefreshFrmMessageLeftMenu();
            this.frmMessage.Frm_ApplicationDesk.SetNotifyNewPicBoxDisplay();
            this.frmMessage.DisPalyTop(false);
            if (!string.IsNullOrEmpty(this.notify_url))
            {
                Uri link;
                // Only an absolute http or https address is opened, after trimming. Anything else,
                // such as a relative path or another scheme, shows the error and stops.
                if (!Uri.TryCreate(this.notify_url.Trim(), UriKind.Absolute, out link) || ((link.Scheme != Uri.UriSchemeHttp) && (link.Scheme != Uri.UriSchemeHttps)))
                {
                    ShoveMessageBox box4 = new ShoveMessageBox("消息链接地址有误, 请稍后再试", "系统提示");
                    box4.ShowDialog();
                    return;
                }
                try
                {
                    // Process.Start hands the URL to the system's default handler. A failure there
                    // is reported with the same message as a bad link.
                    Process.Start(link.AbsoluteUri);
                }
                catch
                {
                    ShoveMessageBox box2 = new ShoveMessageBox("消息链接地址有误, 请稍后再试", "系统提示");
                    box2.ShowDialog();
                    return;
                }
                this.frmMessage.p_main.AutoScrollPosition = new Point(0, 0);
            }
            else
            {
                // With no link, the detail page comes from the message template. A missing
                // template file or empty template text stops with a message.
                string unusual_notify_html = AppConfig.Msg_template_html();
                if (!File.Exists(AppConfig.Msg_template_path) || (unusual_notify_html == ""))
                {
                    ShoveMessageBox box5 = new ShoveMessageBox("模板文件不存在, 请检查安装是否完全", "系统提示");
                    box5.ShowDialog();
                }
                else
                {
                    try
                    {
                        // The placeholders are filled with the user id, the company or a fallback
                        // text, the title or a fallback, the date to the minute, the author, the
                        // read count and the full HTML content. An unparseable date becomes
                        // 1900-01-01 00:00. Because the content is inserted last, placeholder-like
                        // text inside it is left unreplaced.
                        unusual_notify_html = unusual_notify_html.Replace("[notity_user_id]", PublicValue.currentLoginedUser.ID.ToString());
                        unusual_notify_html = unusual_notify_html.Replace("[notity_user_company]", (PublicValue.currentLoginedUser.company_name == "") ? "暂无公司名称" : PublicValue.currentLoginedUser.company_name);
                        unusual_notify_html = unusual_notify_html.Replace("[notify_title]", (this.notify_title == "") ? "无标题" : this.notify_title);
                        unusual_notify_html = unusual_notify_html.Replace("[notify_date]", _Convert.StrToDateTime(this.notify_date, "1900-01-01 00:00").ToString("yyyy-MM-dd HH:mm"));
                        unusual_notify_html = unusual_notify_html.Replace("[notify_author]", this.author);
                        unusual_notify_html = unusual_notify_html.Replace("[notify_read_count]", this.notify_reader_count);
                        unusual_notify_html = unusual_notify_html.Replace("[notify_content]", this.notify_content_html);
                    }
                    catch
                    {
                        ShoveMessageBox box3 = new ShoveMessageBox("模板文件已损坏, 请重新安装", "系统提示");
                        box3.ShowDialog();
                        return;
                    }
                    // Any earlier detail browser is removed by name before the list parts are
                    // hidden. A new browser named webbrowser_detail is then added, so panel_right
                    // holds at most one detail page.
                    this.ClearFrmMessageControls_webbrowser();
                    this.SetFrmMessageControlsHide();
                    WebBrowser webbrowser = new WebBrowser();
                    webbrowser.Dock = DockStyle.Fill;
                    webbrowser.DocumentText = unusual_notify_html;
                    webbrowser.Name = "webbrowser_detail";
                    // Browser shortcuts and the context menu are turned off, so the page offers no
                    // browser commands of its own.
                    webbrowser.WebBrowserShortcutsEnabled = false;
                    webbrowser.IsWebBrowserContextMenuEnabled = false;
                    // The navigation bar is docked inside the browser, at its bottom.
                    this.CreateFrmMessageControlsPages(webbrowser, this.notify_id);
                    this.frmMessage.panel_right.Controls.Add(webbrowser);
                }
            }
        }

        private void UC_MessageInformation_Load(object sender, EventArgs e)
        {
            this.InitNotify();
            this.lb_notify_type_name.ForeColor = ColorTranslator.FromHtml("#2D65A2");
            this.lb_notify_title.ForeColor = ColorTranslator.FromHtml("#343436");
            this.lb_notify_content.ForeColor = ColorTranslator.FromHtml("#676767");
        }

        private void lb_notify_reader_count_Click(object sender, EventArgs e)
        {
            // The unsynced count link runs the same read and open steps as clicking the title.
            this.notify_Click(sender, e);
        }

        private void InitNotify()
        {
            this.lb_notify_type_name.Text = "【" + this.notify_type_name + "】";
            this.lb_notify_title.Text = this.notify_title;
            this.lb_notify_content.Text = this.notify_content_cut_html;
            // A date that fails to parse shows as 1900-01-01 00:00:00.
            this.lb_notify_date.Text = _Convert.StrToDateTime(this.notify_date, "1900-01-01 00:00").ToString("yyyy-MM-dd HH:mm:ss");
            this.lb_notify_reader_count.Text = this.notify_reader_count;
            // A count of 0, or text that does not parse, shows "未同步" as a hand-cursor link that
            // retries the read handling.
            if (_Convert.StrToInt(this.notify_reader_count, 0) == 0)
            {
                this.lb_notify_reader_count.Text = "未同步";
                this.lb_notify_reader_count.ForeColor = ColorTranslator.FromHtml("MediumBlue");
                this.lb_notify_reader_count.Cursor = Cursors.Hand;
                this.lb_notify_reader_count.Click += new EventHandler(this.lb_notify_reader_count_Click);
            }
            this.lb_notify_author.Text = "发布者：" + this.notify_author;
            this.lb_notify_author_eims_id.Text = "发布者 犀牛云账号：" + this.notify_author_eims_id;
            this.pb_read_state.Size = new Size(15, 15);
            // The read icon sits 15 pixels to the right of the title's right edge, and the title
            // width follows its text through AutoSize. Example: title at x 18, 61 wide gives x 94.
            this.pb_read_state.Location = new Point((this.lb_notify_title.Location.X + this.lb_notify_title.Width) + 15, 3);
            if (this.is_read == 1)
            {
                this.pb_read_state.Image = Resources.notify_read_1;
            }
            else
            {
                this.pb_read_state.Image = Resources.notify_read_0;
            }
        }

        /// <summary>
        /// Hides the list, its pager, page count and top panels, so the detail browser is the only
        /// visible part of the right side.
        /// </summary>
        private void SetFrmMessageControlsHide()
        {
            this.frmMessage.plPager.Visible = false;
            this.frmMessage.p_main.Visible = false;
            this.frmMessage.panel_top.Visible = false;
            this.frmMessage.panel_page_count.Visible = false;
            this.frmMessage.panel1.Visible = false;
        }

        private void CreateFrmMessageControlsPages(WebBrowser wb, long not_id)
        {
            this.ClearFrmMessageCOntrols_Panel();
            DataTable table = this.frmMessage.GetNotifysPages();
            // With no rows there is no bar at all, not even the back link.
            if ((table != null) && (table.Rows.Count >= 1))
            {
                DataRow[] rowArray;
                Panel control = new Panel();
                control.Name = "temp_panel";
                control.Anchor = AnchorStyles.None;
                control.Height = 0x1c;
                control.BackColor = Color.Transparent;
                control.Dock = DockStyle.Bottom;
                // Previous is the row with the smallest Id above not_id, which is the last row of
                // the descending selection. Next is the largest Id below not_id. Example: ids 9,
                // 7, 5 with not_id 7 give previous 9 and next 5. Each link's Tag holds its DataRow
                // for link_upDwon_Click.
                rowArray = table.Select("Id > " + not_id.ToString(), " Id desc");
                LinkLabel label = new LinkLabel();
                label.LinkBehavior = LinkBehavior.NeverUnderline;
                label.Anchor = AnchorStyles.Left;
                label.Location = new Point(60, 8);
                label.Width = 300;
                label.Visible = false;
                label.LinkColor = Color.Gray;
                if (rowArray.Length > 0)
                {
                    label.Text = "上一条：" + _String.Cut(rowArray[rowArray.Length - 1]["Title"].ToString(), 0x12);
                    label.Tag = rowArray[rowArray.Length - 1];
                    label.Click += new EventHandler(this.link_upDwon_Click);
                    label.Visible = true;
                }
                control.Controls.Add(label);
                rowArray = table.Select("Id < " + not_id.ToString(), " Id desc");
                LinkLabel label2 = new LinkLabel();
                label2.Width = 300;
                label2.LinkBehavior = LinkBehavior.NeverUnderline;
                label2.Anchor = AnchorStyles.Right;
                label2.Location = new Point(-230, 8);
                label2.Visible = false;
                label2.LinkColor = Color.Gray;
                if (rowArray.Length > 0)
                {
                    label2.Text = "下一条：" + _String.Cut(rowArray[0]["Title"].ToString(), 0x12);
                    label2.Tag = rowArray[0];
                    label2.Click += new EventHandler(this.link_upDwon_Click);
                    label2.Visible = true;
                }
                control.Controls.Add(label2);
                LinkLabel label3 = new LinkLabel();
                label3.Text = "返回";
                label3.Width = 30;
                label3.LinkBehavior = LinkBehavior.NeverUnderline;
                label3.Anchor = AnchorStyles.Right;
                label3.Location = new Point(120, 8);
                label3.Click += new EventHandler(this.link_back_Click);
                label3.LinkColor = Color.Gray;
                control.Controls.Add(label3);
                wb.Controls.Add(control);
            }
        }

        private void ClearFrmMessageControls_webbrowser()
        {
            // Lookup is by the control's Name, which notify_Click sets to webbrowser_detail.
            if (this.frmMessage.panel_right.Controls.ContainsKey("webbrowser_detail"))
            {
                this.frmMessage.panel_right.Controls.RemoveByKey("webbrowser_detail");
            }
        }

        private void ClearFrmMessageCOntrols_Panel()
        {
            if (this.frmMessage.panel_right.Controls.ContainsKey("temp_panel"))
            {
                this.frmMessage.panel_right.Controls.RemoveByKey("temp_panel");
            }
        }

        private string CreateApplicationSource(string application_id)
        {
            // An unparseable id becomes -1. The first matching Name is returned followed by
            // "消息中心"; with no match, the fixed default source name is returned.
            DataTable table = SQLiteHelper.GetDataTable("select `Name` from t_applications where `UnifyId` = " + _Convert.StrToLong(application_id, -1L).ToString());
            if ((table != null) && (table.Rows.Count > 0))
            {
                return (table.Rows[0][0].ToString() + "消息中心");
            }
            return "犀牛云";
        }

        private void link_back_Click(object sender, EventArgs e)
        {
            // Shows the list again, scrolled to the top. panel1, hidden by
            // SetFrmMessageControlsHide, is made visible, and DisPalyTop gets true.
            this.frmMessage.SetFrmMesssageDetailDisplay();
            this.frmMessage.p_main.AutoScrollPosition = new Point(0, 0);
            this.frmMessage.panel1.Visible = true;
            this.frmMessage.DisPalyTop(true);
        }

        private void link_upDwon_Click(object sender, EventArgs e)
        {
            LinkLabel label = (LinkLabel)sender;
            if (label != null)
            {
                DataRow row = (DataRow)label.Tag;
                // Each field is reloaded from the previous or next DataRow, then notify_Click
                // runs. The chosen message is therefore marked read and opened exactly as a click
                // in the list would.
                this.notify_id = _Convert.StrToLong(row["Id"].ToString(), 0L);
                this.notify_title = row["Title"].ToString();
                this.notify_content_cut_html = _String.HtmlTextCut(row["Content"].ToString(), 0x5b);
                this.notify_content_html = row["Content"].ToString();
                this.notify_date = row["DateTime"].ToString();
                this.notify_reader_count = row["ReaderCount"].ToString();
                this.notify_author = this.CreateApplicationSource(row["Id"].ToString());
                this.notify_author_eims_id = row["SenderId"].ToString();
                this.notify_url = row["LinkUrl"].ToString();
                // IsDel and IsRead may arrive as booleans or as 0/1. "True", "true" and "1" map to
                // 1; anything else maps to 0.
                this.is_del = ((row["IsDel"].ToString().ToLower() == "true") || (row["IsDel"].ToString() == "1")) ? 1 : 0;
                this.is_read = ((row["IsRead"].ToString().ToLower() == "true") || (row["IsRead"].ToString() == "1")) ? 1 : 0;
                this.notify_type_id = _Convert.StrToInt(row["TypeId"].ToString(), -1);
                this.application_id = row["applicationId"].ToString();
                // An unparseable UnifyID becomes -1 and is passed to the remote read-count calls
                // as is.
                this.notify_unifyID = _Convert.StrToLong(row["UnifyID"].ToString(), -1L);
                this.notify_Click(sender, e);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. The type name, read count, its caption, the authors and the more panel
        /// start hidden; InitNotify still fills their text.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.panel_title_split_background = new System.Windows.Forms.Panel();
            this.lb_notify_type_name = new System.Windows.Forms.Label();
            this.lb_notify_title = new System.Windows.Forms.Label();
            this.pl_notify_more = new System.Windows.Forms.Panel();
            this.lb_notify_date = new System.Windows.Forms.Label();
            this.lb_notify_reader_count = new System.Windows.Forms.Label();
            this.lb_notify_author = new System.Windows.Forms.Label();
            this.lb_notify_author_eims_id = new System.Windows.Forms.Label();
            this.lb_notify_content = new TelviRen.ShoveSpacingLabel(this.components);
            this.pl_other = new System.Windows.Forms.Panel();
            this.link_info = new System.Windows.Forms.LinkLabel();
            this.label1 = new System.Windows.Forms.Label();
            this.link_delete = new System.Windows.Forms.LinkLabel();
            this.pb_read_state = new System.Windows.Forms.PictureBox();
            this.pl_other.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pb_read_state)).BeginInit();
            this.SuspendLayout();
            // 
            // panel_title_split_background
            // 
            this.panel_title_split_background.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.panel_title_split_background.BackgroundImage = Resources.client_desk_sub_spline;
            this.panel_title_split_background.Location = new System.Drawing.Point(20, 74);
            this.panel_title_split_background.Name = "panel_title_split_background";
            this.panel_title_split_background.Size = new System.Drawing.Size(755, 1);
            this.panel_title_split_background.TabIndex = 3;
            // 
            // lb_notify_type_name
            // 
            this.lb_notify_type_name.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.lb_notify_type_name.AutoSize = true;
            this.lb_notify_type_name.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lb_notify_type_name.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lb_notify_type_name.ForeColor = System.Drawing.Color.Blue;
            this.lb_notify_type_name.Location = new System.Drawing.Point(18, -14);
            this.lb_notify_type_name.Name = "lb_notify_type_name";
            this.lb_notify_type_name.Size = new System.Drawing.Size(0, 12);
            this.lb_notify_type_name.TabIndex = 0;
            this.lb_notify_type_name.Visible = false;
            // 
            // lb_notify_title
            // 
            this.lb_notify_title.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.lb_notify_title.AutoSize = true;
            this.lb_notify_title.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lb_notify_title.Font = new System.Drawing.Font("微软雅黑", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lb_notify_title.Location = new System.Drawing.Point(18, 1);
            this.lb_notify_title.Name = "lb_notify_title";
            this.lb_notify_title.Size = new System.Drawing.Size(61, 19);
            this.lb_notify_title.TabIndex = 4;
            this.lb_notify_title.Text = "系统消息";
            // 
            // pl_notify_more
            // 
            this.pl_notify_more.BackgroundImage = Resources.messagemore;
            this.pl_notify_more.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.pl_notify_more.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pl_notify_more.Location = new System.Drawing.Point(3, 6);
            this.pl_notify_more.Name = "pl_notify_more";
            this.pl_notify_more.Size = new System.Drawing.Size(38, 10);
            this.pl_notify_more.TabIndex = 6;
            this.pl_notify_more.Visible = false;
            // 
            // lb_notify_date
            // 
            this.lb_notify_date.AutoSize = true;
            this.lb_notify_date.Font = new System.Drawing.Font("微软雅黑", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lb_notify_date.ForeColor = System.Drawing.Color.FromArgb(160, 160, 160);
            this.lb_notify_date.Location = new System.Drawing.Point(-4, 3);
            this.lb_notify_date.Name = "lb_notify_date";
            this.lb_notify_date.Size = new System.Drawing.Size(0, 19);
            this.lb_notify_date.TabIndex = 7;
            // 
            // lb_notify_reader_count
            // 
            this.lb_notify_reader_count.AutoSize = true;
            this.lb_notify_reader_count.Font = new System.Drawing.Font("宋体", 9.75F);
            this.lb_notify_reader_count.ForeColor = System.Drawing.Color.Gray;
            this.lb_notify_reader_count.Location = new System.Drawing.Point(204, 3);
            this.lb_notify_reader_count.Name = "lb_notify_reader_count";
            this.lb_notify_reader_count.Size = new System.Drawing.Size(0, 13);
            this.lb_notify_reader_count.TabIndex = 8;
            this.lb_notify_reader_count.Visible = false;
            // 
            // lb_notify_author
            // 
            this.lb_notify_author.AutoSize = true;
            this.lb_notify_author.Font = new System.Drawing.Font("微软雅黑", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lb_notify_author.ForeColor = System.Drawing.Color.Gray;
            this.lb_notify_author.Location = new System.Drawing.Point(260, 54);
            this.lb_notify_author.Name = "lb_notify_author";
            this.lb_notify_author.Size = new System.Drawing.Size(0, 19);
            this.lb_notify_author.TabIndex = 9;
            this.lb_notify_author.Visible = false;
            // 
            // lb_notify_author_eims_id
            // 
            this.lb_notify_author_eims_id.AutoSize = true;
            this.lb_notify_author_eims_id.Font = new System.Drawing.Font("宋体", 9.75F);
            this.lb_notify_author_eims_id.ForeColor = System.Drawing.Color.Gray;
            this.lb_notify_author_eims_id.Location = new System.Drawing.Point(444, 54);
            this.lb_notify_author_eims_id.Name = "lb_notify_author_eims_id";
            this.lb_notify_author_eims_id.Size = new System.Drawing.Size(0, 13);
            this.lb_notify_author_eims_id.TabIndex = 10;
            this.lb_notify_author_eims_id.Visible = false;
            // 
            // lb_notify_content
            // 
            this.lb_notify_content.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.lb_notify_content.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lb_notify_content.LineDistance = 5;
            this.lb_notify_content.Location = new System.Drawing.Point(20, 28);
            this.lb_notify_content.Name = "lb_notify_content";
            this.lb_notify_content.Size = new System.Drawing.Size(766, 22);
            this.lb_notify_content.TabIndex = 11;
            this.lb_notify_content.Text = "消息内容";
            this.lb_notify_content.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // pl_other
            // 
            this.pl_other.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.pl_other.Controls.Add(this.link_info);
            this.pl_other.Controls.Add(this.lb_notify_reader_count);
            this.pl_other.Controls.Add(this.label1);
            this.pl_other.Controls.Add(this.lb_notify_date);
            this.pl_other.Controls.Add(this.link_delete);
            this.pl_other.Controls.Add(this.pl_notify_more);
            this.pl_other.Location = new System.Drawing.Point(20, 51);
            this.pl_other.Name = "pl_other";
            this.pl_other.Size = new System.Drawing.Size(766, 21);
            this.pl_other.TabIndex = 12;
            // 
            // link_info
            // 
            this.link_info.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.link_info.Cursor = System.Windows.Forms.Cursors.Hand;
            this.link_info.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.link_info.Image = Resources.option_content;
            this.link_info.LinkBehavior = System.Windows.Forms.LinkBehavior.NeverUnderline;
            this.link_info.Location = new System.Drawing.Point(594, 0);
            this.link_info.Name = "link_info";
            this.link_info.Size = new System.Drawing.Size(47, 20);
            this.link_info.TabIndex = 14;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label1.ForeColor = System.Drawing.Color.Gray;
            this.label1.Location = new System.Drawing.Point(145, 3);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(68, 17);
            this.label1.TabIndex = 13;
            this.label1.Text = "浏览次数：";
            this.label1.Visible = false;
            // 
            // link_delete
            // 
            this.link_delete.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.link_delete.Cursor = System.Windows.Forms.Cursors.Hand;
            this.link_delete.Image = Resources.option_delete;
            this.link_delete.LinkBehavior = System.Windows.Forms.LinkBehavior.NeverUnderline;
            this.link_delete.Location = new System.Drawing.Point(662, 0);
            this.link_delete.Name = "link_delete";
            this.link_delete.Size = new System.Drawing.Size(47, 20);
            this.link_delete.TabIndex = 13;
            // 
            // pb_read_state
            // 
            this.pb_read_state.Location = new System.Drawing.Point(337, 3);
            this.pb_read_state.Name = "pb_read_state";
            this.pb_read_state.Size = new System.Drawing.Size(15, 15);
            this.pb_read_state.TabIndex = 13;
            this.pb_read_state.TabStop = false;
            // 
            // UC_MessageInformation
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.pb_read_state);
            this.Controls.Add(this.lb_notify_author_eims_id);
            this.Controls.Add(this.lb_notify_author);
            this.Controls.Add(this.pl_other);
            this.Controls.Add(this.lb_notify_title);
            this.Controls.Add(this.panel_title_split_background);
            this.Controls.Add(this.lb_notify_type_name);
            this.Controls.Add(this.lb_notify_content);
            this.Name = "UC_MessageInformation";
            this.Size = new System.Drawing.Size(791, 131);
            this.pl_other.ResumeLayout(false);
            this.pl_other.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pb_read_state)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        /// <summary>
        /// The kind of message taken from the constructor's _type. notify_Click uses it to pick the
        /// remote read-count call and the local table.
        /// </summary>
        private enum _notifyType
        {
            应用消息,
            系统消息,
            已删除消息
        }
    }
}
