/*
 * Defines two channel data types, questionnaire (table 58) and order (table 30). Each loads its
 * row by id or from a given row, builds lists through ServiceFactoryCreator, and finds the current
 * item from the request query string. The questionnaire type adds four fields, reads them in its
 * Init override after the base fields, and overrides Update. That Update writes the master row,
 * then device content, device data and the parent sync in that order, and passes audit and parent
 * changes down to its children. The order type adds no fields and keeps the base Init and Update.
 * Dispose on either type only marks the object as disposed.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Web;
using System.Web.Caching;

using Shove;
using Shove.DatabaseFactory;
using SolteVex.Site.Business.Navigate.Base;
using SolteVex.Site.Cache;

using SolteVex.Site.Service.Base;
using SolteVex.Site.Service;
using System.IO;
using FieldCollect = Shove.DatabaseFactory.Factory.FieldCollect;
using FieldValueCollect = Shove.DatabaseFactory.Factory.FieldValueCollect;
using IService = SolteVex.Site.Business.Navigate.Base.IService;


namespace SolteVex.Site.Business.Navigate.Public
{
    /// <summary>
    /// 调查问卷
    /// </summary>
    public class QuestionnaireType : DataType, IDisposable
    {
        #region 属性
        /// <summary>
        /// Each constructor copies this static id into base.TableID so the inherited factory
        /// helpers target table 58. The list builders pass the static value directly.
        /// </summary>
        public static long TableID = 58L;

        /// <summary>
        /// Hides the base QueryFields, so rows loaded by id and by the list builders carry these
        /// columns. Init reads MinNumbers, MaxNumbers, AnswerIds and Score, so removing any of
        /// those four from this list makes Init throw.
        /// </summary>
        public new static string[] QueryFields = new string[] { 
            
                "Id",
                "NavigateId",
                "DeviceP",
                "DeviceM",
                "DeviceW",
                "DeviceApp",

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
                "LastDevStatus",
                "MinNumbers",
                "MaxNumbers",
                "AnswerIds",
                "Score"
        };

        /// <summary>
        /// 最小人数配置
        /// </summary>
        public int MinNumbers { get; set; }
        /// <summary>
        /// 最大人数配置
        /// </summary>
        public int MaxNumbers { get; set; }
        /// <summary>
        /// 答题选择ID
        /// </summary>
        public string AnswerIds { get; set; }
        /// <summary>
        /// 积分
        /// </summary>
        public long Score { get; set; }


        #endregion

        #region 初始化
        /// <summary>
        /// The only state disposal touches. Nothing else is released, so a second Dispose or the
        /// finalizer returns at once.
        /// </summary>
        private bool isDispose = false;

        #region 构造

        protected QuestionnaireType()
            : this(-1)
        {
        }

        /// <summary>
        /// Loads one row by id. A non-positive id or a failed open sets ID to -1. An exception or a
        /// missing row returns without calling Init, so callers should test ID &lt; 1 rather than
        /// null.
        /// </summary>
        protected QuestionnaireType(long id)
        {
            base.TableID = QuestionnaireType.TableID;

            if (id <= 0 || !OpenFactory(false))
            {
                ID = -1;
                return;
            }
            DataTable dt = null;
            try
            {
                dt = Factory.Open(TableName, new FieldCollect(QueryFields), "Id=" + id, string.Empty, 0, 0);
            }
            catch (Exception ex)
            {
                CloseFactory(true);
                SitePublicFunction.RecordError(ex);
                return;
            }
            CloseFactory(false);
            if ((dt == null) || (dt.Rows.Count == 0))
                return;
            Init(dt.Rows[0]);
            dt.Dispose();
        }

        /// <summary>
        /// Builds from a row the caller already fetched. A null row gives ID -1 through Init.
        /// </summary>
        protected QuestionnaireType(DataRow rowInfo)
        {
            base.TableID = QuestionnaireType.TableID;
            Init(rowInfo);
        }

        /// <summary>
        /// Base fields are filled first, then the four questionnaire fields. Numbers that fail to
        /// parse become 0, and a DBNull AnswerIds cell becomes an empty string.
        /// </summary>
        protected override void Init(DataRow rowInfo)
        {
            if (rowInfo == null)
            {
                ID = -1;
                return;
            }

            base.Init(rowInfo);

            MinNumbers = _Convert.StrToInt(rowInfo["MinNumbers"].ToString(), 0);
            MaxNumbers = _Convert.StrToInt(rowInfo["MaxNumbers"].ToString(), 0);
            AnswerIds = rowInfo["AnswerIds"].ToString();
            Score = _Convert.StrToLong(rowInfo["Score"].ToString(), 0);
        }

        #endregion

        #region 函数
        public static QuestionnaireType Create()
        {
            return new QuestionnaireType();
        }

        /// <summary>
        /// 按ID创建
        /// </summary>
        /// <param name="id">id标识</param>
        public static QuestionnaireType Create(long id)
        {
            // Goes through ServiceFactoryCreator with the 栏目调查问卷类型 cache time instead of calling
            // the constructor.
            QuestionnaireType ret = 
                ServiceFactoryCreator.Create<QuestionnaireType>(id, (int)SitePublicEnum.DataCacheTime.栏目调查问卷类型);
            return ret;
        }

        /// <summary>
        /// 按多个id创建
        /// </summary>
        /// <param name="ids">表示id</param>
        /// <returns>该类集合列表</returns>
        public static List<IDataType> Create(long[] ids)
        {
            // Both list builders use the same table and columns and differ only in the element
            // type of the returned list.
            return ServiceFactoryCreator.Create<QuestionnaireType, IDataType>(TableID, ids, QuestionnaireType.QueryFields);
        }

        public static List<IService> CreateGeneral(long[] ids)
        {
            return ServiceFactoryCreator.Create<QuestionnaireType, IService>(TableID, ids,
                     QuestionnaireType.QueryFields);
        }

        /// <summary>
        /// 按数据行创建
        /// </summary>
        /// <param name="rowInfo">数据行</param>
        public static QuestionnaireType Create(DataRow rowInfo)
        {
            QuestionnaireType ret = 
                ServiceFactoryCreator.Create<QuestionnaireType>(rowInfo, (int)SitePublicEnum.DataCacheTime.栏目调查问卷类型);
            return ret;
        }

        ~QuestionnaireType()
        {
            _Dispose();
        }

        public void Dispose()
        {
            _Dispose();
            GC.SuppressFinalize(this);
        }

        private void _Dispose()
        {
            if (this.isDispose) return;
            this.isDispose = true;
        }
        #endregion

        #endregion

        #region 更新
        // 类别管理's 编辑 saves through DataType.Update(out), which writes none of a question's own fields.
        public override bool Update(out string erMsg)
        {
            // Defaults to clearing the cache after a successful save.
            return Update(true, out erMsg);
        }

        /// <summary>
        /// Saves the master row, then UpdateDeviceContent, SaveDeviceData and SyncParent, all
        /// within one open factory. Any failure closes it with true and returns false with erMsg
        /// from the failing step. The cache is cleared only after the final close with false, and
        /// only when isClearCache is true.
        /// </summary>
        public override bool Update(bool isClearCache, out string erMsg)
        {

            erMsg = string.Empty;
            if (!VerifyUpdate(out erMsg))
                return false;

            // These 21 column names pair by position with the 21 values below. IsPc, IsMobile,
            // IsWeixin and IsApp map to DeviceP, DeviceM, DeviceW and DeviceApp.
            FieldCollect fc = new FieldCollect(new string[]
            {
                "NavigateId",

                "DeviceP",
                "DeviceM",
                "DeviceW",
                "DeviceApp",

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
                "LastDevStatus",
                "MinNumbers",
                "MaxNumbers",
                "AnswerIds",
                "Score",
                "Name"
            });

            FieldValueCollect vc = new FieldValueCollect(new object[]
            {
                NavigateId,

                IsPc,
                IsMobile,
                IsWeixin,
                IsApp,

                ParentId,
                HasChild,
                Hierarchy,
                ParentIDList,
                IsOpenChecked, 
                AuditBrowsePage, 

                IsMust,
                IsHide ,
                HtmlSaveDirectory,
                HtmlFileName,
                LastDevStatus,

                MinNumbers, 
                MaxNumbers, 
                AnswerIds, 
                Score,
                // the name (the device edited) also on the master row, where 统计 reads it
                GetPropertyToString("Name")
            });

            if (!OpenFactory(true))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1);
                return false;
            }
            try
            {
                // Zero affected rows, for example an ID with no row, counts as failure just like
                // an exception does.
                if (Factory.Update(TableName, fc, vc, "Id=" + ID) < 1)
                {
                    erMsg = SitePublicFunction.BuildReturnMsg(1);
                    CloseFactory(true);
                    return false;
                }
            }
            catch (Exception ex)
            {
                // After an exception, the cache entry keyed "QuestionnaireType." plus the ID is
                // removed.
                CloseFactory(true);
                CacheData.Remove(string.Concat("QuestionnaireType.", this.ID));
                erMsg = ex.Message;
                SitePublicFunction.BuildReturnMsg(ex.Message);
                return false;
            }
            // These steps run before the factory closes, inside the same open-with-true span as
            // the master update.
            if (!UpdateDeviceContent(out erMsg))
            {
                CloseFactory(true);
                return false;
            }

            if (!SaveDeviceData(out erMsg))
            {
                CloseFactory(true);
                return false;
            }
            if (!SyncParent(out erMsg))
            {
                CloseFactory(true);
                return false;
            }
             

            // When the audit setting or the parent changed, each child has its parent reset and
            // gets this item's IsOpenChecked and AuditBrowsePage. It then saves through its own
            // Update, which can cascade further down. A QuestionnaireType child re-enters this
            // method with isClearCache true. The first child failure aborts the whole save.
            if (this.isChangedAudit || this.isChangedParentId)
            {
                if (Childrens.Count > 0)
                {
                    foreach (IDataType item in Childrens)
                    {
                        DataType sitem = item as DataType;
                        sitem.ResetParent();
                        sitem.IsOpenChecked = IsOpenChecked;
                        sitem.AuditBrowsePage = AuditBrowsePage;
                        if (!sitem.Update(out erMsg))
                        {
                            CloseFactory(true);
                            return false;
                        }
                    }
                }
            }
            CloseFactory(false);
            // Callers that pass false must clear the cache themselves.
            if (isClearCache)
            {
                ClearCache();
            }
            return true;
        }
        #endregion

        #region 读取当前的
        /// <summary>
        /// 读取当前栏目
        /// </summary>
        public static QuestionnaireType Current()
        {
            return Current("Id");
        }

        /// <summary>
        /// 读取当前栏目
        /// </summary>
        public static QuestionnaireType Current(string urlQuestionnaireParam)
        {
            // Needs an active HTTP request. A missing or non-numeric parameter parses to -1. For
            // "?Id=abc" the error is reported and Create(-1) is returned. For an id with no row,
            // the error is reported but that object is still returned, so callers must check ID.
            long ID = _Convert.StrToLong(HttpContext.Current.Request.QueryString[urlQuestionnaireParam], -1);
            if (ID <= 0)
            {
                SitePublicFunction.SysError(new Exception("无效的调查问卷URL参数:" + urlQuestionnaireParam));
                return QuestionnaireType.Create(-1);
            }
            QuestionnaireType udtCurrent = QuestionnaireType.Create(ID);
            if (udtCurrent.ID < 1)
            {
                SitePublicFunction.SysError(new Exception("无效的调查问卷栏目:" + urlQuestionnaireParam));
            }
            return udtCurrent;
        }


        #endregion

    }

    /// <summary>
    /// 订单
    /// </summary>
    public class OrderType : DataType, IDisposable
    {
        #region 属性
        /// <summary>
        /// Each constructor copies this static id into base.TableID. RebuildContion lists 30 among
        /// the tables it rewrites.
        /// </summary>
        public static long TableID = 30L;

        /// <summary>
        /// Holds only the shared DataType columns. OrderType has no Init override, so the base Init
        /// reads these rows.
        /// </summary>
        public new static string[] QueryFields = new string[] { 
            
                "Id",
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

        #endregion

        #region 初始化
        private bool isDispose = false;

        #region 构造

        protected OrderType()
            : this(-1)
        {
        }

        /// <summary>
        /// Same loading rules as the questionnaire id constructor: ID is -1 for a non-positive id
        /// or a failed open, and Init is skipped on an exception or a missing row.
        /// </summary>
        protected OrderType(long id)
        {
            base.TableID = OrderType.TableID;

            if (id <= 0 || !OpenFactory(false))
            {
                ID = -1;
                return;
            }
            DataTable dt = null;
            try
            {
                dt = Factory.Open(TableName, new FieldCollect(QueryFields), "Id=" + id, string.Empty, 0, 0);
            }
            catch (Exception ex)
            {
                CloseFactory(true);
                SitePublicFunction.RecordError(ex);
                return;
            }
            CloseFactory(false);
            if ((dt == null) || (dt.Rows.Count == 0))
                return;
            Init(dt.Rows[0]);
            dt.Dispose();
        }

        protected OrderType(DataRow rowInfo)
        {
            base.TableID = OrderType.TableID;
            Init(rowInfo);
        }

        #endregion

        #region 函数
        public static OrderType Create()
        {
            return new OrderType();
        }

        /// <summary>
        /// 按ID创建
        /// </summary>
        /// <param name="id">id标识</param>
        public static OrderType Create(long id)
        {
            // Uses the 栏目订单类型 cache time.
            return ServiceFactoryCreator.Create<OrderType>(id, (int)SitePublicEnum.DataCacheTime.栏目订单类型);
        }

        /// <summary>
        /// 按多个id创建
        /// </summary>
        /// <param name="ids">表示id</param>
        /// <returns>该类集合列表</returns>
        public static List<IDataType> Create(long[] ids)
        {
            return ServiceFactoryCreator.Create<OrderType, IDataType>(TableID, ids, OrderType.QueryFields);
        }

        public static List<IService> CreateGeneral(long[] ids)
        {
            return ServiceFactoryCreator.Create<OrderType, IService>(TableID, ids,
                     OrderType.QueryFields);
        }

        /// <summary>
        /// 按数据行创建
        /// </summary>
        /// <param name="rowInfo">数据行</param>
        public static OrderType Create(DataRow rowInfo)
        {
            return ServiceFactoryCreator.Create<OrderType>(rowInfo, (int)SitePublicEnum.DataCacheTime.栏目订单类型);
        }

        ~OrderType()
        {
            _Dispose();
        }

        public void Dispose()
        {
            _Dispose();
            GC.SuppressFinalize(this);
        }

        private void _Dispose()
        {
            if (this.isDispose) return;
            this.isDispose = true;
        }
        #endregion

        #endregion

        #region 读取当前的
        /// <summary>
        /// 读取当前栏目
        /// </summary>
        public static OrderType Current()
        {
            return Current("Id");
        }

        /// <summary>
        /// 读取当前栏目
        /// </summary>
        public static OrderType Current(string urlOrderParam)
        {
            // Same flow as QuestionnaireType.Current. A missing or non-numeric parameter gives -1,
            // and an OrderType with ID below 1 is still returned after the error is reported.
            long ID = _Convert.StrToLong(HttpContext.Current.Request.QueryString[urlOrderParam], -1);
            if (ID <= 0)
            {
                SitePublicFunction.SysError(new Exception("无效的URL参数:" + urlOrderParam));
                return OrderType.Create(-1);
            }
            OrderType udtCurrent = OrderType.Create(ID);
            if (udtCurrent.ID < 1)
            {
                SitePublicFunction.SysError(new Exception("无效的订单栏目:" + urlOrderParam));
            }
            return udtCurrent;
        }


        #endregion
    }
}
