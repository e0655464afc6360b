/*
 * Back-office order operations: paged and counted queries on the VF8_Orders view, filtering by
 * comma-separated status lists, lookups of order types and admin-visible statuses, field updates
 * by id, and a status-transition routine. Each data method gets a Factory from
 * FactoryTranscation.OpenConnection using the stored factory and transaction flag, runs its query
 * or update, and hands the factory back to CloseConnection with a third argument that is true on
 * failure paths and false on success. Helpers that build on other methods create a new Order with
 * the same factory and flag, so nested calls share one connection. The status change checks the
 * current status, writes the order update and log rows plus branch-specific work, and sends a
 * status message only after a successful close.
 */
using System;
using Shove.DatabaseFactory;
using System.Data;
using System.Web;
using System.Xml.XPath;
using Shove;

namespace SolteVex.Site.Business
{
    public partial class SiteBackGroundLogic
    {
        public SiteBackGroundLogic() { }

        #region 商品订单管理相关逻辑
        /// <summary>
        /// 基于订单操作的类
        /// </summary>
        public partial class Order
        {
            /// <summary>
            /// Connection supplied by the caller; null by default, and passed unchanged to
            /// OpenConnection by every data method.
            /// </summary>
            private Shove.DatabaseFactory.Factory _factory = null;//收保存操作时使用的数据库链接
            /// <summary>
            /// Only kept when a factory was supplied; the two-argument constructor forces it to
            /// false when the factory is null.
            /// </summary>
            private bool _isOpenTransaction = false;//收保存是否开启事物保存

            /// <summary>
            /// 以默认方式初始化Order类
            /// </summary>
            public Order()
            {
            }

            /// <summary>
            /// 以特定形式初始化类
            /// </summary>
            /// <param name="factory">操作流程的数据库链接类</param>
            /// <param name="isOpenTransaction">是否开启事务处理</param>
            public Order(Shove.DatabaseFactory.Factory factory, bool isOpenTransaction)
            {
                _factory = factory;
                // A transaction request without a connection to carry it is dropped, so
                // Order(null, true) ends up in the same state as the default constructor.
                if (_factory == null)
                {
                    _isOpenTransaction = false;
                }
                else
                {
                    _isOpenTransaction = isOpenTransaction;
                }
            }


            /// <summary>
            /// 基于订单视图的条件查询
            /// </summary>
            /// <param name="condition">条件</param>
            /// <param name="pageSize">请求的行数</param>
            /// <param name="beginIndex">起始行号</param>
            /// <param name="erMsg">返回的错误信息</param>
            /// <returns>数据表</returns>
            public virtual DataTable GetOrderyByCondition(string condition, int beginIndex, int pageSize, out string erMsg)
            {
                erMsg = string.Empty;
                // Takes every view column and appends one computed label column; which label is
                // added depends on the site's Industry setting.
                Factory.FieldCollect selectFields = new Factory.FieldCollect((new string[] { "*" }));
                // Industry 6 adds ProductTypeAlias built from ProductType codes 1 to 6; any other
                // value adds OrderTypeAlias from OrderType codes 1 to 3. A code outside those
                // lists yields NULL, because the CASE has no ELSE. Callers reading the label must
                // know which of the two column names exists.
                if (SitePublicValue.SiteInfo.Industry == 6)
                    selectFields.Add("case when ProductType=1 then '线路订单' when ProductType=2 then '酒店订单' when ProductType=3 then '机票订单' when ProductType=4 then '签证订单' when ProductType=5 then '其他订单' when ProductType=6 then '自主订单' end as ProductTypeAlias");
                else
                    selectFields.Add("CASE WHEN OrderType=1 THEN '普通订单' WHEN OrderType=2 THEN '团购订单' WHEN OrderType=3 THEN '秒杀订单' END AS OrderTypeAlias");
                DataTable dt = null;
                // The condition is passed on as an unchanged filter expression; callers in this
                // class build it as SQL text such as "Id=5" or "(Status=2) and ...".
                Factory isheng = FactoryTranscation.OpenConnection(_factory, _isOpenTransaction);
                try
                {
                    // Rows come newest first by [DateTime]; beginIndex and pageSize go straight to
                    // Open, and GetOrderByLineId uses 0 and 1 to fetch a single row.
                    dt = isheng.Open("VF8_Orders", selectFields, condition, "[DateTime] desc", beginIndex, pageSize);
                }
                catch (Exception ex)
                {
                    // On an exception the connection is closed with the failure flag, erMsg gets
                    // the full exception text, the error is recorded, and null is returned; a
                    // successful query that matches nothing returns a table instead, so null means
                    // failure here.
                    FactoryTranscation.CloseConnection(isheng, _isOpenTransaction, true, _isOpenTransaction);
                    erMsg = ex.ToString();
                    SitePublicFunction.RecordError(ex);
                    return null;
                }
                FactoryTranscation.CloseConnection(isheng, _isOpenTransaction, false, _isOpenTransaction);
                return dt;
            }

