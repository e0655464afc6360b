/*
 * A WinForms panel that edits the box properties of one CSS rule: width, height, float, clear, and
 * padding and margin given either as one shorthand value or side by side. The constructor loads a
 * property table into the controls through BindStyle, and the owner later calls UpdateCss to write
 * the edited values into a table it supplies. Each size box is paired with a unit list that stays
 * disabled until the box holds a whole number typed by the user or a value loaded with a known
 * unit, and only an enabled unit is appended on write. The "all the same" check boxes decide
 * whether the top value is copied to the other sides and whether shorthand or per-side keys are
 * written.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Windows.Forms;

namespace SolteVex
{
    public partial class CssStyle_Square : UserControl
    {
        /// <summary>
        /// Property table read by BindStyle. Keys are lower-case CSS property names, and values are
        /// read through ToString.
        /// </summary>
        private Hashtable ht;
        public CssStyle_Square(Hashtable _ht)
        {
            ht = _ht;
            InitializeComponent();
            // Every unit list is preselected to "px" so that its SelectedItem is never null once a
            // text handler or BindStyle enables it, which UpdateCss relies on when it calls
            // SelectedItem.ToString(). The lists are still disabled here, so the selection change
            // on cbTopUnit and cbMTopUnit does not spread to the other sides.
            cbWidthUnit.SelectedItem = "px";
            cbHeightUnit.SelectedItem = "px";
            cbTopUnit.SelectedItem = "px";
            cbBottomUnit.SelectedItem = "px";
            cbRightUnit.SelectedItem = "px";
            cbLeftUnit.SelectedItem = "px";
            cbMTopUnit.SelectedItem = "px";
            cbMBottomUnit.SelectedItem = "px";
            cbMRightUnit.SelectedItem = "px";
            cbMLeftUnit.SelectedItem = "px";
            // BindStyle runs after the defaults so that units loaded from the table replace "px".
            BindStyle();
        }

        /// <summary>
        /// Splits each stored value into a number and a unit. For "12px", ReplaceUnit gives "12",
        /// and removing "12" from "12px" leaves "px", so the box shows 12 and the unit list is set
        /// to px and enabled. A value with no known unit, such as "12" or "inherit", leaves unit
        /// empty, so the list keeps px but stays disabled, and UpdateCss later writes the value
        /// without a unit.
        /// </summary>
        private void BindStyle()
        {
            string value = "";
            string unit = "";
            if (ht.ContainsKey("width"))
            {
                value = ReplaceUnit(ht["width"].ToString());
                unit = ht["width"].ToString().Replace(value, "");
                // "auto" is a list item, so it is selected as a whole. Selecting it raises
                // SelectedIndexChanged, which keeps the unit list disabled.
                if (cbWidth.Items.Contains(ht["width"].ToString()))
                {
                    cbWidth.SelectedItem = ht["width"].ToString();
                }
                else
                {
                    cbWidth.Text = value;
                }
                // An empty unit is never found, because the list has no empty item. The list then
                // stays disabled with its "px" default.
                if (cbWidthUnit.Items.Contains(unit))
                {
                    cbWidthUnit.SelectedItem = unit;
                    cbWidthUnit.Enabled = true;
                }
            }

            if (ht.ContainsKey("height"))
            {
                value = ReplaceUnit(ht["height"].ToString());
                unit = ht["height"].ToString().Replace(value, "");
                if (cbHeight.Items.Contains(ht["height"].ToString()))
                {
                    cbHeight.SelectedItem = ht["height"].ToString();
                }
                else
                {
                    cbHeight.Text = value;
                }
                if (cbHeightUnit.Items.Contains(unit))
                {
                    cbHeightUnit.SelectedItem = unit;
                    cbHeightUnit.Enabled = true;
                }
            }

            // Float and clear have no unit. A value that is not in the list is still shown as free
            // text, so it survives a round trip through UpdateCss.
            if (ht.ContainsKey("float"))
            {
                if (cbFloat.Items.Contains(ht["float"].ToString()))
                {
                    cbFloat.SelectedItem = ht["float"].ToString();
                }
                else
                {
                    cbFloat.Text = ht["float"].ToString();
                }
            }

            if (ht.ContainsKey("clear"))
            {
                if (cbClear.Items.Contains(ht["clear"].ToString()))
                {
                    cbClear.SelectedItem = ht["clear"].ToString();
                }
                else
                {
                    cbClear.Text = ht["clear"].ToString();
                }
            }

            // The shorthand is copied to all four sides first, and the per-side keys below then
            // override single sides. For padding "5px" with padding-left "2em", the left box ends
            // with 2 and em, and the other three boxes end with 5 and px.
            if (ht.ContainsKey("padding"))
            {
                value = ReplaceUnit(ht["padding"].ToString());
                unit = ht["padding"].ToString().Replace(value, "");
                cbTop.Text = value;
                if (cbTopUnit.Items.Contains(unit))
                {
                    // SelectedItem is set before Enabled becomes true, so cbTopUnit's handler does
                    // not copy this unit to the other sides at this moment.
                    cbTopUnit.SelectedItem = unit;
                    cbTopUnit.Enabled = true;
                }
                cbRight.Text = value;
                if (cbRightUnit.Items.Contains(unit))
                {
                    cbRightUnit.SelectedItem = unit;
                    cbRightUnit.Enabled = true;
                }
                cbBottom.Text = value;
                if (cbBottomUnit.Items.Contains(unit))
                {
                    cbBottomUnit.SelectedItem = unit;
                    cbBottomUnit.Enabled = true;
                }
                cbLeft.Text = value;
                if (cbLeftUnit.Items.Contains(unit))
                {
                    cbLeftUnit.SelectedItem = unit;
                    cbLeftUnit.Enabled = true;
                } 
            }
            if (ht.ContainsKey("padding-top"))
            {
                value = ReplaceUnit(ht["padding-top"].ToString());
                unit = ht["padding-top"].ToString().Replace(value, "");
                cbTop.Text = value;
                if (cbTopUnit.Items.Contains(unit))
                {
                    cbTopUnit.SelectedItem = unit;
                    cbTopUnit.Enabled = true;
                }
            }
            if (ht.ContainsKey("padding-left"))
            {
                value = ReplaceUnit(ht["padding-left"].ToString());
                unit = ht["padding-left"].ToString().Replace(value, "");
                cbLeft.Text = value;
                if (cbLeftUnit.Items.Contains(unit))
                {
                    cbLeftUnit.SelectedItem = unit;
                    cbLeftUnit.Enabled = true;
                }
            }
            if (ht.ContainsKey("padding-bottom"))
            {
                value = ReplaceUnit(ht["padding-bottom"].ToString());
                unit = ht["padding-bottom"].ToString().Replace(value, "");
                cbBottom.Text = value;
                if (cbBottomUnit.Items.Contains(unit))
                {
                    cbBottomUnit.SelectedItem = unit;
                    cbBottomUnit.Enabled = true;
                }
            }
            if (ht.ContainsKey("padding-right"))
            {
                value = ReplaceUnit(ht["padding-right"].ToString());
                unit = ht["padding-right"].ToString().Replace(value, "");
                cbRight.Text = value;
                if (cbRightUnit.Items.Contains(unit))
                {
                    cbRightUnit.SelectedItem = unit;
                    cbRightUnit.Enabled = true;
                }
            }
            // Any per-side key clears "all the same", which raises CheckedChanged and enables the
            // right, bottom and left boxes. With only the shorthand, or nothing at all, the box
            // stays checked and those three boxes stay disabled.
            if (ht.ContainsKey("padding-top") || ht.ContainsKey("padding-left") || ht.ContainsKey("padding-bottom") || ht.ContainsKey("padding-right"))
            {
                cbPadding.Checked = false;
            }
            else
            {
                cbPadding.Checked = true;
            }
            // Margin is loaded in the same order and by the same rules as padding, so per-side
            // margin keys override the shorthand.
            if (ht.ContainsKey("margin"))
            {
                value = ReplaceUnit(ht["margin"].ToString());
                unit = ht["margin"].ToString().Replace(value, "");
                cbMTop.Text = value;
                if (cbMTopUnit.Items.Contains(unit))
                {
                    cbMTopUnit.SelectedItem = unit;
                    cbMTopUnit.Enabled = true;
                }
                cbMRight.Text = value;
                if (cbMRightUnit.Items.Contains(unit))
                {
                    cbMRightUnit.SelectedItem = unit;
                    cbMRightUnit.Enabled = true;
                }
                cbMBottom.Text = value;
                if (cbMBottomUnit.Items.Contains(unit))
                {
                    cbMBottomUnit.SelectedItem = unit;
                    cbMBottomUnit.Enabled = true;
                }
                cbMLeft.Text = value;
                if (cbMLeftUnit.Items.Contains(unit))
                {
                    cbMLeftUnit.SelectedItem = unit;
                    cbMLeftUnit.Enabled = true;
                } 
            }
            if (ht.ContainsKey("margin-top"))
            {
                value = ReplaceUnit(ht["margin-top"].ToString());
                unit = ht["margin-top"].ToString().Replace(value, "");
                cbMTop.Text = value;
                if (cbMTopUnit.Items.Contains(unit))
                {
                    cbMTopUnit.SelectedItem = unit;
                    cbMTopUnit.Enabled = true;
                }
            }
            if (ht.ContainsKey("margin-left"))
            {
                value = ReplaceUnit(ht["margin-left"].ToString());
                unit = ht["margin-left"].ToString().Replace(value, "");
                cbMLeft.Text = value;
                if (cbMLeftUnit.Items.Contains(unit))
                {
                    cbMLeftUnit.SelectedItem = unit;
                    cbMLeftUnit.Enabled = true;
                }
            }
            if (ht.ContainsKey("margin-bottom"))
            {
                value = ReplaceUnit(ht["margin-bottom"].ToString());
                unit = ht["margin-bottom"].ToString().Replace(value, "");
                cbMBottom.Text = value;
                if (cbMBottomUnit.Items.Contains(unit))
                {
                    cbMBottomUnit.SelectedItem = unit;
                    cbMBottomUnit.Enabled = true;
                }
            }
            if (ht.ContainsKey("margin-right"))
            {
                value = ReplaceUnit(ht["margin-right"].ToString());
                unit = ht["margin-right"].ToString().Replace(value, "");
                cbMRight.Text = value;
                if (cbMRightUnit.Items.Contains(unit))
                {
                    cbMRightUnit.SelectedItem = unit;
                    cbMRightUnit.Enabled = true;
                }
            }
            // The margin check box follows the same rule as padding: any per-side key unchecks it.
            if (ht.ContainsKey("margin-top") || ht.ContainsKey("margin-left") || ht.ContainsKey("margin-bottom") || ht.ContainsKey("margin-right"))
            {
                cbMargin.Checked = false;
            }
            else
            {
                cbMargin.Checked = true;
            }
        }

        /// <summary>
        /// Writes each edited value into htCss as the trimmed text plus the selected unit when that
        /// unit list is enabled, adding the key or overwriting it. For example, a width box holding
        /// "100" with its unit enabled on "%" writes width=100%, while picking "auto" disables the
        /// unit and writes width=auto. Keys that this panel does not handle are left as they are.
        /// </summary>
        public void UpdateCss(ref Hashtable htCss)
        {
            string cssName = "";
            string attrName = "";
            string value = "";
            cssName = cbWidth.Text.Trim();
            attrName = "";
            // A disabled unit list contributes nothing, so attrName must be reset to empty for
            // each property before this check.
            if (cbWidthUnit.Enabled)
            {
                attrName = cbWidthUnit.SelectedItem.ToString();
            }
            // An empty width box removes the key. Hashtable.Remove does nothing when the key is
            // absent.
            if (!string.IsNullOrEmpty(cssName))
            {
                if (htCss.ContainsKey("width"))
                {
                    htCss["width"] = cssName + attrName;
                }
                else
                {
                    htCss.Add("width", cssName + attrName);
                }
            }
            else
            {
                htCss.Remove("width");
            }

            cssName = cbHeight.Text.Trim();
            attrName = "";
            if (cbHeightUnit.Enabled)
            {
                attrName = cbHeightUnit.SelectedItem.ToString();
            }
            if (!string.IsNullOrEmpty(cssName))
            {
                if (htCss.ContainsKey("height"))
                {
                    htCss["height"] = cssName + attrName;
                }
                else
                {
                    htCss.Add("height", cssName + attrName);
                }
            }
            else
            {
                htCss.Remove("height");
            }

            // Float and clear are written as plain text with no unit, and an empty box removes the
            // key.
            cssName = cbFloat.Text.Trim();
            if (!string.IsNullOrEmpty(cssName))
            {
                if (htCss.ContainsKey("float"))
                {
                    htCss["float"] = cssName;
                }
                else
                {
                    htCss.Add("float", cssName);
                }
            }
            else
            {
                htCss.Remove("float");
            }

            cssName = cbClear.Text.Trim();
            if (!string.IsNullOrEmpty(cssName))
            {
                if (htCss.ContainsKey("clear"))
                {
                    htCss["clear"] = cssName;
                }
                else
                {
                    htCss.Add("clear", cssName);
                }
            }
            else
            {
                htCss.Remove("clear");
            }

            // With "all the same" checked, only the top box is used, and it becomes the padding
            // shorthand. Per-side padding keys already in htCss are not changed by this branch.
            if (cbPadding.Checked)
            {
                cssName = cbTop.Text.Trim();
                attrName = "";
                if (cbTopUnit.Enabled)
                {
                    attrName = cbTopUnit.SelectedItem.ToString();
                }
                if (!string.IsNullOrEmpty(cssName))
                {
                    if (htCss.ContainsKey("padding"))
                    {
                        htCss["padding"] = cssName + attrName;
                    }
                    else
                    {
                        htCss.Add("padding", cssName + attrName);
                    }
                }
                else
                {
                    htCss.Remove("padding");
                }
            }
            else
            {
                // When the box is unchecked, each side is written to its own key, and an empty
                // side removes that key. The padding shorthand key is not changed by this branch.
                cssName = cbTop.Text.Trim();
                attrName = "";
                if (cbTopUnit.Enabled)
                {
                    attrName = cbTopUnit.SelectedItem.ToString();
                }
                if (!string.IsNullOrEmpty(cssName))
                {
                    if (htCss.ContainsKey("padding-top"))
                    {
                        htCss["padding-top"] = cssName + attrName;
                    }
                    else
                    {
                        htCss.Add("padding-top", cssName + attrName);
                    }
                }
                else
                {
                    htCss.Remove("padding-top");
                }
                cssName = cbRight.Text.Trim();
                attrName = "";
                if (cbRightUnit.Enabled)
                {
                    attrName = cbRightUnit.SelectedItem.ToString();
                }
                if (!string.IsNullOrEmpty(cssName))
                {
                    if (htCss.ContainsKey("padding-right"))
                    {
                        htCss["padding-right"] = cssName + attrName;
                    }
                    else
                    {
                        htCss.Add("padding-right", cssName + attrName);
                    }
                }
                else
                {
                    htCss.Remove("padding-right");
                }
                cssName = cbBottom.Text.Trim();
                attrName = "";
                if (cbBottomUnit.Enabled)
                {
                    attrName = cbBottomUnit.SelectedItem.ToString();
                }
                if (!string.IsNullOrEmpty(cssName))
                {
                    if (htCss.ContainsKey("padding-bottom"))
                    {
                        htCss["padding-bottom"] = cssName + attrName;
                    }
                    else
                    {
                        htCss.Add("padding-bottom", cssName + attrName);
                    }
                }
                else
                {
                    htCss.Remove("padding-bottom");
                }
                cssName = cbLeft.Text.Trim();
                attrName = "";
                if (cbLeftUnit.Enabled)
                {
                    attrName = cbLeftUnit.SelectedItem.ToString();
                }
                if (!string.IsNullOrEmpty(cssName))
                {
                    if (htCss.ContainsKey("padding-left"))
                    {
                        htCss["padding-left"] = cssName + attrName;
                    }
                    else
                    {
                        htCss.Add("padding-left", cssName + attrName);
                    }
                }
                else
                {
                    htCss.Remove("padding-left");
                }
            }
            // Margin is written like padding, except that an empty box skips the key. An existing
            // margin entry therefore stays in the table instead of being removed.
            if (cbMargin.Checked)
            {
                cssName = cbMTop.Text.Trim();
                if (!string.IsNullOrEmpty(cssName))
                {
                    attrName = "";
                    if (cbMTopUnit.Enabled)
                    {
                        attrName = cbMTopUnit.SelectedItem.ToString();
                    }
                    if (htCss.ContainsKey("margin"))
                    {
                        htCss["margin"] = cssName + attrName;
                    }
                    else
                    {
                        htCss.Add("margin", cssName + attrName);
                    }
                }
            }
            else
            {
                // Each side is handled independently. A side whose unit list was never enabled is
                // written as its bare text.
                cssName = cbMTop.Text.Trim();
                if (!string.IsNullOrEmpty(cssName))
                {
                    attrName = "";
                    if (cbMTopUnit.Enabled)
                    {
                        attrName = cbMTopUnit.SelectedItem.ToString();
                    }
                    if (htCss.ContainsKey("margin-top"))
                    {
                        htCss["margin-top"] = cssName + attrName;
                    }
                    else
                    {
                        htCss.Add("margin-top", cssName + attrName);
                    }
                }
                cssName = cbMRight.Text.Trim();
                if (!string.IsNullOrEmpty(cssName))
                {
                    attrName = "";
                    if (cbMRightUnit.Enabled)
                    {
                        attrName = cbMRightUnit.SelectedItem.ToString();
                    }
                    if (htCss.ContainsKey("margin-right"))
                    {
                        htCss["margin-right"] = cssName + attrName;
                    }
                    else
                    {
                        htCss.Add("margin-right", cssName + attrName);
                    }
                }
                cssName = cbMBottom.Text.Trim();
                if (!string.IsNullOrEmpty(cssName))
                {
                    attrName = "";
                    if (cbMBottomUnit.Enabled)
                    {
                        attrName = cbMBottomUnit.SelectedItem.ToString();
                    }
                    if (htCss.ContainsKey("margin-bottom"))
                    {
                        htCss["margin-bottom"] = cssName + attrName;
                    }
                    else
                    {
                        htCss.Add("margin-bottom", cssName + attrName);
                    }
                }
                cssName = cbMLeft.Text.Trim();
                if (!string.IsNullOrEmpty(cssName))
                {
                    attrName = "";
                    if (cbMLeftUnit.Enabled)
                    {
                        attrName = cbMLeftUnit.SelectedItem.ToString();
                    }
                    if (htCss.ContainsKey("margin-left"))
                    {
                        htCss["margin-left"] = cssName + attrName;
                    }
                    else
                    {
                        htCss.Add("margin-left", cssName + attrName);
                    }
                }
            }
        }

        /// <summary>
        /// Removes the unit token that ends the value right after its number, leaving the number.
        /// Example: "12em" gives "12". A keyword such as "auto" or "inherit" comes back unchanged.
        /// </summary>
        private string ReplaceUnit(string value)
        {
            // The digit test keeps words from being cut: "thin" ends with "in", but 'h' is not a
            // digit, so it comes back whole. The length test keeps the index from going below
            // zero, so a bare "px" is not stripped. No unit here is the ending of another, so the
            // order of the list does not change the result.
            foreach (string unit in new string[] { "px", "pt", "in", "cm", "mm", "pc", "em", "ex", "%" })
            {
                if (value.Length > unit.Length && value.EndsWith(unit) && char.IsDigit(value[value.Length - unit.Length - 1]))
                {
                    return value.Substring(0, value.Length - unit.Length);
                }
            }
            return value;
        }

        /// <summary>
        /// Fires when an item such as "auto" is picked from the list. A keyword takes no unit, so
        /// the unit list is disabled and UpdateCss writes the keyword alone.
        /// </summary>
        private void cbWidth_SelectedIndexChanged(object sender, EventArgs e)
        {
            cbWidthUnit.Enabled = false;
        }

        /// <summary>
        /// Typed text is checked with int.Parse after trimming. Text such as "12" or "-3" is
        /// accepted and enables the unit list. Decimals such as "1.5", words, and numbers beyond
        /// the Int32 range are rejected, because OverflowException is caught too; rejection shows a
        /// warning, clears the box and disables the unit list. An empty box leaves the unit list as
        /// it was.
        /// </summary>
        private void cbWidth_TextUpdate(object sender, EventArgs e)
        {
            if (!string.IsNullOrEmpty(cbWidth.Text.Trim()))
            {
                try
                {
                    int i;
                    i = int.Parse(cbWidth.Text.Trim());
                }
                catch
                {
                    MessageBox.Show("请输入有效值!", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    cbWidth.Text = "";
                    cbWidthUnit.Enabled = false;
                    return;
                }
                cbWidthUnit.Enabled = true;
            }
        }

        /// <summary>
        /// Same rule as cbWidth_SelectedIndexChanged: picking a list item such as "auto" disables
        /// the height unit.
        /// </summary>
        private void cbHeight_SelectedIndexChanged(object sender, EventArgs e)
        {
            cbHeightUnit.Enabled = false;
        }

        /// <summary>
        /// Same whole-number check as cbWidth_TextUpdate, applied to the height box and its unit
        /// list.
        /// </summary>
        private void cbHeight_TextUpdate(object sender, EventArgs e)
        {
            if (!string.IsNullOrEmpty(cbHeight.Text.Trim()))
            {
                try
                {
                    int i;
                    i = int.Parse(cbHeight.Text.Trim());
                }
                catch
                {
                    MessageBox.Show("请输入有效值!", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    cbHeight.Text = "";
                    cbHeightUnit.Enabled = false;
                    return;
                }
                cbHeightUnit.Enabled = true;
            }
        }

        /// <summary>
        /// Checked means one value for every side, so the right, bottom and left boxes are locked
        /// and follow the top box. Unchecked unlocks them for separate values. Their unit lists are
        /// not changed here; they follow their own boxes' text handlers.
        /// </summary>
        private void cbPadding_CheckedChanged(object sender, EventArgs e)
        {
            if (!cbPadding.Checked)
            {
                cbRight.Enabled = true;
                cbBottom.Enabled = true;
                cbLeft.Enabled = true;
            }
            else
            {
                cbRight.Enabled = false;
                cbBottom.Enabled = false;
                cbLeft.Enabled = false;
            }
        }

        /// <summary>
        /// Same locking rule as cbPadding_CheckedChanged, applied to the right, bottom and left
        /// margin boxes.
        /// </summary>
        private void cbMargin_CheckedChanged(object sender, EventArgs e)
        {
            if (!cbMargin.Checked)
            {
                cbMRight.Enabled = true;
                cbMBottom.Enabled = true;
                cbMLeft.Enabled = true;
            }
            else
            {
                cbMRight.Enabled = false;
                cbMBottom.Enabled = false;
                cbMLeft.Enabled = false;
            }
        }

        /// <summary>
        /// With "all the same" checked, the trimmed top text is copied to the other three sides
        /// before it is validated. The check that follows uses the same rules as cbWidth_TextUpdate
        /// and enables or disables only the top unit list.
        /// </summary>
        private void cbTop_TextUpdate(object sender, EventArgs e)
        {
            if (cbPadding.Checked)
            {
                cbRight.Text = cbTop.Text.Trim();
                cbBottom.Text = cbTop.Text.Trim();
                cbLeft.Text = cbTop.Text.Trim();
            }
            if (!string.IsNullOrEmpty(cbTop.Text.Trim()))
            {
                try
                {
                    int i;
                    i = int.Parse(cbTop.Text.Trim());
                }
                catch
                {
                    MessageBox.Show("请输入有效值!", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    cbTop.Text = "";
                    cbTopUnit.Enabled = false;
                    return;
                }
                cbTopUnit.Enabled = true;
            }
        }

        /// <summary>
        /// Same mirroring and validation order as cbTop_TextUpdate, applied to the margin boxes.
        /// </summary>
        private void cbMTop_TextUpdate(object sender, EventArgs e)
        {
            if (cbMargin.Checked)
            {
                cbMRight.Text = cbMTop.Text.Trim();
                cbMBottom.Text = cbMTop.Text.Trim();
                cbMLeft.Text = cbMTop.Text.Trim();
            }
            if (!string.IsNullOrEmpty(cbMTop.Text.Trim()))
            {
                try
                {
                    int i;
                    i = int.Parse(cbMTop.Text.Trim());
                }
                catch
                {
                    MessageBox.Show("请输入有效值!", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    cbMTop.Text = "";
                    cbMTopUnit.Enabled = false;
                    return;
                }
                cbMTopUnit.Enabled = true;
            }
        }

        /// <summary>
        /// Side boxes can only be edited while "all the same" is unchecked, so this handler
        /// validates its own box and enables or disables only its own unit list.
        /// </summary>
        private void cbRight_TextUpdate(object sender, EventArgs e)
        {
            if (!string.IsNullOrEmpty(cbRight.Text.Trim()))
            {
                try
                {
                    int i;
                    i = int.Parse(cbRight.Text.Trim());
                }
                catch
                {
                    MessageBox.Show("请输入有效值!", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    cbRight.Text = "";
                    cbRightUnit.Enabled = false;
                    return;
                }
                cbRightUnit.Enabled = true;
            }
        }

        /// <summary>
        /// Same whole-number check as cbRight_TextUpdate, applied to the bottom padding box.
        /// </summary>
        private void cbBottom_TextUpdate(object sender, EventArgs e)
        {
            if (!string.IsNullOrEmpty(cbBottom.Text.Trim()))
            {
                try
                {
                    int i;
                    i = int.Parse(cbBottom.Text.Trim());
                }
                catch
                {
                    MessageBox.Show("请输入有效值!", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    cbBottom.Text = "";
                    cbBottomUnit.Enabled = false;
                    return;
                }
                cbBottomUnit.Enabled = true;
            }
        }

        /// <summary>
        /// Same whole-number check as cbRight_TextUpdate, applied to the left padding box.
        /// </summary>
        private void cbLeft_TextUpdate(object sender, EventArgs e)
        {
            if (!string.IsNullOrEmpty(cbLeft.Text.Trim()))
            {
                try
                {
                    int i;
                    i = int.Parse(cbLeft.Text.Trim());
                }
                catch
                {
                    MessageBox.Show("请输入有效值!", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    cbLeft.Text = "";
                    cbLeftUnit.Enabled = false;
                    return;
                }
                cbLeftUnit.Enabled = true;
            }
        }

        /// <summary>
        /// Copies the top unit to the other sides only while the top list is enabled and "all the
        /// same" is checked. While the list is disabled, as during construction, the other sides
        /// keep their own selection.
        /// </summary>
        private void cbTopUnit_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cbTopUnit.Enabled && cbPadding.Checked)
            {
                cbRightUnit.SelectedItem = cbTopUnit.SelectedItem;
                cbBottomUnit.SelectedItem = cbTopUnit.SelectedItem;
                cbLeftUnit.SelectedItem = cbTopUnit.SelectedItem;
            }
        }

        /// <summary>
        /// Same rule as cbTopUnit_SelectedIndexChanged, applied to the margin unit lists.
        /// </summary>
        private void cbMTopUnit_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cbMTopUnit.Enabled && cbMargin.Checked)
            {
                cbMRightUnit.SelectedItem = cbMTopUnit.SelectedItem;
                cbMBottomUnit.SelectedItem = cbMTopUnit.SelectedItem;
                cbMLeftUnit.SelectedItem = cbMTopUnit.SelectedItem;
            }
        }
    }
}
