/*
 * Loads one record of the table identified by TableID into the inherited DataType members plus its
 * own DateTime. Loading works either from an id, which opens the inherited factory and queries by
 * Id, or from a supplied DataRow. Each loading constructor copies the static TableID into the base
 * before loading. The static Create overloads hand construction to ServiceFactoryCreator, and
 * Current turns an id in the request query string into a Virtual object. Dispose and the finalizer
 * only set a flag.
 */
using System;
using System.Collections.Generic;
using System.Data;
using SolteVex.Site.Business.Navigate.Base;
using SolteVex.Site.Service.Base;
using System.Web;
using System.Web.SessionState;
using Shove.DatabaseFactory;
using System.Web.Mail;
using Shove;
using FieldCollect = Shove.DatabaseFactory.Factory.FieldCollect;
using IService = SolteVex.Site.Business.Navigate.Base.IService;

namespace SolteVex.Site.Business.Navigate.Public
{
    public class VirtualType : DataType, IDisposable
    {
        public static long TableID = 72;
        /// <summary>
        /// Init here reads DateTime from this list, so a row lacking that column makes Init throw.
        /// </summary>
        public static string[] QueryFields = new string[] { "Id", "DateTime", "NavigateId", "DeviceP", "DeviceM", "DeviceW", "DeviceApp", "LastDevStatus", "ParentId", "HasChild", "Hierarchy", "ParentIDList", "isOpenChecked", "AuditBrowsePage", "IsMust", "IsHide", "HtmlSaveDirectory", "HtmlFileName" };
        /// <summary>
        /// 时间
        /// </summary>
        public DateTime DateTime { get; set; }


        /// <summary>
        /// 需要继承重写
        /// </summary>
        protected VirtualType()
            : this(-1)
        {
        }
        /// <summary>
        /// 需要继承重写
        /// </summary>
        /// <param name="id"></param>
        protected VirtualType(long id)
        {
            base.TableID = VirtualType.TableID;
            // A non-positive id, or a factory that fails to open, marks the object with ID -1
            // before any query runs; on a query error or an empty result the constructor returns
            // without calling Init.
            if (id <= 0 || !OpenFactory(false))
            {
                ID = -1;
                return;
            }

            DataTable dataTableObj = null;
            try
            {
                dataTableObj = Factory.Open(TableName, new FieldCollect(QueryFields), "Id=" + id, string.Empty, 0, 0);
            }
            catch (Exception exception)
            {
                CloseFactory(true);
                SitePublicFunction.RecordError(exception);
                return;
            }
            CloseFactory(false);

            if (dataTableObj == null || dataTableObj.Rows.Count == 0)
                return;
            Init(dataTableObj.Rows[0]);
            dataTableObj.Dispose();
        }
        /// <summary>
        /// 需要继承重写
        /// </summary>
        protected VirtualType(DataRow rowInfo)
        {
            base.TableID = VirtualType.TableID;
            Init(rowInfo);
        }

        #region 静态方法
        /// <summary>
        /// 需要继承重写
        /// </summary>
        /// <returns></returns>
        public static VirtualType Create()
        {
            return new VirtualType();
        }
        /// <summary>
        /// 需要继承重写
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static VirtualType Create(long id)
        {
            // 60 is passed to ServiceFactoryCreator, as in the DataRow overload; of the batch
            // overloads, Create(long[]) names the table by the string T_VirtualTypes and
            // CreateGeneral by TableID.
            return ServiceFactoryCreator.Create<VirtualType>(id, 60);
        }
        public static System.Collections.Generic.List<IDataType> Create(long[] ids)
        {
            return ServiceFactoryCreator.Create<VirtualType, IDataType>("T_VirtualTypes", ids, QueryFields);
        }
        /// <summary>
        /// 需要继承重写
        /// </summary>
        /// <param name="ids"></param>
        /// <returns></returns>
        public static System.Collections.Generic.List<IService> CreateGeneral(long[] ids)
        {
            return ServiceFactoryCreator.Create<VirtualType, IService>(TableID, ids, QueryFields);
        }
        public static VirtualType Create(DataRow rowInfo)
        {
            return ServiceFactoryCreator.Create<VirtualType>(rowInfo, 60);
        }
        #endregion

        #region ========加强函数========
        /// <summary>
        /// The finalizer and Dispose share _Dispose, which only flips isDispose so that repeat
        /// calls return at once; Dispose also suppresses finalization.
        /// </summary>
        ~VirtualType()
        {
            _Dispose();
        }
        bool isDispose;
        public void Dispose()
        {
            _Dispose();
            GC.SuppressFinalize(this);
        }
        private void _Dispose()
        {
            if (isDispose)
                return;
            isDispose = true;
        }
        #endregion

        #region 加载
        protected override void Init(DataRow rowInfo)
        {
            // A null row marks the object invalid with ID -1 instead of throwing; otherwise the
            // base fills its members first, and an unparsable DateTime becomes the current time.
            if (rowInfo == null)
            {
                ID = -1;
                return;
            }
            base.Init(rowInfo);
            DateTime = Shove._Convert.StrToDateTime(rowInfo["DateTime"].ToString(), System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
        }
        #endregion

        #region 当前
        //读取当前的url参数的默认值
        public static Virtual Current()
        {
            // Uses the Id query string parameter.
            return Current("Id");
        }
        //读取当前的url参数的对应值
        public static Virtual Current(string urlVirtualParam)
        {
            // A missing or non-numeric parameter parses to -1. Both that case and an id whose
            // Virtual.Create result has ID below 1 are reported to SysError and return null, so
            // callers must test for null.
            long id = Shove._Convert.StrToLong(System.Web.HttpContext.Current.Request.QueryString[urlVirtualParam], -1);
            if (id <= 0)
            {
                SitePublicFunction.SysError(new Exception("无效的虚拟内容URL参数:" + urlVirtualParam));
                return null;
            }
            Virtual v = Virtual.Create(id);
            if (v.ID < 1)
            {
                SitePublicFunction.SysError(new Exception("无效的虚拟内容栏目:" + urlVirtualParam));
                return null;
            }
            return v;
        }
        #endregion
    }
}
