/*
 * Edits the CSS background properties held in a Hashtable keyed by property names such as
 * "background-color". The constructor keeps the table it is given, and BindStyle copies its values
 * into the text and combo boxes. The caller later passes a table to UpdateCss, which writes each
 * non-empty control value back under its key and removes the key when the control is empty. The
 * color and image boxes open pickers on a mouse press. The two position boxes accept either a list
 * keyword or a typed whole number, and their unit lists are switched on only when a number needs a
 * suffix.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace SolteVex
{
    public partial class CssStyle_Background : UserControl
    {
        /// <summary>
        /// BindStyle reads this table only during construction; UpdateCss writes to the table
        /// passed to it, not to this one.
        /// </summary>
        Hashtable ht;
        public CssStyle_Background(Hashtable _ht)
        {
            ht = _ht;
            InitializeComponent();
            // Both unit lists start disabled with "px" selected. This keeps SelectedItem non-null
            // for UpdateCss, and no suffix is added until a position is picked or a number is
            // typed.
            cbUnit1.Enabled = false;
            cbUnit1.SelectedItem = "px";
            cbUnit2.Enabled = false;
            cbUnit2.SelectedItem = "px";
            // BindStyle must run after InitializeComponent because it fills the controls created
            // there.
            BindStyle();
        }

        /// <summary>
        /// Keys missing from ht leave their controls at their defaults. A repeat or attachment
        /// value that is not in the list is still shown as free text in the combo box.
        /// </summary>
        private void BindStyle()
        {
            string unit = "";
            string value = "";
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
                
                // The value is split on single spaces. One part fills only the X side and two
                // parts fill X and Y; three or more parts, as from a double space, leave both
                // sides unbound.
                string[] values = ht["background-position"].ToString().Trim().Split(' ');
                if (values != null && values.Length > 0)
                {
                    if (values.Length == 2)
                    {
                        // Here unit receives the number left after ReplaceUnit strips the suffix,
                        // and value receives the suffix. For example, "12pt" gives unit "12" and
                        // value "pt", while "left" gives unit "left" and value "".
                        unit = ReplaceUnit(values[0]);
                        value = values[0].Replace(unit, "");
                        // Selecting a keyword raises SelectedIndexChanged, which enables cbUnit1;
                        // a number is placed as free text.
                        if (cbBackgroundpositionX.Items.Contains(unit))
                        {
                            cbBackgroundpositionX.SelectedItem = unit;
                        }
                        else
                        {
                            cbBackgroundpositionX.Text = unit;
                        }

                        // Only a suffix found in the unit list selects and enables cbUnit1. A bare
                        // "10" leaves it disabled, so UpdateCss writes "10" back with no unit.
                        if (cbUnit1.Items.Contains(value))
                        {
                            cbUnit1.SelectedItem = value;
                            cbUnit1.Enabled = true;
                        }

                        // The second part is handled the same way for the Y box and cbUnit2.
                        unit = ReplaceUnit(values[1]);
                        value = values[1].Replace(unit, "");

                        if (cbBackgroundpositionY.Items.Contains(unit))
                        {
                            cbBackgroundpositionY.SelectedItem = unit;
                        }
                        else
                        {
                            cbBackgroundpositionY.Text = unit;
                        }

                        if (cbUnit2.Items.Contains(value))
                        {
                            cbUnit2.SelectedItem = value;
                            cbUnit2.Enabled = true;
                        }

                    }
                    else if (values.Length == 1)
                    {
                        // A single part fills only the X box; the Y box and cbUnit2 keep their
                        // defaults.
                        unit = ReplaceUnit(values[0]);
                        value = values[0].Replace(unit, "");
                        if (cbBackgroundpositionX.Items.Contains(unit))
                        {
                            cbBackgroundpositionX.SelectedItem = unit;
                        }
                        else
                        {
                            cbBackgroundpositionX.Text = unit;
                        }

                        if (cbUnit1.Items.Contains(value))
                        {
                            cbUnit1.SelectedItem = value;
                            cbUnit1.Enabled = true;
                        }

                    }
                }
            }
        }

        /// <summary>
        /// Deletes the listed unit text that ends the value right after its number. For example,
        /// "12pt" becomes "12" and "50%" becomes "50", while "inherit" stays whole.
        /// </summary>
        private string ReplaceUnit(string value)
        {
            // The first listed unit that matches wins. The digit check keeps a word such as
            // "margin" whole even though it ends in "in", because "g" is not a digit.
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
        /// The dialog opens on every mouse press in the box. The chosen color is written as HTML
        /// color text by ColorTranslator.ToHtml, and cancelling leaves the box as it was.
        /// </summary>
        private void tbBackgroundcolor_MouseDown(object sender, MouseEventArgs e)
        {
            ColorDialog cd = new ColorDialog();
            if (cd.ShowDialog() == DialogResult.OK)
            {
                tbBackgroundcolor.Text = ColorTranslator.ToHtml(cd.Color);
            }
        }

        private void tbBackgroundimage_MouseDown(object sender, MouseEventArgs e)
        {
            OpenFileDialog openFile = new OpenFileDialog();

            if (openFile.ShowDialog() == DialogResult.OK)
            {
                // Only the part after the last backslash is kept, so "dir\bg.png" becomes
                // "url(bg.png)". A name with no backslash is kept whole, because LastIndexOf
                // returns -1 and the substring starts at 0.
                tbBackgroundimage.Text = "url(" + openFile.FileName.Substring(openFile.FileName.LastIndexOf("\\") + 1) + ")";
            }
        }

        /// <summary>
        /// Each property follows the same rule: non-empty trimmed text replaces or adds the key,
        /// and empty text removes it, so clearing a box deletes the property from htCss.
        /// Hashtable.Remove on an absent key does nothing.
        /// </summary>
        public void UpdateCss(ref Hashtable htCss)
        {
            string text = tbBackgroundcolor.Text.Trim();
            string unit = "";
            if (!string.IsNullOrEmpty(text))
            {
                if (htCss.ContainsKey("background-color"))
                {
                    htCss["background-color"] = text;
                }
                else
                {
                    htCss.Add("background-color", text);
                }
            }
            else
            {
                htCss.Remove("background-color");
            }

            text = tbBackgroundimage.Text.Trim();
            if (!string.IsNullOrEmpty(text))
            {
                if (htCss.ContainsKey("background-image"))
                {
                    htCss["background-image"] = text;
                }
                else
                {
                    htCss.Add("background-image", text);
                }
            }
            else
            {
                htCss.Remove("background-image");
            }

            // Combo text is read rather than SelectedItem, so a value typed outside the list is
            // stored as typed.
            text = cbBackgroundrepeat.Text.Trim();
            if (!string.IsNullOrEmpty(text))
            {
                if (htCss.ContainsKey("background-repeat"))
                {
                    htCss["background-repeat"] = text;
                }
                else
                {
                    htCss.Add("background-repeat", text);
                }
            }
            else
            {
                htCss.Remove("background-repeat");
            }

            text = cbBackgroundattchment.Text.Trim();
            if (!string.IsNullOrEmpty(text))
            {
                if (htCss.ContainsKey("background-attachment"))
                {
                    htCss["background-attachment"] = text;
                }
                else
                {
                    htCss.Add("background-attachment", text);
                }
            }
            else
            {
                htCss.Remove("background-attachment");
            }

            text = cbBackgroundpositionX.Text.Trim();
            if (!string.IsNullOrEmpty(text))
            {
                // The suffix is appended only while the unit list is enabled and the text is not a
                // list keyword, so "10" with "px" gives "10px".
                if (cbUnit1.Enabled && !cbBackgroundpositionX.Items.Contains(text))
                {
                    unit = cbUnit1.SelectedItem.ToString();
                }
            }
            string value1 = text + unit;
            
            text = cbBackgroundpositionY.Text.Trim();
            // unit is reset so that the X suffix cannot carry over to the Y value.
            unit = "";
            if (!string.IsNullOrEmpty(text))
            {
                if (cbUnit2.Enabled && !cbBackgroundpositionY.Items.Contains(text))
                {
                    unit = cbUnit2.SelectedItem.ToString();
                }
            }
            string value2 = text + unit;

            // The two parts are joined by a space and trimmed. X "10" with "px" enabled and Y
            // "center" gives "10px center". An empty X with Y "top" gives "top". Both empty
            // removes the key.
            if (!string.IsNullOrEmpty((value1 + " " + value2).Trim()))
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
        /// Picking any list item enables cbUnit1. UpdateCss still adds no suffix to a keyword,
        /// because the keyword is found in Items.
        /// </summary>
        private void cbBackgroundpositionX_SelectedIndexChanged(object sender, EventArgs e)
        {
            cbUnit1.Enabled = true;
        }

        /// <summary>
        /// Typed text that is not a list keyword must parse as an int: "-5" passes, while "1.5" or
        /// an emptied box fails. A lone "-" or the start of a list keyword is kept as typed with
        /// the unit list disabled; any other failure clears the box and disables the unit list.
        /// </summary>
        private void cbBackgroundpositionX_TextUpdate(object sender, EventArgs e)
        {
            // An exact, case-sensitive match with a list keyword skips the check and leaves
            // cbUnit1 as it is.
            if (!cbBackgroundpositionX.Items.Contains(cbBackgroundpositionX.Text))
            {
                try
                {
                    int.Parse(cbBackgroundpositionX.Text);
                }
                catch
                {
                    // The prefix test ignores case. A fully typed "Left", which Items.Contains
                    // rejects, is therefore kept with cbUnit1 disabled, and UpdateCss writes it
                    // with no suffix.
                    if (IsPartialPosition(cbBackgroundpositionX))
                    {
                        cbUnit1.Enabled = false;
                        return;
                    }
                    MessageBox.Show("请输入有效值!", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    cbBackgroundpositionX.Text = "";
                    cbUnit1.Enabled = false;
                    return;
                }
                // This is reached only when int.Parse succeeds, so a number such as "20" enables
                // the unit list for its suffix.
                cbUnit1.Enabled = true;
            }
        }

        /// <summary>
        /// Same as the X handler, for cbUnit2.
        /// </summary>
        private void cbBackgroundpositionY_SelectedIndexChanged(object sender, EventArgs e)
        {
            cbUnit2.Enabled = true;
        }

        /// <summary>
        /// Returns true for text that may still grow into a valid entry: a lone minus sign that can
        /// begin a negative number, or a case-insensitive prefix of any list item, such as "cen" of
        /// "center". Empty text returns false, so a cleared box counts as a failure.
        /// </summary>
        private bool IsPartialPosition(ComboBox cb)
        {
            string text = cb.Text;
            if (text.Length == 0)
            {
                return false;
            }
            if (text == "-")
            {
                return true;
            }
            foreach (object item in cb.Items)
            {
                if (item != null && item.ToString().StartsWith(text, StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Mirrors cbBackgroundpositionX_TextUpdate for the Y box, with cbUnit2 as its unit list.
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
                    if (IsPartialPosition(cbBackgroundpositionY))
                    {
                        cbUnit2.Enabled = false;
                        return;
                    }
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
