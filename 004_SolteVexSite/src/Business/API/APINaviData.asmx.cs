/*
 * Serves app clients over an XML web service: reading paged navigation and content data, reading
 * related items, collecting recently pushed items, posting new records, counting news clicks, and
 * returning zipped image bundles. Most web methods run the same gates before touching data: record
 * the device type in CachePage.CurrentVisitDevice, compare siteId with SitePublicValue.SiteId,
 * reject timestamps more than 15 minutes old, verify the sign with SitePublicFunction.CheckSign,
 * and refuse service once an unpurchased trial has expired. Every reply is an XML string. Success
 * is a <Result> element with Number 1, and failure is an APIMethod.BuildXMLMsg code. Successful
 * reads and posts then record a per-device daily visit through VisitTotall. GetByNavigateId
 * rewrites its request and hands it to GetByTableId, which runs the full checks again.
 */
namespace SolteVex.Site.Business.API
{
    using DataHelper;
    using Enyim.Caching;
    using Enyim.Caching.Memcached;
    using SolteVex.Site.Business.Others;
    using SolteVex.Site.Business.Navigate.Base;
    using SolteVex.Site.Business.Navigate.Field;
    using SolteVex.Site.Business.Navigate.Public;
    using SolteVex.Site.Cache;
    using SolteVex.Site.Service.Base;
    using IService = SolteVex.Site.Business.Navigate.Base.IService;
    using Shove;
    using Shove.DatabaseFactory;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.IO;
    using System.Text;
    using System.Text.RegularExpressions;
    using System.Web;
    using System.Web.Services;
    using System.Web.UI;
    using System.Xml;

    /// <summary>
    /// The class keeps no instance state. Each method first writes the static
    /// CachePage.CurrentVisitDevice, then reads site-wide settings from SitePublicValue, so every
    /// request runs its data calls after that device value is set.
    /// </summary>
    [WebService(Namespace="http://service.example/")]
    [WebServiceBinding(ConformsTo=WsiProfiles.BasicProfile1_1)]
    public class APINaviData : WebService
    {
        /// <summary>
        /// Turns a navigate ID into a table ID and forwards the request to GetByTableId. A source
        /// of 1 picks the navigate's TypeTableId and 2 picks its ContentTableId. Any other source
        /// returns -1007, and a resolved table ID of 0 returns -1004. The timestamp is not checked
        /// here; GetByTableId checks it after forwarding. The client signs navigateId and source,
        /// and this method signs the forwarded call itself, so clients never send table IDs.
        /// </summary>
        [WebMethod]
        public string GetByNavigateId(string deviceID, int siteId, int deviceType, int navigateId, int source, string fields, string cnd, string order, int rowIndex, int pageSize, string filterHtmlescapeColumns, bool isRefreshCache, string lastCacheTime, string timestamp, string sign)
        {
            CachePage.CurrentVisitDevice = deviceType;//当前访问设备
            string info = string.Empty;

            // The sign is checked over the arguments exactly as the client sent them, before cnd
            // is rewritten below. The argument order here has to match the order the client hashed
            // them in.
            if(!SitePublicFunction.CheckSign(sign, SitePublicFunction.PublicKey, deviceID, siteId.ToString(), deviceType.ToString(), navigateId.ToString(), source.ToString(), fields, cnd, order, rowIndex.ToString(), pageSize.ToString(), filterHtmlescapeColumns, isRefreshCache.ToString(), lastCacheTime.ToString(), timestamp))
            {
                return APIMethod.BuildXMLMsg(-1001, "签名错误");
            }

            // Service is refused only when all three hold: the app is not bought, IsOpenApp equals
            // 2, and AppReleaseTestExpireTime is already in the past.
            if(!SitePublicValue.Service.IsBuyApp && SitePublicValue.Service.IsOpenApp == 2 && SitePublicValue.Service.AppReleaseTestExpireTime < System.DateTime.Now)
            {
                return APIMethod.BuildXMLMsg(-1200, SitePublicValue.SiteInfo.Company + "的" + SitePublicValue.SiteInfo.SiteName + "试用已到期，如确认需要，请 登陆移动云网站销售官网(http://sales.example) 或下载 官方客户端 进行付费开通。");
            }

            int tableId = -1;
            Navigate navigate = Navigate.Create(navigateId);
            string type = string.Empty;

            if(source == 1)
            {
                tableId = navigate.TypeTableId;
            }
            else if(source == 2)
            {
                tableId = navigate.ContentTableId;
            }
            else
            {
                return APIMethod.BuildXMLMsg(-1007, "【source】参数错误");
            }

            if(tableId == 0)
            {
                return APIMethod.BuildXMLMsg(-1004, "无数据");
            }

            if(source == 2)
            {
                // For content rows the condition is limited to the navigate's type IDs, unless the
                // caller already filters on " typeid". That test is case-insensitive but needs the
                // leading space. Example: cnd "IsShow=1" becomes "TypeId in (<AllTypeIDS>) and
                // (IsShow=1)".
                if(!cnd.ToLower().Contains(" typeid"))
                {
                    cnd = string.IsNullOrEmpty(cnd) ? ("TypeId in (" + Navigate.Create(navigateId).AllTypeIDS + ")") : ("TypeId in (" + Navigate.Create(navigateId).AllTypeIDS + ") and (" + (cnd) + ")");
                }
            }
            else
            {
                // Type rows are limited to this navigate. Example: navigateId 5 and an empty cnd
                // give "NavigateId=5", and cnd "IsShow=1" gives "NavigateId=5 and (IsShow=1)".
                cnd = string.IsNullOrEmpty(cnd) ? ("NavigateId=" + navigateId) : ("NavigateId=" + navigateId + " and (" + cnd + ")");
            }

            // The caller's sign is replaced with an MD5 over the same values GetByTableId passes
            // to CheckSign, in the same order and with no separators, followed by PublicKey. These
            // values include the resolved tableId and the rewritten cnd. Booleans concatenate as
            // "True" or "False", which matches isRefreshCache.ToString().
            sign = Shove._Security.Encrypt.MD5(deviceID.ToString() + siteId.ToString() + deviceType.ToString() + tableId.ToString() + fields + cnd + order + rowIndex + pageSize + filterHtmlescapeColumns + isRefreshCache + lastCacheTime + timestamp + SitePublicFunction.PublicKey);
            return GetByTableId(deviceID, siteId, deviceType, tableId, fields, cnd, order, rowIndex, pageSize, filterHtmlescapeColumns, isRefreshCache, lastCacheTime, timestamp, sign);
        }

