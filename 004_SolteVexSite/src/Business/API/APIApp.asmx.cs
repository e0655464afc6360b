/*
 * Exposes SOAP web methods that register iOS push tokens, receive app certificates and column
 * configuration, generate app download QR code images, store app versions and download paths, and
 * list app banner images. Each method checks the request in the same order: site id where the
 * method takes one, then a timestamp no older than 15 minutes, then an MD5 sign checked by
 * SitePublicFunction.CheckSign with PublicKey over the method's own arguments. The first failed
 * check ends the call with a coded reply. Methods returning string reply with BuildXMLMsg XML, and
 * those returning DataTable reply with BuildMsg tables, using 1 for success and negative codes for
 * failures. ReviceAppInfoHaveImgName finishes by calling CreateAppQrCodeHaveImgName with a
 * timestamp and sign it builds itself.
 */
using System;
using System.Linq;
using System.Data;
using System.Web;
using System.Web.Services;
using Shove;
using Shove.DatabaseFactory;
using System.Drawing.Imaging;
using Shove._Security;
using com.google.zxing;
using System.Text;
using SolteVex.Site.Service.Base;
using SolteVex.Site.Business.Navigate.AdminRule;
using System.Xml;
using System.IO;
using System.Text.RegularExpressions;

namespace SolteVex.Site.Business.API
{
    /// <summary>
    /// APIApp 的摘要说明
    /// </summary>
    [WebService(Namespace = "http://service.example/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    public class APIApp : System.Web.Services.WebService
    {
        /// <summary>
        /// 接收苹果推送通知令牌信息，保存到数据库
        /// </summary>
        /// <param name="siteId">站点编号</param>
        /// <param name="token">苹果推送通知接口返回秘钥</param>
        /// <param name="timestamp">时间戳，格式：yyyy-MM-dd HH:mm:ss</param>
        /// <param name="sign">消息签名：MD5(siteId/token/timestamp/MD5Key)</param>
        /// <returns>
        /// 返回如下格式的XML
        /// [1：成功][<-1001：异常>]["msg"]
        /// </returns>
        /// 
        [WebMethod]
        public string ReviceIOSDeviceToken(int siteId, string token, string timestamp, string sign)
        {
            // 验证站点Id
            if (SitePublicValue.SiteId != siteId)
            {
                // A site id other than the one this deployment serves is refused with -1006 before
                // anything else is looked at.
                return APIMethod.BuildXMLMsg(-1006, "无效的站点ID");
            }

            // 验证TOKEN
            if (string.IsNullOrEmpty(token))
            {
                return APIMethod.BuildXMLMsg(-1007, "令牌为null");
            }

            // 验证时间格式
            try
            {
                DateTime ts = DateTime.Parse(timestamp);
                // A timestamp is accepted while it is at most 15 minutes old: one sent as 10:00:00
                // passes until 10:15:00 and gives -1100 from 10:15:01 on. Text that DateTime.Parse
                // cannot read lands in the catch and gives -1005.
                if (ts.AddMinutes(15) < DateTime.Now)
                {
                    return APIMethod.BuildXMLMsg(-1100, "已过期");
                }
            }
            catch (Exception exc)
            {
                return APIMethod.BuildXMLMsg(-1005, "时间格式错误,格式:yyyy-MM-dd HH:mm:ss");
            }

            // 验证信息签名
            if (!SitePublicFunction.CheckSign(sign, SitePublicFunction.PublicKey, siteId.ToString(), token, timestamp))
            {
                // The sign is checked over siteId, token and timestamp; a mismatch returns -1001
                // and nothing is written.
                return APIMethod.BuildXMLMsg(-1001, "签名错误");
            }

            DBFactory dbf = DBFactory.Create(false);

            try
            {
                // Single quotes in the token are doubled so it stays inside the quoted literal of
                // the condition; the query only tells whether this exact token is already stored.
                DataTable dr = dbf.Factory.Open("T_IOSPushDevices", null, "Token='" + token.Replace("'", "''") + "'", string.Empty, 0, 0);
                if (dr == null || dr.Rows.Count < 1)
                {
                    // Only an unseen token is inserted, stamped with the current time, so a device
                    // that registers again keeps one row and still gets the success reply.
                    dbf.Factory.Insert("T_IOSPushDevices", new Factory.FieldCollect(new string[] { "DateTime", "Token" }), new Factory.FieldValueCollect(new object[] { SitePublicFunction.FormatDateTimeToString(DateTime.Now), token }));
                }
                else
                {
                    dr.Dispose();
                }
            }
            catch (Exception exc)
            {
                // On any database error the factory is closed with true, the exception is logged,
                // and the caller gets -1100 instead of the exception.
                dbf.CloseFactory(true);
                SitePublicFunction.RecordError(exc);
                return APIMethod.BuildXMLMsg(-1100, "其它异常");
            }

            dbf.CloseFactory(false);

            return APIMethod.BuildXMLMsg(1, "成功");

        }

        /// <summary>
        /// 接收APP信息包括：证书、Config配置
        /// </summary>
        /// <param name="cerPem">Pem证书文件</param>
        /// <param name="cerP12">P12证书文件</param>
        /// <param name="configXML">栏目配置XML</param>
        /// <param name="cerPWS">证书密码</param>
        /// <param name="iosQrCodeContent">ios二维码扫描内容</param>
        /// <param name="timestamp">时间戳，格式：yyyy-MM-dd HH:mm:ss</param>
        /// <param name="sign">消息签名：MD5(configXML/cerPWS/iosQrCodeContent/timestamp/MD5Key)</param>
        /// <returns></returns>
        /// 
        [WebMethod]
        public DataTable ReviceAppInfo(byte[] cerPem, byte[] cerP12, string configXML, string cerPWS, string iosQrCodeContent, string timestamp, string sign)
        {
            // Delegates with an empty image name, which makes the callee check the sign without
            // imgName and name the QR image by platform.
            return ReviceAppInfoHaveImgName(cerPem, cerP12, configXML, cerPWS, iosQrCodeContent, string.Empty, timestamp, sign);
        }

        /// <summary>
        /// 接收APP信息包括：证书、Config配置
        /// </summary>
        /// <param name="cerPem">Pem证书文件</param>
        /// <param name="cerP12">P12证书文件</param>
        /// <param name="configXML">栏目配置XML</param>
        /// <param name="cerPWS">证书密码</param>
        /// <param name="iosQrCodeContent">ios二维码扫描内容</param>
        ///  <param name="imgName">文件名：xxx.jpg</param>
        /// <param name="timestamp">时间戳，格式：yyyy-MM-dd HH:mm:ss</param>
        /// <param name="sign">消息签名：MD5(configXML/cerPWS/iosQrCodeContent/timestamp/MD5Key)</param>
        /// <returns></returns>
        [WebMethod]
        public DataTable ReviceAppInfoHaveImgName(byte[] cerPem, byte[] cerP12, string configXML, string cerPWS, string iosQrCodeContent, string imgName, string timestamp, string sign)
        {
            Log.RuntimeLog.Write.Info("接收APP信息 开始");
            // These site-relative paths are the values stored in options 11159 and 11160 further
            // down, while the files themselves are written under the application base directory.
            string savePath = "/Config/apn_developer.pem";
            string savePath1 = "/Config/apn_developer.p12";

            // pem证书全路径
            string filePath = AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/') + savePath;

            // p12证书全路径
            string filePath1 = AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/') + savePath1;

            // Config配置全路径
            string cfgPath = AppDomain.CurrentDomain.BaseDirectory.Trim('/') + "/Config/AppConfig.xml";

            // 验证时间格式
            try
            {
                DateTime ts = DateTime.Parse(timestamp);
                // Same 15-minute freshness rule as the token method, but the failures come back as
                // DataTable replies from BuildMsg.
                if (ts.AddMinutes(15) < DateTime.Now)
                {
                    return APIMethod.BuildMsg(-1100, "已过期");
                }
            }
            catch (Exception exc)
            {
                return APIMethod.BuildMsg(-1005, "时间格式错误,格式:yyyy-MM-dd HH:mm:ss");
            }

            // 验证信息签名
            if (string.IsNullOrEmpty(imgName))
            {
                // CR and LF characters are removed from configXML before the check, so a caller
                // must sign the XML with every line break stripped, while the file written below
                // keeps the text as received.
                if (!SitePublicFunction.CheckSign(sign, SitePublicFunction.PublicKey, configXML.Replace("\n", "").Replace("\r", ""), cerPWS, iosQrCodeContent, timestamp))
                {
                    return APIMethod.BuildMsg(-1001, "签名错误");
                }
            }
            else
            {
                // When imgName is given it is passed to CheckSign between iosQrCodeContent and
                // timestamp.
                if (!SitePublicFunction.CheckSign(sign, SitePublicFunction.PublicKey, configXML.Replace("\n", "").Replace("\r", ""), cerPWS, iosQrCodeContent, imgName, timestamp))
                {
                    return APIMethod.BuildMsg(-1001, "签名错误");
                }
            }
            try
            {
                // 删除旧文件
                FileInfo file = new FileInfo(cfgPath);
                // The config file is always replaced with the received XML text, while each
                // certificate file is replaced only when its byte array is non-empty, so a call
                // without a pem keeps the previous pem on disk.
                if (file.Exists)
                {
                    file.Delete();
                }
                // 保存XML文件
                File.WriteAllText(cfgPath, configXML);

                // 保存pem证书文件
                if (cerPem != null && cerPem.Length > 0)
                {
                    file = new FileInfo(filePath);
                    if (file.Exists)
                    {
                        file.Delete();
                    }
                    File.WriteAllBytes(filePath, cerPem);
                }
                // 保存p12证书文件
                if (cerP12 != null && cerP12.Length > 0)
                {
                    file = new FileInfo(filePath1);
                    if (file.Exists)
                    {
                        file.Delete();
                    }
                    File.WriteAllBytes(filePath1, cerP12);
                }

                file = null;
            }
            catch (Exception exc)
            {
                // Any file error is logged and answered with -1100 plus the exception message; the
                // option values below are not touched in that case.
                SitePublicFunction.RecordError(exc);
                return APIMethod.BuildMsg(-1100, "xml文件或证书文件保存异常：" + exc.Message);
            }

            // 将pem证书文件路径和P12证书文件路径，以及证书密码保存到数据库：Option表
            DBFactory dbf = DBFactory.Create(true);
            // The four option updates run left to right and stop at the first one that returns
            // false: if option 11160 fails, options 11161 and 11167 are not attempted. Any failure
            // closes the factory with true and returns -1100.
            if (!SolteVex.Site.Service.Option.Create(11159).ChangeValue(savePath) || !SolteVex.Site.Service.Option.Create(11160).ChangeValue(savePath1) || !SolteVex.Site.Service.Option.Create(11161).ChangeValue(cerPWS) || !SolteVex.Site.Service.Option.Create(11167).ChangeValue(iosQrCodeContent))
            {
                dbf.CloseFactory(true);
                return APIMethod.BuildMsg(-1100, "保存证书文件和证书密码到数据表出错");
            }

            dbf.CloseFactory(false);

            // 转换XML格式为DataTable格式
            var xmlDoc = new XmlDocument();
            // With XmlResolver set to null the parser does not fetch external resources, such as a
            // DTD, that the uploaded XML refers to.
            xmlDoc.XmlResolver = null;
            DataTable dtXML = new DataTable();
            dtXML.Columns.Add(new DataColumn("nid", typeof(string)));
            dtXML.Columns.Add(new DataColumn("type_ids", typeof(string)));
            dtXML.Columns.Add(new DataColumn("t_fields", typeof(string)));
            dtXML.Columns.Add(new DataColumn("c_fields", typeof(string)));
            try
            {
                // The XML is read back from the file just written, so the configuration that is
                // parsed is the text now on disk.
                xmlDoc.Load(cfgPath);

                if (xmlDoc == null)
                {
                    return APIMethod.BuildMsg(-1100, "无效的XML文件");
                }

                if (xmlDoc.SelectNodes("/config").Count < 1)
                {
                    return APIMethod.BuildMsg(-1100, "XML文件中没有找到config节点");
                }

                #region 转换为DataTable
                // Every child of the root config element becomes one row and must carry nid,
                // type_ids, t_fields and c_fields attributes. A child lacking one, or an XML
                // comment, whose Attributes is null, throws and ends in the -1100 reply. Three
                // item children give a three-row table.
                XmlNodeList xmlNodes = xmlDoc.SelectNodes("/config")[0].ChildNodes;
                foreach (XmlNode node in xmlNodes)
                {
                    DataRow dr = dtXML.NewRow();
                    dr["nid"] = node.Attributes["nid"].Value;
                    dr["type_ids"] = node.Attributes["type_ids"].Value;
                    dr["t_fields"] = node.Attributes["t_fields"].Value;
                    dr["c_fields"] = node.Attributes["c_fields"].Value;
                    dtXML.Rows.Add(dr);
                }
                #endregion
            }
            catch (Exception exc)
            {
                SitePublicFunction.RecordError(exc);
                return APIMethod.BuildMsg(-1100, "XML转DataTable异常：" + exc.Message);
            }
            finally
            {
                xmlDoc = null;
            }

            if (dtXML == null || dtXML.Rows.Count < 1)
            {
                // A config element with no children yields zero rows and stops here, before the
                // site type or the columns are configured.
                return APIMethod.BuildMsg(-1100, "XML配置为空");
            }

            string erMsg = string.Empty;
            SiteTorneniaConfigData xinuCfg = new SiteTorneniaConfigData();
            //已启用API或APP时配置站点类型
            if (SolteVex.Site.Service.Option.GetBoolean((long)EOption.IsAPI) || SolteVex.Site.Service.Option.GetBoolean((long)EOption.IsAPP))
            {
                // The site type is configured only when the IsAPI or IsAPP option is on; the
                // navigation data below is configured for ConfigSite.APP in every case.
                if (!xinuCfg.TorneniaConfigSiteType(false, false, out erMsg))
                {
                    return APIMethod.BuildMsg(-1100, "配置站点类型失败：" + erMsg);
                }
            }

            Log.RuntimeLog.Write.Info("配置APP栏目-->开始");
            // The four-column table goes to TorneniaConfigNavigateData, and its error text is both
            // logged and returned to the caller.
            if (!xinuCfg.TorneniaConfigNavigateData((int)ConfigSite.APP, dtXML, out erMsg))
            {
                Log.RuntimeLog.Write.Info("配置APP栏目 失败-->原因:" + erMsg);
                return APIMethod.BuildMsg(-1100, "配置栏目信息失败：" + erMsg);
            }
            Log.RuntimeLog.Write.Info("配置APP栏目-->完成");

            #region 生成二维码
            int type = (int)ECreateQrcode.IOS;
            DateTime timest = DateTime.Now;
            string _timestamp = timest.ToString("yyyy-MM-dd HH:mm:ss");
            // Content shorter than 100 characters gets ten line-break characters and five spaces
            // appended. The callee pads again by the same rule, so 40 characters become 55 here
            // and 70 in CreateAppQrCodeHaveImgName.
            if (iosQrCodeContent.Length < 100)
            {
                StringBuilder ios_content = new StringBuilder(iosQrCodeContent);
                ios_content.Append("\n\r\n\r\n\r\n\r\n\r     ");
                iosQrCodeContent = ios_content.ToString();
                ios_content = null;
            }

            // The nested call gets a fresh timestamp and an MD5 sign built here from type, the
            // padded content, imgName, that timestamp and PublicKey. Its DataTable is returned
            // unchanged as this method's reply.
            DataTable dtRe = CreateAppQrCodeHaveImgName(type, iosQrCodeContent, imgName, _timestamp, Encrypt.MD5(type.ToString() + iosQrCodeContent + imgName + _timestamp + SitePublicFunction.PublicKey, Encoding.UTF8));
            #endregion
            Log.RuntimeLog.Write.Info("接收APP信息 结束");
            return dtRe;
        }

        /// <summary>
        /// 生成APP下载二维码图片
        /// </summary>
        ///  <param name="type">类型：1：Android,2:IOS</param>
        /// <param name="content">内容，url</param>
        ///  <param name="timestamp">时间戳，格式：yyyy-MM-dd HH:mm:ss</param>
        /// <param name="sign">消息签名：MD5(type/content/timestamp/MD5Key)</param>
        /// <returns>
        /// 返回如下格式的XML
        /// [1：成功][<-1001：异常>]["msg"]
        /// </returns>
        /// 
        [WebMethod]
        public DataTable CreateAppQrCode(int type, string content, string timestamp, string sign)
        {
            // Delegates with an empty image name, so the sign is checked without imgName and a
            // default file name is chosen.
            return CreateAppQrCodeHaveImgName(type, content, string.Empty, timestamp, sign);
        }

        /// <summary>
        /// 生成APP下载二维码图片
        /// </summary>
        /// <param name="type">类型：1：Android,2:IOS</param>
        /// <param name="content">内容，url</param>
        /// <param name="imgName">文件名：xxx.jpg</param>
        /// <param name="timestamp">时间戳，格式：yyyy-MM-dd HH:mm:ss</param>
        /// <param name="sign">消息签名：MD5(type/content/timestamp/MD5Key)</param>
        /// <returns></returns>
        /// 
        [WebMethod]
        public DataTable CreateAppQrCodeHaveImgName(int type, string content, string imgName, string timestamp, string sign)
        {
            #region 验证参数
            // 验证时间格式
            try
            {
                DateTime ts = DateTime.Parse(timestamp);
                if (ts.AddMinutes(15) < DateTime.Now)
                {
                    return APIMethod.BuildMsg(-1100, "时间已过期");
                }
            }
            catch (Exception exc)
            {
                return APIMethod.BuildMsg(-1005, "时间格式错误,格式:yyyy-MM-dd HH:mm:ss");
            }
            // 验证信息签名
            if (string.IsNullOrEmpty(imgName))
            {
                // Without imgName the sign is checked over type, content and timestamp; with it,
                // imgName is passed between content and timestamp.
                if (!SitePublicFunction.CheckSign(sign, SitePublicFunction.PublicKey, type.ToString(), content, timestamp))
                {
                    return APIMethod.BuildMsg(-1001, "签名错误");
                }
            }
            else
            {
                if (!SitePublicFunction.CheckSign(sign, SitePublicFunction.PublicKey, type.ToString(), content, imgName, timestamp))
                {
                    return APIMethod.BuildMsg(-1001, "签名错误");
                }
            }
            #endregion

            BarcodeFormat barcodeFormat = BarcodeFormat.QR_CODE;
            // Every QR image is a 430 by 430 pixel QR_CODE saved as JPEG.
            int imgW = 430;
            int imgH = 430;
            if (string.IsNullOrEmpty(imgName))
            {
                // With no name given, the Android type gets qrCode_Android.jpg and the iOS type
                // gets qrCode_IOS.jpg; any other type value leaves the bare name qrCode_ with no
                // extension.
                imgName = "qrCode_";
                if (type == (int)ECreateQrcode.Android)
                {
                    imgName += "Android.jpg";
                }
                else if (type == (int)ECreateQrcode.IOS)
                {
                    imgName += "IOS.jpg";
                }
            }
            string savePath = "/Images/" + imgName;
            string filePath = HttpContext.Current.Server.MapPath(savePath);
            string dirPath = HttpContext.Current.Server.MapPath("/Images");
            try
            {
                // Both paths are normalised with GetFullPath, and the file must lie under the
                // Images folder plus a trailing separator, compared case-insensitively. A name
                // such as ../x.jpg resolves outside it and gets -1005, as does a name that makes
                // GetFullPath throw.
                string fullDirPath = Path.GetFullPath(dirPath).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
                if (!Path.GetFullPath(filePath).StartsWith(fullDirPath, StringComparison.OrdinalIgnoreCase))
                {
                    return APIMethod.BuildMsg(-1005, "无效的文件名");
                }
            }
            catch (Exception exc)
            {
                SitePublicFunction.RecordError(exc);
                return APIMethod.BuildMsg(-1005, "无效的文件名");
            }
            try
            {
                // 如果文件路径不存在，则创建文件路径
                if (!Directory.Exists(dirPath))
                {
                    // The Images folder is created on first use, and an image of the same name is
                    // deleted before the new one is generated.
                    Directory.CreateDirectory(dirPath);
                }
                //如果文件夹中存在同样名称的图片 删除
                if (System.IO.File.Exists(filePath))
                {
                    System.IO.File.Delete(filePath);
                }
            }

            catch (Exception exc)
            {
                SitePublicFunction.RecordError(exc);
                return APIMethod.BuildMsg(-1100, exc.Message);
            }

            // 将安卓app下载地址保存到数据化
            if (type == (int)ECreateQrcode.Android)
            {
                // Only the Android type stores its content, unpadded, in option 11169; iOS content
                // is stored by ReviceAppInfoHaveImgName as option 11167.
                if (!SolteVex.Site.Service.Option.Create(11169).ChangeValue(content))
                {
                    return APIMethod.BuildMsg(-1100, "保存Android二维码图片内容到数据库出错");
                }
            }

            // Same padding rule as in ReviceAppInfoHaveImgName: content under 100 characters has
            // fifteen characters appended before encoding.
            if (content.Length < 100)
            {
                StringBuilder ios_content = new StringBuilder(content);
                ios_content.Append("\n\r\n\r\n\r\n\r\n\r     ");
                content = ios_content.ToString();
                ios_content = null;
            }
            try
            {
                // CreateCode writes the image straight to filePath; a failure is logged and its
                // message is returned with -1100.
                Shove.InformationCode.QrCode.CreateCode(content, barcodeFormat, imgW, imgH, filePath, ImageFormat.Jpeg);
            }
            catch (Exception exc)
            {
                SitePublicFunction.RecordError(exc);
                return APIMethod.BuildMsg(-1100, exc.Message);
            }

            SiteQrCodeHelper Logo = new SiteQrCodeHelper();
            // The written image is then passed to CompoundQrCodeAndLogo with the APP table index,
            // and the reply carries the site-relative path, for example /Images/qrCode_IOS.jpg.
            Logo.CompoundQrCodeAndLogo(false, filePath, (int)ETableIndex.APP);

            return APIMethod.BuildMsg(1, savePath);
        }

        /// <summary>
        /// 更新APP版本
        /// </summary>
        /// <param name="type">类型：1：Android，2：ISO</param>
        /// <param name="version">版本号</param>
        /// <param name="timestamp">时间戳</param>
        /// <param name="sign">消息签名：MD5(type/version/timestamp/MD5Key)</param>
        /// <returns>
        /// 返回如下格式的XML
        /// [1：成功][<-1001：异常>]["msg"]
        /// </returns>
        /// 
        [WebMethod]
        public DataTable UpdateAppVersion(int type, string version, string timestamp, string sign)
        {
            Log.RuntimeLog.Write.Info("更新APP版本(UpdateAppVersion) 开始");
            // 验证时间格式

            try
            {
                DateTime ts = DateTime.Parse(timestamp);
                if (ts.AddMinutes(15) < DateTime.Now)
                {
                    return APIMethod.BuildMsg(-1100, "已过期");
                }
            }
            catch (Exception exc)
            {
                return APIMethod.BuildMsg(-1005, "时间格式错误,格式:yyyy-MM-dd HH:mm:ss");
            }
            // 验证信息签名
            if (!SitePublicFunction.CheckSign(sign, SitePublicFunction.PublicKey, type.ToString(), version, timestamp))
            {
                return APIMethod.BuildMsg(-1001, "签名错误");
            }

            // version may carry a download path after ###: 2.1.0###/down/app.apk gives 2.1.0 as
            // the version and /down/app.apk as the path. Without ### the path is empty and is
            // stored as empty.
            string[] versions = Regex.Split(version, "###");
            string appDownloadPath = versions[0];
            string iosAppDownloadPath = versions.Length > 1 ? versions[1] : string.Empty;
            DBFactory dbf = DBFactory.Create(true);
            // The Android type selects the AndroidApp and AndroidAppDow options, and every other
            // type value writes the iOS pair. The download option is written only if the version
            // option succeeded.
            if (!SolteVex.Site.Service.Option.Create(type == (int)ECreateQrcode.Android ? (int)EOption.AndroidApp : (int)EOption.IOSApp).ChangeValue(appDownloadPath) || !SolteVex.Site.Service.Option.Create(type == (int)ECreateQrcode.Android ? (int)EOption.AndroidAppDow : (int)EOption.IOSAppDow).ChangeValue(iosAppDownloadPath))
            {
                dbf.CloseFactory(true);
                return APIMethod.BuildMsg(-1100, "更新app版本号失败");
            }

            dbf.CloseFactory(false);

            Log.RuntimeLog.Write.Info("更新APP版本(UpdateAppVersion) 完成");
            return APIMethod.BuildMsg(1, "更新成功");
        }

        /// <summary>
        /// 更新所有APP  设备 版本
        /// </summary>
        /// <param name="androidVersion">Android版本号</param>
        /// <param name="iosVersion">IOS版本号</param>
        /// <param name="timestamp">时间戳</param>
        /// <param name="sign">消息签名：MD5(androidVersion/iosVersion/timestamp/MD5Key)</param>
        /// 
        [WebMethod]
        public DataTable UpdateAllAppVersion(string androidVersion, string iosVersion, string timestamp, string sign)
        {
            Log.RuntimeLog.Write.Info("更新APP版本(UpdateAllAppVersion) 开始");
            string erMsg = string.Empty;
            #region 验证参数
            // 验证时间格式
            try
            {
                DateTime ts = DateTime.Parse(timestamp);
                if (ts.AddMinutes(15) < DateTime.Now)
                {
                    return APIMethod.BuildMsg(-1100, "已过期");
                }
            }
            catch (Exception exc)
            {
                return APIMethod.BuildMsg(-1005, "时间格式错误,格式:yyyy-MM-dd HH:mm:ss");
            }
            // 验证信息签名
            if (!SitePublicFunction.CheckSign(sign, SitePublicFunction.PublicKey, androidVersion, iosVersion, timestamp))
            {
                return APIMethod.BuildMsg(-1001, "签名错误");
            }
            #endregion
            // Each argument is split on ### as in UpdateAppVersion: 3.0###/a.apk and 4.1 give
            // Android 3.0 with /a.apk, and iOS 4.1 with an empty download path.
            string[] aVersion = Regex.Split(androidVersion, "###");
            string[] iVersion = Regex.Split(iosVersion, "###");
            string _androidVersion = aVersion != null ? aVersion[0] : string.Empty;
            string _androidDown = aVersion.Length > 1 ? aVersion[1] : string.Empty;
            string _iosVersion = iVersion != null ? iVersion[0] : string.Empty;
            string _iosDown = iVersion.Length > 1 ? iVersion[1] : string.Empty;

            DBFactory dbf = DBFactory.Create(true);
            // The options are written in the order Android version, Android download, iOS version,
            // iOS download, stopping at the first failure, which closes the factory with true and
            // returns -1100.
            if (!SolteVex.Site.Service.Option.Create((int)EOption.AndroidApp).ChangeValue(_androidVersion)
                   || !SolteVex.Site.Service.Option.Create((int)EOption.AndroidAppDow).ChangeValue(_androidDown)
                || !SolteVex.Site.Service.Option.Create((int)EOption.IOSApp).ChangeValue(_iosVersion)
                || !SolteVex.Site.Service.Option.Create((int)EOption.IOSAppDow).ChangeValue(_iosDown))
            {
                dbf.CloseFactory(true);
                return APIMethod.BuildMsg(-1100, "更新app版本号失败");
            }

            dbf.CloseFactory(false);

            Log.RuntimeLog.Write.Info("更新APP版本(UpdateAllAppVersion) 完成");
            return APIMethod.BuildMsg(1, "更新成功");
        }

        /// <summary>
        /// 获取app端所有新闻图片轮播图片路径
        /// </summary>
        /// <param name="deviceID">设备指纹（UUID）</param>
        /// <param name="siteId">站点编号</param>
        /// <param name="type">1:ios 2:安卓</param>
        /// <param name="timestamp">时间戳</param>
        /// <param name="sign">签名</param>
        /// <returns></returns>
        /// 
        [WebMethod]
        public string GetAPPElements(string deviceID, int siteId, int type, string timestamp, string sign)
        {
            // 验证站点Id
            if (SitePublicValue.SiteId != siteId)
            {
                return APIMethod.BuildXMLMsg(-1006, "无效的站点ID");
            }

            // 验证时间格式
            try
            {
                DateTime ts = DateTime.Parse(timestamp);
                if (ts.AddMinutes(15) < DateTime.Now)
                {
                    return APIMethod.BuildXMLMsg(-1100, "已过期");
                }
            }
            catch (Exception exc)
            {
                return APIMethod.BuildXMLMsg(-1005, "时间格式错误,格式:yyyy-MM-dd HH:mm:ss");
            }

            // 验证信息签名
            if (!SitePublicFunction.CheckSign(sign, SitePublicFunction.PublicKey, deviceID, siteId.ToString(), type.ToString(), timestamp))
            {
                // deviceID and type only take part in the sign; the banner list returned is the
                // same for every device and platform.
                return APIMethod.BuildXMLMsg(-1001, "签名错误");
            }

            // 获取APP上轮播图片位置
            string savePath = "/Images/App/Banner/";
            // Banner files are read from Images/App/Banner under the application base directory
            // and returned as site-relative paths.
            string filePath = AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/') + savePath;

            DirectoryInfo dir = new DirectoryInfo(filePath);
            // 如果文件路径不存在，则创建文件路径
            if (!dir.Exists)
            {
                try
                {
                    // A missing folder is created and reported as -1004 with no data, so the first
                    // call is empty and later calls list whatever files have been placed there.
                    dir.Create();
                    return APIMethod.BuildXMLMsg(-1004, "无数据");
                }
                catch (Exception rexc)
                {
                    SitePublicFunction.RecordError(rexc);
                    return APIMethod.BuildXMLMsg(-1100, rexc.Message);
                }
            }

            FileInfo[] files = dir.GetFiles();
            if (files == null || files.Length == 0)
            {
                return APIMethod.BuildXMLMsg(-1004, "无数据");
            }

            StringBuilder xml = new StringBuilder();
            // The reply is built by hand with the server time, Number 1 and a success message,
            // then one File element per file, such as <File>/Images/App/Banner/a.jpg</File>. Every
            // file in the folder is listed, in the order GetFiles returns.
            xml.Append("<Result CurrentDateTime=\"" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "\" Number=\"" + 1 + "\" Msg=\"" + "成功" + "\">");

            for (int i = 0; i < files.Length; i++)
            {
                xml.Append("<File>" + savePath + files[i].Name + "</File>");
            }
            xml.Append("</Result>");

            string relust = xml.ToString();
            xml = null;

            return relust;
        }

    }
}
