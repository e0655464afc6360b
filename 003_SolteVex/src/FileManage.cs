/*
 * Keeps an XML project file and a WinForms TreeView in step with the site's files. The project
 * file has a Project root whose first child holds File elements, each with a backslash path such
 * as .\img\a.png and a type. AddNode, DeleteNode, Rename and Parse each load the file, edit that
 * File list and save it back. InitTreeView checks the project's projVersion against MD5 digests,
 * refreshes six site settings from Sites, re-signs and saves the file, then builds the tree, using
 * the static XmlPath to test whether each entry exists on disk. The remaining methods pick unused
 * names, copy new-file templates and stop the web server process.
 */
using System;
using System.Windows.Forms;
using System.Xml;
using System.IO;
using System.Collections;
using System.Diagnostics;


namespace SolteVex
{
    public class FileManage
    {

        #region 属性
        /// <summary>
        /// Must hold the project file's path before the tree is built; CreateChidTreeNode resolves
        /// every entry against this file's folder.
        /// </summary>
        public static string XmlPath;
        #endregion
        public FileManage()
        { }



        #region SLN解决方案文件处理方法
        /// <summary>
        /// 添加
        /// </summary>
        /// <param name="xmlpath">项目SLN文件</param>
        /// <param name="path">添加文件路径</param>
        /// <param name="type">添加类型</param>
        public static void AddNode(string xmlpath, string path, string type)
        {
            //读取节点
            XmlDocument xmldoc = new XmlDocument();
            xmldoc.Load(xmlpath);
            // The first child of Project is taken as the container of all File entries; the
            // DocumentElement.ChildNodes[0] calls below reach the same node only while Project is
            // the document root.
            XmlNodeList nodelists = xmldoc.SelectSingleNode("Project").ChildNodes.Item(0).ChildNodes;

            //添加新节点
            XmlElement elem = xmldoc.CreateElement("File");
            elem.SetAttribute("path", path);
            elem.SetAttribute("type", type);

            XmlElement xmlelem = null;

            ArrayList al = new ArrayList();

            // Stored paths are lowercased here and path is lowercased below, so an existing entry
            // is recognized regardless of case.
            for (int ii = 0; ii < nodelists.Count; ii++)
            {
                al.Add(((XmlElement)nodelists[ii]).GetAttribute("path").ToLower());
            }

            // When the path is already listed, nothing is changed and the file is not saved.
            if (!al.Contains(path.ToLower()))
            {
                // path must contain a backslash, or Substring receives length -1 and throws. The
                // new entry goes right after its parent folder's entry, so .\img\b.png lands just
                // after .\img, ahead of older entries under it; with no parent entry it is
                // appended at the end.
                if (al.Contains(path.Substring(0, path.LastIndexOf("\\")).ToLower()))
                {
                    xmlelem = (XmlElement)nodelists[al.IndexOf(path.Substring(0, path.LastIndexOf("\\")).ToLower())];
                    xmldoc.DocumentElement.ChildNodes[0].InsertAfter(elem, xmlelem);
                }
                else
                {
                    xmldoc.DocumentElement.ChildNodes[0].AppendChild(elem);
                }

                xmldoc.Save(xmlpath);
            }
        }

        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="xmlpath">项目SLN文件</param>
        /// <param name="nodepath">删除文件路径</param>
        /// <param name="isDir">是否目录</param>
        public static void DeleteNode(string xmlpath, string nodepath, bool isDir)
        {
            int delcount = 0;
            //读取节点
            XmlDocument xmldoc = new XmlDocument();
            xmldoc.Load(xmlpath);
            XmlNodeList nodelists = xmldoc.SelectSingleNode("Project").ChildNodes.Item(0).ChildNodes;
            XmlElement xmlelem = null;

            int count = nodelists.Count;

            //删除新节点
            if (isDir)
            {
                // Removes every entry whose path equals nodepath or lies under it,
                // case-insensitively, including the folder's own entry. After each removal the list is reread, the
                // index is reset and count is refreshed, because the list shrinks.
                for (int ij = 0; ij < count; ij++)
                {
                    xmlelem = (XmlElement)nodelists[ij];

                    if (xmlelem.GetAttribute("path").Trim().ToLower() == nodepath.Trim().ToLower() || xmlelem.GetAttribute("path").Trim().ToLower().StartsWith(nodepath.Trim().ToLower() + "\\"))
                    {

                        xmldoc.DocumentElement.ChildNodes[0].RemoveChild(xmlelem);

                        delcount++;
                        nodelists = xmldoc.SelectSingleNode("Project").ChildNodes.Item(0).ChildNodes;
                        ij = -1;
                    }

                    count = xmldoc.DocumentElement.ChildNodes[0].ChildNodes.Count;
                }
            }
            else
            {
                // Compares the trimmed stored path with nodepath exactly and case-sensitively,
                // without trimming nodepath, unlike the directory branch.
                for (int ij = 0; ij < count; ij++)
                {
                    xmlelem = (XmlElement)nodelists[ij];

                    if (xmlelem.GetAttribute("path").Trim() == nodepath)
                    {
                        xmldoc.DocumentElement.ChildNodes[0].RemoveChild(xmlelem);
                    }

                    // nodelists is a live child list, so Count drops after a removal and the loop
                    // bound follows it.
                    count = nodelists.Count;
                }
            }
            // Saved even when no entry matched.
            xmldoc.Save(xmlpath);

        }
        /// <summary>
        /// 重命名
        /// </summary>
        /// <param name="xmlpath">项目SLN文件</param>
        /// <param name="path">重命名文件父路径</param>
        /// <param name="oldname">重命名文件原名</param>
        /// <param name="newname">重命名文件新名</param>
        /// <param name="isDir">是否目录</param>
        public static void Rename(string xmlpath, string path, string oldname, string newname, bool isDir)
        {
            // path is the full stored path of the item being renamed. The new path is path with
            // its last segment, oldname, replaced by newname. For example, ".\img\a.png" with "a.png" → "b.png" gives
            // ".\img\b.png".
            XmlDocument xmldoc = new XmlDocument();
            xmldoc.Load(xmlpath);
            XmlNodeList nodelists = xmldoc.SelectSingleNode("Project").ChildNodes.Item(0).ChildNodes;
            XmlElement xmlelem = null;
            string newpath = path.Substring(0, path.LastIndexOf("\\") + 1) + newname;

            if (isDir)
            {
                for (int ii = 0; ii < nodelists.Count; ii++)
                {
                    xmlelem = (XmlElement)nodelists[ii];

                    // Descendants keep everything after the old folder path: with path .\img and
                    // newname pic, .\img\x\a.png becomes .\pic\x\a.png. Matching here is
                    // case-sensitive, unlike DeleteNode's directory branch.
                    if (xmlelem.GetAttribute("path").Trim() == path)
                    {
                        xmlelem.SetAttribute("path", newpath);
                    }
                    else if (xmlelem.GetAttribute("path").Trim().StartsWith(path + "\\"))
                    {
                        xmlelem.SetAttribute("path", newpath + xmlelem.GetAttribute("path").Trim().Substring(path.Length));
                    }
                }
            }
            else
            {
                for (int ii = 0; ii < nodelists.Count; ii++)
                {
                    xmlelem = (XmlElement)nodelists[ii];

                    // A file rename changes only the entry whose trimmed path equals path.
                    if (xmlelem.GetAttribute("path").Trim() == path)
                    {
                        xmlelem.SetAttribute("path", newpath);
                    }
                }
            }
            xmldoc.Save(xmlpath);
        }
        /// <summary>
        /// 粘贴文件到新路径后执行添加操作
        /// </summary>
        /// <param name="xmlpath">项目SLN文件</param>
        /// <param name="sourefilename">粘贴文件名</param>
        /// <param name="destpath">添加目的路径</param>
        /// <param name="type">添加类型</param>
        public static void Parse(string xmlpath, string sourefilename, string destpath, string type)
        {
            XmlDocument xmldoc = new XmlDocument();
            xmldoc.Load(xmlpath);
            XmlNodeList nodelists = xmldoc.SelectSingleNode("Project").ChildNodes.Item(0).ChildNodes;
            //添加新节点
            XmlElement elem = xmldoc.CreateElement("File");
            // The path set here is destpath\name. The root case below replaces it, because
            // destpath .\ already ends with a separator and would otherwise produce .\\name.
            elem.SetAttribute("path", destpath + "\\" + sourefilename);
            elem.SetAttribute("type", type);

            if (destpath == ".\\")
            {
                elem.SetAttribute("path", destpath + sourefilename);
                // Root-level pastes are appended at the end of the list.
                xmldoc.DocumentElement.ChildNodes[0].AppendChild(elem);
            }
            else
            {
                XmlElement xmlelem = null;

                for (int ii = 0; ii < nodelists.Count; ii++)
                {
                    xmlelem = (XmlElement)nodelists[ii];
                    // The entry is placed right after the destination folder's entry, found
                    // case-insensitively. If no entry matches, elem is never attached and the file
                    // is saved unchanged.
                    if (xmlelem.GetAttribute("path").Equals(destpath, StringComparison.OrdinalIgnoreCase))
                    {
                        xmldoc.DocumentElement.ChildNodes[0].InsertAfter(elem, xmlelem);
                        break;
                    }
                }
            }
            xmldoc.Save(xmlpath);
        }
        /// <summary>
        /// 获取新文件夹的名称
        /// </summary>
        /// <param name="path">文件夹地址</param>
        public static string GetNewDirectoryName(string path)
        {
            // Walks the matching folders in the order GetDirectories returns them, counting up
            // from 1 while each name equals basename plus the counter. The first mismatch, or a
            // counter past the number of matches, gives the result. For example, basename1 and
            // basename2 give basename3, while basename1 and basename3 give basename2. The answer
            // depends on that order.
            int indexOfDir = 1;
            string basename = "新文件夹";
            string[] allDirs = Directory.GetDirectories(path, basename + "*");

            if (allDirs != null && allDirs.Length > 0)
            {
                foreach (string newDir in allDirs)
                {
                    DirectoryInfo newDirInfo = new DirectoryInfo(newDir);

                    if (newDirInfo.Name == basename + indexOfDir.ToString())
                    {
                        indexOfDir++;

                        if (indexOfDir > allDirs.Length)
                        {
                            return basename + indexOfDir.ToString();
                        }
                    }
                    else
                    { 
                        return basename + indexOfDir.ToString();     
                    }
                }
            }
            // Also reached when no folder matches, giving basename1.
            return basename + "1";
        }
        /// <summary>
        /// 获取新建文件的名称
        /// </summary>
        /// <param name="path">文件路径</param>
        /// <param name="extension">扩展名</param>
        public static string GetNewFileName(string path, string extension)
        {
            // Uses the same counting as GetNewDirectoryName: NewFile1.html and NewFile2.html give
            // NewFile3.html.
            int indexOfFile = 1;
            string basename = "NewFile";
            // ? stands for at most one character, so names such as NewFile10.html are not found
            // and do not affect the count.
            string[] allFiles = Directory.GetFiles(path, basename + "?" + extension);

            if (allFiles != null && allFiles.Length > 0)
            {
                foreach (string newFile in allFiles)
                {
                    FileInfo newFileInfo = new FileInfo(newFile);
                    string newFileName = basename + indexOfFile.ToString() + extension;
                    if (newFileInfo.Name == newFileName)
                    {
                        indexOfFile++;
                        if (indexOfFile > allFiles.Length)
                        {
                            return basename + indexOfFile.ToString() + extension;
                        }
                    }
                    else
                    {
                        return basename + indexOfFile.ToString() + extension;
                    }
                }
            }
            return basename + "1" + extension;
        }
        #endregion

