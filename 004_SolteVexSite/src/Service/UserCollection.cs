/*
 * Stores, reads, updates and deletes site users in the T_Users table, and builds report tables
 * from users, orders, login logs and visit counts. Every method uses the inherited factory the
 * same way: OpenFactory, then work through this.Factory inside try, then CloseFactory(true) on any
 * failure path or CloseFactory(false) on success, so each call opens and closes on its own. An
 * instance made with a UserGroup narrows user queries, updates, deletes and counts to that group
 * by appending a TypeId filter to the caller's SQL condition text. The report methods return
 * DataTables whose extra columns are added and filled row by row after the base query.
 */
using System;
using SolteVex.Site.Business;
using System.Data;
using Shove.DatabaseFactory;
using SolteVex.Site.Log;
using FieldCollect = Shove.DatabaseFactory.Factory.FieldCollect;
using FieldValueCollect = Shove.DatabaseFactory.Factory.FieldValueCollect;

namespace SolteVex.Site.Service
{    
    /// <summary>
    /// UserCollection 的类注释。
    /// </summary>
    public class UserCollection : Base.DBFactory, Base.ICollection<User>
    {
        /// <summary>
        /// Optional group filter, set only by the group-taking constructor. When it is not null,
        /// ChildrensByObject, ChildrensByTable, Update, Remove and Count append TypeId=&lt;ID&gt;
        /// to their condition. Add, Sum and the report methods do not read it.
        /// </summary>
        private UserGroup m_UserGroup;

        /// <summary>
        /// Constructors are protected, so instances come from the Create factories. This one leaves
        /// m_UserGroup null, so queries see users of every group.
        /// </summary>
        protected UserCollection()
        {
            
        }

        /// <summary>
        /// Keeps the group so that later calls only touch users whose TypeId equals userGroup.ID. A
        /// null argument behaves like the parameterless constructor.
        /// </summary>
        protected UserCollection(UserGroup userGroup)
        {
            
            m_UserGroup = userGroup;
          
        }

        /// <summary>
        /// Returns an unfiltered collection. The report methods use Create() to count users across
        /// all groups.
        /// </summary>
        public static UserCollection Create()
        {
            return new UserCollection();
        }

        public static UserCollection Create(UserGroup userGroup)
        {
            return new UserCollection(userGroup);
        }

        #region ICollection Members

        /// <summary>
        /// Inserts a new user and its group link, and returns the same object with ID filled in, or
        /// null with erMsg set when a step fails. The steps run in a fixed order: validation, group
        /// defaulting, field preparation, then the two inserts after OpenFactory(true). Nothing is
        /// written unless validation and the group lookup succeeded.
        /// </summary>
        public User Add(User t, out string erMsg)
        {
            erMsg = string.Empty;
            // VerifyAdd supplies its own message through erMsg, and a rejected user returns before
            // any database work.
            if (!t.VerifyAdd(out erMsg))
            {
                return null;
            }

            // A GroupId of zero or less means no group was chosen, so the default group is looked
            // up and its ID copied in. If there is no default group, the message for code 10006 is
            // returned instead.
            if (t.GroupId <= 0)
            {
                UserGroupCollection UserGroupCollection = Service.UserGroupCollection.Create();
                UserGroup UserGroup = UserGroupCollection.GetDefaultGroup(out erMsg);
                if (UserGroup == null)
                {
                    erMsg = Business.SitePublicFunction.BuildReturnMsg(10006);
                    return null;
                }

                t.GroupId = UserGroup.ID;
            }

            // The registration time is always set here, replacing any DateTime the caller put on
            // the object.
            t.DateTime = DateTime.Now;
            // An empty real name falls back to the login name, so the stored RealityName is never
            // blank.
            if (string.IsNullOrEmpty(t.RealityName))
            {
                t.RealityName = t.Name;
            }

            // Field names and the values list below are matched purely by position, so both lists
            // must keep the same order and length. For example, the ninth name AutoLevelGroup
            // takes the ninth value t.AutoLevelGroup, the TypeId column takes t.GroupId, and
            // isCanLogin takes t.IsLocked.
            FieldCollect fields = new FieldCollect(
                "DateTime", //注册日期
                "Name", //名称
                "RealityName", //真实名称
                "BirthDay", //出生日期
                "QQ", //QQ
                "PostCode", //邮政编码
                "Password", //密码
                "Address", //地址
                "AutoLevelGroup", //是否允许会员级别自动升级
                "Balance", //余额
                "Email", //邮箱地址
                "IsEmailValided", //邮箱地址已验证
                "FreezeMoney", //余额冻结金额
                "Image", //头像
                "Integral", //积分
                "isCanLogin", //会员登录权限
                "LastLoginIp", //IP
                "LastLoginTime", //最后登陆时间
                "LoginCount", //登陆次数
                "Telephone", //电话号码
                "Mobile", //手机号码
                "IsMobileValided", //手机号码已验证
                "Sex", //性别
                "TypeId",
                "QQKey", //QQKey
                "SinaKey", //SinaKey
                "AlipayKey",
                "ProvinceId",
                "CityId",
                "AreaId");

            // Both dates are turned into text with FormatDateTimeToString, the same helper the
            // report methods use when they build [DateTime] ranges.
            FieldValueCollect values = new FieldValueCollect(
                Business.SitePublicFunction.FormatDateTimeToString(t.DateTime),
                t.Name,
                t.RealityName,
                Business.SitePublicFunction.FormatDateTimeToString(t.BirthDay),
                t.QQ,
                t.PostCode,
                t.Password,
                t.Address,
                t.AutoLevelGroup,
                t.Balance,
                t.Email,
                t.IsEmailValided,
                t.FreezeMoney,
                t.Image,
                t.Integral,
                t.IsLocked,
                t.LastLoginIp,
                t.LastLoginTime,
                t.LoginCount,
                t.Telephone,
                t.Mobile,
                t.IsMobileValided,
                t.Sex,
                t.GroupId,
                t.QQKey,
                t.SinaKey,
                t.AlipayKey,
                t.ProvinceId,
                t.CityId,
                t.AreaId);

            // Add opens with true, as Remove does, while the read methods open with false. If the
            // open fails, the message for code 1 is returned.
            if (!this.OpenFactory(true))
            {
                erMsg = Business.SitePublicFunction.BuildReturnMsg(1);
                return null;
            }

            try
            {
                // Insert returns the new row's ID. A value of zero or less counts as failure: the
                // factory is closed with true and erMsg is left as it was.
                t.ID = this.Factory.Insert("T_Users", fields, values);

                if (t.ID <= 0)
                {
                    this.CloseFactory(true);
                    return null;
                }

                // Links the user to its group in T_UserInUGroup. This insert must follow the user
                // insert because it needs t.ID. A negative result closes with true and reports
                // code 10008.
                if (Factory.Insert("T_UserInUGroup", new FieldCollect("UserId", "GroupId"), new FieldValueCollect(t.ID, t.GroupId)) < 0)
                {
                    this.CloseFactory(true);
                    erMsg = Business.SitePublicFunction.BuildReturnMsg(10008);
                    return null;
                }

            }
            catch (Exception ex)
            {
                // An exception is recorded through RecordError and reaches the caller only as a
                // null result with an empty erMsg.
                this.CloseFactory(true);
                erMsg = string.Empty;
                Business.SitePublicFunction.RecordError(ex);
                return null;
            }
            if (t.ID <= 0)
            {
                this.CloseFactory(true);
                return null;
            }

            // On success the factory closes with false, and the caller gets the same User instance
            // with ID and GroupId set.
            this.CloseFactory(false);
            return t;
        }
        /// <summary>
        /// Loads one page of users as User objects, with the condition given as raw SQL text. With
        /// a group set, condition "Sex=1" and group ID 5 become "Sex=1 and TypeId=5", and an empty
        /// condition becomes just "TypeId=5". Remove calls this with beginIndex 0 and pageSize 0 to
        /// get the users it deletes.
        /// </summary>
        public System.Collections.Generic.List<User> ChildrensByObject(string condition, string order, int beginIndex, int pageSize, out string erMsg)
        {
            erMsg = string.Empty;
            DataTable dt = null;

            if (m_UserGroup != null)
            {
                condition += string.IsNullOrEmpty(condition) ? "TypeId=" + m_UserGroup.ID : " and TypeId=" + m_UserGroup.ID;
            }
            // Reads open with false. An open failure returns null rather than an empty list, so
            // callers must tell the two cases apart.
            if (!this.OpenFactory(false))
            {
                erMsg = Business.SitePublicFunction.BuildReturnMsg(1);
                return null;
            }

            try
            {
                dt = this.Factory.Open("T_Users", new FieldCollect(User.QueryFields), condition, order, beginIndex, pageSize);
            }
            catch (Exception ex)
            {
                // On a query exception, the exception's own message goes back in erMsg and null is
                // returned.
                this.CloseFactory(true);
                erMsg = ex.Message;
                Business.SitePublicFunction.RecordError(ex);
                return null;
            }

            // The factory is closed before the rows are converted into User objects.
            this.CloseFactory(false);

            System.Collections.Generic.List<User> myReturn = new System.Collections.Generic.List<User>();
            // A null table yields an empty list, not null; null is kept for open or query
            // failures.
            if (dt == null)
            {
                return myReturn;
            }

            foreach (DataRow _DataRow in dt.Rows)
            {
                // Each row becomes one User through User.Create, in the order the query returned
                // them.
                myReturn.Add(User.Create(_DataRow));
            }
            // The table is disposed once converted; the returned list holds only the User objects.
            dt.Dispose();

            return myReturn;
        }
        /// <summary>
        /// Returns T_Users rows with the same QueryFields columns, group filter and paging as
        /// ChildrensByObject, but as the raw DataTable. The caller owns the table, and null means
        /// an open or query failure.
        /// </summary>
        public DataTable ChildrensByTable(string condition, string order, int beginIndex, int pageSize, out string erMsg)
        {
            erMsg = string.Empty;
            DataTable dt = null;

            if (m_UserGroup != null)
            {
                condition += string.IsNullOrEmpty(condition) ? "TypeId=" + m_UserGroup.ID : " and TypeId=" + m_UserGroup.ID;
            }
            if (!this.OpenFactory(false))
            {
                erMsg = Business.SitePublicFunction.BuildReturnMsg(1);
                return null;
            }

            try
            {
                dt = this.Factory.Open("T_Users", new FieldCollect(User.QueryFields), condition, string.Empty, beginIndex, pageSize);
            }
            catch (Exception ex)
            {
                this.CloseFactory(true);
                erMsg = ex.Message;
                Business.SitePublicFunction.RecordError(ex);
                return null;
            }

            this.CloseFactory(false);
            return dt;
        }