            /// <summary>
            /// 基于订单视图的条件查询
            /// </summary>
            /// <param name="condition">条件</param>
            /// <param name="erMsg">返回的错误信息</param>
            /// <returns>记录数</returns>
            public virtual long GetOrderyByCondition(string condition, out string erMsg)
            {
                erMsg = string.Empty;
                Factory isheng = FactoryTranscation.OpenConnection(_factory, _isOpenTransaction);
                DataTable dt = null;
                try
                {
                    // Counts matching rows with count(1) aliased as RowCount; no sort order and 0,
                    // 0 for paging, because a single aggregate row is expected.
                    dt = isheng.Open("VF8_Orders", new Factory.FieldCollect(new string[] { "count(1) as [RowCount]" }), condition, "", 0, 0);
                }
                catch (Exception ex)
                {
                    FactoryTranscation.CloseConnection(isheng, _isOpenTransaction, true, _isOpenTransaction);
                    erMsg = ex.ToString();
                    SitePublicFunction.RecordError(ex);
                    // Returns 0 on failure, the same value as a query with no matches, so only a
                    // non-empty erMsg tells the two apart.
                    return 0;
                }
                FactoryTranscation.CloseConnection(isheng, _isOpenTransaction, false, _isOpenTransaction);
                if (dt == null || dt.Rows.Count == 0)
                {
                    return 0;
                }
                // The count is read as text and converted to long, falling back to 0 if it cannot
                // be parsed.
                return Shove._Convert.StrToLong(dt.Rows[0]["RowCount"].ToString(), 0);
            }



            /// <summary>
            /// 基于订单状态的查询
            /// </summary>
            /// <param name="status">订单状态</param>
            /// <param name="condition">条件</param>
            /// <param name="pageSize">请求的行数</param>
            /// <param name="beginIndex">起始行号</param>
            /// <param name="erMsg">返回的错误信息</param>
            /// <returns>数据表</returns>
            public DataTable GetOrderByStatus(string status, string condition, int beginIndex, int pageSize, out string erMsg)
            {
                string statuConditon = string.Empty;
                // status is a comma-separated list; each piece is converted to int with -100 as
                // fallback, so non-numeric text becomes Status=-100 rather than reaching the SQL.
                // Example: "1,2,3" gives "Status=1 or Status=2 or Status=3". A null status throws
                // on Split before any query.
                foreach (string stat in status.Split(new char[] { ',' }))
                {
                    statuConditon += string.IsNullOrEmpty(statuConditon) ? "Status=" + Shove._Convert.StrToInt(stat, -100) : " or Status=" + Shove._Convert.StrToInt(stat, -100);
                }
                // The OR list is wrapped in parentheses before the caller's condition is ANDed on,
                // so "(Status=1 or Status=2) and UserId=7" keeps the status test grouped.
                condition = string.IsNullOrEmpty(condition) ? "(" + statuConditon + ")" : "(" + statuConditon + ") and " + condition;
                // Runs the paged query through a fresh Order that shares this instance's
                // connection and transaction flag.
                Order sfblo = new Order(_factory, _isOpenTransaction);
                return sfblo.GetOrderyByCondition(condition, beginIndex, pageSize, out erMsg);
            }

            /// <summary>
            /// 基于订单状态的查询
            /// </summary>
            /// <param name="status">订单状态</param>
            /// <param name="condition">条件</param>
            /// <param name="erMsg">返回的错误信息</param>
            /// <returns>记录数</returns>
            public long GetOrderByStatus(string status, string condition, out string erMsg)
            {
                // Builds the same status filter as the paged overload, then runs the count query
                // inline on its own connection instead of delegating.
                string statuConditon = string.Empty;
                foreach (string stat in status.Split(new char[] { ',' }))
                {
                    statuConditon += string.IsNullOrEmpty(statuConditon) ? "Status=" + Shove._Convert.StrToInt(stat, -100) : " or Status=" + Shove._Convert.StrToInt(stat, -100);
                }
                condition = string.IsNullOrEmpty(condition) ? "(" + statuConditon + ")" : "(" + statuConditon + ") and " + condition;
                erMsg = string.Empty;
                Shove.DatabaseFactory.Factory isheng = FactoryTranscation.OpenConnection(_factory, _isOpenTransaction);
                {
                    DataTable dt = null;
                    {
                        try
                        {
                            dt = isheng.Open("VF8_Orders", new Factory.FieldCollect(new string[] { "count(1) as [RowCount]" }), condition, "", 0, 0);
                        }
                        catch (Exception ex)
                        {
                            FactoryTranscation.CloseConnection(isheng, _isOpenTransaction, true, _isOpenTransaction);
                            erMsg = ex.ToString();
                            SitePublicFunction.RecordError(ex);
                            return 0;
                        }
                        FactoryTranscation.CloseConnection(isheng, _isOpenTransaction, false, _isOpenTransaction);
                        if (dt == null || dt.Rows.Count == 0)
                        {
                            return 0;
                        }
                        // Unparsable or missing counts become 0, matching the error and
                        // empty-result returns above.
                        return Shove._Convert.StrToLong(dt.Rows[0]["RowCount"].ToString(), 0);
                    }
                }
            }