        #region TreeView操作方法
        /// <summary>
        /// 初始化treeview
        /// </summary>
        /// <param name="tv"></param>
        /// <param name="imagelist"></param>
        /// <param name="xmlfile"></param>
        /// <param name="msg"></param>
        public static void InitTreeView(TreeView tv, ImageList imagelist, string xmlfile, ref string msg)
        {
            try
            {
                XmlDocument xmldoc = new XmlDocument();
                xmldoc.Load(xmlfile);
                // GetElementsByTagName finds Project anywhere in the document; when there is none,
                // Item(0) is null and msg is set below.
                XmlElement xmlelem = (XmlElement)xmldoc.GetElementsByTagName("Project").Item(0);
                if (xmlelem != null)
                {
                    string name = xmlelem.GetAttribute("name");
                    string url = xmlelem.GetAttribute("url");
                    string unifyId = xmlelem.GetAttribute("unifyId");
                    string guid = xmlelem.GetAttribute("guid");
                    string siteBuilderVersion = xmlelem.GetAttribute("siteBuilderVersion");
                    string createrId = xmlelem.GetAttribute("createrId");
                    string m_State = xmlelem.GetAttribute("m_State");
                    string m_Domain = xmlelem.GetAttribute("m_Domain");
                    string m_Style = xmlelem.GetAttribute("m_Style");
                    string m_Style_Range = xmlelem.GetAttribute("m_Style_Range");
                    string m_Period = xmlelem.GetAttribute("m_Period");
                    string m_On = xmlelem.GetAttribute("m_On");
                    // Two digests are accepted. projVersion1 covers the identity attributes, and
                    // projVersion2 also includes the six m_ settings. Both end with
                    // PublicFunction.m_Key, and the comparison ignores case.
                    string projVersion1 = SolteVex.MessageClient.Security.MD5(unifyId + guid + createrId + siteBuilderVersion + PublicFunction.m_Key);
                    string projVersion2 = SolteVex.MessageClient.Security.MD5(unifyId + guid + createrId + siteBuilderVersion + m_State + m_Domain + m_Style + m_Style_Range + m_Period + m_On + PublicFunction.m_Key);

                    // A missing projVersion, or one matching neither digest, stops here with msg
                    // set, before the file or the tree is touched.
                    if (xmlelem.Attributes["projVersion"] == null || (projVersion1.ToUpper() != xmlelem.Attributes["projVersion"].Value.ToUpper() && projVersion2.ToUpper() != xmlelem.Attributes["projVersion"].Value.ToUpper()))
                    {
                        msg = "工程文件被损坏！";
                        return;

                    }

                    // A unifyId that fails to convert becomes -1. The six m_ attributes are
                    // overwritten with the Sites record for this user; if any of them is missing,
                    // .Value throws and the catch below reports it.
                    Sites sites = Sites.GetSiteInformationByUnifyId(Shove._Convert.StrToLong(unifyId, -1), PublicValue.currentLoginedUser.ID);
                    xmldoc.GetElementsByTagName("Project").Item(0).Attributes["m_State"].Value = sites.m_State.ToString();
                    xmldoc.GetElementsByTagName("Project").Item(0).Attributes["m_Domain"].Value = sites.m_Domain.ToString();
                    xmldoc.GetElementsByTagName("Project").Item(0).Attributes["m_Style"].Value = sites.m_Style.ToString();
                    xmldoc.GetElementsByTagName("Project").Item(0).Attributes["m_Style_Range"].Value = sites.m_Style_Range.ToString();
                    xmldoc.GetElementsByTagName("Project").Item(0).Attributes["m_Period"].Value = sites.m_Period.ToString();
                    xmldoc.GetElementsByTagName("Project").Item(0).Attributes["m_On"].Value = sites.m_On.ToString();
                    xmlelem = (XmlElement)xmldoc.GetElementsByTagName("Project").Item(0);
                    m_State = xmlelem.GetAttribute("m_State");
                    m_Domain = xmlelem.GetAttribute("m_Domain");
                    m_Style = xmlelem.GetAttribute("m_Style");
                    m_Style_Range = xmlelem.GetAttribute("m_Style_Range");
                    m_Period = xmlelem.GetAttribute("m_Period");
                    m_On = xmlelem.GetAttribute("m_On");

                    // Computed only after the writes above and always in the longer form, so the
                    // saved projVersion matches the refreshed settings and passes the check on the
                    // next load.
                    string projVersion = SolteVex.MessageClient.Security.MD5(unifyId + guid + createrId + siteBuilderVersion + m_State + m_Domain + m_Style + m_Style_Range + m_Period + m_On + PublicFunction.m_Key);
                    xmldoc.GetElementsByTagName("Project").Item(0).Attributes["projVersion"].Value = projVersion;
                    xmldoc.Save(xmlfile);

                    // The domain path becomes the application folder plus sites\ plus the project
                    // name with a trailing backslash.
                    SolteVex.Properties.Settings.Default.DomainPath = AppDomain.CurrentDomain.BaseDirectory + "sites\\" + name + "\\";
                    tv.Nodes.Clear();
                    TreeNode tn = new TreeNode(name, 0, 0);
                    // The root's Name .\ and Tag Site mark it as the top of every stored path;
                    // CreateTreeNode adds two-segment paths directly under it.
                    tn.Name = ".\\";
                    tn.Tag = "Site";
                    tv.Nodes.Add(tn);
                    tv.Nodes[0].Expand();
                    XmlNodeList nodelists = xmldoc.SelectSingleNode("Project").ChildNodes.Item(0).ChildNodes;

                    string filepath = "";
                    string filetype = "";
                    ArrayList dirarray = new ArrayList(), filearray = new ArrayList();

                    //根据File节点读出path与type属性
                    Hashtable hstemp = new Hashtable();

                    if (nodelists != null)
                    {
                        for (int ii = 0; ii < nodelists.Count; ii++)
                        {
                            xmlelem = (XmlElement)nodelists[ii];
                            filepath = xmlelem.GetAttribute("path");
                            filetype = xmlelem.GetAttribute("type");
                            if (filetype == "Directory")
                            {
                                dirarray.Add(filepath);
                            }
                            else
                            {
                                filearray.Add(filepath);
                                // Hashtable.Add throws on a repeated file path, which ends in the
                                // catch below with the tree only partly built.
                                hstemp.Add(filepath, filetype);
                            }
                        }

                        // Sorting places each folder before its subfolders, because .\a is a
                        // prefix of .\a\b and sorts first, so a parent node exists before its
                        // children are added.
                        dirarray.Sort();
                        filearray.Sort();
                        //首先排序出所有目录，并创建目录树

                        for (int ii = 0; ii < dirarray.Count; ii++)
                        {
                            CreateTreeNode(dirarray[ii].ToString(), "Directory", dirarray[ii].ToString().Substring(dirarray[ii].ToString().LastIndexOf("\\") + 1), tv, imagelist);
                        }
                        //然后排序所有文件（不包括）所属目录，并创建文件目录树
                        for (int ii = 0; ii < filearray.Count; ii++)
                        {
                            // Entries ending in .ienproj or .eims, compared case-insensitively,
                            // are kept out of the tree.
                            if (filearray[ii].ToString().ToLower().EndsWith(".ienproj"))
                            { }
                            else if (filearray[ii].ToString().ToLower().EndsWith(".eims"))
                            { }
                            else
                            {
                                CreateTreeNode(filearray[ii].ToString(), hstemp[filearray[ii]].ToString(), filearray[ii].ToString().Substring(filearray[ii].ToString().LastIndexOf("\\") + 1), tv, imagelist);
                            }


                        }
                    }
                }
                else
                {
                    msg = "加载工程配置文件出现异常！";
                }
            }
            catch
            {
                // Exceptions show a message box and leave msg as the caller passed it.
                MessageBox.Show("工程文件加载错误。", "Error: 301 ");
            }

        }

