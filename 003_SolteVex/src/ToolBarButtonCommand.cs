/*
 * A command bound to a ShoveToolBarButton. UpdateCommandUI copies the command's Checked and
 * Enabled states onto the button held in CommandUI, so the button shows the command's current
 * state.
 */
using System;

namespace SolteVex
{
    /// <summary>
    /// 继承自ShoveButtonToolBar的命令基类
    /// </summary>
    public class ToolBarButtonCommand : Command
    {
        public ToolBarButtonCommand(Type commandGroup, int commandID, ShoveToolBarButton button)
            : base(commandGroup, commandID, button)
        {
        }

        public override void UpdateCommandUI()
        {
            ShoveToolBarButton btn = this.CommandUI as ShoveToolBarButton;
            btn.Checked = Checked;//选中状态
            btn.Enabled = Enabled;//可用状态

        }
    }
}
