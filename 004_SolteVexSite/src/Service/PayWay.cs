/*
 * Wraps rows of the F8_Banks table as payment-method objects and builds a cached list of them for
 * the front end. Objects come from a row, from an id lookup that opens a database factory, or
 * empty for a new record. ToJSONString reads active rows of type 0 through ChildrensByObject and
 * caches the text under a device-specific key. Update writes the editable columns back by Id once
 * VerifyUpdate has passed.
 */
using System;
using System.Collections.Generic;
using System.Text;
using SolteVex.Site.Business;

namespace SolteVex.Site.Service
{
    public class PayWay : Base.Service, IDisposable
    {
        /// <summary>
        /// Static table name; instance constructors copy it into the base service's table name.
        /// </summary>
        public static string TableName = "F8_Banks";
        public static string[] QueryFields = new string[] { "Id", "Name", "LogoAddr", "Status", "Type", "Sort" };
        /// <summary>
        /// Guard that makes repeated dispose calls no-ops.
        /// </summary>
        private bool isDispose = false;

        public string Name { get; set; }
        public string LogoAddr { get; set; }
        public int Status { get; set; }
        public int Type { get; set; }
        public int Sort { get; set; }

        /// <summary>
        /// Status 0 maps to "暂停" and 1 to "启用"; any other value gives an empty string.
        /// </summary>
        public string StatusName
        {
            get
            {
                if (Status == 0) return "暂停";
                if (Status == 1) return "启用";
                return string.Empty;
            }
        }

        /// <summary>
        /// The finalizer only sets the dispose flag; there are no other resources for it to
        /// release.
        /// </summary>
        ~PayWay()
        {
            _Dispose();
        }

        public void Dispose()
        {
            _Dispose();
            // Suppressing finalization after an explicit dispose skips the finalizer, which would
            // only repeat the flag set.
            GC.SuppressFinalize(this);
        }

        private void _Dispose()
        {
            if (this.isDispose == true)
                return;
            this.isDispose = true;
        }

        protected PayWay()
        {
            base.TableName = PayWay.TableName;
        }

        /// <summary>
        /// 创建一个新的支付方式对象
        /// </summary>
        /// <returns>对象实例</returns>
        public static PayWay Create()
        {
            return new PayWay();
        }

        protected PayWay(long id)
        {
            TableName = "F8_Banks";
            // A non-positive id leaves the object unloaded and skips the database call.
            if (id <= 0) return;
            if (!this.OpenFactory(false)) { return; }
            System.Data.DataTable dt = null;
            try
            {
                dt = Factory.Open(TableName, new Shove.DatabaseFactory.Factory.FieldCollect(QueryFields)
                                , "Id=" + id
                                , string.Empty, 0, 0);
            }
            catch (Exception ex)
            {
                // On a query failure the factory is closed with true, the error is recorded, and
                // the object stays unloaded.
                this.CloseFactory(true);
                SitePublicFunction.RecordError(ex);
                return;
            }
            this.CloseFactory(false);
            // No matching row also leaves the object unloaded; the table is still disposed.
            if (dt == null || dt.Rows.Count == 0)
            {
                if (dt != null) dt.Dispose();
                return;
            }
            this.Init(dt.Rows[0]);
            dt.Dispose();
        }

        public static PayWay Create(long id)
        {
            return new PayWay(id);
        }

        public static PayWay Create(System.Data.DataRow rowInfo)
        {
            return new PayWay(rowInfo); ;
        }
        protected PayWay(System.Data.DataRow rowInfo)
        {
            base.TableName = PayWay.TableName;
            this.Init(rowInfo);
        }

        /// <summary>
        /// A null row sets ID to -1, which VerifyUpdate rejects.
        /// </summary>
        private void Init(System.Data.DataRow rowInfo)
        {
            if (rowInfo == null)
            {
                this.ID = -1;
                return;
            }
            this.ID = Shove._Convert.StrToLong(rowInfo["Id"].ToString(), 0);
            this.Name = rowInfo["Name"].ToString();
            // Status is parsed as a boolean and stored as 1 or 0, so a stored "True" becomes 1.
            this.Status = Shove._Convert.StrToBool(rowInfo["Status"].ToString(), false) ? 1 : 0;
            this.LogoAddr = rowInfo["LogoAddr"].ToString();
            this.Type = Shove._Convert.StrToInt(rowInfo["Type"].ToString(), 0);
            this.Sort = Shove._Convert.StrToInt(rowInfo["Sort"].ToString(), 0);
        }

