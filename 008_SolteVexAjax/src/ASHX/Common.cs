/*
 * Handles a set of AJAX requests, each method reading parameters from the shared HttpContext
 * request and writing its answer straight to the response. The methods bump a click counter,
 * report the server time, issue a verification code kept in a cookie, list visible child types as
 * JSON, log a page visit and accept an online form submission. They do not depend on one another
 * or share state beyond the context given to the constructor, so one instance serves one request.
 * Most answers are wrapped by AjaxMethod.BuildReturnJSON or BuildReturnMsg with a numeric status,
 * where 1 means success. Some methods just return an empty body on invalid input.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Web;
using Shove;
using SolteVex.Site.Service;
using SolteVex.Site.Business;


namespace SolteVex.Ajax.ASHX
{
    using Business = SolteVex.Site.Business;
    using Service = SolteVex.Site.Service;

    /// <summary>
    /// 平台通用方法
    /// </summary>
    public class Common
    {
        /// <summary>
        /// http上下文对象
        /// </summary>
        private HttpContext _context;

        /// <summary>
        /// 系统通用方法
        /// </summary>
        /// <param name="context">HTTP请求上下文</param>
        public Common(HttpContext context)
        {
            // Every method reads Request and writes Response through this stored context.
            _context = context;
        }


        /// <summary>
        /// 更新内容点击次数
        /// </summary>
        public void UpdateClickCount()
        {
            string actionMsg = string.Empty;

            // The field name is used to read and to write a record property, so the pattern limits
            // it to ClickCount, optionally prefixed by M_, W_ or App_, in any letter case. Any
            // other value ends the request with an empty body.
            string field = _context.Request.Form["field"];
            //只累加点击次数字段(可带设备前缀)
            if (field == null || !System.Text.RegularExpressions.Regex.IsMatch(field, "^((M|W|App)_)?ClickCount$", System.Text.RegularExpressions.RegexOptions.IgnoreCase))
                return;

            int nId = _Convert.StrToInt(_context.Request.Form["nid"], -1);
            int id = _Convert.StrToInt(_context.Request.Form["id"], -1);
            // The tid value arrives offset by 10000: tid=10005 gives table id 5. A missing tid
            // gives -1 - 10000 = -10001, and tid=10000 gives 0, so the table lookup below is
            // skipped in both cases.
            int tId = _Convert.StrToInt(_context.Request.Form["tid"], -1) - 10000;

            string tableName = string.Empty;

            Business.Navigate.Base.IDataContent dataContent;
            try
            {
                if (tId > 0)
                {
                    tableName = Business.Navigate.Base.Table.Create(tId).Name;
                }

                // When no table name came from tid, the content table of the navigation entry
                // given by nid is used instead.
                if (string.IsNullOrEmpty(tableName))
                {
                    Business.Navigate.Public.Navigate navigate = Business.Navigate.Public.Navigate.Create(nId);
                    // Without a content table there is no record to update, so the request ends
                    // with an empty body.
                    if (string.IsNullOrEmpty(navigate.ContentTable) || string.IsNullOrEmpty(field))
                        return;

                    tableName = navigate.ContentTable;
                }

                dataContent = Business.Navigate.Base.DataFactory.CreateByTable(tableName).CreateContent(id);

                // The counter is read, incremented and written back: a stored 41 becomes 42 before
                // Update persists it.
                dataContent.SetProperty(field, dataContent.GetPropertyToInteger(field) + 1);

                // A failed update writes nothing, so the client receives an empty body.
                if (!dataContent.Update(out actionMsg))
                {
                    return;
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged and the client again receives an empty body.
                SitePublicFunction.RecordError(ex);
                return;
            }

            if ((dataContent != null) && (dataContent.ID > 0))
            {
                // The new counter value is written as plain text with no JSON wrapper.
                _context.Response.Write(dataContent.GetPropertyToString(field));
            } //if
        }

        /// <summary>
        /// 服务器时间
        /// </summary>
        public void ServerTime()
        {
            // Local server time, written as year/month/day with a 24-hour clock.
            _context.Response.Write(DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss"));
        }


        /// <summary>
        /// 取得验证码
        /// </summary>
        public void GetCheckCode()
        {
            // The default of -1 marks a missing or non-numeric value, so type and charSet must
            // both be present, and key must be non-empty.
            int checkCodeType = _Convert.StrToInt(_context.Request["type"], -1);
            int charSet = _Convert.StrToInt(_context.Request["charSet"], -1);
            string key = (_context.Request["key"] == null) ? string.Empty : _context.Request["key"].ToString();

            if (checkCodeType == -1 || charSet == -1 || string.IsNullOrEmpty(key))
                return;

            try
            {
                
                SolteVex.Web.UI.WebControls.CyteNex_CheckCode cyteNexCheckCode =
                    new SolteVex.Web.UI.WebControls.CyteNex_CheckCode();

                // 验证码类型
                cyteNexCheckCode.CheckType = (SolteVex.Web.UI.WebControls.Enums.CheckCodeType)checkCodeType;
                // 内容字符类型
                cyteNexCheckCode.Charset = (SolteVex.Web.UI.WebControls.Enums.CharSet)charSet;

                // 得到验证码
                string checkCode = cyteNexCheckCode.CheckCode;
                // 将验证码保存到COOKIE中
                SitePublicFunction.SaveCookieParas(key, checkCode, false, true);

                // The same code that was stored in the cookie under the client-supplied key is
                // also echoed in the body.
                _context.Response.Write(checkCode);
            }
            catch
            {
                // Any failure while generating or saving the code yields an empty body.
                return;
            }            
        }

        /// <summary>
        /// 获取下级类型JSON数据
        /// </summary>
        public void GetNextLevelType()
        {
            int nId = _Convert.StrToInt(_context.Request["nId"], -1);
            int parentId = _Convert.StrToInt(_context.Request["parentId"], -1);
            // The table name passes through FilteSqlInfusion before it reaches the data factory.
            string tableName = (_context.Request["tbName"] == null) ? string.Empty : Shove._Web.Utility.FilteSqlInfusion(_context.Request["tbName"].ToString());

            
            List<Business.Navigate.Base.IDataType> types;
            // A positive nId takes the types from that navigation entry's type table. Otherwise
            // the tbName table is used.
            if (nId > 0)
            {
                SolteVex.Site.Business.Navigate.Public.Navigate navigate = Business.Navigate.Public.Navigate.Create(nId);
                if (string.IsNullOrEmpty(navigate.TypeTable))
                {
                    // A navigation entry without a type table is reported as success with an empty
                    // array, not as an error.
                    _context.Response.Write(AjaxMethod.BuildReturnJSON(1, "[]"));
                    return;
                }

                // Only children whose IsShow property is true are kept.
                types = navigate.CreateType(parentId).Childrens.FindAll(delegate(Business.Navigate.Base.IDataType item) { return item.GetPropertyToBool("IsShow"); });
            }
            else
            {
                if (string.IsNullOrEmpty(tableName))
                {
                    _context.Response.Write(AjaxMethod.BuildReturnMsg(0, "无效的名称"));
                    return;
                }

                // parentId is an int, so the condition text is just a number, for example
                // "[ParentID] = 7". A missing parentId becomes "[ParentID] = -1".
                types = Business.Navigate.Base.DataCollectionFactory.CreateByTable(tableName).CreateTypeCollection().ChildrensByObject("[ParentID] = " + parentId, string.Empty, 0, 0).FindAll(delegate(Business.Navigate.Base.IDataType item) { return item.GetPropertyToBool("IsShow"); });
            } //if

            // An empty result gives status 1 with "[]", the same answer as a missing type table.
            if (types.Count == 0)
            {
                _context.Response.Write(AjaxMethod.BuildReturnJSON(1, "[]"));
                return;
            } //if

            StringBuilder json = new StringBuilder();
            json.Append("[");

            bool isFirstType = true;
            foreach (Business.Navigate.Base.IDataType type in types)
            {
                if (isFirstType) { isFirstType = false; }
                else { json.Append(","); } //if

                // Produces a JavaScript-style literal with unquoted keys and single-quoted names,
                // for example [{Id:3,Name:'A'},{Id:4,Name:'B'}]. The Name value is inserted as it
                // is stored.
                json.Append("{Id:").Append(type.ID.ToString()).Append(",Name:'").Append(type.GetPropertyToString("Name")).Append("'}");
            } //foreach

            json.Append("]");

            _context.Response.Write(AjaxMethod.BuildReturnJSON(1, json.ToString()));
        }

        /// <summary>
        /// 记录页面访问
        /// </summary>
        public void Visit()
        {
            if (_context.Request["page"] == null)
                return;

            string pageName = Shove._Web.Utility.FilteSqlInfusion(_context.Request["page"].ToString());
            string actionMsg = string.Empty;

            // Only the exact text WapIndex selects the mobile page. Every other value is recorded
            // as index.
            SitePublicEnum.PageName page = SitePublicEnum.PageName.index;

            if (pageName == SitePublicEnum.PageName.WapIndex.ToString()) { page = SitePublicEnum.PageName.WapIndex; }

            Service.Visit visit = Service.Visit.Create();

            visit.DateTime = DateTime.Now;
            visit.Page = page;
            visit.IP = _context.Request.UserHostAddress;

            // The result is status 1 with "ok" when the visit is stored, otherwise status 0 with
            // "fail".
            if (visit.Add(out actionMsg))
            {
                _context.Response.Write(AjaxMethod.BuildReturnMsg(1, "ok"));
            }
            else
            {
                _context.Response.Write(AjaxMethod.BuildReturnMsg(0, "fail"));
            }
        }

        /// <summary>
        /// 提交在线报名表单
        /// </summary>
        public void SubmitAdvisorys()
        {
            // TypeId must be at least 1. A missing or non-numeric value becomes -1 and is answered
            // with status 0.
            int type = _Convert.StrToInt(_context.Request["TypeId"], -1);
            if (type < 1)
            {
                _context.Response.Write(AjaxMethod.BuildReturnMsg(0, SitePublicFunction.BuildReturnMsg((int)Business.SitePublicEnum.LanguageIndex.PageFormFiltHt)));
                return;
            }  //if

            // Device 2 marks the submission as mobile. Any other value, including a missing one,
            // marks it as PC.
            int device = _Convert.StrToInt(_context.Request["Device"], -1);

            string content = (_context.Request["Content"] == null) ? string.Empty : _context.Request["Content"].ToString();
            if (string.IsNullOrEmpty(content))
            {
                _context.Response.Write(AjaxMethod.BuildReturnMsg(-2, SitePublicFunction.BuildReturnMsg((int)Business.SitePublicEnum.LanguageIndex.PageFormFiltLe)));
                return;
            } //if
            // Filtering happens before parsing, so the XML below is loaded from the filtered text.
            content = Shove._Web.Utility.FilteSqlInfusion(content);

            Business.Navigate.Public.Advisory advisory = Business.Navigate.Public.Advisory.Create();
            advisory.SetProperty("TypeId", type);
            advisory.SetProperty("DateTime", DateTime.Now);
            advisory.SetProperty("isShow", true);
            advisory.SetProperty("ClientIp", SolteVex.Web.UI.WebControls.PublicFunction.GetRealIP());

            if (device == 2)
            {
                advisory.IsMobile = true;
            }
            else
            {
                advisory.IsPc = true;
            }

            System.Xml.XmlDocument xmlDoc = new System.Xml.XmlDocument();
            // Without a resolver, LoadXml does not fetch external DTDs or entities.
            xmlDoc.XmlResolver = null;
            System.Xml.XmlNode node;

            try
            {
                xmlDoc.LoadXml(content);
                // The root must be Submit, for example <Submit><Name>x</Name></Submit>. If it is
                // not, node is null, the next line throws, and the catch answers with status -1.
                node = xmlDoc.SelectSingleNode("/Submit");

                if (node.ChildNodes.Count == 0)
                {
                    _context.Response.Write(AjaxMethod.BuildReturnMsg(-2, SitePublicFunction.BuildReturnMsg((int)Business.SitePublicEnum.LanguageIndex.PageFormFiltLe)));
                    return;
                } //if

                foreach (System.Xml.XmlNode childNode in node.ChildNodes)
                {
                    // Each child element name becomes a property name, and its text is converted
                    // by the field definition looked up with 2 and that name.
                    advisory.SetProperty(childNode.Name, Business.Navigate.Field.Field.Create(2, childNode.Name).ConvertData(childNode.InnerText));
                } //foreach

                node = null;
            }
            catch (Exception ex)
            {
                // The log entry holds the exception message and the filtered submission text.
                SitePublicFunction.RecordMsg("SolteVex.Ajax.ASHX.Common.Advisorys 提交失败, 原因:" + ex.Message + ", 提交内容:" + content);

                _context.Response.Write(AjaxMethod.BuildReturnMsg(-1, SitePublicFunction.BuildReturnMsg((int)Business.SitePublicEnum.LanguageIndex.PageAjaxCommonSa)));
                return;
            }
            finally
            {
                xmlDoc = null;
            }

            Service.Base.DBFactory.Create(false);

            // 过滤短时间内多次提交问题
            List<Business.Navigate.Base.IDataContent> adverlists = Business.Navigate.Public.AdvisoryCollection.Create().ChildrensByObject("ClientIp='" + _context.Request.UserHostAddress + "'", "DateTime desc", 0, 0);
            // The list is sorted by DateTime descending, so the first entry is the latest
            // submission from this client address.
            if (adverlists.Count > 0)
            {
                // Both times are turned into ticks, and the absolute difference is taken. A last
                // entry at 10:00:00 with now at 10:01:00 gives 1 minute, which is under 1.5 and
                // rejected; now at 10:02:00 gives 2 minutes and passes. An unparsable stored time
                // falls back to now, which gives 0 and is rejected.
                TimeSpan ts1 =new TimeSpan(Shove._Convert.StrToDateTime(adverlists[0].DateTime.ToString(), System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")).Ticks);
                TimeSpan ts2 =new TimeSpan(Shove._Convert.StrToDateTime(System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")).Ticks);
                TimeSpan ts_sub = ts1.Subtract(ts2).Duration();

                if (ts_sub.TotalMinutes < 1.5)
                {
                    _context.Response.Write(AjaxMethod.BuildReturnMsg(-1, SitePublicFunction.BuildReturnMsg((int)Business.SitePublicEnum.LanguageIndex.PageAjaxCommonAr)));
                    return;
                }
            }

            Business.Navigate.Base.IDataContent data = null;
            {
                try
                {
                    string actionMsg = string.Empty;
                    // Add returns the stored record, and a null return is treated as failure
                    // below.
                    data = Business.Navigate.Public.AdvisoryCollection.Create().Add(advisory, out actionMsg);
                }
                catch (Exception ex)
                {
                    SitePublicFunction.RecordError(ex);
                    _context.Response.Write(AjaxMethod.BuildReturnMsg(-1, SitePublicFunction.BuildReturnMsg((int)Business.SitePublicEnum.LanguageIndex.PageAjaxCommonSa)));
                    return;
                }

                if (data == null)
                {
                    _context.Response.Write(AjaxMethod.BuildReturnMsg(-1, SitePublicFunction.BuildReturnMsg((int)Business.SitePublicEnum.LanguageIndex.PageAjaxCommonSa)));
                    return;
                }
                else
                {
                    // Success is answered with status 1 and the localized sent message.
                    _context.Response.Write(AjaxMethod.BuildReturnMsg(1, SitePublicFunction.BuildReturnMsg((int)Business.SitePublicEnum.LanguageIndex.PageFormSend)));
                }
            }
        }
    }
}
