// Stand-in for Shove._IO.File.CompressDirectory (outside library, not served; Shove._IO.File is a
// namespace of the library): packs a folder into a zip file and unpacks a zip file into a folder,
// with the framework's zip classes.
using System.IO;
using System.IO.Compression;

namespace Shove._IO.File
{
    public class CompressDirectory
    {
        /// <summary>
        /// Zips the folder's content (level 0 = stored, 1-5 = fastest, 6-9 = best) into
        /// zipFileName, replacing it. With includeRootDirectory the entries start with the
        /// folder's own name.
        /// </summary>
        public static void Compress(string directory, string zipFileName, int level, bool includeRootDirectory)
        {
            CompressionLevel compression = level <= 0 ? CompressionLevel.NoCompression : level <= 5 ? CompressionLevel.Fastest : CompressionLevel.Optimal;
            string root = Path.GetFullPath(directory).TrimEnd(Path.DirectorySeparatorChar);
            string prefix = includeRootDirectory ? Path.GetFileName(root) + "/" : "";
            if (System.IO.File.Exists(zipFileName))
            {
                System.IO.File.Delete(zipFileName);
            }
            using (ZipArchive zip = new ZipArchive(new FileStream(zipFileName, FileMode.Create), ZipArchiveMode.Create))
            {
                foreach (string file in Directory.GetFiles(root, "*", SearchOption.AllDirectories))
                {
                    string name = prefix + file.Substring(root.Length + 1).Replace(Path.DirectorySeparatorChar, '/');
                    ZipArchiveEntry entry = zip.CreateEntry(name, compression);
                    using (Stream target = entry.Open())
                    using (FileStream source = System.IO.File.OpenRead(file))
                    {
                        source.CopyTo(target);
                    }
                }
            }
        }

        /// <summary>Unzips into the folder, overwriting files; with deleteZipFile the zip file is removed after.</summary>
        public static void Decompress(string zipFileName, string directory, bool deleteZipFile)
        {
            string root = Path.GetFullPath(directory);
            using (ZipArchive zip = new ZipArchive(System.IO.File.OpenRead(zipFileName), ZipArchiveMode.Read))
            {
                foreach (ZipArchiveEntry entry in zip.Entries)
                {
                    string target = Path.GetFullPath(Path.Combine(root, entry.FullName.Replace('\\', '/').Replace('/', Path.DirectorySeparatorChar)));
                    if (!target.StartsWith(root))
                    {
                        continue;
                    }
                    if (entry.FullName.EndsWith("/") || entry.FullName.EndsWith("\\"))
                    {
                        Directory.CreateDirectory(target);
                        continue;
                    }
                    Directory.CreateDirectory(Path.GetDirectoryName(target));
                    using (Stream source = entry.Open())
                    using (FileStream output = new FileStream(target, FileMode.Create))
                    {
                        source.CopyTo(output);
                    }
                }
            }
            if (deleteZipFile)
            {
                System.IO.File.Delete(zipFileName);
            }
        }
    }
}
