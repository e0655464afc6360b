/*
 * Implements the site-front member operations: detecting a login from cookies, logging in and out,
 * registering and adding members, editing and deleting member rows, looking them up, and checking
 * their powers. Every database step goes through FactoryTranscation.OpenConnection and
 * CloseConnection, and the two fields of User decide whether a caller's connection and transaction
 * are reused. Registration, add, update and delete open their own transaction and hand the same
 * factory to a second User instance, so that the duplicate checks and the writes run inside it.
 * Login state lives in cookies. The CheckedId cookie holds the id, ExpiresMinutes controls sliding
 * expiry, RepeatLogin controls activity refresh, and _current holds a copy of the id. The database
 * rows carry IsOnline, LastActivityTime and LastActivityIp, which are used to refuse a second
 * login from another address.
 */
using System;
using System.Data;
using System.Web;
using Shove;
using Shove.DatabaseFactory;

namespace SolteVex.Site.Business
{
    public partial class SiteFrontBaseLogic
    {
        public SiteFrontBaseLogic()
        {
        }

        public partial class User
        {
            /// <summary>
            /// _factory is the connection shared with a caller, or null when this instance was
            /// built without one. _isOpenTransaction says whether that caller's transaction is in
            /// progress. Both values are passed to every OpenConnection and CloseConnection call
            /// below, so they decide whether each method joins outer work or runs on its own.
            /// </summary>
            private Shove.DatabaseFactory.Factory _factory;
            private bool _isOpenTransaction;
            /// <summary>
            /// Leaves _factory null and _isOpenTransaction false, so every method hands
            /// FactoryTranscation a null factory and no outer transaction.
            /// </summary>
            public User()
            {
            }

            /// <summary>
            /// A null factory forces _isOpenTransaction to false whatever the caller passed, so the
            /// flag can never claim a transaction without a connection to hold it.
            /// </summary>
            public User(Shove.DatabaseFactory.Factory factory, bool isOpenTransaction)
            {
                _factory = factory;
                if (_factory == null)
                {
                    _isOpenTransaction = false;
                    return;
                }
                _isOpenTransaction = isOpenTransaction;
            }
            /// <summary>
            /// 判断位置是否为登录状态
            /// </summary>
            public virtual long IsLogined()
            {
                // CheckedId holds "<id>,<timestamp>" as written by UserLogin, and only the part
                // before the first comma is parsed. A missing or non-numeric value falls back to
                // -1.
                long userId = _Convert.StrToLong(SitePublicFunction.GetCookieParas("CheckedId").Split(',')[0], -1);
                // Zero and negative ids both count as not logged in. Callers such as
                // GetPowerByName compare the result with -1.
                if (userId <= 0) return -1;

                //首次通过个性登陆验证后，以后重成刷新有效期
                int expiresMinutes = _Convert.StrToInt(SitePublicFunction.GetCookieParas("ExpiresMinutes"), 0);
                // ExpiresMinutes is written only by the extended UserLogin when expiry is not
                // fixed. While it is present, each check pushes the CheckedId expiry forward
                // again. For example, with 30 stored, every request made within 30 minutes keeps
                // the login alive.
                if (expiresMinutes > 0)
                {
                    SitePublicFunction.SetCookieExpires(SitePublicValue.CookieDomain, "CheckedId", expiresMinutes);
                }

                // When the RepeatLogin cookie reads as true, each check marks the user online with
                // the current time and request IP. Any error message from that update is
                // discarded, and the id is still returned.
                if (_Convert.StrToBool(SitePublicFunction.GetCookieParas("RepeatLogin"), false))
                {
                    string erMsg = string.Empty;
                    this.UpdateUserStatusByUserId(
                        userId,
                        new Factory.FieldCollect(
                            "IsOnline",
                            "LastActivityTime",
                            "LastActivityIp"),
                        new Factory.FieldValueCollect(
                            true,
                            SitePublicFunction.FormatDateTimeToString(DateTime.Now),
                            HttpContext.Current.Request.UserHostAddress),
                            out erMsg);
                }

                return userId;
            }

            /// <summary>
            /// 获取指定用户的权限
            /// </summary>
            public virtual bool GetUserPowers(string userId, ref PowerInfo[] powerList, out string erMsg)
            {
                erMsg = string.Empty;

                // Passes false instead of _isOpenTransaction when opening, so this read never asks
                // for a transaction of its own.
                Factory factory = FactoryTranscation.OpenConnection(this._factory, false);
                DataTable dt = null;
                try
                {
                    // Selects every T_PowerList row whose GroupId belongs to one of the user's
                    // groups through T_UserInUGroup. The id is parsed to a long first, so a
                    // non-numeric string becomes -1 and matches nothing.
                    dt = factory.Open("T_PowerList", null, "GroupId in (select GroupId from T_UserInUGroup where UserId="
                                                                + _Convert.StrToLong(userId, -1)
                                                                + ")", "", 0, 0);
                }
                catch (Exception e)
                {
                    // On a failed query the connection is closed with the third flag true, as on
                    // every failure path in this class, and the full exception text goes to erMsg.
                    FactoryTranscation.CloseConnection(factory, this._isOpenTransaction, true, false);
                    erMsg = e.ToString();
                    SitePublicFunction.SysError(e);
                    return false;
                }
                FactoryTranscation.CloseConnection(factory, this._isOpenTransaction, false, false);

                // An empty result still counts as success, and powerList is left exactly as the
                // caller passed it. GetPowerByName and GetPowerById pass null and treat a null
                // list that comes back as having no powers.
                if (dt == null || dt.Rows.Count == 0) return true;

                // Builds a fresh array sized to the rows. Each entry takes its name, its group and
                // its power id from the row, and Value is always set to true.
                powerList = new PowerInfo[dt.Rows.Count];
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    powerList[i].PowerName = dt.Rows[i]["PowerName"].ToString();
                    powerList[i].InGroupId = dt.Rows[i]["GroupId"].ToString();
                    powerList[i].PowerId = dt.Rows[i]["Id"].ToString();
                    powerList[i].Value = true;
                }
                return true;
            }

