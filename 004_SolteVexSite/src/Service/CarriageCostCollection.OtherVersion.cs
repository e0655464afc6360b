/*
 * Inserts, pages through and counts rows of F8_CarriageCost. Add validates a CarriageCost, inserts
 * its eight columns, and rebuilds the object from the new row's ID. ChildrensByObject opens the
 * inherited factory, reads one page of QueryFields columns, closes the factory, and then builds
 * one CarriageCost per row. Count works on a separate factory from FactoryManager rather than the
 * inherited connection. Every failure is logged through SitePublicFunction.RecordError and turned
 * into a null, an empty list or 0 rather than an exception.
 */
using System;
using System.Collections.Generic;
using System.Data;

using SolteVex.Site.Service.Base;
using SolteVex.Site.Business;
using static Shove.DatabaseFactory.Factory;

namespace SolteVex.Site.Service
{
    /// <summary>
    /// 配送方式城市价格集合
    /// </summary>
    public partial class CarriageCostCollection : DBFactory, Base.ICollection<CarriageCost>
    {
        #region 构造方法

        /// <summary>
        /// 初始构造
        /// </summary>
        protected CarriageCostCollection()
        {
        }
        #endregion

        #region 静态方法

        /// <summary>
        /// 创建集合实例
        /// </summary>
        /// <returns>返回实例</returns>
        public static CarriageCostCollection Create()
        {
            // Instances can only be created here, because the constructor is protected.
            return new CarriageCostCollection();
        }


        #endregion

        #region ICollection 成员

        /// <summary>
        /// 添加子对象
        /// </summary>
        /// <param name="t">子对象</param>
        /// <param name="erMsg">错误信息</param>
        /// <returns>错误编号</returns>
        public CarriageCost Add(CarriageCost t, out string erMsg)
        {
            erMsg = string.Empty;

            // Validation runs before any connection is opened, so an invalid record causes no
            // database work. erMsg carries VerifyAdd's message.
            if (!t.VerifyAdd(out erMsg))
            {
                return null;
            }

            // Field names and values are matched by position, so both arrays must keep the same
            // order.
            FieldCollect fields = new FieldCollect(new string[] { "CarriageCompanyId", "CountryId", "ProvinceId", "CityId", "AreaId", "Money","ContinuedHeavyMoney","IsCashOnDelivery" });

            FieldValueCollect values = new FieldValueCollect(new object[] { t.CarriageCompanyId, t.CountryId, t.ProvinceId, t.CityId, t.AreaId, t.Money ,t.ContinuedHeavyMoney ,t.IsCashOnDelivery});

            if (!OpenFactory())
            {
                // When the connection cannot be opened, the method returns null with the message
                // BuildReturnMsg builds for code 1.
                erMsg = SitePublicFunction.BuildReturnMsg(1);

                return null;
            }

            long id = -1L;

            //插入配送方式城市价格记录
            try
            {
                id = this.Factory.Insert("F8_CarriageCost", fields, values);
            }
            catch (Exception e)
            {
                // On an insert error the factory is closed with true and the error is logged.
                // erMsg stays empty, so the caller sees only a null result.
                CloseFactory(true);

                SitePublicFunction.RecordError(e);
                return null;
            }

            // The returned object is loaded again by the new ID, so it reflects the stored row
            // rather than the caller's object. This happens before CloseFactory.
            t = CarriageCost.Create(id);

            CloseFactory();

            return t;
        }

        /// <summary>
        /// 按管理员条件返回子系统集合
        /// </summary>
        /// <param name="condition">条件</param>
        /// <param name="order">排序</param>
        /// <param name="beginIndex">开始行号</param>
        /// <param name="pageSize">结束行号</param>
        /// <param name="erMsg">错误信息</param>
        /// <returns>对象集</returns>
        public List<CarriageCost> ChildrensByObject(string condition, string order, int beginIndex, int pageSize, out string erMsg)
        {
            erMsg = string.Empty;

            DataTable dt = null;

            List<CarriageCost> list = new List<CarriageCost>();

            if (!OpenFactory(false))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1);

                return list;
            }

            try
            {
                // beginIndex and pageSize are passed straight to Factory.Open. Count passes 0 and
                // 0 in the same places.
                dt = this.Factory.Open("F8_CarriageCost", new FieldCollect(CarriageCost.QueryFields), condition, order, beginIndex, pageSize);
            }
            catch (Exception e)
            {
                CloseFactory(true);

                // erMsg receives the full exception text, including the stack trace, whereas Add
                // leaves it empty.
                erMsg = e.ToString();
                SitePublicFunction.RecordError(e);
                return list;
            }

            CloseFactory();

            if (dt == null)
            {
                return list;
            }

            foreach (DataRow dr in dt.Rows)
            {
                list.Add(CarriageCost.Create(dr));
            }
            // The rows have already been copied into CarriageCost objects, so the table is no
            // longer needed.
            dt.Dispose();

            return list;
        }

        /// <summary>
        /// 数据总数
        /// </summary>
        /// <param name="condition">条件</param>
        /// <returns>数据条数</returns>
        public int BCount(string condition)
        {
            // This is an alias of Count and takes the same condition.
            return this.Count(condition);
        }

        /// <summary>
        /// 子对象的个数
        /// </summary>
        /// <param name="condition"></param>
        /// <returns></returns>
        public int Count(string condition)
        {
            // This method never calls OpenFactory. Any exception is logged and returns 0, the same
            // result as an empty table.
            Shove.DatabaseFactory.Factory factory = new Shove.DatabaseFactory.FactoryManager().factory;
            DataTable dt = null;

            try
            {
                // The single selected column is aliased as RowCount so it can be read back by that
                // name below.
                dt = factory.Open("F8_CarriageCost", new FieldCollect(new string[] { "count(1) as [RowCount]" }), condition, "", 0, 0);
            }
            catch (Exception e)
            {
                factory.Close();

                SitePublicFunction.RecordError(e);
                return 0;
            }

            factory.Close();

            int result = 0;
            if (dt != null && dt.Rows.Count != 0)
            {
                // Reads the first row's RowCount, which is converted through its string form with
                // 0 as the fallback.
                result = Shove._Convert.StrToInt(dt.Rows[0]["RowCount"].ToString(), 0);
            }

            return result;
        }
        #endregion
    }
}
