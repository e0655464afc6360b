namespace SolteVex
{
    partial class CssStyle_Position
    {
        private System.ComponentModel.IContainer components = null;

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
            this.label1 = new System.Windows.Forms.Label();
            this.cbPosition = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.cbVisibility = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.cbWidth = new System.Windows.Forms.ComboBox();
            this.cbWidthUnit = new System.Windows.Forms.ComboBox();
            this.label4 = new System.Windows.Forms.Label();
            this.cbZindex = new System.Windows.Forms.ComboBox();
            this.label5 = new System.Windows.Forms.Label();
            this.cbHeight = new System.Windows.Forms.ComboBox();
            this.cbHeightUnit = new System.Windows.Forms.ComboBox();
            this.label6 = new System.Windows.Forms.Label();
            this.cbOverFlow = new System.Windows.Forms.ComboBox();
            this.gbPlacement = new System.Windows.Forms.GroupBox();
            this.cbPLeftUnit = new System.Windows.Forms.ComboBox();
            this.cbPBottomUnit = new System.Windows.Forms.ComboBox();
            this.cbPRightUnit = new System.Windows.Forms.ComboBox();
            this.cbPLeft = new System.Windows.Forms.ComboBox();
            this.cbPBottom = new System.Windows.Forms.ComboBox();
            this.cbPRight = new System.Windows.Forms.ComboBox();
            this.label10 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.cbPTopUnit = new System.Windows.Forms.ComboBox();
            this.cbPTop = new System.Windows.Forms.ComboBox();
            this.label7 = new System.Windows.Forms.Label();
            this.gbClip = new System.Windows.Forms.GroupBox();
            this.cbCLeftUnit = new System.Windows.Forms.ComboBox();
            this.cbCBottomUnit = new System.Windows.Forms.ComboBox();
            this.cbCRightUnit = new System.Windows.Forms.ComboBox();
            this.cbCLeft = new System.Windows.Forms.ComboBox();
            this.cbCBottom = new System.Windows.Forms.ComboBox();
            this.cbCRight = new System.Windows.Forms.ComboBox();
            this.label11 = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.label13 = new System.Windows.Forms.Label();
            this.cbCTopUnit = new System.Windows.Forms.ComboBox();
            this.cbCTop = new System.Windows.Forms.ComboBox();
            this.label14 = new System.Windows.Forms.Label();
            this.gbPlacement.SuspendLayout();
            this.gbClip.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(44, 30);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(77, 12);
            this.label1.TabIndex = 0;
            this.label1.Text = "Position(P):";
            // 
            // cbPosition
            // 
            this.cbPosition.FormattingEnabled = true;
            this.cbPosition.Items.AddRange(new object[] {
            "absolute",
            "fixed",
            "relative",
            "static"});
            this.cbPosition.Location = new System.Drawing.Point(127, 27);
            this.cbPosition.Name = "cbPosition";
            this.cbPosition.Size = new System.Drawing.Size(121, 20);
            this.cbPosition.TabIndex = 1;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(302, 30);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(89, 12);
            this.label2.TabIndex = 2;
            this.label2.Text = "Visibility(V):";
            // 
            // cbVisibility
            // 
            this.cbVisibility.FormattingEnabled = true;
            this.cbVisibility.Items.AddRange(new object[] {
            "inherit",
            "visible",
            "hidden"});
            this.cbVisibility.Location = new System.Drawing.Point(405, 27);
            this.cbVisibility.Name = "cbVisibility";
            this.cbVisibility.Size = new System.Drawing.Size(121, 20);
            this.cbVisibility.TabIndex = 3;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(44, 69);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(59, 12);
            this.label3.TabIndex = 4;
            this.label3.Text = "Width(W):";
            // 
            // cbWidth
            // 
            this.cbWidth.FormattingEnabled = true;
            this.cbWidth.Items.AddRange(new object[] {
            "auto"});
            this.cbWidth.Location = new System.Drawing.Point(127, 66);
            this.cbWidth.Name = "cbWidth";
            this.cbWidth.Size = new System.Drawing.Size(72, 20);
            this.cbWidth.TabIndex = 5;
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
            this.cbWidthUnit.Location = new System.Drawing.Point(205, 66);
            this.cbWidthUnit.Name = "cbWidthUnit";
            this.cbWidthUnit.Size = new System.Drawing.Size(43, 20);
            this.cbWidthUnit.TabIndex = 6;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(302, 69);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(71, 12);
            this.label4.TabIndex = 7;
            this.label4.Text = "Z-index(Z):";
            // 
            // cbZindex
            // 
            this.cbZindex.FormattingEnabled = true;
            this.cbZindex.Items.AddRange(new object[] {
            "auto"});
            this.cbZindex.Location = new System.Drawing.Point(405, 66);
            this.cbZindex.Name = "cbZindex";
            this.cbZindex.Size = new System.Drawing.Size(121, 20);
            this.cbZindex.TabIndex = 8;
            this.cbZindex.TextUpdate += new System.EventHandler(this.cbZindex_TextUpdate);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(44, 109);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(65, 12);
            this.label5.TabIndex = 9;
            this.label5.Text = "Height(H):";
            // 
            // cbHeight
            // 
            this.cbHeight.FormattingEnabled = true;
            this.cbHeight.Items.AddRange(new object[] {
            "auto"});
            this.cbHeight.Location = new System.Drawing.Point(127, 106);
            this.cbHeight.Name = "cbHeight";
            this.cbHeight.Size = new System.Drawing.Size(72, 20);
            this.cbHeight.TabIndex = 10;
            this.cbHeight.SelectedIndexChanged += new System.EventHandler(this.cbHeight_SelectedIndexChanged);
            this.cbHeight.TextUpdate += new System.EventHandler(this.cbHeight_TextUpdate);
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
            this.cbHeightUnit.Location = new System.Drawing.Point(205, 106);
            this.cbHeightUnit.Name = "cbHeightUnit";
            this.cbHeightUnit.Size = new System.Drawing.Size(43, 20);
            this.cbHeightUnit.TabIndex = 11;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(302, 106);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(77, 12);
            this.label6.TabIndex = 12;
            this.label6.Text = "Overflow(F):";
            // 
            // cbOverFlow
            // 
            this.cbOverFlow.FormattingEnabled = true;
            this.cbOverFlow.Items.AddRange(new object[] {
            "visible",
            "hidden",
            "scroll",
            "auto"});
            this.cbOverFlow.Location = new System.Drawing.Point(405, 106);
            this.cbOverFlow.Name = "cbOverFlow";
            this.cbOverFlow.Size = new System.Drawing.Size(121, 20);
            this.cbOverFlow.TabIndex = 13;
            // 
            // gbPlacement
            // 
            this.gbPlacement.Controls.Add(this.cbPLeftUnit);
            this.gbPlacement.Controls.Add(this.cbPBottomUnit);
            this.gbPlacement.Controls.Add(this.cbPRightUnit);
            this.gbPlacement.Controls.Add(this.cbPLeft);
            this.gbPlacement.Controls.Add(this.cbPBottom);
            this.gbPlacement.Controls.Add(this.cbPRight);
            this.gbPlacement.Controls.Add(this.label10);
            this.gbPlacement.Controls.Add(this.label9);
            this.gbPlacement.Controls.Add(this.label8);
            this.gbPlacement.Controls.Add(this.cbPTopUnit);
            this.gbPlacement.Controls.Add(this.cbPTop);
            this.gbPlacement.Controls.Add(this.label7);
            this.gbPlacement.Location = new System.Drawing.Point(38, 141);
            this.gbPlacement.Name = "gbPlacement";
            this.gbPlacement.Size = new System.Drawing.Size(210, 160);
            this.gbPlacement.TabIndex = 14;
            this.gbPlacement.TabStop = false;
            this.gbPlacement.Text = "Placement";
            // 
            // cbPLeftUnit
            // 
            this.cbPLeftUnit.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbPLeftUnit.Enabled = false;
            this.cbPLeftUnit.FormattingEnabled = true;
            this.cbPLeftUnit.Items.AddRange(new object[] {
            "px",
            "pt",
            "in",
            "cm",
            "mm",
            "pc",
            "em",
            "ex",
            "%"});
            this.cbPLeftUnit.Location = new System.Drawing.Point(159, 125);
            this.cbPLeftUnit.Name = "cbPLeftUnit";
            this.cbPLeftUnit.Size = new System.Drawing.Size(43, 20);
            this.cbPLeftUnit.TabIndex = 24;
            // 
            // cbPBottomUnit
            // 
            this.cbPBottomUnit.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbPBottomUnit.Enabled = false;
            this.cbPBottomUnit.FormattingEnabled = true;
            this.cbPBottomUnit.Items.AddRange(new object[] {
            "px",
            "pt",
            "in",
            "cm",
            "mm",
            "pc",
            "em",
            "ex",
            "%"});
            this.cbPBottomUnit.Location = new System.Drawing.Point(159, 91);
            this.cbPBottomUnit.Name = "cbPBottomUnit";
            this.cbPBottomUnit.Size = new System.Drawing.Size(43, 20);
            this.cbPBottomUnit.TabIndex = 23;
            // 
            // cbPRightUnit
            // 
            this.cbPRightUnit.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbPRightUnit.Enabled = false;
            this.cbPRightUnit.FormattingEnabled = true;
            this.cbPRightUnit.Items.AddRange(new object[] {
            "px",
            "pt",
            "in",
            "cm",
            "mm",
            "pc",
            "em",
            "ex",
            "%"});
            this.cbPRightUnit.Location = new System.Drawing.Point(159, 58);
            this.cbPRightUnit.Name = "cbPRightUnit";
            this.cbPRightUnit.Size = new System.Drawing.Size(43, 20);
            this.cbPRightUnit.TabIndex = 22;
            // 
            // cbPLeft
            // 
            this.cbPLeft.FormattingEnabled = true;
            this.cbPLeft.Items.AddRange(new object[] {
            "auto"});
            this.cbPLeft.Location = new System.Drawing.Point(81, 125);
            this.cbPLeft.Name = "cbPLeft";
            this.cbPLeft.Size = new System.Drawing.Size(72, 20);
            this.cbPLeft.TabIndex = 21;
            this.cbPLeft.SelectedIndexChanged += new System.EventHandler(this.cbPLeft_SelectedIndexChanged);
            this.cbPLeft.TextUpdate += new System.EventHandler(this.cbPLeft_TextUpdate);
            // 
            // cbPBottom
            // 
            this.cbPBottom.FormattingEnabled = true;
            this.cbPBottom.Items.AddRange(new object[] {
            "auto"});
            this.cbPBottom.Location = new System.Drawing.Point(81, 91);
            this.cbPBottom.Name = "cbPBottom";
            this.cbPBottom.Size = new System.Drawing.Size(72, 20);
            this.cbPBottom.TabIndex = 20;
            this.cbPBottom.SelectedIndexChanged += new System.EventHandler(this.cbPBottom_SelectedIndexChanged);
            this.cbPBottom.TextUpdate += new System.EventHandler(this.cbPBottom_TextUpdate);
            // 
            // cbPRight
            // 
            this.cbPRight.FormattingEnabled = true;
            this.cbPRight.Items.AddRange(new object[] {
            "auto"});
            this.cbPRight.Location = new System.Drawing.Point(81, 58);
            this.cbPRight.Name = "cbPRight";
            this.cbPRight.Size = new System.Drawing.Size(72, 20);
            this.cbPRight.TabIndex = 19;
            this.cbPRight.SelectedIndexChanged += new System.EventHandler(this.cbPRight_SelectedIndexChanged);
            this.cbPRight.TextUpdate += new System.EventHandler(this.cbPRight_TextUpdate);
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(16, 128);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(53, 12);
            this.label10.TabIndex = 18;
            this.label10.Text = "Left(L):";
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(16, 94);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(65, 12);
            this.label9.TabIndex = 17;
            this.label9.Text = "Bottom(B):";
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(16, 61);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(59, 12);
            this.label8.TabIndex = 16;
            this.label8.Text = "Right(R):";
            // 
            // cbPTopUnit
            // 
            this.cbPTopUnit.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbPTopUnit.Enabled = false;
            this.cbPTopUnit.FormattingEnabled = true;
            this.cbPTopUnit.Items.AddRange(new object[] {
            "px",
            "pt",
            "in",
            "cm",
            "mm",
            "pc",
            "em",
            "ex",
            "%"});
            this.cbPTopUnit.Location = new System.Drawing.Point(159, 21);
            this.cbPTopUnit.Name = "cbPTopUnit";
            this.cbPTopUnit.Size = new System.Drawing.Size(43, 20);
            this.cbPTopUnit.TabIndex = 15;
            // 
            // cbPTop
            // 
            this.cbPTop.FormattingEnabled = true;
            this.cbPTop.Items.AddRange(new object[] {
            "auto"});
            this.cbPTop.Location = new System.Drawing.Point(81, 21);
            this.cbPTop.Name = "cbPTop";
            this.cbPTop.Size = new System.Drawing.Size(72, 20);
            this.cbPTop.TabIndex = 15;
            this.cbPTop.SelectedIndexChanged += new System.EventHandler(this.cbPTop_SelectedIndexChanged);
            this.cbPTop.TextUpdate += new System.EventHandler(this.cbPTop_TextUpdate);
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(16, 29);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(47, 12);
            this.label7.TabIndex = 15;
            this.label7.Text = "Top(O):";
            // 
            // gbClip
            // 
            this.gbClip.Controls.Add(this.cbCLeftUnit);
            this.gbClip.Controls.Add(this.cbCBottomUnit);
            this.gbClip.Controls.Add(this.cbCRightUnit);
            this.gbClip.Controls.Add(this.cbCLeft);
            this.gbClip.Controls.Add(this.cbCBottom);
            this.gbClip.Controls.Add(this.cbCRight);
            this.gbClip.Controls.Add(this.label11);
            this.gbClip.Controls.Add(this.label12);
            this.gbClip.Controls.Add(this.label13);
            this.gbClip.Controls.Add(this.cbCTopUnit);
            this.gbClip.Controls.Add(this.cbCTop);
            this.gbClip.Controls.Add(this.label14);
            this.gbClip.Location = new System.Drawing.Point(316, 141);
            this.gbClip.Name = "gbClip";
            this.gbClip.Size = new System.Drawing.Size(210, 160);
            this.gbClip.TabIndex = 25;
            this.gbClip.TabStop = false;
            this.gbClip.Text = "Clip";
            // 
            // cbCLeftUnit
            // 
            this.cbCLeftUnit.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbCLeftUnit.Enabled = false;
            this.cbCLeftUnit.FormattingEnabled = true;
            this.cbCLeftUnit.Items.AddRange(new object[] {
            "px",
            "pt",
            "in",
            "cm",
            "mm",
            "pc",
            "em",
            "ex",
            "%"});
            this.cbCLeftUnit.Location = new System.Drawing.Point(159, 125);
            this.cbCLeftUnit.Name = "cbCLeftUnit";
            this.cbCLeftUnit.Size = new System.Drawing.Size(43, 20);
            this.cbCLeftUnit.TabIndex = 24;
            // 
            // cbCBottomUnit
            // 
            this.cbCBottomUnit.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbCBottomUnit.Enabled = false;
            this.cbCBottomUnit.FormattingEnabled = true;
            this.cbCBottomUnit.Items.AddRange(new object[] {
            "px",
            "pt",
            "in",
            "cm",
            "mm",
            "pc",
            "em",
            "ex",
            "%"});
            this.cbCBottomUnit.Location = new System.Drawing.Point(159, 91);
            this.cbCBottomUnit.Name = "cbCBottomUnit";
            this.cbCBottomUnit.Size = new System.Drawing.Size(43, 20);
            this.cbCBottomUnit.TabIndex = 23;
            // 
            // cbCRightUnit
            // 
            this.cbCRightUnit.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbCRightUnit.Enabled = false;
            this.cbCRightUnit.FormattingEnabled = true;
            this.cbCRightUnit.Items.AddRange(new object[] {
            "px",
            "pt",
            "in",
            "cm",
            "mm",
            "pc",
            "em",
            "ex",
            "%"});
            this.cbCRightUnit.Location = new System.Drawing.Point(159, 58);
            this.cbCRightUnit.Name = "cbCRightUnit";
            this.cbCRightUnit.Size = new System.Drawing.Size(43, 20);
            this.cbCRightUnit.TabIndex = 22;
            // 
            // cbCLeft
            // 
            this.cbCLeft.FormattingEnabled = true;
            this.cbCLeft.Items.AddRange(new object[] {
            "auto"});
            this.cbCLeft.Location = new System.Drawing.Point(81, 125);
            this.cbCLeft.Name = "cbCLeft";
            this.cbCLeft.Size = new System.Drawing.Size(72, 20);
            this.cbCLeft.TabIndex = 21;
            this.cbCLeft.SelectedIndexChanged += new System.EventHandler(this.cbCLeft_SelectedIndexChanged);
            this.cbCLeft.TextUpdate += new System.EventHandler(this.cbCLeft_TextUpdate);
            // 
            // cbCBottom
            // 
            this.cbCBottom.FormattingEnabled = true;
            this.cbCBottom.Items.AddRange(new object[] {
            "auto"});
            this.cbCBottom.Location = new System.Drawing.Point(81, 91);
            this.cbCBottom.Name = "cbCBottom";
            this.cbCBottom.Size = new System.Drawing.Size(72, 20);
            this.cbCBottom.TabIndex = 20;
            this.cbCBottom.SelectedIndexChanged += new System.EventHandler(this.cbCBottom_SelectedIndexChanged);
            this.cbCBottom.TextUpdate += new System.EventHandler(this.cbCBottom_TextUpdate);
            // 
            // cbCRight
            // 
            this.cbCRight.FormattingEnabled = true;
            this.cbCRight.Items.AddRange(new object[] {
            "auto"});
            this.cbCRight.Location = new System.Drawing.Point(81, 58);
            this.cbCRight.Name = "cbCRight";
            this.cbCRight.Size = new System.Drawing.Size(72, 20);
            this.cbCRight.TabIndex = 19;
            this.cbCRight.SelectedIndexChanged += new System.EventHandler(this.cbCRight_SelectedIndexChanged);
            this.cbCRight.TextUpdate += new System.EventHandler(this.cbCRight_TextUpdate);
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(16, 128);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(53, 12);
            this.label11.TabIndex = 18;
            this.label11.Text = "Left(E):";
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(16, 94);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(65, 12);
            this.label12.TabIndex = 17;
            this.label12.Text = "Bottom(M):";
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Location = new System.Drawing.Point(16, 61);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(59, 12);
            this.label13.TabIndex = 16;
            this.label13.Text = "Right(G):";
            // 
            // cbCTopUnit
            // 
            this.cbCTopUnit.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbCTopUnit.Enabled = false;
            this.cbCTopUnit.FormattingEnabled = true;
            this.cbCTopUnit.Items.AddRange(new object[] {
            "px",
            "pt",
            "in",
            "cm",
            "mm",
            "pc",
            "em",
            "ex",
            "%"});
            this.cbCTopUnit.Location = new System.Drawing.Point(159, 21);
            this.cbCTopUnit.Name = "cbCTopUnit";
            this.cbCTopUnit.Size = new System.Drawing.Size(43, 20);
            this.cbCTopUnit.TabIndex = 15;
            // 
            // cbCTop
            // 
            this.cbCTop.FormattingEnabled = true;
            this.cbCTop.Items.AddRange(new object[] {
            "auto"});
            this.cbCTop.Location = new System.Drawing.Point(81, 21);
            this.cbCTop.Name = "cbCTop";
            this.cbCTop.Size = new System.Drawing.Size(72, 20);
            this.cbCTop.TabIndex = 15;
            this.cbCTop.SelectedIndexChanged += new System.EventHandler(this.cbCTop_SelectedIndexChanged);
            this.cbCTop.TextUpdate += new System.EventHandler(this.cbCTop_TextUpdate);
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.Location = new System.Drawing.Point(16, 29);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(47, 12);
            this.label14.TabIndex = 15;
            this.label14.Text = "Top(T):";
            // 
            // CssStyle_Position
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gbClip);
            this.Controls.Add(this.gbPlacement);
            this.Controls.Add(this.cbOverFlow);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.cbHeightUnit);
            this.Controls.Add(this.cbHeight);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.cbZindex);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.cbWidthUnit);
            this.Controls.Add(this.cbWidth);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.cbVisibility);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.cbPosition);
            this.Controls.Add(this.label1);
            this.Name = "CssStyle_Position";
            this.Size = new System.Drawing.Size(574, 323);
            this.gbPlacement.ResumeLayout(false);
            this.gbPlacement.PerformLayout();
            this.gbClip.ResumeLayout(false);
            this.gbClip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox cbPosition;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox cbVisibility;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.ComboBox cbWidth;
        private System.Windows.Forms.ComboBox cbWidthUnit;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.ComboBox cbZindex;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.ComboBox cbHeight;
        private System.Windows.Forms.ComboBox cbHeightUnit;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.ComboBox cbOverFlow;
        private System.Windows.Forms.GroupBox gbPlacement;
        private System.Windows.Forms.ComboBox cbPTopUnit;
        private System.Windows.Forms.ComboBox cbPTop;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.ComboBox cbPLeftUnit;
        private System.Windows.Forms.ComboBox cbPBottomUnit;
        private System.Windows.Forms.ComboBox cbPRightUnit;
        private System.Windows.Forms.ComboBox cbPLeft;
        private System.Windows.Forms.ComboBox cbPBottom;
        private System.Windows.Forms.ComboBox cbPRight;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.GroupBox gbClip;
        private System.Windows.Forms.ComboBox cbCLeftUnit;
        private System.Windows.Forms.ComboBox cbCBottomUnit;
        private System.Windows.Forms.ComboBox cbCRightUnit;
        private System.Windows.Forms.ComboBox cbCLeft;
        private System.Windows.Forms.ComboBox cbCBottom;
        private System.Windows.Forms.ComboBox cbCRight;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.ComboBox cbCTopUnit;
        private System.Windows.Forms.ComboBox cbCTop;
        private System.Windows.Forms.Label label14;
    }
}
