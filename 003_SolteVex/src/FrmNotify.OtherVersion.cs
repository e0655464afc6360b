/*
 * A borderless popup form slides up into the bottom-right corner of the primary screen's working
 * area, can close itself after a countdown, and lets the user open the detail of one notification.
 * The constructor stores the notification values and attaches the handlers. Load places the form
 * just below the working area, starts timer2 to raise it, and starts timer1 to count seconds.
 * Clicking the detail label takes one of two paths. With a url, it opens the link in the browser
 * and records the read count remotely and in local SQLite. Without a url, it sends the
 * notification id to a FrmDeskMessage window.
 */
using SolteVex.MessageClient;
using Microsoft.Win32;
using TelviRen;
using System;
using System.Diagnostics;
using System.Windows.Forms;
namespace SolteVex
{
	public class FrmNotify : Form
	{
		private System.ComponentModel.IContainer components;
		protected internal Label lbtitle;
		protected internal Label lbmsg;
		private Label lbclose_change;
		private Label lbdetail;
		private Timer timer1;
		private Timer timer2;
		/// <summary>
		/// Seconds before the form closes itself; zero or less leaves timer1 off, so the popup
		/// stays until the user closes it.
		/// </summary>
		public int show_seconds;
		private long notify_id;
		private string detail_url = "";
		private int showed_seconds;
		private int type_id;
		/// <summary>
		/// Chooses which remote read-count call and which local table (t_notifys or t_app_notifys)
		/// are updated, and is passed on to FrmDeskMessage.
		/// </summary>
		private bool is_system = true;
		/// <summary>
		/// The read count is reported only when this is positive.
		/// </summary>
		private long unifyId;
		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.lbtitle = new System.Windows.Forms.Label();
			this.lbmsg = new System.Windows.Forms.Label();
			this.lbclose_change = new System.Windows.Forms.Label();
			this.lbdetail = new System.Windows.Forms.Label();
			this.timer1 = new System.Windows.Forms.Timer(this.components);
			this.timer2 = new System.Windows.Forms.Timer(this.components);
			base.SuspendLayout();
			this.lbtitle.AutoSize = true;
			this.lbtitle.BackColor = System.Drawing.Color.Transparent;
			this.lbtitle.Font = new System.Drawing.Font("宋体", 9.75f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 134);
			this.lbtitle.ForeColor = System.Drawing.SystemColors.Desktop;
			this.lbtitle.Location = new System.Drawing.Point(8, 41);
			this.lbtitle.Name = "lbtitle";
			this.lbtitle.Size = new System.Drawing.Size(55, 13);
			this.lbtitle.TabIndex = 0;
			this.lbtitle.Text = "label1";
			this.lbmsg.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this.lbmsg.BackColor = System.Drawing.Color.Transparent;
			this.lbmsg.Font = new System.Drawing.Font("宋体", 9f);
			this.lbmsg.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
			this.lbmsg.Location = new System.Drawing.Point(10, 62);
			this.lbmsg.Name = "lbmsg";
			this.lbmsg.Size = new System.Drawing.Size(241, 64);
			this.lbmsg.TabIndex = 1;
			this.lbmsg.Text = " 默认十秒";
			this.lbclose_change.BackColor = System.Drawing.Color.Transparent;
			this.lbclose_change.Cursor = System.Windows.Forms.Cursors.Hand;
			this.lbclose_change.Location = new System.Drawing.Point(241, 0);
			this.lbclose_change.Name = "lbclose_change";
			this.lbclose_change.Size = new System.Drawing.Size(26, 23);
			this.lbclose_change.TabIndex = 2;
			this.lbdetail.BackColor = System.Drawing.Color.Transparent;
			this.lbdetail.Cursor = System.Windows.Forms.Cursors.Hand;
			this.lbdetail.Location = new System.Drawing.Point(186, 142);
			this.lbdetail.Name = "lbdetail";
			this.lbdetail.Size = new System.Drawing.Size(71, 23);
			this.lbdetail.TabIndex = 3;
			this.timer1.Interval = 1000;
			this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
			this.timer2.Interval = 50;
			this.timer2.Tick += new System.EventHandler(this.timer2_Tick);
			base.AutoScaleDimensions = new System.Drawing.SizeF(96f, 96f);
			base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.BackColor = System.Drawing.Color.FromArgb(51, 153, 102);
			this.BackgroundImage = (System.Drawing.Image)SolteVex.Properties.Resources.MsgBox;
			this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
			base.ClientSize = new System.Drawing.Size(268, 168);
			base.Controls.Add(this.lbmsg);
			base.Controls.Add(this.lbdetail);
			base.Controls.Add(this.lbclose_change);
			base.Controls.Add(this.lbtitle);
			base.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			base.Name = "FrmNotify";
			base.ShowInTaskbar = false;
			this.Text = "fMsgBox";
			base.ResumeLayout(false);
			base.PerformLayout();
		}
		/// <summary>
		/// InitializeComponent must run first, because the labels written right after it are
		/// created there.
		/// </summary>
		public FrmNotify(int show_seconds, string title, string message, string url, long notify_id, int type_id, bool is_system, long unifyId)
		{
			this.InitializeComponent();
			this.show_seconds = show_seconds;
			this.lbtitle.Text = title;
			this.lbmsg.Text = message;
			this.detail_url = url;
			this.notify_id = notify_id;
			this.type_id = type_id;
			this.is_system = is_system;
			this.unifyId = unifyId;
			base.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FrmNotify_FormClosing);
			this.lbclose_change.MouseDown += new System.Windows.Forms.MouseEventHandler(this.lbclose_change_MouseDown);
			this.lbdetail.Click += new System.EventHandler(this.lbdetail_Click);
			base.Load += new System.EventHandler(this.FrmNotify_Load);
			base.MouseDown += new System.Windows.Forms.MouseEventHandler(this.FrmNotify_MouseDown);
		}
		private void FrmNotify_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
		{
			// When the app's login-out flag is set, closing this popup ends the whole process.
			if (AppConfig.App_Login_IsOut)
			{
				System.Diagnostics.Process.GetCurrentProcess().Kill();
			}
		}
		private void lbdetail_Click(object sender, System.EventArgs e)
		{
			try
			{
				if (this.detail_url != "")
				{
					try
					{
						System.Uri link;
						// Only absolute http or https links are launched. Any other value throws
						// into the catch below, as does a failure in Process.Start or in the
						// read-count update, and the catch shows the error dialog.
						if (!System.Uri.TryCreate(this.detail_url, System.UriKind.Absolute, out link) || (link.Scheme != System.Uri.UriSchemeHttp && link.Scheme != System.Uri.UriSchemeHttps))
						{
							throw new System.UriFormatException();
						}
						System.Diagnostics.Process.Start(link.AbsoluteUri);
						if (this.unifyId > 0L)
						{
							long reader_count = 0L;
							string msg = "";
							if (this.is_system)
							{
								// A result of zero or more counts as success. reader_count then
								// holds the returned count, which is written with IsRead = 1 to
								// the local row matching notify_id in the current user's database.
								if (PublicValue.messageLogics.set_notify_read_count(this.unifyId, ref reader_count, ref msg) >= 0)
								{
									SQLiteHelper.ExecuteNonQuery(string.Concat(new string[]
									{
										"update t_notifys set `IsRead` = 1,`ReaderCount` = ",
										reader_count.ToString(),
										" where `Id` = ",
										this.notify_id.ToString()
									}), PublicValue.currentLoginedUser.ID);
									try
									{
										this.RefreshFrmNotify();
									}
									catch
									{
									}
								}
							}
							else
							{
								if (PublicValue.messageLogics.set_application_notify_read_count(this.unifyId, ref reader_count, ref msg) >= 0)
								{
									SQLiteHelper.ExecuteNonQuery(string.Concat(new string[]
									{
										"update t_app_notifys set `IsRead` = 1,`ReaderCount` = ",
										reader_count.ToString(),
										" where `Id` = ",
										this.notify_id.ToString()
									}), PublicValue.currentLoginedUser.ID);
									try
                                    {
										this.RefreshFrmNotify();
									}
									catch
									{
									}
								}
							}
						}
					}
					catch
					{
						new ShoveMessageBox("打开消息链接地址错误, 请重试!", "提示").ShowDialog();
					}
				}
				else
				{
					// Without a url, only a positive notify_id has anything to show.
					if (this.notify_id > 0L)
					{
						FormCollection fc = Application.OpenForms;
						FrmApplicationDesk frm_desk = null;
						bool designated_form_has_opened = false;
						if (fc == null)
						{
							new ShoveMessageBox("系统正在启动中, 请稍后再试!", "提示").ShowDialog();
						}
						else
						{
							try
							{
								// An open FrmDeskMessage is brought forward and given the
								// notification. A FrmApplicationDesk is kept so it can open a
								// message window if none exists.
								foreach (Form f in fc)
								{
									if (f.Name == "FrmDeskMessage")
									{
										FrmDeskMessage frm_local_message = f as FrmDeskMessage;
										frm_local_message.Hide();
										frm_local_message.Show();
										frm_local_message.Activate();
										frm_local_message.CreateFrmMessageShowNotify(this.notify_id, this.is_system);
										frm_local_message.RefreshFrmMessageLeftMenu();
										designated_form_has_opened = true;
									}
									else
									{
										if (f.Name == "FrmApplicationDesk")
										{
											frm_desk = (f as FrmApplicationDesk);
											if (frm_desk != null)
											{
												frm_desk.Show();
											}
										}
									}
								}
							}
							catch
							{
								// An error during the scan ends the click quietly.
								return;
							}
							try
							{
								if (!designated_form_has_opened && frm_desk != null)
								{
									// No message window was open, so the desk is asked to open
									// one.
									FrmDeskMessage frm_message = frm_desk.Open_Message();
									frm_message.Hide();
									frm_message.Show();
									frm_message.Activate();
									frm_message.CreateFrmMessageShowNotify(this.notify_id, this.is_system);
									frm_message.RefreshFrmMessageLeftMenu();
								}
							}
							catch
							{
								new ShoveMessageBox("系统正在加载中, 请稍后再试!", "提示").ShowDialog();
							}
						}
					}
				}
			}
			catch (System.Exception ex)
			{
				System.Windows.Forms.MessageBox.Show(ex.ToString());
			}
		}
		private void FrmNotify_MouseDown(object sender, MouseEventArgs e)
		{
			TelviRen.WinAPI.senderAPI(base.Handle, "M");
		}
		private void lbdetail_MouseDown(object sender, MouseEventArgs e)
		{
		}
		private void lbclose_change_MouseDown(object sender, MouseEventArgs e)
		{
			// Closing happens on mouse press, not on a full click.
			base.Close();
		}
		private void FrmNotify_Load(object sender, System.EventArgs e)
		{
			// The form starts just below the working area, for example at Left 1652 and Top 1040
			// on a 1920x1040 area with a 268-wide form. It stays hidden until timer2 raises it.
			base.Left = System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Width - base.Width;
			base.Top = System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Height;
			this.timer1.Enabled = (this.show_seconds > 0);
			this.timer2.Enabled = true;
			this.RefreshFrmNotify();
			// The detail label is hidden only when there is no id, no type and no url to act on.
			if (this.notify_id < 1L && this.type_id < 1 && string.IsNullOrEmpty(this.detail_url))
			{
				this.lbdetail.Visible = false;
			}
		}
		private void timer1_Tick(object sender, System.EventArgs e)
		{
			this.showed_seconds++;
			// For example, show_seconds = 10 closes the form on the tenth one-second tick.
			if (this.showed_seconds >= this.show_seconds)
			{
				this.timer1.Stop();
				this.timer1.Enabled = false;
				base.Close();
			}
		}
		private void timer2_Tick(object sender, System.EventArgs e)
		{
			System.Drawing.Rectangle r = System.Windows.Forms.Screen.PrimaryScreen.WorkingArea;
			// The target top puts the form's bottom edge on the bottom of the working area. Each
			// 50 ms tick raises it 10 px and the last step snaps to the target. A 168-px form
			// rising from 1040 to 872 takes 16 moves plus one 8-px snap, so 17 ticks, about 850
			// ms.
			int form_set_top = r.Height - base.Height;
			if (base.Top - form_set_top > 10)
			{
				base.Top -= 10;
			}
			else
			{
				base.Top = form_set_top;
			}
			if (base.Top <= System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Height - base.Height)
			{
				this.timer2.Stop();
				this.timer2.Enabled = false;
			}
		}
		/// <summary>
		/// The updates are posted with BeginInvoke, so each runs on its form's UI thread after the
		/// current handler returns. The message form reloads its notification list only when its
		/// right panel is not showing the detail browser.
		/// </summary>
		private void RefreshFrmNotify()
		{
			FormCollection fc = Application.OpenForms;
			if (fc == null)
			{
				return;
			}
			foreach (Form f in fc)
			{
				if (f.Name == "FrmApplicationDesk")
				{
					try
					{
						FrmApplicationDesk frm_desk = f as FrmApplicationDesk;
						frm_desk.BeginInvoke(new System.EventHandler(delegate(object sender, System.EventArgs e)
						{
							frm_desk.Activate();
							frm_desk.SetNotifyNewPicBoxDisplay();
						}));
					}
					catch
					{
					}
				}
				else
				{
					if (f.Name == "FrmDeskMessage")
					{
						FrmDeskMessage frm_msg = f as FrmDeskMessage;
						frm_msg.BeginInvoke(new System.EventHandler(delegate(object sender, System.EventArgs e)
						{
							frm_msg.Activate();
							frm_msg.RefreshFrmMessageLeftMenu();
							if (!frm_msg.panel_right.Controls.ContainsKey("webbrowser_detail"))
							{
								frm_msg.BindNotify();
							}
						}));
					}
				}
			}
		}
	}
}
