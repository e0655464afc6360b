/*
 * Supplies a borderless window with a 47-pixel title bar. The bar drags the window, and a
 * double-click on it toggles maximize; derived forms add their own controls below it. Only the
 * close picture has a click handler here. Dragging works from the title panel and the title label,
 * not from the icon or the buttons.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace SolteVex.SystemForms
{
    /// <summary>
    /// 升级/设置类窗体基类：无边框窗体，上方标题栏(图标、标题、最小化、最大化、关闭)，标题栏可拖动窗体，
    /// 双击标题栏最大化/还原。派生窗体在自己的 InitializeComponent 里摆放其余控件。
    /// </summary>
    public class FrmUpgradeBase : Form
    {
        protected internal Panel pTitle;
        protected internal PictureBox pbLog;
        protected internal Label labTitle;
        protected internal PictureBox pic_min;
        protected internal PictureBox pic_max;
        protected internal PictureBox pbClose;

        private Point mouseOffset;
        private bool isMouseDown = false;

        public FrmUpgradeBase()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.pTitle = new Panel();
            this.pbLog = new PictureBox();
            this.labTitle = new Label();
            this.pic_min = new PictureBox();
            this.pic_max = new PictureBox();
            this.pbClose = new PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.pbLog)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pic_min)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pic_max)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbClose)).BeginInit();
            this.pTitle.SuspendLayout();
            this.SuspendLayout();
            // 
            // pTitle
            // 
            this.pTitle.BackColor = Color.FromArgb(249, 249, 248);
            this.pTitle.Controls.Add(this.pbClose);
            this.pTitle.Controls.Add(this.pic_max);
            this.pTitle.Controls.Add(this.pic_min);
            this.pTitle.Controls.Add(this.labTitle);
            this.pTitle.Controls.Add(this.pbLog);
            this.pTitle.Dock = DockStyle.Top;
            this.pTitle.Location = new Point(0, 0);
            this.pTitle.Name = "pTitle";
            this.pTitle.Size = new Size(400, 47);
            this.pTitle.MouseDown += new MouseEventHandler(this.pTitle_MouseDown);
            this.pTitle.MouseMove += new MouseEventHandler(this.pTitle_MouseMove);
            this.pTitle.MouseUp += new MouseEventHandler(this.pTitle_MouseUp);
            this.pTitle.MouseDoubleClick += new MouseEventHandler(this.pTitle_MouseDoubleClick);
            // 
            // pbLog
            // 
            this.pbLog.BackColor = Color.Transparent;
            this.pbLog.Location = new Point(10, 12);
            this.pbLog.Name = "pbLog";
            this.pbLog.Size = new Size(24, 24);
            this.pbLog.SizeMode = PictureBoxSizeMode.Zoom;
            // 
            // labTitle
            // 
            this.labTitle.AutoSize = true;
            this.labTitle.BackColor = Color.Transparent;
            this.labTitle.Location = new Point(40, 17);
            this.labTitle.Name = "labTitle";
            this.labTitle.MouseDown += new MouseEventHandler(this.pTitle_MouseDown);
            this.labTitle.MouseMove += new MouseEventHandler(this.pTitle_MouseMove);
            this.labTitle.MouseUp += new MouseEventHandler(this.pTitle_MouseUp);
            // 
            // pic_min
            // 
            this.pic_min.BackColor = Color.Transparent;
            this.pic_min.Cursor = Cursors.Hand;
            this.pic_min.Location = new Point(272, 0);
            this.pic_min.Name = "pic_min";
            this.pic_min.Size = new Size(31, 47);
            // 
            // pic_max
            // 
            this.pic_max.BackColor = Color.Transparent;
            this.pic_max.Cursor = Cursors.Hand;
            this.pic_max.Location = new Point(303, 0);
            this.pic_max.Name = "pic_max";
            this.pic_max.Size = new Size(31, 47);
            // 
            // pbClose
            // 
            this.pbClose.BackColor = Color.Transparent;
            this.pbClose.BackgroundImage = SolteVex.Properties.Resources.client_desk_close_1;
            this.pbClose.BackgroundImageLayout = ImageLayout.Center;
            this.pbClose.Cursor = Cursors.Hand;
            this.pbClose.Location = new Point(352, 5);
            this.pbClose.Name = "pbClose";
            this.pbClose.Size = new Size(28, 28);
            this.pbClose.Click += new EventHandler(this.pbClose_Click);
            // 
            // FrmUpgradeBase
            // 
            this.BackColor = Color.White;
            this.ClientSize = new Size(400, 240);
            this.Controls.Add(this.pTitle);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = "FrmUpgradeBase";
            this.StartPosition = FormStartPosition.CenterParent;
            ((System.ComponentModel.ISupportInitialize)(this.pbLog)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pic_min)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pic_max)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbClose)).EndInit();
            this.pTitle.ResumeLayout(false);
            this.pTitle.PerformLayout();
            this.ResumeLayout(false);
        }

        protected void pbClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// 双击标题栏：最大化/还原。
        /// </summary>
        public virtual void pTitle_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            this.WindowState = this.WindowState == FormWindowState.Maximized ? FormWindowState.Normal : FormWindowState.Maximized;
        }

        private void pTitle_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left) return;
            isMouseDown = true;
            // The offset is the negative of the press point in form coordinates. Pressing at (5,
            // 3) on labTitle at (40, 17) gives (-45, -20). MouseMove then places the form at the
            // cursor minus 45 and 20, which keeps that point under the cursor.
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
