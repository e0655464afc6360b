using System.Windows.Forms;

namespace SolteVex
{
    /// <summary>
    /// Command BarComboBox control
    /// </summary>
    public class ShoveToolStripComboBox : ToolStripComboBox
    {
        /// <summary>
        /// Null until assigned; this class only stores the command and never calls it.
        /// </summary>
        private ToolBarComboBoxCommand _command = null;
        /// <summary>
        /// Stays 0 until set; nothing in this class reads or checks it.
        /// </summary>
        private int _commandID = 0;

        /// <summary>
        /// Constructor
        /// </summary>
        public ShoveToolStripComboBox()
        {
        }

        /// <summary>
        /// Command associated with this toolbar combo box
        /// </summary>
        internal ToolBarComboBoxCommand Command
        {
            get { return _command; }
            set { _command = value; }
        }

        /// <summary>
        /// CommandID associated with this command bar combo box.
        /// </summary>
        internal int CommandID
        {
            get { return _commandID; }
            set { _commandID = value; }
        }
    }
}
