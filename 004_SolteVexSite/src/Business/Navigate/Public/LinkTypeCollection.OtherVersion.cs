/*
 * Inserts new link type rows into the table that LinkType names. Add validates the object and
 * builds its device status string. It then inserts the row, saves device data and syncs the
 * parent, all within one factory session. That session is closed with true on any failure and
 * false on success. The query cache is updated only once everything has succeeded.
 */
using System;
using System.Web;
using Shove;
using SolteVex.Site.Business.Navigate;
using SolteVex.Site.Business.Navigate.Base;
using SolteVex.Site.Business.Navigate.Public;

namespace SolteVex.Site.Business.Navigate.Public
{
    public class LinkTypeCollection : TypeCollection, ITypeCollection
    {
        protected LinkTypeCollection()
        {
            // Uses LinkType's table ID, so the inherited TableName and Factory point at the link
            // type table.
            this.TableID = LinkType.TableID;
        }

        public static LinkTypeCollection Create()
        {
            return new LinkTypeCollection();
        }

        public IDataType Add(IDataType obj, out string erMsg)
        {
            erMsg = string.Empty;
            // obj must be a LinkType. Any other IDataType makes this cast yield null.
            LinkType linkType = obj as LinkType;
            if (!linkType.VerifyAdd(out erMsg))
            {
                return null;
            }
            // Builds a four-character flag string in PC, mobile, Weixin, App order. For example,
            // PC and App only gives "1001".
            linkType.LastDevStatus = (linkType.IsPc ? "1" : "0") + (linkType.IsMobile ? "1" : "0") + (linkType.IsWeixin ? "1" : "0") + (linkType.IsApp ? "1" : "0");
            Shove.DatabaseFactory.Factory.FieldCollect fieldCollect = new Shove.DatabaseFactory.Factory.FieldCollect(new string[] { "NavigateId", "DeviceP", "DeviceM", "DeviceW", "DeviceApp", "LastDevStatus", "ParentId", "HasChild", "Hierarchy", "ParentIDList", "isOpenChecked", "AuditBrowsePage", "IsMust", "IsHide", "HtmlSaveDirectory", "HtmlFileName" });
            Shove.DatabaseFactory.Factory.FieldValueCollect fieldValueCollect = new Shove.DatabaseFactory.Factory.FieldValueCollect(new object[] { linkType.NavigateId, linkType.IsPc, linkType.IsMobile, linkType.IsWeixin, linkType.IsApp, linkType.LastDevStatus, linkType.ParentId, linkType.HasChild, linkType.Hierarchy, linkType.ParentIDList, linkType.IsOpenChecked, linkType.AuditBrowsePage, linkType.IsMust, linkType.IsHide, linkType.HtmlSaveDirectory, linkType.HtmlFileName });
            if (!OpenFactory(false))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1);
                return null;
            }
            try
            {
                // Insert returns the new ID. It is stored on the object so that the device data
                // and parent sync steps below use it.
                linkType.ID = Factory.Insert(this.TableName, fieldCollect, fieldValueCollect);
                if (linkType.ID < 1)
                {
                    this.CloseFactory(true);
                    erMsg = SitePublicFunction.BuildReturnMsg(1);
                    return null;
                }
            }
            catch (Exception ex)
            {
                this.CloseFactory(true);
                erMsg = ex.Message;
                SitePublicFunction.RecordError(ex);
                return null;
            }
            if (!linkType.SaveDeviceData(out erMsg))
            {
                // When device data fails, ID is reset to 0, marking the object as unsaved before
                // the session closes with true.
                linkType.ID = 0;
                CloseFactory(true);
                return null;
            }
            // The parent sync runs after the insert and device data, inside the same open session.
            if (!linkType.SyncParent(out erMsg))
            {
                this.CloseFactory(true);
                return null;
            }
            this.CloseFactory(false);
            // The query cache learns of the new object only after the session has closed
            // successfully.
            SolteVex.Site.Business.Query.QueryCacheProxy.Update(linkType);
            return linkType;
        }
    }
}
