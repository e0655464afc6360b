/*
 * Keeps a project configuration XML file in step with the files and folders of a project, and
 * shows its contents in a WinForms TreeView. Each editing method loads the file fresh, works on
 * the child elements of the first child of the Project root, and saves it back, so no document is
 * held between calls. Each of those File elements carries a backslash-separated path and a type.
 * InitTreeView checks the Project attributes against the stored projVersion value, refreshes the
 * site attributes, rewrites that value, and then builds the tree with directories first so parent
 * nodes exist before children attach. CreateChidTreeNode reads the static XmlPath to test whether
 * an entry exists on disk, so XmlPath must be set before the tree is built.
 */
using System;
using System.Xml;
using System.Windows.Forms;

namespace SolteVex
{
    /// <summary>
    /// This operation of the project file is the configuration file
    /// </summary>
    public class FileManage
    {
        /// <summary>
        /// Project path
        /// </summary>
        public static string XmlPath;

        /// <summary>
        /// constructor
        /// </summary>
        public FileManage()
        { }

        /// <summary>
        /// For external documentation node extraction
        /// </summary>
        /// <param name="xmlpath">The path of configuration file</param>
        /// <param name="path">File path</param>
        /// <param name="type">node type</param>
        public static void AddNode(string xmlpath, string path, string type)
        {
            // Load a fresh copy of the configuration file; the change is saved straight back, so
            // nothing is shared in memory with the other methods.
            XmlDocument doc = new XmlDocument();
            // Clearing the resolver keeps Load from fetching external DTDs or entities referenced
            // by the file.
            doc.XmlResolver = null;
            doc.Load(xmlpath);
            // The entries sit under the first child of the Project root; with no Project element
            // SelectSingleNode returns null and this line throws.
            XmlNodeList list = doc.SelectSingleNode("Project").ChildNodes.Item(0).ChildNodes;
            XmlElement el = doc.CreateElement("File");//create new node
            el.SetAttribute("path", path);//The file path
            el.SetAttribute("type", type);//node type
            XmlElement node = null;

            // Lower-cased paths of the existing entries are collected so that the duplicate test
            // below ignores case.
            System.Collections.ArrayList list1 = new System.Collections.ArrayList();
            for (int i = 0; i < list.Count; i++)
            {
                list1.Add(((XmlElement)list[i]).GetAttribute("path").ToLower());//Get directory path
            }

            // Only a path not already listed, ignoring case, is added; a duplicate leaves the file
            // untouched and unsaved.
            if (!list1.Contains(path.ToLower()))
            {
                // The parent is the text before the last backslash, so .\img\a.png gives .\img; it
                // is looked up in the lower-cased list as given, and a path with no backslash
                // makes Substring throw.
                if (list1.Contains(path.Substring(0, path.LastIndexOf("\\"))))//When a specified absolute file path if existed where inserted Node
                {
                    // The new element goes directly after the parent's own entry, ahead of any
                    // children already listed after it, so the newest child of a directory comes
                    // first in file order.
                    node = (XmlElement)list[list1.IndexOf(path.Substring(0, path.LastIndexOf("\\")))];//When a specified absolute file path insert the Node
                    doc.DocumentElement.ChildNodes[0].InsertAfter(el, node);
                }
                else
                    doc.DocumentElement.ChildNodes[0].AppendChild(el);
                // Saving sits inside the duplicate check, so a rejected path leaves the file on
                // disk as it was.
                doc.Save(xmlpath);
            }
        }

