/*
 * Dialog that edits one css rule. The incoming text is parsed into a property table that all seven
 * property pages share, and each page reads its starting values from it. On OK every page writes
 * its fields back into that table. The entries are then sorted by property name, joined into lines
 * and left in StyleName and CurrStyle. isOk is set for the caller to read after the dialog closes.
 */
using System;
using System.Collections;
using System.Text;
using System.Windows.Forms;

namespace SolteVex
{
    /// <summary>
    /// The css rule editor: the rule's name and its properties on the pages Type, Background,
    /// Region, Position, Border, Square and List (the CssStyle_* panels). OK gives StyleName
    /// and CurrStyle ("name: value;" lines).
    /// </summary>
    public class CssStyle : Form
    {
        /// <summary>
        /// Maps each lower-cased property name to its value. The same instance is handed to every
        /// page.
        /// </summary>
        private Hashtable _ht;
        private TextBox tbName;
        private TabControl tabs;
        private CssStyle_Type _type;
        private CssStyle_Background _background;
        private CssStyle_Region _region;
        private CssStyle_Position _position;
        private CssStyle_Border _border;
        private CssStyle_Square _square;
        private CssStyle_List _list;

        public string StyleName = "";
        public string CurrStyle = "";
        /// <summary>
        /// Set only by Accept, together with DialogResult.OK.
        /// </summary>
        public bool isOk = false;

        public CssStyle(string styleName, string currStyle, TreeView styleTree)
        {
            _ht = Parse(currStyle);
            Text = "样式";
            StartPosition = FormStartPosition.CenterParent;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Width = 720;
            Height = 560;

            Panel top = new Panel();
            top.Dock = DockStyle.Top;
            top.Height = 34;
            Label lbl = new Label();
            lbl.Text = "样式名称:";
            lbl.AutoSize = true;
            lbl.Location = new System.Drawing.Point(10, 10);
            tbName = new TextBox();
            tbName.Location = new System.Drawing.Point(90, 6);
            tbName.Width = 300;
            tbName.Text = styleName ?? "";
            top.Controls.Add(lbl);
            top.Controls.Add(tbName);

            tabs = new TabControl();
            tabs.Dock = DockStyle.Fill;
            _type = new CssStyle_Type(_ht);
            _background = new CssStyle_Background(_ht);
            _region = new CssStyle_Region(_ht);
            _position = new CssStyle_Position(_ht);
            _border = new CssStyle_Border(_ht);
            _square = new CssStyle_Square(_ht);
            _list = new CssStyle_List(_ht);
            AddPage("字体", _type);
            AddPage("背景", _background);
            AddPage("区块", _region);
            AddPage("定位", _position);
            AddPage("边框", _border);
            AddPage("方框", _square);
            AddPage("列表", _list);

            Panel bottom = new Panel();
            bottom.Dock = DockStyle.Bottom;
            bottom.Height = 40;
            Button ok = new Button();
            ok.Text = "确定";
            ok.Location = new System.Drawing.Point(520, 8);
            ok.Click += delegate { Accept(); };
            Button cancel = new Button();
            cancel.Text = "取消";
            cancel.Location = new System.Drawing.Point(610, 8);
            cancel.DialogResult = DialogResult.Cancel;
            bottom.Controls.Add(ok);
            bottom.Controls.Add(cancel);
            AcceptButton = ok;
            CancelButton = cancel;

            // The fill control is added first, so the docked top and bottom panels claim their
            // edges and the tabs fill what remains.
            Controls.Add(tabs);
            Controls.Add(top);
            Controls.Add(bottom);
        }

        private void AddPage(string text, Control panel)
        {
            TabPage page = new TabPage(text);
            panel.Dock = DockStyle.Fill;
            page.AutoScroll = true;
            page.Controls.Add(panel);
            tabs.TabPages.Add(page);
        }

        /// <summary>
        /// Reads "a: b; c: d" (braces allowed around it) into a table of property to value.
        /// </summary>
        private static Hashtable Parse(string css)
        {
            Hashtable ht = new Hashtable();
            // Null or empty css gives an empty table, so the pages start blank.
            if (string.IsNullOrEmpty(css))
            {
                return ht;
            }
            // Example: "{ Color: red; font-size:12px }" yields color=red and font-size=12px.
            foreach (string part in css.Trim().Trim('{', '}').Split(';'))
            {
                int colon = part.IndexOf(':');
                if (colon > 0)
                {
                    string key = part.Substring(0, colon).Trim().ToLower();
                    string value = part.Substring(colon + 1).Trim();
                    if (key.Length > 0 && value.Length > 0)
                    {
                        // A property given twice keeps its last value.
                        ht[key] = value;
                    }
                }
            }
            return ht;
        }

        private void Accept()
        {
            // Pages write into the same table in this order, so a later page overwrites a property
            // an earlier one set.
            _type.UpdateCss(ref _ht);
            _background.UpdateCss(ref _ht);
            _region.UpdateCss(ref _ht);
            _position.UpdateCss(ref _ht);
            _border.UpdateCss(ref _ht);
            _square.UpdateCss(ref _ht);
            _list.UpdateCss(ref _ht);
            // Sorting by key makes the output order stable: color comes before font-size, each as
            // "name: value;" on its own line.
            ArrayList keys = new ArrayList(_ht.Keys);
            keys.Sort();
            StringBuilder sb = new StringBuilder();
            foreach (string key in keys)
            {
                sb.Append(key).Append(": ").Append(_ht[key]).Append(";\n");
            }
            StyleName = tbName.Text.Trim();
            CurrStyle = sb.ToString();
            isOk = true;
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
