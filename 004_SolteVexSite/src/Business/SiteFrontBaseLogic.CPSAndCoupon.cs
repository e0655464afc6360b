/*
 * Provides promotion-link and coupon operations on top of the shared database factory. CPS builds
 * per-user promotion links and prepaid red-packet links in F8_CPSUrl. The Url of each link carries
 * an encrypted row Id and type as query parameters. Links are redeemed at registration by writing
 * F8_CPSRegister and crediting balances and integral. Each CPS operation opens its own connection,
 * stops at the first failed step and closes with a failure flag, or closes with a success flag at
 * the end. Coupon looks up coupons by number and marks a batch as used for an order with one
 * guarded update, while ProductDiscount only forwards construction to its base.
 */
namespace SolteVex.Site.Business
{
  using System;
  using System.Linq;
  using System.Data;
  using System.Web;

  using Shove;
  using Shove.DatabaseFactory;
  using Database = Shove.DatabaseFactory;

  public partial class SiteFrontBaseLogic
  {
    /// <summary>
    /// CPS
    /// </summary>
    public partial class CPS : SiteBackGroundLogic.CPS
    {
      /// <summary>
      /// 创建红包推广地址
      /// </summary>
      /// <param name="userId"></param>
      /// <param name="money"></param>
      /// <param name="urlPage"></param>
      /// <param name="erMsg"></param>
      /// <returns></returns>
      public virtual DataRow CreateRedPacketUrl(long userId, double money, string urlPage, out string erMsg)
      {
        // erMsg starts empty. Every failure path either sets it or keeps the message written by
        // the failing inner call.
        erMsg = string.Empty;

        if (string.IsNullOrEmpty(urlPage))
        {
          erMsg = @"参数 urlPage 不能为空";
          return null;
        }

        // Options are read through _factory before the connection below is opened, so these reads
        // sit outside it.
        var shove_eBOption = new EBOption(_factory, _isOpenTransaction);

        // A missing or unparsable CPS_IsOpenRedPacket value converts to false, and the request is
        // then rejected.
        var isOpenRedPacket = _Convert.StrToBool(shove_eBOption.GetEBOptionRowByKey(@"CPS_IsOpenRedPacket", out erMsg)[@"Value"].ToString(), false);
        if (isOpenRedPacket == false)
        {
          erMsg = @"对不起,暂未开通该功能";
          return null;
        }

        var minLimitMoney = shove_eBOption.GetEBOptionRowByKey(@"CPS_RedPacketMinLimitMoney", out erMsg)[@"Value"].ToString();
        // An unparsable minimum converts to -1, so it rejects no non-negative amount. With a
        // minimum of "5", money 3 is rejected and money 5 passes.
        if (_Convert.StrToFloat(minLimitMoney, -1) > money)
        {
          erMsg = @"红包最低不能小于" + minLimitMoney + @"元";
          return null;
        }

        // The connection is opened with true whatever _isOpenTransaction holds. The third
        // CloseConnection argument is true on every failure path and false only on the success
        // path.
        var myTransaction = FactoryTranscation.OpenConnection(_factory, true);
        var dt = (DataTable)null;
        // result holds the new F8_CPSUrl Id from Insert and result_ holds the Update outcome. Both
        // start at -1, so a step that never ran reads as failure.
        var result = -1L;
        var result_ = -1L;
        // This is the value encrypted into the link's type parameter. Red-packet rows are also
        // inserted with UrlType 2.
        var type = 2;

        try
        {
          // User runs on myTransaction, so the balance change shares the connection with the row
          // writes.
          var shove_user = new User(myTransaction, true);

          // A non-empty erMsg means the query itself failed. A null row with no message means the
          // user does not exist.
          var user_ = shove_user.QueryByUserId(userId, out erMsg);
          if (string.IsNullOrEmpty(erMsg) == false)
          {
            FactoryTranscation.CloseConnection(myTransaction, _isOpenTransaction, true, true);
            return null;
          }
          if (user_ == null)
          {
            FactoryTranscation.CloseConnection(myTransaction, _isOpenTransaction, true, true);
            erMsg = SitePublicFunction.BuildReturnMsg(10001);
            return null;
          }

          // A balance below the requested amount is rejected before anything is written, e.g.
          // balance 10 with money 20. An unparsable balance counts as 0.
          var balance_ = _Convert.StrToFloat(user_[@"Balance"].ToString(), 0f);
          if (balance_ < money)
          {
            FactoryTranscation.CloseConnection(myTransaction, _isOpenTransaction, true, true);
            erMsg = SitePublicFunction.BuildReturnMsg(10009);
            return null;
          }

          // The deduction is a SQL expression evaluated by the database, so money 5.5 becomes
          // Balance-5.5.
          if (shove_user.UpdateByUserId(new Database.Factory.FieldCollect(@"Balance"), new Database.Factory.FieldValueCollect(
            new Database.Factory.FieldValueCalculate(@"Balance", @"Balance-" + money.ToString())), userId, out erMsg) == false)
          {
            FactoryTranscation.CloseConnection(myTransaction, _isOpenTransaction, true, true);
            return null;
          }

          // A red-packet row starts with Status 1 and UrlType 2, which is exactly the state
          // UseRedPacketUrl claims.
          result = myTransaction.Insert(@"F8_CPSUrl", new Database.Factory.FieldCollect(@"DateTime", @"Money", @"UserId", @"Status", @"UrlType"), new Database.Factory.FieldValueCollect(SitePublicFunction.FormatDateTimeToString(DateTime.Now), money, userId, 1, 2));
          if (result <= 0)
          {
            FactoryTranscation.CloseConnection(myTransaction, _isOpenTransaction, true, true);
            erMsg = SitePublicFunction.BuildReturnMsg(80006);
            return null;
          }
          // The new row Id is encrypted with m_Key and URL-encoded. It is joined with & when
          // urlPage already has a query, so "p.aspx" gives "p.aspx?check=..." and "p.aspx?a=1"
          // gives "p.aspx?a=1&check=...".
          urlPage += urlPage.Contains(@"?") ? (@"&check=" + HttpUtility.UrlEncode(Shove._Security.Encrypt.EncryptSES(result.ToString(), SitePublicFunction.m_Key, @"utf-8")))
            : (@"?check=" + HttpUtility.UrlEncode(Shove._Security.Encrypt.EncryptSES(result.ToString(), SitePublicFunction.m_Key, @"utf-8")));
          // type always follows check, so & is the right separator in both cases.
          urlPage = urlPage + @"&type=" + HttpUtility.UrlEncode(Shove._Security.Encrypt.EncryptSES(type.ToString(), SitePublicFunction.m_Key, @"utf-8"));
          // The Url column can only be filled after Insert, because it embeds the generated Id.
          result_ = myTransaction.Update(@"F8_CPSUrl", new Database.Factory.FieldCollect(@"Url"), new Database.Factory.FieldValueCollect(urlPage), @"Id=" + result.ToString());
        }
        catch (Exception ex)
        {
          FactoryTranscation.CloseConnection(myTransaction, _isOpenTransaction, true, true);
          erMsg = ex.ToString();
          SitePublicFunction.RecordError(ex);
          return null;
        }

        // An Update that affected no row ends the same way as a failed insert.
        if (result_ <= 0)
        {
          FactoryTranscation.CloseConnection(myTransaction, _isOpenTransaction, true, true);
          erMsg = SitePublicFunction.BuildReturnMsg(80006);
          return null;
        }

        try
        {
          // The row is read back so the caller gets the stored Id, Money and final Url together.
          dt = myTransaction.Open(@"F8_CPSUrl", null, @"Id=" + result.ToString(), @"", 0, 1);
        }
        catch (Exception ex)
        {
          FactoryTranscation.CloseConnection(myTransaction, _isOpenTransaction, true, true);
          erMsg = ex.ToString();
          SitePublicFunction.RecordError(ex);
          return null;
        }

        FactoryTranscation.CloseConnection(myTransaction, _isOpenTransaction, false, true);

        // Returns null if the read-back finds no row, even though the writes passed.
        return (dt == null || dt.Rows.Count == 0) ? null : dt.Rows[0];
      }

