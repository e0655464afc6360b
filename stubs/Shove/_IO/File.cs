// Stand-in for Shove._IO.File (outside library, not served): copies files and folder trees, and
// (CompressDirectory) packs a folder into a zip file and unpacks a zip file into a folder with
// System.IO.Compression. It is internal and shown only to the parts that call it (CyviZa.Toolbox, SolteVex),
// so that files importing both System.IO and Shove._IO keep reading a bare File as System.IO.File.
using System;
using System.IO;
using System.IO.Compression;
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("CyviZa.Toolbox")]
[assembly: InternalsVisibleTo("SolteVex")]

namespace Shove._IO
{
    internal class File
    {
        /// <summary>Copies one file, creating the target's folder; overwrite as given.</summary>
        public static void CopyFile(string source, string dest, bool overwrite)
        {
            string dir = Path.GetDirectoryName(Path.GetFullPath(dest));
            if (!string.IsNullOrEmpty(dir))
            {
                Directory.CreateDirectory(dir);
            }
            System.IO.File.Copy(source, dest, overwrite);
        }

        /// <summary>Copies a folder with all its files and sub-folders, overwriting existing files.</summary>
        public static void CopyDirectory(string source, string dest)
        {
            DirectoryInfo from = new DirectoryInfo(source);
            Directory.CreateDirectory(dest);
            foreach (FileInfo file in from.GetFiles())
            {
                file.CopyTo(Path.Combine(dest, file.Name), true);
            }
            foreach (DirectoryInfo sub in from.GetDirectories())
            {
                CopyDirectory(sub.FullName, Path.Combine(dest, sub.Name));
            }
        }

        public class CompressDirectory
        {
            /// <summary>
            /// Packs the folder (or a single file) into zipFile. level 0 stores, 1-5 is fast, above
            /// is the best compression; includeRoot puts the folder's own name before each entry.
            /// </summary>
            public static void Compress(string source, string zipFile, int level, bool includeRoot)
            {
                CompressionLevel compression = level <= 0 ? CompressionLevel.NoCompression : (level <= 5 ? CompressionLevel.Fastest : CompressionLevel.Optimal);
                if (System.IO.File.Exists(zipFile))
                {
                    System.IO.File.Delete(zipFile);
                }
                using (FileStream stream = new FileStream(zipFile, FileMode.Create))
                using (ZipArchive zip = new ZipArchive(stream, ZipArchiveMode.Create))
                {
                    if (System.IO.File.Exists(source))
                    {
                        AddFile(zip, source, Path.GetFileName(source), compression);
                        return;
                    }
                    string root = Path.GetFullPath(source).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
                    string prefix = includeRoot ? Path.GetFileName(root) + "/" : "";
                    foreach (string dir in Directory.GetDirectories(root, "*", SearchOption.AllDirectories))
                    {
                        zip.CreateEntry(prefix + dir.Substring(root.Length + 1).Replace('\\', '/') + "/");
                    }
                    foreach (string file in Directory.GetFiles(root, "*", SearchOption.AllDirectories))
                    {
                        AddFile(zip, file, prefix + file.Substring(root.Length + 1).Replace('\\', '/'), compression);
                    }
                }
            }

            /// <summary>
            /// Unpacks zipFile into the folder dest, overwriting files there; deleteZipFile removes
            /// the zip file afterwards.
            /// </summary>
            public static void Decompress(string zipFile, string dest, bool deleteZipFile)
            {
                string root = Path.GetFullPath(dest);
                Directory.CreateDirectory(root);
                using (ZipArchive zip = ZipFile.OpenRead(zipFile))
                {
                    foreach (ZipArchiveEntry entry in zip.Entries)
                    {
                        string target = Path.GetFullPath(Path.Combine(root, entry.FullName.Replace('\\', '/').Replace('/', Path.DirectorySeparatorChar)));
                        if (!target.StartsWith(root, StringComparison.Ordinal))
                        {
                            continue;
                        }
                        if (entry.FullName.EndsWith("/") || entry.FullName.EndsWith("\\"))
                        {
                            Directory.CreateDirectory(target);
                            continue;
                        }
                        Directory.CreateDirectory(Path.GetDirectoryName(target));
                        entry.ExtractToFile(target, true);
                    }
                }
                if (deleteZipFile)
                {
                    System.IO.File.Delete(zipFile);
                }
            }

            private static void AddFile(ZipArchive zip, string file, string name, CompressionLevel compression)
            {
                ZipArchiveEntry entry = zip.CreateEntry(name, compression);
                entry.LastWriteTime = System.IO.File.GetLastWriteTime(file);
                using (Stream to = entry.Open())
                using (FileStream from = System.IO.File.OpenRead(file))
                {
                    from.CopyTo(to);
                }
            }
        }
    }
}
