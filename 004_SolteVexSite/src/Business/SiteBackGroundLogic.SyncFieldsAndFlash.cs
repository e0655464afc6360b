/*
 * Provides back-office data operations for the site. These copy field values between the PC,
 * mobile (M_) and App (App_) column sets of a record tree, check site access, and pick and create
 * upload folders per module. They also register display fields, flatten synced column names, and
 * read or save HTML export entries, receive-email settings, Flash navigation layouts, Flash
 * element sets and option values. Every database method follows one pattern: get a factory from
 * FactoryTranscation.OpenConnection, work inside try, then on every exit call CloseConnection with
 * true as its third argument on failure and false on success. Failures are logged, and the result
 * comes back as null, -1, false or empty, with erMsg carrying the exception text where a method
 * sets it.
 */
using System;
using System.Text;
using System.Data;
using System.Text.RegularExpressions;
using System.Web;
using Shove;
using System.IO;
using SolteVex.Site.Business;


namespace SolteVex.Site.Business
{
    public partial class SiteBackGroundLogic
    {
        public partial class BackLogic
        {
            /// <summary>
            /// 处理SYN类型的字段同步
            /// </summary>
            /// <param name="typeTable">一创C表</param>
            /// <param name="lineId">记录的编号</param>
            /// <param name="dataType">所属模块数据类型</param>
            /// <param name="synFields">字段的集合，多个字段用“,”分开</param>
            /// <param name="isSyncPC">是否同步PC</param>
            /// <param name="isSyncMobile">是否同步手机</param>
            /// <param name="isSyncApp">是否同步App</param>
            /// <param name="erMsg">处理异常时返回的错误信息</param>
            /// <returns>成功返回True;失败返回False</returns>
            public bool SynDeviceType(string typeTable, long lineId, int dataType, string synFields, bool isSyncPC, bool isSyncMobile, bool isSyncApp, out string erMsg)
            {
                // colHead is the column prefix of the source device: dataType 2 reads M_ columns,
                // 4 reads App_ columns, and any other value, such as 1, reads the unprefixed PC
                // columns.
                erMsg = "";
                string colHead = "";
                if (dataType == 2)
                {
                    colHead = "M_";
                }
                else if (dataType == 4)
                {
                    colHead = "App_";
                }
                // The connection uses the instance's shared factory and transaction flag, and the
                // same flag is passed back on every close below, so each exit path must call
                // CloseConnection exactly once.
                Shove.DatabaseFactory.Factory factory = FactoryTranscation.OpenConnection(_factory, _isOpenTransaction);
                DataTable dt = null;
                try
                {
                    // The record is loaded only to learn its ParentIDList and which columns the
                    // table has; every column is read so IsSyncColumn can check names against the
                    // table schema.
                    dt = factory.Open(typeTable, null, "Id=" + lineId, "", 0, 0);
                    // A missing record is a failure, but erMsg stays empty, so callers see only
                    // false.
                    if (dt == null || dt.Rows.Count == 0)
                    {
                        FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, _isOpenTransaction);
                        return false;
                    }
                    StringBuilder sbSql = new StringBuilder();
                    sbSql.Append("update " + typeTable + " set ");
                    // DataVersion always changes, so the statement stays valid even when no field
                    // or device clause is appended after it.
                    sbSql.Append("DataVersion=" + DateTime.Now.ToFileTime() + "");
                    //父级反向同步
                    if (!String.IsNullOrEmpty(dt.Rows[0]["ParentIDList"].ToString()))
                    {
                        // When the record has ancestors, the update is aimed at the last id in
                        // ParentIDList rather than at the record itself. Example: ',3,7,' splits
                        // with empty parts dropped into 3 and 7, so lineId becomes 7; an entry
                        // that does not parse gives -1.
                        string[] spId = dt.Rows[0]["ParentIDList"].ToString().Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                        lineId = Shove._Convert.StrToInt(spId[spId.Length - 1], -1);
                    }

                    // Each block writes one target device and is skipped when that device is also
                    // the source: dataType 1 never writes PC, 2 never writes mobile, 4 never
                    // writes App.
                    if (dataType != 1)
                    {//pc
                        if (isSyncPC)
                        {
                            // synFields is split on commas with empty parts dropped, so
                            // ',Title,,Intro,' yields Title and Intro. A field gets a clause only
                            // when IsSyncColumn finds both its target and its source column.
                            foreach (string fileName in synFields.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
                            {
                                if (IsSyncColumn(dt, "", fileName, colHead))
                                {
                                    // The CASE keeps the target value when DeviceP is already 1 or
                                    // the target is not null, and copies the source only into a
                                    // null target of an unflagged device. Example: dataType 2 with
                                    // field Title gives 'Title=case when DeviceP=1 then Title when
                                    // Title is null then [M_Title] else Title end'.
                                    sbSql.Append("," + fileName + "=case when DeviceP=1 then " + fileName + " when " + fileName + " is null then [" + colHead + fileName + "] else " + fileName + " end ");
                                }
                            }
                            // The device flag is set in the same UPDATE; SQL evaluates the CASE
                            // against the row's old values, so this run still copies, while later
                            // runs keep the target as it is.
                            sbSql.Append(",DeviceP=1");
                        }

                    }
                    if (dataType != 2)
                    {//mobile
                        if (isSyncMobile)
                        {
                            foreach (string fileName in synFields.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
                            {
                                if (IsSyncColumn(dt, "M_", fileName, colHead))
                                {
                                    // Same rule for the mobile columns, guarded by DeviceM; the
                                    // source is still the colHead column chosen from dataType.
                                    sbSql.Append(",M_" + fileName + "=case when DeviceM=1 then M_" + fileName + " when M_" + fileName + " is null then [" + colHead + fileName + "] else M_" + fileName + " end ");
                                }
                            }
                            sbSql.Append(",DeviceM=1");
                        }
                    }
                    if (dataType != 4)
                    {//app
                        if (isSyncApp)
                        {
                            foreach (string fileName in synFields.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
                            {
                                if (IsSyncColumn(dt, "App_", fileName, colHead))
                                {
                                    // Same rule for the App columns, guarded by DeviceApp.
                                    sbSql.Append(",App_" + fileName + "=case when DeviceApp=1 then App_" + fileName + " when App_" + fileName + " is null then [" + colHead + fileName + "] else App_" + fileName + " end ");
                                }
                            }
                            sbSql.Append(",DeviceApp=1");
                        }
                    }
                    // The update reaches the chosen row and every row whose ParentIDList contains
                    // its id, so a whole subtree syncs in one statement. The pattern '%,7,%' only
                    // matches when ids in the list are stored with a comma on both sides.
                    sbSql.Append(" where (Id=" + lineId + " or ParentIDList like '%," + lineId + ",%')");
                    factory.ExecuteNonQuery(SitePublicFunction.ConvertSqlForDbs(sbSql.ToString()));
                }
                catch (Exception ex)
                {
                    // Exceptions are logged and reported only as false; erMsg is not filled on
                    // this path.
                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, _isOpenTransaction);
                    SitePublicFunction.RecordError(ex);
                    return false;
                }
                FactoryTranscation.CloseConnection(factory, _isOpenTransaction, false, _isOpenTransaction);
                return true;
            }

            /// <summary>
            /// True only when the table has both the target column (prefix plus name) and the
            /// source column (colHead plus name); if either is missing, the field is left out of
            /// the update without any error.
            /// </summary>
            private static bool IsSyncColumn(DataTable dt, string prefix, string fileName, string colHead)
            {
                return dt.Columns.Contains(prefix + fileName) && dt.Columns.Contains(colHead + fileName);
            }

            /// <summary>
            /// Grants access immediately when eimsId equals the site owner id, with no database
            /// call; otherwise access depends on a row with that id existing in T_TempImpowerUser.
            /// </summary>
            public bool IsEIMSVisitPower(int eimsId, out string erMsg)
            {
                erMsg = "";
                if (eimsId == SitePublicValue.SiteInfo.OwnerId)
                {
                    return true;
                }
                Shove.DatabaseFactory.Factory factory = FactoryTranscation.OpenConnection(_factory, _isOpenTransaction);
                DataTable dt = null;
                try
                {
                    // Only the id column is fetched, because the caller needs just existence and
                    // not the row's content.
                    dt = factory.Open("T_TempImpowerUser", new Shove.DatabaseFactory.Factory.FieldCollect("id"), "id=" + eimsId, "", 0, 0);
                }
                catch (Exception ex)
                {
                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, _isOpenTransaction);
                    // A failed query is a denial that carries the exception text, unlike the
                    // empty-result denial below, which carries a fixed message.
                    erMsg = ex.ToString();
                    SitePublicFunction.RecordError(ex);
                    return false;
                }
                FactoryTranscation.CloseConnection(factory, _isOpenTransaction, false, _isOpenTransaction);
                // The connection is already closed here, so an empty result is treated as a denial
                // rather than an error and does not pass the failure flag to CloseConnection.
                if (dt == null || dt.Rows.Count == 0)
                {
                    erMsg = "无网站访问权";
                    return false;
                }
                return true;
            }
            /// <summary>
            /// 获取文件或图片保存的文件夹
            /// </summary>
            /// <param name="naviType">模块名称</param>
            /// <param name="option">文件或图片的要求类型</param>
            /// <param name="colName">文件或图片保存所在的字段的名称</param>
            /// <param name="fileType">上传文件类型（图片或文件）</param>
            /// <returns>文件夹路径</returns>
            public string GetNaviFileSaveFloter(string naviType, SitePublicEnum.Model option, string colName, string fileType)
            {
                // Device prefixes are stripped by trimming character sets, not whole strings:
                // every leading 'M' and '_' is removed, then every leading 'A', 'p' and '_'. So
                // 'M_BigImageUrl' and 'App_BigImageUrl' both become 'BigImageUrl' before the
                // column comparisons below.
                colName = colName.TrimStart(new char[] { 'M', '_' }).TrimStart(new char[] { 'A', 'p', 'p', '_' });
                string floter = string.Empty;
                // An empty or null module name returns immediately, before any folder is checked
                // or created.
                if (string.IsNullOrEmpty(naviType))
                {
                    return "";
                }
                // For this module fileType is ignored: content uploads go to NewsImgs, with the
                // Big subfolder only for the big-image columns, and any other option goes to the
                // Types subfolder.
                if (naviType == "新闻")
                {
                    if (option == SitePublicEnum.Model.content)
                    {
                        if (colName == "BigImageUrl" || colName == "W_BigImageUrl")
                        {
                            floter = "Private\\NewsImgs\\Big";
                        }
                        else if (colName == "SmallImageUrl" || colName == "W_SmallImageUrl")
                        {
                            floter = "Private\\NewsImgs";
                        }
                        else
                        {
                            floter = "Private\\NewsImgs";
                        }
                    }
                    else
                    {
                        floter = "Private\\NewsImgs\\Types";
                    }
                }
                else if (naviType == "产品")
                {
                    // Three upload kinds count as images here, including the multi-image one; any
                    // other fileType is treated as a file upload.
                    if (fileType == "图片" || fileType == "图片上传" || fileType == "多图上传")
                    {
                        if (option == SitePublicEnum.Model.type)
                        {
                            floter = "Private\\ProductImg\\Types";
                        }
                        else
                        {
                            // For content images the folder follows the column: W_ variants share
                            // the folders of their plain names, and an unmatched column goes to
                            // Other. Example: 'M_SmallImageUrl' was trimmed to 'SmallImageUrl', so
                            // it maps to ProductImg\Small.
                            if (colName == "BigImageUrl")
                            {
                                floter = "Private\\ProductImg\\Big";
                            }
                            else if (colName == "IndexImage" || colName == "SmallImageUrl")
                            {
                                floter = "Private\\ProductImg\\Small";
                            }
                            else if (colName == "FileUrl")
                            {
                                floter = "Private\\ProductFiles";
                            }
                            else if (colName == "W_BigImageUrl")
                            {
                                floter = "Private\\ProductImg\\Big";
                            }
                            else if (colName == "W_SmallImageUrl")
                            {
                                floter = "Private\\ProductImg\\Small";
                            }
                            else
                            {
                                floter = "Private\\ProductImg\\Other";
                            }
                        }
                    }
                    else
                    {
                        // File uploads split only by option: type-level uploads go to the Types
                        // subfolder, and everything else goes to ProductFiles.
                        if (option == SitePublicEnum.Model.type)
                        {
                            floter = "Private\\ProductFiles\\Types";
                        }
                        else
                        {
                            floter = "Private\\ProductFiles";
                        }
                    }
                }
                else if (naviType == "文件")
                {
                    // Unlike the product module, the multi-image kind is not listed here, so it
                    // falls through to the file folders in the else branch.
                    if (fileType == "图片" || fileType == "图片上传")
                    {
                        if (option == SitePublicEnum.Model.type)
                        {
                            floter = "Private\\FileImgs\\Types";
                        }
                        else if (colName == "IndexImage")
                        {
                            floter = "Private\\Files\\Small";
                        }
                        else if (colName == "DetailImage")
                        {
                            floter = "Private\\Files\\Big";
                        }
                        else
                            floter = "Private\\FileImgs";
                    }
                    else
                    {
                        if (option == SitePublicEnum.Model.type)
                        {
                            floter = "Private\\Files\\Types";
                        }
                        else
                        {
                            floter = "Private\\Files";
                        }
                    }
                }
                else if (naviType == "友情链接")
                {
                    floter = "Private\\LinkImgs";
                }
                else if (naviType == "订购")
                {
                    floter = "Private\\FileImgs";
                }
                else if (naviType == "用户")
                {
                    floter = "Private\\FileImgs";
                }
                else if (naviType == "咨询")
                {
                    // Only the W_ image columns get their own subfolders in this module; other
                    // columns share FileImgs.
                    if (colName == "W_BigImageUrl")
                    {
                        floter = "Private\\FileImgs\\Big";
                    }
                    else if (colName == "W_SmallImageUrl")
                    {
                        floter = "Private\\FileImgs\\Small";
                    }
                    else
                    {
                        floter = "Private\\FileImgs";
                    }
                }
                else if (naviType == "招聘")
                {
                    floter = "Private\\FileImgs";
                }
                else if (naviType == "简历")
                {
                    floter = "Private\\FileImgs";
                }
                else if (naviType == "问卷投票")
                {
                    floter = "Private\\FileImgs";
                }
                else if (naviType.ToLower() == "flash")
                {
                    // The module name is compared in lower case, so 'Flash' and 'FLASH' both land
                    // here.
                    floter = "Private\\Files";
                }
                // Folders are relative to the application base directory and are created on
                // demand. An unknown module leaves floter empty, which resolves to the base
                // directory itself; that directory exists, so the empty string is returned.
                if (!Directory.Exists(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, floter)))
                {
                    try
                    {
                        Directory.CreateDirectory(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, floter));
                    }
                    catch (Exception ex)
                    {
                        // If the folder cannot be created, the error is logged and an empty path
                        // is returned, the same value an unknown module produces.
                        SitePublicFunction.RecordError(ex);
                        return "";
                    }
                }
                return floter;
            }

