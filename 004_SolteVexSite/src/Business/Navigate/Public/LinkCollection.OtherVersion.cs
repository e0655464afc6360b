/*
 * Inserts a new Link row and returns the saved link, or null with an error message in erMsg. Add
 * first checks the link with VerifyAdd and packs its four device flags into LastDevStatus. It then
 * opens the factory, inserts the row, and calls SaveDeviceData. Every failure closes the factory
 * with true and returns null. On success the factory is closed normally and the link is passed to
 * QueryCacheProxy.Update.
 */
using SolteVex.Site.Business.Query;
using SolteVex.Site.Business.Navigate.Base;
using System;
using Shove;
using FieldCollect = Shove.DatabaseFactory.Factory.FieldCollect;
using FieldValueCollect = Shove.DatabaseFactory.Factory.FieldValueCollect;


namespace SolteVex.Site.Business.Navigate.Public
{
    public class LinkCollection : SolteVex.Site.Business.Navigate.Base.ContentCollection, SolteVex.Site.Business.Navigate.Base.IContentCollection
    {
        #region 构造函数
        protected LinkCollection() { TableID = Link.TableID; }
        #endregion

        #region 静态创建方法
        public static LinkCollection Create()
        {
            return new LinkCollection();
        }
        #endregion
        
        #region 重载添加方
        /// <summary>
        /// obj must be a Link, because the cast result is used directly. erMsg is always assigned,
        /// either by VerifyAdd or by a later failure branch.
        /// </summary>
        public IDataContent Add(IDataContent obj, out string erMsg)
        {
            erMsg = string.Empty;
            Link link = obj as Link;
            if(!link.VerifyAdd(out erMsg))
                return null;
            // Builds a four-character string of '1'/'0' flags in the order PC, mobile, Weixin,
            // App. For example, IsPc and IsWeixin set with the others clear gives "1010".
            link.LastDevStatus = (link.IsPc?"1":"0") + (link.IsMobile?"1":"0") + (link.IsWeixin?"1":"0") + (link.IsApp ? "1":"0");   
            #region 设置字段值
            // The field names and the values on the next line are matched by position, so both
            // arrays must keep the same order and length.
            FieldCollect fieldCollect = new FieldCollect( new string[] { "DateTime",  "IsAudited", "ReleVirtualType",  "HtmlFileName", "UpdateHTML", "HtmlSaveDirectory", "LastDevStatus", "DeviceP","DeviceM","DeviceW","DeviceApp", "Name", "Url", "UserId" });
            FieldValueCollect fieldValueCollect = new FieldValueCollect(new object[] { SitePublicFunction.FormatDateTimeToString(link.DateTime), link.IsAudited, link.ReleVirtualType, link.HtmlFileName, link.UpdateHTML, link.HtmlSaveDirectory, link.LastDevStatus, link.IsPc,link.IsMobile,link.IsWeixin,link.IsApp, link.Name, link.Url, link.UserId});
            #endregion        
			if(!OpenFactory())
            {
                 erMsg = SitePublicFunction.BuildReturnMsg(SolteVex.Site.Service.Base.Error.Exception);
                return null;
            }
			try
            {
				link.ID = Factory.Insert(TableName, fieldCollect, fieldValueCollect);
                // An insert that returns an id below 1 is treated as a failure, and the
                // factory is closed on this path.
                if(link.ID<1)
                {
                    CloseFactory(true);
                    erMsg = SitePublicFunction.BuildReturnMsg(SolteVex.Site.Service.Base.Error.Exception);
                    return null;
                }
            }
            catch(Exception ee)
            {
                // On an exception, the message is returned to the caller and the exception is also
                // recorded through RecordError.
                CloseFactory(true);
                erMsg = ee.Message;
                SolteVex.Site.Business.SitePublicFunction.RecordError(ee);
                return null;
            }
            // Device data is saved only after the row has an id. If that step fails, ID is set
            // back to 0, so the Link object does not keep the new id.
            if(!link.SaveDeviceData(out erMsg))
            {
                link.ID = 0;
                CloseFactory(true);
                return null;
            }
            CloseFactory();
            QueryCacheProxy.Update(link);
            return link;
        }
        #endregion
	
	}
}
