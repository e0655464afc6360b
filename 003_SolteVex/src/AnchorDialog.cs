/*
 * Small fixed dialog that asks for an anchor name. When OK is pressed with a non-blank name, it
 * stores an HTML anchor tag in Html, which a caller can read after ShowDialog returns OK.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace SolteVex
{
    public class AnchorDialog : Form
    {
        private string html;
        private Label label1;
        private TextBox tbAnchor;
        private Button btnSubmit;
        private Button btnCanel;
        private System.ComponentModel.IContainer components = null;

        public AnchorDialog()
        {
            InitializeComponent();
        }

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
            this.tbAnchor = new System.Windows.Forms.TextBox();
            this.btnSubmit = new System.Windows.Forms.Button();
            this.btnCanel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 27);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(65, 12);
            this.label1.TabIndex = 0;
            this.label1.Text = "锚记名称：";
            // 
            // tbAnchor
            // 
            this.tbAnchor.Location = new System.Drawing.Point(75, 24);
            this.tbAnchor.Name = "tbAnchor";
            this.tbAnchor.Size = new System.Drawing.Size(234, 21);
            this.tbAnchor.TabIndex = 1;
            // 
            // btnSubmit
            // 
            this.btnSubmit.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnSubmit.Location = new System.Drawing.Point(142, 64);
            this.btnSubmit.Name = "btnSubmit";
            this.btnSubmit.Size = new System.Drawing.Size(75, 23);
            this.btnSubmit.TabIndex = 2;
            this.btnSubmit.Text = "确 定";
            this.btnSubmit.UseVisualStyleBackColor = true;
            this.btnSubmit.Click += new System.EventHandler(this.btnSubmit_Click);
            // 
            // btnCanel
            // 
            this.btnCanel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCanel.Location = new System.Drawing.Point(236, 64);
            this.btnCanel.Name = "btnCanel";
            this.btnCanel.Size = new System.Drawing.Size(75, 23);
            this.btnCanel.TabIndex = 3;
            this.btnCanel.Text = "取 消";
            this.btnCanel.UseVisualStyleBackColor = true;
            this.btnCanel.Click += new System.EventHandler(this.btnCanel_Click);
            // 
            // AnchorDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(323, 99);
            this.Controls.Add(this.btnCanel);
            this.Controls.Add(this.btnSubmit);
            this.Controls.Add(this.tbAnchor);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AnchorDialog";
            this.Text = "命名锚记";
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        private void btnSubmit_Click(object sender, EventArgs e)
        {
            // The name is trimmed first, so spaces alone count as empty; for example " top " gives
            // <a name="top" id="top"></a>.
            string test = this.tbAnchor.Text.Trim();
            if (test == "")
            {
                MessageBox.Show("请输入名称", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                // None keeps the form open, overriding the close that btnSubmit's OK DialogResult
                // would cause, so the user can try again.
                this.DialogResult = DialogResult.None;
                return;
            }
            else
                this.html = "<a name=\"" + test + "\" id=\"" + test + "\"></a>";
        }
        private void btnCanel_Click(object sender, EventArgs e)
        {
            this.Close();
        }


        public string Html
        {
            get
            {
                return html;
            }

            set
            {
                html = value;
            }
        }
    }
}
