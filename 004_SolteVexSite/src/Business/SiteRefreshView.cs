/*
 * Builds a fixed list of database view definitions and drops and recreates those views on demand.
 * Most entries are generated, one per content or category table and per device type; a few are
 * hand-written shipping-cost, bank and WeChat views. InitViews produces the list of ViewContent
 * entries, each holding a primary table, a view name and a CREATE body. Each instance keeps one
 * list from construction for Refresh, DeleteAllViews and OutSQL, while CreateAllViews and
 * RefreshAllViews build a fresh list on every call. Refresh, RefreshAllViews and the delete
 * methods go through the Factory/FactoryTranscation layer, whereas CreateAllViews opens its own
 * MySQL or SQL Server connection. List order matters throughout, because VF8_CarriageCost selects
 * from VF8_CarriageCost_1.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using SolteVex.Site.Business.Navigate.Update;
using Shove.DatabaseFactory;
using MySql.Data.MySqlClient;
using System.Data.SqlClient;

namespace SolteVex.Site.Business
{
    /// <summary>
    /// 衍生数据库视图的更新
    /// </summary>
    public class SiteRefreshView
    {
        /// <summary>
        /// 菜单类别 (a guess: CheckServer.aspx passes it where RefreshAllViews takes the site version)
        /// </summary>
        public enum ConstMenuType
        {
            Article = 1
        }

        /// <summary>
        /// RefreshAllViews compares this against the caller's version. With currentSiteVersion 104
        /// the test 105 &lt;= 104 is false for each entry, so nothing is touched and true comes
        /// back; with 105 or above every entry is refreshed.
        /// </summary>
        private const int siteVersion = 105;

        /// <summary>
        /// Refresh, DeleteAllViews and DeleteView pass this unchanged to
        /// FactoryTranscation.OpenConnection. The parameterless constructor leaves it null.
        /// </summary>
        private Factory _factory = null;
        /// <summary>
        /// Forwarded as the isOpenTrans argument of each ViewContent call and of DeleteView's open
        /// and close calls. It stays false unless the two-argument constructor sets it.
        /// </summary>
        private bool _isOpenTrans = false;

        /// <summary>
        /// Refresh, DeleteAllViews and OutSQL walk this list. Both constructors overwrite the
        /// initial empty list with InitViews' result, so it carries the view SQL as NavigateView
        /// produced it at construction time.
        /// </summary>
        List<ViewContent> _views = new List<ViewContent>();

        /// <summary>
        /// Builds the list from the configured provider and leaves _factory null and _isOpenTrans
        /// false. Every later database call from this instance therefore hands a null factory to
        /// FactoryTranscation.OpenConnection.
        /// </summary>
        public SiteRefreshView()
        {
            string erMsg = string.Empty;
            string dataProver = SitePublicFunction.GetDataProvider(out erMsg);
            _views = InitViews(dataProver);
        }

        /// <summary>
        /// Lets a caller supply the Factory and the isOpenTrans flag. Every later Refresh,
        /// DeleteAllViews and DeleteView call on this instance forwards both to FactoryTranscation.
        /// </summary>
        public SiteRefreshView(Factory factory, bool isOpenTrans)
        {
            this._factory = factory;
            this._isOpenTrans = isOpenTrans;

            string erMsg = string.Empty;
            string dataProver = SitePublicFunction.GetDataProvider(out erMsg);
            _views = InitViews(dataProver);
        }

        /// <summary>
        /// 刷新视图
        /// </summary>
        /// <param name="primaryTable"></param>
        /// <param name="erMsg"></param>
        /// <returns></returns>
        public bool Refresh(string primaryTable, out string erMsg)
        {
            // erMsg starts empty, so a primary table that no entry matches returns true with an
            // empty message and runs no SQL.
            erMsg = string.Empty;

            // Entries match by exact, case-sensitive comparison on primaryTable, and several can
            // match. For example, "T_Products" selects the four VT_Products_ views and then the
            // four VT_MProducts_ views, in list order. The loop stops at the first failed refresh,
            // leaving later matches as they were, and erMsg holds that failure's text. Passing
            // "F8_CarriageCost" rebuilds VF8_CarriageCost_1 before VF8_CarriageCost, which is the
            // order the second view's FROM clause needs.
            foreach (ViewContent view in _views)
                if ((view != null) && (view.primaryTable == primaryTable))
                    if (!view.Refresh(this._factory, this._isOpenTrans, out erMsg))
                        return false;

            return true;
        }

        /// <summary>
        /// 重新创建所有视图
        /// </summary>
        /// <param name="dataProver">数据库类型 mssql/mysql</param>
        /// <param name="connecting">连接字符串</param>
        /// <param name="erMsg"></param>
        /// <returns></returns>
        public bool CreateAllViews(string dataProver, string connecting, out string erMsg)
        {
            erMsg = string.Empty;
            // Lowercasing lets "MySQL" or "MSSQL" pass the checks below. A null dataProver throws
            // here, before any connection is made.
            dataProver = dataProver.ToLower();

            // Builds a new list instead of using _views. The method therefore works from any
            // instance, against the connection string given rather than the site's configured
            // database.
            List<ViewContent> views = InitViews(dataProver);

            System.Data.IDbConnection conn = null;
            // Only the two provider names are accepted. Any other value returns false with the
            // unsupported-database message and opens nothing.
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

            // One connection is opened and used for every view in list order, so VF8_CarriageCost
            // finds VF8_CarriageCost_1 already created. An exception from Open is not caught here
            // and reaches the caller.
            conn.Open();
            foreach (ViewContent view in views)
            {
                if (view == null)
                    continue;

                string commandText = view.sqlCommand;

                // An entry with an empty name or an empty body ends the whole run with false.
                // Views earlier in the list stay created.
                if (string.IsNullOrEmpty(view.viewName))
                {
                    erMsg = "视图名称为空";
                    return false;
                }
                if (string.IsNullOrEmpty(commandText))
                {
                    erMsg = "命令为空";
                    return false;
                }
                // MySQL does not take SQL Server bracket quoting by default, so every "[" and "]"
                // becomes a backtick; for example "[Name]" turns into "`Name`". SQL Server text is
                // sent as written.
                if (dataProver.ToLower() == "mysql")
                {
                    commandText = commandText.Replace("[", "`").Replace("]", "`");
                }

                System.Data.IDbCommand command = conn.CreateCommand();
                try
                {
                    // Any drop error is swallowed, including the view not existing yet, so
                    // creation on a fresh database goes ahead.
                    command.CommandText = "DROP VIEW " + view.viewName;
                    command.ExecuteNonQuery();
                }
                catch { }
                try
                {
                    // A new command object is taken for the CREATE. On failure the connection is
                    // closed, the full exception is logged and false is returned. Views already
                    // processed stay in place and later ones are not attempted.
                    command = conn.CreateCommand();
                    command.CommandText = "CREATE VIEW " + view.viewName + " AS " + commandText;
                    command.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    conn.Close();
                    erMsg = ex.ToString();
                    SitePublicFunction.RecordError(ex);
                    return false;
                }
            }
            // Reached only when every entry has been created.
            conn.Close();
            return true;
        }

        /// <summary>
        /// 删除所有视图。
        /// </summary>
        /// <param name="erMsg"></param>
        /// <returns></returns>
        public bool DeleteAllViews(out string erMsg)
        {
            erMsg = string.Empty;

            // Walks the list backwards so that views built on other views are dropped first;
            // VF8_CarriageCost sits later in the list, so it goes before VF8_CarriageCost_1. The
            // first failed Delete ends the method with false and leaves the earlier-listed views
            // in place.
            for (int i = _views.Count - 1; i >= 0; i--)
                if (!_views[i].Delete(this._factory, this._isOpenTrans, out erMsg))
                    return false;

            //删除遗下的视图。
            ViewContent view = new ViewContent();

            view.primaryTable = "";
            // InitViews only builds names of the form VT_ProductTypes_ plus a device number, never
            // this unsuffixed one. Delete counts a missing view as success, so this step passes on
            // databases that never had it.
            view.viewName = "VT_ProductTypes";
            if (!view.Delete(this._factory, this._isOpenTrans, out erMsg))
                return false;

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
            erMsg = string.Empty;

            // Both checks run before any connection is opened, and each returns false with its own
            // message.
            if (string.IsNullOrEmpty(viewName))
            {
                erMsg = "视图名称为空";
                return false;
            }

            // Only ASCII letters, digits, underscores and dots are allowed. "dbo.VT_News_1"
            // passes, while "VT News" or "a;b" is rejected as invalid.
            if (!System.Text.RegularExpressions.Regex.IsMatch(viewName, "^[A-Za-z0-9_.]+$"))
            {
                erMsg = "视图名称无效";
                return false;
            }

            // Unlike the ViewContent methods, this opens with the instance's own isOpenTrans flag
            // rather than false. The same flag is also the fourth CloseConnection argument below.
            Factory factory = FactoryTranscation.OpenConnection(this._factory, this._isOpenTrans);

            // The catch clauses are tried in order: SQL Server exceptions, then MySQL exceptions,
            // then anything else. In each, the provider's "view does not exist" signal counts as
            // success and falls through to the normal close. Any other error triggers one more
            // DROP attempt.
            try
            {
                factory.ExecuteNonQuery("DROP VIEW " + viewName);
            }
            catch (System.Data.SqlClient.SqlException ex1)
            {
                // SQL Server raises error 3701 when the object to drop does not exist or cannot be
                // seen, so only other errors are retried.
                if (ex1.Number != 3701)
                {
                    try
                    {
                        // If this second attempt succeeds, the method still reaches the normal
                        // close and returns true. If it throws, the error is logged twice (a short
                        // message, then the full exception), the connection is closed with the
                        // error flag, and erMsg gets the exception message.
                        factory.ExecuteNonQuery("DROP VIEW " + viewName);
                    }
                    catch (System.Data.SqlClient.SqlException ex)
                    {
                        SitePublicFunction.RecordMsg("删除视图失败:" + viewName + ",原因:" + ex.Message);

                        FactoryTranscation.CloseConnection(factory, this._isOpenTrans, true, this._isOpenTrans);

                        erMsg = ex.Message;

                        SitePublicFunction.RecordError(ex);

                        return false;
                    }
                }
            }
            catch (MySqlException ex1)
            {
                // MySQL reports error 1051 for an unknown table. The retry pattern is the same as
                // in the SQL Server branch.
                if (ex1.Number != 1051)//不存在表
                {
                    try
                    {
                        factory.ExecuteNonQuery("DROP VIEW " + viewName);
                    }
                    catch (MySqlException ex)
                    {
                        SitePublicFunction.RecordMsg("删除视图失败:" + viewName + ",原因:" + ex.Message);

                        FactoryTranscation.CloseConnection(factory, this._isOpenTrans, true, this._isOpenTrans);

                        erMsg = ex.Message;

                        SitePublicFunction.RecordError(ex);

                        return false;
                    }
                }
            }
            catch (Exception ex1)
            {
                // Other providers are recognised by text: an exception whose string form contains
                // "no such view" counts as the view already being gone.
                if (!ex1.ToString().Contains("no such view"))//不存在表
                {
                    try
                    {
                        factory.ExecuteNonQuery("DROP VIEW " + viewName);
                    }
                    catch (Exception ex)
                    {
                        SitePublicFunction.RecordMsg("删除视图失败:" + viewName);

                        FactoryTranscation.CloseConnection(factory, this._isOpenTrans, true, this._isOpenTrans);

                        // This branch puts the whole exception text into erMsg, not just Message
                        // as the two branches above do.
                        erMsg = ex.ToString();

                        SitePublicFunction.RecordError(ex);

                        return false;
                    }
                }
            }

            // The success close passes false as the third argument, where every failure path
            // passes true.
            FactoryTranscation.CloseConnection(factory, this._isOpenTrans, false, this._isOpenTrans);

            return true;
        }

        /// <summary>
        /// 输出所有视图SQL
        /// </summary>
        /// <returns></returns>
        public string OutSQL()
        {
            // Produces a script of CREATE statements only, one per entry, each ending in ";\r\n",
            // for example "CREATE VIEW VF8_Banks AS ...;". Entries with an empty name or body are
            // skipped silently. No DROP is emitted and no bracket conversion is applied, so the
            // statements match what CreateAllViews sends to SQL Server.
            StringBuilder stringBuilder = new StringBuilder();
            foreach (ViewContent view in _views)
                if (view != null)
                    if ((!string.IsNullOrEmpty(view.sqlCommand)) && (!string.IsNullOrEmpty(view.viewName)))
                        stringBuilder.Append("CREATE VIEW " + view.viewName + " AS " + view.sqlCommand + ";\r\n");
            // Returns an empty string when no entry qualifies.
            return stringBuilder.ToString();
        }

        /// <summary>
        /// 重新创建所有视图(为了兼容老系统视图才有了此方法)
        /// </summary>
        /// <param name="currentSiteVersion">系统版本</param>
        /// <param name="erMsg"></param>
        /// <returns></returns>
        public static bool RefreshAllViews(int currentSiteVersion, out string erMsg)
        {
            erMsg = string.Empty;

            // Every call pauses 100 ms before doing any work.
            System.Threading.Thread.Sleep(100);
            // Being static, this reads the global provider setting and builds a fresh list; it
            // does not use any instance's _views.
            List<ViewContent> views = InitViews(SitePublicValue.DataProvider);

            // One DBFactory serves the whole run. Its Factory is handed to every refresh with
            // isOpenTrans true.
            SolteVex.Site.Service.Base.DBFactory db = SolteVex.Site.Service.Base.DBFactory.Create(true);
            try
            {
                // The version test does not depend on the entry, so it passes for every view or
                // for none.
                foreach (ViewContent view in views)
                    if (view != null)
                        if (siteVersion <= currentSiteVersion)
                            if (!view.Refresh(db.Factory, true, out erMsg))
                            {
                                // Stops at the first failed refresh. erMsg then holds that view's
                                // error, and views later in the list are not refreshed.
                                db.CloseFactory(true);
                                return false;
                            }
            }
            catch (Exception ex)
            {
                // An exception escaping a refresh is logged through RuntimeLog and the method
                // returns false. erMsg is left empty in that case, because each completed refresh
                // resets it on success.
                db.CloseFactory(true);
                SolteVex.Site.Log.RuntimeLog.Write.Error("刷新视图失败", ex);
                return false;
            }
            // Every view uses the same db.Factory, and the factory is closed after the whole
            // list has been processed or as soon as one refresh fails.
            db.CloseFactory(false);
            return true;
        }

        /// <summary>
        /// 初始化所有视图
        /// </summary>
        /// <param name="databaseType">数据库类型，用于自动进行字段栏处理</param>
        /// <returns></returns>
        private static List<ViewContent> InitViews(string databaseType)
        {
            // The order of this list is the order every loop sees: creation, refresh, SQL output
            // and, reversed, deletion.
            List<ViewContent> views = new List<ViewContent>();

            // One NavigateView supplies the SELECT body for each generated entry. The body depends
            // on the device type and the content-type code passed in.
            NavigateView navigateView = NavigateView.Create();

            // The same pattern repeats for each content table. There are four entries, one per
            // device type (PC数据, 手机数据, 微信数据, APP数据), each named by the table stem plus the device
            // enum's integer value. Renumbering that enum therefore renames the views in the
            // database.
            ViewContent viewNavigateProductsPC = new ViewContent();
            viewNavigateProductsPC.primaryTable = "T_Products";
            viewNavigateProductsPC.viewName = "VT_Products_" + (int)SitePublicEnum.DeviceDataType.PC数据;
            // The content-type enum is cast to long for ViewSQL; the device enum is passed as is.
            viewNavigateProductsPC.sqlCommand = navigateView.ViewSQL(SitePublicEnum.DeviceDataType.PC数据, (long)SitePublicEnum.PublicDataType.商品信息);
            views.Add(viewNavigateProductsPC);

            ViewContent viewNavigateProductsMobile = new ViewContent();
            viewNavigateProductsMobile.primaryTable = "T_Products";
            viewNavigateProductsMobile.viewName = "VT_Products_" + (int)SitePublicEnum.DeviceDataType.手机数据;
            viewNavigateProductsMobile.sqlCommand = navigateView.ViewSQL(SitePublicEnum.DeviceDataType.手机数据, (long)SitePublicEnum.PublicDataType.商品信息);
            views.Add(viewNavigateProductsMobile);

            ViewContent viewNavigateProductsWX = new ViewContent();
            viewNavigateProductsWX.primaryTable = "T_Products";
            viewNavigateProductsWX.viewName = "VT_Products_" + (int)SitePublicEnum.DeviceDataType.微信数据;
            viewNavigateProductsWX.sqlCommand = navigateView.ViewSQL(SitePublicEnum.DeviceDataType.微信数据, (long)SitePublicEnum.PublicDataType.商品信息);
            views.Add(viewNavigateProductsWX);

            ViewContent viewNavigateProductsApp = new ViewContent();
            viewNavigateProductsApp.primaryTable = "T_Products";
            viewNavigateProductsApp.viewName = "VT_Products_" + (int)SitePublicEnum.DeviceDataType.APP数据;
            viewNavigateProductsApp.sqlCommand = navigateView.ViewSQL(SitePublicEnum.DeviceDataType.APP数据, (long)SitePublicEnum.PublicDataType.商品信息);
            views.Add(viewNavigateProductsApp);

            // Refresh("T_News") rebuilds these four in the same order: PC, mobile, WeChat, app.
            ViewContent viewNavigateNewsPC = new ViewContent();
            viewNavigateNewsPC.primaryTable = "T_News";
            viewNavigateNewsPC.viewName = "VT_News_" + (int)SitePublicEnum.DeviceDataType.PC数据;
            viewNavigateNewsPC.sqlCommand = navigateView.ViewSQL(SitePublicEnum.DeviceDataType.PC数据, (long)SitePublicEnum.PublicDataType.新闻资讯);
            views.Add(viewNavigateNewsPC);

            ViewContent viewNavigateNewsMobile = new ViewContent();
            viewNavigateNewsMobile.primaryTable = "T_News";
            viewNavigateNewsMobile.viewName = "VT_News_" + (int)SitePublicEnum.DeviceDataType.手机数据;
            viewNavigateNewsMobile.sqlCommand = navigateView.ViewSQL(SitePublicEnum.DeviceDataType.手机数据, (long)SitePublicEnum.PublicDataType.新闻资讯);
            views.Add(viewNavigateNewsMobile);

            ViewContent viewNavigateNewsWX = new ViewContent();
            viewNavigateNewsWX.primaryTable = "T_News";
            viewNavigateNewsWX.viewName = "VT_News_" + (int)SitePublicEnum.DeviceDataType.微信数据;
            viewNavigateNewsWX.sqlCommand = navigateView.ViewSQL(SitePublicEnum.DeviceDataType.微信数据, (long)SitePublicEnum.PublicDataType.新闻资讯);
            views.Add(viewNavigateNewsWX);

            ViewContent viewNavigateNewsApp = new ViewContent();
            viewNavigateNewsApp.primaryTable = "T_News";
            viewNavigateNewsApp.viewName = "VT_News_" + (int)SitePublicEnum.DeviceDataType.APP数据;
            viewNavigateNewsApp.sqlCommand = navigateView.ViewSQL(SitePublicEnum.DeviceDataType.APP数据, (long)SitePublicEnum.PublicDataType.新闻资讯);
            views.Add(viewNavigateNewsApp);

            // The link views follow the same pattern, keyed on T_Links with the 链接推广 content code.
            ViewContent viewNavigateLinksPC = new ViewContent();
            viewNavigateLinksPC.primaryTable = "T_Links";
            viewNavigateLinksPC.viewName = "VT_Links_" + (int)SitePublicEnum.DeviceDataType.PC数据;
            viewNavigateLinksPC.sqlCommand = navigateView.ViewSQL(SitePublicEnum.DeviceDataType.PC数据, (long)SitePublicEnum.PublicDataType.链接推广);
            views.Add(viewNavigateLinksPC);

            ViewContent viewNavigateLinksMobile = new ViewContent();
            viewNavigateLinksMobile.primaryTable = "T_Links";
            viewNavigateLinksMobile.viewName = "VT_Links_" + (int)SitePublicEnum.DeviceDataType.手机数据;
            viewNavigateLinksMobile.sqlCommand = navigateView.ViewSQL(SitePublicEnum.DeviceDataType.手机数据, (long)SitePublicEnum.PublicDataType.链接推广);
            views.Add(viewNavigateLinksMobile);

            ViewContent viewNavigateLinksWX = new ViewContent();
            viewNavigateLinksWX.primaryTable = "T_Links";
            viewNavigateLinksWX.viewName = "VT_Links_" + (int)SitePublicEnum.DeviceDataType.微信数据;
            viewNavigateLinksWX.sqlCommand = navigateView.ViewSQL(SitePublicEnum.DeviceDataType.微信数据, (long)SitePublicEnum.PublicDataType.链接推广);
            views.Add(viewNavigateLinksWX);

            ViewContent viewNavigateLinksApp = new ViewContent();
            viewNavigateLinksApp.primaryTable = "T_Links";
            viewNavigateLinksApp.viewName = "VT_Links_" + (int)SitePublicEnum.DeviceDataType.APP数据;
            viewNavigateLinksApp.sqlCommand = navigateView.ViewSQL(SitePublicEnum.DeviceDataType.APP数据, (long)SitePublicEnum.PublicDataType.链接推广);
            views.Add(viewNavigateLinksApp);

            // The job views are keyed on T_Jobs. The related category views further down use
            // T_JobTypes, so refreshing one table does not touch the other's views.
            ViewContent viewNavigateJobsPC = new ViewContent();
            viewNavigateJobsPC.primaryTable = "T_Jobs";
            viewNavigateJobsPC.viewName = "VT_Jobs_" + (int)SitePublicEnum.DeviceDataType.PC数据;
            viewNavigateJobsPC.sqlCommand = navigateView.ViewSQL(SitePublicEnum.DeviceDataType.PC数据, (long)SitePublicEnum.PublicDataType.人才招聘);
            views.Add(viewNavigateJobsPC);

            ViewContent viewNavigateJobsMobile = new ViewContent();
            viewNavigateJobsMobile.primaryTable = "T_Jobs";
            viewNavigateJobsMobile.viewName = "VT_Jobs_" + (int)SitePublicEnum.DeviceDataType.手机数据;
            viewNavigateJobsMobile.sqlCommand = navigateView.ViewSQL(SitePublicEnum.DeviceDataType.手机数据, (long)SitePublicEnum.PublicDataType.人才招聘);
            views.Add(viewNavigateJobsMobile);

            ViewContent viewNavigateJobsWX = new ViewContent();
            viewNavigateJobsWX.primaryTable = "T_Jobs";
            viewNavigateJobsWX.viewName = "VT_Jobs_" + (int)SitePublicEnum.DeviceDataType.微信数据;
            viewNavigateJobsWX.sqlCommand = navigateView.ViewSQL(SitePublicEnum.DeviceDataType.微信数据, (long)SitePublicEnum.PublicDataType.人才招聘);
            views.Add(viewNavigateJobsWX);

            ViewContent viewNavigateJobsApp = new ViewContent();
            viewNavigateJobsApp.primaryTable = "T_Jobs";
            viewNavigateJobsApp.viewName = "VT_Jobs_" + (int)SitePublicEnum.DeviceDataType.APP数据;
            viewNavigateJobsApp.sqlCommand = navigateView.ViewSQL(SitePublicEnum.DeviceDataType.APP数据, (long)SitePublicEnum.PublicDataType.人才招聘);
            views.Add(viewNavigateJobsApp);

            // The order views take their body from the 商品订单 code. T_OrderTypes has its own set
            // further down.
            ViewContent viewNavigateOrdersPC = new ViewContent();
            viewNavigateOrdersPC.primaryTable = "T_Orders";
            viewNavigateOrdersPC.viewName = "VT_Orders_" + (int)SitePublicEnum.DeviceDataType.PC数据;
            viewNavigateOrdersPC.sqlCommand = navigateView.ViewSQL(SitePublicEnum.DeviceDataType.PC数据, (long)SitePublicEnum.PublicDataType.商品订单);
            views.Add(viewNavigateOrdersPC);

            ViewContent viewNavigateOrdersMobile = new ViewContent();
            viewNavigateOrdersMobile.primaryTable = "T_Orders";
            viewNavigateOrdersMobile.viewName = "VT_Orders_" + (int)SitePublicEnum.DeviceDataType.手机数据;
            viewNavigateOrdersMobile.sqlCommand = navigateView.ViewSQL(SitePublicEnum.DeviceDataType.手机数据, (long)SitePublicEnum.PublicDataType.商品订单);
            views.Add(viewNavigateOrdersMobile);

            ViewContent viewNavigateOrdersWX = new ViewContent();
            viewNavigateOrdersWX.primaryTable = "T_Orders";
            viewNavigateOrdersWX.viewName = "VT_Orders_" + (int)SitePublicEnum.DeviceDataType.微信数据;
            viewNavigateOrdersWX.sqlCommand = navigateView.ViewSQL(SitePublicEnum.DeviceDataType.微信数据, (long)SitePublicEnum.PublicDataType.商品订单);
            views.Add(viewNavigateOrdersWX);

            ViewContent viewNavigateOrdersApp = new ViewContent();
            viewNavigateOrdersApp.primaryTable = "T_Orders";
            viewNavigateOrdersApp.viewName = "VT_Orders_" + (int)SitePublicEnum.DeviceDataType.APP数据;
            viewNavigateOrdersApp.sqlCommand = navigateView.ViewSQL(SitePublicEnum.DeviceDataType.APP数据, (long)SitePublicEnum.PublicDataType.商品订单);
            views.Add(viewNavigateOrdersApp);

            // The consultation views are keyed on T_Advisorys with the 在线咨询 code.
            ViewContent viewNavigateAdvisorysPC = new ViewContent();
            viewNavigateAdvisorysPC.primaryTable = "T_Advisorys";
            viewNavigateAdvisorysPC.viewName = "VT_Advisorys_" + (int)SitePublicEnum.DeviceDataType.PC数据;
            viewNavigateAdvisorysPC.sqlCommand = navigateView.ViewSQL(SitePublicEnum.DeviceDataType.PC数据, (long)SitePublicEnum.PublicDataType.在线咨询);
            views.Add(viewNavigateAdvisorysPC);

            ViewContent viewNavigateAdvisorysMobile = new ViewContent();
            viewNavigateAdvisorysMobile.primaryTable = "T_Advisorys";
            viewNavigateAdvisorysMobile.viewName = "VT_Advisorys_" + (int)SitePublicEnum.DeviceDataType.手机数据;
            viewNavigateAdvisorysMobile.sqlCommand = navigateView.ViewSQL(SitePublicEnum.DeviceDataType.手机数据, (long)SitePublicEnum.PublicDataType.在线咨询);
            views.Add(viewNavigateAdvisorysMobile);

            ViewContent viewNavigateAdvisorysWX = new ViewContent();
            viewNavigateAdvisorysWX.primaryTable = "T_Advisorys";
            viewNavigateAdvisorysWX.viewName = "VT_Advisorys_" + (int)SitePublicEnum.DeviceDataType.微信数据;
            viewNavigateAdvisorysWX.sqlCommand = navigateView.ViewSQL(SitePublicEnum.DeviceDataType.微信数据, (long)SitePublicEnum.PublicDataType.在线咨询);
            views.Add(viewNavigateAdvisorysWX);

            ViewContent viewNavigateAdvisorysApp = new ViewContent();
            viewNavigateAdvisorysApp.primaryTable = "T_Advisorys";
            viewNavigateAdvisorysApp.viewName = "VT_Advisorys_" + (int)SitePublicEnum.DeviceDataType.APP数据;
            viewNavigateAdvisorysApp.sqlCommand = navigateView.ViewSQL(SitePublicEnum.DeviceDataType.APP数据, (long)SitePublicEnum.PublicDataType.在线咨询);
            views.Add(viewNavigateAdvisorysApp);

            // The file download views are keyed on T_Files with the 资料下载 code.
            ViewContent viewNavigateFilesPC = new ViewContent();
            viewNavigateFilesPC.primaryTable = "T_Files";
            viewNavigateFilesPC.viewName = "VT_Files_" + (int)SitePublicEnum.DeviceDataType.PC数据;
            viewNavigateFilesPC.sqlCommand = navigateView.ViewSQL(SitePublicEnum.DeviceDataType.PC数据, (long)SitePublicEnum.PublicDataType.资料下载);
            views.Add(viewNavigateFilesPC);

            ViewContent viewNavigateFilesMobile = new ViewContent();
            viewNavigateFilesMobile.primaryTable = "T_Files";
            viewNavigateFilesMobile.viewName = "VT_Files_" + (int)SitePublicEnum.DeviceDataType.手机数据;
            viewNavigateFilesMobile.sqlCommand = navigateView.ViewSQL(SitePublicEnum.DeviceDataType.手机数据, (long)SitePublicEnum.PublicDataType.资料下载);
            views.Add(viewNavigateFilesMobile);

            ViewContent viewNavigateFilesWX = new ViewContent();
            viewNavigateFilesWX.primaryTable = "T_Files";
            viewNavigateFilesWX.viewName = "VT_Files_" + (int)SitePublicEnum.DeviceDataType.微信数据;
            viewNavigateFilesWX.sqlCommand = navigateView.ViewSQL(SitePublicEnum.DeviceDataType.微信数据, (long)SitePublicEnum.PublicDataType.资料下载);
            views.Add(viewNavigateFilesWX);

            ViewContent viewNavigateFilesApp = new ViewContent();
            viewNavigateFilesApp.primaryTable = "T_Files";
            viewNavigateFilesApp.viewName = "VT_Files_" + (int)SitePublicEnum.DeviceDataType.APP数据;
            viewNavigateFilesApp.sqlCommand = navigateView.ViewSQL(SitePublicEnum.DeviceDataType.APP数据, (long)SitePublicEnum.PublicDataType.资料下载);
            views.Add(viewNavigateFilesApp);

            // The resume views are keyed on T_Resumes with the 简历中心 code.
            ViewContent viewNavigateResumesPC = new ViewContent();
            viewNavigateResumesPC.primaryTable = "T_Resumes";
            viewNavigateResumesPC.viewName = "VT_Resumes_" + (int)SitePublicEnum.DeviceDataType.PC数据;
            viewNavigateResumesPC.sqlCommand = navigateView.ViewSQL(SitePublicEnum.DeviceDataType.PC数据, (long)SitePublicEnum.PublicDataType.简历中心);
            views.Add(viewNavigateResumesPC);

            ViewContent viewNavigateResumesMobile = new ViewContent();
            viewNavigateResumesMobile.primaryTable = "T_Resumes";
            viewNavigateResumesMobile.viewName = "VT_Resumes_" + (int)SitePublicEnum.DeviceDataType.手机数据;
            viewNavigateResumesMobile.sqlCommand = navigateView.ViewSQL(SitePublicEnum.DeviceDataType.手机数据, (long)SitePublicEnum.PublicDataType.简历中心);
            views.Add(viewNavigateResumesMobile);

            ViewContent viewNavigateResumesWX = new ViewContent();
            viewNavigateResumesWX.primaryTable = "T_Resumes";
            viewNavigateResumesWX.viewName = "VT_Resumes_" + (int)SitePublicEnum.DeviceDataType.微信数据;
            viewNavigateResumesWX.sqlCommand = navigateView.ViewSQL(SitePublicEnum.DeviceDataType.微信数据, (long)SitePublicEnum.PublicDataType.简历中心);
            views.Add(viewNavigateResumesWX);

            ViewContent viewNavigateResumesApp = new ViewContent();
            viewNavigateResumesApp.primaryTable = "T_Resumes";
            viewNavigateResumesApp.viewName = "VT_Resumes_" + (int)SitePublicEnum.DeviceDataType.APP数据;
            viewNavigateResumesApp.sqlCommand = navigateView.ViewSQL(SitePublicEnum.DeviceDataType.APP数据, (long)SitePublicEnum.PublicDataType.简历中心);
            views.Add(viewNavigateResumesApp);

            // The survey views are keyed on T_Questionnaires with the 在线调查 code. The category
            // views further down use T_QuestionnaireTypes.
            ViewContent viewNavigateQuestionnairesPC = new ViewContent();
            viewNavigateQuestionnairesPC.primaryTable = "T_Questionnaires";
            viewNavigateQuestionnairesPC.viewName = "VT_Questionnaires_" + (int)SitePublicEnum.DeviceDataType.PC数据;
            viewNavigateQuestionnairesPC.sqlCommand = navigateView.ViewSQL(SitePublicEnum.DeviceDataType.PC数据, (long)SitePublicEnum.PublicDataType.在线调查);
            views.Add(viewNavigateQuestionnairesPC);

            ViewContent viewNavigateQuestionnairesMobile = new ViewContent();
            viewNavigateQuestionnairesMobile.primaryTable = "T_Questionnaires";
            viewNavigateQuestionnairesMobile.viewName = "VT_Questionnaires_" + (int)SitePublicEnum.DeviceDataType.手机数据;
            viewNavigateQuestionnairesMobile.sqlCommand = navigateView.ViewSQL(SitePublicEnum.DeviceDataType.手机数据, (long)SitePublicEnum.PublicDataType.在线调查);
            views.Add(viewNavigateQuestionnairesMobile);

            ViewContent viewNavigateQuestionnairesWX = new ViewContent();
            viewNavigateQuestionnairesWX.primaryTable = "T_Questionnaires";
            viewNavigateQuestionnairesWX.viewName = "VT_Questionnaires_" + (int)SitePublicEnum.DeviceDataType.微信数据;
            viewNavigateQuestionnairesWX.sqlCommand = navigateView.ViewSQL(SitePublicEnum.DeviceDataType.微信数据, (long)SitePublicEnum.PublicDataType.在线调查);
            views.Add(viewNavigateQuestionnairesWX);

            ViewContent viewNavigateQuestionnairesApp = new ViewContent();
            viewNavigateQuestionnairesApp.primaryTable = "T_Questionnaires";
            viewNavigateQuestionnairesApp.viewName = "VT_Questionnaires_" + (int)SitePublicEnum.DeviceDataType.APP数据;
            viewNavigateQuestionnairesApp.sqlCommand = navigateView.ViewSQL(SitePublicEnum.DeviceDataType.APP数据, (long)SitePublicEnum.PublicDataType.在线调查);
            views.Add(viewNavigateQuestionnairesApp);

            // The voucher views are keyed on T_Virtuals. The VT_VirtualTypes_ entries further down
            // carry no primary table, so a refresh by "T_Virtuals" leaves them as they are.
            ViewContent viewNavigateVirtualsPC = new ViewContent();
            viewNavigateVirtualsPC.primaryTable = "T_Virtuals";
            viewNavigateVirtualsPC.viewName = "VT_Virtuals_" + (int)SitePublicEnum.DeviceDataType.PC数据;
            viewNavigateVirtualsPC.sqlCommand = navigateView.ViewSQL(SitePublicEnum.DeviceDataType.PC数据, (long)SitePublicEnum.PublicDataType.购物券表);
            views.Add(viewNavigateVirtualsPC);

            ViewContent viewNavigateVirtualsMobile = new ViewContent();
            viewNavigateVirtualsMobile.primaryTable = "T_Virtuals";
            viewNavigateVirtualsMobile.viewName = "VT_Virtuals_" + (int)SitePublicEnum.DeviceDataType.手机数据;
            viewNavigateVirtualsMobile.sqlCommand = navigateView.ViewSQL(SitePublicEnum.DeviceDataType.手机数据, (long)SitePublicEnum.PublicDataType.购物券表);
            views.Add(viewNavigateVirtualsMobile);

            ViewContent viewNavigateVirtualsWX = new ViewContent();
            viewNavigateVirtualsWX.primaryTable = "T_Virtuals";
            viewNavigateVirtualsWX.viewName = "VT_Virtuals_" + (int)SitePublicEnum.DeviceDataType.微信数据;
            viewNavigateVirtualsWX.sqlCommand = navigateView.ViewSQL(SitePublicEnum.DeviceDataType.微信数据, (long)SitePublicEnum.PublicDataType.购物券表);
            views.Add(viewNavigateVirtualsWX);

            ViewContent viewNavigateVirtualsApp = new ViewContent();
            viewNavigateVirtualsApp.primaryTable = "T_Virtuals";
            viewNavigateVirtualsApp.viewName = "VT_Virtuals_" + (int)SitePublicEnum.DeviceDataType.APP数据;
            viewNavigateVirtualsApp.sqlCommand = navigateView.ViewSQL(SitePublicEnum.DeviceDataType.APP数据, (long)SitePublicEnum.PublicDataType.购物券表);
            views.Add(viewNavigateVirtualsApp);

            // These four share primaryTable "T_Products" with the VT_Products_ entries but take
            // their body from MProducts instead of ViewSQL. A Refresh for "T_Products" therefore
            // rebuilds eight views.
            ViewContent viewNavigateMProductsPC = new ViewContent();
            viewNavigateMProductsPC.primaryTable = "T_Products";
            viewNavigateMProductsPC.viewName = "VT_MProducts_" + (int)SitePublicEnum.DeviceDataType.PC数据;
            viewNavigateMProductsPC.sqlCommand = navigateView.MProducts(SitePublicEnum.DeviceDataType.PC数据);
            views.Add(viewNavigateMProductsPC);

            ViewContent viewNavigateMProductsMobile = new ViewContent();
            viewNavigateMProductsMobile.primaryTable = "T_Products";
            viewNavigateMProductsMobile.viewName = "VT_MProducts_" + (int)SitePublicEnum.DeviceDataType.手机数据;
            viewNavigateMProductsMobile.sqlCommand = navigateView.MProducts(SitePublicEnum.DeviceDataType.手机数据);
            views.Add(viewNavigateMProductsMobile);

            ViewContent viewNavigateMProductsWX = new ViewContent();
            viewNavigateMProductsWX.primaryTable = "T_Products";
            viewNavigateMProductsWX.viewName = "VT_MProducts_" + (int)SitePublicEnum.DeviceDataType.微信数据;
            viewNavigateMProductsWX.sqlCommand = navigateView.MProducts(SitePublicEnum.DeviceDataType.微信数据);
            views.Add(viewNavigateMProductsWX);

            ViewContent viewNavigateMProductsApp = new ViewContent();
            viewNavigateMProductsApp.primaryTable = "T_Products";
            viewNavigateMProductsApp.viewName = "VT_MProducts_" + (int)SitePublicEnum.DeviceDataType.APP数据;
            viewNavigateMProductsApp.sqlCommand = navigateView.MProducts(SitePublicEnum.DeviceDataType.APP数据);
            views.Add(viewNavigateMProductsApp);

            // From here the entries cover category tables, each paired with the matching category
            // code of PublicDataType.
            ViewContent viewNavigateProductTypesPC = new ViewContent();
            viewNavigateProductTypesPC.primaryTable = "T_ProductTypes";
            viewNavigateProductTypesPC.viewName = "VT_ProductTypes_" + (int)SitePublicEnum.DeviceDataType.PC数据;
            viewNavigateProductTypesPC.sqlCommand = navigateView.ViewSQL(SitePublicEnum.DeviceDataType.PC数据, (long)SitePublicEnum.PublicDataType.商品信息分类);
            views.Add(viewNavigateProductTypesPC);

            ViewContent viewNavigateProductTypesMobile = new ViewContent();
            viewNavigateProductTypesMobile.primaryTable = "T_ProductTypes";
            viewNavigateProductTypesMobile.viewName = "VT_ProductTypes_" + (int)SitePublicEnum.DeviceDataType.手机数据;
            viewNavigateProductTypesMobile.sqlCommand = navigateView.ViewSQL(SitePublicEnum.DeviceDataType.手机数据, (long)SitePublicEnum.PublicDataType.商品信息分类);
            views.Add(viewNavigateProductTypesMobile);

            ViewContent viewNavigateProductTypesWX = new ViewContent();
            viewNavigateProductTypesWX.primaryTable = "T_ProductTypes";
            viewNavigateProductTypesWX.viewName = "VT_ProductTypes_" + (int)SitePublicEnum.DeviceDataType.微信数据;
            viewNavigateProductTypesWX.sqlCommand = navigateView.ViewSQL(SitePublicEnum.DeviceDataType.微信数据, (long)SitePublicEnum.PublicDataType.商品信息分类);
            views.Add(viewNavigateProductTypesWX);

            ViewContent viewNavigateProductTypesApp = new ViewContent();
            viewNavigateProductTypesApp.primaryTable = "T_ProductTypes";
            viewNavigateProductTypesApp.viewName = "VT_ProductTypes_" + (int)SitePublicEnum.DeviceDataType.APP数据;
            viewNavigateProductTypesApp.sqlCommand = navigateView.ViewSQL(SitePublicEnum.DeviceDataType.APP数据, (long)SitePublicEnum.PublicDataType.商品信息分类);
            views.Add(viewNavigateProductTypesApp);

            // The consultation category views are keyed on T_AdvisoryTypes.
            ViewContent viewNavigateAdvisoryTypesPC = new ViewContent();
            viewNavigateAdvisoryTypesPC.primaryTable = "T_AdvisoryTypes";
            viewNavigateAdvisoryTypesPC.viewName = "VT_AdvisoryTypes_" + (int)SitePublicEnum.DeviceDataType.PC数据;
            viewNavigateAdvisoryTypesPC.sqlCommand = navigateView.ViewSQL(SitePublicEnum.DeviceDataType.PC数据, (long)SitePublicEnum.PublicDataType.在线咨询分类);
            views.Add(viewNavigateAdvisoryTypesPC);

            ViewContent viewNavigateAdvisoryTypesMobile = new ViewContent();
            viewNavigateAdvisoryTypesMobile.primaryTable = "T_AdvisoryTypes";
            viewNavigateAdvisoryTypesMobile.viewName = "VT_AdvisoryTypes_" + (int)SitePublicEnum.DeviceDataType.手机数据;
            viewNavigateAdvisoryTypesMobile.sqlCommand = navigateView.ViewSQL(SitePublicEnum.DeviceDataType.手机数据, (long)SitePublicEnum.PublicDataType.在线咨询分类);
            views.Add(viewNavigateAdvisoryTypesMobile);

            ViewContent viewNavigateAdvisoryTypesWX = new ViewContent();
            viewNavigateAdvisoryTypesWX.primaryTable = "T_AdvisoryTypes";
            viewNavigateAdvisoryTypesWX.viewName = "VT_AdvisoryTypes_" + (int)SitePublicEnum.DeviceDataType.微信数据;
            viewNavigateAdvisoryTypesWX.sqlCommand = navigateView.ViewSQL(SitePublicEnum.DeviceDataType.微信数据, (long)SitePublicEnum.PublicDataType.在线咨询分类);
            views.Add(viewNavigateAdvisoryTypesWX);

            ViewContent viewNavigateAdvisoryTypesApp = new ViewContent();
            viewNavigateAdvisoryTypesApp.primaryTable = "T_AdvisoryTypes";
            viewNavigateAdvisoryTypesApp.viewName = "VT_AdvisoryTypes_" + (int)SitePublicEnum.DeviceDataType.APP数据;
            viewNavigateAdvisoryTypesApp.sqlCommand = navigateView.ViewSQL(SitePublicEnum.DeviceDataType.APP数据, (long)SitePublicEnum.PublicDataType.在线咨询分类);
            views.Add(viewNavigateAdvisoryTypesApp);

            // The file category views are keyed on T_FileTypes.
            ViewContent viewNavigateFileTypesPC = new ViewContent();
            viewNavigateFileTypesPC.primaryTable = "T_FileTypes";
            viewNavigateFileTypesPC.viewName = "VT_FileTypes_" + (int)SitePublicEnum.DeviceDataType.PC数据;
            viewNavigateFileTypesPC.sqlCommand = navigateView.ViewSQL(SitePublicEnum.DeviceDataType.PC数据, (long)SitePublicEnum.PublicDataType.资料下载分类);
            views.Add(viewNavigateFileTypesPC);

            ViewContent viewNavigateFileTypesMobile = new ViewContent();
            viewNavigateFileTypesMobile.primaryTable = "T_FileTypes";
            viewNavigateFileTypesMobile.viewName = "VT_FileTypes_" + (int)SitePublicEnum.DeviceDataType.手机数据;
            viewNavigateFileTypesMobile.sqlCommand = navigateView.ViewSQL(SitePublicEnum.DeviceDataType.手机数据, (long)SitePublicEnum.PublicDataType.资料下载分类);
            views.Add(viewNavigateFileTypesMobile);

            ViewContent viewNavigateFileTypesWX = new ViewContent();
            viewNavigateFileTypesWX.primaryTable = "T_FileTypes";
            viewNavigateFileTypesWX.viewName = "VT_FileTypes_" + (int)SitePublicEnum.DeviceDataType.微信数据;
            viewNavigateFileTypesWX.sqlCommand = navigateView.ViewSQL(SitePublicEnum.DeviceDataType.微信数据, (long)SitePublicEnum.PublicDataType.资料下载分类);
            views.Add(viewNavigateFileTypesWX);

            ViewContent viewNavigateFileTypesApp = new ViewContent();
            viewNavigateFileTypesApp.primaryTable = "T_FileTypes";
            viewNavigateFileTypesApp.viewName = "VT_FileTypes_" + (int)SitePublicEnum.DeviceDataType.APP数据;
            viewNavigateFileTypesApp.sqlCommand = navigateView.ViewSQL(SitePublicEnum.DeviceDataType.APP数据, (long)SitePublicEnum.PublicDataType.资料下载分类);
            views.Add(viewNavigateFileTypesApp);

            // The job category views are keyed on T_JobTypes.
            ViewContent viewNavigateJobTypesPC = new ViewContent();
            viewNavigateJobTypesPC.primaryTable = "T_JobTypes";
            viewNavigateJobTypesPC.viewName = "VT_JobTypes_" + (int)SitePublicEnum.DeviceDataType.PC数据;
            viewNavigateJobTypesPC.sqlCommand = navigateView.ViewSQL(SitePublicEnum.DeviceDataType.PC数据, (long)SitePublicEnum.PublicDataType.人才招聘分类);
            views.Add(viewNavigateJobTypesPC);

            ViewContent viewNavigateJobTypesMobile = new ViewContent();
            viewNavigateJobTypesMobile.primaryTable = "T_JobTypes";
            viewNavigateJobTypesMobile.viewName = "VT_JobTypes_" + (int)SitePublicEnum.DeviceDataType.手机数据;
            viewNavigateJobTypesMobile.sqlCommand = navigateView.ViewSQL(SitePublicEnum.DeviceDataType.手机数据, (long)SitePublicEnum.PublicDataType.人才招聘分类);
            views.Add(viewNavigateJobTypesMobile);

            ViewContent viewNavigateJobTypesWX = new ViewContent();
            viewNavigateJobTypesWX.primaryTable = "T_JobTypes";
            viewNavigateJobTypesWX.viewName = "VT_JobTypes_" + (int)SitePublicEnum.DeviceDataType.微信数据;
            viewNavigateJobTypesWX.sqlCommand = navigateView.ViewSQL(SitePublicEnum.DeviceDataType.微信数据, (long)SitePublicEnum.PublicDataType.人才招聘分类);
            views.Add(viewNavigateJobTypesWX);

            ViewContent viewNavigateJobTypesApp = new ViewContent();
            viewNavigateJobTypesApp.primaryTable = "T_JobTypes";
            viewNavigateJobTypesApp.viewName = "VT_JobTypes_" + (int)SitePublicEnum.DeviceDataType.APP数据;
            viewNavigateJobTypesApp.sqlCommand = navigateView.ViewSQL(SitePublicEnum.DeviceDataType.APP数据, (long)SitePublicEnum.PublicDataType.人才招聘分类);
            views.Add(viewNavigateJobTypesApp);

            // The link category views are keyed on T_LinkTypes.
            ViewContent viewNavigateLinkTypesPC = new ViewContent();
            viewNavigateLinkTypesPC.primaryTable = "T_LinkTypes";
            viewNavigateLinkTypesPC.viewName = "VT_LinkTypes_" + (int)SitePublicEnum.DeviceDataType.PC数据;
            viewNavigateLinkTypesPC.sqlCommand = navigateView.ViewSQL(SitePublicEnum.DeviceDataType.PC数据, (long)SitePublicEnum.PublicDataType.链接推广分类);
            views.Add(viewNavigateLinkTypesPC);

            ViewContent viewNavigateLinkTypesMobile = new ViewContent();
            viewNavigateLinkTypesMobile.primaryTable = "T_LinkTypes";
            viewNavigateLinkTypesMobile.viewName = "VT_LinkTypes_" + (int)SitePublicEnum.DeviceDataType.手机数据;
            viewNavigateLinkTypesMobile.sqlCommand = navigateView.ViewSQL(SitePublicEnum.DeviceDataType.手机数据, (long)SitePublicEnum.PublicDataType.链接推广分类);
            views.Add(viewNavigateLinkTypesMobile);

            ViewContent viewNavigateLinkTypesWX = new ViewContent();
            viewNavigateLinkTypesWX.primaryTable = "T_LinkTypes";
            viewNavigateLinkTypesWX.viewName = "VT_LinkTypes_" + (int)SitePublicEnum.DeviceDataType.微信数据;
            viewNavigateLinkTypesWX.sqlCommand = navigateView.ViewSQL(SitePublicEnum.DeviceDataType.微信数据, (long)SitePublicEnum.PublicDataType.链接推广分类);
            views.Add(viewNavigateLinkTypesWX);

            ViewContent viewNavigateLinkTypesApp = new ViewContent();
            viewNavigateLinkTypesApp.primaryTable = "T_LinkTypes";
            viewNavigateLinkTypesApp.viewName = "VT_LinkTypes_" + (int)SitePublicEnum.DeviceDataType.APP数据;
            viewNavigateLinkTypesApp.sqlCommand = navigateView.ViewSQL(SitePublicEnum.DeviceDataType.APP数据, (long)SitePublicEnum.PublicDataType.链接推广分类);
            views.Add(viewNavigateLinkTypesApp);

            // The same four VT_NewsTypes_ names appear again in the region below. With those
            // entries, eight Add calls carry primaryTable "T_NewsTypes", so Refresh("T_NewsTypes")
            // works through eight entries.
            ViewContent viewNavigateNewsTypesPC = new ViewContent();
            viewNavigateNewsTypesPC.primaryTable = "T_NewsTypes";
            viewNavigateNewsTypesPC.viewName = "VT_NewsTypes_" + (int)SitePublicEnum.DeviceDataType.PC数据;
            viewNavigateNewsTypesPC.sqlCommand = navigateView.ViewSQL(SitePublicEnum.DeviceDataType.PC数据, (long)SitePublicEnum.PublicDataType.新闻资讯分类);
            views.Add(viewNavigateNewsTypesPC);

            ViewContent viewNavigateNewsTypesMobile = new ViewContent();
            viewNavigateNewsTypesMobile.primaryTable = "T_NewsTypes";
            viewNavigateNewsTypesMobile.viewName = "VT_NewsTypes_" + (int)SitePublicEnum.DeviceDataType.手机数据;
            viewNavigateNewsTypesMobile.sqlCommand = navigateView.ViewSQL(SitePublicEnum.DeviceDataType.手机数据, (long)SitePublicEnum.PublicDataType.新闻资讯分类);
            views.Add(viewNavigateNewsTypesMobile);

            ViewContent viewNavigateNewsTypesWX = new ViewContent();
            viewNavigateNewsTypesWX.primaryTable = "T_NewsTypes";
            viewNavigateNewsTypesWX.viewName = "VT_NewsTypes_" + (int)SitePublicEnum.DeviceDataType.微信数据;
            viewNavigateNewsTypesWX.sqlCommand = navigateView.ViewSQL(SitePublicEnum.DeviceDataType.微信数据, (long)SitePublicEnum.PublicDataType.新闻资讯分类);
            views.Add(viewNavigateNewsTypesWX);

            ViewContent viewNavigateNewsTypesApp = new ViewContent();
            viewNavigateNewsTypesApp.primaryTable = "T_NewsTypes";
            viewNavigateNewsTypesApp.viewName = "VT_NewsTypes_" + (int)SitePublicEnum.DeviceDataType.APP数据;
            viewNavigateNewsTypesApp.sqlCommand = navigateView.ViewSQL(SitePublicEnum.DeviceDataType.APP数据, (long)SitePublicEnum.PublicDataType.新闻资讯分类);
            views.Add(viewNavigateNewsTypesApp);

            // The order category views are keyed on T_OrderTypes.
            ViewContent viewNavigateOrderTypesPC = new ViewContent();
            viewNavigateOrderTypesPC.primaryTable = "T_OrderTypes";
            viewNavigateOrderTypesPC.viewName = "VT_OrderTypes_" + (int)SitePublicEnum.DeviceDataType.PC数据;
            viewNavigateOrderTypesPC.sqlCommand = navigateView.ViewSQL(SitePublicEnum.DeviceDataType.PC数据, (long)SitePublicEnum.PublicDataType.商品订单分类);
            views.Add(viewNavigateOrderTypesPC);

            ViewContent viewNavigateOrderTypesMobile = new ViewContent();
            viewNavigateOrderTypesMobile.primaryTable = "T_OrderTypes";
            viewNavigateOrderTypesMobile.viewName = "VT_OrderTypes_" + (int)SitePublicEnum.DeviceDataType.手机数据;
            viewNavigateOrderTypesMobile.sqlCommand = navigateView.ViewSQL(SitePublicEnum.DeviceDataType.手机数据, (long)SitePublicEnum.PublicDataType.商品订单分类);
            views.Add(viewNavigateOrderTypesMobile);

            ViewContent viewNavigateOrderTypesWX = new ViewContent();
            viewNavigateOrderTypesWX.primaryTable = "T_OrderTypes";
            viewNavigateOrderTypesWX.viewName = "VT_OrderTypes_" + (int)SitePublicEnum.DeviceDataType.微信数据;
            viewNavigateOrderTypesWX.sqlCommand = navigateView.ViewSQL(SitePublicEnum.DeviceDataType.微信数据, (long)SitePublicEnum.PublicDataType.商品订单分类);
            views.Add(viewNavigateOrderTypesWX);

            ViewContent viewNavigateOrderTypesApp = new ViewContent();
            viewNavigateOrderTypesApp.primaryTable = "T_OrderTypes";
            viewNavigateOrderTypesApp.viewName = "VT_OrderTypes_" + (int)SitePublicEnum.DeviceDataType.APP数据;
            viewNavigateOrderTypesApp.sqlCommand = navigateView.ViewSQL(SitePublicEnum.DeviceDataType.APP数据, (long)SitePublicEnum.PublicDataType.商品订单分类);
            views.Add(viewNavigateOrderTypesApp);

            #region 新闻资讯表

            // These entries carry the VT_NewsTypes_ names already built just above. Any loop over
            // the list drops and recreates those names again when it reaches this point.
            ViewContent viewNavigateNewsTypesPC1 = new ViewContent();
            viewNavigateNewsTypesPC1.primaryTable = "T_NewsTypes";
            viewNavigateNewsTypesPC1.viewName = "VT_NewsTypes_" + (int)SitePublicEnum.DeviceDataType.PC数据;
            viewNavigateNewsTypesPC1.sqlCommand = navigateView.ViewSQL(SitePublicEnum.DeviceDataType.PC数据, (long)SitePublicEnum.PublicDataType.新闻资讯分类);
            views.Add(viewNavigateNewsTypesPC1);

            ViewContent viewNavigateNewsTypesMobile1 = new ViewContent();
            viewNavigateNewsTypesMobile1.primaryTable = "T_NewsTypes";
            viewNavigateNewsTypesMobile1.viewName = "VT_NewsTypes_" + (int)SitePublicEnum.DeviceDataType.手机数据;
            viewNavigateNewsTypesMobile1.sqlCommand = navigateView.ViewSQL(SitePublicEnum.DeviceDataType.手机数据, (long)SitePublicEnum.PublicDataType.新闻资讯分类);
            views.Add(viewNavigateNewsTypesMobile1);

            ViewContent viewNavigateNewsTypesWX1 = new ViewContent();
            viewNavigateNewsTypesWX1.primaryTable = "T_NewsTypes";
            viewNavigateNewsTypesWX1.viewName = "VT_NewsTypes_" + (int)SitePublicEnum.DeviceDataType.微信数据;
            viewNavigateNewsTypesWX1.sqlCommand = navigateView.ViewSQL(SitePublicEnum.DeviceDataType.微信数据, (long)SitePublicEnum.PublicDataType.新闻资讯分类);
            views.Add(viewNavigateNewsTypesPC1);

            ViewContent viewNavigateNewsTypesApp1 = new ViewContent();
            viewNavigateNewsTypesApp1.primaryTable = "T_NewsTypes";
            viewNavigateNewsTypesApp1.viewName = "VT_NewsTypes_" + (int)SitePublicEnum.DeviceDataType.APP数据;
            viewNavigateNewsTypesApp1.sqlCommand = navigateView.ViewSQL(SitePublicEnum.DeviceDataType.APP数据, (long)SitePublicEnum.PublicDataType.新闻资讯分类);
            views.Add(viewNavigateNewsTypesApp1);

            #endregion

            #region 调查问卷分类

            // The survey category views are keyed on T_QuestionnaireTypes with the 调查问卷分类 code.
            ViewContent viewOnlineSurveyTypesPC = new ViewContent();
            viewOnlineSurveyTypesPC.primaryTable = "T_QuestionnaireTypes";
            viewOnlineSurveyTypesPC.viewName = "VT_QuestionnaireTypes_" + (int)SitePublicEnum.DeviceDataType.PC数据;
            viewOnlineSurveyTypesPC.sqlCommand = navigateView.ViewSQL(SitePublicEnum.DeviceDataType.PC数据, (long)SitePublicEnum.PublicDataType.调查问卷分类);
            views.Add(viewOnlineSurveyTypesPC);

            ViewContent viewOnlineSurveyTypesMobile = new ViewContent();
            viewOnlineSurveyTypesMobile.primaryTable = "T_QuestionnaireTypes";
            viewOnlineSurveyTypesMobile.viewName = "VT_QuestionnaireTypes_" + (int)SitePublicEnum.DeviceDataType.手机数据;
            viewOnlineSurveyTypesMobile.sqlCommand = navigateView.ViewSQL(SitePublicEnum.DeviceDataType.手机数据, (long)SitePublicEnum.PublicDataType.调查问卷分类);
            views.Add(viewOnlineSurveyTypesMobile);

            ViewContent viewOnlineSurveyTypesWX = new ViewContent();
            viewOnlineSurveyTypesWX.primaryTable = "T_QuestionnaireTypes";
            viewOnlineSurveyTypesWX.viewName = "VT_QuestionnaireTypes_" + (int)SitePublicEnum.DeviceDataType.微信数据;
            viewOnlineSurveyTypesWX.sqlCommand = navigateView.ViewSQL(SitePublicEnum.DeviceDataType.微信数据, (long)SitePublicEnum.PublicDataType.调查问卷分类);
            views.Add(viewOnlineSurveyTypesWX);

            ViewContent viewOnlineSurveyTypesApp = new ViewContent();
            viewOnlineSurveyTypesApp.primaryTable = "T_QuestionnaireTypes";
            viewOnlineSurveyTypesApp.viewName = "VT_QuestionnaireTypes_" + (int)SitePublicEnum.DeviceDataType.APP数据;
            viewOnlineSurveyTypesApp.sqlCommand = navigateView.ViewSQL(SitePublicEnum.DeviceDataType.APP数据, (long)SitePublicEnum.PublicDataType.调查问卷分类);
            views.Add(viewOnlineSurveyTypesApp);

            #endregion

            #region 简历分类表


            // The resume category views are keyed on T_ResumeTypes with the 简历分类 code.
            ViewContent viewRsumeTypesPC = new ViewContent();
            viewRsumeTypesPC.primaryTable = "T_ResumeTypes";
            viewRsumeTypesPC.viewName = "VT_ResumeTypes_" + (int)SitePublicEnum.DeviceDataType.PC数据;
            viewRsumeTypesPC.sqlCommand = navigateView.ViewSQL(SitePublicEnum.DeviceDataType.PC数据, (long)SitePublicEnum.PublicDataType.简历分类);
            views.Add(viewRsumeTypesPC);

            ViewContent viewRsumeTypesMobile = new ViewContent();
            viewRsumeTypesMobile.primaryTable = "T_ResumeTypes";
            viewRsumeTypesMobile.viewName = "VT_ResumeTypes_" + (int)SitePublicEnum.DeviceDataType.手机数据;
            viewRsumeTypesMobile.sqlCommand = navigateView.ViewSQL(SitePublicEnum.DeviceDataType.手机数据, (long)SitePublicEnum.PublicDataType.简历分类);
            views.Add(viewRsumeTypesMobile);

            ViewContent viewRsumeTypesWX = new ViewContent();
            viewRsumeTypesWX.primaryTable = "T_ResumeTypes";
            viewRsumeTypesWX.viewName = "VT_ResumeTypes_" + (int)SitePublicEnum.DeviceDataType.微信数据;
            viewRsumeTypesWX.sqlCommand = navigateView.ViewSQL(SitePublicEnum.DeviceDataType.微信数据, (long)SitePublicEnum.PublicDataType.简历分类);
            views.Add(viewRsumeTypesWX);

            ViewContent viewRsumeTypesApp = new ViewContent();
            viewRsumeTypesApp.primaryTable = "T_ResumeTypes";
            viewRsumeTypesApp.viewName = "VT_ResumeTypes_" + (int)SitePublicEnum.DeviceDataType.APP数据;
            viewRsumeTypesApp.sqlCommand = navigateView.ViewSQL(SitePublicEnum.DeviceDataType.APP数据, (long)SitePublicEnum.PublicDataType.简历分类);
            views.Add(viewRsumeTypesApp);

            #endregion

            #region 优惠券分类

            // No primaryTable is assigned in this region, so the field stays null, and
            // Refresh(string) selects these four only when called with null. CreateAllViews,
            // OutSQL, RefreshAllViews and DeleteAllViews still include them.
            ViewContent viewVirtualTypeAppPC = new ViewContent();
            viewVirtualTypeAppPC.viewName = "VT_VirtualTypes_" + (int)SitePublicEnum.DeviceDataType.PC数据;
            viewVirtualTypeAppPC.sqlCommand = navigateView.ViewSQL(SitePublicEnum.DeviceDataType.PC数据, (long)SitePublicEnum.PublicDataType.购物券分类);
            views.Add(viewVirtualTypeAppPC);

            ViewContent viewVirtualTypeAppMobile = new ViewContent();
            viewVirtualTypeAppMobile.viewName = "VT_VirtualTypes_" + (int)SitePublicEnum.DeviceDataType.手机数据;
            viewVirtualTypeAppMobile.sqlCommand = navigateView.ViewSQL(SitePublicEnum.DeviceDataType.手机数据, (long)SitePublicEnum.PublicDataType.购物券分类);
            views.Add(viewVirtualTypeAppMobile);

            ViewContent viewVirtualTypeAppWX = new ViewContent();
            viewVirtualTypeAppWX.viewName = "VT_VirtualTypes_" + (int)SitePublicEnum.DeviceDataType.微信数据;
            viewVirtualTypeAppWX.sqlCommand = navigateView.ViewSQL(SitePublicEnum.DeviceDataType.微信数据, (long)SitePublicEnum.PublicDataType.购物券分类);
            views.Add(viewVirtualTypeAppWX);

            ViewContent viewVirtualTypeAppApp = new ViewContent();
            viewVirtualTypeAppApp.viewName = "VT_VirtualTypes_" + (int)SitePublicEnum.DeviceDataType.APP数据;
            viewVirtualTypeAppApp.sqlCommand = navigateView.ViewSQL(SitePublicEnum.DeviceDataType.APP数据, (long)SitePublicEnum.PublicDataType.购物券分类);
            views.Add(viewVirtualTypeAppApp);

            #endregion

            #region 分类导航菜单关联表

            // The navigation link views use the same ViewSQL route as the content tables.
            // Refresh("T_Navigates") rebuilds all four.
            ViewContent viewNavigatesPC = new ViewContent();
            viewNavigatesPC.primaryTable = "T_Navigates";
            viewNavigatesPC.viewName = "VT_Navigates_" + (int)SitePublicEnum.DeviceDataType.PC数据;
            viewNavigatesPC.sqlCommand = navigateView.ViewSQL(SitePublicEnum.DeviceDataType.PC数据, (long)SitePublicEnum.PublicDataType.分类导航菜单关联表);
            views.Add(viewNavigatesPC);

            ViewContent viewNavigatesMobile = new ViewContent();
            viewNavigatesMobile.primaryTable = "T_Navigates";
            viewNavigatesMobile.viewName = "VT_Navigates_" + (int)SitePublicEnum.DeviceDataType.手机数据;
            viewNavigatesMobile.sqlCommand = navigateView.ViewSQL(SitePublicEnum.DeviceDataType.手机数据, (long)SitePublicEnum.PublicDataType.分类导航菜单关联表);
            views.Add(viewNavigatesMobile);

            ViewContent viewNavigatesWX = new ViewContent();
            viewNavigatesWX.primaryTable = "T_Navigates";
            viewNavigatesWX.viewName = "VT_Navigates_" + (int)SitePublicEnum.DeviceDataType.微信数据;
            viewNavigatesWX.sqlCommand = navigateView.ViewSQL(SitePublicEnum.DeviceDataType.微信数据, (long)SitePublicEnum.PublicDataType.分类导航菜单关联表);
            views.Add(viewNavigatesWX);

            ViewContent viewNavigatesApp = new ViewContent();
            viewNavigatesApp.primaryTable = "T_Navigates";
            viewNavigatesApp.viewName = "VT_Navigates_" + (int)SitePublicEnum.DeviceDataType.APP数据;
            viewNavigatesApp.sqlCommand = navigateView.ViewSQL(SitePublicEnum.DeviceDataType.APP数据, (long)SitePublicEnum.PublicDataType.分类导航菜单关联表);
            views.Add(viewNavigatesApp);

            #endregion

            #region 运费

            // VF8_CarriageCost_1 keeps a cost row when it names a province (ProvinceId > 0) or
            // when its carriage company has only that one row. For example, a company with a
            // country-level row (ProvinceId -1) and a row for province 3 has a count of 2, so only
            // the province row survives. A company whose single row has ProvinceId -1 keeps that
            // row.
            ViewContent viewCarriageCost = new ViewContent();
            viewCarriageCost.primaryTable = "F8_CarriageCost";
            viewCarriageCost.viewName = "VF8_CarriageCost_1";
            // The correlated count runs for each row of a against the whole F8_CarriageCost table,
            // matching on CarriageCompanyId.
            viewCarriageCost.sqlCommand = @"
                        select * 
                        from F8_CarriageCost a 
                        where a.ProvinceId>0 or (
                            select count(*) 
                            from F8_CarriageCost b 
                            where b.CarriageCompanyId=a.CarriageCompanyId)=1
            ";
            views.Add(viewCarriageCost);

            // This entry must stay after VF8_CarriageCost_1 in the list, because its FROM clause
            // reads that view and creation follows list order.
            ViewContent viewCarriageCosts = new ViewContent();
            viewCarriageCosts.primaryTable = "F8_CarriageCost";
            viewCarriageCosts.viewName = "VF8_CarriageCost";
            // Left outer joins keep every row of VF8_CarriageCost_1 even when its company, way or
            // region is missing, giving NULL names. CostType 1 shows '一口价' and takes CostMoney
            // from the company's country-level row in the same country (ProvinceId, CityId and
            // AreaId all -1). CostType 2 shows '区域定价' and uses the row's own Money, and any other
            // CostType leaves both columns NULL. The type 1 subquery must find at most one such
            // row.
            viewCarriageCosts.sqlCommand = @"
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
            views.Add(viewCarriageCosts);

            #endregion

            #region 银行账户

            // StatusName is NULL for any Status other than 0 or 1, because the CASE has no ELSE.
            ViewContent viewBanks = new ViewContent();
            viewBanks.primaryTable = "F8_Banks";
            viewBanks.viewName = "VF8_Banks";
            viewBanks.sqlCommand = @"
                    select 
                        *,
                        case when Status=0 then '暂停' when Status=1 then '启用' end as StatusName 
                    from F8_Banks
            ";
            views.Add(viewBanks);

            #endregion

            #region 微信用户表

            // SexName maps 0, 1 and 2 and is NULL for any other value. The left joins keep users
            // whose country, province or city id matches nothing.
            ViewContent viewWXUsers = new ViewContent();
            viewWXUsers.primaryTable = "T_WXUsers";
            viewWXUsers.viewName = "VT_WXUsers";
            viewWXUsers.sqlCommand = @"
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
            views.Add(viewWXUsers);
            #endregion

            #region 微信素材表

                // ThumbnailName is NULL when ThumbnailId has no matching T_WXThumbnail row.
                ViewContent viewWXMaterial = new ViewContent();
                viewWXMaterial.primaryTable = "T_WXMaterial";
                viewWXMaterial.viewName = "VT_WXMaterial";
                viewWXMaterial.sqlCommand =@"
                select 
	                a.*,
	                b.FileName as ThumbnailName
                from T_WXMaterial as a
                left join T_WXThumbnail as b on a.ThumbnailId = b.Id
                    ";
                views.Add(viewWXMaterial);
            #endregion

            // Each call returns a new list, which the caller then owns.
            return views;
        }

        /// <summary>
        /// 视图信息
        /// </summary>
        private class ViewContent
        {
            /// <summary>
            /// 主表名称
            /// </summary>
            public string primaryTable;

            /// <summary>
            /// 视图名称
            /// </summary>
            public string viewName;

            /// <summary>
            /// 创建视图SQL语句
            /// </summary>
            public string sqlCommand;

            /// <summary>
            /// 刷新视图
            /// </summary>
            /// <param name="inFactory"></param>
            /// <param name="isOpenTrans"></param>
            /// <param name="erMsg"></param>
            /// <returns></returns>
            public bool Refresh(Factory inFactory, bool isOpenTrans, out string erMsg)
            {
                erMsg = string.Empty;

                // Validation runs before any connection is opened. The body is checked first, then
                // the name, and each returns false with its own message.
                if (string.IsNullOrEmpty(this.sqlCommand))
                {
                    erMsg = "SQL命令为空";
                    return false;
                }
                if (string.IsNullOrEmpty(viewName))
                {
                    erMsg = "视图名称为空";
                    return false;
                }

                // Opens with false rather than the isOpenTrans argument; that argument is used
                // only in the CloseConnection calls.
                Factory factory = FactoryTranscation.OpenConnection(inFactory, false);

                // A failed drop never stops the refresh. "Does not exist" errors are ignored,
                // other errors get one retry, and a failed retry is only logged before the CREATE
                // is attempted anyway.
                try
                {
                    factory.ExecuteNonQuery("DROP VIEW " + viewName);
                }
                catch (System.Data.SqlClient.SqlException ex1)
                {
                    // As in DeleteView, 3701 marks a view that is absent or not visible, so no
                    // retry follows.
                    if (ex1.Number != 3701)//未找到视图
                    {
                        try
                        {
                            factory.ExecuteNonQuery("DROP VIEW " + viewName);
                        }
                        catch (System.Data.SqlClient.SqlException ex)
                        {
                            SitePublicFunction.RecordMsg("删除视图失败:" + viewName + ",原因:" + ex.Message);
                        }
                    }
                }
                catch (MySqlException ex1)
                {
                    // MySQL's unknown-table error 1051 is treated the same way.
                    if (ex1.Number != 1051)//不存在表
                    {
                        try
                        {
                            factory.ExecuteNonQuery("DROP VIEW " + viewName);
                        }
                        catch (MySqlException ex)
                        {
                            SitePublicFunction.RecordMsg("删除视图失败:" + viewName + ",原因:" + ex.Message);
                        }
                    }
                }
                catch (Exception ex1)
                {
                    // For other providers the exception text decides whether the view was already
                    // gone.
                    if (!ex1.ToString().Contains("no such view"))//不存在表
                    {
                        try
                        {
                            factory.ExecuteNonQuery("DROP VIEW " + viewName);
                        }
                        catch
                        {
                            SitePublicFunction.RecordMsg("删除视图失败:" + viewName);
                        }
                    }
                }


                try
                {
                    // viewName and the body are joined into one statement, which passes through
                    // SitePublicFunction.ConvertSqlForDbs before execution. CreateAllViews does
                    // its own bracket replacement instead.
                    factory.ExecuteNonQuery(SitePublicFunction.ConvertSqlForDbs("CREATE VIEW " + viewName + " AS " + this.sqlCommand));
                }
                catch (Exception ex)
                {
                    // A failed CREATE closes with true as the third argument. erMsg gets the full
                    // exception text, and the message log also records the view name.
                    FactoryTranscation.CloseConnection(factory, isOpenTrans, true, false);
                    erMsg = ex.ToString();
                    SitePublicFunction.RecordMsg(ex.ToString() + "\r\nViewName:" + viewName);
                    return false;
                }

                // The success path closes with false in both flag positions. In this class the
                // fourth argument is always false, whereas DeleteView passes its instance flag.
                FactoryTranscation.CloseConnection(factory, isOpenTrans, false, false);
                    
                return true;
            }

            /// <summary>
            /// 删除视图
            /// </summary>
            /// <param name="inFactory"></param>
            /// <param name="isOpenTrans"></param>
            /// <param name="erMsg"></param>
            /// <returns></returns>
            public bool Delete(Factory inFactory, bool isOpenTrans, out string erMsg)
            {
                erMsg = string.Empty;

                // Only viewName is read here; primaryTable and sqlCommand are never used, so
                // DeleteAllViews can drop a name with a bare entry.
                if (string.IsNullOrEmpty(viewName))
                {
                    erMsg = "视图名称为空";
                    return false;
                }

                // Follows the same drop-and-retry pattern as SiteRefreshView.DeleteView, but
                // without the name pattern check and opening with false instead of the instance
                // flag.
                Factory factory = FactoryTranscation.OpenConnection(inFactory, false);

                try
                {
                    factory.ExecuteNonQuery("DROP VIEW " + viewName);
                }
                catch (System.Data.SqlClient.SqlException ex1)
                {
                    // 3701 counts as success; other SQL Server errors get one retry.
                    if (ex1.Number != 3701)
                    {
                        try
                        {
                            factory.ExecuteNonQuery("DROP VIEW " + viewName);
                        }
                        catch (System.Data.SqlClient.SqlException ex)
                        {
                            SitePublicFunction.RecordMsg("删除视图失败:" + viewName + ",原因:" + ex.Message);

                            // Unlike Refresh, a failed retry here ends with false. The connection
                            // is closed with the error flag and erMsg receives the exception
                            // message.
                            FactoryTranscation.CloseConnection(factory, isOpenTrans, true, false);

                            erMsg = ex.Message;

                            SitePublicFunction.RecordError(ex);

                            return false;
                        }
                    }
                }
                catch (MySqlException ex1)
                {
                    if (ex1.Number != 1051)//不存在表
                    {
                        try
                        {
                            factory.ExecuteNonQuery("DROP VIEW " + viewName);
                        }
                        catch (MySqlException ex)
                        {
                            SitePublicFunction.RecordMsg("删除视图失败:" + viewName + ",原因:" + ex.Message);

                            FactoryTranscation.CloseConnection(factory, isOpenTrans, true, false);

                            erMsg = ex.Message;

                            SitePublicFunction.RecordError(ex);

                            return false;
                        }
                    }
                }
                catch (Exception ex1)
                {
                    // Providers other than SQL Server and MySQL are matched on the "no such view"
                    // text.
                    if (!ex1.ToString().Contains("no such view"))//不存在表
                    {
                        try
                        {
                            factory.ExecuteNonQuery("DROP VIEW " + viewName);
                        }
                        catch (Exception ex)
                        {
                            SitePublicFunction.RecordMsg("删除视图失败:" + viewName);

                            FactoryTranscation.CloseConnection(factory, isOpenTrans, true, false);

                            // This branch returns the full exception text in erMsg rather than
                            // just Message.
                            erMsg = ex.ToString();

                            SitePublicFunction.RecordError(ex);

                            return false;
                        }
                    }
                }

                // Reached when the first drop worked, the view was already absent, or the retry
                // worked.
                FactoryTranscation.CloseConnection(factory, isOpenTrans, false, false);

                return true;
            }
        }
    }
}
