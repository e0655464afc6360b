/*
 * Collects a domain, a set of mobile-site styles and a number of years in a popup dialog, which
 * can be prefilled from an existing Sites object. The constructor wires hover and click handlers
 * on the four style checkboxes, their text labels and their thumbnail links. Hovering a link shows
 * the shared thumbnail panel under that style's label, and hovering a label highlights its
 * checkbox. Confirming requires a non-blank domain. It then encodes the checked styles as text
 * such as "1,3,", parses the chosen years into a short and sets DialogResult to OK. The caller
 * reads the results from the public fields.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using TelviRen;
using TelviRen.Controls;
using SolteVex.Properties;

namespace SolteVex
{
    public partial class FrmPopupOpenMobileSite : FrmPopupWindowBase
    {
        /// <summary>
        /// Thumbnails loaded once per form instance; setPanelLocation swaps one of them into
        /// picImage while its link is hovered.
        /// </summary>
        private Image style1 = Resources.style1;
        private Image style2 = Resources.style2;
        private Image style3 = Resources.style3;
        private Image style4 = Resources.style4;

        /// <summary>
        /// Output fields the caller reads after OK. m_Style_Range starts null and is built by
        /// concatenation, so the first append yields just the appended text.
        /// </summary>
        public string m_Domain;
        public string m_Style_Range;
        public short m_Years;
        public FrmPopupOpenMobileSite(Sites site)
        {
            // InitializeComponent must run before the wiring below, because it creates every
            // control referenced here.
            InitializeComponent();
            labTitle.Text = "申请开通企业手机网站";
            this.btnConfirm.HandleClick += new EventHandler<EventArgs>(btnConfirm_Click);
            this.btnCencel.HandleClick += new EventHandler<EventArgs>(btnCencel_Click);
            cb1.MouseEnter += new EventHandler(chkStyle_MouseEnter);
            cb1.MouseLeave += new EventHandler(chkStyle_MouseLeave);
            cb2.MouseEnter += new EventHandler(chkStyle_MouseEnter);
            cb2.MouseLeave += new EventHandler(chkStyle_MouseLeave);
            cb3.MouseEnter += new EventHandler(chkStyle_MouseEnter);
            cb3.MouseLeave += new EventHandler(chkStyle_MouseLeave);
            cb4.MouseEnter += new EventHandler(chkStyle_MouseEnter);
            cb4.MouseLeave += new EventHandler(chkStyle_MouseLeave);

            labStyle1.MouseEnter += new EventHandler(chkStyle_MouseEnter);
            labStyle1.MouseLeave += new EventHandler(chkStyle_MouseLeave);
            labStyle2.MouseEnter += new EventHandler(chkStyle_MouseEnter);
            labStyle2.MouseLeave += new EventHandler(chkStyle_MouseLeave);
            labStyle3.MouseEnter += new EventHandler(chkStyle_MouseEnter);
            labStyle3.MouseLeave += new EventHandler(chkStyle_MouseLeave);
            labStyle4.MouseEnter += new EventHandler(chkStyle_MouseEnter);
            labStyle4.MouseLeave += new EventHandler(chkStyle_MouseLeave);

            cb1.Click += new EventHandler(chkStyle_Click);
            cb2.Click += new EventHandler(chkStyle_Click);
            cb3.Click += new EventHandler(chkStyle_Click);
            cb4.Click += new EventHandler(chkStyle_Click);

            this.llbStyle1.MouseEnter += new EventHandler(llbStyle1_MouseEnter);
            this.llbStyle2.MouseEnter += new EventHandler(llbStyle2_MouseEnter);
            this.llbStyle3.MouseEnter += new EventHandler(llbStyle3_MouseEnter);
            this.llbStyle4.MouseEnter += new EventHandler(llbStyle4_MouseEnter);

            this.llbStyle1.MouseLeave += new EventHandler(llbStyle1_MouseLeave);
            this.llbStyle2.MouseLeave += new EventHandler(llbStyle2_MouseLeave);
            this.llbStyle3.MouseLeave += new EventHandler(llbStyle3_MouseLeave);
            this.llbStyle4.MouseLeave += new EventHandler(llbStyle4_MouseLeave);
            this.pnlIamge.Visible = false;
            // Index 0 selects "1", so the confirm handler always has a SelectedItem to parse even
            // if the user never opens the list.
            cbYears.SelectedIndex = 0;
            // Prefill runs last, so values from the site overwrite the defaults set above.
            InitData(site);
        }
        private void InitData(Sites site)
        {
            if (site != null)
            {
                // Styles are matched by substring against the format the confirm handler writes.
                // For example, "1,3," checks cb1 and cb3. Style 4 is tested without a comma
                // because it is written last with no trailing comma.
                if (site.m_Style_Range != "")//初始化网站风格
                {

                    if (site.m_Style_Range.Contains("1,"))
                    {
                        cb1.Checked = true;
                    }
                    if (site.m_Style_Range.Contains("2,"))
                    {
                        cb2.Checked = true;
                    }
                    if (site.m_Style_Range.Contains("3,"))
                    {
                        cb3.Checked = true;
                    }
                    if (site.m_Style_Range.Contains("4"))
                    {
                        cb4.Checked = true;
                    }
                }
                // The domain is copied whether or not a style string was present; a null site
                // leaves every control at its default.
                tbDomain.Text = site.m_Domain;//域名
            }
        }
        private void llbStyle1_MouseEnter(object sender, EventArgs e)
        {
            setPanelLocation(labStyle1, style1, llbStyle1, true);
        }
        private void llbStyle1_MouseLeave(object sender, EventArgs e)
        {
            setPanelLocation(labStyle1, style1, llbStyle1, false);
        }

        private void llbStyle2_MouseEnter(object sender, EventArgs e)
        {
            this.setPanelLocation(labStyle2, style2, llbStyle2, true);
        }

        private void llbStyle2_MouseLeave(object sender, EventArgs e)
        {
            this.setPanelLocation(labStyle2, style2, llbStyle2, false);
        }

        private void llbStyle3_MouseEnter(object sender, EventArgs e)
        {
            this.setPanelLocation(labStyle3, style3, llbStyle3, true);
        }

        private void llbStyle3_MouseLeave(object sender, EventArgs e)
        {
            this.setPanelLocation(labStyle3, style3, llbStyle3, false);
        }

        private void llbStyle4_MouseEnter(object sender, EventArgs e)
        {
            this.setPanelLocation(labStyle4, style4, llbStyle4, true);
        }

        private void llbStyle4_MouseLeave(object sender, EventArgs e)
        {
            this.setPanelLocation(labStyle4, style4, llbStyle4, false);
        }
        /// <summary>
        /// Shows or hides the single shared thumbnail panel for one style. The link turns red while
        /// hovered.
        /// </summary>
        private void setPanelLocation(Label style_Text, Image thumbnailImg, LinkLabel llbStyle, bool visible)
        {
            if (visible)
            {
                llbStyle.LinkColor = Color.Red;
                this.pnlIamge.Left = style_Text.Left;
                // The panel sits on the form, while the label sits inside pContent, so the title
                // height is added to move it below the label. For labStyle1 this gives 18 + 12 +
                // 32 + 5 = 67. Left is copied from the label unchanged.
                this.pnlIamge.Top = style_Text.Top + style_Text.Height + pTitle.Height + 5;
                this.picImage.BackgroundImage = thumbnailImg;
                this.pnlIamge.Visible = true;
            }
            else
            {
                this.pnlIamge.Visible = false;
                // Restores the link colour the designer assigns to every style link.
                llbStyle.LinkColor = Color.FromArgb(6, 56, 93);
            }
        }
        /// <summary>
        /// 还原原有选择状态
        /// </summary>
        private void chkStyle_MouseLeave(object sender, EventArgs e)
        {
            // Checkboxes are highlighted directly. Labels are routed through setIsHightLight to
            // reach their paired checkbox.
            if (sender is SytazaCheckBox)
            {
                (sender as SytazaCheckBox).IsHightLight = false;
            }
            else if (sender is Label)
            {
                setIsHightLight(sender, false);
            }
        }

        private void chkStyle_MouseEnter(object sender, EventArgs e)
        {
            if (sender is SytazaCheckBox)
            {
                (sender as SytazaCheckBox).IsHightLight = true;
            }
            else if (sender is Label)
            {
                setIsHightLight(sender, true);
            }
        }
        /// <summary>
        /// 设置CheckBox的选中状态
        /// </summary>
        private void chkStyle_Click(object sender, EventArgs e)
        {
            // Only the checkboxes are subscribed to this handler, so clicking a style label
            // highlights its box but does not toggle it.
            if (sender is SytazaCheckBox)
            {
                (sender as SytazaCheckBox).Checked = !(sender as SytazaCheckBox).Checked;
            }
        }
        /// <summary>
        /// 设置CheckBox的高亮状态
        /// </summary>
        private void setIsHightLight(object sender, bool isHightLight)
        {
            // Pairing relies on the control Name strings, so renaming a label in the designer
            // makes it fall into default and do nothing.
            switch ((sender as Label).Name)
            {
                case "labStyle1":
                    cb1.IsHightLight = isHightLight;
                    break;
                case "labStyle2":
                    cb2.IsHightLight = isHightLight;
                    break;
                case "labStyle3":
                    cb3.IsHightLight = isHightLight;
                    break;
                case "labStyle4":
                    cb4.IsHightLight = isHightLight;
                    break;
                default:
                    break;
            }
        }
        private void btnConfirm_Click_1(object sender, EventArgs e)
        {
            // A blank or whitespace-only domain returns before DialogResult is set, so the dialog
            // stays open for correction.
            if (tbDomain.Text.Trim() == "")
            {
                MessageBox.Show("网站域名不能为空!", "系统提示");
                return;
            }
            m_Domain = tbDomain.Text.Trim();//域名
            // Checked styles are appended in order 1 to 4. For example, cb1 and cb4 checked gives
            // "1,4", which InitData parses back.
            if (cb1.Checked)
            {
                m_Style_Range += "1,";
            }
            if (cb2.Checked)
            {
                m_Style_Range += "2,";
            }
            if (cb3.Checked)
            {
                m_Style_Range += "3,";
            }
            if (cb4.Checked)
            {
                m_Style_Range += "4";
            }
            // Every year option ("1" to "10") fits in a short.
            m_Years = Int16.Parse(cbYears.SelectedItem.ToString());
            // Assigning DialogResult closes the form when it is shown modally and returns OK to
            // the caller.
            this.DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Repeats the validation and encoding of btnConfirm_Click_1 with a different message
        /// caption; it is subscribed to the button's HandleClick event in the constructor.
        /// </summary>
        private void btnConfirm_Click(object sender, EventArgs e)
        {
            if (tbDomain.Text.Trim() == "")
            {
                MessageBox.Show("网站域名不能为空!", "操作提示");
                return;
            }
            m_Domain = tbDomain.Text.Trim();//域名
            if (cb1.Checked)
            {
                m_Style_Range += "1,";
            }
            if (cb2.Checked)
            {
                m_Style_Range += "2,";
            }
            if (cb3.Checked)
            {
                m_Style_Range += "3,";
            }
            if (cb4.Checked)
            {
                m_Style_Range += "4";
            }
            m_Years = Int16.Parse(cbYears.SelectedItem.ToString());
            this.DialogResult = DialogResult.OK;
        }
        private void btnCencel_Click(object sender, EventArgs e)
        {
            // Setting Cancel closes a modal dialog without touching the output fields.
            this.DialogResult = DialogResult.Cancel;
        }

    }
}
