/*
 * Serves two AJAX requests for the signed-in user and writes each reply straight to the response
 * held since construction. Active finds a coupon or gift card by number and asks it to activate
 * for that user. GetCoupons returns the user's money or gift coupons as JSON. Every failure writes
 * a status 0 message and returns early.
 */
using System.Collections.Generic;
using SolteVex.Site.Business;
using SolteVex.Site.Service;
namespace SolteVex.Ajax.ASHX
{
	public class Coupon
	{
		System.Web.HttpContext _context;
		public Coupon(System.Web.HttpContext context)
		{
			this._context = context;
		}
		public void Active()
		{
			string error = string.Empty;
			// Both form fields must be posted; a missing one is null, and ToString throws before
			// the login check runs.
			string canUseConponnum = this._context.Request.Form["canUseConponnum"].ToString();
			int type = Shove._Convert.StrToInt(this._context.Request.Form["type"].ToString(), 1);
			var currUser = Site.Service.User.Current();
			if (!currUser.IsLogin)
			{
				this._context.Response.Write(AjaxMethod.BuildReturnMsg(0, SitePublicFunction.BuildReturnMsg(10011)));
				return;
			}

			List<SolteVex.Site.Service.Coupon> list = null;
			// Type 1 searches the 优惠券 collection and type 2 the 礼品卡 one; any other type leaves
			// list null and gets the 50001 reply.
			switch (type)
			{
				case 1:
					// Single quotes are doubled so the number stays inside the quoted filter
					// literal: AB'1 becomes CouponNo='AB''1'.
					list = SolteVex.Site.Service.CouponCollection.Create(SolteVex.Site.Business.SitePublicEnum.CouponType.优惠券).ChildrensByObject(string.Concat("CouponNo='", canUseConponnum.Replace("'", "''"), "'"), string.Empty, 0, 0, out error);
					break;
				case 2:
					list = SolteVex.Site.Service.CouponCollection.Create(SolteVex.Site.Business.SitePublicEnum.CouponType.礼品卡).ChildrensByObject(string.Concat("CouponNo='", canUseConponnum.Replace("'", "''"), "'"), string.Empty, 0, 0, out error);
					break;
			}
			if (list == null || list.Count == 0)
			{
				this._context.Response.Write(AjaxMethod.BuildReturnMsg(0, SitePublicFunction.BuildReturnMsg(50001)));
				return;
			}
			// Only the first match is activated; when activation fails, Active's error text is
			// sent back as the message.
			if (!list[0].Active(currUser, out error))
			{
				this._context.Response.Write(AjaxMethod.BuildReturnMsg(0, error));
				return;
			}
			this._context.Response.Write(AjaxMethod.BuildReturnMsg(1, SitePublicFunction.BuildReturnMsg(50013)));
		}
		public void GetCoupons()
		{
			Site.Service.User currUser = Site.Service.User.Current();
			if (currUser == null || currUser.ID < 1)
			{
				this._context.Response.Write(AjaxMethod.BuildReturnMsg(0, SitePublicFunction.BuildReturnMsg(10011)));
				return;
			}
			int couponType = Shove._Convert.StrToInt(this._context.Request.Form["couponType"], -1);
			// Values below 1 stop here, but a value above 2 passes, leaves json empty and still
			// returns status 1.
			if (couponType < 1)
			{
				this._context.Response.Write(AjaxMethod.BuildReturnMsg(0, SitePublicFunction.BuildReturnMsg(10032)));
				return;
			}

			string json = string.Empty;
			switch (couponType)
			{
				case 1:
					json = currUser.MoneyCoupon.CouponToJSONString();
					break;
				case 2:
					json = currUser.GiftCoupon.CouponToJSONString();
					break;
			}
			this._context.Response.Write(AjaxMethod.BuildReturnJSON(1, json));
		}
	}
}
