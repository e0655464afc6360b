/*
 * Keeps a project XML index of file and directory paths in step with file operations. The file
 * list is the children of the first child element under the "Project" root; each entry is a "File"
 * element with "path" and "type" attributes. Each static method loads the XML from the given path,
 * edits the list and saves it back, so the caller supplies the index location on every call.
 */
using System;
using System.IO;
using System.Web;
using System.Xml;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Collections;

/// <summary>
/// 文件服务器
/// </summary>
public class EIMS3_SiteProcessProjectFile
{
    public static string XmlPath;

    public EIMS3_SiteProcessProjectFile()
    {
    }

    #region 增加文件
    public static void AddNode(string xmlpath, string path, string type)
    {
        XmlDocument xmldoc = new XmlDocument();
        xmldoc.Load(xmlpath);
        // Existing paths are lowercased into a list, so the duplicate check ignores case.
        XmlNodeList _Nodes = xmldoc.SelectSingleNode("Project").ChildNodes.Item(0).ChildNodes;
        XmlElement _Xe = xmldoc.CreateElement("File");
        _Xe.SetAttribute("path", path);
        _Xe.SetAttribute("type", type);
        XmlElement _XeParent = null;
        ArrayList _List = new ArrayList();
        for (int i = 0; i < _Nodes.Count; i++)
            _List.Add(((XmlElement)_Nodes[i]).GetAttribute("path").ToLower());
        // A path already present leaves the document unsaved and unchanged.
        if (!_List.Contains(path.ToLower()))
        {
            //是否已经有了父节点，若有，则将当前文件插入到父节点之下
            if (_List.Contains(path.Substring(0, path.LastIndexOf("\\"))))
            {
                _XeParent = (XmlElement)_Nodes[_List.IndexOf(path.Substring(0, path.LastIndexOf("\\")))];
                xmldoc.DocumentElement.ChildNodes[0].InsertAfter(_Xe, _XeParent);
            }
            else
                xmldoc.DocumentElement.ChildNodes[0].AppendChild(_Xe);

            xmldoc.Save(xmlpath);
        }
    }
    #endregion

    #region 删除文件
    public static void DeleteNode(string xmlpath, string nodepath, bool isDir)
    {
        XmlDocument xmldoc = new XmlDocument();
        xmldoc.Load(xmlpath);
        XmlNodeList _Nodes = xmldoc.SelectSingleNode("Project").ChildNodes.Item(0).ChildNodes;
        XmlElement _Xe = null;
        if (isDir)
        {
            // The loop runs backwards because removing from the live node list shifts later
            // indices.
            for (int i = _Nodes.Count - 1; i >= 0; i--)
            {
                _Xe = (XmlElement)_Nodes[i];
                //根据路径为标志节点删除，(匹配该目录本身及其下的路径)
                if (_Xe.GetAttribute("path") == nodepath || _Xe.GetAttribute("path").StartsWith(nodepath + "\\"))
                    xmldoc.DocumentElement.ChildNodes[0].RemoveChild(_Xe);
            }
        }
        else
        {
            for (int i = _Nodes.Count - 1; i >= 0; i--)
            {
                _Xe = (XmlElement)_Nodes[i];
                // Only the stored path is trimmed before comparing.
                if (_Xe.GetAttribute("path").Trim() == nodepath)
                    xmldoc.DocumentElement.ChildNodes[0].RemoveChild(_Xe);
            }
        }
        xmldoc.Save(xmlpath);
    }
    #endregion

    #region 重命名文件
    public static void Rename(string xmlpath, string path, string oldname, string newname, bool isDir)
    {
        XmlDocument xmldoc = new XmlDocument();
        xmldoc.Load(xmlpath);
        XmlNodeList _Nodes = xmldoc.SelectSingleNode("Project").ChildNodes.Item(0).ChildNodes;
        XmlElement _Xe = null;
        //只替换路径中最后一处旧名称，上级目录中相同的文字不变
        int _Index = path.LastIndexOf(oldname);
        // For path "src\\a\\a", oldname "a" and newname "b", _Index is 6, giving "src\\a\\b"; if
        // oldname is absent, the path stays as it is.
        string _NewPath = _Index < 0 ? path : path.Substring(0, _Index) + newname + path.Substring(_Index + oldname.Length);
        if (isDir)
        {

            for (int i = 0; i < _Nodes.Count; i++)
            {
                _Xe = (XmlElement)_Nodes[i];
                if (_Xe.GetAttribute("path").Trim() == path)
                    _Xe.SetAttribute("path", _NewPath);
                else if (_Xe.GetAttribute("path").Trim().StartsWith(path + "\\"))
                    _Xe.SetAttribute("path", _NewPath + _Xe.GetAttribute("path").Trim().Substring(path.Length));
            }
        }
        else
        {
            for (int i = 0; i < _Nodes.Count; i++)
            {
                _Xe = (XmlElement)_Nodes[i];
                if (_Xe.GetAttribute("path").Trim() == path)
                    _Xe.SetAttribute("path", _NewPath);
            }
        }
        xmldoc.Save(xmlpath);
    }
    #endregion

}
