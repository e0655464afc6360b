/*
 * Maps one row of the F8_OrdersLog table to an object and writes changes back to it. The
 * constructors are protected, so outside code gets instances through the static Create overloads.
 * With no argument the object is left unloaded. With an id the constructor reads that row through
 * the inherited factory connection. With a DataRow the columns are copied directly, and both the
 * id and DataRow paths fill properties through Init. Update runs VerifyUpdate first, then writes
 * the editable columns and any extension fields to the row whose Id equals ID. ToJSONString
 * renders a loaded record as a script-style object literal.
 */
using System;
using System.Text;
using System.Data;

using SolteVex.Site.Service.Base;
using ShoveException = Shove.ShoveException;
using SitePublicFunction = SolteVex.Site.Business.SitePublicFunction;
using SitePublicEnum = SolteVex.Site.Business.SitePublicEnum;
using SitePublicSet = SolteVex.Site.Business.SitePublicSet;
using Factory = Shove.DatabaseFactory.Factory;

namespace SolteVex.Site.Service
{
    /// <summary>
    /// 订单历史状态类
    /// </summary>
    public class OrderLog : SolteVex.Site.Service.Base.Service
    {
        /// <summary>
        /// Column list for reading a record; it is public and static so OrderLogCollection selects
        /// the same columns. Every name here is looked up by Init through the DataRow indexer,
        /// which throws if a column is missing, so the two lists must stay in step.
        /// </summary>
        public static string[] QueryFields = new string[] { "Id"
            , "DateTime"
            , "OptionContent"
            , "OptionId"
            , "ReleationId"
            , "Status"
        };
        #region 成员 变量,常量

        private DateTime _DateTime = DateTime.Now;
        public DateTime DateTime { get; set; }

        public string OptionContent { get; set; }

        public long OptionId { get; set; }

        public long ReleationId { get; set; }

        public int Status { get; set; }
        
        #endregion
        #region 属性

        #endregion
        #region class constructors

