/*
 * Builds SELECT statements that join an extension table (alias a) to its master table (alias b)
 * for one device type. ViewSQL picks the master and extension CLR types from the table ID and
 * returns an empty string when no pair is found. BuildViewSQL reads each type's public static
 * QueryFields and CustomerFields by reflection and turns them into column lists. MProducts builds
 * the same kind of column list for the product types with a fixed three-table join. Both refresh
 * the extension type's CustomerFields cache before reading it, and a failed metadata lookup is
 * logged and then thrown.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Reflection;
using SolteVex.Site.Business.Navigate.Base;
using SolteVex.Site.Business.Navigate.Public;
using SolteVex.Site.Business.Navigate.Device;

namespace SolteVex.Site.Business.Navigate.Update
{
    /// <summary>
    /// 访问视图SQL语句的工具对象.
    /// </summary>
    public class NavigateView
    {
        /// <summary>
        /// Each fragment is appended verbatim after "and" at the end of BuildViewSQL. A device type
        /// that is not in this map makes BuildViewSQL throw.
        /// </summary>
        private static Dictionary<SitePublicEnum.DeviceDataType, string> _DeviceCondition = new Dictionary<SitePublicEnum.DeviceDataType, string>()
        {
            {SitePublicEnum.DeviceDataType.PC数据,"a.DeviceType=1 and b.DeviceP"},
            {SitePublicEnum.DeviceDataType.手机数据,"a.DeviceType=2 and b.DeviceM"},
            {SitePublicEnum.DeviceDataType.微信数据,"a.DeviceType=3 and b.DeviceW"},
            {SitePublicEnum.DeviceDataType.APP数据,"a.DeviceType=4 and b.DeviceApp"}
        };

        /// <summary>
        /// 初始化一个对应实例。
        /// </summary>
        /// <returns></returns>
        public static NavigateView Create()
        {
            return new NavigateView();
        }

        protected NavigateView()
        { 
        
        }

        /// <summary>
        /// 获取视图的SQL语句(设备类型、表ID且实例中的字段无关键字).
        /// </summary>
        /// <param name="tableID">表ID</param>
        /// <returns></returns>
        public string ViewSQL(SitePublicEnum.DeviceDataType deviceType, long tableID)
        {
            Type master = null;
            Type extend = null;
            // The navigate type ID is the key for the DataClass dictionaries below.
            long relationTypeId = TableToNavigateType.Create(tableID).NavigateTypeID;
            // Table 8 is mapped directly to Navigate and NavigateExtend and skips the
            // dictionaries.
            if (tableID == 8L)
            {
                master = typeof(Navigate.Public.Navigate);
                extend = typeof(Device.NavigateExtend);
            }
            else if (TableToNavigateType.Create(tableID).TableType == SitePublicEnum.TableType.类别)
            {
                // Both the master and the extension type must be registered. If either is missing,
                // an empty string is returned instead of an exception, so callers must check for
                // it.
                if (!DataClass.Types.TryGetValue(relationTypeId, out master) || !DataClass.TypeExtends.TryGetValue(relationTypeId, out extend))
                {
                    return String.Empty;
                }
            }
            else if (TableToNavigateType.Create(tableID).TableType == SitePublicEnum.TableType.内容)
            {
                if (!DataClass.Contents.TryGetValue(relationTypeId, out master) || !DataClass.ContentExtends.TryGetValue(relationTypeId, out extend))
                {
                    return String.Empty;
                }
            }
            else
            {
                return String.Empty;
            }

            return this.BuildViewSQL(deviceType, tableID, master, extend);
        }

        //增加下产品详细查询的联系语句.
        public string MProducts(SitePublicEnum.DeviceDataType deviceType)
        {
            Type master = typeof(Navigate.Public.Product);
            Type extend = typeof(Device.ProductExtend);

            string[] sqlMaster = new string[0];
            string[] sqlExtend = new string[0];
            string[] sqlCustomer = new string[0];

            #region 取出对应的原始数据.
            // Without FlattenHierarchy, GetField does not return inherited static fields, so the
            // direct base type is checked by hand (one level only).
            FieldInfo fInfo = master.GetField("QueryFields", BindingFlags.Static | BindingFlags.Public);
            if (fInfo == null)
            {
                fInfo = master.BaseType.GetField("QueryFields", BindingFlags.Static | BindingFlags.Public);
            }
            if (fInfo == null)
            {
                throw new Exception(String.Format("Method:MProducts----fInfo:null"));
            }
            sqlMaster = (string[])fInfo.GetValue(null);
            #endregion

            #region 取出对应的扩展数据.
            fInfo = extend.GetField("QueryFields", BindingFlags.Static | BindingFlags.Public);
            if (fInfo == null)
            {
                fInfo = extend.BaseType.GetField("QueryFields", BindingFlags.Static | BindingFlags.Public);
            }
            if (fInfo == null)
            {
                throw new Exception(String.Format("Method:MProducts----fInfo:null"));
            }
            sqlExtend = (string[])fInfo.GetValue(null);
            #endregion

            #region 取出对应的自定义数据.
            PropertyInfo pInfo = extend.GetProperty("CustomerFields", BindingFlags.Static | BindingFlags.Public);
            if (pInfo == null)
            {
                pInfo = extend.BaseType.GetProperty("CustomerFields", BindingFlags.Static | BindingFlags.Public);
            }
            if (pInfo == null)
            {
                SolteVex.Site.Log.RuntimeLog.Write.Error("Method:MProducts----pInfo:null,tableID:" + 17);
                throw new Exception(String.Format("Method:MProducts----pInfo:null"));
            }
            long extendID = TableRelation.GetExtendTable(17);
            // Overwrites the product extension's cached custom columns with those of table 17,
            // then reads them back so the SQL uses the current list.
            pInfo.SetValue(null, Field.TableFactory.Create(17).ExtendCustomerColumns(), null);
            sqlCustomer = (string[])pInfo.GetValue(null, null);
            #endregion
            
            // Extension columns come first: Id is renamed ExtendId and MasterId becomes Id, so the
            // result's Id is the master key. Custom columns follow, then master columns without Id
            // to avoid a duplicate. Example: extension {Id, MasterId, Order} and master {Id,
            // Title} give "a.[Id] as ExtendId,a.[MasterId] as Id,a.[Order], b.[Title],".
            StringBuilder sb = new StringBuilder("select \r\n");
            foreach (string field in sqlExtend)
            {
                if (field == "Id")
                {
                    sb.Append("a.[Id] as ExtendId,");
                }
                else if (field == "MasterId")
                {
                    sb.Append("a.[MasterId] as Id,");
                }
                else 
                {
                    sb.Append("a.[").Append(field).Append("],");
                }
            }

            foreach (string field in sqlCustomer)
            {
                sb.Append("a.[").Append(field).Append("],");
            }

            sb.Append("\r\n");

            foreach (string field in sqlMaster)
            {
                if (field == "Id")
                {
                    continue;
                }
                sb.Append("b.[").Append(field).Append("],");
            }
            // Appending this column after the last comma closes the list, so no trailing comma
            // needs trimming here.
            sb.Append("c.ID as TPID");

            // Joins the product master (c) to products (b) through c.SPID, filtered by the device
            // column indexed with (int)deviceType, and then to extensions (a) of that device type.
            return sb.ToString() + "\r\n\t\t\t\tfrom T_ProductMaster as c\r\n\t\t\t\tjoin T_Products as b on b.Id=c.SPID and b." + (new string[] { "", "DeviceP", "DeviceM", "DeviceW", "DeviceApp" })[(int)deviceType] + "\r\n\t\t\t\tjoin T_ProductExtends as a on a.MasterId=b.Id and a.DeviceType=" + (int)deviceType;
        }

        /// <summary>
        /// 获取视图的SQL语句(类型、表ID且实例中的字段无关键字).
        /// </summary>
        /// <param name="tableID"></param>
        /// <param name="master"></param>
        /// <param name="extend"></param>
        /// <returns></returns>
        private string BuildViewSQL(SitePublicEnum.DeviceDataType deviceType,long tableID, Type master, Type extend)
        {
            long extendTableID = -1;
            string deviceCondition = string.Empty;
            // The master table must have a registered extension table, or the error is logged and
            // thrown.
            if (!TableRelation.MasterToExtend.TryGetValue(tableID, out extendTableID))
			{
				SolteVex.Site.Log.RuntimeLog.Write.Error(String.Format("Method:BuildViewSQL----tableID:{0}不存在!", tableID));
				throw new Exception(String.Format("Method:BuildViewSQL----tableID:{0}不存在!", tableID));
			}
            if (!_DeviceCondition.TryGetValue(deviceType, out deviceCondition))
            {
                SolteVex.Site.Log.RuntimeLog.Write.Error(String.Format("Method:BuildViewSQL----deviceType:{0}不存在设备类型!", deviceType));
                throw new Exception(String.Format("Method:BuildViewSQL----deviceType:{0}不存在设备类型!", deviceType));
            }

			string[] sqlMaster = new string[0];
			string[] sqlExtend = new string[0];
			string[] sqlCustomer = new string[0];

			#region 取出对应的原始数据.
			FieldInfo fInfo = master.GetField("QueryFields", BindingFlags.Static | BindingFlags.Public);
			if (fInfo == null)
			{
				fInfo = master.BaseType.GetField("QueryFields", BindingFlags.Static | BindingFlags.Public);
			}
			if (fInfo == null)
			{
				SolteVex.Site.Log.RuntimeLog.Write.Error("Method:BuildViewSQL----fInfo:null,tableID:" + tableID);
				throw new Exception(String.Format("Method:BuildViewSQL----fInfo:null"));
			}
			sqlMaster = (string[])fInfo.GetValue(null);
			#endregion

			#region 取出对应的扩展数据.
			fInfo = extend.GetField("QueryFields", BindingFlags.Static | BindingFlags.Public);
			if (fInfo == null)
			{
				fInfo = extend.BaseType.GetField("QueryFields", BindingFlags.Static | BindingFlags.Public);
			}
			if (fInfo == null)
			{
				SolteVex.Site.Log.RuntimeLog.Write.Error("Method:BuildViewSQL----fInfo:null,tableID:" + tableID);
				throw new Exception(String.Format("Method:BuildViewSQL----fInfo:null"));
			}
			sqlExtend = (string[])fInfo.GetValue(null);
			#endregion

			#region 取出对应的自定义数据.
			PropertyInfo pInfo = extend.GetProperty("CustomerFields", BindingFlags.Static | BindingFlags.Public);
			if (pInfo == null)
			{
				pInfo = extend.BaseType.GetProperty("CustomerFields", BindingFlags.Static | BindingFlags.Public);
			}
			if (pInfo == null)
			{
				SolteVex.Site.Log.RuntimeLog.Write.Error("Method:BuildViewSQL----pInfo:null,tableID:" + tableID);
				throw new Exception(String.Format("Method:BuildViewSQL----pInfo:null"));
			}
			long extendID = TableRelation.GetExtendTable(tableID);
			// The cache is replaced on every call with the columns for tableID, and that is what
			// the getter then returns.
			pInfo.SetValue(null, Field.TableFactory.Create((int)tableID).ExtendCustomerColumns(), null);
			sqlCustomer = (string[])pInfo.GetValue(null, null);
			#endregion

			StringBuilder sb = new StringBuilder("select \r\n");
            foreach (string field in sqlExtend)
            {
                if (field == "Id")
                {
                    sb.Append("a.[Id] as ExtendId,");
                }
                else if (field == "MasterId")
                {
                    sb.Append("a.[MasterId] as Id,");
                }
                else
                {
                    sb.Append("a.[").Append(field).Append("],");
                }
            }

            foreach (string field in sqlCustomer)
			{
				sb.Append("a.[").Append(field).Append("],");
			}

			sb.Append("\r\n");

			foreach (string field in sqlMaster)
			{
				if (field == "Id")
				{
					continue;
				}
				sb.Append("b.[").Append(field).Append("],");
			}

			// TrimEnd removes the comma left after the last column. The tables are joined in the
			// comma style with the key match in WHERE. Example: "... from ExtTable as
			// a,MasterTable as b where b.Id=a.MasterId and a.DeviceType=2 and b.DeviceM".
			return sb.ToString().TrimEnd(new char[] { ',' }) + " from " + Table.Create(extendTableID).Name + " as a," + Table.Create(tableID).Name + " as b where b.Id=a.MasterId and " + deviceCondition;
        }
    }
}
