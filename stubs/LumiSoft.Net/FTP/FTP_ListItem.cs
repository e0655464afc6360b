// Stand-in for LumiSoft.Net.FTP.FTP_ListItem (outside library, not served): one entry of a
// directory listing read by FTP_Client.GetList.
using System;

namespace LumiSoft.Net.FTP
{
    public class FTP_ListItem
    {
        public FTP_ListItem(string name, long size, bool isDir)
        {
            Name = name;
            Size = size;
            IsDir = isDir;
        }

        public string Name { get; private set; }

        public long Size { get; private set; }

        public bool IsDir { get; private set; }

        public bool IsFile
        {
            get { return !IsDir; }
        }
    }
}
