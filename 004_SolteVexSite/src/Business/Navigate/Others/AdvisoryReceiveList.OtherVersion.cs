/*
 * Represents one row of T_ReceiveList, which ties a navigate item and type to an email and mobile
 * recipient with flag and time fields. It provides read, add, update, delete and bulk remove.
 * Reads by navigate and type go through a cache keyed "AdvisoryReceiveList.{NavigateId}.{TypeId}",
 * and every write path removes the matching key so the next read goes back to the database. Single
 * records load either in the id constructor or from a DataRow through Init, and both set the base
 * TableID first. Each database call closes its factory with true after an exception and with false
 * after success.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Shove;
using SolteVex.Site.Business;
using SolteVex.Site.Business.Navigate.Base;
using SolteVex.Site.Service.Base;
using FieldCollect = Shove.DatabaseFactory.Factory.FieldCollect;
using FieldValueCollect = Shove.DatabaseFactory.Factory.FieldValueCollect;

namespace SolteVex.Site.Business.Navigate.Others
{
    public class AdvisoryReceiveList : SolteVex.Site.Service.Base.Service
    {
        /// <summary>
        /// Starts true, so an object built without a row counts as a system entry until Init or the
        /// setter changes it; Init falls back to false when the column does not parse.
        /// </summary>
        private bool _isSystem = true;

        static public long TableID = 143;
        static public string TableName = "T_ReceiveList";
        static public String[] QueryFields = new string[] { "Id", "NavigateId", "TypeId", "Email", "Mobile", "isChk", "IPTime"
            , "UserTime", "isUnifyEmail", "isSMS", "isSystem" };

        /// <summary>
        /// navigateId must be positive but typeId may be 0: (5, 0) is read and cached under
        /// "AdvisoryReceiveList.5.0", while (0, 3) or (5, -1) return a new empty list at once.
        /// </summary>
        static public List<AdvisoryReceiveList> Create(long navigateId, long typeId)
        {
            if (navigateId <= 0 || typeId < 0)
                return new List<AdvisoryReceiveList>();
            String cacheKey = "AdvisoryReceiveList." + navigateId + "." + typeId;
            // A cache hit is returned as it is and skips the database.
            List<AdvisoryReceiveList> list = SolteVex.Site.Cache.CacheData.Get<List<AdvisoryReceiveList>>(cacheKey);
            if (list != null)
                return list;
            list = new List<AdvisoryReceiveList>();
            DataTable infos = null;

            DBFactory dbFactory = DBFactory.Create(false);
            try
            {
                infos = dbFactory.Factory.Open(TableName, new FieldCollect(QueryFields)
                    , "NavigateId=" + navigateId + " and TypeId=" + typeId, string.Empty, 0, 0);
            }
            catch (Exception er)
            {
                dbFactory.CloseFactory(true);
                SitePublicFunction.RecordError(er);
                // A failed query returns the empty list and caches nothing.
                return list;
            }
            dbFactory.CloseFactory(false);

            // An empty result is not stored either, so a pair with no recipients queries the
            // database on every call.
            if (infos == null || infos.Rows.Count == 0)
                return list;
            foreach (DataRow row in infos.Rows)
                list.Add(Create(row));
            infos.Dispose();
            SolteVex.Site.Cache.CacheData.Set(cacheKey, list);
            return list;
        }

        static public AdvisoryReceiveList Create(long id)
        {
            return new AdvisoryReceiveList(id);
        }

        static public AdvisoryReceiveList Create()
        {
            return new AdvisoryReceiveList();
        }

        static public AdvisoryReceiveList Create(DataRow rowInfo)
        {
            return new AdvisoryReceiveList(rowInfo);
        }

        /// <summary>
        /// Delegates to the id constructor with -1, which sets ID to -1 without opening a factory.
        /// </summary>
        protected AdvisoryReceiveList()
            : this(-1)
        {
        }

        public long NavigateId { get; set; }
        public long TypeId { get; set; }
        public String Email { get; set; }
        public String Mobile { get; set; }
        public bool IsChk { get; set; }
        public Int32 IPTime { get; set; }
        public Int32 UserTime { get; set; }
        public bool IsUnifyEmail { get; set; }
        public bool IsSMS { get; set; }
        public bool IsSystem { get { return _isSystem; } set { _isSystem = value; } }

        /// <summary>
        /// Resolves the type through the navigate item's own factory on every access; nothing is
        /// kept on this object.
        /// </summary>
        public IDataType Type
        {
            get
            {
                return Public.Navigate.Create(NavigateId).CreateType(TypeId);
            }
        }

        protected AdvisoryReceiveList(long id)
        {
            base.TableID = TableID;
            // An id below 1 returns before OpenFactory is called, leaving ID at -1; a failed open
            // gives the same result.
            if (id < 1 || !OpenFactory(false))
            { ID = -1; return; }

            DataTable info = null;
            try
            {
                info = Factory.Open(TableName, new FieldCollect(QueryFields), "Id=" + id, string.Empty, 0, 0);
            }
            catch (Exception er)
            {
                CloseFactory(true);
                SitePublicFunction.RecordError(er);
            }
            CloseFactory(false);
            // When no row matches, Init is skipped and the properties keep their defaults.
            if (info == null || info.Rows.Count == 0)
            {
                if (info != null)
                    info.Dispose();
                return;
            }
            Init(info.Rows[0]);
            info.Dispose();
        }

        protected AdvisoryReceiveList(DataRow rowInfo)
        {
            base.TableID = TableID;
            Init(rowInfo);
        }

        private bool isDispose = false;

        ~AdvisoryReceiveList()
        {
            _Dispose();
        }

        public void Dispose()
        {
            _Dispose();
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Dispose and the finalizer share this method, whose flag only makes repeated calls return
        /// early; it releases nothing itself.
        /// </summary>
        private void _Dispose()
        {
            if (isDispose)
                return;
            isDispose = true;
        }

        public void Init(DataRow rowInfo)
        {
            // A null row sets ID to -1 and leaves every other property as it was.
            if (rowInfo == null)
            { ID = -1; return; }
            // Each column is read as a string and parsed through _Convert with a fallback of 0 or
            // false; the column names must be present in the row, as they are in QueryFields.
            ID = _Convert.StrToLong(rowInfo["Id"].ToString(), 0);
            NavigateId = _Convert.StrToLong(rowInfo["NavigateId"].ToString(), 0);
            TypeId = _Convert.StrToLong(rowInfo["TypeId"].ToString(), 0);
            Email = rowInfo["Email"].ToString();
            Mobile = rowInfo["Mobile"].ToString();
            IsChk = _Convert.StrToBool(rowInfo["isChk"].ToString(), false);
            IPTime = _Convert.StrToInt(rowInfo["IPTime"].ToString(), 0);
            UserTime = _Convert.StrToInt(rowInfo["UserTime"].ToString(), 0);
            IsUnifyEmail = _Convert.StrToBool(rowInfo["isUnifyEmail"].ToString(), false);
            IsSMS = _Convert.StrToBool(rowInfo["isSMS"].ToString(), false);
            IsSystem = _Convert.StrToBool(rowInfo["isSystem"].ToString(), false);
        }

        public bool Update(out string erMsg)
        {
            erMsg = string.Empty;
            // VerifyUpdate requires a stored record, meaning an ID of 1 or more.
            if (!VerifyUpdate(out erMsg))
                return false;
            // The ten written columns leave out Id and must stay in the same order as the values
            // below, position by position.
            FieldCollect fieldInfos = new FieldCollect(new String[] { "NavigateId", "TypeId", "Email", "Mobile", "isChk", "IPTime"
                , "UserTime", "isUnifyEmail", "isSMS", "isSystem" });
            FieldValueCollect valueInfos = new FieldValueCollect(new object[] { NavigateId, TypeId, Email, Mobile, IsChk, IPTime
                , UserTime, IsUnifyEmail, IsSMS, IsSystem });

            if (!OpenFactory(false))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1);
                return false;
            }
            try
            {
                // Zero affected rows counts as failure and returns the generic message from
                // BuildReturnMsg(1).
                if (Factory.Update(TableName, fieldInfos, valueInfos, "Id=" + ID) < 1)
                {
                    erMsg = SitePublicFunction.BuildReturnMsg(1);
                    CloseFactory(true);
                    return false;
                }
            }
            catch (Exception er)
            {
                CloseFactory(true);
                Site.Cache.CacheData.Remove("AdvisoryReceiveList." + NavigateId + "." + TypeId);
                erMsg = er.Message;
                SitePublicFunction.RecordError(er);
                return false;
            }
            finally
            {
                // Runs on success and on failure alike, clearing the key for the NavigateId and
                // TypeId the object currently holds.
                Site.Cache.CacheData.Remove("AdvisoryReceiveList." + NavigateId + "." + TypeId);
            }
            CloseFactory(false);
            return true;
        }

        public long Add(out string erMsg)
        {
            erMsg = string.Empty;
            // VerifyAdd rejects a record that already has an ID and needs NavigateId and TypeId of
            // 1 or more, a stricter rule than Create(long, long), which reads with TypeId 0.
            if (!VerifyAdd(out erMsg))
                return -1;
            long ret = -1;
            if (!OpenFactory(false))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1);
                return -1;
            }
            try
            {
                // Returns whatever Factory.Insert yields; a failed check, failed open or exception
                // gives -1.
                ret = Factory.Insert("T_ReceiveList", new FieldCollect(new string[] { "NavigateId", "TypeId", "Email"
                    , "Mobile", "isChk", "IPTime", "UserTime", "isUnifyEmail", "isSMS", "isSystem" })
                    , new FieldValueCollect(new Object[] { NavigateId, TypeId, Email, Mobile, IsChk, IPTime, UserTime
                    , IsUnifyEmail, IsSMS, IsSystem }));
            }
            catch (Exception er)
            {
                CloseFactory(true);
                erMsg = er.Message;
                SitePublicFunction.RecordError(er);
                return -1;
            }
            finally
            {
                SolteVex.Site.Cache.CacheData.Remove("AdvisoryReceiveList." + NavigateId + "." + TypeId);
            }
            CloseFactory(false);
            return ret;
        }

        public bool Delete(out string erMsg)
        {
            erMsg = string.Empty;
            if (!OpenFactory(false))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1);
                return false;
            }
            try
            {
                // Deletes by ID only, while the cache key cleared below uses the NavigateId and
                // TypeId held by this object.
                Factory.Delete("T_ReceiveList", "Id=" + ID);
            }
            catch (Exception er)
            {
                CloseFactory(true);
                erMsg = er.Message;
                SitePublicFunction.BuildReturnMsg(er.Message);
                return false;
            }
            finally
            {
                SolteVex.Site.Cache.CacheData.Remove("AdvisoryReceiveList." + NavigateId + "." + TypeId);
            }
            CloseFactory(false);
            return true;
        }

        /// <summary>
        /// Deletes every row that matches a raw condition string. The NavigateId and TypeId of
        /// those rows are read first in the same factory so that each of their cache keys can be
        /// cleared after the delete.
        /// </summary>
        static public bool Remove(string condition, out string erMsg)
        {
            erMsg = string.Empty;
            DataTable rows = null;
            DBFactory dbFactory = DBFactory.Create(true);
            try
            {
                rows = dbFactory.Factory.Open("T_ReceiveList", new FieldCollect(new string[] { "NavigateId", "TypeId" })
                    , condition, string.Empty, 0, 0);
                dbFactory.Factory.Delete("T_ReceiveList", condition);
            }
            catch (Exception er)
            {
                dbFactory.CloseFactory(true);
                SitePublicFunction.RecordError(er);
                return false;
            }
            dbFactory.CloseFactory(false);
            // rows is null only if Open returned null, and then no cache key is cleared.
            if (rows == null)
                return true;
            foreach (DataRow item in rows.Rows)
                Site.Cache.CacheData.Remove("AdvisoryReceiveList." + item["NavigateId"].ToString() + "." + item["TypeId"].ToString());
            return true;
        }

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

        public override bool VerifyAdd(out string erMsg)
        {
            erMsg = string.Empty;
            if (ID > 0)
            {
                erMsg = "无效的操作";
                return false;
            }
            if (NavigateId < 1)
            {
                erMsg = "栏目ID不能为空！";
                return false;
            }
            if (TypeId < 1)
            {
                erMsg = "类别ID不能为空！";
                return false;
            }
            return true;
        }

        /// <summary>
        /// Paged query that passes the caller's condition, order, beginIndex and pageSize straight
        /// to Factory.Open; results bypass the cache, and an error gives an empty list.
        /// </summary>
        static public List<AdvisoryReceiveList> QueryByObject(string condition, string order, int beginIndex, int pageSize)
        {
            DataTable rows = null;
            List<AdvisoryReceiveList> list = new List<AdvisoryReceiveList>();

            DBFactory dbFactory = DBFactory.Create(false);
            try
            {
                rows = dbFactory.Factory.Open(TableName, new FieldCollect(QueryFields), condition, order, beginIndex, pageSize);
            }
            catch (Exception er)
            {
                dbFactory.CloseFactory(true);
                SitePublicFunction.RecordError(er);
                return list;
            }
            dbFactory.CloseFactory(false);
            if (rows == null)
                return list;
            foreach (DataRow row in rows.Rows)
                list.Add(Create(row));
            rows.Dispose();
            return list;
        }
    }
}
