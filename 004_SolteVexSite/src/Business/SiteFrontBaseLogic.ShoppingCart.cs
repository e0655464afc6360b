/*
 * Maintains a shopper's open order, which acts as the cart. It recalculates each detail line's
 * price, points and prepaid amount, adds new lines or merges them into existing ones, credits
 * rebate money to the business user on each product, and finds the open order for a user. Every
 * method that touches the database opens a Shove factory through FactoryTranscation.OpenConnection
 * and builds its Order, Proudct and EBOption helpers on that same factory, so they share one
 * connection. Every failure path closes it with the third CloseConnection argument true, and every
 * success path with it false. EBOption settings, read by numeric id, decide which pricing, points,
 * prepaid and rebate rules apply.
 */
using System;
using System.IO;
using System.Data;
using System.Web;
using Shove;
using Shove._Web;
using SolteVex.Site.Log;

namespace SolteVex.Site.Business {
	public partial class SiteFrontBaseLogic {
		#region 购物车类
		public partial class ShoppingCart {
			#region 函数
			/// <summary>
			/// 更新订单的总金额，总重量 等
			/// </summary>
			/// <param name="orderId">订单Id</param>
			/// <param name="userId">会员Id</param>
			/// <param name="orderTotalMoney">product表的Price字段合计</param>
			/// <param name="orderTotalWeight">计重商品合计</param>
			/// <param name="detailProductIds">购物车详情表中商品Id合计</param>
			/// <param name="quantities">购物车详情表中商品数量合计</param>
			/// <param name="swapTotallIntegral">可换购总积分</param>
			/// <param name="giveTotallIntegral">赠送总积分</param>
			/// <param name="totalPrepaidAmount">可预付总金额</param>
			/// <param name="erMsg">错误信息</param>
			/// <returns>小于0:失败，>0:成功</returns>
			public virtual int UpdateOrderInfo(long orderId, long userId, out double orderTotalMoney, out double orderTotalWeight, out string detailProductIds, out string quantities, out int swapTotallIntegral, out int giveTotallIntegral, out double totalPrepaidAmount, out string erMsg) {
				erMsg = string.Empty;
				OnlinePayLog.Create("ShopCart");
				// The connection is opened with true here rather than with _isOpenTransaction, and
				// the helpers below are all built on f, so their queries and updates share this
				// connection.
				Shove.DatabaseFactory.Factory f = FactoryTranscation.OpenConnection(_factory, true);
				Order order = new Order(f, true);
				Proudct product = new Proudct(f, true);
				EBOption option = new EBOption(f, true);
				// Option 11034 is parsed as a boolean and falls back to false when unparsable.
				// When true, swap points are computed for every line whatever the pay type.
				bool isVip = _Convert.StrToBool(option.GetEBOptionValueById(11034, out erMsg), false);

				// Every out value is set before the first early return, so a caller that gets a
				// negative code still sees zero totals and empty lists.
				orderTotalMoney = 0;
				orderTotalWeight = 0;
				swapTotallIntegral = 0;
				giveTotallIntegral = 0;
				detailProductIds = string.Empty;
				quantities = string.Empty;
				totalPrepaidAmount = 0;
				// -20 is returned when the detail query reports an error, or when the final order
				// update is skipped or fails.
				int execReturnValue = -20;

				DataTable orderTable = order.QueryByCondition("Id=" + orderId, out erMsg);
				if (orderTable == null || orderTable.Rows.Count == 0) {
					FactoryTranscation.CloseConnection(f, this._isOpenTransaction, true, true);
					return -21;
				}

				// PayType "2" gives priceTakeType 2, and any other value, including empty, gives
				// 1. This value is fixed for the whole order and controls both points branches in
				// the loop.
				int priceTakeType = orderTable.Rows[0]["PayType"].ToString() == "2" ? 2 : 1;

				DataTable detailTable = order.QueryDetailByCondition("OrderId = " + orderId, out erMsg);
				// The error message is checked before the row count, so a failed query returns -20
				// instead of being treated as an empty cart.
				if (!string.IsNullOrEmpty(erMsg)) {
					FactoryTranscation.CloseConnection(f, this._isOpenTransaction, true, true);
					return execReturnValue;
				}
				// An order with no detail lines is deleted, but only when it belongs to userId.
				// The Delete count is returned as a success, for example 1 when order 500 of user
				// 7 is removed and 0 when no row matched that user.
				if (detailTable == null || detailTable.Rows.Count <= 0) {
					execReturnValue = (int)f.Delete("F8_Orders", "Id = " + orderId + " and UserId =" + userId);
					if (execReturnValue < 0) {
                    	FactoryTranscation.CloseConnection(f, this._isOpenTransaction, true, true);
						return -21;
					}
					FactoryTranscation.CloseConnection(f, this._isOpenTransaction, false, true);
					return execReturnValue;
				}

			string productNames = string.Empty;
			double unitPrice;
			double subTotalMoney;
			int subTotalIntegral;
			long productId;
			int quantity;
			double origPrice = 0;
			double discount = 1;
			int detailSwapTotalIntegral = 0;	// 当前记录换购商品总积分
			int detailGiveTotalIntegral = 0;	// 当前记录赠送的总积分
			double perPrepaidAmount = 0;

			DataRow productRow;

			foreach(DataRow detailRow in detailTable.Rows) {
				// An unparsable ProductId becomes -1 and an unparsable Quantity becomes 0, which
				// makes the line's subtotal 0 apart from any customized money.
				productId = _Convert.StrToLong(detailRow["ProductId"].ToString(), -1);
				quantity = _Convert.StrToInt(detailRow["Quantity"].ToString(), 0);
				// The price is requested for this row's quantity. origPrice and discount come back
				// with it, and later steps reuse them.
				unitPrice = product.GetProductPriceByProductId(productId, quantity, out origPrice, out discount, out erMsg);
        
        		if (!string.IsNullOrEmpty(erMsg)) {
					// Only the code before the first comma of the message is compared. Code 30001
					// removes this detail line and skips it, so it adds nothing to any total. Any
					// other error, or a failed removal, returns -1.
					if (erMsg.Split(new char[]{','})[0] == "30001") {
        				if (!order.DeleteOrderDetailByCondition("OrderId = " + orderId + " and ProductId=" + productId, out erMsg)) {
							FactoryTranscation.CloseConnection(f, this._isOpenTransaction, true, true);
							return -1;
        				} else {
        					continue;
        				}
					} else {
						FactoryTranscation.CloseConnection(f, this._isOpenTransaction, true, true);
						return -1;
					}
        		}

				// When OrigPriceFrom names a price field, the original price is read from that
				// field and the discount is applied again. For example, 80 with discount 0.9 gives
				// a unit price of 72. A negative result returns -15.
				if (!string.IsNullOrEmpty(detailRow["OrigPriceFrom"].ToString())) {
					origPrice = product.GetPriceByFieldDescription(productId, detailRow["OrigPriceFrom"].ToString(), out erMsg);
					if (origPrice < 0) {
						FactoryTranscation.CloseConnection(f, this._isOpenTransaction, true, true);
						return -15;
					}
					unitPrice = origPrice * discount;
				}

				// Customized money counts only when CustomizedDesc is non-empty. It is added once
				// per line, not per unit: unit 72, quantity 3 and customized 10 give 226.
				double customizedMoney = 0;
				if (!string.IsNullOrEmpty(detailRow["CustomizedDesc"].ToString())) {
					customizedMoney = _Convert.StrToDouble(detailRow["CustomizedMoney"].ToString(), 0);
				}

				subTotalMoney = unitPrice * quantity + customizedMoney;
				
				productRow = product.GetProductByLineId(productId, out erMsg);
				// Swap points are per unit times quantity: SwapIntegral 50 with quantity 3 gives
				// 150. A missing product row fails only inside this branch.
				if (priceTakeType == 2 || isVip) {
					if (productRow == null) {
						FactoryTranscation.CloseConnection(f, this._isOpenTransaction, true, true);
						return -15;
					}
					detailSwapTotalIntegral = _Convert.StrToInt(productRow["SwapIntegral"].ToString(), 0) * quantity;
				} else {
					detailSwapTotalIntegral = 0;
				}
				// Because priceTakeType is the same for every row, detailGiveTotalIntegral keeps
				// its initial 0 on every row of a pay type 2 order.
				if (priceTakeType != 2) {
					detailGiveTotalIntegral = _Convert.StrToInt(productRow["Integral"].ToString(), 0) * quantity;
				}

				double prepaidAmount = 0;
				// Option 11156 is read again for each row. Only the value "1" enables prepaid
				// amounts, which are the product's PrepaidAmount times quantity, added to the
				// order total.
				if (option.GetEBOptionValueById(11156, out erMsg) == "1") {
					prepaidAmount = _Convert.StrToDouble(productRow["PrepaidAmount"].ToString(), 0) * quantity;
					totalPrepaidAmount = totalPrepaidAmount + prepaidAmount;
				}

				// The recomputed prices, subtotal and points are written back to this detail row.
				// A zero prepaid amount is stored as an empty string, and a failed write returns
				// -14.
				if (!order.UpdateDetailByCondition(
					new Shove.DatabaseFactory.Factory.FieldCollect(new string[]{"PriceOrig", "Discount", "PriceVip", "ActualPrice", "Integral", "SwapIntegral", "PrepaidAmount"}),
					new Shove.DatabaseFactory.Factory.FieldValueCollect(new object[] { origPrice, discount, unitPrice, subTotalMoney, detailGiveTotalIntegral, detailSwapTotalIntegral, prepaidAmount > 0 ? prepaidAmount.ToString() : "" }),
					"Id=" + detailRow["Id"].ToString(), out erMsg)) 
				{
					FactoryTranscation.CloseConnection(f, this._isOpenTransaction, true, true);
					return -14;
				}

				//单商品总重量
				orderTotalWeight += _Convert.StrToDouble(detailRow["Weight"].ToString(), 0);
				//换购总积分
				swapTotallIntegral += detailSwapTotalIntegral;
				//赠送总积分
				giveTotallIntegral += detailGiveTotalIntegral;
				//购物车细节商品名称
				productNames += detailRow["ProductName"].ToString() + ",";
				//购物车中商品Id
				detailProductIds += detailRow["ProductId"].ToString() + ",";
				//购物车中商品数量合计
				quantities += detailRow["Quantity"].ToString() + ",";
				// The order total sums line subtotals including customized money. The weight added
				// above is the stored line weight, which InsertOrderDetail already multiplied by
				// quantity.
				orderTotalMoney += subTotalMoney;
			}

			// The lists are built with a trailing comma and trimmed here, so "12,15," becomes
			// "12,15".
			detailProductIds = detailProductIds.Trim(',');
			productNames = productNames.Trim(',');
			quantities = quantities.Trim(',');
			
			// If every line was removed under code 30001, no ids remain, the order row is not
			// updated, and -20 is returned. The update is also limited to rows owned by userId.
			if (detailProductIds.Length > 0) {
				if (order.UpdateByCondition(
					new Shove.DatabaseFactory.Factory.FieldCollect(new string[]{"TotalMoney", "TotalWeight", "ProductNames", "TotalPrepaidAmount"}), 
					new Shove.DatabaseFactory.Factory.FieldValueCollect(new object[] { orderTotalMoney, orderTotalWeight, productNames, totalPrepaidAmount > 0 ? totalPrepaidAmount.ToString() : "" }), 
					"Id = " + orderId + " and UserId = " + userId, out erMsg)) 
				{
					FactoryTranscation.CloseConnection(f, this._isOpenTransaction, false, true);
					return 1;
				}
			}
		
			// Reached when no ids remain or the order update failed; both close with the failure
			// flag.
			FactoryTranscation.CloseConnection(f, this._isOpenTransaction, true, true);
			return execReturnValue;
			}
			
