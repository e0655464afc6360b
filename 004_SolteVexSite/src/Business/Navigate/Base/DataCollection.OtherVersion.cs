/*
 * Base collection for one database table. TableID selects the table, and its setter also resolves
 * the TableName that every direct query uses. Paged and full listings turn ids into general
 * service objects through DataFactory; paged ids come from QueryCacheProxy, while full listings
 * are read straight from the table. Counts are answered by the query cache. Update and Sum run
 * directly against the table inside an OpenFactory/CloseFactory pair, closing with true on an
 * error and false otherwise. Failures are logged through SitePublicFunction.RecordError and become
 * false or an empty list instead of exceptions.
 */
using System;
using System.Collections.Generic;
using Shove;
using static Shove.DatabaseFactory.Factory;
using System.Data.SqlClient;
using System.Web;
using System.Diagnostics;
using System.Data;
using System.IO;
using System.Web.Caching;
using SolteVex.Site.Cache;
using SolteVex.Site.Log;
using SolteVex.Site.Service.Base;
using SolteVex.Site.Business.Query;
using SolteVex.Site.Service;

namespace SolteVex.Site.Business.Navigate.Base
{
    public abstract class DataCollection : DBFactory, IDataCollection
    {
        private long _TableID = -1;
        /// <summary>
        /// Setting TableID also looks up TableName, so subclasses must assign TableID before any
        /// method that queries TableName runs; -1 marks it as unset.
        /// </summary>
        protected long TableID { get { return _TableID; } set { _TableID = value; TableName = Table.Create(value).Name; } }
        protected string TableName { get; set; }


        public abstract bool Remove(IService obj, out string erMsg);

        public abstract bool Remove(string condition, out string erMsg);


        /// <summary>
        /// 返回集合中所有对象
        /// </summary>
        /// <returns></returns>
        public virtual List<IService> ChildrensByObject(string condition, string order, int beginIndex, int pageSize)
        {
            // The query cache returns only the ids for the requested page, and DataFactory then
            // builds IService objects for those ids.
            long[] ids = QueryCacheProxy.Create(this.TableID, condition, order, beginIndex, pageSize).Result;
            var list = DataFactory.CreateByTable(TableID).CreateGeneral(ids);
            return list;
        }

        public virtual List<IService> ChildrensByObject(SitePublicEnum.DeviceDataType dataType, string condition, string order, int beginIndex, int pageSize)
        {
            long[] ids = QueryCacheProxy.Create(dataType, this.TableID, condition, order, beginIndex, pageSize).Result;
            var list = DataFactory.CreateByTable(TableID).CreateGeneral(ids);
            return list;
        }

        public virtual List<IService> ChildrensAll()
        {
            DataTable dt = null;
            // A factory that cannot be opened, a query error and a null table all give an empty
            // list; an Id that fails to parse becomes -1.
            if (!OpenFactory(false)) { return new List<IService>(); }
            try
            {
                dt = Factory.Open(TableName, new FieldCollect("Id"), string.Empty, string.Empty, 0, 0);
                
            }
            catch (Exception ex)
            {
                CloseFactory(true);
                SitePublicFunction.RecordError(ex);
                return new List<IService>();
            }
            CloseFactory(false);

            if (dt == null) { return new List<IService>(); }

            long[] ids = new long[dt.Rows.Count];
            int i = 0; foreach (DataRow row in dt.Rows)
            {
                ids[i++] = _Convert.StrToLong(row["Id"].ToString(), -1);
            }

            dt.Dispose();


            var list = DataFactory.CreateByTable(TableID).CreateGeneral(ids);
            return list;

        }


