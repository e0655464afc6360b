/*
 * Exposes SOAP web methods for member registration, login and logout, and for signed reads of
 * members and member groups. The three member methods first require APIUserEnabled in
 * SitePublicValue.ApiConfig, then verify a signature over their arguments with APIUserPubKey. They
 * answer with a DataSet from APIMethod.dsReturn that pairs a "Result" table (status code and
 * message) with a "Cookie" table. Registration runs inside a transaction opened by
 * FactoryTranscation, and every exit path closes it; login and logout use no transaction. Users
 * and UserGroups instead require a timestamp no older than 15 minutes, a signature keyed with
 * SitePublicFunction.PublicKey and APIMethod.NormallCheck, and they return a single DataTable.
 */
using System;
using System.Web;
using System.Web.Services;
using System.Xml.Serialization;
using System.Data;

namespace SolteVex.Site.Business.API
{
    /// <summary>
    /// Failures are not raised as SOAP faults; they come back as negative string codes in the
    /// Result table, and "1" marks success in every method that reports one.
    /// </summary>
    [WebService(Namespace = "http://webservice.example/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    public class User : System.Web.Services.WebService
    {
        /// <summary>
        /// 会员注册
        /// </summary>
        /// <param name="userName">会员名</param>
        /// <param name="password">密码</param>
        /// <param name="email">邮箱</param>
        /// <param name="fromIp">提交注册时的IP地址</param>
        /// <param name="sign">签名</param>
        /// <returns></returns>
        [WebMethod]
        public DataSet UserRegister(string userName, string password, string email, string fromIp, string sign)
        {
            // When the flag is off nothing else is checked, and the else branch returns code
            // -1000.
            if (SitePublicValue.ApiConfig.APIUserEnabled)
            {
                // Both tables are created before any check so that every early return hands back
                // the same pair; on failure the Cookie table stays empty.
                DataTable dtUrl = new DataTable("Result");
                DataTable dtCookie = new DataTable("Cookie");

                // The signature is checked against userName, password, email and fromIp exactly as
                // received, before userName is filtered, so the caller signs the raw values.
                if (!SitePublicFunction.CheckSign(sign, SitePublicValue.ApiConfig.APIUserPubKey, userName, password, email, fromIp))
                {
                    APIMethod.dtResult(ref dtUrl, "-1", "签名错误");
                    return APIMethod.dsReturn(dtUrl, dtCookie);
                }

                //对参数过滤
                userName = Shove._Web.Utility.FilteSqlInfusion(userName);

                //打开事务
                Shove.DatabaseFactory.Factory transcanton = FactoryTranscation.OpenConnection(null, true);

                // The logic object is built on the transaction factory opened just above, so each
                // exit from here on must close that factory through
                // FactoryTranscation.CloseConnection.
                SiteFrontBaseLogic.User siteFrontUser = new SiteFrontBaseLogic.User(transcanton, true);

                //注册的流程.检查会员是否存在
                string erMsg = string.Empty;
                // A non-null row means the name is already taken, which gives code -2.
                if (siteFrontUser.QueryByName(userName, out erMsg) != null)
                {
                    FactoryTranscation.CloseConnection(transcanton, true, true);
                    // The message depends on erMsg: when QueryByName left it empty the text is the
                    // generic failure, otherwise it is "member exists".
                    APIMethod.dtResult(ref dtUrl, "-2", string.IsNullOrEmpty(erMsg) ? "注册失败" : "会员已存在");
                    return APIMethod.dsReturn(dtUrl, dtCookie);
                }

                //创建会员信息
                Shove.DatabaseFactory.Factory.FieldCollect fieldName = new Shove.DatabaseFactory.Factory.FieldCollect("DateTime", "Name", "Password", "Email", "Balance", "Integral");

                // Values line up by position with the field names above. The password is stored as
                // the lowercase MD5 of password + SitePublicFunction.PublicKey, Balance and
                // Integral start at 0, and DateTime is the current server time formatted by
                // FormatDateTimeToString.
                Shove.DatabaseFactory.Factory.FieldValueCollect fieldValue = new Shove.DatabaseFactory.Factory.FieldValueCollect(
                SitePublicFunction.FormatDateTimeToString(DateTime.Now), userName, Shove._Security.Encrypt.MD5(password + SitePublicFunction.PublicKey).ToLower(), email, 0, 0);

                // The value stays -1 only if the insert throws; any result ≤ 0 after the insert is
                // rejected with code -5.
                long resultID = -1;

                //添加会员信息

                if (!string.IsNullOrEmpty(email))
                {
                    // The e-mail check runs only when an e-mail is supplied. Single quotes are
                    // doubled because the value sits inside a quoted SQL literal, for example
                    // O'Neil becomes O''Neil.
                    DataTable dc1 = siteFrontUser.QueryByCondition("Email='" + email.Replace("'", "''") + "'", out erMsg);
                    if ((dc1 != null) && (dc1.Rows.Count > 0))
                    {
                        FactoryTranscation.CloseConnection(transcanton, true, true);
                        // An existing row with this e-mail gives code -3.
                        APIMethod.dtResult(ref dtUrl, "-3", string.IsNullOrEmpty(erMsg) ? "邮件已注册" : erMsg);
                        return APIMethod.dsReturn(dtUrl, dtCookie);
                    }
                }

                // An exception from Insert is logged through RecordError and answered with code
                // -4.
                try
                {
                    resultID = transcanton.Insert("T_Users", fieldName, fieldValue);
                }
                catch (Exception exp)
                {
                    FactoryTranscation.CloseConnection(transcanton, true, true);
                    SitePublicFunction.RecordError(exp);
                    // erMsg still holds whatever the earlier lookups left in it: when it is empty
                    // the caller gets the generic text, otherwise the exception message.
                    APIMethod.dtResult(ref dtUrl, "-4", string.IsNullOrEmpty(erMsg) ? "注册失败" : exp.Message);
                    return APIMethod.dsReturn(dtUrl, dtCookie);
                }

                // Insert returns the new row id, so zero or a negative value counts as a failed
                // insert.
                if (resultID <= 0)
                {
                    FactoryTranscation.CloseConnection(transcanton, true, true);
                    APIMethod.dtResult(ref dtUrl, "-5", string.IsNullOrEmpty(erMsg) ? "注册失败" : erMsg);
                    return APIMethod.dsReturn(dtUrl, dtCookie);
                }

                // The new member is put into group -1. A failure gives code -6 and closes the
                // transaction the same way as the other failure paths.
                if (!siteFrontUser.AddUserToGroup(resultID, -1, out erMsg))
                {
                    FactoryTranscation.CloseConnection(transcanton, true, true);
                    APIMethod.dtResult(ref dtUrl, "-6", string.IsNullOrEmpty(erMsg) ? "注册到会员组失败" : erMsg);
                    return APIMethod.dsReturn(dtUrl, dtCookie);
                }

                // This is the only close that passes false as the second argument, reached only
                // after the insert and the group assignment both succeeded.
                FactoryTranscation.CloseConnection(transcanton, false, true);

                //加密用户ID
                string str = resultID.ToString().PadLeft(new Random(DateTime.Now.Millisecond).Next(10), '0');

                // The id is left-padded with '0' to a random width from 0 to 9 (Random seeded with
                // the current millisecond). For example, id 42 with width 5 becomes "00042", and a
                // width no larger than the digit count leaves it unchanged. The string is then
                // encrypted with EncryptSES under PublicKey, URL-encoded, and returned as the
                // CheckedId cookie value.
                APIMethod.dtCookie(ref dtCookie, "CheckedId", string.Empty, HttpUtility.UrlEncode(Shove._Security.Encrypt.EncryptSES(str, SitePublicFunction.PublicKey, "utf-8")));

                // Success is written only after the cookie row has been added, so the two tables
                // are returned together.
                APIMethod.dtResult(ref dtUrl, "1", "注册成功");

                return APIMethod.dsReturn(dtUrl, dtCookie);
            }
            else
            {
                // The disabled branch builds the same table pair so callers always receive one
                // DataSet shape.
                DataTable dtUrl = new DataTable("Result");
                DataTable dtCookie = new DataTable("Cookie");
                APIMethod.dtResult(ref dtUrl, "-1000", "对不起,不提供此服务");
                return APIMethod.dsReturn(dtUrl, dtCookie);
            }
        }

        /// <summary>
        /// 会员退出
        /// </summary>
        /// <param name="userName">会员名</param>
        /// <param name="fromIp">提交注册时的IP地址</param>
        /// <param name="sign">签名</param>
        /// <returns></returns>
        [WebMethod]
        public DataSet UserLogout(string userName, string fromIp, string sign)
        {
            if (SitePublicValue.ApiConfig.APIUserEnabled)
            {
                DataTable dtUrl = new DataTable("Result");
                DataTable dtCookie = new DataTable("Cookie");

                // Unlike registration, the signature covers only userName and fromIp.
                if (!SitePublicFunction.CheckSign(sign, SitePublicValue.ApiConfig.APIUserPubKey, userName, fromIp))
                {
                    APIMethod.dtResult(ref dtUrl, "-1", "签名错误");
                    return APIMethod.dsReturn(dtUrl, dtCookie);
                }

                //对参数过滤
                userName = Shove._Web.Utility.FilteSqlInfusion(userName);

                //查询会员是否合法
                SiteFrontBaseLogic.User siteFrontUser = new SiteFrontBaseLogic.User();
                string erMsg = string.Empty;
                // The parameterless logic object is used here, so this lookup runs outside any
                // transaction.
                DataRow drInfo = siteFrontUser.QueryByName(userName, out erMsg);
                if (drInfo == null)
                {
                    APIMethod.dtResult(ref dtUrl, "-2", "无效的会员");
                    return APIMethod.dsReturn(dtUrl, dtCookie);
                }

                // StrToLong falls back to -1 when the Id cell cannot be parsed; the status update
                // is then skipped, but logout still reports success.
                long intId = Shove._Convert.StrToLong(drInfo["Id"].ToString(), -1);
                //修改最后活动时间
                if (intId != -1)
                {
                    // Marks the member offline and records the last activity time and IP. The
                    // update's result is not consulted, so the reply is code 1 either way.
                    siteFrontUser.UpdateUserStatusByUserId(intId, new Shove.DatabaseFactory.Factory.FieldCollect("IsOnline", "LastActivityTime", "LastActivityIp"), new Shove.DatabaseFactory.Factory.FieldValueCollect(false, SitePublicFunction.FormatDateTimeToString(DateTime.Now), fromIp), out erMsg);
                }

                // The three cookie names are listed with no value, whereas login supplies a value
                // for CheckedId.
                APIMethod.dtCookie(ref dtCookie, "CheckedId");
                APIMethod.dtCookie(ref dtCookie, "ExpiresMinutes");
                APIMethod.dtCookie(ref dtCookie, "RepeatLogin");

                APIMethod.dtResult(ref dtUrl, "1", "退出成功");

                return APIMethod.dsReturn(dtUrl, dtCookie);
            }
            else
            {
                DataTable dtUrl = new DataTable("Result");
                DataTable dtCookie = new DataTable("Cookie");
                APIMethod.dtResult(ref dtUrl, "-1000", "对不起,不提供此服务");
                return APIMethod.dsReturn(dtUrl, dtCookie);
            }
        }

        /// <summary>
        /// 会员登录
        /// </summary>
        /// <param name="userName">会员名</param>
        /// <param name="fromIp">提交注册时的IP地址</param>
        /// <param name="sign">签名</param>
        /// <returns></returns>
        [WebMethod]
        public DataSet UserLogin(string userName, string fromIp, string sign)
        {
            if (SitePublicValue.ApiConfig.APIUserEnabled)
            {
                DataTable dtUrl = new DataTable("Result");
                DataTable dtCookie = new DataTable("Cookie");

                // As in logout, the signature covers userName and fromIp only.
                if (!SitePublicFunction.CheckSign(sign, SitePublicValue.ApiConfig.APIUserPubKey, userName, fromIp))
                {
                    APIMethod.dtResult(ref dtUrl, "-1", "签名错误");
                    return APIMethod.dsReturn(dtUrl, dtCookie);
                }

                //对参数过滤
                userName = Shove._Web.Utility.FilteSqlInfusion(userName);

                //查询会员是否合法
                SiteFrontBaseLogic.User siteFrontUser = new SiteFrontBaseLogic.User();
                string erMsg = string.Empty;
                DataRow drInfo = siteFrontUser.QueryByName(userName, out erMsg);
                if (drInfo == null)
                {
                    APIMethod.dtResult(ref dtUrl, "-2", "无效的会员");
                    return APIMethod.dsReturn(dtUrl, dtCookie);
                }

                // -1 results if Id cannot be parsed; the update below then selects rows by [Id] =
                // -1.
                long intId = Shove._Convert.StrToLong(drInfo["Id"].ToString(), -1);

                //修改最后登录时间
                Shove.DatabaseFactory.Factory factory = new Shove.DatabaseFactory.FactoryManager().factory;
                try
                {
                    // LoginCount is computed in SQL: a null count becomes 1, otherwise it is
                    // incremented (4 becomes 5). LastLoginTime and LastLoginIp are set in the same
                    // statement.
                    factory.Update("T_Users", new Shove.DatabaseFactory.Factory.FieldCollect("LastLoginTime", "LastLoginIp", "LoginCount"), 
                    new Shove.DatabaseFactory.Factory.FieldValueCollect(
                    SitePublicFunction.FormatDateTimeToString(DateTime.Now), 
                    fromIp, 
                    new Shove.DatabaseFactory.Factory.FieldValueCalculate("LoginCount", "case when LoginCount is null then 1 else LoginCount + 1 end")
                    ), "[Id] = " + intId);
                }
                catch (Exception exp)
                {
                    // The error path and the success path close the factory with the same
                    // arguments; the error is reported through SysError with code -4.
                    FactoryTranscation.CloseConnection(factory, false, true, false);
                    APIMethod.dtResult(ref dtUrl, "-4", "登陆失败");
                    SitePublicFunction.SysError(exp);
                    return APIMethod.dsReturn(dtUrl, dtCookie);
                }

                FactoryTranscation.CloseConnection(factory, false, true, false);
                // Success is recorded before the cookie is built, and the cookie step cannot
                // change the code.
                APIMethod.dtResult(ref dtUrl, "1", "登陆成功");

                //加密用户ID
                string str = intId.ToString().PadLeft(new Random(DateTime.Now.Millisecond).Next(10), '0');

                // Builds the CheckedId cookie the same way as registration: a randomly zero-padded
                // id, encrypted with EncryptSES, then URL-encoded.
                APIMethod.dtCookie(ref dtCookie, "CheckedId", string.Empty, HttpUtility.UrlEncode(Shove._Security.Encrypt.EncryptSES(str, SitePublicFunction.PublicKey, "utf-8")));

                return APIMethod.dsReturn(dtUrl, dtCookie);
            }
            else
            {
                DataTable dtUrl = new DataTable("Result");
                DataTable dtCookie = new DataTable("Cookie");
                APIMethod.dtResult(ref dtUrl, "-1000", "对不起,不提供此服务");
                return APIMethod.dsReturn(dtUrl, dtCookie);
            }
        }


        /// <summary>
        /// 获取会员列表
        /// </summary>
        /// <param name="eimsId">EIMS编号</param>
        /// <param name="password">私钥</param>
        /// <param name="condition">条件</param>
        /// <param name="timestamp">时间戳</param>
        /// <param name="sign">签名</param>
        /// <returns></returns>
        [WebMethod]
        public DataTable Users(int eimsId, string password, string condition, string timestamp, string sign)
        {
            // Unlike the member methods, this one returns a bare DataTable and does not look at
            // APIUserEnabled.
            DataTable dtUrl = new DataTable("Result");

            #region 判断时间戳是否在15分钟内(PC,Mobile端方可调用)
            try
            {
                // A null or unparsable timestamp throws and is caught below with code -1005.
                DateTime dtTimestamp = DateTime.Parse(timestamp);
                // A timestamp more than 15 minutes old is refused, e.g. 10:00 is accepted until
                // 10:15 server time. A timestamp in the future passes this check.
                if (dtTimestamp.AddMinutes(15) < System.DateTime.Now)
                {
                    APIMethod.dtResult(ref dtUrl, "-1001", "签名错误");
                    return dtUrl;
                }
            }
            catch
            {
                APIMethod.dtResult(ref dtUrl, "-1005", "时间格式错误,格式:yyyy-MM-dd HH:mm:ss");
                return dtUrl;
            }
            #endregion

            // The signature covers eimsId, password, condition and timestamp and is keyed with
            // PublicKey, not the API user key.
            if (!SitePublicFunction.CheckSign(sign, SitePublicFunction.PublicKey, eimsId.ToString(), password, condition, timestamp))
            {
                APIMethod.dtResult(ref dtUrl, "-1001", "签名错误");
                return dtUrl;
            }

            // On failure NormallCheck has already filled dtUrl with its own result, so dtUrl is
            // returned as is.
            if (!APIMethod.NormallCheck(eimsId, password, ref dtUrl)) return dtUrl;

            // An empty condition is refused with -1000, so the query below always has a where
            // clause.
            if (string.IsNullOrEmpty(condition))
            {
                APIMethod.dtResult(ref dtUrl, "-1000", "条件为空");
                return dtUrl;
            }

            // The filtered condition is appended verbatim after "where" in the query.
            condition = Shove._Web.Utility.FilteSqlInfusion(condition);

            Shove.DatabaseFactory.Factory factory = new Shove.DatabaseFactory.FactoryManager().factory;

            try
            {
                // The query text passes through ConvertSqlForDbs before it runs, and TypeId is
                // returned under the name GroupId.
                dtUrl = factory.ExecuteQuery(SitePublicFunction.ConvertSqlForDbs(@"
                    select Id,[Name],[Sex],[Email],[QQ],[Telephone],[Mobile],[TypeId] as GroupId from T_Users where " + condition));
                // The factory is closed on the success path and the error path alike.
                factory.Close();
            }
            catch (Exception e)
            {
                factory.Close();
                SitePublicFunction.RecordError(e);
                APIMethod.dtResult(ref dtUrl, "-1100", "异常错误");
                return dtUrl;
            }

            // Successful results are passed through ReturnTable with an empty second argument.
            return APIMethod.ReturnTable(dtUrl, string.Empty);
        }

        /// <summary>
        /// 获取会员组列表
        /// </summary>
        /// <param name="eimsId">EIMS编号</param>
        /// <param name="password">私钥</param>
        /// <param name="timestamp">时间戳</param>
        /// <param name="sign">签名</param>
        /// <returns></returns>
        [WebMethod]
        public DataTable UserGroups(int eimsId, string password, string timestamp, string sign)
        {
            DataTable dtUrl = new DataTable("Result");

            #region 判断时间戳是否在15分钟内(PC,Mobile端方可调用)
            try
            {
                DateTime dtTimestamp = DateTime.Parse(timestamp);
                if (dtTimestamp.AddMinutes(15) < System.DateTime.Now)
                {
                    APIMethod.dtResult(ref dtUrl, "-1001", "签名错误");
                    return dtUrl;
                }
            }
            catch
            {
                APIMethod.dtResult(ref dtUrl, "-1005", "时间格式错误,格式:yyyy-MM-dd HH:mm:ss");
                return dtUrl;
            }
            #endregion

            // The signature covers eimsId, password and timestamp; this method takes no condition.
            if (!SitePublicFunction.CheckSign(sign, SitePublicFunction.PublicKey, eimsId.ToString(), password, timestamp))
            {
                APIMethod.dtResult(ref dtUrl, "-1001", "签名错误");
                return dtUrl;
            }

            if (!APIMethod.NormallCheck(eimsId, password, ref dtUrl)) return dtUrl;

            Shove.DatabaseFactory.Factory factory = new Shove.DatabaseFactory.FactoryManager().factory;

            try
            {
                // Reads Id, Name, Description and Default for every group, with empty condition
                // and order strings and 0, 0 as the last arguments.
                dtUrl = factory.Open("T_UserGroup", new Shove.DatabaseFactory.Factory.FieldCollect("Id", "Name", "Description", "Default"), "", "", 0, 0);
                factory.Close();
            }
            catch (Exception e)
            {
                factory.Close();
                SitePublicFunction.RecordError(e);
                APIMethod.dtResult(ref dtUrl, "-1100", "异常错误");
                return dtUrl;
            }

            // As in Users, ReturnTable is applied only when the read succeeded.
            return APIMethod.ReturnTable(dtUrl, string.Empty);
        }
    }
}
