/*
 * Pulls site data from the cloud service through CloudBusinessLogic, for the site id given to the
 * constructor, and mirrors each result into a local table named after a CloudTempTableName value.
 * Each public method fetches one DataTable and hands it to SynCloudTableStructure. That method
 * drops the table if it exists, recreates it from the DataTable's columns, and inserts every row
 * in one SQL batch inside a transaction. The methods depend on each other's tables: the
 * authorized-user list stamps each row with the app name from T_TempAppList or the site info.
 * GetAppList first makes sure T_TempImpowerUser exists, then stores its row count in
 * T_TempAppList.
 */
using System;
using System.Linq;
using Shove.DatabaseFactory;
using System.Data;
using SolteVex.Site.Business;
using SolteVex.Business;
using static SolteVex.Site.Business.SiteBackGroundLogic;


namespace SolteVex.SiteDataManager
{
    /// <summary>
    /// 同步云计算的数据
    /// </summary>
    public class EIMS3_BSynCloudData
    {
        /// <summary>
        /// Site id passed to every cloud call; only the constructor sets it.
        /// </summary>
        long _siteId = 0L;
        /// <summary>
        /// Member names are used, via ToString(), as the names of the local tables.
        /// </summary>
        public enum CloudTempTableName : int
        {
            T_TempImpowerUser = 0,
            T_TempSiteUserGroup,
            T_TempAppList,
            T_TempGroupUserList,
            T_TempIndustry,
            T_TempProductType
        }
        /// <summary>
        /// 约定构造
        /// </summary>
        /// <param name="siteId"></param>
        public EIMS3_BSynCloudData(long siteId)
        {
            _siteId = siteId;
        }

        #region 获取远程用户组表

        /// <summary>
        /// 获取远程用户组表
        /// </summary>
        /// <returns></returns>
        public bool Cloud_Get_UserGroup_GroupList(out string erMsg)
        {
            erMsg = string.Empty;
            DataTable dt = null;
            using (CloudBusinessLogic bll = new CloudBusinessLogic())
            {
                dt = bll.Cloud_Get_UserGroup_GroupList(_siteId, out erMsg);
            }
            // Fails only when no table came back and an error message is set. A null table with an
            // empty message goes on to the sync, which then creates the table with a single column
            // named Test.
            if (dt == null && !string.IsNullOrEmpty(erMsg))
            {
                return false;
            }

            //同步指定表的数据
            if (!this.SynCloudTableStructure(dt, CloudTempTableName.T_TempSiteUserGroup.ToString(), out erMsg))
            {
                return false;
            }
            return true;
        }

        #endregion

        #region 获取用户所在组的成员列表

        /// <summary>
        /// 获取用户所在组的成员列表
        /// </summary>
        /// <param name="groupId"></param>
        /// <returns></returns>
        public bool Cloud_Get_UserGroup_UserInList(long groupId, out string erMsg)
        {
            erMsg = string.Empty;
            // The logged-in id is parsed as a long, falling back to 0 when it is not numeric.
            long userId = Shove._Convert.StrToLong(EIMS3_BPublicFunction.GetLoginedId(), 0L);            

            DataTable dt = null;
            using (CloudBusinessLogic bll = new CloudBusinessLogic())
            {
                dt = bll.Cloud_Get_UserGroup_UserInList(_siteId, userId, groupId, out erMsg);
            }
            if (dt == null && !string.IsNullOrEmpty(erMsg))
            {
                SitePublicFunction.RecordMsg("获取远程数据失败:" + erMsg);
                return false;
            }

            //同步指定表的数据
            if (!this.SynCloudTableStructure(dt, CloudTempTableName.T_TempGroupUserList.ToString(), out erMsg))
            {
                return false;
            }
            return true;
        }

        #endregion

        #region 获取授权用户列表

