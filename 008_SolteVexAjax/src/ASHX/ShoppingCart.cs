/*
 * Serves the shopping cart's Ajax requests for the current site user. Each public method reads
 * posted form fields from the HttpContext given to the constructor and rejects bad ids early. It
 * then passes the work to the Site.Service cart, carriage, pay-way or order objects and writes one
 * response. Failures are written with status 0 and a message, and successes with status 1 through
 * AjaxMethod.BuildReturnMsg or BuildReturnJSON. The methods share no state except _context, so
 * they can be called in any order, but only on an instance built with the context constructor.
 */
using System.Text;
using System.Web;
using  Shove;
using SolteVex.Site.Business;
using SolteVex.Site.Service;
using System.Collections.Generic;
using SolteVex.Site.Service.Base;
using SolteVex.Site.Cache;

namespace SolteVex.Ajax.ASHX
{
    /// <summary>
    /// 购物车
    /// </summary>
    public class ShoppingCart
    {
        /// <summary>
        /// 当前操作的上下文
        /// </summary>
        private HttpContext _context;

        /// <summary>
        /// 购物车
        /// </summary>
        public ShoppingCart()
        {
        }

        /// <summary>
        /// 购物车
        /// </summary>
        /// <param name="context">当前操作上下文</param>
        public ShoppingCart(HttpContext context)
        {
            // Every action method reads Request.Form and writes to Response through this field;
            // the parameterless constructor leaves it null, so actions must be called on an
            // instance built here.
            _context = context;
        }

        /// <summary>
        /// 添加组合套餐商品到购物车
        /// </summary>
        public void AddGroupProduct()
        {
            // A missing or non-numeric productId becomes -1, so the check below rejects it
            // together with zero and negative ids.
            long productId = _Convert.StrToLong(_context.Request.Form["productId"], -1);
            string otherProIds = Shove._Web.Utility.FilteSqlInfusion(_context.Request.Form["otherProIds"]);

            // A group needs both a valid main product and a non-empty list of other product ids;
            // otherwise a status-0 message built from a site message code is returned.
            if (productId < 1 || string.IsNullOrEmpty(otherProIds))
            {
                _context.Response.Write(AjaxMethod.BuildReturnMsg(0, SitePublicFunction.BuildReturnMsg(30018)));
                return;
            }

            Site.Service.User user = Site.Service.User.Current();
            // Create(-1) yields a new, unsaved detail; the main product always goes in with
            // quantity 1, and the other ids are passed as one raw string to AddCompositionProduct.
            ShoppingCartDetail cartDetail = ShoppingCartDetail.Create(-1);
            cartDetail.ProductId = productId;
            cartDetail.Quantity = 1;

            string errMsg = string.Empty;
            bool isSuccess = user.ShoppingCart.AddCompositionProduct(cartDetail, otherProIds, out errMsg);
            // errMsg from the cart call is sent back on success as well as on failure, so the page
            // always gets a message to show.
            string json = AjaxMethod.BuildReturnMsg(isSuccess ? 1 : 0, errMsg);
            _context.Response.Write(json);
        }

        /// <summary>
        /// 添加商品到购物车
        /// </summary>
        public void AddProduct()
        {
            // Same id rule as the group add: absent or unparsable values become -1 and fail the
            // check below.
            long productId = _Convert.StrToLong(_context.Request.Form["productId"], -1);

            if (productId < 1)
            {
                _context.Response.Write(AjaxMethod.BuildReturnMsg(0, SitePublicFunction.BuildReturnMsg(30001)));
                return;
            }

            Site.Service.User user = Site.Service.User.Current();
            ShoppingCartDetail cartDetail = ShoppingCartDetail.Create(-1);
            cartDetail.ProductId = productId;
            // A missing quantity becomes 0; it is not range-checked here and reaches
            // AddSingleProduct as it is.
            cartDetail.Quantity = _Convert.StrToInt(_context.Request.Form["quantity"], 0);
            cartDetail.Params = Shove._Web.Utility.FilteSqlInfusion(_context.Request.Form["params"]);
            cartDetail.Description = Shove._Web.Utility.FilteSqlInfusion(_context.Request.Form["description"]);
            cartDetail.CustomizedDesc = Shove._Web.Utility.FilteSqlInfusion(_context.Request.Form["customizedDesc"]);
            // DepartmentTypeId falls back to -1 when the field is absent or not a number.
            cartDetail.DepartmentTypeId = _Convert.StrToInt(_context.Request.Form["departmentTypeId"], -1);

            string errMsg = string.Empty;
            bool isSuccess = user.ShoppingCart.AddSingleProduct(cartDetail, out errMsg);
            string json = AjaxMethod.BuildReturnMsg(isSuccess ? 1 : 0, errMsg);
            _context.Response.Write(json);
        }

