/*
 * Exposes a site's content to mobile clients as an ASMX web service whose methods return XML
 * strings built from result codes and data rows. Almost every method follows the same gate: record
 * the device type, check the site id, reject timestamps older than 15 minutes, verify the request
 * signature over the parameters in a fixed order, and refuse service once an unpaid trial has
 * expired. Queries then go through navigation and table collections, and results are serialized by
 * APIMethod helpers or built by hand. VisitTotall then adds one to the caller's daily visit
 * counter. GetByNavigateId turns a navigation node into a table and a condition and delegates to
 * GetByTableId, while GetImages writes its reply straight to the response instead of returning it.
 */
namespace SolteVex.Site.Business.API
{
    using DataHelper;
    using Shove;
    using Shove._Security;
    using Shove.DatabaseFactory;
    using SolteVex.Site.Business.Navigate.Base;
    using SolteVex.Site.Business.Navigate.Field;
    using SolteVex.Site.Business.Navigate.Public;
    using SolteVex.Site.Cache;
    using SolteVex.Site.Service.Base;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.IO;
    using System.Text;
    using System.Text.RegularExpressions;
    using System.Web;
    using System.Web.Services;
    using System.Xml;

    [WebService(Namespace="http://site-api.example/"), WebServiceBinding(ConformsTo=WsiProfiles.BasicProfile1_1)]
    public class APINaviData : WebService
    {
        /// <summary>
        /// Resolves navigateId to a type or content table and a condition scoped to that node, then
        /// hands everything to GetByTableId. That method performs the site-id, whitelist and
        /// timestamp checks, which this one does not. The sign is checked here over the original
        /// arguments and recomputed for the rewritten ones before delegating.
        /// </summary>
        [WebMethod]
        public string GetByNavigateId(string deviceID, int siteId, int deviceType, int navigateId, int source, string fields, string cnd, string order, int rowIndex, int pageSize, string filterHtmlescapeColumns, bool isRefreshCache, string lastCacheTime, string timestamp, string sign)
        {
            // Set before any check so that code reading CachePage.CurrentVisitDevice later in this
            // request sees the caller's device, even when an error reply is sent.
            CachePage.CurrentVisitDevice = deviceType;
            // The order of values in this array must match the order in which the client signed
            // them; adding or reordering a parameter changes which signatures are accepted.
            if (!SitePublicFunction.CheckSign(sign, SitePublicFunction.PublicKey, new string[] { deviceID, siteId.ToString(), deviceType.ToString(), navigateId.ToString(), source.ToString(), fields, cnd, order, rowIndex.ToString(), pageSize.ToString(), filterHtmlescapeColumns, isRefreshCache.ToString(), lastCacheTime.ToString(), timestamp }))
            {
                return APIMethod.BuildXMLMsg(-1001, "签名错误");
            }
            // Trial gate: the request is refused only when the app is not bought, IsOpenApp is 2
            // and the trial expiry time has passed. If any one of these conditions is false, the
            // request goes through.
            if ((!SitePublicValue.Service.IsBuyApp && (SitePublicValue.Service.IsOpenApp == 2)) && (SitePublicValue.Service.AppReleaseTestExpireTime < DateTime.Now))
            {
                return APIMethod.BuildXMLMsg(-1200, SitePublicValue.SiteInfo.Company + "的" + SitePublicValue.SiteInfo.SiteName + "试用已到期，如确认需要，请 登陆移动云网站销售官网(http://sales.example) 或下载 蓝鲸客户端 进行付费开通。");
            }
            // -1 is only a placeholder; both valid source branches overwrite it, and any other
            // source returns early.
            int num = -1;
            Navigate navigate = Navigate.Create((long) navigateId);
            // source 1 reads from the navigation node's type table, source 2 from its content
            // table.
            if (source == 1)
            {
                num = navigate.TypeTableId;
            }
            else
            {
                if (source != 2)
                {
                    return APIMethod.BuildXMLMsg(-1007, "【source】参数错误");
                }
                num = navigate.ContentTableId;
            }
            // A zero table id means the node has no table of the requested kind, so there is
            // nothing to query.
            if (num == 0)
            {
                return APIMethod.BuildXMLMsg(-1004, "无数据");
            }
            if (source == 2)
            {
                // The match is made on the lowercased condition with a leading space, so a
                // condition such as "a=1 and TypeId=5" keeps its own type filter. A condition
                // without " typeid" is restricted to all type ids under this node. A condition
                // that starts with TypeId has no leading space and still gets the restriction
                // added.
                if (!cnd.ToLower().Contains(" typeid"))
                {
                    // Example: AllTypeIDS "3,7" and cnd "IsTop=1" give "TypeId in (3,7) and
                    // (IsTop=1)". The caller's condition is wrapped in parentheses so any OR terms
                    // in it stay grouped.
                    cnd = string.IsNullOrEmpty(cnd) ? ("TypeId in (" + Navigate.Create((long) navigateId).AllTypeIDS + ")") : ("TypeId in (" + Navigate.Create((long) navigateId).AllTypeIDS + ") and (" + cnd + ")");
                }
            }
            else
            {
                // Type tables are filtered by the node id itself; for example, navigateId 12 with
                // an empty cnd gives "NavigateId=12".
                cnd = string.IsNullOrEmpty(cnd) ? ("NavigateId=" + navigateId) : ("NavigateId=" + navigateId + " and (" + cnd + ")");
            }
            // GetByTableId verifies its own signature, so one is rebuilt over the rewritten table
            // id and condition, in the same field order as GetByTableId's CheckSign list, with the
            // key appended. Bool and int values concatenate as their ToString forms,
            // "True"/"False" and decimal digits.
            sign = Encrypt.MD5(deviceID.ToString() + siteId.ToString() + deviceType.ToString() + num.ToString() + fields + cnd + order + rowIndex + pageSize + filterHtmlescapeColumns + isRefreshCache + lastCacheTime + timestamp + SitePublicFunction.PublicKey);
            return this.GetByTableId(deviceID, siteId, deviceType, num, fields, cnd, order, rowIndex, pageSize, filterHtmlescapeColumns, isRefreshCache, lastCacheTime, timestamp, sign);
        }

