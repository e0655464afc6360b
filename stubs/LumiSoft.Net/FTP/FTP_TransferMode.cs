// Stand-in for LumiSoft.Net.FTP.FTP_TransferMode (outside library, not served): the transfer
// settings its callers combine (connection mode and data type) as one set of flags.
using System;

namespace LumiSoft.Net.FTP
{
    [Flags]
    public enum FTP_TransferMode
    {
        Active = 1,
        Passive = 2,
        Ascii = 4,
        Binary = 8,
        Block = 16
    }
}
