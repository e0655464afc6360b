/*
 * Shows a server path label and a read-only local path box. The change button opens a single-file
 * dialog filtered to .eims files and copies the chosen path into the box.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using SolteVex.UControl.Detail;


namespace SolteVex.SystemForms.FtpForms
{
    public class Crl_FtpPath : UserControl
    {
        protected internal WeldeTix btn_changePath;
        private Label label8;
        /// <summary>
        /// This box is read-only, so its text changes only through the change button or code that
        /// sets it directly. Being internal, it lets code in the same assembly read the chosen
        /// path.
        /// </summary>
        internal TextBox l_LocalPath;
        private Label label7;
        internal Label l_webServerPath;
        private System.ComponentModel.IContainer components = null;

        public Crl_FtpPath()
        {
            InitializeComponent();
            this.btn_changePath.HandleClick += new EventHandler<EventArgs>(this.btn_changePath_HandleClick);
        }

        private void btn_changePath_HandleClick(object sender, EventArgs e)
        {
            OpenFileDialog fpicture = new OpenFileDialog();
            fpicture.Filter = "EIMS Files|*.eims;";
            fpicture.Multiselect = false;

            // Cancelling leaves the previous path in place, and any other dialog result takes the
            // dialog's FileName.
            if (fpicture.ShowDialog() == DialogResult.Cancel)
            {
                return;
            }

            this.l_LocalPath.Text = fpicture.FileName;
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
            this.l_LocalPath = new System.Windows.Forms.TextBox();
            this.l_webServerPath = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.btn_changePath = new SolteVex.UControl.Detail.WeldeTix();
            this.SuspendLayout();
            // 
            // l_LocalPath
            // 
            this.l_LocalPath.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.l_LocalPath.HideSelection = false;
            this.l_LocalPath.Location = new System.Drawing.Point(70, 114);
            this.l_LocalPath.Name = "l_LocalPath";
            this.l_LocalPath.ReadOnly = true;
            this.l_LocalPath.Size = new System.Drawing.Size(298, 14);
            this.l_LocalPath.TabIndex = 47;
            this.l_LocalPath.Text = "E:\\My Document\\ElbeMex Data\\20862\\sites\\20862\\App_Data\\abc.eims\r\n";
            // 
            // l_webServerPath
            // 
            this.l_webServerPath.AutoSize = true;
            this.l_webServerPath.Location = new System.Drawing.Point(70, 60);
            this.l_webServerPath.Name = "l_webServerPath";
            this.l_webServerPath.Size = new System.Drawing.Size(59, 12);
            this.l_webServerPath.TabIndex = 45;
            this.l_webServerPath.Text = "/abc.eims";
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label8.Location = new System.Drawing.Point(47, 90);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(83, 12);
            this.label8.TabIndex = 44;
            this.label8.Text = "本地文件路径";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label7.Location = new System.Drawing.Point(47, 36);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(70, 12);
            this.label7.TabIndex = 43;
            this.label7.Text = "服务器路径";
            // 
            // btn_changePath
            // 
            this.btn_changePath.BackColor = System.Drawing.Color.Transparent;
            this.btn_changePath.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btn_changePath.ForeColor = System.Drawing.SystemColors.ControlText;
            this.btn_changePath.Location = new System.Drawing.Point(378, 111);
            this.btn_changePath.Name = "btn_changePath";
            this.btn_changePath.setFontAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.btn_changePath.setFontColor = System.Drawing.Color.Black;
            this.btn_changePath.Size = new System.Drawing.Size(50, 20);
            this.btn_changePath.TabIndex = 46;
            this.btn_changePath.Text = "更改";
            // 
            // Crl_FtpPath
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.l_LocalPath);
            this.Controls.Add(this.btn_changePath);
            this.Controls.Add(this.l_webServerPath);
            this.Controls.Add(this.label8);
            this.Controls.Add(this.label7);
            this.Name = "Crl_FtpPath";
            this.Size = new System.Drawing.Size(462, 207);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
