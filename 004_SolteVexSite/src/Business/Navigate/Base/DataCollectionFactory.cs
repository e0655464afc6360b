/*
 * Maps a navigate type to a collection class registered in DataClass.ContentCollections or
 * DataClass.TypeCollections. The navigate type is given directly or found from a table id or table
 * name through TableToNavigateType. The collection is built by calling the registered type's
 * public static parameterless Create through reflection. An unregistered navigate type gives null
 * rather than an exception. TableID is filled only by the CreateByTable overloads, so
 * CreateGeneral works only on factories made that way.
 */
using System;
using System.Reflection;
using Shove;
using SolteVex.Site.Business.Query;
using SolteVex.Site.Business.Navigate.Public;

namespace SolteVex.Site.Business.Navigate.Base
{
    /// <summary>
    /// 数据集合工厂
    /// </summary>
    public class DataCollectionFactory
    {
        public long NavigateTypeID { get; private set; }
        /// <summary>
        /// 数据表的ID
        /// </summary>
        private long TableID { get; set; }
        /// <summary>
        /// Private, so instances come only from the static Create methods, which decide whether
        /// TableID is filled.
        /// </summary>
        private DataCollectionFactory(long navigateTypeID)
        {
            NavigateTypeID = navigateTypeID;
        }

        public static DataCollectionFactory Create(long navigateTypeID)
        {
            return new DataCollectionFactory(navigateTypeID);
        }

        public static DataCollectionFactory CreateByTable(long tableID)
        {
            var table = TableToNavigateType.Create(tableID);
            return new DataCollectionFactory(table.NavigateTypeID) { TableID = tableID };
        }

        public static DataCollectionFactory CreateByTable(string tableName)
        {
            // The table name is resolved to its ID first, and that ID to the navigate type, the
            // same as in the numeric overload.
            var tableId = Table.Create(tableName).ID;
            var table = TableToNavigateType.Create(tableId);

            return new DataCollectionFactory(table.NavigateTypeID) { TableID = tableId };
        }

        /// <summary>
        /// 建立内容对象集合
        /// </summary>
        /// <returns></returns>
        public IContentCollection CreateContentCollection()
        {
            Type collectionType = null;
            bool isOk = DataClass.ContentCollections.TryGetValue(NavigateTypeID, out collectionType);
            if (!isOk)
                return null;
            // A registered type must expose a public static Create with no parameters; otherwise
            // GetMethod returns null and the Invoke call throws.
            MethodInfo method = collectionType.GetMethod("Create", BindingFlags.Static | BindingFlags.Public);
            return (IContentCollection)method.Invoke(null, null);
        }
        /// <summary>
        /// 建立类型对象集合
        /// </summary>
        /// <returns></returns>
        public ITypeCollection CreateTypeCollection()
        {
            Type collectionType;
            bool isOk = DataClass.TypeCollections.TryGetValue(NavigateTypeID, out collectionType);
            if (!isOk)
                return null;
            MethodInfo method = collectionType.GetMethod("Create", BindingFlags.Static | BindingFlags.Public);
            return (ITypeCollection)method.Invoke(null, null);
        }
        /// <summary>
        /// 通用建立类型对象集合方法
        /// </summary>
        /// <returns></returns>
        public IDataCollection CreateGeneral()
        {
            // Factories made by Create(navigateTypeID) leave TableID at 0, so they land here and
            // get null.
            if (TableID < 1)
            {
                return null;
            }
            Type collectionType;
            var table = TableToNavigateType.Create(TableID);
            // Table 8 bypasses both registries and gets a NavigateCollection.
            if (TableID == 8L)
            {
                return NavigateCollection.Create();
            }
            // The table's type picks the registry: content tables use ContentCollections and
            // category tables use TypeCollections. Any other table type returns null.
            if (table.TableType == SitePublicEnum.TableType.内容)
            {
                if (!DataClass.ContentCollections.TryGetValue(NavigateTypeID, out collectionType))
                    return null;
            }
            else if (table.TableType == SitePublicEnum.TableType.类别)
            {
                if (!DataClass.TypeCollections.TryGetValue(NavigateTypeID, out collectionType))
                    return null;
            }
            else return null;
            MethodInfo method = collectionType.GetMethod("Create", BindingFlags.Static | BindingFlags.Public);
            return (IDataCollection)method.Invoke(null, null);
        }

    }
}
