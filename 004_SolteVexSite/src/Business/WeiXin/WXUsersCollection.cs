/*
 * Manages WeChat follower rows in T_WXUsers: insert, query, delete together with their messages
 * and attention records, bulk update, counts and group moves. Queries read only Id and then load
 * full objects through WXUsers.Create(ids). RereshUsers uses the OpenId of the stored user with
 * the highest Id as the starting point of the follower list. It passes each returned OpenId in
 * turn to AddOrUpdateByOpenID, which fetches the profile, maps location and group to local ids,
 * saves the head image, and updates or inserts the user. Because the class is a DBFactory, each
 * database method opens and closes this instance's own factory.
 */
using System;
using System.Collections.Generic;
using System.Web;
using Shove;
using Shove.DatabaseFactory;
using SolteVex.Site.Cache;
using SolteVex.Site.Log;
using SolteVex.Site.Service;
using SolteVex.Site.Service.Base;
using System.Data.SqlClient;
using System.Data;
using System.Collections;
using System.Text;
using Microsoft.SqlServer.Server;
using SolteVex.Site.Business.Navigate.Others;

namespace SolteVex.Site.Business.WeiXin
{
    /// <summary>
    /// Inheriting DBFactory gives each instance its own OpenFactory, Factory and CloseFactory.
    /// Every database method here uses them in open, act, close order.
    /// </summary>
    public class WXUsersCollection : DBFactory, SolteVex.Site.Service.Base.ICollection<WXUsers>
    {

        #region Constructor
        /// <summary>
        /// Protected, so instances come only from Create. Nothing is set up here, because each
        /// method opens the factory itself.
        /// </summary>
        protected WXUsersCollection()
        {

        }

        #endregion

        #region 静态方法

        public static WXUsersCollection Create()
        {
            return new WXUsersCollection();
        }

        #region Add

        /// <summary>
        /// 添加
        /// </summary>
        /// <param name="t">新建对象</param>
        /// <param name="erMsg">错误信息</param>
        /// <returns>对象</returns>
        public WXUsers Add(WXUsers t, out string erMsg)
        {
            erMsg = string.Empty;
            // Validation is left to the entity's VerifyAdd. A refused object returns null with its
            // message in erMsg.
            if (!t.VerifyAdd(out erMsg))
            {
                return null;
            }

            #region 初始化数据
            // The fifteen names pair with the fifteen values below by position, so both lists must
            // change together. DateTime is sent as a formatted string and Status as its integer
            // value.
            Shove.DatabaseFactory.Factory.FieldCollect fields = new Shove.DatabaseFactory.Factory.FieldCollect(new string[]{
                      "Name",
                 "OpenId",
                 "GroupId",
                 "DateTime",
                 "Sex",
                 "CountryId",
                 "ProvinceId",
                 "CityId",
                 "Image",
                 "Status",
                 "NoReadMessage",
                 "ReadMessage",
                 "Language",
                 "UserFrom",
                 "LastLocation"});
            Shove.DatabaseFactory.Factory.FieldValueCollect values = new Shove.DatabaseFactory.Factory.FieldValueCollect(new object[]{
                                    t.Name,
                                    t.OpenId,
                                    t.GroupId,
                                    SitePublicFunction.FormatDateTimeToString(t.DateTime),
                                    t.Sex,
                                    t.CountryId,
                                  t.ProvinceId,
                                  t.CityId,
                                  t.Image,
                                  (int)t.Status,
                                  t.NoReadMessage,
                                  t.ReadMessage,
                                  t.Language,
                                  t.UserFrom,
                                  t.LastLocation});
            #endregion

            long count = -1;
            if (!this.OpenFactory(false))
            {
                erMsg = SitePublicFunction.BuildReturnMsg((int)SitePublicEnum.ReturnCode.打开数据库连接失败);
                return null;
            }
            try
            {
                count = Factory.Insert("T_WXUsers", fields, values);
            }
            catch (Exception e)
            {
                this.CloseFactory(true);
                erMsg = e.Message;
                SitePublicFunction.RecordError(e);
                return null;
            }
            // The insert's return value is stored as the new row id before it is checked. A failed
            // insert therefore leaves t.ID at 0 or below and returns null.
            t.ID = count;
            if (count <= 0)
            {
                this.CloseFactory(true);
                return null;
            }

            this.CloseFactory(false);
            return t;
        }

