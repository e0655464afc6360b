/*
 * A message box popup built on FrmPopupWindowBase. Each constructor runs InitializeComponent, then
 * DisplayButton, which picks which of three WeldeTix buttons show and stamps each with a Tag code.
 * It then sets the message text and caption, and one overload also sets the icon. All three
 * buttons share button1_HandleClick, which turns the clicked button's Tag into a DialogResult and
 * closes the form. OnLoad sizes the window from the message length before the box is shown
 * top-most, and every resize reapplies the window region.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace SolteVex
{
    /// <summary>
    /// 类的名称：ShoveMessageBox
    /// 类的功能：信息提示框
    /// </summary>
    public class ShoveMessageBox : FrmPopupWindowBase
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ShoveMessageBox));
            this.messagetext = new TelviRen.ShoveSpacingLabel(this.components);
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.button1 = new SolteVex.UControl.Detail.WeldeTix();
            this.button2 = new SolteVex.UControl.Detail.WeldeTix();
            this.button3 = new SolteVex.UControl.Detail.WeldeTix();
            this.pContentButtom.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbClose)).BeginInit();
            this.pTitle.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbLog)).BeginInit();
            this.pContent.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // labTitle
            // 
            this.labTitle.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.labTitle.Location = new System.Drawing.Point(9, 10);
            this.labTitle.Size = new System.Drawing.Size(44, 17);
            // 
            // pContentTop
            // 
            this.pContentTop.Size = new System.Drawing.Size(392, 31);
            // 
            // pContentButtom
            // 
            this.pContentButtom.Controls.Add(this.button3);
            this.pContentButtom.Controls.Add(this.button2);
            this.pContentButtom.Controls.Add(this.button1);
            this.pContentButtom.Location = new System.Drawing.Point(0, 172);
            this.pContentButtom.Size = new System.Drawing.Size(405, 64);
            this.pContentButtom.Controls.SetChildIndex(this.btnConfirm, 0);
            this.pContentButtom.Controls.SetChildIndex(this.btnCencel, 0);
            this.pContentButtom.Controls.SetChildIndex(this.button1, 0);
            this.pContentButtom.Controls.SetChildIndex(this.button2, 0);
            this.pContentButtom.Controls.SetChildIndex(this.button3, 0);
            // 
            // pClient_left_center
            // 
            this.pClient_left_center.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(249)))), ((int)(((byte)(248)))));
            this.pClient_left_center.Size = new System.Drawing.Size(10, 135);
            // 
            // pBottom
            // 
            this.pBottom.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(249)))), ((int)(((byte)(248)))));
            this.pBottom.Location = new System.Drawing.Point(7, 223);
            this.pBottom.Size = new System.Drawing.Size(392, 12);
            // 
            // pLeftBottom
            // 
            this.pLeftBottom.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(249)))), ((int)(((byte)(248)))));
            this.pLeftBottom.Location = new System.Drawing.Point(0, 172);
            // 
            // pRightBottom
            // 
            this.pRightBottom.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(249)))), ((int)(((byte)(248)))));
            this.pRightBottom.Location = new System.Drawing.Point(398, 174);
            // 
            // pRightContent
            // 
            this.pRightContent.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(249)))), ((int)(((byte)(248)))));
            this.pRightContent.Location = new System.Drawing.Point(398, 31);
            this.pRightContent.Size = new System.Drawing.Size(10, 154);
            // 
            // pbClose
            // 
            this.pbClose.Location = new System.Drawing.Point(374, 3);
            // 
            // pTitle
            // 
            this.pTitle.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(249)))), ((int)(((byte)(248)))));
            this.pTitle.BackgroundImage = global::SolteVex.Properties.Resources.btn_center;
            this.pTitle.Size = new System.Drawing.Size(405, 35);
            // 
            // btnCencel
            // 
            this.btnCencel.Location = new System.Drawing.Point(6, 15);
            this.btnCencel.Size = new System.Drawing.Size(15, 24);
            this.btnCencel.Visible = false;
            // 
            // btnConfirm
            // 
            this.btnConfirm.Location = new System.Drawing.Point(29, 15);
            this.btnConfirm.Size = new System.Drawing.Size(14, 24);
            this.btnConfirm.Visible = false;
            // 
            // pContent
            // 
            this.pContent.Controls.Add(this.pictureBox1);
            this.pContent.Controls.Add(this.messagetext);
            this.pContent.Location = new System.Drawing.Point(0, 34);
            this.pContent.Size = new System.Drawing.Size(405, 161);
            // 
            // messagetext
            // 
            this.messagetext.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.messagetext.LineDistance = 5;
            this.messagetext.Location = new System.Drawing.Point(111, 61);
            this.messagetext.Name = "messagetext";
            this.messagetext.Size = new System.Drawing.Size(220, 45);
            this.messagetext.TabIndex = 0;
            this.messagetext.Text = "shoveSpacingLabel1";
            this.messagetext.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // pictureBox1
            // 
            this.pictureBox1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.pictureBox1.Location = new System.Drawing.Point(73, 58);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(32, 32);
            this.pictureBox1.TabIndex = 1;
            this.pictureBox1.TabStop = false;
            // 
            // button1
            // 
            this.button1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.button1.BackColor = System.Drawing.Color.Transparent;
            this.button1.BgCenter = ((System.Drawing.Image)(resources.GetObject("button1.BgCenter")));
            this.button1.BgCenterHover = ((System.Drawing.Image)(resources.GetObject("button1.BgCenterHover")));
            this.button1.BgLeft = ((System.Drawing.Image)(resources.GetObject("button1.BgLeft")));
            this.button1.BgLeftHover = ((System.Drawing.Image)(resources.GetObject("button1.BgLeftHover")));
            this.button1.BgRight = ((System.Drawing.Image)(resources.GetObject("button1.BgRight")));
            this.button1.BgRightHover = ((System.Drawing.Image)(resources.GetObject("button1.BgRightHover")));
            this.button1.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.button1.FontHoverColor = System.Drawing.Color.White;
            this.button1.FontLeaveColor = System.Drawing.Color.White;
            this.button1.Location = new System.Drawing.Point(148, 29);
            this.button1.Name = "button1";
            this.button1.SetButtonType = SolteVex.UControl.Detail.WeldeTix.ButtonType.登录;
            this.button1.setFontAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.button1.setFontColor = System.Drawing.Color.Black;
            this.button1.Size = new System.Drawing.Size(68, 24);
            this.button1.TabIndex = 21;
            this.button1.Tag = "1";
            this.button1.Text = "是";
            this.button1.HandleClick += new System.EventHandler<System.EventArgs>(this.button1_HandleClick);
            // 
            // button2
            // 
            this.button2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.button2.BackColor = System.Drawing.Color.Transparent;
            this.button2.BgCenter = ((System.Drawing.Image)(resources.GetObject("button2.BgCenter")));
            this.button2.BgCenterHover = ((System.Drawing.Image)(resources.GetObject("button2.BgCenterHover")));
            this.button2.BgLeft = ((System.Drawing.Image)(resources.GetObject("button2.BgLeft")));
            this.button2.BgLeftHover = ((System.Drawing.Image)(resources.GetObject("button2.BgLeftHover")));
            this.button2.BgRight = ((System.Drawing.Image)(resources.GetObject("button2.BgRight")));
            this.button2.BgRightHover = ((System.Drawing.Image)(resources.GetObject("button2.BgRightHover")));
            this.button2.Font = new System.Drawing.Font("微软雅黑", 9F);
            this.button2.FontHoverColor = System.Drawing.Color.White;
            this.button2.FontLeaveColor = System.Drawing.Color.White;
            this.button2.Location = new System.Drawing.Point(225, 29);
            this.button2.Name = "button2";
            this.button2.SetButtonType = SolteVex.UControl.Detail.WeldeTix.ButtonType.登录;
            this.button2.setFontAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.button2.setFontColor = System.Drawing.Color.Black;
            this.button2.Size = new System.Drawing.Size(68, 24);
            this.button2.TabIndex = 21;
            this.button2.Text = "否";
            this.button2.HandleClick += new System.EventHandler<System.EventArgs>(this.button1_HandleClick);
            // 
            // button3
            // 
            this.button3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.button3.BackColor = System.Drawing.Color.Transparent;
            this.button3.BgCenter = ((System.Drawing.Image)(resources.GetObject("button3.BgCenter")));
            this.button3.BgCenterHover = ((System.Drawing.Image)(resources.GetObject("button3.BgCenterHover")));
            this.button3.BgLeft = ((System.Drawing.Image)(resources.GetObject("button3.BgLeft")));
            this.button3.BgLeftHover = ((System.Drawing.Image)(resources.GetObject("button3.BgLeftHover")));
            this.button3.BgRight = ((System.Drawing.Image)(resources.GetObject("button3.BgRight")));
            this.button3.BgRightHover = ((System.Drawing.Image)(resources.GetObject("button3.BgRightHover")));
            this.button3.Font = new System.Drawing.Font("微软雅黑", 9F);
            this.button3.FontHoverColor = System.Drawing.Color.Black;
            this.button3.FontLeaveColor = System.Drawing.Color.Black;
            this.button3.Location = new System.Drawing.Point(303, 29);
            this.button3.Name = "button3";
            this.button3.SetButtonType = SolteVex.UControl.Detail.WeldeTix.ButtonType.否;
            this.button3.setFontAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.button3.setFontColor = System.Drawing.Color.Black;
            this.button3.Size = new System.Drawing.Size(68, 24);
            this.button3.TabIndex = 21;
            this.button3.Text = "取消";
            this.button3.HandleClick += new System.EventHandler<System.EventArgs>(this.button1_HandleClick);
            // 
            // ShoveMessageBox
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.ClientSize = new System.Drawing.Size(405, 236);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "ShoveMessageBox";
            this.Text = "ShoveMessageBox";
            this.Resize += new System.EventHandler(this.ShoveMessageBox_Resize);
            this.pContentButtom.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pbClose)).EndInit();
            this.pTitle.ResumeLayout(false);
            this.pTitle.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbLog)).EndInit();
            this.pContent.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private TelviRen.ShoveSpacingLabel messagetext;
        private System.Windows.Forms.PictureBox pictureBox1;
        /// <summary>
        /// The buttons sit left to right at x 148, 225 and 303 inside the bottom panel.
        /// DisplayButton hides them starting from the left, so the visible ones stay grouped at the
        /// right.
        /// </summary>
        private SolteVex.UControl.Detail.WeldeTix button1;
        private SolteVex.UControl.Detail.WeldeTix button2;
        private SolteVex.UControl.Detail.WeldeTix button3;

        /// <summary>
        /// 功能：重写OnLoad方法
        /// </summary>
        /// <param name="e">事件参数</param>
        protected override void OnLoad(EventArgs e)
        {
            //当文本框中的文字过少，重新设置窗体的宽度
            if (messagetext.Text.Length * (int)this.Font.Size < messagetext.Width)
            {
                // Estimated text width is character count times the form font's whole point size,
                // plus 200 for margins and icon. For example, 10 characters at 9pt give 90, which
                // is under the 220-wide label, so the form becomes 290 by 200.
                this.Width = short.Parse(((messagetext.Text.Length) * (int)(this.Font.Size)).ToString()) + 200;
                this.Height = 200;
                pictureBox1.Location = new System.Drawing.Point(56, pContent.Height / 2 - (int)10);
                messagetext.Location = new System.Drawing.Point(100, pContent.Height / 2 - 0);
            }
            // Long messages move the icon and text to the left and widen the label by one pixel
            // per character. For example, 60 characters add 60 pixels.
            if (messagetext.Text.Length > 50)
            {
                pictureBox1.Location = new System.Drawing.Point(35, pContent.Height / 2 - (int)10);
                messagetext.Location = new System.Drawing.Point(80, 40);
                messagetext.Width = messagetext.Width + messagetext.Text.Length;
            }
            // Activating and setting TopMost before base.OnLoad brings the box in front of other
            // windows as it first appears.
            Activate();
            this.TopMost = true;
            base.OnLoad(e);
        }

        /// <summary>
        /// 构造方法
        /// 快速信息提示框
        /// </summary>
        public ShoveMessageBox()
        {
            InitializeComponent();
            // The default is the OK layout, where only button3 shows, labelled 确定 with Tag "0".
            DisplayButton(MessageBoxButtons.OK);
        }
        /// <summary>
        /// 构造方法
        /// 快速信息提示框
        /// </summary>
        public ShoveMessageBox(string test)
        {
            InitializeComponent();
            DisplayButton(MessageBoxButtons.OK);
            this.messagetext.Text = test;
        }

        /// <summary>
        /// 构造方法
        /// 快速信息提示框
        /// </summary>
        public ShoveMessageBox(string test, string caption)
        {
            InitializeComponent();
            DisplayButton(MessageBoxButtons.OK);
            this.messagetext.Text = test;
            this.labTitle.Text = caption;
            this.Refresh();
        }

        /// <summary>
        /// 构造方法
        /// 快速信息提示框
        /// </summary>
        public ShoveMessageBox(string test, string caption, MessageBoxButtons button)
        {
            InitializeComponent();
            DisplayButton(button);
            this.messagetext.Text = test;
            this.labTitle.Text = caption;
        }

        /// <summary>
        /// 构造方法
        /// 快速信息提示框
        /// </summary>
        public ShoveMessageBox(string test, string caption, MessageBoxButtons button, MessageBoxIcon icon)
        {
            InitializeComponent();
            DisplayButton(button);
            this.messagetext.Text = test;
            this.labTitle.Text = caption;
        }
        /// <summary>
        /// 构造方法
        /// 快速信息提示框
        /// </summary>
        public ShoveMessageBox(string test, string caption, MessageBoxButtons button, ShoveMessageBoxIcon icon)
        {
            InitializeComponent();
            DisplayButton(button);
            this.messagetext.Text = test;
            this.labTitle.Text = caption;
            // Runs after the text and caption are set. An icon value other than Error, Information
            // or success leaves pictureBox1 without an image.
            SetMessageBoxIoc(icon);
        }

        /// <summary>
        /// 功能：设置图片
        /// </summary>
        /// <param name="ico">图片类型</param>
        private void SetMessageBoxIoc(ShoveMessageBoxIcon ico)
        {
            switch (ico)
            {
                case ShoveMessageBoxIcon.Error:
                    pictureBox1.Image = SolteVex.Properties.Resources.error;
                    break;
                case ShoveMessageBoxIcon.Information:
                    pictureBox1.Image = SolteVex.Properties.Resources.information;
                    break;
                case ShoveMessageBoxIcon.success:
                    pictureBox1.Image = SolteVex.Properties.Resources.success;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// 功能：按钮事件
        /// </summary>
        private void button1_HandleClick(object sender, System.EventArgs e)
        {
            // Tags are set either as strings ("0") or as ints (0). ToString followed by StrToInt
            // handles both forms. Anything unparsable becomes -1 and leaves DialogResult
            // unchanged.
            SolteVex.UControl.Detail.WeldeTix currButton = sender as SolteVex.UControl.Detail.WeldeTix;
            // With a null Tag, no DialogResult is set and the form just closes.
            if (currButton.Tag != null)
            {
                switch (Shove._Convert.StrToInt(currButton.Tag.ToString(), -1))
                {
                    case 0:
                        this.DialogResult = System.Windows.Forms.DialogResult.OK;
                        break;
                    case 1:
                        this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
                        break;
                    case 2:
                        this.DialogResult = System.Windows.Forms.DialogResult.Yes;
                        break;
                    case 3:
                        this.DialogResult = System.Windows.Forms.DialogResult.No;
                        break;
                    default: break;
                }
            }
            // Close runs in every case, so any visible button dismisses the box, even one whose
            // Tag maps to no result.
            this.Close();
        }

        /// <summary>
        /// 功能：取消按钮
        /// </summary>
        private void button2_HandleClick(object sender, System.EventArgs e)
        {
        }
        /// <summary>
        /// 功能：取消按钮
        /// </summary>
        private void button3_HandleClick(object sender, System.EventArgs e)
        {
        }
        /// <summary>
        /// 功能：显示按钮
        /// </summary>
        private void DisplayButton(MessageBoxButtons button)
        {
            // Tag codes are 0 = OK, 1 = Cancel, 2 = Yes and 3 = No, and they must match the switch
            // in button1_HandleClick. Any other MessageBoxButtons value falls to default and keeps
            // the designer state: all three buttons show as 是, 否 and 取消, but only button1 has a
            // Tag ("1", i.e. Cancel). For example, in YesNo, clicking button3 (Tag 3) returns No.
            switch (button)
            {
                case MessageBoxButtons.OK:
                    button1.Visible = false;
                    button2.Visible = false;
                    button3.Visible = true;
                    button3.Text = "确定";
                    button3.Tag = "0";
                    break;
                case MessageBoxButtons.OKCancel:
                    button1.Visible = false;
                    button2.Visible = true;
                    button3.Visible = true;
                    button2.Text = "确定";
                    button2.Tag = 0;
                    button3.Text = "取消";
                    button3.Tag = 1;
                    break;
                case MessageBoxButtons.YesNo:
                    button1.Visible = false;
                    button2.Visible = true;
                    button3.Visible = true;
                    button2.Text = "是";
                    button2.Tag = 2;
                    button3.Text = "否";
                    button3.Tag = 3;
                    break;
                case MessageBoxButtons.YesNoCancel:
                    button1.Visible = true;
                    button2.Visible = true;
                    button3.Visible = true;
                    button1.Text = "是";
                    button1.Tag = 2;
                    button2.Text = "否";
                    button2.Tag = 3;
                    button3.Text = "取消";
                    button3.Tag = 1;
                    break;
                default:
                    break;
            }
        }

        private void ShoveMessageBox_Resize(object sender, EventArgs e)
        {
            // Fires on every size change, including the width and height set in OnLoad, so the
            // region always follows the current form size.
            PublicFunction.SetWindowRegion(this);
        }

    }
}
