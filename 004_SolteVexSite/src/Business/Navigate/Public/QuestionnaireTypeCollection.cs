/*
 * Adds a questionnaire type: Add validates a QuestionnaireType, derives its device status string,
 * and inserts the hierarchy fields plus answer limits, answer ids, score and name into the table
 * named by TableName. Device data and the parent sync follow in that order while the factory is
 * open. Any failure closes the factory with true and returns null with erMsg set; success closes
 * it with false and refreshes the query cache.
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
    /// 问答类型集合的类
    /// </summary>
    public class QuestionnaireTypeCollection : TypeCollection, ITypeCollection
    {
        #region 构造器
        /// <summary>
        /// 构造一个问答类型集合
        /// </summary>
        protected QuestionnaireTypeCollection()
        { this.TableID = QuestionnaireType.TableID; }
        #endregion

        #region 创建
        /// <summary>
        /// 创建一个问答类型集合
        /// </summary>
        /// <returns>问答类型集合实例</returns>
        public static QuestionnaireTypeCollection Create()
        { return new QuestionnaireTypeCollection(); }
        #endregion

        #region 接口动作
        /// <summary>
        /// 添加一个问答类型
        /// </summary>
        /// <param name="obj">项目类型实例</param>
        /// <param name="erMsg">操作失败时输出的错误信息</param>
        /// <returns>操作后的问答类型实例</returns>
        public IDataType Add(IDataType obj, out string erMsg)
        {
            // Cleared so that a successful add returns an empty message.
            erMsg = string.Empty;

            #region 验证
            QuestionnaireType inst = obj as QuestionnaireType;
            // Validation failure returns null with VerifyAdd's message unchanged.
            if (!inst.VerifyAdd(out erMsg))
            { return null; }
            #endregion

            // Device flags become one character each in the order PC, mobile, Weixin, App, e.g.
            // "0010" for Weixin only.
            inst.LastDevStatus = (inst.IsPc ? "1" : "0") + (inst.IsMobile ? "1" : "0") + (inst.IsWeixin ? "1" : "0") + (inst.IsApp ? "1" : "0");

            #region 初始化栏目数据
            // Names and values match by position; MinNumbers, MaxNumbers, AnswerIds, Score and
            // Name are specific to questionnaire types.
            Factory.FieldCollect fieldNames = new Factory.FieldCollect("NavigateId", "DeviceP", "DeviceM", "DeviceW", "DeviceApp", "LastDevStatus", "ParentId", "HasChild", "Hierarchy", "ParentIDList", "isOpenChecked", "AuditBrowsePage",
                "IsMust", "IsHide", "HtmlSaveDirectory", "HtmlFileName", "MinNumbers", "MaxNumbers", "AnswerIds", "Score", "Name");
            // Name (the device edited) also goes on the master row, where 统计 and the import's list read it.
            Factory.FieldValueCollect fieldValues = new Factory.FieldValueCollect(
                inst.NavigateId, inst.IsPc, inst.IsMobile, inst.IsWeixin, inst.IsApp, inst.LastDevStatus, inst.ParentId, inst.HasChild, inst.Hierarchy, inst.ParentIDList, inst.IsOpenChecked, inst.AuditBrowsePage,
                inst.IsMust, inst.IsHide, inst.HtmlSaveDirectory, inst.HtmlFileName, inst.MinNumbers, inst.MaxNumbers, inst.AnswerIds, inst.Score, inst.GetPropertyToString("Name"));
            #endregion

            #region 入库
            // The factory is opened with true here, whereas the news and link collections pass
            // false.
            if (!this.OpenFactory(true))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1);
                return null;
            }

            try
            {
                // Insert returns the new id; an id below 1 is treated as failure.
                inst.ID = Factory.Insert(this.TableName, fieldNames, fieldValues);
                if (inst.ID < 1)
                {
                    this.CloseFactory(true);
                    erMsg = SitePublicFunction.BuildReturnMsg(1);
                    return null;
                }

                // Runs only after the insert has produced an id; a failure resets ID to 0.
                if (!inst.SaveDeviceData(out erMsg))
                {
                    inst.ID = 0;
                    this.CloseFactory(true);
                    return null;
                }

                // The parent is synchronised last; its failure closes the factory with true but
                // leaves the inserted id on the instance.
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
            // Reached only when the insert, the device save and the parent sync all succeeded.
            this.CloseFactory(false);
            #endregion

            SolteVex.Site.Business.Query.QueryCacheProxy.Update(inst);
            return inst;
        }
        #endregion
    }
}