      /// <summary>
      /// 创建推广地址
      /// </summary>
      /// <param name="userId"></param>
      /// <param name="urlPage"></param>
      /// <param name="erMsg"></param>
      /// <returns></returns>
      public virtual DataRow CreateUrl(long userId, string urlPage, out string erMsg)
      {
        // Unlike CreateRedPacketUrl, this uses no option switch, minimum or balance, and the link
        // carries no money.
        erMsg = string.Empty;

        if (string.IsNullOrEmpty(urlPage))
        {
          erMsg = "参数 urlPage 不能为空";
          return null;
        }

        var myTransaction = FactoryTranscation.OpenConnection(_factory, true);
        var dt = (DataTable)null;
        var result = -1L;
        var result_ = -1L;
        var type = 2;

        try
        {
          // The lookup uses a new CPS on _factory, not myTransaction, so it runs outside the
          // connection opened above.
          var shove_cps = new CPS(_factory, true);
          dt = shove_cps.GetUrlByCondition(@"UserId=" + userId.ToString(), out erMsg);
          // Any lookup message is replaced by the code 80005.
          if (string.IsNullOrEmpty(erMsg) == false)
          {
            FactoryTranscation.CloseConnection(myTransaction, _isOpenTransaction, true, true);
            erMsg = SitePublicFunction.BuildReturnMsg(80005);
            return null;
          }

          // Each user keeps one reusable promotion row. A row with Money 0, Status 0 and UrlType 1
          // is inserted only when none exists; otherwise the first row found is reused.
          if (dt == null || dt.Rows.Count == 0)
          {
            result = myTransaction.Insert(@"F8_CPSUrl", new Database.Factory.FieldCollect(@"DateTime", @"Money", @"UserId", @"Status", @"UrlType"), new Database.Factory.FieldValueCollect(SitePublicFunction.FormatDateTimeToString(System.DateTime.Now), 0, userId, 0, 1));
            if (result <= 0)
            {
              FactoryTranscation.CloseConnection(myTransaction, _isOpenTransaction, true, true);
              erMsg = SitePublicFunction.BuildReturnMsg(80006);
              return null;
            }
          }
          else
          {
            // An unparsable Id becomes -1.
            result = _Convert.StrToLong(dt.Rows[0][@"Id"].ToString(), -1);
          }

          urlPage += urlPage.Contains(@"?") ? (@"&check=" + HttpUtility.UrlEncode(Shove._Security.Encrypt.EncryptSES(result.ToString(), SitePublicFunction.m_Key, @"utf-8")))
            : (@"?check=" + HttpUtility.UrlEncode(Shove._Security.Encrypt.EncryptSES(result.ToString(), SitePublicFunction.m_Key, @"utf-8")));
          urlPage = urlPage + @"&type=" + HttpUtility.UrlEncode(Shove._Security.Encrypt.EncryptSES(type.ToString(), SitePublicFunction.m_Key, @"utf-8"));
          // Unlike the red-packet link, the stored Url is absolute. Leading slashes are trimmed
          // and one is added after the domain, so "/p.aspx?check=..." and "p.aspx?check=..." both
          // become domain + "/p.aspx?check=...".
          urlPage = SitePublicFunction.GetDomain() + @"/" + urlPage.TrimStart(new char[] { '/' });
          // Runs on every call, so an existing row's Url is rewritten with the current page and
          // domain.
          result_ = myTransaction.Update(@"F8_CPSUrl", new Database.Factory.FieldCollect(@"Url"), new Database.Factory.FieldValueCollect(urlPage), @"Id=" + result.ToString());
        }
        catch (Exception ex)
        {
          FactoryTranscation.CloseConnection(myTransaction, _isOpenTransaction, true, true);
          erMsg = ex.ToString();
          SitePublicFunction.RecordError(ex);
          return null;
        }

        if (result_ <= 0)
        {
          FactoryTranscation.CloseConnection(myTransaction, _isOpenTransaction, true, true);
          erMsg = SitePublicFunction.BuildReturnMsg(80006);
          return null;
        }

        try
        {
          // Read back so the caller receives the stored row, whether it is new or reused.
          dt = myTransaction.Open(@"F8_CPSUrl", null, @"Id=" + result.ToString(), @"", 0, 1);
        }
        catch (Exception ex)
        {
          FactoryTranscation.CloseConnection(myTransaction, _isOpenTransaction, true, true);
          erMsg = ex.ToString();
          SitePublicFunction.RecordError(ex);
          return null;
        }

        FactoryTranscation.CloseConnection(myTransaction, _isOpenTransaction, false, true);

        return (dt == null || dt.Rows.Count == 0) ? null : dt.Rows[0];
      }

