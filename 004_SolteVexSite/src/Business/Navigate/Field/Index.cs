/*
 * Holds two hard-coded maps from table id to field names, one for ascending indexes and one for
 * descending indexes, and creates those indexes through TableFactory.CreateIndex. GetIndexs and
 * GetDESCIndexs rebuild their maps on every call, so an edit to them applies to the next ReBuild.
 * ReBuild with no arguments walks both maps, the one-argument form handles one table, and the
 * two-argument form handles one field of it. In each form, ascending indexes are created before
 * descending ones, and every form returns true.
 */
using System;
using System.Collections.Generic;
using Shove;
using SolteVex.Site.Service.Base;

namespace SolteVex.Site.Business.Navigate.Field
{
    /// <summary>
    /// 数据索引
    /// </summary>
    public class Index
    {
        /// <summary>
        /// 数据索引
        /// </summary>
        /// <returns>返回数据索引</returns>
        public static Index Create()
        {
            // The constructor is private, so this factory is how instances are obtained; an
            // instance holds no state of its own.
            return new Index();
        }

        /// <summary>
        /// 数据索引
        /// </summary>
        private Index()
        {
        }

        /// <summary>
        /// Maps table ids to the fields that get an ascending index. Dictionary.Add throws on a
        /// repeated key, so each table can be added only once here; a later change to an entry must
        /// use the indexer, as done for table 73 below.
        /// </summary>
        private Dictionary<int, string[]> GetIndexs()
        {
            Dictionary<int, string[]> indexs = new Dictionary<int, string[]>();

            indexs.Add(8, new string[] { "ParentId", "BackgroundShow" });

            // This entry is one string containing a comma, not two fields. It reaches CreateIndex
            // as a single field argument, and ReBuild(121, field) matches it only when field is
            // exactly this string.
            indexs.Add(121, new string[] { "MasterId,DeviceType" });

            // ReBuild(tableId, field) compares field names exactly, so the spelling and case used
            // here, such as isShow, is what a caller must pass.
            indexs.Add(17, new string[] { "TypeId", "MemberPrice", "Order", "MasterId", "isShow","HtmlFileName" });
            indexs.Add(120, new string[] { "MasterId,DeviceType" });
            indexs.Add(5, new string[] { "Order", "TypeId", "isShow","HtmlFileName" });
            indexs.Add(2, new string[] { "Order", "TypeId", "isShow","HtmlFileName" });
            indexs.Add(7, new string[] { "Order", "TypeId", "isShow","HtmlFileName" });
            indexs.Add(10, new string[] { "Order", "TypeId", "isShow","HtmlFileName" });
            indexs.Add(15, new string[] { "Order", "TypeId","HtmlFileName" });
            indexs.Add(26, new string[] { "Order", "TypeId","HtmlFileName" });
            indexs.Add(71, new string[] { "Order", "TypeId", "isShow" });
            indexs.Add(57, new string[] { "Order", "TypeId", "isShow" });

            indexs.Add(25, new string[] { "Order", "TypeId", "HtmlFileName" });
            indexs.Add(3, new string[] { "NavigateId", "ParentId", "HtmlFileName" });
            indexs.Add(6, new string[] { "NavigateId", "ParentId", "HtmlFileName" });
            indexs.Add(12, new string[] { "NavigateId", "ParentId", "HtmlFileName" });
            indexs.Add(18, new string[] { "NavigateId", "ParentId", "HtmlFileName" });
            indexs.Add(27, new string[] { "NavigateId", "ParentId", "HtmlFileName" });
            indexs.Add(28, new string[] { "NavigateId", "ParentId", "HtmlFileName" });
            indexs.Add(29, new string[] { "NavigateId", "ParentId", "HtmlFileName" });
            indexs.Add(30, new string[] { "NavigateId", "ParentId", "HtmlFileName" });
            indexs.Add(58, new string[] { "NavigateId", "ParentId" });
            indexs.Add(72, new string[] { "NavigateId", "ParentId" });
            indexs.Add(73, new string[] { "ParentId","HtmlFileName" });
            indexs.Add(34, new string[] {"OrderId", "ProductId"});
            indexs.Add(33, new string[] { "Status" });
            indexs.Add(35, new string[] { "UserId" });
            indexs.Add(77, new string[] { "UserId" });
            indexs.Add(39, new string[] { "CarriageWayId" });
            indexs.Add(40, new string[] { "CarriageCompanyId" });
            indexs.Add(38, new string[] { "Sort" });
            indexs.Add(74, new string[] { "TypeId" });
            indexs.Add(75, new string[] { "CouponType" });
            indexs.Add(70, new string[] { "CouponNo", "TypeId", "OrderId", "ReleaseUserId", "Status" });
            // The indexer overwrites the entry added for table 73 above instead of throwing, so
            // table 73 ends with ParentId, HtmlFileName and CouponType.
            indexs[73] = new string[] { "ParentId", "HtmlFileName", "CouponType" };
            indexs.Add(54, new string[] { "UserId", "CpsUserId", "CpsUrlId" });
            indexs.Add(46, new string[] { "UserId" });
            indexs.Add(50, new string[] { "UserId" });
            indexs.Add(48, new string[] { "TypeId" });
            indexs.Add(76, new string[] { "UserId" });
            indexs.Add(80, new string[] { "ExchangeId", "ProductId" });
            indexs.Add(79, new string[] { "OrderId", "UserId" });
            indexs.Add(43, new string[] { "Sender" });
            indexs.Add(44, new string[] { "TitleId", "UserName" });
            indexs.Add(83, new string[] { "OrderId" });
            indexs.Add(32, new string[] { "Key" });
            indexs.Add(55, new string[] { "ReleationId" });
            indexs.Add(41, new string[] { "Identify" });
            indexs.Add(89, new string[] { "ProductId", "TypeId", "UserGroupId" });
            indexs.Add(78, new string[] { "OrderId", "UserId" });
            indexs.Add(51, new string[] { "UserId", "OrderId" });
            indexs.Add(36, new string[] { "UserId", "OrderId" });
            indexs.Add(90, new string[] { "TableId", "Order" });
            indexs.Add(91, new string[] { "Option", "ColumnId", "NavigateId", "TypeId" });
            indexs.Add(87, new string[] { "Name" });
            indexs.Add(52, new string[] { "NavigateId", "TypeId", "ContentId", "IsReCreateEimsHtml", "IsError", "IsAutoCreateHtml", "IsUserCreateHtml", "SleepMillisecond", "IsCreateEimsHtml" });
            indexs.Add(100, new string[] { "MasterId" });
            indexs.Add(101, new string[] { "SPId" });
            indexs.Add(93, new string[] { "OpenId" });
            indexs.Add(95, new string[] { "WXUserId" });

            return indexs;

        }

