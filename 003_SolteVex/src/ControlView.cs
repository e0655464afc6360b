/*
 * A clickable tile that shows a picture beside a description label. Clicks on the picture box or
 * the label are routed into the control's own OnClick, which raises HandleClick with an event
 * argument wrapping the tile. ImageControl, ImageStyle and Text read and write the child controls
 * directly, so the tile keeps no copies of its own.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace SolteVex
{
    /// <summary>
    /// 控件展示的用户控件
    /// </summary>
    public class ControlView : System.Windows.Forms.UserControl
    {
        public System.Windows.Forms.PictureBox pbCtrlView;
        private System.Windows.Forms.Panel panel1;
        public MyLabel lblDescription;
        private System.ComponentModel.IContainer components = null;

       

        public ControlView()
            : base()
        {
            InitializeComponent();
            // A click on a child control does not raise the UserControl's own Click, so both
            // children forward to OnClick; this way a click anywhere on the picture or the text
            // reaches HandleClick.
            this.pbCtrlView.Click += delegate { OnClick(System.EventArgs.Empty); };
            this.lblDescription.Click += delegate { OnClick(System.EventArgs.Empty); };
        }

        /// <summary>
        /// Raised with this tile when the tile is clicked.
        /// </summary>
        public event System.EventHandler<ControlViewEventAreg> HandleClick;

        /// <summary>
        /// The id of the control the tile shows.
        /// </summary>
        public short ControlID { get; set; }

        public Image ImageControl
        {
            // Uses the background image rather than PictureBox.Image, so ImageStyle's layout
            // decides how the picture fits the box.
            get { return pbCtrlView.BackgroundImage; }
            set { pbCtrlView.BackgroundImage = value; }
        }

        public ImageLayout ImageStyle
        {
            get { return pbCtrlView.BackgroundImageLayout; }
            set { pbCtrlView.BackgroundImageLayout = value; }
        }

        public override string Text
        {
            // Overrides the control's own Text so that setting a tile's text changes the
            // description label.
            get { return lblDescription.Text; }
            set { lblDescription.Text = value; }
        }

        protected override void OnClick(System.EventArgs e)
        {
            base.OnClick(e);
            // Runs after base.OnClick, so ordinary Click handlers fire before HandleClick; the
            // null check covers a tile with no subscribers.
            if (HandleClick != null)
            {
                HandleClick(this, new ControlViewEventAreg(this));
            }
        }

        #region 组件设计器生成的代码

        /** 
         * 清理所有正在使用的资源。
         */
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.pbCtrlView = new System.Windows.Forms.PictureBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.lblDescription = new SolteVex.MyLabel(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.pbCtrlView)).BeginInit();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // pbCtrlView
            // 
            this.pbCtrlView.Location = new System.Drawing.Point(3, 3);
            this.pbCtrlView.Name = "pbCtrlView";
            this.pbCtrlView.Size = new System.Drawing.Size(292, 310);
            this.pbCtrlView.TabIndex = 0;
            this.pbCtrlView.TabStop = false;
            // 
            // panel1
            // 
            this.panel1.AutoSize = true;
            this.panel1.BackColor = System.Drawing.Color.White;
            this.panel1.Controls.Add(this.lblDescription);
            this.panel1.Controls.Add(this.pbCtrlView);
            this.panel1.Location = new System.Drawing.Point(8, 7);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(628, 331);
            this.panel1.TabIndex = 5;
            // 
            // lblDescription
            // 
            this.lblDescription.LineDistance = 5;
            this.lblDescription.Location = new System.Drawing.Point(301, 9);
            this.lblDescription.Name = "lblDescription";
            this.lblDescription.Size = new System.Drawing.Size(313, 20);
            this.lblDescription.TabIndex = 1;
            this.lblDescription.Text = " 控件说明：";
            // 
            // ControlView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.BackColor = System.Drawing.Color.Gainsboro;
            this.Controls.Add(this.panel1);
            this.Name = "ControlView";
            this.Size = new System.Drawing.Size(643, 345);
            ((System.ComponentModel.ISupportInitialize)(this.pbCtrlView)).EndInit();
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
