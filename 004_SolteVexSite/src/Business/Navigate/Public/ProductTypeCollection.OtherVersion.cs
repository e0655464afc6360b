/*
 * Adapts the service-layer ProductTypeCollection to ITypeCollection, so navigation code can add
 * product categories through IDataType and reuse the typed base Add.
 */
using Shove;
using SolteVex.Site.Business;
using SolteVex.Site.Business.Query;
using SolteVex.Site.Business.Navigate.Base;
using SolteVex.Site.Business.SitePublicEnum;

namespace SolteVex.Site.Business.Navigate.Public
{
    public class ProductTypeCollection : SolteVex.Site.Service.ProductTypeCollection, ITypeCollection
    {
        protected ProductTypeCollection()
        {
        }
        /// <summary>
        /// 创建collection对象
        /// </summary>
        /// <returns></returns>
        public static ProductTypeCollection Create()
        {
            return new ProductTypeCollection();
        }
        /// <summary>
        /// 添加产品分类
        /// </summary>
        /// <param name="obj">ProductType对象</param>
        /// <param name="erMsg">错误信息</param>
        /// <returns>成功？ProductType对象:null</returns>
        public IDataType Add(IDataType obj, out string erMsg)
        {
            // The cast throws InvalidCastException when obj is not a service ProductType; on
            // success the base Add validates, inserts and returns the object, or null.
            return base.Add((SolteVex.Site.Service.ProductType)obj, out erMsg);
        }
    }
}