        /// <summary>
        /// 删除购物车信息
        /// </summary>
        public void Remove()
        {
            // The ids string is passed whole to Remove; any splitting happens inside the cart
            // service.
            string ids = Shove._Web.Utility.FilteSqlInfusion(_context.Request.Form["ids"]);
            string errMsg = string.Empty;

            // Remove and Get build the cart with ShoppingCart.Create for the current user, while
            // the add and update methods go through user.ShoppingCart.
            SolteVex.Site.Service.ShoppingCart cart = SolteVex.Site.Service.ShoppingCart.Create(Site.Service.User.Current());
            bool isSuccess = cart.Remove(ids, out errMsg);
            _context.Response.Write(AjaxMethod.BuildReturnMsg(isSuccess ? 1 : 0, errMsg));
        }

        /// <summary>
        /// 获取购物车信息
        /// </summary>
        public void Get()
        {
            SolteVex.Site.Service.ShoppingCart cart = SolteVex.Site.Service.ShoppingCart.Create(Site.Service.User.Current());
            string cartJSON = cart.ToJSONString();
            // The status comes from option 11003, not from the cart, so an empty cart still
            // answers 1 whenever that option is true.
            bool isSuccess = Option.GetBoolean(11003L);
            _context.Response.Write(AjaxMethod.BuildReturnJSON(isSuccess ? 1 : 0, cartJSON));
        }

        /// <summary>
        /// 获取购物车、物流、支付、用户已有的地址、余额、积分等信息
        /// </summary>
        public void GetCartAllInfo()
        {
            Site.Service.User user = Site.Service.User.Current();

            string errMsg = string.Empty;
            //获取购物车信息
            SolteVex.Site.Service.ShoppingCart cart = SolteVex.Site.Service.ShoppingCart.Create(user);
            string cartJSON = cart.ToJSONString();
            // An empty cart returns at once with just an empty CartInfo, so none of the address,
            // carriage, payment or option lookups run.
            if (cartJSON == "[]")
            {
                _context.Response.Write("{CartInfo:[]}");
                return;
            }

            //获取地址信息
            UserDeliveryAddressCollection deliveryAddresses = user.UserDeliveryAddress;
            // errMsg is filled by this call but not checked; the address JSON is used whatever it
            // holds.
            string deliveryAddressesJSON = deliveryAddresses.ToJSONString(out errMsg);
            
            Carriage carriage = Carriage.Create(-1);
            CarriageCompanyCollection companies = CarriageCompanyCollection.Create();
            string carriageJSON = carriage.ToJSONString();
            string companyJSON = companies.AllToJSONString();
            string payJSON = PayWay.ToJSONString();
            bool limitCodMoney = Option.GetBoolean(11004L);

            int codMoneyLimit = 0;
            // LimitMoney stays 0 unless option 11004 is true, in which case it comes from option
            // 11012.
            if (limitCodMoney)
            {
                codMoneyLimit = Option.GetInt(11012L);
            }

            // The OptionInfo object is built by hand: flags are sent as 1 or 0, Balance and
            // Integral come from the user, and the other values come from Option.
            StringBuilder payInfo = new StringBuilder();
            payInfo.Append("{");
            payInfo.Append("IsOpenLimitCODMoney:").Append(limitCodMoney ? 1 : 0);
            payInfo.Append(", LimitMoney:").Append(codMoneyLimit);
            payInfo.Append(", Balance:").Append(user.Balance);
            payInfo.Append(", Integral:").Append(user.Integral);
            payInfo.Append(", IntegralExchangeValue:").Append(Option.GetInt(11016L)); //积分抵用规则
            payInfo.Append(", FreeFreightOrderMoney:").Append(Option.GetInt(11035L)); //免运费的订单金额
            payInfo.Append("}");

            StringBuilder sb = new StringBuilder();
            // Unlike the other methods, this response is not wrapped by BuildReturnJSON; the page
            // receives an object with the keys CartInfo, DeliveryInfo, CarriageInfo, CompanyInfo,
            // PayInfo and OptionInfo directly.
            sb.Append("{").Append("CartInfo:").Append(cartJSON).Append(",DeliveryInfo:").Append(deliveryAddressesJSON);
            sb.Append(",CarriageInfo:").Append(carriageJSON).Append(",CompanyInfo:").Append(companyJSON).Append(",PayInfo:").Append(payJSON);
            sb.Append(",OptionInfo:").Append(payInfo).Append("}");
            string html = sb.ToString();
            sb = null;
            _context.Response.Write(html);
        }

