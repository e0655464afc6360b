/*
 * Event arguments that hand handlers the TreeNode supplied at construction, exposed read-only
 * through Node.
 */
using System;
using System.Windows.Forms;


namespace SolteVex
{
    #region MainTab事件参数

    public class WindowAddEventArgs : EventArgs
    {
        TreeNode _node;
        public WindowAddEventArgs(TreeNode node)
        {
            _node = node;
        }
        public TreeNode Node
        {
            get
            {
                return _node;
            }
        }
    }

    #endregion
}
