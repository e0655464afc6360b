/*
 * Reads, writes and reports on site members stored in T_Users and their group links in
 * T_UserInUGroup, always through the DBFactory sequence of OpenFactory, Factory and CloseFactory.
 * Each database method opens the factory, runs its queries inside a try, passes true to
 * CloseFactory on failure paths and false on the normal path, and most report problems through an
 * out erMsg string rather than by throwing. An optional UserGroup, fixed when the collection is
 * created, narrows most queries by appending a TypeId filter; TypeId is the column that Add fills
 * with the user's group id. The report methods build or extend DataTables of consumption, rebate,
 * transaction and visit statistics, running extra per-row or per-period queries to fill the
 * derived columns.
 */
using System;
using System.Collections.Generic;

namespace SolteVex.Site.Service
{
    using SolteVex.Site.Service.Base;
    using FieldCollect = Shove.DatabaseFactory.Factory.FieldCollect;
    using FieldValueCollect = Shove.DatabaseFactory.Factory.FieldValueCollect;
    using System.Data;
    using System.IO;
    using System.Collections;
    using SolteVex.Site.Business;
    using Log = SolteVex.Site.Log;

    /// <summary>
    /// Instances come only from the static Create methods, because both constructors are protected.
    /// The group scope is set only in the constructor, so it stays fixed for the life of the
    /// collection.
    /// </summary>
    public class UserCollection : DBFactory, ICollection<User>
    {
        /// <summary>
        /// When this is non-null, Count, ChildrensByObject, ChildrensByTable, Update and Remove
        /// append "TypeId=&lt;group ID&gt;" to their condition. A collection created for a group
        /// therefore reads and changes only that group's users. Sum and the report methods never
        /// look at this field.
        /// </summary>
        private UserGroup m_UserGroup;

        #region ConstructFunction

        /// <summary>
        /// An unscoped collection: no TypeId filter is added, so its queries cover every user row.
        /// </summary>
        protected UserCollection() { }

        /// <summary>
        /// A scoped collection: every filtered operation is limited to rows whose TypeId equals
        /// userGroup.ID.
        /// </summary>
        protected UserCollection(UserGroup userGroup)
        {
            m_UserGroup = userGroup;
        }

        #endregion

        #region InstanceMethods

        /// <summary>
        /// Returns a collection over all users.
        /// </summary>
        public static UserCollection Create()
        {
            return new UserCollection();
        }

        /// <summary>
        /// Returns a collection limited to one group's users through the TypeId filter.
        /// </summary>
        public static UserCollection Create(UserGroup userGroup)
        {
            return new UserCollection(userGroup);
        }
        #endregion

        #region IBCollection 成员

        /// <summary>
        /// Validates the user and fills in defaults. It then inserts the T_Users row and its
        /// T_UserInUGroup link row while one factory is open. On success it returns the same User
        /// object with ID set; on any failure it returns null, and erMsg may be empty.
        /// </summary>
        public User Add(User t, out string erMsg)
        {
            erMsg = string.Empty;

            // VerifyAdd writes its own message into erMsg, so the caller sees why validation
            // failed.
            if (!t.VerifyAdd(out erMsg))
            {
                return null;
            }

            UserGroupCollection userGroups;
            UserGroup userGroup;
            // A GroupId of zero or less means no group was chosen. The default group from
            // UserGroupCollection is used instead, and the add fails if there is no default,
            // because the link insert below needs a group id.
            if (t.GroupId <= 0)
            {
                userGroups = UserGroupCollection.Create();
                userGroup = userGroups.GetDefaultGroup(out erMsg);

                if (userGroup == null)
                {
                    erMsg = SitePublicFunction.BuildReturnMsg(10006);
                    return null;
                }

                t.GroupId = userGroup.ID;
            }

            // The registration time is always set to the server's current time, whatever the
            // caller passed. The transaction and visit reports below pick out new members by this
            // column.
            t.DateTime = DateTime.Now;
            // An empty real name falls back to the login name, so the stored RealityName is never
            // empty for a newly added user.
            if (string.IsNullOrEmpty(t.RealityName))
            {
                t.RealityName = t.Name;
            }

            // The column names here and the values below are matched by position, so the two lists
            // must always be edited together. Some pairs differ by name: TypeId receives GroupId
            // and isCanLogin receives IsLocked.
            FieldCollect fields = new FieldCollect("DateTime", "Name", "RealityName", "BirthDay",
                                                   "QQ", "PostCode", "Password", "Address",
                                                   "AutoLevelGroup", "Balance", "Email", "IsEmailValided",
                                                   "FreezeMoney", "Image", "Integral", "isCanLogin",
                                                   "LastLoginIp", "LastLoginTime", "LoginCount", "Telephone",
                                                   "Mobile", "IsMobileValided", "Sex", "TypeId", "PayPassword",  
                                                   "QQKey", "SinaKey", "AlipayKey", "ProvinceId", "CityId", "AreaId","CompanyName");
            // Only DateTime and BirthDay go through FormatDateTimeToString; every other value is
            // passed to the insert exactly as the property holds it.
            FieldValueCollect values = new FieldValueCollect(SitePublicFunction.FormatDateTimeToString(t.DateTime),
                                                             t.Name, t.RealityName, SitePublicFunction.FormatDateTimeToString(t.BirthDay),
                                                             t.QQ, t.PostCode, t.Password, t.Address,
                                                             t.AutoLevelGroup, t.Balance, t.Email, t.IsEmailValided,
                                                             t.FreezeMoney, t.Image, t.Integral, t.IsLocked,
                                                             t.LastLoginIp, t.LastLoginTime, t.LoginCount, t.Telephone,
                                                             t.Mobile, t.IsMobileValided, t.Sex, t.GroupId, t.PayPassword,
                                                             t.QQKey, t.SinaKey, t.AlipayKey, t.ProvinceId, t.CityId, t.AreaId, t.CompanyName);

            // Opened with true for this two-insert write. Remove opens the same way, while the
            // reads, Update and the reports pass false.
            if (!this.OpenFactory(true))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1);
                return null;
            }

            try
            {
                // Insert returns the new row's ID. A value of zero or less counts as failure, and
                // the method then returns null with erMsg still empty.
                t.ID = this.Factory.Insert("T_Users", fields, values);

                if (t.ID <= 0)
                {
                    this.CloseFactory(true);
                    return null;
                }

                //加入用户
                if (this.Factory.Insert("T_UserInUGroup", new FieldCollect("UserId", "GroupId"),
                    new FieldValueCollect(t.ID, t.GroupId)) < 0)
                {
                    // The link insert is tested with < 0 rather than <= 0, so a zero result counts
                    // as success. When this path is taken, the T_Users insert has already run
                    // before the factory is closed with true.
                    this.CloseFactory(true);
                    erMsg = SitePublicFunction.BuildReturnMsg(10008);
                    return null;
                }

            }
            catch (Exception ex)
            {
                // An exception leaves erMsg empty; the details go only to RecordError.
                this.CloseFactory(true);
                erMsg = string.Empty;
                SitePublicFunction.RecordError(ex);
                return null;
            }

            if (t.ID <= 0)
            {
                this.CloseFactory(true);
                return null;
            }
            // Reaching this point means both inserts succeeded. CloseFactory(false) is the normal
            // close, the counterpart of the true passed on every earlier exit.
            this.CloseFactory(false);

