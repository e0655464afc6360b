/*
 * Service object for a logistics company row in F8_CarriageCompany. It is loaded by id or from a
 * DataRow through Init, edited through properties and saved with Update, which removes its cache
 * entry. GetFreight looks up the first matching row in F8_CarriageCost for the company, country
 * and, unless CostType is 1, province. It reports failures as negative return values. ToJSONString
 * renders the fields as a JavaScript object literal. Carriage is loaded lazily from CarriageWayId.
 */
using System;
using static Shove.DatabaseFactory.Factory;
using System.Collections.Generic;
using System.Data;
using Shove;
using Shove.DatabaseFactory;
using SolteVex.Site.Business;
using SolteVex.Site.Cache;
using SolteVex.Site.Service.Base;

namespace SolteVex.Site.Service
{
	/// <summary>
	/// 物流公司服务类
	/// </summary>
	public class CarriageCompany : Base.Service
	{
		/// <summary>
		/// Every name here is read by Init through the row indexer, so this list and Init must stay
		/// in step. The list is also used for bulk loading in Create(long[]).
		/// </summary>
		public static string[] QueryFields = new string[] { 
			"Id", "Name", "Mobile", "Telephone", "Email", "Address", "CarriageWayId", "CompanyUrl",
			"Contacter", "CostType", "Description", "FoundUrl", "IsDefault", "isUsed", "IsLogisticsInsured", "Sort"
		};
        /// <summary>
        /// Filled on the first read of Carriage and kept afterwards.
        /// </summary>
        private Carriage m_Carriage;
        /// <summary>
        /// Starts empty, so a blank instance serializes an empty Name; Init and Update use this
        /// field directly.
        /// </summary>
        private string _Name = string.Empty;
		private bool isDispose = false;

		/// <summary>
		/// 地址
		/// </summary>
		public string Address { get; set; }
		/// <summary>
		/// 物流方式ID
		/// </summary>
		public long CarriageWayId { get; set; }
		/// <summary>
		/// 公司网址
		/// </summary>
		public string CompanyUrl { get; set; }
		/// <summary>
		/// 公司联系人
		/// </summary>
		public string Contacter { get; set; }
		/// <summary>
		/// 物流价格类型
		/// </summary>
		public int CostType { get; set; }
		/// <summary>
		/// 备注框
		/// </summary>
		public string Description { get; set; }
		/// <summary>
		/// 公司邮箱
		/// </summary>
		public string Email { get; set; }
		/// <summary>
		/// 物流查询URL
		/// </summary>
		public string FoundUrl { get; set; }
		/// <summary>
		/// 是否是默认的物流公司
		/// </summary>
		public bool IsDefault { get; set; }
		/// <summary>
		/// 支持物流保价
		/// </summary>
		public bool IsLogisticsInsured { get; set; }
		/// <summary>
		/// 当前状态是否启用
		/// </summary>
		public bool isUsed { get; set; }
		/// <summary>
		/// 公司手机号
		/// </summary>
		public string Mobile { get; set; }
		/// <summary>
		/// 物流公司名称
		/// </summary>
		public string Name
		{
            get
            {
                return _Name;
            }
            set
            {
                _Name = value;
            }
		}
		/// <summary>
		/// 排序
		/// </summary>
		public int Sort { get; set; }
		/// <summary>
		/// 公司电话
		/// </summary>
		public string Telephone { get; set; }

        /// <summary>
        /// 运费价格
        /// </summary>
        public Carriage Carriage
        {
            get
            {
                // The cached Carriage is not rebuilt if CarriageWayId changes after the first
                // read.
                if ( m_Carriage == null)
                {
                    m_Carriage = Carriage.Create(CarriageWayId);
                }

                return m_Carriage;
            }
        }

		/// <summary>
		/// 初始化CarriageCompany类的新实例
		/// </summary>
		protected CarriageCompany()
			: this(-1)
		{
		}

