/*
 * A custom message box built on FrmPopupWindowBase that shows a text, a caption, an optional icon
 * and up to three buttons. Each constructor runs InitializeComponent first and then DisplayButton,
 * which decides which buttons are visible and writes their labels and tags; the text and caption
 * are set afterwards. Every button click goes to one handler, which turns the clicked button's tag
 * into a DialogResult and closes the form. OnLoad resizes the window and moves the icon and text
 * according to the message length, then shows the box topmost.
 */
using TelviRen;
using SolteVex.UControl.Detail;
using System;
using System.Drawing;
using System.Windows.Forms;

/// <summary>
/// Chooses the image that SetMessageBoxIoc puts in the picture box; only the constructor taking
/// this type sets an icon.
/// </summary>
public enum ShoveMessageBoxIcon
{
    Information,
    Error,
    success
}

namespace SolteVex
{
    /// <summary>
    /// 消息框
    /// </summary>
    public class ShoveMessageBox : FrmPopupWindowBase
    {
        #region 成员控件
        private System.ComponentModel.IContainer components = null;
        private ShoveSpacingLabel messagetext;
        private PictureBox pictureBox1;
        private WeldeTix button1;
        private WeldeTix button2;
        private WeldeTix button3;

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
            //labTitle
            //
            this.labTitle.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.labTitle.Location = new System.Drawing.Point(9, 10);
            this.labTitle.Size = new System.Drawing.Size(44, 17);
            this.pContentTop.Size = new System.Drawing.Size(392, 31);
            #region pContentButtom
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
            #endregion
            #region pClient_left_center
            this.pClient_left_center.BackColor = System.Drawing.Color.FromArgb(249, 249, 248);
            this.pClient_left_center.Size = new System.Drawing.Size(10, 135);
            #endregion
            #region pBottom
            this.pBottom.BackColor = System.Drawing.Color.FromArgb(249, 249, 248);
            this.pBottom.Location = new System.Drawing.Point(7, 223);
            this.pBottom.Size = new System.Drawing.Size(392, 12);
            #endregion
            #region pLeftBottom
            this.pLeftBottom.BackColor = System.Drawing.Color.FromArgb(249, 249, 248);
            this.pLeftBottom.Location = new System.Drawing.Point(0, 172);
            #endregion
            #region pRightBottom
            this.pRightBottom.BackColor = System.Drawing.Color.FromArgb(249, 249, 248);
            this.pRightBottom.Location = new System.Drawing.Point(398, 174);
            #endregion
            #region pRightContent
            this.pRightContent.BackColor = System.Drawing.Color.FromArgb(249, 249, 248);
            this.pRightContent.Location = new System.Drawing.Point(398, 31);
            this.pRightContent.Size = new System.Drawing.Size(10, 154);
            #endregion
            this.pbClose.Location = new System.Drawing.Point(374, 3);
            #region pTitle
            this.pTitle.BackColor = System.Drawing.Color.FromArgb(249, 249, 248);
            this.pTitle.BackgroundImage = SolteVex.Properties.Resources.btn_center;
            this.pTitle.Size = new System.Drawing.Size(405, 35);
            #endregion
            this.btnCencel.Location = new System.Drawing.Point(6, 15);
            this.btnCencel.Size = new System.Drawing.Size(15, 24);
            this.btnCencel.Visible = false;
            this.btnConfirm.Location = new System.Drawing.Point(29, 15);
            this.btnConfirm.Size = new System.Drawing.Size(14, 24);
            this.btnConfirm.Visible = false;
            #region pContent
            this.pContent.Controls.Add(this.pictureBox1);
            this.pContent.Controls.Add(this.messagetext);
            this.pContent.Location = new System.Drawing.Point(0, 34);
            this.pContent.Size = new System.Drawing.Size(405, 161);
            #endregion
            //
            // messageText
            // 
            this.messagetext.Font = new Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.messagetext.LineDistance = 5;
            this.messagetext.Location = new System.Drawing.Point(111, 61);
            this.messagetext.Name = "messagetext";
            this.messagetext.Size = new System.Drawing.Size(220, 45);
            this.messagetext.TabIndex = 0;
            this.messagetext.Text = "shoveSpacingLabel1";
            this.messagetext.TextAlign = ContentAlignment.MiddleLeft;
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
            this.button1.FontHoverColor = System.Drawing.Color.Black;
            this.button1.FontLeaveColor = System.Drawing.Color.Black;
            this.button1.Location = new System.Drawing.Point(148, 29);
            this.button1.Name = "button1";
            this.button1.SetButtonType = WeldeTix.ButtonType.登录;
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
            this.button2.FontHoverColor = System.Drawing.Color.Black;
            this.button2.FontLeaveColor = System.Drawing.Color.Black;
            this.button2.Location = new System.Drawing.Point(225, 29);
            this.button2.Name = "button2";
            this.button2.SetButtonType = WeldeTix.ButtonType.登录;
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
            this.button3.SetButtonType = WeldeTix.ButtonType.否;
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
            this.Resize += new EventHandler(ShoveMessageBox_Resize);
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