            /// <summary>
            /// 获取订单类型列表
            /// </summary>
            /// <returns>数据表</returns>
            public virtual DataTable GetOrderType()
            {
                // Builds an in-memory Text/Value table from the OrderType enum, with no database
                // access.
                DataTable dt = new DataTable();
                dt.Columns.Add(new DataColumn("Text", System.Type.GetType("System.String")));
                dt.Columns.Add(new DataColumn("Value", System.Type.GetType("System.String")));
                // Names and values are filled in two passes and matched by row position. This
                // depends on Enum.GetNames and Enum.GetValues returning members in the same order,
                // which they do, both being sorted by underlying value.
                foreach (string name in System.Enum.GetNames(typeof(SitePublicEnum.OrderType)))
                {
                    DataRow dr = dt.NewRow();
                    dr["Text"] = name;
                    dt.Rows.Add(dr);
                }
                {
                    int i = 0;
                    // Each enum value is unboxed to int, and row i receives the i-th value; an
                    // enum with three members produces three rows, each with both columns filled.
                    foreach (int value in System.Enum.GetValues(typeof(SitePublicEnum.OrderType)))
                    {
                        dt.Rows[i]["Value"] = value.ToString();
                        i++;
                    }
                }
                // Marks all added rows as unchanged so the table looks freshly loaded to binding
                // or change-tracking code.
                dt.AcceptChanges();
                return dt;
            }


            /// <summary>
            /// 管理员可查看的订单状态
            /// </summary>
            /// <param name="erMsg">返回的错误信息</param>
            /// <returns>数据表</returns>
            public virtual DataTable BGetOrderStatus(out string erMsg)
            {
                erMsg = string.Empty;
                Factory isheng = FactoryTranscation.OpenConnection(_factory, _isOpenTransaction);
                DataTable dt = null;
                try
                {
                    // Reads the status table with IsShow=1 and Identify>2 and no field list. Both
                    // a failure and an empty result return null; erMsg is non-empty only for the
                    // failure.
                    dt = isheng.Open("F8_OrderStatus", null, "IsShow=1 and Identify>2", "", 0, 0);
                }
                catch (Exception ex)
                {
                    FactoryTranscation.CloseConnection(isheng, _isOpenTransaction, true, _isOpenTransaction);
                    erMsg = ex.ToString();
                    SitePublicFunction.RecordError(ex);
                    return null;
                }
                FactoryTranscation.CloseConnection(isheng, _isOpenTransaction, false, _isOpenTransaction);
                if (dt == null || dt.Rows.Count == 0)
                {
                    return null;
                }
                return dt;
            }

            /// <summary>
            /// 将控件中的选项值转换成对应的订单状态
            /// </summary>
            /// <param name="option">选项值</param>
            /// <returns>订单状态</returns>
            public string OptionConvertToStatus(SitePublicEnum.Model option)
            {
                // Turns a list-page option into the status string that GetOrderByStatus splits on
                // commas; waitorder covers three statuses at once. Unknown options return "-100",
                // the same value GetOrderByStatus substitutes for unparsable pieces.
                switch (option)
                {
                    case SitePublicEnum.Model.payedorder: return "2";
                    case SitePublicEnum.Model.waitorder: return "1,2,3";
                    case SitePublicEnum.Model.sendorder: return "4";
                    case SitePublicEnum.Model.finishorder: return "5";
                    case SitePublicEnum.Model.invalidorder: return "-1";
                    case SitePublicEnum.Model.cancelorder: return "-2";
                    default: return "-100";
                }
            }

            /// <summary>
            /// 基于订单ID更新数据
            /// </summary>
            /// <param name="fields">需要更新的字段列</param>
            /// <param name="values">需要更新的值列</param>
            /// <param name="lineId">订单ID</param>
            /// <param name="erMsg">返回的错误信息</param>
            /// <returns>是否更新成功</returns>
            public bool UpdateByLineId(Factory.FieldCollect fields, Factory.FieldValueCollect values, long lineId, out string erMsg)
            {
                erMsg = string.Empty;
                // Rejects zero and negative ids before touching the database.
                if (lineId <= 0)
                {
                    erMsg = "提供的id参数不正确";
                    return false;
                }
                // Opens without requesting a transaction, whatever _isOpenTransaction holds, and
                // passes false as the last close argument on every path.
                Factory isheng = FactoryTranscation.OpenConnection(_factory, false);
                try
                {
                    // Only a negative result from Update counts as failure; 0 rows affected, for
                    // example an id that does not exist, still returns true.
                    if (isheng.Update("F8_Orders", fields, values, "Id=" + lineId.ToString()) < 0)
                    {
                        FactoryTranscation.CloseConnection(isheng, _isOpenTransaction, true, false);
                        erMsg = "操作失败";
                        return false;
                    }
                }
                catch (Exception ex)
                {
                    FactoryTranscation.CloseConnection(isheng, _isOpenTransaction, true, false);
                    erMsg = ex.ToString();
                    SitePublicFunction.RecordError(ex);
                    return false;
                }
                FactoryTranscation.CloseConnection(isheng, _isOpenTransaction, false, false);
                return true;
            }

