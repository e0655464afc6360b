// Stand-in for the outside library Shove: Shove._Net.Ftp.FtpFileInfo, one entry of a remote
// directory listing read by FtpClient.GetFiles / GetDirectorys.
namespace Shove._Net.Ftp
{
    public class FtpFileInfo
    {
        public FtpFileInfo(string name, string fullName, long size)
        {
            Name = name;
            FullName = fullName;
            Size = size;
        }

        /// <summary>The entry's own name.</summary>
        public string Name { get; private set; }

        /// <summary>The listed path joined with the name ("dir/name").</summary>
        public string FullName { get; private set; }

        public long Size { get; private set; }
    }
}
