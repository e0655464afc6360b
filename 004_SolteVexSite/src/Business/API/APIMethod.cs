/*
 * Helpers for the site's API layer that shape results into DataTables and XML fragments and turn
 * cookie tables into HTTP response cookies. Callers build a result table with dtResult or BuildMsg
 * and a cookie table with dtCookie, and dsReturn packs both into one DataSet. SaveCookie and
 * DelCookie read that cookie layout (name, key, value) back by column position and write or expire
 * the cookies on the current response. NormallCheck gates API access by checking a stored password
 * hash and the caller's admin visit right. The two DataTableRowToXML overloads strip tags from
 * chosen columns and emit one <Row> element per record, with each value wrapped in CDATA.
 */
namespace SolteVex.Site.Business.API
{
    using SolteVex.Site.Business;
    using SolteVex.Site.Business.Navigate;
    using SolteVex.Site.Business.Navigate.AdminRule;
    using SolteVex.Site.Business.Navigate.Base;
    using static SolteVex.Site.Log.RuntimeLog;
    using SolteVex.Site.Service.Base;
    using Shove;
    using _Security = Shove._Security;
    using static Shove.DatabaseFactory.Factory;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Reflection;
    using System.Security.Cryptography;
    using System.Security.Cryptography.X509Certificates;
    using System.Text;
    using System.Text.RegularExpressions;
    using System.Web;
    using System.Web.Security;
    using System.Web.SessionState;
	using DataHelper;
    using IService = SolteVex.Site.Business.Navigate.Base.IService;

    public class APIMethod

    {
        /// <summary>
        /// Appends one name/key/value row to a cookie table, creating the cookie, key and value
        /// columns on first use so an empty table can be passed in. The site id is appended to the
        /// cookie name, so with name "user" and site id 7 the row holds "user7". SaveCookie reads
        /// columns 0, 1 and 2 by position, so the column order matters.
        /// </summary>
        public static void dtCookie(ref DataTable dt, string cookie, string key, string value)
        {
            if (dt.Columns.Count == 0)
            {
                dt.Columns.Add("cookie");
                dt.Columns.Add("key");
                dt.Columns.Add("value");
                dt.AcceptChanges();
            }
            DataRow row = dt.NewRow();
            row[0] = cookie + SitePublicValue.SiteId.ToString();
            row[1] = key;
            row[2] = value;
            dt.Rows.Add(row);
            dt.AcceptChanges();
        }

        /// <summary>
        /// Single-column variant for cookies that only need a name, as DelCookie uses them; the
        /// site id suffix is added the same way. A table that already has three columns also
        /// accepts this row, leaving key and value unset.
        /// </summary>
        public static void dtCookie(ref DataTable dt, string cookie)
        {
            if (dt.Columns.Count == 0)
            {
                dt.Columns.Add("cookie");
                dt.AcceptChanges();
            }
            DataRow row = dt.NewRow();
            row[0] = cookie + SitePublicValue.SiteId.ToString();
            dt.Rows.Add(row);
            dt.AcceptChanges();
        }

        /// <summary>
        /// Adds a number/description row to a result table. When null is passed it creates a table
        /// named Result, which is why the parameter is ref, and it names an unnamed table Result.
        /// Columns are added only when the table has none, so repeated calls add rows to one table.
        /// </summary>
        public static void dtResult(ref DataTable dt, string number, string description)
        {
            if (dt == null)
                dt = new DataTable("Result");
            else if(string.IsNullOrEmpty(dt.TableName))
                dt.TableName = "Result";
            if (dt.Columns.Count == 0)
            {
                dt.Columns.Add("number", Type.GetType("System.String"));
                dt.Columns.Add("description", Type.GetType("System.String"));
                dt.AcceptChanges();
            }
            DataRow row = dt.NewRow();
            row["number"] = number;
            row["description"] = description;
            dt.Rows.Add(row);
            dt.AcceptChanges();
        }

        /// <summary>
        /// Builds a fresh one-row Result table; unlike the ref overload it never reuses an existing
        /// table.
        /// </summary>
        public static DataTable dtResult(string number, string description)
        {
            DataTable dt = new DataTable("Result");
            dt.Columns.Add("number", System.Type.GetType("System.String"));
            dt.Columns.Add("description", Type.GetType("System.String"));
            DataRow row = dt.NewRow();
            row["number"] = number;
            row["description"] = description;
            dt.Rows.Add(row);
            dt.AcceptChanges();
            return dt;
        }

