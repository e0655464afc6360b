/*
 * A menu item that carries a ToolStripMenuCommand and an integer CommandID alongside normal
 * ToolStripMenuItem behavior; both are plain stored properties with no logic of their own.
 */
using System.Windows.Forms;
namespace SolteVex
{
    public class ShoveToolStripMenu : ToolStripMenuItem
    {
        private ToolStripMenuCommand _command;

        private int _commandID;

        public ShoveToolStripMenu() { }
        public ToolStripMenuCommand Command
        {
            get { return _command; }
            set { _command = value; }
        }

        [System.ComponentModel.DefaultValue(0)]
        [System.ComponentModel.Bindable(true)]
        [System.ComponentModel.Localizable(true)]
        public int CommandID
        {
            get { return _commandID; }
            set { _commandID = value; }
        }

    }
}
