/*
 * Builds data objects for one navigate type. It looks up the class registered for NavigateTypeID
 * in DataClass.Types or DataClass.Contents and calls that class's public static Create (or
 * CreateGeneral) overload through reflection, returning the result as IDataType, IDataContent or
 * IService. Instances come only from the static factories: Create takes the navigate type
 * directly, while both CreateByTable overloads resolve it from a table through TableToNavigateType
 * and also record TableID. The CreateGeneral overloads need that TableID to choose between the
 * content class, the type class and Public.Navigate. A navigate type with no registered class
 * gives null without any reflection call.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Data;
using Shove;

namespace SolteVex.Site.Business.Navigate.Base
{
    public class DataFactory
    {
        public long NavigateTypeID { get; set; }
        /// <summary>
        /// Set only by the CreateByTable factories; it stays 0 after Create, so every CreateGeneral
        /// overload returns null at its TableID &lt; 1 check.
        /// </summary>
        private long TableID { get; set; }

        private DataFactory(long navigateTypeID)
        {
            NavigateTypeID = navigateTypeID;
        }

        static public DataFactory Create(long navigateTypeID)
        {
            return new DataFactory(navigateTypeID);
        }

        /// <summary>
        /// Resolves the navigate type from the table link, so one table ID sets both NavigateTypeID
        /// and TableID.
        /// </summary>
        static public DataFactory CreateByTable(long tableID)
        {            
            long navigateTypeID = TableToNavigateType.Create(tableID).NavigateTypeID;
            return new DataFactory(navigateTypeID) { TableID = tableID };
        }

        /// <summary>
        /// The name is first turned into an ID through Table; from there the path matches
        /// CreateByTable(long).
        /// </summary>
        static public DataFactory CreateByTable(string tableName)
        {
            long tableID = Table.Create(tableName).ID;
            long navigateTypeID = TableToNavigateType.Create(tableID).NavigateTypeID;
            return new DataFactory(navigateTypeID) { TableID = tableID };
        }

        /// <summary>
        /// Delegates with -1, the same value CreateType(long) sends for any id of zero or below.
        /// </summary>
        public IDataType CreateType()
        {
            return CreateType(-1);
        }

        public IDataType CreateType(long id)
        {
            Type type;
            // With no class registered for this navigate type the result is null and no reflection
            // is attempted.
            if (!DataClass.Types.TryGetValue(NavigateTypeID, out type))
                return null;
            // Matches only the exact signature Create(long); the registered type must declare it
            // public and static, otherwise m is null and the Invoke below throws.
            MethodInfo m = type.GetMethod("Create", BindingFlags.Static | BindingFlags.Public, null, new Type[] { typeof(long) }, null);
            // Any id of zero or below is turned into -1, so CreateType(0) and CreateType(-7) both
            // reach Create(-1).
            if (id > 0)
                return m.Invoke(null, new object[] { id }) as IDataType;
            else
                return m.Invoke(null, new object[] { -1 }) as IDataType;
        }

        public System.Collections.Generic.List<IDataType> CreateType(long[] ids)
        {
            Type type;
            if (!DataClass.Types.TryGetValue(NavigateTypeID, out type))
                return null;
            MethodInfo m = type.GetMethod("Create", BindingFlags.Static | BindingFlags.Public, null, new Type[] { typeof(long[]) }, null);
            // A null or empty ids array is passed as an empty array, so the class's Create(long[])
            // never receives null. A class whose Create(long[]) gives a list of its own type (the
            // product type of the Service namespace) has it copied into a list of IDataType.
            object list = m.Invoke(null, new object[] { ids != null && ids.Length > 0 ? ids : new long[0] });
            return list as System.Collections.Generic.List<IDataType> ?? new System.Collections.Generic.List<IDataType>(System.Linq.Enumerable.Cast<IDataType>((System.Collections.IEnumerable)list));
        }

        public IDataType CreateType(DataRow rowInfo)
        {
            Type type;
            // Here the lookup key is NavigateTypeID, as in the other overloads.
            if (!DataClass.Types.TryGetValue(NavigateTypeID, out type))
                return null;
            // Only a public static Create(DataRow) matches, and the row is passed on unchanged.
            MethodInfo m = type.GetMethod("Create", BindingFlags.Static | BindingFlags.Public, null, new Type[] { typeof(DataRow) }, null);
            return m.Invoke(null, new object[] { rowInfo }) as IDataType;
        }

        public IDataContent CreateContent()
        {
            return CreateContent(-1);
        }

        public IDataContent CreateContent(long id)
        {
            Type type;
            // Contents uses the same NavigateTypeID key as Types but maps it to the content class.
            if (!DataClass.Contents.TryGetValue(NavigateTypeID, out type))
                return null;
            MethodInfo m = type.GetMethod("Create", BindingFlags.Static | BindingFlags.Public, null, new Type[] { typeof(long) }, null);
            if (id > 0)
                return m.Invoke(null, new object[] { id }) as IDataContent;
            else
                return m.Invoke(null, new object[] { -1 }) as IDataContent;
        }

        public System.Collections.Generic.List<IDataContent> CreateContent(long[] ids)
        {
            Type type;
            if (!DataClass.Contents.TryGetValue(NavigateTypeID, out type))
                return null;
            MethodInfo m = type.GetMethod("Create", BindingFlags.Static | BindingFlags.Public, null, new Type[] { typeof(long[]) }, null);
            // A null or empty ids array becomes an empty long[], so the content class never
            // receives null; the result is taken with as, so only a List<IDataContent> comes
            // through.
            if (ids != null && ids.Length > 0)
                return m.Invoke(null, new object[] { ids }) as System.Collections.Generic.List<IDataContent>;
            else
                return m.Invoke(null, new object[] { new long[0] }) as System.Collections.Generic.List<IDataContent>;
        }

        public IDataContent CreateContent(DataRow rowInfo)
        {
            Type type;
            if (!DataClass.Contents.TryGetValue(NavigateTypeID, out type))
                return null;
            MethodInfo m = type.GetMethod("Create", BindingFlags.Static | BindingFlags.Public, null, new Type[] { typeof(DataRow) }, null);
            return m.Invoke(null, new object[] { rowInfo }) as IDataContent;
        }

        public IService CreateGeneral()
        {
            return CreateGeneral(-1);
        }

        public IService CreateGeneral(long id)
        {
            Type type;
            // The link for TableID supplies TableType, which decides which class builds the
            // object.
            TableToNavigateType tableToNavigate = TableToNavigateType.Create(TableID);
            if (TableID < 1)
                return null;
            // TableType.内容 uses the content class and TableType.类别 the type class, while
            // TableType.栏目 always uses Public.Navigate whatever NavigateTypeID is; any other table
            // type gives null.
            if (tableToNavigate.TableType == SitePublicEnum.TableType.内容)
            {
                if (!DataClass.Contents.TryGetValue(NavigateTypeID, out type))
                    return null;
            }
            else if (tableToNavigate.TableType == SitePublicEnum.TableType.类别)
            {
                if (!DataClass.Types.TryGetValue(NavigateTypeID, out type))
                    return null;
            }
            else if (tableToNavigate.TableType == SitePublicEnum.TableType.栏目)
            {
                type = typeof(Public.Navigate);
            }
            else
                return null;
            MethodInfo m = type.GetMethod("Create", BindingFlags.Static | BindingFlags.Public, null, new Type[] { typeof(long) }, null);
            // Same id rule as CreateType: zero or below becomes -1.
            if (id > 0)
                return m.Invoke(null, new object[] { id }) as IService;
            else
                return m.Invoke(null, new object[] { -1 }) as IService;
        }

        public System.Collections.Generic.List<IService> CreateGeneral(long[] ids)
        {
            Type type;
            TableToNavigateType tableToNavigate = TableToNavigateType.Create(TableID);
            if (TableID < 1)
                return null;
            // Only TableType.内容 and TableType.类别 are handled here; a TableType.栏目 table falls to
            // the final else and returns null, unlike CreateGeneral(long).
            if (tableToNavigate.TableType == SitePublicEnum.TableType.内容)
            {
                if (!DataClass.Contents.TryGetValue(NavigateTypeID, out type))
                    return null;
            }
            else if (tableToNavigate.TableType == SitePublicEnum.TableType.类别)
            {
                if (!DataClass.Types.TryGetValue(NavigateTypeID, out type))
                    return null;
            }
            else
                return null;
            // Calls the class's static CreateGeneral(long[]) rather than Create, so every class
            // reached here must declare that method.
            MethodInfo m = type.GetMethod("CreateGeneral", BindingFlags.Static | BindingFlags.Public, null, new Type[] { typeof(long[]) }, null);
            if (ids != null && ids.Length > 0)
                return m.Invoke(null, new object[] { ids }) as System.Collections.Generic.List<IService>;
            else
                return m.Invoke(null, new object[] { new long[0] }) as System.Collections.Generic.List<IService>;
        }

        public IService CreateGeneral(DataRow rowInfo)
        {
            Type type;
            TableToNavigateType tableToNavigate = TableToNavigateType.Create(TableID);
            if (TableID < 1)
                return null;
            if (tableToNavigate.TableType == SitePublicEnum.TableType.内容)
            {
                if (!DataClass.Contents.TryGetValue(NavigateTypeID, out type))
                    return null;
            }
            else if (tableToNavigate.TableType == SitePublicEnum.TableType.类别)
            {
                if (!DataClass.Types.TryGetValue(NavigateTypeID, out type))
                    return null;
            }
            else
                return null;
            // Uses the same table-type choice as the array overload, then the class's
            // Create(DataRow).
            MethodInfo m = type.GetMethod("Create", BindingFlags.Static | BindingFlags.Public, null, new Type[] { typeof(DataRow) }, null);
            return m.Invoke(null, new object[] { rowInfo }) as IService;
        }
    }
}
