/*
 * Brings a restored site up to the current page code and database layout. For pages, SEO heads and
 * script fixes are handed to UpdateSEO and UpdateJavascriptCode, while ReplaceCode rewrites the
 * .js and .css references of .aspx pages itself. ExecAll walks TableRelation.MasterToExtend and
 * calls Split for each pair. Split opens its own factory, finds the extend class by reflection,
 * creates and registers the extend table, and copies every master row once per device type. Split
 * returns true when there is nothing to do, so running ExecAll again leaves split tables alone.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using Shove;
using Shove.DatabaseFactory;
using SolteVex.Site.Business.Navigate.Base;
using SolteVex.Site.Log;
using SolteVex.Site.Service.Base;

namespace SolteVex.Site.Business.Navigate.Update
{
    /// <summary>
    /// 站点页面升级: brings the pages of a site folder (after a restore) up to the current code:
    /// the SEO head of the pages, the script/style references and the patched scripts.
    /// </summary>
    public class Update_SplitTable
    {
        /// <summary>
        /// Rewrites the head of the folder's pages for the SEO values (UpdateSEO), and of its m
        /// folders when searchSubDir is set.
        /// </summary>
        public bool UpdatePage(DirectoryInfo folder, bool searchSubDir)
        {
            return new UpdateSEO().ChangePage(folder, searchSubDir);
        }

        /// <summary>
        /// Matches from &lt;script or &lt;link to the last .js or .css reference on that line that
        /// ends in a quote, since the leading .* is greedy and never crosses a line break.
        /// </summary>
        private static readonly Regex REG_REGISTE = new Regex(@"<(script|link)\s+.*(\.js.*?['""]|\.css.*?['""])", RegexOptions.IgnoreCase);

        /// <summary>
        /// Gives the .js and .css references of the folder's pages (and of its m folders) a new
        /// time stamp, so that browsers load the scripts and styles of the restored site.
        /// </summary>
        public void ReplaceCode(DirectoryInfo folder)
        {
            // A fresh DirectoryInfo reads the folder's state anew, so Exists reflects the disk now
            // rather than what the passed object held.
            folder = new DirectoryInfo(folder.FullName);
            if (!folder.Exists)
            {
                return;
            }
            // Taken once per call, so all pages of this folder share one value; each m folder gets
            // its own when recursed into.
            string stamp = DateTime.Now.Ticks.ToString();
            foreach (FileInfo file in folder.GetFiles("*.aspx"))
            {
                try
                {
                    string content = File.ReadAllText(file.FullName, Encoding.UTF8);
                    // For the match <script src="a.js?v=1" the trailing quote is trimmed,
                    // everything from the first ? is cut, and ?d= plus the stamp and the original
                    // last character are appended, giving <script src="a.js?d=stamp".
                    string newContent = REG_REGISTE.Replace(content, delegate(Match match)
                    {
                        string word = match.Value.TrimEnd(new char[] { '\"', '\'' });
                        return word.Split(new char[] { '?' })[0] + "?d=" + stamp + match.Value.Substring(match.Value.Length - 1);
                    });
                    // Pages with no match, or an identical result, are not rewritten.
                    if (newContent != content)
                    {
                        File.WriteAllText(file.FullName, newContent, Encoding.UTF8);
                    }
                }
                catch (Exception ex)
                {
                    // A page that fails is logged and skipped; the remaining pages still run.
                    RuntimeLog.Write.Error("替换代码" + file.FullName, ex);
                }
            }
            foreach (DirectoryInfo dir in folder.GetDirectories())
            {
                // Only subfolders named m or M are visited, and the same rule applies inside them.
                if (dir.Name == "m" || dir.Name == "M")
                {
                    ReplaceCode(dir);
                }
            }
        }

        /// <summary>
        /// Applies the script fixes of UpdateJavascriptCode to the folder.
        /// </summary>
        public void ReplaceJavascriptCode(DirectoryInfo folder)
        {
            new UpdateJavascriptCode().ReplaceJavascript(folder);
        }

        /// <summary>
        /// 拆分大字段表: gives each master table of TableRelation.MasterToExtend its extend table
        /// (named like T_Products -> T_ProductExtends) under the extend id: the columns are Id,
        /// DeviceType, MasterId, the fields of the extend class (its QueryFields) and the master's
        /// own non-system fields that are no big field (what the views read from the extend table);
        /// every master row gets one row per device type 1 to 4 with the values the master holds.
        /// The table and its columns are registered in T_Tables and T_TableColumns. A master table
        /// the site lacks, or one whose extend table is registered already, is passed over.
        /// </summary>
        public bool ExecAll()
        {
            // Stops at the first failed pair; pairs already split stay as they are.
            foreach (KeyValuePair<long, long> item in TableRelation.MasterToExtend)
            {
                if (!Split(item.Key, item.Value))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Column set of T_TableColumns, used both to read the master's registrations and to copy
        /// them in this same order to the extend table.
        /// </summary>
        private static readonly string[] COLUMN_FIELDS = new string[] { "TableId", "ColumnName", "ColumnAliasName", "ColumnType", "ColumnLength", "ColumnRadixPoint", "ColumnInitValue", "ColumnEditType", "isSystem", "isShow", "IsMust", "IsReadOnly", "DisplayOrder", "Description", "Order", "MColumnName", "AppColumnName", "WeixinColumnName" };

        private bool Split(long masterId, long extendId)
        {
            // A null Factory means the connection could not be opened, and the pair counts as
            // failed.
            DBFactory dbFactory = DBFactory.Create(true);
            if (dbFactory.Factory == null)
            {
                return false;
            }
            try
            {
                DataTable tables = dbFactory.Factory.Open("T_Tables", new Factory.FieldCollect("Id", "Name", "AliasName"), "Id=" + masterId + " or Id=" + extendId, "", 0, 0);
                // Both ids are read in one query. A registered extend id means the split already
                // ran, and a missing master leaves nothing to split; both end with success.
                if (tables.Select("Id=" + extendId).Length > 0 || tables.Select("Id=" + masterId).Length == 0)
                {
                    dbFactory.CloseFactory(false);
                    return true;
                }
                DataRow master = tables.Select("Id=" + masterId)[0];
                string masterName = master["Name"].ToString();
                // A trailing lower-case s is dropped before Extends: T_Products gives
                // T_ProductExtends, T_Info gives T_InfoExtends.
                string extendName = (masterName.EndsWith("s") ? masterName.Substring(0, masterName.Length - 1) : masterName) + "Extends";

                // where 1=0 returns no rows, only the master's columns with their CLR types.
                DataTable masterColumns = dbFactory.Factory.ExecuteQuery(UpdateFactory.ConvertToOtherSQL("select * from [" + masterName + "] where 1=0"));
                DataTable registered = dbFactory.Factory.Open("T_TableColumns", new Factory.FieldCollect(COLUMN_FIELDS), "TableId=" + masterId, "", 0, 0);

                Type extendClass = null;
                List<string> fields = new List<string>();
                // The first type in ProductExtend's namespace declaring public static TableID and
                // QueryFields with TableID equal to extendId becomes the extend class. QueryFields
                // must be a string array. When no type matches, only the master's columns are
                // used.
                foreach (Type type in typeof(TableRelation).Assembly.GetTypes())
                {
                    FieldInfo tableId = type.GetField("TableID", BindingFlags.Static | BindingFlags.Public | BindingFlags.DeclaredOnly);
                    FieldInfo queryFields = type.GetField("QueryFields", BindingFlags.Static | BindingFlags.Public | BindingFlags.DeclaredOnly);
                    if (type.Namespace == typeof(Device.ProductExtend).Namespace && tableId != null && queryFields != null && Convert.ToInt64(tableId.GetValue(null)) == extendId)
                    {
                        extendClass = type;
                        fields.AddRange((string[])queryFields.GetValue(null));
                        break;
                    }
                }
                foreach (DataRow dr in registered.Rows)
                {
                    // A NULL isSystem counts as false. Columns of type text are left out, so only
                    // short non-system master columns join the extend table.
                    if (!Convert.ToBoolean(dr["isSystem"] is DBNull ? 0 : dr["isSystem"]) && dr["ColumnType"].ToString().ToLower() != "text")
                    {
                        fields.Add(dr["ColumnName"].ToString());
                    }
                }

                // Id, DeviceType and MasterId always lead, which is why done starts with their
                // lower-case names.
                StringBuilder create = new StringBuilder("CREATE TABLE [" + extendName + "] (\r\n[Id] INTEGER PRIMARY KEY AUTOINCREMENT,\r\n[DeviceType] INTEGER,\r\n[MasterId] INTEGER");
                List<string> copied = new List<string>();
                List<string> done = new List<string>(new string[] { "id", "devicetype", "masterid" });
                foreach (string field in fields)
                {
                    // Names are compared in lower case, so a QueryFields entry and a registered
                    // column differing only in case give one column.
                    if (done.Contains(field.ToLower()))
                    {
                        continue;
                    }
                    done.Add(field.ToLower());
                    // Doubling quotes keeps a name containing ' a valid DataTable filter.
                    DataRow[] rows = registered.Select("ColumnName='" + field.Replace("'", "''") + "'");
                    string columnType;
                    // Type order: registered ColumnType first, with the length added to a char
                    // type lacking one (NVARCHAR and length 50 give NVARCHAR(50)); then the master
                    // column's CLR type; then the extend class property's type; then
                    // NVARCHAR(200).
                    if (rows.Length > 0 && rows[0]["ColumnType"].ToString() != "")
                    {
                        columnType = rows[0]["ColumnType"].ToString();
                        if (columnType.ToLower().Contains("char") && !columnType.Contains("(") && _Convert.StrToInt(rows[0]["ColumnLength"].ToString(), 0) > 0)
                        {
                            columnType += "(" + rows[0]["ColumnLength"] + ")";
                        }
                    }
                    else if (masterColumns.Columns.Contains(field))
                    {
                        columnType = ColumnType(masterColumns.Columns[field].DataType);
                    }
                    else
                    {
                        PropertyInfo property = extendClass == null ? null : extendClass.GetProperty(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.IgnoreCase);
                        columnType = ColumnType(property == null ? typeof(string) : property.PropertyType);
                    }
                    create.Append(",\r\n[").Append(field).Append("] ").Append(columnType);
                    // Only fields present in the master are copied into the new rows below.
                    if (masterColumns.Columns.Contains(field))
                    {
                        copied.Add(field);
                    }

                    // A registered master column is copied with TableId switched to extendId. Any
                    // other field gets a minimal row marked system and hidden.
                    if (rows.Length > 0)
                    {
                        Factory.FieldValueCollect values = new Factory.FieldValueCollect();
                        foreach (string name in COLUMN_FIELDS)
                        {
                            values.Add(name == "TableId" ? (object)extendId : rows[0][name]);
                        }
                        dbFactory.Factory.Insert("T_TableColumns", new Factory.FieldCollect(COLUMN_FIELDS), values);
                    }
                    else
                    {
                        dbFactory.Factory.Insert("T_TableColumns", new Factory.FieldCollect("TableId", "ColumnName", "ColumnAliasName", "ColumnType", "isSystem", "isShow", "IsMust", "IsReadOnly", "MColumnName", "AppColumnName", "WeixinColumnName"),
                            new Factory.FieldValueCollect(extendId, field, field, columnType, 1, 0, 0, 0, field, field, field));
                    }
                }
                create.Append(");");
                // The column registrations above are written before this CREATE runs; an error
                // here goes to the catch, which closes with true.
                dbFactory.Factory.ExecuteNonQuery(UpdateFactory.ConvertToOtherSQL(create.ToString()));

                foreach (string field in new string[] { "DeviceType", "MasterId" })
                {
                    // DeviceType and MasterId are registered as system, shown, read-only
                    // single-line fields.
                    dbFactory.Factory.Insert("T_TableColumns", new Factory.FieldCollect("TableId", "ColumnName", "ColumnAliasName", "ColumnType", "ColumnEditType", "isSystem", "isShow", "IsMust", "IsReadOnly", "MColumnName", "AppColumnName", "WeixinColumnName"),
                        new Factory.FieldValueCollect(extendId, field, field == "MasterId" ? "主表ID:" : "设备类型:", "INTEGER", "单行输入", 1, 1, 0, 1, field, field, field));
                }
                // Registering the extend id in T_Tables is what makes a later run skip this pair
                // at the check above.
                dbFactory.Factory.Insert("T_Tables", new Factory.FieldCollect("Id", "Name", "AliasName", "Description", "isSystem", "isDataBind"),
                    new Factory.FieldValueCollect(extendId, extendName, master["AliasName"] + "扩展表", master["AliasName"] + "扩展表", 1, 0));

                // Copied [Title] and [Price] give ",[Title],[Price]". With nothing copied, only
                // DeviceType and MasterId are filled.
                string columns = copied.Count == 0 ? "" : ",[" + string.Join("],[", copied.ToArray()) + "]";
                // One INSERT ... SELECT per device type 1 to 4, so a master with 10 rows yields 40
                // extend rows, each carrying its master's Id in MasterId.
                for (int deviceType = 1; deviceType <= 4; deviceType++)
                {
                    dbFactory.Factory.ExecuteNonQuery(UpdateFactory.ConvertToOtherSQL("INSERT INTO [" + extendName + "] ([DeviceType],[MasterId]" + columns + ") SELECT " + deviceType + ",[Id]" + columns + " FROM [" + masterName + "]"));
                }
            }
            catch (Exception ex)
            {
                // The failure is logged with the master id, and ExecAll stops.
                dbFactory.CloseFactory(true);
                RuntimeLog.Write.Error("拆分表" + masterId + "失败", ex);
                return false;
            }
            dbFactory.CloseFactory(false);
            return true;
        }

        private static string ColumnType(Type type)
        {
            // Nullable types are unwrapped first. Enums, whole numbers and bool map to INTEGER;
            // double, float and decimal map to FLOAT; DateTime maps to DATETIME; everything else
            // maps to NVARCHAR(200).
            type = Nullable.GetUnderlyingType(type) ?? type;
            if (type.IsEnum || type == typeof(int) || type == typeof(long) || type == typeof(short) || type == typeof(byte) || type == typeof(bool))
            {
                return "INTEGER";
            }
            if (type == typeof(double) || type == typeof(float) || type == typeof(decimal))
            {
                return "FLOAT";
            }
            if (type == typeof(DateTime))
            {
                return "DATETIME";
            }
            return "NVARCHAR(200)";
        }
    }
}
