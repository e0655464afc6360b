/*
 * A small popup where the user types a numeric account ID and asks for a password reset. The
 * WeldeTix button, wired in the constructor, and the lblFind label, wired in InitializeComponent,
 * run the same steps: parse tbID, call PublicValue.messageLogics.reset_password, then show the
 * outcome in lblTip. The frame panels and the hidden confirm and cancel buttons come from
 * FrmPopupWindowBase.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace SolteVex
{
    public class FindBackPass : FrmPopupWindowBase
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

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FindBackPass));
            this.label1 = new System.Windows.Forms.Label();
            this.tbID = new System.Windows.Forms.TextBox();
            this.lblTip = new System.Windows.Forms.Label();
            this.pEdit = new System.Windows.Forms.Panel();
            this.lblFind = new System.Windows.Forms.Label();
            this.weldeTix1 = new SolteVex.UControl.Detail.WeldeTix();
            this.pContentButtom.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbClose)).BeginInit();
            this.pTitle.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbLog)).BeginInit();
            this.pContent.SuspendLayout();
            this.pEdit.SuspendLayout();
            this.SuspendLayout();
            // 
            // pContentTop
            // 
            this.pContentTop.Size = new System.Drawing.Size(332, 31);
            // 
            // pContentButtom
            // 
            this.pContentButtom.Location = new System.Drawing.Point(7, 133);
            this.pContentButtom.Size = new System.Drawing.Size(326, 21);
            // 
            // pClient_left_center
            // 
            this.pClient_left_center.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(249)))), ((int)(((byte)(248)))));
            this.pClient_left_center.Size = new System.Drawing.Size(7, 128);
            // 
            // pBottom
            // 
            this.pBottom.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(249)))), ((int)(((byte)(248)))));
            this.pBottom.Location = new System.Drawing.Point(3, 150);
            this.pBottom.Size = new System.Drawing.Size(326, 9);
            // 
            // pLeftBottom
            // 
            this.pLeftBottom.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(249)))), ((int)(((byte)(248)))));
            this.pLeftBottom.Location = new System.Drawing.Point(0, 150);
            // 
            // pRightBottom
            // 
            this.pRightBottom.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(249)))), ((int)(((byte)(248)))));
            this.pRightBottom.Location = new System.Drawing.Point(326, 150);
            // 
            // pRightContent
            // 
            this.pRightContent.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(249)))), ((int)(((byte)(248)))));
            this.pRightContent.Location = new System.Drawing.Point(326, 34);
            this.pRightContent.Size = new System.Drawing.Size(7, 120);
            // 
            // pbClose
            // 
            this.pbClose.Location = new System.Drawing.Point(324, 0);
            // 
            // pTitle
            // 
            this.pTitle.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(249)))), ((int)(((byte)(248)))));
            this.pTitle.Size = new System.Drawing.Size(333, 47);
            // 
            // btnCencel
            // 
            this.btnCencel.Visible = false;
            // 
            // btnConfirm
            // 
            this.btnConfirm.Location = new System.Drawing.Point(229, 10);
            this.btnConfirm.Visible = false;
            // 
            // pContent
            // 
            this.pContent.Controls.Add(this.weldeTix1);
            this.pContent.Controls.Add(this.pEdit);
            this.pContent.Controls.Add(this.label1);
            this.pContent.Controls.Add(this.tbID);
            this.pContent.Controls.Add(this.lblTip);
            this.pContent.Size = new System.Drawing.Size(327, 73);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.BackColor = System.Drawing.Color.White;
            this.label1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(50)))), ((int)(((byte)(50)))), ((int)(((byte)(50)))));
            this.label1.Location = new System.Drawing.Point(11, 13);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(101, 12);
            this.label1.TabIndex = 0;
            this.label1.Text = "犀牛云账号\\手机:";
            // 
            // tbID
            // 
            this.tbID.Location = new System.Drawing.Point(117, 9);
            this.tbID.Name = "tbID";
            this.tbID.Size = new System.Drawing.Size(115, 21);
            this.tbID.TabIndex = 1;
            // 
            // lblTip
            // 
            this.lblTip.AutoSize = true;
            this.lblTip.ForeColor = System.Drawing.Color.Red;
            this.lblTip.Location = new System.Drawing.Point(82, 40);
            this.lblTip.Name = "lblTip";
            this.lblTip.Size = new System.Drawing.Size(11, 12);
            this.lblTip.TabIndex = 3;
            this.lblTip.Text = " ";
            // 
            // pEdit
            // 
            this.pEdit.BackgroundImage = global::SolteVex.Properties.Resources.lan_1;
            this.pEdit.Controls.Add(this.lblFind);
            this.pEdit.Location = new System.Drawing.Point(325, 35);
            this.pEdit.Name = "pEdit";
            this.pEdit.Size = new System.Drawing.Size(82, 22);
            this.pEdit.TabIndex = 38;
            // 
            // lblFind
            // 
            this.lblFind.AutoSize = true;
            this.lblFind.BackColor = System.Drawing.Color.Transparent;
            this.lblFind.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblFind.ForeColor = System.Drawing.Color.White;
            this.lblFind.Location = new System.Drawing.Point(26, 5);
            this.lblFind.Name = "lblFind";
            this.lblFind.Size = new System.Drawing.Size(35, 12);
            this.lblFind.TabIndex = 0;
            this.lblFind.Text = "找 回";
            this.lblFind.Click += new System.EventHandler(this.lblFind_Click);
            // 
            // weldeTix1
            // 
            this.weldeTix1.BackColor = System.Drawing.Color.Transparent;
            this.weldeTix1.BgCenter = ((System.Drawing.Image)(resources.GetObject("weldeTix1.BgCenter")));
            this.weldeTix1.BgCenterHover = ((System.Drawing.Image)(resources.GetObject("weldeTix1.BgCenterHover")));
            this.weldeTix1.BgLeft = ((System.Drawing.Image)(resources.GetObject("weldeTix1.BgLeft")));
            this.weldeTix1.BgLeftHover = ((System.Drawing.Image)(resources.GetObject("weldeTix1.BgLeftHover")));
            this.weldeTix1.BgRight = ((System.Drawing.Image)(resources.GetObject("weldeTix1.BgRight")));
            this.weldeTix1.BgRightHover = ((System.Drawing.Image)(resources.GetObject("weldeTix1.BgRightHover")));
            this.weldeTix1.FontHoverColor = System.Drawing.Color.White;
            this.weldeTix1.FontLeaveColor = System.Drawing.Color.White;
            this.weldeTix1.Location = new System.Drawing.Point(252, 6);
            this.weldeTix1.Name = "weldeTix1";
            this.weldeTix1.SetButtonType = SolteVex.UControl.Detail.WeldeTix.ButtonType.是;
            this.weldeTix1.setFontAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.weldeTix1.setFontColor = System.Drawing.Color.Black;
            this.weldeTix1.Size = new System.Drawing.Size(50, 24);
            this.weldeTix1.TabIndex = 39;
            this.weldeTix1.Text = "找 回";
            // 
            // FindBackPass
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(12)))), ((int)(((byte)(86)))), ((int)(((byte)(133)))));
            this.ClientSize = new System.Drawing.Size(333, 159);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FindBackPass";
            this.Text = "找回密码";
            this.pContentButtom.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pbClose)).EndInit();
            this.pTitle.ResumeLayout(false);
            this.pTitle.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbLog)).EndInit();
            this.pContent.ResumeLayout(false);
            this.pContent.PerformLayout();
            this.pEdit.ResumeLayout(false);
            this.pEdit.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
        private Label label1;
        private TextBox tbID;
        private Label lblTip;
        private Panel pEdit;
        private Label lblFind;
        private SolteVex.UControl.Detail.WeldeTix weldeTix1;

        public FindBackPass()
        {
            InitializeComponent();
            // HandleClick is wired here rather than in the designer code, so regenerating
            // InitializeComponent leaves it in place.
            this.weldeTix1.HandleClick += new EventHandler<EventArgs>(weldeTix1_HandleClick);
        }

        private void weldeTix1_HandleClick(object sender, EventArgs e)
        {
            // Empty or non-numeric text falls back to -1 and gets the error tip; a typed value of
            // -1 is rejected the same way.
            long id = Shove._Convert.StrToLong(tbID.Text.Trim(), -1);
            if (id == -1)
            {
                lblTip.Text = "请输入正确ID号！";
                return;
            }
            string sResult = "";
            // Only a negative return is a failure, and then sResult holds the text shown; zero or
            // above shows the mail-sent notice.
            int nret = PublicValue.messageLogics.reset_password(id, ref sResult);
            if (nret < 0)
            {
                lblTip.Text = sResult;
                return;
            }
            lblTip.Text = "邮件已发送到您的邮箱，请查收!";
        }

        /// <summary>
        /// Mirrors weldeTix1_HandleClick step for step, so a change to one must be copied to the
        /// other.
        /// </summary>
        private void lblFind_Click(object sender, EventArgs e)
        {
            long id = Shove._Convert.StrToLong(tbID.Text.Trim(), -1);
            if (id == -1)
            {
                lblTip.Text = "请输入正确ID号！";
                return;
            }
            string sResult = "";
            int nret = PublicValue.messageLogics.reset_password(id, ref sResult);
            if (nret < 0)
            {
                lblTip.Text = sResult;
                return;
            }
            lblTip.Text = "邮件已发送到您的邮箱，请查收!";
        }
    }
}
