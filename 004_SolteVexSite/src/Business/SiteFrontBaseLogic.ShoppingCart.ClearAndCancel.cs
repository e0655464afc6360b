/*
 * Maintains the logged-in member's shopping cart: an F8_Orders row per orderType and buyType,
 * which ClearShopCart finds by Status 0. IntoShopCart2 runs in one transaction. It finds or
 * creates that cart row, merges any cart items saved in a browser cookie and adds the requested
 * product. It then recalculates the order totals through UpdateOrderInfo and commits. Any failure
 * closes the transaction on the failure path and returns a negative code. ClearShopCart deletes
 * the member's open cart row, or for visitors calls DelCookie. CancelOrder deletes one of the
 * member's own orders while its status has not passed WaitingPay.
 */
using System;
using System.Data;
using System.IO;
using System.Web;
using System.Drawing.Imaging;
using System.Text.RegularExpressions;
using System.Security.Cryptography;
using Shove;
using Shove.DatabaseFactory;
using System.Text.RegularExpressions;
using SolteVex.Site.Log;
using Shove._Web;

namespace SolteVex.Site.Business
{
    public partial class SiteFrontBaseLogic
    {
        public partial class ShoppingCart
        {
              /// <summary>
              /// 购物车存储(便携)
              /// </summary>
              public int IntoShopCart2(long productID, int quantity, string param, string paramsIds, string description, string origPriceDescription, int orderType, int buyType, string customizedDesc, string departmentTypeId)
              {
                  param = Utility.FilteSqlInfusion(param);
                  paramsIds = Utility.FilteSqlInfusion(paramsIds);
                  customizedDesc = Utility.FilteSqlInfusion(customizedDesc);
                  departmentTypeId = Utility.FilteSqlInfusion(departmentTypeId);
    
                  //日志
                  OnlinePayLog payLog = OnlinePayLog.Create("Ajax.ShopCart");
      
                  long userId = -100;
                  string erMsg = string.Empty;
      
                  // One transactional factory is shared by User, ShoppingCart, Proudct and
                  // EBOption below, so the cart creation, cookie merge and new line commit
                  // together.
                  Factory factory = FactoryTranscation.OpenConnection(_factory, true);
      
                  User user = new User(factory, true);
                  userId = user.IsLogined();
                  int status = 0;
                  // Only a negative id counts as not logged in here; the transaction is closed
                  // before returning -100.
                  if (userId < 0) {

                      FactoryTranscation.CloseConnection(factory, true, true); 
                      
                      return -100;//没有登录，加入购物车失败
                     
                  }
      
                  ShoppingCart shop = new ShoppingCart(factory, true);
                  Proudct product = new Proudct(factory, true);
                  EBOption option = new EBOption(factory, true);
        
                  bool isSwapIntegral = _Convert.StrToBool(option.GetEBOptionValueById(11034, out erMsg), false);//系统开关：是否开启兑积分购物功能
                  // The cart is looked up per user, orderType and buyType. When none exists, a new
                  // F8_Orders row is inserted with buyType stored in its PayType column, and its
                  // id becomes the cart.
                  long shopCartId = shop.GetShopCartId(userId, orderType, buyType, out erMsg);//获取销售单Id

                  if (shopCartId <= 0) {
                      try {
                          shopCartId = factory.Insert("F8_Orders", new Factory.FieldCollect("UserId", "DateTime", "OrderType", "PayType"), new Factory.FieldValueCollect(userId.ToString(), SitePublicFunction.FormatDateTimeToString(System.DateTime.Now), orderType, buyType));
                      }
                      catch (Exception err) {
                          FactoryTranscation.CloseConnection(factory, true, true); 
                          SitePublicFunction.RecordError(err); 
                          payLog.Warning("03");
                          return -2;//插入订单信息失败！
                      }
                      if (shopCartId <= 0) {
                          FactoryTranscation.CloseConnection(factory, true, true); 
                          return -2;//插入订单信息失败！
                      }
                  }
         
                  //将cookie里的购物车添加至会员账户的购物车
                  string cookieShopCart = "";
                  // The cookie name combines orderType, buyType and the site id, so each cart kind
                  // on each site keeps separate items; its value is URL-decoded three times before
                  // parsing.
                  string cookieName = "ShopCart" + orderType + buyType + SitePublicFunction.GetSiteId();
                  if (System.Web.HttpContext.Current.Request.Cookies[cookieName] != null) {
                      cookieShopCart = HttpUtility.UrlDecode(HttpUtility.UrlDecode(HttpUtility.UrlDecode(System.Web.HttpContext.Current.Request.Cookies[cookieName].Value.ToString())));        
                  }
        
                  if (!string.IsNullOrEmpty(cookieShopCart)) {
                      // The cookie holds a JSON-like array of item objects; splitting on "},{"
                      // separates them, e.g. [{"Id":7,...},{"Id":9,...}] gives two pieces.
                      string[] cookieShopCartList = System.Text.RegularExpressions.Regex.Split(cookieShopCart, "},{");
                      foreach (string cookieShopCartTemp in cookieShopCartList) {
                          // Trimming both ends of each piece removes the array brackets on the
                          // first and last items and the braces the split left behind.
                          string cookieShopCartProudctInfo = cookieShopCartTemp.Trim(new char[] { '[', '{' });
                          cookieShopCartProudctInfo = cookieShopCartProudctInfo.Trim(new char[] { '}', ']' });
                          // An empty piece, as a cookie holding just [] gives, is skipped.
                          if (String.IsNullOrEmpty(cookieShopCartProudctInfo)) {
                              continue;
                          }
                          double itemPrice = -1;
                          long itemProductId = -1;
                          string itemDesc = string.Empty;
                          string itemPriceFrom = string.Empty;
                          int itemIntegral = 0;
                          string itemParamsIds = string.Empty;
                          string itemParam = string.Empty;
                          int itemQuantity = 0;
                          string itemCustomizedDesc = string.Empty;
                          double itemCustomizedPrice = 0;
                          int indx = -1;
                          int indx2 = -1;
                          string itemDepartmentTypeId = string.Empty;
        
                          // Each field is read by locating its quoted key, skipping the key and
                          // the colon after it, and taking the text up to the next comma. For
                          // "Id":15,"Quantity":2 the key starts at 0, indx2 is 5 and the substring
                          // is 15. String values then lose their quotes, and a literal null
                          // becomes empty.
                          indx = cookieShopCartProudctInfo.IndexOf("\"Id\"");
                          if (indx >= 0) {
                              indx2 = indx + "\"Id\"".Length + 1;
                              itemProductId = _Convert.StrToLong(cookieShopCartProudctInfo.Substring(indx2, cookieShopCartProudctInfo.IndexOf(",", indx2) - indx2), -1);
                          }

                          indx = cookieShopCartProudctInfo.IndexOf("\"Description\"");
                          if (indx >= 0) {
                              indx2 = indx + "\"Description\"".Length + 1;
                              itemDesc = cookieShopCartProudctInfo.Substring(indx2, cookieShopCartProudctInfo.IndexOf(",", indx2) - indx2).Trim(new char[] { '\"' });
                              itemDesc = itemDesc == "null" ? string.Empty : itemDesc;
                          }

                          indx = cookieShopCartProudctInfo.IndexOf("\"PriceFieldDesc\"");
                          if (indx >= 0) {
                              indx2 = indx + "\"PriceFieldDesc\"".Length + 1;
                              itemPriceFrom = cookieShopCartProudctInfo.Substring(indx2, cookieShopCartProudctInfo.IndexOf(",", indx2) - indx2).Trim(new char[] { '\"' });
                              itemPriceFrom = itemPriceFrom == "null" ? string.Empty : itemPriceFrom;
                          }
                          indx = cookieShopCartProudctInfo.IndexOf("\"SwapIntegral\"");
                          if (indx >= 0) {
                              indx2 = indx + "\"SwapIntegral\"".Length + 1;
                              itemIntegral = _Convert.StrToInt(cookieShopCartProudctInfo.Substring(indx2, cookieShopCartProudctInfo.IndexOf(",", indx2) - indx2), 0);
                          }
                          indx = cookieShopCartProudctInfo.IndexOf("\"ParamsIds\"");
                          if (indx >= 0) {
                              indx2 = indx + "\"ParamsIds\"".Length + 1;
                              itemParamsIds = cookieShopCartProudctInfo.Substring(indx2, cookieShopCartProudctInfo.IndexOf(",", indx2) - indx2).Trim(new char[] { '\"' });
                              itemParamsIds = itemParamsIds == "null" ? string.Empty : itemParamsIds;
                          }
                          indx = cookieShopCartProudctInfo.IndexOf("\"Params\"");
                          if (indx >= 0) {
                              indx2 = indx + "\"Params\"".Length + 1;
                              itemParam = cookieShopCartProudctInfo.Substring(indx2, cookieShopCartProudctInfo.IndexOf(",", indx2) - indx2).Trim(new char[] { '\"' });
                              itemParam = itemParam == "null" ? string.Empty : itemParam;
                          }
                          indx = cookieShopCartProudctInfo.IndexOf("\"Quantity\"");
                          if (indx >= 0) {
                              indx2 = indx + "\"Quantity\"".Length + 1;
                              itemQuantity = _Convert.StrToInt(cookieShopCartProudctInfo.Substring(indx2, cookieShopCartProudctInfo.IndexOf(",", indx2) - indx2), 0);
                          }
                          indx = cookieShopCartProudctInfo.IndexOf("\"CustomizedDesc\"");
                          if (indx >= 0) {
                              indx2 = indx + "\"CustomizedDesc\"".Length + 1;
                              itemCustomizedDesc = cookieShopCartProudctInfo.Substring(indx2, cookieShopCartProudctInfo.IndexOf(",", indx2) - indx2).Trim(new char[] { '\"' });
                              itemCustomizedDesc = itemCustomizedDesc == "null" ? string.Empty : itemCustomizedDesc;
                          }
                          indx = cookieShopCartProudctInfo.IndexOf("\"DepartmentTypeId\"");
                          if (indx >= 0) {
                              indx2 = indx + "\"DepartmentTypeId\"".Length + 1;
                              itemDepartmentTypeId = cookieShopCartProudctInfo.Substring(indx2, cookieShopCartProudctInfo.IndexOf(",", indx2) - indx2).Trim(new char[] { '\"' });
                              itemDepartmentTypeId = itemDepartmentTypeId == "null" ? string.Empty : itemDepartmentTypeId;
                          }
                          // A line with a PriceFieldDesc gets its original price from the product
                          // by that field name, and fails the whole merge with -5 if none is
                          // found; without one, PriceOrig stays -1.
                          if (!string.IsNullOrEmpty(itemPriceFrom)) {
                              itemPrice = product.GetPriceByFieldDescription(itemProductId, itemPriceFrom, out erMsg);
                              if (itemPrice < 0) {
                                  FactoryTranscation.CloseConnection(factory, true, true);
                                  payLog.Warning("获取产品价格失败,原因:" + erMsg);
                                  return -5;
                              }
                          }
                          // Customized lines must price above 0; a price of 0 or below also aborts
                          // with -5.
                          if (!string.IsNullOrEmpty(itemCustomizedDesc)) {
                              itemCustomizedPrice = product.GetCustomizedMoneyByCustomizedDesc(itemCustomizedDesc, out erMsg);
                              if (itemCustomizedPrice <= 0) {
                                  FactoryTranscation.CloseConnection(factory, true, true);
                                  payLog.Warning("获取产品价格失败,原因:" + erMsg);
                                  return -5;
                              }
                          }
                          // The cookie's SwapIntegral is never kept. For buyType 2, or when the
                          // option read above is on, it is recomputed as the product's
                          // SwapIntegral times quantity, e.g. 30 × 2 = 60; otherwise it is 0.
                          if (buyType == 2 || isSwapIntegral) {
                              DataRow dr = product.GetProductByLineId(itemProductId, out erMsg);
                              if (dr == null) {
                                  FactoryTranscation.CloseConnection(factory, true, true);
                                  payLog.Warning("获取产品信息失败,原因:" + erMsg);
                                  return -5;
                              }
                              itemIntegral = _Convert.StrToInt(dr["SwapIntegral"].ToString(), 0) * itemQuantity;
                          }
                          else {
                              itemIntegral = 0;
                          }
                          // CustomizedMoney is stored as text, and is empty when there is no
                          // positive customized price.
                          status = shop.InsertOrderDetail(new Factory.FieldCollect("ProductId", "Quantity", "Params", "ParamsIds", "OrderId", "Description", "PriceOrig", "OrigPriceFrom", "SwapIntegral", "CustomizedDesc", "CustomizedMoney", "DepartmentTypeId"), new Factory.FieldValueCollect(itemProductId, itemQuantity, itemParam, itemParamsIds, shopCartId, itemDesc, itemPrice, itemPriceFrom, itemIntegral, itemCustomizedDesc, itemCustomizedPrice > 0 ? itemCustomizedPrice + "" : "", itemDepartmentTypeId), out erMsg);
                          // A failed detail insert stops the merge with -6 and closes the
                          // transaction on the failure path, so lines already merged from the
                          // cookie are not committed.
                          if (status < 0) {
                              FactoryTranscation.CloseConnection(factory, true, true);
                              payLog.Warning("添加至会员购物车失败,原因:" + erMsg);
                              return -6;
                          }
                      }
                      //用完后把cookie清理了
                      SitePublicFunction.DelCookie("ShopCart" + (orderType) + (buyType));
                  }       
                      
                  // The requested product is added only when productID is above 0, so a call with
                  // 0 just merges the cookie cart.
                  if (productID > 0) {
              
                      double pricseOrig = -1;
                      int itemIntegral = 0;
                      // Same pricing and integral rules as the cookie items, but a missing product
                      // here returns -6 instead of -5, and an empty erMsg falls back to the
                      // NoProductInfo message.
                      if (!string.IsNullOrEmpty(origPriceDescription)) {
                          pricseOrig = product.GetPriceByFieldDescription(productID, origPriceDescription, out erMsg);
                          if (pricseOrig < 0) {
                              FactoryTranscation.CloseConnection(factory, true, true);
                              if (string.IsNullOrEmpty(erMsg))
                                  erMsg = SitePublicFunction.BuildReturnMsg((int)MessagesReturnValue.NoProductInfo);
                              payLog.Warning("添加至会员购物车失败,原因:" + erMsg);
                              return -5;
                          }
                      }
          
                      double customizedPrice = -1;
                      if (!string.IsNullOrEmpty(customizedDesc)) {
                          customizedPrice = product.GetCustomizedMoneyByCustomizedDesc(customizedDesc, out erMsg);
                          if (customizedPrice <= 0) {
                              FactoryTranscation.CloseConnection(factory, true, true);
                              if (string.IsNullOrEmpty(erMsg))
                                  erMsg = SitePublicFunction.BuildReturnMsg((int)MessagesReturnValue.NoProductInfo);
                              payLog.Warning("添加至会员购物车失败,原因:" + erMsg);
                              return -5;
                          }
                      }
          
                      DataRow dr = null;
                      if (buyType == 2 || isSwapIntegral) {
                          dr = product.GetProductByLineId(productID, out erMsg);
                          if (dr == null) {
                              FactoryTranscation.CloseConnection(factory, true, true);
                              payLog.Warning("添加至会员购物车失败,原因:" + erMsg);
                              return -6;
                          }
                          itemIntegral = _Convert.StrToInt(dr["SwapIntegral"].ToString(), 0) * quantity;
                      }
                      else {
                          itemIntegral = 0;
                      }
                  
                      status = shop.InsertOrderDetail(new Factory.FieldCollect("ProductId", "Quantity", "Params", "ParamsIds", "OrderId", "Description", "PriceOrig", "OrigPriceFrom", "SwapIntegral", "CustomizedDesc", "CustomizedMoney", "DepartmentTypeId"), new Factory.FieldValueCollect(productID, quantity, param, paramsIds, shopCartId, description, pricseOrig, origPriceDescription, itemIntegral, customizedDesc, customizedPrice > 0 ? customizedPrice + "" : "", departmentTypeId), out erMsg);
                      // UpdateOrderInfo recomputes the cart's totals, reduction, integral and
                      // points after the new line; its outputs are discarded here and only its
                      // status is returned.
                      if (status >= 0) {
                          #region 计算订单信息
                          double totalPrice = 0;
                          double reducePrice = 0;
                          int totalIntegral = 0;
                          int realPoint = 0;
                          string admin = "";
                          string manager = "";
                          status = shop.UpdateOrderInfo(shopCartId, userId, out totalPrice, out reducePrice, out admin, out manager, out totalIntegral, out realPoint, out erMsg);//购物车数量变化！更新购物车
                          if (status >= 0) {
                              // Success commits the cart creation, the cookie lines and the new
                              // line together, and returns UpdateOrderInfo's status.
                              FactoryTranscation.CloseConnection(factory, false, true);
                              return status;
                          }
                          else {
                              // A failed recalculation closes down the failure path and returns
                              // -4, logging the status and message.
                              FactoryTranscation.CloseConnection(factory, true, true);
                              payLog.Warning("04---购物车信息更新失败！,返回:" + status.ToString() + erMsg);
                              return -4; //购物车信息更新失败！
                          }
                          #endregion
                      }
                  }
                  // Reached when productID is 0 or less: the merge is committed and status
                  // returned. Status is 0 when the cookie held no items, otherwise the last
                  // InsertOrderDetail result.
                  FactoryTranscation.CloseConnection(factory, false, true);
                  return status;
              }
              /// <summary>
              /// 清空当前会员的购物车
              /// </summary>
              public bool ClearShopCart(int orderType,int buyType, out string erMsg) {
                  erMsg = string.Empty;
                  SolteVex.Site.Business.SiteFrontBaseLogic.User user = new User();
                  long userId = user.IsLogined();
                  // For a member, the cart is the first order with Status 0 for this user and
                  // orderType. Swap-integral buying is told apart by PayType 2, the column
                  // IntoShopCart2 fills with buyType.
                  if (userId > 0) {
                      SolteVex.Site.Business.SiteFrontBaseLogic.Order order = new Order();
                      string condition2 = buyType == (int)BuyType.SwapIntegral ? " and PayType=2" : " and PayType<>2";
                      DataTable orderDt = order.GetOrderyByCondition("[Status] = 0 and UserId = " + userId + " and OrderType="+orderType+condition2, 0, 1, out erMsg);
                      // No open cart is not an error: the method still returns true.
                      if (orderDt == null || orderDt.Rows.Count == 0) {
                          return true;
                      }
                      // The first column of the row is taken as the order id passed to
                      // DeleteOrderByLineId.
                      if (!order.DeleteOrderByLineId(_Convert.StrToLong(orderDt.Rows[0][0].ToString(), -1), out erMsg)) {
                          return false;
                      }
                      return true;
                  }

                  // Visitors have no cart row to delete, so only DelCookie is called and true is
                  // returned.
                  SitePublicFunction.DelCookie("ShopCart" + (orderType) + (buyType));
                  return true;
              }
              /// <summary>
              /// 取消订单
              /// </summary>
              public bool CancelOrder(string orderNo, out string erMsg) {
                  orderNo = Utility.FilteSqlInfusion(orderNo);
                  erMsg = string.Empty;
                  // An order number that is empty after filtering gets NoOrderInfo.
                  if (string.IsNullOrEmpty(orderNo)) {
                      erMsg = SitePublicFunction.BuildReturnMsg((int)MessagesReturnValue.NoOrderInfo);
                      return false;
                  }
                  SolteVex.Site.Business.SiteFrontBaseLogic.User user = new User();
                  long userId = user.IsLogined();
                  // Without a login the result is NoPermissionUserId.
                  if (userId <= 0) {
                      erMsg = SitePublicFunction.BuildReturnMsg((int)MessagesReturnValue.NoPermissionUserId);
                      return false;
                  }
                  SolteVex.Site.Business.SiteFrontBaseLogic.Order order = new Order();
                  // The order is matched on both OrderNo and the logged-in UserId, so a member can
                  // only cancel an order of their own; quotes in orderNo are doubled for the SQL
                  // text.
                  DataTable orderDt = order.GetOrderyByCondition("OrderNo='" + orderNo.Replace("'", "''") + "' and UserId = " + userId, 0, 0, out erMsg);
                  // A query error returns false with the error text kept in erMsg.
                  if (!string.IsNullOrEmpty(erMsg)) {
                      return false;
                  }
                  if (orderDt == null || orderDt.Rows.Count == 0) {
                      // No matching order, including another member's order number, reports
                      // IsNoHaveProductInfo.
                      erMsg = SitePublicFunction.BuildReturnMsg((int)MessagesReturnValue.IsNoHaveProductInfo);
                      return false;
                  }
                  // Cancellation is allowed only while Status is at most WaitingPay; an unreadable
                  // status is taken as 2 for the comparison.
                  if (_Convert.StrToInt(orderDt.Rows[0]["Status"].ToString(), 2) > (int)SitePublicEnum.OrderStatus.WaitingPay) {
                      erMsg = SitePublicFunction.BuildReturnMsg((int)MessagesReturnValue.IsNoCancelOrder);
                      return false;
                  }
                  // Cancelling deletes the order row through DeleteOrderByLineId rather than
                  // setting a cancelled status.
                  if (!order.DeleteOrderByLineId(_Convert.StrToLong(orderDt.Rows[0]["Id"].ToString(), 0), out erMsg)) {
                      return false;
                  }
                  return true;
              }
        }
    }
}