			/// <summary>
			/// 更新订单的总金额，总重量 等
			/// </summary>
			/// <param name="orderId">订单Id</param>
			/// <param name="userId">会员Id</param>
			/// <param name="orderTotalMoney">product表的Price字段合计</param>
			/// <param name="orderTotalWeight">计重商品合计</param>
			/// <param name="detailProductIds">购物车详情表中商品Id合计</param>
			/// <param name="quantities">购物车详情表中商品数量合计</param>
			/// <param name="swapTotallIntegral">可换购总积分</param>
			/// <param name="giveTotallIntegral">赠送总积分</param>
			/// <param name="erMsg">错误信息</param>
			/// <returns>小于0:失败，>0:成功</returns>
			public virtual int UpdateOrderInfo(long orderId, long userId, out double orderTotalMoney, out double orderTotalWeight, out string detailProductIds, out string quantities, out int swapTotallIntegral, out int giveTotallIntegral, out string erMsg) {
				// This overload calls the full version and discards the prepaid total; the
				// database rows are still updated with it.
				double totalPrepaidAmount = 0;
				return UpdateOrderInfo(orderId, userId, out orderTotalMoney, out orderTotalWeight, out detailProductIds, out quantities, out swapTotallIntegral, out giveTotallIntegral, out totalPrepaidAmount, out erMsg);
			}

