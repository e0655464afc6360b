/*
 * Inserts one link type row. The object is validated, a device flag string is built, and its
 * columns are inserted, including ParentId, HasChild, Hierarchy and ParentIDList. Device data is
 * then saved and the parent synced, both under the new ID. All three database steps share one
 * OpenFactory(true). CloseFactory receives true on any failure and false only when insert, device
 * save and parent sync all succeed. The query cache is updated and the object returned only on
 * full success; otherwise null is returned and erMsg carries the reason.
 */
using System;
using SolteVex.Site.Business.Navigate.Base;
using SolteVex.Site.Business;
using SolteVex.Site.Business.Query;

namespace SolteVex.Site.Business.Navigate.Public
{
    public class LinkTypeCollection : TypeCollection, ITypeCollection
    {
        /// <summary>
        /// Binds this collection to LinkType's table ID. Instances come only from Create, because
        /// the constructor is protected.
        /// </summary>
        protected LinkTypeCollection()
        {
            TableID = LinkType.TableID;
        }

        public static LinkTypeCollection Create()
        {
            return new LinkTypeCollection();
        }

        public IDataType Add(IDataType obj, out string erMsg)
        {
            erMsg = string.Empty;


            LinkType dataTypeInfo = obj as LinkType;

            // Validation happens before anything is opened, so a rejected type returns null with
            // VerifyAdd's message and no connection is used.
            if (!dataTypeInfo.VerifyAdd(out erMsg))
            {
                return null;
            }
            // Uses the same four-character layout as the job add: PC, mobile, Weixin, App. IsPc
            // and IsApp true with the other two false gives "1001".
            dataTypeInfo.LastDevStatus = (dataTypeInfo.IsPc ? "1" : "0") + (dataTypeInfo.IsMobile ? "1" : "0") + (dataTypeInfo.IsWeixin ? "1" : "0") + (dataTypeInfo.IsApp ? "1" : "0");

            // 初始化字段和默认值
            Shove.DatabaseFactory.Factory.FieldCollect infoFields = new Shove.DatabaseFactory.Factory.FieldCollect
                                                                     { 
                                                                         "NavigateId", 
                                                                         "DeviceP",
                                                                         "DeviceM",
                                                                         "DeviceW",
                                                                         "DeviceApp",
                                                                         "LastDevStatus",
                                                                         "ParentId",
                                                                         "HasChild",
                                                                          "Hierarchy",
                                                                          "ParentIDList",
                                                                          "isOpenChecked",
                                                                          "AuditBrowsePage",
                                                                          "IsMust",
                                                                          "IsHide",
                                                                          "HtmlSaveDirectory",
                                                                          "HtmlFileName"
                                                                     };
            // Each value sits at the same index as its column name above; IsOpenChecked feeds the
            // column spelled isOpenChecked. Keep both lists aligned when editing.
            Shove.DatabaseFactory.Factory.FieldValueCollect infoValues = new Shove.DatabaseFactory.Factory.FieldValueCollect
                                                                       {
                                                                           dataTypeInfo.NavigateId,
                                                                           dataTypeInfo.IsPc, 
                                                                           dataTypeInfo.IsMobile,
                                                                           dataTypeInfo.IsWeixin,
                                                                           dataTypeInfo.IsApp,
                                                                           dataTypeInfo.LastDevStatus,
                                                                           dataTypeInfo.ParentId,
                                                                           dataTypeInfo.HasChild,
                                                                           dataTypeInfo.Hierarchy,
                                                                           dataTypeInfo.ParentIDList,
                                                                           dataTypeInfo.IsOpenChecked,
                                                                           dataTypeInfo.AuditBrowsePage,
                                                                           dataTypeInfo.IsMust,
                                                                           dataTypeInfo.IsHide,
                                                                           dataTypeInfo.HtmlSaveDirectory,
                                                                           dataTypeInfo.HtmlFileName
                                                                      };

            // Opened with true, unlike the job add, which passes false. The insert, device save
            // and parent sync below all run inside this one opened factory.
            if (!this.OpenFactory(true))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1);
                return null;
            }
            try
            {
                // 插入数据至数据表
                dataTypeInfo.ID = Factory.Insert(TableName, infoFields, infoValues);

                // An ID under 1 means no row was produced. The factory is closed with true and the
                // generic message for code 1 is returned.
                if (dataTypeInfo.ID < 1)
                {
                    erMsg = SitePublicFunction.BuildReturnMsg(1);
                    CloseFactory(true);
                    return null;
                }
                // Device data needs the new ID, so it is saved after the insert. On failure the ID
                // is reset to 0 before null is returned.
                if (!dataTypeInfo.SaveDeviceData(out erMsg))
                {
                    dataTypeInfo.ID = 0;
                    CloseFactory(true);
                    return null;
                }

                // SyncParent runs last and also depends on the new ID. If it fails, its message is
                // returned and the factory is closed with true.
                if (!dataTypeInfo.SyncParent(out erMsg))
                {
                    CloseFactory(true);
                    return null;
                }
            }
            catch (Exception ex)
            {
                // Exceptions from any of the three steps are logged, and their message is returned
                // in erMsg.
                this.CloseFactory(true);
                erMsg = ex.Message;
                SitePublicFunction.RecordError(ex);
                return null;
            }
            // The cache sees the new type only after all three steps succeed and the factory is
            // closed with false.
            CloseFactory(false);
            QueryCacheProxy.Update(dataTypeInfo);
            return dataTypeInfo;
        }


    }
}
