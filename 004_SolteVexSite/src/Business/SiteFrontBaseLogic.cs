/*
 * Handles member account data for the site's front end as part of the nested User class. It
 * credits online recharges to a member's balance, keeps delivery addresses, and manages group
 * membership, group definitions and per-member status rows. Most methods get a connection from the
 * shared _factory and _isOpenTransaction fields through FactoryTranscation.OpenConnection and
 * release it with CloseConnection, passing true as the third argument on failure paths and false
 * on success. OnlineRecharge instead creates its own factory, runs four writes in one explicit
 * transaction, then hands off to Order or ExchangeOrder. The address-editing methods return the
 * member's full address list from GetDeliveryAddress whether they succeed or fail. The group and
 * status helpers report failure through a false result and an out message.
 */
using System;
using System.Data;
using System.Web;
using Shove;
using Shove.DatabaseFactory;
using Enyim.Caching;

namespace SolteVex.Site.Business
{
    public partial class SiteFrontBaseLogic
    {
        public partial class User
        {
            /// <summary>
            /// 用户充值
            /// </summary>
            /// <param name="userId">用户ID</param>
            /// <param name="money">应到账金额</param>
            /// <param name="formalitiesFees">手续费</param>
            /// <param name="realMoney">实际支付金额</param>
            /// <param name="payNumber">订单号</param>
            /// <param name="payBank">支付渠道</param>
            /// <param name="description">描述</param>
            /// <param name="log"></param>
            /// <param name="returnDescription">为出现-1 到 -10 的失败情况时，  返回给调用端的描述</param>
            /// <returns>成功返回 1； 失败则返回如下描述：
            /// 0 成功
            /// -1 读取在线充值记录失败！
            /// -2 无对应充值记录！
            /// -4 该充值金额不一致(流水号：)!
            /// -5 写入支付流水号约束表失败 ;
            /// -6 更新账户金额失败:
            /// -7 账户明细写入失败 ;
            /// -8 支付明细表状态更新失败。
            /// </returns>
            public virtual int OnlineRecharge(long userId, double money, double formalitiesFees, double realMoney, long payNumber, string payBank, string description, SolteVex.Site.Log.OnlinePayLog log, ref string returnDescription)
            {
                // returnDescription is cleared first, so the exception path (-10) and the
                // already-credited path (1) return it empty; the -1 to -9 paths fill it in, and
                // the order follow-ups replace it.
                returnDescription = string.Empty;

                // A new factory is created here rather than taken from _factory, so this method
                // owns the connection and closes it itself before each return below.
                Shove.DatabaseFactory.Factory factory = new Shove.DatabaseFactory.FactoryManager().factory;
                DataTable dt = null;
                try
                {
                    // The payment row is read by its Id (the pay number) and the member's Id
                    // together, so a pay number that belongs to another member finds no row and
                    // ends in -2.
                    dt = factory.Open("F8_UserPayDetails", new Factory.FieldCollect("PayType,Money,FormalitiesFees,RealMoney,OrderType,OrderId,Status,DealDateTime"), "Id = " + payNumber + " and UserId = " + userId.ToString(), "",0,0);
                }
                catch (Exception ex)
                {
                    factory.Close();
                    // The exception goes only to the log; the caller gets -10 with an empty
                    // description.
                    log.Error("00:OnlineRecharge",ex);
                    return -10;
                }

                // A null table, as distinct from a thrown error, is reported as -1 with a database
                // read/write message.
                if (dt == null)
                {
                    factory.Close();
                    returnDescription = "数据库读写错误";
                    log.Fatal("01:" + returnDescription);
                    return -1;
                }
                if (dt.Rows.Count <= 0)
                {
                    factory.Close();
                    returnDescription = "无对应数据";
                    log.Fatal("02:" + returnDescription);
                    return -2;
                }

                // Status 1 marks the payment as already credited, and returning 1 here without
                // touching the balance stops a repeated call for the same pay number from
                // crediting twice. An unparsable Status reads as 0 and processing goes on.
                if (_Convert.StrToInt(dt.Rows[0]["Status"].ToString(), 0) == 1)
                {
                    factory.Close();
                    return 1;// 重复订单(由于随机数量的重复问题导致)
                }

                // The expected amount must equal the stored Money exactly as doubles: a stored 100
                // against a money of 100.0 passes, while a stored 99.5 against 100 returns -4. The
                // amount credited later is the stored RealMoney, not this argument.
                if (_Convert.StrToDouble(dt.Rows[0]["Money"].ToString(), 0) != money)
                {
                    factory.Close();
                    returnDescription = "该充值金额不一致(流水号：" + payNumber + ")";
                    log.Fatal("04:" + returnDescription);
                    return -4;
                }

                //更新余额情况
                int type = _Convert.StrToInt(dt.Rows[0]["OrderType"].ToString(), -1);
                // OrderType and OrderId come from the payment row and fall back to -1 when
                // unparsable. After the commit, OrderType decides which order, if any, is settled
                // with this payment.
                int orderId = _Convert.StrToInt(dt.Rows[0]["OrderId"].ToString(), -1);
                long ret = -1;
                // The four writes below share one transaction, and each failure path calls
                // RollbackTranscation before closing. None of the earlier writes is therefore
                // committed on its own.
                factory.BeginTransaction();

                try // 如果失败 则更新失败
                {
                    // The pay number and its RealMoney go into the pay-number table first. If this
                    // insert is rejected, either as a negative result (-5) or as a thrown error
                    // (-9), the recharge stops before the balance changes.
                    ret = factory.Insert("F8_UserPayNumberList", new Factory.FieldCollect("PayNumber,Money"), new Factory.FieldValueCollect(new object[] { payNumber, dt.Rows[0]["RealMoney"].ToString() }));
                    if (ret < 0)
                    {
                        factory.RollbackTranscation();
                        factory.Close();
                        returnDescription = "流水号约束表写入失败";
                        log.Fatal("05:" + returnDescription);
                        return -5;
                    }

                    // 用户账户余额增加
                    ret = factory.Update("T_Users"
                                     , new Factory.FieldCollect("Balance")
                                     , new Factory.FieldValueCollect(new object[] { new Factory.FieldValueCalculate("Balance", "Balance + " + dt.Rows[0]["RealMoney"].ToString()) })
                                     , "Id = " + userId.ToString()
                                     );
                    // The balance update above is computed in SQL as the current Balance plus the
                    // stored RealMoney text. With a RealMoney of 98.5, the expression sent is
                    // "Balance + 98.5".
                    if (ret < 0)
                    {
                        factory.RollbackTranscation();
                        factory.Close();
                        returnDescription = "用户账户余额更新失败";
                        log.Fatal("06:" + returnDescription);
                        return -6;
                    }

                    // 用户账户明细新增
                    ret = factory.Insert("F8_UserDetails"
                                     , new Factory.FieldCollect("UserId,OrderType,OrderId,DateTime,OperType,Money,FormalitiesFees,UserPayDetailId,PayBank,Description")
                                     , new Factory.FieldValueCollect(new object[] { userId, type, orderId, SitePublicFunction.FormatDateTimeToString(DateTime.Now), 1, dt.Rows[0]["RealMoney"].ToString(), formalitiesFees, payNumber, payBank, description })
                                     );
                    // The detail insert has a stricter test than the updates: it must return at
                    // least 1, while the updates fail only on a negative result. The row records
                    // OperType 1, RealMoney as Money, and the pay number as the link back to the
                    // payment row.
                    if (ret < 1)
                    {
                        factory.RollbackTranscation();
                        factory.Close();
                        returnDescription = "用户账户明细写入失败";
                        log.Fatal("07:" + returnDescription);
                        return -7;
                    }

                    // 支付明细表更新为成功
                    ret = factory.Update("F8_UserPayDetails"
                        , new Factory.FieldCollect("Status,DealDateTime")
                        , new Factory.FieldValueCollect(new object[] { "1", SitePublicFunction.FormatDateTimeToString(DateTime.Now) })
                        , "Id = " + payNumber.ToString()
                        );
                    // The payment row is set to Status 1 with the deal time. This is the flag
                    // checked at the top, so a later call with the same pay number returns 1. The
                    // update filters by Id alone, and a failure is passed to SysError as well as
                    // to the log.
                    if (ret < 0)
                    {
                        factory.RollbackTranscation();
                        factory.Close();
                        SitePublicFunction.SysError(new Exception("用户支付明细表更新失败"));
                        returnDescription = "用户支付明细表更新失败";
                        log.Fatal("08:" + returnDescription);
                        return -8;
                    }
                }
                catch (Exception ex)
                {
                    // Any exception from the four writes ends here: rollback, close, and the
                    // exception message becomes the description with code -9.
                    factory.RollbackTranscation();
                    factory.Close();
                    returnDescription = ex.Message;
                    log.Error("09:" + ex.Message);
                    return -9;
                }
                // Commit happens only after all four checks pass. The connection is closed before
                // the order logic below runs, so a failure there does not undo the credited
                // balance.
                factory.CommitTranscation();
                factory.Close();

                // OrderType 1 settles an order and 2 settles an exchange order's price difference;
                // the called method's result and description replace this method's own. Any other
                // type, including -1 from an unparsable value, leaves the funds in the balance and
                // returns 0.
                if (type == 1)
                {
                    // 充值成功后支付相应的订单
                    Order tmpOrder = new SiteFrontBaseLogic.Order();
                    return tmpOrder.OnlinePayedLogic(payNumber, userId, log, out returnDescription);
                }

                if (type == 2)
                {
                    // 充值成功后支付换货单的补差额
                    ExchangeOrder tmpOrder = new SiteFrontBaseLogic.ExchangeOrder();
                    return tmpOrder.OnlinePayedLogic(payNumber, userId, log, out returnDescription);
                }

                return 0;
            }

