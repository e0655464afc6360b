/*
 * Backs up and restores the site database, choosing the method from SitePublicValue.DataProvider.
 * For mssql and mysql it writes or reads the zipped byte stream handled by the MSSQL or MySQL
 * helper. For sqlite and access it copies the database file named by the first part of the
 * connection string. Backup files live under /BackUp, and IsInsideFolder keeps any caller-supplied
 * name inside that folder. BackupData records the backup time in T_Options and returns the file
 * name and time joined by "|". RestoreData returns an empty string on success and a message
 * otherwise.
 */
using System;
using Shove.Database;
using SolteVex.Site.Business;
using SolteVex.Site.Service.Base;
using System.IO;
using System.Configuration;
using System.Web.Configuration;
using System.Web;
using System.Xml;
using System.Text.RegularExpressions;

/// <summary>
/// 数据备份功能
/// </summary>
public class EIMS3_BBackupData
{
    /// <summary>
    /// 备份文件路径
    /// </summary>
    string backFileName = string.Empty;

    /// <summary>
    /// 初始化备份类
    /// </summary>
    public EIMS3_BBackupData() { }


    /// <summary>
    /// 备份指定数据库
    /// </summary>
    /// <param name="fileName"></param>
    public EIMS3_BBackupData(string fileName) { backFileName = fileName; }


    //备份数据库功能
    public string BackupData()
    {
        // An unknown provider, or a helper that returns an empty path, makes BackupData return
        // empty without touching T_Options.
        string fullPath = string.Empty;
        if (SitePublicValue.DataProvider == "mssql")
        {
            fullPath = MSSQLBack();
        }
        else if (SitePublicValue.DataProvider == "mysql")
        {
            fullPath = MySQLBack();
        }
        else if (SitePublicValue.DataProvider == "sqlite" || SitePublicValue.DataProvider == "access")
        {
            fullPath = SQLiteBack();
        }
        else
        {
            return string.Empty;
        }

        if (string.IsNullOrEmpty(fullPath))
        {
            return string.Empty;
        }

        DateTime dtBackup = DateTime.Now;


        // The backup time is written to LastBackDataTime in T_Options. If the update throws, the
        // error is recorded and the backup result is still returned.
        DBFactory myFactory = DBFactory.Create(false);

        try
        {
            //记录最后备份时间
            myFactory.Factory.Update("T_Options", new Shove.DatabaseFactory.Factory.FieldCollect("LastBackDataTime".Split(','))
                , new Shove.DatabaseFactory.Factory.FieldValueCollect(SitePublicFunction.FormatDateTimeToString(dtBackup).Split(','))
                , "");

        }
        catch (Exception ex)
        {
            myFactory.CloseFactory(true);

            SitePublicFunction.RecordError(ex);
        }
        myFactory.CloseFactory(false);


        FileInfo fi = new FileInfo(fullPath);
        // The result is the backup file's name, then "|", then the time in a Chinese
        // year-month-day hour-minute-second pattern.
        return fi.Name + @"|" + dtBackup.ToString("yyyy年MM月dd日hh时mm分ss秒");
    }

    //还原数据库功能
    public string RestoreData()
    {
        if (string.IsNullOrEmpty(backFileName))
            return "请选择需要还原的备份文件";

        // The name is mapped under /BackUp and rejected unless it resolves inside that folder and
        // the file exists. A name such as ..\web.config resolves to the site root and is refused.
        backFileName = HttpContext.Current.Server.MapPath("/BackUp/" + backFileName);

        if (!IsInsideFolder(backFileName, HttpContext.Current.Server.MapPath("/BackUp")) || !File.Exists(backFileName))
        {
            return "备份文件不存在";
        }


        bool bOK = false;
        string erMsg = string.Empty;
        if (SitePublicValue.DataProvider == "mssql")
        {
            bOK = MSSQLRestore(out erMsg);
        }
        else if (SitePublicValue.DataProvider == "mysql")
        {
            bOK = MYSQLRestore(out erMsg);
        }
        else if (SitePublicValue.DataProvider == "sqlite" || SitePublicValue.DataProvider == "access")
        {
            bOK = SQLiteRestore(out erMsg);
        }
        else
        {
            return string.Empty;
        }

        // Only a failed restore passes a message back; success yields an empty string.
        if (bOK == false)
        {
            return erMsg;
        }

        return string.Empty;
    }



    /// <summary>
    /// 备份MSSQL数据库
    /// </summary>
    /// <returns></returns>
    private string MSSQLBack()
    {
        // The full connection string is passed to the helper, which returns the zipped backup
        // bytes. If NewBackFileName returned empty, WriteAllBytes throws, and the same catch turns
        // that into an empty path.
        string conString = ConfigurationManager.AppSettings["ConnectionString"].ToString();
        string fileName = NewBackFileName();
        try
        {
            byte[] data = MSSQL.BackupDataToZipStream(conString);
            File.WriteAllBytes(fileName, data);
        }
        catch (Exception ex)
        {
            SitePublicFunction.RecordError(ex);
            return string.Empty;
        }
        return fileName;
    }

