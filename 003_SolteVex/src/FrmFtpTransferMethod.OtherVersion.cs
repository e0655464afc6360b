/*
 * Shows a popup that asks what to do when a transferred file already exists (overwrite, resume or
 * skip) and whether to always apply that action. The constructor wires one click handler to each
 * check box and its label, loads the current choice from PublicValue.systemConfig, and starts a
 * one-second countdown that closes the form by itself. Each click updates the boxes, stores its
 * code in systemConfig and calls FrmApplicationDesk.InitializeFtpInformation. The close path calls
 * it once more and stops the timer. Hovering a box or its label toggles the highlight of the box
 * in that panel.
 */
namespace SolteVex
{
    using TelviRen.Controls;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// Popup asking how to handle a file that already exists during transfer; every change is
    /// written to PublicValue.systemConfig immediately.
    /// </summary>
    public class FrmFtpTransferMethod : FrmPopupWindowBase
    {
        private IContainer components;

        #region 组件
        private Panel panel20;
        private SytazaCheckBox check_ftp_allow;
        private Label label_ftp_allow;
        private Panel panel17;
        private SytazaCheckBox check_ftp_append;
        private Label label_ftp_append;
        private Panel panel18;
        /// <summary>
        /// Internal, unlike the other two action boxes, so code elsewhere in the assembly can read
        /// or set the overwrite box directly.
        /// </summary>
        internal SytazaCheckBox check_ftp_write;
        private Label label_ftp_write;
        private GroupBox groupBox1;
        private Panel panel21;
        private SytazaCheckBox check_ftp_cancel;
        private Label label_ftp_cancel;
        private Label label2;
        private Label label1;
        /// <summary>
        /// Public so code outside the form can set the file names shown above and below the
        /// question; nothing in this form writes their text.
        /// </summary>
        public  Label lb_old_filename;
        public Label lb_new_filename;
        private Label lb_close;
        /// <summary>
        /// A Windows Forms timer, so Tick runs on the UI thread and timer_Tick can update lb_close
        /// and call Close directly.
        /// </summary>
        private Timer timer = new Timer();
        /// <summary>
        /// Seconds left before the popup closes itself; it is only decremented and never reset, so
        /// each form instance counts down once.
        /// </summary>
        private int Close_Timer = 15;
        #endregion

        /// <summary>
        /// 构造函数
        /// </summary>
        public FrmFtpTransferMethod()
        {
            this.InitializeComponent();
            // The form refreshes the FTP settings again on close, so a close by countdown, by the
            // close button or by Confirm all apply the saved choice.
            FormClosing += FrmFtpTransferMethod_FormClosing;
            // One delegate instance serves every MouseEnter and MouseLeave hooked below, for the
            // boxes and their labels alike.
            EventHandler eventhandler1 = new EventHandler(this.check_box_MouseLeaveOrEnter);

            // Each action is wired to both its box and its label, so clicking the text acts
            // exactly like clicking the box.
            this.check_ftp_write.Click += new EventHandler(this.check_ftp_write_Click);
            this.label_ftp_write.Click += new EventHandler(this.check_ftp_write_Click);

            this.check_ftp_append.Click += new EventHandler(this.check_ftp_append_Click);
            this.label_ftp_append.Click += new EventHandler(this.check_ftp_append_Click);

            this.check_ftp_cancel.Click += new EventHandler(this.check_ftp_cancel_Click);
            this.label_ftp_cancel.Click += new EventHandler(this.check_ftp_cancel_Click);

            this.check_ftp_write.MouseEnter += eventhandler1;
            this.check_ftp_write.MouseLeave += eventhandler1;
            this.label_ftp_write.MouseEnter += eventhandler1;
            this.label_ftp_write.MouseLeave += eventhandler1;
            this.check_ftp_append.MouseEnter += eventhandler1;
            this.check_ftp_append.MouseLeave += eventhandler1;
            this.label_ftp_append.MouseEnter += eventhandler1;
            this.label_ftp_append.MouseLeave += eventhandler1;

            this.check_ftp_allow.Click += new EventHandler(this.check_ftp_allow_Click);
            this.label_ftp_allow.Click += new EventHandler(this.check_ftp_allow_Click);
            this.check_ftp_allow.MouseEnter += eventhandler1;
            this.check_ftp_allow.MouseLeave += eventhandler1;
            this.label_ftp_allow.MouseEnter += eventhandler1;
            this.label_ftp_allow.MouseLeave += eventhandler1;
            this.check_ftp_cancel.MouseEnter += eventhandler1;
            this.check_ftp_cancel.MouseLeave += eventhandler1;
            this.label_ftp_cancel.MouseEnter += eventhandler1;
            this.label_ftp_cancel.MouseLeave += eventhandler1;

            // IsFtpAppend maps 0 to overwrite, 1 to resume and 2 to skip, the same values the
            // click handlers write. Any other value leaves all three boxes unchecked.
            switch (PublicValue.systemConfig.IsFtpAppend)
            {
                case 0:
                    check_ftp_write.Checked = true;
                    break;
                case 1:
                    check_ftp_append.Checked = true;
                    break;
                case 2:
                    check_ftp_cancel.Checked = true;
                    break;
            }
            // The always-apply box is independent of the three actions and is loaded straight from
            // IsFtpAllow.
            check_ftp_allow.Checked = PublicValue.systemConfig.IsFtpAllow;
            // Started last, after the boxes show the stored choice; if the user never clicks,
            // closing keeps whatever IsFtpAppend already held.
            timer.Interval = 1000;
            timer.Tick += timer_Tick;
            timer.Start();
        }