        /// <summary>
        /// Returns one page of rows from a single listed table as XML. The checks run in a fixed
        /// order: table list, non-empty fields and cnd, site ID, timestamp, sign, then trial. Only
        /// after all of them pass is cnd rewritten and the query run. RowsCount reports the full
        /// match count from Count, not the size of the page returned.
        /// </summary>
        [WebMethod]
        public string GetByTableId(string deviceID, int siteId, int deviceType, int tableId, string fields, string cnd, string order, int rowIndex, int pageSize, string filterHtmlescapeColumns, bool isRefreshCache, string lastCacheTime, string timestamp, string sign)
        {
            CachePage.CurrentVisitDevice = deviceType;

            // The table ID is wrapped in commas before the search, so only whole entries match.
            // Example: tableId 2 searches for ",2," and is not found inside ",102,". Example:
            // tableId 1 matches nothing and returns -1007.
            if(!",8,18,12,6,3,29,30,28,27,58,72,17,10,5,2,7,15,25,26,57,71,102,".Contains("," + tableId.ToString() + ","))
            {
                return APIMethod.BuildXMLMsg(-1007, "无效的参数");
            }

            // Both values are required. This is also why, past this point, cnd always has content
            // and the refresh step below always takes its " and ..." branch.
            if(string.IsNullOrEmpty(fields) || string.IsNullOrEmpty(cnd))
            {
                return APIMethod.BuildXMLMsg(-1007, "无效的参数");
            }

            if(SitePublicValue.SiteId != siteId)
            {
                return APIMethod.BuildXMLMsg(-1006, "无效的站点ID");
            }

            try
            {
                // DateTime.Parse reads the timestamp using the server's culture. Example: a
                // timestamp of 10:00 checked at 10:16 gives 10:15 < 10:16, so the request has
                // expired. Timestamps in the future are not rejected.
                DateTime dt = DateTime.Parse(timestamp);
                if(dt.AddMinutes(15) < DateTime.Now)
                {
                    return APIMethod.BuildXMLMsg(-1001, "已过期");
                }
            }
            catch(Exception ex)
            {
                // Any timestamp that cannot be parsed, including null, ends up here with code
                // -1005.
                return APIMethod.BuildXMLMsg(-1005, "时间格式错误,格式:yyyy-MM-dd HH:mm:ss");
            }

            // The sign covers every request argument in this exact order, with booleans as "True"
            // or "False". Adding or reordering parameters means changing this list and the
            // client's hash together.
            if(!SitePublicFunction.CheckSign(sign, SitePublicFunction.PublicKey, deviceID, siteId.ToString(), deviceType.ToString(), tableId.ToString(), fields, cnd, order, rowIndex.ToString(), pageSize.ToString(), filterHtmlescapeColumns, isRefreshCache.ToString(), lastCacheTime.ToString(), timestamp))
            {
                return APIMethod.BuildXMLMsg(-1001, "签名错误");
            }

            if(!SitePublicValue.Service.IsBuyApp && SitePublicValue.Service.IsOpenApp == 2 && SitePublicValue.Service.AppReleaseTestExpireTime < System.DateTime.Now)
            {
                return APIMethod.BuildXMLMsg(-1200, SitePublicValue.SiteInfo.Company + "的" + SitePublicValue.SiteInfo.SiteName + "试用已到期，如确认需要，请 登陆移动云网站销售官网(http://sales.example) 或下载 官方客户端 进行付费开通。");
            }
            // An incremental refresh only returns rows changed after lastCacheTime. That time is
            // converted to a Windows file time (100-nanosecond ticks) and compared as text against
            // the DataVersion column.
            if(isRefreshCache)
            {
                long fileTime = 0;
                try
                {
                    // If the conversion throws, the client gets the same -1005 format error as for
                    // a bad timestamp.
                    fileTime = _Convert.StrToDateTime(lastCacheTime, DateTime.Now.ToString()).ToFileTime();
                }
                catch(Exception ex)
                {
                    return APIMethod.BuildXMLMsg(-1005, "时间格式错误,格式:yyyy-MM-dd HH:mm:ss");
                }

                cnd += string.IsNullOrEmpty(cnd) ? ("DataVersion > '" + fileTime + "'") : (" and DataVersion > '" + fileTime + "'");
            }

            // Every occurrence of "App_" is removed, wherever it appears. Example: "App_Name='x'"
            // becomes "Name='x'".
            cnd = cnd.Replace("App_", "");

            // Any "IsShow=1" form, with or without brackets and spaces, is replaced by the bare
            // "[IsShow]". Example: "[IsShow] = 1 and Hits>0" becomes "[IsShow] and Hits>0". How a
            // bare [IsShow] is handled is left to the collection's query layer.
            cnd = Regex.Replace(cnd, @"\[*IsShow\]*\s*=\s*1", "[IsShow]");
            // Count receives this same rewritten condition, so RowsCount and the page are filtered
            // the same way.
            string where = cnd;
            // The deviceType integer is cast straight to DeviceDataType and passed to both Count
            // and ChildrensByObject.
            SitePublicEnum.DeviceDataType deviceDataType = ((SitePublicEnum.DeviceDataType)deviceType);
            string result = string.Empty;
            string curCount = string.Empty;
            List<IService> datas = null;
            try
            {
                // Table 8 is served by NavigateCollection. Each of its children is added one by
                // one into the shared List<IService>, so both branches hand the same list type to
                // the serializer.
                if(tableId == 8)
                {
                    NavigateCollection navigateCollection = NavigateCollection.Create();
                    int count;
                    count = navigateCollection.Count(deviceDataType, where);
                    curCount = count.ToString();
                    datas = new List<IService>();
                    navigateCollection.ChildrensByObject(deviceDataType, cnd, order, rowIndex, pageSize).ForEach(item => { datas.Add(item); });
                }
                else
                {
                    // Every other listed table gets a collection from
                    // DataCollectionFactory.CreateByTable. CreateGeneral is called once for the
                    // count and once for the page.
                    SolteVex.Site.Business.Navigate.Base.DataCollectionFactory dataCollectionFactory = SolteVex.Site.Business.Navigate.Base.DataCollectionFactory.CreateByTable(tableId);
                    int count;
                    count = dataCollectionFactory.CreateGeneral().Count(deviceDataType, where);
                    curCount = count.ToString();
                    datas = dataCollectionFactory.CreateGeneral().ChildrensByObject(deviceDataType, cnd, order, rowIndex, pageSize);
                }
            }
            catch(Exception ex)
            {
                // Query failures are logged, and the exception message goes back to the client
                // with code -1100.
                SitePublicFunction.RecordError(ex);
                return APIMethod.BuildXMLMsg(-1100, ex.Message);
            }
            // The visit is recorded before the empty check, so a call that finds no rows still
            // counts as a visit.
            VisitTotall(deviceID);
            if(datas.Count == 0)
            {
                // An empty page returns -1004 even when Count found matches. For example, a
                // rowIndex past the last row gives this result.
                return APIMethod.BuildXMLMsg(-1004, "数据为空");
            }

            result = "<Result CurrentDateTime=\"" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "\" RowsCount=\"" + curCount + "\" Number=\"1\" Msg=\"成功\">";
            // Field names are split on commas and empty entries are dropped, so "Id,,Name,"
            // becomes ["Id","Name"]. filterHtmlescapeColumns is passed unchanged to
            // DataTableRowToXML.
            result += APIMethod.DataTableRowToXML(datas, fields.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries), filterHtmlescapeColumns);
            result += "</Result>";
            return result;
        }