            /// <summary>
            /// 保存显示的字段
            /// </summary>
            /// <param name="nId">导航的编号</param>
            /// <param name="fieldInfoId">字段的编号</param>
            /// <param name="erMsg">异常信息</param>
            /// <returns>成功返回True，失败返回False</returns>
            public bool ShowField(int nId, int fieldInfoId, out string erMsg)
            {
                erMsg = "";
                string typeName = "";
                Shove.DatabaseFactory.Factory factory = FactoryTranscation.OpenConnection(_factory, _isOpenTransaction);
                DataTable dt = null;
                try
                {
                    // Looks up the column definition to get its display alias and the id of the
                    // table it belongs to.
                    dt = factory.Open("T_TableColumns", new Shove.DatabaseFactory.Factory.FieldCollect("ColumnAliasName", "TableId"), "Id=" + fieldInfoId, "", 0, 0);
                    if (dt == null || dt.Rows.Count == 0)
                    {
                        erMsg = "无效的字段";
                        FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, _isOpenTransaction);
                        return false;
                    }
                    // The stored alias always carries a trailing colon, so 'Title' is stored as
                    // 'Title:'.
                    string colAli = dt.Rows[0]["ColumnAliasName"].ToString() + ":";
                    // TableId is wrapped in commas before searching, so 2 cannot match inside 12.
                    // The three lists choose the config option: type, content or users. An id in
                    // none of them leaves typeName empty, and the query below then matches only
                    // rows whose Option is empty.
                    if (",18,12,6,3,29,30,28,27,58,72,".Contains("," + dt.Rows[0]["TableId"].ToString() + ","))
                    {
                        typeName = "type";
                    }
                    else if (",17,10,5,2,7,15,25,26,57,71,".Contains("," + dt.Rows[0]["TableId"].ToString() + ","))
                    {
                        typeName = "content";
                    }
                    else if (",20,".Contains("," + dt.Rows[0]["TableId"].ToString() + ","))
                    {
                        typeName = "users";
                    }
                    // Returns one row for each TypeId and DataType combination already configured
                    // for this navigation and option; these combinations decide how many new
                    // entries are added.
                    dt = factory.ExecuteQuery(SitePublicFunction.ConvertSqlForDbs(@"
                        select 
                            [Option],NavigateId,TypeId,DataType,count(1) as count 
                        from T_ColumnsConfig 
                        where [Option]='" + typeName + @"' and NavigateId=" + nId + @" group by [Option],NavigateId,TypeId,DataType"));
                    foreach (DataRow row in dt.Rows)
                    {
                        // Every grouped row has a count of at least 1, so one config entry is
                        // inserted per combination. Each entry is enabled, hidden from lists, and
                        // points at fieldInfoId with the colon-suffixed alias.
                        if (Shove._Convert.StrToInt(row["count"].ToString(), 0) > 0)
                        {
                            factory.Insert("T_ColumnsConfig", new Shove.DatabaseFactory.Factory.FieldCollect("Option", "NavigateId", "ColumnId", "ColumnAliasName", "Enabled", "ShowInList", "TypeId", "DataType"),
                                new Shove.DatabaseFactory.Factory.FieldValueCollect(row["Option"], row["NavigateId"], fieldInfoId, colAli, true, false, row["TypeId"], row["DataType"]));
                        }
                    }

                }
                catch (Exception ex)
                {
                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, _isOpenTransaction);
                    erMsg = ex.ToString();
                    // Errors in this method are logged through SysError, and the full exception
                    // text is also returned in erMsg.
                    SitePublicFunction.SysError(ex);
                    return false;
                }
                FactoryTranscation.CloseConnection(factory, _isOpenTransaction, false, _isOpenTransaction);
                return true;
            }

