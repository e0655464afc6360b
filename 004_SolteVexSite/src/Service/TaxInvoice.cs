/*
 * Loads, saves and serialises one member's VAT invoice row in F8_TaxInvoice. Callers get an
 * instance through Create, either by id (only if the row belongs to that member) or as the
 * member's default-else-latest row. Init fills the properties from QueryFields, and Values/Fields
 * feed Insert and Update. ToJSONString walks the same list, so QueryFields order, Init and Values
 * must stay aligned. Each database call opens the factory, runs in try/catch, and closes it with
 * true on the error path and false otherwise.
 */
using System;
using System.Data;
using SolteVex.Site.Business;
using FieldCollect = Shove.DatabaseFactory.Factory.FieldCollect;
using FieldValueCollect = Shove.DatabaseFactory.Factory.FieldValueCollect;

namespace SolteVex.Site.Service
{
    /// <summary>
    /// 增值税发票 (a member's row of F8_TaxInvoice)
    /// </summary>
    public class TaxInvoice : Base.Service
    {
        protected TaxInvoice(User user, long id)
        {
            base.TableName = "F8_TaxInvoice";
            // ID of -1 marks "nothing loaded"; it survives every early return and an empty result,
            // so callers test ID rather than null.
            ID = -1;
            if (user == null || user.ID < 1 || id < 1 || !OpenFactory(false))
            {
                return;
            }
            DataTable dt = null;
            try
            {
                // Filtering on both Id and UserId means an id owned by another member yields no
                // row, leaving ID at -1.
                dt = Factory.Open(TableName, new FieldCollect(QueryFields), "Id=" + id + " and UserId=" + user.ID, "", 0, 1);
            }
            catch (Exception ex)
            {
                CloseFactory(true);
                SitePublicFunction.RecordError(ex);
                return;
            }
            CloseFactory(false);
            if (dt != null && dt.Rows.Count > 0)
            {
                Init(dt.Rows[0]);
            }
        }

        /// <summary>
        /// 会员的默认发票 (else the member's latest one); ID stays -1 when the member has none, and
        /// UserId is the member's, so a new invoice can be added through it.
        /// </summary>
        protected TaxInvoice(User user)
        {
            base.TableName = "F8_TaxInvoice";
            ID = -1;
            // Set before any lookup so an instance with no stored invoice still carries a usable
            // type for Add.
            InvoiceType = SitePublicEnum.InvoicesType.普通单据;
            if (user == null || user.ID < 1)
            {
                return;
            }
            // Assigned before opening the factory so that, even when no row exists or the query
            // fails, UserId already identifies the member for a later Add.
            UserId = user.ID;
            if (!OpenFactory(false))
            {
                return;
            }
            DataTable dt = null;
            try
            {
                // Ordering by IsDefault then Id and taking one row returns the default invoice if
                // any is flagged, else the highest id.
                dt = Factory.Open(TableName, new FieldCollect(QueryFields), "UserId=" + user.ID, "IsDefault desc, Id desc", 0, 1);
            }
            catch (Exception ex)
            {
                CloseFactory(true);
                SitePublicFunction.RecordError(ex);
                return;
            }
            CloseFactory(false);
            if (dt != null && dt.Rows.Count > 0)
            {
                Init(dt.Rows[0]);
            }
        }

        private void Init(DataRow row)
        {
            // Unparseable ids and region codes fall back to -1, InvoiceType to 1 and IsDefault to
            // false; text columns are taken as their string form.
            ID = Shove._Convert.StrToLong(row["Id"].ToString(), -1);
            UnitName = row["UnitName"].ToString();
            TaxpayerNumber = row["TaxpayerNumber"].ToString();
            RegisterAddress = row["RegisterAddress"].ToString();
            RegisterPhone = row["RegisterPhone"].ToString();
            BankName = row["BankName"].ToString();
            BankAccount = row["BankAccount"].ToString();
            TakerName = row["TakerName"].ToString();
            TakerPhone = row["TakerPhone"].ToString();
            ProvinceId = Shove._Convert.StrToInt(row["ProvinceId"].ToString(), -1);
            CityId = Shove._Convert.StrToInt(row["CityId"].ToString(), -1);
            AreaId = Shove._Convert.StrToInt(row["AreaId"].ToString(), -1);
            TakerAddress = row["TakerAddress"].ToString();
            InvoiceContent = row["InvoiceContent"].ToString();
            BusinessLicense = row["BusinessLicense"].ToString();
            TaxRegistration = row["TaxRegistration"].ToString();
            BankLicence = row["BankLicence"].ToString();
            TaxpayerCertif = row["TaxpayerCertif"].ToString();
            InvoiceType = (SitePublicEnum.InvoicesType)Shove._Convert.StrToInt(row["InvoiceType"].ToString(), 1);
            UserId = Shove._Convert.StrToLong(row["UserId"].ToString(), -1);
            IsDefault = Shove._Convert.StrToBool(row["IsDefault"].ToString(), false);
        }

        /// <summary>
        /// Id must stay first: Fields() drops index 0, and ToJSONString pairs QueryFields[i] with
        /// Values()[i - 1].
        /// </summary>
        public static string[] QueryFields = new string[] { "Id", "UnitName", "TaxpayerNumber", "RegisterAddress", "RegisterPhone", "BankName", "BankAccount",
            "TakerName", "TakerPhone", "ProvinceId", "CityId", "AreaId", "TakerAddress", "InvoiceContent", "BusinessLicense", "TaxRegistration",
            "BankLicence", "TaxpayerCertif", "InvoiceType", "UserId", "IsDefault" };

