/*
 * Loads and saves order records for table 15, and inserts news type records. An Order is built
 * either by Id, which reads one row, or from a row already in hand; both paths end in Init, which
 * copies the row's columns into properties. The static Create overloads go through
 * ServiceFactoryCreator with the order cache time, and Current takes the Id from the request query
 * string. Each database step opens the shared Factory with OpenFactory, then calls
 * CloseFactory(true) on failure paths and CloseFactory(false) on success. NewsTypeCollection.Add
 * inserts a NewsType row, saves its device data and syncs its parent while one factory stays open,
 * then refreshes the query cache.
 */
using System;
using System.Data;
using System.IO;
using System.Web;
using System.Collections.Generic;
using Shove;
using static Shove.DatabaseFactory.Factory;
using SolteVex.Site.Business.Navigate.Base;
using SolteVex.Site.Service.Base;
using SolteVex.Site.Cache;
using SolteVex.Site.Business.Query;
using IService = SolteVex.Site.Business.Navigate.Base.IService;

namespace SolteVex.Site.Business.Navigate.Public
{
    /// <summary>
    /// 订单。提供对订单信息的读取与更新操作。
    /// </summary>
    public class Order : DataContent, IDisposable
    {
        /// <summary>
        /// Both constructors copy this value into base.TableID, and the bulk Create overloads pass
        /// it to ServiceFactoryCreator.
        /// </summary>
        public static long TableID = 15;

        /// <summary>
        /// The Id constructor reads its row with these columns and the bulk Create overloads pass
        /// them too, so any column Init reads must stay in this list.
        /// </summary>
        public static string[] QueryFields = new string[] { "Id", "DateTime", "IsAudited", "ReleVirtualType", "HtmlFileName", "UpdateHTML", "HtmlSaveDirectory", "LastDevStatus", "DeviceP", "DeviceM", "DeviceW", "DeviceApp"
, "UserId", "OrderNumber", "Telephone", "Mobile", "Fax", "Company", "IsRead", "CompanyUrl", "Name", "Address", "Email", "PostCode", "MSN", "QQ", "DeliveryTime", "ClientIp" };

        public Int64 UserId
        {
            get;
            set;
        }
        public string OrderNumber
        {
            get;
            set;
        }
        public string Company
        {
            get;
            set;
        }
        public string CompanyUrl
        {
            get;
            set;
        }
        public string Name
        {
            get;
            set;
        }
        public string Address
        {
            get;
            set;
        }
        public string Telephone
        {
            get;
            set;
        }
        public string Mobile
        {
            get;
            set;
        }
        public string Fax
        {
            get;
            set;
        }
        public string PostCode
        {
            get;
            set;
        }
        public string Email
        {
            get;
            set;
        }
        public string MSN
        {
            get;
            set;
        }
        public string QQ
        {
            get;
            set;
        }
        public bool IsRead
        {
            get;
            set;
        }
        /// <summary>
        /// 发表时间
        /// </summary>
        public DateTime DeliveryTime
        {
            get
            {
                return this._DeliveryTime;
            }
            set
            {
                this._DeliveryTime = value;
            }
        }
        public string ClientIp
        {
            get;
            set;
        }
        /// <summary>
        /// Set at construction, so an order made with Create() and never given a row carries its
        /// creation time.
        /// </summary>
        private DateTime _DeliveryTime = System.DateTime.Now;

