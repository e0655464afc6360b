/*
 * Abstract base for table-backed collections: a subclass sets TableID, which also resolves
 * TableName, and the shared methods then run against that table. Id lists for paging and counts
 * come from the query cache and become objects through DataFactory, while the full listing, bulk
 * update and sum open the database factory directly. Every direct path opens the factory, closes
 * it with true after an exception and with false on success, and logs the error. Removal is left
 * to subclasses, and Clear is defined as removal with an empty condition.
 */
using System.Collections.Generic;
using SolteVex.Site.Business.Query;
using SolteVex.Site.Log;
using SolteVex.Site.Service.Base;
using static Shove.DatabaseFactory.Factory;

namespace SolteVex.Site.Business.Navigate.Base
{
    /// <summary>
    /// 实现数据集接口
    /// </summary>
    public abstract class DataCollection : SolteVex.Site.Service.Base.DBFactory, IDataCollection
    {
        /// <summary>
        /// -1 until a subclass constructor sets TableID.
        /// </summary>
        private long _TableID = -1;
        /// <summary>
        /// 表唯一编号
        /// </summary>
        protected long TableID
        {
            get { return _TableID; }
            // Setting the id also resolves the table name, so TableID must be set before any
            // method that uses TableName.
            set { _TableID = value; TableName = Table.Create(value).Name; }
        }
        /// <summary>
        /// 表名字
        /// </summary>
        protected string TableName { get; set; }
        /// <summary>
        /// 通过条件、排序方式和分页获取所有子类，如果用于分页则condition的条件中不能带id等字段需用Table.表名
        /// </summary>
        /// <param name="condition">查询条件</param>
        /// <param name="order">排序方式</param>
        /// <param name="beginIndex">开始索引</param>
        /// <param name="pageSize">一页显示的数量，如果为小于等于0表示获取所有</param>
        public virtual List<IService> ChildrensByObject(string condition, string order, int beginIndex, int pageSize)
        {
            long[] ids = QueryCacheProxy.Create(TableID, condition, order, beginIndex, pageSize).Result;

            // Builds general service objects for the ids, where ContentCollection builds content
            // objects instead.
            return DataFactory.CreateByTable(TableID).CreateGeneral(ids);
        }
        /// <summary>
        /// 通过条件、排序方式和分页获取所有子类，如果用于分页则condition的条件中不能带id等字段需用Table.表名
        /// </summary>
        /// <param name="dataType">当前访问设备</param>
        /// <param name="condition">查询条件</param>
        /// <param name="order">排序方式</param>
        /// <param name="beginIndex">开始索引</param>
        /// <param name="pageSize">一页显示的数量，如果为小于等于0表示获取所有</param>
        public virtual List<IService> ChildrensByObject(SitePublicEnum.DeviceDataType dataType, string condition, string order, int beginIndex, int pageSize)
        {
            long[] ids = QueryCacheProxy.Create(dataType, TableID, condition, order, beginIndex, pageSize).Result;

            return DataFactory.CreateByTable(TableID).CreateGeneral(ids);
        }
        /// <summary>
        /// 获取所有子类
        /// </summary>
        public virtual List<IService> ChildrensAll()
        {
            System.Data.DataTable dt = null;

            if (!OpenFactory(false))
                return new List<IService>();

            try
            {
                // Reads only the Id column of every row, with no condition or order.
                dt = Factory.Open(TableName, new FieldCollect("Id"), string.Empty, string.Empty, 0, 0);
            }
            catch (System.Exception exc)
            {
                CloseFactory(true);
                SitePublicFunction.RecordError(exc);
                return new List<IService>();
            }

            CloseFactory(false);

            if (dt == null) 
                return new List<IService>();

            long[] ids = new long[dt.Rows.Count];
            int i=0;
            foreach (System.Data.DataRow row in dt.Rows)
                ids[i++] = Shove._Convert.StrToLong(row["Id"].ToString(), -1);

            dt.Dispose();

            return DataFactory.CreateByTable(TableID).CreateGeneral(ids);
        }
        /// <summary>
        /// 删除过滤器
        /// </summary>
        /// <param name="obj">要删除的对像</param>
        /// <param name="erMsg">出错信息</param>
        public abstract bool Remove(IService obj, out string erMsg);
        /// <summary>
        /// 根据条件删除数据，此方法会到内容中生成缓存 
        /// </summary>
        /// <param name="condition">条件</param>
        /// <param name="erMsg">出错信息</param>
        public abstract bool Remove(string condition, out string erMsg);
        /// <summary>
        /// 清空数据
        /// </summary>
        /// <param name="erMsg">出错信息</param>
        public virtual bool Clear(out string erMsg)
        {
            // An empty condition is handed to the subclass Remove; in ContentCollection it
            // resolves to every id in the table.
            return Remove(string.Empty, out erMsg);
        }

