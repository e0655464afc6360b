/*
 * Static helpers for the toolbox: string encryption under a fixed key, a salted MD5 hex digest,
 * per-device checks of a site's service status, timestamp and signature checks for incoming
 * requests, HTTP page fetches and resource downloads, archive extraction with an external
 * fallback, checked file uploads, and calls to the cloud message service. All cloud calls go
 * through the one messageLogics instance, which is built once during type initialisation from
 * m_Key. Because m_Key is declared above it, m_Key is already assigned when the instance is
 * constructed. Downloaded archives are meant to be passed on to UnZip. Every network, file and
 * cloud helper logs its failures and returns an empty string, false, null or -1 instead of
 * throwing, so callers must check those values. The page, script and style templates are read from
 * disk once and cached in static fields.
 */
using System;
using System.Data;
using System.Text;
using static Shove._IO.File;
using Shove._Security;
using Shove._Web;
using System.Web;
using System.Net;
using System.IO;
using System.Web.UI.WebControls;
using System.Threading;
using SolteVex.Site.Business;
using SolteVex.MessageClient;
using Shove.DatabaseFactory;
using SolteVex.Site.Business.Navigate.Base;


namespace CyviZa.Toolbox
{
    /// <summary>
    /// 工具公共类
    /// </summary>
    public class Utility
    {
        /// <summary>
        /// 申明DES加密KEY
        /// </summary>
        public static readonly string DesKey = "<DES_KEY>";

        /// <summary>
        /// 公共变量，云调用
        /// </summary>
        public static string m_Key = "<MESSAGE_CENTER_KEY>";
        /// <summary>
        /// 消息中心调用对象
        /// </summary>
        public static Logics messageLogics = new Logics(m_Key);

        /// <summary>
        /// Caches for the template properties below; an empty value means the file has not been
        /// read yet, or was read and was empty.
        /// </summary>
        private static string templatePageContents = string.Empty;

        private static string templateJScriptContents = string.Empty;

        private static string templateStyleContents = string.Empty;

        /// <summary>
        /// Builds the key for EncryptString and UnEncryptString from fixed literals through a
        /// series of Shove._String.Reverse calls, some of which cancel each other. No input or
        /// state is involved, so the result is the same on every call, and that is what lets
        /// UnEncryptString undo EncryptString. Changing any literal or the order of the reversals
        /// changes the key, and strings encrypted earlier can then no longer be read.
        /// </summary>
        public static string GetCallCert()
        {
            string returnStr = "";
            returnStr = "ExampleSoft";
            returnStr = returnStr + " ";
            returnStr = returnStr + "CO.,Ltd ";
            string mystr = Shove._String.Reverse(returnStr);
            returnStr = "--";
            returnStr = returnStr + " by Example ";
            returnStr = Shove._String.Reverse(mystr) + returnStr;
            mystr = Shove._String.Reverse(returnStr);
            returnStr = "20050709";
            returnStr = returnStr + Shove._String.Reverse("市某 ");
            returnStr = returnStr + Shove._String.Reverse("区某");
            returnStr = Shove._String.Reverse(returnStr);
            returnStr = Shove._String.Reverse(mystr) + Shove._String.Reverse(returnStr);
            return returnStr;
        }

        /// <summary>
        /// 加密字符串
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static string EncryptString(string str)
        {
            // Uses the GetCallCert key; UnEncryptString makes the matching call with the same key.
            return Shove._Security.Encrypt.EncryptString(GetCallCert(), str);
        }

        /// <summary>
        /// 解密字符串
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static string UnEncryptString(string str)
        {
            return Shove._Security.Encrypt.UnEncryptString(GetCallCert(), str);
        }

        /// <summary>
        /// 32位的MD5加密方法
        /// 生成的字符全部为小写
        /// </summary>
        /// <param name="input">带加密的字符串</param>
        /// <returns></returns>
        public static string MD5(string input)
        {
            // Hashes the gb2312 bytes of the input with DesKey appended, so a digest only matches
            // one computed with the same salt and encoding; a null input concatenates as an empty
            // string.
            byte[] result = (new System.Security.Cryptography.MD5CryptoServiceProvider()).ComputeHash(System.Text.Encoding.GetEncoding("gb2312").GetBytes(input + DesKey));
            System.Text.StringBuilder strBuilder = new System.Text.StringBuilder(32);
            for (int i = 0; i < result.Length; i++)
            {
                // ToString("x") drops the leading zero for bytes below 16, so PadLeft keeps two
                // characters per byte. For example, byte 10 gives "a" and then "0a", and the 16
                // MD5 bytes give 32 lowercase hex characters.
                strBuilder.Append(result[i].ToString("x").PadLeft(2, '0'));
            }
            return strBuilder.ToString();
        }

