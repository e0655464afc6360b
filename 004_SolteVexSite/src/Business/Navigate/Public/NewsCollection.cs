using System;
using Shove;
using static Shove.DatabaseFactory.Factory;
using SolteVex.Site.Business.Navigate.Base;
using SolteVex.Site.Service;
using SolteVex.Site.Service.Base;
using SolteVex.Site.Business.Query;

namespace SolteVex.Site.Business.Navigate.Public
{
    public class NewsCollection : ContentCollection, IContentCollection
    {
        /// <summary>
        /// Bound to the News table; Create is the only way to get an instance.
        /// </summary>
        protected NewsCollection() { TableID = News.TableID; }


        public static NewsCollection Create()
        {
            return new NewsCollection();
        }




        public IDataContent Add(IDataContent obj, out string erMsg)
        {
            erMsg = string.Empty;
            // A non-News argument gives null and then fails on VerifyAdd; callers must pass a
            // News.
            News info = obj as News;
            if (!info.VerifyAdd(out erMsg)) { return null; }
            

            // Flag order is Pc, Mobile, Weixin, App; for example Pc and Weixin only give "1010".
            info.LastDevStatus = (info.IsPc ? "1" : "0") + (info.IsMobile ? "1" : "0") + (info.IsWeixin ? "1" : "0") + (info.IsApp ? "1" : "0");

            FieldCollect fields = new FieldCollect("DateTime", "IsAudited", "ReleVirtualType", "HtmlFileName", "UpdateHTML", "HtmlSaveDirectory", "LastDevStatus", "DeviceP", "DeviceM", "DeviceW", "DeviceApp", "Title", "Author", "CopyFrom", "ClickCount", "isHot", "isAllowComments", "UserId", "ToUserId", "WaterMarkConfig", "TypeId");
            // TypeId (the category of the device edited) also goes on the master row, where the comment
            // list and its condition look for the article's category.
            // Values must stay in the same order as the fields above, because they are paired by
            // position.
            FieldValueCollect values = new FieldValueCollect(SitePublicFunction.FormatDateTimeToString(info.DateTime), info.IsAudited, info.ReleVirtualType, info.HtmlFileName, info.UpdateHTML, info.HtmlSaveDirectory, info.LastDevStatus, info.IsPc, info.IsMobile, info.IsWeixin, info.IsApp, info.Title, info.Author, info.CopyFrom, info.ClickCount, info.IsHot, info.IsAllowComments, info.UserId, info.ToUserId, info.WaterMarkConfig, info.TypeId);
                        
            if (!OpenFactory(false))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1);
                return null;
            }
            try
            {
                info.ID = Factory.Insert("T_News", fields, values);

                // An id below 1 means the insert failed; the factory is closed with true on this path.
                if (info.ID < 1)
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
            // Device data is saved in the same session; on failure the id is reset to 0 so the
            // object is not taken as saved.
            if (!info.SaveDeviceData(out erMsg))
            {
                info.ID = 0;
                CloseFactory(true);
                return null;
            }
            CloseFactory(false);


            // The query cache is updated only after a successful close, so cached lists pick up
            // the new item.
            QueryCacheProxy.Update(info);

            return info;
        }

    

      

    }
}
