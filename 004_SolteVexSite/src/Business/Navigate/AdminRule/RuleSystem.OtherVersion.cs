/*
 * Loads rows of T_BPList into RuleSystem objects in three ways: one row by Id, from a DataRow
 * already read, or as a paged list through QueryByObject. Each path ends in Init, which copies the
 * six columns named in QueryFields into properties, so those names must match what Init reads. An
 * Id below 1 or a null row leaves ID at -1, and a row that is not found leaves the fields unset.
 */
using System;
using System.Collections.Generic;
using System.Data;
using SolteVex.Site.Service.Base;
using Shove.DatabaseFactory;
using FieldCollect = Shove.DatabaseFactory.Factory.FieldCollect;

namespace SolteVex.Site.Business.Navigate.AdminRule
{
    public class RuleSystem : SolteVex.Site.Service.Base.Service, IRuleItem
    {
        public static readonly string TableName = "T_BPList";
        /// <summary>
        /// Init reads each of these columns by name, so if one is dropped here, Init fails on the
        /// absent DataRow column.
        /// </summary>
        public static string[] QueryFields = new string[] 
		{ 
			"Id",
            "PowerName",
			"Description",
            "Order",
            "Type",
            "ParentId",
		};

        /// <summary>
        /// 该系统管理权限的名称
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// 对该管理权限组件的说明
        /// </summary>
        public string Description { get; set; }

        public int Order { get; set; }

        public int Type { get; set; }
        /// <summary>
        /// 父Id
        /// </summary>
        public long ParentId { get; set; }

        protected RuleSystem(long id)
        {
            base.TableName = TableName;

            // Ids below 1 skip the database and mark the object invalid with ID -1.
            if (id < 1)
            {
                ID = -1;

                return;
            }

            DataTable dtbData = null;

            try
            {
                dtbData = Factory.Open(TableName, new FieldCollect(QueryFields), "Id=" + id, string.Empty, 0, 0);
            }
            catch (Exception e)
            {
                // After a read error is logged, the object is left without row data.
                SitePublicFunction.RecordError(e);

                return;
            }

            CloseFactory(false);

            // If no row matches, the properties keep their defaults, and any table that came back
            // is still disposed.
            if (dtbData == null || dtbData.Rows.Count == 0)
            {
                if (dtbData != null)
                {
                    dtbData.Dispose();
                }

                return;
            }

            // Only the first row is read.
            Init(dtbData.Rows[0]);
            dtbData.Dispose();
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="rowInfo">该节点所对应的数据行</param>
        protected RuleSystem(DataRow rowInfo)
        {
            base.TableName = TableName;

            Init(rowInfo);
        }

        /// <summary>
        /// This overload returns the interface, so callers holding IRuleItem can build a rule by
        /// id. The DataRow overload returns the concrete type that QueryByObject collects.
        /// </summary>
        public static IRuleItem Create(long id)
        {
            return new RuleSystem(id);
        }

        public static RuleSystem Create(DataRow rowInfo)
        {
            return new RuleSystem(rowInfo);
        }

        /// <summary>
        /// 初始化该节点的信息
        /// </summary>
        /// <param name="rowInfo">该节点所对应的数据行</param>
        protected void Init(DataRow rowInfo)
        {
            if (rowInfo == null)
            {
                ID = -1;

                return;
            }

            // Id, Order, Type and ParentId are each converted with -1 as the default argument,
            // which matches the -1 used for a null row.
            ID = Shove._Convert.StrToLong(rowInfo["Id"].ToString(), -1);
            Name = rowInfo["PowerName"].ToString();
            Description = rowInfo["Description"].ToString();
            Order = Shove._Convert.StrToInt(rowInfo["Order"].ToString(), -1);
            Type = Shove._Convert.StrToInt(rowInfo["Type"].ToString(), -1);
            ParentId = Shove._Convert.StrToLong(rowInfo["ParentId"].ToString(), -1);
        }

        /// <summary>
        /// 根据条件得到该系统管理权限列表
        /// </summary>
        /// <param name="condition">条件</param>
        /// <param name="order">排序方式</param>
        /// <param name="beginIndex">读取索引起始位(0表示从第一行开始读取)</param>
        /// <param name="pageSize">读取的行数(0表示不限制行数)</param>
        /// <param name="erMsg">出错时返回的错误原因</param>
        /// <returns>成功返回该系统管理权限列表，失败返回长度为0的该系统管理权限列表</returns>
        public static List<RuleSystem> QueryByObject(string condition, string order, int beginIndex, int pageSize, out string erMsg)
        {
            // erMsg is set only when Open throws. An error and a null result both return an empty
            // list, so erMsg is what tells them apart.
            erMsg = string.Empty;
            DataTable dtbData = null;
            List<RuleSystem> records = new List<RuleSystem>();
            DBFactory bg = DBFactory.Create(false);

            try
            {
                dtbData = bg.Factory.Open(TableName, new FieldCollect(QueryFields), condition, order, beginIndex, pageSize);
            }
            catch (Exception e)
            {
                // On failure the factory is closed with true, after a good read with false, and
                // the exception text is handed back in erMsg.
                bg.CloseFactory(true);
                erMsg = e.Message;
                SitePublicFunction.RecordError(e);

                return records;
            }

            bg.CloseFactory(false);

            if (dtbData == null)
            {
                return records;
            }

            // One RuleSystem is created per row, in the order the table came back.
            foreach (DataRow rowItem in dtbData.Rows)
            {
                records.Add(Create(rowItem));
            }

            return records;
        }
    }
}
