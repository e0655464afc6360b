/*
 * Serves HTTP requests that manage generating static HTML pages. It switches the auto-create,
 * URL-rewrite and sleep settings in t_options and t_eimstohtml, and builds select markup for
 * navigation and type pickers. It also returns id lists, starts page generation and file deletion
 * through EimsToHtmlHelper, and reads stored HTML file names. Every method reads its inputs from
 * the HttpContext held since construction. It either writes a numeric code or markup to the
 * response, or returns a string or bool to its caller. Each database call opens its own factory
 * and closes it before leaving.
 */
using SolteVex.Ajax;
using SolteVex.Site.Business;
using SolteVex.Site.Business.Navigate.Base;
using SolteVex.Site.Business.Navigate.Public;
using SolteVex.Site.Service.Base;
using Shove;
using Shove._Web;
using Shove.DatabaseFactory;
using System;
using System.Data;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;

public class EIMS3_HTML
{
    /// <summary>
    /// Request context given to the constructor; every handler reads parameters from it and writes
    /// results to it.
    /// </summary>
    private HttpContext _context;

    public EIMS3_HTML(HttpContext context)
    {
        _context = context;
    }

    /// <summary>
    /// Switches IsAutoCreateHtml and writes a code: 0 when it is switched on, 1 when it is switched
    /// off, and 2 when IsCheck is missing, no t_options row was updated, or an exception occurred.
    /// </summary>
    public void HtmlChangeAutoCrate()
    {
        string isCheck = _context.Request["IsCheck"];
        var dbf = DBFactory.Create(true);

        try
        {
            int closeState = 2;

            if (string.IsNullOrEmpty(isCheck))
            {
                // The factory is already open at this point, so it must be closed on this early
                // exit too.
                dbf.CloseFactory(true);
                _context.Response.Write(2);
                return;
            }

            // Only "true" or "1" switch the option on; any other non-empty value, such as "false"
            // or "0", takes the off branch.
            if (isCheck == "true" || isCheck == "1")
            {
                if (dbf.Factory.Update("t_options", new Factory.FieldCollect("IsAutoCreateHtml"), new Factory.FieldValueCollect(1), "") > 0)
                {
                    closeState = 0;

                    // t_eimstohtml is updated only after the t_options update reports at least one
                    // changed row, so the two tables change together.
                    dbf.Factory.Update("t_eimstohtml", new Factory.FieldCollect("IsAutoCreateHtml"), new Factory.FieldValueCollect(1), "");
                }
            }
            else
            {
                if (dbf.Factory.Update("t_options", new Factory.FieldCollect("IsAutoCreateHtml"), new Factory.FieldValueCollect(0), "") > 0)
                {
                    closeState = 1;
                    dbf.Factory.Update("t_eimstohtml", new Factory.FieldCollect("IsAutoCreateHtml"), new Factory.FieldValueCollect(0), "");
                }
            }
            // On success the factory is closed with false; the failure and empty-input paths close
            // it with true.
            dbf.CloseFactory(false);

            _context.Response.Write(closeState);
        }
        catch
        {
            dbf.CloseFactory(true);
            _context.Response.Write(2);
        }
    }

    /// <summary>
    /// Writes 0 into IsReWriteUrl when IsCheck is "true" or "1", and 1 for any other value. The
    /// response is 0 or 1 when a t_options row changed, and 2 for empty input, no updated rows, or
    /// an exception.
    /// </summary>
    public void HtmlChangeReWriteUrl()
    {
        string isCheck = _context.Request["IsCheck"];
        int closeState = 2;
        if (string.IsNullOrEmpty(isCheck))
        {
            _context.Response.Write(2);
            return;
        }


        // The factory is opened only after the input check, so the empty-input return has nothing
        // to close.
        var dbf = DBFactory.Create(true);
        try
        {
            if (isCheck == "true" || isCheck == "1")
            {
                if (dbf.Factory.Update("t_options", new Factory.FieldCollect("IsReWriteUrl"), new Factory.FieldValueCollect(0), "") > 0)
                {
                    closeState = 0;
                }
            }
            else
            {
                if (dbf.Factory.Update("t_options", new Factory.FieldCollect("IsReWriteUrl"), new Factory.FieldValueCollect(1), "") > 0)
                {
                    closeState = 1;
                }
            }
            dbf.CloseFactory(false);
            _context.Response.Write(closeState);
        }
        catch (Exception ex)
        {
            dbf.CloseFactory(true);
            SitePublicFunction.RecordError(ex);
            _context.Response.Write(2);
        }
    }