        /// <summary>
        /// 检查当前站点是否拥有操作权限
        /// </summary>
        /// <param name="deviceType">设备类型：1:pc, 2:mobile, 3:weixin, 4: app</param>
        /// <returns>是否拥有操作权限，true:有权限，false:无权限</returns>
        public static bool CheckSiteRight(int deviceType)
        {
            // Returns false only when the service for the device is closed or past its expiry. A
            // status of 0 or less means closed, 1 is checked against the open expiry time and 2
            // against the test-release expiry. Any other deviceType, or a status above 2, falls
            // through to true.
            switch (deviceType)
            {
                case 1:
                    // The PC check applies only when SiteInfo.DesignFrom is 1; for any other
                    // design source a PC request is always allowed. Example: IsOpenPCSite 1 with
                    // PcOpenExpireTime an hour ago returns false.
                    if (SitePublicValue.SiteInfo.DesignFrom == 1
                        && (SitePublicValue.Service.IsOpenPCSite <= 0
                        || (SitePublicValue.Service.IsOpenPCSite == 1 && SitePublicValue.Service.PcOpenExpireTime < DateTime.Now)
                        || (SitePublicValue.Service.IsOpenPCSite == 2 && SitePublicValue.Service.PcReleaseTestExpireTime < DateTime.Now)))
                        return false;
                    break;
                case 2:
                    if (SitePublicValue.Service.IsOpenMobile <= 0
                        || (SitePublicValue.Service.IsOpenMobile == 1 && SitePublicValue.Service.MobileOpenExpireTime < DateTime.Now)
                        || (SitePublicValue.Service.IsOpenMobile == 2 && SitePublicValue.Service.MobileReleaseTestExpireTime < DateTime.Now))
                        return false;
                    break;
                case 3:
                    // WeChat has no test-release period: status 2 is refused outright, and only
                    // status 1 is compared with WeixinOpenExpireTime.
                    if (SitePublicValue.Service.IsOpenWeChat <= 0
                        || SitePublicValue.Service.IsOpenWeChat == 2
                        || (SitePublicValue.Service.IsOpenWeChat == 1 && SitePublicValue.Service.WeixinOpenExpireTime < DateTime.Now))
                        return false;
                    break;
                case 4:
                    if (SitePublicValue.Service.IsOpenApp <= 0
                        || (SitePublicValue.Service.IsOpenApp == 1 && SitePublicValue.Service.AppOpenExpireTime < DateTime.Now)
                        || (SitePublicValue.Service.IsOpenApp == 2 && SitePublicValue.Service.AppReleaseTestExpireTime < DateTime.Now))
                        return false;
                    break;
                default:
                    break;
            }
            return true;
        }

        /// <summary>
        /// 验证时间是否过期
        /// </summary>
        /// <param name="times">时间戳</param>
        /// <returns></returns>
        public static bool VerifiTimeStamp(string times)
        {
            // Accepts only a 14-character yyyyMMddHHmmss string; any other length, including
            // empty, returns false, and a null argument throws.
            if (times.Length == 14)
            {
                // The separators are inserted from the right so each Insert leaves the earlier
                // positions unchanged: after the five steps yyyyMMddHHmmss becomes yyyy-MM-dd
                // HH:mm:ss.
                times = times.Insert(12, ":");
                times = times.Insert(10, ":");
                times = times.Insert(8, " ");
                times = times.Insert(6, "-");
                times = times.Insert(4, "-");
                // A string that does not parse falls back to one year before now, which is far
                // outside the window, so it fails. Otherwise the time must lie within 120 minutes
                // either side of server time: 90 minutes ahead passes, while 121 minutes behind
                // fails.
                return Math.Abs(Shove._Convert.StrToDateTime(times, DateTime.Now.AddYears(-1).ToString()).Subtract(DateTime.Now).TotalMinutes) <= 120;
            }
            else
                return false;
        }

