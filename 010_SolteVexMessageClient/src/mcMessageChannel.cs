/*
 * Keeps one shared client channel that turns request messages into encrypted exchanges with a
 * server, either over a direct TCP connection or, when _isGoTcp is false, through the
 * PublicWebService proxy. CreateInstance hands out the single instance. Initialize calls the
 * msgSec setup, generates the key pair and loads the cache, the server list and the label
 * configuration. Connect opens TCP to the first reachable cached server. GetTalkElements then
 * sends the public key and gets back a client ID and an encrypted session key, from which it
 * builds msgSec.ses. Each request is built with ReloadRequest plus AddReqArg/PutRequestParameter,
 * exchanged by Do and read through GetReplyArg. The net, talk and init flags and the client ID are
 * static and shared by all callers.
 */
using System;
using System.Collections.Generic;
using System.Text;


namespace SolteVex.MessageClient
{
    internal class mcMessageChannel
    {
        #region 成员
        /// <summary>
        /// Created once from baseRequestStyle in the constructor and reused; ReloadRequest resets
        /// its XML for each new request.
        /// </summary>
        private mcMessage _msgRequest = null;
        /// <summary>
        /// Replaced by a new mcMessage each time a reply is decrypted; it stays null until the
        /// first reply arrives.
        /// </summary>
        private mcMessage _msgReply = null;
        private mcMessageSecurityEcc msgSec = new mcMessageSecurityEcc();
        private mcXmlReader xmlReader = new mcXmlReader();
        private mcTcpConnect tcpCnt = new mcTcpConnect();
        /// <summary>
        /// Set by Connect on success; cleared by CloseConnect and by send or receive failures in
        /// Do, SendReq, RecvReply and GetTalkElements.
        /// </summary>
        private static bool _isNetOK = false;
        /// <summary>
        /// Passed by ref into tcpCnt.RecvDataToBytes, so the connection layer can change it.
        /// GetTalkElements sets it true only after a session key has been built.
        /// </summary>
        private static bool _isTalkOK = false;
        private static bool _isInitOK = false;
        private byte[] _eccPubKey = null;
        private ushort _eccPubKeyLen = 0;
        private byte[] _eccPriKey = null;
        private ushort _eccPriKeyLen = 0;
        /// <summary>
        /// Filled by GetTalkElements from the first 12 reply bytes read as ASCII. SendReq and
        /// doWorkISV put it in front of every request. While it is still null,
        /// Encoding.UTF8.GetBytes throws, and those methods catch that by closing the connection
        /// and returning false.
        /// </summary>
        private static string clientIDStr;
        private ushort eccEncrySize = 128;
        /// <summary>
        /// The decrypted 24-byte session key as an ASCII string, used to build msgSec.ses.
        /// </summary>
        private string desKeyStr;
        /// <summary>
        /// Connect stamps this with the current time when no cached server could be opened.
        /// </summary>
        public System.DateTime _preTryErrorTime = System.DateTime.Parse("1990-01-01 01:01:01");//记录可能无法连接tcp通道的时间点
        /// <summary>
        /// Doubled by each Connect that opens no server, so 30 becomes 60, then 120; nothing in
        /// this class lowers it again.
        /// </summary>
        public double _tcpTrySpanTime = 30;//记录多长时间重新尝试连接tcp通道
        /// <summary>
        /// Chooses the transport in Do and GetTalkElements: true uses tcpCnt, false uses the
        /// web-service proxy path.
        /// </summary>
        public bool _isGoTcp = true;//是否使用tcp通道的标记
        private string _errorReason = "none";

        /// <summary>
        /// Static, so the server list, client version and controller data loaded by Initialize are
        /// shared by every caller.
        /// </summary>
        public static mcCache localCache = new mcCache();
        #endregion

        #region 消息请求块的基本格式
        /// <summary>
        /// Template that the constructor and each ReloadRequest load into the request; its fields
        /// are then filled through label paths from mcLabelConfig.
        /// </summary>
        private string baseRequestStyle =
            "<msg>" +
                "<ver>0</ver>" +
                "<id>0</id>" +
                "<ic>0</ic>" +
                "<sn>0</sn>" +
                "<dt></dt>" +
            "</msg>";
        #endregion

