/*
 * Serves Ajax actions on the current user's tax-invoice records, and writes each reply through
 * AjaxMethod with status 1 for success or 0 for failure. Add, Upate and Delete first require a
 * logged-in user, and otherwise answer with message 10011. Add and Upate copy the same set of form
 * fields onto a SolteVex.Site.Service.TaxInvoice: text goes through Utility.FilteSqlInfusion, and
 * numbers and flags are parsed with fallback values. The record's own Add or Update then saves it.
 * Upate and Delete load the record by the posted id, and stop with message 20060 when the loaded
 * record has no valid ID.
 */
using Shove;
using System.Web;
using Shove._Web;
using SolteVex.Site.Service;
using SolteVex.Site.Business;

namespace SolteVex.Ajax.ASHX
{
    public class TaxInvoice
    {
        /// <summary>
        /// Request and response of the current call: every action reads its form fields from here
        /// and writes its reply here.
        /// </summary>
        private HttpContext _context;

        public TaxInvoice(HttpContext context)
        {
            _context = context;
        }

        /// <summary>
        /// Builds a new invoice for the current user from the posted form. On success the reply
        /// carries the new record's ID; on failure it carries the message returned by Add.
        /// </summary>
        public void Add()
        {
            // Null is tested first so that IsLogin is never read on a missing user; short-circuit
            // || skips the second test.
            if (Site.Service.User.Current() == null || !Site.Service.User.Current().IsLogin)
            {
                _context.Response.Write(AjaxMethod.BuildReturnMsg(0, SitePublicFunction.BuildReturnMsg(10011)));
                return;
            }
            // The one-argument Create starts from the current user only; Get uses the same
            // overload.
            SolteVex.Site.Service.TaxInvoice taxInvoice = SolteVex.Site.Service.TaxInvoice.Create(Site.Service.User.Current());
            taxInvoice.UnitName = Utility.FilteSqlInfusion(_context.Request.Form["unitName"]);
            taxInvoice.TaxpayerNumber = Utility.FilteSqlInfusion(_context.Request.Form["taxpayerNumber"]);
            taxInvoice.RegisterAddress = Utility.FilteSqlInfusion(_context.Request.Form["registerAddress"]);
            taxInvoice.RegisterPhone = Utility.FilteSqlInfusion(_context.Request.Form["registerPhone"]);
            taxInvoice.BankName = Utility.FilteSqlInfusion(_context.Request.Form["bankName"]);
            taxInvoice.BankAccount = Utility.FilteSqlInfusion(_context.Request.Form["bankAccount"]);
            taxInvoice.TakerName = Utility.FilteSqlInfusion(_context.Request.Form["takerName"]);
            taxInvoice.TakerPhone = Utility.FilteSqlInfusion(_context.Request.Form["takerPhone"]);
            //发票收件人地址
            taxInvoice.ProvinceId = _Convert.StrToInt(_context.Request.Form["provinceId"], -1);
            taxInvoice.CityId = _Convert.StrToInt(_context.Request.Form["cityId"], -1);
            taxInvoice.AreaId = _Convert.StrToInt(_context.Request.Form["areaId"], -1);
            taxInvoice.TakerAddress = Utility.FilteSqlInfusion(_context.Request.Form["takerAddress"]);

            taxInvoice.InvoiceContent = Utility.FilteSqlInfusion(_context.Request.Form["invoiceContent"]);
            taxInvoice.BusinessLicense = Utility.FilteSqlInfusion(_context.Request.Form["businessLicense"]);
            taxInvoice.TaxRegistration = Utility.FilteSqlInfusion(_context.Request.Form["taxRegistration"]);
            taxInvoice.BankLicence = Utility.FilteSqlInfusion(_context.Request.Form["bankLicence"]);
            taxInvoice.TaxpayerCertif = Utility.FilteSqlInfusion(_context.Request.Form["taxpayerCertif"]);

            // A missing or non-numeric invoiceType gives 1, and the integer is cast to
            // InvoicesType as it stands.
            taxInvoice.InvoiceType = (SitePublicEnum.InvoicesType)_Convert.StrToInt(_context.Request.Form["invoiceType"], 1);
            taxInvoice.IsDefault = _Convert.StrToBool(_context.Request.Form["isDefault"], false);


            // The owner is set from the session user, not from the form, just before saving.
            taxInvoice.UserId = Site.Service.User.Current().ID;
            string message = string.Empty;
            bool bResult = taxInvoice.Add(out message);
            // On success the new record's ID becomes the message text; for example, ID 42 is sent
            // as "42" with status 1.
            _context.Response.Write(AjaxMethod.BuildReturnMsg(bResult ? 1 : 0, bResult ? taxInvoice.ID.ToString() : message));
        }

        /// <summary>
        /// 取发票记录
        /// </summary>
        public void Get()
        {
            // This is the only action without a login check, and it calls Create with whatever
            // Site.Service.User.Current() returns. An empty JSON result is reported as message 20050.
            SolteVex.Site.Service.TaxInvoice taxInvoice = SolteVex.Site.Service.TaxInvoice.Create(Site.Service.User.Current());
            string json = taxInvoice.ToJSONString();
            if (string.IsNullOrEmpty(json))
            {
                _context.Response.Write(AjaxMethod.BuildReturnMsg(0, SitePublicFunction.BuildReturnMsg(20050)));
                return;
            }
            // A non-empty result is sent through BuildReturnJSON, so it travels as JSON data
            // rather than as a message string.
            _context.Response.Write(AjaxMethod.BuildReturnJSON(1, json));
        }

