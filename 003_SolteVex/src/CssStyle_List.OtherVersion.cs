/*
 * A WinForms user control that edits three CSS list properties: list-style-type, list-style-image
 * and list-style-position. The constructor keeps the given style table, builds the labels and
 * inputs, then copies any existing values from the table into them. Clicking the image box opens a
 * file dialog and keeps only the chosen file's name. UpdateCss writes the inputs' trimmed text
 * back into a caller's table, adding or replacing each key, or removing it when its input is
 * blank.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace SolteVex
{
    public class CssStyle_List : UserControl
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox cbListstyletype;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox tbListstyleimage;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.ComboBox cbListstyleposition;
        /// <summary>
        /// Style table from the constructor, read only by BindStyle; it must not be null, or
        /// BindStyle throws on ContainsKey.
        /// </summary>
        private System.Collections.Hashtable ht;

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

        public CssStyle_List(System.Collections.Hashtable _ht)
        {
            ht = _ht;
            // InitializeComponent has to run before BindStyle, because BindStyle fills the combo
            // boxes and the text box it creates.
            InitializeComponent();
            BindStyle();
        }

        #region 赋值
        private void BindStyle()
        {
            if (ht.ContainsKey("list-style-type"))
            {
                // A known value selects its list entry; an unlisted one such as "lower-greek" is
                // put in the editable combo text so it is still kept.
                if (cbListstyletype.Items.Contains(ht["list-style-type"].ToString()))
                {
                    cbListstyletype.SelectedItem = ht["list-style-type"].ToString();
                }
                else
                {
                    cbListstyletype.Text = ht["list-style-type"].ToString();
                }
            }
            // Only this key is checked for null; a stored null leaves the box empty.
            if (ht.ContainsKey("list-style-image") && ht["list-style-image"] != null)
            {
                tbListstyleimage.Text = ht["list-style-image"].ToString();
            }
            if (ht.ContainsKey("list-style-position"))
            {
                if (cbListstyleposition.Items.Contains(ht["list-style-position"].ToString()))
                {
                    cbListstyleposition.SelectedItem = ht["list-style-position"].ToString();
                }
                else
                {
                    cbListstyleposition.Text = ht["list-style-position"].ToString();
                }
            }
        }
        #endregion

        #region 事件
        private void tbListstyleimage_MouseDown(object sender, MouseEventArgs e)
        {
            OpenFileDialog file = new OpenFileDialog();
            if ((file.ShowDialog() == System.Windows.Forms.DialogResult.OK))
            {
                // Keeps the text after the last backslash, e.g. "C:\img\dot.png" becomes
                // "dot.png"; with no backslash, LastIndexOf returns -1 and the whole name stays.
                tbListstyleimage.Text = file.FileName.Substring(file.FileName.LastIndexOf("\\") + 1);
            }
        }
        #endregion

        #region 外部方法
        /// <summary>
        /// Reads Text rather than SelectedItem, so typed values pass through as well as listed
        /// ones; Hashtable.Remove does nothing when the key is absent.
        /// </summary>
        public void UpdateCss(ref System.Collections.Hashtable htCss)
        {
            string item = this.cbListstyletype.Text.Trim();
            if (!string.IsNullOrEmpty(item))
            {
                // Hashtable.Add throws on a duplicate key, so an existing entry is overwritten
                // through the indexer instead.
                if (htCss.ContainsKey("list-style-type"))
                {
                    htCss["list-style-type"] = item;
                }
                else
                {
                    htCss.Add("list-style-type", item);
                }
            }
            else
            {
                htCss.Remove("list-style-type");
            }
            // Same add, replace or remove rule as list-style-type, applied to the image file name.
            item = this.tbListstyleimage.Text.Trim();
            if (!string.IsNullOrEmpty(item))
            {
                if (htCss.ContainsKey("list-style-image"))
                {
                    htCss["list-style-image"] = item;
                }
                else
                {
                    htCss.Add("list-style-image", item);
                }
            }
            else
            {
                htCss.Remove("list-style-image");
            }
            // Same rule again for the position combo box, e.g. "inside".
            item = this.cbListstyleposition.Text.Trim();
            if (!string.IsNullOrEmpty(item))
            {
                if (htCss.ContainsKey("list-style-position"))
                {
                    htCss["list-style-position"] = item;
                }
                else
                {
                    htCss.Add("list-style-position", item);
                }
            }
            else
            {
                htCss.Remove("list-style-position");
            }
        }
        #endregion
    }
}
