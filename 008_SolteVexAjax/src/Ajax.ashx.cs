/*
 * Serves browser pages through [AjaxMethod] entry points. These cover generic table access, check
 * codes, IP-limited voting, mobile and email verification, favorites, the cart and orders,
 * exchange orders, invoices, cookies, visit statistics, customer-data tables and text-to-image
 * rendering. Most methods build a condition string, open a Factory from FactoryManager, run a
 * query, close it and return a DataTable, a string flag or a numeric code instead of throwing.
 * Cart methods share one transactional Factory among the Order, Proudct and ShoppingCart logic
 * objects and close it through FactoryTranscation.CloseConnection, passing true on error paths and
 * false on success. GetMobileCode and UpdateUserMobile cooperate through a hashed cookie.
 */
using AjaxPro;
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using SolteVex.Site.Business;
using Shove.DatabaseFactory;
using Shove._IO;
using SolteVex.Web.UI.WebControls;

namespace SolteVex.Ajax
{
    /// <summary>
    /// 页面调用的Ajax方法
    /// </summary>
    public class Ajax
    {
        #region 企业决策系统调用方法

        #region 数据库访问
        /// <summary>
        /// 读取数据表
        /// </summary>
        /// <param name="tbname">表名</param>
        /// <param name="columns">显示字段</param>
        /// <param name="condition">条件</param>
        /// <param name="order">排序</param>
        /// <param name="startindex">开始索引</param>
        /// <param name="endindex">结束索引</param>
        /// <returns></returns>
        [AjaxMethod]
        public DataTable EIMS3_GetDataTable(string tbname, string columns, string condition, string order, int startindex, int endindex)
        {        
            //首先判断后台用户是否登录、表名是否安全
            if (Shove._Convert.StrToLong(SitePublicFunction.GetCookieParas("loginid"), -1) == -1 || !tbname.ToLower().StartsWith("t_") || SitePublicValue.Service.IsOpenCps
            || SitePublicValue.Service.IsOpenFinaceReport || SitePublicValue.Service.IsOpenFinanceMgr || SitePublicValue.Service.IsOpenInnerLetter
            || SitePublicValue.Service.IsOpenIntegralSet || SitePublicValue.Service.IsOpenMember || SitePublicValue.Service.IsOpenShoppingCar
            || SitePublicValue.Service.IsOpenCashCoupon || SitePublicValue.Service.IsOpenGiftCoupon)//防御ajax相关攻击
            {
                // The guard rejects the call in three cases: the "loginid" cookie does not parse
                // as a long (StrToLong falls back to -1), the lower-cased table name lacks the
                // "t_" prefix, or any one of the listed Service.IsOpen* flags is on. A read
                // therefore runs only with a numeric loginid, a table such as "T_Users" and every
                // listed flag off.
                return null;
            }
            // Each call gets its own Factory, which is closed once Open returns.
            Factory factory = new FactoryManager().factory;
            // columns is split on commas into the field list, so "Id,Name" reads two columns.
            // condition and order go to Open as given, and startindex/endindex are passed through
            // as the row range.
            DataTable dbtb = factory.Open(tbname, new Factory.FieldCollect(columns.Split(new char[] { ',' })), condition, order, startindex, endindex);
            factory.Close();
            return dbtb;
        }

        /// <summary>
        /// 更新字段
        /// </summary>
        /// <param name="tbname"></param>
        /// <param name="columns"></param>
        /// <param name="values"></param>
        /// <param name="condition"></param>
        /// <returns></returns>
        [AjaxMethod]
        public long EIMS3_DataUpdate(string tbname, string columns, string values, string condition)
        {
            //首先判断后台用户是否登录、表名是否安全
            if (Shove._Convert.StrToLong(SitePublicFunction.GetCookieParas("loginid"), -1) == -1 || !tbname.ToLower().StartsWith("t_") || SitePublicValue.Service.IsOpenCps
            || SitePublicValue.Service.IsOpenFinaceReport || SitePublicValue.Service.IsOpenFinanceMgr || SitePublicValue.Service.IsOpenInnerLetter
            || SitePublicValue.Service.IsOpenIntegralSet || SitePublicValue.Service.IsOpenMember || SitePublicValue.Service.IsOpenShoppingCar
            || SitePublicValue.Service.IsOpenCashCoupon || SitePublicValue.Service.IsOpenGiftCoupon)//防御ajax相关攻击
            {
                // This is the same guard as in EIMS3_GetDataTable; -1 tells the caller the update
                // was refused before any database work.
                return -1;
            }
            Factory factory = new FactoryManager().factory;
            // columns and values are split separately and paired by position, so columns
            // "Title,Hits" with values "abc,5" set Title to abc and Hits to 5. A value that itself
            // contains a comma becomes two values and moves every later pairing by one.
            long result = factory.Update(tbname, new Factory.FieldCollect(columns.Split(new char[] { ',' })), new Factory.FieldValueCollect(values.Split(new char[] { ',' })), condition);
            factory.Close();
            return result;
        }

        #endregion

        #region 更新获取验证码
        /// <summary>
        /// 更新获取验证码
        /// </summary>
        /// <param name="type"></param>
        /// <param name="charSet"></param>
        /// <param name="key"></param>
        /// <returns></returns>
        [AjaxMethod]
        public string EIMS3_GetCheckCode(int type, int charSet, string key)
        {
            // The whole generation is wrapped so that any failure becomes a string result instead
            // of an exception reaching the page.
            try
            {
                CyteNex_CheckCode code = new CyteNex_CheckCode();
                // The ints from the page are cast straight to the enums; C# accepts an
                // out-of-range number in such a cast without error, so the control receives
                // whatever value was sent.
                code.CheckType = (SolteVex.Web.UI.WebControls.Enums.CheckCodeType)type;
                code.Charset = (SolteVex.Web.UI.WebControls.Enums.CharSet)charSet;
                // Reading CheckCode produces the code text that is both stored and returned.
                string str_code = code.CheckCode;
                // The code is kept in a cookie under the caller's key so that a later request can
                // compare what the visitor typed against it. Pages using different keys keep
                // separate codes.
                SolteVex.Site.Business.SitePublicFunction.SaveCookieParas(key, str_code, false, true);
                return str_code;
            }
            catch (System.Exception ex)
            {
                // On failure the page receives the exception text in place of a code, so callers
                // can tell the two apart only by content.
                return ex.ToString();
            }
        }
        #endregion

        #region 设置投票方法
        /// <summary>
        /// 检查当前IP是否允许投票
        /// </summary>
        /// <param name="IsVoteIPs">是否限制IP</param>
        /// <param name="VoteBack">限制方式</param>
        /// <param name="ProductId">产品编号</param>
        /// <param name="VoteIPDates">允许重新投票的间隔小时数</param>
        /// <returns></returns>
        [AjaxMethod]
        public string GetCheckUserIP(string IsVoteIPs, string VoteBack, string ProductId, string VoteIPDates)
        {
            // All four inputs pass through FilteSqlInfusion before they are compared or placed
            // into SQL. ProductId goes into the VoteBack "2" query in this filtered form.
            IsVoteIPs = Shove._Web.Utility.FilteSqlInfusion(IsVoteIPs);
            VoteBack = Shove._Web.Utility.FilteSqlInfusion(VoteBack);
            ProductId = Shove._Web.Utility.FilteSqlInfusion(ProductId);
            VoteIPDates = Shove._Web.Utility.FilteSqlInfusion(VoteIPDates);
            // The result is "true" when the vote is allowed and recorded, otherwise "false". The
            // default covers every path that does not set it.
            string result = "false";
            // Only the exact lower-case string "true" turns on IP limiting; any other value skips
            // the table entirely and allows the vote.
            if (IsVoteIPs == "true")
            {
                string realip = SolteVex.Web.UI.WebControls.PublicFunction.GetRealIP();
                // Single quotes are doubled for the SQL literal and a null IP becomes empty. The
                // raw realip, not safeIp, is what InsertVoteIP and GetUpdateVoteDate receive, and
                // they filter it themselves.
                string safeIp = (realip ?? string.Empty).Replace("'", "''");
                // The count query doubles as an existence test. If VoteIPTable does not exist,
                // ExecuteScalar throws and control jumps to the catch block, which creates the
                // table.
                string sql = "select count(*) from VoteIPTable ";
                Factory fac = new Shove.DatabaseFactory.FactoryManager().factory;
                int count = 0;
                try
                {
                    count = Convert.ToInt32(fac.ExecuteScalar(sql));
                    fac.Close();
                    // An empty table means no IP has voted yet, so the else branch records the
                    // vote straight away.
                    if (count > 0)
                    {
                        // VoteBack "1" limits an IP across all products, while "2" limits it per
                        // product. Rows come newest first, so row 0 is the latest vote.
                        if (VoteBack == "1")
                        {
                            sql = string.Format("select * from VoteIPTable where VoteIP='{0}' order by VoteDate desc", safeIp);
                        }
                        else if (VoteBack == "2")
                        {
                            sql = string.Format("select * from VoteIPTable where VoteIP='{0}' and ProductId='{1}' order by VoteDate desc", safeIp, ProductId);
                        }
                        DataTable dtusers = null;
                        dtusers = fac.ExecuteQuery(sql);
                        fac.Close();
                        if (dtusers.Rows.Count > 0)
                        {
                            // A VoteIPDates of "0" means a recorded IP can never vote again, so
                            // the else branch answers "false" without touching the table.
                            if (VoteIPDates.Trim() != "0")
                            {
                                // The next allowed time is the latest VoteDate plus VoteIPDates
                                // hours (ParseToDouble falls back to 0). Example: a last vote at
                                // 10:00 with "24" gives 10:00 the next day. A request at 09:00
                                // that day leaves t positive and returns "false"; one at 10:01
                                // goes on.
                                DateTime vdate = Convert.ToDateTime(dtusers.Rows[0]["VoteDate"].ToString()).AddHours(
                                    SolteVex.Web.UI.WebControls.PublicFunction.ParseToDouble(VoteIPDates, 0));
                                TimeSpan t = vdate.Subtract(DateTime.Now);
                                if (t.TotalMilliseconds > 0)//时间还未到允许重新投票的时间
                                {
                                    return "false";
                                }
                                else
                                {
                                    // Once the interval has passed, the stored VoteDate moves to
                                    // now so the next interval counts from this vote. "true"
                                    // depends on at least one row being updated.
                                    int updatecount = GetUpdateVoteDate(realip, ProductId, VoteBack);
                                    if (updatecount > 0)//更新IP表的时间
                                    {
                                        result = "true";
                                    }
                                    else
                                    {
                                        result = "false";
                                    }
                                }
                            }
                            else
                            {
                                result = "false";
                            }
                        }
                        else
                        {
                            // There is no earlier vote from this IP (or from this IP and product
                            // in mode "2"). A new row is inserted, and "true" depends on the
                            // insert affecting a row.
                            int insertcount = InsertVoteIP(realip, ProductId);//未查询到此IP，添加
                            result = insertcount > 0 ? "true" : "false";
                        }
                    }
                    else
                    {
                        int insertcount = InsertVoteIP(realip, ProductId);
                        result = insertcount > 0 ? "true" : "false";
                    }
                }
                catch (Exception ex)
                {
                    // Any exception inside the try is handled as a missing table. The table is
                    // created with VoteId, VoteIP, ProductId and VoteDate, and the current vote is
                    // inserted only when ExecuteNonQuery reports 0. An exception raised here is
                    // not caught in this method.
                    sql = "create table VoteIPTable (VoteId INTEGER,VoteIP varchar(50),ProductId varchar(50),VoteDate datetime,PRIMARY KEY (VoteId ASC))";
                    count = fac.ExecuteNonQuery(sql);
                    fac.Close();
                    if (count == 0)
                    {
                        int insertcount = InsertVoteIP(realip, ProductId);
                        result = insertcount > 0 ? "true" : "false";
                    }
                }
            }
            else
            {
                // With IP limiting off, the vote is allowed and nothing is written.
                result = "true";
            }
            return result;
        }

