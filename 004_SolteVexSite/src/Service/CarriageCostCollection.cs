/*
 * Collection service over the F8_CarriageCost table. Add validates and inserts a freight cost row,
 * then returns an object created from the new ID. ChildrensByObject reads a page of rows and
 * builds CarriageCost objects. Count returns how many rows match a condition. Add and
 * ChildrensByObject use the inherited OpenFactory/CloseFactory pair, closing with true on error
 * and false after success. Count instead takes its own factory from FactoryManager and closes it
 * directly. Errors are logged through SitePublicFunction.RecordError and come back as null, an
 * empty list or 0.
 */
using System;
using System.Collections.Generic;
using Shove.DatabaseFactory;
using System.Data;
using SolteVex.Site.Business;

namespace SolteVex.Site.Service
{
    /// <summary>
    /// 提供一系列用于操作 CarriageCost 的相应方法
    /// </summary>
    public partial class CarriageCostCollection : Base.DBFactory, Base.ICollection<CarriageCost>
    {
        protected CarriageCostCollection()
        { }
        /// <summary>
        /// This is the only way to get an instance, since the constructor is protected.
        /// </summary>
        public static CarriageCostCollection Create()
        {
            return new CarriageCostCollection();
        }

        public CarriageCost Add(CarriageCost t, out string erMsg)
        {
            erMsg = string.Empty;
            if (!t.VerifyAdd(out erMsg))
            {
                return null;
            }

            // The eight column names pair by position with the eight values below, so their order
            // must match.
            Shove.DatabaseFactory.Factory.FieldCollect fields = new Shove.DatabaseFactory.Factory.FieldCollect { "CarriageCompanyId", "CountryId", "ProvinceId", "CityId", "AreaId", "Money", "ContinuedHeavyMoney", "IsCashOnDelivery" };
            Shove.DatabaseFactory.Factory.FieldValueCollect id = new Shove.DatabaseFactory.Factory.FieldValueCollect {
                t.CarriageCompanyId,
                t.CountryId,
                t.ProvinceId,
                t.CityId,
                t.AreaId,
                t.Money, 
                t.ContinuedHeavyMoney,
                t.IsCashOnDelivery
            };
           
            if(!OpenFactory(false))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1);
                return null;
            }
            // Starts at -1 so the variable is defined before the insert; on success it holds the
            // new row ID.
            long ID1 = -1;
            try
            {
                ID1 = base.Factory.Insert("F8_CarriageCost", fields, id);
            }
            catch (Exception ex)
            {               
                CloseFactory(true);
                SitePublicFunction.RecordError(ex);
                return null;
            }
            // The returned object is a new instance built by CarriageCost.Create from the new ID,
            // not the argument passed in. It is created before the factory is closed.
            t = CarriageCost.Create(ID1);
            CloseFactory(false);

            return t;
        }

        public List<CarriageCost> ChildrensByObject(string condition, string order, int beginIndex, int pageSize, out string erMsg)
        {
            erMsg = string.Empty;
            DataTable tb = null;
            List<CarriageCost> list = new List<CarriageCost>();

            if (!OpenFactory(false))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1);
                return list;
            }
            try
            {
                // Only the columns in CarriageCost.QueryFields are read; beginIndex and pageSize
                // go straight to Factory.Open for paging.
                tb = Factory.Open("F8_CarriageCost", new Shove.DatabaseFactory.Factory.FieldCollect(CarriageCost.QueryFields),condition, order, beginIndex, pageSize);               
            }
            catch (System.Exception ex)
            {
                CloseFactory(true);
                // Here erMsg gets the exception's ToString, which includes the stack trace, not
                // just its message.
                erMsg = ex.ToString();
                SitePublicFunction.RecordError(ex);
                return list;
            }
            CloseFactory(false);

            // A null table is treated as no rows, giving an empty list.
            if (tb == null)
            {
                return list;
            }
            foreach (DataRow row in tb.Rows)
            {
                list.Add(CarriageCost.Create(row));
            }
            // The table is disposed only after every row has been turned into an object.
            tb.Dispose();

            return list;
        }

        /// <summary>
        /// Forwards to Count with the same condition.
        /// </summary>
        public int BCount(String condition)
        {
            return Count(condition);
        }

        public int Count(string condition)
        {
            // Does not use the inherited OpenFactory. It takes a factory from a new
            // FactoryManager, so it closes that factory itself on both the error and success
            // paths.
            Shove.DatabaseFactory.Factory factory = new FactoryManager().factory;

            DataTable tb = null;

            try
            {
                // Selects count(1) aliased as RowCount, so the result is a single row that is read
                // below.
                tb = factory.Open("F8_CarriageCost", new Shove.DatabaseFactory.Factory.FieldCollect("count(1) as [RowCount]"), condition, "", 0, 0);
            }
            catch (System.Exception ex)
            {
                factory.Close();
                SitePublicFunction.RecordError(ex);
                return 0;
            }
            factory.Close();
            int count = 0;
            if (tb != null && tb.Rows.Count != 0)
            {
                // An empty table, or a value that cannot be parsed, leaves the count at 0.
                count = Shove._Convert.StrToInt(tb.Rows[0]["RowCount"].ToString(), 0);
            }
            return count;
        }
    }
}
