/*
 * Adapts the service-level product type collection to ITypeCollection: Add takes an IDataType and
 * hands it to the inherited Add as a Service.ProductType.
 */
using SolteVex.Site.Business.Navigate.Base;
using SolteVex.Site.Business.Query;


namespace SolteVex.Site.Business.Navigate.Public
{
    /// <summary>
    /// 文 件 名：ProductTypeCollection.cs
    /// 文件功能描述：产品类型操通用作类
    /// 创建标识：2014-28-8
    /// </summary>
    public class ProductTypeCollection : SolteVex.Site.Service.ProductTypeCollection, ITypeCollection
    {
        #region 构造
        protected ProductTypeCollection() { }
        /// <summary>
        /// 创建对象
        /// </summary>
        /// <returns>对象</returns>
        public static ProductTypeCollection Create()
        {
            return new ProductTypeCollection();
        }
        #endregion
        #region 公共方法

        /// <summary>
        /// 添加数据
        /// </summary>
        /// <param name="obj">对象（引用传参）</param>
        /// <param name="erMsg">返回错误信息</param>
        /// <returns>对象</returns>
        public IDataType Add(IDataType obj, out string erMsg)
        {
            // The direct cast throws InvalidCastException for any other IDataType; the ProductType
            // that comes back is returned as IDataType.
            return base.Add((SolteVex.Site.Service.ProductType)obj, out erMsg);
        }
        #endregion
    }
}
