/*
 * Shows the result of a registration in a small popup built on FrmPopupWindowBase. The constructor
 * lays out the labels, fills them from the UserRegister it receives and today's date, and wires
 * the two inherited buttons. Each button sets the DialogResult and closes the form, so a caller
 * using ShowDialog can tell which one was pressed.
 */
namespace SolteVex
{
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    public class FrmRegisterSuccess : FrmPopupWindowBase
    {
        private IContainer components;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label lbCreateTime;
        private System.Windows.Forms.Label lbUserName;
        private System.Windows.Forms.Label lbEIMSID;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label3;

        public FrmRegisterSuccess(UserRegister rs)
        {
            this.InitializeComponent();
            // The field values from rs replace the placeholder texts set in InitializeComponent,
            // so this must run after it.
            this.lbEIMSID.Text = rs.eimsid.ToString();
            this.lbUserName.Text = rs.userName;
            // The date shown is the local date when the form is built, not a value taken from rs.
            this.lbCreateTime.Text = System.DateTime.Now.ToString("yyyy-MM-dd");
            this.btnConfirm.HandleClick += new System.EventHandler<System.EventArgs>(this.btnConfirm_HandleClick);
            this.btnCencel.HandleClick += new System.EventHandler<System.EventArgs>(this.btnCencel_HandleClick);
        }

        private void btnConfirm_HandleClick(object sender, System.EventArgs e)
        {
            // The OK result is what tells the caller the confirm button was pressed.
            DialogResult = System.Windows.Forms.DialogResult.OK;
            this.Close();
        }

        private void btnCencel_HandleClick(object sender, System.EventArgs e)
        {
            DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.Close();
        }
        
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// This mostly resizes and moves panels inherited from the base form and adds the new
        /// labels to them. The Suspend and Resume layout calls are paired so layout runs once, at
        /// the end.
        /// </summary>
        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.lbEIMSID = new System.Windows.Forms.Label();
            this.lbUserName = new System.Windows.Forms.Label();
            this.lbCreateTime = new System.Windows.Forms.Label();
            this.pContentTop.SuspendLayout();
            this.pContentButtom.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbClose)).BeginInit();
            this.pTitle.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbLog)).BeginInit();
            this.pContent.SuspendLayout();
            this.SuspendLayout();
            // 
            // pContentTop
            // 
            this.pContentTop.Controls.Add(this.label1);
            this.pContentTop.Size = new System.Drawing.Size(278, 50);
            // 
            // pContentButtom
            // 
            this.pContentButtom.Location = new System.Drawing.Point(7, 157);
            this.pContentButtom.Size = new System.Drawing.Size(272, 45);
            // 
            // pClient_left_center
            // 
            this.pClient_left_center.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(249)))), ((int)(((byte)(248)))));
            this.pClient_left_center.Size = new System.Drawing.Size(7, 176);
            // 
            // pBottom
            // 
            this.pBottom.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(249)))), ((int)(((byte)(248)))));
            this.pBottom.Location = new System.Drawing.Point(7, 202);
            this.pBottom.Size = new System.Drawing.Size(272, 9);
            // 
            // pLeftBottom
            // 
            this.pLeftBottom.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(249)))), ((int)(((byte)(248)))));
            this.pLeftBottom.Location = new System.Drawing.Point(0, 202);
            // 
            // pRightBottom
            // 
            this.pRightBottom.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(249)))), ((int)(((byte)(248)))));
            this.pRightBottom.Location = new System.Drawing.Point(278, 202);
            // 
            // pRightContent
            // 
            this.pRightContent.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(249)))), ((int)(((byte)(248)))));
            this.pRightContent.Location = new System.Drawing.Point(278, 31);
            this.pRightContent.Size = new System.Drawing.Size(7, 172);
            // 
            // pbClose
            // 
            this.pbClose.Location = new System.Drawing.Point(282, 0);
            // 
            // pTitle
            // 
            this.pTitle.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(249)))), ((int)(((byte)(248)))));
            this.pTitle.Size = new System.Drawing.Size(285, 47);
            // 
            // btnCencel
            // 
            this.btnCencel.Font = new System.Drawing.Font("微软雅黑", 9F);
            this.btnCencel.Location = new System.Drawing.Point(195, 10);
            this.btnCencel.Text = "返 回";
            // 
            // btnConfirm
            // 
            this.btnConfirm.Font = new System.Drawing.Font("微软雅黑", 9F);
            this.btnConfirm.Location = new System.Drawing.Point(99, 10);
            this.btnConfirm.Size = new System.Drawing.Size(76, 24);
            this.btnConfirm.Text = "登录EIMS";
            // 
            // pContent
            // 
            this.pContent.Controls.Add(this.lbCreateTime);
            this.pContent.Controls.Add(this.lbUserName);
            this.pContent.Controls.Add(this.lbEIMSID);
            this.pContent.Controls.Add(this.label4);
            this.pContent.Controls.Add(this.label3);
            this.pContent.Controls.Add(this.label2);
            this.pContent.Location = new System.Drawing.Point(6, 74);
            this.pContent.Size = new System.Drawing.Size(273, 84);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label1.ForeColor = System.Drawing.Color.Red;
            this.label1.Location = new System.Drawing.Point(82, 23);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(90, 22);
            this.label1.TabIndex = 0;
            this.label1.Text = "注册成功！";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("微软雅黑", 9F);
            this.label2.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(106)))), ((int)(((byte)(106)))), ((int)(((byte)(106)))));
            this.label2.Location = new System.Drawing.Point(48, 14);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(80, 17);
            this.label2.TabIndex = 0;
            this.label2.Text = "犀牛云账号：";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Font = new System.Drawing.Font("微软雅黑", 9F);
            this.label3.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(106)))), ((int)(((byte)(106)))), ((int)(((byte)(106)))));
            this.label3.Location = new System.Drawing.Point(54, 38);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(56, 17);
            this.label3.TabIndex = 1;
            this.label3.Text = "用户名：";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Font = new System.Drawing.Font("微软雅黑", 9F);
            this.label4.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(106)))), ((int)(((byte)(106)))), ((int)(((byte)(106)))));
            this.label4.Location = new System.Drawing.Point(42, 62);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(68, 17);
            this.label4.TabIndex = 2;
            this.label4.Text = "创建时间：";
            // 
            // lbEIMSID
            // 
            this.lbEIMSID.AutoSize = true;
            this.lbEIMSID.Font = new System.Drawing.Font("微软雅黑", 9F);
            this.lbEIMSID.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(10)))), ((int)(((byte)(106)))), ((int)(((byte)(0)))));
            this.lbEIMSID.Location = new System.Drawing.Point(125, 17);
            this.lbEIMSID.Name = "lbEIMSID";
            this.lbEIMSID.Size = new System.Drawing.Size(68, 17);
            this.lbEIMSID.TabIndex = 3;
            this.lbEIMSID.Text = "犀牛云账号";
            // 
            // lbUserName
            // 
            this.lbUserName.AutoSize = true;
            this.lbUserName.Font = new System.Drawing.Font("微软雅黑", 9F);
            this.lbUserName.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(10)))), ((int)(((byte)(106)))), ((int)(((byte)(0)))));
            this.lbUserName.Location = new System.Drawing.Point(114, 37);
            this.lbUserName.Name = "lbUserName";
            this.lbUserName.Size = new System.Drawing.Size(65, 17);
            this.lbUserName.TabIndex = 4;
            this.lbUserName.Text = "username";
            // 
            // lbCreateTime
            // 
            this.lbCreateTime.AutoSize = true;
            this.lbCreateTime.Font = new System.Drawing.Font("微软雅黑", 9F);
            this.lbCreateTime.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(10)))), ((int)(((byte)(106)))), ((int)(((byte)(0)))));
            this.lbCreateTime.Location = new System.Drawing.Point(116, 61);
            this.lbCreateTime.Name = "lbCreateTime";
            this.lbCreateTime.Size = new System.Drawing.Size(72, 17);
            this.lbCreateTime.TabIndex = 5;
            this.lbCreateTime.Text = "createTime";
            // 
            // FrmRegisterSuccess
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(285, 212);
            this.Name = "FrmRegisterSuccess";
            this.Text = "FrmRegisterSuccess";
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

        
    }
}
