/*
 * Reads and updates member groups and order records through the Shove database factory, and
 * recalculates a member's group whenever order data that affects spending changes. Most methods
 * get a factory from FactoryTranscation using the instance's stored factory and transaction flag,
 * run one call, and close it with a third argument that is true on failure paths and false on
 * success paths. Errors are reported through an erMsg out parameter together with a null, false or
 * negative return. The order writes Add and UpdateByCondition open with transactions enabled and
 * hand the same factory to a new User, so PromotionLevel's group update runs on that factory
 * before the order call closes. PromotionLevel sums a user's order amounts and picks the highest
 * group whose money or integral threshold is met, with -1 meaning no threshold. OnlinePayedLogic
 * looks up a user's payment record and passes an order of type 1 on to RePayOrder.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Shove;
using Shove.DatabaseFactory;

namespace SolteVex.Site.Business
{
    /// <summary>
    /// 网站前台部份基础逻辑
    /// </summary>
    public partial class SiteFrontBaseLogic
    {
        public partial class User
        {
            /// <summary>
            /// 取得会员所在的组资料
            /// </summary>
            /// <param name="groupId">组ID</param>
            /// <param name="erMsg">通讯失败信息</param>
            /// <returns>
            /// 当返回为Null时，表示通讯失败或无此资料
            /// </returns>
            public virtual DataRow GetGroupByLineId(long groupId, out string erMsg)
            {
                erMsg = string.Empty;
                // The factory comes from FactoryTranscation with the instance's stored factory and
                // transaction flag, and each exit below passes the same flag back to
                // CloseConnection.
                Shove.DatabaseFactory.Factory factory = FactoryTranscation.OpenConnection(_factory, _isOpenTransaction);
                DataTable data = null;
                try
                {
                    // Looks up the group row whose Id equals groupId; the last two arguments are 0
                    // and 1 here, and only Rows[0] is used below.
                    data = factory.Open("T_UserGroup", null, "Id=" + groupId.ToString(), "", 0, 1);
                }
                catch (Exception ex)
                {
                    // On the exception path the third CloseConnection argument is true, while the
                    // normal path passes false; erMsg gets only ex.Message here, whereas most
                    // other methods store the full ex.ToString().
                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, _isOpenTransaction);
                    erMsg = ex.Message;
                    SitePublicFunction.RecordError(ex);                    
                    return null;
                }
                FactoryTranscation.CloseConnection(factory, _isOpenTransaction, false, _isOpenTransaction);
                // A missing group and a failed read both return null, so callers can tell them
                // apart only by whether erMsg is empty.
                if (data == null || data.Rows.Count == 0)
                {
                    return null;
                }
                return data.Rows[0];
            }

            /// <summary>
            /// 取得根据金额可升级的组
            /// </summary>
            /// <param name="shoppingMoney">金额</param>
            /// <param name="erMsg">通讯失败信息</param>
            /// <returns>组资料或null</returns>
            public virtual DataRow GetGoLevelGroup(double shoppingMoney, int integral, out string erMsg)
            {
                erMsg = string.Empty;
                Shove.DatabaseFactory.Factory factory = FactoryTranscation.OpenConnection(_factory, _isOpenTransaction);
                DataTable data = null;
                try
                {
                    // Selects groups whose thresholds lie strictly above the given amounts,
                    // treating -1 in either column as no requirement, and sorts ascending so the
                    // first row is the nearest higher group; a -1 money threshold sorts ahead of
                    // any positive one.
                    data = factory.Open("T_UserGroup", null, "(ShoppingMoney>" + shoppingMoney.ToString() + " or ShoppingMoney=-1) and (Integral=-1 or Integral>" + integral.ToString() + ")", "ShoppingMoney,Integral", 0, 1);
                }
                catch (Exception ex)
                {
                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, _isOpenTransaction);
                    SitePublicFunction.RecordError(ex);
                    // After an exception, data stays null, so the method ends up returning null
                    // with the full exception text in erMsg.
                    erMsg = ex.ToString();
                }
                FactoryTranscation.CloseConnection(factory, _isOpenTransaction, false, _isOpenTransaction);
                if (data == null || data.Rows.Count == 0)
                {
                    return null;
                }
                // Both thresholds are parsed as ints with 0 as the fallback, so an unreadable
                // value counts as 0 in the checks below.
                int moneyLimit = Shove._Convert.StrToInt(data.Rows[0]["ShoppingMoney"].ToString(), 0);
                int integralLimit = Shove._Convert.StrToInt(data.Rows[0]["Integral"].ToString(), 0);
                // A non-negative money threshold below the given amount means the group is already
                // reached, so no row is returned; -1 skips this test, and the integral test below
                // works the same way.
                if (moneyLimit < shoppingMoney && moneyLimit >= 0)
                {
                        return null;
                }
                if (integralLimit < integral && integralLimit >= 0)
                {
                    return null;
                }
                // A group with neither a positive money threshold nor a positive integral
                // threshold is not treated as an upgrade target. Example: amount 300, integral 50
                // and a row (500, -1): 500 is not below 300, -1 skips the integral test, and 500
                // is positive, so that row is returned.
                if (moneyLimit <= 0 && integralLimit <= 0)
                {
                    return null;
                }

                return data.Rows[0];
            }

            /// <summary>
            /// 根据会员会员消费金额、积分进行升级
            /// </summary>
            /// <param name="userId">会员ID</param>
            /// <param name="erMsg">通讯失败信息</param>
            /// <returns>
            /// 返回true表示升级成功
            /// 返回false表示升级失败或无可升的级
            /// </returns>
            public virtual bool PromotionLevel(long userId, out string erMsg)
            {
                erMsg = string.Empty;
                Shove.DatabaseFactory.Factory factory = FactoryTranscation.OpenConnection(_factory, _isOpenTransaction);
                // The new User shares this factory and flag, so the group lookup, the user lookup
                // and the TypeId update below all go through the same factory.
                SiteFrontBaseLogic.User user = new User(factory, _isOpenTransaction);
                DataRow userGroupData = user.GetUserGroupByUserId(userId, out erMsg);
                // A user without a group, or with AutoLevelGroup off, is left unchanged and the
                // method still returns true; true therefore means no failure, not that the user
                // was upgraded.
                if (userGroupData == null)
                {
                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, false, _isOpenTransaction);
                    return true;
                }
                DataRow userData = user.QueryByUserId(userId, out erMsg);
                // AutoLevelGroup is parsed as a bool with false as the fallback, so an unreadable
                // flag disables automatic promotion.
                if (!Shove._Convert.StrToBool(userData["AutoLevelGroup"].ToString(), false))
                {
                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, false, _isOpenTransaction);
                    return true;
                }
                try
                {
                    // Sums ActualTotalMoney over the user's orders with status 5, counting NULL
                    // amounts as 0; the SQL text goes through ConvertSqlForDbs before it is
                    // executed.
                    DataTable shoppingSumMoneyData = factory.ExecuteQuery(SitePublicFunction.ConvertSqlForDbs(@"
                                select 
                                    sum(case when ActualTotalMoney is null then 0 else ActualTotalMoney end) as ShoppingMoney 
                                from F8_Orders 
                                where UserId=" + userId.ToString() + " and [Status]=5"));
                    // A missing or empty result gives a sum of 0; a SUM over no rows comes back as
                    // DBNull, whose ToString() is an empty string handed to StrToDouble with 0 as
                    // the fallback.
                    double shoppingSumMoney = shoppingSumMoneyData==null || shoppingSumMoneyData.Rows.Count==0?0:Shove._Convert.StrToDouble(shoppingSumMoneyData.Rows[0]["ShoppingMoney"].ToString(), 0);
                    int userIntegral=shoppingSumMoneyData==null || shoppingSumMoneyData.Rows.Count==0?0:Shove._Convert.StrToInt(userGroupData["Integral"].ToString(), 0);
                    // Picks the highest group the totals already satisfy: thresholds at or below
                    // the sum and integral, -1 meaning no requirement, sorted descending so the
                    // largest money threshold wins and -1 rows come last. Example: a sum of 800
                    // with groups at 0, 500 and 1000 selects the 500 group.
                    DataTable groupData = factory.Open("T_UserGroup", null, "(ShoppingMoney<=" + shoppingSumMoney.ToString() + " or ShoppingMoney=-1) and (Integral=-1 or Integral<=" + userIntegral.ToString() + ")", "ShoppingMoney desc,Integral desc", 0, 1);
                    if (groupData == null || groupData.Rows.Count == 0)
                    {
                        FactoryTranscation.CloseConnection(factory, _isOpenTransaction, false, _isOpenTransaction);
                        return true;
                    }
                    // Missing or unreadable thresholds become -1 here, so they count as no
                    // requirement and cannot satisfy the test below on their own.
                    long shoppingMoney = Shove._Convert.StrToLong(groupData.Rows[0]["ShoppingMoney"].ToString(), -1);
                    long integral = Shove._Convert.StrToLong(groupData.Rows[0]["Integral"].ToString(), -1);
                    // The group is applied if at least one non-negative threshold is met; a group
                    // whose thresholds are both -1 never passes.
                    if ((shoppingSumMoney >= shoppingMoney && shoppingMoney>=0) || (userIntegral >= integral && integral>=0))
                    {
                        // Ids are compared as strings. Only a different group triggers the TypeId
                        // write, and that write happens whether the chosen group ranks above or
                        // below the current one.
                        if (groupData.Rows[0]["Id"].ToString() != userGroupData["Id"].ToString())
                        {
                            // TypeId on the user row holds the group id. A failed update closes
                            // with the failure flag and returns false, with the update's message
                            // in erMsg.
                            if (!user.UpdateByUserId(new Shove.DatabaseFactory.Factory.FieldCollect(new string[] { "TypeId" }), new Shove.DatabaseFactory.Factory.FieldValueCollect(new object[] { groupData.Rows[0]["Id"].ToString() }), userId, out erMsg))
                            {
                                FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, _isOpenTransaction);
                                return false;
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, _isOpenTransaction);
                    SitePublicFunction.RecordError(ex);
                    erMsg = ex.ToString();
                    return false;
                }
                return true;
            }


            /// <summary>
            /// 组权限信息
            /// </summary>
            public struct PowerInfo
            {
                public string InGroupId;
                public string PowerId;
                public string PowerName;
                public bool Value;
            }
        }

        /// <summary>
        /// 订单相关
        /// </summary>
        public partial class Order : SiteBackGroundLogic.Order
        {
            /// <summary>
            /// Factory given to the constructor; it stays null when the parameterless constructor
            /// is used or when null is passed.
            /// </summary>
            Shove.DatabaseFactory.Factory _factory = null;
            private bool _isOpenTransaction = false;  //是否参与开启了事务

            /// <summary>
            /// 构造程序
            /// </summary>
            public Order()
            {
            }

            /// <summary>
            /// 构造程序
            /// </summary>
            /// <param name="factory">数据商</param>
            /// <param name="isOpenTransaction">是否使用事务</param>
            public Order(Shove.DatabaseFactory.Factory factory, bool isOpenTransaction)
                : base(factory, isOpenTransaction)
            {
                _factory = factory;
                // Without a factory the transaction flag is forced to false, whatever
                // isOpenTransaction says; the base class still receives the arguments as passed.
                if (_factory == null)
                {
                    _isOpenTransaction = false;
                    return;
                }
                else
                {
                    _isOpenTransaction = isOpenTransaction;
                }
            }

            /// <summary>
            /// 添加订单
            /// </summary>
            /// <param name="fields">列集合</param>
            /// <param name="values">值集合</param>
            /// <param name="erMsg">失败信息</param>
            /// <returns>
            /// 返回大于0时为订单ID
            /// 返回小于0时为失败，-1为一般失败，-2为程序错误
            /// </returns>
            public virtual long Add(Shove.DatabaseFactory.Factory.FieldCollect fields, Shove.DatabaseFactory.Factory.FieldValueCollect values, out string erMsg)
            {            
                erMsg = string.Empty;
                long userId = -1L;

                // Finds the user id among the inserted columns by matching userid or [userid] in
                // any case; if the column appears twice, the last value wins.
                for (int i = 0; i < fields.Count; i++)
                {
                    if (fields[i].ToString().ToLower() == "userid" || fields[i].ToString().ToLower() == "[userid]")
                    {
                        userId = _Convert.StrToLong(values[i].ToString(), -1);
                    }
                }
                // An order without a positive user id is refused before any connection is opened,
                // because the promotion step below needs the user.
                if (userId <= 0)
                {
                    erMsg = "会员ID为空";
                    return -1;
                }
                // Opened with transactions enabled regardless of _isOpenTransaction, and the User
                // shares this factory, so the order insert and the group promotion run on one
                // factory and are closed together.
                Factory factory = FactoryTranscation.OpenConnection(_factory, true);
                User user = new User(factory, true);
                
                //后添加订单记录
                long orderId = -1;
                try
                {                    
                    // Insert returns the new order id; a negative value is passed straight back to
                    // the caller.
                    orderId = factory.Insert("F8_Orders", fields, values);                    
                }
                catch (Exception ex)
                {
                    // An exception maps to -2, a negative insert result to that result itself, and
                    // a failed promotion to -1; only the last case keeps the message from
                    // PromotionLevel in erMsg.
                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, true);
                    erMsg = ex.ToString();
                    SitePublicFunction.RecordError(ex);                    
                    return -2;
                }
                if (orderId < 0)
                {
                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, false);
                    erMsg = "添加订单表失败";
                    return orderId;
                }                
                // Recalculates the user's group right after the insert, because a new order can
                // change the summed spending; a promotion failure closes with the failure flag and
                // returns -1 instead of the order id.
                if (!user.PromotionLevel(userId, out erMsg))
                {
                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, true);
                    return -1;
                }                
                FactoryTranscation.CloseConnection(factory, _isOpenTransaction, false, true);
                return orderId;
            }

            /// <summary>
            /// 批量添加订单详细
            /// </summary>
            /// <param name="fields">列集合</param>
            /// <param name="values">值集合</param>
            /// <param name="erMsg">失败信息</param>
            /// <returns>
            /// 返回true表示添加成功
            /// 返回false表示添加失败
            /// </returns>
            public virtual bool AddDetail(Shove.DatabaseFactory.Factory.FieldCollect[] fields, Shove.DatabaseFactory.Factory.FieldValueCollect[] values, out string erMsg)
            {
                erMsg = string.Empty;
                // fields[i] and values[i] together describe one detail row, so the arrays must be
                // the same length; a mismatch is rejected before any connection is opened.
                if (fields.Length != values.Length)
                {
                    erMsg = "字段和值的长度不一至";
                    return false;
                }
                Factory factory = FactoryTranscation.OpenConnection(_factory, true);
                try
                {                
                    // Rows are inserted in order, and the first insert that returns 0 or less
                    // stops the loop; empty arrays insert nothing and return true.
                    for (int i = 0; i < fields.Length; i++)
                    {
                        if (factory.Insert("F8_OrderDetails", fields[i], values[i]) <= 0)
                        {
                            FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, true);
                            erMsg = "添加明细数据失败";
                            return false;
                        }                        
                    }
                }
                catch (Exception ex)
                {
                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, true);
                    erMsg = ex.ToString();
                    SitePublicFunction.RecordError(ex);                    
                    return false;
                }               
                FactoryTranscation.CloseConnection(factory, _isOpenTransaction, false, true);
                return true;
            }

            /// <summary>
            /// 根据条件修改订单信息（不可修改实退金的）
            /// </summary>
            /// <param name="fields">列集合</param>
            /// <param name="values">值集合</param>
            /// <param name="condition">条件</param>
            /// <param name="erMsg">失败信息</param>
            /// <returns>
            /// 返回true表示成功
            /// 返回false表示失败
            /// </returns>
            public virtual bool UpdateByCondition(Shove.DatabaseFactory.Factory.FieldCollect fields, Shove.DatabaseFactory.Factory.FieldValueCollect values, string condition, out string erMsg)
            {
                erMsg = string.Empty;
                long userId = -1L;
                double actualTotalMoney = -1;
                bool isChangeStatus = false;

                // Scans the update columns for userid, actualtotalmoney and status, bare or
                // bracketed and in any case, to decide afterwards which users need their group
                // recalculated.
                for (int i = 0; i < fields.Count; i++)
                {
                    if (fields[i].ToString().ToLower() == "userid" || fields[i].ToString().ToLower() == "[userid]")
                    {
                        userId = _Convert.StrToLong(values[i].ToString(), -1);
                    }
                    else if (fields[i].ToString().ToLower() == "actualtotalmoney" || fields[i].ToString().ToLower() == "[actualtotalmoney]")
                    {
                        // A value that does not parse becomes -1, which the code below treats as
                        // the money not having changed.
                        actualTotalMoney = _Convert.StrToDouble(values[i].ToString(), -1);
                    }
                    else if (fields[i].ToString().ToLower() == "status" || fields[i].ToString().ToLower() == "[status]")
                    {
                        isChangeStatus = true;
                    }
                }

                Factory factory = FactoryTranscation.OpenConnection(_factory, true);
                User user = new User(factory, true);
                
                try
                {
                    // Only a negative result counts as failure; an update that matches no rows
                    // still succeeds.
                    if (factory.Update("F8_Orders", fields, values, condition) < 0)
                    {
                        FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, true);
                        erMsg = "更改订单资料失败";
                        return false;
                    }                    
                }
                catch (Exception ex)
                {
                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, true);
                    erMsg = ex.ToString();
                    SitePublicFunction.RecordError(ex);                    
                    return false;
                }
                // When the update sets UserId to a positive value, only that user is recalculated,
                // even if the money or status also changed.
                if (userId > 0)
                {
                    if (!user.PromotionLevel(userId, out erMsg))
                    {
                        FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, true);
                        return false;
                    }
                }
                else if (actualTotalMoney >= 0 || isChangeStatus)
                {
                    // Otherwise a change to the money or status reloads the orders that match the
                    // same condition and recalculates each order's user once per row, so a user
                    // with several matching orders is recalculated several times.
                    SiteFrontBaseLogic.Order order = new Order(factory, true);
                    // This lookup runs after the update with the unchanged condition text, so
                    // orders that the update moved outside the condition are not found.
                    DataTable data = order.GetOrderyByCondition(condition, 0, 0, out erMsg);
                    foreach (DataRow dr in data.Rows)
                    {
                        if (!user.PromotionLevel(_Convert.StrToLong(dr["UserId"].ToString(), -1), out erMsg))
                        {
                            FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, true);
                            return false;
                        }
                    }
                }
                FactoryTranscation.CloseConnection(factory, _isOpenTransaction, false, true);
                return true;
            }

            /// <summary>
            /// 根据条件更改订单明细
            /// </summary>
            /// <param name="fields">列集合</param>
            /// <param name="values">值集合</param>
            /// <param name="condition">条件，相当于Where语句，可为空字符串</param>
            /// <param name="erMsg">通讯失败信息</param>
            /// <returns>
            /// 返回为true表示成功
            /// 返回为false表示失败
            /// </returns>
            public virtual bool UpdateDetailByCondition(Shove.DatabaseFactory.Factory.FieldCollect fields, Shove.DatabaseFactory.Factory.FieldValueCollect values, string condition, out string erMsg)
            {
                erMsg = string.Empty;
                // Unlike the order writes, this opens with the instance's own transaction flag and
                // triggers no promotion.
                Factory factory = FactoryTranscation.OpenConnection(_factory, _isOpenTransaction);
                try
                {
                    // The condition is passed through as is, even when empty; only a negative
                    // result counts as failure.
                    if (factory.Update("F8_OrderDetails", fields, values, condition) < 0)
                    {
                        FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, _isOpenTransaction);
                        erMsg = "更改订单明细资料失败";
                        return false;
                    }
                }
                catch (Exception ex)
                {
                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, _isOpenTransaction);
                    erMsg = ex.ToString();
                    SitePublicFunction.RecordError(ex);                    
                    return false;
                }
                FactoryTranscation.CloseConnection(factory, _isOpenTransaction, false, _isOpenTransaction);
                return true;
            }
            
            /// <summary>
            /// 根据条件查询订单表（视图）
            /// </summary>            
            /// <param name="condition">条件，相当于Where语句，可为空（为空时返回全部）</param>
            /// <param name="erMsg">通讯失败信息</param>
            /// <returns>
            /// 返回不为null表示查询成功，返回null则表示失败
            /// </returns>
            public virtual DataTable QueryByCondition(string condition, out string erMsg)
            {
                erMsg = string.Empty;
                Factory factory = FactoryTranscation.OpenConnection(_factory, _isOpenTransaction);
                DataTable data = null;
                try
                {
                    // Reads from the VF8_Orders view rather than the F8_Orders table. The table is
                    // returned as is, possibly with no rows, so an empty result stays distinct
                    // from the null returned on an exception.
                    data = factory.Open("VF8_Orders", null, condition, "", 0, 0);
                }
                catch (Exception ex)
                {
                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, _isOpenTransaction);
                    erMsg = ex.ToString();
                    SitePublicFunction.RecordError(ex);                    
                    return null;
                }
                FactoryTranscation.CloseConnection(factory, _isOpenTransaction, false, _isOpenTransaction);
                return data;
            }

            /// <summary>
            /// 根据行数件查询订单资料
            /// </summary>
            /// <param name="fields">字段集合</param>
            /// <param name="condition">条件，相当于Where条件</param>
            /// <param name="erMsg">通讯失败信息</param>
            /// <returns>
            /// 当返回为null时，表示失败
            /// </returns>
            public virtual DataTable QueryByCondition(Shove.DatabaseFactory.Factory.FieldCollect fields, string condition, out string erMsg)
            {
                erMsg = string.Empty;
                Factory factory = FactoryTranscation.OpenConnection(_factory, _isOpenTransaction);
                DataTable data = null;
                try
                {
                    // This overload reads the F8_Orders table itself and fetches only the given
                    // columns.
                    data = factory.Open("F8_Orders", fields, condition, "", 0, 0);
                }
                catch (Exception ex)
                {
                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, _isOpenTransaction);
                    erMsg = ex.ToString();
                    SitePublicFunction.RecordError(ex);                    
                    return null;
                }
                FactoryTranscation.CloseConnection(factory, _isOpenTransaction, false, _isOpenTransaction);
                return data;
            }

            /// <summary>
            /// 根据条件查询订单明细表
            /// </summary>
            /// <param name="condition">条件，相当于Where条件</param>
            /// <param name="erMsg">通讯失败信息</param>
            /// <returns>
            /// 当返回null时，表示失败
            /// </returns>
            public virtual DataTable QueryDetailByCondition(string condition, out string erMsg)
            {
                erMsg = string.Empty;
                Factory factory = FactoryTranscation.OpenConnection(_factory, _isOpenTransaction);
                DataTable data = null;
                try
                {
                    // Reads the VF8_OrderDetails view; the result is null only when an exception
                    // was thrown.
                    data = factory.Open("VF8_OrderDetails", null, condition, "", 0, 0);
                }
                catch (Exception ex)
                {
                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, _isOpenTransaction);
                    erMsg = ex.ToString();
                    SitePublicFunction.RecordError(ex);
                    
                    return null;
                }
                FactoryTranscation.CloseConnection(factory, _isOpenTransaction, false, _isOpenTransaction);
                return data;
            }

            /// <summary>
            /// 取得订单状态
            /// </summary>
            /// <param name="erMsg">通讯失败信息</param>
            /// <returns>
            /// 返回null为失败
            /// </returns>
            public virtual DataTable GetOrderStatus(out string erMsg)
            {
                erMsg = string.Empty;
                Factory factory = FactoryTranscation.OpenConnection(_factory, _isOpenTransaction);
                DataTable data = null;
                try
                {
                    // Only status rows with these seven Identify values are returned.
                    data = factory.Open("F8_OrderStatus", null, "Identify in (-1,-2,1,2,3,4,5)", "", 0, 0);
                }
                catch (Exception ex)
                {
                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, _isOpenTransaction);
                    erMsg = ex.ToString();
                    SitePublicFunction.RecordError(ex);                    
                    return null;
                }
                FactoryTranscation.CloseConnection(factory, _isOpenTransaction, false, _isOpenTransaction);
                return data;
            }

            /// <summary>
            /// 根据订单ID删除订单数据
            /// </summary>
            /// <param name="lineId">序ID</param>
            /// <param name="erMsg">通讯失败信息</param>
            /// <returns>
            /// 返回true表示成功
            /// 返回false表示失败
            /// </returns>
            public virtual bool DeleteOrderByLineId(long lineId, out string erMsg)
            {
                erMsg = string.Empty;
                // Opened with transactions enabled so the order and its details are removed on one
                // factory, and the failure flag on close covers both deletes.
                Factory factory = FactoryTranscation.OpenConnection(_factory, true);
                long iResult = -1;
                try
                {                    
                    // The order row is deleted first; a negative result stops the method before
                    // the details are touched.
                    iResult = factory.Delete("F8_Orders", "Id=" + lineId.ToString());
                    if (iResult < 0)
                    {
                        FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, true);
                        erMsg = "删除订单失败";
                        return false;
                    }
                    // Details are linked by OrderId. This result is checked after the try block,
                    // and zero rows deleted counts as success, so an id with neither an order nor
                    // details still returns true.
                    iResult = factory.Delete("F8_OrderDetails", "OrderId=" + lineId.ToString());
                }
                catch (Exception ex)
                {
                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, true);
                    erMsg = ex.ToString();
                    SitePublicFunction.RecordError(ex);
                    return false;
                }
                if (iResult < 0)
                {
                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, true);
                    erMsg = "删除订单失败";
                    return false;
                }                
                FactoryTranscation.CloseConnection(factory, _isOpenTransaction, false, true);
                return true;
            }

            /// <summary>
            /// 根据条件删除订单明细数据
            /// </summary>
            /// <param name="condition">条件</param>
            /// <param name="erMsg">通讯失败信息</param>
            /// <returns>
            /// 返回true表示成功
            /// 返回false表示失败
            /// </returns>
            public virtual bool DeleteOrderDetailByCondition(string condition, out string erMsg)
            {
                erMsg = string.Empty;
                Factory factory = FactoryTranscation.OpenConnection(_factory, true);                
                long result = -1;
                try
                {
                    // The condition is passed to Delete as is; apart from an exception, a negative
                    // result is the only failure.
                    result = factory.Delete("F8_OrderDetails", condition);
                }
                catch (Exception ex)
                {
                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, true);
                    erMsg = ex.ToString();
                    SitePublicFunction.RecordError(ex);                    
                    return false;
                }
                if (result < 0)
                {
                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, true);
                    erMsg = "删除明细数据失败";
                    return false;
                }                
                FactoryTranscation.CloseConnection(factory, _isOpenTransaction, false, true);
                return true;
            }

            /// <summary>
            /// 在线订单支付响应,返回0表示处理成功
            /// </summary>
            /// <param name="payNumber">支付流水号</param>
            /// <param name="userId">会员ID</param>
            /// <param name="log">支付日志</param>
            /// <param name="erMsg">失败</param>
            /// <returns></returns>
            public virtual int OnlinePayedLogic(long payNumber,long userId, SolteVex.Site.Log.OnlinePayLog log, out string erMsg)
            {
                erMsg = string.Empty;
                // Every outcome except a failed payment lookup returns 0, including a user who is
                // not logged in, so callers must read erMsg or the log to tell success from
                // refusal; -10 signals a lookup exception.
                if (userId <= 0)
                {
                    erMsg = "会员未登陆";
                    return 0;
                }
                // Uses a fresh FactoryManager factory rather than the instance's _factory, so this
                // lookup does not depend on the factory or transaction flag the Order was built
                // with.
                Factory factory = new FactoryManager().factory;
                DataTable payData = null;
                try
                {
                    // The payment record must match both the pay number and the user id, so a pay
                    // number that belongs to another user finds no row.
                    payData = factory.Open("F8_UserPayDetails", new Factory.FieldCollect(new string[] { "PayType", "Money", "FormalitiesFees", "RealMoney", "OrderType", "OrderId", "Status", "DealDateTime" }), "Id = " + payNumber + " and UserId = " + userId.ToString(), "", 0, 0);
                }
                catch (Exception e)
                {
                    // Uses the three-argument CloseConnection overload, passing true on the
                    // exception path and false on the normal path.
                    FactoryTranscation.CloseConnection(factory, true, false);
                    erMsg = e.Message;
                    log.Warning("00:" + e.Message);
                    return -10;
                }
                FactoryTranscation.CloseConnection(factory, false, false);

                // An unknown pay number returns 0 with a warning logged before the first row is
                // read.
                if (payData == null || payData.Rows.Count == 0)
                {
                    log.Warning("OnlinePayedLogic,02:无效的订单");
                    erMsg = "无效的订单";
                    return 0;
                }
                long orderId = _Convert.StrToLong(payData.Rows[0]["OrderId"].ToString(), -1);
                int orderType =_Convert.StrToInt(payData.Rows[0]["OrderType"].ToString(),-1);
                // Only payment records whose OrderType is 1 are handled here; any other type is
                // logged and refused with a return of 0.
                if (orderType != 1)
                {
                    log.Warning("OnlinePayedLogic,01:调用了不区配的功能");
                    erMsg = "调用了不区配的功能";
                    return 0;
                }               
                if (orderId <= 0)
                {
                    log.Warning("OnlinePayedLogic,02:无效的订单");
                    erMsg = "无效的订单";
                    return 0;
                }
                // The result of RePayOrder is ignored; its message stays in erMsg while the method
                // still returns 0.
                RePayOrder(orderId, userId, orderType, log, out erMsg);
                return 0;
            }
        }
    }
}
