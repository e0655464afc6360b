/*
 * Stores the products a user has viewed in F8_ProductBrowseRecord, keeping at most 20 rows per
 * user by overwriting the oldest row once the limit is reached. Anonymous visitors keep their
 * history as comma-separated product ids in the _historykey cookie. QueryProductByObject reads
 * that cookie for them and the table for signed-in users. Merge moves the cookie into the table
 * after sign-in and then deletes it. Add and BatchAdd read m_User, so they need an instance from
 * Create(User).
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using Shove;
using Shove.DatabaseFactory;
using SolteVex.MessageClient;
using SolteVex.Site.Business;
using SolteVex.Site.Service.Base;
using System.Web;

namespace SolteVex.Site.Service
{
    /// <summary>
    /// Each instance maps one table row; the inherited ID is what Update targets.
    /// </summary>
    public class ProductBrowseRecord : Service.Base.Service, IDisposable
    {
        #region propertys

        /// <summary>
        /// 用户Id
        /// </summary>
        public long UserId
        {
            get;
            set;
        }

        /// <summary>
        /// 时间
        /// </summary>
        public DateTime DateTime
        {
            get;
            set;
        }

        /// <summary>
        /// 商品Id
        /// </summary>
        public long ProductId
        {
            get;
            set;
        }

        #endregion

        #region Init & Dispose

        /// <summary>
        /// The finalizer and Dispose share _Dispose, which only drops the user reference and runs
        /// once thanks to isDispose.
        /// </summary>
        ~ProductBrowseRecord()
        {
            _Dispose();
        }

        public void Dispose()
        {
            _Dispose();
            GC.SuppressFinalize(this);
        }

        private bool isDispose = false;

        private User m_User;

        private void _Dispose()
        {
            if (isDispose)
            {
                return;
            }
            m_User = null;
            isDispose = true;
        }

        #endregion

        #region construction

        /// <summary>
        /// Constructors are protected, so callers go through the Create overloads. Each sets
        /// TableName, which the SQL in Add, BatchAdd and Update uses.
        /// </summary>
        protected ProductBrowseRecord()
        {
            TableName = "F8_ProductBrowseRecord";
        }

        protected ProductBrowseRecord(User user)
        {
            TableName = "F8_ProductBrowseRecord";
            m_User = user;
        }

        protected ProductBrowseRecord(DataRow rowInfo)
        {
            TableName = "F8_ProductBrowseRecord";
            Init(rowInfo);
        }

        /// <summary>
        /// A null row leaves every property at its default. An unparsable DateTime falls back to
        /// the current time, and unparsable numbers fall back to 0.
        /// </summary>
        private void Init(DataRow rowInfo)
        {
            if (null == rowInfo)
            {
                return;
            }

            ID = _Convert.StrToLong(rowInfo["Id"].ToString(), 0);
            DateTime = _Convert.StrToDateTime(rowInfo["DateTime"].ToString(), System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
            ProductId = _Convert.StrToLong(rowInfo["ProductId"].ToString(), 0);
            UserId = _Convert.StrToLong(rowInfo["UserId"].ToString(), 0);
        }

        #endregion

        #region static method

        /// <summary>
        /// 创建对象
        /// </summary>
        /// <returns>ProductBrowseRecord</returns>
        public static ProductBrowseRecord Create()
        {
            return new ProductBrowseRecord();
        }

        /// <summary>
        /// 创建对象
        /// </summary>
        /// <returns>ProductBrowseRecord</returns>
        public static ProductBrowseRecord Create(User user)
        {
            // The only factory that sets m_User, so it is the one to use before Add.
            return new ProductBrowseRecord(user);
        }

        /// <summary>
        /// 创建对象
        /// </summary>
        /// <returns>ProductBrowseRecord</returns>
        public static ProductBrowseRecord Create(DataRow rowInfo)
        {
            return new ProductBrowseRecord(rowInfo);
        }

        /// <summary>
        /// 查询用户浏览商品记录
        /// </summary>
        /// <returns>List<ProductBrowseRecord></returns>
        public static List<ProductBrowseRecord> QueryByObject(User user,string order, int pageSize, out string erMsg)
        {
            // A null or anonymous user gets an empty list, while a database error gives null with
            // erMsg set, so callers must handle both.
            erMsg = string.Empty;
            DataTable rowData = null;
            List<ProductBrowseRecord> lst = new List<ProductBrowseRecord>();
            if (user == null || !user.IsLogin)
            {
                return lst;
            }
            DBFactory dbFactory = DBFactory.Create(false);
            try
            {
                // The numeric user id forms the filter, and order is inserted as given, for
                // example "[DateTime] desc" from QueryProductByObject.
                rowData = dbFactory.Factory.Open("F8_ProductBrowseRecord", new Shove.DatabaseFactory.Factory.FieldCollect(ProductBrowseRecord.QueryFields), "UserId=" + user.ID, order, 0, pageSize);
            }
            catch (Exception _e)
            {
                dbFactory.CloseFactory(true);
                erMsg = _e.Message;
                return null;
            }

            dbFactory.CloseFactory(false);

            if (rowData != null && rowData.Rows.Count > 0)
            {
                foreach (DataRow row in rowData.Rows)
                {
                    lst.Add(ProductBrowseRecord.Create(row));
                }
                rowData.Dispose();
            }
            return lst;
        }

        /// <summary>
        /// 从历史记录中查询用户商品对象
        /// </summary>
        /// <param name="user"></param>
        /// <param name="erMsg"></param>
        /// <returns></returns>
        public static List<Product> QueryProductByObject(User user, int pageSize, out string erMsg)
        {
            erMsg = string.Empty;
            List<Product> _lst = new List<Product>();
            if (user == null || !user.IsLogin)
            {
                // Cookie ids are taken in stored order and pageSize is not applied. An entry that
                // is not a number becomes Product.Create(-1).
                string[] cookieParam = HttpUtility.UrlDecode(SitePublicFunction.GetCookieParas("_historykey", false)).Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                foreach (string str in cookieParam)
                {
                    _lst.Add(Service.Product.Create(_Convert.StrToLong(str,-1)));
                }
                return _lst;
            }
            // Newest views come first. On a query error the list stays empty and erMsg carries the
            // message.
            List<ProductBrowseRecord> _records = QueryByObject(user, "[DateTime] desc", pageSize, out erMsg);
            if (_records == null)
            {
                return _lst;
            }
            foreach (ProductBrowseRecord row in _records)
            {
                _lst.Add(Product.Create(row.ProductId));
            }
            return _lst;
        }

        public static bool Merge(User user, out string erMsg)
        {
            // Copies the cookie history into the user's rows while keeping the 20-row cap. Free
            // slots are filled through BatchAdd, then the oldest rows not just written are
            // overwritten with the remaining cookie ids. A cookie with fewer than two ids returns
            // true and is left in place.
            erMsg = string.Empty;
            if (user == null || !user.IsLogin)
            {
                erMsg = SitePublicFunction.BuildReturnMsg(10011);
                return false;
            }

            int add = 0;
            int update = 0;
            int initPos = 0;//开始的粒度

            string delId = string.Empty;

            string[] cookieParam = HttpUtility.UrlDecode(SitePublicFunction.GetCookieParas("_historykey", false)).Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            if (cookieParam.Length < 2)
            {
                return true;
            }

            bool rowState = true;
            DataTable rowData = null;
            DBFactory dbFactory = DBFactory.Create(true);

            ProductBrowseRecord _pbr = Create(user);

            try
            {
                rowData = dbFactory.Factory.Open("F8_ProductBrowseRecord", new Shove.DatabaseFactory.Factory.FieldCollect("Id"), "UserId = " + user.ID, "[DateTime]", 0, 0);
                int recordsCount = rowData == null ? 0 : rowData.Rows.Count;

                // update is the number of free slots and add the number of old rows to overwrite.
                // With 15 rows and 8 cookie ids, update is 5, add is min(3, 15) = 3 and initPos is
                // 0. So ids 0-4 fill the slots and ids 5-7 overwrite the three oldest rows.
                update = 20 - recordsCount;
                if (update > cookieParam.Length)
                {
                    update = cookieParam.Length;
                    add = 0;
                }
                else
                {
                    add = (cookieParam.Length - update) > recordsCount ? recordsCount : (cookieParam.Length - update);
                }
                //如果cookie记录量大于20，前面
                initPos = (update + add) < cookieParam.Length ? cookieParam.Length - update - add : 0;

                // With 20 rows and 25 ids, update is 0, add is 20 and initPos is 5. This block is
                // then skipped, and ids 5-24 overwrite all 20 rows from the first query.
                if (update > 0)
                {
                    for (int i = 0; i < update; i++)
                    {
                        _pbr.DateTime = System.DateTime.Now;
                        _pbr.UserId = user.ID;
                        _pbr.ProductId = _Convert.StrToLong(cookieParam[i + initPos], -1);
                        // BatchAdd returns the new row's id, or the id of an existing row for the
                        // same product after refreshing its time. Either id goes into delId so the
                        // overwrite step cannot pick that row.
                        long nid = _pbr.BatchAdd(out erMsg);
                        if (nid < 0)
                        {
                            rowState = false;
                            break;
                        }
                        delId += ("," + nid);
                    }
                    delId = delId.Trim(',');
                    if (add > 0 && !string.IsNullOrEmpty(delId))
                    {
                        // Re-reads the user's rows oldest first, leaving out those just written,
                        // so overwriting starts at the oldest untouched row.
                        rowData = dbFactory.Factory.Open("F8_ProductBrowseRecord", new Shove.DatabaseFactory.Factory.FieldCollect("Id"), "UserId = " + user.ID + " and Id not in (" + delId + ")", "[DateTime]", 0, 0);
                    }
                }
                if (!rowState)
                {
                    dbFactory.CloseFactory(true);
                    return false;
                }
                // Rows are overwritten in order. If fewer rows exist than add, the loop stops
                // early without error.
                for (int i = 0; i < add; i++)
                {
                    int index = i;
                    if (rowData.Rows.Count > index)
                    {
                        _pbr.ID = _Convert.StrToLong(rowData.Rows[index]["Id"].ToString(), -1);
                    }
                    else
                    {
                        break;
                    }
                    _pbr.UserId = user.ID;
                    // Overwrite ids follow the inserted ones in the cookie, at index i + update +
                    // initPos.
                    _pbr.ProductId = _Convert.StrToLong(cookieParam[i + update + initPos], -1);
                    _pbr.DateTime = System.DateTime.Now;
                    if (!_pbr.Update(out erMsg))
                    {
                        rowState = false;
                        break;
                    }
                }
            }
            catch (Exception _e)
            {
                dbFactory.CloseFactory(true);
                SitePublicFunction.RecordError(_e);
                erMsg = _e.Message;
                return false;
            }
            finally
            {
                // rowData is disposed on every exit, including after the catch has returned.
                if (rowData != null)
                {
                    rowData.Dispose();
                }
            }

            // CloseFactory gets true on each failure path and false on success, the same pattern
            // as the other methods here.
            dbFactory.CloseFactory(!rowState);

            if (!rowState)
            {
                return false;
            }

            // The cookie is removed only after every insert and overwrite has succeeded.
            SitePublicFunction.DelCookie("_historykey");
            return true;
        }

        #endregion

        #region private method

        /// <summary>
        /// 批除加入记录
        /// </summary>
        /// <param name="erMsg"></param>
        /// <returns></returns>
        private long BatchAdd(out string erMsg)
        {
            // Like Add but without the 20-row check, and returning the row id instead of a bool.
            // It refreshes the existing row for this user and product, or else inserts one; -1
            // means failure with erMsg set.
            erMsg = string.Empty;

            if (!OpenFactory(true))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1);
                return -1;
            }
            long was = 1;

            StringBuilder _sb = new StringBuilder();
            // Needs m_User from Create(User), and ProductId must be assigned before the call.
            _sb.Append("select Id from ").Append(TableName).Append(" where UserId = ").Append(m_User.ID).Append(" and ProductId = ").Append(ProductId);

            try
            {
                object _o = Factory.ExecuteScalar(SitePublicFunction.ConvertSqlForDbs(_sb.ToString()));
                // A found id above 0 means the product is already in the history, so only its time
                // is refreshed and one row per product is kept.
                if (_o != null && _Convert.StrToInt(_o.ToString(), -1) > 0)
                {
                    ID = (long)_o;
                    UserId = m_User.ID;
                    DateTime = System.DateTime.Now;
                    if (!Update(out erMsg))
                    {
                        CloseFactory(true);
                        return -1;
                    }
                    CloseFactory(false);
                    return ID;
                }

                if (!VerifyAdd(out erMsg))
                {
                    CloseFactory(true);
                    return -1;
                }

                // The value Insert returns is passed back as the new row's id, which Merge
                // collects in delId.
                was = Factory.Insert(
                   TableName,
                   new Shove.DatabaseFactory.Factory.FieldCollect(new string[] { "UserId", "ProductId", "DateTime" }),
                   new Shove.DatabaseFactory.Factory.FieldValueCollect(
                    new object[]{                         
                         m_User.ID,
                         ProductId,
                         SitePublicFunction.FormatDateTimeToString(System.DateTime.Now),                         
                       }
                   )
                   );
            }
            catch (Exception e)
            {
                CloseFactory(true);
                erMsg = e.Message;
                return -1;
            }

            if (was > 0)
            {
                CloseFactory(false);
                return was;
            }
            else
            {
                CloseFactory(true);
                erMsg = SitePublicFunction.BuildReturnMsg(30012);
                return -1;
            }
        }

        public bool Update(out string erMsg)
        {
            // Writes UserId, DateTime and ProductId to the row with this ID, which VerifyUpdate
            // requires to be at least 1. Fields from AddExtendFieldCollect join the same write.
            erMsg = string.Empty;
            if (!VerifyUpdate(out erMsg))
            {
                return false;
            }
            Shove.DatabaseFactory.Factory.FieldCollect fields = new Shove.DatabaseFactory.Factory.FieldCollect(new string[]{ 
                "UserId",
                "DateTime",
                "ProductId",
            });

            Shove.DatabaseFactory.Factory.FieldValueCollect fieldValues = new Shove.DatabaseFactory.Factory.FieldValueCollect(new object[]{
                UserId,
                SitePublicFunction.FormatDateTimeToString(DateTime),
                ProductId,
            });

            AddExtendFieldCollect(ref fields, ref fieldValues);

            if (!OpenFactory(true))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1);
                return false;
            }
            try
            {
                Factory.Update(TableName,
                                 fields,
                                 fieldValues,
                                 "Id=" + ID
                                 );
            }
            catch (Exception _e)
            {
                CloseFactory(true);
                erMsg = _e.Message;
                SitePublicFunction.RecordError(_e);
                return false;
            }

            CloseFactory(false);
            return true;
        }

        #endregion

        #region public method

        public bool Add(out string erMsg)
        {
            // Records one view of ProductId in one of three ways. An existing row for the product
            // only gets a new time; with 20 or more rows the oldest is overwritten; otherwise a
            // row is inserted.
            erMsg = string.Empty;

            // Instances from Create() or Create(DataRow) have no m_User and stop here with the
            // message for code 10011.
            if (m_User == null || !m_User.IsLogin)
            {
                erMsg = SitePublicFunction.BuildReturnMsg(10011);
                return false;
            }

            if (!OpenFactory(true))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1);
                return false;
            }
            long was = 1;

            StringBuilder _sb = new StringBuilder();
            _sb.Append("select Id from ").Append(TableName).Append(" where UserId = ").Append(m_User.ID).Append(" and ProductId = ").Append(ProductId);

            try
            {
                object _o = Factory.ExecuteScalar(SitePublicFunction.ConvertSqlForDbs(_sb.ToString()));
                if (_o != null && _Convert.StrToInt(_o.ToString(), -1) > 0)
                {
                    ID = (long)_o;
                    UserId = m_User.ID;
                    DateTime = System.DateTime.Now;
                    if (!Update(out erMsg))
                    {
                        CloseFactory(true);
                        return false;
                    }
                    CloseFactory(false);
                    return true;
                }

                DataTable rowData = Factory.Open("F8_ProductBrowseRecord", new Shove.DatabaseFactory.Factory.FieldCollect("Id"), "UserId = " + m_User.ID, "[DateTime]",0,0);

                // Row 0 is the oldest view, because the query sorts by DateTime ascending.
                if (rowData != null && rowData.Rows.Count >= 20)
                {
                    ID = _Convert.StrToLong(rowData.Rows[0]["Id"].ToString(), -1);
                    UserId = m_User.ID;
                    DateTime = System.DateTime.Now;
                    rowData.Dispose();
                    if (!Update(out erMsg))
                    {
                        CloseFactory(true);
                        return false;
                    }
                    CloseFactory(false);
                    return true;
                }

                if (!VerifyAdd(out erMsg))
                {
                    CloseFactory(true);
                    return false;
                }

                was = Factory.Insert(
                   TableName,
                   new Shove.DatabaseFactory.Factory.FieldCollect(new string[] { "UserId", "ProductId", "DateTime" }),
                   new Shove.DatabaseFactory.Factory.FieldValueCollect(
                    new object[]{                         
                         m_User.ID,
                         ProductId,
                         SitePublicFunction.FormatDateTimeToString(System.DateTime.Now),                         
                       }
                   )
                   );
            }
            catch (Exception e)
            {
                CloseFactory(true);
                erMsg = e.Message;
                return false;
            }

            if (was > 0)
            {
                CloseFactory(false);
                return true;
            }
            else
            {
                CloseFactory(true);
                erMsg = SitePublicFunction.BuildReturnMsg(30012);
                return false;
            }
        }

        /// <summary>
        /// 虚方法,用做添加档案时的数据验证
        /// </summary>
        public override bool VerifyAdd(out string erMsg)
        {
            // No checks are made before an insert.
            erMsg = string.Empty;
            return true;
        }

        /// <summary>
        /// 虚方法,用做更新档案时的数据验证
        /// </summary>
        public override bool VerifyUpdate(out string erMsg)
        {
            erMsg = string.Empty;
            // Update targets the row by Id, so an instance without a stored row id is refused
            // here.
            if (ID < 1)
            {
                erMsg = "无效的ID"; 
                return false;
            }
            return true;
        }

        #endregion

        /// <summary>
        /// Columns read by QueryByObject, matching the ones Init takes from each row.
        /// </summary>
        public static string[] QueryFields = new string[] {
            "Id",
            "UserId",
            "DateTime",
            "ProductId",
        };
    }
}