        /// <summary>
        /// 获取关联内容数据
        /// </summary>
        /// <param name="siteId"></param>
        /// <param name="deviceType"></param>
        /// <param name="navigateId"></param>
        /// <param name="contentId"></param>
        /// <param name="timestamp"></param>
        /// <param name="sign"></param>
        /// <returns></returns>
        [WebMethod]
        public string GetByRelevanceData(string deviceID, int siteId, int deviceType, int navigateId, long contentId, string timestamp, string sign)
        {
            // Lists the items related to one content ID, one row per T_NavigateRelation entry.
            // Each row carries RelaNavigateId, RelaTypeId, RelaContentId and a display Name looked
            // up from the related content. The method checks the site ID, timestamp, sign and
            // trial in that order, but it takes no fields or cnd.
            CachePage.CurrentVisitDevice = deviceType;

            if(SitePublicValue.SiteId != siteId)
            {
                return APIMethod.BuildXMLMsg(-1006, "无效的站点ID");
            }

            try
            {
                DateTime dt = DateTime.Parse(timestamp);
                if(dt.AddMinutes(15) < DateTime.Now)
                {
                    return APIMethod.BuildXMLMsg(-1001, "已过期");
                }
            }
            catch(Exception ex)
            {
                return APIMethod.BuildXMLMsg(-1005, "时间格式错误,格式:yyyy-MM-dd HH:mm:ss");
            }

            // This sign covers only deviceID, siteId, deviceType, navigateId, contentId and
            // timestamp, in that order.
            if(!SitePublicFunction.CheckSign(sign, SitePublicFunction.PublicKey, deviceID, siteId.ToString(), deviceType.ToString(), navigateId.ToString(), contentId.ToString(), timestamp))
            {
                return APIMethod.BuildXMLMsg(-1001, "签名错误");
            }

            if(!SitePublicValue.Service.IsBuyApp && SitePublicValue.Service.IsOpenApp == 2 && SitePublicValue.Service.AppReleaseTestExpireTime < System.DateTime.Now)
            {
                return APIMethod.BuildXMLMsg(-1200, SitePublicValue.SiteInfo.Company + "的" + SitePublicValue.SiteInfo.SiteName + "试用已到期，如确认需要，请 登陆移动云网站销售官网(http://sales.example) 或下载 官方客户端 进行付费开通。");
            }
            SitePublicEnum.DeviceDataType deviceDataType = ((SitePublicEnum.DeviceDataType)deviceType);
            string result = string.Empty;
            string curCount = string.Empty;
            DataTable dtNavigateRelation = null;
            // The factory is opened before the try. Every exit below calls CloseFactory exactly
            // once: with false on the empty and success paths, and with true in the catch.
            DBFactory f = DBFactory.Create(false);
            try
            {
                SolteVex.Site.Business.Navigate.Public.Navigate navigate = SolteVex.Site.Business.Navigate.Public.Navigate.Create(navigateId);
                // The constant "' ' as [Name]" column gives the result table a writable Name
                // column, which the loop below fills in. Relation rows are selected by ContentId
                // only.
                dtNavigateRelation = f.Factory.Open("T_NavigateRelation", new Shove.DatabaseFactory.Factory.FieldCollect("RelaNavigateId", "RelaTypeId", "RelaContentId", "' ' as [Name]"), "ContentId=" + contentId, string.Empty);
                if(dtNavigateRelation == null || dtNavigateRelation.Rows.Count == 0)
                {
                    f.CloseFactory(false);
                    return APIMethod.BuildXMLMsg(-1004, "数据为空");
                }
                IDataContent dataContent = null;
                // The display property is Title when the navigate's DataTypeId is 2, and Name
                // otherwise.
                string propertyName = (navigate.DataTypeId == 2) ? "Title" : "Name";
                foreach(DataRow row in dtNavigateRelation.Rows)
                {
                    // RelaContentId is parsed as a long, falling back to -1. Each content is
                    // created through the navigate passed in as navigateId.
                    dataContent = navigate.CreateContent(_Convert.StrToLong(row["RelaContentId"].ToString(), -1));
                    row["Name"] = dataContent.GetPropertyToString(deviceDataType, propertyName);
                }
                // AcceptChanges commits the Name edits, so the serialized rows carry no
                // pending-change state.
                dtNavigateRelation.AcceptChanges();
            }
            catch(Exception ex)
            {
                f.CloseFactory(true);
                SitePublicFunction.RecordError(ex);
                return APIMethod.BuildXMLMsg(-1100, "其它异常");
            }
            f.CloseFactory(false);
            VisitTotall(deviceID);
            result = "<Result CurrentDateTime=\"" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "\" Number=\"1\" Msg=\"成功\">";
            // All columns of the relation table are serialized, with no HTML filter columns.
            result += APIMethod.DataTableRowToXML(dtNavigateRelation, string.Empty);
            result += "</Result>";
            return result;
        }