        /// <summary>
        /// Applies the same right-to-left insertion as VerifiTimeStamp but returns the text without
        /// parsing it, or an empty string when the length is not 14, so non-digit content passes
        /// through.
        /// </summary>
        public static string FormatDateTime(string times)
        {
            if (times.Length == 14)
            {
                times = times.Insert(12, ":");
                times = times.Insert(10, ":");
                times = times.Insert(8, " ");
                times = times.Insert(6, "-");
                times = times.Insert(4, "-");
                return times;
            }
            else
                return "";
        }

        /// <summary>
        /// 生成签名
        /// </summary>
        /// <param name="times">时间戳</param>
        /// <returns></returns>
        private static string CreateSign(string times)
        {
            // Resolves to Shove._Security.Encrypt.MD5 through the using directive, not to this
            // class's salted MD5 method.
            return Encrypt.MD5(times);
        }

        /// <summary>
        /// 验证签名是否正确
        /// </summary>
        /// <param name="sign"></param>
        /// <returns></returns>
        public static bool VerifiSign(string sign)
        {
            // Reads the time value from the current HTTP request rather than from a parameter, so
            // this must run inside a request. The sign is compared case-insensitively after
            // trimming. The age of the timestamp is not checked here; only VerifiTimeStamp does
            // that.
            string times = Shove._Web.Utility.FilteSqlInfusion(System.Web.HttpContext.Current.Request["time"]);
            return CreateSign(times).ToLower().Trim() == sign.ToLower().Trim();
        }

        /// <summary>
        /// 获取Url网页Html代码
        /// </summary>
        /// <param name="Url"></param>
        /// <param name="encoding"></param>
        /// <param name="TimeoutSeconds"></param>
        /// <returns></returns>
        public static string GetHtml(string Url, Encoding encoding, int TimeoutSeconds)
        {
            if (!Url.ToLower().StartsWith("http://"))
                Url = "http://" + Url;

            HttpWebRequest httpWebRequest = null;
            HttpWebResponse httpWebResponse = null;
            StreamReader streamReader = null;
            try
            {
                httpWebRequest = (HttpWebRequest)WebRequest.Create(Url);
                httpWebRequest.UserAgent = "www.useragent.example";

                // A zero or negative TimeoutSeconds leaves the request's default timeout in place.
                if (TimeoutSeconds > 0)
                {
                    httpWebRequest.Timeout = 1000 * TimeoutSeconds;
                }
                // With redirects turned off, a 3xx reply comes back as it is, fails the OK check
                // below and ends in an empty string.
                httpWebRequest.AllowAutoRedirect = false;

                httpWebResponse = (HttpWebResponse)httpWebRequest.GetResponse();
                if (httpWebResponse.StatusCode == HttpStatusCode.OK)
                {
                    streamReader = new StreamReader(httpWebResponse.GetResponseStream(), encoding);
                    return streamReader.ReadToEnd();
                }
            }
            catch (System.Exception er)
            {
                // Errors, including error status codes that GetResponse raises as exceptions, are
                // logged and end in the empty string, so callers cannot tell a failure from an
                // empty page.
                Log.WriteLog("Utility", "网络流获取Html代码失败", "地址：" + Url + "，详情：" + er.ToString());
            }
            finally
            {
                // Runs on every path, including the return inside try; it closes the reader and
                // the response before aborting the request.
                if (streamReader != null)
                    streamReader.Close();
                if (httpWebResponse != null)
                    httpWebResponse.Close();
                if (httpWebRequest != null)
                    httpWebRequest.Abort();
            }
            return "";
        }

        /// <summary>
        /// 将XML文件的内容转换成记录集
        /// </summary>
        /// <param name="xmlData"></param>
        /// <returns></returns>
        public static DataSet ConvertXmlToDateSet(string xmlData)
        {
            try
            {
                DataSet ds = new DataSet();
                using (StringReader stream = new StringReader(xmlData))
                {
                    // InferTypedSchema gives the columns types guessed from the values instead of
                    // making every column a string.
                    ds.ReadXml(stream, XmlReadMode.InferTypedSchema);
                    // XML that yields no table returns null, and so does malformed XML through the
                    // catch, so callers must treat null as no data.
                    if (ds.Tables.Count > 0)
                    {
                        return ds;
                    }
                    else
                    {
                        return null;
                    }
                }
            }
            catch (System.Exception ex)
            {
                Log.WriteLog("Utility", "XML转换失败", "XML内容：" + xmlData + "，错误信息：" + ex.ToString());
                return null;
            }
        }

