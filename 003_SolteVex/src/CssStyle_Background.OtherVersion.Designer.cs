namespace SolteVex
{
    partial class CssStyle_Background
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
            this.tbBackgroundcolor = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.tbBackgroundimage = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.cbBackgroundrepeat = new System.Windows.Forms.ComboBox();
            this.cbBackgroundattchment = new System.Windows.Forms.ComboBox();
            this.cbBackgroundpositionX = new System.Windows.Forms.ComboBox();
            this.cbBackgroundpositionY = new System.Windows.Forms.ComboBox();
            this.cbUnit1 = new System.Windows.Forms.ComboBox();
            this.cbUnit2 = new System.Windows.Forms.ComboBox();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(74, 27);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(125, 12);
            this.label1.TabIndex = 0;
            this.label1.Text = "Background-color(C):";
            // 
            // tbBackgroundcolor
            // 
            this.tbBackgroundcolor.Location = new System.Drawing.Point(235, 24);
            this.tbBackgroundcolor.Name = "tbBackgroundcolor";
            this.tbBackgroundcolor.Size = new System.Drawing.Size(121, 21);
            this.tbBackgroundcolor.TabIndex = 1;
            this.tbBackgroundcolor.MouseDown += new System.Windows.Forms.MouseEventHandler(this.tbBackgroundcolor_MouseDown);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(74, 65);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(125, 12);
            this.label2.TabIndex = 2;
            this.label2.Text = "Background-image(I):";
            // 
            // tbBackgroundimage
            // 
            this.tbBackgroundimage.Location = new System.Drawing.Point(235, 62);
            this.tbBackgroundimage.Name = "tbBackgroundimage";
            this.tbBackgroundimage.Size = new System.Drawing.Size(121, 21);
            this.tbBackgroundimage.TabIndex = 3;
            this.tbBackgroundimage.MouseDown += new System.Windows.Forms.MouseEventHandler(this.tbBackgroundimage_MouseDown);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(74, 100);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(131, 12);
            this.label3.TabIndex = 4;
            this.label3.Text = "Background-repeat(R):";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(74, 141);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(155, 12);
            this.label4.TabIndex = 5;
            this.label4.Text = "Background-attachment(T):";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(74, 180);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(143, 12);
            this.label5.TabIndex = 6;
            this.label5.Text = "Background-position(X):";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(74, 221);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(143, 12);
            this.label6.TabIndex = 7;
            this.label6.Text = "Background-position(Y):";
            // 
            // cbBackgroundrepeat
            // 
            this.cbBackgroundrepeat.FormattingEnabled = true;
            this.cbBackgroundrepeat.Items.AddRange(new object[] {
            "no-repeat",
            "repeat",
            "repeat-x",
            "repeat-y"});
            this.cbBackgroundrepeat.Location = new System.Drawing.Point(235, 97);
            this.cbBackgroundrepeat.Name = "cbBackgroundrepeat";
            this.cbBackgroundrepeat.Size = new System.Drawing.Size(121, 20);
            this.cbBackgroundrepeat.TabIndex = 8;
            // 
            // cbBackgroundattchment
            // 
            this.cbBackgroundattchment.FormattingEnabled = true;
            this.cbBackgroundattchment.Items.AddRange(new object[] {
            "fixed",
            "scroll"});
            this.cbBackgroundattchment.Location = new System.Drawing.Point(235, 138);
            this.cbBackgroundattchment.Name = "cbBackgroundattchment";
            this.cbBackgroundattchment.Size = new System.Drawing.Size(121, 20);
            this.cbBackgroundattchment.TabIndex = 9;
            // 
            // cbBackgroundpositionX
            // 
            this.cbBackgroundpositionX.FormattingEnabled = true;
            this.cbBackgroundpositionX.Items.AddRange(new object[] {
            "left",
            "center",
            "right"});
            this.cbBackgroundpositionX.Location = new System.Drawing.Point(235, 177);
            this.cbBackgroundpositionX.Name = "cbBackgroundpositionX";
            this.cbBackgroundpositionX.Size = new System.Drawing.Size(65, 20);
            this.cbBackgroundpositionX.TabIndex = 10;
            this.cbBackgroundpositionX.SelectedIndexChanged += new System.EventHandler(this.cbBackgroundpositionX_SelectedIndexChanged);
            this.cbBackgroundpositionX.TextUpdate += new System.EventHandler(this.cbBackgroundpositionX_TextUpdate);
            // 
            // cbBackgroundpositionY
            // 
            this.cbBackgroundpositionY.FormattingEnabled = true;
            this.cbBackgroundpositionY.Items.AddRange(new object[] {
            "top",
            "center",
            "bottom"});
            this.cbBackgroundpositionY.Location = new System.Drawing.Point(235, 218);
            this.cbBackgroundpositionY.Name = "cbBackgroundpositionY";
            this.cbBackgroundpositionY.Size = new System.Drawing.Size(65, 20);
            this.cbBackgroundpositionY.TabIndex = 11;
            this.cbBackgroundpositionY.SelectedIndexChanged += new System.EventHandler(this.cbBackgroundpositionY_SelectedIndexChanged);
            this.cbBackgroundpositionY.TextUpdate += new System.EventHandler(this.cbBackgroundpositionY_TextUpdate);
            // 
            // cbUnit1
            // 
            this.cbUnit1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbUnit1.FormattingEnabled = true;
            this.cbUnit1.Items.AddRange(new object[] {
            "px",
            "pt",
            "in",
            "cm",
            "mm",
            "pc",
            "em",
            "ex",
            "%"});
            this.cbUnit1.Location = new System.Drawing.Point(306, 177);
            this.cbUnit1.Name = "cbUnit1";
            this.cbUnit1.Size = new System.Drawing.Size(50, 20);
            this.cbUnit1.TabIndex = 13;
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
            "%"});
            this.cbUnit2.Location = new System.Drawing.Point(306, 218);
            this.cbUnit2.Name = "cbUnit2";
            this.cbUnit2.Size = new System.Drawing.Size(50, 20);
            this.cbUnit2.TabIndex = 14;
            // 
            // CssStyle_Background
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.cbUnit2);
            this.Controls.Add(this.cbUnit1);
            this.Controls.Add(this.cbBackgroundpositionY);
            this.Controls.Add(this.cbBackgroundpositionX);
            this.Controls.Add(this.cbBackgroundattchment);
            this.Controls.Add(this.cbBackgroundrepeat);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.tbBackgroundimage);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.tbBackgroundcolor);
            this.Controls.Add(this.label1);
            this.Name = "CssStyle_Background";
            this.Size = new System.Drawing.Size(574, 323);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox tbBackgroundcolor;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox tbBackgroundimage;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.ComboBox cbBackgroundrepeat;
        private System.Windows.Forms.ComboBox cbBackgroundattchment;
        private System.Windows.Forms.ComboBox cbBackgroundpositionX;
        private System.Windows.Forms.ComboBox cbBackgroundpositionY;
        private System.Windows.Forms.ComboBox cbUnit1;
        private System.Windows.Forms.ComboBox cbUnit2;
    }
}
