namespace SolteVex {
    partial class CssStyle_Type {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 组件设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent() {
            this.lblFontFamfiry = new System.Windows.Forms.Label();
            this.cbFontfamily = new System.Windows.Forms.ComboBox();
            this.lblFontSize = new System.Windows.Forms.Label();
            this.cbFontSize = new System.Windows.Forms.ComboBox();
            this.cbUnit = new System.Windows.Forms.ComboBox();
            this.lblFontWigth = new System.Windows.Forms.Label();
            this.cbFontWeight = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.cbFontStyle = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.cbFontVariant = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.cbLineHeight = new System.Windows.Forms.ComboBox();
            this.cbUnit2 = new System.Windows.Forms.ComboBox();
            this.label4 = new System.Windows.Forms.Label();
            this.cbTransForm = new System.Windows.Forms.ComboBox();
            this.label5 = new System.Windows.Forms.Label();
            this.cbUnderline = new System.Windows.Forms.CheckBox();
            this.cboverline = new System.Windows.Forms.CheckBox();
            this.cblinethrough = new System.Windows.Forms.CheckBox();
            this.cbblink = new System.Windows.Forms.CheckBox();
            this.cbnone = new System.Windows.Forms.CheckBox();
            this.lblColor = new System.Windows.Forms.Label();
            this.tbColor = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // lblFontFamfiry
            // 
            this.lblFontFamfiry.AutoSize = true;
            this.lblFontFamfiry.Location = new System.Drawing.Point(19, 18);
            this.lblFontFamfiry.Name = "lblFontFamfiry";
            this.lblFontFamfiry.Size = new System.Drawing.Size(95, 12);
            this.lblFontFamfiry.TabIndex = 0;
            this.lblFontFamfiry.Text = "Font-family(F):";
            // 
            // cbFontfamily
            // 
            this.cbFontfamily.FormattingEnabled = true;
            this.cbFontfamily.Items.AddRange(new object[] {
            "Verdana, Geneva, sans-serif",
            "Georgia, Times New Roman, Times, serif",
            "Courier New, Courier, monospace",
            "Arial, Helvetica, sans-serif",
            "Tahoma, Geneva, sans-serif",
            "Trebuchet MS, Arial, Helvetica, sans-serif",
            "Arial Black, Gadget, sans-serif",
            "Times New Roman, Times, serif",
            "Palatino Linotype, Book Antiqua, Palatino, serif",
            "Lucida Sans Unicode, Lucida Grande, sans-serif",
            "MS Serif, New York, serif",
            "Lucida Console, Monaco, monospace",
            "Comic Sans MS, cursive",
            "Fixedsys, SimSun-ExtB, System, Terminal",
            "宋体",
            "微软雅黑",
            "新宋体"});
            this.cbFontfamily.Location = new System.Drawing.Point(120, 15);
            this.cbFontfamily.Name = "cbFontfamily";
            this.cbFontfamily.Size = new System.Drawing.Size(430, 20);
            this.cbFontfamily.TabIndex = 1;
            // 
            // lblFontSize
            // 
            this.lblFontSize.AutoSize = true;
            this.lblFontSize.Location = new System.Drawing.Point(19, 55);
            this.lblFontSize.Name = "lblFontSize";
            this.lblFontSize.Size = new System.Drawing.Size(83, 12);
            this.lblFontSize.TabIndex = 2;
            this.lblFontSize.Text = "Font-size(S):";
            // 
            // cbFontSize
            // 
            this.cbFontSize.FormattingEnabled = true;
            this.cbFontSize.Items.AddRange(new object[] {
            "9",
            "10",
            "12",
            "14",
            "16",
            "18",
            "24",
            "36",
            "xx-small",
            "x-small",
            "small",
            "medium",
            "large",
            "x-large",
            "xx-large",
            "smaller",
            "larger"});
            this.cbFontSize.Location = new System.Drawing.Point(120, 52);
            this.cbFontSize.Name = "cbFontSize";
            this.cbFontSize.Size = new System.Drawing.Size(104, 20);
            this.cbFontSize.TabIndex = 3;
            this.cbFontSize.SelectedIndexChanged += new System.EventHandler(this.cbFontSize_SelectedIndexChanged);
            this.cbFontSize.TextUpdate += new System.EventHandler(this.cbFontSize_TextUpdate);
            // 
            // cbUnit
            // 
            this.cbUnit.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbUnit.FormattingEnabled = true;
            this.cbUnit.Items.AddRange(new object[] {
            "px",
            "pt",
            "in",
            "cm",
            "mm",
            "pc",
            "em",
            "ex",
            "%"});
            this.cbUnit.Location = new System.Drawing.Point(230, 52);
            this.cbUnit.Name = "cbUnit";
            this.cbUnit.Size = new System.Drawing.Size(56, 20);
            this.cbUnit.TabIndex = 4;
            // 
            // lblFontWigth
            // 
            this.lblFontWigth.AutoSize = true;
            this.lblFontWigth.Location = new System.Drawing.Point(328, 55);
            this.lblFontWigth.Name = "lblFontWigth";
            this.lblFontWigth.Size = new System.Drawing.Size(95, 12);
            this.lblFontWigth.TabIndex = 5;
            this.lblFontWigth.Text = "Font-weight(W):";
            // 
            // cbFontWeight
            // 
            this.cbFontWeight.FormattingEnabled = true;
            this.cbFontWeight.Items.AddRange(new object[] {
            "normal",
            "bold",
            "bolder",
            "lighter",
            "100",
            "200",
            "300",
            "400",
            "500",
            "600",
            "700",
            "800",
            "900"});
            this.cbFontWeight.Location = new System.Drawing.Point(447, 52);
            this.cbFontWeight.Name = "cbFontWeight";
            this.cbFontWeight.Size = new System.Drawing.Size(103, 20);
            this.cbFontWeight.TabIndex = 6;
            this.cbFontWeight.TextUpdate += new System.EventHandler(this.cbFontWeight_TextUpdate);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(19, 99);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(89, 12);
            this.label1.TabIndex = 7;
            this.label1.Text = "Font-style(T):";
            // 
            // cbFontStyle
            // 
            this.cbFontStyle.FormattingEnabled = true;
            this.cbFontStyle.Items.AddRange(new object[] {
            "normal",
            "italic",
            "oblique"});
            this.cbFontStyle.Location = new System.Drawing.Point(120, 96);
            this.cbFontStyle.Name = "cbFontStyle";
            this.cbFontStyle.Size = new System.Drawing.Size(104, 20);
            this.cbFontStyle.TabIndex = 8;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(328, 99);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(101, 12);
            this.label2.TabIndex = 9;
            this.label2.Text = "Font-variant(V):";
            // 
            // cbFontVariant
            // 
            this.cbFontVariant.FormattingEnabled = true;
            this.cbFontVariant.Items.AddRange(new object[] {
            "normal",
            "small-caps"});
            this.cbFontVariant.Location = new System.Drawing.Point(447, 96);
            this.cbFontVariant.Name = "cbFontVariant";
            this.cbFontVariant.Size = new System.Drawing.Size(103, 20);
            this.cbFontVariant.TabIndex = 10;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(19, 144);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(95, 12);
            this.label3.TabIndex = 11;
            this.label3.Text = "Line-height(I):";
            // 
            // cbLineHeight
            // 
            this.cbLineHeight.FormattingEnabled = true;
            this.cbLineHeight.Items.AddRange(new object[] {
            "normal"});
            this.cbLineHeight.Location = new System.Drawing.Point(120, 141);
            this.cbLineHeight.Name = "cbLineHeight";
            this.cbLineHeight.Size = new System.Drawing.Size(104, 20);
            this.cbLineHeight.TabIndex = 12;
            this.cbLineHeight.SelectedIndexChanged += new System.EventHandler(this.cbLineHeight_SelectedIndexChanged);
            this.cbLineHeight.TextUpdate += new System.EventHandler(this.cbLineHeight_TextUpdate);
            // 
            // cbUnit2
            // 
            this.cbUnit2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbUnit2.FormattingEnabled = true;
            this.cbUnit2.Items.AddRange(new object[] {
            "px",
            "pt",
            "in",
            "cm",
            "mm",
            "pc",
            "em",
            "ex",
            "%",
            "multip"});
            this.cbUnit2.Location = new System.Drawing.Point(230, 141);
            this.cbUnit2.Name = "cbUnit2";
            this.cbUnit2.Size = new System.Drawing.Size(56, 20);
            this.cbUnit2.TabIndex = 13;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(328, 144);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(113, 12);
            this.label4.TabIndex = 14;
            this.label4.Text = "Text-transform(R):";
            // 
            // cbTransForm
            // 
            this.cbTransForm.FormattingEnabled = true;
            this.cbTransForm.Items.AddRange(new object[] {
            "capitalize",
            "uppercase",
            "lowercase",
            "none"});
            this.cbTransForm.Location = new System.Drawing.Point(447, 141);
            this.cbTransForm.Name = "cbTransForm";
            this.cbTransForm.Size = new System.Drawing.Size(103, 20);
            this.cbTransForm.TabIndex = 15;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(19, 182);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(119, 12);
            this.label5.TabIndex = 16;
            this.label5.Text = "Text-decoration(D):";
            // 
            // cbUnderline
            // 
            this.cbUnderline.AutoSize = true;
            this.cbUnderline.Location = new System.Drawing.Point(146, 182);
            this.cbUnderline.Name = "cbUnderline";
            this.cbUnderline.Size = new System.Drawing.Size(96, 16);
            this.cbUnderline.TabIndex = 17;
            this.cbUnderline.Text = "underline(U)";
            this.cbUnderline.UseVisualStyleBackColor = true;
            // 
            // cboverline
            // 
            this.cboverline.AutoSize = true;
            this.cboverline.Location = new System.Drawing.Point(146, 204);
            this.cboverline.Name = "cboverline";
            this.cboverline.Size = new System.Drawing.Size(90, 16);
            this.cboverline.TabIndex = 18;
            this.cboverline.Text = "overline(O)";
            this.cboverline.UseVisualStyleBackColor = true;
            // 
            // cblinethrough
            // 
            this.cblinethrough.AutoSize = true;
            this.cblinethrough.Location = new System.Drawing.Point(146, 226);
            this.cblinethrough.Name = "cblinethrough";
            this.cblinethrough.Size = new System.Drawing.Size(108, 16);
            this.cblinethrough.TabIndex = 19;
            this.cblinethrough.Text = "linethrough(L)";
            this.cblinethrough.UseVisualStyleBackColor = true;
            // 
            // cbblink
            // 
            this.cbblink.AutoSize = true;
            this.cbblink.Location = new System.Drawing.Point(146, 248);
            this.cbblink.Name = "cbblink";
            this.cbblink.Size = new System.Drawing.Size(72, 16);
            this.cbblink.TabIndex = 20;
            this.cbblink.Text = "blink(B)";
            this.cbblink.UseVisualStyleBackColor = true;
            // 
            // cbnone
            // 
            this.cbnone.AutoSize = true;
            this.cbnone.Location = new System.Drawing.Point(146, 270);
            this.cbnone.Name = "cbnone";
            this.cbnone.Size = new System.Drawing.Size(66, 16);
            this.cbnone.TabIndex = 21;
            this.cbnone.Text = "none(N)";
            this.cbnone.UseVisualStyleBackColor = true;
            // 
            // lblColor
            // 
            this.lblColor.AutoSize = true;
            this.lblColor.Location = new System.Drawing.Point(382, 182);
            this.lblColor.Name = "lblColor";
            this.lblColor.Size = new System.Drawing.Size(41, 12);
            this.lblColor.TabIndex = 22;
            this.lblColor.Text = "Color:";
            // 
            // tbColor
            // 
            this.tbColor.Location = new System.Drawing.Point(447, 180);
            this.tbColor.Name = "tbColor";
            this.tbColor.Size = new System.Drawing.Size(103, 21);
            this.tbColor.TabIndex = 23;
            this.tbColor.MouseDown += new System.Windows.Forms.MouseEventHandler(this.tbColor_MouseDown);
            // 
            // CssStyle_Type
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tbColor);
            this.Controls.Add(this.lblColor);
            this.Controls.Add(this.cbnone);
            this.Controls.Add(this.cbblink);
            this.Controls.Add(this.cblinethrough);
            this.Controls.Add(this.cboverline);
            this.Controls.Add(this.cbUnderline);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.cbTransForm);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.cbUnit2);
            this.Controls.Add(this.cbLineHeight);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.cbFontVariant);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.cbFontStyle);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.cbFontWeight);
            this.Controls.Add(this.lblFontWigth);
            this.Controls.Add(this.cbUnit);
            this.Controls.Add(this.cbFontSize);
            this.Controls.Add(this.lblFontSize);
            this.Controls.Add(this.cbFontfamily);
            this.Controls.Add(this.lblFontFamfiry);
            this.Name = "CssStyle_Type";
            this.Size = new System.Drawing.Size(574, 323);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label lblFontFamfiry;
        private System.Windows.Forms.ComboBox cbFontfamily;
        private System.Windows.Forms.Label lblFontSize;
        private System.Windows.Forms.ComboBox cbFontSize;
        private System.Windows.Forms.ComboBox cbUnit;
        private System.Windows.Forms.Label lblFontWigth;
        private System.Windows.Forms.ComboBox cbFontWeight;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox cbFontStyle;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox cbFontVariant;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.ComboBox cbLineHeight;
        private System.Windows.Forms.ComboBox cbUnit2;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.ComboBox cbTransForm;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.CheckBox cbUnderline;
        private System.Windows.Forms.CheckBox cboverline;
        private System.Windows.Forms.CheckBox cblinethrough;
        private System.Windows.Forms.CheckBox cbblink;
        private System.Windows.Forms.CheckBox cbnone;
        private System.Windows.Forms.Label lblColor;
        private System.Windows.Forms.TextBox tbColor;
    }
}
