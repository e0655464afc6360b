/*
 * Prompts for what to do when a transferred file already exists: overwrite, resume or skip, plus
 * an "always use this action" box. Each click writes the choice straight into
 * PublicValue.systemConfig and calls FrmApplicationDesk.InitializeFtpInformation, so the form
 * returns no result of its own. Closing it, whether by the confirm button or by timeout, keeps
 * whatever setting is current. A one-second timer counts down and closes the form by itself.
 * lb_old_filename and lb_new_filename are public and are not filled in here.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using TelviRen.Controls;
using WeifenLuo.WinFormsUI.Docking;

namespace SolteVex
{
    public class FrmFtpTransferMethod : SolteVex.FrmPopupWindowBase
    {
        private System.Windows.Forms.Panel panel20;
        private TelviRen.Controls.SytazaCheckBox check_ftp_allow;
        private System.Windows.Forms.Label label_ftp_allow;
        private System.Windows.Forms.Panel panel17;
        private TelviRen.Controls.SytazaCheckBox check_ftp_append;
        private System.Windows.Forms.Label label_ftp_append;
        private System.Windows.Forms.Panel panel18;
        internal TelviRen.Controls.SytazaCheckBox check_ftp_write;
        private System.Windows.Forms.Label label_ftp_write;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Panel panel21;
        private TelviRen.Controls.SytazaCheckBox check_ftp_cancel;
        private System.Windows.Forms.Label label_ftp_cancel;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        public System.Windows.Forms.Label lb_old_filename;
        public System.Windows.Forms.Label lb_new_filename;
        private System.Windows.Forms.Label lb_close;

        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out the options on the base popup's panels. The cancel button is hidden, and the
        /// confirm button's HandleClick is wired here rather than in the constructor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmFtpTransferMethod));
            this.panel20 = new System.Windows.Forms.Panel();
            this.check_ftp_allow = new TelviRen.Controls.SytazaCheckBox();
            this.label_ftp_allow = new System.Windows.Forms.Label();
            this.panel17 = new System.Windows.Forms.Panel();
            this.check_ftp_append = new TelviRen.Controls.SytazaCheckBox();
            this.label_ftp_append = new System.Windows.Forms.Label();
            this.panel18 = new System.Windows.Forms.Panel();
            this.check_ftp_write = new TelviRen.Controls.SytazaCheckBox();
            this.label_ftp_write = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.panel21 = new System.Windows.Forms.Panel();
            this.check_ftp_cancel = new TelviRen.Controls.SytazaCheckBox();
            this.label_ftp_cancel = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.lb_old_filename = new System.Windows.Forms.Label();
            this.lb_new_filename = new System.Windows.Forms.Label();
            this.lb_close = new System.Windows.Forms.Label();
            this.pContentTop.SuspendLayout();
            this.pContent.SuspendLayout();
            this.pContentButtom.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbLog)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbClose)).BeginInit();
            this.pTitle.SuspendLayout();
            this.panel20.SuspendLayout();
            this.panel17.SuspendLayout();
            this.panel18.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.panel21.SuspendLayout();
            this.SuspendLayout();
            // 
            // labTitle
            // 
            this.labTitle.Size = new System.Drawing.Size(113, 12);
            this.labTitle.Text = "设置上传与下载方式";
            // 
            // pContentTop
            // 
            this.pContentTop.Controls.Add(this.lb_close);
            this.pContentTop.Size = new System.Drawing.Size(431, 31);
            // 
            // pContent
            // 
            this.pContent.Controls.Add(this.lb_new_filename);
            this.pContent.Controls.Add(this.lb_old_filename);
            this.pContent.Controls.Add(this.label2);
            this.pContent.Controls.Add(this.label1);
            this.pContent.Controls.Add(this.groupBox1);
            this.pContent.Controls.Add(this.panel20);
            this.pContent.Size = new System.Drawing.Size(432, 210);
            // 
            // pContentButtom
            // 
            this.pContentButtom.Location = new System.Drawing.Point(7, 270);
            this.pContentButtom.Size = new System.Drawing.Size(434, 45);
            // 
            // pClient_left_center
            // 
            this.pClient_left_center.Size = new System.Drawing.Size(7, 289);
            // 
            // pBottom
            // 
            this.pBottom.Location = new System.Drawing.Point(7, 315);
            this.pBottom.Size = new System.Drawing.Size(431, 9);
            // 
            // pLeftBottom
            // 
            this.pLeftBottom.Location = new System.Drawing.Point(0, 315);
            // 
            // pRightBottom
            // 
            this.pRightBottom.Location = new System.Drawing.Point(437, 315);
            // 
            // pRightContent
            // 
            this.pRightContent.Location = new System.Drawing.Point(437, 26);
            this.pRightContent.Size = new System.Drawing.Size(7, 289);
            // 
            // pbClose
            // 
            this.pbClose.Location = new System.Drawing.Point(406, 0);
            // 
            // pTitle
            // 
            this.pTitle.Size = new System.Drawing.Size(400, 32);
            // 
            // btnCencel
            // 
            this.btnCencel.Location = new System.Drawing.Point(49, 15);
            this.btnCencel.Visible = false;
            // 
            // btnConfirm
            // 
            this.btnConfirm.Location = new System.Drawing.Point(193, 10);
            this.btnConfirm.HandleClick += new System.EventHandler<System.EventArgs>(this.btnConfirm_HandleClick);
            // 
            // panel20
            // 
            this.panel20.Controls.Add(this.check_ftp_allow);
            this.panel20.Controls.Add(this.label_ftp_allow);
            this.panel20.Location = new System.Drawing.Point(281, 142);
            this.panel20.Name = "panel20";
            this.panel20.Size = new System.Drawing.Size(132, 56);
            this.panel20.TabIndex = 30;
            // 
            // check_ftp_allow
            // 
            this.check_ftp_allow.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("check_ftp_allow.BackgroundImage")));
            this.check_ftp_allow.Checked = false;
            this.check_ftp_allow.IsHightLight = false;
            this.check_ftp_allow.Location = new System.Drawing.Point(3, 18);
            this.check_ftp_allow.Name = "check_ftp_allow";
            this.check_ftp_allow.Size = new System.Drawing.Size(15, 15);
            this.check_ftp_allow.TabIndex = 18;
            // 
            // label_ftp_allow
            // 
            this.label_ftp_allow.Cursor = System.Windows.Forms.Cursors.Hand;
            this.label_ftp_allow.Font = new System.Drawing.Font("宋体", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label_ftp_allow.Location = new System.Drawing.Point(19, 7);
            this.label_ftp_allow.Name = "label_ftp_allow";
            this.label_ftp_allow.Size = new System.Drawing.Size(112, 44);
            this.label_ftp_allow.TabIndex = 19;
            this.label_ftp_allow.Text = "每次文件已经存在时，总是采用这个动作。";
            // 
            // panel17
            // 
            this.panel17.Controls.Add(this.check_ftp_append);
            this.panel17.Controls.Add(this.label_ftp_append);
            this.panel17.Location = new System.Drawing.Point(9, 52);
            this.panel17.Name = "panel17";
            this.panel17.Size = new System.Drawing.Size(62, 26);
            this.panel17.TabIndex = 29;
            // 
            // check_ftp_append
            // 
            this.check_ftp_append.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("check_ftp_append.BackgroundImage")));
            this.check_ftp_append.Checked = false;
            this.check_ftp_append.IsHightLight = false;
            this.check_ftp_append.Location = new System.Drawing.Point(3, 8);
            this.check_ftp_append.Name = "check_ftp_append";
            this.check_ftp_append.Size = new System.Drawing.Size(15, 15);
            this.check_ftp_append.TabIndex = 18;
            // 
            // label_ftp_append
            // 
            this.label_ftp_append.AutoSize = true;
            this.label_ftp_append.Cursor = System.Windows.Forms.Cursors.Hand;
            this.label_ftp_append.Font = new System.Drawing.Font("宋体", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label_ftp_append.Location = new System.Drawing.Point(19, 9);
            this.label_ftp_append.Name = "label_ftp_append";
            this.label_ftp_append.Size = new System.Drawing.Size(33, 13);
            this.label_ftp_append.TabIndex = 19;
            this.label_ftp_append.Text = "续传";
            // 
            // panel18
            // 
            this.panel18.Controls.Add(this.check_ftp_write);
            this.panel18.Controls.Add(this.label_ftp_write);
            this.panel18.Location = new System.Drawing.Point(9, 20);
            this.panel18.Name = "panel18";
            this.panel18.Size = new System.Drawing.Size(86, 26);
            this.panel18.TabIndex = 31;
            // 
            // check_ftp_write
            // 
            this.check_ftp_write.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("check_ftp_write.BackgroundImage")));
            this.check_ftp_write.Checked = false;
            this.check_ftp_write.IsHightLight = false;
            this.check_ftp_write.Location = new System.Drawing.Point(3, 8);
            this.check_ftp_write.Name = "check_ftp_write";
            this.check_ftp_write.Size = new System.Drawing.Size(15, 15);
            this.check_ftp_write.TabIndex = 16;
            // 
            // label_ftp_write
            // 
            this.label_ftp_write.AutoSize = true;
            this.label_ftp_write.Cursor = System.Windows.Forms.Cursors.Hand;
            this.label_ftp_write.Font = new System.Drawing.Font("宋体", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label_ftp_write.Location = new System.Drawing.Point(19, 9);
            this.label_ftp_write.Name = "label_ftp_write";
            this.label_ftp_write.Size = new System.Drawing.Size(59, 13);
            this.label_ftp_write.TabIndex = 17;
            this.label_ftp_write.Text = "直接覆盖";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.panel21);
            this.groupBox1.Controls.Add(this.panel18);
            this.groupBox1.Controls.Add(this.panel17);
            this.groupBox1.Location = new System.Drawing.Point(281, 8);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(132, 128);
            this.groupBox1.TabIndex = 32;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "选择一个动作：";
            // 
            // panel21
            // 
            this.panel21.Controls.Add(this.check_ftp_cancel);
            this.panel21.Controls.Add(this.label_ftp_cancel);
            this.panel21.Location = new System.Drawing.Point(9, 88);
            this.panel21.Name = "panel21";
            this.panel21.Size = new System.Drawing.Size(62, 26);
            this.panel21.TabIndex = 32;
            // 
            // check_ftp_cancel
            // 
            this.check_ftp_cancel.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("check_ftp_cancel.BackgroundImage")));
            this.check_ftp_cancel.Checked = false;
            this.check_ftp_cancel.IsHightLight = false;
            this.check_ftp_cancel.Location = new System.Drawing.Point(3, 8);
            this.check_ftp_cancel.Name = "check_ftp_cancel";
            this.check_ftp_cancel.Size = new System.Drawing.Size(15, 15);
            this.check_ftp_cancel.TabIndex = 18;
            // 
            // label_ftp_cancel
            // 
            this.label_ftp_cancel.AutoSize = true;
            this.label_ftp_cancel.Cursor = System.Windows.Forms.Cursors.Hand;
            this.label_ftp_cancel.Font = new System.Drawing.Font("宋体", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label_ftp_cancel.Location = new System.Drawing.Point(19, 9);
            this.label_ftp_cancel.Name = "label_ftp_cancel";
            this.label_ftp_cancel.Size = new System.Drawing.Size(33, 13);
            this.label_ftp_cancel.TabIndex = 19;
            this.label_ftp_cancel.Text = "跳过";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label1.Location = new System.Drawing.Point(19, 8);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(96, 12);
            this.label1.TabIndex = 33;
            this.label1.Text = "是否将现有文件";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label2.Location = new System.Drawing.Point(19, 104);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(103, 12);
            this.label2.TabIndex = 33;
            this.label2.Text = "替换为以下文件?";
            // 
            // lb_old_filename
            // 
            this.lb_old_filename.Location = new System.Drawing.Point(19, 25);
            this.lb_old_filename.Name = "lb_old_filename";
            this.lb_old_filename.Size = new System.Drawing.Size(241, 74);
            this.lb_old_filename.TabIndex = 34;
            // 
            // lb_new_filename
            // 
            this.lb_new_filename.Location = new System.Drawing.Point(20, 121);
            this.lb_new_filename.Name = "lb_new_filename";
            this.lb_new_filename.Size = new System.Drawing.Size(240, 79);
            this.lb_new_filename.TabIndex = 34;
            // 
            // lb_close
            // 
            this.lb_close.AutoSize = true;
            this.lb_close.BackColor = System.Drawing.Color.Transparent;
            this.lb_close.ForeColor = System.Drawing.Color.Blue;
            this.lb_close.Location = new System.Drawing.Point(21, 10);
            this.lb_close.Name = "lb_close";
            this.lb_close.Size = new System.Drawing.Size(0, 12);
            this.lb_close.TabIndex = 0;
            // 
            // FrmFtpTransferMethod
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(444, 325);
            this.Name = "FrmFtpTransferMethod";
            this.Text = "FrmFtpTransferMethod";
            this.pContentTop.ResumeLayout(false);
            this.pContentTop.PerformLayout();
            this.pContent.ResumeLayout(false);
            this.pContent.PerformLayout();
            this.pContentButtom.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pbLog)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbClose)).EndInit();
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
            this.ResumeLayout(false);
        }

        /// <summary>
        /// A Windows Forms timer, so Tick runs on the UI thread and can call Close directly.
        /// </summary>
        private Timer timer = new Timer();

        /// <summary>
        /// Seconds shown in the countdown. The value is decremented after it is displayed, so the
        /// text runs from 15 down to 0, and the tick that shows 0 closes the form about 16 seconds
        /// after the timer starts.
        /// </summary>
        private int Close_Timer = 15;
        public FrmFtpTransferMethod()
        {
            InitializeComponent();

            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FrmFtpTransferMethod_FormClosing);
            EventHandler MouseLeaveOrEnterEvent = new EventHandler(check_box_MouseLeaveOrEnter);
            // The box and its label share each handler, so clicking the option text acts like
            // clicking the box.
            check_ftp_write.Click += new EventHandler(check_ftp_write_Click);
            label_ftp_write.Click += new EventHandler(check_ftp_write_Click);
            check_ftp_append.Click += new EventHandler(check_ftp_append_Click);
            label_ftp_append.Click += new EventHandler(check_ftp_append_Click);
            check_ftp_cancel.Click += new EventHandler(check_ftp_cancel_Click);
            label_ftp_cancel.Click += new EventHandler(check_ftp_cancel_Click);
            check_ftp_write.MouseEnter += MouseLeaveOrEnterEvent;
            check_ftp_write.MouseLeave += MouseLeaveOrEnterEvent;
            label_ftp_write.MouseEnter += MouseLeaveOrEnterEvent;
            label_ftp_write.MouseLeave += MouseLeaveOrEnterEvent;
            check_ftp_append.MouseEnter += MouseLeaveOrEnterEvent;
            check_ftp_append.MouseLeave += MouseLeaveOrEnterEvent;
            label_ftp_append.MouseEnter += MouseLeaveOrEnterEvent;
            label_ftp_append.MouseLeave += MouseLeaveOrEnterEvent;
            check_ftp_allow.Click += new EventHandler(check_ftp_allow_Click);
            label_ftp_allow.Click += new EventHandler(check_ftp_allow_Click);
            check_ftp_allow.MouseEnter += MouseLeaveOrEnterEvent;
            check_ftp_allow.MouseLeave += MouseLeaveOrEnterEvent;
            label_ftp_allow.MouseEnter += MouseLeaveOrEnterEvent;
            label_ftp_allow.MouseLeave += MouseLeaveOrEnterEvent;
            check_ftp_cancel.MouseEnter += MouseLeaveOrEnterEvent;
            check_ftp_cancel.MouseLeave += MouseLeaveOrEnterEvent;
            label_ftp_cancel.MouseEnter += MouseLeaveOrEnterEvent;
            label_ftp_cancel.MouseLeave += MouseLeaveOrEnterEvent;

            // Preselects the saved mode: 0 overwrite, 1 resume, 2 skip. Any other value leaves all
            // three boxes unchecked until the user picks one.
            switch (PublicValue.systemConfig.IsFtpAppend)
            {
                case 0: check_ftp_write.Checked = true; break;
                case 1: check_ftp_append.Checked = true; break;
                case 2: check_ftp_cancel.Checked = true; break;
                default: break;
            }
            check_ftp_allow.Checked = PublicValue.systemConfig.IsFtpAllow;
            timer.Interval = 1000;
            timer.Tick += new EventHandler(timer_Tick);
            // The countdown starts in the constructor, so it runs even before the form is shown.
            timer.Start();
        }

        void timer_Tick(object sender, EventArgs e)
        {
            lb_close.Text = Close_Timer.ToString() + " 秒后自动为您选择。";
            // A timeout close keeps whichever mode is currently stored in systemConfig.
            if (Close_Timer-- <= 0)
            {
                this.Close();
            }
        }

        /// <summary>
        /// Pushes the final settings once more and stops the countdown, so no later tick can call
        /// Close again.
        /// </summary>
        private void FrmFtpTransferMethod_FormClosing(object sender, FormClosingEventArgs e)
        {
            FrmApplicationDesk.InitializeFtpInformation();
            timer.Stop();
        }

        /// <summary>
        /// Flips the highlight of every SytazaCheckBox in the sender's panel, so the box and label
        /// of one option light up together. Because it flips rather than sets, it relies on enter
        /// and leave arriving in pairs. The match is by exact type name, so subclasses are not
        /// highlighted.
        /// </summary>
        void check_box_MouseLeaveOrEnter(object sender, EventArgs e)
        {
            foreach (Control c in ((Control)sender).Parent.Controls)
            {
                if (c.GetType().ToString() == "TelviRen.Controls.SytazaCheckBox")
                    ((SytazaCheckBox)c).IsHightLight = !((SytazaCheckBox)c).IsHightLight;
            }
        }

        /// <summary>
        /// The three mode handlers act like radio buttons: they set the chosen box, clear the
        /// others, store the number and push the settings at once. Clicking a mode that is already
        /// chosen keeps it chosen.
        /// </summary>
        void check_ftp_append_Click(object sender, EventArgs e)
        {
            check_ftp_append.Checked = true;
            check_ftp_write.Checked = false;
            check_ftp_cancel.Checked = false;
            PublicValue.systemConfig.IsFtpAppend = 1;
            FrmApplicationDesk.InitializeFtpInformation();
        }
        void check_ftp_write_Click(object sender, EventArgs e)
        {
            check_ftp_append.Checked = false;
            check_ftp_write.Checked = true;
            check_ftp_cancel.Checked = false;
            PublicValue.systemConfig.IsFtpAppend = 0;
            FrmApplicationDesk.InitializeFtpInformation();
        }
        void check_ftp_cancel_Click(object sender, EventArgs e)
        {
            check_ftp_append.Checked = false;
            check_ftp_write.Checked = false;
            check_ftp_cancel.Checked = true;
            PublicValue.systemConfig.IsFtpAppend = 2;
            FrmApplicationDesk.InitializeFtpInformation();
        }
        void check_ftp_allow_Click(object sender, EventArgs e)
        {
            // Unlike the mode boxes, this box toggles, and its new state is stored as IsFtpAllow.
            check_ftp_allow.Checked = !check_ftp_allow.Checked;
            PublicValue.systemConfig.IsFtpAllow = check_ftp_allow.Checked;
            FrmApplicationDesk.InitializeFtpInformation();
        }
        private void btnConfirm_HandleClick(object sender, EventArgs e)
        {
            // Close raises FormClosing, which pushes the settings and stops the timer.
            this.Close();
        }
    }
}