        /// <summary>
        /// Null means not loaded yet; the getter fills it once and then hands back the same list.
        /// </summary>
        private List<OrderDetail> _OrderDetail = null;
        public List<OrderDetail> OrderDetail
        {
            get
            {
                // A list that was loaded once is returned as is, even when empty, so the details
                // table is read at most once per instance.
                if (this._OrderDetail != null) return this._OrderDetail;

                DataTable dataTable = null;
                // When the factory cannot open, null is returned and nothing is cached, so a later
                // read tries again.
                if (!this.OpenFactory(false)) return null;
                try
                {
                    // Rows are matched on OrderNumber, not on Id. Single quotes are doubled, so
                    // O'Neil is sent as 'O''Neil', and a null OrderNumber becomes an empty-string
                    // match.
                    dataTable = Factory.Open("T_OrderDetails", new FieldCollect(SolteVex.Site.Business.Navigate.Public.OrderDetail.QueryFields), "OrderNumber='" + (OrderNumber ?? string.Empty).Replace("'", "''") + "'", string.Empty, 0, 0);
                }
                catch (Exception ers)
                {
                    this.CloseFactory(true);
                    SitePublicFunction.RecordError(ers);

                }
                this.CloseFactory(false);

                // After a failed read dataTable is still null, so an empty list is cached and
                // returned.
                this._OrderDetail=new List<OrderDetail>();
                if (dataTable == null) return this._OrderDetail;
                foreach (DataRow row in dataTable.Rows)
                {
                    this._OrderDetail.Add(SolteVex.Site.Business.Navigate.Public.OrderDetail.Create(row));
                }
                dataTable.Dispose();
                return this._OrderDetail;
            }
        }
        #region
        /// <summary>
        /// 返回实例
        /// </summary>
        public static Order Create()
        {
            // An Id of -1 skips the database read, and the constructor sets ID to -1.
            return new Order(-1);
        }
        /// <summary>
        /// 返回实例
        /// </summary>
        /// <param name="id">实例的Id。若变量为负数，则实例没有记录相对应。</param>
        public static Order Create(Int64 id)
        {
            // The栏目订单 cache time is passed along with the Id, so repeated requests for one Id can
            // come back through the factory's cache.
            return ServiceFactoryCreator.Create<Order>(id, (int)SitePublicEnum.DataCacheTime.栏目订单);
        }

        /// <summary>
        /// 返回实例
        /// </summary>
        /// <param name="rowInfo">数据组，以它为唯一参照去创建实例</param>
        public static Order Create(DataRow rowInfo)
        {
            return ServiceFactoryCreator.Create<Order>(rowInfo, (int)SitePublicEnum.DataCacheTime.栏目订单);
        }
        /// <summary>
        /// This overload and CreateGeneral differ only in the interface type of the returned list.
        /// </summary>
        public static List<IDataContent> Create(Int64[] ids)
        {
            return ServiceFactoryCreator.Create<Order, IDataContent>( TableID, ids, QueryFields);
        }
        public static List<IService> CreateGeneral(Int64[] ids)
        {
            return ServiceFactoryCreator.Create<Order, IService>(TableID, ids, QueryFields);
        }
        /// <summary>
        /// 返回实例
        /// </summary>
        /// <param name="id">实例的Id。若变量为负数，则实例没有记录相对应。</param>
        protected Order(Int64 id)
        {
            base.TableID = Order.TableID;
            // An Id of zero or less, or a factory that cannot open, leaves an empty instance with
            // ID -1.
            if (id <= 0 || !this.OpenFactory(false)) { this.ID = -1; return; }
            DataTable dataTable = null;
            // The Id is numeric, so it is joined into the filter without quoting.
            try { dataTable = Factory.Open(TableName, new FieldCollect(Order.QueryFields), "Id=" + id, string.Empty, 0, 0); }
            catch (Exception ers)
            {
                this.CloseFactory(true);
                SitePublicFunction.RecordError(ers);
                return;
            }
            this.CloseFactory(false);
            // When no row matches, Init is not called and the properties keep their defaults.
            if (dataTable == null || dataTable.Rows.Count == 0) return;
            Init(dataTable.Rows[0]);
            dataTable.Dispose();
        }