      /// <summary>
      /// 使用红包链接
      /// </summary>
      /// <param name="check"></param>
      /// <param name="userId"></param>
      /// <param name="registerFrom"></param>
      /// <param name="registerIp"></param>
      /// <param name="erMsg"></param>
      /// <returns></returns>
      public virtual bool UseRedPacketUrl(string check, long userId, string registerFrom, string registerIp, out string erMsg)
      {
        // Returns true only when the link was claimed, the register record was written and every
        // enabled reward was applied.
        erMsg = string.Empty;

        if (string.IsNullOrEmpty(check))
        {
          erMsg = "参数 check 不能为空";
          return false;
        }

        // check is decrypted with PublicKey and parsed to the F8_CPSUrl Id. Text that does not
        // parse becomes -1.
        var cpsUrlId = _Convert.StrToLong(Shove._Security.Encrypt.DecryptSES(check, SitePublicFunction.PublicKey, @"utf-8"), -1);
        var money = 0.0;
        var integral = 0;

        var myTransaction = FactoryTranscation.OpenConnection(_factory, true);

        var result = -1L;

        try
        {
          // This conditional update is the claim. It moves Status from 1 to 2 only for an
          // unclaimed red-packet row, so a second use of the same link affects no row and fails
          // with 80001 before any money moves.
          result = myTransaction.Update(@"F8_CPSUrl", new Database.Factory.FieldCollect(@"Status"), new Database.Factory.FieldValueCollect(2), @"Id=" + cpsUrlId.ToString() + @" and UrlType=2 and Status=1");
          if (result <= 0)
          {
            FactoryTranscation.CloseConnection(myTransaction, _isOpenTransaction, true, true);
            erMsg = SitePublicFunction.BuildReturnMsg(80001);
            return false;
          }

          // Read after the claim to get Money and the link owner's UserId.
          var dt = myTransaction.Open(@"F8_CPSUrl", null, @"Id=" + cpsUrlId.ToString(), @"", 0, 1);
          if (dt == null || dt.Rows.Count == 0)
          {
            FactoryTranscation.CloseConnection(myTransaction, _isOpenTransaction, true, true);
            erMsg = SitePublicFunction.BuildReturnMsg(80001);
            return false;
          }

          // The registering user receives the packet's stored Money, not an option value.
          money = _Convert.StrToDouble(dt.Rows[0][@"Money"].ToString(), 0);

          var shove_eb = new EBOption(myTransaction, true);
          var shove_integral = new Integral(myTransaction, true);

          //是否启用推广积分
          var eboption = shove_eb.GetEBOptionRowByKey(@"IsOpenSpreadIntegral", out erMsg);
          if (string.IsNullOrEmpty(erMsg) == false)
          {
            FactoryTranscation.CloseConnection(myTransaction, _isOpenTransaction, true, true);
            return false;
          }

          // integral stays 0 unless IsOpenSpreadIntegral is true. When it is,
          // SpreadRegistedOneMenberToManyIntegral gives the amount, and an unparsable value gives
          // 0.
          if (_Convert.StrToBool(eboption[@"Value"].ToString(), false))
          {
            //赠送积分
            eboption = shove_eb.GetEBOptionRowByKey(@"SpreadRegistedOneMenberToManyIntegral", out erMsg);
            if (string.IsNullOrEmpty(erMsg) == false)
            {
              FactoryTranscation.CloseConnection(myTransaction, _isOpenTransaction, true, true);
              return false;
            }
            integral = _Convert.StrToInt(eboption[@"Value"].ToString(), 0);
          }

          //注册记录插入
          result = myTransaction.Insert(@"F8_CPSRegister", new Database.Factory.FieldCollect(@"RegisterFrom", @"GiveUserMoney", @"UserId", @"CpsUrlId", @"RegisterIp"), new Database.Factory.FieldValueCollect(registerFrom, money, userId, cpsUrlId, registerIp));
          // The register row records the registrant, the link Id and the money given. A failure
          // here stops before any integral or balance change.
          if (result <= 0)
          {
            FactoryTranscation.CloseConnection(myTransaction, _isOpenTransaction, true, true);
            erMsg = SitePublicFunction.BuildReturnMsg(80002);
            return false;
          }

          //赠送积分
          if (integral > 0)
          {
            // eboption still holds the SpreadRegistedOneMenberToManyIntegral row here, because
            // integral is positive only after that read. So shove_int equals integral.
            var shove_int = _Convert.StrToInt(eboption[@"Value"].ToString(), 0);
            // Integral goes to the link owner, the UserId read from F8_CPSUrl. The registering
            // user's Id is stored as OrderId, with OrderType 0.
            if (
            shove_integral.AddIntegral(new Database.Factory.FieldCollect(@"DateTime", @"UserId", @"OperType", @"Integral", @"OperIp", @"OrderType", @"OrderId", @"Description"),
              new Database.Factory.FieldValueCollect(SitePublicFunction.FormatDateTimeToString(DateTime.Now), dt.Rows[0]["UserId"].ToString(), (int)SitePublicEnum.IntegralOperType.推广, shove_int, registerIp, 0, userId, "推广赠送积分"), out erMsg) == false)
            {
              FactoryTranscation.CloseConnection(myTransaction, _isOpenTransaction, true, true);
              return false;
            }
          }

          // The registering user, not the link owner, is credited the packet money.
          if (money > 0)
          {
            var shove_user = new User(myTransaction, true);

            // The case expression covers a null Balance. Money 8 yields "case when Balance is null
            // then 8 else Balance+8 end", so a null balance becomes 8 instead of staying null
            // under SQL addition.
            if (shove_user.UpdateByUserId(new Database.Factory.FieldCollect(@"Balance"), new Database.Factory.FieldValueCollect(
              new Database.Factory.FieldValueCalculate(@"Balance", @"case when Balance is null then " + money.ToString() + @" else Balance+" + money.ToString() + @" end")), userId, out erMsg) == false)
            {
              FactoryTranscation.CloseConnection(myTransaction, _isOpenTransaction, true, true);
              return false;
            }
          }
        }
        catch (Exception ex)
        {
          FactoryTranscation.CloseConnection(myTransaction, _isOpenTransaction, true, true);
          erMsg = ex.ToString();
          SitePublicFunction.RecordError(ex);
          return false;
        }

        if (result <= 0)
        {
          FactoryTranscation.CloseConnection(myTransaction, _isOpenTransaction, true, true);
          erMsg = SitePublicFunction.BuildReturnMsg(80003);
          return false;
        }

        // The success close comes only after the claim, the register row, the integral and the
        // balance credit have all succeeded.
        FactoryTranscation.CloseConnection(myTransaction, _isOpenTransaction, false, true);

        return true;
      }