			/// <summary>
			/// 分润
			/// </summary>
			/// <param name="orderId">订单Id</param>
			/// <param name="erMsg">错误信息</param>
			/// <returns>分润成功/失败</returns>
			public virtual bool Rebate(long orderId, out string erMsg) {
				erMsg = string.Empty;
				bool result = false;

				double rebateMoney = 0;

				// The log is used only for the warnings written on the failure paths below.
				OnlinePayLog log = OnlinePayLog.Create("Ajax.ShopCart");

				Shove.DatabaseFactory.Factory f = FactoryTranscation.OpenConnection(_factory, true);

				// This EBOption is built without the factory, unlike the helpers created on f
				// below.
				EBOption option = new EBOption();
				// 是否启用分润功能
				if (_Convert.StrToInt(option.GetEBOptionValueById(11103, out erMsg), 0) != 1) {
					FactoryTranscation.CloseConnection(f, _isOpenTransaction, false, true);
					return true;
				}

				// A mode of zero, a negative mode, or an unparsable mode (-1) also returns true
				// without changes. Modes 1 to 3 are handled by GetRebasteMoney.
				int rebateMode = _Convert.StrToInt(option.GetEBOptionValueById(11100, out erMsg), -1);
				if (rebateMode <= 0) {
					FactoryTranscation.CloseConnection(f, _isOpenTransaction, false, true);
					return true;
				}

				Order order = new Order(f, true);

				// An order with no detail lines has nothing to share out and returns true.
				DataTable orderDetail = order.QueryDetailByCondition("OrderId = " + orderId, out erMsg);
				if (orderDetail == null || orderDetail.Rows.Count == 0) {
					FactoryTranscation.CloseConnection(f, _isOpenTransaction, false, true);
					return true;
				}

				ShoppingCart cart = new ShoppingCart(f, true);
				Proudct product = new Proudct(f, true);

				DataTable productTable;

				try {
					// The rebate is computed from the line's ActualPrice, which is the whole line
					// subtotal, and its quantity. For example, mode 1 with rate 5 on ActualPrice
					// 226 gives 11.3.
					foreach (DataRow row in orderDetail.Rows) {
						// 计算分润金额
						rebateMoney = cart.GetRebasteMoney(_Convert.StrToDouble(row["ActualPrice"].ToString(), 0), _Convert.StrToInt(row["Quantity"].ToString(), 0));

						// Lines whose rebate is zero are skipped entirely: no detail update and no
						// balance change.
						if (rebateMoney > 0) {
							// 修改订单分润金额
							result = order.UpdateDetailByCondition(
								new Shove.DatabaseFactory.Factory.FieldCollect(new string[]{"RebateMoney"}),
								new Shove.DatabaseFactory.Factory.FieldValueCollect(new object[] { rebateMoney }),
								"Id=" + row["Id"].ToString(), out erMsg);
							// The first failed detail update stops the loop, closes with the
							// failure flag and returns false.
							if (!result) {
								FactoryTranscation.CloseConnection(f, _isOpenTransaction, true, true);
								log.Warning("修改订单分润失败");
								erMsg = "分润失败";
								return false;
							}

							// 查商品业务员Id
							productTable = f.Open("T_Products", new Shove.DatabaseFactory.Factory.FieldCollect(new string[] { "BusinessId" }), "Id=" + row["ProductId"].ToString(), "", 0, 0);
							// If the product row is missing or its BusinessId is not above 0, the
							// rebate stays recorded on the detail line but no balance is credited.
							if (productTable != null && productTable.Rows.Count > 0) {
								if (_Convert.StrToLong(productTable.Rows[0]["BusinessId"].ToString(), 0) > 0) {
									// 更新会员账户金额
									result = f.Update(
										"T_Users",
										new Shove.DatabaseFactory.Factory.FieldCollect(new string[] { "Balance" }),
										new Shove.DatabaseFactory.Factory.FieldValueCollect(new object[] { new Shove.DatabaseFactory.Factory.FieldValueCalculate("Balance", "case when Balance is null then " + rebateMoney + " else Balance + " + rebateMoney + " end") }),
										"Id = " + productTable.Rows[0]["BusinessId"].ToString()) > 0;
									// The balance is raised inside SQL, and a null balance is
									// treated as 0. Success needs at least one affected row, so a
									// BusinessId with no matching user fails the whole rebate.
									if (!result) {
										FactoryTranscation.CloseConnection(f, _isOpenTransaction, true, true);
										log.Warning("更改会员分润金额失败");
										erMsg = "更改会员分润金额失败";
										return false;
									}

									// 写入分润明细
									result = f.Insert("F8_UserDetails",
										new Shove.DatabaseFactory.Factory.FieldCollect(new string[] { "UserId", "OrderId", "DateTime", "OperType", "Money", "Description" }),
										new Shove.DatabaseFactory.Factory.FieldValueCollect(new object[] { _Convert.StrToLong(productTable.Rows[0]["BusinessId"].ToString(), 0), orderId, SitePublicFunction.FormatDateTimeToString(DateTime.Now), 104, rebateMoney, "分润来源订单:" + orderId })) < 1;
									// Here result is true when the insert reported fewer than 1
									// row, so this branch is the failure path for writing the
									// entry with OperType 104.
									if (result) {
										FactoryTranscation.CloseConnection(f, _isOpenTransaction, true, true);
										log.Warning("写入分润明细失败");
										erMsg = "写入分润明细失败";
										return false;
									}
								}
							}
						}
					}
				} catch(Exception ex) {
					// Any exception closes with the failure flag, is recorded, and is returned in
					// erMsg as full exception text.
					FactoryTranscation.CloseConnection(f, _isOpenTransaction, true, true);
					SitePublicFunction.RecordError(ex);
					erMsg = ex.ToString();
					return false;
				}

				FactoryTranscation.CloseConnection(f, _isOpenTransaction, false, true);
				return true;
			}

