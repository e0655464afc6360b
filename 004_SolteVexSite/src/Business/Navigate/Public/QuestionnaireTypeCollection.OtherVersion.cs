/*
 * Adds a questionnaire column record. It checks the object, inserts it as one row, saves its
 * per-device data and updates its parent, all through one opened factory. The query cache is
 * refreshed only when every step succeeded. Each failure returns null with the reason in erMsg
 * after closing the factory with true; only the success path closes it with false.
 */
using System;
using Shove._Web;
using Shove;
using Shove.DatabaseFactory;
using static Shove.DatabaseFactory.Factory;
using SolteVex.Site.Service.Base;
using SolteVex.Site.Cache;
using SolteVex.Site.Business;
using SolteVex.Site.Business.Navigate.Base;
using SolteVex.Site.Business.Query;
using System.Runtime.Remoting.Messaging;

namespace SolteVex.Site.Business.Navigate.Public
{
    /// <summary>
    /// 问卷投票栏目集合
    /// </summary>
    public class QuestionnaireTypeCollection : TypeCollection, ITypeCollection
    {
        #region 构造及站消息函数

        /// <summary>
        /// 初始化问卷投票栏目集合类
        /// </summary>
        protected QuestionnaireTypeCollection()
            :
            base()
        {
            // Binds every instance made through Create to QuestionnaireType's table id.
            TableID = QuestionnaireType.TableID;
        }

        /// <summary>
        /// 创建类型集合对象
        /// </summary>
        /// <returns>返回类型集合对象</returns>
        public static QuestionnaireTypeCollection Create()
        {
            return new QuestionnaireTypeCollection();
        }

        #endregion

        #region 函数

        /// <summary>
        /// 插入类
        /// </summary>
        public IDataType Add(IDataType obj, out string erMsg)
        {
            erMsg = string.Empty;
            // obj must be a QuestionnaireType. When VerifyAdd fails, nothing is opened and erMsg
            // keeps VerifyAdd's own message.
            QuestionnaireType uObj = obj as QuestionnaireType;
            if (!uObj.VerifyAdd(out erMsg))
            {
                return null;
            }

            // Four flags in the fixed order PC, mobile, Weixin, app, each 1 or 0. For example, PC
            // and Weixin only gives "1010".
            uObj.LastDevStatus = (uObj.IsPc ? "1" : "0") + (uObj.IsMobile ? "1" : "0") + (uObj.IsWeixin ? "1" : "0") + (uObj.IsApp ? "1" : "0");

            // Names and values pair by position, so a new field needs its value at the same place
            // in the next list. DeviceP to DeviceApp take the IsPc to IsApp flags.
            FieldCollect field = new FieldCollect("NavigateId", "DeviceP", "DeviceM", "DeviceW", "DeviceApp", "LastDevStatus", "ParentId", "HasChild", "Hierarchy", "ParentIDList", "isOpenChecked", "AuditBrowsePage", "IsMust", "IsHide", "HtmlSaveDirectory", "HtmlFileName", "MinNumbers", "MaxNumbers", "AnswerIds", "Score");
            FieldValueCollect value = new FieldValueCollect(uObj.NavigateId, uObj.IsPc, uObj.IsMobile, uObj.IsWeixin, uObj.IsApp, uObj.LastDevStatus, uObj.ParentId, uObj.HasChild, uObj.Hierarchy, uObj.ParentIDList, uObj.IsOpenChecked, uObj.AuditBrowsePage, uObj.IsMust, uObj.IsHide, uObj.HtmlSaveDirectory, uObj.HtmlFileName, uObj.MinNumbers, uObj.MaxNumbers, uObj.AnswerIds, uObj.Score);



            #region 写入数据库

            if (OpenFactory(false))
            {
                try
                {
                    uObj.ID = Factory.Insert(TableName, field, value);
                    // An id below 1 counts as a failed insert and is reported with the same
                    // message as a failed connection.
                    if (uObj.ID < 1)
                    {
                        CloseFactory(true);
                        erMsg = SitePublicFunction.BuildReturnMsg((int)SitePublicEnum.ReturnAttribute.DataBaseCannotConnect);
                        return null;
                    }
                }
                catch (Exception Exp)
                {
                    CloseFactory(true);
                    erMsg = Exp.Message;
                    SitePublicFunction.RecordError(Exp);
                    return null;
                }

                if (!uObj.SaveDeviceData(out erMsg))
                {
                    // Clears the id so the returned state no longer carries the id of the row
                    // inserted above.
                    uObj.ID = 0;
                    CloseFactory(true);
                    return null;
                }

                // 更新父栏目的有子栏目
                // 
                if (!uObj.SyncParent(out erMsg))
                {
                    CloseFactory(true);
                    return null;
                }
                // The cache is updated only after this successful close, so it never receives an
                // object whose later steps failed.
                CloseFactory(false);

                QueryCacheProxy.Update(uObj);
                return uObj;
            }
            else
            {
                erMsg = SitePublicFunction.BuildReturnMsg((int)SitePublicEnum.ReturnAttribute.DataBaseCannotConnect);
                return null;
            }
            #endregion
        }
        #endregion
    }
}