        #region 属性

        public string errReason
        {
            get
            {
                return _errorReason;
            }
        }

        /// <summary>
        /// 请求消息
        /// </summary>
        public mcMessage msgRequest
        {
            get
            {
                return _msgRequest;
            }
        }

        /// <summary>
        /// 回复消息
        /// </summary>
        public mcMessage msgReply
        {
            get
            {
                return _msgReply;
            }
        }

        /// <summary>
        /// 标识当前TCP连接是否OK
        /// </summary>
        public bool isNetOK
        {
            get
            {
                return _isNetOK;
            }
        }

        /// <summary>
        /// 标识当前TCP连接的对话内容是否OK
        /// </summary>
        public bool isTalkOK
        {
            get
            {
                return _isTalkOK;
            }
        }

        /// <summary>
        /// 标示初始化是否OK
        /// </summary>
        public bool isInitOK
        {
            get
            {
                return _isInitOK;
            }
        }

        /// <summary>
        /// Filled by Initialize through mcGenerateKey. GetTalkElements sizes its send buffer from
        /// eccPubKeyLen but copies the whole eccPubKey array, so the length must be at least the
        /// array's length.
        /// </summary>
        public byte[] eccPubKey
        {
            get
            {
                return _eccPubKey;
            }
            set
            {
                _eccPubKey = value;
            }
        }

        public ushort eccPubKeyLen
        {
            get
            {
                return _eccPubKeyLen;
            }
            set
            {
                _eccPubKeyLen = value;
            }
        }

        public byte[] eccPriKey
        {
            get
            {
                return _eccPriKey;
            }
            set
            {
                _eccPriKey = value;
            }
        }

        public ushort eccPriKeyLen
        {
            get
            {
                return _eccPriKeyLen;
            }
            set
            {
                _eccPriKeyLen = value;
            }
        }
        #endregion
        #region 构造析构

        /// <summary>
        /// Private, so the only way to get an instance is CreateInstance.
        /// </summary>
        private mcMessageChannel()
        {
            //初始化变量
            _msgRequest = new mcMessage(baseRequestStyle);
        }

        private static volatile mcMessageChannel _instance = null;
        private static readonly object lockHelper = new object();
        /// <summary>
        /// The first null check skips the lock once the instance exists. The second check, inside
        /// the lock, stops two threads that both saw null from building two instances. volatile
        /// makes the finished instance visible to other threads.
        /// </summary>
        public static mcMessageChannel CreateInstance()
        {
            if (_instance == null)
            {
                lock (lockHelper)
                {
                    if (_instance == null) _instance = new mcMessageChannel();
                }
            }
            return _instance;
        }
        #endregion
        #region 建立连接部分


        /// <summary>
        /// 当前联接客户端初始化
        /// </summary>
        /// <returns>true or false</returns>
        public bool Initialize()
        {
            // Each step runs only if the previous one succeeded; at the first failure its error
            // text is copied to _errorReason and _isInitOK stays false.
            bool bRet = false;

            bRet = msgSec.mcEccInitial();
            if (!bRet)
            {
                _errorReason = msgSec.mcEccGetErrorReason();
                return false;
            }

            // The generated public key is sent to the server by GetTalkElements on each key
            // exchange.
            bRet = msgSec.mcGenerateKey(eccEncrySize, out _eccPubKey, out _eccPubKeyLen, out _eccPriKey, out _eccPriKeyLen);
            if (!bRet)
            {
                _errorReason = msgSec.mcEccGetErrorReason();
                return false;
            }

            bRet = localCache.LoadControler();
            if (!bRet)
            {
                _errorReason = localCache.errReason;
                return false;
            }

            bRet = localCache.LoadServerInfo();
            if (!bRet)
            {
                _errorReason = localCache.errReason;
                return false;
            }

            mcLabelConfig.LoadConfig();
            _isInitOK = true;
            return true;
        }


