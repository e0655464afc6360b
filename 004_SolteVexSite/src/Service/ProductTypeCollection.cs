/*
 * Inserts and lists product types for the table named by ProductType.TableID. Add checks the
 * object, builds its device status string and inserts thirty-one columns. Inside the same open
 * factory it then saves the device data and syncs the parent, and it updates the query cache only
 * after all three steps succeed. Lookups ask QueryCacheProxy for matching ids and build the
 * objects with ProductType.Create, while Remove and BCount hand off to the inherited Remove and
 * Count.
 */
using System;
using System.Collections;
using SolteVex.Site.Business;
using SolteVex.Site.Business.Navigate.Base;
using Shove.DatabaseFactory;


namespace SolteVex.Site.Service
{
    /// <summary>
    /// 文 件 名：ProductTypeCollection.cs
    /// 文件功能描述：产品类型操通用作类
    /// 创建标识：2014-28-8
    /// </summary>
    public class ProductTypeCollection : TypeCollection, SolteVex.Site.Service.Base.ICollection<ProductType>
    {
        #region 构造
        /// <summary>
        /// Sets the table id that the lookups below pass to QueryCacheProxy.
        /// </summary>
        protected ProductTypeCollection() { TableID = ProductType.TableID; }
        /// <summary>
        /// 创建对象
        /// </summary>
        /// <returns>对象</returns>
        public static ProductTypeCollection Create()
        {
            return new ProductTypeCollection();
        }
        #endregion
        #region 公共方法

        /// <summary>
        /// 添加数据
        /// </summary>
        /// <param name="t">对象（引用传参）</param>
        /// <param name="erMsg">返回错误信息</param>
        /// <returns>对象</returns>
        public ProductType Add(ProductType t, out string erMsg)
        {
            erMsg = string.Empty;
            if (!t.VerifyAdd(out erMsg))
            {
                return null;
            }
            // One character per device in the order PC, mobile, Weixin, app; only IsMobile true
            // gives "0100".
            t.LastDevStatus = (t.IsPc ? "1" : "0") + (t.IsMobile ? "1" : "0") + (t.IsWeixin ? "1" : "0") + (t.IsApp ? "1" : "0");
            // Paired by position with the values below, so both lists must keep the same order;
            // PropertyKeys takes SalePropertyIDS and ScreeningKeys takes SearchPropertyIDS.
            Factory.FieldCollect fields = new Factory.FieldCollect() 
            {
                {"NavigateId"},
                {"isOpenDiscount"},
                {"ParentId"},
                {"ParentIDList"},
                {"DiscountParentId"},
                {"GroupDisParentId"},
                {"DeviceP"},
                {"DeviceM"},
                {"DeviceW"},
                {"DeviceApp"},
                {"LastDevStatus"},
                {"HasChild"},
                {"isOpenChecked"},
                {"AuditBrowsePage"},
                {"IsAllowComments"},
                {"IsAllowReplyComments"},
                {"isEncryption"},
                {"SetEncryption"},
                {"IsAllowAdvisory"},
                {"IsAllowReplyAdvisory"},
                {"IsOpenRemark"},
                {"PropertyKeys"} ,
                {"ScreeningKeys"},
                {"MaxIntegralToMoney"},               
                {"IsContentShowDesc"},
                { "CoverContentDis"},
                { "Hierarchy"},
                { "IsMust"},
                { "IsHide"},
                {"HtmlFileName"},
                { "HtmlSaveDirectory"}
            };
            Factory.FieldValueCollect values = new Factory.FieldValueCollect() 
            {
                {t.NavigateId},
                {t.IsOpenDiscount},
                {t.ParentId},
                {t.ParentIDList},
                {t.DiscountParentId},
                {t.GroupDisParentId},
                {t.IsPc},
                {t.IsMobile},
                {t.IsWeixin},
                {t.IsApp},
                {t.LastDevStatus},
                {t.HasChild},
                {t.IsOpenChecked},
                {t.AuditBrowsePage},
                {t.IsAllowComments},
                {t.IsAllowReplyComments},
                {t.IsEncryption},
                {t.SetEncryption},
                {t.IsAllowAdvisory},
                {t.IsAllowReplyAdvisory},
                {t.IsOpenRemark},
                {t.SalePropertyIDS},
                { t.SearchPropertyIDS},
                { t.MaxIntegralToMoney},
                { t.IsContentShowDesc},
                { t.CoverContentDis},
                { t.Hierarchy},
                { t.IsMust},
                { t.IsHide},
                { t.HtmlFileName},
                { t.HtmlSaveDirectory}
      
            };
            // This Add opens the factory with true, where the other collections pass false.
            if (!OpenFactory(true))
            {
                erMsg = SitePublicFunction.BuildReturnMsg((int)SitePublicEnum.Error.FactoryOpenerFail);
                return null;
            }
            try
            {
                t.ID = Factory.Insert(TableName, fields, values);
                // An id below 1 is reported with the same FactoryOpenerFail message as an open
                // failure.
                if (t.ID < 1)
                {
                    CloseFactory(true);
                    erMsg = SitePublicFunction.BuildReturnMsg((int)SitePublicEnum.Error.FactoryOpenerFail);
                    return null;
                }
                if (!t.SaveDeviceData(out erMsg))
                {
                    // ID is reset after a device data failure, and erMsg is the one SaveDeviceData
                    // set.
                    t.ID = 0;
                    CloseFactory(true);
                    return null;
                }
                // SyncParent runs only after the row and its device data are saved; if it fails,
                // ID keeps the new row's id and erMsg comes from SyncParent.
                if (!t.SyncParent(out erMsg))
                {
                    CloseFactory(true);
                    return null;
                }
            }
            catch (Exception ex)
            {
                CloseFactory(true);
                erMsg = ex.Message;
                SolteVex.Site.Business.SitePublicFunction.RecordError(ex);
                return null;
            }
            CloseFactory(false);
            // Reached only when the insert, the device data and the parent sync have all
            // succeeded.
            SolteVex.Site.Business.Query.QueryCacheProxy.Update(t);
            return t;
        }