			/// <summary>
			/// 计算商品购买的反润金额
			/// </summary>
			/// <param name="productMoney">商品的单价</param>
			/// <param name="productQuantity">商品数量</param>
			/// <returns></returns>
			public virtual double GetRebasteMoney(double productMoney, int productQuantity) {
				string erMsg = string.Empty;
				double msg = 0;

				EBOption option = new EBOption();
				// The mode is read again from option 11100 here, so this method also works on its
				// own. Any mode other than 1, 2 or 3 returns 0.
				int rebateMode = _Convert.StrToInt(option.GetEBOptionValueById(11100, out erMsg), -1);
				if (rebateMode == 1 || rebateMode == 2) {
					// Option 11101 supplies the rate for modes 1 and 2, with 0 when unparsable.
					double formulaValue = _Convert.StrToDouble(option.GetEBOptionValueById(11101, out erMsg), 0);
					if (rebateMode == 1) {
						// Mode 1 is a percentage of productMoney: 226 at 5 gives 11.3. Mode 2,
						// below, is a fixed amount per unit: 2.5 times quantity 3 gives 7.5.
						msg = productMoney * formulaValue / 100;
					} else {
						msg = formulaValue * productQuantity;
					}
				} else if (rebateMode == 3) {
					// Mode 3 uses the quantity rule string in option 11102. An empty rule means no
					// rebate.
					string rebateRule = option.GetEBOptionValueById(11102, out erMsg).ToString();
					if (string.IsNullOrEmpty(rebateRule)) {
						return 0;
					}

					// Entries are separated by '|', with empty ones dropped, and each entry is
					// read as min,max,money. Each entry must have at least three comma-separated
					// parts, and parts that cannot be parsed become 0.
					string[] rebateRules = rebateRule.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
					DataTable rangeTable = new DataTable();
					rangeTable.Columns.Add("MinQuantity", typeof(int));
					rangeTable.Columns.Add("MaxQuantity", typeof(int));
					rangeTable.Columns.Add("RebateMoney", typeof(double));

					foreach (string rule in rebateRules) {
						string[] ranges = rule.Split(',');
						DataRow rangeRow = rangeTable.NewRow();
						rangeRow["MinQuantity"] = _Convert.StrToInt(ranges[0], 0);
						rangeRow["MaxQuantity"] = _Convert.StrToInt(ranges[1], 0);
						rangeRow["RebateMoney"] = _Convert.StrToDouble(ranges[2], 0);
						rangeTable.Rows.Add(rangeRow);
					}
					rangeTable.AcceptChanges();

					// Both bounds are inclusive and only the first matching range is used. With
					// "1,5,2|6,10,1.5" and quantity 7, the second range matches, giving 1.5 × 7 =
					// 10.5. No match leaves the result 0.
					DataRow[] matchedRows = rangeTable.Select("MinQuantity <= " + productQuantity + " and  MaxQuantity >= " + productQuantity);
					if (matchedRows.Length > 0) {
						msg = _Convert.StrToDouble(matchedRows[0]["RebateMoney"].ToString(), 0) * productQuantity;
					}
				}

				return msg;
			}