        #endregion



        /// <summary>
        /// 同步所有会员信息
        /// </summary>
        public bool RereshUsers(out string erMsg)
        {
            erMsg = string.Empty;
            string nextOpenId = string.Empty;
            // Reads a single row ordered by Id descending. With an empty table the starting OpenId
            // stays empty.
            List<WXUsers> listUserAdd = this.ChildrensByObject(string.Empty, "[Id] desc", 0, 1, out erMsg);
            if (listUserAdd.Count > 0)
            {
                nextOpenId = listUserAdd[0].OpenId;
            }
            Shove.Gateways.Weixin.Gongzhong.FansListInformation fI = null;
            try
            {
                // The OpenId of the stored user with the highest Id is passed to the gateway as
                // the starting OpenId of the fans list.
                fI = Shove.Gateways.Weixin.Gongzhong.Information.GetFansList(nextOpenId, ref erMsg);
            }
            catch (Exception ex)
            {
                erMsg = ex.Message;
                RuntimeLog.Write.Error("同步获取微信会员失败", ex);
                return false;
            }

            // A null list without an exception counts as success.
            if (fI != null)
            {
                List<string> usersOpenId = fI.Data;
                // Users are processed one at a time in list order, and the first failure ends the
                // run. Users saved before that failure stay saved.
                for (int i = 0; i < usersOpenId.Count; i++)//不能使用多线程
                {
                    if (!this.AddOrUpdateByOpenID(usersOpenId[i], string.Empty, out erMsg))
                    {
                        RuntimeLog.Write.Error("同步获取微信会员失败,原因:" + erMsg);
                        return false;
                    }
                }
            }
            return true;
        }