        /// <summary>
        /// Delete Node Method
        /// </summary>
        /// <param name="xmlpath">The path of the project configuration file</param>
        /// <param name="nodepath">Need Remove the Nodepath</param>
        /// <param name="isDir">Oper the node is Directory or file</param>
        public static void DeleteNode(string xmlpath, string nodepath, bool isDir)
        {
            int i = 0;//Enter the loop several times
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.Load(xmlpath);
            XmlNodeList list = doc.SelectSingleNode("Project").ChildNodes.Item(0).ChildNodes;
            XmlElement el = null;
            // j holds the entry count and is refreshed on each pass because removals shrink the
            // live child list.
            int j = list.Count;
            if (isDir)
            {
                for (int k = 0; k < j; k++)
                {
                    el = (XmlElement)list[k];
                    // A directory entry matches when its trimmed, lower-cased path equals nodepath
                    // or starts with nodepath plus a backslash, so removing .\img also removes
                    // .\img\a.png but keeps .\images.
                    if (el.GetAttribute("path").Trim().ToLower() == nodepath.Trim().ToLower() || el.GetAttribute("path").Trim().ToLower().StartsWith(nodepath.Trim().ToLower() + "\\"))
                    {
                        doc.DocumentElement.ChildNodes[0].RemoveChild(el);
                        i++;
                        // After a removal the list is fetched again and the scan restarts from the
                        // first entry (k becomes -1, then 0 after the loop increment), since
                        // removing shifts the positions of later entries.
                        list = doc.SelectSingleNode("Project").ChildNodes.Item(0).ChildNodes;
                        k = -1;
                    }
                    j = doc.DocumentElement.ChildNodes[0].ChildNodes.Count;
                }
            }
            else
            {
                for (int k = 0; k < j; k++)
                {
                    el = (XmlElement)list[k];
                    // For a file the trimmed stored path must equal nodepath exactly, case
                    // included.
                    if (el.GetAttribute("path").Trim() == nodepath)
                    {
                        doc.DocumentElement.ChildNodes[0].RemoveChild(el);
                    }
                    j = list.Count;
                }
            }
            // The document is saved even when nothing matched.
            doc.Save(xmlpath);
        }

        /// <summary>
        /// Rename file
        /// </summary>
        /// <param name="xmlpath">Project path</param>
        /// <param name="path">File path</param>
        /// <param name="oldname">Old file name</param>
        /// <param name="newname">New file name</param>
        /// <param name="isDir">Oper the node is Directory or file</param>
        public static void Rename(string xmlpath, string path, string oldname, string newname, bool isDir)
        {
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.Load(xmlpath);
            XmlNodeList list = doc.SelectSingleNode("Project").ChildNodes.Item(0).ChildNodes;
            XmlElement el = null;
            if (isDir)
            {
                for (int i = 0; i < list.Count; i++)
                {
                    el = (XmlElement)list[i];
                    // In directory mode the entry whose trimmed path equals path gets the renamed
                    // path.
                    if (el.GetAttribute("path").Trim() == path)
                    {
                        // Only the last occurrence of oldname in the path is replaced.
                        el.SetAttribute("path", ReplaceLast(path, oldname, newname));
                    }
                    else if (el.GetAttribute("path").Trim().StartsWith(path + "\\"))
                    {
                        // Descendants, found by the path-plus-backslash prefix, get the old prefix
                        // swapped for the renamed one; path .\img with oldname img and newname
                        // pics turns .\img\a.png into .\pics\a.png. String.Replace changes every
                        // occurrence of path in the stored value.
                        el.SetAttribute("path", el.GetAttribute("path").Replace(path, ReplaceLast(path, oldname, newname)));
                    }
                }
            }
            else
            {
                for (int i = 0; i < list.Count; i++)
                {
                    el = (XmlElement)list[i];
                    // In file mode only entries whose trimmed path equals path are renamed, and no
                    // other entry is touched.
                    if (el.GetAttribute("path").Trim() == path)
                    {
                        el.SetAttribute("path", ReplaceLast(path, oldname, newname));
                    }
                }
            }
            // Saved unconditionally, so a rename with no matching entry still rewrites the file.
            doc.Save(xmlpath);
        }

        /// <summary>
        /// Replaces only the last occurrence of oldname, so the same name higher up the path is
        /// left alone: .\a\b\a with oldname a and newname c gives .\a\b\c. When oldname is absent,
        /// s comes back unchanged.
        /// </summary>
        private static string ReplaceLast(string s, string oldname, string newname)
        {
            int idx = s.LastIndexOf(oldname);
            if (idx < 0)
                return s;
            return s.Substring(0, idx) + newname + s.Substring(idx + oldname.Length);
        }

