/*
 * Defines the questionnaire content type, which adds Name and Score to the columns DataContent
 * handles. Instances come from static Create overloads: an empty object with ID -1, or objects
 * built through ServiceFactoryCreator from an ID, a DataRow or an array of IDs, each reading the
 * QueryFields columns. The ID constructor opens the factory, reads one row and passes it to Init,
 * which fills the shared columns through the base Init before reading Name and Score. Update
 * writes the shared and questionnaire columns, then device data. Current loads the questionnaire
 * whose ID is named by a URL query parameter.
 */
using System;
using System.Collections.Generic;
using SolteVex.Site.Service.Base;
using SolteVex.Site.Cache;
using SolteVex.Site.Business.Navigate.Base;
using System.Data;
using static Shove.DatabaseFactory.Factory;
using Shove;
using System.Web;
namespace SolteVex.Site.Business.Navigate.Public
{
    public class Questionnaire : DataContent, IDisposable
    {
        #region 成员
        /// <summary>
        /// Set by the first _Dispose call; disposing changes nothing else in this class.
        /// </summary>
        private bool isDispose = false;
        /// <summary>
        /// Public, static and writable. Each constructor copies it into base.TableID, which
        /// DataContent uses to find the extension class and the extend table.
        /// </summary>
        public static long TableID = 57;
        #endregion

        #region 属性
        public string Name
        {
            get;
            set;
        }

        public int Score
        {
            get;
            set;
        }
        #endregion

        #region 构造函数
        /// <summary>
        /// 读取一个调查问卷对象(该对象不会被缓存)
        /// </summary>
        public static Questionnaire Create()
        {
            // Never read from the database. ID -1 makes VerifyUpdate refuse the object and
            // VerifyAdd accept it.
            return new Questionnaire(-1);
        }

        /// <summary>
        /// 从数据库中读取该调查问卷
        /// </summary>
        /// <param name="id">
        /// 调查问卷的ID
        /// </param>
        /// <returns>
        /// 返回一个调查问卷对象
        /// </returns>
        public static Questionnaire Create(long id)
        {
            // Goes through ServiceFactoryCreator with the questionnaire cache-time setting instead
            // of calling the constructor directly.
            return ServiceFactoryCreator.Create<Questionnaire>(id, (int)SitePublicEnum.DataCacheTime.栏目调查问卷);
        }

        /// <summary>
        /// 根据传入的数据集构造一个调查问卷类
        /// </summary>
        /// <param name="rowInfo">包含调查问卷信息的数据集</param>
        /// <returns>
        /// 调查问卷类
        /// </returns>
        public static Questionnaire Create(DataRow rowInfo)
        {
            return ServiceFactoryCreator.Create<Questionnaire>(rowInfo, (int)SitePublicEnum.DataCacheTime.栏目调查问卷);
        }

        /// <param name="ids">ID数组</param>
        /// <returns>List</returns>
        public static List<IDataContent> Create(long[] ids)
        {
            // Loads several questionnaires at once with the QueryFields columns, typed as
            // IDataContent; CreateGeneral returns the same items typed as IService.
            return ServiceFactoryCreator.Create<Questionnaire, IDataContent>(TableID, ids, QueryFields);
        }

        /// <param name="ids">ID数组</param>
        /// <returns>List</returns>
        public static List<Base.IService> CreateGeneral(long[] ids)
        {
            return ServiceFactoryCreator.Create<Questionnaire, Base.IService>(TableID, ids, QueryFields);
        }

        /// <summary>
        /// 调查问卷的构造函数
        /// </summary>
        /// <param name="id">
        /// 调查问卷ID
        /// </param>
        protected Questionnaire(long id)
        {
            // Set first, before anything reads TableName or the device extensions, because both
            // depend on TableID.
            base.TableID = TableID;

            //忽略ID非法的情况
            if (id <= 0)
            {
                // An ID of 0 or less skips the database and marks the object invalid.
                this.ID = -1;
                return;
            }

            //打开数据库连接失败
            if (this.OpenFactory(false) == false)
            {
                this.ID = -1;
                return;
            }

            //保存查询出的数据集
            DataTable dt = null;

            // Reads the QueryFields columns of the row with this Id. An exception is recorded and
            // the constructor returns before Init, so no column values are loaded.
            try
            {
                //读取当前ID的调查问卷信息集
                dt = this.Factory.Open(this.TableName, new FieldCollect(QueryFields), "Id=" + id, string.Empty, 0, 0);
            }
            catch (Exception er)
            {
                this.CloseFactory(true);
                SitePublicFunction.RecordError(er);
                return;
            }
            this.CloseFactory(false);

            // When no row matches, Init is skipped as well. Current then rejects the object if its
            // ID is below 1.
            if (dt == null || dt.Rows.Count == 0)
            {
                return;
            }

            //从数据集中初始化程序的各属性值
            this.Init(dt.Rows[0]);
            dt.Dispose();
        }

        /// <summary>
        /// 调查问卷的构造函数
        /// </summary>
        /// <param name="rowInfo">包含调查问卷信息的数据集</param>
        protected Questionnaire(DataRow rowInfo)
        {
            base.TableID = TableID;
            //从数据集中初始化程序的各属性值
            this.Init(rowInfo);
        }
        #endregion

        #region 类方法
        /// <summary>
        /// 初始化调查问卷
        /// </summary>
        /// <param name="rowInfo">包含调查问卷信息的数据集</param>
        protected override void Init(DataRow rowInfo)
        {
            if (rowInfo == null)
            {
                this.ID = -1;
                return;
            }

            // The base Init runs first for the shared columns. Name and Score are then read from
            // the row, with Score falling back to 0 when it is empty or not a number.
            base.Init(rowInfo);

            this.Name = rowInfo["Name"].ToString();
            this.Score = _Convert.StrToInt(rowInfo["Score"].ToString(), 0);
        }

