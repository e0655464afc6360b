/*
 * A borderless pop-up notification window that slides up into the bottom-right corner of the
 * primary screen's working area and shows a title and a message. On load it places itself just
 * below the working area and starts a 50 ms timer that raises it 10 pixels per tick. When a
 * positive display time was given, it also starts a one-second countdown that closes it. Clicking
 * the detail label either opens an http/https link and reports the item as read (server, then a
 * local SQLite row), or, with no link, hands the notification id to the message desk window.
 * Loading and a successful read report both call a refresh that queues UI updates on the other
 * open desk windows.
 */
using SolteVex.MessageClient;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace SolteVex
{
    public class FrmNotify : Form
    {
        protected internal System.Windows.Forms.Label lbtitle;
        protected internal System.Windows.Forms.Label lbmsg;
        private System.Windows.Forms.Label lbclose_change;
        private System.Windows.Forms.Label lbdetail;
        /// <summary>
        /// Ticks once a second and counts up showed_seconds toward show_seconds, then closes the
        /// form.
        /// </summary>
        private System.Windows.Forms.Timer timer1;
        /// <summary>
        /// Drives the slide-in animation and stops itself once the form reaches its resting
        /// position.
        /// </summary>
        private System.Windows.Forms.Timer timer2;

        /// <summary>
        /// Owns both timers, which are created with it in InitializeComponent, so disposing it in
        /// Dispose also disposes them.
        /// </summary>
        private IContainer components = null;

        /// <summary>
        /// 显示的秒数, <= 0 时一直显示
        /// </summary>
        public int show_seconds = 0; 

        /// <summary>
        /// 消息详细链接
        /// </summary>
        private string detail_url = "";

        /// <summary>
        /// 通知 Id
        /// </summary>
        private long notify_id = 0;

        /// <summary>
        /// 已显示的秒数
        /// </summary>
        private int showed_seconds = 0;

        /// <summary>
        /// 信息类别
        /// </summary>
        private int type_id = 0;

        /// <summary>
        /// 是否系统消息
        /// </summary>
        private bool is_system = true;

        /// <summary>
        /// 应用消息统一类型 Id
        /// </summary>
        private long unifyId = 0;

        /// <summary>
        /// 消息提示
        /// </summary>
        /// <param name="show_seconds">提示时间</param>
        public FrmNotify(int show_seconds, String title, String message, String url, long notify_id, int type_id, bool is_system, long unifyId)
        {
            // Must run before the assignments below, because the labels are only created here and
            // setting their Text earlier would throw a NullReferenceException.
            InitializeComponent();

            this.show_seconds = show_seconds;
            this.lbtitle.Text = title;
            this.lbmsg.Text = message;
            this.detail_url = url;
            this.notify_id = notify_id;
            this.type_id = type_id;
            this.is_system = is_system;
            this.unifyId = unifyId;

            // The Load handler runs on the first Show, after every field above is set, so it reads
            // the final show_seconds and ids.
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FrmNotify_FormClosing);
            this.lbclose_change.MouseDown += new MouseEventHandler(this.lbclose_change_MouseDown);
            this.lbdetail.Click += new EventHandler(this.lbdetail_Click);
            this.Load += new EventHandler(this.FrmNotify_Load);
            this.MouseDown += new MouseEventHandler(this.FrmNotify_MouseDown);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.lbtitle = new System.Windows.Forms.Label();
            this.lbmsg = new System.Windows.Forms.Label();
            this.lbclose_change = new System.Windows.Forms.Label();
            this.lbdetail = new System.Windows.Forms.Label();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.timer2 = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // lbtitle
            // 
            this.lbtitle.AutoSize = true;
            this.lbtitle.BackColor = System.Drawing.Color.Transparent;
            this.lbtitle.Font = new System.Drawing.Font("宋体", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lbtitle.ForeColor = System.Drawing.SystemColors.Desktop;
            this.lbtitle.Location = new System.Drawing.Point(8, 41);
            this.lbtitle.Name = "lbtitle";
            this.lbtitle.Size = new System.Drawing.Size(55, 13);
            this.lbtitle.TabIndex = 0;
            this.lbtitle.Text = "label1";
            // 
            // lbmsg
            // 
            this.lbmsg.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lbmsg.BackColor = System.Drawing.Color.Transparent;
            this.lbmsg.Font = new System.Drawing.Font("宋体", 9F);
            this.lbmsg.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.lbmsg.Location = new System.Drawing.Point(10, 62);
            this.lbmsg.Name = "lbmsg";
            this.lbmsg.Size = new System.Drawing.Size(241, 64);
            this.lbmsg.TabIndex = 1;
            this.lbmsg.Text = " 默认十秒";
            // 
            // lbclose_change
            // 
            this.lbclose_change.BackColor = System.Drawing.Color.Transparent;
            this.lbclose_change.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lbclose_change.Location = new System.Drawing.Point(241, 0);
            this.lbclose_change.Name = "lbclose_change";
            this.lbclose_change.Size = new System.Drawing.Size(26, 23);
            this.lbclose_change.TabIndex = 2;
            // 
            // lbdetail
            // 
            this.lbdetail.BackColor = System.Drawing.Color.Transparent;
            this.lbdetail.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lbdetail.Location = new System.Drawing.Point(186, 142);
            this.lbdetail.Name = "lbdetail";
            this.lbdetail.Size = new System.Drawing.Size(71, 23);
            this.lbdetail.TabIndex = 3;
            // 
            // timer1
            // 
            this.timer1.Interval = 1000;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // timer2
            // 
            this.timer2.Interval = 50;
            this.timer2.Tick += new System.EventHandler(this.timer2_Tick);
            // 
            // FrmNotify
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(153)))), ((int)(((byte)(102)))));
            this.BackgroundImage = global::SolteVex.Properties.Resources.MsgBox;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.ClientSize = new System.Drawing.Size(268, 168);
            this.Controls.Add(this.lbmsg);
            this.Controls.Add(this.lbdetail);
            this.Controls.Add(this.lbclose_change);
            this.Controls.Add(this.lbtitle);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "FrmNotify";
            this.ShowInTaskbar = false;
            this.Text = "fMsgBox";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        #region 方法
        /// <summary>
        /// 弹窗加载事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void FrmNotify_Load(object sender, EventArgs e)
        {
            // Example: with a 1920x1040 working area and a 268-pixel-wide form, Left becomes 1652
            // and Top becomes 1040, so the form starts just below the visible area.
            this.Left = System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Width - this.Width;
            this.Top = System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Height;

            // A show_seconds of zero or less leaves the countdown off, so the window stays until
            // the user closes it.
            this.timer1.Enabled = this.show_seconds > 0;
            this.timer2.Enabled = true;

            RefreshFrmNotify();

            // The detail label is hidden only when there is no positive id, no positive type and
            // no link; otherwise it stays clickable.
            if (notify_id < 1 && type_id < 1 && string.IsNullOrEmpty(detail_url))
            {
                lbdetail.Visible = false;
            }
        }

        void FrmNotify_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
        {
            if (AppConfig.App_Login_IsOut)  //账号被该此登陆挤掉线
            {
                // Ends the whole process with exit code 0, not just this window; the check runs on
                // every close, including auto-close and the X label.
                System.Environment.Exit(0);
            }
        }

        /// <summary>
        /// 计时器启动
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void timer1_Tick(object sender, EventArgs e)
        {
            // Example: with show_seconds = 5, the fifth tick makes showed_seconds 5, and the >=
            // test closes the form about five seconds after loading.
            this.showed_seconds++;

            if (this.showed_seconds >= this.show_seconds)
            {
                this.timer1.Stop();
                this.timer1.Enabled = false;
                this.Close();
            }
        }

        /// <summary>
        /// 计时器启动
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void timer2_Tick(object sender, EventArgs e)
        {
            // Target Top at which the form's bottom edge meets the bottom of the working area.
            // Example: height 1040 minus form height 168 gives 872. Starting at 1040, sixteen
            // ticks bring Top to 880. The remaining gap is 8, so the seventeenth tick snaps it to
            // 872, about 850 ms in all.
            Int32 screenHeight = System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Height - this.Height;

            if ((this.Top - screenHeight) > 10)
            {
                this.Top = this.Top - 10;
            }
            else
            {
                this.Top = screenHeight;
            }

            // Uses the same target as above, so the timer stops on the tick that snaps the form
            // into place.
            if (this.Top <= (System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Height - this.Height))
            {
                this.timer2.Stop();
                this.timer2.Enabled = false;
            }
        }

        /// <summary>
        /// 查看详情
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void lbdetail_Click(object sender, EventArgs e)
        {
            try
            {
                // A non-empty link takes the browser path; an empty link falls through to the
                // in-app message desk path.
                if (detail_url != "")//WebURL URL
                {
                    try
                    {
                        Uri detailUri;
                        // Only absolute http or https addresses are accepted. Anything else throws
                        // into the catch below, which shows an error and returns.
                        if (!Uri.TryCreate(detail_url, UriKind.Absolute, out detailUri)
                            || (detailUri.Scheme != Uri.UriSchemeHttp && detailUri.Scheme != Uri.UriSchemeHttps))
                        {
                            throw new ArgumentException("detail_url");
                        }

                        // Passes the absolute URI to Process.Start so the shell opens it.
                        System.Diagnostics.Process.Start(detailUri.AbsoluteUri);

                        #region 更新阅读记录
                        // Read tracking only runs for a positive unifyId. Any exception in this
                        // block also reaches the catch below and shows the link error message.
                        if (unifyId > 0)
                        {
                            Int64 outReaderCount = 0;
                            string outErr = "";

                            // is_system selects both the server call and the local table:
                            // t_notifys for system messages, t_app_notifys for application
                            // messages.
                            if (this.is_system)
                            {
                                // A return of zero or more counts as success. The reader count
                                // returned by the server is written into the local row whose Id is
                                // notify_id.
                                if (PublicValue.messageLogics.set_notify_read_count(unifyId, ref outReaderCount, ref outErr) >= 0)
                                {
                                    SQLiteHelper.ExecuteNonQuery("update t_notifys set `IsRead` = 1,`ReaderCount` = " + outReaderCount.ToString() + " where `Id` = " + notify_id.ToString(), PublicValue.currentLoginedUser.ID);

                                    // The empty catch keeps a failed refresh of the other windows
                                    // from being reported as a link error.
                                    try
                                    {
                                        RefreshFrmNotify();
                                    }
                                    catch { }
                                }
                            }
                            else
                            {
                                if (PublicValue.messageLogics.set_application_notify_read_count(unifyId, ref outReaderCount, ref outErr) >= 0)
                                {
                                    SQLiteHelper.ExecuteNonQuery("update t_app_notifys set `IsRead` = 1,`ReaderCount` = " + outReaderCount.ToString() + " where `Id` = " + notify_id.ToString(), PublicValue.currentLoginedUser.ID);

                                    try
                                    {
                                        RefreshFrmNotify();
                                    }
                                    catch { }
                                }
                            }
                        }
                        #endregion
                    }
                    catch
                    {
                        ShoveMessageBox msg = new ShoveMessageBox("打开消息链接地址错误, 请重试!", "提示");
                        msg.ShowDialog();
                        return;
                    }
                }
                else
                {
                    // Without a link, only a positive notify_id does anything; otherwise the click
                    // is ignored.
                    if (this.notify_id > 0)
                    {
                        FormCollection f_collections = System.Windows.Forms.Application.OpenForms;
                        FrmApplicationDesk FrmApp = null;
                        Boolean IsExit = false;

                        if (f_collections == null)
                        {
                            ShoveMessageBox msg = new ShoveMessageBox("系统正在启动中, 请稍后再试!", "提示");
                            msg.ShowDialog();
                            return;
                        }
                        else
                        {
                            try
                            {
                                // Finds windows by their Name property. A message desk window is
                                // hidden, shown and activated to bring it forward, then told to
                                // show this notification. The loop does not stop there, and any
                                // application desk found is remembered as a fallback.
                                foreach (System.Windows.Forms.Form frm in f_collections)
                                {
                                    if (frm.Name == "FrmDeskMessage")
                                    {
                                        FrmDeskMessage frm_desktop = frm as FrmDeskMessage;

                                        frm_desktop.Hide();
                                        frm_desktop.Show();
                                        frm_desktop.Activate();

                                        frm_desktop.CreateFrmMessageShowNotify(notify_id, this.is_system);

                                        frm_desktop.RefreshFrmMessageLeftMenu();

                                        IsExit = true;
                                    }
                                    else if (frm.Name == "FrmApplicationDesk")
                                    {
                                        FrmApp = frm as FrmApplicationDesk;
                                    }
                                }

                            }
                            catch 
                            {
                                // An exception during the scan ends the click silently, with no
                                // message.
                                return;
                            }

                            // The fallback runs only when no message desk window was found but an
                            // application desk was. It asks the application desk to open one and
                            // repeats the same steps on it. If neither window exists, nothing
                            // happens.
                            if (!IsExit)
                            {
                                if (FrmApp != null)
                                {
                                    try
                                    {
                                        FrmDeskMessage fd = FrmApp.Open_Message();

                                        fd.Hide();
                                        fd.Show();
                                        fd.Activate();

                                        fd.CreateFrmMessageShowNotify(notify_id, is_system);

                                        fd.RefreshFrmMessageLeftMenu();
                                    }
                                    catch
                                    {
                                        // A failure in the fallback is reported as the system
                                        // still loading.
                                        ShoveMessageBox msg = new ShoveMessageBox("系统正在加载中, 请稍后再试!", "提示");
                                        msg.ShowDialog();
                                    }
                                }
                            }
                        }
                    }
                    
                }
            }
            catch (Exception ex)
            {
                // Any exception that escapes the inner handlers is shown with its full text,
                // including the stack trace.
                MessageBox.Show(ex.ToString());
            }
        }

        /// <summary>
        /// 鼠标拖动
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FrmNotify_MouseDown(object sender, MouseEventArgs e)
        {
            TelviRen.WinAPI.senderAPI(this.Handle, "M");
        }

        private void lbdetail_MouseDown(object sender, MouseEventArgs e)
        {
        }

        /// <summary>
        /// 点右上角X处关闭
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void lbclose_change_MouseDown(object sender, MouseEventArgs e)
        {
            // Reacts on mouse press rather than click; the close still passes through
            // FrmNotify_FormClosing and its exit check.
            Close();
        }
        /// <summary>
        /// 刷新提示栏数据
        /// </summary>
        private void RefreshFrmNotify()
        {
            // Called from both Load and the read-report path. Each update is queued with
            // BeginInvoke on the target window's thread and returns at once, so this form does not
            // wait for it.
            FormCollection form = System.Windows.Forms.Application.OpenForms;

            if (form == null)
            {
                return;
            }
            else
            {
                #region 3.0.0
                foreach (System.Windows.Forms.Form frm in form)
                {
                    if (frm.Name == "FrmApplicationDesk")
                    {
                        // Failures while queueing work for the application desk are swallowed.
                        try
                        {
                            FrmApplicationDesk f = frm as FrmApplicationDesk;
                            f.BeginInvoke(new EventHandler(delegate
                            {
                                f.Activate();
                                f.SetNotifyNewPicBoxDisplay();
                            }));
                        }
                        catch
                        {

                        }
                    }
                    else if (frm.Name == "FrmDeskMessage")
                    {
                        FrmDeskMessage f = frm as FrmDeskMessage;
                        f.BeginInvoke(new EventHandler(delegate
                        {
                            f.Activate();
                            f.RefreshFrmMessageLeftMenu();
                            // The notification list is only re-bound when the right panel holds no
                            // control keyed "webbrowser_detail", so an open detail view is left in
                            // place.
                            if (!f.panel_right.Controls.ContainsKey("webbrowser_detail"))
                            {
                                f.BindNotify();
                            }
                        }));
                    }
                }
                #endregion

            }
        }
        #endregion
    }
}
