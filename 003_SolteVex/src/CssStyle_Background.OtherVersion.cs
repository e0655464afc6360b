/*
 * Edits the CSS background properties of a style held in a Hashtable. The constructor loads the
 * table's background-color, -image, -repeat, -attachment and -position entries into the controls.
 * UpdateCss writes the controls back into whichever table the caller passes, adding, overwriting
 * or removing each key. Background-position is split into an X and a Y combo, each paired with a
 * unit list that is enabled only for numeric values. The SelectedIndexChanged and TextUpdate
 * handlers keep that enabled state in step with what the user picks or types, and UpdateCss takes
 * a unit only from an enabled list.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace SolteVex
{
    public partial class CssStyle_Background : UserControl
    {
        /// <summary>
        /// Source table read once by BindStyle. UpdateCss does not touch it and writes to the table
        /// it is given instead.
        /// </summary>
        private Hashtable ht;
        public CssStyle_Background(Hashtable _ht)
        {
            ht = _ht;
            InitializeComponent();
            // Both unit lists start disabled on px. This must come after InitializeComponent,
            // which fills their items, and before BindStyle, which may select another unit and
            // enable the list.
            cbUnit1.Enabled = false;
            cbUnit1.SelectedItem = "px";
            cbUnit2.Enabled = false;
            cbUnit2.SelectedItem = "px";
            BindStyle();
        }

        /// <summary>
        /// Copies each present key into its control. A value that matches a list item is selected,
        /// and anything else is put in the combo's text so custom values are kept. Missing keys
        /// leave the control as built.
        /// </summary>
        private void BindStyle()
        {
            string value1 = "";
            string value2 = "";
            if (ht.ContainsKey("background-color"))
            {
                tbBackgroundcolor.Text = ht["background-color"].ToString();
            }
            if (ht.ContainsKey("background-image"))
            {
                tbBackgroundimage.Text = ht["background-image"].ToString();
            }
            if (ht.ContainsKey("background-repeat"))
            {
                if (cbBackgroundrepeat.Items.Contains(ht["background-repeat"].ToString()))
                { 
                    cbBackgroundrepeat.SelectedItem = ht["background-repeat"].ToString();
                }
                else
                {
                    cbBackgroundrepeat.Text = ht["background-repeat"].ToString();
                }
            }
            if (ht.ContainsKey("background-attachment"))
            {
                if (cbBackgroundattchment.Items.Contains(ht["background-attachment"].ToString()))
                {
                    cbBackgroundattchment.SelectedItem = ht["background-attachment"].ToString();
                }
                else
                {
                    cbBackgroundattchment.Text = ht["background-attachment"].ToString();
                }
            }
            if (ht.ContainsKey("background-position"))
            {
                // The value is trimmed and split on single spaces, and only one or two tokens are
                // handled. Three tokens, or a double space that yields an empty token, load
                // nothing.
                string[] aBackgroundposition = ht["background-position"].ToString().Trim().Split(' ');
                if (aBackgroundposition != null && aBackgroundposition.Length > 0)
                {
                    if (aBackgroundposition.Length == 2)
                    {
                        // ReplaceUnit strips the unit to give the number, and removing that number
                        // from the token leaves the unit. "10px" gives value1 "10" and value2
                        // "px", "50%" gives "50" and "%", and "center" stays whole with an empty
                        // value2.
                        value1 = ReplaceUnit(aBackgroundposition[0]);
                        value2 = aBackgroundposition[0].Replace(value1, "");
                        if (cbBackgroundpositionX.Items.Contains(value1))
                        {
                            // Selecting a list item raises SelectedIndexChanged, which enables
                            // cbUnit1 only for numeric items.
                            cbBackgroundpositionX.SelectedItem = value1;
                        }
                        else
                        {
                            cbBackgroundpositionX.Text = value1;
                        }
                        // An empty or unknown suffix leaves the unit list untouched, so a bare
                        // number is saved back without a unit.
                        if (cbUnit1.Items.Contains(value2))
                        {
                            cbUnit1.SelectedItem = value2;
                            cbUnit1.Enabled = true;
                        }

                        // The second token goes to the Y pair by the same split.
                        value1 = ReplaceUnit(aBackgroundposition[1]);
                        value2 = aBackgroundposition[1].Replace(value1, "");
                        if (cbBackgroundpositionY.Items.Contains(value1))
                        {
                            cbBackgroundpositionY.SelectedItem = value1;
                        }
                        else
                        {
                            cbBackgroundpositionY.Text = value1;
                        }
                        if (cbUnit2.Items.Contains(value2))
                        {
                            cbUnit2.SelectedItem = value2;
                            cbUnit2.Enabled = true;
                        }
                    }
                    else if (aBackgroundposition.Length == 1)
                    {
                        value1 = ReplaceUnit(aBackgroundposition[0]);
                        value2 = aBackgroundposition[0].Replace(value1, "");
                        if (cbBackgroundpositionX.Items.Contains(value1))
                        {
                            cbBackgroundpositionX.SelectedItem = value1;
                        }
                        else
                        {
                            cbBackgroundpositionX.Text = value1;
                        }
                        if (cbUnit1.Items.Contains(value2))
                        {
                            cbUnit1.SelectedItem = value2;
                            cbUnit1.Enabled = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Removes every occurrence of each unit name anywhere in the string, in the order listed,
        /// so "1.5em" becomes "1.5". Keyword values that contain none of these letter pairs pass
        /// through unchanged.
        /// </summary>
        private string ReplaceUnit(string value)
        {
            return value.Replace("px", "").Replace("pt", "").Replace("in", "").Replace("cm", "")
                .Replace("mm", "").Replace("pc", "").Replace("em", "").Replace("ex", "").Replace("%", "");
        }

        /// <summary>
        /// Any mouse press in the box opens a colour dialog. OK replaces the text with the HTML
        /// form from ColorTranslator.ToHtml, and Cancel keeps the old text.
        /// </summary>
        private void tbBackgroundcolor_MouseDown(object sender, MouseEventArgs e)
        {
            ColorDialog colorDialog = new ColorDialog();
            if (colorDialog.ShowDialog() == DialogResult.OK)
            {
                tbBackgroundcolor.Text = ColorTranslator.ToHtml(colorDialog.Color);
            }
        }

        /// <summary>
        /// Keeps only the part of the chosen path after the last backslash, wrapped as url(...), so
        /// "C:\img\bg.png" becomes "url(bg.png)". With no backslash, LastIndexOf returns -1 and the
        /// whole name is kept.
        /// </summary>
        private void tbBackgroundimage_MouseDown(object sender, MouseEventArgs e)
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();
            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                tbBackgroundimage.Text = "url(" + openFileDialog.FileName.Substring(openFileDialog.FileName.LastIndexOf("\\") + 1) + ")";
            }
        }

        /// <summary>
        /// Each property follows one rule: a trimmed non-empty value overwrites or adds its key,
        /// and an empty value removes the key. Hashtable.Remove does nothing when the key is
        /// absent.
        /// </summary>
        public void UpdateCss(ref Hashtable htCss)
        {
            string strCssValue = tbBackgroundcolor.Text.Trim();
            string strUnit = "";
            if (!string.IsNullOrEmpty(strCssValue))
            {
                if (htCss.ContainsKey("background-color"))
                {
                    htCss["background-color"] = strCssValue;
                }
                else
                {
                    htCss.Add("background-color", strCssValue);
                }
            }
            else
            {
                htCss.Remove("background-color");
            }

            strCssValue = tbBackgroundimage.Text.Trim();
            if (!string.IsNullOrEmpty(strCssValue))
            {
                if (htCss.ContainsKey("background-image"))
                {
                    htCss["background-image"] = strCssValue;
                }
                else
                {
                    htCss.Add("background-image", strCssValue);
                }
            }
            else
            {
                htCss.Remove("background-image");
            }

            strCssValue = cbBackgroundrepeat.Text.Trim();
            if (!string.IsNullOrEmpty(strCssValue))
            {
                if (htCss.ContainsKey("background-repeat"))
                {
                    htCss["background-repeat"] = strCssValue;
                }
                else
                {
                    htCss.Add("background-repeat", strCssValue);
                }
            }
            else
            {
                htCss.Remove("background-repeat");
            }

            strCssValue = cbBackgroundattchment.Text.Trim();
            if (!string.IsNullOrEmpty(strCssValue))
            {
                if (htCss.ContainsKey("background-attachment"))
                {
                    htCss["background-attachment"] = strCssValue;
                }
                else
                {
                    htCss.Add("background-attachment", strCssValue);
                }
            }
            else
            {
                htCss.Remove("background-attachment");
            }

            strCssValue = cbBackgroundpositionX.Text.Trim();
            // A unit is appended only when the value is non-empty and the unit list was enabled by
            // a numeric selection, a loaded unit or a valid typed number.
            if (!string.IsNullOrEmpty(strCssValue) && cbUnit1.Enabled)
            {
                strUnit = cbUnit1.SelectedItem.ToString();
            }
            string value1 = strCssValue + strUnit;
            strCssValue = cbBackgroundpositionY.Text.Trim();
            // Reset because strUnit may still hold the X unit.
            strUnit = "";
            if (!string.IsNullOrEmpty(strCssValue) && cbUnit2.Enabled)
            {
                strUnit = cbUnit2.SelectedItem.ToString();
            }
            string value2 = strCssValue + strUnit;
            // Both parts are joined with a space and trimmed, so X "10" with unit "px" and Y
            // "center" give "10px center". A value on one side only gives a single token, and the
            // key is removed when both sides are empty.
            if (!string.IsNullOrEmpty((value1 + value2).Trim()))
            {
                if (htCss.ContainsKey("background-position"))
                {
                    htCss["background-position"] = (value1 + " " + value2).Trim();
                }
                else
                {
                    htCss.Add("background-position", (value1 + " " + value2).Trim());
                }
            }
            else
            {
                htCss.Remove("background-position");
            }
        }

        /// <summary>
        /// A SelectedIndex below zero means the text matches no list item, which keeps the unit
        /// list enabled and avoids reading a null SelectedItem. The shown items are all keywords,
        /// so picking one disables the unit list because TryParse fails.
        /// </summary>
        private void cbBackgroundpositionX_SelectedIndexChanged(object sender, EventArgs e)
        {
            int number;
            cbUnit1.Enabled = cbBackgroundpositionX.SelectedIndex < 0 || int.TryParse(cbBackgroundpositionX.SelectedItem.ToString(), out number);
        }

        /// <summary>
        /// Runs as the user edits, and text equal to a list item is left alone. Any other text must
        /// parse as an int, such as "10" or "-5" but not "1.5"; otherwise a warning appears, the
        /// text is cleared and the unit list is disabled. Clearing the box by hand also gives empty
        /// text, which fails the parse.
        /// </summary>
        private void cbBackgroundpositionX_TextUpdate(object sender, EventArgs e)
        {
            if (!cbBackgroundpositionX.Items.Contains(cbBackgroundpositionX.Text))
            {
                try
                {
                    int.Parse(cbBackgroundpositionX.Text);
                }
                catch
                {
                    MessageBox.Show("请输入有效值!", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    cbBackgroundpositionX.Text = "";
                    cbUnit1.Enabled = false;
                    return;
                }
                cbUnit1.Enabled = true;
            }
        }

        /// <summary>
        /// Y counterpart of the X handler, driving cbUnit2 by the same rule.
        /// </summary>
        private void cbBackgroundpositionY_SelectedIndexChanged(object sender, EventArgs e)
        {
            int number;
            cbUnit2.Enabled = cbBackgroundpositionY.SelectedIndex < 0 || int.TryParse(cbBackgroundpositionY.SelectedItem.ToString(), out number);
        }

        /// <summary>
        /// Same validation as the X box, applied to the Y box and cbUnit2.
        /// </summary>
        private void cbBackgroundpositionY_TextUpdate(object sender, EventArgs e)
        {
            if (!cbBackgroundpositionY.Items.Contains(cbBackgroundpositionY.Text))
            {
                try
                {
                    int.Parse(cbBackgroundpositionY.Text);
                }
                catch
                {
                    MessageBox.Show("请输入有效值!", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    cbBackgroundpositionY.Text = "";
                    cbUnit2.Enabled = false;
                    return;
                }
                cbUnit2.Enabled = true;
            }
        }
    }
}