    /// <summary>
    /// Snaps the requested delay to one step and saves it in both tables. Values of 3000 or more
    /// become 3000, 1000–2999 become 1000, 500–999 become 500 and 0–499 become 0. For example, 1500
    /// is saved and echoed as 1000.
    /// </summary>
    public void HtmlSleepMillisecond()
    {
        string sleepMills = _context.Request["SleepMillsecond"];
        var dbf = DBFactory.Create(true);
        try
        {
            if (string.IsNullOrEmpty(sleepMills))
            {
                dbf.CloseFactory(true);
                _context.Response.Write(0);
                return;
            }
            // 0 is the fallback given for text that does not convert; a negative number matches
            // none of the branches below and is kept unchanged.
            int sleepMS = _Convert.StrToInt(sleepMills, 0);
            if (sleepMS >= 3000)
            {
                sleepMS = 3000;
            }
            else if (sleepMS >= 1000)
            {
                sleepMS = 1000;
            }
            else if (sleepMS >= 500)
            {
                sleepMS = 500;
            }
            else if (sleepMS >= 0)
            {
                sleepMS = 0;
            }

            if (dbf.Factory.Update("t_options", new Factory.FieldCollect("SleepMillisecond"), new Factory.FieldValueCollect(sleepMS), "") > 0)
            {
                // The snapped value is a plain int, so it can be formatted straight into this
                // statement.
                var strSql = string.Format("update t_eimstohtml set SleepMillisecond = {0}", sleepMS);
                dbf.Factory.ExecuteNonQuery(strSql);
            }
            dbf.CloseFactory(false);
            _context.Response.Write(sleepMS);
        }
        catch (Exception ex)
        {
            dbf.CloseFactory(true);
            // On failure the response is "0" followed by the exception text.
            _context.Response.Write(0 + ex.ToString());
        }

    }

    /// <summary>
    /// Writes a select element for the children of ParentId, or an empty response when there are
    /// none. Its id is "selHtmlNav" plus the parent id, and the first option has value -2. Each
    /// later option carries the child's TypeTable in its nTableName attribute.
    /// </summary>
    public void HtmlBindNavigte()
    {
        long parentId = _Convert.StrToLong(_context.Request["ParentId"], -100);
        var cs = Navigate.Create(parentId).Childrens;
        String strHtml = "";

        if (cs != null && cs.Count > 0)
        {
            strHtml = "<select id=\"selHtmlNav" + parentId + "\"><option value=\"-2\">全部子栏目</option>";

            // Under the root id -1 the placeholder reads "please select a column" instead of "all
            // sub-columns".
            if (parentId.ToString() == "-1") strHtml = "<select id=\"selHtmlNav" + parentId + "\"><option value=\"-2\">请选择栏目</option>";
            foreach (var Nav in cs)
            {
                var option = "<option value=\"{0}\" nTableName=\"{2}\">{1}</option>";
                long id = Nav.ID;
                string name = Nav.Name;
                string tableName = Nav.TypeTable;
                option = string.Format(option, id, name, tableName);
                strHtml += option;
            }
            strHtml += "</select>";
        }
        _context.Response.Write(strHtml);
    }

    /// <summary>
    /// Starts generating every page of the navigation in NavId and writes 1 on success or 0. A
    /// missing or negative NavId writes 0 without calling the helper.
    /// </summary>
    public void HtmlCreateData()
    {
        long navId = _Convert.StrToLong(_context.Request["NavId"], -1);
        if (navId < 0)
        {
            _context.Response.Write(0);
            return;
        }
        var html = new EimsToHtmlHelper();

        bool blnResult = html.RefALLAspxToHtml(navId, EIMS3_BPublicFunction.GetDomain());

        if (blnResult)
        {
            _context.Response.Write(1); return;
        }
        _context.Response.Write(0);
    }

