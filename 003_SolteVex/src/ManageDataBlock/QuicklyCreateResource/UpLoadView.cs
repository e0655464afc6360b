/*
 * Uploads one local file as the raw body of an HTTP POST to a caller-given URL, with the file
 * name, ids and two encrypted keys carried in the query string. The constructor builds the query
 * from the path, the ids and the current logged-in user, then calls Upload_Request, which streams
 * the file in 4 KB chunks and reads one reply line. Callers check IsError after construction.
 */
using System;
using System.IO;
using System.Net;
using Shove._Security;
using System.Web;

namespace SolteVex.ManageDataBlock.QuicklyCreateResource
{
    public class UpLoadView
    {
        /// <summary>
        /// Starts true, so it stays true unless the upload returns 1.
        /// </summary>
        public bool IsError = true;
        public UpLoadView(string nFileName, Int64 nResourceId, Int64 nArea, Int64 nSiteId, ref string errorMsg, string nUrl)
        {
            using (WebClient myWebClient = new WebClient())
            {
                String name = Path.GetFileName(nFileName);
                // Example: for "C:\data\pics\a.zip" the parent folder name is "pics", so name
                // becomes the encoded form of "pics_a.zip".
                String upDir = Path.GetDirectoryName(nFileName);
                upDir = Path.GetFileNameWithoutExtension(upDir);
                name = HttpUtility.UrlEncode(upDir + "_" + Path.GetFileName(nFileName));

                Int64 nCount = AppConfig.App_Login_Count_Client + 1;
                // The user ID, site id and count are joined with no separator before encryption.
                String key1 = string.Format("{0}{1}{2}", PublicValue.currentLoginedUser.ID, nSiteId.ToString(), nCount);
                string key1E = Shove._Security.Encrypt.EncryptSES(key1, PublicFunction.m_Key, "utf-8");
                key1E = key1E.Replace("+", "%2b").Replace(" ", "%20");
                key1E = HttpUtility.UrlEncode(key1E);

                // Unlike key1, this value is URL-encoded first and only then has plus signs and
                // spaces rewritten.
                string Key2 = HttpUtility.UrlEncode(SESE("EIMS|" + PublicValue.currentLoginedUser.ID.ToString() + "|" + nSiteId.ToString() + "|" + PublicFunction.m_Key));
                Key2 = Key2.Replace("+", "%2b").Replace(" ", "%20");

                // The dt ticks value differs from call to call, so the same file and ids give a
                // new URL each time.
                string address = string.Format("{0}?name={1}&rid={2}&sid={3}&aid={4}&uid={5}&key1={6}&key2={7}&dt={8}", nUrl, name, nResourceId.ToString(), nSiteId.ToString(), nArea, PublicValue.currentLoginedUser.ID, key1E, Key2, DateTime.Now.Ticks.ToString());
                Uri iUrl = new Uri(address);

                // errorMsg is passed by ref so the server's reply line reaches the caller.
                if (this.Upload_Request(address, nFileName, ref errorMsg) == 1)
                {
                    IsError = false;
                }
            }
        }

        private string SESE(string nInput)
        {
            return Shove._Security.Encrypt.EncryptSES(nInput, PublicFunction.m_Key, "utf-8");
        }

        #region  上传文件到接收服务器
        /// <summary>
        /// 通过 HTTP协议 上传文件到接收服务器
        /// </summary>
        /// <param name="address">服务器接收端Action地址</param>
        /// <param name="fileNamePath">要上传的文件目录和名称</param>
        /// <returns>0 未知错误    1 上传成功</returns>
        private int Upload_Request(string address, string fileNamePath, ref string ErrorMsg)
        {
            //返回的结果值
            int Result = 0;
            //打开文件流
            FileStream fs = new FileStream(fileNamePath, FileMode.Open, FileAccess.Read);
            // The file is opened before the try block, so a missing or locked file throws out to
            // the constructor's caller.
            BinaryReader r = new BinaryReader(fs);

            HttpWebRequest webrequest = (HttpWebRequest)WebRequest.Create(new Uri(address));
            webrequest.Method = "POST";

            // With write buffering off, ContentLength is the file length and must equal the bytes
            // written.
            webrequest.AllowWriteStreamBuffering = false;
            //上传超时时间 毫秒 timeout
            webrequest.Timeout = 300000;
            //通过ContentLength确定上传文件长度
            webrequest.ContentLength = fs.Length;
            //设置数据类型为压缩文件
            webrequest.ContentType = "application/x-zip-compressed";

            try
            {
                //每次读取4K
                int bufferSize = 4096;
                byte[] buffer = new byte[bufferSize];
                long totalBytes = 0;
                DateTime startTime = DateTime.Now;

                // One read happens before the loop, which stops when Read returns 0; an empty file
                // posts an empty body.
                int cur = r.Read(buffer, 0, bufferSize);
                Stream memStream = webrequest.GetRequestStream();

                while (cur > 0)
                {
                    memStream.Write(buffer, 0, cur);
                    totalBytes += cur;
                    TimeSpan Times = DateTime.Now - startTime;
                    cur = r.Read(buffer, 0, bufferSize);
                }
                // The request body must be closed before GetResponse sends the request.
                memStream.Close();

                //开始上传数据                
                WebResponse webresponse = webrequest.GetResponse();
                Stream s = webresponse.GetResponseStream();
                StreamReader sr = new StreamReader(s);

                //读取服务器接收返回值
                string Result_Url = sr.ReadLine();
                s.Close();
                sr.Close();
                // Only the first reply line is compared; a reply with no lines gives null and goes
                // to the last branch.
                if (Result_Url == "Success")
                {
                    Result = 1;
                }
                else if (Result_Url == "Error")
                {
                    ErrorMsg = Result_Url;
                    Result = 0;
                }
                else
                {
                    ErrorMsg = Result_Url;
                }
            }
            catch
            {
                // Any exception, including the 300000 ms (five minute) timeout, returns 0 and
                // leaves ErrorMsg unchanged.
                Result = 0;
            }
            finally
            {
                fs.Close();
                r.Close();
            }
            return Result;
        }
        #endregion
    }
}
