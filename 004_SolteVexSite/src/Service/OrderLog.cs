/*
 * Represents one row of the F8_OrdersLog order log table. An instance can be empty, loaded by Id
 * or filled from an existing DataRow, and Init maps the row's columns to the properties in each
 * case. Update writes the properties and any extend fields back to the row matching ID, after
 * VerifyUpdate requires a positive ID. ToJSONString renders the entry as a script object literal.
 */
using System;
using System.Data;
using System.Text;


using SolteVex.Site.Service.Base;
using SolteVex.Site.Business;

using Shove;
using Shove.DatabaseFactory;

namespace SolteVex.Site.Service
{
    public class OrderLog : Service.Base.Service
    {
        /// <summary>订单日志.</summary>
        protected OrderLog() : this(-1) { }

        private System.DateTime _DateTime = System.DateTime.Now;
        /// <summary>订单日志.</summary>
        protected OrderLog(long id)
        {
            TableName = "F8_OrdersLog";

            // An id of 0 or less, or an Id with no row or a failed read, leaves the object
            // unloaded with ID not set by Init.
            if (id <= 0)
            {
                return;
            }
            if (!OpenFactory(false))
            {
                return;
            }

            DataTable dtResult = null;
            try
            {
                // The select uses QueryFields, which holds every column Init reads.
                dtResult = Factory.Open(TableName, new Factory.FieldCollect(QueryFields), "Id=" + id, string.Empty, 0, 0);
            }
            catch (Exception e)
            {
                CloseFactory(true);
                SitePublicFunction.RecordError(e);
                return;
            }
            CloseFactory(false);

            if (dtResult == null || dtResult.Rows.Count == 0)
            {
                if (dtResult != null)
                {
                    dtResult.Dispose();
                }
                return;
            }

            this.Init(dtResult.Rows[0]);
            dtResult.Dispose();
        }

        /// <summary>订单日志.</summary>
        protected OrderLog(DataRow rowInfo)
        {
            TableName = "F8_OrdersLog";

            this.Init(rowInfo);
        }

        /// <summary>
        /// The row must contain every column read below; a missing column makes the DataRow indexer
        /// throw. A null row leaves the object unfilled.
        /// </summary>
        private void Init(DataRow rowInfo)
        {
            if (rowInfo == null)
            {
                return;
            }

            ID = _Convert.StrToLong(rowInfo["Id"].ToString(), 0);
            // An unparsable DateTime falls back to the current time.
            DateTime = _Convert.StrToDateTime(rowInfo["DateTime"].ToString(), System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
            OptionId = _Convert.StrToLong(rowInfo["OptionId"].ToString(), 0);
            OptionContent = rowInfo["OptionContent"].ToString();
            ReleationId = _Convert.StrToLong(rowInfo["ReleationId"].ToString(), 0);
            Status = _Convert.StrToInt(rowInfo["Status"].ToString(), 0);
        }

        /// <summary>创建订单日志对象.</summary>
        public static OrderLog Create()
        {
            return new OrderLog();
        }

        /// <summary>创建订单日志对象.</summary>
        public static OrderLog Create(long id)
        {
            return new OrderLog(id);
        }

        /// <summary>创建订单日志对象.</summary>
        public static OrderLog Create(DataRow rowInfo)
        {
            return new OrderLog(rowInfo);
        }

        /// <summary>析构函数</summary>
        ~OrderLog()
        {
            _Dispose();
        }

        /// <summary>释放</summary> 
        public void Dispose()
        {
            _Dispose();

            System.GC.SuppressFinalize(this);
        }

        /// <summary>释放</summary> 
        private void _Dispose()
        {
            // Disposal only records that it happened; no resources are released here.
            if (isDispose)
            {
                return;
            }

            isDispose = true;
        }

        /// <summary>修改.</summary>
        public Boolean Update(out string erMsg)
        {
            erMsg = string.Empty;

            // A failed check returns false with the empty erMsg from VerifyUpdate.
            if (!VerifyUpdate(out erMsg))
                return false;

            Factory.FieldCollect fields = new Factory.FieldCollect(new string[]{
                "DateTime",
                "OptionId",
                "OptionContent",
                "ReleationId",
                "Status"});
            Factory.FieldValueCollect values = new Factory.FieldValueCollect(new object[]
            {
                SitePublicFunction.FormatDateTimeToString(this.DateTime),
                OptionId,
                OptionContent,
                ReleationId,
                Status
            });
            // The base class may append extend fields and values to both collections, which is why
            // they are passed by reference.
            this.AddExtendFieldCollect(ref fields, ref values);

            if (!OpenFactory(false))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1);
                return false;
            }

            try
            {
                // The update targets the single row whose Id equals this object's ID; a failure
                // closes with true and returns the exception message.
                Factory.Update(TableName, fields, values, "Id=" + ID);
            }
            catch (Exception e)
            {
                CloseFactory(true);
                erMsg = e.Message;
                SitePublicFunction.RecordError(e);

                return false;
            }
            CloseFactory(false);

            return true;
        }

        public override bool VerifyUpdate(out string erMsg)
        {
            erMsg = string.Empty;

            // An entry without a positive ID has no row to update, so the check fails with no
            // message.
            if (this.ID <= 0)
            {
                return false;
            }

            return true;
        }

        public override bool VerifyAdd(out string erMsg)
        {
            erMsg = string.Empty;
            // Adding has no preconditions.
            return true;
        }

        /// <summary>
        /// Init reads every one of these columns, so none can be removed without changing Init.
        /// </summary>
        public static string[] QueryFields = new string[] { "Id", "DateTime", "OptionContent", "OptionId", "ReleationId", "Status" };

        public string ToJSONString()
        {
            if (ID <= 0)
            {
                // An unloaded entry renders as an empty quoted string instead of an object.
                return "\"\"";
            }

            StringBuilder str = new StringBuilder();

            // Keys are unquoted and text values are in single quotes; ReleationId is emitted as
            // OrderNo, OptionContent as StatusName and OptionId as UserId. For ID 3, ReleationId
            // 100 and Status 1, the output begins {Id:3,OrderNo:'100',Status:1.
            str.Append("{Id:").Append(ID);
            str.Append(",OrderNo:'").Append(this.ReleationId).Append("'");
            str.Append(",Status:").Append(this.Status);
            str.Append(",StatusName:'").Append(this.OptionContent).Append("'");
            str.Append(",UserId:'").Append(this.OptionId).Append("'");
            str.Append(",DateTime:'").Append(this.DateTime).Append("'");
            str.Append(" }");

            return str.ToString();
        }

        public System.DateTime DateTime { get; set; }
        public string OptionContent { get; set; }
        public long OptionId { get; set; }
        private bool isDispose = false;
        public long ReleationId { get; set; }
        public int Status { get; set; }


    }
}
