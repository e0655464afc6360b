/*
 * Extracts a zip archive into a folder and builds a zip archive from a list of files, using
 * SharpZipLib streams and 1 KB copy buffers. UnZip reports problems through a false result and an
 * error text instead of throwing. It creates the target folder when needed and refuses any entry
 * whose resolved path leaves that folder. ZipFiles writes each existing file as an entry named by
 * its file name alone, skips empty or missing paths, and logs read failures through
 * SitePublicFunction.RecordError. The two methods share no state.
 */
using System;
using Shove;

namespace SolteVex.Site.Business.Others
{
    /// <summary>
    /// 文件压缩解压缩
    /// </summary>
    public class FileFactory
    {
        /// <summary>
        /// 解压文件
        /// </summary>
        /// <param name="zipFile">压暑文件</param>
        /// <param name="destFolder">解压到的目标文件夹</param>
        /// <param name="erMsg">错误返回</param>
        /// <returns></returns>
        public static bool UnZip(string zipFile, string destFolder, out string erMsg)
        {
            // erMsg starts empty, so a true result always comes with an empty message.
            erMsg = string.Empty;
            if (!System.IO.File.Exists(zipFile))
            {
                erMsg = "压缩文件不存在";
                return false;
            }
            // Only a missing folder is created here. If creating it fails, the method returns
            // false with the exception message only.
            if (!System.IO.Directory.Exists(destFolder))
            {
                try
                {
                    System.IO.Directory.CreateDirectory(destFolder);
                }
                catch (Exception exc)
                {
                    erMsg = exc.Message;
                    return false;
                }
            }

            //以下为解压
            System.IO.FileInfo fi = new System.IO.FileInfo(zipFile);
            try
            {
                // The root is made absolute and given a trailing separator so that the prefix test
                // below cannot match a sibling folder. For example, the root "C:\out\" is not a
                // prefix of "C:\output\x.txt", while "C:\out" would be.
                string destRoot = System.IO.Path.GetFullPath(destFolder);
                if (!destRoot.EndsWith(System.IO.Path.DirectorySeparatorChar.ToString()))
                {
                    destRoot += System.IO.Path.DirectorySeparatorChar;
                }

                using (ICSharpCode.SharpZipLib.Zip.ZipInputStream zipStream = new ICSharpCode.SharpZipLib.Zip.ZipInputStream(fi.OpenRead()))
                {
                    ICSharpCode.SharpZipLib.Zip.ZipEntry theEntry;
                    while ((theEntry = zipStream.GetNextEntry()) != null)
                    {
                        // Each entry name is combined with the root and normalized, so ".."
                        // segments are resolved before the check. An entry that resolves outside
                        // the root stops extraction with false. Files already written stay on
                        // disk, and the using block still closes the archive stream.
                        string pathToZip = System.IO.Path.GetFullPath(System.IO.Path.Combine(destRoot, theEntry.Name));
                        if (!pathToZip.StartsWith(destRoot, StringComparison.OrdinalIgnoreCase))
                        {
                            erMsg = "压缩文件中的路径无效：" + theEntry.Name;
                            return false;
                        }
                        if (theEntry.IsDirectory)
                        {
                            System.IO.Directory.CreateDirectory(pathToZip);
                        }
                        else
                        {
                            // A file entry may arrive before any directory entry for its folder,
                            // so the parent folder is created here when it is missing.
                            string directoryName = System.IO.Path.GetDirectoryName(pathToZip);
                            if (!System.IO.Directory.Exists(directoryName))
                            {
                                System.IO.Directory.CreateDirectory(directoryName);
                            }

                            // A file that already exists at the target path is deleted and then
                            // written again.
                            if (System.IO.File.Exists(pathToZip))
                            {
                                System.IO.File.Delete(pathToZip);
                            }

                            using (System.IO.FileStream streamWriter = new System.IO.FileStream(pathToZip, System.IO.FileMode.Create, System.IO.FileAccess.Write, System.IO.FileShare.Write))
                            {
                                // size starts at 1024 only so that the loop runs at least once.
                                // The loop ends when Read returns 0, and that final Write of zero
                                // bytes writes nothing.
                                int size = 1024;
                                byte[] data = new byte[size];
                                while (size > 0)
                                {
                                    try
                                    {
                                        size = zipStream.Read(data, 0, data.Length);
                                        streamWriter.Write(data, 0, size);
                                    }
                                    catch (Exception exc)
                                    {
                                        // The error is printed and rethrown, so the outer catch
                                        // turns it into false with the full exception text.
                                        Console.WriteLine(exc.Message);
                                        throw;
                                    }
                                }
                                streamWriter.Flush();
                            }
                        }
                    }
                    // Failures while closing the archive stream are swallowed, so an extraction
                    // that completed still returns true.
                    try
                    {
                        zipStream.Flush();
                        try
                        {
                            zipStream.CloseEntry();
                        }
                        catch
                        { }
                        zipStream.Close();
                    }
                    catch { }
                }
            }
            catch (Exception exc)
            {
                // Unlike the folder-creation failure, erMsg here holds the full exception text
                // including the stack trace, not just the message.
                erMsg = exc.ToString();
                return false;
            }
            return true;
        }

