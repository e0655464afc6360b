/*
 * Syncs local user accounts with a Discuz forum through a web service, for registration, login and
 * logout. Configuration (enabled flag, service URL, public key, cookie domain) is read from
 * Config/Discuz.config into static fields shared by every User instance, and the service proxy is
 * also static. Each sync method signs its arguments with an MD5 over those values plus the public
 * key. On success it stores or deletes cookies from the reply under the domain chosen by
 * GetCookieDomain. When the integration is disabled or an error has been recorded, each sync
 * method returns true without calling out.
 */
using System;
using System.IO;
using System.Data;
using System.Xml;

using Shove;
using SolteVex.Site.Business.API;
using SolteVex.Site.Business;
using SolteVex.Site.Service;

namespace SolteVex.Site.Business.APISync
{
    /// <summary>
    /// 用户逻辑
    /// </summary>
    public class User
    {
        #region Public
        /// <summary>
        /// 构造函数
        /// </summary>
        public User()
        {
            //1取得public key
            this.GetPublicKey();
            //1.a 判断是否启用Discuz
            if(!__enabled)
                return;

            // The proxy is static, so it is built once per process and only while no error is
            // recorded. A failure here sets __isError, and nothing in this class clears it.
            try
            {
                //1.b 取得服务
                if (__service == null && !__isError)
                    __service = CommonWebService.CreateInstance(__url, "Discuz", "SynEims");
            }
            catch { __isError = true; }
        }

        #endregion

        #region 构造函数 2009-05-08 添加支持事务

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="factory"></param>
        /// <param name="isOpenTransaction"></param>
        public User(Shove.DatabaseFactory.Factory factory, bool isOpenTransaction)
            : this()
        {
            // Runs after the parameterless constructor, so config and the shared service are
            // already set up. A null factory forces the transaction flag off, whatever the caller
            // passed.
            _factory = factory;
            if (_factory == null)
            {
                _isOpenTransaction = false;
                return;
            }
            _isOpenTransaction = isOpenTransaction;
        }

        #endregion

        #region 取得PublicKey，用于数据加密传输

        /// <summary>
        /// 取得PublicKey
        /// </summary>
        private void GetPublicKey()
        {
            // A non-empty public key skips all later reads. If the PubKey node is missing or
            // empty, every new User reads the file again.
            if (!string.IsNullOrEmpty(__pubKey))
                return;

            XmlDocument doc = new XmlDocument();
            // Turns off external DTD and entity resolution for the config load.
            doc.XmlResolver = null;
            try
            {
                doc.Load(AppDomain.CurrentDomain.BaseDirectory + "Config/Discuz.config");
                if (doc == null)
                    return;

                // A missing node stops reading at that point. Values read before it stay set, and
                // later ones keep their defaults; for example, with no Url node __enabled is set
                // but __url, __pubKey and __domain stay empty.
                XmlNode nodeEnabled = doc.SelectSingleNode("/API/AppInfo/Enabled");
                if (nodeEnabled == null)
                    return;
                
                __enabled = _Convert.StrToBool(nodeEnabled.InnerText, false);

                XmlNode nodeUrl = doc.SelectSingleNode("/API/AppInfo/Url");
                if (nodeUrl == null)
                    return;
                __url = nodeUrl.InnerText;

                XmlNode node = doc.SelectSingleNode("/API/AppInfo/PubKey");
                if (node == null)
                    return;

                __pubKey = node.InnerText;

                XmlNode nodeDomain = doc.SelectSingleNode("/API/AppInfo/Domain");
                if (nodeDomain == null)
                    return;
                // An empty Domain node keeps the default, which is the host name of the current
                // request.
                __domain = string.IsNullOrEmpty(nodeDomain.InnerText) ? __domain : nodeDomain.InnerText;
            }
            catch
            {
                // Any load or parse failure sets the shared error flag, which the sync methods
                // treat the same as a disabled integration.
                __isError = true;
            }
            finally
            {
                doc = null;
            }
        }

        #endregion

        #region 用户注册，同时将本地用户在论坛创建
        /// <summary>
        /// 用户注册，同时将本地用户在论坛创建
        /// </summary>
        /// <param name="userName">用户名</param>
        /// <param name="password">密码</param>
        /// <param name="email">邮箱</param>
        /// <param name="fromIp">来自于哪个IP</param>
        /// <param name="erMsg">输出异常信息</param>
        /// <returns>是否成功</returns>
        public bool UserRegister(string userName, string password, string email, string fromIp, out string erMsg)
        {
            // When disabled or in error this returns true with an empty erMsg, so the forum side
            // never reports a failure to the caller.
            erMsg = string.Empty;
            //1.a 判断是否启用Discuz
            if (!__enabled || __isError)
                return true;

            //2.创建用户
            string md5 = Shove._Security.Encrypt.MD5(userName + password + email + fromIp + __pubKey);
            try
            {
                // The last argument is an MD5 of the other four values concatenated in order, plus
                // the public key, which is not sent itself. For example, user a, password b, email
                // c, ip d and key k hash the string abcdk.
                DataSet ds = (DataSet)__service.InVokeMethod("UserRegister", new object[] { userName, password, email, fromIp, md5 });
                if (ds.Tables.Count < 1) return false;
                if (ds.Tables[0] == null || ds.Tables[0].Rows.Count == 0) return false;
                // The reply's first table holds a status in row 0, column 0 and a message in
                // column 1. Any status other than 1, including text that does not parse (read as
                // 0), returns false with that message.
                if (_Convert.StrToInt(ds.Tables[0].Rows[0][0].ToString(), 0) != 1) { erMsg = ds.Tables[0].Rows[0][1].ToString(); return false; }
                // On success the second table is passed to SaveCookie with the domain from
                // GetCookieDomain.
                APIMethod.SaveCookie(ds.Tables[1], GetCookieDomain());
                return true;
            }
            catch (Exception ex)
            {
                // Exceptions, including a reply that is not a DataSet, return false with the full
                // exception text and are logged.
                erMsg = ex.ToString();
                SitePublicFunction.RecordError(ex);
                return false;
            }
        }
        #endregion

