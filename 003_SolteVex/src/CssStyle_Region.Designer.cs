namespace SolteVex
{
    partial class CssStyle_Region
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
            this.cbWordspacing = new System.Windows.Forms.ComboBox();
            this.cbwordSpacingUnit = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.cbLetterspacing = new System.Windows.Forms.ComboBox();
            this.cbLetterspacingUnit = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.cbVerticalalign = new System.Windows.Forms.ComboBox();
            this.cbVerticalalignUnit = new System.Windows.Forms.ComboBox();
            this.label4 = new System.Windows.Forms.Label();
            this.cbTextalign = new System.Windows.Forms.ComboBox();
            this.label5 = new System.Windows.Forms.Label();
            this.tbTextindent = new System.Windows.Forms.TextBox();
            this.cbTextindentUnit = new System.Windows.Forms.ComboBox();
            this.label6 = new System.Windows.Forms.Label();
            this.cbWhitespace = new System.Windows.Forms.ComboBox();
            this.label7 = new System.Windows.Forms.Label();
            this.cbDisplay = new System.Windows.Forms.ComboBox();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(69, 28);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(101, 12);
            this.label1.TabIndex = 0;
            this.label1.Text = "Word-spacing(S):";
            // 
            // cbWordspacing
            // 
            this.cbWordspacing.FormattingEnabled = true;
            this.cbWordspacing.Items.AddRange(new object[] {
            "normal"});
            this.cbWordspacing.Location = new System.Drawing.Point(195, 25);
            this.cbWordspacing.Name = "cbWordspacing";
            this.cbWordspacing.Size = new System.Drawing.Size(121, 20);
            this.cbWordspacing.TabIndex = 1;
            this.cbWordspacing.SelectedIndexChanged += new System.EventHandler(this.cbWordspacing_SelectedIndexChanged);
            this.cbWordspacing.TextUpdate += new System.EventHandler(this.cbWordspacing_TextUpdate);
            // 
            // cbwordSpacingUnit
            // 
            this.cbwordSpacingUnit.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbwordSpacingUnit.FormattingEnabled = true;
            this.cbwordSpacingUnit.Items.AddRange(new object[] {
            "px",
            "pt",
            "in",
            "cm",
            "mm",
            "pc",
            "em",
            "ex",
            "%"});
            this.cbwordSpacingUnit.Location = new System.Drawing.Point(332, 25);
            this.cbwordSpacingUnit.Name = "cbwordSpacingUnit";
            this.cbwordSpacingUnit.Size = new System.Drawing.Size(103, 20);
            this.cbwordSpacingUnit.TabIndex = 2;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(69, 67);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(113, 12);
            this.label2.TabIndex = 3;
            this.label2.Text = "Letter-spacing(L):";
            // 
            // cbLetterspacing
            // 
            this.cbLetterspacing.FormattingEnabled = true;
            this.cbLetterspacing.Items.AddRange(new object[] {
            "normal"});
            this.cbLetterspacing.Location = new System.Drawing.Point(195, 64);
            this.cbLetterspacing.Name = "cbLetterspacing";
            this.cbLetterspacing.Size = new System.Drawing.Size(121, 20);
            this.cbLetterspacing.TabIndex = 4;
            this.cbLetterspacing.SelectedIndexChanged += new System.EventHandler(this.cbLetterspacing_SelectedIndexChanged);
            this.cbLetterspacing.TextUpdate += new System.EventHandler(this.cbLetterspacing_TextUpdate);
            // 
            // cbLetterspacingUnit
            // 
            this.cbLetterspacingUnit.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbLetterspacingUnit.FormattingEnabled = true;
            this.cbLetterspacingUnit.Items.AddRange(new object[] {
            "px",
            "pt",
            "in",
            "cm",
            "mm",
            "pc",
            "em",
            "ex",
            "%"});
            this.cbLetterspacingUnit.Location = new System.Drawing.Point(332, 64);
            this.cbLetterspacingUnit.Name = "cbLetterspacingUnit";
            this.cbLetterspacingUnit.Size = new System.Drawing.Size(103, 20);
            this.cbLetterspacingUnit.TabIndex = 5;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(69, 106);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(113, 12);
            this.label3.TabIndex = 6;
            this.label3.Text = "Vertical-align(V):";
            // 
            // cbVerticalalign
            // 
            this.cbVerticalalign.FormattingEnabled = true;
            this.cbVerticalalign.Items.AddRange(new object[] {
            "baseline",
            "sub",
            "super",
            "top",
            "text-top",
            "middle",
            "bottom",
            "text-bottom"});
            this.cbVerticalalign.Location = new System.Drawing.Point(195, 103);
            this.cbVerticalalign.Name = "cbVerticalalign";
            this.cbVerticalalign.Size = new System.Drawing.Size(121, 20);
            this.cbVerticalalign.TabIndex = 7;
            this.cbVerticalalign.SelectedIndexChanged += new System.EventHandler(this.cbVerticalalign_SelectedIndexChanged);
            this.cbVerticalalign.TextUpdate += new System.EventHandler(this.cbVerticalalign_TextUpdate);
            // 
            // cbVerticalalignUnit
            // 
            this.cbVerticalalignUnit.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbVerticalalignUnit.FormattingEnabled = true;
            this.cbVerticalalignUnit.Items.AddRange(new object[] {
            "%"});
            this.cbVerticalalignUnit.Location = new System.Drawing.Point(332, 103);
            this.cbVerticalalignUnit.Name = "cbVerticalalignUnit";
            this.cbVerticalalignUnit.Size = new System.Drawing.Size(103, 20);
            this.cbVerticalalignUnit.TabIndex = 8;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(69, 149);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(89, 12);
            this.label4.TabIndex = 9;
            this.label4.Text = "Text-align(T):";
            // 
            // cbTextalign
            // 
            this.cbTextalign.FormattingEnabled = true;
            this.cbTextalign.Items.AddRange(new object[] {
            "left",
            "center",
            "right",
            "justify"});
            this.cbTextalign.Location = new System.Drawing.Point(195, 146);
            this.cbTextalign.Name = "cbTextalign";
            this.cbTextalign.Size = new System.Drawing.Size(121, 20);
            this.cbTextalign.TabIndex = 10;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(69, 187);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(95, 12);
            this.label5.TabIndex = 11;
            this.label5.Text = "Text-indent(I):";
            // 
            // tbTextindent
            // 
            this.tbTextindent.Location = new System.Drawing.Point(195, 184);
            this.tbTextindent.Name = "tbTextindent";
            this.tbTextindent.Size = new System.Drawing.Size(121, 21);
            this.tbTextindent.TabIndex = 13;
            this.tbTextindent.TextChanged += new System.EventHandler(this.tbTextindent_TextChanged);
            // 
            // cbTextindentUnit
            // 
            this.cbTextindentUnit.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbTextindentUnit.FormattingEnabled = true;
            this.cbTextindentUnit.Items.AddRange(new object[] {
            "px",
            "pt",
            "in",
            "cm",
            "mm",
            "pc",
            "em",
            "ex",
            "%"});
            this.cbTextindentUnit.Location = new System.Drawing.Point(332, 184);
            this.cbTextindentUnit.Name = "cbTextindentUnit";
            this.cbTextindentUnit.Size = new System.Drawing.Size(103, 20);
            this.cbTextindentUnit.TabIndex = 14;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(69, 226);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(95, 12);
            this.label6.TabIndex = 15;
            this.label6.Text = "White-space(W):";
            // 
            // cbWhitespace
            // 
            this.cbWhitespace.FormattingEnabled = true;
            this.cbWhitespace.Items.AddRange(new object[] {
            "normal",
            "pre",
            "nowrap",
            ""});
            this.cbWhitespace.Location = new System.Drawing.Point(195, 223);
            this.cbWhitespace.Name = "cbWhitespace";
            this.cbWhitespace.Size = new System.Drawing.Size(121, 20);
            this.cbWhitespace.TabIndex = 16;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(69, 270);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(71, 12);
            this.label7.TabIndex = 17;
            this.label7.Text = "Display(D):";
            // 
            // cbDisplay
            // 
            this.cbDisplay.FormattingEnabled = true;
            this.cbDisplay.Items.AddRange(new object[] {
            "none",
            "inline",
            "block",
            "list-item",
            "run-in",
            "inline-block",
            "compact",
            "marker",
            "table",
            "inline-table",
            "table-row-group",
            "table-header-group",
            "table-footer-group",
            "table-row",
            "table-column-group",
            "table-column",
            "table-cell",
            "table-caption",
            "inherit"});
            this.cbDisplay.Location = new System.Drawing.Point(195, 267);
            this.cbDisplay.Name = "cbDisplay";
            this.cbDisplay.Size = new System.Drawing.Size(198, 20);
            this.cbDisplay.TabIndex = 18;
            // 
            // CssStyle_Region
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.cbDisplay);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.cbWhitespace);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.cbTextindentUnit);
            this.Controls.Add(this.tbTextindent);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.cbTextalign);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.cbVerticalalignUnit);
            this.Controls.Add(this.cbVerticalalign);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.cbLetterspacingUnit);
            this.Controls.Add(this.cbLetterspacing);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.cbwordSpacingUnit);
            this.Controls.Add(this.cbWordspacing);
            this.Controls.Add(this.label1);
            this.Name = "CssStyle_Region";
            this.Size = new System.Drawing.Size(574, 323);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox cbWordspacing;
        private System.Windows.Forms.ComboBox cbwordSpacingUnit;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox cbLetterspacing;
        private System.Windows.Forms.ComboBox cbLetterspacingUnit;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.ComboBox cbVerticalalign;
        private System.Windows.Forms.ComboBox cbVerticalalignUnit;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.ComboBox cbTextalign;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox tbTextindent;
        private System.Windows.Forms.ComboBox cbTextindentUnit;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.ComboBox cbWhitespace;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.ComboBox cbDisplay;
    }
}