        /// <summary>
        /// 尝试联接服务器
        /// </summary>
        /// <returns>true or false</returns>
        public bool Connect()
        {
            // Servers are tried in cache order and the first one that opens is used; tcpCnt keeps
            // that connection for later sends and receives.
            foreach (mcServerInfo svrInfo in localCache.svrList)
            {
                bool bRet = tcpCnt.OpenConnect(svrInfo.sIP, svrInfo.sPort, MessageClientFunction.timeoutValue);
                if (bRet == true)
                {
                    _isNetOK = true;
                    return true;
                }
                Shove._IO.Log log = new Shove._IO.Log("Debug");
                log.Write("服务器的TCP通道连接失败，：" + svrInfo.sIP + "," + svrInfo.sPort.ToString());
            }
            // Reached only when no server opened: the time is recorded and the retry interval
            // doubled, e.g. from 30 to 60 after the first full failure.
            _preTryErrorTime = System.DateTime.Now;
            _tcpTrySpanTime *= 2;
            Shove._IO.Log log2 = new Shove._IO.Log("Debug");
            log2.Write("TCP连接失败，连接间隔时间加倍，间隔时间当前值为：" + _tcpTrySpanTime.ToString());
            return false;
        }

        /// <summary>
        /// 关闭当前连接
        /// </summary>
        public void CloseConnect()
        {
            // Both flags are cleared, so isNetOK and isTalkOK report the channel as down until
            // Connect and GetTalkElements succeed again.
            tcpCnt.CloseConnect();

            _isNetOK = false;
            _isTalkOK = false;
        }

        /// <summary>
        /// 客户端类一般操作的错误原因
        /// </summary>
        /// <returns></returns>
        public string GetErrorReason()
        {
            return _errorReason;
        }

        #endregion

        #region 消息部分
        /// <summary>
        /// Resets the request to the template, so arguments added for the previous request are
        /// discarded. It then fills the id with a fresh GUID, the version from the cache, the
        /// instruction from cmd, and sign; the label paths come from the configuration that
        /// Initialize loads.
        /// </summary>
        public void ReloadRequest(string cmd, string sign = "0", string ver = "1")
        {
            msgRequest.ReLoadxml(baseRequestStyle);
            PutRequestParameter(mcLabelConfig.GetLabelPath(new string[] { "message", "id" }), System.Guid.NewGuid().ToString());
            PutRequestParameter(mcLabelConfig.GetLabelPath(new string[] { "message", "ver" }), localCache.clientVersion);
            PutRequestParameter(mcLabelConfig.GetLabelPath(new string[] { "message", "instruction" }), cmd);
            PutRequestParameter(mcLabelConfig.GetLabelPath(new string[] { "message", "sign" }), sign);
        }

        /// <summary>
        /// 修改请求消息的相关位置的值
        /// </summary>
        /// <param name="path">要修改的位置</param>
        /// <param name="value">修改的值</param>
        /// <returns>false:该位置不存在 true:写值成功</returns>
        public bool PutRequestParameter(string path, string value)
        {
            return msgRequest.SetRequestParameterValue(path, value);
        }

        /// <summary>
        /// 向指定位置添加一个新的参数
        /// </summary>
        /// <param name="parent">父所在路径</param>
        /// <param name="name">新增加的项名</param>
        /// <param name="value">新增加项的值</param>
        /// <returns>false:无效父结点且写值失败</returns>
        public bool AddReqArg(string parent, string name, string value)
        {
            return msgRequest.AddRequestParameter(parent, name, value);
        }

        /// <summary>
        /// 添加一个请求参数
        /// </summary>
        /// <param name="name">项名</param>
        /// <param name="value">项值</param>
        /// <returns>false写值失败</returns>
        public bool AddReqArg(string name, string value)
        {
            // Shortcut that adds the item under the message/data label path of the request.
            return msgRequest.AddRequestParameter(mcLabelConfig.GetLabelPath(new string[] { "message", "data" }), name, value);
        }

