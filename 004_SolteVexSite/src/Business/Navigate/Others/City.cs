/*
 * Models one city row, with its name, English name and province id, and loads lists of cities.
 * Single objects come from the Create methods through ServiceFactoryCreator. The protected
 * constructors either query one row by id through the base class's factory, or copy a supplied
 * DataRow through Init. QueryByObject and ChildrensByObject run paged queries with a DBFactory,
 * close it, and turn each row into a City through Create(DataRow). Exceptions are logged through
 * SitePublicFunction.RecordError and end in an empty list instead of being rethrown.
 */
using Shove.DatabaseFactory;
using SolteVex.Site.Business.Navigate.Base;
using SolteVex.Site.Service.Base;
using System;
using System.Collections.Generic;
using System.Data;


namespace SolteVex.Site.Business.Navigate.Others
{
    /// <summary>
    /// 城市处理类
    /// </summary>
    public class City : SolteVex.Site.Service.Base.Service
    {
        /// <summary>
        /// 
        /// 省份ID
        /// 
        /// </summary>
        public long Province_Id { get; set; }

        /// <summary>
        /// 
        /// 名称
        /// 
        /// </summary>
        public string Name
        {
            get
            {
                // Any ID below 1 reads as 未知, whatever _Name holds. For example, a city built with
                // id 0 never loads a row and shows 未知.
                if (this.ID < 1L)
                    return "未知";
                else
                    return this._Name;
            }
            set
            {
                this._Name = value;
            }
        }

        /// <summary>
        /// 
        /// 名称
        /// 
        /// </summary>
        public string Name_en { get; set; }

        /// <summary>
        /// Starts as an empty string, so a loaded city whose row was never read still has a
        /// non-null backing value.
        /// </summary>
        private string _Name = string.Empty;

        /// <summary>
        /// 城市数据表ID号
        /// </summary>
        public static long TableID = 149;

        /// <summary>
        /// 城市表默认查询字段
        /// </summary>
        public static string[] QueryFields = new string[] { "ID", "Name", "Name_en", "Province_Id" };


        #region 构造函数
        /// <summary>
        /// 城市构造函数
        /// <param name="id">城市标识</param>
        /// </summary>
        protected City(long id)
        {
            // Set before the early returns, so even an empty object carries the city table id.
            base.TableID = City.TableID;

            // A non-positive id skips the query, which leaves ID unset, and Name then reports 未知.
            if (id <= 0)
                return;

            if (!this.OpenFactory(false))
                return;

            DataTable info = null;
            try
            {
                // The id is a long, so the condition text is always a plain number, for example
                // Id=12.
                info = this.Factory.Open(this.TableName, new Factory.FieldCollect(City.QueryFields), "Id=" + id, string.Empty, 0, 0);
            }
            catch (Exception ex)
            {
                // The error flag is passed to CloseFactory only on this failure path. The object
                // is left unloaded.
                this.CloseFactory(true);
                SitePublicFunction.RecordError(ex);
                return;
            }
            this.CloseFactory(false);

            // When no row matches, the object stays empty. The table is disposed either way once
            // it is no longer needed.
            if (info == null || info.Rows.Count == 0)
            {
                if (info != null) info.Dispose();
                return;
            }
            this.Init(info.Rows[0]);
            info.Dispose();
        }

        /// <summary>
        /// 城市构造函数
        /// <param name="rowInfo">城市数据</param>
        /// </summary>
        protected City(DataRow rowInfo)
        {
            base.TableID = City.TableID;
            this.Init(rowInfo);
        }

        /// <summary>
        /// 创建城市对象
        /// <param name="id">城市标识</param>
        /// <returns>城市对象</returns>
        /// </summary>
        public static City Create(long id)
        {
            // Construction goes through ServiceFactoryCreator rather than calling the protected
            // constructor directly.
            return SolteVex.Site.Service.Base.ServiceFactoryCreator.Create<City>(id, 50000);
        }

        /// <summary>
        /// 城市数据对象
        /// <param name="rowInfo">城市数据</param>
        /// <returns>城市对象</returns>
        /// </summary>
        public static City Create(DataRow rowInfo)
        {
            return SolteVex.Site.Service.Base.ServiceFactoryCreator.Create<City>(rowInfo, 50000);
        }