        /// <summary>
        /// 更新投票IP的投票时间
        /// </summary>
        /// <param name="UserIP"></param>
        /// <param name="ProductId"></param>
        /// <param name="VoteBack"></param>
        /// <returns></returns>
        public int GetUpdateVoteDate(string UserIP, string ProductId, string VoteBack)
        {
            // Each argument is filtered again, since GetCheckUserIP passes the unfiltered realip
            // here.
            UserIP = Shove._Web.Utility.FilteSqlInfusion(UserIP);
            ProductId = Shove._Web.Utility.FilteSqlInfusion(ProductId);
            VoteBack = Shove._Web.Utility.FilteSqlInfusion(VoteBack);
            string sql = "";
            // Mode "1" moves the IP's row to the new product as well as the new time. Mode "2"
            // only restamps the row for this IP and product. The time format matches InsertVoteIP,
            // so Convert.ToDateTime in GetCheckUserIP can read it back.
            if (VoteBack == "1")
            {
                sql = string.Format("update VoteIPTable set VoteDate='{0}',ProductId='{1}' where VoteIP='{2}'", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), ProductId, UserIP);
            }
            else if (VoteBack == "2")
            {
                sql = string.Format("update VoteIPTable set VoteDate='{0}' where VoteIP='{1}' and ProductId='{2}'", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), UserIP, ProductId);
            }
            Factory factory = new FactoryManager().factory;
            int result = factory.ExecuteNonQuery(sql);
            factory.Close();
            // Returns the affected-row count; GetCheckUserIP treats anything above 0 as success.
            return result;
        }

        /// <summary>
        /// 添加投票IP
        /// </summary>
        /// <param name="UserIP"></param>
        /// <param name="ProductId"></param>
        /// <returns></returns>
        public int InsertVoteIP(string UserIP, string ProductId)
        {
            UserIP = Shove._Web.Utility.FilteSqlInfusion(UserIP);
            ProductId = Shove._Web.Utility.FilteSqlInfusion(ProductId);
            // VoteId is not supplied. The row gets the IP, the product and the current time in the
            // same yyyy-MM-dd HH:mm:ss form used by the update.
            string sql = string.Format("insert into VoteIPTable(VoteIP,ProductId,VoteDate) values('{0}','{1}','{2}')", UserIP, ProductId, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
            Factory factory = new FactoryManager().factory;
            int result = factory.ExecuteNonQuery(sql);
            factory.Close();
            return result;
        }
        #endregion

        #region 判断是否存在用户
        /// <summary>
        /// 判断是否存在用户
        /// </summary>
        /// <param name="userName"></param>
        /// <returns></returns>
        [AjaxMethod]
        public string CheckUserExist(string userName)
        {
            userName = Shove._Web.Utility.FilteSqlInfusion(userName);
            Factory factory = new FactoryManager().factory;
            DataTable ret = null;
            try
            {
                // Matches T_Users rows whose Name equals the trimmed, filtered user name.
                ret = factory.Open("T_Users", new Factory.FieldCollect("*"), "Name='" + userName.Trim() + "'", "", 0, 0);
            }
            catch
            {
            }
            finally
            {
                // Close runs in finally whether Open succeeded or threw. A thrown exception is
                // swallowed, so the lookup then reads as "false".
                factory.Close();
            }
            // "true" means at least one user with that name exists; the page gets strings rather
            // than booleans.
            if (ret != null && ret.Rows.Count > 0)
            {
                return "true";
            }
            return "false";
        }
        #endregion

        #region 动态化页面检查
        /// <summary>
        /// 动态化页面检查
        /// </summary>
        /// <param name="urls"></param>
        /// <returns></returns>
        [AjaxMethod]
        public string CheckHtmls(string urls)
        {
            // The factory is declared outside the try so the finally block can hand it to
            // NewFactoryClose on every exit, including returns made before it is assigned.
            Factory factory = null;
            urls = Shove._Web.Utility.FilteSqlInfusion(urls);
            try
            {
                if (urls != null)
                {
                    string url = Shove._Web.Utility.GetUrl();
                    if (urls.StartsWith(url, StringComparison.OrdinalIgnoreCase))
                    {
                        urls = urls.Substring(url.Length);
                    }
                    string aspxPath = null;
                    // Leading slashes and then backslashes are removed and one "/" is put back,
                    // giving a root-relative path such as "/news/1.html".
                    aspxPath = urls.ToString().TrimStart(new char[] { '/' }).TrimStart(new char[] { '\\' });
                    aspxPath = string.Format("/{0}", aspxPath);
                    factory = EimsToHtml.NewFactory();
                    if (factory == null)
                    {
                        // Without a factory no mapping can be read, so the caller is sent to the
                        // not-found page with an error marker.
                        return "/FileNotFound.htm?e=FactoryError";
                    }
                    // Only paths ending in ".html" are resolved. Anything else falls through to
                    // the final return, which hands back the filtered input rather than the
                    // normalized path.
                    if (aspxPath.EndsWith(".html", StringComparison.OrdinalIgnoreCase))
                    {
                        EimsToHtml eimsToHtml = new EimsToHtml();
                        // Looks up the address mapping for this html path using the same factory.
                        EimsToHtmlAddressManage addressManage = eimsToHtml.GetValueByRelativelyHtml(aspxPath, factory);
                        if (addressManage != null)
                        {
                            // A generated html file is returned only when the mapping marks the
                            // page for html generation and the file exists. Otherwise the mapped
                            // aspx address is used if it is non-blank; if it is blank, the method
                            // falls through to return urls.
                            if (addressManage.IsAspxToHtml && addressManage.ExistsEimsHtmlFile)
                            {
                                return addressManage.RelativelyEimsHtml;
                            }
                            else
                            {
                                if (addressManage.RelativelyAspx != null && addressManage.RelativelyAspx.Trim() != "")
                                {
                                    return addressManage.RelativelyAspx;
                                }
                            }
                        }
                        else
                        {
                            // With no mapping, the path is treated as a plain file under the site
                            // root and returned only if it exists on disk.
                            string aspx_file = EimsToHtml.UrlCombine(AppConfig.SiteRoot, aspxPath);
                            if (System.IO.File.Exists(aspx_file))
                            {
                                return aspxPath;
                            }
                            else
                            {
                                return "/FileNotFound.htm";
                            }
                        }
                    }
                }
            }
            catch
            {
                // Any exception returns the filtered input so the page can still navigate.
                return urls;
            }
            finally
            {
                EimsToHtml.NewFactoryClose(factory);
            }
            return urls;
        }
        #endregion

        #region 修改用户手机号码

        /// <summary>
        /// 修改用户手机号
        /// </summary>
        /// <param name="Mobile"></param>
        /// <param name="Code"></param>
        /// <returns></returns>        
        [AjaxMethod]
        public string UpdateUserMobile(string Mobile, string Code)
        {
            // Both the number and the typed code are required before any lookup.
            if (string.IsNullOrEmpty(Mobile) || string.IsNullOrEmpty(Code))
            {
                return "手机号码或者验证码不能为空";
            }
            SiteFrontBaseLogic.User user = new SiteFrontBaseLogic.User();
            string strError = "";
            // An empty condition is passed. The loop then rejects the number if any returned user
            // row already has the same Mobile with IsMobileValided parsed as true.
            DataTable dt = user.QueryByCondition("", out strError);
            if (dt != null && dt.Rows.Count > 0)
            {
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    if (dt.Rows[i]["Mobile"].ToString() == Mobile && PublicFunction.ParseToBool(dt.Rows[i]["IsMobileValided"].ToString(), false))
                    {
                        return "要验证的手机号已验证，请重新输入！";
                    }
                }
            }
            // The cookie key is "SMS_" plus the site id, for example "SMS_3", the same key
            // GetMobileCode writes.
            string cookieKey = "SMS_" + SitePublicFunction.GetSiteId().ToString();
            string codeStr = SitePublicFunction.GetCookieParas(cookieKey);
            // The cookie holds only the SHA256 hash of m_Key followed by the code, so the
            // submitted code is hashed the same way and the two hashes are compared.
            if (System.Web.Security.FormsAuthentication.HashPasswordForStoringInConfigFile(SitePublicFunction.m_Key + Code, "SHA256") != codeStr)
            {
                return "验证码不正确，请重新输入";
            }
            // Login is checked only after the code matches, so the error messages come in this
            // order.
            long userId = user.IsLogined();
            if (userId < 1)
            {
                return "用户未登录";
            }
            bool result = false;
            // Sets IsMobileValided to 1 and stores the filtered number on the logged-in user.
            result = user.UpdateByUserId(new Factory.FieldCollect("IsMobileValided", "Mobile"), new Factory.FieldValueCollect(1, Shove._Web.Utility.FilteSqlInfusion(Mobile)), userId, out strError);
            // A false result or any error text returns that text. If the update fails with empty
            // error text, the page receives an empty string.
            if (result == false || strError != "")
            {
                return strError;
            }
            // "true" is the only success value.
            return "true";
        }

        #endregion

        #region 获取手机验证码
        /// <summary>
        /// 得到手机短信验证码
        /// </summary>
        /// <returns>true:发送成功，否则发送失败</returns>
        [AjaxMethod]
        public string GetMobileCode(string Message, string Mobile)
        {
            string result = "";
            // The number is required; Message is used only as the prefix of the SMS text.
            if (string.IsNullOrEmpty(Mobile))
            {
                result = "手机号码不能为空";
                return result;
            }
            SiteFrontBaseLogic.SMS sms = new SiteFrontBaseLogic.SMS();
            // Looks up earlier SMS records for this number. Error text or a null table ends the
            // call with that text.
            DataTable dtSMS = sms.GetSMSDetailByMobile(Mobile, out result);
            if (result != "" || dtSMS == null)
            {
                return result;
            }

            // Row 0 is taken as the last send. Example: a send at 10:00:30 gives 10:01:30, so a
            // request at 10:01:10 is refused and one at 10:01:31 goes on. If the stored time
            // cannot be parsed it falls back to now, so the request is refused.
            if (dtSMS.Rows.Count > 0)
            {
                string dataTime = dtSMS.Rows[0]["DateTime"].ToString();
                DateTime defaultTime = DateTime.Now;
                DateTime sendTime = Shove._Convert.StrToDateTime(dataTime, defaultTime.ToString());
                DateTime now = sendTime.AddMinutes(1);
                if (now.CompareTo(DateTime.Now) > 0)
                {
                    result = "发送时间间隔不超过一分钟，请稍后再试";
                    return result;
                }
            
            }
            // This is the same cookie key that UpdateUserMobile reads, for example "SMS_3".
            string cookieKey = "SMS_" + SitePublicFunction.GetSiteId().ToString();
            string code = GetMobileCodeStr();
            // Only the hash of m_Key plus the code is stored in the cookie. A new request
            // overwrites it, so only the latest code can pass UpdateUserMobile.
            SitePublicFunction.SaveCookieParas(cookieKey, System.Web.Security.FormsAuthentication.HashPasswordForStoringInConfigFile(SitePublicFunction.m_Key + code, "SHA256"));
            // The record is stored with IsSent set to true and the content "Message:code", for
            // example "Your code:482913". The plain code appears only in this content.
            long addResult = sms.Add(new Factory.FieldCollect("To", "DateTime", "Content", "IsSent"),
                new Factory.FieldValueCollect(Mobile, SitePublicFunction.FormatDateTimeToString(DateTime.Now), Message + ":" + code, true), out result);
            if (addResult < 1 || result != "")
            {
                return result;
            }
            // "true" is returned only when Add yields an id of at least 1 and no error text.
            return "true";
        }
        #endregion

        #region 获取验证码
        /// <summary>
        /// Builds a six-digit numeric code. For each digit, four bytes from the cryptographic
        /// generator are read as a UInt32 and reduced modulo 10, so 3000000007 gives the digit 7.
        /// Leading zeros are kept because the result is a string.
        /// </summary>
        private string GetMobileCodeStr()
        {
            string allStr = "0123456789";
            byte[] buffer = new byte[4];
            string code = "";
            using (System.Security.Cryptography.RNGCryptoServiceProvider rng = new System.Security.Cryptography.RNGCryptoServiceProvider())
            {
                for (int i = 0; i < 6; i++)
                {
                    rng.GetBytes(buffer);
                    code += allStr[(int)(BitConverter.ToUInt32(buffer, 0) % (uint)allStr.Length)];
                }
            }
            return code;
        }

        #endregion

        #region 发送电子邮件证书
        /// <summary>
        /// 发送电子邮件证书
        /// </summary>
        /// <param name="Email"></param>
        /// <param name="Hour"></param>
        /// <param name="PageName"></param>
        /// <param name="Subject"></param>
        /// <param name="Content"></param>
        /// <returns></returns>
        [AjaxMethod]
        public bool SendEmail(string Email, int Hour, string PageName, string Subject, string Content)
        {
            // Each of these returns false before anything is sent: a missing address or subject, a
            // bad address format, or no logged-in user.
            if (string.IsNullOrEmpty(Email) || string.IsNullOrEmpty(Subject))
            {
                return false;
            }

            if (PublicFunction.IsEmailFormat(Email) == false)
            {
                return false;
            }
            SiteFrontBaseLogic.User user = new SiteFrontBaseLogic.User();
            string error = string.Empty;
            long userId = user.IsLogined();
            if (userId < 1)
            {
                return false;
            }
            // The logged-in user's row supplies Name for the link.
            DataRow dr = user.QueryByUserId(userId, out error);

            Factory factory = new FactoryManager().factory;
            // The first T_Options row supplies the sender address; with no row, no mail is sent.
            DataTable dt = factory.Open("T_Options", new Factory.FieldCollect("*"), "", "", 0, 1);
            if (dt == null || dt.Rows.Count == 0)
            {
                return false;
            }
            factory.Close();

            // Any Hour below 1, including 0 and negatives, becomes 4.
            if (Hour < 1)
            {
                Hour = 4;
            }

            // The link is the site URL plus PageName, with Name, T (the hour count) and key in the
            // query string. key is Name, Hour and a current-time string, encrypted with m_Key and
            // URL-encoded so it survives in a query string. With Hour 4 and PageName "Reset.aspx"
            // this gives ".../Reset.aspx?Name=...&T=4&key=...".
            string mailUrl = Shove._Web.Utility.GetUrl() + "/" + PageName + "?Name=" + dr["Name"].ToString() + "&T=" + Hour
                + "&key=" + System.Web.HttpUtility.UrlEncode(Shove._Security.Encrypt.EncryptSES(dr["Name"] + Hour.ToString() + DateTime.Now.ToString("yyyymmddHHMM"), SitePublicFunction.m_Key, "utf-8"));
            CyteNex_SendEmail.EmailMessage message = new CyteNex_SendEmail.EmailMessage();
            message.From = dt.Rows[0]["Email"].ToString();
            message.To = Email;
            message.Subject = Subject;
            // The link is appended directly after the caller's Content.
            message.Content = Content + mailUrl;
            message.Format = CyteNex_SendEmail.MessageFormat.邮件;
            CyteNex_SendEmail mail = new CyteNex_SendEmail();
            try
            {
                mail.SendEmail(message);
            }
            catch (Exception ex)
            {
                // A send failure is reported only as false; the exception is not logged.
                return false;
            }
            return true;
        }
        #endregion

        #region 删除用户银行
        /// <summary>
        /// 删除用户银行
        /// </summary>
        /// <param name="bankId"></param>
        /// <returns></returns>
        [AjaxMethod]
        public bool DelUserBank(long bankId)
        {
            SiteFrontBaseLogic.User user = new SiteFrontBaseLogic.User();
            long userID = user.IsLogined();

            // Only a logged-in user may delete.
            if (userID <= 0)
            {
                return false;
            }
            Factory factory = new Shove.DatabaseFactory.FactoryManager().factory;
            try
            {
                // The condition ties the row to the current user, so an Id belonging to another
                // user deletes nothing and returns false.
                if (factory.Delete("F8_UserBank", "UserId=" + userID + " and Id=" + bankId) <= 0)
                {
                    factory.Close();
                    return false;
                }
            }
            catch (Exception ex)
            {
                factory.Close();
                // Errors are recorded and reported as false; the factory is closed on every path.
                SolteVex.Site.Business.SitePublicFunction.RecordError(ex);
                return false;
            }
            factory.Close();
            return true;
        }
        #endregion

        #region 会员注销
        /// <summary>
        /// 会员注销
        /// </summary>
        /// <returns></returns>
        [AjaxMethod]
        public bool UserLogout()
        {
            SiteFrontBaseLogic.User user = new SiteFrontBaseLogic.User();
            user.UserLogOut();
            // Besides the logout in the logic layer, the CheckedId cookie is given an expiry 365
            // days back. There is no failure result.
            SolteVex.Site.Business.SitePublicFunction.SetCookieExpires("CheckedId", -365);
            return true;
        }
        #endregion

        #region 产品收藏夹
        /// <summary>
        /// 产品收藏夹
        /// </summary>
        /// <param name="ProductId"></param>
        /// <returns></returns>
        [AjaxMethod]
        public string AddFavorites(string ProductId, string Content)
        {
            SiteFrontBaseLogic.User user = new SolteVex.Site.Business.SiteFrontBaseLogic.User();
            long userId = user.IsLogined();
            if (userId < 1)
            {
                // The string result codes are "-1" not logged in, "-2" bad product id, "-3" no
                // such product, "-4" already a favorite and "-5" add refused. "-1000", "-1001" and
                // "-1002" mark exceptions in the three database steps.
                return "-1";
            }
            int nProductId = 0;
            try
            {
                // StrToInt falls back to 0, so text such as "abc" ends as "-2".
                nProductId = Shove._Convert.StrToInt(ProductId, 0);
            }
            catch { }
            if (nProductId < 1)
            {
                return "-2";
            }
            // Confirms the product exists before touching favorites.
            string sql = string.Format("select count(*) from T_Products where ID={0}", nProductId.ToString());

            Factory factory = new FactoryManager().factory;
            int count = 0;
            try
            {
                count = Convert.ToInt32(factory.ExecuteScalar(sql));
            }
            catch
            {
                return "-1000";
            }
            finally
            {
                factory.Close();
            }
            if (count < 1)
            {
                return "-3";
            }
            // Both ids are numbers parsed above, so the query text holds only digits.
            sql = string.Format("select count(*) from F8_Favorites where ProductID={0} and UserID={1}", nProductId.ToString(), userId.ToString());
            count = 0;
            try
            {
                // A new factory is taken because the previous one was closed in the finally block.
                factory = new FactoryManager().factory;
                count = Convert.ToInt32(factory.ExecuteScalar(sql));
            }
            catch
            {
                return "-1001";
            }
            finally
            {
                factory.Close();
            }
            if (count > 0)
            {
                return "-4";
            }
            SiteFrontBaseLogic.Favorites favorites = new SolteVex.Site.Business.SiteFrontBaseLogic.Favorites();
            string strError = string.Empty;
            bool isOk = false;
            try
            {
                // ProductId is stored as received (it already parsed to a positive int), together
                // with the current time, the filtered Content and the user id.
                isOk = favorites.Add(new Factory.FieldCollect("ProductID", "DateTime", "Content", "UserID"),
                new Factory.FieldValueCollect(ProductId, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), Shove._Web.Utility.FilteSqlInfusion(Content), userId), out strError);
            }
            catch
            {
                return "-1002";
            }
            if (!isOk)
            {
                return "-5";
            }
            // Reaching here means count was 0, so success returns "0".
            return count.ToString();
        }
        #endregion

        #region 删除产品收藏夹
        /// <summary>
        /// 删除产品收藏夹
        /// </summary>
        /// <param name="Id"></param>
        /// <returns></returns>
        [AjaxMethod]
        public bool DeleteFavorites(string Id)
        {
            SiteFrontBaseLogic.User user = new SolteVex.Site.Business.SiteFrontBaseLogic.User();
            long userId = user.IsLogined();
            if (userId < 1)
            {
                return false;
            }
            Factory factory = new FactoryManager().factory;
            int countId = 0;
            // Counts how many of the listed ids are favorites of this user.
            string sql = string.Format("select count(*) from F8_Favorites where ID in ({0}) and UserID={1}", Shove._Web.Utility.FilteSqlInfusion(Id), userId.ToString());
            countId = 0;
            try
            {
                countId = Convert.ToInt32(factory.ExecuteScalar(sql));
            }
            catch
            {
                return false;
            }
            finally
            {
                factory.Close();
            }
            // The count must equal the number of comma-separated ids, so one foreign or missing id
            // rejects the whole request. Example: "3,5,9" needs a count of 3; a repeated id as in
            // "3,3" counts 1 against 2 and is rejected.
            if (countId != Shove._Web.Utility.FilteSqlInfusion(Id).Split(new char[] { ',' }).Length)
            {
                return false;
            }

            SolteVex.Site.Business.SiteFrontBaseLogic.Favorites favorites = new SolteVex.Site.Business.SiteFrontBaseLogic.Favorites();
            string strError = string.Empty;
            bool isOk = false;
            try
            {
                // The rows are deleted by id only after that check.
                isOk = favorites.DeleteByLineIds(Shove._Web.Utility.FilteSqlInfusion(Id), out strError);
            }
            catch
            {
                return false;
            }
            if (!isOk)
            {
                return false;
            }
            return true;
        }
        #endregion

        #region 修改订单状态
        /// <summary>
        /// 修改订单状态
        /// </summary>
        /// <param name="orderId"></param>
        /// <param name="state"></param>
        /// <returns></returns>
        [AjaxMethod]
        public bool UpdateOrder(string orderId, string state)
        {
            long orderNo = 0;
            string strError = "";
            try
            {
                // StrToLong falls back to 0, so non-numeric ids fail the next check.
                orderNo = Shove._Convert.StrToLong(orderId, 0);
            }
            catch
            {
                return false;
            }
            if (orderNo < 1)
            {
                return false;
            }
            if (string.IsNullOrEmpty(state.Trim()))
            {
                return false;
            }
            // Only the states "5" and "-2" are accepted.
            if (state.Trim() != "5" && state.Trim() != "-2")
            {
                return false;
            }
            SiteFrontBaseLogic.User user = new SiteFrontBaseLogic.User();
            long userId = user.IsLogined();
            if (userId < 1)
            {
                return false;
            }
            SiteFrontBaseLogic.Order order = new SiteFrontBaseLogic.Order();
            // The order must exist before its status is changed.
            if (order.GetOrderByLineId(orderNo, out strError) == null)
            {
                return false;
            }

            bool result = false;
            try
            {
                // ChangeOrderStatus receives the raw orderId parsed again with long.Parse. A parse
                // or logic exception becomes false.
                result = order.ChangeOrderStatus(long.Parse(orderId), int.Parse(state.Trim()), out strError);
            }
            catch (Exception ex)
            {
                strError = ex.Message;
                result = false;
            }
            // Any error text counts as failure, even when ChangeOrderStatus returned true.
            if (!result || strError != "")
            {
                return false;
            }
            return true;
        }
        #endregion

        #region 产品库存检查
        [AjaxMethod]
        public System.Data.DataTable GetProductsStore(string productIds)
        {
            productIds = Shove._Web.Utility.FilteSqlInfusion(productIds);
            // Empty entries are dropped and the ids rejoined, so "3,,7," becomes "Id in (3,7)".
            // Only Id and Quantity are returned.
            string[] pIds = productIds.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            Shove.DatabaseFactory.Factory factory = new FactoryManager().factory;
            DataTable aTable = null;
            try
            {
                aTable = factory.Open("T_Products", new Factory.FieldCollect("Id", "Quantity"), "Id in (" + string.Join(",", pIds) + ")", "", 0, 0);
            }
            catch (Exception ex)
            {
                factory.Close();
                SitePublicFunction.RecordError(ex);
                // A query exception is logged and the page gets null.
                return null;
            }
            factory.Close();
            return aTable;
        }
        #endregion

        #region 获取购物车产品信息
        [AjaxMethod]
        public System.Data.DataTable GetProductInfo(string pId, string quantity)
        {
            pId = Shove._Web.Utility.FilteSqlInfusion(pId);
            string[] productids = pId.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);  //产品编号集
            string[] quantitys = null;  //产品数量集
            // With no quantity list, each product counts as quantity "1".
            if (string.IsNullOrEmpty(quantity))   //未指定产品数量集 默认数量为1
            {
                quantitys = new string[productids.Length];
                for (int i = 0; i < quantitys.Length; i++)
                {
                    quantitys[i] = "1";
                }
            }
            else
            {
                quantity = Shove._Web.Utility.FilteSqlInfusion(quantity);
                quantitys = quantity.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            }
            Log log = new Log("Ajax.ShopCart");
            SiteFrontBaseLogic.Proudct proudct = new SiteFrontBaseLogic.Proudct();
            string strError = string.Empty;

            double mSalePrice = 0; //会员价
            double discount = 1; //折扣

            DataTable dtValue = null;

            // One id uses an equality test; several use an IN list.
            if (productids.Length == 1)
            {
                dtValue = proudct.GetProudctInfo("Id=" + productids[0], out strError);
            }
            else
            {
                dtValue = proudct.GetProudctInfo("Id in (" + string.Join(",", productids) + ")", out strError);
            }

            if (dtValue == null)
            {
                log.Write("01:数据库读写错误");
                return null;
            }
            // Discount is added only when the product query does not already return it, so the
            // writes below have a column.
            if (!dtValue.Columns.Contains("Discount"))
            {
                dtValue.Columns.Add(new DataColumn("Discount", Type.GetType("System.Double")));
            }
            foreach (DataRow row in dtValue.Rows)
            {
                // Quantities pair with ids by position. Example: with pId "5,8" and quantity
                // "2,3", the row with Id 8 matches index 1 and is priced for 3. If no id matches,
                // quantity keeps its previous value, which for the first row is the original
                // argument.
                for (int i = 0; i < productids.Length; i++)
                {
                    if (row["Id"].ToString() == productids[i])
                    {
                        quantity = quantitys[i];
                        break;
                    }
                }
                // Price and discount come from the logic layer for that quantity, with StrToInt
                // falling back to 1. Any error text abandons the whole table and returns null.
                proudct.GetProductPriceByProductId(Shove._Convert.StrToLong(row["Id"].ToString(), -1), Shove._Convert.StrToInt(quantity, 1), out mSalePrice, out discount, out strError);
                if (!string.IsNullOrEmpty(strError))
                {
                    return null;
                }
                else
                {
                    row["Discount"] = discount;
                    row["MemberPrice"] = mSalePrice;
                    // When the instalment service is off, PayInstalment is blanked on every row.
                    if (!SitePublicValue.Service.IsOpenInstalment)
                    {
                        row["PayInstalment"] = string.Empty;
                    }
                }
            }
            // AcceptChanges marks the edits as unchanged, so the table goes out without pending
            // row states.
            dtValue.AcceptChanges();
            return dtValue;
        }
        #endregion

        #region 获取配送方式 配送公司
        [AjaxMethod]
        public System.Data.DataSet GetCarriageWay()
        {
            SiteFrontBaseLogic.Carriage carriage = new SolteVex.Site.Business.SiteFrontBaseLogic.Carriage();
            string strError = string.Empty;
            DataTable dtWays = carriage.GetCarriageWay(out strError);
            DataTable dtCompanys = carriage.GetCarriageCompany(out strError);
            // Both tables are required. The DataSet holds delivery ways as table 0 and carriage
            // companies as table 1.
            if (dtWays == null)
            {
                return null;
            }
            if (dtCompanys == null)
            {
                return null;
            }
            DataSet ret = new DataSet();
            ret.Tables.Add(dtWays);
            ret.Tables.Add(dtCompanys);
            return ret;
        }
        #endregion

        #region 获取地址信息列表
        [AjaxMethod]
        public DataTable GetDeliveryAddress()
        {
            Log log = new Log("Ajax.ShopCart");
            SiteFrontBaseLogic.User user = new SolteVex.Site.Business.SiteFrontBaseLogic.User();
            string strError = string.Empty;
            long userId = user.IsLogined();
            if (userId > 0)
            {
                // -1 is passed as the address id along with the user id. Without a login the page
                // gets null.
                return user.GetDeliveryAddress(-1, userId, out strError);
            }
            return null;
        }
        #endregion

        #region 将选中送货地址设置为默认
        [AjaxMethod]
        public DataTable SetDefaultDeliveryAddress(long Id)
        {
            SolteVex.Site.Log.OnlinePayLog log = SolteVex.Site.Log.OnlinePayLog.Create("Ajax.ShopCart");
            SiteFrontBaseLogic.User user = new SiteFrontBaseLogic.User();
            string strError = string.Empty;
            long userId = user.IsLogined();
            if (userId > 0)
            {
                // The pay log is handed to the logic layer. null means the user is not logged in.
                return user.SetDefaultDeliveryAddress(userId, Id, log, out strError);
            }
            return null;
        }
        #endregion

        #region 编辑送货地址信息
        /// <summary>
        /// 编辑送货地址信息
        /// </summary>
        /// <param name="id"></param>
        /// <param name="contacter"></param>
        /// <param name="telephone"></param>
        /// <param name="mobile"></param>
        /// <param name="postCode"></param>
        /// <param name="address"></param>
        /// <param name="countryId"></param>
        /// <param name="provinceId"></param>
        /// <param name="cityId"></param>
        /// <param name="areaId"></param>
        /// <param name="isDefault"></param>
        /// <param name="companyName"></param>
        /// <param name="lastName"></param>
        /// <param name="callTitle"></param>
        /// <param name="email"></param>
        /// <param name="foreignProvinceId"></param>
        /// <param name="foreignCityName"></param>
        /// <param name="foreignAreaName"></param>
        /// <returns></returns>
        [AjaxMethod]
        public DataTable EditDeliveryAddress(long id, string contacter, string telephone, string mobile, string postCode,
            string address, int countryId, int provinceId, int cityId, int areaId, int isDefault,
            string companyName, string lastName, string callTitle, string email, string foreignProvinceId, string foreignCityName,
            string foreignAreaName, string extend1)
        {
            // Optional fields change from null to empty strings, so the filters and the stored
            // values never see null.
            companyName = string.IsNullOrEmpty(companyName) ? string.Empty : companyName;
            lastName = string.IsNullOrEmpty(lastName) ? string.Empty : lastName;
            callTitle = string.IsNullOrEmpty(callTitle) ? string.Empty : callTitle;
            email = string.IsNullOrEmpty(email) ? string.Empty : email;
            foreignProvinceId = string.IsNullOrEmpty(foreignProvinceId) ? string.Empty : foreignProvinceId;
            foreignCityName = string.IsNullOrEmpty(foreignCityName) ? string.Empty : foreignCityName;
            foreignAreaName = string.IsNullOrEmpty(foreignAreaName) ? string.Empty : foreignAreaName;
            extend1 = string.IsNullOrEmpty(extend1) ? string.Empty : extend1;
            // Every text field is filtered before being stored.
            contacter = Shove._Web.Utility.FilteSqlInfusion(contacter);
            telephone = Shove._Web.Utility.FilteSqlInfusion(telephone);
            mobile = Shove._Web.Utility.FilteSqlInfusion(mobile);
            postCode = Shove._Web.Utility.FilteSqlInfusion(postCode);
            address = Shove._Web.Utility.FilteSqlInfusion(address);
            companyName = Shove._Web.Utility.FilteSqlInfusion(companyName);
            lastName = Shove._Web.Utility.FilteSqlInfusion(lastName);
            callTitle = Shove._Web.Utility.FilteSqlInfusion(callTitle);
            email = Shove._Web.Utility.FilteSqlInfusion(email);
            foreignProvinceId = Shove._Web.Utility.FilteSqlInfusion(foreignProvinceId);
            foreignCityName = Shove._Web.Utility.FilteSqlInfusion(foreignCityName);
            foreignAreaName = Shove._Web.Utility.FilteSqlInfusion(foreignAreaName);
            extend1 = Shove._Web.Utility.FilteSqlInfusion(extend1);

            string foreignCountryName = string.Empty;
            string foreignProvinceName = string.Empty;
            int foreignChargeId = -1;
            // A positive foreignProvinceId triggers a lookup in VT_News by that Id. TypeName
            // becomes the country name, Title the province name and the row Id the
            // ForeignChargeId.
            if (Shove._Convert.StrToInt(foreignProvinceId, -1) > 0)
            {
                Factory factory = new Shove.DatabaseFactory.FactoryManager().factory;
                DataTable dt = null;
                try
                {
                    dt = factory.Open("VT_News",
                                     new Factory.FieldCollect(new string[] { 
                                     "[Id] as Id", 
                                     "[Title] as Title",
                                     "[TypeName] as TypeName"}),
                                     "Id=" + foreignProvinceId, "", 0, 0);
                }
                catch (Exception ex)
                {
                    factory.Close();
                    SitePublicFunction.RecordError(ex);
                }
                factory.Close();
                // A failed or empty lookup stops the edit with null, and nothing is saved.
                if (dt == null || dt.Rows.Count == 0)
                {
                    return null;
                }
                foreignCountryName = dt.Rows[0]["TypeName"].ToString();
                foreignProvinceName = dt.Rows[0]["Title"].ToString();
                foreignChargeId = Shove._Convert.StrToInt(dt.Rows[0]["Id"].ToString(), -1);
            }

            SiteFrontBaseLogic.User user = new SiteFrontBaseLogic.User();
            string strError = string.Empty;
            long userId = user.IsLogined();
            if (userId > 0)
            {
                // The 21 field names and 21 values are paired by position, so adding or moving a
                // column means changing both lists together. isDefault goes through its string
                // form to StrToBool with default false. Without a login the method returns null.
                return user.EditDeliveryAddress(userId,
                    id,
                    new Factory.FieldCollect(new string[] { 
                                     "UserId", 
                                     "Contacter",
                                     "CompanyName",
                                     "Telephone",
                                     "Mobile",
                                     "PostCode",
                                     "Address",
                                     "CountryId",
                                     "ProvinceId",
                                     "CityId",
                                     "AreaId",
                                     "LastName",
                                     "CallTitle",
                                     "Email",
                                     "ForeignCountryName",
                                     "ForeignProvinceName",
                                     "ForeignCityName",
                                     "ForeignAreaName",
                                     "ForeignChargeId",
                                     "IsDefault",
                                     "Extend1"
                                     }),
                    new Factory.FieldValueCollect(new object[] { 
                                     userId,
                                     contacter,
                                     companyName,
                                     telephone,
                                     mobile,
                                     postCode,
                                     address,
                                     countryId,
                                     provinceId,
                                     cityId,
                                     areaId,
                                     lastName,
                                     callTitle,
                                     email,
                                     foreignCountryName,
                                     foreignProvinceName,
                                     foreignCityName,
                                     foreignAreaName,
                                     foreignChargeId,
                                     Shove._Convert.StrToBool(isDefault.ToString(), false),
                                     extend1
                                     }), out strError);
            }
            return null;
        }
        #endregion

        #region 删除送货地址
        [AjaxMethod]
        public string DeleteDeliveryAddress(long Id)
        {
            Log log = new Log("Ajax.ShopCart");
            SiteFrontBaseLogic.User user = new SolteVex.Site.Business.SiteFrontBaseLogic.User();
            string strError = string.Empty;
            long userId = user.IsLogined();
            // The user id is passed even when it is not positive; the logic layer decides the
            // result text.
            return user.DeleteDeliveryAddress(userId, Id, out strError);
        }
        #endregion

        #region 获取发票抬头类型
        [AjaxMethod]
        public DataTable GetDepartmentsTypes(int parentId)
        {
            // A parentId of 0 or less selects top-level types, whose ParentId is -1 or null; any
            // other value selects the children of that id.
            string condition = parentId <= 0 ? "ParentId = -1 or ParentId is null" : "ParentId = " + parentId;

            SiteFrontBaseLogic.ShoppingCart shopping = new SolteVex.Site.Business.SiteFrontBaseLogic.ShoppingCart();
            string strError = string.Empty;
            return shopping.GetDepartmentsTypes(condition, out strError);
        }

        [AjaxMethod]
        public DataTable GetDepartments(int typeId)
        {
            string strError = string.Empty;
            SiteFrontBaseLogic.ShoppingCart shopping = new SolteVex.Site.Business.SiteFrontBaseLogic.ShoppingCart();
            return shopping.GetDepartments(typeId, out strError);
        }

        [AjaxMethod]
        public DataTable GetDepartmentInfo(int id)
        {
            string strError = string.Empty;
            SiteFrontBaseLogic.ShoppingCart shopping = new SolteVex.Site.Business.SiteFrontBaseLogic.ShoppingCart();
            return shopping.GetDepartmentInfo(id, out strError);
        }
        #endregion

        #region 获取优惠券信息
        /// <summary>
        /// This method is not exposed to pages and returns null on both paths after the login
        /// check.
        /// </summary>
        public DataTable GetCouponInfo(string CouponNumber)
        {
            CouponNumber = Shove._Web.Utility.FilteSqlInfusion(CouponNumber);
            Log log = new Log("Ajax.ShopCart");
            SiteFrontBaseLogic.User user = new SiteFrontBaseLogic.User();
            long userId = user.IsLogined();

            if (userId < 0)
            {
                return null;
            }
            return null;
        }
        #endregion

        #region 获取购物车详细信息
        [AjaxMethod]
        public string GetShopCartInfo(int orderType, int buyType)
        {
            // Non-positive order and buy types default to 1.
            orderType = orderType <= 0 ? 1 : orderType;
            buyType = buyType <= 0 ? 1 : buyType;
            Log log = new Log("Ajax.ShopCart");
            Factory factory = new Shove.DatabaseFactory.FactoryManager().factory;
            // The transaction starts before any logic object is built. Each object receives this
            // factory with the flag true, so all reads and writes below share it.
            factory.BeginTransaction();
            SiteFrontBaseLogic.User user = new SiteFrontBaseLogic.User();
            SiteFrontBaseLogic.Order order = new SiteFrontBaseLogic.Order(factory, true);
            SiteFrontBaseLogic.Proudct proudct = new SiteFrontBaseLogic.Proudct(factory, true);
            SiteFrontBaseLogic.ShoppingCart shoppingCart = new SiteFrontBaseLogic.ShoppingCart(factory, true);
            string strError = string.Empty;
            long userId = user.IsLogined();
            if (userId <= 0)
            {
                // When the user is not logged in, the transaction is closed with false and an
                // empty string is returned.
                FactoryTranscation.CloseConnection(factory, false, true); //update data

                return string.Empty;
            }
            SiteFrontBaseLogic.EBOption option = new SiteFrontBaseLogic.EBOption(factory, true);
            // Option 11034, read as a boolean with default false, decides together with buyType 2
            // whether exchange points are charged per item.
            bool isAllowLargessExchange = Shove._Convert.StrToBool(option.GetEBOptionValueById(11034, out strError), false);

            long orderId = -1;

            //取数据库中的购物车
            string pTypeCond = buyType == 2 ? " and PayType=2" : " and PayType<>2";
            // Status 0 marks an open cart, and buyType 2 selects carts with PayType 2 while other
            // buy types select carts whose PayType is not 2. Only the first matching row is used.
            DataTable dtOrder = order.QueryByCondition(new Factory.FieldCollect("Id"), "[Status] = 0 and [UserId] = " + userId + " and OrderType=" + orderType + pTypeCond, out strError);
            if (dtOrder == null)
            {
                FactoryTranscation.CloseConnection(factory, true, true);
                log.Write("01:" + strError);
                return string.Empty;
            }
            else if (dtOrder.Rows.Count <= 0)
            {
                // With no open cart, a new F8_Orders row is inserted and its returned id becomes
                // the cart id.
                orderId = factory.Insert("F8_Orders",
                    new Factory.FieldCollect("UserId", "DateTime", "OrderType", "PayType"),
                    new Factory.FieldValueCollect(userId.ToString(), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), orderType, buyType));
            }
            else
            {
                orderId = Shove._Convert.StrToLong(dtOrder.Rows[0]["Id"].ToString(), -1);
            }
            // A non-positive id, from a failed insert or an unparsable Id, closes with true and
            // returns an empty string.
            if (orderId <= 0)
            {
                FactoryTranscation.CloseConnection(factory, true, true);
                return string.Empty;
            }

            //取cookie中的购物车
            string carData = string.Empty;

            // The cookie name joins orderType, buyType and the site id, so types 1 and 1 on site
            // 42 give "ShopCart1142".
            string cookieName = "ShopCart" + orderType + buyType + SitePublicFunction.GetSiteId();

            if (System.Web.HttpContext.Current.Request.Cookies[cookieName] != null)
            {
                // The cookie value is URL-decoded three times.
                carData = System.Web.HttpUtility.UrlDecode(System.Web.HttpUtility.UrlDecode(System.Web.HttpUtility.UrlDecode(System.Web.HttpContext.Current.Request.Cookies[cookieName].Value.ToString())));
            }
            int re = 0;
            if (!string.IsNullOrEmpty(carData))
            {
                // Items are separated by "|" and fields by ",". Field 0 is the product id, 6 the
                // quantity, 8 the params, 9 the param ids, 11 the description, 15 the price
                // description and 16 the exchange points; 11, 15 and 16 are optional.
                string[] docs = carData.Split(new char[] { '|' });//先根据"|"分拆，取出每个订单
                foreach (string doc in docs)  //遍历每个订单
                {
                    if (!doc.Trim().Equals(""))
                    {
                        string[] fields = doc.Split(new char[] { ',' });//再根据","分拆，取出每个字段
                        long Id = Shove._Convert.StrToLong(fields[0], -1);
                        double mPrice = -1;
                        string description = fields.Length > 11 ? fields[11] : string.Empty;
                        string PriceFieldDesc = fields.Length > 15 ? fields[15] : string.Empty;
                        int consume = fields.Length > 16 ? Shove._Convert.StrToInt(fields[16], 0) : 0;
                        if (!string.IsNullOrEmpty(PriceFieldDesc))
                        {
                            // A price description replaces the default with a looked-up price. A
                            // negative result aborts the merge with true and message 20013.
                            mPrice = proudct.GetPriceByFieldDescription(Id, PriceFieldDesc, out strError);
                            if (mPrice < 0)
                            {
                                FactoryTranscation.CloseConnection(factory, true, true);
                                log.Write("获取产品价格失败,原因:" + strError);
                                return SitePublicFunction.BuildReturnMsg(20013);
                            }
                        }
                        // Exchange points are recomputed from the product, so SwapIntegral 50 with
                        // quantity 3 gives 150; otherwise they are 0. Field 16 from the cookie is
                        // overwritten in both branches and never reaches the database.
                        if (buyType == 2 || isAllowLargessExchange)
                        {
                            //会员加入购物车时需判断兑换的产品是否有足够的兑换积分
                            DataRow dr = proudct.GetProductByLineId(Id, out strError);
                            if (dr == null)
                            {
                                FactoryTranscation.CloseConnection(factory, true, true);
                                log.Write("获取产品信息失败,原因:" + strError);
                                return SitePublicFunction.BuildReturnMsg(20013);
                            }
                            consume = Shove._Convert.StrToInt(dr["SwapIntegral"].ToString(), 0) * Shove._Convert.StrToInt(fields[6], 0);
                        }
                        else
                        {
                            consume = 0;
                        }
                        // Each item becomes a detail row of this cart with the looked-up price (-1
                        // when none) and the recomputed points. A negative result closes with true
                        // and returns message 20013.
                        re = shoppingCart.InsertOrderDetail(new Factory.FieldCollect("ProductId", "Quantity", "Params", "ParamsIds", "OrderId", "Description", "PriceOrig", "OrigPriceFrom", "SwapIntegral"),
                            new Factory.FieldValueCollect(Id,
                            Shove._Convert.StrToInt(fields[6], -1),
                            fields[8],
                            fields[9],
                            orderId,
                            description,
                            mPrice,
                            PriceFieldDesc, consume), out strError);
                        if (re < 0)
                        {
                            FactoryTranscation.CloseConnection(factory, true, true);
                            log.Write("添加至会员购物车失败,原因:" + strError);
                            return SitePublicFunction.BuildReturnMsg(20013);
                        }
                    }
                }
                // DelCookie is asked to remove the cookie cart once all its items are merged.
                SitePublicFunction.DelCookie("ShopCart" + orderType + buyType);
            }

            //更新购物车中的信息 
            double couponMoney = 0;
            // Cart totals are recalculated after the merge; this method does not use the out
            // values.
            double exchangeMoney = 0;
            int useIntegral = 0;
            int consumeIntegral = 0;
            string useCoupons = string.Empty;
            string useGiftCoupons = string.Empty;
            re = shoppingCart.UpdateOrderInfo(orderId, userId, out couponMoney,
                out exchangeMoney, out useCoupons, out useGiftCoupons, out useIntegral, out consumeIntegral, out strError);
            if (re < 0)
            {
                FactoryTranscation.CloseConnection(factory, true, true);
                return string.Empty;
            }

            // A failed or empty detail read closes with true and returns an empty string, so ""
            // also stands for an empty cart.
            DataTable cartTable = order.QueryDetailByCondition("OrderId = " + orderId, out strError);
            if (cartTable == null)
            {
                FactoryTranscation.CloseConnection(factory, true, true);
                return string.Empty;
            }
            else if (cartTable.Rows.Count <= 0)
            {
                FactoryTranscation.CloseConnection(factory, true, true);
                return string.Empty;
            }
            // The transaction is closed with false only here, after the data is merged and the
            // totals are recalculated.
            FactoryTranscation.CloseConnection(factory, false, true);//write data
            string ret = string.Empty;

            foreach (DataRow dr in cartTable.Rows)
            {
                // Each row becomes 21 comma-separated values in fixed order, and rows are joined
                // by "|". Value 14 is PriceOrig times Quantity rounded to 2 places, so 19.99 times
                // 3 gives 59.97.
                ret += dr["ProductId"] + "," +
                    dr["ProductCode"] + "," +
                    dr["Integral"] + "," +
                    dr["ProductName"] + "," +
                    dr["ProductPic"] + "," +
                    dr["PriceVip"] + "," +
                    dr["Quantity"] + "," +
                    dr["Weight"] + "," +
                    dr["Params"] + "," +
                    dr["ParamsIds"] + "," +
                    dr["ActualPrice"] + "," +
                    dr["Description"] + "," +
                    dr["Discount"] + "," +
                    dr["PriceOrig"] + "," +
                    Math.Round(Shove._Convert.StrToDouble(dr["PriceOrig"].ToString(), 0) * Shove._Convert.StrToDouble(dr["Quantity"].ToString(), 0), 2).ToString() + "," +
                    dr["OrigPriceFrom"] + "," +
                    dr["SwapIntegral"] + "," +
                    dr["MarketPrice"] + "," +
                    dr["NavigateId"] + "," +
                    dr["ProductTypeId"] + "," +
                    dr["NameTypeId"] + "|";
            }
            // Removes the trailing "|"; the earlier empty check guarantees at least one row.
            return ret.Remove(ret.Length - 1, 1);
        }
        #endregion

        #region 购物车取数据显示
        [AjaxMethod]
        public string GetCartData(int orderType, int buyType, string fieldsColumn)
        {
            // This starts as GetShopCartInfo does: default types, one transactional factory shared
            // by the logic objects, a login check, then lookup or creation of the open cart.
            orderType = orderType <= 0 ? 1 : orderType;
            buyType = buyType <= 0 ? 1 : buyType;
            Log log = new Log("Ajax.ShopCart");
            SiteFrontBaseLogic.User user = new SiteFrontBaseLogic.User();
            Factory factory = new Shove.DatabaseFactory.FactoryManager().factory;
            factory.BeginTransaction();
            SiteFrontBaseLogic.Order order = new SiteFrontBaseLogic.Order(factory, true);
            SiteFrontBaseLogic.Proudct proudct = new SiteFrontBaseLogic.Proudct(factory, true);
            SiteFrontBaseLogic.ShoppingCart shoppingCart = new SiteFrontBaseLogic.ShoppingCart(factory, true);
            string strError = string.Empty;
            long userId = user.IsLogined();
            if (userId <= 0)
            {
                FactoryTranscation.CloseConnection(factory, false, true); //update data

                return string.Empty;
            }
            SiteFrontBaseLogic.EBOption option = new SiteFrontBaseLogic.EBOption(factory, true);
            bool isAllowLargessExchange = Shove._Convert.StrToBool(option.GetEBOptionValueById(11034, out strError), false);

            long orderId = -1;

            //取数据库中的购物车
            string pTypeCond = buyType == 2 ? " and PayType=2" : " and PayType<>2";
            // This is the same open-cart query: Status 0, this user, this order type, and the
            // PayType split on buyType 2.
            DataTable dtOrder = order.QueryByCondition(new Factory.FieldCollect("Id"), "[Status] = 0 and [UserId] = " + userId + " and OrderType=" + orderType + pTypeCond, out strError);
            if (dtOrder == null)
            {
                FactoryTranscation.CloseConnection(factory, true, true);
                log.Write("01:" + strError);
                return string.Empty;
            }
            else if (dtOrder.Rows.Count <= 0)
            {
                // Here the new cart row's date is formatted by FormatDateTimeToString.
                orderId = factory.Insert("F8_Orders",
                    new Factory.FieldCollect("UserId", "DateTime", "OrderType", "PayType"),
                    new Factory.FieldValueCollect(userId.ToString(), SitePublicFunction.FormatDateTimeToString(DateTime.Now), orderType, buyType));
            }
            else
            {
                orderId = Shove._Convert.StrToLong(dtOrder.Rows[0]["Id"].ToString(), -1);
            }
            if (orderId <= 0)
            {
                FactoryTranscation.CloseConnection(factory, true, true);
                return string.Empty;
            }

            //取cookie中的购物车
            string carData = string.Empty;

            // This is the same cookie name as in GetShopCartInfo, but this method reads the value
            // as a JSON-like list of objects.
            string cookieName = "ShopCart" + orderType + buyType + SitePublicFunction.GetSiteId();

            if (System.Web.HttpContext.Current.Request.Cookies[cookieName] != null)
            {
                carData = System.Web.HttpUtility.UrlDecode(System.Web.HttpUtility.UrlDecode(System.Web.HttpUtility.UrlDecode(System.Web.HttpContext.Current.Request.Cookies[cookieName].Value.ToString())));
            }
            int re = 0;

            //添加cookie中购物车到服务器购物车  增加description和PriceFieldDesc和consume
            //整个购物车是一个json格式的数据 产品与产品之间用“，”分离 当内容中有“，”号时 会出问题 改用正则表达式分离
            if (!string.IsNullOrEmpty(carData))
            {
                // Objects are separated by the text "},{", and the brackets and braces left at
                // either end are trimmed. Text shaped like [{...a...},{...b...}] yields the inner
                // texts of a and b.
                foreach (string doc in System.Text.RegularExpressions.Regex.Split(carData, "},{"))  //遍历每个订单
                {
                    string item = doc.Trim(new char[] { '[', '{' });   //去掉前面的“[”，“{”
                    string cartDoc = item.Trim(new char[] { '}', ']' }); //去掉后面的“}”，“]”
                    if (!string.IsNullOrEmpty(cartDoc))
                    {
                        //获取每个字段
                        long Id = -1;  //产品编号
                        double mPrice = -1;
                        string description = string.Empty;
                        string PriceFieldDesc = string.Empty;
                        int consume = 0;
                        int quantity = -1;
                        string config = string.Empty;
                        string valueIds = string.Empty;
                        string customizedDesc = string.Empty;
                        double customizedMoney = 0;
                        string departmentTypeId = string.Empty;
                        //获取产品编号:{"Id":21,"OrderId":5,.....}
                        int foundIndex = cartDoc.IndexOf("\"Id\"");
                        // Each key is searched with its quotes, so "\"Params\"" does not match
                        // inside "\"ParamsIds\"". The value starts one character after the key,
                        // past the colon, and runs to the next comma, so "\"Id\":21,\"OrderId\":5"
                        // gives Id "21".
                        if (foundIndex >= 0)
                        {
                            foundIndex = foundIndex + "\"Id\"".Length + 1;
                            Id = Shove._Convert.StrToLong(cartDoc.Substring(foundIndex, cartDoc.IndexOf(",", foundIndex) - foundIndex), -1);
                        }
                        //获取描述description
                        foundIndex = cartDoc.IndexOf("\"Description\"");
                        if (foundIndex >= 0)
                        {
                            foundIndex = foundIndex + "\"Description\"".Length + 1;
                            // String values have their quotes trimmed, and the literal null
                            // becomes empty.
                            description = cartDoc.Substring(foundIndex, cartDoc.IndexOf(",", foundIndex) - foundIndex).Trim(new char[] { '"' });
                            description = description == "null" ? string.Empty : description;
                        }
                        //获取PriceFieldDesc
                        foundIndex = cartDoc.IndexOf("\"PriceFieldDesc\"");
                        if (foundIndex >= 0)
                        {
                            foundIndex = foundIndex + "\"PriceFieldDesc\"".Length + 1;
                            PriceFieldDesc = cartDoc.Substring(foundIndex, cartDoc.IndexOf(",", foundIndex) - foundIndex).Trim(new char[] { '"' });
                            PriceFieldDesc = PriceFieldDesc == "null" ? string.Empty : PriceFieldDesc;
                        }
                        //获取consume
                        foundIndex = cartDoc.IndexOf("\"SwapIntegral\"");
                        if (foundIndex >= 0)
                        {
                            foundIndex = foundIndex + "\"SwapIntegral\"".Length + 1;
                            consume = Shove._Convert.StrToInt(cartDoc.Substring(foundIndex, cartDoc.IndexOf(",", foundIndex) - foundIndex), 0);
                        }
                        //获取ParamsIds
                        foundIndex = cartDoc.IndexOf("\"ParamsIds\"");
                        if (foundIndex >= 0)
                        {
                            foundIndex = foundIndex + "\"ParamsIds\"".Length + 1;
                            valueIds = cartDoc.Substring(foundIndex, cartDoc.IndexOf(",", foundIndex) - foundIndex).Trim(new char[] { '"' });
                            valueIds = valueIds == "null" ? string.Empty : valueIds;
                        }
                        //获取Params
                        foundIndex = cartDoc.IndexOf("\"Params\"");
                        if (foundIndex >= 0)
                        {
                            foundIndex = foundIndex + "\"Params\"".Length + 1;
                            config = cartDoc.Substring(foundIndex, cartDoc.IndexOf(",", foundIndex) - foundIndex).Trim(new char[] { '"' });
                            config = config == "null" ? string.Empty : config;
                        }
                        //获取Quantity
                        foundIndex = cartDoc.IndexOf("\"Quantity\"");
                        if (foundIndex >= 0)
                        {
                            foundIndex = foundIndex + "\"Quantity\"".Length + 1;
                            // Quantity falls back to 0 when unparsable and stays -1 when the key
                            // is absent.
                            quantity = Shove._Convert.StrToInt(cartDoc.Substring(foundIndex, cartDoc.IndexOf(",", foundIndex) - foundIndex), 0);
                        }

                        //获取CustomizedDesc
                        foundIndex = cartDoc.IndexOf("\"CustomizedDesc\"");
                        if (foundIndex >= 0)
                        {
                            foundIndex = foundIndex + "\"CustomizedDesc\"".Length + 1;
                            customizedDesc = cartDoc.Substring(foundIndex, cartDoc.IndexOf(",", foundIndex) - foundIndex).Trim(new char[] { '"' });
                            customizedDesc = customizedDesc == "null" ? string.Empty : customizedDesc;
                        }
                        //获取DepartmentTypeId
                        foundIndex = cartDoc.IndexOf("\"DepartmentTypeId\"");
                        if (foundIndex >= 0)
                        {
                            foundIndex = foundIndex + "\"DepartmentTypeId\"".Length + 1;
                            departmentTypeId = cartDoc.Substring(foundIndex, cartDoc.IndexOf(",", foundIndex) - foundIndex).Trim(new char[] { '"' });
                            departmentTypeId = departmentTypeId == "null" ? string.Empty : departmentTypeId;
                        }

                        if (!string.IsNullOrEmpty(PriceFieldDesc))
                        {
                            mPrice = proudct.GetPriceByFieldDescription(Id, PriceFieldDesc, out strError);
                            if (mPrice < 0)
                            {
                                FactoryTranscation.CloseConnection(factory, true, true);
                                log.Write("获取产品价格失败,原因:" + strError);
                                return SitePublicFunction.BuildReturnMsg(20013);
                            }
                        }
                        // A customized description must price to more than 0; otherwise the merge
                        // aborts with message 20013.
                        if (!string.IsNullOrEmpty(customizedDesc))
                        {
                            customizedMoney = proudct.GetCustomizedMoneyByCustomizedDesc(customizedDesc, out strError);
                            if (customizedMoney <= 0)
                            {
                                FactoryTranscation.CloseConnection(factory, true, true);
                                log.Write("获取产品价格失败,原因:" + strError);
                                return SitePublicFunction.BuildReturnMsg(20013);
                            }
                        }

                        if (buyType == 2 || isAllowLargessExchange)
                        {
                            //会员加入购物车时需判断兑换的产品是否有足够的兑换积分
                            DataRow dr = proudct.GetProductByLineId(Id, out strError);
                            if (dr == null)
                            {
                                FactoryTranscation.CloseConnection(factory, true, true);
                                log.Write("获取产品信息失败,原因:" + strError);
                                return SitePublicFunction.BuildReturnMsg(20013);
                            }
                            // Exchange points are recomputed as SwapIntegral times the parsed
                            // quantity, replacing the cookie's SwapIntegral; in the else branch
                            // they are 0.
                            consume = Shove._Convert.StrToInt(dr["SwapIntegral"].ToString(), 0) * quantity;
                        }
                        else
                        {
                            consume = 0;
                        }
                        // Twelve fields are paired by position. CustomizedMoney is stored as text
                        // only when above 0, otherwise as an empty string.
                        re = shoppingCart.InsertOrderDetail(new Factory.FieldCollect("ProductId", "Quantity", "Params", "ParamsIds", "OrderId", "Description", "PriceOrig", "OrigPriceFrom", "SwapIntegral", "CustomizedDesc", "CustomizedMoney", "DepartmentTypeId"),
                            new Factory.FieldValueCollect(Id, quantity, config, valueIds, orderId, description, mPrice, PriceFieldDesc, consume, customizedDesc, customizedMoney > 0 ? customizedMoney.ToString() : "", departmentTypeId), out strError);
                        if (re < 0)
                        {
                            FactoryTranscation.CloseConnection(factory, true, true);
                            log.Write("添加至会员购物车失败,原因:" + strError);
                            return SitePublicFunction.BuildReturnMsg(20013);
                        }
                    }
                }
                // The cookie cart is removed as in GetShopCartInfo.
                SitePublicFunction.DelCookie("ShopCart" + orderType + buyType);
            }

            //更新购物车中的信息 
            double couponMoney = 0;
            double exchangeMoney = 0;
            int useIntegral = 0;
            int consumeIntegral = 0;
            string useCoupons = string.Empty;
            string useGiftCoupons = string.Empty;
            // Totals are recalculated; a negative result closes with true and returns "".
            re = shoppingCart.UpdateOrderInfo(orderId, userId, out couponMoney,
                out exchangeMoney, out useCoupons, out useGiftCoupons, out useIntegral, out consumeIntegral, out strError);
            if (re < 0)
            {
                FactoryTranscation.CloseConnection(factory, true, true);
                return string.Empty;
            }

            DataTable dtResult = null;
            try
            {                
                // Joins every detail of this cart with its product row, aliasing detail columns so
                // the page sees them by name; OrigPriceFrom comes out as PriceFieldDesc.
                string sql = @"
                    select 
	                    a.Params as Params,
                        a.ParamsIds as ParamsIds,
                        a.OrigPriceFrom as PriceFieldDesc,
                        a.Description as Description,
                        a.Quantity as Quantity,
                        a.Discount as Discount,
                        a.PriceOrig as PriceOrig,
                        a.CustomizedDesc as CustomizedDesc,
                        a.CustomizedMoney as CustomizedMoney,
                        a.DepartmentTypeId as DepartmentTypeId,
	                    b.*
                    from VF8_OrderDetails as a
                    left join VT_Products as b on a.ProductId=b.Id
                    where a.OrderId="+orderId;
                dtResult = factory.ExecuteQuery(sql);
            }
            catch (Exception ex)
            {
                FactoryTranscation.CloseConnection(factory, true, true);
                SitePublicFunction.RecordError(ex);
                return string.Empty;
            }
            // On success the connection is closed with false before the table is converted.
            FactoryTranscation.CloseConnection(factory, false, true);
            //取数据
            string[] fieldsList = fieldsColumn.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries); //购物车信息字段集
            // Only the comma-separated columns named in fieldsColumn are written into the JSON.
            return SitePublicFunction.TableToJson(dtResult, fieldsList);
        }
        #endregion       

        #region  加入购物车
        [AjaxMethod]
        public int IntoShopCart(long productID, int quantity, string param, string paramsIds, string description, string origPriceDescription, int orderType, int buyType)
        {
            // Null texts become empty and non-positive types become 1 before the logic layer adds
            // the item. Its int result goes back unchanged.
            param = string.IsNullOrEmpty(param) ? string.Empty : param;
            paramsIds = string.IsNullOrEmpty(paramsIds) ? string.Empty : paramsIds;
            description = string.IsNullOrEmpty(description) ? string.Empty : description;
            origPriceDescription = string.IsNullOrEmpty(origPriceDescription) ? string.Empty : origPriceDescription;
            orderType = orderType <= 0 ? 1 : orderType;
            buyType = buyType <= 0 ? 1 : buyType;
            SiteFrontBaseLogic.ShoppingCart cart = new SiteFrontBaseLogic.ShoppingCart();
            return cart.IntoShopCart(productID, quantity, param, paramsIds, description, origPriceDescription, orderType, buyType);
        }

        //增加服务类型传参
        [AjaxMethod]
        public int IntoShopCart2(long productID, int quantity, string param, string paramsIds, string description, string origPriceDescription, int orderType, int buyType,string customizedDesc,string departmentTypeId)
        {
            // Only the two extra texts are normalized; orderType and buyType reach the logic layer
            // as sent.
            customizedDesc = string.IsNullOrEmpty(customizedDesc) ? string.Empty : customizedDesc;
            departmentTypeId = string.IsNullOrEmpty(departmentTypeId) ? string.Empty : departmentTypeId;
            SiteFrontBaseLogic.ShoppingCart cart = new SiteFrontBaseLogic.ShoppingCart();
            return cart.IntoShopCart2(productID, quantity, param, paramsIds, description, origPriceDescription, orderType, buyType,customizedDesc,departmentTypeId);
        }

        #endregion

        #region  购物车加减产品
        //必须用产品编号 以及产品参数 确认更改的记录
        /// <summary>
        /// productID 产品ID ，param 参数，quantity  数量
        /// Return Valus： -30 未登录：-6 数据库操作异常：-5 删除失败：-4 更新失败：-2 没有查询到购物车 其他为更新购物车信息的结果
        /// </summary>        
        [AjaxMethod]
        public int ShopCartUpdate(long productID, int quantity, string param, int orderType, int buyType)
        {
            param = Shove._Web.Utility.FilteSqlInfusion(param);
            orderType = orderType <= 0 ? 1 : orderType;
            buyType = buyType <= 0 ? 1 : buyType;
            // A non-empty param narrows the match to that parameter set, as in " and
            // Params='Red'". An empty param adds nothing, so every detail row of the product in
            // the cart is affected.
            param = string.IsNullOrEmpty(param) ? string.Empty : " and Params='" + param + "'";
            Log log = new Log("Ajax.ShopCart");
            Factory factory = new Shove.DatabaseFactory.FactoryManager().factory;
            factory.BeginTransaction();
            SiteFrontBaseLogic.User user = new SiteFrontBaseLogic.User();
            SiteFrontBaseLogic.Order order = new SiteFrontBaseLogic.Order(factory, true);
            SiteFrontBaseLogic.ShoppingCart shoppingCart = new SiteFrontBaseLogic.ShoppingCart(factory, true);
            string strError = string.Empty;
            long userId = user.IsLogined();
            if (userId <= 0)
            {
                FactoryTranscation.CloseConnection(factory, true, true);
                return -30;
            }
            string pTypeCond = buyType == 2 ? " and PayType=2" : " and PayType<>2";
            DataTable dtOrder = order.QueryByCondition(new Factory.FieldCollect("Id"), "[Status] = 0 and [UserId] = " + userId + " and OrderType=" + orderType + pTypeCond, out strError);
            if (dtOrder == null || dtOrder.Rows.Count == 0)
            {
                FactoryTranscation.CloseConnection(factory, true, true);
                return -2;
            }
            try
            {
                int ret = 0;
                // A positive quantity sets the detail's Quantity; zero or less deletes the
                // matching rows.
                if (quantity > 0)
                {
                    if (!order.UpdateDetailByCondition(new Factory.FieldCollect("Quantity"), new Factory.FieldValueCollect(quantity),
                        "ProductId = " + productID + " and OrderId = " + dtOrder.Rows[0][0] + param, out strError))
                    {
                        FactoryTranscation.CloseConnection(factory, true, true);
                        return -4;
                    }
                }
                else
                {
                    if (!order.DeleteOrderDetailByCondition("ProductId = " + productID + " and OrderId = " + dtOrder.Rows[0][0] + param, out strError))
                    {
                        FactoryTranscation.CloseConnection(factory, true, true);
                        return -5;
                    }
                }
                double couponMoney = 0;
                double exchangeMoney = 0;
                int useIntegral = 0;
                int consumeIntegral = 0;
                string useCoupons = "";
                string useGiftCoupons = "";
                // Rows[0][0] is the cart's Id, since the query selects only Id. Totals are
                // recalculated inside the same transaction before it is closed with false.
                ret = shoppingCart.UpdateOrderInfo(Shove._Convert.StrToLong(dtOrder.Rows[0][0].ToString(), -1), userId, out couponMoney,
                out exchangeMoney, out useCoupons, out useGiftCoupons, out useIntegral, out consumeIntegral, out strError);
                FactoryTranscation.CloseConnection(factory, false, true);
                return ret;
            }
            catch (Exception ex)
            {
                FactoryTranscation.CloseConnection(factory, true, true);
                // Any exception closes with true and reports -6.
                return -6;
            }
        }

        //购物车直接修改数量
        [AjaxMethod]
        public int ShopCartUpdate2(long productID, int quantity, string param, int orderType, int buyType)
        {
            param = Shove._Web.Utility.FilteSqlInfusion(param);
            orderType = orderType <= 0 ? 1 : orderType;
            buyType = buyType <= 0 ? 1 : buyType;
            // Unlike ShopCartUpdate, an empty param matches only rows whose Params is empty or
            // null, so a product added with options is left untouched.
            param = string.IsNullOrEmpty(param) ? " and (Params='' or Params is null)" : " and Params='" + param + "'";
            Log log = new Log("Ajax.ShopCart");
            Factory factory = new Shove.DatabaseFactory.FactoryManager().factory;
            factory.BeginTransaction();
            SiteFrontBaseLogic.User user = new SiteFrontBaseLogic.User();
            SiteFrontBaseLogic.Order order = new SiteFrontBaseLogic.Order(factory, true);
            SiteFrontBaseLogic.ShoppingCart shoppingCart = new SiteFrontBaseLogic.ShoppingCart(factory, true);
            string strError = string.Empty;
            long userId = user.IsLogined();
            if (userId <= 0)
            {
                return -30;
            }
            string pTypeCond = buyType == 2 ? " and PayType=2" : " and PayType<>2";
            DataTable dtOrder = order.QueryByCondition(new Factory.FieldCollect("Id"), "[Status] = 0 and [UserId] = " + userId + " and OrderType=" + orderType + pTypeCond, out strError);
            if (dtOrder == null || dtOrder.Rows.Count == 0)
            {
                FactoryTranscation.CloseConnection(factory, true, true);
                return -2;
            }
            try
            {
                int ret = 0;
                // The same update-or-delete rule and return codes apply as in ShopCartUpdate.
                if (quantity > 0)
                {
                    if (!order.UpdateDetailByCondition(new Factory.FieldCollect("Quantity"), new Factory.FieldValueCollect(quantity),
                        "ProductId = " + productID + " and OrderId = " + dtOrder.Rows[0][0] + param, out strError))
                    {
                        FactoryTranscation.CloseConnection(factory, true, true);
                        return -4;
                    }
                }
                else
                {
                    if (!order.DeleteOrderDetailByCondition("ProductId = " + productID + " and OrderId = " + dtOrder.Rows[0][0] + param, out strError))
                    {
                        FactoryTranscation.CloseConnection(factory, true, true);
                        return -5;
                    }
                }
                double couponMoney = 0;
                double exchangeMoney = 0;
                int useIntegral = 0;
                int consumeIntegral = 0;
                string useCoupons = "";
                string useGiftCoupons = "";
                ret = shoppingCart.UpdateOrderInfo(Shove._Convert.StrToLong(dtOrder.Rows[0][0].ToString(), -1), userId, out couponMoney,
                out exchangeMoney, out useCoupons, out useGiftCoupons, out useIntegral, out consumeIntegral, out strError);
                FactoryTranscation.CloseConnection(factory, false, true);
                return ret;
            }
            catch (Exception ex)
            {
                FactoryTranscation.CloseConnection(factory, true, true);
                return -6;
            }
        }

        #endregion

        #region  编辑更新购物车备注
        [AjaxMethod]
        public int UpdateShopCartDetail(long productID, string param, string description, int orderType, int buyType)
        {
            // Null texts become empty and the rest are filtered; non-positive types default to 1.
            param = string.IsNullOrEmpty(param) ? string.Empty : Shove._Web.Utility.FilteSqlInfusion(param);
            description = string.IsNullOrEmpty(description) ? string.Empty : Shove._Web.Utility.FilteSqlInfusion(description);
            orderType = orderType <= 0 ? 1 : orderType;
            buyType = buyType <= 0 ? 1 : buyType;
            // No transaction is begun here. The Order object shares this factory, and
            // CloseConnection gets false as its third argument, unlike the cart methods above.
            Factory factory = new Shove.DatabaseFactory.FactoryManager().factory;
            SiteFrontBaseLogic.User user = new SiteFrontBaseLogic.User();
            SiteFrontBaseLogic.Order order = new SiteFrontBaseLogic.Order(factory, true);
            string strError = string.Empty;
            long userId = user.IsLogined();
            if (userId <= 0)
            {
                return -30;
            }
            string pTypeCond = buyType == 2 ? " and PayType=2" : " and PayType<>2";
            DataTable dtOrder = order.QueryByCondition(new Factory.FieldCollect("Id"), "[Status] = 0 and [UserId] = " + userId + " and OrderType=" + orderType + pTypeCond, out strError);
            if (dtOrder == null || dtOrder.Rows.Count == 0)
            {
                FactoryTranscation.CloseConnection(factory, true, false);
                return -2;
            }
            // Targets the cart row for this product, narrowed to the given Params when param is
            // non-empty.
            string condition = "OrderId=" + dtOrder.Rows[0]["Id"] + " and ProductId=" + productID;
            condition += string.IsNullOrEmpty(param) ? string.Empty : " and Params='" + param + "'";
            if (!order.UpdateDetailByCondition(new Factory.FieldCollect("Description"), new Factory.FieldValueCollect(description), condition, out strError))
            {
                FactoryTranscation.CloseConnection(factory, true, false);
                return -3;
            }
            FactoryTranscation.CloseConnection(factory, false, false);
            // The codes are -30 not logged in, -2 no open cart, -3 update failed and 1 success.
            return 1;
        }

        #endregion

        #region 获取配送费
        [AjaxMethod]
        public string GetFreight(long CarriageCompanyId, int CountryId, int ProvinceId, int CityId, int AreaId, double SumWeight)
        {
            SolteVex.Site.Log.OnlinePayLog log = SolteVex.Site.Log.OnlinePayLog.Create("Ajax.ShopCart");
            SiteFrontBaseLogic.Carriage carriage = new SolteVex.Site.Business.SiteFrontBaseLogic.Carriage();
            string strError = string.Empty;
            // The freight and whether it is shown come back as "amount,flag", for example "12.5,1"
            // when shown and "12.5,0" when not.
            bool IsShowFreight = false;
            //将是否计费的返回值 放置在引用参数中
            return carriage.GetFreight(CarriageCompanyId, CountryId, ProvinceId, CityId, AreaId
                , SumWeight, log, out IsShowFreight, out strError).ToString() + "," + (IsShowFreight ? 1 : 0);
        }
        #endregion

        #region 减免运费 查询是否为减免地区
        [AjaxMethod]
        public double GetFreightInArea(string country, string province)
        {
            double dreZero = 0.0;
            DataTable dtReturn = null;
            Factory factory = new FactoryManager().factory;
            try
            {
                // Reads the first Money in F8_CarriageCost, ordered by CarriageCompanyId, for
                // country id 1 and the province whose Name matches, with quotes doubled.
                dtReturn = factory.Open("F8_CarriageCost",
                    new Factory.FieldCollect("Money"),
                    "CountryId = 1 and ProvinceId = (SELECT Id FROM T_System_Provinces WHERE [Name]='" + (province ?? string.Empty).Replace("'", "''") + "')",
                    "CarriageCompanyId", 0, 1);
                if (dtReturn != null && dtReturn.Rows.Count > 0)
                {
                    dreZero = Shove._Convert.StrToDouble(dtReturn.Rows[0]["Money"].ToString(), 0);
                    factory.Close();
                    return dreZero;
                }
                else
                {
                    // Without a province row, the row with ProvinceId -1 for country 1 is the
                    // fallback.
                    dtReturn = factory.Open("F8_CarriageCost",
                        new Factory.FieldCollect("Money"),
                        "CountryId = 1 and ProvinceId = -1",
                        "CarriageCompanyId", 0, 1);
                    if (dtReturn == null || dtReturn.Rows.Count == 0)
                    {
                        factory.Close();
                        // With neither row, 0 is returned, the same value as after an exception.
                        return dreZero;
                    }
                    else
                    {
                        dreZero = Shove._Convert.StrToDouble(dtReturn.Rows[0]["Money"].ToString(), 0);
                        factory.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                factory.Close();
                SitePublicFunction.RecordError(ex);
                return 0.0;
            }
            return dreZero;

        }
        #endregion

        #region 提交订单
        //提交订单
        [AjaxMethod]
        public string AddOrder(int orderType, int isDivided, long deliveryAddressId,
            //参数针对物流公司作修改
            int carriageWayId, long carriageCompanyId, long departmentId,
            string receiver, string receiverMobile, int payType, int useIntegral, string couponIds, int isInvoice, string invoiceTitle,
            string description, string deliveryTime, string giftCouponIds, string isUseBanlance, string taxinvoiceId)
        {
            // All checks and writes happen in SubmitOrder, and its string result goes to the page
            // unchanged.
            SiteFrontBaseLogic.ShoppingCart sc = new SolteVex.Site.Business.SiteFrontBaseLogic.ShoppingCart();
            return sc.SubmitOrder(orderType, isDivided, deliveryAddressId, carriageWayId, carriageCompanyId, departmentId, receiver, receiverMobile, payType,
                useIntegral, couponIds, isInvoice, invoiceTitle, description, deliveryTime, giftCouponIds, isUseBanlance, taxinvoiceId);
        }
        #endregion

        #region 取消订单
        [AjaxMethod]
        public bool CancelOrder(string orderNo)
        {
            SiteFrontBaseLogic.ShoppingCart sc = new SolteVex.Site.Business.SiteFrontBaseLogic.ShoppingCart();
            string strError = string.Empty;
            // Error text from the logic layer is not passed on; the page sees only the boolean.
            bool ReturnValue = sc.CancelOrder(orderNo, out strError);

            return ReturnValue;
        }
        #endregion

        #region 检查订单产品是否下架
        [AjaxMethod]
        public string CheckOrderGoodsStatus(long orderId)
        {
            SiteFrontBaseLogic.Order order = new SolteVex.Site.Business.SiteFrontBaseLogic.Order();
            string strError = string.Empty;
            // Selects the details of this order whose product is hidden, meaning isShow is null or
            // 0.
            DataTable dt = order.QueryDetailByCondition("OrderId=" + orderId + " and ProductId in (select Id from T_Products where isShow is null or isShow =0)", out strError);
            if (dt == null || dt.Rows.Count == 0)
            {
                // "1" means no hidden products, "-1;error" a failed query, and "1;A,B" lists the
                // hidden product names joined by commas.
                if (string.IsNullOrEmpty(strError))
                {
                    return "1";
                }
                else
                {
                    return "-1;" + strError;
                }
            }
            else
            {
                string productName = string.Empty;
                foreach (DataRow dr in dt.Rows)
                {
                    productName += string.IsNullOrEmpty(productName) ? dr["ProductName"].ToString() : "," + dr["ProductName"].ToString();
                }
                return "1;" + productName;
            }
        }
        #endregion

        #region 积分兑换金额
        [AjaxMethod]
        public string GetIntegralToMoney(int useIntegral)
        {
            SiteFrontBaseLogic.EBOption option = new SolteVex.Site.Business.SiteFrontBaseLogic.EBOption();
            SiteFrontBaseLogic.User user = new SolteVex.Site.Business.SiteFrontBaseLogic.User();
            SiteFrontBaseLogic.Order order = new SolteVex.Site.Business.SiteFrontBaseLogic.Order();
            string strError = string.Empty;
            long userId = user.IsLogined();
            //no为否
            bool isCanUse = Shove._Convert.StrToBool(option.GetEBOptionValueById(11010, out strError), false);
            // Results start with "1," for a value or "2," followed by a message. Option 11010 must
            // read true or points cannot be used, and option 11016, falling back to 0, is the rate
            // used at the end.
            if (!isCanUse)
            {
                return "2," + SolteVex.Site.Business.SitePublicFunction.BuildReturnMsg(20032);
            }
            //金额兑换积分比例
            float userIntegralToMoney = Shove._Convert.StrToFloat(option.GetEBOptionValueById(11016, out strError), 0f);//积分兑换金额
            double minUseIntegral = Shove._Convert.StrToDouble(option.GetEBOptionValueById(11014, out strError), 0) / 100;

            System.Data.DataRow drUser = user.QueryByUserId(userId, out strError);
            if (!string.IsNullOrEmpty(strError))
            {
                return "2," + SitePublicFunction.BuildReturnMsg(20005);
            }
            else if (drUser == null)
            {
                return "2," + SitePublicFunction.BuildReturnMsg(10001);
            }
            else if (useIntegral > 0 && Shove._Convert.StrToInt(drUser["Integral"].ToString(), 0) < useIntegral)
            {
                // A positive request larger than the user's Integral is refused.
                return "2," + SitePublicFunction.BuildReturnMsg(20021);
            }
            // Sums the details across this user's open orders (Status 0); no rows, or a zero
            // total, gives "1,0".
            DataTable dtDetail = order.QueryDetailByCondition("UserId=" + userId + " and [Status]=0", out strError);
            if (!string.IsNullOrEmpty(strError))
            {
                return "2," + SitePublicFunction.BuildReturnMsg(20005);
            }
            else if (dtDetail == null || dtDetail.Rows.Count == 0)
            {
                return "1,0";
            }
            double sumMoney = Shove._Convert.StrToDouble(dtDetail.Compute("sum(ActualPrice)", "").ToString(), 0);//订单金额
            if (sumMoney == 0)
            {
                return "1,0";
            }
            // The money is rate / 100 × points, so a rate of 1 with 500 points gives "1,5".
            double useMoney = userIntegralToMoney / 100 * useIntegral;
            return "1," + useMoney.ToString();
        }
        #endregion

        #region 优惠券金额
        [AjaxMethod]
        public string GetCouponMony(string coupons)
        {
            coupons = Shove._Web.Utility.FilteSqlInfusion(coupons);
            SiteFrontBaseLogic.Coupon coupon = new SolteVex.Site.Business.SiteFrontBaseLogic.Coupon();
            SiteFrontBaseLogic.Order order = new SolteVex.Site.Business.SiteFrontBaseLogic.Order();
            SiteFrontBaseLogic.User user = new SolteVex.Site.Business.SiteFrontBaseLogic.User();
            string strError = string.Empty;
            long userId = user.IsLogined();
            // The user's first open order is the one discounted; if there is none, the result is
            // "2," and message 20002.
            DataTable dtOrder = order.GetOrderyByCondition("UserId=" + userId + " and [Status]=0", 0, 0, out strError);
            if (dtOrder == null || dtOrder.Rows.Count == 0)
            {
                return "2," + SitePublicFunction.BuildReturnMsg(20002);
            }
            // Success gives "1,amount"; otherwise the result is "2,error".
            double money = coupon.GetCouponDiscount(Shove._Convert.StrToLong(dtOrder.Rows[0]["Id"].ToString(), -1), coupons, out strError);
            if (string.IsNullOrEmpty(strError))
            {
                return "1," + money.ToString();
            }
            else
            {
                return "2," + strError;
            }
        }
        #endregion

        #region 检查赠品优惠券

        [AjaxMethod]
        public string CheckGiftCoupon(string giftCoupons)
        {
            giftCoupons = Shove._Web.Utility.FilteSqlInfusion(giftCoupons);
            SiteFrontBaseLogic.Coupon coupon = new SolteVex.Site.Business.SiteFrontBaseLogic.Coupon();
            SiteFrontBaseLogic.Order order = new SolteVex.Site.Business.SiteFrontBaseLogic.Order();
            SiteFrontBaseLogic.User user = new SolteVex.Site.Business.SiteFrontBaseLogic.User();
            string strError = string.Empty;
            long userId = user.IsLogined();
            DataTable dtOrder = order.GetOrderyByCondition("UserId=" + userId + " and [Status]=0", 0, 0, out strError);
            if (dtOrder == null || dtOrder.Rows.Count == 0)
            {
                return "2," + SitePublicFunction.BuildReturnMsg(20002);
            }
            // "1" comes back only when the check passes with no error text; otherwise "2,"
            // followed by the error.
            bool isOpen = coupon.CheckGiftCoupons(Shove._Convert.StrToLong(dtOrder.Rows[0]["Id"].ToString(), -1), giftCoupons, out strError);
            if (isOpen && string.IsNullOrEmpty(strError))
            {
                return "1";
            }
            else
            {
                return "2," + strError;
            }
        }

        #endregion

        #region 清空购物车

        [AjaxMethod]
        public string ClearCart(int orderType, int buyType)
        {
            SiteFrontBaseLogic.ShoppingCart shopping = new SolteVex.Site.Business.SiteFrontBaseLogic.ShoppingCart();
            string strError = string.Empty;
            // The order and buy types go to ClearShopCart as sent, and its bool becomes "true" or
            // "false".
            if (shopping.ClearShopCart(orderType, buyType, out strError))
            {
                return "true";
            }
            else
            {
                return "false";
            }
        }
        #endregion

        #region  生成红包URL地址
        [AjaxMethod]
        //生成URL
        public string CreateRedPacketUrl(float money,string urlPage)
        {
            SiteFrontBaseLogic.CPS cps = new SiteFrontBaseLogic.CPS();
            string strError;
            SiteFrontBaseLogic.User user = new SiteFrontBaseLogic.User();
            long userId = user.IsLogined();

            if (userId < 0)
                return SitePublicFunction.BuildReturnMsg(10011);
            // Returns the url column of the created row when no error text is set; otherwise
            // returns the error text.
            DataRow dr = cps.CreateRedPacketUrl(userId, money,urlPage, out strError);
            if (string.IsNullOrEmpty(strError))
                return dr["url"].ToString();
            return strError;
        }
        #endregion

        #region  红包使用成功后取消URL地址 不再使用
        [AjaxMethod]
        //取消URL
        public string DeleteRedPacket(string url)
        {
            SiteFrontBaseLogic.CPS cps = new SiteFrontBaseLogic.CPS();
            string strError = "";
            int lineId = -1;
            // Finds the link row by exact url, with quotes doubled.
            DataTable dt = cps.GetRedPacketUrlByCondition("url='" + (url ?? string.Empty).Replace("'", "''") + "'",out strError);
            if (dt.Rows.Count > 0)
            {
                lineId = Shove._Convert.StrToInt(dt.Rows[0]["id"].ToString(), -1);
            }
            else {
                // With no row, the lookup error text is returned, and it can be empty.
                return strError;
            }
            bool result = cps.DeleteRedPacketUrlByLineId(lineId,out strError);
            // An empty string means the row was deleted.
            if(result) return "";
            return strError;
        }
        #endregion  



        #endregion

        #region 站内短信

        #region 获取站内短信
        /// <summary>
        /// 获取站内短信
        /// </summary>
        /// <param name="username">当前登陆用户</param>
        /// <param name="isSystem">是否系统发送短信（收件箱）</param>
        /// <param name="beginIndex">起始记录数</param>
        /// <param name="pageSize">每页记录数</param>
        /// <param name="isRead">收件箱阅读状态：-1 全部，0 未阅读，其他 已阅读</param>
        /// <param name="isReplay">发件箱回复状态：-1 全部，0 未回复，其他 已回复</param>
        /// <returns></returns>
        [AjaxMethod]
        public DataTable GetInnerLetter(string username, bool isSystem, int beginIndex, int pageSize, int isRead, int isReplay)
        {
            DataTable dtProduct = null;
            string condition = string.Empty;
            string error = string.Empty;
            // Quotes in the name are doubled before it goes into the LIKE and equality tests; the
            // logic method receives the raw name.
            string safeUserName = (username ?? string.Empty).Replace("'", "''");

            if (isSystem)//收件箱
            {
                condition = "[isSystem]=1";
                // The inbox filter depends on isRead: -1 lists everything except 已回复, 0 only 未阅读,
                // and any other value only 已阅读.
                if (isRead > -1)
                {
                    if (isRead == 0)
                    {
                        condition += " and [StatusName]='未阅读' ";
                    }
                    else
                    {
                        condition += " and [StatusName]='已阅读' ";
                    }
                }
                else
                {
                    condition += " and [StatusName]<>'已回复' ";
                }
                // The inbox includes letters addressed to nobody (null or empty ReceiveUser) and
                // letters whose ReceiveUser contains the name between commas, as in a list stored
                // like ",a,b,". The commas keep "a" from matching "ab".
                condition += " and (ReceiveUser is null or ReceiveUser='' or ReceiveUser like '%," + safeUserName + ",%')";
                SiteFrontBaseLogic.InnerLetter letter = new SolteVex.Site.Business.SiteFrontBaseLogic.InnerLetter();
                dtProduct = letter.GetInnerLetterDetailByCondition(condition, username, beginIndex, pageSize, out error);
            }
            else//发件箱
            {
                condition = "[isSystem]<>1";
                // The outbox filter depends on isReplay: -1 excludes 已阅读, 0 keeps only 未阅读, and
                // any other value keeps only 已回复.
                if (isReplay > -1)
                {
                    if (isReplay == 0)
                    {
                        condition += " and [StatusName]='未阅读'";
                    }
                    else
                    {
                        condition += " and [StatusName]='已回复'";
                    }
                }
                else
                {
                    condition += " and [StatusName]<>'已阅读' ";
                }
                condition += " and Sender = '" + safeUserName + "'";
                SiteFrontBaseLogic.InnerLetter letter = new SolteVex.Site.Business.SiteFrontBaseLogic.InnerLetter();
                dtProduct = letter.GetInnerLetterDetailByCondition(condition, username, beginIndex, pageSize, out error);
                if (dtProduct == null || dtProduct.Rows.Count == 0)
                {
                    // An empty outbox returns null, while an empty inbox returns the table.
                    return null;
                }
                foreach (DataRow dr in dtProduct.Rows)
                {
                    // In the outbox, 未阅读 is shown as 未回复. AcceptChanges keeps this edit from
                    // appearing as a pending change.
                    if (dr["StatusName"].ToString().Trim() == "未阅读")
                    {
                        dr["StatusName"] = "未回复";
                    }
                }
                dtProduct.AcceptChanges();
            }
            return dtProduct;
        }
        #endregion

        #endregion

        #region 浏览过的商品
        /// <summary>
        /// 记录已经浏览过的商品
        /// </summary>
        /// <param name="key"></param>
        /// <param name="goodsId"></param>
        /// <param name="recordCount"></param>
        [AjaxMethod]
        public void RecordBrowsedGoods(string key, string goodsId, int recordCount)
        {
            // Nothing is recorded unless both key and goods id are given.
            if (string.IsNullOrEmpty(goodsId) || string.IsNullOrEmpty(key)) return;
            // Wrapping the list in commas lets the exact id be removed wherever it sits, so "3" is
            // removed from "7,3,9" but "13" is not touched.
            string text = ("," + SitePublicFunction.GetCookieParas(key) + ",").Replace("," + goodsId + ",", ",");
            string[] gids = text.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            text = string.Empty;
            // At most recordCount - 1 older ids are kept, then the new id is put in front.
            // Example: cookie "7,3,9", goods "3" and recordCount 3 give [7,9], both kept, so the
            // result is "3,7,9". A recordCount of 1 or less stores only the new id.
            for (int i = 0; i < gids.Length && i < recordCount - 1; i++)
            {
                if (i == recordCount - 1) break;
                text += string.IsNullOrEmpty(text) ? gids[i] : "," + gids[i];
            }
            text = string.IsNullOrEmpty(text) ? goodsId : goodsId + "," + text;
            SitePublicFunction.SaveCookieParas(key, text);
        }

        #endregion

        #region 专属赠品兑换
        /// <summary>
        /// 专属赠品兑换添加订单
        /// </summary>
        /// <param name="orderId"></param>
        /// <param name="detailId"></param>
        /// <param name="exchangeProducts"></param>
        /// <param name="exchangeReason"></param>
        /// <param name="deliveryAddressId"></param>
        /// <param name="payType"></param>
        /// <returns></returns>
        [AjaxMethod]
        public string AddExChangeOrder(long orderId, long detailId, string exchangeProducts, string exchangeReason, 
            long deliveryAddressId, int payType)
        {
            // Both texts are filtered; exchangeProducts is a comma-separated list of product ids.
            exchangeProducts = Shove._Web.Utility.FilteSqlInfusion(exchangeProducts);
            exchangeReason = Shove._Web.Utility.FilteSqlInfusion(exchangeReason);
            SiteFrontBaseLogic.User user = new SiteFrontBaseLogic.User();
            SiteFrontBaseLogic.Proudct pro = new SiteFrontBaseLogic.Proudct();
            SiteFrontBaseLogic.Order order = new SiteFrontBaseLogic.Order();
            string strError = string.Empty;
            long userId = user.IsLogined();
            // The login check comes first, and the messages come from BuildReturnMsg.
            if (userId <= 0)
            {
                return SitePublicFunction.BuildReturnMsg(10011);
            }
            //检查订单状态
            DataRow drOrder = order.GetOrderByLineId(orderId, out strError);
            if (drOrder == null)
            {
                if (string.IsNullOrEmpty(strError))
                {
                    return SitePublicFunction.BuildReturnMsg(20002);
                }
                else
                {
                    return strError;
                }
            }
            // Only an order with Status 5 can be exchanged; any other status gets message 40001.
            if (Shove._Convert.StrToInt(drOrder["Status"].ToString(), 0) != 5)
            {
                return SitePublicFunction.BuildReturnMsg(40001);
            }
            //检查订单产品状态
            DataTable dtOrderDetail = order.QueryDetailByCondition("OrderId=" + orderId + " and Id=" + detailId, out strError);
            // The detail must belong to this order; a missing detail returns the lookup error
            // text.
            if (dtOrderDetail == null || dtOrderDetail.Rows.Count == 0)
            {
                return strError;
            }
            long productId = Shove._Convert.StrToLong(dtOrderDetail.Rows[0]["ProductId"].ToString(), 0);
            double price = Shove._Convert.StrToDouble(dtOrderDetail.Rows[0]["ActualPrice"].ToString(), 0);
            // The credit for the returned item is its ActualPrice, capped on the next line at the
            // order's ActualTotalMoney.
            double sumMoney = Shove._Convert.StrToDouble(drOrder["ActualTotalMoney"].ToString(), 0);
            //查询换货产品会员价格,返回总价
            price = price > sumMoney ? sumMoney : price;
            double sumPrice = 0;
            foreach (string item in exchangeProducts.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                // Listing the original product drops the credit to 0 and adds nothing to the sum.
                // Every other id adds its MemberPrice, and an unknown id ends the call with the
                // error text.
                if (productId == Shove._Convert.StrToLong(item, 0))
                {
                    price = 0;
                    continue;
                }
                DataRow drPro = pro.GetProductByLineId(Shove._Convert.StrToLong(item, 0), out strError);
                if (drPro == null)
                {
                    return strError;
                }
                else
                {
                    sumPrice += Shove._Convert.StrToDouble(drPro["MemberPrice"].ToString(), 0);
                }
            }
            if (sumPrice > 0)
            {
                // The difference is the new products' sum minus the credit, passed through
                // FixedPoint. A credit of 80 against products at 50 and 60 gives 30; a credit of
                // 80 against one product at 50 gives -30. A sum of 0 leaves the difference at 0.
                sumPrice = Shove._Convert.StrToDouble(SitePublicFunction.FixedPoint(sumPrice - price), 0);
                // Paying from balance (payType 1) requires a Balance at least equal to the
                // difference.
                if (payType == 1)
                {
                    System.Data.DataRow drUser = user.QueryByUserId(userId, out strError);
                    if (drUser == null)
                    {
                        return strError;
                    }
                    else if (sumPrice > Shove._Convert.StrToDouble(drUser["Balance"].ToString(), 0))
                    {
                        return SitePublicFunction.BuildReturnMsg(10009);
                    }
                }
            }
            bool isPay = false;
            // From here every write uses one transactional factory, and a failure in any step
            // closes it with true before returning.
            Factory fac = FactoryTranscation.OpenConnection(null, true);
            SiteFrontBaseLogic.ExchangeOrder exchange = new SiteFrontBaseLogic.ExchangeOrder(fac, true);
            DataTable dtExchange = exchange.GetExchangeOrderByCondition("OrderId=" + orderId + " and OrderDetailId=" + detailId, out strError);
            if (dtExchange != null && dtExchange.Rows.Count > 0)
            {
                // An existing request for this detail in Status 1 is deleted and replaced. Status
                // 7 allows a new request alongside it, and any other status is refused with
                // message 40002.
                if (Shove._Convert.StrToInt(dtExchange.Rows[0]["Status"].ToString(), 0) == 1)//已申请状态
                {
                    if (!exchange.DelExchangeOrder(Shove._Convert.StrToLong(dtExchange.Rows[0]["Id"].ToString(), 0), out strError))
                    {
                        FactoryTranscation.CloseConnection(fac, true, true);
                        return strError;
                    }
                }
                else if (Shove._Convert.StrToInt(dtExchange.Rows[0]["Status"].ToString(), 0) != 7)
                {
                    FactoryTranscation.CloseConnection(fac, true, true);
                    return SitePublicFunction.BuildReturnMsg(40002);
                }
            }
            // The exchange number is 14 digits of the current time followed by a random number
            // from 1000 to 9999.
            string exchangeNo = DateTime.Now.ToString("yyyyMMddHHmmss") + new Random().Next(1000, 9999);
            if (sumPrice > 0 && payType == 1)
            {
                // IsPayMoney1 is true only when balance payment covers a positive difference.
                isPay = true;
            }
            user.GetDeliveryAddress(deliveryAddressId, userId, out strError);
            // The request is stored with Status 1, the filtered reason, the difference as
            // DiffMoney1 and the delivery address id.
            long exchangeId = exchange.AddExchangeOrder(new Factory.FieldCollect("OrderId", "ExchangeNo", "DateTime", "UserId", "Status", "Reason",
                "OrderDetailId", "DiffMoney1", "PayType1", "IsPayMoney1", "ExReceiveAddressId"),
                new Factory.FieldValueCollect(orderId, exchangeNo, SitePublicFunction.FormatDateTimeToString(DateTime.Now), userId, 1, exchangeReason,
                    detailId, sumPrice, payType, isPay, deliveryAddressId), out strError);
            if (exchangeId <= 0)
            {
                FactoryTranscation.CloseConnection(fac, true, true);
                return strError;
            }
            // One detail row is added per listed id. The original product keeps its ActualPrice,
            // Quantity and ProductName; the others use quantity 1, MemberPrice and AliaName.
            foreach (string item in exchangeProducts.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                double money = 0;
                int quantity = 1;
                string proName = string.Empty;
                if (productId == Shove._Convert.StrToLong(item, 0))
                {
                    money = Shove._Convert.StrToDouble(dtOrderDetail.Rows[0]["ActualPrice"].ToString(), 0);
                    quantity = Shove._Convert.StrToInt(dtOrderDetail.Rows[0]["Quantity"].ToString(), 0);
                    proName = dtOrderDetail.Rows[0]["ProductName"].ToString();
                }
                else
                {
                    DataRow drPro = pro.GetProductByLineId(Shove._Convert.StrToLong(item, 0), out strError);
                    if (drPro == null)
                    {
                        FactoryTranscation.CloseConnection(fac, true, true);
                        return strError;
                    }
                    money = Shove._Convert.StrToDouble(drPro["MemberPrice"].ToString(), 0);
                    proName = drPro["AliaName"].ToString();
                }
                if (!exchange.AddExchangeDetail(new Factory.FieldCollect("ExchangeId", "ProductId", "ProductName", "Quantity", "PriceVip"),
                    new Factory.FieldValueCollect(exchangeId, Shove._Convert.StrToLong(item, 0), proName, quantity, money), out strError))
                {
                    FactoryTranscation.CloseConnection(fac, true, true);
                    return strError;
                }
            }
            if (sumPrice > 0 && payType == 1)
            {
                // A User bound to the same factory deducts the balance inside the same
                // transaction, using the expression "Balance-" plus the difference, such as
                // "Balance-30".
                user = new SiteFrontBaseLogic.User(fac, true);
                if (!user.UpdateByUserId(new Factory.FieldCollect("Balance"),
                    new Factory.FieldValueCollect(new Factory.FieldValueCalculate("Balance", "Balance-" + sumPrice)), userId, out strError))
                {
                    FactoryTranscation.CloseConnection(fac, true, true);
                    return strError;
                }
            }
            FactoryTranscation.CloseConnection(fac, false, true);
            // Pay types 1 and 4 also get the amount, as "true,id,payType,diff"; other types get
            // "true,id,payType".
            if (payType == 1 || payType == 4)
            {
                return "true," + exchangeId + "," + payType + "," + sumPrice;
            }
            else
            {
                return "true," + exchangeId + "," + payType;
            }
        }

        /// <summary>
        /// 专属赠品兑换支付差价
        /// </summary>
        /// <param name="exchangeId"></param>
        /// <param name="payType"></param>
        /// <returns></returns>
        [AjaxMethod]
        public string PayExchangeMoney(long exchangeId, int payType)
        {
            SiteFrontBaseLogic.ExchangeOrder exchange = new SiteFrontBaseLogic.ExchangeOrder();
            string strError = string.Empty;
            double sumMoney = 0;
            // PayMoney runs first. Pay types 1 and 4 then get "true,id,type,amount" and type 3
            // gets "true,id,type". Any other type gets message 40003 after PayMoney has already
            // returned true.
            if (!exchange.PayMoney(exchangeId, payType, out sumMoney, out strError))
            {
                return strError;
            }
            if (payType == 1 || payType == 4)
            {
                return "true," + exchangeId + "," + payType + "," + sumMoney;
            }
            else if (payType == 3)
            {
                return "true," + exchangeId + "," + payType;
            }
            else
            {
                return SitePublicFunction.BuildReturnMsg(40003);
            }
        } 
        #endregion

        #region 发票操作

        /// <summary>
        /// 新增或更新发票信息
        /// </summary>
        /// <param name="id"></param>
        /// <param name="fields"></param>
        /// <param name="values"></param>
        /// <returns></returns>
        [AjaxMethod]
        public int InsertOrUploadTaxInvoice(int id, string fields, string values)
        {
            int result = -1;
            SiteFrontBaseLogic.TaxInvoice taxInvoice = new SiteFrontBaseLogic.TaxInvoice();
            string strError = string.Empty;
            fields = Shove._Web.Utility.FilteSqlInfusion(fields);
            values = Shove._Web.Utility.FilteSqlInfusion(values);
            //修改valuse中的true和false为bool
            Factory.FieldValueCollect dic = new Factory.FieldValueCollect();
            // Values are split keeping empty entries while fields drop them. Each "true" or
            // "false" becomes a bool, so the database gets a typed value.
            foreach (String s in values.Split(new char[] { ',' }))
            {
                if (s == "true" || s == "false")
                    dic.Add(Shove._Convert.StrToBool(s, false));
                else
                    dic.Add(s);
            }

            // An id below 1 inserts; otherwise the row with that id is updated. The logic result
            // is cast to int.
            if (id < 1)
            {
                result = (int)taxInvoice.InsertTaxInvoice(new Factory.FieldCollect(fields.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries)), dic, out strError);
            }
            else
            {
                result = (int)taxInvoice.UpdateTaxInvoiceById(id, new Factory.FieldCollect(fields.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries)), dic, out strError);
            }
            return result;
        }

        /// <summary>
        /// 根据发票编号获取发票信息
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        [AjaxMethod]
        public DataTable GetTaxInvoiceDataById(int id)
        {
            DataTable resultTable = null;

            SiteFrontBaseLogic.TaxInvoice taxInvoice = new SiteFrontBaseLogic.TaxInvoice();
            string strError = string.Empty;
            resultTable = taxInvoice.GetTaxInvoiceById(id,out strError);
            // Any error text returns null, even if a table came back.
            if (!string.IsNullOrEmpty(strError)) 
                return null;
            return resultTable;
        }

        #endregion

        #region 建时报工
        [AjaxMethod]
        public string ServerTime()
        {
            // Returns the server's local time as yyyy/MM/dd HH:mm:ss.
            return System.DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss");
        }
        #endregion

        #region 给创业板页面公用的Ajax方法
        #region 保存、获取、删除Cookice
        /// <summary>
        /// 保存Cookice
        /// </summary>
        /// <param name="name">name</param>
        /// <param name="value">value</param>
        [AjaxMethod]
        public void SaveCookice(string name, string value)
        {
            //Ajax攻击防御 因SaveCookice为客户端Cookice存储方式 故此处作过滤处理
            if (",checkedid,expiresminutes,repeatlogin,loginid,ownerinfo,".Contains("," + name.ToLower() + ","))
            {
                // The name is lower-cased and wrapped in commas before the search, so "LoginId" is
                // refused while "login" does not match "loginid".
                return;
            }
            // Any name starting with "shopcart", such as the cart cookies read by GetShopCartInfo,
            // is also refused.
            if (name.ToLower().StartsWith("shopcart"))
            {
                return;
            }
            SolteVex.Site.Business.SitePublicFunction.SaveCookieParas(name, value);
        }
        [AjaxMethod]
        public void DelCookie(string name)
        {
            //Ajax攻击防御 因SaveCookice为客户端Cookice存储方式 故此处作过滤处理
            if (",checkedid,expiresminutes,repeatlogin,loginid,ownerinfo,".Contains("," + name.ToLower() + ","))
            {
                // The same name rules apply as in SaveCookice.
                return;
            }
            if (name.ToLower().StartsWith("shopcart"))
            {
                return;
            }
            SolteVex.Site.Business.SitePublicFunction.DelCookie(name);
        }
        [AjaxMethod]
        public string GetCookice(string name)
        {
            //Ajax攻击防御 因SaveCookice为客户端Cookice存储方式 故此处作过滤处理
            if (",checkedid,expiresminutes,repeatlogin,loginid,ownerinfo,".Contains("," + name.ToLower() + ","))
            {
                // The same rules apply; refused names read as empty.
                return string.Empty;
            }
            if (name.ToLower().StartsWith("shopcart"))
            {
                return string.Empty;
            }
            return SolteVex.Site.Business.SitePublicFunction.GetCookieParas(name);
        }
        #endregion

        /// <summary>
        /// 获取站点Id
        /// </summary>
        /// <returns></returns>
        [AjaxMethod]
        public long GetSiteId()
        {
            return SolteVex.Site.Business.SitePublicFunction.GetSiteId();
        }

        #region 获取数据库结果
        [AjaxMethod]
        public string GetOptionConfig(string configId)
        {
            configId = Shove._Web.Utility.FilteSqlInfusion(configId);
            SiteFrontBaseLogic.EBOption option = new SolteVex.Site.Business.SiteFrontBaseLogic.EBOption();
            string strError = string.Empty;
            // Non-numeric ids become -1 before the option lookup.
            return option.GetEBOptionValueById(Shove._Convert.StrToLong(configId, -1), out strError);
        }
        #endregion

        #region 流量统计
        /// <summary>
        /// 流量统计
        /// </summary>
        /// <param name="nId"></param>
        /// <param name="dataId"></param>
        /// <param name="openPageTime"></param>
        /// <param name="country"></param>
        /// <param name="province"></param>
        /// <param name="city"></param>
        /// <param name="area"></param>
        [AjaxMethod]
        public void VisitStatis(int nId, int dataId, string openPageTime, string country, string province, string city, string area)
        {
            SiteFrontBaseLogic.User user = new SiteFrontBaseLogic.User();
            long userId = user.IsLogined();
            string userName = string.Empty;
            // An unparsable open time falls back to now.
            DateTime clickDate = Shove._Convert.StrToDateTime(openPageTime, DateTime.Now.ToString());
            // Only the minutes component of the elapsed time is used, so 1 hour 5 minutes records
            // 5 and 30 seconds records 0.
            int residenceTime = (DateTime.Now - clickDate).Minutes;
            string ip = SolteVex.Web.UI.WebControls.PublicFunction.GetRealIP();

            Factory fac = new Shove.DatabaseFactory.FactoryManager().factory;
            DataTable dt = null;
            //登录会员
            if (userId > 0)
            {
                try
                {
                    dt = fac.Open("T_Users", new Factory.FieldCollect("Name"), "Id=" + userId.ToString(), "", 0, 0);
                }
                catch (Exception ex)
                {
                    fac.Close();
                    SitePublicFunction.RecordError(ex);
                    return;
                }
            }

            try
            {
                //获取IP信息
                dt = fac.Open("T_TempIPs", new Factory.FieldCollect("Province", "Area", "City"), "Ip='" + (ip ?? string.Empty).Replace("'", "''") + "'", "", 0, 0);
                // When the visitor's IP is found in T_TempIPs, its province, area and city replace
                // the values sent by the page.
                if (dt != null && dt.Rows.Count > 0)
                {
                    province = dt.Rows[0]["Province"].ToString();
                    area = dt.Rows[0]["Area"].ToString();
                    city = dt.Rows[0]["City"].ToString();
                }
                // Each call inserts one visit row with the click time from the page; errors are
                // logged and the visit is dropped.
                fac.Insert("T_VisitStatistics", new Factory.FieldCollect("UserId", "UserName", "DateTime", "IP", "Provinces",
                    "Areas", "City", "ResidenceTime", "NavigateId", "DataId"), new Factory.FieldValueCollect(userId, userName,
                     SitePublicFunction.FormatDateTimeToString(clickDate), ip, province, area, city, residenceTime, nId, dataId));
            }
            catch (Exception ex)
            {
                SitePublicFunction.RecordError(ex);
            }
            finally
            {
                // The factory is closed on every exit after the user lookup.
                fac.Close();
            }
        }
        #endregion

        #region 获取客户资料库
        /// <summary>
        /// 获取客户资料库
        /// </summary>
        /// <param name="tableId">客户资料库类型</param>
        /// <param name="returnFields">返回字段列表组</param>
        /// <param name="condition">查询条件</param>
        /// <param name="order">排序</param>
        /// <param name="beginIndex">开始行数</param>
        /// <param name="pageSize">结束行数</param>
        /// <returns>客户资料库数据集</returns>
        [AjaxMethod]
        public DataTable GetCustomerData(int tableId, string returnFields, string condition, string order, string beginIndex, string pageSize)
        {
            // Page-side ids are offset by 10000, so 10017 means table 17.
            tableId -= 10000;//客户资料库表ID
            //返回字段列表为*时退出（防止固定数据资料库全部字段暴露）
            if (tableId <= 0 || returnFields.Trim() == "*") return null;
            // Only ids in this list are readable.
            if (!(",10,17,2,5,7,25,26,12,18,3,6,27,28,29,30,11,16,67,".Contains("," + tableId + ",")))
            {
                return null;
            }
            returnFields = Shove._Web.Utility.FilteSqlInfusion(returnFields);
            string[] fieldsList = returnFields.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            // One to four columns may be requested; "*" was refused above.
            if (fieldsList.Length == 0 || fieldsList.Length > 4) return null;
            // The condition passes through GetUrlConditonPara, and an empty result refuses the
            // read.
            condition = SitePublicFunction.GetUrlConditonPara(condition);
            if (String.IsNullOrEmpty(condition)) return null;
            Factory fac = new Shove.DatabaseFactory.FactoryManager().factory;
            DataTable dt = null;
            try
            {
                // T_Tables maps the numeric id to the real table name used in the second Open. The
                // start and page size come from StrToInt with default 0.
                dt = fac.Open("T_Tables", new Factory.FieldCollect("Name"), "Id=" + tableId.ToString(), "", 0, 0);
                if (dt == null || dt.Rows.Count == 0)
                {
                    fac.Close();
                    return null;
                }
                dt = fac.Open(dt.Rows[0]["Name"].ToString(), new Factory.FieldCollect(fieldsList), condition, order, Shove._Convert.StrToInt(beginIndex, 0), Shove._Convert.StrToInt(pageSize, 0));
            }
            catch (Exception ex)
            {
                fac.Close();
                SitePublicFunction.RecordError(ex);
                return null;
            }
            fac.Close();
            return dt;
        }

        #region 判断是否存在客户资料
        /// <summary>
        /// 判断是否存在客户资料
        /// </summary>
        /// <param name="tableId">客户资料库类型</param>
        /// <param name="condition">查询条件</param>
        /// <returns>客户资料库数据集</returns>
        [AjaxMethod]
        public bool IsCustomerData(int tableId, string condition)
        {
            tableId -= 10000;//客户资料库表ID
            if (tableId <= 0) return false;
            // This list differs from the one in GetCustomerData: it allows 20 and not 67.
            if (!(",10,17,2,5,7,25,26,12,18,3,6,27,28,29,30,11,16,20,".Contains("," + tableId + ",")))
            {
                return false;
            }
            condition = SitePublicFunction.GetUrlConditonPara(condition);
            if (String.IsNullOrEmpty(condition)) return false;
            Factory fac = new Shove.DatabaseFactory.FactoryManager().factory;
            DataTable dt = null;
            try
            {
                dt = fac.Open("T_Tables", new Factory.FieldCollect("Name"), "Id=" + tableId.ToString(), "", 0, 0);
                if (dt == null || dt.Rows.Count == 0)
                {
                    fac.Close();
                    return false;
                }
                // Counts the matching rows as RowCount; the result is true only for a count above
                // 0 and false on any failure.
                dt = fac.Open(dt.Rows[0]["Name"].ToString(), new Factory.FieldCollect("count(*) as RowCount"), condition, "", 0, 0);
            }
            catch (Exception ex)
            {
                fac.Close();
                SitePublicFunction.RecordError(ex);
                return false;
            }
            fac.Close();
            if (dt == null || dt.Rows.Count == 0) return false;
            return Shove._Convert.StrToInt(dt.Rows[0]["RowCount"].ToString(), 0) > 0;
        }
        #endregion
        #endregion

        #region 更新/新增/删除客户资料

        #region 更新客户资料
        /// <summary>
        /// 更新客户资料
        /// </summary>
        /// <param name="tableId">客户资料库类型</param>
        /// <param name="fields">更新字段列表组</param>
        /// <param name="values">更新的具体值</param>
        /// <param name="condition">查询条件</param>
        /// <returns>受影响的行数</returns>
        [AjaxMethod]
        public bool UpdateCustomerData(int tableId, string fields, string values, string condition)
        {
            tableId -= 10000;//客户资料库表ID
            //后台用户未登录时退出
            if (Shove._Convert.StrToLong(SitePublicFunction.GetCookieParas("loginid"), -1) == -1 || tableId <= 0 || string.IsNullOrEmpty(fields) || string.IsNullOrEmpty(values)) return false;
            // A numeric loginid cookie and non-empty fields and values are required, and this
            // allowed list also includes 84.
            if (!(",10,17,2,5,7,25,26,12,18,3,6,27,28,29,30,11,16,84,".Contains("," + tableId + ",")))
            {
                return false;
            }
            fields = Shove._Web.Utility.FilteSqlInfusion(fields);
            values = Shove._Web.Utility.FilteSqlInfusion(values);
            condition = SitePublicFunction.GetUrlConditonPara(condition);
            if (String.IsNullOrEmpty(condition)) return false;
            string[] fieldsList = fields.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            string[] valuesList = values.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            // Fields and values must pair one to one, with at most three pairs.
            if (fieldsList.Length != valuesList.Length) return false;
            if (fieldsList.Length > 3) return false;
            Factory fac = new Shove.DatabaseFactory.FactoryManager().factory;
            try
            {
                string sql = string.Empty;
                // Each field must be a single word. Each value must be true/false, a number, or
                // the same field combined with a number by one operator, such as "Hits+1".
                for (int i = 0; i < fieldsList.Length; i++)
                {
                    //字段须为列名，值须为数字、true/false或该字段加减乘除一个数字
                    if (!System.Text.RegularExpressions.Regex.IsMatch(fieldsList[i], "^\\w+$") || !System.Text.RegularExpressions.Regex.IsMatch(valuesList[i],
                        "^(true|false|-?\\d+(\\.\\d+)?|" + fieldsList[i] + "\\s*[-+*/]\\s*\\d+(\\.\\d+)?)$", System.Text.RegularExpressions.RegexOptions.IgnoreCase))
                    {
                        fac.Close();
                        return false;
                    }
                    if (System.Text.RegularExpressions.Regex.IsMatch(valuesList[i], "[+-\\\\*/]"))
                    {
                        // For a value such as "Hits+1" the text becomes "[Hits]= case when Hits is
                        // null then 0+1 else Hits+1 end". The field name is replaced with 0 so
                        // that a null column starts from 0.
                        sql += ",[" + fieldsList[i] + "]= case when " + fieldsList[i] + " is null then " + valuesList[i].ToLower().Replace(fieldsList[i].ToLower(), "0") + " else " + valuesList[i] + " end";
                    }
                    else
                    {
                        // Plain values are assigned as they are, for example "[IsShow]=true".
                        sql += ",[" + fieldsList[i] + "]=" + valuesList[i];
                    }
                }
                // The real table name is resolved only after all pairs pass.
                DataTable dt = fac.Open("T_Tables", new Factory.FieldCollect("Name"), "Id=" + tableId.ToString(), "", 0, 0);
                if (dt == null || dt.Rows.Count == 0)
                {
                    fac.Close();
                    return false;
                }
                sql = sql.Trim(new char[] { ',' });
                if (String.IsNullOrEmpty(sql))
                {
                    fac.Close();
                    return false;
                }
                // The UPDATE goes through ConvertSqlForDbs with the checked SET list and the
                // processed condition; the affected-row count is not checked.
                fac.ExecuteNonQuery(Site.Business.SitePublicFunction.ConvertSqlForDbs("update " + dt.Rows[0]["Name"].ToString() + " set " + sql + " where " + condition));
            }
            catch (Exception ex)
            {
                fac.Close();
                SitePublicFunction.RecordError(ex);
                return false;
            }
            // After a successful update, table 17 refreshes only the Web cache, while table 12
            // refreshes File and then Web.
            fac.Close();
            //刷新栏目页
            if (",2,5,7,10,17,25,26,".Contains("," + tableId + ",")) //如果是动态资料 则只刷新动态页
            {
                SolteVex.Site.Cache.CachePage.Refresh(SolteVex.Site.Business.SitePublicEnum.TableType.Web);
            }
            else //如果是静态资料 则同时刷新动态与静态页
            {
                SolteVex.Site.Cache.CachePage.Refresh(SolteVex.Site.Business.SitePublicEnum.TableType.File);
                SolteVex.Site.Cache.CachePage.Refresh(SolteVex.Site.Business.SitePublicEnum.TableType.Web);
            }
            return true;
        }
        #endregion

        #region 新增客户资料
        /// <summary>
        /// 新增客户资料
        /// </summary>
        /// <param name="tableId">客户资料库类型</param>
        /// <param name="fields">字段列表组</param>
        /// <param name="values">具体值</param>
        /// <returns>行标识ID</returns>
        [AjaxMethod]
        public long InsertCustomerData(int tableId, string fields, string values)
        {
            tableId -= 10000;//客户资料库表ID
            // Empty fields or values, or an id outside this shorter list, return 0.
            if (tableId <= 0 || string.IsNullOrEmpty(fields) || string.IsNullOrEmpty(values)) return 0;
            if (!(",10,17,2,5,7,25,26,12,18,3,6,27,28,29,30,".Contains("," + tableId + ",")))
            {
                return 0;
            }
            fields = Shove._Web.Utility.FilteSqlInfusion(fields);
            values = Shove._Web.Utility.FilteSqlInfusion(values);
            Factory.FieldValueCollect aValues = new Factory.FieldValueCollect();
            // Values are split keeping empty entries, and "true"/"false" become bools. They are
            // then paired by position with the fields split on commas.
            foreach (String s in values.Split(new char[] { ',' }))
            {
                if (s == "true" || s == "false")
                    aValues.Add(Shove._Convert.StrToBool(s, false));
                else
                    aValues.Add(s);
            }
            Factory fac = new Shove.DatabaseFactory.FactoryManager().factory;
            long result = -1;
            try
            {
                DataTable dt = fac.Open("T_Tables", new Factory.FieldCollect("Name"), "Id=" + tableId.ToString(), "", 0, 0);
                if (dt == null || dt.Rows.Count == 0)
                {
                    fac.Close();
                    return 0;
                }
                // Returns Insert's result; 0 means refused or no table, and -1 means an exception.
                result = fac.Insert(dt.Rows[0]["Name"].ToString(), new Factory.FieldCollect(fields.Split(new char[] { ',' })), aValues);
            }
            catch (Exception ex)
            {
                fac.Close();
                SitePublicFunction.RecordError(ex);
                return -1;
            }
            fac.Close();
            //刷新栏目页
            if (",2,5,7,10,17,25,26,".Contains("," + tableId + ",")) //如果是动态资料 则只刷新动态页
            {
                SolteVex.Site.Cache.CachePage.Refresh(SolteVex.Site.Business.SitePublicEnum.TableType.Web);
            }
            else //如果是静态资料 则同时刷新动态与静态页
            {
                SolteVex.Site.Cache.CachePage.Refresh(SolteVex.Site.Business.SitePublicEnum.TableType.File);
                SolteVex.Site.Cache.CachePage.Refresh(SolteVex.Site.Business.SitePublicEnum.TableType.Web);
            }
            return result;
        }
        #endregion

        #region 删除客户资料
        /// <summary>
        /// 删除客户资料
        /// </summary>
        /// <param name="tableId">客户资料库类型</param>
        /// <param name="condition">查询条件</param>
        /// <returns>所影响的行数</returns>
        [AjaxMethod]
        public bool DeleteCustomerData(int tableId, string condition)
        {
            tableId -= 10000;//客户资料库表ID
            //后台用户未登录时退出
            if (Shove._Convert.StrToLong(SitePublicFunction.GetCookieParas("loginid"), -1) == -1 || tableId <= 0) return false;
            // A numeric loginid cookie and a non-empty processed condition are required.
            condition = SitePublicFunction.GetUrlConditonPara(condition);
            if (String.IsNullOrEmpty(condition)) return false;
            if (!(",10,17,2,5,7,25,26,12,18,3,6,27,28,29,30,".Contains("," + tableId + ",")))
            {
                return false;
            }
            Factory fac = new Shove.DatabaseFactory.FactoryManager().factory;
            long result = -1;
            try
            {
                DataTable dt = fac.Open("T_Tables", new Factory.FieldCollect("Name"), "Id=" + tableId.ToString(), "", 0, 0);
                if (dt == null || dt.Rows.Count == 0)
                {
                    fac.Close();
                    return false;
                }
                // Deletes every row matching the processed condition in the resolved table. A
                // negative result gives false; otherwise the caches refresh as in
                // UpdateCustomerData.
                result = fac.Delete(dt.Rows[0]["Name"].ToString(), condition);
            }
            catch (Exception ex)
            {
                fac.Close();
                SitePublicFunction.RecordError(ex);
                return false;
            }
            fac.Close();
            if (result < 0) return false;
            //刷新栏目页
            if (",2,5,7,10,17,25,26,".Contains("," + tableId + ",")) //如果是动态资料 则只刷新动态页
            {
                SolteVex.Site.Cache.CachePage.Refresh(SolteVex.Site.Business.SitePublicEnum.TableType.Web);
            }
            else //如果是静态资料 则同时刷新动态与静态页
            {
                SolteVex.Site.Cache.CachePage.Refresh(SolteVex.Site.Business.SitePublicEnum.TableType.File);
                SolteVex.Site.Cache.CachePage.Refresh(SolteVex.Site.Business.SitePublicEnum.TableType.Web);
            }
            return true;
        }
        #endregion
        #endregion
        #endregion

        #region 移动端用到的方法

        /// <summary>
        /// 文字转图片
        /// </summary>
        /// <param name="str">要转换的字</param>
        /// <param name="fontName">字体名</param>
        /// <param name="fontSize">字体大小</param>
        /// <param name="fontStyle">字体样式</param>
        /// <param name="color">字体颜色</param>
        /// <param name="savePath">保存路径</param>
        /// <returns></returns>
        [AjaxMethod]
        public string ConvertWordToImage(int returnType,string str,string fontName, float fontSize, int fontStyle,
            string color, string savePath,bool returnSize,bool isDele)
        {
            // Empty text returns an empty string.
            if (string.IsNullOrEmpty(str)) return string.Empty;
            // returnType 1 returns the file path, so in that mode the file is never deleted.
            isDele = returnType == 1 ? false : isDele;
            System.Drawing.FontStyle fs = System.Drawing.FontStyle.Bold;
            System.Drawing.Font font;
            // fontStyle 0 uses the font's default style, and 1 to 5 map to Bold, Italic, Regular,
            // Strikeout and Underline; any other value keeps Bold.
            if (fontStyle == 0)
            {
                font = new System.Drawing.Font(new System.Drawing.FontFamily(fontName), fontSize);
            }
            else
            {
                if (fontStyle == 1) fs = System.Drawing.FontStyle.Bold;
                else if (fontStyle == 2) fs = System.Drawing.FontStyle.Italic;
                else if (fontStyle == 3) fs = System.Drawing.FontStyle.Regular;
                else if (fontStyle == 4) fs = System.Drawing.FontStyle.Strikeout;
                else if (fontStyle == 5) fs = System.Drawing.FontStyle.Underline;
                font = new System.Drawing.Font(new System.Drawing.FontFamily(fontName), fontSize, fs);
            }
            // Without a savePath, the image goes to a dated folder under /Images/Upload/Temp with
            // a timestamp name ending ".jpg"; folder creation errors are ignored.
            if (string.IsNullOrEmpty(savePath))
            {
                string tempPath = "/Images/Upload/Temp/" + System.DateTime.Now.ToString("yyyyMMdd");
                if (!System.IO.Directory.Exists(System.Web.HttpContext.Current.Server.MapPath(tempPath)))
                {
                    try
                    {
                        System.IO.Directory.CreateDirectory(System.Web.HttpContext.Current.Server.MapPath(tempPath));
                    }
                    catch { }
                }
                savePath = System.IO.Path.Combine(tempPath
                    , System.DateTime.Now.ToString("yyyyMMddHHmmss_ffff", System.Globalization.DateTimeFormatInfo.InvariantInfo) + ".jpg");
            }
            //保存路径须在上传目录内
            string uploadPath = System.IO.Path.GetFullPath(System.Web.HttpContext.Current.Server.MapPath("/Images/Upload")).TrimEnd(System.IO.Path.DirectorySeparatorChar) + System.IO.Path.DirectorySeparatorChar;
            // The upload root is made absolute and ends with one separator, so a sibling folder
            // such as "/Images/UploadX" fails the prefix test. Any savePath that resolves outside
            // the root returns empty.
            if (!System.IO.Path.GetFullPath(System.Web.HttpContext.Current.Server.MapPath(savePath)).StartsWith(uploadPath, StringComparison.OrdinalIgnoreCase)) return string.Empty;
            int width = 0;
            int height = 0;
            // WordToImage renders the text in the given colour and reports the image size.
            if (SolteVex.Site.Business.SitePublicFunction.WordToImage(str, font, color, savePath, out width, out height))
            {
                System.IO.FileInfo fileInfo = new System.IO.FileInfo(System.Web.HttpContext.Current.Server.MapPath(savePath));
                string returnPath = string.Empty;
                // returnType 1 returns the site path, and 2 returns a data URI such as
                // "data:image/jpg;base64,..." built from the file extension. Any other type
                // returns an empty path, still with the size if requested.
                if (returnType == 1)
                {
                    returnPath = savePath;
                }
                else if (returnType == 2)
                {
                    returnPath = "data:image/" + fileInfo.Extension.Replace(".", "") + ";base64," + SolteVex.Site.Business.SitePublicFunction.FileToBase64(savePath);
                }
                if (returnSize)
                {
                    // The size is appended as "###width,height", for example "###120,32".
                    returnPath += "###" + width + "," + height;
                }
                if (isDele)
                {
                    try
                    {
                        // Delete failures are ignored; by this point the data URI has already been
                        // built.
                        fileInfo.Delete();
                    }
                    catch
                    {
                    }
                }
                return returnPath;
            }
            return string.Empty;
        }
        #endregion

    }
}
