/*
 * Pulls member groups, group members, visible users, the site's app entry and industries from the
 * cloud service through CloudBusinessLogic, and mirrors each result into a local temporary table.
 * Every fetch method hands its DataTable to SynCloudTableStructure. That method builds one SQL
 * batch, runs it in a single call, and in that batch drops the table if it exists, recreates it
 * with column types inferred from the DataTable and inserts each row as quoted literals. The
 * instance holds just the site id given at construction, and owner ids come from
 * SitePublicValue.SiteInfo. The user sync reads the app name from T_TempAppList, which GetAppList
 * fills after making sure the user table exists. Failures come back as false plus a message in the
 * out parameter.
 */
using System;
using System.Data;

using Shove;

using SolteVex.Business;
using SolteVex.Site.Business;
using SolteVex.Site.Service.Base;
using SolteVex.Site.Log;
using SolteVex.Site.Business.Navigate.Field;

namespace SolteVex.Site.Business.Navigate.AdminRule
{
    /// <summary>
    /// 云平台的应用和用户数据，获取并同步到本地
    /// </summary>
    public class SynCloudData
    {
        #region 私有变量...
        /// <summary>
        /// Site id sent with each cloud call; it is set once by the constructor and never changed.
        /// </summary>
        long siteId = 0;
        #endregion

        #region 构造函数...
        public SynCloudData(long siteId)
        {
            this.siteId = siteId;
        }
        #endregion

        #region 调用方法...
         /// <summary>
        /// 创建实例
        /// </summary>
        /// <param name="sId"></param>
        /// <returns></returns>
        public static SynCloudData Create(long sId)
        {
            // Plain construction with no caching, so each call yields an independent instance.
            return new SynCloudData(sId);
        }
        #endregion

        #region GetCloudUserGroup 获取会员组
        /// <summary>
        /// 获取会员组
        /// </summary>
        /// <returns>是否同步成功</returns>
        public bool Cloud_Get_UserGroup_GroupList(out string erMsg)
        {
            erMsg = string.Empty;
            DataTable dt = null;
            using (CloudBusinessLogic cloud = new CloudBusinessLogic())
            {
                // The cloud call both returns the table and sets erMsg, so erMsg reflects the
                // remote outcome from here on.
                dt = cloud.Cloud_Get_UserGroup_GroupList(this.siteId, out erMsg);
            }
            // Failure needs both a null table and a message; a null table with an empty message
            // still reaches SynCloudTableStructure, which then rebuilds the local table from its
            // placeholder definition.
            if (dt == null && !string.IsNullOrEmpty(erMsg))
            {
                return false;
            }
            // The local table name is the enum member's name via ToString, so renaming the enum
            // member renames the table.
            if (!this.SynCloudTableStructure(dt, CloudTempTableName.T_TempSiteUserGroup.ToString(), out erMsg))
            {
                return false;
            }
            return true;
        }
        #endregion

        #region SynCloudUserGroupUsers 获取会员组下的用户
        /// <summary>
        /// 获取会员组下的用户
        /// </summary>
        /// <param name="groupId">会员组ID</param>
        /// <param name="erMsg"></param>
        public bool Cloud_Get_UserGroup_UserInList(long groupId, out string erMsg)
        {
            erMsg = string.Empty;
            // Members are looked up for the site's owner rather than a caller-supplied user.
            long ownerId = SitePublicValue.SiteInfo.OwnerId;
            DataTable dt = null;
            using (CloudBusinessLogic cloud = new CloudBusinessLogic())
            {
                dt = cloud.Cloud_Get_UserGroup_UserInList(this.siteId, ownerId, groupId, out erMsg);
            }
            if (dt == null && !string.IsNullOrEmpty(erMsg))
            {
                // The remote failure is logged here before the caller sees false.
                SitePublicFunction.RecordMsg("获取远程数据失败:" + erMsg);
                return false;
            }
            if (!this.SynCloudTableStructure(dt, CloudTempTableName.T_TempGroupUserList.ToString(), out erMsg))
            {
                return false;
            }
            return true;
        }
        #endregion