        /// <summary>
        /// 根据指定条件查询栏目内容列表
        /// </summary>
        /// <param name="navigateId"></param>
        /// <param name="fields"></param>
        /// <param name="cnd"></param>
        /// <param name="rowIndex"></param>
        /// <param name="pageSize"></param>
        /// <param name="order"></param>
        /// <returns></returns>
        [WebMethod]
        public string GetContentWidthRelevantData(string deviceID, int siteId, int deviceType, int navigateId, string fields, string cnd, string order, int rowIndex, int pageSize, string filterHtmlescapeColumns, bool isRefreshCache, string lastCacheTime, string timestamp, string sign)
        {
            // Builds, by hand, an XML page of one navigate's contents in which every row also
            // carries a RelevantData list of related items. The gates are the same as
            // GetByTableId, except that this method has no table list. It also checks that the
            // navigate exists and is enabled for the app. All values are written as CDATA, and
            // dates are normalized to yyyy-MM-dd HH:mm:ss.
            CachePage.CurrentVisitDevice = deviceType;

            if(SitePublicValue.SiteId != siteId)
            {
                return APIMethod.BuildXMLMsg(-1006, "无效的站点ID");
            }

            try
            {
                DateTime dt = DateTime.Parse(timestamp);
                if(dt.AddMinutes(15) < DateTime.Now)
                {
                    return APIMethod.BuildXMLMsg(-1001, "已过期");
                }
            }
            catch(Exception ex)
            {
                return APIMethod.BuildXMLMsg(-1005, "时间格式错误,格式:yyyy-MM-dd HH:mm:ss");
            }

            // Here lastCacheTime is signed as the string it arrived as, and the order otherwise
            // matches GetByTableId with navigateId in place of tableId.
            if(!SitePublicFunction.CheckSign(sign, SitePublicFunction.PublicKey, deviceID, siteId.ToString(), deviceType.ToString(), navigateId.ToString(), fields, cnd, order, rowIndex.ToString(), pageSize.ToString(), filterHtmlescapeColumns, isRefreshCache.ToString(), lastCacheTime, timestamp))
            {
                return APIMethod.BuildXMLMsg(-1001, "签名错误");
            }

            if(!SitePublicValue.Service.IsBuyApp && SitePublicValue.Service.IsOpenApp == 2 && SitePublicValue.Service.AppReleaseTestExpireTime < System.DateTime.Now)
            {
                return APIMethod.BuildXMLMsg(-1200, SitePublicValue.SiteInfo.Company + "的" + SitePublicValue.SiteInfo.SiteName + "试用已到期，如确认需要，请 登陆移动云网站销售官网(http://sales.example) 或下载 官方客户端 进行付费开通。");
            }
            if(isRefreshCache)
            {
                long fileTime = 0;
                try
                {
                    fileTime = _Convert.StrToDateTime(lastCacheTime, DateTime.Now.ToString()).ToFileTime();
                }
                catch(Exception ex)
                {
                    return APIMethod.BuildXMLMsg(-1005, "时间格式错误,格式:yyyy-MM-dd HH:mm:ss");
                }
                cnd += string.IsNullOrEmpty(cnd) ? ("DataVersion > '" + fileTime + "'") : (" and DataVersion > '" + fileTime + "'");
            }
            // Brackets are removed from fields because each field name becomes both a property
            // lookup and an XML element name. Example: "[Name],[Title]" becomes "Name,Title".
            fields = fields.Replace("[", "").Replace("]", "");
            cnd = cnd.Replace("App_", "");
            cnd = Regex.Replace(cnd, @"\[*IsShow\]*\s*=\s*1", "[IsShow]");
            string where = cnd;
            SitePublicEnum.DeviceDataType deviceDataType = ((SitePublicEnum.DeviceDataType)deviceType);
            string errmsg = string.Empty;
            int count = 0;
            string curCount = string.Empty;
            DataTable dtNavigateRelation = null;
            StringBuilder result = new StringBuilder();

            List<IDataContent> childrens = null;
            DBFactory f = DBFactory.Create(false);
            try
            {
                SolteVex.Site.Business.Navigate.Public.Navigate navigate = SolteVex.Site.Business.Navigate.Public.Navigate.Create(navigateId);
                // A navigate with ID below 1, or with IsApp false, returns -1004 before any
                // content is read.
                if(navigate.ID < 1 || navigate.IsApp == false)
                {
                    f.CloseFactory(false);
                    return APIMethod.BuildXMLMsg(-1004, "无效的数据");
                }
                // The total count is computed from the rewritten where, without the device type.
                // The page itself is fetched with the device type.
                count = navigate.ContentCollection.Count(where);
                childrens = navigate.ContentCollection.ChildrensByObject(deviceDataType, cnd, order, rowIndex, pageSize);
                if(childrens.Count == 0)
                {
                    f.CloseFactory(false);
                    return APIMethod.BuildXMLMsg(-1004, "数据为空");
                }

                // For every column named in filterHtmlescapeColumns, tags are stripped from each
                // item's value. The pattern needs "<" followed by a letter or "/", so "<p>a <
                // b</p>" becomes "a < b".
                string[] filters = filterHtmlescapeColumns.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                string value = string.Empty;
                foreach(string filter in filters)
                {
                    foreach(SolteVex.Site.Business.Navigate.Base.IDataContent item in childrens)
                    {
                        item.SetProperty(deviceDataType,filter, Regex.Replace(item.GetPropertyToString(filter), "<[a-zA-Z/].*?>", ""));
                    }
                }
                result.AppendLine("<Result CurrentDateTime=\"" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "\" RowsCount=\"" + count + "\" Number=\"1\" Msg=\"成功\">");
                // "Id" is always emitted first. If fields also lists Id, it appears twice.
                // Example: "Name,Id" gives the columns Id, Name, Id.
                string[] showColumns = ("Id," + fields).Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                foreach(IDataContent dataContent in childrens)
                {
                    result.AppendLine("<Row>");
                    foreach(string columnName in showColumns)
                    {
                        object v = null;
                        // Both App_TypeName and TypeName are read from the Name of the item's
                        // Type, not from the item itself.
                        if(columnName == "App_TypeName" || columnName == "TypeName")
                        {
                            v = dataContent.Type.GetPropertyToString("Name");
                        }
                        else
                        {
                            v = dataContent.GetProperty(columnName);
                        }
                        // A null property value makes GetType throw here, and the catch then
                        // returns -1100. DateTime values are reformatted through their string form
                        // to yyyy-MM-dd HH:mm:ss.
                        if(v.GetType().Name == "DateTime")
                        {
                            if(string.IsNullOrEmpty(v.ToString()))
                            {
                                result.AppendLine("<" + columnName + "></" + columnName + ">");
                            }
                            else
                            {
                                result.AppendLine("<" + columnName + "><![CDATA[" + _Convert.StrToDateTime(v.ToString(), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")).ToString("yyyy-MM-dd HH:mm:ss") + "]]></" + columnName + ">");
                            }
                        }
                        else
                        {
                            // A value that already contains "<![CDATA[" has every "]]" split
                            // across CDATA sections before wrapping. All other values are wrapped
                            // as they are.
                            if(v.ToString().Contains("<![CDATA["))
                            {
                                result.AppendLine("<" + columnName + "><![CDATA[" + v.ToString().Replace("]]", "]]]]><![CDATA[>") + "]]></" + columnName +
                                  ">");
                            }
                            else
                            {
                                result.AppendLine("<" + columnName + "><![CDATA[" + v.ToString() + "]]></" + columnName + ">");
                            }

                        }
                    }

                    result.AppendLine("<RelevantData>");
                    // One relation query runs per item in the page, on the same open factory. It
                    // is filtered by both this navigate and the item's ID.
                    dtNavigateRelation = f.Factory.Open("T_NavigateRelation", new Shove.DatabaseFactory.Factory.FieldCollect("RelaNavigateId", "RelaContentId"), "NavigateId=" + navigateId + " and ContentId=" + dataContent.ID, "");
                    if(dtNavigateRelation != null && dtNavigateRelation.Rows.Count > 0)
                    {
                        foreach(DataRow row in dtNavigateRelation.Rows)
                        {
                            result.AppendLine("<RelevantItem>");
                            result.AppendLine("<RelevantNavigateId>");
                            result.AppendLine("<![CDATA[" + row["RelaNavigateId"].ToString() + "]]>");
                            result.AppendLine("</RelevantNavigateId>");
                            result.AppendLine("<RelevantDataId>");
                            result.AppendLine("<![CDATA[" + row["RelaContentId"].ToString() + "]]>");
                            result.AppendLine("</RelevantDataId>");
                            result.AppendLine("<RelevantDataName>");
                            // The related item's navigate comes from RelaNavigateId. Its name is
                            // read from Title when that navigate's DataTypeId is 2, and from Name
                            // otherwise.
                            SolteVex.Site.Business.Navigate.Public.Navigate n = SolteVex.Site.Business.Navigate.Public.Navigate.Create(_Convert.StrToLong(row["RelaNavigateId"].ToString(), -1));
                            IDataContent d = n.CreateContent(_Convert.StrToLong(row["RelaContentId"].ToString(), -1));
                            // A related content that resolves to ID 0 or below leaves
                            // RelevantDataName empty, but the RelevantItem is still written.
                            if(d.ID > 0)
                            {
                                result.AppendLine("<![CDATA[" + d.GetPropertyToString(deviceDataType,( n.DataTypeId == 2 ? "Title" : "Name")) + "]]>");
                            }
                            result.AppendLine("</RelevantDataName>");
                            result.AppendLine("</RelevantItem>");
                        }
                    }
                    result.AppendLine("</RelevantData>");

                    result.AppendLine("</Row>");
                }
                result.AppendLine("</Result>");
            }
            catch(Exception ex)
            {
                f.CloseFactory(true);
                SitePublicFunction.RecordError(ex);
                return APIMethod.BuildXMLMsg(-1100, ex.Message);
            }
            f.CloseFactory(false);
            // Unlike GetByTableId, this method records a visit only on success, because the empty
            // paths return before this line.
            VisitTotall(deviceID);
            return result.ToString();

        }