            /// <summary>
            /// 登录
            /// </summary>
            /// <param name="userId">用户ID</param>
            /// <param name="erMsg">错误消息</param>
            /// <returns>操作结果</returns>
            public virtual bool UserLogin(string userId, out string erMsg)
            {
                erMsg = "";

                // Returns success as soon as IsLogined finds any positive id in the cookie. The id
                // argument is not compared with it, and no database work is done.
                if (this.IsLogined() > 0)
                {
                    return true;
                }

                // The APISync login must succeed before any local work. If it fails, its erMsg is
                // returned unchanged.
                if (
                    !(new APISync.User(this._factory, this._isOpenTransaction)).UserLogin(
                        _Convert.StrToLong(userId, -1),
                        HttpContext.Current.Request.UserHostAddress,
                        out erMsg))
                {
                    return false;
                }

                // From here on the local connection follows the caller's transaction setting.
                // Every CloseConnection below passes _isOpenTransaction as both the second and the
                // fourth flag.
                Factory factory = FactoryTranscation.OpenConnection(this._factory, this._isOpenTransaction);
                long res = -1;
                try
                {
                    DataTable dt = factory.Open("T_Users",
                                    new Factory.FieldCollect("isCanLogin"),
                                    "Id=" + _Convert.StrToLong(userId, -1),
                                    "",
                                    0,
                                    0);
                    // No matching T_Users row refuses the login with code 10001.
                    if (dt == null || dt.Rows.Count == 0)
                    {
                        FactoryTranscation.CloseConnection(factory, this._isOpenTransaction, false, this._isOpenTransaction);
                        erMsg = SitePublicFunction.BuildReturnMsg(10001);
                        return false;
                    }

                    // A row whose isCanLogin reads as true refuses the login with code 10024. A
                    // value that can't be parsed counts as false and lets the login continue.
                    if (_Convert.StrToBool(dt.Rows[0]["isCanLogin"].ToString(), false))
                    {
                        FactoryTranscation.CloseConnection(factory, this._isOpenTransaction, false, this._isOpenTransaction);
                        erMsg = SitePublicFunction.BuildReturnMsg(10024);
                        return false;
                    }

                    // Stamps the login time and IP and increments LoginCount in SQL. A null count
                    // becomes 1, and a count of 4 becomes 5.
                    res = factory.Update("T_Users",
                                     new Factory.FieldCollect(
                                         "LastLoginTime",
                                         "LastLoginIp",
                                         "LoginCount"),
                                     new Factory.FieldValueCollect(
                                         SitePublicFunction.FormatDateTimeToString(DateTime.Now),
                                         HttpContext.Current.Request.UserHostAddress,
                                         new Factory.FieldValueCalculate("LoginCount", "case when LoginCount is null then 1 else LoginCount + 1 end")),
                                     "[Id] = " + _Convert.StrToLong(userId, -1));
                }
                catch (Exception e)
                {
                    FactoryTranscation.CloseConnection(factory, this._isOpenTransaction, true, this._isOpenTransaction);
                    erMsg = e.Message;
                    SitePublicFunction.SysError(e);
                    return false;
                }

                // A negative result from Update is reported as 10010. Zero rows updated is
                // reported as 10001, the same code as a missing user. Both paths close with the
                // failure flag set.
                if (res < 0)
                {
                    FactoryTranscation.CloseConnection(factory, this._isOpenTransaction, true, this._isOpenTransaction);
                    erMsg = SitePublicFunction.BuildReturnMsg(10010);
                    return false;
                }

                if (res == 0)
                {
                    FactoryTranscation.CloseConnection(factory, this._isOpenTransaction, true, this._isOpenTransaction);
                    erMsg = SitePublicFunction.BuildReturnMsg(10001);
                    return false;
                }

                FactoryTranscation.CloseConnection(factory, this._isOpenTransaction, false, this._isOpenTransaction);

                // Pads the id on the left with zeros to a random total width from 0 to 9, then
                // appends the login time. For example, id "42" with width 5 gives "00042,<time>".
                // IsLogined reads back only the part before the comma.
                SitePublicFunction.SaveCookieParas(SitePublicValue.CookieDomain, "CheckedId", userId.PadLeft(new Random(DateTime.Now.Millisecond).Next(10), '0') + "," + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss:SS"));
                // The _current cookie gets the unpadded id and the same time format. It is written
                // with two extra true flags that the CheckedId cookie doesn't use.
                SitePublicFunction.SaveCookieParas(SitePublicValue.CookieDomain, "_current", userId.ToString() + "," + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss:SS"), true, true);
                return true;
            }
            /// <summary>
            /// 登录扩展(提供默认登录未过期登录验证信息)
            /// </summary>
            /// <param name="userId">用户ID</param>
            /// <param name="expiresMinutes">过期时间【分钟】(小于1时保持默认)</param>
            /// <param name="isFixedExpiresTime">只要登录就以固定时间过期</param>
            /// <param name="isRepeatLogin">允许重复登录(以站点相对)</param>
            /// <param name="erMsg">错误消息</param>
            /// <returns>操作结果</returns>
            public virtual bool UserLogin(string userId, int expiresMinutes, bool isFixedExpiresTime, bool isRepeatLogin, int repeatLoginIntervalTime, out string erMsg)
            {
                erMsg = string.Empty;

                // When repeat login is not allowed, the stored online status is checked before
                // anything else is done.
                if (!isRepeatLogin)
                {
                    // Any lookup error lands in erMsg, but a null row simply skips the check. The
                    // erMsg value is then overwritten by the base UserLogin call.
                    DataRow onlineStatus = this.GetUserStatusByUserId(_Convert.StrToLong(userId, 0), out erMsg);
                    if (onlineStatus != null && _Convert.StrToBool(onlineStatus["IsOnline"].ToString(), false))
                    {
                        //登录间隔验证（以分钟为单位）
                        if ((DateTime.Now - _Convert.StrToDateTime(onlineStatus["LastActivityTime"].ToString(), DateTime.Now.ToString())).TotalMinutes < repeatLoginIntervalTime &&
                            HttpContext.Current.Request.UserHostAddress != onlineStatus["LastActivityIp"].ToString())
                        {
                            erMsg = SitePublicFunction.BuildReturnMsg(10002);
                            return false;
                        }
                    }
                }

                // Runs the base login, including its early success for an existing cookie, before
                // any expiry or status change is applied.
                if (!this.UserLogin(userId, out erMsg))
                {
                    return false;
                }

                // An expiresMinutes value below 1 leaves the cookie expiry as the base login set
                // it.
                if (expiresMinutes > 0)
                {
                    SitePublicFunction.SetCookieExpires(SitePublicValue.CookieDomain, "CheckedId", expiresMinutes);
                    // For a sliding expiry the minutes are also stored in a cookie, so that
                    // IsLogined can renew the expiry later. A fixed expiry skips this, so the time
                    // counts only from this login.
                    if (!isFixedExpiresTime)
                    {
                        SitePublicFunction.SaveCookieParas(SitePublicValue.CookieDomain, "ExpiresMinutes", expiresMinutes.ToString());
                    }
                }

                // Marks the user online with the current time and IP, which gives the next
                // repeat-login check its data. The RepeatLogin cookie is written only on this
                // path, so it always holds the string "False" here.
                if (!isRepeatLogin)
                {
                    this.UpdateUserStatusByUserId(
                        _Convert.StrToLong(userId, -1),
                        new Factory.FieldCollect(
                            "IsOnline",
                            "LastActivityTime",
                            "LastActivityIp"),
                        new Factory.FieldValueCollect(
                            true,
                            SitePublicFunction.FormatDateTimeToString(DateTime.Now),
                            HttpContext.Current.Request.UserHostAddress),
                        out erMsg);
                    SitePublicFunction.SaveCookieParas(SitePublicValue.CookieDomain, "RepeatLogin", isRepeatLogin.ToString());
                }

                return true;
            }

            /// <summary>
            /// 退出
            /// </summary>
            public virtual void UserLogOut()
            {
                // The id is read from the cookie the same way IsLogined reads it. A missing cookie
                // yields -1.
                long userId = _Convert.StrToLong(SitePublicFunction.GetCookieParas("CheckedId").Split(',')[0], -1);
                string erMsg = string.Empty;

                // If the APISync logout fails, the method returns at once: the status is left
                // unchanged and all cookies stay in place.
                if (!(new APISync.User(this._factory, this._isOpenTransaction)).UserLogout(userId, HttpContext.Current.Request.UserHostAddress, out erMsg))
                {
                    return;
                }

                // The status row is skipped only for -1. Any other parsed value, including 0, is
                // marked offline with the current time and IP.
                if (userId != -1)
                {
                    this.UpdateUserStatusByUserId(
                                    userId,
                                    new Factory.FieldCollect(
                                        "IsOnline",
                                        "LastActivityTime",
                                        "LastActivityIp"),
                                    new Factory.FieldValueCollect(
                                        false,
                                        SitePublicFunction.FormatDateTimeToString(DateTime.Now),
                                        HttpContext.Current.Request.UserHostAddress), out erMsg);
                }

                // Removes all four login cookies, so IsLogined, the sliding expiry and the
                // activity refresh all stop.
                SitePublicFunction.DelCookie(SitePublicValue.CookieDomain, "CheckedId");
                SitePublicFunction.DelCookie(SitePublicValue.CookieDomain, "ExpiresMinutes");
                SitePublicFunction.DelCookie(SitePublicValue.CookieDomain, "RepeatLogin");
                SitePublicFunction.DelCookie(SitePublicValue.CookieDomain, "_current");
            }
            /// <summary>
            /// 会员注册
            /// </summary>
            /// <param name="registerFrom">注册来源(域名)</param>
            /// <param name="password">密码</param>
            /// <param name="fields">字段描述集(必须包含字段：Name[登入名]、Email[Email]、Passowrd[密码]、Mobile[手机]、TypeId[类型ID(T_UserGroup)]、Balance[余额]、Creditline[积分])</param>
            /// <param name="values">字段值集</param>
            /// <param name="erMsg">返回执行结果(成功：Empty，失败：Message)</param>
            /// <returns>注册成功返回所添加记录的ID；注册失败返回负数(错误代码<= -1001 && >= -1005)</returns>
            public virtual long UserRegister(string registerFrom, string password, Factory.FieldCollect fields, Factory.FieldValueCollect values, out string erMsg)
            {
                erMsg = string.Empty;
                string userName = string.Empty;
                string email = string.Empty;
                string mobile = string.Empty;
                int userGroupId = -1;
                bool isHaveIntegral = false;
                bool isHaveBalance = false;
                bool isHavePassword = false;

                // Matches the known column names without regard to case, with or without square
                // brackets, and records the values that the checks below need. Balance, Integral
                // and Password are only noted as present. A TypeId that is not numeric becomes -1
                // and is then treated as absent.
                for (int i = 0; i < fields.Count; i++)
                {
                    if (fields[i].ToString().ToLower() == "name" || fields[i].ToString().ToLower() == "[name]")
                    {
                        userName = values[i].ToString();
                    }
                    else if (fields[i].ToString().ToLower() == "email" || fields[i].ToString().ToLower() == "[email]")
                    {
                        email = values[i].ToString();
                    }
                    else if (fields[i].ToString().ToLower() == "mobile" || fields[i].ToString().ToLower() == "[mobile]")
                    {
                        mobile = values[i].ToString();
                    }
                    else if (fields[i].ToString().ToLower() == "typeid" || fields[i].ToString().ToLower() == "[typeid]")
                    {
                        userGroupId = _Convert.StrToInt(values[i].ToString(), -1);
                    }
                    else if (fields[i].ToString().ToLower() == "balance" || fields[i].ToString().ToLower() == "[balance]")
                    {
                        isHaveBalance = true;
                    }
                    else if (fields[i].ToString().ToLower() == "integral" || fields[i].ToString().ToLower() == "[integral]")
                    {
                        isHaveIntegral = true;
                    }
                    else if (fields[i].ToString().ToLower() == "password" || fields[i].ToString().ToLower() == "[password]")
                    {
                        isHavePassword = true;
                    }
                }

                // Without a Password field, one is added holding Encrypt.MD5 over the password
                // joined with SitePublicFunction.PublicKey. This and the later additions change
                // the caller's fields and values collections in place.
                if (!isHavePassword)
                {
                    fields.Add("Password");
                    values.Add(Shove._Security.Encrypt.MD5(password + SitePublicFunction.PublicKey));
                }

                // Always opens a transaction, and transUser shares it, so the duplicate checks and
                // the inserts all run on the same factory.
                Factory factory = FactoryTranscation.OpenConnection(this._factory, true);
                SiteFrontBaseLogic.User transUser = new SiteFrontBaseLogic.User(factory, true);
                System.Data.DataTable dt = null;

                long userId = -1;

                // Name, email and mobile are each checked for an existing row, in that order, and
                // only when they are non-empty. The first duplicate rolls back and returns -1001,
                // -1002 or -1003. Single quotes are doubled before they go into the condition
                // text.
                if (!string.IsNullOrEmpty(userName))
                {
                    dt = transUser.QueryByCondition("Name='" + userName.Replace("'", "''") + "'", out erMsg);
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        FactoryTranscation.CloseConnection(factory, this._isOpenTransaction, true, true);
                        erMsg = SitePublicFunction.BuildReturnMsg(10003);
                        return -1001;
                    }
                }

                if (!string.IsNullOrEmpty(email))
                {
                    dt = transUser.QueryByCondition("Email='" + email.Replace("'", "''") + "'", out erMsg);
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        FactoryTranscation.CloseConnection(factory, this._isOpenTransaction, true, true);
                        erMsg = SitePublicFunction.BuildReturnMsg(10004);
                        return -1002;
                    }
                }

                if (!string.IsNullOrEmpty(mobile))
                {
                    dt = transUser.QueryByCondition("Mobile='" + mobile.Replace("'", "''") + "'", out erMsg);
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        FactoryTranscation.CloseConnection(factory, this._isOpenTransaction, true, true);
                        erMsg = SitePublicFunction.BuildReturnMsg(10005);
                        return -1003;
                    }
                }

