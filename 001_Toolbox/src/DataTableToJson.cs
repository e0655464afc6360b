/*
 * Turns DataTable and DataSet contents into JSON text, built by hand with StringBuilder, and
 * writes every cell as a JSON string escaped by HttpUtility.JavaScriptStringEncode. A table
 * becomes an object with one property, named after the table or a name the caller supplies, whose
 * value is an array of row objects keyed by column name. Dataset2Json wraps one such object for
 * each table.
 */
using System.Data;
using System.Text;
using System.Web;

/// <summary>
///DataTableToJson 的摘要说明
/// </summary>
public class DataTableToJson
{
    public DataTableToJson()
    {
    }


    /// <summary>
    /// 将DataTable 转成 Json的方法
    /// </summary>
    /// <param name="dt">输入DataTable 数组</param>
    /// <returns>输出Json字符串</returns>
    public static string DataTable2Json(System.Data.DataTable dt)
    {
        // Example: table "T" with columns Id and Name and one row (1, "a") gives
        // {"T":[{"Id":"1","Name":"a"}]}. Numbers are quoted too, and a DBNull cell becomes "".
        System.Text.StringBuilder jsonBuilder = new System.Text.StringBuilder();
        jsonBuilder.Append("{\"");
        jsonBuilder.Append(dt.TableName);
        jsonBuilder.Append("\":[");//first


        for (int i = 0; i < dt.Rows.Count; i++)
        {
            jsonBuilder.Append("{");
            for (int j = 0; j < dt.Columns.Count; j++)
            {
                jsonBuilder.Append("\"");
                jsonBuilder.Append(dt.Columns[j].ColumnName);
                jsonBuilder.Append("\":\"");
                jsonBuilder.Append(HttpUtility.JavaScriptStringEncode(dt.Rows[i][j].ToString()));
                jsonBuilder.Append("\",");
            }
            // Drops the comma left after the row's last field.
            jsonBuilder.Remove(jsonBuilder.Length - 1, 1);
            jsonBuilder.Append("},");
        }

        // With no rows, the last character is the "[" just written and must stay, so the trim is
        // skipped and the result is {"T":[]}.
        if (dt.Rows.Count > 0)
        {
            jsonBuilder.Remove(jsonBuilder.Length - 1, 1);
        }
        jsonBuilder.Append("]");
        jsonBuilder.Append("}");
        return jsonBuilder.ToString();
    }

    /// <summary>
    /// 将DataSet转换成Json格式
    /// </summary>
    /// <param name="ds"></param>
    /// <returns></returns>
    public static string Dataset2Json(DataSet ds)
    {
        StringBuilder json = new StringBuilder();
        json.Append("{");
        foreach (DataTable dt in ds.Tables)
        {
            // Right after the opening brace the length is 1, so a comma goes only before the
            // second and later tables.
            if (json.Length > 1)
            {
                json.Append(",");
            }
            json.Append("\"");
            json.Append(dt.TableName);
            json.Append("\":");
            // DataTable2Json returns its own object keyed by the table name, so table T appears as
            // "T":{"T":[...]}. An empty DataSet gives {}.
            json.Append(DataTable2Json(dt));
        }
        json.Append("}");
        return json.ToString();

    }

    /// <summary>
    /// 自定义json首部DataTable2Json
    /// </summary>
    /// <param name="jsonName"></param>
    /// <param name="dt"></param>
    /// <returns></returns>
    public static string DataTable2Json(string jsonName, DataTable dt)
    {
        StringBuilder Json = new StringBuilder();
        // jsonName is inserted without escaping, so it must already be valid inside a JSON string.
        // Column names and cells are escaped below.
        Json.Append("{\"" + jsonName + "\":[");

        if (dt.Rows.Count > 0)
        {
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                Json.Append("{");
                for (int j = 0; j < dt.Columns.Count; j++)
                {

                    Json.Append("\"" + HttpUtility.JavaScriptStringEncode(dt.Columns[j].ColumnName.ToString()) + "\":" + "\"" + HttpUtility.JavaScriptStringEncode(dt.Rows[i][j].ToString()) + "\"");
                    // Commas are written only between fields and between rows, so nothing needs
                    // trimming; a table with no rows gives {"name":[]}.
                    if (j < dt.Columns.Count - 1)
                    {
                        Json.Append(",");
                    }
                }
                Json.Append("}");
                if (i < dt.Rows.Count - 1)
                {
                    Json.Append(",");
                }
            }
        }
        Json.Append("]}");
        return Json.ToString();
    }
}
