using System;
using System.Windows.Forms;

namespace SolteVex
{
    /// <summary>
    /// A designer command (save, undo, cut ...) bound to the menu or tool bar item that shows it;
    /// UpdateCommandUI copies the command's state onto that item.
    /// </summary>
    public abstract class Command
    {
        private Type _commandGroup;
        private int _commandID;
        private ToolStripItem _commandUI;
        private bool _checked;
        private bool _enabled = true;

        protected Command(Type commandGroup, int commandID, ToolStripItem commandUI)
        {
            _commandGroup = commandGroup;
            _commandID = commandID;
            _commandUI = commandUI;
        }

        public ToolStripItem CommandUI
        {
            get { return _commandUI; }
        }

        public bool Checked
        {
            get { return _checked; }
            set { _checked = value; }
        }

        public bool Enabled
        {
            get { return _enabled; }
            set { _enabled = value; }
        }

        public abstract void UpdateCommandUI();
    }
}