        /// <summary>
        /// Returns the relation rows stored for one content item, each with the display name of the
        /// related content filled in.
        /// </summary>
        [WebMethod]
        public string GetByRelevanceData(string deviceID, int siteId, int deviceType, int navigateId, long contentId, string timestamp, string sign)
        {
            CachePage.CurrentVisitDevice = deviceType;
            // The order of these checks decides which error a request with several problems
            // receives: site id first, then timestamp, then signature, then trial.
            if (SitePublicValue.SiteId != siteId)
            {
                return APIMethod.BuildXMLMsg(-1006, "无效的站点ID");
            }
            try
            {
                // A timestamp stays fresh for 15 minutes after the time it names: one sent at
                // 10:00 is accepted until 10:15 and rejected at 10:16. A timestamp in the future
                // always passes this test.
                if (DateTime.Parse(timestamp).AddMinutes(15.0) < DateTime.Now)
                {
                    return APIMethod.BuildXMLMsg(-1001, "已过期");
                }
            }
            catch (Exception)
            {
                // Any parse failure, including a null timestamp, lands here.
                return APIMethod.BuildXMLMsg(-1005, "时间格式错误,格式:yyyy-MM-dd HH:mm:ss");
            }
            if (!SitePublicFunction.CheckSign(sign, SitePublicFunction.PublicKey, new string[] { deviceID, siteId.ToString(), deviceType.ToString(), navigateId.ToString(), contentId.ToString(), timestamp }))
            {
                return APIMethod.BuildXMLMsg(-1001, "签名错误");
            }
            if ((!SitePublicValue.Service.IsBuyApp && (SitePublicValue.Service.IsOpenApp == 2)) && (SitePublicValue.Service.AppReleaseTestExpireTime < DateTime.Now))
            {
                return APIMethod.BuildXMLMsg(-1200, SitePublicValue.SiteInfo.Company + "的" + SitePublicValue.SiteInfo.SiteName + "试用已到期，如确认需要，请 登陆移动云网站销售官网(http://sales.example) 或下载 蓝鲸客户端 进行付费开通。");
            }
            // The integer device type is cast directly to the enum; no range check is made.
            SitePublicEnum.DeviceDataType dataType = (SitePublicEnum.DeviceDataType) deviceType;
            string str2 = string.Empty;
            string propertyName = string.Empty;
            DataTable dTable = null;
            DBFactory factory = DBFactory.Create(false);
            try
            {
                Navigate navigate = Navigate.Create((long) navigateId);
                // The constant column "' ' as [Name]" gives the result table an extra Name column,
                // which the loop below overwrites with the related item's display name.
                dTable = factory.Factory.Open("T_NavigateRelation", new Factory.FieldCollect(new string[] { "RelaNavigateId", "RelaTypeId", "RelaContentId", "' ' as [Name]" }), "ContentId=" + contentId, string.Empty, 0, 0);
                // An empty relation set returns -1004 after closing the factory; every exit from
                // this try closes it exactly once.
                if ((dTable == null) || (dTable.Rows.Count == 0))
                {
                    factory.CloseFactory(false);
                    return APIMethod.BuildXMLMsg(-1004, "数据为空");
                }
                IDataContent content = null;
                // Content on navigation nodes with DataTypeId 2 is named by Title, all others by
                // Name.
                propertyName = (navigate.DataTypeId == 2) ? "Title" : "Name";
                foreach (DataRow row in dTable.Rows)
                {
                    // Each related item is loaded through the requested navigation node; an
                    // unparsable RelaContentId becomes -1.
                    content = navigate.CreateContent((long) _Convert.StrToLong(row["RelaContentId"].ToString(), -1L));
                    row["Name"] = ((IService) content).GetPropertyToString(dataType, propertyName);
                }
                // AcceptChanges marks the filled-in names as unmodified, so the table holds plain
                // values for serialization.
                dTable.AcceptChanges();
            }
            catch (Exception exception)
            {
                // The error path closes the factory with true, the success path with false.
                factory.CloseFactory(true);
                SitePublicFunction.RecordError(exception);
                return APIMethod.BuildXMLMsg(-1100, "其它异常");
            }
            factory.CloseFactory(false);
            // Visits are counted only after a successful query.
            this.VisitTotall(deviceID);
            str2 = "<Result CurrentDateTime=\"" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "\" Number=\"1\" Msg=\"成功\">";
            str2 = str2 + APIMethod.DataTableRowToXML(dTable, string.Empty);
            return (str2 + "</Result>");
        }