        /// <summary>
        /// 创建城市目录对象集合
        /// <param name="ids">城市表标识</param>
        /// <returns>城市对象集合</returns>
        /// </summary>
        public static List<City> CreateGeneral(long[] ids)
        {
            // Makes exactly the same call as Create(long[]) below.
            return SolteVex.Site.Service.Base.ServiceFactoryCreator.Create<City, City>(City.TableID, ids, City.QueryFields);
        }

        /// <summary>
        /// 创建城市目录对象集合
        /// <param name="ids">城市表标识</param>
        /// <returns>城市对象集合</returns>
        /// </summary>
        public static List<City> Create(long[] ids)
        {
            return SolteVex.Site.Service.Base.ServiceFactoryCreator.Create<City, City>(City.TableID, ids, City.QueryFields);
        }
        #endregion

        #region 实现

        /// <summary>
        /// 初始化
        /// </summary>
        private void Init(DataRow rowInfo)
        {
            if (rowInfo == null)
                return;
            // An id that cannot be parsed becomes 0, so the city then reads as unknown. A missing
            // province becomes -1; for example, an empty Province_Id gives -1.
            this.ID = Shove._Convert.StrToLong(rowInfo["Id"].ToString(), 0);
            this.Name = rowInfo["Name"].ToString();
            this.Name_en = rowInfo["Name_en"].ToString();
            this.Province_Id = Shove._Convert.StrToLong(rowInfo["Province_Id"].ToString(), -1);
        }


        /// <summary>
        /// 城市对象查询
        /// </summary>
        /// <param name="condition">条件</param>
        /// <param name="order">排序字段</param>
        /// <param name="beginIndex">起始索引</param>
        /// <param name="pageSize">页面大小</param>
        public static List<City> QueryByObject(string condition, string order, int beginIndex, int pageSize,out string erMsg)
        {
            // Reads from the literal table name T_System_Citys, and passes condition and order
            // through unchanged.
            erMsg = string.Empty;
            DataTable dt = null;
            List<City> citys = new List<City>();
            DBFactory db = DBFactory.Create(false);

            try
            {
                dt = db.Factory.Open("T_System_Citys", new Factory.FieldCollect(QueryFields), condition, order, beginIndex, pageSize);
            }
            catch (Exception ex)
            {
                db.CloseFactory(true);
                // On failure, the caller gets the exception message in erMsg along with an empty
                // list.
                erMsg = ex.Message;
                SitePublicFunction.RecordError(ex);
                return citys;
            }
            db.CloseFactory(false);
            // A null table gives an empty list rather than null.
            if (dt == null)
                return citys;

            foreach (DataRow row in dt.Rows)
            {
                citys.Add(City.Create(row));
            }
            return citys;
        }
        #endregion


        /// <summary>
        /// 查询子集
        /// </summary>
        /// <param name="condition">查询条件</param>
        /// <param name="order">排序</param>
        /// <param name="beginIndex">起始索引</param>
        /// <param name="pageSize">页面大小</param>
        /// <returns>子集对象集合</returns>
        public static List<City> ChildrensByObject(string condition, string order, int beginIndex, int pageSize)
        {
            List<City> civilServants = new List<City>();
            DataTable dt = null;
            DBFactory db = DBFactory.Create(false);
            try
            {
                // The table name here is looked up from TableID through Table.Create, not
                // hard-coded. Failures are only logged, with no message returned.
                dt = db.Factory.Open(Table.Create(TableID).Name, new Factory.FieldCollect(City.QueryFields), condition, order, beginIndex, pageSize);
            }
            catch (Exception ex)
            {
                db.CloseFactory(true);
                SitePublicFunction.RecordError(ex);
                return civilServants;
            }
            db.CloseFactory(false);
            if (dt == null)
                return civilServants;
            foreach (DataRow row in dt.Rows)
            {
                civilServants.Add(City.Create(row));
            }
            // The rows have already been turned into City objects by this point, so the table can
            // be disposed.
            dt.Dispose();
            return civilServants;
        }
    }
}