            #region 收货地址

            /// <summary>
            /// 取得收货地址数据
            /// </summary>
            /// <param name="id">传入-1取得全部收货地址数据，如传入ID值，取得相应ID的收货地址数据</param>
            /// <param name="userId">传入-1新增收货地址数据，如传入用户ID值，取得相应用户的相应ID的收货地址数据</param>
            /// <param name="erMsg"></param>
            /// <returns></returns>
            public virtual DataTable GetDeliveryAddress(long id, long userId, out string erMsg)
            {
                // The connection comes from the shared _factory and _isOpenTransaction fields, not
                // from a new factory as in OnlineRecharge.
                Factory factory = FactoryTranscation.OpenConnection(_factory, _isOpenTransaction);
                erMsg = string.Empty;
                string where = "";
                // Only a positive id narrows the filter to one address. For id 5 and userId 7 the
                // filter is "Id = 5 and UserId = 7", while id -1 gives "UserId = 7" and every
                // address of that member.
                if (id > 0)
                {
                    where = "Id = " + id.ToString() + " and ";
                }

                DataTable dt = null;
                try
                {
                    dt = factory.Open("VF8_DeliveryAddress"
                                      , null
                                      , where + "UserId = " + userId.ToString()
                                      , ""
                                      , 0
                                      , 0
                        );
                }
                catch (Exception ex)
                {
                    // On an exception the method returns null with the full exception text in
                    // erMsg, so callers must handle a null table as well as an empty one.
                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, _isOpenTransaction);
                    erMsg = ex.ToString();
                    SitePublicFunction.RecordError(ex);
                    return null;
                }