    /// <summary>
    /// Writes the id of the first child of NavId, or nothing when it has no children.
    /// </summary>
    public void HtmlGetNavIdList()
    {
        long parentNavName = _Convert.StrToLong(_context.Request["NavId"], -100);

        var nav = Navigate.Create(parentNavName).Childrens;
        if (nav != null && nav.Count > 0)
        {
            _context.Response.Write(nav[0].ID);
        }
        return;
    }

    /// <summary>
    /// Starts generating the list pages of NavId and writes 1 on success or 0. Unlike
    /// HtmlCreateData, the -1 fallback is passed on without a check.
    /// </summary>
    public void HtmlCreateDataListPage()
    {
        long navId = _Convert.StrToLong(_context.Request["NavId"], -1);
        var html = new EimsToHtmlHelper();

        var blnResult = html.RefALLAspxToHtmlForList(navId, EIMS3_BPublicFunction.GetDomain());

        if (blnResult)
        {
            _context.Response.Write(1);
            return;
        }
        _context.Response.Write(0);
    }

    /// <summary>
    /// Writes a select of the child types under ParentId within navigation NavId. The response is
    /// empty when either parameter is missing or does not convert, since -100 is the fallback, and
    /// also when there are no children.
    /// </summary>
    public void HtmlBindType()
    {
        int navId = _Convert.StrToInt(_context.Request["NavId"], -100);
        int parentId = _Convert.StrToInt(_context.Request["ParentId"], -100);

        if ((navId == -100) || (parentId == -100))
        {
            return;
        }

        var types = Navigate.Create(navId).CreateType(parentId).Childrens;
        StringBuilder strbHtml = new StringBuilder();

        if (types != null && types.Count > 0)
        {
            // For the root ParentId -1 the placeholder reads "please select a type"; otherwise an
            // "all sub-types" option with value -2 comes first.
            if (parentId.ToString() == "-1") strbHtml.Append("<select id=\"selHtmlType" + parentId + "\"><option value=\"-2\">请选择类别</option>");
            else
            {
                strbHtml.Append("<select id=\"selHtmlType" + parentId + "\">");
                strbHtml.Append("<option value=\"-2\">全部子类别</option>");
            }
            foreach (var type in types)
            {
                String option = "<option value=\"{0}\">{1}</option>";
                long id = type.ID;
                // Type names come from the "name" property instead of a typed member.
                string name = type.GetPropertyToString("name");
                option = string.Format(option, id, name);
                strbHtml.Append(option);
            }
            strbHtml.Append("</select>");
        }


        _context.Response.Write(strbHtml.ToString());

    }

    /// <summary>
    /// Starts generating the pages of one type and writes 1 on success or 0.
    /// </summary>
    public void HtmlCreateType()
    {
        long navId = _Convert.StrToLong(_context.Request["NavId"], -1);
        long typeId = _Convert.StrToLong(_context.Request["TypeId"], -1);

        var html = new EimsToHtmlHelper();

        var blnResult = html.RefAspxToHtmlType(navId, typeId, EIMS3_BPublicFunction.GetDomain());

        if (blnResult)
        {
            _context.Response.Write(1);
            return;
        }
        _context.Response.Write(0);
    }

    /// <summary>
    /// Writes the ids of all types under TypeId, as returned by ChildrensWithSub, as a comma list.
    /// Each id gets a trailing comma that is trimmed at the end, so ids 3 and 7 give "3,7". No
    /// types give an empty response.
    /// </summary>
    public void HtmlGetTypeIdList()
    {
        long navId = _Convert.StrToLong(_context.Request["NavId"], -100);
        long typeId = _Convert.StrToLong(_context.Request["TypeId"], -100);
        string strTypeIdList = "";

        var types = Navigate.Create(navId).CreateType(typeId).ChildrensWithSub(string.Empty);

        if (types != null && types.Count > 0)
        {
            foreach (var type in types)
            {
                long id = type.ID;
                string strId = id.ToString();
                if (!string.IsNullOrEmpty(strId))
                {
                    strTypeIdList += type.ID.ToString() + ",";
                }
            }
        }
        if (!string.IsNullOrEmpty(strTypeIdList))
        {
            strTypeIdList = strTypeIdList.TrimEnd(',');
        }
        _context.Response.Write(strTypeIdList);
    }

