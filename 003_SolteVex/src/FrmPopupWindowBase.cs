/*
 * Gives derived dialogs a borderless white frame with a draggable title bar, thin side and bottom
 * border panels, and confirm and cancel buttons in the bottom panel. The title label follows the
 * form's Text. The close image ends the dialog with Cancel.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using SolteVex.UControl.Detail;

namespace SolteVex
{
    /// <summary>
    /// 弹出窗体基类：无边框窗体，上方标题栏(图标、标题、关闭)，中间内容区，下方确定/取消按钮。
    /// 派生窗体在自己的 InitializeComponent 里摆放这些成员，标题栏可拖动窗体。
    /// </summary>
    public class FrmPopupWindowBase : Form
    {
        protected internal Panel pTitle;
        protected internal PictureBox pbLog;
        protected internal Label labTitle;
        protected internal PictureBox pbClose;
        protected internal Panel pContent;
        protected internal Panel pContentTop;
        protected internal Panel pContentButtom;
        protected internal Panel pClient_left_center;
        protected internal Panel pRightContent;
        protected internal Panel pBottom;
        protected internal Panel pLeftBottom;
        protected internal Panel pRightBottom;
        protected internal WeldeTix btnConfirm;
        protected internal WeldeTix btnCencel;

        private Point mouseOffset;
        private bool isMouseDown = false;

        public FrmPopupWindowBase()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.pTitle = new Panel();
            this.pbLog = new PictureBox();
            this.labTitle = new Label();
            this.pbClose = new PictureBox();
            this.pContent = new Panel();
            this.pContentTop = new Panel();
            this.pContentButtom = new Panel();
            this.pClient_left_center = new Panel();
            this.pRightContent = new Panel();
            this.pBottom = new Panel();
            this.pLeftBottom = new Panel();
            this.pRightBottom = new Panel();
            this.btnConfirm = new WeldeTix();
            this.btnCencel = new WeldeTix();
            ((System.ComponentModel.ISupportInitialize)(this.pbLog)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbClose)).BeginInit();
            this.pTitle.SuspendLayout();
            this.pContent.SuspendLayout();
            this.pContentButtom.SuspendLayout();
            this.SuspendLayout();
            // 
            // pTitle
            // 
            this.pTitle.BackColor = Color.FromArgb(249, 249, 248);
            this.pTitle.Controls.Add(this.pbClose);
            this.pTitle.Controls.Add(this.labTitle);
            this.pTitle.Controls.Add(this.pbLog);
            this.pTitle.Dock = DockStyle.Top;
            this.pTitle.Location = new Point(0, 0);
            this.pTitle.Name = "pTitle";
            this.pTitle.Size = new Size(400, 32);
            this.pTitle.MouseDown += new MouseEventHandler(this.pTitle_MouseDown);
            this.pTitle.MouseMove += new MouseEventHandler(this.pTitle_MouseMove);
            this.pTitle.MouseUp += new MouseEventHandler(this.pTitle_MouseUp);
            // 
            // pbLog
            // 
            this.pbLog.BackColor = Color.Transparent;
            this.pbLog.Location = new Point(8, 8);
            this.pbLog.Name = "pbLog";
            this.pbLog.Size = new Size(16, 16);
            this.pbLog.SizeMode = PictureBoxSizeMode.Zoom;
            // 
            // labTitle
            // 
            this.labTitle.AutoSize = true;
            this.labTitle.BackColor = Color.Transparent;
            this.labTitle.Location = new Point(28, 10);
            this.labTitle.Name = "labTitle";
            this.labTitle.MouseDown += new MouseEventHandler(this.pTitle_MouseDown);
            this.labTitle.MouseMove += new MouseEventHandler(this.pTitle_MouseMove);
            this.labTitle.MouseUp += new MouseEventHandler(this.pTitle_MouseUp);
            // 
            // pbClose
            // 
            this.pbClose.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.pbClose.BackColor = Color.Transparent;
            this.pbClose.BackgroundImage = SolteVex.Properties.Resources.client_desk_close_1;
            this.pbClose.BackgroundImageLayout = ImageLayout.Center;
            this.pbClose.Cursor = Cursors.Hand;
            this.pbClose.Location = new Point(370, 0);
            this.pbClose.Name = "pbClose";
            this.pbClose.Size = new Size(30, 30);
            this.pbClose.Click += new EventHandler(this.pbClose_Click);
            this.pbClose.MouseEnter += delegate { this.pbClose.BackgroundImage = SolteVex.Properties.Resources.client_desk_close_2; };
            this.pbClose.MouseLeave += delegate { this.pbClose.BackgroundImage = SolteVex.Properties.Resources.client_desk_close_1; };
            // 
            // pContent
            // 
            this.pContent.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.pContent.BackColor = Color.White;
            this.pContent.Location = new Point(1, 32);
            this.pContent.Name = "pContent";
            this.pContent.Size = new Size(398, 157);
            // 
            // pContentTop
            // 
            this.pContentTop.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.pContentTop.Location = new Point(1, 32);
            this.pContentTop.Name = "pContentTop";
            this.pContentTop.Size = new Size(398, 0);
            // 
            // pContentButtom
            // 
            this.pContentButtom.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.pContentButtom.BackColor = Color.White;
            this.pContentButtom.Controls.Add(this.btnCencel);
            this.pContentButtom.Controls.Add(this.btnConfirm);
            this.pContentButtom.Location = new Point(1, 189);
            this.pContentButtom.Name = "pContentButtom";
            this.pContentButtom.Size = new Size(398, 50);
            // 
            // btnConfirm
            // 
            this.btnConfirm.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnConfirm.Location = new Point(230, 13);
            this.btnConfirm.Name = "btnConfirm";
            this.btnConfirm.Size = new Size(68, 24);
            this.btnConfirm.Text = "确定";
            // 
            // btnCencel
            // 
            this.btnCencel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnCencel.Location = new Point(310, 13);
            this.btnCencel.Name = "btnCencel";
            this.btnCencel.Size = new Size(68, 24);
            this.btnCencel.Text = "取消";
            // 
            // side and bottom borders
            // 
            this.pClient_left_center.BackColor = Color.FromArgb(249, 249, 248);
            this.pClient_left_center.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
            this.pClient_left_center.Location = new Point(0, 32);
            this.pClient_left_center.Name = "pClient_left_center";
            this.pClient_left_center.Size = new Size(1, 100);
            this.pRightContent.BackColor = Color.FromArgb(249, 249, 248);
            this.pRightContent.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Right;
            this.pRightContent.Location = new Point(399, 32);
            this.pRightContent.Name = "pRightContent";
            this.pRightContent.Size = new Size(1, 100);
            this.pBottom.BackColor = Color.FromArgb(249, 249, 248);
            this.pBottom.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.pBottom.Location = new Point(1, 239);
            this.pBottom.Name = "pBottom";
            this.pBottom.Size = new Size(398, 1);
            // the bottom corners sit beside pBottom (the derived designers place them on the form)
            this.pLeftBottom.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.pLeftBottom.Location = new Point(0, 239);
            this.pLeftBottom.Name = "pLeftBottom";
            this.pLeftBottom.Size = new Size(1, 1);
            this.pRightBottom.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.pRightBottom.Location = new Point(399, 239);
            this.pRightBottom.Name = "pRightBottom";
            this.pRightBottom.Size = new Size(1, 1);
            // 
            // FrmPopupWindowBase
            // 
            this.AutoScaleMode = AutoScaleMode.None;
            this.BackColor = Color.White;
            this.ClientSize = new Size(400, 240);
            this.Controls.Add(this.pContentButtom);
            this.Controls.Add(this.pContent);
            this.Controls.Add(this.pClient_left_center);
            this.Controls.Add(this.pRightContent);
            this.Controls.Add(this.pBottom);
            this.Controls.Add(this.pLeftBottom);
            this.Controls.Add(this.pRightBottom);
            this.Controls.Add(this.pContentTop);
            this.Controls.Add(this.pTitle);
            this.Font = new Font("微软雅黑", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = "FrmPopupWindowBase";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            ((System.ComponentModel.ISupportInitialize)(this.pbLog)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbClose)).EndInit();
            this.pTitle.ResumeLayout(false);
            this.pTitle.PerformLayout();
            this.pContentButtom.ResumeLayout(false);
            this.pContent.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// 标题栏文字随窗体标题
        /// </summary>
        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            // Empty text is skipped, so the label keeps its previous title.
            if (labTitle != null && !string.IsNullOrEmpty(this.Text)) labTitle.Text = this.Text;
        }

        private void pbClose_Click(object sender, EventArgs e)
        {
            // This sets DialogResult to Cancel explicitly, so a caller of ShowDialog sees Cancel.
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        private void pTitle_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left) return;
            isMouseDown = true;
            // Stores the negated cursor position relative to the title bar, because the sender may
            // be labTitle, which sits at (28,10) inside it. For example, a click at (5,3) on the
            // label gives an offset of (-33,-13). Each move then places the form at the screen
            // cursor plus that offset.
            mouseOffset = new Point(-e.X - ((Control)sender).Left, -e.Y - ((Control)sender).Top);
        }

        private void pTitle_MouseMove(object sender, MouseEventArgs e)
        {
            if (!isMouseDown) return;
            Point p = Control.MousePosition;
            p.Offset(mouseOffset.X, mouseOffset.Y);
            this.Location = p;
        }

        private void pTitle_MouseUp(object sender, MouseEventArgs e)
        {
            isMouseDown = false;
        }
    }
}