        /// <summary>
        /// 返回实例
        /// </summary>
        /// <param name="rowInfo">数据组，以它为唯一参照去创建实例</param>
        protected Order(DataRow rowInfo)
        {
            base.TableID = Order.TableID;
            Init(rowInfo);
        }
        protected override void Init(DataRow rowInfo)
        {
            // A null row marks the instance as having no record (ID -1) and skips every column
            // read.
            if (rowInfo == null) { this.ID = -1; return; }
            base.Init(rowInfo);
            // 0 is passed as the default for UserId, and false for IsRead below.
            this.UserId = _Convert.StrToLong(rowInfo["UserId"].ToString(), 0);
            this.OrderNumber = rowInfo["OrderNumber"].ToString();
            this.Company = rowInfo["Company"].ToString();
            this.CompanyUrl = rowInfo["CompanyUrl"].ToString();
            this.Telephone = rowInfo["Telephone"].ToString();
            this.Mobile = rowInfo["Mobile"].ToString();
            this.Fax = rowInfo["Fax"].ToString();
            this.Email = rowInfo["Email"].ToString();
            this.Address = rowInfo["Address"].ToString();
            this.PostCode = rowInfo["PostCode"].ToString();
            this.MSN = rowInfo["MSN"].ToString();
            this.QQ = rowInfo["QQ"].ToString();
            this.Name = rowInfo["Name"].ToString();
            this.IsRead = _Convert.StrToBool(rowInfo["IsRead"].ToString(), false);
            // The default given for DeliveryTime is the current time, formatted with
            // FormatDateTimeToString.
            this.DeliveryTime = _Convert.StrToDateTime(rowInfo["DeliveryTime"].ToString(), SitePublicFunction.FormatDateTimeToString(System.DateTime.Now));
            this.ClientIp = rowInfo["ClientIp"].ToString();
        }
        #endregion
        #region
        /// <summary>
        /// 析构函数，在用户没调用Dispose()时在GC释放时也会调用
        /// </summary>
        ~Order() { this._Dispose(); }
        /// <summary>
        /// 实现自IDisposable,释放本类的实例。
        /// </summary>
        public void Dispose() { this._Dispose(); GC.SuppressFinalize(this); }
        /// <summary>
        /// 此变量标示当前实例是否已经释放
        /// </summary>
        private bool isDispose = false;
        /// <summary>
        /// 释放本类的实例
        /// </summary>
        private void _Dispose()
        {
            // Dispose and the finalizer both come here; the flag makes every call after the first
            // return at once.
            if (this.isDispose) return;


            this.isDispose = true;
        }
        #endregion
        #region
        public override bool Update(bool isClearCache, out string erMsg)
        {
            erMsg = string.Empty;
            // When VerifyUpdate fails, its message is passed back through erMsg and nothing is
            // written.
            if (!this.VerifyUpdate(out erMsg)) return false;

            // Columns pair with values by position, so the two lists must keep the same order and
            // length. Id is left out of both, so the key itself is never rewritten.
            FieldCollect fieldCollect = new FieldCollect("DateTime", "IsAudited", "ReleVirtualType", "HtmlFileName", "UpdateHTML", "HtmlSaveDirectory", "LastDevStatus", "DeviceP", "DeviceM", "DeviceW", "DeviceApp"
                                                      , "UserId", "OrderNumber", "Telephone", "Mobile", "Fax", "Company", "IsRead", "CompanyUrl", "Name", "Address", "Email", "PostCode", "MSN", "QQ", "DeliveryTime", "ClientIp");
            // DeviceP, DeviceM, DeviceW and DeviceApp take IsPc, IsMobile, IsWeixin and IsApp.
            // DateTime is sent as a formatted string, and LastDevStatus is written exactly as
            // held.
            FieldValueCollect fieldValueCollect = new FieldValueCollect(SitePublicFunction.FormatDateTimeToString(this.DateTime), this.IsAudited, this.ReleVirtualType, this.HtmlFileName, this.UpdateHTML, this.HtmlSaveDirectory, this.LastDevStatus, this.IsPc, this.IsMobile, this.IsWeixin, this.IsApp
                                                      , this.UserId, this.OrderNumber, this.Telephone, this.Mobile, this.Fax, this.Company, this.IsRead, this.CompanyUrl, this.Name, this.Address, this.Email, this.PostCode, this.MSN, this.QQ, this.DeliveryTime, this.ClientIp);

            if (!this.OpenFactory(true))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1);
                return false;
            }

