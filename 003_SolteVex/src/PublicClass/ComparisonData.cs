/*
 * Brings one SQLite database file (the target) into line with another (the source): first table
 * structures, then table rows. SynTable opens both connections and calls ComparisonField, then
 * ComparisonRow, skipping either one when its mode is None. Each phase reads the sqlite_master
 * table list from the source, opens a transaction on the target, and sends batches of SQL text to
 * the target through ExcuteNonQuery. A table is restructured by renaming it, creating the new
 * definition, copying shared columns and dropping the old copy. Failures come back as false with
 * text in a ref errorMsg, while Progress and ExecuteSQL keep state on the instance.
 */
using System;
using System.Text;
using System.Data.SQLite;
using System.Data.Common;
using System.Data;

namespace SolteVex.PublicClass
{
    public class ComparisonData
    {
        /// <summary>
        /// Picks the structure phase in ComparisonField. None skips that phase. OnlyAdd goes to
        /// OnlyAddTableField, SysFull to SynSysFeilds and AllFull to SynTableFeilds, for each table
        /// that exists on both sides with different CREATE text.
        /// </summary>
        public enum eMergeFeildOption
        {
            None,
            OnlyAdd,
            SysFull,
            AllFull,
        }
        /// <summary>
        /// Picks the row phase in ComparisonRow. None skips that phase. AllocateTables copies only
        /// the tables named in SynAllocateTables. AllFull copies every source table except
        /// sqlite_sequence.
        /// </summary>
        public enum eMergeRowOption
        {
            None,
            AllocateTables,
            AllFull,
        }
        /// <summary>
        /// Progress is a long, so it only takes whole values. It is set to 0 when a phase starts
        /// and to 1 when it ends, on success or failure. In between it gets comlite / totall, which
        /// is integer division: 3 of 4 tables gives 0, and 4 of 4 gives 1.
        /// </summary>
        public struct ProgressS
        {
            public long Progress;//0-1 之间
            public string message;
        }

        /// <summary>
        /// A struct held by value, so each read of the Progress property hands out a copy taken at
        /// that moment.
        /// </summary>
        ProgressS _ProgressS;
        string _SourceDBSName = "";//源数据库名称
        string _CToDBSName = "";//目标数据库名称
        /// <summary>
        /// Split on commas in ComparisonRow with no trimming, so " T_BPList" with a leading space
        /// would be queried as a table whose name starts with a space.
        /// </summary>
        string _SynAllocateTables = "T_NavigateTypes,T_BPList,T_Tables";//同步分配表
        /// <summary>
        /// Read only on the failure paths. When true, those paths commit the transaction, so
        /// statements that already ran before the failing table stay in the target. When false,
        /// they are rolled back.
        /// </summary>
        bool _CommitIfFail = false;
        eMergeFeildOption _MergeFeildOption = eMergeFeildOption.OnlyAdd;//同步字段方式
        eMergeRowOption _MergeRowOption = eMergeRowOption.AllocateTables;//同步行选择方式,默认同步指定表的行 "T_NavigateTypes,T_BPList,T_Tables"
        /// <summary>
        /// Every batch passed to ExcuteNonQuery is appended here, whether it ran or failed, each
        /// followed by a separator comment. Nothing shown clears it, so it keeps growing across
        /// SynTable calls on the same instance.
        /// </summary>
        System.Text.StringBuilder _ExecuteSQL = new System.Text.StringBuilder();