        /// <summary>
        /// 获取授权用户列表
        /// </summary>
        /// <returns></returns>
        public bool Cloud_Get_User_ImpowerList(out string erMsg)
        {
            erMsg = string.Empty;
            long userId = Shove._Convert.StrToLong(EIMS3_BPublicFunction.GetLoginedId(), 0L);

            return Cloud_Get_User_ImpowerList(userId, out erMsg);
        }

        /// <summary>
        /// 获取授权用户列表
        /// </summary>
        /// <param name="userId"></param>
        /// <returns></returns>
        public bool Cloud_Get_User_ImpowerList(long userId, out string erMsg)
        {
            erMsg = string.Empty;

            DataTable dt = null;
            using (CloudBusinessLogic bll = new CloudBusinessLogic())
            {
                dt = bll.Cloud_Get_User_ImpowerList(_siteId, userId, out erMsg);
            }
            // Unlike the group methods, a null table fails here whatever erMsg says.
            if (dt == null)
            {
                SitePublicFunction.RecordMsg("获取远程数据错误:" + erMsg);
                return false;
            }

            #region 增加主营产品（应用系统）列

            //尝试从应用列表中获取
            Factory factory = new FactoryManager().factory;
            DataTable tbApp = null;
            string productName = string.Empty;
            try
            {
                // Exceptions while reading T_TempAppList, such as the table not existing yet, are
                // swallowed. tbApp then stays null and the site info is used instead.
                tbApp = factory.Open(CloudTempTableName.T_TempAppList.ToString(), null, "", "", 0, 1);
            }
            catch
            {

            }
            finally
            {
                factory.Close();
            }

            if (tbApp == null || tbApp.Rows.Count == 0)
            {
                using (CloudBusinessLogic bll = new CloudBusinessLogic())
                {
                    //从服务器获取
                    DataRow drSiteInfo = bll.Cloud_Get_Site_SiteInfo(_siteId, out erMsg);
                    if (drSiteInfo == null)
                    {
                        SitePublicFunction.RecordMsg("获取应用名称失败:" + erMsg);
                        return false;
                    }
                    // The site's name serves as the product name. GetAppList writes this same
                    // field as appname, so both sources give the same value.
                    productName = drSiteInfo["name"].ToString();
                }
            }
            else
            {
                productName = tbApp.Rows[0]["appname"].ToString();
            }
            // Every row gets the same product name. The remote table must already have an
            // impowerproduct column, because the assignment is not guarded.
            foreach (DataRow drImpower in dt.Rows)
            {
                drImpower["impowerproduct"] = productName;
            }
            // AcceptChanges only clears row states; the sync reads current values, so the new
            // column values are copied either way.
            dt.AcceptChanges();
            #endregion

            //同步指定表的数据
            if (!this.SynCloudTableStructure(dt, CloudTempTableName.T_TempImpowerUser.ToString(), out erMsg))
            {
                return false;
            }

            factory = new FactoryManager().factory;
            try
            {

                // Removes duplicates by id: for any id that occurs more than once, rows with an
                // empty or null group_id are deleted. If id 7 appears once with group_id '' and
                // once with 'g1', only the 'g1' row stays. If every copy has an empty group_id,
                // all copies go.
                factory.ExecuteQuery("delete from " + CloudTempTableName.T_TempImpowerUser.ToString() + " where id in (select id from (select id,count(*) as a from " + CloudTempTableName.T_TempImpowerUser.ToString() + " group by id) as tb where tb.a>1) and (group_id='' or group_id is null)");
            }
            catch (Exception er)
            {
                // A failed clean-up is logged and left in erMsg, but the method still returns true
                // since the table itself was synced.
                erMsg = er.ToString();
                SitePublicFunction.RecordError(er);
            }
            finally
            {
                factory.Close();
            }

            return true;
        }
        #endregion

        #region 获取用户权限的应用系统列表

