namespace SolteVex.SystemForms.TorneniaUpdate
{
    partial class TorneniaUpdateSecond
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

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TorneniaUpdateSecond));
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.flowLayoutPanel2 = new System.Windows.Forms.FlowLayoutPanel();
            this.pictureBox6 = new System.Windows.Forms.PictureBox();
            this.label2 = new System.Windows.Forms.Label();
            this.UpdateTerrace = new System.Windows.Forms.PictureBox();
            this.UpdateSTerrace = new System.Windows.Forms.Label();
            this.panel5 = new System.Windows.Forms.Panel();
            this.UpdateProgress = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.flowLayoutPanel3 = new System.Windows.Forms.FlowLayoutPanel();
            this.pictureBox7 = new System.Windows.Forms.PictureBox();
            this.label4 = new System.Windows.Forms.Label();
            this.UpdateServerWeb = new System.Windows.Forms.PictureBox();
            this.UpdateSServerWeb = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.flowLayoutPanel4 = new System.Windows.Forms.FlowLayoutPanel();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.label1 = new System.Windows.Forms.Label();
            this.UpdateServerSite = new System.Windows.Forms.PictureBox();
            this.UpdateSServerSite = new System.Windows.Forms.Label();
            this.UpProgress = new TelviRen.Shove_ProState();
            this.Cancel = new SolteVex.UControl.Detail.WeldeTix();
            this.MiniCmd = new SolteVex.UControl.Detail.WeldeTix();
            ((System.ComponentModel.ISupportInitialize)(this.pbLog)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pic_min)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pic_max)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbClose)).BeginInit();
            this.tableLayoutPanel2.SuspendLayout();
            this.panel2.SuspendLayout();
            this.flowLayoutPanel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox6)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.UpdateTerrace)).BeginInit();
            this.panel5.SuspendLayout();
            this.flowLayoutPanel3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox7)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.UpdateServerWeb)).BeginInit();
            this.flowLayoutPanel4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.UpdateServerSite)).BeginInit();
            this.SuspendLayout();
            // 
            // pic_min
            // 
            this.pic_min.Location = new System.Drawing.Point(272, 0);
            this.pic_min.Size = new System.Drawing.Size(31, 47);
            // 
            // pic_max
            // 
            this.pic_max.Location = new System.Drawing.Point(303, 0);
            this.pic_max.Size = new System.Drawing.Size(31, 47);
            // 
            // pbClose
            // 
            this.pbClose.Enabled = false;
            this.pbClose.Location = new System.Drawing.Point(352, 5);
            // 
            // tableLayoutPanel2
            // 
            this.tableLayoutPanel2.BackColor = System.Drawing.SystemColors.Window;
            this.tableLayoutPanel2.ColumnCount = 1;
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel2.Controls.Add(this.panel2, 0, 4);
            this.tableLayoutPanel2.Controls.Add(this.panel5, 0, 1);
            this.tableLayoutPanel2.Controls.Add(this.flowLayoutPanel3, 0, 6);
            this.tableLayoutPanel2.Controls.Add(this.panel1, 0, 7);
            this.tableLayoutPanel2.Controls.Add(this.flowLayoutPanel1, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.flowLayoutPanel4, 0, 5);
            this.tableLayoutPanel2.Controls.Add(this.UpProgress, 0, 2);
            this.tableLayoutPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel2.Location = new System.Drawing.Point(0, 36);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            this.tableLayoutPanel2.RowCount = 8;
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 21F));
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 57F));
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 11F));
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 120F));
            this.tableLayoutPanel2.Size = new System.Drawing.Size(381, 254);
            this.tableLayoutPanel2.TabIndex = 24;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.flowLayoutPanel2);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel2.Location = new System.Drawing.Point(0, 114);
            this.panel2.Margin = new System.Windows.Forms.Padding(0);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(381, 26);
            this.panel2.TabIndex = 45;
            // 
            // flowLayoutPanel2
            // 
            this.flowLayoutPanel2.AutoSize = true;
            this.flowLayoutPanel2.Controls.Add(this.pictureBox6);
            this.flowLayoutPanel2.Controls.Add(this.label2);
            this.flowLayoutPanel2.Controls.Add(this.UpdateTerrace);
            this.flowLayoutPanel2.Controls.Add(this.UpdateSTerrace);
            this.flowLayoutPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flowLayoutPanel2.Location = new System.Drawing.Point(0, 0);
            this.flowLayoutPanel2.Margin = new System.Windows.Forms.Padding(0);
            this.flowLayoutPanel2.Name = "flowLayoutPanel2";
            this.flowLayoutPanel2.Size = new System.Drawing.Size(381, 26);
            this.flowLayoutPanel2.TabIndex = 37;
            this.flowLayoutPanel2.Visible = false;
            // 
            // pictureBox6
            // 
            this.pictureBox6.Image = global::SolteVex.Properties.Resources.client_up_ljup;
            this.pictureBox6.Location = new System.Drawing.Point(20, 6);
            this.pictureBox6.Margin = new System.Windows.Forms.Padding(20, 6, 3, 3);
            this.pictureBox6.Name = "pictureBox6";
            this.pictureBox6.Size = new System.Drawing.Size(13, 10);
            this.pictureBox6.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictureBox6.TabIndex = 33;
            this.pictureBox6.TabStop = false;
            this.pictureBox6.Visible = false;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Dock = System.Windows.Forms.DockStyle.Left;
            this.label2.Font = new System.Drawing.Font("微软雅黑", 9F);
            this.label2.Location = new System.Drawing.Point(39, 2);
            this.label2.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(44, 19);
            this.label2.TabIndex = 1;
            this.label2.Text = "犀牛云";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.label2.Visible = false;
            // 
            // UpdateTerrace
            // 
            this.UpdateTerrace.Dock = System.Windows.Forms.DockStyle.Left;
            this.UpdateTerrace.InitialImage = null;
            this.UpdateTerrace.Location = new System.Drawing.Point(91, 3);
            this.UpdateTerrace.Margin = new System.Windows.Forms.Padding(5, 3, 3, 3);
            this.UpdateTerrace.Name = "UpdateTerrace";
            this.UpdateTerrace.Size = new System.Drawing.Size(17, 17);
            this.UpdateTerrace.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.UpdateTerrace.TabIndex = 2;
            this.UpdateTerrace.TabStop = false;
            this.UpdateTerrace.Visible = false;
            // 
            // UpdateSTerrace
            // 
            this.UpdateSTerrace.AutoSize = true;
            this.UpdateSTerrace.Dock = System.Windows.Forms.DockStyle.Left;
            this.UpdateSTerrace.Font = new System.Drawing.Font("微软雅黑", 9F);
            this.UpdateSTerrace.Location = new System.Drawing.Point(114, 2);
            this.UpdateSTerrace.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.UpdateSTerrace.Name = "UpdateSTerrace";
            this.UpdateSTerrace.Size = new System.Drawing.Size(53, 19);
            this.UpdateSTerrace.TabIndex = 32;
            this.UpdateSTerrace.Text = "升级中...";
            this.UpdateSTerrace.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.UpdateSTerrace.Visible = false;
            // 
            // panel5
            // 
            this.panel5.Controls.Add(this.UpdateProgress);
            this.panel5.Controls.Add(this.label3);
            this.panel5.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel5.Location = new System.Drawing.Point(0, 21);
            this.panel5.Margin = new System.Windows.Forms.Padding(0);
            this.panel5.Name = "panel5";
            this.panel5.Size = new System.Drawing.Size(381, 57);
            this.panel5.TabIndex = 48;
            // 
            // UpdateProgress
            // 
            this.UpdateProgress.BackColor = System.Drawing.Color.Transparent;
            this.UpdateProgress.Location = new System.Drawing.Point(168, 5);
            this.UpdateProgress.Name = "UpdateProgress";
            this.UpdateProgress.Padding = new System.Windows.Forms.Padding(0, 20, 0, 0);
            this.UpdateProgress.Size = new System.Drawing.Size(91, 35);
            this.UpdateProgress.TabIndex = 3;
            this.UpdateProgress.Text = "已完成 0%";
            // 
            // label3
            // 
            this.label3.BackColor = System.Drawing.Color.Transparent;
            this.label3.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label3.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(106)))), ((int)(((byte)(106)))), ((int)(((byte)(106)))));
            this.label3.Location = new System.Drawing.Point(7, 5);
            this.label3.Margin = new System.Windows.Forms.Padding(8, 0, 3, 0);
            this.label3.Name = "label3";
            this.label3.Padding = new System.Windows.Forms.Padding(0, 5, 0, 0);
            this.label3.Size = new System.Drawing.Size(149, 40);
            this.label3.TabIndex = 2;
            this.label3.Text = "升级进行中...";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // flowLayoutPanel3
            // 
            this.flowLayoutPanel3.AutoSize = true;
            this.flowLayoutPanel3.Controls.Add(this.pictureBox7);
            this.flowLayoutPanel3.Controls.Add(this.label4);
            this.flowLayoutPanel3.Controls.Add(this.UpdateServerWeb);
            this.flowLayoutPanel3.Controls.Add(this.UpdateSServerWeb);
            this.flowLayoutPanel3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flowLayoutPanel3.Location = new System.Drawing.Point(0, 165);
            this.flowLayoutPanel3.Margin = new System.Windows.Forms.Padding(0);
            this.flowLayoutPanel3.Name = "flowLayoutPanel3";
            this.flowLayoutPanel3.Size = new System.Drawing.Size(381, 25);
            this.flowLayoutPanel3.TabIndex = 49;
            // 
            // pictureBox7
            // 
            this.pictureBox7.Image = global::SolteVex.Properties.Resources.client_up_ljup;
            this.pictureBox7.Location = new System.Drawing.Point(20, 6);
            this.pictureBox7.Margin = new System.Windows.Forms.Padding(20, 6, 3, 3);
            this.pictureBox7.Name = "pictureBox7";
            this.pictureBox7.Size = new System.Drawing.Size(13, 10);
            this.pictureBox7.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictureBox7.TabIndex = 33;
            this.pictureBox7.TabStop = false;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Dock = System.Windows.Forms.DockStyle.Left;
            this.label4.Font = new System.Drawing.Font("微软雅黑", 9F);
            this.label4.Location = new System.Drawing.Point(39, 2);
            this.label4.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(80, 19);
            this.label4.TabIndex = 0;
            this.label4.Text = "服务器云网站";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // UpdateServerWeb
            // 
            this.UpdateServerWeb.Dock = System.Windows.Forms.DockStyle.Left;
            this.UpdateServerWeb.InitialImage = null;
            this.UpdateServerWeb.Location = new System.Drawing.Point(127, 3);
            this.UpdateServerWeb.Margin = new System.Windows.Forms.Padding(5, 3, 3, 3);
            this.UpdateServerWeb.Name = "UpdateServerWeb";
            this.UpdateServerWeb.Size = new System.Drawing.Size(17, 17);
            this.UpdateServerWeb.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.UpdateServerWeb.TabIndex = 3;
            this.UpdateServerWeb.TabStop = false;
            // 
            // UpdateSServerWeb
            // 
            this.UpdateSServerWeb.AutoSize = true;
            this.UpdateSServerWeb.Dock = System.Windows.Forms.DockStyle.Left;
            this.UpdateSServerWeb.Font = new System.Drawing.Font("微软雅黑", 9F);
            this.UpdateSServerWeb.Location = new System.Drawing.Point(150, 2);
            this.UpdateSServerWeb.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.UpdateSServerWeb.Name = "UpdateSServerWeb";
            this.UpdateSServerWeb.Size = new System.Drawing.Size(53, 19);
            this.UpdateSServerWeb.TabIndex = 33;
            this.UpdateSServerWeb.Text = "升级中...";
            this.UpdateSServerWeb.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.SystemColors.Window;
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 190);
            this.panel1.Margin = new System.Windows.Forms.Padding(0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(381, 62);
            this.panel1.TabIndex = 50;
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.Location = new System.Drawing.Point(3, 3);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size(200, 15);
            this.flowLayoutPanel1.TabIndex = 51;
            // 
            // flowLayoutPanel4
            // 
            this.flowLayoutPanel4.Controls.Add(this.pictureBox1);
            this.flowLayoutPanel4.Controls.Add(this.label1);
            this.flowLayoutPanel4.Controls.Add(this.UpdateServerSite);
            this.flowLayoutPanel4.Controls.Add(this.UpdateSServerSite);
            this.flowLayoutPanel4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flowLayoutPanel4.Location = new System.Drawing.Point(0, 140);
            this.flowLayoutPanel4.Margin = new System.Windows.Forms.Padding(0);
            this.flowLayoutPanel4.Name = "flowLayoutPanel4";
            this.flowLayoutPanel4.Size = new System.Drawing.Size(381, 25);
            this.flowLayoutPanel4.TabIndex = 52;
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = global::SolteVex.Properties.Resources.client_up_ljup;
            this.pictureBox1.Location = new System.Drawing.Point(20, 6);
            this.pictureBox1.Margin = new System.Windows.Forms.Padding(20, 6, 3, 3);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(13, 10);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictureBox1.TabIndex = 34;
            this.pictureBox1.TabStop = false;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Dock = System.Windows.Forms.DockStyle.Left;
            this.label1.Font = new System.Drawing.Font("微软雅黑", 9F);
            this.label1.Location = new System.Drawing.Point(39, 2);
            this.label1.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(92, 19);
            this.label1.TabIndex = 35;
            this.label1.Text = "云网站管理系统";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // UpdateServerSite
            // 
            this.UpdateServerSite.Dock = System.Windows.Forms.DockStyle.Left;
            this.UpdateServerSite.InitialImage = null;
            this.UpdateServerSite.Location = new System.Drawing.Point(139, 3);
            this.UpdateServerSite.Margin = new System.Windows.Forms.Padding(5, 3, 3, 3);
            this.UpdateServerSite.Name = "UpdateServerSite";
            this.UpdateServerSite.Size = new System.Drawing.Size(17, 17);
            this.UpdateServerSite.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.UpdateServerSite.TabIndex = 36;
            this.UpdateServerSite.TabStop = false;
            // 
            // UpdateSServerSite
            // 
            this.UpdateSServerSite.AutoSize = true;
            this.UpdateSServerSite.Dock = System.Windows.Forms.DockStyle.Left;
            this.UpdateSServerSite.Font = new System.Drawing.Font("微软雅黑", 9F);
            this.UpdateSServerSite.Location = new System.Drawing.Point(162, 2);
            this.UpdateSServerSite.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.UpdateSServerSite.Name = "UpdateSServerSite";
            this.UpdateSServerSite.Size = new System.Drawing.Size(53, 19);
            this.UpdateSServerSite.TabIndex = 37;
            this.UpdateSServerSite.Text = "升级中...";
            this.UpdateSServerSite.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // UpProgress
            // 
            this.UpProgress.BackColor = System.Drawing.SystemColors.Window;
            this.UpProgress.Display_Progress = false;
            this.UpProgress.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.UpProgress.GoWidth = 0;
            this.UpProgress.Location = new System.Drawing.Point(15, 90);
            this.UpProgress.Margin = new System.Windows.Forms.Padding(15, 3, 15, 3);
            this.UpProgress.MaximumSize = new System.Drawing.Size(344, 19);
            this.UpProgress.Name = "UpProgress";
            this.UpProgress.P_Left = 2;
            this.UpProgress.P_Left_Mid = 0;
            this.UpProgress.P_Right = 2;
            this.UpProgress.P_Right_Mid = 342;
            this.UpProgress.Size = new System.Drawing.Size(344, 10);
            this.UpProgress.TabIndex = 43;
            // 
            // Cancel
            // 
            this.Cancel.BackColor = System.Drawing.Color.Transparent;
            this.Cancel.BgCenter = ((System.Drawing.Image)(resources.GetObject("Cancel.BgCenter")));
            this.Cancel.BgCenterHover = ((System.Drawing.Image)(resources.GetObject("Cancel.BgCenterHover")));
            this.Cancel.BgLeft = ((System.Drawing.Image)(resources.GetObject("Cancel.BgLeft")));
            this.Cancel.BgLeftHover = ((System.Drawing.Image)(resources.GetObject("Cancel.BgLeftHover")));
            this.Cancel.BgRight = ((System.Drawing.Image)(resources.GetObject("Cancel.BgRight")));
            this.Cancel.BgRightHover = ((System.Drawing.Image)(resources.GetObject("Cancel.BgRightHover")));
            this.Cancel.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.Cancel.FontHoverColor = System.Drawing.Color.Black;
            this.Cancel.FontLeaveColor = System.Drawing.Color.Black;
            this.Cancel.ForeColor = System.Drawing.Color.Black;
            this.Cancel.Location = new System.Drawing.Point(301, 21);
            this.Cancel.Name = "Cancel";
            this.Cancel.SetButtonType = SolteVex.UControl.Detail.WeldeTix.ButtonType.否;
            this.Cancel.setFontAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.Cancel.setFontColor = System.Drawing.Color.Black;
            this.Cancel.Size = new System.Drawing.Size(58, 24);
            this.Cancel.TabIndex = 40;
            this.Cancel.Text = "取 消";
            this.Cancel.Visible = false;
            // 
            // MiniCmd
            // 
            this.MiniCmd.BackColor = System.Drawing.Color.Transparent;
            this.MiniCmd.BgCenter = ((System.Drawing.Image)(resources.GetObject("MiniCmd.BgCenter")));
            this.MiniCmd.BgCenterHover = ((System.Drawing.Image)(resources.GetObject("MiniCmd.BgCenterHover")));
            this.MiniCmd.BgLeft = ((System.Drawing.Image)(resources.GetObject("MiniCmd.BgLeft")));
            this.MiniCmd.BgLeftHover = ((System.Drawing.Image)(resources.GetObject("MiniCmd.BgLeftHover")));
            this.MiniCmd.BgRight = ((System.Drawing.Image)(resources.GetObject("MiniCmd.BgRight")));
            this.MiniCmd.BgRightHover = ((System.Drawing.Image)(resources.GetObject("MiniCmd.BgRightHover")));
            this.MiniCmd.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.MiniCmd.FontHoverColor = System.Drawing.Color.White;
            this.MiniCmd.FontLeaveColor = System.Drawing.Color.White;
            this.MiniCmd.ForeColor = System.Drawing.Color.White;
            this.MiniCmd.Location = new System.Drawing.Point(194, 21);
            this.MiniCmd.Name = "MiniCmd";
            this.MiniCmd.SetButtonType = SolteVex.UControl.Detail.WeldeTix.ButtonType.登录;
            this.MiniCmd.setFontAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.MiniCmd.setFontColor = System.Drawing.Color.Black;
            this.MiniCmd.Size = new System.Drawing.Size(90, 24);
            this.MiniCmd.TabIndex = 40;
            this.MiniCmd.Text = "最小化到托盘";
            this.MiniCmd.Visible = false;
            // 
            // TorneniaUpdateSecond
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(388, 299);
            this.Controls.Add(this.tableLayoutPanel2);
            this.Name = "TorneniaUpdateSecond";
            this.TopMost = true;
            this.Controls.SetChildIndex(this.tableLayoutPanel2, 0);
            ((System.ComponentModel.ISupportInitialize)(this.pbLog)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pic_min)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pic_max)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbClose)).EndInit();
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.flowLayoutPanel2.ResumeLayout(false);
            this.flowLayoutPanel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox6)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.UpdateTerrace)).EndInit();
            this.panel5.ResumeLayout(false);
            this.flowLayoutPanel3.ResumeLayout(false);
            this.flowLayoutPanel3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox7)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.UpdateServerWeb)).EndInit();
            this.flowLayoutPanel4.ResumeLayout(false);
            this.flowLayoutPanel4.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.UpdateServerSite)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        public TelviRen.Shove_ProState UpProgress;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Panel panel5;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label UpdateProgress;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel2;
        private System.Windows.Forms.PictureBox pictureBox6;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.PictureBox UpdateTerrace;
        private System.Windows.Forms.Label UpdateSTerrace;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel3;
        private System.Windows.Forms.PictureBox pictureBox7;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.PictureBox UpdateServerWeb;
        private System.Windows.Forms.Label UpdateSServerWeb;
        private System.Windows.Forms.Panel panel1;
        protected internal UControl.Detail.WeldeTix Cancel;
        protected internal UControl.Detail.WeldeTix MiniCmd;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel4;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.PictureBox UpdateServerSite;
        private System.Windows.Forms.Label UpdateSServerSite;
    }
}
