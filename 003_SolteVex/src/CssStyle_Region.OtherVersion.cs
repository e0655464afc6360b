/*
 * A property panel for word-spacing, letter-spacing, vertical-align, text-align, text-indent,
 * white-space and display. The constructor fills the controls once from the caller's table through
 * BindStyle, and UpdateCss later writes the current control values into whatever table the caller
 * passes. Each numeric property pairs an editable box with a unit box. Event handlers enable the
 * unit box only while the box holds a whole number and disable it when a list keyword is chosen,
 * and that enabled state decides whether UpdateCss appends a unit.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace SolteVex
{
    /// <summary>
    /// Region样式
    /// </summary>
    public class CssStyle_Region : UserControl
    {
        /// <summary>
        /// Style map supplied by the caller. It is only read, in BindStyle, to fill the controls;
        /// edits are written to the table passed to UpdateCss.
        /// </summary>
        private System.Collections.Hashtable ht;

        /// <summary>
        /// Unit boxes start disabled so that a keyword value is stored without a unit; they are
        /// enabled only once a number is entered. Defaults are set before BindStyle so a unit found
        /// in the table overrides them.
        /// </summary>
        public CssStyle_Region(System.Collections.Hashtable _ht)
        {
            ht = _ht;
            InitializeComponent();
            this.cbwordSpacingUnit.Enabled = false;
            this.cbwordSpacingUnit.SelectedItem = "em";
            this.cbLetterspacingUnit.Enabled = false;
            this.cbLetterspacingUnit.SelectedItem = "em";
            this.cbVerticalalignUnit.Enabled = false;
            this.cbVerticalalignUnit.SelectedItem = "%";
            // No default unit for text-indent; its unit box stays unselected unless the table
            // supplies one.
            this.cbTextindentUnit.Enabled = false;
            BindStyle();
        }

        /// <summary>
        /// Copies each known property from the table into its control. A value that matches a list
        /// entry exactly is selected as is; otherwise it is split into number and unit, e.g.
        /// "1.5em" gives value "1.5" and unit "em".
        /// </summary>
        private void BindStyle()
        {
            // value and unit are reassigned at the start of every numeric region, so nothing
            // carries over from one property to the next.
            string value = string.Empty;
            string unit = string.Empty;
            
            #region word-spacing

            // Each region runs only when the table holds that key, so absent properties keep the
            // defaults set in the constructor.
            if (this.ht.ContainsKey("word-spacing"))
            {
                value = ReplaceUnit(ht["word-spacing"].ToString());
                // The unit is whatever remains after removing the number, so "12px" yields "px"; a
                // unit missing from the unit list is not shown.
                unit = ht["word-spacing"].ToString().Replace(value, "");
                // The raw value is tested against the list first because ReplaceUnit also alters
                // keywords containing those letters, such as "inherit" or "baseline".
                if (this.cbWordspacing.Items.Contains(ht["word-spacing"].ToString()))
                {
                    // Setting SelectedItem raises SelectedIndexChanged, which disables the unit
                    // box; the unit step below must come after this one so it can re-enable the
                    // box.
                    this.cbWordspacing.SelectedItem = ht["word-spacing"].ToString();
                }
                else
                {
                    this.cbWordspacing.Text = value;
                }
                // For example, "normal" leaves unit empty, which is not a list item, so the box
                // stays disabled and the keyword is saved bare; "12px" enables the box with "px".
                if (this.cbwordSpacingUnit.Items.Contains(unit))
                {
                    this.cbwordSpacingUnit.Enabled = true;
                    this.cbwordSpacingUnit.SelectedItem = unit;
                }
            }
            
            #endregion

            #region letter-spacing
            
            if (this.ht.ContainsKey("letter-spacing"))
            {
                // This uses the same split as word-spacing: "0.1em" gives the text "0.1" and the
                // unit "em".
                value = ReplaceUnit(ht["letter-spacing"].ToString());
                unit = ht["letter-spacing"].ToString().Replace(value, "");
                if (this.cbLetterspacing.Items.Contains(ht["letter-spacing"].ToString()))
                {
                    this.cbLetterspacing.SelectedItem = ht["letter-spacing"].ToString();
                }
                else
                {
                    // Text is set to the number alone, so the unit appears only in its own box.
                    this.cbLetterspacing.Text = value;
                }
                if (this.cbLetterspacingUnit.Items.Contains(unit))
                {
                    this.cbLetterspacingUnit.Enabled = true;
                    this.cbLetterspacingUnit.SelectedItem = unit;
                }
            }
            
            #endregion

            #region vertical-align

            if (this.ht.ContainsKey("vertical-align"))
            {
                // The unit list holds only "%": "50%" restores "50" with "%", while any other unit
                // is not shown and the box stays disabled.
                value = ReplaceUnit(ht["vertical-align"].ToString());
                unit = ht["vertical-align"].ToString().Replace(value, "");
                if (this.cbVerticalalign.Items.Contains(ht["vertical-align"].ToString()))
                {
                    this.cbVerticalalign.SelectedItem = ht["vertical-align"].ToString();
                }
                else
                {
                    this.cbVerticalalign.Text = value;
                }
                if (this.cbVerticalalignUnit.Items.Contains(unit))
                {
                    this.cbVerticalalignUnit.Enabled = true;
                    this.cbVerticalalignUnit.SelectedItem = unit;
                }
            }
            
            #endregion

            #region text-align

            // A value outside the list is still shown as typed text, so a later save keeps it
            // unchanged.
            if (this.ht.ContainsKey("text-align"))
            {
                if (this.cbTextalign.Items.Contains(ht["text-align"].ToString()))
                {
                    this.cbTextalign.SelectedItem = ht["text-align"].ToString();
                }
                else
                {
                    this.cbTextalign.Text = ht["text-align"].ToString();
                }
            }
            
            #endregion

            #region text-indent

            // text-indent goes into a TextBox, so there is no keyword selection; the whole
            // stripped value becomes its text.
            if (this.ht.ContainsKey("text-indent"))
            {
                value = ReplaceUnit(ht["text-indent"].ToString());
                unit = ht["text-indent"].ToString().Replace(value, "");
                // Assigning Text raises TextChanged, which enables the unit box when the number
                // parses as an integer.
                this.tbTextindent.Text = value;
                // With no default unit, a stored value without a recognized unit leaves the unit
                // box unselected, and UpdateCss then saves the number alone.
                if (this.cbTextindentUnit.Items.Contains(unit))
                {
                    this.cbTextindentUnit.SelectedItem = unit;
                }
            }
            
            #endregion

            #region white-space

            if (this.ht.ContainsKey("white-space"))
            {
                // As with text-align, values missing from the list are kept as free text.
                if (this.cbWhitespace.Items.Contains(ht["white-space"].ToString()))
                {
                    this.cbWhitespace.SelectedItem = ht["white-space"].ToString();
                }
                else
                {
                    this.cbWhitespace.Text = ht["white-space"].ToString();
                }
            }
            
            #endregion

            #region display

            if (this.ht.ContainsKey("display"))
            {
                if (this.cbDisplay.Items.Contains(ht["display"].ToString()))
                {
                    this.cbDisplay.SelectedItem = ht["display"].ToString();
                }
                else
                {
                    this.cbDisplay.Text = ht["display"].ToString();
                }
            }
            
            #endregion

        }

        /// <summary>
        /// Removes every occurrence of each unit token anywhere in the string, not only a trailing
        /// suffix: "12px" becomes "12", "10%" becomes "10".
        /// </summary>
        private string ReplaceUnit(string value)
        {
            // A value with no unit, such as "0", comes back unchanged, so the derived unit is
            // empty.
            return value.Replace("px", "").Replace("pt", "").Replace("in", "").Replace("cm", "").Replace("mm", "").Replace("pc", "").Replace("em", "").Replace("ex", "").Replace("%", "");
        }

        /// <summary>
        /// Writes the panel back into htCss. An empty trimmed field removes its key; otherwise
        /// value plus unit is stored. The unit is appended only while its box is enabled, so a list
        /// keyword such as "normal" is stored bare.
        /// </summary>
        public void UpdateCss(ref System.Collections.Hashtable htCss)
        {
            string value = string.Empty;
            string unit = string.Empty;
            //word-spacing
            value = cbWordspacing.Text.Trim();
            // For example, typing "3" enables the box with its default "em", giving "3em";
            // choosing "normal" disables it, giving "normal".
            if (this.cbwordSpacingUnit.Enabled)
            {
                // The constructor pre-selects "em", and a DropDownList cannot be cleared by the
                // user, so SelectedItem is set whenever this box is enabled.
                unit = cbwordSpacingUnit.SelectedItem.ToString();
            }
            if (!string.IsNullOrEmpty(value))
            {
                // Hashtable.Add throws on an existing key, so an existing entry is replaced
                // through the indexer.
                if (htCss.ContainsKey("word-spacing"))
                {
                    htCss["word-spacing"] = value + unit;
                }
                else
                {
                    htCss.Add("word-spacing", value + unit);
                }
            }
            else
            {
                // Removing a key that is absent is a no-op for Hashtable.
                htCss.Remove("word-spacing");
            }
            //letter-spacing
            value = cbLetterspacing.Text.Trim();
            // Reset so the previous property's unit is not appended to this one.
            unit = string.Empty;
            if (this.cbLetterspacingUnit.Enabled)
            {
                unit = cbLetterspacingUnit.SelectedItem.ToString();
            }
            if (!string.IsNullOrEmpty(value))
            {
                if (htCss.ContainsKey("letter-spacing"))
                {
                    htCss["letter-spacing"] = value + unit;
                }
                else
                {
                    htCss.Add("letter-spacing", value + unit);
                }
            }
            else
            {
                htCss.Remove("letter-spacing");
            }
            //vertical-align
            value = cbVerticalalign.Text.Trim();
            unit = string.Empty;
            // Only "%" can be appended here, so a typed 10 is saved as "10%".
            if (this.cbVerticalalignUnit.Enabled)
            {
                unit = cbVerticalalignUnit.SelectedItem.ToString();
            }
            if (!string.IsNullOrEmpty(value))
            {
                if (htCss.ContainsKey("vertical-align"))
                {
                    htCss["vertical-align"] = value + unit;
                }
                else
                {
                    htCss.Add("vertical-align", value + unit);
                }
            }
            else
            {
                htCss.Remove("vertical-align");
            }
            //text-align
            value = cbTextalign.Text.Trim();
            // text-align, white-space and display have no unit box, so their trimmed text is
            // stored exactly as it is.
            if (!string.IsNullOrEmpty(value))
            {
                if (htCss.ContainsKey("text-align"))
                {
                    htCss["text-align"] = value;
                }
                else
                {
                    htCss.Add("text-align", value);
                }
            }
            else
            {
                htCss.Remove("text-align");
            }
            //text-indent
            value = tbTextindent.Text.Trim();
            unit = string.Empty;
            // Unlike the other unit boxes, this one can be enabled with nothing selected, hence
            // the null check; "2" is then saved as "2", and "2" with "em" as "2em".
            if (this.cbTextindentUnit.Enabled && this.cbTextindentUnit.SelectedItem != null)
            {
                unit = cbTextindentUnit.SelectedItem.ToString();
            }
            if (!string.IsNullOrEmpty(value))
            {
                if (htCss.ContainsKey("text-indent"))
                {
                    htCss["text-indent"] = value + unit;
                }
                else
                {
                    htCss.Add("text-indent", value + unit);
                }
            }
            else
            {
                // Clearing the text-indent box also disables its unit, and it removes the key
                // entirely rather than storing a bare unit.
                htCss.Remove("text-indent");
            }
            //white-space
            value = cbWhitespace.Text.Trim();
            // Picking the blank list entry yields empty text and so removes white-space.
            if (!string.IsNullOrEmpty(value))
            {
                if (htCss.ContainsKey("white-space"))
                {
                    htCss["white-space"] = value;
                }
                else
                {
                    htCss.Add("white-space", value);
                }
            }
            else
            {
                htCss.Remove("white-space");
            }
            //display
            value = cbDisplay.Text.Trim();
            if (!string.IsNullOrEmpty(value))
            {
                if (htCss.ContainsKey("display"))
                {
                    htCss["display"] = value;
                }
                else
                {
                    htCss.Add("display", value);
                }
            }
            else
            {
                // Keys for properties that this panel does not edit are left in htCss untouched.
                htCss.Remove("display");
            }
        }

        #region 事件

        /// <summary>
        /// Choosing a list keyword means no unit applies.
        /// </summary>
        private void cbWordspacing_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.cbwordSpacingUnit.Enabled = false;
        }

        /// <summary>
        /// TextUpdate fires only for user edits, not when Text is set in code, so clearing the text
        /// below does not re-enter this handler.
        /// </summary>
        private void cbWordspacing_TextUpdate(object sender, EventArgs e)
        {
            // A typed keyword that matches a list entry passes without parsing.
            if (!this.cbWordspacing.Items.Contains(this.cbWordspacing.Text))
            {
                try
                {
                    // Only whole integers pass: "12" enables the unit box, while "1.5", "12px" or
                    // "abc" raise the warning and clear the field.
                    int v = Int32.Parse(this.cbWordspacing.Text);
                }
                catch
                {
                    // The warning is modal, so the field is cleared only after the user dismisses
                    // it.
                    System.Windows.Forms.MessageBox.Show("请输入有效值!", "系统提示", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                    this.cbWordspacing.Text = "";
                    this.cbwordSpacingUnit.Enabled = false;
                    return;
                }
                // This is reached only when the text parsed, as with "12"; the unit box then
                // offers its current or default unit.
                this.cbwordSpacingUnit.Enabled = true;
            }
        }

        /// <summary>
        /// A chosen keyword such as "normal" leaves letter-spacing without a unit.
        /// </summary>
        private void cbLetterspacing_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.cbLetterspacingUnit.Enabled = false;
        }

        /// <summary>
        /// Each user edit is checked the same way as for word-spacing: whole integers enable the
        /// unit box, and other text not in the list is rejected and cleared.
        /// </summary>
        private void cbLetterspacing_TextUpdate(object sender, EventArgs e)
        {
            if (!this.cbLetterspacing.Items.Contains(this.cbLetterspacing.Text))
            {
                try
                {
                    int v = Int32.Parse(this.cbLetterspacing.Text);
                }
                catch
                {
                    System.Windows.Forms.MessageBox.Show("请输入有效值!", "系统提示", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                    this.cbLetterspacingUnit.Enabled = false;
                    this.cbLetterspacing.Text = "";
                    return;
                }
                this.cbLetterspacingUnit.Enabled = true;
            }
        }

        /// <summary>
        /// Any of the keywords, such as "middle", is stored without "%".
        /// </summary>
        private void cbVerticalalign_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.cbVerticalalignUnit.Enabled = false;
        }

        private void cbVerticalalign_TextUpdate(object sender, EventArgs e)
        {
            if (!this.cbVerticalalign.Items.Contains(this.cbVerticalalign.Text))
            {
                try
                {
                    // A number accepted here gets "%" as its unit, the only item in its unit list.
                    int v = Int32.Parse(this.cbVerticalalign.Text);
                }
                catch
                {
                    System.Windows.Forms.MessageBox.Show("请输入有效值!", "系统提示", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                    this.cbVerticalalignUnit.Enabled = false;
                    this.cbVerticalalign.Text = "";
                    return;
                }
                this.cbVerticalalignUnit.Enabled = true;
            }
        }
        
        /// <summary>
        /// This uses TextChanged, which also fires for assignments in code; clearing the text below
        /// re-enters this handler and takes the empty branch.
        /// </summary>
        private void tbTextindent_TextChanged(object sender, EventArgs e)
        {
            // Text made only of whitespace counts as empty and disables the unit box without a
            // warning.
            if (!string.IsNullOrEmpty(this.tbTextindent.Text.Trim()))
            {
                try
                {
                    // The text is trimmed before parsing, so " 12 " is accepted.
                    int v = Int32.Parse(this.tbTextindent.Text.Trim());
                }
                catch
                {
                    System.Windows.Forms.MessageBox.Show("请输入有效值!", "系统提示", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                    this.cbTextindentUnit.Enabled = false;
                    this.tbTextindent.Text = "";
                    return;
                }
                // A whole number such as "12" enables the unit box but does not pick a unit.
                this.cbTextindentUnit.Enabled = true;
            }
            else
            {
                // With no number there is no unit to choose.
                this.cbTextindentUnit.Enabled = false;
            }
        }
        #endregion

        #region Designer

        /// <summary>
        /// Holds designer-created components so that Dispose can release them; it stays null when
        /// none are created.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Builds the controls and wires the handlers: SelectedIndexChanged and TextUpdate on the
        /// word-spacing, letter-spacing and vertical-align combos, and TextChanged on the
        /// text-indent box. text-align, white-space and display get no handlers, so they accept any
        /// text without checks.
        /// </summary>
        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.cbWordspacing = new System.Windows.Forms.ComboBox();
            this.cbwordSpacingUnit = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.cbLetterspacing = new System.Windows.Forms.ComboBox();
            this.cbLetterspacingUnit = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.cbVerticalalign = new System.Windows.Forms.ComboBox();
            this.cbVerticalalignUnit = new System.Windows.Forms.ComboBox();
            this.label4 = new System.Windows.Forms.Label();
            this.cbTextalign = new System.Windows.Forms.ComboBox();
            this.label5 = new System.Windows.Forms.Label();
            this.tbTextindent = new System.Windows.Forms.TextBox();
            this.cbTextindentUnit = new System.Windows.Forms.ComboBox();
            this.label6 = new System.Windows.Forms.Label();
            this.cbWhitespace = new System.Windows.Forms.ComboBox();
            this.label7 = new System.Windows.Forms.Label();
            this.cbDisplay = new System.Windows.Forms.ComboBox();
            this.SuspendLayout();

            //label1
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(69, 28);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(101, 12);
            this.label1.TabIndex = 0;
            this.label1.Text = "Word-spacing(S):";
            
            //cbWordspacing
            this.cbWordspacing.FormattingEnabled = true;
            this.cbWordspacing.Items.AddRange(new object[] {
            "normal"});
            this.cbWordspacing.Location = new System.Drawing.Point(195, 25);
            this.cbWordspacing.Name = "cbWordspacing";
            this.cbWordspacing.Size = new System.Drawing.Size(121, 20);
            this.cbWordspacing.TabIndex = 1;
            this.cbWordspacing.SelectedIndexChanged += new System.EventHandler(this.cbWordspacing_SelectedIndexChanged);
            this.cbWordspacing.TextUpdate += new System.EventHandler(this.cbWordspacing_TextUpdate);
            
            //cbwordSpacingUnit
            this.cbwordSpacingUnit.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbwordSpacingUnit.FormattingEnabled = true;
            this.cbwordSpacingUnit.Items.AddRange(new object[] {
            "px",
            "pt",
            "in",
            "cm",
            "mm",
            "pc",
            "em",
            "ex",
            "%"});
            this.cbwordSpacingUnit.Location = new System.Drawing.Point(332, 25);
            this.cbwordSpacingUnit.Name = "cbwordSpacingUnit";
            this.cbwordSpacingUnit.Size = new System.Drawing.Size(103, 20);
            this.cbwordSpacingUnit.TabIndex = 2;
            
            //label2
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(69, 67);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(113, 12);
            this.label2.TabIndex = 3;
            this.label2.Text = "Letter-spacing(L):";
            
            //cbLetterspacing
            this.cbLetterspacing.FormattingEnabled = true;
            this.cbLetterspacing.Items.AddRange(new object[] {
            "normal"});
            this.cbLetterspacing.Location = new System.Drawing.Point(195, 64);
            this.cbLetterspacing.Name = "cbLetterspacing";
            this.cbLetterspacing.Size = new System.Drawing.Size(121, 20);
            this.cbLetterspacing.TabIndex = 4;
            this.cbLetterspacing.SelectedIndexChanged += new System.EventHandler(this.cbLetterspacing_SelectedIndexChanged);
            this.cbLetterspacing.TextUpdate += new System.EventHandler(this.cbLetterspacing_TextUpdate);
            
            //cbLetterspacingUnit
            this.cbLetterspacingUnit.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbLetterspacingUnit.FormattingEnabled = true;
            this.cbLetterspacingUnit.Items.AddRange(new object[] {
            "px",
            "pt",
            "in",
            "cm",
            "mm",
            "pc",
            "em",
            "ex",
            "%"});
            this.cbLetterspacingUnit.Location = new System.Drawing.Point(332, 64);
            this.cbLetterspacingUnit.Name = "cbLetterspacingUnit";
            this.cbLetterspacingUnit.Size = new System.Drawing.Size(103, 20);
            this.cbLetterspacingUnit.TabIndex = 5;
            
            //label3
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(69, 106);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(113, 12);
            this.label3.TabIndex = 6;
            this.label3.Text = "Vertical-align(V):";
            
            //cbVerticalalign
            this.cbVerticalalign.FormattingEnabled = true;
            this.cbVerticalalign.Items.AddRange(new object[] {
            "baseline",
            "sub",
            "super",
            "top",
            "text-top",
            "middle",
            "bottom",
            "text-bottom"});
            this.cbVerticalalign.Location = new System.Drawing.Point(195, 103);
            this.cbVerticalalign.Name = "cbVerticalalign";
            this.cbVerticalalign.Size = new System.Drawing.Size(121, 20);
            this.cbVerticalalign.TabIndex = 7;
            this.cbVerticalalign.SelectedIndexChanged += new System.EventHandler(this.cbVerticalalign_SelectedIndexChanged);
            this.cbVerticalalign.TextUpdate += new System.EventHandler(this.cbVerticalalign_TextUpdate);
            
            //cbVerticalalignUnit
            this.cbVerticalalignUnit.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbVerticalalignUnit.FormattingEnabled = true;
            this.cbVerticalalignUnit.Items.AddRange(new object[] {
            "%"
            });
            this.cbVerticalalignUnit.Location = new System.Drawing.Point(332, 103);
            this.cbVerticalalignUnit.Name = "cbVerticalalignUnit";
            this.cbVerticalalignUnit.Size = new System.Drawing.Size(103, 20);
            this.cbVerticalalignUnit.TabIndex = 8;
            
            //label4
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(69, 149);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(89, 12);
            this.label4.TabIndex = 9;
            this.label4.Text = "Text-align(T):";
            
            //cbTextalign
            this.cbTextalign.FormattingEnabled = true;
            this.cbTextalign.Items.AddRange(new object[] {
            "left",
            "center",
            "right",
            "justify"});
            this.cbTextalign.Location = new System.Drawing.Point(195, 146);
            this.cbTextalign.Name = "cbTextalign";
            this.cbTextalign.Size = new System.Drawing.Size(121, 20);
            this.cbTextalign.TabIndex = 10;
            
            //label5
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(69, 187);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(95, 12);
            this.label5.TabIndex = 11;
            this.label5.Text = "Text-indent(I):";
            
            //tbTextindent
            
            this.tbTextindent.Location = new System.Drawing.Point(195, 184);
            this.tbTextindent.Name = "tbTextindent";
            this.tbTextindent.Size = new System.Drawing.Size(121, 21);
            this.tbTextindent.TabIndex = 13;
            this.tbTextindent.TextChanged += new System.EventHandler(this.tbTextindent_TextChanged);
            
            //cbTextindentUnit
            this.cbTextindentUnit.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbTextindentUnit.FormattingEnabled = true;
            this.cbTextindentUnit.Items.AddRange(new object[] {
            "px",
            "pt",
            "in",
            "cm",
            "mm",
            "pc",
            "em",
            "ex",
            "%"});
            this.cbTextindentUnit.Location = new System.Drawing.Point(332, 184);
            this.cbTextindentUnit.Name = "cbTextindentUnit";
            this.cbTextindentUnit.Size = new System.Drawing.Size(103, 20);
            this.cbTextindentUnit.TabIndex = 14;
            
            //label6
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(69, 226);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(95, 12);
            this.label6.TabIndex = 15;
            this.label6.Text = "White-space(W):";
            
            //cbWhitespace
            this.cbWhitespace.FormattingEnabled = true;
            this.cbWhitespace.Items.AddRange(new object[] {
            "normal",
            "pre",
            "nowrap",
            ""});
            this.cbWhitespace.Location = new System.Drawing.Point(195, 223);
            this.cbWhitespace.Name = "cbWhitespace";
            this.cbWhitespace.Size = new System.Drawing.Size(121, 20);
            this.cbWhitespace.TabIndex = 16;
            
            //label7
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(69, 270);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(71, 12);
            this.label7.TabIndex = 17;
            this.label7.Text = "Display(D):";
            
            //cbDisplay
            this.cbDisplay.FormattingEnabled = true;
            this.cbDisplay.Items.AddRange(new object[] {
            "none",
            "inline",
            "block",
            "list-item",
            "run-in",
            "inline-block",
            "compact",
            "marker",
            "table",
            "inline-table",
            "table-row-group",
            "table-header-group",
            "table-footer-group",
            "table-row",
            "table-column-group",
            "table-column",
            "table-cell",
            "table-caption",
            "inherit"});
            this.cbDisplay.Location = new System.Drawing.Point(195, 267);
            this.cbDisplay.Name = "cbDisplay";
            this.cbDisplay.Size = new System.Drawing.Size(198, 20);
            this.cbDisplay.TabIndex = 18;

            //CssStyle_Region
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.cbDisplay);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.cbWhitespace);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.cbTextindentUnit);
            this.Controls.Add(this.tbTextindent);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.cbTextalign);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.cbVerticalalignUnit);
            this.Controls.Add(this.cbVerticalalign);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.cbLetterspacingUnit);
            this.Controls.Add(this.cbLetterspacing);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.cbwordSpacingUnit);
            this.Controls.Add(this.cbWordspacing);
            this.Controls.Add(this.label1);
            this.Name = "CssStyle_Region";
            this.Size = new System.Drawing.Size(574, 323);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Each numeric property pairs a free-text combo with a DropDownList unit combo, so units
        /// can only come from the lists set in InitializeComponent.
        /// </summary>
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox cbWordspacing;
        private System.Windows.Forms.ComboBox cbwordSpacingUnit;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox cbLetterspacing;
        private System.Windows.Forms.ComboBox cbLetterspacingUnit;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.ComboBox cbVerticalalign;
        private System.Windows.Forms.ComboBox cbVerticalalignUnit;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.ComboBox cbTextalign;
        private System.Windows.Forms.Label label5;
        /// <summary>
        /// This is a plain TextBox with no keyword list, so only whole numbers pass its TextChanged
        /// check.
        /// </summary>
        private System.Windows.Forms.TextBox tbTextindent;
        private System.Windows.Forms.ComboBox cbTextindentUnit;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.ComboBox cbWhitespace;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.ComboBox cbDisplay;

        #endregion
    }
}
