/*
 * Edits the layout CSS properties word-spacing, letter-spacing, vertical-align, text-align,
 * text-indent, white-space and display, held in a hashtable. The constructor stores the hashtable
 * and calls BindStyle. BindStyle splits each stored value into a number and a unit with
 * ReplaceUnit and loads them into the combo boxes, the text box and the unit boxes. The editing
 * handlers keep each unit box enabled only while its field holds a typed number. UpdateCss reads
 * the controls back and writes, replaces or removes each property, adding the unit only when its
 * box is enabled and has a selection.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace SolteVex
{
    public partial class CssStyle_Region : UserControl
    {
        /// <summary>
        /// Property-name-to-value map that BindStyle reads; each value is turned into text with
        /// ToString, so every key present needs a non-null value.
        /// </summary>
        Hashtable ht;
        public CssStyle_Region(Hashtable _ht)
        {
            ht = _ht;
            InitializeComponent();
            // Unit boxes start disabled; BindStyle enables one when a loaded number carries a
            // listed unit, otherwise it stays disabled until a number is typed into its box.
            cbwordSpacingUnit.Enabled = false;
            cbwordSpacingUnit.SelectedItem = "em";
            cbLetterspacingUnit.Enabled = false;
            cbLetterspacingUnit.SelectedItem = "em";
            cbVerticalalignUnit.Enabled = false;
            cbVerticalalignUnit.SelectedItem = "%";
            // Text indent gets no default unit, so a typed number such as "10" is saved bare
            // unless a unit is picked.
            cbTextindentUnit.Enabled = false;
            BindStyle();
        }

        /// <summary>
        /// Loads each of the seven properties found in ht; absent keys leave their controls at the
        /// designer and constructor defaults.
        /// </summary>
        private void BindStyle()
        {
            string StyleName = "";
            string StyleValue = "";
            if (ht.ContainsKey("word-spacing"))
            {
                // Example: "0.5em" gives StyleName "0.5" from ReplaceUnit, and removing that from
                // the raw value leaves StyleValue "em"; a keyword such as "normal" comes back
                // whole, so StyleValue becomes empty.
                StyleName = ReplaceUnit(ht["word-spacing"].ToString());
                StyleValue = ht["word-spacing"].ToString().Replace(StyleName, "");
                // An exact list match is selected as is; the unit box keeps the disabled state set
                // in the constructor, so no unit is appended on save.
                if (cbWordspacing.Items.Contains(ht["word-spacing"].ToString()))
                {
                    cbWordspacing.SelectedItem = ht["word-spacing"].ToString();
                }
                else
                {
                    cbWordspacing.Text = StyleName;
                    // Enabled only when the stripped suffix is a listed unit; "2rem" keeps its
                    // whole text with an empty suffix, so the box stays disabled and the value is
                    // saved back as "2rem".
                    cbwordSpacingUnit.Enabled = cbwordSpacingUnit.Items.Contains(StyleValue);
                }
                if (cbwordSpacingUnit.Items.Contains(StyleValue))
                {
                    cbwordSpacingUnit.SelectedItem = StyleValue;
                }
            }
            // Same steps as word-spacing, on the letter-spacing controls.
            if (ht.ContainsKey("letter-spacing"))
            {
                StyleName = ReplaceUnit(ht["letter-spacing"].ToString());
                StyleValue = ht["letter-spacing"].ToString().Replace(StyleName, "");
                if (cbLetterspacing.Items.Contains(ht["letter-spacing"].ToString()))
                {
                    cbLetterspacing.SelectedItem = ht["letter-spacing"].ToString();
                }
                else
                {
                    cbLetterspacing.Text = StyleName;
                    cbLetterspacingUnit.Enabled = cbLetterspacingUnit.Items.Contains(StyleValue);
                }
                if (cbLetterspacingUnit.Items.Contains(StyleValue))
                {
                    cbLetterspacingUnit.SelectedItem = StyleValue;
                }
            }
            // Same steps as word-spacing, on the vertical-align controls.
            if (ht.ContainsKey("vertical-align"))
            {
                StyleName = ReplaceUnit(ht["vertical-align"].ToString());
                StyleValue = ht["vertical-align"].ToString().Replace(StyleName, "");
                if (cbVerticalalign.Items.Contains(ht["vertical-align"].ToString()))
                {
                    cbVerticalalign.SelectedItem = ht["vertical-align"].ToString();
                }
                else
                {
                    cbVerticalalign.Text = StyleName;
                    cbVerticalalignUnit.Enabled = cbVerticalalignUnit.Items.Contains(StyleValue);
                }
                if (cbVerticalalignUnit.Items.Contains(StyleValue))
                {
                    cbVerticalalignUnit.SelectedItem = StyleValue;
                }
            }
            // text-align, white-space and display take no unit: a listed value is selected and
            // anything else is shown as free text.
            if (ht.ContainsKey("text-align"))
            {
                if (cbTextalign.Items.Contains(ht["text-align"].ToString()))
                {
                    cbTextalign.SelectedItem = ht["text-align"].ToString();
                }
                else
                {
                    cbTextalign.Text = ht["text-align"].ToString();
                }
            }
            if (ht.ContainsKey("text-indent"))
            {
                StyleName = ReplaceUnit(ht["text-indent"].ToString());
                StyleValue = ht["text-indent"].ToString().Replace(StyleName, "");
                // Setting Text raises TextChanged. A numeric indent therefore enables the
                // unit box during load, and any non-numeric value is cleared with the
                // warning.
                tbTextindent.Text = StyleName;
                // Only picks the unit; whether it is saved depends on the enabled state that the
                // text change just set.
                if (cbTextindentUnit.Items.Contains(StyleValue))
                {
                    cbTextindentUnit.SelectedItem = StyleValue;
                }
            }
            if (ht.ContainsKey("white-space"))
            {
                if (cbWhitespace.Items.Contains(ht["white-space"].ToString()))
                {
                    cbWhitespace.SelectedItem = ht["white-space"].ToString();
                }
                else
                {
                    cbWhitespace.Text = ht["white-space"].ToString();
                }
            }
            if (ht.ContainsKey("display"))
            {
                if (cbDisplay.Items.Contains(ht["display"].ToString()))
                {
                    cbDisplay.SelectedItem = ht["display"].ToString();
                }
                else
                {
                    cbDisplay.Text = ht["display"].ToString();
                }
            }
        }

        /// <summary>
        /// Strips the listed unit that ends the value right after its number; a keyword such as
        /// "inherit" comes back whole.
        /// </summary>
        private string ReplaceUnit(string value)
        {
            // No unit here is a suffix of another, so at most one can match and the order of the
            // array does not change the result.
            foreach (string unit in new string[] { "px", "pt", "in", "cm", "mm", "pc", "em", "ex", "%" })
            {
                // The length check needs a character before the unit, and that character must be a
                // digit: "12px" gives "12", while "px" alone and "2rem" come back unchanged.
                if (value.Length > unit.Length && value.EndsWith(unit) && char.IsDigit(value[value.Length - unit.Length - 1]))
                {
                    return value.Substring(0, value.Length - unit.Length);
                }
            }
            return value;
        }

        /// <summary>
        /// Writes the controls' current values into htCss. A field left empty or holding only
        /// whitespace removes its key, so clearing a field deletes the property. Example: word
        /// spacing "2" with an enabled unit "px" is stored as "2px"; "normal" picked from the list
        /// is stored as "normal" because cbWordspacing_SelectedIndexChanged disabled the unit box.
        /// </summary>
        public void UpdateCss(ref Hashtable htCss)
        {
            string StyleName = "";
            string StyleValue = "";
            StyleName = cbWordspacing.Text.Trim();
            StyleValue = "";
            // A disabled unit box adds nothing even if it shows a selection; this is how listed
            // entries are saved without a unit.
            if (cbwordSpacingUnit.Enabled && cbwordSpacingUnit.SelectedItem != null)
            {
                StyleValue = cbwordSpacingUnit.SelectedItem.ToString();
            }
            if (!string.IsNullOrEmpty(StyleName))
            {
                if (htCss.ContainsKey("word-spacing"))
                {
                    htCss["word-spacing"] = StyleName + StyleValue;
                }
                else
                {
                    htCss.Add("word-spacing", StyleName + StyleValue);
                }
            }
            else
            {
                htCss.Remove("word-spacing");
            }
            StyleName = cbLetterspacing.Text.Trim();
            StyleValue = "";
            if (cbLetterspacingUnit.Enabled && cbLetterspacingUnit.SelectedItem != null)
            {
                StyleValue = cbLetterspacingUnit.SelectedItem.ToString();
            }
            if (!string.IsNullOrEmpty(StyleName))
            {
                if (htCss.ContainsKey("letter-spacing"))
                {
                    htCss["letter-spacing"] = StyleName + StyleValue;
                }
                else
                {
                    htCss.Add("letter-spacing", StyleName + StyleValue);
                }
            }
            else
            {
                htCss.Remove("letter-spacing");
            }
            StyleName = cbVerticalalign.Text.Trim();
            StyleValue = "";
            if (cbVerticalalignUnit.Enabled && cbVerticalalignUnit.SelectedItem != null)
            {
                StyleValue = cbVerticalalignUnit.SelectedItem.ToString();
            }
            if (!string.IsNullOrEmpty(StyleName))
            {
                if (htCss.ContainsKey("vertical-align"))
                {
                    htCss["vertical-align"] = StyleName + StyleValue;
                }
                else
                {
                    htCss.Add("vertical-align", StyleName + StyleValue);
                }
            }
            else
            {
                htCss.Remove("vertical-align");
            }
            // text-align, white-space and display are saved as typed or selected, with no unit.
            StyleName = cbTextalign.Text.Trim();
            if (!string.IsNullOrEmpty(StyleName))
            {
                if (htCss.ContainsKey("text-align"))
                {
                    htCss["text-align"] = StyleName;
                }
                else
                {
                    htCss.Add("text-align", StyleName);
                }
            }
            else
            {
                htCss.Remove("text-align");
            }
            StyleName = tbTextindent.Text.Trim();
            StyleValue = "";
            // With no unit selected (the constructor sets none here), an enabled box still leaves
            // StyleValue empty and the bare number is written.
            if (cbTextindentUnit.Enabled && cbTextindentUnit.SelectedItem != null)
            {
                StyleValue = cbTextindentUnit.SelectedItem.ToString();
            }
            if (!string.IsNullOrEmpty(StyleName))
            {
                if (htCss.ContainsKey("text-indent"))
                {
                    htCss["text-indent"] = StyleName + StyleValue;
                }
                else
                {
                    htCss.Add("text-indent", StyleName + StyleValue);
                }
            }
            else
            {
                htCss.Remove("text-indent");
            }
            StyleName = cbWhitespace.Text.Trim();
            if (!string.IsNullOrEmpty(StyleName))
            {
                if (htCss.ContainsKey("white-space"))
                {
                    htCss["white-space"] = StyleName;
                }
                else
                {
                    htCss.Add("white-space", StyleName);
                }
            }
            else
            {
                htCss.Remove("white-space");
            }
            StyleName = cbDisplay.Text.Trim();
            if (!string.IsNullOrEmpty(StyleName))
            {
                if (htCss.ContainsKey("display"))
                {
                    htCss["display"] = StyleName;
                }
                else
                {
                    htCss.Add("display", StyleName);
                }
            }
            else
            {
                htCss.Remove("display");
            }
        }

        /// <summary>
        /// Picking a listed entry turns the unit off; it comes back only when a typed number passes
        /// the TextUpdate check.
        /// </summary>
        private void cbWordspacing_SelectedIndexChanged(object sender, EventArgs e)
        {
            cbwordSpacingUnit.Enabled = false;
        }

        private void cbWordspacing_TextUpdate(object sender, EventArgs e)
        {
            // Text that matches a list entry exactly is accepted and leaves the unit state as it
            // was.
            if (!cbWordspacing.Items.Contains(cbWordspacing.Text))
            {
                try
                {
                    // int.Parse uses the current culture and accepts only whole numbers with an
                    // optional sign, so "-2" enables the unit box, while "1.5" or letters show the
                    // warning and clear the field.
                    int.Parse(cbWordspacing.Text);
                }
                catch
                {
                    MessageBox.Show("请输入有效值!", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    cbWordspacing.Text = "";
                    cbwordSpacingUnit.Enabled = false;
                    return;
                }
                // Reached only after a successful parse, so the unit box is enabled while a typed
                // whole number is shown.
                cbwordSpacingUnit.Enabled = true;
            }
        }

        private void cbLetterspacing_SelectedIndexChanged(object sender, EventArgs e)
        {
            cbLetterspacingUnit.Enabled = false;
        }

        private void cbLetterspacing_TextUpdate(object sender, EventArgs e)
        {
            // Same check as cbWordspacing_TextUpdate, for letter spacing.
            if (!cbLetterspacing.Items.Contains(cbLetterspacing.Text))
            {
                try
                {
                    int.Parse(cbLetterspacing.Text);
                }
                catch
                {
                    MessageBox.Show("请输入有效值!", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    cbLetterspacingUnit.Enabled = false;
                    cbLetterspacing.Text = "";
                    return;
                }
                cbLetterspacingUnit.Enabled = true;
            }
        }

        private void cbVerticalalign_SelectedIndexChanged(object sender, EventArgs e)
        {
            cbVerticalalignUnit.Enabled = false;
        }

        private void cbVerticalalign_TextUpdate(object sender, EventArgs e)
        {
            // Same check as cbWordspacing_TextUpdate, for vertical align.
            if (!cbVerticalalign.Items.Contains(cbVerticalalign.Text))
            {
                try
                {
                    int.Parse(cbVerticalalign.Text);
                }
                catch
                {
                    MessageBox.Show("请输入有效值!", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    cbVerticalalignUnit.Enabled = false;
                    cbVerticalalign.Text = "";
                    return;
                }
                cbVerticalalignUnit.Enabled = true;
            }
        }

        private void tbTextindent_TextChanged(object sender, EventArgs e)
        {
            // Runs on every text change, including ones made by code such as BindStyle.
            if (!string.IsNullOrEmpty(tbTextindent.Text.Trim()))
            {
                try
                {
                    // Decimal check with the invariant culture and NumberStyles.Float: "1.5", "-2"
                    // and "1e2" pass, while "1,5" fails.
                    decimal.Parse(tbTextindent.Text.Trim(), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture);
                }
                catch
                {
                    MessageBox.Show("请输入有效值!", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    cbTextindentUnit.Enabled = false;
                    // Clearing the text raises TextChanged again, which takes the empty branch;
                    // UpdateCss then removes text-indent.
                    tbTextindent.Text = "";
                    return;
                }
                cbTextindentUnit.Enabled = true;
            }
            else
            {
                // Blank or whitespace-only text turns the unit off, in line with UpdateCss, which
                // drops text-indent when the trimmed text is empty.
                cbTextindentUnit.Enabled = false;
            }
        }
    }
}
