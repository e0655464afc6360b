/*
 * Extension shortcuts that fetch every matching item from a collection in one call. Each one
 * forwards to the collection's own four-argument ChildrensByObject. Overloads without an order
 * pass an empty string for it. All of them pass 0 for both beginIndex and pageSize, the same pair
 * TypeCollection uses when it wants every id for a condition. They differ only in which collection
 * they extend and which item type comes back.
 */
using System.Collections.Generic;

namespace SolteVex.Site.Business.Navigate.Base
{
    /// <summary>
    /// 集合的简写查询(不分页，获取所有)
    /// </summary>
    public static class CollectionExtend
    {
        /// <summary>
        /// 通过条件获取所有内容
        /// </summary>
        public static List<IDataContent> ChildrensByObject(this IContentCollection collection, string condition)
        {
            return collection.ChildrensByObject(condition, string.Empty, 0, 0);
        }

        /// <summary>
        /// 通过条件获取所有栏目
        /// </summary>
        public static List<Public.Navigate> ChildrensByObject(this Public.NavigateCollection collection, string condition)
        {
            return collection.ChildrensByObject(condition, string.Empty, 0, 0);
        }

        /// <summary>
        /// 通过条件、排序方式获取所有内容
        /// </summary>
        public static List<IDataContent> ChildrensByObject(this IContentCollection collection, string condition, string order)
        {
            return collection.ChildrensByObject(condition, order, 0, 0);
        }

        /// <summary>
        /// 通过条件、排序方式获取所有类别
        /// </summary>
        public static List<IDataType> ChildrensByObject(this ITypeCollection collection, string condition, string order)
        {
            return collection.ChildrensByObject(condition, order, 0, 0);
        }

        /// <summary>
        /// 通过条件、排序方式获取所有数据
        /// </summary>
        public static List<IService> ChildrensByObject(this IDataCollection collection, string condition, string order)
        {
            return collection.ChildrensByObject(condition, order, 0, 0);
        }

        /// <summary>
        /// 通过条件、排序方式获取所有栏目
        /// </summary>
        public static List<Public.Navigate> ChildrensByObject(this Public.NavigateCollection collection, string condition, string order)
        {
            return collection.ChildrensByObject(condition, order, 0, 0);
        }
    }
}
