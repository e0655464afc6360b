/*
 * Inserts one Job record. The object is validated, a four-character device flag string is built
 * from its four device booleans, and parallel field and value lists are inserted through the
 * inherited factory. Device data is then saved under the new ID. Once the factory is opened, every
 * later exit closes it: with true on each failure path, and with false only after both the insert
 * and the device save succeed. On success the query cache is updated and the object is returned
 * with its new ID. On failure null is returned and erMsg gives the reason.
 */
using System;
using SolteVex.Site.Business.Navigate.Base;
using SolteVex.Site.Business;
using SolteVex.Site.Business.Query;

namespace SolteVex.Site.Business.Navigate.Public
{
    public class JobCollection : ContentCollection, IContentCollection
    {
        /// <summary>
        /// Binds this collection to Job's table ID. Instances come only from Create, because the
        /// constructor is protected.
        /// </summary>
        protected JobCollection()
        {
            TableID = Job.TableID;
        }

        public static JobCollection Create()
        {
            return new JobCollection();
        }
        public IDataContent Add(IDataContent obj, out string erMsg)
        {
            erMsg = string.Empty;
            Job dataInfo = obj as Job;

            // 验证数据合法性 
            if (!dataInfo.VerifyAdd(out erMsg))
            {
                return null;
            }

            // Packs the device flags into one character each, in the order PC, mobile, Weixin,
            // App. For example, IsPc true, IsMobile false, IsWeixin true and IsApp false give
            // "1010".
            dataInfo.LastDevStatus = (dataInfo.IsPc ? "1" : "0") + (dataInfo.IsMobile ? "1" : "0") + (dataInfo.IsWeixin ? "1" : "0") + (dataInfo.IsApp ? "1" : "0");

            // 初始化字段和默认值
            Shove.DatabaseFactory.Factory.FieldCollect infoFields = new Shove.DatabaseFactory.Factory.FieldCollect 
                                                                     { 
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
                                                                         "Name",
                                                                        "Number",
                                                                        "Address",
                                                                        "Age"
                                                                     };
            // Values pair with the field names above by position, so adding or moving a column
            // means changing both lists at the same index.
            Shove.DatabaseFactory.Factory.FieldValueCollect infoValues = new Shove.DatabaseFactory.Factory.FieldValueCollect
                                                                       {
                                                                           SitePublicFunction.FormatDateTimeToString(dataInfo.DateTime), 
                                                                           dataInfo.IsAudited, 
                                                                           dataInfo.ReleVirtualType, 
                                                                           dataInfo.HtmlFileName, 
                                                                           dataInfo.UpdateHTML,
                                                                           dataInfo.HtmlSaveDirectory,
                                                                           dataInfo.LastDevStatus,
                                                                           dataInfo.IsPc, 
                                                                           dataInfo.IsMobile,
                                                                           dataInfo.IsWeixin,
                                                                           dataInfo.IsApp,
                                                                           dataInfo.Name,
                                                                           dataInfo.Number,
                                                                           dataInfo.Address,
                                                                           dataInfo.Age
                                                                       };

            // If the connection cannot be opened, the generic message for code 1 is returned and
            // nothing is written.
            if (!this.OpenFactory(false))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1);
                return null;
            }
            try
            {
                dataInfo.ID = Factory.Insert(TableName, infoFields, infoValues);

                // An ID below 1 is treated as a failed insert, and the factory is closed with true
                // before returning null.
                if (dataInfo.ID < 1)
                {
                    erMsg = SitePublicFunction.BuildReturnMsg(1);
                    CloseFactory(true);
                    return null;
                }
                // Device data is saved only after the insert, because it needs the new ID. If
                // saving fails, the ID is reset to 0 so the object does not look stored, and erMsg
                // comes from SaveDeviceData.
                if (!dataInfo.SaveDeviceData(out erMsg))
                {
                    dataInfo.ID = 0;
                    CloseFactory(true);
                    return null;
                }
            }
            catch (Exception ex)
            {
                // An exception from either the insert or the device save is logged, its message is
                // returned in erMsg, and the factory is closed with true.
                this.CloseFactory(true);
                erMsg = ex.Message;
                SitePublicFunction.RecordError(ex);
                return null;
            }
            // The query cache is touched only after the factory closes with false, so a failed add
            // never reaches it.
            CloseFactory(false);
            QueryCacheProxy.Update(dataInfo);
            return dataInfo;
        }

    }

}