        /// <summary>
        /// Only null or empty paths are rejected. Each path is later placed as-is after "Data
        /// Source=" in a connection string, so the database file is not checked until a connection
        /// is opened.
        /// </summary>
        public ComparisonData(string sourceDBS, string targetDBS)
        {
            if (string.IsNullOrEmpty(sourceDBS) || string.IsNullOrEmpty(targetDBS))
            {
                throw new Exception("参数不能为空且必须再上完整的路径");
            }
            _SourceDBSName = sourceDBS;
            _CToDBSName = targetDBS;
        }
        public string SynAllocateTables
        {
            get { return _SynAllocateTables; }
            set { _SynAllocateTables = value; }
        }
        public bool CommitIfFail
        {
            get { return _CommitIfFail; }
            set { _CommitIfFail = value; }
        }
        /// <summary>
        /// Gives a copy of the current struct, so callers polling from another thread see a value
        /// taken at that instant.
        /// </summary>
        public ProgressS Progress
        {
            get { return _ProgressS; }
        }
        /// <summary>
        /// Builds a new string from the log on every read.
        /// </summary>
        public string ExecuteSQL
        {
            get { return _ExecuteSQL.ToString(); }
        }
        public eMergeRowOption MergeRowOption
        {
            get { return _MergeRowOption; }
            set { _MergeRowOption = value; }
        }
        public eMergeFeildOption MergeFeildOption
        {
            get { return _MergeFeildOption; }
            set { _MergeFeildOption = value; }
        }
        #region 公开方法
        /*
         * 同步表结构
         * _CToDBSName 目标同步路径
         * _SourceDBSName 源路径
         * _MergeFeildOption 同步表字段模式
         * */
        public bool SynTable(ref string errorMsg)
        {
            // The connections are not disposed here. Each phase method closes both of them at its
            // end.
            SQLiteConnection cCon = null;
            SQLiteConnection sCon = null;
            // The target is opened first. If that fails, the method returns false before the
            // source path is tried.
            string cConnstring = "Data Source=" + this._CToDBSName;
            try
            {
                cCon = new SQLiteConnection(cConnstring);
                cCon.Open();
            }
            catch (Exception ex)
            {
                errorMsg = ex.ToString();
                return false;
            }
            string sConnstring = "Data Source=" + this._SourceDBSName;

            try
            {
                sCon = new SQLiteConnection(sConnstring);
                sCon.Open();
            }
            catch (Exception ex)
            {
                errorMsg = ex.ToString();
                return false;
            }
            // The structure phase runs before the row phase, so tables created or rebuilt there
            // already exist when the rows are copied.
            if (_MergeFeildOption != eMergeFeildOption.None)
            {
                if (!this.ComparisonField(cCon, sCon, ref errorMsg))
                {
                    return false;
                }
            }
            // ComparisonField has closed both connections by this point. ComparisonRow's queries
            // go through SQLiteDataAdapter.Fill, which opens a closed connection for the call, and
            // the method reopens the target itself before its transaction.
            if(_MergeRowOption!= eMergeRowOption.None)
            {
                if (!this.ComparisonRow(cCon, sCon, ref errorMsg))
                {
                    return false;
                }
            }
            // Returns true when every enabled phase succeeded, and also when both modes are None.
            return true;
        }
        /*
         * 同步数据
         * _CToDBSName 目标同步路径
         * _SourceDBSName 源路径
         * _MergeRowOption 同步数据选择方式,默认同步指定表的行 "T_NavigateTypes,T_BPList,T_Tables"
         * _SynAllocateTables 同步指定表名,以"," 分隔
         * */
        bool ComparisonRow(SQLiteConnection tConn,SQLiteConnection sConn, ref string errorMsg)
        {
            // totall is the number of steps and comlite is the number finished. Together they feed
            // Progress.
            int totall = 0;
            int comlite = 0;
            this._ProgressS.Progress = 0;
            DbTransaction myTrans = null;
            // Lists the tables in the source file. In AllFull mode the loop below walks these
            // rows.
            string sSql = "SELECT * FROM [sqlite_master] WHERE [type]='table'";
            DataTable tableDT = this.ExecuteQuery(sConn, sSql, ref errorMsg);//本地数据库表名集
            if (tableDT == null)
            {
                return false;
            }
            DataTable tTableDT = this.ExecuteQuery(tConn, sSql, ref errorMsg);//目标表数据集
            if (tableDT == null)
            {
                return false;
            }
            #region  更新数据
            //更新数据
            tConn.Close();
            // The target is closed and reopened so that its transaction starts on a fresh open.
            // Every statement sent to tConn after this runs inside that transaction, so the Commit
            // or Rollback at the end decides whether the row copies are kept.
            tConn.Open();
            myTrans = tConn.BeginTransaction();
            if (this._MergeRowOption == eMergeRowOption.AllocateTables)
            {
                string[] tArray = this._SynAllocateTables.Split(new char[] { ',' });
                // Empty entries are skipped but still make up the array length. For example,
                // ",A,B," splits into 4 items, two of them empty, so totall is 4.
                totall = tArray.Length;
                // Names are synced in the order they appear in the list.
                foreach (string tableItem in tArray)
                {
                    if (string.IsNullOrEmpty(tableItem))
                    {
                        continue;
                    }
                    // Set before the copy so that a caller polling Progress sees which table is
                    // being worked on.
                    this._ProgressS.message = "正在同步表内容\"" + tableItem + "\"";
                    // The list is read with a comma added at each end, so its first and last
                    // names are synced too.
                    if (("," + this._SynAllocateTables + ",").Contains(","+ tableItem + ","))
                    {
                        // A failure on any table jumps to L2. Tables already copied in this loop
                        // are then rolled back, unless CommitIfFail is set.
                        if (!this.SynTableRow(sConn,tConn, tableItem, ref errorMsg))
                        {
                            goto L2;
                        }
                    }
                    // Empty entries are skipped before this point, so they never count. With
                    // ",A,B," comlite ends at 2 against a totall of 4, and Progress stays 0 until
                    // the final assignment sets it to 1.
                    comlite += 1;
                    this._ProgressS.Progress = comlite / totall;
                }
            }
            else if (this._MergeRowOption == eMergeRowOption.AllFull)
            {
                // This count includes sqlite_sequence, which the loop skips. When that table
                // exists, comlite therefore ends one short of totall.
                totall = tableDT.Rows.Count;
                foreach (DataRow dr1 in tableDT.Rows)
                {
                    // sqlite_sequence is SQLite's internal table of AUTOINCREMENT counters. It is
                    // left alone here, and the rebuild code sets its values directly.
                    if (dr1["name"].ToString().ToLower() == "sqlite_sequence")
                    {
                        continue;
                    }
                    this._ProgressS.message = "正在同步表内容\"" + dr1["name"].ToString() + "\"";
                    // Each source table is copied in full. If the target lacks one of them, the
                    // DELETE in SynTableRow fails and the phase ends through L2.
                    if (!this.SynTableRow(sConn,tConn, dr1["name"].ToString(), ref errorMsg))
                    {
        
                        goto L2;
                    }
                    comlite += 1;
                    this._ProgressS.Progress = comlite / totall;
                }
            }
            else
            {
                // SynTable never calls this method with None, so this branch catches any other
                // value and ends as a failure.
                goto L2;
            }
            // Reached only when every table in the chosen set copied without error.
            myTrans.Commit();
            //---------------------------
            this._ProgressS.Progress = 1;
            // Close errors are ignored, so a failed close cannot turn a committed sync into a
            // false result.
            try
            {
                tConn.Close();
            }
            catch { }
            try
            {
                sConn.Close();
            }
            catch { }
            return true;
            #endregion
            #region 失败
        // Shared failure exit for every goto above. The transaction is either kept or undone
        // depending on CommitIfFail, and then both connections are closed.
        L2:
            if (this._CommitIfFail)
            {
                myTrans.Commit();
            }
            else
            {
                myTrans.Rollback();
            }
            // Progress reads 1 after a failure too. Only the return value tells success from
            // failure.
            this._ProgressS.Progress = 1;
            try
            {
                tConn.Close();
            }
            catch { }
            try
            {
                sConn.Close();
            }
            catch { }
            return false;
            #endregion
        }
        //同步表记录
        bool SynTableRow(SQLiteConnection sConn, SQLiteConnection tConn, string tableName, ref string errorMsg)
        {
            // The target table is replaced wholesale. A DELETE empties it, and then one INSERT per
            // source row goes out in a single batch.
            System.Text.StringBuilder sqlStr = new StringBuilder();//批量执行数据库SQL
            string fieldStr = "";
            // The table name is placed between brackets exactly as given.
            DataTable sTable = this.ExecuteQuery(sConn, "SELECT * FROM [" + tableName + "]", ref errorMsg);
            if (sTable == null)
            {
                return false;
            }
            // An empty source table leaves the target table empty as well.
            if (sTable.Rows.Count == 0)
            {
                sqlStr.Append("DELETE FROM [" + tableName + "];" + "\n\r");
            }
            else
            {
                sqlStr.Append("DELETE FROM [" + tableName + "];" + "\n\r");
                sqlStr.Append("PRAGMA foreign_keys = OF;" + "\n\r");
                // The column list comes from the source table. Every source column must exist in
                // the target, or the INSERTs fail. Target columns that the source lacks get their
                // defaults.
                foreach (DataColumn column in sTable.Columns)
                {
                    fieldStr += string.IsNullOrEmpty(fieldStr) ? "[" + column.ColumnName + "]" : ",[" + column.ColumnName + "]";
                }
                foreach (DataRow dr in sTable.Rows)
                {
                    string valStr = "";
                    foreach (DataColumn column in sTable.Columns)
                    {
                        // Blobs are written as hex literals. Null and empty strings both become SQL
                        // NULL. Booleans become 1 and 0. Any other value is written as quoted text
                        // with ' doubled, so O'Brien becomes 'O''Brien'.
                        if (dr[column] is byte[])
                        {
                            // BitConverter gives "01-AB" for the bytes 0x01 and 0xAB. Once the
                            // dashes are removed, the literal becomes X'01AB'.
                            string hex = "X'" + BitConverter.ToString((byte[])dr[column]).Replace("-", "") + "'";
                            valStr += string.IsNullOrEmpty(valStr) ? hex : "," + hex;
                        }
                        else if (string.IsNullOrEmpty(dr[column].ToString()))
                        {
                            valStr += string.IsNullOrEmpty(valStr) ? "NULL" : ",NULL";
                        }
                        else if (dr[column] is bool && (bool)dr[column])
                        {
                            valStr += string.IsNullOrEmpty(valStr) ? "1" : ",1";
                        }
                        else if (dr[column] is bool)
                        {
                            valStr += string.IsNullOrEmpty(valStr) ? "0" : ",0";
                        }
                        else
                        {
                            // Numbers also go out as quoted text, so 42 becomes '42'. SQLite's
                            // column type affinity decides how the value is stored.
                            valStr += string.IsNullOrEmpty(valStr) ? "'" + dr[column].ToString().Replace("'", "''") + "'" : ",'" + dr[column].ToString().Replace("'", "''") + "'";
                        }
                    }
                    // Each statement ends with a semicolon, so the whole table goes to the target
                    // as one multi-statement command.
                    sqlStr.Append("INSERT INTO [" + tableName + "] (" + fieldStr + ") VALUES (" + valStr + ");" + "\n\r");
                }
                sqlStr.Append("PRAGMA foreign_keys = ON;" + "\n\r");
            }
            // ExcuteNonQuery returns -1 only when it caught an exception. In that case errorMsg
            // already holds the statement text and the error.
            int i = this.ExcuteNonQuery(tConn, sqlStr.ToString(), ref errorMsg);
            if (i == -1)
            {
                return false;
            }
            return true;
        }
        //同步表字段
        bool ComparisonField(SQLiteConnection tConn,SQLiteConnection sConn, ref string errorMsg)
        {
            string sSql = "";
            int totall = 0;
            int comlite = 0;
            this._ProgressS.Progress = 0;
            DbTransaction myTrans = null;
            // The same table listing is read from both files. Its name and sql columns drive the
            // comparison below.
            sSql = "SELECT * FROM [sqlite_master] WHERE [type]='table'";
            DataTable tableDT = this.ExecuteQuery(sConn,sSql, ref errorMsg);//本地数据库表名集
            if (tableDT == null)
            {
                return false;
            }
            DataTable tTableDT = this.ExecuteQuery(tConn,sSql, ref errorMsg);//目标表数据集
            if (tTableDT == null)
            {
                return false;
            }
            // Steps are counted from the source tables, including sqlite_sequence, which the loop
            // skips.
            totall = tableDT.Rows.Count;
            #region 更新表结构
            tConn.Close();
            tConn.Open();
            myTrans = tConn.BeginTransaction();
            // T_TableColumns must exist in the source, or the whole phase fails. It is handled
            // before the main loop because SynSysFeilds reads it in both files.
            DataRow[] rowCol = tableDT.Select("name='T_TableColumns'");
            if (rowCol.Length == 0)
            {
                goto L2;
            }
            DataRow[] rTCol = tTableDT.Select("name='T_TableColumns'");
            // When the target has no T_TableColumns, it is created from the source's CREATE text
            // and filled with the source rows. The target list is then read again, so the loop
            // below finds the new table and its text matches.
            if (rTCol.Length == 0)
            {
                int flag = this.ExcuteNonQuery(tConn, rowCol[0]["sql"].ToString(), ref errorMsg);
                if (flag == -1)
                {
                    goto L2;
                }
                if (!this.SynTableRow(sConn, tConn, "T_TableColumns", ref errorMsg))
                {
                    goto L2;
                }
                tTableDT = this.ExecuteQuery(tConn, sSql, ref errorMsg);
                if (tTableDT == null)
                {
                    goto L2;
                }
            }
            else
            {
                // When both sides have the table, T_TableColumns is only widened with missing
                // columns, whatever the field mode is.
                if (!OnlyAddTableField(sConn, tConn, "T_TableColumns", rowCol[0]["sql"].ToString(), rTCol[0]["sql"].ToString(), ref errorMsg))
                {
                    goto L2;
                }
            }
           
            foreach (DataRow dr1 in tableDT.Rows)
            {
                if (dr1["name"].ToString().ToLower() == "sqlite_sequence") continue;
                this._ProgressS.message = "正在同步表字段\"" + dr1["name"].ToString() + "\"";
                // Tables are matched by name through a DataTable filter expression. The name is
                // put between quotes unescaped, so a name containing an apostrophe breaks the
                // expression.
                DataRow[] rowF = tTableDT.Select("name='" + dr1["name"].ToString() + "'");
                if (rowF.Length == 1)
                {
                    // Identical CREATE text means nothing to do. The continue also skips the
                    // progress count for this table.
                    if (dr1["sql"].ToString() == rowF[0]["sql"].ToString())
                    {
                        continue;
                    }
                    // The mode decides how a table that differs is rebuilt. If none of the three
                    // branches matches, the table is left unchanged.
                    if (this._MergeFeildOption == eMergeFeildOption.AllFull)
                    {
                        #region 全表同步
                        if (!this.SynTableFeilds(sConn,tConn, dr1["name"].ToString(), dr1["sql"].ToString(), rowF[0]["sql"].ToString(), ref errorMsg))
                        {
                            goto L2;
                        }
                        #endregion
                    }
                    else if (this._MergeFeildOption == eMergeFeildOption.OnlyAdd)
                    {
                        #region 只增加表字段
                        if (!this.OnlyAddTableField(sConn,tConn, dr1["name"].ToString(), dr1["sql"].ToString(), rowF[0]["sql"].ToString(), ref errorMsg))
                        {
                            goto L2;
                        }
                        #endregion
                    }
                    else if (this._MergeFeildOption == eMergeFeildOption.SysFull)
                    {
                        #region 只同步系统字段
                        if (!this.SynSysFeilds(sConn,tConn, dr1["name"].ToString(), dr1["sql"].ToString(), rowF[0]["sql"].ToString(), ref errorMsg))
                        {
                            goto L2;
                        }
                        #endregion
                    }
                }
                else if (rowF.Length == 0)
                {
                    #region 从源库复制到目标库
                    // A table missing from the target is created with the source's exact CREATE
                    // statement, and then all its rows are copied.
                    int flag = this.ExcuteNonQuery(tConn, dr1["sql"].ToString(), ref errorMsg);
                    if (flag == -1)
                    {
                        goto L2;
                    }
                    if (!this.SynTableRow(sConn,tConn, dr1["name"].ToString(), ref errorMsg))
                    {
                        goto L2;
                    }
                    #endregion
                }
                // Counts only tables that were compared and had differences or were missing.
                comlite += 1;
                this._ProgressS.Progress = comlite / totall;
            }
            // Every structure change for every table is kept only if the loop finished. Any goto
            // L2 undoes the whole batch, unless CommitIfFail is set.
            myTrans.Commit();
            //---------------------------
            this._ProgressS.Progress = 1;
            try
            {
                tConn.Close();
            }
            catch { }
            try
            {
                sConn.Close();
            }
            catch { }
            this._SynAllocateTables.Replace(",T_Tables,", ",");
            return true;
            #endregion
            #region 失败
        // Same failure exit as in ComparisonRow. The transaction is committed or rolled back,
        // Progress is set to 1, and both connections are closed.
        L2:
            if (this._CommitIfFail)
            {
                myTrans.Commit();
            }
            else
            {
                myTrans.Rollback();
            }
            this._ProgressS.Progress = 1;
            try
            {
                tConn.Close();
            }
            catch { }
            try
            {
                sConn.Close();
            }
            catch { }
            return false;
            #endregion
        }
        #endregion

