/*
 * Static helpers that move page and code text to and from disk, copy files and directory trees,
 * and convert between lists and delimited strings; an instance parses one pipe-separated design
 * block record. Every file helper catches exceptions and reports failure by returning an empty
 * string or false instead of throwing. StringToList and ListToString are used as a pair to store
 * parallel id and value lists, so empty items matter for keeping the indices aligned.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace SolteVex.BuildData.AppCode
{
    /// <summary>
    /// 源设计器的文件与列表工具：读写页面/代码文件的文本，复制文件与目录，列表与分隔字符串互转；
    /// 实例为一条设计块记录（SourceDesign.CreateBlock 读取）。
    /// </summary>
    public class DataItems
    {
        /// <summary>
        /// 设计块记录，11 段以 | 分隔（各段 URL 编码）：
        /// Id|Number|Name|Version|BoxId|PageArea|PageName|PageSizeIdList(,)|PageSizeValueList(,)|FileSize|FileName。
        /// 段数不是 11 时 IsError 为 true，各属性保持默认。
        /// </summary>
        public DataItems(string nBlockStr)
        {
            // A null input is treated as empty. It splits into a single item, fails the length
            // check and marks the record as an error.
            string[] arr = (nBlockStr ?? "").Split('|');
            // Any other field count, for example a record with 10 or 12 pipes, leaves every field
            // at its default empty value.
            if (arr.Length != 11)
            {
                IsError = true;
                return;
            }
            for (int i = 0; i < arr.Length; i++)
            {
                // Decoding happens after splitting, so a field that contains "%7C" keeps a literal
                // '|' instead of creating an extra field.
                arr[i] = System.Web.HttpUtility.UrlDecode(arr[i]);
            }
            Id = arr[0];
            Number = arr[1];
            Name = arr[2];
            Version = arr[3];
            BoxId = arr[4];
            PageArea = arr[5];
            PageName = arr[6];
            // The id and value lists are split on ',' after decoding, so a comma inside a decoded
            // item becomes an item boundary.
            PageSizeIdList = StringToList(arr[7], ',');
            PageSizeValueList = StringToList(arr[8], ',');
            FileSize = arr[9];
            FileName = arr[10];
        }

        public bool IsError = false;
        public string Id = "";
        public string Number = "";
        public string Name = "";
        public string Version = "";
        public string BoxId = "";
        public string PageArea = "";
        public string PageName = "";
        public List<string> PageSizeIdList = new List<string>();
        public List<string> PageSizeValueList = new List<string>();
        public string FileSize = "";
        public string FileName = "";

        /// <summary>
        /// 读取文件的全部文本（UTF-8）；文件不存在或读取失败时返回空字符串。
        /// </summary>
        public static string GetInnerHtml(string nFilePath)
        {
            // An empty path or a missing file yields an empty string, the same as an unreadable or
            // empty file.
            if (string.IsNullOrEmpty(nFilePath) || !File.Exists(nFilePath))
            {
                return "";
            }
            try
            {
                return File.ReadAllText(nFilePath, Encoding.UTF8);
            }
            catch
            {
                return "";
            }
        }

        /// <summary>
        /// 把文本写入文件（UTF-8），目录不存在时先创建；成功返回 true。
        /// </summary>
        public static bool SetInnerHtml(string nFilePath, string nContent)
        {
            try
            {
                // For a bare file name the directory part is empty, so nothing is created and the
                // file is written relative to the current directory.
                string dir = Path.GetDirectoryName(nFilePath);
                if (!string.IsNullOrEmpty(dir) && !Directory.Exists(dir))
                {
                    Directory.CreateDirectory(dir);
                }
                // A null content writes an empty file; any existing file is replaced.
                File.WriteAllText(nFilePath, nContent ?? "", Encoding.UTF8);
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// 复制文件（覆盖），目标目录不存在时先创建；源文件不存在或复制失败返回 false。
        /// </summary>
        public static bool CopyFile(string nSourceFilePath, string nTargetFilePath)
        {
            try
            {
                // A missing source returns false before any target directory is created.
                if (!File.Exists(nSourceFilePath))
                {
                    return false;
                }
                string dir = Path.GetDirectoryName(nTargetFilePath);
                if (!string.IsNullOrEmpty(dir) && !Directory.Exists(dir))
                {
                    Directory.CreateDirectory(dir);
                }
                // An existing target file is overwritten.
                File.Copy(nSourceFilePath, nTargetFilePath, true);
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// 复制目录及其全部子目录和文件（覆盖）；nExceptNames 中的文件名或目录名（不分大小写）不复制，为 null 时全部复制。
        /// </summary>
        public static bool CopyDirectory(string nSourceDirectory, string nTargetDirectory, List<string> nExceptNames)
        {
            if (!Directory.Exists(nSourceDirectory))
            {
                return false;
            }
            try
            {
                // CreateDirectory does nothing if the target already exists, so copying into an
                // existing tree merges with it and overwrites matching files.
                Directory.CreateDirectory(nTargetDirectory);
                foreach (string file in Directory.GetFiles(nSourceDirectory))
                {
                    string name = Path.GetFileName(file);
                    // Exclusion is by bare name and applies at every depth, so excluding "bin"
                    // skips every file or folder named bin anywhere in the tree.
                    if (IsExcept(name, nExceptNames)) continue;
                    File.Copy(file, Path.Combine(nTargetDirectory, name), true);
                }
                foreach (string dir in Directory.GetDirectories(nSourceDirectory))
                {
                    string name = Path.GetFileName(dir);
                    if (IsExcept(name, nExceptNames)) continue;
                    // Files at each level are copied before their subdirectories are descended
                    // into.
                    CopyDirectory(dir, Path.Combine(nTargetDirectory, name), nExceptNames);
                }
                return true;
            }
            catch
            {
                return false;
            }
        }

        private static bool IsExcept(string name, List<string> nExceptNames)
        {
            if (nExceptNames == null) return false;
            foreach (string n in nExceptNames)
            {
                // The comparison is ordinal and case-insensitive, so "Thumbs.db" also excludes
                // "thumbs.DB".
                if (string.Equals(n, name, StringComparison.OrdinalIgnoreCase)) return true;
            }
            return false;
        }

        /// <summary>
        /// 按分隔符拆分字符串为列表，去掉各项两端空白；空串返回空列表。
        /// </summary>
        public static List<string> StringToList(string nValue, char nSplit)
        {
            List<string> list = new List<string>();
            // Only a null or empty input gives an empty list. "a, b,,c" gives ["a","b","","c"],
            // keeping the empty item.
            if (string.IsNullOrEmpty(nValue))
            {
                return list;
            }
            foreach (string item in nValue.Split(nSplit))
            {
                list.Add(item.Trim());
            }
            return list;
        }

        /// <summary>
        /// 用分隔符把列表连成字符串；nKeepEmpty 为 false 时跳过空项（保持 id 与值按下标对应时传 true）。
        /// </summary>
        public static string ListToString(List<string> nList, char nSplit, bool nKeepEmpty)
        {
            // A null list gives an empty string, the same result as an empty list.
            if (nList == null)
            {
                return "";
            }
            StringBuilder sb = new StringBuilder();
            bool first = true;
            foreach (string item in nList)
            {
                // For ["a","","c"], passing false gives "a,c" and passing true gives "a,,c". Only
                // the latter splits back into three items with the same indices.
                if (!nKeepEmpty && string.IsNullOrEmpty(item)) continue;
                if (!first) sb.Append(nSplit);
                sb.Append(item ?? "");
                first = false;
            }
            return sb.ToString();
        }
    }
}
