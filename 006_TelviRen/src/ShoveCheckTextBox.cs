/*
 * Extends the standard TextBox with a placeholder text, optional digits-only input and a password
 * mode, all driven by event handlers that the constructor wires up. Focus events swap the
 * placeholder (BgText) in and out of Text, and in 密码 mode they also switch PasswordChar off and on
 * so the placeholder stays readable. KeyPress filters characters when OnlyNumber is set, while the
 * right mouse button and the context-menu key empty the clipboard. The properties only store
 * values, and their effect appears on the next event that reads them.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;

namespace TelviRen
{
    public class ShoveCheckTextBox : TextBox
    {
        EnumTextTypes textTypes = EnumTextTypes.默认;
        string bgText = "";
        bool onlyNumber = true;
        bool isPassWord = true;
        char passWordValue = '●';

        public enum EnumTextTypes
        {
            帐号,
            密码,
            默认,
        }

        public ShoveCheckTextBox()
        {
            // Field initializers run before this body, so TextTypes is still 默认 here and no case
            // sets PasswordChar; in 密码 mode the mask first appears on GotFocus.
            switch (TextTypes)
            {
                case EnumTextTypes.密码: this.PasswordChar = passWordValue; break;
                case EnumTextTypes.帐号: break;
                case EnumTextTypes.默认: break;
                default: break;
            }

            this.KeyPress += new KeyPressEventHandler(ShoveCheckTextBox_KeyPress);
            this.KeyDown += new KeyEventHandler(ShoveCheckTextBox_KeyDown);

            this.GotFocus += new EventHandler(ShoveCheckTextBox_GotFocus);
            this.LostFocus += new EventHandler(ShoveCheckTextBox_LostFocus);

            this.MouseDown += new MouseEventHandler(ShoveCheckTextBox_MouseDown);
        }

        void ShoveCheckTextBox_MouseDown(object sender, MouseEventArgs e)
        {
            // Both flags default to true, so by default every right click in the box clears the
            // clipboard.
            if (OnlyNumber || IsPassWord)
            {
                if (e.Button == MouseButtons.Right)
                {
                    Clipboard.Clear();
                }
            }
        }

        void ShoveCheckTextBox_LostFocus(object sender, EventArgs e)
        {
            // Only an empty box gets the placeholder; typed text is left alone.
            if (this.Text == string.Empty)
            {
                this.Text = BgText;

                switch (TextTypes)
                {
                    case EnumTextTypes.密码://密码框
                        // Setting PasswordChar to '\0' turns masking off, so the placeholder shows
                        // as plain text.
                        this.PasswordChar = new char();
                        break;
                    case EnumTextTypes.帐号://帐号框
                        break;
                    case EnumTextTypes.默认:
                        break;
                    default:
                        break;
                }
            }
        }

        void ShoveCheckTextBox_GotFocus(object sender, EventArgs e)
        {
            // Any text that exactly matches BgText is treated as the placeholder and cleared, even
            // if the user typed it.
            if (this.Text == BgText)
            {
                this.Text = string.Empty;
            }

            switch (TextTypes)
            {
                case EnumTextTypes.密码://密码框
                    this.PasswordChar = passWordValue;
                    break;
                case EnumTextTypes.帐号://帐号框
                    break;
                case EnumTextTypes.默认:
                    break;
                default:
                    break;
            }
        }

        void ShoveCheckTextBox_KeyDown(object sender, KeyEventArgs e)
        {
            // Keys.Apps is the context-menu key on the keyboard.
            if (e.KeyValue == (int)Keys.Apps)
            {
                Clipboard.Clear();
            }
        }

        void ShoveCheckTextBox_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (this.OnlyNumber)
            {
                switch (e.KeyChar)
                {
                    // Char 8 is Backspace: it is blocked while the placeholder is showing, so the
                    // placeholder cannot be edited away, and it is allowed through otherwise.
                    case (char)8:
                        if (this.Text == BgText)
                        {
                            e.Handled = true;
                        }
                        return;
                    default:
                        // Every other character outside '0' to '9' is swallowed by setting
                        // Handled, including letters, spaces and other control characters.
                        if (e.KeyChar < '0' || e.KeyChar > '9')
                        {
                            e.Handled = true;
                        }
                        break;
                }
            }
        }

        #region 属性

        [Browsable(true), DefaultValue("文本类型"), Category("文本类型")]
        public EnumTextTypes TextTypes
        {
            get { return textTypes; }
            set { textTypes = value; }
        }

        [Browsable(true), DefaultValue("背景文字"), Category("背景文字")]
        public string BgText
        {
            get { return bgText; }
            set { bgText = value; }
        }

        [Browsable(true), DefaultValue("仅接收数值0-9"), Category("仅接收数值0-9")]
        public bool OnlyNumber
        {
            get { return onlyNumber; }
            set { onlyNumber = value; }
        }

        [Browsable(true), DefaultValue("是否为密码输入框"), Category("是否为密码输入框")]
        public bool IsPassWord
        {
            get { return isPassWord; }
            set { isPassWord = value; }
        }

        [Browsable(true), DefaultValue("密码显示字符"), Category("密码显示字符")]
        public char PassWordValue
        {
            get { return passWordValue; }
            set { passWordValue = value; }
        }
        #endregion

    }

    public class Class1
    {
    }
}
