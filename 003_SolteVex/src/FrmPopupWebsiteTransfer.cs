/*
 * Asks the server to move a site from its current owner to another account number typed by the
 * user. The dialog reuses the frame, content panel and buttons of FrmPopupWindowBase. Only a
 * transfer the server accepts ends the dialog with OK.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace SolteVex
{
    /// <summary>
    /// Dialog that transfers a site the user owns to another account: the new owner's account is
    /// typed in and the cloud server is asked to move the ownership. OK means the transfer was
    /// accepted; the caller then reloads the site list.
    /// </summary>
    public class FrmPopupWebsiteTransfer : FrmPopupWindowBase
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox tbNewOwner;

        private long _SiteId;
        private long _OwnerId;

        public FrmPopupWebsiteTransfer(long siteId, long ownerId, string company)
        {
            InitializeComponent();
            this._SiteId = siteId;
            this._OwnerId = ownerId;
            this.label1.Text = "将网站“" + company + "”转让给：";
            // Both buttons come from the base form, so the handlers are attached through their
            // HandleClick events.
            this.btnConfirm.HandleClick += new EventHandler<EventArgs>(btnSubmit_Click);
            this.btnCencel.HandleClick += new EventHandler<EventArgs>(btnCanel_Click);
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
            this.label2 = new System.Windows.Forms.Label();
            this.tbNewOwner = new System.Windows.Forms.TextBox();
            this.pContentTop.SuspendLayout();
            this.SuspendLayout();
            // 
            // pContentTop
            // 
            this.pContentTop.Controls.Add(this.label1);
            this.pContentTop.Controls.Add(this.label2);
            this.pContentTop.Controls.Add(this.tbNewOwner);
            this.pContentTop.Size = new System.Drawing.Size(420, 70);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(20, 10);
            this.label1.Name = "label1";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(20, 40);
            this.label2.Name = "label2";
            this.label2.Text = "新拥有者的犀牛云账号：";
            // 
            // tbNewOwner
            // 
            this.tbNewOwner.Location = new System.Drawing.Point(160, 36);
            this.tbNewOwner.Name = "tbNewOwner";
            this.tbNewOwner.Size = new System.Drawing.Size(200, 21);
            // 
            // btnConfirm
            // 
            this.btnConfirm.Text = "转 让";
            // 
            // FrmPopupWebsiteTransfer
            // 
            this.ClientSize = new System.Drawing.Size(432, 190);
            this.Name = "FrmPopupWebsiteTransfer";
            this.Text = "网站转让";
            this.pContentTop.ResumeLayout(false);
            this.pContentTop.PerformLayout();
            this.ResumeLayout(false);
        }

        private void btnSubmit_Click(object sender, EventArgs e)
        {
            // Text that does not parse falls back to -1. For example, "abc" gives -1 and is
            // rejected, as is the current owner's own number.
            long newOwnerId = Shove._Convert.StrToLong(this.tbNewOwner.Text.Trim(), -1);
            if (newOwnerId <= 0 || newOwnerId == this._OwnerId)
            {
                ShoveMessageBox message = new ShoveMessageBox("请输入正确的新拥有者犀牛云账号。", "网站转让", MessageBoxButtons.OK, ShoveMessageBoxIcon.Information);
                message.ShowDialog(this);
                return;
            }

            string error = "";
            // A non-zero return means failure, and the error text is filled through the ref
            // argument. The dialog stays open so the user can try again.
            if (PublicValue.messageLogics.transfer_site_owner(PublicValue.currentLoginedUser.ID, this._SiteId, this._OwnerId, newOwnerId, ref error) != 0)
            {
                ShoveMessageBox message = new ShoveMessageBox("网站转让失败：" + error, "网站转让", MessageBoxButtons.OK, ShoveMessageBoxIcon.Error);
                message.ShowDialog(this);
                return;
            }

            // Setting DialogResult on a modal form closes it.
            this.DialogResult = DialogResult.OK;
        }

        private void btnCanel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
        }
    }
}
