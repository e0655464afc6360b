namespace SolteVex.SystemForms.Upgrade
{
    partial class FrmUpgradeCheck
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmUpgradeCheck));
            this.btnOk = new SolteVex.UControl.Detail.WeldeTix();
            this.plExit = new System.Windows.Forms.Panel();
            this.labExit = new System.Windows.Forms.Label();
            this.btnCommit = new SolteVex.UControl.Detail.WeldeTix();
            this.btnRestart = new SolteVex.UControl.Detail.WeldeTix();
            this.UpProgress = new TelviRen.Shove_ProState();
            this.panel1 = new System.Windows.Forms.Panel();
            this.labTitile = new System.Windows.Forms.Label();
            this.lbTipContant = new TelviRen.ShoveSpacingLabel(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.pbLog)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pic_min)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pic_max)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbClose)).BeginInit();
            this.plExit.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // pbLog
            // 
            this.pbLog.Image = null;
            this.pbLog.Size = new System.Drawing.Size(19, 16);
            this.pbLog.Visible = true;
            // 
            // pic_min
            // 
            this.pic_min.Location = new System.Drawing.Point(310, 0);
            // 
            // labTitle
            // 
            this.labTitle.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.labTitle.Location = new System.Drawing.Point(27, 9);
            this.labTitle.Size = new System.Drawing.Size(56, 17);
            this.labTitle.Text = "在线升级";
            // 
            // pic_max
            // 
            this.pic_max.Location = new System.Drawing.Point(341, 0);
            // 
            // pbClose
            // 
            this.pbClose.Location = new System.Drawing.Point(372, 1);
            // 
            // btnOk
            // 
            this.btnOk.BackColor = System.Drawing.Color.Transparent;
            this.btnOk.BgCenter = ((System.Drawing.Image)(resources.GetObject("btnOk.BgCenter")));
            this.btnOk.BgCenterHover = ((System.Drawing.Image)(resources.GetObject("btnOk.BgCenterHover")));
            this.btnOk.BgLeft = ((System.Drawing.Image)(resources.GetObject("btnOk.BgLeft")));
            this.btnOk.BgLeftHover = ((System.Drawing.Image)(resources.GetObject("btnOk.BgLeftHover")));
            this.btnOk.BgRight = ((System.Drawing.Image)(resources.GetObject("btnOk.BgRight")));
            this.btnOk.BgRightHover = ((System.Drawing.Image)(resources.GetObject("btnOk.BgRightHover")));
            this.btnOk.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnOk.FontHoverColor = System.Drawing.Color.White;
            this.btnOk.FontLeaveColor = System.Drawing.Color.White;
            this.btnOk.Location = new System.Drawing.Point(165, 199);
            this.btnOk.Name = "btnOk";
            this.btnOk.SetButtonType = SolteVex.UControl.Detail.WeldeTix.ButtonType.自定义;
            this.btnOk.setFontAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnOk.setFontColor = System.Drawing.Color.Black;
            this.btnOk.Size = new System.Drawing.Size(80, 30);
            this.btnOk.TabIndex = 25;
            this.btnOk.Text = "我知道了";
            this.btnOk.Visible = false;
            this.btnOk.HandleClick += new System.EventHandler<System.EventArgs>(this.btnOk_HandleClick);
            // 
            // plExit
            // 
            this.plExit.BackgroundImage = global::SolteVex.Properties.Resources.client_system_update_now1;
            this.plExit.Controls.Add(this.labExit);
            this.plExit.Cursor = System.Windows.Forms.Cursors.Hand;
            this.plExit.Location = new System.Drawing.Point(165, 200);
            this.plExit.Name = "plExit";
            this.plExit.Size = new System.Drawing.Size(80, 30);
            this.plExit.TabIndex = 29;
            this.plExit.Visible = false;
            this.plExit.Click += new System.EventHandler(this.plExit_Click);
            // 
            // labExit
            // 
            this.labExit.AutoSize = true;
            this.labExit.BackColor = System.Drawing.Color.Transparent;
            this.labExit.ForeColor = System.Drawing.Color.White;
            this.labExit.Location = new System.Drawing.Point(24, 7);
            this.labExit.Name = "labExit";
            this.labExit.Size = new System.Drawing.Size(32, 17);
            this.labExit.TabIndex = 0;
            this.labExit.Text = "取消";
            this.labExit.Click += new System.EventHandler(this.plExit_Click);
            // 
            // btnCommit
            // 
            this.btnCommit.BackColor = System.Drawing.Color.Transparent;
            this.btnCommit.BgCenter = ((System.Drawing.Image)(resources.GetObject("btnCommit.BgCenter")));
            this.btnCommit.BgCenterHover = ((System.Drawing.Image)(resources.GetObject("btnCommit.BgCenterHover")));
            this.btnCommit.BgLeft = ((System.Drawing.Image)(resources.GetObject("btnCommit.BgLeft")));
            this.btnCommit.BgLeftHover = ((System.Drawing.Image)(resources.GetObject("btnCommit.BgLeftHover")));
            this.btnCommit.BgRight = ((System.Drawing.Image)(resources.GetObject("btnCommit.BgRight")));
            this.btnCommit.BgRightHover = ((System.Drawing.Image)(resources.GetObject("btnCommit.BgRightHover")));
            this.btnCommit.FontHoverColor = System.Drawing.Color.White;
            this.btnCommit.FontLeaveColor = System.Drawing.Color.White;
            this.btnCommit.Location = new System.Drawing.Point(104, 200);
            this.btnCommit.Name = "btnCommit";
            this.btnCommit.SetButtonType = SolteVex.UControl.Detail.WeldeTix.ButtonType.自定义;
            this.btnCommit.setFontAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnCommit.setFontColor = System.Drawing.Color.Black;
            this.btnCommit.Size = new System.Drawing.Size(80, 30);
            this.btnCommit.TabIndex = 26;
            this.btnCommit.Text = "立即升级";
            this.btnCommit.Visible = false;
            this.btnCommit.HandleClick += new System.EventHandler<System.EventArgs>(this.btnCommit_HandleClick);
            // 
            // btnRestart
            // 
            this.btnRestart.BackColor = System.Drawing.Color.Transparent;
            this.btnRestart.BgCenter = ((System.Drawing.Image)(resources.GetObject("btnRestart.BgCenter")));
            this.btnRestart.BgCenterHover = ((System.Drawing.Image)(resources.GetObject("btnRestart.BgCenterHover")));
            this.btnRestart.BgLeft = ((System.Drawing.Image)(resources.GetObject("btnRestart.BgLeft")));
            this.btnRestart.BgLeftHover = ((System.Drawing.Image)(resources.GetObject("btnRestart.BgLeftHover")));
            this.btnRestart.BgRight = ((System.Drawing.Image)(resources.GetObject("btnRestart.BgRight")));
            this.btnRestart.BgRightHover = ((System.Drawing.Image)(resources.GetObject("btnRestart.BgRightHover")));
            this.btnRestart.FontHoverColor = System.Drawing.Color.White;
            this.btnRestart.FontLeaveColor = System.Drawing.Color.White;
            this.btnRestart.Location = new System.Drawing.Point(104, 200);
            this.btnRestart.Name = "btnRestart";
            this.btnRestart.SetButtonType = SolteVex.UControl.Detail.WeldeTix.ButtonType.自定义;
            this.btnRestart.setFontAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnRestart.setFontColor = System.Drawing.Color.Black;
            this.btnRestart.Size = new System.Drawing.Size(80, 30);
            this.btnRestart.TabIndex = 3;
            this.btnRestart.Text = "开始使用";
            this.btnRestart.Visible = false;
            this.btnRestart.HandleClick += new System.EventHandler<System.EventArgs>(this.btnRestart_HandleClick);
            // 
            // UpProgress
            // 
            this.UpProgress.Display_Progress = false;
            this.UpProgress.GoWidth = 0;
            this.UpProgress.Location = new System.Drawing.Point(26, 125);
            this.UpProgress.Margin = new System.Windows.Forms.Padding(15, 3, 15, 3);
            this.UpProgress.MaximumSize = new System.Drawing.Size(342, 19);
            this.UpProgress.Name = "UpProgress";
            this.UpProgress.P_Left = 2;
            this.UpProgress.P_Left_Mid = 0;
            this.UpProgress.P_Right = 2;
            this.UpProgress.P_Right_Mid = 340;
            this.UpProgress.Size = new System.Drawing.Size(342, 10);
            this.UpProgress.TabIndex = 27;
            this.UpProgress.Visible = false;
            // 
            // panel1
            // 
            this.panel1.BackgroundImage = global::SolteVex.Properties.Resources.client_system_update_now1;
            this.panel1.Controls.Add(this.labTitile);
            this.panel1.Cursor = System.Windows.Forms.Cursors.Hand;
            this.panel1.Location = new System.Drawing.Point(210, 200);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(80, 30);
            this.panel1.TabIndex = 28;
            this.panel1.Visible = false;
            this.panel1.Click += new System.EventHandler(this.btnOk_HandleClick);
            // 
            // labTitile
            // 
            this.labTitile.AutoSize = true;
            this.labTitile.BackColor = System.Drawing.Color.Transparent;
            this.labTitile.ForeColor = System.Drawing.Color.White;
            this.labTitile.Location = new System.Drawing.Point(11, 6);
            this.labTitile.Name = "labTitile";
            this.labTitile.Size = new System.Drawing.Size(56, 17);
            this.labTitile.TabIndex = 0;
            this.labTitile.Text = "暂不升级";
            this.labTitile.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.labTitile.Click += new System.EventHandler(this.btnOk_HandleClick);
            // 
            // lbTipContant
            // 
            this.lbTipContant.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lbTipContant.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(106)))), ((int)(((byte)(106)))), ((int)(((byte)(106)))));
            this.lbTipContant.LineDistance = 5;
            this.lbTipContant.Location = new System.Drawing.Point(26, 104);
            this.lbTipContant.Name = "lbTipContant";
            this.lbTipContant.Size = new System.Drawing.Size(255, 5);
            this.lbTipContant.TabIndex = 30;
            // 
            // FrmUpgradeCheck
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.ClientSize = new System.Drawing.Size(405, 286);
            this.Controls.Add(this.UpProgress);
            this.Controls.Add(this.lbTipContant);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.btnRestart);
            this.Controls.Add(this.btnCommit);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.plExit);
            this.DoubleBuffered = true;
            this.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.Name = "FrmUpgradeCheck";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "FrmUpgradeCheck";
            this.TransparencyKey = System.Drawing.Color.DeepPink;
            this.Controls.SetChildIndex(this.plExit, 0);
            this.Controls.SetChildIndex(this.panel1, 0);
            this.Controls.SetChildIndex(this.btnCommit, 0);
            this.Controls.SetChildIndex(this.btnRestart, 0);
            this.Controls.SetChildIndex(this.btnOk, 0);
            this.Controls.SetChildIndex(this.lbTipContant, 0);
            this.Controls.SetChildIndex(this.UpProgress, 0);
            ((System.ComponentModel.ISupportInitialize)(this.pbLog)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pic_min)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pic_max)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbClose)).EndInit();
            this.plExit.ResumeLayout(false);
            this.plExit.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);

        }

        private SolteVex.UControl.Detail.WeldeTix btnOk;
        private SolteVex.UControl.Detail.WeldeTix btnCommit;
        private TelviRen.Shove_ProState UpProgress;
        private SolteVex.UControl.Detail.WeldeTix btnRestart;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label labTitile;
        private System.Windows.Forms.Panel plExit;
        private System.Windows.Forms.Label labExit;
        private TelviRen.ShoveSpacingLabel lbTipContant;
    }
}
