/*
 * Keeps product category rows for the table whose ID is taken from ProductType. Add validates a
 * ProductType, derives its four-character device status, inserts it, saves device data and syncs
 * the parent, then refreshes the query cache on success. The ChildrensByObject overloads page ids
 * through QueryCacheProxy and turn them into objects, and ToJsonString renders a category list
 * recursively with each node's children.
 */
using System.Collections.Generic;
using System.Collections;
using System.Text;
using System;

using Shove;
using static Shove.DatabaseFactory.Factory;
using SolteVex.Site.Business;
using SolteVex.Site.Business.Query;
using SolteVex.Site.Business.Navigate.Base;
using SolteVex.Site.Business.Navigate.Public;
using static SolteVex.Site.Business.SitePublicEnum;
using SolteVex.Site.Service.Base;

namespace SolteVex.Site.Service
{
    public class ProductTypeCollection : TypeCollection, Base.ICollection<ProductType>
    {
        /// <summary>
        /// collection构造函数
        /// </summary>
        protected ProductTypeCollection()
        {
            // Every query and insert in this collection addresses the table whose ID is
            // ProductType.TableID.
            TableID = ProductType.TableID;
        }
        /// <summary>
        /// 创建collection对象
        /// </summary>
        /// <returns></returns>
        public static ProductTypeCollection Create()
        {
            return new ProductTypeCollection();
        }
        /// <summary>
        /// 添加产品分类
        /// </summary>
        /// <param name="t">ProductType对象</param>
        /// <param name="erMsg">错误信息</param>
        /// <returns>成功？ProductType对象:null</returns>
        public ProductType Add(ProductType t, out string erMsg)
        {
            erMsg = string.Empty;
            // A failed check returns null with the message from VerifyAdd; nothing is written.
            if (!t.VerifyAdd(out erMsg))
            {
                return null;
            }
            // One character per device in the order P, M, W, App; for example Pc and Weixin on,
            // Mobile and App off gives "1010".
            t.LastDevStatus = (t.IsPc ? "1" : "0") + (t.IsMobile ? "1" : "0") + (t.IsWeixin ? "1" : "0") + (t.IsApp ? "1" : "0");
            // Paired with the values by position; note that PropertyKeys takes SalePropertyIDS and
            // ScreeningKeys takes SearchPropertyIDS.
            FieldCollect fieldCollect = new FieldCollect(new string[] { "NavigateId", "isOpenDiscount", "ParentId", "ParentIDList", "DiscountParentId", "GroupDisParentId"
                , "DeviceP", "DeviceM", "DeviceW", "DeviceApp", "LastDevStatus", "HasChild", "isOpenChecked"
                , "AuditBrowsePage", "IsAllowComments", "IsAllowReplyComments", "isEncryption", "SetEncryption", "IsAllowAdvisory", "IsAllowReplyAdvisory", "IsOpenRemark"
                , "PropertyKeys", "ScreeningKeys", "MaxIntegralToMoney", "IsContentShowDesc", "CoverContentDis", "Hierarchy", "IsMust", "IsHide", "HtmlFileName", "HtmlSaveDirectory" });
            FieldValueCollect fieldValueCollect = new FieldValueCollect(new object[] { 
                t.NavigateId,t.IsOpenDiscount,t.ParentId,t.ParentIDList,t.DiscountParentId,t.GroupDisParentId,
                t.IsPc,t.IsMobile,t.IsWeixin,t.IsApp,t.LastDevStatus,t.HasChild,t.IsOpenChecked,
                t.AuditBrowsePage,t.IsAllowComments,t.IsAllowReplyComments,t.IsEncryption,t.SetEncryption,t.IsAllowAdvisory,t.IsAllowReplyAdvisory,t.IsOpenRemark,
                t.SalePropertyIDS,t.SearchPropertyIDS,t.MaxIntegralToMoney,t.IsContentShowDesc,t.CoverContentDis,t.Hierarchy,t.IsMust,t.IsHide,t.HtmlFileName,t.HtmlSaveDirectory});
            if (!OpenFactory(false))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(ReturnMessage.ErCreateDB);
                return null;
            }
            try
            {
                // The ID returned by Insert is stored on t; a value below 1 is handled as a failed
                // insert just below.
                t.ID = Factory.Insert(TableName, fieldCollect, fieldValueCollect);
            }
            catch (Exception ex)
            {
                CloseFactory(true);
                erMsg = ex.Message;
                SitePublicFunction.RecordError(ex);
                return null;
            }
            if (t.ID < 1)
            {
                CloseFactory(true);
                erMsg = SitePublicFunction.BuildReturnMsg(ReturnMessage.ErCreateDB);
                return null;
            }
            // On a device-data failure ID is reset to 0 so the returned state does not carry the
            // new row's ID; the SyncParent failure path leaves ID as inserted.
            if (!t.SaveDeviceData(out erMsg))
            {
                t.ID = 0;
                CloseFactory(true);
                return null;
            }
            if (!t.SyncParent(out erMsg))
            {
                CloseFactory(true);
                return null;
            }
            CloseFactory(false);
            // The query cache is updated only after the factory closes successfully.
            QueryCacheProxy.Update(t);
            return t;
        }
        public List<ProductType> ChildrensByObject(string condition, string order, int beginIndex, int pageSize, out string erMsg)
        {
            erMsg = string.Empty;
            // Ids for the requested page come from QueryCacheProxy and are then loaded as objects;
            // erMsg is always empty on these paths.
            long[] result = QueryCacheProxy.Create(TableID, condition, order, beginIndex, pageSize).Result;
            return ProductType.Create(result);
        }
        public List<ProductType> ChildrensByObject(DeviceDataType dataType, string condition, string order, int beginIndex, int pageSize, out string erMsg)
        {
            erMsg = string.Empty;
            // Same as above, but the cached query is also keyed by the device data type.
            long[] result = QueryCacheProxy.Create(dataType, TableID, condition, order, beginIndex, pageSize).Result;
            return ProductType.Create(result);
        }
        /// <summary>
        /// 删除产品分类
        /// </summary>
        /// <param name="obj">产品分类对象</param>
        /// <param name="erMsg">错误消息</param>
        /// <returns>删除状态：true-成功，false-失败</returns>
        public bool Remove(ProductType obj, out string erMsg)
        {
            erMsg = string.Empty;
            // Delegates to the base condition-based Remove with "ID=" plus the object's ID, for
            // example ID=15.
            return Remove("ID=" + obj.ID, out erMsg);
        }
        /// <summary>
        /// 符合条件的记录总数
        /// </summary>
        /// <param name="condition"></param>
        /// <returns></returns>
        public int BCount(string condition)
        {
            return Count(condition);
        }
        /// <summary>
        /// 返回JSon字符串
        /// </summary>
        /// <param name="list">List对象</param>
        /// <returns>JSON字符串</returns>   
        public string ToJsonString(List<ProductType> list)
        {
            // Null and empty lists both render as "[]", which is also what an empty Childrens list
            // yields through recursion.
            if (list == null || list.Count == 0)
            {
                return "[]";
            }
            StringBuilder sb = new StringBuilder("[");
            int m = 0;
            List<ProductType> Children = new List<ProductType>();
            foreach (ProductType obj in list)
            {
                // m marks that the first element is written, so commas go only between elements.
                if (m == 0)
                {
                    m = 1;
                }
                else
                {
                    sb.Append(",");
                }
                // Property names are written unquoted; Name and ImageUrl pass through
                // JavaScriptStringEncode, for example
                // {Id:5,Hierarchy:1,Name:"A",ImageUrl:"",ParentId:0,Sub:[]}.
                sb.Append("{Id:").Append(obj.ID.ToString())
                    .Append(",Hierarchy:").Append(obj.Hierarchy.ToString())
                    .Append(",Name:\"").Append(System.Web.HttpUtility.JavaScriptStringEncode(obj.Name)).Append("\"")
                    .Append(",ImageUrl:\"").Append(System.Web.HttpUtility.JavaScriptStringEncode(obj.ImageUrl)).Append("\"")
                    .Append(",ParentId:").Append(obj.ParentId.ToString());
                Children = obj.Childrens;
                // A null Childrens renders Sub:null; otherwise the child list is rendered by a
                // recursive call, so deeper levels nest inside Sub.
                if (Children != null && list.Count > 0)
                {
                    sb.Append(",Sub:").Append(ToJsonString(obj.Childrens));
                }
                else
                {
                    sb.Append(",Sub:null");
                }
                sb.Append("}");
            }
            sb.Append("]");
            string returnStr = sb.ToString();
            sb = null;
            return returnStr;
        }
    }
}