        /// <summary>
        /// 析构函数
        /// </summary>
        ~Questionnaire()
        {
            // The finalizer and Dispose both go through _Dispose, whose flag makes repeated calls
            // do nothing.
            this._Dispose();
        }

        /// <summary>
        /// 重载Dispose,以清理托管对象和非托管对象
        /// </summary>
        public void Dispose()
        {
            this._Dispose();
            // Dispose also suppresses the finalizer, so _Dispose is not reached a second time
            // through finalization.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Dispose方法的实现
        /// </summary>
        private void _Dispose()
        {
            if (isDispose)
                return;
            isDispose = true;
        }

        /// <summary>
        /// 更改调查问卷内容
        /// </summary>
        /// <param name="erMsg">出错信息</param>
        /// <returns>true:更改成功 false:更改失败</returns>
        public override bool Update(out string erMsg)
        {
            erMsg = string.Empty;

            // Same flow as DataContent.Update, with Name and Score added to the main row.
            if (this.VerifyUpdate(out erMsg) == false)
            {
                return false;
            }

            // Names and values are paired by position, as in the base Update. TypeId and Order (the
            // device edited) also go on the main row, as QuestionnaireCollection.Add writes them.
            FieldCollect fieldCollect = new FieldCollect(new string[] 
            {
                "DateTime",
                "IsAudited",
                "ReleVirtualType",
                "HtmlFileName",
                "UpdateHTML",
                "HtmlSaveDirectory",
                "LastDevStatus",

                "Name",
                "Score",
                "TypeId",
                "Order",

                "DeviceP",
                "DeviceM",
                "DeviceW",
                "DeviceApp"

            });

            // Each value sits at the index of its column name above; "Order" is read through
            // GetPropertyToInteger rather than from a field of this class.
            FieldValueCollect valueCollect = new FieldValueCollect(new object[] 
            {
                SitePublicFunction.FormatDateTimeToString(this.DateTime),
                this.IsAudited,
                this.ReleVirtualType,
                this.HtmlFileName,
                this.UpdateHTML,
                this.HtmlSaveDirectory,
                this.LastDevStatus,

                this.Name,
                this.Score,
                this.TypeId,
                this.GetPropertyToInteger("Order"),

                this.IsPc,

                this.IsMobile,
                this.IsWeixin,
                this.IsApp
            });

            if (this.OpenFactory(true) == false)
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1);
                return false;
            }

            long result = -1;

            try
            {
                result = this.Factory.Update(this.TableName, fieldCollect, valueCollect, "Id=" + this.ID);
            }
            catch (Exception er)
            {
                // On an exception the factory is closed with true and the "Questionnaire." plus ID
                // cache entry is removed. The message is handed back through erMsg.
                this.CloseFactory(true);
                Cache.CacheData.Remove("Questionnaire." + this.ID);
                erMsg = er.Message;
                SitePublicFunction.BuildReturnMsg(er.Message);
                return false;
            }

            // Zero updated rows means no row has this Id. The factory closes with true and erMsg
            // stays empty.
            if (result < 1)
            {
                //恢复事务
                this.CloseFactory(true);
                return false;
            }

            //保存扩展数据(PC/Mobile/Weixin/App)
            if (this.SaveDeviceData(out erMsg) == false)
            {
                // A failure to save device data also closes with true, and erMsg keeps the text
                // SaveDeviceData set.
                this.CloseFactory(true);
                return false;
            }

            this.CloseFactory(false);
            // On success the query cache is refreshed with this object and ClearCache runs.
            Query.QueryCacheProxy.Update(this);
            this.ClearCache();
            return true;
        }

        /// <summary>
        /// 获取当前栏目
        /// </summary>
        /// <returns></returns>
        public static Questionnaire Current()
        {
            // Reads the query-string parameter named "Id".
            return Current("Id");
        }

        /// <summary>
        /// 获取当前栏目
        /// </summary>
        /// <param name="urlQuestionnaireParam">获取条件的url参数名</param>
        /// <returns></returns>
        public static Questionnaire Current(string urlQuestionnaireParam)
        {
            // Needs a current HTTP request. A missing or non-numeric parameter parses to -1, so
            // "?Id=abc" is reported through SysError and gives null.
            long id = _Convert.StrToLong(HttpContext.Current.Request.QueryString[urlQuestionnaireParam], -1);

            if (id <= 0)
            {
                SitePublicFunction.SysError(new Exception("无效的调查问卷URL参数:" + urlQuestionnaireParam));
                return null;
            }

            Questionnaire question = Questionnaire.Create(id);

            // An object that did not load, meaning its ID is below 1, is reported and returned as
            // null, so callers only check for null.
            if (question.ID < 1)
            {
                SitePublicFunction.SysError(new Exception("无效的调查问卷栏目:" + urlQuestionnaireParam));
                return null;
            }

            return question;
        }
        #endregion

        /// <summary>
        /// Lists the columns read on every load. Each column Init reads must be listed here, or the
        /// DataRow indexer throws for rows that lack it.
        /// </summary>
        public static String[] QueryFields = new string[]
        {
            "Id",
            "DateTime",
            "IsAudited",
            "ReleVirtualType",
            "HtmlFileName",
            "UpdateHTML",
            "HtmlSaveDirectory",
            "LastDevStatus",

            "DeviceP",
            "DeviceM",
            "DeviceW",
            "DeviceApp",

            "Name",
            "Score"
        };
    }
}