        /// <summary>
        /// According to the XmlConfig File TreeView Shows content
        /// </summary>
        /// <param name="xmlpath">The path of the XmlConfig file</param>
        /// <param name="sourefilename">File Name of Manage</param>
        /// <param name="destpath">Need Parse of File Path</param>
        /// <param name="type">File Type</param>
        public static void Parse(string xmlpath,string sourefilename, string destpath, string type)
        {
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.Load(xmlpath);
            XmlNodeList list = doc.SelectSingleNode("Project").ChildNodes.Item(0).ChildNodes;
            XmlElement el = doc.CreateElement("File");
            // The path is destpath, a backslash and the file name, so destpath .\img with name
            // a.png gives .\img\a.png.
            el.SetAttribute("path", destpath+"\\"+sourefilename);//File Path
            el.SetAttribute("type", type);//File Type
            // The root is written as .\, the same Name InitTreeView gives the root tree node; here
            // the extra backslash is dropped so the entry becomes .\a.png and is appended at the
            // end.
            if (destpath == ".\\")
            {
                el.SetAttribute("path",destpath + sourefilename);//File Path              
                doc.DocumentElement.ChildNodes[0].AppendChild(el);
            }
            else
            {
                XmlElement node = null;
                for (int i = 0; i < list.Count; i++)
                {
                    node = (XmlElement)list[i];
                    // Otherwise the entry goes right after the first entry whose path equals
                    // destpath ignoring case; if no entry matches, el is never attached and the
                    // save below writes the file without it.
                    if (node.GetAttribute("path").Equals(destpath, StringComparison.OrdinalIgnoreCase))
                    {
                        doc.DocumentElement.ChildNodes[0].InsertAfter(el, node);
                        break;
                    }
                }
            }
            doc.Save(xmlpath);
        }

        /// <summary>
        /// File of Get New Directory Name operation
        /// </summary>
        /// <param name="path">New Name of Path</param>
        /// <returns>文件夹名称</returns>
        public static string GetNewDirectoryName(string path)
        {
            // Subfolders of path whose names start with the prefix in s are walked in the order
            // the file system returns them, and i counts up while each name equals the prefix plus
            // i.
            int i = 1;
            string s = "新文件夹";
            string[] name = System.IO.Directory.GetDirectories(path, s + "*");
            if (name != null && name.Length > 0)
            {
                foreach (string str in name)
                {
                    System.IO.DirectoryInfo dir = new System.IO.DirectoryInfo(str);
                    // At the first folder whose name differs from prefix plus the current i, that
                    // i is used; folders prefix1 then prefix3 give prefix2, because prefix1
                    // matches, i becomes 2 and prefix3 does not match.
                    if (dir.Name == s + i.ToString())//exist
                    {
                        i++;
                        // When every listed folder matched in turn, i passes the count and the
                        // prefix plus count+1 is returned; folders prefix1 and prefix2 give
                        // prefix3.
                        if (i <= name.Length)
                        {
                            continue;
                        }
                        return  s + i.ToString() ;
                    }
                    else
                    {
                        return s + i.ToString();                      
                    }
                }
            }
            // With no folder starting with the prefix, the suggested name ends in 1.
            return s + "1";
        }

        /// <summary>
        /// File of Get New File Name operation
        /// </summary>
        /// <param name="path">New Name of the path</param>
        /// <param name="extension">The extension of the file</param>
        /// <returns>文件名称</returns>
        public static string GetNewFileName(string path, string extension)
        {
            int i = 1;
            string s = "NewFile";
            // The ? wildcard stands for at most one character, so a name such as NewFile10 with
            // the extension is not listed; extension must carry its leading dot, as in .html,
            // since it is appended directly.
            string[] name = System.IO.Directory.GetFiles(path, s + "?" + extension);
            if (name != null && name.Length > 0)
            {
                foreach (string str in name)
                {
                    System.IO.FileInfo file = new System.IO.FileInfo(str);
                    // The candidate is rebuilt for the current i on each pass, following the same
                    // walk as GetNewDirectoryName: NewFile1.html then NewFile2.html give
                    // NewFile3.html.
                    string filename = s + i.ToString() + extension;
                    if (file.Name == filename)//exist
                    {
                        i++;
                        if (i <= name.Length)
                        {
                            continue;
                        }
                        return s + i.ToString() + extension;
                    }
                    else
                    {
                        return s + i.ToString() + extension;
                    }
                }
            }
            return s + "1" + extension;
        }