        #region Cloud_Get_User_ImpowerList 获取用户列表
        /// <summary>
        /// 获取个人所能看到的所有用户（包含个人用户和隶属于其他用户的用户）
        /// </summary>
        public bool Cloud_Get_User_ImpowerList(out string erMsg)
        {
            erMsg = string.Empty;
            long ownerId = SitePublicValue.SiteInfo.OwnerId;
            // Delegates to the overload with the site owner as the user whose visible users are
            // fetched.
            return this.Cloud_Get_User_ImpowerList(ownerId, out erMsg);
        }
        /// <summary>
        /// 获取个人所能看到的所有用户（包含个人用户和隶属于其他用户的用户）
        /// </summary>
        public bool Cloud_Get_User_ImpowerList(long userId, out string erMsg)
        {
            erMsg = string.Empty;
            DataTable dataTable = null;
            using (CloudBusinessLogic cloudTrans = new CloudBusinessLogic())
            {
                dataTable = cloudTrans.Cloud_Get_User_ImpowerList(this.siteId, userId, out erMsg);
            }
            // Unlike the group methods, a null table fails here whatever erMsg holds.
            if (dataTable == null)
            {
                SitePublicFunction.RecordMsg("获取远程数据错误:" + erMsg);
                return false;
            }
            SolteVex.Site.Service.Base.DBFactory db = DBFactory.Create(false);
            DataTable appTable = null;
            string appName = string.Empty;
            Shove.DatabaseFactory.Factory.FieldCollect appFields = null;
            try
            {
                // Reads the local app list table; just the first row's appname column is used
                // below.
                appTable = db.Factory.Open(CloudTempTableName.T_TempAppList.ToString(), appFields, "", "", 0, 1);
            }
            catch (Exception ex)
            {
                db.CloseFactory(true);
                SitePublicFunction.RecordError(ex);
                erMsg = ex.Message;
                return false;
            }
            db.CloseFactory(false);

            // With no local app row, the name is taken from the cloud site info's name column;
            // GetAppList writes that same column into T_TempAppList, so both paths give the site
            // name, the local one as of the last GetAppList run.
            if (appTable == null || appTable.Rows.Count == 0)
            {
                using (CloudBusinessLogic wlc = new CloudBusinessLogic())
                {
                    DataRow row = wlc.Cloud_Get_Site_SiteInfo(siteId, out erMsg);
                    if (row == null)
                    {
                        SitePublicFunction.RecordMsg("获取应用名称失败:" + erMsg);
                        return false;
                    }
                    appName = row["name"].ToString();
                }
            }
            else
            {
                appName = appTable.Rows[0]["appname"].ToString();
            }

            // Every fetched user is stamped with the same product name; the check above has
            // already returned on a null table.
            foreach (DataRow dr in dataTable.Rows)
            {
                dr["impowerproduct"] = appName;
            }
            // Commits the stamped impowerproduct values into the rows' current state before the
            // table is copied out.
            dataTable.AcceptChanges();

            // The whole user table is dropped and recreated here, so any rows from an earlier sync
            // are replaced, not merged.
            if (!this.SynCloudTableStructure(dataTable, CloudTempTableName.T_TempImpowerUser.ToString(), out erMsg))
            {
                return false;
            }

            db = DBFactory.Create(false);
            try
            {
                // For each id that occurs more than once, this deletes the copies whose group_id
                // is empty or null. For example, id 7 stored with group_id '3' and again with ''
                // keeps only the '3' row. An id that occurs once is kept even with an empty group,
                // and an id whose duplicates all lack a group loses every copy.
                db.Factory.ExecuteQuery("delete from " + CloudTempTableName.T_TempImpowerUser.ToString() + " where id in (select id from (select id,count(*) as a from " + CloudTempTableName.T_TempImpowerUser.ToString() + " group by id) as tb where tb.a>1) and (group_id='' or group_id is null)");
            }
            catch (Exception ex)
            {
                db.CloseFactory(true);
                // This path reports the full exception text, stack included, not just ex.Message
                // as the other handlers do.
                erMsg = ex.ToString();
                SitePublicFunction.RecordError(ex);
                return false;
            }
            db.CloseFactory(false);
            return true;

        }
        /// <summary>
        /// 获取应用列表
        /// </summary>
        /// <returns></returns>
        public bool GetAppList()
        {
            string erMsg = string.Empty;
            DataTable appTable = null;
            // The user table must exist before its rows are counted below, so it is synced first
            // when absent.
            if (!TableFactory.ExistTable(CloudTempTableName.T_TempImpowerUser.ToString()))
            {
                if (!this.Cloud_Get_User_ImpowerList(out erMsg))
                {
                    SitePublicFunction.SysError(new Exception(erMsg));
                    return false;
                }
            }
            DataRow siteRow = null;
            using (CloudBusinessLogic wlc = new CloudBusinessLogic())
            {
                siteRow = wlc.Cloud_Get_Site_SiteInfo(this.siteId, out erMsg);
            }
            if (siteRow == null)
            {
                SitePublicFunction.SysError(new Exception(erMsg));
                return false;
            }
            // The column types chosen here drive SynCloudTableStructure's mapping: id becomes int
            // by name, appname becomes NVARCHAR sized to its value, createtime becomes
            // NVARCHAR(20), and the Int64 columns become int.
            DataTable dt = new DataTable();
            dt.Columns.Add(new DataColumn("id",typeof(Int64)));
            dt.Columns.Add(new DataColumn("appname", typeof(string)));
            dt.Columns.Add(new DataColumn("createtime", typeof(DateTime)));
            dt.Columns.Add(new DataColumn("ownerid", typeof(Int64)));
            dt.Columns.Add(new DataColumn("usercount", typeof(Int64)));
            dt.AcceptChanges();
            DBFactory db = DBFactory.Create(false);
            try
            {
                // Counts the synced users; the single cell of the result becomes usercount.
                appTable = db.Factory.ExecuteQuery("Select Count(*) From " + CloudTempTableName.T_TempImpowerUser.ToString());
            }
            catch (Exception ex)
            {
                db.CloseFactory(true);
                SitePublicFunction.SysError(ex);
                erMsg = ex.Message;
                return false;
            }
            db.CloseFactory(false);

            DataRow dr = dt.NewRow();
            dr["id"] =siteRow["id"];
            dr["appname"] = siteRow["name"];
            // "createTime" resolves to the "createtime" column because DataColumnCollection falls
            // back to a case-insensitive name match.
            dr["createTime"] = siteRow["create_time"];
            dr["ownerid"] = siteRow["owner_id"];
            // Parses the count text with 0 as the fallback, so "15" gives 15 and an empty result
            // or unparsable text gives 0.
            dr["usercount"] = (appTable != null && appTable.Rows.Count > 0) ? _Convert.StrToLong(appTable.Rows[0][0].ToString(), 0) : 0;
            dt.Rows.Add(dr);
            dt.AcceptChanges();

            // Replaces T_TempAppList with this single row, which Cloud_Get_User_ImpowerList later
            // reads for the app name.
            if (!this.SynCloudTableStructure(dt, CloudTempTableName.T_TempAppList.ToString(), out erMsg))
            {
                return false;
            }
            return true;
        }
        #endregion

