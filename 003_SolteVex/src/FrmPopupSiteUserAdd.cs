/*
 * Popup dialog that adds a user to a site. The constructor stores the site and user ids and shows
 * the user id after the label caption. Confirming sends the current login user's ID, both ids and
 * the two checkbox states to add_site_user. A negative return shows the error text and leaves the
 * dialog open; any other value sets DialogResult to OK.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Shove;
using Shove.Database;

namespace SolteVex
{
    public class FrmPopupSiteUserAdd : FrmPopupWindowBase
    {
        long siteid = -1;
        long userid;
        private System.Windows.Forms.CheckBox cbData;
        private System.Windows.Forms.CheckBox cbDesign;
        private System.Windows.Forms.Label lbEimsUserId;
        private System.ComponentModel.IContainer components = null;

        public FrmPopupSiteUserAdd(long site_id,long user_id)
        {
            InitializeComponent();
            siteid = site_id;
            userid = user_id;
            this.lbEimsUserId.Text = this.lbEimsUserId.Text + userid.ToString();
            this.btnConfirm.HandleClick += new EventHandler<EventArgs>(lblAdd_Click);
            this.btnCencel.HandleClick += new EventHandler<EventArgs>(lblCanel_Click);
        }

        private void lblCanel_Click(object sender,EventArgs e)
        {
            this.Close();
        }

        private void lblAdd_Click(object sender, EventArgs e)
        {
            // Starts empty, so the message box shows only what add_site_user writes back through
            // the ref parameter.
            string errMsg = "";
            int retvalue = PublicValue.messageLogics.add_site_user(PublicValue.currentLoginedUser.ID, siteid, userid, this.cbDesign.Checked, this.cbData.Checked, ref errMsg);
            if (retvalue < 0)
            {
                MessageBox.Show(errMsg);
            }
            else
                this.DialogResult = System.Windows.Forms.DialogResult.OK;
        }

        private void InitializeComponent()
        {
            this.cbData = new System.Windows.Forms.CheckBox();
            this.cbDesign = new System.Windows.Forms.CheckBox();
            this.lbEimsUserId = new System.Windows.Forms.Label();
            this.pContentButtom.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbClose)).BeginInit();
            this.pTitle.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbLog)).BeginInit();
            this.pContent.SuspendLayout();
            this.SuspendLayout();
            // 
            // pContentTop
            // 
            this.pContentTop.Size = new System.Drawing.Size(430, 0);
            // 
            // pContentButtom
            // 
            this.pContentButtom.Location = new System.Drawing.Point(7, 120);
            // 
            // pClient_left_center
            // 
            this.pClient_left_center.BackColor = System.Drawing.Color.FromArgb(249, 249, 248);
            this.pClient_left_center.Size = new System.Drawing.Size(7, 139);
            // 
            // pBottom
            // 
            this.pBottom.BackColor = System.Drawing.Color.FromArgb(249, 249, 248);
            this.pBottom.Location = new System.Drawing.Point(7, 165);
            // 
            // pLeftBottom
            // 
            this.pLeftBottom.BackColor = System.Drawing.Color.FromArgb(249, 249, 248);
            this.pLeftBottom.Location = new System.Drawing.Point(0, 165);
            // 
            // pRightBottom
            // 
            this.pRightBottom.BackColor = System.Drawing.Color.FromArgb(249, 249, 248);
            this.pRightBottom.Location = new System.Drawing.Point(438, 165);
            // 
            // pRightContent
            // 
            this.pRightContent.BackColor = System.Drawing.Color.FromArgb(249, 249, 248);
            this.pRightContent.Size = new System.Drawing.Size(7, 135);
            // 
            // pTitle
            // 
            this.pTitle.BackColor = System.Drawing.Color.FromArgb(249, 249, 248);
            // 
            // btnCencel
            // 
            this.btnCencel.Location = new System.Drawing.Point(245, 10);
            this.btnCencel.Click += new System.EventHandler(this.lblCanel_Click);
            // 
            // btnConfirm
            // 
            this.btnConfirm.Location = new System.Drawing.Point(121, 10);
            this.btnConfirm.Text = "添 加";
            this.btnConfirm.Click += new System.EventHandler(this.lblAdd_Click);
            // 
            // pContent
            // 
            this.pContent.Controls.Add(this.cbData);
            this.pContent.Controls.Add(this.cbDesign);
            this.pContent.Controls.Add(this.lbEimsUserId);
            this.pContent.Location = new System.Drawing.Point(6, 29);
            this.pContent.Size = new System.Drawing.Size(430, 95);
            // 
            // cbData
            // 
            this.cbData.AutoSize = true;
            this.cbData.ForeColor = System.Drawing.Color.FromArgb(0, 53, 100);
            this.cbData.Location = new System.Drawing.Point(212, 59);
            this.cbData.Name = "cbData";
            this.cbData.Size = new System.Drawing.Size(132, 16);
            this.cbData.TabIndex = 55;
            this.cbData.Text = "是否运允许管理数据";
            this.cbData.UseVisualStyleBackColor = true;
            // 
            // cbDesign
            // 
            this.cbDesign.AutoSize = true;
            this.cbDesign.ForeColor = System.Drawing.Color.FromArgb(0, 53, 100);
            this.cbDesign.Location = new System.Drawing.Point(103, 59);
            this.cbDesign.Name = "cbDesign";
            this.cbDesign.Size = new System.Drawing.Size(96, 16);
            this.cbDesign.TabIndex = 54;
            this.cbDesign.Text = "是否运行设计";
            this.cbDesign.UseVisualStyleBackColor = true;
            // 
            // lbEimsUserId
            // 
            this.lbEimsUserId.AutoSize = true;
            this.lbEimsUserId.ForeColor = System.Drawing.Color.FromArgb(0, 53, 100);
            this.lbEimsUserId.Location = new System.Drawing.Point(44, 21);
            this.lbEimsUserId.Name = "lbEimsUserId";
            this.lbEimsUserId.Size = new System.Drawing.Size(71, 12);
            this.lbEimsUserId.TabIndex = 53;
            this.lbEimsUserId.Text = "犀牛云账号:";
            // 
            // FrmPopupSiteUserAdd
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(445, 175);
            this.Name = "FrmPopupSiteUserAdd";
            this.Text = "SiteUserAdd";
            this.pContentButtom.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pbClose)).EndInit();
            this.pTitle.ResumeLayout(false);
            this.pTitle.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbLog)).EndInit();
            this.pContent.ResumeLayout(false);
            this.pContent.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
