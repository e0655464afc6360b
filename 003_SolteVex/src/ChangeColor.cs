/*
 * Updates TreeView icons to mark changed files and their folders, and to undo that marking. Both
 * methods split a backslash-separated relative path into segments. For each growing prefix they
 * look up a node by the name key .\prefix under the first root node. They then set ImageIndex and
 * SelectedImageIndex from keys in the supplied ImageList. setFileColor paints the file and every
 * found parent red. CancelFileColor restores the plain file icon and may reset parents to the
 * plain Directory icon.
 */
using System.Windows.Forms;

namespace SolteVex
{
    public class ChangeColor
    {
        /// <summary>
        /// 取消颜色
        /// </summary>
        /// <param name="filePath">表示文件的物理路径</param>
        public static void CancelFileColor(TreeView tv, string filePath, ImageList imagelist, string fileType)
        {
            // Only backslash separates segments, so a path written with forward slashes stays one
            // segment and is looked up as a single key.
            string[] filePathArray = filePath.Split('\\');
            TreeNode[] tnArr = null;
            if (filePathArray != null && filePathArray.Length > 0)
            {
                if (filePathArray.Length == 1)
                {
                    // Find searches all descendants of the first root's children by Name, and only
                    // the first match is updated; when nothing matches, no icon changes.
                    tnArr = tv.Nodes[0].Nodes.Find(".\\" + filePathArray[0], true);
                    if (tnArr != null && tnArr.Length > 0)
                    {
                        tnArr[0].ImageIndex = imagelist.Images.IndexOfKey(fileType);
                        tnArr[0].SelectedImageIndex = imagelist.Images.IndexOfKey(fileType);
                    }
                }
                else
                {
                    string path = "";
                    int cnt = filePathArray.Length;
                    // Example: css\a\b.css gives the prefixes css, css\a and css\a\b.css, looked
                    // up as .\css, .\css\a and .\css\a\b.css. A prefix with no matching node is
                    // skipped and the walk goes on to the next one.
                    for (int i = 0; i < cnt; i++)
                    {
                        path = path + (path == "" ? "" : "\\") + filePathArray[i];
                        tnArr = tv.Nodes[0].Nodes.Find(".\\" + path, true);
                        if (tnArr != null && tnArr.Length > 0)
                        {
                            if ((i + 1) == cnt)
                            {
                                tnArr[0].ImageIndex = imagelist.Images.IndexOfKey(fileType);
                                tnArr[0].SelectedImageIndex = imagelist.Images.IndexOfKey(fileType);
                            }
                            else
                            {
                                // Parents are visited from the top down. As soon as one has any
                                // child whose ImageKey ends in _red or _green, the method returns.
                                // That parent, every deeper parent and the file node itself keep
                                // their current icons.
                                foreach (TreeNode tn in tnArr[0].Nodes)
                                {
                                    if (tn.ImageKey.EndsWith("_red") || tn.ImageKey.EndsWith("_green"))
                                    {
                                        return;
                                    }
                                }

                                // A parent already showing the Directory_red or Directory_green
                                // image keeps it; only other icons are reset to Directory.
                                if (tnArr[0].ImageIndex != imagelist.Images.IndexOfKey("Directory_red") && tnArr[0].ImageIndex != imagelist.Images.IndexOfKey("Directory_green"))
                                {
                                    tnArr[0].ImageIndex = imagelist.Images.IndexOfKey("Directory");
                                    tnArr[0].SelectedImageIndex = imagelist.Images.IndexOfKey("Directory");
                                }
                            }
                        }
                    }

                }
            }
        }

        /// <summary>
        /// 为改动文件加颜色
        /// </summary>
        public static void setFileColor(TreeView tv, string filePath, ImageList imagelist, string fileType)
        {
            string[] filePathArray = filePath.Split('\\');
            TreeNode[] tnArr = null;
            if (filePathArray != null && filePathArray.Length > 0)
            {
                if (filePathArray.Length == 1)
                {
                    tnArr = tv.Nodes[0].Nodes.Find(".\\" + filePathArray[0], true);
                    if (tnArr != null && tnArr.Length > 0)
                    {
                        tnArr[0].ImageIndex = imagelist.Images.IndexOfKey(fileType + "_red");
                        tnArr[0].SelectedImageIndex = imagelist.Images.IndexOfKey(fileType + "_red");
                    }
                }
                else
                {
                    string path = "";
                    int cnt = filePathArray.Length;
                    // Unlike CancelFileColor there is no early exit. Every found parent gets
                    // Directory_red and the last segment gets fileType + "_red". If that key is
                    // absent from the ImageList, IndexOfKey yields -1.
                    for (int i = 0; i < cnt; i++)
                    {
                        path = path + (path == "" ? "" : "\\") + filePathArray[i];
                        tnArr = tv.Nodes[0].Nodes.Find(".\\" + path, true);
                        if (tnArr != null && tnArr.Length > 0)
                        {
                            if ((i + 1) == cnt)
                            {
                                tnArr[0].ImageIndex = imagelist.Images.IndexOfKey(fileType + "_red");
                                tnArr[0].SelectedImageIndex = imagelist.Images.IndexOfKey(fileType + "_red");
                            }
                            else
                            {
                                tnArr[0].ImageIndex = imagelist.Images.IndexOfKey("Directory_red");
                                tnArr[0].SelectedImageIndex = imagelist.Images.IndexOfKey("Directory_red");
                            }
                        }
                    }

                }
            }

        }
    }
}
