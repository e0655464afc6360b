/*
 * Holds one job content record with its own Name, Number, Address and Age columns on top of the
 * DataContent fields. The id and row overloads of Create go through ServiceFactoryCreator with the
 * job cache time, and the array overloads return IService or IDataContent lists. Init fills the
 * base fields before the job fields. Update writes the shared fields, the device flags and the job
 * fields in one statement, then saves device data while the factory is still open and clears
 * caches. Current takes the id from the request query string.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Web;
using Shove;
using SolteVex.Site.Cache;
using SolteVex.Site.Service;
using SolteVex.Site.Service.Base;
using SolteVex.Site.Business.Navigate.Device;
using SolteVex.Site.Business.Navigate.Field;
using SolteVex.Site.Business.Navigate.Base;
using IService = SolteVex.Site.Business.Navigate.Base.IService;

namespace SolteVex.Site.Business.Navigate.Public
{
    /// <summary>
    /// 固定内容
    /// </summary>
    public class Job : DataContent, IDisposable
    {
        public static long TableID = 25;
        /// <summary>
        /// These columns are read by the id constructor and passed to the bulk Create overloads;
        /// Init reads the four job columns from them by name.
        /// </summary>
        public static string[] QueryFields = new string[]{"Id", "DateTime", "IsAudited", "ReleVirtualType", "HtmlFileName", "UpdateHTML", "HtmlSaveDirectory","LastDevStatus",
                                                                    "DeviceP","DeviceM","DeviceW","DeviceApp",//参加队列的设备
                                                                      "Name", "Number", "Address", "Age"
                                                                   };

        #region Attribute
        #region Public
        public string Name { get; set; }
        public int Number { get; set; }
        public string Address { get; set; }
        public int Age { get; set; }
        #endregion
        #endregion

        #region Structure
        #region Create目录实例
        /// <summary>
        /// 创建一个新的目录对象
        /// </summary>
        /// <returns></returns>
        public static Job Create()
        {
            // ID -1 skips the database read and gives an empty job. Unlike the other overloads,
            // this one bypasses ServiceFactoryCreator.
            return new Job(-1);
        }
        /// <summary>
        /// 从ID创建一个目录
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static Job Create(long id)
        {
            // The cache time is passed to ServiceFactoryCreator as the int value of the
            // DataCacheTime member.
            return ServiceFactoryCreator.Create<Job>(id, (int)SitePublicEnum.DataCacheTime.栏目工作);
        }
        /// <summary>
        /// 从数据记录创建一个目录
        /// </summary>
        /// <param name="rowInfo"></param>
        /// <returns></returns>
        public static Job Create(DataRow rowInfo)
        {
            return ServiceFactoryCreator.Create<Job>(rowInfo, (int)SitePublicEnum.DataCacheTime.栏目工作);
        }
        /// <summary>
        /// 创建所有类型的数据
        /// </summary>
        /// <param name="ids"></param>
        /// <returns></returns>
        public static List<IService> CreateGeneral(long[] ids)
        {
            return ServiceFactoryCreator.Create<Job, IService>(TableID, ids, QueryFields);
        }
        public static List<IDataContent> Create(long[] ids)
        {
            return ServiceFactoryCreator.Create<Job, IDataContent>(TableID, ids, QueryFields);
        }
        #endregion

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="id"></param>
        protected Job(long id)
        {
            base.TableID = Job.TableID;

            // A non-positive id, or a factory that cannot be opened, marks the job as not found
            // (-1).
            if (id <= 0 || !this.OpenFactory(false))
            {
                this.ID = -1;
                return;
            }
            DataTable dt = null;
            try
            {
                dt = Factory.Open(this.TableName,
                                 new Shove.DatabaseFactory.Factory.FieldCollect(QueryFields),
                                 "Id=" + id,
                                 string.Empty, 0, 0);
            }
            catch (System.Exception e)
            {
                // Unlike NavigateExtend, a read error or a missing row returns here without
                // setting ID.
                this.CloseFactory(true);
                SitePublicFunction.RecordError(e);
                return;
            }
            this.CloseFactory(false);

            if (dt == null || dt.Rows.Count == 0)
            {
                return;
            }
            this.Init(dt.Rows[0]);
            dt.Dispose();
        }
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="rowInfo"></param>
        protected Job(DataRow rowInfo)
        {
            base.TableID = Job.TableID;
            this.Init(rowInfo);
        }
        /// <summary>
        /// 初始化数据
        /// </summary>
        protected override void Init(DataRow rowInfo)
        {
            // A null row marks the job as not found and skips base.Init. Otherwise the base fields
            // come first, then the job columns, with Number and Age given 0 as the default.
            if (rowInfo == null)
            {
                this.ID = -1;
                return;
            }
            base.Init(rowInfo);

            this.Name = rowInfo["Name"].ToString();
            this.Number = _Convert.StrToInt(rowInfo["Number"].ToString(), 0);
            this.Address = rowInfo["Address"].ToString();
            this.Age = _Convert.StrToInt(rowInfo["Age"].ToString(), 0);
        }
        #endregion

        #region Dispose
        /// <summary>
        /// 析构函数
        /// </summary>
        ~Job()
        {
            _Dispose();
        }
        /// <summary>
        /// 释放资源
        /// </summary>
        public void Dispose()
        {
            _Dispose();
            // The finalizer and Dispose share _Dispose, and the flag keeps it from running twice.
            // SuppressFinalize stops the finalizer after an explicit Dispose.
            GC.SuppressFinalize(this);
        }
        private bool isDispose;
        private void _Dispose()
        {
            if (isDispose)
            {
                return;
            }
            isDispose = true;
        }
        #endregion

        #region Method
        #region 更新
        // 内容管理's 编辑 saves through DataContent.Update(out), which writes none of a job's own fields.
        public override bool Update(out string erMsg)
        {
            // Routes to the two-argument overload with cache clearing on, so this writes the job's
            // own columns too.
            return Update(true, out erMsg);
        }

        public override bool Update(bool isClearCache, out string erMsg)
        {
            erMsg = string.Empty;

            #region 验证数据
            if (!VerifyUpdate(out erMsg))
            {
                return false;
            }
            #endregion

            #region 构造参数
            // Names and values pair by position: seven shared fields, then DeviceP, DeviceM,
            // DeviceW and DeviceApp from IsPc, IsMobile, IsWeixin and IsApp, then the four job
            // fields. A new column needs its value at the same index.
            Shove.DatabaseFactory.Factory.FieldCollect fc = new Shove.DatabaseFactory.Factory.FieldCollect(
                new string[]{ "DateTime", "IsAudited", "ReleVirtualType", "HtmlFileName", "UpdateHTML", "HtmlSaveDirectory", "LastDevStatus",
                               "DeviceP","DeviceM","DeviceW","DeviceApp",//参加队列的设备
                              "Name", "Number", "Address", "Age"
                            });
            Shove.DatabaseFactory.Factory.FieldValueCollect fvc = new Shove.DatabaseFactory.Factory.FieldValueCollect(
                new object[]
                {
                    SitePublicFunction.FormatDateTimeToString(this.DateTime), this.IsAudited, this.ReleVirtualType, this.HtmlFileName, this.UpdateHTML, this.HtmlSaveDirectory, this.LastDevStatus,
                    this.IsPc,this.IsMobile,this.IsWeixin,this.IsApp,
                    this.Name, this.Number, this.Address, this.Age
                });
            #endregion

            #region 更新数据
            if (!OpenFactory(true))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1);
                return false;
            }
            try
            {
                // An update that affects fewer than one row, such as when no row has this Id,
                // counts as failure.
                if (Factory.Update(this.TableName, fc, fvc, "Id=" + this.ID) < 1)
                {
                    erMsg = SitePublicFunction.BuildReturnMsg(1);
                    CloseFactory(true);
                    return false;
                }
            }
            catch (System.Exception e)
            {
                CloseFactory(true);
                // Only the exception path removes the cached copy, under the key "Job." plus the
                // id, for example Job.42.
                CacheData.Remove("Job." + this.ID);
                erMsg = e.Message;
                SitePublicFunction.RecordError(e);
                return false;
            }
            // Device data is saved before the factory is closed, and a failure there closes it
            // with true, like the other errors.
            if (!this.SaveDeviceData(out erMsg))
            {
                this.CloseFactory(true);
                return false;
            }
            this.CloseFactory(false);
            #endregion

            #region 清除缓存
            // With isClearCache false the row is saved but the query caches and this item's cache
            // are left untouched.
            if (isClearCache)
            {
                // the query caches of the job lists, as DataContent.Update(out) marks them
                Query.QueryCacheProxy.Update(this);
                ClearCache();
            }
            #endregion
            return true;
        }
        #endregion

        #region 获取当前Job内容
        public static Job Current()
        {
            return Current("Id");
        }
        /// <summary>
        /// 创建当前目录的内容
        /// </summary>
        /// <param name="urlJobParam">内容参数名</param>
        /// <returns></returns>
        public static Job Current(string urlJobParam)
        {
            // -1 is the default given for a missing or unparsable value, so a request with no Id
            // parameter, or with Id=abc, falls into the error branch.
            long id = _Convert.StrToLong(HttpContext.Current.Request.QueryString[urlJobParam], -1);
            if (id <= 0)
            {
                SitePublicFunction.SysError(new System.Exception("无效的工作URL参数:" + urlJobParam));
                // After logging the bad parameter, Create(-1) goes through the id overload rather
                // than the parameterless Create.
                return Create(-1);
            }
            Job item = Create(id);
            // A job that was not found is logged but still returned, so callers check ID
            // themselves.
            if (item.ID < 1)
            {
                SitePublicFunction.SysError(new System.Exception("无效的工作栏目:" + urlJobParam));
            }
            return item;
        }
        #endregion
        #endregion
    }
}
