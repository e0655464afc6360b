/*
 * Adds a generic virtual content entry with its price and discount fields. The steps run in order
 * through one opened factory: verification, device flag string, one insert, the per-device data
 * and a cache update. Failures return null with erMsg set, after closing the factory with true
 * once it was opened.
 */
using System;

using Shove.DatabaseFactory;

using SolteVex.Site.Service.Base;
using SolteVex.Site.Business.Navigate.Base;
using SolteVex.Site.Business.Navigate.Field;
using SolteVex.Site.Business.Service;
using SolteVex.Site.Business.Query;

using FieldCollect = Shove.DatabaseFactory.Factory.FieldCollect;
using FieldValueCollect = Shove.DatabaseFactory.Factory.FieldValueCollect;

namespace SolteVex.Site.Business.Navigate.Public
{
	public class VirtualCollection : ContentCollection ,IContentCollection
	{
		/// <summary>
		/// 构造函数
		/// </summary>
		protected VirtualCollection()
		{
			TableID = Virtual.TableID;
		}

        /// <summary>
        /// 实例化信息列表序列类[通用虚拟]
        /// </summary>
        public static VirtualCollection Create()
        {
            return new VirtualCollection();
        }

        /// <summary>
        /// Hides the base Add with new. Because the class lists IContentCollection again, calls
        /// through that interface reach this method too, while calls through a ContentCollection
        /// reference do not. obj must be a Virtual.
        /// </summary>
        public new IDataContent Add(IDataContent obj, out string erMsg)
        {
            erMsg = string.Empty;
            Virtual d = obj as Virtual;
            if (!d.VerifyAdd(out erMsg))
            {
                return null;
            }

            // Flag string in the order PC, mobile, Weixin, app; PC and mobile only gives "1100".
            d.LastDevStatus = (d.IsPc ? "1" : "0") + (d.IsMobile ? "1" : "0")+(d.IsWeixin?"1":"0")+(d.IsApp?"1":"0");

            // Filled by a collection initializer, so the values below must keep the same order as
            // these names.
            FieldCollect fc = new FieldCollect
            {
                "DateTime",
                "HtmlFileName", "UpdateHTML", "HtmlSaveDirectory", "LastDevStatus",
                "DeviceP", "DeviceM","DeviceW","DeviceApp","ReleId",
                "Price", "ReferencePrice", "Discount", "DiscountType"
            };

            // Unlike the résumé add, DateTime goes in as a formatted string rather than the raw
            // value.
            FieldValueCollect fvc = new FieldValueCollect()
            {
                SitePublicFunction.FormatDateTimeToString(d.DateTime),
                d.HtmlFileName, d.UpdateHTML, d.HtmlSaveDirectory,  d.LastDevStatus, 
                d.IsPc, d.IsMobile, d.IsWeixin,d.IsApp,d.ReleId,
                d.Price,d.ReferencePrice,d.Discount,d.DiscountType
            };

            if (!OpenFactory(false))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1);
                return null;
            }
            try
            {
                d.ID = Factory.Insert(TableName, fc, fvc);

                // An id below 1 counts as a failed insert.
                if (d.ID < 1)
                {
                    CloseFactory(true);
                    erMsg = SitePublicFunction.BuildReturnMsg(1);
                    return null;
                }
            }
            catch (Exception ex)
            {
                CloseFactory(true);
                erMsg = ex.Message;
                SitePublicFunction.RecordError(ex);
                return null;
            }

            if (!d.SaveDeviceData(out erMsg))
            {
                // Clears the id so the returned state does not point at the row inserted above.
                d.ID = 0;
                CloseFactory(true);
                return null;
            }

            CloseFactory(false);

            QueryCacheProxy.Update(d);

            return d;
        }
	}
}