        /// <summary>
        /// Maps table ids to the fields that get a descending index, which is requested by passing
        /// true as the last argument of CreateIndex. Every table listed here also has entries in
        /// GetIndexs. For example, a full rebuild of table 17 creates six ascending indexes and
        /// then one descending index on DateTime.
        /// </summary>
        private Dictionary<int, string[]> GetDESCIndexs()
        {
            Dictionary<int, string[]> indexs = new Dictionary<int, string[]>();

            indexs.Add(17, new string[] { "DateTime" });
            indexs.Add(5, new string[] { "DateTime" });
            indexs.Add(2, new string[] { "DateTime" });
            indexs.Add(7, new string[] { "DateTime" });
            indexs.Add(10, new string[] { "DateTime" });
            indexs.Add(15, new string[] { "DateTime" });
            indexs.Add(26, new string[] { "DateTime" });
            indexs.Add(71, new string[] { "DateTime" });
            indexs.Add(57, new string[] { "DateTime" });

            indexs.Add(25, new string[] { "DateTime" });
            indexs.Add(33, new string[] { "DateTime" });
            indexs.Add(46, new string[] { "DateTime" });

            return indexs;

        }

        #region 外部方法
        /// <summary>
        /// 重建索引
        /// </summary>
        /// <returns></returns>
        public bool ReBuild()
        {
            DBFactory DBFactory = DBFactory.Create(false);
            TableFactory tableFactory;
            // For each table, one TableFactory is created and then asked for one index per listed
            // field, in list order.
            foreach (KeyValuePair<int, string[]> tableFieldPair in this.GetIndexs())
            {
                tableFactory = TableFactory.Create(tableFieldPair.Key);
                foreach (string field in tableFieldPair.Value)
                {
                    tableFactory.CreateIndex(false, field, false);
                }
            }

            foreach (KeyValuePair<int, string[]> tableFieldPair in this.GetDESCIndexs())
            {
                tableFactory = TableFactory.Create(tableFieldPair.Key);
                foreach (string field in tableFieldPair.Value)
                {
                    tableFactory.CreateIndex(false, field, true);
                }
            }

            // True is returned whatever CreateIndex did, so callers get no per-index result from
            // this method.
            return true;
        }

        /// <summary>
        /// 重建索引
        /// </summary>
        /// <param name="tableId">重建的数据表</param>
        /// <returns></returns>
        public bool ReBuild(int tableId)
        {
            DBFactory DBFactory = DBFactory.Create(false);
            TableFactory tableFactory = TableFactory.Create(tableId);
            string[] fields;
            // TryGetValue lets an id that is in neither map pass without an exception; such a call
            // creates nothing and still returns true.
            if (this.GetIndexs().TryGetValue(tableId, out fields))
            {
                foreach (string field in fields)
                {
                    tableFactory.CreateIndex(false, field, false);
                }
            }

            if (this.GetDESCIndexs().TryGetValue(tableId, out fields))
            {
                foreach (string field in fields)
                {
                    tableFactory.CreateIndex(false, field, true);
                }
            }

            return true;
        }

        /// <summary>
        /// 重建索引
        /// </summary>
        /// <param name="tableId">重建的数据表</param>
        /// <param name="field">重建的字段</param>
        /// <returns></returns>
        public bool ReBuild(int tableId, string field)
        {
            DBFactory DBFactory = DBFactory.Create(false);
            TableFactory tableFactory = TableFactory.Create(tableId);
            string[] fields;
            if (this.GetIndexs().TryGetValue(tableId, out fields))
            {
                foreach (string fieldName in fields)
                {
                    // The comparison is ordinal and case-sensitive: ReBuild(17, "isShow") creates
                    // one ascending index, while "IsShow" matches no entry and creates none. A
                    // field listed in both maps would be indexed in both directions.
                    if (fieldName == field)
                    {
                        tableFactory.CreateIndex(false, fieldName, false);
                    }
                }
            }

            if (this.GetDESCIndexs().TryGetValue(tableId, out fields))
            {
                foreach (string fieldName in fields)
                {
                    // ReBuild(17, "DateTime") reaches only this branch and creates one descending
                    // index.
                    if (fieldName == field)
                    {
                        tableFactory.CreateIndex(false, fieldName, true);
                    }
                }
            }

            return true;
        }
        #endregion
    }
}
