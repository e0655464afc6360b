/*
 * Loads, caches and saves one friendly-link record from the table whose id is TableID: a name, a
 * URL and a creator id on top of the shared DataContent columns. The static Create overloads go
 * through ServiceFactoryCreator, which keeps instances under "Link.{id}" and otherwise falls back
 * to the protected id constructor, the row constructor or one batched query. Both constructors end
 * in Init, which calls base.Init before reading the link columns. Update writes every column
 * except Id, saves device data, then refreshes the query cache and clears the cache. Current turns
 * a query-string id into a loaded link or null.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Web;
using Shove;
using Shove.DatabaseFactory;
using SolteVex.Site.Business.Navigate.Base;
using SolteVex.Site.Cache;
using SolteVex.Site.Log;
using SolteVex.Site.Service.Base;
using IService = SolteVex.Site.Business.Navigate.Base.IService;

namespace SolteVex.Site.Business.Navigate.Public
{
    /// <summary>
    /// 友情链接  类
    /// </summary>
    public class Link : DataContent, IDisposable
    {
        /// <summary>
        /// Set to true by the first _Dispose call; Dispose and the finalizer both go through
        /// _Dispose, so later calls return at once.
        /// </summary>
        private bool isDispose;

        /// <summary>
        /// 表ID
        /// </summary>
        public static long TableID = 7;

        /// <summary>
        /// 查询字段列表
        /// </summary>
        public static string[] QueryFields = new string[] { "Id", "DateTime", "IsAudited", "ReleVirtualType", "HtmlFileName", "UpdateHTML", "HtmlSaveDirectory", "LastDevStatus",
			"DeviceP", "DeviceM", "DeviceW", "DeviceApp", "Name", "Url", "UserId"};

        /// <summary>
        /// 友情链接名称
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// 链接URL
        /// </summary>
        public string Url { get; set; }
        /// <summary>
        /// 创建者Id
        /// </summary>
        public long UserId { get; set; }

        /// <summary>
        /// 创建友情链接实例.
        /// </summary>
        /// <returns>成功返回实例，失败返回NULL</returns>
        public static Link Create()
        {
            // Uses neither the cache nor the database: the id constructor sees -1, sets ID to -1
            // and returns, which gives an empty instance.
            return new Link( -1 );
        }

        /// <summary>
        /// 根据ID创建友情链接实例.
        /// </summary>
        /// <param name="id">友情链接ID</param>
        /// <returns>成功返回实例，失败返回NULL</returns>
        public static Link Create( long id )
        {
            // Looks up "Link.{id}" first, for example "Link.12"; on a miss the protected id
            // constructor queries the table, and the result is cached for DataCacheTime.栏目链接
            // seconds.
            return ServiceFactoryCreator.Create<Link>( id, (int)SitePublicEnum.DataCacheTime.栏目链接 );
        }

        /// <summary>
        /// 根据数据行创建友情链接实例
        /// </summary>
        /// <param name="rowInfo">数据行</param>
        /// <returns>友情链接实例</returns>
        public static Link Create( DataRow rowInfo )
        {
            return ServiceFactoryCreator.Create<Link>( rowInfo, (int)SitePublicEnum.DataCacheTime.栏目链接 );
        }

        public static List<IDataContent> Create( long[] ids )
        {
            // Keeps the order of ids and drops any id that is neither cached nor found; the
            // fetched rows are built through Create(DataRow), which caches each one.
            return ServiceFactoryCreator.Create<Link, IDataContent>( TableID, ids, QueryFields );
        }

        public static List<IService> CreateGeneral( long[] ids )
        {
            return ServiceFactoryCreator.Create<Link, IService>( TableID, ids, QueryFields );
        }

        /// <summary>
        /// 由ID构造友情链接
        /// </summary>
        /// <param name="id">友情链接ID</param>
        protected Link( long id )
        {
            base.TableID = TableID; 
            if( id <= 0 || !OpenFactory( false ) )
            {
                ID = -1;

                return;
            }
            DataTable dtResultSet = null;
            try
            {
                dtResultSet = Factory.Open( TableName, // 表名
                    new Factory.FieldCollect( QueryFields ), // 字段列表
                    "Id=" + id, // 查询条件
                    string.Empty, // 排序
                    0, // 起始记录ID
                    0 ); //最大记录数
            }
            catch( Exception e )
            {
                CloseFactory( true );
                SitePublicFunction.RecordError( e );
                return;
            }
            // Closed before Init, so the connection is not held while the row is parsed; a failed
            // query above closed it with true and skipped Init.
            CloseFactory( false );

            if( dtResultSet == null || dtResultSet.Rows.Count == 0 )
                return;

            Init( dtResultSet.Rows[0] );

            dtResultSet.Dispose();
        }

        /// <summary>
        /// 由结果集行构造友情链接
        /// </summary>
        /// <param name="rowInfo">包含友情链接信息的结果集行</param>
        protected Link( DataRow rowInfo )
        {
            base.TableID = TableID; 
            Init( rowInfo );
        }

        /// <summary>
        /// 初始化友情链接
        /// </summary>
        /// <param name="rowInfo">包含友情链接信息的</param>
        protected override void Init( DataRow rowInfo )
        {
            // A null row marks the instance as missing with ID -1, and base.Init is not reached.
            if( rowInfo == null )
            {
                ID = -1;
                return;
            }

            //由基类最先获取的字段信息
            base.Init( rowInfo );

            UserId = _Convert.StrToLong( rowInfo["UserId"].ToString(), 0 );
            Name = rowInfo["Name"].ToString();
            Url = rowInfo["Url"].ToString();
        }

        /// <summary>
        /// 析构函数.
        /// </summary>
        ~Link()
        {
            _Dispose();
        }

        /// <summary>
        /// 释放资源.
        /// </summary>
        public void Dispose()
        {
            _Dispose();
            GC.SuppressFinalize( this );
        }

        private void _Dispose()
        {
            if( isDispose )
                return;

            isDispose = true;
        }

        /// <summary>
        /// 更新 字段.
        /// </summary>
        /// <returns>如果更新成功,返回true,否则返回false.</returns>
        public override bool Update( out string erMsg )
        {
            erMsg = string.Empty;

            if( !VerifyUpdate( out erMsg ) )
                return false;

            // Names and values pair by index, 14 of each: the four Device columns take IsPc,
            // IsMobile, IsWeixin and IsApp in that order. Id is left out because it is the WHERE
            // key, so a new column must go at the same position in both lists.
            Factory.FieldCollect fields = new Factory.FieldCollect( new string[] {
				"DateTime", "IsAudited", "ReleVirtualType", "HtmlFileName", "UpdateHTML", "HtmlSaveDirectory", "LastDevStatus", "DeviceP", "DeviceM", "DeviceW", "DeviceApp", "Name", "Url", "UserId"
			} );

            Factory.FieldValueCollect values = new Factory.FieldValueCollect( new object[] {
				SitePublicFunction.FormatDateTimeToString(DateTime), IsAudited, ReleVirtualType, HtmlFileName, UpdateHTML, HtmlSaveDirectory, LastDevStatus, IsPc, IsMobile, IsWeixin, IsApp, Name, Url, UserId
			} );

            if( !OpenFactory( true ) )
            {
                erMsg = SitePublicFunction.BuildReturnMsg( 1 );
                return false;
            }

            try
            {
                // Fewer than one affected row means no record has this ID, so the factory is
                // closed with true and message code 1 is returned.
                if( Factory.Update( TableName, fields, values, "Id=" + ID ) < 1 )
                {
                    erMsg = SitePublicFunction.BuildReturnMsg( 1 );
                    CloseFactory( true );

                    return false;
                }

                // Device data is saved while the same factory is still open, before
                // CloseFactory(false); on failure the factory closes with true and
                // SaveDeviceData's message is passed out.
                if(!SaveDeviceData(out erMsg))
                {
                    CloseFactory(true);
                    return false;
                }
            }
            catch( Exception e )
            {
                // The cache entry removed in this catch uses the same "Link.{ID}" key that
                // ServiceFactoryCreator writes, so a failed write drops the cached copy.
                CloseFactory( true );

                // 清空缓存
                CacheData.Remove( "Link." + ID );
                erMsg = e.Message;
                SitePublicFunction.BuildReturnMsg( e.Message );
                return false;
            }

            CloseFactory( false );

            // 检测查询缓存需要更新
           SolteVex.Site.Business.Query.QueryCacheProxy.Update( this );

            // 清空缓存
            ClearCache();

            return true;
        }
        /// <summary>
        /// 当前页id
        /// </summary>
        /// <returns></returns>
        public static Link Current()
        {
            return Current("Id");
        }
        /// <summary>
        /// 网站 内页
        /// </summary>
        /// <param name="urlLinkParam"></param>
        /// <returns></returns>
        public static Link Current(string urlLinkParam)
        {
            // Works only during a request, because HttpContext.Current is null outside one; a
            // missing or non-numeric parameter becomes -1 and fails the check below.
            long id = _Convert.StrToLong(HttpContext.Current.Request.QueryString[urlLinkParam], -1);
            if (id <= 0)
            {
                SitePublicFunction.SysError(new Exception("无效的友情链接URL参数:" + urlLinkParam));
                return null;
            }

            Link currentLink = Link.Create(id);

            if (currentLink.ID < 1)
            {
                SitePublicFunction.SysError(new Exception("无效的链接栏目:" + urlLinkParam));
                return null;
            }

            return currentLink;
        }
    }
}
