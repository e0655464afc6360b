/*
 * Represents one row of T_WXUserGroup, a WeiXin member group, on top of the Service base, which
 * supplies ID, TableName and the factory connection. Instances come from the static Create
 * methods: by local id or DataRow through ServiceFactoryCreator with the group cache time, by
 * WeiXin group id through a direct query, or blank. Update validates first, then renames the group
 * on the WeiXin side through the Shove gateway, and writes DateTime, Name and WeiXinGroupId to the
 * local row only after that succeeds. UsersNumber queries WXUsersCollection on every read.
 */
using System;
using System.Collections.Generic;
using System.Data;

using Shove;
using SolteVex.Business;
using SolteVex.Site.Log;
using SolteVex.Site.Service.Base;
using SolteVex.Site.Business;

namespace SolteVex.Site.Business.WeiXin
{
    /// <summary>
    /// 微信会员组
    /// </summary>
    public class WXUserGroup : SolteVex.Site.Service.Base.Service
    {
        #region 字段
        /// <summary>
        /// Table id handed to ServiceFactoryCreator when a list of groups is built from ids.
        /// </summary>
        public static Int64 TableID = 94;
        public static string TableName = "T_WXUserGroup";
        /// <summary>
        /// Columns read by every load in this class; Init expects each of them in the row it
        /// receives.
        /// </summary>
        public static string[] QueryFields = new string[] { "Id", "DateTime", "Name", "WeiXinGroupId" };

        /// <summary>
        /// Set by the first _Dispose call so later calls return immediately.
        /// </summary>
        private bool isDispose = false;
        private DateTime _DateTime = DateTime.Now;
        /// <summary>
        /// Stays -1 until Init or a caller assigns a WeiXin group id.
        /// </summary>
        private Int64 _WeiXinGroupId = -1;
        #endregion

        #region 属性

        /// <summary>
        /// 操作时间
        /// </summary>
        public DateTime DateTime
        {
            get { return _DateTime; }
            set { _DateTime = value; }
        }
        /// <summary>
        /// 分组名称
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// 微信组ID
        /// </summary>
        public Int64 WeiXinGroupId
        {
            get { return _WeiXinGroupId; }
            set { _WeiXinGroupId = value; }
        }

        /// <summary>
        /// 组粉丝数
        /// </summary>
        public int UsersNumber
        {
            get
            {
                string erroMsg = string.Empty;
                WXUsersCollection wxusers = WXUsersCollection.Create();
                // Runs a fresh query on each read, with a filter such as "GroupId=12" for ID 12,
                // and returns the row count. The error message is discarded, so a failed query's
                // count depends on what the collection returns.
                return wxusers.ChildrensByObject("GroupId=" + ID, string.Empty, 0, 0, out erroMsg).Count;
            }
        }
        #endregion

        #region 构造函数
        /// <summary>
        /// The constructors are protected so objects are obtained through the static Create
        /// methods.
        /// </summary>
        protected WXUserGroup()
        {
            base.TableName = TableName;
        }

        protected WXUserGroup(Int64 id)
        {
            base.TableName = TableName;
            // A non-positive id or a failed connection marks the object invalid with ID -1. A
            // query error or a missing row returns without Init, leaving ID as the base class set
            // it.
            if (id <= 0 || !OpenFactory(false))
            {
                ID = -1;
                return;
            }

            DataTable db = null;
            try
            {
                db = Factory.Open(TableName, new Shove.DatabaseFactory.Factory.FieldCollect(QueryFields), "Id=" + id, string.Empty, 0, 0);
            }
            catch (Exception ex)
            {
                CloseFactory(true);
                SitePublicFunction.RecordError(ex);
                return;
            }
            CloseFactory(false);

            if (db == null || db.Rows.Count == 0)
            {
                return;
            }

            // Init copies the values out of the row before the table is disposed.
            Init(db.Rows[0]);
            db.Dispose();
        }

        protected WXUserGroup(DataRow rowInfo)
        {
            base.TableName = TableName;

            Init(rowInfo);
        }

        /// <summary>
        /// 新建一个对象
        /// </summary>
        /// <returns></returns>
        static public WXUserGroup Create()
        {
            return new WXUserGroup();
        }

        /// <summary>
        /// 构建一个对象
        /// </summary>
        /// <param name="id">对象标识</param>
        /// <returns>新的对象</returns>
        static public WXUserGroup Create(Int64 id)
        {
            // Goes through ServiceFactoryCreator with the group cache time, unlike
            // CreateByWXGroupID, which queries directly.
            return ServiceFactoryCreator.Create<WXUserGroup>(id, (int)SitePublicEnum.DataCacheTime.微信会员组);
        }

        /// <summary>
        /// Looks the group up by WeiXin group id. A database error returns null, while no match
        /// returns a blank object, so callers must handle both.
        /// </summary>
        static public WXUserGroup CreateByWXGroupID(Int64 wxgroupid)
        {
            DataTable dt = null;
            DBFactory db = DBFactory.Create(false);
            try
            {
                dt = db.Factory.Open(TableName, new Shove.DatabaseFactory.Factory.FieldCollect(QueryFields), "WeiXinGroupId="+wxgroupid, string.Empty, 0, 0);
            }
            catch (Exception ex)
            {
                db.CloseFactory(true);
                SitePublicFunction.RecordError(ex);
                return null;
            }
            db.CloseFactory(false);
            if (dt == null || dt.Rows.Count == 0)
            {
                if (dt != null)
                    dt.Dispose();
                return WXUserGroup.Create();
            }

            // The found row is still passed through Create(DataRow), so it is built the same way
            // as other row-based objects.
            WXUserGroup od = WXUserGroup.Create(dt.Rows[0]);          
            dt.Dispose();
            return od;
    }