        /// <summary>
        /// 获取最新数据
        /// </summary>
        /// <param name="siteId"></param>
        /// <param name="tableIds"></param>
        /// <param name="lastCacheTime"></param>
        /// <param name="timestamp"></param>
        /// <param name="sign"></param>
        /// <returns></returns>
        [WebMethod]
        public string GetNewContents(string deviceID, int siteId, int deviceType, string tableIds, string lastCacheTime, string timestamp, string sign)
        {
            // Returns, across several tables, the pushed items changed since lastCacheTime. Each
            // item is flattened into a uniform __Id, __TypeId, __Name, __UpdateTime and
            // __NavigateId record. The method checks the site ID, a non-empty tableIds, the
            // timestamp, the sign and the trial, in that order.
            CachePage.CurrentVisitDevice = deviceType;

            if(SitePublicValue.SiteId != siteId)
            {
                return APIMethod.BuildXMLMsg(-1006, "无效的站点ID");
            }

            if(string.IsNullOrEmpty(tableIds))
            {
                return APIMethod.BuildXMLMsg(-1007, "无效的参数");
            }

            try
            {
                DateTime dt = DateTime.Parse(timestamp);
                if(dt.AddMinutes(15) < DateTime.Now)
                {
                    return APIMethod.BuildXMLMsg(-1001, "已过期");
                }
            }
            catch(Exception ex)
            {
                return APIMethod.BuildXMLMsg(-1005, "时间格式错误,格式:yyyy-MM-dd HH:mm:ss");
            }

            if(!SitePublicFunction.CheckSign(sign, SitePublicFunction.PublicKey, deviceID, siteId.ToString(), deviceType.ToString(), tableIds, lastCacheTime, timestamp))
            {
                return APIMethod.BuildXMLMsg(-1001, "签名错误");
            }

            if(!SitePublicValue.Service.IsBuyApp && SitePublicValue.Service.IsOpenApp == 2 && SitePublicValue.Service.AppReleaseTestExpireTime < System.DateTime.Now)
            {
                return APIMethod.BuildXMLMsg(-1200, SitePublicValue.SiteInfo.Company + "的" + SitePublicValue.SiteInfo.SiteName + "试用已到期，如确认需要，请 登陆移动云网站销售官网(http://sales.example) 或下载 官方客户端 进行付费开通。");
            }
            SitePublicEnum.DeviceDataType deviceDataType = ((SitePublicEnum.DeviceDataType)deviceType);

            // This conversion runs outside the try, and its file time is compared against each
            // item's DataVersion below.
            long fileTime = _Convert.StrToDateTime(lastCacheTime, DateTime.Now.ToString()).ToFileTime();
            List<IService> result = new List<IService>();
            try
            {
                // Table IDs come in as a comma list, and entries that are not numbers become -1.
                // Example: "2,x,10" becomes [2, -1, 10].
                string[] tIds = tableIds.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                long[] tableids = new long[tIds.Length];
                int index = 0;
                foreach(string item in tIds)
                {
                    tableids[index++] = _Convert.StrToLong(item, -1);
                }

                foreach(SolteVex.Site.Business.Navigate.Base.Table table in SolteVex.Site.Business.Navigate.Base.Table.Create(tableids))
                {
                    string name = "Name";
                    // Table 10 uses Title as its display property, and all other tables use Name.
                    if(table.ID == 10)
                    {
                        name = "Title";
                    }
                    // Every IsPush=1 row is loaded, with rowIndex and pageSize both 0. The
                    // DataVersion filter is applied in memory afterwards.
                    List<IService> childrens = SolteVex.Site.Business.Navigate.Base.DataCollectionFactory.CreateByTable(table.ID).CreateGeneral().ChildrensByObject("IsPush=1", string.Empty, 0, 0);
                    childrens.ForEach(new Action<IService>(delegate(IService item)
                    {
                        // Only items with DataVersion strictly greater than the cache time are
                        // returned. An item stamped at exactly lastCacheTime is not sent again.
                        if(item.GetPropertyToLong("DataVersion") > fileTime)
                        {
                            // Each match is copied into a new Common holder, so rows from
                            // different tables serialize with one fixed column list.
                            IService i = new SolteVex.Site.Business.Navigate.Base.Common();
                            i.SetProperty("__Id", item.ID);
                            i.SetProperty("__TypeId", item.GetPropertyToLong(deviceDataType, "TypeId"));
                            i.SetProperty("__Name", item.GetPropertyToString(deviceDataType, name));
                            // DataVersion is turned back into local time with
                            // DateTime.FromFileTime, the reverse of the ToFileTime used for
                            // lastCacheTime.
                            i.SetProperty("__UpdateTime", DateTime.FromFileTime(item.GetPropertyToLong(deviceDataType, "DataVersion")).ToString("yyyy-MM-dd HH:mm:ss"));
                            // Type tables (keys of TypeToContent) read NavigateId directly.
                            // Content tables take it from the item's Type. Items from any other
                            // table get no __NavigateId.
                            if(SolteVex.Site.Business.Navigate.Base.TableRelation.TypeToContent.ContainsKey(table.ID))
                            {
                                i.SetProperty("__NavigateId", item.GetPropertyToInteger(deviceDataType, "NavigateId"));
                            }
                            else if(SolteVex.Site.Business.Navigate.Base.TableRelation.GetContentTable(table.ID) > 0)//内容模型
                            {
                                i.SetProperty("__NavigateId", ((IDataContent)item).Type.NavigateId);
                            }

                            result.Add(i);
                        }
                    }));
                }
            }
            catch(Exception ex)
            {
                SitePublicFunction.RecordError(ex);
                // Failures are logged and return -1005 with the full exception text.
                return APIMethod.BuildXMLMsg(-1005, ex.ToString());
            }

            VisitTotall(deviceID);
            string info = string.Empty;
            info = "<Result CurrentDateTime=\"" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "\" Number='1' Msg='成功'>";
            info += APIMethod.DataTableRowToXML(result, new string[] { "__Id", "__TypeId", "__Name", "__UpdateTime", "__NavigateId" }, string.Empty);
            info += "</Result>";
            return info;
        }