        /// <summary>
        /// HTTP资源下载
        /// </summary>
        /// <param name="downUrl"></param>
        /// <param name="savePath"></param>
        private static string HttpDownLoad(string downUrl, string savePath, ref string errorDescription)
        {
            if (!Directory.Exists(savePath))
                Directory.CreateDirectory(savePath);

            // Only URLs ending in .zip, .jpg, .png or .gif, in any letter case, are downloaded; a
            // rejected URL returns an empty string and leaves errorDescription unchanged.
            if (downUrl.ToLower().EndsWith(".zip") == false && downUrl.ToLower().EndsWith(".jpg") == false && downUrl.ToLower().EndsWith(".png") == false && downUrl.ToLower().EndsWith(".gif") == false)
            {
                Log.WriteLog("Utility", "Http下载资源失败", "下载文件不合法！");
                return string.Empty;
            }

            // The local name is the last path segment of the URL, so two URLs with the same file
            // name write to the same file in savePath.
            string fileName = FileHelper.PathCombine(savePath, Path.GetFileName(downUrl));

            HttpWebRequest wReq = null;
            HttpWebResponse wResp = null;
            Stream wStream = null;
            FileStream locFs = null;

            try
            {
                // An existing copy is deleted first so the size check after the download cannot
                // pass on an old file.
                if (File.Exists(fileName))
                {
                    #region 删除存在的文件
                    File.Delete(fileName);
                    #endregion
                }

                #region 下载新的资源
                //实例化一个wReq请求
                wReq = WebRequest.Create(downUrl) as HttpWebRequest;
                //实例化一个获取请求的响应
                using (wResp = wReq.GetResponse() as HttpWebResponse)
                {
                    //在响应中获取数据写入流中
                    using (wStream = wResp.GetResponseStream())
                    {
                        using (locFs = File.Create(fileName))
                        {
                            // Copies in 32 KB chunks until Read returns 0; the final Write of zero
                            // bytes writes nothing.
                            byte[] bufferBytes = new byte[32 * 1024];
                            int allByte = 0;
                            do
                            {
                                allByte = wStream.Read(bufferBytes, 0, bufferBytes.Length);
                                locFs.Write(bufferBytes, 0, allByte);
                            } while (allByte > 0);
                        }
                    }
                }
                #endregion
            }
            catch (Exception er)
            {
                Log.WriteLog("Utility", "Http下载资源失败", er.ToString());
                errorDescription = "下载失败，地址：" + downUrl;
                return string.Empty;
            }

            // A download that produced no bytes counts as a failure even though no exception was
            // raised.
            FileInfo checkFile = new FileInfo(fileName);
            if (!checkFile.Exists || checkFile.Length <= 0)
            {
                Log.WriteLog("Utility", "Http下载资源失败", "文件损害或小于0字节。");
                errorDescription = "资源下载失败。文件损害或小于0字节。";
                return string.Empty;
            }

            // Returns the full local path; every failure path returns an empty string.
            return fileName;
        }

        /// <summary>
        /// HTTP资源下载
        /// </summary>
        /// <param name="downUrl"></param>
        /// <param name="path"></param>
        public static bool HttpDownLoad(string downUrl, ref string path, ref string errorDescription)
        {
            // Always saves under Download/Resources beneath the site root. On success, path
            // receives the full file path; on failure it is set to an empty string and the method
            // returns false.
            string savePath = FileHelper.PathCombine(AppConfig.SiteRoot, "Download/Resources");
            path = HttpDownLoad(downUrl, savePath, ref errorDescription);
            return !string.IsNullOrEmpty(path);
        }

        /// <summary>
        /// 解压zip文件
        /// </summary>
        /// <param name="zipFileName">zip文件</param>
        /// <param name="destFilePath">解压到的目标目录</param>
        public static bool UnZip(string zipFileName, string destFilePath, bool isDelete)
        {
            //存在判断
            var fileInfo = new FileInfo(zipFileName);
            // A missing archive returns false before any extraction or deletion is tried.
            if (!fileInfo.Exists)
            {
                Log.WriteLog("Utility", "UnZip解压失败", "压缩包文件不存在：" + zipFileName);
                return false;
            }
            if (!Directory.Exists(destFilePath))
                Directory.CreateDirectory(destFilePath);

            bool isSuccess = true;

            //使用Shove组件
            try
            {
                CompressDirectory.Decompress(zipFileName, destFilePath, false);
            }
            catch (Exception er)
            {
                isSuccess = false;
                Log.WriteLog("Utility", "UnZip解压失败", "Shove组件压缩文件失败：" + er.ToString() + ", 文件名：" + zipFileName);
            }

            // When the Shove decompressor throws, the same file is passed to winrar.exe, and that
            // result becomes the final answer.
            if (!isSuccess)
            {
                isSuccess = UnRAR(zipFileName, destFilePath);
            }

            // With isDelete set, the archive is removed whether extraction succeeded or not.
            if (isDelete && File.Exists(zipFileName))
                File.Delete(zipFileName);

            return isSuccess;
        }