            Int64 rowCount = -1;
            // Only the row whose Id equals this.ID is updated.
            try { rowCount = Factory.Update(TableName, fieldCollect, fieldValueCollect, "Id=" + this.ID); }
            catch (Exception ers)
            {
                this.CloseFactory(true);
                // On an exception the "Order." + ID cache entry is removed, and the exception text
                // goes back in erMsg.
                CacheData.Remove("Order." + this.ID);
                erMsg = ers.Message;
                SitePublicFunction.BuildReturnMsg(ers.Message);
                return false;
            }
            // When no row was updated, for example because the Id no longer exists, false is
            // returned with erMsg left empty.
            if (rowCount < 1)
            {
                this.CloseFactory(true);
                return false;
            }
            this.CloseFactory(false);
            // The cache is cleared only when the caller asks for it.
            if (isClearCache) this.ClearCache();
            return true;
        }

        #endregion
        #region 静态方法
        /// <summary>
        /// 返回当前Url请求中订单的实例，若Url未正确设定订单参数将向前台返回错误信息并终止线程向下执行
        /// </summary>
        /// <returns>返回当前Url请求中订单的实例，否则返回null</returns>
        public static Order Current()
        {
            return Current("Id");
        }
        /// <summary>
        /// 返回当前Url请求中订单的实例，若Url未正确设定订单参数将向前台返回错误信息并终止线程向下执行
        /// </summary>
        /// <param name="urlOrderParam">Url参数名称</param>
        /// <returns>返回当前Url请求中订单的实例，否则返回null</returns>
        public static Order Current(string urlOrderParam)
        {
            // A missing or non-numeric parameter is turned into -1 by the default passed here, and
            // then fails the check below.
            Int64 id = _Convert.StrToLong(HttpContext.Current.Request.QueryString[urlOrderParam], -1);
            if (id <= 0)
            {
                SitePublicFunction.SysError(new Exception("无效的URL参数:" + urlOrderParam));
                // Reports the error through SysError, then returns an empty Order with ID -1
                // rather than null.
                return Create(-1);
            }
            Order Order = Order.Create(id);
            // An Id that finds no record is reported as well, but the empty order is still
            // returned.
            if (Order.ID < 1)
            {
                SitePublicFunction.SysError(new Exception("无效的订单栏目:" + urlOrderParam));
            }
            return Order;
        }
        #endregion
    }
    /// <summary>
    /// Inserts news type records; the constructor takes its table id from NewsType.
    /// </summary>
    public class NewsTypeCollection : TypeCollection, ITypeCollection
    {
        protected NewsTypeCollection()
        {
            base.TableID = NewsType.TableID;
        }

        public static NewsTypeCollection Create()
        {
            return new NewsTypeCollection();
        }

        public IDataType Add(IDataType obj, out string erMsg)
        {
            erMsg = string.Empty;
            // Add expects obj to be a NewsType, since every later step reads NewsType members.
            NewsType manageType = obj as NewsType;
            if (!manageType.VerifyAdd(out erMsg)) return null;

            // One character per device in the order PC, mobile, Weixin, App. For example, IsPc and
            // IsWeixin true and the others false give "1010".
            manageType.LastDevStatus = (manageType.IsPc ? "1" : "0") + (manageType.IsMobile ? "1" : "0") + (manageType.IsWeixin ? "1" : "0") + (manageType.IsApp ? "1" : "0");

            FieldCollect fieldCollect = new FieldCollect("NavigateId", "DeviceP", "DeviceM", "DeviceW", "DeviceApp", "LastDevStatus", "ParentId", "HasChild", "Hierarchy", "ParentIDList", "isOpenChecked", "AuditBrowsePage", "IsMust", "IsHide", "HtmlSaveDirectory", "HtmlFileName", "IsAllowAdvisory", "IsAllowReplyAdvisory", "IsAllowComments", "IsAllowReplyComments");
            FieldValueCollect fieldValueCollect = new FieldValueCollect(manageType.NavigateId, manageType.IsPc, manageType.IsMobile, manageType.IsWeixin, manageType.IsApp, manageType.LastDevStatus, manageType.ParentId, manageType.HasChild, manageType.Hierarchy, manageType.ParentIDList, manageType.IsOpenChecked, manageType.AuditBrowsePage, manageType.IsMust, manageType.IsHide, manageType.HtmlSaveDirectory, manageType.HtmlFileName, manageType.IsAllowAdvisory, manageType.IsAllowReplyAdvisory, manageType.IsAllowComments, manageType.IsAllowReplyComments);

            if (!this.OpenFactory(true))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1);
                return null;
            }
            try
            {
                // Insert returns the new row's Id, and a value below 1 counts as failure.
                manageType.ID = Factory.Insert("T_NewsTypes", fieldCollect, fieldValueCollect);
                if (manageType.ID < 1)
                {
                    this.CloseFactory(true);
                    erMsg = SitePublicFunction.BuildReturnMsg(1, new string[0]);
                    return null;
                }
            }
            catch (Exception ers)
            {
                this.CloseFactory(true);
                erMsg = ers.Message;
                SitePublicFunction.RecordError(ers);
                return null;
            }

            // Device data is saved after the insert so the new ID is available. On failure ID is
            // reset to 0 and the factory closes through the failure path.
            if (!manageType.SaveDeviceData(out erMsg))
            {
                manageType.ID = 0;
                this.CloseFactory(true);
                return null;
            }

            // The parent is synced only after the row and its device data are stored, and it
            // shares the same open factory.
            if (!manageType.SyncParent(out erMsg))
            {
                this.CloseFactory(true);
                return null;
            }

            this.CloseFactory(false);
            // The query cache is updated only after every step has succeeded and the factory is
            // closed.
            QueryCacheProxy.Update(manageType);

            return manageType;
        }
    }

}
