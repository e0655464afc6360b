/*
 * A thin subclass of SolteVex.Site.Service.Product: its constructors pass straight to the base,
 * and its static factories hide the base ones with new. Only Create() builds this subclass. The
 * id, row and batch factories build base Service.Product instances through ServiceFactoryCreator,
 * and the id and row forms cache them for 120 seconds.
 */
using System.Collections.Generic;
using System.Data;
using System.Web;
using Shove;
using Shove.DatabaseFactory;
using SolteVex.Site.Business.Navigate.Base;
using SolteVex.Site.Cache;
using SolteVex.Site.Service.Base;
using SolteVex.Site.Log;
using SolteVex.Site.Service;
using IService = SolteVex.Site.Business.Navigate.Base.IService;

namespace SolteVex.Site.Business.Navigate.Public
{
    /// <summary>
    /// 产品
    /// </summary>
    public class Product : SolteVex.Site.Service.Product
    {
        protected Product()
        {

        }

        protected Product(long id) : base( id)
        {
        }

        protected Product(DataRow rowInfo): base( rowInfo)
        {
        }

        /// <summary>
        /// Calls the protected id constructor with -1, which forwards to the base constructor; no
        /// cache is involved.
        /// </summary>
        public static new  Product Create()
        {
            return new Product( -1 );
        }

        public new static SolteVex.Site.Service.Product Create(long id)
        {
            // The cache key comes from the base type's Name, so lookups use "Product.{id}" and
            // return base-type instances.
            return SolteVex.Site.Service.Base.ServiceFactoryCreator.Create<SolteVex.Site.Service.Product>(id, 120);
        }

        public new static List<IDataContent> Create(long[] ids)
        {
            return SolteVex.Site.Service.Base.ServiceFactoryCreator.Create<SolteVex.Site.Service.Product, IDataContent>(SolteVex.Site.Service.Product.TableID, ids, SolteVex.Site.Service.Product.QueryFields);
        }

        public new static List<IService> CreateGeneral(long[] ids)
        {
            return SolteVex.Site.Service.Base.ServiceFactoryCreator.Create<SolteVex.Site.Service.Product, IService>(SolteVex.Site.Service.Product.TableID, ids, SolteVex.Site.Service.Product.QueryFields);
        }

        public static new SolteVex.Site.Service.Product Create(DataRow rowInfo)
        {
            return SolteVex.Site.Service.Base.ServiceFactoryCreator.Create<SolteVex.Site.Service.Product>(rowInfo, 120);
        }
    }
}
