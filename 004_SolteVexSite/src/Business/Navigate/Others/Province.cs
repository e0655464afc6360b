/*
 * Holds a province lookup record (table 148) with a name, an English name and a country id. Single
 * records come from Create(long) or Create(DataRow) through ServiceFactoryCreator, batches come
 * through the long[] overloads, and pages come through QueryByObject. Every path fills the
 * properties through Init.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Shove;
using static Shove.DatabaseFactory.Factory;
using SolteVex.Site.Service.Base;
using SolteVex.Site.Business.Navigate.Base;

namespace SolteVex.Site.Business.Navigate.Others
{
    public class Province : SolteVex.Site.Service.Base.Service
    {
        public static long TableID = 148;

        public static string[] QueryFields = 
        new string[]
        {
            "ID",
            "Name",
            "Name_en",
            "CountryId"
        };

        private string _Name = string.Empty;
        public string Name
        {
            // For an invalid record (ID < 1), a fixed placeholder text is returned instead of the
            // stored name, so invalid records still display a name.
            get
            {
                if (ID < 1)
                    return "未知";

                return _Name;
            }
            set
            {
                _Name = value; 
            }
        }

        public string Name_en { get; set; }
        public long CountryId { get; set; }

        /// <summary>
        /// Loads one province by id. A non-positive id, a failed connection, a query error or a
        /// missing row all return without calling Init, so ID and the fields keep whatever the base
        /// class set.
        /// </summary>
        protected Province(long id)
        {
            base.TableID = TableID;
            if (id <= 0)
                return;
            if (!OpenFactory(false))
                return;


            DataTable dt = null;
            try
            {
                dt = Factory.Open(TableName, new FieldCollect(QueryFields), "Id=" + id.ToString(), string.Empty, 0, 0);
            }
            catch (System.Exception ex)
            {
                CloseFactory(true);
                SitePublicFunction.RecordError(ex);
                return;
            }

            CloseFactory(false);
            if (dt == null || dt.Rows.Count <= 0)
            {
                if (dt != null)
                    dt.Dispose();

                return;
            }
            Init(dt.Rows[0]);
            dt.Dispose();
        }

        protected Province(DataRow rowInfo)
        {
            base.TableID = TableID;
            Init(rowInfo);
        }
        public static Province Create(long id)
        {
            return ServiceFactoryCreator.Create<Province>(id, 50000);
        }

        public static Province Create(DataRow rowInfo)
        {
            return ServiceFactoryCreator.Create<Province>(rowInfo, 50000);
        }

        public static List<Province> CreateGeneral(long[] ids)
        {
            return ServiceFactoryCreator.Create<Province, Province>(TableID, ids, QueryFields);
        }
        public static List<Province> Create(long[] ids)
        {
            return ServiceFactoryCreator.Create<Province, Province>(TableID, ids, QueryFields);
        }

        private void Init(DataRow rowInfo)
        {
            if (rowInfo == null)
                return;

            // Id falls back to 0 and CountryId to -1 when the text does not parse, so an unparsed
            // Id reads as invalid through the Name getter.
            ID = _Convert.StrToLong(rowInfo["Id"].ToString(), 0);
            Name = rowInfo["Name"].ToString();
            Name_en = rowInfo["Name_en"].ToString();
            CountryId = _Convert.StrToLong(rowInfo["CountryId"].ToString(), -1);
        }

        /// <summary>
        /// Pages through the province table using raw condition and order strings. A query error is
        /// logged and yields an empty list, and the table is disposed once every row has been
        /// wrapped by Create(DataRow).
        /// </summary>
        public static List<Province> QueryByObject(string condition, string order, int beginIndex, int pageSize)
        {
            DataTable dt = null;
            List<Province> result = new List<Province>();
            DBFactory dbf = DBFactory.Create(false);
            try
            {
                dt = dbf.Factory.Open(Table.Create(TableID).Name, new FieldCollect(QueryFields), condition, order, beginIndex, pageSize);
            }
            catch (System.Exception ex)
            {
                dbf.CloseFactory(true);
                SitePublicFunction.RecordError(ex);

                return result;
            }

            dbf.CloseFactory(false);

            if (dt == null)
                return result;

            foreach (DataRow dr in dt.Rows)
            {
                result.Add(Create(dr));
            }

            dt.Dispose();

            return result;
        }
    }
}
