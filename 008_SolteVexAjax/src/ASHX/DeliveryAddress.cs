/*
 * Serves AJAX requests that list, add, edit, delete and mark as default the delivery addresses of
 * the current site user. Each result is written straight to the HTTP response. Every public method
 * reads posted form fields from the stored context, validates them, and then works on the user's
 * address collection or on a single address. It writes one reply built by AjaxMethod, with status
 * 1 for success or 0 for failure. The methods share only the context passed to the constructor and
 * need no particular call order.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Web;

using SolteVex.Site.Business;
using SolteVex.Site.Service;
using SolteVex.Site.Service.Base;
using SolteVex.Web.UI.WebControls;
using Shove;
using Shove._Web;

namespace SolteVex.Ajax.ASHX
{
    /// <summary>
    /// 配送地址
    /// </summary>
    public class DeliveryAddress
    {
        /// <summary>
        /// Request whose form fields are read and whose response receives the reply; set once by
        /// the constructor and used by every method.
        /// </summary>
        private HttpContext _context = null;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="context"></param>
        public DeliveryAddress(HttpContext context)
        {
            this._context = context;
        }

        /// <summary>
        /// 获取
        /// </summary>
        public void Get()
        {
            string msg = string.Empty;

            // The collection comes from the current user; a null collection is answered with site
            // message code 10011 before anything else is done.
            UserDeliveryAddressCollection uda = Site.Service.User.Current().UserDeliveryAddress;
            if (uda == null)
            {
                this._context.Response.Write(AjaxMethod.BuildReturnMsg(0, SitePublicFunction.BuildReturnMsg(10011)));
                return;
            }

            // ToJSONString reports problems through msg; a null or empty JSON string is treated as
            // failure and msg is sent with status 0, otherwise the JSON goes out with status 1.
            string jsonData = uda.ToJSONString(out msg);
            string returnStr = string.Empty;

            if (string.IsNullOrEmpty(jsonData))
            {
                returnStr = AjaxMethod.BuildReturnMsg(0, msg);
            }
            else
            {
                returnStr = AjaxMethod.BuildReturnJSON(1, jsonData);
            }

            this._context.Response.Write(returnStr);
        }

        /// <summary>
        /// 删除
        /// </summary>
        public void Delete()
        {
            // A missing or non-numeric "id" falls back to -1, so with the check below both absent
            // input and 0 end in the code 20018 reply; e.g. "abc" gives -1 and is rejected.
            long id = _Convert.StrToLong(this._context.Request.Form["id"], -1);
            if (id < 1)
            {
                this._context.Response.Write(AjaxMethod.BuildReturnMsg(0, SitePublicFunction.BuildReturnMsg(20018)));
                return;
            }

            string msg = string.Empty;

            UserDeliveryAddressCollection uda = Site.Service.User.Current().UserDeliveryAddress;
            if (uda == null)
            {
                this._context.Response.Write(AjaxMethod.BuildReturnMsg(0, SitePublicFunction.BuildReturnMsg(10011)));
                return;
            }

            // The address is removed by a condition string built from the parsed number, e.g. id
            // 42 gives "id=42".
            bool isSuccess = uda.Remove("id=" + id, out msg);

            // The collection's boolean picks status 1 or 0, and its message is passed through
            // either way.
            this._context.Response.Write(AjaxMethod.BuildReturnMsg(isSuccess ? 1 : 0, msg));
        }

        /// <summary>
        /// 设置地址为默认
        /// </summary>
        public void SetDefault()
        {
            long id = _Convert.StrToLong(this._context.Request.Form["id"], -1);
            if (id < 1)
            {
                this._context.Response.Write(AjaxMethod.BuildReturnMsg(0, SitePublicFunction.BuildReturnMsg(20018)));
                return;
            }

            string msg = string.Empty;

            UserDeliveryAddressCollection uda = Site.Service.User.Current().UserDeliveryAddress;
            if (uda == null)
            {
                this._context.Response.Write(AjaxMethod.BuildReturnMsg(0, SitePublicFunction.BuildReturnMsg(10011)));
                return;
            }

            // Same reply shape as Delete: status from the returned boolean, text from msg.
            bool isSuccess = uda.SetDefault(id, out msg);

            this._context.Response.Write(AjaxMethod.BuildReturnMsg(isSuccess ? 1 : 0, msg));
        }

        /// <summary>
        /// 更新
        /// </summary>
        public void Update()
        {
            // Unlike Delete and SetDefault, the ids here are parsed as int, again with -1 as the
            // fallback for missing or unparseable input.
            int id = _Convert.StrToInt(this._context.Request.Form["id"], -1);
            // The mobile number is taken as posted, without the FilteSqlInfusion pass the other
            // text fields get; only the pattern below checks it, and only when it is non-empty.
            string mobile = (this._context.Request.Form["mobile"]);
            int nId = _Convert.StrToInt(this._context.Request.Form["nid"], -1);
            int pId = _Convert.StrToInt(this._context.Request.Form["pid"], -1);
            int cId = _Convert.StrToInt(this._context.Request.Form["cid"], -1);
            int aId = _Convert.StrToInt(this._context.Request.Form["aid"], -1);
            string tName = Utility.FilteSqlInfusion(this._context.Request.Form["tname"]);
            string address = Utility.FilteSqlInfusion(this._context.Request.Form["address"]);
            string tel = Utility.FilteSqlInfusion(this._context.Request.Form["tel"]);
            string contacter = Utility.FilteSqlInfusion(this._context.Request.Form["contacter"]);
            string zip = Utility.FilteSqlInfusion(this._context.Request.Form["zip"]);

            if (id < 1)
            {
                this._context.Response.Write(AjaxMethod.BuildReturnMsg(0, "收货地址id无效"));
                return;
            }

            // Zero is accepted for the country, province, city and area ids; only negative values,
            // including the -1 fallback for a missing field, are rejected.
            if (nId < 0 || pId < 0 || cId < 0 || aId < 0)
            {
                this._context.Response.Write(AjaxMethod.BuildReturnMsg(0, "无效的省市区id"));
                return;
            }

            Regex regex = null;

            // An empty mobile skips the check; a non-empty one must be 11 digits, starting with 1
            // and then a digit from 3 to 8. For example, "13912345678" passes and "12912345678"
            // fails.
            if (mobile.Length > 0)
            {
                regex = new Regex(@"^1[3-8][0-9]{9}$");
                if (!regex.IsMatch(mobile))
                {
                    this._context.Response.Write(AjaxMethod.BuildReturnMsg(0, "无效的手机号码"));
                    return;
                }
            }

            if (tel.Length > 0)
            {
                // Accepts 7 or 8 digits alone, or the same after a four-digit area code and a
                // hyphen. "12345678" and "0755-1234567" pass; "010-12345678" fails because its
                // prefix has three digits.
                regex = new Regex(@"^(\d{7}|\d{8}|\d{4}-(\d{7}|\d{8})){1}$");
                if (!regex.IsMatch(tel))
                {
                    this._context.Response.Write(AjaxMethod.BuildReturnMsg(0, "无效的电话号码"));
                    return;
                }
            }

            // The contact person is the only required text field; all the others may be empty.
            if (contacter.Length < 1)
            {
                this._context.Response.Write(AjaxMethod.BuildReturnMsg(0, "收货人不能为空"));
                return;
            }

            // Login is checked only after every field check, so an invalid form from a logged-out
            // user gets the field error rather than code 10011.
            Site.Service.User u = Site.Service.User.Current();
            if (!u.IsLogin)
            {
                this._context.Response.Write(AjaxMethod.BuildReturnMsg(0, SitePublicFunction.BuildReturnMsg(10011)));
                return;
            }

            // Loads the stored address by id; the owner comparison stops a user from editing
            // another user's address, and a mismatch gets code 20018 like an invalid id.
            UserDeliveryAddress uda = UserDeliveryAddress.Create(id);
            if (uda.UserId != u.ID)
            {
                this._context.Response.Write(AjaxMethod.BuildReturnMsg(0, SitePublicFunction.BuildReturnMsg(20018)));
                return;
            }

            // Every editable field is overwritten, so fields left out of the post replace the
            // stored values rather than keeping them.
            uda.Mobile = mobile;
            uda.Telephone = tel;
            uda.CountryId = nId;
            uda.ProvinceId = pId;
            uda.CityId = cId;
            uda.AreaId = aId;
            uda.CompanyName = tName;
            uda.Contacter = contacter;
            uda.Address = address;
            uda.PostCode = zip;

            string msg = string.Empty;
            // Update persists the edited address and reports failure text through msg.
            bool isSuccess = uda.Update(out msg);

            string returnStr = msg;

            if (isSuccess)
            {
                // On success the reply carries the user's whole address list as JSON, not just the
                // edited record; msg is reused as the out argument of that call.
                returnStr = AjaxMethod.BuildReturnJSON(1, u.UserDeliveryAddress.ToJSONString(out msg));
            }
            else
            {
                returnStr = AjaxMethod.BuildReturnMsg(0, msg);
            }

            this._context.Response.Write(returnStr);
        }

        /// <summary>
        /// 添加
        /// </summary>
		public void Add()
        {
            // Same parsing and checks as Update, but no id is read because a new record is built;
            // failure texts come from site message codes instead of literal strings.
            string mobile = (this._context.Request.Form["mobile"]);
            int nId = _Convert.StrToInt(this._context.Request.Form["nid"], -1);
            int pId = _Convert.StrToInt(this._context.Request.Form["pid"], -1);
            int cId = _Convert.StrToInt(this._context.Request.Form["cid"], -1);
            int aId = _Convert.StrToInt(this._context.Request.Form["aid"], -1);
            string tName = Utility.FilteSqlInfusion(this._context.Request.Form["tname"]);
            string address = Utility.FilteSqlInfusion(this._context.Request.Form["address"]);
            string tel = Utility.FilteSqlInfusion(this._context.Request.Form["tel"]);
            string contacter = Utility.FilteSqlInfusion(this._context.Request.Form["contacter"]);
            string zip = Utility.FilteSqlInfusion(this._context.Request.Form["zip"]);


            if (nId < 0 || pId < 0 || cId < 0 || aId < 0)
            {
                this._context.Response.Write(AjaxMethod.BuildReturnMsg(0, "无效的国家省市区id"));
                return;
            }

            Regex regex = null;

            if (mobile.Length > 0)
            {
                regex = new Regex(@"^1[3-8][0-9]{9}$");
                if (!regex.IsMatch(mobile))
                {
                    this._context.Response.Write(AjaxMethod.BuildReturnMsg(0, SitePublicFunction.BuildReturnMsg(10048)));
                    return;
                }
            }

            if (tel.Length > 0)
            {
                regex = new Regex(@"^(\d{7}|\d{8}|\d{4}-(\d{7}|\d{8})){1}$");
                if (!regex.IsMatch(tel))
                {
                    this._context.Response.Write(AjaxMethod.BuildReturnMsg(0, SitePublicFunction.BuildReturnMsg(10043)));
                    return;
                }
            }

            if (contacter.Length < 1)
            {
                this._context.Response.Write(AjaxMethod.BuildReturnMsg(0, SitePublicFunction.BuildReturnMsg(20053)));
                return;
            }

            // Unlike Update, there is no explicit login check here; a null collection is the only
            // user-level rejection.
            UserDeliveryAddressCollection uda = Site.Service.User.Current().UserDeliveryAddress;
            if (uda == null)
            {
                this._context.Response.Write(AjaxMethod.BuildReturnMsg(0, SitePublicFunction.BuildReturnMsg(10011)));
                return;
            }

            // Create(-1) yields a record not yet stored; its owner is set to the current user's id
            // before it is handed to the collection.
            UserDeliveryAddress userDeliveryAddress = UserDeliveryAddress.Create(-1);
            userDeliveryAddress.Mobile = mobile;
            userDeliveryAddress.Telephone = tel;
            userDeliveryAddress.CountryId = nId;
            userDeliveryAddress.ProvinceId = pId;
            userDeliveryAddress.CityId = cId;
            userDeliveryAddress.AreaId = aId;
            userDeliveryAddress.CompanyName = tName;
            userDeliveryAddress.Contacter = contacter;
            userDeliveryAddress.Address = address;
            userDeliveryAddress.UserId = Site.Service.User.Current().ID;
            userDeliveryAddress.PostCode = zip;

            string msg = string.Empty;
            // Add returns the address as stored; a positive ID is the only success test, and msg
            // holds the reason otherwise.
            userDeliveryAddress = uda.Add(userDeliveryAddress, out msg);

            string returnStr = string.Empty;

            if (userDeliveryAddress.ID > 0)
            {
                // As in Update, success returns the full address collection as JSON rather than
                // the new record alone.
                returnStr = AjaxMethod.BuildReturnJSON(1, uda.ToJSONString(out msg));
            }
            else
            {
                returnStr = AjaxMethod.BuildReturnMsg(0, msg);
            }

            this._context.Response.Write(returnStr);
        }
    }
}
