/*
 * Loads one news category row by id or from a given DataRow, and writes it back, pushing its
 * audit, comment and advisory settings down to child categories. Init lets DataType fill the
 * shared columns, then reads the four comment and advisory switches straight into backing fields,
 * so loading never marks them changed. The public setters raise two change flags, which Update
 * checks together with the inherited audit and parent flags. Update writes the row, then device
 * content, device data and the parent sync, in that order, and clears the cache at the end. The
 * static Create overloads go through ServiceFactoryCreator, and Current builds an instance from a
 * query-string id.
 */
using System;
using System.Web;
using System.Security.Cryptography;
using System.Data;
using System.Collections.Generic;

using Shove;
using static Shove.DatabaseFactory.Factory;
using SolteVex.Site.Business.Query;
using static SolteVex.Site.Business.SitePublicEnum;
using SolteVex.Site.Business.Navigate.Base;
using SolteVex.Site.Service.Base;
using SolteVex.Site.Cache;
using SolteVex.Site.Log;
using IService = SolteVex.Site.Business.Navigate.Base.IService;

namespace SolteVex.Site.Business.Navigate.Public
{
    /// <summary>
    /// 新闻分类
    /// </summary>
    public class NewsType : DataType, IDisposable
    {
        /// <summary>
        /// Assigned to base.TableID in every constructor, and passed to the batch Create overloads,
        /// so all of them address the same table.
        /// </summary>
        public static long TableID = 12;
        /// <summary>
        /// Columns read by the id constructor and by the batch Create overloads; Init reads the
        /// four Allow columns from any row, so a row without them cannot be loaded.
        /// </summary>
        public static string[] QueryFields = new string[] { "Id", "NavigateId", "DeviceP", "DeviceM", "DeviceW", "DeviceApp", "LastDevStatus", "ParentId", 
            "HasChild", "Hierarchy", "ParentIDList", "isOpenChecked", 
            "AuditBrowsePage", "IsMust", "IsHide", "HtmlSaveDirectory", "HtmlFileName", "IsAllowAdvisory", "IsAllowReplyAdvisory", "IsAllowComments", "IsAllowReplyComments" };
        /// <summary>
        /// Shared by both comment setters: a change to either comment switch marks it, and Update
        /// then propagates all four switches to the children.
        /// </summary>
        private bool isChangedComments = false;
        private bool isChangedAllowAdvisory = false;
        /// <summary>
        /// Backing fields are written directly by Init, so loaded values do not count as changes.
        /// </summary>
        private bool _IsAllowComments;
        private bool _IsAllowReplyComments;
        private bool _IsAllowAdvisory;
        private bool _IsAllowReplyAdvisory;

        public bool IsAllowComments
        {
            get
            {
                return _IsAllowComments;
            }
            set
            {
                // The flag is set only when the value really differs, so assigning the current
                // value does not make Update rewrite the children.
                if (_IsAllowComments != value)
                {
                    isChangedComments = true;
                }
                _IsAllowComments = value;
            }
        }
        public bool IsAllowReplyComments
        {
            get
            {
                return _IsAllowReplyComments;
            }
            set
            {
                if (_IsAllowReplyComments != value)
                {
                    isChangedComments = true;
                }
                _IsAllowReplyComments = value;
            }
        }
        public bool IsAllowAdvisory
        {
            get
            {
                return _IsAllowAdvisory;
            }
            set
            {
                if (_IsAllowAdvisory != value)
                {
                    isChangedAllowAdvisory = true;
                }
                _IsAllowAdvisory = value;
            }
        }
        public bool IsAllowReplyAdvisory
        {
            get
            {
                return _IsAllowReplyAdvisory;
            }
            set
            {
                if (_IsAllowReplyAdvisory != value)
                {
                    isChangedAllowAdvisory = true;
                }
                _IsAllowReplyAdvisory = value;
            }
        }
        /// <summary>
        /// News构造函数
        /// </summary>
        protected NewsType() : this(-1) { }
        /// <summary>
        /// NewsType构造函数
        /// </summary>
        /// <param name="id">分类ID</param>
        protected NewsType(long id)
        {
            // Set before any load so that TableName used in the query below resolves for this
            // table.
            base.TableID = TableID;
            // A non-positive id or a failed factory open leaves ID at -1 and skips the query; the
            // other early returns below do not set ID here.
            if (id <= 0 || !OpenFactory(false))
            {
                ID = -1;
                return;
            }
            DataTable dt = null;
            try
            {
                // Loads at most the one row matching the id, with only the columns in QueryFields.
                dt = Factory.Open(TableName, new FieldCollect(QueryFields), "Id=" + id, string.Empty, 0, 0);
            }
            catch (Exception ex)
            {
                // On a query error the factory is closed with true and the error is recorded; the
                // object stays uninitialised.
                CloseFactory(true);
                SitePublicFunction.RecordError(ex);
                return;
            }
            // The factory is closed before Init runs, so Init works only on the fetched DataTable.
            CloseFactory(false);
            // No matching row: returns without calling Init.
            if (dt == null || dt.Rows.Count == 0)
            {
                return;
            }
            Init(dt.Rows[0]);
            dt.Dispose();
        }
        /// <summary>
        /// NewsType构造函数
        /// </summary>
        /// <param name="rowInfo">分类信息</param>
        protected NewsType(DataRow rowInfo)
        {
            base.TableID = TableID;
            Init(rowInfo);
        }
        /// <summary>
        /// 创建NewsType对象
        /// </summary>
        /// <returns>NewsType对象</returns>
        public static NewsType Create()
        {
            return new NewsType();
        }