        /// <summary>
        /// 获取用户权限的应用系统列表
        /// </summary>
        /// <returns></returns>
        public bool GetAppList()
        {
            //判断是否存在应用授权用户列表，否则先要从远程获取
            string erMsg = string.Empty;
            Factory factory = null;
            DataTable dt = null;

            #region 判断是否存在应用授权用户列表，否则先要从远程获取

            BackLogic bll = new BackLogic();
            // ExistsTable reports errors only through erMsg, so a non-empty message is treated as
            // failure whatever bExists holds.
            bool bExists = bll.ExistsTable(CloudTempTableName.T_TempImpowerUser.ToString(), out erMsg);
            if (!string.IsNullOrEmpty(erMsg))
            {
                SitePublicFunction.SysError(new Exception(erMsg));
                return false;
            }

            // The authorized-user table is fetched only when it is missing; an existing table is
            // counted as it stands.
            if (!bExists)
            {
                //从远程获取应用授权用户列表
                if (!this.Cloud_Get_User_ImpowerList(out erMsg))
                {
                    SitePublicFunction.SysError(new Exception(erMsg));
                    return false;
                }
            }
            #endregion

            DataRow drSiteInfo = null;
            #region 从服务器获取

            using (CloudBusinessLogic bll_cloud = new CloudBusinessLogic())
            {
                //从服务器获取
                drSiteInfo = bll_cloud.Cloud_Get_Site_SiteInfo(this._siteId, out erMsg);

                if (drSiteInfo == null)
                {
                    SitePublicFunction.SysError(new Exception(erMsg));
                    return false;
                }
            }
            #endregion

            // One-row table describing the site as an app. createtime is typed DateTime, which the
            // sync stores as NVARCHAR(20) text.
            DataTable dtApp = new DataTable();
            dtApp.Columns.Add(new DataColumn("id", typeof(long)));//应用
            dtApp.Columns.Add(new DataColumn("appname", typeof(string)));//应用名称
            dtApp.Columns.Add(new DataColumn("createtime", typeof(DateTime)));//创建时间
            dtApp.Columns.Add(new DataColumn("ownerid", typeof(long)));//用户名称
            dtApp.Columns.Add(new DataColumn("usercount", typeof(long)));//用户数量
            dtApp.AcceptChanges();
            #region 用户数量
            factory = new FactoryManager().factory;
            try
            {

                dt = factory.ExecuteQuery("Select Count(*) From " + CloudTempTableName.T_TempImpowerUser.ToString());
            }
            catch (Exception er)
            {
                SitePublicFunction.SysError(er);
                return false;
            }
            finally
            {
                factory.Close();
            }
            #endregion

            DataRow dr = dtApp.NewRow();
            dr["id"] = drSiteInfo["id"];
            dr["appname"] = drSiteInfo["name"];
            dr["createtime"] = drSiteInfo["create_time"];
            dr["ownerid"] = drSiteInfo["owner_id"];
            // The user count is the row count of T_TempImpowerUser, or 0 when the query returns no
            // row or a non-numeric value.
            dr["usercount"] = (dt != null && dt.Rows.Count > 0) ? Shove._Convert.StrToLong(dt.Rows[0][0].ToString(), 0L) : 0L;
            dtApp.Rows.Add(dr);
            dtApp.AcceptChanges();

            //同步指定表的数据
            if (!this.SynCloudTableStructure(dtApp, CloudTempTableName.T_TempAppList.ToString(), out erMsg))
            {
                return false;
            }


            return true;
        }
        #endregion

        #region 获取行业列表

        /// <summary>
        /// 获取行业列表
        /// </summary>
        /// <returns></returns>
        public bool Cloud_Get_Industry(out string erMsg)
        {
            erMsg = string.Empty;
            DataTable localData = null;
            using (CloudBusinessLogic bll = new CloudBusinessLogic())
            {
                localData = bll.Cloud_Get_Industry(out erMsg);
            }
            // Fails whenever an error message is set, even if data came back. Null data with no
            // message is synced as the one-column placeholder table.
            if (!string.IsNullOrEmpty(erMsg))
            {
                SitePublicFunction.SysError(new Exception(erMsg));
                return false;
            }

            //同步指定表的数据
            if (!this.SynCloudTableStructure(localData, CloudTempTableName.T_TempIndustry.ToString(), out erMsg))
            {
                return false;
            }
            return true;
        }

