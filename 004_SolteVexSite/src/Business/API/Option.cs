/*
 * Serves site option reads and a two-step WeChat public account setup as SOAP web methods. Every
 * method first validates its input: the timestamp must be no more than 15 minutes old, the site id
 * must equal this deployment's SitePublicValue.SiteId, and a signature made with CheckSign over
 * selected arguments must match. Only then are F8_Options rows read through BackLogic or written
 * through SolteVex.Site.Service.Option. Failures come back as a code and message, either in a
 * DataTable filled by APIMethod.dtResult or in XML from BuildXMLMsg. Step 1 stores option 11163,
 * which step 2 reads later to decide whether to build a QR code.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Services;
using System.Web.Services.Protocols;
using Shove;
using static SolteVex.Site.Business.SiteBackGroundLogic;
using SolteVex.Site.Business.WeiXin;
using System.Data;
using System.Text;
using Shove._Security;
using Shove.DatabaseFactory;
using System.Web.SessionState;

namespace SolteVex.Site.Business.API
{
    /// <summary>
    /// 选项接口
    /// </summary>
    [WebService(Namespace = "http://webservice.example/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    public class Option : System.Web.Services.WebService
    {
        /// <summary>
        /// 获取百度访问统计配置
        /// </summary>
        /// <param name="eimsId">eIMS平台账套ID</param>
        /// <param name="siteId">站点ID</param>
        /// <returns></returns>
        [WebMethod]
        public DataTable GetBaiduVisitSatisticsConfig(int eimsId, int siteId, string timestamp, string sign)
        {
            // The table named "Result" is the response, and every early return fills it with a
            // code and a message through dtResult.
            DataTable dt = new DataTable("Result");
            try
            {
                // A timestamp that cannot be parsed, including a null one, is handled by the catch
                // below, which returns -1005.
                DateTime callTime = DateTime.Parse(timestamp);
                // For example, a call stamped 10:00 is accepted until 10:15 server local time. At
                // 10:16, 10:15 is earlier than now, so the call gets -1001.
                if (callTime.AddMinutes(15) < DateTime.Now)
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
            if (siteId != SitePublicValue.SiteId)
            {
                APIMethod.dtResult(ref dt, "-1006", "站点ID不正确");
                return dt;
            }
            // The signature covers eimsId, siteId and timestamp in that order, using the exact
            // timestamp text the caller sent.
            if (!SitePublicFunction.CheckSign(sign, SitePublicFunction.PublicKey, eimsId.ToString(), siteId.ToString(), timestamp))
            {
                APIMethod.dtResult(ref dt, "-1001", "签名错误");
                return dt;
            }
            // BETWEEN includes both ends, so six option ids are read.
            string conditions = "Id between 11128 and 11133";
            BackLogic bll = new BackLogic();
            string message = string.Empty;
            // Failure is reported through message rather than as an exception, and dt is replaced
            // by the returned table.
            dt = bll.GetTableByNameWithCondition("F8_Options", conditions, out message);
            if (!string.IsNullOrEmpty(message))
            {
                APIMethod.dtResult(ref dt, "-1100", message);
                return dt;
            }
            // A successful read is wrapped with an empty message.
            return APIMethod.ReturnTable(dt, "");
        }

        /// <summary>
        /// 获取App配置
        /// </summary>
        /// <param name="siteId">站点ID(默认:-1)</param>
        /// <param name="configIds">多个以英文逗号','分开</param>
        /// <returns></returns>
        [WebMethod]
        public string GetAPPConfig(int siteId, string configIds, string timestamp, string sign)
        {
            // Here the site check runs before the timestamp check, so a wrong site with a bad
            // timestamp reports -1006.
            if (SitePublicValue.SiteId != siteId)
            {
                return APIMethod.BuildXMLMsg(-1006, "无效的站点ID");
            }
            try
            {
                DateTime callTime = DateTime.Parse(timestamp);
                if (callTime.AddMinutes(15) < DateTime.Now)
                {
                    return APIMethod.BuildXMLMsg(-1001, "签名错误");
                }
            }
            catch
            {
                return APIMethod.BuildXMLMsg(-1005, "时间格式错误");
            }
            // The signature is checked against the raw configIds string as sent, before it is
            // parsed below.
            if (!SitePublicFunction.CheckSign(sign, SitePublicFunction.PublicKey, siteId.ToString(), configIds, timestamp))
            {
                return APIMethod.BuildXMLMsg(-1001, "签名错误");
            }
            DataTable table = null;
            List<string> ids = new List<string>();
            // A null configIds counts as empty, and parts that do not parse as long are dropped.
            // For example, " 11, x,12" gives "Id in (11,12)". Re-formatting each parsed id puts
            // only digits and a sign into the condition.
            foreach (string idPart in (configIds ?? string.Empty).Split(','))
            {
                long id;
                if (long.TryParse(idPart.Trim(), out id))
                {
                    ids.Add(id.ToString());
                }
            }
            string conditions = "Id in (" + string.Join(",", ids) + ")";
            BackLogic bll = new BackLogic();
            string message = string.Empty;
            table = bll.GetTableByNameWithCondition("F8_Options", conditions, out message);
            // The message value is not examined here, so only a null or empty table leads to
            // -1100.
            if (table == null || table.Rows.Count == 0)
            {
                return APIMethod.BuildXMLMsg(-1100, "空数据");
            }
            StringBuilder buildXML = new StringBuilder();
            // The success header carries Number="1" and the server's local time.
            buildXML.Append("<Result CurrentDateTime=\"" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "\" Number=\"1\" Msg=\"成功\">");
            foreach (DataRow row in table.Rows)
            {
                // Each row becomes an element named after its Id, such as <11105>…</11105>. Its
                // Value is escaped so that &, <, > and quotes become entities.
                buildXML.Append("<" + row["Id"].ToString() + ">");
                buildXML.Append(System.Security.SecurityElement.Escape(row["Value"].ToString()));
                buildXML.Append("</" + row["Id"].ToString() + ">");
            }
            buildXML.Append("</Result>");
            return buildXML.ToString();
        }

        /// <summary>
        /// 设置微信公众账号信息，第一步
        /// </summary>
        /// <param name="siteId">站点ID(默认:-1)</param>
        /// <param name="account">微信公众账号</param> 
        /// <param name="weixinAccountType">1是订阅号，2是服务号</param>
        /// <returns></returns>
        [WebMethod]
        public DataTable SetWeixinAPIInfoStep1(long siteId, string account, string token, string weixinAccountType, string timestamp, string sign)
        {
            SitePublicFunction.RecordMsg("SetWeixinAPIInfoStep1(...)方法执行开始");
            DataTable dt = new DataTable("Result");
            // An empty account or token is rejected before the timestamp check, but
            // weixinAccountType may still be empty at this point.
            if (string.IsNullOrEmpty(account) || string.IsNullOrEmpty(token))
            {
                APIMethod.dtResult(ref dt, "-1100", "无效的参数！");
                return dt;
            }
            try
            {
                DateTime callTime = DateTime.Parse(timestamp);
                if (callTime.AddMinutes(15) < DateTime.Now)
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
            if (siteId != SitePublicValue.SiteId)
            {
                APIMethod.dtResult(ref dt, "-1006", "站点ID不正确");
                return dt;
            }
            // The signature covers siteId, account, token, weixinAccountType and timestamp in that
            // order.
            if (!SitePublicFunction.CheckSign(sign, SitePublicFunction.PublicKey, siteId.ToString(), account, token, weixinAccountType, timestamp))
            {
                APIMethod.dtResult(ref dt, "-1001", "签名错误");
                return dt;
            }
            // value works as a failure flag. All three saves are attempted even after one fails,
            // so earlier saves remain stored when -1100 is returned.
            long value = 1;
            // Option 11163 stores the account type text as given. Step 2 reads it with GetInt and
            // builds the QR code only when it equals 1.
            if (SolteVex.Site.Service.Option.Create(11163).ChangeValue(weixinAccountType))
            {
                SitePublicStruct.SiteConfig config = new SitePublicStruct.SiteConfig();
                config.WeixinAccountType = _Convert.StrToInt(weixinAccountType, -1);
            }
            else
            {
                value = -1;
            }
            if (!SolteVex.Site.Service.Option.Create(11105).ChangeValue(account))
                value = -1;
            // The token is stored encrypted with PublicKey and UTF-8, so reading it back needs
            // DecryptSES with the same key.
            if (!SolteVex.Site.Service.Option.Create(11106).ChangeValue(Encrypt.EncryptSES(token, SitePublicFunction.PublicKey, "utf-8")))
                value = -1;
            if (value < 0)
            {
                APIMethod.dtResult(ref dt, "-1100", "保存失败！");
                return dt;
            }
            APIMethod.dtResult(ref dt, "1", "成功");
            SitePublicFunction.RecordMsg("SetWeixinAPIInfoStep1(...)方法执行到最后，");
            return dt;
        }

        /// <summary>
        /// 设置微信公众账号信息，第二步
        /// </summary>
        /// <param name="siteId">站点ID(默认:-1)</param>
        /// <param name="appId">微信公众账号APPID</param>
        /// <param name="appSecret">微信公众账号APPSecret</param>
        /// <returns></returns>
        [WebMethod]
        public DataTable SetWeixinAPIInfoStep2(long siteId, string appId, string appSecret, string timestamp, string sign)
        {
            SitePublicFunction.RecordMsg("SetWeixinAPIInfoStep2(...)方法执行开始");
            DataTable dt = new DataTable("Result");
            if (string.IsNullOrEmpty(appId) || string.IsNullOrEmpty(appSecret))
            {
                APIMethod.dtResult(ref dt, "-1100", "无效的参数！");
                return dt;
            }
            try
            {
                DateTime callTime = DateTime.Parse(timestamp);
                if (callTime.AddMinutes(15) < DateTime.Now)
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
            if (siteId != SitePublicValue.SiteId)
            {
                APIMethod.dtResult(ref dt, "-1006", "站点ID不正确");
                return dt;
            }
            if (!SitePublicFunction.CheckSign(sign, SitePublicFunction.PublicKey, siteId.ToString(), appId, appSecret, timestamp))
            {
                APIMethod.dtResult(ref dt, "-1001", "签名错误");
                return dt;
            }
            long value = 1;
            // The old values are captured before they are overwritten. oldAppIdStored and
            // oldAppSecret keep the stored ciphertext for rollback, while oldAppId is decrypted
            // for the comparison further down.
            string oldAppId = SolteVex.Site.Service.Option.GetString(11107);
            string oldAppIdStored = oldAppId;
            string oldAppSecret = SolteVex.Site.Service.Option.GetString(11108);
            // An empty stored id stays empty, so any new appId counts as changed.
            if(!string.IsNullOrEmpty(oldAppId))
            {
                oldAppId = Encrypt.DecryptSES(oldAppId, SitePublicFunction.PublicKey, "utf-8");
            }
            if (!SolteVex.Site.Service.Option.Create(11107).ChangeValue(Encrypt.EncryptSES(appId, SitePublicFunction.PublicKey, "utf-8")))
                value = -1;
            if (!SolteVex.Site.Service.Option.Create(11108).ChangeValue(Encrypt.EncryptSES(appSecret, SitePublicFunction.PublicKey, "utf-8")))
                value = -1;
            
            // Option 11135 is seeded with a default only when it is empty, and an existing value
            // is kept.
            if (string.IsNullOrEmpty(SolteVex.Site.Service.Option.GetString(11135)))
            {
                if(!SolteVex.Site.Service.Option.Create(11135).ChangeValue("True|2|20|600|亲，扫一扫<br/>浏览微信云网站"))
                    value = -1;
            }

            // If any save failed, the method returns before WeChat is contacted.
            if (value < 0)
            {
                APIMethod.dtResult(ref dt, "-1100", "保存失败！");
                return dt;                
            }
            WeiXinFactory weixinFactory = WeiXinFactory.Create();
            weixinFactory.SetCacheAccessToken();
            // ResetAccessToken receives the plain-text appId and appSecret, not the encrypted
            // forms that were stored.
            string pActionCode = Shove.Gateways.Weixin.Gongzhong.Utility.ResetAccessToken(appId, appSecret);
            // An empty code means the new credentials did not yield an access token. Both stored
            // credentials then get their previous values back.
            if(string.IsNullOrEmpty(pActionCode))
            {
                //如果授权失败恢复原先保存的信息
                SolteVex.Site.Service.Option.Create(11107).ChangeValue(oldAppIdStored ?? string.Empty);
                // The rollback writes back the earlier ciphertext and ignores the results of
                // ChangeValue. The 11135 default, if it was seeded, is not reverted.
                SolteVex.Site.Service.Option.Create(11108).ChangeValue(oldAppSecret ?? string.Empty);
                APIMethod.dtResult(ref dt, "-1100", "API设置有误,请检查重新输入！");
                return dt;
            }
            // The ids are compared in plain text. When they differ, including at first setup,
            // seven WeChat tables are emptied in one batch so rows from the earlier account are
            // removed.
            if (appId != oldAppId)
            {
                Factory data = new FactoryManager().factory;
                try
                {
                    data.ExecuteNonQuery("delete from T_WXUsers;delete from T_WXUserGroup;delete from T_WXMaterial;delete from T_WXMessage;delete from T_WXTDimAttention;delete from T_WXTwoDimension;delete from T_WXThumbnail");
                }
                catch (Exception ex)
                {
                    // On failure the connection is closed, the error is logged, and the full
                    // exception text is returned in the message.
                    data.Close();
                    SitePublicFunction.RecordError(ex);
                    APIMethod.dtResult(ref dt, "-1100", "异常错误,原因：" + ex.ToString());
                    return dt;
                }
                // The connection is also closed after a successful delete.
                data.Close();
            }
            string tId = string.Empty;
            // The QR code is built only when a secret is stored and the account type option equals
            // 1.
            if (!string.IsNullOrEmpty(SolteVex.Site.Service.Option.GetString(11108)) && SolteVex.Site.Service.Option.GetInt(11163) == 1)
            {
                string name = string.Empty;
                // CompanyShortName is preferred, with Company as the fallback.
                if (!string.IsNullOrEmpty(SitePublicValue.SiteInfo.CompanyShortName))
                {
                    name = SitePublicValue.SiteInfo.CompanyShortName;
                }
                else
                {
                    name = SitePublicValue.SiteInfo.Company;
                }
                // An existing default QR code is renamed and updated. Otherwise a new one is added
                // with region ids of -1, Type 2, and marked as system data. Either call fills tId.
                WXTwoDimension wxdBLL = WXTwoDimension.GetDefaultTwoDimension();
                if (wxdBLL != null)
                {
                    wxdBLL.Name = name;
                    //重新生成二维码
                    if (!wxdBLL.Update(out tId))
                    {
                        APIMethod.dtResult(ref dt, "-1100", "重新生成二维码失败！");
                        return dt;
                    }
                }
                else
                {
                    wxdBLL = WXTwoDimension.Create();
                    wxdBLL.CountryId = -1;
                    wxdBLL.ProvinceId = -1;
                    wxdBLL.CityId = -1;
                    wxdBLL.AreaId = -1;
                    wxdBLL.Name = name;
                    wxdBLL.Type = 2;
                    wxdBLL.DateTime = System.DateTime.Now;
                    wxdBLL.IsSystemData = true;
                    if (!wxdBLL.Add(out tId))
                    {
                        APIMethod.dtResult(ref dt, "-1100", "生成微信关注二维码失败！");
                        return dt;
                    }
                }
            }
            //如果保存成功应重新访问初始化菜单和模版消息
            SitePublicThread.AddThread(SitePublicThread.CommandType.微信数据同步, 1, "", "更新微信菜单");
            SitePublicThread.AddThread(SitePublicThread.CommandType.微信数据同步, 4, "", "同步微信会员组");
            SitePublicThread.AddThread(SitePublicThread.CommandType.微信数据同步, 3, "", "同步微信会员");
            // The shared SiteConfig is replaced with a newly constructed instance.
            SitePublicValue.SiteConfig = new SitePublicStruct.SiteConfig();
            // Success returns code "1" with tId as the message, which is empty when the QR step
            // was skipped.
            APIMethod.dtResult(ref dt, "1", tId);
            SitePublicFunction.RecordMsg("SetWeixinAPIInfoStep2(...)方法执行到最后，返回合成二维码的路径");
            return dt;
        }
    }
}