            return t;
        }

        /// <summary>
        /// 获取符合条件的子节点
        /// </summary>
        /// <param name="condition">条件</param>
        /// <param name="order">排序</param>
        /// <param name="beginIndex">起始位置</param>
        /// <param name="pageSize">单页面大小</param>
        /// <param name="erMsg">错误消息</param>
        /// <returns>IChild的泛型集合</returns>
        public List<User> ChildrensByObject(string condition, string order, int beginIndex, int pageSize, out string erMsg)
        {
            erMsg = string.Empty;
            DataTable dt = null;

            if (m_UserGroup != null)
            {
                // Appends the group filter to the caller's text. With group ID 5, an empty
                // condition becomes "TypeId=5" and "Name='a'" becomes "Name='a' and TypeId=5". The
                // caller's condition is SQL text and is joined to the filter as it stands.
                condition += string.IsNullOrEmpty(condition) ? "TypeId=" + m_UserGroup.ID : " and TypeId=" + m_UserGroup.ID;
            }

            // A failed open returns null, while a query that yields no table returns an empty
            // list. Callers can tell the two cases apart this way.
            if (!this.OpenFactory(false))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1);
                return null;
            }

            try
            {
                // beginIndex and pageSize are handed straight to Factory.Open for paging; Remove
                // calls this method with 0 for both.
                dt = Factory.Open("T_Users", new FieldCollect(User.QueryFields), condition, string.Empty, beginIndex, pageSize);
            }
            catch (Exception ex)
            {
                this.CloseFactory(true);
                // Unlike Add, this method returns the exception's message in erMsg.
                erMsg = ex.Message;
                SitePublicFunction.RecordError(ex);
                return null;
            }
            this.CloseFactory(false);

            List<User> resultList = new List<User>();
            if (dt == null)
            {
                return resultList;
            }

            foreach (DataRow dr in dt.Rows)
            {
                // Each row is turned into a User before the table is disposed, so the returned
                // list holds no reference to the DataTable.
                resultList.Add(User.Create(dr));
            }
            dt.Dispose();

            return resultList;
        }

        /// <summary>
        /// 获取符合条件的数据表
        /// </summary>
        /// <returns></returns>
        public DataTable ChildrensByTable(string condition, string order, int beginIndex, int pageSize, out string erMsg)
        {
            erMsg = string.Empty;
            DataTable dt = null;

            if (m_UserGroup != null)
            {
                // Applies the same group filter as ChildrensByObject.
                condition += string.IsNullOrEmpty(condition) ? "TypeId=" + m_UserGroup.ID : " and TypeId=" + m_UserGroup.ID;
            }

            if (!this.OpenFactory(false))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1);
                return null;
            }

            try
            {
                // Runs the same query and paging as ChildrensByObject, but returns the table
                // itself, undisposed and owned by the caller. The result can be null if
                // Factory.Open yields no table.
                dt = Factory.Open("T_Users", new FieldCollect(User.QueryFields), condition, string.Empty, beginIndex, pageSize);
            }
            catch (Exception ex)
            {
                this.CloseFactory(true);
                erMsg = ex.Message;
                SitePublicFunction.RecordError(ex);
                return null;
            }
            this.CloseFactory(false);

            return dt;
        }

        /// <summary>
        /// Sets the paired fields and values on every T_Users row that matches condition, narrowed
        /// to the group when the collection is scoped. The field and value collections must line up
        /// by position, as in Add.
        /// </summary>
        public bool Update(FieldCollect fields, FieldValueCollect values, string condition, out string erMsg)
        {
            erMsg = string.Empty;
            if (m_UserGroup != null)
            {
                condition += string.IsNullOrEmpty(condition) ? "TypeId=" + m_UserGroup.ID : " and TypeId=" + m_UserGroup.ID;
            }

            if (!this.OpenFactory(false))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1);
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
                SitePublicFunction.RecordError(ex);
                return false;
            }
            this.CloseFactory(false);

            // True means Factory.Update ran without an exception. The number of rows it changed is
            // not checked, so true is also returned when nothing matched.
            return true;
        }

        public bool Clear(out string erMsg)
        {
            erMsg = string.Empty;
            // An empty condition selects every user, or every user of the scoped group, and each
            // one is removed through Remove(string).
            return Remove(string.Empty, out erMsg);
        }

        public bool Remove(User obj, out string erMsg)
        {
            erMsg = string.Empty;
            // Builds an "Id=" condition from obj.ID, so obj must not be null.
            return Remove("Id=" + obj.ID, out erMsg);
        }

        public bool Remove(string condition, out string erMsg)
        {
            erMsg = string.Empty;

            if (m_UserGroup != null)
            {
                // The group filter is appended here, before the matching users are loaded.
                condition += string.IsNullOrEmpty(condition) ? "TypeId=" + m_UserGroup.ID : " and TypeId=" + m_UserGroup.ID;
            }

            if (!this.OpenFactory(true))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1);
                return false;
            }
            List<User> arrUsers;
            try
            {
                // Matching users are loaded first through ChildrensByObject, which runs its own
                // OpenFactory and CloseFactory pair. Passing 0 for both paging arguments is the
                // same pair Count and the reports pass for whole-table reads.
                arrUsers = ChildrensByObject(condition, string.Empty, 0, 0, out erMsg);

                foreach (User tempUser in arrUsers)
                {
                    // For each user, the link row is deleted first, then the T_Users row, then
                    // every child collection through its own Clear.
                    this.Factory.Delete("T_UserInUGroup", "UserId=" + tempUser.ID);
                    Factory.Delete("T_Users", "Id=" + tempUser.ID);
                    // The || chain stops at the first Clear that returns false. erMsg then holds
                    // that collection's message, and the later collections and users are not
                    // touched, although this user's link and T_Users rows have already been
                    // deleted.
                    if (!tempUser.ShoppingCart.Clear(out erMsg) || !tempUser.UserBalanceDetail.Clear(out erMsg) ||
                        !tempUser.UserIntegralDetail.Clear(out erMsg) || !tempUser.UserDeliveryAddress.Clear(out erMsg) ||
                        !tempUser.Order.Clear(out erMsg) || !tempUser.Favorite.Clear(out erMsg) ||
                        !tempUser.InnerLetter.Clear(out erMsg) || !tempUser.CPS.Clear(out erMsg))
                    {
                        this.CloseFactory(true);
                        return false;
                    }
                }
            }
            catch (Exception ex)
            {
                this.CloseFactory(true);
                // Returns the exception message in erMsg.
                erMsg = ex.Message;
                SitePublicFunction.RecordError(ex);
                return false;
            }
            this.CloseFactory(false);

            return true;
        }

        /// <summary>
        /// 会员消费统计
        /// </summary>
        /// <param name="condition">条件</param>
        /// <param name="beginIndex">起始位置</param>
        /// <param name="pageSize">单页面大小</param>
        /// <param name="rowCount">满足条件记录总数</param>
        /// <param name="erMsg">错误消息</param>
        /// <returns>结果数据表</returns>
        public DataTable ReportConsumption(string condition, int beginIndex, int pageSize, out int rowCount, out string erMsg)
        {
            rowCount = 0;
            erMsg = string.Empty;
            DataTable dt = null;
            // Each result row sums one user's totals. The group by below groups on both UserId and
            // OrderType, so a user with orders of several types gets one row per type.
            FieldCollect fields = new FieldCollect("UserId as Id", "sum(TotalMoney) as TotalMoney", "sum(ActualTotalMoney) AS ActualTotalMoney",
                "sum(UsedIntegral) AS UsedIntegral", "sum(ProduceIntegral) AS ProduceIntegral");

            string groupBy = " group by UserId,OrderType";
            // The caller's condition is wrapped in parentheses before [Status] > 1 is added, so an
            // OR inside it cannot widen the match. For example, "a=1 or b=2" becomes "(a=1 or b=2)
            // and [Status] > 1".
            condition = string.IsNullOrEmpty(condition) ? "[Status] > 1" : "(" + condition + ") and [Status] > 1";
            if (!base.OpenFactory(false))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1);
                return null;
            }

            try
            {
                // Orders are left-joined to their user row and group-link row inside a derived
                // table aliased A. The condition and the per-row query below run against this same
                // source.
                string tables = @"(
                                   SELECT * from F8_Orders as a
                            LEFT JOIN T_Users as b on b.id=a.UserId
                            LEFT JOIN T_UserInUGroup as c
                            on b.Id=c.UserId 
                    ) as A";

                // The group by clause is passed by appending it to the condition text, the same
                // way Sum appends groupByFields.
                dt = Factory.Open(tables, fields, condition + groupBy, "", beginIndex, pageSize);

                rowCount = dt.Rows.Count;
                // The four derived text columns are added to the returned table. AcceptChanges
                // resets row state before the loop fills them.
                dt.Columns.Add("Name", typeof(System.String));
                dt.Columns.Add("ConsumeMoneyRatioPC", typeof(System.String));
                dt.Columns.Add("ConsumeMoneyRatioAPP", typeof(System.String));
                dt.Columns.Add("ConsumeMoneyRatioMobile", typeof(System.String));
                dt.AcceptChanges();

                DataTable rdt = null;
                foreach (DataRow dr in dt.Rows)
                {
                    // The display name is loaded through User.Create with the row's id; an id that
                    // does not parse is passed as -1.
                    dr["Name"] = User.Create(Shove._Convert.StrToLong(dr["Id"].ToString(), -1)).Name;
                    // A second query for each row sums ActualTotalMoney by DeviceType for the same
                    // user, under the same condition. It reuses beginIndex and pageSize.
                    rdt = Factory.Open(tables, new FieldCollect("sum(ActualTotalMoney) AS TempMoney", "DeviceType as DeviceType"),
                        condition + " and UserId =" + dr["Id"] + " GROUP BY DeviceType",
                        "", beginIndex, pageSize);
                    // Every share starts as "0%", so a device with no orders still shows a value.
                    dr["ConsumeMoneyRatioPC"] = "0%";
                    dr["ConsumeMoneyRatioAPP"] = "0%";
                    dr["ConsumeMoneyRatioMobile"] = "0%";
                    if (rdt != null && rdt.Rows.Count > 0)
                    {
                        foreach (DataRow drs in rdt.Rows)
                        {
                            var deviceType = Shove._Convert.StrToInt(drs["DeviceType"].ToString(), 0);
                            // Share is the device sum × 100 / the row's ActualTotalMoney. For
                            // example, 30 out of 120 gives 25, written as "25.00%".
                            var toataMoney = (Shove._Convert.StrToFloat(drs["TempMoney"].ToString(), 0) * 100) / Shove._Convert.StrToFloat(dr["ActualTotalMoney"].ToString(), 0);
                            // DeviceType 1 fills the PC column, 2 the Mobile column and 4 the APP
                            // column; any other value is skipped.
                            if (deviceType == 1)
                            {
                                dr["ConsumeMoneyRatioPC"] = toataMoney.ToString("#0.00") + "%";
                            }
                            else if (deviceType == 2)
                            {
                                dr["ConsumeMoneyRatioMobile"] = toataMoney.ToString("#0.00") + "%";
                            }
                            else if (deviceType == 4)
                            {
                                dr["ConsumeMoneyRatioAPP"] = toataMoney.ToString("#0.00") + "%";
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                this.CloseFactory(true);
                // Here erMsg receives the full exception text, not only its message.
                erMsg = ex.ToString(); ;
                SitePublicFunction.RecordError(ex);
                return null;
            }
            this.CloseFactory(false);

            return dt;
        }
        /// <summary>
        /// 会员返利统计
        /// </summary>
        /// <param name="begin">开始时间</param>
        /// <param name="end">结束时间</param>
        /// <param name="beginIndex">起始位置</param>
        /// <param name="pageSize">单页面大小</param>
        /// <param name="rowCount">满足条件记录总数</param>
        /// <param name="erMsg">错误信息</param>
        /// <returns>结果数据表</returns>
        public DataTable ReportRebate(string userName, DateTime begin, DateTime end, int beginIndex, int pageSize, out int rowCount, out string erMsg)
        {
            erMsg = string.Empty;
            rowCount = 0;

            string condition = string.Empty;
            DataTable dt = null;
            if (!this.OpenFactory(false))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1);
                return null;
            }

            try
            {

                // The data provider's name picks an SQL expression that cuts DateTime down to its
                // year and month, so rows of the same month share one value. An unknown provider
                // keeps the whole DateTime.
                string provider = SitePublicFunction.GetDataProvider(out erMsg);
                string dateFormatCol = string.Empty;
                switch (provider)
                {
                    case "mssql":
                        dateFormatCol = "CONVERT(nchar(7),[DateTime],120)";
                        break;
                    case "mysql":
                        dateFormatCol = "DATE_FORMAT(DateTime,'%Y-%m')";
                        break;
                    case "sqlite":
                        dateFormatCol = "strftime('%Y-%m',[DateTime])";
                        break;
                    default:
                        dateFormatCol = "[DateTime]";
                        break;
                }

                // Every branch of the switch sets a non-empty expression, so " as DateTime" is
                // always appended. The outer rows therefore always expose the DateTime column that
                // the loop below reads.
                dateFormatCol += string.IsNullOrEmpty(dateFormatCol) ? "" : " as DateTime";

                if (!string.IsNullOrEmpty(condition))
                {
                    if (condition.Contains("Name="))
                    {
                        condition = "WHERE UserId IN (SELECT Id FROM T_Users WHERE " + condition;
                    }
                    else
                    {
                        condition = "WHERE " + condition;
                    }
                }

                // Sums Quantity and RebateMoney for each BusinessId from VF8_OrderDetails inside a
                // derived table. A null field list is passed, and the Id column of each row is the
                // BusinessId.
                dt = Factory.Open(
                    "(SELECT BusinessId AS Id," + dateFormatCol + @",sum(Quantity) AS SumSalesQuantity,
                                        sum(RebateMoney) AS SumRebateMoney 
                                        FROM VF8_OrderDetails " + condition + @"
                                        GROUP BY BusinessId) AS a", null, "", "", beginIndex, pageSize);

                // An empty result returns null rather than an empty table.
                if (dt == null || dt.Rows.Count == 0)
                {
                    return null;
                }
                // Adds display columns that are filled row by row below.
                dt.Columns.Add("UsersName", typeof(System.String));
                dt.Columns.Add("Year", typeof(System.Int32));
                dt.Columns.Add("Month", typeof(System.Int32));
                dt.Columns.Add("GroupName", typeof(System.String));
                foreach (DataRow dr in dt.Rows)
                {
                    // The month text is parsed back into a date. If parsing fails, the current
                    // time is used, and Year and Month then show the present month.
                    DateTime dateTime = Shove._Convert.StrToDateTime(dr["DateTime"].ToString(), DateTime.Now.ToString());
                    dr["Year"] = dateTime.Year;
                    dr["Month"] = dateTime.Month;
                    if (!string.IsNullOrEmpty(dr["Id"].ToString()))
                    {
                        // The business id is looked up by Id in VT_Users to get a display name and
                        // group name. When no row matches, UsersName and GroupName stay DBNull.
                        DataTable bDt = Factory.Open("VT_Users", new FieldCollect("[Name] as Name", "[GroupName] as GroupName"), "[Id]=" + dr["Id"].ToString(), "", 0, 0);
                        if (bDt != null && bDt.Rows.Count > 0)
                        {
                            dr["UsersName"] = bDt.Rows[0]["Name"].ToString();
                            dr["GroupName"] = bDt.Rows[0]["GroupName"].ToString();
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                this.CloseFactory(true);
                SitePublicFunction.RecordError(ex);
                return null;
            }
            this.CloseFactory(false);
            return dt;
        }

        /// <summary>
        /// 交易统计
        /// </summary>
        /// <param name="beginTime">开始时间</param>
        /// <param name="endTime">结束时间</param>
        /// <param name="beginIndex">起始位置</param>
        /// <param name="pageSize">单页面大小</param>
        /// <param name="rowCount">满足条件记录总数</param>
        /// <param name="erMsg">错误信息</param>
        /// <returns>结果数据表</returns>
        public DataTable ReportTransaction(DateTime beginTime, DateTime endTime, int beginIndex, int pageSize, out int rowCount, out string erMsg)
        {
            rowCount = 0;
            erMsg = string.Empty;

            // BETWEEN includes both ends of the range. This same condition text is reused against
            // both the user table and the order table, so both must have a [DateTime] column.
            string condition = "[DateTime] between '" + SitePublicFunction.FormatDateTimeToString(beginTime) + "'" +
                               " and '" + SitePublicFunction.FormatDateTimeToString(endTime) + "'";

            // The result holds a single row that describes the whole range; its Year, Month and
            // Day come from beginTime only.
            DataTable dtResult = new DataTable();
            dtResult.Columns.Add("Id", typeof(Int32));//Id
            dtResult.Columns.Add("Year", typeof(Int32));//年份
            dtResult.Columns.Add("Month", typeof(Int32));//月份
            dtResult.Columns.Add("Day", typeof(Int32));//日
            dtResult.Columns.Add("NewUsersNum", typeof(System.Int16));//新注册用户数
            dtResult.Columns.Add("TransactionUsersNum", typeof(System.Int16));//交易用户数
            dtResult.Columns.Add("TransactionRate", typeof(System.String));//交易人数/总人数
            dtResult.Columns.Add("TransactionNum", typeof(Int16));//交易量
            dtResult.Columns.Add("NewUsersConsumer", typeof(Int16));//新用户消费数
            dtResult.Columns.Add("NewUsersRate", typeof(string));//新用户消费金额占比
            dtResult.Columns.Add("OldUsersRate", typeof(string));//老用户消费金额占比
            dtResult.Columns.Add("TotalMoneySum", typeof(double));//交易总额
            dtResult.Columns.Add("EachConsumer", typeof(double));//笔均消费
            dtResult.Columns.Add("EachUserMoney", typeof(double));//客单价
            dtResult.Columns.Add("EachUserNum", typeof(double));//客单量
            dtResult.Columns.Add("UsersNum", typeof(double));//总会员数
            dtResult.Columns.Add("BusinessProbabilityPC", typeof(string));//PC端交易
            dtResult.Columns.Add("BusinessProbabilityAPP", typeof(string));//APP交易
            dtResult.Columns.Add("BusinessProbabilityMobile", typeof(string));//手机网站交易
            dtResult.AcceptChanges();
            DataRow dr = dtResult.NewRow();
            if (!base.OpenFactory(false))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1);
                return null;
            }

            try
            {
                dr["Id"] = 1;//Id
                dr["Year"] = beginTime.Year;//年份
                dr["Month"] = beginTime.Month;//月份
                dr["Day"] = beginTime.Day;//日
                // New members are users whose registration DateTime falls in the range. Create()
                // gives an unscoped collection, so this count ignores any group this instance is
                // scoped to.
                dr["NewUsersNum"] = Create().Count(condition).ToString();//新注册用户数

                long allUsers = Create().Count(string.Empty);
                int tradingUsers = OrderCollection.Create().Count(condition + " and Status >1 group by UserId");
                dr["TransactionUsersNum"] = tradingUsers;//交易用户数
                // With no members at all, the rate is "0%". Otherwise it is tradingUsers /
                // allUsers × 100, rounded to 2 places with midpoint away from zero; for example,
                // 25 out of 200 gives "12.5%".
                if (allUsers == 0)
                {
                    dr["TransactionRate"] = "0%";
                }
                else
                {
                    double tempValue = Convert.ToDouble(tradingUsers) / Convert.ToDouble(allUsers) * 100;
                    dr["TransactionRate"] = Math.Round(tempValue, 2, MidpointRounding.AwayFromZero).ToString() + "%";//交易人数/总会员数
                }
                // Counted orders are those with Status > 1, the same filter ReportConsumption
                // uses.
                long tradingNum = OrderCollection.Create().Count(condition + " and Status >1");
                dr["TransactionNum"] = tradingNum;//交易量

                // Total money is the ActualTotalMoney sum over counted orders, rounded to 2
                // places. Element 0 of Sum's result is read, so that call must return at least one
                // row.
                double tempTotalMoney = Math.Round(OrderCollection.Create().Sum(new string[] { "ActualTotalMoney" }, condition + " and Status >1", null)[0].GetPropertyToDouble("ActualTotalMoney"), 2, MidpointRounding.AwayFromZero);
                if (tradingNum > 0)
                {
                    // Each device share is count × 100 / tradingNum in integer arithmetic, so 1 PC
                    // order out of 3 gives 33, shown as "33.00%". DeviceType 1, 2 and 4 map to PC,
                    // Mobile and APP, as in ReportConsumption.
                    dr["BusinessProbabilityPC"] = ((OrderCollection.Create().Count(condition + " and Status >1 and DeviceType=" + 1) * 100) / tradingNum).ToString("#0.00") + "%";//PC端交易
                    dr["BusinessProbabilityMobile"] = ((OrderCollection.Create().Count(condition + " and Status >1 and DeviceType=" + 2) * 100) / tradingNum).ToString("#0.00") + "%";//手机网站交易
                    dr["BusinessProbabilityAPP"] = ((OrderCollection.Create().Count(condition + " and Status >1 and DeviceType=" + 4) * 100) / tradingNum).ToString("#0.00") + "%";//APP交易
                }
                else
                {
                    dr["BusinessProbabilityPC"] = "0%";//PC端交易
                    dr["BusinessProbabilityMobile"] = "0%";//手机网站交易
                    dr["BusinessProbabilityAPP"] = "0%";//APP交易
                }
                // New-user orders are counted orders whose UserId belongs to a user registered
                // inside the same range, found by nesting the same condition in a T_Users
                // subquery.
                dr["NewUsersConsumer"] = OrderCollection.Create().Count(condition + " and Status >1 and UserId in (select Id from T_Users where " + condition + ")").ToString();//新用户消费数

                var newUserTotalMoney = OrderCollection.Create().Sum(new string[] { "ActualTotalMoney" }, condition + " and Status >1 and UserId in (select Id from T_Users where " + condition + ")", null)[0].GetPropertyToDouble("ActualTotalMoney");
                // A zero total skips the division and shows both shares as "0%".
                if (tempTotalMoney == 0)
                {
                    dr["NewUsersRate"] = "0%";
                    dr["OldUsersRate"] = "0%";
                }
                else
                {
                    // The new share is new-user money / total × 100, rounded to 2 places, and the
                    // old share is its complement. For example, 30 out of 120 gives "25%" and
                    // "75%".
                    var tempValue = ((double)newUserTotalMoney / tempTotalMoney) * 100;
                    tempValue = Math.Round(tempValue, 2, MidpointRounding.AwayFromZero);
                    dr["NewUsersRate"] = tempValue.ToString() + "%";//新用户消费金额占比
                    dr["OldUsersRate"] = (100 - tempValue).ToString() + "%";//老用户消费金额占比
                }


                dr["TotalMoneySum"] = tempTotalMoney;//交易总额
                if (tradingNum == 0)
                {
                    dr["EachConsumer"] = 0;
                }
                else
                {
                    // Average money per order; for example, 500 over 4 orders gives 125.
                    var tempValue = tempTotalMoney / tradingNum;
                    dr["EachConsumer"] = Math.Round(tempValue, 2, MidpointRounding.AwayFromZero);//笔均消费=交易总额/交易量
                }
                if (tradingUsers == 0)
                {
                    dr["EachUserNum"] = 0;
                    dr["EachUserMoney"] = 0;
                }
                else
                {
                    // Orders per buyer and money per buyer share the tradingUsers divisor. For
                    // example, 9 orders worth 450 placed by 3 buyers give 3 and 150.
                    var tempValue = (double)tradingNum / tradingUsers;
                    dr["EachUserNum"] = Math.Round(tempValue, 2, MidpointRounding.AwayFromZero);//客单量=交易量/交易人数

                    var tempValue1 = tempTotalMoney / tradingUsers;
                    dr["EachUserMoney"] = Math.Round(tempValue1, 2, MidpointRounding.AwayFromZero);//客单价=交易总额/交易人数
                }



            }
            catch (Exception ex)
            {
                // The exception is recorded but does not return from the method. Execution
                // continues below, so the partly filled row is still added, and erMsg stays empty.
                this.CloseFactory(true);
                SitePublicFunction.RecordError(ex);
            }
            this.CloseFactory(false);
            dtResult.Rows.Add(dr);
            dtResult.AcceptChanges();
            if (dtResult.Rows.Count == 0)
            {
                return null;
            }
            return dtResult;
        }

        /// <summary>
        /// 访问统计
        /// </summary>
        /// <param name="type">1：那天  2：那周 3：那月</param>
        /// <param name="erMsg">错误信息</param>
        /// <returns></returns>
        public DataTable ReportNormallData(int type, out string erMsg)
        {
            // Builds three rows, for the current period, the previous one and the one before that,
            // where type 1 means day, 2 week and 3 month. Any other type returns null with an
            // error message.
            erMsg = string.Empty;
            // beginrDay is the number of periods, and so the number of result rows.
            int beginrDay = 3;
            string newCondition = string.Empty;
            string yesCondition = string.Empty;
            string yes2Condition = string.Empty;
            string usersNewCondition = string.Empty;
            string usersOldCondition = string.Empty;
            string agoCondition = string.Empty;
            string TimeType = string.Empty;
            string yesTimeType = string.Empty;
            string yes2TimeType = string.Empty;
            DateTime dt = DateTime.Now;
            if (type == 1)
            {
                // Day ranges: today runs from midnight to now, and yesterday and the day before
                // each run from 00:00:00 to 23:59:59. The usersNew, usersOld and ago conditions
                // select members registered before each period starts; they are used as that
                // period's existing customers.
                newCondition = "[DateTime] BETWEEN '" + dt.ToString("yyyy-MM-ddT00:00:00") + "' AND '" + SitePublicFunction.FormatDateTimeToString(dt) + "'";
                yesCondition = "[DateTime] BETWEEN '" + dt.AddDays(-1).ToString("yyyy-MM-ddT00:00:00") + "' AND '" + dt.AddDays(-1).ToString("yyyy-MM-ddT23:59:59") + "'";
                yes2Condition = "[DateTime] BETWEEN '" + dt.AddDays(-2).ToString("yyyy-MM-ddT00:00:00") + "' AND '" + dt.AddDays(-2).ToString("yyyy-MM-ddT23:59:59") + "'";
                usersNewCondition = "[DateTime] < '" + dt.ToString("yyyy-MM-ddT00:00:00") + "'";
                usersOldCondition = "[DateTime] < '" + dt.AddDays(-1).ToString("yyyy-MM-ddT00:00:00") + "'";
                agoCondition = "[DateTime]< '" + dt.AddDays(-2).ToString("yyyy-MM-ddT00:00:00") + "'";
                TimeType = "今日";
                yesTimeType = "昨日";
                yes2TimeType = "前日";
            }
            else if (type == 2)
            {
                // weekDay numbers Monday as 1 through Sunday as 7, so AddDays(1 - weekDay) is this
                // week's Monday. The default of 0 is never reached, because DayOfWeek always gives
                // one of the seven names.
                int weekDay = 0;
                string day = dt.DayOfWeek.ToString();
                switch (day)
                {
                    case "Monday":
                        weekDay = 1;
                        break;
                    case "Tuesday":
                        weekDay = 2;
                        break;
                    case "Wednesday":
                        weekDay = 3;
                        break;
                    case "Thursday":
                        weekDay = 4;
                        break;
                    case "Friday":
                        weekDay = 5;
                        break;
                    case "Saturday":
                        weekDay = 6;
                        break;
                    case "Sunday":
                        weekDay = 7;
                        break;
                    default:
                        weekDay = 0;
                        break;
                }
                // On a Wednesday, weekDay is 3. The current week starts at AddDays(-2), the
                // previous week runs from AddDays(-9) to its Sunday at AddDays(-3), and the week
                // before runs from AddDays(-16) to AddDays(-10).
                newCondition = "[DateTime] BETWEEN '" + dt.AddDays(1 - weekDay).ToString("yyyy-MM-ddT00:00:00") + "' AND '" + SitePublicFunction.FormatDateTimeToString(dt) + "'";
                yesCondition = "[DateTime] BETWEEN '" + dt.AddDays(1 - weekDay - 7).ToString("yyyy-MM-ddT00:00:00") + "' AND '" + dt.AddDays(-weekDay).ToString("yyyy-MM-ddT23:59:59") + "'";
                yes2Condition = "[DateTime] BETWEEN '" + dt.AddDays(1 - weekDay - 14).ToString("yyyy-MM-ddT00:00:00") + "' AND '" + dt.AddDays(-weekDay - 7).ToString("yyyy-MM-ddT23:59:59") + "'";
                usersNewCondition = "[DateTime] < '" + dt.AddDays(1 - weekDay).ToString("yyyy-MM-ddT00:00:00") + "'";
                usersOldCondition = "[DateTime] < '" + dt.AddDays(1 - weekDay - 7).ToString("yyyy-MM-ddT00:00:00") + "'";
                agoCondition = "[DateTime]< '" + dt.AddDays(1 - weekDay - 14).ToString("yyyy-MM-ddT00:00:00") + "'";
                TimeType = "本周";
                yesTimeType = "上周";
                yes2TimeType = "上上周";
            }
            else if (type == 3)
            {
                // AddDays(1 - day) is the first of this month. With day 15, that is AddDays(-14),
                // and AddDays(-15) is the last day of the previous month, where the previous
                // period ends.
                int day = dt.Day;
                newCondition = "[DateTime] BETWEEN '" + dt.AddDays(1 - day).ToString("yyyy-MM-ddT00:00:00") + "' AND '" + SitePublicFunction.FormatDateTimeToString(dt) + "'";
                yesCondition = "[DateTime] BETWEEN '" + dt.AddMonths(-1).AddDays(1 - day).ToString("yyyy-MM-ddT00:00:00") + "' AND '" + dt.AddDays(-day).ToString("yyyy-MM-ddT23:59:59") + "'";
                yes2Condition = "[DateTime] BETWEEN '" + dt.AddMonths(-2).AddDays(1 - day).ToString("yyyy-MM-ddT00:00:00") + "' AND '" + dt.AddMonths(-1).AddDays(-day).ToString("yyyy-MM-ddT23:59:59") + "'";
                usersNewCondition = "[DateTime] < '" + dt.AddDays(1 - day).ToString("yyyy-MM-ddT00:00:00") + "'";
                usersOldCondition = "[DateTime] < '" + dt.AddMonths(-1).AddDays(1 - day).ToString("yyyy-MM-ddT00:00:00") + "'";
                agoCondition = "[DateTime]< '" + dt.AddMonths(-2).AddDays(1 - day).ToString("yyyy-MM-ddT00:00:00") + "'";
                TimeType = "本月";
                yesTimeType = "上月";
                yes2TimeType = "上上月";
            }
            else
            {
                erMsg = "无效的参数";
                return null;
            }

            // Each of the three result rows holds a period label and five member and order counts.
            DataTable resultDt = new DataTable();
            resultDt.Columns.Add("TypeTime", typeof(System.String)); //时间
            resultDt.Columns.Add("UsersOnlineMax", typeof(System.Int32));//最高在线会员数（客户端与手机端同时在线筛选）
            resultDt.Columns.Add("UsersNewAdd", typeof(System.Int32));//新增会员
            resultDt.Columns.Add("UsersNewDeal", typeof(System.Int32));//新客成交数
            resultDt.Columns.Add("UsersOldDeal", typeof(System.Int32));//老客成交数
            resultDt.Columns.Add("UsersNewMoney", typeof(System.String));//新客成交金额
            resultDt.Columns.Add("UsersOldMoney", typeof(System.String));//老客成交金额
            resultDt.AcceptChanges();

            if (!base.OpenFactory(false))
            {
                return null;
            }

            DataRow dr = null;
            DataTable odt = null;
            string condition = string.Empty;
            string conditon1 = string.Empty;
            if (!base.OpenFactory(false))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1);
                return null;
            }

            try
            {

                // Row i takes the period conditions in order: 0 is the current period, 1 the
                // previous one and 2 the one before. condition filters on the period itself, and
                // conditon1 on registration before it.
                for (int i = 0; i < beginrDay; i++)
                {
                    dr = resultDt.NewRow();
                    if (i == 0)
                    {
                        dr["TypeTime"] = TimeType;
                        condition = newCondition;
                        conditon1 = usersNewCondition;

                    }
                    else if (i == 1)
                    {
                        dr["TypeTime"] = yesTimeType;
                        condition = yesCondition;
                        conditon1 = usersOldCondition;
                    }
                    else if (i == 2)
                    {
                        dr["TypeTime"] = yes2TimeType;
                        condition = yes2Condition;
                        conditon1 = agoCondition;
                    }

                    // Counts T_UsersLog entries per UserId within the period and stores the count
                    // from the first group returned.
                    odt = Factory.Open("T_UsersLog", new FieldCollect("count(*) as sumNumber"),
                     condition + " GROUP BY UserId", string.Empty, 0, 0);
                    if (odt != null && odt.Rows.Count > 0)
                    {
                        dr["UsersOnlineMax"] = odt.Rows[0]["sumNumber"].ToString();
                    }
                    else
                    {
                        dr["UsersOnlineMax"] = 0;
                    }

                    // New members are users registered inside the period.
                    odt = Factory.Open("T_Users", new FieldCollect("count(1) as sumNumber"),
                     condition, string.Empty, 0, 0);
                    if (odt != null && odt.Rows.Count > 0)
                    {
                        dr["UsersNewAdd"] = Shove._Convert.StrToInt(odt.Rows[0]["sumNumber"].ToString(), 0);
                    }
                    else
                    {
                        dr["UsersNewAdd"] = 0;
                    }

                    // New-customer deals are orders in the period whose user registered in that
                    // same period. A null sum comes back as empty text and is shown as "0".
                    odt = Factory.Open("F8_Orders", new FieldCollect("count(*) as sumNumber, sum(ActualTotalMoney) AS sumMoney"),
                    condition + " and UserId IN (SELECT Id FROM T_Users WHERE " + condition + ")", string.Empty, 0, 0);
                    if (odt != null && odt.Rows.Count > 0)
                    {
                        dr["UsersNewDeal"] = Shove._Convert.StrToInt(odt.Rows[0]["sumNumber"].ToString(), 0);
                        dr["UsersNewMoney"] = string.IsNullOrEmpty(odt.Rows[0]["sumMoney"].ToString()) ? "0" : odt.Rows[0]["sumMoney"].ToString();
                    }
                    else
                    {
                        dr["UsersNewDeal"] = 0;
                        dr["UsersNewMoney"] = "0";
                    }

                    // Existing-customer deals are orders in the period by users registered before
                    // it started, as selected by conditon1.
                    odt = Factory.Open("F8_Orders", new FieldCollect("count(*) as sumNumber, sum(ActualTotalMoney) AS sumMoney"),
                     condition + " and UserId IN (SELECT Id FROM T_Users WHERE " + conditon1 + ")", string.Empty, 0, 0);
                    if (odt != null && odt.Rows.Count > 0)
                    {
                        dr["UsersOldDeal"] = Shove._Convert.StrToInt(odt.Rows[0]["sumNumber"].ToString(), 0);
                        dr["UsersOldMoney"] = string.IsNullOrEmpty(odt.Rows[0]["sumMoney"].ToString()) ? "0" : odt.Rows[0]["sumMoney"].ToString();
                    }
                    else
                    {
                        dr["UsersOldDeal"] = 0;
                        dr["UsersOldMoney"] = "0";
                    }

                    // The finished row is appended, and AcceptChanges marks it unchanged before
                    // the next period.
                    resultDt.Rows.Add(dr);
                    resultDt.AcceptChanges();
                }
            }
            catch (Exception ex)
            {
                this.CloseFactory(true);
                // Here erMsg receives the full exception text.
                erMsg = ex.ToString();
                SitePublicFunction.RecordError(ex);
                return null;
            }
            this.CloseFactory(false);

            return resultDt;
        }

        /// <summary>
        /// 最近访问
        /// </summary>
        /// <param name="type">1：那天  2：那周 3：那月</param>
        /// <param name="erMsg">错误信息</param>
        /// <returns>查询Datatable</returns>
        public DataTable RecentAccessData(int type, out string erMsg)
        {
            // Uses the same three-period layout and type values as ReportNormallData. Page counts
            // come from T_VisitCounts, filtered on its Year, Month and Day columns, while visitor
            // and order counts use DateTime ranges covering each period itself.
            erMsg = string.Empty;
            int beginrDay = 3;
            string newCondition = string.Empty;
            string yesCondition = string.Empty;
            string yes2Condition = string.Empty;
            string usersNewCondition = string.Empty;
            string usersOldCondition = string.Empty;
            string agoCondition = string.Empty;
            string TimeType = string.Empty;
            string yesTimeType = string.Empty;
            string yes2TimeType = string.Empty;
            DateTime dt = DateTime.Now;
            if (type == 1)
            {
                // The day type matches the exact Year, Month and Day of today, yesterday and the
                // day before. Here usersNew, usersOld and ago are BETWEEN ranges over each whole
                // period, not bounds on registrations before it.
                newCondition = "[Year]=" + dt.Year + " and Month=" + dt.Month + " and Day=" + dt.Day + "";
                yesCondition = "[Year]=" + dt.AddDays(-1).Year + " and Month=" + dt.AddDays(-1).Month + " and Day=" + dt.AddDays(-1).Day + "";
                yes2Condition = "[Year]=" + dt.AddDays(-2).Year + " and Month=" + dt.AddDays(-2).Month + " and Day=" + dt.AddDays(-2).Day + "";
                usersNewCondition = "[DateTime] BETWEEN '" + dt.ToString("yyyy-MM-ddT00:00:00") + "' AND '" + SitePublicFunction.FormatDateTimeToString(dt) + "'";
                usersOldCondition = "[DateTime] BETWEEN '" + dt.AddDays(-1).ToString("yyyy-MM-ddT00:00:00") + "' AND '" + dt.AddDays(-1).ToString("yyyy-MM-ddT23:59:59") + "'";
                agoCondition = "[DateTime] BETWEEN '" + dt.AddDays(-2).ToString("yyyy-MM-ddT00:00:00") + "' AND '" + dt.AddDays(-2).ToString("yyyy-MM-ddT23:59:59") + "'";
                TimeType = "今日";
                yesTimeType = "昨日";
                yes2TimeType = "前日";
            }
            else if (type == 2)
            {
                int weekDay = 0;
                string day = dt.DayOfWeek.ToString();
                switch (day)
                {
                    case "Monday":
                        weekDay = 1;
                        break;
                    case "Tuesday":
                        weekDay = 2;
                        break;
                    case "Wednesday":
                        weekDay = 3;
                        break;
                    case "Thursday":
                        weekDay = 4;
                        break;
                    case "Friday":
                        weekDay = 5;
                        break;
                    case "Saturday":
                        weekDay = 6;
                        break;
                    case "Sunday":
                        weekDay = 7;
                        break;
                    default:
                        weekDay = 0;
                        break;
                }
                // The week and month types bound Year, Month and Day each between the period's
                // first and last day. They use the same Monday and first-of-month arithmetic as
                // ReportNormallData.
                newCondition = "[Year]>=" + dt.AddDays(1 - weekDay).Year + " and [Year]<=" + dt.Year + " and [Month]>=" + dt.AddDays(1 - weekDay).Month + " and [Month]<=" + dt.Month + " and [Day]>=" + dt.AddDays(1 - weekDay).Day + " and [Day]<=" + dt.Day + "";
                yesCondition = "[Year]>=" + dt.AddDays(1 - weekDay - 7).Year + " and [Year]<=" + dt.AddDays(-weekDay).Year + " and [Month]>=" + dt.AddDays(1 - weekDay - 7).Month + " and [Month]<=" + dt.AddDays(-weekDay).Month + " and [Day]>=" + dt.AddDays(1 - weekDay - 7).Day + " and [Day]<=" + dt.AddDays(-weekDay).Day + "";
                yes2Condition = "[Year]>=" + dt.AddDays(1 - weekDay - 14).Year + " and [Year]<=" + dt.AddDays(-weekDay - 7).Year + " and [Month]>=" + dt.AddDays(1 - weekDay - 14).Month + " and [Month]<=" + dt.AddDays(-weekDay - 7).Month + " and [Day]>=" + dt.AddDays(1 - weekDay - 14).Day + " and [Day]<=" + dt.AddDays(-weekDay - 7).Day + "";
                usersNewCondition = "[DateTime] BETWEEN '" + dt.AddDays(1 - weekDay).ToString("yyyy-MM-ddT00:00:00") + "' AND '" + SitePublicFunction.FormatDateTimeToString(dt) + "'";
                usersOldCondition = "[DateTime] BETWEEN '" + dt.AddDays(1 - weekDay - 7).ToString("yyyy-MM-ddT00:00:00") + "' AND '" + dt.AddDays(-weekDay).ToString("yyyy-MM-ddT23:59:59") + "'";
                agoCondition = "[DateTime] BETWEEN '" + dt.AddDays(1 - weekDay - 14).ToString("yyyy-MM-ddT00:00:00") + "' AND '" + dt.AddDays(-weekDay - 7).ToString("yyyy-MM-ddT23:59:59") + "'";
                TimeType = "本周";
                yesTimeType = "上周";
                yes2TimeType = "上上周";
            }
            else if (type == 3)
            {
                int day = dt.Day;
                newCondition = "[Year]>=" + dt.AddDays(1 - day).Year + " and [Year]<=" + dt.Year + " and [Month]>=" + dt.AddDays(1 - day).Month + " and [Month]<=" + dt.Month + " and [Day]>=" + dt.AddDays(1 - day).Day + " and [Day]<=" + dt.Day + "";
                yesCondition = "[Year]>=" + dt.AddMonths(-1).AddDays(1 - day).Year + " and [Year]<=" + dt.AddDays(-day).Year + " and [Month]>=" + dt.AddMonths(-1).AddDays(1 - day).Month + " and [Month]<=" + dt.AddDays(-day).Month + " and [Day]>=" + dt.AddMonths(-1).AddDays(1 - day).Day + " and [Day]<=" + dt.AddDays(-day).Day + "";
                yes2Condition = "[Year]>=" + dt.AddMonths(-2).AddDays(1 - day).Year + " and [Year]<=" + dt.AddMonths(-1).AddDays(-day).Year + " and [Month]>=" + dt.AddMonths(-2).AddDays(1 - day).Month + " and [Month]<=" + dt.AddMonths(-1).AddDays(-day).Month + " and [Day]>=" + dt.AddMonths(-2).AddDays(1 - day).Day + " and [Day]<=" + dt.AddMonths(-1).AddDays(-day).Day + "";
                usersNewCondition = "[DateTime] BETWEEN '" + dt.AddDays(1 - day).ToString("yyyy-MM-ddT00:00:00") + "' AND '" + SitePublicFunction.FormatDateTimeToString(dt) + "'";
                usersOldCondition = "[DateTime] BETWEEN '" + dt.AddMonths(-1).AddDays(1 - day).ToString("yyyy-MM-ddT00:00:00") + "' AND '" + dt.AddDays(-day).ToString("yyyy-MM-ddT23:59:59") + "'";
                agoCondition = "[DateTime] BETWEEN '" + dt.AddMonths(-2).AddDays(1 - day).ToString("yyyy-MM-ddT00:00:00") + "' AND '" + dt.AddMonths(-1).AddDays(-day).ToString("yyyy-MM-ddT23:59:59") + "'";
                TimeType = "本月";
                yesTimeType = "上月";
                yes2TimeType = "上上月";
            }
            else
            {
                erMsg = "无效的参数";
                return null;
            }

            // Each result row holds a period label, page counts, visitors and a conversion
            // percentage.
            DataTable resultDt = new DataTable();
            resultDt.Columns.Add("TypeTime", typeof(System.String)); //时间
            resultDt.Columns.Add("PageView", typeof(System.Int32));//页面浏览量
            resultDt.Columns.Add("PageVisitor", typeof(System.Int32));//页面浏览者
            resultDt.Columns.Add("PageHome", typeof(System.Int32));//首页
            resultDt.Columns.Add("PageProductDetails", typeof(System.Int32));//商品详情页
            resultDt.Columns.Add("BusinessTrans", typeof(System.String));//交易转换率：消费次数(下单数)/浏览人数
            resultDt.AcceptChanges();

            if (!base.OpenFactory(false))
            {
                return null;
            }

            DataRow dr = null;
            DataTable odt = null;
            string condition = string.Empty;
            string conditon1 = string.Empty;
            if (!base.OpenFactory(false))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1);
                return null;
            }

            try
            {
                // homeView and itemView hold the T_Visits totals for page 1 and page 2, read in
                // the first iteration. They stay set during later iterations but are added only
                // when i is 0.
                int homeView = 0;
                int itemView = 0;
                for (int i = 0; i < beginrDay; i++)
                {
                    dr = resultDt.NewRow();
                    // Every row starts at zero so that missing data still gives numbers.
                    dr["PageView"] = 0;
                    dr["PageVisitor"] = 0;
                    dr["PageHome"] = 0;
                    dr["PageProductDetails"] = 0;
                    dr["BusinessTrans"] = "0%";
                    if (i == 0)
                    {
                        dr["TypeTime"] = TimeType;
                        condition = newCondition;
                        conditon1 = usersNewCondition;

                    }
                    else if (i == 1)
                    {
                        dr["TypeTime"] = yesTimeType;
                        condition = yesCondition;
                        conditon1 = usersOldCondition;
                    }
                    else if (i == 2)
                    {
                        dr["TypeTime"] = yes2TimeType;
                        condition = yes2Condition;
                        conditon1 = agoCondition;
                    }

                    if (i == 0)
                    {
                        // In the current period only, T_Visits rows are counted per Page and IP
                        // and then summed per Page. Page 1 feeds the home column and page 2 the
                        // product-detail column.
                        odt = Factory.Open(@"(
		                                        SELECT count(*) as count,Page FROM T_Visits GROUP BY Page,IP
                                            ) as A GROUP BY Page", new FieldCollect("sum(count) as sumCount", "Page as Page"),
                        string.Empty, string.Empty, 0, 0);
                        foreach (DataRow drd in odt.Rows)
                        {
                            if (Shove._Convert.StrToInt(drd["Page"].ToString(), 0) == 1)
                            {
                                homeView = Shove._Convert.StrToInt(drd["sumCount"].ToString(), 0);
                            }
                            if (Shove._Convert.StrToInt(drd["Page"].ToString(), 0) == 2)
                            {
                                itemView = Shove._Convert.StrToInt(drd["sumCount"].ToString(), 0);
                            }
                        }
                    }

                    // For today (type 1 with i of 0), odt keeps the T_Visits result from above, so
                    // today's figures come from T_Visits alone. Every other row reads
                    // T_VisitCounts under its Year, Month and Day condition.
                    if ((type != 1 || i != 0))
                    {
                        odt = Factory.Open("T_VisitCounts", new FieldCollect("sum(Count) as sumCount", "Page"),
                     condition + " GROUP BY Page", string.Empty, 0, 0);
                    }

                    int tempsum = 0;
                    foreach (DataRow drd in odt.Rows)
                    {
                        if (Shove._Convert.StrToInt(drd["Page"].ToString(), 0) == 1)
                        {
                            // For the current week or month, the T_Visits total for this page is
                            // added to its T_VisitCounts total; otherwise the value read is used
                            // as it is.
                            if (type != 1 && i == 0)
                            {
                                dr["PageHome"] = Shove._Convert.StrToInt(drd["sumCount"].ToString(), 0) + homeView;
                            }
                            else
                            {
                                dr["PageHome"] = Shove._Convert.StrToInt(drd["sumCount"].ToString(), 0);
                            }
                        }
                        if (Shove._Convert.StrToInt(drd["Page"].ToString(), 0) == 2)
                        {
                            if (type != 1 && i == 0)
                            {
                                dr["PageProductDetails"] = Shove._Convert.StrToInt(drd["sumCount"].ToString(), 0) + itemView;
                            }
                            else
                            {
                                dr["PageProductDetails"] = Shove._Convert.StrToInt(drd["sumCount"].ToString(), 0);
                            }
                        }
                        tempsum += Shove._Convert.StrToInt(drd["sumCount"].ToString(), 0);
                    }
                    // PageView is the sum of sumCount over every page. For the current week or
                    // month, the T_Visits home and detail totals are added too; for example,
                    // counts of 100 and 40 with homeView 10 and itemView 5 give 155.
                    if (type != 1 && i == 0)
                    {
                        dr["PageView"] = tempsum + homeView + itemView;
                    }
                    else
                    {
                        dr["PageView"] = tempsum;
                    }


                    // Visitors are the distinct UserIds in T_UsersLog within the period, counted
                    // as the number of groups the inner query returns.
                    odt = Factory.Open(@"(SELECT * FROM T_UsersLog WHERE " + conditon1 + @" GROUP BY UserId) AS A", new FieldCollect("count(*) as sumNumber"),
                   string.Empty, string.Empty, 0, 0);
                    if (odt != null && odt.Rows.Count > 0)
                    {
                        dr["PageVisitor"] = odt.Rows[0]["sumNumber"].ToString();//浏览人数
                    }



                    // Ordering users are counted the same way, as distinct UserIds in F8_Orders
                    // within the period.
                    odt = Factory.Open(@"(SELECT * FROM F8_Orders WHERE " + conditon1 + @" GROUP BY UserId) AS A", new FieldCollect("count(*) as sumNumber"),
                    string.Empty, string.Empty, 0, 0);
                    if (odt != null && odt.Rows.Count > 0)
                    {
                        // Conversion is ordering users × 100 / visitors, with two decimals; for
                        // example, 6 out of 40 gives "15.00%". A zero on either side leaves "0%".
                        dr["BusinessTrans"] = Shove._Convert.StrToFloat(odt.Rows[0]["sumNumber"].ToString(), 0) == 0 || Shove._Convert.StrToFloat(dr["PageVisitor"].ToString(), 0) == 0 ?
                            "0%" : ((Shove._Convert.StrToFloat(odt.Rows[0]["sumNumber"].ToString(), 0) * 100) / Shove._Convert.StrToFloat(dr["PageVisitor"].ToString(), 0)).ToString("F2") + "%";//交易转换率：消费次数(下单数)/浏览人数
                    }

                    resultDt.Rows.Add(dr);
                    resultDt.AcceptChanges();
                }
            }
            catch (Exception ex)
            {
                this.CloseFactory(true);
                // Here erMsg receives the full exception text.
                erMsg = ex.ToString();
                SitePublicFunction.RecordError(ex);
                return null;
            }
            this.CloseFactory(false);

            return resultDt;
        }

        /// <summary>
        /// Returns the number of T_Users rows that match condition, with the group filter added. A
        /// failed open, an exception and an empty result all return 0, so 0 cannot tell failure
        /// apart from no matches.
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
                dt = Factory.Open("T_Users", new FieldCollect("count(1)"), condition, string.Empty, 0, 0);
            }
            catch (Exception ex)
            {
                this.CloseFactory(true);
                SitePublicFunction.RecordError(ex);

                return 0;
            }
            this.CloseFactory(false);

            if (dt.Rows == null || dt.Rows.Count == 0)
            {
                return 0;
            }

            // The single cell holds count(1); text that does not parse gives 0.
            return Shove._Convert.StrToInt(dt.Rows[0][0].ToString(), 0);
        }

        /// <summary>
        /// Gives the same count under another name, delegating to Count with the same group filter.
        /// </summary>
        public int BCount(string condition)
        {
            return this.Count(condition);
        }

        /// <summary>
        /// Sums each named T_Users column, optionally grouped, and returns one Common object per
        /// result row, with a property for each summed field and each group field. No TypeId group
        /// filter is added here.
        /// </summary>
        public virtual List<IService> Sum(string[] fields, string condition, string[] groupBy)
        {

            FieldCollect fcollect = new FieldCollect();
            string groupByFields = string.Empty;

            if (string.IsNullOrEmpty(condition))
            {
                // An empty condition becomes "1=1", so the group by appended later still follows a
                // valid filter.
                condition = "1=1";
            }

            for (int i = 0; i < fields.Length; i++)
            {
                // Brackets are stripped and added back, so "Balance" and "[Balance]" both give
                // "sum([Balance]) as [Balance]". The stripped name is written back into the
                // caller's fields array.
                fields[i] = fields[i].TrimStart('[').TrimEnd(']');
                fcollect.Add("sum([" + fields[i] + "]) as [" + fields[i] + "]");
            }

            if (groupBy != null)
            {
                for (int i = 0; i < groupBy.Length; i++)
                {
                    // Group fields are rewritten in bracketed form in the caller's array, selected
                    // next to the sums, and joined into a group by clause. For example,
                    // {"Sex","TypeId"} gives " group by [Sex],[TypeId]".
                    groupBy[i] = "[" + groupBy[i].TrimStart('[').TrimEnd(']') + "]";
                    fcollect.Add(groupBy[i]);
                }
                groupByFields = " group by " + string.Join(",", groupBy);
            }

            List<IService> resultList = new List<IService>();

            DataTable dt = null;
            if (!this.OpenFactory(false))
            {
                // Failures return an empty list, never null.
                return resultList;
            }

            DateTime dtBegin = DateTime.Now;
            try
            {
                dt = Factory.Open("T_Users", fcollect, condition + groupByFields, string.Empty, 0, 0);
            }
            catch (Exception ex)
            {
                this.CloseFactory(true);
                SitePublicFunction.RecordError(ex);

                return resultList;
            }

            this.CloseFactory(false);
            // Writes a debug log entry with the condition, the grouping and the time the query
            // took.
            Log.RuntimeLog.Write.Debug("#汇总SUM -->表:T_Users -->ID:" + condition + " -->GroupBy:" + groupByFields + " --->执行时间:" + DateTime.Now.Subtract(dtBegin).Milliseconds);
            if (dt == null)
            {
                return resultList;
            }

            foreach (DataRow dr in dt.Rows)
            {
                Business.Navigate.Base.Common gCommon = new Business.Navigate.Base.Common();

                foreach (string field in fields)
                {
                    string fieldName = field.TrimStart('[').TrimEnd(']');
                    // Properties are named after the unbracketed column names, so callers read
                    // each sum by its plain field name.
                    gCommon.SetProperty(fieldName, dr[fieldName]);
                }

                if (groupBy != null)
                {
                    foreach (string group in groupBy)
                    {
                        string groupName = group.TrimStart('[').TrimEnd(']');
                        // Group values are stored the same way, so each Common object shows which
                        // group its sums belong to.
                        gCommon.SetProperty(groupName, dr[groupName]);
                    }
                }

                resultList.Add(gCommon);
            }
            dt.Dispose();
            return resultList;
        }

        #endregion

    }
}
