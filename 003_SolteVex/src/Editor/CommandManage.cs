using System.Collections.Generic;

namespace SolteVex
{
    /// <summary>
    /// Keeps the designer's commands by id and shows their state on the menu items bound to them.
    /// </summary>
    public class CommandManage
    {
        private Dictionary<int, Command> _commands = new Dictionary<int, Command>();

        /// <summary>
        /// Binds a menu item to the command with the given id.
        /// </summary>
        public void AddMenu(ShoveToolStripMenu item, int commandID)
        {
            ToolStripMenuCommand command = new ToolStripMenuCommand(typeof(FrmDesigner), commandID, item);
            command.Enabled = item.Enabled;
            command.Checked = item.Checked;
            item.CommandID = commandID;
            item.Command = command;
            _commands[commandID] = command;
        }

        /// <summary>
        /// Sets whether a command can be run now and shows it on its item.
        /// </summary>
        public void SetEnabled(int commandID, bool enabled)
        {
            Command command;
            if (_commands.TryGetValue(commandID, out command))
            {
                command.Enabled = enabled;
                command.UpdateCommandUI();
            }
        }
    }
}
