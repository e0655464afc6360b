/*
 * Loads one record of table 3 into an AdvisoryType and resolves the record named in the current
 * request's query string. The parameterless Create builds an empty object directly. The id and row
 * overloads go through ServiceFactoryCreator, and the id-array overloads also hand it TableID and
 * QueryFields. The id constructor opens the factory without a transaction, reads the row whose Id
 * matches, closes the factory and passes the row to the inherited Init.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Web;

using Shove;

namespace SolteVex.Site.Business.Navigate.Public
{
    #region 留言栏目

    public class AdvisoryType : SolteVex.Site.Business.Navigate.Base.DataType, IDisposable
    {
        private bool isDispose = false;

        /// <summary>
        /// Passes -1, so the id constructor sets ID to -1 without touching the database; Create()
        /// relies on this to build an empty object.
        /// </summary>
        protected AdvisoryType()
            : this(-1)
        {

        }

        protected AdvisoryType(long id)
        {
            base.TableID = TableID;

            // The id check comes first, so a non-positive id short-circuits before OpenFactory;
            // both that case and a failed open leave ID at -1.
            if (id <= 0 || !OpenFactory(false))
            {
                ID = -1;
                return;
            }

            DataTable table = null;

            try
            {
                table = Factory.Open(TableName,
                                new Shove.DatabaseFactory.Factory.FieldCollect(QueryFields), "Id=" + id, string.Empty, 0, 0);
            }
            catch (Exception e)
            {
                // A query exception closes with true, the form used on failure paths, records the
                // error and returns without calling Init.
                CloseFactory(true);
                SitePublicFunction.RecordError(e);
                return;
            }

            CloseFactory(false);

            // An unknown id returns without Init; callers detect this through ID, as Current does
            // with ID < 1.
            if (table == null || table.Rows.Count == 0)
            {
                return;
            }

            Init(table.Rows[0]);
            table.Dispose();
        }

        protected AdvisoryType(DataRow rowInfo)
        {
            base.TableID = TableID;

            Init(rowInfo);
        }

        public static AdvisoryType Create()
        {
            return new AdvisoryType();
        }

        public static AdvisoryType Create(long id)
        {
            return SolteVex.Site.Service.Base.ServiceFactoryCreator.Create<AdvisoryType>(id, 104400);
        }

        public static List<SolteVex.Site.Business.Navigate.Base.IDataType> Create(long[] ids)
        {
            return SolteVex.Site.Service.Base.ServiceFactoryCreator.Create<AdvisoryType, SolteVex.Site.Business.Navigate.Base.IDataType>(TableID, ids, QueryFields);
        }

        public static AdvisoryType Create(DataRow rowInfo)
        {
            return SolteVex.Site.Service.Base.ServiceFactoryCreator.Create<AdvisoryType>(rowInfo, 104400);
        }

        public static List<SolteVex.Site.Business.Navigate.Base.IService> CreateGeneral(long[] ids)
        {
            return SolteVex.Site.Service.Base.ServiceFactoryCreator.Create<AdvisoryType, SolteVex.Site.Business.Navigate.Base.IService>(TableID, ids, QueryFields);
        }

        ~AdvisoryType()
        {
            _Dispose();
        }

        public void Dispose()
        {
            _Dispose();
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only sets the flag; later calls from Dispose or the finalizer return at the guard.
        /// </summary>
        private void _Dispose()
        {
            if (isDispose)
            {
                return;
            }

            isDispose = true;

        }

        public static long TableID = 3;

        /// <summary>
        /// Columns read by the id constructor and passed to the batch Create overloads; new hides
        /// the base class's QueryFields for these calls.
        /// </summary>
        public static new string[] QueryFields = new string[] { 
            "Id", 
            "NavigateId", 
			"DeviceP", 
			"DeviceM", 
			"DeviceW", 
			"DeviceApp", 
			"LastDevStatus", 
			"ParentId", 
			"HasChild", 
			"Hierarchy", 
			"ParentIDList", 
            "isOpenChecked", 
			"AuditBrowsePage", 
			"IsMust", 
			"IsHide", 
			"HtmlSaveDirectory", 
			"HtmlFileName"
        };

        public static AdvisoryType Current()
        {
            return Current("Id");
        }
        /// <summary>
        /// Example: a missing or non-numeric Id converts to -1, logs an invalid-parameter SysError
        /// and returns Create(-1); Id=15 with no matching row logs a second error but still returns
        /// the object, whose ID is below 1.
        /// </summary>
        public static AdvisoryType Current(string urlAdvisoryParam)
        {
            long AdvisoryId = _Convert.StrToLong(HttpContext.Current.Request.QueryString[urlAdvisoryParam], -1);
            if (AdvisoryId <= 0)
            {
                SitePublicFunction.SysError(new Exception("无效的URL参数:" + urlAdvisoryParam));
                return Create(-1);
            }

            AdvisoryType Advisory = AdvisoryType.Create(AdvisoryId);
            if (Advisory.ID < 1)
            {
                SitePublicFunction.SysError(new Exception("无效的留言栏目:" + urlAdvisoryParam));
            }

            return Advisory;
        }
    }

    #endregion
}
