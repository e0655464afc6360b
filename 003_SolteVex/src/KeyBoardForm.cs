/*
 * Shows a borderless on-screen keyboard at a given screen point and types into the target control
 * by appending each clicked key's text to its Text. BuildKeys fills one flow panel with four
 * character rows and a command row, and rebuilds the panel whenever Caps flips the shared upper
 * flag. The form closes on the close key or as soon as it loses activation.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace SolteVex
{
    /// <summary>
    /// 软键盘：在给定屏幕位置打开，点击按键把字符写入目标文本框，退格删去末字符，大小写可切换，
    /// 失去焦点或点“关闭”即关闭。
    /// </summary>
    public class KeyBoardForm : Form
    {
        private const string Keys1 = "`1234567890-=";
        private const string Keys2 = "qwertyuiop[]\\";
        private const string Keys3 = "asdfghjkl;'";
        private const string Keys4 = "zxcvbnm,./";
        private Control target;
        private bool upper = false;
        private FlowLayoutPanel panel;

        public KeyBoardForm(int x, int y, Control target)
        {
            this.target = target;
            this.FormBorderStyle = FormBorderStyle.None;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.Manual;
            this.Location = new Point(x, y);
            // Each key is 24 wide with a margin of 1 on each side, 26 in all, so 13 keys give 13 *
            // 26 + 8 = 346 wide and five rows give 5 * 26 + 8 = 138 high.
            this.Size = new Size(13 * 26 + 8, 5 * 26 + 8);
            this.BackColor = Color.FromArgb(240, 240, 240);
            this.Name = "KeyBoardForm";
            panel = new FlowLayoutPanel();
            panel.Dock = DockStyle.Fill;
            panel.Padding = new Padding(2);
            this.Controls.Add(panel);
            BuildKeys();
            this.Deactivate += delegate { this.Close(); };
        }

        private void BuildKeys()
        {
            panel.Controls.Clear();
            foreach (string row in new string[] { Keys1, Keys2, Keys3, Keys4 })
            {
                foreach (char c in row)
                {
                    // ToUpper changes only letters, so digits and symbols keep the same key text
                    // in both modes.
                    string k = upper ? c.ToString().ToUpper() : c.ToString();
                    panel.Controls.Add(MakeKey(k, 24, Key_Click));
                }
                // A flow break after each row's last key starts the next row on a new line.
                panel.SetFlowBreak(panel.Controls[panel.Controls.Count - 1], true);
            }
            panel.Controls.Add(MakeKey("Caps", 50, delegate { upper = !upper; BuildKeys(); }));
            panel.Controls.Add(MakeKey("←", 50, delegate
            {
                // The length check keeps an empty target from calling Substring with a length of
                // -1.
                if (target.Text.Length > 0) target.Text = target.Text.Substring(0, target.Text.Length - 1);
            }));
            panel.Controls.Add(MakeKey("关闭", 50, delegate { this.Close(); }));
        }

        private Button MakeKey(string text, int width, EventHandler click)
        {
            Button b = new Button();
            b.Text = text;
            b.Size = new Size(width, 24);
            b.Margin = new Padding(1);
            b.FlatStyle = FlatStyle.Flat;
            b.Click += click;
            return b;
        }

        private void Key_Click(object sender, EventArgs e)
        {
            target.Text += ((Button)sender).Text;
        }
    }
}
