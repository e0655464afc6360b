/*
 * Defines questionnaire content records in table 57, adding Name and Score to the shared
 * DataContent fields. Instances come from the static Create overloads, which go through
 * ServiceFactoryCreator passing 120, or from Current, which reads the record ID from the request
 * query string. The protected ID constructor loads one row with QueryFields and passes it to Init.
 * Init lets the base fill the shared columns before reading Name and Score. Update writes shared
 * and questionnaire columns in one UPDATE keyed by Id and clears the query cache when asked.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Web;

using Shove;
using SolteVex.Site.Service.Base;
using SolteVex.Site.Business.Navigate.Base;
using SolteVex.Site.Business.Query;
using SolteVex.Site.Cache;
using SolteVex.Site.Log;

namespace SolteVex.Site.Business.Navigate.Public
{
    /// <summary>
    /// 问卷调查数据管理：Questionnaire(问卷调查)
    /// </summary>
    public class Questionnaire : DataContent, IDisposable
    {
        #region Property
        /// <summary>
        /// 编号：TableRelation.Id=57
        /// </summary>
        public static long TableID = 57;

        /// <summary>
        /// Every column read by Init, in the base and here, must be listed, because rows loaded
        /// with these fields go straight to Init.
        /// </summary>
        public static string[] QueryFields = new string[]{
            "Id","DateTime","IsAudited","ReleVirtualType","HtmlFileName","UpdateHTML","HtmlSaveDirectory","LastDevStatus"
    ,"DeviceP"
    ,"DeviceM"
    ,"DeviceW"
    ,"DeviceApp"
    ,"Name"
    ,"Score"
        };

        public string Name { get; set; }
        public int Score { get; set; }
        #endregion
        #region Method
        public static Questionnaire Create()
        {
            // An ID of -1 skips the database and yields an empty record with ID -1, as VerifyAdd
            // expects.
            return new Questionnaire(-1);
        }
        /// <summary>
        /// 创建Questionnaire(使用了对象缓存,线程安全)
        /// </summary>
        public static Questionnaire Create(long id)
        {
            return ServiceFactoryCreator.Create<Questionnaire>(id, 120);
        }
        /// <summary>
        /// 创建Questionnaire(使用了对象缓存,线程安全)
        /// </summary>
        public static Questionnaire Create(DataRow rowInfo)
        {
            return ServiceFactoryCreator.Create<Questionnaire>(rowInfo, 120);
        }
        /// <summary>
        /// 指定ids创建Questionnaire
        /// </summary>
        public static List<IDataContent> Create(long[] ids)
        {
            // Batch creation passes TableID and QueryFields so each loaded row carries the columns
            // Init reads.
            return ServiceFactoryCreator.Create<Questionnaire, IDataContent>(TableID, ids, QueryFields);
        }
        /// <summary>
        /// 指定ids创建Questionnaire
        /// </summary>
        public static List<SolteVex.Site.Business.Navigate.Base.IService> CreateGeneral(long[] ids)
        {
            return ServiceFactoryCreator.Create<Questionnaire, SolteVex.Site.Business.Navigate.Base.IService>(TableID, ids, QueryFields);
        }
        protected Questionnaire(long id)
        {
            // Set before anything else, since the base resolves the extension class from TableID.
            base.TableID = TableID;
            // A non-positive ID or a factory that cannot be opened both leave an empty record with
            // ID -1.
            if (id <= 0 || !base.OpenFactory(false))
            {
                base.ID = -1;
                return;
            }
            DataTable dataTable = null;
            try
            {
                dataTable = base.Factory.Open(base.TableName, new Shove.DatabaseFactory.Factory.FieldCollect(QueryFields),
                        "Id=" + id,
                        string.Empty, 0, 0);
            }
            catch (Exception exp)
            {
                // Query errors are logged and leave the object's fields unfilled.
                base.CloseFactory(true);
                SitePublicFunction.RecordError(exp);
                return;
            }
            base.CloseFactory(false);
            // With no matching row, all fields keep their defaults.
            if (dataTable == null || dataTable.Rows.Count == 0)
            {
                return;
            }
            this.Init(dataTable.Rows[0]);
            dataTable.Dispose();
        }
        protected Questionnaire(DataRow rowInfo)
        {
            base.TableID = TableID;
            this.Init(rowInfo);
        }
        protected override void Init(DataRow rowInfo)
        {
            // Checked here too because Name and Score are read from the row after base.Init
            // returns.
            if (rowInfo == null)
            {
                base.ID = -1;
                return;
            }
            base.Init(rowInfo);
            this.Name = rowInfo["Name"].ToString();
            this.Score = Shove._Convert.StrToInt(rowInfo["Score"].ToString(), 0);
        }
        #region Dispose
        /// <summary>
        /// 析构时释放资源
        /// </summary>
        ~Questionnaire()
        {
            this._Dispose();
        }
        public void Dispose()
        {
            this._Dispose();
            GC.SuppressFinalize(this);
        }
        private bool isDispose = false;
        /// <summary>
        /// Only sets a flag. The guard makes repeated calls from Dispose and the finalizer do
        /// nothing.
        /// </summary>
        private void _Dispose()
        {
            if (this.isDispose)
            {
                return;
            }
            this.isDispose = true;
        }
        #endregion
        /// <summary>
        /// 保存(添加或更新)表数据和扩展数据(线程安全)
        /// </summary>
        public override bool Update(bool isClearCache, out string erMsg)
        {
            erMsg = string.Empty;
            if (!this.VerifyUpdate(out erMsg))
            {
                return false;
            }
            // Same positional pairing as the base Update, with Name and Score inserted after
            // LastDevStatus in both arrays.
            string[] _fsLoadFieldsUni = new string[] {
                "DateTime","IsAudited","ReleVirtualType","HtmlFileName","UpdateHTML","HtmlSaveDirectory","LastDevStatus","Name","Score"
    ,"DeviceP"
    ,"DeviceM"
    ,"DeviceW"
    ,"DeviceApp"
};
            Shove.DatabaseFactory.Factory.FieldCollect _fsUni = new Shove.DatabaseFactory.Factory.FieldCollect(_fsLoadFieldsUni);
            object[] _fsGenera2 = new object[] {
                SitePublicFunction.FormatDateTimeToString(this.DateTime),this.IsAudited,this.ReleVirtualType,this.HtmlFileName,this.UpdateHTML,this.HtmlSaveDirectory,this.LastDevStatus,this.Name,this.Score
    ,this.IsPc
    ,this.IsMobile
    ,this.IsWeixin
    ,this.IsApp
};
            Shove.DatabaseFactory.Factory.FieldValueCollect _fvsUni = new Shove.DatabaseFactory.Factory.FieldValueCollect(_fsGenera2);
            if (!base.OpenFactory(true))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1);
                return false;
            }
            long uniValue = -1L;
            try
            {
                uniValue = this.Factory.Update(base.TableName, _fsUni, _fvsUni, "Id=" + base.ID);
            }
            catch (Exception exp)
            {
                base.CloseFactory(true);
                // Evicts the cached copy under the key "Questionnaire." plus ID.
                CacheData.Remove("Questionnaire." + this.ID);
                erMsg = exp.Message;
                SitePublicFunction.BuildReturnMsg(exp.Message);
                return false;
            }
            // Zero rows updated counts as failure with an empty erMsg.
            if (uniValue < 1)
            {
                base.CloseFactory(true);
                return false;
            }
            base.CloseFactory(false);
            if (isClearCache)
            {
                this.ClearCache();
            }
            return true;
        }
        /// <summary>
        /// 指定默认问卷调查查询参数创建Questionnaire对象(线程安全)
        /// </summary>
        /// <returns></returns>
        public static Questionnaire Current()
        {
            return Questionnaire.Current("Id");
        }
        /// <summary>
        /// 当前页面内创建Questionnaire(线程安全)
        /// </summary>
        public static Questionnaire Current(string urlQuestionnaireParam)
        {
            // A missing or non-numeric parameter parses as -1. It is reported through SysError,
            // and an empty record is returned instead.
            long noId = Shove._Convert.StrToLong(HttpContext.Current.Request.QueryString[urlQuestionnaireParam], -1L);
            if (noId <= 0L)
            {
                SitePublicFunction.SysError(new Exception("无效的调查问卷URL参数:" + urlQuestionnaireParam));
                return Questionnaire.Create(-1L);
            }
            Questionnaire q = Questionnaire.Create(noId);
            // An ID that loads no row is reported, but the object is still returned to the caller.
            if (q.ID < 1L)
            {
                SitePublicFunction.SysError(new Exception("无效的调查问卷栏目:" + urlQuestionnaireParam));
            }
            return q;
        }
        #endregion
    }
}