        /// <summary>
        /// 调用Win32Rar解压文件
        /// </summary>
        /// <param name="rarPath">文件路径</param>
        /// <param name="unZippath">解压路径</param>
        /// <returns>true:成功,fasle:失败</returns>
        private static bool UnRAR(string rarPath, string unZippath)
        {
            FileInfo fileInfo = new FileInfo(rarPath);
            if (!fileInfo.Exists)
                return false;
            // A zero-byte archive is logged and rejected before any process is started.
            if (fileInfo.Length <= 0)
            {
                Log.WriteLog("Utility", "UnZip调用Win32RAR解压失败", "压缩包损坏或为0字节, 文件名：" + rarPath);
                return false;
            }

            // The WinRAR e command extracts files into unZippath without the archive's folder
            // structure; both paths are quoted so that spaces survive.
            string Parameters = string.Format("e \"{0}\" \"{1}\" ", rarPath, unZippath);
            System.Diagnostics.Process process = new System.Diagnostics.Process();
            try
            {
                // winrar.exe must be found by name when the process starts; if it cannot be
                // started, the exception is logged and false is returned.
                process.StartInfo.FileName = "winrar.exe";
                process.StartInfo.CreateNoWindow = true;
                process.StartInfo.WindowStyle = System.Diagnostics.ProcessWindowStyle.Hidden;
                process.StartInfo.WindowStyle = System.Diagnostics.ProcessWindowStyle.Minimized;
                process.StartInfo.Arguments = Parameters;
                process.Start();
                // Blocks until the extractor exits, with no timeout; exit code 0 is the only
                // success.
                process.WaitForExit();
                if (process.HasExited == true)
                {
                    return process.ExitCode == 0;
                }
                return false;
            }
            catch (System.Exception er)
            {
                Log.WriteLog("Utility", "UnZip调用Win32RAR解压失败", er.ToString() + ", 文件名：" + rarPath);
                return false;
            }
            finally
            {
                if (process != null)
                    process.Close();
            }
        }


        /// <summary>
        /// 上传文件
        /// </summary>
        /// <param name="fileUpload"> 上传文件 </param>
        /// <param name="type"> 1为图片，2为logo文件 </param>
        /// <param name="filePath"> 文件保存路径 </param>
        /// <param name="errorDescription"> 错误描述 </param>
        /// <returns> 验证结果 </returns>
        private static bool FileUpLoad(FileUpload fileUpload, int type, string filePath, ref string errorDescription)
        {
            bool result = false;

            // A missing control or an empty file name fails with a description before anything is
            // written.
            if (fileUpload == null || String.IsNullOrEmpty(fileUpload.FileName))
            {
                errorDescription = "没有获取到文件";
                return result;
            }

            string fileName = fileUpload.FileName.Trim().ToLower();
            int maxSize;
            string allowFileType;

            // type selects the limits: 1 for images, 2 for logos, which also accept .jpeg; any
            // other value fails with a description.
            switch (type)
            {
                case 1: //上传图片
                    maxSize = 8 * 1024 * 1024;  // 8M
                    allowFileType = ".jpg.png.gif";
                    break;
                case 2: //上传LOGO
                    maxSize = 4 * 1024 * 1024;   // 4M
                    allowFileType = ".jpg.png.gif.jpeg";
                    break;
                default:
                    errorDescription = "操作类型错误";
                    return result;
            }

            // 验证文件格式
            if (fileName.LastIndexOf('.') < 0 || allowFileType.IndexOf(fileName.Substring(fileName.LastIndexOf('.'))) < 0)
            {
                errorDescription = string.Format("文件格式不支持，目前平台只支持 {0}", allowFileType);
                return result;
            }
            //验证大小是否超标准
            if (fileUpload.PostedFile.ContentLength > maxSize)
            {
                errorDescription = "文件大小超出限制范围";
                return result;
            }

            // The folder of filePath is created when it is missing, so callers may pass a path in
            // a new folder.
            if (!Directory.Exists(Path.GetDirectoryName(filePath)))
            {
                Directory.CreateDirectory(Path.GetDirectoryName(filePath));
            }

            try
            {
                // 保存文件
                fileUpload.SaveAs(filePath);
            }
            catch (System.Exception ex)
            {
                errorDescription = ex.Message;
                return false;
            }
            finally
            {
                // The upload control is disposed on both success and failure, so it cannot be used
                // again after this call.
                fileUpload.Dispose();
            }

            return true;
        }

