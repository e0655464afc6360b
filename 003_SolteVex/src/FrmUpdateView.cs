/*
 * Shows a pop-up with the progress of a program update run by PublicValue.threadUpdate. Loading
 * the form starts that update if it has not started yet. A 50 ms timer then polls its RunState to
 * choose the status text and whether the progress bar shows. The constructor publishes the
 * instance in mInitialize so that ThreadUpdateProgress can push bar widths onto it from its worker
 * thread. Once RunState reaches 3, 4 or 5 the polling stops and both buttons read "close", and
 * every button and label2 just closes the form.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Data.SqlClient;

namespace SolteVex
{
    /// <summary>
    /// 新版本更新
    /// </summary>
    public class FrmUpdateView : FrmPopupWindowBase
    {
        private System.Windows.Forms.Label label2;
        protected internal TelviRen.ShoveLeftButton shoveLeftButton1;
        private System.Windows.Forms.Label labTip;
        private System.Windows.Forms.Timer timer1;
        public TelviRen.Shove_ProState progressbar;
        private System.Windows.Forms.Panel panel1;
        /// <summary>
        /// Each constructor call overwrites this, so it holds the most recently created instance.
        /// ThreadUpdateProgress reads it to find progressbar and skips updates while it is null.
        /// </summary>
        public static FrmUpdateView mInitialize;
        private System.ComponentModel.IContainer components = null;

        public FrmUpdateView()
        {
            InitializeComponent();

            mInitialize = this;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.WindowState = FormWindowState.Normal;

            label2.Click += new EventHandler(label2_Click);

            this.shoveLeftButton1.HandleLeftButton += new EventHandler<TelviRen.LeftButtonEventArgs>(shoveLeftButton1_HandleLeftButton);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmUpdateView));
            this.labTip = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.shoveLeftButton1 = new TelviRen.ShoveLeftButton();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.progressbar = new TelviRen.Shove_ProState();
            this.panel1 = new System.Windows.Forms.Panel();
            this.pContent.SuspendLayout();
            this.pContentButtom.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbLog)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbClose)).BeginInit();
            this.pTitle.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // pContentTop
            // 
            this.pContentTop.Size = new System.Drawing.Size(272, 31);
            // 
            // pContent
            // 
            this.pContent.Controls.Add(this.panel1);
            this.pContent.Controls.Add(this.shoveLeftButton1);
            this.pContent.Size = new System.Drawing.Size(267, 101);
            // 
            // pContentButtom
            // 
            this.pContentButtom.Location = new System.Drawing.Point(7, 161);
            this.pContentButtom.Size = new System.Drawing.Size(266, 45);
            // 
            // pClient_left_center
            // 
            this.pClient_left_center.Size = new System.Drawing.Size(7, 180);
            // 
            // pBottom
            // 
            this.pBottom.Location = new System.Drawing.Point(7, 206);
            this.pBottom.Size = new System.Drawing.Size(266, 9);
            // 
            // pLeftBottom
            // 
            this.pLeftBottom.Location = new System.Drawing.Point(0, 206);
            // 
            // pRightBottom
            // 
            this.pRightBottom.Location = new System.Drawing.Point(272, 206);
            // 
            // pRightContent
            // 
            this.pRightContent.Location = new System.Drawing.Point(272, 31);
            this.pRightContent.Size = new System.Drawing.Size(7, 176);
            // 
            // pbClose
            // 
            this.pbClose.Location = new System.Drawing.Point(241, 0);
            // 
            // pTitle
            // 
            this.pTitle.Size = new System.Drawing.Size(235, 32);
            // 
            // btnCencel
            // 
            this.btnCencel.Visible = false;
            // 
            // btnConfirm
            // 
            this.btnConfirm.Location = new System.Drawing.Point(191, 15);
            this.btnConfirm.Text = "取\u3000消";
            this.btnConfirm.HandleClick += new System.EventHandler<System.EventArgs>(this.btnConfirm_HandleClick);
            // 
            // labTip
            // 
            this.labTip.AutoEllipsis = true;
            this.labTip.BackColor = System.Drawing.Color.Transparent;
            this.labTip.Dock = System.Windows.Forms.DockStyle.Top;
            this.labTip.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labTip.Location = new System.Drawing.Point(0, 22);
            this.labTip.Name = "labTip";
            this.labTip.Padding = new System.Windows.Forms.Padding(0, 12, 0, 0);
            this.labTip.Size = new System.Drawing.Size(192, 55);
            this.labTip.TabIndex = 1;
            // 
            // label2
            // 
            this.label2.BackColor = System.Drawing.Color.Transparent;
            this.label2.Cursor = System.Windows.Forms.Cursors.Hand;
            this.label2.Location = new System.Drawing.Point(320, 2);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(24, 19);
            this.label2.TabIndex = 2;
            // 
            // shoveLeftButton1
            // 
            this.shoveLeftButton1._BackImage = default(TelviRen.ShoveLeftButton.BackImage);
            this.shoveLeftButton1.BackColor = System.Drawing.Color.Transparent;
            this.shoveLeftButton1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("shoveLeftButton1.BackgroundImage")));
            this.shoveLeftButton1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.shoveLeftButton1.FontSize = 9;
            this.shoveLeftButton1.Location = new System.Drawing.Point(15, 109);
            this.shoveLeftButton1.Name = "shoveLeftButton1";
            this.shoveLeftButton1.Size = new System.Drawing.Size(59, 23);
            this.shoveLeftButton1.TabIndex = 3;
            this.shoveLeftButton1.Text = "取消";
            // 
            // timer1
            // 
            this.timer1.Enabled = true;
            this.timer1.Interval = 50;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // progressbar
            // 
            this.progressbar.Display_Progress = true;
            this.progressbar.Dock = System.Windows.Forms.DockStyle.Top;
            this.progressbar.GoWidth = 1;
            this.progressbar.Location = new System.Drawing.Point(0, 0);
            this.progressbar.Name = "progressbar";
            this.progressbar.P_Left = 2;
            this.progressbar.P_Left_Mid = 1;
            this.progressbar.P_Right = 2;
            this.progressbar.P_Right_Mid = 190;
            this.progressbar.Size = new System.Drawing.Size(192, 22);
            this.progressbar.TabIndex = 4;
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.Transparent;
            this.panel1.Controls.Add(this.labTip);
            this.panel1.Controls.Add(this.progressbar);
            this.panel1.Location = new System.Drawing.Point(44, 21);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(192, 80);
            this.panel1.TabIndex = 5;
            // 
            // FrmUpdateView
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.BackgroundImage = SolteVex.Properties.Resources.messagebox;
            this.ClientSize = new System.Drawing.Size(279, 215);
            this.Controls.Add(this.label2);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "FrmUpdateView";
            this.Text = "AfxMessageBox";
            this.Load += new System.EventHandler(this.FrmUpdateView_Load);
            this.Controls.SetChildIndex(this.pContent, 0);
            this.Controls.SetChildIndex(this.label2, 0);
            this.Controls.SetChildIndex(this.pContentButtom, 0);
            this.Controls.SetChildIndex(this.pLeftBottom, 0);
            this.Controls.SetChildIndex(this.pContentTop, 0);
            this.Controls.SetChildIndex(this.pBottom, 0);
            this.Controls.SetChildIndex(this.pRightContent, 0);
            this.Controls.SetChildIndex(this.pRightBottom, 0);
            this.Controls.SetChildIndex(this.pTitle, 0);
            this.Controls.SetChildIndex(this.pClient_left_center, 0);
            this.pTitle.Controls.SetChildIndex(this.pbClose, 0);
            this.pContent.ResumeLayout(false);
            this.pContentButtom.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pbLog)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbClose)).EndInit();
            this.pTitle.ResumeLayout(false);
            this.pTitle.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private void FrmUpdateView_Load(object sender, EventArgs e)
        {
            // Without an update object there is nothing to start or watch, and timer1_Tick makes
            // the same check.
            if (PublicValue.threadUpdate == null) return;

            if (PublicValue.threadUpdate.ThreadState == 0) // ThreadUpdate keeps its state as an int: 0 not started, 1 running
            {
                PublicValue.threadUpdate.Run();
            }

            // This is set whether or not Run was called above, so an update that is already
            // running also gets the flag.
            PublicValue.threadUpdate.JumpSleep = true;
        }

        private void shoveLeftButton1_HandleLeftButton(object sender, TelviRen.LeftButtonEventArgs e)
        {
            Close();
        }

        private void label2_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void timer1_Tick(object sender, EventArgs e)
        {
            if (PublicValue.threadUpdate == null) return;

            switch (PublicValue.threadUpdate.RunState)
            {
                //0：准备运行，1：正在检测更新，2：下载更新，3：当前版本是最新的不需要更新，4：下载完成正在安装，5：没有连接网络，更新失败了
                case 0: labTip.Text = "启动更新..."; progressbar.Visible = false; break;   
                case 1: labTip.Text = "正在检测新版本信息..."; progressbar.Visible = false; break;
                case 2: labTip.Text = "正在下载更新文件..."; progressbar.Visible = true; break;
                case 3: labTip.Text = "当前已经是最新版本，不需要获取更新。"; progressbar.Visible = false; break;
                case 4: labTip.Text = "  更新文件已经下载成功，下次启动本系统时将会进行更新。"; progressbar.Visible = false; break;
                case 5: labTip.Text = "获取更新失败!请检查网络设备工作是否正常。"; progressbar.Visible = false; break;
                default: labTip.Text = "更新中..."; progressbar.Visible = true; break;
            }

            // States 3, 4 and 5 are final, so polling stops here and both cancel captions change
            // to close.
            if (PublicValue.threadUpdate.RunState == 3 || PublicValue.threadUpdate.RunState == 4 || PublicValue.threadUpdate.RunState == 5)
            {
                this.timer1.Stop();
                this.timer1.Enabled = false;
                this.shoveLeftButton1.Text = "关闭";
                btnConfirm.Text = "关闭";
            }
        }

        private void btnConfirm_HandleClick(object sender, EventArgs e)
        {
            Close();
        }

    }
}
