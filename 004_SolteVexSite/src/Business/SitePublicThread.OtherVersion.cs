/*
 * Runs one background scheduler for site tasks: SMS and email sending, cloud and WeiXin data
 * syncs, app and visit statistics, cart cleanup and page-cache writes. AddThread stores a
 * ThreadInfo record and adds it to the static _ThreadList, keyed by its Identify.
 * InitMonitorThread reloads stored tasks and starts MonitorThread, which after a 20-second delay
 * walks the list about once a second, dispatches each task by CommandType and calls OrderMethod
 * every twentieth tick. Each handler ends a task either through DelThread, which removes it from
 * memory and storage, or through UpdateThreadRunTime, which bumps RunCount and LastRunTime so a
 * one-shot task is retried and a recurring task waits for its next interval. Every access to
 * _ThreadList goes through lock(_ThreadList), and Stop/Resum only flip a flag that the loop
 * checks.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Net.Mail;
using System.Text.RegularExpressions;
using System.Threading;
using System.Web;

using Shove;
using Shove.Gateways;
using Shove.Gateways.Weixin.Gongzhong;
using Shove.DatabaseFactory;
using SolteVex.Business;
using SolteVex.Site.Business.API;
using SolteVex.Site.Business.Navigate.Base;
using SolteVex.Site.Business.Navigate.Field;
using SolteVex.Site.Business.Navigate.Others;
using SolteVex.Site.Business.Navigate.Update;
using SolteVex.Site.Business.Others;
using SolteVex.Site.Business.WeiXin;
using SolteVex.Site.Cache;
using SolteVex.Site.Log;
using SolteVex.Site.Service;
using SolteVex.Site.Service.Base;

namespace SolteVex.Site.Business
{
    /// <summary>
    /// 站点线程类。可以执行的任务包括发送邮件、发送短信、记录流量等
    /// </summary>
    public class SitePublicThread
    {
        #region Variable
        /// <summary>
        /// Values are stored in ThreadInfo.CommandType and compared numerically by
        /// InitMonitorThread, so the existing numbers must keep their meaning. Only some values
        /// have a case in MonitorThread; a task of any other type stays in the list and is passed
        /// over on every loop.
        /// </summary>
        public enum CommandType
        { 
            流量统计 = 1,
            发送短信 = 2,
            发送邮件 = 3,
            同步行业产品类型 = 4,
            同步行业 = 5,
            分润计算 = 6,
            微信数据同步 = 7,
            App统计 = 8,
            App消息推送 = 9,
            站点访问统计 = 10,
            清理购物车 = 11,
            升级获取图片 = 12,
            写入缓存 = 13,
        }

        /// <summary>
        /// In-memory copy of pending tasks keyed by ThreadInfo.Identify. It is also the lock object
        /// for every read and write, because AddThread and the public DelThread can run on other
        /// threads while MonitorThread iterates.
        /// </summary>
        private static Dictionary<string, ThreadInfo> _ThreadList = new Dictionary<string, ThreadInfo>();     //线程任务列表
        private static Thread _MonitorThread = null;           //线程监视线程 
        /// <summary>
        /// Pause flag set by Stop and cleared by Resum. While it is true, MonitorThread keeps
        /// sleeping and counting but skips order checks and task dispatch.
        /// </summary>
        private static bool _Stop = false;
        #endregion

        #region Methods
        /// <summary>
        /// 线程功能-将信息匹配到线程列表并等待执行
        /// </summary>
        /// <param Name="commandType">命令类型</param>
        /// <param Name="commandName">命令名称</param>
        /// <param Name="parameters">参数</param>
        /// <param Name="description">简要说明</param>
        public static bool AddThread(SitePublicThread.CommandType commandType, int commandName, string parameters, string description)
        {
            // Each task gets a fresh GUID string as Identify, which serves as both the dictionary
            // key and the handle that DelThread(string) takes. AddTime records the queuing moment,
            // and SavePageCache later compares it with CachePage.LastRefreshTime.
            ThreadInfo myThreadInfo = new ThreadInfo { AddTime = DateTime.Now, CommandType = commandType, CommandName = commandName, Parameters = parameters, Description = description, Identify = Guid.NewGuid().ToString() };

            //【加载指令 到 线程执行队列中】
            lock (_ThreadList)
            {
                // If the GUID is already a key, it is regenerated once, without a second check.
                if (_ThreadList.ContainsKey(myThreadInfo.Identify))
                {
                    myThreadInfo.Identify = Guid.NewGuid().ToString();
                }
            }
            // The record is stored first and only then made visible to MonitorThread, so a task
            // that fails to persist is never run. The returned value does not reflect whether Add
            // succeeded.
            if (myThreadInfo.Add())
            {
                lock (_ThreadList)
                {
                    _ThreadList.Add(myThreadInfo.Identify, myThreadInfo);
                }
            }
            return true;
        }

        /// <summary>
        /// 初始化线程列表=1
        /// </summary>
        public static void InitMonitorThread()
        {
            // Stored tasks are loaded and the monitor is started only when the in-memory list is
            // empty, so a repeated call while tasks are pending starts no second loop. This must
            // run before any AddThread call; otherwise the non-empty list makes it return without
            // starting MonitorThread.
            lock (_ThreadList)
            {
                if (_ThreadList.Count > 0)
                {
                    return;
                }
                // Stored tasks are read back with the condition CommandType > 1, so stored 流量统计
                // tasks are not reloaded.
                List<ThreadInfo> T = ThreadInfo.Query("CommandType > 1", string.Empty, 0, 0);
                _ThreadList.Clear();
                foreach (ThreadInfo myThreadInfo in T)
                {
                    // A duplicate Identify among the stored rows is skipped instead of letting
                    // Dictionary.Add throw.
                    if (!_ThreadList.ContainsKey(myThreadInfo.Identify))
                    {
                        _ThreadList.Add(myThreadInfo.Identify, myThreadInfo);
                    }
                }
                _MonitorThread = new Thread(MonitorThread);
                // A background thread does not keep the process alive, so the loop ends with the
                // application.
                _MonitorThread.IsBackground = true;
                _MonitorThread.Start();
            }
        }

        #region MonitorThread
        /// <summary>
        /// 线程列表监视线程
        /// </summary>
        private static void MonitorThread()
        {
            Thread.Sleep(20000);           //服务器一启动 就开始工作，等待20秒 让其他工作线程就绪
            int I = 0;
            DateTime dtTimer = DateTime.Now;
            string[] keys = new string[] { };
            while (true)
            {
                Thread.Sleep(1000);
                I++;    //累计秒数，用于每20秒执行一次订单检查

                // While paused, the loop only sleeps and increments I; tasks and orders are left
                // untouched.
                if (_Stop)
                {
                    continue;
                }

                //---每20秒 检查一次订单
                if (20 == I)
                {
                    // Order cancellation and confirmation run on the monitor thread itself, so a
                    // slow OrderMethod delays task dispatch. Its exceptions are logged so the loop
                    // keeps running.
                    try
                    {
                        OrderMethod();
                    }
                    catch (Exception ex)
                    {
                        RuntimeLog.Write.Error("订单检查异常", ex);
                    }
                    I = 0;
                }

                // Keys are copied under the lock so other code can add or remove entries while
                // this pass walks its own snapshot, without breaking the enumeration.
                lock (_ThreadList)
                {
                    keys = new string[_ThreadList.Count];
                    _ThreadList.Keys.CopyTo(keys, 0);
                }
                foreach (string key in keys)
                {
                    // Stop takes effect between tasks; a task already being handled finishes
                    // first.
                    if (_Stop)
                    {
                        break;
                    }
                    ThreadInfo threadInfo;
                    // Each key is looked up again, because the task may have been removed since
                    // the snapshot, for example by the public DelThread.
                    lock (_ThreadList)
                    {
                        if (!_ThreadList.TryGetValue(key, out threadInfo))
                        {
                            continue;
                        }
                    }
                    // An exception escaping a handler is logged and the loop moves on. Unless the
                    // handler had already removed or updated the task, it is tried again on the
                    // next pass with RunCount unchanged.
                    try
                    {
                    switch (threadInfo.CommandType)
                    {
                        case CommandType.发送短信:     //命令类型=''发送短信''时，执行发送短信
                            if (threadInfo.AddTime.AddDays(-1) > DateTime.Now)
                            {
                                DelThread(threadInfo, false);
                                break;
                            }
                            // UpdateThreadRunTime raises RunCount after each failed send, so once
                            // it passes 3 (four failures counted from 0) the task is dropped and,
                            // through DelThread, logged as unsent.
                            if (threadInfo.RunCount > 3)
                            {
                                DelThread(threadInfo, false);
                                break;
                            }
                            // Parameters has the form recipient###text. Regex.Split treats ### as
                            // a literal pattern, so 'a###hi' gives [a, hi], and any further ###
                            // pieces are ignored.
                            string[] parms = Regex.Split(threadInfo.Parameters, "###");
                            if (parms.Length < 2)      //发短信功能   参数设置 接收人###短信内容
                            {
                                DelThread(threadInfo, false);
                                break;
                            }
                            SendSMS(threadInfo, parms[0], parms[1]);
                            break;
                        case CommandType.发送邮件:     //命令类型=''发送邮件''时，执行发送邮件
                            if (threadInfo.AddTime.AddDays(-1) > DateTime.Now)
                            {
                                DelThread(threadInfo, false);
                                break;
                            }
                            if (threadInfo.RunCount > 3)
                            {
                                DelThread(threadInfo, false);
                                break;
                            }
                            // Same rules as for SMS, with Parameters as
                            // recipient###subject###body; anything after a third ### is ignored.
                            string[] pms = Regex.Split(threadInfo.Parameters, "###");
                            if (pms.Length < 3)        //发邮件   对象###标题###内容
                            {
                                DelThread(threadInfo, false);
                                break;
                            }
                            SendEmail(threadInfo, pms[0], pms[1], pms[2]);
                            break;
                        case CommandType.同步行业产品类型:     //命令类型=''同步行业产品类型''
                            // Parameters holds the interval in days, falling back to 30 when it is
                            // not a number, and this recurring task is never deleted here. With
                            // LastRunTime ten days ago and Parameters '7', the sync runs; on
                            // failure LastRunTime stays old, so the sync is retried on every pass.
                            int productTypeDays = Shove._Convert.StrToInt(threadInfo.Parameters, 30);
                            if (threadInfo.LastRunTime.AddDays(productTypeDays) <= DateTime.Now)
                            {
                                SyncProductType(threadInfo);
                            }
                            break;
                        case CommandType.同步行业:     //命令类型=''同步行业''
                            // Same pattern with a 31-day fallback; SyncIndustys stamps LastRunTime
                            // only after a full successful rebuild.
                            int industryDays = Shove._Convert.StrToInt(threadInfo.Parameters, 31);
                            if (threadInfo.LastRunTime.AddDays(industryDays) <= DateTime.Now)
                            {
                                SyncIndustys(threadInfo);
                            }
                            break;
                        // WeixinOption decides by CommandName whether the task is retried, deleted
                        // or, for CommandName 5, kept as an hourly job.
                        case CommandType.微信数据同步:  //命令类型=''微信本地数据获取云端微信API添加响应''
                            WeixinOption(threadInfo);
                            break;
                        case CommandType.App统计: //统计应用访问统计
                            DateTime lastRunTime = threadInfo.LastRunTime;
                            // endDate is LastRunTime plus Parameters days, or plus 0 days if
                            // Parameters is not a number. On success AppVisitStatistics rewrites
                            // both values, so the task advances from one month end to the next. A
                            // non-numeric Parameters makes endDate equal LastRunTime, and the
                            // statistics run at once.
                            DateTime endDate = lastRunTime.AddDays(Shove._Convert.StrToInt(threadInfo.Parameters, 0));
                            if (endDate <= DateTime.Now)
                            {
                                AppVisitStatistics(threadInfo, endDate);
                            }
                            break;
                        case CommandType.App消息推送:
                            // Runs on every pass with no interval and no state change here; this
                            // loop never removes the task.
                            SolteVex.Site.Business.Navigate.Others.AppSend.PushMessageToIOSDevice();
                            break;
                        case CommandType.站点访问统计:
                            // Daily job: it is skipped while LastRunTime falls on today's date,
                            // then it counts yesterday's visits and stamps LastRunTime, so it runs
                            // at most once per calendar day.
                            if (threadInfo.LastRunTime.Date >= DateTime.Now.Date)
                            {
                                break;
                            }
                            SolteVex.Site.Service.Visit.VisitCount(DateTime.Now.AddDays(-1));
                            UpdateThreadRunTime(threadInfo);
                            break;
                        case CommandType.清理购物车:
                            if (threadInfo.LastRunTime.Date >= DateTime.Now.Date)
                            {
                                break;
                            }
                            // Uses the same once-per-day gate as 站点访问统计.
                            ShoppingCart.ClearGarbageData();
                            UpdateThreadRunTime(threadInfo);
                            break;
                        // Like App消息推送, this runs on every pass and the task is kept.
                        case CommandType.升级获取图片:
                            //图片升级
                            APITorneniaUpdate.DownloadFiles();
                            break;
                        case CommandType.写入缓存: //写入页面缓存文件
                            // SavePageCache removes the task on every path, whether or not the
                            // file was written.
                            SavePageCache(threadInfo);
                            break;
                    }
                    }
                    catch (Exception ex)
                    {
                        RuntimeLog.Write.Error("线程任务执行异常", ex);
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// 终止所有线程
        /// </summary>
        public static void Stop()
        {
            // Only sets the flag. MonitorThread keeps running and resumes dispatch when Resum
            // clears it.
            _Stop = true;
        }

        /// <summary>
        /// 重新启动所有线程
        /// </summary>
        public static void Resum()
        {
            _Stop = false;
        }
        
        /// <summary>
        /// 检查未付款且时间超过规定时间的订单并取消
        /// </summary>
        private static void OrderMethod() {
            //判断商城是否开启了购物车
            if (!SitePublicValue.Service.IsOpenShoppingCar) {
                return;
            }
            string msg = string.Empty;
            // After the cart check, the method continues only if at least one of these two option
            // flags is set, and each order list below is queried only when its own flag is on.
            bool isOpenBuyAuto = SolteVex.Site.Service.Option.GetBoolean(11060L);
            bool isOpenSupplierConfirmGoods = SolteVex.Site.Service.Option.GetBoolean(11005L);
            //自动取消和自动确认收货功能均关闭，退出
            if (!isOpenBuyAuto && !isOpenSupplierConfirmGoods) return;
            //自动取消时间设置
            string limitHour = SolteVex.Site.Service.Option.GetString(11061L);
            
            //自动确认收货时间设置统一为天数
            string limitDaySupplierConfirmGoods = SolteVex.Site.Service.Option.GetString(11013L);
            List<SolteVex.Site.Service.Order> unPayOrderList = null;
            List<SolteVex.Site.Service.Order> supplierConfirmGoodsOrderList = null;
            SolteVex.Site.Service.OrderCollection root = SolteVex.Site.Service.OrderCollection.Create();
            // A failing query is swallowed. Any list filled before the failure is still processed;
            // a list that stays null is skipped until the next check.
            try
            {
                //查询超时未付款订单
                if (isOpenBuyAuto) {
                    // The unpaid cutoff is now minus limitHour hours, or 24 hours if the option is
                    // not a number. With '48', the query selects normal-type orders with Status=1,
                    // PayType 1, 2 or 4, and a DateTime older than 48 hours.
                    unPayOrderList = root.ChildrensByObject("[DateTime]<'" + SolteVex.Site.SitePublicFunction.FormatDateTimeToString(DateTime.Now.AddHours(-1 * Shove._Convert.StrToDouble(limitHour, 24))) + "' and [Status]=1 and PayType in (1,2,4) and OrderType=" + (int)SolteVex.Site.Service.OrderType.Normal, string.Empty, 0, 0, out msg);
                }
                //查询过期待收货订单
                if (isOpenSupplierConfirmGoods) {
                    // Selects Status=4 orders that have an F8_OrdersLog entry with Status 4 older
                    // than the configured number of days, or 7 days if the option is not a number.
                    // FormatDateTimeToString puts the cutoff into the SQL text.
                    supplierConfirmGoodsOrderList = root.ChildrensByObject("[Status]=4 and Id in (select ReleationId from F8_OrdersLog where [Status]=4 and [DateTime]<'" + SolteVex.Site.SitePublicFunction.FormatDateTimeToString(DateTime.Now.AddDays(-1 * Shove._Convert.StrToDouble(limitDaySupplierConfirmGoods, 7)))+"')", string.Empty, 0, 0, out msg);
                }
            }
            catch {
            } 
            //执行未支付订单自动取消操作
            if (unPayOrderList != null) {
                // Each order is handled independently; a failed CancelOrder only records a
                // message, and the loop continues.
                foreach (SolteVex.Site.Service.Order myOrder in unPayOrderList) {
                    if (!myOrder.CancelOrder(out msg)) {
                        SolteVex.Site.SitePublicFunction.RecordMsg("订单ID:" + myOrder.ID + ",自动取消失败,原因:" + msg);
                    }
                }
                unPayOrderList = null;
            }

            //执行收货超时的订单自动执行操作
            if (supplierConfirmGoodsOrderList != null) {
                // ConfirmGoods failures are recorded the same way and do not stop the remaining
                // orders.
                foreach (SolteVex.Site.Service.Order myOrder in supplierConfirmGoodsOrderList) {
                    if (!myOrder.ConfirmGoods(out msg)) {
                        SolteVex.Site.SitePublicFunction.RecordMsg("订单ID:" + myOrder.ID + ",自动取消失败,原因:" + msg);
                    }
                }
                supplierConfirmGoodsOrderList = null;
            }
        }

        #region SyncProductType
        /// <summary>
        /// Upserts the cloud product-type list into T_TempProductType by Id and stamps LastRunTime
        /// only when every row succeeds. On any failure the task keeps its old LastRunTime, so the
        /// monitor retries the sync on its next pass.
        /// </summary>
        private static void SyncProductType(ThreadInfo thead)
        {
            string msg = string.Empty;
            long rel = -1;

            DataTable dt = null;

            using (CloudBusinessLogic Cloud = new CloudBusinessLogic())
            {
                dt = Cloud.Cloud_Get_Config_ProductType(out msg);
            }

            // A null table from the cloud call leaves the task unstamped, so the sync is attempted
            // again on the next tick.
            if (dt == null)
            {
                return;
            }

            // The factory is created with true. In this method it is closed with true on every
            // failure path and with false only after all rows are written.
            DBFactory DBF = DBFactory.Create(true);

            try
            {
                foreach (DataRow dr in dt.Rows)
                {
                    // An UPDATE by Id is tried first; a result of 0 rows means the type is not
                    // stored yet, so it is INSERTed with the cloud Id. For example, a cloud row
                    // with Id 12 that exists locally is updated in place, and one that does not
                    // exist is inserted. IndustryId falls back to -1 and Id to 0 when they are not
                    // numbers.
                    rel = DBF.Factory.Update("T_TempProductType", new Shove.DatabaseFactory.Factory.FieldCollect("IndustryId", "Type"), new Shove.DatabaseFactory.Factory.FieldValueCollect(Shove._Convert.StrToInt(dr["IndustryId"].ToString(), -1), dr["Name"].ToString()), "Id=" + Shove._Convert.StrToInt(dr["Id"].ToString(), 0));
                    if (rel == 0)
                    {
                        rel = DBF.Factory.Insert("T_TempProductType", new Shove.DatabaseFactory.Factory.FieldCollect("Id", "IndustryId", "Type"), new Shove.DatabaseFactory.Factory.FieldValueCollect(Shove._Convert.StrToInt(dr["Id"].ToString(), 0), Shove._Convert.StrToInt(dr["IndustryId"].ToString(), -1), dr["Name"].ToString()));
                        // A negative result from either statement aborts the whole sync.
                        if (rel < 0)
                        {
                            DBF.CloseFactory(true);
                            return;
                        }
                    }
                    else if (rel < 0)
                    {
                        DBF.CloseFactory(true);
                        return;
                    }
                }
            }
            catch (Exception ex)
            {
                DBF.CloseFactory(true);
                RuntimeLog.Write.Info("同步云端行业产品类型数据失败", ex);
                return;
            }
            DBF.CloseFactory(false);
            UpdateThreadRunTime(thead);
        }

        /// <summary>
        /// Rebuilds T_TempIndustry from the cloud: the old table is dropped through
        /// TableFactory.Create(146), recreated, then filled row by row. A non-empty msg from the
        /// cloud call skips the run without stamping LastRunTime.
        /// </summary>
        private static void SyncIndustys(ThreadInfo thead)
        {
            string msg = string.Empty;

            DataTable dt = null;

            using (CloudBusinessLogic Cloud = new CloudBusinessLogic())
            {
                dt = Cloud.Cloud_Get_Industry(out msg);
            }

            if (!string.IsNullOrEmpty(msg))
            {
                return;
            }
            DBFactory DBF = DBFactory.Create(true);

            try
            {
                // CREATE TABLE runs only after the drop reports success; a failed drop ends the
                // run unstamped, so it repeats on the next pass.
                if (!TableFactory.Create(146).Drop(false, out msg))
                {
                    DBF.CloseFactory(true);
                    return;
                }
                else
                {
                    // The SQL text goes through UpdateFactory.ConvertToOtherSQL before it runs.
                    // The Order and IsUse columns are filled from the cloud columns order and
                    // is_use.
                    DBF.Factory.ExecuteNonQuery(UpdateFactory.ConvertToOtherSQL(@"
                    CREATE TABLE T_TempIndustry  (
                        [Id] INTEGER PRIMARY KEY NOT NULL,
                        [Name] NVARCHAR(100),
                        [Order] INTEGER,
                        [IsUse] boolean
                    );"));

                    // Any failed insert ends the run without stamping LastRunTime, so the whole
                    // rebuild repeats on the next pass.
                    foreach (DataRow dr in dt.Rows)
                    {
                        if (DBF.Factory.Insert("T_TempIndustry", new Shove.DatabaseFactory.Factory.FieldCollect("Id", "Name", "Order", "IsUse"), new Shove.DatabaseFactory.Factory.FieldValueCollect(Shove._Convert.StrToInt(dr["Id"].ToString(), 0), dr["Name"].ToString(), Shove._Convert.StrToInt(dr["order"].ToString(), 0), Shove._Convert.StrToBool(dr["is_use"].ToString(), false))) < 0)
                        {
                            DBF.CloseFactory(true);
                            return;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                DBF.CloseFactory(true);
                RuntimeLog.Write.Info("同步云端行业数据失败", ex);
                return;
            }
            // On the success path the factory is closed with false and LastRunTime is stamped, so
            // the next rebuild waits for the configured interval.
            DBF.CloseFactory(false);
            UpdateThreadRunTime(thead);

            if (dt != null)
            {
                dt.Dispose();
            }
        }
        #endregion

        #region SendSMS
        /// <summary>
        /// 发送短信常规动作
        /// </summary>
        /// <param Name="thead">线程信息实体</param>
        /// <param Name="to">短信接受者功能</param>
        /// <param Name="content">短信内容功能</param>
        private static void SendSMS(ThreadInfo thead, string to, string content)
        {
            // Handles one SMS task. Every exit either deletes the task (bad input, missing account
            // settings, a gateway answer) or counts a retry through UpdateThreadRunTime (an
            // exception or a negative gateway code).
            if (string.IsNullOrEmpty(to) || string.IsNullOrEmpty(content))
            {
                DelThread(thead, false);
                RuntimeLog.Write.Warning("发送短信失败,内容不完整->ThreadInfo自动删除 |to->" + to + "|content->" + content);
                return;
            }
            DBFactory DBF = DBFactory.Create(false);
            DataTable dt = null;
            try
            {
                // Account and password come from the first row of T_Options. A read error deletes
                // the task as unsent instead of retrying it.
                dt = DBF.Factory.Open("T_Options", new Shove.DatabaseFactory.Factory.FieldCollect("SMSAccount", "SMSPass"), string.Empty, string.Empty, 0, 0);
            }
            catch (Exception ex)
            {
                DBF.CloseFactory(true);
                RuntimeLog.Write.Warning("发送信息时获取登陆信息失败", ex);
                DelThread(thead, false);
                return;
            }
            DBF.CloseFactory(false);
            // Missing settings also delete the task, and DelThread logs it to F8_SMS with IsSent
            // false.
            if (dt == null || dt.Rows.Count == 0)
            {
                if (dt != null)
                {
                    dt.Dispose();
                }
                DelThread(thead, false);
                return;
            }
            string account = dt.Rows[0]["SMSAccount"].ToString();
            string pass = dt.Rows[0]["SMSPass"].ToString();

            dt.Dispose();

            System.Data.DataSet result = null;
            try
            {
                // A thrown gateway error counts as one retry; once RunCount passes 3, the
                // dispatcher drops the task.
                result = SMS.SendSMS(account, pass, content, to);
            }
            catch (Exception ex)
            {
                RuntimeLog.Write.Warning("发送邮件短信,原因:", ex);      //System.Net.WebException: 远程服务器返回错误  //验证身份失败
                UpdateThreadRunTime(thead);
                return;
            }
            // An empty reply deletes the task with isSuccess true, so F8_SMS records it as sent.
            if (result == null || result.Tables.Count == 0 || result.Tables[0].Rows.Count == 0)
            {
                RuntimeLog.Write.Warning("发送短信失败,网关无返回值->ThreadInfo自动删除 |to->" + to + "|content->" + content);
                DelThread(thead, true);
                return;
            }

            // The first cell of the first row holds the gateway code, and 0 or more counts as
            // success. A code such as '-2' is negative, so the text in the second cell is logged
            // and a retry is counted.
            if (Shove._Convert.StrToInt(result.Tables[0].Rows[0][0].ToString(), 0) >= 0)
            {
                DelThread(thead, true);
                result.Dispose();
                return;
            }
            result.Dispose();
            RuntimeLog.Write.Warning("发送邮件短信,原因:" + result.Tables[0].Rows[0][1].ToString());     //返回错误 ,在"发送短信"页显示
            UpdateThreadRunTime(thead);
        }
        #endregion

        #region SendEmail
        /// <summary>
        /// 发送邮件
        /// </summary>
        /// <param Name="thead">线程信息实体</param>
        /// <param Name="to">邮件接受者</param>
        /// <param Name="subject">邮件标题</param>
        /// <param Name="content">邮件内容</param>
        private static void SendEmail(ThreadInfo thead, string to, string subject, string content)
        {
            // Sends one email task using the SMTP settings in T_Options. An empty recipient,
            // subject or body, unreadable settings or an empty settings table delete the task; a
            // send failure counts a retry.
            if (string.IsNullOrEmpty(to) || string.IsNullOrEmpty(subject) || string.IsNullOrEmpty(content))
            {
                DelThread(thead, false);
                RuntimeLog.Write.Warning("发送邮件失败,内容不完整->ThreadInfo自动删除 |to->" + to + "|subject->" + subject + "|content->" + content);
                return;
            }
            DBFactory DBF = DBFactory.Create(false);
            DataTable dt = null;
            try
            {
                dt = DBF.Factory.Open("T_Options", new Shove.DatabaseFactory.Factory.FieldCollect("Email", "EmailUser", "EmailPass", "EmailSTMPHost"), string.Empty, string.Empty, 0, 0);
            }
            catch (Exception ex)
            {
                DBF.CloseFactory(true);
                RuntimeLog.Write.Error("发送邮件时获取邮件登陆信息失败", ex);
                DelThread(thead, false);
                return;
            }
            DBF.CloseFactory(false);
            if (dt == null || dt.Rows.Count == 0)
            {
                if (dt != null)
                {
                    dt.Dispose();
                }
                DelThread(thead, false);
                return;
            }
            // The sender address is the Email column; the host is read from the column spelled
            // EmailSTMPHost.
            string from = dt.Rows[0]["Email"].ToString();           //from=email
            string stmp = dt.Rows[0]["EmailSTMPHost"].ToString();
            string user = dt.Rows[0]["EmailUser"].ToString();
            string pass = dt.Rows[0]["EmailPass"].ToString();
            dt.Dispose();
            try
            {
                // MailMessage accepts a comma-separated recipient list in to. The body is sent as
                // HTML, so plain-text line breaks are not shown as line breaks.
                using (MailMessage myMail = new MailMessage(from, to, subject, content))    //发送和接受邮件位置
                {
                    // Only the host is given, so SmtpClient takes its port from configuration or
                    // its default; no SSL setting is made here.
                    SmtpClient myClient = new SmtpClient(stmp);
                    myClient.Credentials = new System.Net.NetworkCredential(user, pass);
                    myMail.IsBodyHtml = true;
                    myClient.Send(myMail);
                }
            }
            catch (Exception ex)
            {
                // Any SMTP failure is logged with the full exception and counts a retry; success
                // deletes the task as sent.
                RuntimeLog.Write.Warning("发送邮件失败,原因:" + ex.ToString());
                UpdateThreadRunTime(thead);
                return;
            }
            DelThread(thead, true);
        }
        #endregion

        #region DelThead
        /// <summary>
        /// 删除线程
        /// </summary>
        /// <param Name="thread">线程实体</param>
        /// <param Name="isSuccess">是否发送成功</param>
        /// <returns></returns>
        private static bool DelThread(ThreadInfo thread, bool isSuccess)
        {
            // Removes a finished or abandoned task from memory and storage. Only SMS tasks are
            // logged, into F8_SMS with the recipient, the queuing time and isSuccess as IsSent; a
            // logging failure is reported as a warning and does not stop the removal.
            if (thread.CommandType == CommandType.发送短信)      //记录短信发送记录
            {
                string[] p = Regex.Split(thread.Parameters, "###");
                if (p.Length >= 2)
                {
                    DBFactory DBF = DBFactory.Create(false);
                    try
                    {
                        DBF.Factory.Insert("F8_SMS", new Shove.DatabaseFactory.Factory.FieldCollect("To", "DateTime", "Content", "IsSent"), new Shove.DatabaseFactory.Factory.FieldValueCollect(p[0], SitePublicFunction.FormatDateTimeToString(thread.AddTime), p[1], isSuccess));
                    }
                    catch (Exception ex)
                    {
                        RuntimeLog.Write.Warning("添加发送短信日志时失败,将继续执行,内容 |to->" + p[0] + "|content->" + p[1] + "|isSuccess->" + isSuccess, ex);
                    }
                    finally
                    {
                        DBF.CloseFactory(false);
                    }
                }
            }
            //执行完成后删除记录
            lock (_ThreadList)
            {
                // Removing the key first keeps the next monitor pass from picking up the task. The
                // stored row is then deleted, and the method returns true regardless of Delete's
                // result.
                _ThreadList.Remove(thread.Identify);
            }
            thread.Delete();
            return true;
        }
        #endregion

        #region UpdateThreadRunTime
        /// <summary>
        /// 更新线程执行次数和时间
        /// </summary>
        /// <param Name="thread"></param>
        /// <returns></returns>
        private static bool UpdateThreadRunTime(ThreadInfo thread)
        {
            // Serves two purposes: for one-shot tasks RunCount is the retry counter checked
            // against 3, and for recurring tasks LastRunTime is the base of the next interval.
            // Callers ignore the returned Update result.
            thread.RunCount += 1;
            thread.LastRunTime = DateTime.Now;
            return thread.Update();
        }
        #endregion

        /// <summary>
        /// 微信的常规动作
        /// </summary>
        /// <param name="thread"></param>
        private static void WeixinOption(ThreadInfo thread)
        {
            string msg = string.Empty;
            long TableID = -1;
            // Unless both WeiXin credentials are configured, every WeiXin task is left untouched
            // and checked again on each pass.
            if (string.IsNullOrEmpty(Service.Option.GetString(OptionName.WeiXinAppId)) || string.IsNullOrEmpty(Service.Option.GetString(OptionName.WeiXinAppSecret)))
            {
                return;
            }
            // CommandName 5 is a recurring hourly member-group sync that is never deleted and
            // skips the RunCount limit. LastRunTime is stamped even after an exception, so a
            // failing sync waits another hour.
            if (thread.CommandName == 5)
            {
                if (SitePublicValue.Service.IsOpenWeChat <= 0)
                {
                    return;
                }
                if (thread.LastRunTime.AddHours(1) <= DateTime.Now)
                {
                    try
                    {
                        WXUserGroupCollection.Create().SyncUserGroup(out msg);
                    }
                    catch (Exception ex)
                    {
                        RuntimeLog.Write.Error("同步微信会员组异常", ex);
                    }
                    UpdateThreadRunTime(thread);
                }
                return;
            }
            // For all other CommandName values, a RunCount above 3 ends the task, which is deleted
            // with isSuccess true.
            if (thread.RunCount > 3)
            {
                DelThread(thread, true);
                return;
            }
            // CommandName 1 pushes the menu; a failure counts a retry.
            if (thread.CommandName == 1)
            {
                if (!WeiXinFactory.Create().CreateWXMenu(out msg))
                {
                    UpdateThreadRunTime(thread);
                    return;
                }
                DelThread(thread, true);
                return;
            }
            else if (thread.CommandName == 2)
            {
                // An empty or malformed Parameters returns without touching the task, so the task
                // stays and is checked again on each pass.
                if (string.IsNullOrEmpty(thread.Parameters))
                {
                    return;
                }
                // Parameters is type.contentId; for example, '2.35' gives ztype 2 and content 35.
                // ztype 1, 2 and 3 select tables 17, 10 and 2 respectively.
                string[] parms = thread.Parameters.Split(new char[] { '.' }, StringSplitOptions.RemoveEmptyEntries);
                if (parms.Length < 2)   //微信消息更改发送媒体文件
                {
                    return;
                }
                int ztype = Shove._Convert.StrToInt(parms[0], 0);
                if (ztype == 1)
                {
                    TableID = 17;
                }
                else if (ztype == 2)
                {
                    TableID = 10;
                }
                else if (ztype == 3)
                {
                    TableID = 2;
                }
                // The content id falls back to -1 when it is not a number.
                IDataContent myContent = DataFactory.CreateByTable(TableID).CreateContent(Shove._Convert.StrToLong(parms[1], -1));
                // The upload happens only when the content's ID is not -1 and the local file
                // exists. Otherwise control falls through to the final DelThread, and the task is
                // removed as done.
                if (myContent.ID != -1)
                {
                    int localType = myContent.GetPropertyToInteger(SitePublicEnum.DeviceDataType.微信数据, "ContentType");
                    string filePath = string.Empty;
                    string FileType = string.Empty;
                    string file_Identify = string.Empty;
                    // ContentType 4, 3 and 2 map to video, voice and image files under
                    // Private/WeiXin, and table 17 uses SmallImageUrl for images. Any other type
                    // leaves filePath as the base directory, which is a folder, so File.Exists is
                    // false.
                    if (localType == 4)
                    {
                        FileType = "video";
                        filePath = "Private/WeiXin/Video/" + myContent.GetPropertyToString(SitePublicEnum.DeviceDataType.微信数据, "Video");
                    }
                    else if (localType == 3)
                    {
                        FileType = "voice";
                    filePath = "Private/WeiXin/Voice/" + myContent.GetPropertyToString(SitePublicEnum.DeviceDataType.微信数据, "Voice");
                    }
                    else if (localType == 2)
                    {
                        FileType = "image";
                        if (TableID == 17)
                        {
                            filePath = "Private/WeiXin/Image/" + myContent.GetPropertyToString(SitePublicEnum.DeviceDataType.微信数据, "SmallImageUrl");
                        }
                        else
                        {
                            filePath = "Private/WeiXin/Image/" + myContent.GetPropertyToString(SitePublicEnum.DeviceDataType.微信数据, "ImageUrl");
                        }
                    }
                    filePath = AppDomain.CurrentDomain.BaseDirectory + filePath;
                    if (System.IO.File.Exists(filePath))
                    {
                        string retmsg = string.Empty;
                        // The upload returns the media identify through the ref argument. A false
                        // result or an empty identify counts a retry and logs the content id.
                        if (!Utility.UploadFile(filePath, FileType, ref file_Identify, ref retmsg, ref msg) || string.IsNullOrEmpty(file_Identify))
                        {
                            UpdateThreadRunTime(thread);
                            RuntimeLog.Write.Info("同步微信媒体失败，内容行ID" + parms[1] + ",原因：" + msg);
                            return;
                        }
                        // The identify is saved back on the content. A failed Update also counts a
                        // retry, and only a full success deletes the task.
                        myContent.SetProperty(SitePublicEnum.DeviceDataType.微信数据, "Identify", file_Identify);
                        if (!myContent.Update(out msg))
                        {
                            UpdateThreadRunTime(thread);
                            return;
                        }
                        DelThread(thread, true);
                        return;
                    }
                }
            }
            else if (thread.CommandName == 3)
            {
                WXUsersCollection vXUsersCollection = WXUsersCollection.Create();
                try
                {
                    // CommandName 3 refreshes the member list. A false result counts a retry, but
                    // an exception is only logged and the task is still deleted as done.
                    if (!vXUsersCollection.RereshUsers(out msg))
                    {
                        RuntimeLog.Write.Info("同步微信会员数据失败,原因:" + msg);
                        UpdateThreadRunTime(thread);
                        return;
                    }
                }
                catch (Exception ex)
                {
                    RuntimeLog.Write.Error("同步微信会员数据异常", ex);
                }
                DelThread(thread, true);
                return;
            }
            else if (thread.CommandName == 4)
            {
                try
                {
                    // CommandName 4 is a one-shot group sync with the same retry and exception
                    // handling as CommandName 3.
                    if (!WXUserGroupCollection.Create().SyncUserGroup(out msg))
                    {
                        RuntimeLog.Write.Info("同步微信会员组数据错误,原因:" + msg);
                        UpdateThreadRunTime(thread);
                        return;
                    }
                }
                catch (Exception ex)
                {
                    RuntimeLog.Write.Error("同步微信会员组异常", ex);
                }
                DelThread(thread, true);
                return;
            }
            // Any unlisted CommandName, and CommandName 2 when nothing was uploaded, ends here.
            DelThread(thread, true); //操作分类失败。将执行情况固定为“已执行”
        }

        #region AppVisitStatistics

        /// <summary>
        /// App(手机应用)月度访问统计
        /// </summary>
        /// <param name="thread"></param>
        /// <param name="mEndDate"></param>
        private static bool AppVisitStatistics(ThreadInfo thread, DateTime mEndDate)
        {
            // Aggregates the month of mEndDate from T_AppVisitDetail into one T_AppVisitTotall
            // row, advances the task to the next month end, and deletes that month's detail rows.
            // It returns true only on paths that close the factory with false, and the caller
            // ignores the result.
            DataTable dt = null;
            int year = mEndDate.Year, month = mEndDate.Month;
            string whereStr = "[Year]=" + year + " and [Month]=" + month;
            int AndroidUsers = 0, IOSUsers = 0, type1 = 0, type2 = 0;

            DBFactory DBF = DBFactory.Create(true);
            try
            {
                // Counts distinct devices per DeviceType for the month; the inner query groups by
                // DeviceId and DeviceType so each device counts once. DeviceType 1 feeds the
                // Android columns and DeviceType 2 the IOS columns.
                dt = DBF.Factory.ExecuteQuery(
                SitePublicFunction.ConvertSqlForDbs(@"
                                SELECT DeviceType,COUNT(1) as deviceCount FROM 
                                (
                                    SELECT DeviceType FROM T_AppVisitDetail 
                                    WHERE " + whereStr + @" GROUP BY DeviceId,DeviceType
                                ) as A
                                GROUP BY DeviceType"));
                if (dt == null)
                {
                    DBF.CloseFactory(true);
                    return false;
                }
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    if (Shove._Convert.StrToInt(dt.Rows[i]["DeviceType"].ToString(), 0) == 1)
                        type1 = Shove._Convert.StrToInt(dt.Rows[i]["deviceCount"].ToString(), 0);
                    if (Shove._Convert.StrToInt(dt.Rows[i]["DeviceType"].ToString(), 0) == 2)
                        type2 = Shove._Convert.StrToInt(dt.Rows[i]["deviceCount"].ToString(), 0);
                }
                // Counts as users those devices with more than five detail rows in the month: a
                // device with six rows counts, one with five does not.
                dt = DBF.Factory.ExecuteQuery(
                SitePublicFunction.ConvertSqlForDbs(@"
                        select DeviceType,COUNT(1) as userCount from 
                        (
	                        select DeviceId,DeviceType,count([Day]) as DayCount from T_AppVisitDetail
	                        where " + whereStr + @" GROUP BY DeviceId,DeviceType
                        ) as a 
                        where DayCount>5 GROUP BY DeviceType"));
                if (dt == null)
                {
                    DBF.CloseFactory(true);
                    return false;
                }
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    if (Shove._Convert.StrToInt(dt.Rows[i]["DeviceType"].ToString(), 0) == 1)
                        AndroidUsers = Shove._Convert.StrToInt(dt.Rows[i]["userCount"].ToString(), 0);
                    if (Shove._Convert.StrToInt(dt.Rows[i]["DeviceType"].ToString(), 0) == 2)
                        IOSUsers = Shove._Convert.StrToInt(dt.Rows[i]["userCount"].ToString(), 0);
                }
                // YearMonth stores the formatted mEndDate, and the task advances only after this
                // insert succeeds; if it fails, the task is unchanged and the month is tried
                // again.
                if (DBF.Factory.Insert("T_AppVisitTotall", new Shove.DatabaseFactory.Factory.FieldCollect("YearMonth",
                     "AndroidTotall", "AndroidUsers", "IOSTotall", "IOSUsers"),
                    new Shove.DatabaseFactory.Factory.FieldValueCollect(
                        SitePublicFunction.FormatDateTimeToString(mEndDate), type1, AndroidUsers, type2, IOSUsers)) > 0)
                {
                    //线程任务更新
                    thread.AddTime = DateTime.Now;
                    // Parameters becomes the day count of the month after mEndDate, so LastRunTime
                    // plus Parameters lands on that month's end. For example, ending on the 30th
                    // of a 30-day month followed by a 31-day month sets Parameters to 31, and the
                    // next endDate is the 31st.
                    thread.Parameters = DateTime.DaysInMonth(mEndDate.AddMonths(1).Year, mEndDate.AddMonths(1).Month) + "";
                    thread.LastRunTime = mEndDate;
                    if (!thread.Update())
                    {
                        DBF.CloseFactory(true);
                        return false;
                    }
                    // dt here holds the second query's result. When no device passes the
                    // threshold, the method returns true without deleting the month's detail rows.
                    if (dt.Rows.Count <= 0)
                    {
                        DBF.CloseFactory(false);
                        return true;
                    }

                    //年月份数据下的记录被统计为总量，删除明细数据
                    if (DBF.Factory.Delete("T_AppVisitDetail", "Year=" + year + " and Month=" + month) > 0)
                    {
                        // Details are deleted only after their totals are stored; if nothing is
                        // deleted, control falls to the end and the method returns false.
                        DBF.CloseFactory(false);
                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
                DBF.CloseFactory(true);
                SitePublicFunction.RecordError(ex);
                return false;
            }
            DBF.CloseFactory(true);
            return false;
        }
        #endregion

        #region 删除线程扩展
        /// <summary>
        /// Public removal by Identify for callers outside the loop. An unknown Identify is treated
        /// as already removed and returns true.
        /// </summary>
        public static bool DelThread(string identify, bool isSuccess)
        {
            ThreadInfo myThreadInfo;
            bool found;
            lock (_ThreadList)
            {
                found = _ThreadList.TryGetValue(identify, out myThreadInfo);
            }
            if (found)
            {
                return DelThread(myThreadInfo, isSuccess);
            }
            return true;
        }

        #endregion

        #region 写缓存文件
        private static bool SavePageCache(ThreadInfo thread)
        {
            // Parameters is key###relative folder###file name and must split into exactly three
            // parts; any other count drops the task as unsent.
            string[] pms = Regex.Split(thread.Parameters, "###");
            if (pms.Length != 3)      //参数不正确: Key###文件路径相对路径###文件名
            {
                DelThread(thread, false);
                return true;
            }
            if (thread.AddTime < CachePage.LastRefreshTime)   //在页面缓存全局刷新后的操作 不执行，防止缓存刷新后读取失效的缓存文件问题
            {
                DelThread(thread, false);
                return true;
            }

            string filePath = AppDomain.CurrentDomain.BaseDirectory;
            // Leading and trailing '/' and then '\' characters are trimmed from the folder before
            // it is appended to the base directory; for example, '/cache/page/' becomes
            // 'cache/page'.
            string relativePath = pms[1].Trim(new char[] { '/' });
            string folderPath = filePath + relativePath.Trim(new char[] { '\\' });
            if (!System.IO.Directory.Exists(folderPath))
            {
                try
                {
                    System.IO.Directory.CreateDirectory(folderPath);
                }
                catch (Exception ex)
                {
                    SitePublicFunction.RecordError(ex);
                    DelThread(thread, false);
                    return true;
                }
            }

            if (thread.CommandName == 1)  //写文本缓存
            {
                // CommandName 1 reads the text stored under the key in CachePage and writes it as
                // UTF-8 with a byte order mark; an empty or missing value drops the task.
                string content = CachePage.Get<string>(pms[0]);
                if (string.IsNullOrEmpty(content))
                {
                    DelThread(thread, false);
                    return true;
                }
                // A write error is only logged; the task is still deleted below, so each write is
                // attempted once.
                try { System.IO.File.WriteAllText(folderPath + "/" + pms[2], content, System.Text.Encoding.UTF8); }
                catch(Exception ex){
                    RuntimeLog.Write.Error("写入缓存文件时失败", ex);
                }
            }
            else if (thread.CommandName == 2)    //写二进制缓存
            {
                // CommandName 2 does the same with a byte array, written as is.
                byte[] content = CachePage.Get<byte[]>(pms[0]);
                if (content == null || content.Length == 0)
                {
                    DelThread(thread, false);
                    return true;
                }
                try { System.IO.File.WriteAllBytes(folderPath + "/" + pms[2], content); }
                catch(Exception ex){
                    RuntimeLog.Write.Error("写入缓存文件时失败", ex);
                }
            }
            // Other CommandName values write nothing and are still deleted as successful; the
            // method returns true on every path.
            DelThread(thread, true);
            return true;
        }
        #endregion
        #endregion
    }
}
