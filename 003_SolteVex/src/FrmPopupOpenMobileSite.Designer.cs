namespace SolteVex
{
    partial class FrmPopupOpenMobileSite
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmPopupOpenMobileSite));
            this.cbYears = new System.Windows.Forms.ComboBox();
            this.labYearNumbers = new System.Windows.Forms.Label();
            this.labDomain = new System.Windows.Forms.Label();
            this.tbDomain = new TelviRen.ShoveTextBox2();
            this.label3 = new System.Windows.Forms.Label();
            this.labStyle3 = new System.Windows.Forms.Label();
            this.labStyle4 = new System.Windows.Forms.Label();
            this.cb4 = new TelviRen.Controls.SytazaCheckBox();
            this.cb3 = new TelviRen.Controls.SytazaCheckBox();
            this.llbStyle4 = new System.Windows.Forms.LinkLabel();
            this.llbStyle3 = new System.Windows.Forms.LinkLabel();
            this.label7 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.cb1 = new TelviRen.Controls.SytazaCheckBox();
            this.label9 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.cb2 = new TelviRen.Controls.SytazaCheckBox();
            this.labStyle2 = new System.Windows.Forms.Label();
            this.labSiteStyle = new System.Windows.Forms.Label();
            this.llbStyle1 = new System.Windows.Forms.LinkLabel();
            this.llbStyle2 = new System.Windows.Forms.LinkLabel();
            this.labStyle1 = new System.Windows.Forms.Label();
            this.pnlIamge = new System.Windows.Forms.Panel();
            this.picImage = new System.Windows.Forms.PictureBox();
            this.pContent.SuspendLayout();
            this.pContentButtom.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbLog)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbClose)).BeginInit();
            this.pTitle.SuspendLayout();
            this.pnlIamge.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picImage)).BeginInit();
            this.SuspendLayout();
            // 
            // labTitle
            // 
            this.labTitle.Size = new System.Drawing.Size(125, 12);
            this.labTitle.Text = "申请开通企业手机网站";
            // 
            // pContentTop
            // 
            this.pContentTop.Size = new System.Drawing.Size(364, 31);
            this.pContentTop.Visible = false;
            // 
            // pContent
            // 
            this.pContent.Controls.Add(this.label10);
            this.pContent.Controls.Add(this.label6);
            this.pContent.Controls.Add(this.cb1);
            this.pContent.Controls.Add(this.label9);
            this.pContent.Controls.Add(this.label5);
            this.pContent.Controls.Add(this.cb2);
            this.pContent.Controls.Add(this.labStyle2);
            this.pContent.Controls.Add(this.labSiteStyle);
            this.pContent.Controls.Add(this.llbStyle1);
            this.pContent.Controls.Add(this.llbStyle2);
            this.pContent.Controls.Add(this.labStyle1);
            this.pContent.Controls.Add(this.label8);
            this.pContent.Controls.Add(this.label4);
            this.pContent.Controls.Add(this.label7);
            this.pContent.Controls.Add(this.label3);
            this.pContent.Controls.Add(this.llbStyle3);
            this.pContent.Controls.Add(this.llbStyle4);
            this.pContent.Controls.Add(this.cb3);
            this.pContent.Controls.Add(this.cb4);
            this.pContent.Controls.Add(this.labStyle4);
            this.pContent.Controls.Add(this.labDomain);
            this.pContent.Controls.Add(this.tbDomain);
            this.pContent.Controls.Add(this.labStyle3);
            this.pContent.Controls.Add(this.labYearNumbers);
            this.pContent.Controls.Add(this.cbYears);
            this.pContent.Location = new System.Drawing.Point(6, 26);
            this.pContent.Size = new System.Drawing.Size(364, 150);
            // 
            // pContentButtom
            // 
            this.pContentButtom.Location = new System.Drawing.Point(7, 176);
            this.pContentButtom.Size = new System.Drawing.Size(364, 53);
            // 
            // pClient_left_center
            // 
            this.pClient_left_center.Size = new System.Drawing.Size(7, 203);
            // 
            // pBottom
            // 
            this.pBottom.Location = new System.Drawing.Point(7, 229);
            this.pBottom.Size = new System.Drawing.Size(365, 9);
            // 
            // pLeftBottom
            // 
            this.pLeftBottom.Location = new System.Drawing.Point(0, 229);
            // 
            // pRightBottom
            // 
            this.pRightBottom.Location = new System.Drawing.Point(371, 229);
            // 
            // pRightContent
            // 
            this.pRightContent.Location = new System.Drawing.Point(371, 31);
            this.pRightContent.Size = new System.Drawing.Size(7, 199);
            // 
            // pbClose
            // 
            this.pbClose.Location = new System.Drawing.Point(340, 0);
            // 
            // pTitle
            // 
            this.pTitle.Size = new System.Drawing.Size(334, 32);
            // 
            // btnCencel
            // 
            this.btnCencel.Location = new System.Drawing.Point(277, 15);
            this.btnCencel.Click += new System.EventHandler(this.btnCencel_Click);
            // 
            // btnConfirm
            // 
            this.btnConfirm.Location = new System.Drawing.Point(192, 15);
            this.btnConfirm.Click += new System.EventHandler(this.btnConfirm_Click_1);
            // 
            // cbYears
            // 
            this.cbYears.FormattingEnabled = true;
            this.cbYears.Items.AddRange(new object[] {
            "1",
            "2",
            "3",
            "5",
            "7",
            "10"});
            this.cbYears.Location = new System.Drawing.Point(81, 105);
            this.cbYears.Name = "cbYears";
            this.cbYears.Size = new System.Drawing.Size(121, 20);
            this.cbYears.TabIndex = 3;
            // 
            // labYearNumbers
            // 
            this.labYearNumbers.AutoSize = true;
            this.labYearNumbers.BackColor = System.Drawing.Color.Transparent;
            this.labYearNumbers.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.labYearNumbers.Location = new System.Drawing.Point(15, 108);
            this.labYearNumbers.Name = "labYearNumbers";
            this.labYearNumbers.Size = new System.Drawing.Size(65, 12);
            this.labYearNumbers.TabIndex = 0;
            this.labYearNumbers.Text = "申请年限：";
            // 
            // labDomain
            // 
            this.labDomain.AutoSize = true;
            this.labDomain.BackColor = System.Drawing.Color.Transparent;
            this.labDomain.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.labDomain.Location = new System.Drawing.Point(15, 77);
            this.labDomain.Name = "labDomain";
            this.labDomain.Size = new System.Drawing.Size(65, 12);
            this.labDomain.TabIndex = 0;
            this.labDomain.Text = "网站域名：";
            // 
            // tbDomain
            // 
            this.tbDomain.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("tbDomain.BackgroundImage")));
            this.tbDomain.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.tbDomain.Location = new System.Drawing.Point(81, 74);
            this.tbDomain.Name = "tbDomain";
            this.tbDomain.Padding = new System.Windows.Forms.Padding(6, 3, 3, 0);
            this.tbDomain.Size = new System.Drawing.Size(255, 22);
            this.tbDomain.TabIndex = 1;
            this.tbDomain.Text = "";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.BackColor = System.Drawing.Color.Transparent;
            this.label3.Location = new System.Drawing.Point(282, 45);
            this.label3.Margin = new System.Windows.Forms.Padding(0);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(11, 12);
            this.label3.TabIndex = 11;
            this.label3.Text = "(";
            // 
            // labStyle3
            // 
            this.labStyle3.AutoSize = true;
            this.labStyle3.BackColor = System.Drawing.Color.Transparent;
            this.labStyle3.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(6)))), ((int)(((byte)(56)))), ((int)(((byte)(93)))));
            this.labStyle3.Location = new System.Drawing.Point(98, 45);
            this.labStyle3.Name = "labStyle3";
            this.labStyle3.Size = new System.Drawing.Size(41, 12);
            this.labStyle3.TabIndex = 6;
            this.labStyle3.Text = "风格3 ";
            // 
            // labStyle4
            // 
            this.labStyle4.AutoSize = true;
            this.labStyle4.BackColor = System.Drawing.Color.Transparent;
            this.labStyle4.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(6)))), ((int)(((byte)(56)))), ((int)(((byte)(93)))));
            this.labStyle4.Location = new System.Drawing.Point(247, 45);
            this.labStyle4.Name = "labStyle4";
            this.labStyle4.Size = new System.Drawing.Size(41, 12);
            this.labStyle4.TabIndex = 6;
            this.labStyle4.Text = "风格4 ";
            // 
            // cb4
            // 
            this.cb4.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("cb4.BackgroundImage")));
            this.cb4.Checked = false;
            this.cb4.IsHightLight = false;
            this.cb4.Location = new System.Drawing.Point(230, 43);
            this.cb4.Name = "cb4";
            this.cb4.Size = new System.Drawing.Size(15, 15);
            this.cb4.TabIndex = 7;
            // 
            // cb3
            // 
            this.cb3.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("cb3.BackgroundImage")));
            this.cb3.Checked = false;
            this.cb3.IsHightLight = false;
            this.cb3.Location = new System.Drawing.Point(80, 43);
            this.cb3.Name = "cb3";
            this.cb3.Size = new System.Drawing.Size(15, 15);
            this.cb3.TabIndex = 7;
            // 
            // llbStyle4
            // 
            this.llbStyle4.ActiveLinkColor = System.Drawing.Color.Red;
            this.llbStyle4.AutoSize = true;
            this.llbStyle4.BackColor = System.Drawing.Color.Transparent;
            this.llbStyle4.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(6)))), ((int)(((byte)(56)))), ((int)(((byte)(93)))));
            this.llbStyle4.LinkColor = System.Drawing.Color.FromArgb(((int)(((byte)(6)))), ((int)(((byte)(56)))), ((int)(((byte)(93)))));
            this.llbStyle4.Location = new System.Drawing.Point(291, 45);
            this.llbStyle4.Margin = new System.Windows.Forms.Padding(0);
            this.llbStyle4.Name = "llbStyle4";
            this.llbStyle4.Size = new System.Drawing.Size(41, 12);
            this.llbStyle4.TabIndex = 8;
            this.llbStyle4.TabStop = true;
            this.llbStyle4.Text = "缩略图";
            this.llbStyle4.VisitedLinkColor = System.Drawing.Color.FromArgb(((int)(((byte)(6)))), ((int)(((byte)(56)))), ((int)(((byte)(93)))));
            // 
            // llbStyle3
            // 
            this.llbStyle3.ActiveLinkColor = System.Drawing.Color.Red;
            this.llbStyle3.AutoSize = true;
            this.llbStyle3.BackColor = System.Drawing.Color.Transparent;
            this.llbStyle3.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(6)))), ((int)(((byte)(56)))), ((int)(((byte)(93)))));
            this.llbStyle3.LinkColor = System.Drawing.Color.FromArgb(((int)(((byte)(6)))), ((int)(((byte)(56)))), ((int)(((byte)(93)))));
            this.llbStyle3.Location = new System.Drawing.Point(142, 45);
            this.llbStyle3.Margin = new System.Windows.Forms.Padding(0);
            this.llbStyle3.Name = "llbStyle3";
            this.llbStyle3.Size = new System.Drawing.Size(41, 12);
            this.llbStyle3.TabIndex = 8;
            this.llbStyle3.TabStop = true;
            this.llbStyle3.Text = "缩略图";
            this.llbStyle3.VisitedLinkColor = System.Drawing.Color.FromArgb(((int)(((byte)(6)))), ((int)(((byte)(56)))), ((int)(((byte)(93)))));
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.BackColor = System.Drawing.Color.Transparent;
            this.label7.Location = new System.Drawing.Point(133, 45);
            this.label7.Margin = new System.Windows.Forms.Padding(0);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(11, 12);
            this.label7.TabIndex = 11;
            this.label7.Text = "(";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.BackColor = System.Drawing.Color.Transparent;
            this.label4.Location = new System.Drawing.Point(328, 45);
            this.label4.Margin = new System.Windows.Forms.Padding(0);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(11, 12);
            this.label4.TabIndex = 12;
            this.label4.Text = ")";
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.BackColor = System.Drawing.Color.Transparent;
            this.label8.Location = new System.Drawing.Point(179, 45);
            this.label8.Margin = new System.Windows.Forms.Padding(0);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(11, 12);
            this.label8.TabIndex = 12;
            this.label8.Text = ")";
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.BackColor = System.Drawing.Color.Transparent;
            this.label10.Location = new System.Drawing.Point(179, 17);
            this.label10.Margin = new System.Windows.Forms.Padding(0);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(11, 12);
            this.label10.TabIndex = 22;
            this.label10.Text = ")";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.BackColor = System.Drawing.Color.Transparent;
            this.label6.Location = new System.Drawing.Point(327, 18);
            this.label6.Margin = new System.Windows.Forms.Padding(0);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(11, 12);
            this.label6.TabIndex = 23;
            this.label6.Text = ")";
            // 
            // cb1
            // 
            this.cb1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("cb1.BackgroundImage")));
            this.cb1.Checked = false;
            this.cb1.IsHightLight = false;
            this.cb1.Location = new System.Drawing.Point(80, 15);
            this.cb1.Name = "cb1";
            this.cb1.Size = new System.Drawing.Size(15, 15);
            this.cb1.TabIndex = 17;
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.BackColor = System.Drawing.Color.Transparent;
            this.label9.Location = new System.Drawing.Point(133, 17);
            this.label9.Margin = new System.Windows.Forms.Padding(0);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(11, 12);
            this.label9.TabIndex = 21;
            this.label9.Text = "(";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.BackColor = System.Drawing.Color.Transparent;
            this.label5.Location = new System.Drawing.Point(281, 18);
            this.label5.Margin = new System.Windows.Forms.Padding(0);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(11, 12);
            this.label5.TabIndex = 20;
            this.label5.Text = "(";
            // 
            // cb2
            // 
            this.cb2.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("cb2.BackgroundImage")));
            this.cb2.Checked = false;
            this.cb2.IsHightLight = false;
            this.cb2.Location = new System.Drawing.Point(230, 17);
            this.cb2.Name = "cb2";
            this.cb2.Size = new System.Drawing.Size(15, 15);
            this.cb2.TabIndex = 16;
            // 
            // labStyle2
            // 
            this.labStyle2.AutoSize = true;
            this.labStyle2.BackColor = System.Drawing.Color.Transparent;
            this.labStyle2.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(6)))), ((int)(((byte)(56)))), ((int)(((byte)(93)))));
            this.labStyle2.Location = new System.Drawing.Point(247, 18);
            this.labStyle2.Name = "labStyle2";
            this.labStyle2.Size = new System.Drawing.Size(41, 12);
            this.labStyle2.TabIndex = 14;
            this.labStyle2.Text = "风格2 ";
            // 
            // labSiteStyle
            // 
            this.labSiteStyle.AutoSize = true;
            this.labSiteStyle.BackColor = System.Drawing.Color.Transparent;
            this.labSiteStyle.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.labSiteStyle.Location = new System.Drawing.Point(15, 18);
            this.labSiteStyle.Name = "labSiteStyle";
            this.labSiteStyle.Size = new System.Drawing.Size(65, 12);
            this.labSiteStyle.TabIndex = 13;
            this.labSiteStyle.Text = "网站风格：";
            // 
            // llbStyle1
            // 
            this.llbStyle1.ActiveLinkColor = System.Drawing.Color.Red;
            this.llbStyle1.AutoSize = true;
            this.llbStyle1.BackColor = System.Drawing.Color.Transparent;
            this.llbStyle1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(6)))), ((int)(((byte)(56)))), ((int)(((byte)(93)))));
            this.llbStyle1.LinkColor = System.Drawing.Color.FromArgb(((int)(((byte)(6)))), ((int)(((byte)(56)))), ((int)(((byte)(93)))));
            this.llbStyle1.Location = new System.Drawing.Point(142, 17);
            this.llbStyle1.Margin = new System.Windows.Forms.Padding(0);
            this.llbStyle1.Name = "llbStyle1";
            this.llbStyle1.Size = new System.Drawing.Size(41, 12);
            this.llbStyle1.TabIndex = 18;
            this.llbStyle1.TabStop = true;
            this.llbStyle1.Text = "缩略图";
            this.llbStyle1.VisitedLinkColor = System.Drawing.Color.FromArgb(((int)(((byte)(6)))), ((int)(((byte)(56)))), ((int)(((byte)(93)))));
            // 
            // llbStyle2
            // 
            this.llbStyle2.ActiveLinkColor = System.Drawing.Color.Red;
            this.llbStyle2.AutoSize = true;
            this.llbStyle2.BackColor = System.Drawing.Color.Transparent;
            this.llbStyle2.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(6)))), ((int)(((byte)(56)))), ((int)(((byte)(93)))));
            this.llbStyle2.LinkColor = System.Drawing.Color.FromArgb(((int)(((byte)(6)))), ((int)(((byte)(56)))), ((int)(((byte)(93)))));
            this.llbStyle2.Location = new System.Drawing.Point(290, 18);
            this.llbStyle2.Margin = new System.Windows.Forms.Padding(0);
            this.llbStyle2.Name = "llbStyle2";
            this.llbStyle2.Size = new System.Drawing.Size(41, 12);
            this.llbStyle2.TabIndex = 19;
            this.llbStyle2.TabStop = true;
            this.llbStyle2.Text = "缩略图";
            this.llbStyle2.VisitedLinkColor = System.Drawing.Color.FromArgb(((int)(((byte)(6)))), ((int)(((byte)(56)))), ((int)(((byte)(93)))));
            // 
            // labStyle1
            // 
            this.labStyle1.AutoSize = true;
            this.labStyle1.BackColor = System.Drawing.Color.Transparent;
            this.labStyle1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(6)))), ((int)(((byte)(56)))), ((int)(((byte)(93)))));
            this.labStyle1.Location = new System.Drawing.Point(98, 18);
            this.labStyle1.Name = "labStyle1";
            this.labStyle1.Size = new System.Drawing.Size(41, 12);
            this.labStyle1.TabIndex = 15;
            this.labStyle1.Text = "风格1 ";
            // 
            // pnlIamge
            // 
            this.pnlIamge.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(197)))), ((int)(((byte)(224)))), ((int)(((byte)(243)))));
            this.pnlIamge.Controls.Add(this.picImage);
            this.pnlIamge.Location = new System.Drawing.Point(154, 41);
            this.pnlIamge.Name = "pnlIamge";
            this.pnlIamge.Size = new System.Drawing.Size(70, 157);
            this.pnlIamge.TabIndex = 28;
            // 
            // picImage
            // 
            this.picImage.BackColor = System.Drawing.Color.White;
            this.picImage.BackgroundImage = global::SolteVex.Properties.Resources.analysisLogo;
            this.picImage.Location = new System.Drawing.Point(5, 5);
            this.picImage.Name = "picImage";
            this.picImage.Size = new System.Drawing.Size(60, 147);
            this.picImage.TabIndex = 9;
            this.picImage.TabStop = false;
            // 
            // FrmPopupOpenMobileSite
            // 
            this.AccessibleRole = System.Windows.Forms.AccessibleRole.None;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(378, 239);
            this.Controls.Add(this.pnlIamge);
            this.Controls.Add(this.pbClose);
            this.Name = "FrmPopupOpenMobileSite";
            this.ShowInTaskbar = false;
            this.Text = "Form98";
            this.Controls.SetChildIndex(this.pContentButtom, 0);
            this.Controls.SetChildIndex(this.pLeftBottom, 0);
            this.Controls.SetChildIndex(this.pContentTop, 0);
            this.Controls.SetChildIndex(this.pContent, 0);
            this.Controls.SetChildIndex(this.pBottom, 0);
            this.Controls.SetChildIndex(this.pRightContent, 0);
            this.Controls.SetChildIndex(this.pRightBottom, 0);
            this.Controls.SetChildIndex(this.pTitle, 0);
            this.Controls.SetChildIndex(this.pClient_left_center, 0);
            this.Controls.SetChildIndex(this.pbClose, 0);
            this.Controls.SetChildIndex(this.pnlIamge, 0);
            this.pContent.ResumeLayout(false);
            this.pContent.PerformLayout();
            this.pContentButtom.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pbLog)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbClose)).EndInit();
            this.pTitle.ResumeLayout(false);
            this.pTitle.PerformLayout();
            this.pnlIamge.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.picImage)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.ComboBox cbYears;
        private System.Windows.Forms.Label labYearNumbers;
        private System.Windows.Forms.Label labDomain;
        private TelviRen.ShoveTextBox2 tbDomain;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Label label6;
        private TelviRen.Controls.SytazaCheckBox cb1;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label label5;
        private TelviRen.Controls.SytazaCheckBox cb2;
        private System.Windows.Forms.Label labStyle2;
        private System.Windows.Forms.Label labSiteStyle;
        private System.Windows.Forms.LinkLabel llbStyle1;
        private System.Windows.Forms.LinkLabel llbStyle2;
        private System.Windows.Forms.Label labStyle1;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.LinkLabel llbStyle3;
        private System.Windows.Forms.LinkLabel llbStyle4;
        private TelviRen.Controls.SytazaCheckBox cb3;
        private TelviRen.Controls.SytazaCheckBox cb4;
        private System.Windows.Forms.Label labStyle4;
        private System.Windows.Forms.Label labStyle3;
        private System.Windows.Forms.Panel pnlIamge;
        private System.Windows.Forms.PictureBox picImage;
    }
}
