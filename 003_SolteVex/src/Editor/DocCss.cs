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
            // The right-click menu runs the designer's style commands (FrmDesigner.AddCssStyle,
            // EditCssStyle) on the page shown; a double click edits the rule.
            ContextMenuStrip menu = new ContextMenuStrip();
            menu.Items.Add("新建样式", null, delegate
            {
                if (FrmDesigner.mInitialize.getSytazaTabControl() != null)
                {
                    FrmDesigner.mInitialize.AddCssStyle();
                }
            });
            menu.Items.Add("修改样式", null, delegate
            {
                if (FrmDesigner.mInitialize.getSytazaTabControl() != null && treeView1.SelectedNode != null)
                {
                    FrmDesigner.mInitialize.EditCssStyle();
                }
            });
            treeView1.ContextMenuStrip = menu;
            treeView1.NodeMouseDoubleClick += delegate(object sender, TreeNodeMouseClickEventArgs e)
            {
                treeView1.SelectedNode = e.Node;
                if (FrmDesigner.mInitialize.getSytazaTabControl() != null)
                {
                    FrmDesigner.mInitialize.EditCssStyle();
                }
            };
            Text = "样式";
            HideOnClose = true;
        }
    }
}
