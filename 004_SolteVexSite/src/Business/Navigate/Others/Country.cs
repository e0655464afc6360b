/*
 * Loads country records by id, from a DataRow or as lists, and exposes their Chinese and English
 * names. The class is read-only: both verify methods throw. Single instances are built through
 * ServiceFactoryCreator, which reaches one of the protected constructors. Both constructors set
 * the base TableID from the static TableID and then fill the fields through Init. Every read
 * selects only QueryFields, so Init can rely on the Id, Name and Name_en columns being present.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Linq;

using Shove.DatabaseFactory;

using SolteVex.Site.Service.Base;
using SolteVex.Site.Business.Navigate.Base;

using FieldCollect = Shove.DatabaseFactory.Factory.FieldCollect;

namespace SolteVex.Site.Business.Navigate.Others
{
    public class Country : SolteVex.Site.Service.Base.Service
    {
        /// <summary>
        /// 模型ID
        /// </summary>
        public static long TableID = 147;

        /// <summary>
        /// 名称
        /// </summary>
        public string Name
        {
            get
            {
                // Any instance with an ID below 1 reports the fixed unknown label. The setter
                // still stores the real value, so that value shows once ID is 1 or more.
                if (ID < 1) 
                { 
                    return "未知";
                }
                else
                {
                    return _Name;
                }
            }
            set { _Name = value; }
        }

        /// <summary>
        /// 英文名称
        /// </summary>
        public string Name_en { get; set; }

        /// <summary>
        /// 基本字段
        /// </summary>
        public static string[] QueryFields = new string[]{
            "ID",
            "Name",
            "Name_en"
        };

        private string _Name = string.Empty;


        protected Country(long id)
        {
            base.TableID = Country.TableID;

            // Ids of 0 or less skip the database entirely and leave the fields unfilled.
            if (id <= 0)
            {
                return;
            }

            // If the factory cannot be opened, the instance stays unfilled. CloseFactory is passed
            // true only on the error path below.
            if (!OpenFactory(false))
            {
                return;
            }

            DataTable rowInfo = null;

            try
            {
                rowInfo = Factory.Open(TableName, (new FieldCollect(Country.QueryFields))
                    , "Id=" + id);
            }
            catch (Exception ex)
            {
                CloseFactory(true);
                SitePublicFunction.RecordError(ex);
                return;
            }

            CloseFactory(false);

            // When no row has that id, the instance stays unfilled. The table is disposed on every
            // path that received one.
            if (rowInfo == null || rowInfo.Rows.Count < 1)
            {
                if (rowInfo != null) 
                {
                    rowInfo.Dispose();
                }

                return;
            }

            this.Init(rowInfo.Rows[0]);
            rowInfo.Dispose();
        }

        protected Country(DataRow rowInfo)
        {
            base.TableID = Country.TableID;

            // A null row is accepted here, because Init returns at once for null.
            this.Init(rowInfo);
        }

        /// <summary>
        /// 实例化[信息]数据类
        /// </summary>
        /// <param name="id">[信息]ID</param>
        /// <returns>返回[信息]数据类</returns>
        public static Country Create(long id)
        {
            // Construction goes through ServiceFactoryCreator, because the constructors are
            // protected.
            return SolteVex.Site.Service.Base.ServiceFactoryCreator.Create<Country>(id, 50000);
        }

        /// <summary>
        /// 实例化[信息]数据类
        /// </summary>
        /// <param name="rowInfo">数据行数据</param>
        /// <returns>返回[信息]数据类</returns>
        public static Country Create(DataRow rowInfo)
        {
            return SolteVex.Site.Service.Base.ServiceFactoryCreator.Create<Country>(rowInfo, 50000);
        }

        /// <summary>
        /// 实例化行政主通用类
        /// </summary>
        /// <param name="ids">ID数组</param>
        /// <returns>返回行政主通用类</returns>
        public static List<Country> CreateGeneral(long[] ids)
        {
            // CreateGeneral and Create(long[]) make the same call, so they return the same list
            // for the same ids.
            return SolteVex.Site.Service.Base.ServiceFactoryCreator.Create<Country, Country>(TableID, ids, QueryFields);
        }

        /// <summary>
        /// 实例化列表序列类
        /// </summary>
        /// <param name="ids">ID数组</param>
        /// <returns>返回[信息]列表序列类</returns>
        public static List<Country> Create(long[] ids)
        {
            return SolteVex.Site.Service.Base.ServiceFactoryCreator.Create<Country, Country>(TableID, ids, QueryFields);
        }

        private void Init(DataRow rowInfo)
        {
            if (rowInfo == null)
            {
                return;
            }

            // An Id that does not parse becomes 0, which makes Name report the unknown label.
            ID = Shove._Convert.StrToLong(rowInfo["Id"].ToString(), 0);

            this.Name = rowInfo["Name"].ToString();
            this.Name_en = rowInfo["Name_en"].ToString();

        }

        /// <summary>
        /// Countries cannot be added or updated through this class; both checks throw
        /// NotSupportedException.
        /// </summary>
        public override bool VerifyAdd(out string erMsg)
        {
            throw new NotSupportedException();
        }

        public override bool VerifyUpdate(out string erMsg)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// 获得[信息]列表
        /// </summary>
        /// <param name="condition">条件</param>
        /// <param name="order">排序</param>
        /// <param name="beginIndex">开始</param>
        /// <param name="pageSize">记录数</param>
        /// <returns>返回[信息]列表</returns>
        public static List<Country> ChildrensByObject(string condition, string order, int beginIndex, int pageSize)
        {
            // Every failure path returns this list empty, so an error looks the same as no
            // matches.
            List<Country> list = new List<Country>();

            DataTable dt = null;

            DBFactory d = DBFactory.Create(false);

            try
            {
                // The table name is looked up from TableID. The condition and order are used as
                // given, and beginIndex and pageSize are passed through as the page bounds.
                dt = d.Factory.Open(Table.Create(TableID).Name, new FieldCollect(Country.QueryFields), condition, order, beginIndex, pageSize);
            }
            catch (Exception ex)
            {
                d.CloseFactory(true);
                SitePublicFunction.RecordError(ex);
                return list;
            }

            d.CloseFactory(false);

            if (dt == null)
            {
                return list;
            }

            foreach (DataRow row in dt.Rows)
            {
                // Each row goes through Create(DataRow), so list items take the same construction
                // path as single instances.
                list.Add(Country.Create(row));
            }

            dt.Dispose();

            return list;
        }
    }
}