                // A missing or invalid TypeId is replaced by the first T_UserGroup row with
                // [Default]=1. If there is no such row, the method returns -1005.
                if (userGroupId == -1)
                {
                    dt = factory.Open("T_UserGroup", new Factory.FieldCollect("Id"), "[Default]=1", "", 0, 0);
                    if (dt == null || dt.Rows.Count == 0)
                    {
                        FactoryTranscation.CloseConnection(factory, this._isOpenTransaction, true, true);
                        erMsg = SitePublicFunction.BuildReturnMsg(10006);
                        return -1005;
                    }
                    userGroupId = _Convert.StrToInt(dt.Rows[0]["Id"].ToString(), -1);

                    fields.Add("TypeId");
                    values.Add(userGroupId);
                }

                // Balance and Integral default to 0 when the caller did not supply them.
                if (!isHaveBalance)
                {
                    fields.Add("Balance");
                    values.Add(0);
                }

                if (!isHaveIntegral)
                {
                    fields.Add("Integral");
                    values.Add(0);
                }

                // The APISync registration runs before the local insert and receives the raw
                // password. If it fails, the code 10007 is reported and the method returns -1.
                if (!(new APISync.User(factory, true)).UserRegister(userName, password, email, HttpContext.Current.Request.UserHostAddress, out erMsg))
                {
                    FactoryTranscation.CloseConnection(factory, this._isOpenTransaction, true, true);
                    erMsg = SitePublicFunction.BuildReturnMsg(10007);
                    return -1;
                }

