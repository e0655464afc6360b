/*
 * Inserts Virtual content records. Add checks the object with VerifyAdd, builds a four-character
 * device status string and inserts fourteen columns. It then saves the device data inside the same
 * open factory, and updates the query cache with the new object only after a successful close.
 */
using System;
using SolteVex.Site.Business.Navigate.Base;
using Shove;
using SolteVex.Site.Business.Query;
using Shove.DatabaseFactory;
using SolteVex.Site.Service;

namespace SolteVex.Site.Business.Navigate.Public
{
    public class VirtualCollection : ContentCollection, IContentCollection
    {

        #region 构造
        /// <summary>
        /// Points the base collection at Virtual's table id.
        /// </summary>
        protected VirtualCollection() { TableID = Virtual.TableID; }
        public static VirtualCollection Create()
        {
            return new VirtualCollection();
        }
        public IDataContent Add(IDataContent obj, out string erMsg)
        {
            erMsg = string.Empty;
            // obj must be a Virtual.
            Virtual t = obj as Virtual;
           
            if (!t.VerifyAdd(out erMsg))
            {
                return null;
            }
            // One character per device in the order PC, mobile, Weixin, app; IsPc and IsWeixin
            // true with the others false gives "1010".
            t.LastDevStatus = (t.IsPc ? "1" : "0") + (t.IsMobile ? "1" : "0") + (t.IsWeixin ? "1" : "0") + (t.IsApp ? "1" : "0");
            // The field names here and the values below are paired by position, so both lists must
            // keep the same order and length.
            Factory.FieldCollect fields = new Factory.FieldCollect() 
            {
                 {"DateTime"},
                 {"HtmlFileName"},
                 {"UpdateHTML"},
                 {"HtmlSaveDirectory"},
                 {"LastDevStatus"},
                 {"DeviceP"},
                 {"DeviceM"},
                 {"DeviceW"},
                 {"DeviceApp"},
                 {"ReleId"},
                 {"Price"},
                 {"ReferencePrice"},
                 {"Discount"},
                 {"DiscountType"}
            };
            Factory.FieldValueCollect values = new Factory.FieldValueCollect() 
            {
                {SitePublicFunction.FormatDateTimeToString(t.DateTime)},
                {t.HtmlFileName},
                {t.UpdateHTML},
                {t.HtmlSaveDirectory},
                {t.LastDevStatus},
                {t.IsPc},
                {t.IsMobile},
                {t.IsWeixin},
                {t.IsApp},
                {t.ReleId},
                {t.Price},
                {t.ReferencePrice},
                {t.Discount},
                {t.DiscountType}
            };
            if (!OpenFactory(false))
            {
                // An open failure and an id below 1 both return the message built from code 1.
                erMsg = SitePublicFunction.BuildReturnMsg(1);
                return null;
            }
            try
            {
                t.ID = Factory.Insert(TableName, fields, values);

                // An id below 1 from Insert counts as a failure, and the factory is closed with
                // true.
                if (t.ID < 1)
                {
                    CloseFactory(true);
                    erMsg = SitePublicFunction.BuildReturnMsg(1);
                    return null;
                }
                if (!t.SaveDeviceData(out erMsg))
                {
                    // ID is reset so a failed add does not leave the object carrying the id of the
                    // inserted row; erMsg comes from SaveDeviceData.
                    t.ID = 0;
                    CloseFactory(true);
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
            CloseFactory(false);
            // Reached only when every step has succeeded.
            QueryCacheProxy.Update(t);
            return t;
        }
        #endregion
    }
}