        /// <summary>
        /// Builds or reuses a zip of the listed image files that changed after lastCacheTime and
        /// writes the reply straight to the HTTP response. It has no WebMethod attribute and
        /// returns nothing, so callers read the XML from the response body. On success the reply
        /// carries code 1 and the zip's site-relative path.
        /// </summary>
        public void GetImages(int siteId, string images, string lastCacheTime, string timestamp, string sign)
        {
            // A fixed device type of 4 is recorded instead of a caller-supplied one.
            CachePage.CurrentVisitDevice = 4;
            try
            {
                if (DateTime.Parse(timestamp).AddMinutes(15.0) < DateTime.Now)
                {
                    Context.Response.Write(APIMethod.BuildXMLMsg(-1001, "签名已过期"));
                    return;
                }
            }
            catch (Exception)
            {
                Context.Response.Write(APIMethod.BuildXMLMsg(-1005, "时间格式错误,格式:yyyy-MM-dd HH:mm:ss"));
                return;
            }
            // Here the signature covers only site id, images, lastCacheTime and timestamp; the
            // site id itself is never compared with the current site.
            if (!SitePublicFunction.CheckSign(sign, SitePublicFunction.PublicKey, new string[] { siteId.ToString(), images, lastCacheTime, timestamp }))
            {
                Context.Response.Write(APIMethod.BuildXMLMsg(-1001, "签名错误"));
                return;
            }
            if ((!SitePublicValue.Service.IsBuyApp && (SitePublicValue.Service.IsOpenApp == 2)) && (SitePublicValue.Service.AppReleaseTestExpireTime < DateTime.Now))
            {
                Context.Response.Write(APIMethod.BuildXMLMsg(-1200, SitePublicValue.SiteInfo.Company + "的" + SitePublicValue.SiteInfo.SiteName + "试用已到期，如确认需要，请 登陆移动云网站销售官网(http://sales.example) 或下载 蓝鲸客户端 进行付费开通。"));
                return;
            }
            // Temp folder housekeeping runs on every valid request: zips last written more than 30
            // days ago are deleted, and the folder is created if it is missing.
            string path = base.Server.MapPath("/Images/App/Temp");
            DirectoryInfo info = new DirectoryInfo(path);
            if (info.Exists)
            {
                foreach (FileInfo info2 in info.GetFiles("*.zip"))
                {
                    // Example: a zip last written 31 days ago has TotalDays of about 31 and is
                    // deleted; one written 29 days ago stays.
                    if ((DateTime.Now - info2.LastWriteTime).TotalDays > 30.0)
                    {
                        File.Delete(info2.FullName);
                    }
                }
            }
            else
            {
                try
                {
                    info.Create();
                }
                catch (Exception exception)
                {
                    SitePublicFunction.RecordError(exception);
                    Context.Response.Write(APIMethod.BuildXMLMsg(-1100, "其他异常"));
                    return;
                }
            }
            DateTime time = DateTime.Now;
            // lastCacheTime must parse here because only files written after it are packed. Unlike
            // the query methods, there is no fallback to the current time.
            if (!DateTime.TryParse(lastCacheTime, out time))
            {
                Context.Response.Write(APIMethod.BuildXMLMsg(-1005, "时间格式错误,格式:yyyy-MM-dd HH:mm:ss"));
                return;
            }
            XmlDocument document = new XmlDocument();
            // A null XmlResolver stops LoadXml from fetching external DTDs or entities named in
            // the submitted XML.
            document.XmlResolver = null;
            string[] sourceFileNames = null;
            StringBuilder builder = null;
            try
            {
                document.LoadXml(images);
                // The payload must have a root named Images whose children are elements with a
                // FullPath attribute holding a site-relative path. A missing root or a non-element
                // child throws, and the catch below reports it.
                XmlNodeList childNodes = document.SelectSingleNode("Images").ChildNodes;
                // Sized to the number of listed images. Included files fill slots from the start,
                // so trailing slots stay null when some files are skipped.
                sourceFileNames = new string[childNodes.Count];
                builder = new StringBuilder();
                int index = 0;
                foreach (XmlNode node in childNodes)
                {
                    XmlElement element = (XmlElement) node;
                    string str2 = base.Server.MapPath(element.GetAttribute("FullPath"));
                    // The extension is lowercased and wrapped in commas before the lookup, so only
                    // whole entries match. ".JPG" becomes ",.jpg," and matches, while ".jp" gives
                    // ",.jp," and does not.
                    if (File.Exists(str2) && ",.jpg,.bmp,.gif,.jpeg,.tif,.png,.ico,".Contains("," + Path.GetExtension(str2).ToLowerInvariant() + ","))
                    {
                        FileInfo info3 = new FileInfo(str2);
                        // Files not newer than lastCacheTime are left out of both the archive and
                        // the name key.
                        if (time < info3.LastWriteTime)
                        {
                            sourceFileNames[index] = str2;
                            index++;
                            // The key is each path followed by its file length, e.g.
                            // "...\a.png2048". The same files with the same sizes yield the same
                            // key and therefore the same zip name.
                            builder.Append(str2 + info3.Length);
                        }
                        // Every image that passed the extension check is logged with both times,
                        // whether or not it was included.
                        SitePublicFunction.RecordMsg(string.Concat(new object[] { "参数时间:", time, ",文件最后修改时间：", info3.LastWriteTime }));
                    }
                }
            }
            catch
            {
                Context.Response.Write(APIMethod.BuildXMLMsg(-1100, "解析XML文件失败"));
                return;
            }
            // An empty key means no listed file was present, an image, and newer than
            // lastCacheTime all at once.
            if (builder.Length <= 0)
            {
                Context.Response.Write(APIMethod.BuildXMLMsg(-1004, "图片不存在"));
                return;
            }
            // The zip is named by the MD5 of the key, so a repeated request for unchanged files
            // reuses the archive already on disk instead of zipping again.
            string str3 = Encrypt.MD5(builder.ToString()) + ".zip";
            string str4 = path + "/" + str3;
            // The reply returns the site-relative URL path, not the physical path held in str4.
            string msg = "/Images/App/Temp/" + str3;
            if (File.Exists(str4))
            {
                Context.Response.Write(APIMethod.BuildXMLMsg(1, msg));
            }
            else if (!SolteVex.Site.Business.Others.FileFactory.ZipFiles(sourceFileNames, str4))
            {
                Context.Response.Write(APIMethod.BuildXMLMsg(-1100, "其他异常"));
            }
            else
            {
                Context.Response.Write(APIMethod.BuildXMLMsg(1, msg));
            }
        }