        /// <summary>
        /// 根据条件获取对象列表
        /// </summary>
        /// <param name="condition">条件</param>
        /// <param name="order">排序</param>
        /// <param name="beginIndex">开始索引</param>
        /// <param name="pageSize">分页大小，设置为0取全部</param>
        /// <returns>对象列表</returns>
        public static List<PayWay> ChildrensByObject(string condition, string order, int beginIndex, int pageSize)
        { 
            System.Data.DataTable dt = null;
            List<PayWay> al = new List<PayWay>();
            Base.DBFactory dbFactory = Base.DBFactory.Create(false);
            try
            {
                // Only condition filters the rows; on a query error or a null table the method
                // returns an empty list.
                dt = dbFactory.Factory.Open("F8_Banks", new Shove.DatabaseFactory.Factory.FieldCollect(QueryFields), condition, string.Empty, 0, 0);
            }
            catch (Exception ex)
            {
                dbFactory.CloseFactory(true);
                SitePublicFunction.RecordError(ex);
                return al;
            }
            dbFactory.CloseFactory(false);
            if (dt == null) return al;
            foreach (System.Data.DataRow dr in dt.Rows) { al.Add(PayWay.Create(dr)); }
            dt.Dispose();
            return al;
        }

        /// <summary>
        /// 转换为JSON字符串.
        /// </summary>
        /// <returns></returns>
        public static string ToJSONString()
        {
            // Requests with FromDevice 2 use their own cache key, so the shorter device list and
            // the full list are cached separately.
            string cacheKey = Cache.CachePage.FromDevice == 2 ? "PayWay.ToJSONString.2" : "PayWay.ToJSONString";
            string jsonString = Cache.CacheData.Get<string>(cacheKey);
            if (!string.IsNullOrEmpty(jsonString)) return jsonString;
            string condition = "Type = 0 and Status = 1";
            if (Cache.CachePage.FromDevice == 2)
            { 
                // For that device the list is further limited to rows with Id 1 or 2.
                condition += " and Id in (1,2)";
            }
            List<PayWay> payWayList = ChildrensByObject(condition,
                string.Empty,
                0,
                0);
            // An empty result returns "[]" without caching, so the next call queries again.
            if (payWayList.Count == 0) return "[]";
            StringBuilder json = new StringBuilder("[");
            int p = 0;
            foreach (PayWay payWay in payWayList)
            {
                // p marks the first item, so commas go only between entries.
                if (p == 0) { p = 1; }
                else { json.Append(","); }
                json.Append("{");
                // Keys are written without quotes, for example
                // {Id:3,Name:"A",LogoAddr:"b.png",Type:0}; Name and LogoAddr are inserted without
                // escaping.
                json.Append("Id:").Append(payWay.ID).Append(",");
                json.Append("Name:\"").Append(payWay.Name).Append("\",");
                json.Append("LogoAddr:\"").Append(payWay.LogoAddr).Append("\",");
                json.Append("Type:").Append(payWay.Type);
                json.Append("}");
            }
            json.Append("]");
            string format = json.ToString();
            json = null;
            // The text is cached with a lifetime argument of 3000 and returned as is until it
            // expires.
            Cache.CacheData.Set(cacheKey, format, 3000);
            return format;
        }

        /// <summary>
        /// 更新数据记录
        /// </summary>
        /// <returns>true, false</returns>
        public bool Update(out string erMsg)
        {
            erMsg = string.Empty;
            // Requires a loaded object with ID > 0.
            if (!this.VerifyUpdate(out erMsg)) { return false; }
            // 扩展字段处理
            Shove.DatabaseFactory.Factory.FieldCollect HArry = new Shove.DatabaseFactory.Factory.FieldCollect(new string[] { "Name", "LogoAddr", "Status", "Type", "Sort" });
            // Values must line up one-to-one with the column names in HArry; both collections are
            // passed by ref to AddExtendFieldCollect before the write.
            Shove.DatabaseFactory.Factory.FieldValueCollect UArry = new Shove.DatabaseFactory.Factory.FieldValueCollect(new object[] { this.Name, this.LogoAddr, this.Status, this.Type, this.Sort });
            this.AddExtendFieldCollect(ref HArry, ref UArry);
            if (!this.OpenFactory(false)) { erMsg = SitePublicFunction.BuildReturnMsg(SitePublicFunction.ReturnMsgCode.DataBaseException); return false; }
            try
            {
                // The update is keyed only on this object's Id.
                this.Factory.Update(TableName, HArry, UArry, "Id=" + this.ID);
            }
            catch (Exception ex)
            {
                // On failure the factory is closed with true, and the exception message is
                // returned in erMsg.
                this.CloseFactory(true);
                erMsg = ex.Message;
                SitePublicFunction.RecordError(ex);
                return false;
            }
            this.CloseFactory(false);
            return true;
        }

        #region Base.Service implementation

        /// <summary>
        /// Always returns false with an empty message, so adding a record through this check never
        /// passes.
        /// </summary>
        public override bool VerifyAdd(out string erMsg)
        {
            erMsg = string.Empty;
            return false;
        }

        public override bool VerifyUpdate(out string erMsg)
        {
            erMsg = string.Empty;
            // A record without a positive Id cannot be updated and reports a database-exception
            // message.
            if (this.ID <= 0) { erMsg = SitePublicFunction.BuildReturnMsg(SitePublicFunction.ReturnMsgCode.DataBaseException); return false; };
            return true;
        }

        #endregion
    }
}
