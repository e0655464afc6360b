/*
 * Holds process-wide static settings and a small amount of shared state for a site that turns
 * pages into static HTML. AppConfig reads its flags from appSettings once, when the type is first
 * used. It also appends error entries to a text file under the site root and keeps fixed retry
 * constants. AfxAppConfig keeps a "task running" flag in ASP.NET Application state, plus a fixed
 * pool of URL slots sized by CPU core count: AddUrlInThreads claims a slot, SetThreadRuningAddress
 * overwrites one by index, and the Check and GetCanRunThreadCount methods query the pool.
 * EplusQrCodeHelper writes a QR code image to disk once and returns an HTML block that shows it.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Text;
using System.Web;
using SolteVex.Site.Business;
using System.IO;


namespace SolteVex.Ajax
{
    public class AppConfig
    {
        /// <summary>
        /// Resolved lazily and cached in appDomainStr. While the cached value is empty, each get
        /// asks Shove._Web.Utility.GetUrl again, so a failed or empty lookup is retried on the next
        /// read and not stored for good.
        /// </summary>
        public static string AppDomain 
        {
            get
            {
                // If GetUrl throws, the exception is discarded and whatever is already cached,
                // possibly "", is returned.
                try
                {
                    if (string.IsNullOrEmpty(appDomainStr))
                    {
                        appDomainStr=Shove._Web.Utility.GetUrl(); 
                    }
                }
                catch
                {
                }
                return appDomainStr;
            }
            // A set replaces the cached value, and GetUrl is not called again unless the value is
            // set back to empty.
            set 
            {
                appDomainStr=value;
            }
        }

        /// <summary>
        /// Logging runs only when isWriteError is "true". Every exception, including file I/O
        /// failure, is swallowed, so a logging problem never reaches the caller.
        /// </summary>
        public static void WriteErrLog(string errTitle, Exception ex)
        {
            try
            {
                if(isWriteError.Trim().ToLower()=="true")
                {
                    string filePath = SiteRoot + "\\ToEimshtml.txt";
                    // Creating the file and closing the handle at once keeps the create step from
                    // holding the file open while AppendText opens it.
                    if (!File.Exists(filePath))
                    {
                        File.Create(filePath).Close();
                    }

                    StringBuilder sb = new StringBuilder();

                    sb.Append("________________________________________________________________________________________________________________\r\n");
                    sb.Append("日期:" + DateTime.Now.ToString() + "\r\n");
                    sb.Append("标题:" + errTitle + "\r\n");
                    sb.Append("信息:" + ex.Message + "\r\n");
                    sb.Append("内容:" + ex.StackTrace + "\r\n");

                    sb.Append("________________________________________________________________________________________________________________\r\n");

                    using (StreamWriter writer = File.AppendText(filePath))
                    {
                        writer.Write(sb);
                        writer.Flush();
                        writer.Close();
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Does the same as the overload above, but writes a caller-supplied content string in
        /// place of the exception's message and stack trace.
        /// </summary>
        public static void WriteErrLog(string errTitle, string content)
        {
            try
            {
                if (isWriteError.Trim().ToLower() == "true")
                {
                    string filePath = SiteRoot + "\\ToEimshtml.txt";
                    if (!File.Exists(filePath))
                    {
                        File.Create(filePath).Close();
                    }

                    StringBuilder sb = new StringBuilder();

                    sb.Append("________________________________________________________________________________________________________________\r\n");
                    sb.Append("日期:" + DateTime.Now.ToString() + "\r\n");
                    sb.Append("标题:" + errTitle + "\r\n");
                    sb.Append("内容:" + content + "\r\n");

                    sb.Append("________________________________________________________________________________________________________________\r\n");

                    using (StreamWriter writer = File.AppendText(filePath))
                    {
                        writer.Write(sb);
                        writer.Flush();
                        writer.Close();
                    }
                }
            }
            catch
            {
            }
        }

        // 当前程序所在的目录路径
        public static string SiteRoot = System.AppDomain.CurrentDomain.BaseDirectory;

        /// <summary>
        /// A fixed directory-name list that callers can modify, since it is a public static List
        /// rather than a read-only collection.
        /// </summary>
        public static List<string> FilterEimsToHtmlDirectoryCollection = new List<string>()
        {
            "Admin","App_Data","Bin","Css","Images","Js","m","Private"
        };

        public static List<string> TypeOfEimsToHtmlPagePathCollection=new List<string>() { ".Aspx" };

        // 自定义文件字符编码对象
        public static Encoding encod = Encoding.GetEncoding("UTF-8");

        /// <summary>
        /// This is true only when the HtmlHandlerState appSetting, lowercased, equals "true"; a
        /// missing, empty or other value gives false. It is read once, when the type initialises.
        /// </summary>
        public static bool HtmlHandlerState=string.IsNullOrEmpty(ConfigurationManager.AppSettings["HtmlHandlerState"])?false:ConfigurationManager.AppSettings["HtmlHandlerState"].ToString().ToLower()=="true"?true:false;

        /// <summary>
        /// Backing store for AppDomain. It is public, so code can write it directly without going
        /// through the property.
        /// </summary>
        public static string appDomainStr = "";

        /// <summary>
        /// 是否记录错误false:不记录,true:记录
        /// </summary>
        public static string isWriteError = string.IsNullOrEmpty(ConfigurationManager.AppSettings["isWriteCommandToLogger"]) ? "false" : ConfigurationManager.AppSettings["isWriteCommandToLogger"].ToString().ToLower() == "true" ? "true" : "false";

        #region 网站程序自动升级

        private static string desk_get_server_version_error = "服务器网站文件版本: 未知的网站版本!";
        public static string Desk_Get_Server_Version_Error
        {
            get { return AppConfig.desk_get_server_version_error; }
        }

        #endregion

        /// <summary>
        /// 异常重试次数
        /// </summary>
        public const int ReTryTbCount = 2;
        /// <summary>
        /// 异常重试表时等待执行
        /// </summary>
        public static int ReTryDataThreadSleep = 1000;
        /// <summary>
        /// 异常重试Do时等待执行
        /// </summary>
        public static int ReTryDoThreadSleep = 50;

        /// <summary>
        /// 表异常重试等待时间
        /// </summary>
        public const int ReTryTbSleep = 2;

        /// <summary>
        /// 建联接重试次数
        /// </summary>
        public const int ReTryConnCount = 2;

        /// <summary>
        /// 建联接重试等待时间
        /// </summary>
        public const int ReTryConnSleep = 2;

        /// <summary>
        /// 事务建立重试次数
        /// </summary>
        public const int ReTryFactoryCount = 2;

        /// <summary>
        /// 事务建立重试等待时间
        /// </summary>
        public const int ReTryFactorySleep = 50;

        /// <summary>
        /// 开事务重试次数
        /// </summary>
        public const int ReTryBeginCount = 2;

        /// <summary>
        /// 开事务重试等待时间
        /// </summary>
        public const int ReTryBeginSleep = 2;

        /// <summary>
        /// 执行SQl重试次数
        /// </summary>
        public const int ReTrySetInnerHtmlCount = 2;

        /// <summary>
        /// 执行SQl重试等待时间
        /// </summary>
        public const int ReTrySetInnerHtmlSleep = 2;

        /// <summary>
        /// 事务提交重试次数
        /// </summary>
        public const int ReTryCommitCount = 2;

        /// <summary>
        /// 事务提交重试等待时间
        /// </summary>
        public const int ReTryCommitSleep = 50;

        /// <summary>
        /// 事务回滚重试次数
        /// </summary>
        public const int ReTryRollbackCount = 2;

        /// <summary>
        /// 事务回滚重试等待时间
        /// </summary>
        public const int ReTryRollbackSleep = 2;

        /// <summary>
        /// Factory.Close重试次数
        /// </summary>
        public const int ReTryCloseCount = 2;

        /// <summary>
        /// Factory.Close重试等待时间
        /// </summary>
        public const int ReTryCloseSleep = 10;

        /// <summary>
        /// 一次清空文件夹重试次数
        /// </summary>
        public const int ReTryDelFileCount = 2;

        /// <summary>
        /// 一次清空文件夹重试等待时间
        /// </summary>
        public const int ReTryDelFileSleep = 50;

        /// <summary>
        /// 重试写流次数
        /// </summary>
        public const int ReTryStreamWrite = 1;

        /// <summary>
        /// 获取任务等待时间
        /// </summary>
        public const int TimeOutForThread = 3;

        /// <summary>
        /// 处理URL超时时间
        /// </summary>
        public const int TimeOutGetUrl = 120;

    }

    public class AfxAppConfig 
    { 
        public static int sleep = 900000;

        #region 自动任务

        /// <summary>
        /// Separate from ThreadMainIsRuning, which reads and writes Application state instead of
        /// this field.
        /// </summary>
        public static bool _threadMainIsRuning = false;
        /// <summary>
        /// 是否在执行任务
        /// </summary>
        private static bool AspxToHtmlThreadIsRuning
        {
            // The flag is stored as a string under one Application key. Only the exact value
            // "true" counts as running, and a missing key counts as not running.
            get
            {
                try
                {
                    if (HttpContext.Current.Application["thread_for_html_is_runing"] == null)
                    {
                        return false;
                    }
                    string str = (string)HttpContext.Current.Application["thread_for_html_is_runing"];
                    if (!string.IsNullOrEmpty(str) && str == "true")
                    {
                        return true;
                    }
                    return false;
                }
                catch (Exception ex)
                {
                    AppConfig.WriteErrLog(" private static bool AspxToHtmlThreadIsRuning get", ex.ToString());
                }
                return false;
            }
            set
            {
                try
                {
                    // Lock and UnLock wrap the write so concurrent requests in the same
                    // application do not overlap. If the assignment throws, UnLock is skipped.
                    HttpContext.Current.Application.Lock();
                    HttpContext.Current.Application["thread_for_html_is_runing"] = value ? "true" : "false"; 
                    HttpContext.Current.Application.UnLock();
                }
                catch (Exception ex)
                {
                    AppConfig.WriteErrLog(" private static bool AspxToHtmlThreadIsRuning st", ex.ToString());
                }
            }
        }

        /// <summary>
        /// Public pass-through to the Application-backed flag, so it depends on a current
        /// HttpContext as well.
        /// </summary>
        public static bool ThreadMainIsRuning
        {
            get
            {
                return AspxToHtmlThreadIsRuning;
            }
            set
            {
                AspxToHtmlThreadIsRuning = value;
            }
        }

        private static int _getCpuNum = -1;
        /// <summary>
        /// 获取CPU核心数
        /// </summary>
        private static int GetCpuNum
        { 
            // The core count is cached after the first good read. Any value of 0 or below, or any
            // exception, yields 2.
            get
            {
                try
                {
                    if (_getCpuNum <= 0)
                    {
                        _getCpuNum = System.Environment.ProcessorCount;
                    }
                    if (_getCpuNum <= 0)
                    {
                        _getCpuNum = 2;
                    }
                    return _getCpuNum;
                }
                catch (Exception)
                {
                    return 2;
                }
            }
        }

        /// <summary>
        /// Parallel slot pools, one pair per size. Index i in an address list goes with index i in
        /// its DbId list, and -2 in a DbId list marks a free slot.
        /// </summary>
        private static List <string> _threadRuningAddress_10 = new List<string>() {"", "", "", "", "", "", "", "", "", "" };
        private static List<long> _threadRuningAddressDbId_10 = new List<long>() { -2, -2, -2, -2, -2, -2, -2, -2, -2, -2 };

        private static List<string> _threadRuningAddress_8 = new List<string>() { "", "", "", "", "", "", "", "" };
        private static List<long> _threadRuningAddressDbId_8 = new List<long>() { -2, -2, -2, -2, -2, -2, -2, -2 };

        private static List<string> _threadRuningAddress_6 = new List<string>() { "", "", "", "", "", "" };
        private static List<long> _threadRuningAddressDbId_6 = new List<long>() { -2, -2, -2, -2, -2, -2 };

        private static List<string> _threadRuningAddress_4 = new List<string>() { "", "", "", "" };
        private static List<long> _threadRuningAddressDbId_4 = new List<long>() { -2, -2, -2, -2 };

        private static List<string> _threadRuningAddress_2 = new List<string>() { "", "" };
        private static List<long> _threadRuningAddressDbId_2 = new List<long>() { -2, -2 };

        /// <summary>
        /// The pool is chosen by core count: 1–2 cores give 2 slots, 3–4 give 4, 5–6 give 6, 7–8
        /// give 8, and more than 8 give 10. For example, 12 cores use the 10-slot lists. Because
        /// GetCpuNum is cached, the same pool is returned on every call.
        /// </summary>
        private static List<string> MthreadRuningAddress
        {
            get
            {
                if(GetCpuNum<=2)
                {
                    return _threadRuningAddress_2;
                }

                if (GetCpuNum > 2 && GetCpuNum <= 4)
                {
                    return _threadRuningAddress_4;
                }

                if (GetCpuNum > 4 && GetCpuNum <= 6)
                {
                    return _threadRuningAddress_6;
                }

                if (GetCpuNum > 6 && GetCpuNum <= 8)
                {
                    return _threadRuningAddress_8;
                }

                if (GetCpuNum > 8 && GetCpuNum <= 10)
                {
                    return _threadRuningAddress_10;
                }

                if (GetCpuNum > 10)
                {
                    return _threadRuningAddress_10;
                }

                return _threadRuningAddress_2;
            }
        }

        /// <summary>
        /// Uses the same thresholds as MthreadRuningAddress, so the two lists always have matching
        /// lengths and indexes.
        /// </summary>
        private static List<long> MthreadRuningAddressDbId
        {
            get
            {
                if (GetCpuNum <= 2)
                {
                    return _threadRuningAddressDbId_2;
                }

                if (GetCpuNum > 2 && GetCpuNum <= 4)
                {
                    return _threadRuningAddressDbId_4;
                }

                if (GetCpuNum > 4 && GetCpuNum <= 6)
                {
                    return _threadRuningAddressDbId_6;
                }

                if (GetCpuNum > 6 && GetCpuNum <= 8)
                {
                    return _threadRuningAddressDbId_8;
                }

                if (GetCpuNum > 8 && GetCpuNum <= 10)
                {
                    return _threadRuningAddressDbId_10;
                }

                if (GetCpuNum > 10)
                {
                    return _threadRuningAddressDbId_10;
                }

                return _threadRuningAddressDbId_2;
            }
        }

        /// <summary>
        /// Checks whether a slot currently holds this id. An exception is reported as true, which
        /// treats the id as busy. Passing -2 matches free slots, so it returns true whenever any
        /// slot is empty.
        /// </summary>
        public static bool CheckUrlIsInThreads(long id)
        {
            try
            {
                if (MthreadRuningAddressDbId.Contains(id))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch(Exception)
            {
                return true;
            }
        }

        /// <summary>
        /// Matches the address exactly, case included. On an exception it returns true, as the id
        /// overload does.
        /// </summary>
        public static bool CheckUrlIsInThreads(string address)
        {
            try
            {
                if (MthreadRuningAddress.Contains(address))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception)
            {
                return true;
            }
        }

        /// <summary>
        /// Despite returning a bool, this reports only whether at least one free slot, marked by a
        /// -2 id, exists. It returns false on an exception.
        /// </summary>
        public static bool GetCanRunThreadCount()
        {
            try
            {
                if (MthreadRuningAddressDbId.Contains(-2))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch
            {
                return false;
            }
        }

        private static readonly object _addUrlLock = new object();

        /// <summary>
        /// Returns the index of the first free slot that was filled, or -1 when every slot is busy.
        /// Callers are serialised by a lock, so each free slot is claimed by one caller only.
        /// </summary>
        public static int AddUrlInThreads(string urlStr, long id)
        {
            try
            {
                int retInt = -1;
                lock (_addUrlLock)
                {
                    // Slots are scanned from index 0, so the lowest free slot is taken. For
                    // example, with DbIds [5, -2, -2, -2] the method writes to index 1 and returns
                    // 1.
                    for (int i = 0; i < MthreadRuningAddressDbId.Count; i++)
                    {
                        if (MthreadRuningAddressDbId[i] == -2)
                        {
                            retInt = i;
                            MthreadRuningAddress[i] = urlStr; 
                            // The id is written last. If id is -2, the slot still looks free to
                            // later callers even though its address was set.
                            MthreadRuningAddressDbId[i] = id;
                            break;
                        }
                    }
                }

                return retInt;
            }
            catch
            {
                return -1;
            }
        }

        private static string _threadRuningAddressOne = "";

        /// <summary>
        /// A single shared value, independent of the slot pools, with no locking.
        /// </summary>
        public static string ThreadRuningAddressOne
        {
            get
            {
                return AfxAppConfig._threadRuningAddressOne;
            }
            set
            {
                AfxAppConfig._threadRuningAddressOne = value;
            }
        }

        /// <summary>
        /// Reads slot number from both lists with no bounds check, so an index outside the pool
        /// throws ArgumentOutOfRangeException to the caller.
        /// </summary>
        public static void GetThreadRuningAddress(ref string address, ref long id, int number)
        {
            address = MthreadRuningAddress[number];
            id = MthreadRuningAddressDbId[number];
        }

        /// <summary>
        /// Overwrites slot number in both lists without taking _addUrlLock. An out-of-range index
        /// is silently ignored by the empty catch.
        /// </summary>
        public static void SetThreadRuningAddress(string address, long id, int number)
        {
            try
            {
                // When the slot's address is already empty and an empty address is passed, the
                // method returns early, so the slot's id is left as it was.
                if (MthreadRuningAddress[number] == "" && address == "")
                {
                    return;
                }
                MthreadRuningAddress[number] = address;
                MthreadRuningAddressDbId[number] = id;
            }
            catch
            { 
            }
        }

        #endregion

        /// <summary>
        /// Reads one option from row id 1 of t_options. It returns true when the value is "1" or
        /// converts to true with Shove._Convert.StrToBool. A null result or any exception gives
        /// false, and the factory is closed in finally either way.
        /// </summary>
        public static bool IsAutoCreateHtml()
        {
            Shove.DatabaseFactory.Factory factory = null;
            try
            {
                bool ret = false;
                factory = new Shove.DatabaseFactory.FactoryManager().factory;
                Object obj = factory.ExecuteScalar("select IsAutoCreateHtml from t_options where id = 1");

                if (obj != null)
                {
                    if ((obj.ToString().Trim() == "1") || (Shove._Convert.StrToBool(obj.ToString(), false) == true))
                    {
                        ret = true;
                    }
                    else
                    {
                        ret = false;
                    }
                }
                else
                {
                    ret = false;
                }
                return ret;
            }
            catch
            {
                return false;
            }
            finally 
            {
                if (factory != null)
                {
                    factory.Close();
                }
            }
        }

        private static int _intIsReWriteUrl = 0;
        public static bool _IsReWriteUrl = false;

        public static bool IsReWriteUrl(Shove.DatabaseFactory.Factory factory, EimsToHtml eims)
        {
            try
            {
                // The result is worked out once per process. The flag is set to 1 before calling
                // eims.IsReWriteUrl, so if that call throws there is no retry and _IsReWriteUrl
                // stays at its last value, which starts as false. Calls made with a null factory
                // or eims before the first check just return that value.
                if (_intIsReWriteUrl == 0 && factory != null && eims != null)
                {
                    _intIsReWriteUrl = 1;
                    _IsReWriteUrl = eims.IsReWriteUrl(factory);
                }
            }
            catch
            {
            }
            return _IsReWriteUrl;
        }

        /// <summary>
        /// 生成的html文件中URL的签名防盗链
        /// </summary>
        private static string UrlSecurityKey = System.Configuration.ConfigurationManager.AppSettings["UrlSecurityKey"];

        /// <summary>
        /// 在请求页面上检查URL的签名防盗链
        /// </summary>
        private static List<string> _CheckUrlSecurityKey = null;
        /// <summary>
        /// When the UrlSecurityKey appSetting is set, each read splits it on commas into a new
        /// list, so a value of "a,b" gives ["a", "b"]. When it is unset, the getter returns the
        /// backing field, which nothing here assigns, so the result is null.
        /// </summary>
        public static List<string> CheckUrlSecurityKey
        {
            get
            {
                if (string.IsNullOrEmpty(UrlSecurityKey))
                {
                    return _CheckUrlSecurityKey;
                }
                else
                {
                    string[] arrKey = UrlSecurityKey.Split(',');
                    // Split always returns at least one element, so for a non-empty setting this
                    // test always passes.
                    if (arrKey != null && arrKey.Length > 0)
                    {
                        _CheckUrlSecurityKey = new List<string>(arrKey);
                    }
                }

                return _CheckUrlSecurityKey;
            }
        }
    }

    public class EplusQrCodeHelper
    {
        /// <summary>
        /// The file name comes from the request host with every dot removed and then every "www"
        /// removed. The image is created only if that file does not already exist, so later calls
        /// reuse it even if siteMobileDomain changes. The HTML is returned whether or not image
        /// creation succeeded.
        /// </summary>
        public string CreaterQrCodeImage(string siteMobileDomain)
        {
            string siteName = System.Web.HttpContext.Current.Request.Url.Host.Replace(".", "").Replace("www", "");//站点名称
            string grCodeFilePath = PathCombine(AppConfig.SiteRoot, string.Format("Images/qrCode_{0}.jpg", siteName));
            if (!Directory.Exists(Path.GetDirectoryName(grCodeFilePath)))
            {
                Directory.CreateDirectory(Path.GetDirectoryName(grCodeFilePath));
            }
            if (!File.Exists(grCodeFilePath))
            {
                CreateQrCodeImager(grCodeFilePath, siteMobileDomain);
                SiteQrCodeHelper qrCode = new SiteQrCodeHelper();
                try
                {
                    // This post-processes the file just written. A failure is recorded, and the
                    // plain QR image stays on disk.
                    qrCode.CompoundQrCodeAndLogo(false, grCodeFilePath, 2);
                }
                catch (Exception ex)
                { 
                    SitePublicFunction.RecordError(ex);
                }
            }
            System.Text.StringBuilder qrCodeHtml = new System.Text.StringBuilder();
            // Builds a fixed-position 100×100 block whose style and caption come from SiteConfig.
            // The inline script moves the block into the parent page's body when the page is shown
            // inside an iframe, and clears it from the frame.
            qrCodeHtml.Append("<div style='position:fixed;z-index:60000;").Append(SitePublicValue.SiteConfig.QRCodeStyleMobile).Append(";width:100px; height:100px;' id='qrcode'>\r\n                                <img src='/Images/qrCode_" + siteName + ".jpg' width='100' height='100' />\r\n                                <div style=' font-family:微软雅黑; font-size:12px; line-height:16px; padding:0 8px; background-color:#fff; text-align:center;'>").Append(SitePublicValue.SiteConfig.QRCodeMobileTip).Append("</div>\r\n                            </div>\r\n                            <script type='text/javascript'>\r\n                                if (self.frameElement && self.frameElement.tagName == 'IFRAME') {\r\n                                    $(window.parent.document).find('body').append(document.getElementById('qrcode').outerHTML);\r\n                                    document.getElementById('qrcode').outerHTML = '';\r\n                                }\r\n                            </script>");
            return qrCodeHtml.ToString();
        }

        /// <summary>
        /// Writes a 430×430 JPEG that encodes content. It returns false after recording the error
        /// if generation throws, and true otherwise.
        /// </summary>
        private bool CreateQrCodeImager(string grCodeFilePath, string content)
        {
            com.google.zxing.BarcodeFormat barCodeFormat = com.google.zxing.BarcodeFormat.QR_CODE;

            int imgWidth = 430;
            int imgHeight = 430;
            try
            {
                //加空格的原因是QR扫描第一个参数识别不了
                content += "                                         ";
                Shove.InformationCode.QrCode.CreateCode(content, barCodeFormat, imgWidth, imgHeight, grCodeFilePath, System.Drawing.Imaging.ImageFormat.Jpeg);
            }
            catch (Exception ex)
            {
                SitePublicFunction.RecordError(ex);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Trims separators so that exactly one joins the two parts, then turns every slash into a
        /// backslash. For example, base "C:\site\" and sub "/Images/a.jpg" give
        /// "C:\site\Images\a.jpg".
        /// </summary>
        private string PathCombine(string basePath, string subPath)
        {
            string ret = "";

            try
            { 
                basePath = basePath.TrimEnd('\\');
                basePath = basePath.TrimEnd('/');
                basePath += @"\";
                subPath = subPath.TrimStart('\\');
                subPath = subPath.TrimStart('/');
                ret = Path.Combine(basePath, subPath);
                // Converting to forward slashes and back leaves only backslashes in the result.
                ret = ret.Replace("\\", "/");
                if (!string.IsNullOrEmpty(ret))
                {
                    ret = ret.Replace("/", "\\");
                }
                return ret;
            }
            catch
            {
                // On failure, this falls back to a plain Path.Combine on the partly trimmed
                // inputs. It returns "" if that also throws.
                try
                {
                    ret = Path.Combine(basePath, subPath.TrimStart('\\').TrimStart('/'));
                }
                catch
                {
                }
            }

            if (!string.IsNullOrEmpty(ret))
            {
                ret = ret.Replace("/", "\\");
            }
            return ret;
        }
    }
}