        /// <summary>
        /// 更新多条记录采用过滤器只会判断基本条件
        /// </summary>
        /// <param name="fields">字段集合</param>
        /// <param name="values">字段值</param>
        /// <param name="condition">条件</param>
        /// <param name="erMsg">返回的错误信息</param>
        public bool Update(FieldCollect fields, FieldValueCollect values, string condition, out string erMsg)
        {
            erMsg = string.Empty;

            if (!OpenFactory(false))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1);
                return false;
            }

            try
            {
                // The condition is passed as given, so one call updates all matching rows with the
                // same values.
                Factory.Update(TableName, fields, values, condition);
            }
            catch (System.Exception exc)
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
        /// 返回集合数
        /// </summary>
        /// <param name="condition">查询条件</param>
        public virtual int Count(string condition)
        {
            // The current visiting device from the page cache is cast to the device enum and
            // selects the device-specific count.
            return Count((SitePublicEnum.DeviceDataType)Cache.CachePage.CurrentVisitDevice, condition);
        }
        /// <summary>
        /// 返回集合数
        /// </summary>
        /// <param name="condition">查询条件</param>
        public virtual int Count(SitePublicEnum.DeviceDataType deviceType, string condition)
        {
            List<SolteVex.Site.Service.Base.IService> array = Count(deviceType, condition, null);

            // With no grouping, the query cache returns a single row carrying a "Count" property;
            // a null or empty result means 0.
            if (array == null || array.Count == 0) return 0;

            return array[0].GetPropertyToInteger("Count");
        }
        /// <summary>
        /// 返回统计集合
        /// </summary>
        /// <param name="condition">查询条件</param>
        /// <param name="groupBy">要分组字段</param>
        public List<SolteVex.Site.Service.Base.IService> Count(string condition, string[] groupBy)
        {
            return Count((SitePublicEnum.DeviceDataType)Cache.CachePage.CurrentVisitDevice, condition, groupBy);
        }
        /// <summary>
        /// 返回统计集合
        /// </summary>
        /// <param name="condition">查询条件</param>
        /// <param name="groupBy">要分组字段</param>
        public List<SolteVex.Site.Service.Base.IService> Count(SitePublicEnum.DeviceDataType deviceType, string condition, string[] groupBy)
        {
            // With groupBy set, each returned item is one group row.
            return QueryCacheProxy.Create(deviceType, TableID, condition, groupBy).RowCount;
        }
        /// <summary>
        /// 汇总
        /// </summary>
        /// <param name="condition">过滤条件</param>
        /// <param name="fields">要汇总的字段</param>
        /// <param name="groupBy">groupBy</param>
        public virtual List<Common> Sum(string[] fields, string condition, string[] groupBy)
        {
            FieldCollect fs = new FieldCollect();
            string groupCondition = string.Empty;

            for (int i = 0; i < fields.Length; i++)
            {
                // The caller's fields array is rewritten in place; a field "[Price]" or "Price"
                // becomes "sum([Price]) as [Price]", and the unbracketed name is kept for reading
                // the result.
                fields[i] = fields[i].TrimStart('[').TrimEnd(']');
                fs.Add("sum([" + fields[i] + "]) as [" + fields[i] + "]");
            }

            if (groupBy != null)
            {
                for (int i = 0; i < groupBy.Length; i++)
                {
                    // Group columns are bracketed in place ("Type" becomes "[Type]") and selected
                    // alongside the sums, so each result row carries its group key.
                    groupBy[i] = "[" + groupBy[i].TrimStart('[').TrimEnd(']') + "]";

                    fs.Add(groupBy[i]);
                }
                // The group-by clause is appended to the condition text, because Open takes no
                // separate grouping argument.
                groupCondition = " group by " + string.Join(",", groupBy);
            }

            List<Common> list = new List<Common>();
            System.Data.DataTable dt = null;

            if (!OpenFactory(false))
                return list;

            System.DateTime dt1 = System.DateTime.Now;
            try
            {
                dt = Factory.Open(TableName, fs, condition + groupCondition, string.Empty, 0, 0);
            }
            catch (System.Exception exc)
            {
                CloseFactory(true);
                SitePublicFunction.RecordError(exc);
                return list;
            }

            CloseFactory(false);

            // Writes the table, condition, group clause and elapsed time to the debug log.
            RuntimeLog.Write.Debug("#汇总SUM -->表:" + TableName + " -->ID:" + condition + " -->GroupBy:" + groupCondition + " --->执行时间:" + System.DateTime.Now.Subtract(dt1).Milliseconds);

            if (dt == null) return list;

            foreach (System.Data.DataRow row in dt.Rows)
            {
                Common c = new Common();
                // Each row becomes one Common with a property per summed field and per group
                // column, named without brackets.
                foreach (string s in fields)
                    c.SetProperty(s, row[s]);
                if (groupBy != null)
                    foreach (string g in groupBy)
                    {
                        string name = g.TrimStart('[').TrimEnd(']');
                        c.SetProperty(name, row[name]);
                    }

                list.Add(c);
            }
            dt.Dispose();

            return list;
        }
    }
} 