        /// <summary>
        /// Updates the T_Users rows that match condition after the group filter is appended; fields
        /// and values are paired by position as in Add. A true result means the update ran without
        /// throwing; it carries no row count.
        /// </summary>
        public bool Update(FieldCollect fields, FieldValueCollect values, string condition, out string erMsg)
        {
            erMsg = string.Empty;

            if (m_UserGroup != null)
            {
                condition += string.IsNullOrEmpty(condition) ?  "TypeId=" + m_UserGroup.ID : " and TypeId=" + m_UserGroup.ID;
            }
            if (!this.OpenFactory(false))
            {
                erMsg = Business.SitePublicFunction.BuildReturnMsg(1);
                return false;
            }

            try
            {
                this.Factory.Update("T_Users", fields, values, condition);
            }
            catch (Exception ex)
            {
                this.CloseFactory(true);
                erMsg = ex.Message;
                Business.SitePublicFunction.RecordError(ex);
                return false;
            }
            this.CloseFactory(false);
            return true;
        }
        /// <summary>
        /// Removes every user this collection can see. The empty condition leaves only the group
        /// filter, so with m_UserGroup set only that group's users go; without a group, no filter
        /// is added at all.
        /// </summary>
        public bool Clear(out string erMsg)
        {
            erMsg = string.Empty;
            return this.Remove(string.Empty, out erMsg);
        }
        /// <summary>
        /// Removes one user by its Id. The group filter is still appended, so a user outside this
        /// collection's group is left in place.
        /// </summary>
        public bool Remove(User obj, out string erMsg)
        {
            erMsg = string.Empty;
            return this.Remove("Id=" + obj.ID, out erMsg);
        }
        /// <summary>
        /// Deletes the users matching condition together with their dependent data. It opens with
        /// true, as Add does.
        /// </summary>
        public bool Remove(string condition, out string erMsg)
        {
            erMsg = string.Empty;
            if (m_UserGroup != null)
            {
                condition +=  string.IsNullOrEmpty(condition) ? "TypeId=" + m_UserGroup.ID : " and TypeId=" + m_UserGroup.ID;
            }
            if (!this.OpenFactory(true))
            {
                erMsg = Business.SitePublicFunction.BuildReturnMsg(1);
                return false;
            }

            try
            {
                // Loads the users to delete first, so that each user's own collections can be
                // cleared. The condition already carries the group filter here, and
                // ChildrensByObject appends it again, which selects the same rows.
                System.Collections.Generic.List<User> us = ChildrensByObject(condition, string.Empty, 0, 0,out erMsg);
                // For each user, the group link is deleted before the user row. The child
                // collections are then cleared in a fixed order: shopping cart, balance detail,
                // integral detail, delivery addresses, orders, favorites, inner letters, CPS.
                foreach (User u in us)
                {
                    this.Factory.Delete("T_UserInUGroup", "UserId=" + u.ID);
                    this.Factory.Delete("T_Users", "Id=" + u.ID);

                    //移除购物车
                    if (!u.ShoppingCart.Clear(out erMsg))
                    {
                        // The first Clear that fails closes the factory with true and returns
                        // false, leaving that Clear's message in erMsg. Users handled earlier in
                        // the loop are not revisited.
                        this.CloseFactory(true);
                        return false;
                    }

                    //移除余额明细
                    if (!u.UserBalanceDetail.Clear(out erMsg))
                    {
                        this.CloseFactory(true);
                        return false;
                    }

                    //移除积分明细
                    if (!u.UserIntegralDetail.Clear(out erMsg))
                    {
                        this.CloseFactory(true);
                        return false;
                    }

                    //移除收货地址
                    if (!u.UserDeliveryAddress.Clear(out erMsg))
                    {
                        this.CloseFactory(true);
                        return false;
                    }

                    //移除产品订单
                    if (!u.Order.Clear(out erMsg))
                    {
                        this.CloseFactory(true);
                        return false;
                    }

                    //移除收藏
                    if (!u.Favorite.Clear(out erMsg))
                    {
                        this.CloseFactory(true);
                        return false;
                    }

                    //移除站内信
                    if (!u.InnerLetter.Clear(out erMsg))
                    {
                        this.CloseFactory(true);
                        return false;
                    }
                    //移除CPS
                    if (!u.CPS.Clear(out erMsg))
                    {
                        this.CloseFactory(true);
                        return false;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception ends the whole removal, with the exception message in erMsg.
                this.CloseFactory(true);
                erMsg = ex.Message;
                Business.SitePublicFunction.RecordError(ex);
                return false;
            }

            // Reached only when every matching user and all of its collections were processed.
            this.CloseFactory(false);
            return true;
        }

        /// <summary>
        /// 用户消费排行榜统计
        /// </summary>
        /// <param name="condition">查询条件</param>
        /// <param name="beginIndex">起始查询下标</param>
        /// <param name="pageSize">获取记录数</param>
        /// <param name="rowCount">总记录数</param>
        /// <returns></returns>
        public DataTable ReportConsumption(string condition, int beginIndex, int pageSize, out int rowCount, out string erMsg)
        {
            //初始化值
            rowCount = 0;
            // Adds up order totals per user over orders whose Status is greater than 1, then adds
            // each user's name and the share of their spending by device. rowCount receives the
            // number of rows in the returned page.
            erMsg = string.Empty;
            DataTable dt = null;


            //条件处理
            FieldCollect fields = new FieldCollect(
                "UserId as Id",
                "sum(TotalMoney) as TotalMoney",
                "sum(ActualTotalMoney) AS ActualTotalMoney",
                "sum(UsedIntegral) AS UsedIntegral",
                "sum(ProduceIntegral) AS ProduceIntegral"
                );

            // The GROUP BY clause is appended to the condition text rather than passed as the
            // order argument. The per-device query below does the same.
            string orderby = " group by UserId";
            // The caller's condition is put in parentheses before the Status test is added, so an
            // OR inside it stays inside. For example, "a=1 or b=2" becomes "(a=1 or b=2) and
            // [Status] > 1", and an empty condition leaves just "[Status] > 1".
            condition = string.IsNullOrEmpty(condition) ? "[Status] > 1" : "(" + condition + ") and [Status] > 1";


            //计算统计比例
            if (!OpenFactory(false))
            {
                erMsg = Business.SitePublicFunction.BuildReturnMsg(1);
                return null;
            }

            try
            {
                // Derived table, aliased A, that joins each order to its user row and group link
                // rows. This lets the aggregate fields and the caller's condition refer to columns
                // from all three tables.
                string _source = @"(
                                   SELECT * from F8_Orders as a
                            LEFT JOIN T_Users as b on b.id=a.UserId
                            LEFT JOIN T_UserInUGroup as c
                            on b.Id=c.UserId 
                    ) as A";

                dt = Factory.Open(_source, fields, condition + orderby, "", beginIndex, pageSize);
                // rowCount counts only the rows of this page, not every user with qualifying
                // orders.
                rowCount = dt.Rows.Count;

                // Four text columns are added after the query; the loop fills Name and the three
                // ratio strings for each row.
                dt.Columns.Add("Name", typeof(string));
                dt.Columns.Add("ConsumeMoneyRatioPC", typeof(string));
                dt.Columns.Add("ConsumeMoneyRatioAPP", typeof(string));
                dt.Columns.Add("ConsumeMoneyRatioMobile", typeof(string));
                dt.AcceptChanges();

                DataTable moneyByDevice = null;
                foreach (DataRow row in dt.Rows)
                {
                    // The user is looked up by the grouped Id, with -1 as the fallback when the Id
                    // text does not parse.
                    row["Name"] = User.Create(Shove._Convert.StrToLong(row["Id"].ToString(), -1)).Name;

                    // A second grouped query runs over the same derived table and condition,
                    // narrowed to this user, and gives the spending per DeviceType.
                    moneyByDevice = Factory.Open(_source, new FieldCollect(
                        "sum(ActualTotalMoney) AS TempMoney",
                        "DeviceType as DeviceType"
                        ), condition +
                        " and UserId =" + row["Id"] + " GROUP BY DeviceType", "", 0, 0);

                    // All three ratios start at 0%, so users without device rows, or with only
                    // other device types, still get a value.
                    row["ConsumeMoneyRatioPC"] = "0%";
                    row["ConsumeMoneyRatioAPP"] = "0%";
                    row["ConsumeMoneyRatioMobile"] = "0%";

                    if (moneyByDevice != null && moneyByDevice.Rows.Count != 0)
                    {
                        foreach (DataRow deviceRow in moneyByDevice.Rows)
                        {
                            int deviceType = Shove._Convert.StrToInt(deviceRow["DeviceType"].ToString(), 0);
                            // This device's share of the user's total ActualTotalMoney, as a
                            // percent. For example, 50 out of a total of 200 gives 50 * 100 / 200
                            // = 25, shown as 25.00%.
                            float result = Shove._Convert.StrToFloat(deviceRow["TempMoney"].ToString(), 0) * 100 / Shove._Convert.StrToFloat(row["ActualTotalMoney"].ToString(), 0);
                            // Only the PC browser, mobile browser and Android app device types are
                            // written; other device types keep their 0% defaults.
                            if (deviceType == (int)MobileOrderFrom.PC_Browser)
                            { row["ConsumeMoneyRatioPC"] = result.ToString("#0.00") + "%"; }
                            else if (deviceType == (int)MobileOrderFrom.Mobile_Browser)
                            { row["ConsumeMoneyRatioMobile"] = result.ToString("#0.00") + "%"; }
                            else if (deviceType == (int)MobileOrderFrom.App_Android)
                            { row["ConsumeMoneyRatioAPP"] = result.ToString("#0.00") + "%"; }
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                this.CloseFactory(true);
                // Unlike the list and update methods, this returns the full exception text, not
                // just the message.
                erMsg = ex.ToString();
                Business.SitePublicFunction.RecordError(ex);
                return null;
            }
            CloseFactory(false);

            return dt;
        }
        /// <summary>
        /// 返点统计
        /// </summary>
        /// <param name="userName">用户名</param>
        /// <param name="begin">起始时间</param>
        /// <param name="end">结束时间</param>
        /// <param name="beginIndex">起始查询下标</param>
        /// <param name="pageSize">获取记录数</param>
        /// <param name="rowCount">总记录数</param>
        /// <param name="erMsg">错误信息</param>
        /// <returns></returns>
        public DataTable ReportRebate(string userName, DateTime begin, DateTime end, int beginIndex, int pageSize, out int rowCount, out string erMsg)
        {
            // Adds up sales quantity and rebate money per business and per month from
            // VF8_OrderDetails within the date range, optionally only for one named user. It then
            // adds user name, group name, year and month columns.
            erMsg = string.Empty;
            rowCount = 0;
            // BETWEEN includes both ends. The bounds are written with FormatDateTimeToString, the
            // same helper Add uses for the stored [DateTime].
            string condition = "[DateTime] BETWEEN '" + Business.SitePublicFunction.FormatDateTimeToString(begin)
                                   + "' AND '" + Business.SitePublicFunction.FormatDateTimeToString(end) + "'";
            if (!string.IsNullOrEmpty(userName))
            {
                // Single quotes in the user name are doubled before the name goes into the SQL
                // literal.
                condition += " AND UserId IN (SELECT Id FROM T_Users WHERE [Name]='" + userName.Replace("'", "''") + "')";
            }

            DataTable dt = null;

            if (!OpenFactory(false))
            {
                erMsg = Business.SitePublicFunction.BuildReturnMsg(1);
                return null;

            }
            try
            {

                // The provider name chooses how [DateTime] is cut down to a year-month value, so
                // rows of the same month group together. GetDataProvider also writes erMsg.
                string sqlType = Business.SitePublicFunction.GetDataProvider(out erMsg);
                string date = string.Empty;
                if (sqlType == "mssql")
                {
                    // Style 120 renders yyyy-mm-dd hh:mi:ss, and nchar(7) keeps the first seven
                    // characters, which are the yyyy-mm part.
                    date = "CONVERT(nchar(7),[DateTime],120)";
                }
                else if (sqlType == "mysql")
                {
                    // MySQL and SQLite produce the same yyyy-mm text with their own format
                    // functions.
                    date = "DATE_FORMAT(DateTime,'%Y-%m')";
                }
                else if (sqlType == "sqlite")
                {
                    date = "strftime('%Y-%m',[DateTime])";
                }
                else
                {
                    // Any other provider groups by the full [DateTime], so rows group per exact
                    // timestamp rather than per month.
                    date = "[DateTime]";
                }

                // dateGroup keeps the bare expression for the GROUP BY. date gets the DateTime
                // alias, which is what the loop below reads as row["DateTime"].
                string dateGroup = date;
                date += string.IsNullOrEmpty(date) ? "" : " as DateTime";

                if (!string.IsNullOrEmpty(condition))
                {
                    if (condition.Contains("Name="))
                    {
                        condition = "WHERE UserId IN (SELECT Id FROM T_Users WHERE " + condition;
                    }
                    else
                    {
                        // The WHERE keyword is added here because this condition is placed inside
                        // the hand-written subquery, not passed to the factory as a condition.
                        condition = "WHERE " + condition;
                    }
                }

                // The whole aggregation is a derived table named a, opened with a null field list
                // and an empty condition, so the paging arguments apply to the grouped rows. The
                // result has Id (the BusinessId), DateTime, SumSalesQuantity and SumRebateMoney.
                dt = Factory.Open("(SELECT BusinessId AS Id," + date + ",sum(Quantity) AS SumSalesQuantity,\r\n" +
                                        "sum(RebateMoney) AS SumRebateMoney \r\n" +
                                        "FROM VF8_OrderDetails " + condition + "\r\n" +
                                        "GROUP BY BusinessId," + dateGroup + ") AS a", null, string.Empty, string.Empty, beginIndex, pageSize);

                // When no rows match, the method closes normally and returns null, not an empty
                // table.
                if (dt == null || dt.Rows.Count == 0)
                {
                    CloseFactory(false);
                    return null;
                }

                // These four columns start empty and are filled in the loop below.
                dt.Columns.Add("UsersName", typeof(string));
                dt.Columns.Add("Year", typeof(int));
                dt.Columns.Add("Month", typeof(int));
                dt.Columns.Add("GroupName", typeof(string));

                foreach (DataRow row in dt.Rows)
                {
                    // The month text is parsed back to a DateTime, with the current time as the
                    // fallback; only its Year and Month are kept.
                    DateTime date1 = Shove._Convert.StrToDateTime(row["DateTime"].ToString(), DateTime.Now.ToString());

                    row["Year"] = date1.Year;
                    row["Month"] = date1.Month;

                    // Name and GroupName come from VT_Users for the business Id. Rows with an
                    // empty Id, or with no match in VT_Users, keep those columns empty.
                    if (!string.IsNullOrEmpty(row["Id"].ToString()))
                    {
                        DataTable userNames = Factory.Open("VT_Users", new FieldCollect("[Name] as Name", "[GroupName] as GroupName"), "[Id]=" + row["Id"].ToString(), "", 0, 0);

                        if (userNames != null && userNames.Rows.Count != 0)
                        {
                            row["UsersName"] = userNames.Rows[0]["Name"].ToString();
                            row["GroupName"] = userNames.Rows[0]["GroupName"].ToString();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure in the query or the per-row lookups is recorded and gives a null
                // table.
                this.CloseFactory(true);
                Business.SitePublicFunction.RecordError(ex);
                return null;
            }
            CloseFactory(false);
            return dt;
        }

        /// <summary>
        /// 交易统计
        /// </summary>
        /// <param name="beginTime">统计起始时间</param>
        /// <param name="endTime">统计结束时间</param>
        /// <param name="beginIndex">起始查询下标</param>
        /// <param name="pageSize">获取记录数</param>
        /// <param name="rowCount">总记录数</param>
        /// <param name="erMsg">错误信息</param>
        /// <returns></returns>
        public DataTable ReportTransaction(DateTime beginTime, DateTime endTime, int beginIndex, int pageSize, out int rowCount, out string erMsg)
        {
            //初始化值
            rowCount = 0;
            // Builds a one-row summary for the period: new users, users who ordered, conversion
            // rate, order count and amount, new versus old user spending, and per-device order
            // shares. An order counts only when Status is greater than 1. The same [DateTime]
            // range condition is applied both to user registration time and to order time.
            erMsg = string.Empty;
            string condition = "[DateTime] between '" + Business.SitePublicFunction.FormatDateTimeToString(beginTime)
                                   + "' and '" + Business.SitePublicFunction.FormatDateTimeToString(endTime) + "'";

            //定义返回表列信息
            DataTable dt = new DataTable();
            // Column types fix how each figure is stored; counts go into Int16 columns, rates are
            // kept as text with a percent sign, and amounts and averages are doubles.
            dt.Columns.Add("Id", typeof(int));
            dt.Columns.Add("Year", typeof(int));
            dt.Columns.Add("Month", typeof(int));
            dt.Columns.Add("Day", typeof(int));
            dt.Columns.Add("NewUsersNum", typeof(Int16));  //今日新会员数
            dt.Columns.Add("TransactionUsersNum", typeof(Int16));  //交易新会员数
            dt.Columns.Add("TransactionRate", typeof(string));  //交易转化率
            dt.Columns.Add("TransactionNum", typeof(Int16));  //交易数
            dt.Columns.Add("NewUsersConsumer", typeof(Int16));  //会员新用户数
            dt.Columns.Add("NewUsersRate", typeof(string));  //新会员占比
            dt.Columns.Add("OldUsersRate", typeof(string));  //老会员占比
            dt.Columns.Add("TotalMoneySum", typeof(double));  //总金额
            dt.Columns.Add("EachConsumer", typeof(double));  //客户单价
            dt.Columns.Add("EachUserMoney", typeof(double));  //人均单价
            dt.Columns.Add("EachUserNum", typeof(double));  //人均单数
            dt.Columns.Add("UsersNum", typeof(double));  //用户总数(统计时间段内)
            dt.Columns.Add("BusinessProbabilityPC", typeof(string));  //电脑端的交易概率
            dt.Columns.Add("BusinessProbabilityAPP", typeof(string));  //APP端交易的概率
            dt.Columns.Add("BusinessProbabilityMobile", typeof(string));  //手机端交易的概率
            dt.AcceptChanges();

            // The single result row is created up front and is attached to the table only after
            // the factory closes on success.
            DataRow row = dt.NewRow();

            //计算统计比例
            if (!OpenFactory(false))
            {
                erMsg = Business.SitePublicFunction.BuildReturnMsg(1);
                return null;
            }

            try
            {
                // Id is always 1, and Year, Month and Day come from the start of the range.
                row["Id"] = 1;
                row["Year"] = beginTime.Year;
                row["Month"] = beginTime.Month;
                row["Day"] = beginTime.Day;

                //指定时间内的注册人数
                row["NewUsersNum"] = Create().Count(condition).ToString();

                //获取全部用户
                long u = Create().Count(string.Empty);

                // Create() above gives an unfiltered collection, so NewUsersNum counts users
                // registered in the range and u counts all users. This query counts distinct
                // buyers: the inner query groups qualifying orders by UserId, and the outer
                // count(*) counts those groups. A missing row gives 0.
                DataTable dtTun = Factory.Open("(SELECT UserId FROM F8_Orders WHERE " + condition + " and Status >1 GROUP BY UserId) AS A", new FieldCollect("count(*) as sumNumber"),
                    string.Empty, string.Empty, 0, 0);
                int tun = (dtTun != null && dtTun.Rows.Count > 0) ? Shove._Convert.StrToInt(dtTun.Rows[0]["sumNumber"].ToString(), 0) : 0;

                //获取有交易的用户名
                row["TransactionUsersNum"] = tun;

                //计算交易转化率
                if (u == 0)
                {
                    // With no users at all, the rate is 0% and no division happens.
                    row["TransactionRate"] = "0%";
                }
                else
                {
                    // Conversion is buyers over all registered users, rounded to two places away
                    // from zero. For example, 3 buyers and 40 users give 7.5, shown as 7.5%
                    // because the default number format drops trailing zeros.
                    double result = (double)tun / u * 100;
                    row["TransactionRate"] = Math.Round(result, 2, MidpointRounding.AwayFromZero) + "%";
                }

                //获取交易订单数量
                long so = OrderCollection.Create().Count(condition + " and Status >1");

                // so is the number of qualifying orders in the range. It is the divisor for the
                // device shares and for the per-order amount.
                row["TransactionNum"] = so;

                //获取指定时间范围内的总交易金额
                double totalMoney = Math.Round(OrderCollection.Create().Sum(new string[] { "ActualTotalMoney" }, condition + " and Status >1", null)[0].GetPropertyToDouble("ActualTotalMoney"), 2, MidpointRounding.AwayFromZero);

                //各终端的交易概率
                if (so > 0)
                {
                    // Each device share is that device's qualifying order count times 100 over so,
                    // formatted with two decimals. The shares are computed only when there is at
                    // least one order.
                    row["BusinessProbabilityPC"] = (OrderCollection.Create().Count(condition + " and Status >1 and DeviceType=" + (int)MobileOrderFrom.PC_Browser) * 100 / so).ToString("#0.00") + "%";
                    row["BusinessProbabilityMobile"] = (OrderCollection.Create().Count(condition + " and Status >1 and DeviceType=" + (int)MobileOrderFrom.Mobile_Browser) * 100 / so).ToString("#0.00") + "%";
                    row["BusinessProbabilityAPP"] = (OrderCollection.Create().Count(condition + " and Status >1 and DeviceType=" + (int)MobileOrderFrom.App_Android) * 100 / so).ToString("#0.00") + "%";
                }
                else
                {
                    // With no orders, all three shares are 0%.
                    row["BusinessProbabilityPC"] = "0%";
                    row["BusinessProbabilityMobile"] = "0%";
                    row["BusinessProbabilityAPP"] = "0%";
                }                                                    

                // Orders by new users: the order must fall in the range, and its UserId must
                // belong to a user whose registration [DateTime] is in the same range.
                row["NewUsersConsumer"] = OrderCollection.Create().Count(condition + " and Status >1 and UserId in (select Id from T_Users where " + condition + ")").ToString();

                //新会员交易金额
                double ncm = OrderCollection.Create().Sum(new string[] { "ActualTotalMoney" }, condition + " and Status >1 and UserId in (select Id from T_Users where " + condition + ")", null)[0].GetPropertyToDouble("ActualTotalMoney");

                if (totalMoney == 0)
                {
                    //总交易金额为0
                    row["NewUsersRate"] = "0%";
                    // A zero total gives 0% for both shares and avoids dividing by zero.
                    row["OldUsersRate"] = "0%";
                }
                else
                {
                    //新会员比例
                    double ncmPercent = ncm / totalMoney * 100;
                    ncmPercent = Math.Round(ncmPercent, 2, MidpointRounding.AwayFromZero);
                    // The new-user share is rounded first and the old-user share is its
                    // complement, so the two always add up to 100. For example, 30 out of 120
                    // gives 25% and 75%.
                    row["NewUsersRate"] = ncmPercent.ToString() + "%";
                    row["OldUsersRate"] = (100 - ncmPercent).ToString() + "%";
                }

                // totalMoney was rounded to two places when it was read, so this value and the
                // averages below use the rounded sum.
                row["TotalMoneySum"] = totalMoney;

                //客单单价
                if (so == 0)
                {
                    // The per-order amount is 0 when there are no orders.
                    row["EachConsumer"] = 0;
                }
                else
                {
                    // For example, 500 over 10 orders gives 50.
                    double result = (double)totalMoney / so;
                    row["EachConsumer"] = Math.Round(result, 2, MidpointRounding.AwayFromZero);
                }

                //人均单价，人均单数
                if ( tun == 0)
                {
                    // Both per-buyer figures are 0 when nobody bought anything.
                    row["EachUserNum"] = 0;
                    row["EachUserMoney"] = 0;
                }
                else
                {
                    // Orders per buyer and money per buyer. For example, 10 orders and 500 from 4
                    // buyers give 2.5 and 125.
                    double result = (double)so  / (double)tun;
                    row["EachUserNum"] = Math.Round(result, 2, MidpointRounding.AwayFromZero);

                    result = (double)totalMoney  / (double)tun;
                    row["EachUserMoney"] = Math.Round(result, 2, MidpointRounding.AwayFromZero);
                }
            }
            catch (Exception ex)
            {
                CloseFactory(true);
                erMsg = ex.Message;
                Business.SitePublicFunction.RecordError(ex);
                return null;
            }
            CloseFactory(false);

            // The row is attached only on success, so an exception leaves no partial row to
            // return.
            dt.Rows.Add(row);
            dt.AcceptChanges();

            if (dt.Rows.Count == 0)
            {
                return null;
            }
            else
            {
                return dt;
            }
        }

        /// <summary>
        /// 常规统计
        /// </summary>
        /// <param name="type">统计类型（日、周、月）</param>
        /// <param name="erMsg">错误信息</param>
        /// <returns></returns>
        public DataTable ReportNormallData(int type, out string erMsg)
        {
            // Builds three rows comparing the current period with the two before it, where type
            // picks day, week or month. Any other type returns null with an invalid-argument
            // message. For each period it counts users seen in T_UsersLog and new registrations,
            // and splits orders between users registered inside the period and users registered
            // before it.
            erMsg = string.Empty;
            // Number of periods and result rows. The loop maps index 0, 1 and 2 to the current,
            // previous and earlier period.
            int sum = 3;
            ///查询条件
            string condition_T = string.Empty; //今日的条件sql
            string condition_Y = string.Empty; //昨日的条件sql
            string condition_F = string.Empty; //前日的条件sql
            string condition_TF = string.Empty; //今日前的条件sql
            string condition_YF = string.Empty; //昨日前的条件sql
            string condition_FF = string.Empty; //前日前的条件sql
            string tag_T = string.Empty;//标示：今日
            string tag_Y = string.Empty;//标示：昨日
            string tag_F = string.Empty;//标示：前日
            DateTime dt_NowDateTime = DateTime.Now;


            if (type == (int)ReportType.Day)
            {
                // Each period condition is a BETWEEN on [DateTime]. The format writes the time
                // part literally, so a start bound is midnight of that day and a closed end bound
                // is 23:59:59; the current period ends at now.
                condition_T = "[DateTime] BETWEEN '" + dt_NowDateTime.ToString("yyyy-MM-ddT00:00:00") +
                                       "' AND '" + Business.SitePublicFunction.FormatDateTimeToString(dt_NowDateTime) + "'";
                condition_Y = "[DateTime] BETWEEN '" + dt_NowDateTime.AddDays(-1).ToString("yyyy-MM-ddT00:00:00") +
                                                      "' AND '" + dt_NowDateTime.AddDays(-1).ToString("yyyy-MM-ddT23:59:59") + "'";
                condition_F = "[DateTime] BETWEEN '" + dt_NowDateTime.AddDays(-2).ToString("yyyy-MM-ddT00:00:00") +
                                                      "' AND '" + dt_NowDateTime.AddDays(-2).ToString("yyyy-MM-ddT23:59:59") + "'";

                // The second set of conditions selects everything strictly before each period's
                // start, and is used to pick out old users.
                condition_TF = "[DateTime] < '" + dt_NowDateTime.ToString("yyyy-MM-ddT00:00:00") + "'";
                condition_YF = "[DateTime] < '" + dt_NowDateTime.AddDays(-1).ToString("yyyy-MM-ddT00:00:00") + "'";
                condition_FF = "[DateTime]< '" + dt_NowDateTime.AddDays(-2).ToString("yyyy-MM-ddT00:00:00") + "'";

                tag_T = "今日";
                tag_Y = "昨日";
                tag_F = "前日";
            }
            else if (type == (int)ReportType.Week)
            {
                int IndexNum = 0;
                // IndexNum numbers the weekday with Monday as 1 and Sunday as 7, so going back
                // IndexNum - 1 days reaches this week's Monday.
                string tempstr = dt_NowDateTime.DayOfWeek.ToString();
                switch (tempstr)
                {
                    case "Monday":
                        IndexNum = 1;
                        break;
                    case "Tuesday":
                        IndexNum = 2;
                        break;
                    case "Wednesday":
                        IndexNum = 3;
                        break;
                    case "Thursday":
                        IndexNum = 4;
                        break;
                    case "Friday":
                        IndexNum = 5;
                        break;
                    case "Saturday":
                        IndexNum = 6;
                        break;
                    case "Sunday":
                        IndexNum = 7;
                        break;
                    default: IndexNum = 0;
                        break;
                }

                 // For example, on a Wednesday IndexNum is 3. This week runs from two days ago at
                 // midnight to now, last week from nine days ago to three days ago (Sunday) at
                 // 23:59:59, and the week before from sixteen days ago to ten days ago.
                 condition_T = "[DateTime] BETWEEN '" + dt_NowDateTime.AddDays(-(IndexNum - 1)).ToString("yyyy-MM-ddT00:00:00") +
                                      "' AND '" + Business.SitePublicFunction.FormatDateTimeToString(dt_NowDateTime) + "'";

                 condition_Y = "[DateTime] BETWEEN '" + dt_NowDateTime.AddDays(-(IndexNum - 1)-7).ToString("yyyy-MM-ddT00:00:00") +
                                                     "' AND '" + dt_NowDateTime.AddDays(-IndexNum).ToString("yyyy-MM-ddT23:59:59") + "'";
                 condition_F = "[DateTime] BETWEEN '" + dt_NowDateTime.AddDays(-(IndexNum - 1) - 14).ToString("yyyy-MM-ddT00:00:00") +
                                                  "' AND '" + dt_NowDateTime.AddDays(-IndexNum-7).ToString("yyyy-MM-ddT23:59:59") + "'";

                 condition_TF = "[DateTime] < '" + dt_NowDateTime.AddDays(-(IndexNum - 1)).ToString("yyyy-MM-ddT00:00:00") + "'";
                 condition_YF = "[DateTime] < '" + dt_NowDateTime.AddDays(-(IndexNum - 1)-7).ToString("yyyy-MM-ddT00:00:00") + "'";
                 condition_FF = "[DateTime]< '" + dt_NowDateTime.AddDays(-(IndexNum - 1)-14).ToString("yyyy-MM-ddT00:00:00") + "'";

                 tag_T = "本周";
                 tag_Y = "上周";
                 tag_F = "上上周";
            }
            else if (type == (int)ReportType.Month)
            {
                // Going back days - 1 days reaches the first of this month. For example, on the
                // 15th that is 14 days back, and 15 days back is the last day of the previous
                // month, which ends the previous-month range.
                int days = (int)dt_NowDateTime.Day;

                condition_T = "[DateTime] BETWEEN '" + dt_NowDateTime.AddDays(-(days - 1)).ToString("yyyy-MM-ddT00:00:00") +
                                                  "' AND '" + Business.SitePublicFunction.FormatDateTimeToString(dt_NowDateTime) + "'";
                condition_Y = "[DateTime] BETWEEN '" + dt_NowDateTime.AddDays(-(days - 1)).AddMonths(-1).ToString("yyyy-MM-ddT00:00:00") +
                                               "' AND '" + dt_NowDateTime.AddDays(-days).ToString("yyyy-MM-ddT23:59:59") + "'";
                // The month before last runs from the first of this month minus two months to one
                // day before the first of the previous month.
                condition_F = "[DateTime] BETWEEN '" + dt_NowDateTime.AddDays(-(days - 1)).AddMonths(-2).ToString("yyyy-MM-ddT00:00:00") +
                                               "' AND '" + dt_NowDateTime.AddDays(-(days - 1)).AddMonths(-1).AddDays(-1).ToString("yyyy-MM-ddT23:59:59") + "'";

                condition_TF = "[DateTime] < '" + dt_NowDateTime.AddDays(-(days - 1)).ToString("yyyy-MM-ddT00:00:00") + "'";
                condition_YF = "[DateTime] < '" + dt_NowDateTime.AddDays(-(days - 1)).AddMonths(-1).ToString("yyyy-MM-ddT00:00:00") + "'";
                condition_FF = "[DateTime]< '" + dt_NowDateTime.AddDays(-(days - 1)).AddMonths(-2).ToString("yyyy-MM-ddT00:00:00") + "'";

                tag_T = "本月";
                tag_Y = "上月";
                tag_F = "上上月";
            }
            else
            {
                erMsg = "无效的参数";
                return null;
            }            
            // Result columns: the period label, distinct logged users, new registrations, then
            // order counts and money for new and for old users. Money is kept as text.
            DataTable dt = new DataTable();
            dt.Columns.Add("TypeTime", typeof(string));
            dt.Columns.Add("UsersOnlineMax", typeof(Int32));
            dt.Columns.Add("UsersNewAdd", typeof(Int32));
            dt.Columns.Add("UsersNewDeal", typeof(Int32));
            dt.Columns.Add("UsersOldDeal", typeof(Int32));
            dt.Columns.Add("UsersNewMoney", typeof(string));
            dt.Columns.Add("UsersOldMoney", typeof(string));
            dt.AcceptChanges();

            if (!OpenFactory(false))
            {
                return null;
            }
            DataRow row = null;
            DataTable dtUse = null;
            string t_Condition = string.Empty;
            string t_Condition2 = string.Empty;
            if (!OpenFactory(false))
            {
                erMsg = Business.SitePublicFunction.BuildReturnMsg(1);
                return null;
            }
            try
            {
                for (int i = 0; i < sum; i++)
                {
                    // Each pass fills one new row and picks the label and both conditions for its
                    // period.
                    row = dt.NewRow();
                    if (i == 0)
                    {
                        row["TypeTime"] = tag_T;
                        t_Condition = condition_T;
                        t_Condition2 = condition_TF;
                    }
                    else if (i == 1)
                    {
                        row["TypeTime"] = tag_Y;
                        t_Condition = condition_Y;
                        t_Condition2 = condition_YF;
                    }
                    else if (i == 2)
                    {
                        row["TypeTime"] = tag_F;
                        t_Condition = condition_F;
                        t_Condition2 = condition_FF;
                    }
                    //统计数据
                    dtUse = Factory.Open("(SELECT UserId FROM T_UsersLog WHERE " + t_Condition + " GROUP BY UserId) AS A", new FieldCollect("count(*) as sumNumber"),
                        string.Empty, string.Empty, 0, 0);
                    // The query above counts distinct UserIds in T_UsersLog during the period;
                    // missing data gives 0.
                    if (dtUse != null && dtUse.Rows.Count > 0)
                    {
                        row["UsersOnlineMax"] = dtUse.Rows[0]["sumNumber"].ToString();
                    }
                    else
                    {
                        row["UsersOnlineMax"] = 0;
                    }

                    // New registrations are T_Users rows whose [DateTime] falls in the period.
                    dtUse = Factory.Open("T_Users", new FieldCollect("count(1) as sumNumber"),
                        t_Condition, string.Empty, 0, 0);
                    if (dtUse != null && dtUse.Rows.Count > 0)
                    {
                        row["UsersNewAdd"] = Shove._Convert.StrToInt(dtUse.Rows[0]["sumNumber"].ToString(), 0);
                    }
                    else
                    {
                        row["UsersNewAdd"] = 0;
                    }

                    // Orders in the period placed by users registered in the same period. A NULL
                    // sum comes back as empty text and is stored as "0".
                    dtUse = Factory.Open("F8_Orders", new FieldCollect("count(*) as sumNumber, sum(ActualTotalMoney) AS sumMoney"),
                        t_Condition + " and UserId IN (SELECT Id FROM T_Users WHERE " + t_Condition + ")", string.Empty, 0, 0);
                    if (dtUse != null && dtUse.Rows.Count > 0)
                    {
                        row["UsersNewDeal"] = Shove._Convert.StrToInt(dtUse.Rows[0]["sumNumber"].ToString(), 0);
                        row["UsersNewMoney"] = string.IsNullOrEmpty(dtUse.Rows[0]["sumMoney"].ToString()) ? "0" : dtUse.Rows[0]["sumMoney"].ToString();
                    }
                    else
                    {
                        row["UsersNewDeal"] = 0;
                        row["UsersNewMoney"] = "0";
                    }

                    // The same order query, except that the users must have registered before the
                    // period started, using the second condition.
                    dtUse = Factory.Open("F8_Orders", new FieldCollect("count(*) as sumNumber, sum(ActualTotalMoney) AS sumMoney"),
                        t_Condition + " and UserId IN (SELECT Id FROM T_Users WHERE " + t_Condition2 + ")", string.Empty, 0, 0);
                    if (dtUse != null && dtUse.Rows.Count > 0)
                    {
                        row["UsersOldDeal"] = Shove._Convert.StrToInt(dtUse.Rows[0]["sumNumber"].ToString(), 0);
                        row["UsersOldMoney"] = string.IsNullOrEmpty(dtUse.Rows[0]["sumMoney"].ToString()) ? "0" : dtUse.Rows[0]["sumMoney"].ToString();
                    }
                    else
                    {
                        row["UsersOldDeal"] = 0;
                        row["UsersOldMoney"] = "0";
                    }
                    // Rows are added in period order, so row 0 is always the current period.
                    dt.Rows.Add(row);
                    dt.AcceptChanges();
                }                
            }
            catch (Exception ex)
            {
                this.CloseFactory(true);
                erMsg = ex.ToString();
                Business.SitePublicFunction.RecordError(ex);
                return null;
            }

            this.CloseFactory(false);
            return dt;
        }

        /// <summary>
        /// 近期访问统计
        /// </summary>
        /// <param name="type">统计类型（日、周、月）</param>
        /// <param name="erMsg">错误信息</param>
        /// <returns></returns>
        public DataTable RecentAccessData(int type, out string erMsg)
        {
            // Builds three rows of visit figures for the current period and the two before it:
            // page views, home and product page views, logged-in visitors, and the percent of
            // visitors who ordered. The first set of conditions filters T_VisitCounts on its Year,
            // Month and Day columns. The second set filters T_UsersLog and F8_Orders on
            // [DateTime].
            erMsg = string.Empty;
            int sum = 3;
            ///查询条件
            string condition_T = string.Empty;
            string condition_Y = string.Empty;
            string condition_F = string.Empty;
            string condition_TF = string.Empty;
            string condition_YF = string.Empty;
            string condition_FF = string.Empty;
            string tag_T = string.Empty;
            string tag_Y = string.Empty;
            string tag_F = string.Empty;
            DateTime dt_NowDateTime = DateTime.Now;


            if (type == (int)ReportType.Day)
            {
                // A day period matches one calendar day exactly on the Year, Month and Day
                // columns.
                condition_T = "[Year]=" + dt_NowDateTime.Year + " and Month=" + dt_NowDateTime.Month + " and Day=" + dt_NowDateTime.Day;
                condition_Y = "[Year]=" + dt_NowDateTime.AddDays(-1).Year + " and Month=" + dt_NowDateTime.AddDays(-1).Month + " and Day=" + dt_NowDateTime.AddDays(-1).Day;
                condition_F = "[Year]=" + dt_NowDateTime.AddDays(-2).Year + " and Month=" + dt_NowDateTime.AddDays(-2).Month + " and Day=" + dt_NowDateTime.AddDays(-2).Day;

                condition_TF = "[DateTime] BETWEEN '" + dt_NowDateTime.ToString("yyyy-MM-ddT00:00:00") +
                                       "' AND '" + Business.SitePublicFunction.FormatDateTimeToString(dt_NowDateTime) + "'";
                condition_YF = "[DateTime] BETWEEN '" + dt_NowDateTime.AddDays(-1).ToString("yyyy-MM-ddT00:00:00") +
                                                      "' AND '" + dt_NowDateTime.AddDays(-1).ToString("yyyy-MM-ddT23:59:59") + "'";
                condition_FF = "[DateTime] BETWEEN '" + dt_NowDateTime.AddDays(-2).ToString("yyyy-MM-ddT00:00:00") +
                                                      "' AND '" + dt_NowDateTime.AddDays(-2).ToString("yyyy-MM-ddT23:59:59") + "'";


                tag_T = "今日";
                tag_Y = "昨日";
                tag_F = "前日";
            }
            else if (type == (int)ReportType.Week)
            {
                int IndexNum = 0;
                string tempstr = dt_NowDateTime.DayOfWeek.ToString();
                switch (tempstr)
                {
                    case "Monday":
                        IndexNum = 1;
                        break;
                    case "Tuesday":
                        IndexNum = 2;
                        break;
                    case "Wednesday":
                        IndexNum = 3;
                        break;
                    case "Thursday":
                        IndexNum = 4;
                        break;
                    case "Friday":
                        IndexNum = 5;
                        break;
                    case "Saturday":
                        IndexNum = 6;
                        break;
                    case "Sunday":
                        IndexNum = 7;
                        break;
                    default: IndexNum = 0;
                        break;
                }

                // The Year, Month and Day columns are packed into one yyyymmdd number, so it
                // compares the same way as the yyyyMMdd text of the bounds. For example, year Y,
                // month 3 and day 7 become Y*10000 + 307. The week boundaries follow the same
                // Monday-based steps as ReportNormallData.
                condition_T = "([Year]*10000+[Month]*100+[Day]) BETWEEN " + dt_NowDateTime.AddDays(1 - IndexNum).ToString("yyyyMMdd")
                                    + " AND " + dt_NowDateTime.ToString("yyyyMMdd");
                condition_Y = "([Year]*10000+[Month]*100+[Day]) BETWEEN " + dt_NowDateTime.AddDays(1 - IndexNum - 7).ToString("yyyyMMdd")
                                    + " AND " + dt_NowDateTime.AddDays(-IndexNum).ToString("yyyyMMdd");
                condition_F = "([Year]*10000+[Month]*100+[Day]) BETWEEN " + dt_NowDateTime.AddDays(1 - IndexNum - 14).ToString("yyyyMMdd")
                                    + " AND " + dt_NowDateTime.AddDays(-IndexNum - 7).ToString("yyyyMMdd");

                // These [DateTime] ranges cover the same days as the week conditions above, with
                // the current week ending at now.
                condition_TF = "[DateTime] BETWEEN '" + dt_NowDateTime.AddDays(1 - IndexNum).ToString("yyyy-MM-ddT00:00:00") +
                                      "' AND '" + Business.SitePublicFunction.FormatDateTimeToString(dt_NowDateTime) + "'";
                condition_YF = "[DateTime] BETWEEN '" + dt_NowDateTime.AddDays(1 - IndexNum - 7).ToString("yyyy-MM-ddT00:00:00") +
                                                     "' AND '" + dt_NowDateTime.AddDays(-IndexNum).ToString("yyyy-MM-ddT23:59:59") + "'";
                condition_FF = "[DateTime] BETWEEN '" + dt_NowDateTime.AddDays(1 - IndexNum - 14).ToString("yyyy-MM-ddT00:00:00") +
                                                  "' AND '" + dt_NowDateTime.AddDays(-IndexNum - 7).ToString("yyyy-MM-ddT23:59:59") + "'";

                tag_T = "本周";
                tag_Y = "上周";
                tag_F = "上上周";
            }
            else if (type == (int)ReportType.Month)
            {
                int days = (int)dt_NowDateTime.Day;

                // Month periods compare Year, Month and Day separately against the first day and
                // the last day of each month.
                condition_T = "[Year]>=" + dt_NowDateTime.AddDays(1 - days).Year + " and [Year]<=" + dt_NowDateTime.Year + " and [Month]>=" + dt_NowDateTime.AddDays(1 - days).Month
                                    + " and [Month]<=" + dt_NowDateTime.Month + " and [Day]>=" + dt_NowDateTime.AddDays(1 - days).Day
                                    + " and [Day]<=" + dt_NowDateTime.Day;
                condition_Y = "[Year]>=" + dt_NowDateTime.AddDays(1 - days).AddMonths(-1).Year + " and [Year]<=" + dt_NowDateTime.AddDays(-days).Year + " and [Month]>=" + dt_NowDateTime.AddDays(1 - days).AddMonths(-1).Month
                                    + " and [Month]<=" + dt_NowDateTime.AddDays(-days).Month + " and [Day]>=" + dt_NowDateTime.AddDays(1 - days).AddMonths(-1).Day
                                    + " and [Day]<=" + dt_NowDateTime.AddDays(-days).Day;
                condition_F = "[Year]>=" + dt_NowDateTime.AddDays(1 - days).AddMonths(-2).Year + " and [Year]<=" + dt_NowDateTime.AddDays(1 - days).AddMonths(-1).AddDays(-1).Year + " and [Month]>=" + dt_NowDateTime.AddDays(1 - days).AddMonths(-2).Month
                                    + " and [Month]<=" + dt_NowDateTime.AddDays(1 - days).AddMonths(-1).AddDays(-1).Month + " and [Day]>=" + dt_NowDateTime.AddDays(1 - days).AddMonths(-2).Day
                                    + " and [Day]<=" + dt_NowDateTime.AddDays(1 - days).AddMonths(-1).AddDays(-1).Day;

                condition_TF = "[DateTime] BETWEEN '" + dt_NowDateTime.AddDays(1 - days).ToString("yyyy-MM-ddT00:00:00") +
                                                  "' AND '" + Business.SitePublicFunction.FormatDateTimeToString(dt_NowDateTime) + "'";
                condition_YF = "[DateTime] BETWEEN '" + dt_NowDateTime.AddDays(1 - days).AddMonths(-1).ToString("yyyy-MM-ddT00:00:00") +
                                               "' AND '" + dt_NowDateTime.AddDays(-days).ToString("yyyy-MM-ddT23:59:59") + "'";
                condition_FF = "[DateTime] BETWEEN '" + dt_NowDateTime.AddDays(1 - days).AddMonths(-2).ToString("yyyy-MM-ddT00:00:00") +
                                               "' AND '" + dt_NowDateTime.AddDays(1 - days).AddMonths(-1).AddDays(-1).ToString("yyyy-MM-ddT23:59:59") + "'";

                tag_T = "本月";
                tag_Y = "上月";
                tag_F = "上上月";
            }
            else
            {
                erMsg = "无效的参数";
                return null;
            }

            // Result columns: the period label, total page views, logged-in visitors, home page
            // views, product detail views, and the order conversion as text.
            DataTable dt = new DataTable();
            dt.Columns.Add("TypeTime", typeof(string));
            dt.Columns.Add("PageView", typeof(Int32));
            dt.Columns.Add("PageVisitor", typeof(Int32));
            dt.Columns.Add("PageHome", typeof(Int32));
            dt.Columns.Add("PageProductDetails", typeof(Int32));
            dt.Columns.Add("BusinessTrans", typeof(string));
            dt.AcceptChanges();

            if (!OpenFactory(false))
            {
                return null;
            }
            DataRow row = null;
            DataTable dtUse = null;
            string t_Condition = string.Empty;
            string t_Condition2 = string.Empty;
            if (!OpenFactory(false))
            {
                erMsg = Business.SitePublicFunction.BuildReturnMsg(1);
                return null;
            }
            try
            {
                // numpageTX and numpageF5 hold the home and product-detail counts from T_Visits.
                // They are read once on the first pass and added to the current period's totals
                // for week and month reports.
                int numpageTX = 0;
                int numpageF5 = 0;
                for (int i = 0; i < sum; i++)
                {
                    row = dt.NewRow();
                    // Every row starts with zeros and 0%, so missing data still yields numbers.
                    row["PageView"] = 0;
                    row["PageVisitor"] = 0;
                    row["PageHome"] = 0;
                    row["PageProductDetails"] = 0;
                    row["BusinessTrans"] = "0%";
                    if (i == 0)
                    {
                        row["TypeTime"] = tag_T;
                        t_Condition = condition_T;
                        t_Condition2 = condition_TF;
                    }
                    else if (i == 1)
                    {
                        row["TypeTime"] = tag_Y;
                        t_Condition = condition_Y;
                        t_Condition2 = condition_YF;
                    }
                    else if (i == 2)
                    {
                        row["TypeTime"] = tag_F;
                        t_Condition = condition_F;
                        t_Condition2 = condition_FF;
                    }
                    //统计数据
                    if (i == 0)
                    {
                        // Counts T_Visits rows per Page. The inner query counts rows per Page and
                        // IP, and the outer query sums those counts per Page, giving the total
                        // rows for each page. No date filter is applied here.
                        dtUse = Factory.Open(
                            @"(
		                                        SELECT count(*) as count,Page FROM T_Visits GROUP BY Page,IP
                                            ) as A GROUP BY Page", new FieldCollect("sum(count) as sumCount", "Page as Page"), string.Empty, string.Empty, 0, 0);
                        foreach (DataRow rowTS in dtUse.Rows)
                        {
                            if (Shove._Convert.StrToInt(rowTS["Page"].ToString(), 0) == (int)VistorMark.Home)
                            {
                                numpageTX = Shove._Convert.StrToInt(rowTS["sumCount"].ToString(), 0);
                            }
                            if (Shove._Convert.StrToInt(rowTS["Page"].ToString(), 0) == (int)VistorMark.Goods)
                            {
                                numpageF5 = Shove._Convert.StrToInt(rowTS["sumCount"].ToString(), 0);
                            }
                        }
                    }
                    // For a day report, today's row keeps the T_Visits result already in dtUse.
                    // Every other row reads summed counts per Page from T_VisitCounts using its
                    // period condition.
                    if (type != (int)ReportType.Day || i != 0)
                    {
                        dtUse = Factory.Open("T_VisitCounts", new FieldCollect("sum(Count) as sumCount", "Page"), t_Condition + " GROUP BY Page", string.Empty, 0, 0);
                    }

                    int tempnum = 0;
                    foreach (DataRow rowT in dtUse.Rows)
                    {
                        if (Shove._Convert.StrToInt(rowT["Page"].ToString(), 0) == (int)VistorMark.Home)
                        {
                            // For week and month reports, the current period adds the live
                            // T_Visits home count on top of the stored T_VisitCounts sum.
                            if (type != (int)ReportType.Day && i == 0)
                            {
                                row["PageHome"] = Shove._Convert.StrToInt(rowT["sumCount"].ToString(), 0) + numpageTX;
                            }
                            else
                            {
                                row["PageHome"] = Shove._Convert.StrToInt(rowT["sumCount"].ToString(), 0);
                            }
                        }
                        if (Shove._Convert.StrToInt(rowT["Page"].ToString(), 0) == (int)VistorMark.Goods)
                        {
                            // The same rule applies to product detail views, using the T_Visits
                            // goods count.
                            if (type != (int)ReportType.Day && i == 0)
                            {
                                row["PageProductDetails"] = Shove._Convert.StrToInt(rowT["sumCount"].ToString(), 0) + numpageF5;
                            }
                            else
                            {
                                row["PageProductDetails"] = Shove._Convert.StrToInt(rowT["sumCount"].ToString(), 0);
                            }
                        }
                        // tempnum adds up the counts of all pages, not only home and product
                        // details.
                        tempnum += Shove._Convert.StrToInt(rowT["sumCount"].ToString(), 0);
                    }
                    if (type != (int)ReportType.Day && i == 0)
                    {
                        // For example, with T_VisitCounts totals of 100 and T_Visits counts of 8
                        // home views and 5 product views, the current week shows 113 page views.
                        row["PageView"] = tempnum + numpageTX + numpageF5;
                    }
                    else
                    {
                        row["PageView"] = tempnum;
                    }


                    // Visitors are the distinct users in T_UsersLog during the period, counted by
                    // grouping on UserId.
                    dtUse = Factory.Open("(SELECT * FROM T_UsersLog WHERE " + t_Condition2 + " GROUP BY UserId) AS A",
                        new FieldCollect("count(*) as sumNumber"), string.Empty, string.Empty, 0, 0);
                    if (dtUse != null && dtUse.Rows.Count > 0)
                    {
                        row["PageVisitor"] = dtUse.Rows[0]["sumNumber"].ToString();
                    }

                    dtUse = Factory.Open("(SELECT * FROM F8_Orders WHERE " + t_Condition2 + " GROUP BY UserId) AS A",
                        new FieldCollect("count(*) as sumNumber"), string.Empty, string.Empty, 0, 0);
                    if (dtUse != null && dtUse.Rows.Count > 0)
                    {
                        // Conversion is distinct ordering users times 100 over visitors, with two
                        // decimals; a zero on either side gives 0%. For example, 12 buyers among
                        // 48 visitors give 25.00%.
                        row["BusinessTrans"] = (Shove._Convert.StrToFloat(dtUse.Rows[0]["sumNumber"].ToString(), 0) == 0 || Shove._Convert.StrToFloat(row["PageVisitor"].ToString(), 0) == 0) ? "0%" : (Shove._Convert.StrToFloat(dtUse.Rows[0]["sumNumber"].ToString(), 0) * 100 / Shove._Convert.StrToFloat(row["PageVisitor"].ToString(), 0)).ToString("F2") + "%";
                    }
                    dt.Rows.Add(row);
                    dt.AcceptChanges();
                }                
            }
            catch (Exception ex)
            {
                this.CloseFactory(true);
                erMsg = ex.ToString();
                Business.SitePublicFunction.RecordError(ex);
                return null;
            }

            this.CloseFactory(false);
            return dt;
        }

        /// <summary>
        /// Counts the T_Users rows that match condition plus the group filter. An open failure, an
        /// exception or an empty result each give 0.
        /// </summary>
        public int Count(string condition)
        {
            if (m_UserGroup != null)
            {
                condition += string.IsNullOrEmpty(condition) ? "TypeId=" + m_UserGroup.ID : " and TypeId=" + m_UserGroup.ID;
            }
            DataTable dt = null;
            if (!this.OpenFactory(false))
            {
                return 0;
            }

            try
            {
                dt = this.Factory.Open("T_Users", new FieldCollect("count(1)"), condition, string.Empty, 0, 0);
            }
            catch (Exception ex)
            {
                this.CloseFactory(true);
                Business.SitePublicFunction.RecordError(ex);
                return 0;
            }

            this.CloseFactory(false);
            if (dt.Rows == null || dt.Rows.Count == 0)
            {
                return 0;
            }
            // The first cell is parsed with 0 as the fallback.
            return Shove._Convert.StrToInt(dt.Rows[0][0].ToString(), 0);

        }

        /// <summary>
        /// Same result as Count, with the same group filter.
        /// </summary>
        public int BCount(string condition)
        {
            return this.Count(condition);
        }

        /// <summary>
        /// Sums the given T_Users columns, optionally grouped, and returns one object per result
        /// row with a property for each summed and each grouping column; m_UserGroup is not
        /// applied. Both arrays are changed in place: fields end up without brackets and groupBy
        /// with brackets.
        /// </summary>
        public virtual System.Collections.Generic.List<Base.IService> Sum(string[] fields, string condition, string[] groupBy)
        {
            FieldCollect f = new FieldCollect();
            string GruopByString = string.Empty;

            if (string.IsNullOrEmpty(condition))
            {
                // An empty condition becomes 1=1, so the group by text can follow it.
                condition = "1=1";
            }

            for (int i = 0; i < fields.Length; i++)
            {
                fields[i] = fields[i].TrimStart('[').TrimEnd(']');
                // For example, fields {"[Balance]"} and groupBy {"Sex"} put sum([Balance]) as
                // [Balance] and [Sex] in the select list, and the condition becomes 1=1 group by
                // [Sex].
                f.Add("sum([" + fields[i] + "]) as [" + fields[i] + "]");
            }
            if (groupBy != null)
            {
                for (int i = 0; i < groupBy.Length; i++)
                {
                    groupBy[i] = "[" + groupBy[i].TrimStart('[').TrimEnd(']') + "]";
                    f.Add(groupBy[i]);
                }

                GruopByString = " group by " + string.Join(",", groupBy);
            }

            System.Collections.Generic.List<Base.IService> res = new System.Collections.Generic.List<Base.IService>();
            DataTable dt = null;

            if (!this.OpenFactory(false))
            {
                // An open failure returns the empty list, not null.
                return res;
            }
            DateTime dtFilter = DateTime.Now;

            try
            {
                dt = this.Factory.Open("T_Users", f, condition + GruopByString, string.Empty, 0, 0);
            }
            catch (Exception ex)
            {
                this.CloseFactory(true);
                Business.SitePublicFunction.RecordError(ex);
                return res;
            }

            this.CloseFactory(false);
            // Writes the condition, the grouping and the Milliseconds part of the elapsed time to
            // the debug log.
            RuntimeLog.Write.Debug("#汇总SUM -->表:T_Users -->ID:" + condition + " -->GroupBy:" + GruopByString + " --->执行时间:" + DateTime.Now.Subtract(dtFilter).Milliseconds);
            if (dt == null)
            {
                return res;
            }

            foreach (DataRow r in dt.Rows)
            {
                Business.Navigate.Base.Common obj = new Business.Navigate.Base.Common();

                foreach (string s in fields)
                {
                    // Names are trimmed of brackets again so they match the column aliases in the
                    // DataRow.
                    string tField = s.TrimStart('[').TrimEnd(']');
                    obj.SetProperty(tField, r[tField]);
                }
                if (groupBy != null)
                {
                    foreach (string s in groupBy)
                    {
                        string tField = s.TrimStart('[').TrimEnd(']');
                        obj.SetProperty(tField, r[tField]);
                    }
                }

                res.Add(obj);
            }

            dt.Dispose();

            return res;
        }
        #endregion
    }
}