        /// <summary>
        /// Puts the result table first and the cookie table second in one DataSet.
        /// DataSet.Tables.Add throws if either table already belongs to another DataSet.
        /// </summary>
        public static DataSet dsReturn(DataTable result, DataTable cookie)
        {
            DataSet set = new DataSet("Discuz");
            set.Tables.Add(result);
            set.Tables.Add(cookie);
            return set;
        }

        /// <summary>
        /// Turns cookie rows into response cookies on the given domain. A name that appears once
        /// becomes a single-value cookie from its value column. A name that appears several times
        /// becomes one multi-value cookie with one key per row. For example, rows (a7,k1,x),
        /// (a7,k2,y) and (b7,k,z) give cookie a7 with k1=x and k2=y, then cookie b7 with value z.
        /// </summary>
        public static void SaveCookie(DataTable cookieData, string domain)
        {
            if ((cookieData != null) && (cookieData.Rows.Count != 0))
            {
                cookieData.DefaultView.Sort = "cookie";
                // ToTable copies the rows in sorted order so rows with the same cookie name sit
                // next to each other; indexing the original Rows would still follow insertion
                // order.
                cookieData = cookieData.DefaultView.ToTable();
                for (int i = 0; i < cookieData.Rows.Count; i++)
                {
                    string cookieName = cookieData.Rows[i][0].ToString();
                    HttpCookie cookie = new HttpCookie(cookieName);
                    cookie.Domain = domain;
                    if (cookieData.Select("cookie='" + cookieName + "'").Length == 1)
                    {
                        cookie.Value = cookieData.Rows[i][2].ToString();
                    }
                    else
                    {
                        // Consumes the run of rows that share this name. On the first row with a
                        // different name, i steps back so the outer loop's increment lands on that
                        // row again and it starts the next cookie. When the run reaches the end of
                        // the table, the outer loop simply ends.
                        while (i < cookieData.Rows.Count)
                        {
                            if (cookieData.Rows[i][0].ToString() == cookieName)
                            {
                                cookie.Values[cookieData.Rows[i][1].ToString()] = cookieData.Rows[i][2].ToString();
                            }
                            else
                            {
                                i--;
                                break;
                            }
                            i++;
                        }
                    }
                    HttpContext.Current.Response.AppendCookie(cookie);
                }
            }
        }

        /// <summary>
        /// Expires each named cookie on the domain by sending an empty cookie dated one year back,
        /// which tells the browser to drop it. Only column 0 is read, so tables from either
        /// dtCookie overload work.
        /// </summary>
        public static void DelCookie(DataTable cookieData, string domain)
        {
            if ((cookieData != null) && (cookieData.Rows.Count != 0))
            {
                for (int i = 0; i < cookieData.Rows.Count; i++)
                {
                    HttpCookie cookie = new HttpCookie(cookieData.Rows[i][0].ToString());
                    cookie.Values.Clear();
                    cookie.Domain = domain;
                    cookie.Expires = DateTime.Now.AddYears(-1);
                    HttpContext.Current.Response.AppendCookie(cookie);
                }
            }
        }

        /// <summary>
        /// Checks API access in two steps. First, the MD5 of the password plus the site's public
        /// key must match the stored DataManagerPws value, ignoring case. Second, the admin user
        /// with the given id must hold the visit right. Each failure returns false and puts a
        /// one-row message into errorInfo: -1002 for a wrong password, -1003 for no visit right,
        /// and -1100 for a read error or an empty options table.
        /// </summary>
        public static bool NormallCheck(int eimsId, string password, ref DataTable errorInfo)
        {
            DBFactory idbHelper = DBFactory.Create(false);
            DataTable table = null;
            try
            {
                table = idbHelper.Factory.Open("T_Options", new FieldCollect(new string[] { "DataManagerPws" }), "", "", 0, 0);
            }
            catch (Exception exception)
            {
                // Closes the factory before returning so the connection is not left open when the
                // read fails.
                idbHelper.CloseFactory(true);
                SitePublicFunction.RecordError(exception);
                errorInfo = BuildMsg(-1100, exception.Message);
                return false;
            }
            idbHelper.CloseFactory(false);
            if ((table != null) && (table.Rows.Count != 0))
            {
                if (table.Rows[0]["DataManagerPws"].ToString().ToLower() != _Security.Encrypt.MD5(password + SitePublicFunction.PublicKey).ToLower())
                {
                    errorInfo = BuildMsg(-1002, "数据库密码错误");
                    return false;
                }
                if (AdminUser.Create((long)eimsId).IsEIMSVisitPower())
                    return true;

                errorInfo = BuildMsg(-1003, "当前犀牛账号无此网站访问权");
                return false;
            }
            errorInfo = BuildMsg(-1100, "无效的系统设置");
            return false;
        }