        public bool AddOrUpdateByOpenID(string opendId, string location, out string erMsg)
        {
            erMsg = string.Empty;
            // Private/WeiXin/Head is created only in the call that also creates Private/WeiXin. If
            // creating either folder fails, the call returns false with erMsg empty.
            string Folder = AppDomain.CurrentDomain.BaseDirectory + "Private/WeiXin";
            if (!System.IO.Directory.Exists(Folder))
            {
                try
                {
                    System.IO.Directory.CreateDirectory(Folder);
                }
                catch (Exception e)
                {
                    SitePublicFunction.RecordError(e);
                    return false;
                }
                Folder = AppDomain.CurrentDomain.BaseDirectory + "Private/WeiXin/Head";
                if (!System.IO.Directory.Exists(Folder))
                {
                    try
                    {
                        System.IO.Directory.CreateDirectory(Folder);
                    }
                    catch (Exception e)
                    {
                        SitePublicFunction.RecordError(e);
                        return false;
                    }
                }
            }
            // When option 11163 reads 2, the call returns true before any WeChat request or
            // database work.
            if (SolteVex.Site.Service.Option.GetInt(11163) == 2)
            {
                return true;
            }
            long countryId = -1;
            long proinvceId = -1;
            long cityId = -1;
            long groupId = -1;
            string wheresql = string.Empty;

            Shove.Gateways.Weixin.Gongzhong.UserInformation uInfo = null;
            try
            {
                uInfo = Shove.Gateways.Weixin.Gongzhong.Information.GetUserInformation(opendId, string.Empty, ref erMsg);
            }
            catch (Exception e)
            {
                erMsg = "调用获取微信会员信息接口失败";
                RuntimeLog.Write.Error(erMsg, e);
                return false;
            }
            // erMsg is filled by the gateway call, and only its first comma-separated part is
            // compared.
            if (erMsg.Split(',')[0] == "50002")//会员不存在，被拉黑 50002
            {
                return true;
            }
            // Any other case without profile data is logged with the OpenId and treated as a
            // failure.
            if (uInfo == null)
            {
                SitePublicFunction.RecordMsg("获取会员信息失败,OPENID:" + opendId + ",原因:" + erMsg);
                return false;
            }
            int sex = Shove._Convert.StrToInt(uInfo.Sex, 0);
            string headimgurl = string.Empty;

            List<SolteVex.Site.Business.Navigate.Others.Country> listCountry;

            // Names are matched as a LIKE contains-match after single quotes are doubled, and the
            // first returned row wins. No match leaves the id at -1.
            if (!string.IsNullOrEmpty(uInfo.Country))
            {
                listCountry = SolteVex.Site.Business.Navigate.Others.Country.ChildrensByObject("[Name] like '%" + uInfo.Country.Replace("'", "''") + "%'", string.Empty, 0, 0);
                if (listCountry.Count > 0)
                    countryId = listCountry[0].ID;
            }
            List<Province> listProvince;
            if (!string.IsNullOrEmpty(uInfo.Province))
            {
                listProvince = Province.QueryByObject("[Name] like '%" + uInfo.Province.Replace("'", "''") + "%'", string.Empty, 0, 0);
                if (listProvince.Count > 0)
                    proinvceId = listProvince[0].ID;

            }
            List<City> listCity;
            // The city is looked up only when a province was found, and only among that province's
            // cities. For example, province 12 appends " and Province_Id=12" to the condition.
            if (!string.IsNullOrEmpty(uInfo.City) && proinvceId != -1)
            {
                wheresql = " and Province_Id=" + proinvceId;
                listCity = City.ChildrensByObject("[Name] like '%" + uInfo.City.Replace("'", "''") + "%'" + wheresql, string.Empty, 0, 0);
                if (listCity.Count > 0)
                {
                    cityId = listCity[0].ID;
                }
                else
                {
                    cityId = -1;
                }
            }

            // Maps WeChat's group number to the local WXUserGroup row through its WeiXinGroupId
            // column. The stored GroupId is that local ID, or -1 when nothing matches. This call
            // also replaces erMsg.
            List<WXUserGroup> group = WXUserGroupCollection.Create().ChildrensByObject("[WeiXinGroupId] ="
                    + uInfo.GroupId, string.Empty, 0, 0, out erMsg);
            if (group.Count > 0)
                groupId = group[0].ID;
            // Backslashes are stripped from the head image URL before the download.
            string imgUrl = (string.IsNullOrEmpty(uInfo.Headimgurl)) ? (string.Empty) : (uInfo.Headimgurl.Replace("\\", ""));
            // Subscribe_time is converted with the current time as fallback, formatted to text,
            // and later parsed back into user.DateTime.
            string time = SitePublicFunction.FormatDateTimeToString(Shove._Convert.StrToDateTime(uInfo.Subscribe_time, System.DateTime.Now.ToString()));
            string headimg = imgUrl + "";

            // The saved file is named after the current local time down to five fractional second
            // digits, not after the user.
            string filenamenoex = System.DateTime.Now.ToString("yyyyMMddHHmmss_fffff", System.Globalization.DateTimeFormatInfo.InvariantInfo);//新文件文件名称
            string newimg = AppDomain.CurrentDomain.BaseDirectory + "Private/WeiXin/Head/" + filenamenoex + ".jpg";

            string users_imgsite = string.Empty;


            // A downloaded image is stored as a site-relative path. If the download fails, the
            // remote URL is kept instead. With no URL at all, the default admin image path is
            // used.
            if (!string.IsNullOrEmpty(headimg))
            {
                using (System.Net.WebClient webClient = new System.Net.WebClient())
                {
                    try
                    {
                        webClient.Headers.Add("User-Agent", "Chrome");
                        webClient.DownloadFile(headimg, newimg);
                        users_imgsite = "/Private/WeiXin/Head/" + filenamenoex + ".jpg";
                    }

                    catch (Exception e)
                    {
                        users_imgsite = headimg;
                        RuntimeLog.Write.Error("下载微信会员头像失败：原因:" + e.Message + " 描述:目标资源url：" + headimg + "保存到的地址url：" + newimg + "");
                    }
                }
            }
            else
            {
                users_imgsite = "/Admin/Images/Weixin/getheadimg.jpg";
            }

            // The returned object's ID decides the branch below: above 0 the user is updated,
            // otherwise inserted through Add.
            WXUsers user = WXUsers.Create(opendId);
            // The nickname is encoded to GB2312 bytes, converted to UTF-8 bytes and decoded as
            // UTF-8. Characters GB2312 cannot encode are replaced in the first step.
            user.Name = System.Text.Encoding.UTF8.GetString(System.Text.Encoding.Convert(System.Text.Encoding.GetEncoding("gb2312"), System.Text.Encoding.UTF8, System.Text.Encoding.GetEncoding("gb2312").GetBytes(uInfo.Nickname)));
            user.OpenId = uInfo.Openid;
            user.GroupId = groupId;
            // The follow time is WeChat's subscribe time (the time of the sync when WeChat gives none).
            user.DateTime = DateTime.Parse(time);
            user.Sex = sex;
            user.CountryId = countryId;
            user.ProvinceId = proinvceId;
            user.CityId = cityId;
            user.Image = users_imgsite;
            user.Status = SitePublicEnum.WXUserStatus.已关注;
            user.Language = uInfo.Language;
            // An empty location leaves LastLocation as loaded, so a plain sync does not clear it.
            if (!string.IsNullOrEmpty(location))
                user.LastLocation = location;
            if (user.ID > 0)
            {
                if (!user.Update(out erMsg))
                {
                    RuntimeLog.Write.Error("微信回调,消息:video,记录消息日志失败,原因：" + erMsg);
                    return false;
                }

            }
            else
            {

                // Add returns null on failure, and the check treats that the same as an id below
                // 1.
                user = this.Add(user, out erMsg);
                if (user == null || user.ID < 1)
                {
                    RuntimeLog.Write.Error("微信回调,消息:video,记录消息日志失败,原因：" + erMsg);
                    return false;
                }
            }

            return true;
        }
        #endregion

