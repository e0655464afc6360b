/*
 * Inserts new job types. Add validates the JobType, writes its master row, then saves its device
 * data and syncs its parent while the same factory stays open. Only after all three succeed is the
 * factory closed with false and the query cache updated; any failure closes it with true and
 * returns null with the reason in erMsg.
 */
using System;

namespace SolteVex.Site.Business.Navigate.Public
{
    public class JobTypeCollection:Base.TypeCollection,Base.ITypeCollection
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        protected JobTypeCollection()
		{
            // TableID is taken from JobType, so this collection writes to that type's table.
            TableID = JobType.TableID;
		}

        /// <summary>
        /// 实例化一个对象操作
        /// </summary>
        /// <returns>下一级栏目集合对象操作</returns>
        public static JobTypeCollection Create()
        {
            return new JobTypeCollection();
        }

        #region IDataCollection 成员

        /// <summary>
        ///插入一个新的栏目
        /// </summary>
        /// <param name="obj">栏目对像</param>
        /// <param name="erMsg">返回错误信息</param>
        /// <returns>业务对象实例</returns>
        public Base.IDataType Add(Base.IDataType obj, out string erMsg)
        {
            erMsg = string.Empty;
            // Callers must pass a JobType; the as-cast yields null for anything else, and the next
            // line would then throw.
            JobType _type = obj as JobType;
            if (!_type.VerifyAdd(out erMsg))
            {
                return null;
            }
            // Four characters, one per device in PC, mobile, Weixin, App order; for example PC and
            // App enabled gives "1001".
            _type.LastDevStatus = (_type.IsPc ? "1" : "0") + (_type.IsMobile ? "1" : "0") + (_type.IsWeixin ? "1" : "0") + (_type.IsApp ? "1" : "0");

            // Column names and the values on the next line pair by position, so both arrays must
            // keep the same order and count.
            Shove.DatabaseFactory.Factory.FieldCollect typeFields = new Shove.DatabaseFactory.Factory.FieldCollect(new string[] { "NavigateId", "DeviceP", "DeviceM", "DeviceW", "DeviceApp", "LastDevStatus", "ParentId", "HasChild", "Hierarchy", "ParentIDList", "isOpenChecked", "AuditBrowsePage", "IsMust", "IsHide", "HtmlSaveDirectory", "HtmlFileName" });
            Shove.DatabaseFactory.Factory.FieldValueCollect typeValues = new Shove.DatabaseFactory.Factory.FieldValueCollect(new object[] { _type.NavigateId, _type.IsPc, _type.IsMobile, _type.IsWeixin, _type.IsApp, _type.LastDevStatus, _type.ParentId, _type.HasChild, _type.Hierarchy, _type.ParentIDList, _type.IsOpenChecked, _type.AuditBrowsePage, _type.IsMust, _type.IsHide, _type.HtmlSaveDirectory, _type.HtmlFileName });

            if (!OpenFactory(true))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1);
                return null;
            }
            try
            {
                _type.ID = Factory.Insert(TableName, typeFields, typeValues);
                if (_type.ID < 1) { CloseFactory(true); erMsg = SitePublicFunction.BuildReturnMsg(1); return null; }

                // Runs once the new ID is known; on failure ID is reset to 0 and the factory
                // closed with true.
                if (!_type.SaveDeviceData(out erMsg)) { _type.ID = 0; CloseFactory(true); return null; }

                // SyncParent runs last in the same open factory; on failure the factory is closed
                // with true while ID keeps its inserted value.
                if (!_type.SyncParent(out erMsg)) { CloseFactory(true); return null; }
            }
            catch (Exception e)
            {
                CloseFactory(true);
                erMsg = e.Message;
                SitePublicFunction.RecordError(e);
                return null;
            }
            CloseFactory(false);
            // The cache is updated only when every step has succeeded.
            Query.QueryCacheProxy.Update(_type);
            return _type as Base.IDataType;
        }

        #endregion

    }
}
