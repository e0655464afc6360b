/*
 * Provides SOAP web methods through which a client registers iOS push device tokens, uploads app
 * certificates and configuration, generates app download QR codes, updates stored app version
 * numbers and lists banner images. Each method, directly or through the method it wraps, rejects a
 * timestamp that is unparsable or more than 15 minutes old. It then verifies a signature built
 * from the call's arguments with SitePublicFunction.PublicKey, and only after that touches files,
 * the database or Option values. ReviceAppInfoHaveImgName ends by calling
 * CreateAppQrCodeHaveImgName with a signature it computes itself, so uploads and standalone QR
 * requests share one image-writing path. Results come back as XML strings from BuildXMLMsg or as
 * DataTables from BuildMsg.
 */
using System;
using System.Data;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.Services;
using System.Xml;
using Shove;
using Shove._IO;
using Shove._Security;
using SolteVex.Site.Log;
using SolteVex.Site.Service;
using SolteVex.Site.Service.Base;
using com.google.zxing;
using com.google.zxing.common;
using System.Drawing.Imaging;
using System.IO;

namespace SolteVex.Site.Business.API
{
    /// <summary>
    /// app相关API
    /// </summary>
    [WebService(Namespace = "http://webservice.example/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    public class APIApp : System.Web.Services.WebService
    {
        /// <summary>
        /// 接收客户端令牌
        /// </summary>
        /// <param name="siteId">站点ID</param>
        /// <param name="token">令牌</param>
        /// <param name="timestamp">时间戳</param>
        /// <param name="sign">签名</param>
        /// <returns>执行结果生成的Xml字符串</returns>
        [WebMethod]
        public string ReviceIOSDeviceToken(int siteId, string token, string timestamp, string sign)
        {
            // The site ID check comes first, so a call for another site is refused with
            // ERROR_SITEID even when its timestamp and signature are valid.
            if (SitePublicValue.SiteId != siteId)
            {
                return APIMethod.BuildXMLMsg(APIMethod.ERROR_SITEID, "无效的站点ID");
            }

            if (string.IsNullOrEmpty(token))
            {
                return APIMethod.BuildXMLMsg(APIMethod.ERROR_CLIENTTOKEN, "令牌为null");
            }

            try
            {
                // Any format DateTime.Parse accepts is allowed. A timestamp 16 minutes old fails
                // the AddMinutes(15) test and one 14 minutes old passes, while a future timestamp
                // is never treated as expired. Parse failures, including a null timestamp, fall
                // into the catch and return ERROR_TIMESTAMP.
                DateTime dt = DateTime.Parse(timestamp);
                if (dt.AddMinutes(15) < DateTime.Now)
                {
                    return APIMethod.BuildXMLMsg(APIMethod.ERROR_FAIL, "已过期");
                }
            }
            catch (Exception)
            {
                return APIMethod.BuildXMLMsg(APIMethod.ERROR_TIMESTAMP, "时间格式错误,格式:yyyy-MM-dd HH:mm:ss");
            }

            // The signature covers the site ID, the token and the timestamp in that order, so
            // changing any one of them makes the check fail.
            if (!SitePublicFunction.CheckSign(sign, SitePublicFunction.PublicKey, new string[] { siteId.ToString(), token, timestamp }))
            {
                return APIMethod.BuildXMLMsg(APIMethod.ERROR_SOIGN, "签名错误");
            }

            DBFactory dbFactory = DBFactory.Create(false);
            DataTable dt_token = null;
            try
            {
                // The token is placed in the filter text with each single quote doubled, so a'b
                // becomes 'a''b' and stays one string literal in the Token condition.
                dt_token = dbFactory.Factory.Open(
                    "T_IOSPushDevices", null,
                    "Token='" + token.Replace("'", "''") + "'", string.Empty, 0, 0);

                // A row is inserted only when no row with this token exists. Registering the same
                // token again therefore changes nothing and still reports success.
                if (dt_token == null || dt_token.Rows.Count < 1)
                {
                    // DateTime is stored as the current server time formatted by
                    // FormatDateTimeToString, not as a DateTime value.
                    dbFactory.Factory.Insert(
                    "T_IOSPushDevices",
                    new Shove.DatabaseFactory.Factory.FieldCollect(new string[] { "DateTime", "Token" }),
                    new Shove.DatabaseFactory.Factory.FieldValueCollect(new object[] { SitePublicFunction.FormatDateTimeToString(DateTime.Now), token })
                    );
                }
                else
                {
                    dt_token.Dispose();
                    dt_token = null;
                }
            }
            catch (Exception ex)
            {
                // On any database error the factory is closed with true and the exception is
                // recorded. The caller gets only the generic ERROR_ELSEERROR message.
                dbFactory.CloseFactory(true);
                SitePublicFunction.RecordError(ex);
                return APIMethod.BuildXMLMsg(APIMethod.ERROR_ELSEERROR, "其它异常");
            }

            // Both the insert case and the already-registered case reach this point, and both
            // close the factory with false.
            dbFactory.CloseFactory(false);
            return APIMethod.BuildXMLMsg(APIMethod.SUCCESS, "成功");
        }

        /// <summary>
        /// 接收APP信息(证书,配置文件,二维码内容)
        /// </summary>
        /// <param name="cerPem">IOS证书PEM</param>
        /// <param name="cerP12">IOS证书P12</param>
        /// <param name="configXML">APP配置文件XML</param>
        /// <param name="cerPWS">IOS证书密码</param>
        /// <param name="iosQrCodeContent">IOS二维码内容</param>
        /// <param name="timestamp">时间戳</param>
        /// <param name="sign">签名</param>
        /// <returns>执行结果生成的Xml字符串</returns>
        [WebMethod]
        public DataTable ReviceAppInfo(byte[] cerPem, byte[] cerP12,
            string configXML, string cerPWS, string iosQrCodeContent, string timestamp, string sign)
        {
            // Passing an empty image name makes the inner method check the signature without
            // imgName and use the default QR file name.
            return ReviceAppInfoHaveImgName(cerPem, cerP12, configXML, cerPWS, iosQrCodeContent, string.Empty, timestamp, sign);
        }

        /// <summary>
        /// 接收APP信息(证书,配置文件,二维码内容)
        /// </summary>
        /// <param name="cerPem">IOS证书PEM</param>
        /// <param name="cerP12">IOS证书P12</param>
        /// <param name="configXML">APP配置文件XML</param>
        /// <param name="cerPWS">IOS证书密码</param>
        /// <param name="iosQrCodeContent">IOS二维码内容</param>
        /// <param name="imgName">二维码图片名称</param>
        /// <param name="timestamp">时间戳</param>
        /// <param name="sign">签名</param>
        /// <returns>执行结果生成的Xml字符串</returns>
        [WebMethod]
        public DataTable ReviceAppInfoHaveImgName(byte[] cerPem, byte[] cerP12,
            string configXML, string cerPWS, string iosQrCodeContent, string imgName, string timestamp, string sign)
        {
            RuntimeLog.Write.Info("接收APP信息 开始");

            // The certificates are always saved under these fixed relative paths below the
            // application base directory, and these same relative strings are what gets stored in
            // Option further down.
            string timpm_pem = "/Config/apn_developer.pem";
            string timpm_p12 = "/Config/apn_developer.p12";
            string cerPemPath = AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/') + timpm_pem;
            string cerP12Path = AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/') + timpm_p12;
            // The uploaded configuration is written to this path and then loaded back from it
            // below to build the column table.
            string configPath = AppDomain.CurrentDomain.BaseDirectory.Trim('/') + "/Config/AppConfig.xml";
            FileInfo file;

            try
            {
                DateTime dt = DateTime.Parse(timestamp);
                if (dt.AddMinutes(15) < DateTime.Now)
                {
                    return APIMethod.BuildMsg(APIMethod.ERROR_FAIL, "已过期");
                }
            }
            catch (Exception)
            {
                return APIMethod.BuildMsg(APIMethod.ERROR_TIMESTAMP, "时间格式错误,格式:yyyy-MM-dd HH:mm:ss");
            }

            // The field list that is checked depends on whether an image name was supplied. A
            // caller that sends a name must include it in the signature between the QR content and
            // the timestamp.
            if (string.IsNullOrEmpty(imgName))
            {
                // Line breaks are stripped from configXML only for the signature check, so
                // "<config>\r\n</config>" is checked as "<config></config>". The file written
                // below keeps the original text.
                if (!SitePublicFunction.CheckSign(sign, SitePublicFunction.PublicKey, new string[] { configXML.Replace("\n", "").Replace("\r", ""), cerPWS, iosQrCodeContent, timestamp }))
                {
                    return APIMethod.BuildMsg(APIMethod.ERROR_SOIGN, "签名错误");
                }
            }
            else
            {
                if (!SitePublicFunction.CheckSign(sign, SitePublicFunction.PublicKey, new string[] { configXML.Replace("\n", "").Replace("\r", ""), cerPWS, iosQrCodeContent, imgName, timestamp }))
                {
                    return APIMethod.BuildMsg(APIMethod.ERROR_SOIGN, "签名错误");
                }
            }

            try
            {
                // The configuration file is rewritten on every call, and any existing copy is
                // deleted first.
                file = new FileInfo(configPath);
                if (file.Exists)
                {
                    file.Delete();
                }
                File.WriteAllText(configPath, configXML);

                // A null or empty PEM array leaves the existing PEM file untouched, but its fixed
                // path is still saved to Option below.
                if (cerPem != null && cerPem.Length > 0)
                {
                    file = new FileInfo(cerPemPath);
                    if (file.Exists)
                    {
                        file.Delete();
                    }
                    File.WriteAllBytes(cerPemPath, cerPem);
                }

                // The P12 file follows the same rule: it is written only when bytes were sent.
                if (cerP12 != null && cerP12.Length > 0)
                {
                    file = new FileInfo(cerP12Path);
                    if (file.Exists)
                    {
                        file.Delete();
                    }
                    File.WriteAllBytes(cerP12Path, cerP12);
                }
                file = null;
            }
            catch (Exception ex)
            {
                SitePublicFunction.RecordError(ex);
                return APIMethod.BuildMsg(APIMethod.ERROR_ELSEERROR, "xml文件或证书文件保存异常：" + ex.Message);
            }

            // The four Option writes run left to right and stop at the first failure because of
            // ||. A failure can therefore leave earlier values already changed. The factory is
            // then closed with true, or with false when all four writes succeed.
            DBFactory dbFactory = DBFactory.Create(true);

            // 保存证书路径及证书密码
            if (!Option.Create((long)Option.OptionKeyCollect.SiteNotificationAppCer).ChangeValue(timpm_pem) ||
                !Option.Create((long)Option.OptionKeyCollect.SiteNotificationAppCer_P12).ChangeValue(timpm_p12) ||
                !Option.Create((long)Option.OptionKeyCollect.SiteNotificationAppCerPassword).ChangeValue(cerPWS) ||
                !Option.Create((long)Option.OptionKeyCollect.SiteNotificationAppQrCode).ChangeValue(iosQrCodeContent))
            {
                dbFactory.CloseFactory(true);
                return APIMethod.BuildMsg(APIMethod.ERROR_ELSEERROR, "保存证书文件和证书密码到数据表出错");
            }
            dbFactory.CloseFactory(false);

            // 导入信息站栏目
            XmlDocument doc = new XmlDocument();
            // Each child of the root config element becomes one row of these four string columns,
            // and the table is later passed to TorneniaConfigNavigateData.
            DataTable configDT = new DataTable();
            configDT.Columns.Add(new DataColumn("nid", typeof(string)));
            configDT.Columns.Add(new DataColumn("type_ids", typeof(string)));
            configDT.Columns.Add(new DataColumn("t_fields", typeof(string)));
            configDT.Columns.Add(new DataColumn("c_fields", typeof(string)));

            try
            {
                doc.Load(configPath);
                if (doc == null)
                {
                    return APIMethod.BuildMsg(APIMethod.ERROR_ELSEERROR, "无效的XML文件");
                }

                // XPath /config matches only a root element named config. Any other root stops the
                // import with an error.
                if (doc.SelectNodes("/config").Count < 1)
                {
                    return APIMethod.BuildMsg(APIMethod.ERROR_ELSEERROR, "XML文件中没有找到config节点");
                }

                // Every child is read through Attributes. A child that lacks one of the four
                // attributes, or a comment node whose Attributes is null, throws and ends in the
                // catch with the conversion error.
                XmlNodeList childNodeList = doc.SelectNodes("/config")[0].ChildNodes;
                foreach (XmlNode item in childNodeList)
                {
                    DataRow newRow = configDT.NewRow();
                    newRow["nid"] = item.Attributes["nid"].Value;
                    newRow["type_ids"] = item.Attributes["type_ids"].Value;
                    newRow["t_fields"] = item.Attributes["t_fields"].Value;
                    newRow["c_fields"] = item.Attributes["c_fields"].Value;

                    configDT.Rows.Add(newRow);
                }
            }
            catch (Exception ex)
            {
                SitePublicFunction.RecordError(ex);
                return APIMethod.BuildMsg(APIMethod.ERROR_ELSEERROR, "XML转DataTable异常：" + ex.Message);
            }
            finally
            {
                doc = null;
            }

            // A config element with no children yields an empty table, which is rejected here
            // after the files and Option values have already been saved.
            if (configDT == null || configDT.Rows.Count < 1)
            {
                return APIMethod.BuildMsg(APIMethod.ERROR_ELSEERROR, "XML配置为空");
            }

            string error = string.Empty;
            // The site type is reconfigured only when either of the two boolean options is set. An
            // error from that step aborts the call before any columns are imported.
            SiteTorneniaConfigData torneniaConfig = new SiteTorneniaConfigData();

            // 配置站点类型
            if (Option.GetBoolean(11115L) || Option.GetBoolean(11153L))
            {
                if (!torneniaConfig.TorneniaConfigSiteType(false, false, out error))
                {
                    return APIMethod.BuildMsg(APIMethod.ERROR_ELSEERROR, "配置站点类型失败：" + error);
                }
            }

            RuntimeLog.Write.Info("配置APP栏目-->开始");
            // The columns are configured from the rows built above. A failure is logged with its
            // reason and returned to the caller.
            if (!torneniaConfig.TorneniaConfigNavigateData(4, configDT, out error))
            {
                RuntimeLog.Write.Info("配置APP栏目 失败-->原因:" + error);
                return APIMethod.BuildMsg(APIMethod.ERROR_ELSEERROR, "配置栏目信息失败：" + error);
            }
            RuntimeLog.Write.Info("配置APP栏目-->完成");

            // 生成二维码
            int type = 2;
            // The timestamp for the inner call is the current time in yyyy-MM-dd HH:mm:ss, which
            // falls within its 15-minute window.
            string tempDate = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            // Content shorter than 100 characters gets five "\n\r" pairs and five spaces appended,
            // 15 characters in all. CreateAppQrCodeHaveImgName pads again if the result is still
            // short, so 40 characters become 55 here and 70 there.
            if (iosQrCodeContent.Length < 100)
            {
                StringBuilder varContent = new StringBuilder(iosQrCodeContent);
                varContent.Append("\n\r\n\r\n\r\n\r\n\r     ");
                iosQrCodeContent = varContent.ToString();
                varContent = null;
            }
            // The inner signature is the UTF-8 MD5 of type, padded content, image name, timestamp
            // and PublicKey concatenated. The DataTable from the QR step, holding either the image
            // path or an error, is what this method returns.
            DataTable resultDt = CreateAppQrCodeHaveImgName(type, iosQrCodeContent, imgName, tempDate,
                Shove._Security.Encrypt.MD5(type.ToString() + iosQrCodeContent + imgName + tempDate + SitePublicFunction.PublicKey, System.Text.Encoding.UTF8));

            RuntimeLog.Write.Info("接收APP信息 结束");
            return resultDt;
        }

        /// <summary>
        /// 创建App下载二维码
        /// </summary>
        /// <param name="type">类型 1:Android 2:IOS</param>
        /// <param name="content">二维码内容</param>
        /// <param name="timestamp">时间戳</param>
        /// <param name="sign">签名</param>
        /// <returns>生成成功后的二维码文件名</returns>
        [WebMethod]
        public DataTable CreateAppQrCode(int type, string content, string timestamp, string sign)
        {
            // With an empty image name, the signature checked is over type, content and timestamp
            // only, and a default file name is chosen.
            return CreateAppQrCodeHaveImgName(type, content, string.Empty, timestamp, sign);
        }

        /// <summary>
        /// 创建App下载二维码
        /// </summary>
        /// <param name="type">类型 1:Android 2:IOS</param>
        /// <param name="content">二维码内容</param>
        /// <param name="imgName">二维码图片名称</param>
        /// <param name="timestamp">时间戳</param>
        /// <param name="sign">签名</param>
        /// <returns>生成成功后的二维码文件名</returns>
        [WebMethod]
        public DataTable CreateAppQrCodeHaveImgName(int type, string content, string imgName, string timestamp, string sign)
        {
            try
            {
                DateTime dt = DateTime.Parse(timestamp);
                if (dt.AddMinutes(15) < DateTime.Now)
                {
                    // In this method an expired timestamp returns ERROR_ELSEERROR, whereas the
                    // other methods use ERROR_FAIL.
                    return APIMethod.BuildMsg(APIMethod.ERROR_ELSEERROR, "时间已过期");
                }
            }
            catch (Exception)
            {
                return APIMethod.BuildMsg(APIMethod.ERROR_TIMESTAMP, "时间格式错误,格式:yyyy-MM-dd HH:mm:ss");
            }

            // As in ReviceAppInfoHaveImgName, a supplied image name must be signed between the
            // content and the timestamp.
            if (string.IsNullOrEmpty(imgName))
            {
                if (!SitePublicFunction.CheckSign(sign, SitePublicFunction.PublicKey, new string[] { type.ToString(), content, timestamp }))
                {
                    return APIMethod.BuildMsg(APIMethod.ERROR_SOIGN, "签名错误");
                }
            }
            else
            {
                if (!SitePublicFunction.CheckSign(sign, SitePublicFunction.PublicKey, new string[] { type.ToString(), content, imgName, timestamp }))
                {
                    return APIMethod.BuildMsg(APIMethod.ERROR_SOIGN, "签名错误");
                }
            }

            BarcodeFormat barcodeFormat = BarcodeFormat.QR_CODE;
            int width = 430;
            int height = 430;

            // Without a supplied name, the file is qrCode_Android.jpg or qrCode_IOS.jpg depending
            // on type. Any other type leaves the name as qrCode_, with no extension.
            if (string.IsNullOrEmpty(imgName))
            {
                imgName = "qrCode_";
                if (type == (int)SoftWareTypes.Android)
                {
                    imgName += "Android.jpg";
                }
                else if (type == (int)SoftWareTypes.IOS)
                {
                    imgName += "IOS.jpg";
                }
            }

            string picSubPath = "/Images/" + imgName;
            string picAbsolutepath = System.Web.HttpContext.Current.Server.MapPath(picSubPath);
            string picDirPath = System.Web.HttpContext.Current.Server.MapPath("/Images");
            try
            {
                // Both paths are normalised with GetFullPath, and the target must start with the
                // Images directory plus a separator, compared without regard to case. A name such
                // as ../web.config resolves outside that directory and is refused.
                string picDirFullPath = Path.GetFullPath(picDirPath).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
                if (!Path.GetFullPath(picAbsolutepath).StartsWith(picDirFullPath, StringComparison.OrdinalIgnoreCase))
                {
                    return APIMethod.BuildMsg(APIMethod.ERROR_ELSEERROR, "无效的二维码图片名称");
                }

                // The directory is created when missing, and an existing image with the same name
                // is deleted, so each call replaces the previous QR image.
                if (!Directory.Exists(picDirPath))
                {
                    Directory.CreateDirectory(picDirPath);
                }

                if (File.Exists(picAbsolutepath))
                {
                    File.Delete(picAbsolutepath);
                }
            }
            catch (Exception ex)
            {
                SitePublicFunction.RecordError(ex);
                return APIMethod.BuildMsg(APIMethod.ERROR_ELSEERROR, ex.Message);
            }

            // Only Android content is saved here, and it is saved before padding. iOS content is
            // stored by ReviceAppInfoHaveImgName under a different key.
            if (type == (int)SoftWareTypes.Android && !Option.Create((long)Option.OptionKeyCollect.SiteNotificationAppQrCodeContent).ChangeValue(content))
            {
                return APIMethod.BuildMsg(APIMethod.ERROR_ELSEERROR, "保存Android二维码图片内容到数据库出错");
            }

            //内容短的话需补一些空格和换行
            if (content.Length < 100)
            {
                // This is the same 15-character padding, so a 30-character link is encoded as 45
                // characters.
                StringBuilder varContent = new StringBuilder(content);
                varContent.Append("\n\r\n\r\n\r\n\r\n\r     ");
                content = varContent.ToString();
                varContent = null;
            }

            try
            {
                // A 430 by 430 QR code is written as JPEG to the mapped path. If this throws, the
                // error is recorded and its message is returned.
                Shove.InformationCode.QrCode.CreateCode(
                   content,
                   barcodeFormat,
                   width,
                   height,
                   picAbsolutepath,
                   ImageFormat.Jpeg);
            }
            catch (Exception ex)
            {
                SitePublicFunction.RecordError(ex);
                return APIMethod.BuildMsg(APIMethod.ERROR_ELSEERROR, ex.Message);
            }

            // CompoundQrCodeAndLogo is given the written file's path. Success then returns the
            // site-relative path, for example /Images/qrCode_IOS.jpg.
            SiteQrCodeHelper im = new SiteQrCodeHelper();
            im.CompoundQrCodeAndLogo(false, picAbsolutepath, 4);

            return APIMethod.BuildMsg(APIMethod.SUCCESS, picSubPath);
        }

        /// <summary>
        /// 更新App版本号
        /// </summary>
        /// <param name="type">类型 1:Android 2:IOS</param>
        /// <param name="version">版本号</param>
        /// <param name="timestamp">时间戳</param>
        /// <param name="sign">签名</param>
        /// <returns>执行结果生成的Xml字符串</returns>
        [WebMethod]
        public DataTable UpdateAppVersion(int type, string version, string timestamp, string sign)
        {
            RuntimeLog.Write.Info("更新APP版本(UpdateAppVersion) 开始");

            try
            {
                DateTime dt = DateTime.Parse(timestamp);
                if (dt.AddMinutes(15) < DateTime.Now)
                {
                    return APIMethod.BuildMsg(APIMethod.ERROR_FAIL, "已过期");
                }
            }
            catch (Exception)
            {
                return APIMethod.BuildMsg(APIMethod.ERROR_TIMESTAMP, "时间格式错误,格式:yyyy-MM-dd HH:mm:ss");
            }

            // The signature covers type, the whole version string including any ### part, and the
            // timestamp.
            if (!SitePublicFunction.CheckSign(sign, SitePublicFunction.PublicKey, new string[] { type.ToString(), version, timestamp }))
            {
                return APIMethod.BuildMsg(APIMethod.ERROR_SOIGN, "签名错误");
            }

            string newVersion = version;
            string debugVersion = string.Empty;
            // The version is split on ###. "A###B" stores A as the release value and B as the
            // debug value, while "A" alone stores an empty debug value, replacing the stored one.
            // Parts after the second are ignored.
            string[] strs = Regex.Split(version, "###");
            if (strs != null)
            {
                newVersion = strs[0];
                debugVersion = strs.Length > 1 ? strs[1] : string.Empty;
            }

            // The factory is closed with true when either write fails and with false after both
            // succeed.
            DBFactory dbFactory = DBFactory.Create(true);
            // The Android type selects the Android keys, and any other type number writes the iOS
            // keys. The release value is written first, and if it fails the debug value is not
            // attempted.
            if (!Option.Create((long)(type == (int)SoftWareTypes.Android ? Option.OptionKeyCollect.SiteNotificationAppAndroidVersionCode : Option.OptionKeyCollect.SiteNotificationAppIOSVersionCode)).ChangeValue(newVersion) ||
                !Option.Create((long)(type == (int)SoftWareTypes.Android ? Option.OptionKeyCollect.SiteNotificationAppAndroidDebugVersionCode : Option.OptionKeyCollect.SiteNotificationAppIOSDebugVersionCode)).ChangeValue(debugVersion))
            {
                dbFactory.CloseFactory(true);
                return APIMethod.BuildMsg(APIMethod.ERROR_ELSEERROR, "更新app版本号失败");
            }

            dbFactory.CloseFactory(false);

            RuntimeLog.Write.Info("更新APP版本(UpdateAppVersion) 完成");
            return APIMethod.BuildMsg(APIMethod.SUCCESS, "更新成功");
        }

        /// <summary>
        /// 更新App版本号
        /// </summary>
        /// <param name="androidVersion">Android版本号</param>
        /// <param name="iosVersion">Ios版本号</param>
        /// <param name="timestamp">时间戳</param>
        /// <param name="sign">签名</param>
        /// <returns>执行结果生成的Xml字符串</returns>
        [WebMethod]
        public DataTable UpdateAllAppVersion(string androidVersion, string iosVersion, string timestamp, string sign)
        {
            RuntimeLog.Write.Info("更新APP版本(UpdateAllAppVersion) 开始");

            try
            {
                DateTime dt = DateTime.Parse(timestamp);
                if (dt.AddMinutes(15) < DateTime.Now)
                {
                    return APIMethod.BuildMsg(APIMethod.ERROR_FAIL, "已过期");
                }
            }
            catch (Exception)
            {
                return APIMethod.BuildMsg(APIMethod.ERROR_TIMESTAMP, "时间格式错误,格式:yyyy-MM-dd HH:mm:ss");
            }

            // One signature covers both version strings and the timestamp, in that order.
            if (!SitePublicFunction.CheckSign(sign, SitePublicFunction.PublicKey, new string[] { androidVersion, iosVersion, timestamp }))
            {
                return APIMethod.BuildMsg(APIMethod.ERROR_SOIGN, "签名错误");
            }

            string newAndroidVersion = string.Empty;
            string debugAndroidVersion = string.Empty;
            // Each platform string is split the same way as in UpdateAppVersion, so androidVersion
            // "A###B" yields release A and debug B.
            string[] androidVersionStr = Regex.Split(androidVersion, "###");
            if (androidVersionStr != null)
            {
                newAndroidVersion = androidVersionStr[0];
                debugAndroidVersion = androidVersionStr.Length > 1 ? androidVersionStr[1] : string.Empty;
            }

            string newIosVersion = string.Empty;
            string debugIosVersion = string.Empty;
            string[] iosVersionStr = Regex.Split(iosVersion, "###");
            if (iosVersionStr != null)
            {
                newIosVersion = iosVersionStr[0];
                debugIosVersion = iosVersionStr.Length > 1 ? iosVersionStr[1] : string.Empty;
            }

            DBFactory dbFactory = DBFactory.Create(true);
            // The four values are written in this order, and the chain stops at the first failure.
            // An error can therefore leave the Android values updated while the iOS values stay
            // unchanged.
            if (!Option.Create((long)Option.OptionKeyCollect.SiteNotificationAppAndroidVersionCode).ChangeValue(newAndroidVersion) ||
                !Option.Create((long)Option.OptionKeyCollect.SiteNotificationAppAndroidDebugVersionCode).ChangeValue(debugAndroidVersion) ||
                !Option.Create((long)Option.OptionKeyCollect.SiteNotificationAppIOSVersionCode).ChangeValue(newIosVersion) ||
                !Option.Create((long)Option.OptionKeyCollect.SiteNotificationAppIOSDebugVersionCode).ChangeValue(debugIosVersion)
            )
            {
                dbFactory.CloseFactory(true);
                return APIMethod.BuildMsg(APIMethod.ERROR_ELSEERROR, "更新app版本号失败");
            }

            dbFactory.CloseFactory(false);

            RuntimeLog.Write.Info("更新APP版本(UpdateAllAppVersion) 完成");
            return APIMethod.BuildMsg(APIMethod.SUCCESS, "更新成功");
        }

        /// <summary>
        /// 获取APP配置元素（例如Banner广告）
        /// </summary>
        /// <param name="deviceID">设备ID</param>
        /// <param name="siteId">站点ID</param>
        /// <param name="type">类型 1:Banner广告 2:频道页广告,暂时只有Banner广告</param>
        /// <param name="timestamp">时间戳</param>
        /// <param name="sign">签名</param>
        /// <returns>执行结果生成的Xml字符串</returns>
        [WebMethod]
        public string GetAPPElements(string deviceID, int siteId, int type, string timestamp, string sign)
        {
            if (SitePublicValue.SiteId != siteId)
            {
                return APIMethod.BuildXMLMsg(APIMethod.ERROR_SITEID, "无效的站点ID");
            }

            try
            {
                DateTime dt = DateTime.Parse(timestamp);
                if (dt.AddMinutes(15) < DateTime.Now)
                {
                    return APIMethod.BuildXMLMsg(APIMethod.ERROR_FAIL, "已过期");
                }
            }
            catch (Exception)
            {
                return APIMethod.BuildXMLMsg(APIMethod.ERROR_TIMESTAMP, "时间格式错误,格式:yyyy-MM-dd HH:mm:ss");
            }

            // The signature covers deviceID, siteId, type and timestamp, in that order.
            if (!SitePublicFunction.CheckSign(sign, SitePublicFunction.PublicKey, new string[] { deviceID, siteId.ToString(), type.ToString(), timestamp }))
            {
                return APIMethod.BuildXMLMsg(APIMethod.ERROR_SOIGN, "签名错误");
            }

            #region 将banner存到本地目录
            
            string elementDir = "/Images/App/Banner/";
            // The banners are whatever files sit in Images/App/Banner under the application base
            // directory; nothing is read from the database.
            string elementDirPath = AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/') + elementDir;
            DirectoryInfo dirInfo = new DirectoryInfo(elementDirPath);
            // A missing directory is created and the call reports NO_DATA. If creating it fails,
            // the exception message is returned instead.
            if (!dirInfo.Exists)
            {
                try
                {
                    dirInfo.Create();
                    return APIMethod.BuildXMLMsg(APIMethod.NO_DATA, "无数据");
                }
                catch (Exception ex)
                {
                    SitePublicFunction.RecordError(ex);
                    return APIMethod.BuildXMLMsg(APIMethod.ERROR_ELSEERROR, ex.Message);
                }
            }
            else
            {
                // Only files directly inside the directory are listed, not subfolders, in the
                // order GetFiles returns them.
                FileInfo[] fileArr = dirInfo.GetFiles();
                if (fileArr == null || fileArr.Length == 0)
                {
                    return APIMethod.BuildXMLMsg(APIMethod.NO_DATA, "无数据");
                }

                StringBuilder resultStr = new StringBuilder();
                // The reply is built as text: a Result element carrying the current time and
                // Number="1", with one File element per banner, such as
                // <File>/Images/App/Banner/a.jpg</File>.
                resultStr.Append("<Result CurrentDateTime=\"" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "\" Number=\"1\" Msg=\"成功\">");

                for (int i = 0; i < fileArr.Length; i++)
                {
                    resultStr.Append("<File>" + elementDir + fileArr[i].Name + "</File>");
                }

                resultStr.Append("</Result>");
                string result = resultStr.ToString();
                resultStr = null;

                return result;
            }
            
            #endregion
        }
    }
}