                try
                {
                    // A non-positive insert result counts as failure. Otherwise the new id links
                    // the user to userGroupId in T_UserInUGroup. An exception or a negative link
                    // result rolls back and returns -1.
                    userId = factory.Insert("T_Users",
                                    fields,
                                    values);

                    if (userId <= 0)
                    {
                        FactoryTranscation.CloseConnection(factory, this._isOpenTransaction, true, true);
                        erMsg = SitePublicFunction.BuildReturnMsg(10007);
                        return -1;
                    }

                    if (factory.Insert("T_UserInUGroup",
                        new Factory.FieldCollect("UserId", "GroupId"),
                        new Factory.FieldValueCollect(userId, userGroupId)) < 0)
                    {
                        FactoryTranscation.CloseConnection(factory, this._isOpenTransaction, true, true);
                        erMsg = SitePublicFunction.BuildReturnMsg(10008);
                        return -1;
                    }
                }
                catch (Exception e)
                {
                    FactoryTranscation.CloseConnection(factory, this._isOpenTransaction, true, true);
                    erMsg = e.ToString();
                    SitePublicFunction.RecordError(e);
                    return -1;
                }

                //记录推广信息
                if (HttpContext.Current.Request["check"] != null && HttpContext.Current.Request["type"] != null)
                {
                    string cpsCode = System.Web.HttpUtility.UrlDecode(HttpContext.Current.Request["check"].ToString());
                    string cpsType = System.Web.HttpUtility.UrlDecode(HttpContext.Current.Request["type"].ToString());
                    string cpsReferIP = HttpContext.Current.Request.UserHostAddress;

                    try
                    {
                        // The type value is stored encrypted and is decrypted here with
                        // SitePublicFunction.m_Key. If it can't be decrypted, the method returns
                        // -1004 with code 80001.
                        cpsType = Shove._Security.Encrypt.DecryptSES(cpsType, SitePublicFunction.m_Key, "utf-8");
                    }
                    catch (Exception e)
                    {
                        FactoryTranscation.CloseConnection(factory, this._isOpenTransaction, true, false);
                        erMsg = SitePublicFunction.BuildReturnMsg(80001);
                        SitePublicFunction.RecordError(e);
                        return -1004;
                    }

                    SiteFrontBaseLogic.CPS cps = new SiteFrontBaseLogic.CPS(factory, true);
                    // A decrypted type of 2 calls UseRedPacketUrl and a type of 1 calls UseUrl.
                    // Both run in the same transaction, and a failure rolls everything back,
                    // including the new user. Any other type records nothing.
                    if (_Convert.StrToInt(cpsType, -1) == 2)
                    {
                        if (!cps.UseRedPacketUrl(
                            cpsCode,
                            userId,
                            registerFrom,
                            cpsReferIP,
                            out erMsg))
                        {
                            FactoryTranscation.CloseConnection(factory, this._isOpenTransaction, true, true);
                            return -1;
                        }
                    }
                    else if (_Convert.StrToInt(cpsType, -1) == 1)
                    {
                        if (!cps.UseUrl(
                            cpsCode,
                            userId,
                            registerFrom,
                            cpsReferIP,
                            out erMsg))
                        {
                            FactoryTranscation.CloseConnection(factory, this._isOpenTransaction, true, true);
                            return -1;
                        }
                    }
                }