        #endregion

        /// <summary>
        /// 获取指定表结构并写入临时表中
        /// </summary>
        /// <param name="remoteTable">被拷贝的表</param>
        /// <param name="localTableName">放置表</param>
        /// <param name="erMsg"></param>
        private bool SynCloudTableStructure(DataTable remoteTable, string localTableName, out string erMsg)
        {
            string colsNew = string.Empty;
            string sqls = string.Empty;
            string keysString = string.Empty;
            erMsg = string.Empty;
            string ColumnNameEmbraceLeft = string.Empty;
            string ColumnNameEmbraceRight = string.Empty;
            // Identifier quoting follows the data provider: backticks for mysql, square brackets
            // for any other provider.
            string dp = SitePublicFunction.GetDataProvider(out erMsg);
            if (dp == "mysql")
            {
                ColumnNameEmbraceLeft = "`";
                ColumnNameEmbraceRight = "`";
            }
            else
            {
                ColumnNameEmbraceLeft = "[";
                ColumnNameEmbraceRight = "]";
            }

            BackLogic bll = new BackLogic();
            // This overwrites the message from GetDataProvider, so only an ExistsTable error stops
            // the sync.
            bool bExists = bll.ExistsTable(localTableName, out erMsg);
            if (!string.IsNullOrEmpty(erMsg))
            {                
                return false;
            }

            try
            {
                if (remoteTable == null)
                {
                    #region remoteTable==null

                    //如果为空
                    if (bExists)
                    {
                        //先删除原来的表
                        sqls += "DROP TABLE " + ColumnNameEmbraceLeft + localTableName + ColumnNameEmbraceRight + ";\n\r"; //先删掉原来表
                    }
                    // With no remote data the table is still recreated, with one column named Test
                    // and no rows, so later reads still find a table.
                    sqls += "CREATE TABLE " + ColumnNameEmbraceLeft + localTableName + ColumnNameEmbraceRight + " (Test);\n\r";

                    #endregion
                }
                else
                {
                    int i = 0;
                    #region remoteTable!=null
                    foreach (DataColumn dc in remoteTable.Columns)
                    {
                        string quotedName = QuoteColumnName(dc.ColumnName, ColumnNameEmbraceLeft, ColumnNameEmbraceRight);
                        // keysString collects the quoted names in the same column order used for
                        // every INSERT's value list.
                        keysString += (i == 0 ? quotedName : "," + quotedName);

                        // A column named id, in any letter case, is always created as int,
                        // whatever its .NET type.
                        if (dc.ColumnName.ToLower() == "id")
                        {
                            colsNew += i == 0 ? quotedName + " int" : "," + quotedName + " int";
                        }
                        else
                        {
                            //.NET的反射类型
                            string dbColumnType = dc.DataType.Name.ToLower();

                            if (dbColumnType == "string")
                            {
                                colsNew += i == 0 ? quotedName + " NVARCHAR(" + TableColumnMaxLength(remoteTable, dc.ColumnName) + ")" : "," + quotedName + " NVARCHAR(" + TableColumnMaxLength(remoteTable, dc.ColumnName) + ")";

                            }
                            else if (dbColumnType == "long" || dbColumnType == "int" || dbColumnType == "int32" || dbColumnType == "int64")
                            {
                                colsNew += i == 0 ? quotedName + " int" : "," + quotedName + " int";

                            }
                            else if (dbColumnType == "double" || dbColumnType == "decimal" || dbColumnType == "float" || dbColumnType == "single")
                            {
                                colsNew += i == 0 ? quotedName + " float" : "," + quotedName + " float";

                            }
                            else if (dbColumnType == "boolean")
                            {
                                colsNew += i == 0 ? quotedName + " bit" : "," + quotedName + " bit";

                            }
                            else if (dbColumnType == "datetime")
                            {
                                colsNew += i == 0 ? quotedName + " NVARCHAR(20)" : "," + quotedName + " NVARCHAR(20)";
                            }
                            else
                            {
                                colsNew += i == 0 ? quotedName + " NVARCHAR(" + TableColumnMaxLength(remoteTable, dc.ColumnName) + ")" : "," + quotedName + " NVARCHAR(" + TableColumnMaxLength(remoteTable, dc.ColumnName) + ")";

                            }
                        }
                        i++;
                    }
                    if (bExists)
                    {
                        //先删除原来的表
                        sqls += "DROP TABLE " + ColumnNameEmbraceLeft + localTableName + ColumnNameEmbraceRight + ";\n\r"; //先删掉原来表
                    }
                    // All statements are appended to one script, each ended by ";\n\r": an
                    // optional DROP, then the CREATE, then one INSERT per row.
                    sqls += "CREATE TABLE " + ColumnNameEmbraceLeft + localTableName + ColumnNameEmbraceRight + " (" + colsNew + ");\n\r";
                    foreach (DataRow dr in remoteTable.Rows)
                    {
                        #region
                        sqls += "INSERT INTO " + ColumnNameEmbraceLeft + localTableName + ColumnNameEmbraceRight + " (" + keysString + ") VALUES (";
                        string ss = string.Empty;
                        foreach (DataColumn dc in remoteTable.Columns)
                        {
                            // Every non-empty value is inserted as a quoted string literal and
                            // left for the database to convert; DBNull and empty strings both
                            // become NULL.
                            if (!string.IsNullOrEmpty(dr[dc].ToString()))
                            {
                                string value = dr[dc].ToString();
                                if (dp == "mysql")
                                {
                                    // On mysql, backslashes are doubled first so they stay literal
                                    // inside the quoted value.
                                    value = value.Replace("\\", "\\\\");
                                }
                                // Single quotes are doubled, so O'Neil becomes 'O''Neil'.
                                value = value.Replace("'", "''");
                                ss += string.IsNullOrEmpty(ss) ? "'" + value + "'" : ",'" + value + "'";
                            }
                            else
                            {
                                ss += string.IsNullOrEmpty(ss) ? "NULL" : ",NULL";
                            }
                        }
                        sqls += ss + ");\n\r";
                        #endregion
                    }
                    #endregion

                }
                #region 执行语句
                Factory factory = new FactoryManager().factory;
                try
                {
                    // The whole script runs as one ExecuteNonQuery inside a transaction and is
                    // rolled back on any exception; the connection is closed in every case.
                    factory.BeginTransaction();
                    factory.ExecuteNonQuery(sqls);
                    factory.CommitTranscation();

                }
                catch (Exception er)
                {
                    factory.RollbackTranscation();
                    erMsg = er.Message;
                    SitePublicFunction.RecordError(er);
                    return false;
                }
                finally
                {
                    factory.Close();
                }
                return true;
                #endregion

            }
            catch (Exception er)
            {
                // Exceptions while building the script are logged and returned in erMsg.
                erMsg = er.Message;
                SitePublicFunction.RecordError(er);
                return false;
            }
        }

        private static string QuoteColumnName(string name, string left, string right)
        {
            // Doubles any closing delimiter inside the name: with brackets a]b becomes [a]]b], and
            // with backticks a`b becomes `a``b`.
            return left + name.Replace(right, right + right) + right;
        }

        //取出表中最长的一列
        private int TableColumnMaxLength(DataTable table, string columnName)
        {
            // Columns whose type is not String give 0.
            if (table.Columns[columnName].DataType.Name.ToLower() != "string")
            {
                return 0;
            }
            else
            {
                // Returns the longest string length plus 2, with DBNull counting as length 0.
                // Values "ab" and "abcde" give 7, and a table with no rows gives -1 + 2 = 1.
                int max = -1;
                foreach (DataRow dr in table.Rows)
                {
                    if (dr[columnName].ToString().Length > max)
                    {
                        max = dr[columnName].ToString().Length;
                    }
                }
                return max + 2;
            }
        }
    }
}
