/*
 * Collection of advisory categories. Its Add inserts a new category row and then, in the same
 * factory session, saves the device data and syncs the parent.
 */
using System;
using Shove;
using SolteVex.Site.Business.Navigate;
using SolteVex.Site.Business.Navigate.Base;
using SolteVex.Site.Business.Navigate.Public;
using SolteVex.Site.Business.Query;
using SolteVex.Site.Log;
using static Shove.DatabaseFactory.Factory;

namespace SolteVex.Site.Business.Navigate.Public
{
    /// <summary>
    /// 咨询栏目集合
    /// </summary>
    public class AdvisoryTypeCollection : TypeCollection, ITypeCollection
    {
        #region 构造方法
        protected AdvisoryTypeCollection()
        {
            // The table ID comes from AdvisoryType, so the collection and its items use the same
            // table.
            TableID = AdvisoryType.TableID;
        }
        #endregion
        #region 静态方法
        public static AdvisoryTypeCollection Create()
        {
            return new AdvisoryTypeCollection();
        }
        #endregion
        public IDataType Add(IDataType obj, out string erMsg)
        {
            erMsg = string.Empty;
            // obj must be an AdvisoryType; with any other type the cast gives null and the next
            // line throws.
            AdvisoryType type = obj as AdvisoryType;
            if (!type.VerifyAdd(out erMsg)) return null;
            // One character per flag in the order IsPc, IsMobile, IsWeixin, IsApp, so IsPc and
            // IsWeixin alone give "1010".
            type.LastDevStatus = (type.IsPc ? "1" : "0") + (type.IsMobile ? "1" : "0") + (type.IsWeixin ? "1" : "0")
                + (type.IsApp ? "1" : "0");
            FieldCollect fields = new FieldCollect("NavigateId", "DeviceP", "DeviceM", "DeviceW", "DeviceApp", "LastDevStatus", "ParentId", "HasChild", "Hierarchy", "ParentIDList", "isOpenChecked", "AuditBrowsePage", "IsMust", "IsHide", "HtmlSaveDirectory", "HtmlFileName");
            FieldValueCollect fieldValues = new FieldValueCollect(type.NavigateId, type.IsPc, type.IsMobile, type.IsWeixin, type.IsApp, type.LastDevStatus, type.ParentId, type.HasChild, type.Hierarchy, type.ParentIDList, type.IsOpenChecked, type.AuditBrowsePage, type.IsMust, type.IsHide, type.HtmlSaveDirectory, type.HtmlFileName);


            if (!OpenFactory(true))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1);
                return null;
            }
            try
            {
                // The new key is stored on the object before SaveDeviceData and SyncParent run.
                type.ID = Factory.Insert(TableName, fields, fieldValues);
                if (type.ID < 1)
                {
                    CloseFactory(true);
                    erMsg = SitePublicFunction.BuildReturnMsg(1);
                    return null;
                }
                if (!type.SaveDeviceData(out erMsg))
                {
                    // If the device data fails, the ID is reset to 0; after a SyncParent failure
                    // it keeps the inserted value.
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
            catch (Exception error)
            {
                CloseFactory(true);
                erMsg = error.Message;
                SitePublicFunction.RecordError(error);
                return null;
            }
            CloseFactory(false);
            // Only after a clean close is the query cache updated and the same instance returned
            // with its new ID; every failure returns null.
            QueryCacheProxy.Update(type);
            return type;
        }
    }
}
