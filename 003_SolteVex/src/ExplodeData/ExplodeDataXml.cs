/*
 * Keeps an XML file whose Config root collects Item elements, each keyed by a node id, a
 * table-or-class flag, a field name and an S number. The constructor deletes any existing file,
 * and the private setter of mFileFullPath recreates the folder and a file holding an empty Config
 * root. The constructor then loads that file into mDoc. ItemAdd appends an Item only when no
 * matching one exists and saves the whole document after each addition, so the file tracks mDoc.
 */
using System;
using System.Xml;
using System.IO;
using System.Text;
using TelviRen;
namespace SolteVex.ExplodeData
{
    #region 固定XML文件
    /// <summary>
    /// ExplodeData
    /// </summary>
    public class ExplodeDataXml
    {
        private string _FileFullPath;
        public string  mFileFullPath
        {
            get
            {
                return _FileFullPath;
            }
            // Runs only from the constructor. Seeding the declaration and an empty Config element
            // is what lets the later Load succeed, because XmlDocument.Load rejects an empty file.
            private set
            {
                _FileFullPath = value;
                if (string.IsNullOrEmpty(_FileFullPath))
                {
                    IsError = true;
                }
                string file = Path.GetDirectoryName(_FileFullPath);
                if (!Directory.Exists(file))
                {
                    Directory.CreateDirectory(file);
                }
                if (!File.Exists(_FileFullPath))
                {
                    // File.Create returns an open stream; closing it releases the handle so
                    // AppendText can reopen the same file.
                    File.Create(_FileFullPath).Close();
                    StringBuilder data = new StringBuilder();
                    data.AppendLine("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
                    data.Append("<Config>");
                    data.Append("</Config>");
                    using (StreamWriter w = File.AppendText(_FileFullPath))
                    {
                        w.Write(data);
                        w.Flush();
                        w.Close();
                    }
                
                }
            }
        }
        /// <summary>
        /// Set when the path is blank, so callers can check this flag rather than catch an
        /// exception for that case.
        /// </summary>
        public  bool IsError = false;
       
        private XmlDocument mDoc=null;
        public ExplodeDataXml(string nFileFullPath)
        {
            if (string.IsNullOrEmpty(nFileFullPath))
            {
                    IsError = true;
                    return;
            }
            else
            {
                if (File.Exists(nFileFullPath))
                {
                    // Deletion is tried up to four times and stops at the first success. If all
                    // four attempts throw, the old file stays and is loaded as it is.
                    for (int i = 0; i < 4; i++ )
                    {
                        try
                        {
                            File.Delete(nFileFullPath);
                        }
                        catch (Exception)
                        {
                            continue;
                        }
                        break;
                    }
                }
                mFileFullPath = nFileFullPath;
                mDoc = new XmlDocument();
                // A null resolver keeps Load from fetching external DTDs or entities.
                mDoc.XmlResolver = null;
                mDoc.Load(mFileFullPath);
                if (mDoc == null)
                    IsError = true;
            }
            
        }
        /// <summary>
        /// Returns true both when a matching item already existed and when one was added, and false
        /// when any step throws, including the save. nSizeValue is stored but is not part of the
        /// match, so a repeat call with a different size keeps the first size.
        /// </summary>
        public bool ItemAdd(string nId,bool nIsType, string nFieldName, string nSizeValue, long nSValue, string nClassName)
        {
            bool hr = false;
            try
            {
                string isType = nIsType ? "t" : "c";
                // Every match value is compared as text. For example, nIsType true with nSValue 42
                // looks for Table='t' and S='42', which is exactly what the SetAttribute calls
                // below write.
                string xPathstr = string.Format("//Item[@Nid='{0}' and @Table='{1}' and @Field='{2}' and @S='{3}']", nId, isType, nFieldName, nSValue);
                XmlNode node = mDoc.SelectSingleNode("//Config");
                XmlElement ele = (XmlElement)node.SelectSingleNode(xPathstr);

                if (ele != null)
                {
                    return true;
                }
                ele = mDoc.CreateElement("Item");
                ele.SetAttribute("Nid", nId);
                ele.SetAttribute("Table", isType);
                ele.SetAttribute("Field", nFieldName);
                ele.SetAttribute("Size", nSizeValue);
                ele.SetAttribute("S", nSValue.ToString());
                node.AppendChild(ele);
                mDoc.Save(mFileFullPath);
                hr = true;
            }
            catch
            {
                hr = false;
            }            

            return hr;
        }

    }
    #endregion
}
