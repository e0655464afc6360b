/*
 * Copies table definitions and rows from one SQLite database file into another. SynTable opens
 * both connections and runs up to two phases, chosen by MergeFeildOption and MergeRowOption.
 * ComparisonField first brings the target's table definitions in line with the source, and
 * ComparisonRow then replaces target rows with source rows. Each phase reads the table list from
 * sqlite_master and runs its target writes inside one transaction on the target connection. It
 * closes both connections at the end, committing or rolling back on failure according to
 * CommitIfFail. Every statement sent through ExcuteNonQuery is appended to ExecuteSQL, and
 * failures surface as a false result plus a message in errorMsg.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Text;
using Shove.Database;
using System.Data.SQLite;

namespace SolteVex.PublicClass
{
    /// <summary>
    /// 数据比对功能类
    /// </summary>
    public partial class ComparisonData
    {
        /// <summary>
        /// 同步失败是否提交
        /// </summary>
        private bool _CommitIfFail = false;
        /// <summary>
        /// 进度信息
        /// </summary>
        private ProgressS _ProgressS;
        /// <summary>
        /// 要同步的数据源
        /// </summary>
        private string _SourceDBSName = "";
        /// <summary>
        /// 要同步的目标
        /// </summary>
        private string _CToDBSName = "";
        /// <summary>
        /// 同步内容表
        /// </summary>
        private string _SynAllocateTables = "T_NavigateTypes,T_BPList,T_Tables";
        /// <summary>
        /// 字段合并方式
        /// </summary>
        private eMergeFeildOption _MergeFeildOption = eMergeFeildOption.OnlyAdd;
        /// <summary>
        /// 行内容合并方式
        /// </summary>
        private eMergeRowOption _MergeRowOption = eMergeRowOption.AllocateTables;
        /// <summary>
        /// 执行的SQL文
        /// </summary>
        private StringBuilder _ExecuteSQL = new StringBuilder();
        /// <summary>
        /// 构造函数
        /// </summary>
        public ComparisonData(string sourceDBS,string targetDBS)
        {
            // Both paths are only checked for being non-empty here; whether the files can be
            // opened is found out later, in SynTable.
            if (string.IsNullOrEmpty(sourceDBS) || string.IsNullOrEmpty(targetDBS))
            {
                throw(new Exception("参数不能为空且必须再上完整的路径"));
            }
            // Stored as given and later placed directly after "Data Source=" to form the
            // connection strings.
            this._SourceDBSName = sourceDBS;
            this._CToDBSName = targetDBS;
        }
        /// <summary>
        /// 获取或设置同步内容表
        /// </summary>
        public string SynAllocateTables
        {
            // Holds the comma-separated table names that ComparisonRow copies when MergeRowOption
            // is AllocateTables.
            get { return _SynAllocateTables; }
            set { _SynAllocateTables = value; }
        }
        /// <summary>
        /// 获取或设置同步失败是否提交
        /// </summary>
        public bool CommitIfFail
        {
            get { return _CommitIfFail; }
            set { _CommitIfFail = value; }
        }
        /// <summary>
        /// 获取进度信息
        /// </summary>
        public ProgressS Progress
        {
            // ProgressS is a struct, so this returns a copy, a snapshot taken at the moment of
            // reading. The values written to Progress in this class are only 0 or 1, because the
            // in-between value comes from integer division.
            get { return _ProgressS; }
        }
        /// <summary>
        /// 获取执行的SQL
        /// </summary>
        public string ExecuteSQL
        {
            // Grows for the life of the object across every run, with each executed block followed
            // by a separator comment.
            get { return _ExecuteSQL.ToString(); }
        }
        /// <summary>
        /// 获取或设置行合并方式
        /// </summary>
        public eMergeRowOption MergeRowOption
        {
            get { return _MergeRowOption; }
            set { _MergeRowOption = value; }
        }
        /// <summary>
        /// 获取或设置字段合并方式
        /// </summary>
        public eMergeFeildOption MergeFeildOption
        {
            get { return _MergeFeildOption; }
            set { _MergeFeildOption = value; }
        }
        /// <summary>
        /// 同步数据库表
        /// </summary>
        /// <param name="errorMsg">成功返回空;失败返回错误信息</param>
        public bool SynTable(ref string errorMsg)
        {
            // The target is opened first. If either connection fails to open, the exception text
            // goes to errorMsg and no table is touched.
            SQLiteConnection tConn = null;
            SQLiteConnection sConn = null;
            string tConnStr = "Data Source=" + _CToDBSName;
            try
            {
                tConn = new SQLiteConnection(tConnStr);
                tConn.Open();
            }
            catch (Exception exc)
            {
                errorMsg = exc.ToString();
                return false;
            }
            string sConnStr = "Data Source=" + _SourceDBSName;
            try
            {
                sConn = new SQLiteConnection(sConnStr);
                sConn.Open();
            }
            catch (Exception exc)
            {
                errorMsg = exc.ToString();
                return false;
            }
            #region 同步表定义表
            // The schema phase runs before the row phase. Any table it creates or rebuilds in the
            // target therefore already has the source's columns when source rows are inserted into
            // it.
            if (_MergeFeildOption != eMergeFeildOption.None)
            {
                // A failed schema phase returns at once, so no rows are copied.
                if (!ComparisonField(tConn, sConn, ref errorMsg)) return false;
            }
            #endregion
            #region 
            // ComparisonField closes both connections before it returns. ComparisonRow reopens the
            // target itself, and its source query goes through SQLiteDataAdapter.Fill, which opens
            // a closed connection for the call.
            if (_MergeRowOption!=eMergeRowOption.None)
            {
                if (!ComparisonRow(tConn, sConn, ref errorMsg)) return false;
            }
            #endregion
            return true;
        }
        /// <summary>
        /// Replaces target rows table by table inside one transaction on tConn. It uses either the
        /// configured table list or every source table. The first table that fails stops the loop
        /// and jumps to the shared exit at rein.
        /// </summary>
        private bool ComparisonRow(SQLiteConnection tConn, SQLiteConnection sConn, ref string errorMsg)
        {
            int iCount = 0;
            int iNowRow = 0;
            // Progress goes 0, then iNowRow / iCount in integer arithmetic, then 1. With three
            // tables it reads 0, 0 and 1 after each table.
            _ProgressS.Progress = 0;
            DbTransaction trans = null;
            string sqlC = "SELECT * FROM [sqlite_master] WHERE [type]='table'";
            DataTable srcDt = ExecuteQuery(sConn, sqlC, ref errorMsg);
            // A failed listing leaves before any transaction exists, so the exit path only closes
            // the connections.
            if (srcDt == null) goto rein;
            DataTable tctDt = ExecuteQuery(tConn, sqlC, ref errorMsg);
            tConn.Close();
            tConn.Open();
            // The target is reopened and the transaction started here. The copies below are
            // committed or rolled back together at the end.
            trans = tConn.BeginTransaction();
            if (_MergeRowOption == eMergeRowOption.AllocateTables)
            {
                // Split keeps empty entries, so "A,,B" yields three slots and iCount 3. The empty
                // slot is skipped below but still counts toward iCount, and since Split always
                // yields at least one slot, iCount is never zero here.
                string[] tables = _SynAllocateTables.Split(',');
                iCount = tables.Length;
                foreach (string tName in tables)
                {
                    if (string.IsNullOrEmpty(tName))
                    {
                        continue;
                    }
                    _ProgressS.message = "正在同步表内容\"" + tName + "\"";
                    if (("," + _SynAllocateTables + ",").Contains("," + tName + ","))
                    {
                        // The first table that fails ends the loop, and the tables already copied
                        // are then kept or undone as a group at rein.
                        if (!SynTableRow(sConn, tConn, tName, ref errorMsg)) goto rein;
                    }
                    iNowRow++;
                    _ProgressS.Progress = iNowRow / iCount;
                }
            }
            else if (_MergeRowOption == eMergeRowOption.AllFull)
            {
                // Every source table is copied except SQLite's internal sqlite_sequence, which is
                // skipped without advancing iNowRow.
                iCount = srcDt.Rows.Count;
                foreach (DataRow row in srcDt.Rows)
                {
                    if (row["name"].ToString().ToLower() == "sqlite_sequence") continue;
                    _ProgressS.message = "正在同步表内容\"" + row["name"].ToString() + "\"";
                    if (!SynTableRow(sConn, tConn, row["name"].ToString(), ref errorMsg)) goto rein;
                    iNowRow++;
                    _ProgressS.Progress = iNowRow / iCount;
                }
            }
            else
            {
                // Any value not handled above, such as a cast number with no enum member, goes to
                // the failure path without copying anything.
                goto rein;
            }
            trans.Commit();
            _ProgressS.Progress = 1;
            try { tConn.Close(); }
            catch { }
            try { sConn.Close(); }
            catch { }
            return true;
        // Shared failure exit. With CommitIfFail the statements already run on the target are
        // kept, otherwise they are undone. Progress is set to 1 either way, so a watcher sees the
        // run as finished.
        rein:
            if (trans != null)
            {
                if (_CommitIfFail)
                {
                    trans.Commit();
                }
                else
                {
                    trans.Rollback();
                }
            }
            _ProgressS.Progress = 1;
            try { tConn.Close(); }
            catch { }
            try { sConn.Close(); }
            catch { }
            return false;
        }
        /// <summary>
        /// Makes a target table's rows match the source by one batch: it deletes every target row,
        /// then issues one INSERT per source row with values written as SQL literals. The whole
        /// batch goes through ExcuteNonQuery in a single call, so it is recorded in ExecuteSQL
        /// whether or not it succeeds.
        /// </summary>
        private bool SynTableRow(SQLiteConnection sConn, SQLiteConnection tConn
            , string tableName, ref string errorMsg)
        {
            DataTable sourceDt = ExecuteQuery(sConn, "SELECT * FROM [" + tableName + "]", ref errorMsg);
            if (sourceDt == null) return false;
            StringBuilder sqlStr = new StringBuilder();
            string columns = "";
            // An empty source table still clears the target table.
            if (sourceDt.Rows.Count == 0)
            {
                sqlStr.Append("DELETE FROM [" + tableName + "];\n\r");
            }
            else
            {
                sqlStr.Append("DELETE FROM [" + tableName + "];\n\r");
                sqlStr.Append("PRAGMA foreign_keys = OF;\n\r");
                foreach (DataColumn dc in sourceDt.Columns)
                {
                    // The column list comes from the source result set, so the target table must
                    // have columns with these names for the inserts to succeed.
                    columns += string.IsNullOrEmpty(columns) ?
                        "[" + dc.ColumnName + "]" : ",[" + dc.ColumnName + "]";
                }
                foreach (DataRow row in sourceDt.Rows)
                {
                    string values = "";
                    foreach (DataColumn dc in sourceDt.Columns)
                    {
                        // Value encoding: DBNull and empty text both become NULL, the strings True
                        // and False become 1 and 0, and anything else is single-quoted with
                        // embedded quotes doubled. For example, O'Neil is written 'O''Neil', and
                        // the number 5 is written '5', leaving the conversion to the column's type
                        // affinity.
                        if (string.IsNullOrEmpty(row[dc].ToString()))
                        {
                            values += string.IsNullOrEmpty(values) ?
                                "NULL" : ",NULL";
                        }
                        else if (row[dc].ToString() == "True")
                        {
                            values += string.IsNullOrEmpty(values) ?
                                "1" : ",1";
                        }
                        else if (row[dc].ToString() == "False")
                        {
                            values += string.IsNullOrEmpty(values) ?
                               "0" : ",0";
                        }
                        else
                        {
                            values += string.IsNullOrEmpty(values) ?
                                "'" + row[dc].ToString().Replace("'", "''") + "'" : ",'" + row[dc].ToString().Replace("'", "''") + "'";
                        }
                    }
                    sqlStr.Append("INSERT INTO [" + tableName + "] (" + columns + ") VALUES (" + values + ");\n\r");
                }
                sqlStr.Append("PRAGMA foreign_keys = ON;\n\r");
            }
            // -1 means ExcuteNonQuery caught an exception, and errorMsg then names the failing
            // batch.
            int iResult = ExcuteNonQuery(tConn, sqlStr.ToString(), ref errorMsg);
            if (iResult == -1) return false;
            return true;
        }
        /// <summary>
        /// Aligns target table definitions with the source inside one transaction on tConn.
        /// T_TableColumns is handled first, since SynSysFeilds reads its column records from the
        /// target. After that, each other source table is left alone when its CREATE text is
        /// identical, merged according to MergeFeildOption when the text differs, or created and
        /// filled with source rows when the target lacks it.
        /// </summary>
        private bool ComparisonField(SQLiteConnection tConn, SQLiteConnection sConn, ref string errorMsg)
        {
            string sqlC = "";
            int iCount = 0;
            int iNowRow = 0;
            _ProgressS.Progress = 0;
            DbTransaction trans = null;
            #region 对比表定义记录
            sqlC = "SELECT * FROM [sqlite_master] WHERE [type]='table'";
            DataTable srcDt = ExecuteQuery(sConn, sqlC, ref errorMsg);
            if (srcDt == null) goto rein;
            DataTable tctDt = ExecuteQuery(tConn, sqlC, ref errorMsg);
            if (tctDt == null) goto rein;
            iCount = srcDt.Rows.Count;
            //开启事务
            tConn.Close();
            tConn.Open();
            trans = tConn.BeginTransaction();
            //1.同步表定义表
            DataRow[] dra = srcDt.Select("name='T_TableColumns'");
            // Without T_TableColumns in the source, the whole phase fails.
            if (dra.Length == 0) goto rein;
            DataRow[] drb = tctDt.Select("name='T_TableColumns'");
            // When the target lacks T_TableColumns, it is created from the source's CREATE
            // statement and its rows are copied. The target table list is then read again, so the
            // loop below finds the table with identical SQL and skips it.
            if (drb.Length == 0)
            {
                //目标无表定义表.直接新建
                if (ExcuteNonQuery(tConn, dra[0]["sql"].ToString(), ref errorMsg) == -1)
                {
                    goto rein;
                }
                if (!SynTableRow(sConn, tConn, "T_TableColumns", ref errorMsg)) goto rein;
                tctDt = ExecuteQuery(tConn, sqlC, ref errorMsg);
                if (tctDt == null) goto rein;
            }
            else
            {
                //目标有表定义表.合并处理
                if (!OnlyAddTableField(sConn, tConn, "T_TableColumns",
                    dra[0]["sql"].ToString(), drb[0]["sql"].ToString(), ref errorMsg)) goto rein;
            }
            //2.同步其它表
            foreach (DataRow row in srcDt.Rows)
            {
                // sqlite_sequence is SQLite's own bookkeeping table and is never created or
                // altered by this loop.
                if (row["name"].ToString().ToLower() == "sqlite_sequence") continue;
                _ProgressS.message = "正在同步表字段\"" + row["name"].ToString() + "\"";
                // Exactly one match means the table exists in both databases, and no match means
                // it exists only in the source.
                DataRow[] draTemp = tctDt.Select("name='" + row["name"].ToString() + "'");
                if (draTemp.Length == 1)
                {//相同的表
                    // The CREATE texts are compared exactly here, so a difference in spacing alone
                    // still sends the table to a merge routine.
                    if (row["sql"].ToString() == draTemp[0]["sql"].ToString()) continue;
                    if (_MergeFeildOption == eMergeFeildOption.AllFull)
                    {
                        if (!SynTableFeilds(sConn, tConn, row["name"].ToString(),
                            row["sql"].ToString(), draTemp[0]["sql"].ToString(), ref errorMsg)) goto rein;
                    }
                    else if (_MergeFeildOption == eMergeFeildOption.OnlyAdd)
                    {
                        if (!OnlyAddTableField(sConn, tConn, row["name"].ToString(),
                            row["sql"].ToString(), draTemp[0]["sql"].ToString(), ref errorMsg)) goto rein;
                    }
                    else if (_MergeFeildOption == eMergeFeildOption.SysFull)
                    {
                        if (!SynSysFeilds(sConn, tConn, row["name"].ToString(),
                            row["sql"].ToString(), draTemp[0]["sql"].ToString(), ref errorMsg)) goto rein;
                    }
                }
                else if (draTemp.Length == 0)
                {//不存在的表
                    // A table found only in the source is created from its CREATE text and then
                    // filled with all of its source rows.
                    int iResult = ExcuteNonQuery(tConn, row["sql"].ToString(), ref errorMsg);
                    if (iResult == -1) goto rein;
                    if (!SynTableRow(sConn, tConn, row["name"].ToString(), ref errorMsg)) goto rein;

                }
                iNowRow++;
                // Tables skipped by continue do not advance iNowRow, so the final 1 comes from the
                // assignment after the loop.
                _ProgressS.Progress = iNowRow / iCount;
            }
            trans.Commit();
            _ProgressS.Progress = 1;
            try { tConn.Close(); }
            catch { }
            try { sConn.Close(); }
            catch { }
            _SynAllocateTables.Replace(",T_Tables,", ",");
            return true;
        #endregion
        // Same exit rules as in ComparisonRow: with CommitIfFail the work done is kept, otherwise
        // it is rolled back, and both connections are closed.
        rein:
            if (trans != null)
            {
                if (_CommitIfFail)
                {
                    trans.Commit();
                }
                else
                {
                    trans.Rollback();
                }
            }
            _ProgressS.Progress = 1;
            try { tConn.Close(); }
            catch { }
            try { sConn.Close(); }
            catch { }
            return false;
        }
        /// <summary>
        /// Compares two column-definition texts while ignoring case, ordinary and full-width
        /// spaces, quote and bracket quoting, and line breaks. For example, "[Id] INTEGER" and
        /// "\"id\" integer" both reduce to "idinteger" and so match.
        /// </summary>
        private bool CompareString(string sStr, string expression)
        {
            sStr = sStr.Replace("　", "").Replace(" ", "").Replace("\"", "").Replace("[", "")
                .Replace("]", "").Replace("'", "").Replace("\n", "").Replace("\r", "");
            expression = expression.Replace("　", "").Replace(" ", "").Replace("\"", "").Replace("[", "")
                .Replace("]", "").Replace("'", "").Replace("\n", "").Replace("\r", "");
            if (sStr.ToLower() == expression.ToLower())
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Merges a table whose CREATE text differs, keeping system columns as the source defines
        /// them and customized columns as the target has them. Column bookkeeping lives in
        /// T_TableColumns rows keyed by TableId and flagged by isSystem. Metadata statements
        /// collect in createSql, and when the definition itself must change, a
        /// rename-create-copy-drop script collects in reNameSql. Both then run as one batch.
        /// </summary>
        private bool SynSysFeilds(SQLiteConnection sConn, SQLiteConnection tConn
            , string tableName, string sSql, string tSql, ref string errorMsg)
        {
            #region 分析SQL
            // 定制化后的字段
            string expression = tSql.Substring(
                tSql.IndexOf("(") + 1);
            // Takes the text after the first '(' and strips every trailing ')'; a definition
            // ending in '))' gets one back. For example, "CREATE TABLE [T] ([Id] INTEGER, PRIMARY
            // KEY ([Id]))" gives "[Id] INTEGER, PRIMARY KEY ([Id])".
            string tExpression = expression.TrimEnd(new char[] { ')' }).Replace("　", " ");
            if (tSql.EndsWith("))"))
            {
                tExpression += ")";
            }
            // 标准新字段
            expression = sSql.Substring(
                sSql.IndexOf("(") + 1);
            string sExpression = expression.TrimEnd(new char[] { ')' }).Replace("　", " ");
            if (sSql.EndsWith("))"))
            {
                sExpression += ")";
            }
            //分割
            string[] sArr = tExpression.Split(new char[] { ',' });
            string[] tArr = sExpression.Split(new char[] { ',' });

            string handleColumns = "";//处理过的字段
            string newColumns_1 = "";//原表保留的字段
            string newColumns_2 = "";//新表中的攒字段
            string createSql = "";//表定义更新语句
            string reNameSql = "";//重建表语句
            string srcTable_ID = "";//表ID
            DataTable src_Column_dt = null, tct_Column_dt = null;
            #endregion
            #region 插入与更新记录
            // The table's Id is read from T_Tables in the source and then used to filter
            // T_TableColumns in both databases.
            DataTable srcTable_dt = ExecuteQuery(sConn, "SELECT [Id] FROM [T_Tables] WHERE [Name]='" + tableName.Replace("'", "''") + "'"
                , ref errorMsg);
            if (srcTable_dt == null) return false;
            // With no T_Tables record, no column records exist to compare. Matching column lists
            // end with nothing to run, and differing ones take the fallback rebuild from the
            // source definition.
            if (srcTable_dt.Rows.Count == 0)
            {
                if (CompareString(tExpression, sExpression))//只检查
                {
                    goto nextStep;
                }
                else
                {
                    goto rein;
                }
            }
            else
            {
                //存取表ID
                srcTable_ID = srcTable_dt.Rows[0]["Id"].ToString();
                //1.从源数据库中获取表
                string sqlStr = "SELECT * FROM [T_TableColumns]"
                    + " WHERE [isSystem]=1 and [TableId]=" + srcTable_ID;
                // Only records flagged isSystem=1 take part in this comparison.
                src_Column_dt = ExecuteQuery(sConn, sqlStr, ref errorMsg);
                if (src_Column_dt == null) return false;
                tct_Column_dt = ExecuteQuery(tConn, sqlStr, ref errorMsg);
                if (tct_Column_dt == null) return false;
                // The source lists no system columns for this table. The target's system column
                // records and their T_ColumnsConfig rows are queued for deletion, and the table is
                // rebuilt only if the column lists differ.
                if (src_Column_dt.Rows.Count == 0)
                {
                    #region 清空表
                    if (tct_Column_dt.Rows.Count > 0)
                    {
                        //清空当前表
                        foreach (DataRow tRow in tct_Column_dt.Rows)
                        {
                            createSql += "DELETE FROM [T_TableColumns] WHERE [Id]=" + tRow["Id"].ToString() + ";";
                            createSql += "DELETE FROM [T_ColumnsConfig] WHERE [ColumnId]=" + tRow["Id"].ToString() + ";\n\r";
                        }
                    }
                    if (CompareString(sExpression, tExpression))
                    {
                        goto nextStep;
                    }
                    else
                    {
                        goto rein;
                    }
                    #endregion
                }
                #region 清理目标表存在但被源表删除的字段
                // Target system column records whose name no longer appears among the source's are
                // queued for deletion, together with their T_ColumnsConfig rows.
                for (int i = 0; i < tct_Column_dt.Rows.Count; i++)
                {
                    DataRow[] srcRow = src_Column_dt.Select(
                        "ColumnName='" + tct_Column_dt.Rows[i]["ColumnName"].ToString() + "'");
                    if (srcRow.Length == 0)
                    {//需要删除
                        createSql += "DELETE FROM [T_TableColumns] WHERE [Id]=" + tct_Column_dt.Rows[i]["Id"].ToString() + ";";
                        createSql += "DELETE FROM [T_ColumnsConfig] WHERE [ColumnId]=" + tct_Column_dt.Rows[i]["Id"].ToString() + ";\n\r";
                    }
                }
                #endregion
                #region 更新源表中存在的系统字段及定制化表
                foreach (string itemT in sArr)
                {
                    // The column name is the first word of a piece once quotes, brackets and line
                    // breaks are removed. For example, " [Name] TEXT NOT NULL" gives Name.
                    string sName = itemT.Replace("\"", "").Replace("[", "").Replace("]", "")
                        .Replace("'", "").Replace("\n", "").Replace("\r", "").Trim().Split(' ')[0];
                    DataRow[] dr1 = tct_Column_dt.Select("ColumnName='" + sName + "'");
                    // handleColumns gathers the target definitions of system columns. newColumns_1
                    // gathers those that are also system columns in the source, which are the
                    // columns whose data is copied on rebuild.
                    if (dr1.Length != 0)
                    {//共同存在
                        handleColumns += string.IsNullOrEmpty(handleColumns) ?
                            itemT : "," + itemT;//添加处理节点
                        DataRow[] dr2 = src_Column_dt.Select("ColumnName='" + sName + "'");
                        if (dr2.Length != 0)
                        {//匹配
                            newColumns_1 += string.IsNullOrEmpty(newColumns_1) ?
                                "[" + sName + "]" : ",[" + sName + "]";
                        }
                    }
                }
                foreach (string itemL in tArr)
                {
                    string sName = itemL.Replace("\"", "").Replace("[", "").Replace("]", "")
                        .Replace("'", "").Replace("\n", "").Replace("\r", "").Trim().Split(' ')[0];
                    string rowString = "", insValue = "";
                    DataRow[] dr1 = src_Column_dt.Select("ColumnName='" + sName + "'");
                    // For each source system column, newColumns_2 takes the source definition. The
                    // column record is then inserted into the target's T_TableColumns if missing
                    // there, or overwritten if present.
                    if (dr1.Length != 0)
                    {//共同存在
                        newColumns_2 += string.IsNullOrEmpty(newColumns_2) ?
                            itemL : "," + itemL;//添加处理节点
                        DataRow[] dr2 = tct_Column_dt.Select("ColumnName='" + sName + "'");
                        if (dr2.Length == 0)
                        {
                            #region 新增的字段
                            // Every column of the record except id is written, using the same
                            // literal encoding as SynTableRow.
                            foreach (DataColumn col in src_Column_dt.Columns)
                            {
                                if(col.ColumnName.ToLower()=="id") continue;
                                if (string.IsNullOrEmpty(dr1[0][col].ToString()))
                                {
                                    insValue += string.IsNullOrEmpty(insValue)
                                        ? "NULL" : ",NULL";
                                }
                                else if (dr1[0][col].ToString() == "True")
                                {
                                    insValue += string.IsNullOrEmpty(insValue)
                                        ? "1" : ",1";
                                }
                                else if (dr1[0][col].ToString() == "False")
                                {
                                    insValue += string.IsNullOrEmpty(insValue)
                                        ? "0" : ",0";
                                }
                                else
                                {
                                    insValue += string.IsNullOrEmpty(insValue)
                                        ? "'" + dr1[0][col].ToString().Replace("'", "''") + "'"
                                        : ",'" + dr1[0][col].ToString().Replace("'", "''") + "'";
                                }
                                rowString += string.IsNullOrEmpty(rowString)
                                                ? "[" + col.ColumnName + "]"
                                                : ",[" + col.ColumnName + "]";
                            }
                            if (!string.IsNullOrEmpty(rowString))
                            {
                                createSql += "INSERT INTO [T_TableColumns] ("
                                    + rowString + ") VALUES ("
                                    + insValue + ");\n\r";
                            }
                        #endregion
                        }
                        else
                        {
                            #region 已经存在的字段
                            // The existing target record, matched by its own Id, receives every
                            // non-id value from the source record.
                            foreach (DataColumn col in src_Column_dt.Columns)
                            {
                                if (col.ColumnName.ToLower() == "id") continue;
                                if (string.IsNullOrEmpty(dr1[0][col].ToString()))
                                {
                                    rowString += string.IsNullOrEmpty(rowString)
                                        ? "[" + col.ColumnName + "]=NULL" : ",[" + col.ColumnName + "]=NULL";
                                }
                                else if (dr1[0][col].ToString() == "True")
                                {
                                    rowString += string.IsNullOrEmpty(rowString)
                                        ? "[" + col.ColumnName + "]=1" : ",[" + col.ColumnName + "]=1";
                                }
                                else if (dr1[0][col].ToString() == "False")
                                {
                                    rowString += string.IsNullOrEmpty(rowString)
                                        ? "[" + col.ColumnName + "]=0" : ",[" + col.ColumnName + "]=0";
                                }
                                else
                                {
                                    rowString += string.IsNullOrEmpty(rowString)
                                        ? "[" + col.ColumnName + "]='" + dr1[0][col].ToString().Replace("'", "''") + "'"
                                        : ",[" + col.ColumnName + "]='" + dr1[0][col].ToString().Replace("'", "''") + "'";
                                }
                            }
                            if (!string.IsNullOrEmpty(rowString))
                            {
                                createSql += "UPDATE [T_TableColumns] SET " + rowString
                                    + " WHERE [Id]=" + dr2[0]["Id"].ToString() + ";\n\r";
                            }
                            #endregion
                        }
                    }
                }
                #endregion
                #region 构造建表语句
                // If the system column definitions already agree, only the metadata statements in
                // createSql run and the table itself is left unrebuilt.
                if (CompareString(newColumns_2, handleColumns))
                {
                    goto nextStep;
                }
                //1.先更新所有字段
                sqlStr = "SELECT * FROM [T_TableColumns]"
                    + " WHERE [isSystem]=0 and [TableId]=" + srcTable_ID;
                // Customized columns (isSystem=0) recorded in the target are kept. Their names
                // join the copy list, and their definition pieces from the target text join the
                // new definition.
                tct_Column_dt = ExecuteQuery(tConn, sqlStr, ref errorMsg);
                if (tct_Column_dt == null) return false;
                foreach (DataRow tRow in tct_Column_dt.Rows)
                {
                    newColumns_1 += string.IsNullOrEmpty(newColumns_1) ?
                        "[" + tRow["ColumnName"].ToString() + "]" : ",[" + tRow["ColumnName"].ToString() + "]";
                    foreach (string subItem in sArr)
                    {
                        // A piece belongs to the column if it contains the name wrapped in double
                        // quotes, brackets or single quotes, or starts with the bare name; any
                        // other piece is skipped.
                        if ((!subItem.Contains("\"") || !subItem.ToLower().Contains("\"" + tRow["ColumnName"].ToString().ToLower() + "\""))
                            && (!subItem.Contains("[") || !subItem.ToLower().Contains("[" + tRow["ColumnName"].ToString().ToLower() + "]"))
                            && (!subItem.Contains("'") || !subItem.ToLower().Contains("'" + tRow["ColumnName"].ToString().ToLower() + "'"))
                            && subItem.Trim().Split(' ')[0].ToLower() != tRow["ColumnName"].ToString().ToLower())
                        {
                            continue;
                        }
                        newColumns_2 += string.IsNullOrEmpty(newColumns_2) ?
                            subItem : "," + subItem;
                    }
                }
                foreach (string itemL in tArr)
                {
                    // Table-level PRIMARY KEY ( ... ) clauses from the source are appended after
                    // the column definitions.
                    if (itemL.ToLower().Contains("primary key ("))
                    {
                        newColumns_2 = newColumns_2 + "," + itemL;
                    }
                }
                goto rebuild;
                #endregion
            }
            #endregion
            #region 准备从旧表导入数据到新表
        // Fallback rebuild. The new definition is the whole source column list, and the copied
        // columns are those present in both tables, learned from a one-row query against each
        // table.
        rein:
            //目标没有记录(无定制过的表)
            //获取源表的表信息
            src_Column_dt = ExecuteQuery(sConn, "SELECT * FROM [" + tableName + "] LIMIT 0,1", ref errorMsg);
            if (src_Column_dt == null) return false;
            tct_Column_dt = ExecuteQuery(tConn, "SELECT * FROM [" + tableName + "] LIMIT 0,1", ref errorMsg);
            if (tct_Column_dt == null) return false;
            for (int i = 0; i < src_Column_dt.Columns.Count; i++)
            {
                if (tct_Column_dt.Columns.Contains(src_Column_dt.Columns[i].ColumnName))
                {
                    newColumns_1 += string.IsNullOrEmpty(newColumns_1) ?
                        "[" + src_Column_dt.Columns[i].ColumnName + "]" : ",[" + src_Column_dt.Columns[i].ColumnName + "]";
                }
            }
            newColumns_2 = sExpression;
            #endregion
            #region 重构数据表
        rebuild:
            string rename = "_" + tableName + "_" + DateTime.Now.Ticks + new Random().Next().ToString();
            reNameSql = "ALTER TABLE [" + tableName + "] RENAME TO [" + rename + "];\n\r";
            reNameSql += "CREATE TABLE [" + tableName + "] (" + newColumns_2 + ");\n\r";
            reNameSql += "PRAGMA foreign_keys = OF;\n\r";
            reNameSql += "INSERT INTO [" + tableName + "] (" + newColumns_1
                + ") SELECT " + newColumns_1 + " FROM [" + rename + "];\n\r";
            reNameSql += "PRAGMA foreign_keys = ON;\n\r";
            //更新定自增长位置
            DataTable seqDt = ExecuteQuery(tConn, "SELECT [name] FROM [sqlite_master] WHERE [type]='table' AND [name]='sqlite_sequence'", ref errorMsg);
            if (seqDt == null) return false;
            if (seqDt.Rows.Count > 0)
                reNameSql = reNameSql + "UPDATE [sqlite_sequence] SET seq = 1 WHERE name = '" + tableName.Replace("'", "''") + "';\n\r";
            reNameSql += "DROP TABLE [" + rename + "];\n\r";
            #endregion
        // An empty pair means nothing differed and no statement is sent. Otherwise the rebuild
        // script runs first and the metadata statements after it, in one call.
        nextStep:
            if (string.IsNullOrEmpty(reNameSql + createSql))
            {
                return true;
            }
            int iResult = ExcuteNonQuery(tConn, reNameSql + createSql, ref errorMsg);
            if (iResult == -1) return false;
            return true;
        }
        /// <summary>
        /// Returns the full result set, or null on any exception, with errorMsg naming the
        /// statement. Every caller treats null as failure.
        /// </summary>
        private DataTable ExecuteQuery(SQLiteConnection conn, string sqlCommand, ref string errorMsg)
        {
            DataTable dt = new DataTable();
            SQLiteDataAdapter da = new SQLiteDataAdapter(sqlCommand, conn);
            try
            {
                da.Fill(dt);
            }
            catch (Exception exc)
            {
                errorMsg = "错误语句:" + sqlCommand + ",错误信息:" + exc.ToString();
                dt = null;
            }
            return dt;
        }
        /// <summary>
        /// Runs a statement, or a batch of statements separated by semicolons, on conn. It returns
        /// the provider's affected-row count, or -1 when execution throws.
        /// </summary>
        private int ExcuteNonQuery(SQLiteConnection conn, string sqlCommand, ref string errorMsg)
        {
            int result = -1;
            SQLiteCommand cmd = new SQLiteCommand(sqlCommand);
            cmd.Connection = conn;
            cmd.CommandText = sqlCommand;
            try
            {
                result = cmd.ExecuteNonQuery();
            }
            catch (Exception exc)
            {
                errorMsg = "错误语句:" + sqlCommand + ",错误信息:" + exc.ToString();
            }
            // The text is logged even when execution failed, so ExecuteSQL shows what was
            // attempted and not only what succeeded.
            _ExecuteSQL.Append(sqlCommand + "\n\r /*下一块数据*/ \n\r");
            return result;
        }
        #region 属性结构
        /// <summary>
        /// 进度结构体
        /// </summary>
        public struct ProgressS
        {
            /// <summary>
            /// 进度
            /// </summary>
            public long Progress;
            /// <summary>
            /// 进度内容
            /// </summary>
            public string message;
        }
        /// <summary>
        /// 配置合并方式枚举
        /// </summary>
        public enum eMergeFeildOption
        {
            /// <summary>
            /// 不更新
            /// </summary>
            None = 0,
            /// <summary>
            /// 只保留新增
            /// </summary>
            OnlyAdd = 1,
            /// <summary>
            /// 保留系统架构与新增字段
            /// </summary>
            SysFull = 2,
            /// <summary>
            /// 完全使用来源配置
            /// </summary>
            AllFull = 3,
        }
        /// <summary>
        /// 行内容合并方式枚举
        /// </summary>
        public enum eMergeRowOption
        {
            /// <summary>
            /// 不合并
            /// </summary>
            None = 0,
            /// <summary>
            /// 配置的基础配置
            /// </summary>
            AllocateTables=1,
            /// <summary>
            /// 全部内容
            /// </summary>
            AllFull=2
        }
        #endregion
    }
}