                FactoryTranscation.CloseConnection(factory, _isOpenTransaction, false, _isOpenTransaction);
                return dt;
            }

            /// <summary>
            /// 设置默认收货地址
            /// </summary>
            /// <param name="userId">当前处理的用户ID</param>
            /// <param name="id">指定设置为默认地址的ID</param>
            /// <param name="erMsg"></param>
            /// <returns></returns>
            public virtual DataTable SetDefaultDeliveryAddress(long userId, long id, SolteVex.Site.Log.OnlinePayLog log, out string erMsg)
            {
                erMsg = string.Empty;
                // True is passed as the second argument here, where the read methods pass
                // _isOpenTransaction. Every exit of this method closes with true as the fourth
                // argument.
                Factory factory = FactoryTranscation.OpenConnection(_factory, true);
                long ret = -1;

                try
                {
                    // This step clears IsDefault on every address of the member that has it set,
                    // so the next update leaves only the chosen address marked.
                    ret = factory.Update("F8_DeliveryAddress"
                         , new Factory.FieldCollect("IsDefault")
                         , new Factory.FieldValueCollect(new object[] { 0 })
                         , "IsDefault = 1" + " and UserId = " + userId.ToString()
                        );
                    // Only a negative result counts as failure; clearing zero rows is normal when
                    // the member has no default yet.
                    if (ret < 0)
                    {
                        FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, true);
                        erMsg = "原默认收货地址更新为非默认失败";
                        log.Warning("01: 原默认收货地址更新为非默认失败");
                        // Every exit, success or failure, returns the member's whole address list
                        // (id -1), so the caller gets a list to show either way. The kind of
                        // failure is recorded in the log with its numbered prefix.
                        return this.GetDeliveryAddress(-1, userId, out erMsg);
                    }

                    // The chosen address is then marked, with the filter scoped by the member's Id
                    // as well as the address Id.
                    ret = factory.Update("F8_DeliveryAddress"
                        , new Factory.FieldCollect("IsDefault")
                        , new Factory.FieldValueCollect(new object[] { 1 })
                        , "UserId = " + userId.ToString() + " and Id = " + id.ToString()
                        );
                    if (ret < 0)
                    {
                        FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, true);
                        erMsg = "设置默认收货地址更新失败";
                        log.Warning("02: 设置默认收货地址更新失败");
                        return this.GetDeliveryAddress(-1, userId, out erMsg);
                    }

                }
                catch (Exception ex)
                {
                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, true);
                    erMsg = ex.ToString();
                    log.Warning("09:" + ex.Message);
                    return this.GetDeliveryAddress(-1, userId, out erMsg);
                }
                FactoryTranscation.CloseConnection(factory, _isOpenTransaction, false, true);
                return this.GetDeliveryAddress(-1, userId, out erMsg);
            }

            /// <summary>
            ///  编辑收货地址
            /// </summary>
            /// <param name="UserId"></param>
            /// <param name="Id"></param>
            /// <param name="Contacter"></param>
            /// <param name="Telephone"></param>
            /// <param name="Mobile"></param>
            /// <param name="PostCode"></param>
            /// <param name="Address"></param>
            /// <param name="CountryId"></param>
            /// <param name="ProvinceId"></param>
            /// <param name="CityId"></param>
            /// <param name="AreaId"></param>
            /// <param name="IsDefault"></param>
            /// <param name="log"></param>
            /// <param name="erMsg"></param>
            /// <returns></returns>
            public virtual DataTable EditDeliveryAddress(long UserId, long Id, string Contacter, string Telephone, string Mobile, string PostCode, string Address,
                int CountryId, int ProvinceId, int CityId, int AreaId, int IsDefault, SolteVex.Site.Log.OnlinePayLog log, out string erMsg)
            {
                erMsg = string.Empty;
                // As in SetDefaultDeliveryAddress, true is passed as the second argument and every
                // exit closes with true as the fourth.
                Factory factory = FactoryTranscation.OpenConnection(_factory, true);
                long ret = -1;

                // When the edited or new address is to become the default, the member's existing
                // default is cleared first. This step has its own try block.
                if (IsDefault == 1)
                {
                    try
                    {
                    ret = factory.Update("F8_DeliveryAddress"
                         , new Factory.FieldCollect("IsDefault")
                         , new Factory.FieldValueCollect(new object[] { 0 })
                         , "IsDefault = 1" + " and UserId = " + UserId.ToString()
                        );
                    }
                    catch (Exception ex)
                    {
                        FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, true);
                        erMsg = ex.ToString();
                        log.Warning("01:" + ex.Message);
                        return this.GetDeliveryAddress(-1, UserId, out erMsg);
                    }
                    // The clear step's result is checked outside its try block, so a thrown error
                    // and a negative result take separate exits with the same outcome.
                    if (ret < 0)
                    {
                        FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, true);
                        erMsg = "原默认收货地址更新为非默认失败";
                        log.Warning("01: 原默认收货地址更新为非默认失败");
                        return this.GetDeliveryAddress(-1, UserId, out erMsg);
                    }
                }

                // A positive Id rewrites all ten columns of that address for this member,
                // IsDefault included. Otherwise a new row is inserted with UserId added in front
                // of the same columns.
                if (Id > 0)  // 如果存在则更新否则新增
                {
                    try
                    {
                        ret = factory.Update("F8_DeliveryAddress"
                        , new Factory.FieldCollect("Contacter,Telephone,Mobile,PostCode,Address,CountryId,ProvinceId,CityId,AreaId,IsDefault")
                        , new Factory.FieldValueCollect
                              (new object[] { Contacter, Telephone, Mobile, PostCode, Address,
                                                CountryId, ProvinceId, CityId, AreaId, IsDefault
                                            }
                              )
                        , "UserId = " + UserId.ToString() + " and Id = " + Id.ToString()
                        );
                        if (ret < 0)
                        {
                            FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, true);
                            erMsg = "收货地址更新失败";
                            log.Warning("02: 收货地址更新失败");
                            return this.GetDeliveryAddress(-1, UserId, out erMsg);
                        }
                    }
                    catch (Exception ex)
                    {
                        FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, true);
                        erMsg = ex.ToString();
                        log.Warning("03:" + ex.Message);
                        return this.GetDeliveryAddress(-1, UserId, out erMsg);
                    }
                    // The update path returns here and never reaches the insert below.
                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, false, true);
                    return this.GetDeliveryAddress(-1, UserId, out erMsg);
                }

                // An exception from this insert rolls back the transaction and closes the
                // connection.
                try
                {
                ret = factory.Insert("F8_DeliveryAddress"
                        , new Factory.FieldCollect("UserId,Contacter,Telephone,Mobile,PostCode,Address,CountryId,ProvinceId,CityId,AreaId,IsDefault")
                        , new Factory.FieldValueCollect(new object[] { UserId, Contacter, Telephone, Mobile, PostCode, Address, CountryId, ProvinceId, CityId, AreaId, IsDefault })
                        );
                }
                catch (Exception ex)
                {
                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, true);
                    erMsg = ex.ToString();
                    log.Warning("04:" + ex.Message);
                    return this.GetDeliveryAddress(-1, UserId, out erMsg);
                }
                // Unlike the update, the insert treats a zero result as failure as well as a
                // negative one.
                if (ret <= 0)
                {
                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, true);
                    erMsg = "新增收货地址失败";
                    log.Warning("04: 新增收货地址失败");
                    return this.GetDeliveryAddress(-1, UserId, out erMsg);
                }
                FactoryTranscation.CloseConnection(factory, _isOpenTransaction, false, true);
                return this.GetDeliveryAddress(-1, UserId, out erMsg);
            }

            /// <summary>
            /// 修改个人地址
            /// </summary>
            public virtual DataTable EditDeliveryAddress(long userId, long id, Factory.FieldCollect fields, Factory.FieldValueCollect values, out string erMsg)
            {
                erMsg = string.Empty;

                long ret = -1;
                int flag = 0;
                // The caller's field list is scanned for IsDefault, with or without brackets and
                // in any case. Its value is read as a boolean into flag (1 or 0, and 0 when
                // unparsable); if the field appears twice, the last one wins.
                for (int i = 0; i < fields.Count; i++)
                {
                    if (fields[i].ToString().ToLower() == "isdefault" || fields[i].ToString().ToLower() == "[isdefault]")
                        flag = _Convert.StrToBool(values[i].ToString(), false) ? 1 : 0;
                }

                // Unlike the ten-argument overload, this one does not clear the old default before
                // writing. The default is fixed afterwards in a single statement.
                Factory factory = FactoryTranscation.OpenConnection(_factory, true);
                // Every address list returned from this method is read through this new User
                // instance rather than through this one.
                User usr = new User();

                if (id > 0)  // 如果存在则更新否则新增
                {
                    try
                    {
                        // The caller's fields and values are written as given, scoped to this
                        // member and address.
                        ret = factory.Update("F8_DeliveryAddress", fields, values, "UserId = " + userId + " and Id = " + id);
                        if (ret < 0)
                        {
                            FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, true);
                            erMsg = "收货地址更新失败";
                            SitePublicFunction.RecordMsg("02: 收货地址更新失败");
                            return usr.GetDeliveryAddress(-1, userId, out erMsg);
                        }

                        // When flag is 1, one update rewrites IsDefault on all of the member's
                        // addresses with a CASE expression. For id 5 and rows 3, 5 and 9, row 5
                        // gets 1 and rows 3 and 9 get 0. With flag 0, the caller's own IsDefault
                        // value stays as written and other rows are left alone.
                        if (flag > 0)
                            if (factory.Update("F8_DeliveryAddress",
                                    new Factory.FieldCollect("IsDefault"),
                                    new Factory.FieldValueCollect(new object[] { new Factory.FieldValueCalculate("IsDefault", "case when Id = " + id + " then " + flag + " else 0 end") }),
                                    "UserId = " + userId) < 0)
                            {
                                FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, true);
                                erMsg = "收货地址更新失败";
                                SitePublicFunction.RecordMsg("02: 收货地址更新失败");
                                return usr.GetDeliveryAddress(-1, userId, out erMsg);
                            }
                    }
                    catch (Exception ex)
                    {
                        FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, true);
                        erMsg = ex.ToString();
                        SitePublicFunction.RecordMsg("03:" + ex.Message);
                        return usr.GetDeliveryAddress(-1, userId, out erMsg);
                    }

                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, false, true);
                    return usr.GetDeliveryAddress(-1, userId, out erMsg);
                }

                try
                {

                    // The insert uses only the caller's fields and values, so UserId has to be
                    // among them. The userId argument serves only the default update and the
                    // returned list.
                    ret = factory.Insert("F8_DeliveryAddress", fields, values);
                    if (ret <= 0)
                    {
                        FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, true);
                        erMsg = "新增收货地址失败";
                        SitePublicFunction.RecordMsg("04: 新增收货地址失败");
                        return usr.GetDeliveryAddress(-1, userId, out erMsg);
                    }

                    // The insert's return value is used as the new row's Id in the CASE
                    // expression. If the insert returns 12, address 12 becomes the member's only
                    // default.
                    if (flag > 0)
                        if (factory.Update("F8_DeliveryAddress"
                                , new Factory.FieldCollect("IsDefault")
                                , new Factory.FieldValueCollect(new object[] { new Factory.FieldValueCalculate("IsDefault", "case when Id = " + ret + " then " + flag + " else 0 end") })
                                , "UserId = " + userId) < 0
                            )
                        {
                            FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, true);
                            erMsg = "收货地址更新失败";
                            SitePublicFunction.RecordMsg("02: 收货地址更新失败");
                            return usr.GetDeliveryAddress(-1, userId, out erMsg);
                        }
                }
                catch (Exception ex)
                {
                    // On an exception the error is recorded with RecordError, and erMsg is set to
                    // a fixed message rather than the exception text.
                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, true);
                    SitePublicFunction.RecordError(ex);
                    erMsg = "新增收货地址失败";
                    SitePublicFunction.RecordMsg("04: 新增收货地址失败");
                    return usr.GetDeliveryAddress(-1, userId, out erMsg);
                }

                FactoryTranscation.CloseConnection(factory, _isOpenTransaction, false, true);
                return usr.GetDeliveryAddress(-1, userId, out erMsg);
            }


            /// <summary>
            /// 删除收货地址数据
            /// </summary>
            /// <param name="UserId">用户ID</param>
            /// <param name="DeliveryId">收货地址ID</param>
            /// <param name="erMsg">error</param>
            /// <returns>
            /// "1":未登陆账户密码错,
            /// "2":删除失败
            /// "3":删除失败,参数不合法,与登陆账户ID不一致
            /// "100":删除成功</returns>
            public virtual string DeleteDeliveryAddress(long UserId, long DeliveryId, out string erMsg)
            {
                erMsg = string.Empty;
                // IsLogined gives the signed-in member's Id, negative when nobody is signed in
                // ("1"). The requested UserId must equal it, or the call returns "3" without
                // touching the database.
                long UserIdTemp = IsLogined();
                if (UserIdTemp < 0)
                {
                    return "1";
                }
                if (UserIdTemp == UserId)
                {
                    Factory factory = FactoryTranscation.OpenConnection(_factory, _isOpenTransaction);
                    long ret = -1;

                    try
                    {
                        // Both Ids are written into the filter as quoted values, and the member Id
                        // is the one confirmed by the session check.
                        ret = factory.Delete("F8_DeliveryAddress"
                                             , "userId='" + UserIdTemp + "' and Id='" + DeliveryId + "'"
                            );
                    }
                    catch (Exception ex)
                    {
                        FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, _isOpenTransaction);
                        erMsg = ex.ToString();
                        SitePublicFunction.RecordError(ex);
                        return "2";
                    }

                    // Any non-negative result returns "100", including a delete that matched no
                    // row. Only a negative result or an exception gives "2".
                    if (ret >= 0)
                    {
                        FactoryTranscation.CloseConnection(factory, _isOpenTransaction, false, _isOpenTransaction);
                        return "100";
                    }
                    else
                    {
                        FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, _isOpenTransaction);
                        return "2";
                    }
                }
                else
                {
                    return "3";
                }
            }


            #endregion 收货地址 id

            #region 会员组

            /// <summary>
            /// The condition string becomes the whole filter text, unchanged. On an exception the
            /// method returns null with the exception text in erMsg.
            /// </summary>
            public DataTable GetUserGroupByCondition(string condition, out string erMsg)
            {
                erMsg = string.Empty;
                Factory factory = FactoryTranscation.OpenConnection(_factory, _isOpenTransaction);
                DataTable dt = null;
                try
                {
                    dt = factory.Open("T_UserGroup", null, condition, "", 0, 0);
                }
                catch (Exception ex)
                {
                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, _isOpenTransaction);
                    erMsg = ex.ToString();
                    SitePublicFunction.RecordError(ex);
                    return null;
                }

                FactoryTranscation.CloseConnection(factory, _isOpenTransaction, false, _isOpenTransaction);
                return dt;
            }

            /// <summary>
            /// 根据会员Id取用户组
            /// </summary>
            /// <param name="userId"></param>
            /// <param name="erMsg"></param>
            /// <returns></returns>
            public DataRow GetUserGroupByUserId(long userId, out string erMsg)
            {
                erMsg = string.Empty;
                // Membership is kept in T_UserInUGroup, and the subquery selects every group of
                // the member; for userId 7 it reads "Id in (select GroupId from T_UserInUGroup
                // where UserId=7)". Only the first row returned is kept, and no ordering is
                // requested.
                string condition = "Id in (select GroupId from T_UserInUGroup where UserId=" + userId.ToString() + ")";
                // The read runs through a new User built from this instance's factory and
                // transaction flag, so it uses the same connection settings.
                User user = new User(_factory, _isOpenTransaction);
                DataTable dt = user.GetUserGroupByCondition(condition, out erMsg);
                // A member with no group and a failed read both return null; only erMsg tells the
                // two cases apart.
                if (dt == null || dt.Rows.Count == 0)
                {
                    return null;
                }
                return dt.Rows[0];
            }

            #endregion

            #region 会员状态

            /// <summary>
            /// 根据会员Id取相应的会员状态数据
            /// </summary>
            /// <param name="userId">会员Id</param>
            /// <param name="erMsg"></param>
            /// <returns></returns>
            public virtual DataRow GetUserStatusByUserId(long userId, out string erMsg)
            {
                erMsg = string.Empty;
                Factory factory = FactoryTranscation.OpenConnection(_factory, _isOpenTransaction);
                DataTable dt = null;
                try
                {
                    dt = factory.Open("T_UserStatus", null, "UserId=" + userId.ToString(), "", 0, 1);
                }
                catch (Exception ex)
                {
                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, _isOpenTransaction);
                    erMsg = ex.ToString();
                    SitePublicFunction.RecordError(ex);
                    return null;
                }

                // The connection is released before the empty check, so a member without a status
                // row gets null with an empty erMsg.
                FactoryTranscation.CloseConnection(factory, _isOpenTransaction, false, _isOpenTransaction);
                if (dt == null || dt.Rows.Count == 0)
                {
                    return null;
                }
                return dt.Rows[0];
            }

            /// <summary>
            /// 根据会员Id更新会员状态表，如果数据不存在时直接增加
            /// </summary>
            /// <param name="userId">会员Id</param>
            /// <param name="fields">字段集合</param>
            /// <param name="values">值集合</param>
            /// <param name="erMsg"></param>
            /// <returns></returns>
            public virtual bool UpdateUserStatusByUserId(long userId, Factory.FieldCollect fields, Factory.FieldValueCollect values, out string erMsg)
            {
                erMsg = string.Empty;
                // At least three fields are required. With fewer, the method returns false before
                // any connection is opened.
                if (fields.Count < 3)
                {
                    erMsg = "更新字段数量太少";
                    return false;
                }
                Factory factory = FactoryTranscation.OpenConnection(_factory, _isOpenTransaction);
                long ret = -1;


                try
                {
                    ret = factory.Update("T_UserStatus", fields, values, "UserId=" + userId.ToString());
                    // An update that touches no row means the member has no status row yet. UserId
                    // is then appended to the caller's own field and value collections and the row
                    // is inserted: for fields A,B,C the insert writes A,B,C,UserId. The caller's
                    // collections stay changed after the call.
                    if (ret == 0)
                    {
                        fields.Add("UserId");
                        values.Add(userId);
                        ret = factory.Insert("T_UserStatus", fields, values);
                    }
                }
                catch (Exception ex)
                {
                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, _isOpenTransaction);
                    erMsg = ex.Message;
                    SitePublicFunction.RecordError(ex);
                    return false;
                }

                // A negative result from either the update or the fallback insert gives false,
                // with the message built from code 10023.
                if (ret < 0)
                {
                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, _isOpenTransaction);
                    erMsg = SitePublicFunction.BuildReturnMsg(10023, new string[] { });
                    return false;
                }
                FactoryTranscation.CloseConnection(factory, _isOpenTransaction, false, _isOpenTransaction);
                return true;
            }

            #endregion

            /// <summary>
            /// Rewrites the member's rows in T_UserInUGroup with the caller's fields. An update of
            /// zero rows counts as success; only a negative result or an exception fails.
            /// </summary>
            private bool UpdateUserInGroupByUserId(long userId, Factory.FieldCollect fields, Factory.FieldValueCollect values, out string erMsg)
            {
                erMsg = string.Empty;
                Factory factory = FactoryTranscation.OpenConnection(_factory, _isOpenTransaction);
                long ret = -1;


                try
                {
                    ret = factory.Update("T_UserInUGroup", fields, values, "UserId=" + userId);
                }
                catch (Exception ex)
                {
                    FactoryTranscation.CloseConnection(factory,_isOpenTransaction,true,_isOpenTransaction);
                    erMsg = ex.Message;
                    SitePublicFunction.RecordError(ex);
                    return false;
                }

                if (ret < 0)
                {
                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, _isOpenTransaction);
                    erMsg = SitePublicFunction.BuildReturnMsg(10016, new string[] { });
                    return false;
                }
                FactoryTranscation.CloseConnection(factory, _isOpenTransaction, false, _isOpenTransaction);
                return true;
            }

            /// <summary>
            /// 添加会员到会员组
            /// </summary>
            /// <param name="userId">会员Id</param>
            /// <param name="groupId">会员分组Id 传-1时使用默认</param>
            /// <param name="erMsg"></param>
            /// <returns></returns>
            public bool AddUserToGroup(long userId, long groupId, out string erMsg)
            {
                erMsg = string.Empty;
                Factory factory = FactoryTranscation.OpenConnection(_factory, _isOpenTransaction);
                long ret = -1;
                try
                {
                    // A groupId of -1 picks the group marked [Default]=1 and also writes it to the
                    // member's TypeId in T_Users. An explicit groupId leaves TypeId unchanged.
                    if (groupId == -1)
                    {
                        DataTable dt = factory.Open("T_UserGroup", new Factory.FieldCollect("Id"), "[Default]=1", "", 0, 1);
                        if (dt == null || dt.Rows.Count == 0)
                        {
                            FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, _isOpenTransaction);
                            erMsg = SitePublicFunction.BuildReturnMsg(10006, new string[] { });
                            return false;
                        }
                        groupId = _Convert.StrToLong(dt.Rows[0]["Id"].ToString(), -1);

                        ret = factory.Update("T_Users"
                            , new Factory.FieldCollect("TypeId")
                            , new Factory.FieldValueCollect(new object[] { groupId })
                            , "Id=" + userId.ToString()
                            );
                        // Here zero rows counts as failure, so a userId with no T_Users row stops
                        // before the membership insert.
                        if (ret <= 0)
                        {
                            FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, _isOpenTransaction);
                            erMsg = SitePublicFunction.BuildReturnMsg(10017, new string[] { });
                            return false;
                        }
                    }
                    // Every path that gets this far inserts the membership row, with either the
                    // given group or the default group found above.
                    ret = factory.Insert("T_UserInUGroup"
                                            , new Factory.FieldCollect("UserId,GroupId")
                                            , new Factory.FieldValueCollect(new object[] { userId, groupId })
                                            );
                }
                catch (Exception ex)
                {
                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, _isOpenTransaction);
                    erMsg = ex.Message;
                    SitePublicFunction.RecordError(ex);
                    return false;
                }
                // The membership insert must return a positive value; zero or below gives false
                // with message 10008.
                if (ret <= 0)
                {
                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, _isOpenTransaction);
                    erMsg = SitePublicFunction.BuildReturnMsg(10008, new string[] { });
                    return false;
                }
                FactoryTranscation.CloseConnection(factory, _isOpenTransaction, false, _isOpenTransaction);
                return true;
            }

            /// <summary>
            /// 增加用户组
            /// </summary>
            /// <param name="erMsg">return error msg</param>
            /// <returns></returns>
            public virtual bool AddGroup(Factory.FieldCollect fields, Factory.FieldValueCollect values, out string erMsg)
            {
                erMsg = string.Empty;

                string name = string.Empty;
                string parentId = string.Empty;
                // Name and ParentId are picked out of the caller's fields, matching bare or
                // bracketed names in any case. A missing or empty name stops the call before a
                // connection is opened.
                for (int i = 0; i < fields.Count; i++)
                {
                    if (fields[i].ToLower() == "name" || fields[i].ToLower() == "[name]")
                        name = values[i].ToString();
                    else if (fields[i].ToLower() == "parentid" || fields[i].ToLower() == "[parentid]")
                        parentId = values[i].ToString();
                }
                if (string.IsNullOrEmpty(name))
                {
                    erMsg = SitePublicFunction.BuildReturnMsg(10013, new string[] { });
                    return false;
                }
                Factory factory = FactoryTranscation.OpenConnection(_factory, _isOpenTransaction);
                try
                {
                    // parentId is reused to hold the filter fragment. Empty or "-1" means a
                    // top-level group, matched by a null or -1 ParentId, while "3" gives " and
                    // ParentId=3". An unparsable value becomes -1 through StrToLong.
                    parentId = (string.IsNullOrEmpty(parentId) || parentId == "-1") ? " and (ParentId is null or ParentId = -1)" : " and ParentId=" + _Convert.StrToLong(parentId, -1);
                    // Group names must be unique among siblings. Single quotes in the name are
                    // doubled, so ab'c is searched as 'ab''c'. Any match returns false with
                    // message 10003.
                    DataTable dt = factory.Open("T_UserGroup", new Factory.FieldCollect("Id"), "Name='" + name.Replace("'", "''") + "'" + parentId, "", 0, 0);
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, _isOpenTransaction);
                        erMsg = SitePublicFunction.BuildReturnMsg(10003, new string[] { });
                        return false;
                    }

                    // The new group is inserted from the caller's fields and values as given; a
                    // result of zero or below fails with message 10008.
                    long ret = factory.Insert("T_UserGroup", fields, values);
                    if (ret <= 0)
                    {
                        FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, _isOpenTransaction);
                        erMsg = SitePublicFunction.BuildReturnMsg(10008, new string[] { });
                        return false;
                    }
                }
                catch (Exception ex)
                {
                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, _isOpenTransaction);
                    erMsg = ex.Message;
                    SitePublicFunction.RecordError(ex);
                    return false;
                }

                FactoryTranscation.CloseConnection(factory, _isOpenTransaction, false, _isOpenTransaction);
                return true;
            }

            /// <summary>
            /// 修改用户组
            /// </summary>
            /// <param name="erMsg">return error msg</param>
            /// <returns></returns>
            public virtual bool UpdateGroupByLineId(long groupId, Factory.FieldCollect fields, Factory.FieldValueCollect values, out string erMsg)
            {
                erMsg = string.Empty;
                string name = string.Empty;
                // Only the name is taken from the fields. If no name field is given, the sibling
                // check runs against an empty name.
                for (int i = 0; i < fields.Count; i++)
                {
                    if (fields[i].ToLower() == "name" || fields[i].ToLower() == "[name]")
                        name = values[i].ToString();
                }

                Factory factory = FactoryTranscation.OpenConnection(_factory, _isOpenTransaction);
                try
                {
                    // Siblings are rows other than this group that share its ParentId, found
                    // through the subquery. A group whose ParentId is null matches no row through
                    // IN, so no name conflict is reported for it.
                    DataTable dt = factory.Open("T_UserGroup", new Factory.FieldCollect("Id"), "Name='" + name.Replace("'", "''") + "' and Id != " + groupId + " and ParentId in (select ParentId from T_UserGroup where Id =" + groupId + ")", "", 0, 0);
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, _isOpenTransaction);
                        erMsg = SitePublicFunction.BuildReturnMsg(10018, new string[] { });
                        return false;
                    }

                    // Zero rows updated also fails, so an unknown groupId returns false with
                    // message 10019.
                    long ret = factory.Update("T_UserGroup", fields, values, "Id=" + groupId);
                    if (ret <= 0)
                    {
                        FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, _isOpenTransaction);
                        erMsg = SitePublicFunction.BuildReturnMsg(10019, new string[] { });
                        return false;
                    }
                }
                catch (Exception ex)
                {
                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, _isOpenTransaction);
                    erMsg = ex.Message;
                    SitePublicFunction.RecordError(ex);
                    return false;
                }

                FactoryTranscation.CloseConnection(factory, _isOpenTransaction, false, _isOpenTransaction);

                return true;
            }

            /// <summary>
            /// 删除用户组
            /// </summary>
            /// <returns></returns>
            public virtual bool DeleteGroupByLineId(long groupId,out string erMsg)
            {
                erMsg = string.Empty;
                Factory factory = FactoryTranscation.OpenConnection(_factory, _isOpenTransaction);

                try
                {
                    // Deletion is refused in order: first for the default group, then for any
                    // group that still has a membership row in T_UserInUGroup. Only a group that
                    // passes both checks is deleted.
                    DataTable dt = factory.Open("T_UserGroup", new Factory.FieldCollect("Id"), "Id=" + groupId.ToString() + " and [Default]=1", "", 0, 1);
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, _isOpenTransaction);
                        erMsg = SitePublicFunction.BuildReturnMsg(10020, new string[] { });
                        return false;
                    }

                    dt = factory.Open("T_UserInUGroup", new Factory.FieldCollect("Id"), "GroupId=" + groupId, "", 0, 1);
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, _isOpenTransaction);
                        erMsg = SitePublicFunction.BuildReturnMsg(10021, new string[] { });
                        return false;
                    }

                    // A delete that removes no row, such as for an unknown groupId, counts as
                    // failure with message 10022.
                    long ret = factory.Delete("T_UserGroup", "Id=" + groupId);
                    if (ret <= 0)
                    {
                        FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, _isOpenTransaction);
                        erMsg = SitePublicFunction.BuildReturnMsg(10022, new string[] { });
                        return false;
                    }
                }
                catch (Exception ex)
                {
                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, _isOpenTransaction);
                    erMsg = ex.Message;
                    SitePublicFunction.RecordError(ex);
                    return false;
                }

                FactoryTranscation.CloseConnection(factory, _isOpenTransaction, false, _isOpenTransaction);

                return true;
            }
        }
    }
}
