/*
 * Edits a set of CSS text properties (font family, size, weight, style, variant, line height, text
 * transform, text decoration and colour) held in a Hashtable whose keys are CSS property names.
 * The constructor loads the table's values into the designer's controls through BindStyle, which
 * uses ReplaceUnit to split size and line-height into a number and a unit. UpdateCss later writes
 * the controls into a table passed by the caller, setting non-empty values and removing keys whose
 * control is blank. Event handlers turn the unit boxes on and off as size and line-height change,
 * reject typed values that are neither list entries nor integers, and fill the colour box from a
 * colour picker.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Collections;
using System.Drawing;

namespace SolteVex {
    public partial class CssStyle_Type : UserControl {

        /// <summary>
        /// Table given to the constructor; only BindStyle reads it, and UpdateCss writes to
        /// whatever table its caller passes instead.
        /// </summary>
        private Hashtable ht;
        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="_ht">值集合</param>
        public CssStyle_Type( Hashtable _ht ) {
            ht = _ht;
            // Controls exist only after InitializeComponent, which also wires the change handlers,
            // so later assignments here and in BindStyle can already raise those handlers.
            InitializeComponent();
            // Both unit boxes start disabled with px selected, and BindStyle may then enable them
            // or choose another unit from the stored values. The designer made them DropDownList,
            // so a selected item must be one of their entries.
            this.cbUnit.Enabled = false;
            this.cbUnit.SelectedItem = "px";
            this.cbUnit2.Enabled = false;
            this.cbUnit2.SelectedItem = "px";
            BindStyle();
        }
        /// <summary>
        /// 绑定CSS样式
        /// </summary>
        private void BindStyle() {
            // value and unit are reused for each property in turn, so each block recomputes them
            // before reading them.
            string value = "";
            string unit = "";
            //字体
            if( this.ht.ContainsKey( "font-family" ) ) {
                // A stored value that exactly matches a list entry is selected; anything else is
                // shown as free text, so an unlisted font is written back unchanged by UpdateCss.
                if( this.cbFontfamily.Items.Contains( this.ht[ "font-family" ] .ToString()) )
                this.cbFontfamily.SelectedItem = this.ht[ "font-family" ].ToString();
                else
                    this.cbFontfamily.Text = this.ht[ "font-family" ].ToString();
            }

            //字体大小
            if( this.ht.ContainsKey( "font-size" ) ) {
                // Example: "14pt" gives value "14", and removing that from the original leaves
                // unit "pt"; "small" is not stripped, so value is "small" and unit is empty.
                value = ReplaceUnit( this.ht[ "font-size" ].ToString() );
                unit = this.ht[ "font-size" ].ToString().Replace( value, "" );
                // Exact entries such as "12" or "large" are selected as they are; otherwise only
                // the number goes in the box. For example, "12px" shows "12" and enables the unit
                // box because px is one of its units.
                if( this.cbFontSize.Items.Contains( this.ht[ "font-size" ].ToString() ) )
                    this.cbFontSize.SelectedItem = this.ht[ "font-size" ].ToString();
                else {
                    this.cbFontSize.Text = value;
                    this.cbUnit.Enabled = this.cbUnit.Items.Contains( unit );
                }
                // Runs after both branches, so a recognised unit is selected even when the unit
                // box stays disabled.
                if( this.cbUnit.Items.Contains( unit ) )
                    this.cbUnit.SelectedItem = unit;
            }

            //字型
            if( this.ht.ContainsKey( "font-weight" ) ) {
                if( this.cbFontWeight.Items.Contains( this.ht[ "font-weight" ].ToString() ) )
                    this.cbFontWeight.SelectedItem = this.ht[ "font-weight" ].ToString();
                else
                    this.cbFontWeight.Text = this.ht[ "font-weight" ].ToString();
            }
            //排版
            if( this.ht.ContainsKey( "font-style" ) ) {
                if( this.cbFontStyle.Items.Contains( this.ht[ "font-style" ].ToString() ) )
                    this.cbFontStyle.SelectedItem = this.ht[ "font-style" ].ToString();
                else
                    this.cbFontStyle.Text = this.ht[ "font-style" ].ToString();
            }
            //变形
            if( this.ht.ContainsKey( "font-variant" ) ) {
                if( this.cbFontVariant.Items.Contains( this.ht[ "font-variant" ].ToString() ) )
                    this.cbFontVariant.SelectedItem = this.ht[ "font-variant" ].ToString();
                else
                    this.cbFontVariant.Text = this.ht[ "font-variant" ].ToString();
            }
            //行高
            if( this.ht.ContainsKey( "line-height" ) ) {
                // Same split as for font size. A unitless value such as "1.5" leaves unit empty,
                // so the box shows "1.5" and cbUnit2 stays disabled; UpdateCss then writes it back
                // without a unit.
                value = ReplaceUnit( this.ht[ "line-height" ].ToString() );
                unit = this.ht[ "line-height" ].ToString().Replace( value, "" );
                // The only list entry is "normal"; selecting it raises
                // cbLineHeight_SelectedIndexChanged, which disables cbUnit2.
                if( this.cbLineHeight.Items.Contains( this.ht[ "line-height" ].ToString() ) )
                    this.cbLineHeight.SelectedItem = this.ht[ "line-height" ].ToString();
                else {
                    this.cbLineHeight.Text = value;
                    this.cbUnit2.Enabled = this.cbUnit2.Items.Contains( unit );
                }
                if( this.cbUnit2.Items.Contains( unit ) )
                    this.cbUnit2.SelectedItem = unit;
            }

            if( this.ht.ContainsKey( "text-transform" ) ) {
                if( this.cbTransForm.Items.Contains( this.ht[ "text-transform" ].ToString() ) )
                    this.cbTransForm.SelectedItem = this.ht[ "text-transform" ].ToString();
                else
                    this.cbTransForm.Text = this.ht[ "text-transform" ].ToString();
            }
            //文本修饰
            if( this.ht.ContainsKey( "text-decoration" ) ) {
                value = this.ht[ "text-decoration" ].ToString();
                // Each keyword is found by substring, so "underline overline" checks both boxes.
                // Boxes are only ever set to true here, never cleared.
                if( value.Contains( "underline" ) )
                    this.cbUnderline.Checked = true;
                if( value.Contains( "overline" ) )
                    this.cboverline.Checked = true;
                if( value.Contains( "line-through" ) )
                    this.cblinethrough.Checked = true;
                if( value.Contains( "blink" ) )
                    this.cbblink.Checked = true;
                if( value.Contains( "none" ) )
                    this.cbnone.Checked = true;
            }
            //颜色
            if( this.ht.ContainsKey( "color" ) ) {
                // The colour is copied as text, and its format is not checked.
                this.tbColor.Text = this.ht[ "color" ].ToString();
            }
        }

        /// <summary>
        /// 去除单位
        /// </summary>
        /// <param name="value">记录值</param>
        /// <returns>只包含数值的值</returns>
        private string ReplaceUnit( string value ) {
           // Removes the unit text that ends the value right after its number. For example, "14pt"
           // gives "14" and "1.5em" gives "1.5", while a keyword such as "inherit" comes back whole.
           foreach (string unit in new string[] { "px", "pt", "in", "cm", "mm", "pc", "em", "ex", "%" })
           {
               // The digit check stops words that merely end in unit letters from being cut:
               // "thin" ends with "in", but "h" is not a digit.
               if (value.Length > unit.Length && value.EndsWith(unit) && char.IsDigit(value[value.Length - unit.Length - 1]))
               {
                   return value.Substring(0, value.Length - unit.Length);
               }
           }
           // Keywords, unlisted units and values with no unit are returned unchanged.
           return value;
        }

        /// <summary>
        /// 更新css样式
        /// </summary>
        public void UpdateCss(ref  Hashtable htCss ) {
            //字体
            string value = this.cbFontfamily.Text.Trim();
            string unit = "";
            // Same rule for every property below: non-empty trimmed text overwrites or adds the
            // key, and empty text removes it, so clearing a control deletes that property from the
            // table.
            if( !string.IsNullOrEmpty( value ) ) {
                if( htCss.ContainsKey( "font-family" ) )
                htCss[ "font-family" ] = value;
                else
                    htCss.Add( "font-family", value );
            } else {
                htCss.Remove( "font-family" );
            }
            //字体大小
            value = this.cbFontSize.Text.Trim();
            // The enabled flag alone decides whether a unit is appended. With 14 typed and pt
            // chosen, the stored value is "14pt".
            if( this.cbUnit.Enabled )
                unit = this.cbUnit.SelectedItem.ToString();
            if( !string.IsNullOrEmpty( value ) ) {
                if( htCss.ContainsKey( "font-size" ) )
                    htCss[ "font-size" ] = value + unit;
                else
                    htCss.Add( "font-size", value + unit );
            } else {
                htCss.Remove( "font-size" );
            }
            //字型
            value = this.cbFontWeight.Text.Trim();
            if( !string.IsNullOrEmpty( value ) ) {
                if( htCss.ContainsKey( "font-weight" ) )
                    htCss[ "font-weight" ] = value;
                else
                    htCss.Add( "font-weight", value );
            } else {
                htCss.Remove( "font-weight" );
            }
            //排版
            value = this.cbFontStyle.Text.Trim();
            if( !string.IsNullOrEmpty( value ) ) {
                if( htCss.ContainsKey( "font-style" ) )
                    htCss[ "font-style" ] = value;
                else
                    htCss.Add( "font-style", value );
            } else {
                htCss.Remove( "font-style" );
            }
            //变形
            value = this.cbFontVariant.Text.Trim();
            if( !string.IsNullOrEmpty( value ) ) {
                if( htCss.ContainsKey( "font-variant" ) )
                    htCss[ "font-variant" ] = value;
                else
                    htCss.Add( "font-variant", value );
            } else {
                htCss.Remove( "font-variant" );
            }
            //行高
            value = this.cbLineHeight.Text.Trim();
            // This reset is needed because otherwise the font-size unit from above would be
            // appended to the line height whenever cbUnit2 is disabled.
            unit = "";
            if( this.cbUnit2.Enabled )
                unit = this.cbUnit2.SelectedItem.ToString();
            if( !string.IsNullOrEmpty( value ) ) {
                if( htCss.ContainsKey( "line-height" ) )
                    htCss[ "line-height" ] = value + unit;
                else
                    htCss.Add( "line-height", value + unit );
            } else {
                htCss.Remove( "line-height" );
            }
           //转化
            value = this.cbTransForm.Text.Trim();
            if( !string.IsNullOrEmpty( value ) ) {
                if( htCss.ContainsKey( "text-transform" ) )
                    htCss[ "text-transform" ] = value;
                else
                    htCss.Add( "text-transform", value );
            } else {
                htCss.Remove( "text-transform" );
            }
            //文本修饰
            value = "";
            // Checked keywords are joined with spaces, so underline plus blink gives "underline
            // blink". If no box is checked, the string stays empty and the key is removed.
            if( this.cbUnderline.Checked )
                value = "underline";
            if( this.cboverline.Checked )
                value += " overline";
            if( this.cblinethrough.Checked )
                value += " line-through";
            if( this.cbblink.Checked )
                value += " blink";
            if( this.cbnone.Checked )
                value += " none";
            if( !string.IsNullOrEmpty( value ) ) {
                if( htCss.ContainsKey( "text-decoration" ) )
                    htCss[ "text-decoration" ] = value;
                else
                    htCss.Add( "text-decoration", value );
            } else {
                htCss.Remove( "text-decoration" );
            }
            //颜色
            value = this.tbColor.Text.Trim();
            if( !string.IsNullOrEmpty( value ) ) {
                if( htCss.ContainsKey( "color" ) )
                    htCss[ "color" ] = value;
                else
                    htCss.Add( "color", value );
            } else {
                htCss.Remove( "color" );
            }
        }
        /// <summary>
        /// 选择颜色
        /// </summary>
        private void tbColor_MouseDown( object sender, MouseEventArgs e ) {
            // A new dialog opens on every mouse press in the box; Cancel leaves the current text
            // alone.
            ColorDialog cd = new ColorDialog();
            if( cd.ShowDialog() != DialogResult.OK )
                return;
            // ColorTranslator.ToHtml turns the picked colour into HTML colour notation for the CSS
            // color value.
            this.tbColor.Text = ColorTranslator.ToHtml( cd.Color );
        }
        /// <summary>
        /// 文本更改时检查合法性
        /// </summary>
        private void cbFontSize_TextUpdate( object sender, EventArgs e ) {
            // Text that is not a list entry must parse as an int. Decimals such as 1.5, partly
            // typed keywords and an emptied box all fail, show the warning and clear the text.
            if( !this.cbFontSize.Items.Contains( this.cbFontSize.Text ) ) {
                try {
                    int.Parse( this.cbFontSize.Text );
                } catch {
                    MessageBox.Show( "请输入有效值!", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Warning );
                    this.cbFontSize.Text = "";
                    this.cbUnit.Enabled = false;
                    return;
                }
                // A parsed integer enables the unit box, and so does text that exactly matches a
                // list entry.
                this.cbUnit.Enabled = true;
            } else
                this.cbUnit.Enabled = true;
        }
        /// <summary>
        /// 选择单位
        /// </summary>
        private void cbFontSize_SelectedIndexChanged( object sender, EventArgs e ) {
            // Any choice from the list, number or keyword alike, enables the unit box.
            this.cbUnit.Enabled = true;
        }
        /// <summary>
        /// 文本更改时检查合法性
        /// </summary>
        private void cbFontWeight_TextUpdate( object sender, EventArgs e ) {
            // Same check as for font size, but there is no unit box; an unlisted weight that is
            // not an integer is cleared after the warning.
            if( !this.cbFontWeight.Items.Contains( this.cbFontWeight.Text ) ) {
                try {
                    int.Parse( this.cbFontWeight.Text );
                } catch {
                    MessageBox.Show( "请输入有效值!", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Warning );
                    this.cbFontWeight.Text = "";
                }
            }
        }
        /// <summary>
        /// 文本更改时检查合法性
        /// </summary>
        private void cbLineHeight_TextUpdate( object sender, EventArgs e ) {
            // Unlike font size, typing the exact entry "normal" leaves cbUnit2 as it was; only a
            // parsed integer enables it, and a failed parse disables it.
            if( !this.cbLineHeight.Items.Contains( this.cbLineHeight.Text ) ) {
                try {
                    int.Parse( this.cbLineHeight.Text );
                } catch {
                    MessageBox.Show( "请输入有效值!", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Warning );
                    this.cbUnit2.Enabled = false;
                    this.cbLineHeight.Text = "";
                    return;
                }
                this.cbUnit2.Enabled = true;
            }
        }
        /// <summary>
        /// 设置单位
        /// </summary>
        private void cbLineHeight_SelectedIndexChanged( object sender, EventArgs e ) {
            // Index 0 is "normal", the only list entry and the one value here that takes no unit.
            if( this.cbLineHeight.SelectedIndex == 0 )
                this.cbUnit2.Enabled = false;
            else
                this.cbUnit2.Enabled = true;
        }

    }
}