        /// <summary>
        /// Load members of project into the TreeView
        /// </summary>
        /// <param name="tv">TreeView of project</param>
        /// <param name="imagelist">Collection of ImageList</param>
        /// <param name="xmlfile">Project path</param>
        public static void InitTreeView(TreeView tv, ImageList imagelist, string xmlfile, ref string msg)
        {
            try
            {
                XmlDocument xmldoc = new XmlDocument();
                xmldoc.XmlResolver = null;
                xmldoc.Load(xmlfile);
                // GetElementsByTagName finds a Project element at any depth; when there is none,
                // Item(0) is null, msg is set and the method returns.
                XmlElement element = (XmlElement)xmldoc.GetElementsByTagName("Project").Item(0);
                if (element == null)
                {
                    msg = "加载工程配置文件出现异常！"; ;
                    return;
                }
                string name = element.GetAttribute("name");//Project name

                string url = element.GetAttribute("url");//Project url

                string unifyId = element.GetAttribute("unifyId");//unifyId
                string guid = element.GetAttribute("guid");//GUID
                string siteBuilderVersion = element.GetAttribute("siteBuilderVersion");//Version       
                string createrId = element.GetAttribute("createrId");//Create Id
                // These six site attributes feed only the newer form of the check value computed
                // below.
                string m_State = element.GetAttribute("m_State");//m_State
                string m_Domain = element.GetAttribute("m_Domain");//m_Domain
                string m_Style = element.GetAttribute("m_Style");//m_Style
                string m_Style_Range = element.GetAttribute("m_Style_Range");//m_Style_Range
                string m_Period = element.GetAttribute("m_Period");//m_Period
                string m_On = element.GetAttribute("m_On");//m_On

                // Two check values are built from the value returned by Security.MD5: an older one
                // over the identity attributes and version, and a newer one that also covers the
                // six site attributes.
                string newmd5str = SolteVex.MessageClient.Security.MD5(unifyId + guid + createrId + siteBuilderVersion + PublicFunction.m_Key);
                string md5str_new = SolteVex.MessageClient.Security.MD5(unifyId + guid + createrId + siteBuilderVersion + m_State + m_Domain + m_Style + m_Style_Range + m_Period + m_On + PublicFunction.m_Key);

                // A missing projVersion, or one matching neither value ignoring case, sets msg and
                // returns before anything is written or the tree is cleared.
                if (element.Attributes["projVersion"] ==null || (newmd5str.ToUpper() != element.Attributes["projVersion"].Value.ToUpper() && md5str_new.ToUpper() != element.Attributes["projVersion"].Value.ToUpper()))
                {
                    msg = "工程文件被损坏！"; ;
                    return;
                }

                // Site data is fetched by the numeric unifyId, with -1 passed as the default for
                // StrToLong, and the logged-in user's ID; the following lines overwrite the six
                // attributes with its values.
                Sites site = Sites.GetSiteInformationByUnifyId(Shove._Convert.StrToLong(unifyId, -1), PublicValue.currentLoginedUser.ID);

                // Setting Value through Attributes[...] needs the attribute to exist; a file
                // lacking one throws here and ends in the catch below.
                xmldoc.GetElementsByTagName("Project").Item(0).Attributes["m_State"].Value = site.m_State.ToString();
                xmldoc.GetElementsByTagName("Project").Item(0).Attributes["m_Domain"].Value = site.m_Domain.ToString();
                xmldoc.GetElementsByTagName("Project").Item(0).Attributes["m_Style"].Value = site.m_Style.ToString();
                xmldoc.GetElementsByTagName("Project").Item(0).Attributes["m_Style_Range"].Value = site.m_Style_Range.ToString();
                xmldoc.GetElementsByTagName("Project").Item(0).Attributes["m_Period"].Value = site.m_Period.ToString();
                xmldoc.GetElementsByTagName("Project").Item(0).Attributes["m_On"].Value = site.m_On.ToString();

                // The six attributes are read back after the update so the new check value covers
                // exactly what is about to be saved.
                element = (XmlElement)xmldoc.GetElementsByTagName("Project").Item(0);
                m_State = element.GetAttribute("m_State");//m_State
                m_Domain = element.GetAttribute("m_Domain");//m_Domain
                m_Style = element.GetAttribute("m_Style");//m_Style
                m_Style_Range = element.GetAttribute("m_Style_Range");//m_Style_Range
                m_Period = element.GetAttribute("m_Period");//m_Period
                m_On = element.GetAttribute("m_On");//m_On
                md5str_new = SolteVex.MessageClient.Security.MD5(unifyId + guid + createrId + siteBuilderVersion + m_State + m_Domain + m_Style + m_Style_Range + m_Period + m_On + PublicFunction.m_Key);

                // projVersion is rewritten in the newer form even when the file passed with the
                // older one, so later loads match the newer value while the site values stay the
                // same.
                xmldoc.GetElementsByTagName("Project").Item(0).Attributes["projVersion"].Value = md5str_new;
                xmldoc.Save(xmlfile);

                // DomainPath is set to a folder under the application directory named after the
                // project.
                SolteVex.Properties.Settings.Default.DomainPath = AppDomain.CurrentDomain.BaseDirectory + "sites\\" + name + "\\";
                tv.Nodes.Clear();
                TreeNode tvn = new TreeNode(name, 0, 0);
                // The root node's Name .\ matches the prefix Parse writes for root-level entries,
                // and its Tag marks it as the site root.
                tvn.Name = ".\\";
                tvn.Tag = "Site";
                tv.Nodes.Add(tvn);
                tv.Nodes[0].Expand();
                XmlNodeList list = xmldoc.SelectSingleNode("Project").ChildNodes.Item(0).ChildNodes;
                string path = "";
                string type = "";

                System.Collections.ArrayList dirs = new System.Collections.ArrayList();
                System.Collections.ArrayList files = new System.Collections.ArrayList();
                System.Collections.Hashtable hash = new System.Collections.Hashtable();
                if (list != null)
                {
                    for (int i = 0; i < list.Count; i++)
                    {
                        XmlElement el = (XmlElement)list[i];
                        path = el.GetAttribute("path");
                        type = el.GetAttribute("type");
                        // Entries are split by type; files also go into hash keyed by path so
                        // their type can be looked up after sorting, and a repeated file path
                        // makes Hashtable.Add throw into the catch.
                        if (type == "Directory")
                        {
                            dirs.Add(path);
                        }
                        else
                        {
                            files.Add(path);
                            hash.Add(path, type);
                        }
                    }

                    // A parent path is a prefix of its children's paths and sorts before them, and
                    // all directories are added before any file, so CreateTreeNode can find the
                    // parent node by then.
                    dirs.Sort();
                    files.Sort();

                    for (int i = 0; i < dirs.Count; i++)
                    {
                        // The displayed name is the text after the last backslash.
                        CreateTreeNode(dirs[i].ToString(), "Directory", dirs[i].ToString().Substring(dirs[i].ToString().LastIndexOf("\\") + 1), tv, imagelist);
                    }

                    for (int i = 0; i < files.Count; i++)
                    {
                        // Entries ending in .ienproj or .eims, compared lower-cased, stay in the
                        // file but get no tree node.
                        if (!files[i].ToString().ToLower().EndsWith(".ienproj") && !files[i].ToString().ToLower().EndsWith(".eims"))
                        {
                            CreateTreeNode(files[i].ToString(), hash[files[i].ToString()].ToString(), files[i].ToString().Substring(files[i].ToString().LastIndexOf("\\") + 1), tv, imagelist);
                        }
                    }
                }
            }
            catch
            {
                // Any exception from loading, the check, the site lookup or tree building ends
                // here with a message box, leaving msg unchanged and the tree possibly half built.
                MessageBox.Show("工程文件加载错误。", "Error: 301 ");
            }
        }

