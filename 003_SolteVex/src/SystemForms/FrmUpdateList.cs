/*
 * Shows a small borderless popup with two clickable items, one to view the version and one to
 * check for updates, and forwards each click to the owning FrmApplicationDesk. Hovering over an
 * item's panel, icon or label gives that panel a highlight background, and leaving clears it. When
 * the popup becomes visible it fades in and creates its SkinForm once. When it is hidden or
 * closed, it hides the desk's panel3 and fades out. TransparencyKey matches the window color, so
 * areas painted in that color are see-through.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using SolteVex.SystemForms.UserSettingControl;
using Shove;
using SolteVex.PublicClass;

namespace SolteVex.SystemForms
{
    public class FrmUpdateList : System.Windows.Forms.Form
    {
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// These flag values are passed to Win32.AnimateWindow: AW_HIDE and AW_ACTIVATE choose hide
        /// or show, and AW_BLEND makes it a fade.
        /// </summary>
        private const int AW_HIDE = 0x00010000;
        private const int AW_ACTIVATE = 0x00020000;
        private const int AW_BLEND = 0x00080000;
        private const int CS_DROPSHADOW = 0x00020000;

        //系统更新
        private Panel panel_clinent_desk_item_version;
        private Label clinent_desk_item_version;
        //检查更新
        private Panel panel_desk_item_update;
        private Label clinent_desk_item_update;

        //实例化
        public Panel panel3;
        public Panel panel1;
        /// <summary>
        /// Set only by the constructor. The click handlers and the hide paths all call into it, so
        /// it must not be null.
        /// </summary>
        private FrmApplicationDesk FrmApplication_desk;


        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmUpdateList));
            this.panel_clinent_desk_item_version = new System.Windows.Forms.Panel();
            this.clinent_desk_item_version = new System.Windows.Forms.Label();
            this.panel_desk_item_update = new System.Windows.Forms.Panel();
            this.clinent_desk_item_update = new System.Windows.Forms.Label();
            this.panel3 = new System.Windows.Forms.Panel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel3.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel_clinent_desk_item_version
            // 
            this.panel_clinent_desk_item_version.BackColor = System.Drawing.Color.Transparent;
            this.panel_clinent_desk_item_version.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panel_clinent_desk_item_version.BackgroundImage")));
            this.panel_clinent_desk_item_version.Location = new System.Drawing.Point(15, 9);
            this.panel_clinent_desk_item_version.Name = "panel_clinent_desk_item_version";
            this.panel_clinent_desk_item_version.Size = new System.Drawing.Size(15, 15);
            this.panel_clinent_desk_item_version.TabIndex = 1;
            this.panel_clinent_desk_item_version.MouseLeave += new System.EventHandler(this.panel3_MouseLeave);
            this.panel_clinent_desk_item_version.MouseHover += new System.EventHandler(this.panel3_MouseHover);
            // 
            // clinent_desk_item_version
            // 
            this.clinent_desk_item_version.AutoSize = true;
            this.clinent_desk_item_version.BackColor = System.Drawing.Color.Transparent;
            this.clinent_desk_item_version.Cursor = System.Windows.Forms.Cursors.Hand;
            this.clinent_desk_item_version.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.clinent_desk_item_version.Location = new System.Drawing.Point(45, 8);
            this.clinent_desk_item_version.Name = "clinent_desk_item_version";
            this.clinent_desk_item_version.Size = new System.Drawing.Size(56, 17);
            this.clinent_desk_item_version.TabIndex = 3;
            this.clinent_desk_item_version.Text = "查看版本";
            this.clinent_desk_item_version.Click += new System.EventHandler(this.clinent_desk_item_version_Click);
            this.clinent_desk_item_version.MouseLeave += new System.EventHandler(this.panel3_MouseLeave);
            this.clinent_desk_item_version.MouseHover += new System.EventHandler(this.panel3_MouseHover);
            // 
            // panel_desk_item_update
            // 
            this.panel_desk_item_update.BackColor = System.Drawing.Color.Transparent;
            this.panel_desk_item_update.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panel_desk_item_update.BackgroundImage")));
            this.panel_desk_item_update.Location = new System.Drawing.Point(15, 9);
            this.panel_desk_item_update.Name = "panel_desk_item_update";
            this.panel_desk_item_update.Size = new System.Drawing.Size(15, 15);
            this.panel_desk_item_update.TabIndex = 0;
            this.panel_desk_item_update.MouseLeave += new System.EventHandler(this.panel1_MouseLeave);
            this.panel_desk_item_update.MouseHover += new System.EventHandler(this.panel1_MouseHover);
            // 
            // clinent_desk_item_update
            // 
            this.clinent_desk_item_update.AutoSize = true;
            this.clinent_desk_item_update.BackColor = System.Drawing.Color.Transparent;
            this.clinent_desk_item_update.Cursor = System.Windows.Forms.Cursors.Hand;
            this.clinent_desk_item_update.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.clinent_desk_item_update.Location = new System.Drawing.Point(44, 8);
            this.clinent_desk_item_update.Name = "clinent_desk_item_update";
            this.clinent_desk_item_update.Size = new System.Drawing.Size(56, 17);
            this.clinent_desk_item_update.TabIndex = 4;
            this.clinent_desk_item_update.Text = "检查更新";
            this.clinent_desk_item_update.Click += new System.EventHandler(this.clinent_desk_item_update_Click);
            this.clinent_desk_item_update.MouseLeave += new System.EventHandler(this.panel1_MouseLeave);
            this.clinent_desk_item_update.MouseHover += new System.EventHandler(this.panel1_MouseHover);
            // 
            // panel3
            // 
            this.panel3.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel3.BackColor = System.Drawing.SystemColors.Window;
            this.panel3.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.panel3.Controls.Add(this.clinent_desk_item_version);
            this.panel3.Controls.Add(this.panel_clinent_desk_item_version);
            this.panel3.Location = new System.Drawing.Point(0, 40);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(104, 32);
            this.panel3.TabIndex = 4;
            this.panel3.MouseLeave += new System.EventHandler(this.panel3_MouseLeave);
            this.panel3.MouseHover += new System.EventHandler(this.panel3_MouseHover);
            this.panel3.MouseMove += new System.Windows.Forms.MouseEventHandler(this.panel3_MouseHover);
            // 
            // panel1
            // 
            this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel1.BackColor = System.Drawing.Color.Transparent;
            this.panel1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.panel1.Controls.Add(this.clinent_desk_item_update);
            this.panel1.Controls.Add(this.panel_desk_item_update);
            this.panel1.Location = new System.Drawing.Point(0, 7);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(104, 32);
            this.panel1.TabIndex = 5;
            this.panel1.MouseLeave += new System.EventHandler(this.panel1_MouseLeave);
            this.panel1.MouseHover += new System.EventHandler(this.panel1_MouseHover);
            // 
            // FrmUpdateList
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.ClientSize = new System.Drawing.Size(104, 79);
            this.Controls.Add(this.panel3);
            this.Controls.Add(this.panel1);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmUpdateList";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "FrmUpdateList";
            this.TransparencyKey = System.Drawing.SystemColors.Window;
            this.Activated += new System.EventHandler(this.FrmUpdateList_Activated);
            this.Deactivate += new System.EventHandler(this.FrmUpdateList_Deactivate);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FrmUpdateList_FormClosing);
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion Windows Form Designer generated code


        public FrmUpdateList(FrmApplicationDesk frm)
        {
            FrmApplication_desk = frm;
            // SetStyles runs first and sets AutoScaleMode to None. InitializeComponent then sets
            // it to Inherit, so the designer value is the one that stays.
            this.SetStyles();
            this.InitializeComponent();
        }

        private UserSettingControl.SkinForm skin = null;

        /// <summary>
        /// 系统更新
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void clinent_desk_item_update_Click(object sender, EventArgs e)
        {
            // The desk runs the update check. The popup itself does nothing more.
            FrmApplication_desk.UpDate_System();
        }

        /// <summary>
        /// 查看版本
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void clinent_desk_item_version_Click(object sender, EventArgs e)
        {
            FrmApplication_desk.View_version();
        }

        //失去焦点事件
        private void FrmUpdateList_Deactivate(object sender, EventArgs e)
        {
        }

        private void FrmUpdateList_Activated(object sender, EventArgs e)
        {
        }

        private void FrmUpdateList_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Closing hides the desk's panel3 the same way hiding the popup does in
            // OnVisibleChanged.
            FrmApplication_desk.panel3.Visible = false ;
        }

        /// <summary>
        /// This handler is also wired to panel3's MouseMove, so the highlight comes back while the
        /// pointer moves inside the panel.
        /// </summary>
        private void panel3_MouseHover(object sender, EventArgs e)
        {
            panel3.BackgroundImage = SolteVex.Properties.Resources.client_desk_sub_leftbutton;
        }

        private void panel3_MouseLeave(object sender, EventArgs e)
        {
            // null removes the highlight image and leaves the transparent background.
            panel3.BackgroundImage = null;
        }

        private void panel1_MouseHover(object sender, EventArgs e)
        {
            panel1.BackgroundImage = SolteVex.Properties.Resources.client_desk_sub_leftbutton;
        }

        private void panel1_MouseLeave(object sender, EventArgs e)
        {
            panel1.BackgroundImage = null;
        }

        private void SetStyles()
        {
            // Double buffering with all painting done in WM_PAINT keeps the fades and hover swaps
            // from flickering.
            this.SetStyle(ControlStyles.UserPaint
            | ControlStyles.ResizeRedraw
            | ControlStyles.AllPaintingInWmPaint
            | ControlStyles.DoubleBuffer
            | ControlStyles.OptimizedDoubleBuffer, true);
            this.UpdateStyles();
            this.AutoScaleMode = AutoScaleMode.None;
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            if (this.Visible)
            {
                // 显示窗口特效
                if (!DesignMode) Win32.AnimateWindow(Handle, 150, AW_ACTIVATE | AW_BLEND);
                // The skin form is created and shown, owned by this popup, only the first time the
                // popup becomes visible. Later shows reuse it.
                if (!DesignMode && skin == null)
                {
                    skin = new UserSettingControl.SkinForm(this);
                    skin.Show(this);
                }
                base.OnVisibleChanged(e);
            }
            else
            {
                // On hide, the base handler runs first, then the desk's panel3 is hidden, and then
                // the fade-out plays.
                base.OnVisibleChanged(e);

                //关闭应用列表的“设置按钮”
                FrmApplication_desk.panel3.Visible = false;

                // 隐藏窗口特效
                Win32.AnimateWindow(Handle, 150, AW_HIDE | AW_BLEND);
            }
        }

        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            base.OnClosing(e);
            if (skin != null)
            {
                // The skin form is closed with the popup, so it does not outlive its owner.
                skin.Close();
            }
            // 隐藏窗口特效
            Win32.AnimateWindow(Handle, 150, AW_HIDE | AW_BLEND);
        }

        protected override void OnCreateControl()
        {
            base.OnCreateControl();
        }

        protected override CreateParams CreateParams
        {
            // WinForms reads this each time the window handle is created, so the extra style bit
            // is present from creation.
            get
            {
                CreateParams cp = base.CreateParams;
                cp.Style |= CS_DROPSHADOW;
                return cp;
            }
        }
    }
} 