        #region 初始化界面属性
        /// <summary>
        /// 初始化
        /// </summary>
        public ShoveMessageBox()
        {
            // InitializeComponent must run before DisplayButton, because the buttons it shows,
            // hides and relabels are created there; DisplayButton then replaces the designer's
            // texts and tags.
            InitializeComponent();
            DisplayButton(MessageBoxButtons.OK);
        }
        /// <summary>
        /// 初始化
        /// </summary>
        public ShoveMessageBox(string test)
        {
            InitializeComponent();
            DisplayButton(MessageBoxButtons.OK);
            messagetext.Text = test;
        }
        /// <summary>
        /// 初始化
        /// </summary>
        public ShoveMessageBox(string test, string caption)
        {
            InitializeComponent();
            DisplayButton(MessageBoxButtons.OK);
            messagetext.Text = test;
            this.labTitle.Text = caption;
            Refresh();
        }
        /// <summary>
        /// 初始化
        /// </summary>
        public ShoveMessageBox(string test, string caption, MessageBoxButtons button)
        {
            InitializeComponent();
            DisplayButton(button);
            messagetext.Text = test;
            this.labTitle.Text = caption;
        }
        /// <summary>
        /// 初始化
        /// </summary>
        public ShoveMessageBox(string test, string caption, MessageBoxButtons button, MessageBoxIcon icon)
        {
            InitializeComponent();
            DisplayButton(button);
            messagetext.Text = test;
            this.labTitle.Text = caption;
        }
        /// <summary>
        /// 初始化
        /// </summary>
        public ShoveMessageBox(string test, string caption, MessageBoxButtons button, ShoveMessageBoxIcon icon)
        {
            InitializeComponent();
            DisplayButton(button);
            messagetext.Text = test;
            this.labTitle.Text = caption;
            SetMessageBoxIoc(icon);
        }
        /// <summary>
        /// Loads the matching resource image into pictureBox1; each of the three enum values has a
        /// case, and any other value leaves the image unset.
        /// </summary>
        private void SetMessageBoxIoc(ShoveMessageBoxIcon ico)
        {
            switch (ico)
            {
                case ShoveMessageBoxIcon.Error:
                    pictureBox1.Image = Properties.Resources.error;
                    break;
                case ShoveMessageBoxIcon.Information:
                    pictureBox1.Image = Properties.Resources.information;
                    break;
                case ShoveMessageBoxIcon.success:
                    pictureBox1.Image = Properties.Resources.success;
                    break;
            }
        }
        #endregion

        #region 按钮事件

        /// <summary>
        /// Shared click handler for all three buttons. The tag is read through ToString, so both
        /// the string tag "0" and the boxed integer tags 0 to 3 that DisplayButton assigns work; 0,
        /// 1, 2 and 3 map to OK, Cancel, Yes and No.
        /// </summary>
        private void button1_HandleClick(object sender, EventArgs e)
        {
            WeldeTix btn = sender as WeldeTix;
            if (btn.Tag != null)
            {
                switch (Shove._Convert.StrToInt(btn.Tag.ToString(), -1))
                {
                    case 0://确定|OK
                        this.DialogResult = System.Windows.Forms.DialogResult.OK;
                        break;
                    case 1://取消|Cancel
                        this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
                        break;
                    case 2://是|Yes
                        this.DialogResult = System.Windows.Forms.DialogResult.Yes;
                        break;
                    case 3://否|No
                        this.DialogResult = System.Windows.Forms.DialogResult.No;
                        break;
                }
            }
            // Closes even when the tag is null or matches no case, leaving DialogResult as it was.
            this.Close();
        }

        private void button2_HandleClick(object sender, EventArgs e)
        {
            WeldeTix btn = sender as WeldeTix;
        }

        private void button3_HandleClick(object sender, EventArgs e)
        {
            WeldeTix btn = sender as WeldeTix;
        }
        #endregion

        #region 画界面

        /// <summary>
        /// Buttons are filled from the right: button3 shows the last choice, button2 the one before
        /// it, and button1 appears only for YesNoCancel. For example, YesNo gives button2 the text
        /// 是 with tag 2 and button3 the text 否 with tag 3, so a click on button3 returns No.
        /// </summary>
        private void DisplayButton(MessageBoxButtons button)
        {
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
                // Other button sets keep the designer state: all three buttons show 是, 否 and 取消,
                // and only button1 has a tag.
                default:
                    break;
            }
        }
        #endregion

        #region 方法
        /// <summary>
        /// The estimated text width is the character count times the form's font size truncated to
        /// int. For example, 10 characters at 9pt give 90, which is under the label's 220 width, so
        /// the form becomes 290 wide and 200 high, and the icon and text are centred vertically in
        /// pContent.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            if ((this.messagetext.Text.Length * (int)this.Font.Size) < this.messagetext.Width)
            {
                this.Width = short.Parse((this.messagetext.Text.Length * (int)this.Font.Size).ToString()) + 200;
                this.Height = 200;
                this.pictureBox1.Location = new Point(56, this.pContent.Height / 2 - 10);
                this.messagetext.Location = new Point(100, this.pContent.Height / 2);
            }
            // Long messages move the text left and up and widen the label by one pixel per
            // character; for example, 60 characters add 60.
            if (messagetext.Text.Length > 50)
            {
                this.pictureBox1.Location = new Point(35, this.pContent.Height / 2 - 10);
                this.messagetext.Location = new Point(80, 40);
                this.messagetext.Width = this.messagetext.Width + this.messagetext.Text.Length;
            }
            this.Activate();
            this.TopMost = true;
            base.OnLoad(e);
        }

        /// <summary>
        /// The window region is recomputed on every size change, including the width and height set
        /// in OnLoad.
        /// </summary>
        private void ShoveMessageBox_Resize(object sender, EventArgs e)
        {
            PublicFunction.SetWindowRegion(this);
        }
        #endregion
    }
}
