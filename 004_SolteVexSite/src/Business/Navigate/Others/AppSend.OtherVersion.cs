/*
 * Stores queued app push messages in T_AppSendMsg and sends them to registered iOS devices.
 * Instances are loaded by id, by navigate/type pair, from a DataRow or in bulk through the query
 * cache. They are saved with Add, Update and Delete, each of which opens the factory and calls
 * CloseFactory(true) on failure and CloseFactory(false) on success. PushMessageToIOSDevice takes
 * messages whose Status is not 1 and finds which rows of T_IOSPushDevices still lack a
 * T_AppSendRecord row for each one. It sets the message's Status to 1 and hands those devices to
 * PushMessage, with this class's callbacks bound to that message. PushMsgSuccess and PushMsgFail
 * write per-device rows to T_AppSendRecord, and PushMsgFinish deletes the message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using static Shove.DatabaseFactory.Factory;
using JdSoft.Apple.Apns.Notifications;
using SolteVex.Site.Service.Base;

namespace SolteVex.Site.Business.Navigate.Others
{
    public class AppSend : Site.Service.Base.Service
    {
        /// <summary>
        /// Copied into base.TableName by every constructor and also used directly in the load,
        /// update and delete calls, so both refer to the same table.
        /// </summary>
        public string TableName = "T_AppSendMsg";

        /// <summary>
        /// Set once by _Dispose, so a Dispose followed by the finalizer, or repeated Dispose calls,
        /// do nothing more.
        /// </summary>
        private bool isDispose;

        public string Name { get; set; }

        public DateTime DateTime
        {
            get;
            set;
        }

        public long NavigateId
        {
            get;
            set;
        }

        public long ContentId
        {
            get;
            set;
        }

        /// <summary>
        /// PushMessageToIOSDevice treats any value other than 1 as pending; the push sets 1 before
        /// sending, and a Delete that throws sets 2.
        /// </summary>
        public int Status
        {
            get;
            set;
        }

        public long TypeId
        {
            get;
            set;
        }

        /// <summary>
        /// Touches no database; it only points the base at the table, so the properties keep their
        /// defaults until set or Init runs.
        /// </summary>
        protected AppSend()
        {
            base.TableName = TableName;
        }

        protected AppSend(long id)
        {
            base.TableName = TableName;
            // An id of 0 or below, or a factory that will not open, gives ID -1 without querying.
            if (id <= 0 || !OpenFactory(false))
            {
                ID = -1;
                return;
            }
            DataTable dt = null;
            try
            {
                // The id is a long concatenated into the where clause, so only digits and a sign
                // reach the SQL text.
                dt = Factory.Open(TableName, new FieldCollect(QueryFields), "Id=" + id, string.Empty);
            }
            catch (Exception ex)
            {
                CloseFactory(true);
                SitePublicFunction.RecordError(ex);
                return;
            }
            // The factory is closed before Init, which reads only the loaded DataTable; when no
            // row matches, this constructor leaves ID unassigned.
            CloseFactory(false);
            if (dt == null || dt.Rows.Count < 1)
            {
                return;
            }
            Init(dt.Rows[0]);
            dt.Dispose();
        }

        protected AppSend(DataRow rowInfo)
        {
            base.TableName = TableName;
            Init(rowInfo);
        }

        public static AppSend Create()
        {
            return new AppSend();
        }

        public static AppSend Create(long id)
        {
            return new AppSend(id);
        }
        /// <summary>
        /// Bulk load by TableID and QueryFields; Query feeds this with ids from the query cache.
        /// </summary>
        public static List<AppSend> Create(long[] ids)
        {
            return ServiceFactoryCreator.Create<AppSend, AppSend>(AppSend.TableID, ids, QueryFields);
        }

        public static AppSend Create(DataRow rowInfo)
        {
            return new AppSend(rowInfo);
        }

        /// <summary>
        /// Loads by navigate and type; navigateId must be positive while typeId may be 0.
        /// </summary>
        protected AppSend(long navigateId, long typeId)
        {
            base.TableName = TableName;
            if (navigateId <= 0 || !OpenFactory(false) || typeId<0)
            {
                ID = -1;
                return;
            }
            DataTable dt = null;
            try
            {
                dt = Factory.Open(TableName, new FieldCollect(QueryFields), "NavigateId=" + navigateId +" and TypeId="+ typeId, string.Empty);
            }
            catch (Exception ex)
            {
                CloseFactory(true);
                SitePublicFunction.RecordError(ex);
                return;
            }
            CloseFactory(false);
            if (dt == null || dt.Rows.Count < 1)
            {
                return;
            }
            // Init runs for each matching row in turn, so when several rows share the pair the
            // properties end with the last row's values.
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                Init(dt.Rows[i]);
            }
            dt.Dispose();
        }
        

        #region IDisposable 成员
        ~AppSend()
        {
            _Dispose();
        }

        public void Dispose()
        {
            _Dispose();
            GC.SuppressFinalize(this);
        }

        private void _Dispose()
        {
            if (isDispose) return;
            isDispose = true;
        }
        #endregion

        /// <summary>
        /// Empty or unparseable numeric columns become 0 and an unreadable DateTime falls back to
        /// the current time; a null row sets ID to -1 and leaves the other properties as they were.
        /// </summary>
        public void Init(DataRow rowInfo)
        {
            if (rowInfo == null)
            {
                ID = -1;
                return;
            }
            ID = Shove._Convert.StrToLong(rowInfo["Id"].ToString(), 0);
            NavigateId = Shove._Convert.StrToLong(rowInfo["NavigateId"].ToString(), 0);
            TypeId = Shove._Convert.StrToLong(rowInfo["TypeId"].ToString(), 0);
            ContentId = Shove._Convert.StrToLong(rowInfo["ContentId"].ToString(), 0);
            DateTime = Shove._Convert.StrToDateTime(rowInfo["DateTime"].ToString(), System.DateTime.Now.ToString());
            Name = rowInfo["Name"].ToString();
            Status = Shove._Convert.StrToInt(rowInfo["Status"].ToString(),0);
            
        }

        public bool Update(out string erMsg)
        {
            erMsg = string.Empty;
            // VerifyUpdate needs an ID of 1 or more, so an instance that never loaded a row is
            // rejected before the factory opens.
            if (!VerifyUpdate(out erMsg))
            {
                return false;
            }

            // Column names and values are matched by position; keep both arrays in the same order
            // when adding a field.
            Shove.DatabaseFactory.Factory.FieldCollect fc = new Shove.DatabaseFactory.Factory.FieldCollect(
                    new string[] {
                        "DateTime",
                        "Name",
                        "NavigateId",
                        "ContentId",
                        "Status",
                        "TypeId",
                    }
            );
            Shove.DatabaseFactory.Factory.FieldValueCollect fv = new Shove.DatabaseFactory.Factory.FieldValueCollect(
                    new object[] {
                        DateTime,
                        Name,
                        NavigateId,
                        ContentId,
                        Status,
                        TypeId
                    }
            );
            if (!OpenFactory(false))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(ErrorCode.OPEN_FACTORY_ERROR);
                return false;
            }
            try
            {
                // Update returns the affected row count; 0 means no row has this Id, which is
                // reported with the open-factory error code.
                if (Factory.Update(TableName, fc, fv, "Id=" + ID) < 1)
                {
                    erMsg = SitePublicFunction.BuildReturnMsg(ErrorCode.OPEN_FACTORY_ERROR);
                    CloseFactory(true);
                    return false;
                }
            }
            catch (Exception ex)
            {
                CloseFactory(true);
                erMsg = ex.Message;
                SitePublicFunction.BuildReturnMsg(ex.Message);
                return false;
            }
            CloseFactory(false);
            // The query cache entry is refreshed only after the write succeeds and the factory
            // closes.
            Business.Query.QueryCacheProxy.Update(this);
            return true;
        }

        /// <summary>
        /// 增加一条推送消息
        /// </summary>
        /// <param name="erMsg"></param>
        /// <returns></returns>
        public bool Add(out string erMsg)
        {
            erMsg = string.Empty;
            if (!VerifyAdd(out erMsg))
            {
                return false;
            }
            if (!OpenFactory(false))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(ErrorCode.OPEN_FACTORY_ERROR);
                return false;
            }
            try
            {
                // Same six columns in the same order as Update; Id is not among them.
                Shove.DatabaseFactory.Factory.FieldCollect fc = new Shove.DatabaseFactory.Factory.FieldCollect(
                    new string[] {
                        "DateTime",
                        "Name",
                        "NavigateId",
                        "ContentId",
                        "Status",
                        "TypeId"
                    }
                );
                Shove.DatabaseFactory.Factory.FieldValueCollect fv = new Shove.DatabaseFactory.Factory.FieldValueCollect(
                        new object[] {
                            DateTime,
                            Name,
                            NavigateId,
                            ContentId,
                            Status,
                            TypeId
                        }
                    );
                Factory.Insert("T_AppSendMsg", fc, fv);
             }
            catch (Exception ex)
            {
                CloseFactory(true);
                erMsg = ex.Message;
                SitePublicFunction.BuildReturnMsg(ex.Message);
                return false;
            }
            CloseFactory(false);
            Business.Query.QueryCacheProxy.Update(this);
            return true;
        }

        /// <summary>
        /// 删除数据
        /// </summary>
        /// <param name="erMsg"></param>
        /// <returns></returns>
        public bool Delete(out string erMsg)
        {
            erMsg = string.Empty;
            // Unlike Add and Update, this opens the factory with true.
            if (!OpenFactory(true))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(ErrorCode.OPEN_FACTORY_ERROR);
                return false;
            }
            try
            {
                //信息删除时，删除所有推送记录
                Factory.Delete(TableName, "Id=" + ID);
                // Send records are keyed by MsgId, the message's own Id, so the message and its
                // whole delivery history go together.
                Factory.Delete("T_AppSendRecord", "MsgId=" + ID);
            }
            catch (Exception ex)
            {
                CloseFactory(true);
                erMsg = ex.Message;
                SitePublicFunction.BuildReturnMsg(ex.Message);
                // If either delete throws, the message is kept with Status 2 and saved through
                // Update, which opens its own factory; erMsg then holds Update's result, and
                // Status 2 makes the next push run pick the message up again.
                Status = 2;
                Update(out erMsg);
                return false;
            }
            CloseFactory(false);
            return true;
        }
        
        #region 参数检查
        /// <summary>
        /// 验证数据有效性
        /// </summary>
        /// <param name="erMsg">返回的错误信息</param>
        /// <returns>有效则返回true，否则返回false</returns>
        public override bool VerifyUpdate(out string erMsg)
        {
            erMsg = string.Empty;
            if (ID < 1)
            {
                erMsg = "无效的操作";
                return false;
            }            
            return true;
        }

        /// <summary>
        /// 验证数据有效性
        /// </summary>
        /// <param name="erMsg">返回的错误信息</param>
        /// <returns>有效则返回true，否则返回false</returns>
        public override bool VerifyAdd(out string erMsg)
        {
            erMsg = string.Empty;
            // ID must be 0 or more and NavigateId and TypeId must not be negative.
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
            }
            return true;
        }

        #endregion

        /// <summary>
        /// Key under which the query cache and bulk creation find this table.
        /// </summary>
        public static long TableID = 111;
        /// <summary>
        /// Columns read by every load path; Init reads each by name, and a DataRow missing one of
        /// them throws when indexed.
        /// </summary>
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
        /// ios推送消息
        /// </summary>
        public static void PushMessageToIOSDevice()
        {
            string erMsg = string.Empty;
            DataTable dt = null;
            // Begin index and page size of 0 are passed straight to the query cache; Status other
            // than 1 covers new messages and those whose delete failed.
            var sendMsgList = Query("Status != 1", string.Empty, 0, 0);
            if (sendMsgList.Count<1)
            {
                return;
            }
            var df = SolteVex.Site.Service.Base.DBFactory.Create(false);
            // All device tokens are loaded once and reused for every message that has no send
            // records yet.
            dt = df.Factory.Open("T_IOSPushDevices", new FieldCollect("Id", "Token"), string.Empty, string.Empty);
            if (dt == null || dt.Rows.Count < 1)
            {
                // With no registered devices, each pending message is deleted instead, along with
                // its send records.
                sendMsgList.ForEach(item => { item.Delete(out erMsg); });
                df.CloseFactory(true);
                return;
            }
            // The certificate path, password and sandbox/production flag come from site options;
            // the path option is appended to the base directory after a trailing slash is trimmed.
            string p12File = AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/') + SolteVex.Site.Service.Option.GetString(11160);
            string p12FilePwd = SolteVex.Site.Service.Option.GetString(11161);
            bool sandBoxOrProduction = SolteVex.Site.Service.Option.GetBoolean(11162);
            int count = 1;
            // A missing password ends the run before anything is pushed, leaving the messages
            // pending.
            if (string.IsNullOrEmpty(p12File) || string.IsNullOrEmpty(p12FilePwd) || !string.IsNullOrEmpty(erMsg))
            {
                df.CloseFactory(true);
                return;
            }
            PushMessage test = null;
            foreach (var item in sendMsgList)
            {
                string sql = string.Format("select count(1) from T_AppSendRecord where MsgId={0}", item.ID);
                // An unparseable count becomes -1, which is treated like no records, so the
                // message goes to every device.
                int totalRecords = Shove._Convert.StrToInt(df.Factory.ExecuteScalar(sql).ToString(), -1);
                DataTable pushDevices = null;
                if (totalRecords < 1)
                {
                    pushDevices = dt;
                }
                else
                {
                    // Only devices with no T_AppSendRecord row for this message are targeted; if
                    // every device has one the message is skipped and keeps its Status.
                    pushDevices = df.Factory.Open("T_IOSPushDevices", new FieldCollect("Id", "Token"), string.Format("Id NOT IN (select DeviceId from T_AppSendRecord where msgId = {0})", item.ID), string.Empty);
                    if (pushDevices == null || pushDevices.Rows.Count < 1)
                    {
                        continue;
                    }
                }
                // Colons and semicolons in the name are swapped for full-width forms so the ASCII
                // ';' stays a field separator; for example Name "A:B", NavigateId 5, TypeId 2,
                // ContentId 9 gives "A：B;5;2;9".
                string notifyCnStr = item.Name.Replace(":", "：").Replace(";", "；") + ";" + item.NavigateId + ";" + item.TypeId+";"+item.ContentId;
                // A new PushMessage per message binds the callbacks to this item, so the records
                // and the final delete act on the right message.
                test = new PushMessage(item.PushMsgSuccess, item.PushMsgFail, item.PushMsgFinish, p12File, p12FilePwd, sandBoxOrProduction, count);
                // Status 1 is saved before sending, so even if Push throws the message is not
                // matched by the next run's Status != 1 query.
                item.Status = 1;
                item.Update(out erMsg);
                try
                {
                    test.Push(pushDevices, notifyCnStr, (int)item.ID);
                }
                catch (Exception ex)
                {
                    SitePublicFunction.RecordError(ex);
                }
            }
            // The device table is shared across the loop and disposed only after all messages are
            // handed over.
            df.CloseFactory(false);
            if (dt != null)
            {
                dt.Dispose();
            }
            sendMsgList.Clear();
            test = null;
        }

        /// <summary>
        /// 推送成功
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="notify"></param>
        private void PushMsgSuccess(object sender, JdSoft.Apple.Apns.Notifications.Notification notify)
        {
            if (!OpenFactory(false))
            {
                return;
            }
            try
            {
                Factory.Insert("T_AppSendRecord", new FieldCollect("DateTime", "DeviceId", "MsgId", "Status"), new FieldValueCollect(SitePublicFunction.FormatDateTimeToString(System.DateTime.Now), notify.DeviceId, notify.MsgId, 1));
            }
            catch (Exception ex)
            {
                CloseFactory(true);
                SitePublicFunction.RecordError(ex);
                return;
            }
            CloseFactory(false);
        }

        /// <summary>
        /// 推送失败
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="notify"></param>
        private void PushMsgFail(object sender, JdSoft.Apple.Apns.Notifications.Notification notify)
        {
            if (!OpenFactory(false))
            {
                return;
            }
            try
            {
                Factory.Insert("T_AppSendRecord", new FieldCollect("DateTime", "DeviceId", "MsgId", "Status"), new FieldValueCollect(SitePublicFunction.FormatDateTimeToString(System.DateTime.Now), notify.DeviceId, notify.MsgId, 0));
            }
            catch (Exception ex)
            {
                CloseFactory(true);
                SitePublicFunction.RecordError(ex);
                return;
            }
            CloseFactory(false);
        }

        /// <summary>
        /// 推送完毕
        /// </summary>
        /// <param name="msgId">后台数据库的MsgId</param>
        private void PushMsgFinish(int msgId)
        {
            string erMsg = string.Empty;
            Delete(out erMsg);
        }

        /// <summary>
        /// Resolves matching ids through the query cache for TableID, then loads them all with
        /// Create(ids).
        /// </summary>
        public static List<AppSend> Query(string condition, string order, int beginIndex, int pageSize)
        {
            long[] ids = Business.Query.QueryCacheProxy.Create(TableID, condition, order, beginIndex, pageSize).Result;
            return Create(ids);
        }
    }
}
