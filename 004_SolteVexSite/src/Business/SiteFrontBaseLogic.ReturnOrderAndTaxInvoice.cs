/*
 * Settles the price difference owed on exchange orders, and stores return orders and VAT invoice
 * records through the Shove database factory. OnlinePayedLogic finishes an online payment in four
 * steps. It reads the F8_UserPayDetails row and works out which difference is still owed. Then, in
 * one transaction, it flags that difference paid, takes it from the member balance and writes an
 * account detail row. PayMoney does the same from the site front for balance payment, and only
 * records the method for cash. ReturnOrder and TaxInvoice wrap single-table inserts, updates and
 * reads. Each either borrows a caller's factory and transaction or opens its own connection per
 * call, and TaxInvoice scopes every read to the logged-in member.
 */
using System;
using System.Data;
using System.Security.Cryptography;
using System.Web;
using System.Web.SessionState;
using System.Web.Security;
using Shove;
using Shove.DatabaseFactory;
using DatabaseFactory = Shove.DatabaseFactory;
using SolteVex.Site.Business.Navigate.Base;
using SolteVex.Site.Log;

namespace SolteVex.Site.Business
{
    public partial class SiteFrontBaseLogic
    {
        /// <summary>
        /// 前台换货单逻辑类
        /// </summary>
        public partial class ExchangeOrder
        {
            /// <summary>
            /// 在线支付成功的Logic
            /// </summary>
            /// <param name="payNumber">支付流水号（F8_UserPayDetail的Id字段）</param>
            /// <param name="userId">订单用户id</param>
            /// <param name="log">在线支付日志记录器</param>
            /// <param name="erMsg">错误信息</param>
            /// <returns>
            /// 0：未知错误
            /// 1：成功
            /// </returns>
            public int OnlinePayedLogic(long payNumber, long userId, OnlinePayLog log, out string erMsg)
            {
                erMsg = string.Empty;
                DatabaseFactory.Factory f = new DatabaseFactory.FactoryManager().factory;
                DataTable dt = null;
                try
                {
                    // The pay record is matched on both its Id and the paying user, so a pay
                    // number belonging to another member yields no row and the method returns 0;
                    // this read happens before any transaction is opened.
                    dt = f.Open("F8_UserPayDetails", new DatabaseFactory.Factory.FieldCollect("PayType", "Money", "FormalitiesFees", "RealMoney", "OrderType", "OrderId", "Status", "DealDateTime"), "Id = " + payNumber + " and UserId = " + userId.ToString(), "", 0, 0);
                }
                catch (Exception e)
                {
                    // Exits before BeginTransaction just close f; after it they go through
                    // FactoryTranscation.CloseConnection instead.
                    f.Close();
                    SitePublicFunction.RecordError(e);
                    erMsg = e.ToString();
                    log.Warning("OnlinePayedLogic,7:" + erMsg);
                    return 0;
                }
                if (dt == null || dt.Rows.Count == 0)
                {
                    f.Close();
                    log.Warning("OnlinePayedLogic,8:出现错误");
                    return 0;
                }
                // Only pay records with OrderType 2 are settled here; any other type returns 0
                // with a mismatch message.
                if (_Convert.StrToInt(dt.Rows[0]["OrderType"].ToString(), 0) != 2)
                {
                    f.Close();
                    log.Warning("OnlinePayedLogic,10:调用了不匹配的功能");
                    erMsg = "调用了不匹配的功能";
                    return 0;
                }
                ExchangeOrder eo = new ExchangeOrder();
                // The exchange order is read through a separate ExchangeOrder instance, outside
                // the transaction begun below, using the pay record's OrderId.
                DataRow dr = eo.GetExchangeOrderByLineId(_Convert.StrToLong(dt.Rows[0]["OrderId"].ToString(), 0), out erMsg);
                if (dr == null)
                {
                    f.Close();
                    if (string.IsNullOrEmpty(erMsg))
                    {
                        erMsg = "未知的换货单";
                    }
                    log.Warning("OnlinePayedLogic,20:" + erMsg);
                    return 0;
                }
                int status = _Convert.StrToInt(dr["Status"].ToString(), 0);
                double payMoney = 0;
                long line = -1;
                // Status 1 means the first difference (DiffMoney1/IsPayMoney1) is the one owed;
                // any other status uses the second pair. A difference already flagged paid counts
                // as 0, e.g. DiffMoney2 = 80 with IsPayMoney2 true gives payMoney 0.
                if (status == 1)
                {
                    payMoney = _Convert.StrToDouble(dr["DiffMoney1"].ToString(), 0);
                    payMoney = _Convert.StrToBool(dr["IsPayMoney1"].ToString(), false) ? 0 : payMoney;
                }
                else
                {
                    payMoney = _Convert.StrToDouble(dr["DiffMoney2"].ToString(), 0);
                    payMoney = _Convert.StrToBool(dr["IsPayMoney2"].ToString(), false) ? 0 : payMoney;
                }
                // Nothing left to pay returns 0 with erMsg left as GetExchangeOrderByLineId set
                // it, so callers cannot tell this case from a failure by the message alone.
                if (payMoney <= 0)
                {
                    f.Close();
                    return 0;
                }

                // From here every step shares one transaction on f. Each failure closes with true
                // as the second argument and the single success path with false, so the flag
                // update, balance deduction and detail row stand or fall together.
                f.BeginTransaction();
                // User is built on the transactional f, so its lookup runs inside the same
                // transaction.
                User u = new User(f, true);
                DataRow userInfo = u.QueryByUserId(userId, out erMsg);
                if (userInfo == null)
                {
                    FactoryTranscation.CloseConnection(f, true, true);
                    erMsg = "未知会员";
                    log.Warning("OnlinePayedLogic,29:调用了不匹配的功能");
                    return 0;
                }
                // Balance is checked against the amount owed before anything is written, so a
                // member with 30 in balance and 50 owed gets 会员余额不足 and no update runs.
                if (_Convert.StrToDouble(userInfo["Balance"].ToString(), 0) < payMoney)
                {
                    FactoryTranscation.CloseConnection(f, true, true);
                    log.Warning("OnlinePayedLogic,30:会员余额不足");
                    erMsg = "会员余额不足";
                    return 0;
                }

                // Marks paid the same difference that was selected above, keyed by the pay
                // record's OrderId.
                if (status == 1)
                {
                    line = f.Update("F8_ExChangeOrder", new DatabaseFactory.Factory.FieldCollect("IsPayMoney1"), new DatabaseFactory.Factory.FieldValueCollect(true), "Id=" + dt.Rows[0]["OrderId"].ToString());
                }
                else
                {
                    line = f.Update("F8_ExChangeOrder", new DatabaseFactory.Factory.FieldCollect("IsPayMoney2"), new DatabaseFactory.Factory.FieldValueCollect(true), "Id=" + dt.Rows[0]["OrderId"].ToString());
                }
                if (line <= 0)
                {
                    FactoryTranscation.CloseConnection(f, true, true);
                    log.Warning("OnlinePayedLogic,50:更新换货单失败");
                    erMsg = "更新换货单失败";
                    return 0;
                }

                // The deduction is written as the SQL expression Balance - payMoney, so the
                // database subtracts from its current value, e.g. payMoney 50 on a stored 120
                // leaves 70.
                line = f.Update("T_Users", new DatabaseFactory.Factory.FieldCollect("Balance"), new DatabaseFactory.Factory.FieldValueCollect(new DatabaseFactory.Factory.FieldValueCalculate("Balance", "Balance - " + payMoney)), "Id = " + userId.ToString());
                if (line <= 0)
                {
                    FactoryTranscation.CloseConnection(f, true, true);
                    log.Warning("OnlinePayedLogic,60:用户余额/积分信息更新失败");
                    erMsg = "用户余额/积分信息更新失败";
                    return 0;
                }

                // The account detail row records OperType 901 with the paid amount, a zero fee,
                // the pay record id and its PayType as the bank, and names the exchange number in
                // Description.
                line = f.Insert("F8_UserDetails", new DatabaseFactory.Factory.FieldCollect("UserId", "OrderType", "OrderId", "DateTime", "OperType", "Money", "FormalitiesFees", "UserPayDetailId", "PayBank", "Description"), new DatabaseFactory.Factory.FieldValueCollect(userId, dt.Rows[0]["OrderType"].ToString(), dt.Rows[0]["OrderId"].ToString(), SitePublicFunction.FormatDateTimeToString(DateTime.Now), 901, payMoney, 0, payNumber, dt.Rows[0]["PayType"].ToString(), "关联换货单号" + dr["ExchangeNo"].ToString()));
                if (line <= 0)
                {
                    FactoryTranscation.CloseConnection(f, true, true);
                    log.Warning("OnlinePayedLogic,70:用户账户明细写入失败");
                    erMsg = "用户账户明细写入失败";
                    return 0;
                }

                // Commits the three writes; 1 is returned only here.
                FactoryTranscation.CloseConnection(f, false, true);
                return 1;
            }
            /// <summary>
            /// 支付换货单差价
            /// </summary>
            /// <param name="exchangeId">订单标识</param>
            /// <param name="payType">支付方式,1-余额支付,3-现金支付,4-现金零售</param>
            /// <param name="payMoney">支付费用输出</param>
            /// <param name="erMsg">错误信息输出</param>
            /// <returns>是否支付成功</returns>
            public bool PayMoney(long exchangeId, int payType, out double payMoney, out string erMsg)
            {
                // Unlike OnlinePayedLogic, this needs no pay record: for balance payment the
                // member comes from the current login.
                erMsg = string.Empty;
                payMoney = 0;

                ExchangeOrder c = new ExchangeOrder();
                DataRow di = c.GetExchangeOrderByLineId(exchangeId, out erMsg);
                if (di == null)
                {
                    erMsg = "非法参数";
                    return false;
                }
                // Once the second difference is paid, the exchange order counts as fully settled
                // and nothing more can be paid, whatever its status.
                if (_Convert.StrToBool(di["IsPayMoney2"].ToString(), false))
                {
                    erMsg = SitePublicFunction.BuildReturnMsg(40007);//已支付完成
                    return false;
                }
                int status = _Convert.StrToInt(di["Status"].ToString(), 0);
                // Same selection as OnlinePayedLogic: status 1 owes DiffMoney1 and others
                // DiffMoney2, each forced to 0 when its paid flag is set; a result of 0 or less is
                // reported as already paid.
                if (status == 1)
                {
                    payMoney = _Convert.StrToDouble(di["DiffMoney1"].ToString(), 0);
                    payMoney = _Convert.StrToBool(di["IsPayMoney1"].ToString(), false) ? 0 : payMoney;
                }
                else
                {
                    payMoney = _Convert.StrToDouble(di["DiffMoney2"].ToString(), 0);
                    payMoney = _Convert.StrToBool(di["IsPayMoney2"].ToString(), false) ? 0 : payMoney;
                }
                if (payMoney <= 0)
                {
                    erMsg = SitePublicFunction.BuildReturnMsg(40007);//已支付完成
                    return false;
                }
                // Balance payment (payType 1) checks login and balance outside any transaction,
                // then deducts and flags the difference inside one, committing only if both
                // updates succeed.
                if (payType == 1)
                {
                    //余额付款
                    User user = new User();
                    long userId = user.IsLogined();
                    if (userId <= 0)
                    {
                        erMsg = SitePublicFunction.BuildReturnMsg(10011);//请先登陆会员中心
                        return false;
                    }
                    if (payMoney <= 0)
                    {
                        erMsg = SitePublicFunction.BuildReturnMsg(40008);//支付金额异常
                        return false;
                    }
                    DataRow userInfo = user.QueryByUserId(userId, out erMsg);
                    if (userInfo == null)
                    {
                        erMsg = SitePublicFunction.BuildReturnMsg(10001);//用户名或者密码错误
                        return false;
                    }
                    if (_Convert.StrToDouble(userInfo["Balance"].ToString(), 0) < payMoney)
                    {
                        erMsg = SitePublicFunction.BuildReturnMsg(10009);//账户余额不足
                        return false;
                    }
                    Factory contextFactory = FactoryTranscation.OpenConnection(null, true);
                    // User is rebuilt on the transactional factory so UpdateByUserId joins the
                    // transaction opened here.
                    user = new User(contextFactory, true);
                    // The deduction is an SQL expression on the current column value rather than a
                    // value computed here.
                    if (!user.UpdateByUserId(new Factory.FieldCollect("Balance"), new Factory.FieldValueCollect(new Factory.FieldValueCalculate("Balance", "Balance-" + payMoney)), userId, out erMsg))
                    {
                        FactoryTranscation.CloseConnection(contextFactory, true, true);
                        erMsg = SitePublicFunction.BuildReturnMsg(40009);//支付发生异常
                        return false;
                    }
                    if (status == 1)
                    {
                        // Records PayType with the paid flag for the chosen difference. A zero row
                        // count fails the whole payment, closing the transaction down the failure
                        // path along with the balance deduction made in it.
                        if (contextFactory.Update("F8_ExChangeOrder", new Factory.FieldCollect("IsPayMoney1", "PayType1"), new Factory.FieldValueCollect(true, payType), "Id=" + exchangeId) <= 0)
                        {
                            FactoryTranscation.CloseConnection(contextFactory, true, true);
                            erMsg = SitePublicFunction.BuildReturnMsg(40009);//支付发生异常
                            return false;
                        }
                    }
                    else
                    {
                        if (contextFactory.Update("F8_ExChangeOrder", new Factory.FieldCollect("IsPayMoney2", "PayType2"), new Factory.FieldValueCollect(true, payType), "Id=" + exchangeId) <= 0)
                        {
                            FactoryTranscation.CloseConnection(contextFactory, true, true);
                            erMsg = SitePublicFunction.BuildReturnMsg(40009);//支付发生异常
                            return false;
                        }
                    }

                    FactoryTranscation.CloseConnection(contextFactory, false, true);
                    return true;
                }
                else if (payType == 4 || payType == 3)
                {
                    Factory contextFactory = FactoryTranscation.OpenConnection(null, false);
                    if (status == 1)
                    {
                        if (contextFactory.Update("F8_ExChangeOrder", new Factory.FieldCollect("PayType1"), new Factory.FieldValueCollect(payType), "Id=" + exchangeId) <= 0)
                        {
                            FactoryTranscation.CloseConnection(contextFactory, true, false);
                            erMsg = SitePublicFunction.BuildReturnMsg(40009);//支付发生异常
                            return false;
                        }
                    }
                    else
                    {
                        if (contextFactory.Update("F8_ExChangeOrder", new Factory.FieldCollect("PayType2"), new Factory.FieldValueCollect(payType), "Id=" + exchangeId) <= 0)
                        {
                            FactoryTranscation.CloseConnection(contextFactory, true, false);
                            erMsg = SitePublicFunction.BuildReturnMsg(40009);//支付发生异常
                            return false;
                        }
                    }
                    FactoryTranscation.CloseConnection(contextFactory, false, false);
                    return true;
                }
                // Any other payType, such as 2, falls through to this message and returns false.
                erMsg = SitePublicFunction.BuildReturnMsg(40003);//该支付操作不支持在线支付
                return false;
            }
        }

