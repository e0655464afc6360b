/*
 * Represents one order status row from F8_OrderStatus and keeps the full status list in a static
 * field loaded on first use. GetStatus reads every row once and builds one object per row, and
 * StatusName searches that list by Identify. The display name is held per language and chosen by
 * the current page language tag. OptionConvertToStatus turns an order filter option into the
 * status value text used for that filter.
 */
using Shove;
using Shove.DatabaseFactory;
using SolteVex.Site.Business;
using SolteVex.Site.Cache;
using SolteVex.Site.Cache.CachePage;
using SolteVex.Site.Service.Base;
using System;
using System.Collections.Generic;
using System.Data;
using FieldCollect = Shove.DatabaseFactory.Factory.FieldCollect;

namespace SolteVex.Site.Service
{
    public class OrderStatus : Base.Service
    {
        #region Fields
        /// <summary>
        /// Columns read by GetStatus; Init expects each of them in the row.
        /// </summary>
        public static string[] QueryFields = new string[] { "Id", "OrderStatus", "FontStatus", "Identify", "Description", "IsShow", "FontStatusEN" };
        #endregion
        #region Properties
        public string OrderState { get; set; } //订单状态
        /// <summary>
        /// Holds display names under the keys FontStatus and FontStatusEN, filled by Init.
        /// </summary>
        private Dictionary<string, string> _fontStatus = new Dictionary<string, string>();
        public string FontStatus //显示名称
        {
            get
            {
                // The key is FontStatus plus the language tag, so the tag must be empty or EN to
                // hit a key that Init added. On an object from Create() nothing is stored until
                // the setter runs, and reading a missing key throws.
                string lag = PageUtilitiy.LanguageTag();
                return _fontStatus["FontStatus" + lag];
            }
            set
            {
                string lag = PageUtilitiy.LanguageTag();
                _fontStatus["FontStatus" + lag] = value;
            }
        }
        public int Identify { get; set; } //状态唯一标识
        public string Description { get; set; } //描述
        public bool IsShow { get; set; } //是否在搜索订单里显示
        #endregion

        #region Constructor
        protected OrderStatus()
        {
        }

        protected OrderStatus(DataRow rowInfo)
        {
            this.TableName = "F8_OrderStatus";
            Init(rowInfo);
        }

        private void Init(DataRow rowInfo)
        {
            // A null row leaves every property at its default.
            if (rowInfo == null) return;
            this.ID = _Convert.StrToLong(rowInfo["Id"].ToString(), 0);
            this.OrderState = rowInfo["OrderStatus"].ToString();
            this.Identify = _Convert.StrToInt(rowInfo["Identify"].ToString(), -1);
            this.Description = rowInfo["Description"].ToString();
            this.IsShow = _Convert.StrToBool(rowInfo["IsShow"].ToString(), false);
            // Add throws on a duplicate key, so Init must run only once per object, as the
            // constructor does.
            _fontStatus.Add("FontStatus", rowInfo["FontStatus"].ToString());
            _fontStatus.Add("FontStatusEN", rowInfo["FontStatusEN"].ToString());
        }

        /// <summary>
        /// 创建空的订单状态对象
        /// </summary>
        /// <returns></returns>
        public static OrderStatus Create()
        {
            return new OrderStatus();
        }

        public static OrderStatus Create(DataRow rowInfo)
        {
            return new OrderStatus(rowInfo);
        }

        /// <summary>
        /// Shared by all callers for the life of the process; nothing in this class resets it, so
        /// later edits to the status table are not seen after the first load.
        /// </summary>
        private static List<OrderStatus> _GetStatus = null;
        /// <summary>
        /// 返回订单状态集合
        /// </summary>
        /// <returns></returns>
        public static List<OrderStatus> GetStatus()
        {
            if (_GetStatus != null)
            {
                return _GetStatus;
            }
            DBFactory F = DBFactory.Create(false);
            DataTable dt = new DataTable();
            try
            {
                dt = F.Factory.Open("F8_OrderStatus", new FieldCollect(QueryFields), string.Empty, string.Empty, 0, 0);
            }
            catch (Exception ex)
            {
                // On a read error the error is logged and null is returned without setting the
                // cache, so the next call tries the database again.
                F.CloseFactory(true);
                SitePublicFunction.RecordError(ex);
                return null;
            }
            F.CloseFactory(false);
            if (dt == null)
            {
                return null;
            }
            _GetStatus = new List<OrderStatus>();
            foreach (DataRow dr in dt.Rows)
            {
                _GetStatus.Add(new OrderStatus(dr));
            }
            dt.Dispose();
            return _GetStatus;
        }
        /// <summary>
        /// 返回订单状态名称及显示名
        /// </summary>
        /// <param name="unifyId"></param>
        /// <returns></returns>
        public static OrderStatus StatusName(int unifyId)
        {
            // Returns the first loaded status whose Identify equals unifyId, or null if none does.
            List<OrderStatus> statusList = OrderStatus.GetStatus();
            foreach (OrderStatus status in statusList)
            {
                if (status.Identify == unifyId)
                {
                    return status;
                }
            }
            return null;
        }

        #endregion
        #region Function

        /// <summary>
        /// 验证修改
        /// </summary>
        /// <param name="erMsg"></param>
        /// <returns></returns>
        public override bool VerifyUpdate(out string erMsg)
        {
            erMsg = string.Empty;
            // An update needs a stored record, meaning a positive ID; erMsg stays empty either
            // way.
            if (ID <= 0)
                return false;
            return true;
        }

        /// <summary>
        /// 验证新增
        /// </summary>
        /// <param name="erMsg"></param>
        /// <returns></returns>
        public override bool VerifyAdd(out string erMsg)
        {
            erMsg = string.Empty;
            return true;
        }

        /// <summary>
        /// 将枚举转换为订单状态数值
        /// </summary>
        /// <param name="option"></param>
        /// <returns></returns>
        public static string OptionConvertToStatus(SitePublicEnum.Model option)
        {
            // Example: waitorder gives "2,3", covering both the paid and the awaiting-shipment
            // values, while any option not listed here gives "-100".
            if (option == SitePublicEnum.Model.notpayorder) //未付款
            {
                return "1";
            }
            else if (option == SitePublicEnum.Model.payedorder) //已付款
            {
                return "2";
            }
            else if (option == SitePublicEnum.Model.waitorder) //待发货
            {
                return "2,3";
            }
            else if (option == SitePublicEnum.Model.sendorder) //已发货
            {
                return "4";
            }
            else if (option == SitePublicEnum.Model.finishorder) //完成订单
            {
                return "5";
            }
            else if (option == SitePublicEnum.Model.invalidorder) //无效订单
            {
                return "-1";
            }
            else if (option == SitePublicEnum.Model.cancelorder) //已取消
            {
                return "-2";
            }
            else
            {
                return "-100";
            }
        }
        #endregion
    }
}
