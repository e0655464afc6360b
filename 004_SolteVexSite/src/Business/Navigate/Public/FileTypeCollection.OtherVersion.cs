/*
 * Adds a FileType record to T_FileTypes through a collection whose base class supplies the
 * database factory and the table id. Add validates the object and builds a four-digit device
 * status string. It then inserts the row, saves device data and syncs the parent, all while one
 * factory is open. Any failure returns null with erMsg set and closes the factory with true; the
 * query cache is updated only after every step has succeeded.
 */
using System;
using Shove;
using Shove._Web;
using SolteVex.Site.Service;
using SolteVex.Site.Service.Base;
using Shove.DatabaseFactory;

namespace SolteVex.Site.Business.Navigate.Public
{
    /// <summary>
    /// 对象FileType的管理类,是对应表的集合
    /// </summary>
    public class FileTypeCollection : SolteVex.Site.Business.Navigate.Base.TypeCollection, SolteVex.Site.Business.Navigate.Base.ITypeCollection
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        protected FileTypeCollection() : base()
        {
            // Ties this collection to FileType's table id, which the base class keeps.
            this.TableID = FileType.TableID;
        }
        /// <summary>
        /// 创建FileType的实例
        /// </summary>
        /// <returns>FileTypeCollection</returns>
        public static FileTypeCollection Create()
        {
            return new FileTypeCollection();
        }
        /// <summary>
        /// 把对象增加到集合,并指定唯一标识
        /// </summary>
        /// <param name="obj">子栏目对象</param>
        /// <param name="erMsg">出错信息</param>
        /// <returns>创建成功返回新添加对象,失败则返回Null</returns>
        public SolteVex.Site.Business.Navigate.Base.IDataType Add(SolteVex.Site.Business.Navigate.Base.IDataType obj, out string erMsg)
        {
            erMsg = string.Empty;
            // Callers must pass a FileType: any other type gives null here, and the VerifyAdd call
            // below dereferences it.
            FileType objVal = obj as FileType;
            if (!objVal.VerifyAdd(out erMsg))
                return null;
            //变量定义
            if (objVal.IsPc) objVal.LastDevStatus = "1"; else objVal.LastDevStatus = "0";
            // With the line above, builds LastDevStatus as one digit per flag in Pc, Mobile,
            // Weixin, App order; for example, Pc and App set gives "1001".
            if (objVal.IsMobile) objVal.LastDevStatus = objVal.LastDevStatus + "1"; else objVal.LastDevStatus = objVal.LastDevStatus + "0";
            if (objVal.IsWeixin) objVal.LastDevStatus = objVal.LastDevStatus + "1"; else objVal.LastDevStatus = objVal.LastDevStatus + "0";
            if (objVal.IsApp) objVal.LastDevStatus = objVal.LastDevStatus + "1"; else objVal.LastDevStatus = objVal.LastDevStatus + "0";
            Sytaza.DatabaseFactory.Factory.FieldCollect fieldCollect = new Sytaza.DatabaseFactory.Factory.FieldCollect(new string[]{"NavigateId","DeviceP","DeviceM","DeviceW","DeviceApp","LastDevStatus","ParentId","HasChild","Hierarchy","ParentIDList","isOpenChecked","AuditBrowsePage","IsMust","IsHide","HtmlSaveDirectory","HtmlFileName"});
            // Values match the field names above by position, so a new column needs an entry at
            // the same index in both arrays.
            Sytaza.DatabaseFactory.Factory.FieldValueCollect fieldValueCollect = new Sytaza.DatabaseFactory.Factory.FieldValueCollect(new object[]{objVal.NavigateId,objVal.IsPc,objVal.IsMobile,objVal.IsWeixin,objVal.IsApp,objVal.LastDevStatus,objVal.ParentId,objVal.HasChild,objVal.Hierarchy,objVal.ParentIDList,objVal.IsOpenChecked,objVal.AuditBrowsePage,objVal.IsMust,objVal.IsHide,objVal.HtmlSaveDirectory,objVal.HtmlFileName});
            // A failed open returns before anything is written, with a generic message.
            if (!this.OpenFactory(false))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1);
                return null;
            }
            try
            {
                // Insert returns the new row id, and a value below 1 counts as a failed insert.
                objVal.ID = Factory.Insert("T_FileTypes", fieldCollect, fieldValueCollect);
                if (objVal.ID < 1)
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
            // Runs after the insert because it needs the new ID; on failure the ID is set back to
            // 0 so the object no longer carries it, and the factory is closed with true like every
            // failure path here.
            if (!objVal.SaveDeviceData(out erMsg))
            {
                objVal.ID = 0;
                this.CloseFactory(true);
                return null;
            }
            // Parent sync runs last in the same open factory; on failure the ID stays set, unlike
            // the device-data branch.
            if (!objVal.SyncParent(out erMsg))
            {
                this.CloseFactory(true);
                return null;
            }
            // The factory closes with false and the cache is refreshed only when all three steps
            // succeeded, so the cache never receives a half-saved object.
            this.CloseFactory(false);
            //写入缓存
            SolteVex.Site.Business.Query.QueryCacheProxy.Update(objVal);
            return objVal;
        }
    }
}
