/*
 * Maps rows of the F8_Banks table to payment-method objects. Instances are built in one of three
 * ways: empty, by loading one row by id, or from a DataRow already read. Every row-based path
 * fills its properties through Init. ChildrensByObject reads all rows matching a condition and
 * wraps each one, and ToJSONString turns active type-0 rows into a cached, device-filtered
 * JSON-like array. Update writes the editable columns back by Id, but only after VerifyUpdate
 * accepts the ID.
 */
using System;
using System.Data;
using Shove;
using SolteVex.Site.Business;
using SolteVex.Site.Cache;
using System.Collections.Generic;
using System.Text;
using SolteVex.Site.Service.Base;
using FieldCollect = Shove.DatabaseFactory.Factory.FieldCollect;
using FieldValueCollect = Shove.DatabaseFactory.Factory.FieldValueCollect;

namespace SolteVex.Site.Service
{
    public class PayWay : Base.Service, IDisposable
    {
        /// <summary>
        /// Table read and written by every query here; the constructors also copy it into
        /// base.TableName.
        /// </summary>
        public static string TableName = "F8_Banks";
        /// <summary>
        /// Columns requested on every read; Init reads all six from each row.
        /// </summary>
        public new static string[] QueryFields = new string[] { "Id", "Name", "LogoAddr", "Status", "Type", "Sort" };

        public string Name { get; set; }
        public string LogoAddr { get; set; }
        // 状态
        public int Status { get; set; }
        // 类型
        public int Type { get; set; }

        // 排序
        public int Sort { get; set; }
        /// <summary>
        /// Maps Status 0 to "暂停" and 1 to "启用"; any other value gives an empty string.
        /// </summary>
        public String StatusName
        {
            get
            {
                if (Status == 0)
                    return "暂停";
                else if (Status == 1)
                    return "启用";
                else
                    return string.Empty;
            }
        }

        /// <summary>
        /// The finalizer and Dispose share _Dispose, so both go through the isDispose guard.
        /// </summary>
        ~PayWay()
        {
            this._Dispose();
        }

        /// <summary>
        /// Set once by _Dispose; no other resource is released.
        /// </summary>
        private bool isDispose;
        public void Dispose()
        {
            this._Dispose();
            // After an explicit Dispose, the finalizer is suppressed.
            GC.SuppressFinalize(this);
        }

        private void _Dispose()
        {
            // Repeat calls return early, so disposing twice does nothing more.
            if (this.isDispose)
                return;

            this.isDispose = true;
        }

        #region create PayWay

        /// <summary>
        /// Create PayWay
        /// </summary>
        protected PayWay()
        {
            base.TableName = TableName;
        }

        public static PayWay Create()
        {
            return new PayWay();
        }

        /// <summary>
        /// build a PayWay object with id
        /// </summary>
        protected PayWay(System.Int64 id)
        {
            TableName = "F8_Banks";

            // A non-positive id returns before any database access, leaving all properties at
            // their defaults.
            if (id <= 0)
                return;

            // If the factory cannot be opened, the object stays unloaded.
            if (!this.OpenFactory(false))
                return;

            DataTable dt = null;
            try
            {
                // The filter is "Id=" plus the id, so id 5 gives "Id=5"; the order argument is
                // empty and the last two arguments are zero.
                dt = Factory.Open(TableName, new FieldCollect(QueryFields), "Id=" + id, string.Empty, 0, 0);
            }
            catch (Exception error)
            {
                // On an exception the factory is closed with true and the error is logged; the
                // object stays unloaded.
                this.CloseFactory(true);

                SitePublicFunction.RecordError(error);
                return ;
            }
            this.CloseFactory(false);

            // When no row matches, the table is disposed if present and Init is skipped.
            if (dt == null || dt.Rows.Count == 0)
            {
                if (dt != null)
                    dt.Dispose();

                return;
            }

            // Only the first returned row is used.
            this.Init(dt.Rows[0]);
            dt.Dispose();
        }

        public static PayWay Create(Int64 id)
        {
            return new PayWay(id);
        }

        /// <summary>
        /// build a PayWay object with DataRow
        /// <param name="rowInfo">DataRow</param>
        /// </summary>
        public static PayWay Create(DataRow rowInfo)
        {
            return new PayWay(rowInfo);
        }

        protected PayWay(DataRow rowInfo)
        {
            base.TableName = TableName;

            this.Init(rowInfo);
        }

        private void Init(DataRow rowInfo)
        {
            // A null row sets ID to -1, which VerifyUpdate later rejects.
            if (rowInfo == null)
            {
                ID = -1;
                return;
            }

            this.ID = _Convert.StrToLong(rowInfo["Id"].ToString(), 0);
            this.Name = rowInfo["Name"].ToString();
            // Status is parsed as a boolean and stored as 1 or 0; text that fails to convert gives
            // 0.
            this.Status = _Convert.StrToBool(rowInfo["Status"].ToString(), false) ? 1 : 0;
            this.LogoAddr = rowInfo["LogoAddr"].ToString();
            // Unparsable Type or Sort values fall back to 0.
            this.Type = _Convert.StrToInt(rowInfo["Type"].ToString(),0);
            this.Sort = _Convert.StrToInt(rowInfo["Sort"].ToString(), 0);
        }
        #endregion

