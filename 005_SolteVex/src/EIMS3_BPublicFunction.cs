/*
 * Static helpers shared by the admin pages: cookies, alerts and dialog-closing script, signatures
 * and SES encryption, static-page refresh, folder scans and category drop-downs. Most members just
 * forward to SitePublicFunction, FileFactory, AfxAppConfig or EimsToHtmlHelper. The ones with
 * their own logic edit web.config, verify MD5 signatures, walk folders for media files, and render
 * parent/child category rows as indented lists. Database reads all follow one pattern: create a
 * DBFactory, open a table, call CloseFactory(true) and log on an exception, otherwise
 * CloseFactory(false), and return a neutral default on failure. The only shared state is the
 * cached owner-info flag, which lives for the whole application domain.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.IO;
using System.Reflection;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Xml;

using Shove;
using SolteVex.Ajax;
using SolteVex.Ajax.Admin;
using SolteVex.Site.Business;
using SolteVex.Site.Business.Others;
using SolteVex.Site.Business.Navigate.AdminRule;
using SolteVex.Site.Business.Navigate.Public;
using SolteVex.Site.Service.Base;

/// <summary>
/// 后台公共函数：Cookie、提示与脚本、签名与加解密、静态页刷新、下拉框填充等。
/// 与站点共用的部分交给 SitePublicFunction / FileFactory / AfxAppConfig / EimsToHtmlHelper 完成。
/// </summary>
public static class EIMS3_BPublicFunction
{
    /// <summary>
    /// Shared by every request. While it is false, each read of IsCompleteOwnerInfo repeats the
    /// cloud lookup; once it is true the lookup stops unless the setter puts it back to false.
    /// </summary>
    private static bool isCompleteOwnerInfo = false;

    /// <summary>
    /// 站长资料是否已完善：站长保存在云端的资料有站长资料页保存时必填的联系人、手机和邮箱
    /// （读到完善后记住，站长资料页保存后置为 true）
    /// </summary>
    public static bool IsCompleteOwnerInfo
    {
        get
        {
            if (!isCompleteOwnerInfo)
            {
                string msg;
                DataRow dr;
                using (SolteVex.Business.CloudBusinessLogic logic = new SolteVex.Business.CloudBusinessLogic())
                {
                    dr = logic.Cloud_Get_User_UserInformation(SitePublicValue.SiteInfo.OwnerId, out msg);
                }
                // Complete means the row exists and its name, mobile and email are all non-empty.
                // A null row counts as incomplete, and msg is ignored.
                isCompleteOwnerInfo = dr != null && !string.IsNullOrEmpty(dr["name"].ToString()) && !string.IsNullOrEmpty(dr["mobile"].ToString()) && !string.IsNullOrEmpty(dr["email"].ToString());
            }
            return isCompleteOwnerInfo;
        }
        set { isCompleteOwnerInfo = value; }
    }

    /// <summary>
    /// 网站工程文件名
    /// </summary>
    public static string projectFileName
    {
        // The value lives in SitePublicFunction, so setting it here changes it for site code as
        // well.
        get { return SitePublicFunction.ProjectFileName; }
        set { SitePublicFunction.ProjectFileName = value; }
    }

    #region Cookie

    public static string GetCookieParas(string name)
    {
        return SitePublicFunction.GetCookieParas(name);
    }

    public static void SaveCookieParas(string name, string value)
    {
        SitePublicFunction.SaveCookieParas(name, value);
    }

    public static void DelCookieParas(string name)
    {
        SitePublicFunction.DelCookie(name);
    }

    /// <summary>
    /// 当前登录的后台用户 ID（Cookie loginid）
    /// </summary>
    public static string GetLoginedId()
    {
        return GetCookieParas("loginid");
    }

    #endregion

    #region 提示与脚本

    public static void Alert(Page page, string msg)
    {
        SitePublicFunction.Alert(page, msg);
    }

    public static void Alert(Page page, string msg, string url)
    {
        SitePublicFunction.Alert(page, msg, url);
    }

    public static void runScript(string script, Page page)
    {
        SitePublicFunction.RunScript(page, script);
    }

    /// <summary>
    /// 关闭后台弹出的对话框，可选提示信息与刷新父页面
    /// </summary>
    public static void CloseDialog(string msg)
    {
        CloseDialog(msg, false);
    }

    public static void CloseDialog(string msg, bool isRefresh)
    {
        // Inside a Page the script is registered to run at page startup. From a handler or any
        // other non-Page request it is written straight into the response instead.
        Page page = HttpContext.Current.Handler as Page;
        if (page != null)
        {
            CloseDialog(page, msg, isRefresh);
            return;
        }
        HttpContext.Current.Response.Write("<script type=\"text/javascript\">" + BuildCloseDialogScript(msg, isRefresh) + "</script>");
    }

    public static void CloseDialog(Page page, string msg, bool isRefresh)
    {
        // ClientScriptManager registers a given type and key only once, so a second CloseDialog on
        // the same page type in one request adds nothing.
        page.ClientScript.RegisterStartupScript(page.GetType(), "CloseDialog", BuildCloseDialogScript(msg, isRefresh), true);
    }

    private static string BuildCloseDialogScript(string msg, bool isRefresh)
    {
        StringBuilder script = new StringBuilder();
        if (!string.IsNullOrEmpty(msg))
        {
            // The message goes inside a JavaScript double-quoted string, so CRLF pairs are dropped
            // and quotes escaped; e.g. a "b" becomes alert("a \"b\"");.
            script.Append("alert(\"" + msg.Replace("\r\n", "").Replace("\"", "\\\"") + "\");");
        }
        if (isRefresh)
        {
            // Each step has its own try/catch, so an unreachable parent does not stop the close.
            // If JqueryDialog.Close throws, the window itself is closed.
            script.Append("try{window.parent.location.reload();}catch(err){}");
        }
        script.Append("try{window.parent.JqueryDialog.Close();}catch(err){window.close();}");
        return script.ToString();
    }

    /// <summary>
    /// 跳到错误页
    /// </summary>
    public static void GoError(int errorNumber, string tip, string className)
    {
        // Redirect with endResponse false plus CompleteRequest skips the rest of the pipeline
        // without a ThreadAbortException. Code after GoError in the caller still runs, so callers
        // have to return on their own.
        HttpContext.Current.Response.Redirect("/Admin/Error.aspx?ErrorNumber=" + errorNumber.ToString() + "&Tip=" + HttpUtility.UrlEncode(tip) + "&ClassName=" + HttpUtility.UrlEncode(className), false);
        HttpContext.Current.ApplicationInstance.CompleteRequest();
    }

    /// <summary>
    /// 站长资料未完善时，提示并转到站长资料页
    /// </summary>
    public static void CheckCompleteOwnerInfo(Page page)
    {
        if (IsCompleteOwnerInfo)
        {
            return;
        }
        SitePublicFunction.Alert(page, "请先完善站长资料！", "/Admin/SubManagers/ManagerInfo.aspx");
    }

    public static string htmlEncode(string str)
    {
        return HttpUtility.HtmlEncode(str);
    }

    /// <summary>
    /// 空数据列表
    /// </summary>
    public static string BuildEmptyDataList(string msg, bool isWaring)
    {
        string fontStyle = isWaring ? "color:red" : string.Empty;
        // isWaring only turns the message paragraph red; the table itself always has no rows.
        return "<table id=\"gridList\" BindSource=" + Shove._Security.Encrypt.EncryptSES(string.Empty, SitePublicFunction.m_Key) + " class=\"dataList\"> </table>"
            + " <p style=\"text-align:center;" + fontStyle + "\">" + msg + "</p>";
    }

    #endregion

    #region 站点地址、配置、工程文件

    public static string GetUrl()
    {
        return SitePublicFunction.GetUrl();
    }

    public static string GetDomain()
    {
        return SitePublicFunction.GetDomain();
    }

    public static XmlElement GetProjectInformation(out string erMsg)
    {
        return SitePublicFunction.GetProjectInformation(out erMsg);
    }

    /// <summary>
    /// 修改 web.config 中指定节的键值（appSettings 的 add 节点）
    /// </summary>
    public static bool SetConfigKeyValue(string section, string key, string value)
    {
        string configPath = HttpContext.Current.Server.MapPath("~/web.config");
        XmlDocument doc = new XmlDocument();
        doc.Load(configPath);
        // section becomes an XPath // search, so "appSettings" finds the first such element
        // anywhere in the file. When nothing matches, false is returned and nothing is written.
        XmlNode sectionNode = doc.SelectSingleNode("//" + section);
        if (sectionNode == null)
        {
            return false;
        }
        XmlElement node = null;
        foreach (XmlNode item in sectionNode.ChildNodes)
        {
            XmlElement element = item as XmlElement;
            // Only an add element whose key matches exactly (case-sensitive) is reused. Otherwise
            // a new add element is appended, so the call inserts or updates.
            if (element != null && element.Name == "add" && element.GetAttribute("key") == key)
            {
                node = element;
                break;
            }
        }
        if (node == null)
        {
            node = doc.CreateElement("add");
            node.SetAttribute("key", key);
            sectionNode.AppendChild(node);
        }
        node.SetAttribute("value", value);
        // Changing web.config makes ASP.NET restart the application, which also clears static
        // values such as isCompleteOwnerInfo. RefreshSection lets code running before then read
        // the new value.
        doc.Save(configPath);
        ConfigurationManager.RefreshSection(section);
        return true;
    }

    /// <summary>
    /// 确保站点的私有目录（上传文件、产品图片、微信素材等）存在
    /// </summary>
    public static void CheckPrivateDirectory()
    {
        string root = HttpContext.Current.Server.MapPath("~/Private");
        // The empty entry checks ~/Private itself first. Parents are listed before their children,
        // e.g. WeiXin before WeiXin/Image.
        foreach (string folder in new string[] { "", "Files", "ProductImg", "NewsImgs", "ResumesImgs", "Comment", "WeiXin", "WeiXin/Image", "WeiXin/Thumb", "WeiXin/Voice", "WeiXin/Video" })
        {
            string path = Path.Combine(root, folder);
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
        }
    }

    /// <summary>
    /// 是否开启自动生成静态页
    /// </summary>
    public static bool IsAutoCreateHtml()
    {
        return SolteVex.Ajax.AfxAppConfig.IsAutoCreateHtml();
    }

    /// <summary>
    /// 是否还有等待同步的行业数据
    /// </summary>
    public static bool IsNeedSyncIndustryData()
    {
        DBFactory db = DBFactory.Create(false);
        DataTable dt = null;
        try
        {
            // Only whether some row with Status=0 exists matters, so one Id column and at most one
            // row are fetched. A database error is logged and reported as nothing to sync.
            dt = db.Factory.Open("T_SyncIndustryData", new Shove.DatabaseFactory.Factory.FieldCollect("Id"), "Status=0", "", 1);
        }
        catch (Exception ex)
        {
            db.CloseFactory(true);
            SitePublicFunction.RecordError(ex);
            return false;
        }
        db.CloseFactory(false);
        return dt != null && dt.Rows.Count > 0;
    }

    /// <summary>
    /// 电商后台路径：未开启购物车服务时不能进入电商管理
    /// </summary>
    public static void BusinessPath()
    {
        if (!SitePublicValue.Service.IsOpenShoppingCar)
        {
            // GoError does not end the request, so a page calling BusinessPath keeps executing
            // after it returns.
            GoError(Const.ErrorNumber.UrlParamError, "未开启电商服务！", typeof(EIMS3_BPublicFunction).FullName);
        }
    }

    /// <summary>
    /// 内容审核可选的浏览页（站点根目录下用户创建的 aspx 页面：显示名 - 页面文件名）
    /// </summary>
    public static Dictionary<string, string> GetUserCreatePage()
    {
        Dictionary<string, string> pages = new Dictionary<string, string>();
        string root = HttpContext.Current.Server.MapPath("~/");
        if (!Directory.Exists(root))
        {
            return pages;
        }
        // Only the site root is searched, without subfolders. Key and value are both the bare file
        // name, e.g. Index.aspx maps to Index.aspx.
        foreach (string file in Directory.GetFiles(root, "*.aspx"))
        {
            string name = Path.GetFileName(file);
            if (!pages.ContainsKey(name))
            {
                pages.Add(name, name);
            }
        }
        return pages;
    }

    #endregion

    #region 权限

    public static bool LoginerIsOwner()
    {
        return AdminUser.Current().IsOwer;
    }

    public static bool IsUserHasSysPower(long ruleId)
    {
        AdminUser user = AdminUser.Current();
        // The owner passes every system-rule check without ruleId being looked up.
        return user.IsOwer || user.HasSystemRule(ruleId);
    }

    /// <summary>
    /// 用户能否访问本站：大于 0 可访问
    /// </summary>
    public static int IsUserCanAccessSite(long eimsId, out string msg)
    {
        msg = string.Empty;
        // The result is only ever 1 or 0, and msg is filled only for 0.
        if (AdminUser.Create(eimsId).IsEIMSVisitPower())
        {
            return 1;
        }
        msg = "该用户无权访问本站";
        return 0;
    }

    public static string GetUserIdentity(short identity)
    {
        switch (identity)
        {
            case 1: return "软件注册者";
            case 2: return "软件使用者";
            case 3: return "网站拥有者";
            case 4: return "网站使用者";
            default: return "未知";
        }
    }

    /// <summary>
    /// 跳转到 E+（云端门户）的地址（用户、站点、版本、跳转类型经 SES 加密后作为参数）
    /// </summary>
    public static string BuildJumpEplusUrl(long userId, long siteId, string versionNo, int jumpType)
    {
        // If either id is below 1, the result is an empty string instead of a URL.
        if (userId < 1 || siteId < 1)
        {
            return string.Empty;
        }
        // The plain text is userId,siteId,versionNo,jumpType plus the local time to the second.
        // The ciphertext is URL-encoded because it travels as the p query value.
        string p = EncryptString(userId + "," + siteId + "," + versionNo + "," + jumpType + "," + DateTime.Now.ToString("yyyyMMddHHmmss"));
        return "http://" + SolteVex.MessageClient.MessageClientFunction.m_ControllerAddress + "/?p=" + HttpUtility.UrlEncode(p);
    }

    #endregion

    #region 签名与加解密

    public static string EncryptString(string str)
    {
        // Uses the same m_Key and UTF-8 as DecryptSes, so text made here round-trips through that
        // method.
        return Shove._Security.Encrypt.EncryptSES(str, SitePublicFunction.m_Key, "utf-8");
    }

    public static bool DecryptSes(string source, out string result, out string erMsg)
    {
        erMsg = string.Empty;
        result = string.Empty;
        try
        {
            // Any exception from decryption becomes false, with its message in erMsg and result
            // left empty.
            result = Shove._Security.Encrypt.DecryptSES(source, SitePublicFunction.m_Key, "utf-8");
            return true;
        }
        catch (Exception ex)
        {
            erMsg = ex.Message;
            return false;
        }
    }

    public static bool CheckSign(List<object> paras, string sign, out string erMsg)
    {
        return CheckSign(paras, sign, "utf-8", out erMsg);
    }

    /// <summary>
    /// 检查签名：参数依次拼接后加公钥的 MD5
    /// </summary>
    public static bool CheckSign(List<object> paras, string sign, string encoding, out string erMsg)
    {
        erMsg = string.Empty;
        StringBuilder source = new StringBuilder();
        if (paras != null)
        {
            foreach (object item in paras)
            {
                // Parameters are joined with no separator and null as empty text, e.g. [12, null,
                // "x"] gives "12x"; PublicKey is appended after that before hashing.
                source.Append(item == null ? string.Empty : item.ToString());
            }
        }
        // Both hashes are lower-cased first, so an upper-case hex signature also passes. A null or
        // empty sign always fails.
        if (string.IsNullOrEmpty(sign) || Shove._Security.Encrypt.MD5(source.ToString() + SitePublicFunction.PublicKey, encoding).ToLower() != sign.ToLower())
        {
            erMsg = "签名错误";
            return false;
        }
        return true;
    }

    public static DataTable ReturnErrorInfo(string erMsg)
    {
        // Callers get a one-row table named Error whose single Error column holds the message.
        // ReturnDatasetError puts this same table into a DataSet as its only table.
        DataTable dt = new DataTable("Error");
        dt.Columns.Add("Error", typeof(string));
        dt.Rows.Add(erMsg);
        return dt;
    }

    public static DataSet ReturnDatasetError(string erMsg)
    {
        DataSet ds = new DataSet();
        ds.Tables.Add(ReturnErrorInfo(erMsg));
        return ds;
    }

    #endregion

    #region 文件

    public static string GetInnerHtml(string htmlFilePath, Encoding encod)
    {
        // Each call creates and disposes its own EimsToHtmlHelper.
        using (EimsToHtmlHelper html = new EimsToHtmlHelper())
        {
            return html.GetInnerHtml(htmlFilePath, encod);
        }
    }

    public static bool SetInnerHtml(string htmlFilePath, string htmlBox, Encoding encod)
    {
        using (EimsToHtmlHelper html = new EimsToHtmlHelper())
        {
            return html.SetInnerHtml(htmlFilePath, htmlBox, encod);
        }
    }

    public static bool UnZip(string zipFile, string destFolder, ref string erMsg)
    {
        // erMsg is ref here, but FileFactory.UnZip fills it as out, so whatever the caller passed
        // in is always overwritten.
        return FileFactory.UnZip(zipFile, destFolder, out erMsg);
    }

    public static bool ZipFiles(string[] zipFiles, string targetFile, out string erMsg)
    {
        erMsg = string.Empty;
        if (!FileFactory.ZipFiles(zipFiles, targetFile))
        {
            erMsg = "压缩文件失败";
            return false;
        }
        return true;
    }

    public static void GetFolderImg(ref List<FileInfo> fileList, string root, int dataType, int fileType)
    {
        // An extension matches only as ",ext," inside a comma-bounded list, so a partial name
        // cannot match. fileType 1 means images only; any other value adds video formats.
        string suffixTypes = fileType == 1 ? ",.jpg,.bmp,.gif,.jpeg,.tif,.png,.ico," : ",.jpg,.bmp,.gif,.jpeg,.tif,.png,.flv,.wmv,.avi,.mp4,.mpeg,.ico,";
        if (!Directory.Exists(root))
        {
            return;
        }
        DirectoryInfo dirInfo = new DirectoryInfo(root);
        foreach (FileInfo file in dirInfo.GetFiles())
        {
            // With dataType 1, a file is skipped when its full path contains APP (case-sensitive)
            // anywhere, including in a parent folder name. Subfolders are still searched.
            if (dataType == 1 && file.FullName.Contains("APP"))
            {
                continue;
            }
            if (suffixTypes.Contains("," + file.Extension.ToLower() + ","))
            {
                fileList.Add(file);
            }
        }
        // Depth-first: a folder's own files are added before those of its subfolders. fileList is
        // shared across all the recursive calls and is never cleared.
        foreach (DirectoryInfo dir in dirInfo.GetDirectories())
        {
            GetFolderImg(ref fileList, dir.FullName, dataType, fileType);
        }
    }

    #endregion

    #region 静态页

    public static bool ResetNaviAspxTohtml(string navId)
    {
        using (EimsToHtmlHelper html = new EimsToHtmlHelper())
        {
            return html.RefALLAspxToHtml(_Convert.StrToLong(navId, -1), GetDomain());
        }
    }

    public static bool ResetNaviAspxToHtml(string navIdList, bool isRefreshAllHtml)
    {
        using (EimsToHtmlHelper html = new EimsToHtmlHelper())
        {
            if (isRefreshAllHtml)
            {
                // With isRefreshAllHtml the whole comma list goes to a single call.
                return html.RefALLAspxToHtmlByStr(navIdList, GetDomain());
            }
            bool result = true;
            foreach (string id in navIdList.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                // The call sits before && result, so every id is refreshed even after an earlier
                // one failed; the method returns true only if all of them succeed.
                result = html.RefALLAspxToHtmlForList(_Convert.StrToLong(id, -1), GetDomain()) && result;
            }
            return result;
        }
    }

    public static bool ResetTypeAspxToHtml(long navId, string typeIdList, bool isRefreshHtml)
    {
        using (EimsToHtmlHelper html = new EimsToHtmlHelper())
        {
            if (isRefreshHtml)
            {
                return html.RefAspxToHtmlTypeByStr(navId, typeIdList, GetDomain());
            }
            bool result = true;
            foreach (string id in typeIdList.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                // Same per-id loop as ResetNaviAspxToHtml: every type id is tried, and the result
                // is the AND of all of them.
                result = html.RefAspxToHtmlTypeForList(navId, _Convert.StrToLong(id, -1), GetDomain()) && result;
            }
            return result;
        }
    }

    public static bool ResetLineAspxToHtml(long navId, string typeIdList, string lineIdList)
    {
        Navigate navigate = Navigate.Create(navId);
        DBFactory db = DBFactory.Create(false);
        try
        {
            using (EimsToHtmlHelper html = new EimsToHtmlHelper())
            {
                // typeIdList goes through StrToLong as one value, defaulting to -1. lineIdList is
                // passed on as text, together with the open factory and the navigate's content
                // table.
                bool result = html.RefAspxToHtmlContentByStr(navId, _Convert.StrToLong(typeIdList, -1), lineIdList, GetDomain(), db.Factory, navigate.ContentTable);
                // The session is closed with !result, so a failed refresh passes the same true
                // argument as the exception path.
                db.CloseFactory(!result);
                return result;
            }
        }
        catch (Exception ex)
        {
            db.CloseFactory(true);
            SitePublicFunction.RecordError(ex);
            return false;
        }
    }

    /// <summary>
    /// 数据保存后更新栏目、类别与内容的静态页
    /// </summary>
    public static void DoHtmlUpDate(long navId, long typeId, long lineId)
    {
        // Pages are refreshed from narrowest to widest: content, then category, then the navigate
        // itself. Each bool result is discarded, so a failure does not stop the next step.
        ResetLineAspxToHtml(navId, typeId.ToString(), lineId.ToString());
        ResetTypeAspxToHtml(navId, typeId.ToString(), false);
        ResetNaviAspxTohtml(navId.ToString());
    }

    #endregion

    #region 栏目与字段

    /// <summary>
    /// 表的类型：0 非栏目表，1 类别表，2 内容表（EIMS3_BEnum.TableType）
    /// </summary>
    public static EIMS3_BEnum.TableType GetNavigateDatatype(string tableName)
    {
        DBFactory db = DBFactory.Create(false);
        DataTable tables = null;
        DataTable navigateTypes = null;
        try
        {
            // Both tables are read in full and matched in memory.
            tables = db.Factory.Open("T_Tables", new Shove.DatabaseFactory.Factory.FieldCollect("Id", "Name"), "", "", 0, 0);
            navigateTypes = db.Factory.Open("T_NavigateTypes", new Shove.DatabaseFactory.Factory.FieldCollect("TypeTable", "ContentTable"), "", "", 0, 0);
        }
        catch (Exception ex)
        {
            db.CloseFactory(true);
            SitePublicFunction.RecordError(ex);
            return EIMS3_BEnum.TableType.非栏目表;
        }
        db.CloseFactory(false);
        if (tables == null || navigateTypes == null)
        {
            return EIMS3_BEnum.TableType.非栏目表;
        }
        string tableId = null;
        foreach (DataRow row in tables.Rows)
        {
            // Table names compare case-insensitively. If none matches, tableId stays null, which
            // never equals a ToString result, so the answer falls through to 非栏目表.
            if (string.Equals(row["Name"].ToString(), tableName, StringComparison.OrdinalIgnoreCase))
            {
                tableId = row["Id"].ToString();
                break;
            }
        }
        // The first row that matches wins, and within a row TypeTable is checked before
        // ContentTable.
        foreach (DataRow row in navigateTypes.Rows)
        {
            if (row["TypeTable"].ToString() == tableId)
            {
                return EIMS3_BEnum.TableType.类别表;
            }
            if (row["ContentTable"].ToString() == tableId)
            {
                return EIMS3_BEnum.TableType.内容表;
            }
        }
        return EIMS3_BEnum.TableType.非栏目表;
    }

    /// <summary>
    /// 字段的数据库类型对应的字段类型
    /// </summary>
    public static EIMS3_BEnum.FieldType GetFieldType(string columnType)
    {
        // Types match by prefix after trimming and upper-casing. For example, " int " and
        // "INTEGER" give 数字型, "datetime2" and "TIMESTAMP" give 日期型, and "boolean" gives 是否型. Null,
        // empty or any unmatched type falls to 文本型.
        string type = (columnType ?? string.Empty).Trim().ToUpper();
        if (type.StartsWith("INT") || type.StartsWith("BIGINT") || type.StartsWith("SMALLINT") || type.StartsWith("TINYINT")
            || type.StartsWith("FLOAT") || type.StartsWith("DOUBLE") || type.StartsWith("REAL") || type.StartsWith("DECIMAL")
            || type.StartsWith("NUMERIC") || type.StartsWith("MONEY"))
        {
            return EIMS3_BEnum.FieldType.数字型;
        }
        if (type.StartsWith("BIT") || type.StartsWith("BOOL"))
        {
            return EIMS3_BEnum.FieldType.是否型;
        }
        if (type.StartsWith("DATE") || type.StartsWith("TIME"))
        {
            return EIMS3_BEnum.FieldType.日期型;
        }
        return EIMS3_BEnum.FieldType.文本型;
    }

    /// <summary>
    /// 查询条件中按等值匹配的字段类型（数字、是否、日期）
    /// </summary>
    public static bool IsEquelField(string dataType)
    {
        // Numbers, bits and dates are all treated as equality fields; only text is not.
        return GetFieldType(dataType) != EIMS3_BEnum.FieldType.文本型;
    }

    /// <summary>
    /// 栏目内容表中作为名称显示的列
    /// </summary>
    public static string GetContentDataNameCol(string navId)
    {
        Navigate navigate = Navigate.Create(_Convert.StrToLong(navId, -1));
        DBFactory db = DBFactory.Create(false);
        DataTable dt = null;
        try
        {
            // The filter 1=0 returns no rows but still brings back the column schema, which is all
            // this needs. Title is chosen only when Name is absent, and any failure falls back to
            // Name.
            dt = db.Factory.Open(navigate.ContentTable, new Shove.DatabaseFactory.Factory.FieldCollect("*"), "1=0", "", 1);
        }
        catch (Exception ex)
        {
            db.CloseFactory(true);
            SitePublicFunction.RecordError(ex);
            return "Name";
        }
        db.CloseFactory(false);
        if (dt != null && !dt.Columns.Contains("Name") && dt.Columns.Contains("Title"))
        {
            return "Title";
        }
        return "Name";
    }

    /// <summary>
    /// 按模块、栏目与设备类型取数据类型的查询条件（DeviceP = 1 等），并给出设备标识
    /// </summary>
    public static string GetDataTypeColumn(SitePublicEnum.Model model, long navigateId, int dataType, out string fieldName)
    {
        return new SiteBackGroundLogic.BackLogic().GetDataTypeColumn(model, (int)navigateId, dataType, out fieldName);
    }

    /// <summary>
    /// 按层级向下拉框添加类别（子类别缩进显示）
    /// </summary>
    public static void DropDownAddSubType<T>(DropDownList dropDown, List<T> items, long parentId, int level, string valueField, string textField)
    {
        if (items == null)
        {
            return;
        }
        foreach (T item in items)
        {
            long itemParentId = _Convert.StrToLong(GetMemberValue(item, "ParentId"), 0);
            // A parentId below 1 selects the roots, whose ParentId is below 1 or unreadable
            // (StrToLong gives 0). Otherwise only direct children of parentId match.
            bool isChild = parentId < 1 ? itemParentId < 1 : itemParentId == parentId;
            if (!isChild)
            {
                continue;
            }
            string value = GetMemberValue(item, valueField);
            // One full-width space per level, then ├; e.g. level 2 puts two full-width spaces and
            // ├ before the text.
            string prefix = level > 0 ? new string('　', level) + "├" : string.Empty;
            dropDown.Items.Add(new ListItem(prefix + GetMemberValue(item, textField), value));

            long id = _Convert.StrToLong(value, -1);
            // Children are added right after their parent, giving depth-first order. The id !=
            // itemParentId guard keeps an item that is its own parent from recursing forever.
            // Items with a non-positive or non-numeric id get no children.
            if (id > 0 && id != itemParentId)
            {
                DropDownAddSubType<T>(dropDown, items, id, level + 1, valueField, textField);
            }
        }
    }

    private static string GetMemberValue(object item, string name)
    {
        if (item == null)
        {
            return string.Empty;
        }
        Type type = item.GetType();
        // Lookup order is public instance property, then public field, both ignoring case. A null
        // value becomes an empty string.
        PropertyInfo property = type.GetProperty(name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
        if (property != null)
        {
            object value = property.GetValue(item, null);
            return value == null ? string.Empty : value.ToString();
        }
        FieldInfo field = type.GetField(name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
        if (field != null)
        {
            object value = field.GetValue(item);
            return value == null ? string.Empty : value.ToString();
        }
        // A column kept per device (a news category's Name is in its extend table) is read for PC.
        if (item is SolteVex.Site.Business.Navigate.Base.IService service)
        {
            // Reached only when the type has neither a property nor a field with this name.
            // Anything else without one yields an empty string.
            return service.GetPropertyToString(SitePublicEnum.DeviceDataType.PC数据, name);
        }
        return string.Empty;
    }

    /// <summary>
    /// 在容器中生成某设备的类别下拉框
    /// </summary>
    public static void FillDropdownTypes(string typeTable, HtmlGenericControl container, SitePublicEnum.DeviceDataType deviceType,
        long selectedId, string condition, string textField, string valueField, string onChange)
    {
        // Rows are limited to the given device's DataType, and any condition is ANDed in
        // parentheses, e.g. "IsShow=1" becomes "and (IsShow=1)" after the DataType test.
        string where = "[DataType]=" + ((int)deviceType).ToString();
        if (!string.IsNullOrEmpty(condition))
        {
            where += " and (" + condition + ")";
        }
        DBFactory db = DBFactory.Create(false);
        DataTable dt = null;
        try
        {
            // Sorting by ParentId and then by the value field lists siblings in id order.
            dt = db.Factory.Open(typeTable, new Shove.DatabaseFactory.Factory.FieldCollect(valueField, textField, "ParentId"), where, "[ParentId],[" + valueField + "]");
        }
        catch (Exception ex)
        {
            db.CloseFactory(true);
            SitePublicFunction.RecordError(ex);
            return;
        }
        db.CloseFactory(false);

        StringBuilder html = new StringBuilder();
        // The select's id is the container's ClientID plus _types. The first option, -1, is the
        // placeholder meaning no category chosen.
        html.Append("<select id=\"" + container.ClientID + "_types\" onchange=\"" + HttpUtility.HtmlAttributeEncode(onChange) + "\">");
        html.Append("<option value=\"-1\">请选择类别</option>");
        if (dt != null)
        {
            AppendTypeOptions(html, dt, 0, 0, selectedId, textField, valueField);
        }
        html.Append("</select>");
        container.InnerHtml = html.ToString();
    }

    private static void AppendTypeOptions(StringBuilder html, DataTable dt, long parentId, int level, long selectedId, string textField, string valueField)
    {
        foreach (DataRow row in dt.Rows)
        {
            long rowParentId = _Convert.StrToLong(row["ParentId"].ToString(), 0);
            // Same parent rule as DropDownAddSubType: at the top only rows with ParentId below 1
            // are taken, and below that only direct children.
            if ((parentId < 1 && rowParentId >= 1) || (parentId >= 1 && rowParentId != parentId))
            {
                continue;
            }
            long id = _Convert.StrToLong(row[valueField].ToString(), -1);
            // An option gets selected when its id equals selectedId, e.g. selectedId 7 marks the
            // option with value 7. If no id matches, the browser shows the placeholder.
            html.Append("<option value=\"" + id + "\"" + (id == selectedId ? " selected=\"selected\"" : string.Empty) + ">"
                + (level > 0 ? new string('　', level) + "├" : string.Empty) + HttpUtility.HtmlEncode(row[textField].ToString()) + "</option>");
            // Same recursion and self-parent guard as DropDownAddSubType, so each row's children
            // come straight after it in the list.
            if (id > 0 && id != rowParentId)
            {
                AppendTypeOptions(html, dt, id, level + 1, selectedId, textField, valueField);
            }
        }
    }

    #endregion
}
