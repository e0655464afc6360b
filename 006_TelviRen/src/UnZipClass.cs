using System;
using ICSharpCode.SharpZipLib.Zip;
using System.IO;

namespace TelviRen
{
    public class UnZipClass
    {
        #region 解压缩文件夹
        /// <summary>
        /// 解压缩文件夹
        /// </summary>
        public static void UnZip(String FileToUpZip, String ZipedFolder,string Password)
        {
            // A missing archive returns silently with nothing extracted.
            if (!File.Exists(FileToUpZip))
            {
                return;
            }

            if (!Directory.Exists(ZipedFolder))
            {
                Directory.CreateDirectory(ZipedFolder);
            }
            //创建压缩对象
            ZipInputStream ZipIn = null;
            //创建一个压缩文件实体对象
            ZipEntry Zipen = null;
            //用于缓存创建的文件路径
            string fileName;
            FileStream streamWriter = null;
            string baseFolder = Path.GetFullPath(ZipedFolder);
            // The trailing separator stops the prefix check from accepting a sibling folder, such
            // as "out2" when the base is "out".
            if (!baseFolder.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                baseFolder += Path.DirectorySeparatorChar;
            }

            try
            {
                ZipIn = new ZipInputStream(File.OpenRead(FileToUpZip));
                // The password must be set before the first GetNextEntry so that encrypted entries
                // can be read.
                ZipIn.Password = Password;
                //读取压缩文件当中的每一个文件
                while ((Zipen = ZipIn.GetNextEntry()) != null)
                {
                    //判读文件是否为空，如果非空继续执行
                    if (!Zipen.Name.Equals(String.Empty))
                    {
                        //将解压出来的文件放到指定的文件夹下面
                        fileName = Path.Combine(ZipedFolder, Zipen.Name);
                        // Entries that resolve outside the target folder, such as "../x" or rooted
                        // names, are skipped.
                        if (!IsInsideFolder(baseFolder, fileName))
                        {
                            continue;
                        }

                        // Entry names ending in a slash are folders.
                        if (fileName.EndsWith("/") || fileName.EndsWith("\\"))//创建文件夹
                        {
                            Directory.CreateDirectory(fileName);
                        }
                        else//创建文件
                        {
                            //这里创建一个文件流，用于写入文件（解压文件）
                            streamWriter = File.Create(fileName);
                            //设定读取文件的大小,如果读取的文件很大请适当降低缓存
                            //的大小
                            int size = 2048;
                            byte[] data = new byte[2048];
                            //判断文件流中是否读取完，如果读取完则中止文件的写入操作
                            //读取文件流
                            while (true)
                            {
                                // Read returns 0 at the end of the current entry, not the end of
                                // the archive.
                                size = ZipIn.Read(data, 0, data.Length);
                                if (size > 0)
                                //<=0的时候表示读取完压缩文件中的一个文件。
                                {
                                    //读取单个文件流的时候，该方法返回读取到的字节大小，
                                    //如果该子节大小大于0，则继续往文件当中写入文件
                                    streamWriter.Write(data, 0, size);
                                }
                                else
                                {
                                    break;
                                }
                            }
                            // Each file is closed before the next entry, and the finally block
                            // closes a file that is only partly written.
                            streamWriter.Close();
                            streamWriter = null;
                        }
                    }
                }
            }
            finally
            {
                if (streamWriter != null)
                {
                    streamWriter.Close();
                    streamWriter = null;
                }
                if (Zipen != null)
                {
                    Zipen = null;
                }
                if (ZipIn != null)
                {
                    ZipIn.Close();
                    ZipIn = null;
                }
                GC.Collect();
                GC.Collect(1);
            }
        }

        /// <summary>
        /// Compares case-insensitively, so the base folder must already end with a separator.
        /// </summary>
        private static bool IsInsideFolder(string baseFolder, string path)
        {
            string fullPath = Path.GetFullPath(path);
            return fullPath.StartsWith(baseFolder, StringComparison.OrdinalIgnoreCase);
        }
        #endregion

}
}
