/*
 * Lets the service-layer product collection act as a navigation content collection. Create returns
 * this subclass. The interface Add narrows the generic content item to a service product and
 * passes it to the base Add, which validates and stores it.
 */
using System.Runtime.CompilerServices;
using System.Linq.Expressions;
using System.Web;
using System.Web.SessionState;
using Shove;
using Shove.DatabaseFactory;

using SolteVex.Site.Business;
using SolteVex.Site.Business.Navigate.Base;
using SolteVex.Site.Business.Navigate.Public;

namespace SolteVex.Site.Business.Navigate.Public
{
    /// <summary>
    /// Product集合类的实现
    /// </summary>
    public class ProductCollection : Service.ProductCollection, Navigate.Base.IContentCollection
    {
        /// <summary>
        /// 受保护的构造器。
        /// </summary>
        protected ProductCollection()
            : base()
        {

        }

        /// <summary>
        /// 创建一个集合。
        /// </summary>
        /// <returns></returns>
        new public static ProductCollection Create()
        {
            return new ProductCollection();
        }

        
        #region IContentCollection 成员

        public Navigate.Base.IDataContent Add(Navigate.Base.IDataContent obj, out string erMsg)
        {
            // If obj is not a Service.Product, the as cast yields null, and that null is what the
            // base Add receives.
            Service.Product item = obj as Service.Product;

            // The stored Product, or null with erMsg set, is returned unchanged as the
            // IDataContent result.
            return base.Add(item, out erMsg);
        }

        #endregion
    }
}
