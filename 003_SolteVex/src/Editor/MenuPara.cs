using System;
using System.Windows.Forms;

namespace SolteVex
{
    /// <summary>
    /// A command ("Edit", "Delete") chosen on a user control's menu item.
    /// </summary>
    public class MenuPara : EventArgs
    {
        public MenuPara(string cmdName, ToolStripMenuItem menuItemName)
        {
            CmdName = cmdName;
            MenuItemName = menuItemName;
        }

        public string CmdName { get; private set; }

        public ToolStripMenuItem MenuItemName { get; private set; }
    }
}
