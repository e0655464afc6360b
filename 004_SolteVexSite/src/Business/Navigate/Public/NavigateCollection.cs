/*
 * Manages the channel rows of table 8. It adds a channel together with its device data, lists
 * channels through the query cache, and deletes channels along with their extend-table rows and
 * their dependent type rows. Add and Remove open the factory with true. On every failure path they
 * close it with true, and they close with false only after all their writes have gone through.
 * Caches are updated only after that final close. Listing by condition always adds the
 * BackgroundShow filter, and Remove finds the rows to delete through that same listing.
 */
using System;
using System.Data;
using System.Text;
using System.Collections.Generic;
using System.IO;
using Shove;
using SolteVex.Site.Business.Navigate.Base;
using SolteVex.Site.Business.Query;
using FieldCollect = Shove.DatabaseFactory.Factory.FieldCollect;
using FieldValueCollect = Shove.DatabaseFactory.Factory.FieldValueCollect;


namespace SolteVex.Site.Business.Navigate.Public
{
    /// <summary>
    /// 频道集合
    /// </summary>
    public class NavigateCollection : DataCollection
    {
        protected NavigateCollection()
        {
            // Every query and delete here targets table 8. RebuildContion also lists 8 among the
            // tables whose from clauses it rewrites.
            TableID = 8;
        }

        /// <summary>
        /// 创建频道集合
        /// </summary>
        public static NavigateCollection Create()
        {
            return new NavigateCollection();
        }


