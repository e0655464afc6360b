/*
 * Represents one online payment record in F8_UserPayDetails and carries it from creation to
 * settlement. GetNewPayNumber fills a new record and Add inserts it, and the row ID then serves as
 * the payment number. On a payment notice, PayAPINotify reloads the record by that number, checks
 * the user and splits the amount into fee and credit. PayCallBack then credits the balance, marks
 * the record paid and may pay the linked order. Static queries and Sum read the same table.
 * InnerLetterDetail, also declared here, maps a F8_InnerReplyLetter row and folds its flags into
 * one Status.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using SolteVex.Site.Business;
using SolteVex.Site.Business.OnlinePayLogic;
using static SolteVex.Site.Business.OnlinePayLogic.PayLogic;
using SolteVex.Site.Log;
using SolteVex.Site.Service;
using SolteVex.Site.Service.Base;
using Shove.DatabaseFactory;

namespace SolteVex.Site.Service
{
    /// <summary>
    /// 会员支付明细类
    /// </summary>
    public class UserPayDetail : Base.Service
    {
        /// <summary>
        /// Column list used by every load in this class. Init reads each of these names from the
        /// row, so a column removed here makes Init throw on rows loaded through it.
        /// </summary>
        public static string[] QueryFields = new string[] { "Id", "UserId", "PayType", "Money", "FormalitiesFees", "RealMoney", "OrderType", "OrderId", "DateTime", "Status", "DealDateTime", "Description" };

        /// <summary>
        /// 是否已销毁
        /// </summary>
        private bool isDispose = false;

        [TypeProxy(enumTypeProxy.GetWay)]
        public DateTime DateTime { get; set; }

        [TypeProxy(enumTypeProxy.GetWay)]
        public DateTime DealDateTime { get; set; }

        [TypeProxy(enumTypeProxy.GetWay)]
        public string Description { get; set; }

        [TypeProxy(enumTypeProxy.GetWay)]
        public double FormalitiesFees { get; set; }

        [TypeProxy(enumTypeProxy.GetWay)]
        public double Money { get; set; }

        [TypeProxy(enumTypeProxy.GetWay)]
        public long OrderId { get; set; }

        [TypeProxy(enumTypeProxy.GetWay)]
        public int OrderLogicType { get; set; }

        [TypeProxy(enumTypeProxy.GetWay)]
        public string PayType { get; set; }

        /// <summary>
        /// Takes the part of PayType after the first underscore, upper-cased, and looks it up in
        /// the bank code table from Alipay. For example, a PayType of alipay_abc looks up ABC. With
        /// no underscore, IndexOf gives -1, so the whole string is used. Any exception, such as one
        /// from a null PayType, is swallowed and the result stays empty.
        /// </summary>
        public string PayName
        {
            get
            {
                string payCodeName = string.Empty;
                try
                {
                    Alipay alipay = new Alipay();
                    string key = this.PayType.Substring(this.PayType.IndexOf("_") + 1).ToUpper();
                    alipay.BankCodeAndName().TryGetValue(key, out payCodeName);
                }
                catch { }
                return payCodeName;

            }
        }

        [TypeProxy(enumTypeProxy.GetWay)]
        public double RealMoney { get; set; }

        [TypeProxy(enumTypeProxy.GetWay)]
        public int Status { get; set; }

        /// <summary>
        /// Only Status 0 gives the unsuccessful label; every other value, not just 1, reads as
        /// successful.
        /// </summary>
        [TypeProxy(enumTypeProxy.GetWay)]
        public string StatusName
        {
            get
            {
                string str = string.Empty;
                if (this.Status == 0)
                {
                    str = "未成功";
                }
                else
                {
                    str = "已成功";
                }
                return str;
            }
        }

        [TypeProxy(enumTypeProxy.GetWay)]
        public long UserId { get; set; }

        /// <summary>
        /// Calls User.Create on every read; no User instance is kept on this object.
        /// </summary>
        public User User
        {
            get { return User.Create(this.UserId); }
        }

        /// <summary>
        /// 实例化[支付明细对象]
        /// </summary>
        protected UserPayDetail()
            : this(-1)
        {
        }
        /// <summary>
        /// 实例化[支付明细对象]
        /// </summary>
        /// <param name="id">支付明细ID</param>
        protected UserPayDetail(long id)
        {
            // An id below 1 leaves every property at its default, which is how Create() makes a
            // blank record for Add. Load failures are logged and also leave the defaults, so a
            // missing row looks like a new object whose UserId is still 0.
            base.TableName = "F8_UserPayDetails";
            if (id < 1) 
                return;
            if (!base.OpenFactory(false))
            {
                SitePublicFunction.RecordMsg("UserPayDetail 初始化:　打开数据库失败");
                return;
            }
            DataTable table = null;
            try
            {
                table = base.Factory.Open(base.TableName, new Factory.FieldCollect(QueryFields), "Id=" + id, string.Empty, 0, 0);
            }
            catch (Exception exception)
            {
                base.CloseFactory(true);
                SitePublicFunction.RecordMsg("UserPayDetail 初始化: 获取数据失败,id:" + id + ", 原因:" + exception.ToString());
                return;
            }
            base.CloseFactory(false);
            if ((table == null) || (table.Rows.Count == 0))
            {
                SitePublicFunction.RecordMsg("UserPayDetail 初始化: 获取数据失败,id:" + id + " 未找到数据");
                return;
            }
            this.Init(table.Rows[0]);
            table.Dispose();
        }
        /// <summary>
        /// 实例化[支付明细对象]
        /// </summary>
        /// <param name="rowInfo">包含流水对象信息的数据行对象</param>
        protected UserPayDetail(DataRow rowInfo)
        {
            base.TableName = "F8_UserPayDetails";
            this.Init(rowInfo);
        }

        /// <summary>
        ///  初始化[支付明细对象]
        /// </summary>
        /// <param name="rowInfo">包含流水对象信息的数据行对象</param>
        private void Init(DataRow rowInfo)
        {
            // Unparsable numbers fall back to -1, except Status, which falls back to 0 and so
            // reads as unpaid. An unparsable date falls back to the current time. The OrderType
            // column is read into OrderLogicType.
            base.ID = Shove._Convert.StrToLong(rowInfo["Id"].ToString(), -1L);
            this.DateTime = Shove._Convert.StrToDateTime(rowInfo["DateTime"].ToString(), DateTime.Now.ToString("yyyy-MM-dd hh:mm:ss"));
            this.UserId = Shove._Convert.StrToLong(rowInfo["UserId"].ToString(), -1L);
            this.PayType = rowInfo["PayType"].ToString();
            this.Money = Shove._Convert.StrToDouble(rowInfo["Money"].ToString(), -1d);
            this.OrderId = Shove._Convert.StrToLong(rowInfo["OrderId"].ToString(), -1L);
            this.FormalitiesFees = Shove._Convert.StrToDouble(rowInfo["FormalitiesFees"].ToString(), -1d);
            this.RealMoney = Shove._Convert.StrToDouble(rowInfo["RealMoney"].ToString(), -1d);
            this.OrderLogicType = Shove._Convert.StrToInt(rowInfo["OrderType"].ToString(), -1);
            this.Status = Shove._Convert.StrToInt(rowInfo["Status"].ToString(), 0);
            this.DealDateTime = Shove._Convert.StrToDateTime(rowInfo["DealDateTime"].ToString(), DateTime.Now.ToString("yyyy-MM-dd hh:mm:ss"));
            this.Description = rowInfo["Description"].ToString();
        }

        /// <summary>
        /// 创建一个新的支付明细对象
        /// </summary>
        /// <returns>新创建的支付明细对象</returns>
        public static UserPayDetail Create()
        {
            return new UserPayDetail();
        }
        /// <summary>
        /// 创建一个包含指定支付明细信息的支付明细对象
        /// </summary>
        /// <param name="id">支付明细标识</param>
        /// <returns>创建的的支付明细对象</returns>
        public static UserPayDetail Create(long id)
        {
            return new UserPayDetail(id);
        }
        /// <summary>
        /// 创建一个包含指定支付明细信息的支付明细对象
        /// </summary>
        /// <param name="rowInfo">包含支付明细信息的数据行对象</param>
        /// <returns>创建的支付明细对象</returns>
        public static UserPayDetail Create(DataRow rowInfo)
        {
            return new UserPayDetail(rowInfo);
        }

        #region 销毁

        /// <summary>
        /// [支付明细对象]析构函数
        /// </summary>
        ~UserPayDetail()
        {
            this._Dispose();
        }
        /// <summary>
        /// 销毁支付明细对象
        /// </summary>
        public void Dispose()
        {
            this._Dispose();
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// Only sets isDispose, so the finalizer and Dispose have no other effect in this class.
        /// Repeated calls stop at the flag check.
        /// </summary>
        private void _Dispose()
        {
            if (this.isDispose)// 判断是否已销毁
                return;
            isDispose = true;
        }
        #endregion

        #region 支付

        /// <summary>
        /// 会员余额变更
        /// </summary>
        /// <returns>0表示成功，1表示已处理过，负数表示处理失败</returns>

        public int PayCallBack(double money, double formalitiesFees, double realMoney, string description, string bankName, OnlinePayLog log)
        {
            // Returns 0 on success, 1 if this record was already settled, and -1000 to -1008 for a
            // failure at each stage. Before the database is opened, the checks reject an unsaved
            // record, an already settled one, a non-positive amount and an amount that differs
            // from the stored Money. That comparison is exact, so 100 against 100.00 passes but
            // 99.999 does not.
            string erMsg = string.Empty;
            if (this.ID < 1)
            {
                log.Warning("UserPayDetail.APIPayCallBack 失败，原因：ID值为" + this.ID);
                return -1000;
            }
            if (this.Status == 1)
            {
                log.Warning("UserPayDetail.APIPayCallBack 已处理过 ID值为" + this.ID);
                return 1;
            }
            if (money <= 0)
            {
                log.Warning("UserPayDetail.APIPayCallBack 失败 ID值为" + this.ID + "，原因：该充值金额小于等于零");
                return -1002;
            }
            log.Info("UserPayDetail.APIPayCallBack ID值为" + this.ID + ",充值参数:userId=" + this.UserId + "|money=" + money + "|formalitiesFees=" + formalitiesFees + "|" + "realMoney=" + realMoney);

            if (this.Money != money)
            {
                log.Fatal("UserPayDetail.APIPayCallBack 失败 ID值为" + this.ID + "，原因：该充值金额不一致(流水号：" + this.ID + ")");
                return -1003;
            }

            if (!base.OpenFactory(true))
            {
                log.Fatal("UserPayDetail.APIPayCallBack 失败 ID值为" + this.ID + "，原因：打开数据库连接失败");
                return -1004;
            }
            Order or = null;
            try
            {
                // The payment number is written to F8_UserPayNumberList before the balance
                // changes, and a negative result stops the flow there. The log text calls this the
                // pay-number constraint table. The Status check above sees only the state loaded
                // when this object was built.
                long result = base.Factory.Insert("F8_UserPayNumberList", new Factory.FieldCollect(new string[] { "PayNumber", "Money" }), new Factory.FieldValueCollect(new object[] { this.ID, this.RealMoney }));
                if (result < 0)
                {
                    base.CloseFactory(true);
                    log.Fatal("UserPayDetail.APIPayCallBack 失败 ID值为" + this.ID + "，原因：流水号约束表写入失败");
                    return -1005;
                }
                User user = User.Create(this.UserId);
                or = Order.Create(this.OrderId);

                // Credits the stored RealMoney and FormalitiesFees from this record, not the
                // realMoney and formalitiesFees arguments, which are only logged above. The record
                // ID is passed along with the order and the bank name.
                bool isSuccess = user.ChangeBanlance(this.RealMoney, this.FormalitiesFees, this.ID, or, bankName, -1, SitePublicEnum.OperType.在线充值, description, out erMsg);
                if (!isSuccess)
                {
                    base.CloseFactory(true);
                    log.Fatal("UserPayDetail.APIPayCallBack 更改会员余额失败 ID值为" + this.ID + "，原因：" + erMsg);
                    return -1006;
                }
                // Marks the record settled with Status 1 and the current time. This is what makes
                // a later callback on a freshly loaded record return 1.
                result = base.Factory.Update("F8_UserPayDetails", new Factory.FieldCollect(new string[] { "Status", "DealDateTime" }), new Factory.FieldValueCollect(new object[] { 1, SolteVex.Site.Business.SitePublicFunction.FormatDateTimeToString(DateTime.Now) }), "Id = " + this.ID);
                if (result < 0)
                {
                    base.CloseFactory(true);
                    log.Fatal("UserPayDetail.APIPayCallBack 失败 ID值为" + this.ID + "，原因：更改支付明细失败");
                    return -1007;
                }
            }
            catch (Exception ex)
            {
                // Every failure inside the try closes with true, and the single success path
                // closes with false before any order work. The order payment below therefore runs
                // after the factory is closed.
                base.CloseFactory(true);
                log.Error("UserPayDetail.APIPayCallBack 产生异常错误 ID值为" + this.ID, ex);
                return -1008;
            }
            base.CloseFactory(false);

            // Order handling happens only when the linked order exists with a positive ID.
            // OrderLogicType 1 pays the order, and if that fails the failure is only logged and
            // the method still returns 0, since the balance change has already been made. Other
            // types log a warning and set erMsg, which is local and not returned.
            if (or != null && or.ID > 0)
            {
                if (this.OrderLogicType == 1)
                {
                    if (!or.Pay(out erMsg))
                        log.Fatal("UserPayDetail.APIPayCallBack 会员充值成功但扣款失败, ID值为" + this.ID + "对应的订单ID为" + this.OrderId + ", 原因：" + erMsg);
                }
                else
                {
                    erMsg = "暂不支付的逻辑";
                    log.Warning("UserPayDetail.APIPayCallBack 暂不支付的逻辑 ID值为" + this.ID + "，原因：OrderLogicType为" + this.OrderLogicType);
                }
            }
            return 0;
        }

        /// <summary>
        /// Loads the record by payNumber. If no row is found, UserId stays 0, so any positive
        /// userId fails the check and -1 is returned. The fee is the part of the amount above
        /// amount/(1+scale), rounded to 2 places: for 101 at scale 0.01, 101/1.01 = 100, so fees =
        /// 1 and 100 is passed as the real money. PayCallBack still compares the amount against the
        /// stored Money.
        /// </summary>
        public static int PayAPINotify(long userId, long payNumber, double amount, double formalitiesFeesScale, string description, string bankName, OnlinePayLog log)
        {
            UserPayDetail userPayDetail = new UserPayDetail(payNumber);

            if (userId != userPayDetail.UserId)
            {
                log.Fatal("会员id不一致");
                return -1;
            }
            double fees = amount - Math.Round((amount / (formalitiesFeesScale + 1)), 2);
            return userPayDetail.PayCallBack(amount, fees, amount - fees, description, bankName, log);
        }

        #endregion

        /// <summary>
        /// 获得新的支付流水号
        /// </summary>
        /// <param name="userId">用户ID</param>
        /// <param name="orderId">订单ID</param>
        /// <param name="payType">支付方式</param>
        /// <param name="totallMoney">总金额</param>
        /// <param name="formalitiesFees">手续费</param>
        /// <param name="orderLogicType">订单逻辑类型</param>
        /// <param name="payNumber">新的支付流水号</param>
        /// <param name="erMsg">错误信息</param>
        public static bool GetNewPayNumber(long userId, long orderId, string payType, double totallMoney, double formalitiesFees, int orderLogicType, out long payNumber, out string erMsg)
        {
            // payNumber stays -1 and false is returned if Add fails. RealMoney is the total minus
            // the fee; for example, 100 and 2 give 98. Only orderLogicType 3 and 1 get a
            // Description, and any other type leaves it null. The new row's ID becomes the payment
            // number that PayAPINotify later receives.
            payNumber = -1;
            erMsg = string.Empty;
            UserPayDetail payDetail = new UserPayDetail();

            payDetail.OrderId = orderId;
            payDetail.UserId = userId;
            payDetail.Money = totallMoney;
            payDetail.FormalitiesFees = formalitiesFees;
            payDetail.RealMoney = totallMoney - formalitiesFees;
            payDetail.OrderLogicType = orderLogicType;
            payDetail.PayType = payType;
            if (orderLogicType == 3) //充值
                payDetail.Description = "在线充值";
            else if (orderLogicType == 1)
                payDetail.Description = "订单";

            if (!payDetail.Add(out erMsg))
                return false;

            payNumber = payDetail.ID;
            return true;
        }

        /// <summary>
        /// 添加一个支付流水关系
        /// </summary>
        /// <param name="erMsg">错误信息</param>
        /// <returns>true则添加成功，false则添加失败</returns>
        public bool Add(out string erMsg)
        {
            // Inserts with the current time rather than the DateTime property, and with whatever
            // Status the object holds, which is 0 for a new one. An insert that returns an id
            // below 1 sets ID to -1 and returns false, with erMsg still empty.
            erMsg = string.Empty;
            if (!this.VerifyAdd(out erMsg)) return false;
            //打开数据库连接
            if (!base.OpenFactory(true))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1);
                SitePublicFunction.RecordMsg("UserPayDetail.Add 失败 ，原因：打开数据库连接失败");
                return false;
            }
            long id = -1;
            try
            {
                id = base.Factory.Insert(base.TableName, new Factory.FieldCollect("UserId", "PayType", "Money", "FormalitiesFees", "RealMoney", "OrderType", "OrderId", "DateTime", "Status", "Description"), new Factory.FieldValueCollect(new object[] { UserId, PayType, Money, FormalitiesFees, RealMoney, OrderLogicType, OrderId, SitePublicFunction.FormatDateTimeToString(DateTime.Now), Status, Description }));
            }
            catch (Exception ex)
            {
                base.CloseFactory(true);
                erMsg = "生成流水号失败";
                SitePublicFunction.RecordMsg("UserPayDetail.Add 异常失败 ，原因：" + ex.ToString());
                return false;
            }
            if (id < 1)
            {
                this.ID = -1;
                base.CloseFactory(true);
                return false;
            }
            base.CloseFactory(false);
            this.ID = id;
            return true;
        }

        #region 验证

        /// <summary>
        /// 验证添加支付流水关系
        /// </summary>
        /// <param name="erMsg">错误信息</param>
        /// <returns>true则验证成功，false则验证失败</returns>
        public override bool VerifyAdd(out string erMsg)
        {
            // Requires a positive UserId and then a positive Money, in that order, so only the
            // first failure's message is returned.
            erMsg = string.Empty;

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
        /// 验证修改已支付的订流水对象
        /// </summary>
        /// <param name="erMsg">错误信息</param>
        /// <returns>true则验证成功，false则验证失败</returns>
        public override bool VerifyUpdate(out string erMsg)
        {
            // Always returns false with an empty message.
            erMsg = string.Empty;
            return false;
        }
        #endregion

        #region 静态方法
        /// <summary>
        /// 根据支付流水信息获取符合要求的支付流水记录集合
        /// </summary>
        /// <param name="condition">支付流水数据查询约束条件</param>
        /// <param name="order">查询结果排序方式</param>
        /// <param name="beginIndex">查询起始序号（使用0来表示不设置起始序号）</param>
        /// <param name="pageSize">查询记录数量限制（使用0来表示不限制记录数）</param>
        /// <param name="erMsg">错误信息</param>
        public static List<UserPayDetail> QueryByObject(string condition, string order, int beginIndex, int pageSize, out string erMsg)
        {
            // Returns null when the query throws, but an empty list when the factory returns no
            // table, so callers must handle both. erMsg is always empty here, because errors go
            // only to RecordError. The condition is used as given, with no user filter added.
            erMsg = string.Empty;
            DataTable table = null;
            List<UserPayDetail> list = new List<UserPayDetail>();
            DBFactory factory = DBFactory.Create(false);
            try
            {
                table = factory.Factory.Open("F8_UserPayDetails", new Factory.FieldCollect(QueryFields), condition, order, beginIndex, pageSize);
            }
            catch (Exception exception)
            {
                factory.CloseFactory(true);
                SitePublicFunction.RecordError(exception);
                return null;
            }
            factory.CloseFactory(false);
            if (table == null)
            {
                return list;
            }

            foreach (DataRow row in table.Rows)
            {
                list.Add(UserPayDetail.Create(row));
            }
            return list;
        }

        /// <summary>
        /// [账变]
        /// </summary>
        public static List<UserPayDetail> QueryUserPayRcords(string condition, string order, int beginIndex, int pageSize, out string erMsg)
        {
            // Splits the condition on the lowercase word "and ". Existing | characters are first
            // swapped to &; so they survive the split, then restored in each piece. A piece
            // containing [Name] is kept as a user-name filter, with the last such piece winning,
            // and the rest are rejoined with " and ". For example, Status=1 and [Name]='x' gives
            // joint Status=1 and symb [Name]='x'.
            erMsg = string.Empty;
            DataTable table = null;
            List<UserPayDetail> list = new List<UserPayDetail>();
            DBFactory factory = DBFactory.Create(false);

            condition = condition.Replace("|", "&;");
            condition = condition.Replace("and ", "|");
            string[] conditionArr = condition.Split('|');
            string symb = "";
            string joint = "";
            //筛选查询条件
            try
            {
                foreach (string temp in conditionArr)
                {
                    string _temp = temp.Replace("&;", "|");//包含or的条件
                    if (_temp.Contains("[Name]"))
                        symb = _temp;//姓名条件
                    else
                        if (joint == "")
                            joint += _temp;//普通
                        else
                            joint += " and " + _temp;//普通
                }
                if (symb != "")
                {

                    // The name filter is run against users, and the matching IDs, say 3 and 7,
                    // become UserId in(3,7), appended to the other pieces. If no user matches, the
                    // table stays null and an empty list is returned.
                    List<User> subs = UserCollection.Create().ChildrensByObject(symb, string.Empty, 0, 0, out erMsg);
                    StringBuilder sb = new StringBuilder();
                    if (subs.Count > 0)
                    {
                        foreach (User item in subs)
                        {
                            sb.Append(item.ID + ",");
                        }
                        // Drops the trailing comma left by the loop; the count check above ensures
                        // at least one ID was appended.
                        string subIds = sb.Remove(sb.Length - 1, 1).ToString();
                        table = factory.Factory.Open("F8_UserPayDetails", new Factory.FieldCollect(QueryFields), joint == "" ? " UserId in(" + subIds + ") " : joint + " and UserId in(" + subIds + ") ", order, beginIndex, pageSize);
                    }
                    else
                        table = null;
                }
                else
                    table = factory.Factory.Open("F8_UserPayDetails", new Factory.FieldCollect(QueryFields), joint, order, beginIndex, pageSize);
            }
            catch (Exception exception)
            {
                factory.CloseFactory(true);
                SitePublicFunction.RecordError(exception);
                return null;
            }
            factory.CloseFactory(false);
            if (table == null)
            {
                return list;
            }

            foreach (DataRow row in table.Rows)
            {
                list.Add(UserPayDetail.Create(row));
            }
            return list;
        }

        /// <summary>
        /// 根据条件汇总
        /// </summary>
        public virtual List<IService> Sum(string[] fields, string condition, string[] groupBy)
        {
            // Builds one sum column per field, aliased to the field's own name, plus each group-by
            // column, then groups the query by those columns. Surrounding brackets are stripped
            // and the names re-quoted, so both Money and [Money] give sum([Money]) as [Money]. The
            // caller's fields and groupBy arrays are rewritten in place with the stripped and
            // quoted names.
            Factory.FieldCollect sumFields = new Factory.FieldCollect();
            string _groupby = string.Empty;
            string[] groupKeys = null;

            // An empty condition becomes 1=1, so the group by clause appended later still follows
            // a valid condition.
            if (string.IsNullOrEmpty(condition)) condition = "1=1";

            for (int i = 0; i < fields.Length; i++)
            {
                fields[i] = fields[i].TrimStart('[').TrimEnd(']');
                sumFields.Add("sum(" + QuoteName(fields[i]) + ") as " + QuoteName(fields[i]));
            }
            if (groupBy != null)
            {
                groupKeys = new string[groupBy.Length];
                for (int i = 0; i < groupBy.Length; i++)
                {
                    groupKeys[i] = groupBy[i].TrimStart('[').TrimEnd(']');
                    groupBy[i] = QuoteName(groupKeys[i]);
                    sumFields.Add(groupBy[i]);
                }
                _groupby = " group by " + string.Join(",", groupBy);
            }
            List<IService> list = new List<IService>();
            DataTable dt = null;

            // A connection failure or a query error returns an empty list, the same as a query
            // with no rows.
            if (!OpenFactory(false)) return list;

            DateTime bTime = DateTime.Now;
            try
            {
                dt = Factory.Open(base.TableName, sumFields, condition + _groupby, string.Empty, 0, 0);
            }
            catch (Exception exception)
            {
                CloseFactory(true);
                SitePublicFunction.RecordError(exception);
                return list;
            }

            CloseFactory(false);
            Log.RuntimeLog.Write.Debug("#汇总SUM -->表:" + TableName + " -->ID:" + condition + " -->GroupBy:" + _groupby + " --->执行时间:" + DateTime.Now.Subtract(bTime).Milliseconds);
            if (dt == null)
                return list;

            // Each result row becomes a Common object with one property per summed field and per
            // group key, named without brackets.
            foreach (DataRow row in dt.Rows)
            {
                Business.Navigate.Base.Common temp = new Business.Navigate.Base.Common();
                foreach (var item in fields)
                {
                    string key = item.TrimStart('[').TrimEnd(']');
                    temp.SetProperty(key, row[key]);
                }
                if (groupKeys != null)
                {
                    foreach (var key in groupKeys)
                    {
                        temp.SetProperty(key, row[key]);
                    }
                }
                list.Add(temp);
            }
            dt.Dispose();
            return list;
        }

        /// <summary>
        /// Wraps a name in square brackets and doubles any closing bracket inside it, so a]b
        /// becomes [a]]b].
        /// </summary>
        private static string QuoteName(string name)
        {
            return "[" + name.Replace("]", "]]") + "]";
        }
        #endregion

    }

    /// <summary>
    /// 站内信管理类
    /// </summary>
    public class InnerLetterDetail : Base.Service, IDisposable
    {
        /// <summary>
        /// 站内信事件查询字段
        /// </summary>
        public static string[] QueryFields = new string[] { "Id", "DateTime", "Content", "TitleId", "UserId", "IsRead", "IsReplay", "IsDelete" };

        /// <summary>
        /// Defaults to the moment the object is constructed; Init overwrites it when a row is
        /// loaded.
        /// </summary>
        private DateTime _DateTime = DateTime.Now;
        private string _ReplyContent;
        /// <summary>
        /// One value standing for the four database flags; Init and Update convert between the two
        /// forms.
        /// </summary>
        private SitePublicEnum.InnerLetter _Status;
        private long _TitleId;
        private long _UserId;

        /// <summary>
        /// 是否已销毁
        /// </summary>
        private bool isDispose = false;

        [TypeProxy(enumTypeProxy.GetWay)]
        public DateTime DateTime
        {
            get { return _DateTime; }
            set { _DateTime = value; }
        }

        [TypeProxy(enumTypeProxy.GetWay)]
        public string ReplyContent
        {
            get { return _ReplyContent; }
            set { _ReplyContent = value; }
        }

        [TypeProxy(enumTypeProxy.GetWay)]
        public SitePublicEnum.InnerLetter Status
        {
            get { return _Status; }
            set { _Status = value; }
        }

        [TypeProxy(enumTypeProxy.GetWay)]
        public long TitleId
        {
            get { return _TitleId; }
            set { _TitleId = value; }
        }

        [TypeProxy(enumTypeProxy.GetWay)]
        public long UserId
        {
            get { return _UserId; }
            set { _UserId = value; }
        }

        #region 销毁

        /// <summary>
        /// [站内信回复]析构函数
        /// </summary>
        ~InnerLetterDetail()
        {
            this._Dispose();
        }
        /// <summary>
        /// 销毁[站内信回复]对象
        /// </summary>
        public void Dispose()
        {
            this._Dispose();
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// Only sets isDispose; repeated calls stop at the flag check.
        /// </summary>
        public void _Dispose()
        {
            if (this.isDispose)// 判断是否已销毁
                return;
            isDispose = true;
        }
        #endregion

        /// <summary>
        /// 实例化站内信息对象
        /// </summary>
        protected InnerLetterDetail()
            : this(-1)
        {
        }
        /// <summary>
        /// 实例化站内信对象
        /// </summary>
        /// <param name="id">站内信ID</param>
        protected InnerLetterDetail(long id)
        {
            // An id of 0 or less, a failed connection, a query error or a missing row all leave
            // the fields at their defaults. Only the query error is recorded.
            TableName = "F8_InnerReplyLetter";

            if (id <= 0)
                return;

            if (!OpenFactory(false))
                return;

            DataTable table = null;

            try
            {
                table = Factory.Open(TableName,
                                                    new Factory.FieldCollect(QueryFields),
                                                    "Id=" + id, string.Empty, 0, 0);
            }
            catch (Exception exception)
            {
                CloseFactory(true);
                SitePublicFunction.RecordError(exception);
                return;
            }
            CloseFactory(false);

            if (table == null || table.Rows.Count <= 0)
            {
                if (table != null)
                    table.Dispose();
                return;
            }
            Init(table.Rows[0]);
            table.Dispose();
        }
        /// <summary>
        /// 实例化[站内信回复]对象
        /// </summary>
        /// <param name="rowInfo">包含[站内信回复]对象信息的数据行对象</param>
        protected InnerLetterDetail(DataRow rowInfo)
        {
            TableName = "F8_InnerReplyLetter";
            Init(rowInfo);
        }
        /// <summary>
        /// 初始化[站内信回复]对象
        /// </summary>
        /// <param name="rowInfo">包含[站内信回复]对象信息的数据行对象</param>
        private void Init(DataRow rowInfo)
        {
            // A null row leaves the defaults. Unparsable IDs fall back to 0 here, where
            // UserPayDetail uses -1.
            if (rowInfo == null) return;

            ID = Shove._Convert.StrToLong(rowInfo["Id"].ToString(), 0);
            ReplyContent = rowInfo["Content"].ToString();
            DateTime = Shove._Convert.StrToDateTime(rowInfo["DateTime"].ToString(), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
            TitleId = Shove._Convert.StrToLong(rowInfo["TitleId"].ToString(), 0);
            UserId = Shove._Convert.StrToLong(rowInfo["UserId"].ToString(), 0);

            // Flags are checked in priority order: deleted, then replied, then read, else unread.
            // For example, a row with both IsRead and IsReplay true becomes the replied status.
            if (Shove._Convert.StrToBool(rowInfo["IsDelete"].ToString(), false))
                Status = SitePublicEnum.InnerLetter.已删除;
            else
                if (Shove._Convert.StrToBool(rowInfo["IsReplay"].ToString(), false))
                    Status = SitePublicEnum.InnerLetter.已回复;
                else
                    if (Shove._Convert.StrToBool(rowInfo["IsRead"].ToString(), false))
                        Status = SitePublicEnum.InnerLetter.已阅读;
                    else
                        Status = SitePublicEnum.InnerLetter.未阅读;
        }

        /// <summary>
        /// 创建一个新的站内信
        /// </summary>
        /// <returns>新创建的站内信</returns>
        public static InnerLetterDetail Create()
        {
            return new InnerLetterDetail();
        }
        /// <summary>
        /// 创建一个包含指定站内信息的站内信对象
        /// </summary>
        /// <param name="id">站内信标识</param>
        /// <returns>创建的站内信</returns>
        public static InnerLetterDetail Create(long id)
        {
            return new InnerLetterDetail(id);
        }
        /// <summary>
        /// 创建一个包含指定站内消息信息的站内信对象
        /// </summary>
        /// <param name="rowInfo">包含站内信信息的数据行对象</param>
        /// <returns>创建的站内信</returns>
        public static InnerLetterDetail Create(DataRow rowInfo)
        {
            return new InnerLetterDetail(rowInfo);
        }

        /// <summary>
        /// 修改站内信
        /// </summary>
        /// <param name="erMsg">错误信息</param>
        /// <returns>true则修改成功，false则修改失败</returns>
        public bool Update(out string erMsg)
        {
            erMsg = string.Empty;
            // VerifyUpdate fails without a message when UserId is not positive, so erMsg can be
            // empty on a false result.
            if (!this.VerifyUpdate(out erMsg)) return false;
            Factory.FieldCollect updateFields = new Factory.FieldCollect("DateTime", "Content", "TitleId", "UserId", "IsRead", "IsReplay", "IsDelete");
            // Reverses Init's mapping: IsRead is true for every status except unread, and IsReplay
            // and IsDelete are each true only for their own status. A letter saved as deleted is
            // therefore written with IsReplay false.
            Factory.FieldValueCollect updateValues = new Factory.FieldValueCollect(DateTime, ReplyContent, TitleId, UserId, Status != SitePublicEnum.InnerLetter.未阅读, Status == SitePublicEnum.InnerLetter.已回复, Status == SitePublicEnum.InnerLetter.已删除);
            AddExtendFieldCollect(ref updateFields, ref updateValues);
            //打开数据库连接
            if (!base.OpenFactory(false))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1);
                return false;
            }
            try
            {
                // Updates only the row with this object's ID and returns true whenever the update
                // did not throw.
                Factory.Update(base.TableName,
                               updateFields,
                               updateValues,
                               "Id=" + this.ID);
            }
            catch (Exception ex)
            {
                CloseFactory(true);
                erMsg = ex.Message;
                SitePublicFunction.RecordError(ex);
                return false;
            }
            CloseFactory(false);
            return true;
        }

        /// <summary>
        /// 验证站内信
        /// </summary>
        /// <param name="erMsg">错误信息</param>
        /// <returns>true则验证成功，false则验证失败</returns>
        public override bool VerifyUpdate(out string erMsg)
        {
            erMsg = string.Empty;
            // Returns false with an empty message when UserId is missing or not positive.
            if (this.UserId <= 0) return false;
            return true;
        }

        /// <summary>
        /// 验证添加站内信
        /// </summary>
        /// <param name="erMsg">错误信息</param>
        /// <returns>true则添加成功，false则添加失败</returns>
        public override bool VerifyAdd(out string erMsg)
        {
            erMsg = string.Empty;
            if (string.IsNullOrEmpty(this._Status.ToString()))
            {
                SitePublicFunction.BuildReturnMsg(120002);
                return false;
            }

            return true;
        }
    }
}
