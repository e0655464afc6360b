/*
 * Keeps a set of Item records in an XML file whose root is Config. The constructor deletes any
 * existing file, then sets the path property, which recreates the folder and a skeleton document;
 * only after that is the document loaded into memory. ItemAdd appends one Item unless an equal one
 * is present and writes the whole document back to disk after each add.
 */
using System;
using System.Text;
using Shove;
using System.Xml;
using System.IO;

namespace SolteVex.ExplodeData
{
    public class ExplodeDataXml
    {
        /// <summary>
        /// Set to true when the path is null or empty, or when the document reference is null after
        /// loading.
        /// </summary>
        public bool IsError;
        private XmlDocument mDoc;
        private string _FileFullPath;
        public string mFileFullPath
        {
            get { return _FileFullPath; }
            // If the file is absent, creates its folder and writes an XML declaration with an
            // empty Config element, so the later Load has a root to read.
            private set
            {
                _FileFullPath = value;
                if (string.IsNullOrEmpty(_FileFullPath))
                {
                    IsError = true;
                }
                string folder = System.IO.Path.GetDirectoryName(_FileFullPath);
                if (!System.IO.Directory.Exists(folder))
                {
                    System.IO.Directory.CreateDirectory(folder);
                }
                if (!System.IO.File.Exists(_FileFullPath))
                {
                    // Close releases the handle from Create so that AppendText can open the same
                    // file; because the file is empty, appending writes the whole skeleton.
                    System.IO.File.Create(_FileFullPath).Close();
                    System.Text.StringBuilder sb = new System.Text.StringBuilder();
                    sb.AppendLine("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
                    sb.Append("<Config>");
                    sb.Append("</Config>");
                    //保存文件
                    using (StreamWriter sw = File.AppendText(_FileFullPath))
                    {
                        sw.Write(sb);
                        sw.Flush();
                        sw.Close();
                    }
                }
            }
        }

        /// <summary>
        /// 初始化解析类
        /// </summary>
        /// <param name="nFileFullPath">文件路径</param>
        public ExplodeDataXml(string nFileFullPath)
        {
            if (string.IsNullOrEmpty(nFileFullPath))
            {
                IsError = true;
                return;
            }
            if (System.IO.File.Exists(nFileFullPath))
            {
                //尝试删除文件，一个文件仅删除4次
                for (int i = 0; i < 4; i++)
                {
                    try
                    {
                        System.IO.File.Delete(nFileFullPath);
                    }
                    catch (System.Exception)
                    {
                        //尝试删除文件，如果遇到错误则继续
                        continue;
                    }
                    break;
                }
            }
            // Must come before Load, because the setter creates the file that Load reads.
            mFileFullPath = nFileFullPath;
            mDoc = new XmlDocument();
            mDoc.Load(mFileFullPath);
            if (mDoc == null)
            {
                IsError = true;
            }
        }

        #region Insert
        /// <summary>
        /// 向数据包中添加一条数据(已经存在则返回true)
        /// </summary>
        /// <param name="nId">主键</param>
        /// <param name="nIsType">False:是Cond True:是Table</param>
        /// <param name="nFieldName">主键字段名</param>
        /// <param name="nSizeValue">主键值大小</param>
        /// <param name="nSValue">执行SQL的开始位置</param>
        /// <param name="nClassName">类名</param>
        /// <returns></returns>
        public bool ItemAdd(string nId,bool nIsType, string nFieldName, string nSizeValue, long nSValue, string nClassName)
        {
            bool tRet = false;
            try
            {
                // "t" marks a Table entry and "c" a Cond entry, matching the meaning of nIsType.
                string tablename = nIsType ? "t" : "c";
                XmlNode rootNode = mDoc.SelectSingleNode("//Config");
                foreach (XmlNode node in mDoc.SelectNodes("//Item"))
                {
                    XmlElement item = node as XmlElement;
                    // Size is not compared: adding Nid "5", Field "Id", S 100 again with another
                    // size returns true and leaves the file unchanged.
                    if (item != null && item.GetAttribute("Nid") == (nId ?? "") && item.GetAttribute("Table") == tablename
                        && item.GetAttribute("Field") == (nFieldName ?? "") && item.GetAttribute("S") == nSValue.ToString())
                        return true;
                }

                XmlElement rowNode = mDoc.CreateElement("Item");
                rowNode.SetAttribute("Nid", nId);
                rowNode.SetAttribute("Table", tablename);
                rowNode.SetAttribute("Field", nFieldName);
                rowNode.SetAttribute("Size", nSizeValue);
                rowNode.SetAttribute("S", nSValue.ToString());
             
               
                // If the loaded file has no Config element, rootNode is null and this throws; the
                // catch below then returns false.
                rootNode.AppendChild(rowNode);
                mDoc.Save(mFileFullPath);
                tRet = true;
            }
            catch
            {
                tRet = false;
            }
            return tRet;
        }
        #endregion
    }
}