        /// <summary>
        /// 工单提交接口
        /// </summary>
        /// <param name="deviceID"></param>
        /// <param name="siteId"></param>
        /// <param name="deviceType"></param>
        /// <param name="tableId"></param>
        /// <param name="typeId"></param>
        /// <param name="sumbitContent"></param>
        /// <param name="timestamp"></param>
        /// <param name="sign"></param>
        /// <returns></returns>
        [WebMethod]
        public string Post(string deviceID, int siteId, int deviceType, int tableId, int typeId, string sumbitContent, string timestamp, string sign)
        {

            // Creates one record in a listed table from a <Submit> XML document and returns the
            // new ID. It checks the table list, a non-empty body, the site ID, the timestamp, the
            // sign and the trial, in that order.
            CachePage.CurrentVisitDevice = deviceType;
            // The same comma-wrapped lookup is used as in GetByTableId, against its own list.
            // Example: tableId 1 returns -1007.
            if(",2,3,10,12,15,30,14,11,16,".Contains("," + tableId.ToString() + ",") == false)
            {
                return APIMethod.BuildXMLMsg(-1007, "无效的参数");
            }

            if(string.IsNullOrEmpty(sumbitContent))
            {
                return APIMethod.BuildXMLMsg(-1007, "无效的参数");
            }

            if(SitePublicValue.SiteId != siteId)
            {
                return APIMethod.BuildXMLMsg(-1006, "无效的站点ID");
            }

            try
            {
                DateTime dt = DateTime.Parse(timestamp);
                if(dt.AddMinutes(15) < DateTime.Now)
                {
                    return APIMethod.BuildXMLMsg(-1001, "已过期");
                }
            }
            catch(Exception ex)
            {
                return APIMethod.BuildXMLMsg(-1005, "时间格式错误,格式:yyyy-MM-dd HH:mm:ss");
            }


            // The raw XML text of sumbitContent is part of the signed string, so any change to the
            // body, whitespace included, breaks the sign.
            if(!SitePublicFunction.CheckSign(sign, SitePublicFunction.PublicKey, deviceID, siteId.ToString(), deviceType.ToString(), tableId.ToString(), typeId.ToString(), sumbitContent, timestamp))
            {
                return APIMethod.BuildXMLMsg(-1001, "签名错误");
            }

            if(!SitePublicValue.Service.IsBuyApp && SitePublicValue.Service.IsOpenApp == 2 && SitePublicValue.Service.AppReleaseTestExpireTime < System.DateTime.Now)
            {
                return APIMethod.BuildXMLMsg(-1200, SitePublicValue.SiteInfo.Company + "的" + SitePublicValue.SiteInfo.SiteName + "试用已到期，如确认需要，请 登陆移动云网站销售官网(http://sales.example) 或下载 官方客户端 进行付费开通。");
            }
            string info = string.Empty;
            SitePublicEnum.DeviceDataType dataType = ((SitePublicEnum.DeviceDataType)deviceType);
            // deviceType indexes this five-slot array: 1 gives IsPc, 2 IsMobile, 3 IsWeixin, 4
            // IsApp, and 0 gives an empty name. A value outside 0–4 throws here, before any try.
            string deviceField = new string[] { "", "IsPc", "IsMobile", "IsWeixin", "IsApp" }[deviceType];//栏目设备来源字段
            IDataContent dataContent = SolteVex.Site.Business.Navigate.Base.DataFactory.CreateByTable(tableId).CreateContent();
            // The new record is flagged for the calling device before any submitted field is
            // applied.
            dataContent.SetProperty(deviceField, true);//栏目设备来源字段
            try
            {
                XmlDocument xmlDoc = new XmlDocument();
                // With no resolver, references inside the submitted XML are not fetched while it
                // loads.
                xmlDoc.XmlResolver = null;
                xmlDoc.LoadXml(sumbitContent);
                // Only direct children of the root <Submit> are read. A missing Submit element
                // throws inside the try, which returns "invalid XML".
                XmlNodeList xmlNodelist = xmlDoc.SelectSingleNode("Submit").ChildNodes;
                //反射设置每个字段的值
                foreach(XmlNode xmlnode in xmlNodelist)
                {
                    string nodeName = xmlnode.Name.ToLower();
                    // Names are compared in lower case, so any casing of DateTime, Id, IsShow,
                    // IsPush, DataVersion or the four device flags is skipped. These values are
                    // set by the server, not the client.
                    if(nodeName == "datetime" || nodeName == "id" || nodeName == "isshow" || nodeName == "ispush" || nodeName == "dataversion" || nodeName == "ispc" || nodeName == "ismobile" || nodeName == "isweixin" || nodeName == "isapp")
                    {
                        continue;
                    }

                    // Each element's text is converted by the table's Field definition for that
                    // element name before it is set. The element name keeps its original casing.
                    dataContent.SetProperty(dataType,xmlnode.Name, Field.Create(tableId, xmlnode.Name).ConvertData(xmlnode.InnerText));
                }
            }
            catch
            {
                // Any failure in parsing, field lookup or conversion is reported as -1100 "invalid
                // XML", with no further detail.
                return APIMethod.BuildXMLMsg(-1100, "无效的XML");
            }
            // The typeId parameter is used only when the XML did not set a non-zero TypeId.
            if(dataContent.TypeId == 0)
            {
                dataContent.TypeId = typeId;
            }
            // DateTime is always the server's current time, since the loop above skips any
            // submitted value.
            dataContent.DateTime = DateTime.Now;

            // Add returns the stored content and fills info with its message, which becomes the
            // error text on failure.
            dataContent = SolteVex.Site.Business.Navigate.Base.DataCollectionFactory.CreateByTable(tableId).CreateContentCollection().Add(dataContent, out info);
            // errMsg is true when Add returned a content whose ID is positive.
            bool errMsg = (dataContent != null && dataContent.ID > 0);
            VisitTotall(deviceID);
            if(errMsg)
            {
                return "<Result Number=\"1\" Msg=\"成功\" SavedDataId=\"" + dataContent.ID + "\" ></Result>";
            }
            else
            {
                SolteVex.Site.Log.RuntimeLog.Write.Error("#APP-->Post 失败,原因:" + info);
                return APIMethod.BuildXMLMsg(-1100, info);
            }
        }

