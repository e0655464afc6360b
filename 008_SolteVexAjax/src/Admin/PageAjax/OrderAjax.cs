/*
 * Handles admin order requests over HTTP: one action turns a filter condition into chart points,
 * the other records shipping details on an order and moves it to its next status. Each instance
 * wraps the current HttpContext, reading parameters from its Request and writing plain-text
 * answers to its Response. SendOrder checks the input, saves the carrier fields, works out the
 * next status with BGetNextStatus and then advances the order, answering "true" on success or an
 * error text otherwise.
 */
using System;
using System.Web;
using System.Text;
using Shove._Web;
using Shove;
using Shove._Security;
using SolteVex.Site.Service;
using static SolteVex.Site.Business.SiteBackGroundLogic;
using SolteVex.Site.Business;
using Order = SolteVex.Site.Service.Order;

namespace SolteVex.Ajax.Admin.PageAjax
{
    public class OrderAjax
    {
        /// <summary>
        /// Request and response of the single call this instance serves; set once by the
        /// constructor and used by every action method.
        /// </summary>
        private HttpContext _context;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="context">Http上下文</param>
        protected OrderAjax(HttpContext context)
        {
            this._context = context;
        }
        /// <summary>
        /// 创建OrderAjax
        /// </summary>
        /// <param name="context">http上下文</param>
        /// <returns>OrderAjax</returns>
        public static OrderAjax Create(HttpContext context)
        {
            // The constructor is protected, so this factory is the way callers obtain an instance
            // bound to a given context.
            return new OrderAjax(context);
        }

        /// <summary>
        /// 获取订单统计图表
        /// </summary>
        public void GetViewByCondition()
        {
            string condition = Utility.FilteSqlInfusion(this._context.Request["condition"]);
            int filterType = _Convert.StrToInt(this._context.Request["filterType"], -1);
            int type = _Convert.StrToInt(this._context.Request["type"], -1);
            string strError = string.Empty;
            // A condition wrapped in asterisks is stripped of them, URL-decoded and decrypted with
            // the site public key; any other value is URL-decoded and passed to
            // GetUrlConditonPara. Missing or unparsable filterType and type fall back to -1 before
            // being handed to MarketTrendData.
            if (condition.StartsWith("*") && condition.EndsWith("*"))
            {
                condition = HttpUtility.UrlDecode(condition.Trim(new char[] { '*' }));
                condition = Encrypt.DecryptSES(condition, SitePublicFunction.PublicKey, "utf-8");
            }
            else
            {
                condition = SitePublicFunction.GetUrlConditonPara(System.Web.HttpUtility.UrlDecode(condition));
            }

            System.Data.DataTable dt = SolteVex.Site.Service.OrderCollection.Create().MarketTrendData(condition,filterType,type,out strError);

            // Each row is written as {Xaxis:'…',Yaxis:'…'} with a trailing comma that is trimmed
            // before the closing bracket, so two rows give
            // [{Xaxis:'1',Yaxis:'5'},{Xaxis:'2',Yaxis:'7'}].
            StringBuilder strBuilder = new StringBuilder(@"[");
            if (dt != null && dt.Rows.Count > 0)
            {
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    strBuilder.Append(@"{");
                    strBuilder.Append(@"Xaxis:'").Append(dt.Rows[i]["Xaxis"]).Append(@"'").Append(@",").Append(@"Yaxis:'").Append(dt.Rows[i]["Yaxis"]).Append(@"'");
                    strBuilder.Append(@"},");
                }
                _context.Response.Write(strBuilder.ToString().TrimEnd(new char[] { ',' }) + "]");
            }
            else
            {
                // A null table or one with no rows writes an empty body rather than "[]", so the
                // caller has to treat empty text as no data.
                _context.Response.Write(@"");
            }
        }

