/*
 * Ties a toolbar combo box to a command, so that refreshing the command's UI copies the command's
 * Enabled flag onto the combo box.
 */
using System;
using System.Resources;
using WeifenLuo.WinFormsUI.Docking;

namespace SolteVex
{
    public class ToolBarComboBoxCommand : Command
    {
        public ToolBarComboBoxCommand(Type commandGroup, int commandID, ShoveToolStripComboBox button)
            : base(commandGroup, commandID, (System.Windows.Forms.ToolStripItem)button)
        {

        }

        /// <summary>
        /// Refreshes only the enabled state.
        /// </summary>
        public override void UpdateCommandUI()
        {
            ShoveToolStripComboBox button = CommandUI as ShoveToolStripComboBox;
            button.Enabled = Enabled;
        }
    }
}
