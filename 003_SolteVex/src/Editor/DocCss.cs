using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;

namespace SolteVex
{
    /// <summary>
    /// The designer's style pane: the css rules of the open page as a tree.
    /// </summary>
    public class DocCss : DockContent
    {
        public TreeView treeView1;

        public DocCss()
        {
            treeView1 = new TreeView();
            treeView1.Dock = DockStyle.Fill;
            treeView1.ShowNodeToolTips = true;
            Controls.Add(treeView1);
            Text = "样式";
            HideOnClose = true;
        }
    }
}