        /// <summary>
        /// 上传网站LOGO
        /// </summary>
        /// <param name="filePath"></param>
        /// <returns></returns>
        public static bool UpLoadSiteLogo(FileUpload fileUpload, string filePath, ref string errorDescription)
        {
            //路径
            string TrueFilePath = Path.GetDirectoryName(filePath);
            // Creates the folder before FileUpLoad, which checks it again; the type 2 rules apply,
            // so logos are limited to 4 MB.
            if (!Directory.Exists(TrueFilePath))
            {
                Directory.CreateDirectory(TrueFilePath);
            }
            return FileUpLoad(fileUpload, 2, filePath, ref errorDescription);
        }

        /// <summary> 上传手机版LOGO
        /// </summary>
        /// <returns></returns>
        public static bool UpLoadSiteMoblieLogo(FileUpload fileUpload, ref string errorDescription)
        {
            // The Replace turns m_logo.png into temp_m_logo.png, so the upload is written to
            // /Images/temp_m_logo.png under the site root and m_logo.png itself is not touched.
            string filePath = FileHelper.PathCombine(AppConfig.SiteRoot, "/Images/m_logo.png".Replace("m_logo.png", "temp_m_logo.png"));

            return FileUpLoad(fileUpload, 2, filePath, ref  errorDescription);
        }

        /// <summary>
        /// 上传网站BANNER图片
        /// </summary>
        /// <param name="filePath"></param>
        /// <returns></returns>
        public static bool UpLoadSiteBannerImages(FileUpload fileUpload, string filePath, ref string errorDescription)
        {
            // Uses the type 1 image rules: jpg, png or gif up to 8 MB.
            return FileUpLoad(fileUpload, 1, filePath, ref errorDescription);
        }

        #region -> 风格创意 <-

        /// <summary>
        /// 获取风格创意包数据
        /// </summary>
        /// <param name="siteId"></param>
        /// <returns></returns>
        public static DataSet GetSkinDefaultResources(long siteId)
        {
            string xml_result = string.Empty;
            string err_msg = string.Empty;
            try
            {
                // A negative return from the message service means failure: err_msg is logged and
                // null is returned. Otherwise the XML reply goes through ConvertXmlToDateSet,
                // which can also return null.
                if (messageLogics.eplus_get_resoures_path(siteId, ref xml_result, ref err_msg) < 0)
                {
                    Log.WriteLog(AppConfig.LogMessageclient, "获取站点风格创意资源失败", err_msg);
                    return null;
                }
                // The raw reply is logged only when debug output is switched on in AppConfig.
                if (AppConfig.IsOutputDebugLog) Log.WriteLog(AppConfig.LogDebug, "eplus_get_resoures_path", "xml_result：" + xml_result + "，erro：" + err_msg);
                return ConvertXmlToDateSet(xml_result);
            }
            catch (Exception er)
            {
                Log.WriteLog(AppConfig.LogMessageclient, "获取站点风格创意资源错误", er.ToString());
                return null;
            }
        }

        #endregion

        #region -> EIMS 站点备份 <-

        /// <summary>
        /// 获取当前站点数据库页面未构建标记
        /// </summary>
        /// <param name="siteId"></param>
        public static DataSet GetSiteUnbuiltPages(long siteId, long resource_id)
        {
            string xml_result = string.Empty;
            string err_msg = string.Empty;

            try
            {
                // Follows the same contract as GetSkinDefaultResources: a negative return is
                // logged and gives null, and otherwise the XML becomes a DataSet, which is null
                // when the XML holds no tables.
                if (messageLogics.eplus_get_unbuilt_pages_new(siteId, resource_id, ref xml_result, ref err_msg) < 0)
                {
                    Log.WriteLog(AppConfig.LogMessageclient, "获取站点未构建的页面信息失败", err_msg);
                    return null;
                }

                return ConvertXmlToDateSet(xml_result);
            }
            catch (Exception er)
            {
                Log.WriteLog(AppConfig.LogMessageclient, "获取站点未构建的页面信息错误", er.ToString());
                return null;
            }
        }