        /// <summary>
        /// 根据一个公共对象更新对象集合
        /// </summary>
        /// <returns></returns>
        public bool Update(FieldCollect fields, FieldValueCollect values, string condition, out string erMsg)
        {
            // Updates every row matching condition, with fields paired by position with values;
            // erMsg stays empty on success and holds the exception message on failure.
            erMsg = string.Empty;
            if (!OpenFactory(false))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1);
                return false;
            }
            try
            {
                Factory.Update(TableName, fields, values, condition);
            }
            catch (Exception ex)
            {
                CloseFactory(true);
                erMsg = ex.Message;
                SitePublicFunction.RecordError(ex);
                return false;
            }
            CloseFactory(false);
            return true;
        }

        /// <summary>
        /// 统计集合元素个数
        /// </summary>
        /// <returns></returns>
        public virtual int Count(string condition)
        {
            // Uses the current visitor's device, cast to DeviceDataType, as the device argument.
            return this.Count((SitePublicEnum.DeviceDataType)CachePage.CurrentVisitDevice, condition);
        }

        public virtual int Count(SitePublicEnum.DeviceDataType deviceType, string condition)
        {

            var list = this.Count(deviceType, condition, null);
            // The total is read from the Count property of the first returned row; no rows, or a
            // null list, give 0.
            if (list == null || list.Count == 0)
            {
                return 0;
            }
            return list[0].GetPropertyToInteger("Count");

        }

        public List<IService> Count(string condition, string[] groupBy)
        {
            return this.Count((SitePublicEnum.DeviceDataType)CachePage.CurrentVisitDevice, condition, groupBy);
        }

        public List<IService> Count(SitePublicEnum.DeviceDataType deviceType, string condition, string[] groupBy)
        {

            // Grouped counts come from the query cache and each returned item is one row; the
            // overload above passes null groupBy and reads only the first row.
            var ct = QueryCacheProxy.Create(deviceType, TableID, condition, groupBy);
            return ct.RowCount;
        }



        public virtual System.Collections.Generic.List<Common> Sum(string[] fields, string condition, string[] groupBy)
        {
            FieldCollect query = new FieldCollect();
            string groupByCondition = string.Empty;
            for (int i = 0; i < fields.Length; i++)
            {
                // Brackets are stripped and re-added, so both "[Price]" and "Price" give
                // sum([Price]) as [Price]; the caller's fields array is left holding the bare
                // names.
                fields[i] = fields[i].TrimStart('[').TrimEnd(']');
                query.Add("sum([" + fields[i] + "]) as [" + fields[i] + "]");
            }
            if (groupBy != null)
            {
                for (int i = 0; i < groupBy.Length; i++)
                {
                    // Group-by names are rewritten in the caller's array in bracketed form; for
                    // example, {"TypeId"} becomes {"[TypeId]"} and produces the clause " group by
                    // [TypeId]".
                    groupBy[i] = "[" + groupBy[i].TrimStart('[').TrimEnd(']') + "]";
                    query.Add(groupBy[i]);
                }
                groupByCondition = " group by " + string.Join(",", groupBy);
            }
            List<Common> list = new List<Common>();
            DataTable dt = null;
            if (!OpenFactory(false)) { return list; }


            DateTime dtStart = DateTime.Now;
            try
            {
                // The group-by clause is appended directly to condition, so condition must be a
                // bare filter expression; with an empty condition, only the group-by text is
                // passed.
                dt = Factory.Open(TableName, query, condition + groupByCondition, string.Empty, 0, 0);
            }
            catch (Exception ex)
            {
                CloseFactory(true);
                SitePublicFunction.RecordError(ex);
                return list;
            }
            CloseFactory(false);

            RuntimeLog.Write.Debug("#汇总SUM -->表:" + TableName + " -->ID:" + condition + " -->GroupBy:" + groupByCondition + " --->执行时间:" + DateTime.Now.Subtract(dtStart).Milliseconds);

            if (dt == null) { return list; }

            foreach (DataRow row in dt.Rows)
            {
                Common info = new Common();
                // Each result row becomes a Common holding the summed fields, plus the group-by
                // columns under their unbracketed names.
                foreach (string field in fields)
                {
                    info.SetProperty(field, row[field]);
                }
                if (groupBy != null)
                {
                    foreach (string field in groupBy)
                    {
                        string name = field.TrimStart('[').TrimEnd(']');
                        info.SetProperty(name, row[name]);
                    }
                }
                list.Add(info);
            }
            dt.Dispose();
            return list;
        }

    }
}
