namespace SolteVex
{
    partial class CssStyle_Square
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

        #region 组件设计器生成的代码

        /// <summary> 
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.cbWidth = new System.Windows.Forms.ComboBox();
            this.cbWidthUnit = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.cbFloat = new System.Windows.Forms.ComboBox();
            this.cbHeight = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.cbHeightUnit = new System.Windows.Forms.ComboBox();
            this.label4 = new System.Windows.Forms.Label();
            this.cbClear = new System.Windows.Forms.ComboBox();
            this.gbPadding = new System.Windows.Forms.GroupBox();
            this.cbLeftUnit = new System.Windows.Forms.ComboBox();
            this.cbBottomUnit = new System.Windows.Forms.ComboBox();
            this.cbRightUnit = new System.Windows.Forms.ComboBox();
            this.cbLeft = new System.Windows.Forms.ComboBox();
            this.cbBottom = new System.Windows.Forms.ComboBox();
            this.cbRight = new System.Windows.Forms.ComboBox();
            this.label8 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.cbTopUnit = new System.Windows.Forms.ComboBox();
            this.cbTop = new System.Windows.Forms.ComboBox();
            this.label5 = new System.Windows.Forms.Label();
            this.cbPadding = new System.Windows.Forms.CheckBox();
            this.gbMargin = new System.Windows.Forms.GroupBox();
            this.cbMLeftUnit = new System.Windows.Forms.ComboBox();
            this.cbMBottomUnit = new System.Windows.Forms.ComboBox();
            this.cbMRightUnit = new System.Windows.Forms.ComboBox();
            this.cbMLeft = new System.Windows.Forms.ComboBox();
            this.cbMBottom = new System.Windows.Forms.ComboBox();
            this.cbMRight = new System.Windows.Forms.ComboBox();
            this.label9 = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.cbMTopUnit = new System.Windows.Forms.ComboBox();
            this.cbMTop = new System.Windows.Forms.ComboBox();
            this.label12 = new System.Windows.Forms.Label();
            this.cbMargin = new System.Windows.Forms.CheckBox();
            this.gbPadding.SuspendLayout();
            this.gbMargin.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(49, 25);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(59, 12);
            this.label1.TabIndex = 0;
            this.label1.Text = "Width(W):";
            // 
            // cbWidth
            // 
            this.cbWidth.FormattingEnabled = true;
            this.cbWidth.Items.AddRange(new object[] {
            "auto"});
            this.cbWidth.Location = new System.Drawing.Point(114, 22);
            this.cbWidth.Name = "cbWidth";
            this.cbWidth.Size = new System.Drawing.Size(84, 20);
            this.cbWidth.TabIndex = 1;
            this.cbWidth.SelectedIndexChanged += new System.EventHandler(this.cbWidth_SelectedIndexChanged);
            this.cbWidth.TextUpdate += new System.EventHandler(this.cbWidth_TextUpdate);
            // 
            // cbWidthUnit
            // 
            this.cbWidthUnit.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbWidthUnit.Enabled = false;
            this.cbWidthUnit.FormattingEnabled = true;
            this.cbWidthUnit.Items.AddRange(new object[] {
            "px",
            "pt",
            "in",
            "cm",
            "mm",
            "pc",
            "em",
            "ex",
            "%"});
            this.cbWidthUnit.Location = new System.Drawing.Point(213, 22);
            this.cbWidthUnit.Name = "cbWidthUnit";
            this.cbWidthUnit.Size = new System.Drawing.Size(59, 20);
            this.cbWidthUnit.TabIndex = 2;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(319, 25);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(59, 12);
            this.label2.TabIndex = 3;
            this.label2.Text = "Float(F):";
            // 
            // cbFloat
            // 
            this.cbFloat.FormattingEnabled = true;
            this.cbFloat.Items.AddRange(new object[] {
            "left",
            "right",
            "none"});
            this.cbFloat.Location = new System.Drawing.Point(384, 22);
            this.cbFloat.Name = "cbFloat";
            this.cbFloat.Size = new System.Drawing.Size(84, 20);
            this.cbFloat.TabIndex = 4;
            // 
            // cbHeight
            // 
            this.cbHeight.FormattingEnabled = true;
            this.cbHeight.Items.AddRange(new object[] {
            "auto"});
            this.cbHeight.Location = new System.Drawing.Point(114, 64);
            this.cbHeight.Name = "cbHeight";
            this.cbHeight.Size = new System.Drawing.Size(84, 20);
            this.cbHeight.TabIndex = 5;
            this.cbHeight.SelectedIndexChanged += new System.EventHandler(this.cbHeight_SelectedIndexChanged);
            this.cbHeight.TextUpdate += new System.EventHandler(this.cbHeight_TextUpdate);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(49, 67);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(65, 12);
            this.label3.TabIndex = 6;
            this.label3.Text = "Height(H):";
            // 
            // cbHeightUnit
            // 
            this.cbHeightUnit.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbHeightUnit.Enabled = false;
            this.cbHeightUnit.FormattingEnabled = true;
            this.cbHeightUnit.Items.AddRange(new object[] {
            "px",
            "pt",
            "in",
            "cm",
            "mm",
            "pc",
            "em",
            "ex",
            "%"});
            this.cbHeightUnit.Location = new System.Drawing.Point(213, 64);
            this.cbHeightUnit.Name = "cbHeightUnit";
            this.cbHeightUnit.Size = new System.Drawing.Size(59, 20);
            this.cbHeightUnit.TabIndex = 7;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(319, 67);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(59, 12);
            this.label4.TabIndex = 8;
            this.label4.Text = "Clear(C):";
            // 
            // cbClear
            // 
            this.cbClear.FormattingEnabled = true;
            this.cbClear.Items.AddRange(new object[] {
            "left",
            "right",
            "both",
            "none"});
            this.cbClear.Location = new System.Drawing.Point(384, 64);
            this.cbClear.Name = "cbClear";
            this.cbClear.Size = new System.Drawing.Size(84, 20);
            this.cbClear.TabIndex = 9;
            // 
            // gbPadding
            // 
            this.gbPadding.Controls.Add(this.cbLeftUnit);
            this.gbPadding.Controls.Add(this.cbBottomUnit);
            this.gbPadding.Controls.Add(this.cbRightUnit);
            this.gbPadding.Controls.Add(this.cbLeft);
            this.gbPadding.Controls.Add(this.cbBottom);
            this.gbPadding.Controls.Add(this.cbRight);
            this.gbPadding.Controls.Add(this.label8);
            this.gbPadding.Controls.Add(this.label7);
            this.gbPadding.Controls.Add(this.label6);
            this.gbPadding.Controls.Add(this.cbTopUnit);
            this.gbPadding.Controls.Add(this.cbTop);
            this.gbPadding.Controls.Add(this.label5);
            this.gbPadding.Controls.Add(this.cbPadding);
            this.gbPadding.Location = new System.Drawing.Point(33, 115);
            this.gbPadding.Name = "gbPadding";
            this.gbPadding.Size = new System.Drawing.Size(239, 181);
            this.gbPadding.TabIndex = 10;
            this.gbPadding.TabStop = false;
            this.gbPadding.Text = "Padding";
            // 
            // cbLeftUnit
            // 
            this.cbLeftUnit.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbLeftUnit.Enabled = false;
            this.cbLeftUnit.FormattingEnabled = true;
            this.cbLeftUnit.Items.AddRange(new object[] {
            "px",
            "pt",
            "in",
            "cm",
            "mm",
            "pc",
            "em",
            "ex",
            "%"});
            this.cbLeftUnit.Location = new System.Drawing.Point(165, 152);
            this.cbLeftUnit.Name = "cbLeftUnit";
            this.cbLeftUnit.Size = new System.Drawing.Size(59, 20);
            this.cbLeftUnit.TabIndex = 21;
            // 
            // cbBottomUnit
            // 
            this.cbBottomUnit.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbBottomUnit.Enabled = false;
            this.cbBottomUnit.FormattingEnabled = true;
            this.cbBottomUnit.Items.AddRange(new object[] {
            "px",
            "pt",
            "in",
            "cm",
            "mm",
            "pc",
            "em",
            "ex",
            "%"});
            this.cbBottomUnit.Location = new System.Drawing.Point(165, 117);
            this.cbBottomUnit.Name = "cbBottomUnit";
            this.cbBottomUnit.Size = new System.Drawing.Size(59, 20);
            this.cbBottomUnit.TabIndex = 20;
            // 
            // cbRightUnit
            // 
            this.cbRightUnit.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbRightUnit.Enabled = false;
            this.cbRightUnit.FormattingEnabled = true;
            this.cbRightUnit.Items.AddRange(new object[] {
            "px",
            "pt",
            "in",
            "cm",
            "mm",
            "pc",
            "em",
            "ex",
            "%"});
            this.cbRightUnit.Location = new System.Drawing.Point(165, 85);
            this.cbRightUnit.Name = "cbRightUnit";
            this.cbRightUnit.Size = new System.Drawing.Size(59, 20);
            this.cbRightUnit.TabIndex = 19;
            // 
            // cbLeft
            // 
            this.cbLeft.Enabled = false;
            this.cbLeft.FormattingEnabled = true;
            this.cbLeft.Location = new System.Drawing.Point(69, 152);
            this.cbLeft.Name = "cbLeft";
            this.cbLeft.Size = new System.Drawing.Size(90, 20);
            this.cbLeft.TabIndex = 18;
            this.cbLeft.TextUpdate += new System.EventHandler(this.cbLeft_TextUpdate);
            // 
            // cbBottom
            // 
            this.cbBottom.Enabled = false;
            this.cbBottom.FormattingEnabled = true;
            this.cbBottom.Location = new System.Drawing.Point(69, 117);
            this.cbBottom.Name = "cbBottom";
            this.cbBottom.Size = new System.Drawing.Size(90, 20);
            this.cbBottom.TabIndex = 17;
            this.cbBottom.TextUpdate += new System.EventHandler(this.cbBottom_TextUpdate);
            // 
            // cbRight
            // 
            this.cbRight.Enabled = false;
            this.cbRight.FormattingEnabled = true;
            this.cbRight.Location = new System.Drawing.Point(69, 85);
            this.cbRight.Name = "cbRight";
            this.cbRight.Size = new System.Drawing.Size(90, 20);
            this.cbRight.TabIndex = 16;
            this.cbRight.TextUpdate += new System.EventHandler(this.cbRight_TextUpdate);
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(6, 155);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(53, 12);
            this.label8.TabIndex = 15;
            this.label8.Text = "Left(L):";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(6, 120);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(65, 12);
            this.label7.TabIndex = 14;
            this.label7.Text = "Bottom(B):";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(6, 88);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(59, 12);
            this.label6.TabIndex = 13;
            this.label6.Text = "Right(R):";
            // 
            // cbTopUnit
            // 
            this.cbTopUnit.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbTopUnit.Enabled = false;
            this.cbTopUnit.FormattingEnabled = true;
            this.cbTopUnit.Items.AddRange(new object[] {
            "px",
            "pt",
            "in",
            "cm",
            "mm",
            "pc",
            "em",
            "ex",
            "%"});
            this.cbTopUnit.Location = new System.Drawing.Point(165, 51);
            this.cbTopUnit.Name = "cbTopUnit";
            this.cbTopUnit.Size = new System.Drawing.Size(59, 20);
            this.cbTopUnit.TabIndex = 11;
            this.cbTopUnit.SelectedIndexChanged += new System.EventHandler(this.cbTopUnit_SelectedIndexChanged);
            // 
            // cbTop
            // 
            this.cbTop.FormattingEnabled = true;
            this.cbTop.Location = new System.Drawing.Point(69, 51);
            this.cbTop.Name = "cbTop";
            this.cbTop.Size = new System.Drawing.Size(90, 20);
            this.cbTop.TabIndex = 12;
            this.cbTop.TextUpdate += new System.EventHandler(this.cbTop_TextUpdate);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(6, 54);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(47, 12);
            this.label5.TabIndex = 11;
            this.label5.Text = "Top(P):";
            // 
            // cbPadding
            // 
            this.cbPadding.AutoSize = true;
            this.cbPadding.Checked = true;
            this.cbPadding.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbPadding.Location = new System.Drawing.Point(63, 20);
            this.cbPadding.Name = "cbPadding";
            this.cbPadding.Size = new System.Drawing.Size(90, 16);
            this.cbPadding.TabIndex = 0;
            this.cbPadding.Text = "全部相同(S)";
            this.cbPadding.UseVisualStyleBackColor = true;
            this.cbPadding.CheckedChanged += new System.EventHandler(this.cbPadding_CheckedChanged);
            // 
            // gbMargin
            // 
            this.gbMargin.Controls.Add(this.cbMLeftUnit);
            this.gbMargin.Controls.Add(this.cbMBottomUnit);
            this.gbMargin.Controls.Add(this.cbMRightUnit);
            this.gbMargin.Controls.Add(this.cbMLeft);
            this.gbMargin.Controls.Add(this.cbMBottom);
            this.gbMargin.Controls.Add(this.cbMRight);
            this.gbMargin.Controls.Add(this.label9);
            this.gbMargin.Controls.Add(this.label10);
            this.gbMargin.Controls.Add(this.label11);
            this.gbMargin.Controls.Add(this.cbMTopUnit);
            this.gbMargin.Controls.Add(this.cbMTop);
            this.gbMargin.Controls.Add(this.label12);
            this.gbMargin.Controls.Add(this.cbMargin);
            this.gbMargin.Location = new System.Drawing.Point(302, 115);
            this.gbMargin.Name = "gbMargin";
            this.gbMargin.Size = new System.Drawing.Size(239, 181);
            this.gbMargin.TabIndex = 22;
            this.gbMargin.TabStop = false;
            this.gbMargin.Text = "Margin";
            // 
            // cbMLeftUnit
            // 
            this.cbMLeftUnit.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbMLeftUnit.Enabled = false;
            this.cbMLeftUnit.FormattingEnabled = true;
            this.cbMLeftUnit.Items.AddRange(new object[] {
            "px",
            "pt",
            "in",
            "cm",
            "mm",
            "pc",
            "em",
            "ex",
            "%"});
            this.cbMLeftUnit.Location = new System.Drawing.Point(165, 152);
            this.cbMLeftUnit.Name = "cbMLeftUnit";
            this.cbMLeftUnit.Size = new System.Drawing.Size(59, 20);
            this.cbMLeftUnit.TabIndex = 21;
            // 
            // cbMBottomUnit
            // 
            this.cbMBottomUnit.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbMBottomUnit.Enabled = false;
            this.cbMBottomUnit.FormattingEnabled = true;
            this.cbMBottomUnit.Items.AddRange(new object[] {
            "px",
            "pt",
            "in",
            "cm",
            "mm",
            "pc",
            "em",
            "ex",
            "%"});
            this.cbMBottomUnit.Location = new System.Drawing.Point(165, 117);
            this.cbMBottomUnit.Name = "cbMBottomUnit";
            this.cbMBottomUnit.Size = new System.Drawing.Size(59, 20);
            this.cbMBottomUnit.TabIndex = 20;
            // 
            // cbMRightUnit
            // 
            this.cbMRightUnit.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbMRightUnit.Enabled = false;
            this.cbMRightUnit.FormattingEnabled = true;
            this.cbMRightUnit.Items.AddRange(new object[] {
            "px",
            "pt",
            "in",
            "cm",
            "mm",
            "pc",
            "em",
            "ex",
            "%"});
            this.cbMRightUnit.Location = new System.Drawing.Point(165, 85);
            this.cbMRightUnit.Name = "cbMRightUnit";
            this.cbMRightUnit.Size = new System.Drawing.Size(59, 20);
            this.cbMRightUnit.TabIndex = 19;
            // 
            // cbMLeft
            // 
            this.cbMLeft.Enabled = false;
            this.cbMLeft.FormattingEnabled = true;
            this.cbMLeft.Location = new System.Drawing.Point(69, 152);
            this.cbMLeft.Name = "cbMLeft";
            this.cbMLeft.Size = new System.Drawing.Size(90, 20);
            this.cbMLeft.TabIndex = 18;
            // 
            // cbMBottom
            // 
            this.cbMBottom.Enabled = false;
            this.cbMBottom.FormattingEnabled = true;
            this.cbMBottom.Location = new System.Drawing.Point(69, 117);
            this.cbMBottom.Name = "cbMBottom";
            this.cbMBottom.Size = new System.Drawing.Size(90, 20);
            this.cbMBottom.TabIndex = 17;
            // 
            // cbMRight
            // 
            this.cbMRight.Enabled = false;
            this.cbMRight.FormattingEnabled = true;
            this.cbMRight.Location = new System.Drawing.Point(69, 85);
            this.cbMRight.Name = "cbMRight";
            this.cbMRight.Size = new System.Drawing.Size(90, 20);
            this.cbMRight.TabIndex = 16;
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(6, 155);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(53, 12);
            this.label9.TabIndex = 15;
            this.label9.Text = "Left(E):";
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(6, 120);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(65, 12);
            this.label10.TabIndex = 14;
            this.label10.Text = "Bottom(M):";
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(6, 88);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(59, 12);
            this.label11.TabIndex = 13;
            this.label11.Text = "Right(G):";
            // 
            // cbMTopUnit
            // 
            this.cbMTopUnit.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbMTopUnit.Enabled = false;
            this.cbMTopUnit.FormattingEnabled = true;
            this.cbMTopUnit.Items.AddRange(new object[] {
            "px",
            "pt",
            "in",
            "cm",
            "mm",
            "pc",
            "em",
            "ex",
            "%"});
            this.cbMTopUnit.Location = new System.Drawing.Point(165, 51);
            this.cbMTopUnit.Name = "cbMTopUnit";
            this.cbMTopUnit.Size = new System.Drawing.Size(59, 20);
            this.cbMTopUnit.TabIndex = 11;
            this.cbMTopUnit.SelectedIndexChanged += new System.EventHandler(this.cbMTopUnit_SelectedIndexChanged);
            // 
            // cbMTop
            // 
            this.cbMTop.FormattingEnabled = true;
            this.cbMTop.Location = new System.Drawing.Point(69, 51);
            this.cbMTop.Name = "cbMTop";
            this.cbMTop.Size = new System.Drawing.Size(90, 20);
            this.cbMTop.TabIndex = 12;
            this.cbMTop.TextUpdate += new System.EventHandler(this.cbMTop_TextUpdate);
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(6, 54);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(47, 12);
            this.label12.TabIndex = 11;
            this.label12.Text = "Top(O):";
            // 
            // cbMargin
            // 
            this.cbMargin.AutoSize = true;
            this.cbMargin.Checked = true;
            this.cbMargin.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbMargin.Location = new System.Drawing.Point(63, 20);
            this.cbMargin.Name = "cbMargin";
            this.cbMargin.Size = new System.Drawing.Size(90, 16);
            this.cbMargin.TabIndex = 0;
            this.cbMargin.Text = "全部相同(S)";
            this.cbMargin.UseVisualStyleBackColor = true;
            this.cbMargin.CheckedChanged += new System.EventHandler(this.cbMargin_CheckedChanged);
            // 
            // CssStyle_Square
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gbMargin);
            this.Controls.Add(this.gbPadding);
            this.Controls.Add(this.cbClear);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.cbHeightUnit);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.cbHeight);
            this.Controls.Add(this.cbFloat);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.cbWidthUnit);
            this.Controls.Add(this.cbWidth);
            this.Controls.Add(this.label1);
            this.Name = "CssStyle_Square";
            this.Size = new System.Drawing.Size(574, 323);
            this.gbPadding.ResumeLayout(false);
            this.gbPadding.PerformLayout();
            this.gbMargin.ResumeLayout(false);
            this.gbMargin.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox cbWidth;
        private System.Windows.Forms.ComboBox cbWidthUnit;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox cbFloat;
        private System.Windows.Forms.ComboBox cbHeight;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.ComboBox cbHeightUnit;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.ComboBox cbClear;
        private System.Windows.Forms.GroupBox gbPadding;
        private System.Windows.Forms.ComboBox cbTop;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.CheckBox cbPadding;
        private System.Windows.Forms.ComboBox cbLeftUnit;
        private System.Windows.Forms.ComboBox cbBottomUnit;
        private System.Windows.Forms.ComboBox cbRightUnit;
        private System.Windows.Forms.ComboBox cbLeft;
        private System.Windows.Forms.ComboBox cbBottom;
        private System.Windows.Forms.ComboBox cbRight;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.ComboBox cbTopUnit;
        private System.Windows.Forms.GroupBox gbMargin;
        private System.Windows.Forms.ComboBox cbMLeftUnit;
        private System.Windows.Forms.ComboBox cbMBottomUnit;
        private System.Windows.Forms.ComboBox cbMRightUnit;
        private System.Windows.Forms.ComboBox cbMLeft;
        private System.Windows.Forms.ComboBox cbMBottom;
        private System.Windows.Forms.ComboBox cbMRight;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.ComboBox cbMTopUnit;
        private System.Windows.Forms.ComboBox cbMTop;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.CheckBox cbMargin;
    }
}