        /// <summary>
        /// 获取回复消息的相关位置值
        /// </summary>
        /// <param name="path">指定的位置</param>
        /// <returns>字符串</returns>
        public string GetReplyArg(string path)
        {
            // Reads from the last received reply; before any reply has arrived msgReply is null
            // and this call throws.
            return msgReply.GetReplyLabel(path);
        }

        #endregion

        #region 联机处理部分
        /// <summary>
        /// 通讯
        /// </summary>
        /// <param name="errDesc">通讯是否正常的描述</param>
        /// <returns>真/假</returns>
        public bool Do(out string errDesc)
        {
            // Returns false both for transport failures and for server-reported errors. errDesc
            // then holds either the channel's reason or the error_desc text from the reply.
            string strErrLev;

            if (_isGoTcp)
            {
                if (SendReq() == false)
                {
                    errDesc = GetErrorReason();
                    _isNetOK = false;
                    return false;
                }
                if (RecvReply() == false)
                {
                    errDesc = GetErrorReason();
                    _isNetOK = false;
                    return false;
                }
            }
            else
            {
                // On the proxy path any failure gets one fixed text, and _isNetOK is left as it
                // was.
                if (doWorkISV() == false)
                {
                    errDesc = "网络连接失败，请检查网络是否正常。";
                    return false;
                }
            }

            // Any errlev value other than "0" is treated as a server error, even when the exchange
            // itself worked.
            strErrLev = GetReplyArg(mcLabelConfig.GetLabelPath(new string[] { "message", "errlev" }));
            if (strErrLev != "0")
            {
                errDesc = GetReplyArg(mcLabelConfig.GetLabelPath(new string[] { "message", "data", "error_desc" }));
                return false;
            }
            else
            {
                errDesc = "";
                return true;
            }
        }


        /// <summary>
        /// 发送一次请求
        /// </summary>
        /// <returns>真/假</returns>
        public bool SendReq()
        {
            // The frame sent is the client-ID bytes followed directly by the encrypted XML, with
            // no separator or length. For example, a 12-byte ID and 48 encrypted bytes make a
            // 60-byte buffer.
            byte[] clientIDBytes = null;
            try
            {
                clientIDBytes = Encoding.UTF8.GetBytes(clientIDStr);
            }
            catch (Exception)
            {
                CloseConnect();
                return false;
            }
            if (clientIDBytes == null || clientIDBytes.Length == 0)
            {
                Shove._IO.Log log = new Shove._IO.Log("Error");
                log.Write("客户端的标识为空");
                _errorReason = "网络连接失败，请重试或重新登陆。";
                return false;
            }

            byte[] requestXmlBytes = System.Text.Encoding.UTF8.GetBytes(msgRequest.GetXmlString());
            if (requestXmlBytes == null || requestXmlBytes.Length == 0)
            {
                Shove._IO.Log log = new Shove._IO.Log("Error");
                log.Write("发送的消息内容为空");
                _errorReason = "网络连接失败，请重试或重新登陆。";
                return false;
            }

            // Uses msgSec.ses, which only GetTalkElements creates, so a key exchange must have
            // succeeded before the first request.
            int encryptRstLen = msgSec.ses.GetEncryptResultLength(requestXmlBytes);
            if (encryptRstLen <= 0)
            {
                Shove._IO.Log log = new Shove._IO.Log("Error");
                log.Write("加密后的消息内容为空");
                _errorReason = "网络连接失败，请重试或重新登陆。";
                return false;
            }

            byte[] encryptBytes = new byte[encryptRstLen];
            msgSec.ses.Encrypt(requestXmlBytes, encryptBytes);
            byte[] tmpBytes = new byte[clientIDBytes.Length + encryptBytes.Length];
            clientIDBytes.CopyTo(tmpBytes, 0);
            // The offset equals clientIDBytes.Length, placing the ciphertext right after the ID.
            encryptBytes.CopyTo(tmpBytes, tmpBytes.Length - encryptBytes.Length);
            if (!tcpCnt.SendDataFromBytes(tmpBytes))
            {
                Shove._IO.Log log = new Shove._IO.Log("Error");
                log.Write("发送数据到服务端失败了，" + tcpCnt.GetErrorReason());
                _errorReason = "网络连接失败，请重试或重新登陆。";
                _isNetOK = false;
                tcpCnt.CloseConnect();
                return false;
            }
            Shove._IO.Log log1 = new Shove._IO.Log("Debug");
            log1.Write("消息已经发送成功");
            return true;
        }

