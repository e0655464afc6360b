/*
 * Adds resume type records in the same sequence as the file type collection: VerifyAdd, a
 * four-character device status, an insert, per-device data, a parent sync, then a query cache
 * refresh after a clean close. The insert targets the inherited TableName instead of a literal
 * table name. The constructor sets TableID from ResumeType.
 */
using System;
using SolteVex.Site.Business.Navigate.Base;
using SolteVex.Site.Business.Query;

namespace SolteVex.Site.Business.Navigate.Public
{
    public class ResumeTypeCollection : TypeCollection, ITypeCollection
    {
        #region 构造方法
        protected ResumeTypeCollection()
        {
            // Every inherited TypeCollection member acts on the table identified by this id.
            TableID = Public.ResumeType.TableID;
        }
        #endregion

        #region 静态方法
        public static ResumeTypeCollection Create()
        {
            return new ResumeTypeCollection();
        }
        #endregion

        #region 实例方法
        /// <summary>
        /// The new modifier hides the base Add instead of overriding it, so a call through a
        /// TypeCollection-typed reference does not reach this method. obj must be a ResumeType, or
        /// the as cast yields null.
        /// </summary>
        public new IDataType Add(IDataType obj, out string erMsg)
        {
            erMsg = string.Empty;
            ResumeType type = obj as ResumeType;
            if (!type.VerifyAdd(out erMsg)) return null;
            // Flags in the order PC, mobile, Weixin, App; for example, only IsMobile true gives
            // "0100".
            type.LastDevStatus = (type.IsPc ? "1" : "0") + (type.IsMobile ? "1" : "0") + (type.IsWeixin ? "1" : "0") + (type.IsApp ? "1" : "0");
            // The column names here and the values built next are paired by position.
            Shove.DatabaseFactory.Factory.FieldCollect field = new Shove.DatabaseFactory.Factory.FieldCollect(
                "NavigateId", "DeviceP", "DeviceM", "DeviceW", "DeviceApp", "LastDevStatus", "ParentId", "HasChild", "Hierarchy", "ParentIDList",
                "isOpenChecked", "AuditBrowsePage", "IsMust", "IsHide", "HtmlSaveDirectory", "HtmlFileName");

            Shove.DatabaseFactory.Factory.FieldValueCollect value = new Shove.DatabaseFactory.Factory.FieldValueCollect(
                type.NavigateId, type.IsPc, type.IsMobile, type.IsWeixin, type.IsApp, type.LastDevStatus, type.ParentId, type.HasChild, type.Hierarchy, type.ParentIDList,
                type.IsOpenChecked, type.AuditBrowsePage, type.IsMust, type.IsHide, type.HtmlSaveDirectory, type.HtmlFileName);

            if (!OpenFactory(true))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1);
                return null;
            }
            try
            {
                // Any id below 1 is a failed insert. The message is set before the factory is
                // closed with true.
                type.ID = Factory.Insert(TableName, field, value);
                if (type.ID < 1)
                {
                    erMsg = SitePublicFunction.BuildReturnMsg(1);
                    CloseFactory(true);
                    return null;
                }
                // Device data and the parent sync both run before the close. If device data fails,
                // the ID goes back to 0; a parent sync failure leaves the new ID set.
                if (!type.SaveDeviceData(out erMsg))
                {
                    type.ID = 0;
                    CloseFactory(true);
                    return null;
                }

                if (!type.SyncParent(out erMsg))
                {
                    CloseFactory(true);
                    return null;
                }
            }
            catch (Exception e)
            {
                CloseFactory(true);
                erMsg = e.Message;
                SitePublicFunction.RecordError(e);
                return null;
            }
            // Closing with false is reached only when every step succeeded, so the cache update
            // after it never sees a half-added type.
            CloseFactory(false);
            QueryCacheProxy.Update(type);
            return type;
        }
        #endregion
    }
}