        /// <summary>
        /// Pages through one whitelisted table under a caller-supplied condition and returns the
        /// requested fields of each row as XML, with the total match count in RowsCount.
        /// </summary>
        [WebMethod]
        public string GetByTableId(string deviceID, int siteId, int deviceType, int tableId, string fields, string cnd, string order, int rowIndex, int pageSize, string filterHtmlescapeColumns, bool isRefreshCache, string lastCacheTime, string timestamp, string sign)
        {
            CachePage.CurrentVisitDevice = deviceType;
            // The list is wrapped in commas and the id is wrapped the same way, so only whole ids
            // match: tableId 8 finds ",8,", while 1 gives ",1," and matches nothing.
            if (!",8,18,12,6,3,29,30,28,27,58,72,17,10,5,2,7,15,25,26,57,71,102,".Contains("," + tableId.ToString() + ","))
            {
                return APIMethod.BuildXMLMsg(-1007, "无效的参数");
            }
            // Both fields and cnd are required; an empty condition is rejected rather than treated
            // as "all rows".
            if (string.IsNullOrEmpty(fields) || string.IsNullOrEmpty(cnd))
            {
                return APIMethod.BuildXMLMsg(-1007, "无效的参数");
            }
            if (SitePublicValue.SiteId != siteId)
            {
                return APIMethod.BuildXMLMsg(-1006, "无效的站点ID");
            }
            try
            {
                if (DateTime.Parse(timestamp).AddMinutes(15.0) < DateTime.Now)
                {
                    return APIMethod.BuildXMLMsg(-1001, "已过期");
                }
            }
            catch (Exception)
            {
                return APIMethod.BuildXMLMsg(-1005, "时间格式错误,格式:yyyy-MM-dd HH:mm:ss");
            }
            if (!SitePublicFunction.CheckSign(sign, SitePublicFunction.PublicKey, new string[] { deviceID, siteId.ToString(), deviceType.ToString(), tableId.ToString(), fields, cnd, order, rowIndex.ToString(), pageSize.ToString(), filterHtmlescapeColumns, isRefreshCache.ToString(), lastCacheTime.ToString(), timestamp }))
            {
                return APIMethod.BuildXMLMsg(-1001, "签名错误");
            }
            if ((!SitePublicValue.Service.IsBuyApp && (SitePublicValue.Service.IsOpenApp == 2)) && (SitePublicValue.Service.AppReleaseTestExpireTime < DateTime.Now))
            {
                return APIMethod.BuildXMLMsg(-1200, SitePublicValue.SiteInfo.Company + "的" + SitePublicValue.SiteInfo.SiteName + "试用已到期，如确认需要，请 登陆移动云网站销售官网(http://sales.example) 或下载 蓝鲸客户端 进行付费开通。");
            }
            try
            {
                // For refresh requests, the condition is narrowed to rows whose DataVersion is
                // greater than lastCacheTime converted with ToFileTime. An unparsable
                // lastCacheTime falls back to the current time.
                if (isRefreshCache)
                {
                    long num = _Convert.StrToDateTime(lastCacheTime, DateTime.Now.ToString()).ToFileTime();
                    // cnd is never empty at this point, so the " and ..." form is always the one
                    // appended, with the number compared as a quoted literal.
                    cnd = cnd + (string.IsNullOrEmpty(cnd) ? ("DataVersion > '" + num + "'") : (" and DataVersion > '" + num + "'"));
                }
            }
            catch (Exception)
            {
                return APIMethod.BuildXMLMsg(-1005, "时间格式错误,格式:yyyy-MM-dd HH:mm:ss");
            }
            // Removes every "App_" prefix and rewrites an "IsShow = 1" test, bracketed or not,
            // into the bare "[IsShow]" column. For example, "App_IsShow=1 and x=2" becomes
            // "[IsShow] and x=2".
            cnd = Regex.Replace(cnd.Replace("App_", ""), @"\[*IsShow\]*\s*=\s*1", "[IsShow]");
            // The count and the page query use the same condition, so RowsCount is the total
            // number of matches, not the page size.
            string str = cnd;
            SitePublicEnum.DeviceDataType other = (SitePublicEnum.DeviceDataType) deviceType;
            string str2 = string.Empty;
            string str3 = string.Empty;
            List<IService> data = null;
            try
            {
                // Table 8 is served by the navigation collection; every other whitelisted id goes
                // through the generic collection built by DataCollectionFactory.
                if (tableId == 8)
                {
                    NavigateCollection navigates = NavigateCollection.Create();
                    str3 = navigates.Count(other, str).ToString();
                    data = new List<IService>();
                    // The navigation results are copied into a List<IService> so both branches
                    // hand the same type to the serializer.
                    navigates.ChildrensByObject(other, cnd, order, rowIndex, pageSize).ForEach(delegate (Navigate item) {
                        data.Add(item);
                    });
                }
                else
                {
                    DataCollectionFactory collection = DataCollectionFactory.CreateByTable((long) tableId);
                    str3 = collection.CreateGeneral().Count(other, str).ToString();
                    data = collection.CreateGeneral().ChildrensByObject(other, cnd, order, rowIndex, pageSize);
                }
            }
            catch (Exception exception)
            {
                SitePublicFunction.RecordError(exception);
                // Unlike the fixed messages elsewhere, the exception's own message is returned to
                // the client here.
                return APIMethod.BuildXMLMsg(-1100, exception.Message);
            }
            // The visit is counted before the empty check, so queries that match nothing are
            // counted too.
            this.VisitTotall(deviceID);
            if (data.Count == 0)
            {
                return APIMethod.BuildXMLMsg(-1004, "数据为空");
            }
            str2 = "<Result CurrentDateTime=\"" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "\" RowsCount=\"" + str3 + "\" Number=\"1\" Msg=\"成功\">";
            // fields is split on commas with empty entries removed, so "Id,,Name," requests just
            // Id and Name.
            str2 = str2 + APIMethod.DataTableRowToXML(data, fields.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries), filterHtmlescapeColumns);
            return (str2 + "</Result>");
        }