        /// <summary>
        /// 查询从属对象
        /// </summary>
        /// <param name="condition">查询条件sql语句</param>
        /// <param name="order">排序sql语句</param>
        /// <param name="beginIndex">开始索引</param>
        /// <param name="pageSize">返回记录数</param>
        /// <returns></returns>
        public static List<PayWay> ChildrensByObject(string condition, string order, int beginIndex, int pageSize)
        {
            DataTable dt = null;
            List<PayWay> lst = new List<PayWay>();
            DBFactory dbFactory = DBFactory.Create(false);
            try
            {
                // Only condition reaches the query; order, beginIndex and pageSize are not used
                // here.
                dt = dbFactory.Factory.Open(TableName, new FieldCollect(QueryFields), condition, string.Empty, 0, 0);
            }
            catch (Exception error)
            {
                // On an exception the error is logged and the still-empty list is returned.
                dbFactory.CloseFactory(true);

                SitePublicFunction.RecordError(error);
                return lst;
            }
            dbFactory.CloseFactory(false);

            if (dt == null)
                return lst;

            // Each row becomes a PayWay through Create(DataRow), so Init's conversion rules apply.
            foreach (DataRow dr in dt.Rows)
                lst.Add(Create(dr));

            dt.Dispose();

            return lst;
        }

        #region 静态方法

        // 取JSON格式的支付方式数据
        public static String ToJSONString()
        {
            // The cache key appends CachePage.CurrentVisitDevice, and any non-empty cached string
            // is returned without a query.
            String _json = CacheData.Get<String>("PayWay.ToJSONString" + CachePage.CurrentVisitDevice);
            if (!string.IsNullOrEmpty(_json))
                return _json;

            var where = "Type = 0 and Status = 1";

            // When FromDevice is 2 the filter becomes "Type = 0 and Status = 1 and Id in (1,2,5)";
            // otherwise id 5 is excluded.
            if (CachePage.FromDevice == 2)
            {
                where += " and Id in (1,2,5)";
            }
            else
            {
                where += " and Id not in (5)";
            }


            List<PayWay> lst = PayWay.ChildrensByObject(where, String.Empty, 0, 0);
            // An empty result returns "[]" without storing it in the cache, so the next call
            // queries again.
            if (lst.Count == 0)
                return "[]";

            StringBuilder jsonSB = new StringBuilder("[");
            // tempCount records that the first element was written, so a comma goes before each
            // later element.
            Int32 tempCount = 0;
            foreach (PayWay accClear in lst)
            {
                if (tempCount == 0)
                    tempCount = 1;

                else
                    jsonSB.Append(",");

                jsonSB.Append("{");
                // Keys are unquoted and values are appended as they are, giving for example
                // {Id:1,Name:"A",LogoAddr:"b.png",Type:0}.
                jsonSB.Append("Id:").Append(accClear.ID).Append(",");
                jsonSB.Append("Name:\"").Append(accClear.Name).Append("\",");
                jsonSB.Append("LogoAddr:\"").Append(accClear.LogoAddr).Append("\",");
                jsonSB.Append("Type:").Append(accClear.Type);

                jsonSB.Append("}");
            }

            jsonSB.Append("]");

            _json = jsonSB.ToString();
            jsonSB = null;

            // The lifetime is 29*60*60 = 104400, stored under the same device-specific key read
            // above.
            CacheData.Set("PayWay.ToJSONString" + CachePage.CurrentVisitDevice, _json, 29 * 60 * 60);//缓存29小时
            return _json;
        }
        #endregion

        #region Update & Delete

        /// <summary>
        /// save object to database
        /// </summary>
        /// <returns></returns>
        public bool Update(out string erMsg)
        {
            erMsg = string.Empty;

            // VerifyUpdate runs first, so an object with ID 0 or less never reaches the database.
            if (!this.VerifyUpdate(out erMsg))
                return false;

            FieldCollect fieldNames = new FieldCollect(new string[] { "Name", "LogoAddr", "Status", "Type", "Sort" });
            FieldValueCollect fieldValues = new FieldValueCollect(new object[] { this.Name, this.LogoAddr, this.Status, this.Type, this.Sort });

            // AddExtendFieldCollect receives both collections by ref before the write.
            this.AddExtendFieldCollect(ref fieldNames, ref fieldValues);

            if (!this.OpenFactory(false))
            {
                // An open failure returns BuildReturnMsg(1), the same code VerifyUpdate uses.
                erMsg = SitePublicFunction.BuildReturnMsg(1);
                return false;
            }

            try
            {
                // Only the row whose Id equals this.ID is written.
                Factory.Update(TableName, fieldNames, fieldValues, "Id=" + this.ID);
            }
            catch (Exception error)
            {
                this.CloseFactory(true);
                // The exception's message is passed back to the caller through erMsg.
                erMsg = error.Message;

                SitePublicFunction.RecordError(error);
                return false;
            }
            this.CloseFactory(false);

            return true;
        }
        #endregion

        public override bool VerifyAdd(out string erMsg)
        {
            erMsg = string.Empty;

            // Returns false with an empty message for every object.
            return false;
        }

        public override bool VerifyUpdate(out string erMsg)
        {
            erMsg = string.Empty;


            // Objects from a failed lookup (ID -1 set by Init) or never loaded fail this check.
            if (this.ID <= 0)
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1); //can not find the object in database
                return false;
            }

            return true;
        }
    }
}
