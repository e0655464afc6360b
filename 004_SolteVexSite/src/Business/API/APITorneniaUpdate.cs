/*
 * Serves signed web methods that read rows of site tables filtered by id lists, and runs a
 * background job that pulls missing rows of the same kinds from a remote copy of this same service
 * into the local database. The signed methods reject stale timestamps and bad signatures, then
 * validate any id list or field name before splicing it into a filter string. UpdateDataVersion
 * starts UpdateData on a thread that copies fields, navigates, types, contents and extension rows
 * in dependency order. The job shares progress, error text and a cancel flag through static fields
 * that GetUpdateProgress reads and CancelUpdateDataVersion sets. Image paths found in copied rows
 * go to a cache file that DoDown later downloads.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Threading;
using SolteVex.Site.Log;
using System.Data;
using SolteVex.Site.Business.Navigate.Public;
using SolteVex.Site.Business.Navigate.Base;
using SolteVex.Site.Business.Navigate.Field;
using SolteVex.Site.Service.Base;
using SolteVex.Site.Cache;
using System.Net;
using System.IO;
using SolteVex.Site.Business.Others;
using IService = SolteVex.Site.Business.Navigate.Base.IService;
using File = System.IO.File;
namespace SolteVex.Site.Business.API
{
    /// <summary>
    /// Instances hold no state of their own. Every field the sync job touches is static or
    /// constant, so one job and its progress are shared by all requests in the application domain.
    /// DoDown creates an instance only to call DownFile.
    /// </summary>
    [WebService(Namespace = "http://service.example/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    public class APITorneniaUpdate : System.Web.Services.WebService
    {
       
        /// <summary>
        /// Names are wrapped in commas so the Contains tests in the insert loops match whole
        /// lower-cased column names. ",devicep," is found, while a column named device gives
        /// ",device," and is not. Matching columns are written as false when remote rows are
        /// copied, so copied navigates, types and contents start with these flags off.
        /// </summary>
        private const string deviceFields = ",devicep,devicem,deviceapp,";

        /// <summary>
        /// 检查ID列表是否只包含数字或引号括起的值,防止拼接SQL时注入
        /// </summary>
        private static bool IsSafeIdList(string ids)
        {
            // Null or empty passes. Callers that splice the list must therefore cope with an empty
            // value themselves, as GetTableType and GetNavigate do by substituting a constant
            // condition.
            if (String.IsNullOrEmpty(ids))
                return true;
            // Each item is an optionally negative integer or a single-quoted text with no quote or
            // backslash inside, and spaces are allowed around commas. For example, 12, -3,'A-7'
            // passes, while 12;drop and 'it''s' fail, so a doubled quote can never close the
            // literal early.
            return Regex.IsMatch(ids, @"^\s*(-?\d+|'[^'\\]*')(\s*,\s*(-?\d+|'[^'\\]*'))*\s*$");
        }

        /// <summary>
        /// 检查字段名是否合法
        /// </summary>
        private static bool IsSafeFieldName(string fieldName)
        {
            // Only an identifier of ASCII letters, digits and underscores not starting with a
            // digit passes. OrderNumber and Master_Id pass, while 1Id, Id;x, names with spaces and
            // bracketed names fail. This is what allows GetOtherTableContent to splice relField
            // directly into its filter.
            return !String.IsNullOrEmpty(fieldName) && Regex.IsMatch(fieldName, @"^[A-Za-z_][A-Za-z0-9_]*$");
        }

        /// <summary>
        /// For each navigate named in ids, returns a row with Source 0 for the navigate and rows
        /// with Source 1 for its types whose ParentId is -1: either all of them or only the listed
        /// ones. ids has the form NId:typeIds, with entries separated by |, and typeIds is a comma
        /// list or contains *. For example, 5:1,2|7:* yields navigate 5 with types 1 and 2, and
        /// navigate 7 with all such types. Any failure returns a single status table instead of
        /// partial rows.
        /// </summary>
        [WebMethod]
        public DataTable GetNaviTypeNames(int deviceType, string ids, string timestamp, string sign)
        {
            #region 参数检查
            //时间戳检查
            try
            {
                // DateTime.Parse follows the server culture. A request is refused once its
                // timestamp is more than 15 minutes behind server time: a stamp of 10:00 is
                // accepted at 10:14 and refused just after 10:15. A stamp ahead of server time is
                // accepted. Every signed method in this class repeats this window.
                DateTime time = DateTime.Parse(timestamp);
                if (time.AddMinutes(15) < DateTime.Now)
                    return APIMethod.dtResult("-1001", "签名错误");
            }
            catch
            {
                // Any parse failure lands here, including a null timestamp, because DateTime.Parse
                // throws on null.
                return APIMethod.dtResult("-1005", "时间格式错误,格式:yyyy-MM-dd HH:mm:ss");
            }

            //检查签名
            if (!SitePublicFunction.CheckSign(sign, SitePublicFunction.PublicKey, deviceType.ToString(), ids, timestamp))
                return APIMethod.dtResult("-1001", "签名错误");

            // This runs only after the signature check, so even an empty list needs a valid sign.
            // Past this point, the Split below can rely on ids being non-null.
            if (String.IsNullOrEmpty(ids))
                return APIMethod.dtResult("-1007", "【ID列表】不能为空");

            // Keeps deviceType within 1 to 4. The lookup into the five-entry name array below then
            // never goes out of range and never picks the empty entry at index 0.
            if (deviceType < 1 || deviceType > 4)
                return APIMethod.dtResult("-1007", "参数错误");
            #endregion
            DataTable dtResult = null;
            SitePublicEnum.DeviceDataType dataType = (SitePublicEnum.DeviceDataType)deviceType;
            // Picks the boolean navigate property tested below: 1 gives IsPc, 2 IsMobile, 3
            // IsWeixin and 4 IsApp.
            string deviceTitle = new string[] { "", "IsPc", "IsMobile", "IsWeixin", "IsApp" }[deviceType];
            // Empty pieces from doubled or trailing bars are dropped, so 5:1|| is read as the
            // single entry 5:1.
            string[] arrTypeIds = ids.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
            // Scratch table that merges entries with the same NId into one row, so each navigate
            // is loaded, checked and reported once.
            DataTable dtTemp = new DataTable();
            dtTemp.Columns.Add("NId", typeof(int));
            dtTemp.Columns.Add("TypeIds", typeof(string));
            dtTemp.AcceptChanges();
            foreach (string item in arrTypeIds)
            {
                // Empty pieces are removed here too, so an entry such as 5: or :3 yields one
                // element and is refused, and 5:1:2 yields three and is refused as well.
                string[] arr = item.Split(new char[] { ':' }, StringSplitOptions.RemoveEmptyEntries);
                if (arr.Length != 2)
                    return APIMethod.dtResult("-1007", "【ID列表】参数错误");
                if (!String.IsNullOrEmpty(arr[1]))
                {
                    // The NId text is converted with fallback 0, so non-numeric NIds are all
                    // merged under NId 0 and later fail to load a navigate.
                    DataRow[] drs = dtTemp.Select("NId=" + Shove._Convert.StrToInt(arr[0], 0));
                    if (drs.Length == 0)
                    {
                        DataRow dr = dtTemp.NewRow();
                        dr["NId"] = Shove._Convert.StrToInt(arr[0], 0);
                        dr["TypeIds"] = arr[1];
                        dtTemp.Rows.Add(dr);
                    }
                    else
                    {
                        // A repeated NId appends its type text to the existing row after trailing
                        // commas are trimmed from that row. The appended part therefore needs its
                        // own leading comma to stay a separate id: 5:1,2 followed by 5:,3 gives
                        // 1,2,3.
                        drs[0]["TypeIds"] = drs[0]["TypeIds"].ToString().TrimEnd(new char[] { ',' }) + arr[1];
                    }
                }
            }

            // Result shape shared by both row kinds. Source tells them apart, and NavigateId is a
            // string so the navigate row can hold -1.
            dtResult = new DataTable();
            dtResult.Columns.Add("Source", typeof(int));
            dtResult.Columns.Add("Id", typeof(string));
            dtResult.Columns.Add("Name", typeof(string));
            dtResult.Columns.Add("NavigateId", typeof(string));
            dtResult.AcceptChanges();
            // Merged navigates are processed in turn. The first one that fails a check or throws
            // ends the whole request with a status table, and rows already added are discarded.
            foreach (DataRow dr in dtTemp.Rows)
            {
                try
                {
                    // The NId cell is converted back from text with fallback -1 before the
                    // navigate is loaded.
                    SolteVex.Site.Business.Navigate.Public.Navigate navi = SolteVex.Site.Business.Navigate.Public.Navigate.Create(Shove._Convert.StrToLong(dr["NId"].ToString(), -1));
                    // A navigate not enabled for the requested device yields -1004, the same code
                    // that the sync methods of this class accept as an empty result when they
                    // receive it from a remote call.
                    if (!navi.GetPropertyToBool(deviceTitle))
                        return APIMethod.dtResult("-1004", "当前设备没有栏目" + dr["NId"].ToString());
                    // Source 0 marks the navigate itself. Its NavigateId of -1 is stored as the
                    // text "-1" because that column is typed string.
                    dtResult.Rows.Add(0, navi.ID.ToString(), navi.GetPropertyToString(dataType, "Name"), -1);
                    List<IDataType> types;
                    // A * anywhere in the type text selects every type of this navigate whose
                    // ParentId is -1, and any ids beside it are ignored.
                    if (dr["TypeIds"].ToString().Contains("*"))
                    {
                        types = navi.TypeCollection.ChildrensByObject(dataType, "NavigateId=" + navi.ID + " and ParentId=-1", string.Empty, 0, 0);
                    }
                    else
                    {
                        // Split and join drop empty items, so 1,,2, becomes 1,2. Only then is the
                        // list validated and spliced into the IN filter.
                        string typeIds = string.Join(",", dr["TypeIds"].ToString().Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries));
                        if (!IsSafeIdList(typeIds))
                            return APIMethod.dtResult("-1007", "【ID列表】参数错误");
                        types = navi.TypeCollection.ChildrensByObject(dataType, "NavigateId=" + navi.ID + " and ParentId=-1 and Id in (" + typeIds + ")", string.Empty, 0, 0);
                    }
                    foreach (IDataType item in types)
                    {
                        // Type rows carry Source 1 and the NavigateId that each type itself
                        // reports.
                        dtResult.Rows.Add(1, item.ID.ToString(), ((IService)item).GetPropertyToString(dataType, "Name"), item.NavigateId.ToString());
                    }
                }
                catch (Exception er)
                {
                    SitePublicFunction.RecordError(er);
                    // The exception is logged, and its full ToString text, stack trace included,
                    // is returned to the caller with code -1100.
                    return APIMethod.dtResult("-1100", "其他异常：" + er.ToString());
                }
            }
            dtResult.AcceptChanges();
            // Every successful reply in this class is passed through ReturnTable with the name
            // Result.
            return APIMethod.ReturnTable(dtResult, "Result");
        }

        /// <summary>
        /// Returns the Id and Name of every navigate for the given device data type. The signature
        /// covers only deviceType and timestamp.
        /// </summary>
        [WebMethod]
        public DataTable GetAllNavigateName(int deviceType, string timestamp, string sign)
        {
            SitePublicEnum.DeviceDataType dataType = (SitePublicEnum.DeviceDataType)deviceType;
            #region 参数检查
            //时间戳检查
            try
            {
                DateTime time = DateTime.Parse(timestamp);
                if (time.AddMinutes(15) < DateTime.Now)
                    return APIMethod.dtResult("-1001", "签名错误");
            }
            catch
            {
                return APIMethod.dtResult("-1005", "时间格式错误,格式:yyyy-MM-dd HH:mm:ss");
            }
            //检查签名
            if (!SitePublicFunction.CheckSign(sign, SitePublicFunction.PublicKey, deviceType.ToString(), timestamp))
                return APIMethod.dtResult("-1001", "签名错误");
            #endregion
            // Empty filter and order strings are passed to the collection query. The helper below
            // turns the resulting list into a table restricted to the columns Id and Name for
            // dataType.
            List<SolteVex.Site.Business.Navigate.Public.Navigate> navis = NavigateCollection.Create().ChildrensByObject(dataType, string.Empty, string.Empty, 0, 0);
            DataTable dtResult = APIMethod.NavigateDataToTable<SolteVex.Site.Business.Navigate.Public.Navigate>(dataType, navis, new string[] { "Id", "Name" });
            return APIMethod.ReturnTable(dtResult, "Result");
        }
        /// <summary>
        /// Returns rows of table tableId whose Id is not in alreadyIds and whose NavigateId is in
        /// navigateId. UpdateTypes calls this method remotely, passing the local type ids and the
        /// ids of navigates it has just inserted.
        /// </summary>
        [WebMethod]
        public DataTable GetTableType(int tableId, string navigateId, string alreadyIds, string timestamp, string sign)
        {
            #region 参数检查
            DataTable dtResult = null;
            //时间戳检查
            try
            {
                DateTime time = DateTime.Parse(timestamp);
                if (time.AddMinutes(15) < DateTime.Now)
                    return APIMethod.dtResult("-1001", "签名错误");
            }
            catch
            {
                return APIMethod.dtResult("-1005", "时间格式错误,格式:yyyy-MM-dd HH:mm:ss");
            }
            //检查签名
            if (!SitePublicFunction.CheckSign(sign, SitePublicFunction.PublicKey, tableId.ToString(), navigateId, alreadyIds, timestamp))
                return APIMethod.dtResult("-1001", "签名错误");

            Table table = Table.Create(tableId);
            // A tableId whose loaded table has an ID below 1 is refused before any query runs.
            if (table.ID < 1)
                return APIMethod.dtResult("-1007", "参数错误");
            // Both lists are spliced into the filter, so both are validated first. Empty lists
            // pass validation and are handled by the filter construction below.
            if (!IsSafeIdList(alreadyIds) || !IsSafeIdList(navigateId))
                return APIMethod.dtResult("-1007", "参数错误");
            #endregion
            DBFactory dbData = DBFactory.Create(false);
            try
            {
                // Filter examples: alreadyIds 3,5 with navigateId 8 gives Id not in (3,5) and
                // NavigateId in (8). Empty alreadyIds gives 1=1 and NavigateId in (8). Empty
                // navigateId appends and 1=0, so nothing is returned when no navigate is named.
                dtResult = dbData.Factory.Open(table.Name, null, ((alreadyIds ?? string.Empty).Trim().Length == 0 ? "1=1" : "Id not in (" + alreadyIds + ")") + ((navigateId ?? string.Empty).Trim().Length == 0 ? " and 1=0" : " and NavigateId in (" + navigateId + ")"), string.Empty, 0, 0);
            }
            catch (Exception er)
            {
                // Every DBFactory in this class follows the same pairing: CloseFactory(true) on a
                // failure path and CloseFactory(false) after success. Here the exception message
                // is returned to the caller as -1100.
                dbData.CloseFactory(true);
                SitePublicFunction.RecordError(er);
                return APIMethod.dtResult("-1100", er.Message);
            }
            dbData.CloseFactory(false);
            return APIMethod.ReturnTable(dtResult, "Result");
        }
        /// <summary>
        /// Returns every row of table tableId whose Id is not in nIds. isFlag is part of the signed
        /// values only and does not affect the query. UpdateNavigates sends the ids of all local
        /// navigates, so the reply holds the navigates that exist remotely but not locally.
        /// </summary>
        [WebMethod]
        public DataTable GetNavigate(int tableId, bool isFlag, string nIds, string timestamp, string sign)
        {
            #region 参数检查
            DataTable dtResult = null;
            //时间戳检查
            try
            {
                DateTime time = DateTime.Parse(timestamp);
                if (time.AddMinutes(15) < DateTime.Now)
                    return APIMethod.dtResult("-1001", "签名错误");
            }
            catch
            {
                return APIMethod.dtResult("-1005", "时间格式错误,格式:yyyy-MM-dd HH:mm:ss");
            }
            //检查签名
            if (!SitePublicFunction.CheckSign(sign, SitePublicFunction.PublicKey, tableId.ToString(), isFlag.ToString(), nIds, timestamp))
                return APIMethod.dtResult("-1001", "签名错误");

            Table table = Table.Create(tableId);
            if (table.ID < 1)
                return APIMethod.dtResult("-1007", "参数错误");
            if (!IsSafeIdList(nIds))
                return APIMethod.dtResult("-1007", "参数错误");
            #endregion
            DBFactory dbData = DBFactory.Create(false);
            try
            {
                // Empty or blank nIds gives the condition 1=1, which returns the whole table.
                dtResult = dbData.Factory.Open(table.Name, null, (nIds ?? string.Empty).Trim().Length == 0 ? "1=1" : "Id not in (" + nIds + ")", string.Empty, 0, 0);
            }
            catch (Exception er)
            {
                dbData.CloseFactory(true);
                SitePublicFunction.RecordError(er);
                return APIMethod.dtResult("-1100", er.Message);
            }
            dbData.CloseFactory(false);
            return APIMethod.ReturnTable(dtResult, "Result");
        }

        /// <summary>
        /// Returns rows of table tableId whose Id appears as a MasterId in the related extension
        /// table under one of the given Typeid values. isFlag is signed but plays no part in the
        /// query.
        /// </summary>
        [WebMethod]
        public DataTable GetContent(int tableId, bool isFlag, string typeIds, string timestamp, string sign)
        {
            #region 参数检查
            DataTable dtResult = null;
            //时间戳检查
            try
            {
                DateTime time = DateTime.Parse(timestamp);
                if (time.AddMinutes(15) < DateTime.Now)
                    return APIMethod.dtResult("-1001", "签名错误");
            }
            catch
            {
                return APIMethod.dtResult("-1005", "时间格式错误,格式:yyyy-MM-dd HH:mm:ss");
            }
            //检查签名
            if (!SitePublicFunction.CheckSign(sign, SitePublicFunction.PublicKey, tableId.ToString(), isFlag.ToString(), typeIds, timestamp))
                return APIMethod.dtResult("-1001", "签名错误");

            Table table = Table.Create(tableId);
            if (table.ID < 1)
                return APIMethod.dtResult("-1007", "参数错误");
            if (!IsSafeIdList(typeIds))
                return APIMethod.dtResult("-1007", "参数错误");
            #endregion
            // Finds the table related to tableId in three steps: reload the table by name, ask
            // TableRelation for the related table id, then load that table for its name. The
            // subquery below reads Typeid and MasterId from that table.
            string tableMasterName = Table.Create(TableRelation.GetExtendTable(Table.Create(table.Name).ID)).Name;
            DBFactory dbData = DBFactory.Create(false);
            try
            {
                // Example: typeIds 4,9 with a related table named X gives Id in (select MasterId
                // from X where Typeid in (4,9)).
                dtResult = dbData.Factory.Open(table.Name, null, "Id in (select MasterId from " + tableMasterName + " where Typeid in (" + typeIds + ") )  ", string.Empty, 0, 0);
            }
            catch (Exception er)
            {
                dbData.CloseFactory(true);
                SitePublicFunction.RecordError(er);
                return APIMethod.dtResult("-1100", er.Message);
            }
            dbData.CloseFactory(false);
            return APIMethod.ReturnTable(dtResult, "Result");
        }
        #region 获取扩展表内容
        /// <summary>
        /// Returns rows of table tableId whose MasterId is in masterIds. The sync job calls it with
        /// the ids of parent rows it is about to insert, so that their extension rows are copied
        /// along with them.
        /// </summary>
        [WebMethod]
        public DataTable GetExtendTableContent(int tableId, string masterIds, string timestamp, string sign)
        {
            #region 参数检查
            DataTable dtResult = null;
            //时间戳检查
            try
            {
                DateTime time = DateTime.Parse(timestamp);
                if (time.AddMinutes(15) < DateTime.Now)
                    return APIMethod.dtResult("-1001", "签名错误");
            }
            catch
            {
                return APIMethod.dtResult("-1005", "时间格式错误,格式:yyyy-MM-dd HH:mm:ss");
            }
            //检查签名
            if (!SitePublicFunction.CheckSign(sign, SitePublicFunction.PublicKey, tableId.ToString(), masterIds, timestamp))
                return APIMethod.dtResult("-1001", "签名错误");

            Table table = Table.Create(tableId);
            if (table.ID < 1)
                return APIMethod.dtResult("-1007", "参数错误");
            if (!IsSafeIdList(masterIds))
                return APIMethod.dtResult("-1007", "参数错误");
            #endregion
            DBFactory dbData = DBFactory.Create(false);
            try
            {
                dtResult = dbData.Factory.Open(table.Name, null, "MasterId in (" + masterIds + ")", string.Empty, 0, 0);
            }
            catch (Exception er)
            {
                dbData.CloseFactory(true);
                SitePublicFunction.RecordError(er);
                return APIMethod.dtResult("-1100", er.Message);
            }
            dbData.CloseFactory(false);
            return APIMethod.ReturnTable(dtResult, "Result");
        }
        #endregion
        /// <summary>
        /// Runs the same query as GetExtendTableContent under a separate method name. The sync job
        /// uses this one with ids of rows that already exist locally, to fill in extension rows
        /// those rows lack.
        /// </summary>
        [WebMethod]
        public DataTable GetExistExtendTableContent(int tableId, string masterIds, string timestamp, string sign)
        {
            #region 参数检查
            DataTable dtResult = null;
            //时间戳检查
            try
            {
                DateTime time = DateTime.Parse(timestamp);
                if (time.AddMinutes(15) < DateTime.Now)
                    return APIMethod.dtResult("-1001", "签名错误");
            }
            catch
            {
                return APIMethod.dtResult("-1005", "时间格式错误,格式:yyyy-MM-dd HH:mm:ss");
            }
            //检查签名
            if (!SitePublicFunction.CheckSign(sign, SitePublicFunction.PublicKey, tableId.ToString(), masterIds, timestamp))
                return APIMethod.dtResult("-1001", "签名错误");

            Table table = Table.Create(tableId);
            if (table.ID < 1)
                return APIMethod.dtResult("-1007", "参数错误");
            if (!IsSafeIdList(masterIds))
                return APIMethod.dtResult("-1007", "参数错误");
            #endregion
            DBFactory dbData = DBFactory.Create(false);
            try
            {
                dtResult = dbData.Factory.Open(table.Name, null, "MasterId  in (" + masterIds + ")", string.Empty, 0, 0);
            }
            catch (Exception er)
            {
                dbData.CloseFactory(true);
                SitePublicFunction.RecordError(er);
                return APIMethod.dtResult("-1100", er.Message);
            }
            dbData.CloseFactory(false);
            return APIMethod.ReturnTable(dtResult, "Result");
        }
        /// <summary>
        /// Returns rows of tableId whose column relField holds one of getids. Both values go into
        /// the filter, so relField must be a bare identifier and getids a validated list.
        /// UpdateContents calls it either with Id and a numeric list, or with OrderNumber and a
        /// quoted list.
        /// </summary>
        [WebMethod]
        public DataTable GetOtherTableContent(int tableId, string relField, string getids, string timestamp, string sign)
        {
            #region 参数检查
            DataTable dtResult = null;
            //时间戳检查
            try
            {
                DateTime time = DateTime.Parse(timestamp);
                if (time.AddMinutes(15) < DateTime.Now)
                    return APIMethod.dtResult("-1001", "签名错误");
            }
            catch
            {
                return APIMethod.dtResult("-1005", "时间格式错误,格式:yyyy-MM-dd HH:mm:ss");
            }
            //检查签名
            if (!SitePublicFunction.CheckSign(sign, SitePublicFunction.PublicKey, tableId.ToString(), relField, getids, timestamp))
                return APIMethod.dtResult("-1001", "签名错误");

            Table table = Table.Create(tableId);
            if (table.ID < 1)
                return APIMethod.dtResult("-1007", "参数错误");
            if (!IsSafeFieldName(relField) || !IsSafeIdList(getids))
                return APIMethod.dtResult("-1007", "参数错误");
            #endregion
            DBFactory dbData = DBFactory.Create(false);
            try
            {
                // Example: relField OrderNumber with getids 'A1','B2' gives OrderNumber in
                // ('A1','B2').
                dtResult = dbData.Factory.Open(table.Name, null, relField + " in (" + getids + ")", string.Empty, 0, 0);
            }
            catch (Exception er)
            {
                dbData.CloseFactory(true);
                SitePublicFunction.RecordError(er);
                return APIMethod.dtResult("-1100", er.Message);
            }
            dbData.CloseFactory(false);
            return APIMethod.ReturnTable(dtResult, "Result");
        }

        /// <summary>
        /// Returns the non-system column definitions from T_TableColumns. UpdateFields calls this
        /// remotely to learn which columns it must add locally.
        /// </summary>
        [WebMethod]
        public DataTable GetCurstomerField(string timestamp, string sign)
        {
            #region 参数检查
            DataTable dtResult = null;
            //时间戳检查
            try
            {
                DateTime time = DateTime.Parse(timestamp);
                if (time.AddMinutes(15) < DateTime.Now)
                    return APIMethod.dtResult("-1001", "签名错误");
            }
            catch
            {
                return APIMethod.dtResult("-1005", "时间格式错误,格式:yyyy-MM-dd HH:mm:ss");
            }
            //检查签名
            if (!SitePublicFunction.CheckSign(sign, SitePublicFunction.PublicKey, timestamp))
                return APIMethod.dtResult("-1001", "签名错误");
            #endregion
            // A table already held in CacheData under this key is returned without querying the
            // database.
            dtResult = CacheData.Get<DataTable>("APITorneniaUpdate.GetCurstomerField");
            if (dtResult != null)
                return APIMethod.ReturnTable(dtResult, "Result");

            string erMsg = string.Empty;
            DBFactory dbData = DBFactory.Create(false);
            try
            {
                dtResult = dbData.Factory.Open("T_TableColumns", null, "isSystem is null or isSystem=0", string.Empty, 0, 0);
            }
            catch (Exception er)
            {
                dbData.CloseFactory(true);
                SitePublicFunction.RecordError(er);
                return APIMethod.dtResult("-1100", erMsg);
            }
            dbData.CloseFactory(false);
            // A failed query and an empty result both return -1100, with the description left
            // empty because erMsg is never assigned.
            if (dtResult == null || dtResult.Rows.Count == 0)
            {
                return APIMethod.dtResult("-1100", erMsg);
            }
            else
            {
                return APIMethod.ReturnTable(dtResult, "Result");

            }
        }
        /// <summary>
        /// 开始同步数据
        /// 升级开始后提供进度查询
        /// </summary>
        [WebMethod]
        public DataTable UpdateDataVersion(long siteId, long ownerId, string updateToVersion, string timestamp, string sign)
        {
            // Validates the request and starts the background sync, returning 1 once the thread is
            // started. Progress is then polled through GetUpdateProgress. The log line records
            // every argument, the signature included, before any check runs.
            RuntimeLog.Write.Info("#Update -->UpdateDataVersion 开始 -->> 传入参数>>siteId:" + siteId + ",ownerId:" + ownerId + ",updateToVersion:" + updateToVersion + ",timestamp:" + timestamp + ",sign:" + sign);
            #region 参数检查
            // The site id must match this site before anything else is checked, including the
            // timestamp.
            if (SitePublicValue.SiteId != siteId)
            {
                return APIMethod.dtResult("-1006", "站点ID不正确");
            }
            //时间戳检查
            try
            {
                DateTime time = DateTime.Parse(timestamp);
                if (time.AddMinutes(15) < DateTime.Now)
                    return APIMethod.dtResult("-1001", "签名错误");
            }
            catch
            {
                return APIMethod.dtResult("-1005", "时间格式不正确");
            }
            //检查签名
            if (!SitePublicFunction.CheckSign(sign, SitePublicFunction.PublicKey, siteId.ToString(), ownerId.ToString(), updateToVersion, timestamp))
                return APIMethod.dtResult("-1001", "签名错误");

            // A database upgrade that is running (0) or has failed (-1) blocks the data sync.
            // UpdateData sets status 1 while running, 2 on success and -2 on failure or cancel.
            // The -3 set by a cancel request does not block a new start.
            if (SitePublicValue.SiteUpdateStatus == 0)
                return APIMethod.dtResult("-1011", "正在升级数据库中");
            if (SitePublicValue.SiteUpdateStatus == -1)
                return APIMethod.dtResult("-1012", "升级数据库失败");

            // The lock makes the finished test and the thread start a single step, so two
            // concurrent calls cannot both start a thread. Whichever call comes second sees
            // _isUpdateFinish false and gets 2.
            lock (_updateLock)
            {
                // A thread that is still alive also blocks a restart. After a cancel,
                // _isUpdateFinish is already true, but the old thread only stops at its next
                // cancel check.
                if (!_isUpdateFinish || (_updateThread != null && _updateThread.IsAlive))
                    return APIMethod.dtResult("2", "升级进行中");

                #endregion
                _ownerId = ownerId;
                // The target version is the second comma-separated item of updateToVersion, so 3,7
                // gives 7. A non-numeric second item gives 0.
                _updateToVersion = Shove._Convert.StrToInt(updateToVersion.Split(new char[] { ',' })[1], 0);
                // Cleared here inside the lock rather than left for UpdateData, so a poll that
                // arrives before the new thread runs already sees the job as unfinished.
                _isUpdateFinish = false;
                _updateThread = new Thread(UpdateData);
                // A background thread does not keep the process alive when the application shuts
                // down.
                _updateThread.IsBackground = true;
                _updateThread.Start();
            }
            RuntimeLog.Write.Info("#Update -->UpdateDataVersion 已启动同步线程");
            return APIMethod.dtResult("1", "成功");
        }
        /// <summary>
        /// 获取进度
        /// </summary>
        /// <returns></returns>
        [WebMethod]
        public DataTable GetUpdateProgress()
        {
            //正在升级站点数据库
            if (SitePublicValue.SiteUpdateStatus == 0)
            {
                // Database upgrade states take priority over the data sync state in what a poll
                // reports.
                RuntimeLog.Write.Info("#Update -->GetUpdateProgress 正在升级数据库中");
                return APIMethod.dtResult("-1011", "正在升级数据库中");
            }
            //数据库升级失败
            if (SitePublicValue.SiteUpdateStatus == -1)
            {
                RuntimeLog.Write.Info("#Update -->GetUpdateProgress 升级数据库失败");
                return APIMethod.dtResult("-1012", "升级数据库失败");
            }

            // A finished job reports 1 when no error text remains and -1100 with that text
            // otherwise. Some helpers write success messages into _updateErrorMsg, and UpdateData
            // clears them at the end of a successful run, which keeps this branch from reporting
            // them as errors.
            if (_isUpdateFinish)
            {
                if (String.IsNullOrEmpty(_updateErrorMsg))
                {
                    RuntimeLog.Write.Info("#Update -->GetUpdateProgress 当前进度完成，结果：成功");
                    return APIMethod.dtResult("1", "成功");
                }
                else
                {
                    RuntimeLog.Write.Info("#Update -->GetUpdateProgress 当前进度完成，结果：失败，原因：" + _updateErrorMsg);
                    return APIMethod.dtResult("-1100", _updateErrorMsg);
                }
            }
            else
            {
                // Progress is the 0 to 15 counter shown as a fraction: 6 gives 0.4 and 15 gives 1.
                // ToString follows the server culture, including its decimal separator.
                string percent = (_updateProcess / 15.0).ToString();
                RuntimeLog.Write.Info("#Update -->GetUpdateProgress 当前进度:" + percent);
                return APIMethod.dtResult("2", percent);
            }
        }

        /// <summary>
        /// 取消升级
        /// </summary>
        /// <returns></returns>
        [WebMethod]
        public DataTable CancelUpdateDataVersion(string timestamp, string sign)
        {
            //时间戳检查
            try
            {
                DateTime time = DateTime.Parse(timestamp);
                if (time.AddMinutes(15) < DateTime.Now)
                    return APIMethod.dtResult("-1001", "签名错误");
            }
            catch
            {
                return APIMethod.dtResult("-1005", "时间格式不正确");
            }
            //检查签名
            if (!SitePublicFunction.CheckSign(sign, SitePublicFunction.PublicKey, timestamp))
                return APIMethod.dtResult("-1001", "签名错误");

            // The flag only asks the running thread to stop. The thread checks it between type
            // steps and inside the insert loops, and UpdateData resets it to false when the next
            // job starts.
            _isCancelUpdate = true;
            // Marks the job finished at once, so a poll reports completion immediately. When the
            // thread reaches its end, it overwrites progress, status and this flag with its own
            // outcome.
            _isUpdateFinish = true;
            RuntimeLog.Write.Info("#Update -->CancelUpdateDataVersion 取消升级，已有进度:" + (_updateProcess / 15.0).ToString());
            // -3 is set only here. UpdateDataVersion refuses only 0 and -1, so this value does not
            // prevent a new job.
            SitePublicValue.SiteUpdateStatus = -3;
            return APIMethod.dtResult("1", "成功");
        }
        #region 更新数据
        /// <summary>
        /// Thread running UpdateData. UpdateDataVersion tests IsAlive under _updateLock to refuse a
        /// second start.
        /// </summary>
        private static Thread _updateThread = null;
        /// <summary>
        /// Guards only the check-and-start in UpdateDataVersion. The other static fields are read
        /// and written without this lock.
        /// </summary>
        private static readonly object _updateLock = new object();
        //更新进度:[0:等待开始,15:同步完成]
        private static int _updateProcess = 0;
        //更新是否完成
        private static bool _isUpdateFinish = true;
        /// <summary>
        /// Text that GetUpdateProgress returns once the job is finished. The sync helpers write
        /// into it directly through their out parameters, so during a run it may hold success or
        /// partial text until a successful run clears it at the end.
        /// </summary>
        private static string _updateErrorMsg = string.Empty;
        /// <summary>
        /// Set by CancelUpdateDataVersion, reset by UpdateData at the start of each run, and polled
        /// inside the insert loops of the sync helpers.
        /// </summary>
        public static bool _isCancelUpdate = false;
        /// <summary>
        /// Base address of the remote service. UpdateData sets it, and DoDown sets it too when it
        /// is still empty. GetService and DownFile append relative paths to it.
        /// </summary>
        private static string _updateFromDomain = string.Empty;
        /// <summary>
        /// Owner id passed to the version save call at the end of a successful sync.
        /// </summary>
        private static long _ownerId = -1;
        /// <summary>
        /// Target version parsed by UpdateDataVersion. It stays -1 until a job is started.
        /// </summary>
        private static int _updateToVersion = -1;
        /// <summary>
        /// Text file of image paths, one per line. GetRemotImage appends to it during the sync, and
        /// DoDown consumes it after renaming it to .bak.
        /// </summary>
        private static string _cachePath = AppDomain.CurrentDomain.BaseDirectory + "Config\\DownLoadImages.txt";

        #region 同步线程
        /// <summary>
        /// 更新数据
        /// </summary>
        private void UpdateData()
        {
            // Runs the steps in order, each only while isError is still false: remote service,
            // fields, view refresh, navigates and their extension rows, then per navigate type its
            // types, type extension rows and contents, then two fixed extension tables, then image
            // registration and the version save. Progress moves through 0, 2, 4 and 5 on its way
            // to 15. The closing lines set progress 15 and finished on every path, and set status
            // 2 only when nothing failed or was cancelled.
            _isUpdateFinish = false;
            // Status 1 marks the data sync as running. GetUpdateProgress reacts only to 0 and -1
            // in the status, and relies on _isUpdateFinish for the rest.
            SitePublicValue.SiteUpdateStatus = 1;
            // The remote base address is built from the environment prefix. DoDown falls back to
            // the same construction when no sync has set it.
            _updateFromDomain = "http://5." + SitePublicValue.RunEnvironmentUrlPrefix + "trade.service.example";
            // These are reset on every run so that a cancel flag or error text left by an earlier
            // run does not leak into this one.
            _isCancelUpdate = false;
            _updateProcess = 0;
            _updateErrorMsg = string.Empty;
            int iSourceType = 0;
            bool isError = false;
            bool isCancel = false;

            #region  更新开始
            RuntimeLog.Write.Info("#Update -->同步线程 >> 获取行业站点服务");
            // GetService makes up to three attempts. If all fail, progress jumps to 15 and every
            // later step is skipped through isError.
            CommonWebService service = GetService();

            if (service == null)
            {
                _updateErrorMsg = "获取行业接口服务失败";
                _updateProcess = 15;
                _updateErrorMsg = "获取行业接口服务失败";
                RuntimeLog.Write.Info("#Update -->同步线程 >> " + _updateErrorMsg);
                isError = true;
            }
            else
            {
                _updateProcess = 2;
            }
            #endregion
            #region 同步字段
            string erMsg = string.Empty;
            if (!isError)
            {
                RuntimeLog.Write.Info("#Update -->同步线程 >> 开始同步字段");
                // Missing columns are added before any rows are copied, because the later inserts
                // name every column of the remote rows.
                if (!UpdateFields(service, out erMsg))
                {
                    RuntimeLog.Write.Info("#Update -->同步线程 >> 同步字段失败，原因:" + erMsg);
                    _updateErrorMsg = erMsg;
                    isError = true;
                }
            }
            if (!isError)
            {
                RuntimeLog.Write.Info("#Update -->同步线程 >> 同步字段完成");
                RuntimeLog.Write.Info("#Update -->同步线程 >> 开始刷新视图");
                // Views are rebuilt for the current version right after columns are added and
                // before any rows are copied.
                DBFactory dbData = DBFactory.Create(true);
                try
                {
                    if (!SiteRefreshView.RefreshAllViews(SitePublicValue.CurrentVersion, out erMsg))
                    {
                        RuntimeLog.Write.Info("#Update -->同步线程 >> 刷新视图失败，原因:" + erMsg);
                        _updateErrorMsg = erMsg;
                        isError = true;
                    }
                }
                catch (Exception er)
                {
                    dbData.CloseFactory(true);
                    RuntimeLog.Write.Error("刷新视图失败", er);
                    _updateErrorMsg = "重建视图失败";
                    isError = true;
                }
                // The factory is closed with false only when the refresh raised no exception and
                // reported success.
                if (!isError)
                {
                    dbData.CloseFactory(false);
                    RuntimeLog.Write.Info("#Update -->同步线程 >> 刷新视图完成");
                }
            }
            #endregion
            // Ids of the navigates inserted by UpdateNavigates, passed on to the remote
            // GetTableType. When no navigate was new, this stays empty, the remote filter ends in
            // and 1=0, and no types or contents are copied.
            string insertNavigates = string.Empty;
            // Each UpdateTypes call fills this with the remote type ids it received, and the
            // following UpdateContents consumes it. Because it is an out parameter, it is replaced
            // on every iteration.
            StringBuilder insertTypeId = new StringBuilder();
            #region 同步栏目
            if (!isError)
            {
                _updateProcess = 4;
                RuntimeLog.Write.Info("#Update -->同步线程 >> 开始同步栏目");
                // These two calls write straight into _updateErrorMsg. UpdateNavigateExtend ends
                // with a non-empty success message, which the success branch at the end of the run
                // clears.
                if (!UpdateNavigates(service, out insertNavigates, out _updateErrorMsg))
                {
                    RuntimeLog.Write.Info("#Update -->同步线程 >> 同步栏目失败，原因:" + _updateErrorMsg);
                    isError = true;
                }
                else if (!UpdateNavigateExtend(service, out _updateErrorMsg))
                {
                    RuntimeLog.Write.Info("#Update -->同步线程 >> 同步补全栏目扩展数据失败，原因:" + _updateErrorMsg);
                    isError = true;
                }
                else
                {
                    RuntimeLog.Write.Info("#Update -->同步线程 >> 同步栏目完成");
                }
            }
            #endregion
            #region 同步类别和内容
            if (!isError)
            {
                _updateProcess = 5;
                int iCount = 0;
                RuntimeLog.Write.Info("#Update -->同步线程 >> 开始同步栏目类别和内容");
                List<NavigateType> allTypes = NavigateType.AllTypes();
                // Each type gets an equal share of the remaining 10 progress units. With 4 types,
                // count is 2.5 and progress reads 7, 10, 12 and 15 after each. With no types, the
                // division gives infinity, but the loop then never runs.
                double count = (15.0 - _updateProcess) / allTypes.Count;
                foreach (NavigateType type in allTypes)
                {
                    // iCount advances before the skip tests, so skipped types still consume their
                    // share of progress.
                    iCount++;
                    if (type.ID < 1)
                        continue;
                    if (String.IsNullOrEmpty(type.TypeTable))
                        continue;
                    // Cancellation is checked before the types, before the contents and after each
                    // type, so a cancel takes effect at the next boundary. Once isCancel is set,
                    // every later step is skipped.
                    if (_isCancelUpdate)
                    {
                        isCancel = true;
                        break;
                    }

                    RuntimeLog.Write.Info("#Update -->同步线程 >> 同步栏目类型 '" + type.Name + "' 类别开始");
                    // The type table is resolved by name each time it is needed. insertTypeId
                    // comes back holding the remote type ids for which UpdateContents then
                    // requests contents.
                    if (!UpdateTypes(service, (int)Table.Create(type.TypeTable).ID, insertNavigates, out insertTypeId, out _updateErrorMsg))
                    {
                        isError = true;
                        break;
                    }
                    long extendTableId = TableRelation.GetExtendTable((int)Table.Create(type.TypeTable).ID);
                    // After the new types are in, missing extension rows are added for every local
                    // type of this table, including types that existed before this run.
                    if (!UpdateTableTypeExtend(service, (int)Table.Create(type.TypeTable).ID, (int)extendTableId, out _updateErrorMsg))
                    {
                        RuntimeLog.Write.Info("#Update -->同步线程 >> 补全类别扩展数据失败，原因:" + _updateErrorMsg);
                        isError = true;
                        break;
                    }
                    RuntimeLog.Write.Info("#Update -->同步线程 >> 同步栏目类型 '" + type.Name + "' 类别完成");

                    if (_isCancelUpdate)
                    {
                        isCancel = true;
                        break;
                    }

                    RuntimeLog.Write.Info("#Update -->同步线程 >> 同步栏目类型 '" + type.Name + "' 内容开始");
                    // Contents are fetched by the type ids just received, so only contents under
                    // newly copied types are copied.
                    if (!UpdateContents(service, (int)Table.Create(type.ContentTable).ID, insertTypeId, out _updateErrorMsg))
                    {
                        isError = true;
                        break;
                    }
                    RuntimeLog.Write.Info("#Update -->同步线程 >> 同步栏目类型 '" + type.Name + "' 内容完成");

                    if (_isCancelUpdate)
                    {
                        isCancel = true;
                        break;
                    }

                    // Progress is recomputed from the iteration count rather than incremented, so
                    // rounding does not accumulate across types.
                    if (iSourceType < 15)
                        _updateProcess = 5 + (int)(count * iCount);
                }
            }
            #endregion

            #region 更新内容扩展数据到目标分站
            // The source tables 10 and 7 get their missing extension rows. UpdateExtendContents
            // returns success without doing any work for tables whose extension id it does not
            // handle.
            if (!isError && !isCancel)
            {
                RuntimeLog.Write.Info("#Update -->同步线程 >> 同步T_News内容扩展数据 '" + 10 + "' 内容开始");
                if (!UpdateExtendContents(service, 10, out _updateErrorMsg))
                    isError = true;
                else
                    RuntimeLog.Write.Info("#Update -->同步线程 >> 同步T_News内容扩展数据 '" + 10 + "' 内容完成");
            }

            if (!isError && !isCancel)
            {
                RuntimeLog.Write.Info("#Update -->同步线程 >> 同步T_Links内容扩展数据 '" + 7 + "' 内容开始");
                if (!UpdateExtendContents(service, 7, out _updateErrorMsg))
                    isError = true;
                else
                    RuntimeLog.Write.Info("#Update -->同步线程 >> 同步T_Links内容扩展数据 '" + 7 + "' 内容完成");
            }
            #endregion
            #region 下载图片,更新数据版本号
            if (!isError && !isCancel)
            {
                // The image job is registered with SitePublicThread before the version save, so it
                // stays registered even if the save then fails.
                SitePublicThread.AddThread(SitePublicThread.CommandType.升级获取图片, 1, string.Empty, "同步行业图片");

                RuntimeLog.Write.Info("#Update -->同步线程 >> 开始更新数据版本号为：" + _updateToVersion);
                SolteVex.Business.CloudBusinessLogic cloudBusiness = new SolteVex.Business.CloudBusinessLogic();
                // The new version number is saved only after every copy step has succeeded and the
                // run was not cancelled.
                if (!cloudBusiness.Colud_Save_SiteFunctionVersion(SitePublicValue.SiteId, _ownerId, _updateToVersion, out erMsg))
                {
                    RuntimeLog.Write.Info("#Update -->同步线程 >> 更新数据版本号失败，原因：" + erMsg);
                    _updateErrorMsg = erMsg;
                    isError = true;
                }
                else
                {
                    RuntimeLog.Write.Info("#Update -->同步线程 >> 更新数据版本号完成");
                }
            }
            #endregion

            // A cancelled run ends with status -2, the same as a failed one. Only the cancel
            // request itself sets -3.
            if (isCancel)
            {
                RuntimeLog.Write.Info("#Update -->同步线程 >> 已取消操作");
                SitePublicValue.SiteUpdateStatus = -2;
            }
            else if (isError)
            {
                SitePublicValue.SiteUpdateStatus = -2;
            }
            else
            {
                // Clears success text that helpers left in _updateErrorMsg through their out
                // parameters. Otherwise GetUpdateProgress would report that text as a -1100
                // failure.
                _updateErrorMsg = string.Empty;
                SitePublicValue.SiteUpdateStatus = 2;
            }
            // These closing assignments run on every path that reaches the end of the method,
            // after which UpdateDataVersion may start a new job.
            _updateProcess = 15;
            _isUpdateFinish = true;
        }
        #endregion


        /// <summary>
        /// Tries up to three times to build a client for the remote endpoint of this service,
        /// sleeping one second before each attempt, so even a first-try success costs a second.
        /// Exceptions are logged and retried. null is returned when every attempt fails, and the
        /// log counts attempts from 0.
        /// </summary>
        private CommonWebService GetService()
        {
            //recall 3 times
            int count = 3;
            CommonWebService service = null;
            for (int i = 0; i < count; i++)
            {
                Thread.Sleep(1000);
                try
                {
                    service = CommonWebService.CreateInstance(_updateFromDomain + "/Admin/WebService/APITorneniaUpdate.asmx", "tornenia", "APITorneniaUpdate");
                }
                catch (Exception er)
                {
                    RuntimeLog.Write.Info("升级同步数据,获取远程接口服务失败:" + _updateFromDomain, er);
                }
                if (service != null)
                    break;
                RuntimeLog.Write.Info("升级同步数据,获取远程接口服务失败,第" + i + "次:");
            }
            return service;
        }
        /// <summary>
        /// Invokes a remote web method by name with positional arguments, up to three times with a
        /// one-second pause before each call. Exceptions and null replies both cause a retry, and
        /// after three misses null is returned. A non-null reply is cast to DataTable, which throws
        /// if the remote returned another type. Every remote fetch in the sync goes through here,
        /// so each fetch takes at least one second.
        /// </summary>
        private System.Data.DataTable GetRemoteNewData(CommonWebService service, string method, params object[] p)
        {
            //recall 3 times
            int count = 3;
            object retVal = null;
            for (int i = 0; i < count; i++)
            {
                Thread.Sleep(1000);
                try
                {
                    retVal = service.InVokeMethod(method, p);
                }
                catch (Exception er)
                {
                    RuntimeLog.Write.Info("升级同步数据,获取远程数据失败", er);
                    continue;
                }
                if (retVal != null)
                    break;
            }
            if (retVal == null)
                return null;
            return (DataTable)retVal;
        }

        private bool UpdateFields(CommonWebService service, out string erMsg)
        {
            erMsg = string.Empty;
            // This format is the one the remote methods parse. The same string is both sent and
            // hashed with the key for the signature.
            string timestamp = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            // The MD5 signature concatenates the values in the same order that the remote method
            // passes them to CheckSign, with the public key last.
            DataTable dtFields = GetRemoteNewData(service, "GetCurstomerField", timestamp, Shove._Security.Encrypt.MD5(timestamp + SitePublicFunction.PublicKey));
            if (dtFields == null || dtFields.Rows.Count == 0)
            {
                erMsg = "同步字段时失败";
                RuntimeLog.Write.Info("升级同步字段时失败,远程返回数据为空");
                return true;
            }

            // A two-column table with number and description columns is a status reply rather than
            // data. -1004 counts as nothing to copy and returns success, while any other code
            // fails with its description. Every remote reply below is tested the same way.
            if (dtFields.Columns.Count == 2 && dtFields.Columns.Contains("number") && dtFields.Columns.Contains("description"))
            {
                if (dtFields.Rows[0][0].ToString() == "-1004")
                    return true;
                erMsg = dtFields.Rows[0][1].ToString();
                RuntimeLog.Write.Info("升级同步字段时失败，原因：" + erMsg);
                return false;
            }
            try
            {
                foreach (DataRow row in dtFields.Rows)
                {
                    // Each remote row names a TableId. The column is added to the extension table
                    // that TableRelation gives for that id, not to the table itself.
                    long extendTableId = TableRelation.GetExtendTable(Shove._Convert.StrToInt(row["TableId"].ToString(), -1));
                    Field f = Field.Create(extendTableId, row["ColumnName"].ToString());
                    // A Field ID of 1 or less counts as missing. Columns that already exist
                    // locally are left as they are, even if the remote definition differs.
                    if (f.ID <= 1)
                    {
                        string columnName = row["ColumnName"].ToString();
                        string columnAliasName = row["ColumnAliasName"].ToString();
                        string columnType = row["ColumnType"].ToString();
                        string columnEditType = row["ColumnEditType"].ToString();
                        int columnLength = Shove._Convert.StrToInt(row["ColumnLength"].ToString(), 0);
                        int columnRadixPoint = Shove._Convert.StrToInt(row["ColumnRadixPoint"].ToString(), 0);
                        string columnInitValue = row["ColumnInitValue"].ToString();
                        bool isSystem = Shove._Convert.StrToBool(row["isSystem"].ToString(), false);
                        bool isMust = Shove._Convert.StrToBool(row["IsMust"].ToString(), false);
                        bool isShow = Shove._Convert.StrToBool(row["isShow"].ToString(), false);
                        bool isReadonly = Shove._Convert.StrToBool(row["IsReadOnly"].ToString(), false);
                        string erField = string.Empty;
                        // The first AddColumn failure stops the loop and returns false with erMsg
                        // left empty. erField is passed by value and stays empty.
                        if (!TableFactory.Create((int)extendTableId).AddColumn(columnName, columnAliasName, columnType, columnEditType, columnLength, columnRadixPoint, columnInitValue, isSystem, isMust, erField, isShow, isReadonly, false))
                        {
                            return false;
                        }

                    }
                }
            }
            catch (Exception er)
            {
                RuntimeLog.Write.Error("升级同步字段失败", er);
                erMsg = "同步升级字段异常";
                return false;
            }

            return true;
        }

        /// <summary>
        /// Copies navigates that exist remotely but not locally, then their extension rows. Local
        /// navigate ids are sent to the remote GetNavigate as the exclusion list, the returned rows
        /// are inserted into T_Navigates with their Id kept, and those ids are handed back through
        /// insertNavigates. Extension rows for the same ids are fetched with GetExtendTableContent
        /// and inserted into T_NavigateExtends without Id. Both loops share one factory, which is
        /// closed with false only after they finish.
        /// </summary>
        private bool UpdateNavigates(CommonWebService service, out string insertNavigates, out string erMsg)
        {
            erMsg = string.Empty;
            insertNavigates = "";
            DataTable dtResult = null;
            DataTable dtResultExtend = null;
            long extendTableId = TableRelation.GetExtendTable(8);
            StringBuilder alreadyIds = new StringBuilder();
            List<SolteVex.Site.Business.Navigate.Public.Navigate> navis = NavigateCollection.Create().ChildrensAll();
            // Each id is appended with a leading comma, and the outer commas are trimmed below, so
            // ,3,5 becomes 3,5.
            navis.ForEach(item => { alreadyIds.Append(",").Append(item.ID); });

            #region 栏目表数据
            string timestamp = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            string ids = alreadyIds.ToString().Trim(new char[] { ',' });

            // true concatenates as True, which matches the remote method's isFlag.ToString(), so
            // both sides sign the same text.
            dtResult = GetRemoteNewData(service, "GetNavigate", 8, true, ids, timestamp, Shove._Security.Encrypt.MD5(8.ToString() + true + ids + timestamp + SitePublicFunction.PublicKey));
            if (dtResult == null)
            {
                erMsg = "获取栏目数据失败";
                RuntimeLog.Write.Info("升级同步栏目失败,原因:获取栏目数据失败");
                return false;
            }
            if (dtResult.Columns.Count == 2 && dtResult.Columns.Contains("number") && dtResult.Columns.Contains("description"))
            {
                if (dtResult.Rows[0][0].ToString() == "-1004")
                    return true;
                erMsg = dtResult.Rows[0][1].ToString();
                RuntimeLog.Write.Info("升级同步栏目失败,原因:" + erMsg);
                return false;
            }
            // No new navigates: success with insertNavigates left empty, which makes the later
            // type and content steps copy nothing.
            if (dtResult.Rows.Count == 0)
            {
                RuntimeLog.Write.Info("升级同步栏目,没有需要同步的栏目");
                return true;
            }
            //数据值构建
            alreadyIds = new StringBuilder();
            // alreadyIds is reused to collect the remote ids of the new navigates.
            foreach (DataRow row in dtResult.Rows)
            {
                alreadyIds.Append(",").Append(row["Id"].ToString());
            }
            #endregion


            #region 栏目扩展表数据
            //同步获取当前站点栏目扩展表已有的ID
            if (dtResult.Rows.Count > 0)
            {
                timestamp = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                ids = alreadyIds.ToString().Trim(new char[] { ',' });
                // These ids reach UpdateTypes through UpdateData and limit the type fetch to these
                // navigates.
                insertNavigates = ids;
                dtResultExtend = GetRemoteNewData(service, "GetExtendTableContent", (int)extendTableId, ids, timestamp, Shove._Security.Encrypt.MD5(extendTableId + ids + timestamp + SitePublicFunction.PublicKey));
                if (dtResultExtend == null)
                {
                    erMsg = "获取栏目扩展数据失败";
                    RuntimeLog.Write.Info("获取栏目扩展数据失败");
                    return false;
                }
                if (dtResultExtend.Columns.Count == 2 && dtResultExtend.Columns.Contains("number") && dtResultExtend.Columns.Contains("description"))
                {
                    if (dtResultExtend.Rows[0][0].ToString() == "-1004")
                        return true;
                    erMsg = dtResultExtend.Rows[0][1].ToString();
                    RuntimeLog.Write.Info("升级同步获取栏目扩展数据失败,原因:" + erMsg);
                    return false;
                }
                if (dtResultExtend.Rows.Count == 0)
                {
                    RuntimeLog.Write.Info("升级同步栏目失败,原因：栏目主表和栏目扩展表数据不一至,扩展表无数据");
                    return true;
                }
                #region
                DBFactory dbData = DBFactory.Create(true);
                string fieldName = string.Empty;
                Shove.DatabaseFactory.Factory.FieldCollect fields = new Shove.DatabaseFactory.Factory.FieldCollect();

                try
                {
                    // The field list is taken from the remote columns, Id included, so inserted
                    // navigates keep their remote ids.
                    foreach (System.Data.DataColumn column in dtResult.Columns)
                    {
                        fields.Add(column.ColumnName);
                    }

                    foreach (System.Data.DataRow dr in dtResult.Rows)
                    {
                        // On cancel, the factory is closed with true and success is returned.
                        // UpdateData notices the cancel at its next check.
                        if (_isCancelUpdate)
                        {
                            dbData.CloseFactory(true);
                            RuntimeLog.Write.Info("获取栏目数据失败,原因:取消升级");
                            return true;
                        }

                        #region
                        Shove.DatabaseFactory.Factory.FieldValueCollect values = new Shove.DatabaseFactory.Factory.FieldValueCollect();
                        foreach (System.Data.DataColumn tmp in dtResult.Columns)
                        {
                            fieldName = tmp.ColumnName.ToLower();

                            // Device flags are forced to false, and backgroundshow below as well,
                            // whatever the remote row holds.
                            if (deviceFields.Contains("," + fieldName + ","))
                            {
                                values.Add(false);
                                continue;
                            }
                            else if (fieldName == "backgroundshow")
                            {
                                values.Add(false);
                                continue;
                            }
                            else if (fieldName == "dataversion")
                            {
                                // dataversion becomes the current time as a Windows file time, a
                                // count of 100-nanosecond intervals since 1601, so copied rows
                                // carry a local stamp rather than the remote one.
                                values.Add(System.DateTime.Now.ToFileTime());
                                continue;
                            }

                            // DateTime cells are reformatted through the site formatter, with the
                            // current time as the fallback when the text fails to parse. A DBNull
                            // cell has the type name DBNull and is copied unchanged.
                            if (dr[tmp].GetType().Name == "DateTime" && !string.IsNullOrEmpty(dr[tmp].ToString()))
                            {
                                values.Add(SitePublicFunction.FormatDateTimeToString(Shove._Convert.StrToDateTime(dr[tmp].ToString(), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"))));
                            }
                            else
                            {
                                values.Add(dr[tmp]);
                            }
                        }

                        long intId = dbData.Factory.Insert("T_Navigates", fields, values);
                        // Only a negative id counts as a failed insert here. The content inserts
                        // further down reject 0 as well.
                        if (intId < 0)
                        {
                            dbData.CloseFactory(true);
                            erMsg = "插入栏目数据时失败";
                            return false;
                        }
                        #endregion
                    }

                    // Extension inserts leave out Id so that the local table assigns new ones.
                    // Their MasterId values keep the remote navigate ids, which match because the
                    // navigates were inserted with those same ids.
                    fields = new Shove.DatabaseFactory.Factory.FieldCollect();
                    foreach (System.Data.DataColumn tmp in dtResultExtend.Columns)
                    {
                        fieldName = tmp.ColumnName.ToLower();
                        if (fieldName == "id")
                            continue;
                        fields.Add(tmp.ColumnName);
                    }

                    foreach (System.Data.DataRow dr in dtResultExtend.Rows)
                    {
                        if (_isCancelUpdate)
                        {
                            dbData.CloseFactory(true);
                            RuntimeLog.Write.Info("获取栏目数据失败,原因:取消升级");
                            return true;
                        }
                        // Rows without a positive MasterId and DeviceType are skipped without an
                        // error.
                        if (Shove._Convert.StrToInt(dr["MasterId"].ToString(), 0) < 1 || Shove._Convert.StrToInt(dr["DeviceType"].ToString(), 0) < 1)
                            continue;

                        #region
                        Shove.DatabaseFactory.Factory.FieldValueCollect values = new Shove.DatabaseFactory.Factory.FieldValueCollect();
                        foreach (System.Data.DataColumn tmp in dtResultExtend.Columns)
                        {
                            fieldName = tmp.ColumnName.ToLower();
                            if (fieldName == "id")
                                continue;
                            else if (fieldName == "dataversion")
                            {
                                values.Add(System.DateTime.Now.ToFileTime());
                                continue;
                            }

                            if (dr[tmp].GetType().Name == "DateTime" && !string.IsNullOrEmpty(dr[tmp].ToString()))
                            {
                                values.Add(SitePublicFunction.FormatDateTimeToString(Shove._Convert.StrToDateTime(dr[tmp].ToString(), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"))));
                            }
                            else
                            {
                                values.Add(dr[tmp]);
                            }
                        }

                        long intId = dbData.Factory.Insert("T_NavigateExtends", fields, values);
                        if (intId < 0)
                        {
                            dbData.CloseFactory(true);
                            erMsg = "插入栏目数据时失败";
                            RuntimeLog.Write.Info("升级同步栏目数据失败,原因:插入类别数据时失败");
                            return false;
                        }
                        #endregion
                    }
                }
                catch (Exception er)
                {
                    dbData.CloseFactory(true);
                    RuntimeLog.Write.Error("升级同步栏目数据失败", er);
                    erMsg = er.Message;
                    return false;
                }

                dbData.CloseFactory(false);
                #endregion
            }

            #endregion
            return true;
        }
        /// <summary>
        /// 补全栏目扩展表数据
        /// </summary>
        /// <param name="service"></param>
        /// <param name="erMsg"></param>
        /// <returns></returns>
        public bool UpdateNavigateExtend(CommonWebService service, out string erMsg)
        {

            // Adds extension rows for local navigates that lack one for some DeviceType. All local
            // navigate ids are sent to the remote GetExistExtendTableContent. Each returned row is
            // inserted only when no local T_NavigateExtends row has the same MasterId and
            // DeviceType. It runs after UpdateNavigates, so it also covers navigates that existed
            // before this run.
            long extendTableId = TableRelation.GetExtendTable(8);
            StringBuilder alreadyIds = new StringBuilder();
            string ids=string.Empty;
            List<SolteVex.Site.Business.Navigate.Public.Navigate> navis = NavigateCollection.Create().ChildrensAll();
            navis.ForEach(item => { alreadyIds.Append(",").Append(item.ID); });
            ids = alreadyIds.ToString().Trim(new char[] { ',' });
            string fieldName = string.Empty;
            string timestamp = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            DataTable dtResultExtend = GetRemoteNewData(service, "GetExistExtendTableContent", (int)extendTableId, ids, timestamp, Shove._Security.Encrypt.MD5(extendTableId + ids + timestamp + SitePublicFunction.PublicKey));
            if (dtResultExtend == null)
            {

                erMsg = "扩展表获取失败GetExistExtendTableContent，extendTableId：" + extendTableId;
                RuntimeLog.Write.Info(_updateErrorMsg);
                return false;
            }

             // -1004 in the first cell is read as nothing to add, and the method returns success.
             if (dtResultExtend.Rows[0][0].ToString() == "-1004")
             {
                 erMsg = "获取栏目扩展数据失败";
                 RuntimeLog.Write.Info("获取栏目数据失败,原因:取消升级");
                 return true;
             }
            #region
            DBFactory dbData = DBFactory.Create(true);
            try
            {
                Shove.DatabaseFactory.Factory.FieldCollect fields = new Shove.DatabaseFactory.Factory.FieldCollect();
                foreach (System.Data.DataColumn column in dtResultExtend.Columns)
                {
                    fieldName = column.ColumnName.ToLower();
                    if (fieldName == "id")
                        continue;
                    fields.Add(column.ColumnName);
                }

                foreach (System.Data.DataRow dr in dtResultExtend.Rows)
                {

                    // The remote MasterId and DeviceType values are spliced into the existence
                    // filter, so a pair already present locally is never inserted again.
                    System.Data.DataTable dtExist = dbData.Factory.Open("T_NavigateExtends", new Shove.DatabaseFactory.Factory.FieldCollect("Id"), "MasterId=" + dr["MasterId"] + " and DeviceType=" + dr["DeviceType"], string.Empty, 0, 0);
                    if (dtExist != null && dtExist.Rows.Count > 0)
                        continue;
                    if (_isCancelUpdate)
                    {
                        erMsg = "获取栏目数据失败,原因:取消升级";
                        RuntimeLog.Write.Info(erMsg);
                        dbData.CloseFactory(true);
                        return true;
                    }
                    if (Shove._Convert.StrToInt(dr["MasterId"].ToString(), 0) < 1 || Shove._Convert.StrToInt(dr["DeviceType"].ToString(), 0) < 1)
                        continue;

                    #region
                    Shove.DatabaseFactory.Factory.FieldValueCollect values = new Shove.DatabaseFactory.Factory.FieldValueCollect();
                    foreach (System.Data.DataColumn tmp in dtResultExtend.Columns)
                    {
                        fieldName = tmp.ColumnName.ToLower();
                        if (fieldName == "id")
                            continue;
                        else if (fieldName == "dataversion")
                        {
                            values.Add(System.DateTime.Now.ToFileTime());
                            continue;
                        }

                        if (dr[tmp].GetType().Name == "DateTime" && !string.IsNullOrEmpty(dr[tmp].ToString()))
                        {
                            values.Add(SitePublicFunction.FormatDateTimeToString(Shove._Convert.StrToDateTime(dr[tmp].ToString(), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"))));
                        }
                        else
                        {
                            values.Add(dr[tmp]);
                        }
                    }

                    long intId = dbData.Factory.Insert("T_NavigateExtends", fields, values);
                    if (intId < 0)
                    {
                        erMsg = "升级同步栏目数据失败,,原因:插入栏目数据时失败";
                        RuntimeLog.Write.Info(erMsg);
                        dbData.CloseFactory(true);
                        return false;
                    }
                    #endregion
                }
            }
            catch (Exception er)
            {
                dbData.CloseFactory(true);
                erMsg = er.Message;
                RuntimeLog.Write.Error("升级同步栏目数据失败", er);
                return false;
            }

            dbData.CloseFactory(false);
            // This success text lands in _updateErrorMsg through UpdateData and remains there
            // until a successful run clears it at the end.
            erMsg = "升级同步栏目扩展表成功!--extendTableId:" + extendTableId;
            return true;
            #endregion
            
        }


        /// <summary>
        /// For one type table, copies the types that exist remotely under the navigates in
        /// insertNavigates and are missing locally, then their extension rows, then queues their
        /// images. insertTypeId receives every remote type id returned, including ids later
        /// skipped, and UpdateContents fetches by it. Type rows keep their remote Id, while
        /// extension rows get new local ids. A tableId of 0 or less returns at once with
        /// insertTypeId empty.
        /// </summary>
        private bool UpdateTypes(CommonWebService service, int tableId, string insertNavigates, out StringBuilder insertTypeId, out string erMsg)
        {
            erMsg = string.Empty;
            insertTypeId = new StringBuilder();
            if (tableId <= 0)
                return true;
            DataTable dtResult = null;
            DataTable dtResultExtend = null;
            long extendTableId = TableRelation.GetExtendTable(tableId);

            StringBuilder alreadyIds = new StringBuilder();
            List<IDataType> childrens = DataCollectionFactory.CreateByTable(tableId).CreateTypeCollection().ChildrensAll();
            // Only local ids below 50000 go into the exclusion list, so the remote may return ids
            // of 50000 and above. The insert loop skips only ids above 50000, so an id of exactly
            // 50000 is neither excluded nor skipped.
            childrens.ForEach(item =>
            {
                //非系统内建类别
                if (item.ID < 50000)
                    alreadyIds.Append(",").Append(item.ID);
            });
            #region 类别
            string timestamp = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            string ids = alreadyIds.ToString().Trim(new char[] { ',' });
            // insertNavigates, with outer commas trimmed, becomes the navigateId argument. When it
            // is empty, the remote filter gets and 1=0, the reply is empty, and this method
            // succeeds with no type ids.
            dtResult = GetRemoteNewData(service, "GetTableType", tableId, insertNavigates.Trim(new char[] { ',' }), ids, timestamp, Shove._Security.Encrypt.MD5(tableId + insertNavigates.Trim(new char[] { ',' }) + ids + timestamp + SitePublicFunction.PublicKey));
            if (dtResult == null)
            {
                erMsg = "获取类别数据失败";
                RuntimeLog.Write.Info("获取类别数据失败,表ID：" + tableId);
                return false;
            }
            string tableName = string.Empty;
            if (dtResult.Columns.Count == 2 && dtResult.Columns.Contains("number") && dtResult.Columns.Contains("description"))
            {
                if (dtResult.Rows[0][0].ToString() == "-1004")
                    return true;
                erMsg = dtResult.Rows[0][1].ToString();
                RuntimeLog.Write.Info("升级同步类别失败,表ID:" + tableId + ",原因:" + erMsg);
                return false;
            }
            if (dtResult.Rows.Count == 0)
            {
                RuntimeLog.Write.Info("升级同步类别,表ID:" + tableId + ",没有需要同步的数据");
                return true;
            }

            //数据值构建
            alreadyIds = new StringBuilder();
            foreach (DataRow row in dtResult.Rows)
            {
                alreadyIds.Append(",").Append(row["Id"].ToString());
            }
            #endregion

            #region 同步获取栏目类别扩展表已有的ID
            string strTypeIds = alreadyIds.ToString().Trim(new char[] { ',' });
            // insertTypeId is filled before the extension fetch and before any insert, so it lists
            // every returned id even if some are skipped or fail later.
            insertTypeId.Append(strTypeIds);

            timestamp = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            dtResultExtend = GetRemoteNewData(service, "GetExtendTableContent", (int)extendTableId, strTypeIds, timestamp, Shove._Security.Encrypt.MD5(extendTableId + strTypeIds + timestamp + SitePublicFunction.PublicKey));
            if (dtResultExtend == null)
            {
                erMsg = "获取类别扩展数据失败";
                RuntimeLog.Write.Info("获取类别扩展数据失败,表ID：" + extendTableId);
                return false;
            }

            if (dtResultExtend.Columns.Count == 2 && dtResultExtend.Columns.Contains("number") && dtResultExtend.Columns.Contains("description"))
            {
                if (dtResultExtend.Rows[0][0].ToString() == "-1004")
                    return true;
                erMsg = dtResultExtend.Rows[0][1].ToString();
                RuntimeLog.Write.Info("升级同步类别失败,表ID:" + extendTableId + ",原因:" + erMsg);
                return false;
            }
            // Unlike an empty type reply, an empty extension reply is treated as a failure.
            if (dtResultExtend.Rows.Count == 0)
            {
                erMsg = "扩展表不存在数据";
                RuntimeLog.Write.Info("升级同步类别,表ID:" + extendTableId + ",扩展表不存在数据");
                return false;
            }
            #endregion

            string fieldName = string.Empty;
            tableName = Table.Create(tableId).Name;
            DBFactory dbData = DBFactory.Create(true);
            Shove.DatabaseFactory.Factory.FieldCollect fields = new Shove.DatabaseFactory.Factory.FieldCollect();
            try
            {
                #region 同步类别
                foreach (System.Data.DataColumn column in dtResult.Columns)
                {
                    fields.Add(column.ColumnName);
                }

                foreach (System.Data.DataRow dr in dtResult.Rows)
                {
                    if (Shove._Convert.StrToLong(dr["Id"].ToString(), 0) > 50000)
                    {
                        RuntimeLog.Write.Info("升级同步类别,表ID:" + tableId + ",忽略行数据ID：" + dr["Id"].ToString());
                        continue;
                    }

                    // Types whose Id already exists locally are skipped, so a rerun after a
                    // partial failure does not duplicate them.
                    System.Data.DataTable dtExist = dbData.Factory.Open(tableName, new Shove.DatabaseFactory.Factory.FieldCollect("Id"), "Id=" + dr["Id"], string.Empty, 0, 0);
                    if (dtExist != null && dtExist.Rows.Count > 0)
                        continue;
                    if (_isCancelUpdate)
                    {
                        dbData.CloseFactory(true);
                        RuntimeLog.Write.Info("升级同步类别失败,表ID:" + tableId + ",原因:取消升级");
                        return true;
                    }

                    Shove.DatabaseFactory.Factory.FieldValueCollect values = new Shove.DatabaseFactory.Factory.FieldValueCollect();
                    foreach (System.Data.DataColumn tmp in dtResult.Columns)
                    {
                        fieldName = tmp.ColumnName.ToLower();

                        if (deviceFields.Contains("," + fieldName + ","))
                        {
                            values.Add(false);
                            continue;
                        }

                        else if (fieldName == "dataversion")
                        {
                            values.Add(System.DateTime.Now.ToFileTime());
                            continue;
                        }
                        if (dr[tmp].GetType().Name == "DateTime" && !string.IsNullOrEmpty(dr[tmp].ToString()))
                        {
                            values.Add(SitePublicFunction.FormatDateTimeToString(Shove._Convert.StrToDateTime(dr[tmp].ToString(), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"))));
                        }
                        else
                        {
                            values.Add(dr[tmp]);
                        }
                    }

                    long intId = dbData.Factory.Insert(tableName, fields, values);
                    if (intId < 0)
                    {
                        dbData.CloseFactory(true);
                        erMsg = "插入类别数据时失败,表" + tableName;
                        RuntimeLog.Write.Info("升级同步类别失败,表ID:" + tableId + ",原因:插入类别数据时失败");
                        return false;
                    }
                }

                if (insertTypeId.Length > 0)
                {
                    RuntimeLog.Write.Info("远程插入类别,表tableName:" + tableName + "ID:" + insertTypeId);
                }
                #endregion

                #region 类别扩展表数据
                // Local extension table of tableId. The remote rows were fetched from the same
                // relation through extendTableId.
                tableName = SolteVex.Site.Business.Navigate.Base.Table.Create(TableRelation.GetExtendTable(tableId)).Name;

                fields = new Shove.DatabaseFactory.Factory.FieldCollect();
                foreach (System.Data.DataColumn column in dtResultExtend.Columns)
                {
                    fieldName = column.ColumnName.ToLower();
                    if (fieldName == "id")
                        continue;
                    fields.Add(column.ColumnName);
                }

                // Extension rows are inserted here without an existence check.
                // UpdateTableTypeExtend, which runs next, checks MasterId and DeviceType pairs
                // before inserting, so it does not insert these rows again.
                foreach (System.Data.DataRow dr in dtResultExtend.Rows)
                {
                    if (Shove._Convert.StrToLong(dr["MasterId"].ToString(), 0) > 50000)
                    {
                        RuntimeLog.Write.Info("升级同步类别,表ID:" + tableId + ",忽略行数据ID：" + dr["Id"].ToString());
                        continue;
                    }
                    if (_isCancelUpdate)
                    {
                        dbData.CloseFactory(true);
                        RuntimeLog.Write.Info("升级同步类别失败,表ID:" + extendTableId + ",原因:取消升级");
                        return true;
                    }

                    Shove.DatabaseFactory.Factory.FieldValueCollect values = new Shove.DatabaseFactory.Factory.FieldValueCollect();
                    foreach (System.Data.DataColumn tmp in dtResultExtend.Columns)
                    {
                        fieldName = tmp.ColumnName.ToLower();
                        if (fieldName == "id")
                            continue;
                        else if (fieldName == "dataversion")
                        {
                            values.Add(System.DateTime.Now.ToFileTime());
                            continue;
                        }

                        if (dr[tmp].GetType().Name == "DateTime" && !string.IsNullOrEmpty(dr[tmp].ToString()))
                        {
                            values.Add(SitePublicFunction.FormatDateTimeToString(Shove._Convert.StrToDateTime(dr[tmp].ToString(), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"))));
                        }
                        else
                        {
                            values.Add(dr[tmp]);
                        }
                    }

                    long intId = dbData.Factory.Insert(tableName, fields, values);
                    if (intId < 0)
                    {
                        dbData.CloseFactory(true);
                        erMsg = "插入类别数据时失败,表" + tableName;
                        RuntimeLog.Write.Info("升级同步类别失败,表ID:" + extendTableId + ",原因:插入类别数据时失败");
                        return false;
                    }
                }
                #endregion
            }
            catch (Exception er)
            {
                dbData.CloseFactory(true);
                RuntimeLog.Write.Error("升级同步类别失败", er);
                erMsg = er.Message;
                return false;
            }
            dbData.CloseFactory(false);

            #region 同步获取图片
            try
            {
                // Image discovery runs after the factory is closed, and its errors are only
                // logged, so a failure here does not fail the type sync.
                GetRemotImage(SitePublicEnum.TableType.类别, tableId, dtResultExtend, out erMsg);
            }
            catch (Exception er)
            {
                RuntimeLog.Write.Error("升级同步类别图片失败", er);
            }
            #endregion
            return true;
        }

        /// <summary>
        /// Fills missing extension rows for all local types of tableId whose id is below 50000. The
        /// remote GetExistExtendTableContent returns their rows from extendTableId, and each row is
        /// inserted locally unless a row with the same MasterId and DeviceType already exists. An
        /// empty reply is a failure, while -1004 counts as success.
        /// </summary>
        private bool UpdateTableTypeExtend(CommonWebService service, int tableId, int extendTableId, out string erMsg)
        {
            string timestamp = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            StringBuilder alreadyIds = new StringBuilder();
            string tableName = SolteVex.Site.Business.Navigate.Base.Table.Create(TableRelation.GetExtendTable(tableId)).Name;
            List<IDataType> childrens = DataCollectionFactory.CreateByTable(tableId).CreateTypeCollection().ChildrensAll();
            childrens.ForEach(item =>
            {
                //非系统内建类别
                if (item.ID < 50000)
                    alreadyIds.Append(",").Append(item.ID);
            });
            string ids = alreadyIds.ToString().Trim(new char[] { ',' });

            DataTable dtResult = null;
            dtResult = GetRemoteNewData(service, "GetExistExtendTableContent", extendTableId, ids, timestamp, Shove._Security.Encrypt.MD5(extendTableId + ids + timestamp + SitePublicFunction.PublicKey));
            if (dtResult == null)
            {
                erMsg = "获取类别扩展数据失败GetExistExtendTableContent,表ID：" + extendTableId;
                RuntimeLog.Write.Info(erMsg);
                return false;
            }
            if (dtResult.Columns.Count == 2 && dtResult.Columns.Contains("number") && dtResult.Columns.Contains("description"))
            {
                if (dtResult.Rows[0][0].ToString() == "-1004")
                {
                    erMsg = "找不到扩展数据extendTableId：" + extendTableId;
                    return true;
                }
                erMsg = "升级同步类别失败,表ID:" + extendTableId + ",原因:" + dtResult.Rows[0][1];
                RuntimeLog.Write.Info("升级同步类别失败,表ID:" + extendTableId + ",原因:" + erMsg);
                return false;
            }
            if (dtResult.Rows.Count == 0)
            {
                erMsg = "升级同步类别,表ID:" + extendTableId + ",扩展表不存在数据";
                RuntimeLog.Write.Info(_updateErrorMsg);
                return false;
            }

            #region
            string fieldName = string.Empty;
            Shove.DatabaseFactory.Factory.FieldCollect fields = new Shove.DatabaseFactory.Factory.FieldCollect();
            DBFactory dbData = DBFactory.Create(true);
            try
            {
                tableName = SolteVex.Site.Business.Navigate.Base.Table.Create(TableRelation.GetExtendTable(tableId)).Name;

                fields = new Shove.DatabaseFactory.Factory.FieldCollect();
                fieldName = string.Empty;
                foreach (System.Data.DataColumn column in dtResult.Columns)
                {
                    fieldName = column.ColumnName.ToLower();
                    if (fieldName == "id")
                        continue;
                    fields.Add(column.ColumnName);
                }

                foreach (System.Data.DataRow dr in dtResult.Rows)
                {
                    if (Shove._Convert.StrToLong(dr["MasterId"].ToString(), 0) > 50000)
                    {
                        erMsg = "升级同步类别,表ID:" + tableId + ",忽略行数据ID：" + dr["Id"];
                        RuntimeLog.Write.Info(erMsg);
                        continue;
                    }

                    // The pair check also keeps rows that UpdateTypes just inserted from being
                    // added a second time.
                    System.Data.DataTable dtExist = dbData.Factory.Open(tableName, new Shove.DatabaseFactory.Factory.FieldCollect("Id"), "MasterId=" + dr["MasterId"] + " and DeviceType=" + dr["DeviceType"], string.Empty, 0, 0);
                    if (dtExist != null && dtExist.Rows.Count > 0)
                        continue;
                    if (_isCancelUpdate)
                    {
                        dbData.CloseFactory(true);
                        erMsg = "升级同步类别失败,表ID:" + extendTableId + ",原因:取消升级";
                        RuntimeLog.Write.Info(_updateErrorMsg);
                        return true;
                    }
                    Shove.DatabaseFactory.Factory.FieldValueCollect values = new Shove.DatabaseFactory.Factory.FieldValueCollect();
                    foreach (System.Data.DataColumn tmp in dtResult.Columns)
                    {
                        fieldName = tmp.ColumnName.ToLower();
                        if (fieldName == "id")
                            continue;
                        else if (fieldName == "dataversion")
                        {
                            values.Add(System.DateTime.Now.ToFileTime());
                            continue;
                        }

                        if (dr[tmp].GetType().Name == "DateTime" && !string.IsNullOrEmpty(dr[tmp].ToString()))
                        {
                            values.Add(SitePublicFunction.FormatDateTimeToString(Shove._Convert.StrToDateTime(dr[tmp].ToString(), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"))));
                        }
                        else
                        {
                            values.Add(dr[tmp]);
                        }
                    }


                    long intId = dbData.Factory.Insert(tableName, fields, values);
                    if (intId < 0)
                    {
                        dbData.CloseFactory(true);
                        erMsg = "升级同步类别扩展表失败,表ID:" + extendTableId + ",原因:升级同步类别扩展失败,表" + tableName;
                        RuntimeLog.Write.Info(_updateErrorMsg);
                        return false;
                    }

                }
            }
            catch (Exception er)
            {
                dbData.CloseFactory(true);
                erMsg = "升级同步类别扩展表失败" + er.Message;
                RuntimeLog.Write.Error("升级同步类别扩展表失败", er);
                return false;
            }
            dbData.CloseFactory(false);
            erMsg = "升级同步类别扩展表成功!--extendTableId:" + extendTableId + "tableId:" + tableId;
            return true;
            #endregion
        }
        /// <summary>
        /// Copies the content rows of tableId whose types are in insertTypeId, then their extension
        /// rows. For tables 15 and 17 it also copies the related rows of tables 14 and 101. Content
        /// rows and master rows get new local ids, so MasterId values in the fetched tables are
        /// rewritten before the dependent rows are inserted. The order product master, contents,
        /// extensions, order details must therefore be kept. Images named in the extension rows are
        /// queued last.
        /// </summary>
        private bool UpdateContents(CommonWebService service, int tableId, StringBuilder insertTypeId, out string erMsg)
        {
            RuntimeLog.Write.Info("获取内容数据UpdateContents,表ID：" + tableId + "---insertTypeId:" + insertTypeId + "******************************************************");
            erMsg = string.Empty;

            // Nothing to do when UpdateTypes returned no type ids.
            if (tableId < 1 || insertTypeId.Length < 1)
                return true;
            DataTable dtResult = null;
            DataTable dtResultFjData = null;
            DataTable dtResultExtend = null;
            long extendTableId = TableRelation.GetExtendTable(tableId);

            StringBuilder otherIds = new StringBuilder();
            int tableIdTemp = -1;


            #region 内容数据
            string timestamp = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            string ids = insertTypeId.ToString().Trim(new char[] { ',' });
            dtResult = GetRemoteNewData(service, "GetContent", tableId, true, ids, timestamp, Shove._Security.Encrypt.MD5(tableId.ToString() + true + ids + timestamp + SitePublicFunction.PublicKey));
            if (dtResult == null)
            {
                erMsg = "获取内容数据失败";
                RuntimeLog.Write.Info("获取内容数据失败,表ID：" + tableId);
                return false;
            }
            if (dtResult.Columns.Count == 2 && dtResult.Columns.Contains("number") && dtResult.Columns.Contains("description"))
            {
                if (dtResult.Rows[0][0].ToString() == "-1004")
                    return true;
                erMsg = dtResult.Rows[0][1].ToString();
                RuntimeLog.Write.Info("升级同步内容数据失败,表ID:" + tableId + ",原因:" + erMsg);
                return false;
            }
            // An empty content reply is success, while an empty extension reply below is a
            // failure.
            if (dtResult.Rows.Count == 0)
            {
                RuntimeLog.Write.Info("升级同步内容数据,表ID:" + tableId + ",没有需要同步的数据");
                return true;
            }
            StringBuilder sb = new StringBuilder();
            foreach (DataRow item in dtResult.Rows)
            {
                sb.Append(",").Append(item["Id"].ToString());
            }
            string masterIds = sb.ToString().Trim(new char[] { ',' });
            #endregion

            #region 内容扩展数据
            timestamp = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            dtResultExtend = GetRemoteNewData(service, "GetExtendTableContent", (int)extendTableId, masterIds, timestamp, Shove._Security.Encrypt.MD5(extendTableId + masterIds + timestamp + SitePublicFunction.PublicKey));
            if (dtResultExtend == null)
            {
                erMsg = "获取内容扩展数据失败";
                RuntimeLog.Write.Info("获取内容扩展数据失败,表ID：" + extendTableId);
                return false;
            }
            if (dtResultExtend.Columns.Count == 2 && dtResultExtend.Columns.Contains("number") && dtResultExtend.Columns.Contains("description"))
            {
                if (dtResultExtend.Rows[0][0].ToString() == "-1004")
                    return true;
                erMsg = dtResultExtend.Rows[0][1].ToString();
                RuntimeLog.Write.Info("升级同步内容扩展数据失败,表ID:" + extendTableId + ",原因:" + erMsg);
                return false;
            }
            if (dtResultExtend.Rows.Count == 0)
            {
                erMsg = "扩展表不存在数据";
                RuntimeLog.Write.Info("升级同步内容扩展数据,表ID:" + extendTableId + ",扩展表不存在数据");
                return false;
            }
            #endregion


            #region 附加数据(货品表,订单表)
            // Lookup keys for the related rows. Table 15 collects quoted OrderNumber values such
            // as 'A1', table 17 the MasterId of each content row, and any other table the row Id.
            foreach (DataRow dr in dtResult.Rows)
            {
                if (tableId == 15)
                    otherIds.Append(",'").Append(dr["OrderNumber"].ToString()).Append("'");
                else if (tableId == 17)
                    otherIds.Append(",").Append(dr["MasterId"].ToString());
                else
                    otherIds.Append(",").Append(dr["Id"].ToString());
            }
            // GetOtherData returns false for -1004 and for an empty reply, so for these two tables
            // the content sync fails when no related rows come back.
            if (tableId == 17)
            {
                tableIdTemp = 101;
                if (!GetOtherData(service, "Id", otherIds.ToString().Trim(new char[] { ',' }), tableIdTemp, out dtResultFjData, out erMsg))
                    return false;
            }
            else if (tableId == 15)
            {
                tableIdTemp = 14;
                if (!GetOtherData(service, "OrderNumber", otherIds.ToString().Trim(new char[] { ',' }), tableIdTemp, out dtResultFjData, out erMsg))
                    return false;
            }
            #endregion

            #region 同步内容
            string fieldName = string.Empty;
            Shove.DatabaseFactory.Factory.FieldCollect fields = new Shove.DatabaseFactory.Factory.FieldCollect();
            string tableName = Table.Create(tableId).Name;
            long intId = -1;
            DBFactory dbData = DBFactory.Create(true);
            try
            {
                //货品附加表数据
                if (tableId == 17)
                {
                    // For table 17, product master rows are inserted first without Id. Each new id
                    // replaces the old remote id in the MasterId of the matching content rows:
                    // remote master 40 inserted as local 912 turns every content row with MasterId
                    // 40 into 912.
                    foreach (System.Data.DataColumn column in dtResultFjData.Columns)
                    {
                        fieldName = column.ColumnName.ToLower();
                        if (fieldName == "id")
                            continue;
                        fields.Add(column.ColumnName);
                    }

                    foreach (System.Data.DataRow dr in dtResultFjData.Rows)
                    {
                        Shove.DatabaseFactory.Factory.FieldValueCollect values = new Shove.DatabaseFactory.Factory.FieldValueCollect();
                        foreach (System.Data.DataColumn tmp in dtResultFjData.Columns)
                        {
                            if (tmp.ColumnName.ToLower() == "id")
                                continue;
                            values.Add(dr[tmp]);
                        }

                        intId = dbData.Factory.Insert("T_ProductMaster", fields, values);
                        // From here on, 0 also counts as a failed insert, unlike the navigate and
                        // type inserts, which reject only negatives.
                        if (intId <= 0)
                        {
                            dbData.CloseFactory(true);
                            erMsg = "插入内容主表数据时失败,表T_ProductMaster";
                            RuntimeLog.Write.Info("升级同步内容主表数据,表ID:" + tableIdTemp + ",插入内容主表数据时失败");
                            return false;
                        }
                        #region 同步更新内容字段的MasterId
                        System.Data.DataRow[] drs;
                        drs = dtResult.Select("MasterId=" + dr["Id"].ToString());
                        foreach (System.Data.DataRow drdata in drs)
                        {
                            drdata["MasterId"] = intId;
                        }
                        #endregion
                    }
                    // Commits the rewritten MasterId values in the DataTable before the content
                    // rows are read for insertion.
                    dtResult.AcceptChanges();
                }
                #region 内容
                // Content rows are inserted without Id, so each one gets a new local id, which
                // Insert returns.
                fields = new Shove.DatabaseFactory.Factory.FieldCollect();
                foreach (System.Data.DataColumn column in dtResult.Columns)
                {
                    fieldName = column.ColumnName.ToLower();
                    if (fieldName == "id")
                        continue;
                    fields.Add(column.ColumnName);
                }

                foreach (System.Data.DataRow dr in dtResult.Rows)
                {
                    Shove.DatabaseFactory.Factory.FieldValueCollect values = new Shove.DatabaseFactory.Factory.FieldValueCollect();
                    foreach (System.Data.DataColumn tmp in dtResult.Columns)
                    {
                        fieldName = tmp.ColumnName.ToLower();
                        if (fieldName == "id")
                            continue;
                        else if (deviceFields.Contains("," + fieldName + ","))
                        {
                            values.Add(false);
                            continue;
                        }
                        else if (fieldName == "dataversion")
                        {
                            values.Add(System.DateTime.Now.ToFileTime());
                            continue;
                        }

                        if (dr[tmp].GetType().Name == "DateTime" && !string.IsNullOrEmpty(dr[tmp].ToString()))
                        {
                            values.Add(SitePublicFunction.FormatDateTimeToString(Shove._Convert.StrToDateTime(dr[tmp].ToString(), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"))));
                        }
                        else
                        {
                            values.Add(dr[tmp]);
                        }
                    }
                    intId = dbData.Factory.Insert(tableName, fields, values);
                    if (intId <= 0)
                    {
                        dbData.CloseFactory(true);
                        erMsg = "插入内容数据时失败,表" + tableName;
                        RuntimeLog.Write.Info("升级同步内容数据,表ID:" + tableId + ",插入内容数据时失败");
                        return false;
                    }

                    #region 同步更新内容扩展字段的MasterId
                    DataRow[] drs;
                    // The new content id replaces the remote id in the MasterId of its extension
                    // rows before those rows are inserted.
                    drs = dtResultExtend.Select("MasterId=" + dr["Id"].ToString());
                    foreach (DataRow drdata in drs)
                    {
                        drdata["MasterId"] = intId;
                    }
                    #endregion
                }
                dtResultExtend.AcceptChanges();

                #endregion
                #region 内容扩展	
                tableName = Table.Create(TableRelation.GetExtendTable(tableId)).Name;

                fields = new Shove.DatabaseFactory.Factory.FieldCollect();
                fieldName = string.Empty;
                foreach (System.Data.DataColumn column in dtResultExtend.Columns)
                {
                    fieldName = column.ColumnName.ToLower();
                    if (fieldName == "id")
                        continue;
                    fields.Add(column.ColumnName);
                }

                foreach (System.Data.DataRow dr in dtResultExtend.Rows)
                {
                    Shove.DatabaseFactory.Factory.FieldValueCollect values = new Shove.DatabaseFactory.Factory.FieldValueCollect();
                    foreach (System.Data.DataColumn tmp in dtResultExtend.Columns)
                    {
                        fieldName = tmp.ColumnName.ToLower();
                        if (fieldName == "id")
                            continue;
                        else if (fieldName == "dataversion")
                        {
                            values.Add(System.DateTime.Now.ToFileTime());
                            continue;
                        }

                        if (dr[tmp].GetType().Name == "DateTime" && !string.IsNullOrEmpty(dr[tmp].ToString()))
                        {
                            values.Add(SitePublicFunction.FormatDateTimeToString(Shove._Convert.StrToDateTime(dr[tmp].ToString(), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"))));
                        }
                        else
                        {
                            values.Add(dr[tmp]);
                        }
                    }


                    intId = dbData.Factory.Insert(tableName, fields, values);
                    if (intId <= 0)
                    {
                        dbData.CloseFactory(true);
                        erMsg = "插入内容数据时失败,表" + tableName;
                        RuntimeLog.Write.Info("升级同步内容数据,表ID:" + extendTableId + ",插入内容扩展数据时失败");
                        return false;
                    }
                }
                #region 新增内容附属表T_OrderDetails
                // For table 15, the rows fetched by OrderNumber are inserted into T_OrderDetails.
                // OrderNumber values are copied unchanged, so they still match the copied content
                // rows.
                if (tableId == 15)
                {
                    fields = new Shove.DatabaseFactory.Factory.FieldCollect();
                    foreach (System.Data.DataColumn column in dtResultFjData.Columns)
                    {
                        fieldName = column.ColumnName.ToLower();
                        if (fieldName == "id")
                            continue;
                        else
                        {
                            fields.Add(column.ColumnName);
                        }

                    }

                    foreach (System.Data.DataRow dr in dtResultFjData.Rows)
                    {
                        Shove.DatabaseFactory.Factory.FieldValueCollect values = new Shove.DatabaseFactory.Factory.FieldValueCollect();
                        foreach (System.Data.DataColumn tmp in dtResultFjData.Columns)
                        {
                            fieldName = tmp.ColumnName.ToLower();
                            if (fieldName == "id")
                                continue;
                            else if (fieldName == "dataversion")
                            {
                                values.Add(System.DateTime.Now.ToFileTime());
                                continue;
                            }

                            if (dr[tmp].GetType().Name == "DateTime" && !string.IsNullOrEmpty(dr[tmp].ToString()))
                            {
                                values.Add(SitePublicFunction.FormatDateTimeToString(Shove._Convert.StrToDateTime(dr[tmp].ToString(), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"))));
                            }
                            else
                            {
                                values.Add(dr[tmp]);
                            }
                        }


                        intId = dbData.Factory.Insert("T_OrderDetails", fields, values);
                        if (intId <= 0)
                        {
                            dbData.CloseFactory(true);
                            erMsg = "插入内容附加数据时失败,表T_ProductMaster";
                            RuntimeLog.Write.Info("升级同步内容附加数据,表ID:" + tableIdTemp + ",插入内容附加数据时失败");
                            return false;
                        }
                    }
                }
                #endregion

                #endregion
            }
            catch (Exception er)
            {
                dbData.CloseFactory(true);
                RuntimeLog.Write.Error("升级同步内容数据失败", er);
                erMsg = er.Message;
                return false;
            }
            dbData.CloseFactory(false);
            #endregion

            #region 同步获取图片
            try
            {
                // Images are taken from the extension rows, whose MasterId values are now the
                // local ids. As with types, errors here are only logged.
                GetRemotImage(SitePublicEnum.TableType.内容, tableId, dtResultExtend, out erMsg);
            }
            catch (Exception er)
            {
                RuntimeLog.Write.Error("升级同步图片,GetRemotImage 失败", er);
            }
            #endregion



            return true;
        }

        /// <summary>
        /// Fills missing extension rows for a fixed set of existing local rows of tableId. Only
        /// extension tables 122 and 129 are handled; any other table returns success with a note in
        /// erMsg. Master ids come from local rows with id below 383, or below 43 for 129. They are
        /// sent to the remote GetExistExtendTableContent, and each returned row is inserted unless
        /// its MasterId and DeviceType pair already exists locally.
        /// </summary>
        private bool UpdateExtendContents(CommonWebService service, int tableId, out string erMsg)
        {

            long extendTableId = TableRelation.GetExtendTable(tableId);
            string tableName = string.Empty;
            StringBuilder alreadyIds = new StringBuilder();

            if (extendTableId != 122 && extendTableId != 129)
            {
                erMsg = "不是t_newextends和t_linkextends的扩展数据";
                return true;
            }
            string condition = "id<383";
            if (extendTableId == 129)
            {
                condition = "id<43";
            }
            //获取主数据
            DBFactory db = DBFactory.Create(false);
            tableName = Table.Create(tableId).Name;
            // Only the Id column is read. If no local row matches, the method returns success
            // without calling the remote.
            DataTable dt = db.Factory.Open(tableName, new Shove.DatabaseFactory.Factory.FieldCollect("Id"), condition, string.Empty, 0, 0);
            if (dt != null && dt.Rows.Count > 0)
            {
                foreach (DataRow item in dt.Rows)
                {
                    alreadyIds.Append(",").Append(item["Id"].ToString());
                }
                // This read factory is closed before the remote call. The inserts use a separate
                // factory created below.
                db.CloseFactory(false);
            }
            else
            {
                erMsg = "内容扩展找不到主表数据！tableName:" + tableName + "-condition:" + condition;
                db.CloseFactory(true);
                return true;
            }


            string ids = alreadyIds.ToString().Trim(new char[] { ',' });

            DataTable dtResult = null;
            #region 扩展数据
            string timestamp = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            dtResult = GetRemoteNewData(service, "GetExistExtendTableContent", (int)extendTableId, ids, timestamp, Shove._Security.Encrypt.MD5(extendTableId + ids + timestamp + SitePublicFunction.PublicKey));
            if (dtResult == null)
            {
                erMsg = "获取内容扩展数据失败";
                RuntimeLog.Write.Info("获取内容扩展数据失败,表ID：" + extendTableId);
                return false;
            }
            if (dtResult.Columns.Count == 2 && dtResult.Columns.Contains("number") && dtResult.Columns.Contains("description"))
            {
                if (dtResult.Rows[0][0].ToString() == "-1004")
                {
                    erMsg = "扩展表没有数据";
                    return true;
                }
                erMsg = dtResult.Rows[0][1].ToString();
                RuntimeLog.Write.Info("升级同步内容扩展数据失败,表ID:" + extendTableId + ",原因:" + erMsg);
                return false;
            }
            if (dtResult.Rows.Count == 0)
            {
                erMsg = "扩展表不存在数据";
                RuntimeLog.Write.Info("升级同步内容扩展数据,表ID:" + extendTableId + ",扩展表不存在数据");
                return false;
            }
            #endregion

            #region 同步内容
            string fieldName = string.Empty;
            Shove.DatabaseFactory.Factory.FieldCollect fields = new Shove.DatabaseFactory.Factory.FieldCollect();
            tableName = Table.Create(TableRelation.GetExtendTable(tableId)).Name;
            fieldName = string.Empty;
            fields = new Shove.DatabaseFactory.Factory.FieldCollect();
            DBFactory dbData = DBFactory.Create(true);
            long intId = -1;
            foreach (System.Data.DataColumn column in dtResult.Columns)
            {
                fieldName = column.ColumnName.ToLower();
                if (fieldName == "id")
                    continue;
                fields.Add(column.ColumnName);
            }
            try
            {
                foreach (System.Data.DataRow dr in dtResult.Rows)
                {
                    // The existence check makes the method repeatable: a second run inserts only
                    // the pairs still missing.
                    System.Data.DataTable dtExist = dbData.Factory.Open(tableName, new Shove.DatabaseFactory.Factory.FieldCollect("Id"), "MasterId=" + dr["MasterId"] + " and DeviceType=" + dr["DeviceType"], string.Empty, 0, 0);
                    if (dtExist != null && dtExist.Rows.Count > 0)
                        continue;

                    Shove.DatabaseFactory.Factory.FieldValueCollect values = new Shove.DatabaseFactory.Factory.FieldValueCollect();
                    foreach (System.Data.DataColumn tmp in dtResult.Columns)
                    {
                        fieldName = tmp.ColumnName.ToLower();
                        if (fieldName == "id")
                            continue;
                        else if (fieldName == "dataversion")
                        {
                            values.Add(System.DateTime.Now.ToFileTime());
                            continue;
                        }

                        if (dr[tmp].GetType().Name == "DateTime" && !string.IsNullOrEmpty(dr[tmp].ToString()))
                        {
                            values.Add(SitePublicFunction.FormatDateTimeToString(Shove._Convert.StrToDateTime(dr[tmp].ToString(), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"))));
                        }
                        else
                        {
                            values.Add(dr[tmp]);
                        }
                    }
                    intId = dbData.Factory.Insert(tableName, fields, values);
                    if (intId <= 0)
                    {
                        dbData.CloseFactory(true);
                        erMsg = "插入内容数据时失败,表" + tableName;
                        RuntimeLog.Write.Info("升级同步内容数据,表ID:" + extendTableId + ",插入内容扩展数据时失败");
                        return false;
                    }
                }
            }
            catch (Exception er)
            {
                dbData.CloseFactory(true);
                erMsg = "升级同步内容扩展表失败TableId:" + tableId + "原因：" + er.Message;
                RuntimeLog.Write.Error(erMsg, er);
                return false;
            }

            dbData.CloseFactory(false);
            erMsg = "升级同步内容扩展表成功!--extendTableId:" + extendTableId + "tableId:" + tableId;
            return true;
            #endregion
        }

        /// <summary>
        /// Fetches the rows of tableId whose idField is in getIds through the remote
        /// GetOtherTableContent. Unlike the other fetch helpers, a -1004 reply and an empty table
        /// both return false, and for -1004 erMsg stays empty.
        /// </summary>
        private bool GetOtherData(CommonWebService service, string idField, string getIds, int tableId, out DataTable dtTemp, out string erMsg)
        {
            erMsg = string.Empty;
            dtTemp = null;
            string timestamp = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            dtTemp = GetRemoteNewData(service, "GetOtherTableContent", Convert.ToInt32(tableId), idField, getIds, timestamp, Shove._Security.Encrypt.MD5((Convert.ToInt32(tableId)).ToString() + idField + getIds + timestamp + SitePublicFunction.PublicKey));
            if (dtTemp == null)
            {
                erMsg = "获取附加数据失败";
                RuntimeLog.Write.Info("获取附加数据失败,表ID：" + tableId);
                return false;
            }
            if (dtTemp.Columns.Count == 2 && dtTemp.Columns.Contains("number") && dtTemp.Columns.Contains("description"))
            {
                if (dtTemp.Rows[0][0].ToString() == "-1004")
                    return false;
                erMsg = dtTemp.Rows[0][1].ToString();
                RuntimeLog.Write.Info("升级同步附加数据失败,表ID:" + tableId + ",原因:" + erMsg);
                return false;
            }

            if (dtTemp.Rows.Count == 0)
            {
                RuntimeLog.Write.Info("升级同步附加数据,表ID:" + tableId + ",没有需要同步的数据");
                return false;
            }
            return true;
        }
        /// <summary>
        /// 获取远程图片
        /// </summary>
        /// <param name="tableType"></param>
        /// <param name="tableId"></param>
        /// <param name="dt"></param>
        /// <param name="erMsg"></param>
        private void GetRemotImage(SitePublicEnum.TableType tableType, int tableId, DataTable dt, out string erMsg)
        {
            // Scans the text cells of the given rows for image references and appends local paths
            // to the cache file for DoDown. A cell containing an img tag contributes each relative
            // src that ends in png, jpg or gif. Any other cell is read as a comma-separated list
            // of file names, placed under the upload folder that the navigate type defines for
            // that column.
            erMsg = string.Empty;
            if (dt == null || dt.Rows.Count == 0)
            {
                return;
            }
            List<string> imagePaths = new List<string>();
            SitePublicEnum.Model model;
            // Only content and type tables map to a folder model. Any other table type gets -1,
            // which is passed on to FileSaveFloter unchanged.
            switch (tableType)
            {
                case SitePublicEnum.TableType.内容:
                    model = SitePublicEnum.Model.内容;
                    break;
                case SitePublicEnum.TableType.类别:
                    model = SitePublicEnum.Model.类别;
                    break;
                default:
                    model = (SitePublicEnum.Model)(-1);
                    break;
            }
            string imgUrlEx = string.Empty;
            SolteVex.Site.Business.Navigate.Public.NavigateType nt = SolteVex.Site.Business.Navigate.Base.TableToNavigateType.Create(tableId).NavigateType;
            // Without a navigate type for the table, nothing is queued and the cache file is not
            // touched.
            if (nt.ID < 1)
                return;
            foreach (System.Data.DataColumn column in dt.Columns)
            {
                // The kind of a column is judged from the first row only. A column whose first
                // value is a number or a date is skipped for every row, while one whose first
                // value is DBNull is scanned.
                if (dt.Rows[0][column].GetType().Name != "String" && dt.Rows[0][column].GetType().Name != "DBNull")
                    continue;
                // path is computed on the first file-name match in this column and reused for all
                // later rows.
                string path = string.Empty;
                foreach (System.Data.DataRow dr in dt.Rows)
                {
                    string imagePath = dr[column].ToString();
                    if (string.IsNullOrEmpty(imagePath))
                        continue;
                    if (Regex.IsMatch(imagePath, ".*<\\s*img.*src.*", RegexOptions.IgnoreCase))
                    {
                        MatchCollection mcs;
                        mcs = Regex.Matches(imagePath, "src\\s*=\\s*.*?\\.(png|jpg|gif)", RegexOptions.IgnoreCase);
                        foreach (Match m in mcs)
                        {

                            // For src="/up/a.jpg" the match is src="/up/a.jpg. The part after = is
                            // "/up/a.jpg, and trimming quotes leaves /up/a.jpg. Absolute http or
                            // https addresses are not queued.
                            string sTempPath = m.Value.Substring(m.Value.IndexOf("=") + 1).TrimStart(new char[] { '"' });

                            imgUrlEx = sTempPath.TrimStart(new char[] { '\'' });
                            if (!imgUrlEx.StartsWith("http://") && !imgUrlEx.StartsWith("https://"))
                            {
                                imagePaths.Add(imgUrlEx);
                            }
                        }
                        // A cell that holds an img tag is not also read as a file list.
                        continue;
                    }
                    // Example: a.jpg,b.png yields the matches a.jpg and ,b.png. The leading comma
                    // is trimmed when queued, giving folder/a.jpg and folder/b.png.
                    MatchCollection mc = Regex.Matches(imagePath, "[,]{0,1}.*?\\.(jpg|png|gif)", RegexOptions.IgnoreCase);
                    foreach (Match m in mc)
                    {
                        if (string.IsNullOrEmpty(path))
                        {
                            SolteVex.Site.Business.Navigate.Field.Field f = Field.Create(tableId, column.ColumnName);
                            // When the column has no Field record, path stays empty. Every match
                            // in this cell and in later rows then repeats the lookup and is
                            // dropped.
                            if (f.ID < 1)
                            {
                                RuntimeLog.Write.Info("获取图片失败，无效的图片路径,字段名称:" + column.ColumnName);
                            }
                            else
                            {
                                // The folder gets a leading slash and forward slashes, so DownFile
                                // can append the same text to both the remote base address and the
                                // local base directory.
                                path = "/" + nt.FileSaveFloter(model, column.ColumnName, f.EditType).Replace("\\", "/");
                            }
                        }
                        if (!string.IsNullOrEmpty(path))
                        {
                            imagePaths.Add(path + "/" + m.Value.TrimStart(new char[] { ',' }));
                        }
                    }
                }

            }
            #region 写入到文件缓存中
            StringBuilder sb = new StringBuilder();
            foreach (var item in imagePaths)
            {
                sb.Append(item).Append("\r\n");
            }
            RuntimeLog.Write.Info("获取下载的图片,图片总数:" + imagePaths.Count + "-TableID：" + tableId + "-tableType" + tableType);
            try
            {
                // Paths from successive calls accumulate across all tables of a run. A write
                // failure is only logged and does not fail the sync.
                if (File.Exists(_cachePath))
                {
                    File.AppendAllText(_cachePath, sb.ToString());
                }
                else
                {
                    File.WriteAllText(_cachePath, sb.ToString());
                }
            }
            catch (Exception er)
            {
                RuntimeLog.Write.Error("升级同步,缓存更新的图片时失败", er);
            }
            #endregion
        }
        /// <summary>
        /// 下载文件
        /// </summary>
        /// <param name="savePath"></param>
        /// <returns></returns>
        private bool DownFile(string savePath)
        {
            // Downloads one queued path from the remote base address to the same relative path
            // under the application directory. A path that resolves outside that directory is
            // refused, an existing file is kept as it is, and missing folders are created.
            string baseDir = AppDomain.CurrentDomain.BaseDirectory.TrimEnd(new char[] { '\\' });
            // savePath /up/a.jpg with base D:\site gives D:\site/up/a.jpg. The mixed separators
            // are normalized when IsInsideBaseDirectory resolves the full path.
            string sPath = baseDir + savePath;
            if (!IsInsideBaseDirectory(baseDir, sPath))
            {
                RuntimeLog.Write.Info("同步升级图片或文件,无效的文件路径:" + savePath);
                return false;
            }
            if (File.Exists(sPath))
                return true;
            // The folder is cut at the last forward slash, the separator that GetRemotImage writes
            // into queued paths.
            string strDir = sPath.Substring(0, sPath.LastIndexOf("/"));
            if (!Directory.Exists(strDir))
            {
                try
                {
                    Directory.CreateDirectory(strDir);
                }
                catch (Exception er)
                {
                    RuntimeLog.Write.Error("同步升级图片或文件,创建文件夹失败", er);
                    return false;
                }
            }

            //远程图片地址
            HttpWebRequest httpWQ;
            HttpWebResponse httpWP;
            Stream stream1;
            Stream stream2;
            byte[] bytes;
            int i;
            try
            {
                // The same relative path appended to the remote base address forms the download
                // address.
                httpWQ = WebRequest.Create(_updateFromDomain + savePath) as HttpWebRequest;
                RuntimeLog.Write.Info("正在下载图片的地址：" + _updateFromDomain + savePath);
                httpWP = httpWQ.GetResponse() as HttpWebResponse;
                stream1 = httpWP.GetResponseStream();
                try
                {
                    stream2 = new FileStream(sPath, FileMode.Create);
                    try
                    {
                        bytes = new byte[1024];
                        // Copies the response in 1024-byte chunks until Read returns 0 at the end
                        // of the stream.
                        i = stream1.Read(bytes, 0, bytes.Length);
                        while (i > 0)
                        {
                            stream2.Write(bytes, 0, i);
                            i = stream1.Read(bytes, 0, bytes.Length);
                        }
                        stream2.Close();
                        stream1.Close();
                    }
                    finally
                    {
                        if (stream2 != null)
                            ((IDisposable)stream2).Dispose();
                    }
                }
                finally
                {
                    if (stream1 != null)
                        ((IDisposable)stream1).Dispose();
                }
            }
            catch (Exception er)
            {
                RuntimeLog.Write.Error("同步升级图片或文件,获取文件:" + _updateFromDomain + savePath + ",失败", er);
            }
            return true;
        }
        private static bool IsInsideBaseDirectory(string baseDir, string path)
        {
            try
            {
                string fullBase = Path.GetFullPath(baseDir).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
                string fullPath = Path.GetFullPath(path);
                return fullPath.StartsWith(fullBase, StringComparison.OrdinalIgnoreCase);
            }
            catch
            {
                return false;
            }
        }
        #region 图片改为扫描线程,不记录下载进度,如果失败自动跳过
        /// <summary>
        /// Thread running DoDown. DownloadFiles starts a new one whenever the running flag is
        /// clear.
        /// </summary>
        private static Thread _downLoadFile = null;
        /// <summary>
        /// Set before the thread starts and cleared by DoDown on each of its return paths, so a
        /// call made while a download runs returns without starting another.
        /// </summary>
        private static bool _downLoadRuning = false;
        /// <summary>
        /// 完成升级后再开始下载--启动线程处理
        /// </summary>        
        public static void DownloadFiles()
        {
            if (_downLoadRuning)
                return;
            _downLoadRuning = true;
            _downLoadFile = new Thread(DoDown);
            _downLoadFile.IsBackground = true;
            _downLoadFile.Start();
            Thread.Sleep(50);
        }

        /// <summary>
        /// Moves the cache file to a .bak copy and downloads every path listed in it, so paths that
        /// a new sync appends meanwhile go to a fresh cache file. If only a .bak exists, it is
        /// processed again. If both exist, the old .bak is deleted before the move. If neither
        /// exists, the thread records with CommandType 12 are deleted and nothing is downloaded.
        /// </summary>
        private static void DoDown()
        {
            // Falls back to the same base address that UpdateData builds, for runs that start
            // without a sync in this process.
            if (String.IsNullOrEmpty(_updateFromDomain))
            {
                _updateFromDomain = "http://5." + SitePublicValue.RunEnvironmentUrlPrefix + "trade.service.example";
            }
            string[] pathsTemp;
            List<ThreadInfo> tis = null;
            if (File.Exists(_cachePath))
            {
                if (File.Exists(_cachePath + ".bak"))
                {
                    try
                    {
                        File.Delete(_cachePath + ".bak");
                    }
                    catch (Exception er)
                    {
                        _downLoadRuning = false;
                        RuntimeLog.Write.Error("升级同步,删除缓存备份文件失败", er);
                        return;
                    }
                }
                try
                {
                    File.Move(_cachePath, _cachePath + ".bak");
                }
                catch (Exception er)
                {
                    _downLoadRuning = false;
                    RuntimeLog.Write.Error("升级同步,备份缓存文件失败", er);
                    return;
                }
                pathsTemp = File.ReadAllLines(_cachePath + ".bak", Encoding.UTF8);
            }
            else if (File.Exists(_cachePath + ".bak"))
            {
                pathsTemp = File.ReadAllLines(_cachePath + ".bak", Encoding.UTF8);
            }
            else
            {
                tis = ThreadInfo.Query("CommandType=" + 12, string.Empty, 0, 0);
                foreach (ThreadInfo item in tis)
                {
                    SitePublicThread.DelThread(item.Identify, true);
                }
                _downLoadRuning = false;
                return;
            }

            RuntimeLog.Write.Info("升级同步,下载图片开始,总数量:" + pathsTemp.Length);
            // DownFile is an instance method, so this static thread creates an instance just to
            // call it.
            APITorneniaUpdate api = new APITorneniaUpdate();
            foreach (string item in pathsTemp)
            {
                // Paths are fetched one after another on this thread. Existing files are skipped
                // inside DownFile, so repeated entries are downloaded once.
                api.DownFile(item);
            }
            RuntimeLog.Write.Info("升级同步,下载图片完成");
            #region 处理完成清理掉当前线程
            // After a completed run, only the first thread record with CommandType 12 is deleted,
            // while the branch with no file deletes all of them.
            tis = ThreadInfo.Query("CommandType=" + 12, string.Empty, 0, 0);
            if (tis.Count > 0)
                SitePublicThread.DelThread(tis[0].Identify, true);
            try
            {
                // Deleting the .bak marks the list as done. If the deletion fails, the same list
                // is processed again on the next run, and DownFile skips the files already
                // present.
                File.Delete(_cachePath + ".bak");
            }
            catch (Exception er)
            {
                RuntimeLog.Write.Error("升级同步,删除缓存备份文件失败", er);
            }
            #endregion
            _downLoadRuning = false;
        }
        #endregion
        #endregion

    }
}