        /// <summary>
        /// 压缩文件集合
        /// </summary>
        /// <param name="zipFiles">要压缩的文件数组</param>
        /// <param name="targetFile">压缩后的文件</param>
        /// <returns></returns>
        public static bool ZipFiles(string[] zipFiles, string targetFile)
        {
            // FileMode.Create overwrites an existing target. Exceptions from opening the target or
            // a source file are not caught and reach the caller.
            using (System.IO.FileStream baseFile = System.IO.File.Open(targetFile, System.IO.FileMode.Create, System.IO.FileAccess.Write))
            {
                using (ICSharpCode.SharpZipLib.Zip.ZipOutputStream zout = new ICSharpCode.SharpZipLib.Zip.ZipOutputStream(baseFile))
                {
                    for (int index = 0; index < zipFiles.Length; index++)
                    {
                        // Null or empty paths are skipped, and so are paths to missing files. The
                        // result can therefore be true with fewer entries than paths, or with no
                        // entries at all.
                        if (string.IsNullOrEmpty(zipFiles[index]))
                        {
                            continue;
                        }
                        System.IO.FileInfo item = new System.IO.FileInfo(zipFiles[index]);
                        if (item.Exists)
                        {
                            using (System.IO.FileStream fs = new System.IO.FileStream(zipFiles[index], System.IO.FileMode.Open))
                            {
                                try
                                {
                                    // The entry carries only the file name without its folder, so
                                    // the archive has no folder structure.
                                    ICSharpCode.SharpZipLib.Zip.ZipEntry entry = new ICSharpCode.SharpZipLib.Zip.ZipEntry(item.Name);
                                    zout.PutNextEntry(entry);

                                    // This is the same copy pattern as in UnZip: count starts at
                                    // 1024 to enter the loop, and the loop stops after Read
                                    // returns 0.
                                    int count = 1024;
                                    byte[] data = new byte[count];

                                    while (count > 0)
                                    {
                                        count = fs.Read(data, 0, data.Length);
                                        zout.Write(data, 0, count);

                                    }
                                }
                                catch (Exception exc)
                                {
                                    // A failure while adding an entry logs the exception and
                                    // returns false. The using blocks still dispose the archive
                                    // stream and the target file, which is left partly written.
                                    fs.Close();
                                    SitePublicFunction.RecordError(exc);
                                    return false;
                                }
                                fs.Close();
                            }

                            zout.Flush();
                        }
                    }
                    zout.Flush();
                    try
                    {
                        // Errors from CloseEntry are ignored. Close then finishes the archive.
                        zout.CloseEntry();
                    }
                    catch { }
                    zout.Close();
                }
            }
            return true;
        }
    }
}