		/// <summary>
		/// 初始化CarriageCompany类的新实例
		/// </summary>
		/// <param name="id"></param>
		protected CarriageCompany(long id)
		{
			// TableName is set before any early return, so Update and GetFreight know the table
			// even on a blank instance.
			TableName = "F8_CarriageCompany";

			// A non-positive id builds a blank instance without database access; ID keeps its
			// default.
			if (id <= 0)
			{
				return;
			}

			// A failed open returns silently, with nothing recorded.
			if (!OpenFactory(false))
			{
                return;
			}

			DataTable table = null;
			try
			{
				table = Factory.Open(TableName, new FieldCollect(QueryFields), "Id=" + id, string.Empty, 0, 0);
			}
			catch (Exception ex)
			{
				// On a query error the factory is closed with true and the exception is recorded;
				// the fields keep their defaults.
				CloseFactory(true);
				Business.SitePublicFunction.RecordError(ex);
				return;
			}
			CloseFactory(false);

			// An empty result disposes the table and leaves the instance blank.
			if ((table == null) || (table.Rows.Count == 0))
			{
				if (table != null)
				{
					table.Dispose();
				}
				return;
			}

			Init(table.Rows[0]);
			table.Dispose();
		}

		/// <summary>
		/// 初始化CarriageCompany类的新实例
		/// </summary>
		/// <param name="rowInfo"></param>
		protected CarriageCompany(DataRow rowInfo)
		{
			TableName = "F8_CarriageCompany";
			Init(rowInfo);
		}

		/// <summary>
		/// 使用自定义行初始化实例
		/// </summary>
		private void Init(DataRow rowInfo)
		{
			// A null row leaves every property at its default.
			if (rowInfo == null)
			{
				return;
			}

			// Unparsable numbers become 0 and unparsable booleans become false; for example, an
			// empty Sort gives 0.
			ID = _Convert.StrToLong(rowInfo["Id"].ToString(), 0);
			_Name = rowInfo["Name"].ToString();
			Mobile = rowInfo["Mobile"].ToString();
			Telephone = rowInfo["Telephone"].ToString();
			Email = rowInfo["Email"].ToString();
			Address = rowInfo["Address"].ToString();
			CarriageWayId = _Convert.StrToLong(rowInfo["CarriageWayId"].ToString(), 0);
			CompanyUrl = rowInfo["CompanyUrl"].ToString();
			Contacter = rowInfo["Contacter"].ToString();
			CostType = _Convert.StrToInt(rowInfo["CostType"].ToString(), 0);
			Description = rowInfo["Description"].ToString();
			FoundUrl = rowInfo["FoundUrl"].ToString();
			IsDefault = _Convert.StrToBool(rowInfo["IsDefault"].ToString(), false);
			isUsed = _Convert.StrToBool(rowInfo["isUsed"].ToString(), false);
			IsLogisticsInsured = _Convert.StrToBool(rowInfo["IsLogisticsInsured"].ToString(), false);
			Sort = _Convert.StrToInt(rowInfo["Sort"].ToString(), 0);
		}

		/// <summary>
		/// Goes through this(-1), so it never reads the database.
		/// </summary>
		public static CarriageCompany Create()
		{
			return new CarriageCompany();
		}

		/// <summary>
		/// 根据编号生成实例
		/// </summary>
		/// <param name="id">编号</param>
		/// <returns></returns>
		public static CarriageCompany Create(long id)
		{
			// The id and DataRow overloads both go through ServiceFactoryCreator with the same
			// second argument, 300.
			return ServiceFactoryCreator.Create<CarriageCompany>(id, 300);
		}

		/// <summary>
		/// 根据数据行生成实例
		/// </summary>
		/// <param name="rowInfo">数据行</param>
		/// <returns></returns>
		public static CarriageCompany Create(DataRow rowInfo)
		{
			return ServiceFactoryCreator.Create<CarriageCompany>(rowInfo, 300);
		}

		/// <summary>
		/// 根据编号集合获取实例列表
		/// </summary>
		/// <param name="ids">编号集合</param>
		/// <returns></returns>
		public static List<CarriageCompany> Create(long[] ids)
		{
			return ServiceFactoryCreator.Create<CarriageCompany, CarriageCompany>("F8_CarriageCompany", ids, QueryFields);
		}

