/*
 * Serves a web service with two roles in one class. Its signed, timestamped web methods answer
 * sync queries. They read navigate, type, content, extend and field rows from local tables and
 * return them as DataTables, or return small coded result tables on error. UpdateDataVersion
 * starts a background thread, UpdateData. That thread calls methods of the same names on a remote
 * service through GetRemoteNewData, inserts the rows this site lacks step by step, and appends
 * image paths to a list file. Static fields share progress, cancel and finish state among that
 * thread, GetUpdateProgress and CancelUpdateDataVersion, and DownloadFiles later fetches the
 * listed files on its own thread.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.Web;
using System.Web.Services;
using Shove;
using Shove._Security;
using Shove._Web;
using Shove.DatabaseFactory;
using SolteVex.Site.Business.Navigate.Base;
using SolteVex.Site.Business.Navigate;
using SolteVex.Site.Business.Navigate.Public;
using SolteVex.Site.Business.Navigate.Field;
using SolteVex.Site.Service.Base;
using SolteVex.Site.Cache;
using SolteVex.Site.Log;
using System.IO;
using System.Net;
using System.Threading;
using System.Data;

namespace SolteVex.Site.Business.API
{
    /// <summary>
    /// 行业同步
    /// </summary>
    [WebService(Namespace = "http://service.example/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    public class APITorneniaUpdate : System.Web.Services.WebService
    {
        /// <summary>
        /// Names of the per-device flag columns, each wrapped in commas so that a test for ",name,"
        /// matches whole column names only. For example, ",devicem," is found, but ",device," is
        /// not. When synced navigate, type and content rows are inserted, these columns get false
        /// instead of the remote value.
        /// </summary>
        private const string deviceFields = ",devicep,devicem,deviceapp,";

        /// <summary>
        /// 检查是否为数字ID列表(逗号分隔)
        /// </summary>
        private static bool IsSafeIdList(string ids)
        {
            // Accepts null, an empty or blank string, or integers separated by commas, with
            // optional spaces and minus signs. For example, "1, 2,-3" passes, while "1;2" and "1
            // 2" fail. Null and blank input pass here, so each caller decides what an empty list
            // means when it builds its in (...) condition.
            return ids == null || System.Text.RegularExpressions.Regex.IsMatch(ids, @"^\s*(-?[0-9]+(\s*,\s*-?[0-9]+)*)?\s*$");
        }

        /// <summary>
        /// 检查是否为数字或单引号字符串组成的列表(逗号分隔)
        /// </summary>
        private static bool IsSafeValueList(string values)
        {
            // Works like IsSafeIdList, but an item may also be a single-quoted string with no
            // quote inside it. For example, "'A1','B2',3" passes and "'it's'" fails. Null and
            // blank input pass. UpdateContents builds its OrderNumber lookup list in this quoted
            // form.
            return values == null || System.Text.RegularExpressions.Regex.IsMatch(values, @"^\s*(('[^']*'|-?[0-9]+)(\s*,\s*('[^']*'|-?[0-9]+))*)?\s*$");
        }

        /// <summary>
        /// 检查是否为有效的字段名称
        /// </summary>
        private static bool IsSafeFieldName(string name)
        {
            // Requires one or more word characters, such as letters, digits and underscore, and
            // nothing else. Null or empty fails. GetOtherTableContent puts this name unquoted
            // directly before " in (", so a space, dot or bracket in it is rejected.
            return name != null && System.Text.RegularExpressions.Regex.IsMatch(name, @"^\w+$");
        }

        #region 接口方法

        #region 栏目及类别接口

        /// <summary>
        /// 获取当前站点设备对应的页面类型及类型列表(Tuple<Item1类型ID, Item2类型名称>)
        /// </summary>
        /// <param name="deviceType">设备类型0全部 1电脑 2手机 3微信 4APP 所有设备 -所有设备，且不能为0</param>
        /// <param name="ids">栏目ID列表,格式:srcId:typeid,typeid|typeid(*代表全部或者id的集合):</param>
        /// <param name="timestamp">请求时间戳 格式yyyy-MM-dd HH:mm:ss</param>
        /// <param name="sign">签名 = string.Format("{deviceType}{ids}{timestamp}");</param>
        [WebMethod]
        public System.Data.DataTable GetNaviTypeNames(int deviceType, string ids, string timestamp, string sign)
        {
            #region 验证:时间戳有效性，签名正确性，参数正确性

            // Every signed method in this class repeats this block. An unparsable timestamp falls
            // into the catch and returns -1005. A parsed one older than fifteen minutes returns
            // -1001. For example, with a timestamp of 10:00, a call at 10:14 passes and a call at
            // 10:16 fails. Only the lower bound is tested, so a time later than now is accepted.
            try
            {
                // 时间戳有效性
                DateTime clientTime = DateTime.Parse(timestamp);
                if (clientTime.AddMinutes(15) < DateTime.Now)
                {
                    return APIMethod.dtResult("-1001", "签名错误");
                }
            }
            catch
            {
                return APIMethod.dtResult("-1005", "时间格式错误,格式:yyyy-MM-dd HH:mm:ss");
            }

            // 签名正确性
            if (!SitePublicFunction.CheckSign(sign, SitePublicFunction.PublicKey, new string[] { deviceType.ToString(), ids, timestamp }))
            {
                // The signature covers deviceType, ids and timestamp, in that order. The client
                // code in this file signs a request as the MD5 of its values concatenated in
                // sequence with the public key appended. The sender must therefore keep the same
                // order as the array passed to CheckSign.
                return APIMethod.dtResult("-1001", "签名错误");
            }

            if (string.IsNullOrEmpty(ids))
            {
                return APIMethod.dtResult("-1007", "【ID列表】不能为空");
            }

            // Parameter checks run only after the signature check. deviceType must be 1 to 4
            // because it indexes the flag-name array below and is also cast to the device enum.
            if (deviceType < 1 || deviceType > 4)
            {
                return APIMethod.dtResult("-1007", "参数错误");
            }

            #endregion 验证:时间戳有效性，签名正确性，参数正确性

            SitePublicEnum.DeviceDataType currDeviceType = (SitePublicEnum.DeviceDataType)deviceType;
            // Values 1 to 4 select IsPc, IsMobile, IsWeixin or IsApp. Index 0 holds an empty name,
            // and the range check above keeps it unreachable.
            string isFlag = new String[] { "", "IsPc", "IsMobile", "IsWeixin", "IsApp" }[deviceType];
            // ids has the form srcId:typeIds, with entries joined by '|'. Entries are merged per
            // navigate into dt. For example, "5:1,2|5:3|6:*" gives NId 5 with TypeIds "1,2,3" and
            // NId 6 with "*".
            string[] ns = ids.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
            DataTable dt = new DataTable();
            dt.Columns.Add("NId", Type.GetType("System.Int32"));
            dt.Columns.Add("TypeIds", Type.GetType("System.String"));
            dt.AcceptChanges();
            foreach (string str in ns)
            {
                // The split removes empty pieces, so "5:" yields one element and fails the
                // two-part test below, as does "5:1:2". One bad entry rejects the whole request.
                string[] n = str.Split(new char[] { ':' }, StringSplitOptions.RemoveEmptyEntries);
                if (n.Length != 2)
                {
                    return APIMethod.dtResult("-1007", "【ID列表】参数错误");
                }

                if (!string.IsNullOrEmpty(n[1]))
                {
                    // A non-numeric srcId becomes 0 through StrToInt's default, so all such
                    // entries are merged under NId 0.
                    DataRow[] rows = dt.Select("NId=" + _Convert.StrToInt(n[0], 0));
                    if (rows.Length == 0)
                    {
                        DataRow row = dt.NewRow();
                        row["NId"] = _Convert.StrToInt(n[0], 0);
                        row["TypeIds"] = n[1];
                        dt.Rows.Add(row);
                    }
                    else
                    {
                        // A repeated navigate appends its types after trailing commas are trimmed.
                        // For example, existing "1,2," plus a new "3" becomes "1,2,3".
                        rows[0]["TypeIds"] = rows[0]["TypeIds"].ToString().TrimEnd(',') + "," + n[1];
                    }
                }
            }

            // resultDt holds two kinds of rows. Navigate rows have Source 0 and NavigateId -1.
            // Their top-level type rows have Source 1 and carry the owning navigate's ID in
            // NavigateId.
            DataTable resultDt = new DataTable();
            resultDt.Columns.Add("Source", Type.GetType("System.Int32"));
            resultDt.Columns.Add("Id", Type.GetType("System.String"));
            resultDt.Columns.Add("ParentID", Type.GetType("System.Int32"));
            resultDt.Columns.Add("Name", Type.GetType("System.String"));
            resultDt.Columns.Add("Order", Type.GetType("System.Int32"));
            resultDt.Columns.Add("LinkUrl", Type.GetType("System.String"));
            resultDt.Columns.Add("NavigateId", Type.GetType("System.String"));
            resultDt.AcceptChanges();

            #region  调整从栏目开始继续查询类别的数据

            foreach (DataRow dr in dt.Rows)
            {
                // Every requested navigate must be flagged for the chosen device. The first one
                // that is not aborts the whole call with -1004 and its ID, and any rows already
                // gathered are discarded.
                Navigate.Public.Navigate nv = Navigate.Public.Navigate.Create(_Convert.StrToLong(dr["NId"].ToString(), -1));
                if (!nv.GetPropertyToBool(isFlag))
                {
                    return APIMethod.dtResult("-1004", "当前设备没有栏目" + dr["NId"].ToString());
                }

                resultDt.Rows.Add(new object[] {0, nv.ID.ToString(),
                    nv.GetPropertyToInteger(currDeviceType, "ParentId"),
                    nv.GetPropertyToString(currDeviceType, "Name"),
                    nv.GetPropertyToString(currDeviceType, "Order"),
                    nv.GetPropertyToString(currDeviceType, "LinkUrl"),
                    -1 });

                List<IDataType> typeList;
                // A '*' anywhere in the merged list, for example "1,*", selects every top-level
                // type (ParentId=-1) of the navigate instead of only the listed IDs.
                if (dr["TypeIds"].ToString().Contains("*"))//允许查询全部
                {
                    typeList = nv.TypeCollection.ChildrensByObject(currDeviceType, "NavigateId=" + nv.ID + " and ParentId=-1", string.Empty, 0, 0);
                }
                else
                {
                    // Rejoining drops empty items, so "1,,2," becomes "1,2" before the list check
                    // and before the value goes into the in (...) filter.
                    string typeIds = string.Join(",", dr["TypeIds"].ToString().Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries));
                    if (!IsSafeIdList(typeIds))
                    {
                        return APIMethod.dtResult("-1007", "【ID列表】参数错误");
                    }
                    typeList = nv.TypeCollection.ChildrensByObject(currDeviceType, "NavigateId=" + nv.ID +
                        " and ParentId=-1 and Id in (" + typeIds + ")", string.Empty, 0, 0);
                }

                // Type rows take their own ParentId, name and link for the device, a fixed Order
                // of -1, and the NavigateId of the type.
                foreach (IDataType type in typeList)
                {
                    resultDt.Rows.Add(new object[] {1, type.ID.ToString(), type.ParentId,
                        type.GetPropertyToString(currDeviceType, "Name"),
                        -1, type.GetPropertyToString(currDeviceType, "LinkUrl"), type.NavigateId.ToString() });
                }
            }
            #endregion 调整从栏目开始继续查询类别的数据

            resultDt.AcceptChanges();
            // The data-returning methods of this class all wrap their table under the name
            // "Result" with ReturnTable.
            return APIMethod.ReturnTable(resultDt, "Result");
        }

        /// <summary>
        /// 获取整站栏目名称
        /// </summary>
        /// <param name="deviceType">设备类型0全部 1电脑 2手机 3微信 4APP</param>
        /// <param name="timestamp">请求时间戳 格式yyyy-MM-dd HH:mm:ss</param>
        /// <param name="sign">签名 = string.Format("{deviceType}{timestamp}");</param>
        [WebMethod]
        public System.Data.DataTable GetAllNavigateName(int deviceType, string timestamp, string sign)
        {
            #region 验证:时间戳有效性，签名正确性，参数正确性

            try
            {
                // 时间戳有效性
                DateTime clientTime = DateTime.Parse(timestamp);
                // Same fifteen-minute window as above: a stale timestamp returns -1001 and an
                // unparsable one returns -1005.
                if (clientTime.AddMinutes(15) < DateTime.Now)
                {
                    return APIMethod.dtResult("-1001", "签名错误");
                }
            }
            catch
            {
                return APIMethod.dtResult("-1005", "时间格式错误,格式:yyyy-MM-dd HH:mm:ss");
            }

            // 签名正确性
            if (!SitePublicFunction.CheckSign(sign, SitePublicFunction.PublicKey, new string[] { deviceType.ToString(), timestamp }))
            {
                // Only deviceType and timestamp are signed, since the method takes no other input.
                return APIMethod.dtResult("-1001", "签名错误");
            }

            #endregion 验证:时间戳有效性，签名正确性，参数正确性

            // Unlike GetNaviTypeNames, this method does not range-check deviceType. Any value,
            // including 0, is cast to the enum and passed to the collection query.
            SitePublicEnum.DeviceDataType currDeviceType = (SitePublicEnum.DeviceDataType)deviceType;

            // The navigate collection is queried with empty filter and order strings.
            // NavigateDataToTable then keeps only the Id, ParentId and Name columns for each
            // navigate.
            List<Navigate.Public.Navigate> rootList = NavigateCollection.Create().ChildrensByObject(currDeviceType, string.Empty, string.Empty, 0, 0);
            DataTable dtResult = APIMethod.NavigateDataToTable<Navigate.Public.Navigate>(
                currDeviceType, rootList, new string[] { "Id", "ParentId", "Name" });

            return APIMethod.ReturnTable(dtResult, "Result");
        }

        #endregion 栏目及类别接口

        #region 同步类别接口

        /// <summary>
        /// 获取类别类表
        /// </summary>
        /// <param name="tableId">数据表ID</param>
        /// <param name="navigateId">栏目ID|分隔符</param>
        /// <param name="alreadyIds">客户端已经获取的ID列表,多个用逗号分割开,不能为null</param>
        /// <param name="timestamp">请求时间戳 格式yyyy-MM-dd HH:mm:ss</param>
        /// <param name="sign">签名 = string.Format("{tableId}{navigateId}{alreadyIds}{timestamp}");</param>
        [WebMethod]
        public System.Data.DataTable GetTableType(int tableId, string navigateId, string alreadyIds, string timestamp, string sign)
        {
            // dtResult stays null until the query runs. Each earlier failure returns its own coded
            // table instead.
            System.Data.DataTable dtResult = null;

            #region 验证:时间戳有效性，签名正确性，参数正确性

            try
            {
                // 时间戳有效性
                DateTime clientTime = DateTime.Parse(timestamp);
                if (clientTime.AddMinutes(15) < DateTime.Now)
                {
                    return APIMethod.dtResult("-1001", "签名错误");
                }
            }
            catch
            {
                return APIMethod.dtResult("-1005", "时间格式错误,格式:yyyy-MM-dd HH:mm:ss");
            }

            // 签名正确性
            if (!SitePublicFunction.CheckSign(sign, SitePublicFunction.PublicKey, new string[] { tableId.ToString(), navigateId, alreadyIds, timestamp }))
            {
                return APIMethod.dtResult("-1001", "签名错误");
            }

            Navigate.Base.Table table = Navigate.Base.Table.Create(tableId);
            // tableId must name an existing table. When the created Table has an ID below 1, the
            // call returns -1007 before any list is checked.
            if (table.ID < 1)
            {
                return APIMethod.dtResult("-1007", "参数错误");
            }

            // Both lists are placed unquoted into the SQL condition, so both must pass
            // IsSafeIdList. Null and blank values pass and are handled when the condition is
            // built.
            if (!IsSafeIdList(navigateId) || !IsSafeIdList(alreadyIds))
            {
                return APIMethod.dtResult("-1007", "参数错误");
            }

            #endregion 验证:时间戳有效性，签名正确性，参数正确性

            // The database factory opens only after every check has passed. Both the error path
            // and the success path below close it.
            DBFactory dbFactory = DBFactory.Create(false);

            // Builds the filter from the two lists. For example, alreadyIds "1,2" and navigateId
            // "3" give "Id not in (1,2) and NavigateId in (3)". A blank alreadyIds starts the
            // filter with "1=1". A blank navigateId appends " and 1=0", which matches no row, so
            // no navigate means no types.
            string condition = (alreadyIds ?? string.Empty).Trim().Length == 0 ? "1=1" : "Id not in (" + alreadyIds + ")";
            condition += (navigateId ?? string.Empty).Trim().Length == 0 ? " and 1=0" : " and NavigateId in (" + navigateId + ")";

            try
            {
                dtResult = dbFactory.Factory.Open(table.Name, null, condition, string.Empty, 0, 0);
            }
            catch (Exception er)
            {
                // On a query exception the factory is closed with true, the error is recorded, and
                // its message is returned with code -1100. The success path closes with false
                // instead.
                dbFactory.CloseFactory(true);
                SitePublicFunction.RecordError(er);
                return APIMethod.dtResult("-1100", er.Message);
            }
            dbFactory.CloseFactory(false);

            return APIMethod.ReturnTable(dtResult, "Result");
        }

        #endregion 同步类别接口

        #region 获取内容接口

        /// <summary>
        /// 获取栏目主表数据
        /// </summary>
        /// <param name="tableId">数据表ID</param>
        /// <param name="isFlag">是否是下级栏目</param>
        /// <param name="alreadyIds">客户端已经获取的ID列表,多个用逗号分割开,不能为null</param>
        /// <param name="timestamp">请求时间戳 格式yyyy-MM-dd HH:mm:ss</param>
        /// <param name="sign">签名 = string.Format("{tableId}{isFlag}{alreadyIds}{timestamp}");</param>
        [WebMethod]
        public System.Data.DataTable GetNavigate(int tableId, bool isFlag, string alreadyIds, string timestamp, string sign)
        {
            System.Data.DataTable dtResult = null;

            #region 验证:时间戳有效性，签名正确性，参数正确性

            try
            {
                // 时间戳有效性
                DateTime clientTime = DateTime.Parse(timestamp);
                if (clientTime.AddMinutes(15) < DateTime.Now)
                {
                    return APIMethod.dtResult("-1001", "签名错误");
                }
            }
            catch
            {
                return APIMethod.dtResult("-1005", "时间格式错误,格式:yyyy-MM-dd HH:mm:ss");
            }

            // 签名正确性
            if (!SitePublicFunction.CheckSign(sign, SitePublicFunction.PublicKey, new string[] { tableId.ToString(), isFlag.ToString(), alreadyIds, timestamp }))
            {
                // A bool is signed as its text "True" or "False". The client below signs with
                // true.ToString(), which gives "True".
                return APIMethod.dtResult("-1001", "签名错误");
            }

            Navigate.Base.Table table = Navigate.Base.Table.Create(tableId);
            if (table.ID < 1)
            {
                return APIMethod.dtResult("-1007", "参数错误");
            }

            // Only alreadyIds reaches the SQL text here, so it is the only list checked.
            if (!IsSafeIdList(alreadyIds))
            {
                return APIMethod.dtResult("-1007", "参数错误");
            }

            #endregion 验证:时间戳有效性，签名正确性，参数正确性

            DBFactory dbFactory = DBFactory.Create(false);

            try
            {
                // Returns every row of the table except the IDs in alreadyIds. For example, "4,7"
                // gives "Id not in (4,7)". A null or blank list returns all rows.
                dtResult = dbFactory.Factory.Open(table.Name, null, (alreadyIds ?? string.Empty).Trim().Length == 0 ? "1=1" : "Id not in (" + alreadyIds + ")", string.Empty, 0, 0);
            }
            catch (Exception er)
            {
                dbFactory.CloseFactory(true);
                SitePublicFunction.RecordError(er);
                return APIMethod.dtResult("-1100", er.Message);
            }
            dbFactory.CloseFactory(false);

            return APIMethod.ReturnTable(dtResult, "Result");
        }

        /// <summary>
        /// 获取内容主表数据
        /// </summary>
        /// <param name="tableId">数据表ID</param>
        /// <param name="isFlag">是否是下级栏目</param>
        /// <param name="typeIds">允许查询的类别列表IDs</param>
        /// <param name="timestamp">请求时间戳 格式yyyy-MM-dd HH:mm:ss</param>
        /// <param name="sign">签名 = string.Format("{tableId}{isFlag}{typeIds}{timestamp}");</param>
        [WebMethod]
        public System.Data.DataTable GetContent(int tableId, bool isFlag, string typeIds, string timestamp, string sign)
        {
            System.Data.DataTable dtResult = null;

            #region 验证:时间戳有效性，签名正确性，参数正确性

            try
            {
                // 时间戳有效性
                DateTime clientTime = DateTime.Parse(timestamp);
                if (clientTime.AddMinutes(15) < DateTime.Now)
                {
                    return APIMethod.dtResult("-1001", "签名错误");
                }
            }
            catch
            {
                return APIMethod.dtResult("-1005", "时间格式错误,格式:yyyy-MM-dd HH:mm:ss");
            }

            // 签名正确性
            if (!SitePublicFunction.CheckSign(sign, SitePublicFunction.PublicKey, new string[] { tableId.ToString(), isFlag.ToString(), typeIds, timestamp }))
            {
                // The signed values are tableId, isFlag as text, typeIds and timestamp, in that
                // order.
                return APIMethod.dtResult("-1001", "签名错误");
            }

            Navigate.Base.Table table = Navigate.Base.Table.Create(tableId);
            if (table.ID < 1)
            {
                return APIMethod.dtResult("-1007", "参数错误");
            }

            if (!IsSafeIdList(typeIds))
            {
                return APIMethod.dtResult("-1007", "参数错误");
            }

            // Finds the extend table paired with the content table. The table is looked up again
            // by name to get its ID, TableRelation maps that ID to the extend table's ID, and that
            // ID is turned back into a name.
            string extendTableName = Navigate.Base.Table.Create(TableRelation.GetExtendTable(Navigate.Base.Table.Create(table.Name).ID)).Name;

            DBFactory dbFactory = DBFactory.Create(false);

            try
            {
                // Selects master rows referenced by any extend row whose TypeId is in typeIds.
                // Because of the subquery, a content row linked to several listed types is still
                // returned once.
                dtResult = dbFactory.Factory.Open(table.Name, null, "Id in (select MasterId from " + extendTableName
                    + " where TypeId in (" + typeIds + ") )  ", string.Empty, 0, 0);
            }
            catch (Exception er)
            {
                dbFactory.CloseFactory(true);
                SitePublicFunction.RecordError(er);
                return APIMethod.dtResult("-1100", er.Message);
            }
            dbFactory.CloseFactory(false);

            return APIMethod.ReturnTable(dtResult, "Result");

            #endregion 验证:时间戳有效性，签名正确性，参数正确性
        }

        /// <summary>
        /// 获取扩展表数据
        /// </summary>
        /// <param name="tableId">数据表ID,主表或扩展表ID</param>
        /// <param name="masterIds">主表数据ID列表</param>
        /// <param name="timestamp">请求时间戳 格式yyyy-MM-dd HH:mm:ss</param>
        /// <param name="sign">签名 = string.Format("{tableId}{masterIds}{timestamp}");</param>
        [WebMethod]
        public System.Data.DataTable GetExtendTableContent(int tableId, string masterIds, string timestamp, string sign)
        {
            System.Data.DataTable dtResult = null;

            #region 验证:时间戳有效性，签名正确性，参数正确性

            try
            {
                // 时间戳有效性
                DateTime clientTime = DateTime.Parse(timestamp);
                if (clientTime.AddMinutes(15) < DateTime.Now)
                {
                    return APIMethod.dtResult("-1001", "签名错误");
                }
            }
            catch
            {
                return APIMethod.dtResult("-1005", "时间格式错误,格式:yyyy-MM-dd HH:mm:ss");
            }

            // 签名正确性
            if (!SitePublicFunction.CheckSign(sign, SitePublicFunction.PublicKey, new string[] { tableId.ToString(), masterIds, timestamp }))
            {
                return APIMethod.dtResult("-1001", "签名错误");
            }

            Navigate.Base.Table table = Navigate.Base.Table.Create(tableId);
            if (table.ID < 1)
            {
                return APIMethod.dtResult("-1007", "参数错误");
            }

            if (!IsSafeIdList(masterIds))
            {
                return APIMethod.dtResult("-1007", "参数错误");
            }

            #endregion 验证:时间戳有效性，签名正确性，参数正确性

            DBFactory dbFactory = DBFactory.Create(false);

            try
            {
                // The filter uses MasterId, so tableId must be a table whose rows carry MasterId.
                // The sync code below always passes extend table IDs here.
                dtResult = dbFactory.Factory.Open(table.Name, null, "MasterId in (" + masterIds + ")", string.Empty, 0, 0);
            }
            catch (Exception er)
            {
                dbFactory.CloseFactory(true);
                SitePublicFunction.RecordError(er);
                return APIMethod.dtResult("-1100", er.Message);
            }
            dbFactory.CloseFactory(false);

            return APIMethod.ReturnTable(dtResult, "Result");
        }

        /// <summary>
        /// 获取存在的扩展表数据
        /// </summary>
        /// <param name="tableId">数据表ID,主表ID</param>
        /// <param name="masterIds">主表数据ID列表</param>
        /// <param name="timestamp">请求时间戳 格式yyyy-MM-dd HH:mm:ss</param>
        /// <param name="sign">签名 = string.Format("{tableId}{masterIds}{timestamp}");</param>
        [WebMethod]
        public System.Data.DataTable GetExistExtendTableContent(int tableId, string masterIds, string timestamp, string sign)
        {
            System.Data.DataTable dtResult = null;

            #region 验证:时间戳有效性，签名正确性，参数正确性

            try
            {
                // 时间戳有效性
                DateTime clientTime = DateTime.Parse(timestamp);
                if (clientTime.AddMinutes(15) < DateTime.Now)
                {
                    return APIMethod.dtResult("-1001", "签名错误");
                }
            }
            catch
            {
                return APIMethod.dtResult("-1005", "时间格式错误,格式:yyyy-MM-dd HH:mm:ss");
            }

            // 签名正确性
            if (!SitePublicFunction.CheckSign(sign, SitePublicFunction.PublicKey, new string[] { tableId.ToString(), masterIds, timestamp }))
            {
                return APIMethod.dtResult("-1001", "签名错误");
            }

            Navigate.Base.Table table = Navigate.Base.Table.Create(tableId);
            if (table.ID < 1)
            {
                return APIMethod.dtResult("-1007", "参数错误");
            }

            if (!IsSafeIdList(masterIds))
            {
                return APIMethod.dtResult("-1007", "参数错误");
            }

            #endregion 验证:时间戳有效性，签名正确性，参数正确性

            DBFactory dbFactory = DBFactory.Create(false);

            try
            {
                // Runs the same MasterId filter as GetExtendTableContent. The client calls this
                // name when it fills in extend rows for items it already has, and it skips rows
                // that already exist locally.
                dtResult = dbFactory.Factory.Open(table.Name, null, "MasterId  in (" + masterIds + ")", string.Empty, 0, 0);
            }
            catch (Exception er)
            {
                dbFactory.CloseFactory(true);
                SitePublicFunction.RecordError(er);
                return APIMethod.dtResult("-1100", er.Message);
            }
            dbFactory.CloseFactory(false);

            return APIMethod.ReturnTable(dtResult, "Result");
        }

        /// <summary>
        /// 获取其他表数据
        /// </summary>
        /// <param name="tableId">数据表ID</param>
        /// <param name="relField">获取其他表的关系字段</param>
        /// <param name="getids">获取数据的ID列表</param>
        /// <param name="timestamp">请求时间戳 格式yyyy-MM-dd HH:mm:ss</param>
        /// <param name="sign">签名 = string.Format("{tableId}{relField}{getids}{timestamp}");</param>
        [WebMethod]
        public System.Data.DataTable GetOtherTableContent(int tableId, string relField, string getids, string timestamp, string sign)
        {
            System.Data.DataTable dtResult = null;

            #region 验证:时间戳有效性，签名正确性，参数正确性

            try
            {
                // 时间戳有效性
                DateTime clientTime = DateTime.Parse(timestamp);
                if (clientTime.AddMinutes(15) < DateTime.Now)
                {
                    return APIMethod.dtResult("-1001", "签名错误");
                }
            }
            catch
            {
                return APIMethod.dtResult("-1005", "时间格式错误,格式:yyyy-MM-dd HH:mm:ss");
            }

            // 签名正确性
            if (!SitePublicFunction.CheckSign(sign, SitePublicFunction.PublicKey, new string[] { tableId.ToString(), relField, getids, timestamp }))
            {
                return APIMethod.dtResult("-1001", "签名错误");
            }

            Navigate.Base.Table table = Navigate.Base.Table.Create(tableId);
            if (table.ID < 1)
            {
                return APIMethod.dtResult("-1007", "参数错误");
            }

            // relField goes unquoted before the list, so it must be a bare word. getids may mix
            // numbers and single-quoted strings. For example, relField "OrderNumber" with
            // "'A1','B2'" gives "OrderNumber in ('A1','B2')".
            if (!IsSafeFieldName(relField) || !IsSafeValueList(getids))
            {
                return APIMethod.dtResult("-1007", "参数错误");
            }

            #endregion 验证:时间戳有效性，签名正确性，参数正确性

            DBFactory dbFactory = DBFactory.Create(false);


            try
            {
                dtResult = dbFactory.Factory.Open(table.Name, null, relField + " in (" + getids + ")", string.Empty, 0, 0);
            }
            catch (Exception er)
            {
                dbFactory.CloseFactory(true);
                SitePublicFunction.RecordError(er);
                return APIMethod.dtResult("-1100", er.Message);
            }
            dbFactory.CloseFactory(false);

            return APIMethod.ReturnTable(dtResult, "Result");
        }

        #endregion 获取内容接口

        #region 检测，同步接口

        /// <summary>
        /// 获取自定义字段信息
        /// </summary>
        [WebMethod]
        public DataTable GetCurstomerField(string timestamp, string sign)
        {
            DataTable dt = null;
            DBFactory dbFactory;

            #region 验证:签名正确性

            try
            {
                // Same timestamp window and codes as the other signed methods. Only the timestamp
                // itself is signed here.
                DateTime clientTime = DateTime.Parse(timestamp);
                if (clientTime.AddMinutes(15) < DateTime.Now)
                {
                    return APIMethod.dtResult("-1001", "签名错误");
                }
            }
            catch
            {
                return APIMethod.dtResult("-1005", "时间格式错误,格式:yyyy-MM-dd HH:mm:ss");
            }

            // 签名正确性
            if (!SitePublicFunction.CheckSign(sign, SitePublicFunction.PublicKey, new string[] { timestamp }))
            {
                return APIMethod.dtResult("-1001", "签名错误");
            }

            // A table cached under this key is returned without opening the database. The lookup
            // comes after the signature check, so even a cached answer needs a valid request.
            dt = CacheData.Get<DataTable>("APITorneniaUpdate.GetCurstomerField");
            if (dt != null)
            {
                return APIMethod.ReturnTable(dt, "Result");
            }

            #endregion 验证:时间戳有效性，签名正确性，参数正确性

            dbFactory = DBFactory.Create(false);

            try
            {
                // Reads the column definitions whose isSystem is null or 0. UpdateFields, on the
                // client side of this class, adds columns from rows of this shape to extend
                // tables.
                dt = dbFactory.Factory.Open("T_TableColumns", null, "isSystem is null or isSystem=0", string.Empty, 0, 0);
            }
            catch (Exception er)
            {
                dbFactory.CloseFactory(true);
                SitePublicFunction.RecordError(er);
                return APIMethod.dtResult("-1100", er.Message);
            }
            dbFactory.CloseFactory(false);

            // An empty result is reported as -1100 with a no-data message rather than as an empty
            // table.
            if (dt == null || dt.Rows.Count == 0)
            {
                return APIMethod.dtResult("-1100", "无数据");
            }

            return APIMethod.ReturnTable(dt, "Result");
        }

        /// <summary>
        /// 版本一致性检测
        /// </summary>
        /// <param name="siteVersion">站点端的版本</param>
        [WebMethod]
        public DataTable CheckUpdateVersion(int siteVersion, string timestamp, string sign)
        {
            #region 验证:时间戳有效性，签名正确性，参数正确性

            try
            {
                DateTime clientTime = DateTime.Parse(timestamp);
                if (clientTime.AddMinutes(15) < DateTime.Now)
                {
                    return APIMethod.dtResult("-1001", "签名错误");
                }
            }

            catch
            {
                return APIMethod.dtResult("-1005", "时间格式错误,格式:yyyy-MM-dd HH:mm:ss");
            }

            // 签名正确性
            if (!SitePublicFunction.CheckSign(sign, SitePublicFunction.PublicKey, new string[] { siteVersion + timestamp }))
            {
                // The single signed part is siteVersion concatenated with the timestamp text. For
                // example, version 12 gives "12" followed by the timestamp. GetCheckUpdateVersion
                // signs the same concatenation with the public key appended.
                return APIMethod.dtResult("-1001", "签名错误");
            }

            #endregion 验证:时间戳有效性，签名正确性，参数正确性

            // The comparison is against SitePublicValue.CurrentVersion. "2" means the versions are
            // equal and "1" means they differ. GetCheckUpdateVersion accepts only "2".
            int serverVersion = SitePublicValue.CurrentVersion;

            if (serverVersion == siteVersion)
            {
                return APIMethod.dtResult("2", "站点版本与服务器版本匹配。");
            }

            return APIMethod.dtResult("1", "站点版本（" + siteVersion + "）与服务器版本(" + serverVersion + ")不匹配");
        }

        /// <summary>
        /// 开启数据同步操作，返回处理的进程
        /// </summary>
        /// <returns>状态：-1,获取行业接口服务失败 -2,同步字段失败  -3,同步类别失败 -4,同步内容失败 -5,同步站点信息失败</returns>
        [WebMethod]
        public DataTable UpdateDataVersion(long siteId, long ownerId, string updateToVersion, string timestamp, string sign)
        {
            // Every call is logged with its raw parameters before any check runs.
            RuntimeLog.Write.Info("#Update -->UpdateDataVersion 开始 -->> 传入参数>>siteId:" + siteId + ",ownerId:" + ownerId + ",updateToVersion:" + updateToVersion + ",timestamp:" + timestamp + ",sign:" + sign);


            //检查站点ID是否正确
            if (SitePublicValue.SiteId != siteId)
            {
                // The site ID check comes before the timestamp and signature checks, so a wrong
                // siteId returns -1006 whatever the other parameters hold.
                return APIMethod.dtResult("-1006", "站点ID不正确");
            }

            #region 验证:时间戳有效性，签名正确性，参数正确性

            try
            {
                DateTime clientTime = DateTime.Parse(timestamp);
                if (clientTime.AddMinutes(15) < DateTime.Now)
                {
                    return APIMethod.dtResult("-1001", "签名错误");
                }
            }

            catch
            {
                return APIMethod.dtResult("-1005", "时间格式不正确");
            }

            // 签名正确性
            if (!SitePublicFunction.CheckSign(sign, SitePublicFunction.PublicKey, new string[] { siteId.ToString(), ownerId.ToString(), updateToVersion, timestamp }))
            {
                return APIMethod.dtResult("-1001", "签名错误");
            }
            #endregion 验证:时间戳有效性，签名正确性，参数正确性

            // Status 0 blocks a start. The worker sets status 1 when it starts, 2 on success, and
            // -2 on failure or cancel. CancelUpdateDataVersion sets -3.
            if (SitePublicValue.SiteUpdateStatus == 0)
            {
                return APIMethod.dtResult("-1011", "正在升级数据库中");
            }

            // The lock makes the busy test and the thread start a single step, so two concurrent
            // calls cannot both start a worker. A run counts as busy while _isUpdateFinish is
            // false or the previous thread is still alive.
            lock (_updateLock)
            {
                //升级过程中
                if (!_isUpdateFinish || (_updateThread != null && _updateThread.IsAlive))
                {
                    return APIMethod.dtResult("2", "升级进行中");
                }

                _ownerId = ownerId;
                // updateToVersion must contain a comma. Its second comma-separated part is parsed
                // as the target version: "3,12" gives 12, and a non-numeric part gives 0. Without
                // a comma the index throws.
                _updateToVersion = _Convert.StrToInt(updateToVersion.Split(',')[1], 0);

                // _isUpdateFinish is cleared here, inside the lock and before the thread starts. A
                // second call made before UpdateData begins therefore already sees a run in
                // progress.
                _isUpdateFinish = false;
                _updateThread = new Thread(new ThreadStart(UpdateData));
                // A background thread does not keep the process alive, so the sync stops wherever
                // it is when the application shuts down.
                _updateThread.IsBackground = true;
                _updateThread.Start();
            }

            RuntimeLog.Write.Info("#Update -->UpdateDataVersion 已启动同步线程");
            // Returns "1" as soon as the thread has started. The outcome must then be polled
            // through GetUpdateProgress.
            return APIMethod.dtResult("1", "成功");
        }

        /// <summary>
        /// 获得更新进度
        /// </summary>
        [WebMethod]
        public DataTable GetUpdateProgress()
        {
            // This method takes no timestamp or signature. Negative statuses are tested from the
            // most specific to the least. -2 reports the worker's message when one is set. Any
            // other negative value, such as -3 after a cancel, reports a generic site failure.
            if (SitePublicValue.SiteUpdateStatus == 0)
            {
                RuntimeLog.Write.Info("#Update -->GetUpdateProgress 正在升级数据库中");
                return APIMethod.dtResult("-1011", "正在升级数据库中");
            }
            if (SitePublicValue.SiteUpdateStatus == -1)
            {
                RuntimeLog.Write.Info("#Update -->GetUpdateProgress 升级数据库失败");
                return APIMethod.dtResult("-1012", "升级数据库失败!");
            }
            if (SitePublicValue.SiteUpdateStatus == -2)
            {
                RuntimeLog.Write.Info("#Update -->GetUpdateProgress 升级行业数据失败");
                return APIMethod.dtResult("-1012", string.IsNullOrEmpty(_updateErrorMsg) ? "升级行业数据失败" : _updateErrorMsg);
            }
            if (SitePublicValue.SiteUpdateStatus < 0)
            {
                RuntimeLog.Write.Info("#Update -->GetUpdateProgress 升级站点数据失败");
                return APIMethod.dtResult("-1012", "升级站点数据失败!");
            }

            // A finished run with no negative status is marked 2. The reply then depends only on
            // whether _updateErrorMsg is empty.
            if (_isUpdateFinish)
            {
                SitePublicValue.SiteUpdateStatus = 2;
                if (string.IsNullOrEmpty(_updateErrorMsg))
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
                // Progress is reported as a fraction of 15 steps. For example, _updateProcess 5
                // gives 0.333... and 15 gives 1. The same value is logged and returned.
                string pro = (_updateProcess / 15.00).ToString();
                RuntimeLog.Write.Info("#Update -->GetUpdateProgress 当前进度:" + pro);
                return APIMethod.dtResult("2", (_updateProcess / 15.00).ToString());
            }
        }

        /// <summary>
        /// 取消更新
        /// </summary>
        /// <returns></returns>
        [WebMethod]
        public DataTable CancelUpdateDataVersion(string timestamp, string sign)
        {
            #region 验证:时间戳有效性，签名正确性

            try
            {
                DateTime clientTime = DateTime.Parse(timestamp);
                if (clientTime.AddMinutes(15) < DateTime.Now)
                {
                    return APIMethod.dtResult("-1001", "签名错误");
                }
            }

            catch
            {
                return APIMethod.dtResult("-1005", "时间格式不正确");
            }

            // 签名正确性
            if (!SitePublicFunction.CheckSign(sign, SitePublicFunction.PublicKey, new string[] { timestamp }))
            {
                return APIMethod.dtResult("-1001", "签名错误");
            }
            #endregion 验证:时间戳有效性，签名正确性

            // Only flags are set here. The worker reads _isCancelUpdate at its check points and
            // stops at the next one. Because _isUpdateFinish is set at once, GetUpdateProgress
            // stops reporting progress, while UpdateDataVersion still refuses a new run as long as
            // the old thread is alive.
            _isCancelUpdate = true;
            _isUpdateFinish = true;

            RuntimeLog.Write.Info("#Update -->CancelUpdateDataVersion 取消升级，已有进度:" + (_updateProcess / 15.00).ToString());

            // -3 holds until the worker reaches its cancel or end label, which overwrites it with
            // -2.
            SitePublicValue.SiteUpdateStatus = -3;
            return APIMethod.dtResult("1", "成功");
        }

        #endregion
        #endregion 接口

        #region 同步核心代码

        /// <summary>
        /// 当前守护线程进行
        /// </summary>
        private static Thread _updateThread = null;
        /// <summary>
        /// Guards only the busy test and thread start in UpdateDataVersion. The other static fields
        /// are read and written without it, from request threads and the worker alike.
        /// </summary>
        private static readonly object _updateLock = new object();
        /// <summary>
        /// 升级进度
        /// </summary>
        private static int _updateProcess = 0;
        /// <summary>
        /// Starts true so that the first UpdateDataVersion call can start a run. UpdateData sets it
        /// true again at FinishDot, and CancelUpdateDataVersion sets it true at once.
        /// </summary>
        private static bool _isUpdateFinish = true;
        /// <summary>
        /// Holds the message left by the worker's steps. Once a run has finished, GetUpdateProgress
        /// reads any non-empty value as failure.
        /// </summary>
        private static string _updateErrorMsg = string.Empty;
        /// <summary>
        /// 是否取消升级
        /// </summary>
        public static bool _isCancelUpdate = false;
        /// <summary>
        /// 升级从哪下载数据
        /// </summary>
        private static string _updateFromDomain = string.Empty;
        /// <summary>
        /// Set by UpdateDataVersion before the thread starts, and read by UpdateData when it saves
        /// the new version number.
        /// </summary>
        private static long _ownerId = -1;
        /// <summary>
        /// The parsed second part of updateToVersion, passed to Colud_Save_SiteFunctionVersion only
        /// after every sync step has succeeded.
        /// </summary>
        private static int _updateToVersion = -1;

        /// <summary>
        /// 同步文件存储地址
        /// </summary>
        private static string _cachePath = AppDomain.CurrentDomain.BaseDirectory + "Config\\DownLoadImages.txt";
        /// <summary>
        /// 下载文件线程
        /// </summary>
        private static Thread _downLoadFile = null;
        /// <summary>
        /// 是否正在下载文件
        /// </summary>
        private static bool _downLoadRuning = false;
        /// <summary>
        /// 同步数据 守护线程
        /// </summary>
        private void UpdateData()
        {
            // Resets the shared state at the start of each run: status 1, cancel cleared, progress
            // 0 and message empty. Progress then rises through the fixed points 2, 4 and 5, and
            // after that per navigate type up to 15.
            _isUpdateFinish = false;
            SitePublicValue.SiteUpdateStatus = 1;
            // The remote base address depends on the run-environment prefix. GetService, DownFile
            // and DoDown all build their URLs from this field.
            _updateFromDomain = "http://5." + SitePublicValue.RunEnvironmentUrlPrefix + "industry.service.example";
            RuntimeLog.Write.Info("#Update -->更新路径:" + _updateFromDomain);
            _isCancelUpdate = false;
            _updateProcess = 0;
            _updateErrorMsg = string.Empty;
            int index = 0;
            RuntimeLog.Write.Info("#Update -->同步线程 >> 获取行业站点服务");
            // GetService makes up to three attempts with a one-second pause before each one. A
            // lookup that fails completely therefore takes at least three seconds.
            CommonWebService service = GetService();

            //获取远程接口服务
            if (service == null)
            {
                _updateErrorMsg = "获取行业接口服务失败";
                // With no service, progress is set to 15 before the jump, so GetUpdateProgress
                // stops showing a partial value.
                _updateProcess = 15;
                _updateErrorMsg = "获取行业接口服务失败";
                RuntimeLog.Write.Info("#Update -->同步线程 >> " + _updateErrorMsg);
                goto EndDot;
            }

            string erMsg = string.Empty;
            // The remote version must equal this site's CurrentVersion. Any other reply ends the
            // run. The detailed reason is only logged; _updateErrorMsg receives a fixed text.
            if (!GetCheckUpdateVersion(service, SitePublicValue.CurrentVersion, out erMsg))
            {
                RuntimeLog.Write.Info("#Update -->同步线程 >> 检测站点和服务器版本时失败，原因:" + erMsg);
                _updateErrorMsg = "站点文件版本过低";
                goto EndDot;
            }
            _updateProcess = 2;

            #region 更新字段表

            //调整同步字段表
            RuntimeLog.Write.Info("#Update -->同步线程 >> 开始同步字段");
            // Fields are synced first because later inserts name every remote column, so those
            // columns must already exist in the local extend tables.
            if (!UpdateFields(service, out erMsg))
            {
                RuntimeLog.Write.Info("#Update -->同步线程 >> 同步字段失败，原因:" + erMsg);
                _updateErrorMsg = erMsg;
                goto EndDot;
            }
            RuntimeLog.Write.Info("#Update -->同步线程 >> 同步字段完成");

            RuntimeLog.Write.Info("#Update -->同步线程 >> 开始刷新视图");
            // Views are rebuilt after columns may have been added. An exception during the rebuild
            // closes the factory with true and ends the run with a fixed message.
            DBFactory dbFactory = DBFactory.Create(true);
            try
            {
                if (!SiteRefreshView.RefreshAllViews(SitePublicValue.CurrentVersion, out  erMsg))
                {
                    RuntimeLog.Write.Info("#Update -->同步线程 >> 刷新视图失败，原因:" + erMsg);
                    _updateErrorMsg = erMsg;
                    goto EndDot;
                }
            }
            catch (Exception ex)
            {
                dbFactory.CloseFactory(true);
                RuntimeLog.Write.Error("刷新视图失败", ex);
                _updateErrorMsg = "重建视图失败";
                goto EndDot;
            }
            dbFactory.CloseFactory(false);
            RuntimeLog.Write.Info("#Update -->同步线程 >> 刷新视图完成");


            #endregion 更新字段表

            // The field and view steps count as progress 4 of 15.
            _updateProcess = 4;
            // CacheData is cleared between the field step and the navigate step, and again at
            // FinishDot.
            CacheData.Clear();

            #region 更新栏目表

            RuntimeLog.Write.Info("#Update -->同步线程 >> 开始同步栏目");
            // insertNavigates receives the IDs of the navigates the remote returned in this run.
            // It stays empty when none were new, and UpdateTypes later passes it as the navigate
            // filter.
            string insertNavigates = string.Empty;
            // UpdateTypes replaces insertTypeIds for each navigate type and hands it on to
            // UpdateContents. UpdateContents does nothing when the list is empty, so content is
            // fetched only for the types returned in the same iteration.
            StringBuilder insertTypeIds = new StringBuilder();
            // The helpers write straight into _updateErrorMsg through their out parameter, so even
            // a successful step can leave a text there. The final success path clears it before
            // finishing.
            if (!UpdateNavigates(service, out insertNavigates, out _updateErrorMsg))
            {
                RuntimeLog.Write.Info("#Update -->同步线程 >> 同步栏目失败，原因:" + _updateErrorMsg);
                goto EndDot;
            }
            // Runs after UpdateNavigates and adds the extend rows missing for every local
            // navigate, including navigates that existed before this run.
            if (!UpdateNavigateExtend(service, out _updateErrorMsg))
            {
                RuntimeLog.Write.Info("#Update -->同步线程 >> 同步补全栏目扩展数据失败，原因:" + _updateErrorMsg);
                goto EndDot;
            }
            RuntimeLog.Write.Info("#Update -->同步线程 >> 同步栏目完成");
            _updateProcess = 5;


            int process = 0;
            #region 更新栏目类型和内容

            RuntimeLog.Write.Info("#Update -->同步线程 >> 开始同步栏目类别和内容");
            List<NavigateType> naviTypes = NavigateType.AllTypes();
            // Spreads the remaining 10 of the 15 progress points over the navigate types. With 4
            // types each one is worth 2.5, so after the second type progress is 5 + (int)5.0 = 10,
            // and after the third it is 5 + (int)7.5 = 12.
            double preValue = (15 - _updateProcess) / (double)naviTypes.Count;
            foreach (NavigateType type in naviTypes)
            {
                // process counts every type, including those skipped just below, so progress still
                // advances past types without a type table.
                process++;
                // Types with an ID below 1 or with no type table name are skipped without any
                // remote call.
                if (type.ID < 1 || string.IsNullOrEmpty(type.TypeTable))
                {
                    continue;
                }

                // Cancel is tested before the type step, after it and after the content step. Each
                // hit jumps to CancelDot.
                if (_isCancelUpdate)//已经手动取消
                {
                    goto CancelDot;
                }
                #region 同步栏目类型

                RuntimeLog.Write.Info("#Update -->同步线程 >> 同步栏目类型 '" + type.Name + "' 类别开始");

                // The type table is resolved by name to its ID. UpdateTypes returns, in
                // insertTypeIds, the IDs of the types the remote sent, which the content step then
                // requests.
                if (!UpdateTypes(service, (int)Table.Create(type.TypeTable).ID, insertNavigates, out insertTypeIds, out _updateErrorMsg))
                {
                    RuntimeLog.Write.Info("#Update -->同步线程 >> 同步类别数据失败 '" + type.Name + "' " + _updateErrorMsg);
                    goto EndDot;
                }
                #region 补全扩展表数据

                // Right after new types are inserted, UpdateTableTypeExtend fills in extend rows
                // that are missing for types already present locally.
                long extendTableId = TableRelation.GetExtendTable((int)Table.Create(type.TypeTable).ID);

                if (!UpdateTableTypeExtend(service, (int)Table.Create(type.TypeTable).ID, (int)extendTableId, out  _updateErrorMsg))
                {
                    RuntimeLog.Write.Info("#Update -->同步线程 >> 补全类别扩展数据失败，原因:" + _updateErrorMsg);
                    goto EndDot;
                }
                #endregion 补全扩展表数据
                RuntimeLog.Write.Info("#Update -->同步线程 >> 同步栏目类型 '" + type.Name + "' 类别完成");
                #endregion 同步栏目类型

                if (_isCancelUpdate)//已经手动取消
                {
                    goto CancelDot;
                }

                #region 同步栏目内容

                RuntimeLog.Write.Info("#Update -->同步线程 >> 同步栏目类型 '" + type.Name + "' 内容开始");
                // Content is looked up through the navigate type's content table, using the type
                // IDs gathered by this iteration's UpdateTypes call.
                if (!UpdateContents(service, (int)Table.Create(type.ContentTable).ID, insertTypeIds, out _updateErrorMsg))
                {
                    RuntimeLog.Write.Info("#Update -->同步线程 >> 同步内容数据失败 '" + type.Name + "' " + _updateErrorMsg);
                    goto EndDot;
                }
                RuntimeLog.Write.Info("#Update -->同步线程 >> 同步栏目类型 '" + type.Name + "' 内容完成");
                #endregion 同步栏目内容

                if (_isCancelUpdate)//已经手动取消
                {
                    goto CancelDot;
                }

                if (index < 15)
                {
                    // Only an int is stored, so the fractional part of preValue * process is
                    // dropped at each step.
                    _updateProcess = 5 + (int)(preValue * process);
                }
            }
            #endregion 更新栏目类型和内容



            #region 补全内容扩展数据

            //因为t_Newextends、t_newextends表数据较大，不能一个表所有数据增加表ID视扩展表ID条件，
            //通过获取主表的小于id的部分数据来补全扩展表数据曾缓慢补全内容扩展数据

            RuntimeLog.Write.Info("#Update -->同步线程 >> 同步补全T_News内容扩展数据内容开始");
            // UpdateExtendContents acts on only two extend tables and returns true without doing
            // anything for any other table. These two calls pass content table IDs 10 and 7, which
            // it maps to extend tables through TableRelation.
            if (!UpdateExtendContents(service, 10, out _updateErrorMsg))
            {
                RuntimeLog.Write.Info("#Update -->同步线程 >> 补全内容扩展数据失败tableid:10，原因:" + _updateErrorMsg);
                goto EndDot;
            }
            RuntimeLog.Write.Info("#Update -->同步线程 >> 同步补全T_News内容扩展数据内容完成");

            RuntimeLog.Write.Info("#Update -->同步线程 >> 同步补全T_Links内容扩展数据内容开始");
            if (!UpdateExtendContents(service, 7, out _updateErrorMsg))
            {
                RuntimeLog.Write.Info("#Update -->同步线程 >> 补全内容扩展数据失败tableid:7，原因:" + _updateErrorMsg);
                goto EndDot;
            }
            RuntimeLog.Write.Info("#Update -->同步线程 >> 同步补全T_Links内容扩展数据内容完成");
            #endregion 补全内容扩展数据
            #endregion 更新栏目类别和内容

            // Queues a background command of the image-fetch type. DoDown later deletes the queued
            // records that carry this same command type.
            SitePublicThread.AddThread(SitePublicThread.CommandType.升级获取图片, 1, string.Empty, "同步行业图片");

            RuntimeLog.Write.Info("#Update -->同步线程 >> 开始更新数据版本号为：" + _updateToVersion);
            SolteVex.Business.CloudBusinessLogic cloud = new SolteVex.Business.CloudBusinessLogic();
            // The version number is saved only after every sync step has passed. A failure here
            // ends the run at EndDot with status -2.
            if (!cloud.Colud_Save_SiteFunctionVersion(SitePublicValue.SiteId, _ownerId, _updateToVersion, out erMsg))
            {
                RuntimeLog.Write.Info("#Update -->同步线程 >> 更新数据版本号失败，原因：" + erMsg);
                goto EndDot;
            }
            RuntimeLog.Write.Info("#Update -->同步线程 >> 更新数据版本号完成");
            // This clear is needed because, once the run is finished, GetUpdateProgress treats any
            // non-empty _updateErrorMsg as failure.
            _updateErrorMsg = string.Empty;
            SitePublicValue.SiteUpdateStatus = 2;
            goto FinishDot;

        // CancelDot falls through into EndDot and then FinishDot, so a cancelled run ends with
        // status -2, just like a failed one.
        CancelDot:
            RuntimeLog.Write.Info("#Update -->同步线程 >> 已取消操作");
            SitePublicValue.SiteUpdateStatus = -2;

        EndDot:
            SitePublicValue.SiteUpdateStatus = -2;

        // All three labels end here. The cache is cleared, progress is set to 15, and the run is
        // marked finished. UpdateDataVersion can start a new run once this thread has exited.
        FinishDot:
            CacheData.Clear();
            _updateProcess = 15;
            _isUpdateFinish = true;
        }

        #region 同步请求代码

        /// <summary>
        /// 远程方法取得接口服务
        /// </summary>
        /// <returns></returns>
        private CommonWebService GetService()
        {
            int tryNum = 3;
            CommonWebService service = null;
            for (int i = 0; i < tryNum; i++)
            {
                // The pause comes before each attempt, including the first. The loop stops at the
                // first non-null instance, and the failure log counts attempts from 0.
                System.Threading.Thread.Sleep(1000);
                try
                {
                    // The URL names an asmx with the same name as this class under
                    // _updateFromDomain. The method names later passed to InVokeMethod match the
                    // web methods declared above.
                    service = CommonWebService.CreateInstance(_updateFromDomain + "/Admin/WebService/APITorneniaUpdate.asmx", "tornenia", "APITorneniaUpdate");
                }
                catch (Exception er)
                {
                    RuntimeLog.Write.Info("升级同步数据,获取远程接口服务失败:" + _updateFromDomain, er);
                }
                if (service != null)
                {
                    break;
                }
                RuntimeLog.Write.Info("升级同步数据,获取远程接口服务失败,第" + i + "次:");
            }
            return service;
        }

        /// <summary>
        /// 获取远程数据
        /// </summary>
        private DataTable GetRemoteNewData(CommonWebService service, string method, params object[] p)
        {
            // Every remote call goes through here. There are up to three attempts with a
            // one-second pause before each, so even a call that succeeds at once costs at least
            // one second. An exception or a null reply moves on to the next attempt.
            int tryNum = 3;
            object resultValue = null;
            for (int i = 0; i < tryNum; i++)
            {
                System.Threading.Thread.Sleep(1000);
                try
                {
                    resultValue = service.InVokeMethod(method, p);
                }
                catch (Exception er)
                {
                    RuntimeLog.Write.Info("升级同步数据,获取远程数据失败", er);
                    continue;
                }
                if (resultValue != null)
                {
                    break;
                }
            }
            if (resultValue == null)
            {
                return null;
            }
            // Null after three attempts is returned as null, which every caller treats as a fetch
            // failure. A non-null reply is cast to DataTable, so a reply of any other type throws
            // InvalidCastException to the caller.
            return (DataTable)resultValue;
        }

        /// <summary>
        /// 更新字段数据
        /// </summary>
        private bool UpdateFields(CommonWebService service, out string erMsg)
        {
            erMsg = string.Empty;
            // The sign uses the layout the server methods check: the values in order, then the
            // public key, hashed with MD5. Here the only value is the timestamp.
            string time = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            DataTable naviFieldNewDt = GetRemoteNewData(service, "GetCurstomerField", time,
                Encrypt.MD5(time + SitePublicFunction.PublicKey));

            // A null or empty reply is logged and returns true, so the run continues without field
            // changes. UpdateData reads erMsg only when the step returns false.
            if (naviFieldNewDt == null || naviFieldNewDt.Rows.Count == 0)
            {
                erMsg = "同步字段时失败";

                RuntimeLog.Write.Info("升级同步字段时失败,远程返回数据为空");
                return true;
            }

            // An error reply is recognised by exactly two columns named number and description.
            // Code -1004 counts as nothing to sync. Any other code fails the step with the remote
            // description as the message.
            if (naviFieldNewDt.Columns.Count == 2 && naviFieldNewDt.Columns.Contains("number")
                    && naviFieldNewDt.Columns.Contains("description"))
            {
                if (naviFieldNewDt.Rows[0][0].ToString() == "-1004")
                {
                    return true;
                }
                erMsg = naviFieldNewDt.Rows[0][1].ToString();
                RuntimeLog.Write.Info("升级同步字段时失败，远程消息：" + erMsg);
                return false;
            }

            foreach (DataRow dr in naviFieldNewDt.Rows)
            {
                // Each remote row names a main table by TableId. Its column is checked and added
                // in the extend table that TableRelation pairs with that main table.
                long extendId = TableRelation.GetExtendTable(_Convert.StrToInt(dr["TableId"].ToString(), -1));
                Navigate.Field.Field field = Navigate.Field.Field.Create(extendId, dr["ColumnName"].ToString());
                // A field ID of 1 or less is treated as missing. The column is then created from
                // the remote row's name, alias, type, editor, length, decimals, default value and
                // flags.
                if (field.ID <= 1)
                {
                    string columnName = dr["ColumnName"].ToString();
                    string columnAliasName = dr["ColumnAliasName"].ToString();
                    string columnType = dr["ColumnType"].ToString();
                    string columnEditType = dr["ColumnEditType"].ToString();
                    int columnLength = _Convert.StrToInt(dr["ColumnLength"].ToString(), 0);
                    int columnRadixPoint = _Convert.StrToInt(dr["ColumnRadixPoint"].ToString(), 0);
                    string columnInitValue = dr["ColumnInitValue"].ToString();
                    bool isSystem = _Convert.StrToBool(dr["isSystem"].ToString(), false);
                    bool isMust = _Convert.StrToBool(dr["IsMust"].ToString(), false);
                    bool isShow = _Convert.StrToBool(dr["isShow"].ToString(), false);
                    bool IsReadOnly = _Convert.StrToBool(dr["IsReadOnly"].ToString(), false);

                    // The first column that cannot be added stops the step. Columns added before
                    // it stay in place, and no view refresh follows because UpdateData ends the
                    // run.
                    if (!Navigate.Field.TableFactory.Create((int)extendId).AddColumn(columnName, columnAliasName, columnType,
                        columnEditType, columnLength, columnRadixPoint, columnInitValue,
                        isSystem, isMust, string.Empty, isShow, IsReadOnly, false))
                    {
                        erMsg = "升级同步添加字段时失败,tableId:" + extendId;
                        RuntimeLog.Write.Info("升级同步添加字段时失败,tableId:" + extendId);
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// 更新栏目数据
        /// </summary>
        /// <param name="insertNavigates">插入的栏目ID用逗号分割</param>
        /// <param name="erMsg">错误信息</param>
        /// <returns></returns>
        private bool UpdateNavigates(CommonWebService service, out string insertNavigates, out string erMsg)
        {
            erMsg = string.Empty;
            insertNavigates = "";
            DataTable naviNewDt = null;
            DataTable naviContentNewDt = null;
            long extendId = TableRelation.GetExtendTable((int)SitePublicEnum.TableType.栏目);

            StringBuilder alreadyIds = new StringBuilder();
            // Collects every local navigate ID as ",1,2" and trims it to "1,2". This excludes them
            // from the request, so the remote returns only navigates this site lacks.
            List<Navigate.Public.Navigate> list = NavigateCollection.Create().ChildrensAll();
            list.ForEach(item =>
            {
                alreadyIds.Append(",").Append(item.ID);
            });
            string time = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            string getIds = alreadyIds.ToString().Trim(new char[] { ',' });
            RuntimeLog.Write.Info("栏目ID：" + getIds);
            // Signed as the MD5 of the table type ID, "True", the ID list, the time and the public
            // key. This is the order this file's GetNavigate checks.
            naviNewDt = GetRemoteNewData(service, "GetNavigate", (int)SitePublicEnum.TableType.栏目, true, getIds, time,
                Encrypt.MD5((int)SitePublicEnum.TableType.栏目 + true.ToString() + getIds + time + SitePublicFunction.PublicKey));

            if (naviNewDt == null)
            {
                erMsg = "获取栏目数据失败";
                RuntimeLog.Write.Info("升级同步栏目失败,原因:获取栏目数据失败");
                return false;
            }

            if (naviNewDt.Columns.Count == 2 && naviNewDt.Columns.Contains("number") && naviNewDt.Columns.Contains("description"))
            {
                if (naviNewDt.Rows[0][0].ToString() == "-1004")
                {
                    // -1004 ends the step with success while insertNavigates is still empty, so
                    // the later type requests ask for no navigates.
                    return true;
                }
                erMsg = naviNewDt.Rows[0][1].ToString();
                RuntimeLog.Write.Info("升级同步栏目失败,远程消息:" + erMsg);
                return false;
            }

            // No new navigates leaves insertNavigates empty, and nothing is inserted.
            if (naviNewDt.Rows.Count == 0)
            {
                RuntimeLog.Write.Info("升级同步栏目,没有需要同步的栏目");
                return true;
            }

            // The builder is reused for the IDs of the new navigates. That list becomes both
            // insertNavigates and the MasterId filter for fetching their extend rows.
            alreadyIds = new StringBuilder();
            foreach (DataRow dr in naviNewDt.Rows)
            {
                alreadyIds.Append(",").Append(dr["Id"].ToString());
            }
            time = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            getIds = alreadyIds.ToString().Trim(new char[] { ',' });
            insertNavigates = getIds;
            naviContentNewDt = GetRemoteNewData(service, "GetExtendTableContent", (int)extendId, getIds, time,
                Encrypt.MD5(extendId + getIds + time + SitePublicFunction.PublicKey));

            if (naviContentNewDt == null)
            {
                erMsg = "获取栏目扩展数据失败";
                RuntimeLog.Write.Info("获取栏目扩展数据失败");
                return false;
            }

            if (naviContentNewDt.Columns.Count == 2 && naviContentNewDt.Columns.Contains("number") && naviContentNewDt.Columns.Contains("description"))
            {
                if (naviContentNewDt.Rows[0][0].ToString() == "-1004")
                {
                    return true;
                }
                erMsg = naviContentNewDt.Rows[0][1].ToString();
                RuntimeLog.Write.Info("升级同步获取栏目扩展数据失败,原因:" + erMsg);
                return false;
            }

            // When the new navigates have no extend rows, the step returns true before any main or
            // extend row is inserted.
            if (naviContentNewDt.Rows.Count == 0)
            {
                RuntimeLog.Write.Info("升级同步栏目失败,原因：栏目主表和栏目扩展表数据不一至,扩展表无数据");
                return true;
            }

            //同步栏目数据
            string fieldName = string.Empty;
            // The T_Navigates column list keeps Id, so new navigates keep their remote IDs, which
            // the type rows and extend rows fetched later refer to.
            Factory.FieldCollect fc = new Factory.FieldCollect();
            long result = -1;
            DBFactory dbFactory = DBFactory.Create(true);
            foreach (DataColumn dc in naviNewDt.Columns)
            {
                fc.Add(dc.ColumnName);
            }
            foreach (DataRow dr in naviNewDt.Rows)
            {
                // A cancel closes the factory with true and returns true. UpdateData then moves on
                // to the next step, where the cancel flag is tested again.
                if (_isCancelUpdate)//取消升级
                {
                    dbFactory.CloseFactory(true);
                    RuntimeLog.Write.Info("获取栏目数据失败,原因:取消升级");
                    return true;
                }
                Factory.FieldValueCollect fvc = new Factory.FieldValueCollect();
                foreach (DataColumn dc in naviNewDt.Columns)
                {
                    fieldName = dc.ColumnName.ToLower();
                    if (deviceFields.Contains("," + fieldName + ","))
                    {
                        // Device flag columns are written as false, which hides new navigates on
                        // every device until they are switched on locally.
                        fvc.Add(false);
                        continue;
                    }

                    if (fieldName == "backgroundshow")
                    {
                        // backgroundshow is also forced to false for new navigates.
                        fvc.Add(false);
                        continue;
                    }
                    if (fieldName == "dataversion")
                    {
                        // dataversion gets the current time as a Windows file time (100-nanosecond
                        // ticks since 1601), not the remote value.
                        fvc.Add(DateTime.Now.ToFileTime());
                        continue;
                    }

                    // DateTime values are read back from their text, with the current time as the
                    // fallback, and formatted again by FormatDateTimeToString. DBNull and other
                    // types pass through unchanged.
                    if (dr[dc].GetType().Name == "DateTime" && !string.IsNullOrEmpty(dr[dc].ToString()))
                        fvc.Add(SitePublicFunction.FormatDateTimeToString(_Convert.StrToDateTime(dr[dc].ToString(), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"))));
                    else
                        fvc.Add(dr[dc]);
                }
                try
                {
                    // Every insert uses the one factory opened above. An exception or a negative
                    // result closes it with true and fails the step.
                    result = dbFactory.Factory.Insert("T_Navigates", fc, fvc);
                }
                catch (Exception er)
                {
                    dbFactory.CloseFactory(true);
                    RuntimeLog.Write.Error("升级同步栏目 -->添加新栏目主表数据失败", er);
                    erMsg = er.Message;
                    return false;
                }
                if (result < 0)
                {
                    dbFactory.CloseFactory(true);
                    erMsg = "插入栏目数据时失败";
                    return false;
                }
            }

            //插入扩展数据


            fc = new Factory.FieldCollect();
            foreach (DataColumn dc in naviContentNewDt.Columns)
            {
                fieldName = dc.ColumnName.ToLower();
                // The extend column list leaves out Id, so the local table assigns extend IDs.
                // MasterId is kept and points at the navigate IDs inserted above.
                if (fieldName != SitePublicEnum.TableUtility.Id.ToString().ToLower())
                {
                    fc.Add(dc.ColumnName);
                }
            }
            foreach (DataRow dr in naviContentNewDt.Rows)
            {
                if (_isCancelUpdate)//取消升级
                {
                    dbFactory.CloseFactory(true);
                    RuntimeLog.Write.Info("获取栏目数据失败,原因:取消升级");
                    return true;
                }

                // Extend rows without a positive MasterId or DeviceType are skipped.
                if (_Convert.StrToInt(dr["MasterId"].ToString(), 0) < 1 ||
                    _Convert.StrToInt(dr["DeviceType"].ToString(), 0) < 1)
                {
                    continue;
                }

                Factory.FieldValueCollect fvc = new Factory.FieldValueCollect();
                foreach (DataColumn dc in naviContentNewDt.Columns)
                {
                    fieldName = dc.ColumnName.ToLower();
                    if (fieldName == SitePublicEnum.TableUtility.Id.ToString().ToLower())
                    {
                        continue;
                    }

                    if (fieldName == "dataversion")
                    {
                        fvc.Add(DateTime.Now.ToFileTime());
                        continue;
                    }

                    if (dr[dc].GetType().Name == "DateTime" && !string.IsNullOrEmpty(dr[dc].ToString()))
                        fvc.Add(SitePublicFunction.FormatDateTimeToString(_Convert.StrToDateTime(dr[dc].ToString(), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"))));
                    else
                        fvc.Add(dr[dc]);
                }
                try
                {
                    // Extend rows here come only from the new navigates, so no existence test is
                    // made before the insert.
                    result = dbFactory.Factory.Insert("T_NavigateExtends", fc, fvc);
                }
                catch (Exception er)
                {
                    dbFactory.CloseFactory(true);
                    RuntimeLog.Write.Error("升级同步栏目 -->添加新栏目扩展数据失败", er);
                    erMsg = er.Message;
                    return false;
                }
                if (result < 0)
                {
                    dbFactory.CloseFactory(true);
                    erMsg = "插入栏目数据时失败";
                    RuntimeLog.Write.Info("升级同步栏目数据失败,原因:插入类别数据时失败");
                    return false;
                }
            }
            dbFactory.CloseFactory(false);

            return true;
        }

        /// <summary>
        /// 补全栏目扩展数据
        /// </summary>
        /// <param name="erMsg">错误信息</param>
        /// <returns></returns>
        public bool UpdateNavigateExtend(CommonWebService service, out string erMsg)
        {
            long extendId = TableRelation.GetExtendTable((int)SitePublicEnum.TableType.栏目);

            StringBuilder alreadyIds = new StringBuilder();
            // Unlike UpdateNavigates, the list here holds every local navigate, and the remote is
            // asked for their existing extend rows.
            List<Navigate.Public.Navigate> list = NavigateCollection.Create().ChildrensAll();
            list.ForEach(item =>
            {
                alreadyIds.Append(",").Append(item.ID);
            });
            string getIds = alreadyIds.ToString().Trim(new char[] { ',' });

            string time = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            string fieldName = string.Empty;
            Factory.FieldCollect fc = new Factory.FieldCollect();

            DataTable naviContentNewDt = GetRemoteNewData(service, "GetExistExtendTableContent", (int)extendId, getIds, time,
                Encrypt.MD5(extendId + getIds + time + SitePublicFunction.PublicKey));

            if (naviContentNewDt == null)
            {
                erMsg = "扩展表获取失败GetExistExtendTableContent，extendTableId：" + extendId;
                RuntimeLog.Write.Info(_updateErrorMsg);
                return false;
            }

            // A reply whose first cell is "-1004" ends the step with success and nothing inserted.
            if (naviContentNewDt.Rows[0][0].ToString() == "-1004")
            {
                erMsg = "获取栏目扩展数据失败";
                RuntimeLog.Write.Info("获取栏目数据失败,原因:取消升级");
                return true;
            }

            DBFactory dbFactory = DBFactory.Create(true);
            long result = -1;
            fc = new Factory.FieldCollect();
            foreach (DataColumn dc in naviContentNewDt.Columns)
            {
                fieldName = dc.ColumnName.ToLower();
                if (fieldName != SitePublicEnum.TableUtility.Id.ToString().ToLower())
                {
                    fc.Add(dc.ColumnName);
                }
            }
            foreach (DataRow dr in naviContentNewDt.Rows)
            {
                #region 每条都判断扩展数据是否已存在
                try
                {
                    // A row is inserted only when no local extend row has the same MasterId and
                    // DeviceType, so running the step again adds nothing twice.
                    DataTable dt = dbFactory.Factory.Open("T_NavigateExtends", new Factory.FieldCollect("Id"),
                                        "MasterId=" + dr["MasterId"] + " and DeviceType=" + dr["DeviceType"], string.Empty, 0, 0);
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        continue;
                    }
                }
                catch (Exception er)
                {
                    dbFactory.CloseFactory(true);
                    erMsg = er.Message;
                    RuntimeLog.Write.Error("升级同步栏目 -->查询扩展数据失败", er);
                    return false;
                }
                // The cancel test comes after the existence query, so a cancel is noticed on the
                // next row that still needs inserting.
                if (_isCancelUpdate)//取消升级
                {
                    erMsg = "获取栏目数据失败,原因:取消升级";
                    RuntimeLog.Write.Info(erMsg);
                    dbFactory.CloseFactory(true);
                    return true;
                }
                #endregion


                if (_Convert.StrToInt(dr["MasterId"].ToString(), 0) < 1 ||
                    _Convert.StrToInt(dr["DeviceType"].ToString(), 0) < 1)
                {
                    continue;
                }

                Factory.FieldValueCollect fvc = new Factory.FieldValueCollect();
                foreach (DataColumn dc in naviContentNewDt.Columns)
                {
                    fieldName = dc.ColumnName.ToLower();
                    if (fieldName == SitePublicEnum.TableUtility.Id.ToString().ToLower())
                    {
                        continue;
                    }

                    if (fieldName == "dataversion")
                    {
                        fvc.Add(DateTime.Now.ToFileTime());
                        continue;
                    }

                    if (fieldName == "linkurl_back")
                    {
                        // linkurl_back and parentid_back are filled from the same row's LinkUrl
                        // and ParentId instead of their own remote values.
                        fvc.Add(dr["LinkUrl"]);
                        continue;
                    }

                    if (fieldName == "parentid_back")
                    {
                        fvc.Add(dr["ParentId"]);
                        continue;
                    }

                    if (dr[dc].GetType().Name == "DateTime" && !string.IsNullOrEmpty(dr[dc].ToString()))
                        fvc.Add(SitePublicFunction.FormatDateTimeToString(_Convert.StrToDateTime(dr[dc].ToString(), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"))));
                    else
                        fvc.Add(dr[dc]);
                }
                try
                {
                    result = dbFactory.Factory.Insert("T_NavigateExtends", fc, fvc);
                }
                catch (Exception er)
                {
                    dbFactory.CloseFactory(true);
                    RuntimeLog.Write.Error("升级同步栏目 -->添加栏目扩展数据失败", er);
                    erMsg = er.Message;
                    return false;
                }
                if (result < 0)
                {
                    dbFactory.CloseFactory(true);
                    erMsg = "升级同步栏目数据失败,,原因:插入栏目数据时失败";
                    RuntimeLog.Write.Info(erMsg);
                    return false;
                }
            }
            dbFactory.CloseFactory(false);
            // On success erMsg carries a success text. UpdateData receives it in _updateErrorMsg,
            // which is cleared only on the final success path.
            erMsg = "升级同步栏目扩展表成功!--extendTableId:" + extendId;
            return true;
        }

        /// <summary>
        /// 更新栏目类别数据
        /// </summary>
        /// <param name="tableId">栏目类别数据表ID</param>
        /// <param name="insertNavigates">栏目数据有更新的栏目ID列表</param>
        /// <param name="insertTypeId">添加成功的栏目类别ID列表</param>
        /// <param name="erMsg">错误信息</param>
        /// <returns></returns>
        private bool UpdateTypes(CommonWebService service, int tableId, string insertNavigates, out StringBuilder insertTypeId, out string erMsg)
        {
            erMsg = string.Empty;
            insertTypeId = new StringBuilder();


            // When a navigate type's type table resolves to an ID of 0 or less, there is nothing
            // to sync and insertTypeId stays empty.
            if (tableId <= 0)
            {
                return true;
            }

            DataTable typeNewDt = null;
            DataTable typeContentNewDt = null;
            long extendId = TableRelation.GetExtendTable(tableId);

            //先本地读取已经有的栏目类型IDs
            StringBuilder alreadyIds = new StringBuilder();
            StringBuilder getIds = new StringBuilder();
            // Only local type IDs below 50000 go into the already-have list. When inserting below,
            // remote rows with IDs above 50000 are skipped.
            List<IDataType> list = DataCollectionFactory.CreateByTable(tableId).CreateTypeCollection().ChildrensAll();
            list.ForEach(item =>
            {
                if (item.ID < 50000)
                {
                    alreadyIds.Append(",").Append(item.ID);
                }
            });
            string time = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            string alreadyId = alreadyIds.ToString().Trim(new char[] { ',' });
            // Asks for types of this run's new navigates, excluding the local IDs. Commas are
            // trimmed from the navigate list, and the same trimmed text is signed.
            typeNewDt = GetRemoteNewData(service, "GetTableType", tableId, insertNavigates.Trim(new char[] { ',' }), alreadyId, time,
                Encrypt.MD5(tableId + insertNavigates.Trim(new char[] { ',' }) + alreadyId + time + SitePublicFunction.PublicKey));

            if (typeNewDt == null)
            {
                erMsg = "获取类别数据失败";
                RuntimeLog.Write.Info("获取类别数据失败,表ID：" + tableId);
                return false;
            }

            string fieldName = string.Empty;

            if (typeNewDt.Columns.Count == 2 && typeNewDt.Columns.Contains("number") && typeNewDt.Columns.Contains("description"))
            {
                if (typeNewDt.Rows[0][0].ToString() == "-1004")
                {
                    return true;
                }

                erMsg = typeNewDt.Rows[0][1].ToString();
                RuntimeLog.Write.Info("升级同步类别失败,表ID:" + tableId + ",远程消息:" + erMsg);
                return false;
            }

            if (typeNewDt.Rows.Count == 0)
            {
                RuntimeLog.Write.Info("升级同步类别,表ID:" + tableId + ",没有需要同步的数据");
                return true;
            }

            alreadyIds = new StringBuilder();
            foreach (DataRow dr in typeNewDt.Rows)
            {
                alreadyIds.Append(",").Append(dr["Id"].ToString());
            }
            time = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            // insertTypeId receives every ID the remote returned, including those skipped or
            // already present below. UpdateContents uses it as its type filter.
            getIds.Append(alreadyIds.ToString().Trim(new char[] { ',' }));
            insertTypeId.Append(getIds);
            typeContentNewDt = GetRemoteNewData(service, "GetExtendTableContent", (int)extendId, getIds.ToString(), time,
                                Encrypt.MD5(extendId + getIds.ToString() + time + SitePublicFunction.PublicKey));

            if (typeContentNewDt == null)
            {
                erMsg = "获取类别扩展数据失败";
                RuntimeLog.Write.Info("获取类别扩展数据失败,表ID：" + extendId);
                return false;
            }

            if (typeContentNewDt.Columns.Count == 2 && typeContentNewDt.Columns.Contains("number") && typeContentNewDt.Columns.Contains("description"))
            {
                if (typeContentNewDt.Rows[0][0].ToString() == "-1004")
                {
                    return true;
                }

                erMsg = typeContentNewDt.Rows[0][1].ToString();
                RuntimeLog.Write.Info("升级同步类别失败,表ID:" + extendId + ",原因:" + erMsg);
                return false;
            }

            // Types that have no extend rows fail the step, whereas the same case for navigates
            // returns true.
            if (typeContentNewDt.Rows.Count == 0)
            {
                erMsg = "扩展表不存在数据";
                RuntimeLog.Write.Info("升级同步类别,表ID:" + extendId + ",扩展表不存在数据");
                return false;
            }

            fieldName = string.Empty;
            string tableName = Navigate.Base.Table.Create(tableId).Name;
            Factory.FieldCollect fc = new Factory.FieldCollect();
            long result = -1;
            DBFactory dbFactory = DBFactory.Create(true);

            // Type rows keep their remote Id, as navigates do.
            foreach (DataColumn dc in typeNewDt.Columns)
            {
                fieldName = dc.ColumnName.ToLower();
                fc.Add(dc.ColumnName);
            }

            //插入新数据
            foreach (DataRow dr in typeNewDt.Rows)
            {
                // Rows with an ID above 50000 are logged and not inserted.
                if (_Convert.StrToLong(dr["Id"].ToString(), 0) > 50000)
                {
                    RuntimeLog.Write.Info("升级同步类别,表ID:" + tableId + ",忽略行数据ID：" + dr["Id"].ToString());
                    continue;
                }

                try
                {
                    // A type already present under the same Id is skipped, so only missing types
                    // are added.
                    DataTable dt = dbFactory.Factory.Open(tableName, new Factory.FieldCollect("Id"), "Id=" + dr["Id"], string.Empty, 0, 0);
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        continue;
                    }
                }
                catch (Exception er)
                {
                    dbFactory.CloseFactory(true);
                    RuntimeLog.Write.Error("升级同步类别 -->查询主表数据失败", er);
                    erMsg = er.Message;
                    return false;
                }



                if (_isCancelUpdate)//取消升级
                {
                    dbFactory.CloseFactory(true);
                    RuntimeLog.Write.Info("升级同步类别失败,表ID:" + tableId + ",原因:取消升级");
                    return true;
                }

                Factory.FieldValueCollect fvc = new Factory.FieldValueCollect();
                foreach (DataColumn dc in typeNewDt.Columns)
                {
                    fieldName = dc.ColumnName.ToLower();
                    if (deviceFields.Contains("," + fieldName + ","))
                    {
                        fvc.Add(false);
                        continue;
                    }
                    if (fieldName == "dataversion")
                    {
                        fvc.Add(DateTime.Now.ToFileTime());
                        continue;
                    }

                    if (dr[dc].GetType().Name == "DateTime" && !string.IsNullOrEmpty(dr[dc].ToString()))
                        fvc.Add(SitePublicFunction.FormatDateTimeToString(_Convert.StrToDateTime(dr[dc].ToString(), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"))));
                    else
                        fvc.Add(dr[dc]);
                }
                try
                {
                    result = dbFactory.Factory.Insert(tableName, fc, fvc);
                }
                catch (Exception er)
                {
                    dbFactory.CloseFactory(true);
                    RuntimeLog.Write.Error("升级同步类别 -->添加类别主表数据失败", er);
                    erMsg = er.Message;
                    return false;
                }
                if (result < 0)
                {
                    dbFactory.CloseFactory(true);
                    erMsg = "插入类别数据时失败,表" + tableName;
                    RuntimeLog.Write.Info("升级同步类别失败,表ID:" + tableId + ",原因:插入类别数据时失败");
                    return false;
                }
            }

            if (insertTypeId.Length > 0)
            {
                RuntimeLog.Write.Info("远程插入类别,表tableName:" + tableName + "ID:" + insertTypeId);
            }

            tableName = Navigate.Base.Table.Create(TableRelation.GetExtendTable(tableId)).Name;

            //插入扩展表新数据
            fc = new Factory.FieldCollect();
            foreach (DataColumn dc in typeContentNewDt.Columns)
            {
                fieldName = dc.ColumnName.ToLower();
                if (fieldName != SitePublicEnum.TableUtility.Id.ToString().ToLower())
                {
                    fc.Add(dc.ColumnName);
                }
            }
            foreach (DataRow dr in typeContentNewDt.Rows)
            {
                // Extend rows whose MasterId is above 50000 are skipped. The rest are inserted
                // with a local Id and their remote MasterId.
                if (_Convert.StrToLong(dr["MasterId"].ToString(), 0) > 50000)
                {
                    RuntimeLog.Write.Info("升级同步类别,表ID:" + tableId + ",忽略行数据ID：" + dr["Id"].ToString());
                    continue;
                }
                if (_isCancelUpdate)//取消升级
                {
                    dbFactory.CloseFactory(true);
                    RuntimeLog.Write.Info("升级同步类别失败,表ID:" + extendId + ",原因:取消升级");
                    return true;
                }

                Factory.FieldValueCollect fvc = new Factory.FieldValueCollect();
                foreach (DataColumn dc in typeContentNewDt.Columns)
                {
                    fieldName = dc.ColumnName.ToLower();
                    if (fieldName == SitePublicEnum.TableUtility.Id.ToString().ToLower())
                    {
                        continue;
                    }

                    if (fieldName == "dataversion")
                    {
                        fvc.Add(DateTime.Now.ToFileTime());
                        continue;
                    }

                    if (dr[dc].GetType().Name == "DateTime" && !string.IsNullOrEmpty(dr[dc].ToString()))
                        fvc.Add(SitePublicFunction.FormatDateTimeToString(_Convert.StrToDateTime(dr[dc].ToString(), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"))));
                    else
                        fvc.Add(dr[dc]);
                }
                try
                {
                    result = dbFactory.Factory.Insert(tableName, fc, fvc);
                }
                catch (Exception er)
                {
                    dbFactory.CloseFactory(true);
                    RuntimeLog.Write.Error("升级同步类别 -->添加类别扩展数据失败", er);
                    erMsg = er.Message;
                    return false;
                }
                if (result < 0)
                {
                    dbFactory.CloseFactory(true);
                    erMsg = "插入类别数据时失败,表" + tableName;
                    RuntimeLog.Write.Info("升级同步类别失败,表ID:" + extendId + ",原因:插入类别数据时失败");
                    return false;
                }
            }
            dbFactory.CloseFactory(false);

            // Image paths found in the type extend rows are appended to the download list. The
            // result of that call does not change the return value.
            GetRemotImage(SitePublicEnum.TableType.类别, tableId, typeContentNewDt, out erMsg);

            return true;
        }

        /// <summary>
        /// 补全类别类表扩展数据
        /// </summary>
        /// <param name="tableId">主表ID</param>
        /// <param name="extendTableId">扩展表名ID</param>
        /// <param name="erMsg">信息</param>
        /// <returns></returns>
        private bool UpdateTableTypeExtend(CommonWebService service, int tableId, int extendTableId, out string erMsg)
        {
            //获取当前行业的所有类别列表IDS，判断本地当前行业的扩展表同步中是否有不存在的数据
            string time = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            StringBuilder alreadyIds = new StringBuilder();
            string tableTypeName = Navigate.Base.Table.Create(TableRelation.GetExtendTable(tableId)).Name;
            // Lists local type IDs below 50000 and asks for their extend rows, so types that
            // already existed get any extend rows they lack.
            List<IDataType> list = DataCollectionFactory.CreateByTable(tableId).CreateTypeCollection().ChildrensAll();
            list.ForEach(item =>
            {
                if (item.ID < 50000)
                {
                    alreadyIds.Append(",").Append(item.ID);
                }
            });
            string alreadyId = alreadyIds.ToString().Trim(new char[] { ',' });

            DataTable newData = GetRemoteNewData(service, "GetExistExtendTableContent", extendTableId, alreadyId, time,
                                Encrypt.MD5(extendTableId + alreadyId + time + SitePublicFunction.PublicKey));

            if (newData == null)
            {
                erMsg = "获取类别扩展数据失败GetExistExtendTableContent,表ID：" + extendTableId;
                RuntimeLog.Write.Info(erMsg);
                return false;
            }

            if (newData.Columns.Count == 2 && newData.Columns.Contains("number") && newData.Columns.Contains("description"))
            {
                // -1004 counts as success with an explanatory message, while any other code fails
                // the step.
                if (newData.Rows[0][0].ToString() == "-1004")
                {
                    erMsg = "找不到扩展数据extendTableId：" + extendTableId;
                    return true;
                }
                erMsg = "升级同步类别失败,表ID:" + extendTableId + ",原因:" + newData.Rows[0][1];
                RuntimeLog.Write.Info("升级同步类别失败,表ID:" + extendTableId + ",远程消息:" + erMsg);
                return false;
            }

            // An empty reply fails the step.
            if (newData.Rows.Count == 0)
            {
                erMsg = "升级同步类别,表ID:" + extendTableId + ",扩展表不存在数据";
                RuntimeLog.Write.Info(_updateErrorMsg);
                return false;
            }

            string fieldName = string.Empty;
            Factory.FieldCollect fc = new Factory.FieldCollect();
            long result = -1;
            DBFactory dbFactory = DBFactory.Create(true);
            tableTypeName = Navigate.Base.Table.Create(TableRelation.GetExtendTable(tableId)).Name;
            foreach (DataColumn dc in newData.Columns)
            {
                fieldName = dc.ColumnName.ToLower();
                if (fieldName != SitePublicEnum.TableUtility.Id.ToString().ToLower())
                {
                    fc.Add(dc.ColumnName);
                }
            }

            //插入扩展表数据
            foreach (DataRow dr in newData.Rows)
            {
                // Rows whose MasterId is above 50000 are logged and skipped, matching the limit
                // used when the local list was built.
                if (_Convert.StrToLong(dr["MasterId"].ToString(), 0) > 50000)
                {
                    erMsg= "升级同步类别,表ID:" + tableId + ",忽略行数据ID：" + dr["Id"];
                    RuntimeLog.Write.Info(erMsg);
                    continue;
                }
                try
                {
                    //类别与扩展数据通过扩展表的MasterId和DeviceType关联
                    DataTable dt = dbFactory.Factory.Open(tableTypeName, new Factory.FieldCollect("Id"), "MasterId=" + dr["MasterId"] + " and DeviceType=" + dr["DeviceType"], string.Empty, 0, 0);
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        continue;
                    }
                }
                catch (Exception er)
                {
                    dbFactory.CloseFactory(true);
                    erMsg = "升级同步类别扩展表失败" + er.Message;
                    RuntimeLog.Write.Error("升级同步类别 -->查询扩展表数据失败", er);
                    return false;
                }

                if (_isCancelUpdate)//取消升级
                {
                    dbFactory.CloseFactory(true);
                    erMsg = "升级同步类别失败,表ID:" + extendTableId + ",原因:取消升级";
                    RuntimeLog.Write.Info(_updateErrorMsg);
                    return true;
                }

                Factory.FieldValueCollect fvc = new Factory.FieldValueCollect();
                foreach (DataColumn dc in newData.Columns)
                {
                    fieldName = dc.ColumnName.ToLower();
                    if (fieldName == SitePublicEnum.TableUtility.Id.ToString().ToLower())
                    {
                        continue;
                    }

                    if (fieldName == "dataversion")
                    {
                        fvc.Add(DateTime.Now.ToFileTime());
                        continue;
                    }

                    // linkurl_back is filled from the row's LinkUrl. parentid_back is not
                    // special-cased here, unlike in the navigate version.
                    if (fieldName == "linkurl_back")
                    {
                        fvc.Add(dr["LinkUrl"]);
                        continue;
                    }

                    if (dr[dc].GetType().Name == "DateTime" && !string.IsNullOrEmpty(dr[dc].ToString()))
                        fvc.Add(SitePublicFunction.FormatDateTimeToString(_Convert.StrToDateTime(dr[dc].ToString(), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"))));
                    else
                        fvc.Add(dr[dc]);
                }
                try
                {
                    result = dbFactory.Factory.Insert(tableTypeName, fc, fvc);
                }
                catch (Exception er)
                {
                    dbFactory.CloseFactory(true);
                    erMsg = "升级同步类别扩展表失败" + er.Message;
                    RuntimeLog.Write.Error("升级同步类别 -->添加扩展表数据失败", er);
                    return false;
                }
                if (result < 0)
                {
                    dbFactory.CloseFactory(true);
                    erMsg = "升级同步类别扩展表失败,表ID:" + extendTableId + ",原因:升级同步类别扩展失败,表" + tableTypeName;
                    RuntimeLog.Write.Info(_updateErrorMsg);
                    return false;
                }
            }
            dbFactory.CloseFactory(false);
            // On success erMsg carries a success text, which lands in _updateErrorMsg through
            // UpdateData's out argument.
            erMsg = "升级同步类别扩展表成功!--extendTableId:" + extendTableId + "tableId:" + tableId;
            return true;

        }

        /// <summary>
        /// 获取栏目类别内容数据
        /// </summary>
        /// <param name="tableId">栏目类别对应的内容表</param>
        /// <param name="insertTypeId">栏目类别数据有更新的栏目类别ID列表</param>
        /// <param name="erMsg">错误信息</param>
        /// <returns></returns>
        private bool UpdateContents(CommonWebService service, int tableId, StringBuilder insertTypeId, out string erMsg)
        {
            RuntimeLog.Write.Info("获取内容数据UpdateContents,表ID：" + tableId + "---insertTypeId:" + insertTypeId + "******************************************************");

            erMsg = string.Empty;
            // No content table, or no type IDs from UpdateTypes, means there is nothing to fetch,
            // so the call returns true.
            if (tableId < 1 || insertTypeId.Length < 1)
            {
                return true;
            }

            DataTable masterNewDt = null;
            DataTable extendsNewDt = null;
            DataTable orderTypeNewDt = null;
            long extendId = TableRelation.GetExtendTable(tableId);

            StringBuilder getOtherIds = new StringBuilder();
            string extendInsertTypeIds = "MasterId";
            string idField = string.Empty;
            string time = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            string extendTypeId = insertTypeId.ToString().Trim(new char[] { ',' });
            int otherTableId = -1;
            // Master rows are requested by type ID. In this file's GetContent, that selects
            // content linked to those types through the extend table.
            masterNewDt = GetRemoteNewData(service, "GetContent", tableId, true, extendTypeId, time,
                Encrypt.MD5(tableId + true.ToString() + extendTypeId + time + SitePublicFunction.PublicKey));
            if (masterNewDt == null)
            {
                erMsg = "获取内容数据失败";
                RuntimeLog.Write.Info("获取内容数据失败,表ID：" + tableId);
                return false;
            }

            if (masterNewDt.Columns.Count == 2 && masterNewDt.Columns.Contains("number") && masterNewDt.Columns.Contains("description"))
            {
                if (masterNewDt.Rows[0][0].ToString() == "-1004")
                {
                    return true;
                }
                erMsg = masterNewDt.Rows[0][1].ToString();
                RuntimeLog.Write.Info("升级同步内容数据失败,表ID:" + tableId + ",远程消息:" + erMsg);
                return false;
            }

            if (masterNewDt.Rows.Count == 0)
            {
                RuntimeLog.Write.Info("升级同步内容数据,表ID:" + tableId + ",没有需要同步的数据");
                return true;
            }
            // The IDs of the returned master rows become the MasterId filter for their extend
            // rows. They are remote IDs and are replaced with local ones below.
            StringBuilder alreadyIds = new StringBuilder();
            foreach (DataRow dr in masterNewDt.Rows)
            {
                alreadyIds.Append(",").Append(dr["Id"].ToString());
            }
            string alreadyId = alreadyIds.ToString().Trim(new char[] { ',' });
            time = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

            extendsNewDt = GetRemoteNewData(service, "GetExtendTableContent", (int)extendId, alreadyId, time,
                Encrypt.MD5(extendId + alreadyId + time + SitePublicFunction.PublicKey));

            if (extendsNewDt == null)
            {
                erMsg = "获取内容扩展数据失败";
                RuntimeLog.Write.Info("获取内容扩展数据失败,表ID：" + extendId);
                return false;
            }


            if (extendsNewDt.Columns.Count == 2 && extendsNewDt.Columns.Contains("number") && extendsNewDt.Columns.Contains("description"))
            {
                if (extendsNewDt.Rows[0][0].ToString() == "-1004")
                {
                    return true;
                }
                erMsg = extendsNewDt.Rows[0][1].ToString();
                RuntimeLog.Write.Info("升级同步内容扩展数据失败,表ID:" + extendId + ",原因:" + erMsg);
                return false;
            }

            // Content that has no extend rows fails the step.
            if (extendsNewDt.Rows.Count == 0)
            {
                erMsg = "扩展表不存在数据";
                RuntimeLog.Write.Info("升级同步内容扩展数据,表ID:" + extendId + ",扩展表不存在数据");
                return false;
            }

            #region 补全特殊表附加数据

            //其他附加操作，主要处理如t_Table17和T_ProductMaster中间的处理关系,
            //和T_Table15多个关系表
            foreach (DataRow dr in masterNewDt.Rows)
            {
                // For table 17 the list collects each row's MasterId. For table 15 it collects
                // OrderNumber values in single quotes, for example ",'A1','B2'" trimmed to
                // "'A1','B2'", the form IsSafeValueList accepts.
                if (tableId == 17)
                {
                    getOtherIds.Append(",").Append(dr["MasterId"].ToString());
                }
                else if (tableId == 15)
                {
                    getOtherIds.Append(",'").Append(dr["OrderNumber"].ToString()).Append("'");
                }
                else
                {
                    getOtherIds.Append(",").Append(dr["Id"].ToString());
                }
            }
            if (tableId == 17)
            {
                otherTableId = (int)SitePublicEnum.TableType.产品;
                // GetOtherData fails on a -1004 reply or an empty table, so content for these two
                // tables is not synced when the related rows are missing.
                if (!GetOtherData(service, "Id", getOtherIds.ToString().Trim(new char[] { ',' }), otherTableId,
                    out orderTypeNewDt, out erMsg))
                {
                    return false;
                }
            }

            else if (tableId == 15)
            {
                otherTableId = (int)SitePublicEnum.TableType.FORM_3;
                if (!GetOtherData(service, "OrderNumber", getOtherIds.ToString().Trim(new char[] { ',' }), otherTableId,
                   out orderTypeNewDt, out erMsg))
                {
                    return false;
                }
            }
            #endregion 补全特殊表附加数据


            Factory.FieldCollect fc = new Factory.FieldCollect();
            string tableName = Navigate.Base.Table.Create(tableId).Name;
            string fieldName = string.Empty;
            long result = -1;
            DBFactory dbFactory = DBFactory.Create(true);

            // For table 17 the related product rows are inserted into T_ProductMaster first,
            // without their Id. Each row's new local ID then replaces the old value in the content
            // rows that refer to it.
            if (tableId == 17)//插入产品数据表数据(内部序列化ProductMaster表保存)
            {
                List<DataRow> remappedMasterRows = new List<DataRow>();
                foreach (DataColumn dc in orderTypeNewDt.Columns)
                {
                    fieldName = dc.ColumnName.ToLower();
                    if (fieldName != SitePublicEnum.TableUtility.Id.ToString().ToLower())
                    {
                        fc.Add(dc.ColumnName);
                    }
                }

                foreach (DataRow dr in orderTypeNewDt.Rows)
                {
                    Factory.FieldValueCollect fvc = new Factory.FieldValueCollect();
                    foreach (DataColumn dc in orderTypeNewDt.Columns)
                    {
                        if (dc.ColumnName.ToLower() == SitePublicEnum.TableUtility.Id.ToString().ToLower())
                        {
                            continue;
                        }
                        fvc.Add(dr[dc]);
                    }
                    try
                    {
                        result = dbFactory.Factory.Insert("T_ProductMaster", fc, fvc);
                    }
                    catch (Exception er)
                    {
                        dbFactory.CloseFactory(true);
                        RuntimeLog.Write.Error("升级同步内容 -->产品T_ProductMaster表数据失败", er);
                        erMsg = er.Message;
                        return false;
                    }
                    if (result <= 0)
                    {
                        dbFactory.CloseFactory(true);
                        erMsg = "插入内容主表数据时失败,表T_ProductMaster";
                        RuntimeLog.Write.Info("升级同步内容主表数据,表ID:" + otherTableId + ",插入内容主表数据时失败");
                        return false;
                    }

                    #region 改变主表数据

                    // Each content row is remapped at most once. For example, if old Id 3 becomes
                    // 8 and old Id 8 becomes 12, a row already moved to 8 must not be picked up
                    // again by Select("MasterId=8") and moved to 12.
                    DataRow[] drResult = masterNewDt.Select("MasterId=" + dr["Id"].ToString());
                    foreach (DataRow drs in drResult)
                    {
                        if (remappedMasterRows.Contains(drs))
                        {
                            continue;
                        }
                        drs["MasterId"] = result;
                        remappedMasterRows.Add(drs);
                    }

                    #endregion 改变主表数据
                }

                // The remapped MasterId values are kept in masterNewDt and are what the insert
                // below writes.
                masterNewDt.AcceptChanges();
            }

            //插入栏目主表数据
            tableName = Navigate.Base.Table.Create(tableId).Name;
            // Content rows are inserted without their Id, so each one gets a new local ID, which
            // is returned in result.
            fc = new Factory.FieldCollect();
            foreach (DataColumn dc in masterNewDt.Columns)
            {
                fieldName = dc.ColumnName.ToLower();
                if (fieldName != SitePublicEnum.TableUtility.Id.ToString().ToLower())
                {
                    fc.Add(dc.ColumnName);
                }
            }

            // Tracks extend rows already remapped, for the same reason as the product case.
            // Without it, a row moved from old master 3 to new 8 would be moved again when old
            // master 8 is handled.
            List<DataRow> remappedExtendRows = new List<DataRow>();
            //插入新数据
            foreach (DataRow dr in masterNewDt.Rows)
            {
                Factory.FieldValueCollect fvc = new Factory.FieldValueCollect();
                foreach (DataColumn dc in masterNewDt.Columns)
                {
                    fieldName = dc.ColumnName.ToLower();

                    if (fieldName == SitePublicEnum.TableUtility.Id.ToString().ToLower())
                    {
                        continue;
                    }

                    if (deviceFields.Contains("," + fieldName + ","))
                    {
                        fvc.Add(false);
                        continue;
                    }

                    if (fieldName == "dataversion")
                    {
                        fvc.Add(DateTime.Now.ToFileTime());
                        continue;
                    }

                    if (dr[dc].GetType().Name == "DateTime" && !string.IsNullOrEmpty(dr[dc].ToString()))
                        fvc.Add(SitePublicFunction.FormatDateTimeToString(_Convert.StrToDateTime(dr[dc].ToString(), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"))));
                    else
                        fvc.Add(dr[dc]);
                }
                try
                {
                    result = dbFactory.Factory.Insert(tableName, fc, fvc);
                }
                catch (Exception er)
                {
                    dbFactory.CloseFactory(true);
                    RuntimeLog.Write.Error("升级同步内容 -->添加" + tableName + "表数据失败", er);
                    erMsg = er.Message;
                    return false;
                }
                // Here a result of 0 also counts as failure, since result must be a new row ID.
                if (result <= 0)
                {
                    dbFactory.CloseFactory(true);
                    erMsg = "插入内容数据时失败,表" + tableName;
                    RuntimeLog.Write.Info("升级同步内容数据,表ID:" + tableId + ",插入内容数据时失败");
                    return false;
                }

                #region 改变扩展表数据MasterId外键关系

                // extendInsertTypeIds holds the column name "MasterId". Select finds the extend
                // rows still pointing at the remote ID of the row just inserted.
                DataRow[] drResult = extendsNewDt.Select(extendInsertTypeIds + "=" + dr["Id"].ToString());

                foreach (DataRow drs in drResult)
                {
                    if (remappedExtendRows.Contains(drs))
                    {
                        continue;
                    }
                    drs[extendInsertTypeIds] = result;
                    remappedExtendRows.Add(drs);
                }
                #endregion 改变扩展表数据MasterId外键关系

            }

            extendsNewDt.AcceptChanges();//保存改变,这样后面的插入扩展表方法不用修改


            //插入扩展表新数据
            tableName = Navigate.Base.Table.Create(TableRelation.GetExtendTable(tableId)).Name;
            fc = new Factory.FieldCollect();
            foreach (DataColumn dc in extendsNewDt.Columns)
            {
                fieldName = dc.ColumnName.ToLower();
                if (fieldName != SitePublicEnum.TableUtility.Id.ToString().ToLower())
                {
                    fc.Add(dc.ColumnName);
                }
            }
            // Extend rows are inserted with their remapped MasterId and a new local Id.
            foreach (DataRow dr in extendsNewDt.Rows)
            {
                Factory.FieldValueCollect fvc = new Factory.FieldValueCollect();
                foreach (DataColumn dc in extendsNewDt.Columns)
                {
                    fieldName = dc.ColumnName.ToLower();
                    if (fieldName == SitePublicEnum.TableUtility.Id.ToString().ToLower())
                    {
                        continue;
                    }

                    if (fieldName == "dataversion")
                    {
                        fvc.Add(DateTime.Now.ToFileTime());
                        continue;
                    }

                    if (dr[dc].GetType().Name == "DateTime" && !string.IsNullOrEmpty(dr[dc].ToString()))
                        fvc.Add(SitePublicFunction.FormatDateTimeToString(_Convert.StrToDateTime(dr[dc].ToString(), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"))));
                    else
                        fvc.Add(dr[dc]);
                }
                try
                {
                    result = dbFactory.Factory.Insert(tableName, fc, fvc);
                }
                catch (Exception er)
                {
                    dbFactory.CloseFactory(true);
                    RuntimeLog.Write.Error("升级同步内容 -->添加" + tableName + "表数据失败", er);
                    erMsg = er.Message;
                    return false;
                }
                if (result <= 0)
                {
                    dbFactory.CloseFactory(true);
                    erMsg = "插入内容数据时失败,表" + tableName;
                    RuntimeLog.Write.Info("升级同步内容数据,表ID:" + extendId + ",插入内容扩展数据时失败");
                    return false;
                }
            }
            //补全栏目内容数据
            if (tableId == 15)//插入栏目明细数据T_OrderDetails
            {
                fc = new Factory.FieldCollect();
                foreach (DataColumn dc in orderTypeNewDt.Columns)
                {
                    if (dc.ColumnName.ToLower() != SitePublicEnum.TableUtility.Id.ToString().ToLower())
                    {
                        fc.Add(dc.ColumnName);
                    }
                }
                foreach (DataRow dr in orderTypeNewDt.Rows)
                {
                    Factory.FieldValueCollect fvc = new Factory.FieldValueCollect();
                    foreach (DataColumn dc in orderTypeNewDt.Columns)
                    {
                        fieldName = dc.ColumnName.ToLower();

                        if (fieldName == SitePublicEnum.TableUtility.Id.ToString().ToLower())
                        {
                            continue;
                        }

                        if (fieldName == "dataversion")
                        {
                            fvc.Add(DateTime.Now.ToFileTime());
                            continue;
                        }
                        if (dr[dc].GetType().Name == "DateTime" && !string.IsNullOrEmpty(dr[dc].ToString()))
                            fvc.Add(SitePublicFunction.FormatDateTimeToString(_Convert.StrToDateTime(dr[dc].ToString(), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"))));
                        else
                            fvc.Add(dr[dc]);
                    }
                    try
                    {
                        result = dbFactory.Factory.Insert("T_OrderDetails", fc, fvc);
                    }
                    catch (Exception er)
                    {
                        dbFactory.CloseFactory(true);
                        RuntimeLog.Write.Error("升级同步内容 -->添加T_OrderDetails表数据失败", er);
                        erMsg = er.Message;
                        return false;
                    }
                    if (result <= 0)
                    {
                        dbFactory.CloseFactory(true);
                        erMsg = "插入内容附加数据时失败,表T_ProductMaster";
                        RuntimeLog.Write.Info("升级同步内容附加数据,表ID:" + otherTableId + ",插入内容附加数据时失败");
                        return false;
                    }
                }
            }
            dbFactory.CloseFactory(false);
            // Image paths found in the content extend rows are appended to the download list.
            GetRemotImage(SitePublicEnum.TableType.内容, tableId, extendsNewDt, out erMsg);

            return true;
        }

        /// <summary>
        /// 补全其他表内容数据 T_Newextends，T_Linkextends
        /// </summary>
        /// <param name="tableId">内容主表ID</param>
        /// <param name="erMsg">信息</param>
        /// <returns></returns>
        private bool UpdateExtendContents(CommonWebService service, int tableId, out string erMsg)
        {

            long extendId = TableRelation.GetExtendTable(tableId);
            string tableName = string.Empty;
            StringBuilder alreadyIds = new StringBuilder();
            if (extendId != 122 && extendId != 129) //122 t_newextends,129 t_linkextends
            {
                erMsg = "不是t_newextends和t_linkextends的扩展数据";
                return true;
            }

            // The bound is chosen by extend table ID. Only master rows below it are looked up,
            // which follows the partial approach described above.
            string condition = "id<383";
            if (extendId == 129)
            {
                condition = "id<43";
            }

            // A first factory is opened with Create(false) to read master IDs. The write pass
            // below opens a new one with Create(true).
            DBFactory dbFactory = DBFactory.Create(false);
            tableName = Navigate.Base.Table.Create(tableId).Name;
            DataTable master = dbFactory.Factory.Open(tableName, new Factory.FieldCollect("Id"), condition, string.Empty, 0, 0);
            if (master != null && master.Rows.Count > 0)
            {
                foreach (DataRow dr in master.Rows)
                {
                    alreadyIds.Append(",").Append(dr["Id"].ToString());
                }
                dbFactory.CloseFactory(false);
            }
            else
            {
                // When no local master rows fall below the bound, the step reports success and
                // does nothing.
                erMsg = "内容扩展找不到主表数据！tableName:" + tableName + "-condition:" + condition;
                dbFactory.CloseFactory(true);
                return true;
            }

            string time = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            string alreadyId = alreadyIds.ToString().Trim(new char[] { ',' });

            // Asks for the extend rows of those master IDs, signed as extend table ID, ID list,
            // time and public key.
            DataTable newData = GetRemoteNewData(service, "GetExistExtendTableContent", (int)extendId, alreadyId, time,
                                Encrypt.MD5(extendId + alreadyId + time + SitePublicFunction.PublicKey));

            if (newData == null)
            {
                erMsg = "获取内容扩展数据失败";
                RuntimeLog.Write.Info("获取内容扩展数据失败,表ID：" + extendId);
                return false;
            }

            if (newData.Columns.Count == 2 && newData.Columns.Contains("number") && newData.Columns.Contains("description"))
            {
                if (newData.Rows[0][0].ToString() == "-1004")
                {
                    erMsg = "扩展表没有数据";
                    return true;
                }

                erMsg = newData.Rows[0][1].ToString();
                RuntimeLog.Write.Info("升级同步内容扩展数据失败,表ID:" + extendId + ",远程消息:" + erMsg);
                return false;
            }

            if (newData.Rows.Count == 0)
            {
                erMsg = "扩展表不存在数据";
                RuntimeLog.Write.Info("升级同步内容扩展数据,表ID:" + extendId + ",扩展表不存在数据");
                return false;
            }

            string fieldName = string.Empty;
            Factory.FieldCollect fc = new Factory.FieldCollect();
            long result = -1;
            tableName = Navigate.Base.Table.Create(TableRelation.GetExtendTable(tableId)).Name;
            dbFactory = DBFactory.Create(true);

            foreach (DataColumn dc in newData.Columns)
            {
                fieldName = dc.ColumnName.ToLower();
                if (fieldName != SitePublicEnum.TableUtility.Id.ToString().ToLower())
                {
                    fc.Add(dc.ColumnName);
                }
            }

            foreach (DataRow dr in newData.Rows)
            {
                #region 每条都判断扩展数据是否已存在
                try
                {
                    // A row is inserted only when no local extend row has the same MasterId and
                    // DeviceType, so repeated runs add only the rows that are missing.
                    DataTable dt = dbFactory.Factory.Open(tableName, new Factory.FieldCollect("Id"), "MasterId=" + dr["MasterId"] + " and DeviceType=" + dr["DeviceType"], string.Empty, 0, 0);
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        continue;
                    }
                }
                catch (Exception er)
                {
                    dbFactory.CloseFactory(true);
                    erMsg = "升级同步内容扩展表失败TableId:" + tableId + "原因：" + er.Message;
                    RuntimeLog.Write.Error(erMsg, er);
                    return false;
                }
                #endregion

                Factory.FieldValueCollect fvc = new Factory.FieldValueCollect();
                foreach (DataColumn dc in newData.Columns)
                {
                    fieldName = dc.ColumnName.ToLower();
                    if (fieldName == SitePublicEnum.TableUtility.Id.ToString().ToLower())
                    {
                        continue;
                    }

                    if (fieldName == "dataversion")
                    {
                        fvc.Add(DateTime.Now.ToFileTime());
                        continue;
                    }

                    if (dr[dc].GetType().Name == "DateTime" && !string.IsNullOrEmpty(dr[dc].ToString()))
                        fvc.Add(SitePublicFunction.FormatDateTimeToString(_Convert.StrToDateTime(dr[dc].ToString(), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"))));
                    else
                        fvc.Add(dr[dc]);
                }
                try
                {
                    result = dbFactory.Factory.Insert(tableName, fc, fvc);
                }
                catch (Exception er)
                {
                    dbFactory.CloseFactory(true);
                    erMsg = "升级同步内容扩展表失败TableId:" + tableId + "原因：" + er.Message;
                    RuntimeLog.Write.Error(erMsg, er);
                    return false;
                }
                if (result <= 0)
                {
                    dbFactory.CloseFactory(true);
                    erMsg = "插入内容数据时失败,表" + tableName;
                    RuntimeLog.Write.Info("升级同步内容数据,表ID:" + extendId + ",插入内容扩展数据时失败");
                    return false;
                }
            }

            dbFactory.CloseFactory(false);
            erMsg = "升级同步内容扩展表成功!--extendTableId:" + extendId + "tableId:" + tableId;
            return true;
        }

        /// <summary>
        /// 获取关联表数据
        /// </summary>
        /// <param name="idField">用于查询通过哪个字段来获取数据</param>
        /// <param name="getIds">用于查询ID列表</param>
        /// <param name="tableId">用于获取的表ID</param>
        /// <param name="dtTemp">获取的数据</param>
        /// <param name="erMsg">错误信息</param>
        /// <returns></returns>
        private bool GetOtherData(CommonWebService service, string idField, string getIds, int tableId, out DataTable dtTemp, out string erMsg)
        {
            erMsg = string.Empty;
            dtTemp = null;


            string time = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            // Signed as the MD5 of table ID, field name, value list, time and public key, the
            // order this file's GetOtherTableContent checks.
            dtTemp = GetRemoteNewData(service, "GetOtherTableContent", tableId, idField, getIds, time,
                Encrypt.MD5(tableId + idField + getIds + time + SitePublicFunction.PublicKey));

            if (dtTemp == null)
            {
                erMsg = "获取附加数据失败";
                RuntimeLog.Write.Info("获取附加数据失败,表ID：" + tableId);
                return false;
            }

            // Unlike the other helpers, both -1004 and an empty table return false here, with
            // erMsg left empty in those cases.
            if (dtTemp.Columns.Count == 2 && dtTemp.Columns.Contains("number") && dtTemp.Columns.Contains("description"))
            {
                if (dtTemp.Rows[0][0].ToString() == "-1004")
                {
                    return false;
                }
                erMsg = dtTemp.Rows[0][1].ToString();
                RuntimeLog.Write.Info("升级同步附加数据失败,表ID:" + tableId + ",远程消息:" + erMsg);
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
        /// 获取图片路径，用缓存类，防止文件被锁
        /// </summary>
        private void GetRemotImage(SitePublicEnum.TableType tableType, int tableId, DataTable dt, out string erMsg)
        {
            erMsg = string.Empty;
            // A null or empty table adds nothing to the list file.
            if (dt == null || dt.Rows.Count == 0)
            {
                return;
            }
            List<string> filesAddress = new List<string>();
            int modelId = -1;
            // Picks the model used for folder lookup. Only content and type tables have one, and
            // any other kind gives -1.
            switch (tableType)
            {
                case SitePublicEnum.TableType.内容:
                    modelId = (int)SitePublicEnum.Model.内容;
                    break;
                case SitePublicEnum.TableType.类别:
                    modelId = (int)SitePublicEnum.Model.类别;
                    break;
                default:
                    modelId = -1;
                    break;
            }
            string url = string.Empty;
            // A table not mapped to a navigate type produces no paths.
            NavigateType navigateType = TableToNavigateType.Create(tableId).NavigateType;
            if (navigateType.ID < 1)
            {
                return;
            }

            //获取所有列为字符串类型
            foreach (DataColumn dc in dt.Columns)
            {
                // The column type is judged from the first row only. A column is scanned when that
                // row holds a string or DBNull.
                if (dt.Rows[0][dc].GetType().Name != "String" && dt.Rows[0][dc].GetType().Name != "DBNull")
                {
                    continue;
                }

                // The save folder is resolved at most once per column, the first time a plain file
                // name is found in it.
                string saveFloderUrl = string.Empty;
                foreach (DataRow dr in dt.Rows)
                {
                    string columnValue = dr[dc].ToString();
                    if (string.IsNullOrEmpty(columnValue))
                    {
                        continue;
                    }

                    //内容包含<img src=>图片信息
                    if (System.Text.RegularExpressions.Regex.IsMatch(columnValue,
                        @".*<\s*img.*src.*", System.Text.RegularExpressions.RegexOptions.IgnoreCase))
                    {
                        // Extracts each src value ending in png, jpg or gif. For example,
                        // src="/up/x.jpg" gives "/up/x.jpg" once the text after '=' loses its
                        // leading double or single quote.
                        foreach (System.Text.RegularExpressions.Match imgUrl in System.Text.RegularExpressions.Regex.Matches(columnValue,
                            @"src\s*=\s*.*?\.(png|jpg|gif)", System.Text.RegularExpressions.RegexOptions.IgnoreCase))
                        {
                            string imgUr = imgUrl.Value.Substring(imgUrl.Value.IndexOf("=") + 1).TrimStart('"');
                            url = imgUr.TrimStart('\'');
                            // Absolute http and https addresses are skipped, so only site-relative
                            // paths are queued.
                            if (!url.StartsWith("http://") && !url.StartsWith("https://"))
                            {
                                filesAddress.Add(url);
                            }
                        }
                        // A value that contains an img tag is not scanned again as a plain file
                        // list.
                        continue;
                    }

                    //非<img src=/>内容图片信息
                    foreach (System.Text.RegularExpressions.Match val in System.Text.RegularExpressions.Regex.Matches(columnValue,
                        @"[,]{0,1}.*?\.(jpg|png|gif)", System.Text.RegularExpressions.RegexOptions.IgnoreCase))
                    {
                        // Plain values are scanned as comma-separated file names. For example,
                        // "a.jpg,b.png" in a column whose folder resolves to "/Upload/News" queues
                        // "/Upload/News/a.jpg" and "/Upload/News/b.png".
                        if (string.IsNullOrEmpty(saveFloderUrl))
                        {
                            Navigate.Field.Field field = Navigate.Field.Field.Create(tableId, dc.ColumnName);
                            // When the column has no field definition, the match is logged and not
                            // queued. The lookup is tried again on the next match because the
                            // folder is still empty.
                            if (field.ID < 1)
                            {
                                RuntimeLog.Write.Info("获取图片失败，无效的图片路径,字段名称:" + dc.ColumnName);
                            }
                            else
                            {
                                // The folder comes from the navigate type for this model, column
                                // and edit type. Backslashes become '/' and a leading '/' is
                                // added, so DownFile can use the result as a URL path too.
                                saveFloderUrl = "/" + navigateType.FileSaveFloter((SitePublicEnum.Model)modelId, dc.ColumnName, field.EditType).Replace("\\", "/");
                            }
                        }
                        if (!string.IsNullOrEmpty(saveFloderUrl))
                        {
                            filesAddress.Add(saveFloderUrl + "/" + val.Value.TrimStart(','));
                        }
                    }

                }
            }

            // Each path becomes one line ending in CRLF, which is the format DoDown reads back.
            StringBuilder content = new StringBuilder();
            foreach (string str in filesAddress)
            {
                content.Append(str).Append("\r\n");
            }

            RuntimeLog.Write.Info("获取下载的图片,图片总数:" + filesAddress.Count + "-TableID：" + tableId + "-tableType" + tableType);
            //缓存图片
            try
            {
                // The list file is appended to when it exists, so paths from several steps and
                // runs accumulate until DoDown renames it.
                if (File.Exists(_cachePath))
                {
                    File.AppendAllText(_cachePath, content.ToString());
                }
                else
                {
                    File.WriteAllText(_cachePath, content.ToString());
                }
            }
            catch (Exception er)
            {
                // A write failure is logged and not rethrown, so the sync step continues without
                // those paths.
                RuntimeLog.Write.Error("升级同步,缓存更新的图片时失败", er);
            }
        }

        /// <summary>
        /// 版本一致性检测
        /// </summary>
        /// <param name="siteVersion">站点端的版本</param>
        /// <returns></returns>
        private bool GetCheckUpdateVersion(CommonWebService service, int siteVersion, out string erMsg)
        {
            erMsg = string.Empty;

            string time = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            DataTable dt = GetRemoteNewData(service, "CheckUpdateVersion", siteVersion, time,
                   Encrypt.MD5(siteVersion + time + SitePublicFunction.PublicKey));

            // A null or empty reply counts as a failed check.
            if (dt == null || dt.Rows.Count == 0)
            {
                erMsg = "检测站点和服务器版本时失败";

                RuntimeLog.Write.Info("升级检测站点和服务器版本时失败,远程返回数据为空");
                return false;
            }

            if (dt.Columns.Count == 2 && dt.Columns.Contains("number")
                    && dt.Columns.Contains("description"))
            {
                // A reply with the two-column result shape passes only when its number is "2", the
                // match code of this file's CheckUpdateVersion. A reply of any other shape is
                // accepted.
                if (dt.Rows[0][0].ToString() != "2")
                {
                    erMsg = dt.Rows[0][1].ToString();
                    RuntimeLog.Write.Info("升级检测站点和服务器版本时失败,siteVersion:" + siteVersion + ",原因:" + erMsg);
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        ///  下载远程文件到本地相同的虚拟路径
        /// </summary>
        /// <param name="savePath">文件虚拟路径地址</param>
        /// <returns>是否成功</returns>
        private bool DownFile(string savePath)
        {
            // savePath is a site-relative path starting with '/' that is appended to the
            // application base directory.
            string localPath = AppDomain.CurrentDomain.BaseDirectory.TrimEnd('\\') + savePath;
            try
            {
                string basePath = Path.GetFullPath(AppDomain.CurrentDomain.BaseDirectory).TrimEnd('\\') + "\\";
                string fullPath = Path.GetFullPath(localPath);
                if (!fullPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase))
                {
                    RuntimeLog.Write.Info("同步升级图片或文件,无效的文件路径:" + savePath);
                    return false;
                }
            }
            catch (Exception er)
            {
                RuntimeLog.Write.Error("同步升级图片或文件,无效的文件路径:" + savePath, er);
                return false;
            }

            // A file that already exists counts as done, so an interrupted list can be processed
            // again without downloading files twice.
            if (File.Exists(localPath))
            {
                return true;
            }

            // The folder is cut at the last '/', so savePath must use forward slashes, as
            // GetRemotImage produces.
            string dir = localPath.Substring(0, localPath.LastIndexOf("/"));
            if (!Directory.Exists(dir))
            {
                try
                {
                    Directory.CreateDirectory(dir);
                }
                catch (Exception er)
                {
                    RuntimeLog.Write.Error("同步升级图片或文件,创建文件夹失败", er);
                    return false;
                }
            }

            // The remote file is read from the same path under _updateFromDomain.
            string url = _updateFromDomain + savePath;//远程文件虚拟路径

            HttpWebRequest req = (HttpWebRequest)WebRequest.Create(url);
            HttpWebResponse res = null;
            Stream rs = null;
            Stream fs = null;
            try
            {
                res = (HttpWebResponse)req.GetResponse();
                rs = res.GetResponseStream();
                // FileMode.Create creates the file or truncates an existing one. The copy only
                // starts after the response stream and the file are both open.
                fs = new FileStream(localPath, FileMode.Create);//打开一个文件

            }
            catch (Exception er)
            {
                RuntimeLog.Write.Error("同步升级图片或文件,获取文件:" + _updateFromDomain + savePath + ",失败", er);
                if (res != null)
                {
                    res.Close();
                }
                return false;
            }

            try
            {
                // Copies in 1 KB chunks until Read returns 0, then flushes the file.
                byte[] buffer = new byte[1024];
                int rsData = rs.Read(buffer, 0, buffer.Length);
                while (rsData > 0)
                {
                    fs.Write(buffer, 0, rsData);
                    rsData = rs.Read(buffer, 0, buffer.Length);
                }
                fs.Flush();
            }
            catch (Exception er)
            {
                RuntimeLog.Write.Error("同步升级图片或文件,获取文件:" + _updateFromDomain + savePath + ",失败", er);
                return false;
            }
            finally
            {
                // The file, the response stream and the response are closed whether the copy
                // succeeded or threw.
                fs.Close();
                fs.Dispose();
                rs.Close();
                rs.Dispose();
                res.Close();
            }
            res = null;
            req = null;

            return true;
        }

        /// <summary>
        /// 多线程下载文件
        /// </summary>
        public static void DownloadFiles()
        {
            // The flag keeps a second call from starting another download thread while one is
            // running. DoDown clears it on every exit path.
            if (_downLoadRuning)
            {
                return;
            }
            _downLoadRuning = true;
            _downLoadFile = new Thread(new ThreadStart(DoDown));
            _downLoadFile.IsBackground = true;
            _downLoadFile.Start();
            // The caller waits 50 ms after starting the thread before it returns.
            System.Threading.Thread.Sleep(50);
        }

        private static void DoDown()
        {
            // Rebuilds the remote address the same way UpdateData does when no run in this process
            // has set it.
            if (string.IsNullOrEmpty(_updateFromDomain))
            {
                _updateFromDomain = "http://5." + SitePublicValue.RunEnvironmentUrlPrefix + "industry.service.example";
            }

            string[] files;
            List<Business.Others.ThreadInfo> list;
            // A fresh list replaces any old .bak, is renamed to .bak and read from there. Paths
            // that GetRemotImage appends during the download then go into a new list for the next
            // call.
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
                files = File.ReadAllLines(_cachePath + ".bak", Encoding.UTF8);
            }
            else
            {
                // When only a .bak remains, it is read again and its files are retried. Files
                // already on disk are skipped by DownFile.
                if (File.Exists(_cachePath + ".bak"))
                {
                    files = File.ReadAllLines(_cachePath + ".bak", Encoding.UTF8);
                }
                else
                {
                    //清除同步进程
                    list = Business.Others.ThreadInfo.Query("CommandType=" + (int)SitePublicThread.CommandType.升级获取图片, string.Empty, 0, 0);
                    // With no list at all, every queued image-fetch record is deleted and the
                    // thread ends.
                    foreach (Business.Others.ThreadInfo li in list)
                    {
                        SitePublicThread.DelThread(li.Identify, true);
                    }
                    _downLoadRuning = false;
                    return;
                }
            }
            RuntimeLog.Write.Info("升级同步,下载图片开始,总数量:" + files.Length);

            // DownFile is an instance method, so this static method creates an instance to call
            // it.
            APITorneniaUpdate tornenia = new APITorneniaUpdate();
            foreach (string file in files)
            {
                // Each result is ignored. DownFile logs its own failures, and one failed file does
                // not stop the others.
                tornenia.DownFile(file);
            }

            RuntimeLog.Write.Info("升级同步,下载图片完成");
            //清除同步进程
            list = Business.Others.ThreadInfo.Query("CommandType=" + (int)SitePublicThread.CommandType.升级获取图片, string.Empty, 0, 0);
            // Only the first queued record of this command type is removed here, whereas the
            // no-list case above removes them all.
            if (list.Count > 0)
            {
                SitePublicThread.DelThread(list[0].Identify, true);
            }

            try
            {
                // Deleting the .bak marks the list as done. If deletion fails, the file is read
                // again on the next call.
                File.Delete(_cachePath + ".bak");
            }
            catch (Exception er)
            {
                RuntimeLog.Write.Error("升级同步,删除缓存备份文件失败", er);
            }
            // Clearing the flag lets the next DownloadFiles call start a new thread.
            _downLoadRuning = false;
        }
        #endregion 同步请求代码

        #endregion 同步核心代码
    }
}