        public string UnitName { get; set; }
        public string TaxpayerNumber { get; set; }
        public string RegisterAddress { get; set; }
        public string RegisterPhone { get; set; }
        public string BankName { get; set; }
        public string BankAccount { get; set; }
        public string TakerName { get; set; }
        public string TakerPhone { get; set; }
        public int ProvinceId { get; set; }
        public int CityId { get; set; }
        public int AreaId { get; set; }
        public string TakerAddress { get; set; }
        public string InvoiceContent { get; set; }
        public string BusinessLicense { get; set; }
        public string TaxRegistration { get; set; }
        public string BankLicence { get; set; }
        public string TaxpayerCertif { get; set; }
        public SitePublicEnum.InvoicesType InvoiceType { get; set; }
        public long UserId { get; set; }
        public bool IsDefault { get; set; }

        private FieldValueCollect Values()
        {
            // Order must match QueryFields after Id, 20 values for 20 columns; InvoiceType is
            // stored as its int value.
            return new FieldValueCollect(UnitName, TaxpayerNumber, RegisterAddress, RegisterPhone, BankName, BankAccount, TakerName, TakerPhone,
                ProvinceId, CityId, AreaId, TakerAddress, InvoiceContent, BusinessLicense, TaxRegistration, BankLicence, TaxpayerCertif,
                (int)InvoiceType, UserId, IsDefault);
        }

        private static FieldCollect Fields()
        {
            // With 21 entries in QueryFields this copies indices 1 to 20 into a 20-element array,
            // so Insert and Update never write Id.
            string[] fields = new string[QueryFields.Length - 1];
            Array.Copy(QueryFields, 1, fields, 0, fields.Length);
            return new FieldCollect(fields);
        }

        /// <summary>
        /// 添加发票; on success ID is the new row's id.
        /// </summary>
        public bool Add(out string erMsg)
        {
            erMsg = string.Empty;
            if (!OpenFactory(false))
            {
                erMsg = SitePublicFunction.BuildReturnMsg((int)APIReturnCode.DataError);
                return false;
            }
            long id;
            // Inserts every column except Id, including UserId and IsDefault as currently set.
            try { id = Factory.Insert(TableName, Fields(), Values()); }
            catch (Exception ex) { CloseFactory(true); erMsg = ex.Message; SitePublicFunction.RecordMsg(erMsg); return false; }
            CloseFactory(false);
            // ID takes whatever Insert returned, so a non-positive result leaves the instance
            // marked as not loaded and Add reports false.
            ID = id;
            return id > 0;
        }

        /// <summary>
        /// 修改发票
        /// </summary>
        public bool Update(out string erMsg)
        {
            erMsg = string.Empty;
            if (!OpenFactory(false))
            {
                erMsg = SitePublicFunction.BuildReturnMsg((int)APIReturnCode.DataError);
                return false;
            }
            // The row is matched by ID alone; with ID at -1 the condition is Id=-1.
            try { Factory.Update(TableName, Fields(), Values(), "Id=" + ID); }
            catch (Exception ex) { CloseFactory(true); erMsg = ex.Message; SitePublicFunction.RecordMsg(erMsg); return false; }
            CloseFactory(false);
            // Success here means no exception was thrown; the number of rows changed is not
            // checked.
            return true;
        }

        /// <summary>
        /// 删除发票
        /// </summary>
        public bool Delete(out string erMsg)
        {
            erMsg = string.Empty;
            if (!OpenFactory(false))
            {
                erMsg = SitePublicFunction.BuildReturnMsg((int)APIReturnCode.DataError);
                return false;
            }
            // Removes by ID alone, with the same Id=-1 condition when nothing was loaded.
            try { Factory.Delete(TableName, "Id=" + ID); }
            catch (Exception ex) { CloseFactory(true); erMsg = ex.Message; SitePublicFunction.RecordMsg(erMsg); return false; }
            CloseFactory(false);
            // Returns true whenever Delete does not throw, whether or not a row matched.
            return true;
        }

        /// <summary>
        /// 发票的JSON; empty when no invoice is loaded.
        /// </summary>
        public string ToJSONString()
        {
            // ID of -1 from a failed or empty load, or 0 from a failed Add, both give an empty
            // string.
            if (ID <= 0)
            {
                return string.Empty;
            }
            System.Text.StringBuilder str = new System.Text.StringBuilder();
            str.Append("{\"Id\":").Append(ID);
            FieldValueCollect fvc = Values();
            // Starts at 1 because Id was already written; e.g. i = 1 emits "UnitName" with fvc[0].
            for (int i = 1; i < QueryFields.Length; i++)
            {
                object value = fvc[i - 1];
                str.Append(",\"").Append(QueryFields[i]).Append("\":");
                // Strings and nulls are escaped and quoted, and a null gives an empty quoted
                // string. Bools are written as lowercase literals, and the numeric fields,
                // including InvoiceType as an int, are appended bare.
                if (value is string || value == null) str.Append(System.Web.HttpUtility.JavaScriptStringEncode((string)value, true));
                else if (value is bool) str.Append((bool)value ? "true" : "false");
                else str.Append(value);
            }
            return str.Append("}").ToString();
        }

        /// <summary>
        /// 取会员的发票; ID stays -1 when the member has no invoice of that id.
        /// </summary>
        public static TaxInvoice Create(User user, long id)
        {
            // The caller must check ID > 0 to know whether the member owns that invoice.
            return new TaxInvoice(user, id);
        }

        /// <summary>
        /// 取会员的默认发票
        /// </summary>
        public static TaxInvoice Create(User user)
        {
            // The result always carries the member's UserId when user is valid, even if no invoice
            // exists yet.
            return new TaxInvoice(user);
        }
    }
}