        #region Cloud_Get_Industry 获取行业
        /// <summary>
        /// Industries are requested without the site id, so the synced list does not depend on this
        /// instance's site.
        /// </summary>
        public bool Cloud_Get_Industry(out string erMsg)
        {
            erMsg = string.Empty;
            DataTable dt = null;
            using (CloudBusinessLogic cloud = new CloudBusinessLogic())
            {
                dt = cloud.Cloud_Get_Industry(out erMsg);
            }
            // Any message counts as failure, even when a table came back; a null table with an
            // empty message falls through to the placeholder rebuild.
            if (!string.IsNullOrEmpty(erMsg))
            {
                SitePublicFunction.SysError(new Exception(erMsg));
                return false;
            }
            if (!this.SynCloudTableStructure(dt, CloudTempTableName.T_TempIndustry.ToString(), out erMsg))
            {
                return false;
            }
            return true;
        }
        #endregion

        #region SynCloudTableStructure 获取数据库中的临时表
        /// <summary>
        /// 获取数据库中的临时表
        /// </summary>
        /// <param name="remoteTable"></param>
        /// <param name="localTableName"></param>
        /// <param name="erMsg"></param>
        /// <returns></returns>
        private bool SynCloudTableStructure(DataTable remoteTable, string localTableName, out string erMsg)
        {
            // Everything is accumulated into createTableTable as one multi-statement string
            // (optional DROP, CREATE, then one INSERT per row) and executed once at the end.
            string tableField = string.Empty;
            string createTableTable = string.Empty;
            string fields_Value = string.Empty;
            erMsg = string.Empty;
            string fieldSplit = string.Empty;
            string fieldSplit2 = string.Empty;
            // The provider picks identifier quoting: backticks for mysql, square brackets for
            // anything else. The erMsg set here is overwritten if the batch fails later.
            string dataProvider = SitePublicFunction.GetDataProvider(out erMsg);
            if (dataProvider == "mysql")
            {
                fieldSplit = "`";
                fieldSplit2 = "`";
            }
            else
            {
                fieldSplit = "[";
                fieldSplit2 = "]";
            }
            // Existence is checked before building the batch, so DROP is emitted only for a table
            // that is already there.
            bool isExit = TableFactory.ExistTable(localTableName);
            // A null remote table still produces a table, defined with a single Test placeholder
            // column and no rows.
            if (remoteTable == null)
            {
                if (isExit)
                {
                    createTableTable = "DROP TABLE " + fieldSplit + localTableName + fieldSplit2 + ";\n\r";
                }
                createTableTable += "CREATE TABLE " + fieldSplit + localTableName + fieldSplit2 + " (Test);\n\r";
            }
            else
            {
                #region 获取临时表的字段
                foreach (DataColumn dc in remoteTable.Columns)
                {
                    // The quoted column list is built once and reused by every INSERT; the first
                    // entry is written without a leading comma.
                    fields_Value += string.IsNullOrEmpty(fields_Value) ? fieldSplit + dc.ColumnName + fieldSplit2 : "," + fieldSplit + dc.ColumnName + fieldSplit2;
                    // A column named id in any letter case is typed int whatever its DataType, so
                    // a string "id" column also becomes int.
                    if (dc.ColumnName.ToLower() == "id")
                    {
                        tableField += string.IsNullOrEmpty(tableField) ? fieldSplit + dc.ColumnName + fieldSplit2 + " int" : "," + fieldSplit + dc.ColumnName + fieldSplit2 + " int";
                        continue;
                    }
                    // Type.Name yields CLR names such as String, Int32, Int64, Single, Double,
                    // Decimal, Boolean and DateTime, and these lowercased names are what the
                    // branches below compare against.
                    string dataType = dc.DataType.Name.ToLower();
                    if (dataType == "string")
                    {
                        // The width is the longest value plus 2. A longest value of "abc" gives
                        // NVARCHAR(5), and a table with no rows gives NVARCHAR(1).
                        tableField += string.IsNullOrEmpty(tableField) ? fieldSplit + dc.ColumnName + fieldSplit2 + " NVARCHAR(" + this.TableColumnMaxLength(remoteTable, dc.ColumnName) + ")" : "," + fieldSplit + dc.ColumnName + fieldSplit2 + " NVARCHAR(" + this.TableColumnMaxLength(remoteTable, dc.ColumnName) + ")";
                    }
                    else if (dataType == "long" || dataType == "int" || dataType == "int32" || dataType == "int64")
                    {
                        tableField += string.IsNullOrEmpty(tableField) ? fieldSplit + dc.ColumnName + fieldSplit2 + " int" : "," + fieldSplit + dc.ColumnName + fieldSplit2 + " int";
                    }
                    else if (dataType == "double" || dataType == "decimal" || dataType == "float" || dataType == "single")
                    {
                        tableField += string.IsNullOrEmpty(tableField) ? fieldSplit + dc.ColumnName + fieldSplit2 + " float" : "," + fieldSplit + dc.ColumnName + fieldSplit2 + " float";
                    }
                    else if (dataType == "boolean")
                    {
                        tableField += string.IsNullOrEmpty(tableField) ? fieldSplit + dc.ColumnName + fieldSplit2 + " bit" : "," + fieldSplit + dc.ColumnName + fieldSplit2 + " bit";
                    }
                    else if (dataType == "datetime")
                    {
                        // Dates are stored as text, and the INSERT below writes them in their
                        // ToString form.
                        tableField += string.IsNullOrEmpty(tableField) ? fieldSplit + dc.ColumnName + fieldSplit2 + " NVARCHAR(20)" : "," + fieldSplit + dc.ColumnName + fieldSplit2 + " NVARCHAR(20)";
                    }
                    else
                    {
                        // Any other type falls back to NVARCHAR, and TableColumnMaxLength returns
                        // 0 for a non-string column, so the width here is NVARCHAR(0).
                        tableField += string.IsNullOrEmpty(tableField) ? fieldSplit + dc.ColumnName + fieldSplit2 + " NVARCHAR(" + this.TableColumnMaxLength(remoteTable, dc.ColumnName) + ")" : "," + fieldSplit + dc.ColumnName + fieldSplit2 + " NVARCHAR(" + this.TableColumnMaxLength(remoteTable, dc.ColumnName) + ")";
                    }
                }
                #endregion

                #region 创建临时表
                if (isExit)
                {
                    // The DROP is placed ahead of the CREATE in the same batch so the recreate
                    // does not collide with the old table.
                    createTableTable = "DROP TABLE " + fieldSplit + localTableName + fieldSplit2 + ";\n\r";
                }
                createTableTable += "CREATE TABLE " + fieldSplit + localTableName + fieldSplit2 + " (" + tableField + ");\n\r";
                #endregion

                #region 插入数据到临时表
                // Every value is written as a quoted string literal regardless of the column type,
                // leaving conversion to the database.
                foreach (DataRow dr in remoteTable.Rows)
                {
                    createTableTable += "INSERT INTO " + fieldSplit + localTableName + fieldSplit2 + " (" + fields_Value + ") VALUES (";
                    string values_Value = string.Empty;
                    foreach (DataColumn dc in remoteTable.Columns)
                    {
                        // DBNull.ToString() is empty, so both DBNull and an empty string are
                        // written as NULL.
                        if (!string.IsNullOrEmpty(dr[dc].ToString()))
                        {
                            // Single quotes are doubled, so it's becomes 'it''s'. On mysql,
                            // backslashes are doubled too, because that provider treats them as
                            // escapes inside literals.
                            string cellValue = dr[dc].ToString().Replace("'", "''");
                            if (dataProvider == "mysql")
                            {
                                cellValue = cellValue.Replace("\\", "\\\\");
                            }
                            values_Value += string.IsNullOrEmpty(values_Value) ? "'" + cellValue + "'" : ",'" + cellValue + "'";
                        }
                        else
                        {
                            values_Value += string.IsNullOrEmpty(values_Value) ? "NULL" : ",NULL";
                        }
                    }
                    createTableTable += values_Value + ");\n\r";
                }
                #endregion
            }

            DBFactory db = DBFactory.Create(true);
            try
            {
                // The entire batch, including DROP, CREATE and all INSERTs, is sent in one
                // ExecuteNonQuery call.
                db.Factory.ExecuteNonQuery(createTableTable);
            }
            catch (Exception ex)
            {
                db.CloseFactory(true);
                erMsg = ex.Message;
                SitePublicFunction.RecordError(ex);
                return false;
            }
            db.CloseFactory(false);
            return true;
        }
        #endregion

        #region TableColumnMaxLength 同步字段长度自动增加2
        /// <summary>
        /// 字段长度自动增加2
        /// </summary>
        /// <param name="table">字段表</param>
        /// <param name="columnName">字段名称</param>
        /// <returns></returns>
        private int TableColumnMaxLength(DataTable table, string columnName)
        {
            // Non-string columns get 0, which the caller uses as the NVARCHAR width for unmapped
            // types.
            if (table.Columns[columnName].DataType.Name.ToLower() != "string")
            {
                return 0;
            }
            // Starting at -1 means a table with no rows returns 1 after the +2 below.
            int maxLength = -1;
            foreach (DataRow dr in table.Rows)
            {
                if (dr[columnName].ToString().Length > maxLength)
                {
                    maxLength = dr[columnName].ToString().Length;
                }
            }
            // Adds 2 to the longest text length; for example, a longest value of 10 characters
            // gives 12.
            return maxLength + 2;
        }
        #endregion
    }
}
