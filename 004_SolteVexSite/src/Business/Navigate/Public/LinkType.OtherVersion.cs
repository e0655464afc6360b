/*
 * Loads a single link category record by id from the table whose TableID is 29, reading only the
 * columns listed in QueryFields. Constructors fill the object through Init, either from a fetched
 * row or from a given DataRow. The static Create methods hand construction to
 * ServiceFactoryCreator, either for one id or row or for a batch of ids with the same field list.
 * Current reads the id from the request query string and reports invalid or unknown ids through
 * SitePublicFunction.SysError.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Web;
using Shove;
using static Shove.DatabaseFactory.Factory;
using SolteVex.Site.Service.Base;
using SolteVex.Site.Service;
using SolteVex.Site.Log;
using SolteVex.Site.Business.Navigate.Base;

namespace SolteVex.Site.Business.Navigate.Public
{
    /// <summary>
    /// 链接栏目
    /// </summary>
    public class LinkType : DataType, IDisposable
    {
        /// <summary>
        /// Static value that every constructor assigns to the inherited TableID, which also sets
        /// the TableName used by Factory.Open.
        /// </summary>
        public static long TableID = 29;
        /// <summary>
        /// Column list shared by the single-row query and the batch Create methods, so a column
        /// missing here is loaded by neither path.
        /// </summary>
        public static string[] QueryFields = new string[] { "Id", "NavigateId", "DeviceP", "DeviceM", "DeviceW", "DeviceApp", "LastDevStatus", "ParentId", "HasChild", "Hierarchy", "ParentIDList", "isOpenChecked", "AuditBrowsePage", "IsMust", "IsHide", "HtmlSaveDirectory", "HtmlFileName" };

        #region Base Methods
        /// <summary>
        /// 初始化信息
        /// </summary>
        protected LinkType() : this(-1) { }
        /// <summary>
        /// 初始化信息
        /// </summary>
        /// <param name="id"></param>
        protected LinkType(long id)
        {
            base.TableID = TableID;
            // A non-positive id, or a factory that cannot be opened, sets ID to -1 without
            // querying.
            if (id <= 0 || !OpenFactory(false))
            {
                ID = -1;
                return;
            }
            System.Data.DataTable dt = null;
            try
            {
                dt = Factory.Open(TableName, new FieldCollect(QueryFields), "Id=" + id, string.Empty, 0, 0);
            }
            catch (Exception ex)
            {
                CloseFactory(true);
                SitePublicFunction.RecordError(ex);
                // A query error returns without setting ID or calling Init; an empty result below
                // also skips Init.
                return;
            }
            CloseFactory(false);
            if (dt == null || dt.Rows.Count == 0) { return; }
            Init(dt.Rows[0]);
            dt.Dispose();
        }
        /// <summary>
        /// 初始化信息
        /// </summary>
        protected LinkType(DataRow rowInfo)
        {
            base.TableID = TableID;
            Init(rowInfo);
        }


        /// <summary>
        /// 根据给定一个Object对象信息初始化对象
        /// </summary>
        /// <returns></returns>
        public static LinkType Create() { return new LinkType(); }
        /// <summary>
        /// 根据给定一个Object对象信息初始化对象
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static LinkType Create(long id)
        {
            // Single objects go through ServiceFactoryCreator rather than calling the protected
            // constructor directly.
            return ServiceFactoryCreator.Create<LinkType>(id, 104400);
        }

        /// <summary>
        /// 根据给定一组ID初始化组
        /// </summary>
        /// <returns></returns>
        public static List<IDataType> Create(long[] ids)
        {
            return ServiceFactoryCreator.Create<LinkType, IDataType>(TableID, ids, QueryFields);
        }
        /// <summary>
        /// 根据给定一组ID初始化组
        /// </summary>
        /// <returns></returns>
        public static List<IService> CreateGeneral(long[] ids)
        {
            return ServiceFactoryCreator.Create<LinkType, IService>(TableID, ids, QueryFields);
        }
        /// <summary>
        /// 根据给定table表的一行初始化
        /// </summary>
        /// <param name="rowInfo"></param>
        /// <returns></returns>
        public static LinkType Create(DataRow rowInfo)
        {
            return ServiceFactoryCreator.Create<LinkType>(rowInfo, 104400);
        }


        private bool isDispose;
        ~LinkType() { _Dispose(); }
        /// <summary>
        /// 释放对象及资源
        /// </summary>
        public void Dispose() { _Dispose(); GC.SuppressFinalize(this); }
        private void _Dispose()
        {
            // The flag makes repeated Dispose or finalizer calls do nothing; setting it is the
            // only work done.
            if (isDispose) { return; }

            isDispose = true;
        }



        #endregion Base Methods



        public static LinkType Current()
        {
            return Current("Id");
        }

        public static LinkType Current(string urlLinkParam)
        {
            // A missing or non-numeric parameter parses to -1; with the default name, ?Id=12 gives
            // 12.
            long id = _Convert.StrToLong(HttpContext.Current.Request.QueryString[urlLinkParam], -1);
            if (id <= 0)
            {
                SitePublicFunction.SysError(new Exception("无效的友情链接URL参数:" + urlLinkParam));
                return LinkType.Create(-1);
            }
            var ct = LinkType.Create(id);
            // An id that parses but matches no record is reported, yet the object is still
            // returned, so callers must check ID themselves.
            if (ct.ID < 1)
            {
                SitePublicFunction.SysError(new Exception("无效的链接栏目:" + urlLinkParam));
            }

            return ct;
        }













    }
}
