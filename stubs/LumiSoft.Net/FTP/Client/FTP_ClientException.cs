// Stand-in for LumiSoft.Net.FTP.Client.FTP_ClientException (outside library, not served): an FTP
// server's error reply (4xx/5xx) as thrown by FTP_Client.
using System;

namespace LumiSoft.Net.FTP.Client
{
    public class FTP_ClientException : Exception
    {
        public FTP_ClientException(string responseLine) : base(responseLine)
        {
            ResponseLine = responseLine;
            int code;
            StatusCode = responseLine != null && responseLine.Length >= 3 && int.TryParse(responseLine.Substring(0, 3), out code) ? code : 0;
        }

        public int StatusCode { get; private set; }

        public string ResponseLine { get; private set; }
    }
}