        /// <summary>
        /// 获取支持的运送方式-指定运送方式的
        /// </summary>
        public void GetCarriageWay()
        {
            Carriage carriage = Carriage.Create(-1);
            CarriageCompanyCollection companies = CarriageCompanyCollection.Create();
            string carriageJSON = carriage.ToJSONString();
            string companyJSON = companies.AllToJSONString();

            // Takes no input and always answers status 1, with the carriage JSON under Carriage
            // and every company under Company.
            string html = "{" + "Carriage:" + carriageJSON + ", " + "Company:" + companyJSON + "}";
            _context.Response.Write(AjaxMethod.BuildReturnJSON(1, html));
        }

        /// <summary>
        /// 获取指定物流公司在某地区的运费
        /// </summary>
        public void GetFreight()
        {
            long companyId = _Convert.StrToLong(_context.Request.Form["CompanyId"], -1);
            int countryId = _Convert.StrToInt(_context.Request.Form["CountryId"], -1);
            int provinceId = _Convert.StrToInt(_context.Request.Form["ProvinceId"], -1);
            int cityId = _Convert.StrToInt(_context.Request.Form["CityId"], -1);
            int areaId = _Convert.StrToInt(_context.Request.Form["AreaId"], -1);

            // All five ids must be at least 1; fields that are missing or not numbers parse to -1
            // and fail here.
            if (companyId < 1 || countryId < 1 || provinceId < 1 || cityId < 1 || areaId < 1)
            {
                _context.Response.Write(AjaxMethod.BuildReturnMsg(0, "物流公司id、 国家、省市区id不能小于1"));
                return;
            }

            bool isCOD = false;
            string errMsg = string.Empty;
            CarriageCompany company = CarriageCompany.Create(companyId);
            // Create returns an object even for an unknown id; an ID below 1 means the company was
            // not found.
            if (company.ID < 1)
            {
                _context.Response.Write(AjaxMethod.BuildReturnMsg(0, SitePublicFunction.BuildReturnMsg(20048)));
                return;
            }

            // The fifth argument is always 0 here; isCOD comes back through the out parameter, and
            // a negative freight means failure, with errMsg giving the reason.
            double freight = company.GetFreight(countryId, provinceId, cityId, areaId, 0, out isCOD, out errMsg);

            if (freight < 0)
            {
                _context.Response.Write(AjaxMethod.BuildReturnMsg(0, errMsg));
                return;
            }

            // For example, a freight of 12.5 with cash on delivery allowed is written as
            // {Freight:12.5, IsCOD:1}.
            _context.Response.Write(AjaxMethod.BuildReturnJSON(1, "{Freight:" + freight + ", IsCOD:" + (isCOD ? 1 : 0) + "}"));
        }

        /// <summary>
        /// 获取支持的支付方式
        /// </summary>
        public void GetPayWay()
        {
            PayWay payWay = PayWay.Create();

            // The list comes from the static PayWay.ToJSONString, and the status is always 1.
            string json = PayWay.ToJSONString();

            _context.Response.Write(AjaxMethod.BuildReturnJSON(1, json));
        }