      /// <summary>
      /// 使用推广地址
      /// </summary>
      /// <param name="check"></param>
      /// <param name="userId"></param>
      /// <param name="registerFrom"></param>
      /// <param name="registerIp"></param>
      /// <param name="erMsg"></param>
      /// <returns></returns>
      public virtual bool UseUrl(string check, long userId, string registerFrom, string registerIp, out string erMsg)
      {
        // Unlike UseRedPacketUrl, any existing F8_CPSUrl row is accepted regardless of its Status
        // or UrlType, and nothing is claimed. One link can therefore serve many registrations.
        erMsg = string.Empty;

        if (string.IsNullOrEmpty(check))
        {
          erMsg = "参数 check 不能为空";
          return false;
        }

        var cpsUrlId = _Convert.StrToLong(Shove._Security.Encrypt.DecryptSES(check, SitePublicFunction.PublicKey, @"utf-8"), -1);
        var money = 0.0;
        var integral = 0;

        var myTransaction = FactoryTranscation.OpenConnection(_factory, true);

        var result = -1L;

        try
        {
          // Only the row's existence is checked. Its UserId identifies the owner who is rewarded.
          var dt = myTransaction.Open(@"F8_CPSUrl", null, @"Id=" + cpsUrlId.ToString(), @"", 0, 1);
          if (dt == null || dt.Rows.Count == 0)
          {
            FactoryTranscation.CloseConnection(myTransaction, _isOpenTransaction, true, true);
            erMsg = SitePublicFunction.BuildReturnMsg(80001);
            return false;
          }

          var shove_eb = new EBOption(myTransaction, true);

          var eboption = shove_eb.GetEBOptionRowByKey(@"CPS_IsOpenGiveMoneyWithFinish", out erMsg);
          if (string.IsNullOrEmpty(erMsg) == false)
          {
            FactoryTranscation.CloseConnection(myTransaction, _isOpenTransaction, true, true);
            return false;
          }

          // The owner's cash reward is off unless CPS_IsOpenGiveMoneyWithFinish is true. When it
          // is, CPS_GiveMoneyRigsterOneUser sets the amount, and an unparsable value gives 0.
          if (_Convert.StrToBool(eboption[@"Value"].ToString(), false))
          {
            eboption = shove_eb.GetEBOptionRowByKey(@"CPS_GiveMoneyRigsterOneUser", out erMsg);
            if (string.IsNullOrEmpty(erMsg) == false)
            {
              FactoryTranscation.CloseConnection(myTransaction, _isOpenTransaction, true, true);
              return false;
            }
            money = _Convert.StrToDouble(eboption[@"Value"].ToString(), 0);
          }

          //是否启用推广积分
          eboption = shove_eb.GetEBOptionRowByKey(@"IsOpenSpreadIntegral", out erMsg);
          if (string.IsNullOrEmpty(erMsg) == false)
          {
            FactoryTranscation.CloseConnection(myTransaction, _isOpenTransaction, true, true);
            return false;
          }

          // The integral reward follows the same switch-then-amount reads as in UseRedPacketUrl.
          if (_Convert.StrToBool(eboption[@"Value"].ToString(), false))
          {
            //赠送积分
            eboption = shove_eb.GetEBOptionRowByKey(@"SpreadRegistedOneMenberToManyIntegral", out erMsg);
            if (string.IsNullOrEmpty(erMsg) == false)
            {
              FactoryTranscation.CloseConnection(myTransaction, _isOpenTransaction, true, true);
              return false;
            }
            integral = _Convert.StrToInt(eboption[@"Value"].ToString(), 0);
          }

          //注册记录插入
          result = myTransaction.Insert(@"F8_CPSRegister", new Database.Factory.FieldCollect(@"RegisterFrom", @"UserId", @"CpsUrlId", @"CpsGetMoney", @"RegisterIp"),
            new Database.Factory.FieldValueCollect(registerFrom, userId, cpsUrlId, money, registerIp));

          //赠送积分
          if (integral > 0)
          {
            // The register insert above is not checked until after the try, so integral and
            // balance are applied first. shove_int equals integral, because eboption still holds
            // the amount row.
            var shove_int = _Convert.StrToInt(eboption[@"Value"].ToString(), 0);
            var shove_integral = new Integral(myTransaction, true);

            if (
            shove_integral.AddIntegral(new Database.Factory.FieldCollect(@"DateTime", @"UserId", @"OperType", @"Integral", @"OperIp", @"OrderType", @"OrderId", @"Description"),
              new Database.Factory.FieldValueCollect(SitePublicFunction.FormatDateTimeToString(DateTime.Now), dt.Rows[0]["UserId"].ToString(), (int)SitePublicEnum.IntegralOperType.推广, shove_int, registerIp, 0, userId, "推广赠送积分"), out erMsg) == false)
            {
              FactoryTranscation.CloseConnection(myTransaction, _isOpenTransaction, true, true);
              return false;
            }
          }
          // The configured money is credited to the link owner from F8_CPSUrl, not to the
          // registering user, using the same null-aware case expression.
          if (money > 0)
          {
            var shove_user = new User(myTransaction, true);

            if (shove_user.UpdateByUserId(new Database.Factory.FieldCollect(@"Balance"), new Database.Factory.FieldValueCollect(
              new Database.Factory.FieldValueCalculate(@"Balance", @"case when Balance is null then " + money.ToString() + @" else Balance+" + money.ToString() + @" end")), _Convert.StrToLong(dt.Rows[0][@"UserId"].ToString(), -1), out erMsg) == false)
            {
              FactoryTranscation.CloseConnection(myTransaction, _isOpenTransaction, true, true);
              return false;
            }
          }

        }
        catch (Exception ex)
        {
          FactoryTranscation.CloseConnection(myTransaction, _isOpenTransaction, true, true);
          erMsg = ex.ToString();
          SitePublicFunction.RecordError(ex);
          return false;
        }

        // A failed register insert is reported here with 80003, after the rewards were already
        // attempted on the same connection.
        if (result <= 0)
        {
          FactoryTranscation.CloseConnection(myTransaction, _isOpenTransaction, true, true);
          erMsg = SitePublicFunction.BuildReturnMsg(80003);
          return false;
        }

        FactoryTranscation.CloseConnection(myTransaction, _isOpenTransaction, false, true);

        return true;
      }