        #region Other Method

        /// <summary>
        /// 查询
        /// </summary>
        /// <param name="condition">条件</param>
        /// <param name="order">排序</param>
        /// <param name="beginIndex">起始序号</param>
        /// <param name="count">数量，小于等于0则查询全部</param>
        /// <param name="erMsg">错误信息</param>
        /// <returns>查询结果集合</returns>
        public List<WXUsers> ChildrensByObject(string condition, string order, int beginIndex, int pageSize, out string erMsg)
        {
            // Returns null when the factory cannot open, and an empty list on a query error or
            // when no rows match. Only Id is selected, and an Id that does not convert becomes 0
            // before WXUsers.Create loads the full objects.
            erMsg = string.Empty;
            DataTable dt = null;

            if (!this.OpenFactory(false))
            {
                erMsg = SitePublicFunction.BuildReturnMsg((int)SitePublicEnum.ReturnCode.打开数据库连接失败);
                return null;
            }
            try
            {
                dt = Factory.Open("T_WXUsers", new Shove.DatabaseFactory.Factory.FieldCollect(new string[] { "Id" }), condition, order, beginIndex, pageSize);
            }
            catch (Exception e)
            {
                this.CloseFactory(true);
                erMsg = e.Message;
                SitePublicFunction.RecordError(e);
                return new List<WXUsers>();
            }
            this.CloseFactory(false);
            if ((dt == null) || (dt.Rows.Count == 0))
            {
                return new List<WXUsers>();
            }
            int p = 0;
            long[] ids = new long[dt.Rows.Count];
            foreach (DataRow drTemp in dt.Rows)
            {
                ids[p++] = Shove._Convert.StrToLong(drTemp["Id"].ToString(), 0);
            }
            dt.Dispose();

            return WXUsers.Create(ids);
        }

        /// <summary>
        /// 查询
        /// </summary>
        /// <param name="condition">条件</param>
        /// <param name="order">排序</param>
        /// <param name="beginIndex">起始序号</param>
        /// <param name="count">数量，小于等于0则查询全部</param>
        /// <param name="erMsg">错误信息</param>
        /// <returns>查询结果集合</returns>
        public DataTable ChildrensByTable(string condition, string order, int beginIndex, int pageSize, out string erMsg)
        {
            // Returns the raw table with WXUsers.QueryFields, or null on an open failure or query
            // error. The caller owns the table and disposes it.
            erMsg = string.Empty;
            DataTable dt = null;
            if (!this.OpenFactory(false))
            {
                erMsg = SitePublicFunction.BuildReturnMsg((int)SitePublicEnum.ReturnCode.打开数据库连接失败);
                return null;
            }
            try
            {
                dt = Factory.Open("T_WXUsers", new Shove.DatabaseFactory.Factory.FieldCollect(WXUsers.QueryFields), condition, order, beginIndex, pageSize);
            }
            catch (Exception e)
            {
                this.CloseFactory(true);
                erMsg = e.Message;
                SitePublicFunction.RecordError(e);
                return null;
            }
            this.CloseFactory(false);
            return dt;
        }

        #region Remove

