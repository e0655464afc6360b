/*
 * Models one row of table 150 with Name, Name_en and City_Id. An instance is built either by
 * querying the row by id or by wrapping a DataRow that was already read, and both paths end in
 * Init, which copies the row's columns into the properties. The static factories go through
 * ServiceFactoryCreator for single ids, rows and id arrays. ChildrensByObject reads one page of
 * rows for any condition and order and wraps each row through Create(DataRow).
 */
using System;
using System.Collections.Generic;
using System.Data;
using SolteVex.Site.Service.Base;
using SolteVex.Site.Business.Navigate.Base;
using SolteVex.Site.Business.Navigate.Field;
using static Shove.DatabaseFactory.Factory;

namespace SolteVex.Site.Business.Navigate.Others
{
    /// <summary>
    /// 区
    /// </summary>
    public class Area : SolteVex.Site.Service.Base.Service
    {
        #region field
        /// <summary>
        /// 所属市ID
        /// </summary>
        public long City_Id
        {
            get;
            set;
        }

        /// <summary>
        /// 地区名称
        /// </summary>
        public string Name
        {
            get
            {
                // When ID is below 1, for example after Init received a null row and set ID to -1,
                // the fixed placeholder text is returned and the stored name is ignored.
                if (this.ID < 1) { return "未知"; }
                return _Name;
            }
            set
            {
                _Name = value;
            }
        }
        /// <summary>地区名称</summary>
        private string _Name = string.Empty;
        /// <summary>
        /// 地区名称（拼音）
        /// </summary>
        public string Name_en
        {
            get;
            set;
        }
        #endregion

        #region 构造函数
        /// <summary>
        /// 构造方法
        /// </summary>
        /// <param name="id">区标识</param>
        protected Area(long id)
        {
            // The static TableID of 150 is copied into the base before the query, which reads
            // this.TableName. An id of zero or less, or a factory that fails to open, leaves the
            // object unloaded and records no error.
            base.TableID = TableID;
            if (id <= 0) { return; }
            if (!this.OpenFactory(false)) { return; }
            DataTable rowInfo = null;
            // Because id is a long, the condition is a plain numeric comparison. On an exception
            // the factory is closed with true, the error is recorded, and the object is left
            // unloaded.
            try { rowInfo = this.Factory.Open(this.TableName, new FieldCollect(QueryFields), "Id=" + id, string.Empty, 0, 0); }
            catch (Exception e) { this.CloseFactory(true); SitePublicFunction.RecordError(e); return; }
            this.CloseFactory(false);
            // When no row is found, the table is disposed and the properties keep their defaults.
            if (rowInfo == null || rowInfo.Rows.Count <= 0)
            {
                if (rowInfo != null) { rowInfo.Dispose(); }
                return;
            }
            this.Init(rowInfo.Rows[0]);
            rowInfo.Dispose();
        }
        /// <summary>
        /// 构造方法
        /// </summary>
        /// <param name="rowInfo">行信息</param>
        protected Area(DataRow rowInfo) { base.TableID = TableID; this.Init(rowInfo); }
        #endregion

        #region 静态方法
        /// <summary>
        /// 创建区
        /// </summary>
        /// <param name="id">ID</param>
        /// <returns>区</returns>
        public static Area Create(long id)
        {
            return ServiceFactoryCreator.Create<Area>(id, 50000);
        }
        /// <summary>
        /// 创建区
        /// </summary>
        /// <param name="rowInfo">区</param>
        /// <returns>区</returns>
        public static Area Create(DataRow rowInfo)
        {
            return ServiceFactoryCreator.Create<Area>(rowInfo, 50000);
        }
        /// <summary>
        /// 获取区集合
        /// </summary>
        /// <param name="ids">区ID集合</param>
        /// <returns>区集合</returns>
        public static List<Area> CreateGeneral(long[] ids)
        {
            // This is the same call as Create(long[]); both return the rows for the given ids as a
            // list of Area.
            return ServiceFactoryCreator.Create<Area, Area>(TableID, ids, QueryFields);
        }
        /// <summary>
        /// 获取区集合
        /// </summary>
        /// <param name="ids">区ID集合</param>
        /// <returns>区集合</returns>
        public static List<Area> Create(long[] ids)
        {
            return ServiceFactoryCreator.Create<Area, Area>(TableID, ids, QueryFields);
        }
        #endregion

        #region 获取数据
        /// <summary>
        /// 初始化信息
        /// </summary>
        /// <param name="rowInfo">行信息</param>
        private void Init(DataRow rowInfo)
        {
            if (rowInfo == null) { this.ID = -1; return; }
            // Parsing falls back to 0 for Id but to -1 for City_Id, so a row whose City_Id reads
            // "abc" gives -1.
            ID = Shove._Convert.StrToLong(rowInfo["Id"].ToString(), 0);
            Name = rowInfo["Name"].ToString();
            Name_en = rowInfo["Name_en"].ToString();
            City_Id = Shove._Convert.StrToLong(rowInfo["City_Id"].ToString(), -1);
        }
        #endregion

        #region static属性
        /// <summary>数据表标识</summary>
        public static long TableID = 150;
        /// <summary>查询字段</summary>
        public static string[] QueryFields = new string[]{
            "ID", "Name", "Name_en", "City_Id"
        };
        #endregion
        #region 数据索引
        #region 主要标签

        /// <summary>
        /// 按条件查找区。
        /// </summary>
        /// <param name="condition">查询条件。</param>
        /// <param name="order">查询排序。</param>
        /// <param name="beginIndex">获取记录的开始索引。</param>
        /// <param name="pageSize">获取记录的条数。</param>
        /// <returns>返回区集合。</returns>
        public static List<Area> ChildrensByObject(string condition, string order, int beginIndex, int pageSize)
        {
            List<Area> dataTypes = new List<Area>();

            DataTable dataSource = null;
            DBFactory DBFactory = DBFactory.Create(false);
            try
            {
                // The requested page of rows matching condition is read in a single query, then each
                // row is turned into an Area through Create(DataRow).
                dataSource = DBFactory.Factory.Open(Table.Create(Area.TableID).Name, new FieldCollect(Area.QueryFields), condition, order, beginIndex, pageSize);
            }
            catch (Exception ex) { DBFactory.CloseFactory(true); SitePublicFunction.RecordError(ex); return dataTypes; }
            DBFactory.CloseFactory(false);
            // A failed query or a null result returns an empty list rather than null, so callers
            // can iterate over the result without checking it.
            if (dataSource == null) { return dataTypes; }

            foreach (DataRow rowInfo in dataSource.Rows)
            {
                dataTypes.Add(Area.Create(rowInfo));
            }
            dataSource.Dispose();

            return dataTypes;
        }
		#endregion
		#endregion

    }
}
