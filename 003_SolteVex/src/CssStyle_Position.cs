/*
 * Edits the CSS positioning properties of one rule: position, visibility, z-index, overflow,
 * width, height, top, right, bottom, left and clip. The constructor fills the combo boxes from a
 * Hashtable of property names to text values through BindSytle, which uses ReplaceUnit to split
 * each length into a number box and a unit box. While the user types, the TextUpdate handlers
 * accept only list entries or whole integers and switch the matching unit box on or off, and
 * picking a list entry switches it off. UpdateCss then writes the boxes back into a caller's
 * Hashtable, joining number and unit, and adds, replaces or removes keys. A unit box is read only
 * while it is enabled, so its Enabled flag is the state that loading, editing and saving share.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

namespace SolteVex
{
    public partial class CssStyle_Position : UserControl
    {
        /// <summary>
        /// Property table given to the constructor. Only BindSytle reads it, and nothing in this
        /// class writes to it.
        /// </summary>
        Hashtable ht;
        /// <summary>
        /// Keys are looked up in lowercase exactly as BindSytle writes them, and a key missing from
        /// the table leaves its box empty.
        /// </summary>
        public CssStyle_Position(Hashtable _ht)
        {
            ht = _ht;
            // InitializeComponent must run first, because it creates the combo boxes that the
            // following lines and BindSytle use.
            InitializeComponent();
            // Each unit list is a drop-down list that starts disabled. Giving it "px" here means
            // that when a typed number later enables it, SelectedItem is not null and UpdateCss
            // can call ToString on it.
            cbWidthUnit.SelectedItem = "px";
            cbHeightUnit.SelectedItem = "px";
            cbCBottomUnit.SelectedItem = "px";
            cbCLeftUnit.SelectedItem = "px";
            cbCRightUnit.SelectedItem = "px";
            cbCTopUnit.SelectedItem = "px";
            cbPBottomUnit.SelectedItem = "px";
            cbPLeftUnit.SelectedItem = "px";
            cbPRightUnit.SelectedItem = "px";
            cbPTopUnit.SelectedItem = "px";

            // Loading runs after the "px" defaults, so a unit read from the table replaces the
            // default, while properties absent from the table keep "px".
            BindSytle();
        }

        /// <summary>
        /// 根据传入的参数，初始化界面元素
        /// </summary>
        private void BindSytle()
        {
            // For the four keyword properties, a value found in the list is selected. Any other
            // value is still shown as free text, so UpdateCss writes it back unchanged.
            if (ht.ContainsKey("position"))
            {
                if (cbPosition.Items.Contains(ht["position"].ToString()))
                {
                    cbPosition.SelectedItem = ht["position"].ToString();
                }
                else
                {
                    cbPosition.Text = ht["position"].ToString();
                } 
            }
            if (ht.ContainsKey("visibility"))
            {
                if (cbVisibility.Items.Contains(ht["visibility"].ToString()))
                {
                    cbVisibility.SelectedItem = ht["visibility"].ToString();
                }
                else
                {
                    cbVisibility.Text = ht["visibility"].ToString();
                } 
            }
            if (ht.ContainsKey("z-index"))
            {
                if (cbZindex.Items.Contains(ht["z-index"].ToString()))
                {
                    cbZindex.SelectedItem = ht["z-index"].ToString();
                }
                else
                {
                    cbZindex.Text = ht["z-index"].ToString();
                } 
            }

            if (ht.ContainsKey("overflow"))
            {
                if (cbOverFlow.Items.Contains(ht["overflow"].ToString()))
                {
                    cbOverFlow.SelectedItem = ht["overflow"].ToString();
                }
                else
                {
                    cbOverFlow.Text = ht["overflow"].ToString();
                } 
            }

            // Scratch values for the length properties below. Each block sets both of them before
            // reading them.
            string _value = "";
            string _unit = "";

            //宽度
            if (ht.ContainsKey("width"))
            {
                // ReplaceUnit gives the number, and removing that number from the original text
                // leaves the unit. For example, "120px" gives "120" and "px", while "auto" gives
                // "auto" and an empty unit, which matches no unit entry.
                _value = this.ReplaceUnit(ht["width"].ToString());

                // An unknown unit such as "12vh" comes back whole from ReplaceUnit, so the unit is
                // empty. The box then shows "12vh" with its unit disabled, and UpdateCss writes
                // "12vh" back as it is.
                _unit = ht["width"].ToString().Replace(_value, "");

                // Here "auto" is the only list entry. Selecting it raises SelectedIndexChanged,
                // which disables the unit box, and the empty unit below leaves it disabled.
                if (cbWidth.Items.Contains(ht["width"].ToString()))
                {
                    cbWidth.SelectedItem = ht["width"].ToString();
                }
                else
                {
                    // The box gets only the number, and the unit goes to the unit box below.
                    cbWidth.Text = _value ;
                }
                if (cbWidthUnit.Items.Contains(_unit))
                {
                    cbWidthUnit.SelectedItem = _unit;
                    // Enabling the unit box is what makes UpdateCss append the unit again on save.
                    cbWidthUnit.Enabled = true;
                }
            }


            //高度
            if (ht.ContainsKey("height"))
            {
                // Height, top, right, bottom and left repeat the width steps, each with its own
                // value and unit boxes.
                _value = this.ReplaceUnit(ht["height"].ToString());
                _unit = ht["height"].ToString().Replace(_value, "");

                if (cbHeight.Items.Contains(ht["height"].ToString()))
                {
                    cbHeight.SelectedItem = ht["height"].ToString();
                }
                else
                {
                    cbHeight.Text = _value;
                }
                if (cbHeightUnit.Items.Contains(_unit))
                {
                    cbHeightUnit.SelectedItem = _unit;
                    cbHeightUnit.Enabled = true;
                }
            }

            //top
            if (ht.ContainsKey("top"))
            {
                _value = this.ReplaceUnit(ht["top"].ToString());
                _unit = ht["top"].ToString().Replace(_value, "");

                if (cbPTop.Items.Contains(ht["top"].ToString()))
                {
                    cbPTop.SelectedItem = ht["top"].ToString();
                }
                else
                {
                    cbPTop.Text = _value;
                }
                if (cbPTopUnit.Items.Contains(_unit))
                {
                    cbPTopUnit.SelectedItem = _unit;
                    cbPTopUnit.Enabled = true;
                }
            }

            //right
            if (ht.ContainsKey("right"))
            {
                _value = this.ReplaceUnit(ht["right"].ToString());
                _unit = ht["right"].ToString().Replace(_value, "");

                if (cbPRight.Items.Contains(ht["right"].ToString()))
                {
                    cbPRight.SelectedItem = ht["right"].ToString();
                }
                else
                {
                    cbPRight.Text = _value;
                }
                if (cbPRightUnit.Items.Contains(_unit))
                {
                    cbPRightUnit.SelectedItem = _unit;
                    cbPRightUnit.Enabled = true;
                }
            }

            //Bottom
            if (ht.ContainsKey("bottom"))
            {
                _value = this.ReplaceUnit(ht["bottom"].ToString());
                _unit = ht["bottom"].ToString().Replace(_value, "");

                if (cbPBottom.Items.Contains(ht["bottom"].ToString()))
                {
                    cbPBottom.SelectedItem = ht["bottom"].ToString();
                }
                else
                {
                    cbPBottom.Text = _value;
                }
                if (cbPBottomUnit.Items.Contains(_unit))
                {
                    cbPBottomUnit.SelectedItem = _unit;
                    cbPBottomUnit.Enabled = true;
                }
            }

            //left
            if (ht.ContainsKey("left"))
            {
                _value = this.ReplaceUnit(ht["left"].ToString());
                _unit = ht["left"].ToString().Replace(_value, "");

                if (cbPLeft.Items.Contains(ht["left"].ToString()))
                {
                    cbPLeft.SelectedItem = ht["left"].ToString();
                }
                else
                {
                    cbPLeft.Text = _value;
                }
                if (cbPLeftUnit.Items.Contains(_unit))
                {
                    cbPLeftUnit.SelectedItem = _unit;
                    cbPLeftUnit.Enabled = true;
                }
            }

            //clip
            if (ht.ContainsKey("clip"))
            {
                // Clip is read only in comma form. The word rect and both parentheses are
                // stripped, and the rest is split on commas. For example,
                // "rect(10px,auto,auto,20px)" gives "10px", "auto", "auto" and "20px" for top,
                // right, bottom and left.
                string _clipValue = ht["clip"].ToString();
                if (!string.IsNullOrEmpty(_clipValue))
                {
                    string[] _clipValues = _clipValue.Replace("rect", "").Replace("(", "").Replace(")", "").Split(',');
                    // Any part count other than four, such as a value written with spaces instead
                    // of commas, leaves all four clip boxes empty.
                    if (_clipValues != null && _clipValues.Length == 4)
                    {
                        _value = this.ReplaceUnit(_clipValues[0]);
                        _unit = _clipValues[0].Replace(_value, "");

                        // Each side follows the width steps. A space after a comma stays in the
                        // number text, as in " 2", and UpdateCss trims it on save.
                        if (cbCTop.Items.Contains(_clipValues[0]))
                        {
                            cbCTop.SelectedItem = _clipValues[0];
                        }
                        else
                        {
                            cbCTop.Text = _value;
                        }
                        if (cbCTopUnit.Items.Contains(_unit))
                        {
                            cbCTopUnit.SelectedItem = _unit;
                            cbCTopUnit.Enabled = true;
                        }

                        // Index 1 is the right side, following the top, right, bottom, left order
                        // of the rect value.
                        _value = this.ReplaceUnit(_clipValues[1]);
                        _unit = _clipValues[1].Replace(_value, "");

                        if (cbCRight.Items.Contains(_clipValues[1]))
                        {
                            cbCRight.SelectedItem = _clipValues[1];
                        }
                        else
                        {
                            cbCRight.Text = _value;
                        }
                        if (cbCRightUnit.Items.Contains(_unit))
                        {
                            cbCRightUnit.SelectedItem = _unit;
                            cbCRightUnit.Enabled = true;
                        }

                        _value = this.ReplaceUnit(_clipValues[2]);
                        _unit = _clipValues[2].Replace(_value, "");

                        if (cbCBottom.Items.Contains(_clipValues[2]))
                        {
                            cbCBottom.SelectedItem = _clipValues[2];
                        }
                        else
                        {
                            cbCBottom.Text = _value;
                        }
                        if (cbCBottomUnit.Items.Contains(_unit))
                        {
                            cbCBottomUnit.SelectedItem = _unit;
                            cbCBottomUnit.Enabled = true;
                        }

                        // Index 3 is the left side, the last entry before the closing parenthesis.
                        _value = this.ReplaceUnit(_clipValues[3]);
                        _unit = _clipValues[3].Replace(_value, "");

                        if (cbCLeft.Items.Contains(_clipValues[3]))
                        {
                            cbCLeft.SelectedItem = _clipValues[3];
                        }
                        else
                        {
                            cbCLeft.Text = _value;
                        }
                        if (cbCLeftUnit.Items.Contains(_unit))
                        {
                            cbCLeftUnit.SelectedItem = _unit;
                            cbCLeftUnit.Enabled = true;
                        }

                    }
                }
            }

        }

        /// <summary>
        /// Writes the current boxes into htCss, which the caller owns. A non-empty trimmed value
        /// adds or replaces its key, and an empty one removes it, so clearing a box deletes the
        /// property. Keys this control does not handle are left untouched.
        /// </summary>
        public void UpdateCss(ref Hashtable htCss)
        {
            string _value="";
            string _unit="";

            //position
            _value = cbPosition.Text.Trim();
            // Hashtable.Add throws on a key that already exists, so ContainsKey decides between
            // assigning the value and calling Add.
            if (!string.IsNullOrEmpty(_value))
            {
                if (htCss.ContainsKey("position"))
                {
                    htCss["position"] = _value;
                }
                else
                {
                    htCss.Add("position",_value );
                }
            }
            else
            {
                // Hashtable.Remove does nothing when the key is absent, so no check is needed
                // before it.
                htCss.Remove("position");
            }

            //visibility
            _value = cbVisibility.Text.Trim();
            if (!string.IsNullOrEmpty(_value))
            {
                if (htCss.ContainsKey("visibility"))
                {
                    htCss["visibility"] = _value;
                }
                else
                {
                    htCss.Add("visibility", _value);
                }
            }
            else
            {
                htCss.Remove("visibility");
            }

            //z-index
            _value = cbZindex.Text.Trim();
            if (!string.IsNullOrEmpty(_value))
            {
                if (htCss.ContainsKey("z-index"))
                {
                    htCss["z-index"] = _value;
                }
                else
                {
                    htCss.Add("z-index", _value);
                }
            }
            else
            {
                htCss.Remove("z-index");
            }

            //ovreflow
            _value = cbOverFlow.Text.Trim();
            if (!string.IsNullOrEmpty(_value))
            {
                if (htCss.ContainsKey("overflow"))
                {
                    htCss["overflow"] = _value;
                }
                else
                {
                    htCss.Add("overflow", _value);
                }
            }
            else
            {
                htCss.Remove("overflow");
            }

            //width
            _value = cbWidth.Text.Trim();
            // The unit is appended only while its box is enabled. For example, the text "100" with
            // "%" enabled saves "100%", while "auto" picked from the list has disabled the box and
            // saves just "auto".
            if (cbWidthUnit.Enabled)
            {
                _unit = cbWidthUnit.SelectedItem.ToString();
            }
            if (!string.IsNullOrEmpty(_value))
            {
                if (htCss.ContainsKey("width"))
                {
                    htCss["width"] = _value + _unit;
                }
                else
                {
                    htCss.Add("width", _value + _unit);
                }
            }
            else
            {
                htCss.Remove("width");
            }

            //height
            _unit = "";
            _value = cbHeight.Text.Trim();
            // The reset just above keeps the width unit from carrying over to height when the
            // height unit box is disabled.
            if (cbHeightUnit.Enabled)
            {
                _unit = cbHeightUnit.SelectedItem.ToString();
            }
            if (!string.IsNullOrEmpty(_value))
            {
                if (htCss.ContainsKey("height"))
                {
                    htCss["height"] = _value + _unit;
                }
                else
                {
                    htCss.Add("height", _value + _unit);
                }
            }
            else
            {
                htCss.Remove("height");
            }

            //top
            _unit = "";
            // Top, right, bottom and left follow the same steps as height, each resetting _unit
            // first.
            _value = cbPTop.Text.Trim();
            if (cbPTopUnit.Enabled)
            {
                _unit = cbPTopUnit.SelectedItem.ToString();
            }
            if (!string.IsNullOrEmpty(_value))
            {
                if (htCss.ContainsKey("top"))
                {
                    htCss["top"] = _value + _unit;
                }
                else
                {
                    htCss.Add("top", _value + _unit);
                }
            }
            else
            {
                htCss.Remove("top");
            }

            //right
            _unit = "";
            _value = cbPRight.Text.Trim();
            if (cbPRightUnit.Enabled)
            {
                _unit = cbPRightUnit.SelectedItem.ToString();
            }
            if (!string.IsNullOrEmpty(_value))
            {
                if (htCss.ContainsKey("right"))
                {
                    htCss["right"] = _value + _unit;
                }
                else
                {
                    htCss.Add("right", _value + _unit);
                }
            }
            else
            {
                htCss.Remove("right");
            }

            //bottom
            _unit = "";
            _value = cbPBottom.Text.Trim();
            if (cbPBottomUnit.Enabled)
            {
                _unit = cbPBottomUnit.SelectedItem.ToString();
            }
            if (!string.IsNullOrEmpty(_value))
            {
                if (htCss.ContainsKey("bottom"))
                {
                    htCss["bottom"] = _value + _unit;
                }
                else
                {
                    htCss.Add("bottom", _value + _unit);
                }
            }
            else
            {
                htCss.Remove("bottom");
            }

            //left
            _unit = "";
            _value = cbPLeft.Text.Trim();
            if (cbPLeftUnit.Enabled)
            {
                _unit = cbPLeftUnit.SelectedItem.ToString();
            }
            if (!string.IsNullOrEmpty(_value))
            {
                if (htCss.ContainsKey("left"))
                {
                    htCss["left"] = _value + _unit;
                }
                else
                {
                    htCss.Add("left", _value + _unit);
                }
            }
            else
            {
                htCss.Remove("left");
            }

            // Clip is saved as a whole: the four side boxes together either remove the clip key or
            // produce a single rect value.
            _value = "";
            _unit = "";
            // _clicLeft holds the left side. All four are trimmed, so a box holding only spaces
            // counts as empty.
            string _clipTop = cbCTop.Text.Trim();
            string _clipRight = cbCRight.Text.Trim();
            string _clipBottom = cbCBottom.Text.Trim();
            string _clicLeft = cbCLeft.Text.Trim();
            // The clip is removed only when all four sides are empty. If any side has text, the
            // other sides are filled in with "auto".
            if (string.IsNullOrEmpty(_clipTop) && string.IsNullOrEmpty(_clipRight) && string.IsNullOrEmpty(_clipBottom) && string.IsNullOrEmpty(_clicLeft))
            {
                if (htCss.ContainsKey("clip"))
                {
                    htCss.Remove("clip");
                }
            }
            else
            {
                
                //top
                
                if (cbCTopUnit.Enabled)
                {
                    // A side's unit is added only if its unit box is enabled. Otherwise the text
                    // goes in alone, as with "auto".
                    _unit = cbCTopUnit.SelectedItem.ToString();
                }
                // Empty sides are written as "auto" so the list always has four entries. For
                // example, a top of 10 px with the other boxes empty gives
                // "rect(10px,auto,auto,auto)". BindSytle strips "rect" and the parentheses
                // when reading, so both forms load back here.
                _value += "rect(" + (string.IsNullOrEmpty(_clipTop) ? "auto" : _clipTop) + _unit +",";

                // Reset so that a side with a disabled unit box does not take the previous side's
                // unit.
                _unit = "";
                //Right
                if (cbCRightUnit.Enabled)
                {
                    _unit = cbCRightUnit.SelectedItem.ToString();
                }
                _value += (string.IsNullOrEmpty(_clipRight) ? "auto" : _clipRight) + _unit + ",";

                _unit = "";
                //Bottom
                if (cbCBottomUnit.Enabled)
                {
                    _unit = cbCBottomUnit.SelectedItem.ToString();
                }
                _value += (string.IsNullOrEmpty(_clipBottom) ? "auto" : _clipBottom) + _unit + ",";

                _unit = "";
                //Left
                if (cbCLeftUnit.Enabled)
                {
                    _unit = cbCLeftUnit.SelectedItem.ToString();
                }
                // The closing parenthesis follows the left side, which completes the top, right,
                // bottom, left order that BindSytle reads back by index.
                _value += (string.IsNullOrEmpty(_clicLeft) ? "auto" : _clicLeft) + _unit + ")";

                if (htCss.ContainsKey("clip"))
                {
                    htCss["clip"] = _value;
                }
                else
                {
                    htCss.Add("clip", _value);
                }
            }
        }

        /// <summary>
        /// Strips the unit text that ends the value right after its number, to leave the numeric
        /// part. For example, "12px" gives "12" and "1.5em" gives "1.5", while a keyword such as
        /// "inherit" comes back whole. Callers then recover the unit by removing this result from
        /// the original text.
        /// </summary>
        private string ReplaceUnit(string value)
        {
            // Units are tried in list order, and the first match wins. The length and digit checks
            // keep text such as "auto" or a bare "px" whole. For example, "15%" has "5" before
            // "%", so it returns "15".
            foreach (string unit in new string[] { "px", "pt", "in", "cm", "mm", "pc", "em", "ex", "%" })
            {
                // The length check makes sure an index exists before the unit. For "5px" that
                // index is 0 and holds the digit "5".
                if (value.Length > unit.Length && value.EndsWith(unit) && char.IsDigit(value[value.Length - unit.Length - 1]))
                {
                    return value.Substring(0, value.Length - unit.Length);
                }
            }
            // With no unit after a digit, the text is returned as given, and the caller's Replace
            // then leaves an empty unit.
            return value;
        }

        /// <summary>
        /// Runs when the user edits the z-index box. Text that is not a list entry must parse as an
        /// int, and on failure a warning box is shown and the text is cleared. For example, "-3"
        /// passes, while "3.5", "abc" and an emptied box all fail, since int.Parse throws on an
        /// empty string.
        /// </summary>
        private void cbZindex_TextUpdate(object sender, EventArgs e)
        {
            if (!cbZindex.Items.Contains(cbZindex.Text))
            {
                try
                {
                    // The parsed value is discarded, because only whether it parses matters. A
                    // number outside the int range throws OverflowException, which the bare catch
                    // also handles.
                    int.Parse(cbZindex.Text);
                }
                catch
                {

                    // MessageBox.Show is modal, so the text is cleared only after the user closes
                    // the warning.
                    MessageBox.Show("请输入有效值!", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    cbZindex.Text = "";
                }
            }
        }

        /// <summary>
        /// Works like the z-index check, but success also enables the unit box so UpdateCss appends
        /// the unit, and failure disables it. Every edit is checked, so typing "1.5" fails at "1."
        /// and the box is cleared.
        /// </summary>
        private void cbWidth_TextUpdate(object sender, EventArgs e)
        {
            if (!cbWidth.Items.Contains(cbWidth.Text))
            {
                try
                {
                    int.Parse(cbWidth.Text);
                    cbWidthUnit.Enabled = true;
                }
                catch
                {

                    MessageBox.Show("请输入有效值!", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    cbWidthUnit.Enabled = false;
                    cbWidth.Text = "";
                }
            }
        }

        /// <summary>
        /// Applies the same rule as the width check to the height box and its unit.
        /// </summary>
        private void cbHeight_TextUpdate(object sender, EventArgs e)
        {
            if (!cbHeight.Items.Contains(cbHeight.Text))
            {
                try
                {
                    int.Parse(cbHeight.Text);
                    cbHeightUnit.Enabled = true;
                }
                catch
                {

                    MessageBox.Show("请输入有效值!", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    cbHeight.Text = "";
                    cbHeightUnit.Enabled = false;
                }
            }
        }

        /// <summary>
        /// Picking a list entry, which here can only be "auto", turns the unit off so that no unit
        /// is written after a keyword.
        /// </summary>
        private void cbWidth_SelectedIndexChanged(object sender, EventArgs e)
        {
            cbWidthUnit.Enabled = false;
        }

        /// <summary>
        /// Same as for width: a list pick in the height box means no unit is saved.
        /// </summary>
        private void cbHeight_SelectedIndexChanged(object sender, EventArgs e)
        {
            cbHeightUnit.Enabled = false;
        }

        /// <summary>
        /// A clip side picked from the list is saved as "auto" with no unit inside the rect value.
        /// </summary>
        private void cbCTop_SelectedIndexChanged(object sender, EventArgs e)
        {
            cbCTopUnit.Enabled = false;
        }

        private void cbCRight_SelectedIndexChanged(object sender, EventArgs e)
        {
            cbCRightUnit.Enabled = false;
        }

        private void cbCBottom_SelectedIndexChanged(object sender, EventArgs e)
        {
            cbCBottomUnit.Enabled = false;
        }

        private void cbCLeft_SelectedIndexChanged(object sender, EventArgs e)
        {
            cbCLeftUnit.Enabled = false;
        }

        /// <summary>
        /// The clip side boxes use the same integer check, and UpdateCss reads their unit state
        /// when it builds the rect value.
        /// </summary>
        private void cbCTop_TextUpdate(object sender, EventArgs e)
        {
            if (!cbCTop.Items.Contains(cbCTop.Text))
            {
                try
                {
                    int.Parse(cbCTop.Text);
                    cbCTopUnit.Enabled = true;
                }
                catch
                {

                    MessageBox.Show("请输入有效值!", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    cbCTop.Text = "";
                    cbCTopUnit.Enabled = false;
                }
            }
        }

        private void cbCRight_TextUpdate(object sender, EventArgs e)
        {
            if (!cbCRight.Items.Contains(cbCRight.Text))
            {
                try
                {
                    int.Parse(cbCRight.Text);
                    cbCRightUnit.Enabled = true;
                }
                catch
                {

                    MessageBox.Show("请输入有效值!", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    cbCRight.Text = "";
                    cbCRightUnit.Enabled = false;
                }
            }
        }

        private void cbCBottom_TextUpdate(object sender, EventArgs e)
        {
            if (!cbCBottom.Items.Contains(cbCBottom.Text))
            {
                try
                {
                    int.Parse(cbCBottom.Text);
                    cbCBottomUnit.Enabled = true;
                }
                catch
                {

                    MessageBox.Show("请输入有效值!", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    cbCBottom.Text = "";
                    cbCBottomUnit.Enabled = false;
                }
            }
        }

        private void cbCLeft_TextUpdate(object sender, EventArgs e)
        {
            if (!cbCLeft.Items.Contains(cbCLeft.Text))
            {
                try
                {
                    int.Parse(cbCLeft.Text);
                    cbCLeftUnit.Enabled = true;
                }
                catch
                {

                    MessageBox.Show("请输入有效值!", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    cbCLeft.Text = "";
                    cbCLeftUnit.Enabled = false;
                }
            }
        }

        /// <summary>
        /// A list pick for the top placement disables its unit, so the saved top is just the
        /// keyword.
        /// </summary>
        private void cbPTop_SelectedIndexChanged(object sender, EventArgs e)
        {
            cbPTopUnit.Enabled = false;
        }

        /// <summary>
        /// The placement boxes use the same integer check, and on save the enabled unit is appended
        /// to the top value.
        /// </summary>
        private void cbPTop_TextUpdate(object sender, EventArgs e)
        {
            if (!cbPTop.Items.Contains(cbPTop.Text))
            {
                try
                {
                    int.Parse(cbPTop.Text);
                    cbPTopUnit.Enabled = true;
                }
                catch
                {

                    MessageBox.Show("请输入有效值!", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    cbPTop.Text = "";
                    cbPTopUnit.Enabled = false;
                }
            }
        }

        private void cbPRight_SelectedIndexChanged(object sender, EventArgs e)
        {
            cbPRightUnit.Enabled = false;
        }

        private void cbPRight_TextUpdate(object sender, EventArgs e)
        {
            if (!cbPRight.Items.Contains(cbPRight.Text))
            {
                try
                {
                    int.Parse(cbPRight.Text);
                    cbPRightUnit.Enabled = true;
                }
                catch
                {

                    MessageBox.Show("请输入有效值!", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    cbPRight.Text = "";
                    cbPRightUnit.Enabled = false;
                }
            }
        }

        private void cbPBottom_SelectedIndexChanged(object sender, EventArgs e)
        {
            cbPBottomUnit.Enabled = false;
        }

        private void cbPBottom_TextUpdate(object sender, EventArgs e)
        {
            if (!cbPBottom.Items.Contains(cbPBottom.Text))
            {
                try
                {
                    int.Parse(cbPBottom.Text);
                    cbPBottomUnit.Enabled = true;
                }
                catch
                {

                    MessageBox.Show("请输入有效值!", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    cbPBottom.Text = "";
                    cbPBottomUnit.Enabled = false;
                }
            }
        }

        private void cbPLeft_SelectedIndexChanged(object sender, EventArgs e)
        {
            cbPLeftUnit.Enabled = false;
        }

        /// <summary>
        /// Last of the placement handlers. Together with the others, it enables a unit box when its
        /// value box gets a typed integer, and disables it after a failed entry or a list pick.
        /// </summary>
        private void cbPLeft_TextUpdate(object sender, EventArgs e)
        {
            if (!cbPLeft.Items.Contains(cbPLeft.Text))
            {
                try
                {
                    int.Parse(cbPLeft.Text);
                    cbPLeftUnit.Enabled = true;
                }
                catch
                {

                    MessageBox.Show("请输入有效值!", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    cbPLeft.Text = "";
                    cbPLeftUnit.Enabled = false;
                }
            }
        }

        
    }
}