    /// <summary>
    /// Passes the raw TypeIdList string to the helper to generate several types at once, and writes
    /// 1 or 0.
    /// </summary>
    public void HtmlCreateTypeByStr()
    {
        long navId = _Convert.StrToLong(_context.Request["NavId"], -100);
        string strTypeIdList = _context.Request["TypeIdList"];

        var html = new EimsToHtmlHelper();

        bool blnResult = html.RefAspxToHtmlTypeByStr(navId, strTypeIdList, EIMS3_BPublicFunction.GetDomain());
        if (blnResult)
        {
            _context.Response.Write(1);
            return;
        }
        _context.Response.Write(0);
    }

    /// <summary>
    /// Starts generating the list pages of one type and writes 1 or 0.
    /// </summary>
    public void HtmlCreateTypeListPage()
    {
        long navId = _Convert.StrToLong(_context.Request["NavId"], -100);
        long typeId = _Convert.StrToLong(_context.Request["TypeId"], -100);

        var html = new EimsToHtmlHelper();

        if (html.RefAspxToHtmlTypeForList(navId, typeId, EIMS3_BPublicFunction.GetDomain()))
        {
            _context.Response.Write(1);
            return;
        }
        _context.Response.Write(0);
    }

    /// <summary>
    /// Returns "1" or "0" instead of writing to the response. A null NavIdList gives "0" before the
    /// filter or the helper runs.
    /// </summary>
    public String HtmlCreateDataByStr()
    {
        if (_context.Request["NavIdList"] == null)
        {
            return "0";
        }
        string strNavIdList = Utility.FilteSqlInfusion(_context.Request["navIdList"].ToString());

        var html = new EimsToHtmlHelper();
        if (html.RefALLAspxToHtmlByStr(strNavIdList, EIMS3_BPublicFunction.GetDomain()))
        {
            return "1";
        }
        return "0";
    }

    /// <summary>
    /// Passes NavigateId, or -1 when it is missing, to the helper's error-recreation step and
    /// returns its result.
    /// </summary>
    public bool HtmlReCreateNavError()
    {
        long navId = _Convert.StrToLong(_context.Request["NavigateId"], -1);

        var html = new EimsToHtmlHelper();
        return html.ReCreateNavError(navId);
    }

    /// <summary>
    /// Regenerates the page of one content item. It returns "1" or "0", or the exception text
    /// followed by its stack trace when anything throws, including navigation or content lookup.
    /// </summary>
    public string HtmlCreateContent()
    {
        long navigateId = _Convert.StrToLong(_context.Request["NavigateId"], -1);
        long contentId = _Convert.StrToLong(_context.Request["ContentId"], -1);

        var navigate = Navigate.Create(navigateId);
        var content = navigate.CreateContent(contentId);

        try
        {
            var html = new EimsToHtmlHelper();
            var dbf = new Shove.DatabaseFactory.FactoryManager().factory;
            try
            {
                // The content's TypeId and the navigation's ContentTable are resolved here so the
                // helper gets them together with the open factory.
                if (html.RefAspxToHtmlContent(navigateId, content.TypeId, contentId, EIMS3_BPublicFunction.GetDomain(), dbf, navigate.ContentTable))
                {
                    return ("1");
                }
            }
            finally
            {
                // The finally block closes the factory before either "1" or "0" is returned.
                dbf.Close();
            }
            return ("0");
        }
        catch (Exception ex)
        {
            return (ex.ToString() + ex.StackTrace.ToString());
        }

    }

