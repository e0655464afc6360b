/*
 * Collects link text and an email address, and when OK is pressed builds an HTML mailto anchor
 * into Html for the caller to read after the dialog closes. The OK button both returns
 * DialogResult.OK and fills html in its Click handler. Cancel closes the dialog without touching
 * html.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace SolteVex
{
    /// <summary>
    /// 电子邮件链接对话框
    /// </summary>
    public class MailDialog : Form
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox tbText;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox tbEmail;
        private System.Windows.Forms.Button btnSubmit;
        private System.Windows.Forms.Button btnCanel;
        private string html;

        #region 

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
            this.tbText = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.tbEmail = new System.Windows.Forms.TextBox();
            this.btnSubmit = new System.Windows.Forms.Button();
            this.btnCanel = new System.Windows.Forms.Button();
            this.SuspendLayout();

            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(21, 22);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(41, 12);
            this.label1.TabIndex = 0;
            this.label1.Text = "文本：";

            //
            //  tbText
            //
            this.tbText.Location = new System.Drawing.Point(85, 19);
            this.tbText.Name = "tbText";
            this.tbText.Size = new System.Drawing.Size(215, 21);
            this.tbText.TabIndex = 1;

            //
            //  label2
            //
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(21, 54);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(65, 12);
            this.label2.TabIndex = 2;
            this.label2.Text = "电子邮件：";

            // 
            // tbEmail
            // 
            this.tbEmail.Location = new System.Drawing.Point(85, 51);
            this.tbEmail.Name = "tbEmail";
            this.tbEmail.Size = new System.Drawing.Size(215, 21);
            this.tbEmail.TabIndex = 3;

            // 
            // btnSubmit
            // 
            this.btnSubmit.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnSubmit.Location = new System.Drawing.Point(162, 85);
            this.btnSubmit.Name = "btnSubmit";
            this.btnSubmit.Size = new System.Drawing.Size(75, 23);
            this.btnSubmit.TabIndex = 4;
            this.btnSubmit.Text = "确 定";
            this.btnSubmit.UseVisualStyleBackColor = true;
            this.btnSubmit.Click += new EventHandler(btnSubmit_Click);

            // 
            // btnCanel
            // 
            this.btnCanel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCanel.Location = new System.Drawing.Point(255, 85);
            this.btnCanel.Name = "btnCanel";
            this.btnCanel.Size = new System.Drawing.Size(75, 23);
            this.btnCanel.TabIndex = 5;
            this.btnCanel.Text = "取 消";
            this.btnCanel.UseVisualStyleBackColor = true;
            this.btnCanel.Click += new EventHandler(btnCanel_Click);

            // 
            // MailDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(342, 120);
            this.Controls.Add(this.btnCanel);
            this.Controls.Add(this.btnSubmit);
            this.Controls.Add(this.tbEmail);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.tbText);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MailDialog";
            this.Text = "电子邮件链接";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        public MailDialog()
        {
            InitializeComponent();
        }

        private void btnSubmit_Click(object sender, EventArgs e)
        {
            string text = tbText.Text.Trim();
            string email = tbEmail.Text.Trim();

            html = "<a href=\"mailto:" + email + "\">" + text + "</a>";
        }

        private void btnCanel_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Holds null until OK is clicked or a caller assigns a value.
        /// </summary>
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
