/*
 * Brings a target SQLite database file into line with a source file: first table structure
 * (creating missing tables, adding columns or rebuilding tables from the column metadata tables),
 * then row contents of a configured or full set of tables. SynTable opens both connections and,
 * depending on MergeFeildOption and MergeRowOption, calls ComparisonField and then ComparisonRow,
 * stopping at the first one that fails. Each phase reads the table list from sqlite_master on both
 * sides, reopens the target, begins one transaction on it, and ends by committing, or by
 * committing or rolling back according to CommitIfFail, then closes both connections. Statements
 * are built as literal SQL text and run through ExcuteNonQuery, which appends every script to the
 * shared ExecuteSQL log. Failures come back as false plus a message in the ref errorMsg argument;
 * only the constructor throws.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.SQLite;
using System.Text;

namespace SolteVex
{
    /// <summary>
    /// 数据库比较对象
    /// </summary>
    public partial class ComparisonData
    {
        /// <summary>
        /// Snapshot of the current operation: each phase sets Progress to 0 when it starts and to 1
        /// when it finishes, on success or failure, and message names the table being handled.
        /// Because it is a struct returned by value, a caller reading Progress gets a copy that
        /// does not follow later changes.
        /// </summary>
        public struct ProgressS
        {
            public Int64 Progress;
            public String message;
        }

        /// <summary>
        /// Chooses the structure routine used in ComparisonField for a table that exists on both
        /// sides with different CREATE text: AllFull, OnlyAdd and SysFull each call a different
        /// routine, and None makes SynTable skip the structure phase entirely.
        /// </summary>
        public enum eMergeFeildOption
        {
            None = 0,//不进行字段结构更新
            OnlyAdd = 1,//只增加模块（任务或者表的配置）中源文件存在而目标文件不存在的字段结构（默认）
            SysFull = 2,//进行除普通字段外的结构同步
            AllFull = 3//全部进行同步更新
        }

        /// <summary>
        /// None makes SynTable skip the row phase; AllocateTables copies only the names listed in
        /// SynAllocateTables; AllFull copies every table in the source sqlite_master except
        /// sqlite_sequence.
        /// </summary>
        public enum eMergeRowOption
        {
            None = 0,//不进行记录数据的同步
            AllocateTables = 1,//只进行预置表数据的同步（默认）
            AllFull = 2//进行全部数据的同步
        }


        /// <summary>
        /// When true, the error paths of both phases commit whatever the target transaction already
        /// holds instead of rolling it back, so a failed run can leave the target partly updated.
        /// </summary>
        private bool _CommitIfFail;
        /// <summary>
        /// 如果出错是否提交事务
        /// </summary>
        public bool CommitIfFail
        {
            get { return _CommitIfFail; }
            set { _CommitIfFail = value; }
        }
        /// <summary>
        /// Written in place by both phases as they go; only exposed read-only through Progress.
        /// </summary>
        private ProgressS _ProgressS;
        /// <summary>
        /// 操作进度
        /// </summary>
        public ProgressS Progress
        {
            get { return _ProgressS; }
        }
        
        /// <summary>
        /// Full file paths given to the constructor; each is used as the Data Source value of a
        /// connection string in SynTable.
        /// </summary>
        private String _SourceDBSName = "";
        private String _CToDBSName = "";

        /// <summary>
        /// Comma-separated table names for the AllocateTables row mode. Empty entries from doubled
        /// or trailing commas are skipped, and names are matched exactly, with case, against the
        /// split list.
        /// </summary>
        private String _SynAllocateTables = "T_NavigateTypes,T_BPList,T_Tables";

        private eMergeFeildOption _MergeFeildOption = eMergeFeildOption.OnlyAdd;
        private eMergeRowOption _MergeRowOption = eMergeRowOption.AllocateTables;

        /// <summary>
        /// Accumulates every script sent to the target for the life of this object, including
        /// scripts that failed; nothing shown here clears it.
        /// </summary>
        private StringBuilder _ExecuteSQL = new StringBuilder();
        /// <summary>
        /// 执行的sql语句
        /// </summary>
        public String ExecuteSQL
        {
            get { return _ExecuteSQL.ToString(); }
        }
        /// <summary>
        /// 同步预置表列表
        /// </summary>
        public String SynAllocateTables
        {
            get { return _SynAllocateTables; }
            set { _SynAllocateTables = value; }
        }
        /// <summary>
        /// 数据行操作方式
        /// </summary>
        public eMergeRowOption MergeRowOption
        {
            get { return _MergeRowOption; }
            set { _MergeRowOption = value; }
        }
        /// <summary>
        /// 字段操作方式
        /// </summary>
        public eMergeFeildOption MergeFeildOption
        {
            get { return _MergeFeildOption; }
            set { _MergeFeildOption = value; }
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="sourceDBS">源数据库文件路径包括文件名,如"C:\db.dbs"</param>
        /// <param name="targetDBS">目标数据库文件路径包括文件名,如"C:\kb.dbs"</param>
        public ComparisonData(String sourceDBS, String targetDBS)
        {
            // Only emptiness is checked here; a path that does not exist or cannot be opened
            // surfaces later as a false result from SynTable.
            if (String.IsNullOrEmpty(sourceDBS) || String.IsNullOrEmpty(targetDBS))
            {
                throw new Exception("参数不能为空且必须再上完整的路径");
            }
            _SourceDBSName = sourceDBS;
            _CToDBSName = targetDBS;
        }

        /// <summary>
        /// 同步表结构
        /// </summary>
        /// <param name="errorMsg">错误信息</param>
        /// <returns>执行成功返回true失败返回false</returns>
        public bool SynTable(ref String errorMsg)
        {
            SQLiteConnection tConn = null, sConn = null;

            #region 连接数据库
            // The target is opened first; if that fails the method returns before the source
            // connection is created.
            String csTargetDBS = "Data Source=" + _CToDBSName;
            try
            {
                tConn = new SQLiteConnection(csTargetDBS);
                tConn.Open();
            }
            catch (Exception ex)
            {
                errorMsg = ex.ToString();
                return false;
            }

            String csSourceDBS = "Data Source=" + _SourceDBSName;
            try
            {
                sConn = new SQLiteConnection(csSourceDBS);
                // The error text is the full exception string, including the stack trace.
                sConn.Open();
            }
            catch (Exception ex)
            {

                errorMsg = ex.ToString();
                return false;
            }
            #endregion

            #region 执行同步
            //同步表字段
            if (_MergeFeildOption != eMergeFeildOption.None)
            {
                // Structure runs before rows so that tables and columns the row copy writes to
                // already exist in the target; a failure here returns without running the row
                // phase.
                if (!ComparisonField(tConn, sConn, ref errorMsg))
                {
                    return false;
                }
            }

            //同步数据行
            if (_MergeRowOption != eMergeRowOption.None)
            {
                if (!ComparisonRow(tConn, sConn, ref errorMsg))
                {
                    return false;
                }
            }
            #endregion

            return true;
        }

        /// <summary>
        /// 比较数据行
        /// </summary>
        /// <param name="tConn"></param>
        /// <param name="sConn"></param>
        /// <param name="errorMsg"></param>
        /// <returns></returns>
        private bool ComparisonRow(SQLiteConnection tConn, SQLiteConnection sConn, ref String errorMsg)
        {
            // Copies row contents from source to target table by table inside one target
            // transaction, using SynTableRow for each table. The tables come from
            // SynAllocateTables in AllocateTables mode, or from the source sqlite_master in
            // AllFull mode; any other mode goes straight to the error path.
            int tableCount = 0;
            int forcount = 0;
            _ProgressS.Progress = 0;
            DbTransaction tTrans = null;
            // Lists every table, including the internal sqlite_sequence table that AUTOINCREMENT
            // columns create.
            String sqlString = "SELECT * FROM [sqlite_master] WHERE [type]='table'";
            DataTable dtS = ExecuteQuery(sConn, sqlString, ref errorMsg);
            if (dtS != null)
            {
                DataTable dtT = ExecuteQuery(tConn, sqlString, ref errorMsg);
                if (dtS != null)
                {
                    // The target is closed and reopened before its transaction begins, as in the
                    // structure phase; the statements SynTableRow later sends on this connection
                    // are then committed or rolled back together.
                    tConn.Close();
                    tConn.Open();
                    tTrans = tConn.BeginTransaction();
                    if (_MergeRowOption == eMergeRowOption.AllocateTables)
                    {
                        // With the default value the split gives three names, T_NavigateTypes,
                        // T_BPList and T_Tables, so tableCount is 3 and each table is copied in
                        // that order.
                        string[] tables = _SynAllocateTables.Split(',');
                        tableCount = tables.Length;
                        foreach (string it in tables)
                        {
                            if (String.IsNullOrEmpty(it))
                            { continue; }
                            // The message is set before the copy so a reader of Progress sees
                            // which table is in work, even if that copy fails.
                            _ProgressS.message = "正在同步表内容\"" + it + "\"";
                            

                            //只有在允许同步表中才进行行比对
                            if (("," + _SynAllocateTables + ",").Contains("," + it + ",") && !SynTableRow(sConn, tConn, it,ref errorMsg))
                            {
                                
                                // One failing table abandons the remaining ones; the transaction
                                // is then resolved by the shared error block.
                                goto errorReturn;
                            }

                           
                            forcount++; 
                            _ProgressS.Progress = forcount / tableCount;
                            

                        }
                    }
                    else if (_MergeRowOption == eMergeRowOption.AllFull)
                    {
                        // Counts every source table, including sqlite_sequence, although that one
                        // is skipped below.
                        tableCount = dtS.Rows.Count;
                        foreach (DataRow dr in dtS.Rows)
                        {
                            // sqlite_sequence is maintained by SQLite itself, so it is not copied;
                            // the name test ignores case.
                            if (dr["name"].ToString().ToLower() == "sqlite_sequence")
                            { continue; }
                            _ProgressS.message = "正在同步表内容\"" + dr["name"].ToString() + "\"";
                            if (!SynTableRow(sConn, tConn, dr["name"].ToString(), ref errorMsg))
                            {
                                
                                goto errorReturn;
                            }

                           
                            forcount++;
                            _ProgressS.Progress = forcount / tableCount;
                        }
                    }
                    else
                    {
                        goto errorReturn;
                    }
                    // Commit first, then mark completion and release both connections; errors from
                    // Close are swallowed so a close problem cannot turn a committed run into a
                    // failure.
                    tTrans.Commit();
                    _ProgressS.Progress = 1;
                    //解决sqlite已打开一次的问题
                    try
                    {
                        tConn.Close();
                    }
                    catch
                    {

                    }
                    //解决sqlite已打开一次的问题
                    try
                    {
                        sConn.Close();
                    }
                    catch
                    {

                    }

                    return true;
                }
            }
        // Shared failure exit. When the source table list could not be read, tTrans is still null
        // and there is nothing to commit or roll back; otherwise CommitIfFail decides.
        errorReturn:
            if (tTrans != null)
            {
                if (_CommitIfFail)
                {
                    tTrans.Commit();
                }
                else
                {
                    tTrans.Rollback();
                }//失败回滚事务
            }
            _ProgressS.Progress = 1;
            //解决sqlite已打开一次的问题
            try
            {
                tConn.Close();
            }
            catch
            {

            }
            //解决sqlite已打开一次的问题
            try
            {
                sConn.Close();
            }
            catch
            {

            }
            return false;
        }


        /// <summary>
        /// 同步表记录
        /// </summary>
        /// <param name="tConn"></param>
        /// <param name="sConn"></param>
        /// <param name="tableName"></param>
        /// <param name="errorMsg"></param>
        /// <returns></returns>
        private bool SynTableRow(SQLiteConnection sConn, SQLiteConnection tConn, String tableName, ref String errorMsg)
        {
            // Replaces the entire contents of one target table with the source rows: one script
            // with a DELETE followed by one INSERT per source row, all values written as SQL
            // literals. The source column names are used as the insert list, so the target must
            // have every one of them or the script fails.
            DataTable sDtableS = ExecuteQuery(sConn, "SELECT * FROM " + QuoteName(tableName), ref errorMsg);//表数据
            if (sDtableS == null)
            {
                return false;
            }
            StringBuilder sqlBuilder = new StringBuilder();

            String temMirage = "";
            if (sDtableS.Rows.Count == 0)
            {
                // An empty source table still clears the target table, so both end with no rows.
                sqlBuilder.Append("DELETE FROM " + QuoteName(tableName) + ";\n\r");
            }
            else
            {
                sqlBuilder.Append("DELETE FROM " + QuoteName(tableName) + ";\n\r");
                sqlBuilder.Append("PRAGMA foreign_keys = OF;\n\r");
                // The quoted column list is built once and reused for every INSERT; for columns a
                // and b it reads "a","b".
                foreach (DataColumn dc in sDtableS.Columns)
                {
                    temMirage += String.IsNullOrEmpty(temMirage) ? QuoteName(dc.ColumnName) : "," + QuoteName(dc.ColumnName);
                }
                foreach (DataRow dr in sDtableS.Rows)
                {
                    String temValue = "";
                    foreach (DataColumn dc in sDtableS.Columns)
                    {
                        // Values become literals by type: a byte array is written as a hex blob,
                        // e.g. bytes 0x0A, 0xFF give X'0AFF'; DBNull and empty strings both become
                        // NULL, so an empty string in the source arrives as NULL; booleans become
                        // 1 or 0; everything else is quoted text with single quotes doubled, so
                        // it's becomes 'it''s', and a number such as 42 is sent as '42' and left
                        // to the column's type affinity.
                        if (dr[dc] is byte[])
                        {
                            String hex = "X'" + BitConverter.ToString((byte[])dr[dc]).Replace("-", "") + "'";
                            temValue += temValue == "" ? hex : "," + hex;
                        }
                        else if (String.IsNullOrEmpty(dr[dc].ToString()))
                        {
                            temValue += temValue == "" ? "NULL" : ",NULL";
                        }
                        else if (dr[dc] is bool && (bool)dr[dc])
                        {
                            temValue += temValue == "" ? "1" : ",1";
                        }
                        else if (dr[dc] is bool)
                        {
                            temValue += temValue == "" ? "0" : ",0";
                        }
                        else
                        {
                            temValue += temValue == "" ? "'" + dr[dc].ToString().Replace("'", "''") + "'" : ",'" + dr[dc].ToString().Replace("'", "''") + "'";
                        }
                    }
                    sqlBuilder.Append("INSERT INTO " + QuoteName(tableName) + " (" + temMirage + ") VALUES (" + temValue + ");\n\r");
                }
                sqlBuilder.Append("PRAGMA foreign_keys = ON;\n\r");
            }
            // The whole script runs as one command; only the -1 returned on an exception is
            // treated as failure, so a zero count for an empty source table is success.
            int count = ExcuteNonQuery(tConn, sqlBuilder.ToString(), ref errorMsg);
            if (count == -1)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// 比较表格字段结构
        /// </summary>
        /// <param name="tConn"></param>
        /// <param name="sConn"></param>
        /// <param name="errorMsg"></param>
        /// <returns></returns>
        private bool ComparisonField(SQLiteConnection tConn, SQLiteConnection sConn, ref String errorMsg)
        {
            #region 变量定义
            // Brings target table structures in line with the source inside one target
            // transaction: T_TableColumns is handled first, then every other source table is
            // either created, skipped when its CREATE text matches, or passed to the routine
            // chosen by MergeFeildOption.
            String ssqlString = "";//查询串
            int tableCount = 0;//总数
            int forcount = 0;//循环次数
            _ProgressS.Progress = 0;
            DbTransaction tTrans = null;//事务
            #endregion

            ssqlString = "SELECT * FROM [sqlite_master] WHERE [type]='table'";
            DataTable dtS = ExecuteQuery(sConn, ssqlString, ref errorMsg);
            if (dtS != null)
            {
                DataTable dtT = ExecuteQuery(tConn, ssqlString, ref errorMsg);
                if (dtT != null)
                {
                    // The total counts all source tables, including sqlite_sequence and
                    // T_TableColumns, which the loop below also visits.
                    tableCount = dtS.Rows.Count;

                    #region 关闭测试数据库,测试数据库必须连接状态才能开启事务，比较重要的蛋疼设置
                    tConn.Close();
                    tConn.Open();

                    tTrans = tConn.BeginTransaction();
                    #endregion

                    #region 先处理表字段
                    // T_TableColumns must exist in the source or the whole phase fails. If the
                    // target lacks it, it is created from the source DDL and the target table list
                    // is re-read, so the loop later finds identical CREATE text for it and passes
                    // over it; if the target has it, missing columns are added with
                    // OnlyAddTableField whatever MergeFeildOption says.
                    DataRow[] drSs = dtS.Select("name='T_TableColumns'");
                    if (drSs.Length > 0)
                    {
                        DataRow[] drTs = dtT.Select("name='T_TableColumns'");
                        if (drTs.Length == 0)
                        {
                            if (ExcuteNonQuery(tConn, drSs[0]["sql"].ToString(), ref errorMsg) == -1)
                            {
                                goto errorReturn;
                            }
                            dtT = ExecuteQuery(tConn, ssqlString, ref errorMsg);
                            if (dtT == null)
                            {
                                goto errorReturn;
                            }
                        }
                        else
                        {
                            if (!OnlyAddTableField(sConn, tConn, "T_TableColumns", drSs[0]["sql"].ToString(), drTs[0]["sql"].ToString(), ref errorMsg))
                            {
                                goto errorReturn;
                            }
                        }
                    }
                    else
                    {
                        goto errorReturn;
                    }
                    #endregion

                    #region 处理其他表字段
                    foreach (DataRow drS in dtS.Rows)
                    {
                        if (drS["name"].ToString().ToLower() == "sqlite_sequence")
                        { continue; }
                        _ProgressS.message = "正在同步表字段\"" + drS["name"].ToString() + "\"";

                        // The filter quotes the table name in single quotes. Exactly one match
                        // means the table exists on both sides; zero means it is missing from the
                        // target; any other count is passed over.
                        DataRow[] drTs = dtT.Select("name='" + drS["name"].ToString() + "'");
                        if (drTs.Length == 1)
                        {
                            //字符串相同直接跳过
                            if (drS["sql"].ToString() == drTs[0]["sql"].ToString())
                            {
                                continue;
                            }
                            //执行字段结构对比返回更新语句
                            if (_MergeFeildOption == eMergeFeildOption.AllFull)
                            {
                                if (!SynTableFeilds(sConn, tConn, drS["name"].ToString(),
                                    drS["sql"].ToString(),
                                    drTs[0]["sql"].ToString(),
                                    ref errorMsg))
                                {

                                    goto errorReturn;
                                }
                            }
                            else if (_MergeFeildOption == eMergeFeildOption.OnlyAdd)
                            {
                                if (!OnlyAddTableField(sConn, tConn, drS["name"].ToString(),
                                    drS["sql"].ToString(),
                                    drTs[0]["sql"].ToString(),
                                    ref errorMsg))
                                {
                                    goto errorReturn;
                                }
                            }
                            else if (_MergeFeildOption == eMergeFeildOption.SysFull)
                            {
                                if (!SynSysFeilds(sConn, tConn, drS["name"].ToString(),
                                    drS["sql"].ToString(),
                                    drTs[0]["sql"].ToString(),
                                    ref errorMsg))
                                {

                                    goto errorReturn;
                                }
                            }
                        }
                        else if (drTs.Length == 0)
                        {
                            // A table missing from the target is created from the source DDL and
                            // filled with all source rows at once, whatever MergeRowOption says.
                            if (ExcuteNonQuery(tConn, drS["sql"].ToString(), ref errorMsg) == -1)
                            {
                                goto errorReturn;
                            }
                            //同步表记录
                            if (!SynTableRow(sConn, tConn, drS["name"].ToString(), ref errorMsg))
                            {
                                goto errorReturn;
                            }
                        }
                        forcount++;
                        _ProgressS.Progress = forcount / tableCount;
                    }
                    #endregion

                    //事务提交
                    tTrans.Commit();
                    // The commit has succeeded; completion and the connection closes follow, with
                    // close errors swallowed as in the row phase.
                    _ProgressS.Progress = 1;
                    //解决sqlite已打开一次的问题
                    try
                    {
                        tConn.Close();
                    }
                    catch
                    {

                    }
                    //解决sqlite已打开一次的问题
                    try
                    {
                        sConn.Close();
                    }
                    catch
                    {

                    }
                    _SynAllocateTables.Replace(",T_Tables,", ",");
                    return true;
                }
            }
        // Failure exit, reached from any step above; CommitIfFail chooses between keeping and
        // discarding the statements already sent in tTrans.
        errorReturn:
            if (tTrans != null)
            {
                if (_CommitIfFail)
                {
                    tTrans.Commit();
                }
                else
                {
                    tTrans.Rollback();
                }
            }
            _ProgressS.Progress = 1;
            //解决sqlite已打开一次的问题
            try
            {
                tConn.Close();
            }
            catch
            {

            }
            //解决sqlite已打开一次的问题
            try
            {
                sConn.Close();
            }
            catch
            {

            }

            return false;
        }

        /// <summary>
        /// 比较字符串去空格后是否一致
        /// </summary>
        /// <param name="sStr"></param>
        /// <param name="expression"></param>
        /// <returns></returns>
        private bool CompareString(String sStr, String expression)
        {
            // Both strings lose full-width and ASCII spaces, double and single quotes, square
            // brackets and line breaks, and are then compared ignoring case. Example: [Id] INTEGER
            // and "id"integer both reduce to idinteger and compare equal.
            sStr = sStr.Replace("\u3000", "").Replace(" ", "").Replace("\"", "").Replace("[", "").Replace("]", "").Replace("'", "").Replace("\n", "").Replace("\r", "");
            expression = expression.Replace("\u3000", "").Replace(" ", "").Replace("\"", "").Replace("[", "").Replace("]", "").Replace("'", "").Replace("\n", "").Replace("\r", "");
            if (sStr.ToLower() == expression.ToLower()) { return true; }
            return false;
        }

        /// <summary>
        /// 将表名或字段名转为sql标识符
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        private static String QuoteName(String name)
        {
            // Wraps a name in double quotes and doubles any inner double quote, so a"b becomes
            // "a""b"; names with spaces or keywords can then be used in generated SQL.
            return "\"" + name.Replace("\"", "\"\"") + "\"";
        }

        /// <summary>
        /// 系统字段结构同步
        /// </summary>
        /// <param name="sConn"></param>
        /// <param name="tConn"></param>
        /// <param name="tableName"></param>
        /// <param name="sSql"></param>
        /// <param name="tSql"></param>
        /// <param name="errorMsg"></param>
        /// <returns></returns>
        private bool SynSysFeilds(SQLiteConnection sConn, SQLiteConnection tConn, String tableName, String sSql, string tSql, ref String errorMsg)
        {
            // The column text is everything after the first "(" with every trailing ")" trimmed
            // and full-width spaces turned into normal ones. Example: CREATE TABLE t (a INT, b
            // NUMERIC(10)) gives a INT, b NUMERIC(10 after the trim, and the check below adds back
            // one ")".
            String tColumns = tSql.Substring(tSql.IndexOf("(") + 1).TrimEnd(')').Replace("　", " ");
            String sColumns = sSql.Substring(sSql.IndexOf("(") + 1).TrimEnd(')').Replace("　", " ");
            //末尾为"))"时补回被去掉的括号
            if (tSql.EndsWith("))"))
            {
                tColumns += ")";
            }
            if (sSql.EndsWith("))"))
            {
                sColumns += ")";
            }
            // Each comma-separated piece is treated as one column definition or table constraint
            // in the comparisons below.
            String[] columnsT = tColumns.Split(',');
            String[] columnsS = sColumns.Split(',');
            // newField collects the quoted columns to copy from the old table into the rebuilt
            // one, compare the definitions for the new CREATE TABLE, tCompare the target's
            // system-column definitions, kf_t metadata statements, and anltt the rebuild script.
            String newField = "";
            String kf_t = "";
            String tCompare = "";
            String compare = "";
            String tableID = "";
            String anltt = "";
            bool rebuildAll = false;
            DataTable dtS_Fs = null;
            DataTable dtt_Fs = null;
            // The table id is taken from the source T_Tables; with no matching row the
            // metadata-driven path is skipped and only a whole-definition comparison decides
            // whether to rebuild.
            DataTable dtt_t = ExecuteQuery(sConn, "SELECT [Id] FROM [T_Tables] WHERE [Name]='" + tableName.Replace("'", "''") + "'", ref errorMsg);

            if (dtt_t == null) { return false; }
            if (dtt_t.Rows.Count > 0)
            {
                tableID = dtt_t.Rows[0]["Id"].ToString();


                #region 系统字段处理
                // Selects the system columns (isSystem=1) of this table. The same TableId value,
                // read from the source, is used to query both the source and the target metadata.
                String temsqlString = "SELECT * FROM [T_TableColumns] WHERE [isSystem]=1 and [TableId]='" + tableID.Replace("'", "''") + "'";
                dtS_Fs = ExecuteQuery(sConn, temsqlString, ref errorMsg);
                if (dtS_Fs == null) { return false;  }
                dtt_Fs = ExecuteQuery(tConn, temsqlString, ref errorMsg);
                if (dtt_Fs == null) { return false; }

                // The source has no system columns: every target system column record is deleted
                // together with its T_ColumnsConfig rows, and the table is rebuilt from the full
                // source definition unless the whole column text already matches.
                if (dtS_Fs.Rows.Count == 0)
                {
                    if (dtt_Fs.Rows.Count > 0)
                    {
                        foreach (DataRow drt_Fs in dtt_Fs.Rows)
                        {
                            kf_t += "DELETE FROM [T_TableColumns] WHERE [Id]=" + drt_Fs["Id"].ToString() + ";";
                            kf_t += "DELETE FROM [T_ColumnsConfig] WHERE [ColumnId]=" + drt_Fs["Id"].ToString()+ ";\n\r";
                        }
                    }

                    //如果解析出的该表T_TableColumns表是空的，这里可能存在的问题T_TableColumns表记录的信息不够完成解析字段结构
                    if (CompareString(sColumns, tColumns))//如果整体是一样的不需要重建表
                    {
                        // The label is the shared execution point, so the pending metadata deletes
                        // in kf_t still run even though no rebuild is done.
                        goto fail;
                    }
                    rebuildAll = true;
                }
                else
                {
                    #region 统一清除本地不包含的目标已存在的行，顺便记下行信息集合方便比较
                    // Deletes target metadata for system columns the source no longer lists, along
                    // with their T_ColumnsConfig rows.
                    for (int i = 0; i < dtt_Fs.Rows.Count; i++)
                    {
                        DataRow[] tdr_SF = dtS_Fs.Select("ColumnName='" + dtt_Fs.Rows[i]["ColumnName"].ToString() + "'");
                        if (tdr_SF.Length == 0)
                        {
                            //对于本地数据库已经不在包含的列要清楚
                            kf_t += "DELETE FROM [T_TableColumns] WHERE [Id]=" + dtt_Fs.Rows[i]["Id"].ToString() + ";";
                            kf_t += "DELETE FROM [T_ColumnsConfig] WHERE [ColumnId]=" + dtt_Fs.Rows[i]["Id"].ToString() + ";\n\r";
                        }
                    }
                    #endregion

                    #region 比对创建表和修改表的sql字符串是否一致，这里要对未sql脚本中字段升序排序,不一致删除重建表，把字段值对映起来
                    // The column name is the first word after quotes, brackets and line breaks are
                    // removed, so   [Name] TEXT NOT NULL gives Name. Target definitions of system
                    // columns are collected in tCompare, and those the source also has become copy
                    // columns in newField.
                    foreach (String vf in columnsT)
                    {
                        String tColumnName = vf.Replace("\"", "").Replace("[", "").Replace("]", "").Replace("'", "").Replace("\n", "").Replace("\r", "").Trim().Split(' ')[0];
                        DataRow[] tdr_F = dtt_Fs.Select("ColumnName='" + tColumnName + "'");
                        if (tdr_F.Length > 0)   //未找到的情况正常不存在实际情况
                        {
                            tCompare += String.IsNullOrEmpty(tCompare) ? vf : "," + vf;
                            DataRow[] tdr_SF = dtS_Fs.Select("ColumnName='" + tColumnName + "'");
                            if (tdr_SF.Length != 0)
                            {
                                newField += String.IsNullOrEmpty(newField) ? QuoteName(tColumnName) : "," + QuoteName(tColumnName);
                            }
                        }
                    }

                    // For each source definition belonging to a source system column, the
                    // definition is added to compare and the target metadata is brought in line: a
                    // row missing from the target is inserted with all non-Id source values, and
                    // an existing one is updated by its target Id. Empty values become NULL and
                    // the texts True and False become 1 and 0.
                    foreach (String vf in columnsS)
                    {
                        String columnName = vf.Replace("\"", "").Replace("[", "").Replace("]", "").Replace("'", "").Replace("\n", "").Replace("\r", "").Trim().Split(' ')[0];
                        String temConfig_kf = "";
                        String temConfig_va = "";
                        DataRow[] drS_Fs = dtS_Fs.Select("ColumnName='" + columnName + "'");
                        if (drS_Fs.Length > 0)
                        {
                            compare += String.IsNullOrEmpty(compare) ? vf : "," + vf;
                            DataRow[] tdr_Fs = dtt_Fs.Select("ColumnName='" + columnName + "'");
                            if (tdr_Fs.Length == 0)
                            {
                                foreach (DataColumn dc in dtS_Fs.Columns)
                                {
                                    if (dc.ColumnName.ToLower() != "id")
                                    {
                                        if (String.IsNullOrEmpty(drS_Fs[0][dc].ToString()))
                                        {
                                            temConfig_va += String.IsNullOrEmpty(temConfig_va) ? "NULL" : ",NULL";
                                        }
                                        else if (drS_Fs[0][dc].ToString() == "True")
                                        {
                                            temConfig_va += String.IsNullOrEmpty(temConfig_va) ? "1" : ",1";
                                        }
                                        else if (drS_Fs[0][dc].ToString() == "False")
                                        {
                                            temConfig_va += String.IsNullOrEmpty(temConfig_va) ? "0" : ",0";
                                        }
                                        else
                                        {
                                            temConfig_va += String.IsNullOrEmpty(temConfig_va) ? "'" + drS_Fs[0][dc].ToString().Replace("'", "''") + "'" : ",'" + drS_Fs[0][dc].ToString().Replace("'", "''") + "'";
                                        }
                                        temConfig_kf += String.IsNullOrEmpty(temConfig_kf) ? QuoteName(dc.ColumnName) : "," + QuoteName(dc.ColumnName);
                                    }
                                }
                                if (!String.IsNullOrEmpty(temConfig_kf))
                                {
                                    kf_t += "INSERT INTO [T_TableColumns] (" + temConfig_kf + ") VALUES (" + temConfig_va + ");\n\r";
                                }
                            }
                            else
                            {
                                foreach (DataColumn dc in dtS_Fs.Columns)
                                {
                                    if (dc.ColumnName.ToLower() != "id")
                                    {
                                        if (String.IsNullOrEmpty(drS_Fs[0][dc].ToString()))
                                        {
                                            temConfig_kf += String.IsNullOrEmpty(temConfig_kf) ? QuoteName(dc.ColumnName) + "=NULL" : "," + QuoteName(dc.ColumnName) + "=NULL";
                                        }
                                        else if (drS_Fs[0][dc].ToString() == "True")
                                        {
                                            temConfig_kf += String.IsNullOrEmpty(temConfig_kf) ? QuoteName(dc.ColumnName) + "=1" : "," + QuoteName(dc.ColumnName) + "=1";
                                        }
                                        else if (drS_Fs[0][dc].ToString() == "False")
                                        {
                                            temConfig_kf += String.IsNullOrEmpty(temConfig_kf) ? QuoteName(dc.ColumnName) + "=0" : "," + QuoteName(dc.ColumnName) + "=0";
                                        }
                                        else
                                        {
                                            temConfig_kf += String.IsNullOrEmpty(temConfig_kf) ? QuoteName(dc.ColumnName) + "='" + drS_Fs[0][dc].ToString().Replace("'", "''") + "'" : "," + QuoteName(dc.ColumnName) + "='" + drS_Fs[0][dc].ToString().Replace("'", "''") + "'";
                                        }
                                    }
                                }
                                if (!String.IsNullOrEmpty(temConfig_kf))
                                {
                                    //对于以前数据库中的配置需要执行更新操作
                                    kf_t += "UPDATE [T_TableColumns] SET " + temConfig_kf + " WHERE [Id]=" +tdr_Fs[0]["Id"].ToString()+ ";\n\r";
                                }
                            }
                        }
                    }
                    // The test is on the joined strings, so the same system columns in a different
                    // order still count as a change and cause a rebuild.
                    if (CompareString(compare, tCompare))//系统字段结构一致时不重建表
                    {
                        goto fail;
                    }
                    #endregion

                    #region 获取非系统字段
                    // Ordinary columns (isSystem=0) are read from the target only; each is kept as
                    // a copy column, and its target definition, matched by name in double quotes,
                    // brackets, single quotes or as the bare first word, is appended to compare so
                    // the rebuilt table keeps the target's own ordinary columns after the system
                    // ones.
                    temsqlString = "SELECT * FROM [T_TableColumns] WHERE [isSystem]=0 and [TableId]='" + tableID.Replace("'", "''") + "'";
                    dtt_Fs = ExecuteQuery(tConn, temsqlString, ref errorMsg);
                    if (dtt_Fs == null) { return false; }
                    foreach (DataRow drt_Fs in dtt_Fs.Rows)
                    {
                        newField += String.IsNullOrEmpty(newField) ? QuoteName(drt_Fs["ColumnName"].ToString()) : "," + QuoteName(drt_Fs["ColumnName"].ToString());
                        foreach (String vf in columnsT)
                        {
                            if ((vf.Contains("\"") && vf.ToLower().Contains("\"" + drt_Fs["ColumnName"].ToString().ToLower() + "\"")) ||
                                (vf.Contains("[") && vf.ToLower().Contains("[" + drt_Fs["ColumnName"].ToString().ToLower() + "]")) ||
                                (vf.Contains("'") && vf.ToLower().Contains("'" + drt_Fs["ColumnName"].ToString().ToLower() + "'")) ||
                                vf.Trim().Split(' ')[0].ToLower() == drt_Fs["ColumnName"].ToString().ToLower())
                            { }
                            else
                            {
                                continue;
                            }
                            compare += String.IsNullOrEmpty(compare) ? vf : "," + vf;
                        }
                    }
                    // A table-level constraint from the source, e.g. PRIMARY KEY (a, b), is
                    // appended last so it follows all column definitions in the new CREATE TABLE.
                    foreach (String vf in columnsS)
                    {
                        if (vf.ToLower().Contains("primary key ("))
                        {
                            compare += "," + vf;
                        }
                    }
                    #endregion
                }
                #endregion
            }
            else
            {
                // Without metadata the table is left alone when the whole column text matches
                // after normalization; this returns before any script is run.
                if (CompareString(tColumns, sColumns))
                {
                    return true;
                }
                rebuildAll = true;
            }
            if (rebuildAll)
            {
                #region 本地表不存在的重建表字段
                // LIMIT 0,1 fetches at most one row but always the full column schema. Copy
                // columns are those present on both sides, e.g. source a, b, c and target a, c, d
                // give "a","c", and the new table takes the full source definition.
                dtS_Fs = ExecuteQuery(sConn, "SELECT * FROM " + QuoteName(tableName) + " LIMIT 0,1", ref errorMsg);
                if (dtS_Fs == null)
                { return false; }
                dtt_Fs = ExecuteQuery(tConn, "SELECT * FROM " + QuoteName(tableName) + " LIMIT 0,1", ref errorMsg);
                if (dtt_Fs == null)
                { return false; }

                for (int i = 0; i < dtS_Fs.Columns.Count; i++)
                {
                    if (dtt_Fs.Columns.Contains(dtS_Fs.Columns[i].ColumnName))
                    {
                        newField += String.IsNullOrEmpty(newField) ? QuoteName(dtS_Fs.Columns[i].ColumnName) : "," + QuoteName(dtS_Fs.Columns[i].ColumnName);
                    }
                }
                compare = sColumns;
                #endregion
            }
            // The temporary name joins an underscore, the table name, the current tick count and a
            // random number, so it does not clash with an existing table.
            String temtableName = "_" + tableName + "_" + DateTime.Now.Ticks + new Random().Next().ToString();

            // The rename must come before the CREATE so the original name is free, and the copy
            // must come before the DROP so the old rows are still readable; only columns in
            // newField are carried over and the others take their defaults.
            anltt = "ALTER TABLE " + QuoteName(tableName) + " RENAME TO " + QuoteName(temtableName) + ";\n\r";
            anltt += "CREATE TABLE " + QuoteName(tableName) + " (" + compare + ");\n\r";
            anltt += "PRAGMA foreign_keys = OF;\n\r";
            anltt += "INSERT INTO " + QuoteName(tableName) + " (" + newField + ") SELECT " + newField + " FROM " + QuoteName(temtableName) + ";\n\r";
            anltt += "PRAGMA foreign_keys = ON;\n\r";
            //解决自增列从新创建时间表后id列不从0开始的问题
            anltt += "UPDATE [sqlite_sequence] SET seq = 1 WHERE name = '" + tableName.Replace("'", "''") + "';\n\r";
            // Dropping the renamed copy leaves only the rebuilt table under the original name.
            anltt += "DROP TABLE " + QuoteName(temtableName) + ";\n\r";

        // Reached both after a rebuild and when only metadata changed; the rebuild script runs
        // first, followed by the metadata statements, all as one batch on the target connection.
        fail:
            //无修改情况下anltt 可能是null字符串
            if (String.IsNullOrEmpty(anltt + kf_t))
            {
                return true;
            }

            int backValue = ExcuteNonQuery(tConn, anltt + kf_t, ref errorMsg);
            if (backValue == -1)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 执行sql语句返回 DataTable
        /// </summary>
        /// <param name="conn">数据库连接</param>
        /// <param name="sqlCommand">sql语句</param>
        /// <param name="errorMsg">错误信息</param>
        /// <returns>执行成功返回DataTable，失败返回null</returns>
        private DataTable ExecuteQuery(SQLiteConnection conn, String sqlCommand, ref String errorMsg)
        {
            // Returns the filled table, or null after storing the failing SQL and the exception
            // text in errorMsg; callers test for null.
            DataTable dt = new DataTable();
            SQLiteDataAdapter sda = new SQLiteDataAdapter(sqlCommand, conn);
            try
            {
                sda.Fill(dt);//执行异常可能是数据库不存在或者语句错误等必须给予异常信息
            }
            catch (Exception ex)
            {
                errorMsg = "错误语句:" + sqlCommand + ",错误信息:" + ex.ToString();
                dt = null;
            }
            return dt;
        }

        /// <summary>
        /// 执行sql语句返回受影响的行数
        /// </summary>
        /// <param name="conn">数据库连接</param>
        /// <param name="sqlCommand">sql语句</param>
        /// <param name="errorMsg">错误信息</param>
        /// <returns>成功返回受影响的行数,执行失败返回-1</returns>
        private int ExcuteNonQuery(SQLiteConnection conn, String sqlCommand, ref String errorMsg)
        {
            // Stays -1 only when execution throws; any count the command returns, including 0, is
            // treated as success by the callers.
            int number = -1;
            SQLiteCommand cmd = new SQLiteCommand(sqlCommand);
            cmd.Connection = conn;
            cmd.CommandText = sqlCommand;
            try
            {
                number = cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                errorMsg = "错误语句:" + sqlCommand + ",错误信息:" + ex.ToString();
            }
            // Every script is logged, whether or not it succeeded, followed by a separator comment
            // so consecutive scripts in ExecuteSQL stay apart.
            _ExecuteSQL.Append(sqlCommand + "\n\r /*下一块数据*/ \n\r");
            return number;
        }
    }
}