    /// <summary>
    /// Regenerates the pages of a comma list of content ids. Only the first id is used to resolve
    /// the content and its type; the whole list then goes to the helper.
    /// </summary>
    public string HtmlCreateContentByStr()
    {
        long navigateId = _Convert.StrToLong(_context.Request["NavigateId"], -1);
        string idList = Utility.FilteSqlInfusion(_context.Request["ContentIdList"].ToString());

        try
        {
            var contentId = -1L;
            if (!string.IsNullOrEmpty(idList))
            {
                // For "12,15" the first id 12 is resolved. A single id such as "12" is parsed
                // whole, and an empty list leaves -1.
                if (idList.IndexOf(',') > 0)
                {
                    contentId = _Convert.StrToLong(idList.Split(',')[0].ToString(), -1);
                }
                else
                {
                    contentId = _Convert.StrToLong(idList, -1);
                }
            }

            var navigate = Navigate.Create(navigateId);
            var content = navigate.CreateContent(contentId);
            // An id below 1 means no content was found, so "0" is returned before any factory is
            // opened.
            if (content.ID < 1)
            {
                return "0";
            }

            var dbf = new Shove.DatabaseFactory.FactoryManager().factory;
            try
            {
                var html = new EimsToHtmlHelper();
                if (html.RefAspxToHtmlContentByStr(navigate.ID, content.TypeId, idList, EIMS3_BPublicFunction.GetDomain(), dbf, navigate.ContentTable))
                {
                    return ("1");
                }
            }
            finally
            {
                dbf.Close();
            }
            return ("0");
        }
        catch (Exception ex)
        {
            return (ex.ToString() + ex.StackTrace.ToString());
        }
    }

    /// <summary>
    /// Deletes the generated file and its record for one content item, and returns the helper's
    /// bool as lower-case "true" or "false".
    /// </summary>
    public string HtmlDeleteContentFile(long navId, long contentId)
    {
        var html = new EimsToHtmlHelper();
        return html.DeleteHtmlInfoAndFile("AbsoluteEimsHtml", navId, contentId).ToString().ToLower();
    }

    /// <summary>
    /// List form of HtmlDeleteContentFile; an empty or null list returns "false" without calling
    /// the helper.
    /// </summary>
    public string HtmlDeleteContentFileByStr(long navId, string contentIdList)
    {
        if (!string.IsNullOrEmpty(contentIdList))
        {
            var html = new EimsToHtmlHelper();
            return html.DeleteHtmlInfoAndFileByStr("AbsoluteEimsHtml", navId, contentIdList).ToString().ToLower();
        }
        else
        {
            return "false";
        }
    }

    /// <summary>
    /// Same as the list delete above, but it selects records by type ids.
    /// </summary>
    public string HtmlDeleteTypeFileByStr(long navId, string typeIdList)
    {
        if (!string.IsNullOrEmpty(typeIdList))
        {
            var html = new EimsToHtmlHelper();
            return html.DeleteHtmlInfoAndFileByTypeIdList("AbsoluteEimsHtml", navId, typeIdList).ToString().ToLower();
        }
        else
        {
            return "false";
        }
    }

    /// <summary>
    /// Returns "1" only when the service has aspx-to-HTML conversion open and automatic creation is
    /// off; otherwise it returns "0".
    /// </summary>
    public string CheckShowHtml()
    {
        if (SitePublicValue.Service.IsOpenAspxToHtml && !EIMS3_BPublicFunction.IsAutoCreateHtml())
        {
            return "1";
        }
        return "0";
    }

    /// <summary>
    /// Reads the htmlfilename column of row Id from table tbName. It returns "" for a rejected
    /// name, a null result, or any exception.
    /// </summary>
    public string GetHtmlFileName(string tbName, long Id)
    {
        // The table name is formatted directly into the SQL, so only letters, digits and
        // underscores are accepted. Id is a long and always formats as a number.
        if (string.IsNullOrEmpty(tbName) || !Regex.IsMatch(tbName, "^[A-Za-z0-9_]+$"))
        {
            return "";
        }

        Object obj = null;
        Factory dbf = null;
        try
        {
            dbf = new FactoryManager().factory;
            string strSql = string.Format("select htmlfilename from {0} where id = {1}", tbName, Id);
            obj = dbf.ExecuteScalar(strSql);

            return (obj == null) ? "" : obj.ToString();
        }
        catch
        { }
        finally
        {
            // Runs on both the return and the exception path, so the factory is always closed.
            if (dbf != null)
            {
                dbf.Close();
                dbf = null;
            }
        }

        return "";
    }
    /// <summary>
    /// Same lookup as GetHtmlFileName, but the table comes from the TypeTable of navigation nId; an
    /// empty table name returns "".
    /// </summary>
    public string GetHtmlFileNameByNid(int nId, long Id)
    {
        string tbName = GetTypeTableNameByNid(nId);
        if (string.IsNullOrEmpty(tbName))
        {
            return "";
        }

        Object obj = null;
        Factory dbf = null;
        try
        {
            dbf = new FactoryManager().factory;
            string strSql = string.Format("select htmlfilename from {0} where id = {1}", tbName, Id);
            obj = dbf.ExecuteScalar(strSql);

            return (obj == null) ? "" : obj.ToString();
        }
        catch
        { return ""; }
        finally
        {
            if (dbf != null)
            {
                dbf.Close();
                dbf = null;
            }
        }
    }