        /// <summary>
        /// 从云端获取：站点幻灯、站点导航、站点菜单中的数据（将数来源设备列表中的资源ID）
        /// </summary>
        /// <param name="siteId"></param>
        /// <param name="type">菜单类型：0：主菜单，1：底部菜单，2：站点导航, 99:举例图片</param>
        public static DataTable GetSiteDBConfig(long siteId, short type)
        {
            string xml_result = string.Empty;
            string err_msg = string.Empty;

            try
            {
                // Unlike the DataSet helpers, this parses the reply with
                // Shove._Convert.XMLToDataTable into a single table. Failures are logged together
                // with siteId and type, and return null.
                if (messageLogics.eplus_get_site_dbcofnig(siteId, type, ref xml_result, ref err_msg) < 0)
                {
                    Log.WriteLog(AppConfig.LogMessageclient, "获取站点未构建的页面信息失败", "参数：siteId：" + siteId + "，type：" + type + "，描述：" + err_msg);
                    return null;
                }

                if (AppConfig.IsOutputDebugLog)
                    Log.WriteLog(AppConfig.LogDebug, "常规记录日志，云端返回xml (eplus_get_site_dbcofnig)", xml_result);

                return Shove._Convert.XMLToDataTable(xml_result);
            }
            catch (Exception er)
            {
                Log.WriteLog(AppConfig.LogMessageclient, "eplus_get_site_dbcofnig错误", "参数：siteId：" + siteId + "，type：" + type + "，描述：" + er.ToString());
                return null;
            }
        }

        /// <summary>
        ///  获取：站点幻灯、站点导航、站点菜单中的数据（将数来源设备列表中的资源ID）
        /// </summary>
        /// <param name="siteId"></param>
        /// <param name="type">菜单类型：0：主菜单，1：底部菜单，2：站点导航, 99:举例图片</param>
        public static DataTable GetSiteDBConfigFront(long siteId, short type)
        {
            string xml_result = string.Empty;
            string err_msg = string.Empty;

            try
            {
                // Calls the front variant of the same service with the same type codes; the flow
                // and the null returns otherwise match GetSiteDBConfig.
                if (messageLogics.eplus_get_site_dbcofnig_front(siteId, type, ref xml_result, ref err_msg) < 0)
                {
                    Log.WriteLog(AppConfig.LogMessageclient, "获取站点未构建的页面信息失败", "参数：siteId：" + siteId + "，type：" + type + "，描述：" + err_msg);
                    return null;
                }

                if (AppConfig.IsOutputDebugLog)
                    Log.WriteLog(AppConfig.LogDebug, "常规记录日志，云端返回xml (eplus_get_site_dbcofnig_front)", xml_result);

                return Shove._Convert.XMLToDataTable(xml_result);
            }
            catch (Exception er)
            {
                Log.WriteLog(AppConfig.LogMessageclient, "获取站点未构建的页面信息错误", "参数：siteId：" + siteId + "，type：" + type + "，描述：" + er.ToString());
                return null;
            }
        }

        /// <summary>
        /// 通过别名获取站点备份编号
        /// </summary>
        /// <param name="siteId">站点编号</param>
        /// <param name="backAliasName">备份别名</param>
        public static long GetSitePageBackupNumber(long siteId, string backAliasName)
        {
            int iReturn = -1;
            string retXml = string.Empty;
            string errMsg = string.Empty;
            try
            {
                // The service call is wrapped on its own so that exceptions and negative return
                // codes are logged with different details, though both give -1.
                iReturn = messageLogics.eplus_get_site_page_backup(siteId, backAliasName, ref retXml, ref errMsg);
            }
            catch (Exception er)
            {
                Log.WriteLog(AppConfig.LogMessageclient, "获取站点备份编号错误", "参数：siteId：" + siteId + "，描述：" + er.ToString());
                return -1;
            }
            if (iReturn < 0)
            {
                Log.WriteLog(AppConfig.LogMessageclient, "获取站点备份编号错误", "参数：siteId：" + siteId + "，描述：" + errMsg);
                return -1;
            }

            // The backup number is the first column of the first row; an empty reply, an empty
            // table or a value that is not a number all return -1.
            if (!String.IsNullOrEmpty(retXml))
            {
                DataTable resTable = Shove._Convert.XMLToDataTable(retXml);
                if (resTable != null && resTable.Rows.Count > 0)
                {
                    return Shove._Convert.StrToLong(resTable.Rows[0][0].ToString(), -1);
                }
            }

            return -1;
        }

