/*
 * One virtual-content row of table 71 that points at a product through ReleId and carries price
 * and discount values. Instances come from the static Create methods, which load by ID, from a row
 * or as a list, or from Current, which takes the ID from the current request's query string. Init
 * adds the price columns to those read by DataContent. Update writes them back along with the
 * device and HTML settings, and Name is read live from the related product.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Shove;
using SolteVex.Site.Business.Navigate.Base;
using SolteVex.Site.Business.Query;
using SolteVex.Site.Cache;
using SolteVex.Site.Log;
using SolteVex.Site.Service.Base;
using IService = SolteVex.Site.Business.Navigate.Base.IService;
using static Shove.DatabaseFactory.Factory;

namespace SolteVex.Site.Business.Navigate.Public
{
    /// <summary>
    /// 虚拟内容
    /// </summary>
    public class Virtual : DataContent, IDisposable
    {
        public int ReleId
        {
            get;
            set;
        }
        /// <summary>
        /// 价格
        /// </summary>
        public long Price
        {
            get;
            set;
        }

        public string ReferencePrice
        {
            get;
            set;
        }

        public double Discount
        {
            get;
            set;
        }

        public int DiscountType
        {
            get;
            set;
        }

        /// <summary>
        /// 名称: the related product's (ReleId), as the content lists' column 名称 (T_VirtualColumns Name of T_Virtuals) shows it
        /// </summary>
        public string Name
        {
            // Each read creates the product from ReleId again; nothing is cached here.
            get { return SolteVex.Site.Service.Product.Create(ReleId).Name; }
        }

        #region 静态创建
        /// <summary>
        /// 创建实例
        /// </summary>
        /// <returns></returns>
        public static Virtual Create()
        {
            // ID -1 skips the database and gives an empty object for a new row.
            return new Virtual(-1);
        }
        /// <summary>
        /// 创建实例
        /// </summary>
        /// <param name="id">ID</param>
        /// <returns></returns>
        public static Virtual Create(long id)
        {
            return SolteVex.Site.Service.Base.ServiceFactoryCreator.Create<Virtual>(id, 15);
        }
        /// <summary>
        /// 创建实例
        /// </summary>
        /// <param name="rowInfo">数据源</param>
        /// <returns></returns>
        public static Virtual Create(DataRow rowInfo)
        {
             
            return SolteVex.Site.Service.Base.ServiceFactoryCreator.Create<Virtual>(rowInfo, 15);
        }
        /// <summary>
        /// 返回通用数据，只是包括ID及公共字段
        /// 结果可强制转换为DataContent\DataPreinstall\Article\Picture\Download
        /// </summary>
        /// <param name="ids"></param>
        /// <returns></returns>
        public static List<IService> CreateGeneral(long[] ids)
        {
            // Only the columns in QueryFields are read, so the items carry the ID and these
            // columns.
            return SolteVex.Site.Service.Base.ServiceFactoryCreator.Create<Virtual, IService>(Virtual.TableID, ids, Virtual.QueryFields);
        }
        /// <summary>
        /// 创建实例
        /// </summary>
        /// <param name="ids"></param>
        /// <returns></returns>
        public static List<IDataContent> Create(long[] ids)
        {
            return SolteVex.Site.Service.Base.ServiceFactoryCreator.Create<Virtual, IDataContent>(Virtual.TableID, ids, Virtual.QueryFields);
        }
        #endregion

        #region 构造函数(删除对栏目解析的支持)

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="id">数据ID，只对内容有效</param>
        protected Virtual(long id)
        {
            base.TableID = Virtual.TableID;
            // A non-positive id or a factory that cannot open gives ID -1.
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
            catch (Exception error)
            {
                CloseFactory(true);
                SitePublicFunction.RecordError(error);
                return;
            }
            CloseFactory(false);

            // When the query throws or finds no row, the constructor returns without calling Init,
            // so ID keeps whatever the base left.
            if (dt == null || dt.Rows.Count == 0) return;
            Init(dt.Rows[0]);
            dt.Dispose();
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="rowInfo">数据行</param>
        protected Virtual(DataRow rowInfo)
        {
            base.TableID = Virtual.TableID;
            Init(rowInfo);
        }
        /// <summary>
        /// 初始化数据
        /// </summary>
        /// <param name="rowInfo"></param>
        protected override void Init(DataRow rowInfo)
        {
            if (rowInfo == null)
            {
                ID = -1;
                return;
            }
            // The null check comes first, so a null row gets ID -1 without reaching the base;
            // otherwise the base reads the shared content columns before the price columns.
            base.Init(rowInfo);
            // Fallbacks: ReleId, Price and DiscountType -1, Discount 0. Price is parsed as a whole
            // number.
            ReleId = _Convert.StrToInt(rowInfo["ReleId"].ToString(), -1);
            Price = _Convert.StrToLong(rowInfo["Price"].ToString(), -1);
            ReferencePrice = rowInfo["ReferencePrice"].ToString();
            Discount = _Convert.StrToDouble(rowInfo["Discount"].ToString(), 0);
            DiscountType = _Convert.StrToInt(rowInfo["DiscountType"].ToString(),-1);
        }

        #endregion

        #region 实现IDisposable
        private bool isDispose;
        /// <summary>
        /// 析构函数
        /// </summary>
        ~Virtual()
        {
            // _Dispose only sets the flag, so the finalizer and Dispose both just mark the object
            // once.
            this._Dispose();
        }

        /// <summary>
        /// 释放资源
        /// </summary>
        public void Dispose()
        {
            this._Dispose();
            // After an explicit Dispose the finalizer does not run.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// 释放资源(只面向参数true)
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


        // 将当前对象更新到数据库中
        public override bool Update(out string erMsg)
        {
            erMsg = string.Empty;
            if (!this.VerifyUpdate(out erMsg))
            {
                return false;
            }

            // Fourteen names and fourteen values pair by position, and DateTime is written as the
            // string from FormatDateTimeToString. IsAudited and ReleVirtualType are in QueryFields
            // but are not written here.
            FieldCollect fields = new FieldCollect("DateTime", "HtmlFileName", "UpdateHTML", "HtmlSaveDirectory", "LastDevStatus", "DeviceP", "DeviceM", "DeviceW", "DeviceApp", "ReleId", "Price", "ReferencePrice", "Discount", "DiscountType");
            FieldValueCollect fieldValues = new FieldValueCollect(SitePublicFunction.FormatDateTimeToString(this.DateTime), this.HtmlFileName, this.UpdateHTML, this.HtmlSaveDirectory, this.LastDevStatus,
               this.IsPc, this.IsMobile, this.IsWeixin, this.IsApp,this.ReleId,this.Price,this.ReferencePrice,this.Discount,this.DiscountType);
            if (!this.OpenFactory(true))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1);
                return false;
            }
            long rst = -1;
            try
            {
                rst = Factory.Update(this.TableName, fields, fieldValues, "Id=" + this.ID);

            }
            catch (Exception error)
            {
                CloseFactory(true);
                // A failed update drops the cache entry keyed Virtual.<ID>, such as Virtual.42.
                CacheData.Remove("Virtual." + this.ID);
                erMsg = error.Message;

                SitePublicFunction.BuildReturnMsg(error.Message);
                return false;
            }

            // A result below 1 counts as failure; erMsg then stays as VerifyUpdate left it.
            if (rst < 1)
            {
                CloseFactory(true);
                return false;
            }


            CloseFactory(false);
            // The query cache is updated and ClearCache is called only after a successful close.
            QueryCacheProxy.Update(this);
            
            ClearCache();

            return true;
        }

        #region 静态方法
        /// <summary>
        /// 创建当前页对应线路实例
        /// </summary>
        /// <returns></returns>
        public static Virtual Current()
        {
            // Reads the ID from the query-string parameter named Id.
            return Current("Id");
        }

        /// <summary>
        /// 创建当前页对应线路实例
        /// </summary>
        /// <param name="urlVirtualParam">当前URL中内容参数变量名</param>
        /// <returns>返回虚拟内容或空</returns>
        public static Virtual Current(string urlVirtualParam)
        {
            // Needs a current HTTP request. A missing or non-numeric value parses to -1, so
            // ?Id=abc logs an error and returns null, while ?Id=42 loads row 42.
            long virtualId = _Convert.StrToLong(System.Web.HttpContext.Current.Request.QueryString[urlVirtualParam], -1);
            if (virtualId <= 0)
            {
                SitePublicFunction.SysError(new Exception("无效的虚拟内容URL参数:" + urlVirtualParam));
                return null;
            }
            Virtual virtualItem = Virtual.Create(virtualId);
            // A row that does not exist gives an ID below 1, and that case also returns null after
            // logging.
            if (virtualItem.ID < 1)
            {
                SitePublicFunction.SysError(new Exception("无效的虚拟内容栏目:" + urlVirtualParam));
                return null;
            }
            return virtualItem;
        }
        #endregion

        #region 静态
        /// <summary>
        /// Shared by the constructors and the list creators.
        /// </summary>
        public static long TableID = 71;
        public static string[] QueryFields = new string[] {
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

                  "ReleId",
                  "Price",
                  "ReferencePrice",
                  "Discount",
                  "DiscountType",
        };
        #endregion
    }
}
