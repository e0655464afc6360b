/*
 * A dialog that turns a mobile site on or off and chooses how it switches styles. The constructor
 * fills the combo box with two fixed entries (values -1 and -2) and then numbered styles from
 * style_range. It selects the current style and labels the confirm button by the current state.
 * After the dialog closes with OK, the caller reads m_style, m_on and is_change_type. The confirm
 * button flips m_on; the style-change button leaves m_on alone and sets is_change_type.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Web.UI;
using System.Web.UI.WebControls;
namespace SolteVex
{
    public class FrmPopupMobileSiteOnOff : FrmPopupWindowBase
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ComboBox cbStyles;
        private System.Windows.Forms.Label label1;
        private SolteVex.UControl.Detail.WeldeTix bt_change_style;
        /// <summary>
        /// Value of the chosen item parsed as a short: -1 or -2 for the fixed entries, 1 to 4 for
        /// numbered styles. Only the confirm and style-change handlers set it.
        /// </summary>
        public short m_style;
        /// <summary>
        /// Starts as on_off parsed. Confirm turns 1 into 0 and any other value into 1, so on_off
        /// "1" closes with m_on 0.
        /// </summary>
        public short m_on;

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
            this.cbStyles = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.bt_change_style = new SolteVex.UControl.Detail.WeldeTix();
            this.pContentTop.SuspendLayout();
            this.pContentButtom.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbLog)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbClose)).BeginInit();
            this.pTitle.SuspendLayout();
            this.SuspendLayout();
            // 
            // pContentTop
            // 
            this.pContentTop.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.pContentTop.Controls.Add(this.cbStyles);
            this.pContentTop.Controls.Add(this.label1);
            this.pContentTop.Size = new System.Drawing.Size(460, 64);
            // 
            // pContent
            // 
            this.pContent.Location = new System.Drawing.Point(6, 132);
            this.pContent.Size = new System.Drawing.Size(460, 0);
            // 
            // pContentButtom
            // 
            this.pContentButtom.Controls.Add(this.bt_change_style);
            this.pContentButtom.Location = new System.Drawing.Point(7, 90);
            this.pContentButtom.Size = new System.Drawing.Size(460, 48);
            this.pContentButtom.Controls.SetChildIndex(this.btnCencel, 0);
            this.pContentButtom.Controls.SetChildIndex(this.bt_change_style, 0);
            this.pContentButtom.Controls.SetChildIndex(this.btnConfirm, 0);
            // 
            // pClient_left_center
            // 
            this.pClient_left_center.Size = new System.Drawing.Size(7, 112);
            // 
            // pBottom
            // 
            this.pBottom.Location = new System.Drawing.Point(7, 138);
            this.pBottom.Size = new System.Drawing.Size(462, 9);
            // 
            // pLeftBottom
            // 
            this.pLeftBottom.Location = new System.Drawing.Point(0, 138);
            // 
            // pRightBottom
            // 
            this.pRightBottom.Location = new System.Drawing.Point(468, 138);
            // 
            // pRightContent
            // 
            this.pRightContent.Location = new System.Drawing.Point(468, 31);
            this.pRightContent.Size = new System.Drawing.Size(7, 108);
            // 
            // pbClose
            // 
            this.pbClose.Location = new System.Drawing.Point(437, 0);
            // 
            // pTitle
            // 
            this.pTitle.Size = new System.Drawing.Size(431, 32);
            // 
            // btnCencel
            // 
            this.btnCencel.Location = new System.Drawing.Point(339, 12);
            // 
            // btnConfirm
            // 
            this.btnConfirm.Location = new System.Drawing.Point(55, 12);
            this.btnConfirm.Size = new System.Drawing.Size(101, 24);
            this.btnConfirm.Text = "开 启";
            // 
            // cbStyles
            // 
            this.cbStyles.FormattingEnabled = true;
            this.cbStyles.Location = new System.Drawing.Point(205, 22);
            this.cbStyles.Name = "cbStyles";
            this.cbStyles.Size = new System.Drawing.Size(169, 20);
            this.cbStyles.TabIndex = 3;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.Location = new System.Drawing.Point(86, 25);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(113, 12);
            this.label1.TabIndex = 2;
            this.label1.Text = "手机网站切换方式：";
            // 
            // bt_change_style
            // 
            this.bt_change_style.BackColor = System.Drawing.Color.Transparent;
            this.bt_change_style.Location = new System.Drawing.Point(177, 12);
            this.bt_change_style.Name = "bt_change_style";
            this.bt_change_style.setFontAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.bt_change_style.setFontColor = System.Drawing.Color.Black;
            this.bt_change_style.Size = new System.Drawing.Size(122, 24);
            this.bt_change_style.TabIndex = 21;
            this.bt_change_style.Text = "切换手机网站风格";
            this.bt_change_style.HandleClick += new System.EventHandler<System.EventArgs>(this.bt_change_style_HandleClick);
            // 
            // FrmPopupMobileSiteOnOff
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(475, 148);
            this.Name = "FrmPopupMobileSiteOnOff";
            this.Text = "FrmPopupMobileSiteOnOff";
            this.pContentTop.ResumeLayout(false);
            this.pContentTop.PerformLayout();
            this.pContentButtom.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pbLog)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbClose)).EndInit();
            this.pTitle.ResumeLayout(false);
            this.pTitle.PerformLayout();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Stays empty unless the style-change button closed the dialog, when it holds the selected
        /// item's text. Both buttons give OK, so this is how a caller tells them apart.
        /// </summary>
        public string is_change_type = "";
        public FrmPopupMobileSiteOnOff(string style_range, string style, string on_off)
        {
            InitializeComponent();
            is_change_type = "";
            cbStyles.Items.Clear();
            cbStyles.Items.Add(new System.Web.UI.WebControls.ListItem("随机切换", "-1"));
            cbStyles.Items.Add(new System.Web.UI.WebControls.ListItem("按季节轮流切换", "-2"));
            m_on = short.Parse(on_off);
            SetStyleRange(style_range, style, on_off);
            this.btnConfirm.HandleClick += new EventHandler<EventArgs>(btnSubmit_Click);
            this.btnCencel.HandleClick += new EventHandler<EventArgs>(btnCanel_Click);
        }
        private void SetStyleRange(string style_range, string style, string on_off)
        {
            // Matching is by substring: styles 1 to 3 need a trailing comma, style 4 does not.
            // "1,2,3,4" adds all four, but "2,3" adds only style 2, because "3," does not occur.
            if (style_range != "")
            {
                if (style_range.Contains("1,"))
                {
                    this.cbStyles.Items.Add(new System.Web.UI.WebControls.ListItem("风格1", "1"));
                }
                if (style_range.Contains("2,"))
                {
                    this.cbStyles.Items.Add(new System.Web.UI.WebControls.ListItem("风格2", "2"));
                }
                if (style_range.Contains("3,"))
                {
                    this.cbStyles.Items.Add(new System.Web.UI.WebControls.ListItem("风格3", "3"));
                }
                if (style_range.Contains("4"))
                {
                    this.cbStyles.Items.Add(new System.Web.UI.WebControls.ListItem("风格4", "4"));
                }

            }
            // Selects the entry whose Value text equals style, such as "-2" or "3". With no match
            // nothing is selected, and the confirm and style-change clicks then return without
            // closing.
            foreach (System.Web.UI.WebControls.ListItem item in this.cbStyles.Items)
            {
                if (item.Value == style)
                {
                    this.cbStyles.SelectedItem = item;
                    break;
                }
            }
            if (this.cbStyles.Items.Contains(style))
            {
                this.cbStyles.SelectedItem = style;
            }
            if (on_off == "1")
            {
                this.btnConfirm.Text = "关 闭";
            }
        }
        private void btnSubmit_Click(object sender, EventArgs e)
        {
            is_change_type = "";
            if (this.cbStyles.SelectedItem == null)
            {
                return;
            }
            this.m_style = short.Parse(((System.Web.UI.WebControls.ListItem)this.cbStyles.SelectedItem).Value);
            if (m_on == 1)
            {
                this.m_on = short.Parse("0");
            }
            else
            {
                this.m_on = short.Parse("1");
            }
            this.DialogResult = DialogResult.OK;
        }

        private void btnCanel_Click(object sender, EventArgs e)
        {
            is_change_type = "";
            this.DialogResult = DialogResult.Cancel;
        }

        private void bt_change_style_HandleClick(object sender, EventArgs e)
        {
            if (this.cbStyles.SelectedItem == null)
            {
                return;
            }
            // m_on is left as passed in, so this closes with OK without toggling the site.
            is_change_type = ((System.Web.UI.WebControls.ListItem)this.cbStyles.SelectedItem).Text;
            this.m_style = short.Parse(((System.Web.UI.WebControls.ListItem)this.cbStyles.SelectedItem).Value);
            this.DialogResult = DialogResult.OK;
        }
    }
}