        /// <summary>
        /// Builds a one-row ReturnMessage table. Its Number column is typed Int16, so codes such as
        /// -1100 fit, but a number outside -32768..32767 cannot be stored in the row.
        /// </summary>
        public static DataTable BuildMsg(int number, string info)
        {
            DataTable dt = new DataTable();
            dt.TableName = "ReturnMessage";
            dt.Columns.Add("Number", Type.GetType("System.Int16"));
            dt.Columns.Add("Msg", Type.GetType("System.String"));
            dt.AcceptChanges();
            DataRow row = dt.NewRow();
            row["Number"] = number;
            row["Msg"] = info;
            dt.Rows.Add(row);
            dt.AcceptChanges();
            return dt;
        }

        public static string BuildXMLMsg(int number, string info)
        {
            return string.Concat(new object[] { "<Result Number=\"", number, "\" Msg=\"", info, "\"></Result>" });
        }


        /// <summary>
        /// Normalises a query result for the API. A null or empty table is replaced by a one-row
        /// -1004 result; otherwise the table is only renamed. An empty tableName falls back to
        /// Result in both cases, so the caller always gets a named table with at least one row.
        /// </summary>
        public static DataTable ReturnTable(DataTable result,string tableName)
        {
            if(result==null || result.Rows.Count==0)
            {
                result = new DataTable(string.IsNullOrEmpty(tableName)?"Result":tableName);
                APIMethod.dtResult(ref result, "-1004", "无数据");
                return result;
            }
            result.TableName = string.IsNullOrEmpty(tableName) ? "Result" : tableName;
            return result;
        }

        /// <summary>
        /// Projects service objects into an all-string table with one column per requested field.
        /// Fields spelled Id, ID or id are read from the ID property; all others go through
        /// GetPropertyToString with the device data type. Each item is cast to IService, so T must
        /// implement it or the cast throws.
        /// </summary>
        public static DataTable NavigateDataToTable<T>(SitePublicEnum.DeviceDataType dataType, List<T> data, string[] fields)
        {
            DataTable dtReturn = new DataTable();
            foreach (string field in fields)
            {
                dtReturn.Columns.Add(field, typeof(string));
            }
            foreach (T item1 in data)
            {
                IService item = (IService)(object)item1;
                DataRow dr = dtReturn.NewRow();
                foreach (string field in fields)
                {
                    if (field == "Id" || field == "ID" || field == "id")
                    {
                        dr[field] = item.ID.ToString();
                    }
                    else
                    {
                        dr[field] = item.GetPropertyToString(dataType, field);
                    }
                }
                dtReturn.Rows.Add(dr);
            }
            return dtReturn;
        }

