/*
 * Loads one resume-category record on top of the DataType base, either by querying the table
 * identified by TableID for the row with a given Id or from a row the caller already has, and
 * hands that row to Init. Callers normally use the static Create overloads, which send id,
 * id-array and row creation through ServiceFactoryCreator. Current instead takes an id from the
 * current request's query string and builds a Resume from it. Disposal only records that it has
 * happened.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Data;

namespace SolteVex.Site.Business.Navigate.Public
{
    /// <summary>
    /// 简历类别管理类
    /// </summary>
    public class ResumeType : SolteVex.Site.Business.Navigate.Base.DataType, IDisposable
    {

        protected ResumeType()
            : this(-1)
        {
        }

        /// <summary>
        /// An id of 0 or less skips the query and sets ID to -1. Because of the &amp;&amp;,
        /// OpenFactory is only called for positive ids, and if it fails to open, ID is also set to
        /// -1.
        /// </summary>
        protected ResumeType(long id)
        {
            base.TableID = ResumeType.TableID;
            if (id > 0 && this.OpenFactory(false))
            {
                DataTable dt = null;
                try
                {
                    // Reads only the QueryFields columns of the row whose Id matches; for example,
                    // id 42 gives the filter "Id=42". A query exception closes the factory,
                    // records the error and returns before Init. An empty result also returns
                    // before Init. In both of these cases ID is not set here.
                    dt = this.Factory.Open(TableName, new Shove.DatabaseFactory.Factory.FieldCollect(ResumeType.QueryFields), "Id=" + id, string.Empty, 0, 0);
                }
                catch (Exception ex)
                {
                    this.CloseFactory(true);
                    SitePublicFunction.RecordError(ex);
                    return;
                }
                this.CloseFactory(false);
                if (dt == null || dt.Rows.Count == 0)
                {
                    return;
                }
                // Only the first row is used, because the filter is on a single Id.
                this.Init(dt.Rows[0]);
                dt.Dispose();
            }
            else
            {
                this.ID = -1;
            }
        }

        /// <summary>
        /// Builds from a row already read elsewhere, so no factory is opened and no query runs.
        /// </summary>
        protected ResumeType(DataRow rowInfo)
        {
            base.TableID = ResumeType.TableID;
            this.Init(rowInfo);
        }


        /// <summary>
        /// 初始化ResumeType 类新的实例
        /// </summary>
        /// <returns>ResumeType实例</returns>
        public static ResumeType Create()
        {
            // The parameterless constructor passes -1, so this yields an instance with ID -1 and
            // no database read.
            return new ResumeType();
        }

        /// <summary>
        /// 用指定的ID创建ResumeType的新实例
        /// </summary>
        /// <param name="id">简历类别编号</param>
        /// <returns>ResumeType实例</returns>
        public static ResumeType Create(long id)
        {
            // Unlike Create(), construction goes through ServiceFactoryCreator rather than calling
            // the constructor directly.
            return SolteVex.Site.Service.Base.ServiceFactoryCreator.Create<ResumeType>(id, 30);
        }

        /// <summary>
        /// 用指定编号集合初始化ResumeType实例集合
        /// </summary>
        /// <param name="ids">ResumeType编号的集合</param>
        /// <returns>ResumeType实例集合</returns>
        public static List<SolteVex.Site.Business.Navigate.Base.IDataType> Create(long[] ids)
        {
            // Both batch overloads make the same ServiceFactoryCreator call with TableID and
            // QueryFields. They differ only in the element type of the returned list: IDataType
            // here, IService in CreateGeneral.
            return SolteVex.Site.Service.Base.ServiceFactoryCreator.Create<ResumeType, SolteVex.Site.Business.Navigate.Base.IDataType>(ResumeType.TableID, ids, QueryFields);
        }

        public static List<SolteVex.Site.Business.Navigate.Base.IService> CreateGeneral(long[] ids)
        {
            return SolteVex.Site.Service.Base.ServiceFactoryCreator.Create<ResumeType, SolteVex.Site.Business.Navigate.Base.IService>(ResumeType.TableID, ids, QueryFields);
        }


        /// <summary>
        /// 用指定数据行创建ResumeType的新实例
        /// </summary>
        /// <param name="rowInfo">简历类别的数据</param>
        /// <returns>ResumeType实例</returns>
        public static ResumeType Create(DataRow rowInfo)
        {
            return SolteVex.Site.Service.Base.ServiceFactoryCreator.Create<ResumeType>(rowInfo, 30);
        }

        public static long TableID = 27;

        /// <summary>
        /// Columns read by the id constructor and passed to the batch Create overloads, so a column
        /// left out here is absent from the rows those paths hand to Init.
        /// </summary>
        public static string[] QueryFields = new string[] { 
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
        private bool isDispose;

        ~ResumeType()
        {
            this._Dispose();
        }

        public void Dispose()
        {
            this._Dispose();
            // After an explicit Dispose the finalizer is suppressed, so _Dispose does not run
            // again from finalization.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The isDispose flag makes the body run once. It releases nothing else, so both Dispose
        /// and the finalizer only mark the instance.
        /// </summary>
        private void _Dispose()
        {
            if (isDispose)
            {
                return;
            }

            isDispose = true;
        }

        /// <summary>
        /// 获取当前简历操作类
        /// </summary>
        /// <returns></returns>
        public static Resume Current()
        {
            // Reads the id from the query-string key "Id".
            return Current("Id");
        }

        /// <summary>
        /// 按指定const.UrlParams参数获取当前简历操作类的实例
        /// </summary>
        /// <param name="urlResumeParam">urlInfoParam如const.UrlParams.Shove_CEID</param>
        /// <returns>指定NavigateId信息操作类</returns>
        public static Resume Current(string urlResumeParam)
        {
            // HttpContext.Current is only set while a request is being handled, so calling this
            // outside a request throws. The value is parsed with -1 given to StrToLong as its
            // fallback.
            long id = Shove._Convert.StrToLong(HttpContext.Current.Request.QueryString[urlResumeParam], -1);
            // An id of 0 or less, including that -1 fallback, is reported through SysError and
            // null is returned.
            if (id <= 0)
            {
                SitePublicFunction.SysError(new Exception("无效的简历URL参数:" + urlResumeParam));
                return null;
            }
            // Builds a Resume, not a ResumeType, from the id. An ID below 1 after creation is
            // reported the same way and also returns null, so callers must check for null.
            Resume business = Resume.Create(id);
            if (business.ID < 1)
            {
                SitePublicFunction.SysError(new Exception("无效的简历栏目:" + urlResumeParam));
                return null;
            }
            return business;
        }
    }
}
