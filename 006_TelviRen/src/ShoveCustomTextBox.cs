using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace TelviRen
{
    /// <summary>
    /// TextBox that shows BgText while it is empty and unfocused, masks its text with
    /// PassWordValue when TextTypes is Password, takes only digits when OnlyNumber is set, and
    /// lets no text be copied out when IsPassWord is set.
    /// </summary>
    public class ShoveCustomTextBox : TextBox
    {
        EnumTextTypes textTypes = EnumTextTypes.Normal;
        string bgText = "";
        bool onlyNumber = false;
        bool isPassWord = false;
        char passWordValue = '●';

        public enum EnumTextTypes
        {
            Normal,
            Password,
        }

        public ShoveCustomTextBox()
        {
            this.KeyPress += new KeyPressEventHandler(ShoveCustomTextBox_KeyPress);
            this.GotFocus += new EventHandler(ShoveCustomTextBox_GotFocus);
            this.LostFocus += new EventHandler(ShoveCustomTextBox_LostFocus);
        }

        void ShoveCustomTextBox_GotFocus(object sender, EventArgs e)
        {
            if (this.Text == BgText)
            {
                this.Text = string.Empty;
            }
            if (TextTypes == EnumTextTypes.Password)
            {
                this.PasswordChar = passWordValue;
            }
        }

        void ShoveCustomTextBox_LostFocus(object sender, EventArgs e)
        {
            // An empty box shows the placeholder again, unmasked.
            if (this.Text == string.Empty)
            {
                this.PasswordChar = new char();
                this.Text = BgText;
            }
        }

        void ShoveCustomTextBox_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Backspace and other control keys still work; other non-digits are dropped.
            if (OnlyNumber && !char.IsControl(e.KeyChar) && (e.KeyChar < '0' || e.KeyChar > '9'))
            {
                e.Handled = true;
            }
        }

        #region 属性

        [Browsable(true), DefaultValue(EnumTextTypes.Normal), Category("文本类型")]
        public EnumTextTypes TextTypes
        {
            get { return textTypes; }
            set { textTypes = value; }
        }

        [Browsable(true), DefaultValue(""), Category("背景文字")]
        public string BgText
        {
            get { return bgText; }
            set
            {
                // The placeholder shows at once while the box is empty or still shows the old one.
                if (!Focused && (this.Text == string.Empty || this.Text == bgText))
                {
                    base.Text = value;
                }
                bgText = value;
            }
        }

        [Browsable(true), DefaultValue(false), Category("仅接收数值0-9")]
        public bool OnlyNumber
        {
            get { return onlyNumber; }
            set { onlyNumber = value; }
        }

        [Browsable(true), DefaultValue(false), Category("是否为密码输入框")]
        public bool IsPassWord
        {
            get { return isPassWord; }
            set { isPassWord = value; this.ShortcutsEnabled = !value; }
        }

        [Browsable(true), DefaultValue('●'), Category("密码显示字符")]
        public char PassWordValue
        {
            get { return passWordValue; }
            set { passWordValue = value; }
        }

        #endregion
    }
}