        /// <summary>
        /// 前台退货订单逻辑类
        /// </summary>
        public class ReturnOrder
        {
            /// <summary>
            /// _factory and _isOpenTransaction are handed to FactoryTranscation.OpenConnection and
            /// CloseConnection in every method, so a ReturnOrder built on a caller's factory joins
            /// that caller's work.
            /// </summary>
            private DatabaseFactory.Factory _factory = null;            //数据库操作工厂  
            private bool _isOpenTransaction = false;                    //是否启用事务

            #region 构造函数
            /// <summary>
            /// 构造函数
            /// </summary>
            public ReturnOrder()
            {

            }
            /// <summary>
            /// 构造函数
            /// </summary>
            /// <param name="factory">数据库访问工厂实例</param>
            /// <param name="isOpenTransaction">是否开启事务</param>
            public ReturnOrder(DatabaseFactory.Factory factory, bool isOpenTransaction)
            {
                _factory = factory;
                // With a null factory, _isOpenTransaction stays false whatever the argument, so
                // the methods never request a transaction on the connection OpenConnection
                // supplies for them.
                if (_factory == null)
                {
                    _isOpenTransaction = false;
                }
                else
                {
                    _isOpenTransaction = isOpenTransaction;
                }
            }
            #endregion

            /// <summary>
            /// 向F8_ReturnOrder中添加退货订单
            /// </summary>
            /// <param name="fields"></param>
            /// <param name="values"></param>
            /// <param name="erMsg">失败时返回错误信息</param>
            /// <returns>失败返回-1，成功返回新增数据ID</returns>
            public long AddReturnOrder(Factory.FieldCollect fields, Factory.FieldValueCollect values, out string erMsg)
            {
                erMsg = string.Empty;
                // The same open/close pattern runs through ReturnOrder and TaxInvoice:
                // CloseConnection's third argument is true on every failure path and false on
                // success, with the instance's transaction flag passed in the second and fourth
                // places.
                Factory contextFactory = FactoryTranscation.OpenConnection(_factory, _isOpenTransaction);
                long line = -1;
                try
                {
                    // fields and values go to F8_ReturnOrder unchecked; a result of 0 or less is
                    // turned into -1 with message 40010.
                    line = contextFactory.Insert("F8_ReturnOrder", fields, values);
                    if (line <= 0)
                    {
                        FactoryTranscation.CloseConnection(contextFactory, _isOpenTransaction, true, _isOpenTransaction);
                        erMsg = SitePublicFunction.BuildReturnMsg(40010);
                        return -1;
                    }
                }
                catch (Exception e)
                {
                    FactoryTranscation.CloseConnection(contextFactory, _isOpenTransaction, true, _isOpenTransaction);
                    SitePublicFunction.RecordError(e);
                    erMsg = e.ToString();
                    return -1;
                }
                FactoryTranscation.CloseConnection(contextFactory, _isOpenTransaction, false, _isOpenTransaction);
                return line;
            }
            /// <summary>
            /// 根据退货订单id查询退货订单
            /// </summary>
            /// <param name="id">退货订单id</param>
            /// <param name="erMsg">错误信息</param>
            /// <returns></returns>
            public DataRow GetReturnOrderbyLineId(long id, out string erMsg)
            {
                erMsg = string.Empty;
                Factory contextFactory = FactoryTranscation.OpenConnection(_factory, _isOpenTransaction);
                DataTable returnOrder = null;
                try
                {
                    // Reads the VF8_ReturnOrder view rather than the table, and only the first
                    // matching row is returned.
                    returnOrder = contextFactory.Open("VF8_ReturnOrder", null, "Id=" + id, "", 0, 0);
                }
                catch (Exception e)
                {
                    FactoryTranscation.CloseConnection(contextFactory, _isOpenTransaction, true, _isOpenTransaction);
                    SitePublicFunction.RecordError(e);
                    erMsg = e.ToString();
                    return null;
                }
                FactoryTranscation.CloseConnection(contextFactory, _isOpenTransaction, false, _isOpenTransaction);

                // Not found returns null with erMsg empty, while a query exception returns null
                // with erMsg set, which is how a caller tells the two apart.
                if (returnOrder == null || returnOrder.Rows.Count == 0)
                {
                    return null;
                }

                return returnOrder.Rows[0];
            }
            /// <summary>
            /// 根据条件分页查询退货订单
            /// </summary>
            /// <param name="condition">退货订单条件</param>
            /// <param name="beignIndex">起始索引</param>
            /// <param name="pageSize">查询数量</param>
            /// <param name="erMsg">错误信息</param>
            /// <returns>退货订单列表</returns>
            public DataTable GetReturnOrderByCondition(string condition, int beignIndex, int pageSize, out string erMsg)
            {
                erMsg = string.Empty;
                Factory contextFactory = FactoryTranscation.OpenConnection(_factory, _isOpenTransaction);
                DataTable dt = null;
                try
                {
                    // condition is used verbatim as the WHERE text, so the caller builds it whole;
                    // beignIndex and pageSize are passed straight through to Open.
                    dt = contextFactory.Open("VF8_ReturnOrder", null, condition, "", beignIndex, pageSize);
                }
                catch (Exception e)
                {
                    FactoryTranscation.CloseConnection(contextFactory, _isOpenTransaction, true, _isOpenTransaction);
                    SitePublicFunction.RecordError(e);
                    erMsg = e.ToString();
                    return null;
                }
                FactoryTranscation.CloseConnection(contextFactory, _isOpenTransaction, false, _isOpenTransaction);
                return dt;
            }
        }
        /// <summary>
        /// 前台增值税发票相关逻辑
        /// </summary>
        public class TaxInvoice
        {
            /// <summary>
            /// Same shared-factory arrangement as ReturnOrder; every method here also depends on
            /// the current login through User.IsLogined.
            /// </summary>
            private DatabaseFactory.Factory _factory = null;            //数据库操作工厂  
            private bool _isOpenTransaction = false;                    //是否启用事务

