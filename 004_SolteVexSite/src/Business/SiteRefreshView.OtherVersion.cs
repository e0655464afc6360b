/*
 * Keeps a fixed catalogue of database views, each pairing a view name with a base-table label and
 * a SELECT body, and rebuilds, drops or scripts those views on SQL Server, MySQL or, judged by
 * error text, SQLite. InitViews builds the catalogue: most entries get their SQL from NavigateView
 * for each device data type, while the logistics, bank and WeChat entries carry literal SQL.
 * Instance methods work on the catalogue built in the constructor, whereas CreateAllViews and
 * RefreshAllViews build a fresh one for each call. Every rebuild drops a view before creating it
 * and treats "view does not exist" as success. The catalogue's order is therefore also the
 * creation order, which matters for views that select from other views.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using MySql.Data.MySqlClient;
using Shove;
using SolteVex.Site.Business.Navigate.Update;

namespace SolteVex.Site.Business
{
    /// <summary>
    /// 视图刷新处理类
    /// </summary>
    public class SiteRefreshView
    {
        /// <summary>
        /// Version threshold for RefreshAllViews. The refresh loop only recreates views when the
        /// caller's currentSiteVersion is 111 or more. With 110, the loop skips every entry and the
        /// method still returns true.
        /// </summary>
        private const int siteVersion = 111;

        /// <summary>
        /// Factory handed to each ViewContent Refresh and Delete call made from this instance; the
        /// parameterless constructor leaves it null.
        /// </summary>
        Shove.DatabaseFactory.Factory _factory = null;
        /// <summary>
        /// Passed along with _factory to ViewContent calls, and used by DeleteView when it creates
        /// its own DBFactory; it stays false unless the two-argument constructor sets it.
        /// </summary>
        bool _isOpenTrans = false;
        /// <summary>
        /// Catalogue read by Refresh, DeleteAllViews and OutSQL; both constructors replace this
        /// initial empty list with the one InitViews returns.
        /// </summary>
        List<ViewContent> _views = new List<ViewContent>();

        /// <summary>
        /// Builds the catalogue for the configured data provider without a factory, so _factory
        /// stays null and _isOpenTrans stays false.
        /// </summary>
        public SiteRefreshView()
        {
            string erMsg = string.Empty;

            // Only the provider string is used here; the erMsg output of GetDataProvider is left
            // unread, and whatever string comes back goes straight to InitViews.
            string dbtp = SitePublicFunction.GetDataProvider(out erMsg);

            _views = InitViews(dbtp);
            return;
        }
        /// <summary>
        /// Same as the parameterless constructor, but it keeps the given factory and transaction
        /// flag, which are then passed to every ViewContent Refresh and Delete call this instance
        /// makes.
        /// </summary>
        public SiteRefreshView(Shove.DatabaseFactory.Factory factory, bool isOpenTrans)
        {
            _factory = factory;
            _isOpenTrans = isOpenTrans;

            string erMsg = string.Empty;

            string dbtp = SitePublicFunction.GetDataProvider(out erMsg);

            _views = InitViews(dbtp);
            return;
        }
        
        /// <summary>
        /// 刷新
        /// </summary>
        /// <param name="primaryTable">主表名称</param>
        /// <param name="erMsg">错误信息</param>
        /// <returns>成功返回true,否则返回false</returns>
        public bool Refresh(string primaryTable, out string erMsg)
        {
            // erMsg starts empty, so a call where nothing matches, or where every matching view
            // succeeds, returns true with an empty message.
            erMsg = string.Empty;

            // Entries are selected by exact, case-sensitive equality on primaryTable. For example,
            // "T_Products" selects eight entries, the four VT_Products_ views and the four
            // VT_MProducts_ views, which are recreated in catalogue order. An unknown table name
            // matches nothing and returns true.
            foreach (ViewContent view in this._views)
            {
                // Null entries are skipped; InitViews never adds null, but the guard keeps the
                // loop from throwing on one.
                if (view != null)
                {
                    if (view.primaryTable == primaryTable)
                    {
                        // Stops at the first view that fails and returns that view's error in
                        // erMsg. Views already recreated earlier in the loop stay recreated, and
                        // later matching views are not touched.
                        if (!view.Refresh(_factory, _isOpenTrans, out erMsg))
                        {
                            return false;
                        }
                    }
                }
            }
            return true;
        }
        /// <summary>
        /// 创建所有视图
        /// </summary>
        /// <param name="dataProver"></param>
        /// <param name="connecting"></param>
        /// <param name="erMsg"></param>
        /// <returns></returns>
        public bool CreateAllViews(string dataProver, string connecting, out string erMsg)
        {
            // Rebuilds every catalogue view over a raw ADO.NET connection made from the given
            // provider name and connection string, independent of _factory and ConvertSqlForDbs.
            // Returns false with erMsg at the first failure.
            erMsg = string.Empty;

            // Lower-cased once, so "MySQL" or "MSSQL" also match below. A null provider throws
            // here, since ToLower is called on it directly.
            dataProver = dataProver.ToLower();

            // Builds a fresh catalogue from the given provider instead of using _views, so this
            // method behaves the same whichever constructor made the instance.
            List<ViewContent> views = InitViews(dataProver);

            IDbConnection conn = null;

            // Only "mysql" and "mssql" get a connection. Any other value, including "sqlite",
            // returns false with a message before anything is opened.
            if (dataProver == "mysql")
            {
                conn = new MySqlConnection(connecting);
            }
            else if (dataProver == "mssql")
            {
                conn = new SqlConnection(connecting);
            }
            else
            {
                erMsg = "不支持当前数据库";
                return false;
            }

            // This one connection is shared by every DROP and CREATE in the loop, and each command
            // runs on it directly.
            conn.Open();

            foreach (ViewContent view in views)
            {
                if (view != null)
                {
                    string cmdText = view.sqlCommand;

                    // Validation happens per entry inside the loop. An empty name or command on a
                    // later entry therefore stops the run after earlier views have already been
                    // recreated.
                    if (string.IsNullOrEmpty(view.viewName))
                    {
                        erMsg = "视图名称为空";
                        return false;
                    }
                    if (string.IsNullOrEmpty(cmdText))
                    {
                        erMsg = "命令为空";
                        return false;
                    }

                    // For MySQL, SQL Server style bracket quoting becomes backticks, so "[Name]"
                    // turns into "`Name`". Every [ and ] in the body is replaced, while the view
                    // name is used unchanged.
                    if (dataProver.ToLower() == "mysql")
                    {
                        cmdText = cmdText.Replace("[", "`").Replace("]", "`");
                    }
                    IDbCommand cmd = conn.CreateCommand();

                    // The drop is best-effort: any error, such as the view not existing on a first
                    // install, is swallowed and the CREATE still runs.
                    try
                    {
                        cmd.CommandText = "DROP VIEW " + view.viewName;
                        cmd.ExecuteNonQuery();
                    }
                    catch { }

                    try
                    {
                        // A new command object is made for the CREATE rather than reusing the
                        // drop's command. On MySQL a body "select [Id] from T_News" produces
                        // "CREATE VIEW name AS select `Id` from T_News".
                        cmd = conn.CreateCommand();
                        cmd.CommandText = "CREATE VIEW " + view.viewName + " AS " + cmdText;
                        cmd.ExecuteNonQuery();
                    }
                    catch (Exception ex)
                    {
                        // A failed CREATE closes the connection, reports the full exception text
                        // including the stack trace, and stops. Views earlier in the catalogue
                        // remain created, and later ones are not attempted.
                        conn.Close();

                        erMsg = ex.ToString();

                        SitePublicFunction.RecordError(ex);

                        return false;
                    }
                }
            }

            // Reached only when every non-null entry has been dropped (or found absent) and
            // recreated.
            conn.Close();

            return true;
        }
        /// <summary>
        /// 删除所有视图
        /// </summary>
        /// <param name="erMsg"></param>
        /// <returns></returns>
        public bool DeleteAllViews(out string erMsg)
        {
            // Drops every catalogue view through ViewContent.Delete, passing this instance's
            // factory and transaction flag.
            erMsg = string.Empty;

            // Walks the catalogue backwards so that dependent views go first. VF8_CarriageCost
            // selects from VF8_CarriageCost_1 and sits after it in the list, so it is dropped
            // before its source. Returns false at the first failure, which leaves the
            // earlier-listed views in place.
            for (int i = this._views.Count - 1; i >= 0; i--)
            {
                if (!this._views[i].Delete(_factory, _isOpenTrans, out erMsg)) return false;
            }

            // After the catalogue, this also drops a view named VT_ProductTypes with no device
            // suffix, which InitViews does not define. Delete treats its absence as success, so a
            // database without it still returns true.
            if (!new ViewContent() { primaryTable = "", viewName = "VT_ProductTypes" }.Delete(_factory, _isOpenTrans, out erMsg)) return false;

            return true;
        }
        /// <summary>
        /// 删除视图
        /// </summary>
        /// <param name="viewName"></param>
        /// <param name="erMsg"></param>
        /// <returns></returns>
        public bool DeleteView(string viewName, out string erMsg)
        {
            // Drops one named view with the same tolerance for an absent view as
            // ViewContent.Delete, but through a DBFactory of its own rather than _factory.
            erMsg = string.Empty;

            if (string.IsNullOrEmpty(viewName))
            {
                erMsg = "视图名称为空";
                return false;
            }

            // Only letters, digits and underscore are accepted, because the name is concatenated
            // into the DROP statement. For example, "VT_News_1" passes, while "VT_News; x" or
            // "dbo.VT_News" is refused before any SQL runs.
            if (!Regex.IsMatch(viewName, "^[A-Za-z0-9_]+$"))
            {
                erMsg = "视图名称无效";
                return false;
            }

            // Created with this instance's transaction flag. Every path below closes it: with true
            // when a retry fails, and with false otherwise.
            Site.Service.Base.DBFactory _base = Site.Service.Base.DBFactory.Create(this._isOpenTrans);

            try
            {
                _base.Factory.ExecuteNonQuery("DROP VIEW " + viewName);
            }
            //SQLSERVER
            catch (SqlException sqlEx)
            {
                // 3701 is SQL Server's error for dropping an object that does not exist, so that
                // case counts as success. Any other SQL Server error gets one retry of the
                // identical DROP, and only a failure of the retry is logged and returned.
                if (sqlEx.Number != 3701)
                {
                    try
                    {
                        _base.Factory.ExecuteNonQuery("DROP VIEW " + viewName);
                    }
                    catch (SqlException ex)
                    {
                        SitePublicFunction.RecordMsg("删除视图失败:" + viewName + ",原因:" + ex.Message);

                        _base.CloseFactory(true);
                        erMsg = ex.Message;
                        SitePublicFunction.RecordError(ex);
                        return false;
                    }
                }
            }
            //MYSQL
            catch (MySqlException mySqlEx)
            {
                // 1051 is MySQL's unknown-table error, raised when the view is absent, and counts
                // as success. Other MySQL errors get the same single retry as the SQL Server
                // branch.
                if (mySqlEx.Number != 1051)
                {
                    try
                    {
                        _base.Factory.ExecuteNonQuery("DROP VIEW " + viewName);
                    }
                    catch (MySqlException ex)
                    {
                        SitePublicFunction.RecordMsg("删除视图失败:" + viewName + ",原因:" + ex.Message);

                        _base.CloseFactory(true);
                        erMsg = ex.Message;
                        SitePublicFunction.RecordError(ex);
                        return false;
                    }
                }
            }
            //SQLITE
            catch (Exception ex)
            {
                // Any other exception, such as one from SQLite, is judged by its text. A message
                // containing "no such view" counts as success, and anything else gets one retry.
                // C# requires this general catch to follow the two typed ones.
                if (!ex.ToString().Contains("no such view"))
                {
                    try
                    {
                        _base.Factory.ExecuteNonQuery("DROP VIEW " + viewName);
                    }
                    catch (Exception exx)
                    {
                        SitePublicFunction.RecordMsg("删除视图失败:" + viewName);

                        _base.CloseFactory(true);
                        // Unlike the typed branches, erMsg here carries the full exception text
                        // including the stack trace, and the logged message gives only the view
                        // name.
                        erMsg = exx.ToString();
                        SitePublicFunction.RecordError(exx);
                        return false;
                    }
                }
            }

            // Reached after a successful drop, an absent view, or a successful retry; all three
            // return true.
            _base.CloseFactory(false);

            return true;
        }
        /// <summary>
        /// 输出所有SQL
        /// </summary>
        /// <returns></returns>
        public string OutSQL()
        {
            // Produces a script of CREATE VIEW statements only, in catalogue order, each ending
            // with ";" and CRLF. No DROP statements are emitted, and the SQL appears as stored,
            // without bracket conversion or ConvertSqlForDbs.
            StringBuilder strSQL = new StringBuilder();

            foreach (ViewContent view in this._views)
            {
                if (view != null)
                {
                    // Entries missing a name or a command are left out rather than failing the
                    // whole script, so an empty catalogue yields an empty string.
                    if (!string.IsNullOrEmpty(view.sqlCommand) && !string.IsNullOrEmpty(view.viewName))
                    {
                        strSQL.Append("CREATE VIEW " + view.viewName + " AS " + view.sqlCommand + ";\r\n");
                    }
                }
            }

            return strSQL.ToString();
        }

        //网站刷新
        public static bool RefreshAllViews(int currentSiteVersion, out string erMsg)
        {
            // Static entry point: rebuilds every view of a fresh catalogue inside one DBFactory
            // created with true, and returns false at the first failure.
            erMsg = string.Empty;

            // Pauses the calling thread for 100 ms before any database work starts.
            System.Threading.Thread.Sleep(100);

            // Builds its catalogue from SitePublicValue.DataProvider, since a static method has no
            // instance catalogue to use.
            List<ViewContent> views = SiteRefreshView.InitViews(SitePublicValue.DataProvider);
            // One DBFactory is shared for the whole run. The failure paths close it with true and
            // the success path with false.
            SolteVex.Site.Service.Base.DBFactory _base = SolteVex.Site.Service.Base.DBFactory.Create(true);

            try
            {
          
                foreach (ViewContent view in views)
                {
                    if (view != null)
                    {
                        // Neither siteVersion nor currentSiteVersion changes inside the loop, so
                        // this test either lets every entry through or none.
                        if (siteVersion <= currentSiteVersion)
                        {
                            // Each entry's Refresh opens and closes a DBFactory of its own for the
                            // drop and create. A false result ends the run, with that view's
                            // message left in erMsg.
                            if (!view.Refresh(_base.Factory, true, out erMsg))
                            {
                                _base.CloseFactory(true);
                                return false;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions that escape an entry's Refresh are logged through RuntimeLog; erMsg
                // is not filled from the exception and keeps its last value, possibly empty.
                _base.CloseFactory(true);

                Site.Log.RuntimeLog.Write.Error("刷新视图失败", ex);

                return false;
            }

            _base.CloseFactory(false);

            return true;
        }
        /// <summary>
        /// One catalogue entry: a view name, the SQL body that defines it, and the base-table label
        /// that Refresh(primaryTable) matches on. Its Refresh and Delete each create their own
        /// DBFactory with false for every call and close it before returning.
        /// </summary>
        private class ViewContent
        {
            /// <summary>
            /// Label compared by the outer Refresh. It stays null for the VT_VirtualTypes_ entries
            /// and is set to "" for the one-off entry in DeleteAllViews.
            /// </summary>
            public string primaryTable = null;
            public string viewName = null;
            /// <summary>
            /// SELECT body placed after "CREATE VIEW name AS". Refresh rejects an entry where it is
            /// null or empty, while Delete never reads it.
            /// </summary>
            public string sqlCommand = null;
            
            /// <summary>
            /// 刷新
            /// </summary>
            /// <param name="erMsg">错误信息</param>
            /// <returns>成功返回true,否则返回false</returns>
            public bool Refresh(Shove.DatabaseFactory.Factory inFactory, bool isOpenTrans, out string erMsg)
            {
                // Drops this entry's view if present, then creates it again from sqlCommand.
                erMsg = string.Empty;

                // Both checks run before any database work, so an entry missing either value fails
                // without side effects.
                if (string.IsNullOrEmpty(this.sqlCommand))
                {
                    erMsg = "SQL命令为空";
                    return false;
                }
                if (string.IsNullOrEmpty(this.viewName))
                {
                    erMsg = "视图名称为空";
                    return false;
                }

                SolteVex.Site.Service.Base.DBFactory _base = SolteVex.Site.Service.Base.DBFactory.Create(false);

                //删除旧VIEW
                try
                {
                    // The old view is dropped first under the same rules as DeleteView: error
                    // 3701, error 1051, or "no such view" in the text all mean it was already
                    // absent, and other errors get one retry.
                    _base.Factory.ExecuteNonQuery("DROP VIEW " + this.viewName);
                }
                //SQLSERVER
                catch (SqlException sqlEx)
                {
                    if (sqlEx.Number != 3701)
                    {
                        try
                        {
                            _base.Factory.ExecuteNonQuery("DROP VIEW " + this.viewName);
                        }
                        catch (SqlException ex)
                        {
                            // Unlike Delete, a failed retry is only logged here. The method goes
                            // on to the CREATE, which then reports its own error if the old view
                            // is still there.
                            SitePublicFunction.RecordMsg("删除视图失败:" + this.viewName + ",原因:" + ex.Message);
                        }
                    }
                }
                //MYSQL
                catch (MySqlException mySqlEx)
                {
                    if (mySqlEx.Number != 1051)
                    {
                        try
                        {
                            _base.Factory.ExecuteNonQuery("DROP VIEW " + this.viewName);
                        }
                        catch (MySqlException ex)
                        {
                            SitePublicFunction.RecordMsg("删除视图失败:" + this.viewName + ",原因:" + ex.Message);
                        }
                    }
                }
                //SQLITE
                catch (Exception ex)
                {
                    if (!ex.ToString().Contains("no such view"))
                    {
                        try
                        {
                            _base.Factory.ExecuteNonQuery("DROP VIEW " + this.viewName);
                        }
                        catch
                        {
                            SitePublicFunction.RecordMsg("删除视图失败:" + this.viewName);
                        }
                    }
                }

                //创建新VIEW

                try
                {
                    // The full CREATE statement passes through SitePublicFunction.ConvertSqlForDbs
                    // before it runs, a step that CreateAllViews and OutSQL do not take.
                    _base.Factory.ExecuteNonQuery(SitePublicFunction.ConvertSqlForDbs("CREATE VIEW " + this.viewName + " AS " + this.sqlCommand));
                }
                catch (Exception ex)
                {
                    // On failure the factory is closed with true, erMsg gets the full exception
                    // text, and the logged message adds the view name. The old view has already
                    // been dropped by this point, so the view is left absent.
                    _base.CloseFactory(true);
                    erMsg = ex.ToString();
                    SitePublicFunction.RecordMsg(ex.ToString() + "\r\nViewName:" + this.viewName);
                    return false;
                }

                // Success closes the factory with false.
                _base.CloseFactory(false);

                return true;
            }
            /// <summary>
            /// 删除
            /// </summary>
            /// <param name="erMsg">错误信息</param>
            /// <returns>成功返回true,否则返回false</returns>
            public bool Delete(Shove.DatabaseFactory.Factory inFactory, bool isOpenTrans, out string erMsg)
            {
                // Only the name is required here; sqlCommand may be empty because nothing is
                // created.
                erMsg = string.Empty;

                if (string.IsNullOrEmpty(this.viewName))
                {
                    erMsg = "视图名称为空";
                    return false;
                }

                SolteVex.Site.Service.Base.DBFactory _base = SolteVex.Site.Service.Base.DBFactory.Create(false);
           
                //删除旧VIEW
                try
                {
                    // Same drop-and-retry rules as Refresh, except that a failed retry closes the
                    // factory with true, fills erMsg and returns false instead of carrying on.
                    _base.Factory.ExecuteNonQuery("DROP VIEW " + this.viewName);
                }
                //SQLSERVER
                catch (SqlException sqlEx)
                {
                    if (sqlEx.Number != 3701)
                    {
                        try
                        {
                            _base.Factory.ExecuteNonQuery("DROP VIEW " + this.viewName);
                        }
                        catch (SqlException ex)
                        {
                            SitePublicFunction.RecordMsg("删除视图失败:" + this.viewName + ",原因:" + ex.Message);

                            _base.CloseFactory(true);
                            erMsg = ex.Message;
                            SitePublicFunction.RecordError(ex);
                            return false;
                        }
                    }
                }
                //MYSQL
                catch (MySqlException mySqlEx)
                {
                    if (mySqlEx.Number != 1051)
                    {
                        try
                        {
                            _base.Factory.ExecuteNonQuery("DROP VIEW " + this.viewName);
                        }
                        catch (MySqlException ex)
                        {
                            SitePublicFunction.RecordMsg("删除视图失败:" + this.viewName + ",原因:" + ex.Message);

                            _base.CloseFactory(true);
                            erMsg = ex.Message;
                            SitePublicFunction.RecordError(ex);
                            return false;
                        }
                    }
                }
                //SQLITE
                catch (Exception ex)
                {
                    if (!ex.ToString().Contains("no such view"))
                    {
                        try
                        {
                            _base.Factory.ExecuteNonQuery("DROP VIEW " + this.viewName);
                        }
                        catch (Exception exx)
                        {
                            SitePublicFunction.RecordMsg("删除视图失败:" + this.viewName);

                            _base.CloseFactory(true);
                            erMsg = exx.ToString();
                            SitePublicFunction.RecordError(exx);
                            return false;
                        }
                    }
                }

                // An absent view counts as deleted, so two calls in a row both return true.
                _base.CloseFactory(false);

                return true;
            }
        }
        /// <summary>
        /// Builds the catalogue in a fixed order. First come groups of four entries per base table,
        /// one for each device data type (PC数据, 手机数据, 微信数据, APP数据), then the entries with literal
        /// SQL. This order is the creation and refresh order in the other methods, and its reverse
        /// is the deletion order in DeleteAllViews.
        /// </summary>
        private static List<ViewContent> InitViews(string databaseType)
        {
            List<ViewContent> result = new List<ViewContent>();

            // One NavigateView serves every generated entry. ViewSQL takes a device type and a
            // numeric code, and each group uses the same code for all four device types, such as
            // 17 for every VT_Products_ entry.
            Site.Business.Navigate.Update.NavigateView navview = Site.Business.Navigate.Update.NavigateView.Create();

            //--------------------
            ViewContent vp1 = new ViewContent();
            vp1.primaryTable = "T_Products";
            // The suffix is the enum's integer value, not the list position; if PC数据 had the value
            // 1, this name would be "VT_Products_1".
            vp1.viewName = "VT_Products_" + ((int)SitePublicEnum.DeviceDataType.PC数据).ToString();
            vp1.sqlCommand = navview.ViewSQL(SitePublicEnum.DeviceDataType.PC数据, 17);
            result.Add(vp1);

            ViewContent vp2 = new ViewContent();
            vp2.primaryTable = "T_Products";
            vp2.viewName = "VT_Products_" + ((int)SitePublicEnum.DeviceDataType.手机数据).ToString();
            vp2.sqlCommand = navview.ViewSQL(SitePublicEnum.DeviceDataType.手机数据, 17);
            result.Add(vp2);

            ViewContent vp3 = new ViewContent();
            vp3.primaryTable = "T_Products";
            vp3.viewName = "VT_Products_" + ((int)SitePublicEnum.DeviceDataType.微信数据).ToString();
            vp3.sqlCommand = navview.ViewSQL(SitePublicEnum.DeviceDataType.微信数据, 17);
            result.Add(vp3);

            ViewContent vp4 = new ViewContent();
            vp4.primaryTable = "T_Products";
            vp4.viewName = "VT_Products_" + ((int)SitePublicEnum.DeviceDataType.APP数据).ToString();
            vp4.sqlCommand = navview.ViewSQL(SitePublicEnum.DeviceDataType.APP数据, 17);
            result.Add(vp4);
            //--------------------
            ViewContent vn1 = new ViewContent();
            vn1.primaryTable = "T_News";
            vn1.viewName = "VT_News_" + ((int)SitePublicEnum.DeviceDataType.PC数据).ToString();
            vn1.sqlCommand = navview.ViewSQL(SitePublicEnum.DeviceDataType.PC数据, 10);
            result.Add(vn1);

            ViewContent vn2 = new ViewContent();
            vn2.primaryTable = "T_News";
            vn2.viewName = "VT_News_" + ((int)SitePublicEnum.DeviceDataType.手机数据).ToString();
            vn2.sqlCommand = navview.ViewSQL(SitePublicEnum.DeviceDataType.手机数据, 10);
            result.Add(vn2);

            ViewContent vn3 = new ViewContent();
            vn3.primaryTable = "T_News";
            vn3.viewName = "VT_News_" + ((int)SitePublicEnum.DeviceDataType.微信数据).ToString();
            vn3.sqlCommand = navview.ViewSQL(SitePublicEnum.DeviceDataType.微信数据, 10);
            result.Add(vn3);

            ViewContent vn4 = new ViewContent();
            vn4.primaryTable = "T_News";
            vn4.viewName = "VT_News_" + ((int)SitePublicEnum.DeviceDataType.APP数据).ToString();
            vn4.sqlCommand = navview.ViewSQL(SitePublicEnum.DeviceDataType.APP数据, 10);
            result.Add(vn4);
            //--------------------
            ViewContent vl1 = new ViewContent();
            vl1.primaryTable = "T_Links";
            vl1.viewName = "VT_Links_" + ((int)SitePublicEnum.DeviceDataType.PC数据).ToString();
            vl1.sqlCommand = navview.ViewSQL(SitePublicEnum.DeviceDataType.PC数据, 7);
            result.Add(vl1);

            ViewContent vl2 = new ViewContent();
            vl2.primaryTable = "T_Links";
            vl2.viewName = "VT_Links_" + ((int)SitePublicEnum.DeviceDataType.手机数据).ToString();
            vl2.sqlCommand = navview.ViewSQL(SitePublicEnum.DeviceDataType.手机数据, 7);
            result.Add(vl2);

            ViewContent vl3 = new ViewContent();
            vl3.primaryTable = "T_Links";
            vl3.viewName = "VT_Links_" + ((int)SitePublicEnum.DeviceDataType.微信数据).ToString();
            vl3.sqlCommand = navview.ViewSQL(SitePublicEnum.DeviceDataType.微信数据, 7);
            result.Add(vl3);

            ViewContent vl4 = new ViewContent();
            vl4.primaryTable = "T_Links";
            vl4.viewName = "VT_Links_" + ((int)SitePublicEnum.DeviceDataType.APP数据).ToString();
            vl4.sqlCommand = navview.ViewSQL(SitePublicEnum.DeviceDataType.APP数据, 7);
            result.Add(vl4);
            //--------------------
            ViewContent vj1 = new ViewContent();
            vj1.primaryTable = "T_Jobs";
            vj1.viewName = "VT_Jobs_" + ((int)SitePublicEnum.DeviceDataType.PC数据).ToString();
            vj1.sqlCommand = navview.ViewSQL(SitePublicEnum.DeviceDataType.PC数据, 25);
            result.Add(vj1);

            ViewContent vj2 = new ViewContent();
            vj2.primaryTable = "T_Jobs";
            vj2.viewName = "VT_Jobs_" + ((int)SitePublicEnum.DeviceDataType.手机数据).ToString();
            vj2.sqlCommand = navview.ViewSQL(SitePublicEnum.DeviceDataType.手机数据, 25);
            result.Add(vj2);

            ViewContent vj3 = new ViewContent();
            vj3.primaryTable = "T_Jobs";
            vj3.viewName = "VT_Jobs_" + ((int)SitePublicEnum.DeviceDataType.微信数据).ToString();
            vj3.sqlCommand = navview.ViewSQL(SitePublicEnum.DeviceDataType.微信数据, 25);
            result.Add(vj3);

            ViewContent vj4 = new ViewContent();
            vj4.primaryTable = "T_Jobs";
            vj4.viewName = "VT_Jobs_" + ((int)SitePublicEnum.DeviceDataType.APP数据).ToString();
            vj4.sqlCommand = navview.ViewSQL(SitePublicEnum.DeviceDataType.APP数据, 25);
            result.Add(vj4);
            //--------------------
            ViewContent vo1 = new ViewContent();
            vo1.primaryTable = "T_Orders";
            vo1.viewName = "VT_Orders_" + ((int)SitePublicEnum.DeviceDataType.PC数据).ToString();
            vo1.sqlCommand = navview.ViewSQL(SitePublicEnum.DeviceDataType.PC数据, 15);
            result.Add(vo1);

            ViewContent vo2 = new ViewContent();
            vo2.primaryTable = "T_Orders";
            vo2.viewName = "VT_Orders_" + ((int)SitePublicEnum.DeviceDataType.手机数据).ToString();
            vo2.sqlCommand = navview.ViewSQL(SitePublicEnum.DeviceDataType.手机数据, 15);
            result.Add(vo2);

            ViewContent vo3 = new ViewContent();
            vo3.primaryTable = "T_Orders";
            vo3.viewName = "VT_Orders_" + ((int)SitePublicEnum.DeviceDataType.微信数据).ToString();
            vo3.sqlCommand = navview.ViewSQL(SitePublicEnum.DeviceDataType.微信数据, 15);
            result.Add(vo3);

            ViewContent vo4 = new ViewContent();
            vo4.primaryTable = "T_Orders";
            vo4.viewName = "VT_Orders_" + ((int)SitePublicEnum.DeviceDataType.APP数据).ToString();
            vo4.sqlCommand = navview.ViewSQL(SitePublicEnum.DeviceDataType.APP数据, 15);
            result.Add(vo4);
            //--------------------
            ViewContent va1 = new ViewContent();
            va1.primaryTable = "T_Advisorys";
            va1.viewName = "VT_Advisorys_" + ((int)SitePublicEnum.DeviceDataType.PC数据).ToString();
            va1.sqlCommand = navview.ViewSQL(SitePublicEnum.DeviceDataType.PC数据, 2);
            result.Add(va1);

            ViewContent va2 = new ViewContent();
            va2.primaryTable = "T_Advisorys";
            va2.viewName = "VT_Advisorys_" + ((int)SitePublicEnum.DeviceDataType.手机数据).ToString();
            va2.sqlCommand = navview.ViewSQL(SitePublicEnum.DeviceDataType.手机数据, 2);
            result.Add(va2);

            ViewContent va3 = new ViewContent();
            va3.primaryTable = "T_Advisorys";
            va3.viewName = "VT_Advisorys_" + ((int)SitePublicEnum.DeviceDataType.微信数据).ToString();
            va3.sqlCommand = navview.ViewSQL(SitePublicEnum.DeviceDataType.微信数据, 2);
            result.Add(va3);

            ViewContent va4 = new ViewContent();
            va4.primaryTable = "T_Advisorys";
            va4.viewName = "VT_Advisorys_" + ((int)SitePublicEnum.DeviceDataType.APP数据).ToString();
            va4.sqlCommand = navview.ViewSQL(SitePublicEnum.DeviceDataType.APP数据, 2);
            result.Add(va4);
            //--------------------
            ViewContent vf1 = new ViewContent();
            vf1.primaryTable = "T_Files";
            vf1.viewName = "VT_Files_" + ((int)SitePublicEnum.DeviceDataType.PC数据).ToString();
            vf1.sqlCommand = navview.ViewSQL(SitePublicEnum.DeviceDataType.PC数据, 5);
            result.Add(vf1);

            ViewContent vf2 = new ViewContent();
            vf2.primaryTable = "T_Files";
            vf2.viewName = "VT_Files_" + ((int)SitePublicEnum.DeviceDataType.手机数据).ToString();
            vf2.sqlCommand = navview.ViewSQL(SitePublicEnum.DeviceDataType.手机数据, 5);
            result.Add(vf2);

            ViewContent vf3 = new ViewContent();
            vf3.primaryTable = "T_Files";
            vf3.viewName = "VT_Files_" + ((int)SitePublicEnum.DeviceDataType.微信数据).ToString();
            vf3.sqlCommand = navview.ViewSQL(SitePublicEnum.DeviceDataType.微信数据, 5);
            result.Add(vf3);

            ViewContent vf4 = new ViewContent();
            vf4.primaryTable = "T_Files";
            vf4.viewName = "VT_Files_" + ((int)SitePublicEnum.DeviceDataType.APP数据).ToString();
            vf4.sqlCommand = navview.ViewSQL(SitePublicEnum.DeviceDataType.APP数据, 5);
            result.Add(vf4);
            //--------------------
            ViewContent vjm1 = new ViewContent();
            vjm1.primaryTable = "T_Resumes";
            vjm1.viewName = "VT_Resumes_" + ((int)SitePublicEnum.DeviceDataType.PC数据).ToString();
            vjm1.sqlCommand = navview.ViewSQL(SitePublicEnum.DeviceDataType.PC数据, 26);
            result.Add(vjm1);

            ViewContent vjm2 = new ViewContent();
            vjm2.primaryTable = "T_Resumes";
            vjm2.viewName = "VT_Resumes_" + ((int)SitePublicEnum.DeviceDataType.手机数据).ToString();
            vjm2.sqlCommand = navview.ViewSQL(SitePublicEnum.DeviceDataType.手机数据, 26);
            result.Add(vjm2);

            ViewContent vjm3 = new ViewContent();
            vjm3.primaryTable = "T_Resumes";
            vjm3.viewName = "VT_Resumes_" + ((int)SitePublicEnum.DeviceDataType.微信数据).ToString();
            vjm3.sqlCommand = navview.ViewSQL(SitePublicEnum.DeviceDataType.微信数据, 26);
            result.Add(vjm3);

            ViewContent vjm4 = new ViewContent();
            vjm4.primaryTable = "T_Resumes";
            vjm4.viewName = "VT_Resumes_" + ((int)SitePublicEnum.DeviceDataType.APP数据).ToString();
            vjm4.sqlCommand = navview.ViewSQL(SitePublicEnum.DeviceDataType.APP数据, 26);
            result.Add(vjm4);
            //--------------------
            ViewContent vj1m1 = new ViewContent();
            vj1m1.primaryTable = "T_Questionnaires";
            vj1m1.viewName = "VT_Questionnaires_" + ((int)SitePublicEnum.DeviceDataType.PC数据).ToString();
            vj1m1.sqlCommand = navview.ViewSQL(SitePublicEnum.DeviceDataType.PC数据, 57);
            result.Add(vj1m1);

            ViewContent vj1m2 = new ViewContent();
            vj1m2.primaryTable = "T_Questionnaires";
            vj1m2.viewName = "VT_Questionnaires_" + ((int)SitePublicEnum.DeviceDataType.手机数据).ToString();
            vj1m2.sqlCommand = navview.ViewSQL(SitePublicEnum.DeviceDataType.手机数据, 57);
            result.Add(vj1m2);

            ViewContent vj1m3 = new ViewContent();
            vj1m3.primaryTable = "T_Questionnaires";
            vj1m3.viewName = "VT_Questionnaires_" + ((int)SitePublicEnum.DeviceDataType.微信数据).ToString();
            vj1m3.sqlCommand = navview.ViewSQL(SitePublicEnum.DeviceDataType.微信数据, 57);
            result.Add(vj1m3);

            ViewContent vj1m4 = new ViewContent();
            vj1m4.primaryTable = "T_Questionnaires";
            vj1m4.viewName = "VT_Questionnaires_" + ((int)SitePublicEnum.DeviceDataType.APP数据).ToString();
            vj1m4.sqlCommand = navview.ViewSQL(SitePublicEnum.DeviceDataType.APP数据, 57);
            result.Add(vj1m4);
            //--------------------
            ViewContent vv = new ViewContent();
            vv.primaryTable = "T_Virtuals";
            vv.viewName = "VT_Virtuals_" + ((int)SitePublicEnum.DeviceDataType.PC数据).ToString();
            vv.sqlCommand = navview.ViewSQL(SitePublicEnum.DeviceDataType.PC数据, 71);
            result.Add(vv);

            ViewContent vv1 = new ViewContent();
            vv1.primaryTable = "T_Virtuals";
            vv1.viewName = "VT_Virtuals_" + ((int)SitePublicEnum.DeviceDataType.手机数据).ToString();
            vv1.sqlCommand = navview.ViewSQL(SitePublicEnum.DeviceDataType.手机数据, 71);
            result.Add(vv1);

            ViewContent vv2 = new ViewContent();
            vv2.primaryTable = "T_Virtuals";
            vv2.viewName = "VT_Virtuals_" + ((int)SitePublicEnum.DeviceDataType.微信数据).ToString();
            vv2.sqlCommand = navview.ViewSQL(SitePublicEnum.DeviceDataType.微信数据, 71);
            result.Add(vv2);

            ViewContent vv3 = new ViewContent();
            vv3.primaryTable = "T_Virtuals";
            vv3.viewName = "VT_Virtuals_" + ((int)SitePublicEnum.DeviceDataType.APP数据).ToString();
            vv3.sqlCommand = navview.ViewSQL(SitePublicEnum.DeviceDataType.APP数据, 71);
            result.Add(vv3);
            //--------------------
            ViewContent vpkc1 = new ViewContent();
            // These four entries also carry "T_Products", so refreshing that table rebuilds them
            // together with the VT_Products_ views. Their SQL comes from MProducts instead of
            // ViewSQL.
            vpkc1.primaryTable = "T_Products";
            vpkc1.viewName = "VT_MProducts_" + ((int)SitePublicEnum.DeviceDataType.PC数据).ToString();
            vpkc1.sqlCommand = navview.MProducts(SitePublicEnum.DeviceDataType.PC数据);
            result.Add(vpkc1);

            ViewContent vpkc2 = new ViewContent();
            vpkc2.primaryTable = "T_Products";
            vpkc2.viewName = "VT_MProducts_" + ((int)SitePublicEnum.DeviceDataType.手机数据).ToString();
            vpkc2.sqlCommand = navview.MProducts(SitePublicEnum.DeviceDataType.手机数据);
            result.Add(vpkc2);

            ViewContent vpkc3 = new ViewContent();
            vpkc3.primaryTable = "T_Products";
            vpkc3.viewName = "VT_MProducts_" + ((int)SitePublicEnum.DeviceDataType.微信数据).ToString();
            vpkc3.sqlCommand = navview.MProducts(SitePublicEnum.DeviceDataType.微信数据);
            result.Add(vpkc3);

            ViewContent vpkc4 = new ViewContent();
            vpkc4.primaryTable = "T_Products";
            vpkc4.viewName = "VT_MProducts_" + ((int)SitePublicEnum.DeviceDataType.APP数据).ToString();
            vpkc4.sqlCommand = navview.MProducts(SitePublicEnum.DeviceDataType.APP数据);
            result.Add(vpkc4);
            //--------------------
            ViewContent vpt1 = new ViewContent();
            vpt1.primaryTable = "T_ProductTypes";
            vpt1.viewName = "VT_ProductTypes_" + ((int)SitePublicEnum.DeviceDataType.PC数据).ToString();
            vpt1.sqlCommand = navview.ViewSQL(SitePublicEnum.DeviceDataType.PC数据, 18);
            result.Add(vpt1);

            ViewContent vpt2 = new ViewContent();
            vpt2.primaryTable = "T_ProductTypes";
            vpt2.viewName = "VT_ProductTypes_" + ((int)SitePublicEnum.DeviceDataType.手机数据).ToString();
            vpt2.sqlCommand = navview.ViewSQL(SitePublicEnum.DeviceDataType.手机数据, 18);
            result.Add(vpt2);

            ViewContent vpt3 = new ViewContent();
            vpt3.primaryTable = "T_ProductTypes";
            vpt3.viewName = "VT_ProductTypes_" + ((int)SitePublicEnum.DeviceDataType.微信数据).ToString();
            vpt3.sqlCommand = navview.ViewSQL(SitePublicEnum.DeviceDataType.微信数据, 18);
            result.Add(vpt3);

            ViewContent vpt4 = new ViewContent();
            vpt4.primaryTable = "T_ProductTypes";
            vpt4.viewName = "VT_ProductTypes_" + ((int)SitePublicEnum.DeviceDataType.APP数据).ToString();
            vpt4.sqlCommand = navview.ViewSQL(SitePublicEnum.DeviceDataType.APP数据, 18);
            result.Add(vpt4);
            //--------------------
            ViewContent type_advisory1 = new ViewContent();
            type_advisory1.primaryTable = "T_AdvisoryTypes";
            type_advisory1.viewName = "VT_AdvisoryTypes_" + ((int)SitePublicEnum.DeviceDataType.PC数据).ToString();
            type_advisory1.sqlCommand = navview.ViewSQL(SitePublicEnum.DeviceDataType.PC数据, 3);
            result.Add(type_advisory1);

            ViewContent type_advisory2 = new ViewContent();
            type_advisory2.primaryTable = "T_AdvisoryTypes";
            type_advisory2.viewName = "VT_AdvisoryTypes_" + ((int)SitePublicEnum.DeviceDataType.手机数据).ToString();
            type_advisory2.sqlCommand = navview.ViewSQL(SitePublicEnum.DeviceDataType.手机数据, 3);
            result.Add(type_advisory2);

            ViewContent type_advisory3 = new ViewContent();
            type_advisory3.primaryTable = "T_AdvisoryTypes";
            type_advisory3.viewName = "VT_AdvisoryTypes_" + ((int)SitePublicEnum.DeviceDataType.微信数据).ToString();
            type_advisory3.sqlCommand = navview.ViewSQL(SitePublicEnum.DeviceDataType.微信数据, 3);
            result.Add(type_advisory3);

            ViewContent type_advisory4 = new ViewContent();
            type_advisory4.primaryTable = "T_AdvisoryTypes";
            type_advisory4.viewName = "VT_AdvisoryTypes_" + ((int)SitePublicEnum.DeviceDataType.APP数据).ToString();
            type_advisory4.sqlCommand = navview.ViewSQL(SitePublicEnum.DeviceDataType.APP数据, 3);
            result.Add(type_advisory4);
            //--------------------
            ViewContent type_file1 = new ViewContent();
            type_file1.primaryTable = "T_FileTypes";
            type_file1.viewName = "VT_FileTypes_" + ((int)SitePublicEnum.DeviceDataType.PC数据).ToString();
            type_file1.sqlCommand = navview.ViewSQL(SitePublicEnum.DeviceDataType.PC数据, 6);
            result.Add(type_file1);

            ViewContent type_file2 = new ViewContent();
            type_file2.primaryTable = "T_FileTypes";
            type_file2.viewName = "VT_FileTypes_" + ((int)SitePublicEnum.DeviceDataType.手机数据).ToString();
            type_file2.sqlCommand = navview.ViewSQL(SitePublicEnum.DeviceDataType.手机数据, 6);
            result.Add(type_file2);

            ViewContent type_file3 = new ViewContent();
            type_file3.primaryTable = "T_FileTypes";
            type_file3.viewName = "VT_FileTypes_" + ((int)SitePublicEnum.DeviceDataType.微信数据).ToString();
            type_file3.sqlCommand = navview.ViewSQL(SitePublicEnum.DeviceDataType.微信数据, 6);
            result.Add(type_file3);

            ViewContent type_file4 = new ViewContent();
            type_file4.primaryTable = "T_FileTypes";
            type_file4.viewName = "VT_FileTypes_" + ((int)SitePublicEnum.DeviceDataType.APP数据).ToString();
            type_file4.sqlCommand = navview.ViewSQL(SitePublicEnum.DeviceDataType.APP数据, 6);
            result.Add(type_file4);
            //--------------------
            ViewContent type_job1 = new ViewContent();
            type_job1.primaryTable = "T_JobTypes";
            type_job1.viewName = "VT_JobTypes_" + ((int)SitePublicEnum.DeviceDataType.PC数据).ToString();
            type_job1.sqlCommand = navview.ViewSQL(SitePublicEnum.DeviceDataType.PC数据, 28);
            result.Add(type_job1);

            ViewContent type_job2 = new ViewContent();
            type_job2.primaryTable = "T_JobTypes";
            type_job2.viewName = "VT_JobTypes_" + ((int)SitePublicEnum.DeviceDataType.手机数据).ToString();
            type_job2.sqlCommand = navview.ViewSQL(SitePublicEnum.DeviceDataType.手机数据, 28);
            result.Add(type_job2);

            ViewContent type_job3 = new ViewContent();
            type_job3.primaryTable = "T_JobTypes";
            type_job3.viewName = "VT_JobTypes_" + ((int)SitePublicEnum.DeviceDataType.微信数据).ToString();
            type_job3.sqlCommand = navview.ViewSQL(SitePublicEnum.DeviceDataType.微信数据, 28);
            result.Add(type_job3);

            ViewContent type_job4 = new ViewContent();
            type_job4.primaryTable = "T_JobTypes";
            type_job4.viewName = "VT_JobTypes_" + ((int)SitePublicEnum.DeviceDataType.APP数据).ToString();
            type_job4.sqlCommand = navview.ViewSQL(SitePublicEnum.DeviceDataType.APP数据, 28);
            result.Add(type_job4);
            //--------------------
            ViewContent type_link1 = new ViewContent();
            type_link1.primaryTable = "T_LinkTypes";
            type_link1.viewName = "VT_LinkTypes_" + ((int)SitePublicEnum.DeviceDataType.PC数据).ToString();
            type_link1.sqlCommand = navview.ViewSQL(SitePublicEnum.DeviceDataType.PC数据, 29);
            result.Add(type_link1);

            ViewContent type_link2 = new ViewContent();
            type_link2.primaryTable = "T_LinkTypes";
            type_link2.viewName = "VT_LinkTypes_" + ((int)SitePublicEnum.DeviceDataType.手机数据).ToString();
            type_link2.sqlCommand = navview.ViewSQL(SitePublicEnum.DeviceDataType.手机数据, 29);
            result.Add(type_link2);

            ViewContent type_link3 = new ViewContent();
            type_link3.primaryTable = "T_LinkTypes";
            type_link3.viewName = "VT_LinkTypes_" + ((int)SitePublicEnum.DeviceDataType.微信数据).ToString();
            type_link3.sqlCommand = navview.ViewSQL(SitePublicEnum.DeviceDataType.微信数据, 29);
            result.Add(type_link3);

            ViewContent type_link4 = new ViewContent();
            type_link4.primaryTable = "T_LinkTypes";
            type_link4.viewName = "VT_LinkTypes_" + ((int)SitePublicEnum.DeviceDataType.APP数据).ToString();
            type_link4.sqlCommand = navview.ViewSQL(SitePublicEnum.DeviceDataType.APP数据, 29);
            result.Add(type_link4);
            //--------------------
            ViewContent type_news1 = new ViewContent();
            type_news1.primaryTable = "T_NewsTypes";
            type_news1.viewName = "VT_NewsTypes_" + ((int)SitePublicEnum.DeviceDataType.PC数据).ToString();
            type_news1.sqlCommand = navview.ViewSQL(SitePublicEnum.DeviceDataType.PC数据, 12);
            result.Add(type_news1);

            ViewContent type_news2 = new ViewContent();
            type_news2.primaryTable = "T_NewsTypes";
            type_news2.viewName = "VT_NewsTypes_" + ((int)SitePublicEnum.DeviceDataType.手机数据).ToString();
            type_news2.sqlCommand = navview.ViewSQL(SitePublicEnum.DeviceDataType.手机数据, 12);
            result.Add(type_news2);

            ViewContent type_news3 = new ViewContent();
            type_news3.primaryTable = "T_NewsTypes";
            type_news3.viewName = "VT_NewsTypes_" + ((int)SitePublicEnum.DeviceDataType.微信数据).ToString();
            type_news3.sqlCommand = navview.ViewSQL(SitePublicEnum.DeviceDataType.微信数据, 12);
            result.Add(type_news3);

            ViewContent type_news4 = new ViewContent();
            type_news4.primaryTable = "T_NewsTypes";
            type_news4.viewName = "VT_NewsTypes_" + ((int)SitePublicEnum.DeviceDataType.APP数据).ToString();
            type_news4.sqlCommand = navview.ViewSQL(SitePublicEnum.DeviceDataType.APP数据, 12);
            result.Add(type_news4);
            //--------------------
            ViewContent type_ord1 = new ViewContent();
            type_ord1.primaryTable = "T_OrderTypes";
            type_ord1.viewName = "VT_OrderTypes_" + ((int)SitePublicEnum.DeviceDataType.PC数据).ToString();
            type_ord1.sqlCommand = navview.ViewSQL(SitePublicEnum.DeviceDataType.PC数据, 30);
            result.Add(type_ord1);

            ViewContent type_ord2 = new ViewContent();
            type_ord2.primaryTable = "T_OrderTypes";
            type_ord2.viewName = "VT_OrderTypes_" + ((int)SitePublicEnum.DeviceDataType.手机数据).ToString();
            type_ord2.sqlCommand = navview.ViewSQL(SitePublicEnum.DeviceDataType.手机数据, 30);
            result.Add(type_ord2);

            ViewContent type_ord3 = new ViewContent();
            type_ord3.primaryTable = "T_OrderTypes";
            type_ord3.viewName = "VT_OrderTypes_" + ((int)SitePublicEnum.DeviceDataType.微信数据).ToString();
            type_ord3.sqlCommand = navview.ViewSQL(SitePublicEnum.DeviceDataType.微信数据, 30);
            result.Add(type_ord3);

            ViewContent type_ord4 = new ViewContent();
            type_ord4.primaryTable = "T_OrderTypes";
            type_ord4.viewName = "VT_OrderTypes_" + ((int)SitePublicEnum.DeviceDataType.APP数据).ToString();
            type_ord4.sqlCommand = navview.ViewSQL(SitePublicEnum.DeviceDataType.APP数据, 30);
            result.Add(type_ord4);
            //--------------------
            ViewContent type_news5 = new ViewContent();
            type_news5.primaryTable = "T_NewsTypes";
            type_news5.viewName = "VT_NewsTypes_" + ((int)SitePublicEnum.DeviceDataType.PC数据).ToString();
            type_news5.sqlCommand = navview.ViewSQL(SitePublicEnum.DeviceDataType.PC数据, 12);
            result.Add(type_news5);

            ViewContent type_news6 = new ViewContent();
            type_news6.primaryTable = "T_NewsTypes";
            type_news6.viewName = "VT_NewsTypes_" + ((int)SitePublicEnum.DeviceDataType.手机数据).ToString();
            type_news6.sqlCommand = navview.ViewSQL(SitePublicEnum.DeviceDataType.手机数据, 12);
            result.Add(type_news6);

            ViewContent type_news7 = new ViewContent();
            type_news7.primaryTable = "T_NewsTypes";
            type_news7.viewName = "VT_NewsTypes_" + ((int)SitePublicEnum.DeviceDataType.微信数据).ToString();
            type_news7.sqlCommand = navview.ViewSQL(SitePublicEnum.DeviceDataType.微信数据, 12);
            result.Add(type_news5);

            ViewContent type_news8 = new ViewContent();
            type_news8.primaryTable = "T_NewsTypes";
            type_news8.viewName = "VT_NewsTypes_" + ((int)SitePublicEnum.DeviceDataType.APP数据).ToString();
            type_news8.sqlCommand = navview.ViewSQL(SitePublicEnum.DeviceDataType.APP数据, 12);
            result.Add(type_news8);
            //--------------------
            ViewContent vj1m1t = new ViewContent();
            vj1m1t.primaryTable = "T_QuestionnaireTypes";
            vj1m1t.viewName = "VT_QuestionnaireTypes_" + ((int)SitePublicEnum.DeviceDataType.PC数据).ToString();
            vj1m1t.sqlCommand = navview.ViewSQL(SitePublicEnum.DeviceDataType.PC数据, 58);
            result.Add(vj1m1t);

            ViewContent vj1m2t = new ViewContent();
            vj1m2t.primaryTable = "T_QuestionnaireTypes";
            vj1m2t.viewName = "VT_QuestionnaireTypes_" + ((int)SitePublicEnum.DeviceDataType.手机数据).ToString();
            vj1m2t.sqlCommand = navview.ViewSQL(SitePublicEnum.DeviceDataType.手机数据, 58);
            result.Add(vj1m2t);

            ViewContent vj1m3t = new ViewContent();
            vj1m3t.primaryTable = "T_QuestionnaireTypes";
            vj1m3t.viewName = "VT_QuestionnaireTypes_" + ((int)SitePublicEnum.DeviceDataType.微信数据).ToString();
            vj1m3t.sqlCommand = navview.ViewSQL(SitePublicEnum.DeviceDataType.微信数据, 58);
            result.Add(vj1m3t);

            ViewContent vj1m4t = new ViewContent();
            vj1m4t.primaryTable = "T_QuestionnaireTypes";
            vj1m4t.viewName = "VT_QuestionnaireTypes_" + ((int)SitePublicEnum.DeviceDataType.APP数据).ToString();
            vj1m4t.sqlCommand = navview.ViewSQL(SitePublicEnum.DeviceDataType.APP数据, 58);
            result.Add(vj1m4t);
            //--------------------
            ViewContent vjm1t = new ViewContent();
            vjm1t.primaryTable = "T_ResumeTypes";
            vjm1t.viewName = "VT_ResumeTypes_" + ((int)SitePublicEnum.DeviceDataType.PC数据).ToString();
            vjm1t.sqlCommand = navview.ViewSQL(SitePublicEnum.DeviceDataType.PC数据, 27);
            result.Add(vjm1t);

            ViewContent vjm2t = new ViewContent();
            vjm2t.primaryTable = "T_ResumeTypes";
            vjm2t.viewName = "VT_ResumeTypes_" + ((int)SitePublicEnum.DeviceDataType.手机数据).ToString();
            vjm2t.sqlCommand = navview.ViewSQL(SitePublicEnum.DeviceDataType.手机数据, 27);
            result.Add(vjm2t);

            ViewContent vjm3t = new ViewContent();
            vjm3t.primaryTable = "T_ResumeTypes";
            vjm3t.viewName = "VT_ResumeTypes_" + ((int)SitePublicEnum.DeviceDataType.微信数据).ToString();
            vjm3t.sqlCommand = navview.ViewSQL(SitePublicEnum.DeviceDataType.微信数据, 27);
            result.Add(vjm3t);

            ViewContent vjm4t = new ViewContent();
            vjm4t.primaryTable = "T_ResumeTypes";
            vjm4t.viewName = "VT_ResumeTypes_" + ((int)SitePublicEnum.DeviceDataType.APP数据).ToString();
            vjm4t.sqlCommand = navview.ViewSQL(SitePublicEnum.DeviceDataType.APP数据, 27);
            result.Add(vjm4t);
            //--------------------
            ViewContent type_vir1 = new ViewContent();
            // These entries set no primaryTable, so it stays null. The outer Refresh reaches them
            // only when called with null, while full rebuilds, deletions and OutSQL include them.
            type_vir1.viewName = "VT_VirtualTypes_" + ((int)SitePublicEnum.DeviceDataType.PC数据).ToString();
            type_vir1.sqlCommand = navview.ViewSQL(SitePublicEnum.DeviceDataType.PC数据, 72);
            result.Add(type_vir1);

            ViewContent type_vir2 = new ViewContent();
            type_vir2.viewName = "VT_VirtualTypes_" + ((int)SitePublicEnum.DeviceDataType.手机数据).ToString();
            type_vir2.sqlCommand = navview.ViewSQL(SitePublicEnum.DeviceDataType.手机数据, 72);
            result.Add(type_vir2);

            ViewContent type_vir3 = new ViewContent();
            type_vir3.viewName = "VT_VirtualTypes_" + ((int)SitePublicEnum.DeviceDataType.微信数据).ToString();
            type_vir3.sqlCommand = navview.ViewSQL(SitePublicEnum.DeviceDataType.微信数据, 72);
            result.Add(type_vir3);

            ViewContent type_vir4 = new ViewContent();
            type_vir4.viewName = "VT_VirtualTypes_" + ((int)SitePublicEnum.DeviceDataType.APP数据).ToString();
            type_vir4.sqlCommand = navview.ViewSQL(SitePublicEnum.DeviceDataType.APP数据, 72);
            result.Add(type_vir4);
            //--------------------
            ViewContent vn1t = new ViewContent();
            // The navigation views follow the same four-device pattern, with code 8 for each
            // device type.
            vn1t.primaryTable = "T_Navigates";
            vn1t.viewName = "VT_Navigates_" + ((int)SitePublicEnum.DeviceDataType.PC数据).ToString();
            vn1t.sqlCommand = navview.ViewSQL(SitePublicEnum.DeviceDataType.PC数据, 8);
            result.Add(vn1t);

            ViewContent vn2t = new ViewContent();
            vn2t.primaryTable = "T_Navigates";
            vn2t.viewName = "VT_Navigates_" + ((int)SitePublicEnum.DeviceDataType.手机数据).ToString();
            vn2t.sqlCommand = navview.ViewSQL(SitePublicEnum.DeviceDataType.手机数据, 8);
            result.Add(vn2t);

            ViewContent vn3t = new ViewContent();
            vn3t.primaryTable = "T_Navigates";
            vn3t.viewName = "VT_Navigates_" + ((int)SitePublicEnum.DeviceDataType.微信数据).ToString();
            vn3t.sqlCommand = navview.ViewSQL(SitePublicEnum.DeviceDataType.微信数据, 8);
            result.Add(vn3t);

            ViewContent vn4t = new ViewContent();
            vn4t.primaryTable = "T_Navigates";
            vn4t.viewName = "VT_Navigates_" + ((int)SitePublicEnum.DeviceDataType.APP数据).ToString();
            vn4t.sqlCommand = navview.ViewSQL(SitePublicEnum.DeviceDataType.APP数据, 8);
            result.Add(vn4t);


            //-------------物流模块-----------------------
            ViewContent F8_CarriageCost = new ViewContent();
            F8_CarriageCost.primaryTable = "F8_CarriageCost";
            F8_CarriageCost.viewName = "VF8_CarriageCost_1";
            // VF8_CarriageCost_1 keeps a cost row when its ProvinceId is above 0, or when it is
            // its carriage company's only row. For example, a company with rows at ProvinceId -1
            // and 5 keeps only the 5 row, and a company whose single row has ProvinceId -1 keeps
            // that row.
            F8_CarriageCost.sqlCommand = @"
                        select * 
                        from F8_CarriageCost a 
                        where a.ProvinceId>0 or (
                            select count(*) 
                            from F8_CarriageCost b 
                            where b.CarriageCompanyId=a.CarriageCompanyId)=1
            ";
            result.Add(F8_CarriageCost);

            ViewContent F8_CarriageCost2 = new ViewContent();
            F8_CarriageCost2.primaryTable = "F8_CarriageCost";
            // This view selects from VF8_CarriageCost_1, so that view must exist first. Its entry
            // sits earlier in the list, which makes it created before this one and dropped after
            // it.
            F8_CarriageCost2.viewName = "VF8_CarriageCost";
            // For CostType 1, CostMoney comes from the company's country-level row, where
            // ProvinceId, CityId and AreaId are all -1, and that subquery must return at most one
            // row. For CostType 2, it is the row's own Money. Any other CostType leaves
            // CostTypeName and CostMoney null, and the left joins keep rows whose company, way or
            // region lookup finds no match, with null names.
            F8_CarriageCost2.sqlCommand = @"
                    select 
                        a.*,
                        F8_CarriageCompany.Name as CarriageCompanyName,
                        F8_CarriageCompany.CostType as CostType,
                        F8_CarriageWay.Name as CarriageWayName,
                        case when F8_CarriageCompany.CostType=1 then '一口价' 
                            when F8_CarriageCompany.CostType=2 then '区域定价' end as CostTypeName,
                        case when F8_CarriageCompany.CostType=1 then 
                                (select Money 
                                from F8_CarriageCost 
                                where CarriageCompanyId=F8_CarriageCompany.Id and CountryId=T_System_Country.Id and ProvinceId=-1 and CityId=-1 and AreaId=-1)
                            when F8_CarriageCompany.CostType=2 then a.Money end as CostMoney,
                        T_System_Country.Name as CountryName,
                        T_System_Citys.Name as CityName,
                        T_System_Areas.Name as AreaName,
                        T_System_Provinces.Name as ProvinceName
                    from VF8_CarriageCost_1 as a
                    left outer join F8_CarriageCompany on a.CarriageCompanyId=F8_CarriageCompany.Id
                    left outer join F8_CarriageWay on F8_CarriageWay.Id=F8_CarriageCompany.CarriageWayId
                    left OUTER join T_System_Country on a.CountryId=T_System_Country.Id
                    left outer join T_System_Citys on a.CityId=T_System_Citys.Id
                    left outer join T_System_Areas on a.AreaId=T_System_Areas.Id
                    left outer join T_System_Provinces on a.ProvinceId=T_System_Provinces.Id
            ";
            result.Add(F8_CarriageCost2);
            //-------------银行列表-----------------------
            ViewContent F8_Banks = new ViewContent();
            F8_Banks.primaryTable = "F8_Banks";
            F8_Banks.viewName = "VF8_Banks";
            // StatusName gives the paused label for Status 0 and the enabled label for 1, and it
            // is null for any other value.
            F8_Banks.sqlCommand = @"
                    select 
                        *,
                        case when Status=0 then '暂停' when Status=1 then '启用' end as StatusName 
                    from F8_Banks
            ";
            result.Add(F8_Banks);


            //------微信用户管理---------------
            ViewContent WXUsers = new ViewContent();
            WXUsers.primaryTable = "T_WXUsers";
            WXUsers.viewName = "VT_WXUsers";
            // SexName maps 0, 1 and 2 to unknown, male and female labels and is null otherwise.
            // The left joins give null region names when an id has no matching row.
            WXUsers.sqlCommand = @"
                    select 
                        a.*, 
                        case when a.Sex=0 then '未知' when a.Sex=1 then '男' when a.Sex=2 then '女' end as SexName,
                        T_System_Country.Name as CountryName,
                        T_System_Provinces.Name as ProvincesName,
                        T_System_Citys.Name as CityName 
                    FROM T_WXUsers as a 
                    left outer join T_System_Country on a.CountryId=T_System_Country.Id 
                    left outer join T_System_Provinces on a.ProvinceId=T_System_Provinces.Id 
                    left outer join T_System_Citys on a.CityId=T_System_Citys.Id 
                    ";
            result.Add(WXUsers);


            //-----微信素材---------------
            ViewContent WXMaterial = new ViewContent();
            WXMaterial.primaryTable = "T_WXMaterial";
            WXMaterial.viewName = "VT_WXMaterial";
            // The left join keeps materials without a thumbnail, with ThumbnailName null. A
            // ThumbnailId that matched several T_WXThumbnail rows would repeat the material once
            // per match.
            WXMaterial.sqlCommand = @"
                select 
	                a.*,
	                b.FileName as ThumbnailName
                from T_WXMaterial as a
                left join T_WXThumbnail as b on a.ThumbnailId = b.Id
                    ";
            result.Add(WXMaterial);
            // Each call returns a new list, so callers own it. Building the list calls
            // NavigateView again for every generated entry.
            return result;

        }
    }
}