        private void timer_Tick(object sender, EventArgs e)
        {
            lb_close.Text = Close_Timer + " 秒后自动为您选择。";
            // Post-decrement: the label shows the current value, then the count drops, and the
            // close fires once the shown value is 0. Starting at 15 with ticks every 1000 ms, the
            // label runs 15 down to 0 and the form closes on the sixteenth tick, about 16 seconds
            // after construction; the first text appears only after the first tick.
            if (Close_Timer-- <= 0)
            {
                // Closing raises FormClosing, which calls InitializeFtpInformation and stops the
                // timer, so this tick is the last one.
                Close();
            }
        }

        private void FrmFtpTransferMethod_FormClosing(object sender, FormClosingEventArgs e)
        {
            FrmApplicationDesk.InitializeFtpInformation();
            // The timer is a field created with the form and is not in components, so it must be
            // stopped here or it keeps ticking on a closed form.
            timer.Stop();
        }

        /// <summary>
        /// 是否括这些控件的监听事件, 
        /// 如果是sender的兄弟控件， 则把他变成高亮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void check_box_MouseLeaveOrEnter(object sender, EventArgs e)
        {
            // Toggles rather than sets, so the highlight depends on MouseEnter and MouseLeave
            // arriving in pairs. The sender's parent panel holds one check box and its label, so
            // hovering either one flips that panel's check box.
            foreach (Control item in (sender as Control).Parent.Controls)
            {
                // Matches by the full type name string, so a subclass of SytazaCheckBox or a
                // renamed type is not highlighted.
                if (item.GetType().ToString() == "TelviRen.Controls.SytazaCheckBox")
                {
                    (item as SytazaCheckBox).IsHightLight = !((item as SytazaCheckBox).IsHightLight);
                }                
            }
        }

        /// <summary>
        /// 续传
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void check_ftp_append_Click(object sender, EventArgs e)
        {
            // The three action boxes act as a radio group: each handler checks its own box and
            // clears the other two, then stores the matching code at once rather than waiting for
            // Confirm.
            check_ftp_append.Checked = true;
            check_ftp_write.Checked = false;
            check_ftp_cancel.Checked = false;
            // Code 1 is resume, matching case 1 of the constructor's switch; it is stored before
            // InitializeFtpInformation is called, so that call runs with the new value in
            // systemConfig.
            PublicValue.systemConfig.IsFtpAppend = 1;
            FrmApplicationDesk.InitializeFtpInformation();
        }

        /// <summary>
        /// 直接覆盖
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void check_ftp_write_Click(object sender, EventArgs e)
        {
            // Code 0 is overwrite, matching case 0 of the constructor's switch.
            check_ftp_append.Checked = false;
            check_ftp_write.Checked = true;
            check_ftp_cancel.Checked = false;
            PublicValue.systemConfig.IsFtpAppend = 0;
            FrmApplicationDesk.InitializeFtpInformation();
        }