        /// <summary>
        /// Compares two pieces of SQL text while ignoring full-width and normal spaces, double
        /// quotes, brackets, apostrophes, line breaks and case. For example, "[Name] TEXT" and
        /// "name text" both reduce to "nametext" and count as equal.
        /// </summary>
        bool CompareString(string sStr, string expression)
        {
            sStr = sStr.Replace("　", "").Replace(" ", "").Replace("\"", "").Replace("[", "").Replace("]", "").Replace("'", "").Replace("\n", "").Replace("\r", "");
            expression = expression.Replace("　", "").Replace(" ", "").Replace("\"", "").Replace("[", "").Replace("]", "").Replace("'", "").Replace("\n", "").Replace("\r", "");
            if (sStr.ToLower() == expression.ToLower())
            {
                return true;
            }
            return false;
        }
        //同步系统字段
        bool SynSysFeilds(SQLiteConnection sConn, SQLiteConnection tConn, string tableName, string sSql, string tSql, ref string errorMsg)
        {
            // The column list is the text after the first "(" with all closing ")" cut from the
            // end. "CREATE TABLE T (A INT, B NVARCHAR(50))" gives "A INT, B NVARCHAR(50", and the
            // "))" check below restores the lost ")".
            string fSql = tSql.Substring(tSql.IndexOf("(") + 1);
            // Full-width spaces become normal spaces, so the split into words below still finds
            // column names.
            string tColumnStr = fSql.TrimEnd(new char[] { ')' }).Replace("　"," ");//活的创建表字段字符串
            string columnStr = sSql.Substring(sSql.IndexOf("(") + 1);
            string sColumnStr = columnStr.TrimEnd(new char[] { ')' }).Replace("　", " ");//源文本字符串
            //--------处理主键
            if (tSql.EndsWith("))"))
            {
                tColumnStr += ")";
            }
            if (sSql.EndsWith("))"))
            {
                sColumnStr += ")";
            }

            // sqlStrArr holds the target's column definitions and tsqlStrArr holds the source's.
            // Definitions are split on every comma, so a definition must not contain commas
            // itself.
            string[] sqlStrArr = tColumnStr.Split(new char[] { ',' });
            string[] tsqlStrArr = sColumnStr.Split(new char[] { ',' });

            // sTr collects the column definitions of the rebuilt table and fSTr the target's
            // system-column definitions. xSTr collects the columns whose data is copied, and mnSTr
            // collects metadata statements for T_TableColumns and T_ColumnsConfig.
            string sTr = "";//表头
            string fSTr = "";//更新部分
            string xSTr = "";//新建部分
            string mnSTr = "";//字段配置语句
            string sqlStr = "";

            DataTable sTable=null;
            DataTable tTable=null;
            //获取表ID
            DataTable tIdTable = this.ExecuteQuery(sConn, "SELECT [Id] FROM [T_Tables] WHERE [Name]='" + tableName.Replace("'", "''") + "'", ref errorMsg);
            if (tIdTable == null)
            {
                return false;
            }

            string tableId;//表ID

            if ( tIdTable.Rows.Count == 0)
            {//不存在此表
                // A table that T_Tables does not list and whose definitions already match needs
                // nothing. If they differ, control falls through to the shared-column rebuild
                // below.
                if (this.CompareString(tColumnStr, sColumnStr))
                {
                    return true;
                }
            }
            else
            {//存在
                tableId = tIdTable.Rows[0]["Id"].ToString();
                // The same query, with the source's Id, is run on both files, so the table needs
                // the same Id in both T_Tables.
                string tSysSql = "SELECT * FROM [T_TableColumns] WHERE [isSystem]=1 and [TableId]=" + tableId;
                sTable = this.ExecuteQuery(sConn, tSysSql, ref errorMsg);
                if (sTable == null)
                    return false;
                tTable = this.ExecuteQuery(tConn, tSysSql, ref errorMsg);
                if (tTable == null)
                    return false;
                // When the source marks no system columns for this table, the target's system rows
                // and their configs are deleted. Matching definitions then only run those
                // deletions through L3. Otherwise control falls through to a full rebuild with the
                // source definition.
                if (sTable.Rows.Count == 0)
                {//全部没有
                    if (tTable.Rows.Count > 0)
                    {//之前有
                        foreach(DataRow dr1 in tTable.Rows)
                        {
                            mnSTr += "DELETE FROM [T_TableColumns] WHERE [Id]=" + dr1["Id"].ToString() + ";";//删除表字段
                            mnSTr += "DELETE FROM [T_ColumnsConfig] WHERE [ColumnId]=" + dr1["Id"].ToString() + ";\n\r";//删除表字段配置

                        }
                        
                    }
                    if (this.CompareString(sColumnStr, tColumnStr))
                    {
                        goto L3;
                    }
                }
                else
                {
                    // Target system columns that are no longer system columns in the source get
                    // their metadata rows and configs deleted.
                    int i = 0;
                    for (; i<tTable.Rows.Count; i++){
                        
                            DataRow[] tRows = sTable.Select("ColumnName='" + tTable.Rows[i]["ColumnName"].ToString() + "'");
                            if (tRows.Length == 0)
                            {
                                mnSTr += "DELETE FROM [T_TableColumns] WHERE [Id]=" + tTable.Rows[i]["Id"].ToString() + ";";//删除表字段
                                mnSTr += "DELETE FROM [T_ColumnsConfig] WHERE [ColumnId]=" + tTable.Rows[i]["Id"].ToString() + ";\n\r";//删除表字段配置
                            }
                        
                    }
                    // Walks the target definitions. Those naming a target system column go to fSTr
                    // for the comparison, and those that are also system in the source join the
                    // copy list xSTr.
                    foreach (string sql in sqlStrArr)
                    {
                        string plainDefinition = sql.Replace("\"", "").Replace("[", "").Replace("]", "").Replace("'", "").Replace("\n", "").Replace("\r", "").Trim();
                        // After the quoting characters are removed, the first word is the column
                        // name. "[Name] NVARCHAR(50) NOT NULL" gives "Name".
                        string colStr = plainDefinition.Split(new char[] { ' ' })[0];
                      
                        DataRow[] tRows = tTable.Select("ColumnName='" + colStr + "'");
                        if (tRows.Length == 0)
                        {
                            continue;
                        }
                        fSTr += string.IsNullOrEmpty(fSTr) ? sql : "," + sql;
                        DataRow[] sRows = sTable.Select("ColumnName='" + colStr + "'");
                        if (sRows.Length == 0)
                        {
                            continue;
                        }
                        xSTr += string.IsNullOrEmpty(xSTr) ? "[" + colStr + "]" :",[" + colStr + "]";//SqLite特点构建新表
                    }
                    // Walks the source definitions and keeps only its system columns for the new
                    // table. Each one gets an INSERT into the target's T_TableColumns if the
                    // target lacks it, or an UPDATE of the matching row if it has one.
                    foreach (string sql1 in tsqlStrArr)//增删改平滑处理
                    {
                        string plainDefinition = sql1.Replace("\"", "").Replace("[", "").Replace("]", "").Replace("'", "").Replace("\n", "").Replace("\r", "").Trim();
                        string fName1 = "";
                        string fValues1 = "";
                        string colStr = plainDefinition.Split(new char[] { ' ' })[0];
                       
                        DataRow[] sRows = sTable.Select("ColumnName='" + colStr + "'");//源表存在的字段
                        if(sRows.Length == 0)
                        {
                            continue;
                        }
                        sTr += string.IsNullOrEmpty(sTr) ? sql1 :","+ sql1;

                        DataRow[] tRows = tTable.Select("ColumnName='" + colStr + "'");//目标表存在的字段
                        if (tRows.Length == 0)
                        {//新增
                            // Every source metadata field except Id is copied, so the target gives
                            // the new row its own Id. A value printed as "True" or "False" is
                            // stored as 1 or 0, and an empty value is stored as NULL.
                            foreach (DataColumn column in sTable.Columns)
                            {
                                if(column.ColumnName.ToLower()=="id")
                                {
                                    continue;
                                }
                                if (string.IsNullOrEmpty(sRows[0][column].ToString()))
                                {
                                    fValues1 += string.IsNullOrEmpty(fValues1) ? "NULL" : ",NULL";
                                }
                                else if (sRows[0][column].ToString() == "True")
                                {
                                    fValues1 += string.IsNullOrEmpty(fValues1) ? "1" : ",1";
                                }
                                else if (sRows[0][column].ToString() == "False")
                                {
                                    fValues1 += string.IsNullOrEmpty(fValues1) ? "0" : ",0";
                                }
                                else
                                {
                                    fValues1 += string.IsNullOrEmpty(fValues1) ? "'" + sRows[0][column].ToString().Replace("'", "''") + "'" : ",'" + sRows[0][column].ToString().Replace("'", "''") + "'";
                                }
                                fName1 += string.IsNullOrEmpty(fName1) ? "[" + column.ColumnName + "]" : ",[" + column.ColumnName + "]";
                            }
                            if (!string.IsNullOrEmpty(fName1))
                            {
                                mnSTr += "INSERT INTO [T_TableColumns] (" + fName1 + ") VALUES (" + fValues1 + ");" + "\n\r";
                            }
                        }
                        else
                        {
                            // Builds a SET list from the same fields, again leaving out Id, so the
                            // target row keeps its key.
                            foreach (DataColumn column in sTable.Columns)
                            {
                                if (column.ColumnName.ToLower() == "id")
                                {
                                    continue;
                                }
                                if (string.IsNullOrEmpty(sRows[0][column].ToString()))
                                {
                                    fName1 += string.IsNullOrEmpty(fName1) ? "[" + column.ColumnName + "]" + "=NULL" : ",[" + column.ColumnName + "]" + "=NULL";
                                }
                                else if (sRows[0][column].ToString() == "True")
                                {
                                    fName1 += string.IsNullOrEmpty(fName1) ? "[" + column.ColumnName + "]" + "=1" : ",[" + column.ColumnName + "]" + "=1";
                                }
                                else if (sRows[0][column].ToString() == "False")
                                {
                                    fName1 += string.IsNullOrEmpty(fName1) ? "[" + column.ColumnName + "]" + "=0" : ",[" + column.ColumnName + "]" + "=0";
                                }
                                else
                                {
                                    fName1 += string.IsNullOrEmpty(fName1) ? "[" + column.ColumnName + "]" + "='" + sRows[0][column].ToString().Replace("'", "''") + "'" : ",[" + column.ColumnName + "]" + "='" + sRows[0][column].ToString().Replace("'", "''") + "'";
                                }
                            }
                            if (!string.IsNullOrEmpty(fName1))
                            {
                                mnSTr += "UPDATE [T_TableColumns] SET " + fName1 + " WHERE [Id]=" +tRows[0]["Id"].ToString() + ";" + "\n\r";
                            }
                        }
                        
                    }
                    // If the source's system definitions equal the target's, the table is left as
                    // it is and only the metadata statements in mnSTr run.
                    if (this.CompareString(sTr, fSTr))
                    {//相同
                        goto L3;
                    }
                    // The target's non-system columns are kept. Each name joins the copy list, and
                    // its target definition is appended to the new table's column list.
                    string valTables1 = "SELECT * FROM [T_TableColumns] WHERE [isSystem]=0 and [TableId]=" + tableId;
                    tTable = this.ExecuteQuery(tConn, valTables1, ref errorMsg);
                    if (tTable == null)
                    {
                        return false;
                    }
                    foreach (DataRow drT in tTable.Rows)
                    {
                        xSTr += string.IsNullOrEmpty(xSTr) ? "[" +drT["ColumnName"].ToString()+ "]" : ",[" + drT["ColumnName"].ToString() + "]";
                        foreach (string sql1 in sqlStrArr)//增删改平滑处理
                        {
                            //全部为现有字段
                            if ((sql1.Contains("\"")&&sql1.ToLower().Contains("\"" + drT["ColumnName"].ToString().ToLower() + "\"")) || (sql1.Contains("[") && sql1.ToLower().Contains("[" + drT["ColumnName"].ToString().ToLower() + "]")) || (sql1.Contains("'") && sql1.ToLower().Contains("'" + drT["ColumnName"].ToString().ToLower() + "'")) || (sql1.Trim().Split(new char[] { ' ' })[0].ToLower() == drT["ColumnName"].ToString().ToLower()))
                            {
                                // A definition counts as this column when the name appears in
                                // double quotes, brackets or apostrophes, or when its first word
                                // equals the name, with case ignored.
                                sTr += string.IsNullOrEmpty(sTr) ? sql1  : "," + sql1;
                            }

                        }
                    }
                    foreach (string tsql in tsqlStrArr){

                        // A table-level primary key from the source is appended last. It is only
                        // recognised with a space before the parenthesis, as in "PRIMARY KEY
                        // (Id)".
                        if (tsql.ToLower().Contains("primary key ("))
                        {//处理主键
                            sTr +=  "," + tsql;
                        }
                    }
                    // Skips the shared-column section, because sTr and xSTr are already built for
                    // the rebuild.
                    goto L2;
                }
            }

            #region 得到共有的字段
            // Reached for tables missing from T_Tables, or without system columns in the source,
            // whose definitions differ. LIMIT 0,1 is enough here, since only the column names are
            // used.
            sTable = this.ExecuteQuery(sConn, "SELECT * FROM [" + tableName + "] LIMIT 0,1", ref errorMsg);
            if (sTable == null)
            {
                return false;
            }
            tTable = this.ExecuteQuery(tConn, "SELECT * FROM [" + tableName + "] LIMIT 0,1", ref errorMsg);
            if (tTable == null)
            {
                return false;
            }
            for (int i = 0; i < sTable.Columns.Count; i++)
            {
                if (tTable.Columns.Contains(sTable.Columns[i].ColumnName))
                {
                    xSTr += string.IsNullOrEmpty(xSTr) ? "[" + sTable.Columns[i].ColumnName + "]" : ",[" + sTable.Columns[i].ColumnName + "]"; ;
                }
            }
            // The new table takes the source's full column definitions. Data is copied only for
            // the columns both sides share.
            sTr = sColumnStr;

            #endregion
        L2:
            //不同
            string tName = "_" + tableName + "_" + DateTime.Now.Ticks + new Random().Next().ToString();
            // The target table is renamed, recreated under its own name, filled from the renamed
            // copy with the listed columns, and then the renamed copy is dropped. The
            // AUTOINCREMENT counter is set to 1 along the way.
            sqlStr = "ALTER TABLE [" + tableName + "] RENAME TO [" + tName + "];"+"\n\r";//修改表名称
            sqlStr += "CREATE TABLE [" + tableName + "] (" + sTr + ");" + "\n\r";
            sqlStr += "PRAGMA foreign_keys = OF;" + "\n\r";
            sqlStr += "INSERT INTO [" + tableName + "] (" + xSTr + ") SELECT " + xSTr + " FROM [" + tName + "];" + "\n\r";
            sqlStr += "PRAGMA foreign_keys = ON;" + "\n\r";
            sqlStr += "UPDATE [sqlite_sequence] SET seq = 1 WHERE name = '" + tableName.Replace("'", "''") + "';" + "\n\r";
            
            sqlStr += "DROP TABLE [" + tName + "];" + "\n\r";
        // Metadata statements run after any rebuild, in the same batch. When neither part has any
        // text, nothing is sent and the result is true.
        L3:
            string myStr = sqlStr + mnSTr;
            if (string.IsNullOrEmpty(myStr))
            {
                return true;
            }
            int i1 = ExcuteNonQuery(tConn,myStr, ref errorMsg);
            if (i1 == -1)
            {
                return false;
            }
            return true;
        }
       
       
        /*
        #执行SQL顺序#
        ①：PRAGMA foreign_keys=off; 
        ②：开始事务： begin transaction; 
        ③：创建新表：
        ④：从旧表中导入数据到新表中
        ⑤：提交事务
        ⑥: 重新启动外键约束：PRAGMA foreign_keys=on
        */
        //同步表字段
        bool SynTableFeilds(SQLiteConnection sConn, SQLiteConnection tConn, string tableName, string sSql, string tSql, ref string errorMsg)
        {
            // Rebuilds the target table with the source's exact CREATE statement and copies the
            // target's existing data into it.
            int i;
            DataTable table;
            // The whole source table is read, but only its column names are used. Here the table
            // name goes into the query without brackets.
            table = this.ExecuteQuery(sConn, "SELECT * FROM " + tableName + "", ref errorMsg);
            if (table == null)
            {
                return false;
            }
            System.Text.StringBuilder sqlStr = new StringBuilder();//批量执行数据库SQL
            string tempBackTablName = "_" + tableName + "_" + DateTime.Now.Ticks + new Random().Next().ToString();
            //修改临时表的名字
            sqlStr.Append("ALTER TABLE [" + tableName + "] RENAME TO [" + tempBackTablName + "];" + "\n\r");
            //创建新的表结构
            sqlStr.Append(sSql + ";" + "\n\r");
            sqlStr.Append("PRAGMA foreign_keys = OF;" + "\n\r");
            //根据旧表的字段导入数据到新建的表
            string fieldStr = "";
            // The source column names become the SELECT list, which is read from the renamed old
            // target table. Each of them must exist there.
            foreach (DataColumn column in table.Columns)
            {
                fieldStr += string.IsNullOrEmpty(fieldStr) ? "[" + column.ColumnName + "]" : ",[" + column.ColumnName + "]";
            }
            // This runs before the batch executes, so it reads the target table as it is now. Its
            // columns become the INSERT list, which is matched by position against the source
            // names, so both lists need the same number of columns.
            DataTable tTable = this.ExecuteQuery(tConn, "SELECT * FROM " + tableName + " LIMIT 0,1", ref errorMsg);//目标表数据集
            if (tTable == null)
            {
                return false;
            }
            string tFieldStr = "";
            foreach (DataColumn column in tTable.Columns)
            {
                tFieldStr += string.IsNullOrEmpty(tFieldStr) ? "[" + column.ColumnName + "]" : ",[" + column.ColumnName + "]";
            }
            sqlStr.Append("INSERT INTO [" + tableName + "] (" + tFieldStr + ")  SELECT " + fieldStr + " FROM [" + tempBackTablName + "];" + "\n\r");
            sqlStr.Append("PRAGMA foreign_keys = ON;" + "\n\r");
            sqlStr.Append("UPDATE [sqlite_sequence] SET seq = 1 WHERE name = '" + tableName + "';" + "\n\r");
            sqlStr.Append("DROP TABLE [" + tempBackTablName + "];" + "\n\r");
            // The rename, create, copy and drop all go out as one command. Any error returns
            // false, and the caller's transaction rolls it back or keeps it.
            i = this.ExcuteNonQuery(tConn,sqlStr.ToString(), ref errorMsg);
            if (i == -1)
            {
                return false;
            }
           
            return true;
        }
        //只增加表字段
        bool OnlyAddTableField(SQLiteConnection sConn, SQLiteConnection tCon, string tableName, string sSql, string tSql, ref string errorMsg)
        {
            // The column text is taken out the same way as in SynSysFeilds, from the first "("
            // onward with the trailing ")" trimmed.
            string fSql = tSql.Substring(tSql.IndexOf("(") + 1);
            string tColumnStr = fSql.TrimEnd(new char[] { ')' });//活的创建表字段字符串
            string columnStr = sSql.Substring(sSql.IndexOf("(") + 1);
            string sColumnStr = columnStr.TrimEnd(new char[] { ')' });//源文本字符串
            // As in SynSysFeilds: a last column with a size, e.g. NVARCHAR(50)), gets its ")" back.
            if (tSql.EndsWith("))")) tColumnStr += ")";
            if (sSql.EndsWith("))")) sColumnStr += ")";
            string[] tsqlStrArr = sColumnStr.Split(new char[] { ',' });;
            string sTr="";//表头
            string fSTr="";//更新部分
            string xSTr="";//新建部分
            DataTable sTable;
            DataTable tTable;
            // Only the column names are collected, so a change in a column's type alone does not
            // trigger a rebuild. Source "A INT,B TEXT,C INT" against target "A INT,B TEXT" gives
            // "A,B,C" and "A,B", which differ.
            foreach (string sql in sColumnStr.Split(new char[]{','}))
            {
                string plainDefinition = sql.Replace("\"", "").Replace("[", "").Replace("]", "").Replace("'", "").Replace("\n", "").Replace("\r", "").Trim();
                string columnName = plainDefinition.Split(new char[] { ' ' })[0];
                sTr += string.IsNullOrEmpty(sTr) ? columnName : "," + columnName;
            }
            foreach (string sql in tColumnStr.Split(new char[] { ',' }))
            {
               string plainDefinition = sql.Replace("\"", "").Replace("[", "").Replace("]", "").Replace("'", "").Replace("\n", "").Replace("\r", "").Trim();
                string columnName = plainDefinition.Split(new char[] { ' ' })[0];
                fSTr += string.IsNullOrEmpty(fSTr) ? columnName : "," + columnName;
            }
            if (!this.CompareString(sTr, fSTr))
            {//不相同
                // A different order of the same names also counts as different, and the table is
                // rebuilt.
                sTable = this.ExecuteQuery(sConn, "SELECT * FROM " + tableName + " LIMIT 0,1", ref errorMsg);
                if (sTable == null)
                {
                    return false;
                }
                tTable = this.ExecuteQuery(tCon, "SELECT * FROM " + tableName + " LIMIT 0,1", ref errorMsg);
                if (tTable == null)
                {
                    return false;
                }
                // The rebuilt table has the target's own columns, and the source columns it lacks
                // are added below.
                fSTr = tColumnStr;
                // A column on both sides joins the copy list. A source-only column gets its source
                // definition appended to the target's definitions. Target-only columns stay in the
                // new definition but are not in xSTr, so the rebuilt rows hold their defaults
                // there.
                for (int i = 0; i < sTable.Columns.Count; i++)
                {
                    if (tTable.Columns.Contains(sTable.Columns[i].ColumnName))
                    {
                        xSTr += string.IsNullOrEmpty(xSTr) ? "[" + sTable.Columns[i].ColumnName + "]" : ",[" + sTable.Columns[i].ColumnName + "]"; ;
                    }
                    else
                    {
                        foreach (string sql in sColumnStr.Split(new char[] { ',' }))
                        {
                            string plainDefinition = sql.Replace("\"", "").Replace("[", "").Replace("]", "").Replace("'", "").Replace("\n", "").Replace("\r", "").Trim();
                            string columnName = plainDefinition.Split(new char[] { ' ' })[0];
                            // The lookup tries the name in double quotes, brackets or apostrophes,
                            // and then the bare first word. Here the match is case-sensitive.
                            if (sql.Contains("\"" + sTable.Columns[i].ColumnName + "\""))
                            {
                                fSTr += string.IsNullOrEmpty(fSTr) ? sql : "," + sql;
                            }
                            else if (sql.Contains("[" + sTable.Columns[i].ColumnName + "]"))
                            {
                                fSTr += string.IsNullOrEmpty(fSTr) ? sql : "," + sql;
                            }
                            else if (sql.Contains("'" + sTable.Columns[i].ColumnName + "'"))
                            {
                                fSTr += string.IsNullOrEmpty(fSTr) ? sql : "," + sql;
                            }
                            else if (columnName == sTable.Columns[i].ColumnName)
                            {
                                fSTr += string.IsNullOrEmpty(fSTr) ? sql : "," + sql;
                            }

                        }
                    }
                }
                // The same rename, create, copy and drop sequence as in SynSysFeilds, with the
                // widened column list.
                string tName = "_" + tableName + "_" + DateTime.Now.Ticks + new Random().Next().ToString();
                string sqlStr = "ALTER TABLE [" + tableName + "] RENAME TO [" + tName + "];" + "\n\r";//修改表名称
                sqlStr += "CREATE TABLE [" + tableName + "] (" + fSTr + ");" + "\n\r";
                sqlStr += "PRAGMA foreign_keys = OF;" + "\n\r";
                sqlStr += "INSERT INTO [" + tableName + "] (" + xSTr + ") SELECT " + xSTr + " FROM [" + tName + "];" + "\n\r";
                sqlStr += "PRAGMA foreign_keys = ON;" + "\n\r";
                sqlStr += "UPDATE [sqlite_sequence] SET seq = 1 WHERE name = '" + tableName + "';" + "\n\r";
                sqlStr += "DROP TABLE [" + tName + "];" + "\n\r";
                int i1 = ExcuteNonQuery(tCon,sqlStr, ref errorMsg);
                if (i1 == -1)
                {
                    return false;
                }
            }
            return true;
        }

        
        //执行SQL
        DataTable ExecuteQuery(SQLiteConnection conn,string sqlCommand, ref string errorMsg)
        {
            // Returns null when the query fails, after putting the statement and the exception
            // text into errorMsg. Every caller checks for null. Fill opens a closed connection for
            // the call and closes it again afterwards.
            DataTable table = new DataTable();
            System.Data.SQLite.SQLiteDataAdapter da = new System.Data.SQLite.SQLiteDataAdapter(sqlCommand, conn);
            try
            {
                da.Fill(table);
            }
            catch (Exception ex)
            {
                errorMsg = "错误语句:"+sqlCommand+ ",错误信息:" + ex.ToString();
                table = null;
            }
            return table;
        }
        //非执行SQL
        int ExcuteNonQuery(SQLiteConnection conn, string sqlCommand, ref string errorMsg)
        {
            // Stays -1 only if an exception was thrown. Otherwise it holds the rows affected over
            // all statements in the text, which SQLite runs one after another.
            int flag = -1;
            System.Data.SQLite.SQLiteCommand sc = new System.Data.SQLite.SQLiteCommand(sqlCommand);
            sc.Connection = conn;
            sc.CommandText = sqlCommand;
            try
            {
                flag = sc.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                errorMsg = "错误语句:"+sqlCommand+ ",错误信息:" + ex.ToString();
            }
            // The command is logged whether it succeeded or failed, so ExecuteSQL also shows the
            // batch that caused an error.
            _ExecuteSQL.Append(sqlCommand+ "\n\r /*下一块数据*/ \n\r");
            return flag;
        }
    }
}