        /// <summary>
        /// 发货
        /// </summary>
        public void SendOrder()
        {
            // Missing or unparsable numbers become -1; the checks below reject that for carriageId
            // and companyId, while an id of -1 is left for Order.Create to resolve.
            long id = _Convert.StrToLong(_context.Request["id"], -1);
            int carriageId = _Convert.StrToInt(_context.Request["carriageId"], -1);
            int companyId =_Convert.StrToInt(_context.Request["companyId"], -1);
            string carriageNo =Utility.FilteSqlInfusion(_context.Request["carriageNo"]);
            if (carriageId <= 0)
            {
                this._context.Response.Write(@"请选择运输入方式");
                return;
            }
            if (companyId <= 0)
            {
                this._context.Response.Write(@"请选择运输公司");
                return;
            }
            string strErr = string.Empty;

            Site.Business.SiteBackGroundLogic.Order ods = new Site.Business.SiteBackGroundLogic.Order();
            Order order = Order.Create(id);
            // A negative ID on the loaded order is taken to mean the order was not found.
            if (order.ID < 0)
            {
                this._context.Response.Write(@"未找当前订单信息");
                return;
            }
            // The current status is read as an int (-1 if it does not parse) and mapped to the
            // next one; -100 is answered as an unknown status.
            int status = BGetNextStatus(_Convert.StrToInt(order.Status.ToString(),-1));
            if(status == -100)
            {
                this._context.Response.Write(@"未知状态");
                return;
            }
            //非自提模式
            if (!Site.Service.Option.GetBoolean((long)SitePublicEnum.EcommerceOption.IsPickUp))
            {
                //判断是否填写物流编码
                if (string.IsNullOrEmpty(carriageNo))
                {
                    this._context.Response.Write(@"请输入快递单号");
                    return;
                }
            }
            order.CarriageWayId = carriageId;
            order.CarriageCompanyId = companyId;
            order.CarriageNo = carriageNo;
            // The carrier fields are saved before any status change, so they stay stored even if
            // advancing the status fails afterwards.
            if (order.Update(out strErr))
            {
                // When the mapped status equals the current one, the order is not in an advancing
                // state, so only the shipping data is saved and the answer is "true".
                if(status == _Convert.StrToInt(order.Status.ToString(),-1))
                {
                    this._context.Response.Write("true");
                    return;
                }
                // The order is loaded again so the state change works on the record just updated.
                Order _order = Order.Create(id);
                //重新赋值订单属性
                if (SitePublicValue.SiteInfo.IsEBusiness == 1)
                {
                    // On e-business sites the state change and the status message are tried first;
                    // if either fails, control falls through to ChangeOrderStatus below.
                    if (_order.ChangeState(status, out strErr))
                    {
                        //发送邮件、短信
                        if (_order.SendOrderStatusMsg(status, out strErr))
                        {
                            this._context.Response.Write("true");
                            return;
                        }
                    }
                }
                //递进订单
                if (ods.ChangeOrderStatus(id, status, out strErr))
                {
                    this._context.Response.Write("true");
                    return;
                }
                this._context.Response.Write(strErr);
                return;
            }
            this._context.Response.Write(strErr);
            return;
        }

        /// <summary>
        /// 订单状态推进
        /// </summary> 
        private int BGetNextStatus(int status)
        {
            // Maps BeDelivered, BeInstalled and NoPickUp to BeReceived and BeReceived to
            // ServicesClosed; zero, negative and every other value come back unchanged, which
            // SendOrder reads as no advance.
            if(status <= 0)
            {
                return status;
            }
            if(status == (int)SitePublicEnum.OrderStatus.BeDelivered || status == (int)SitePublicEnum.OrderStatus.BeInstalled || status == (int)SitePublicEnum.OrderStatus.NoPickUp)
            {
                return (int)SitePublicEnum.OrderStatus.BeReceived;
            }
            else if(status == (int)SitePublicEnum.OrderStatus.BeReceived)
            {
                return (int)SitePublicEnum.OrderStatus.ServicesClosed;
            }

            return status;
        }
    }
}