            public virtual DataTable GetSyncFields(string tableName, string condition, out string erMsg)
            {
                erMsg = "";
                // Builds its own factory rather than using the instance's shared one, and closes
                // it on every path below.
                Shove.DatabaseFactory.Factory factory = new Shove.DatabaseFactory.FactoryManager().factory;
                DataTable dtResult = null;
                try
                {
                    // condition is passed straight through as the filter, and rows are ordered by
                    // [Order], which fixes the order and the numbering of the flattened list.
                    dtResult = factory.Open(
                        "T_TableColumns",
                        new Shove.DatabaseFactory.Factory.FieldCollect("ColumnName", "MColumnName", "AppColumnName", "WeixinColumnName"),
                        condition,
                        "[Order]",
                        0, 0);
                }
                catch (Exception ex)
                {
                    erMsg = ex.ToString();
                    factory.Close();
                    SitePublicFunction.RecordError(ex);
                    return null;
                }
                // No matching column definitions gives null, the same as an error; only erMsg
                // tells the two cases apart.
                if (dtResult == null || dtResult.Rows.Count == 0)
                {
                    factory.Close();
                    return null;
                }
                factory.Close();
                // The result is a two-column list: a running 1-based Id and one column name per
                // row.
                DataTable dtFrom = new DataTable();
                dtFrom.Columns.Add("Id", typeof(int));
                dtFrom.Columns.Add("FieldSName", System.Type.GetType("System.String"));
                dtResult.AcceptChanges();
                DataRow row = dtFrom.NewRow();
                int i = 1;
                // Each definition always contributes its PC name, then its mobile, App and Weixin
                // names only where they differ from the PC name. Example: Title, M_Title, Title,
                // Title adds Id 1 'Title' and Id 2 'M_Title', and the next definition starts at 3.
                // Two equal non-PC names are both added.
                foreach (DataRow drTemp in dtResult.Rows)
                {
                    row = dtFrom.NewRow();
                    row["Id"] = i;
                    row["FieldSName"] = drTemp["ColumnName"].ToString();
                    dtFrom.Rows.Add(row);
                    dtFrom.AcceptChanges();
                    i++;
                    if (drTemp["MColumnName"].ToString() != drTemp["ColumnName"].ToString())
                    {
                        row = dtFrom.NewRow();
                        row["Id"] = i;
                        row["FieldSName"] = drTemp["MColumnName"].ToString();
                        dtFrom.Rows.Add(row);
                        dtFrom.AcceptChanges();
                        i++;
                    }
                    if (drTemp["AppColumnName"].ToString() != drTemp["ColumnName"].ToString())
                    {
                        row = dtFrom.NewRow();
                        row["Id"] = i;
                        row["FieldSName"] = drTemp["AppColumnName"].ToString();
                        dtFrom.Rows.Add(row);
                        dtFrom.AcceptChanges();
                        i++;
                    }
                    if (drTemp["WeixinColumnName"].ToString() != drTemp["ColumnName"].ToString())
                    {
                        row = dtFrom.NewRow();
                        row["Id"] = i;
                        row["FieldSName"] = drTemp["WeixinColumnName"].ToString();
                        dtFrom.Rows.Add(row);
                        dtFrom.AcceptChanges();
                        i++;
                    }

                }
                return dtFrom;
            }
        }

        /// <summary>
        /// Reads HTML export entries and adds to each one absolute URLs, local paths, file sizes
        /// and estimated load times based on the current request.
        /// </summary>
        public class AspxToHtml
        {
            private Shove.DatabaseFactory.Factory _factory;
            private bool _isOpenTransaction;
            public AspxToHtml()
            { }
            /// <summary>
            /// Without a factory, the transaction flag is forced to false, so the flag can be true
            /// only when a factory is supplied.
            /// </summary>
            public AspxToHtml(Shove.DatabaseFactory.Factory factory, bool isOpenTransaction)
            {
                this._factory = factory;
                if (_factory == null)
                {
                    this._isOpenTransaction = false;
                }
                else
                {
                    this._isOpenTransaction = isOpenTransaction;
                }
            }

            public DataTable GetAspxToHtmlPageByCondition(string condition, int beginIndex, int pageSize, out string erMsg)
            {
                erMsg = "";
                // This class always passes false as the transaction argument, and the same false
                // is the last argument of each CloseConnection.
                Shove.DatabaseFactory.Factory factory = FactoryTranscation.OpenConnection(_factory, false);
                DataTable dt = null;
                try
                {
                    // beginIndex and pageSize are passed to the factory for paging; the aliases
                    // give the columns the names AspxUrl and HtmlUrl used below.
                    dt = factory.Open("T_EimsToHtml", new Shove.DatabaseFactory.Factory.FieldCollect("Id", "RelativelyAspx as AspxUrl", "AbsoluteEimsHtml", "RelativelyEimsHtml as HtmlUrl"), condition, "", beginIndex, pageSize);
                }
                catch (Exception ex)
                {
                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, false);
                    SitePublicFunction.RecordError(ex);
                    erMsg = ex.ToString();
                    return null;
                }
                FactoryTranscation.CloseConnection(factory, _isOpenTransaction, false, false);
                if (dt == null)
                {
                    return null;
                }

                // Seven computed columns are appended; size and speed stay DBNull for any row
                // whose file is not found on disk.
                dt.Columns.Add(new System.Data.DataColumn("AspxSize", System.Type.GetType("System.String")));
                dt.Columns.Add(new System.Data.DataColumn("HtmlSize", System.Type.GetType("System.String")));
                dt.Columns.Add(new System.Data.DataColumn("IsUrlRename", System.Type.GetType("System.Boolean")));
                dt.Columns.Add(new System.Data.DataColumn("AspxPath", System.Type.GetType("System.String")));
                dt.Columns.Add(new System.Data.DataColumn("HtmlPath", System.Type.GetType("System.String")));
                dt.Columns.Add(new System.Data.DataColumn("AspxSpeed", System.Type.GetType("System.String")));
                dt.Columns.Add(new System.Data.DataColumn("HtmlSpeed", System.Type.GetType("System.String")));
                dt.AcceptChanges();
                // An empty page still returns the extended schema, and it returns before
                // HttpContext is touched.
                if (dt.Rows.Count == 0)
                {
                    return dt;
                }
                Regex r = new Regex(@"[?].*");
                // A live HTTP request is required, because both the physical site root and the URL
                // prefix come from HttpContext.Current.
                string abPath = HttpContext.Current.Server.MapPath("~/");
                string urlPath = HttpContext.Current.Request.Url.ToString().Substring(0, HttpContext.Current.Request.Url.ToString().IndexOf("/", 8));
                string fileName;
                foreach (DataRow dr in dt.Rows)
                {
                    // The local path must be taken from the stored relative URL before the prefix
                    // is added on the next line; swapping the two lines would put the full URL
                    // into the path.
                    fileName = r.Replace(dr["AspxUrl"].ToString(), "");
                    dr["AspxUrl"] = urlPath + dr["AspxUrl"].ToString();
                    dr["AspxPath"] = fileName;
                    // The leading '/' is trimmed because Path.Combine returns a rooted second part
                    // on its own and would drop abPath.
                    if (File.Exists(Path.Combine(abPath, fileName.TrimStart(new char[] { '/' }))))
                    {
                        FileInfo f = new FileInfo(Path.Combine(abPath, fileName.TrimStart(new char[] { '/' })));
                        // Size uses integer division, so 2,560 bytes shows as '2KB' and anything
                        // under 1,024 bytes shows as '0KB'.
                        dr["AspxSize"] = (f.Length / 1024).ToString() + "KB";
                        // The estimate divides the size in MB by 3 and keeps at most five
                        // characters of the float text: 3,145,728 bytes is 1 MB, and 1/3 is
                        // 0.3333333, shown as '0.333s' because it is truncated rather than
                        // rounded.
                        string aspxSpeed = ((float)f.Length / 1024 / 1024 / 3).ToString();
                        dr["AspxSpeed"] = aspxSpeed.Substring(0, Math.Min(5, aspxSpeed.Length)) + "s";
                    }
                    if (File.Exists(Path.Combine(abPath, dr["HtmlUrl"].ToString().TrimStart(new char[] { '/' }))))
                    {
                        FileInfo f = new FileInfo(Path.Combine(abPath, dr["HtmlUrl"].ToString().TrimStart(new char[] { '/' })));
                        dr["HtmlSize"] = (f.Length / 1024).ToString() + "KB";
                        // The HTML estimate uses a divisor of 6, so the same 1 MB file gives
                        // 0.1666667, shown as '0.166s'.
                        string htmlSpeed = ((float)f.Length / 1024 / 1024 / 6).ToString();
                        dr["HtmlSpeed"] = htmlSpeed.Substring(0, Math.Min(5, htmlSpeed.Length)) + "s";
                    }
                    // HtmlPath keeps the relative path before HtmlUrl is turned into an absolute
                    // URL; every row is marked IsUrlRename true.
                    dr["HtmlPath"] = dr["HtmlUrl"].ToString();
                    dr["HtmlUrl"] = urlPath + dr["HtmlUrl"];
                    dr["IsUrlRename"] = true;
                }
                // AcceptChanges puts the changed rows back in the Unchanged state, so they do not
                // appear as pending edits.
                dt.AcceptChanges();
                return dt;
            }
        }

        /// <summary>
        /// Reads and writes receive-email entries in T_ReceiveList, always passing false as the
        /// transaction argument to both open and close.
        /// </summary>
        public class NavigateTypeSet
        {
            private Shove.DatabaseFactory.Factory _factory;
            private bool _isOpenTransaction;
            public NavigateTypeSet()
            { }
            /// <summary>
            /// Same rule as AspxToHtml: the transaction flag is kept only when a factory is
            /// supplied.
            /// </summary>
            public NavigateTypeSet(Shove.DatabaseFactory.Factory factory, bool isOpenTransaction)
            {
                this._factory = factory;
                if (_factory == null)
                {
                    this._isOpenTransaction = false;
                }
                else
                {
                    this._isOpenTransaction = isOpenTransaction;
                }
            }

            #region 接收邮箱设置

            /// <summary>
            /// fields and values must line up one to one. The new row's id is returned; an
            /// exception or an id of zero or less gives -1.
            /// </summary>
            public long AddReceiveEmail(Shove.DatabaseFactory.Factory.FieldCollect fields, Shove.DatabaseFactory.Factory.FieldValueCollect values, out string erMsg)
            {
                erMsg = "";
                Shove.DatabaseFactory.Factory factory = FactoryTranscation.OpenConnection(_factory, false);
                long lineId = -1;
                try
                {
                    lineId = factory.Insert(
                        "T_ReceiveList",
                        fields,
                        values);
                }
                catch (Exception ex)
                {
                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, false);
                    erMsg = ex.ToString();
                    SitePublicFunction.RecordError(ex);
                    return -1;
                }
                // A non-positive id closes with the failure flag, but erMsg stays empty, so only
                // the -1 result signals the problem.
                if (lineId <= 0)
                {
                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, false);
                    return -1;
                }
                FactoryTranscation.CloseConnection(factory, _isOpenTransaction, false, false);
                return lineId;
            }

            public bool UpdateReceiveEmailByLineId(long lineId, Shove.DatabaseFactory.Factory.FieldCollect fields, Shove.DatabaseFactory.Factory.FieldValueCollect values, out string erMsg)
            {
                erMsg = "";
                Shove.DatabaseFactory.Factory factory = FactoryTranscation.OpenConnection(_factory, false);
                long line = -1;
                try
                {
                    line = factory.Update(
                        "T_ReceiveList",
                        fields,
                        values,
                        "Id=" + lineId.ToString());
                }
                catch (Exception ex)
                {
                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, false);
                    erMsg = ex.ToString();
                    SitePublicFunction.RecordError(ex);
                    return false;
                }
                // Only a negative result is a failure; an update that matches no row returns 0 and
                // still counts as success.
                if (line < 0)
                {
                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, false);
                    return false;
                }
                FactoryTranscation.CloseConnection(factory, _isOpenTransaction, false, false);
                return true;
            }

            public DataRow GetReceiveEmailByLineId(long lineId, out string erMsg)
            {
                erMsg = "";
                Shove.DatabaseFactory.Factory factory = FactoryTranscation.OpenConnection(_factory, false);
                DataTable dt = null;
                try
                {
                    // At most one row is requested. A missing id gives null with an empty erMsg,
                    // the same value an error gives but without a message.
                    dt = factory.Open(
                        "T_ReceiveList",
                        null,
                        "Id=" + lineId.ToString(),
                        "", 0, 1);
                }
                catch (Exception ex)
                {
                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, false);
                    erMsg = ex.ToString();
                    SitePublicFunction.RecordError(ex);
                    return null;
                }
                FactoryTranscation.CloseConnection(factory, _isOpenTransaction, false, false);
                if (dt == null || dt.Rows.Count == 0)
                {
                    return null;
                }
                return dt.Rows[0];
            }
            #endregion
        }

        /// <summary>
        /// Loads and saves Flash navigation layouts in T_FlashNavigations and Flash element sets in
        /// T_FlashElement. The two save methods open with true as the transaction argument and pass
        /// true as the last argument of every CloseConnection.
        /// </summary>
        public class Flash
        {
            private Shove.DatabaseFactory.Factory _factory;
            private bool _isOpenTransaction;
            public Flash()
            { }
            /// <summary>
            /// Same rule as AspxToHtml: the transaction flag is kept only when a factory is
            /// supplied.
            /// </summary>
            public Flash(Shove.DatabaseFactory.Factory factory, bool isOpenTransaction)
            {
                this._factory = factory;
                if (_factory == null)
                {
                    this._isOpenTransaction = false;
                }
                else
                {
                    this._isOpenTransaction = isOpenTransaction;
                }
            }

            public virtual DataTable GetAllFlashNavigationNames(out string erMsg)
            {
                erMsg = "";
                Shove.DatabaseFactory.Factory factory = FactoryTranscation.OpenConnection(_factory, false);
                DataTable dt = null;
                try
                {
                    // Reads the list of names from the VT_FlashNavigationNames view with no filter
                    // or ordering; a null result is returned as it is, without renaming.
                    dt = factory.Open("VT_FlashNavigationNames", null, "", "", -1, -1);
                }
                catch (Exception ex)
                {
                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, false);
                    erMsg = ex.ToString();
                    SitePublicFunction.RecordError(ex);
                    return null;
                }
                FactoryTranscation.CloseConnection(factory, _isOpenTransaction, false, false);
                if (dt == null)
                {
                    return null;
                }
                dt.TableName = "T_FlashNavigations";
                return dt;
            }

            public virtual DataTable GetFlashNavigationByCondition(Shove.DatabaseFactory.Factory.FieldCollect fields, string condition, out string erMsg)
            {
                erMsg = "";
                Shove.DatabaseFactory.Factory factory = FactoryTranscation.OpenConnection(_factory, false);
                DataTable dt = null;
                try
                {
                    // Elements come back with the highest Level first, and all other filtering is
                    // left to condition.
                    dt = factory.Open("T_FlashNavigations", fields, condition, "[Level] desc ", -1, -1);
                }
                catch (Exception ex)
                {
                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, false);
                    erMsg = ex.ToString();
                    SitePublicFunction.RecordError(ex);
                    return null;
                }
                FactoryTranscation.CloseConnection(factory, _isOpenTransaction, false, false);
                return dt;
            }

            public virtual bool SaveFlashNavigation(string flashNavigationName, int status, DataTable flashNavigate, out string erMsg)
            {
                erMsg = "";
                // A null or empty table returns true before any connection is opened, so the
                // stored elements for this name stay as they are rather than being cleared.
                if (flashNavigate == null || flashNavigate.Rows.Count == 0)
                {
                    return true;
                }
                // Lists 34 column names whose order must match the value list below, position by
                // position. FlashNavigationName and Status come from the parameters; all other
                // values come from the row.
                string fies = "FlashNavigationName,Name,Type,elementID,BackgroundImageUrl,Text,Left,Top,Width,Height,Color,FontName,FontSize,FontBold,FontItalic,FontUnderscore,LineSpacing,alpha,Url,Target,navId,TypeId,tableType,_rowId,fieldList,condition,order,limitStart,limitCount,Level,Status,ShowDateTime,LineSpace,ShowMaxLength";
                Shove.DatabaseFactory.Factory factory = FactoryTranscation.OpenConnection(_factory, true);
                long line = -1;
                try
                {
                    // The whole layout is replaced: every row with this name and status is deleted
                    // first, then each row is inserted. Apostrophes in the name are doubled for
                    // the SQL literal, and a null name is treated as empty.
                    line = factory.Delete(
                        "[T_FlashNavigations]",
                        "FlashNavigationName='" + (flashNavigationName ?? "").Replace("'", "''") + "' and [Status]=" + status.ToString());
                    // Only a negative count is a failure; deleting zero rows is normal for a new
                    // layout.
                    if (line < 0)
                    {
                        FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, true);
                        erMsg = "清除旧Flash导航的元素失败";
                        return false;
                    }
                    foreach (DataRow dr in flashNavigate.Rows)
                    {
                        // Every listed column must exist in flashNavigate, or the indexer throws
                        // and the catch closes with the failure flag. All values are sent as
                        // strings except status.
                        line = factory.Insert(
                            "[T_FlashNavigations]",
                            new Shove.DatabaseFactory.Factory.FieldCollect(fies.Split(new char[] { ',' })),
                            new Shove.DatabaseFactory.Factory.FieldValueCollect
                            (
                                flashNavigationName,
                                dr["Name"].ToString(), dr["Type"].ToString(), dr["elementID"].ToString(), dr["BackgroundImageUrl"].ToString(), dr["Text"].ToString(), dr["Left"].ToString(), dr["Top"].ToString(), dr["Width"].ToString(), dr["Height"].ToString(), dr["Color"].ToString(), dr["FontName"].ToString(), dr["FontSize"].ToString(), dr["FontBold"].ToString(), dr["FontItalic"].ToString(), dr["FontUnderscore"].ToString(), dr["LineSpacing"].ToString(), dr["alpha"].ToString(), dr["Url"].ToString(), dr["Target"].ToString(), dr["navId"].ToString(), dr["TypeId"].ToString(), dr["tableType"].ToString(), dr["_rowId"].ToString(), dr["fieldList"].ToString(), dr["condition"].ToString(), dr["order"].ToString(), dr["limitStart"].ToString(), dr["limitCount"].ToString(), dr["Level"].ToString(), status, dr["ShowDateTime"].ToString(), dr["LineSpace"].ToString(), dr["ShowMaxLength"].ToString()));
                        // An insert result of zero or less stops the loop and closes with the
                        // failure flag, so the remaining rows are not attempted.
                        if (line <= 0)
                        {
                            FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, true);
                            erMsg = "添加Flash导航的元素失败";
                            return false;
                        }
                    }
                }
                catch (Exception ex)
                {
                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, true);
                    erMsg = ex.ToString();
                    SitePublicFunction.RecordError(ex);
                    return false;
                }
                FactoryTranscation.CloseConnection(factory, _isOpenTransaction, false, true);
                return true;
            }

            public virtual bool SaveFlashElement(DataTable element, out string designNo, out string erMsg)
            {
                erMsg = "";
                designNo = "";
                // These 23 names are used twice: converted by ConvertFieldsForDbs for the insert
                // column list, and raw for reading the DataRow, so the element table must have
                // these exact column names.
                string fies = "ProductId,ReleProductIds,FirstColor,SecondColor,ThirdColor,FourthColor,BackFirstColor,BackSecondColor,BackThirdColor,BackFourthColor,Left,Top,Width,Height,Color,FontName,FontSize,FontBold,FontItalic,Type,RouteURL,Positive,Text";
                string fieStr = SitePublicFunction.ConvertFieldsForDbs(fies);
                Shove.DatabaseFactory.Factory.FieldCollect fC = new Shove.DatabaseFactory.Factory.FieldCollect(fieStr.Split(new char[] { ',' }));
                // OrderNo goes last in the column list to pair with designNo, which is appended
                // last to each value list.
                fC.Add("[OrderNo]");//添加排序的字段
                Shove.DatabaseFactory.Factory factory = FactoryTranscation.OpenConnection(_factory, true);
                long line = -1;
                try
                {
                    // One design number is made per call and shared by every inserted row: 'D',
                    // the date as yyyyMMdd, then a non-negative random int. The seed is the sum of
                    // hour, millisecond and second, so it ranges from 0 to 1,081.
                    Random r = new Random(DateTime.Now.Hour + DateTime.Now.Millisecond + DateTime.Now.Second);
                    designNo = "D" + DateTime.Now.ToString("yyyyMMdd") + r.Next().ToString();
                    string[] fieldNames = fies.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                    Shove.DatabaseFactory.Factory.FieldValueCollect fVC;
                    // A null element throws inside try and ends as false; an empty one returns
                    // true with a fresh designNo and nothing inserted.
                    foreach (DataRow dr in element.Rows)
                    {
                        fVC = new Shove.DatabaseFactory.Factory.FieldValueCollect();
                        foreach (string fieldName in fieldNames)
                        {
                            fVC.Add(dr[fieldName].ToString());
                        }
                        fVC.Add(designNo);

                        line = factory.Insert(
                              "[T_FlashElement]",
                              fC,
                              fVC);
                        // Only a negative result counts as a failure here. On any failure designNo
                        // is reset to empty, so the caller gets no number for a partial save.
                        if (line < 0)
                        {
                            FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, true);
                            erMsg = "添加失败";
                            designNo = "";
                            return false;
                        }
                    }
                }
                catch (Exception ex)
                {
                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, true);
                    erMsg = ex.ToString();
                    designNo = "";
                    SitePublicFunction.RecordError(ex);
                    return false;
                }
                FactoryTranscation.CloseConnection(factory, _isOpenTransaction, false, true);
                return true;
            }

            public virtual DataTable GetFlashElementByCondition(string condition, out string erMsg)
            {
                erMsg = "";
                Shove.DatabaseFactory.Factory factory = FactoryTranscation.OpenConnection(_factory, false);
                DataTable dt = null;
                try
                {
                    // Every column of T_FlashElement is returned, and condition is used as the
                    // filter exactly as given.
                    dt = factory.Open("T_FlashElement", null, condition, "", 0, 0);
                }
                catch (Exception ex)
                {
                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, false);
                    erMsg = ex.ToString();
                    SitePublicFunction.RecordError(ex);
                    return null;
                }
                FactoryTranscation.CloseConnection(factory, _isOpenTransaction, false, false);
                return dt;
            }
        }

        public partial class EBOption
        {
            private Shove.DatabaseFactory.Factory _factory;
            private bool _isOpenTransaction;
            public EBOption()
            { }
            /// <summary>
            /// Same rule as AspxToHtml: the transaction flag is kept only when a factory is
            /// supplied.
            /// </summary>
            public EBOption(Shove.DatabaseFactory.Factory factory, bool isOpenTransaction)
            {
                this._factory = factory;
                if (_factory == null)
                {
                    this._isOpenTransaction = false;
                }
                else
                {
                    this._isOpenTransaction = isOpenTransaction;
                }
            }

            /// <summary>
            /// Reads one option value by key from F8_Options; apostrophes in the key are doubled
            /// for the SQL literal, and a null key is treated as empty.
            /// </summary>
            public virtual string GetEBOptionValueByKey(string key, out string erMsg)
            {
                erMsg = "";
                Shove.DatabaseFactory.Factory factory = FactoryTranscation.OpenConnection(_factory, false);
                DataTable dt = null;
                try
                {
                    dt = factory.Open("F8_Options", new Shove.DatabaseFactory.Factory.FieldCollect("Value"), "[Key]='" + (key ?? "").Replace("'", "''") + "'", "", 0, 0);
                }
                catch (Exception ex)
                {
                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, false);
                    erMsg = ex.ToString();
                    SitePublicFunction.RecordError(ex);
                    return string.Empty;
                }
                FactoryTranscation.CloseConnection(factory, _isOpenTransaction, false, false);
                // A missing key, a failed query and a stored empty value all return an empty
                // string; only erMsg marks the error case. When several rows match, only the first
                // is read.
                if (dt == null || dt.Rows.Count == 0)
                {
                    return string.Empty;
                }
                return dt.Rows[0]["Value"].ToString();
            }

            /// <summary>
            /// Same lookup as GetEBOptionValueByKey, but it returns the whole first matching row,
            /// or null when the key is missing or the query fails.
            /// </summary>
            public virtual DataRow GetEBOptionRowByKey(string key, out string erMsg)
            {
                erMsg = "";
                Shove.DatabaseFactory.Factory factory = FactoryTranscation.OpenConnection(_factory, false);
                DataTable dt = null;
                try
                {
                    dt = factory.Open("F8_Options", null, "[Key]='" + (key ?? "").Replace("'", "''") + "'", "", 0, 0);
                }
                catch (Exception ex)
                {
                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, false);
                    erMsg = ex.ToString();
                    SitePublicFunction.RecordError(ex);
                    return null;
                }
                FactoryTranscation.CloseConnection(factory, _isOpenTransaction, false, false);
                if (dt == null || dt.Rows.Count == 0)
                {
                    return null;
                }
                return dt.Rows[0];
            }
        }
    }
}
