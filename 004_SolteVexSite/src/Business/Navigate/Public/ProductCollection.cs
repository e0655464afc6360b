/*
 * Lets the service-layer product collection be used through IContentCollection, handing generic
 * content to the base Add.
 */
using SolteVex.Site.Service.Base;
using Shove.DatabaseFactory;

using SolteVex.Site.Service;
using SolteVex.Site.Business.Navigate.Base;

namespace SolteVex.Site.Business.Navigate.Public
{
    public class ProductCollection : SolteVex.Site.Service.ProductCollection, IContentCollection
    {
        protected ProductCollection()
        {
        }

        /// <summary>创建新对象.</summary>
        public static ProductCollection Create()
        {
            return new ProductCollection();
        }

        public IDataContent Add(IDataContent obj, out string erMsg)
        {
            // The as cast gives null for any object that is not a Service Product, and that null
            // is passed to the base Add unchanged.
            SolteVex.Site.Service.Product product = obj as SolteVex.Site.Service.Product; 

            return base.Add(product,out erMsg);

        }
    }
}
