/*
 * Supplies the statement that creates the T_UpgradeLog table, written in SQLite syntax and passed
 * through UpdateFactory.ConvertToOtherSQL before callers receive it.
 */
using System.Web;

using Shove;
using SolteVex.Web.UI.WebControls;
using SolteVex.Site.Business;

/// <summary>
///  服务器激活——升级数据库(升级表字段)
/// </summary>
public static partial class EIMS3_BUpdateTableSql
{
    /// <summary>
    /// 2017.4.17
    /// 升级日志表
    /// </summary>
    public static string Create_T_UpgradeLog_Table
    {
        // Nothing is cached, so every read calls the converter again.
        get
        {
            // Callers get the converter's output, not this literal.
            return SolteVex.Site.Business.Navigate.Update.UpdateFactory.ConvertToOtherSQL(@"
                    CREATE TABLE T_UpgradeLog (
                        Id INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
                        SiteVersion NVARCHAR(32) NOT NULL COLLATE NOCASE ,
                        ServerOS NVARCHAR(64) COLLATE NOCASE ,
                        ADate TIMESTAMP,
                        Ex1 NVARCHAR(32) COLLATE NOCASE ,
                        Ex2 NVARCHAR(128) COLLATE NOCASE ,
                        Ex3 NVARCHAR(1024) COLLATE NOCASE
                    );");
        }
    }
}
