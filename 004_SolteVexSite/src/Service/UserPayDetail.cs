/*
 * Tracks one online payment as a row of the F8_UserPayDetails table and handles the steps from
 * creation to settlement. GetNewPayNumber reuses an unpaid row or inserts a new one through Add,
 * and returns its Id as the pay number. When the payment is notified, PayAPINotify reloads that
 * row by the pay number, works out the fee from the gross amount, and passes it to PayCallBack.
 * PayCallBack checks the row, records the pay number in F8_UserPayNumberList, credits the user's
 * balance, marks the row paid and, for order-type rows, pays the linked order. The static query
 * methods and Sum read rows back; each query turns its rows into instances through Init.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using Shove;
using Shove.DatabaseFactory;
using SolteVex.Site.Business;
using SolteVex.Site.Log;
using SolteVex.Site.Service.Base;
using SolteVex.Site.Business.Service.OnlinePay;

namespace SolteVex.Site.Service
{
    /// <summary>
    /// The constructors are protected, so instances come only from the static Create methods and
    /// the query methods.
    /// </summary>
    public class UserPayDetail : Base.Service
    {

        /// <summary>
        /// Column list used by every read of this table. Init reads each of these columns by name,
        /// so a row read without one of them makes Init fail.
        /// </summary>
        public static string[] QueryFields = new string[] { "Id", "UserId", "PayType", "Money", "FormalitiesFees", "RealMoney", "OrderType", "OrderId", "DateTime", "Status", "DealDateTime", "Description", "CallBackUrl" };

        /// <summary>
        /// Set once by _Dispose, so later calls from Dispose or the finalizer return early.
        /// </summary>
        private bool isDispose;

        #region  字段属性
        /// <summary>
        /// 获取或设置 日期时间
        /// </summary>
        public DateTime DateTime { get; set; }

        /// <summary>
        /// 处理时间
        /// </summary>

        public DateTime DealDateTime { get; set; }

        /// <summary>
        /// 获取或设置 描述
        /// </summary>
        public string Description { get; set; }


        /// <summary>
        /// 手续费
        /// </summary>

        public double FormalitiesFees { get; set; }

        /// <summary>
        /// 获取或设置 操作金额
        /// </summary>

        public double Money { get; set; }


        /// <summary>
        /// 业务ID
        /// </summary>

        public long OrderId { get; set; }

        /// <summary>
        /// 业务类型
        /// </summary>

        public int OrderLogicType { get; set; }

        /// <summary>
        /// 支付ID
        /// </summary>

        public string PayType { get; set; }

        /// <summary>
        /// 实际支付金额
        /// </summary>

        public double RealMoney { get; set; }

        /// <summary>
        /// 充值状态 0为未成功，1为成功
        /// </summary>

        public int Status { get; set; }

        /// <summary>
        /// 用户id
        /// </summary>
        public long UserId { get; set; }

        /// <summary>
        /// 会员类
        /// </summary>

        public User User
        {
            // Builds a new User from UserId on every read; nothing is cached.
            get { return User.Create(this.UserId); }
        }


        /// <summary>
        /// Cache for PayName. Empty means not resolved yet, so a PayType that maps to no name is
        /// looked up again on each read.
        /// </summary>
        private string _PayName = string.Empty;
        /// <summary>
        /// 充值方式名称
        /// </summary>

        public string PayName
        {
            get
            {
                if (!string.IsNullOrEmpty(_PayName))
                {
                    return _PayName; 
                    
                }
                // Alipay codes carry a bank key after the first underscore. For example,
                // ALIPAY_abc gives the key ABC, which is looked up in BankCodeAndName.
                if (this.PayType.StartsWith("ALIPAY_"))
                {
                    Alipay alipay = new Alipay();
                    string bankName = this.PayType.Substring(this.PayType.IndexOf("_") + 1).ToUpper();
                    // When the key is missing, TryGetValue sets _PayName to null. The getter then
                    // returns null and tries the lookup again next time.
                    alipay.BankCodeAndName().TryGetValue(bankName, out _PayName);
                }
                else if (this.PayType.StartsWith("Tenpay"))
                {
                    _PayName = "财付通";
                }
                else if (this.PayType.StartsWith("UPOP"))
                {
                    _PayName = "银联在线";
                }
                // A PayType that matches none of the prefixes leaves the cache empty, and that
                // empty string is returned.
                return _PayName;
            }
        }

        /// <summary>
        /// 充值状态
        /// </summary>

        public string StatusName
        {
            get
            {
                string statusName = string.Empty;
                // Only 0 reads as not successful; every other Status value, not just 1, reads as
                // successful.
                if (this.Status == 0)
                {
                    statusName = "未成功";
                }
                else
                {
                    statusName = "已成功";
                }
                return statusName;
            }
        }

        /// <summary>
        /// 同步回跳地址
        /// </summary>
        public string CallBackUrl { get; set; }

        #endregion

        #region  构造器

        /// <summary>
        /// 构造器
        /// </summary>

        protected UserPayDetail()
            : this(-1)
        {
        }


        /// <summary>
        /// 构造器
        /// </summary>
        /// <param name="id">指定的编号</param>

        protected UserPayDetail(long id)
        {
            // TableName is set before the id check, so even an unloaded instance knows its table
            // for Add and Sum.
            this.TableName = "F8_UserPayDetails";

            // An id below 1 gives an empty record with default field values. The parameterless
            // constructor passes -1 to get a blank record for Add.
            if (id < 1)
                return;

            //打开数据库
            if (!OpenFactory(false))
            {
                SitePublicFunction.RecordMsg("UserPayDetail 初始化:　打开数据库失败");
                return;
            }

            DataTable dtblData = null;
            try
            {
                // Filters on Id with an inline condition; since id is a long, the text holds only
                // digits and a sign.
                dtblData = Factory.Open(this.TableName, new Factory.FieldCollect(UserPayDetail.QueryFields), "Id=" + id, string.Empty, 0, 0);
            }
            catch (Exception ex)
            {
                CloseFactory(true);
                SitePublicFunction.RecordMsg("UserPayDetail 初始化: 获取数据失败,id:" + id + ", 原因:" + ex.ToString());
                return;
            }
            // The connection is closed before the result is checked, so both the empty-result path
            // and the success path leave it closed.
            CloseFactory(false);

            if (dtblData == null || dtblData.Rows.Count == 0)
            {
                SitePublicFunction.RecordMsg("UserPayDetail 初始化: 获取数据失败,id:" + id + @" 未找到数据");
                return;
            }
            // Only the first returned row is used.
            Init(dtblData.Rows[0]);
            dtblData.Dispose();
        }


        /// <summary>
        /// 构造器
        /// </summary>
        /// <param name="rowInfo">数据集合</param>

        protected UserPayDetail(DataRow rowInfo)
        {
            this.TableName = "F8_UserPayDetails";
            // Used by the query methods to wrap rows they have already read, so this constructor
            // makes no database call.
            Init(rowInfo);
        }


        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="rowInfo">数据集合</param>

        private void Init(DataRow rowInfo)
        {
            // Each column goes through _Convert with a fallback. Unparsable ids, money and
            // OrderType become -1, Status becomes 0, and the dates become the current time.
            // PayType, Description and CallBackUrl are copied as text.
            this.ID = _Convert.StrToLong(rowInfo["Id"].ToString(), -1);
            // The fallback is the current time as text, so a row with an unreadable DateTime
            // appears to have been created at the moment it was loaded.
            this.DateTime = _Convert.StrToDateTime(rowInfo["DateTime"].ToString(), DateTime.Now.ToString("yyyy-MM-dd hh:mm:ss"));
            this.UserId = _Convert.StrToLong(rowInfo["UserId"].ToString(), -1);
            this.PayType = rowInfo["PayType"].ToString();
            this.Money = _Convert.StrToDouble(rowInfo["Money"].ToString(), -1);
            this.OrderId = _Convert.StrToLong(rowInfo["OrderId"].ToString(), -1);
            this.FormalitiesFees = _Convert.StrToDouble(rowInfo["FormalitiesFees"].ToString(), -1);
            this.RealMoney = _Convert.StrToDouble(rowInfo["RealMoney"].ToString(), -1);
            // The OrderType column becomes OrderLogicType. PayCallBack pays the linked order only
            // when it is 1, and GetNewPayNumber picks the Description from it.
            this.OrderLogicType = _Convert.StrToInt(rowInfo["OrderType"].ToString(), -1);
            // Status falls back to 0, so an unreadable status counts as unpaid and PayCallBack
            // will still process the row.
            this.Status = _Convert.StrToInt(rowInfo["Status"].ToString(), 0);
            this.DealDateTime = _Convert.StrToDateTime(rowInfo["DealDateTime"].ToString(), DateTime.Now.ToString("yyyy-MM-dd hh:mm:ss"));
        
            this.Description = rowInfo["Description"].ToString();
            this.CallBackUrl = rowInfo["CallBackUrl"].ToString();
        }


        #endregion

        #region  公共静态方法

        /// <summary>
        /// 创建一个UserPayDetail实例
        /// </summary>
        public static UserPayDetail Create()
        {
            // Blank record to be filled in and saved with Add.
            return new UserPayDetail();
        }


        /// <summary>
        /// 创建一个UserPayDetail实例
        /// </summary>
        /// <param name="id">指定的编号</param>
        public static UserPayDetail Create(long id)
        {
            // A missing row or a database failure still returns an instance, not null; check ID or
            // UserId to tell whether it was loaded.
            return new UserPayDetail(id);
        }


        /// <summary>
        /// 创建一个UserPayDetail实例
        /// </summary>
        /// <param name="rowInfo">包含记录信息的记录行</param>
        public static UserPayDetail Create(DataRow rowInfo)
        {
            return new UserPayDetail(rowInfo);
        }

        /// <summary>
        /// 析构
        /// </summary>
        ~UserPayDetail()
        {
            _Dispose();
        }

        /// <summary>
        /// 释放
        /// </summary>
        public void Dispose()
        {
            _Dispose();
            // Finalization is suppressed after the flag is set, so the finalizer does not run
            // _Dispose again.
            GC.SuppressFinalize(this);
        }

        private void _Dispose()
        {
            if (isDispose)
            {
                return;
            }
            isDispose = true;
        }

        /// <summary>
        /// 回调联动充值成功处理
        /// </summary>
        /// <param name="money">交易金额</param>
        /// <param name="formalitiesFees">手续费</param>
        /// <param name="realMoney">实际充值的金额</param>
        /// <param name="description">充值订单说明</param>
        /// <param name="bankName">支付方式的代码</param>
        /// <returns></returns>
        public int PayCallBack(double money, double formalitiesFees, double realMoney, string description, string bankName, Site.Log.OnlinePayLog log)
        {
            // Returns 0 on success, 1 when the row was already paid, and a distinct negative code
            // for each failing step. The steps run in a fixed order: validate, insert into
            // F8_UserPayNumberList, credit the balance, mark the row paid, then pay the order.
            string erMsg = string.Empty;
            if (ID < 1)
            {
                log.Warning("UserPayDetail.APIPayCallBack 失败，原因：ID值为" + ID);
                return -1000;
            }
            // Status 1 means an earlier notification finished, so repeated notifications return 1
            // without crediting again. Other non-zero values do not stop here.
            if (Status == 1)
            {
                log.Warning("UserPayDetail.APIPayCallBack 已处理过 ID值为" + ID);
                return 1;//已上次有处理过了
            }
            if (money <= 0)
            {
                log.Warning("UserPayDetail.APIPayCallBack 失败 ID值为" + ID + "，原因：该充值金额小于等于零");
                return -1002;
            }
            log.Info("UserPayDetail.APIPayCallBack ID值为" + this.ID + ",充值参数:userId=" + this.UserId + "|money=" + money +
                     "|formalitiesFees=" + formalitiesFees + "|realMoney=" + realMoney);
            // The notified gross amount must equal the stored Money exactly. For example, 100 and
            // 100.0 match, but 99.99 against 100 returns -1003.
            if (this.Money != money)
            {
                log.Fatal("UserPayDetail.APIPayCallBack 失败 ID值为" + ID + "，原因：该充值金额不一致(流水号：" + this.ID + ")");
                return -1003;
            }
            if (!OpenFactory(true))
            {
                log.Fatal("UserPayDetail.APIPayCallBack 失败 ID值为" + ID + "，原因：打开数据库连接失败");
                return -1004;
            }

            Order order = null;
            long result = -1;
            try
            {
                // The pay number is written to F8_UserPayNumberList before any balance change. A
                // negative result or an exception stops the flow before the user is credited.
                result = Factory.Insert("F8_UserPayNumberList", new Factory.FieldCollect("PayNumber", "Money"),
                               new Factory.FieldValueCollect(this.ID, this.RealMoney));
            }
            catch (Exception ex)
            {
                CloseFactory(true);
                log.Error("UserPayDetail.APIPayCallBack 产生异常错误 ID值为" + ID, ex);
                return -1008;
            }
            if (result < 0)
            {
                CloseFactory(true);
                log.Fatal("UserPayDetail.APIPayCallBack 失败 ID值为" + ID + "，原因：流水号约束表写入失败");
                return -1005;
            }

            //更改会员余额
            User user = User.Create(this.UserId);
            // The order is loaded whatever OrderLogicType is. The same object is handed to
            // ChangeBanlance and is later paid.
            order = Order.Create(this.OrderId);
            // The balance is credited with the stored RealMoney and FormalitiesFees, not the
            // values passed in. The realMoney and formalitiesFees arguments only reach the log
            // above.
            if (!user.ChangeBanlance(this.RealMoney, this.FormalitiesFees, this.ID, order, bankName, -1,
                SitePublicEnum.OperType.在线充值, description, out erMsg))
            {
                CloseFactory(true);
                log.Fatal("UserPayDetail.APIPayCallBack 更改会员余额失败 ID值为" + ID + "，原因：" + erMsg);
                return -1006;
            }

            try
            {
                // Setting Status to 1 with the processing time is what makes later notifications
                // stop at the Status check and return 1.
                result = Factory.Update("F8_UserPayDetails",
                 new Factory.FieldCollect("Status", "DealDateTime"),
                 new Factory.FieldValueCollect(1,SitePublicFunction.FormatDateTimeToString(DateTime.Now)), "Id = " + ID);
            }
            catch (Exception ex)
            {
                CloseFactory(true);
                log.Error("UserPayDetail.APIPayCallBack 产生异常错误 ID值为" + ID, ex);
                return -1008;
            }
            if (result < 0)
            {
                CloseFactory(true);
                log.Fatal("UserPayDetail.APIPayCallBack 失败 ID值为" + ID + "，原因：更改支付明细失败");
                return -1007;
            }
            // The connection is closed before the order is paid. A failure in order.Pay is only
            // logged, and the method still returns 0 with the row already marked paid.
            CloseFactory();

            //订单支付
            if (order != null && order.ID > 0)
            {
                // Only OrderLogicType 1 pays the order. Any other type with a linked order just
                // logs a warning and leaves the money in the balance.
                if (this.OrderLogicType == 1)
                {
                    if (!order.Pay(out erMsg))
                    {
                        log.Fatal("UserPayDetail.APIPayCallBack 会员充值成功但扣款失败, ID值为" + ID + "对应的订单ID为" + this.OrderId +
                                  ", 原因：" + erMsg);
                    }
                }
                else
                {
                    erMsg = "暂不支付的逻辑";
                    log.Warning("UserPayDetail.APIPayCallBack 暂不支付的逻辑 ID值为" + ID + "，原因：OrderLogicType为" +
                                  this.OrderLogicType);
                }
            }
            return 0;
        }


        /// <summary>
        /// 联动支付回调
        /// </summary>
        /// <param name="userId">用户id</param>
        /// <param name="payNumber">流水号</param>
        /// <param name="amount">交易金额</param>
        /// <param name="formalitiesFeesScale">手续费比例</param>
        /// <param name="description">充值说明</param>
        /// <param name="bankName">支付方式的代码</param>
        /// <returns></returns>
        public static int PayAPINotify(long userId, long payNumber, double amount, double formalitiesFeesScale, string description, string bankName, Site.Log.OnlinePayLog log)
        {
            // payNumber is the row Id handed out by GetNewPayNumber. If the row is not found,
            // UserId keeps its default of 0, so the check below fails for any non-zero userId.
            UserPayDetail userPayDetail = new UserPayDetail(payNumber);
            if (userId != userPayDetail.UserId)
            {
                log.Fatal("会员id不一致");
                return -1;
            }
            // Treats amount as net plus a fee of formalitiesFeesScale times net. With amount 101
            // and scale 0.01, net is Math.Round(101 / 1.01, 2) = 100 and the fee is 101 - 100 = 1.
            double formalitiesFees = amount - Math.Round(amount / (formalitiesFeesScale + 1), 2);

            // The gross amount is passed on, because PayCallBack compares it against the stored
            // Money.
            return userPayDetail.PayCallBack(amount, formalitiesFees, amount - formalitiesFees, description, bankName, log);

        }

        /// <summary>
        /// 获取新的支付号 without a page to call back
        /// </summary>
        public static bool GetNewPayNumber(long userId, long orderId, string payType, double totallMoney, double formalitiesFees, int orderLogicType, out long payNumber, out string erMsg)
        {
            // Same as the overload below, with an empty CallBackUrl.
            return GetNewPayNumber(userId, orderId, payType, totallMoney, formalitiesFees, orderLogicType, string.Empty, out payNumber, out erMsg);
        }

        /// <summary>
        /// 联动支付获取新的交易流水号
        /// </summary>
        /// <param name="userId"></param>
        /// <param name="orderId">订单ID</param>
        /// <param name="payType">支付类型</param>
        /// <param name="totallMoney"></param>
        /// <param name="formalitiesFees"></param>
        /// <param name="payNumber"></param>
        /// <param name="erMsg"></param>
        /// <returns></returns>
        public static bool GetNewPayNumber(long userId, long orderId, string payType, double totallMoney, double formalitiesFees, int orderLogicType, string callBackUrl, out long payNumber, out string erMsg)
        {
            // Looks for existing unpaid rows of the same order, user and pay type. Single quotes
            // in payType are doubled so the value fits inside the quoted SQL literal.
            payNumber = -1;
            erMsg = string.Empty;
            var dt = UserPayDetail.QueryByObject("[OrderId]=" + orderId + " and [UserId]=" + userId + " and [Status]=0 and [payType]='" + (payType ?? string.Empty).Replace("'", "''") + "'", "[Id] Desc", 0,
                                                 0, out erMsg);

            if (dt.Count > 0)
            {
                // Rows come newest first by Id, so the newest unpaid row with exactly the same
                // Money is reused. A different amount falls through to a new row, and the older
                // rows stay unpaid.
                foreach (UserPayDetail userPayDetail in dt)
                {
                    if (userPayDetail.Money == totallMoney)
                    {
                        payNumber = userPayDetail.ID;
                        return true;
                    }
                }
            }

            // The new row keeps Status 0 from its default. RealMoney is the total minus the fee;
            // for example, 100 and 2 give 98.
            var newUserPay = new UserPayDetail();
            newUserPay.OrderId = orderId;
            newUserPay.UserId = userId;
            newUserPay.Money = totallMoney;
            newUserPay.FormalitiesFees = formalitiesFees;
            newUserPay.RealMoney = totallMoney - formalitiesFees;
            newUserPay.OrderLogicType = orderLogicType;
            newUserPay.PayType = payType;
            newUserPay.CallBackUrl = callBackUrl;
            // Description is set only for types 3 and 1; other types leave it null.
            if (orderLogicType == 3)
            {
                newUserPay.Description = "在线充值";
            }
            else if (orderLogicType == 1)
            {
                newUserPay.Description = "订单";
            }
            if (!newUserPay.Add(out erMsg))
            {
                return false;
            }
            // The Id that Add read back becomes the pay number returned to the caller.
            payNumber = newUserPay.ID;
            return true;
        }

        #endregion

        #region  公共方法

        /// <summary>
        /// 插入记录
        /// </summary>
        /// <returns></returns>
        /// <param name="erMsg">&nbsp;异常消息</param>
        public bool Add(out string erMsg)
        {
            erMsg = string.Empty;
            // Validation runs before the connection is opened, so a row failing VerifyAdd never
            // reaches the database.
            if (!VerifyAdd(out erMsg))
            {
                return false;
            }
            if (!OpenFactory(true))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1);
                SitePublicFunction.RecordMsg("UserPayDetail.Add 失败 ，原因：打开数据库连接失败");
                return false;
            }

            long result = -1;
            try
            {
                // DateTime is stamped with the current time here, not taken from the DateTime
                // property. The insert result is used as the new Id.
                result = Factory.Insert(this.TableName,
                                        new Factory.FieldCollect("UserId", "PayType", "Money", "FormalitiesFees", "RealMoney", "OrderType", "OrderId", "DateTime", "Status", "Description", "CallBackUrl"),
                                        new Factory.FieldValueCollect(this.UserId, this.PayType, this.Money, this.FormalitiesFees, this.RealMoney,
                                                                    this.OrderLogicType, this.OrderId, SitePublicFunction.FormatDateTimeToString(DateTime.Now), this.Status, this.Description, this.CallBackUrl));
            }
            catch (Exception ex)
            {
                CloseFactory(true);
                erMsg = "生成流水号失败";
                SitePublicFunction.RecordMsg("UserPayDetail.Add 异常失败 ，原因：" + ex.ToString());
                return false;
            }
            // A result below 1 is not usable as an Id. ID is reset to -1 and false is returned,
            // with erMsg left empty.
            if (result < 1)
            {
                this.ID = -1;
                CloseFactory(true);
                return false;
            }

            CloseFactory(false);
            this.ID = result;
            return true;
        }


        /// <summary>
        /// 在添加记录时，验证类中的属性值是否合格
        /// </summary>
        /// <param name="erMsg">&nbsp;异常消息</param>
        /// <returns>合格返回true，否则返回false</returns>
        public override bool VerifyAdd(out string erMsg)
        {
            erMsg = string.Empty;
            // Only UserId and Money are checked; the fee and RealMoney are not checked, so a zero
            // or negative value in either passes.
            if (this.UserId <= 0)
            {
                erMsg = SitePublicFunction.BuildReturnMsg(10001);
                return false;
            }
            if (this.Money <= 0)
            {
                erMsg = SitePublicFunction.BuildReturnMsg(10030);
                return false;
            }
            return true;
        }

        /// <summary>
        /// 在更新记录时，验证类中的属性值是否合格
        /// </summary>
        /// <param name="erMsg">&nbsp;异常消息</param>
        /// <returns>合格返回true，否则返回false</returns>
        public override bool VerifyUpdate(out string erMsg)
        {
            // No field is examined; every instance gets false with an empty message.
            erMsg = string.Empty;
            return false;
        }


        /// <summary>
        /// 查询方法
        /// </summary>
        /// <param name="condition">查询条件</param>
        /// <param name="order">排序条件</param>
        /// <param name="beginIndex">指定从哪一条结果返回，序列从 0 开始</param>
        /// <param name="pageSize">每返回多少数据</param>
        /// <param name="erMsg">&nbsp;异常消息</param>
        public static List<UserPayDetail> QueryByObject(string condition, string order, int beginIndex, int pageSize,
                                                           out string erMsg)
        {
            // condition and order are passed to Factory.Open unchanged, so callers must build and
            // quote them. The result is null when the read throws, and an empty list when no table
            // comes back.
            erMsg = string.Empty;

            DataTable dtblData = null;
            // This method is static and cannot use the instance OpenFactory, so it opens its own
            // DBFactory and closes it on both paths.
            var dbFactory = DBFactory.Create(false);
            try
            {
                dtblData = dbFactory.Factory.Open("F8_UserPayDetails", new Factory.FieldCollect(UserPayDetail.QueryFields), condition, order, beginIndex, pageSize);
            }
            catch (Exception ex)
            {
                dbFactory.CloseFactory(true);
                SitePublicFunction.RecordError(ex);
                return null;
            }
            dbFactory.CloseFactory(false);

            var userPayDetails = new List<UserPayDetail>();

            if (dtblData == null)
            {
                return userPayDetails;
            }
            foreach (DataRow rowInfo in dtblData.Rows)
            {
                userPayDetails.Add(Create(rowInfo));
            }
            dtblData.Dispose();
            return userPayDetails;
        }

        /// <summary>
        /// 查询方法
        /// </summary>
        /// <param name="condition">查询条件</param>
        /// <param name="order">排序条件</param>
        /// <param name="beginIndex">指定从哪一条结果返回，序列从 0 开始</param>
        /// <param name="pageSize">每返回多少数据</param>
        /// <param name="erMsg">&nbsp;异常消息</param>
        public static List<UserPayDetail> QueryUserPayRcords(string condition, string order, int beginIndex, int pageSize,
                                                           out string erMsg)
        {
            erMsg = string.Empty;
            DataTable dtblData = null;
            var dbFactory = DBFactory.Create(false);

            // Any '|' already in the condition is hidden as '&;', then lowercase 'and ' becomes
            // the split mark. For example, "[Status]=1 and [Name]='a|b'" splits into "[Status]=1 "
            // and "[Name]='a&;b'", and the '|' is restored below. Upper-case AND does not split.
            condition = condition.Replace("|", "&;");
            condition = condition.Replace("and ", "|");
            string[] statements = condition.Split('|');

            var userNames = string.Empty;
            var condiStcs = string.Empty;

            foreach (var statement in statements)
            {
                var stmt = statement.Replace("&;", "|");
                // A piece mentioning [Name] is taken out for the user lookup instead of the
                // payment query. If several pieces mention it, only the last one is kept.
                if (stmt.Contains("[Name]"))
                {
                    userNames = stmt;
                    continue;
                }

                // The remaining pieces are joined back with " and " in their original order.
                if (condiStcs == "")
                    condiStcs = condiStcs + stmt;
                else
                    condiStcs = condiStcs + " and " + stmt;
            }

            if (!string.IsNullOrEmpty(userNames))
            {
                // The user IDs are joined with commas, for example "5,9,12," trimmed to "5,9,12".
                // The result is added as UserId in(...) to the remaining conditions, or used alone
                // when none remain.
                var users = UserCollection.Create().ChildrensByObject(userNames, string.Empty, 0, 0, out erMsg);
                var stb = new StringBuilder();
                if (users.Count > 0)
                {
                    foreach (var user in users)
                    {
                        stb.Append(user.ID + ",");
                    }
                    var userIds = stb.Remove(stb.Length - 1, 1).ToString();
                    try
                    {
                        dtblData = dbFactory.Factory.Open("F8_UserPayDetails", new Factory.FieldCollect(QueryFields),
                                                         condiStcs == "" ? " UserId in(" + userIds + ") " : condiStcs + " and UserId in(" + userIds + ") ", order, beginIndex,
                                                         pageSize);
                    }
                    catch (Exception ex)
                    {
                        dbFactory.CloseFactory(true);
                        SitePublicFunction.RecordError(ex);
                        return null;
                    }
                }
                else
                {
                    // When no users match, no payment query runs and an empty list is returned.
                    dtblData = null;
                }
            }
            else
            {
                try
                {
                    dtblData = dbFactory.Factory.Open("F8_UserPayDetails", new Factory.FieldCollect(QueryFields), condiStcs, order, beginIndex,
                                                                 pageSize);
                }
                catch (Exception ex)
                {
                    dbFactory.CloseFactory(true);
                    SitePublicFunction.RecordError(ex);
                    return null;
                }
            }

            // Reached by every branch that did not throw, so the connection is closed exactly once
            // on these paths.
            dbFactory.CloseFactory(false);

            var userPayDetails = new List<UserPayDetail>();

            if (dtblData == null)
            {
                return userPayDetails;
            }
            foreach (DataRow rowInfo in dtblData.Rows)
            {
                userPayDetails.Add(Create(rowInfo));
            }
            return userPayDetails;
        }


        /// <summary>
        /// 一组汇总数据

        /// </summary>
        /// <param name="fields">求和字段</param>
        /// <param name="condition">查询条件</param>
        /// <param name="groupBy">分组字段</param>
        /// <returns></returns>
        public virtual List<IService> Sum(string[] fields, string condition, string[] groupBy)
        {

            // The select list gets sum([f]) as [f] for each field, plus each group-by column.
            // Brackets are stripped first, so '[Money]' and 'Money' both give sum([Money]) as
            // [Money].
            Factory.FieldCollect type = new Factory.FieldCollect();

            string strGroupBy = string.Empty;
            if (string.IsNullOrEmpty(condition))
            {
                // An empty condition becomes 1=1, so the group by clause can always be appended
                // directly after it.
                condition = "1=1";
            }
            for (int i = 0; i < fields.Length; i++)
            {
                // The fields and groupBy arrays are rewritten in place, so the caller's arrays
                // hold the normalized names afterwards.
                fields[i] = fields[i].TrimStart('[');
                fields[i] = fields[i].TrimEnd(']');
                type.Add("sum([" + fields[i] + "]) as [" + fields[i] + "]");
            }
            if (groupBy != null)
            {
                for (int i = 0; i < groupBy.Length; i++)
                {
                    groupBy[i] = "[" + groupBy[i].TrimStart('[').TrimEnd(']') + "]";
                    type.Add(groupBy[i]);
                }
                // For example, groupBy {"UserId", "[PayType]"} gives " group by
                // [UserId],[PayType]".
                strGroupBy = " group by " + string.Join(",", groupBy);
            }
            List<IService> list = new List<IService>();
            System.Data.DataTable dt = null;
            // Unlike the static queries, this method uses the instance connection, and it returns
            // an empty list rather than null when opening or reading fails.
            if (!this.OpenFactory())
            {
                return list;
            }

            DateTime start = DateTime.Now;
            try
            {
                dt = Factory.Open("F8_UserPayDetails", type, condition + strGroupBy);
            }
            catch (Exception ex)
            {
                this.CloseFactory(true);
                SitePublicFunction.RecordError(ex);
                return list;
            }
            this.CloseFactory();
            RuntimeLog.Write.Debug("#汇总SUM -->表:F8_UserPayDetails -->ID:" + condition + " -->GroupBy:" + strGroupBy + " --->执行时间:" + DateTime.Now.Subtract(start).Milliseconds);
            if (dt == null)
            {
                return list;
            }
            foreach (System.Data.DataRow dr in dt.Rows)
            {
                // Each result row becomes a Common with one property per summed field and per
                // group column. The properties are named without brackets so they match the column
                // aliases in the row.
                Business.Navigate.Base.Common common = new Business.Navigate.Base.Common();
                foreach (string f in fields)
                {
                    string newF = f.TrimStart('[');
                    newF = newF.TrimEnd(']');
                    common.SetProperty(newF, dr[newF]);
                }
                if (groupBy != null)
                {
                    foreach (string f in groupBy)
                    {
                        string newF = f.TrimStart('[');
                        newF = newF.TrimEnd(']');
                        common.SetProperty(newF, dr[newF]);
                    }
                }
                list.Add(common);
            }
            dt.Dispose();
            return list;
        }
        #endregion
    }
}