			/// <summary>
			/// 向数据库插入订单商品的细目
			/// </summary>
			/// <param name="fields">要插入的字段collection</param>
			/// <param name="values">要插入的值collection</param>
			/// <param name="erMsg">错误信息输出</param>		
			/// <returns>0:成功，-1:产品价格模块异常，-2:传入...，-3:订单项获取异常，-4:订单更新失败</returns>
			public virtual int InsertOrderDetail(Shove.DatabaseFactory.Factory.FieldCollect fields, Shove.DatabaseFactory.Factory.FieldValueCollect values, out string erMsg) {
				erMsg = string.Empty;
				double origPrice = 0;
				double unitPrice = 0;
				double subTotalMoney = 0;
				long productId = -1;
				int quantity = 0;
				string param = string.Empty;
				long orderId = -1;
				double discount = 1;
				// A priceOrig of -1 means no caller price was given. Only a supplied value of 0 or
				// more overrides the catalogue price.
				double priceOrig = -1;
				string origPriceFrom = string.Empty;
				string customizedDesc = string.Empty;
				// A customizedMoney of -1 means none was given. Only values above 0 are ever added
				// to a subtotal or stored.
				double customizedMoney = -1;
				string departmentTypeId = string.Empty;

				// Field names are matched without regard to case and with or without brackets. If
				// a field appears twice, the later value wins.
				for (int i = 0; i < fields.Count; i++) {
					if (fields[i].ToLower() == "orderid" || fields[i].ToLower() == "[orderid]") {
						orderId = _Convert.StrToLong(values[i].ToString(), -1);
					} else if (fields[i].ToLower() == "productid" || fields[i].ToLower() == "[productid]") {
						productId = _Convert.StrToLong(values[i].ToString(), -1);
					} else if (fields[i].ToString().ToLower() == "quantity" || fields[i].ToString().ToLower() == "[quantity]") {
						quantity = _Convert.StrToInt(values[i].ToString(), 0);
					} else if (fields[i].ToString().ToLower() == "params" || fields[i].ToString().ToLower() == "[params]") {
						param = values[i].ToString();
					} else if (fields[i].ToString().ToLower() == "priceorig" || fields[i].ToString().ToLower() == "[priceorig]") {
						priceOrig = _Convert.StrToDouble(values[i].ToString(), -1);
					} else if (fields[i].ToString().ToLower() == "origpricefrom" || fields[i].ToString().ToLower() == "[origpricefrom]") {
						origPriceFrom = values[i].ToString();
					} else if (fields[i].ToString().ToLower() == "customizeddesc" || fields[i].ToString().ToLower() == "[customizeddesc]") {
						customizedDesc = values[i].ToString();
					} else if (fields[i].ToString().ToLower() == "customizedmoney" || fields[i].ToString().ToLower() == "[customizedmoney]") {
						customizedMoney = _Convert.StrToDouble(values[i] + "", -1);
					} else if (fields[i].ToString().ToLower() == "departmenttypeid" || fields[i].ToString().ToLower() == "[departmenttypeid]") {
						departmentTypeId = values[i].ToString();
					}
				}
				
				// The fields read above, and others that come from product data, are removed so
				// the insert adds them back from the catalogue. OrigPriceFrom and the key fields
				// stay in the caller's list.
				SitePublicFunction.RemoveFields(ref fields, ref values, "ProductCode,ProductName,ProductPic,Weight,Integral,BindProducts,PriceOrig,PriceVip,ActualPrice,Discount,customizeddesc,customizedmoney,departmenttypeid");
				
				// Missing ids are rejected with -2 before any connection is opened.
				if (productId == -1 || orderId == -1) {
					erMsg = SitePublicFunction.BuildReturnMsg(20014, new string[] { });
					return -2;//订单号、产品Id不合法
				}
				// Lines are matched on Params too. An empty value matches empty or null, and
				// single quotes are doubled, so "red" becomes " and [Params]='red'".
				param = string.IsNullOrEmpty(param) ? " and ([Params]='' or [Params] is null)" : " and [Params]='" + param.Replace("'", "''") + "'";

				Shove.DatabaseFactory.Factory f = FactoryTranscation.OpenConnection(_factory, this._isOpenTransaction);
				Order order = new Order(f, this._isOpenTransaction);
				Proudct product = new Proudct(f, this._isOpenTransaction);
				EBOption option = new EBOption(f, this._isOpenTransaction);

				string prepaidAmount = option.GetEBOptionValueById(11156, out erMsg);
				
				// erMsg is overwritten by each option read, so this check sees only the result of
				// the 11033 read.
				bool isVipDiscount = _Convert.StrToBool(option.GetEBOptionValueById(11033, out erMsg), false);
				if (!string.IsNullOrEmpty(erMsg)) {
					FactoryTranscation.CloseConnection(f, this._isOpenTransaction, true, this._isOpenTransaction);
					return -3;//获取EB参数失败
				}
				
				// An existing line with the same order, product and Params means the new quantity
				// is merged into it; otherwise a new row is inserted.
				DataTable dt = order.QueryDetailByCondition("[OrderId] = " + orderId + " and [ProductId] = " + productId + param, out erMsg);
				if (!string.IsNullOrEmpty(erMsg)) {
					FactoryTranscation.CloseConnection(f, this._isOpenTransaction, true, this._isOpenTransaction);
					return -3;//获取订单项失败
				}

				DataRow productRow = product.GetProductByLineId(productId, out erMsg);

				if ((dt == null || dt.Rows.Count <= 0)) {
					unitPrice = product.GetProductPriceByProductId(productId, quantity, out origPrice, out discount, out erMsg);
					if (!string.IsNullOrEmpty(erMsg)) {
						FactoryTranscation.CloseConnection(f, this._isOpenTransaction, true, this._isOpenTransaction);
						return -1;
					}
					
					// A supplied priceOrig replaces the catalogue original price, and the discount
					// is applied to it.
					if (priceOrig >= 0) {
						origPrice = priceOrig;
						unitPrice = origPrice * discount;
					}

					if (customizedMoney > 0) {
						subTotalMoney = customizedMoney + unitPrice * quantity;
					} else {
						subTotalMoney = unitPrice * quantity;
					}

					int ret = -20;
					try {

						if (productRow == null) {
							FactoryTranscation.CloseConnection(f, this._isOpenTransaction, true, this._isOpenTransaction);
							return ret;//获取产品Id对应的记录不存在
						}

						if (!string.IsNullOrEmpty(erMsg)) {
							FactoryTranscation.CloseConnection(f, this._isOpenTransaction, true, this._isOpenTransaction);
							return ret;//获取产品Id对应的商品名字/图片时产品记录不存在
						}

						// These names must stay in the same order as the values added below.
						// Weight and Integral are multiplied by quantity, ProductName is taken
						// from AliaName, and non-positive customized money is stored as an empty
						// string.
						fields.Add(new string[]{"ProductCode", "ProductName", "ProductPic", "Weight", "Integral", "BindProducts", "PriceOrig", "PriceVip", "ActualPrice", "Discount", "CustomizedDesc", "CustomizedMoney", "DepartmentTypeId"});
						values.Add(productRow["ProductCode"].ToString());
						values.Add(productRow["AliaName"].ToString());
						values.Add(productRow["SmallImageUrl"].ToString());
						values.Add(_Convert.StrToDouble(productRow["Weight"].ToString(), 0) * quantity);
						values.Add(_Convert.StrToInt(productRow["Integral"].ToString(), 0) * quantity);
						values.Add(productRow["BindProducts"].ToString());
						values.Add(origPrice);
						values.Add(unitPrice);
						values.Add(subTotalMoney);
						values.Add(discount);
						values.Add(customizedDesc);
						if (customizedMoney > 0) {
							values.Add(customizedMoney);
						} else {
							values.Add("");
						}
						values.Add(departmentTypeId);

						// The PrepaidAmount column is added only when option 11156 is "1". The
						// per-unit value is stored here, and UpdateOrderInfo later rewrites it
						// multiplied by quantity.
						if (prepaidAmount == "1") {
							fields.Add("PrepaidAmount");
							values.Add(_Convert.StrToDouble(productRow["PrepaidAmount"].ToString(), 0));
						}

						// 订单细目表
						if (f.Insert("F8_OrderDetails", fields, values) < 0) {
							erMsg = SitePublicFunction.BuildReturnMsg(20015, new string[] { });
							FactoryTranscation.CloseConnection(f, this._isOpenTransaction, true, this._isOpenTransaction);
							return ret;//创建订单细节中失败
						}
					}
					catch (Exception ex) {
						FactoryTranscation.CloseConnection(f, this._isOpenTransaction, true, this._isOpenTransaction);
						erMsg = ex.ToString();
						SitePublicFunction.RecordError(ex);
						return ret;//创建订单细节中异常
					}
				}
				else {
					// The merge prices the combined quantity, so an existing 2 plus a new 3 is
					// priced as 5.
					quantity = quantity + _Convert.StrToInt(dt.Rows[0]["Quantity"].ToString(), 0);
					unitPrice = product.GetProductPriceByProductId(productId, quantity, out origPrice, out discount, out erMsg);
					if (!string.IsNullOrEmpty(erMsg)) {
						FactoryTranscation.CloseConnection(f, this._isOpenTransaction, true, this._isOpenTransaction);
						return -1;
					}

					if (priceOrig >= 0) {
						origPrice = priceOrig;
						unitPrice = origPrice * discount;
					}

					if (customizedMoney > 0) {
						subTotalMoney = customizedMoney + unitPrice * quantity;
					} else {
						subTotalMoney = unitPrice * quantity;
					}

					double prepaidAmountValue = 0;
					if (prepaidAmount == "1") {
						prepaidAmountValue = _Convert.StrToDouble(productRow["PrepaidAmount"].ToString(), 0);
					}

					bool result = false;
					// When option 11033 is true, a second update recomputes PriceVip and
					// ActualPrice in SQL from the stored PriceOrig and Discount, counting null or
					// empty CustomizedMoney as 0. Its condition leaves out Params, so it covers
					// every line of this product in the order, and only its result is checked.
					if (isVipDiscount) {
						result = order.UpdateDetailByCondition(
							new Shove.DatabaseFactory.Factory.FieldCollect(new string[]{"PriceOrig", "Discount", "PriceVip", "Quantity", "ActualPrice", "OrigPriceFrom", "CustomizedDesc", "CustomizedMoney", "DepartmentTypeId", "PrepaidAmount"}),
							new Shove.DatabaseFactory.Factory.FieldValueCollect(new object[] { origPrice, discount, unitPrice, quantity, subTotalMoney, origPriceFrom, customizedDesc, customizedMoney > 0 ? customizedMoney.ToString() : "", departmentTypeId, prepaidAmountValue > 0 ? prepaidAmountValue.ToString() : "" }),
							"[OrderId] = " + orderId + " and [ProductId] = " + productId + param, out erMsg);
						result = order.UpdateDetailByCondition(
							new Shove.DatabaseFactory.Factory.FieldCollect(new string[]{"PriceVip", "ActualPrice"}),
							new Shove.DatabaseFactory.Factory.FieldValueCollect(new object[] { new Shove.DatabaseFactory.Factory.FieldValueCalculate("PriceVip", "[PriceOrig]*[Discount]"), new Shove.DatabaseFactory.Factory.FieldValueCalculate("ActualPrice","[Quantity]*[PriceOrig]*[Discount] + case when [CustomizedMoney] is null then 0 when [CustomizedMoney] = '' then 0 else [CustomizedMoney] end ")}),
							"[OrderId] = " + orderId + " and [ProductId] = " + productId, out erMsg);
					} else {
						result = order.UpdateDetailByCondition(
							new Shove.DatabaseFactory.Factory.FieldCollect(new string[]{"PriceOrig", "Discount", "PriceVip", "Quantity", "ActualPrice", "OrigPriceFrom", "CustomizedDesc", "CustomizedMoney", "DepartmentTypeId", "PrepaidAmount"}),
							new Shove.DatabaseFactory.Factory.FieldValueCollect(new object[] { origPrice, discount, unitPrice, quantity, subTotalMoney, origPriceFrom, customizedDesc, customizedMoney > 0 ? customizedMoney.ToString() : "", departmentTypeId, prepaidAmountValue > 0 ? prepaidAmountValue.ToString() : "" }),
                            "[OrderId] = " + orderId + " and [ProductId] = " + productId + param, out erMsg);
					}

					// A failed merge update returns -4 with message 20016.
					if (!result) {
						FactoryTranscation.CloseConnection(f, this._isOpenTransaction, true, this._isOpenTransaction);
						erMsg = SitePublicFunction.BuildReturnMsg(20016, new string[] { });
						return -4;//订单已存在此商品，更新数量和金额时失败
					}
				}

				// 0 is the success code for both the insert path and the merge path.
				FactoryTranscation.CloseConnection(f, this._isOpenTransaction, false, this._isOpenTransaction);
				return 0;
			}