    private string GetTypeTableNameByNid(int nId)
    {
        var navigate = Navigate.Create(nId);
        return navigate.TypeTable;
    }

    /// <summary>
    /// Passes the refresh request to ResetTypeAspxToHtml and always returns "true".
    /// </summary>
    public string List_RefreshTypeHtml(int nId, string typeId, bool isRefreshHtml)
    {
        EIMS3_BPublicFunction.ResetTypeAspxToHtml(nId, typeId, isRefreshHtml);
        return ("true");
    }

    /// <summary>
    /// Refreshes the content pages in the lineId list. When typeId is given, both lists go to
    /// ResetLineAspxToHtml unchanged. When typeId is empty, the rows are loaded first so that both
    /// lists can be rebuilt in matching order.
    /// </summary>
    public string List_RefreshContentHtml(int nId, string typeId, string lineId)
    {
        if (string.IsNullOrEmpty(lineId))
        {
            return ("true");
        }

        DataTable dtContent = null;

        if (string.IsNullOrEmpty(typeId))
        {
            // lineId is joined into an IN clause, so it must be a comma list of integers with
            // optional spaces; anything else returns "false".
            if (!Regex.IsMatch(lineId, @"^\s*-?\d+(\s*,\s*-?\d+)*\s*$"))
            {
                return ("false");
            }

            var navigate = Navigate.Create(nId);
            Factory dbf = new FactoryManager().factory;
            try
            {
                dtContent = dbf.Open(navigate.ContentTable, null, "Id in (" + lineId + ")", "", 0, 0);
            }
            catch
            {
                dbf.Close();
                return ("false");
            }
            dbf.Close();
            // When the content table has no TypeId column, the method returns "true" without any
            // refresh.
            if (!dtContent.Columns.Contains("TypeId"))
            {
                return ("true");
            }
            // lineId is cleared so the loop can rebuild it from the rows that exist. With rows
            // (5,2) and (9,3), lineId becomes "5,9" and typeId becomes "2,3".
            lineId = string.Empty;
        }
        if (dtContent != null)
        {
            foreach (DataRow row in dtContent.Rows)
            {
                lineId += string.IsNullOrEmpty(lineId) ? row["Id"].ToString() : "," + row["Id"].ToString();
                typeId += string.IsNullOrEmpty(typeId) ? row["TypeId"].ToString() : "," + row["TypeId"].ToString();
            }
        }

        EIMS3_BPublicFunction.ResetLineAspxToHtml(nId, typeId, lineId);
        return ("true");
    }

    /// <summary>
    /// Regenerates one navigation's pages from NavigateId, using -1 when it is missing, and returns
    /// "true" or "false".
    /// </summary>
    public string List_RefreshHtml()
    {
        if (EIMS3_BPublicFunction.ResetNaviAspxTohtml(_Convert.StrToLong(_context.Request["NavigateId"], -1L).ToString()))
        {
            return ("true");
        }
        return ("false");
    }

    /// <summary>
    /// Resets the index page through the helper and always returns "true".
    /// </summary>
    public string HtmlRefreshIndex()
    {
        var html = new EimsToHtmlHelper();
        html.ReSetIndexPageForHtml();

        return ("true");
    }

    /// <summary>
    /// Filters the NavigateId list and passes it on with the IsRefreshAllHtml flag, which is false
    /// when missing. It returns "true" or "false".
    /// </summary>
    public string List_RefreshNaviHtml()
    {
        string navIdList = Utility.FilteSqlInfusion(_context.Request["NavigateId"].ToString());
        bool blnIsRefreshAllHtml = _Convert.StrToBool(_context.Request["IsRefreshAllHtml"], false);
        if (EIMS3_BPublicFunction.ResetNaviAspxToHtml(navIdList, blnIsRefreshAllHtml))
        {
            return ("true");
        }
        return ("false");
    }
}