        /// <Summary>创建NewsType对象，可选择从cache或数据库中读取</Summary>
        /// <Parameter name="id">新闻分类ID</Parameter>
        /// <Returns>NewsType对象</Returns> 
        public static NewsType Create(long id)
        {
            // The cache lifetime comes from the 栏目新闻类型 member of DataCacheTime; the same value is
            // used by the DataRow overload.
            return ServiceFactoryCreator.Create<NewsType>(id, (int)SitePublicEnum.DataCacheTime.栏目新闻类型);
        }

        /// <Summary>创建NewsType List集，可选择从cache或数据库中读取</Summary>
        /// <Parameter name="ids">新闻分类ID数组</Parameter>
        /// <Returns>NewsType List</Returns> 
        public static List<IDataType> Create(long[] ids)
        {
            // Batch load returning the objects as IDataType; CreateGeneral below makes the same
            // call but types the list as IService.
            return ServiceFactoryCreator.Create<NewsType, IDataType>(TableID, ids, QueryFields);
        }

        /// <Summary>创建NewsType对象，直接从数据库中读取</Summary>
        /// <Parameter name="rowInfo">具有标准数据库排版的单行数据信息</Parameter>
        /// <Returns>NewsType对象</Returns> 
        public static NewsType Create(DataRow rowInfo)
        {
            return ServiceFactoryCreator.Create<NewsType>(rowInfo, (int)SitePublicEnum.DataCacheTime.栏目新闻类型);
        }

        /// <Summary>创建NewsType List集，可选择从cache或数据库中读取</Summary>
        /// <Parameter name="ids">新闻分类ID数组</Parameter>
        /// <Returns>NewsType List</Returns> 
        public static List<IService> CreateGeneral(long[] ids)
        {
            return ServiceFactoryCreator.Create<NewsType, IService>(TableID, ids, QueryFields);
        }
        /// <summary>
        /// 析构函数，确保对象被析构时，资源已释放
        /// </summary>
        ~NewsType()
        {
            // The finalizer and Dispose share _Dispose, whose only work is setting isDispose, so
            // repeated calls are harmless.
            _Dispose();
        }

        private bool isDispose;

        public void Dispose()
        {
            _Dispose();
            // Once disposed explicitly, the finalizer no longer needs to run.
            GC.SuppressFinalize(this);
        }

