/*
 * Shows a small popup that tracks the shared update task in PublicValue.threadUpdate. On load, it
 * starts that task if it has not started yet and then sets JumpSleep. A timer from the designer
 * then polls RunState every 50 ms and turns each code into a tip text and a progress bar
 * visibility. Once the task reaches a terminal state, polling stops and both buttons are
 * relabelled. Every close path only calls Close() and never touches the update task itself.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using TelviRen;

namespace SolteVex
{
    public class FrmUpdateView : FrmPopupWindowBase
    {
        /// <summary>
        /// Holds the most recently constructed instance. It is set in the constructor and never
        /// cleared here.
        /// </summary>
        public static FrmUpdateView mInitialize;

        private System.ComponentModel.IContainer components;
        private Label label2;
        protected internal ShoveLeftButton shoveLeftButton1;
        private Label labTip;
        private Timer timer1;
        /// <summary>
        /// Public so other code can reach the bar. Here only the tick handler sets its Visible;
        /// nothing here sets its progress value.
        /// </summary>
        public Shove_ProState progressbar;
        private Panel panel1;


        public FrmUpdateView()
        {
            InitializeComponent();
            // Assigned only after InitializeComponent, so code that reads mInitialize finds a form
            // whose controls already exist.
            mInitialize = this;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.WindowState = FormWindowState.Normal;

            #region 注册事件
            label2.Click += label2_Click;
            this.shoveLeftButton1.HandleLeftButton += new EventHandler<LeftButtonEventArgs>(shoveLeftButton1_HandleLeftButton);
            #endregion

        }

        /// <summary>
        /// 查看更新
        /// </summary>
        private void FrmUpdateView_Load(object sender, EventArgs e)
        {
            // With no update thread there is nothing to wake. The tick handler then also returns
            // early, so the tip text stays empty.
            if (PublicValue.threadUpdate == null)
            {
                return;
            }
            // Run() is called when the task has not been started (state 0). A running task (1) is
            // left as it is, and only JumpSleep is set.
            if (PublicValue.threadUpdate.ThreadState == 0)
            {
                PublicValue.threadUpdate.Run();
            }
            // Set on every load, not just when the task is started here, so a sleeping update
            // task is woken as soon as the popup opens.
            PublicValue.threadUpdate.JumpSleep = true;
        }


        private void shoveLeftButton1_HandleLeftButton(object sender, LeftButtonEventArgs e)
        {
            Close();
        }

        private void label2_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void timer1_Tick(object sender, EventArgs e)
        {
            // The timer is enabled from construction, and this early return skips the Stop below.
            // With no update task, it keeps ticking and returning here for the life of the form.
            if (PublicValue.threadUpdate == null)
            {
                return;
            }
            // The timer fires every 50 ms, so this mirrors RunState about 20 times a second. Any
            // code outside 0–5 falls to the default branch, which shows the progress bar.
            switch (PublicValue.threadUpdate.RunState)
            {
                // Only state 2 and the default branch show the progress bar; every other named
                // state hides it, so the bar appears only while files are downloading or the state
                // is unknown.
                case 0://启动
                    this.labTip.Text = "启动更新...";
                    this.progressbar.Visible = false;
                    break;
                case 1:
                    this.labTip.Text = "正在检测新版本信息...";
                    this.progressbar.Visible = false;

                    break;
                case 2:
                    this.labTip.Text = "正在下载更新文件...";
                    this.progressbar.Visible = true;

                    break;
                case 3:
                    this.labTip.Text = "当前已经是最新版本，不需要获取更新。";
                    this.progressbar.Visible = false;

                    break;
                case 4:
                    this.labTip.Text = "  更新文件已经下载成功，下次启动本系统时将会进行更新。";
                    this.progressbar.Visible = false;

                    break;
                case 5:
                    this.labTip.Text = "获取更新失败!请检查网络设备工作是否正常。";
                    this.progressbar.Visible = false;

                    break;
                default:
                    this.labTip.Text = "更新中...";
                    this.progressbar.Visible = true;

                    break;
            }
            // States 3, 4 and 5 are the terminal ones. Polling stops here, so a later change in
            // RunState is no longer shown.
            if (PublicValue.threadUpdate.RunState == 3 || PublicValue.threadUpdate.RunState == 4 || PublicValue.threadUpdate.RunState == 5)
            {
                // Stop() alone already sets Enabled to false. The next line repeats that and
                // changes nothing.
                timer1.Stop();
                timer1.Enabled = false;
                // Both buttons become "close" only as a label. Every handler already calls
                // Close(), so clicking before the end also just closes the popup.
                this.shoveLeftButton1.Text = "关闭";
                this.btnConfirm.Text = "关闭";
            }
        }

        /// <summary>
        /// Starts as a cancel button, relabelled "关闭" when the update ends. Either way it only
        /// closes the popup.
        /// </summary>
        private void btnConfirm_HandleClick(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// 清理所用资源
        /// </summary>
        /// <param name="disposing">true如果应释放托管资源；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                // timer1 was created with this container, so disposing it also disposes the timer,
                // and no tick can reach a disposed form.
                components.Dispose();
            }
            // Runs on both paths so the base popup form can release its own controls and handle,
            // whether or not disposing is true.
            base.Dispose(disposing);
        }


        #region 组件设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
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
            this.btnConfirm.Text = "取　消";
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
            this.shoveLeftButton1._BackImage = TelviRen.ShoveLeftButton.BackImage.按钮_取消;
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
            this.BackgroundImage = Properties.Resources.messagebox;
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
            this.Controls.SetChildIndex(this.pbClose, 0);
            this.pContent.ResumeLayout(false);
            this.pContentButtom.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pbLog)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbClose)).EndInit();
            this.pTitle.ResumeLayout(false);
            this.pTitle.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

    }
}
