/*
 * Holds one server's name, address and port; mcCache fills these from controller replies or
 * T_ServerInfo rows and writes them back to that table.
 */
namespace SolteVex.MessageClient
{
    public class mcServerInfo
    {
        private string _sName;
        private string _sIP;
        private int _sPort;

        /// <summary>
        /// 服务器名称
        /// </summary>
        public string sName
        {
            get { return _sName; }
            set { _sName = value; }
        }

        /// <summary>
        /// 服务器地址
        /// </summary>
        public string sIP
        {
            get { return _sIP; }
            set { _sIP = value; }
        }

        /// <summary>
        /// 服务器端口
        /// </summary>
        public int sPort
        {
            get { return _sPort; }
            set { _sPort = value; }
        }
    }
}