      /// <summary>
      /// 删除红包推广链接
      /// </summary>
      /// <param name="lineId"></param>
      /// <param name="erMsg"></param>
      /// <returns></returns>
      public virtual bool DeleteRedPacketUrlByLineId(long lineId, out string erMsg)
      {
        erMsg = string.Empty;

        var myTransaction = FactoryTranscation.OpenConnection(_factory, true);

        var result = -1L;

        try
        {
          // The row is read first because the action taken and any refund depend on its Status and
          // Money.
          var dt = myTransaction.Open(@"F8_CPSUrl", null, @"Id=" + lineId.ToString(), @"", 0, 1);
          if (dt == null || dt.Rows.Count == 0)
          {
            FactoryTranscation.CloseConnection(myTransaction, _isOpenTransaction, true, true);
            erMsg = SitePublicFunction.BuildReturnMsg(80001);
            return false;
          }

          // For Status 2 (claimed) or -1, the row is kept and marked -1, and no money returns to
          // the owner.
          if (dt.Rows[0]["Status"].ToString() == "2" || dt.Rows[0]["Status"].ToString() == "-1")
          {
            result = myTransaction.Update(@"F8_CPSUrl", new Database.Factory.FieldCollect(@"Status"), new Database.Factory.FieldValueCollect(-1), @"Id=" + lineId.ToString());
          }
          else
          {
            // Any other status, such as an unclaimed packet at 1, deletes the row and refunds its
            // stored Money to the owner. For example, Money 20 applies Balance+20.
            result = myTransaction.Delete(@"F8_CPSUrl", @"Id=" + lineId.ToString());

            var shove_user = new User(myTransaction, true);
            var userId = _Convert.StrToLong(dt.Rows[0][@"UserId"].ToString(), -1);

            if (shove_user.UpdateByUserId(new Database.Factory.FieldCollect(@"Balance"),
              new Database.Factory.FieldValueCollect(new Database.Factory.FieldValueCalculate(@"Balance", @"Balance+" + dt.Rows[0][@"Money"].ToString())), userId, out erMsg) == false)
            {
              FactoryTranscation.CloseConnection(myTransaction, _isOpenTransaction, true, true);
              return false;
            }
          }
        }
        catch (Exception ex)
        {
          FactoryTranscation.CloseConnection(myTransaction, _isOpenTransaction, true, true);
          erMsg = ex.ToString();
          SitePublicFunction.RecordError(ex);
          return false;
        }

        // result comes from the Update or the Delete. If no row was affected, 80004 is returned.
        if (result <= 0)
        {
          FactoryTranscation.CloseConnection(myTransaction, _isOpenTransaction, true, true);
          erMsg = SitePublicFunction.BuildReturnMsg(80004);
          return false;
        }

        FactoryTranscation.CloseConnection(myTransaction, _isOpenTransaction, false, true);

        return true;
      }