        /// <summary>
        /// Create TreeView node for structure
        /// </summary>
        /// <param name="path">file path</param>
        /// <param name="type">Type of File</param>
        /// <param name="filename">File Name</param>
        /// <param name="tv">TreeView</param>
        /// <param name="imagelist">Collection of ImageList</param>
        private static void CreateTreeNode(string path, string type, string filename, TreeView tv, ImageList imagelist)
        {
            if (!String.IsNullOrEmpty(path))
            {
                // Paths are split on backslashes; two parts, as in .\a.png, mean a root-level
                // entry that goes directly under the root node.
                string[] nodename = path.Split('\\');
                if (nodename != null && nodename.Length > 0)
                {
                    if (nodename.Length == 2)
                    {
                        tv.Nodes[0].Nodes.Add(CreateChidTreeNode(filename, type, path, imagelist));
                    }
                    else
                    {
                        // Deeper entries look up their parent by node Name, which holds the full
                        // stored path, searching the whole tree; if no parent is found the entry
                        // gets no node.
                        TreeNode[] tn = tv.Nodes[0].Nodes.Find(path.Substring(0, path.LastIndexOf("\\")), true);
                        if (tn != null && tn.Length > 0)
                        {
                            if (type == "Directory")
                            {
                                tn[0].Nodes.Add(CreateChidTreeNode(filename, type, path, imagelist));
                            }
                            else
                            {
                                tn[0].Nodes.Add(CreateChidTreeNode(filename, type, path, imagelist));
                            }
                        }
                    }
                }
            }
        }
             

