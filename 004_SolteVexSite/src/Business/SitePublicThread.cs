/*
 * Runs a background job queue. Jobs are rows stored through ThreadInfo and copied into a static
 * in-memory list, which a lock guards. InitMonitorThread loads the stored jobs and starts one
 * background loop. That loop wakes every second, runs order maintenance on every twentieth tick,
 * and sends each listed job by its CommandType to SMS, email, cloud sync, WeChat, app statistics,
 * push, visit-count, cart-cleanup or file-download work. Handlers end a job through DelThread,
 * which deletes the stored row and the list entry. They record an attempt through
 * UpdateThreadRunTime, which raises RunCount and stamps LastRunTime for the loop's due and retry
 * checks. AddThread stores a job before listing it, and DelThread by identifier lets outside
 * callers remove one.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using Shove;
using Shove.DatabaseFactory;
using Shove.Gateways.Weixin.Gongzhong;
using System.Threading;
using System.Text.RegularExpressions;
using System.Net.Mail;
using SolteVex.Site.Business.Others;
using SolteVex.Site.Business.WeiXin;
using SolteVex.Business;
using System.IO;
using SolteVex.Site.Log;
using SolteVex.Site.Service.Base;
using SolteVex.Site.Business.Navigate.Field;
using SolteVex.Site.Business.Navigate.Update;
using SolteVex.Site.Business.API;

namespace SolteVex.Site.Business
{

    /// <summary>
    /// 类线程
    /// </summary>
    public class SitePublicThread
    {
        /// <summary>
        /// 具体后台任务类型
        /// </summary>
        public enum CommandType : int
        {
            /// <summary>
            /// 流量统计
            /// </summary>
            流量统计 = 1,
            /// <summary>
            /// 发送短信
            /// </summary>
            发送短信 = 2,
            /// <summary>
            /// 发送邮件
            /// </summary>
            发送邮件 = 3,
            /// <summary>
            /// 从云端同步行业产品类型
            /// </summary>
            同步行业产品类型 = 4,
            /// <summary>
            /// 从云端同步行业数据
            /// </summary>
            同步行业 = 5,
            /// <summary>
            /// 分润计算
            /// </summary>
            分润计算 = 6,
            /// <summary>
            /// 微信数据同步
            /// </summary>
            微信数据同步 = 7,
            /// <summary>
            /// App统计
            /// </summary>
            App统计 = 8,
            /// <summary>
            /// App推送
            /// </summary>
            App消息推送 = 9,
            //站点访问统计
            站点访问统计 = 10,
            // 清理购物车记录
            清理购物车 = 11,
            /// <summary>
            /// Jobs of this type are run on every tick of the monitor loop, with no due-time or
            /// run-count check before the download.
            /// </summary>
            升级获取图片 = 12,
            // "更新微信菜单" jobs of the back office (parts 005, 008): the WeChat sync (a guess)
            UpdateNav = 微信数据同步,
            /// <summary>
            /// Add and UpdateNav share the value 7 with 微信数据同步, so a job stored with either is
            /// handled by the WeChat branch of the monitor loop. Converting 7 back to a name may
            /// give any of the three.
            /// </summary>
            Add = 微信数据同步,
        }
        /// <summary>
        /// 操作线程列表
        /// </summary>
        private static List<ThreadInfo> _ThreadList = new List<ThreadInfo>();
        /// <summary>
        /// Guards every read and change of _ThreadList.
        /// </summary>
        private static readonly object _ThreadListLock = new object();
        /// <summary>
        /// 操作线程
        /// </summary>
        private static Thread _MonitorThread = null;



        /// <summary>
        /// 添加线程
        /// </summary>
        /// <param name="commandType">线程执行类型</param>
        /// <param name="commandName">线程执行名称</param>
        /// <param name="parameters">线程执行参数</param>
        /// <param name="description">线程描述</param>
        /// <returns>操作结果</returns>
        public static bool AddThread(CommandType commandType, int commandName, string parameters, string description)
        {
            // Only AddTime is set here. The due and retry checks in MonitorThread also read
            // LastRunTime and RunCount, which keep the values ThreadInfo starts them with.
            ThreadInfo mThreadInfo = new ThreadInfo()
            {
                AddTime = DateTime.Now,
                CommandType = commandType,
                CommandName = commandName,
                Parameters = parameters,
                Description = description
            };

            // The job is stored first. It enters the in-memory list through this method only once
            // Add reports success, so it has a stored row that later updates and deletes can act
            // on.
            if (mThreadInfo.Add())
            {
                lock (_ThreadListLock)
                {
                    // The monitor thread copies the list under the same lock, so this append can't
                    // overlap its copying.
                    _ThreadList.Add(mThreadInfo);
                }
            }

            return true;
        }
        /// <summary>
        /// 初始化监控线程
        /// </summary>
        public static void InitMonitorThread()
        {
            // Replaces the list with the stored jobs matching the filter CommandType > 1, so jobs
            // queued before a restart are picked up again. Rows with CommandType 1 are not loaded.
            _ThreadList = ThreadInfo.Query("CommandType > 1", string.Empty, 0, 0);
            // Each call starts another loop thread over the same shared list, so this is meant to
            // be called once at start-up.
            _MonitorThread = new Thread(MonitorThread);
            // As a background thread it doesn't keep the process alive at shutdown. The loop it
            // runs has no exit of its own.
            _MonitorThread.IsBackground = true;
            _MonitorThread.Start();
        }
        /// <summary>
        /// 线程控制器
        /// </summary>
        private static void MonitorThread()
        {
            // mCount counts one-second ticks. It triggers OrderMethod on the twentieth and is then
            // reset, so order maintenance runs about every 20 seconds plus the time the jobs take.
            int mCount = 0;
            // Holds the LastRunTime of the daily job being checked below. It is overwritten before
            // each read, so this starting value is never used.
            DateTime lastVisitStatisticsTime = DateTime.Now;
            ThreadInfo[] mExecu = new ThreadInfo[] { };

            while (true)
            {
                // The sleep comes before any work, so the first pass runs a second after start.
                // Jobs with no due check of their own, such as push or SMS retries, are tried
                // about once a second.
                Thread.Sleep(1000);
                mCount++;

                if (mCount == 20)
                {
                    try
                    {
                        OrderMethod();
                    }
                    catch (Exception ex)
                    {
                        // An exception from the order work is logged so the loop keeps running,
                        // and the counter is reset either way.
                        SitePublicFunction.RecordError(ex);
                    }
                    mCount = 0;
                }

                // The snapshot is rebuilt on every tick, so jobs added or deleted since the last
                // tick are seen.
                lock (_ThreadListLock)
                {
                    // Working on a copy lets handlers call DelThread, which removes from
                    // _ThreadList, while the foreach below goes on over the array.
                    mExecu = _ThreadList.ToArray();
                }

                foreach (ThreadInfo mThead in mExecu)
                {
                    try
                    {
                    // Each case decides from the job's own fields whether it is due. A break that
                    // calls nothing leaves the job in the list for the next tick.
                    switch (mThead.CommandType)
                    {
                        case CommandType.发送短信:   //发送短信
                            if (mThead.AddTime.AddDays(-1) > DateTime.Now)
                            {
                                DelThread(mThead, false);

                                break;
                            }

                            // Each failed send raises RunCount through UpdateThreadRunTime. Once
                            // RunCount passes 3, the job is dropped without another try, and
                            // DelThread writes its F8_SMS row marked as not sent.
                            if (mThead.RunCount > 3)
                            {
                                DelThread(mThead, false);

                                break;
                            }

                            // Parameters hold recipient and text joined by ###. For example,
                            // "a###b" splits into recipient a and text b, and "a###b###c" also
                            // sends b, because only the first two parts are used.
                            string[] mParameters = Regex.Split(mThead.Parameters, "###");

                            // With fewer than two parts there is nothing to send, so the job is
                            // deleted rather than retried.
                            if (mParameters.Length < 2)
                            {
                                DelThread(mThead, false);
                                break;
                            }
                            // SendSMS decides the job's fate: it is deleted on success or on
                            // missing settings, and it counts an attempt on a gateway failure.
                            SendSMS(mThead, mParameters[0], mParameters[1]);
                            break;
                        case CommandType.发送邮件:   //发送邮件
                            if (mThead.AddTime.AddDays(-1) > DateTime.Now)
                            {
                                DelThread(mThead, false);
                                break;
                            }

                            // Same limit as SMS: failed sends raise RunCount, and past 3 the job
                            // is deleted without a send.
                            if (mThead.RunCount > 3)
                            {
                                DelThread(mThead, false);
                                break;
                            }

                            // Parameters are recipient, subject and body joined by ###. A body
                            // that itself contains ### is cut at its first ###, because only three
                            // parts are passed on.
                            string[] mEmailInfos = Regex.Split(mThead.Parameters, "###");

                            if (mEmailInfos.Length < 3)
                            {
                                DelThread(mThead, false);
                                break;
                            }

                            // SendEmail deletes the job after a send or on incomplete data, and
                            // counts an attempt when SMTP fails.
                            SendEmail(mThead, mEmailInfos[0], mEmailInfos[1], mEmailInfos[2]);

                            break;
                        case CommandType.同步行业产品类型:   //从云端同步行业产品类型
                            // Parameters give the interval in days, 30 when empty or not a number.
                            // For example, LastRunTime on the 1st with "30" makes the job due from
                            // the 31st at the same hour.
                            int mDay = _Convert.StrToInt(mThead.Parameters, 30);
                            if (mThead.LastRunTime.AddDays(mDay) > DateTime.Now)
                            {
                                break;
                            }

                            // A failed sync leaves LastRunTime unchanged, so the job stays due and
                            // is tried again on the next tick.
                            SyncProductType(mThead);
                            break;
                        case CommandType.同步行业:   //从云端同步行业
                            // Same scheme with a default of 31 days. SyncIndustys stamps
                            // LastRunTime only after a full rebuild, so a failure is retried on
                            // every tick.
                            int mRunDay = _Convert.StrToInt(mThead.Parameters, 31);
                            if (mThead.LastRunTime.AddDays(mRunDay) > DateTime.Now)
                            {
                                break;
                            }

                            SyncIndustys(mThead);
                            break;
                        case CommandType.微信数据同步:
                            // Exceptions from WeixinOption are discarded here, so they don't reach
                            // the outer catch and its error log.
                            try
                            {
                                WeixinOption(mThead);
                            }
                            catch { }
                            break;
                        case CommandType.App统计:
                            // The run is due at LastRunTime plus Parameters days (0 if not a
                            // number). AppVisitStatistics then sets LastRunTime to this end date
                            // and Parameters to the next month's length. For example, a run ending
                            // 31 March stores "30", and the run due on 30 April counts April's
                            // rows.
                            DateTime mEndDate = mThead.LastRunTime.AddDays(_Convert.StrToInt(mThead.Parameters, 0));
                            if (mEndDate > DateTime.Now)
                            {
                                break;
                            }

                            // AppVisitStatistics moves the job's dates forward itself. Its failure
                            // result is not read here, so a failed run stays due and is tried
                            // again on the next tick.
                            AppVisitStatistics(mThead, mEndDate);
                            break;
                        case CommandType.App消息推送:
                            try
                            {
                                // Runs on every tick with no due check. A failure is logged and
                                // the job is kept.
                                SolteVex.Site.Business.Navigate.Others.AppSend.PushMessageToIOSDevice();
                            }
                            catch (Exception ex)
                            {
                                SitePublicFunction.RecordError(ex);
                            }
                            break;
                        case CommandType.站点访问统计:
                            // Daily job: it is skipped while LastRunTime falls on today's date or
                            // later, so it runs on the first tick after midnight. For example,
                            // with the last run on the 5th at 23:00 and now the 6th at 00:00:01,
                            // it counts the visits of the 5th.
                            lastVisitStatisticsTime = mThead.LastRunTime;
                            if (lastVisitStatisticsTime.Date >= DateTime.Now.Date)
                            {
                                break;
                            }

                            // Yesterday's visits are counted before the run is stamped. If
                            // VisitCount throws, no stamp is written and the next tick tries
                            // again.
                            SolteVex.Site.Service.Visit.VisitCount(DateTime.Now.AddDays(-1));
                            UpdateThreadRunTime(mThead);
                            break;
                        case CommandType.清理购物车:
                            // Same once-a-day check as the visit count. The continue below acts
                            // like break, since nothing follows the switch in the loop body.
                            lastVisitStatisticsTime = mThead.LastRunTime;
                            if (lastVisitStatisticsTime.Date >= DateTime.Now.Date)
                            {
                                continue;
                            }

                            SolteVex.Site.Service.ShoppingCart.ClearGarbageData();
                            // Stamped only after the cleanup returns, so a cleanup that throws is
                            // tried again on the next tick.
                            UpdateThreadRunTime(mThead);
                            break;
                        case CommandType.升级获取图片:
                            // This branch never removes or stamps the job, so the download is
                            // started on every tick.
                            APITorneniaUpdate.DownloadFiles();
                            break;
                        default:
                            break;
                    }
                    }
                    catch (Exception ex)
                    {
                        // A job that throws is logged and the loop goes on with the next one.
                        SitePublicFunction.RecordError(ex);
                    }
                }
            }
        }

        /// <summary>
        /// 后台订单程序调用
        /// </summary>
        private static void MonitorOrderMethod()
        {
            if (!SitePublicValue.Service.IsOpenShoppingCar)
            {
                return;
            }

            SiteBackGroundLogic.Order mOrder = new SiteBackGroundLogic.Order();
            string mErrorMessage = string.Empty;
            bool isOpenForUnstubscribeTimes = SolteVex.Site.Service.Option.GetBoolean(11060);//开启超时未退订
            bool isOpenForAutoCancel = SolteVex.Site.Service.Option.GetBoolean(11005);        //是否开启自动取消订单

            if (!isOpenForUnstubscribeTimes && !isOpenForAutoCancel)
            {
                return;
            }

            string mHourForOutForCancel = SolteVex.Site.Service.Option.GetString(11061);
            string mHourForOutForDelivery = SolteVex.Site.Service.Option.GetString(11062);
            string mHourForOutForRemind = SolteVex.Site.Service.Option.GetString(11063);
            string mHourForOutForConfirm = SolteVex.Site.Service.Option.GetString(11013);
            DataTable mOutForCancelORderIds = null;
            DataTable mOutForDeliveryOrderIds = null;
            DataTable mOutForReminderOrderIds = null;
            DataTable mOutForConfirmOrderIds = null;
            Factory mDataFactory = new FactoryManager().factory;

            try
            {
                if (isOpenForUnstubscribeTimes)
                {
                    mOutForCancelORderIds = mDataFactory.Open(
                        "F8_Orders",
                        new Factory.FieldCollect() { "Id", "Status" },
                        "[DateTime]<'" + SitePublicFunction.FormatDateTimeToString(DateTime.Now.AddHours(-1 * _Convert.StrToDouble(mHourForOutForCancel, 24d))) + "' and [Status]=1 and PayType in (1,2,4) and OrderType=" + 1,
                        string.Empty);
                    mOutForDeliveryOrderIds = mDataFactory.Open(
                        "F8_Orders",
                        new Factory.FieldCollect() { "Id", "Status" },
                        "[DateTime]<'" + SitePublicFunction.FormatDateTimeToString(DateTime.Now.AddHours(-1 * _Convert.StrToDouble(mHourForOutForDelivery, 24d))) + "' and [Status]=1 and PayType in (1,2,4) and OrderType=" + 3,
                        string.Empty);
                    mOutForReminderOrderIds = mDataFactory.Open
                    ("F8_Orders",
                        new Factory.FieldCollect() { "Id", "Status" },
                        "[DateTime]<'" + SitePublicFunction.FormatDateTimeToString(DateTime.Now.AddHours(-1 * _Convert.StrToDouble(mHourForOutForRemind, 24d))) + "' and [Status]=1 and PayType in (1,2,4) and OrderType=" + 2,
                        string.Empty);
                }

                if (isOpenForAutoCancel)
                {
                    mOutForConfirmOrderIds = mDataFactory.Open(
                        "F8_Orders",
                        new Factory.FieldCollect() { "Id", "Status" },
                        "[Status]=4 and Id in (select ReleationId from F8_OrdersLog where [Status]=4 and [DateTime]<'" + SitePublicFunction.FormatDateTimeToString(DateTime.Now.AddDays(-1 * _Convert.StrToDouble(mHourForOutForConfirm, 7))) + "')",
                        string.Empty);
                }
            }
            catch { }
            finally
            {
                mDataFactory.Close();
            }

            if (mOutForCancelORderIds != null)
            {
                foreach (DataRow mRow in mOutForCancelORderIds.Rows)
                {
                    if (!mOrder.ChangeOrderStatus(_Convert.StrToLong(mRow["Id"].ToString(), -1), 0, -2, out mErrorMessage))
                    {
                        SitePublicFunction.RecordMsg("订单ID:" + mRow["Id"].ToString() + ",自动取消失败,原因:" + mErrorMessage);
                    }
                }
                mOutForCancelORderIds.Dispose();
            }
            if (mOutForDeliveryOrderIds != null)
            {
                foreach (DataRow mRow in mOutForDeliveryOrderIds.Rows)
                {
                    if (!mOrder.ChangeOrderStatus(_Convert.StrToLong(mRow["Id"].ToString(), -1), 0, -2, out mErrorMessage))
                    {
                        SitePublicFunction.RecordMsg("订单ID:" + mRow["Id"].ToString() + ",自动取消失败,原因:" + mErrorMessage);
                    }
                }
                mOutForDeliveryOrderIds.Dispose();
            }
            if (mOutForReminderOrderIds != null)
            {
                foreach (DataRow mRow in mOutForReminderOrderIds.Rows)
                {
                    if (!mOrder.ChangeOrderStatus(_Convert.StrToLong(mRow["Id"].ToString(), -1), 0, -2, out mErrorMessage))
                    {
                        SitePublicFunction.RecordMsg("订单ID:" + mRow["Id"].ToString() + ",自动取消失败,原因:" + mErrorMessage);
                    }
                }
                mOutForReminderOrderIds.Dispose();
            }
            if (mOutForConfirmOrderIds != null)
            {
                foreach (DataRow mRow in mOutForConfirmOrderIds.Rows)
                {
                    if (!mOrder.ChangeOrderStatus(_Convert.StrToLong(mRow["Id"].ToString(), -1), 0, 5, out mErrorMessage))
                    {
                        SitePublicFunction.RecordMsg("订单ID:" + mRow["Id"].ToString() + ",自动取消失败,原因:" + mErrorMessage);
                    }
                }
                mOutForConfirmOrderIds.Dispose();
            }
        }
        /// <summary>
        /// 计算月销售
        /// </summary>
        /// <returns></returns>
        private static bool GetRebateReportByConditionMonth(string identify, DateTime startTime, DateTime endTime)
        {
            string errer = string.Empty;
            DataTable mdt = null;
            SiteBackGroundLogic.EBOption mEBOption = new SiteBackGroundLogic.EBOption();
            if (_Convert.StrToInt(mEBOption.GetEBOptionValueById(11103L, out errer), 0) != 2)
            {
                return true;
            }
            string mBeginTime = SitePublicFunction.FormatDateTimeToString(startTime);
            string mEndTime = SitePublicFunction.FormatDateTimeToString(endTime);
            Factory mFactoryReport = new FactoryManager().factory;
            mFactoryReport.BeginTransaction();
            try
            {
                mdt = mFactoryReport.Open(
                "VF8_OrderDetails",
                new Factory.FieldCollect() 
                {
                     "[BusinessId] as BusinessId",
                     "sum(Quantity) as SumSalesQuantity",
                     "sum(ActualPrice) as sumActualPrice"
                },
                "BusinessId >0 AND DateTime BETWEEN '" + mBeginTime + "' AND '" + mEndTime + "' group by BusinessId");
            }
            catch (Exception ex)
            {
                mFactoryReport.RollbackTranscation();
                mFactoryReport.Close();
                SitePublicFunction.RecordError(ex);
                return false;
            }
            int year = endTime.Year;
            int month = endTime.AddDays(-1).Month;
            DataTable dtb = null;
            try
            {
                if (mdt != null)
                {
                    SiteFrontBaseLogic.ShoppingCart cart = new SiteFrontBaseLogic.ShoppingCart();
                    double mMoneys = 0.0;
                    foreach (DataRow dr in mdt.Rows)
                    {
                        mMoneys = cart.GetRebasteMoney(
                            _Convert.StrToDouble(dr["sumActualPrice"].ToString(), 0),
                            _Convert.StrToInt(dr["SumSalesQuantity"].ToString(), 0)
                            );
                        dtb = mFactoryReport.Open("T_Users",
                            new Factory.FieldCollect() { "[Name]" }, "[Id]=" + dr["BusinessId"].ToString());

                        if (dtb != null && dtb.Rows.Count != 0)
                        {
                            mFactoryReport.Insert("F8_RebateTotall",
                                new Factory.FieldCollect(){
                                        "UsersName",
                                        "Year",
                                        "Month",
                                        "SumSalesQuantity",
                                        "SumRebateMoney",
                                        "UserId"
                                    },
                                new Factory.FieldValueCollect(){
                                        dtb.Rows[0]["Name"].ToString(),
                                        year,
                                        month,
                                        dr["SumSalesQuantity"].ToString(),
                                        mMoneys,
                                        dr["BusinessId"].ToString()
                                    }
                            );
                            if (mFactoryReport.Update("T_Users", new Factory.FieldCollect() { "Balance" },
                                new Factory.FieldValueCollect()
                                {
                                     new Factory.FieldValueCalculate("Balance", "case when Balance is null then " + mMoneys + " else Balance + " + mMoneys +" end")    
                                },
                                "[Id]=" + dr["BusinessId"].ToString()) <= 0)
                            {
                                mFactoryReport.RollbackTranscation();
                                mFactoryReport.Close();
                                SitePublicFunction.RecordMsg("分润计算失败，在更新会员余额失败");
                                return false;
                            }
                            if (mFactoryReport.Insert("F8_UserDetails",
                                new Factory.FieldCollect(){
                                         "UserId",
                                         "DateTime",
                                         "OperType",
                                         "Money",
                                         "Description"   
                                    },
                                new Factory.FieldValueCollect(){
                                          _Convert.StrToLong(dr["BusinessId"].ToString(),0),
                                          SitePublicFunction.FormatDateTimeToString((DateTime.Now)),
                                          104,
                                          mMoneys,
                                          "按月分润"
                                    }) <= 0)
                            {
                                mFactoryReport.RollbackTranscation();
                                mFactoryReport.Close();
                                SitePublicFunction.RecordMsg("分润计算失败，在写入会员明细失败");
                                return false;
                            }
                        }
                    }
                }
                DateTime t = endTime.AddDays((double)(1 - endTime.Day)).Date.AddMonths(2).AddSeconds(-1);
                mFactoryReport.Update("F8_Thread",
                    new Factory.FieldCollect()
                    {
                        "LastRunTime",
                        "RunCount",
                        "Parameters"
                    },
                    new Factory.FieldValueCollect()
                    {
                        SitePublicFunction.FormatDateTimeToString(endTime),
                        new Factory.FieldValueCalculate("RunCount", "case when RunCount is null then 1 else RunCount+1 end"),
                        (t - endTime).Days
                    },"Identify='" + identify + "'");
            }
            catch (Exception e2)
            {
                mFactoryReport.RollbackTranscation();
                mFactoryReport.Close();
                SitePublicFunction.RecordMsg("计算分润失败，原因：" + e2.Message);
                return false;
            }
            mFactoryReport.CommitTranscation();
            mFactoryReport.Close();
            return true;
        }
        /// <summary>
        /// 后台订单程序调用
        /// </summary>
        private static void OrderMethod()
        {
            // Nothing is done unless the shopping cart feature is on and at least one of the two
            // options read below is enabled.
            if (!SitePublicValue.Service.IsOpenShoppingCar)
            {
                return;
            }

            string mErrorMessage = string.Empty;
            bool isOpenForUnstubscribeTimes = SolteVex.Site.Service.Option.GetBoolean(11060);//开启超时未退订
            bool isOpenForAutoCancel = SolteVex.Site.Service.Option.GetBoolean(11005);        //是否开启自动取消订单

            if (!isOpenForUnstubscribeTimes && !isOpenForAutoCancel)
            {
                return;
            }

            List<SolteVex.Site.Service.Order> mOutForCancelOrders = null;
            List<SolteVex.Site.Service.Order> mOutForConfirmOrders = null;
            string mHourForOutForCancel = SolteVex.Site.Service.Option.GetString(11061);      //超时小时取消未退订
            string mHourForOutForDelivery = SolteVex.Site.Service.Option.GetString(11062);    //超时小时取消未配送
            string mHourForOutForRemind = SolteVex.Site.Service.Option.GetString(11063);      //超时小时提醒未配送
            string mHourForOutForConfirm = SolteVex.Site.Service.Option.GetString(11013);     //超时天数自动确认收货
            SolteVex.Site.Service.OrderCollection mOrders = SolteVex.Site.Service.OrderCollection.Create();
            Factory mDataFactory = new FactoryManager().factory;

            try
            {
                if (isOpenForUnstubscribeTimes)
                {
                    // The cutoff is now minus the option's hours, 24 when the option is empty or
                    // not a number. For example, "48" at Monday 10:00 selects orders dated before
                    // Saturday 10:00 with Status 1, PayType 1, 2 or 4 and OrderType 1.
                    mOutForCancelOrders = mOrders.ChildrensByObject("[DateTime]<'" + SitePublicFunction.FormatDateTimeToString(DateTime.Now.AddHours(-1 * _Convert.StrToDouble(mHourForOutForCancel, 24d))) + "' and [Status]=1 and PayType in (1,2,4) and OrderType=" + 1, string.Empty, 0, 0, out mErrorMessage);
                }

                if (isOpenForAutoCancel)
                {
                    // Picks orders still in Status 4 whose Status 4 log entry is older than the
                    // option's value in days, 7 by default. For example, "10" needs a log entry
                    // more than ten days old.
                    mOutForConfirmOrders = mOrders.ChildrensByObject("[Status]=4 and Id in (select ReleationId from F8_OrdersLog where [Status]=4 and [DateTime]<'" + SitePublicFunction.FormatDateTimeToString(DateTime.Now.AddDays(-1 * _Convert.StrToDouble(mHourForOutForConfirm, 7))) + "')", string.Empty, 0, 0, out mErrorMessage);
                }
            }
            catch { }
            finally
            {
                // The factory is closed whether the queries succeed or not. A query that throws is
                // swallowed, which leaves its list null and skips any query after it.
                mDataFactory.Close();
            }

            if (mOutForCancelOrders != null)
            {
                foreach (SolteVex.Site.Service.Order mOrderItem in mOutForCancelOrders)
                {
                    // Each order is cancelled on its own. A failure is logged with the returned
                    // message, and the loop goes on with the rest.
                    if (!mOrderItem.CancelOrder(out mErrorMessage))
                    {
                        SitePublicFunction.RecordMsg("订单ID:" + mOrderItem.ID + ",自动取消失败,原因:" + mErrorMessage);
                    }
                }
                mOutForCancelOrders = null;
            }

            if (mOutForConfirmOrders != null)
            {
                foreach (SolteVex.Site.Service.Order mOrderItem in mOutForConfirmOrders)
                {
                    // ConfirmGoods is applied the same way, one order at a time, with failures
                    // only logged.
                    if (!mOrderItem.ConfirmGoods(out mErrorMessage))
                    {
                        SitePublicFunction.RecordMsg("订单ID:" + mOrderItem.ID + ",自动取消失败,原因:" + mErrorMessage);
                    }
                }
                mOutForConfirmOrders = null;
            }
        }
        /// <summary>
        /// 同步产品类型
        /// </summary>
        /// <param name="thead"></param>
        private static void SyncProductType(ThreadInfo thead)
        {
            DataTable mData = null;
            string errMsg = string.Empty;
            using (CloudBusinessLogic cloudPakage = new CloudBusinessLogic())
            {
                // The cloud client is disposed right after the fetch. errMsg is not read, so only
                // a null table stops the sync.
                mData = cloudPakage.Cloud_Get_Config_ProductType(out errMsg);
            }
            // Returning without UpdateThreadRunTime keeps the job due, so the fetch is retried on
            // the next tick.
            if (mData == null)
            {
                return;
            }
            else
            {
                // Create(true) here pairs with CloseFactory(true) on every failure path below, and
                // with CloseFactory(false) only after all rows are written.
                DBFactory mFactory = DBFactory.Create(true);
                long mResult = -1;
                try
                {
                    for (int i = 0; i < mData.Rows.Count; i++)
                    {
                        DataRow mRow = mData.Rows[i];
                        // Each row is an upsert. The update by Id reports affected rows: 0 means
                        // the Id is new and it is inserted with its cloud Id, and a negative
                        // result stops the sync.
                        mResult = mFactory.Factory.Update("T_TempProductType",
                            new Factory.FieldCollect() { "IndustryId", "Type" },
                            new Factory.FieldValueCollect() { _Convert.StrToInt(mRow["IndustryId"].ToString(), -1), mRow["Name"].ToString() },
                            "Id=" + mRow["Id"].ToString());
                        if (mResult == 0)
                        {
                            // A negative insert result ends the run with the failure close.
                            // LastRunTime stays unchanged, so the whole set is tried again later.
                            if (mFactory.Factory.Insert("T_TempProductType",
                                new Factory.FieldCollect() { "Id", "IndustryId", "Type" },
                                new Factory.FieldValueCollect() { _Convert.StrToInt(mRow["Id"].ToString(), 0), _Convert.StrToInt(mRow["IndustryId"].ToString(), -1), mRow["Name"].ToString() }
                                ) < 0)
                            {
                                mFactory.CloseFactory(true);
                                return;
                            }
                        }
                        else if (mResult < 0)
                        {
                            mFactory.CloseFactory(true);
                            return;
                        }
                    }
                }
                catch (Exception e)
                {
                    mFactory.CloseFactory(true);
                    RuntimeLog.Write.Info("同步云端行业产品类型数据失败", e);
                    return;
                }
                mFactory.CloseFactory(false);
                // Stamped only after a complete pass, which also raises RunCount. The loop's due
                // check reads only LastRunTime for this job type.
                UpdateThreadRunTime(thead);
            }
        }
        /// <summary>
        /// 同步行业
        /// </summary>
        /// <param name="thead"></param>
        private static void SyncIndustys(ThreadInfo thead)
        {
            string error = string.Empty;
            DataTable mData = null;
            using (CloudBusinessLogic cloudPakage = new CloudBusinessLogic())
            {
                mData = cloudPakage.Cloud_Get_Industry(out error);
            }
            // A non-empty error stops the sync before the local table is touched. The job stays
            // due and is retried on the next tick.
            if (!string.IsNullOrEmpty(error))
            {
                return;
            }
            else
            {
                // Create(true) pairs with CloseFactory(true) on failure and CloseFactory(false)
                // after all inserts, as in SyncProductType.
                DBFactory mFactory = DBFactory.Create(true);
                try
                {
                    // The industry table is dropped and rebuilt rather than merged, so rows absent
                    // from the cloud data are gone afterwards. If the drop fails, nothing else
                    // runs.
                    bool mResult = TableFactory.Create(146).Drop(false, out error);
                    if (!mResult)
                    {
                        mFactory.CloseFactory(true);
                        return;
                    }
                    // The CREATE statement goes through UpdateFactory.ConvertToOtherSQL before it
                    // runs. Its columns match the fields inserted below.
                    mFactory.Factory.ExecuteNonQuery(UpdateFactory.ConvertToOtherSQL(@"
                    CREATE TABLE T_TempIndustry  (
                        [Id] INTEGER PRIMARY KEY NOT NULL,
                        [Name] NVARCHAR(100),
                        [Order] INTEGER,
                        [IsUse] boolean
                    );"));
                    // If the cloud call gave no error but also no table, this access throws, and
                    // the catch below closes with the failure flag and logs.
                    for (int i = 0; i < mData.Rows.Count; i++)
                    {
                        DataRow mRow = mData.Rows[i];
                        // The cloud columns order and is_use map to Order and IsUse. Values that
                        // don't parse become 0 and false.
                        if (mFactory.Factory.Insert("T_TempIndustry",
                            new Factory.FieldCollect() { "Id", "Name", "Order", "IsUse" },
                            new Factory.FieldValueCollect() { 
                                _Convert.StrToInt(mRow["Id"].ToString(), 0), mRow["Name"].ToString(), 
                            _Convert.StrToInt(mRow["order"].ToString(),0),
                            _Convert.StrToBool(mRow["is_use"].ToString(),false)
                            }
                            ) < 0)
                        {
                            mFactory.CloseFactory(true);
                            return;
                        }
                    }
                }
                catch (Exception e)
                {
                    mFactory.CloseFactory(true);
                    RuntimeLog.Write.Info("同步云端行业数据失败", e);
                    return;
                }
                mFactory.CloseFactory(false);
                // Only a full rebuild stamps the run, which keeps the job from being due again
                // until the interval passes.
                UpdateThreadRunTime(thead);
                mData.Dispose();
            }
        }
        /// <summary>
        /// 发送短信
        /// </summary>
        /// <param name="to"></param>
        /// <param name="content"></param>
        /// <returns></returns>
        private static void SendSMS(ThreadInfo thead, string to, string content)
        {
            // An empty recipient or text can't be sent, so the job is deleted. DelThread still
            // records it in F8_SMS as not sent when the split gave two parts.
            if (string.IsNullOrEmpty(to) || string.IsNullOrEmpty(content))
            {
                DelThread(thead, false);
                return;
            }

            DataTable mData = null;
            DBFactory mFactory = DBFactory.Create(false);
            try
            {
                // Account and password come from the first row of T_Options. If they can't be
                // read, the job is deleted instead of retried.
                mData = mFactory.Factory.Open("T_Options",
                    new Factory.FieldCollect() 
                    { 
                        "SMSAccount",
                        "SMSPass" 
                    });
            }
            catch (Exception e)
            {
                mFactory.CloseFactory(true);
                RuntimeLog.Write.Info("发送信息时获取登陆信息失败", e);
                DelThread(thead, false);
                return;
            }
            // The factory is closed before the gateway call, so no database connection is held
            // during the send.
            mFactory.CloseFactory(false);

            if (mData == null || mData.Rows.Count == 0)
            {
                if (mData != null)
                {
                    mData.Dispose();
                }
                DelThread(thead, false);
                return;
            }

            string mUserName = mData.Rows[0]["SMSAccount"].ToString();
            string mPass = mData.Rows[0]["SMSPass"].ToString();
            mData.Dispose();

            DataSet mReturnMessage = null;
            try
            {
                // A thrown gateway error counts as a failed attempt: RunCount goes up, and the
                // loop's limit of 3 ends the job later.
                mReturnMessage = Shove.Gateways.SMS.SendSMS(mUserName, mPass, content, to);
            }
            catch (Exception ex)
            {
                SitePublicFunction.RecordMsg("发送邮件短信,原因:" + ex.ToString());
                UpdateThreadRunTime(thead);
                return;
            }

            // The gateway's result code is the first cell of its first table. 0 or more counts as
            // success and deletes the job with IsSent true. A negative code logs the second cell
            // as the reason and counts as an attempt.
            if (_Convert.StrToInt(mReturnMessage.Tables[0].Rows[0][0].ToString(), 0) >= 0)
            {
                DelThread(thead, true);
            }
            else
            {
                try
                {
                    SitePublicFunction.RecordMsg("发送邮件短信,原因:" + mReturnMessage.Tables[0].Rows[0][1].ToString());
                }
                catch { }
                UpdateThreadRunTime(thead);
            }
        }
        /// <summary>
        /// 发送邮件
        /// </summary>
        private static void SendEmail(ThreadInfo thead, string to, string subject, string content)
        {
            // An incomplete message is deleted at once and logged with all three fields.
            if (string.IsNullOrEmpty(to) || string.IsNullOrEmpty(subject) || string.IsNullOrEmpty(content))
            {
                DelThread(thead, false);
                RuntimeLog.Write.Info("发送邮件失败,内容不完整-ThreadInfo自动删除,to:" + to + "-----subject:" + subject + "-----content:" + content);
                return;
            }

            DataTable mData = null;
            DBFactory mFactory = DBFactory.Create(false);
            try
            {
                // Sender address, user, password and SMTP host are read from the first row of
                // T_Options. A read error or an empty table deletes the job.
                mData = mFactory.Factory.Open("T_Options",
                    new Factory.FieldCollect()
                    { 
                        "Email",
                        "EmailUser",
                        "EmailPass",
                        "EmailSTMPHost"
                    });
            }
            catch (Exception e)
            {
                mFactory.CloseFactory(true);
                RuntimeLog.Write.Info("发送邮件时获取邮件登陆信息失败", e);
                DelThread(thead, false);
                return;
            }
            mFactory.CloseFactory(false);

            if (mData == null || mData.Rows.Count == 0)
            {
                if (mData != null)
                {
                    mData.Dispose();
                }
                DelThread(thead, false);
                return;
            }

            string mFrom = mData.Rows[0]["Email"].ToString();
            string mStmpHost = mData.Rows[0]["EmailSTMPHost"].ToString();
            string mUserName = mData.Rows[0]["EmailUser"].ToString();
            string mPassword = mData.Rows[0]["EmailPass"].ToString();
            mData.Dispose();

            try
            {
                // The body is sent as HTML, and the using block disposes the message after Send.
                using (MailMessage msg = new MailMessage(mFrom, to, subject, content))
                {
                    SmtpClient smtp = new SmtpClient(mStmpHost);
                    smtp.Credentials = new System.Net.NetworkCredential(mUserName, mPassword);

                    msg.IsBodyHtml = true;

                    smtp.Send(msg);

                    RuntimeLog.Write.Info("发送邮件成功,from:" + mFrom + "-----to:" + to + "-----subject:" + subject + "-----content:" + content);
                }
            }
            catch (Exception e)
            {
                // Any SMTP or address error counts as a failed attempt through
                // UpdateThreadRunTime. The loop stops retrying once RunCount passes 3.
                RuntimeLog.Write.Info("发送邮件失败,原因:" + e.ToString());
                UpdateThreadRunTime(thead);
                return;
            }

            // Reached only after Send returned, so the job is removed as done.
            DelThread(thead, true);
        }

        /// <summary>
        /// 删除对应线程
        /// </summary>
        /// <param name="thread">线程信息类</param>
        /// <param name="isSuccess">执行结果</param>
        /// <returns>操作结果</returns>
        private static bool DelThread(ThreadInfo thread, bool isSuccess)
        {
            DBFactory mFactory = DBFactory.Create(false);
            try
            {
                // Only SMS jobs leave a record. Their recipient, the job's AddTime and the text go
                // to F8_SMS with the send result, whether the job was sent or dropped by one of
                // the checks.
                if (thread.CommandType == CommandType.发送短信)
                {
                    string[] smsContent = Regex.Split(thread.Parameters, "###");
                    if (smsContent.Length >= 2)
                    {
                        mFactory.Factory.Insert("F8_SMS",
                            new Factory.FieldCollect() { "To", "DateTime", "Content", "IsSent" },
                            new Factory.FieldValueCollect() { 
                                smsContent[0], 
                                SitePublicFunction.FormatDateTimeToString(thread.AddTime), 
                                smsContent[1], 
                                isSuccess
                            }
                        );
                    }
                }

                // The stored row is deleted and the entry taken out of the shared list. The
                // monitor's copy for this tick may still hold the object, but the next copy won't.
                thread.Delete();
                lock (_ThreadListLock)
                {
                    _ThreadList.Remove(thread);
                }
            }
            catch (Exception e)
            {
                // If the SMS insert or the delete throws, the list entry stays, the error is
                // logged and false is returned, so the loop sees the job again on the next tick.
                mFactory.CloseFactory(true);
                SitePublicFunction.RecordError(e);
                return false;
            }
            mFactory.CloseFactory(false);

            return true;
        }
        /// <summary>
        /// 更新线程信息
        /// </summary>
        /// <param name="thread">线程信息类</param>
        /// <returns>操作结果</returns>
        private static bool UpdateThreadRunTime(ThreadInfo thread)
        {
            // RunCount and LastRunTime change on the in-memory object first. The loop reads that
            // same object, so its checks see the new values even if Update fails.
            thread.RunCount = thread.RunCount + 1;
            thread.LastRunTime = DateTime.Now;
            return thread.Update();
        }

        /// <summary>
        /// 微信的线程操作
        /// </summary>
        private static void WeixinOption(ThreadInfo thread)
        {
            string mErrorMessage = string.Empty;
            long mReleationTable = -1;
            // CommandName 5 is a recurring group sync. It runs at most once an hour while WeChat
            // is enabled, stamps the run even when the sync throws, and is never deleted by this
            // method.
            if (thread.CommandName == 5)//同步微信分组
            {
                if (SitePublicValue.Service.IsOpenWeChat <= 0)
                {
                    return;
                }
                if (thread.LastRunTime.AddHours(1) <= DateTime.Now)
                {
                    try
                    {
                        WXUserGroupCollection.Create().SyncUserGroup(out mErrorMessage);
                    }
                    catch (Exception ex)
                    {
                        RuntimeLog.Write.Error("同步微信会员组异常", ex);
                    }
                    UpdateThreadRunTime(thread);
                }
                return;
            }

            // The other commands run once. A failure returns after raising RunCount, so the next
            // tick retries. Once RunCount passes 3, the command is skipped and the job is deleted
            // below as done.
            if (thread.RunCount <= 3)
            {
                if (thread.CommandName == 1)
                {
                    if (!WeiXinFactory.Create().CreateWXMenu(out mErrorMessage))
                    {
                        UpdateThreadRunTime(thread);
                        return;
                    }
                }
                else if (thread.CommandName == 2)
                {
                    // Empty or malformed parameters return without touching RunCount, so the job
                    // stays in the list as it is.
                    if (string.IsNullOrEmpty(thread.Parameters))
                    {
                        return;
                    }

                    // Parameters are a type and a content id joined by a dot. For example, "2.15"
                    // gives type 2 and id 15, and empty pieces are dropped.
                    string[] options = thread.Parameters.Split(new char[] { '.' }, StringSplitOptions.RemoveEmptyEntries);
                    if (options.Length < 2)
                    {
                        return;
                    }

                    int type = _Convert.StrToInt(options[0], 0);
                    // The type selects the table value passed to CreateByTable: 1 gives 17, 2
                    // gives 10 and 3 gives 2. The value 17 also switches the image field used
                    // below.
                    if (type == 1)
                    {
                        mReleationTable = 17;
                    }
                    else if (type == 2)
                    {
                        mReleationTable = 10;
                    }
                    else if (type == 3)
                    {
                        mReleationTable = 2;
                    }
                    SolteVex.Site.Business.Navigate.Base.IDataContent mContent = SolteVex.Site.Business.Navigate.Base.DataFactory.CreateByTable(mReleationTable).CreateContent(_Convert.StrToLong(options[1], -1));
                    // An ID of -1 means no content was loaded. Then nothing is uploaded and the
                    // job is deleted below as done.
                    if (mContent.ID != -1)
                    {
                        SolteVex.Site.Business.Navigate.Base.IService mService = (SolteVex.Site.Business.Navigate.Base.IService)mContent;
                        // ContentType picks the media kind: 4 is video, 3 is voice and 2 is image.
                        // Any other value needs no upload, and the job is removed as done.
                        int ftype = mService.GetPropertyToInteger(SitePublicEnum.DeviceDataType.微信数据, "ContentType");
                        string filePath = string.Empty;
                        string mime = string.Empty;
                        string fileIdentify = string.Empty;
                        if (ftype == 4)
                        {
                            mime = "video";
                            filePath = "Private/WeiXin/Video/" + mService.GetPropertyToString(SitePublicEnum.DeviceDataType.微信数据, "Video");
                        }
                        else if (ftype == 3)
                        {
                            mime = "voice";
                            filePath = "Private/WeiXin/Voice/" + mService.GetPropertyToString(SitePublicEnum.DeviceDataType.微信数据, "Voice");
                        }
                        else if (ftype == 2)
                        {
                            mime = "image";
                            if (mReleationTable == 17)
                            {
                                filePath = "Private/WeiXin/Image/" + mService.GetPropertyToString(SitePublicEnum.DeviceDataType.微信数据, "SmallImageUrl");
                            }
                            else
                            {
                                filePath = "Private/WeiXin/Image/" + mService.GetPropertyToString(SitePublicEnum.DeviceDataType.微信数据, "ImageUrl");
                            }
                        }
                        else
                        {
                            DelThread(thread, true);
                            return;
                        }
                        // The relative path is rooted at the application's base directory. If the
                        // file is missing, the upload is skipped and the job is still deleted as
                        // done.
                        filePath = AppDomain.CurrentDomain.BaseDirectory + filePath;
                        if (File.Exists(filePath))
                        {
                            string mediaID = string.Empty;
                            // The upload must both return true and yield a non-empty identifier.
                            // Either failure counts as an attempt and is logged with the content
                            // id.
                            if (!Utility.UploadFile(filePath, mime, ref fileIdentify, ref mediaID, ref mErrorMessage))
                            {
                                UpdateThreadRunTime(thread);
                                RuntimeLog.Write.Info("同步微信媒体失败，内容行ID" + options[1] + ",原因：" + mErrorMessage);
                                return;
                            }
                            if (string.IsNullOrEmpty(fileIdentify))
                            {
                                UpdateThreadRunTime(thread);
                                RuntimeLog.Write.Info("同步微信媒体失败，内容行ID" + options[1] + ",原因：" + mErrorMessage);
                                return;
                            }
                            // The returned identifier is stored on the content and saved. A failed
                            // save also counts as an attempt.
                            mService.SetProperty(SitePublicEnum.DeviceDataType.微信数据, "Identify", fileIdentify);
                            if (!mContent.Update(out mErrorMessage))
                            {
                                UpdateThreadRunTime(thread);
                                return;
                            }
                        }
                    }
                }
                else if (thread.CommandName == 3)
                {
                    WXUsersCollection users = WXUsersCollection.Create();
                    try
                    {
                        // A false result is logged and counted as an attempt. An exception is only
                        // logged, and the job then goes on to deletion as done.
                        if (!users.RereshUsers(out mErrorMessage))
                        {
                            RuntimeLog.Write.Info("同步微信会员数据失败,原因:" + mErrorMessage);
                            UpdateThreadRunTime(thread);
                            return;
                        }
                    }
                    catch (Exception mException)
                    {
                        RuntimeLog.Write.Error("同步微信会员数据异常", mException);
                    }
                }
                else if (thread.CommandName == 4)
                {
                    try
                    {
                        // Same handling as the user refresh: a false result is retried, while an
                        // exception is logged and the job is deleted below.
                        if (!WXUserGroupCollection.Create().SyncUserGroup(out mErrorMessage))
                        {
                            RuntimeLog.Write.Info("同步微信会员组数据错误,原因:" + mErrorMessage);
                            UpdateThreadRunTime(thread);
                            return;
                        }
                    }
                    catch (Exception mException)
                    {
                        RuntimeLog.Write.Error("同步微信会员组异常", mException);
                    }
                }
            }

            // Reached after success, after a command skipped past the retry limit, or when there
            // was nothing to upload. In each of these cases the job is removed with a success
            // result.
            DelThread(thread, true);
        }

        /// <summary>
        /// App访问统计
        /// </summary>
        /// <param name="thread"></param>
        private static bool AppVisitStatistics(ThreadInfo thread, DateTime mEndDate)
        {
            DataTable mDataTable = null;
            // The statistics cover the calendar month of mEndDate, selected by the Year and Month
            // columns of T_AppVisitDetail.
            int mYear = mEndDate.Year;
            int mMonth = mEndDate.Month;
            string mWhereClause = "[Year]=" + mYear + " and [Month]=" + mMonth;

            int mAndroidCount = 0;
            int mIosCount = 0;
            int mAndroidUsersCount = 0;
            int mIosUsersCount = 0;

            // Create(true) pairs with CloseFactory(false) on the two success returns and
            // CloseFactory(true) on every other exit.
            DBFactory mFactory = DBFactory.Create(true);
            try
            {
                // The inner query collapses each device to one row per DeviceId and DeviceType, so
                // the outer count is distinct devices per type. DeviceType 1 feeds the Android
                // count, 2 feeds the iOS count, and other types are ignored.
                mDataTable = mFactory.Factory.ExecuteQuery(
                    SitePublicFunction.ConvertSqlForDbs(@"
                                SELECT DeviceType,COUNT(1) as deviceCount FROM 
                                (
                                    SELECT DeviceType FROM T_AppVisitDetail 
                                    WHERE " + mWhereClause + @" GROUP BY DeviceId,DeviceType
                                ) as A
                                GROUP BY DeviceType")
                );
                if (mDataTable == null)
                {
                    mFactory.CloseFactory(true);
                    return false;
                }
                for (int i = 0; i < mDataTable.Rows.Count; i++)
                {
                    if (_Convert.StrToInt(mDataTable.Rows[i]["DeviceType"].ToString(), 0) == 1)
                    {
                        mAndroidCount = _Convert.StrToInt(mDataTable.Rows[i]["deviceCount"].ToString(), 0);
                    }
                    if (_Convert.StrToInt(mDataTable.Rows[i]["DeviceType"].ToString(), 0) == 2)
                    {
                        mIosCount = _Convert.StrToInt(mDataTable.Rows[i]["deviceCount"].ToString(), 0);
                    }
                }

                // Counts devices with more than five detail rows in the month. The rows counted
                // are those with a non-null Day, so six rows qualify even if some share a day.
                mDataTable = mFactory.Factory.ExecuteQuery(
                    SitePublicFunction.ConvertSqlForDbs(@"
                        select DeviceType,COUNT(1) as userCount from 
                        (
	                        select DeviceId,DeviceType,count([Day]) as DayCount from T_AppVisitDetail
	                        where " + mWhereClause + @" GROUP BY DeviceId,DeviceType
                        ) as a 
                        where DayCount>5 GROUP BY DeviceType")
                );
                if (mDataTable == null)
                {
                    mFactory.CloseFactory(true);
                    return false;
                }
                for (int i = 0; i < mDataTable.Rows.Count; i++)
                {
                    if (_Convert.StrToInt(mDataTable.Rows[i]["DeviceType"].ToString(), 0) == 1)
                    {
                        mAndroidUsersCount = _Convert.StrToInt(mDataTable.Rows[i]["userCount"].ToString(), 0);
                    }
                    if (_Convert.StrToInt(mDataTable.Rows[i]["DeviceType"].ToString(), 0) == 2)
                    {
                        mIosUsersCount = _Convert.StrToInt(mDataTable.Rows[i]["userCount"].ToString(), 0);
                    }
                }

                // A device type missing from either result stays 0 in the insert, and YearMonth
                // holds mEndDate formatted as a date string.
                if (mFactory.Factory.Insert("T_AppVisitTotall", new Factory.FieldCollect { 
                    "YearMonth",
                    "AndroidTotall",
                    "AndroidUsers",
                    "IOSTotall",
                    "IOSUsers"
                }, new Factory.FieldValueCollect { 
                    SitePublicFunction.FormatDateTimeToString(mEndDate),
                    mAndroidCount,
                    mAndroidUsersCount,
                    mIosCount,
                    mIosUsersCount
                }) > 0)
                {
                    // Once the total is stored, the job moves forward: LastRunTime becomes
                    // mEndDate and Parameters the day count of the following month. For example, a
                    // January end date gives "28" or "29" for February. RunCount is not changed
                    // here.
                    thread.AddTime = DateTime.Now;
                    thread.Parameters = DateTime.DaysInMonth(mEndDate.AddMonths(1).Year, mEndDate.AddMonths(1).Month).ToString();
                    thread.LastRunTime = mEndDate;
                    // The job is saved through ThreadInfo, not through mFactory. If the save
                    // fails, the factory is closed with the failure flag.
                    if (!thread.Update())
                    {
                        mFactory.CloseFactory(true);
                        return false;
                    }

                    // This reads the second query's result: with no frequent-device rows, the
                    // detail rows are kept and the run ends as a success.
                    if (mDataTable.Rows.Count <= 0)
                    {
                        mFactory.CloseFactory(false);
                        return true;
                    }

                    // Otherwise the month's detail rows are deleted. Only when at least one row
                    // goes does the factory close with the success flag, and any other outcome
                    // falls through to the failure close below.
                    if (mFactory.Factory.Delete(
                        "T_AppVisitDetail",
                        "Year=" + mYear + " and Month=" + mMonth
                        ) > 0)
                    {
                        mFactory.CloseFactory(false);
                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
                mFactory.CloseFactory(true);
                SitePublicFunction.RecordError(ex);
                return false;
            }
            // Reached when the total insert or the detail delete affected no rows.
            mFactory.CloseFactory(true);

            return false;
        }

        /// <summary>
        /// 删除对应线程
        /// </summary>
        /// <param name="identify">线程标识</param>
        /// <param name="isSuccess">执行结果</param>
        /// <returns>操作结果</returns>
        public static bool DelThread(string identify, bool isSuccess)
        {
            // The list is searched under the lock. The nested lock taken by DelThread(ThreadInfo)
            // on the same thread doesn't block, because C# locks are re-entrant, and returning
            // right after the match stops the enumeration of a list that was just changed.
            lock (_ThreadListLock)
            {
                foreach (ThreadInfo mInfo in _ThreadList)
                {
                    if (mInfo.Identify == identify)
                    {
                        return DelThread(mInfo, isSuccess);
                    }
                }
            }

            // An identifier not in the list returns true without touching storage.
            return true;
        }
    }
}