        /// <summary>
        /// 更新购物车商品数量
        /// </summary>
        public void UpdateCartDetailNum()
        {
            // An id that is missing or not a number becomes -1; both this check and the existence
            // check below return the same message code.
            long id = _Convert.StrToLong(_context.Request.Form["id"], -1);
            if (id < 1)
            {
                _context.Response.Write(AjaxMethod.BuildReturnMsg(0, SitePublicFunction.BuildReturnMsg(20059)));
                return;
            }

            ShoppingCartDetail cartDetail = ShoppingCartDetail.Create(id);
            // Create returns an object even when no row matches; an ID below 1 means that cart
            // detail does not exist.
            if (cartDetail.ID < 1)
            {
                _context.Response.Write(AjaxMethod.BuildReturnMsg(0, SitePublicFunction.BuildReturnMsg(20059)));
                return;
            }

            Site.Service.User user = Site.Service.User.Current();
            // Only the quantity changes before Update; a missing value becomes 0 and goes to
            // Update unchecked.
            cartDetail.Quantity = _Convert.StrToInt(_context.Request.Form["quantity"], 0);
            string errMsg = string.Empty;
            bool isSuccess = user.ShoppingCart.Update(cartDetail, out errMsg);
            string json = string.Empty;
            if (isSuccess)
            {
                // On success the whole refreshed cart is returned, not just the changed line, so
                // the page can redraw every total from it.
                json = AjaxMethod.BuildReturnJSON(1, user.ShoppingCart.ToJSONString());
            }
            else
            {
                json = AjaxMethod.BuildReturnMsg(0, errMsg);
            }
            _context.Response.Write(json);
        }

        /// <summary>
        /// 提交订单
        /// </summary>
        public void SubmitOrder()
        {
            // Numeric fields here fall back to 0 rather than -1, and every text field passes
            // through FilteSqlInfusion; apart from the login check, all validation of these values
            // happens inside BuildOrder.
            long deliveryId = _Convert.StrToLong(_context.Request.Form["deliveryId"], 0);
            string ids = Shove._Web.Utility.FilteSqlInfusion(_context.Request.Form["ids"]);
            string completeAddress = Shove._Web.Utility.FilteSqlInfusion(_context.Request.Form["completeAddress"]);
            string deliveryTime = Shove._Web.Utility.FilteSqlInfusion(_context.Request.Form["deliveryTime"]);
            long companyId = _Convert.StrToLong(_context.Request.Form["companyId"], 0);
            string payPwd = Shove._Web.Utility.FilteSqlInfusion(_context.Request.Form["payPwd"]);
            int invoiceType = _Convert.StrToInt(_context.Request.Form["invoiceType"], 0);
            string invoiceTitle = Shove._Web.Utility.FilteSqlInfusion(_context.Request.Form["invoiceTitle"]);
            long taxInvoiceId = _Convert.StrToLong(_context.Request.Form["taxInvoiceId"], 0);
            int userIntegral = _Convert.StrToInt(_context.Request.Form["userIntegral"], 0);
            string couponIds = Shove._Web.Utility.FilteSqlInfusion(_context.Request.Form["couponIds"]);
            string giftCouponIds = Shove._Web.Utility.FilteSqlInfusion(_context.Request.Form["giftCouponIds"]);
            string remark = Shove._Web.Utility.FilteSqlInfusion(_context.Request.Form["remark"]);
            
            string errMsg = string.Empty;
            Site.Service.User user = Site.Service.User.Current();
            // Anonymous or logged-out users are refused before any cart or order work starts.
            if (null == user || !user.IsLogin)
            {
                string noUser = SitePublicFunction.BuildReturnMsg(10011);
                _context.Response.Write(AjaxMethod.BuildReturnMsg(0, noUser));
                return;
            }

            int fromDevice = CachePage.FromDevice;

            // BuildOrder always gets the literal 4 as its sixth argument and false as its eighth;
            // the device value read from CachePage just above is passed through, and errMsg
            // carries the reason for any failure.
            Site.Service.Order order = user.ShoppingCart.BuildOrder(ids, deliveryId, completeAddress, deliveryTime, companyId, 4, payPwd, false, invoiceType
                , invoiceTitle, taxInvoiceId, userIntegral, couponIds, giftCouponIds, remark, fromDevice, out errMsg);
            // A null order or an ID below 1 both count as failure, and BuildOrder's message is
            // returned.
            if (null == order || order.ID < 1)
            {
                _context.Response.Write(AjaxMethod.BuildReturnMsg(0, errMsg));
                return;
            }
            // Only the new order id is returned, for example {OrderId: 1024}.
            string html = "{OrderId: " + order.ID + "}";
            _context.Response.Write(AjaxMethod.BuildReturnJSON(1, html));
        }
    }
}