        /// <summary>
        /// 跳过
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void check_ftp_cancel_Click(object sender, EventArgs e)
        {
            // Code 2 is skip, matching case 2 of the constructor's switch.
            check_ftp_append.Checked = false;
            check_ftp_write.Checked = false;
            check_ftp_cancel.Checked = true;
            PublicValue.systemConfig.IsFtpAppend = 2;
            FrmApplicationDesk.InitializeFtpInformation();
        }

        /// <summary>
        /// 总是采用这个动作
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void check_ftp_allow_Click(object sender, EventArgs e)
        {
            // The box is flipped by hand here because this handler, not the control, owns the
            // checked state; the same handler serves the box and its label.
            check_ftp_allow.Checked = !check_ftp_allow.Checked;
            // Stored after the flip, so systemConfig receives the state the user now sees.
            PublicValue.systemConfig.IsFtpAllow = check_ftp_allow.Checked;
            FrmApplicationDesk.InitializeFtpInformation();
        }

        /// <summary>
        /// Confirm stores nothing itself, because every choice was already written by the click
        /// handlers; closing is all that is left, and FormClosing makes the final
        /// InitializeFtpInformation call.
        /// </summary>
        private void btnConfirm_HandleClick(object sender, EventArgs e)
        {
            this.Close();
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
        /// Builds the layout on top of the base popup's panels. Each check box shares a panel only
        /// with its own label, which the hover handler relies on. Every box starts unchecked, so
        /// the constructor's reading of systemConfig decides the initial state. The base Cancel
        /// button is hidden, leaving Confirm, the close box and the countdown as the ways out.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(FrmFtpTransferMethod));
            this.panel20 = new Panel();
            this.check_ftp_allow = new SytazaCheckBox();
            this.label_ftp_allow = new Label();
            this.panel17 = new Panel();
            this.check_ftp_append = new SytazaCheckBox();
            this.label_ftp_append = new Label();
            this.panel18 = new Panel();
            this.check_ftp_write = new SytazaCheckBox();
            this.label_ftp_write = new Label();
            this.groupBox1 = new GroupBox();
            this.panel21 = new Panel();
            this.check_ftp_cancel = new SytazaCheckBox();
            this.label_ftp_cancel = new Label();
            this.label1 = new Label();
            this.label2 = new Label();
            this.lb_old_filename = new Label();
            this.lb_new_filename = new Label();
            this.lb_close = new Label();
            this.pContentTop.SuspendLayout();
            this.pContent.SuspendLayout();
            this.pContentButtom.SuspendLayout();
            ((ISupportInitialize)this.pbLog).BeginInit();
            ((ISupportInitialize)this.pbClose).BeginInit();
            this.pTitle.SuspendLayout();
            this.panel20.SuspendLayout();
            this.panel17.SuspendLayout();
            this.panel18.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.panel21.SuspendLayout();
            base.SuspendLayout();
            this.labTitle.Size = new Size(113, 12);
            this.labTitle.Text = "设置上传与下载方式";
            this.pContentTop.Controls.Add(this.lb_close);
            this.pContentTop.Size = new Size(0x1af, 0x1f);
            this.pContent.Controls.Add(this.lb_new_filename);
            this.pContent.Controls.Add(this.lb_old_filename);
            this.pContent.Controls.Add(this.label2);
            this.pContent.Controls.Add(this.label1);
            this.pContent.Controls.Add(this.groupBox1);
            this.pContent.Controls.Add(this.panel20);
            this.pContent.Size = new Size(0x1b0, 210);
            this.pContentButtom.Location = new Point(7, 270);
            this.pContentButtom.Size = new Size(0x1b2, 0x2d);
            this.pClient_left_center.Size = new Size(7, 0x121);
            this.pBottom.Location = new Point(7, 0x13b);
            this.pBottom.Size = new Size(0x1af, 9);
            this.pLeftBottom.Location = new Point(0, 0x13b);
            this.pRightBottom.Location = new Point(0x1b5, 0x13b);
            this.pRightContent.Location = new Point(0x1b5, 0x1a);
            this.pRightContent.Size = new Size(7, 0x121);
            this.pbClose.Location = new Point(0x196, 0);
            this.pTitle.Size = new Size(400, 0x20);
            this.btnCencel.Location = new Point(0x31, 15);
            this.btnCencel.Visible = false;
            this.btnConfirm.Location = new Point(0xc1, 10);
            this.btnConfirm.HandleClick += new EventHandler<EventArgs>(this.btnConfirm_HandleClick);
            this.panel20.Controls.Add(this.check_ftp_allow);
            this.panel20.Controls.Add(this.label_ftp_allow);
            this.panel20.Location = new Point(0x119, 0x8e);
            this.panel20.Name = "panel20";
            this.panel20.Size = new Size(0x84, 0x38);
            this.panel20.TabIndex = 30;
            this.check_ftp_allow.BackgroundImage = (Image)resources.GetObject("check_ftp_allow.BackgroundImage");
            this.check_ftp_allow.Checked = false;
            this.check_ftp_allow.IsHightLight = false;
            this.check_ftp_allow.Location = new Point(3, 0x12);
            this.check_ftp_allow.Name = "check_ftp_allow";
            this.check_ftp_allow.Size = new Size(15, 15);
            this.check_ftp_allow.TabIndex = 0x12;
            this.label_ftp_allow.Cursor = Cursors.Hand;
            this.label_ftp_allow.Font = new Font("宋体", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 0x86);
            this.label_ftp_allow.Location = new Point(0x13, 7);
            this.label_ftp_allow.Name = "label_ftp_allow";
            this.label_ftp_allow.Size = new Size(0x70, 0x2c);
            this.label_ftp_allow.TabIndex = 0x13;
            this.label_ftp_allow.Text = "每次文件已经存在时，总是采用这个动作。";
            this.panel17.Controls.Add(this.check_ftp_append);
            this.panel17.Controls.Add(this.label_ftp_append);
            this.panel17.Location = new Point(9, 0x34);
            this.panel17.Name = "panel17";
            this.panel17.Size = new Size(0x3e, 0x1a);
            this.panel17.TabIndex = 0x1d;
            this.check_ftp_append.BackgroundImage = (Image)resources.GetObject("check_ftp_append.BackgroundImage");
            this.check_ftp_append.Checked = false;
            this.check_ftp_append.IsHightLight = false;
            this.check_ftp_append.Location = new Point(3, 8);
            this.check_ftp_append.Name = "check_ftp_append";
            this.check_ftp_append.Size = new Size(15, 15);
            this.check_ftp_append.TabIndex = 0x12;
            this.label_ftp_append.AutoSize = true;
            this.label_ftp_append.Cursor = Cursors.Hand;
            this.label_ftp_append.Font = new Font("宋体", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 0x86);
            this.label_ftp_append.Location = new Point(0x13, 9);
            this.label_ftp_append.Name = "label_ftp_append";
            this.label_ftp_append.Size = new Size(0x21, 0x0d);
            this.label_ftp_append.TabIndex = 0x13;
            this.label_ftp_append.Text = "续传";
            this.panel18.Controls.Add(this.check_ftp_write);
            this.panel18.Controls.Add(this.label_ftp_write);
            this.panel18.Location = new Point(9, 20);
            this.panel18.Name = "panel18";
            this.panel18.Size = new Size(0x56, 0x1a);
            this.panel18.TabIndex = 0x1f;
            this.check_ftp_write.BackgroundImage = (Image)resources.GetObject("check_ftp_write.BackgroundImage");
            this.check_ftp_write.Checked = false;
            this.check_ftp_write.IsHightLight = false;
            this.check_ftp_write.Location = new Point(3, 8);
            this.check_ftp_write.Name = "check_ftp_write";
            this.check_ftp_write.Size = new Size(15, 15);
            this.check_ftp_write.TabIndex = 0x10;
            this.label_ftp_write.AutoSize = true;
            this.label_ftp_write.Cursor = Cursors.Hand;
            this.label_ftp_write.Font = new Font("宋体", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 0x86);
            this.label_ftp_write.Location = new Point(0x13, 9);
            this.label_ftp_write.Name = "label_ftp_write";
            this.label_ftp_write.Size = new Size(0x3b, 0x0d);
            this.label_ftp_write.TabIndex = 0x11;
            this.label_ftp_write.Text = "直接覆盖";
            this.groupBox1.Controls.Add(this.panel21);
            this.groupBox1.Controls.Add(this.panel18);
            this.groupBox1.Controls.Add(this.panel17);
            this.groupBox1.Location = new Point(0x119, 8);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new Size(0x84, 128);
            this.groupBox1.TabIndex = 0x20;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "选择一个动作：";
            this.panel21.Controls.Add(this.check_ftp_cancel);
            this.panel21.Controls.Add(this.label_ftp_cancel);
            this.panel21.Location = new Point(9, 0x58);
            this.panel21.Name = "panel21";
            this.panel21.Size = new Size(0x3e, 0x1a);
            this.panel21.TabIndex = 0x20;
            this.check_ftp_cancel.BackgroundImage = (Image)resources.GetObject("check_ftp_cancel.BackgroundImage");
            this.check_ftp_cancel.Checked = false;
            this.check_ftp_cancel.IsHightLight = false;
            this.check_ftp_cancel.Location = new Point(3, 8);
            this.check_ftp_cancel.Name = "check_ftp_cancel";
            this.check_ftp_cancel.Size = new Size(15, 15);
            this.check_ftp_cancel.TabIndex = 0x12;
            this.label_ftp_cancel.AutoSize = true;
            this.label_ftp_cancel.Cursor = Cursors.Hand;
            this.label_ftp_cancel.Font = new Font("宋体", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 0x86);
            this.label_ftp_cancel.Location = new Point(0x13, 9);
            this.label_ftp_cancel.Name = "label_ftp_cancel";
            this.label_ftp_cancel.Size = new Size(0x21, 0x0d);
            this.label_ftp_cancel.TabIndex = 0x13;
            this.label_ftp_cancel.Text = "跳过";
            this.label1.AutoSize = true;
            this.label1.Font = new Font("宋体", 9f, FontStyle.Bold, GraphicsUnit.Point, 0x86);
            this.label1.Location = new Point(0x13, 8);
            this.label1.Name = "label1";
            this.label1.Size = new Size(0x60, 0x0c);
            this.label1.TabIndex = 0x21;
            this.label1.Text = "是否将现有文件";
            this.label2.AutoSize = true;
            this.label2.Font = new Font("宋体", 9f, FontStyle.Bold, GraphicsUnit.Point, 0x86);
            this.label2.Location = new Point(0x13, 0x68);
            this.label2.Name = "label2";
            this.label2.Size = new Size(0x67, 0x0c);
            this.label2.TabIndex = 0x21;
            this.label2.Text = "替换为以下文件?";
            this.lb_old_filename.Location = new Point(0x13, 0x19);
            this.lb_old_filename.Name = "lb_old_filename";
            this.lb_old_filename.Size = new Size(0xf1, 74);
            this.lb_old_filename.TabIndex = 0x22;
            this.lb_new_filename.Location = new Point(20, 0x79);
            this.lb_new_filename.Name = "lb_new_filename";
            this.lb_new_filename.Size = new Size(240, 0x4f);
            this.lb_new_filename.TabIndex = 0x22;
            this.lb_close.AutoSize = true;
            this.lb_close.BackColor = Color.Transparent;
            this.lb_close.ForeColor = Color.Blue;
            this.lb_close.Location = new Point(0x15, 10);
            this.lb_close.Name = "lb_close";
            this.lb_close.Size = new Size(0, 0x0c);
            this.lb_close.TabIndex = 0;
            base.AutoScaleDimensions = new SizeF(6f, 12f);
            base.AutoScaleMode = AutoScaleMode.Font;
            base.ClientSize = new Size(0x1bc, 0x145);
            base.Name = "FrmFtpTransferMethod";
            this.Text = "FrmFtpTransferMethod";
            this.pContentTop.ResumeLayout(false);
            this.pContentTop.PerformLayout();
            this.pContent.ResumeLayout(false);
            this.pContent.PerformLayout();
            this.pContentButtom.ResumeLayout(false);
            ((ISupportInitialize)this.pbLog).EndInit();
            ((ISupportInitialize)this.pbClose).EndInit();
            this.pTitle.ResumeLayout(false);
            this.pTitle.PerformLayout();
            this.panel20.ResumeLayout(false);
            this.panel17.ResumeLayout(false);
            this.panel17.PerformLayout();
            this.panel18.ResumeLayout(false);
            this.panel18.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.panel21.ResumeLayout(false);
            this.panel21.PerformLayout();
            base.ResumeLayout(false);
        }
    }
}