        /// <summary>
        /// 清空对象集合
        /// </summary>
        /// <param name="erMsg">错误信息</param>
        /// <returns>True 成功 | False 失败</returns>
        public bool Clear(out string erMsg)
        {
            erMsg = string.Empty;

            // Passes an empty condition through Remove, so the delete and the cascade act on
            // whatever an empty condition selects.
            return this.Remove(string.Empty, out erMsg);
        }
        /// <summary>
        /// 移除对象集合中的某一实例
        /// </summary>
        /// <param name="obj">对象实例</param>
        /// <param name="erMsg">错误信息</param>
        /// <returns>True 成功 | False 失败</returns>
        public bool Remove(WXUsers obj, out string erMsg)
        {
            erMsg = string.Empty;

            // Deletes by the object's ID; for example, ID 5 gives the condition Id=5.
            return this.Remove("Id=" + obj.ID, out erMsg);
        }
        /// <summary>
        /// 移除对象集合中的某一实例
        /// </summary>
        /// <param name="condition">条件</param>
        /// <param name="erMsg">错误信息</param>
        /// <returns>True 成功 | False 失败</returns>
        public bool Remove(string condition, out string erMsg)
        {
            erMsg = string.Empty;
            if (!this.OpenFactory(true))
            {
                erMsg = SitePublicFunction.BuildReturnMsg((int)SitePublicEnum.ReturnCode.打开数据库连接失败);
                return false;
            }

            // Matching users are read before the delete because their ids are needed afterward for
            // the cascade and the cache cleanup.
            List<WXUsers> news = this.ChildrensByObject(condition, string.Empty, 0, 0, out erMsg);

            try
            {
                Factory.Delete("T_WXUsers", condition);
                foreach (WXUsers info in news)
                {
                    // For each removed user, its messages and attention records are deleted by
                    // WXUserId. The first failure closes with true and returns false with that
                    // call's message.
                    if (!WXMessageCollection.Create().Remove("WXUserId="
                        + info.ID, out erMsg) || (!WXTDimAttention.Remove("WXUserId=" + info.ID, out erMsg)))
                    {
                        this.CloseFactory(true);
                        return false;
                    }
                }
            }
            catch (Exception e)
            {
                this.CloseFactory(true);
                erMsg = e.Message;
                SitePublicFunction.RecordError(e);
                return false;
            }

            this.CloseFactory(false);
            // Cache entries are dropped only after the factory has closed with false; for example,
            // user 5 loses WXUsers.5.
            foreach (WXUsers info in news)
            {
                CacheData.Remove("WXUsers." + info.ID);
            }

            return true;
        }

        #endregion
        /// <summary>
        /// Writes caller-built fields and values to every row matching the condition. The affected
        /// row count is not checked, so zero matches still return true, and no cache entries are
        /// removed.
        /// </summary>
        public bool Update(Shove.DatabaseFactory.Factory.FieldCollect fields, Shove.DatabaseFactory.Factory.FieldValueCollect values, string condition, out string erMsg)
        {
            erMsg = string.Empty;
            if (!this.OpenFactory(false))
            {
                erMsg = SitePublicFunction.BuildReturnMsg((int)SitePublicEnum.ReturnCode.打开数据库连接失败);
                return false;
            }
            try
            {
                Factory.Update("T_WXUsers", fields, values, condition);
            }
            catch (Exception e)
            {
                this.CloseFactory(true);
                erMsg = e.Message;
                SitePublicFunction.RecordError(e);
                return false;
            }
            this.CloseFactory(false);

            return true;
        }

        /// <summary>
        /// 统计
        /// </summary>
        /// <param name="condition">条件</returns>
        /// <returns>数量</returns>
        public int BCount(string condition)
        {
            // Goes through the virtual Count, which uses the device type of the current visit.
            return Count(condition);
        }

