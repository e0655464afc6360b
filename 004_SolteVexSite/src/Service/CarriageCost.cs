/*
 * Maps one row of the F8_CarriageCost table, which holds a carriage company's start price,
 * continued-weight price and cash-on-delivery flag for one country, province, city and area, onto
 * an object and writes changes back. Loading by id opens the factory, queries the row, closes the
 * factory and then fills the properties through Init, which the DataRow constructor also uses.
 * Update checks the object first with VerifyUpdate, then sends the edited fields keyed on ID.
 * Related company, region and carriage-way objects are fetched on demand from the stored ids.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Shove.DatabaseFactory;
using SolteVex.Site.Business;
using SolteVex.Site.Service.Base;

namespace SolteVex.Site.Service
{
    /// <summary>
    /// 类CarriageCost。
    /// </summary>
    public class CarriageCost : Base.Service
    {
        /// <summary>
        /// SELECT 语句查询的字段
        /// </summary>
        public static string[] QueryFields = new string[] { "Id", "CarriageCompanyId", "CountryId", "ProvinceId", "CityId", "AreaId", "Money", "ContinuedHeavyMoney", "IsCashOnDelivery" };

        #region 构造函数

        /// <summary>
        /// These backing fields start at -1, so an object with no loaded row has -1 for CityId and
        /// AreaId, while the auto-properties CountryId and ProvinceId start at 0.
        /// </summary>
        private long _CityId = -1, _AreaId = -1;

        /// <summary>
        /// 构造函数
        /// </summary>
        protected CarriageCost()
            : this(-1)
        {
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="id">对象Id</param>
        protected CarriageCost(long id)
        {
            // The table name is set before any early return, so an object that loads nothing still
            // knows its table for later calls such as Update.
            this.TableName = "F8_CarriageCost";

            // An id of zero or less, which is what the parameterless constructor passes as -1,
            // gives an empty object with only TableName set.
            if (id <= 0)
                return;

            // If the factory cannot be opened, the constructor returns quietly and the object
            // stays unloaded.
            if (!this.OpenFactory(false))
                return;

            DataTable rowInfo = null;
            try
            {
                rowInfo = this.Factory.Open(this.TableName, new Factory.FieldCollect(QueryFields), "Id=" + id, string.Empty, 0, 0);
            }
            catch (Exception e)
            {
                // On a query failure the factory is closed with true, the error is recorded, and
                // the object keeps its default values.
                this.CloseFactory(true);
                SitePublicFunction.RecordError(e);
                return;
            }
            this.CloseFactory(false);

            // When no row matches the id, the object keeps its defaults; the DataTable is disposed
            // on this path and on the success path.
            if (rowInfo == null || rowInfo.Rows.Count <= 0)
            {
                if (rowInfo != null)
                    rowInfo.Dispose();
                return;
            }

            // Only the first row is used; the filter on Id is expected to match at most one.
            this.Init(rowInfo.Rows[0]);

            rowInfo.Dispose();
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="rowInfo">表信息</param>
        protected CarriageCost(DataRow rowInfo)
        {
            this.TableName = "F8_CarriageCost";

            this.Init(rowInfo);
        }

        private void Init(DataRow rowInfo)
        {
            // A null row leaves every property at its default.
            if (rowInfo == null)
                return;

            // Each column is read through its string form and converted, with the second argument
            // as the fallback passed to the converter.
            this.ID = Shove._Convert.StrToLong(rowInfo["Id"].ToString(), -1);
            this.CarriageCompanyId = Shove._Convert.StrToInt(rowInfo["CarriageCompanyId"].ToString(), -1);
            this.CountryId = Shove._Convert.StrToLong(rowInfo["CountryId"].ToString(), -1);
            this.ProvinceId = Shove._Convert.StrToLong(rowInfo["ProvinceId"].ToString(), -1);
            this.CityId = Shove._Convert.StrToLong(rowInfo["CityId"].ToString(), -1);
            this.AreaId = Shove._Convert.StrToLong(rowInfo["AreaId"].ToString(), -1);
            this.Money = Shove._Convert.StrToDouble(rowInfo["Money"].ToString(), -1);
            // ContinuedHeavyMoney uses 1 as its fallback, while Money uses -1.
            this.ContinuedHeavyMoney = Shove._Convert.StrToDouble(rowInfo["ContinuedHeavyMoney"].ToString(), 1);
            this.IsCashOnDelivery = Shove._Convert.StrToBool(rowInfo["IsCashOnDelivery"].ToString(), false);
        }

        #endregion

        #region 静态公共方法

        /// <summary>
        /// 创建新实例，用于插入数据到数据库
        /// </summary>
        /// <returns></returns>
        public static CarriageCost Create()
        {
            // Goes through the parameterless constructor, so nothing is read from the database.
            return new CarriageCost();
        }

        /// <summary>
        /// 根据指定Id初始化对象实例
        /// </summary>
        /// <param name="id">对象Id</param>
        /// <returns></returns>
        public static CarriageCost Create(long id)
        {
            // The id overload and the DataRow overload both build through ServiceFactoryCreator
            // and cast the result back to CarriageCost.
            return (CarriageCost)ServiceFactoryCreator.Create<CarriageCost>(id, 104400);
        }

        /// <summary>
        /// 根据指定DataRow初始化对象实例
        /// </summary>
        /// <param name="rowInfo">对象信息</param>
        /// <returns></returns>
        public static CarriageCost Create(DataRow rowInfo)
        {
            return (CarriageCost)ServiceFactoryCreator.Create<CarriageCost>(rowInfo, 104400);
        }

        /// <summary>
        /// 根据指定的id数组返回对象数组
        /// </summary>
        /// <param name="ids">Id数组</param>
        /// <returns>对象数组</returns>
        public static List<CarriageCost> Create(long[] ids)
        {
            // Builds the list from the same table name and QueryFields that the single-id
            // constructor uses.
            return ServiceFactoryCreator.Create<CarriageCost, CarriageCost>("F8_CarriageCost", ids, QueryFields);
        }

        #endregion

        #region Distory

        /// <summary>
        /// 析构
        /// </summary>
        ~CarriageCost()
        {
            // The finalizer and Dispose both route through _Dispose.
            this._Dispose();
        }

        public void Dispose()
        {
            this._Dispose();
            // Finalization is suppressed after an explicit Dispose, because the finalizer would
            // only repeat the same step.
            System.GC.SuppressFinalize(this);
        }

        private bool isDispose = false;
        private void _Dispose()
        {
            // The flag makes repeated calls no-ops; marking the object as disposed is the only
            // work done here.
            if (this.isDispose)
                return;
            this.isDispose = true;
        }

        #endregion

        #region IBaseObject 成员

        #region IModifiable 成员

        /// <summary>
        /// 保存对象更改
        /// </summary>
        /// <param name="erMsg">失败时返回的错误信息</param>
        /// <returns>是否成功</returns>
        public bool Update(out string erMsg)
        {
            erMsg = string.Empty;
            // VerifyUpdate runs first, so an object without a positive ID returns false before any
            // database access.
            if (!this.VerifyUpdate(out erMsg))
                return false;

            // Names and values are matched by position, so both lists must keep the same order. Id
            // is left out because it is used in the filter instead.
            Factory.FieldCollect propNames = new Factory.FieldCollect(new string[]{
                "CarriageCompanyId", "CountryId", "ProvinceId", "CityId", "AreaId", "Money", "ContinuedHeavyMoney", "IsCashOnDelivery"
            });
            Factory.FieldValueCollect propValues = new Factory.FieldValueCollect(new object[]{
                this.CarriageCompanyId, this.CountryId, this.ProvinceId, this.CityId, this.AreaId, this.Money, this.ContinuedHeavyMoney, this.IsCashOnDelivery
            });

            // Both collections are passed by ref so the base class can add extra name and value
            // pairs before the update is sent.
            this.AddExtendFieldCollect(ref propNames, ref propValues);

            if (!this.OpenFactory(false))
            {
                // Failing to open the factory reports the message built for code 1.
                erMsg = SitePublicFunction.BuildReturnMsg(1);
                return false;
            }
            try
            {
                // Writes only the row whose Id equals this.ID.
                this.Factory.Update(this.TableName, propNames, propValues, "Id=" + this.ID);
            }
            catch (Exception e)
            {
                // A failed update closes the factory with true, returns the exception message in
                // erMsg, records the error and returns false.
                this.CloseFactory(true);
                erMsg = e.Message;
                SitePublicFunction.RecordError(e);
                return false;
            }
            this.CloseFactory(false);
            return true;
        }

        #endregion

        /// <summary>
        /// 验证是否能够被添加
        /// </summary>
        /// <param name="erMsg"></param>
        /// <returns></returns>
        public override bool VerifyAdd(out string erMsg)
        {
            erMsg = string.Empty;

            // Adding has no checks: this always succeeds with an empty message.
            return true;
        }

        /// <summary>
        /// 验证是否能够被更新
        /// </summary>
        /// <param name="erMsg"></param>
        /// <returns></returns>
        public override bool VerifyUpdate(out string erMsg)
        {
            erMsg = string.Empty;
            // Any ID below 1, such as the -1 path of Create(), is rejected with "无效的操作".
            if (this.ID < 1)
            {
                erMsg = "无效的操作";
                return false;
            }
            return true;
        }

        #endregion

        #region 公开的属性

        /// <summary>
        /// 快递公司Id
        /// </summary>
        public int CarriageCompanyId { get; set; }

        private SolteVex.Site.Service.CarriageCompany m_CarriageCompany;

        /// <summary>
        /// 快递公司
        /// </summary>
        public SolteVex.Site.Service.CarriageCompany CarriageCompany
        {
            get
            {
                // A negative company id gives null. Otherwise the company is loaded once and kept
                // in m_CarriageCompany for later reads.
                if (CarriageCompanyId < 0)
                    return null;
                if (this.m_CarriageCompany == null)
                    this.m_CarriageCompany = SolteVex.Site.Service.CarriageCompany.Create(this.CarriageCompanyId);
                return this.m_CarriageCompany;
            }
        }

        /// <summary>
        /// 配送区，国家Id
        /// </summary>
        public long CountryId { get; set; }

        /// <summary>
        /// 国家
        /// </summary>
        public SolteVex.Site.Business.Navigate.Others.Country Country
        {
            get
            {
                // Country, Province, City and Area are not cached: each read creates a new object
                // from the current id.
                return SolteVex.Site.Business.Navigate.Others.Country.Create(this.CountryId);
            }
        }

        /// <summary>
        /// 配送区，省份Id
        /// </summary>
        public long ProvinceId { get; set; }

        /// <summary>
        /// 省份
        /// </summary>
        public SolteVex.Site.Business.Navigate.Others.Province Province
        {
            get
            {
                return SolteVex.Site.Business.Navigate.Others.Province.Create(this.ProvinceId);
            }
        }

        /// <summary>
        /// 配送区，城市Id
        /// </summary>
        public long CityId
        {
            get
            {
                return this._CityId;
            }
            set
            {
                this._CityId = value;
            }
        }

        /// <summary>
        /// 城市
        /// </summary>
        public SolteVex.Site.Business.Navigate.Others.City City
        {
            get
            {
                return SolteVex.Site.Business.Navigate.Others.City.Create(this.CityId);
            }
        }

        /// <summary>
        /// 配送区，地区Id
        /// </summary>
        public long AreaId
        {
            get
            {
                return this._AreaId;
            }
            set
            {
                this._AreaId = value;
            }
        }

        /// <summary>
        /// 地区
        /// </summary>
        public SolteVex.Site.Business.Navigate.Others.Area Area
        {
            get
            {
                return SolteVex.Site.Business.Navigate.Others.Area.Create(this.AreaId);
            }
        }

        /// <summary>
        /// 配送区域内的起步价格
        /// </summary>
        public double Money { get; set; }

        /// <summary>
        /// 续重
        /// </summary>
        public double ContinuedHeavyMoney { get; set; }

        /// <summary>
        /// 是否支持货到付款
        /// </summary>
        public bool IsCashOnDelivery { get; set; }

        /// <summary>
        /// 策略方式
        /// </summary>
        public SolteVex.Site.Business.SitePublicEnum.CostType CostType
        {
            get
            {
                int costType = -1;
                try
                {
                    // The company is looked up again on every read. Any exception, including a
                    // null company here, is recorded and leaves costType at -1.
                    costType = SolteVex.Site.Service.CarriageCompany.Create(this.CarriageCompanyId).CostType;
                }
                catch (Exception ex)
                {
                    SitePublicFunction.RecordError(ex);
                }

                // A negative value is cast straight to the enum. Example: when the lookup fails,
                // -1 comes back as an enum value with no named member.
                if (costType < 0)
                    return (SitePublicEnum.CostType)costType;
                else
                {
                    //策略方式 CostType  1-一口价 2-区域定价
                    if (costType == 1)
                        return SolteVex.Site.Business.SitePublicEnum.CostType.一口价;
                    else
                        return SolteVex.Site.Business.SitePublicEnum.CostType.区域定价;
                }
            }
        }

        /// <summary>
        /// 策略类型
        /// </summary>
        public string CostTypeName
        {
            get
            {
                // Enum ToString gives the member name, such as 区域定价, or the number as text, such
                // as "-1", for a value with no named member.
                return this.CostType.ToString();
            }
        }

        /// <summary>
        /// 物流方式
        /// </summary>
        public SolteVex.Site.Service.Carriage CarriageWay
        {
            get
            {
                // Unlike CostType, this has no try block, so a failed company lookup surfaces to
                // the caller. The carriage way is found through the company's CarriageWayId.
                long carriageWayId = SolteVex.Site.Service.CarriageCompany.Create(this.CarriageCompanyId).CarriageWayId;
                return SolteVex.Site.Service.Carriage.Create(carriageWayId);
            }
        }

        /// <summary>
        /// 物流方式
        /// </summary>
        public string CarriageWayName
        {
            get
            {
                // Reads Name straight off CarriageWay, which repeats both lookups each time.
                return this.CarriageWay.Name;
            }
        }

        #endregion
    }
}
