/*
 * Builds and inserts advisory category rows. Add validates the object, derives LastDevStatus from
 * its four device flags and inserts the row. It then saves the device data and syncs the parent
 * while the factory is still open, closing with true if any of these steps fails. Only a complete
 * success closes with false and refreshes the query cache.
 */
using System;
using SolteVex.Site.Business.Navigate.Base;
using static Shove.DatabaseFactory.Factory;
namespace SolteVex.Site.Business.Navigate.Public
{
    public class AdvisoryTypeCollection : TypeCollection, ITypeCollection
    {
        protected AdvisoryTypeCollection()
        {
            TableID = AdvisoryType.TableID;
        }
        public static AdvisoryTypeCollection Create()
        {
            return new AdvisoryTypeCollection();
        }

        public IDataType Add(IDataType obj, out string erMsg)
        {
            erMsg = string.Empty;
            // obj must be an AdvisoryType; any other type gives null from the as cast, and the
            // next line throws.
            AdvisoryType aT = obj as AdvisoryType;
            if (!aT.VerifyAdd(out erMsg))
            {
                return null;
            }
            // One character per flag, in the order Pc, Mobile, Weixin, App; for example, Pc and
            // Weixin set gives "1010".
            aT.LastDevStatus = (aT.IsPc ? "1" : "0") + (aT.IsMobile ? "1" : "0") + (aT.IsWeixin ? "1" : "0") + (aT.IsApp ? "1" : "0");
            FieldCollect _FieldNames = new FieldCollect(new string[] { "NavigateId", "DeviceP", "DeviceM", "DeviceW", "DeviceApp", "LastDevStatus", "ParentId", "HasChild", "Hierarchy", "ParentIDList", "isOpenChecked", "AuditBrowsePage", "IsMust", "IsHide", "HtmlSaveDirectory", "HtmlFileName" });
            FieldValueCollect _FieldValue = new FieldValueCollect(new object[] { aT.NavigateId, aT.IsPc, aT.IsMobile, aT.IsWeixin, aT.IsApp, aT.LastDevStatus, aT.ParentId, aT.HasChild, aT.Hierarchy, aT.ParentIDList, aT.IsOpenChecked, aT.AuditBrowsePage, aT.IsMust, aT.IsHide, aT.HtmlSaveDirectory, aT.HtmlFileName });
            if (!OpenFactory(false))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1, new string[0]);
                return null;
            }
            try
            {
                aT.ID = Factory.Insert(this.TableName, _FieldNames, _FieldValue);
                if (aT.ID < 1)
                {
                    CloseFactory(true);
                    erMsg = SitePublicFunction.BuildReturnMsg(1, new string[0]);
                    return null;
                }
            }
            catch (Exception ex)
            {
                CloseFactory(true);
                erMsg = ex.Message;
                SitePublicFunction.RecordError(ex);
                return null;
            }
            if (!aT.SaveDeviceData(out erMsg))
            {
                // A failed device save resets the ID to 0 so the object does not look saved. A
                // failed parent sync keeps the new ID.
                aT.ID = 0;
                CloseFactory(true);
                return null;
            }
            if (!aT.SyncParent(out erMsg))
            {
                CloseFactory(true);
                return null;
            }

            CloseFactory(false);
            // The query cache is updated only after the factory has closed on the success path.
            SolteVex.Site.Business.Query.QueryCacheProxy.Update(aT);
            return aT;
        }
    }
}