                // Commits the registration. The notifications and coupon below run after the
                // commit, so their failures never undo the new user.
                FactoryTranscation.CloseConnection(factory, this._isOpenTransaction, false, true);

                //处理注册后短信邮件提醒
                string msg = string.Empty;
                SiteFrontBaseLogic.EBOption option = new EBOption();
                // When one option reads as true, a second option holds an SMS template. A message
                // is queued only when both the template and the mobile number are non-empty.
                if (_Convert.StrToBool(option.GetEBOptionValueById(11084L, out erMsg), false))
                {
                    string smsMsg = option.GetEBOptionValueById(11086L, out erMsg).ToString();
                    if (!string.IsNullOrEmpty(smsMsg) && !string.IsNullOrEmpty(mobile))
                    {
                        // The queued text is "<mobile>###<template>". The template's member-name
                        // and registration-time placeholders are filled in with the user name and
                        // the current time.
                        msg = mobile.ToString() + "###" + smsMsg;
                        msg = msg.Replace("【会员名称】", userName)
                            .Replace("【注册时间】", DateTime.Now.ToString("yyyy年MM月dd日HH时mm分ss秒"));
                        SitePublicThread.AddThread(SitePublicThread.CommandType.发送短信, 0, msg, "会员注册成功发送短信内容");
                    }
                }

                // Email follows the same pattern as SMS, using its own pair of options and the
                // email address.
                if (_Convert.StrToBool(option.GetEBOptionValueById(11085L, out erMsg), false))
                {
                    string emailMsg = option.GetEBOptionValueById(11087L, out erMsg).ToString();
                    if (!string.IsNullOrEmpty(emailMsg) && !string.IsNullOrEmpty(email))
                    {
                        msg = email + "###" + emailMsg;
                        msg = msg.Replace("【会员名称】", userName)
                            .Replace("【注册时间】", DateTime.Now.ToString("yyyy年MM月dd日HH时mm分ss秒"));
                        SitePublicThread.AddThread(SitePublicThread.CommandType.发送邮件, 0, msg, "会员注册成功发送邮件内容");
                    }
                }
                //赠送优惠券
                SiteFrontBaseLogic.Coupon couponLogic = new Coupon();
                // Gives the new user a coupon. Any error from it goes only to erMsg, and the new
                // id is still returned.
                couponLogic.DonateCoupon(userId, 1, 0, 0, out erMsg);
                return userId;
            }