        /// <summary>
        /// 接收一次回复
        /// </summary>
        /// <returns>真/假</returns>
        public bool RecvReply()
        {
            // _isTalkOK is passed by ref, so the receive can update the talk state as well as
            // return data.
            byte[] tmpBytes = tcpCnt.RecvDataToBytes(ref _isTalkOK);
            if (tmpBytes == null || tmpBytes.Length <= 0)
            {
                Shove._IO.Log log = new Shove._IO.Log("Error");
                log.Write("接收服务器数据失败，" + tcpCnt.GetErrorReason());
                _errorReason = tcpCnt.GetErrorReason();
                tcpCnt.CloseConnect();
                _isNetOK = false;
                return false;
            }

            // The buffer is sized to the ciphertext, and Decrypt reports the used length through
            // decryptBytesLen, which limits the UTF-8 decode.
            byte[] decryptBytes = new byte[tmpBytes.Length];
            int decryptBytesLen = 0;
            try
            {
                msgSec.ses.Decrypt(tmpBytes, tmpBytes.Length, decryptBytes, ref decryptBytesLen);
                string replyString = System.Text.Encoding.UTF8.GetString(decryptBytes, 0, decryptBytesLen);
                _msgReply = new mcMessage();
                if (!msgReply.ReLoadxml(replyString))
                {
                   _errorReason = "网络连接失败，请重试或重新登陆";
                   Shove._IO.Log log = new Shove._IO.Log("Error");
                   log.Write("回复消息解析失败");
                }
            }
            catch (Exception err)
            {
                _errorReason = "网络连接失败，请重试或重新登陆";
                Shove._IO.Log log = new Shove._IO.Log("Error");
                log.Write(err.Message);
                _isNetOK = false;
                return false;
            }
            Shove._IO.Log log1 = new Shove._IO.Log("Debug");
            log1.Write("消息已经正确地接收");
            return true;
        }

