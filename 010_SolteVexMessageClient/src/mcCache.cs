/*
 * Holds the client's startup state: an ECC key pair produced by a native library, plus the
 * addresses of the controller and of the message servers. CreateEccCache fills the key fields.
 * LoadControler or LoadControler_ex fills ctlInfo and ctl_ok, and they must run before
 * LoadServerInfo, LoadServerInfo_ex or GetServerInfoFromControler, which read them. Server
 * addresses come from the controller over TCP, with a SOAP proxy call as the fallback. Each
 * successful controller reply is written to the SQLite table T_ServerInfo, where Type 1 rows are
 * servers and Type 2 rows the controller. When the controller cannot be reached, the stored Type 1
 * rows are used instead.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Shove._IO;
using Shove;
using static Shove._Convert;
using Shove._Security;
using System.Data;
using System.Data.SQLite;
using System.Windows.Forms;

namespace SolteVex.MessageClient
{
    internal class mcCache
    {
        #region field
        public string clientVersion = "v4.2.15";
        /// <summary>
        /// Key size handed to the native key generator in CreateEccCache.
        /// </summary>
        private ushort eccEncrySize = 128;
        /// <summary>
        /// Entries are only ever appended here, by the two load methods and by
        /// GetServerInfoFromControler; UpdateServerCache writes the whole list to the table.
        /// </summary>
        private List<mcServerInfo> _svrList = new List<mcServerInfo>();
        private byte[] _eccPubKey;
        private ushort _eccPubKeyLen;
        private byte[] _eccPriKey;
        private ushort _eccPriKeyLen;
        /// <summary>
        /// Same object that ctlInfo returns; LoadControler and LoadControler_ex set its sIP and
        /// sPort in place rather than replacing it.
        /// </summary>
        public mcServerInfo _ctlInfo = new mcServerInfo();
        private string _errReason;
        /// <summary>
        /// True once a controller address is known; LoadServerInfo_ex will not contact the
        /// controller while it is false.
        /// </summary>
        private bool ctl_ok = false;
        #endregion field

        #region access
        /// <summary>
        /// 当前版本的消加密密钥的公钥
        /// </summary>
        public byte[] eccPubKey
        {
            get { return _eccPubKey; }
            set { _eccPubKey = value; }
        }

        /// <summary>
        /// 公钥的长度
        /// </summary>
        public ushort eccPubKeyLen
        {
            get { return _eccPubKeyLen; }
            set { _eccPubKeyLen = value; }
        }

        /// <summary>
        /// 当前版本的消加密密钥的私钥
        /// </summary>
        public byte[] eccPriKey
        {
            get { return _eccPriKey; }
            set { _eccPriKey = value; }
        }

        /// <summary>
        /// 私钥的长度
        /// </summary>
        public ushort eccPriKeyLen
        {
            get { return _eccPriKeyLen; }
            set { _eccPriKeyLen = value; }
        }

        public string errReason
        {
            get { return _errReason; }
        }

        /// <summary>
        /// 服务器缓存列表
        /// </summary>
        public List<mcServerInfo> svrList
        {
            get
            {
                // Returns a new list on each read, so callers cannot add or remove cache entries.
                // The mcServerInfo objects inside are shared, though, so changes to their
                // properties are visible here.
                mcServerInfo[] temp = new mcServerInfo[_svrList.Count];
                _svrList.CopyTo(temp);
                return new List<mcServerInfo>(temp);
            }
        }

        /// <summary>
        /// 控制器缓存
        /// </summary>
        public mcServerInfo ctlInfo
        {
            get { return _ctlInfo; }
        }

        #endregion access

        /// <summary>
        /// Doubles single quotes so a value can sit inside a '...' SQL literal; for example it's
        /// becomes it''s. Null becomes an empty string.
        /// </summary>
        private static string SqlEscape(object value)
        {
            return value == null ? "" : value.ToString().Replace("'", "''");
        }

        /// <summary>
        /// Inserts the "system_" + key row when it is missing, then always runs the update. A new
        /// row is therefore written twice with the same value. The method returns true whatever the
        /// statements did.
        /// </summary>
        private bool SetValue(string key, object value)
        {
            string sql = string.Format("select * from T_Options where key='system_{0}'", SqlEscape(key));
            if (SQLiteHelper.GetDataTable(sql).Rows.Count <= 0)
            {
                //insert
                sql = string.Format("INSERT INTO T_Options ([key] ,value) SELECT 'system_{0}','{1}'", SqlEscape(key), SqlEscape(value));
                SQLiteHelper.ExecuteNonQuery(sql);
            }
            sql = string.Format("UPDATE T_Options SET VALUE='{1}' where key ='system_{0}';", SqlEscape(key), SqlEscape(value));
            SQLiteHelper.ExecuteScalar(sql);
            // string.Format places "verify_sum" in {0} and 0 in {1}, so every SetValue call writes
            // 0 into the system_verify_sum row.
            sql = string.Format("UPDATE T_Options SET VALUE='{1}' where key ='system_{0}'", "verify_sum", 0);
            SQLiteHelper.ExecuteScalar(sql);
            return true;
        }

        /// <summary>
        /// Checks that the native DLL is present, then generates a key pair straight into the four
        /// key fields through out parameters. If the DLL is missing, the fields keep their previous
        /// values.
        /// </summary>
        public bool CreateEccCache()
        {
            mcMessageSecurityEcc eccSecurity = new mcMessageSecurityEcc();

            if (!eccSecurity.mcEccInitial())
            {
                new Log("Error").Write("ECC加密初始化失败！" + eccSecurity.mcEccGetErrorReason());
                _errReason = "启动失败，请重新安装客户端或查看日志";
                return false;
            }

            // On failure the out parameters still overwrite the fields, leaving null keys and zero
            // lengths.
            if (!eccSecurity.mcGenerateKey(eccEncrySize, out _eccPubKey, out _eccPubKeyLen, out _eccPriKey, out _eccPriKeyLen))
            {
                new Log("Error").Write("获取ECC加密的公钥失败！");
                return false;
            }
            return true;
        }

        /// <summary>
        /// A true result only means the query ran; ctl_ok tells whether a Type 2 row was actually
        /// found.
        /// </summary>
        public bool LoadControler_ex()
        {
            DataTable table = null;
            //从数据库提取
            string sql = "";
            try
            {
                sql = "select [Name], Ip, Port, [Type] from T_ServerInfo where [Type] = 2";
                table = SQLiteHelper.GetDataTable(sql);
            }
            catch(Exception err)
            {
                new Log("Error").Write(err.Message);
                return false;
            }
            if (table.Rows.Count == 0)
            {
                ctl_ok = false;
            }
            else
            {
                ctl_ok = true;
                ctlInfo.sIP = table.Rows[0]["Ip"].ToString();
                // int.Parse throws on a non-numeric Port value, and this line is outside the try
                // above.
                ctlInfo.sPort = int.Parse(table.Rows[0]["Port"].ToString());
            }

            return true;
        }

        /// <summary>
        /// Takes the controller address from MessageClientFunction's settings instead of the
        /// database, and sets ctl_ok to true unconditionally.
        /// </summary>
        public bool LoadControler()
        {
            ctlInfo.sIP = MessageClientFunction.m_ControllerAddress;
            ctlInfo.sPort = MessageClientFunction.m_ControllerPort;
            ctl_ok = true;
            return true;
        }

        /// <summary>
        /// IP方式
        /// 从本地缓存的服务器列表中读取，
        /// 本地无缓存时从控制器获取服务器列表
        /// </summary>
        public bool LoadServerInfo_ex()
        {
            DataTable table = null;
            //从数据库提取
            string sql = "";
            try
            {
                sql = "select [Name], Ip, Port from T_ServerInfo where [Type] = 1";
                table = SQLiteHelper.GetDataTable(sql);
            }
            catch (Exception err)
            {
                new Log("Error").Write(err.Message);
                _errReason = "本地缓存文件损坏，请与系统开发商联系。";
                return false;
            }
            
            // This path reads the cache first: stored Type 1 rows are used whenever any exist, and
            // the controller is asked only when there are none.
            int count = table.Rows.Count;

            //从本地缓存中读取
            if (count == 0)
            {
                // Without a controller address, GetServerInfoFromControler would have nowhere to
                // connect, so an empty cache ends the load here.
                if (!ctl_ok)    //控制器必须有值
                {
                    new Log("Debug").Write("查找本的缓存的服务器列表，且无控制器信息，无法连接到服务器");
                    _errReason = "本地缓存文件损坏，请与系统开发商联系。";
                    return false;
                }
                //第一次登陆，本地没有缓存时，从控制器读取
                if (!GetServerInfoFromControler())
                    return false;
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    mcServerInfo s = new mcServerInfo();

                    s.sName = table.Rows[i]["Name"].ToString();
                    s.sIP = table.Rows[i]["Ip"].ToString();
                    s.sPort = int.Parse(table.Rows[i]["Port"].ToString());

                    _svrList.Add(s);
                }
            }
            return true;
        }


        /// <summary>
        /// 尝试从服务器刷新最新的服务器列表缓存，
        /// 否则从本地缓存的服务器列表中读取
        /// </summary>
        public bool LoadServerInfo()
        {
            //优先从控制器读取，并更新本地缓存
            if (GetServerInfoFromControler())
            {
                // Reached only when the controller route succeeded, which has already refreshed
                // T_ServerInfo.
                Console.WriteLine("向控制器获取到的服务器列表为：");
                foreach (var v in svrList)
                    Console.WriteLine("Name：" + v.sName + " IP：" + v.sIP + "  Port：" + v.sPort);
                return true;
            }

            new Log("Error").Write("连接控制器失败！");
            // Checks sqlite_master first, so a missing T_ServerInfo table gives a logged false
            // instead of a query exception.
            if(SQLiteHelper.ExecuteScalar("select count(1) as rowCount from sqlite_master where [name]='T_ServerInfo'") < 1)
            {
                new Log("Error").Write("从本地取服务器列表失败！");
                return false;
            }

            //从数据库提取
            DataTable table = null;
            string sql = "";
            try
            {
                sql = "select [Name], Ip, Port from T_ServerInfo where [Type] = 1";
                table = SQLiteHelper.GetDataTable(sql);
            }
            catch (Exception err)
            {
                new Log("Error").Write(err.Message);
                _errReason = "本地缓存文件损坏，请与系统开发商联系。";
                return false;
            }

            int count = table.Rows.Count;
            if (count == 0)
            {
                new Log("Debug").Write("与控制器无法通讯，且本地也无服务器列表信息");
                _errReason = "本地缓存文件损坏，请与系统开发商联系。";
                return false;
            }

            for (int i = 0; i < count; i++)
            {
                mcServerInfo s = new mcServerInfo();

                s.sName = table.Rows[i]["Name"].ToString();
                s.sIP = table.Rows[i]["Ip"].ToString();
                s.sPort = int.Parse(table.Rows[i]["Port"].ToString());

                _svrList.Add(s);
            }
            return true;
        }

        /// <summary>
        /// 尝试从控制器刷新服务器列表信息
        /// </summary>
        public bool GetServerInfoFromControler()
        {
            // Sends a fixed request to the controller over TCP. If connecting, sending or
            // receiving fails, the same request goes through the SOAP proxy instead. Either way
            // the reply XML must carry errlev 0 and three server entries, which are appended to
            // _svrList and then written to the local cache.
            mcTcpConnect conn = new mcTcpConnect();

            //向控制器通信，请求服务器列表
            string sendMsg = "<message><ver>15</ver><id>0</id><instruction>101</instruction><sign>0</sign><data></data></message>";
            string recvMsg = "";
            // Set to false by any TCP failure, which selects the proxy route. The _errReason text
            // from the TCP step stays set even if the proxy then succeeds.
            bool ok = true;
            
            new Log("Info").Write("将要连接控制器，" + ctlInfo.sIP + "," + ctlInfo.sPort.ToString());
            if (conn.OpenConnect(ctlInfo.sIP, ctlInfo.sPort, MessageClientFunction.timeoutValue))
            {
                if (!conn.SendDataFromString(sendMsg))
                {
                    new Log("Error").Write(conn.GetErrorReason());
                    _errReason = "网络连接失败，获取服务器列表失败";
                    ok = false;
                }
                recvMsg = conn.RecvDataToString();
                // An empty reply counts as a failure in the same way as a failed connect.
                if (string.IsNullOrEmpty(recvMsg))
                {
                    new Log("Error").Write(conn.GetErrorReason());
                    _errReason = "获取服务器列表时，网络连接异常，请检查网络或与开发商联系";
                    ok = false;
                }
            }
            else
            {
                new Log("Error").Write(conn.GetErrorReason());
                _errReason = "网络连接失败，获取服务器列表失败";
                ok = false;
            }
            if (!ok)
            {
                //走isv服务通道
                byte[] c_msg = new byte[sendMsg.Length + 4];

                // The proxy frame is a 4-byte length in the machine's byte order followed by the
                // UTF-8 text. The request is 99 ASCII characters, so c_msg is 103 bytes and the
                // header holds 99. The character count equals the byte count only because the text
                // is ASCII.
                byte[] head = BitConverter.GetBytes(sendMsg.Length);

                Array.Copy(head, 0, c_msg, 0, 4);
                Array.Copy(Encoding.UTF8.GetBytes(sendMsg), 0, c_msg, 4, sendMsg.Length);

                string requestBase64 = Convert.ToBase64String(c_msg);

                cloud_public_webservice.PublicWebService webSvr = new cloud_public_webservice.PublicWebService();
                // The URL from MessageClientFunction replaces the one the proxy constructor read
                // from settings.
                webSvr.Url = MessageClientFunction.m_WebServerAddress;

                try
                {
                    string replyBase64 = webSvr.EIMS_MessageClient_Proxy(requestBase64);
                    if (replyBase64 == null || replyBase64 == "")
                    {
                        _errReason = "网络情况异常，请重试！";
                        return false;
                    }

                    // The reply is Base64 of UTF-8 XML, decoded as is; no length header is removed
                    // from it.
                    recvMsg = Encoding.UTF8.GetString(Convert.FromBase64String(replyBase64));
                }
                catch (Exception err)
                {
                    new Log("Error").Write("连接ISV通道失败。" + err.ToString());
                    return false;
                }
            }

            mcXmlReader xmlRecv = new mcXmlReader();

            xmlRecv.Loadxml(recvMsg);

            // GetNodeValue returns "" when errlev is absent, so a reply without that element also
            // fails this check.
            string errlev = xmlRecv.GetNodeValue("message/errlev", 0);
            if (errlev != "0")
            {
                new Log("Error").Write("向服务器获取服务器列表失败" + xmlRecv.GetNodeValue("message/data/error_desc", 0));
                _errReason = "获取服务器列表时，网络连接异常，请检查网络或与开发商联系";
                return false;
            }

            // The reply must carry server1, server2 and server3, each with a numeric port. A
            // missing port comes back as "", which int.Parse rejects with an exception.
            for (int i = 1; i <= 3; i++)
            {
                mcServerInfo server = new mcServerInfo();
                string ip, port, name;
                ip = xmlRecv.GetNodeValue("message/data/servers/server" + i + "/ip", 0);
                port = xmlRecv.GetNodeValue("message/data/servers/server" + i + "/port", 0);
                name = xmlRecv.GetNodeValue("message/data/servers/server" + i + "/name", 0);

                server.sName = name;
                server.sPort = int.Parse(port);
                server.sIP = ip;

                _svrList.Add(server);
            }
            conn.CloseConnect();

            // The result of UpdateServerCache is ignored, so a cache write problem does not fail
            // the load.
            UpdateServerCache();
            return true;
        }

        public void ClearServersInformation()
        {
            // Removes only server rows (Type 1); the Type 2 controller row read by
            // LoadControler_ex is kept.
            string sql = string.Format("delete from T_ServerInfo where Type = 1");
            SQLiteHelper.ExecuteScalar(sql);
        }

        /// <summary>
        /// 把旧的服务器缓存丢弃，使用新的缓存
        /// </summary>
        private bool UpdateServerCache()
        {
            // Creates T_ServerInfo when sqlite_master has no entry for it, with the columns the
            // read queries above select.
            string sql = "select count(1) as rowCount from sqlite_master where [name]='T_ServerInfo'";
            if (SQLiteHelper.ExecuteScalar(sql) < 1)
            {
                //如果表不存在，则需要创建表
                if (!SQLiteHelper.ExecuteNonQuery("CREATE TABLE T_ServerInfo (Id INTEGER NOT NULL PRIMARY KEY AUTOINCREMENT,Name TEXT NOT NULL,Ip TEXT NOT NULL,Port INTEGER NOT NULL,Type integer NOT NULL)"))
                {
                    new Log("Error").Write("无法创建T_ServerInfo表，不能缓存服务器信息列表至本地。");
                    return false;
                }
            }
            //删除原先的
            sql = string.Format("delete from T_ServerInfo where Type = 1");
            // Replaces rather than merges: all Type 1 rows are deleted before the current _svrList
            // is inserted, so the table ends up mirroring that list.
            SQLiteHelper.ExecuteScalar(sql);

            //添加新的
            foreach (var v in _svrList)
            {
                // Name and Ip are quoted and escaped; Port and Type are numbers written unquoted.
                sql = string.Format("insert into T_ServerInfo([Name],Ip,Port,Type) values('{0}','{1}',{2},{3})", SqlEscape(v.sName), SqlEscape(v.sIP), v.sPort, 1);
                if (!SQLiteHelper.ExecuteNonQuery(sql))
                {
                    new Log("Error").Write("服务器信息缓存到本地数据库失败！");
                    _errReason = "本地缓存文件损坏，请与系统开发商联系。";
                }
            }
            // Returns true even if some inserts failed; those failures show only in the log and in
            // _errReason.
            return true;
        }
    }
}