            /// <summary>
            /// 会员注册
            /// </summary>
            /// <param name="registerFrom">注册来源(域名)</param>
            /// <param name="fields">字段描述集(必须包含字段：Name[登入名]、Email[Email]、Passowrd[密码]、Mobile[手机]、TypeId[类型ID(T_UserGroup)]、Balance[余额]、Creditline[积分])</param>
            /// <param name="values">字段值集</param>
            /// <param name="erMsg">返回执行结果(成功：Empty，失败：Message)</param>
            /// <returns>注册成功返回所添加记录的ID；注册失败返回负数(错误代码<= -1001 && >= -1005)</returns>
            public virtual long UserRegister(string registerFrom, Factory.FieldCollect fields, Factory.FieldValueCollect values, out string erMsg)
            {
                erMsg = string.Empty;
                // Delegates with an empty password. When fields has no Password entry, the stored
                // value is the hash of PublicKey alone.
                return this.UserRegister(registerFrom, string.Empty, fields, values, out erMsg);
            }

            /// <summary>
            /// 通过权限名称验证权限
            /// </summary>
            public virtual bool GetPowerByName(string powerName, out string erMsg)
            {
                erMsg = string.Empty;

                try
                {
                    // A result of -1 from IsLogined is refused with code 10011. A login that is
                    // found but not positive is not caught here and goes on to the power lookup.
                    long userId = IsLogined();

                    if (userId == -1)
                    {
                        erMsg = SitePublicFunction.BuildReturnMsg(10011);
                        return false;
                    }

                    PowerInfo[] powerList = null;
                    if (this.GetUserPowers(userId.ToString(), ref powerList, out erMsg))
                    {
                        // A null list means GetUserPowers found no rows, and that returns true.
                        if (powerList == null)
                        {
                            return true;
                        }

                        // Compares names without regard to case. A matching entry returns false
                        // with code 10012, and no match returns true.
                        powerName = powerName.ToLower();

                        foreach (PowerInfo item in powerList)
                        {
                            if (item.PowerName.ToLower() == powerName)
                            {
                                erMsg = SitePublicFunction.BuildReturnMsg(10012);
                                return false;
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    erMsg = e.Message;
                    return false;
                }

                // Also reached when GetUserPowers itself fails. Its message is cleared, and the
                // method returns true.
                erMsg = string.Empty;

                return true;
            }

            /// <summary>
            /// 通过权限编号验证权限
            /// </summary>
            public virtual bool GetPowerById(string powerId, out string erMsg)
            {
                erMsg = string.Empty;

                try
                {
                    long userId = IsLogined();

                    if (userId == -1)
                    {
                        erMsg = SitePublicFunction.BuildReturnMsg(10011);
                        return false;
                    }

                    PowerInfo[] powerList = null;
                    if (this.GetUserPowers(userId.ToString(), ref powerList, out erMsg))
                    {
                        if (powerList == null)
                        {
                            return true;
                        }

                        // Only the stored id is lowercased. powerId is compared as passed, so ids
                        // that contain letters must already be in lower case to match.
                        foreach (PowerInfo item in powerList)
                        {
                            if (item.PowerId.ToLower() == powerId)
                            {
                                erMsg = SitePublicFunction.BuildReturnMsg(10012);
                                return false;
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    erMsg = e.Message;
                    return false;
                }

                erMsg = string.Empty;

                return true;
            }

            /// <summary>
            /// 新增
            /// </summary>
            /// <param name="fields">字段</param>
            /// <param name="values">值</param>
            /// <param name="erMsg">错误信息</param>
            /// <returns>操作结果</returns>
            public virtual bool Add(Shove.DatabaseFactory.Factory.FieldCollect fields, Shove.DatabaseFactory.Factory.FieldValueCollect values, out string erMsg)
            {
                erMsg = string.Empty;

                string userName = string.Empty;
                string email = string.Empty;
                string mobile = string.Empty;
                long userGroupId = -1;
                bool isHaveIntegral = false;
                bool isHaveBalance = false;

                // Finds the name, group, email and mobile values, and notes whether Balance and
                // Integral are present. A TypeId that is absent or non-numeric stays -1 and is
                // passed as it is to AddUserToGroup.
                for (int i = 0; i < fields.Count; i++)
                {
                    if (fields[i].ToLower() == "name" || fields[i].ToLower() == "[name]")
                    {
                        userName = values[i].ToString();
                    }
                    else if (fields[i].ToLower() == "typeid" || fields[i].ToLower() == "[typeid]")
                    {
                        userGroupId = _Convert.StrToLong(values[i].ToString(), -1);
                    }
                    else if (fields[i].ToString().ToLower() == "email" || fields[i].ToString().ToLower() == "[email]")
                    {
                        email = values[i].ToString();
                    }
                    else if (fields[i].ToString().ToLower() == "mobile" || fields[i].ToString().ToLower() == "[mobile]")
                    {
                        mobile = values[i].ToString();
                    }
                    else if (fields[i].ToString().ToLower() == "balance" || fields[i].ToString().ToLower() == "[balance]")
                    {
                        isHaveBalance = true;
                    }
                    else if (fields[i].ToString().ToLower() == "integral" || fields[i].ToString().ToLower() == "[integral]")
                    {
                        isHaveIntegral = true;
                    }
                }

                Factory factory = FactoryTranscation.OpenConnection(this._factory, true);
                SiteFrontBaseLogic.User transUser = new SiteFrontBaseLogic.User(factory, true);

                // Unlike registration, a user name is required here. Without one the method
                // returns false with code 10013.
                if (string.IsNullOrEmpty(userName))
                {
                    FactoryTranscation.CloseConnection(factory, this._isOpenTransaction, true, true);
                    erMsg = SitePublicFunction.BuildReturnMsg(10013);
                    return false;
                }

                // An existing row with this name is refused with code 10003.
                DataRow dr = transUser.QueryByName(userName, out erMsg);
                if (dr != null)
                {
                    FactoryTranscation.CloseConnection(factory, this._isOpenTransaction, true, true);
                    erMsg = SitePublicFunction.BuildReturnMsg(10003);
                    return false;
                }

                if (!string.IsNullOrEmpty(email))
                {
                    // This lookup goes through this instance's own factory rather than the
                    // transaction held by transUser.
                    DataTable dt = this.QueryByCondition("Email='" + email.Replace("'", "''") + "'", out erMsg);
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        FactoryTranscation.CloseConnection(factory, this._isOpenTransaction, true, true);
                        erMsg = SitePublicFunction.BuildReturnMsg(10004);
                        return false;
                    }
                }

                if (!string.IsNullOrEmpty(mobile))
                {
                    DataTable dt = transUser.QueryByCondition("Mobile='" + mobile.Replace("'", "''") + "'", out erMsg);
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        FactoryTranscation.CloseConnection(factory, this._isOpenTransaction, true, true);
                        erMsg = SitePublicFunction.BuildReturnMsg(10005);
                        return false;
                    }
                }

                if (!isHaveBalance)
                {
                    fields.Add("Balance");
                    values.Add(0);
                }

                if (!isHaveIntegral)
                {
                    fields.Add("Integral");
                    values.Add(0);
                }

                long userId = -1;
                try
                {
                    // erMsg holds whatever the last duplicate-check query left behind. A query
                    // that failed with an exception leaves its text there, and the method then
                    // stops before inserting.
                    if (!string.IsNullOrEmpty(erMsg))
                    {
                        FactoryTranscation.CloseConnection(factory, this._isOpenTransaction, true, true);
                        return false;
                    }
                    
                    userId = factory.Insert("T_Users",
                                    fields,
                                    values);
                }
                catch (Exception e)
                {
                    FactoryTranscation.CloseConnection(factory, this._isOpenTransaction, true, true);
                    erMsg = e.ToString();
                    SitePublicFunction.RecordError(e);
                    return false;
                }

                // A non-positive new id rolls back with code 10007. Otherwise the group link is
                // added on the same transaction, and the method commits only if that succeeds.
                if (userId <= 0)
                {
                    FactoryTranscation.CloseConnection(factory, this._isOpenTransaction, true, true);
                    erMsg = SitePublicFunction.BuildReturnMsg(10007);
                    return false;
                }
                if (!transUser.AddUserToGroup(userId, userGroupId, out erMsg))
                {
                    FactoryTranscation.CloseConnection(factory, this._isOpenTransaction, true, true);
                    return false;
                }
                FactoryTranscation.CloseConnection(factory, this._isOpenTransaction, false, true);
                return true;
            }

            /// <summary>
            /// 删除
            /// </summary>
            /// <param name="userId">会员编号</param>
            public virtual bool DeleteByUserId(long userId, out string erMsg)
            {
                erMsg = string.Empty;

                Shove.DatabaseFactory.Factory factory = FactoryTranscation.OpenConnection(this._factory, true);

                long res = -1;
                try
                {
                    // Removes the user row first, then its group links. A negative result from
                    // either step rolls back both, so neither row is removed alone.
                    res = factory.Delete("T_Users", "Id=" + userId.ToString());

                    if (res < 0)
                    {
                        FactoryTranscation.CloseConnection(factory, this._isOpenTransaction, true, true);
                        erMsg = SitePublicFunction.BuildReturnMsg(10014);
                        return false;
                    }

                    res = factory.Delete("T_UserInUGroup", "UserId=" + userId.ToString());
                }
                catch (Exception e)
                {
                    FactoryTranscation.CloseConnection(factory, this._isOpenTransaction, true, true);
                    erMsg = e.ToString();
                    SitePublicFunction.RecordError(e);
                    return false;
                }

                if (res < 0)
                {
                    FactoryTranscation.CloseConnection(factory, this._isOpenTransaction, true, true);
                    erMsg = SitePublicFunction.BuildReturnMsg(10014);
                    return false;
                }

                FactoryTranscation.CloseConnection(factory, this._isOpenTransaction, false, true);

                return true;
            }

            /// <summary>
            /// 更新
            /// </summary>
            /// <param name="fields">字段</param>
            /// <param name="values">值</param>
            /// <param name="userId">编号</param>
            /// <param name="erMsg">错误信息</param>
            public virtual bool UpdateByUserId(Factory.FieldCollect fields, Factory.FieldValueCollect values, long userId, out string erMsg)
            {
                erMsg = string.Empty;

                string userName = string.Empty;
                string email = string.Empty;
                string mobile = string.Empty;

                DataTable dt = null;

                // Finds the name, email and mobile values so they can be checked for clashes with
                // other users.
                for (int i = 0; i < fields.Count; i++)
                {
                    if (fields[i].ToString().ToLower() == "name" || fields[i].ToString().ToLower() == "[name]")
                    {
                        userName = values[i].ToString();
                    }
                    else if (fields[i].ToString().ToLower() == "email" || fields[i].ToString().ToLower() == "[email]")
                    {
                        email = values[i].ToString();
                    }
                    else if (fields[i].ToString().ToLower() == "mobile" || fields[i].ToString().ToLower() == "[mobile]")
                    {
                        mobile = values[i].ToString();
                    }
                }

                long userGroupId = -1;

                // TypeId stays in fields, so the T_Users update below writes it as a column as
                // well. The value found here additionally drives the group link update.
                for (int i = 0; i < fields.Count; i++)
                {
                    if (fields[i].ToLower() == "typeid" || fields[i].ToLower() == "[typeid]")
                    {
                        userGroupId = _Convert.StrToLong(values[i].ToString(), -1);
                    }
                }

                Factory factory = FactoryTranscation.OpenConnection(this._factory, true);
                SiteFrontBaseLogic.User transUser = new SiteFrontBaseLogic.User(factory, true);

                // Each uniqueness check excludes the user's own id, so saving an unchanged name,
                // email or mobile is accepted. A clash returns false with the same codes as
                // registration.
                if (!string.IsNullOrEmpty(userName))
                {
                    dt = transUser.QueryByCondition("Name='" + userName.Replace("'", "''") + "' and Id != " + userId, out erMsg);
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        FactoryTranscation.CloseConnection(factory, this._isOpenTransaction, true, true);
                        erMsg = SitePublicFunction.BuildReturnMsg(10003);
                        return false;
                    }
                }

                if (!string.IsNullOrEmpty(email))
                {
                    dt = transUser.QueryByCondition("Email='" + email.Replace("'", "''") + "' and Id != " + userId, out erMsg);
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        FactoryTranscation.CloseConnection(factory, this._isOpenTransaction, true, true);
                        erMsg = SitePublicFunction.BuildReturnMsg(10004);
                        return false;
                    }
                }

                if (!string.IsNullOrEmpty(mobile))
                {
                    dt = transUser.QueryByCondition("Mobile='" + mobile.Replace("'", "''") + "' and Id != " + userId, out erMsg);
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        FactoryTranscation.CloseConnection(factory, this._isOpenTransaction, true, true);
                        erMsg = SitePublicFunction.BuildReturnMsg(10005);
                        return false;
                    }
                }

                long res = -1;
                try
                {
                    res = factory.Update("T_Users", fields, values, "Id=" + userId.ToString());
                }
                catch (Exception e)
                {
                    FactoryTranscation.CloseConnection(factory, this._isOpenTransaction, true, true);
                    erMsg = e.ToString();
                    SitePublicFunction.RecordError(e);
                    return false;
                }

                // A negative result is reported as 10015. Zero rows changed still counts as
                // success.
                if (res < 0)
                {
                    FactoryTranscation.CloseConnection(factory, this._isOpenTransaction, true, true);
                    erMsg = SitePublicFunction.BuildReturnMsg(10015);
                    return false;
                }

                // The T_UserInUGroup link changes only for a positive group id. If that fails, the
                // user update is rolled back as well.
                if (userGroupId > 0)
                {
                    if (transUser.UpdateUserInGroupByUserId(userId, new Factory.FieldCollect("GroupId"), new Factory.FieldValueCollect(userGroupId), out erMsg) == false)
                    {
                        FactoryTranscation.CloseConnection(factory, this._isOpenTransaction, true, true);
                        return false;
                    }
                }
                FactoryTranscation.CloseConnection(factory, this._isOpenTransaction, false, true);

                return true;
            }

            /// <summary>
            /// 查询
            /// </summary>
            /// <param name="userId">编号</param>
            /// <param name="erMsg">错误信息</param>
            /// <returns>查询结果</returns>
            public virtual DataRow QueryByUserId(long userId, out string erMsg)
            {
                erMsg = string.Empty;

                // Creates a second User on the same factory and transaction setting, then runs the
                // lookup through it. Any error from the query is left in erMsg.
                SiteFrontBaseLogic.User transUser = new SiteFrontBaseLogic.User(this._factory, this._isOpenTransaction);
                DataTable dt = transUser.QueryByCondition("Id=" + userId.ToString(), out erMsg);

                if (dt == null || dt.Rows.Count == 0)
                {
                    return null;
                }

                return dt.Rows[0];
            }

            /// <summary>
            /// 查询
            /// </summary>
            /// <param name="userName">账户</param>
            /// <param name="erMsg">错误信息</param>
            /// <returns>查询结果</returns>
            public virtual DataRow QueryByName(string userName, out string erMsg)
            {
                erMsg = string.Empty;

                // A null name is treated as empty. The name is quoted with its single quotes
                // doubled, and the first matching row, or null, is returned.
                DataTable dt = this.QueryByCondition("Name='" + (userName ?? string.Empty).Replace("'", "''") + "'", out erMsg);

                if (dt == null || dt.Rows.Count == 0)
                {
                    return null;
                }

                return dt.Rows[0];
            }

            /// <summary>
            ///  按条件查询
            /// </summary>
            /// <param name="condition">条件</param>
            /// <param name="erMsg">返回码</param>
            /// <returns>查询结果</returns>
            public virtual DataTable QueryByCondition(string condition, out string erMsg)
            {
                erMsg = string.Empty;
                // condition is used as raw SQL WHERE text for T_Users with all columns. Callers
                // must double any single quotes themselves.
                Factory factory = FactoryTranscation.OpenConnection(this._factory, this._isOpenTransaction);

                DataTable dt = null;
                try
                {
                    dt = factory.Open("T_Users",
                                        null,
                                        condition,
                                        "",
                                        0, 0);
                }
                catch (Exception e)
                {
                    // On an exception erMsg gets the full exception text and the result is null.
                    // Success can still return an empty table, which every caller checks for.
                    FactoryTranscation.CloseConnection(factory, this._isOpenTransaction, true, this._isOpenTransaction);
                    erMsg = e.ToString();
                    SitePublicFunction.RecordError(e);
                    return null;
                }

                FactoryTranscation.CloseConnection(factory, this._isOpenTransaction, false, this._isOpenTransaction);

                return dt;
            }
        }
    }
}