      /// <summary>
      /// 删除推广链接
      /// </summary>
      /// <param name="lineId"></param>
      /// <param name="erMsg"></param>
      /// <returns></returns>
      public virtual bool DeleteUrlByLineId(long lineId, out string erMsg)
      {
        // Soft delete: the row stays and Status becomes -1. There is no balance change and no
        // status check, so this also applies to red-packet rows.
        erMsg = string.Empty;

        // Unlike the other CPS methods, the connection follows _isOpenTransaction, and the same
        // flag is passed as the last CloseConnection argument.
        var myTransaction = FactoryTranscation.OpenConnection(_factory, _isOpenTransaction);

        var result = -1L;

        try
        {
          result = myTransaction.Update(@"F8_CPSUrl", new Database.Factory.FieldCollect(@"Status"), new Database.Factory.FieldValueCollect(-1), @"Id=" + lineId.ToString());
        }
        catch (Exception ex)
        {
          FactoryTranscation.CloseConnection(myTransaction, _isOpenTransaction, true, _isOpenTransaction);
          erMsg = ex.ToString();
          SitePublicFunction.RecordError(ex);
          return false;
        }

        if (result <= 0)
        {
          FactoryTranscation.CloseConnection(myTransaction, _isOpenTransaction, true, _isOpenTransaction);
          erMsg = SitePublicFunction.BuildReturnMsg(80004);
          return false;
        }

        FactoryTranscation.CloseConnection(myTransaction, _isOpenTransaction, false, _isOpenTransaction);

        return true;
      }
    }