        /// <summary>
        /// Returns one page of a navigation node's content items with the chosen fields, each
        /// followed by a RelevantData block listing related items from T_NavigateRelation. The XML
        /// is assembled by hand.
        /// </summary>
        [WebMethod]
        public string GetContentWidthRelevantData(string deviceID, int siteId, int deviceType, int navigateId, string fields, string cnd, string order, int rowIndex, int pageSize, string filterHtmlescapeColumns, bool isRefreshCache, string lastCacheTime, string timestamp, string sign)
        {
            object service;
            CachePage.CurrentVisitDevice = deviceType;
            if (SitePublicValue.SiteId != siteId)
            {
                return APIMethod.BuildXMLMsg(-1006, "无效的站点ID");
            }
            try
            {
                if (DateTime.Parse(timestamp).AddMinutes(15.0) < DateTime.Now)
                {
                    return APIMethod.BuildXMLMsg(-1001, "已过期");
                }
            }
            catch (Exception)
            {
                return APIMethod.BuildXMLMsg(-1005, "时间格式错误,格式:yyyy-MM-dd HH:mm:ss");
            }
            if (!SitePublicFunction.CheckSign(sign, SitePublicFunction.PublicKey, new string[] { deviceID, siteId.ToString(), deviceType.ToString(), navigateId.ToString(), fields, cnd, order, rowIndex.ToString(), pageSize.ToString(), filterHtmlescapeColumns, isRefreshCache.ToString(), lastCacheTime, timestamp }))
            {
                return APIMethod.BuildXMLMsg(-1001, "签名错误");
            }
            if ((!SitePublicValue.Service.IsBuyApp && (SitePublicValue.Service.IsOpenApp == 2)) && (SitePublicValue.Service.AppReleaseTestExpireTime < DateTime.Now))
            {
                return APIMethod.BuildXMLMsg(-1200, SitePublicValue.SiteInfo.Company + "的" + SitePublicValue.SiteInfo.SiteName + "试用已到期，如确认需要，请 登陆移动云网站销售官网(http://sales.example) 或下载 蓝鲸客户端 进行付费开通。");
            }
            try
            {
                if (isRefreshCache)
                {
                    long num = _Convert.StrToDateTime(lastCacheTime, DateTime.Now.ToString()).ToFileTime();
                    cnd = cnd + (string.IsNullOrEmpty(cnd) ? ("DataVersion > '" + num + "'") : (" and DataVersion > '" + num + "'"));
                }
            }
            catch (Exception)
            {
                return APIMethod.BuildXMLMsg(-1005, "时间格式错误,格式:yyyy-MM-dd HH:mm:ss");
            }
            // Brackets are removed because each field name is used both as an XML element name and
            // as a property name.
            fields = fields.Replace("[", "").Replace("]", "");
            cnd = Regex.Replace(cnd.Replace("App_", ""), @"\[*IsShow\]*\s*=\s*1", "[IsShow]");
            string str = cnd;
            SitePublicEnum.DeviceDataType other = (SitePublicEnum.DeviceDataType) deviceType;
            int num2 = 0;
            DataTable table = null;
            StringBuilder builder = new StringBuilder();
            List<IDataContent> data = null;
            DBFactory factory = DBFactory.Create(false);
            try
            {
                Navigate navigate = Navigate.Create((long) navigateId);
                // The node must exist (ID at least 1) and be flagged IsApp; otherwise -1004 is
                // returned.
                if ((navigate.ID < 1L) || !navigate.IsApp)
                {
                    factory.CloseFactory(false);
                    return APIMethod.BuildXMLMsg(-1004, "无效的数据");
                }
                num2 = navigate.ContentCollection.Count(str);
                data = navigate.ContentCollection.ChildrensByObject(other, cnd, order, rowIndex, pageSize);
                if (data.Count == 0)
                {
                    factory.CloseFactory(false);
                    return APIMethod.BuildXMLMsg(-1004, "数据为空");
                }
                // For every column named in filterHtmlescapeColumns, tags are removed from that
                // property on each item before output: "<p>Hi <b>you</b></p>" becomes "Hi you". A
                // "<" followed by a space, as in "a < b", is kept. Because "." does not match
                // newlines, a tag split across lines is also kept.
                foreach (string str5 in filterHtmlescapeColumns.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    foreach (IDataContent content2 in data)
                    {
                        ((IService) content2).SetProperty(other, str5, Regex.Replace(((DataHelper.IData) content2).GetPropertyToString(str5), @"<[a-zA-Z/].*?>", ""));
                    }
                }
                builder.AppendLine("<Result CurrentDateTime=\"" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "\" RowsCount=\"" + num2 + "\" Number=\"1\" Msg=\"成功\">");
                foreach (IDataContent content in data)
                {
                    builder.AppendLine("<Row>");
                    // Id is always emitted first, ahead of the requested fields; a request that
                    // also names Id gets it twice.
                    foreach (string str7 in ("Id," + fields).Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
                    {
                        // TypeName, with or without the App_ prefix, is not a column of the item;
                        // it is read from the Name of the item's type.
                        if ((str7 == "App_TypeName") || (str7 == "TypeName"))
                        {
                            service = ((DataHelper.IData) content.Type).GetPropertyToString("Name");
                        }
                        else
                        {
                            service = ((DataHelper.IData) content).GetProperty(str7);
                        }
                        // DateTime values are emitted in yyyy-MM-dd HH:mm:ss form regardless of
                        // the server culture.
                        if (service.GetType().Name == "DateTime")
                        {
                            if (string.IsNullOrEmpty(service.ToString()))
                            {
                                builder.AppendLine("<" + str7 + "></" + str7 + ">");
                            }
                            else
                            {
                                builder.AppendLine(string.Concat(new object[] { "<", str7, "><![CDATA[", _Convert.StrToDateTime(service.ToString(), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")).ToString("yyyy-MM-dd HH:mm:ss"), "]]></", str7, ">" }));
                            }
                        }
                        else if (service.ToString().Contains("<![CDATA["))
                        {
                            builder.AppendLine("<" + str7 + "><![CDATA[" + service.ToString().Replace("]]", "]]]]><![CDATA[>") + "]]></" + str7 + ">");
                        }
                        else
                        {
                            // Other values are wrapped in CDATA as they are, so any markup in them
                            // is not escaped.
                            builder.AppendLine("<" + str7 + "><![CDATA[" + service.ToString() + "]]></" + str7 + ">");
                        }
                    }
                    builder.AppendLine("<RelevantData>");
                    // One relation query runs per item on the page, filtered by this node and the
                    // item's id.
                    table = factory.Factory.Open("T_NavigateRelation", new Factory.FieldCollect(new string[] { "RelaNavigateId", "RelaContentId" }), "NavigateId=" + navigateId + " and ContentId=" + content.ID, "", 0, 0);
                    if ((table != null) && (table.Rows.Count > 0))
                    {
                        foreach (DataRow row in table.Rows)
                        {
                            builder.AppendLine("<RelevantItem>");
                            builder.AppendLine("<RelevantNavigateId>");
                            builder.AppendLine("<![CDATA[" + row["RelaNavigateId"].ToString() + "]]>");
                            builder.AppendLine("</RelevantNavigateId>");
                            builder.AppendLine("<RelevantDataId>");
                            builder.AppendLine("<![CDATA[" + row["RelaContentId"].ToString() + "]]>");
                            builder.AppendLine("</RelevantDataId>");
                            builder.AppendLine("<RelevantDataName>");
                            // Unparsable ids become -1, which yields a related item whose ID is
                            // not positive.
                            long navigateID = _Convert.StrToLong(row["RelaNavigateId"].ToString(), -1L);
                            Navigate navigate2 = Navigate.Create(navigateID);
                            IDataContent content3 = navigate2.CreateContent(_Convert.StrToLong(row["RelaContentId"].ToString(), -1L));
                            // When the related item is not found, its RelevantDataName element is
                            // left empty while its ids are still reported.
                            if (content3.ID > 0L)
                            {
                                builder.AppendLine("<![CDATA[" + ((IService) content3).GetPropertyToString(other, (navigate2.DataTypeId == 2) ? "Title" : "Name") + "]]>");
                            }
                            builder.AppendLine("</RelevantDataName>");
                            builder.AppendLine("</RelevantItem>");
                        }
                    }
                    builder.AppendLine("</RelevantData>");
                    builder.AppendLine("</Row>");
                }
                builder.AppendLine("</Result>");
            }
            catch (Exception exception)
            {
                // Every return inside the try closes the factory before leaving; this path closes
                // it with true and then logs the error.
                factory.CloseFactory(true);
                SitePublicFunction.RecordError(exception);
                return APIMethod.BuildXMLMsg(-1100, exception.Message);
            }
            factory.CloseFactory(false);
            this.VisitTotall(deviceID);
            return builder.ToString();
        }

        /// <summary>
        /// Lists items from the given tables that are flagged IsPush and have a DataVersion newer
        /// than lastCacheTime. Each comes back as a flat record with id, type id, display name,
        /// update time and navigation id.
        /// </summary>
        [WebMethod]
        public string GetNewContents(string deviceID, int siteId, int deviceType, string tableIds, string lastCacheTime, string timestamp, string sign)
        {
            CachePage.CurrentVisitDevice = deviceType;
            if (SitePublicValue.SiteId != siteId)
            {
                return APIMethod.BuildXMLMsg(-1006, "无效的站点ID");
            }
            if (string.IsNullOrEmpty(tableIds))
            {
                return APIMethod.BuildXMLMsg(-1007, "无效的参数");
            }
            try
            {
                if (DateTime.Parse(timestamp).AddMinutes(15.0) < DateTime.Now)
                {
                    return APIMethod.BuildXMLMsg(-1001, "已过期");
                }
            }
            catch (Exception)
            {
                return APIMethod.BuildXMLMsg(-1005, "时间格式错误,格式:yyyy-MM-dd HH:mm:ss");
            }
            if (!SitePublicFunction.CheckSign(sign, SitePublicFunction.PublicKey, new string[] { deviceID, siteId.ToString(), deviceType.ToString(), tableIds, lastCacheTime, timestamp }))
            {
                return APIMethod.BuildXMLMsg(-1001, "签名错误");
            }
            if ((!SitePublicValue.Service.IsBuyApp && (SitePublicValue.Service.IsOpenApp == 2)) && (SitePublicValue.Service.AppReleaseTestExpireTime < DateTime.Now))
            {
                return APIMethod.BuildXMLMsg(-1200, SitePublicValue.SiteInfo.Company + "的" + SitePublicValue.SiteInfo.SiteName + "试用已到期，如确认需要，请 登陆移动云网站销售官网(http://sales.example) 或下载 蓝鲸客户端 进行付费开通。");
            }
            SitePublicEnum.DeviceDataType deviceDataType = (SitePublicEnum.DeviceDataType) deviceType;
            // The format is not checked: an unparsable lastCacheTime falls back to the current
            // time, which leaves only items versioned after this moment.
            long dataVersion = _Convert.StrToDateTime(lastCacheTime, DateTime.Now.ToString()).ToFileTime();
            List<IService> result = new List<IService>();
            try
            {
                // Example: "3,x,10" gives ids 3, -1 and 10; a bad entry becomes -1 rather than
                // failing the request.
                string[] idTexts = tableIds.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                long[] ids = new long[idTexts.Length];
                int index = 0;
                foreach (string n in idTexts)
                {
                    ids[index++] = _Convert.StrToLong(n, -1L);
                }
                foreach (Table table in SolteVex.Site.Business.Navigate.Base.Table.Create(ids))
                {
                    string name = "Name";
                    // Items of table 10 use Title as their display name, all others Name.
                    if (table.ID == 10L)
                    {
                        name = "Title";
                    }
                    // All IsPush=1 rows of the table are loaded, and the DataVersion filter is
                    // applied in memory.
                    DataCollectionFactory.CreateByTable(table.ID).CreateGeneral().ChildrensByObject("IsPush=1", string.Empty, 0, 0).ForEach(delegate (IService item) {
                        if (((DataHelper.IData) item).GetPropertyToLong("DataVersion") > dataVersion)
                        {
                            // Results are copied into new Common objects under "__" names so that
                            // rows from different tables share one set of output columns.
                            IService service = new Common();
                            ((DataHelper.IData) service).SetProperty("__Id", item.ID);
                            ((DataHelper.IData) service).SetProperty("__TypeId", item.GetPropertyToLong(deviceDataType, "TypeId"));
                            ((DataHelper.IData) service).SetProperty("__Name", item.GetPropertyToString(deviceDataType, name));
                            ((DataHelper.IData) service).SetProperty("__UpdateTime", DateTime.FromFileTime(item.GetPropertyToLong(deviceDataType, "DataVersion")).ToString("yyyy-MM-dd HH:mm:ss"));
                            // Rows of a table that is a key of TypeToContent carry their own
                            // NavigateId column. Otherwise, when GetContentTable returns a
                            // positive id for this table, the navigation id comes from the item's
                            // type. Items matching neither case get no __NavigateId.
                            if (TableRelation.TypeToContent.ContainsKey(table.ID))
                            {
                                ((DataHelper.IData) service).SetProperty("__NavigateId", item.GetPropertyToInteger(deviceDataType, "NavigateId"));
                            }
                            else if (TableRelation.GetContentTable(table.ID) > 0L)
                            {
                                ((DataHelper.IData) service).SetProperty("__NavigateId", ((IDataContent) item).Type.NavigateId);
                            }
                            result.Add(service);
                        }
                    });
                }
            }
            catch (Exception exception2)
            {
                SitePublicFunction.RecordError(exception2);
                // Failures here return code -1005 with the full exception text, stack trace
                // included.
                return APIMethod.BuildXMLMsg(-1005, exception2.ToString());
            }
            this.VisitTotall(deviceID);
            // This result element uses single-quoted attributes, unlike the other methods; both
            // forms are valid XML.
            return ("<Result CurrentDateTime=\"" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "\" Number='1' Msg='成功'>" + APIMethod.DataTableRowToXML(result, new string[] { "__Id", "__TypeId", "__Name", "__UpdateTime", "__NavigateId" }, string.Empty) + "</Result>");
        }

        /// <summary>
        /// Creates one record in a whitelisted table from an XML form whose root is Submit and
        /// whose child element names are field names. It returns the new record's id as
        /// SavedDataId.
        /// </summary>
        [WebMethod]
        public string Post(string deviceID, int siteId, int deviceType, int tableId, int typeId, string sumbitContent, string timestamp, string sign)
        {
            CachePage.CurrentVisitDevice = deviceType;
            // Posting uses its own whitelist, separate from the read list in GetByTableId, and
            // matches whole comma-wrapped ids the same way.
            if (!",2,3,10,12,15,30,14,11,16,".Contains("," + tableId.ToString() + ","))
            {
                return APIMethod.BuildXMLMsg(-1007, "无效的参数");
            }
            if (string.IsNullOrEmpty(sumbitContent))
            {
                return APIMethod.BuildXMLMsg(-1007, "无效的参数");
            }
            if (SitePublicValue.SiteId != siteId)
            {
                return APIMethod.BuildXMLMsg(-1006, "无效的站点ID");
            }
            try
            {
                if (DateTime.Parse(timestamp).AddMinutes(15.0) < DateTime.Now)
                {
                    return APIMethod.BuildXMLMsg(-1001, "已过期");
                }
            }
            catch (Exception)
            {
                return APIMethod.BuildXMLMsg(-1005, "时间格式错误,格式:yyyy-MM-dd HH:mm:ss");
            }
            if (!SitePublicFunction.CheckSign(sign, SitePublicFunction.PublicKey, new string[] { deviceID, siteId.ToString(), deviceType.ToString(), tableId.ToString(), typeId.ToString(), sumbitContent, timestamp }))
            {
                return APIMethod.BuildXMLMsg(-1001, "签名错误");
            }
            if ((!SitePublicValue.Service.IsBuyApp && (SitePublicValue.Service.IsOpenApp == 2)) && (SitePublicValue.Service.AppReleaseTestExpireTime < DateTime.Now))
            {
                return APIMethod.BuildXMLMsg(-1200, SitePublicValue.SiteInfo.Company + "的" + SitePublicValue.SiteInfo.SiteName + "试用已到期，如确认需要，请 登陆移动云网站销售官网(http://sales.example) 或下载 蓝鲸客户端 进行付费开通。");
            }
            string str = string.Empty;
            SitePublicEnum.DeviceDataType other = (SitePublicEnum.DeviceDataType) deviceType;
            // The device type picks which flag is set to true on the new record: 1 IsPc, 2
            // IsMobile, 3 IsWeixin, 4 IsApp. Any other value falls outside the array and throws an
            // IndexOutOfRangeException, which this method does not catch.
            string str2 = new string[] { "", "IsPc", "IsMobile", "IsWeixin", "IsApp" }[deviceType];
            IDataContent content = DataFactory.CreateByTable((long) tableId).CreateContent();
            ((DataHelper.IData) content).SetProperty(str2, true);
            try
            {
                XmlDocument document = new XmlDocument();
                // No external entity or DTD is resolved while the submitted form is parsed.
                document.XmlResolver = null;
                document.LoadXml(sumbitContent);
                // Each value passes through the table's Field converter before being set. A
                // missing Submit root, an unknown field or a failed conversion throws and is
                // reported as -1100.
                foreach (XmlNode node in document.SelectSingleNode("Submit").ChildNodes)
                {
                    // A submitted datetime element, in any letter case, is ignored because the
                    // record time is set from the server clock below.
                    if (node.Name.ToLower() != "datetime")
                    {
                        ((IService) content).SetProperty(other, node.Name, Field.Create((long) tableId, node.Name).ConvertData(node.InnerText));
                    }
                }
            }
            catch
            {
                return APIMethod.BuildXMLMsg(-1100, "无效的XML");
            }
            // typeId applies only when the form did not supply a TypeId of its own.
            if (content.TypeId == 0L)
            {
                content.TypeId = typeId;
            }
            content.DateTime = DateTime.Now;
            // Add returns the saved record and puts the reason for any failure in str; success
            // means a non-null record with a positive id.
            content = DataCollectionFactory.CreateByTable((long) tableId).CreateContentCollection().Add(content, out str);
            bool flag = (content != null) && (content.ID > 0L);
            // The visit is counted whether or not the save succeeded.
            this.VisitTotall(deviceID);
            if (flag)
            {
                return ("<Result Number=\"1\" Msg=\"成功\" SavedDataId=\"" + content.ID.ToString() + "\" ></Result>");
            }
            SolteVex.Site.Log.RuntimeLog.Write.Error("#APP-->Post 失败,原因:" + str);
            return APIMethod.BuildXMLMsg(-1100, str);
        }

        /// <summary>
        /// Reports whether the mobile and PC sites are open. It checks only the site id, with no
        /// timestamp, signature or trial check.
        /// </summary>
        [WebMethod]
        public string GetSiteService(string deviceID, int siteId)
        {
            CachePage.CurrentVisitDevice = 4;
            if (SitePublicValue.SiteId != siteId)
            {
                return APIMethod.BuildXMLMsg(-1006, "无效的站点ID");
            }
            this.VisitTotall(deviceID);
            StringBuilder builder = new StringBuilder();
            builder.Append("<Result CurrentDateTime=\"").Append(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")).Append("\" Number=\"1\" Msg=\"成功\">");
            builder.Append("<IsOpenMobile>").Append(SitePublicValue.Service.IsOpenMobile).Append("</IsOpenMobile>");
            builder.Append("<IsOpenPC>").Append(SitePublicValue.Service.IsOpenPCSite).Append("</IsOpenPC>");
            builder.Append("</Result>");
            string str = builder.ToString();
            builder = null;
            return str;
        }

        /// <summary>
        /// Adds one to a news item's ClickCount and returns the new value; the trial gate does not
        /// apply here.
        /// </summary>
        [WebMethod]
        public string UpdateNewsClickCount(string deviceID, int siteId, long newsId, string timestamp, string sign)
        {
            CachePage.CurrentVisitDevice = 4;
            if (SitePublicValue.SiteId != siteId)
            {
                return APIMethod.BuildXMLMsg(-1006, "无效的站点ID");
            }
            try
            {
                if (DateTime.Parse(timestamp).AddMinutes(15.0) < DateTime.Now)
                {
                    return APIMethod.BuildXMLMsg(-1001, "已过期");
                }
            }
            catch (Exception)
            {
                return APIMethod.BuildXMLMsg(-1005, "时间格式错误,格式:yyyy-MM-dd HH:mm:ss");
            }
            if (!SitePublicFunction.CheckSign(sign, SitePublicFunction.PublicKey, new string[] { deviceID, siteId.ToString(), newsId.ToString(), timestamp }))
            {
                return APIMethod.BuildXMLMsg(-1001, "签名错误");
            }
            string str = string.Empty;
            News news = News.Create(newsId);
            // The count is read, incremented in memory and written back by Update; the value
            // returned is the one this request wrote.
            news.ClickCount++;
            if (!news.Update(out str))
            {
                return APIMethod.BuildXMLMsg(-1004, "修改新闻浏览次数失败");
            }
            StringBuilder builder = new StringBuilder();
            builder.Append("<Result CurrentDateTime=\"").Append(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")).Append("\" Number=\"1\" Msg=\"成功\">");
            builder.Append("<ClickCount>").Append(news.ClickCount).Append("</ClickCount>");
            builder.Append("</Result>");
            string str2 = builder.ToString();
            builder = null;
            return str2;
        }

        /// <summary>
        /// Keeps one row per device per calendar day in T_AppVisitDetail. An update adds one to the
        /// matching row, and only when no row was changed is a new row inserted with VisitCount 1.
        /// Failures are logged and swallowed, so counting never changes an API reply.
        /// </summary>
        private void VisitTotall(string deviceID)
        {
            int year;
            int month;
            int day;
            int deviceType = 1;
            DateTime now = DateTime.Now;
            year = now.Year;
            now = DateTime.Now;
            month = now.Month;
            day = DateTime.Now.Day;
            // Device ids containing "ios_" are stored as type 2, all others as 1.
            if (deviceID.Contains("ios_"))
            {
                deviceType = 2;
            }
            else
            {
                deviceType = 1;
            }
            Factory factory = new FactoryManager().factory;
            try
            {
                // Single quotes in deviceID are doubled because the id is concatenated into the
                // condition as a string literal. Example: the first call of the day updates 0 rows
                // and inserts a row; the second finds that row and sets VisitCount to 2.
                if (factory.Update("T_AppVisitDetail", new Factory.FieldCollect(new string[] { "VisitCount" }), new Factory.FieldValueCollect(new object[] { new Factory.FieldValueCalculate("VisitCount", "VisitCount+1") }), "[Year]=" + year + " and [Month]=" + month + " and [Day]=" + day + " and DeviceId='" + deviceID.Replace("'", "''") + "'") <= 0L)
                {
                    factory.Insert("T_AppVisitDetail", new Factory.FieldCollect(new string[] { "DeviceId", "DeviceType", "VisitCount", "Year", "Month", "Day" }), new Factory.FieldValueCollect(new object[] { deviceID, deviceType, 1, year, month, day }));
                }
            }
            catch (Exception exception)
            {
                factory.Close();
                SitePublicFunction.RecordError(exception);
            }
            factory.Close();
        }
    }
}
