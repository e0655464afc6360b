/*
 * A command bound to a ShoveToolStripMenu. UpdateCommandUI copies the command's Checked and
 * Enabled states onto the menu item held in CommandUI, so the item shows the command's current
 * state.
 */
using System;

namespace SolteVex
{
    /// <summary>
    /// 继承自ShoveToolStripMenu的命令基类
    /// </summary>
    public class ToolStripMenuCommand : Command
    {
        public ToolStripMenuCommand(Type commandGroup, int commandID, ShoveToolStripMenu button)
            : base(commandGroup, commandID, button)
        {
        }

        public override void UpdateCommandUI()
        {
            ShoveToolStripMenu btn = this.CommandUI as ShoveToolStripMenu;
            btn.Checked = Checked;//选中状态
            btn.Enabled = Enabled;//可用状态
        }
    }
}