            /// <summary>
            /// 通过订单ID获取订单信息
            /// </summary>
            /// <param name="lineId">订单Id</param>
            /// <param name="erMsg">返回的错误信息</param>
            /// <returns>订单的信息行</returns>
            public DataRow GetOrderByLineId(long lineId, out string erMsg)
            {
                erMsg = string.Empty;
                // Fetches at most one row through the paged view query with the computed label
                // column. Null is returned for both failure and no match; erMsg is set only for
                // failure.
                string condition = "Id=" + lineId.ToString();
                Order so = new Order(_factory, _isOpenTransaction);
                DataTable dt = so.GetOrderyByCondition(condition, 0, 1, out erMsg);
                return (dt == null || dt.Rows.Count == 0) ? null : dt.Rows[0];
            }

            /// <summary>
            /// 在订单处理完成后，取得并返回需要改变的状态
            /// </summary>
            /// <param name="status">当前的订单处理状态</param>
            /// <returns>指定的状态</returns>
            public virtual int BGetNextStatus(int status)
            {
                // Maps a status to the one that follows processing: zero and negative statuses
                // stay as they are, 1, 2 and 3 all become 4, 4 becomes 5, and anything above 4
                // stays. Example: 2 gives 4, and 5 gives 5.
                if (status <= 0)
                {
                    return status;
                }
                else if (status == 1 || status == 2 || status == 3)
                {
                    return 4;
                }
                else if (status == 4)
                {
                    return 5;
                }
                else
                {
                    return status;
                }
            }


            /// <summary>
            /// 更改订单的处理状态
            /// </summary>
            /// <param name="lineId">订单id</param>
            /// <param name="status">订单处理状态</param>
            /// <param name="erMsg">返回的错误信息</param>
            /// <returns>是否更改成功</returns>
            public virtual bool ChangeOrderStatus(long lineId, int status, out string erMsg)
            {
                erMsg = string.Empty;
                // Resolves the acting user first from the back-office login (parsed to long, -1 on
                // failure), then from the front-end login; if neither gives a positive id the
                // change is refused.
                BackLogic sbgblo = new BackLogic();
                long uid = Shove._Convert.StrToLong(sbgblo.GetLoginedId(), -1);
                if (uid <= 0)
                {
                    SiteFrontBaseLogic.User sflu = new SiteFrontBaseLogic.User();
                    uid = sflu.IsLogined();
                    if (uid <= 0)
                    {
                        erMsg = "未知登陆用户";
                        return false;
                    }
                }
                Order so = new Order(_factory, _isOpenTransaction);
                // Hands off to the overload that takes an explicit user id, sharing this
                // instance's connection settings.
                return so.ChangeOrderStatus(lineId, uid, status, out erMsg);
            }