            #region 构造函数
            /// <summary>
            /// 构造函数
            /// </summary>
            public TaxInvoice()
            {

            }
            /// <summary>
            /// 构造函数
            /// </summary>
            /// <param name="factory">数据库访问工厂实例</param>
            /// <param name="isOpenTransaction">是否开启事务</param>
            public TaxInvoice(DatabaseFactory.Factory factory, bool isOpenTransaction)
            {
                _factory = factory;
                if (_factory == null)
                {
                    _isOpenTransaction = false;
                }
                else
                {
                    _isOpenTransaction = isOpenTransaction;
                }
            }
            #endregion

            /// <summary>
            /// 向F8_TaxInvoice中添加增值税发票数据
            /// </summary>
            /// <param name="fields"></param>
            /// <param name="values"></param>
            /// <param name="erMsg">失败时返回错误信息</param>
            /// <returns>失败返回-1，成功返回新增数据ID</returns>
            public long InsertTaxInvoice(Factory.FieldCollect fields, Factory.FieldValueCollect values, out string erMsg)
            {
                erMsg = string.Empty;
                Factory contextFactory = FactoryTranscation.OpenConnection(_factory, _isOpenTransaction);
                long line = -1;
                User user = new User();
                // No logged-in user returns -1 before the insert, with erMsg empty.
                long userId = user.IsLogined();
                if (userId < 1)
                {
                    return -1;
                }
                // UserId is appended to the caller's own collections, so passing the same fields
                // and values to a second call would add it twice.
                fields.Add("UserId");
                values.Add(userId);
                try
                {
                    line = contextFactory.Insert("F8_TaxInvoice", fields, values);

                }
                catch (Exception e)
                {
                    FactoryTranscation.CloseConnection(contextFactory, _isOpenTransaction, true, _isOpenTransaction);
                    SitePublicFunction.RecordError(e);
                    erMsg = e.ToString();
                    return -1;
                }
                // A row count of 0 or less is a failure distinct from an exception: it gets a
                // fixed message rather than the exception text.
                if (line <= 0)
                {
                    FactoryTranscation.CloseConnection(contextFactory, _isOpenTransaction, true, _isOpenTransaction);
                    erMsg = "插入增值税发票数据失败";
                    return -1;
                }
                FactoryTranscation.CloseConnection(contextFactory, _isOpenTransaction, false, _isOpenTransaction);
                return line;
            }
            /// <summary>
            /// 编辑增值数据
            /// </summary>
            /// <param name="fields"></param>
            /// <param name="values"></param>
            /// <param name="erMsg">失败时返回错误信息</param>
            /// <returns></returns>
            public long UpdateTaxInvoiceById(int id, Factory.FieldCollect fields, Factory.FieldValueCollect values, out string erMsg)
            {
                long line = -1;
                erMsg = string.Empty;
                Factory contextFactory = FactoryTranscation.OpenConnection(_factory, _isOpenTransaction);
                // The field and value lists must be the same length, otherwise -1 is returned with
                // no message.
                if (fields.Count != values.Count)
                {
                    return -1;
                }
                // The existing row is fetched through GetTaxInvoiceById, which filters on the
                // logged-in user, so an id belonging to someone else, or no login, ends here with
                // -1 before anything is updated.
                DataTable dt = GetTaxInvoiceById(id, out erMsg);
                if (!string.IsNullOrEmpty(erMsg))
                {
                    return -1;
                }
                if (dt == null || dt.Rows.Count < 1)
                {
                    return -1;
                }
                // Keeps the four stored upload paths from before the update, so the files they
                // name can be compared with the new values afterwards.
                string[] paths = new string[] { dt.Rows[0]["BusinessLicense"].ToString(), dt.Rows[0]["TaxRegistration"].ToString(), dt.Rows[0]["BankLicence"].ToString(), dt.Rows[0]["TaxpayerCertif"].ToString() };
                try
                {
                    line = contextFactory.Update("F8_TaxInvoice", fields, values, "Id=" + id);
                }
                catch (Exception e)
                {
                    FactoryTranscation.CloseConnection(contextFactory, _isOpenTransaction, true, _isOpenTransaction);
                    erMsg = "插入增值税发票数据失败";
                    SitePublicFunction.RecordError(e);
                    return -1;
                }
                // Passes line <= 0 as the failure flag, so an update that touches no row closes
                // the same way as an error.
                FactoryTranscation.CloseConnection(contextFactory, _isOpenTransaction, line <= 0, _isOpenTransaction);
                if (line > 0)
                {
                    string[] values2 = new string[4];
                    // Picks the new values of the four file fields out of the update, matching
                    // names case-insensitively into the same slots as paths; these values must be
                    // strings or the cast throws.
                    for (int i = 0; i < fields.Count; i++)
                    {
                        string key = fields[i].ToLower();
                        if (key == "businesslicense")
                        {
                            values2[0] = (string)values[i];
                        }
                        else if (key == "taxregistration")
                        {
                            values2[1] = (string)values[i];
                        }
                        else if (key == "banklicence")
                        {
                            values2[2] = (string)values[i];
                        }
                        else if (key == "taxpayercertif")
                        {
                            values2[3] = (string)values[i];
                        }
                    }
                    for (int i = 0; i < paths.Length; i++)
                    {
                        // An old file under /Images/Upload/ is deleted when its stored path is
                        // non-empty and differs from its slot in values2. For example,
                        // BusinessLicense changing from a.jpg to b.jpg deletes a.jpg. A delete
                        // that throws is ignored, so the update still returns its row count.
                        if (!string.IsNullOrEmpty(paths[i]) && paths[i] != values2[i])
                        {
                            if (System.IO.File.Exists(System.IO.Path.Combine(HttpContext.Current.Request.MapPath("/Images/Upload/"), paths[i])))
                            {
                                try
                                {
                                    System.IO.File.Delete(System.IO.Path.Combine(HttpContext.Current.Request.MapPath("/Images/Upload/"), paths[i]));
                                }
                                catch { }
                            }
                        }
                    }
                }
                return line;
            }
            /// <summary>
            /// 根据主键id查询增值票数据
            /// </summary>
            /// <param name="id">主键</param>
            /// <param name="erMsg">错误信息</param>
            /// <returns></returns>
            public DataTable GetTaxInvoiceById(int id, out string erMsg)
            {
                erMsg = string.Empty;
                DataTable dt = null;
                Factory contextFactory = FactoryTranscation.OpenConnection(_factory, _isOpenTransaction);
                User user = new User();
                long userId = user.IsLogined();
                // No login returns null with erMsg empty.
                if (userId < 1)
                {
                    return null;
                }
                // Rows are always limited to the logged-in member; an id above 0 narrows the
                // result to one invoice, while 0 or below returns all of that member's invoices.
                string condition = "UserId=" + userId;
                if (id > 0)
                {
                    condition += " and Id=" + id;
                }
                try
                {
                    dt = contextFactory.Open("F8_TaxInvoice", null, condition, "", 0, 0);
                }
                catch (Exception e)
                {
                    FactoryTranscation.CloseConnection(contextFactory, _isOpenTransaction, true, _isOpenTransaction);
                    SitePublicFunction.RecordError(e);
                    erMsg = e.ToString();
                    return null;
                }
                FactoryTranscation.CloseConnection(contextFactory, _isOpenTransaction, false, _isOpenTransaction);
                return dt;
            }
        }
    }
}
