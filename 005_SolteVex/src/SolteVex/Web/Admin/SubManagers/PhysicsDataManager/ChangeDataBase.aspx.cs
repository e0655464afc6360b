/*
 * Admin page for converting the site's embedded SQLite database to SQL Server or MySQL. On first
 * load, BindData labels the current provider and hides the conversion form unless the provider is
 * sqlite. It also sends the user to the data-manager login unless the session holds the stored
 * data-manager password value. ChangeMethod runs the conversion and reports through the static
 * convertStatus and convertMsg fields. It reads its target from the static targetConnStr,
 * toDataProvider and overData fields, which must be set before it runs. The remaining helpers open
 * a target connection and read, count, delete and insert rows over IDbConnection, choosing SQL
 * Server or MySQL classes by toDataProvider.
 */
namespace SolteVex.Web.Admin.SubManagers.PhysicsDataManager
{
    using System;
    using System.IO;
    using System.Data;
    using System.Linq;
    using System.Data.SqlClient;
    using System.Threading;
    using System.Web;
    using System.Web.Security;
    using System.Web.SessionState;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using System.Web.UI.WebControls.WebParts;
    using System.Web.UI.HtmlControls;
    using SolteVex.Site.Service.Base;
    using SolteVex.Site.Business;
    using MySql.Data.MySqlClient;
    
    public class ChangeDataBase : AdminBasePage
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;

        protected global::MenuNav NaviMenu1;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl spanDbs;

        protected global::System.Web.UI.WebControls.DropDownList ddlDatabases;

        protected global::System.Web.UI.HtmlControls.HtmlTableRow notSqlite1;

        protected global::System.Web.UI.HtmlControls.HtmlInputCheckBox cbOver;

        protected global::System.Web.UI.HtmlControls.HtmlInputText tbIP;

        protected global::System.Web.UI.HtmlControls.HtmlTableRow notSqlite2;

        protected global::System.Web.UI.HtmlControls.HtmlInputText tbDatabase;

        protected global::System.Web.UI.HtmlControls.HtmlTableRow notSqlite3;

        protected global::System.Web.UI.HtmlControls.HtmlInputText tbUid;

        protected global::System.Web.UI.HtmlControls.HtmlTableRow notSqlite4;

        protected global::System.Web.UI.HtmlControls.HtmlInputText tbPwd;

        protected global::System.Web.UI.HtmlControls.HtmlTableRow notSqlite5;

        protected global::System.Web.UI.HtmlControls.HtmlInputButton btnSubmit;

        protected global::System.Web.UI.HtmlControls.HtmlTableRow notSqlite6;

        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        /// <summary>
        /// Static, so shared by every request and page instance in the application domain:
        /// ChangeMethod sets 1 while running, 2 on success and -1 on failure.
        /// </summary>
        private static int convertStatus = 0;
        private static string convertMsg = string.Empty;
        private static Thread threadChange = null;
        /// <summary>
        /// Passed to the converter as its third argument on both the MSSQL and MySQL paths.
        /// </summary>
        private static bool overData = true;
        /// <summary>
        /// The MySQL branch of ChangeMethod appends ";charset=utf8" to this field in place.
        /// </summary>
        private static string targetConnStr = string.Empty;
        /// <summary>
        /// Compared case-sensitively with "MSSQL" and "MySQL". Any other value makes
        /// GetTargetConnection return null and QueryTarget throw, and ChangeMethod then ends with
        /// status -1 and its default failure message.
        /// </summary>
        private static string toDataProvider = string.Empty;

        protected new System.Web.Profile.DefaultProfile Profile
        {
            get
            {
                return ((System.Web.Profile.DefaultProfile)(this.Context.Profile));
            }
        }
        
