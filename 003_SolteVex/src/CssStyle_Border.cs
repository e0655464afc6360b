/*
 * A WinForms panel that edits the border style, width and color of four sides, held as strings in
 * a Hashtable under keys such as "border-top-style". The constructor fills the controls from the
 * table it is given through BindSyle. The caller later passes a table to UpdateCss, which stores
 * each non-empty value and removes the key when its box is empty. Each of the three groups has a
 * checkbox that, while checked, disables the right, bottom and left controls and lets handlers on
 * the top control copy its value to them. Widths are split into a number-or-keyword box and a unit
 * list, and UpdateCss joins them again when it writes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Collections;

namespace SolteVex
{
    public class CssStyle_Border : UserControl
    {
        /// <summary>
        /// Property table read only by BindSyle during construction; UpdateCss writes to whatever
        /// table its caller passes, not to this field.
        /// </summary>
        Hashtable ht;

        private Label label1;
        private Label label2;
        private Label label3;
        private Label label4;
        private GroupBox gbStyle;
        /// <summary>
        /// The cbS* combos are editable lists of the nine border-style keywords; while cbStyle is
        /// checked, cbSTop drives the other three.
        /// </summary>
        private ComboBox cbSTop;
        private CheckBox cbStyle;
        private ComboBox cbSRight;
        private ComboBox cbSLeft;
        private ComboBox cbSBottom;
        private GroupBox gbWidth;
        /// <summary>
        /// The cbW* combos take a number or one of thin/medium/thick; each cbW*Unit is a fixed unit
        /// list, and its Enabled state decides whether UpdateCss appends its selection.
        /// </summary>
        private ComboBox cbWLeft;
        private ComboBox cbWBottom;
        private ComboBox cbWRight;
        private ComboBox cbWTop;
        private CheckBox cbWidth;
        private GroupBox groupBox2;
        private CheckBox cbColor;
        /// <summary>
        /// Color boxes take free text; among them only tbCTop has event handlers.
        /// </summary>
        private TextBox tbCLeft;
        private TextBox tbCBottom;
        private TextBox tbCRight;
        private TextBox tbCTop;
        private ComboBox cbWTopUnit;
        private ComboBox cbWLeftUnit;
        private ComboBox cbWBottomUnit;
        private ComboBox cbWRightUnit;
        /// <summary>
        /// Designer container; Dispose releases it when it is set.
        /// </summary>
        private IContainer components = null;

        /// <summary>
        /// Order matters: InitializeComponent creates the controls, the unit lists are preset to
        /// "px" so a unit combo enabled later by typing a number already has a selection for
        /// UpdateCss to read, and only then does BindSyle load ht.
        /// </summary>
        public CssStyle_Border(Hashtable _ht)
        {
            ht = _ht;
            InitializeComponent();
            cbWBottomUnit.SelectedItem = "px";
            cbWRightUnit.SelectedItem = "px";
            // Setting the top unit raises cbWTopUnit_SelectedIndexChanged, which, with cbWidth
            // checked from the designer, also selects "px" on the other three sides.
            cbWTopUnit.SelectedItem = "px";
            cbWLeftUnit.SelectedItem = "px";
            BindSyle();
        }

        /// <summary>
        /// Loads ht into the controls: styles first, then widths, then colors. A value found in a
        /// combo's list is selected; any other value is put in as text. Any single style or width
        /// key unchecks the matching checkbox, which is checked again only when all four keys exist
        /// with identical strings.
        /// </summary>
        void BindSyle()
        {
            string Size = "";
            string Unit = "";

            // cbStyle is still checked from the designer here, so selecting a listed top style
            // raises cbSTop_SelectedIndexChanged and copies it to the other three combos; later
            // side keys, if present, overwrite those copies. Example: only "border-top-style" =
            // "dashed" leaves all four combos on "dashed".
            if (ht.ContainsKey("border-top-style"))
            {
                if (cbSTop.Items.Contains(ht["border-top-style"].ToString()))
                {
                    cbSTop.SelectedItem = ht["border-top-style"].ToString();
                }
                else
                {
                    cbSTop.Text = ht["border-top-style"].ToString();
                }
               

                // Unchecking also raises cbStyle_CheckedChanged, which sets the same Enabled
                // values.
                cbStyle.Checked = false;
                cbSBottom.Enabled = true;
                cbSLeft.Enabled = true;
                cbSRight.Enabled = true;
            }

            if (ht.ContainsKey("border-right-style"))
            {
                if (cbSRight.Items.Contains(ht["border-right-style"].ToString()))
                {
                    cbSRight.SelectedItem = ht["border-right-style"].ToString();
                }
                else
                {
                    cbSRight.Text = ht["border-right-style"].ToString();
                }
               
                cbStyle.Checked = false;
                cbSBottom.Enabled = true;
                cbSLeft.Enabled = true;
                cbSRight.Enabled = true;
            }

            if (ht.ContainsKey("border-bottom-style"))
            {
                if (cbSBottom.Items.Contains(ht["border-bottom-style"].ToString()))
                {
                    cbSBottom.SelectedItem = ht["border-bottom-style"].ToString();
                }
                else
                {
                    cbSBottom.Text = ht["border-bottom-style"].ToString();
                }
              
                cbStyle.Checked = false;
                cbSBottom.Enabled = true;
                cbSLeft.Enabled = true;
                cbSRight.Enabled = true;
            }

            if (ht.ContainsKey("border-left-style"))
            {
                if (cbSLeft.Items.Contains(ht["border-left-style"].ToString()))
                {
                    cbSLeft.SelectedItem = ht["border-left-style"].ToString();
                }
                else
                {
                    cbSLeft.Text = ht["border-left-style"].ToString();
                }
              
                cbStyle.Checked = false;
                cbSBottom.Enabled = true;
                cbSLeft.Enabled = true;
                cbSRight.Enabled = true;
            }


            // Unit is reused here to hold the top style. The comparison is exact and
            // case-sensitive, so "solid" against "Solid" leaves the checkbox unchecked.
            if (ht.ContainsKey("border-top-style") && ht.ContainsKey("border-right-style") && ht.ContainsKey("border-bottom-style") &&
                ht.ContainsKey("border-left-style"))
            {
                Unit = ht["border-top-style"].ToString();
                if (ht["border-right-style"].ToString() == Unit &&
                    ht["border-bottom-style"].ToString() == Unit && ht["border-left-style"].ToString() == Unit)
                {
                    cbStyle.Checked = true;
                    cbSBottom.Enabled = false;
                    cbSLeft.Enabled = false;
                    cbSRight.Enabled = false;
                }
                else
                {
                    cbStyle.Checked = false;
                    cbSBottom.Enabled = true;
                    cbSLeft.Enabled = true;
                    cbSRight.Enabled = true;
                }
            }

            // Unit receives the value with its unit cut off, and Size receives what was cut.
            // Example: "12px" gives Unit "12" and Size = "12px".Replace("12","") = "px"; "thin"
            // gives Unit "thin" and Size "", and it is selected from the list.
            if (ht.ContainsKey("border-top-width"))
            {
                Unit = ReplaceUnit(ht["border-top-width"].ToString());
                Size = ht["border-top-width"].ToString().Replace(Unit,"");
                if (cbWTop.Items.Contains(ht["border-top-width"].ToString()))
                {
                    // Selecting a keyword raises cbWTop_SelectedIndexChanged, which disables the
                    // top unit combo and, while cbWidth is still checked, selects the same keyword
                    // on the other three sides.
                    cbWTop.SelectedItem = ht["border-top-width"].ToString();
                }
                else
                {
                    // Only the number is shown in the width box; its unit goes to cbWTopUnit
                    // below.
                    cbWTop.Text = Unit;
                }
              
                // The unit combo is selected and enabled only when the value is not a listed keyword
                // and the suffix is a listed unit. Otherwise it stays "px" and keeps its previous enabled state.
                if (!cbWTop.Items.Contains(ht["border-top-width"].ToString()) && cbWTopUnit.Items.Contains(Size))
                {
                    cbWTopUnit.SelectedItem = Size;
                    cbWTopUnit.Enabled = true;
                }
                // As with styles, any single width key switches off the all-same mode until the
                // check after the four sides.
                cbWidth.Checked = false;
                cbWBottom.Enabled = true;
                cbWLeft.Enabled = true;
                cbWRight.Enabled = true;
            }
            if (ht.ContainsKey("border-right-width"))
            {
                Unit = ReplaceUnit(ht["border-right-width"].ToString());
                Size = ht["border-right-width"].ToString().Replace(Unit, "");
                if (cbWRight.Items.Contains(ht["border-right-width"].ToString()))
                {
                    cbWRight.SelectedItem = ht["border-right-width"].ToString();
                }
                else
                {
                    cbWRight.Text = Unit;
                }
               
                if (!cbWRight.Items.Contains(ht["border-right-width"].ToString()) && cbWRightUnit.Items.Contains(Size))
                {
                    cbWRightUnit.SelectedItem = Size;
                    cbWRightUnit.Enabled = true;
                }
                cbWidth.Checked = false;
                cbWBottom.Enabled = true;
                cbWLeft.Enabled = true;
                cbWRight.Enabled = true;
            }
            if (ht.ContainsKey("border-bottom-width"))
            {
                Unit = ReplaceUnit(ht["border-bottom-width"].ToString());
                Size = ht["border-bottom-width"].ToString().Replace(Unit,"");
                if (cbWBottom.Items.Contains(ht["border-bottom-width"].ToString()))
                {
                    cbWBottom.SelectedItem = ht["border-bottom-width"].ToString();
                }
                else
                {
                    cbWBottom.Text = Unit;
                }
               
                if (!cbWBottom.Items.Contains(ht["border-bottom-width"].ToString()) && cbWBottomUnit.Items.Contains(Size))
                {
                    cbWBottomUnit.SelectedItem = Size;
                    cbWBottomUnit.Enabled = true;
                }
                cbWidth.Checked = false;
                cbWBottom.Enabled = true;
                cbWLeft.Enabled = true;
                cbWRight.Enabled = true;
            }
            if (ht.ContainsKey("border-left-width"))
            {
                Unit = ReplaceUnit(ht["border-left-width"].ToString());
                Size = ht["border-left-width"].ToString().Replace(Unit, "");
                if (cbWLeft.Items.Contains(ht["border-left-width"].ToString()))
                {
                    cbWLeft.SelectedItem = ht["border-left-width"].ToString();
                }
                else
                {
                    cbWLeft.Text = Unit;
                }
              
                if (!cbWLeft.Items.Contains(ht["border-left-width"].ToString()) && cbWLeftUnit.Items.Contains(Size))
                {
                    cbWLeftUnit.SelectedItem = Size;
                    cbWLeftUnit.Enabled = true;
                }
                cbWidth.Checked = false;
                cbWBottom.Enabled = true;
                cbWLeft.Enabled = true;
                cbWRight.Enabled = true;
            }

            // Compared on the raw stored strings, so "1px" and "1pt" differ and the sides stay
            // separate.
            if (ht.ContainsKey("border-top-width") && ht.ContainsKey("border-right-width") && ht.ContainsKey("border-bottom-width") &&
                ht.ContainsKey("border-left-width"))
            {
                Unit = ht["border-top-width"].ToString();
                if (ht["border-right-width"].ToString() == Unit &&
                    ht["border-bottom-width"].ToString() == Unit && ht["border-left-width"].ToString() == Unit)
                {
                    cbWidth.Checked = true;
                    cbWBottom.Enabled = false;
                    cbWLeft.Enabled = false;
                    cbWRight.Enabled = false;
                }
                else
                {
                    cbWidth.Checked = false;
                    cbWBottom.Enabled = true;
                    cbWLeft.Enabled = true;
                    cbWRight.Enabled = true;
                }
            }

           
            // Setting tbCTop raises tbCTop_TextChanged, which copies the color to the other three
            // boxes while cbColor is checked; the later keys overwrite those copies. cbColor is
            // not changed in this method, so the side boxes keep the Enabled state the designer
            // gave them.
            if (ht.ContainsKey("border-top-color"))
            {
                tbCTop.Text = ht["border-top-color"].ToString();

            }

            if (ht.ContainsKey("border-right-color"))
            {
                tbCRight.Text = ht["border-right-color"].ToString();

            }


            if (ht.ContainsKey("border-bottom-color"))
            {
                tbCBottom.Text = ht["border-bottom-color"].ToString();

            }
            if (ht.ContainsKey("border-left-color"))
            {
                tbCLeft.Text = ht["border-left-color"].ToString();

            }
        }

        /// <summary>
        /// Writes the controls into htCss key by key. A non-empty trimmed value is stored and an
        /// empty one removes the key, so clearing a box deletes that property. Styles and colors
        /// are stored as typed; widths get a unit appended by the rules below.
        /// </summary>
        public void UpdateCss(ref Hashtable htCss)
        {
            string top = cbSTop.Text.Trim();
            string bottom = cbSBottom.Text.Trim();
            string right = cbSRight.Text.Trim();
            string left = cbSLeft.Text.Trim();

            // topUnit is shared by all four width sides in the order top, bottom, right, left, so
            // the value one side leaves can feed the next.
            string topUnit = "";
            if (!string.IsNullOrEmpty(top))
            {
                if (htCss.ContainsKey("border-top-style"))
                {
                    htCss["border-top-style"] = top;
                }
                else
                {
                    htCss.Add("border-top-style", top);
                }
            }
            else
            {
                htCss.Remove("border-top-style");
            }
            if (!string.IsNullOrEmpty(bottom))
            {
                if (htCss.ContainsKey("border-bottom-style"))
                {
                    htCss["border-bottom-style"] = bottom;
                }
                else
                {
                    htCss.Add("border-bottom-style", bottom);
                }
            }
            else
            {
                htCss.Remove("border-bottom-style");
            }
            if (!string.IsNullOrEmpty(right))
            {
                if (htCss.ContainsKey("border-right-style"))
                {
                    htCss["border-right-style"] = right;
                }
                else
                {
                    htCss.Add("border-right-style", right);
                }
            }
            else
            {
                htCss.Remove("border-right-style");
            }

            if (!string.IsNullOrEmpty(left))
            {
                if (htCss.ContainsKey("border-left-style"))
                {
                    htCss["border-left-style"] = left;
                }
                else
                {
                    htCss.Add("border-left-style", left);
                }
            }
            else
            {
                htCss.Remove("border-left-style");
            }
                top = cbWTop.Text.Trim();
                // A disabled unit combo means the text is a keyword, blank or rejected input, so
                // nothing is appended and topUnit stays "".
                if (cbWTopUnit.Enabled)
                {
                     topUnit = cbWTopUnit.SelectedItem.ToString();
                }
                if (!string.IsNullOrEmpty(top))
                {
                    if (htCss.ContainsKey("border-top-width"))
                    {
                        htCss["border-top-width"] = top + topUnit;
                    }
                    else
                    {
                        htCss.Add("border-top-width", top + topUnit);
                    }
                }
                else
                {
                    htCss.Remove("border-top-width");
                }

                bottom = cbWBottom.Text.Trim();
                // With cbWidth checked and this side's unit combo disabled, topUnit keeps the
                // previous side's unit, so the top unit spreads to the copied values. Example: top
                // "2" with "pt" and bottom text copied as "2" gives "2pt". With cbWidth unchecked,
                // topUnit is reset so a keyword such as "thick" gets no suffix.
                if (cbWBottomUnit.Enabled)
                {
                    topUnit = cbWBottomUnit.SelectedItem.ToString();
                }
                else if (!cbWidth.Checked)
                {
                    topUnit = "";
                }
                if (!string.IsNullOrEmpty(bottom))
                {
                    if (htCss.ContainsKey("border-bottom-width"))
                    {
                        htCss["border-bottom-width"] = bottom + topUnit;
                    }
                    else
                    {
                        htCss.Add("border-bottom-width", bottom + topUnit);
                    }
                }
                else
                {
                    htCss.Remove("border-bottom-width");
                }

                right = cbWRight.Text.Trim();
                // Same carry-over rule as bottom; the unit of the nearest earlier side with an
                // enabled unit combo is the one carried.
                if (cbWRightUnit.Enabled)
                {
                    topUnit = cbWRightUnit.SelectedItem.ToString();
                }
                else if (!cbWidth.Checked)
                {
                    topUnit = "";
                }
                if (!string.IsNullOrEmpty(right))
                {
                    if (htCss.ContainsKey("border-right-width"))
                    {
                        htCss["border-right-width"] = right + topUnit;
                    }
                    else
                    {
                        htCss.Add("border-right-width", right + topUnit);
                    }
                }
                else
                {
                    htCss.Remove("border-right-width");
                }

                left = cbWLeft.Text.Trim();
                if (cbWLeftUnit.Enabled)
                {
                    topUnit = cbWLeftUnit.SelectedItem.ToString();
                }
                else if (!cbWidth.Checked)
                {
                    topUnit = "";
                }
                if (!string.IsNullOrEmpty(left))
                {
                    if (htCss.ContainsKey("border-left-width"))
                    {
                        htCss["border-left-width"] = left + topUnit;
                    }
                    else
                    {
                        htCss.Add("border-left-width", left + topUnit);
                    }
                }
                else
                {
                    htCss.Remove("border-left-width");
                }

                // Colors are stored as the trimmed text with no format check.
                top = tbCTop.Text.Trim();
                bottom = tbCBottom.Text.Trim();
                right = tbCRight.Text.Trim();
                left = tbCLeft.Text.Trim();
                if (!string.IsNullOrEmpty(top))
                {
                    if (htCss.ContainsKey("border-top-color"))
                    {
                        htCss["border-top-color"] = top;
                    }
                    else
                    {
                        htCss.Add("border-top-color", top);
                    }
                }
                else
                {
                    htCss.Remove("border-top-color");
                }
                if (!string.IsNullOrEmpty(bottom))
                {
                    if (htCss.ContainsKey("border-bottom-color"))
                    {
                        htCss["border-bottom-color"] = bottom;
                    }
                    else
                    {
                        htCss.Add("border-bottom-color", bottom);
                    }
                }
                else
                {
                    htCss.Remove("border-bottom-color");
                }
                if (!string.IsNullOrEmpty(right))
                {
                    if (htCss.ContainsKey("border-right-color"))
                    {
                        htCss["border-right-color"] = right;
                    }
                    else
                    {
                        htCss.Add("border-right-color", right);
                    }
                }
                else
                {
                    htCss.Remove("border-right-color");
                }
                if (!string.IsNullOrEmpty(left))
                {
                    if (htCss.ContainsKey("border-left-color"))
                    {
                        htCss["border-left-color"] = left;
                    }
                    else
                    {
                        htCss.Add("border-left-color", left);
                    }
                }
                else
                {
                    htCss.Remove("border-left-color");
                }

        }

        /// <summary>
        /// Removes the unit token that ends the value right after its number. Example: "12px" gives
        /// "12" and "50%" gives "50"; a keyword such as "inherit" comes back unchanged.
        /// </summary>
        private string ReplaceUnit(string value)
        {
            foreach (string unit in new string[] { "px", "pt", "in", "cm", "mm", "pc", "em", "ex", "%" })
            {
                // The length test keeps the digit index at zero or above, so "px" alone is
                // skipped. The digit test stops keywords from being cut: "thin" ends with "in" but
                // is preceded by 'h', so it is returned whole, while "1.5em" gives "1.5".
                if (value.Length > unit.Length && value.EndsWith(unit) && char.IsDigit(value[value.Length - unit.Length - 1]))
                {
                    return value.Substring(0, value.Length - unit.Length);
                }
            }
            return value;
        }

        /// <summary>
        /// Top is never disabled because it is the single input while all-same is on. Unchecking
        /// only re-enables the three combos; it neither copies nor clears their values.
        /// </summary>
        private void cbStyle_CheckedChanged(object sender, EventArgs e)
        {
            if (cbStyle.Checked)
            {
                cbSBottom.Enabled = false;
                cbSLeft.Enabled = false;
                cbSRight.Enabled = false;
            }
            else
            {
                cbSBottom.Enabled = true;
                cbSLeft.Enabled = true;
                cbSRight.Enabled = true;
            }
        }

        /// <summary>
        /// Unit combos are not touched here; their Enabled state follows what the width boxes
        /// contain.
        /// </summary>
        private void cbWidth_CheckedChanged(object sender, EventArgs e)
        {
            if (cbWidth.Checked)
            {
                cbWBottom.Enabled = false;
                cbWLeft.Enabled = false;
                cbWRight.Enabled = false;
            }
            else
            {
                cbWBottom.Enabled = true;
                cbWLeft.Enabled = true;
                cbWRight.Enabled = true;
            }
        }

        /// <summary>
        /// Only the text boxes are toggled; the color dialog opens from tbCTop alone.
        /// </summary>
        private void cbColor_CheckedChanged(object sender, EventArgs e)
        {
            if (cbColor.Checked)
            {
                tbCBottom.Enabled = false;
                tbCLeft.Enabled = false;
                tbCRight.Enabled = false;
            }
            else
            {
                tbCBottom.Enabled = true;
                tbCLeft.Enabled = true;
                tbCRight.Enabled = true;
            }
        }

        /// <summary>
        /// Runs for user picks and also for SelectedItem set in code, such as in BindSyle.
        /// </summary>
        private void cbSTop_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cbStyle.Checked)
            {
                cbSBottom.SelectedItem = cbSTop.SelectedItem;
                cbSLeft.SelectedItem = cbSTop.SelectedItem;
                cbSRight.SelectedItem = cbSTop.SelectedItem;
            }
        }

        /// <summary>
        /// TextUpdate fires only for edits the user types, not for Text set in code, so clearing
        /// cbSTop.Text below does not re-enter this handler.
        /// </summary>
        private void cbSTop_TextUpdate(object sender, EventArgs e)
        {
            if (cbStyle.Checked)
            {
                cbSBottom.Text = cbSTop.Text.Trim();
                cbSRight.Text = cbSTop.Text.Trim();
                cbSLeft.Text = cbSTop.Text.Trim();
            }

            // Accepts any prefix of a listed keyword, ignoring case, so partial typing passes:
            // "DA" matches "dashed", while "x" matches none. A failed check throws and is caught
            // right here, leading to one warning path that clears the top text.
            if (!string.IsNullOrEmpty(cbSTop.Text.Trim()))
            {
                try
                {
                    if (!cbSTop.Items.Cast<object>().Any(i => i.ToString().StartsWith(cbSTop.Text.Trim(), StringComparison.OrdinalIgnoreCase)))
                    {
                        throw new FormatException();
                    }
                }
                catch
                {
                    MessageBox.Show("请输入有效值!", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    cbSTop.Text = "";
                }
            }
        }

        /// <summary>
        /// Picking a keyword from the list raises this event, not TextUpdate, so the unit combo is
        /// disabled here.
        /// </summary>
        private void cbWTop_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cbWTop.SelectedIndex >= 0)
            {
                cbWTopUnit.Enabled = false;
            }
            if (cbWidth.Checked)
            {
                cbWLeft.SelectedItem = cbWTop.SelectedItem;
                cbWRight.SelectedItem = cbWTop.SelectedItem;
                cbWBottom.SelectedItem = cbWTop.SelectedItem;
            }
        }

        /// <summary>
        /// Typed top widths must parse as an int, such as "12"; "1.5" or any letter fails, so
        /// keywords can only be picked from the list. An empty box skips the check and leaves the
        /// unit combo as it was.
        /// </summary>
        private void cbWTop_TextUpdate(object sender, EventArgs e)
        {
            if (cbWidth.Checked)
            {
                cbWRight.Text = cbWTop.Text.Trim();
                cbWBottom.Text = cbWTop.Text.Trim();
                cbWLeft.Text = cbWTop.Text.Trim();
            }

            if (!string.IsNullOrEmpty(cbWTop.Text.Trim()))
            {
                try
                {
                    int.Parse(cbWTop.Text.Trim());
                }
                catch
                {
                    // On failure the text is cleared and the unit combo disabled, so UpdateCss
                    // appends no unit for this side.
                    MessageBox.Show("请输入有效值!", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    cbWTop.Text = "";
                    cbWTopUnit.Enabled = false;

                    return;
                }

                // On success the unit combo is enabled, so its selection ("px" unless changed) is
                // appended by UpdateCss.
                cbWTopUnit.Enabled = true;
            }
        }

        /// <summary>
        /// TextChanged also fires for Text set in code, so BindSyle and tbCTop_MouseDown get this
        /// copy too.
        /// </summary>
        private void tbCTop_TextChanged(object sender, EventArgs e)
        {
            if (cbColor.Checked)
            {
                tbCBottom.Text = tbCTop.Text.Trim();
                tbCRight.Text = tbCTop.Text.Trim();
                tbCLeft.Text = tbCTop.Text.Trim();
            }
        }

        /// <summary>
        /// Keeps the side unit lists in step while all-same is on; this also fires from the
        /// constructor when the top unit is preset to "px".
        /// </summary>
        private void cbWTopUnit_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cbWidth.Checked)
            {
                cbWBottomUnit.SelectedItem = cbWTopUnit.SelectedItem;
                cbWRightUnit.SelectedItem = cbWTopUnit.SelectedItem;
                cbWLeftUnit.SelectedItem = cbWTopUnit.SelectedItem;
            }
        }

        /// <summary>
        /// Any mouse press in tbCTop opens a color dialog; Cancel leaves the text unchanged.
        /// ColorTranslator.ToHtml turns the picked color into an HTML color string.
        /// </summary>
        private void tbCTop_MouseDown(object sender, MouseEventArgs e)
        {
            ColorDialog o = new ColorDialog();
            if (o.ShowDialog() != DialogResult.OK)
            {
                return;
            }
            tbCTop.Text = ColorTranslator.ToHtml(o.Color);

            if (cbColor.Checked)
            {

                tbCBottom.Text = tbCTop.Text;
                tbCLeft.Text = tbCTop.Text;
                tbCRight.Text = tbCTop.Text;
            }
        }

        /// <summary>
        /// Releases the designer container when disposing managed resources, then disposes the base
        /// control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. BindSyle relies on this start state: all three all-same checkboxes are
        /// checked, every right, bottom and left control is disabled, and each unit combo is a
        /// disabled DropDownList limited to the nine units. Among the side controls, only the top
        /// ones have event handlers attached.
        /// </summary>
        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.gbStyle = new System.Windows.Forms.GroupBox();
            this.cbSLeft = new System.Windows.Forms.ComboBox();
            this.cbSBottom = new System.Windows.Forms.ComboBox();
            this.cbSRight = new System.Windows.Forms.ComboBox();
            this.cbSTop = new System.Windows.Forms.ComboBox();
            this.cbStyle = new System.Windows.Forms.CheckBox();
            this.gbWidth = new System.Windows.Forms.GroupBox();
            this.cbWLeftUnit = new System.Windows.Forms.ComboBox();
            this.cbWBottomUnit = new System.Windows.Forms.ComboBox();
            this.cbWRightUnit = new System.Windows.Forms.ComboBox();
            this.cbWTopUnit = new System.Windows.Forms.ComboBox();
            this.cbWLeft = new System.Windows.Forms.ComboBox();
            this.cbWBottom = new System.Windows.Forms.ComboBox();
            this.cbWRight = new System.Windows.Forms.ComboBox();
            this.cbWTop = new System.Windows.Forms.ComboBox();
            this.cbWidth = new System.Windows.Forms.CheckBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.tbCLeft = new System.Windows.Forms.TextBox();
            this.tbCBottom = new System.Windows.Forms.TextBox();
            this.tbCRight = new System.Windows.Forms.TextBox();
            this.tbCTop = new System.Windows.Forms.TextBox();
            this.cbColor = new System.Windows.Forms.CheckBox();
            this.gbStyle.SuspendLayout();
            this.gbWidth.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(27, 74);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(47, 12);
            this.label1.TabIndex = 0;
            this.label1.Text = "Top(T):";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(27, 115);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(59, 12);
            this.label2.TabIndex = 1;
            this.label2.Text = "Right(R):";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(27, 163);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(65, 12);
            this.label3.TabIndex = 2;
            this.label3.Text = "Bottom(B):";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(27, 202);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(53, 12);
            this.label4.TabIndex = 3;
            this.label4.Text = "Left(L):";
            // 
            // gbStyle
            // 
            this.gbStyle.Controls.Add(this.cbSLeft);
            this.gbStyle.Controls.Add(this.cbSBottom);
            this.gbStyle.Controls.Add(this.cbSRight);
            this.gbStyle.Controls.Add(this.cbSTop);
            this.gbStyle.Controls.Add(this.cbStyle);
            this.gbStyle.Location = new System.Drawing.Point(92, 31);
            this.gbStyle.Name = "gbStyle";
            this.gbStyle.Size = new System.Drawing.Size(134, 200);
            this.gbStyle.TabIndex = 4;
            this.gbStyle.TabStop = false;
            this.gbStyle.Text = "Style";
            // 
            // cbSLeft
            // 
            this.cbSLeft.Enabled = false;
            this.cbSLeft.FormattingEnabled = true;
            this.cbSLeft.Items.AddRange(new object[] {
            "none",
            "dotted",
            "dashed",
            "solid",
            "double",
            "groove",
            "ridge",
            "inset",
            "outset"});
            this.cbSLeft.Location = new System.Drawing.Point(15, 168);
            this.cbSLeft.Name = "cbSLeft";
            this.cbSLeft.Size = new System.Drawing.Size(105, 20);
            this.cbSLeft.TabIndex = 4;
            // 
            // cbSBottom
            // 
            this.cbSBottom.Enabled = false;
            this.cbSBottom.FormattingEnabled = true;
            this.cbSBottom.Items.AddRange(new object[] {
            "none",
            "dotted",
            "dashed",
            "solid",
            "double",
            "groove",
            "ridge",
            "inset",
            "outset"});
            this.cbSBottom.Location = new System.Drawing.Point(15, 124);
            this.cbSBottom.Name = "cbSBottom";
            this.cbSBottom.Size = new System.Drawing.Size(105, 20);
            this.cbSBottom.TabIndex = 3;
            // 
            // cbSRight
            // 
            this.cbSRight.Enabled = false;
            this.cbSRight.FormattingEnabled = true;
            this.cbSRight.Items.AddRange(new object[] {
            "none",
            "dotted",
            "dashed",
            "solid",
            "double",
            "groove",
            "ridge",
            "inset",
            "outset"});
            this.cbSRight.Location = new System.Drawing.Point(15, 85);
            this.cbSRight.Name = "cbSRight";
            this.cbSRight.Size = new System.Drawing.Size(105, 20);
            this.cbSRight.TabIndex = 2;
            // 
            // cbSTop
            // 
            this.cbSTop.FormattingEnabled = true;
            this.cbSTop.Items.AddRange(new object[] {
            "none",
            "dotted",
            "dashed",
            "solid",
            "double",
            "groove",
            "ridge",
            "inset",
            "outset"});
            this.cbSTop.Location = new System.Drawing.Point(15, 40);
            this.cbSTop.Name = "cbSTop";
            this.cbSTop.Size = new System.Drawing.Size(105, 20);
            this.cbSTop.TabIndex = 1;
            this.cbSTop.SelectedIndexChanged += new System.EventHandler(this.cbSTop_SelectedIndexChanged);
            this.cbSTop.TextUpdate += new System.EventHandler(this.cbSTop_TextUpdate);
            // 
            // cbStyle
            // 
            this.cbStyle.AutoSize = true;
            this.cbStyle.Checked = true;
            this.cbStyle.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbStyle.Location = new System.Drawing.Point(15, 18);
            this.cbStyle.Name = "cbStyle";
            this.cbStyle.Size = new System.Drawing.Size(90, 16);
            this.cbStyle.TabIndex = 0;
            this.cbStyle.Text = "全部相同(S)";
            this.cbStyle.UseVisualStyleBackColor = true;
            this.cbStyle.CheckedChanged += new System.EventHandler(this.cbStyle_CheckedChanged);
            // 
            // gbWidth
            // 
            this.gbWidth.Controls.Add(this.cbWLeftUnit);
            this.gbWidth.Controls.Add(this.cbWBottomUnit);
            this.gbWidth.Controls.Add(this.cbWRightUnit);
            this.gbWidth.Controls.Add(this.cbWTopUnit);
            this.gbWidth.Controls.Add(this.cbWLeft);
            this.gbWidth.Controls.Add(this.cbWBottom);
            this.gbWidth.Controls.Add(this.cbWRight);
            this.gbWidth.Controls.Add(this.cbWTop);
            this.gbWidth.Controls.Add(this.cbWidth);
            this.gbWidth.Location = new System.Drawing.Point(232, 31);
            this.gbWidth.Name = "gbWidth";
            this.gbWidth.Size = new System.Drawing.Size(187, 200);
            this.gbWidth.TabIndex = 5;
            this.gbWidth.TabStop = false;
            this.gbWidth.Text = "Width";
            // 
            // cbWLeftUnit
            // 
            this.cbWLeftUnit.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbWLeftUnit.Enabled = false;
            this.cbWLeftUnit.FormattingEnabled = true;
            this.cbWLeftUnit.Items.AddRange(new object[] {
            "px",
            "pt",
            "in",
            "cm",
            "mm",
            "pc",
            "em",
            "ex",
            "%"});
            this.cbWLeftUnit.Location = new System.Drawing.Point(126, 168);
            this.cbWLeftUnit.Name = "cbWLeftUnit";
            this.cbWLeftUnit.Size = new System.Drawing.Size(54, 20);
            this.cbWLeftUnit.TabIndex = 8;
            // 
            // cbWBottomUnit
            // 
            this.cbWBottomUnit.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbWBottomUnit.Enabled = false;
            this.cbWBottomUnit.FormattingEnabled = true;
            this.cbWBottomUnit.Items.AddRange(new object[] {
            "px",
            "pt",
            "in",
            "cm",
            "mm",
            "pc",
            "em",
            "ex",
            "%"});
            this.cbWBottomUnit.Location = new System.Drawing.Point(126, 124);
            this.cbWBottomUnit.Name = "cbWBottomUnit";
            this.cbWBottomUnit.Size = new System.Drawing.Size(54, 20);
            this.cbWBottomUnit.TabIndex = 7;
            // 
            // cbWRightUnit
            // 
            this.cbWRightUnit.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbWRightUnit.Enabled = false;
            this.cbWRightUnit.FormattingEnabled = true;
            this.cbWRightUnit.Items.AddRange(new object[] {
            "px",
            "pt",
            "in",
            "cm",
            "mm",
            "pc",
            "em",
            "ex",
            "%"});
            this.cbWRightUnit.Location = new System.Drawing.Point(126, 85);
            this.cbWRightUnit.Name = "cbWRightUnit";
            this.cbWRightUnit.Size = new System.Drawing.Size(54, 20);
            this.cbWRightUnit.TabIndex = 6;
            // 
            // cbWTopUnit
            // 
            this.cbWTopUnit.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbWTopUnit.Enabled = false;
            this.cbWTopUnit.FormattingEnabled = true;
            this.cbWTopUnit.Items.AddRange(new object[] {
            "px",
            "pt",
            "in",
            "cm",
            "mm",
            "pc",
            "em",
            "ex",
            "%"});
            this.cbWTopUnit.Location = new System.Drawing.Point(126, 40);
            this.cbWTopUnit.Name = "cbWTopUnit";
            this.cbWTopUnit.Size = new System.Drawing.Size(54, 20);
            this.cbWTopUnit.TabIndex = 5;
            this.cbWTopUnit.SelectedIndexChanged += new System.EventHandler(this.cbWTopUnit_SelectedIndexChanged);
            // 
            // cbWLeft
            // 
            this.cbWLeft.Enabled = false;
            this.cbWLeft.FormattingEnabled = true;
            this.cbWLeft.Items.AddRange(new object[] {
            "thin",
            "medium",
            "thick"});
            this.cbWLeft.Location = new System.Drawing.Point(15, 168);
            this.cbWLeft.Name = "cbWLeft";
            this.cbWLeft.Size = new System.Drawing.Size(105, 20);
            this.cbWLeft.TabIndex = 4;
            // 
            // cbWBottom
            // 
            this.cbWBottom.Enabled = false;
            this.cbWBottom.FormattingEnabled = true;
            this.cbWBottom.Items.AddRange(new object[] {
            "thin",
            "medium",
            "thick"});
            this.cbWBottom.Location = new System.Drawing.Point(15, 124);
            this.cbWBottom.Name = "cbWBottom";
            this.cbWBottom.Size = new System.Drawing.Size(105, 20);
            this.cbWBottom.TabIndex = 3;
            // 
            // cbWRight
            // 
            this.cbWRight.Enabled = false;
            this.cbWRight.FormattingEnabled = true;
            this.cbWRight.Items.AddRange(new object[] {
            "thin",
            "medium",
            "thick"});
            this.cbWRight.Location = new System.Drawing.Point(15, 85);
            this.cbWRight.Name = "cbWRight";
            this.cbWRight.Size = new System.Drawing.Size(105, 20);
            this.cbWRight.TabIndex = 2;
            // 
            // cbWTop
            // 
            this.cbWTop.FormattingEnabled = true;
            this.cbWTop.Items.AddRange(new object[] {
            "thin",
            "medium",
            "thick"});
            this.cbWTop.Location = new System.Drawing.Point(15, 40);
            this.cbWTop.Name = "cbWTop";
            this.cbWTop.Size = new System.Drawing.Size(105, 20);
            this.cbWTop.TabIndex = 1;
            this.cbWTop.SelectedIndexChanged += new System.EventHandler(this.cbWTop_SelectedIndexChanged);
            this.cbWTop.TextUpdate += new System.EventHandler(this.cbWTop_TextUpdate);
            // 
            // cbWidth
            // 
            this.cbWidth.AutoSize = true;
            this.cbWidth.Checked = true;
            this.cbWidth.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbWidth.Location = new System.Drawing.Point(15, 18);
            this.cbWidth.Name = "cbWidth";
            this.cbWidth.Size = new System.Drawing.Size(90, 16);
            this.cbWidth.TabIndex = 0;
            this.cbWidth.Text = "全部相同(S)";
            this.cbWidth.UseVisualStyleBackColor = true;
            this.cbWidth.CheckedChanged += new System.EventHandler(this.cbWidth_CheckedChanged);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.tbCLeft);
            this.groupBox2.Controls.Add(this.tbCBottom);
            this.groupBox2.Controls.Add(this.tbCRight);
            this.groupBox2.Controls.Add(this.tbCTop);
            this.groupBox2.Controls.Add(this.cbColor);
            this.groupBox2.Location = new System.Drawing.Point(425, 31);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(134, 200);
            this.groupBox2.TabIndex = 5;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Color";
            // 
            // tbCLeft
            // 
            this.tbCLeft.Enabled = false;
            this.tbCLeft.Location = new System.Drawing.Point(15, 168);
            this.tbCLeft.Name = "tbCLeft";
            this.tbCLeft.Size = new System.Drawing.Size(100, 21);
            this.tbCLeft.TabIndex = 8;
            // 
            // tbCBottom
            // 
            this.tbCBottom.Enabled = false;
            this.tbCBottom.Location = new System.Drawing.Point(15, 124);
            this.tbCBottom.Name = "tbCBottom";
            this.tbCBottom.Size = new System.Drawing.Size(100, 21);
            this.tbCBottom.TabIndex = 7;
            // 
            // tbCRight
            // 
            this.tbCRight.Enabled = false;
            this.tbCRight.Location = new System.Drawing.Point(15, 84);
            this.tbCRight.Name = "tbCRight";
            this.tbCRight.Size = new System.Drawing.Size(100, 21);
            this.tbCRight.TabIndex = 6;
            // 
            // tbCTop
            // 
            this.tbCTop.Location = new System.Drawing.Point(15, 43);
            this.tbCTop.Name = "tbCTop";
            this.tbCTop.Size = new System.Drawing.Size(100, 21);
            this.tbCTop.TabIndex = 5;
            this.tbCTop.TextChanged += new System.EventHandler(this.tbCTop_TextChanged);
            this.tbCTop.MouseDown += new System.Windows.Forms.MouseEventHandler(this.tbCTop_MouseDown);
            // 
            // cbColor
            // 
            this.cbColor.AutoSize = true;
            this.cbColor.Checked = true;
            this.cbColor.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbColor.Location = new System.Drawing.Point(15, 18);
            this.cbColor.Name = "cbColor";
            this.cbColor.Size = new System.Drawing.Size(90, 16);
            this.cbColor.TabIndex = 0;
            this.cbColor.Text = "全部相同(S)";
            this.cbColor.UseVisualStyleBackColor = true;
            this.cbColor.CheckedChanged += new System.EventHandler(this.cbColor_CheckedChanged);
            // 
            // CssStyle_Border
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.gbWidth);
            this.Controls.Add(this.gbStyle);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Name = "CssStyle_Border";
            this.Size = new System.Drawing.Size(574, 323);
            this.gbStyle.ResumeLayout(false);
            this.gbStyle.PerformLayout();
            this.gbWidth.ResumeLayout(false);
            this.gbWidth.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
