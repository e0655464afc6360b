/*
 * Static helpers for files, folders, regex-marked text and the site backup scheme rooted at
 * AppConfig.SiteRoot. Text and path helpers catch most failures, log them to AppConfig.LogToolBox
 * or LogToolBoxMobile, and return string.Empty, the input text or false instead of throwing. The
 * backup methods get a positive number from Utility and copy selected folders and files into
 * Backup\<timestamp><sep><backName><sep><number>. The separator is '_' for the main site and '-'
 * for the mobile site, and the restore and listing methods find folders by that same separator, so
 * the two sides must stay in step. HttpDownLoad saves a .zip or image under Download\Resources and
 * tries up to three extractors in turn, the last being UnRAR, which starts an external program
 * found through the registry.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text.RegularExpressions;
using Microsoft.Win32;
using System.Diagnostics;
using System.Data;

namespace CyviZa.Toolbox
{
    public class FileHelper
    {
        /// <summary>
        /// 读取文件，默认使用UTF8编码，如果不存在返回空字符串
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public static string ReadAllText(string path)
        {
            // Only File.Exists is checked in the overload below, so a file that exists but cannot
            // be read still throws to the caller.
            return ReadAllText(path, Encoding.UTF8);
        }

        /// <summary>
        /// 读取文件，如果不存在返回空字符串
        /// </summary>
        /// <param name="path"></param>
        /// <param name="encod"></param>
        /// <returns></returns>
        public static string ReadAllText(string path, Encoding encod)
        {
            string text = string.Empty;
            // The existence check is the only guard: a missing path gives string.Empty, while any
            // other I/O error from StreamReader is not caught.
            if (File.Exists(path))
            {
                // StreamReader detects a byte order mark by default, so a file starting with a BOM
                // is decoded by that mark rather than by encod; the using block releases the
                // handle even if ReadToEnd throws.
                using (StreamReader sr = new StreamReader(path, encod))
                {
                    text = sr.ReadToEnd();
                }
            }
            return text;
        }

        /// <summary>
        /// 写文件
        /// </summary>
        /// <param name="path"></param>
        /// <param name="contents"></param>
        public static bool WriteAllText(string path, string contents)
        {
            // UTF-8 is the default; the three-argument overload creates missing folders and
            // returns false instead of throwing.
            return WriteAllText(path, contents, Encoding.UTF8);
        }

        /// <summary>
        /// 根据表达式替换字符串
        /// </summary>
        /// <param name="StrReplace">原字符串</param>
        /// <param name="strRegex">替换表达式</param>
        /// <param name="NewStr">替换字符串</param>
        /// <returns></returns>
        private static string RegexReplace(string StrReplace, string strRegex, string NewStr)
        {
            // The Regex is built before the try, so an invalid pattern throws to the caller, while
            // an exception during Replace leaves str as the empty string.
            Regex reg = new Regex(strRegex, RegexOptions.Compiled | RegexOptions.IgnoreCase);
            string str = "";
            try
            {
                // NewStr uses .NET substitution syntax, so $1 or $& in it refer to the match
                // rather than being literal text.
                str = reg.Replace(StrReplace, NewStr);
            }
            catch
            {
            }

            return str;
        }

        /// <summary>
        /// 写内容到文件中,返回布尔型
        /// </summary>
        /// <param name="path"></param>
        /// <param name="contents"></param>
        /// <param name="encod"></param>
        /// <returns></returns>
        public static bool WriteAllText(string path, string contents, Encoding encod)
        {
            // result starts true and only the catch sets it false, so both write paths below
            // report true on success.
            bool result = true;
            try
            {
                // A new file takes its own path because File.WriteAllText does not create folders;
                // the parent folder has to exist first.
                if (!File.Exists(path))
                {
                    //创建文件夹和文件
                    if (!Directory.Exists(Path.GetDirectoryName(path)))
                    {
                        // Path.GetDirectoryName gives the folder part, e.g. site\a\b.txt gives
                        // site\a; CreateDirectory also makes any missing ancestors.
                        Directory.CreateDirectory(Path.GetDirectoryName(path));
                    }
                    //创建文件
                    File.WriteAllText(path, contents, encod);
                
                    // Returning here keeps the file just written from being opened and written a
                    // second time below.
                    return result;

                }

                // For an existing file, append:false truncates it, so the new contents replace the
                // old ones entirely rather than being added at the end.
                using (StreamWriter sw = new StreamWriter(path, false, encod))
                {
                    sw.Write(contents);
                    sw.Flush();
                    sw.Close();
                    sw.Dispose();
                    result = true;
                }
            }
            catch (System.Exception ex)
            {
                result = false;
                // Any exception from either path, such as access denied or a bad path, is logged
                // in full and reported as false.
                Log.WriteLog(AppConfig.LogToolBox, "WriteAllText()写入文件失败", ex.ToString());
            }
            return result;
        }
        /// <summary>
        /// 通过正则表达式替换特定字符串中某特定标记处的字符串内容，第二参数为匹配标记的Reg表达式
        /// </summary>
        /// <param name="besText"></param>
        /// <param name="pattern"></param>
        /// <param name="pageText"></param>
        /// <returns></returns>
        public static string ReplaceStringByPattern(string besText, string pattern, string pageText)
        {
            // With no pattern or no target text there is nothing to replace, so pageText comes
            // back unchanged, possibly as null or empty.
            if (string.IsNullOrEmpty(pattern) || string.IsNullOrEmpty(pageText))
            {
                return pageText;
            }


            //兼容替换中使用$
            besText = besText.Replace("$&", "/$/&");
            // $& and $$ in besText are rewritten as /$/& and /$/$ before besText is used as a
            // replacement string, so .NET does not read them as the whole-match or literal-dollar
            // substitutions.
            besText = besText.Replace("$$", "/$/$");

            // One pattern plays two roles: it must match inside besText itself, and its matches in
            // pageText are what get replaced.
            Regex reg = new Regex(pattern, RegexOptions.Compiled | RegexOptions.IgnoreCase);

            try
            {
                // If besText does not contain the marker, pageText is returned untouched and the
                // mismatch is logged; this keeps the marked region findable by later calls, since
                // whatever replaces it also matches the pattern.
                if (!reg.IsMatch(besText))
                {
                    Log.WriteLog(AppConfig.LogToolBox, "ReplaceString Error", "pattern：" + pattern + "，资源中未匹配到该项，资源内容：" + besText);
                    return pageText;
                }
                // Every match in pageText is replaced, not only the first, and the IgnoreCase
                // option applies to the page as well.
                pageText = reg.Replace(pageText, besText);
            }
            catch (System.Exception ex)
            {
                // Exceptions raised while matching or replacing are logged together with both
                // texts, and the page is returned unchanged.
                Log.WriteLog(AppConfig.LogToolBox, "ReplaceString Error", "资源文件中(newCode) 未找到 \"" + pattern + "\"，标识，替换失败。\r\nnewCode：" + besText + ",targetcode：" + pageText + "\r\nError：" + ex.ToString());
                return pageText;
            }
            return pageText;

        }

        /// <summary>
        /// 通过正则表达式从特定字符串中找到的首个某特定标记处的字符串内容，第二参数为匹配标记的Reg表达式，
        /// </summary>
        /// <param name="pattern"></param>
        /// <param name="pageText"></param>
        /// <returns></returns>
        public static string GetStringByPattern(string pattern, string pageText)
        {
            // Empty inputs echo pageText back, while a search that finds nothing returns
            // string.Empty, so the two cases give different results.
            if (string.IsNullOrEmpty(pattern) || string.IsNullOrEmpty(pageText))
            {
                return pageText;
            }

            Regex reg = new Regex(pattern, RegexOptions.Compiled | RegexOptions.IgnoreCase);

            try
            {
                if (reg.IsMatch(pageText))
                {
                    // Groups[0] is the whole first match; IsMatch and Match each run the search,
                    // so a hit evaluates the pattern twice.
                    return reg.Match(pageText).Groups[0].Value;
                }

                return string.Empty;
            }
            catch (System.Exception ex)
            {
                Log.WriteLog(AppConfig.LogToolBox, "GetStringByPattern Error", "资源文件中(newCode) 未找到 \"" + pattern + "\"标识，targetcode：" + pageText + "\r\nError：" + ex.ToString());
                // On an exception the whole pageText is returned, the same value as for empty
                // input.
                return pageText;
            }
        }

        /// <summary>
        /// 在特定的标签后，追加1个字符串
        /// </summary>
        /// <param name="newCode"></param>
        /// <param name="identifyCode"></param>
        /// <param name="targetCode"></param>
        public static string AppendIdentityString(string newCode, string identifyCode, string targetCode)
        {
            // Any missing argument returns string.Empty, which is also the failure value below, so
            // callers must read an empty result as "nothing appended".
            if (string.IsNullOrEmpty(identifyCode) || string.IsNullOrEmpty(newCode) || string.IsNullOrEmpty(targetCode))
            {
                return string.Empty; ;
            }

            // String.IndexOf(string) compares case-sensitively using the current culture, so the
            // marker must appear with the exact casing.
            if (targetCode.IndexOf(identifyCode) < 0)
            {
                Log.WriteLog(AppConfig.LogToolBox, "AddIdentityString Error", "targetCode内容中不包含" + identifyCode);
                return string.Empty;
            }
            //标识至少出现两次（开始和结束标签）
            if (targetCode.IndexOf(identifyCode) < targetCode.LastIndexOf(identifyCode))
            {
                // <head attr='1'> </head>
                //    head>||  标签匹配成功，将首个匹配出来
                string headCode = targetCode.Substring(0, targetCode.IndexOf(identifyCode) + identifyCode.Length);
                //   >||</head>  后面的html代码
                string endCode = targetCode.Substring(targetCode.IndexOf(identifyCode) + identifyCode.Length);
                // newCode goes on a new line right after the first occurrence of the marker, and
                // nothing is removed: for the example above the result is "<head>", CRLF, newCode,
                // then "</head>".
                return string.Format("{0}{1}{2}{3}", headCode, "\r\n", newCode, endCode);
            }
            else
            {
                // A marker that occurs only once does not count as an opening and closing pair;
                // this is logged and string.Empty is returned.
                Log.WriteLog(AppConfig.LogToolBox, "AddIdentityString Error", "targetCode内容格式错误：" + identifyCode);
                return string.Empty;
            }
        }

        /// <summary>
        /// 复制文件夹及文件
        /// </summary>
        /// <param name="sourceDirName">源文件夹</param>
        /// <param name="destDirName">目标文件夹</param>
        public static void CopyDirectory(string sourceDirName, string destDirName)
        {
            // A missing source copies nothing, logs nothing and raises no exception.
            if (!Directory.Exists(sourceDirName))
            {
                return;
            }
            string destPath = destDirName; ;
            // GetFileSystemEntries returns files and subfolders together as full paths, so each
            // entry is classified below.
            string[] fileList = Directory.GetFileSystemEntries(sourceDirName);
            foreach (string file in fileList)
            {
                //先当作目录处理如果存在这个目录就递归Copy该目录下面的文件
                if (Directory.Exists(file))
                {
                    // 获得目录的名字 如果根目录没有该目录就创建出来
                    string rootPath = destPath + "\\" + file.Substring(file.LastIndexOf("\\") + 1);
                    // The subfolder name is the text after the last backslash and is joined with a
                    // literal backslash, so these paths rely on Windows separators.
                    if (!Directory.Exists(rootPath))
                    {
                        Directory.CreateDirectory(rootPath);
                    }
                    // Recursion copies the whole tree depth first, and each level creates its own
                    // target folder before copying into it.
                    CopyDirectory(file, rootPath);
                }
                else if (file.ToLower().EndsWith("jscript.js"))
                {
                    // Any file whose path ends in jscript.js, in any casing, is skipped and never
                    // copied.
                    continue;
                }
                else
                {
                    //不是目录拷贝文件
                    string filename = file.Substring(file.LastIndexOf("\\") + 1);
                    // The target is the destination folder plus the bare name of the source file.
                    filename = destPath + "\\" + filename;
                    if (!Directory.Exists(destPath))
                    {
                        // The destination folder is created only when a plain file reaches it;
                        // subfolders get theirs through CreateDirectory in the branch above, which
                        // also makes missing parents.
                        Directory.CreateDirectory(destPath);
                    }
                    //不是据备份文件，才拷贝
                    if (Path.GetExtension(file)!=".db")
                    {
                        // Only the exact extension .db is skipped; the comparison is
                        // case-sensitive, so .DB is still copied. Existing targets are
                        // overwritten.
                        File.Copy(file, filename, true);
                    }
                }
            }
        }

        /// <summary>
        /// 删除目录以及子目录和该目录下的文件
        /// </summary>
        /// <param name="path">要删除的目录</param>
        public static void DelDirectory(string path)
        {
            //判断目录是否存在
            if (Directory.Exists(path))
            {
                //清空目录
                if (Directory.GetFiles(path).Length > 0 || Directory.GetDirectories(path).Length > 0)
                {
                    // The recursive flag is used when the folder has any file or subfolder,
                    // because Directory.Delete without it throws on a non-empty folder.
                    Directory.Delete(path, true);
                }
                else
                {
                    // An empty folder needs only a plain delete; a missing path does nothing at
                    // all.
                    Directory.Delete(path);
                }
            }
        }

        /// <summary>
        /// 移动文件目录，是一个文件夹被放在别一个文件夹下
        /// </summary>
        /// <param name="sourceDirName">源文件夹位置</param>
        /// <param name="destDirName">目录文件夹位置</param>
        public static void MoveDirectory(string sourceDirName, string destDirName)
        {
            try
            {
                // A missing source is logged and the method returns before touching the
                // destination.
                if (!Directory.Exists(sourceDirName))
                {
                    Log.WriteLog(AppConfig.LogToolBox, "MoveDirectory Error", "源目录不存在：" + sourceDirName);
                    return;
                }

                if (Directory.Exists(destDirName))//目的位置存在先删除，在移动
                {
                    // The existing destination is deleted with all its content first because
                    // Directory.Move fails when the target already exists; if the move then fails,
                    // that content has already been removed.
                    Directory.Delete(destDirName, true);
                }

                // Directory.Move renames the folder, so sourceDirName no longer exists afterwards;
                // errors are caught, logged and not reported to the caller.
                Directory.Move(sourceDirName, destDirName);
            }
            catch (Exception ex)
            {
                Log.WriteLog(AppConfig.LogToolBox, "MoveDirectory Error", ex.ToString() + "\r\nsourceDirName：" + sourceDirName + "\r\ndestDirName：" + destDirName);
                return;
            }
        }
        /// <summary>
        /// 系统自带的路劲组合器，这个方便以防你的Pat1最后没有\
        /// </summary>
        /// <param name="path1"></param>
        /// <param name="path2"></param>
        /// <returns></returns>
        public static string PathCombine(string path1, string path2)
        {
            string result = "";

            try
            {
                // Trailing backslashes are trimmed first, then trailing slashes, so "a/\" loses
                // both, while in "a\/" the backslash stays until the separator is added next.
                path1 = path1.TrimEnd('\\').TrimEnd('/');
                // Exactly one platform separator is appended so that path2 is always joined
                // beneath path1.
                path1 = string.Format("{0}{1}", path1, Path.DirectorySeparatorChar);
                // Leading separators are removed from path2 because Path.Combine returns path2
                // alone when path2 is rooted.
                path2 = path2.TrimStart('\\').TrimStart('/');

                result = Path.Combine(path1, path2);
                // Backslashes become '/' and then, just below, the platform separator. E.g. on
                // Windows "C:\site\" and "/Download/Resources" give "C:\site\Download\Resources".
                result = result.Replace("\\", "/");
                if (!string.IsNullOrEmpty(result))
                {
                    result = result.Replace('/', Path.DirectorySeparatorChar);
                }
                // The normal path returns here, so the code after the catch runs only when an
                // exception occurred.
                return result;
            }
            catch
            {
                //文件地址拼接错误，再来一次
                try
                {
                    // Retry after an exception: path1 and path2 keep whatever trimming succeeded
                    // before the failure, and Path.Combine is tried without the added separator; a
                    // null argument fails again here.
                    string p1 = path1;
                    string p2 = path2.TrimStart('\\');
                    result = Path.Combine(p1, p2.TrimStart('/'));
                }
                catch (Exception ex)
                {
                    // If the retry also fails, the error is logged and result stays "".
                    Log.WriteLog(AppConfig.LogToolBox, "PathCombine()组合失败：" + path1 + path2, ex.ToString());
                }
            }
            // Only the fallback result reaches this step; slashes become the platform separator as
            // in the normal path.
            if (!string.IsNullOrEmpty(result))
            {
                result = result.Replace('/', Path.DirectorySeparatorChar);
            }

            return result;
        }

        /// <summary>
        /// 系统自带的路劲组合器，这个方便以防你的Pat1最后没有\
        /// </summary>
        /// <param name="str1"></param>
        /// <param name="str2"></param>
        /// <param name="isUrl"></param>
        /// <returns></returns>
        public static string PathCombine(string str1, string str2,bool isUrl)
        {
            string result = "";

            try
            {
                str1 = str1.TrimEnd('\\').TrimEnd('/');
                // Unlike the two-argument overload, this one appends a literal backslash whatever
                // the platform.
                str1 = string.Format("{0}\\", str1);
                str2 = str2.TrimStart('\\').TrimStart('/');

                result = Path.Combine(str1, str2);
                // Everything is first changed to forward slashes; with isUrl true they stay that
                // way, e.g. "site" and "img/a.png" give "site/img/a.png".
                result = result.Replace("\\", "/");
                if (!isUrl&&!string.IsNullOrEmpty(result))
                {
                    // For file paths every '/' becomes a backslash, so the result uses backslashes
                    // whatever the platform.
                    result = result.Replace("/", "\\");
                }
                return result;
            }
            catch
            {
                //文件地址拼接错误，再来一次
                try
                {
                    string p1 = str1;
                    string p2 = str2.TrimStart('\\');
                    result = Path.Combine(p1, p2.TrimStart('/'));
                }
                catch (Exception ex)
                {
                    // A second failure is logged and the method returns "", or the fallback result
                    // converted below.
                    Log.WriteLog(AppConfig.LogToolBox, "PathCombine()组合失败", ex.ToString());
                }
            }
            // The same slash rule is applied to the fallback result as in the normal path.
            if (!isUrl&&!string.IsNullOrEmpty(result))
            {
                result = result.Replace("/", "\\");
            }

            return result;
        }

        /// <summary>
        /// 获取当前目录下的所有文件
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public static string[] GetSiteDirectoryEmptyFiles(string path, ref List<string> list)
        {
            //  先找第一层的目录文件
            if (!Directory.Exists(path))
            {
                // A missing path returns null and adds nothing to list.
                return null;
            }

            // Subfolders are listed before files, and the recursion below goes through them after
            // this level's files are collected.
            string[] subDirs = Directory.GetDirectories(path);

            string[] subFiles = Directory.GetFiles(path);
            if (subFiles != null && subFiles.Length > 0)
            {

                //  枚举当前目录文件
                foreach (string subFile in subFiles)
                {
                    // At this level, .aspx files are collected unless their lowercased full path
                    // contains buildimage.aspx or default.aspx, so Default.aspx is excluded as
                    // well.
                    if (subFile.ToLower().EndsWith(".aspx") && subFile.ToLower().IndexOf("buildimage.aspx") < 0 && subFile.ToLower().IndexOf("default.aspx") < 0)
                    {
                        // list is shared through ref across all recursive calls and only grows;
                        // entries already present when the method is called are kept.
                        list.Add(subFile);
                    }
                }
            }

            #region  如果子目录为空，需要深入目录进行查找，并禁止查找这先目录 Admin Bin Images js jBox m kindeditor Private

            //  枚举所有子目录
            foreach (string subDir in subDirs)
            {
                // Excluded folders are matched by the end of the lowercased full path with no
                // separator, so any folder whose name ends in one of these strings is skipped,
                // e.g. "form" by the "m" test.
                if (subDir.ToLower().EndsWith("admin")
                    || subDir.ToLower().EndsWith("bin")
                    || subDir.ToLower().EndsWith("images")
                    || subDir.ToLower().EndsWith("js")
                    || subDir.ToLower().EndsWith("jbox")
                    || subDir.ToLower().EndsWith("m")
                    || subDir.ToLower().EndsWith("kindeditor")
                    || subDir.ToLower().EndsWith("private")
                    || subDir.ToLower().EndsWith("onlinepay")
                    || subDir.ToLower().EndsWith("app_code")//特别系统特征文件
                    || subDir.ToLower().EndsWith("app_data")
                    || subDir.ToLower().EndsWith("app_log")
                    || subDir.ToLower().EndsWith("backup")
                    || subDir.ToLower().EndsWith("css")
                    || subDir.ToLower().EndsWith("flash")
                    || subDir.ToLower().EndsWith("jscript")
                    )
                {
                    continue;
                }
                else
                {
                    //  如果目录有内容，判断是否为空
                    string[] subSubDirs = Directory.GetDirectories(subDir);

                    //  如果不为空，获取远层文件
                    if (subSubDirs.Length > 0)
                    {
                        // A subfolder with its own subfolders is searched recursively, where the
                        // top-level filter, including the buildimage.aspx exclusion, applies.
                        subFiles = GetSiteDirectoryEmptyFiles(subDir, ref list);
                    }
                    //  如果空，获取当前目录
                    else
                    {
                        // A subfolder without subfolders is scanned directly; here only
                        // default.aspx is excluded, so a buildimage.aspx in such a folder is
                        // collected.
                        subFiles = Directory.GetFiles(subDir);

                        foreach (string subFile in subFiles)
                        {
                            if (subFile.ToLower().EndsWith(".aspx") && subFile.ToLower().IndexOf("default.aspx") < 0)
                            {
                                list.Add(subFile);
                            }
                        }
                    }
                }
            }
            #endregion

            // The return value is whatever subFiles last held: the result of the last recursive
            // call or direct scan, or this level's own files if no subfolder was processed. The
            // collected paths are in list.
            return subFiles;
        }

        /// <summary>
        /// 备份当前站点的编辑过的文件
        /// </summary>
        /// <param name="backName">备份类型 = Recover(恢复默认)  Preview(预览效果)</param>
        public static bool BackupSiteFiles(long siteId, string backName)
        {
            //  获取对应的数据库的备份编号
            long backupNumber = Utility.GetSitePageBackupNumber(siteId, backName);

            //  最多尝试3次
            short len = 0;
            // While the number is below 1 it is asked for up to three more times, so Utility is
            // called at most four times in total.
            while (backupNumber < 1 && len < 3)
            {
                backupNumber = Utility.GetSitePageBackupNumber(siteId, backName);
                len++;
            }
            //  备份编号获取失败，立即停止
            if (backupNumber < 1)
            {
                // Without a positive number no folder is created and false is returned.
                return false;
            }


            #region  循环加载出所有文件

            //  备份目录
            string bfolderName = "Backup\\{0}_{1}_{2}";
            DateTime dt = DateTime.Now;

            // The folder is Backup\<14-digit timestamp>_<backName>_<number>, e.g. backName Preview
            // and number 12 give ..._Preview_12. GetSitePageBackupDataTable splits on '_' into
            // exactly three parts, so a backName containing '_' leaves the backup out of that
            // list.
            string backPath = string.Format(bfolderName, dt.ToString("yyyyMMddHHmmss"), backName, backupNumber);
            // The backup folder lies inside the site root, which is why "backup" is among the
            // folders skipped below.
            string absBackPath = Path.Combine(AppConfig.SiteRoot, backPath);

            //  如果备份目录不存在，创建备份目录
            if (!Directory.Exists(absBackPath))
            {
                Directory.CreateDirectory(absBackPath);
            }

            //  当前网站目录下的所有目录列表
            string[] dirs = Directory.GetDirectories(AppConfig.SiteRoot);
            //  循环拷贝文件夹
            foreach (string dir in dirs)
            {
                // Top-level folders whose path ends in one of these names are not backed up; the
                // leading backslash makes each test match a whole folder name.
                if (dir.ToLower().EndsWith(@"\admin")
                    || dir.ToLower().EndsWith(@"\app_data")
                    || dir.ToLower().EndsWith(@"\app_code")
                    || dir.ToLower().EndsWith(@"\app_log")
                    || dir.ToLower().EndsWith(@"\bin")
                    || dir.ToLower().EndsWith(@"\jbox")
                    || dir.ToLower().EndsWith(@"\kindeditor")
                    || dir.ToLower().EndsWith(@"\m")
                    || dir.ToLower().EndsWith(@"\onlinepay")
                    || dir.ToLower().EndsWith(@"\backup")
                    || dir.ToLower().EndsWith(@"\images")
                    || dir.ToLower().EndsWith(@"\private")//特别系统特征文件
                    || dir.ToLower().EndsWith(@"\config")
                    || dir.ToLower().EndsWith(@"\bes")
                    || dir.ToLower().EndsWith(@"\download")
                    || dir.ToLower().EndsWith(@"\#upgradeback")
                    || dir.ToLower().EndsWith(@"\updatepack")
                    || dir.ToLower().EndsWith(@"\controlcaches")
                    || dir.ToLower().EndsWith(@"\ashx")
                    || dir.ToLower().EndsWith(@"\setiframeheight")
                    || dir.ToLower().StartsWith(@"\#")
                    )
                {
                    continue;
                }
                else
                {
                    try
                    {
                        string source = dir;
                        // Path.GetFileNameWithoutExtension names the copy, so a folder called a.b
                        // is stored in the backup as a.
                        string dest = Path.Combine(absBackPath, Path.GetFileNameWithoutExtension(dir));
                        // Each folder is copied in its own try, so a failure is logged and the
                        // remaining folders are still copied.
                        Shove._IO.File.CopyDirectory(source, dest);
                    }
                    catch (Exception ex)
                    {
                        Log.WriteLog(AppConfig.LogToolBox, "备份站点修改的上一步错误(Directory)", ex.ToString());
                    }
                }
            }

            //   1> 枚举当前站点根目录下的页面文件
            string[] files = Directory.GetFiles(AppConfig.SiteRoot, "*.aspx", SearchOption.TopDirectoryOnly);
            //  循环拷贝文件
            foreach (string file in files)
            {
                // Only .aspx files directly in the site root are backed up here, and each copy
                // overwrites an existing target.
                try
                {
                    string source = file;
                    string dest = Path.Combine(absBackPath, Path.GetFileName(file));
                    Shove._IO.File.CopyFile(source, dest, true);
                }
                catch (Exception ex)
                {
                    Log.WriteLog(AppConfig.LogToolBox, "备份站点修改的上一步错误(RootFiles)", ex.ToString());
                }
            }


            //   2> 如果是图片文件夹
            string sitemagespath = Path.Combine(AppConfig.SiteRoot, "Images");
            // Images is left out of the first loop and handled here so that only some of its
            // subfolders are kept.
            if (Directory.Exists(sitemagespath))
            {
                dirs = Directory.GetDirectories(sitemagespath);//站点Images图片文件夹
                foreach (string dir in dirs)
                {
                    // Image subfolders ending in these names are skipped; every other one is
                    // copied under Images in the backup.
                    if (dir.ToLower().EndsWith(@"\404")
                        || dir.ToLower().EndsWith(@"\control")
                        || dir.ToLower().EndsWith(@"\fileimgs")
                        || dir.ToLower().EndsWith(@"\files")
                        || dir.ToLower().EndsWith(@"\jsimg")
                        || dir.ToLower().EndsWith(@"\m")
                        || dir.ToLower().EndsWith(@"\newsimgs")
                        || dir.ToLower().EndsWith(@"\upload")
                        )
                    {
                        continue;
                    }
                    else
                    {
                        try
                        {
                            string source = dir;
                            string dest = Path.Combine(absBackPath, "Images\\" + Path.GetFileNameWithoutExtension(dir));
                            Shove._IO.File.CopyDirectory(source, dest);
                        }
                        catch (Exception ex)
                        {
                            Log.WriteLog(AppConfig.LogToolBox, "备份站点修改的上一步错误(Images)", ex.ToString());
                        }
                    }
                }

                //枚举Images目录下的文件
                files = Directory.GetFiles(sitemagespath, "*", SearchOption.TopDirectoryOnly);
                // Files directly inside Images are copied too, each in its own try and overwriting
                // any existing copy.
                string dest1 = string.Empty;
                foreach (string sitemagesFile in files)
                {
                    try
                    {
                        dest1 = Path.Combine(absBackPath, "Images\\" + Path.GetFileName(sitemagesFile));
                        Shove._IO.File.CopyFile(sitemagesFile, dest1, true);//覆盖形式拷贝文件
                    }
                    catch (Exception ex)
                    {
                        Log.WriteLog(AppConfig.LogToolBox, "备份站点(Images)出错", ex.ToString());
                    }
                }
            }
            #endregion

            // True is returned once a number was obtained, even if individual copies failed and
            // were only logged.
            return true;
        }

        /// <summary>
        /// 备份当前手机站点的编辑过的文件
        /// </summary>
        /// <param name="backName">备份类型 = Recover(恢复默认)  Preview(预览效果)</param>
        public static bool BackupMSiteFiles(long siteId, string backName)
        {
            //  获取对应的数据库的备份编号
            long backupNumber = Utility.GetSitePageBackupNumber(siteId, backName);

            //  最多尝试3次
            short len = 0;
            // Same retry as the main-site backup: at most four calls while the number is below 1.
            while (backupNumber < 1 && len < 3)
            {
                backupNumber = Utility.GetSitePageBackupNumber(siteId, backName);
                len++;
            }
            //  备份编号获取失败，立即停止
            if (backupNumber < 1)
            {
                return false;
            }

            #region  循环加载出所有文件

            //  备份目录
            string bfolderName = "Backup\\{0}-{1}-{2}";
            DateTime dt = DateTime.Now;

            // Mobile backups use '-' where the main site uses '_', so both kinds share Backup and
            // are told apart by the patterns in the restore and listing methods; a backName
            // containing '-' splits into more than three parts.
            string backPath = string.Format(bfolderName, dt.ToString("yyyyMMddHHmmss"), backName, backupNumber);

            //  移动端文件夹
            string mSitePath = Path.Combine(AppConfig.SiteRoot, "m");

            //  拷贝后备份到默认文件夹
            string absBackPath = Path.Combine(AppConfig.SiteRoot, backPath);

            //  如果备份目录不存在，创建备份目录
            if (!Directory.Exists(absBackPath))
            {
                Directory.CreateDirectory(absBackPath);
            }

            //1.拷贝当前【手机站点】到备份目录
            string[] dirs = Directory.GetDirectories(mSitePath);
            // Both listings throw if SiteRoot has no m folder, and that exception is not caught in
            // this method.
            string[] files = Directory.GetFiles(mSitePath);

            if (dirs != null && dirs.Length > 0)
            {
                foreach (string dir in dirs)
                {
                    try
                    {
                        string dest = Path.Combine(absBackPath, Path.GetFileNameWithoutExtension(dir));
                        //  需要过滤掉StandardSite 目录
                        if (dest.ToLower().Contains("standardsite"))
                        {
                            continue;
                        }
                        // Subfolders of m go directly under the backup folder, not under an m
                        // subfolder.
                        Shove._IO.File.CopyDirectory(dir, dest);
                    }
                    catch (Exception ex)
                    {
                        Log.WriteLog(AppConfig.LogToolBoxMobile, "备份站点修改的上一步错误(Directory)", ex.ToString());
                    }
                }
            }

            if (files != null && files.Length > 0)
            {
                foreach (string file in files)
                {
                    try
                    {
                        // Files from m go straight into the backup root beside the copied folders,
                        // overwriting any existing copy.
                        string dest = Path.Combine(absBackPath, Path.GetFileName(file));

                        Shove._IO.File.CopyFile(file, dest, true);
                    }
                    catch (Exception ex)
                    {
                        Log.WriteLog(AppConfig.LogToolBoxMobile, "备份站点修改的上一步错误(Files)", ex.ToString());
                    }
                }
            }
            #endregion
            #region   备份Logo

            //Images/m_logo.png
            string logoPath = Path.Combine(AppConfig.SiteRoot, "Images\\m_logo.png");

            // The mobile logo is stored under Images, outside m, so it is copied separately into
            // the backup root as m_logo.png; the restore recognises it by that name.
            if (File.Exists(logoPath))
            {
                try
                {
                    Shove._IO.File.CopyFile(logoPath, string.Format("{0}\\{1}", absBackPath, "m_logo.png"), true);
                }
                catch (Exception ex)
                {
                    Log.WriteLog(AppConfig.LogToolBoxMobile, "备份手机站点的Logo图片错误(Files)", ex.ToString());
                }

            }
            #endregion

            // As with the main site, copy failures are only logged and true is still returned.
            return true;
        }


        /// <summary>
        /// 根据备份编号重置当前手机站点编辑的页面
        /// </summary>
        /// <param name="backNumber">备份编号</param>
        public static bool ResetMSiteBackByNumber(long siteId, long backNumber)
        {
            //  还原数据库状态
            if (Utility.ResetSitePageBackupByNumber(siteId, backNumber) < 0)
            {
                // A negative result from Utility stops the restore before any file is touched;
                // zero or more lets it continue.
                return false;
            }

            //  添加备份编号为过滤条件
            string[] dirs = Directory.GetDirectories(Path.Combine(AppConfig.SiteRoot, "BackUp"), "*-" + backNumber, SearchOption.TopDirectoryOnly);
            // "*-" plus the number must match exactly one folder under BackUp, and none or several
            // count as failure. E.g. number 12 matches ...-Preview-12 but not ...-Preview-112.
            if (dirs == null || dirs.Length != 1)
            {
                Log.WriteLog(AppConfig.LogToolBoxMobile, "根据备份编号还原站点失败", "backNumber：" + backNumber + "，未获取到有效的文件。");
                return false;
            }

            //  恢复文件
            string[] subDirs = Directory.GetDirectories(dirs[0], "*", SearchOption.TopDirectoryOnly);
            //  父目录
            if (subDirs != null && subDirs.Length > 0)
            {
                // Targets are built as SiteRoot + "m\" by plain concatenation, so they land inside
                // m only when SiteRoot ends with a separator.
                string dest = null;
                foreach (string dir in subDirs)
                {
                    dest = Path.Combine(string.Format("{0}{1}\\", AppConfig.SiteRoot, "m"), Path.GetFileNameWithoutExtension(dir));
                    try
                    {
                        // A destination whose path contains "images" is deleted first so that the
                        // restored images replace the current ones instead of being mixed with
                        // them.
                        if (dest.ToLower().Contains("images") && Directory.Exists(dest))
                        {
                            Directory.Delete(dest, true);
                        }
                        Shove._IO.File.CopyDirectory(dir, dest);
                    }
                    catch (Exception ex)
                    {
                        Log.WriteLog(AppConfig.LogToolBoxMobile, "根据备份编号还原站点错误(mob)", ex.ToString());
                    }
                }
            }

            //  文件目录
            string[] files = Directory.GetFiles(dirs[0], "*", SearchOption.TopDirectoryOnly);
            // A backup without files in its root counts as failure, even though its folders may
            // already have been restored above.
            if (files == null || files.Length < 1)
            {
                return false;
            }

            string file = string.Empty;
            string mFile = string.Empty;
            foreach (string srcFile in files)
            {
                try
                {
                    mFile = Path.Combine(string.Format("{0}{1}\\", AppConfig.SiteRoot, "m"), Path.GetFileName(srcFile));
                    file = Path.Combine(string.Format("{0}{1}\\", AppConfig.SiteRoot, "Images"), "m_logo.png");
                    // Each file goes back into m, except one whose path contains m_logo.png, which
                    // returns to Images\m_logo.png, where the backup took it from.
                    if (srcFile.ToLower().Contains("m_logo.png"))
                    {
                        Shove._IO.File.CopyFile(srcFile, file, true);
                    }
                    else
                    {
                        Shove._IO.File.CopyFile(srcFile, mFile, true);
                    }
                }
                catch (Exception ex)
                {
                    Log.WriteLog(AppConfig.LogToolBoxMobile, "根据备份编号还原站点页面错误(mob)", ex.ToString());
                }
            }

            // Copy errors inside the loops are only logged, so true means the database step and
            // the folder lookup succeeded.
            return true;
        }


        /// <summary>
        /// 根据备份编号重置当前站点编辑的页面
        /// </summary>
        /// <param name="backNumber">备份编号</param>
        public static bool ResetSiteBackByNumber(long siteId, long backNumber)
        {
            //  还原数据库状态
            if (Utility.ResetSitePageBackupByNumber(siteId, backNumber) < 0)
            {
                // As in the mobile restore, a negative result from Utility ends the method before
                // any file is touched.
                return false;
            }

            //  添加备份编号为过滤条件
            string[] dirs = Directory.GetDirectories(Path.Combine(AppConfig.SiteRoot, "BackUp"), "*_" + backNumber, SearchOption.TopDirectoryOnly);
            // "*_" plus the number selects the main-site backup for this number, and exactly one
            // folder must match.
            if (dirs == null || dirs.Length != 1)
            {
                Log.WriteLog(AppConfig.LogToolBox, "根据备份编号还原站点失败", "backNumber：" + backNumber + "，未获取到有效的文件。");
                return false;
            }

            //  恢复文件
            string[] subDirs = Directory.GetDirectories(dirs[0], "*", SearchOption.TopDirectoryOnly);
            //  父目录
            if (subDirs != null && subDirs.Length > 0)
            {
                string dest = null;
                foreach (string dir in subDirs)
                {
                    // Each backed-up folder returns to the site root under the same name it was
                    // saved with.
                    dest = Path.Combine(AppConfig.SiteRoot, Path.GetFileNameWithoutExtension(dir));
                    try
                    {
                        // Current Images subfolders are deleted before copying, except those on
                        // the backup's skip list, which were never saved and so must not be
                        // removed.
                        if (dest.ToLower().Contains("images"))
                        {
                            string[] dests = Directory.GetDirectories(dest);
                            foreach (string destSubDir in dests)
                            {
                                if (destSubDir.ToLower().EndsWith(@"\404")
                                    || destSubDir.ToLower().EndsWith(@"\control")
                                    || destSubDir.ToLower().EndsWith(@"\fileimgs")
                                    || destSubDir.ToLower().EndsWith(@"\files")
                                    || destSubDir.ToLower().EndsWith(@"\jsimg")
                                    || destSubDir.ToLower().EndsWith(@"\m")
                                    || destSubDir.ToLower().EndsWith(@"\newsimgs")
                                    || destSubDir.ToLower().EndsWith(@"\upload")
                                   )
                                {
                                    continue;
                                }
                                if (Directory.Exists(destSubDir))
                                {
                                    Directory.Delete(destSubDir, true);
                                }
                            }
                        }
                        // Each folder is restored inside its own try, so a failure is logged and
                        // the loop goes on with the next one.
                        Shove._IO.File.CopyDirectory(dir, dest);
                    }
                    catch (Exception ex)
                    {
                        Log.WriteLog(AppConfig.LogToolBox, "根据备份编号还原站点错误", ex.ToString());
                    }
                }
            }

            //  文件目录
            string[] files = Directory.GetFiles(dirs[0], "*", SearchOption.TopDirectoryOnly);
            if (files == null || files.Length < 1)
            {
                // A backup without root files is reported as failure even if its folders were
                // already restored.
                return false;
            }

            string file = string.Empty;
            foreach (string srcFile in files)
            {
                file = Path.Combine(AppConfig.SiteRoot, Path.GetFileName(srcFile));
                // Root files are copied back without a try, so one failed copy throws out of the
                // method after earlier files have already been restored.
                Shove._IO.File.CopyFile(srcFile, file, true);
            }

            return true;
        }

        /// <summary>
        /// 获取编辑器备份数据表格
        /// </summary>
        /// <returns></returns>
        public static DataTable GetSitePageBackupDataTable()
        {
            string siteBack = Path.Combine(AppConfig.SiteRoot, "Backup");
            if (!Directory.Exists(siteBack))
            {
                // A missing Backup folder gives null rather than an empty table, so callers must
                // check for null.
                return null;
            }

            string[] dirs = null;
            try
            {
                // "*_*_*" picks the main-site backups; a listing error is logged and treated like
                // an empty result.
                dirs = Directory.GetDirectories(siteBack, "*_*_*", SearchOption.TopDirectoryOnly);
            }
            catch (System.Exception ex)
            {
                Log.WriteLog(AppConfig.LogToolBox, "获取当前站点备份文件夹列表错误", ex.ToString());
            }

            if (dirs == null || dirs.Length < 1)
            {
                return null;
            }

            //  转换备份的文件夹名称为表格数据
            DataTable dtable = new DataTable();
            // All three columns are strings; date holds Utility.FormatDateTime applied to the
            // timestamp part of the name.
            dtable.Columns.Add("date", typeof(System.String));
            dtable.Columns.Add("name", typeof(System.String));
            dtable.Columns.Add("number", typeof(System.String));
            string fileName = null;
            foreach (string dir in dirs)
            {
                fileName = Path.GetFileName(dir);
                // Only names that split into exactly three parts are listed, e.g.
                // <timestamp>_Recover_7 gives name "Recover" and number "7"; a name with an extra
                // '_' is left out.
                if (fileName.Split('_').Length == 3)
                {
                    dtable.Rows.Add(Utility.FormatDateTime(fileName.Split('_')[0]), fileName.Split('_')[1], fileName.Split('_')[2]);
                }
            }

            // Rows follow the order in which the folders were listed; nothing is sorted.
            return dtable;
        }


        /// <summary>
        /// 获取手机站点编辑器备份数据表格
        /// </summary>
        /// <returns></returns>
        public static DataTable GetMSitePageBackupDataTable()
        {
            string siteBack = Path.Combine(AppConfig.SiteRoot, "Backup");
            if (!Directory.Exists(siteBack))
            {
                return null;
            }

            string[] dirs = null;
            try
            {
                // "*-*-*" picks the mobile backups, whose parts are joined by '-' instead of '_'.
                dirs = Directory.GetDirectories(siteBack, "*-*-*", SearchOption.TopDirectoryOnly);
            }
            catch (System.Exception ex)
            {
                Log.WriteLog(AppConfig.LogToolBoxMobile, "获取当前站点备份文件夹列表错误", ex.ToString());
            }

            if (dirs == null || dirs.Length < 1)
            {
                return null;
            }

            //  转换备份的文件夹名称为表格数据
            DataTable dtable = new DataTable();
            dtable.Columns.Add("date", typeof(System.String));
            dtable.Columns.Add("name", typeof(System.String));
            dtable.Columns.Add("number", typeof(System.String));
            string fileName = null;
            foreach (string dir in dirs)
            {
                fileName = Path.GetFileName(dir);
                // As for the main site, a folder is listed only when its name splits into exactly
                // three parts, here on '-'.
                if (fileName.Split('-').Length == 3)
                {
                    dtable.Rows.Add(Utility.FormatDateTime(fileName.Split('-')[0]), fileName.Split('-')[1], fileName.Split('-')[2]);
                }
            }

            return dtable;
        }

        /// <summary>
        /// 挖煤下载资源模块
        /// </summary>
        /// <param name="zipUrl"></param>
        /// <param name="path">完整路径</param>
        /// <returns></returns>
        public static bool HttpDownLoad(string zipUrl, ref string path)
        {
            // path is cleared first, so every false return leaves the caller with an empty string.
            path = string.Empty;
            //  先下载文件并解压
            string dfloderName = PathCombine(AppConfig.SiteRoot, "Download/Resources");
            // Download\Resources under the site root is created on demand before anything is
            // fetched.
            if (!Directory.Exists(dfloderName))
            {
                Directory.CreateDirectory(dfloderName);
            }

            // Only URLs ending in .zip, .jpg, .png or .gif, in any casing, are accepted; anything
            // after the file name, such as a query string, makes this check fail.
            if (!zipUrl.ToLower().EndsWith(".zip") && !zipUrl.ToLower().EndsWith(".jpg") && !zipUrl.ToLower().EndsWith(".png") && !zipUrl.ToLower().EndsWith(".gif"))
            {
                Log.WriteLog(AppConfig.LogToolBox, "挖煤失败，下载文件不合法", "下载路径：" + zipUrl);
                return false;
            }

            // The local name is the last segment of the URL as returned by Path.GetFileName.
            string zipFile = PathCombine(dfloderName, Path.GetFileName(zipUrl));
            HttpWebRequest webReq = null;
            HttpWebResponse webRes = null;
            Stream destStream = null;
            FileStream fs = null;

            byte[] buffer;
            int readSize;
            try
            {
                if (File.Exists(zipFile))
                {
                    // An earlier download with the same name is deleted first so that File.Create
                    // writes a fresh file.
                    File.Delete(zipFile);
                }
                webReq = (HttpWebRequest)WebRequest.Create(zipUrl);
                using (webRes = webReq.GetResponse() as HttpWebResponse)
                {
                    using (destStream = webRes.GetResponseStream())
                    {
                        using (fs = File.Create(zipFile))
                        {
                            // The stream is copied in 32768-byte chunks; a read of 0 marks the
                            // end, and that last pass writes 0 bytes.
                            buffer = new byte[32768];
                            do
                            {
                                readSize = destStream.Read(buffer, 0, buffer.Length);
                                fs.Write(buffer, 0, readSize);
                            }
                            while (readSize > 0);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Network or file errors are logged and return false with path still empty.
                Log.WriteLog(AppConfig.LogToolBox, "挖煤失败", ex.ToString());
                return false;
            }

            #region  解压工作

            //  解压挖下的煤，并删除压缩包
            string error = string.Empty;
            // Only .zip downloads are extracted, and they are extracted into the site root.
            if (zipFile.ToLower().EndsWith(".zip"))
            {
                // If the first extractor reports failure, the other two are tried in turn, each in
                // its own try, and their failures are only logged; the method still returns true.
                if (!EIMS3_BPublicFunction.UnZip(zipFile, AppConfig.SiteRoot, ref error))
                {
                    Log.WriteLog("Test", "", string.Format("zipFile:{0} \r\n destFile:{1}\r\n error:{2}", zipFile, AppConfig.SiteRoot, error));
                    try
                    {
                        Shove._IO.File.CompressDirectory.Decompress(zipFile, AppConfig.SiteRoot, false);
                    }
                    catch (Exception ex)
                    {
                        Log.WriteLog(AppConfig.LogToolBox, "挖煤文件解压失败，Shove主键解压失败", ex.ToString());
                    }

                    try
                    {
                        // UnRAR receives SiteRoot as the target folder and the archive path both
                        // as its working directory and as the archive name.
                        UnRAR(AppConfig.SiteRoot, zipFile, zipFile);
                    }
                    catch (Exception ex)
                    {
                        Log.WriteLog(AppConfig.LogToolBox, "挖煤文件解压失败，WinRAR主键解压失败！", ex.ToString());
                    }
                }


                if (File.Exists(zipFile))
                {
                    // The archive is deleted whatever the extraction result, and path is then set
                    // to the site root.
                    File.Delete(zipFile);
                }
                path = AppConfig.SiteRoot;
            }
            else
            {
                Log.WriteLog(AppConfig.LogToolBox, "挖煤文件格式不为zip", "返回路径：" + zipFile);
                // Images are not extracted; path points at the downloaded file itself.
                path = zipFile;
                return true;
            }

            #endregion

            return true;
        }

        /// <summary>
        /// 调用WinRAR解压文件
        /// </summary>
        /// <param name="path"></param>
        /// <param name="rarPath"></param>
        /// <param name="rarName"></param>
        /// <returns></returns>
        public static bool UnRAR(string path, string rarPath, string rarName)
        {
            bool result = false;

            Process myProcess = null;
            try
            {
                // The program is found through the command registered under this HKEY_CLASSES_ROOT
                // key; if the key is missing, OpenSubKey returns null and the next line throws.
                RegistryKey regkey = Registry.ClassesRoot.OpenSubKey("WinRAR.ZIP\\shell\\open\\command");
                object regvalue = regkey.GetValue("");
                string regname = regvalue.ToString();
                regkey.Close();

                //  获取winRar主文件
                regname = regname.Substring(1, regname.Length - 7);

                // Before the target folder is created, the registered command string has had its
                // first character and last six characters removed to give the program path.
                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }
                //##########################解压rar文件
                string strArgument = string.Format("x \"{0}\" \"{1}\" -y", (rarName ?? string.Empty).Replace("\"", ""), (path ?? string.Empty).Replace("\"", ""));
                // Arguments are x, the quoted archive name, the quoted target folder and -y; quote
                // characters are stripped from both values, and a null one becomes an empty quoted
                // argument.
                ProcessStartInfo myProcessStartInfo = new ProcessStartInfo();
                myProcessStartInfo.FileName = regname;            // 设置你的WinRar档案的位置
                myProcessStartInfo.Arguments = strArgument;        // 设置你的执行档的参数
                myProcessStartInfo.WindowStyle = ProcessWindowStyle.Hidden;// 没有黑窗

                // The working directory is rarPath; HttpDownLoad passes the archive's file path
                // here.
                myProcessStartInfo.WorkingDirectory = rarPath;     //设置你的压缩档目录

                myProcess = new Process();
                myProcess.StartInfo = myProcessStartInfo;
                // After Start, WaitForExit blocks the calling thread until the program ends, with
                // no timeout.
                myProcess.Start();
                //等待进程结束
                myProcess.WaitForExit();

                //判断线程执行完成
                if (myProcess.HasExited)
                {
                    // HasExited is always true once WaitForExit returns, so result is true
                    // whenever the program could be started; its exit code is not examined.
                    result = true;
                }

                myProcess.Close();

            }
            catch (System.Exception ex)
            {
                // Every exception is rethrown to the caller, and HttpDownLoad catches and logs it.
                throw ex;
            }
            finally
            {
                // The process object is released on every path, including after an exception.
                if (myProcess != null)
                {
                    myProcess.Dispose();
                    myProcess.Close();
                }
                // 垃圾回收
                GC.Collect();
                // Two forced garbage collections run on every call, whether or not extraction
                // succeeded.
                GC.Collect(1);
            }
            return result;
        }
    }
}
