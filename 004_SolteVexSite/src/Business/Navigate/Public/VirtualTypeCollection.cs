/*
 * Stores new virtual-data types. Add writes the master row with the per-device flags, hierarchy
 * and page settings, then saves the device data and updates the parent within one factory session.
 * A failure at any step after the factory opens closes it with true and returns null. Success
 * closes it with false and refreshes the query cache for the new type.
 */
using System;

using Shove;
using static Shove.DatabaseFactory.Factory;
using SolteVex.Site.Business.Navigate.Device;
using SolteVex.Site.Business.Navigate.Base;
using SolteVex.Site.Business.Query;

namespace SolteVex.Site.Business.Navigate.Public
{
  public  class VirtualTypeCollection : TypeCollection, ITypeCollection
    {
        protected VirtualTypeCollection()
        {
            TableID = VirtualType.TableID;
        }

        public static VirtualTypeCollection Create()
        {
            return new VirtualTypeCollection();
        }

        /// <summary>
        /// 添加对象
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="erMsg"></param>
        /// <returns></returns>
        public new IDataType Add(IDataType obj, out string erMsg)
        {
            // Hides rather than overrides the base Add, so a call made through a TypeCollection
            // reference runs the base method instead of this one.
            erMsg = string.Empty;

            // Callers must pass a VirtualType. Any other IDataType gives null here, and the
            // VerifyAdd call below then throws.
            VirtualType type = obj as VirtualType;

            if (!type.VerifyAdd(out erMsg))
            {
                return null;
            }
            // One character per device in the order PC, mobile, WeChat, app, with anything other
            // than true giving 0. PC and WeChat on, the others off, gives 1010.
            type.LastDevStatus = (type.IsPc == true ? "1" : "0") + (type.IsMobile == true ? "1" : "0") + (type.IsWeixin == true ? "1" : "0") + (type.IsApp == true ? "1" : "0");

            FieldCollect fieldCol = new FieldCollect(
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
                "HtmlFileName",
                "Name");
            // Name (the device edited) also goes on the master row, where 结算 (VirtualAccount) reads it.
            FieldValueCollect fieldColV = new FieldValueCollect(
                type.NavigateId,
                type.IsPc,
                type.IsMobile,
                type.IsWeixin,
                type.IsApp,
                type.LastDevStatus,
                type.ParentId,
                type.HasChild,
                type.Hierarchy,
                type.ParentIDList,
                type.IsOpenChecked,
                type.AuditBrowsePage,
                type.IsMust,
                type.IsHide,
                type.HtmlSaveDirectory,
                type.HtmlFileName,
                type.GetPropertyToString("Name")
                );
           if (!OpenFactory(true))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1);
                return null;
            }
            try
            {
                // The new id is stored on type before SaveDeviceData and SyncParent run, so both
                // see the inserted row's id.
                type.ID = Factory.Insert(TableName, fieldCol, fieldColV);
                if (type.ID < 1)
                {
                    CloseFactory(true);
                    erMsg = SitePublicFunction.BuildReturnMsg(1);
                    return null;
                }

                //数据状态信息
                if (!type.SaveDeviceData(out erMsg))
                {
                    // A device-data failure resets ID to 0, while a SyncParent failure below
                    // leaves the new id on the object.
                    type.ID = 0;
                    CloseFactory(true);
                    return null;
                }
                //修改父节信息
                if (!type.SyncParent(out erMsg))
                {
                  
                    CloseFactory(true);
                    return null;
                }
            }
            catch (Exception er)
            {
                CloseFactory(true);
                erMsg = er.Message;
                SitePublicFunction.RecordError(er);
                return null;
            }

            CloseFactory(false);
            // The query cache is refreshed only after a success and after the factory is closed.
            QueryCacheProxy.Update( type);
            return type;
        }
    }
}