        /// <summary>
        /// Runs the key exchange and needs Initialize's key pair; on the TCP path it also needs
        /// Connect. The request is three fixed prefix bytes followed by the client public key, so a
        /// 64-byte key gives a 67-byte request. The reply layout is bytes 0–11 for the client ID,
        /// 12–35 for the encrypted session key, and 36 onward for the server public key.
        /// </summary>
        public bool GetTalkElements()
        {
            byte[] tmpBytes = new byte[_eccPubKeyLen + 3];
            tmpBytes[0] = (byte)1;
            tmpBytes[1] = (byte)2;
            tmpBytes[2] = (byte)3;
            for (int i = 0; i < _eccPubKey.Length; ++i)
            {
                tmpBytes[i + 3] = _eccPubKey[i];
            }
            byte[] recvBytes = null;
            if (_isGoTcp)
            {
                // A failed send only clears _isNetOK; the receive is still tried, and a null or
                // short result is then caught by the length check below.
                if (tcpCnt.SendDataFromBytes(tmpBytes) == false)
                {
                    _isNetOK = false;
                }
                recvBytes = tcpCnt.RecvDataToBytes(ref _isTalkOK);
            }
            else
            {
                try
                {
                    // The proxy body is a 4-byte length from BitConverter, in the machine's byte
                    // order, followed by the payload, all Base64-encoded. For a 67-byte payload
                    // the prefix holds 67 and the total is 71 bytes.
                    byte[] serverBytes = new byte[tmpBytes.Length + 4];
                    byte[] iLen = BitConverter.GetBytes(tmpBytes.Length);
                    Array.Copy(iLen, 0, serverBytes, 0, 4);
                    Array.Copy(tmpBytes, 0, serverBytes, 4, tmpBytes.Length);
                    string strSendReq = System.Convert.ToBase64String(serverBytes);

                    SolteVex.MessageClient.cloud_public_webservice.PublicWebService svSrv = new SolteVex.MessageClient.cloud_public_webservice.PublicWebService();
                    svSrv.Url = MessageClientFunction.m_WebServerAddress;
                    string strSrvReply = svSrv.EIMS_MessageClient_Proxy(strSendReq);
                    // A null reply keeps the talk flag as it was, while an empty string below
                    // marks the talk as failed.
                    if (strSrvReply == null)
                    {
                        _errorReason = "网络连接失败，请重试！";
                        return false;
                    }
                    if (string.IsNullOrEmpty(strSrvReply))
                    {
                        _errorReason = "ISV通道获取对话信息失败。";
                        _isTalkOK = false;
                        return false;
                    }
                    recvBytes = System.Convert.FromBase64String(strSrvReply);
                }
                catch (Exception err)
                {
                    Shove._IO.Log log = new Shove._IO.Log("Error");
                    log.Write("连接ISV通道失败。" + err.ToString());
                    _errorReason = "网络连接失败，请重试！";
                    return false;
                }
            }

            // 36 bytes are the fixed ID and key fields, so a reply must be longer than that to
            // carry any server public key.
            if (recvBytes == null || recvBytes.Length <= 36)
            {
                _errorReason = "网络连接失败，请重试！";
                Shove._IO.Log log = new Shove._IO.Log("Error");
                log.Write("从服务器中获取到的数据不足，无法解析出密钥");
                _isTalkOK = false;
                return false;
            }

            byte[] clientIDBytes = new byte[12];
            byte[] encryptKeyDes = new byte[24];
            // Takes whatever follows the first 36 bytes, e.g. 100 received bytes leave 64 for the
            // server key.
            byte[] svrPubKey = new byte[recvBytes.Length - 36];
            try
            {
                Array.Copy(recvBytes, 0, clientIDBytes, 0, 12);
                Array.Copy(recvBytes, 12, encryptKeyDes, 0, 24);
                Array.Copy(recvBytes, 36, svrPubKey, 0, recvBytes.Length - 36);
            }
            catch (Exception err)
            {
                _errorReason = "网络连接失败，请重试或重新登陆！";
                Shove._IO.Log log = new Shove._IO.Log("Error");
                log.Write("获取对话信息失败" + err.Message);
                _isTalkOK = false;
                return false;
            }
            // Stored in the static field, so every later request from any caller carries this ID.
            clientIDStr = System.Text.Encoding.ASCII.GetString(clientIDBytes);

            byte[] decryKeyDes = new byte[24];
            // mcEccDecrypt gets the server public key, the client private key and the 24 encrypted
            // bytes; a null or empty output ends the exchange.
            msgSec.mcEccDecrypt(svrPubKey, _eccPubKeyLen, _eccPriKey, _eccPriKeyLen, out decryKeyDes, encryptKeyDes);
            if (decryKeyDes == null || decryKeyDes.Length == 0)
            {
                _errorReason = "系统错误，请重试或重新登陆！";
                _isTalkOK = false;
                return false;
            }
            desKeyStr = System.Text.Encoding.ASCII.GetString(decryKeyDes);
            // Replacing msgSec.ses means every later SendReq, RecvReply and doWorkISV uses this
            // session key, with GB2312 as the encoding given to Ses.
            msgSec.ses = new Shove._Security.Ses(desKeyStr, "GB2312");
            _isTalkOK = true;
            Shove._IO.Log log1 = new Shove._IO.Log("Debug");
            log1.Write("对话信息已经获取");
            return true;
        }

