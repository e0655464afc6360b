namespace SolteVex
{
    partial class CssStyle_List
    {
        ///// <summary> 
        ///// 必需的设计器变量。
        ///// </summary>
        private System.ComponentModel.IContainer components = null;

        ///// <summary> 
        ///// 清理所有正在使用的资源。
        ///// </summary>
        ///// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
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
            this.cbListstyletype = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.tbListstyleimage = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.cbListstyleposition = new System.Windows.Forms.ComboBox();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(71, 39);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(119, 12);
            this.label1.TabIndex = 0;
            this.label1.Text = "List-style-type(T):";
            // 
            // cbListstyletype
            // 
            this.cbListstyletype.FormattingEnabled = true;
            this.cbListstyletype.Items.AddRange(new object[] {
            "disc",
            "circle",
            "square",
            "decimal",
            "lower-roman",
            "upper-roman",
            "lower-alpha",
            "upper-alpha",
            "none"});
            this.cbListstyletype.Location = new System.Drawing.Point(217, 36);
            this.cbListstyletype.Name = "cbListstyletype";
            this.cbListstyletype.Size = new System.Drawing.Size(121, 20);
            this.cbListstyletype.TabIndex = 1;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(71, 82);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(125, 12);
            this.label2.TabIndex = 2;
            this.label2.Text = "List-style-image(I):";
            // 
            // tbListstyleimage
            // 
            this.tbListstyleimage.Location = new System.Drawing.Point(217, 79);
            this.tbListstyleimage.Name = "tbListstyleimage";
            this.tbListstyleimage.Size = new System.Drawing.Size(121, 21);
            this.tbListstyleimage.TabIndex = 3;
            this.tbListstyleimage.MouseDown += new System.Windows.Forms.MouseEventHandler(this.tbListstyleimage_MouseDown);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(71, 127);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(143, 12);
            this.label3.TabIndex = 4;
            this.label3.Text = "List-style-Position(P):";
            // 
            // cbListstyleposition
            // 
            this.cbListstyleposition.FormattingEnabled = true;
            this.cbListstyleposition.Items.AddRange(new object[] {
            "inside",
            "outside"});
            this.cbListstyleposition.Location = new System.Drawing.Point(217, 124);
            this.cbListstyleposition.Name = "cbListstyleposition";
            this.cbListstyleposition.Size = new System.Drawing.Size(121, 20);
            this.cbListstyleposition.TabIndex = 5;
            // 
            // CssStyle_List
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.cbListstyleposition);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.tbListstyleimage);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.cbListstyletype);
            this.Controls.Add(this.label1);
            this.Name = "CssStyle_List";
            this.Size = new System.Drawing.Size(574, 323);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox cbListstyletype;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox tbListstyleimage;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.ComboBox cbListstyleposition;

    }
}