        /// <summary>
        /// 获取站点服务器配置信息
        /// </summary>
        /// <returns></returns>
        [WebMethod]
        public string GetSiteService(string deviceID, int siteId)
        {
            // Returns the site's mobile and PC open flags. Only the site ID is checked: there is
            // no timestamp, sign or trial check. The device type is fixed to App.
            CachePage.CurrentVisitDevice = (int)SitePublicEnum.DeviceDataType.App;

            if(SitePublicValue.SiteId != siteId)
            {
                return APIMethod.BuildXMLMsg(-1006, "无效的站点ID");
            }

            VisitTotall(deviceID);

            StringBuilder builder = new StringBuilder();
            builder.Append("<Result CurrentDateTime=\"").Append(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")).Append("\" Number=\"1\" Msg=\"成功\">");
            builder.Append("<IsOpenMobile>").Append(SitePublicValue.Service.IsOpenMobile).Append("</IsOpenMobile>");
            builder.Append("<IsOpenPC>").Append(SitePublicValue.Service.IsOpenPCSite).Append("</IsOpenPC>");
            builder.Append("</Result>");
            string result = builder.ToString();
            builder = null;
            return result;
        }

        /// <summary>
        /// Keeps one visit counter per device per calendar day in T_AppVisitDetail. It tries to
        /// increment today's row, and inserts a row with count 1 when no row was updated. Example:
        /// the first call today for "ios_ab" inserts the row (ios_ab, 2, 1, year, month, day), and
        /// the second call raises VisitCount to 2. Errors are logged and never reach the caller.
        /// </summary>
        private void VisitTotall(string deviceID)
        {
            int deviceType = 1;
            int year = DateTime.Now.Year;
            int month = DateTime.Now.Month;
            int day = DateTime.Now.Day;
            // A deviceID containing "ios_" is stored as device type 2, and any other deviceID as
            // 1.
            if(deviceID.Contains("ios_"))
            {
                deviceType = 2;
            }
            else
            {
                deviceType = 1;
            }

            Shove.DatabaseFactory.Factory f = new FactoryManager().factory;
            try
            {
                // Single quotes in deviceID are doubled inside the update condition. The insert
                // passes deviceID as a field value.
                if(f.Update("T_AppVisitDetail", new Shove.DatabaseFactory.Factory.FieldCollect("VisitCount"), new Shove.DatabaseFactory.Factory.FieldValueCollect(new Shove.DatabaseFactory.Factory.FieldValueCalculate("VisitCount", "VisitCount+1")), "[Year]=" + year + " and [Month]=" + month + " and [Day]=" + day + " and DeviceId='" + deviceID.Replace("'", "''") + "'") <= 0)
                {
                    f.Insert("T_AppVisitDetail", new Shove.DatabaseFactory.Factory.FieldCollect("DeviceId", "DeviceType", "VisitCount", "Year", "Month", "Day"), new Shove.DatabaseFactory.Factory.FieldValueCollect(deviceID, deviceType, 1, year, month, day));
                }
            }
            catch(Exception ex)
            {
                f.Close();
                SitePublicFunction.RecordError(ex);
            }
            f.Close();
        }

        /// <summary>
        /// Adds 1 to one news item's ClickCount, saves it, and returns the new count. It checks the
        /// site ID, timestamp and sign, but not the trial. The increment works on the value loaded
        /// by News.Create, so the returned ClickCount is that value plus one.
        /// </summary>
        [WebMethod]
        /// <summary>
        /// 单独保存新闻浏览次数
        /// </summary>
        /// <param name="newsId"></param>
        /// <param name="timestamp"></param>
        /// <param name="sign"></param>
        /// <returns></returns>
        public string UpdateNewsClickCount(string deviceID, int siteId, long newsId, string timestamp, string sign)
        {
            CachePage.CurrentVisitDevice = (int)SitePublicEnum.DeviceDataType.App;

            if(SitePublicValue.SiteId != siteId)
            {
                return APIMethod.BuildXMLMsg(-1006, "无效的站点ID");
            }


            try
            {
                DateTime dt = DateTime.Parse(timestamp);
                if(dt.AddMinutes(15) < DateTime.Now)
                {
                    return APIMethod.BuildXMLMsg(-1001, "已过期");
                }
            }
            catch(Exception ex)
            {
                return APIMethod.BuildXMLMsg(-1005, "时间格式错误,格式:yyyy-MM-dd HH:mm:ss");
            }

            if(!SitePublicFunction.CheckSign(sign, SitePublicFunction.PublicKey, deviceID, siteId.ToString(), newsId.ToString(), timestamp))
            {
                return APIMethod.BuildXMLMsg(-1001, "签名错误");
            }

            string errmsg = string.Empty;
            SolteVex.Site.Business.Navigate.Public.News news = SolteVex.Site.Business.Navigate.Public.News.Create(newsId);
            news.ClickCount += 1;
            if(!news.Update(out errmsg))
            {
                // If Update fails, -1004 is returned and errmsg is not passed on.
                return APIMethod.BuildXMLMsg(-1004, "修改新闻浏览次数失败");
            }

            StringBuilder builder = new StringBuilder();
            builder.Append("<Result CurrentDateTime=\"").Append(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")).Append("\" Number=\"1\" Msg=\"成功\">");
            builder.Append("<ClickCount>").Append(news.ClickCount).Append("</ClickCount>");
            builder.Append("</Result>");
            string result = builder.ToString();
            builder = null;
            return result;
        }