    /// <summary>
    /// ProductDiscount
    /// </summary>
    public class ProductDiscount : SiteBackGroundLogic.ProductDiscount
    {
      /// <summary>
      /// ProductDiscount
      /// </summary>
      public ProductDiscount() { }

      /// <summary>
      /// ProductDiscount
      /// </summary>
      /// <param name="factory"></param>
      /// <param name="isOpenTransaction"></param>
      public ProductDiscount(Factory factory, bool isOpenTransaction)
        : base(factory, isOpenTransaction)
      {
      }
    }

    /// <summary>
    /// 优惠券
    /// </summary>
    public partial class Coupon
    {
      /// <summary>
      /// These fields are set only by the two-argument constructor. The parameterless constructor
      /// leaves _factory null and _isOpenTransaction false.
      /// </summary>
      private Shove.DatabaseFactory.Factory _factory;

      private bool _isOpenTransaction;

      public Coupon() { }

      public Coupon(Shove.DatabaseFactory.Factory factory, bool isOpenTransaction)
      {
        _factory = factory;
        // The cast to object makes this a reference comparison that bypasses any == overload on
        // Factory. A null factory forces _isOpenTransaction to false.
        if ((object)_factory == null)
        {
          _isOpenTransaction = false;
        }
        else
        {
          _isOpenTransaction = isOpenTransaction;
        }
      }