        protected new System.Web.HttpApplication ApplicationInstance
        {
            get
            {
                return ((System.Web.HttpApplication)(this.Context.ApplicationInstance));
            }
        }
        
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!this.IsPostBack)
            {
                this.BindData();
            }
        }

        private void BindData()
        {
            // Only sqlite keeps the submit button and the six notSqlite rows visible, matching
            // ChangeMethod, which refuses server connection strings. Any other provider value
            // leaves the label unchanged and the form shown.
            if (SitePublicValue.DataProvider == "sqlite")
            {
                spanDbs.InnerHtml = "&nbsp;系统集成数据库";
            }
            else if (SitePublicValue.DataProvider == "mysql")
            {
                spanDbs.InnerHtml = "&nbsp;MySQL数据库";
                btnSubmit.Visible = false;
                notSqlite1.Visible = notSqlite2.Visible = notSqlite3.Visible = notSqlite4.Visible = notSqlite5.Visible = notSqlite6.Visible = false;
            }
            else if (SitePublicValue.DataProvider == "mssql")
            {
                spanDbs.InnerHtml = "&nbsp;MsSQL数据库";
                btnSubmit.Visible = false;
                notSqlite1.Visible = notSqlite2.Visible = notSqlite3.Visible = notSqlite4.Visible = notSqlite5.Visible = notSqlite6.Visible = false;
            }

            #region 判断是否登录

            // Login gate: the stored DataManagerPws must equal Session["DbsLogined"]. A missing
            // options row, an empty stored value or a mismatch all redirect to the data-manager
            // login page.
            DataTable dt = null;
            {
                DBFactory dbFactory = DBFactory.Create(false);

                try
                {
                    dt = dbFactory.Factory.Open("T_Options", new Shove.DatabaseFactory.Factory.FieldCollect(new string[] { "DataManagerPws" }), string.Empty, string.Empty, 0, 0);
                }
                catch (Exception ex)
                {
                    // The factory is closed with true on failure and false on success; after a
                    // read error the method logs and returns without redirecting.
                    dbFactory.CloseFactory(true);
                    SitePublicFunction.RecordError(ex);
                    return;
                }

                dbFactory.CloseFactory(false);

                if (dt == null || dt.Rows.Count == 0)
                {
                    Response.Redirect("/Admin/Managers/DataManager.aspx?option=16&nId=1");
                    return;
                }
            }

            if (string.IsNullOrEmpty(dt.Rows[0]["DataManagerPws"].ToString()))
            {
                Response.Redirect("/Admin/Managers/DataManager.aspx?option=16&nId=1");
                return;
            }

            // Convert.ToString turns a missing session entry into an empty string, which cannot
            // equal the non-empty stored value checked above.
            if (dt.Rows[0]["DataManagerPws"].ToString() != Convert.ToString(Session["DbsLogined"]))
            {
                Response.Redirect("/Admin/Managers/DataManager.aspx?option=16&nId=1");
                return;
            }

            #endregion
        }
        /// <summary>
        /// 转换数据库方法
        /// </summary>
        private void ChangeMethod()
        {
            // Set before any check, so convertStatus reads 1 until one of the exits below sets -1
            // or 2.
            convertStatus = 1;
            //1.首先获取源站文件路径
            string sourcePath = SitePublicFunction.GetConfigKeyValue("ConnectionString");
            // A connection string containing "server" in any case is rejected. Otherwise the value
            // is joined to App_Data as a file name, so "site.db" becomes
            // BaseDirectory\App_Data\site.db.
            if (sourcePath.ToLower().Contains("server"))
            {
                convertStatus = -1;
                convertMsg = "不支持当前数据库的转换";
                return;
            }
            string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "App_Data");

            bool blTran = false;
            string msg = string.Empty;

            path = Path.Combine(path, sourcePath);
            //当转换到SQLServer时，需要首先删除所有视图。
            SiteRefreshView srv = new SiteRefreshView();
            // Views are dropped before an MSSQL conversion and recreated on the target only after
            // a successful copy; the MySQL path does neither.
            if (toDataProvider == "MSSQL" && !srv.DeleteAllViews(out msg))
            {
                convertStatus = -1;
                convertMsg = msg;
                return;
            }
            ElbeMex.DatabaseFactory.Convert.Converter converter = new ElbeMex.DatabaseFactory.Convert.Converter();
            #region 判断转换类型
            if (toDataProvider == "MSSQL")
            {
                try
                {
                    blTran = converter.SQLiteToMSSQL(path, targetConnStr, overData, ref msg);
                }
                catch (Exception ex)
                {
                    convertStatus = -1;
                    convertMsg = ex.Message;
                    return;
                }
            }
            else if (toDataProvider == "MySQL")
            {
                targetConnStr += ";charset=utf8";
                try
                {
                    // The option suffix is added to the SQLite source argument, while the target
                    // string only gets the charset suffix added above.
                    blTran = converter.SQLiteToMySQL(path + ";socketTimeout=0;connectTimeout=0;failOverReadOnly=true;autoReconnect=true", targetConnStr, overData, ref msg);
                }
                catch (Exception ex)
                {
                    convertStatus = -1;
                    // MySQL failures keep the full exception text, while the MSSQL branch keeps
                    // only the message.
                    convertMsg = ex.ToString();
                    return;
                }
            }
            #endregion
            // The converter's message is kept here even on success and is cleared only when the
            // run reaches status 2.
            convertMsg = msg;
            if (toDataProvider == "MSSQL")
            {
                // RefreshAllViews runs after every MSSQL attempt, before blTran is checked, so a
                // refresh failure returns with its own message even when the copy itself failed.
                if (SiteRefreshView.RefreshAllViews(EIMS3_Update.LastVersionNo, out msg) == false)
                {
                    convertStatus = -1;
                    convertMsg = "创建SQlite视图失败";
                    return;
                }
            }
            // A false converter result or a negative status ends the run as failed, and the
            // default text is used only when the converter left no message.
            if (!blTran || convertStatus < 0)
            {
                convertStatus = -1;
                if (string.IsNullOrEmpty(convertMsg))
                    convertMsg = "转换数据时失败!请稍后重试";
                return;
            }

            if (toDataProvider == "MSSQL")
            {
                // Views are created against the target connection string only after the data has
                // been copied.
                if (!srv.CreateAllViews(toDataProvider, targetConnStr, out msg))
                {
                    convertStatus = -1;
                    convertMsg = "创建视图失败";
                    return;
                }
            }

            convertStatus = 2;
            convertMsg = string.Empty;
        }

        /// <summary>
        /// 获取目标数据库连接
        /// </summary>
        private IDbConnection GetTargetConnection()
        {
            // Returns an opened connection or null. Null comes both from an unknown provider and
            // from a logged open failure, and the caller owns closing a returned connection.
            IDbConnection conn;
            if (toDataProvider == "MSSQL")
            {
                conn = new SqlConnection(targetConnStr);
            }
            else if (toDataProvider == "MySQL")
            {
                conn = new MySqlConnection(targetConnStr);
            }
            else
            {
                return null;
            }

            try
            {
                conn.Open();
            }
            catch (Exception ex)
            {
            	SitePublicFunction.RecordError(ex);
                return null;
            }

            return conn;
        }
        /// <summary>
        /// 获取目标数据
        /// </summary>
        /// <param name="conn">连接对象</param>
        /// <param name="table">数据表</param>
        /// <param name="condition">查询条件(空表示不限条件)</param>
        /// <returns>数据对象</returns>
        private DataTable GetTargetData(IDbConnection conn, string table, string condition)
        {
            // condition is appended verbatim after where: table T and condition "Id>5" give
            // "select * from T where Id>5", and an empty condition reads the whole table.
            string sql = string.Empty;
            if (string.IsNullOrEmpty(condition))
            {
                sql = "select * from " + table;
            }
            else
            {
                sql = "select * from " + table + " where " + condition;
            }
            return this.QueryTarget(conn, sql);
        }
        /// <summary>
        /// 查询目标数据库
        /// </summary>
        private DataTable QueryTarget(IDbConnection conn, string sql)
        {
            // The command is cast to SqlCommand or MySqlCommand to build the matching adapter, so
            // conn must belong to the provider named in toDataProvider or the cast throws.
            IDbCommand cmd = conn.CreateCommand();
            cmd.CommandText = sql;
            IDbDataAdapter da;
            if (toDataProvider == "MSSQL")
            {
                da = new SqlDataAdapter((SqlCommand)cmd);
            }
            else if (toDataProvider == "MySQL")
            {
                da = new MySqlDataAdapter((MySqlCommand)cmd);
            }
            else
            {
                throw new Exception("无效的数据库");
            }

            DataSet ds = new DataSet();
            da.Fill(ds);
            // Fill adds a table only when the command returns a result set; with none, null is
            // returned.
            if (ds == null || ds.Tables.Count == 0)
            {

                return null;
            }

            return ds.Tables[0];
        }
        /// <summary>
        /// 获取目标表的记录数
        /// </summary>
        private long GetTargetRowCount(IDbConnection conn, string table)
        {
            // Parses the count column of the first row; the result is 0 when there is no row, and
            // 0 is also passed as StrToLong's default.
            string sql = "select count(1) as count from " + table;
            DataTable dt = QueryTarget(conn, sql);
            if (dt == null || dt.Rows.Count == 0)
                return 0;
            return Shove._Convert.StrToLong(dt.Rows[0]["count"].ToString(), 0);
        }
        /// <summary>
        /// 删除目标表数据
        /// </summary>
        private void DelTargetData(IDbConnection conn, string table)
        {
            string sql;
            // Deletes every row of the table with no condition, and the affected-row count is
            // discarded.
            sql = "delete from " + table;
            IDbCommand cmd = conn.CreateCommand();
            cmd.CommandText = sql;
            cmd.ExecuteNonQuery();
        }
        /// <summary>
        /// 把临时表的数据复制到目标表
        /// </summary>
        private void CopyData(IDbConnection conn, string table, DataTable dtTemp)
        {
            //构建命令对象
            IDbCommand cmdIns = conn.CreateCommand();
            // Builds one parameterised insert from dtTemp's columns and runs it once per row.
            // Names are quoted with [] for SQL Server or backticks for MySQL, and placeholders are
            // @p0, @p1 and so on in column order. For columns Id and Name the text is "insert into
            // T ([Id],[Name]) values (@p0,@p1)".
            string f = string.Empty;
            string v = string.Empty;
            string left = "[";
            string right = "]";
            int num = 0;
            if (toDataProvider == "MySQL")
            {
                left = right = "`";
            }
            foreach (DataColumn dc in dtTemp.Columns)
            {
                f += "," + left + dc.ColumnName + right;
                v += ",@p" + num;
                num++;
            }
            cmdIns.CommandText = "insert into " + table + " (" + f.TrimStart(',') + ") values (" + v.TrimStart(',') + ")";

            // The parameter list is rebuilt for each row with the same names and column order used
            // in the command text.
            foreach (DataRow dr in dtTemp.Rows)
            {
                cmdIns.Parameters.Clear();
                num = 0;
                foreach (DataColumn dc in dtTemp.Columns)
                {
                    IDataParameter param = cmdIns.CreateParameter();
                    param.ParameterName = "@p" + num;
                    //单独对日期类型处理
                    if (dr[dc].GetType().Name == "DateTime")
                    {
                        // DateTime values are reparsed from their string form and reformatted by
                        // FormatDateTimeToString, with the current time as yyyy-MM-dd HH:mm:ss
                        // given as StrToDateTime's second argument.
                        param.Value = SitePublicFunction.FormatDateTimeToString(Shove._Convert.StrToDateTime(dr[dc].ToString(), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")));
                    }
                    else
                    {
                        // All other values, DBNull included, are bound unchanged.
                        param.Value = dr[dc];
                    }
                    cmdIns.Parameters.Add(param);
                    num++;
                }
                cmdIns.ExecuteNonQuery();
            }
        }
    }
}
