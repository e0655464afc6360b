/*
 * Represents one job type record in the table numbered by TableID. An instance is loaded by id,
 * built from a data row, or left empty. The static Create overloads are the entry points:
 * single-instance creation goes through ServiceFactoryCreator with 600, and list creation passes
 * QueryFields. Current reads a job id from the request query string and loads a Job (not a
 * JobType), reporting through SysError and returning null when the parameter or the record is
 * invalid. Dispose and the finalizer only set a flag.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Web;
using System.Security.Cryptography;
using System.IO;
using Shove.DatabaseFactory;
using Shove;
using SolteVex.Site.Service.Base;
using SolteVex.Site.Business.Navigate.Base;
using IService = SolteVex.Site.Business.Navigate.Base.IService;

namespace SolteVex.Site.Business.Navigate.Public
{
    /// <summary>
    /// 类型的类
    /// </summary>
    public class JobType : DataType, IDisposable
    {
        #region 构造器
        /// <summary>
        /// 构造一个工作类型实例
        /// </summary>
        protected JobType()
            : this(-1)
        { }

        /// <summary>
        /// 构造一个栏目实例
        /// </summary>
        /// <param name="id">资讯编号</param>
        protected JobType(long id)
        {
            // TableID is redeclared with new, so the base-class value has to be assigned
            // explicitly from the static field.
            base.TableID = JobType.TableID;

            #region 初始化
            // An id ≤ 0, or a factory that fails to open, leaves ID at -1 and loads nothing.
            if ((id <= 0) || !this.OpenFactory(false))
            {
                this.ID = -1;
                return;
            }

            DataTable dt = null;
            // Only the QueryFields columns of the single row Id = id are read.
            try
            {dt = Factory.Open(this.TableName, new Factory.FieldCollect(JobType.QueryFields), "Id=" + id, string.Empty, 0, 0);}
            catch (Exception e)
            {
                // On an exception the factory is closed with true, the error is logged, and the
                // constructor returns without calling Init.
                this.CloseFactory(true);
                SitePublicFunction.RecordError(e);
                return;
            }
            // The factory is closed with false once the read succeeded, before the row is
            // examined.
            this.CloseFactory(false);

            // When no row matches, the constructor returns without calling Init.
            if ((dt == null) || (dt.Rows.Count == 0))
            { return; }

            // Init takes its values from the first row; the table is disposed afterwards.
            this.Init(dt.Rows[0]);
            dt.Dispose();
            #endregion
        }

        /// <summary>
        /// 构造一个工作类型实例
        /// </summary>
        /// <param name="rowInfo">栏目数据行</param>
        protected JobType(DataRow rowInfo)
        {
            base.TableID = JobType.TableID;
            // Row-based construction skips the database entirely and relies on the row holding the
            // QueryFields columns.
            this.Init(rowInfo);
        }
        #endregion

        #region 创建
        /// <summary>
        /// 创建一个工作类型实例
        /// </summary>
        /// <returns>工作类型实例</returns>
        public static JobType Create()
        { return new JobType(); }

        /// <summary>
        /// 创建一个工作类型实例
        /// </summary>
        /// <param name="id">资讯ID编号</param>
        /// <returns>工作类型实例</returns>
        public static JobType Create(long id)
        { return ServiceFactoryCreator.Create<JobType>(id, 600); }

        /// <summary>
        /// 创建多个工作类型实例
        /// </summary>
        /// <param name="ids">资讯ID集合</param>
        /// <returns>工作类型的实例集合</returns>
        public static List<IDataType> Create(long[] ids)
        { return ServiceFactoryCreator.Create<JobType, IDataType>("T_JobTypes", ids, JobType.QueryFields); }

        /// <summary>
        /// 创建多个工作的实例并返回运行期所需的通用集合
        /// </summary>
        /// <param name="ids">工作ID集合</param>
        /// <returns>类型的实例数组</returns>
        public static List<IService> CreateGeneral(long[] ids)
        { return ServiceFactoryCreator.Create<JobType, IService>(JobType.TableID, ids, JobType.QueryFields); }

        /// <summary>
        /// 创建一个工作的实例
        /// </summary>
        /// <param name="rowInfo">栏目数据源</param>
        /// <returns>工作的实例</returns>
        public static JobType Create(DataRow rowInfo)
        { return ServiceFactoryCreator.Create<JobType>(rowInfo, 600); }
        #endregion

        #region 实现接口IDispos
        /// <summary>
        /// 析构
        /// </summary>
        ~JobType()
        { this._Dispose(); }

        /// <summary>
        /// 释放对象
        /// </summary>
        public void Dispose()
        {
            // SuppressFinalize stops the finalizer from running again after an explicit Dispose.
            this._Dispose();
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// 是否已释放
        /// </summary>
        private bool isDispose = false;

        /// <summary>
        /// 释放资源
        /// </summary>
        private void _Dispose()
        {
            // The flag makes repeated calls from Dispose or the finalizer do nothing after the
            // first; no other resource is released.
            if (this.isDispose) { return; }
            this.isDispose = true;
        }
        #endregion

        #region 其它
        /// <summary>
        /// 获取工作实例(当前) ADD 2014-04-14
        /// </summary>
        /// <returns>工作实例</returns>
        public static Job Current()
        { return JobType.Current("Id"); }

        /// <summary>
        /// 获取工作实例(当前) ADD 2014-04-14
        /// </summary>
        /// <param name="urlJobParam">URL参数[传入工作ID]</param>
        /// <returns>工作实例</returns>
        public static Job Current(string urlJobParam)
        {
            //获取URL传入的工作作ID
            long jobId = Shove._Convert.StrToLong(HttpContext.Current.Request.QueryString[urlJobParam], -1);
            // StrToLong returns -1 for a missing or non-numeric parameter, so this test covers
            // missing, malformed and non-positive ids alike.
            if (jobId <= 0)
            {
                //输出系统级提示信息
                SitePublicFunction.SysError(new Exception("无效的工作URL参数:" + urlJobParam));
                return null;
            }

            //获取工作实例
            Job jobInst = Job.Create(jobId);
            // An ID below 1 means Job.Create found no matching job.
            if (jobInst.ID < 1)
            {
                //输出系统级提示信息
                SitePublicFunction.SysError(new Exception("无效的工作栏目:" + urlJobParam));
                return null;
            }
            // Only a job with a positive ID reaches this return.
            return jobInst;
        }
        #endregion

        /// <summary>
        /// 数据表编号
        /// </summary>
        public static new long TableID = 28L;

        /// <summary>
        /// 用于查询的字段
        /// </summary>
        public static string[] QueryFields = new string[] { "Id", "NavigateId", "DeviceP", "DeviceM", "DeviceW", "DeviceApp", "LastDevStatus", "ParentId", "HasChild", "Hierarchy", "ParentIDList", "isOpenChecked", "AuditBrowsePage",
            "IsMust", "IsHide", "HtmlSaveDirectory", "HtmlFileName"};
    }
}