        /// <summary>
        /// 修改 发票
        /// </summary>
        public void Upate()
        {
            // Same login gate as Add, so an anonymous caller cannot change a record.
            if (Site.Service.User.Current() == null || !Site.Service.User.Current().IsLogin)
            {
                _context.Response.Write(AjaxMethod.BuildReturnMsg(0, SitePublicFunction.BuildReturnMsg(10011)));
                return;
            }
            // A missing or non-numeric id becomes -1 before the lookup.
            long taxInvoiceId = _Convert.StrToLong(_context.Request.Form["id"], -1);
            SolteVex.Site.Service.TaxInvoice taxInvoice = SolteVex.Site.Service.TaxInvoice.Create(Site.Service.User.Current(), taxInvoiceId);
            // Any record whose ID is below 1 counts as not found, and the reply is 20060 before
            // any field is touched.
            if (taxInvoice.ID < 1)
            {
                _context.Response.Write(AjaxMethod.BuildReturnMsg(0, SitePublicFunction.BuildReturnMsg(20060)));
                return;
            }
            // Every field is overwritten from the form with the same mapping as Add. A field left
            // out of the post is replaced by whatever FilteSqlInfusion returns for it, not kept
            // from the stored record. UserId is not reassigned here.
            taxInvoice.UnitName = Utility.FilteSqlInfusion(_context.Request.Form["unitName"]);
            taxInvoice.TaxpayerNumber = Utility.FilteSqlInfusion(_context.Request.Form["taxpayerNumber"]);
            taxInvoice.RegisterAddress = Utility.FilteSqlInfusion(_context.Request.Form["registerAddress"]);
            taxInvoice.RegisterPhone = Utility.FilteSqlInfusion(_context.Request.Form["registerPhone"]);
            taxInvoice.BankName = Utility.FilteSqlInfusion(_context.Request.Form["bankName"]);
            taxInvoice.BankAccount = Utility.FilteSqlInfusion(_context.Request.Form["bankAccount"]);
            taxInvoice.TakerName = Utility.FilteSqlInfusion(_context.Request.Form["takerName"]);
            taxInvoice.TakerPhone = Utility.FilteSqlInfusion(_context.Request.Form["takerPhone"]);
            //发票收件人地址
            taxInvoice.ProvinceId = _Convert.StrToInt(_context.Request.Form["provinceId"], -1);
            taxInvoice.CityId = _Convert.StrToInt(_context.Request.Form["cityId"], -1);
            taxInvoice.AreaId = _Convert.StrToInt(_context.Request.Form["areaId"], -1);
            taxInvoice.TakerAddress = Utility.FilteSqlInfusion(_context.Request.Form["takerAddress"]);

            taxInvoice.InvoiceContent = Utility.FilteSqlInfusion(_context.Request.Form["invoiceContent"]);
            taxInvoice.BusinessLicense = Utility.FilteSqlInfusion(_context.Request.Form["businessLicense"]);
            taxInvoice.TaxRegistration = Utility.FilteSqlInfusion(_context.Request.Form["taxRegistration"]);
            taxInvoice.BankLicence = Utility.FilteSqlInfusion(_context.Request.Form["bankLicence"]);
            taxInvoice.TaxpayerCertif = Utility.FilteSqlInfusion(_context.Request.Form["taxpayerCertif"]);

            taxInvoice.InvoiceType = (SitePublicEnum.InvoicesType)_Convert.StrToInt(_context.Request.Form["invoiceType"], 1);
            taxInvoice.IsDefault = _Convert.StrToBool(_context.Request.Form["isDefault"], false);

            //执行修改
            string message = string.Empty;
            // Update's message is sent back on both success and failure; only the status differs.
            bool bResult = taxInvoice.Update(out message);
            _context.Response.Write(AjaxMethod.BuildReturnMsg(bResult ? 1 : 0, message));
        }

        /// <summary>
        /// 删除 发票
        /// </summary>
        public void Delete()
        {

            // Delete uses the same login gate and the same id lookup as Upate.
            if (Site.Service.User.Current() == null || !Site.Service.User.Current().IsLogin)
            {
                _context.Response.Write(AjaxMethod.BuildReturnMsg(0, SitePublicFunction.BuildReturnMsg(10011)));
                return;
            }
            long taxInvoiceId = _Convert.StrToLong(_context.Request.Form["id"], -1);
            SolteVex.Site.Service.TaxInvoice taxInvoice = SolteVex.Site.Service.TaxInvoice.Create(Site.Service.User.Current(), taxInvoiceId);
            if (taxInvoice.ID < 1)
            {
                _context.Response.Write(AjaxMethod.BuildReturnMsg(0, SitePublicFunction.BuildReturnMsg(20060)));
                return;
            }
            //执行删除
            string message = string.Empty;
            // The message from Delete is returned whatever the outcome, with status 1 or 0.
            bool bResult = taxInvoice.Delete(out message);
            _context.Response.Write(AjaxMethod.BuildReturnMsg(bResult? 1:0, message));
        }
    }
}
