/*
 * Shows which users own and use a site. The owner comes from the local t_sites table, looked up by
 * UnifyId. The users come from a message-server call whose XML reply is turned into a table, with
 * its id column joined into one comma-separated label. If the call fails or the reply can't be
 * read, the form sets DialogResult to Cancel and stops filling labels.
 */
using SolteVex.MessageClient;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Data;
using Shove;

namespace SolteVex
{
    public class FrmPopupPermissionlist : FrmPopupWindowBase
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label labCompanyName;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label lbUserList;
        private System.Windows.Forms.Label lbOwnerId;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Label label5;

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
            this.labCompanyName = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.lbOwnerId = new System.Windows.Forms.Label();
            this.lbUserList = new System.Windows.Forms.Label();
            this.panel2 = new System.Windows.Forms.Panel();
            this.label5 = new System.Windows.Forms.Label();
            this.pContentTop.SuspendLayout();
            this.pContentButtom.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbClose)).BeginInit();
            this.pTitle.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbLog)).BeginInit();
            this.pContent.SuspendLayout();
            this.SuspendLayout();
            // 
            // labTitle
            // 
            this.labTitle.Size = new System.Drawing.Size(119, 12);
            this.labTitle.Text = "犀牛云 网站权限列表";
            // 
            // pContentTop
            // 
            this.pContentTop.Controls.Add(this.labCompanyName);
            // 
            // pContentButtom
            // 
            this.pContentButtom.Location = new System.Drawing.Point(7, 230);
            this.pContentButtom.Size = new System.Drawing.Size(430, 10);
            // 
            // pClient_left_center
            // 
            this.pClient_left_center.BackColor = System.Drawing.Color.FromArgb(249, 249, 248);
            // 
            // pBottom
            // 
            this.pBottom.BackColor = System.Drawing.Color.FromArgb(249, 249, 248);
            // 
            // pLeftBottom
            // 
            this.pLeftBottom.BackColor = System.Drawing.Color.FromArgb(249, 249, 248);
            // 
            // pRightBottom
            // 
            this.pRightBottom.BackColor = System.Drawing.Color.FromArgb(249, 249, 248);
            // 
            // pRightContent
            // 
            this.pRightContent.BackColor = System.Drawing.Color.FromArgb(249, 249, 248);
            // 
            // pTitle
            // 
            this.pTitle.BackColor = System.Drawing.Color.FromArgb(249, 249, 248);
            // 
            // btnCencel
            // 
            this.btnCencel.Size = new System.Drawing.Size(66, 0);
            this.btnCencel.Visible = false;
            // 
            // btnConfirm
            // 
            this.btnConfirm.Size = new System.Drawing.Size(67, 0);
            this.btnConfirm.Visible = false;
            // 
            // pContent
            // 
            this.pContent.Controls.Add(this.panel2);
            this.pContent.Controls.Add(this.lbUserList);
            this.pContent.Controls.Add(this.lbOwnerId);
            this.pContent.Controls.Add(this.label5);
            this.pContent.Controls.Add(this.label2);
            this.pContent.Controls.Add(this.label1);
            this.pContent.Size = new System.Drawing.Size(430, 173);
            // 
            // labCompanyName
            // 
            this.labCompanyName.AutoSize = true;
            this.labCompanyName.BackColor = System.Drawing.Color.Transparent;
            this.labCompanyName.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.labCompanyName.ForeColor = System.Drawing.Color.FromArgb(7, 57, 96);
            this.labCompanyName.Location = new System.Drawing.Point(16, 11);
            this.labCompanyName.Name = "labCompanyName";
            this.labCompanyName.Size = new System.Drawing.Size(291, 12);
            this.labCompanyName.TabIndex = 0;
            this.labCompanyName.Text = "示例商贸公司网站权限列表";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.ForeColor = System.Drawing.Color.FromArgb(0, 47, 86);
            this.label1.Location = new System.Drawing.Point(38, 7);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(101, 12);
            this.label1.TabIndex = 0;
            this.label1.Text = "网站拥有者名单：";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label2.ForeColor = System.Drawing.Color.FromArgb(0, 47, 86);
            this.label2.Location = new System.Drawing.Point(38, 25);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(101, 12);
            this.label2.TabIndex = 0;
            this.label2.Text = "网站使用者名单：";
            // 
            // lbOwnerId
            // 
            this.lbOwnerId.AutoSize = true;
            this.lbOwnerId.ForeColor = System.Drawing.Color.FromArgb(0, 47, 86);
            this.lbOwnerId.Location = new System.Drawing.Point(145, 7);
            this.lbOwnerId.Name = "lbOwnerId";
            this.lbOwnerId.Size = new System.Drawing.Size(41, 12);
            this.lbOwnerId.TabIndex = 1;
            this.lbOwnerId.Text = "label3";
            // 
            // lbUserList
            // 
            this.lbUserList.AutoSize = true;
            this.lbUserList.ForeColor = System.Drawing.Color.FromArgb(0, 47, 86);
            this.lbUserList.Location = new System.Drawing.Point(146, 25);
            this.lbUserList.Name = "lbUserList";
            this.lbUserList.Size = new System.Drawing.Size(41, 12);
            this.lbUserList.TabIndex = 2;
            this.lbUserList.Text = "label4";
            // 
            // panel2
            // 
            this.panel2.BackColor = System.Drawing.Color.White;
            this.panel2.BackgroundImage = global::SolteVex.Properties.Resources.同步数据_分隔线行背景;
            this.panel2.Location = new System.Drawing.Point(15, 47);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(400, 2);
            this.panel2.TabIndex = 3;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label5.ForeColor = System.Drawing.Color.FromArgb(0, 47, 86);
            this.label5.Location = new System.Drawing.Point(17, 57);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(65, 12);
            this.label5.TabIndex = 0;
            this.label5.Text = "权限日志：";
            // 
            // FrmPopupPermissionlist
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(445, 250);
            this.Name = "FrmPopupPermissionlist";
            this.Text = "Propup_Permissionlist";
            this.pContentTop.ResumeLayout(false);
            this.pContentTop.PerformLayout();
            this.pContentButtom.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pbClose)).EndInit();
            this.pTitle.ResumeLayout(false);
            this.pTitle.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbLog)).EndInit();
            this.pContent.ResumeLayout(false);
            this.pContent.PerformLayout();
            this.ResumeLayout(false);
        }

        public FrmPopupPermissionlist(Sites site)
        {
            InitializeComponent();

            labCompanyName.Text = site.Company;

            // Single quotes in the id are doubled so the value stays inside the SQL string
            // literal.
            string sql = "SELECT OwnerId FROM t_sites WHERE UnifyId='"+ site.UnifyId.ToString().Replace("'", "''") +"'";
            DataTable dt = SQLiteHelper.GetDataTable(sql, PublicValue.currentLoginedUser.ID);
            // With no matching row the owner label keeps its designer text.
            if (dt.Rows.Count>0)
            {
                lbOwnerId.Text = dt.Rows[0][0].ToString();
            }

            string users = "";
            string exmsg = "";
            int result = PublicValue.messageLogics.get_all_users_by_site_using(PublicValue.currentLoginedUser.ID, site.UnifyId, ref users, ref exmsg);
            if (result < 0)
            {
                MessageBox.Show(exmsg);
                DialogResult = DialogResult.Cancel;
                return;
            }

            DataTable dtUsers = Shove._Convert.XMLToDataTable(users);
            if (dtUsers == null)
            {
                lbUserList.Text = "";
                DialogResult = DialogResult.Cancel;
                return;
            }
            else
            {
                lbUserList.Text = "";
                foreach (DataRow dr in dtUsers.Rows)
                {
                    // Builds the list without a leading comma: ids a then b give "a,b".
                    lbUserList.Text = (lbUserList.Text == "" ? dr["id"].ToString() : lbUserList.Text + "," + dr["id"].ToString());
                }
            }

        }

    }
}
