/*
 * Adds a news type: Add validates a NewsType, derives its device status string, and inserts the
 * navigation, hierarchy and comment or advisory flags into T_NewsTypes. It then saves per-device
 * data and synchronises the parent through SyncParent, in that order, all while the factory is
 * open. Any failure closes the factory with true and returns null; on success the query cache is
 * updated.
 */
using System;
using System.Security.Cryptography;
using Shove.DatabaseFactory;
using Shove;
using System.Web.Caching;
using SolteVex.Site.Service.Base;
using SolteVex.Site.Business.Navigate.Base;

namespace SolteVex.Site.Business.Navigate.Public
{
    /// <summary>
    /// 新闻类型集合的类
    /// </summary>
    public class NewsTypeCollection : TypeCollection, ITypeCollection
    {
        #region 构造器
        /// <summary>
        /// 构造一个新闻类型集合
        /// </summary>
        protected NewsTypeCollection()
        { this.TableID = NewsType.TableID; }
        #endregion

        #region 创建
        /// <summary>
        /// 创建一个新闻类型集合
        /// </summary>
        /// <returns>新闻类型集合实例</returns>
        public static NewsTypeCollection Create()
        { return new NewsTypeCollection(); }
        #endregion

        #region 接口动作
        /// <summary>
        /// 添加一个新闻类型
        /// </summary>
        /// <param name="obj">项目类型实例</param>
        /// <param name="erMsg">操作失败时输出的错误信息</param>
        /// <returns>操作后的新闻类型实例</returns>
        public IDataType Add(IDataType obj, out string erMsg)
        {
            // Cleared so that a successful add returns an empty message.
            erMsg = string.Empty;

            #region 验证
            NewsType inst = obj as NewsType;
            // Validation failure returns null with VerifyAdd's own message.
            if (!inst.VerifyAdd(out erMsg))
            { return null; }
            #endregion

            // Device flags become a string such as "1100" for PC and mobile only, in the order PC,
            // mobile, Weixin, App.
            inst.LastDevStatus = (inst.IsPc ? "1" : "0") + (inst.IsMobile ? "1" : "0") + (inst.IsWeixin ? "1" : "0") + (inst.IsApp ? "1" : "0");

            #region 初始化栏目数据
            // Names and values match by position. The last four fields (advisory, reply-advisory,
            // comments, reply-comments) exist only for news types.
            Factory.FieldCollect fieldNames = new Factory.FieldCollect("NavigateId", "DeviceP", "DeviceM", "DeviceW", "DeviceApp", "LastDevStatus", "ParentId", "HasChild", "Hierarchy", "ParentIDList", "isOpenChecked", "AuditBrowsePage",
                "IsMust", "IsHide", "HtmlSaveDirectory", "HtmlFileName", "IsAllowAdvisory", "IsAllowReplyAdvisory", "IsAllowComments", "IsAllowReplyComments");
            Factory.FieldValueCollect fieldValues = new Factory.FieldValueCollect(
                inst.NavigateId, inst.IsPc, inst.IsMobile, inst.IsWeixin, inst.IsApp, inst.LastDevStatus, inst.ParentId, inst.HasChild, inst.Hierarchy, inst.ParentIDList, inst.IsOpenChecked, inst.AuditBrowsePage,
                inst.IsMust, inst.IsHide, inst.HtmlSaveDirectory, inst.HtmlFileName, inst.IsAllowAdvisory, inst.IsAllowReplyAdvisory, inst.IsAllowComments, inst.IsAllowReplyComments);
            #endregion

            #region 入库
            if (!this.OpenFactory(false))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1);
                return null;
            }

            try
            {
                // The table name is written out here rather than taken from this.TableName.
                inst.ID = Factory.Insert("T_NewsTypes", fieldNames, fieldValues);
                if (inst.ID < 1)
                {
                    erMsg = SitePublicFunction.BuildReturnMsg(1);
                    this.CloseFactory(true);
                    return null;
                }

                // Runs only once the insert has produced an id; a failure resets ID to 0.
                if (!inst.SaveDeviceData(out erMsg))
                {
                    inst.ID = 0;
                    this.CloseFactory(true);
                    return null;
                }

                // SyncParent runs last inside the open factory; on its failure the factory is
                // closed with true but inst.ID keeps the inserted id.
                if (!inst.SyncParent(out erMsg))
                {
                    this.CloseFactory(true);
                    return null;
                }
            }
            catch (Exception e)
            {
                this.CloseFactory(true);
                erMsg = e.Message;
                SitePublicFunction.RecordError(e);
                return null;
            }
            // The success path calls CloseFactory with no argument.
            this.CloseFactory();
            #endregion

            // The query cache is refreshed only after every step succeeded.
            SolteVex.Site.Business.Query.QueryCacheProxy.Update(inst);
            return inst;
        }
        #endregion
    }
}
