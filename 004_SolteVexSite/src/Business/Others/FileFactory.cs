/*
 * Extracts a zip archive into a folder and packs a list of files into a new zip archive, both
 * through SharpZipLib streams copied in 1 KB chunks. UnZip reports every failure through its out
 * message and returns false rather than throwing. ZipFiles logs through
 * SitePublicFunction.RecordError and returns false only when copying a file's bytes fails, so
 * other exceptions reach its caller. Entries are named by file name only, so ZipFiles flattens
 * folders, while UnZip recreates the archive's relative paths inside the target folder.
 */
using System;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;

namespace SolteVex.Site.Business.Others
{
    public class FileFactory
    {
        #region 解压缩文件
        /// <summary>
        /// 解压文件
        /// </summary>
        /// <param name="zipFile">compress file</param>
        /// <param name="destFolder">target directory</param>
        /// <param name="erMsg">error message</param>
        public static bool UnZip(string zipFile, string destFolder, out string erMsg)
        {
            // erMsg starts empty, so a true result always comes with an empty message.
            erMsg = string.Empty;

            if (!File.Exists(zipFile))
            {
                erMsg = "压缩文件不存在";
                return false;
            }

            // A missing destination folder is created first, and a failure to create it is
            // reported through erMsg.
            if (!Directory.Exists(destFolder))
            {
                try
                {
                    Directory.CreateDirectory(destFolder);
                }
                catch (Exception ex)
                {
                    erMsg = ex.Message;
                    return false;
                }
            }

            FileInfo fileInfo = new FileInfo(zipFile);

            string rootPath;
            try
            {
                rootPath = Path.GetFullPath(destFolder);
            }
            catch (Exception ex)
            {
                erMsg = ex.Message;
                return false;
            }
            // The root gets a trailing separator so that the prefix test below rejects a sibling
            // folder sharing the same name start, e.g. a root ending in "out" would otherwise
            // accept a path under "outside".
            string rootPrefix = rootPath.EndsWith(Path.DirectorySeparatorChar.ToString()) ? rootPath : rootPath + Path.DirectorySeparatorChar;

            try
            {
                using (ZipInputStream zipInputStream = new ZipInputStream(fileInfo.OpenRead()))
                {
                    ZipEntry zipEntry;

                    while ((zipEntry = zipInputStream.GetNextEntry()) != null)
                    {
                        // Each entry name is combined with the destination and resolved to a full
                        // path, which folds any ".." segments before the containment check.
                        string directorName = Path.GetFullPath(Path.Combine(destFolder, zipEntry.Name));

                        // Entries that resolve outside the destination are skipped silently; the
                        // test ignores case, and an entry resolving exactly to the root folder is
                        // let through.
                        if (!directorName.StartsWith(rootPrefix, StringComparison.OrdinalIgnoreCase)
                            && !string.Equals(directorName, rootPath.TrimEnd(Path.DirectorySeparatorChar), StringComparison.OrdinalIgnoreCase))
                        {
                            continue;
                        }

                        if (zipEntry.IsDirectory)
                        {
                            //目录
                            Directory.CreateDirectory(directorName);
                        }
                        else
                        {
                            string directoryPath = Path.GetDirectoryName(directorName);
                            if (!Directory.Exists(directoryPath))
                            {
                                Directory.CreateDirectory(directoryPath);
                            }

                            // An existing file at the target path is deleted first, so extraction
                            // overwrites earlier content.
                            if (File.Exists(directorName))
                            {
                                File.Delete(directorName);
                            }

                            using (Stream unzipFileStream = new FileStream(directorName, FileMode.Create, FileAccess.Write, FileShare.Write))
                            {
                                int size = 1024;
                                byte[] buffer = new byte[size];

                                // size starts at the buffer length only so the loop is entered;
                                // when Read returns 0 at the end of the entry, a zero-length Write
                                // happens and the loop ends.
                                while (size > 0)
                                {
                                    try
                                    {
                                        size = zipInputStream.Read(buffer, 0, buffer.Length);
                                        unzipFileStream.Write(buffer, 0, size);
                                    }
                                    catch(Exception ex)
                                    {
                                        Console.WriteLine(ex.Message);
                                        throw;
                                    }
                                }

                                unzipFileStream.Flush();
                            }
                        }
                    }

                    // Errors while cleaning up after the last entry are swallowed, so they cannot
                    // turn a finished extraction into a failure.
                    try
                    {
                        zipInputStream.Flush();
                        try { zipInputStream.CloseEntry(); }
                        catch { }
                        zipInputStream.Close();
                    }
                    catch { }
                }
            }
            catch (Exception ex)
            {
                // Any other error returns false with the full exception text, and files already
                // extracted stay on disk.
                erMsg = ex.ToString();

                return false;
            }

            return true;
        }

        #endregion 解压缩文件

        #region 创建并压缩文件到指定文件

        /// <summary>
        /// 创建并压缩文件到指定文件夹[主要用于商品打包下载及备份生成]
        /// </summary>
        /// <param name="zipFiles">要压的文件名,全路径名字</param>
        /// <param name="targetFile">压缩文件全路径名字</param> 
        /// <returns>结果信息</returns>
        public static bool ZipFiles(string[] zipFiles, string targetFile)
        {
            // FileMode.Create replaces an existing archive at targetFile.
            using (FileStream stream = File.Open(targetFile, FileMode.Create, FileAccess.Write))
            {
                using (ZipOutputStream oZipStream = new ZipOutputStream(stream))//(or any other type of Stream)
                {
                    for (int i = 0; i < zipFiles.Length; i++)
                    {
                        // Empty names and paths that do not exist are skipped without error, so
                        // the archive may hold fewer entries than requested.
                        if (string.IsNullOrEmpty(zipFiles[i])) continue;

                        FileInfo file = new FileInfo(zipFiles[i]);

                        //检查文件是否存在
                        if (!file.Exists) continue;

                        // The source file is opened outside the try below, so an error while
                        // opening it propagates to the caller instead of returning false.
                        using (FileStream sourceStream = new FileStream(zipFiles[i], FileMode.Open))
                        {
                            try//允许忽略被其他程序正在使用的文件，即使它不能被缩略进压缩报中
                            {
                                //建立一个进入压缩包的实体
                                ZipEntry entry = new ZipEntry(file.Name);

                                oZipStream.PutNextEntry(entry);//将建立的实体加入存有压缩报的内存流

                                int size = 1024;

                                // 修改成1K pageSize, 防止大于2G的包跳出内存错误, 写入速度会小幅降低
                                byte[] buffer = new byte[size];

                                // Same read-until-zero loop as in UnZip: the final Read returns 0,
                                // and the zero-length Write ends the loop.
                                while (size > 0)
                                {
                                    size = sourceStream.Read(buffer, 0, buffer.Length);
                                    oZipStream.Write(buffer, 0, size);
                                }
                            }
                            catch (Exception ex)
                            {
                                // A failure while copying closes the source, logs it, and returns
                                // false at once; the using blocks then dispose the zip stream, and
                                // no further files are added.
                                sourceStream.Close();

                                SitePublicFunction.RecordError(ex);

                                return false;
                            }

                            sourceStream.Close();
                        }

                        oZipStream.Flush();
                    }

                    oZipStream.Flush();
                    try { oZipStream.CloseEntry(); }
                    catch { }
                    oZipStream.Close();
                }
            }

            return true;
        }

        #endregion 创建并压缩文件到指定文件
    }
}
