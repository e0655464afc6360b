/*
 * Loads and caches one order-category record with its navigation, device and hierarchy columns
 * (ParentId, HasChild, Hierarchy, ParentIDList) from the table whose id is TableID. Instances come
 * from the static Create overloads, which use ServiceFactoryCreator and a 600-second cache under
 * "OrderType.{id}", or from the protected constructors, which end in the inherited Init. It has no
 * Update of its own, and its Current methods resolve a query-string id to an Order rather than an
 * OrderType.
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

namespace SolteVex.Site.Business.Navigate.Public
{
    /// <summary>
    /// 订单类别
    /// </summary>
    public class OrderType : DataType, IDisposable
    {
        private bool isDispose;

        /// <summary>
        /// 表ID
        /// </summary>
        public static long TableID = 30;
        /// <summary>
        /// 查询字段列表
        /// </summary>
        public static string[] QueryFields = new string[] { "Id", "NavigateId", "DeviceP", "DeviceM", "DeviceW", "DeviceApp", "LastDevStatus", "ParentId", "HasChild", "Hierarchy", "ParentIDList",
            "isOpenChecked", "AuditBrowsePage", "IsMust", "IsHide", "HtmlSaveDirectory", "HtmlFileName" };

        /// <summary>
        /// Used by Create(); chains to the id constructor with -1, which sets ID to -1 and never
        /// queries the database.
        /// </summary>
        protected OrderType()
            : this( -1 )
        {
        }

        protected OrderType( long id )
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
                // Reads the single row with this Id, so the row that reaches Init holds only the
                // QueryFields columns.
                dtResultSet = Factory.Open( TableName, new Factory.FieldCollect( QueryFields ), "Id=" + id, string.Empty, 0, 0 );
            }
            catch( Exception e )
            {
                CloseFactory( true );
                SitePublicFunction.RecordError( e );

                return;
            }

            // Closed with false before Init; a failed query above has already closed with true and
            // returned, and an empty result skips Init.
            CloseFactory( false );

            if( dtResultSet == null || dtResultSet.Rows.Count == 0 )
                return;

            Init( dtResultSet.Rows[0] );

            dtResultSet.Dispose();
        }

        protected OrderType( DataRow rowInfo )
        {
            base.TableID = TableID; 
            Init( rowInfo );
        }

        /// <summary>
        /// 创建订单类别实例
        /// </summary>
        public static OrderType Create()
        {
            return new OrderType();
        }

        /// <summary>
        /// 根据ID创建订单类别实例
        /// </summary>
        /// <param name="id">订单类别ID</param>
        public static OrderType Create( long id )
        {
            // Cached under "OrderType.{id}" for 600 seconds, because ServiceFactoryCreator takes
            // cacheTime in seconds.
            return ServiceFactoryCreator.Create<OrderType>( id, 600 );
        }

        public static List<IDataType> Create( long[] ids )
        {
            // Cache hits plus one IN query for the rest, returned in the order of ids, with each
            // fetched row built through Create(DataRow).
            return ServiceFactoryCreator.Create<OrderType, IDataType>( TableID, ids, QueryFields );
        }

        public static List<IService> CreateGeneral( long[] ids )
        {
            return ServiceFactoryCreator.Create<OrderType, IService>( TableID, ids, QueryFields );
        }

        /// <summary>
        /// 根据数据行创建订单类别实例
        /// </summary>
        /// <param name="rowInfo">数据行</param>
        public static OrderType Create( DataRow rowInfo )
        {
            return ServiceFactoryCreator.Create<OrderType>( rowInfo, 600 );
        }

        /// <summary>
        /// 析构函数
        /// </summary>
        ~OrderType()
        {
            _Dispose();
        }

        /// <summary>
        /// 释放资源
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
        /// 当前订单
        /// </summary>
        /// <returns>当前订单实例</returns>
        public static Order Current()
        {
            return Current( "Id" );
        }

        /// <summary>
        /// 当前订单
        /// </summary>
        /// <param name="urlOrderParam">请求订单ID的URL参数名</param>
        /// <returns>当前订单实例</returns>
        public static Order Current( string urlOrderParam )
        {
            // Both Current overloads look the id up with Order.Create and return an Order; a
            // parameter that is missing, non-numeric or not above 0 gives null after SysError.
            long id = _Convert.StrToLong( HttpContext.Current.Request.QueryString[urlOrderParam], -1 );
            if( id <= 0 )
            {
                SitePublicFunction.SysError( new Exception( "无效的URL参数:" + urlOrderParam ) );
                return null;
            }

            Order currentNavigate = Order.Create( id );

            if( currentNavigate.ID < 1 )
            {
                SitePublicFunction.SysError( new Exception( "无效的订单栏目:" + urlOrderParam ) );
                return null;
            }
            return currentNavigate;
        }
    }
}