			/// <summary>
			/// 向订单表中插入购物车详情
			/// </summary>
			/// <param name="productID">商品Id</param>
			/// <param name="quantity">购物数量</param>
			/// <param name="param">参数</param>
			/// <param name="paramsIds">参数Ids</param>
			/// <param name="orderId">订单Id</param>
			/// <param name="erMsg">错误信息</param>
			/// <returns>小于0失败，必须大于等于0</returns>
			public virtual int InsertOrderDetail(long productID, int quantity, string param, string paramsIds, long orderId, out string erMsg) {
				erMsg = string.Empty;

				// PriceOrig -1 tells the other overload that no price override was given, and the
				// fields and values are built in matching order.
				Shove.DatabaseFactory.Factory.FieldCollect fields = new Shove.DatabaseFactory.Factory.FieldCollect(new string[] { "ProductId", "Quantity", "Params", "ParamsIds", "OrderId", "Description", "PriceOrig", "OrigPriceFrom", "SwapIntegral" });
				Shove.DatabaseFactory.Factory.FieldValueCollect values = new Shove.DatabaseFactory.Factory.FieldValueCollect(new object[] { productID, quantity, param, paramsIds, orderId, string.Empty, -1, string.Empty, 0 });
				// The work is delegated to a new ShoppingCart built on the same factory and
				// transaction flag.
				ShoppingCart cartControlor = new ShoppingCart(_factory, _isOpenTransaction);
				return cartControlor.InsertOrderDetail(fields, values, out erMsg);
			}