      /// <summary>
      /// 查询优惠劵信息
      /// </summary>
      /// <param name="couponNo"></param>
      /// <param name="erMsg"></param>
      /// <returns></returns>
      public DataRow GetCouponByNo(string couponNo, out string erMsg)
      {
        erMsg = string.Empty;
        var myTransaction = FactoryTranscation.OpenConnection(_factory, _isOpenTransaction);
        var dt = (DataTable)null;

        try
        {
          // A null couponNo is treated as empty, and single quotes are doubled before embedding,
          // so O'1 is matched as 'O''1'.
          dt = myTransaction.Open(@"F8_Coupons", null, @"CouponNo='" + (couponNo ?? string.Empty).Replace("'", "''") + @"'", @"", 0, 0);
        }
        catch (Exception ex)
        {
          FactoryTranscation.CloseConnection(myTransaction, _isOpenTransaction, true, _isOpenTransaction);
          SitePublicFunction.RecordError(ex);
          erMsg = ex.ToString();
          return null;
        }

        FactoryTranscation.CloseConnection(myTransaction, _isOpenTransaction, false, _isOpenTransaction);

        // Returns the first matching row, or null when nothing matches. After a read failure it
        // also returns null, and erMsg holds the exception text.
        return (dt == null || dt.Rows.Count == 0) ? null : dt.Rows[0];
      }

      /// <summary>
      /// 使用優惠劵
      /// </summary>
      /// <param name="couponType"></param>
      /// <param name="userId"></param>
      /// <param name="orderId"></param>
      /// <param name="couponNos"></param>
      /// <param name="erMsg"></param>
      /// <returns></returns>
      public bool UseCoupon(SitePublicEnum.CouponType couponType, long userId, long orderId, string couponNos, out string erMsg)
      {
        // Returns true without any database work when couponNos holds no numbers. Otherwise all
        // listed coupons are checked and updated as one set.
        erMsg = string.Empty;

        // userId and orderId must both be positive before anything is read.
        if (userId <= 0)
        {
          erMsg = SitePublicFunction.BuildReturnMsg(10001);
          return false;
        }
        if (orderId <= 0)
        {
          erMsg = SitePublicFunction.BuildReturnMsg(20002);
          return false;
        }

        // Splits on commas, drops empty entries and doubles quotes, so "A1,,B'2" becomes A1 and
        // B''2.
        var array = couponNos.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(item => item.Replace("'", "''")).ToArray();
        if (array.Length == 0)
        {
          return true;
        }

        var myTransaction = FactoryTranscation.OpenConnection(_factory, _isOpenTransaction);
        var result = -1L;

        try
        {
          var couponNos_ = @"CouponNo='" + array[0] + @"'";
          // array is non-empty here, so the in-list form is always used. The example above gives
          // CouponNo in ('A1','B''2').
          if (array.Length > 0)
          {
            couponNos_ = @"CouponNo in ('" + string.Join("','", array) + "')";
          }

          // Counts listed coupons with Status above 2. If any exist, the whole batch is rejected
          // with 50003 before anything is updated.
          var dt = myTransaction.Open(@"F8_Coupons", new Database.Factory.FieldCollect(@"count(1) as Count"), couponNos_ + @" and Status>2", @"", 0, 0);
          if (dt != null && dt.Rows.Count > 0 && _Convert.StrToInt(dt.Rows[0][@"Count"].ToString(), 0) > 0)
          {
            FactoryTranscation.CloseConnection(myTransaction, _isOpenTransaction, true, _isOpenTransaction);
            erMsg = SitePublicFunction.BuildReturnMsg(50003, couponType.ToString());
            return false;
          }

          // Marks every listed coupon Status 3, with the current time and orderId, in one
          // statement.
          result = myTransaction.Update(@"F8_Coupons", new Database.Factory.FieldCollect(@"Status", @"UseTime", @"OrderId"),
            new Database.Factory.FieldValueCollect("3", SitePublicFunction.FormatDateTimeToString(DateTime.Now), orderId), couponNos_);
        }
        catch (Exception ex)
        {
          FactoryTranscation.CloseConnection(myTransaction, _isOpenTransaction, true, _isOpenTransaction);
          SitePublicFunction.RecordError(ex);
          erMsg = ex.ToString();
          return false;
        }

        // Success requires at least one updated row. Numbers that match no coupon do not cause
        // failure as long as another number matched.
        if (result > 0)
        {
          FactoryTranscation.CloseConnection(myTransaction, _isOpenTransaction, false, _isOpenTransaction);
        }
        else
        {
          FactoryTranscation.CloseConnection(myTransaction, _isOpenTransaction, true, _isOpenTransaction);
          erMsg = SitePublicFunction.BuildReturnMsg(50002, couponType.ToString());
          return false;
        }
        return true;
      }

    }



  }
}
