/*
 * Builds SQL text that joins a master table with its device extension table for one device type.
 * ViewSQL resolves the master and extension classes: table 8 maps directly, and other tables go
 * through their navigate type and the DataClass dictionaries. BuildViewSQL then reads the classes'
 * static QueryFields and CustomerFields through reflection and emits the select list and join.
 * MProducts applies the same column scheme to the three product tables. The extension class's
 * static CustomerFields is overwritten on every BuildViewSQL call, so it is state shared with
 * those classes.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using System.Web;
using Shove;
using Shove.DatabaseFactory;
using SolteVex.Site.Business.Navigate.Base;
using SolteVex.Site.Business.Navigate.Device;
using SolteVex.Site.Business.Navigate.Public;
using SolteVex.Site.Business.Navigate.Field;

namespace SolteVex.Site.Business.Navigate.Update
{
	/// <summary>
	/// OLEDB3.0数据库的数据访问类的视图(均指由T_Navigate表连接Master表和Extend表的视图)操作
	/// </summary>
	public class NavigateView
	{
		/// <summary>
		/// 获取一个数据访问的实例
		/// </summary>
		/// <returns></returns>
		public static NavigateView Create()
		{
			return new NavigateView();
		}

		/// <summary>
		/// 初始化NavigateView类的新实例
		/// </summary>
		protected NavigateView()
		{ }

		/// <summary>
		/// 根据具体的表ID和设备类型获取指定视图语句
		/// </summary>
		/// <param name="deviceType">设备类型</param>
		/// <param name="tableID">表ID/常量</param>
		/// <returns></returns>
		public string ViewSQL(SitePublicEnum.DeviceDataType deviceType, long tableID)
		{
			Type master = null;
			Type extend = null;

			// The navigate type id is computed before the switch, even for table 8, where it is
			// not needed.
			long typeId = TableToNavigateType.Create(tableID).NavigateTypeID;

          switch (tableID)
          {
              // Table 8 is the navigation table itself and is paired with NavigateExtend without
              // any dictionary lookup.
              case 8:
                  master = typeof(Public.Navigate);
                  extend = typeof(NavigateExtend);
                  break;
              default:
                  // Only the 类别 and 内容 table types are handled; any other type, or a type id
                  // missing from either dictionary, yields an empty string instead of SQL.
                  switch (TableToNavigateType.Create(tableID).TableType)
                  {
                      case SitePublicEnum.TableType.类别:
                          // Both the master class and the extension class must be registered under
                          // the same navigate type id, or no view is produced.
                          if (!DataClass.Types.TryGetValue(typeId, out master) || !DataClass.TypeExtends.TryGetValue(typeId, out extend))
                          {
                              return string.Empty;
                          }
                   
                          break;
                      case SitePublicEnum.TableType.内容:
                          if (!DataClass.Contents.TryGetValue(typeId, out master) || !DataClass.ContentExtends.TryGetValue(typeId, out extend))
                          {
                              return string.Empty;
                          }

                          break;
                      default:
                          return string.Empty;

                  }
                   
                  break;
          }
			return BuildViewSQL(deviceType, tableID, master, extend);
		}

		/// <summary>
		/// 根据设备类型获取商品数据(含主数据和扩展数据)(特别处理)
		/// </summary>
		/// <param name="deviceType">设备类型</param>
		/// <returns></returns>
		public string MProducts(SitePublicEnum.DeviceDataType deviceType)
		{
			// Products use fixed classes and a fixed three-table join, so this method does not go
			// through TableRelation or _DeviceCondition.
			Type master = typeof(Product);
			Type extend = typeof(ProductExtend);

			string[] masterQueryFields = new string[] { };
			string[] extendQueryFields = new string[] { };
			string[] customerFields = new string[] { };

			// QueryFields is searched on the class first and then on its direct base; if neither
			// has it, NotImplementedException is thrown.
			FieldInfo fi_temp = master.GetField("QueryFields", BindingFlags.Static | BindingFlags.Public);
			if (fi_temp == null) fi_temp = master.BaseType.GetField("QueryFields", BindingFlags.Static | BindingFlags.Public);
			if (fi_temp == null) { throw new NotImplementedException(); }
			masterQueryFields = fi_temp.GetValue(null) as string[];

			fi_temp = extend.GetField("QueryFields", BindingFlags.Static | BindingFlags.Public);
			if (fi_temp == null) fi_temp = extend.BaseType.GetField("QueryFields", BindingFlags.Static | BindingFlags.Public);
			if (fi_temp == null) { throw new NotImplementedException(); }
			extendQueryFields = fi_temp.GetValue(null) as string[];

			// Unlike BuildViewSQL, only a public static field on the extension class itself is
			// read here, and it is used as it stands, without being refreshed.
			fi_temp = extend.GetField("CustomerFields", BindingFlags.Static | BindingFlags.Public);
			if (fi_temp != null)
			{
				customerFields = fi_temp.GetValue(null) as string[];
			}

			StringBuilder sql = new StringBuilder("select \r\n");
			foreach (string fieldName in extendQueryFields)
			{
				// The extension Id is aliased ExtendId and MasterId is aliased Id, so each result
				// row carries the master key under Id.
				if (fieldName == "Id")
				{
					sql.Append("a.[Id] as ExtendId,");
					continue;
				}

				if (fieldName == "MasterId")
				{
					sql.Append("a.[MasterId] as Id,");
					continue;
				}

				sql.Append("a.[").Append(fieldName).Append("],");
			}
			foreach ( string fieldName in customerFields )
			{
				sql.Append( "a.[" ).Append( fieldName ).Append( "]," );
			}
			sql.Append("\r\n");
			foreach (string fieldName in masterQueryFields)
			{
				// The master Id is skipped because the column Id already comes from a.MasterId.
				if (fieldName == "Id")
				{
					continue;
				}

				sql.Append("b.[").Append(fieldName).Append("],");
			}

			// TPID is appended last, so the select list needs no trailing-comma trim.
			sql.Append("c.ID as TPID");

			// Indexed by the enum's integer value: 1 to 4 select DeviceP, DeviceM, DeviceW and
			// DeviceApp. For example, a value of 2 produces "b.DeviceM" and "a.DeviceType=2". A
			// value above 4 throws IndexOutOfRangeException.
			string[] srt_Device = new string[] { "","DeviceP", "DeviceM", "DeviceW", "DeviceApp"};
			string result = sql.ToString() + "\r\n\t\t\t\tfrom T_ProductMaster as c" +
				"\r\n\t\t\t\tjoin T_Products as b on b.Id=c.SPID and b." + srt_Device[(int)deviceType] +
				"\r\n\t\t\t\tjoin T_ProductExtends as a on a.MasterId=b.Id and a.DeviceType=" + (int)deviceType;

			return result;
		}

		/// <summary>
		/// 根据设备类型获取数据(含主数据和扩展数据)
		/// </summary>
		/// <param name="deviceType">设备类型</param>
		/// <param name="tableID">表ID/常量</param>
		/// <param name="master">主数据对象类</param>
		/// <param name="extend">扩展数据对象类</param>
		/// <returns></returns>
		private string BuildViewSQL(SitePublicEnum.DeviceDataType deviceType, long tableID, Type master, Type extend)
		{
			long extendTableID = -1;
			string condition = string.Empty;

			// A master table with no registered extension table throws NotImplementedException.
			if (!TableRelation.MasterToExtend.TryGetValue(tableID, out extendTableID))
			{
				throw new NotImplementedException();
			}

			// Only the four device types in _DeviceCondition are accepted; any other throws.
			if (!_DeviceCondition.TryGetValue(deviceType, out condition))
			{
				throw new NotImplementedException();
			}

			string[] masterQueryFields = new string[] { };
			string[] extendQueryFields = new string[] { };
			string[] customerFields = new string[] { };

			FieldInfo fi_temp = master.GetField("QueryFields", BindingFlags.Static | BindingFlags.Public);
			if (fi_temp == null) fi_temp = master.BaseType.GetField("QueryFields", BindingFlags.Static | BindingFlags.Public);
			if (fi_temp == null) { throw new NotImplementedException(); }
			masterQueryFields = fi_temp.GetValue(null) as string[];

			fi_temp = extend.GetField("QueryFields", BindingFlags.Static | BindingFlags.Public);
			if (fi_temp == null) fi_temp = extend.BaseType.GetField("QueryFields", BindingFlags.Static | BindingFlags.Public);
			if (fi_temp == null) { throw new NotImplementedException(); }
			extendQueryFields = fi_temp.GetValue(null) as string[];

			// CustomerFields may be a static field on the class or its base, or a static property
			// on the class; if none exists, NotImplementedException is thrown.
			fi_temp = extend.GetField("CustomerFields", BindingFlags.Static | BindingFlags.Public);
			if (fi_temp == null) fi_temp = extend.BaseType.GetField("CustomerFields", BindingFlags.Static | BindingFlags.Public);
			// Several extension classes hold CustomerFields as a static property instead.
			PropertyInfo pi_temp = fi_temp == null ? extend.GetProperty("CustomerFields", BindingFlags.Static | BindingFlags.Public) : null;
			if (fi_temp == null && pi_temp == null) { throw new NotImplementedException(); }
			TableRelation.GetExtendTable( tableID );
			// The static member is overwritten with the custom columns of the master table before
			// it is read. This is visible to every other user of that class's CustomerFields.
			if (fi_temp != null) fi_temp.SetValue( null, TableFactory.Create( (int)tableID ).ExtendCustomerColumns());
			else pi_temp.SetValue( null, TableFactory.Create( (int)tableID ).ExtendCustomerColumns(), null);
			customerFields = (fi_temp != null ? fi_temp.GetValue(null) : pi_temp.GetValue(null, null)) as string[];

			StringBuilder sql = new StringBuilder("select \r\n");
			// Extension columns come first under alias a, then custom columns, then master columns
			// under alias b. For example, extension fields {Id, MasterId, Order} and master fields
			// {Id, Title} give "select a.[Id] as ExtendId,a.[MasterId] as Id,a.[Order],b.[Title]".
			foreach (string fieldName in extendQueryFields)
			{
				if (fieldName == "Id")
				{
					sql.Append("a.[Id] as ExtendId,");
					continue;
				}

				if (fieldName == "MasterId")
				{
					sql.Append("a.[MasterId] as Id,");
					continue;
				}

				sql.Append("a.[").Append(fieldName).Append("],");
			}
			foreach ( string fieldName in customerFields )
			{
				sql.Append( "a.[" ).Append( fieldName ).Append( "]," );
			}
			sql.Append("\r\n");
			foreach (string fieldName in masterQueryFields)
			{
				if (fieldName == "Id")
				{
					continue;
				}

				sql.Append("b.[").Append(fieldName).Append("],");
			}
			// TrimEnd drops the comma left after the last column. The join is written as a comma
			// join with b.Id=a.MasterId, followed by the device condition.
			string result = sql.ToString().TrimEnd(',') + " from " + Table.Create(extendTableID).Name + " as a," + Table.Create(tableID).Name + @" as b where b.Id=a.MasterId and " + condition;

			return result;
		}

		/// <summary>
		/// Each condition matches extension rows of one device number and requires the master's
		/// flag column for that device.
		/// </summary>
		private static Dictionary<SitePublicEnum.DeviceDataType, string> _DeviceCondition = new Dictionary<SitePublicEnum.DeviceDataType,string>()
		{
			{SitePublicEnum.DeviceDataType.PC数据, "a.DeviceType=1 and b.DeviceP"}, 
			{SitePublicEnum.DeviceDataType.手机数据, "a.DeviceType=2 and b.DeviceM"}, 
			{SitePublicEnum.DeviceDataType.微信数据, "a.DeviceType=3 and b.DeviceW"}, 
			{SitePublicEnum.DeviceDataType.APP数据, "a.DeviceType=4 and b.DeviceApp"}
		};
	}
}