			/// <summary>
			/// 根据用户Id与订单状态查找购物车订单Id
			/// </summary>
			/// <param name="userId">用户Id</param>
			/// <param name="orderType">订单类型：0:IM，1:BBC</param>
			/// <param name="buyType">订单类型：1:线下支付，2:预付款支付</param>
			/// <param name="erMsg">错误信息输出</param>
			/// <returns>小于0:失败，大于0订单Id</returns>
			public virtual long GetShopCartId(long userId, int orderType, int buyType, out string erMsg) {
				erMsg = string.Empty;
				long result = -1;
				// buyType 2 selects orders with PayType 2, and any other buyType selects all other
				// pay types.
				string condition = buyType == 2 ? " and PayType=2" : " and PayType<>2";
				Order order = new Order(_factory, _isOpenTransaction);
				// Only open orders with Status 0 for this user and order type qualify. When
				// several match, the first row's Id is returned.
				DataTable table = order.QueryByCondition(new Shove.DatabaseFactory.Factory.FieldCollect(new string[] { "Id" }), "[Status] = 0 and UserId = " + userId + " and OrderType=" + orderType + condition, out erMsg);
				if (!string.IsNullOrEmpty(erMsg)) {
					return result;
				}

				if (table == null || table.Rows.Count == 0) {
					return result;
				}
				// An Id that cannot be parsed also returns -1, the same as an error or no match.
				return _Convert.StrToLong(table.Rows[0][0].ToString(), -1);
			}

			/// <summary>
			/// 兼容，取得商城的订单Id
			/// </summary>
			/// <param name="userId">用户Id</param>
			/// <param name="erMsg">erMsg</param>
			/// <returns>订单Id</returns>
			public virtual long GetShopCartId(long userId, out string erMsg) {
				erMsg = string.Empty;
				// This overload always looks up order type 1 with a pay type other than 2.
				int orderType = 1;
				int buyType = 1;
				ShoppingCart cart = new ShoppingCart(_factory, _isOpenTransaction);
				return cart.GetShopCartId(userId, orderType, buyType, out erMsg);
			}
			#endregion
		}
		#endregion
	}
}