        /// <summary>
        /// 构建服务对象列表
        /// </summary>
        /// <param name="ids">对象的标识列表</param>
        /// <returns>服务对象列表</returns>
        static public List<WXUserGroup> Create(Int64[] ids)
        {
            return ServiceFactoryCreator.Create<WXUserGroup, WXUserGroup>(TableID, ids, QueryFields);
        }

        /// <summary>
        /// 构建一个对象
        /// </summary>
        /// <param name="rowInfo">对象信息DataRow</param>
        /// <returns>新的对象</returns>
        static public WXUserGroup Create(DataRow rowInfo)
        {
            return ServiceFactoryCreator.Create<WXUserGroup>(rowInfo, (int)SitePublicEnum.DataCacheTime.微信会员组);
        }

        /// <summary>
        /// 注销时释放资源
        /// </summary>
        ~WXUserGroup()
        {
            // The finalizer and Dispose share _Dispose, which only sets the flag because the class
            // holds nothing to release.
            _Dispose();
        }

        /// <summary>
        /// 释放内存资源
        /// </summary>
        public void Dispose()
        {
            _Dispose();

            // Once disposed explicitly, the finalizer no longer needs to run.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// 释放资源
        /// </summary>
        private void _Dispose()
        {
            if (isDispose)
            {
                return;
            }

            isDispose = true;
        }
        #endregion

        #region 其它方法
        public void Init(DataRow rowInfo)
        {
            if (rowInfo == null)
            {
                // A null row marks the object invalid with ID -1, which VerifyUpdate and VerifyAdd
                // both reject.
                ID = -1;
                return;
            }

            // Unparsable values fall back to defaults: Id and WeiXinGroupId become 0, and DateTime
            // becomes the current time.
            ID = _Convert.StrToLong(rowInfo["Id"].ToString(), 0);
            DateTime = _Convert.StrToDateTime(rowInfo["DateTime"].ToString(), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
            Name = rowInfo["Name"].ToString();
            WeiXinGroupId = _Convert.StrToLong(rowInfo["WeiXinGroupId"].ToString(), 0);
        }

        #endregion

        #region 增删改查
        /// <summary>
        /// 修改
        /// </summary>
        /// <param name="erMsg"></param>
        /// <returns></returns>
        public bool Update(out string erMsg)
        {
            erMsg = string.Empty;
            if (!VerifyUpdate(out erMsg))
            {
                return false;
            }

            try
            {
                Int64 intWXGroupid = WeiXinGroupId;
                // The WeiXin group is renamed before the local row is written. If the rename
                // fails, the local row is untouched; if the local write fails afterwards, the
                // WeiXin side already carries the new name.
                if (!Shove.Gateways.Weixin.Gongzhong.Information.UpdateGroupsName(intWXGroupid.ToString(), Name, ref erMsg))
                {
                    SitePublicFunction.RecordMsg("修改会员组失败,原因：" + erMsg);
                    return false;
                }
            }
            catch ( Exception ex)
            {
                // Gateway exceptions are logged with a fixed message, and that message replaces
                // whatever erMsg held.
                erMsg = "调用修改会员组失败接品失败";
                RuntimeLog.Write.Error(erMsg, ex);
                return false;
            }

            // DateTime is written through FormatDateTimeToString rather than as a DateTime value.
            Shove.DatabaseFactory.Factory.FieldCollect fields = new Shove.DatabaseFactory.Factory.FieldCollect(new string[] { "DateTime", "Name", "WeiXinGroupId" });
            Shove.DatabaseFactory.Factory.FieldValueCollect value = new Shove.DatabaseFactory.Factory.FieldValueCollect(
                new object[] { SitePublicFunction.FormatDateTimeToString(DateTime), Name, WeiXinGroupId });

            if (!OpenFactory(false))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1);
                return false;
            }

            try
            {
                // Fewer than one affected row, for example an ID missing from the table, is
                // reported as failure.
                if (Factory.Update(TableName, fields, value, "Id=" + ID) < 1)
                {
                    erMsg = SitePublicFunction.BuildReturnMsg(1);
                    CloseFactory(true);
                    return false;
                }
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
        /// 修改的时候验证数据
        /// </summary>
        /// <param name="erMsg"></param>
        /// <returns></returns>
        public override bool VerifyUpdate(out string erMsg)
        {
            erMsg = string.Empty;
            // Rejects unloaded or blank objects, whose ID is below 1.
            if (ID < 1)
            {
                erMsg = "无效的操作";
                return false;
            }
            if (string.IsNullOrEmpty(Name))
            {
                erMsg = "会员组名称不能为空";
                return false;
            }

            // WeiXin group ids 0, 1 and 2 are refused, as the message says, as default groups.
            if (WeiXinGroupId == 0 || WeiXinGroupId == 1 || WeiXinGroupId == 2)
            {
                erMsg = "不能修改默认会员组";
                return false;
            }
            return true;
        }

        /// <summary>
        /// 添加的时候验证数据
        /// </summary>
        /// <param name="erMsg"></param>
        /// <returns></returns>
        public override bool VerifyAdd(out string erMsg)
        {
            erMsg = string.Empty;
            // Unlike VerifyUpdate, this accepts ID 0 and rejects only negative ids, such as the -1
            // set by a failed load.
            if (ID < 0)
            {
                erMsg = "无效的操作";
                return false;
            }
            if (string.IsNullOrEmpty(Name))
            {
                erMsg = "会员组名称不能为空";
                return false;
            }
            return true;
        }
        #endregion
    }
}
