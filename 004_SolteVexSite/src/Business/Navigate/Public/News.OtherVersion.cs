/*
 * Holds one news article, a row of table 10, as a DataContent object with extra fields such as
 * title, author, click count and flags. Both constructors end in the overridden Init: one reads
 * the row by id through the base class's Factory, the other takes an existing DataRow. Callers
 * reach instances through the static Create overloads backed by ServiceFactoryCreator, or through
 * Current, which reads the id from the query string. Update writes the fields back, then saves
 * device data while the same factory is still open, and can clear the cache afterwards. The
 * comment collection is built lazily and dropped on Dispose.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Web;
using Shove;
using SolteVex.Site.Cache;
using SolteVex.Site.Business.Navigate.Base;
using SolteVex.Site.Service.Base;
using FieldCollect = Shove.DatabaseFactory.Factory.FieldCollect;
using FieldValueCollect = Shove.DatabaseFactory.Factory.FieldValueCollect;

namespace SolteVex.Site.Business.Navigate.Public
{
    /// <summary>
    /// 新闻信息
    /// </summary>
    public class News : DataContent, IDisposable
    {
        /// <summary>
        /// 数据表ID
        /// </summary>
        public static long TableID = 10;
        /// <summary>
        /// 查询新闻缓存数据集字段
        /// </summary>
        public static string[] QueryFields = new string[] { "Id", "DateTime", "IsAudited", "ReleVirtualType", "HtmlFileName", "UpdateHTML", "HtmlSaveDirectory"
                                                          , "LastDevStatus", "DeviceP", "DeviceM", "DeviceW", "DeviceApp"
                                                          , "Title", "Author", "CopyFrom", "ClickCount", "isHot", "isAllowComments", "UserId", "ToUserId", "WaterMarkConfig" };
        /// <summary>
        /// 标题
        /// </summary>
        public string Title { get; set; }
        /// <summary>
        /// 添加人
        /// </summary>
        public string Author { get; set; }
        /// <summary>
        /// 新闻出处
        /// </summary>
        public string CopyFrom { get; set; }
        /// <summary>
        /// 点击量
        /// </summary>
        public int ClickCount { get; set; }
        /// <summary>
        /// 是否头条
        /// </summary>
        public bool IsHot { get; set; }
        /// <summary>
        ///  是否允许评论
        /// </summary>
        public bool IsAllowComments { get; set; }
        /// <summary>
        /// 所属用户ID
        /// </summary>
        public long UserId { get; set; }
        /// <summary>
        /// 转向地址
        /// </summary>
        public string ToUserId { get; set; }
        /// <summary>
        /// 父类ID
        /// </summary>
        public int ParentId { get; set; }
        /// <summary>
        /// 缩微图配置
        /// </summary>
        public string WaterMarkConfig { get; set; }
        /// <summary>
        /// 评论集合
        /// </summary>
        public NewsCommentCollection Comment
        {
            get
            {
                // An unsaved article (ID of zero or below) has no comments, so the result is null
                // rather than an empty collection.
                if (ID <= 0)
                {
                    return null;
                }
                // Built on first access and then reused, so later reads do not call
                // NewsCommentCollection.Create again.
                if (m_NewsCommentCollection == null)
                {
                    m_NewsCommentCollection = NewsCommentCollection.Create(this);
                }
                return m_NewsCommentCollection;
            }
        }
        NewsCommentCollection m_NewsCommentCollection;
        /// <summary>
        /// 创建一个新的新闻实例
        /// </summary>
        /// <returns></returns>
        public static News Create()
        {
            // The -1 id skips the database read and leaves ID at -1, giving a blank article to
            // fill in.
            return new News(-1);
        }
        /// <summary>
        /// 创建一个已存在的新闻实例
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static News Create(long id)
        {
            // Single-id and single-row lookups both pass 7200 to ServiceFactoryCreator instead of
            // calling the protected constructors.
            return ServiceFactoryCreator.Create<News>(id, 7200);
        }
        /// <summary>
        /// 创建一个已存在的新闻实例
        /// </summary>
        /// <param name="rowInfo"></param>
        /// <returns></returns>
        public static News Create(DataRow rowInfo)
        {
            return ServiceFactoryCreator.Create<News>(rowInfo, 7200);
        }
        /// <summary>
        /// 创建一个已存在的新闻实例集合
        /// </summary>
        /// <param name="ids"></param>
        /// <returns></returns>
        public static List<IDataContent> Create(long[] ids)
        {
            // Loads the articles for all ids with the shared QueryFields and returns them typed as
            // IDataContent.
            return ServiceFactoryCreator.Create<News, IDataContent>(TableID, ids, QueryFields);
        }

        /// <summary>
        /// 创建一个已存在的新闻实例集合，这样返回数据集合不强制类型检查。主要用于类型比较多数据集时使用
        /// </summary>
        /// <param name="ids"></param>
        /// <returns></returns>
        public static List<IService> CreateGeneral(long[] ids)
        {
            return ServiceFactoryCreator.Create<News, IService>(TableID, ids, QueryFields);
        }
        /// <summary>
        /// 构造
        /// </summary>
        protected News(long id)
        {
            // Set before OpenFactory and Init so the base class works against the news table.
            base.TableID = TableID;
            // A non-positive id or a factory that fails to open returns at once with ID -1.
            if (id <= 0 || OpenFactory(false) == false)
            {
                ID = -1;
                return;
            }
            DataTable dt = null;
            try
            {
                // The filter is built from a positive long, so it can only contain digits.
                dt = Factory.Open(TableName, new FieldCollect(QueryFields), "Id=" + id, string.Empty, 0, 0);
            }
            catch (Exception e)
            {
                // A failed query closes the factory with true, records the error and returns with
                // no fields loaded.
                CloseFactory(true);
                SitePublicFunction.RecordError(e);
                return;
            }
            CloseFactory(false);
            // No matching row is not an error; the fields simply stay unset.
            if (dt == null || dt.Rows.Count == 0)
            {
                return;
            }
            Init(dt.Rows[0]);
            dt.Dispose();
        }

        /// <summary>
        /// 构造方法
        /// </summary>
        /// <param name="rowInfo"></param>
        protected News(DataRow rowInfo)
        {
            base.TableID = TableID;
            Init(rowInfo);
        }

        /// <summary>
        /// 初始化新闻信息
        /// </summary>
        /// <param name="rowInfo">数据集DataRow</param>
        protected override void Init(DataRow rowInfo)
        {
            // A null row marks the instance as empty (ID -1) instead of throwing on the column
            // reads below.
            if (rowInfo == null)
            {
                ID = -1;
                return;
            }
            // The base class fills the shared columns first; only the news-specific columns are
            // read here.
            base.Init(rowInfo);
            Title = rowInfo["Title"].ToString();
            // Unparsable values fall back to defaults: UserId and ClickCount become 0, and the two
            // flags become false. For example, an empty ClickCount cell yields 0.
            UserId = _Convert.StrToLong(rowInfo["UserId"].ToString(), 0);
            Author = rowInfo["Author"].ToString();
            CopyFrom = rowInfo["CopyFrom"].ToString();
            ClickCount = _Convert.StrToInt(rowInfo["ClickCount"].ToString(), 0);
            IsHot = _Convert.StrToBool(rowInfo["isHot"].ToString(), false);
            IsAllowComments = _Convert.StrToBool(rowInfo["isAllowComments"].ToString(), false);
            ToUserId = rowInfo["ToUserId"].ToString();
            WaterMarkConfig = rowInfo["WaterMarkConfig"].ToString();
        }

        #region 实现 IDispose
        /// <summary>
        /// 析构
        /// </summary>
        ~News()
        {
            _Dispose();
        }

        /// <summary>
        /// 手动释放本类资源
        /// </summary>
        public void Dispose()
        {
            _Dispose();
            GC.SuppressFinalize(this);
        }

        bool isDispose = false;
        /// <summary>
        ///手动与自动释放均会调用此方法释放本类所使用的所有资源
        /// </summary>
        private void _Dispose()
        {
            if (isDispose)
            {
                return;
            }
            // Drops only the cached reference; any later read of Comment on a saved article builds
            // a new collection.
            m_NewsCommentCollection = null;
            isDispose = true;
        }
        #endregion

        /// <summary>
        /// 更新新闻实体信息
        /// </summary>
        /// <returns>更新是否成功</returns>
        public override bool Update(bool isClearCache, out string erMsg)
        {
            erMsg = string.Empty;
            // Validation runs before any database work, and its message is passed back through
            // erMsg.
            if (!VerifyUpdate(out erMsg))
            {
                return false;
            }
            // The field names and the values below match by position. DeviceP, DeviceM, DeviceW
            // and DeviceApp take IsPc, IsMobile, IsWeixin and IsApp, so any change to one list
            // must be made in the same place in the other.
            FieldCollect f = new FieldCollect(new string[] {"DateTime", "IsAudited", "ReleVirtualType", "HtmlFileName"
                    , "UpdateHTML", "HtmlSaveDirectory", "LastDevStatus", "DeviceP", "DeviceM", "DeviceW", "DeviceApp"
                , "Title", "Author", "CopyFrom", "ClickCount", "isHot", "isAllowComments", "UserId", "ToUserId", "WaterMarkConfig" });
            FieldValueCollect v = new FieldValueCollect(new object[] { SitePublicFunction.FormatDateTimeToString(DateTime), IsAudited, ReleVirtualType, HtmlFileName
                , UpdateHTML, HtmlSaveDirectory, LastDevStatus, IsPc, IsMobile, IsWeixin, IsApp
                , Title, Author, CopyFrom, ClickCount, IsHot, IsAllowComments, UserId, ToUserId, WaterMarkConfig });
            // Unlike the constructor, Update opens the factory with true.
            if (OpenFactory(true) == false)
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1);
                return false;
            }
            try
            {
                // If no row with this Id is changed, the update is treated as failed and the
                // factory is closed with true.
                if (Factory.Update(TableName, f, v, "Id=" + ID) < 1)
                {
                    erMsg = SitePublicFunction.BuildReturnMsg(1);
                    CloseFactory(true);
                    return false;
                }
            }
            catch (Exception e)
            {
                CloseFactory(true);
                // Only the exception path removes the "News." + ID cache entry. The exception text
                // is returned as erMsg.
                CacheData.Remove("News." + ID);
                erMsg = e.Message;
                SitePublicFunction.BuildReturnMsg(e.Message);
                return false;
            }
            // Device data is saved while the factory is still open; if that fails, the factory is
            // closed with true and SaveDeviceData's message is returned.
            if (!SaveDeviceData(out erMsg))
            {
                CloseFactory(true);
                return false;
            }
            CloseFactory(false);
            // The cache is cleared only after a successful close, and only when the caller asks
            // for it.
            if (isClearCache)
            {
                ClearCache();
            }
            return true;
        }

        /// <summary>
        /// 获取当前新闻
        /// </summary>
        /// <returns>新闻</returns>
        public static News Current()
        {
            return Current("Id");
        }

        /// <summary>
        /// 获取当前新闻
        /// </summary>
        /// <param name="urlNewParam">请求参数（Url中）</param>
        /// <returns>新闻</returns>
        public static News Current(string urlNewParam)
        {
            // A missing or non-numeric parameter converts to -1.
            long curCompID = _Convert.StrToLong(HttpContext.Current.Request.QueryString[urlNewParam], -1);
            if (curCompID <= 0)
            {
                // If SysError returns, the caller receives an empty article built from id -1.
                SitePublicFunction.SysError(new Exception("无效的新闻URL参数:" + urlNewParam));
                return Create(-1);
            }
            News cur = Create(curCompID);
            // An id that matches no article is reported, but the instance is still returned, so
            // callers must check ID.
            if (cur.ID < 1)
            {
                SitePublicFunction.SysError(new Exception("无效的新闻:" + urlNewParam));
            }
            return cur;
        }
    }
}