        /// <summary>
        /// Builds the same ID-plus-ciphertext frame as SendReq, then wraps it as GetTalkElements
        /// does for the proxy: a 4-byte length, the payload, then Base64. The Base64 reply is
        /// decrypted with the session key and loaded as the reply message.
        /// </summary>
        private bool doWorkISV()
        {
            byte[] clientIDBytes = null;
            try
            {
                clientIDBytes = Encoding.UTF8.GetBytes(clientIDStr);
            }
            catch (Exception)
            {
                CloseConnect();
                return false;
            }
            if (clientIDBytes == null || clientIDBytes.Length == 0)
            {
                Shove._IO.Log log = new Shove._IO.Log("Error");
                log.Write("客户端的标识为空");
                _errorReason = "网络连接失败，请重试或重新登陆。";
                return false;
            }

            byte[] requestXmlBytes = System.Text.Encoding.UTF8.GetBytes(msgRequest.GetXmlString());
            if (requestXmlBytes == null || requestXmlBytes.Length == 0)
            {
                Shove._IO.Log log = new Shove._IO.Log("Error");
                log.Write("发送的消息内容为空");
                _errorReason = "网络连接失败，请重试或重新登陆。";
                return false;
            }
            int encryptRstLen = msgSec.ses.GetEncryptResultLength(requestXmlBytes);
            if (encryptRstLen <= 0)
            {
                Shove._IO.Log log = new Shove._IO.Log("Error");
                log.Write("加密后的消息内容为空");
                _errorReason = "网络连接失败，请重试或重新登陆。";
                return false;
            }
            byte[] encryptBytes = new byte[encryptRstLen];
            msgSec.ses.Encrypt(requestXmlBytes, encryptBytes);
            byte[] tmpBytes = new byte[clientIDBytes.Length + encryptBytes.Length];
            clientIDBytes.CopyTo(tmpBytes, 0);
            encryptBytes.CopyTo(tmpBytes, tmpBytes.Length - encryptBytes.Length);

            byte[] serverBytes = new byte[tmpBytes.Length + 4];
            byte[] iLen = BitConverter.GetBytes(tmpBytes.Length);
            Array.Copy(iLen, 0, serverBytes, 0, 4);
            Array.Copy(tmpBytes, 0, serverBytes, 4, tmpBytes.Length);
            string strSendReq = System.Convert.ToBase64String(serverBytes);
            string strSrvReply = null;

            byte[] tmpBytes2 = null;
            SolteVex.MessageClient.cloud_public_webservice.PublicWebService svSrv = new SolteVex.MessageClient.cloud_public_webservice.PublicWebService(); 
            try
            {
                svSrv.Url = MessageClientFunction.m_WebServerAddress;
                strSrvReply = svSrv.EIMS_MessageClient_Proxy(strSendReq);
                // A null reply makes FromBase64String throw, which the catch below turns into a
                // failure with a retry message.
                tmpBytes2 = System.Convert.FromBase64String(strSrvReply);
            }
            catch (Exception err)
            {
                _errorReason = "网络情况异常，请重试！";
                Shove._IO.Log log = new Shove._IO.Log("Error");
                log.Write("连接ISV通道失败。" + err.ToString());
                return false;
            }

            if (tmpBytes2 == null || tmpBytes2.Length == 0)
            {
                //服务端需要新的对话
                _isTalkOK = false;
                Shove._IO.Log log = new Shove._IO.Log("Info");
                log.Write("重新向服务端请求加密密钥。");
                return false;
            }
            byte[] decryptBytes = new byte[tmpBytes2.Length];
            int decryptBytesLen = 0;
            try
            {
                msgSec.ses.Decrypt(tmpBytes2, tmpBytes2.Length, decryptBytes, ref decryptBytesLen);
            }
            catch (Exception)
            {
                _errorReason = "网络连接失败，请重试";
                return false;
            }
            string replyString = System.Text.Encoding.UTF8.GetString(decryptBytes, 0, decryptBytesLen);
            _msgReply = new mcMessage();
            // Unlike RecvReply, a reply that does not parse makes this path return false, and the
            // raw reply text is written to the log.
            if (!msgReply.ReLoadxml(replyString))
            {
                _errorReason = "网络连接失败，请重试或重新登陆";
                Shove._IO.Log log = new Shove._IO.Log("Error");
                log.Write("回复消息解析失败，回复消息为：" + replyString);
                return false;
            }
            Shove._IO.Log log1 = new Shove._IO.Log("Debug");
            log1.Write("ISV连接完成，已经从服务器获取消息");
            return true;
        }
        #endregion
    }
}
