/*
 * Loads one job-type record, a row of table 28 with the QueryFields columns, into a DataType
 * object. It reads the record by id through the base class's Factory, or takes a DataRow that is
 * already loaded. The constructors are protected, so callers go through the static Create
 * overloads, which hand single ids, rows and id arrays to ServiceFactoryCreator. Current takes the
 * id from the request's query string. Dispose and the finalizer only set a flag, so repeated calls
 * do nothing.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Web;
using Shove;
using SolteVex.Site.Business.Navigate.Base;
using SolteVex.Site.Service.Base;
using FieldCollect = Shove.DatabaseFactory.Factory.FieldCollect;

namespace SolteVex.Site.Business.Navigate.Public
{
    /// <summary>
    /// 工作岗位类型
    /// </summary>
    public class JobType : DataType, IDisposable
    {
        /// <summary>
        /// 工作岗位类型表ID
        /// </summary>
        public static long TableID = 28;

        /// <summary>
        /// 查询工作信息缓存数据集字段
        /// </summary>
        public static string[] QueryFields = new string[] { "Id", "NavigateId", "DeviceP", "DeviceM", "DeviceW", "DeviceApp", "LastDevStatus"
                , "ParentId", "HasChild", "Hierarchy", "ParentIDList", "isOpenChecked", "AuditBrowsePage"
                , "IsMust", "IsHide", "HtmlSaveDirectory", "HtmlFileName" };
        /// <summary>
        /// 构造
        /// </summary>
        protected JobType()
            : this(-1)
        {

        }

        /// <summary>
        /// 构造
        /// </summary>
        protected JobType(long id)
        {
            // Assigned first so the base class knows which table this instance belongs to before
            // OpenFactory and Init run.
            base.TableID = TableID;
            // An id of zero or below, or a factory that will not open, gives an empty instance
            // with ID -1 and runs no query. Create() reaches this path through the -1 constructor.
            if (id <= 0 || OpenFactory(false) == false)
            {
                ID = -1;
                return;
            }
            DataTable dt = null;
            try
            {
                // Reads the QueryFields columns of the row whose Id matches. Because id is a
                // positive long here, the filter text can only hold digits.
                dt = Factory.Open(TableName, new FieldCollect(QueryFields), "Id=" + id, string.Empty, 0, 0);
            }
            catch (Exception e)
            {
                // On a query failure the factory is closed with true, not the false used on
                // success. The error is recorded and no fields are loaded.
                CloseFactory(true);
                SitePublicFunction.RecordError(e);
                return;
            }
            CloseFactory(false);
            // A missing row is not treated as an error; the instance keeps whatever the base class
            // set.
            if (dt == null || dt.Rows.Count == 0)
            {
                return;
            }
            // The row is copied through Init before the table that owns it is disposed.
            Init(dt.Rows[0]);
            dt.Dispose();
        }

        /// <summary>
        /// 构造方法
        /// </summary>
        /// <param name="rowInfo"></param>
        protected JobType(DataRow rowInfo)
        {
            base.TableID = TableID;
            Init(rowInfo);
        }

        /// <summary>
        /// 创建一个新的工作实例
        /// </summary>
        /// <returns></returns>
        public static JobType Create()
        {
            return new JobType();
        }

        /// <summary>
        /// 创建一个已存在的工作实例
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static JobType Create(long id)
        {
            // Single-id lookups use ServiceFactoryCreator with the value 104400 instead of calling
            // the protected constructor directly.
            return ServiceFactoryCreator.Create<JobType>(id, 104400);
        }

        /// <summary>
        /// 创建一个已存在的工作实例集合
        /// </summary>
        /// <param name="ids"></param>
        /// <returns></returns>
        public static List<IDataType> Create(long[] ids)
        {
            // Passes the table by name together with QueryFields, and returns the items typed as
            // IDataType.
            return ServiceFactoryCreator.Create<JobType, IDataType>("T_JobTypes", ids, QueryFields);
        }

        /// <summary>
        /// 创建一个已存在的工作实例集合，这样返回数据集合不强制类型检查。主要用于类型比较多数据集时使用
        /// </summary>
        /// <param name="ids"></param>
        /// <returns></returns>
        public static List<IService> CreateGeneral(long[] ids)
        {
            return ServiceFactoryCreator.Create<JobType, IService>(TableID, ids, QueryFields);
        }
        /// <summary>
        /// 创建一个已存在的工作实例
        /// </summary>
        /// <returns></returns>
        public static JobType Create(DataRow rowInfo)
        {
            return ServiceFactoryCreator.Create<JobType>(rowInfo, 104400);
        }

        #region 实现 IDispose
        /// <summary>
        /// 析构
        /// </summary>
        ~JobType()
        {
            _Dispose();
        }

        /// <summary>
        /// 手动释放本类资源
        /// </summary>
        public void Dispose()
        {
            _Dispose();
            // Stops the finalizer from running _Dispose a second time once disposal has been done
            // by hand.
            GC.SuppressFinalize(this);
        }

        bool isDispose = false;
        /// <summary>
        ///手动与自动释放均会调用此方法释放本类所使用的所有资源
        /// </summary>
        private void _Dispose()
        {
            // The flag makes later calls do nothing, whether they come from Dispose or from the
            // finalizer.
            if (isDispose)
            {
                return;
            }
            isDispose = true;
        }
        #endregion

        /// <summary>
        /// 获取当前工作
        /// </summary>
        /// <returns>工作</returns>
        public static JobType Current()
        {
            return Current("Id");
        }

        /// <summary>
        /// 获取当前工作
        /// </summary>
        /// <param name="urlJobParam">工作URL参数名</param>
        /// <returns>工作</returns>
        public static JobType Current(string urlJobParam)
        {
            // A missing or non-numeric parameter converts to -1 and is caught by the check below.
            long jobID = _Convert.StrToLong(HttpContext.Current.Request.QueryString[urlJobParam], -1);
            if (jobID <= 0)
            {
                // If SysError returns, the caller still gets an instance, but an empty one built
                // from id -1.
                SitePublicFunction.SysError(new Exception("无效的工作URL参数:" + urlJobParam));
                return Create(-1);
            }
            JobType current = Create(jobID);
            // An id with no stored record is reported as well, yet the instance is still returned,
            // so callers must check ID themselves.
            if (current.ID < 1)
            {
                SitePublicFunction.SysError(new Exception("无效的工作栏目:" + urlJobParam));
            }
            return current;
        }
    }
}