        /// <summary>
        /// 根据条件查询
        /// </summary>
        /// <param name="condition">条件</param>
        /// <param name="order">排序</param>
        /// <param name="beginIndex">开始记录数</param>
        /// <param name="pageSize">一页的大小</param>
        /// <param name="erMsg">返回错误信息</param>
        /// <returns>table</returns>
        public  System.Collections.Generic.List<ProductType> ChildrensByObject(string condition, string order, int beginIndex, int pageSize, out string erMsg)
        {
            erMsg = string.Empty;
            // erMsg is always empty; the proxy returns the ids for the page, and
            // ProductType.Create loads the objects for them.
            long[] ids = SolteVex.Site.Business.Query.QueryCacheProxy.Create(TableID, condition, order, beginIndex, pageSize).Result;
            return ProductType.Create(ids);
        }
        /// <summary>
        /// 根据条件查询
        /// </summary>
        /// <param name="dataType">数据类型</param>
        /// <param name="condition">条件</param>
        /// <param name="order">排序</param>
        /// <param name="beginIndex">开始记录数</param>
        /// <param name="pageSize">一页的大小</param>
        /// <param name="erMsg">返回错误信息</param>
        /// <returns>table</returns>
        public System.Collections.Generic.List<ProductType> ChildrensByObject(SitePublicEnum.DeviceDataType dataType, string condition, string order, int beginIndex, int pageSize, out string erMsg)
        {
            erMsg = string.Empty;
            // Same as above, with the device data type also passed to the proxy.
            long[] ids = SolteVex.Site.Business.Query.QueryCacheProxy.Create(dataType, TableID, condition, order, beginIndex, pageSize).Result;
            return ProductType.Create(ids);
        }
       
        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="obj">对象</param>
        /// <param name="erMsg">错误信消息</param>
        /// <returns>操作是否成功</returns>
        public bool Remove(ProductType obj, out string erMsg)
        {
            erMsg = string.Empty;
            // Builds "ID=" plus the id, so id 8 removes the rows matching "ID=8" through the
            // inherited Remove.
            return Remove("ID=" + obj.ID, out erMsg);
        }
        /// <summary>
        /// 查询总条数
        /// </summary>
        /// <param name="condition">条件</param>
        /// <returns>返回总条数</returns>
        public int BCount(string condition)
        {
            // Same result as the inherited Count.
            return Count(condition);
        }
        #endregion

    }
}