        /// <summary>
        /// 通过站点备份编号还原站点
        /// </summary>
        /// <param name="siteId">站点编号</param>
        /// <param name="backNumber">备份号</param>
        /// <returns>-1:失败。1：成功。</returns>
        public static int ResetSitePageBackupByNumber(long siteId, long backNumber)
        {
            int iReturn = -1;
            string errMsg = string.Empty;
            try
            {
                // A non-negative return from the service is passed through unchanged; exceptions
                // and negative codes both become -1.
                iReturn = messageLogics.eplus_reset_site_page_backup(siteId, backNumber, ref errMsg);
            }
            catch (Exception er)
            {
                Log.WriteLog(AppConfig.LogMessageclient, "通过站点备份编号还原站点错误", "参数：siteId：" + siteId + "，backNumber：" + backNumber + "描述：" + er.ToString());
                return -1;
            }
            if (iReturn < 0)
            {
                Log.WriteLog(AppConfig.LogMessageclient, "通过站点备份编号还原站点错误", "参数：siteId：" + siteId + "，backNumber：" + backNumber + "描述：" + errMsg);
                return -1;
            }
            return iReturn;
        }

        #endregion

        /// <summary>
        /// 获取页面正文模版
        /// </summary>
        public static string TemplatePageContents
        {
            get
            {
                // Loaded on first access and kept for the life of the process, so later edits to
                // the file are not seen. If the file reads as empty, it is read again on every
                // access.
                if (String.IsNullOrEmpty(templatePageContents))
                    templatePageContents = FileHelper.ReadAllText(AppConfig.TemplatePageRootPath);
                return templatePageContents;
            }
        }

        /// <summary>
        /// 获取页面JS模版
        /// </summary>
        public static string TemplateJScriptContents
        {
            get
            {
                // Same lazy caching as TemplatePageContents, using the JavaScript template path.
                if (String.IsNullOrEmpty(templateJScriptContents))
                    templateJScriptContents = FileHelper.ReadAllText(AppConfig.TemplateJScriptRootPath);
                return templateJScriptContents;
            }
        }

        /// <summary>
        /// 获取页面style模版
        /// </summary>
        public static string TemplateStyleContents
        {
            get
            {
                // Same lazy caching as TemplatePageContents, using the style template path.
                if (String.IsNullOrEmpty(templateStyleContents))
                    templateStyleContents = FileHelper.ReadAllText(AppConfig.TemplateStyleRootPath);
                return templateStyleContents;
            }
        }

        /// <summary>
        /// 公共方法：修改指定表格数据库字段数值
        /// </summary>
        /// <param name="whereFieldValue">要修改数据的ID,作为where的条件字段名（如：tbName=tb_Site_TextMessage,whereField=_tab.GM_RowId,
        /// 则该参数值：GM_RowId的值；此条件一般为主键） </param>
        /// <param name="fieldName">要修改的字段名</param>
        /// <param name="fieldValue">要修改字段的新值</param>
        /// <param name="tbName">要修改数据的表名。如SolteVex.Site.Business.SitePublicEnum中的值</param>
        /// <returns></returns>
        public static bool UpDateTbFieldValue(string tbName, string whereFieldName, int whereFieldValue, string fieldName, string fieldValue)
        {
            bool b = false;

            Shove.DatabaseFactory.Factory factory1 = null;
            try
            {
                // Loads the service object for table tbName and row whereFieldValue, sets
                // fieldName to fieldValue on the PC data, and returns Update's result.
                IService logic = DataFactory.CreateByTable(tbName).CreateGeneral(whereFieldValue);
                logic.SetProperty(SitePublicEnum.DeviceDataType.PC数据, fieldName, fieldValue);
                string strMsger = string.Empty;
                return logic.Update(out strMsger);
            }
            catch (Exception er)
            {
                if (factory1 != null)
                    factory1.RollbackTranscation();
                // Any exception raised while creating, setting or updating is logged with its
                // message, and the method returns false.
                Log.WriteLog(AppConfig.LogToolBox, "UpDateTbFieldValue", er.Message);
            }
            finally
            {
                if (factory1 != null)
                    factory1.Close();
            }

            return b;
        }
    }
}
