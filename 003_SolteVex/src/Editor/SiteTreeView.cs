/*
 * Shows the site folder as a tree and keeps it in step with the disk. Every node's Name is a
 * site-relative path starting with the root key. FullPath turns that Name back into a disk path.
 * New pages, label edits and the Delete key change the files first and then the nodes, raising
 * windowRename or windowDelete along the way. Double-clicking a file hands its node to the
 * designer.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace SolteVex
{
    /// <summary>
    /// The site's folders and files as a tree. A node's Name is its path from the site folder
    /// (".\Images\a.gif"), its Tag "Directory" or "File". Double-clicking a file opens it in the
    /// designer; renaming a node renames the file.
    /// </summary>
    public class SiteTreeView : TreeView
    {
        /// <summary>
        /// Set by LoadAllFiles; every path FullPath builds rests on it.
        /// </summary>
        private string _sitePath = "";

        public event EventHandler<WindowAddEventArgs> windowAdd;
        public event EventHandler<WindowAddEventArgs> windowDelete;
        public event EventHandler<WindowRenameEventArgs> windowRename;

        public SiteTreeView()
        {
            Dock = DockStyle.Fill;
            HideSelection = false;
        }

        /// <summary>
        /// Reads the folder tree of the site into the view, under a root node named root.
        /// </summary>
        public void LoadAllFiles(string sitePath, string root)
        {
            _sitePath = sitePath ?? "";
            Nodes.Clear();
            if (!Directory.Exists(_sitePath))
            {
                return;
            }
            // The root shows the site folder's own name. Trailing separators are trimmed so
            // GetFileName does not return an empty string.
            TreeNode top = new TreeNode(Path.GetFileName(_sitePath.TrimEnd('\\', '/')));
            top.Name = root;
            top.Tag = "Directory";
            Nodes.Add(top);
            // The root key is the prefix for the first level, so it is expected to end with a
            // backslash: .\ gives children such as .\Images.
            AddFolder(top, _sitePath, root);
            top.Expand();
        }

        private void AddFolder(TreeNode parent, string folder, string relative)
        {
            // Folders come before files at each level. A folder's own Name has no trailing
            // backslash, but the prefix passed to its children adds one.
            foreach (string dir in Directory.GetDirectories(folder))
            {
                string name = Path.GetFileName(dir);
                TreeNode node = new TreeNode(name);
                node.Name = relative + name;
                node.Tag = "Directory";
                parent.Nodes.Add(node);
                AddFolder(node, dir, relative + name + "\\");
            }
            foreach (string file in Directory.GetFiles(folder))
            {
                string name = Path.GetFileName(file);
                TreeNode node = new TreeNode(name);
                node.Name = relative + name;
                node.Tag = "File";
                parent.Nodes.Add(node);
            }
        }

        /// <summary>
        /// Reads the tree again, keeping the selected node selected.
        /// </summary>
        public void RefreshTreeView(string root)
        {
            string selected = SelectedNode == null ? null : SelectedNode.Name;
            LoadAllFiles(_sitePath, root);
            if (selected != null)
            {
                // Names are rebuilt the same way on every load, so searching all levels for the
                // old Name finds the same item again if it still exists.
                TreeNode[] found = Nodes.Find(selected, true);
                if (found.Length > 0)
                {
                    SelectedNode = found[0];
                }
            }
        }

        /// <summary>
        /// Makes a new empty page in the selected folder (or the site folder) and lets the user
        /// name it.
        /// </summary>
        public void CreateNewFile()
        {
            if (Nodes.Count == 0)
            {
                return;
            }
            // With no selection the root is used, and a selected file is replaced by its folder.
            TreeNode folder = SelectedNode ?? Nodes[0];
            if ((string)folder.Tag != "Directory")
            {
                folder = folder.Parent ?? Nodes[0];
            }
            // A folder Name such as .\Images gets a backslash so the new file name joins cleanly.
            string relative = folder.Name.EndsWith("\\") ? folder.Name : folder.Name + "\\";
            string name;
            int i = 1;
            do
            {
                // Tries NewPage1.htm, NewPage2.htm and so on until a free file name turns up.
                name = "NewPage" + i++ + ".htm";
            }
            while (File.Exists(FullPath(relative + name)));
            File.WriteAllText(FullPath(relative + name), "<html>\n<head>\n<title></title>\n</head>\n<body>\n</body>\n</html>\n");
            TreeNode node = new TreeNode(name);
            node.Name = relative + name;
            node.Tag = "File";
            folder.Nodes.Add(node);
            SelectedNode = node;
            // Label editing is switched on only for this new node. OnAfterLabelEdit switches it
            // off again and renames the file.
            LabelEdit = true;
            node.BeginEdit();
        }

        private string FullPath(string relative)
        {
            // Drops the leading two characters, so .\Images\a.gif maps to Images\a.gif under the
            // site folder.
            return Path.Combine(_sitePath, relative.Substring(2));
        }

        protected override void OnNodeMouseDoubleClick(TreeNodeMouseClickEventArgs e)
        {
            base.OnNodeMouseDoubleClick(e);
            if ((string)e.Node.Tag == "File" && FrmDesigner.mInitialize != null)
            {
                FrmDesigner.mInitialize.CreateContain(e.Node);
            }
        }

        protected override void OnAfterLabelEdit(NodeLabelEditEventArgs e)
        {
            base.OnAfterLabelEdit(e);
            LabelEdit = false;
            // Cancelled, blank or unchanged labels do nothing, and the root cannot be renamed.
            if (e.Label == null || e.Label.Trim().Length == 0 || e.Label == e.Node.Text || e.Node.Parent == null)
            {
                return;
            }
            string oldPath = FullPath(e.Node.Name);
            string newName = e.Node.Parent.Name.TrimEnd('\\') + "\\" + e.Label;
            string newPath = FullPath(newName);
            try
            {
                if ((string)e.Node.Tag == "Directory")
                {
                    Directory.Move(oldPath, newPath);
                }
                else
                {
                    File.Move(oldPath, newPath);
                }
            }
            catch (Exception ex)
            {
                // On a failed move, the node keeps its old text and Name.
                e.CancelEdit = true;
                MessageBox.Show(ex.Message);
                return;
            }
            // Handlers run while the node's Name still holds the old path; the new path arrives in
            // the arguments.
            if (windowRename != null)
            {
                windowRename(this, new WindowRenameEventArgs(e.Node, newName));
            }
            e.Node.Name = newName;
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            // The root has no parent and so can never be deleted, and the user must confirm first.
            if (e.KeyCode == Keys.Delete && SelectedNode != null && SelectedNode.Parent != null
                && MessageBox.Show("确定删除 " + SelectedNode.Text + " 吗?", "系统提示", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
            {
                TreeNode node = SelectedNode;
                if ((string)node.Tag == "Directory")
                {
                    // A folder is removed together with everything in it.
                    Directory.Delete(FullPath(node.Name), true);
                }
                else
                {
                    File.Delete(FullPath(node.Name));
                }
                // windowDelete fires before the node leaves the tree.
                if (windowDelete != null)
                {
                    windowDelete(this, new WindowAddEventArgs(node));
                }
                node.Remove();
            }
        }
    }
}