            /// <summary>
            /// 更改订单的处理状态
            /// </summary>
            /// <param name="lineId">订单id</param>
            /// <param name="uId">进行处理的用户的Id</param>
            /// <param name="status">订单处理状态</param>
            /// <param name="erMsg">返回的错误信息</param>
            /// <returns>是否更改成功</returns>
            public virtual bool ChangeOrderStatus(long lineId, long uId, int status, out string erMsg)
            {
                erMsg = string.Empty;
                // Requests a transaction whatever _isOpenTransaction holds. The inner Order
                // receives the opened factory with true, so the order lookup and the later
                // integral, exchange-order and cart calls all run on this same connection.
                Factory isheng = FactoryTranscation.OpenConnection(_factory, true);
                {
                    Order so = new Order(isheng, true);
                    {
                        // Reads the current order row through the view inside this connection, so
                        // later checks and updates work on what this connection sees.
                        DataRow od = so.GetOrderByLineId(lineId, out erMsg);
                        if (od == null)
                        {
                            FactoryTranscation.CloseConnection(isheng, _isOpenTransaction, true, true);
                            erMsg = "未找到订单信息";
                            return false;
                        }
                        // A missing or non-numeric status parses to -100, which is refused just
                        // below.
                        int thisStatus = Shove._Convert.StrToInt(od["status"].ToString(), -100);
                        if (thisStatus == -100)
                        {
                            FactoryTranscation.CloseConnection(isheng, _isOpenTransaction, true, true);
                            erMsg = "无法设别的订单状态";
                            return false;
                        }
                        // Once an order is beyond status 1, a negative target is allowed only when
                        // it is -1 and a back-office user is logged in. Example: current 2 to -2
                        // is refused; current 2 to -1 by an admin continues; current 1 to -2
                        // continues.
                        if (thisStatus > 1 && status < 0)
                        {
                            if (status != -1 || Shove._Convert.StrToLong(new BackLogic().GetLoginedId(), -1) <= 0)
                            {
                                FactoryTranscation.CloseConnection(isheng, _isOpenTransaction, true, true);
                                erMsg = "已付款订单不能取消";
                                return false;
                            }
                        }
                        // Setting the same status closes with success and returns true with no
                        // update, log row or status message.
                        if (status == thisStatus)
                        {
                            FactoryTranscation.CloseConnection(isheng, _isOpenTransaction, false, true);
                            return true;
                        }
                        // Blocks moving backwards between positive statuses, for example 4 to 2;
                        // targets of 0 or below are not covered by this check. This refusal closes
                        // with the failure flag false.
                        if (thisStatus > status && status > 0)
                        {
                            erMsg = "对不起，当前订单已属于一下流程不能倒退处理";
                            FactoryTranscation.CloseConnection(isheng, _isOpenTransaction, false, true);
                            return false;
                        }
                        // Holds the result of the integral calls: true means the points were
                        // added, and false aborts the completion branch below.
                        bool isError = false;
                        long reVal = -1;

                        try
                        {
                            if (status == 5)
                            {
                                // Completion (status 5) saves the old Status into LastStatus
                                // through a column expression, sets the new status and stamps
                                // ReceiveTime in one update. Zero or fewer rows affected means the
                                // order row was not changed.
                                reVal = isheng.Update("F8_Orders", new Factory.FieldCollect(new string[] { "LastStatus", "Status", "ReceiveTime" }), new Factory.FieldValueCollect(new object[] { new Shove.DatabaseFactory.Factory.FieldValueCalculate("LastStatus", "Status"), status, SitePublicFunction.FormatDateTimeToString(DateTime.Now) }), "Id=" + lineId.ToString());
                                if (reVal <= 0)
                                {
                                    FactoryTranscation.CloseConnection(isheng, _isOpenTransaction, true, true);
                                    erMsg = "更改订单状态失败";
                                    return false;
                                }
                                // A non-zero exchange-order id moves that exchange order to its
                                // completed status on the same connection; its failure aborts with
                                // the message it set.
                                if (Shove._Convert.StrToLong(od["ExchageOrderId"].ToString(), 0) != 0)
                                {
                                    ExchangeOrder ebsb = new ExchangeOrder(isheng, true);
                                    if (!ebsb.ChangeStatus(Shove._Convert.StrToLong(od["ExchageOrderId"].ToString(), 0), SitePublicEnum.ExchangeOrderStatus.换货完成, uId, string.Empty, out erMsg))
                                    {
                                        FactoryTranscation.CloseConnection(isheng, _isOpenTransaction, true, true);
                                        return false;
                                    }
                                }
                                // Writes one log row recording who changed which order to which
                                // status; an insert result of zero or less aborts.
                                reVal = isheng.Insert("F8_OrdersLog", new Factory.FieldCollect(new string[] { "OptionId", "ReleationId", "Status", "DateTime", "OptionContent" }), new Factory.FieldValueCollect(new object[] { uId, lineId, status, SitePublicFunction.FormatDateTimeToString(DateTime.Now), "更改订单状态" }));
                                if (reVal <= 0)
                                {
                                    FactoryTranscation.CloseConnection(isheng, _isOpenTransaction, true, true);
                                    erMsg = "更新操作日志失败";
                                    return false;
                                }

                                SiteFrontBaseLogic.Integral sfbli = new SiteFrontBaseLogic.Integral(isheng, true);
                                // Credits the buyer's ProduceIntegral as consumption points tied
                                // to this order, with the order number in the description.
                                isError = sfbli.AddIntegral(new Factory.FieldCollect(new string[] { "UserId", "OrderType", "OrderId", "DateTime", "OperType", "Integral", "Description" }), new Factory.FieldValueCollect(new object[] { od["UserId"].ToString(), od["OrderType"].ToString(), lineId, SitePublicFunction.FormatDateTimeToString(DateTime.Now), (int)SitePublicEnum.IntegralType.消费积分, od["ProduceIntegral"].ToString(), "消费积分,关联订单号" + od["OrderNo"].ToString() }), out erMsg);
                                #region 推广折扣积分返还
                                //前台消费折扣返还额外积分
                                EBOption ebo = new EBOption();
                                // Reads the extra-return switch and its factor from option
                                // storage; an unparsable switch reads as false and an unparsable
                                // factor as 0. Both reads write to erMsg.
                                bool isExtraRegain = Shove._Convert.StrToBool(ebo.GetEBOptionValueById((long)EBSystemEBOPtion.ExtraRegainState, out erMsg), false);
                                //额外积分返还百分比
                                float discountVaule = Shove._Convert.StrToFloat(ebo.GetEBOptionValueById((long)EBSystemEBOPtion.ExtraRegain, out erMsg), 0f);
                                int produceIntegral = Shove._Convert.StrToInt(od["ProduceIntegral"].ToString(), 0);
                                if (produceIntegral > 0)
                                {
                                    //后台推广折扣开启
                                    if (isExtraRegain)
                                    {
                                        // The bonus is the buyer's points times the stored factor,
                                        // truncated toward zero by the int cast. Example: 150
                                        // points and a factor of 0.1 give 15; the value is used as
                                        // a multiplier, not divided by 100.
                                        int reIntegral = (int)(produceIntegral * discountVaule);
                                        long upperUserId = 0;
                                        // 消费者的推广者
                                        DataTable upperDt = isheng.ExecuteQuery(@"SELECT UserId FROM F8_CPSUrl WHERE Id=(SELECT CpsUrlId FROM F8_CPSRegister WHERE UserId=" + Shove._Convert.StrToLong(od["UserId"].ToString(), 0) + ")");
                                        if (upperDt != null && upperDt.Rows.Count > 0)
                                        {
                                            // Parsed with StrToInt and a -1 fallback, so only a
                                            // positive referrer id receives the bonus.
                                            upperUserId = Shove._Convert.StrToInt(upperDt.Rows[0]["UserId"].ToString(), -1);
                                            if (isError && upperUserId > 0)
                                            {
                                                // The referrer bonus is written only when the
                                                // buyer's points succeeded, and its result then
                                                // decides the check below.
                                                isError = sfbli.AddIntegral(new Factory.FieldCollect(new string[] { "UserId", "OrderType", "OrderId", "DateTime", "OperType", "Integral", "Description" }), new Factory.FieldValueCollect(new object[] { upperUserId, od["OrderType"].ToString(), lineId, SitePublicFunction.FormatDateTimeToString(DateTime.Now), (int)SitePublicEnum.IntegralType.推广返还积分, reIntegral, "推广成功会员消费获取积分,关联订单号" + od["OrderNo"].ToString() }), out erMsg);
                                            }
                                        }
                                    }
                                }
                                #endregion
                                // A false from either integral call aborts before the cart rebate
                                // runs.
                                if (isError == false)
                                {
                                    FactoryTranscation.CloseConnection(isheng, true, true);
                                    return false;
                                }
                                SiteFrontBaseLogic.ShoppingCart sfbls = new SiteFrontBaseLogic.ShoppingCart(isheng, true);
                                // Runs the rebate for this order on the same connection as the
                                // last step of completion; if it fails, the method returns false.
                                if (sfbls.Rebate(lineId, out erMsg) == false)
                                {
                                    FactoryTranscation.CloseConnection(isheng, true, true);
                                    return false;
                                }
                            }
                            else if (status == -2)
                            {
                                // Cancellation (-2) records the previous status in LastStatus and
                                // sets the new one, in the same form as the completion update.
                                reVal = isheng.Update("F8_Orders", new Factory.FieldCollect(new string[] { "LastStatus", "Status" }), new Factory.FieldValueCollect(new object[] { new Shove.DatabaseFactory.Factory.FieldValueCalculate("LastStatus", "Status"), status }), "Id=" + lineId.ToString());
                                if (reVal <= 0)
                                {
                                    FactoryTranscation.CloseConnection(isheng, _isOpenTransaction, true, true);
                                    erMsg = "更改订单状态失败";
                                    return false;
                                }
                                //积分支付取消订单
                                if (Shove._Convert.StrToInt(od["PayType"].ToString(), -100) == (int)SitePublicEnum.PayType.积分支付)
                                {
                                    // A points-paid cancellation needs at least one detail row for
                                    // the order; with none it fails with "no order details" before
                                    // writing the log.
                                    DataTable ordDt = isheng.Open("F8_OrderDetails", new Factory.FieldCollect(new string[] { "ProductId", "Quantity" }), "OrderId=" + lineId, "", 0, 0);
                                    if (ordDt == null || ordDt.Rows.Count == 0)
                                    {
                                        FactoryTranscation.CloseConnection(isheng, _isOpenTransaction, true, true);
                                        erMsg = "无订单明细";
                                        return false;
                                    }
                                    reVal = isheng.Insert("F8_OrdersLog", new Factory.FieldCollect(new string[] { "OptionId", "ReleationId", "Status", "DateTime", "OptionContent" }), new Factory.FieldValueCollect(new object[] { uId, lineId, status, SitePublicFunction.FormatDateTimeToString(DateTime.Now), "更改订单状态" }));
                                    if (reVal <= 0)
                                    {
                                        FactoryTranscation.CloseConnection(isheng, _isOpenTransaction, true, true);
                                        erMsg = "更新操作日志失败";
                                        return false;
                                    }
                                }
                                else
                                {
                                    //关闭线上支付的交易
                                    if (Shove._Convert.StrToInt(od["PayType"].ToString(), -100) == (int)SitePublicEnum.PayType.在线支付)
                                    {
                                        SolteVex.Site.Business.OnlinePayLogic.PayLogic.Alipay ap = new OnlinePayLogic.PayLogic.Alipay();
                                        ap.CloseOrder(lineId, out erMsg);
                                    }
                                    reVal = isheng.Insert("F8_OrdersLog", new Factory.FieldCollect(new string[] { "OptionId", "ReleationId", "Status", "DateTime", "OptionContent" }), new Factory.FieldValueCollect(new object[] { uId, lineId, status, SitePublicFunction.FormatDateTimeToString(DateTime.Now), "更改订单状态" }));
                                    if (reVal <= 0)
                                    {
                                        FactoryTranscation.CloseConnection(isheng, _isOpenTransaction, true, true);
                                        erMsg = "更新操作日志失败";
                                        return false;
                                    }
                                }
                            }
                            else if (status == -1)
                            {
                                // Invalidation (-1) saves the previous status and sets the new one
                                // in the same form.
                                reVal = isheng.Update("F8_Orders", new Factory.FieldCollect(new string[] { "LastStatus", "Status" }), new Factory.FieldValueCollect(new object[] { new Shove.DatabaseFactory.Factory.FieldValueCalculate("LastStatus", "Status"), status }), "Id=" + lineId.ToString());
                                if (reVal <= 0)
                                {
                                    FactoryTranscation.CloseConnection(isheng, _isOpenTransaction, true, true);
                                    erMsg = "更改订单状态失败";
                                    return false;
                                }
                                //积分支付折扣无效则返还用户积分
                                if (Shove._Convert.StrToInt(od["PayType"].ToString(), -100) == (int)SitePublicEnum.PayType.积分支付)
                                {
                                    DataTable detail = isheng.Open("F8_OrderDetails", new Factory.FieldCollect(new string[] { "ProductId", "Quantity" }), "OrderId=" + lineId, "", 0, 0);
                                    if (detail == null || detail.Rows.Count == 0)
                                    {
                                        FactoryTranscation.CloseConnection(isheng, _isOpenTransaction, true, true);
                                        erMsg = "无订单明细";
                                        return false;
                                    }
                                    reVal = isheng.Insert("F8_OrdersLog", new Factory.FieldCollect(new string[] { "OptionId", "ReleationId", "Status", "DateTime", "OptionContent" }), new Factory.FieldValueCollect(new object[] { uId, lineId, status, SitePublicFunction.FormatDateTimeToString(DateTime.Now), "更改订单状态" }));
                                    if (reVal <= 0)
                                    {
                                        FactoryTranscation.CloseConnection(isheng, _isOpenTransaction, true, true);
                                        erMsg = "更新操作日志失败";
                                        return false;
                                    }
                                    // For points-paid orders, UsedIntegral goes back to the buyer;
                                    // InvalidType 1 or 2 adds a reason prefix to the description,
                                    // and any other value leaves it empty.
                                    int fnReturnUserId = Shove._Convert.StrToInt(od["UserId"].ToString(), 0);
                                    int integralValue = Shove._Convert.StrToInt(od["UsedIntegral"].ToString(), 0);
                                    //表示订单无效状态
                                    int invalidType = Shove._Convert.StrToInt(od["InvalidType"].ToString(), -1);
                                    string invalidDescription = string.Empty;
                                    if (invalidType == 1) invalidDescription = "拒收";
                                    else if (invalidType == 2) invalidDescription = "无效地址";
                                    SiteFrontBaseLogic.Integral sfbli = new SiteFrontBaseLogic.Integral(isheng, true);
                                    // A failed refund replaces whatever message AddIntegral set
                                    // with a fixed one.
                                    if (!sfbli.AddIntegral(new Factory.FieldCollect(new string[] { "DateTime", "UserId", "OperType", "Integral", "Description", "OrderType", "OrderId" }), new Factory.FieldValueCollect(new object[] { SitePublicFunction.FormatDateTimeToString(DateTime.Now), fnReturnUserId, (int)SitePublicEnum.IntegralType.返还积分, integralValue, invalidDescription + "返还积分,关联订单号" + od["OrderNo"].ToString(), od["OrderType"].ToString(), od["Id"].ToString() }), out erMsg))
                                    {
                                        FactoryTranscation.CloseConnection(isheng, _isOpenTransaction, true, true);
                                        erMsg = "添加积分明细失败";
                                        return false;
                                    }
                                    foreach (DataRow dr in detail.Rows)
                                    {
                                        // Restocks each detail line with the expression
                                        // Quantity+n. Example: a line with quantity 3 adds 3 to
                                        // that product. Only a negative update result counts as
                                        // failure.
                                        if (isheng.Update("T_Products", new Factory.FieldCollect(new string[] { "Quantity" }), new Factory.FieldValueCollect(new object[] { new Shove.DatabaseFactory.Factory.FieldValueCalculate("Quantity", "Quantity+" + dr["Quantity"].ToString()) }), "Id=" + dr["ProductId"].ToString()) < 0)
                                        {
                                            FactoryTranscation.CloseConnection(isheng, _isOpenTransaction, true, true);
                                            erMsg = "刷新商品库存失败";
                                            return false;
                                        }
                                    }
                                }
                                else
                                {
                                    reVal = isheng.Insert("F8_OrdersLog", new Factory.FieldCollect(new string[] { "OptionId", "ReleationId", "Status", "DateTime", "OptionContent" }), new Factory.FieldValueCollect(new object[] { uId, lineId, status, SitePublicFunction.FormatDateTimeToString(DateTime.Now), "更改订单状态" }));
                                    if (reVal <= 0)
                                    {
                                        FactoryTranscation.CloseConnection(isheng, _isOpenTransaction, true, true);
                                        erMsg = "更新操作日志失败";
                                        return false;
                                    }
                                }
                            }
                            else
                            {
                                // Any other target, meaning 1 to 4 or a negative value other than
                                // -1 and -2, only gets the status update and one log row.
                                reVal = isheng.Update("F8_Orders", new Factory.FieldCollect(new string[] { "LastStatus", "Status" }), new Factory.FieldValueCollect(new object[] { new Shove.DatabaseFactory.Factory.FieldValueCalculate("LastStatus", "Status"), status }), "Id=" + lineId.ToString());
                                if (reVal <= 0)
                                {
                                    FactoryTranscation.CloseConnection(isheng, _isOpenTransaction, true, true);
                                    erMsg = "更改订单状态失败";
                                    return false;
                                }
                                reVal = isheng.Insert("F8_OrdersLog", new Factory.FieldCollect(new string[] { "OptionId", "ReleationId", "Status", "DateTime", "OptionContent" }), new Factory.FieldValueCollect(new object[] { uId, lineId, status, SitePublicFunction.FormatDateTimeToString(DateTime.Now), "更改订单状态" }));
                                if (reVal <= 0)
                                {
                                    FactoryTranscation.CloseConnection(isheng, _isOpenTransaction, true, true);
                                    erMsg = "更新操作日志失败";
                                    return false;
                                }
                            }

                            // Shipping (status 4) adds further work after the general branch
                            // above: another log row, the exchange-order update and, for points
                            // payment, a stock decrease.
                            if (status == 4)
                            {
                                //物流信息已在“修改物流信息”处添加

                                reVal = isheng.Insert("F8_OrdersLog", new Factory.FieldCollect(new string[] { "OptionId", "ReleationId", "Status", "DateTime", "OptionContent" }), new Factory.FieldValueCollect(new object[] { uId, lineId, status, SitePublicFunction.FormatDateTimeToString(DateTime.Now), "更改订单状态" }));
                                if (reVal <= 0)
                                {
                                    FactoryTranscation.CloseConnection(isheng, _isOpenTransaction, true, true);
                                    erMsg = "更新操作日志失败";
                                    return false;
                                }
                                // A positive exchange-order id moves that exchange order to its
                                // seller-shipped status on the same connection.
                                if (Shove._Convert.StrToInt(od["ExchageOrderId"].ToString(), 0) > 0)
                                {
                                    ExchangeOrder ebsb = new ExchangeOrder(isheng, true);
                                    if (!ebsb.ChangeStatus(Shove._Convert.StrToLong(od["ExchageOrderId"].ToString(), 0), SitePublicEnum.ExchangeOrderStatus.卖家已发货, uId, string.Empty, out erMsg))
                                    {
                                        FactoryTranscation.CloseConnection(isheng, _isOpenTransaction, true, true);
                                        return false;
                                    }
                                }
                                #region 若为积分支付，则减少商品的库存
                                // PayType is read through string concatenation, so a null or
                                // DBNull value becomes "" and falls back to -1.
                                if (Shove._Convert.StrToInt(od["PayType"] + "", -1) == (int)SitePublicEnum.PayType.积分支付)
                                {
                                    SiteFrontBaseLogic.Order supposeOrder = new SiteFrontBaseLogic.Order(isheng, true);
                                    DataTable odList = supposeOrder.QueryDetailByCondition("OrderId = " + lineId, out erMsg);
                                    if (odList != null && odList.Rows.Count > 0)
                                    {
                                        bool productError = false;
                                        foreach (DataRow item in odList.Rows)
                                        {
                                            // Subtracts each detail quantity from stock and treats
                                            // a NULL stock as 0. Example: NULL with a line
                                            // quantity of 2 gives -2, and 10 gives 8. Only a
                                            // negative Update result counts as failure.
                                            productError = isheng.Update("T_Products", new Factory.FieldCollect("Quantity"), new Factory.FieldValueCollect(new Shove.DatabaseFactory.Factory.FieldValueCalculate("Quantity", "case when Quantity is null then -" + item["Quantity"] + " else Quantity - " + item["Quantity"] + " end")), "Id = " + item["ProductId"]) < 0;
                                            if (productError)
                                            {
                                                FactoryTranscation.CloseConnection(isheng, true, true);
                                                erMsg = "28:商品库存信息更新失败";
                                                return false;
                                            }
                                        }
                                    }
                                }
                                #endregion
                            }
                        }
                        catch (Exception ex)
                        {
                            // Any exception in the steps above closes with the failure flag,
                            // records the error and returns false with the exception text.
                            FactoryTranscation.CloseConnection(isheng, _isOpenTransaction, true, true);
                            erMsg = ex.ToString();
                            SitePublicFunction.RecordError(ex);
                            return false;
                        }
                        // The success close happens before the status message is sent, so a
                        // problem while sending cannot affect the saved changes.
                        FactoryTranscation.CloseConnection(isheng, _isOpenTransaction, false, true);
                        #region 发送状态改变后，相关订单状态信息
                        // Sends the status message with the order row as read before the change.
                        // Its erMsg output replaces earlier text, but the method still returns
                        // true.
                        SendOrderStatusMsg(status, od, out erMsg);
                        #endregion
                    }
                }
                return true;
            }


        }
        #endregion

    }
}
