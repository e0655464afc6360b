/*
 * Represents one resume category row from table 27, read by id or from a query row. Current
 * resolves the category named by a URL query parameter of the current request. Most Create
 * overloads go through ServiceFactoryCreator, while the protected constructors do the database
 * read and call Init. Dispose and the finalizer only set a flag.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Collections.Generic;
using System.Data;
using static Shove.DatabaseFactory.Factory;
using SolteVex.Site.Log.RuntimeLog;
using SolteVex.Site.Business.Navigate.Base;

namespace SolteVex.Site.Business.Navigate.Public
{
    /// <summary>
    /// 类型
    /// </summary>
    public class ResumeType : DataType, IDisposable
    {
        //数据表ID
        public static long TableID = 27L;
        //查询结果字段集合
        public static string[] QueryFields = new string[] { "Id", "NavigateId", "DeviceP", "DeviceM", "DeviceW", "DeviceApp", "LastDevStatus", "ParentId", "HasChild", "Hierarchy", "ParentIDList", "isOpenChecked", "AuditBrowsePage", "IsMust", "IsHide", "HtmlSaveDirectory", "HtmlFileName" };

        /// <summary>
        /// Set once by _Dispose, so any later call returns at once.
        /// </summary>
        private bool isDispose;
        protected ResumeType()
            : this(-1L)
        {
        }

        protected ResumeType(long id)
        {
            base.TableID = TableID;
            // OpenFactory is not called for ids of 0 or below, and a failed open also leaves ID at
            // -1.
            if (id <= 0L || !OpenFactory(false))
            {
                ID = -1L;
                return;
            }
            DataTable dataTable = null;
            try
            {
                // Reads the QueryFields columns of the row whose Id equals id.
                dataTable = Factory.Open(this.TableName, new FieldCollect(QueryFields), "Id=" + id, string.Empty, 0, 0);
            }
            catch (Exception ex)
            {
                // On a read error the factory closes with true, and the object is returned without
                // Init.
                CloseFactory(true);
                SitePublicFunction.RecordError(ex);
                return;
            }
            CloseFactory(false);
            // Only the first row is used; when there are no rows, Init is not called.
            if (dataTable != null && dataTable.Rows.Count != 0)
            {
                Init(dataTable.Rows[0]);
                dataTable.Dispose();
                return;
            }
        }

        protected ResumeType(DataRow rowInfo)
        {
            base.TableID = TableID;
            Init(rowInfo);
        }

        /// <summary>
        /// 建立实例
        /// </summary>
        /// <returns></returns>
        public static ResumeType Create()
        {
            return new ResumeType();
        }

        /// <summary>
        /// ID建立实例
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static ResumeType Create(long id)
        {
            // Unlike Create(), this overload goes through ServiceFactoryCreator rather than
            // calling the constructor directly.
            return SolteVex.Site.Service.Base.ServiceFactoryCreator.Create<ResumeType>(id, 104400);
        }

        /// <summary>
        /// ID数组建立实例集合
        /// </summary>
        /// <param name="ids"></param>
        /// <returns></returns>
        public static List<IDataType> Create(long[] ids)
        {
            // The same bulk loader serves both overloads; only the list's element type differs,
            // IDataType here and IService in CreateGeneral.
            return SolteVex.Site.Service.Base.ServiceFactoryCreator.Create<ResumeType, IDataType>(TableID, ids, QueryFields);
        }

        /// <summary>
        /// ID数组建立实例集合
        /// </summary>
        /// <param name="ids"></param>
        /// <returns></returns>
        public static List<IService> CreateGeneral(long[] ids)
        {
            return SolteVex.Site.Service.Base.ServiceFactoryCreator.Create<ResumeType, IService>(TableID, ids, QueryFields);
        }

        /// <summary>
        /// 以查询结果行建立实例
        /// </summary>
        /// <param name="rowInfo"></param>
        /// <returns></returns>
        public static ResumeType Create(DataRow rowInfo)
        {
            return SolteVex.Site.Service.Base.ServiceFactoryCreator.Create<ResumeType>(rowInfo, 104400);
        }

        ~ResumeType()
        {
            _Dispose();
        }
        public void Dispose()
        {
            _Dispose();
            // SuppressFinalize keeps the finalizer from running after an explicit Dispose.
            GC.SuppressFinalize(this);
        }
        void _Dispose()
        {
            if (isDispose) return;
            isDispose = true;
        }

        /// <summary>
        /// 重写：获取当前访问的栏目对象(默认:简历id=Id)
        /// </summary>
        /// <returns></returns>
        public new static ResumeType Current()
        {
            return Current("Id");
        }
        /// <summary>
        /// 重写：获取当前访问的栏目对象(配置:简历id=urlResumeParam)
        /// </summary>
        /// <param name="urlResumeParam"></param>
        /// <returns></returns>
        public new static ResumeType Current(string urlResumeParam)
        {
            // Any result of 0 or below, including the -1 fallback, is logged and answered with
            // ResumeType.Create(-1); for example, ?Id=abc ends up there.
            long siteID = Shove._Convert.StrToLong(HttpContext.Current.Request.QueryString[urlResumeParam], -1);
            if (siteID <= 0)
            {
                SitePublicFunction.SysError(new Exception("无效的简历URL参数:" + urlResumeParam));
                return ResumeType.Create(-1);
            }
            ResumeType data = ResumeType.Create(siteID);
            // An id that parses but matches no row is logged, yet the object is still returned
            // with ID below 1, so callers must check ID.
            if (data.ID < 1)
            {
                SitePublicFunction.SysError(new Exception("无效的简历栏目:" + urlResumeParam));
            }
            return data;
        }
    }
}
