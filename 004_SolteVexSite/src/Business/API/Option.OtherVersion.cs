/*
 * Exposes an ASMX web service that lets a remote caller read and write site option rows. Every
 * method checks three things before touching data: the timestamp must parse and be no more than 15
 * minutes old, the site id must equal SitePublicValue.SiteId, and the sign must match the
 * arguments in the order given in each summary. Each failed check returns early with its own code.
 * Two readers query table F8_Options and return either a DataTable or a hand-built XML string.
 * Step 1 stores the account type, the account and the encrypted token. Step 2 reads option 11163,
 * which step 1 writes, then stores encrypted app credentials and tests them against WeChat; on
 * success it may wipe the local WeChat tables, rebuild the default QR record and queue sync jobs.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Services;
using SolteVex.Site.Business;
using SolteVex.Site.Business.WeiXin;
using System.Text;
using SolteVex.Site.Service;
using Shove._Security;
using System.Collections.Generic;
using Shove.Gateways.Weixin.Gongzhong;
using SolteVex.Site.Service.Base;

namespace SolteVex.Site.Business.API
{
    /// <summary>
    /// 配置API
    /// 命名空间： SolteVex.Site.Business.API
    /// 功能描述： 配置API模块
    /// </summary> 
    [WebService(Namespace = "http://webservice.example/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    public class Option : System.Web.Services.WebService
    {
        /// <summary>
        /// 获取百度统计配置
        /// </summary>
        /// <param name="eimsId"></param>
        /// <param name="siteId"></param>
        /// <param name="timestamp"></param>
        /// <param name="sign">MD5(eimsId+siteId+timestamp+publickey)</param>
        /// <returns></returns>
        [WebMethod]
        public DataTable GetBaiduVisitSatisticsConfig(int eimsId, int siteId, string timestamp, string sign)
        {
            // The table is named "Result", and every exit path, error or success, hands back a
            // DataTable so the caller gets one shape.
            DataTable dt = new DataTable("Result");
            try
            {
                // Parse accepts any format DateTime.Parse understands under the server culture,
                // and null or unparsable input throws into the catch below as -1005. A stamp fails
                // when 15 minutes after it is still earlier than now: a stamp from 10:00 fails at
                // 10:16 and passes at 10:14. Stamps in the future are never rejected by this test.
                DateTime dtStamp = DateTime.Parse(timestamp);
                if (dtStamp.AddMinutes(15) < DateTime.Now)
                {
                    // An expired stamp reports -1001, the same code as a bad signature, so the
                    // caller cannot tell the two apart by code.
                    APIMethod.dtResult(ref dt, "-1001", "签名错误");
                    return dt;
                }
            }
            catch
            {
                APIMethod.dtResult(ref dt, "-1005", "时间格式错误,格式:yyyy-MM-dd HH:mm:ss");
                return dt;
            }
            //站点ID
            if (siteId != SitePublicValue.SiteId)
            {
                // A mismatched site id is checked only after the timestamp, so a bad time format
                // is reported first.
                APIMethod.dtResult(ref dt, "-1006", "站点ID不正确");
                return dt;
            }
            //检验签名
            if (!SitePublicFunction.CheckSign(sign, SitePublicFunction.PublicKey,
            eimsId.ToString(),
            siteId.ToString(),
            timestamp))
            {
                // The sign parts are passed as eimsId, siteId, timestamp, in the order of the
                // summary formula; reordering them breaks existing clients.
                APIMethod.dtResult(ref dt, "-1001", "签名错误");
                return dt;
            }

            string msg = string.Empty;
            // BETWEEN includes both ends, so at most the six option rows with Id 11128 through
            // 11133 are returned.
            string condition = "Id between 11128 and 11133";
            // The factory is closed with true on the exception path and with false after a
            // successful read; every method in these files uses this pairing.
            DBFactory db = DBFactory.Create(false);
            try
            {
                dt = db.Factory.Open("F8_Options", null, condition, string.Empty, 0, 0);
            }
            catch (Exception ex)
            {
                SitePublicFunction.RecordError(ex);
                db.CloseFactory(true);
                // msg is still empty here, so the -1100 reply carries no text and the exception
                // reaches only the error log.
                APIMethod.dtResult(ref dt, "-1100", msg);
                return dt;
            }
            db.CloseFactory(false);
            // A null or empty result is reported as -1100 rather than as an empty table.
            if (dt == null || dt.Rows.Count == 0)
            {
                APIMethod.dtResult(ref dt, "-1100", msg);
                return dt;
            }

            // On success the rows go back through APIMethod.ReturnTable with an empty message.
            return APIMethod.ReturnTable(dt, string.Empty);
        }

        /// <summary>
        /// Returns the requested option values as an XML string; errors also come back as XML from
        /// APIMethod.BuildXMLMsg, using enum codes rather than the string codes of the DataTable
        /// methods.
        /// </summary>
        [WebMethod]
        /// <summary>
        /// 获取配置项值.返回XML值
        /// 备注：
        /// 通过英文逗号,分隔ID
        /// </summary>
        /// <param name="siteId"></param>
        /// <param name="configIds"></param>
        /// <param name="timestamp"></param>
        /// <param name="sign">MD5(siteId+configIds+timestamp+publickey)</param>
        /// <returns></returns>
        public string GetAPPConfig(int siteId, string configIds, string timestamp, string sign)
        {
            // Here the site id is checked before the timestamp, so a wrong site id is reported
            // even when the time format is also bad.
            if (SitePublicValue.SiteId != siteId)
            {
                return APIMethod.BuildXMLMsg(SitePublicEnum.APIErrorCode.F8AC_Error_SiteId, "无效的站点ID");
            }
            try
            {
                DateTime dtStamp = DateTime.Parse(timestamp);
                if (dtStamp.AddMinutes(15) < DateTime.Now)
                {
                   // An expired stamp is reported with the signature error code, as in the other
                   // methods.
                   return APIMethod.BuildXMLMsg(SitePublicEnum.APIErrorCode.F8AC_Error_Sign, "签名错误");   
                }
            }
            catch 
            {
               return APIMethod.BuildXMLMsg(SitePublicEnum.APIErrorCode.F8AC_Error_TimeFormat, "时间格式错误");   
            }

            //检验签名
            if (!SitePublicFunction.CheckSign(sign, SitePublicFunction.PublicKey,
            siteId.ToString(),
            configIds,
            timestamp))
            {
                // The sign covers configIds exactly as sent, before any trimming, so "11, 12" and
                // "11,12" produce different signatures.
                return APIMethod.BuildXMLMsg(SitePublicEnum.APIErrorCode.F8AC_Error_Sign, "签名错误");   
            }
                DataTable dt = null;
                List<string> idList = new List<string>();
                // Each comma-separated piece is trimmed and kept only if it parses as a long, then
                // written back from the parsed number, so the SQL condition holds only digits,
                // minus signs and commas. For example, "11105, abc,011106" yields "Id in
                // (11105,11106)".
                foreach (string part in (configIds ?? string.Empty).Split(','))
                {
                    long id;
                    if (long.TryParse(part.Trim(), out id))
                    {
                        idList.Add(id.ToString());
                    }
                }
                // When no piece parses, for example an empty string or text only, no query is run.
                if (idList.Count == 0)
                {
                    return APIMethod.BuildXMLMsg(SitePublicEnum.APIErrorCode.F8AC_Error_BadQuery, "无效的配置ID");
                }
                string condition = "Id in (" + string.Join(",", idList) + ")";
                string msg = string.Empty;
                DBFactory db = DBFactory.Create(false);
                try
                {
                    dt = db.Factory.Open("F8_Options", null, condition, string.Empty, 0, 0);
                }
                catch (Exception ex)
                {
                    db.CloseFactory(true);
                    SitePublicFunction.RecordError(ex);
                    // Unlike GetBaiduVisitSatisticsConfig, this path returns the exception message
                    // to the caller.
                    return APIMethod.BuildXMLMsg(SitePublicEnum.APIErrorCode.F8AC_Error_BadQuery, ex.Message);                   
                }
                db.CloseFactory(false);
                if (dt == null || dt.Rows.Count == 0)
                {
                   return APIMethod.BuildXMLMsg(SitePublicEnum.APIErrorCode.F8AC_Error_BadQuery, "空数据");  
                }
                StringBuilder xml = new StringBuilder();
                // The root element carries the server time, Number="1" and Msg. Each row then
                // becomes one element named after its Id, with the Value as text, for example
                // <11105>value</11105>. No order is passed to Open, so rows come in whatever order
                // the query yields.
                xml.Append("<Result CurrentDateTime=\"" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "\" Number=\"1\" Msg=\"成功\">");
                foreach (DataRow row in dt.Rows)
                {
                    xml.Append("<"+ row["Id"].ToString() +">");
                    // SecurityElement.Escape turns <, >, &, quotes and apostrophes into entities
                    // so stored values cannot break the markup; the Id used as the tag name is
                    // written unescaped.
                    xml.Append(System.Security.SecurityElement.Escape(row["Value"].ToString()));
                    xml.Append("</"+ row["Id"].ToString() +">");
                }
                
                xml.Append("</Result>");

                return xml.ToString();
        }
        /// <summary>
        /// 设置微信API参数步骤1
        /// </summary>
        /// <param name="siteId">站点ID</param>
        /// <param name="account">账号</param>
        /// <param name="token">API TOKEN</param>
        /// <param name="timestamp"></param>
        /// <param name="sign">MD5(siteId+account+token+weixinAccountType+timestamp+publicKey</param>
        /// <returns></returns>
        [WebMethod]
        public DataTable SetWeixinAPIInfoStep1(long siteId, string account, string token, string weixinAccountType, string timestamp, string sign)
        {
            // Start and end are both logged, but the end message is written only on the success
            // path.
            SitePublicFunction.RecordMsg("SetWeixinAPIInfoStep1(...)方法执行开始");
            DataTable dt = new DataTable("Result");

            // Empty account or token is rejected before any signature work; weixinAccountType may
            // be empty and still goes into the sign and into option 11163.
            if (string.IsNullOrEmpty(account) || string.IsNullOrEmpty(token))
            {
                APIMethod.dtResult(ref dt, "-1100", "无效的参数！");
                return dt;
            }

            #region 签名验证
            try
            {
                DateTime dtStamp = DateTime.Parse(timestamp);
                // This uses the same 15 minute window as the other methods, and future stamps
                // pass.
                if (dtStamp.AddMinutes(15) < DateTime.Now)
                {
                    APIMethod.dtResult(ref dt, "-1001", "签名错误");
                    return dt;
                }
            }
            catch
            {
                APIMethod.dtResult(ref dt, "-1005", "时间格式错误,格式:yyyy-MM-dd HH:mm:ss");
                return dt;
            }
            //站点ID
            if (siteId != SitePublicValue.SiteId)
            {
                APIMethod.dtResult(ref dt, "-1006", "站点ID不正确");
                return dt;
            }
            //检验签名
            if (!SitePublicFunction.CheckSign(sign, SitePublicFunction.PublicKey,
            siteId.ToString(),
            account,
            token,
            weixinAccountType,
            timestamp))
            {
                // The sign parts are siteId, account, token, weixinAccountType, timestamp, in this
                // order.
                APIMethod.dtResult(ref dt, "-1001", "签名错误");
                return dt;
            }
            #endregion

            string msg = string.Empty;

            // Starts at 1 and drops to -1 when any of the three writes below fails. All three
            // writes are still attempted, and writes that already succeeded are not undone when a
            // later one fails.
            int wxApiBindCode = 1;

            #region 更新注册类型
            // Option 11163 receives the raw type string; step 2 later reads it with GetInt and
            // compares it with 1.
            if (Service.Option.Create(11163).ChangeValue(weixinAccountType))
            {
                SitePublicStruct.SiteConfig siteConfig = new SitePublicStruct.SiteConfig();
                siteConfig.WeixinAccountType = Shove._Convert.StrToInt(weixinAccountType, -1);
            }
            else
            {
                wxApiBindCode = -1;
            }
            #endregion
            #region 更新微信帐号
            // The account is stored as plain text in option 11105.
            if (!Service.Option.Create(11105).ChangeValue(account))
            {
                wxApiBindCode = -1;
            }
            #endregion
            #region 更新微信TOKEN
            // The token is encrypted with EncryptSES under the public key before it goes into
            // option 11106, so readers must use DecryptSES with the same key.
            if (!Service.Option.Create(11106).ChangeValue(Encrypt.EncryptSES(token, SitePublicFunction.PublicKey)))
            {
                wxApiBindCode = -1;
            }
            #endregion

            // Any failed write gives the single -1100 "save failed" reply, with no detail about
            // which option failed.
            if (wxApiBindCode < 0)
            {
                APIMethod.dtResult(ref dt, "-1100", "保存失败！");
                return dt;
            }
            APIMethod.dtResult(ref dt, "1", "成功");
            SitePublicFunction.RecordMsg("SetWeixinAPIInfoStep1(...)方法执行到最后，");
            return dt;
        }

        /// <summary>
        /// 设置微信API参数步骤2
        /// </summary>
        /// <param name="siteId">站点ID</param>
        /// <param name="appId">微信开发者ID</param>
        /// <param name="appSecret">微信开发者密码APP SECRET</param>
        /// <param name="timestamp"></param>
        /// <param name="sign">MD5(siteId+appId+appSecret+timestamp+publicKey)</param>
        /// <returns></returns> 
        [WebMethod]
        public DataTable SetWeixinAPIInfoStep2(long siteId, string appId, string appSecret, string timestamp, string sign)
        {
            SitePublicFunction.RecordMsg("SetWeixinAPIInfoStep2(...)方法执行开始");
            DataTable dt = new DataTable("Result");

            // Both credentials are required before the timestamp and signature are even looked at.
            if (string.IsNullOrEmpty(appId) || string.IsNullOrEmpty(appSecret))
            {
                APIMethod.dtResult(ref dt, "-1100", "无效的参数！");
                return dt;
            }

            #region 签名验证
            try
            {
                DateTime dtStamp = DateTime.Parse(timestamp);
                if (dtStamp.AddMinutes(15) < DateTime.Now)
                {
                    APIMethod.dtResult(ref dt, "-1001", "签名错误");
                    return dt;
                }
            }
            catch
            {
                APIMethod.dtResult(ref dt, "-1005", "时间格式错误,格式:yyyy-MM-dd HH:mm:ss");
                return dt;
            }
            //站点ID
            if (siteId != SitePublicValue.SiteId)
            {
                APIMethod.dtResult(ref dt, "-1006", "站点ID不正确");
                return dt;
            }
            //检验签名
            if (!SitePublicFunction.CheckSign(sign, SitePublicFunction.PublicKey,
            siteId.ToString(),
            appId,
            appSecret,
            timestamp))
            {
                // The sign parts are siteId, appId, appSecret, timestamp, in this order.
                APIMethod.dtResult(ref dt, "-1001", "签名错误");
                return dt;
            }
            #endregion

            long wxApiBindCode = 1;
            string msg = string.Empty;
            #region 获取就微信开发者ID
            // The old values are read before the overwrite below and kept in their stored,
            // encrypted form, so a rollback can write them back unchanged.
            string oldAppId = Service.Option.GetString(11107);
            string oldAppSecret = Service.Option.GetString(11108);
            string oldAppIdDecrypt = string.Empty;
            if (!string.IsNullOrEmpty(oldAppId))
            {
                // Only the app id is decrypted, for the later comparison with the plain appId.
                // When no id was stored, the empty value makes any new appId count as changed, so
                // a first setup also clears the WeChat tables.
                oldAppIdDecrypt = Encrypt.DecryptSES(oldAppId, SitePublicFunction.PublicKey);
            }
            #endregion


            #region 更新微信开发者ID
            // The app id and, below, the secret are stored encrypted with the same key and
            // function as the token in step 1.
            if (!Service.Option.Create(11107).ChangeValue(Encrypt.EncryptSES(appId, SitePublicFunction.PublicKey)))
            {
                wxApiBindCode = -1;
            }
            #endregion
            #region 更新微信认证密钥
            if (!Service.Option.Create(11108).ChangeValue(Encrypt.EncryptSES(appSecret, SitePublicFunction.PublicKey)))
            {
                wxApiBindCode = -1;
            }
            #endregion

            // Option 11135 gets a default pipe-separated value only when it is empty, so an
            // existing value survives reconfiguration.
            if (string.IsNullOrEmpty(Service.Option.GetString(11135)))
            {
                if (!Service.Option.Create(11135).ChangeValue("True|2|20|600|亲，扫一扫<br/>浏览微信云网站"))
                {
                    wxApiBindCode = -1;
                }
            }


            // A failed write returns -1100 before WeChat is contacted; writes that succeeded stay
            // in place.
            if (wxApiBindCode <0 )
            {
                APIMethod.dtResult(ref dt, "-1100", "保存失败！");
                return dt;
            }
            else
            {
                WeiXinFactory w = WeiXinFactory.Create();
                // Runs before the credential test below, so it has already happened on both the
                // success path and the rollback path.
                w.SetCacheAccessToken();

                // The new credentials are tried against WeChat. If no access token comes back,
                // options 11107 and 11108 get their previous values back so failing credentials are not left stored.
                // Option 11135 and the cleared cache are not rolled back.
                string token = Utility.ResetAccessToken(appId, appSecret);
                if (string.IsNullOrEmpty(token))
                {
                    // The ?? keeps a null old value from reaching ChangeValue; the old strings
                    // were read encrypted and are written back without re-encryption.
                    Service.Option.Create(11107).ChangeValue(oldAppId ?? string.Empty);
                    Service.Option.Create(11108).ChangeValue(oldAppSecret ?? string.Empty);
                    APIMethod.dtResult(ref dt, "-1100", "API设置有误,请检查重新输入！");
                    return dt;
                }
                // Compares the decrypted old id with the new plain id; an unchanged id leaves the
                // local WeChat data in place.
                if (appId != oldAppIdDecrypt)
                {
                    //如果开发者ID有更改.则清空微信相关资料委托执行
                    DBFactory db = DBFactory.Create(true);
                    try
                    {
                        // One batch empties the seven T_WX tables listed. Only rows are removed
                        // here; unlike WXMaterialCollection.Remove, no remote material, local file
                        // or cache entry is touched.
                        db.Factory.ExecuteNonQuery("delete from T_WXUsers;delete from T_WXUserGroup;delete from T_WXMaterial;delete from T_WXMessage;delete from T_WXTDimAttention;delete from T_WXTwoDimension;delete from T_WXThumbnail");
                    }
                    catch (Exception ex)
                    {
                        db.CloseFactory(true);
                        SitePublicFunction.RecordError(ex);
                        // The full exception text goes back to the caller, and the new credentials
                        // stay stored.
                        APIMethod.dtResult(ref dt, "-1100", "异常错误,原因：" + ex.ToString());
                        return dt;
                    }
                    db.CloseFactory(false);
                }
                //合成二维码
                string imgUrl = string.Empty;
                // The QR branch needs a non-empty option 11108, the encrypted secret just written,
                // and option 11163 equal to 1.
                if (!string.IsNullOrEmpty(Service.Option.GetString(11108)))
                {

                    if (Service.Option.GetInt(11163) == 1)
                    {//如果是微信商户版.才重新生成一次商户二维码
                        string twoDimenName = string.Empty;

                        //判断 有无设置公司简称,如果有设置优先过去
                        if (!string.IsNullOrEmpty(SitePublicValue.SiteInfo.CompanyShortName))
                        {
                            // The company short name is preferred; the full company name is used
                            // only when the short name is null or empty.
                            twoDimenName = SitePublicValue.SiteInfo.CompanyShortName;
                        }
                        else
                        {
                            twoDimenName = SitePublicValue.SiteInfo.Company;
                        }
                        // An existing default QR record is only renamed through Update. Otherwise
                        // a new record is added with all four region ids at -1, type 2, the
                        // current time and IsSystemData set.
                        WXTwoDimension twoDimension = WXTwoDimension.GetDefaultTwoDimension();
                        if (twoDimension != null)//.重新生成二维码
                        {
                            twoDimension.Name = twoDimenName;
                            if (!twoDimension.Update(out msg))
                            {
                                APIMethod.dtResult(ref dt, "-1100", "重新生成二维码失败！");
                                SolteVex.Site.Log.RuntimeLog.Write.Error("（Business/APIOption）重新生成二维码失败！原因:" + msg);
                                return dt;
                            }
                        }
                        else
                        {
                            //.生成二维码
                            twoDimension = WXTwoDimension.Create();
                            twoDimension.CountryId = -1;
                            twoDimension.ProvinceId = -1;
                            twoDimension.CityId = -1;
                            twoDimension.AreaId = -1;
                            twoDimension.Name = twoDimenName;
                            twoDimension.Type = 2;
                            twoDimension.DateTime = System.DateTime.Now;
                            twoDimension.IsSystemData = true;//应该为系统数据
                            if (!twoDimension.Add(out msg))
                            {
                                APIMethod.dtResult(ref dt, "-1100", "生成微信关注二维码失败！");
                                SolteVex.Site.Log.RuntimeLog.Write.Error("（Business/APIOption）生成微信关注二维码失败！");
                                return dt;
                            }
                        }
                    }
                }
                // Three sync jobs are queued: menu update with code 1, member groups with code 4,
                // then members with code 3. The codes are passed as they stand, and groups are
                // queued ahead of members.
                SitePublicThread.AddThread(SitePublicThread.CommandType.微信数据同步, 1, string.Empty, "更新微信菜单");
                SitePublicThread.AddThread(SitePublicThread.CommandType.微信数据同步, 4, string.Empty, "同步微信会员组");
                SitePublicThread.AddThread(SitePublicThread.CommandType.微信数据同步, 3, string.Empty, "同步微信会员");

                // Replaces the shared SitePublicValue.SiteConfig with a freshly constructed one
                // after the option writes above.
                SitePublicValue.SiteConfig = new SitePublicStruct.SiteConfig();
                // imgUrl is never assigned in this method, so the success message is an empty
                // string.
                APIMethod.dtResult(ref dt, "1", imgUrl);
                SitePublicFunction.RecordMsg("SetWeixinAPIInfoStep2(...)方法执行到最后，返回合成二维码的路径");
                return dt;
            }
        }

    }
}