        /// <summary>
        /// 创建树节点，传入参数为"路径"，"文件类型"，"文件名"
        /// </summary>
        /// <param name="path"></param>
        /// <param name="type"></param>
        /// <param name="filename"></param>
        private static void CreateTreeNode(string path, string type, string filename, TreeView tv, ImageList imagelist)
        {
            // Two-segment paths such as .\a go straight under the root. Deeper ones go under the
            // first node, searched through the whole tree, whose Name equals the parent path. If
            // no such node exists, the entry is not added.
            if (!string.IsNullOrEmpty(path))
            {
                string[] pathlevel = path.Split(new char[] { '\\' });
                if (pathlevel != null)
                {
                    if (pathlevel.Length > 0)
                    {
                        if (pathlevel.Length == 2)
                        {
                            tv.Nodes[0].Nodes.Add(CreateChidTreeNode(filename, type, path, imagelist));
                        }
                        else
                        {
                            TreeNode[] findnodes = tv.Nodes[0].Nodes.Find(path.Substring(0, path.LastIndexOf("\\")), true);
                            if (findnodes != null)
                            {
                                if (findnodes.Length > 0)
                                {
                                    if (type == "Directory")
                                    {
                                        findnodes[0].Nodes.Add(CreateChidTreeNode(filename, type, path, imagelist));
                                    }
                                    else
                                    {
                                        findnodes[0].Nodes.Add(CreateChidTreeNode(filename, type, path, imagelist));
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        private static TreeNode CreateChidTreeNode(string filename, string type, string path, ImageList imagelist)
        {
            TreeNode newNode;

            string filepath = path;
            // filefullpath is the project file's folder plus the path from its first backslash on:
            // XmlPath D:\site\p.xml and .\img\a.png give D:\site\img\a.png.
            string filefullpath = System.IO.Path.GetDirectoryName(XmlPath) + filepath.Substring(filepath.IndexOf("\\"), filepath.Length - filepath.IndexOf("\\"));
            // Entries missing on disk get the image keyed type_Depth, and existing ones the image
            // keyed type; IndexOfKey returns -1 when the key is absent from the list.
            if (type == "Directory")
            {
                if (!Directory.Exists(filefullpath))
                {
                    newNode = new TreeNode(filename, imagelist.Images.IndexOfKey(type + "_Depth"), imagelist.Images.IndexOfKey(type + "_Depth"));
                    newNode.Name = path;
                    newNode.Tag = type;
                }
                else
                {
                    newNode = new TreeNode(filename, imagelist.Images.IndexOfKey(type), imagelist.Images.IndexOfKey(type));
                    newNode.Name = path;
                    newNode.Tag = type;
                }
            }
            else
            {

                if (!File.Exists(filefullpath))
                {
                    newNode = new TreeNode(filename, imagelist.Images.IndexOfKey(type + "_Depth"), imagelist.Images.IndexOfKey(type + "_Depth"));
                    newNode.Name = path;
                    newNode.Tag = type;
                }
                else
                {
                    newNode = new TreeNode(filename, imagelist.Images.IndexOfKey(type), imagelist.Images.IndexOfKey(type));
                    newNode.Name = path;
                    newNode.Tag = type;
                }
            }

            return newNode;
        }
        #endregion

        #region 其它
        /// <summary>
        /// 项目SLN文件的根元素
        /// </summary>
        /// <param name="xmlpath"></param>
        /// <returns></returns>
        public static XmlElement GetRootElement(string xmlpath)
        {
            // Returns the first Project element or null. The element belongs to a document that is
            // never saved here, so edits to it stay in memory.
            XmlDocument xmldoc = new XmlDocument();
            xmldoc.Load(xmlpath);
            XmlNodeList nodelist = xmldoc.GetElementsByTagName("Project");
            if (nodelist != null)
            {
                if (nodelist.Count > 0)
                {
                    return (XmlElement)xmldoc.GetElementsByTagName("Project").Item(0);
                }
                else
                    return null;
            }
            else
                return null;
        }

        /// <summary>
        /// 新建文件
        /// </summary>
        /// <param name="type"></param>
        /// <param name="file"></param>
        public static void WriteToNewFile(string type, string file)
        {
            // An unlisted type leaves fileurl as the folder path, so the copy fails and the
            // warning below is shown.
            string fileurl = AppDomain.CurrentDomain.BaseDirectory + "Data\\Templates\\NewFileTemplates\\";
            switch (type)
            {
                case "WebForm":
                    fileurl += "NewFile.aspx";
                    break;
                case "HtmlPage":
                    fileurl += "NewFile.html";
                    break;
                case "StyleSheet":
                    fileurl += "NewFile.css";
                    break;
                case "Script":
                    fileurl += "NewFile.js";
                    break;
                case "WebConfiguration":
                    fileurl += "NewFile.config";
                    break;
                case "Text":
                    fileurl += "NewFile.txt";
                    break;
                case "Ascx":
                    fileurl += "NewFile.ascx";
                    break;
            }

            try
            {
                // File.Copy does not overwrite, so an existing target file also ends in the
                // warning.
                File.Copy(fileurl, file);
            }
            catch
            {
                MessageBox.Show("文件读取错误!", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }

        }

        /// <summary>
        /// 停止WebServer
        /// </summary>
        public static void StopWebServer()
        {
            // Only the first process with this name is killed; any others keep running.
            Process[] processs = Process.GetProcessesByName("SolteVex.WebServer");
            if (processs != null && processs.Length > 0)
            {
                processs[0].Kill();
            }
        }
        #endregion
    }



}