		/// <summary>
		/// 析构函数,销毁类时自动调用_Dispose函数,释放相关资源
		/// </summary>
		~CarriageCompany()
		{
			_Dispose();
		}

		/// <summary>
		///  释放使用的所有资源
		/// </summary>
		public void Dispose()
		{
			// Dispose and the finalizer only set isDispose; Dispose also suppresses finalization.
			_Dispose();
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// 释放对象资源
		/// </summary>
		private void _Dispose()
		{
			if (isDispose)
			{
				return;
			}

			isDispose = true;

		}

		/// <summary>
		/// 保存对此物流公司的修改
		/// </summary>
		public bool Update(out string erMsg)
		{
			erMsg = string.Empty;

			// VerifyUpdate rejects an ID of zero or less and leaves erMsg empty, so a blank
			// instance fails without a message.
			if (!VerifyUpdate(out erMsg))
			{
				return false;
			}

			// The 15 fields and 15 values are parallel and must stay in the same order. Id is not
			// written, so the row key never changes.
			FieldCollect fields = new FieldCollect(new string[] { "Name", "Mobile", "Telephone", "Email", "Address", "CarriageWayId", "CompanyUrl", "Contacter", "CostType", "Description", "FoundUrl", "IsDefault", "isUsed", "IsLogisticsInsured", "Sort" });
			FieldValueCollect values = new FieldValueCollect(new object[] { _Name, Mobile, Telephone, Email, Address, CarriageWayId, CompanyUrl, Contacter, CostType, Description, FoundUrl, IsDefault, isUsed, IsLogisticsInsured, Sort });
			// Passed by ref, so both collections can be extended in step before the write.
			AddExtendFieldCollect(ref fields, ref values);

			if (!OpenFactory(false))
			{
				erMsg = SitePublicFunction.BuildReturnMsg(1);
                return false;
			}

			try
			{
				// The affected-row count is not examined; reaching the next step means only that
				// no exception was thrown.
				Factory.Update(TableName, fields, values, "Id=" + ID);
			}
			catch (Exception ex)
			{
				CloseFactory(true);
				// The cached entry under "CarriageCompany." plus the Id is removed whether or not
				// the update succeeds.
				CacheData.Remove("CarriageCompany." + ID);
				erMsg = ex.Message;
				SitePublicFunction.RecordError(ex);
                return false;
			}
			CloseFactory(false);
			CacheData.Remove("CarriageCompany." + ID);

			return true;
		}

		/// <summary>
		/// 获取运费
		/// </summary>
		/// <param name="countryId">国家ID</param>
		/// <param name="provinceId">省份ID</param>
		/// <param name="cityId">城市ID</param>
		/// <param name="areaId">区域ID</param>
		/// <param name="sumWeight">购买的总共重量</param>
		/// <returns>运费价格(返回负数表示配送不到对应区域)</returns>
		/// <param name="isCashOnDelivery">在运费未取到的情况下则表示物流是否支持货到付款</param>
		/// <param name="erMsg">操作消息</param>
		public double GetFreight(int countryId, int provinceId, int cityId, int areaId, double sumWeight, out bool isCashOnDelivery, out string erMsg)
		{
			// Return codes: -1 when the factory cannot open, 0 for an unsaved company, -4 on a
			// query error, -5 when no cost row matches, and otherwise the Money value (0 if
			// unparsable).
			isCashOnDelivery = false;
			erMsg = string.Empty;

			if (!OpenFactory(false))
			{
				erMsg = SitePublicFunction.BuildReturnMsg(1);
				return -1;
			}

			// The factory is already open at this point, so it is closed before returning 0.
			if (ID < 1)
			{
				CloseFactory(false);
				return 0;
			}

			int costType = CostType;
			string queryCondition = "CarriageCompanyId = " + ID + " and CountryId = " + countryId;
			// CostType 1 ignores the province: with provinceId 44, the condition still ends in
			// "ProvinceId = -1".
			if (costType == 1)
			{
				provinceId = -1;
			}

			queryCondition += " and ProvinceId = " + provinceId;
			DataTable table = null;

			try
			{
				// Only the first matching row is used.
				table = Factory.Open("F8_CarriageCost", new FieldCollect(new string[] { "Money", "IsCashOnDelivery" }), queryCondition, string.Empty, 0, 0);
			}
			catch (Exception ex)
			{
				CloseFactory(true);
				erMsg = ex.Message;
				Business.SitePublicFunction.RecordError(ex);
				return -4;
			}
			CloseFactory(false);

			//在配置中找不到相关的费用配置
			if ((table == null) || (table.Rows.Count == 0))
			{
				// With no cost row, erMsg gets message 20047 and isCashOnDelivery stays false.
				erMsg = SitePublicFunction.BuildReturnMsg(20047);
				return -5;
			}

			// Set only when a cost row is found.
			isCashOnDelivery = _Convert.StrToBool(table.Rows[0]["IsCashOnDelivery"].ToString(), false);

			return _Convert.StrToDouble(table.Rows[0]["Money"].ToString(), 0);
		}

		/// <summary>
		/// 验证数据有效性(修改操作)
		/// </summary>
		/// <param name="erMsg">返回的消息</param>
		/// <returns>是否验证通过</returns>
		public override bool VerifyUpdate(out string erMsg)
		{
			erMsg = string.Empty;

			if (ID <= 0)
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// 验证数据有效性(添加操作)
		/// </summary>
		/// <param name="erMsg">返回的消息</param>
		/// <returns>是否验证通过</returns>
		public override bool VerifyAdd(out string erMsg)
		{
			// No checks are made, so any instance passes.
			erMsg = string.Empty;
			return true;
		}

		/// <summary>
		/// 转换为JSON字符串
		/// </summary>
		/// <returns>JSON字符串</returns>
		public string ToJSONString()
		{
			// Negative ids give a quoted empty JavaScript string; an ID of 0 still produces an
			// object.
			if (ID < 0)
			{
				return "\"\"";
			}

			System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();

			// The output has unquoted keys and single-quoted strings, which JavaScript accepts and
			// strict JSON does not. Text is escaped with JavaScriptStringEncode.
			stringBuilder.Append("{Id:").Append(ID);
			stringBuilder.Append(",Name:'").Append(System.Web.HttpUtility.JavaScriptStringEncode(_Name)).Append("'");
			stringBuilder.Append(",Mobile:'").Append(System.Web.HttpUtility.JavaScriptStringEncode(Mobile)).Append("'");
			stringBuilder.Append(",Telephone:'").Append(System.Web.HttpUtility.JavaScriptStringEncode(Telephone)).Append("'");
			stringBuilder.Append(",Email:'").Append(System.Web.HttpUtility.JavaScriptStringEncode(Email)).Append("'");
			stringBuilder.Append(",Description:'").Append(System.Web.HttpUtility.JavaScriptStringEncode(Description)).Append("'");
			stringBuilder.Append(",Contacter:'").Append(System.Web.HttpUtility.JavaScriptStringEncode(Contacter)).Append("'");
			stringBuilder.Append(",CompanyUrl:'").Append(System.Web.HttpUtility.JavaScriptStringEncode(CompanyUrl)).Append("'");
			stringBuilder.Append(",Address:'").Append(System.Web.HttpUtility.JavaScriptStringEncode(Address)).Append("'");
			stringBuilder.Append(",CarriageWayId:").Append(CarriageWayId);
			stringBuilder.Append(",CostType:").Append(CostType);
			stringBuilder.Append(",FoundUrl:'").Append(System.Web.HttpUtility.JavaScriptStringEncode(FoundUrl)).Append("'");
			// Booleans are written as quoted .NET text, for example IsDefault:'True'.
			stringBuilder.Append(",IsDefault:'").Append(IsDefault).Append("'");
			stringBuilder.Append(",IsLogisticsInsured:'").Append(IsLogisticsInsured).Append("'");
			stringBuilder.Append(",isUsed:'").Append(isUsed).Append("'");
			stringBuilder.Append(",Sort:").Append(Sort);
			stringBuilder.Append(" }");

			return stringBuilder.ToString();
		}
	}
}