        /// <summary>
        /// Inserts a channel and saves its device data, then returns the same object with ID set,
        /// or null on failure. VerifyAdd runs first and sets erMsg. An insert exception is recorded
        /// but leaves erMsg as VerifyAdd set it, so callers should test for null rather than rely
        /// on erMsg.
        /// </summary>
        public Navigate Add(Navigate t, out string erMsg)
        {
            erMsg = string.Empty;

            if (!t.VerifyAdd(out erMsg))
                return null;
            if (!base.OpenFactory(true))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1);
                return null;
            }
            // The column names here and the values below are paired by position, so both arrays
            // must change together. Property names differ from column names: for example,
            // DataTypeId goes to TypeID, TypeTableId to RelatedType, and IsPc, IsMobile, IsWeixin
            // and IsApp go to DeviceP, DeviceM, DeviceW and DeviceApp.
            FieldCollect fc = new FieldCollect(new string[] {  
                "TypeID",
                "ParentId",
                "RelatedType",
                "RelatedContent",
                "ReleTypeId",

                "DeviceP",
                "DeviceM",
                "DeviceW",
                "DeviceApp",
                
                "DetailPageUrl",
                "RelUserGroup",
                "TypeUrls",
                "LastDevStatus",
                "BackgroundShow",

                "IsAspxToHtml",
                "HtmlSaveDirectory",
                "HtmlFileName"
            });
            FieldValueCollect vc = new FieldValueCollect(new object[] { 
                t.DataTypeId,
                t.ParentId,
                t.TypeTableId,
                t.ContentTableId,
                t.ReleTypeId,

                t.IsPc,
                t.IsMobile,
                t.IsWeixin,
                t.IsApp,

                t.DetailPageUrl,
                t.RelUserGroup,
                t.TypeUrls,
                t.LastDevStatus,
                t.BackgroundShow,

                t.IsAspxToHtml,
                t.HtmlSaveDirectory,
                t.HtmlFileName});
            try
            {
                t.ID = Factory.Insert(t.TableName, fc, vc);
            }
            catch (Exception ex)
            {
                CloseFactory(true);
                SitePublicFunction.RecordError(ex);
                return null;
            }
            // An insert that returns an ID below 1 counts as a failure even when no exception was
            // thrown.
            if (t.ID < 1)
            {
                CloseFactory(true);
                erMsg = SitePublicFunction.BuildReturnMsg(1);
                return null;
            }
            // SaveDeviceData runs while the factory is still open, before the final close. If it
            // fails, ID is reset to 0 so the caller's object no longer looks saved.
            if (!t.SaveDeviceData(out erMsg))
            {
                t.ID = 0;
                CloseFactory(true);
                return null;
            }
            CloseFactory(false);
            // The query cache is refreshed only after the factory has closed with false.
            QueryCacheProxy.Update(t);
            return t;
        }

        /// <summary>
        /// 子栏目
        /// </summary>
        /// <param name="condition">条件</param>
        /// <param name="order">排序</param>
        /// <param name="beginIndex">开始增量</param>
        /// <param name="pageSize">页长度</param>
        public List<Navigate> ChildrensByObject(string condition, string order, int beginIndex, int pageSize)
        {
            // Narrows every query to BackgroundShow rows. "ParentId=5" becomes "ParentId=5 and
            // BackgroundShow", and an empty or null condition becomes just "BackgroundShow".
            condition += string.IsNullOrEmpty(condition) ? "BackgroundShow" : " and BackgroundShow";

            // The query cache returns the ids for the requested range, and Navigate.Create builds
            // the objects from those ids.
            long[] ids = QueryCacheProxy.Create((long)TableID, condition, order, beginIndex, pageSize).Result;
            return Navigate.Create(ids);
        }
        /// <summary>
        /// 子栏目
        /// </summary>
        /// <param name="condition">条件</param>
        /// <param name="order">排序</param>
        /// <param name="beginIndex">开始增量</param>
        /// <param name="pageSize">页长度</param>
        public List<Navigate> ChildrensByObject(SitePublicEnum.DeviceDataType dataType, string condition, string order, int beginIndex, int pageSize)
        {
            // Same filter as the overload above, but the query cache is asked for the given device
            // data type.
            condition += string.IsNullOrEmpty(condition) ? "BackgroundShow" : " and BackgroundShow";
            long[] ids = QueryCacheProxy.Create(dataType, (long)TableID, condition, order, beginIndex, pageSize).Result;
            return Navigate.Create(ids);
        }

        /// <summary>
        /// 获取查询全部列表
        /// </summary>
        /// <remarks>
        /// 警告:使用完毕之后必须将其释放
        /// </remarks>
        /// <returns>数据表</returns>
        public virtual List<Navigate> ChildrensAll()
        {

            DataTable dt = null;
            // Reads the Id column of every row with no condition, so unlike ChildrensByObject it
            // does not apply the BackgroundShow filter. A failed open, an exception or a null
            // table each yield an empty list.
            if (!OpenFactory(false))
                return new List<Navigate>();
            try
            {
                dt = Factory.Open(TableName, new FieldCollect(new string[] { "Id" }), string.Empty, string.Empty, 0, 0);
            }
            catch (Exception ex)
            {
                CloseFactory(true);
                SitePublicFunction.RecordError(ex);
                return new List<Navigate>();
            }
            CloseFactory(false);
            if (dt == null)
                return new List<Navigate>();

            long[] ids = new long[dt.Rows.Count];
            int index = 0;
            foreach (DataRow dr in dt.Rows)
            {
                // One array slot per row. An Id that fails to convert becomes -1 instead of
                // throwing.
                ids[index++] = _Convert.StrToLong(dr["Id"].ToString(), -1);
            }
            dt.Dispose();
            return Navigate.Create(ids);
        }

        /// <summary>
        /// 删除当前频道类型
        /// </summary>
        /// <param name="obj">系统服务对象</param>
        /// <param name="erMsg">异常信息</param>
        /// <returns>成功失败标记</returns>
        public override bool Remove(IService obj, out string erMsg)
        {
            erMsg = string.Empty;
            // Deletes the single row by id through the condition-based overload, so it gets the
            // same cascading deletes and cache clearing.
            return Remove("Id=" + obj.ID, out erMsg);
        }

        /// <summary>
        /// 按条件删除频道列表
        /// </summary>
        /// <param name="condition">条件</param>
        /// <param name="erMsg">异常信息</param>
        /// <returns>成功失败标记</returns>
        public override bool Remove(string condition, out string erMsg)
        {
            erMsg = string.Empty;
            // Rows in the extend table reference channels by MasterId and are deleted alongside
            // them.
            long extendTableId = TableRelation.GetExtendTable(TableID);
            // Targets are found through ChildrensByObject, so only rows that also pass its
            // BackgroundShow filter are deleted.
            List<Navigate> ldt = ChildrensByObject(condition, string.Empty, 0, 0);
            StringBuilder strIds = new StringBuilder();

            ldt.ForEach(item => { strIds.Append(",").Append(item.ID); });

            // For example, ids 3 and 7 give "3,7". When nothing matches the list is empty and
            // there is nothing to delete.
            string listIds = strIds.ToString().TrimStart(',');
            if (string.IsNullOrEmpty(listIds))
                return true;

            if (!OpenFactory(true))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1);
                return false;
            }
            try
            {
                // Master rows are deleted first, then extend rows with the same ids, then each
                // channel's type rows. The first failing type removal returns false with its
                // erMsg, after closing the factory with true.
                Factory.Delete(TableName, "Id in (" + listIds + ")");
                Factory.Delete(Table.Create(extendTableId).Name, "MasterId in (" + listIds + ")");
                foreach (Navigate item in ldt)
                {
                    if (!item.TypeCollection.Remove("NavigateId=" + item.ID, out erMsg))
                    {
                        CloseFactory(true);
                        return false;
                    }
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
            // Each deleted channel is dropped from Navigate.NavigateCache. Each one with
            // DataTypeId 1 or 2 queues its own 微信数据同步 command, so deleting two such channels
            // queues it twice. The table-wide query cache update runs once, after this loop.
            foreach (Navigate item in ldt)
            {
                Navigate.NavigateCache.Remove(item.ID);
                if (item.DataTypeId == 1 || item.DataTypeId == 2)
                {
                    //微信数据同步
                    SitePublicThread.AddThread(SitePublicThread.CommandType.微信数据同步, 1, string.Empty, "更新微信菜单");
                }
            }
            //更新缓存,删除
            QueryCacheProxy.DeleteUpdate(TableID);

            return true;
        }
    }
}
