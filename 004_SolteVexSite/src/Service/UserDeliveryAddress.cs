/*
 * Maps one row of the F8_DeliveryAddress table to a user's delivery address. Create(id) opens the
 * database factory, reads the QueryFields columns for that id and copies them into properties
 * through Init. Create(DataRow) fills the object from a row the caller already holds. Update
 * writes the editable columns back for the current ID after VerifyUpdate passes, together with any
 * extra fields from AddExtendFieldCollect. Domestic addresses use the numeric country, province,
 * city and area ids, while the Foreign* fields hold names and a charge id. Dispose only marks the
 * object as disposed.
 */
using System;
using System.Data;
using Shove;
using Shove.DatabaseFactory;
using static Shove.DatabaseFactory.Factory;
using SolteVex.Site.Business;
/// <summary>
/// 訂單物流信息 
/// </summary>
namespace SolteVex.Site.Service
{
    /// <summary>
    /// ID, TableName, the factory helpers and AddExtendFieldCollect used below come from
    /// Base.Service.
    /// </summary>
    public class UserDeliveryAddress : Base.Service
    {
        /// <summary>
        /// Set once by _Dispose, so repeated Dispose or finalizer calls do nothing further.
        /// </summary>
        private bool isDispose = false;
        /// <summary>
        /// 详细地址
        /// </summary>
        public string Address { get; set; }
        /// <summary>
        /// 县/区ID
        /// </summary>
        public int AreaId { get; set; }
        /// <summary>
        /// 市ID
        /// </summary>
        public int CityId { get; set; }
        /// <summary>
        /// 公司名称
        /// </summary>
        public string CompanyName { get; set; }
        /// <summary>
        /// 联系人
        /// </summary>
        public string Contacter { get; set; }
        /// <summary>
        /// 国家ID
        /// </summary>
        public int CountryId { get; set; }
        /// <summary>
        /// 邮箱
        /// </summary>
        public string Email { get; set; }
        /// <summary>
        /// [海外]地址-区县名称
        /// </summary>
        public string ForeignAreaName { get; set; }
        /// <summary>
        /// [海外]海外配送费ID
        /// </summary>
        public long ForeignChargeId { get; set; }
        /// <summary>
        /// [海外]地址-市名称
        /// </summary>
        public string ForeignCityName { get; set; }
        /// <summary>
        /// [海外]地址-国家名称
        /// </summary>
        public string ForeignCountryName { get; set; }
        /// <summary>
        /// [海外]地址-省名称
        /// </summary>
        public string ForeignProvinceName { get; set; }
        /// <summary>
        ///  是否默认
        /// </summary>
        public bool IsDefault { get; set; }
        /// <summary>
        /// 手机号码
        /// </summary>
        public string Mobile { get; set; }
        /// <summary>
        /// 邮编
        /// </summary>
        public string PostCode { get; set; }
        /// <summary>
        /// 省ID
        /// </summary>
        public int ProvinceId { get; set; }
        /// <summary>
        /// 联系电话
        /// </summary>
        public string Telephone { get; set; }
        /// <summary>
        /// 用户ID
        /// </summary>
        public long UserId { get; set; }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="id">ID</param>
        protected UserDeliveryAddress(long id)
        {
            // TableName is set before the id check, so even an empty instance knows its table for
            // Update.
            TableName = "F8_DeliveryAddress";
            // An id of 0 or less skips the database, leaving every property at its default.
            if (id <= 0) return;
            // If the factory cannot be opened, the object stays empty and no error is reported.
            if (!OpenFactory(false)) return;
            DataTable dtResult = null;
            // The query filters on Id and selects only the QueryFields columns.
            try { dtResult = Factory.Open(TableName, new FieldCollect(QueryFields), "Id=" + id, string.Empty, 0, 0); }
            catch (Exception ex) { CloseFactory(true); SitePublicFunction.RecordError(ex); return; }
            // The factory is closed before the result is inspected, on both the success and the
            // error path.
            CloseFactory(false);
            // When no row is found, the table is disposed and the object keeps its defaults, so
            // callers must check ID.
            if (dtResult == null || dtResult.Rows.Count == 0)
            {
                dtResult?.Dispose();
                return;
            }
            // Only the first row is used.
            Init(dtResult.Rows[0]);
            dtResult.Dispose();
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="rowInfo">数据源</param>
        protected UserDeliveryAddress(DataRow rowInfo)
        {
            this.TableName = "F8_DeliveryAddress";
            this.Init(rowInfo);
        }
        /// <summary>
        /// 初始化内部变量
        /// </summary>
        /// <param name="rowInfo">数据源</param>
        private void Init(DataRow rowInfo)
        {
            // A null row leaves the object empty.
            if (rowInfo == null) return;
            // Unparsable values fall back per field: Id becomes 0, UserId -1, the region ids 0,
            // ForeignChargeId 0 and IsDefault false.
            this.ID = _Convert.StrToLong(rowInfo["Id"].ToString(), 0);
            this.UserId = _Convert.StrToLong(rowInfo["UserId"].ToString(), -1);
            this.Telephone = rowInfo["Telephone"].ToString();
            this.Mobile = rowInfo["Mobile"].ToString();
            this.Email = rowInfo["Email"].ToString();
            this.Contacter = rowInfo["Contacter"].ToString();
            this.CompanyName = rowInfo["CompanyName"].ToString();
            this.IsDefault = _Convert.StrToBool(rowInfo["IsDefault"].ToString(), false);
            this.PostCode = rowInfo["PostCode"].ToString();
            this.Address = rowInfo["Address"].ToString();
            this.AreaId = _Convert.StrToInt(rowInfo["AreaId"].ToString(), 0);
            this.CityId = _Convert.StrToInt(rowInfo["CityId"].ToString(), 0);
            this.CountryId = _Convert.StrToInt(rowInfo["CountryID"].ToString(), 0);
            this.ProvinceId = _Convert.StrToInt(rowInfo["ProvinceId"].ToString(), 0);
            this.ForeignChargeId = _Convert.StrToLong(rowInfo["ForeignChargeId"].ToString(), 0);
            this.ForeignAreaName = rowInfo["ForeignAreaName"].ToString();
            this.ForeignCityName = rowInfo["ForeignCityName"].ToString();
            this.ForeignCountryName = rowInfo["ForeignCountryName"].ToString();
            this.ForeignProvinceName = rowInfo["ForeignProvinceName"].ToString();
        }
        /// <summary>
        /// 获取实例
        /// </summary>
        /// <param name="id">ID</param>
        /// <returns></returns>
        public static UserDeliveryAddress Create(long id)
        {
            // This always returns an object, even when no row matched; a positive ID shows that
            // the load succeeded.
            return new UserDeliveryAddress(id);
        }
        /// <summary>
        /// 获取实例
        /// </summary>
        /// <param name="rowInfo">数据源</param>
        /// <returns></returns>
        public static UserDeliveryAddress Create(DataRow rowInfo)
        {
            return new UserDeliveryAddress(rowInfo);
        }

        #region 破坏函数
        ~UserDeliveryAddress()
        {
            // The finalizer runs the same guard as Dispose.
            this._Dispose();
        }
        /// <summary>
        /// 销毁对象
        /// </summary>
        public void Dispose()
        {
            this._Dispose();
            // Suppressing finalization after an explicit Dispose keeps the finalizer from running
            // later.
            System.GC.SuppressFinalize(this);
        }
        private void _Dispose()
        {
            if (this.isDispose == true)
            {
                return;
            }
            this.isDispose = true;
        }
        #endregion

        /// <summary>
        /// 公共方法
        /// </summary>
        /// <param name="erMsg"></param>
        /// <returns></returns>
        public bool Update(out string erMsg)
        {
            erMsg = string.Empty;
            if (!this.VerifyUpdate(out erMsg)) return false;
            // Id is not in the list, so Update never changes the key. fc and fvc pair up by
            // position, so both lists must stay in the same order.
            FieldCollect fc = new FieldCollect
            (
                "UserId",
                "Telephone",
                "Mobile",
                "Email",
                "PostCode",
                "CompanyName",
                "Contacter",
                "Address",
                "CountryId",
                "ProvinceId",
                "CityId",
                "AreaId",
                "ForeignCountryName",
                "ForeignProvinceName",
                "ForeignCityName",
                "ForeignAreaName",
                "ForeignChargeId",
                "IsDefault"
            );
            FieldValueCollect fvc = new FieldValueCollect
            (
                this.UserId,
                this.Telephone,
                this.Mobile,
                this.Email,
                this.PostCode,
                this.CompanyName,
                this.Contacter,
                this.Address,
                this.CountryId,
                this.ProvinceId,
                this.CityId,
                this.AreaId,
                this.ForeignCountryName,
                this.ForeignProvinceName,
                this.ForeignCityName,
                this.ForeignAreaName,
                this.ForeignChargeId,
                this.IsDefault
            );
            // Extra fields from the base class are appended to both lists before the write.
            this.AddExtendFieldCollect(ref fc, ref fvc);
            if (!this.OpenFactory(false))
            {
                // A factory that cannot be opened yields the DataError message.
                erMsg = SitePublicFunction.BuildReturnMsg((int)APIReturnCode.DataError);
                return false;
            }
            // Only the row whose Id equals this.ID is updated. An exception closes the factory,
            // records the message and returns it in erMsg.
            try { Factory.Update(TableName, fc, fvc, "Id=" + this.ID); }
            catch (Exception ex) { this.CloseFactory(true); erMsg = ex.Message; SitePublicFunction.RecordMsg(erMsg); return false; }
            this.CloseFactory(false);
            return true;
        }
        /// <summary>
        /// 验证更新是否合法
        /// </summary>
        /// <param name="erMsg">返回错误提示</param>
        /// <returns></returns>
        public override bool VerifyUpdate(out string erMsg)
        {
            erMsg = string.Empty;
            // Without a loaded ID nothing can be updated, and the UserNotFound code is returned.
            if (this.ID <= 0)
            {
                erMsg = SitePublicFunction.BuildReturnMsg((int)APIReturnCode.UserNotFound);
                return false;
            }
            return true;
        }
        /// <summary> 
        /// 验证添加是否合法 
        /// </summary> 
        /// <param name="erMsg">返回错误提示</param> 
        /// <returns></returns> 
        public override bool VerifyAdd(out string erMsg)
        {
            // VerifyAdd accepts every object; this class has no add operation of its own.
            erMsg = string.Empty;
            return true;
        }

        /// <summary>
        /// Public column list used by the id constructor's query. Init reads each of these columns,
        /// so a row passed to Create(DataRow) must contain all of them or the indexer throws.
        /// </summary>
        public static string[] QueryFields = new string[] {
            "Id",
            "UserId",
            "Telephone",
            "Mobile",
            "Email",
            "PostCode",
            "CompanyName",
            "Contacter",
            "Address",
            "CountryId",
            "ProvinceId",
            "CityId",
            "AreaId",
            "ForeignCountryName",
            "ForeignProvinceName",
            "ForeignCityName",
            "ForeignAreaName",
            "ForeignChargeId",
            "IsDefault" };

    }
}
