/*
 * Adds file type records. Add checks the item with VerifyAdd, packs its four device flags into
 * LastDevStatus and inserts the row into T_FileTypes. It then saves the item's per-device data and
 * syncs its parent while the factory is still open, and only after a clean close does it refresh
 * the query cache. The constructor binds the collection to FileType's table id, and Create is the
 * public way to get an instance.
 */
using System;
using SolteVex.Site.Business.Navigate.Base;
using SolteVex.Site.Business.Query;

namespace SolteVex.Site.Business.Navigate.Public
{
    public class FileTypeCollection : TypeCollection, ITypeCollection
    {
        #region 构造方法

        protected FileTypeCollection()
        {
            // Setting TableID here lets the inherited TypeCollection members work on the file type
            // table.
            TableID = Public.FileType.TableID;
        }

        #endregion

        #region 静态方法

        public static FileTypeCollection Create()
        {
            return new FileTypeCollection();
        }

        #endregion

        #region 实例方法

        /// <summary>
        /// This hides the base Add, so it runs only when the reference is typed as
        /// FileTypeCollection. obj must be a FileType; any other type makes the as cast yield null
        /// before VerifyAdd is called.
        /// </summary>
        public new IDataType Add(IDataType obj, out string erMsg)
        {
            erMsg = string.Empty;
            FileType type = obj as FileType;
            if (!type.VerifyAdd(out erMsg)) return null;
            // Four characters in the order PC, mobile, Weixin, App. For example, IsPc and IsApp
            // true with the others false gives "1001".
            type.LastDevStatus = (type.IsPc ? "1" : "0") + (type.IsMobile ? "1" : "0") + (type.IsWeixin ? "1" : "0") + (type.IsApp ? "1" : "0");
            // The sixteen names are matched by position with the sixteen values below, so both
            // lists must change together.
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
                type.ID = Factory.Insert("T_FileTypes", field, value);
                if (type.ID < 1)
                {
                    CloseFactory(true);
                    erMsg = SitePublicFunction.BuildReturnMsg(1);
                    return null;
                }
                // If SaveDeviceData fails, ID is reset to 0 and the factory closes with true. If
                // SyncParent fails, the factory closes with true but the new ID is kept. In both
                // cases erMsg holds whatever those calls set.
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
                // Unlike the open and insert failures, an exception puts its own message in erMsg.
                erMsg = e.Message;
                SitePublicFunction.RecordError(e);
                return null;
            }
            CloseFactory(false);
            // This runs only after the successful close. It marks queries over this table as stale
            // and drops this object's cached entry.
            QueryCacheProxy.Update(type);
            return type;
        }

        #endregion
    }
}