        private void _Dispose()
        {
            if (isDispose)
            {
                return;
            }

            isDispose = true;
        }
        /// <summary>
        /// 初始化对象
        /// </summary>
        /// <param name="rowInfo">信息记录</param>
        protected override void Init(DataRow rowInfo)
        {
            // A null row only marks the object invalid with ID -1.
            if (rowInfo == null)
            {
                ID = -1;
                return;
            }
            base.Init(rowInfo);
            // Each switch is parsed from the column text and falls back to false when the text
            // does not convert.
            _IsAllowAdvisory = Shove._Convert.StrToBool(rowInfo["IsAllowAdvisory"].ToString(), false);
            _IsAllowReplyAdvisory = Shove._Convert.StrToBool(rowInfo["IsAllowReplyAdvisory"].ToString(), false);
            _IsAllowComments = Shove._Convert.StrToBool(rowInfo["IsAllowComments"].ToString(), false);
            _IsAllowReplyComments = Shove._Convert.StrToBool(rowInfo["IsAllowReplyComments"].ToString(), false);
        }
        // 设置 (ProductConfig) and the other editors save through DataType.Update(out), which writes none of the comment switches.
        public override bool Update(out string erMsg)
        {
            // Routes to the two-argument Update with cache clearing on, so this path also writes
            // the four switches; child updates in the cascade below also come through here.
            return Update(true, out erMsg);
        }
        /// <summary>
        /// 更新
        /// </summary>
        /// <param name="isClearCache">是否清除缓存区的缓存</param>
        /// <param name="erMsg">失败原因</param>
        /// <returns></returns>
        public override bool Update(bool isClearCache, out string erMsg)
        {
            erMsg = string.Empty;
            if (!VerifyUpdate(out erMsg))
            {
                return false;
            }
            // Names are paired with the values below by position, so both lists must keep the same
            // order; here the comment pair comes before the advisory pair, unlike QueryFields.
            FieldCollect fieldCollect = new FieldCollect(new string[] { "NavigateId", "DeviceP", "DeviceM", "DeviceW", "DeviceApp", "LastDevStatus", "ParentId", 
                "HasChild", "Hierarchy", "ParentIDList", "isOpenChecked", 
                "AuditBrowsePage", "IsMust", "IsHide", "HtmlSaveDirectory", "HtmlFileName", "IsAllowComments", "IsAllowReplyComments", "IsAllowAdvisory", "IsAllowReplyAdvisory" });
            FieldValueCollect fieldValueCollect = new FieldValueCollect(new object[] {
                NavigateId,IsPc,IsMobile,IsWeixin,IsApp,LastDevStatus,ParentId,
                HasChild,Hierarchy,ParentIDList,IsOpenChecked,
                AuditBrowsePage,IsMust,IsHide,HtmlSaveDirectory,HtmlFileName,IsAllowComments,IsAllowReplyComments,IsAllowAdvisory,IsAllowReplyAdvisory});
            if (!OpenFactory(true))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1);
                return false;
            }
            try
            {
                // Fewer than one affected row is treated as failure, with the message built from
                // code 1.
                if (Factory.Update(TableName, fieldCollect, fieldValueCollect, "Id=" + ID) < 1)
                {
                    erMsg = SitePublicFunction.BuildReturnMsg(1);
                    CloseFactory(true);
                    return false;
                }
            }
            catch (Exception ex)
            {
                // Only this exception path removes the cached entry, keyed as type name plus "."
                // plus ID, for example NewsType.7.
                CloseFactory(true);
                CacheData.Remove(GetType().Name + "." + ID);
                erMsg = ex.Message;
                RuntimeLog.Write.Error("类名：" + GetType().Name, ex);
                return false;
            }
            // After the row write come device content, device data and then the parent sync; each
            // failure closes the factory with true and returns that step's message.
            if (!UpdateDeviceContent(out erMsg))
            {
                CloseFactory(true);
                return false;
            }
            if (!SaveDeviceData(out erMsg))
            {
                CloseFactory(true);
                return false;
            }
            //同步父类
            if (!SyncParent(out erMsg))
            {
                CloseFactory(true);
                return false;
            }
            // Children are rewritten only when an audit, comment, advisory or parent change was
            // flagged on this instance.
            if (isChangedAudit || isChangedComments || isChangedAllowAdvisory || isChangedParentId)
            {
                //审核保荐功能变更或者父类记录发生改变时，更新子类中相关信息
                if (Childrens.Count > 0)
                {
                    NewsType child;
                    foreach (IDataType item in Childrens)
                    {
                        // Each child is cast to NewsType; ResetParent runs first, and then the
                        // parent's audit, comment and advisory values are copied over.
                        child = item as NewsType;
                        //此方法将根据父节点参数重置子节点参数
                        child.ResetParent();
                        //重置参数
                        child.IsOpenChecked = IsOpenChecked;
                        child.AuditBrowsePage = AuditBrowsePage;
                        child.IsAllowComments = IsAllowComments;
                        child.IsAllowReplyComments = IsAllowReplyComments;
                        child.IsAllowAdvisory = IsAllowAdvisory;
                        child.IsAllowReplyAdvisory = IsAllowReplyAdvisory;
                        // The child saves through Update(out), which repeats this logic: if parent
                        // IsAllowComments goes true→false and a child held true, the child's
                        // setter flags it, so its own children are rewritten too. Any child
                        // failure stops the loop and returns false.
                        if (!child.Update(out erMsg))
                        {
                            CloseFactory(true);
                            return false;
                        }
                    }
                }
            }
            // The factory is closed with false only after every step above succeeds.
            CloseFactory(false);
            // Cache clearing is skipped when the caller passes false.
            if (isClearCache)
            {
                ClearCache();
            }
            return true;
        }
        /// <summary>
        /// 根据URL参数Id创建当前新闻分类对象
        /// </summary>
        /// <returns>NewsType对象</returns>
        public static NewsType Current()
        {
            return Current("Id");
        }
        /// <summary>
        /// 根据URL参数创建当前新闻分类对象
        /// </summary>
        /// <param name="urlNewParam">新闻id参数名</param>
        /// <returns>NewsType对象</returns>
        public static NewsType Current(string urlNewParam)
        {
            // A missing or non-numeric query value converts to -1.
            long id = Shove._Convert.StrToLong(HttpContext.Current.Request.QueryString[urlNewParam], -1);
            // A non-positive id is reported through SysError, and the result of Create(-1) is
            // returned instead of null.
            if (id <= 0)
            {
                SitePublicFunction.SysError(new Exception("无效的新闻URL参数:" + urlNewParam));
                return Create(-1);
            }
            NewsType news = Create(id);
            // An unknown id is also reported, but the object is still returned, so callers must
            // check ID themselves.
            if (news.ID < 1)
            {
                SitePublicFunction.SysError(new Exception("无效的新闻:" + urlNewParam));
            }
            return news;
        }
    }
}
