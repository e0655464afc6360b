/*
 * Event data carrying a button's caption in Text and an optional Msg string; the one-argument
 * constructor leaves Msg null.
 */
using System;

namespace TelviRen
{
    public class LeftButtonEventArgs : EventArgs
    {
        public LeftButtonEventArgs(string text)
        {
            this.text = text;
        }

        public LeftButtonEventArgs(string text, string msg)
        {
            this.text = text;
            this.msg = msg;
        }

        string text;
        public string Text
        {
            get { return text; }
            set { text = value; }
        }
        string msg;
        public string Msg
        {
            get { return msg; }
            set { msg = value; }
        }
    }
}
