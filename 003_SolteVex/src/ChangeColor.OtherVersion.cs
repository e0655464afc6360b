/*
 * Recolours the nodes of a file tree so they show whether a file path is marked or unmarked. Each
 * method splits a backslash-separated relative path and builds every prefix, from the top folder
 * down to the file. It looks each prefix up under the first root node by the key ".\" plus that
 * prefix, searching all descendants. setFileColor gives every matching folder "Directory_red" and
 * the file fileType + "_red". CancelFileColor gives the file its plain fileType image and resets
 * folders to "Directory" only while no child still carries a "_red" or "_green" key.
 */
namespace SolteVex
{
    using System.Windows.Forms;

    public class ChangeColor
    {
        /// <summary>
        /// Only the first match of each Find call is changed. A prefix with no node is skipped
        /// without error. IndexOfKey gives -1 when the list has no such key.
        /// </summary>
        public static void CancelFileColor(TreeView tv, string filePath, ImageList imagelist, string fileType)
        {
            // For example, "src\a.cs" gives the segments "src" and "a.cs". A path with no
            // backslash gives one segment.
            string[] arrDir = filePath.Split('\\');
            TreeNode[] findTn = null;
            if (arrDir != null && arrDir.Length > 0)
            {
                if (arrDir.Length == 1)
                {
                    // A single segment is a file directly below the root, so there are no folders
                    // to reset. If no node matches, nothing changes.
                    findTn = tv.Nodes[0].Nodes.Find(@".\" + arrDir[0], true);
                    if (findTn != null && findTn.Length > 0)
                    {
                        findTn[0].ImageIndex = imagelist.Images.IndexOfKey(fileType);
                        findTn[0].SelectedImageIndex = imagelist.Images.IndexOfKey(fileType);
                        return;
                    }
                }
                else
                {
                    string temp = "";
                    int arrDirLen = arrDir.Length;
                    for (int i = 0; i < arrDirLen; i++)
                    {
                        // The prefix grows by one segment per pass, for example "src" and then
                        // "src\a.cs". The lookup keys are ".\src" and ".\src\a.cs".
                        temp = temp + (temp == "" ? "" : @"\") + arrDir[i];
                        findTn = tv.Nodes[0].Nodes.Find(@".\" + temp, true);
                        if (findTn != null && findTn.Length > 0)
                        {
                            if (i + 1 == arrDirLen)
                            {
                                findTn[0].ImageIndex = imagelist.Images.IndexOfKey(fileType);
                                findTn[0].SelectedImageIndex = imagelist.Images.IndexOfKey(fileType);
                            }
                            else
                            {
                                // Prefixes are visited from the top down. A folder with any child
                                // still marked "_red" or "_green" ends the whole method, so this
                                // folder and all deeper nodes, the file included, keep their
                                // current images.
                                foreach (TreeNode cclTNode in findTn[0].Nodes)
                                {
                                    if (cclTNode.ImageKey.EndsWith("_red") || cclTNode.ImageKey.EndsWith("_green"))
                                    {
                                        return;
                                    }
                                }
                                // A folder already showing "Directory_red" or "Directory_green"
                                // keeps that image. Any other folder image is replaced by plain
                                // "Directory".
                                if (findTn[0].ImageIndex != imagelist.Images.IndexOfKey("Directory_red") && findTn[0].ImageIndex != imagelist.Images.IndexOfKey("Directory_green"))
                                {
                                    findTn[0].ImageIndex = imagelist.Images.IndexOfKey("Directory");
                                    findTn[0].SelectedImageIndex = imagelist.Images.IndexOfKey("Directory");
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Marks a path by giving every matched folder on it the red folder image and the file the
        /// red variant of fileType. Nothing is undone here; CancelFileColor reverses it.
        /// </summary>
        public static void setFileColor(TreeView tv, string filePath, ImageList imagelist, string fileType)
        {
            string[] arrDir = filePath.Split('\\');
            TreeNode[] findTn = null;
            if (arrDir != null && arrDir.Length > 0)
            {
                if (arrDir.Length == 1)
                {
                    findTn = tv.Nodes[0].Nodes.Find(@".\" + arrDir[0], true);
                    if (findTn != null && findTn.Length > 0)
                    {
                        findTn[0].ImageIndex = imagelist.Images.IndexOfKey(fileType + "_red");
                        findTn[0].SelectedImageIndex = imagelist.Images.IndexOfKey(fileType + "_red");
                        return;
                    }
                }
                else
                {
                    string temp = "";
                    int arrDirLen = arrDir.Length;
                    for (int i = 0; i < arrDirLen; i++)
                    {
                        temp = temp + (temp == "" ? "" : @"\") + arrDir[i];
                        findTn = tv.Nodes[0].Nodes.Find(@".\" + temp, true);
                        if (findTn != null && findTn.Length > 0)
                        {
                            if (i + 1 == arrDirLen)
                            {
                                findTn[0].ImageIndex = imagelist.Images.IndexOfKey(fileType + "_red");
                                findTn[0].SelectedImageIndex = imagelist.Images.IndexOfKey(fileType + "_red");
                            }
                            else
                            {
                                // Every prefix before the last segment is treated as a folder,
                                // whatever image it had before.
                                findTn[0].ImageIndex = imagelist.Images.IndexOfKey("Directory_red");
                                findTn[0].SelectedImageIndex = imagelist.Images.IndexOfKey("Directory_red");
                            }
                        }
                    }
                }
            }
        }
    }
}