        /// <summary>
        /// Serialises every row as a &lt;Row&gt; element with one child per column.
        /// filterHtmlescapeColumns is a comma list whose brackets are dropped, so
        /// "[Title],[Content]" names Title and Content. Tags are stripped from those columns in the
        /// table itself before serialising, and names not in the table are skipped. The regex
        /// removes text from a &lt; followed by a letter or slash up to the next &gt;, so
        /// "&lt;b&gt;hi&lt;/b&gt;" becomes "hi" while "a &lt; b" stays.
        /// </summary>
        public static string DataTableRowToXML(DataTable result, string filterHtmlescapeColumns)
        {
            filterHtmlescapeColumns = filterHtmlescapeColumns.Replace("[", "").Replace("]", "");
            string[] fields = filterHtmlescapeColumns.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            StringBuilder sb = new StringBuilder();
            foreach (string field in fields)
            {
                if (!result.Columns.Contains(field))
                    continue;
                foreach (DataRow row in result.Rows)
                {
                    row[field] = Regex.Replace(row[field].ToString(), "<[a-zA-Z/].*?>", "");
                }
            }
            foreach (DataRow dr in result.Rows)
            {
                sb.AppendLine("<Row>");
                foreach (DataColumn dc in result.Columns)
                {
                    // DateTime values are rewritten as yyyy-MM-dd HH:mm:ss, with the current time
                    // passed to StrToDateTime as the fallback argument.
                    if (dr[dc].GetType().Name == "DateTime")
                    {
                        if (string.IsNullOrEmpty(dr[dc].ToString()))
                            sb.AppendLine("<" + dc.ColumnName + "></" + dc.ColumnName + ">");
                        else
                            sb.AppendLine("<" + dc.ColumnName + "><![CDATA[" + _Convert.StrToDateTime(dr[dc].ToString(), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")).ToString("yyyy-MM-dd HH:mm:ss") + "]]>" + "</" + dc.ColumnName + ">");
                    }
                    else if (dr[dc].ToString().Contains("<![CDATA["))
                    {
                        //将源字符转义符转换后才可被内部CDATA包含而不报错
                        string xmlvalue = dr[dc].ToString().Replace("]]", "]]]]><![CDATA[>");
                        // This branch applies only to values that already contain a CDATA opener.
                        // Their "]]" pairs are split across two CDATA sections so they cannot
                        // close the outer section.
                        sb.AppendLine("<" + dc.ColumnName + "><![CDATA[" + xmlvalue + "]]></" + dc.ColumnName + ">");
                    }
                    else
                    {
                        sb.AppendLine("<" + dc.ColumnName + "><![CDATA[" + dr[dc] + "]]></" + dc.ColumnName + ">");
                    }
                }

                sb.AppendLine("</Row>");
            }
            return sb.ToString();
        }

        /// <summary>
        /// Builds the same XML shape from service objects instead of a table. Brackets are trimmed
        /// from fields in place, so the caller's array is changed. Tag stripping writes the cleaned
        /// text back into each object through SetProperty, so the objects themselves change too.
        /// App_TypeName and TypeName are read from the Name of the item's Type, which needs items
        /// that implement IDataContent.
        /// </summary>
        public static string DataTableRowToXML(List<IService> data, string[] fields, string filterHtmlescapeColumns)
        {
            for (int i = 0; i < fields.Length; i++)
            {
                fields[i] = fields[i].TrimStart('[').TrimEnd(']');
            }
            filterHtmlescapeColumns = filterHtmlescapeColumns.Replace("[", "").Replace("]", "");
            string[] lstFilterHtmlescapeColumns = filterHtmlescapeColumns.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            StringBuilder sb = new StringBuilder();
            foreach (string field in lstFilterHtmlescapeColumns)
            {
                foreach (IService item in data)
                {
                    ((IData)item).SetProperty(field, Regex.Replace(((IData)item).GetPropertyToString(field), "<[a-zA-Z/].*?>", ""));
                }
            }
            foreach (IService item in data)
            {
                sb.AppendLine("<Row>");
                foreach (string field in fields)
                {
                    // A leading underscore is removed only from the element name; the property
                    // lookup below still uses the full field name.
                    string fieldName = field.TrimStart('_');
                    object fieldValue = null;
                    if (field == "App_TypeName" || field == "TypeName")
                    {
                        fieldValue = ((IData)((IDataContent)item).Type).GetProperty("Name");
                    }else if(field == "Id" || field == "ID" || field == "id")
                    {
                        fieldValue = item.ID;
                    }
                    else
                    {
                        fieldValue = ((IData)item).GetProperty(field);
                    }
                    if (fieldValue.GetType().Name == "DateTime")
                    {
                        if (string.IsNullOrEmpty(fieldValue.ToString()))
                            sb.AppendLine("<" + fieldName + "></" + fieldName + ">");
                        else
                            sb.AppendLine("<" + fieldName + "><![CDATA[" + _Convert.StrToDateTime(fieldValue.ToString(), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")).ToString("yyyy-MM-dd HH:mm:ss") + "]]>" + "</" + fieldName + ">");
                    }
                    else if (fieldValue.ToString().Contains("<![CDATA["))
                    {
                        //将源字符转义符转换后才可被内部CDATA包含而不报错
                        string xmlvalue = fieldValue.ToString().Replace("]]", "]]]]><![CDATA[>");
                        sb.AppendLine("<" + fieldName+ "><![CDATA[" + xmlvalue + "]]></"+fieldName + ">");
                    }
                    else
                    {
                        sb.AppendLine("<" + fieldName + "><![CDATA[" + fieldValue + "]]></"+fieldName + ">");
                    }
                }
                sb.AppendLine("</Row>");
            }
            return sb.ToString();
        }
    }
}