        /// <summary>
        /// Writes its reply straight to Context.Response instead of returning it. The reply is a
        /// site-relative path to a zip of the requested images that changed after lastCacheTime.
        /// Each exit writes one BuildXMLMsg and returns, and success is reported with code 1 and
        /// the path as the message.
        /// </summary>
        public void GetImages(int siteId, string images, string lastCacheTime, string timestamp, string sign)
        {
            CachePage.CurrentVisitDevice = (int)SitePublicEnum.DeviceDataType.App;


            try
            {
                DateTime dt = DateTime.Parse(timestamp);
                if(dt.AddMinutes(15) < DateTime.Now)
                {
                    Context.Response.Write(APIMethod.BuildXMLMsg(-1001, "签名已过期"));
                    return;
                }
            }
            catch(Exception ex)
            {
                Context.Response.Write(APIMethod.BuildXMLMsg(-1005, "时间格式错误,格式:yyyy-MM-dd HH:mm:ss"));
                return;
            }


            // This sign covers siteId, images, lastCacheTime and timestamp. siteId is not compared
            // with SitePublicValue.SiteId here.
            if(!SitePublicFunction.CheckSign(sign, SitePublicFunction.PublicKey, siteId.ToString(), images, lastCacheTime, timestamp))
            {
                Context.Response.Write(APIMethod.BuildXMLMsg(-1001, "签名错误"));
                return;
            }

            if(!SitePublicValue.Service.IsBuyApp && SitePublicValue.Service.IsOpenApp == 2 && SitePublicValue.Service.AppReleaseTestExpireTime < System.DateTime.Now)
            {
                Context.Response.Write(APIMethod.BuildXMLMsg(-1200, SitePublicValue.SiteInfo.Company + "的" + SitePublicValue.SiteInfo.SiteName + "试用已到期，如确认需要，请 登陆移动云网站销售官网(http://sales.example) 或下载 官方客户端 进行付费开通。"));
                return;
            }



            // Zips are cached in this folder under the site root.
            string tmpPath = Server.MapPath("/Images/App/Temp");
            DirectoryInfo tmpDir = new DirectoryInfo(tmpPath);
            if(tmpDir.Exists)
            {
                FileInfo[] fs = tmpDir.GetFiles("*.zip");
                foreach(FileInfo f in fs)
                {
                    // Zips last written more than 30 days ago are deleted on each call. This only
                    // happens when the folder already exists; otherwise it is created.
                    if((DateTime.Now - f.LastWriteTime).TotalDays > 30)
                    {
                        System.IO.File.Delete(f.FullName);
                    }
                }
            }
            else
            {
                try
                {
                    tmpDir.Create();
                }
                catch(Exception ex)
                {
                    SitePublicFunction.RecordError(ex);
                    Context.Response.Write(APIMethod.BuildXMLMsg(-1100, "其他异常"));
                    return;
                }
            }

            DateTime dtLast = DateTime.MinValue;
            // lastCacheTime must parse; otherwise -1005 is returned. Unlike the other methods,
            // there is no fallback value here.
            if(!DateTime.TryParse(lastCacheTime, out dtLast))
            {
                Context.Response.Write(APIMethod.BuildXMLMsg(-1005, "时间格式错误,格式:yyyy-MM-dd HH:mm:ss"));
                return;
            }


            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            string[] filePaths = null;
            StringBuilder fileNames = null;
            try
            {
                xmlDoc.LoadXml(images);


                //parent: ImagesDoc
                XmlNodeList xmlNodelist = xmlDoc.SelectSingleNode("Images").ChildNodes;
                // The array is sized to all child nodes, but only the first count slots are
                // filled. The rest stay null.
                filePaths = new string[xmlNodelist.Count];


                fileNames = new StringBuilder();
                int count = 0;
                foreach(XmlNode xmlnode in xmlNodelist)
                {
                    // Each child is cast to XmlElement. A text or comment child throws, and the
                    // catch returns -1100.
                    XmlElement xmlele = (XmlElement)xmlnode;
                    string path = Server.MapPath(xmlele.GetAttribute("FullPath"));
                    // A file is kept only if it exists and its lower-cased extension is on the
                    // comma-wrapped list. Example: "B.PNG" gives ",.png,", which matches.
                    if(System.IO.File.Exists(path) && ",.jpg,.bmp,.gif,.jpeg,.tif,.png,.ico,".Contains("," + Path.GetExtension(path).ToLowerInvariant() + ","))
                    {
                        FileInfo fi = new System.IO.FileInfo(path);
                        // Only files written strictly after lastCacheTime are included.
                        if(dtLast < fi.LastWriteTime)
                        {
                            filePaths[count] = path;
                            count += 1;
                            // The cache key is each selected path followed by its byte length, all
                            // joined together. Example: "x.png" of 2048 bytes adds "x.png2048".
                            // The key changes whenever the selected set or any of its file sizes
                            // changes.
                            fileNames.Append(path + fi.Length);
                        }
                    }
                }
            }
            catch
            {
                Context.Response.Write(APIMethod.BuildXMLMsg(-1100, "解析XML文件失败"));
                return;
            }

            // If no file passed the filters, -1004 is returned.
            if(fileNames.Length <= 0)
            {
                Context.Response.Write(APIMethod.BuildXMLMsg(-1004, "图片不存在"));
                return;
            }
            // The zip is named by the MD5 of the key, so the same selection always maps to the
            // same zip file.
            string zipName = Shove._Security.Encrypt.MD5(fileNames.ToString()) + ".zip";
            string destinationZipFile = tmpPath + "/" + zipName;
            string filePathName = "/Images/App/Temp/" + zipName;
            // An existing zip with this name is reused without rebuilding it.
            if(System.IO.File.Exists(destinationZipFile))
            {
                Context.Response.Write(APIMethod.BuildXMLMsg(1, filePathName));
                return;
            }
            else
            {
                // If ZipFiles returns false, -1100 is written. Otherwise the new zip's
                // site-relative path is written with code 1.
                if(!FileFactory.ZipFiles(filePaths, destinationZipFile))
                {
                    Context.Response.Write(APIMethod.BuildXMLMsg(-1100, "其他异常"));
                    return;
                }
                else
                {
                    Context.Response.Write(APIMethod.BuildXMLMsg(1, filePathName));
                    return;
                }
            }
        }
    }
}