        /// <summary>
        /// Create file of TreeViwe node for subset
        /// </summary>
        /// <param name="filename">File Name</param>
        /// <param name="type">Document Type</param>
        /// <param name="path">File path</param>
        /// <param name="imagelist">Collection of ImageList</param>
        /// <returns>Return TreeViwe node insance</returns>
        private static TreeNode CreateChidTreeNode(string filename, string type, string path, ImageList imagelist)
        {
            TreeNode node;
            string s = path;
            // The disk path swaps everything before the first backslash for the folder of XmlPath;
            // XmlPath C:\p\site.xml with path .\img\a.png gives C:\p\img\a.png.
            string newpath = System.IO.Path.GetDirectoryName(XmlPath) + s.Substring(s.IndexOf("\\"), s.Length - s.IndexOf("\\"));
            if (type == "Directory")
            {
                // An entry missing on disk gets the image keyed by its type plus _Depth, one that
                // exists gets the image keyed by its type; IndexOfKey gives -1 when no image has
                // that key.
                if (!System.IO.Directory.Exists(newpath))//离线
                {
                    node = new TreeNode(filename, imagelist.Images.IndexOfKey(type + "_Depth"), imagelist.Images.IndexOfKey(type + "_Depth"));
                    // Name holds the full stored path, which the Find call in CreateTreeNode uses
                    // to attach children.
                    node.Name = path;
                    node.Tag = type;
                }
                else
                {
                    node = new TreeNode(filename, imagelist.Images.IndexOfKey(type), imagelist.Images.IndexOfKey(type));
                    node.Name = path;
                    node.Tag = type;
                }
            }
            else
            {
                if (!System.IO.File.Exists(newpath))//离线           
                {
                    node = new TreeNode(filename, imagelist.Images.IndexOfKey(type + "_Depth"), imagelist.Images.IndexOfKey(type + "_Depth"));
                    node.Name = path;
                    node.Tag = type;
                }
                else
                {
                    node = new TreeNode(filename, imagelist.Images.IndexOfKey(type), imagelist.Images.IndexOfKey(type));
                    node.Name = path;
                    node.Tag = type;
                }
            }
            return node;
        }

        /// <summary>
        /// Gets the Root Element of the specified configuration file.
        /// </summary>
        /// <param name="xmlpath">Configuration file path</param>
        /// <returns>Root Element</returns>
        public static XmlElement GetRootElement(string xmlpath)
        {
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.Load(xmlpath);
            // The first Project element at any depth is returned, or null when the file has none;
            // Load itself throws for a missing or malformed file.
            XmlNodeList list = doc.GetElementsByTagName("Project");
            if (list != null && list.Count > 0)
                return (XmlElement)doc.GetElementsByTagName("Project").Item(0);
            else
                return null;
        }

        /// <summary>
        /// Suitable for create a new file text
        /// </summary>
        /// <param name="type">Type</param>
        /// <param name="file">path</param>
        public static void WriteToNewFile(string type, string file)
        {
            string path = AppDomain.CurrentDomain.BaseDirectory + "Data\\Templates\\NewFileTemplates\\";
            // The type picks a template file name; for an unlisted type path stays the template
            // folder itself, so the copy fails and the warning is shown.
            switch (type)
            {
                case "WebForm":
                    path += "NewFile.aspx";
                    break;
                case "HtmlPage":
                    path += "NewFile.html";
                    break;
                case "StyleSheet":
                    path += "NewFile.css";
                    break;
                case "Script":
                    path += "NewFile.js";
                    break;
                case "WebConfiguration":
                    path += "NewFile.config";
                    break;
                case "Text":
                    path += "NewFile.txt";
                    break;
                case "Ascx":
                    path += "NewFile.ascx";
                    break;
            }
            try
            { 
                // File.Copy without overwrite throws when the target already exists; that case is
                // also reported by the message box rather than passed to the caller.
                System.IO.File.Copy(path, file); 
            }
            catch
            {
                MessageBox.Show("文件读取错误!", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Stop a WebServer
        /// </summary>
        public static void StopWebServer()
        {
            // Processes are found by name; only the first match is killed when several run, and
            // nothing happens when none is found.
            System.Diagnostics.Process[] processes = System.Diagnostics.Process.GetProcessesByName("SolteVex.WebServer");
            if (processes != null && processes.Length > 0)
            {
                processes[0].Kill(); //Stop and exit a WebServer
            }
        }
    }
}