    private string MySQLBack()
    {
        string conString = ConfigurationManager.AppSettings["ConnectionString"].ToString();
        string fileName = NewBackFileName();
        try
        {
            byte[] data = MySQL.BackupDataToZipStream(conString);
            File.WriteAllBytes(fileName, data);
        }
        catch (Exception ex)
        {
            SitePublicFunction.RecordError(ex);
            return string.Empty;
        }
        return fileName;
    }


    private string SQLiteBack()
    {

        // For file databases, the text before the first ';' is the file path. If it contains no
        // drive letter followed by a colon, it is mapped under /App_Data. Example: "site.db;..."
        // becomes App_Data\site.db, while "D:\data\site.db" is used as it is.
        string conString = ConfigurationManager.AppSettings["ConnectionString"].ToString().Split(';')[0];

        if (!Regex.IsMatch(conString, @"[a-zA-Z]:.*"))
        {
            conString = HttpContext.Current.Server.MapPath("/App_Data/" + conString);
        }
        string fileName = NewBackFileName();

        try
        {
            // The live database file overwrites any existing backup of the same name. Errors go
            // through SysError and return an empty path.
            File.Copy(conString, fileName, true);
        }
        catch (Exception ex)
        {
            SitePublicFunction.SysError( ex);
            return string.Empty;
        }
        return fileName;
    }

    /// <summary>
    /// 还原MSSQL数据库
    /// </summary>
    /// <returns></returns>
    private bool MSSQLRestore(out string erMsg)
    {
        erMsg = string.Empty;

        string conString = ConfigurationManager.AppSettings["ConnectionString"].ToString();
        // The backup file is read before the try block. The restore counts as successful only when
        // the helper reports a positive number; zero gives false with an empty message.
        byte[] bytes = File.ReadAllBytes(backFileName);
        int n = 0;
        try
        {
            n = MSSQL.RestoreDataFromZipStream(conString, bytes);
        }
        catch (Exception ex)
        {
            SitePublicFunction.RecordError(ex);
            erMsg = ex.Message;
            return false;
        }
        return n > 0;
    }

    private bool MYSQLRestore(out string erMsg)
    {
        erMsg = string.Empty;

        string conString = ConfigurationManager.AppSettings["ConnectionString"].ToString();
        byte[] bytes = File.ReadAllBytes(backFileName);
        int n = 0;
        try
        {
            n = MySQL.RestoreDataFromZipStream(conString, bytes);
        }
        catch (Exception ex)
        {
            SitePublicFunction.RecordError(ex);
            erMsg = ex.Message;
            return false;
        }
        return n > 0;
    }


    private bool SQLiteRestore(out string erMsg)
    {
        erMsg = string.Empty;
        string conString = ConfigurationManager.AppSettings["ConnectionString"].ToString().Split(';')[0];
        if (!Regex.IsMatch(conString, @"[a-zA-Z]:.*"))
        {
            conString = HttpContext.Current.Server.MapPath("/App_Data/" + conString);
        }

        try
        {
            // The backup file overwrites the live database file in place.
            File.Copy(backFileName, conString, true);

            //修改web.config文件，保证Web.config发生变化，缓存自动失效，等同手动修改
            XmlDocument doc = new XmlDocument();
            string webPath = HttpContext.Current.Server.MapPath("~/web.config");
            doc.Load(webPath);
            doc.Save(webPath);

        }
        catch (Exception ex)
        {
            SitePublicFunction.SysError(ex);
            erMsg = ex.Message;
            return false;
        }
        return true;
    }

    private string NewBackFileName()
    {
        //如果有指定所需备份的名称,则直接返回
        if (!string.IsNullOrEmpty(backFileName))
        {
            string namedPath = HttpContext.Current.Server.MapPath("/BackUp/" + backFileName);
            if (!IsInsideFolder(namedPath, HttpContext.Current.Server.MapPath("/BackUp")))
            {
                return string.Empty;
            }
            return namedPath;
        }

        //默认备份路径为/BackUp
        string path = HttpContext.Current.Server.MapPath("/BackUp");
        if (!Directory.Exists(path))
        {
            try
            {
                Directory.CreateDirectory(path);
            }
            catch (Exception ex)
            {
                SitePublicFunction.RecordError(ex);
                return string.Empty;
            }
        }
        return Path.Combine(path, DateTime.Now.ToString("yyyy-MM-dd hh-mm-ss") + "_sd.bak");
    }


    private static bool IsInsideFolder(string fullPath, string folder)
    {
        // The folder is normalised to end in exactly one separator before the case-insensitive
        // prefix test. Because of that, a path like \BackUpOld\x does not count as inside \BackUp.
        string basePath = Path.GetFullPath(folder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
        return Path.GetFullPath(fullPath).StartsWith(basePath, StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>
    /// 删除过期备份
    /// </summary>
    private void DelOldBack()
    {
        // Once five or more files exist, the names are sorted and the alphabetically first file is
        // deleted. Any delete error is ignored.
        string path = HttpContext.Current.Server.MapPath("/BackUp");
        if (!Directory.Exists(path))
        {
            return;
        }

        string[] files = Directory.GetFiles(path);
        if (files.Length < 5)
        {
            return;
        }

        Array.Sort(files);
        FileInfo fi = new FileInfo(files[0]);
        try
        {
            fi.Delete();
        }
        catch { }


    }



}
