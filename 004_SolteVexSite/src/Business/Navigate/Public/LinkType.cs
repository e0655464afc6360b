/*
 * Loads one link type record from the table with ID 29, either by reading a single row by id or
 * from a DataRow handed in, and offers static Create overloads for single and batch construction.
 * The id and row constructors copy the static TableID onto the base so base members see the right
 * table, then pass the row to Init. Batch creation hands TableID and QueryFields to
 * ServiceFactoryCreator. Current reads an id from the request query string and loads a Link for
 * it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using SolteVex.Site.Business.Navigate.Base;
using SolteVex.Site.Business.Query;
using Shove;
using Shove.DatabaseFactory;
 

namespace SolteVex.Site.Business.Navigate.Public
{
    /// <summary>
    /// 文 件 名：LinkType.cs
    /// 文件功能描述：友情链接类
    /// 创建标识：2014-5-24
    /// </summary>
    public class LinkType : SolteVex.Site.Business.Navigate.Base.DataType, IDisposable
    {
        #region 构造
        /// <summary>
        /// Static, and it hides the base member; each constructor copies it to base.TableID before
        /// doing anything else.
        /// </summary>
        public static long TableID = 29;

        /// <summary>
        /// 查询字段
        /// </summary>
        public static string[] QueryFields = new string[] {"Id",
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
        /// <summary>
        /// 构造
        /// </summary>
        protected LinkType() : this(-1) { }
        /// <summary>
        /// 构造
        /// </summary>
        /// <param name="id">内容子类编号</param>
        protected LinkType(long id)
        {
            // Set first so the instance carries the table id even when it returns early below.
            base.TableID = TableID; 
            // An id of 0 or less, or a factory that will not open, skips the read and marks the
            // object with ID -1.
            if (id <= 0 || !OpenFactory(false))
            {
                ID = -1; return;
            }
            DataTable dtResult = null;
            try
            {
                // The filter is built as "Id=" plus the number, so id 42 gives "Id=42"; every
                // column in QueryFields is selected.
                dtResult = Factory.Open(TableName, new Factory.FieldCollect(QueryFields), "Id=" + id, string.Empty, 0, 0);
            }
            catch (Exception ex)
            {
                // The failure path closes with true and the success path with false; after a
                // failure ID is left as it was, not set to -1.
                CloseFactory(true);
                SitePublicFunction.RecordError(ex);
                return;
            }
            CloseFactory(false);
            // When no row matches, the constructor returns without calling Init, so ID is not set
            // here either.
            if (dtResult == null || dtResult.Rows.Count == 0)
            {
                return;
            }
            // Only the first row is used.
            Init(dtResult.Rows[0]);
            dtResult.Dispose();
        }
        /// <summary>
        /// 构造
        /// </summary>
        /// <param name="rowInfo">行信息</param>
        protected LinkType(DataRow rowInfo)
        {
            base.TableID = TableID; 
            Init(rowInfo);
        }
        /// <summary>
        /// 创建新对象
        /// </summary>
        /// <returns>对象</returns>
        public new static LinkType Create()
        {
            return new LinkType();
        }
        /// <summary>
        /// 创建对象
        /// </summary>
        /// <returns>对象</returns>
        public new static LinkType Create(long id)
        {
            // Goes through ServiceFactoryCreator with 600 as the second argument rather than
            // calling the constructor directly.
            return SolteVex.Site.Service.Base.ServiceFactoryCreator.Create<LinkType>(id, 600);
        }
        /// <summary>
        /// 批量创建类型，返回IDataType
        /// </summary>
        /// <param name="ids">ID数组</param>
        /// <returns>对象集合</returns>
        public new static List<IDataType> Create(long[] ids)
        {
            // The batch read uses the same TableID and QueryFields as the single-row read.
            return SolteVex.Site.Service.Base.ServiceFactoryCreator.Create<LinkType, IDataType>(LinkType.TableID, ids, QueryFields);
        }
        /// <summary>
        /// 批量创建类型，返回IService
        /// </summary>
        /// <param name="ids">ID数组</param>
        /// <returns>对象集合</returns>
        public new static List<IService> CreateGeneral(long[] ids)
        {
            return SolteVex.Site.Service.Base.ServiceFactoryCreator.Create<LinkType, IService>(LinkType.TableID, ids, QueryFields);
        }
        /// <summary>
        /// 创建对象
        /// </summary>
        /// <param name="rowInfo">行信息</param>
        /// <returns>对象</returns>
        public new static LinkType Create(DataRow rowInfo)
        {
            return SolteVex.Site.Service.Base.ServiceFactoryCreator.Create<LinkType>(rowInfo, 600);
        }
        /// <summary>
        /// 析构
        /// </summary>
        ~LinkType()
        {
            _Dispose();
        }
        #endregion
        #region IDisposable 成员
        /// <summary>
        /// A flag only; _Dispose releases nothing else.
        /// </summary>
        private bool isDispose = false;
        /// <summary>
        /// 灰消交互类型
        /// </summary>
        public void Dispose()
        {
            // The finalizer would only set the same flag again, so it is suppressed once Dispose
            // has run.
            _Dispose(); GC.SuppressFinalize(this);
        }
        /// <summary>
        /// 灰消交互类型
        /// </summary>
        private void _Dispose()
        {
            if (isDispose)
            {
                return;
            }
            isDispose = true;
        }
        #endregion
        #region 公共方法

        /// <summary>
        /// 当前栏目
        /// </summary>
        /// <returns>友情链接</returns>
        public static Link Current()
        {
            return Current("Id");
        }
        /// <summary>
        /// 当前栏目
        /// </summary>
        /// <param name="urlLinkParam">Url参数名</param>
        /// <returns>友情链接</returns>
        public static Link Current(string urlLinkParam)
        {
            // A missing or non-numeric parameter converts to -1 and is rejected by the check
            // below; for example "?Id=abc" gives -1 and "?Id=12" gives 12.
            long id = _Convert.StrToLong(System.Web.HttpContext.Current.Request.QueryString[urlLinkParam], -1);
            if (id <= 0)
            {
                SitePublicFunction.SysError(new Exception("无效的友情链接URL参数:" + urlLinkParam));
                return null;
            }
            // The record is loaded through Link.Create, not LinkType.Create, and an ID below 1 is
            // treated as not found.
            Link link = Link.Create(id);
            if (link.ID < 1)
            {
                SitePublicFunction.SysError(new Exception("无效的链接栏目:" + urlLinkParam));
                return null;
            }
            return link;
        }
        #endregion
    }
}