        #region 用户登录 将用户登录到Discuz论坛

        /// <summary>
        /// 将用户登录到Discuz论坛
        /// </summary>
        /// <param name="userId">用户ID</param>
        /// <param name="fromIp">来自于哪个IP</param>
        /// <param name="erMsg">输出异常信息</param>
        /// <returns>是否成功</returns>
        public bool UserLogin(long userId, string fromIp, out string erMsg)
        {
            erMsg = string.Empty;
            //1.a 判断是否启用Discuz
            if (!__enabled || __isError)
                return true;

            // The forum identifies users by the local user name, looked up from the ID. An ID that
            // resolves to no user (ID < 1) returns false with an empty message before any remote
            // call.
            SolteVex.Site.Service.User user = SolteVex.Site.Service.User.Create(userId);
            if (user.ID < 1) return false;
            string userName = user.Name;
            // The signature covers only user name, IP and public key, in that order.
            string md5 = Shove._Security.Encrypt.MD5(userName + fromIp + __pubKey);
            try
            {
                DataSet ds = (DataSet)__service.InVokeMethod("UserLogin", new object[] { userName, fromIp, md5 });
                if (ds.Tables.Count < 1) return false;
                if (ds.Tables[0] == null || ds.Tables[0].Rows.Count == 0) return false;
                if (_Convert.StrToInt(ds.Tables[0].Rows[0][0].ToString(), 0) != 1) { erMsg = ds.Tables[0].Rows[0][1].ToString(); return false; }
                APIMethod.SaveCookie(ds.Tables[1], GetCookieDomain());
                return true;
            }
            catch (Exception ex)
            {
                erMsg = ex.ToString();
                SitePublicFunction.RecordError(ex);
                return false;
            }
        }
        #endregion

        #region 用户退出 清除用户的登录信息

        /// <summary>
        /// 清除用户的登录信息
        /// </summary>
        /// <param name="userId">用户ID</param>
        /// <param name="fromIp">来自于哪个IP</param>
        /// <param name="erMsg">输出异常信息</param>
        /// <returns>是否成功</returns>
        public bool UserLogout(long userId, string fromIp, out string erMsg)
        {
            erMsg = string.Empty;
            //1.a 判断是否启用Discuz
            if (!__enabled || __isError)
                return true;

            SolteVex.Site.Service.User user = SolteVex.Site.Service.User.Create(userId);
            if (user.ID < 1) return false;
            string userName = user.Name;
            string md5 = Shove._Security.Encrypt.MD5(userName + fromIp + __pubKey);
            try
            {
                DataSet ds = (DataSet)__service.InVokeMethod("UserLogout", new object[] { userName, fromIp, md5 });
                if (ds.Tables.Count < 1) return false;
                if (ds.Tables[0] == null || ds.Tables[0].Rows.Count == 0) return false;
                if (_Convert.StrToInt(ds.Tables[0].Rows[0][0].ToString(), 0) != 1) { erMsg = ds.Tables[0].Rows[0][1].ToString(); return false; }
                // Same reply layout as login, but the second table goes to DelCookie to remove the
                // cookies.
                APIMethod.DelCookie(ds.Tables[1], GetCookieDomain());
                return true;
            }
            catch (Exception ex)
            {
                erMsg = ex.ToString();
                SitePublicFunction.RecordError(ex);
                return false;
            }
        }
        #endregion

        #region 变量
        /// <summary>
        /// Discuz.API接口连接类
        /// </summary>
        private static CommonWebService __service = null;

        /// <summary>
        /// 公开的公钥对
        /// </summary>
        private static string __pubKey = string.Empty;

        /// <summary>
        /// Discuz服务地址
        /// </summary>
        private static string __url = string.Empty;

        /// <summary>
        /// 是否启用
        /// </summary>
        private static bool __enabled = true;

        /// <summary>
        /// 出错
        /// </summary>
        private static bool __isError = false;

        /// <summary>
        /// 域
        /// </summary>
        private static string __domain = string.Empty;

        /// <summary>
        /// 取得Cookie域
        /// </summary>
        private static string GetCookieDomain()
        {
            // A configured Domain wins. Otherwise the current request's host name is used, and
            // outside an HTTP request the result is empty.
            if (!string.IsNullOrEmpty(__domain))
                return __domain;
            System.Web.HttpContext context = System.Web.HttpContext.Current;
            return context == null ? string.Empty : context.Request.UserHostName;
        }

        #endregion

        /// <summary>
        /// Set only by the factory constructor. With the parameterless constructor it stays null
        /// and the transaction flag stays false.
        /// </summary>
        private Shove.DatabaseFactory.Factory _factory;
        private bool _isOpenTransaction;
    }
}