        /// <summary>
        /// 统计
        /// </summary>
        /// <param name="condition">条件</returns>
        /// <returns>数量</returns>
        public int GroupCount(string condition, string[] groupBy)
        {
            DataTable dt = null;
            string groupField = string.Empty;


            Shove.DatabaseFactory.Factory.FieldCollect columns = new Shove.DatabaseFactory.Factory.FieldCollect(new string[] { "count(1) as [Count]" });
            string[] keys = new string[groupBy == null ? 0 : groupBy.Length];
            if ((groupBy != null) && (groupBy.Length > 0))
            {
                for (int i = 0; i < groupBy.Length; i++)
                {
                    // Brackets are trimmed and re-added, so Sex and [Sex] both become [Sex]. The
                    // caller's array is rewritten in place with the bracketed names.
                    keys[i] = (groupBy[i].TrimStart(new char[] { '[' })).TrimEnd(new char[] { ']' });
                    groupBy[i] = "[" + keys[i] + "]";
                    columns.Add(groupBy[i]);
                }
                // The group clause is appended to the condition text; for example, condition
                // Status=1 with [Sex] gives "Status=1 group by [Sex]".
                groupField = " group by " + string.Join(",", groupBy);
            }



            if (!this.OpenFactory(false))
            {
                return 0;
            }

            try
            {
                dt = Factory.Open("t_wxusers", columns, condition + groupField, "", 0, 0);
            }
            catch (Exception e)
            {
                // Query errors are logged and return 0, the same as when no rows come back.
                this.CloseFactory(true);
                RuntimeLog.Write.Error("#Count失败 -->表:t_wxusers -->ID:" + condition + " -->GroupBy:" + groupField
                    + " -->URL:" + HttpContext.Current.Request.Url.ToString(), e);
                return 0;
            }

            if ((dt == null) || (dt.Rows.Count == 0))
            {
                this.CloseFactory(false);
                return 0;
            }
            this.CloseFactory(false);
            return dt.Rows.Count;


        }

        public virtual int Count(string condition)
        {
            // Casts CachePage.CurrentVisitDevice to the device type, so counts follow the device
            // of the current visit.
            return Count((SitePublicEnum.DeviceDataType)CachePage.CurrentVisitDevice, condition);
        }
        public virtual int Count(SitePublicEnum.DeviceDataType deviceType, string condition)
        {
            List<IService> news = this.Count(deviceType, condition, null);
            if ((news == null) || (news.Count == 0))
            {
                return 0;
            }
            // Without groupBy, the first result carries the total in its Count property. No result
            // gives 0.
            return news[0].GetPropertyToInteger("Count");
        }

        /// <summary>
        /// 统计
        /// </summary>
        /// <param name="condition">条件</param>
        /// <param name="groupBy">分组方式</param>
        /// <returns>数量集合</returns>
        public List<IService> Count(string condition, string[] groupBy)
        {
            return Count((SitePublicEnum.DeviceDataType)CachePage.CurrentVisitDevice, condition, groupBy);
        }
        /// <summary>
        /// 统计
        /// </summary>
        /// <param name="condition">条件</param>
        /// <param name="groupBy">分组方式</param>
        /// <returns>数量集合</returns>
        public List<IService> Count(SitePublicEnum.DeviceDataType deviceType, string condition, string[] groupBy)
        {
            // The table id is resolved from the table name on each call and passed with device,
            // condition and groupBy to QueryCacheProxy, whose RowCount holds the results.
            long tableId = SolteVex.Site.Business.Navigate.Base.Table.Create("T_WXUsers").ID;
            return SolteVex.Site.Business.Query.QueryCacheProxy.Create(deviceType, tableId, condition, groupBy).RowCount;
        }
        /// <summary>
        /// 转移组
        /// </summary>
        /// <param name="userCondition">用户组条件</param>
        /// <param name="toGroupId">转移到组</param>
        /// <param name="erMsg">错误信息</param>
        /// <returns>True 成功 | False 失败</returns>
        public bool MoveUserGroup(string userCondition, long toGroupId, out string erMsg)
        {
            erMsg = string.Empty;
            WXUserGroup g = WXUserGroup.Create((long)toGroupId);
            // The target group must exist; an ID below 1 means it was not found.
            if (g.ID < 1)
            {
                erMsg = "未知会员组";
                return false;
            }

            // Loads every matching user (page size 0) and updates them one at a time. The first
            // failed update stops the move, and users already moved keep the new group.
            List<WXUsers> users = WXUsersCollection.Create().ChildrensByObject(userCondition, String.Empty, 0, 0, out erMsg);
            foreach (WXUsers user in users)
            {
                // GroupId holds the local WXUserGroup ID, the same kind of value
                // AddOrUpdateByOpenID stores.
                user.GroupId = toGroupId;
                if (!user.Update(out erMsg))
                {
                    return false;
                }
            }

            return true;
        }
        #endregion
    }
}
