/*
 * Represents one logistics company row of F8_CarriageCompany. The constructors fill the public
 * properties through Init, either from a row read by Id or from a row handed in, and the Create
 * overloads wrap those constructors. Update writes the editable columns back by Id and drops the
 * cached copy. GetFreight looks up a price in F8_CarriageCost for a destination, and ToJSONString
 * renders the properties as a script literal. Database access follows one pattern: OpenFactory,
 * one Factory call, then CloseFactory with true on the failure path and false on success.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;


using SolteVex.Site.Business;
using SolteVex.Site.Cache;
using SolteVex.Site.Service.Base;

namespace SolteVex.Site.Service
{
    /// <summary>
    /// 物流公司
    /// </summary>
    public class CarriageCompany : SolteVex.Site.Service.Base.Service
    {
        /// <summary>
        /// Backing field for the Carriage property. It is filled on first read and reused after
        /// that.
        /// </summary>
        private Carriage m_Carriage;

        #region 公共属性
        /// <summary>
        /// 地址
        /// </summary>
        public string Address
        {
            get;
            set;
        }
        /// <summary>
        /// 物流方式
        /// </summary>
        public long CarriageWayId 
        {
            get;
            set;
        }
        /// <summary>
        /// 公司URL
        /// </summary>
        public string CompanyUrl 
        {
            get;
            set;
        }
        /// <summary>
        /// 联系人
        /// </summary>
        public string Contacter 
        {
            get;
            set;
        }
        /// <summary>
        /// 计算费用类型
        /// </summary>
        public int CostType 
        {
            get;
            set;
        }
        /// <summary>
        /// 说明
        /// </summary>
        public string Description 
        {
            get;
            set;
        }
        /// <summary>
        /// 电子邮箱
        /// </summary>
        public string Email 
        {
            get;
            set;
        }
        /// <summary>
        /// 查询URL
        /// </summary>
        public string FoundUrl 
        {
            get;
            set;
        }
        /// <summary>
        /// 是否默认公司
        /// </summary>
        public bool IsDefault 
        {
            get;
            set;
        }
        /// <summary>
        /// 物流保险
        /// </summary>
        public bool IsLogisticsInsured 
        {
            get;
            set;
        }
        /// <summary>
        /// 是否使用
        /// </summary>
        public bool isUsed
        {
            get;
            set;
        }
        /// <summary>
        /// 手机
        /// </summary>
        public string Mobile 
        {
            get;
            set;
        }
        /// <summary>
        /// Starts as an empty string rather than null, so Name, Update and ToJSONString see an
        /// empty string on a new object.
        /// </summary>
        private string _Name = string.Empty;
        /// <summary>
        /// 名称
        /// </summary>
        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }
        /// <summary>
        /// 排序
        /// </summary>
        public int Sort 
        {
            get;
            set;
        }
        /// <summary>
        /// 电话
        /// </summary>
        public string Telephone 
        {
            get;
            set;
        }
        /// <summary>
        /// 物流
        /// </summary>
        public Carriage Carriage
        {
            get
            {
                // The Carriage is created from CarriageWayId only once. Changing CarriageWayId
                // later leaves the stored Carriage as it was.
                if (m_Carriage == null)
                {
                    m_Carriage = SolteVex.Site.Service.Carriage.Create(CarriageWayId);
                }

                return m_Carriage;
            }
        }
        #endregion

        #region 公共字段
        /// <summary>
        /// Columns read for a company. Init indexes the row by these same names, so a row that
        /// lacks one of them throws on that column. Id is read here but is not among the columns
        /// Update writes.
        /// </summary>
        public static string[] QueryFields = new string[] { "Id", "Name", "Mobile", "Telephone", "Email", "Address", "CarriageWayId", "CompanyUrl", "Contacter", "CostType", "Description", "FoundUrl", "IsDefault", "isUsed","IsLogisticsInsured","Sort" };
        #endregion

        #region 初始化

        protected CarriageCompany()
            : this(-1)
        {
        }

        /// <summary>
        /// Loads the row whose Id equals id. Any of these leaves the properties at their defaults:
        /// an id of 0 or less, a factory that cannot open, a failed query, or no matching row.
        /// Query errors are logged through RecordError and are not thrown.
        /// </summary>
        protected CarriageCompany(long id)
        {
            // TableName is set before any early return, so Update and GetFreight still know the
            // table on an object that loaded no row.
            TableName = "F8_CarriageCompany";
            if (id <= 0)
            {
                return;
            }
            if (!OpenFactory(false))
            {
                return;
            }
            DataTable dt = null;
            try
            {
                dt = Factory.Open(TableName,new Shove.DatabaseFactory.Factory.FieldCollect(QueryFields),"Id=" + id,string.Empty,0,0);
            }
            catch (System.Exception ex)
            {
                CloseFactory(true);
                Business.SitePublicFunction.RecordError(ex);
                return;
            }
            CloseFactory(false);
            // The DataTable is disposed on both paths that have one, including an empty result.
            if (null == dt || dt.Rows.Count == 0)
            {
                if (null != dt)
                {
                    dt.Dispose();
                }
                return;
            }
            Init(dt.Rows[0]);
            dt.Dispose();
        }

        /// <summary>
        /// Builds from a row the caller already holds. No database call is made.
        /// </summary>
        protected CarriageCompany(DataRow rowInfo)
        {
            TableName = "F8_CarriageCompany";
            Init(rowInfo);
        }

        /// <summary>
        /// Copies each QueryFields column into the properties. Numeric and boolean columns go
        /// through Shove._Convert with fallbacks of 0 and false, so a value the converter cannot
        /// read becomes 0 or false. A DBNull text column becomes an empty string, because
        /// DBNull.ToString returns one. A null row leaves the object unchanged.
        /// </summary>
        private void Init(DataRow rowInfo)
        {
            if (rowInfo == null)
            {
                return;
            }

            ID = Shove._Convert.StrToLong(rowInfo["Id"].ToString(), 0);
            _Name = rowInfo["Name"].ToString();

            Mobile = rowInfo["Mobile"].ToString();
            Telephone = rowInfo["Telephone"].ToString();
            Email = rowInfo["Email"].ToString();

            Address = rowInfo["Address"].ToString();
            CarriageWayId = Shove._Convert.StrToLong(rowInfo["CarriageWayId"].ToString(), 0);

            CompanyUrl = rowInfo["CompanyUrl"].ToString();
            Contacter = rowInfo["Contacter"].ToString();
            CostType = Shove._Convert.StrToInt(rowInfo["CostType"].ToString(), 0);

            Description = rowInfo["Description"].ToString();
            FoundUrl = rowInfo["FoundUrl"].ToString();
            IsDefault = Shove._Convert.StrToBool(rowInfo["IsDefault"].ToString(), false);

            isUsed = Shove._Convert.StrToBool(rowInfo["isUsed"].ToString(), false);
            IsLogisticsInsured = Shove._Convert.StrToBool(rowInfo["IsLogisticsInsured"].ToString(), false);
            Sort = Shove._Convert.StrToInt(rowInfo["Sort"].ToString(), 0);
        }
        #endregion

        #region 静态构造

        /// <summary>
        /// 构造物流公司类对象
        /// </summary>
        public static CarriageCompany Create()
        {
            // Calls the parameterless constructor directly, so no row is loaded. VerifyUpdate then
            // fails until ID is positive.
            return new CarriageCompany();
        }

        /// <summary>
        ///构造物流公司类对象
        /// </summary>
        /// <param name="id">物流公司ID</param>
       public static CarriageCompany Create(long id)
        {
            // Unlike Create(), this overload and the DataRow overload go through
            // ServiceFactoryCreator instead of calling a constructor here, passing their argument
            // and 104400 unchanged.
            return (ServiceFactoryCreator.Create<CarriageCompany>(id, 104400));
        }

		/// <summary>
		///构造物流公司类对象
		/// </summary>
		/// <param name="rowInfo">数据集行</param>
		public static CarriageCompany Create(DataRow rowInfo)
		{
			return ServiceFactoryCreator.Create<CarriageCompany>(rowInfo, 104400);
		}
		
		/// <summary>
		///构造物流公司类对象
		/// </summary>
		/// <param name="ids">物流公司ID</param>
		public static List<CarriageCompany> Create(long[] ids)
        {
            // Loads several companies in one call, passing the table name and QueryFields along
            // with the ids.
            return ServiceFactoryCreator.Create<CarriageCompany, CarriageCompany>("F8_CarriageCompany", ids, QueryFields);
        }

        #endregion

        #region Constructor & Destructor
        /// <summary>
        /// The finalizer and Dispose share _Dispose. The isDispose flag makes a second call do
        /// nothing, and Dispose suppresses finalization after an explicit call.
        /// </summary>
        ~CarriageCompany()
        {
            _Dispose();
        }

        private bool isDispose;
        /// <summary>
        /// 对象释放
        /// </summary>
        public void Dispose()
        {
            _Dispose();
            System.GC.SuppressFinalize(this);
        }

        /// <summary>
        /// 对象析构
        /// </summary>
        private void _Dispose()
        {
            if (isDispose) return;

            isDispose = true;
        }

        #endregion

		/// <summary>
		/// 更新物流公司入数据库
		/// </summary>
		/// <param name="erMsg">出错原因</param>
		/// <returns>更新成功与否</returns>
		public bool Update(out string erMsg)
		{
			erMsg = string.Empty;

			// VerifyUpdate only checks that ID is positive and leaves erMsg empty. An object that
			// was never loaded therefore gets false with no message.
			if (!VerifyUpdate(out erMsg))
			{
				return false;
			}

            // Field names and values are matched by position, so the fifteen entries of the two
            // arrays must stay in the same order. Id is left out because it is the row key in the
            // where clause.
            Shove.DatabaseFactory.Factory.FieldCollect fieldCollect = new Shove.DatabaseFactory.Factory.FieldCollect(new string[] { "Name", "Mobile", "Telephone", "Email", "Address", "CarriageWayId", "CompanyUrl", "Contacter", "CostType", "Description", "FoundUrl", "IsDefault", "isUsed", "IsLogisticsInsured", "Sort" });
            Shove.DatabaseFactory.Factory.FieldValueCollect valueCollect = new Shove.DatabaseFactory.Factory.FieldValueCollect(new object[] { _Name, Mobile, Telephone, Email, Address, CarriageWayId, CompanyUrl, Contacter, CostType, Description, FoundUrl, IsDefault, isUsed, IsLogisticsInsured, Sort });
            // Both collections go by reference to the base class's AddExtendFieldCollect before
            // the write, so any pairs it adds are written in the same update.
            AddExtendFieldCollect(ref fieldCollect, ref valueCollect);


			if (!OpenFactory(false))
			{
				// When the factory cannot open, erMsg carries the text from BuildReturnMsg(1) and
				// no cache entry is touched.
				erMsg = Business.SitePublicFunction.BuildReturnMsg(1);
				return false;
			}

			try
			{
				Factory.Update(TableName, fieldCollect, valueCollect, "Id=" + ID);
			}
			catch (System.Exception ex)
			{
				CloseFactory(true);
				// The cached entry under "CarriageCompany.<id>" is dropped whether or not the
				// update succeeds.
				Cache.CacheData.Remove("CarriageCompany." + ID);

				erMsg = ex.Message;
				
				Business.SitePublicFunction.RecordError(ex);
				return false;
			}
			
			CloseFactory(false);
			// Uses the same key format as the catch branch, and runs only after
			// CloseFactory(false) on the success path.
			Cache.CacheData.Remove("CarriageCompany." + ID);
			return true;
		}

		/// <summary>
		/// Returns the shipping price for this company and destination from the first matching
		/// F8_CarriageCost row, and sets isCashOnDelivery from that row. Negative results are
		/// errors: -1 when the factory cannot open, -4 when the query throws, and -5 when no row
		/// matches. An object whose ID is below 1 returns 0.
		/// </summary>
		public double GetFreight(int countryId, int provinceId, int cityId, int areaId, double sumWeight,out bool isCashOnDelivery, out string erMsg)
		{
            isCashOnDelivery = false;
			erMsg = string.Empty;
			if (!OpenFactory(false))
			{
				erMsg = Business.SitePublicFunction.BuildReturnMsg(1);
				return -1;
			}
            if (ID < 1)
            {
                return 0;
            }
            int type = CostType;
            string condition = "CarriageCompanyId = " + ID + " and CountryId = " + countryId;
            // CostType 1 prices by country alone: the province filter becomes -1, so only rows
            // stored with ProvinceId -1 match. For company 7, country 1, province 5 and CostType
            // 1, the condition is "CarriageCompanyId = 7 and CountryId = 1 and ProvinceId = -1".
            // Any other CostType keeps ProvinceId = 5.
            if (type == 1) provinceId = -1;
            condition += " and ProvinceId = " + provinceId;

            DataTable dt = null;
            try
            {
                dt = Factory.Open("F8_CarriageCost", new Shove.DatabaseFactory.Factory.FieldCollect(new string[] { "Money","IsCashOnDelivery" }), condition, string.Empty, 0, 0);
            }
            catch (Exception ex)
            {
                CloseFactory(true);
                erMsg = ex.Message;
                Business.SitePublicFunction.RecordError(ex);
                return -4;
            }
            CloseFactory(false);
            if (null == dt || dt.Rows.Count == 0)
            {
                erMsg = Business.SitePublicFunction.BuildReturnMsg(20047);
                return -5;
            }

            // When several rows match, only the first row's values are used. An unreadable Money
            // becomes 0 and an unreadable flag becomes false.
            isCashOnDelivery = Shove._Convert.StrToBool(dt.Rows[0]["IsCashOnDelivery"].ToString(), false);

            return Shove._Convert.StrToDouble(dt.Rows[0]["Money"].ToString(), 0);
		}

        #region 验证
        /// <summary>
        /// 修改添加验证
        /// </summary>
        /// <param name="erMsg">验证出错</param>
        /// <returns>检查结果 true：通过检查  false:未通过检查</returns>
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
        /// 增加添加验证
        /// </summary>
        /// <param name="erMsg">验证出错</param>
        /// <returns>检查结果 true：通过检查  false:未通过检查</returns>
        public override bool VerifyAdd(out string erMsg)
        {
            // Accepts every object and leaves erMsg empty.
            erMsg = string.Empty;
            return true;
        }

        #endregion

        #region 模板字符
        /// <summary>
        /// JSON字符
        /// </summary>
        public string ToJSONString()
        {
            // Only a negative ID gives the empty-string literal. An ID of 0 is still rendered as a
            // full object.
            if (ID < 0)
            {
                return "\"\"";
            }

            StringBuilder sb = new StringBuilder();
            // Keys are unquoted and string values use escaped single-quoted text, so the
            // output is a JavaScript object literal rather than strict JSON.
            sb.Append("{Id:").Append(ID);
            // JavaScriptStringEncode escapes quotes and backslashes, so a name such as A'B comes
            // out as 'A\'B' and cannot end the single-quoted value early.
            sb.Append(",Name:'").Append(System.Web.HttpUtility.JavaScriptStringEncode(_Name)).Append("'");
            sb.Append(",Mobile:'").Append(System.Web.HttpUtility.JavaScriptStringEncode(Mobile)).Append("'");
            sb.Append(",Telephone:'").Append(System.Web.HttpUtility.JavaScriptStringEncode(Telephone)).Append("'");

            sb.Append(",Email:'").Append(System.Web.HttpUtility.JavaScriptStringEncode(Email)).Append("'");
            sb.Append(",Description:'").Append(System.Web.HttpUtility.JavaScriptStringEncode(Description)).Append("'");
            sb.Append(",Contacter:'").Append(System.Web.HttpUtility.JavaScriptStringEncode(Contacter)).Append("'");

            sb.Append(",CompanyUrl:'").Append(System.Web.HttpUtility.JavaScriptStringEncode(CompanyUrl)).Append("'");
            sb.Append(",Address:'").Append(System.Web.HttpUtility.JavaScriptStringEncode(Address)).Append("'");
            sb.Append(",CarriageWayId:").Append(CarriageWayId);

            sb.Append(",CostType:").Append(CostType);
			sb.Append(",FoundUrl:'").Append(System.Web.HttpUtility.JavaScriptStringEncode(FoundUrl)).Append("'");
			// Booleans are appended as quoted text, so the values read 'True' or 'False' rather
			// than script booleans.
			sb.Append(",IsDefault:'").Append(IsDefault).Append("'");

            sb.Append(",IsLogisticsInsured:'").Append(IsLogisticsInsured).Append("'");
			sb.Append(",isUsed:'").Append(isUsed).Append("'");
			sb.Append(",Sort:").Append(Sort);
			
            sb.Append(" }");

            return sb.ToString();
        }
        #endregion

    }
}
