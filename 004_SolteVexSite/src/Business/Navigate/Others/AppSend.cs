/*
 * Stores queued push messages in T_AppSendMsg and delivers them to iOS devices. Instances are
 * loaded by id, by navigate and type ids, from a DataRow, or through the query cache. They are
 * saved with Add, Update and Delete, and Delete also removes the message's rows in
 * T_AppSendRecord. PushMessageToIOSDevice runs the whole cycle: it picks messages whose Status is
 * not 1, finds the devices with no record for each one, marks the message sent and pushes it.
 * Callbacks bound to each item write one T_AppSendRecord row per device result and delete the
 * message once the push finishes.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using SolteVex.Site.Service.Base;
using Shove.DatabaseFactory;
using SolteVex.Site.Business.Query;
using JdSoft.Apple.Apns.Notifications;
using System.Web;
using FieldCollect = Shove.DatabaseFactory.Factory.FieldCollect;
using FieldValueCollect = Shove.DatabaseFactory.Factory.FieldValueCollect;

namespace SolteVex.Site.Business.Navigate.Others
{
    public class AppSend : SolteVex.Site.Service.Base.Service
    {
        /// <summary>
        /// _Dispose sets this once, so later calls to Dispose or the finalizer do nothing more.
        /// </summary>
        private bool isDispose = false;

        /// <summary>
        /// 该已发布文档的名称
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// 发布时间
        /// </summary>
        public DateTime DateTime { get; set; }
        /// <summary>
        /// 栏目Id
        /// </summary>
        public long NavigateId { get; set; }
        /// <summary>
        /// 详细的发布内容Id
        /// </summary>
        public long ContentId { get; set; }
        /// <summary>
        /// 是否推送成功. 0:未推送 1:已发布
        /// </summary>
        public int Status { get; set; }
        /// <summary>
        /// 文章类别（公告政策、服务动态、新闻发布 等）
        /// </summary>
        public long TypeId { get; set; }
        /// <summary>
        /// 对应的数据表名称
        /// </summary>
        public string TableName = "T_AppSendMsg";

        /// <summary>
        /// Identifies this table to QueryCacheProxy and ServiceFactoryCreator, which Query and
        /// Create(long[]) use to turn cached id lists into objects.
        /// </summary>
        public static long TableID = 111;
        public static string[] QueryFields = new string[] { 
            "Id",
            "DateTime",
            "Name",
            "NavigateId",
            "ContentId",
            "Status",
            "TypeId"
            };

        /// <summary>
        /// 构造函数
        /// </summary>
        protected AppSend()
        {
            base.TableName = TableName;
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="id">系统模块记录Id</param>
        protected AppSend(long id)
        {
            base.TableName = TableName;

            // Because of the short-circuit, OpenFactory is not tried for an id of 0 or less.
            // Either a bad id or a failed open sets ID to -1 before any read.
            if (id <= 0 || !OpenFactory(false))
            {
                ID = -1;

                return;
            }

            DataTable dtbData = null;

            try
            {
                dtbData = Factory.Open(TableName, new FieldCollect(QueryFields), "Id=" + id, string.Empty, 0, 0);
            }
            catch (Exception e)
            {
                // A failed read closes the factory with true, logs the error and leaves the object
                // unfilled.
                CloseFactory(true);
                SitePublicFunction.RecordError(e);

                return;
            }

            CloseFactory(false);

            // If no row matches, the fields keep their defaults and ID is not set here.
            if (dtbData == null || dtbData.Rows.Count == 0)
            {
                return;
            }

            Init(dtbData.Rows[0]);
            dtbData.Dispose();
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="rowInfo">该节点所对应的数据行</param>
        protected AppSend(DataRow rowInfo)
        {
            base.TableName = TableName;

            Init(rowInfo);
        }

        #region 静态方法..

        /// <summary>
        /// 构造函数
        /// </summary>
        public static AppSend Create()
        {
            return new AppSend();
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="id">系统模块记录Id</param>
        public static AppSend Create(long id)
        {
            return new AppSend(id);
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="ids">系统模块记录Id</param>
        public static List<AppSend> Create(long[] ids)
        {
            // Builds one AppSend per id through the shared factory helper, which uses TableID and
            // QueryFields to read the rows.
            return ServiceFactoryCreator.Create<AppSend, AppSend>(TableID, ids, QueryFields);
        }

        /// <summary>
        /// 构造函数（统一用户操作权限Rule）
        /// </summary>
        /// <param name="rowInfo">该节点所对应的数据行</param>
        public static AppSend Create(DataRow rowInfo)
        {
            return new AppSend(rowInfo);
        }

        protected AppSend(long navigateId, long typeId)
        {
            base.TableName = TableName;

            // navigateId must be positive and typeId zero or more; otherwise the object is marked
            // with ID -1.
            if (navigateId <= 0 || !OpenFactory(false) || typeId < 0)
            {
                ID = -1;

                return;
            }

            DataTable dtbData = null;

            try
            {
                dtbData =
                    Factory.Open(TableName, new FieldCollect(QueryFields), "NavigateId=" + navigateId + " and TypeId=" + typeId, string.Empty, 0, 0);
            }
            catch (Exception e)
            {
                CloseFactory(true);
                SitePublicFunction.RecordError(e);

                return;
            }

            CloseFactory(false);

            if (dtbData == null || dtbData.Rows.Count == 0)
            {
                return;
            }

            // Every matching row goes through Init in turn, so the object ends up holding the last
            // row returned.
            for (int i = 0; i < dtbData.Rows.Count; i++)
            {
                Init(dtbData.Rows[i]);
            }

            dtbData.Dispose();
        }

        #endregion

        /// <summary>
        /// 构造函析构函数
        /// </summary>
        ~AppSend()
        {
            // The finalizer and Dispose share _Dispose; Dispose also suppresses finalization
            // because that work is already done.
            _Dispose();
        }

        /// <summary>
        /// 释放对象
        /// </summary>
        public void Dispose()
        {
            _Dispose();

            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// 释放对象
        /// </summary>
        private void _Dispose()
        {
            // _Dispose only sets the flag and releases no other state.
            if (isDispose)
            {
                return;
            }

            isDispose = true;
        }                

        #region 方法.....

        /// <summary>
        /// 初始化该节点的信息
        /// </summary>
        /// <param name="rowInfo">该节点所对应的数据行</param>
        public void Init(DataRow rowInfo)
        {
            if (rowInfo == null)
            {
                ID = -1;

                return;
            }

            // Numbers here are converted with 0 as the default argument, and DateTime is given the
            // current time as text for its default.
            ID = Shove._Convert.StrToLong(rowInfo["Id"].ToString(), 0);
            NavigateId = Shove._Convert.StrToLong(rowInfo["NavigateId"].ToString(), 0);
            TypeId = Shove._Convert.StrToLong(rowInfo["TypeId"].ToString(), 0);
            ContentId = Shove._Convert.StrToLong(rowInfo["ContentId"].ToString(), 0);
            DateTime = Shove._Convert.StrToDateTime(rowInfo["DateTime"].ToString(), System.DateTime.Now.ToString());
            Name = rowInfo["Name"].ToString();
            Status = Shove._Convert.StrToInt(rowInfo["Status"].ToString(), 0);
        }

        /// <summary>
        /// 数据内容修改合法性检测
        /// </summary>
        /// <param name="erMsg">编辑不成功时返回的原因</param>
        /// <returns>合法返回true，非法返回false</returns>
        public bool Update(out string erMsg)
        {
            erMsg = string.Empty;
            // Update needs an ID of 1 or more and an open instance factory. Either failure returns
            // false, and a failed open leaves erMsg empty.
            if (!VerifyUpdate(out erMsg) || !OpenFactory(false))
            {
                return false;
            }

            FieldCollect fieldCollection = new FieldCollect("DateTime", "Name", "NavigateId", "ContentId", "Status", "TypeId");
            FieldValueCollect valueCollection = new FieldValueCollect(this.DateTime, this.Name, this.NavigateId, this.ContentId, this.Status, this.TypeId);

            try
            {
                // If no rows are affected, for example because the ID is no longer in the table,
                // the factory is closed with true and the message built from code 1 is returned.
                if (Factory.Update(TableName, fieldCollection, valueCollection, "Id=" + ID) < 1)
                {
                    erMsg = SitePublicFunction.BuildReturnMsg(1);
                    CloseFactory(true);

                    return false;
                }
            }
            catch (Exception e)
            {
                CloseFactory(true);
                erMsg = e.Message;
                // The exception text is returned in erMsg along with false.
                SitePublicFunction.BuildReturnMsg(e.Message);

                return false;
            }

            CloseFactory(false);

            // After a successful write, the saved object is passed to QueryCacheProxy.Update, just
            // as Add does after an insert.
            QueryCacheProxy.Update(this);

            return true;
        }

        /// <summary>
        /// 数据内容添加合法性检测
        /// </summary>
        /// <param name="erMsg">编辑不成功时返回的原因</param>
        /// <returns>合法返回true，非法返回false</returns>
        public bool Add(out string erMsg)
        {
            erMsg = string.Empty;
            // Validation runs before a DBFactory is created, so a rejected add never touches the
            // database.
            if (!VerifyAdd(out erMsg))
            {
                return false;
            }

            DBFactory dbFactory = DBFactory.Create(false);

            try
            {
                // Id is not among the inserted columns. The six property values are written in the
                // same order as the column names.
                dbFactory.Factory.Insert(TableName,
                    new FieldCollect("DateTime", "Name", "NavigateId", "ContentId", "Status", "TypeId"),
                    new FieldValueCollect(DateTime, Name, NavigateId, ContentId, Status, TypeId));
            }
            catch (Exception e)
            {
                dbFactory.CloseFactory(true);
                erMsg = e.Message;
                SitePublicFunction.BuildReturnMsg(e.Message);

                return false;
            }

            dbFactory.CloseFactory(false);

            QueryCacheProxy.Update(this);

            return true;
        }

        /// <summary>
        /// 删除数据内容合法性检测
        /// </summary>
        /// <param name="erMsg">编辑不成功时返回的原因</param>
        /// <returns>合法返回true，非法返回false</returns>
        public bool Delete(out string erMsg)
        {
            erMsg = string.Empty;

            DBFactory dbFactory = DBFactory.Create(false);

            try
            {
                // Through one factory, the message row is deleted first by Id, then its delivery
                // rows in T_AppSendRecord by MsgId.
                dbFactory.Factory.Delete(TableName, "Id=" + ID);
                dbFactory.Factory.Delete("T_AppSendRecord", "MsgId=" + ID);//删除推送记录
            }
            catch (Exception e)
            {
                dbFactory.CloseFactory(true);
                erMsg = e.Message;
                SitePublicFunction.BuildReturnMsg(e.Message);

                // If either delete throws, the message is saved with Status 2 instead and false is
                // returned. erMsg then holds the result of that Update, not the exception text.
                this.Status = 2;
                this.Update(out erMsg);

                return false;
            }

            dbFactory.CloseFactory(false);

            return true;
        }

        public override bool VerifyUpdate(out string erMsg)
        {
            erMsg = string.Empty;

            // An ID below 1 is refused with an invalid-operation message.
            if (ID < 1)
            {
                erMsg = "无效的操作";

                return false;
            }

            return true;
        }

        public override bool VerifyAdd(out string erMsg)
        {
            erMsg = string.Empty;

            // Zero passes every check, so only negative values are refused, each with its own
            // message.
            if (ID < 0)
            {
                erMsg = "无效的操作";

                return false;
            }
            if (NavigateId < 0)
            {
                erMsg = "无效的栏目Id！";

                return false;
            }
            if (TypeId < 0)
            {
                erMsg = "无效的类别Id！";

                return false;
            }
            if (ContentId < 0)
            {
                erMsg = "无效的内容Id";

                return false;
            }



            return true;
        }

        #endregion

        /// <summary>
        /// 推送方法
        /// </summary>
        public static void PushMessageToIOSDevice()
        {
            string erMsg = string.Empty;
            DataTable dtTokens = null;
            DBFactory bg = DBFactory.Create(false);
            // Pending messages are those whose Status is not 1. They are read through the query
            // cache with no paging.
            List<AppSend> APSList = Query("Status != 1", string.Empty, 0, 0);

            if (APSList.Count < 1)
            {
                return;
            }

            // All registered device tokens are loaded once and reused for every message that has
            // no delivery rows yet.
            dtTokens = bg.Factory.Open("T_IOSPushDevices", new FieldCollect("Id", "Token"), string.Empty, string.Empty, 0, 0);

            if (dtTokens == null || dtTokens.Rows.Count < 1)
            {
                // If there are no devices at all, every pending message is deleted instead of
                // being kept for a later run.
                APSList.ForEach(item =>
                {
                    item.Delete(out erMsg);
                });

                bg.CloseFactory(true);

                return;
            }

            //IOS推送必要参数
            string CertificatePath = System.AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/') +
                SolteVex.Site.Service.Option.GetString(11160);
            // The certificate path above joins the application base directory, with any trailing
            // '/' trimmed, to option 11160. The password and the production flag come from options
            // 11161 and 11162.
            string CertificatePassword = SolteVex.Site.Service.Option.GetString(11161);
            bool isProductionEnvironment = SolteVex.Site.Service.Option.GetBoolean(11162);
            int APIDefineCode = 1;

            // Missing certificate settings end the run before any message is marked or pushed.
            if (string.IsNullOrEmpty(CertificatePath) ||
                string.IsNullOrEmpty(CertificatePassword) ||
                !string.IsNullOrEmpty(erMsg))
            {
                return;
            }

            PushMessage pm = null;

            foreach (AppSend item in APSList)
            {
                string check = @"select count(1) from T_AppSendRecord where MsgId=" + item.ID;
                // Counts the delivery rows already stored for this message, converting with -1 as
                // the default argument. Any count below 1, including -1, sends to every device.
                int cnt = Shove._Convert.StrToInt(bg.Factory.ExecuteScalar(check).ToString(), -1);
                DataTable dtToken = null;
                if (cnt < 1)
                {
                    dtToken = dtTokens;
                }
                else
                {
                    // Otherwise only devices without a delivery row for this message are selected,
                    // so a retry skips devices already recorded. If none are left, the message is
                    // skipped.
                    dtToken = bg.Factory.Open("T_IOSPushDevices", new FieldCollect("Id", "Token"),
                        "Id NOT IN (select DeviceId from T_AppSendRecord where msgId = " + item.ID + ")", string.Empty, 0, 0);

                    if (dtToken == null || dtToken.Rows.Count < 1)
                    {
                        continue;
                    }
                }

                // Fields are joined with ';', so ASCII ':' and ';' in the name are first swapped
                // for their full-width forms. For example, Name "A;B" with NavigateId 5, TypeId 2
                // and ContentId 9 gives "A；B;5;2;9".
                string praseText = item.Name.Replace(":", "：").Replace(";", "；") + ";" + item.NavigateId + ";" + item.TypeId + ";" + item.ContentId;


                // The callbacks are bound to this item, so the success and failure rows and the
                // final delete all refer to its ID.
                pm = new PushMessage(new PushMessage.PushSuccess(item.PushMsgSuccess),
                    new PushMessage.PushFail(item.PushMsgFail),
                    new PushMessage.PushMsgFinish(item.PushMsgFinish),
                    CertificatePath,
                    CertificatePassword,
                    isProductionEnvironment,
                    APIDefineCode);

                // Status 1 is saved before the push, so the message drops out of the next pending
                // query even if Push throws. A Push exception is logged and the loop moves on.
                item.Status = 1;
                item.Update(out erMsg);

                try
                {
                    pm.Push(dtToken, praseText, (int)item.ID);
                }
                catch (Exception e)
                {
                    SitePublicFunction.RecordError(e);
                }
            }

            bg.CloseFactory(false);

            if (dtTokens != null)
            {
                dtTokens.Dispose();
            }
            
            APSList.Clear();
            pm = null;
        }

        /// <summary>
        /// Records one successful delivery as a T_AppSendRecord row with Status 1, taking the
        /// device and message ids from the notification. Errors are logged and not rethrown.
        /// </summary>
        private void PushMsgSuccess(object sender, Notification notify)
        {
            if (!OpenFactory(false))
            {
                return;
            }

            try
            {
                Factory.Insert("T_AppSendRecord",
                    new FieldCollect("DateTime", "DeviceId", "MsgId", "Status"),
                    new FieldValueCollect(SitePublicFunction.FormatDateTimeToString(DateTime.Now),
                        notify.DeviceId,
                        notify.MsgId,
                        1));
            }
            catch (Exception e)
            {
                CloseFactory(true);
                SitePublicFunction.RecordError(e);

                return;
            }

            CloseFactory(false);
        }

        /// <summary>
        /// Works like PushMsgSuccess but writes Status 0. These rows still count as recorded when a
        /// later run selects the remaining devices.
        /// </summary>
        private void PushMsgFail(object sender, Notification notify)
        {
            if (!OpenFactory(false))
            {
                return;
            }

            try
            {
                Factory.Insert("T_AppSendRecord",
                    new FieldCollect("DateTime", "DeviceId", "MsgId", "Status"),
                    new FieldValueCollect(SitePublicFunction.FormatDateTimeToString(DateTime.Now),
                        notify.DeviceId,
                        notify.MsgId,
                        0));
            }
            catch (Exception e)
            {
                CloseFactory(true);
                SitePublicFunction.RecordError(e);

                return;
            }

            CloseFactory(false);
        }

        /// <summary>
        /// Deletes this message and all its delivery rows once the push reports it has finished;
        /// msgId is not used.
        /// </summary>
        private void PushMsgFinish(int msgId)
        {
            string erMsg = string.Empty;

            this.Delete(out erMsg);
        }

        /// <summary>
        /// The cache proxy's Result is the list of matching ids, which Create(long[]) turns into
        /// objects.
        /// </summary>
        public static List<AppSend> Query(string condition, string order, int beginIndex, int pageSize)
        {
            return Create(QueryCacheProxy.Create(TableID, condition, order, beginIndex, pageSize).Result);
        }
    }
}
