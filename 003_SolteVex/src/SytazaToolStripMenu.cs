/*
 * Extends a standard menu item with a command object and an integer command id that callers can
 * attach to it.
 */
namespace SolteVex
{
    public  class SytazaToolStripMenu : System.Windows.Forms.ToolStripMenuItem
    {
        public SytazaToolStripMenu()
            : base()
        { 
        }

        private ToolStripMenuCommand _command;

        public ToolStripMenuCommand Command
        {
            get { return _command; }
            set { _command = value; }
        }

        /// <summary>
        /// Defaults to 0, matching DefaultValue(0).
        /// </summary>
        private int _commandID=0;
        [System.ComponentModel.Bindable(true)]
        [System.ComponentModel.DefaultValue(0)]
        [System.ComponentModel.Localizable(true)]
        public int CommandID
        {
            get { return _commandID; }
            set { _commandID = value; }
        }

    }
}
