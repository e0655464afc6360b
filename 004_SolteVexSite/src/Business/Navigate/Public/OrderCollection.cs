/*
 * Adds order records: Create returns a collection tied to the order table, and Add checks an
 * order, inserts its fields, saves its device data, then refreshes the query cache. Add opens the
 * factory and closes it with true on every failure path, and with false only once both the insert
 * and the device save succeed.
 */
using System;
using Shove;
using System.Web;
using SolteVex.Site.Business.Navigate.Base;
using SolteVex.Site.Service.Base;
using SolteVex.Site.Business.Query;
using Shove.DatabaseFactory;

namespace SolteVex.Site.Business.Navigate.Public
{
    /// <summary>
    /// 网上订单集合
    /// </summary>
    public class OrderCollection : ContentCollection, IContentCollection
    {
        /// <summary>
        /// 创建新实例
        /// </summary>
        protected OrderCollection()
        {
            // Taking the order's TableID ties this collection to the same table that Order uses.
            TableID = Order.TableID;
        }
        /// <summary>
        /// 创建新实例
        /// </summary>
        /// <returns>网上订单集合实例</returns>
        public static OrderCollection Create()
        {
            return new OrderCollection();
        }
        /// <summary>
        /// 新增一条记录
        /// </summary>
        /// <param name="obj">等待新增的对象</param>
        /// <param name="erMsg">错误信息,无错误为string.Empty,下同</param>
        /// <returns>执行后的对象</returns>
        public IDataContent Add(IDataContent obj, out string erMsg)
        {
            erMsg = string.Empty;

            Order order = obj as Order;

            if (!order.VerifyAdd(out erMsg))
                return null;

            // Packs the four device flags into a string in PC, mobile, Weixin, App order; for
            // example, PC and App only gives "1001".
            order.LastDevStatus = (order.IsPc ? "1" : "0") + (order.IsMobile ? "1" : "0") + (order.IsWeixin ? "1" : "0") + (order.IsApp ? "1" : "0");

            // Field names and values are paired by position, so both lists must keep the same
            // order and length.
            Factory.FieldCollect fc = new Factory.FieldCollect("DateTime", "IsAudited", "ReleVirtualType", "HtmlFileName", "UpdateHTML", "HtmlSaveDirectory", "LastDevStatus",
                "DeviceP", "DeviceM", "DeviceW", "DeviceApp", "UserId", "OrderNumber", "Telephone", "Mobile", "Fax", "Company", "IsRead", "CompanyUrl", "Address", "Email", "PostCode", "MSN", "QQ", "DeliveryTime", "ClientIp", "Name");
            Factory.FieldValueCollect fvc = new Factory.FieldValueCollect(SitePublicFunction.FormatDateTimeToString(order.DateTime), order.IsAudited, order.ReleVirtualType, order.HtmlFileName, order.UpdateHTML, order.HtmlSaveDirectory, order.LastDevStatus,
                    order.IsPc, order.IsMobile, order.IsWeixin, order.IsApp, order.UserId, order.OrderNumber, order.Telephone, order.Mobile, order.Fax, order.Company, order.IsRead, order.CompanyUrl, order.Address, order.Email, order.PostCode, order.MSN, order.QQ, SitePublicFunction.FormatDateTimeToString(order.DeliveryTime), order.ClientIp, order.Name);

            if (!this.OpenFactory(false))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1);
                return null;
            }

            try
            {
                order.ID = Factory.Insert(this.TableName, fc, fvc);
                // Insert returns the new record ID, and any value below 1 is treated as a failed
                // insert.
                if (order.ID < 1)
                {
                    this.CloseFactory(true);
                    erMsg = SitePublicFunction.BuildReturnMsg(1);
                    return null;
                }
            }
            catch (Exception exc)
            {
                this.CloseFactory(true);
                erMsg = exc.Message;
                SitePublicFunction.RecordError(exc);
                return null;
            }

            // Device data is saved only after order.ID has been set by the insert; if it fails,
            // the ID goes back to 0 and the factory is closed with true.
            if (!order.SaveDeviceData(out erMsg))
            {
                order.ID = 0;
                this.CloseFactory(true);
                return null;
            }

            this.CloseFactory(false);

            // The cache is refreshed only after a fully successful add.
            QueryCacheProxy.Update(order);

            return order;
        }
    }
}
