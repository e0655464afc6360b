/*
 * Entity for one link record in table 7: name, target URL and a user ID on top of the shared
 * content fields. The factories pass 2 * 60 to ServiceFactoryCreator. The ID constructor reads one
 * row and hands it to Init. Update validates first, writes every field, then saves per-device
 * data, closing the factory with true on failure and false on success. Current looks the record up
 * from a named query string parameter.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Shove;
using System.IO;
using System.Web;
using SolteVex.Site.Service;
using SolteVex.Site.Service.Base;
using SolteVex.Site.Business.Navigate.Base;
using SolteVex.Site.Business.Navigate;
using SolteVex.Site.Cache;

namespace SolteVex.Site.Business.Navigate.Public
{
    public class Link : DataContent, IDisposable
    {
        public static long TableID = 7;

        #region 属性
        /// <summary>
        /// 链接名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 跳转连接
        /// </summary>
        public string Url { get; set; }

        /// <summary>
        /// 客户编号
        /// </summary>
        public long UserId { get; set; }

        #endregion

        #region 定义字段名
        public static string[] QueryFields = new string[]{
        "Id",//序号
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

    "Name",//链接名称
    "Url",//跳转连接
    "UserId"//客户编号
        };
        #endregion

        #region 创建对象
        public static Link Create()
        {
            return new Link(-1);
        }
        public static Link Create(long id)
        {
            // 2 * 60 is 120, much lower than the 3600 File passes here.
            return ServiceFactoryCreator.Create<Link>(id, 2 * 60);
        }
        public static Link Create(DataRow rowInfo)
        {
            return ServiceFactoryCreator.Create<Link>(rowInfo, 2 * 60);
        }
        public static new List<IDataContent> Create(long[] ids)
        {
            return ServiceFactoryCreator.Create<Link, IDataContent>(TableID, ids, QueryFields);
        }
        public static new List<IService> CreateGeneral(long[] ids)
        {
            return ServiceFactoryCreator.Create<Link, IService>(TableID, ids, QueryFields);
        }
        #endregion

        #region 构造函数
        protected Link(long id)
        {
            base.TableID = Link.TableID;
            // No database work happens for an ID of 0 or below, because OpenFactory is skipped by
            // the short-circuit.
            if (id <= 0 || OpenFactory(false) == false)
            {
                ID = -1;
                return;
            }

            DataTable dt = null;
            try
            {
                dt = Factory.Open(TableName, new Shove.DatabaseFactory.Factory.FieldCollect(QueryFields), "Id=" + id, string.Empty, 0, 0);
            }
            catch (Exception ex)
            {
                // Read errors close the factory with true and are recorded. The object keeps its
                // defaults.
                this.CloseFactory(true);
                SitePublicFunction.RecordError(ex);
                return;
            }

            this.CloseFactory(false);
            // A missing row returns before Init, leaving defaults in place.
            if (dt == null || dt.Rows.Count == 0)
            {
                return;
            }
            Init(dt.Rows[0]);
            dt.Dispose();
        }
        protected Link(DataRow rowInfo)
        {
            base.TableID = Link.TableID;
            Init(rowInfo);
        }
        /// <summary>
        /// 初始化类
        /// </summary>
        /// <param name="rowInfo">每行元素</param>
        protected override void Init(DataRow rowInfo)
        {
            // A null row yields an empty object with ID -1.
            if (rowInfo == null)
            {
                ID = -1;
                return;
            }

            base.Init(rowInfo);

            // UserId uses 0 as the converter default, unlike the -1 used for numeric fields
            // elsewhere.
            this.UserId = _Convert.StrToLong(rowInfo["UserId"].ToString(), 0);
            this.Name = rowInfo["Name"].ToString();
            this.Url = rowInfo["Url"].ToString();
        }

        #endregion

        #region 析构

        ~Link()
        {
            _Dispose();
        }
        public void Dispose()
        {
            _Dispose();
            GC.SuppressFinalize(this);
        }
        bool isDispose = false;
        private void _Dispose()
        {
            if (isDispose == true)
            {
                return;
            }
            isDispose = true;
        }
        #endregion


        public override bool Update(bool isClearCache, out string erMsg)
        {
            erMsg = string.Empty;
            // Validation runs before any database work, so a rejected object never opens the
            // factory.
            if (!VerifyUpdate(out erMsg))
            {
                return false;
            }
            // Names pair with the values in the next array by position. Id is the WHERE key, not a
            // written column.
            Shove.DatabaseFactory.Factory.FieldCollect FieldArray = new Shove.DatabaseFactory.Factory.FieldCollect(new string[] { "DateTime", "IsAudited", "ReleVirtualType", "HtmlFileName", "UpdateHTML", "HtmlSaveDirectory", "LastDevStatus", "DeviceP", "DeviceM", "DeviceW", "DeviceApp", "Name", "Url", "UserId" });
            // IsPc, IsMobile, IsWeixin and IsApp map to DeviceP, DeviceM, DeviceW and DeviceApp in
            // that order. DateTime is written as the string formatted by SitePublicFunction.
            Shove.DatabaseFactory.Factory.FieldValueCollect ValueArray = new Shove.DatabaseFactory.Factory.FieldValueCollect(new object[] { SitePublicFunction.FormatDateTimeToString(this.DateTime), this.IsAudited, this.ReleVirtualType, this.HtmlFileName, this.UpdateHTML, this.HtmlSaveDirectory, LastDevStatus, IsPc, IsMobile, IsWeixin, IsApp, this.Name, this.Url, this.UserId });
            if (base.OpenFactory(true) == false)
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1);
                return false;
            }
            try
            {
                // An update that touches no row, such as one for a deleted ID, is treated as
                // failure.
                if (base.Factory.Update(base.TableName, FieldArray, ValueArray, "Id=" + this.ID) < 1L)
                {
                    erMsg = SitePublicFunction.BuildReturnMsg(1);
                    this.CloseFactory(true);
                    return false;
                }
            }
            catch (Exception er)
            {
                this.CloseFactory(true);
                // After an exception, the cached entry keyed "Link." plus the ID is removed and
                // the exception message becomes erMsg.
                CacheData.Remove("Link." + this.ID);
                erMsg = er.Message;
                SitePublicFunction.BuildReturnMsg(er.Message);
                return false;
            }
            // Device data is saved before the factory closes, so both writes share the session
            // opened with true.
            if (!SaveDeviceData(out erMsg))
            {
                CloseFactory(true);
                return false;
            }
            this.CloseFactory(false);
            if (isClearCache)
            {
                // The cache is cleared only on request and only after success.
                ClearCache();
            }
            return true;
        }

        #region 方法
        public static Link Current()
        {
            return Current("Id");
        }
        public static Link Current(string urlLinkParam)
        {
            // The parameter name comes from the caller, so a page can use a key other than Id. If
            // the value is missing or not numeric, the converter's -1 default takes the error
            // branch.
            long id = _Convert.StrToLong(HttpContext.Current.Request.QueryString[urlLinkParam], -1);
            if (id <= 0)
            {
                SitePublicFunction.SysError(new Exception("无效的友情链接URL参数:" + urlLinkParam));
                return Link.Create(-1);
            }
            Link linkClass = Link.Create(id);
            // A well-formed ID with no record still returns the empty object after the error is
            // reported.
            if (linkClass.ID < 1)
            {
                SitePublicFunction.SysError(new Exception("无效的链接栏目:" + urlLinkParam));
            }
            return linkClass;
        }

        #endregion
    }
}
