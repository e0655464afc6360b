/*
 * Loads the order status rows from F8_OrderStatus once and keeps them in a static list shared by
 * all requests for the life of the process. GetStatus fills that list, and StatusName searches it
 * by Identify. OptionConvertToStatus maps a listing filter option to status codes as text.
 * Row-backed instances are built only inside this class or through Create.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Web;
using System.Xml.XPath;
using System.Data;
using Shove;
using SolteVex.Site.Business;
using SolteVex.Site.Service.Base;

namespace SolteVex.Site.Service
{
    public class OrderStatus : SolteVex.Site.Service.Base.Service
    {

        /// <summary>
        /// Stays null until a load succeeds, so a failed load is retried on the next call. Once
        /// set, it is never refreshed. Nothing here locks it, so two first calls can both load the
        /// table, and the list assigned last is kept.
        /// </summary>
        private static List<OrderStatus> _GetStatus=null;
        #region Property 属性
        public string OrderState { get; set; }

        public string FontStatus { get; set; }

        public int Identify { get; set; }

        public string Description { get; set; }

        public bool IsShow { get; set; }
        #endregion

        #region Construction 构造相关
        protected OrderStatus() : base() { }

        /// <summary>
        /// TableName is set before Init so that the row-backed instance is tied to F8_OrderStatus.
        /// </summary>
        protected OrderStatus(DataRow rowInfo)
        {
            TableName = "F8_OrderStatus";
            Init(rowInfo);
        }

        private void Init(DataRow rowInfo)
        {

            // A null row leaves every property at its default value.
            if (rowInfo == null) return;


            // Values that do not parse fall back to defaults: Id gives 0, Identify gives -1 and
            // IsShow gives false.
            ID = _Convert.StrToLong(rowInfo["Id"].ToString(), 0);
            OrderState = rowInfo["OrderStatus"].ToString();
            FontStatus = rowInfo["FontStatus"].ToString();
            Description = rowInfo["Description"].ToString();
            Identify = _Convert.StrToInt(rowInfo["Identify"].ToString(), -1);
            IsShow = _Convert.StrToBool(rowInfo["IsShow"].ToString(), false);

        }

        public static OrderStatus Create()
        {
            return new OrderStatus();
        }

        public static OrderStatus Create(DataRow rowInfo)
        {
            return new OrderStatus(rowInfo);
        }
        #endregion

        /// <summary>
        /// 获取所有的订单状态
        /// </summary>
        /// <returns></returns>
        public static List<OrderStatus> GetStatus()
        {
            // The cached list itself is returned, so callers share the same instances, and any
            // change to one is seen by every later caller.
            if (_GetStatus != null)
            {
                return _GetStatus;
            }

            DBFactory db = DBFactory.Create(false);
            DataTable dt = new DataTable();
            try
            {
                dt = db.Factory.Open("F8_OrderStatus", null, string.Empty, string.Empty, 0, 0);
            }
            catch (Exception err)
            {
                // On a query error the factory is closed with true, the error is recorded, and
                // null is returned without filling the cache.
                db.CloseFactory(true);
                SitePublicFunction.RecordError(err);
                return null;
            }
            db.CloseFactory(false);

            // A null table also gives null and leaves the cache empty.
            if (dt == null)
            {
                return null;
            }

            _GetStatus = new List<OrderStatus>();
            foreach (DataRow row in dt.Rows)
            {
                _GetStatus.Add(new OrderStatus(row));
            }

            dt.Dispose();


            return _GetStatus;
        }

        /// <summary>
        /// 通过订单号查询订单状态
        /// </summary>
        /// <param name="unifyId"></param>
        /// <returns></returns>
        public static OrderStatus StatusName(int unifyId)
        {
            // This is a linear search, so the first row whose Identify equals unifyId wins. When
            // nothing matches, the result is null.
            List<OrderStatus> OrderStatus = GetStatus();
            foreach (OrderStatus item in OrderStatus)
            {
                if (item.Identify == unifyId)
                {
                    return item;
                }
            }

            return null;
        }

        public override bool VerifyUpdate(out string erMsg)
        {
            erMsg = string.Empty;

            // An update needs a positive ID. erMsg stays empty whichever way this returns.
            if (this.ID <= 0)
            {
                return false;
            }
            return true;
        }

        public override bool VerifyAdd(out string erMsg)
        {
            erMsg = string.Empty;
            return true;
        }
        /// <summary>
        /// Option转换为状态
        /// </summary>
        /// <param name="option"></param>
        /// <returns></returns>
        public static string OptionConvertToStatus(SitePublicEnum.Model option)
        {
            // Most options map to a single status code. waitorder maps to the two codes "2,3", and
            // any option not listed gives "-100".
            if (option == SitePublicEnum.Model.notpayorder)
            {
                return "1";
            }
            else if (option == SitePublicEnum.Model.payedorder)
            {
                return "2";
            }
            else if (option == SitePublicEnum.Model.waitorder)
            {
                return "2,3";
            }
            else if (option == SitePublicEnum.Model.sendorder)
            {
                return "4";
            }
            else if (option == SitePublicEnum.Model.finishorder)
            {
                return "5";
            }
            else if (option == SitePublicEnum.Model.invalidorder)
            {
                return "-1";
            }
            else if (option == SitePublicEnum.Model.cancelorder)
            {
                return "-2";
            }
            return "-100";
        }

    }
}