        /// <summary>
        /// Delegates with -1, which the id check below treats as no record, so the object starts
        /// with default property values.
        /// </summary>
        protected OrderLog() : this(-1) { }
        protected OrderLog(Int64 id)
        {
            this.TableName = "F8_OrdersLog";
            // A non-positive id skips the database entirely; TableName is set before this check so
            // Update still has its table.
            if (id <= 0)
                return;

            // If the connection cannot be opened the object simply stays unloaded, and the caller
            // gets no error.
            if (!OpenFactory())
                return;
            DataTable dt = null;
            try
            {
                // The id is a positive long here, so the concatenated condition holds only digits;
                // 0, 0 are passed as begin index and page size.
                dt = Factory.Open(TableName, new Factory.FieldCollect(QueryFields), "Id=" + id, string.Empty, 0, 0);
            }
            catch (Exception exc)
            {
                // On an exception the connection is closed with true, the error is logged, and the
                // object keeps its defaults.
                CloseFactory(true);
                SitePublicFunction.RecordError(exc);
                return;
            }
            CloseFactory(false);
            // A null or empty result disposes whatever table came back and leaves the properties
            // unset.
            if (dt == null || dt.Rows.Count == 0)
            {
                if (dt != null) dt.Dispose();
                return;
            }
            Init(dt.Rows[0]);
            dt.Dispose();
        }
        protected OrderLog(DataRow rowInfo)
        {
            this.TableName = "F8_OrdersLog";
            Init(rowInfo);
        }
        /// <summary>
        /// A null row is ignored, so Create(null) yields an empty object. The second argument of
        /// each converter call is the fallback: numeric columns that fail to parse become 0, and an
        /// unparseable DateTime falls back to the current time as text. A DBNull column turns into
        /// an empty string through ToString and therefore takes the fallback.
        /// </summary>
        private void Init(DataRow rowInfo)
        {
            if (rowInfo == null)
                return;
            this.ID = Shove._Convert.StrToLong(rowInfo["Id"].ToString(), 0);
            this.DateTime = Shove._Convert.StrToDateTime(rowInfo["DateTime"].ToString(), System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
            this.OptionId = Shove._Convert.StrToLong(rowInfo["OptionId"].ToString(), 0);
            this.OptionContent = rowInfo["OptionContent"].ToString();
            this.ReleationId = Shove._Convert.StrToLong(rowInfo["ReleationId"].ToString(), 0);
            this.Status = Shove._Convert.StrToInt(rowInfo["Status"].ToString(), 0);
        }

        public static OrderLog Create()
        {
            return new OrderLog();
        }
        public static OrderLog Create(long id)
        {
            return new OrderLog(id);
        }
        public static OrderLog Create(DataRow rowInfo)
        {
            return new OrderLog(rowInfo);
        }


        /// <summary>
        /// The finalizer and Dispose share _Dispose, which only sets a flag, so repeated calls do
        /// nothing further.
        /// </summary>
        ~OrderLog()
        {
            this._Dispose();
        }

        public void Dispose()
        {
            this._Dispose();
            GC.SuppressFinalize(this);
        }
        private bool isDispose = false;
        private void _Dispose()
        {
            if (this.isDispose)
                return;
            this.isDispose = true;
        }
        #endregion
        #region class methods
        /// <summary>
        /// Returns false with an empty erMsg when VerifyUpdate rejects the object. The field names
        /// and values below are paired by position, so both lists must keep the same order.
        /// </summary>
        public bool Update(out string erMsg)
        {
            erMsg = string.Empty;
            if (!this.VerifyUpdate(out erMsg))
                return false;
            Factory.FieldCollect fields = new Factory.FieldCollect(new string[]{
                 "DateTime"
                ,"OptionId"
                ,"OptionContent"
                ,"ReleationId"
                ,"Status"
            });
            Factory.FieldValueCollect values = new Factory.FieldValueCollect(
                new object[]{
                    SitePublicFunction.FormatDateTimeToString(this._DateTime)
                    ,this.OptionId
                    ,this.OptionContent
                    ,this.ReleationId
                    ,this.Status
                }
            );
            // The base class can append further field/value pairs here, before the connection
            // opens, so they go into the same update.
            this.AddExtendFieldCollect(ref fields, ref values);
            if (!OpenFactory())
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1);
                return false;
            }
            try
            {
                // The row is targeted by Id alone, and the value returned by Factory.Update is not
                // examined, so true means no exception was thrown.
                Factory.Update(TableName, fields, values, "Id=" + ID);
            }
            catch (Exception exc)
            {
                CloseFactory(true);
                erMsg = exc.Message;
                SitePublicFunction.RecordError(exc);
                return false;
            }
            CloseFactory(false);
            return true;
        }
        /// <summary>
        /// The only update precondition is a positive ID; a rejection leaves erMsg empty.
        /// </summary>
        public override bool VerifyUpdate(out string erMsg)
        {
            erMsg = string.Empty;
            if (this.ID <= 0)
                return false;
            return true;
        }

        /// <summary>
        /// Accepts every object; no add precondition is enforced here.
        /// </summary>
        public override bool VerifyAdd(out string erMsg)
        {
            erMsg = string.Empty;
            return true;
        }

        /// <summary>
        /// 参数文本化
        /// </summary>
        public string ToJSONString()
        {
            // An unloaded record (ID not positive) yields two quote characters. Otherwise the
            // properties go out under other keys: ReleationId as OrderNo, OptionContent as
            // StatusName, OptionId as UserId. For example, ID 5, ReleationId 12 and Status 2 start
            // the text as {Id:5,OrderNo:'12',Status:2. Unquoted keys and single-quoted values make
            // this a JavaScript object literal rather than strict JSON.
            if (ID <= 0)
                return "\"\"";
            StringBuilder s = new StringBuilder();
            s.Append("{Id:").Append(ID);
            s.Append(",OrderNo:'").Append(ReleationId).Append("'");
            s.Append(",Status:").Append(Status);
            s.Append(",StatusName:'").Append(OptionContent).Append("'");
            s.Append(",UserId:'").Append(OptionId).Append("'");
            // StringBuilder.Append formats the DateTime with the current culture's default
            // pattern, not the fixed text format used when writing to the database.
            s.Append(",DateTime:'").Append(DateTime).Append("'");
            s.Append(" }");
            return s.ToString();
        }
        #endregion
    }
}
