/*
 * Exposes site operations as an ASP.NET web service: user, resume and advice inserts, paged table
 * reads, login checks, navigation and Flash menu data, image listing, cloud-side site and news
 * calls, and in-place editing of Flash banner data inside .aspx pages. Nearly every public method
 * first verifies the caller's sign over its arguments with CheckSign, then decrypts string
 * arguments with DecryptSes before it builds SQL or touches files. Database work goes through a
 * factory created inside each call, so no connection or state is shared between requests. Banner
 * editing runs UpdateFile, which picks target pages and hands each one to the splice helpers;
 * GetUpdateBannerContent rewrites the embedded XML. Failures come back as strings, codes or error
 * tables rather than exceptions.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.Security;
using System.Web.Configuration;
using System.Web.SessionState;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Web.Services;
using System.Data;
using System.Security.Cryptography;
using System.Collections.Generic;
using System.Net.Security;
using System.IO;
using SolteVex.Site.Business;
using System.Text;
using SolteVex.Site.Business.Navigate.Base;
using SolteVex.Site.Business.Navigate.Public;
using SolteVex.Site.Cache;
using System.Xml;
using SolteVex.Site.Business.Navigate.AdminRule;

/// <summary>
/// ComTransformData 的摘要说明
/// </summary>
[WebService(Namespace = "http://webservice.example/")]
[WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
public class ComTransformData : System.Web.Services.WebService
{
    /// <summary>
    /// Holds no fields; every web method works only on its own locals and its own database factory.
    /// </summary>
    public ComTransformData()
    {
    }

    /// <summary>
    /// 用户注册
    /// </summary>
    [WebMethod]
    public string InsertUser(string postCode, string address, string realityName, string telephone, string email, string sign)
    {
        // These locals receive the decrypted text, while the parameters keep the encrypted form
        // that the sign was computed over.
        string PostCode = string.Empty;
        string Address = string.Empty;
        string RealityName = string.Empty;
        string Telephone = string.Empty;
        string Email = string.Empty;
        string RetMsg = string.Empty;
        // The sign is checked over the still-encrypted values in this exact order, so a caller
        // must sign the ciphertext, not the plain text. On failure the check's own message is
        // returned unchanged.
        if (!EIMS3_BPublicFunction.CheckSign(new List<object>(new object[] { postCode, address, realityName, telephone, email }), sign, out RetMsg))
            return RetMsg;

        // The || chain stops at the first decryption that fails, so RetMsg holds that field's
        // error and the later locals stay empty.
        if (!EIMS3_BPublicFunction.DecryptSes(postCode, out PostCode, out RetMsg) || !EIMS3_BPublicFunction.DecryptSes(address, out Address, out RetMsg)
            || !EIMS3_BPublicFunction.DecryptSes(realityName, out RealityName, out RetMsg) || !EIMS3_BPublicFunction.DecryptSes(telephone, out Telephone, out RetMsg)
            || !EIMS3_BPublicFunction.DecryptSes(email, out Email, out RetMsg))
            return "签名错误:" + RetMsg;
        // Values are placed inside quoted literals after EscapeSql doubles any single quote. The
        // timestamp uses the sortable "s" pattern (yyyy-MM-ddTHH:mm:ss), and the statement text
        // first passes through ConvertSqlForDbs.
        string strSql = string.Format(SitePublicFunction.ConvertSqlForDbs("insert into T_Users ([Postcode],[Address],[RealityName],[Telephone],[Email],[DateTime]) values('{0}','{1}','{2}','{3}','{4}','{5}')")
                                , EscapeSql(PostCode), EscapeSql(Address), EscapeSql(RealityName), EscapeSql(Telephone), EscapeSql(Email), DateTime.Now.ToString("s"));


        // A fresh factory is made per call; nothing is reused across requests.
        Shove.DatabaseFactory.Factory factory = new Shove.DatabaseFactory.FactoryManager().factory;
        try
        {
            factory.ExecuteNonQuery(strSql);
            // An empty string means success. Every other return is error text: the sign message, a
            // decryption message, or the full exception text from the catch below.
            return "";
        }
        catch (Exception ex)
        {
            return ex.ToString();
        }
    }

    /// <summary>
    /// 插入简历
    /// </summary>
    [WebMethod]
    public string InsertResumes(string resumesFilePath, string jobName, string jobid, string sign)
    {
        // These locals hold the decrypted values; the parameters stay encrypted for the sign
        // check.
        string ResumesFilePath = string.Empty;
        string JobId = string.Empty;
        string JobName = string.Empty;
        string RetMsg = string.Empty;
        // The sign covers path, job name and job id in that order. Decryption runs in a different
        // order, which does not matter because the sign is checked first over the raw values.
        if (!EIMS3_BPublicFunction.CheckSign(new List<object>(new object[] { resumesFilePath, jobName, jobid }), sign, out RetMsg))
            return RetMsg;

        // The first failed decryption ends the chain, and its message is returned with the fixed
        // prefix.
        if (!EIMS3_BPublicFunction.DecryptSes(resumesFilePath, out ResumesFilePath, out RetMsg) || !EIMS3_BPublicFunction.DecryptSes(jobid, out JobId, out RetMsg)
            || !EIMS3_BPublicFunction.DecryptSes(jobName, out JobName, out RetMsg))
            return "签名错误:" + RetMsg;
        // TypeId and NavigateId are fixed literals written with every resume, and JobId is stored
        // as a quoted text literal like the other fields.
        string strSql = string.Format(SitePublicFunction.ConvertSqlForDbs("insert into T_Resumes ([TypeId],[Name],[FIleUrl],[JobId],[NavigateId],[DateTime]) values('{0}','{1}','{2}','{3}','{4}','{5}')")
                                , "1", EscapeSql(JobName), EscapeSql(ResumesFilePath), EscapeSql(JobId), "11", DateTime.Now.ToString("s"));


        Shove.DatabaseFactory.Factory factory = new Shove.DatabaseFactory.FactoryManager().factory;
        try
        {
            // A success returns an empty string, matching InsertUser's convention.
            factory.ExecuteNonQuery(strSql);
            return "";
        }
        catch (Exception ex)
        {
            return ex.ToString();
        }
    }

    /// <summary>
    /// 插入建议
    /// </summary>
    [WebMethod]
    public string InsertAdvisorys(string title, string name, string content, string telephone, string email, string sign)
    {
        // These locals receive the decrypted text of the five encrypted arguments.
        string Title = string.Empty;
        string Name = string.Empty;
        string Telephone = string.Empty;
        string Email = string.Empty;
        string Content = string.Empty;
        string RetMsg = string.Empty;

        // The sign list follows the parameter order (title, name, content, telephone, email), even
        // though decryption below runs in another order.
        if (!EIMS3_BPublicFunction.CheckSign(new List<object>(new object[] { title, name, content, telephone, email }), sign, out RetMsg))
            return RetMsg;

        if (!EIMS3_BPublicFunction.DecryptSes(title, out Title, out RetMsg) || !EIMS3_BPublicFunction.DecryptSes(name, out Name, out RetMsg)
            || !EIMS3_BPublicFunction.DecryptSes(telephone, out Telephone, out RetMsg) || !EIMS3_BPublicFunction.DecryptSes(email, out Email, out RetMsg)
            || !EIMS3_BPublicFunction.DecryptSes(content, out Content, out RetMsg))
            return "签名错误:" + RetMsg;
        // Placeholders are mapped by column position: AuthorName takes {0} (name), title takes
        // {1}, and Email comes last as {6}. Reordering either list shifts every value into the
        // wrong column.
        string strSql = string.Format(SitePublicFunction.ConvertSqlForDbs("insert into T_Advisorys ([AuthorName],[title],[Content],[TypeId],[Telephone],[DateTime],[Email]) values('{0}','{1}','{2}','{3}','{4}','{5}','{6}')")
                                , EscapeSql(Name), EscapeSql(Title), EscapeSql(Content), "1", EscapeSql(Telephone), DateTime.Now.ToString("s"), EscapeSql(Email));


        Shove.DatabaseFactory.Factory factory = new Shove.DatabaseFactory.FactoryManager().factory;
        try
        {
            factory.ExecuteNonQuery(strSql);
            return "";
        }
        catch (Exception ex)
        {
            return ex.ToString();
        }
    }

    /// <summary>
    /// 返回Tab中的数据
    /// </summary>
    /// <param name="navId">导航ID</param>
    /// <param name="typeId">类别ID</param>
    /// <param name="dataType">取数据类型，T取类别数据，其他取内容表数据</param>
    /// <param name="rowId">记录ID，大于0时只返回该记录</param>
    /// <param name="fieldList">返回字段</param>
    /// <param name="condition">返回条件</param>
    /// <param name="order">排序字段</param>
    /// <param name="limitStart">第几条</param>
    /// <param name="limitCount">返回几条，为0不截取数据</param>
    [WebMethod]
    public DataTable GetData(int navId, int typeId, string dataType, int rowId, string fieldList, string condition, string order, int limitStart, int limitCount, string sign)
    {
        // The factory is created before the sign check, so it exists even on early error returns.
        Shove.DatabaseFactory.Factory factory = new Shove.DatabaseFactory.FactoryManager().factory;

        DataTable dTTemp = new DataTable();

        string strSql = string.Empty;
        string lTempFileds = string.Empty;
        string lTempTableName = string.Empty;
        string lTempWhere = string.Empty;
        string lTempOrder = string.Empty;

        string retMsg = string.Empty;

        // All nine values go into the sign, the integers included, while fieldList, condition and
        // order are still encrypted.
        if (!EIMS3_BPublicFunction.CheckSign(
            new List<object>(new object[] { navId, typeId, dataType, rowId, fieldList, condition, order, limitStart, limitCount }), sign, out retMsg))
            return EIMS3_BPublicFunction.ReturnErrorInfo(retMsg);

        // Only fieldList, condition and order are encrypted. They are decrypted in place over
        // their own parameters, and dataType and the numbers are used exactly as sent.
        if (!EIMS3_BPublicFunction.DecryptSes(fieldList, out fieldList, out retMsg) || !EIMS3_BPublicFunction.DecryptSes(condition, out condition, out retMsg)
            || !EIMS3_BPublicFunction.DecryptSes(order, out order, out retMsg))
            return EIMS3_BPublicFunction.ReturnErrorInfo("签名错误:" + retMsg);


        try
        {
            // Navigate.Create maps the navigation id to its type table and content table names.
            Navigate nav = Navigate.Create(navId);

            lTempFileds = SitePublicFunction.ConvertFieldsForDbs(fieldList);

            // dataType "T" reads the type (category) table; any other value, including null, reads
            // the content table.
            lTempTableName = dataType == "T" ? nav.TypeTable : nav.ContentTable;

            // For "T", the children of typeId under this navigation are selected. For example,
            // navId 3 with typeId 0 gives where navigateId='3' and parentId='0'. Otherwise rows
            // are filtered by typeId alone.
            lTempWhere = dataType == "T" ?
                " where " + " navigateId='" + navId.ToString() + "' and parentId='" + typeId + "'" :
                " where " + " typeId='" + typeId.ToString() + "' ";

            // A positive rowId narrows the result to that single id and ignores both condition and
            // order.
            if (rowId > 0)
            {

                lTempWhere += " and  id=" + rowId.ToString();
            }
            else
            {
                // condition and order are appended verbatim after "and" and "order by", so callers
                // must send complete SQL fragments. Empty values add nothing.
                lTempWhere += string.IsNullOrEmpty(condition) ? "  " : " and  " + condition;
                lTempOrder = string.IsNullOrEmpty(order) ? "" : " order by " + order;

            }

            // Example: fieldList "id,title", the content table, typeId 5 and order "id desc" give
            // select id,title from <table> where typeId='5' order by id desc.
            strSql = string.Format("select {0} from {1} {2} {3}", lTempFileds, lTempTableName, lTempWhere, lTempOrder);

            // The select is wrapped as the derived table x so the factory can page it with
            // limitStart and limitCount. Per the parameter notes, a limitCount of 0 returns every
            // row.
            dTTemp = factory.Open("(" + strSql + ") as x", null, "", "", limitStart, limitCount);

            // A returned DataTable needs a TableName to serialize as XML from a web method, so a
            // fixed name is set.
            dTTemp.TableName = "returnData";

            return dTTemp;
        }
        catch (Exception ex)
        {
            // Errors come back as a table built by ReturnErrorInfo instead of a fault, so callers
            // must check the table's shape.
            return EIMS3_BPublicFunction.ReturnErrorInfo(ex.ToString());
        }
    }

    /// <summary>
    /// 登录
    /// </summary>
    [WebMethod]
    public string Login(string userName, string password, string sign)
    {
        // These locals receive the decrypted name and password.
        string _userName = string.Empty;
        string _password = string.Empty;
        string retMsg = string.Empty;

        if (
            !EIMS3_BPublicFunction.CheckSign(new List<object>(new object[] { userName, password }), sign, out retMsg))
            return retMsg;


        if (!EIMS3_BPublicFunction.DecryptSes(userName, out _userName, out retMsg) || !EIMS3_BPublicFunction.DecryptSes(password, out _password, out retMsg))
            return "签名错误:" + retMsg;

        // The stored hash is MD5 over the password plus PublicKey, using gb2312 encoding. The
        // cloud methods below hash DataManagerPws with utf-8 instead.
        _password = Shove._Security.Encrypt.MD5(_password + SitePublicFunction.PublicKey, "gb2312");

        Shove.DatabaseFactory.Factory factory = new Shove.DatabaseFactory.FactoryManager().factory;
        try
        {
            // Only the name column is read; a row existing for this name and hash pair is what
            // decides the result.
            DataTable dt = factory.Open("t_users", new Shove.DatabaseFactory.Factory.FieldCollect(new string[] { "name" }),
                string.Format(" [name] ='{0}' and [password]='{1}'", EscapeSql(_userName), EscapeSql(_password)), "", 0, 0);
            if (dt.Rows.Count > 0)
            {
                // "1" means the login matched. Any other string is a failure message or exception
                // text.
                return "1";
            }
            else
            {
                return "用户不存在";
            }
        }
        catch (Exception ex)
        {
            return ex.ToString();
        }
    }

    /// <summary>
    /// 返回栏目的名称列表(前台导航树)
    /// </summary>
    [WebMethod]
    public string getNavigateList(string sign)
    {
        // The list is empty, so the sign covers no argument values.
        List<object> paras = new List<object>();

        string retMsg = string.Empty;

        // A sign failure and an exception inside the check both return "-1".
        try
        {
            if (!EIMS3_BPublicFunction.CheckSign(paras, sign, out retMsg))
                return "-1";
        }
        catch (Exception ex)
        {
            return "-1";
        }

        StringBuilder xml = new StringBuilder();
        Shove.DatabaseFactory.Factory factory = new Shove.DatabaseFactory.FactoryManager().factory;

        // Only visible navigations are read, ordered by their [order] column.
        DataTable dt = factory.Open("VT_Navigates", null, "isShow=1", "[order]", 0, 0);

        xml.Append("<menu>");

        int _navId = -1;

        foreach (DataRow row in dt.Rows)
        {
            // An id that cannot be parsed becomes -1.
            _navId = Shove._Convert.StrToInt(row["id"].ToString(), -1);

            Navigate nav = Navigate.Create(_navId);

            // Values pass through htmlEncode before they are placed inside single-quoted
            // attributes.
            xml.Append(string.Format("<type navId='{0}' name='{1}'>", EIMS3_BPublicFunction.htmlEncode(row["id"].ToString()), EIMS3_BPublicFunction.htmlEncode(row["name"].ToString())));

            // Only top-level types (parentId=-1) of this navigation are listed. The output has the
            // form <menu><type navId name><items name typeId url navId/>…</type></menu>.
            DataTable tTemp = factory.ExecuteQuery(string.Format("SELECT * from {0} where navigateid={1} and parentId=-1", nav.TypeTable, _navId));
            foreach (DataRow rs in tTemp.Rows)
            {
                xml.Append(string.Format("<items name='{0}' typeId='{1}' url='{2}' navId='{3}'/>", EIMS3_BPublicFunction.htmlEncode(rs["Name"].ToString()), EIMS3_BPublicFunction.htmlEncode(rs["id"].ToString()), EIMS3_BPublicFunction.htmlEncode(rs["linkUrl"].ToString()), EIMS3_BPublicFunction.htmlEncode(rs["navigateId"].ToString())));
            }

            xml.Append("</type>");
        }
        xml.Append("</menu>");

        return xml.ToString();
    }

    /// <summary>
    /// 获取Flash导航栏名称列表
    /// </summary>
    [WebMethod]
    public DataTable GetFlashNavigationNames(string sign)
    {
        List<object> paras = new List<object>();

        string retMsg = string.Empty;

        try
        {
            // Error tables carry a "-1" prefix followed by the sign message.
            if (!EIMS3_BPublicFunction.CheckSign(paras, sign, out retMsg))
                return EIMS3_BPublicFunction.ReturnErrorInfo("-1" + retMsg);
        }
        catch (Exception ex)
        {
            // An exception thrown by the sign check leaves retMsg as it was, so the table may hold
            // only "-1".
            return EIMS3_BPublicFunction.ReturnErrorInfo("-1" + retMsg);
        }
        SiteBackGroundLogic.Flash flash = new SiteBackGroundLogic.Flash();

        string msg = string.Empty;

        // The helper's message is discarded; only its table is returned.
        return flash.GetAllFlashNavigationNames(out msg);
    }

    /// <summary>
    /// 根据名称及状态获取当前栏目
    /// </summary>
    [WebMethod]
    public DataTable GetFlashNavigation(string flashNavigationName, int status, string sign)
    {
        List<object> paras = new List<object>();
        // Name and status are signed in this order; neither is encrypted.
        paras.Add(flashNavigationName);
        paras.Add(status);

        string retMsg = string.Empty;

        try
        {
            if (!EIMS3_BPublicFunction.CheckSign(paras, sign, out retMsg))
                return EIMS3_BPublicFunction.ReturnErrorInfo("-1" + retMsg);
        }
        catch (Exception ex)
        {
            return EIMS3_BPublicFunction.ReturnErrorInfo("-1" + retMsg);
        }

        SiteBackGroundLogic.Flash flash = new SiteBackGroundLogic.Flash();
        string msg = string.Empty;
        // The field names are built across several string pieces, so after the split on commas
        // some names keep the leading line breaks and spaces from the layout.
        string fileds = "Name,Type,elementID,BackgroundImageUrl,Text,Left,Top,Width,Height,Color,\r\n";
        fileds += "                            FontName,FontSize,FontBold,FontItalic,FontUnderscore,LineSpacing,alpha,Url,Target,navId,\r\n";
        fileds += "                            TypeId,tableType,_rowId ,fieldList,condition,order,limitStart,limitCount,Level,Status,\r\n";
        fileds += "                            ShowDateTime,LineSpace,ShowMaxLength";
        // The name is quote-escaped, and status, being an int, is formatted directly.
        string condition = "FlashNavigationName='" + EscapeSql(flashNavigationName) + "' and [Status]=" + status.ToString() +
            "";
        DataTable dt = flash.GetFlashNavigationByCondition(
            new Shove.DatabaseFactory.Factory.FieldCollect(fileds.Split(new char[] { ',' })), condition
            , out msg);

        // A null result from the lookup is returned as null; only a real table is renamed.
        if (dt != null)
            dt.TableName = "T_FlashNavigations";

        return dt;
    }

    /// <summary>
    /// 保存Flash栏目
    /// </summary>
    [WebMethod]
    public int SetFlashNavigation(string flashNavigationName, int status, string xml, string sign)
    {
        List<object> paras = new List<object>();
        paras.Add(flashNavigationName);
        paras.Add(status);
        paras.Add(xml);

        string retMsg = string.Empty;

        try
        {
            // Sign failures and exceptions both return -1.
            if (!EIMS3_BPublicFunction.CheckSign(paras, sign, out retMsg))
                return -1;
        }
        catch (Exception ex)
        {
            return -1;
        }


        // The signed xml text is turned into a DataTable that SaveFlashNavigation stores under
        // this name and status.
        DataTable dt = Shove._Convert.XMLToDataTable(xml);

        SiteBackGroundLogic.Flash flash = new SiteBackGroundLogic.Flash();
        string msg = string.Empty;
        // 0 means the save succeeded; -1 covers both sign and save failures.
        if (flash.SaveFlashNavigation(flashNavigationName, status, dt, out msg))
            return 0;
        else
            return -1;
    }

    /// <summary>
    /// 保存Flash元素
    /// </summary>
    [WebMethod]
    public string SaveFlashElement(string xml, string sign)
    {
        List<object> paras = new List<object>();

        paras.Add(xml);
        string retMsg = string.Empty;

        try
        {
            // Failures return "-1" followed by the sign message, or by the exception text in the
            // catch.
            if (!EIMS3_BPublicFunction.CheckSign(paras, sign, out retMsg))
                return "-1" + retMsg;
        }
        catch (Exception ex)
        {
            return "-1" + ex.ToString();
        }


        DataTable dt = Shove._Convert.XMLToDataTable(xml);

        SiteBackGroundLogic.Flash flash = new SiteBackGroundLogic.Flash();
        string msg = string.Empty;
        string id = string.Empty;
        // Success returns the new element id and the site id joined by a comma, for example
        // "42,7". Failure returns "-1" followed by the helper's message.
        if (flash.SaveFlashElement(dt, out id, out msg))
            return id + "," + SitePublicFunction.GetSiteId();
        else
            return "-1" + msg;
    }

    /// <summary>
    /// 验证用户登录时保持的cookie是否合法
    /// </summary>
    [WebMethod]
    public int ValidLoginCookie(string cookieValue, string sign)
    {
        List<object> paras = new List<object>();
        paras.Add(cookieValue);

        string retMsg = string.Empty;

        try
        {
            if (!EIMS3_BPublicFunction.CheckSign(paras, sign, out retMsg))
                return -1;
        }
        catch (Exception ex)
        {
            return -1;
        }
        // The cookie value is handed to GetCookieParas to be parsed.
        string retStr = EIMS3_BPublicFunction.GetCookieParas(cookieValue);

        // The result is -1 only when the cookie yields nothing and the current user is not the
        // owner; either one passing gives 1.
        if (string.IsNullOrEmpty(retStr) && !EIMS3_BPublicFunction.LoginerIsOwner())
            return -1;

        return 1;
    }

    /// <summary>
    /// 获取图片库目录下的图片列表
    /// </summary>
    [WebMethod]
    public DataTable GetImages(string sign)
    {
        List<object> paras = new List<object>();
        string retMsg = string.Empty;

        try
        {
            if (!EIMS3_BPublicFunction.CheckSign(paras, sign, out retMsg))
                return EIMS3_BPublicFunction.ReturnErrorInfo("-1" + retMsg);
        }
        catch (Exception ex)
        {
            return EIMS3_BPublicFunction.ReturnErrorInfo("-1");
        }
        List<FileInfo> fileList = new List<FileInfo>();
        // Images are collected from the ProductImg folder under Private. GetFolderImg fills
        // fileList by reference.
        string fileBaseUrl = Server.MapPath("~/Private/ProductImg");
        int id = 0;
        EIMS3_BPublicFunction.GetFolderImg(ref fileList, fileBaseUrl, 1, 1);

        DataTable dt = new DataTable("dtImgList");
        dt.Columns.Add("Id", Type.GetType("System.Int32"));
        dt.Columns.Add("fileName", Type.GetType("System.String"));
        dt.Columns.Add("filePath", Type.GetType("System.String"));
        dt.Columns.Add("DateTime", Type.GetType("System.DateTime"));
        foreach (FileInfo file in fileList)
        {
            DataRow row = dt.NewRow();
            // Ids follow enumeration order, starting at 1, not the final sorted order.
            row["Id"] = ++id;
            row["fileName"] = file.Name;
            // The physical site root is stripped and backslashes are flipped. For example,
            // C:\site\Private\ProductImg\a.jpg under root C:\site\ becomes
            // /Private/ProductImg/a.jpg.
            row["filePath"] = "/" + file.FullName.Replace(Server.MapPath("~/"), "").Replace("\\", "/");
            row["DateTime"] = file.CreationTime;
            dt.Rows.Add(row);
        }
        dt.AcceptChanges();
        // The view sorts newest first by creation time, and ToTable returns a sorted copy that
        // keeps the name dtImgList.
        dt.DefaultView.Sort = "DateTime desc";
        return dt.DefaultView.ToTable();
    }

    #region  云服务

    /// <summary>
    /// 云服务获取网站模块信息
    /// </summary>
    [WebMethod]
    public DataSet SCS_Verification(long eimsId, string password, string sign)
    {
        List<object> paras = new List<object>();
        paras.Add(eimsId);
        paras.Add(password);

        string retMsg = string.Empty;
        // The three-table schema is built before any check, so even the early "no navigations"
        // return carries complete, empty tables.
        DataSet ret = new DataSet();
        ret.DataSetName = "ValidSite";

        ret.Tables.Add("SiteInfo");
        ret.Tables.Add("Navigates");
        ret.Tables.Add("Types");

        ret.Tables["SiteInfo"].Columns.Add(new DataColumn("SiteId", Type.GetType("System.Int64")));
        ret.Tables["SiteInfo"].Columns.Add(new DataColumn("Access", Type.GetType("System.Boolean")));
        ret.Tables["SiteInfo"].AcceptChanges();

        ret.Tables["Navigates"].Columns.Add(new DataColumn("Id", Type.GetType("System.Int16")));
        ret.Tables["Navigates"].Columns.Add(new DataColumn("Name", Type.GetType("System.String")));
        ret.Tables["Navigates"].Columns.Add(new DataColumn("Access", Type.GetType("System.Boolean")));
        ret.Tables["Navigates"].AcceptChanges();

        ret.Tables["Types"].Columns.Add(new DataColumn("Id", Type.GetType("System.Int32")));
        ret.Tables["Types"].Columns.Add(new DataColumn("NavigatesId", Type.GetType("System.Int32")));
        ret.Tables["Types"].Columns.Add(new DataColumn("ParentId", Type.GetType("System.Int32")));
        ret.Tables["Types"].Columns.Add(new DataColumn("Name", Type.GetType("System.String")));
        ret.Tables["Types"].Columns.Add(new DataColumn("Access", Type.GetType("System.Boolean")));
        ret.Tables["Types"].AcceptChanges();


        Shove.DatabaseFactory.Factory factory = new Shove.DatabaseFactory.FactoryManager().factory;
        try
        {
            // This overload names utf-8 for the sign, unlike the earlier methods. Failures return
            // a DataSet error with a "-1" prefix.
            if (!EIMS3_BPublicFunction.CheckSign(paras, sign, "utf-8", out retMsg))
                return EIMS3_BPublicFunction.ReturnDatasetError("-1" + retMsg);

            DataTable dtOp = factory.Open("T_Options",
                new Shove.DatabaseFactory.Factory.FieldCollect(new string[] { "DataManagerPws" }), "", "", 0, 0);
            if (dtOp == null || dtOp.Rows.Count == 0)
                return EIMS3_BPublicFunction.ReturnDatasetError("密码不正确");


            // The hash is compared case-insensitively with the stored DataManagerPws value, and
            // only the first options row counts.
            if (Shove._Security.Encrypt.MD5(password + SitePublicFunction.PublicKey, "utf-8").ToLower() != dtOp.Rows[0]["DataManagerPws"].ToString().ToLower())
                return EIMS3_BPublicFunction.ReturnDatasetError("密码不正确");

            // Only visible navigations with TypeId=2 are read. If none exist, the empty schema is
            // returned without even a SiteInfo row.
            DataTable dt = factory.Open("VT_Navigates",
                new Shove.DatabaseFactory.Factory.FieldCollect(new string[] { "Id as Id", "[Name] as [Name]" }),
                "isShow=1 and TypeId=2", "", 0, 0);

            if (dt == null || dt.Rows.Count == 0)
                return ret;


            long siteId = SitePublicFunction.GetSiteId();

            string msg = string.Empty;

            // A result above zero grants access. When access is denied, the helper's message is
            // preferred over the generic one.
            bool access = EIMS3_BPublicFunction.IsUserCanAccessSite(eimsId, out msg) > 0;

            if (!access)
            {
                if (!string.IsNullOrEmpty(msg))
                    return EIMS3_BPublicFunction.ReturnDatasetError(msg);
                else
                    return EIMS3_BPublicFunction.ReturnDatasetError("无站点访问权");
            }

            // This row is added only after the access check, so Access is always true here.
            DataRow rowInfo = ret.Tables["SiteInfo"].NewRow();
            rowInfo["SiteId"] = siteId;
            rowInfo["Access"] = access;
            ret.Tables["SiteInfo"].Rows.Add(rowInfo);

            AdminUser user = AdminUser.Create(eimsId);
            SiteBackGroundLogic.BackLogic logic = new SiteBackGroundLogic.BackLogic();
            foreach (DataRow row in dt.Rows)
            {
                Navigate nav = Navigate.Create(Shove._Convert.StrToInt(row["Id"].ToString(), -1));

                // A navigation without a type table, or with no types, produces no row in either
                // output table.
                if (string.IsNullOrEmpty(nav.TypeTable))
                    continue;

                DataTable dtTypes = factory.Open(nav.TypeTable, null, "NavigateId=" + row["Id"].ToString(), "", 0, 0);

                if (dtTypes == null || dtTypes.Rows.Count == 0)
                    continue;

                // Per-navigation rights come from the user's rules, and the navigation row's
                // Access is the site access combined with them.
                bool accessNav = user.HasNavigateRule(Shove._Convert.StrToLong(row["Id"].ToString(), -1));

                DataRow rowNav = ret.Tables["Navigates"].NewRow();
                rowNav["Id"] = row["Id"];
                rowNav["Name"] = row["Name"];
                rowNav["Access"] = access && accessNav;
                ret.Tables["Navigates"].Rows.Add(rowNav);

                foreach (DataRow type in dtTypes.Rows)
                {
                    DataRow rowTypes = ret.Tables["Types"].NewRow();

                    rowTypes["Id"] = type["Id"];
                    rowTypes["Name"] = type["Name"];
                    rowTypes["NavigatesId"] = type["NavigateId"];
                    rowTypes["ParentId"] = type["ParentId"];


                    // A type is denied whenever its navigation is denied; otherwise its access
                    // comes from the per-type power query.
                    if (!access || !accessNav) rowTypes["Access"] = false;
                    else
                    {
                        rowTypes["Access"] = logic.GetPowerByTypeId(eimsId, Shove._Convert.StrToInt(row["Id"].ToString(), -1), Shove._Convert.StrToInt(type["Id"].ToString(), -1), out msg);

                        // When the power query reports a message, RejectChanges drops every row
                        // added since the last AcceptChanges in all three tables. The loop then
                        // continues and still adds the current type row.
                        if (!string.IsNullOrEmpty(msg))
                        {
                            ret.Tables["Types"].RejectChanges();
                            ret.Tables["SiteInfo"].RejectChanges();
                            ret.Tables["Navigates"].RejectChanges();
                        }
                    }

                    ret.Tables["Types"].Rows.Add(rowTypes);
                }
            }

        }
        catch (Exception ex)
        {
            SitePublicFunction.RecordError(ex);
            return EIMS3_BPublicFunction.ReturnDatasetError("效验失败");
        }
        finally
        {
            // The finally block closes the factory on every path, including the early returns
            // inside the try.
            factory.Close();
        }
        // Rows are marked unchanged before the DataSet is returned.
        ret.Tables["Types"].AcceptChanges();
        ret.Tables["SiteInfo"].AcceptChanges();
        ret.Tables["Navigates"].AcceptChanges();
        return ret;

    }

    /// <summary>
    /// 云服务发布新闻
    /// </summary>
    [WebMethod]
    public long SCS_PushNews(long eimsId, long siteId, string password, int navigateId, int typeId, string title, string content, byte[] images, string sign)
    {
        long ret = -1;

        // The site id is checked before the sign. -1000 is also returned later for an unknown
        // user.
        if (siteId != SitePublicValue.SiteId)
            return -1000;
        // Return codes: -1 is general failure, -1001 sign, -1002 password, -1003 navigation right,
        // -1004 type right and -1005 unzip. Success returns the Insert result.
        if (navigateId <= 0 || typeId <= 0)
            return ret;

        string msg = string.Empty;

        // The images bytes are not part of the signed list.
        List<object> paras = new List<object>();
        paras.Add(eimsId);
        paras.Add(siteId);
        paras.Add(password);
        paras.Add(navigateId);
        paras.Add(typeId);
        paras.Add(title);
        paras.Add(content);

        Shove.DatabaseFactory.Factory factory = new Shove.DatabaseFactory.FactoryManager().factory;
        try
        {
            #region sign and other

            if (!EIMS3_BPublicFunction.CheckSign(paras, sign, "utf-8", out msg))
                return -1001;

            DataTable dtOp = factory.Open("T_Options",
                new Shove.DatabaseFactory.Factory.FieldCollect(new string[] { "DataManagerPws" }), "", "", 0, 0);

            if (dtOp == null || dtOp.Rows.Count == 0)
                return -1;


            if (Shove._Security.Encrypt.MD5(password + SitePublicFunction.PublicKey, "utf-8").ToLower() != dtOp.Rows[0]["DataManagerPws"].ToString().ToLower())
                return -1002;

            // The caller must exist in the table named by this enum member.
            string tableName = CloudTempTableName.T_TempImpowerUser.ToString();

            DataTable dtUser = factory.Open(tableName, null, "Id=" + eimsId.ToString(), "", 0, 0);

            if (dtUser == null || dtUser.Rows.Count == 0)
                return -1000;

            //检查角色是否拥有对该栏目，该类别的管理权限
            SiteBackGroundLogic.BackLogic blogic = new SiteBackGroundLogic.BackLogic();
            if (!blogic.GetPowerByPowerId(eimsId, navigateId, 2, out msg))
                return -1003;

            if (!blogic.GetPowerByTypeId(eimsId, navigateId, typeId, out msg))
                return -1004;

            #endregion

            if (images != null && images.Length > 0)
            {
                // The archive is written under Images\Upload with a GUID name so concurrent
                // uploads get distinct files. It is extracted into the same folder and deleted
                // afterwards.
                string zipImgPath = System.IO.Path.Combine(System.Web.HttpContext.Current.Request.MapPath("~/"), "Images\\Upload\\" + System.Guid.NewGuid() + ".zip");
                using (System.IO.FileStream fs = System.IO.File.Create(zipImgPath))
                {

                    fs.Write(images, 0, images.Length);
                    fs.Flush();
                    fs.Close();
                }

                string _msg = string.Empty;
                if (!EIMS3_BPublicFunction.UnZip(zipImgPath, System.IO.Path.Combine(System.Web.HttpContext.Current.Request.MapPath("~/"), "Images\\Upload"), ref _msg))
                    return -1005;

                try
                {
                    // A failed delete is ignored; the news insert still goes ahead.
                    System.IO.File.Delete(zipImgPath);
                }
                catch { }
            }


            Navigate nav = Navigate.Create(navigateId);

            // A navigation without a content table returns -1 after the images have already been
            // extracted.
            if (string.IsNullOrEmpty(nav.ContentTable)) return -1;

            // The field names and values are parallel arrays, and isShow is true, so the item is
            // shown immediately. ret takes whatever Insert returns.
            ret = factory.Insert(nav.ContentTable, new Shove.DatabaseFactory.Factory.FieldCollect(new string[] { 
                           "DateTime","TypeId","Title","Content","isShow"
                        })
               , new Shove.DatabaseFactory.Factory.FieldValueCollect(new object[] { 
                            SitePublicFunction.FormatDateTimeToString(DateTime.Now),typeId,title,content,true
                        }
                 )
             );
        }
        catch (Exception ex)
        {
            SitePublicFunction.RecordError(ex);
            // ret is still -1 here unless Insert had already returned before the exception.
            return ret;
        }
        finally
        {
            factory.Close();
        }

        return ret;
    }

    /// <summary>
    /// 企业数量统计
    /// </summary>
    [WebMethod]
    public DataTable E_Data(long siteId, string dynamicPassword, string sign)
    {
        List<object> paras = new List<object>();
        paras.Add(siteId);
        paras.Add(dynamicPassword);

        string retMsg = string.Empty;

        DataTable dtRet = new DataTable();
        // A failed sign skips all queries and falls through to the error table with a fixed
        // message.
        if (!EIMS3_BPublicFunction.CheckSign(paras, sign, "utf-8", out retMsg))
            retMsg = "签名错误";
        else
        {
            Shove.DatabaseFactory.Factory factory = new Shove.DatabaseFactory.FactoryManager().factory;
            bool succeeded = false;
            try
            {
                // Three of the five counters are always 0; only products and news are counted.
                dtRet.Columns.Add("ProductsQuantity", Type.GetType("System.Int64"));
                dtRet.Columns.Add("NewsQuantity", Type.GetType("System.Int64"));
                dtRet.Columns.Add("RequestQuantity", Type.GetType("System.Int64"));
                dtRet.Columns.Add("ListenQuantity", Type.GetType("System.Int64"));
                dtRet.Columns.Add("AudienceQuantity", Type.GetType("System.Int64"));
                dtRet.AcceptChanges();

                DataRow row = dtRet.NewRow();

                // Each count comes from ExecuteScalar and falls back to 0 if it cannot be parsed.
                row["ProductsQuantity"] = Shove._Convert.StrToLong(factory.ExecuteScalar("select count(*) as count from T_Products").ToString(), 0);
                row["NewsQuantity"] = Shove._Convert.StrToLong(factory.ExecuteScalar("select count(*) as count from T_News").ToString(), 0);
                row["RequestQuantity"] = 0;
                row["ListenQuantity"] = 0;
                row["AudienceQuantity"] = 0;
                dtRet.Rows.Add(row);
                dtRet.AcceptChanges();

                succeeded = true;
            }
            catch (Exception ex)
            {
                // There is no finally block, so the factory is closed separately on the failure
                // path and the success path.
                factory.Close();
                SitePublicFunction.RecordError(ex);
                retMsg = ex.Message;
            }
            if (succeeded)
            {
                factory.Close();
                return dtRet;
            }
        }

        // After an exception, the five count columns remain and ErrorMsg is added beside them.
        // After a sign failure the table holds only ErrorMsg.
        dtRet.Clear();
        dtRet.Columns.Add("ErrorMsg", Type.GetType("System.String"));
        DataRow rowERR = dtRet.NewRow();
        rowERR["ErrorMsg"] = retMsg;
        dtRet.Rows.Add(rowERR);
        dtRet.AcceptChanges();
        return dtRet;
    }
    #endregion
    /// <summary>
    /// 修改资源中心的页面文件
    /// </summary>
    [WebMethod]
    public string UpdateFile(string filePath,string oldValue, string newValue, int isAllPages, string sign)
    {
        string _filePath = string.Empty;
        string _oldValue = string.Empty;
        string _newValue = string.Empty;
        string allPages = string.Empty;
        string bigType = "";
        List<object> paras = new List<object>();
        paras.Add(filePath);
        paras.Add(oldValue);
        paras.Add(newValue);
        paras.Add(isAllPages);
        string msg = "";
        // isAllPages is signed as an int, and the three strings are signed while still encrypted.
        if (!EIMS3_BPublicFunction.CheckSign(paras, sign, out msg))
            return "签名错误:" + msg;
        if (!EIMS3_BPublicFunction.DecryptSes(filePath, out _filePath, out msg) || !EIMS3_BPublicFunction.DecryptSes(oldValue, out _oldValue, out msg)
            || !EIMS3_BPublicFunction.DecryptSes(newValue, out _newValue, out msg))
            return "签名错误:" + msg + "或参数为空";

        #region 校验参数
        //页面相对网站目录下
        _filePath = _filePath.StartsWith("/") ? _filePath.TrimStart(new char[] { '/' }) : _filePath;
        // The leading slash is trimmed because Path.Combine returns the second path alone when it
        // is rooted. For example, "/a/b.aspx" becomes "a/b.aspx" under SiteRoot.
        _filePath = System.IO.Path.Combine(SiteConfig.SiteRoot, _filePath);

        if (!System.IO.File.Exists(_filePath))
        {
            SitePublicFunction.RecordMsg("Falsh接口，3签名错误:" + _filePath);
            return "页面文件不存在";
        }

        string innerHtml = EIMS3_BPublicFunction.GetInnerHtml(_filePath, Encoding.UTF8);
        if (string.IsNullOrEmpty(innerHtml))
        {
            SitePublicFunction.RecordMsg("Falsh接口，签名错误4:" + innerHtml);
            return "文件内容为空";
        }

        #endregion
        allPages = isAllPages.ToString();
        string replaceContent = string.Empty;
        // The banner region of a page is the text from the first occurrence of this marker to the
        // end of its last occurrence.
        bigType = "<!--ea_ba-->";
        #region =0 替换
        if (bigType == "")
        {
            SitePublicFunction.RecordMsg("Falsh接口，广告条为空:" + innerHtml);
            return "当前页没有广告条";
        }

        // "0" replaces the value in the given file only. Any other value applies the change
        // instruction to every .aspx page under the site root.
        if (allPages == "0")
        {
            replaceContent = GetReplacePageContent(_filePath, bigType, _newValue);

            if (string.IsNullOrEmpty(replaceContent))
            {
                SitePublicFunction.RecordMsg("Falsh接口， 剪切页面广告条内容失败，广告条名称：" + bigType);
                return "-1";
            }

            EIMS3_BPublicFunction.SetInnerHtml(_filePath, replaceContent, Encoding.UTF8);
        }
        else
        {
            // Only .aspx files directly in the root are returned, and null means the root does not
            // exist.
            List<string> targetPageList = GetTargetPageCollection();
            if (targetPageList == null)
            {
                SitePublicFunction.RecordMsg("Falsh接口，7签名错误:" + targetPageList);
                return "没有找到匹配的站点项目文件";
            }

            string _name = string.Empty;
            string _index = string.Empty;
            string _newContent = string.Empty;
            string _property = string.Empty;

            // The 8-character "content=" prefix is removed before the value is parsed as XML.
            if (_newValue.StartsWith("content="))
            {
                _newValue = _newValue.Substring(8);
            }

            XmlDocument doc = new XmlDocument();
            // With no resolver, external DTDs and entities are not fetched while loading.
            doc.XmlResolver = null;
            try
            {
                doc.LoadXml(_newValue);
            }
            catch
            {
                return "newValue格式错误";
            }

            if (doc == null) return "newValue格式错误";

            // The first change element must have at least four children, read by position as pic
            // index, content index, attribute name and new text. For example,
            // <change><a>0</a><b>1</b><c>Text</c><d>Hi</d></change> sets Text to Hi on content 1
            // of pic 0.
            XmlNodeList nodeList = doc.SelectNodes("/Data/change");
            if (nodeList == null || nodeList.Count == 0 || nodeList[0].ChildNodes.Count < 4)
                return "新内容格式错误或没有找到change标签";

            _name = nodeList[0].ChildNodes[0].InnerText;
            _index = nodeList[0].ChildNodes[1].InnerText;
            _property = nodeList[0].ChildNodes[2].InnerText;
            _newContent = nodeList[0].ChildNodes[3].InnerText;

            foreach (string targetPage in targetPageList)
            {
                replaceContent = GetBannerDifferenceContent(targetPage, bigType, _newValue, _name, _index, _newContent, _property);
                // A page without the marker, or whose splice fails, is logged and skipped while
                // the rest are still written.
                if (string.IsNullOrEmpty(replaceContent))
                {
                    SitePublicFunction.RecordMsg("Falsh接口，剪切页面广告条内容失败，广告条名称：" + bigType);
                    continue;
                }
                EIMS3_BPublicFunction.SetInnerHtml(targetPage, replaceContent, Encoding.UTF8);
            }
        }
        #endregion
        // The page cache is refreshed after the writes, and "0" signals success.
        CachePage.Refresh();
        return "0";
    }
    /// <summary>
    /// Returns the .aspx files at the top of the site root, or null when the root is missing.
    /// </summary>
    private List<string> GetTargetPageCollection()
    {
        if (System.IO.Directory.Exists(SiteConfig.SiteRoot))
        {
            return new List<string>(System.IO.Directory.GetFiles(SiteConfig.SiteRoot, "*.aspx"));
        }
        return null;
    }

    /// <summary>
    /// Rebuilds the whole page with the flashvars value inside the banner region replaced by
    /// newValue. Returns "" when the file, the marker or the expected layout is missing.
    /// </summary>
    private string GetReplacePageContent(string path, string bannerName, string newValue)
    {
        if (!System.IO.File.Exists(path))
            return "";

        string innerHtml = EIMS3_BPublicFunction.GetInnerHtml(path, Encoding.UTF8);
        if (innerHtml.IndexOf(bannerName) < 0)
            return "";

        string indexFlag = "flashvars";
        string canReplaceBanner = string.Empty;
        string readyReplaceContent = string.Empty;

        string beforeContent = string.Empty;
        string endBeforContent = string.Empty;
        string beforeContent2 = string.Empty;
        string endBeforContent2 = string.Empty;
        int indexBegin;
        int indexEnd;
        int count;


        try
        {
            // Any out-of-range Substring raises an exception, which the catch turns into "".
            indexBegin = innerHtml.IndexOf(bannerName);
            indexEnd = innerHtml.LastIndexOf(bannerName) + bannerName.Length;
            count = indexEnd - indexBegin;
            canReplaceBanner = innerHtml.Substring(indexBegin, count);

            beforeContent = innerHtml.Substring(0, indexBegin);
            endBeforContent = innerHtml.Substring(indexBegin + count);
        }
        catch
        {
            return "";
        }

        try
        {

            // indexBegin lands just past "flashvars". valueBegin adds "value".Length + 2, which
            // skips value=" and lands on the first character of the attribute value.
            indexBegin = canReplaceBanner.IndexOf(indexFlag) + indexFlag.Length;
            readyReplaceContent = canReplaceBanner.Substring(indexBegin);
            int valueBegin = readyReplaceContent.IndexOf("value") + "value".Length+2;
            // The replaced span ends after the last </Data>; the 7 added is the length of that
            // closing tag.
            indexEnd = readyReplaceContent.LastIndexOf("</Data>", StringComparison.OrdinalIgnoreCase) + 7;
            count = indexEnd - valueBegin;
            // In a region like <param name="flashvars" value="<Data>…</Data>" />, everything
            // through value=" and the trailing " /> are kept. Only <Data>…</Data> is swapped out.
            beforeContent2 = canReplaceBanner.Substring(0, indexBegin + valueBegin);
            endBeforContent2 = canReplaceBanner.Substring(indexBegin + valueBegin + count);

            // The pieces are joined in page order: text before the region, the kept head, the new
            // value, the kept tail, then the text after the region.
            return string.Format("{0}{1}{2}{3}{4}", beforeContent, beforeContent2, newValue, endBeforContent2, endBeforContent);
        }
        catch
        {
            return "";
        }
    }


    /// <summary>
    /// Returns only the edited banner region, not the full page. The old value here runs from after
    /// value=" up to the first double quote before "/&gt;".
    /// </summary>
    private string GetReplaceBannerContent(string path, string bannerName, string newValue)
    {
        if (!System.IO.File.Exists(path))
            return "";

        string innerHtml = EIMS3_BPublicFunction.GetInnerHtml(path, Encoding.UTF8);
        if (innerHtml.IndexOf(bannerName) < 0)
            return "";

        string indexFlag = "flashvars";
        string canReplaceBanner = string.Empty;
        string readyReplaceContent = string.Empty;

        int indexBegin;
        int indexEnd;
        int count;


        try
        {
            indexBegin = innerHtml.IndexOf(bannerName);
            indexEnd = innerHtml.LastIndexOf(bannerName) + bannerName.Length;
            count = indexEnd - indexBegin;
            canReplaceBanner = innerHtml.Substring(indexBegin, count);
        }
        catch
        {
            return "";
        }

        try
        {

            indexBegin = canReplaceBanner.IndexOf(indexFlag) + indexFlag.Length;
            readyReplaceContent = canReplaceBanner.Substring(indexBegin);
            indexBegin = readyReplaceContent.IndexOf("value") + "value".Length+2;
            indexEnd = readyReplaceContent.IndexOf("/>");
            count = indexEnd - indexBegin;
            readyReplaceContent = readyReplaceContent.Substring(indexBegin, count);
            indexBegin = 0;
            indexEnd = readyReplaceContent.IndexOf("\"");
            count = indexEnd - indexBegin;
            readyReplaceContent = readyReplaceContent.Substring(indexBegin, count);
        }
        catch
        {
            return "";
        }

        // Replace swaps every occurrence of the old value inside the region, not just the
        // attribute.
        canReplaceBanner = canReplaceBanner.Replace(readyReplaceContent, newValue);
        return canReplaceBanner;
    }

    /// <summary>
    /// Makes the same cut as GetReplacePageContent, but the extracted XML is edited by
    /// GetUpdateBannerContent instead of being replaced whole.
    /// </summary>
    private string GetBannerDifferenceContent(string path, string bannerName, string newValue, string _name, string _index, string _content, string property)
    {
        if (!System.IO.File.Exists(path))
            return "";

        string innerHtml = EIMS3_BPublicFunction.GetInnerHtml(path, Encoding.UTF8);
        if (innerHtml.IndexOf(bannerName) < 0)
            return "";

        string indexFlag = "flashvars";
        string canReplaceBanner = string.Empty;
        string readyReplaceContent = string.Empty;

        string beforeContent = string.Empty;
        string endBeforContent = string.Empty;
        string beforeContent2 = string.Empty;
        string endBeforContent2 = string.Empty;
        int indexBegin;
        int indexEnd;
        int count;


        try
        {
            indexBegin = innerHtml.IndexOf(bannerName);
            indexEnd = innerHtml.LastIndexOf(bannerName) + bannerName.Length;
            count = indexEnd - indexBegin;
            canReplaceBanner = innerHtml.Substring(indexBegin, count);

            beforeContent = innerHtml.Substring(0, indexBegin);
            endBeforContent = innerHtml.Substring(indexBegin + count);
        }
        catch
        {
            return "";
        }

        try
        {

            indexBegin = canReplaceBanner.IndexOf(indexFlag) + indexFlag.Length;
            readyReplaceContent = canReplaceBanner.Substring(indexBegin);

            // "flashvars" is 9 characters long, so a missing flag gives -1 + 9 = 8; any value of 8
            // or less means the flag was not found.
            if (indexBegin <= 8) return "";

            int valueBegin = readyReplaceContent.IndexOf("value") + "value".Length+2;
            indexEnd = readyReplaceContent.LastIndexOf("</Data>", StringComparison.OrdinalIgnoreCase) + 7;
            count = indexEnd - valueBegin;
            readyReplaceContent = readyReplaceContent.Substring(valueBegin, count);

            beforeContent2 = canReplaceBanner.Substring(0, indexBegin + valueBegin);
            endBeforContent2 = canReplaceBanner.Substring(indexBegin + valueBegin + count);

            // An empty edit result turns into "", which makes UpdateFile skip the page.
            readyReplaceContent = GetUpdateBannerContent(readyReplaceContent, _name, _index, _content, property);
            if (string.IsNullOrEmpty(readyReplaceContent))
                return "";
            return string.Format("{0}{1}{2}{3}{4}", beforeContent, beforeContent2, readyReplaceContent, endBeforContent2, endBeforContent);
        }
        catch
        {
            return "";
        }
    }

    private string GetUpdateBannerContent(string bannerValue, string name, string index, string content, string property)
    {
        // ret keeps the original text, so any parse or lookup problem returns the banner value
        // unchanged.
        string ret = bannerValue;
        bool isContent = false;
        // Unparsable name or index values become 0; name is used as a position among the pic
        // nodes.
        int _name = Shove._Convert.StrToInt(name, 0);
        int _index = Shove._Convert.StrToInt(index, 0);
        // The prefix is remembered so it can be put back on the result at the end.
        if (bannerValue.StartsWith("content="))
        {
            isContent = true;
            bannerValue = bannerValue.Substring(8);
        }
        XmlDocument doc = new XmlDocument();
        doc.XmlResolver = null;

        try
        {
            doc.LoadXml(bannerValue);
        }
        catch
        {
            return ret;
        }
        if (doc == null) return ret;
        //修改内容
        XmlNodeList nodeList = doc.SelectNodes("/Data/pic");
        if (nodeList == null || nodeList.Count < _name) return ret;

        // An index of -1 sets the pic's Link attribute. Otherwise the named attribute on that
        // pic's index-th content child is set, and a missing attribute is silently ignored.
        if (_index == -1)
            nodeList[_name].Attributes["Link"].Value = content;
        else
        {
            XmlNodeList expNodeList = nodeList[_name].SelectNodes("content");
            if (expNodeList == null || expNodeList.Count < _index) return ret;
            try
            {
                expNodeList[_index].Attributes[property].Value = content;
            }
            catch { }
        }
        //修改大缓存
        foreach (XmlNode node in nodeList)
        {
            // Every pic gets the same yyyyMMddHHmmss timestamp in bigCache; pics without that
            // attribute are skipped.
            try
            {
                node.Attributes["bigCache"].Value = DateTime.Now.ToString("yyyyMMddHHmmss");
            }
            catch { }
        }
        //修改缓存
        XmlNodeList effectCacheList = doc.SelectNodes("/Data/config/effectCache");
        // Only the first effectCache element receives the timestamp.
        if (effectCacheList != null && effectCacheList.Count > 0)
            effectCacheList[0].InnerText = DateTime.Now.ToString("yyyyMMddHHmmss");

        ret = doc.OuterXml;
        // Line breaks are removed and double quotes become single quotes, because a double quote
        // would end the page's double-quoted value attribute.
        ret = ret.Replace("\r\n", "").Replace("\"", "'");
        ret = isContent ? string.Format("content={0}", ret) : ret;
        return ret;
    }

    [WebMethod]
    public string FlashLoadReadXml(string filePath,string bannerIdentity)
    {
        // No sign is checked here. Every failure returns an empty string and logs a message.
        string ret = string.Empty;
        string msg = string.Empty;
        string _filePath = string.Empty;
        string _bannerIdentity = string.Empty;
        if (!EIMS3_BPublicFunction.DecryptSes(filePath, out _filePath, out msg)
            || !EIMS3_BPublicFunction.DecryptSes(bannerIdentity, out _bannerIdentity, out msg))
        {
            SitePublicFunction.RecordMsg("Falsh接口，参数解密失败：" + msg);
            return ret;
        }

        // Banner data is read from one fixed flash.xml below the site root.
        string xmlPath = System.IO.Path.Combine(SiteConfig.SiteRoot, "js/default/css/flash.xml");
        string pagePath = System.IO.Path.Combine(SiteConfig.SiteRoot, _filePath);

        if (!System.IO.File.Exists(xmlPath))
        {
            SitePublicFunction.RecordMsg("Falsh接口，flash.xml不存在：" + xmlPath);
            return ret;
        }

        if (!System.IO.File.Exists(pagePath))
        {
            SitePublicFunction.RecordMsg("Falsh接口，页面不存在：" + pagePath);
            return ret;
        }

        XmlDocument doc = new XmlDocument();
        try
        {
            doc.Load(xmlPath);
        }
        catch
        {
            SitePublicFunction.RecordMsg("Falsh接口，xml解析格式错误");
            return ret;
        }

        XmlNodeList nodes = doc.SelectNodes("/pages/page");
        if (nodes == null || nodes.Count < 1)
        {
            SitePublicFunction.RecordMsg("Falsh接口，xml格式错误，不存在有效的pages/page标签");
            return ret;
        }

        foreach (XmlNode node in nodes)
        {
            // Name and index are matched case-insensitively after trimming, and only the first
            // matching page entry is used.
            if (node.Attributes["name"].Value.ToLower().Trim() == _filePath.ToLower().Trim()
                && node.Attributes["index"].Value.ToLower().Trim() == _bannerIdentity.ToLower().Trim())
            {
                // An entry already marked isRead=1 returns nothing, so each entry's Data is handed
                // out only once.
                if (node.Attributes["isRead"].Value == "1")
                {
                    break;
                }

                // The flag is set before the Data check. If Data is missing, ret stays empty and
                // the file is not saved, so the flag does not persist.
                node.Attributes["isRead"].Value = "1";

                XmlNodeList valueList = node.SelectNodes("Data");

                if (valueList == null || valueList.Count < 1)
                {
                    SitePublicFunction.RecordMsg("Falsh接口，xml格式错误，pages/page标签数据不完成");
                    break;
                }

                ret = valueList[0].OuterXml;
                break;
            }
        }

        try
        {
            // The file is rewritten only when data is returned, which is what persists the isRead
            // mark.
            if (!string.IsNullOrEmpty(ret))
                doc.Save(xmlPath);
        }
        catch (Exception ex)
        {
            SitePublicFunction.RecordMsg("Falsh接口，xml修改isRead属性保存失败：" + ex.Message);
        }

        SitePublicFunction.RecordMsg("Falsh接口，返回数据" + ret);

        return ret;
    }

    /// <summary>
    /// Doubles single quotes so the value stays inside a quoted SQL literal, for example it's
    /// becomes it''s. A null value is returned as null.
    /// </summary>
    private static string EscapeSql(string value)
    {
        return value == null ? null : value.Replace("'", "''");
    }
}
