/*
 * Represents one row of table 3, which is loaded by id, wrapped from a DataRow, or left empty with
 * ID -1, and is handed to Init once read. The static Create overloads go through
 * ServiceFactoryCreator for ids, id arrays and rows; the parameterless overload is the exception
 * and builds the empty instance directly. Current resolves an Advisory from an id in the request's
 * query string. Dispose only marks the object as disposed.
 */
using System;
using System.Collections.Generic;
using System.Data;
using SolteVex.Site.Service.Base;
using SolteVex.Site.Business.Navigate.Base;
using SolteVex.Site.Business.Navigate.Field;
using static Shove.DatabaseFactory.Factory;

namespace SolteVex.Site.Business.Navigate.Public
{
    /// <summary>
    /// 留言类型
    /// </summary>
    public class AdvisoryType : DataType, IDisposable
    {
        /// <summary>数据表标识</summary>
        public static long TableID = 3;
        /// <summary>查询字段</summary>
        public static string[] QueryFields = new string[]{
			"Id", "NavigateId", "DeviceP", "DeviceM", "DeviceW", "DeviceApp", "LastDevStatus", "ParentId", "HasChild", "Hierarchy", "ParentIDList", "isOpenChecked", "AuditBrowsePage", "IsMust", "IsHide", "HtmlSaveDirectory", "HtmlFileName" 
        };
        #region 构造函数
        /// <summary>
        /// 构造函数
        /// </summary>
        protected AdvisoryType() : this(-1)
        {

        }
        /// <summary>
        /// 构造函数
        /// </summary>
        protected AdvisoryType(long id)
        {
            base.TableID = AdvisoryType.TableID;
            // Because || short-circuits, OpenFactory is called only for a positive id. Either
            // failure sets ID to -1 without touching the database or recording an error.
            if (id <= 0 || !this.OpenFactory(false)) { this.ID = -1; return; }
            DataTable rowInfo = null;
            try { rowInfo = this.Factory.Open(this.TableName, new FieldCollect(QueryFields), "Id=" + id, string.Empty, 0, 0); }
            catch (Exception e) { this.CloseFactory(true); SitePublicFunction.RecordError(e); return; }
            this.CloseFactory(false);
            if (rowInfo == null || rowInfo.Rows.Count == 0) { return; }
            this.Init(rowInfo.Rows[0]);
            rowInfo.Dispose();
        }
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="rowInfo">行信息</param>
        protected AdvisoryType(DataRow rowInfo)
        {
            base.TableID = AdvisoryType.TableID;
            this.Init(rowInfo);
        }
        #endregion

        #region 静态方法
        /// <summary>
        /// 创建留言类型
        /// </summary>
        /// <returns>留言类型</returns>
        public static AdvisoryType Create()
        {
            // This goes through the parameterless constructor, so the result always has ID -1 and
            // no row data.
            return new AdvisoryType();
        }
        /// <summary>
        /// 创建留言类型
        /// </summary>
        /// <param name="id">留言类型标识</param>
        /// <returns>留言类型</returns>
        public static AdvisoryType Create(long id)
        {
            return ServiceFactoryCreator.Create<AdvisoryType>(id, 600);
        }
        /// <summary>
        /// 创建留言类型
        /// </summary>
        /// <param name="ids">留言类型标识集合</param>
        /// <returns>留言类型集合</returns>
        public static List<SolteVex.Site.Business.Navigate.Base.IDataType> Create(long[] ids)
        {
            // Uses the same ids and fields as CreateGeneral; the two differ only in the element
            // type of the returned list, which is IDataType here and IService there.
            return ServiceFactoryCreator.Create<AdvisoryType, SolteVex.Site.Business.Navigate.Base.IDataType>(AdvisoryType.TableID, ids, AdvisoryType.QueryFields);
        }
        /// <summary>
        /// 创建留言类型
        /// </summary>
        /// <param name="rowInfo">留言类型行信息</param>
        /// <returns>留言类型</returns>
        public static AdvisoryType Create(DataRow rowInfo)
        {
            return ServiceFactoryCreator.Create<AdvisoryType>(rowInfo,600);
        }
        /// <summary>
        /// 创建留言类型
        /// </summary>
        /// <param name="ids">留言类型标识集合</param>
        /// <returns>留言类型集合</returns>
        public static List<SolteVex.Site.Business.Navigate.Base.IService> CreateGeneral(long[] ids)
        {
            return ServiceFactoryCreator.Create<AdvisoryType, SolteVex.Site.Business.Navigate.Base.IService>(AdvisoryType.TableID, ids, AdvisoryType.QueryFields);
        }
        #endregion

        #region 析构函数
        /// <summary>
        /// 析构函数
        /// </summary> 
        ~AdvisoryType()
        {
            this._Dispose();
        }
        /// <summary>
        /// 资源释放
        /// </summary>
        public void Dispose()
        {
            this._Dispose();
            // After an explicit Dispose the finalizer is suppressed, so ~AdvisoryType does not
            // call _Dispose a second time.
            GC.SuppressFinalize(this);
        }
        /// <summary>是否已释放资源标记</summary>
        private bool isDispose = false;
        /// <summary>
        /// 资源释放
        /// </summary>
        private void _Dispose()
        {
            // The flag makes repeated calls do nothing; apart from setting the flag, no resource
            // is released here.
            if (this.isDispose == true) { return; }
            this.isDispose = true;
        }
        #endregion

        #region 静态方法
        /// <summary>
        /// 自动匹配URL请求
        /// </summary>
        /// <returns></returns>
        public static Advisory Current()
        {
            return AdvisoryType.Current("Id");
        }
        /// <summary>
        /// 自动匹配URL请求
        /// </summary>
        /// <returns></returns>
        public static Advisory Current(string urlAdvisoryParam)
        {
            // The query-string value must convert to a positive long. For example, ?Id=15 gives
            // 15, while a value that does not convert gives -1, which ends in SysError and a null
            // result.
            long id = Shove._Convert.StrToLong(System.Web.HttpContext.Current.Request.QueryString[urlAdvisoryParam], -1);
            if (id <= 0) { SitePublicFunction.SysError(new Exception("无效的URL参数:" + urlAdvisoryParam)); return null; }
            Advisory advisory = Advisory.Create(id);
            // The lookup uses Advisory.Create, and a result whose ID is below 1 is treated as not
            // found: it is logged through SysError and null is returned.
            if (advisory.ID < 1) { SitePublicFunction.SysError(new Exception("无效的留言栏目:" + urlAdvisoryParam)); return null; }
            return advisory;
        }
        #endregion
    }
}
