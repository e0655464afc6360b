/*
 * Fills the order-history page of the logged-in user. Run reads the page size and the paging
 * query-parameter name from the instance's CyteNex_IsPostBack control and fills the status
 * dropdown. It builds one filter from the status, key, beginTime and endTime query parameters.
 * That filter is used both to count the user's orders for the pager and to fetch the current page
 * for the _AllList repeater, and the count is also written to _totalnumber. Statuses -1, 0 and 2
 * are excluded from both the dropdown and the query.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Collections;
using SolteVex.Web.UI.WebControls;
using SolteVex.Site.Service;
using SolteVex.Site.Business;

namespace SolteVex.Site.Control
{
    /// <summary>
    /// 控制对象初始化类:"订单查询"的初始化
    /// </summary>
    public class EIMS_C_40012_Init : IControlRun
    {
        #region Private Member Variables
        /// <summary>
        /// 页面对象
        /// </summary>
        private Page _Page;

        #endregion

        #region Create(工厂方法)
        /// <summary>
        /// 建立一个IControlRun类型的对象
        /// </summary>
        /// <param name="page">页面指针</param>
        /// <param name="version">版本</param>
        /// <param name="nameTag">控件标识名称</param>
        /// <returns>IControlRun类型的对象</returns>
        public static IControlRun Create(Page page, int version, string nameTag)
        {
            return new EIMS_C_40012_Init(page, version, nameTag);
        }
        #endregion

        #region Private Member Variables
        /// <summary>
        /// 命名标记，这个是为了使用同一个控件而增加的属性
        /// </summary>
        private string _NameTag = string.Empty;

        #endregion

        #region Protected Constructor
        /// <summary>
        /// 保护构造函数，只能由派生类调用
        /// </summary>
        /// <param name="page">页面对象</param>
        /// <param name="version">版本,暂时无实际意义</param>
        /// <param name="nameTag">用来指定控件的命名标记</param>
        protected EIMS_C_40012_Init(Page page, int version, string nameTag)
        {
            _Page = page;
            _NameTag = nameTag;
        }
        #endregion

        #region Run
        /// <summary>
        /// 控件初始化方法
        /// </summary>
        public void Run()
        {
            Page page = _Page;
            string documentHTML = string.Empty;

            int pageSize = 5;
            string pageIndexVariableName = "pageindex";

            CyteNex_IsPostBack hid_IsPostBack = page.Form.FindControl(_NameTag + "_IsPostBack") as CyteNex_IsPostBack;
            // The settings control is required here. Its first two attributes must be the page
            // size and the paging parameter name, in that order.
            System.Collections.ArrayList attributeList = hid_IsPostBack.AttributeList;
            AttributeItem attr_pageSize = attributeList[0] as AttributeItem;
            AttributeItem attr_pageIndexVariableName = attributeList[1] as AttributeItem;
            if (attr_pageSize.Value != null)
            {
                // A non-numeric page size falls back to 5.
                pageSize = Shove._Convert.StrToInt(attr_pageSize.Value.ToString(), 5);
            }
            if (attr_pageIndexVariableName.Value != null)
            {
                // Whatever name is set here is used both to read the page index from the request
                // and to tell the pager which parameter to write.
                pageIndexVariableName = attr_pageIndexVariableName.Value;
            }
            User currentUser = User.Current();
            // For a visitor who is not logged in, the result of BuildReturnMsg is discarded and
            // Run stops before anything is bound.
            if (!currentUser.IsLogin)
            {
                SitePublicFunction.BuildReturnMsg(10011);
                return;
            }

            // The dropdown, pager, repeater and total element are used without null checks, so the
            // page must contain all of them under this instance's prefix.
            HtmlSelect selectOrderTotal = page.Form.FindControl(_NameTag + "_selectage") as HtmlSelect;
            List<OrderStatus> orderStatus = OrderStatus.GetStatus();

            foreach (OrderStatus item in orderStatus)
            {
                // Each remaining status becomes an option, with its display text as the label and
                // its Identify as the value.
                if (item.Identify != 0 && item.Identify != -1 && item.Identify != 2)
                {
                    selectOrderTotal.Items.Add(new System.Web.UI.WebControls.ListItem(item.FontStatus, item.Identify.ToString()));
                }
            }
            // A missing or non-numeric status gives -1, which selects all listed statuses.
            int status = Shove._Convert.StrToInt(page.Request["status"], -1);
            // The text filters go through FilteSqlInfusion before they are placed in the clause.
            string key = page.Request["key"] == null ? string.Empty :
     Shove._Web.Utility.FilteSqlInfusion(page.Request["key"].ToString());
            string beginTime = page.Request["beginTime"] == null ? string.Empty :
                Shove._Web.Utility.FilteSqlInfusion(page.Request["beginTime"].ToString());
            string endTime = page.Request["endTime"] == null ? string.Empty :
               Shove._Web.Utility.FilteSqlInfusion(page.Request["endTime"].ToString());
            // The filter always starts with the excluded statuses. After that the builder is never
            // empty, so every later part is appended with a leading and.
            StringBuilder sbWhere = new StringBuilder();
            DateTime begin = DateTime.Now;
            DateTime end = DateTime.Now;
            //订单状态
            if (sbWhere.Length > 0)
            {
                sbWhere.Append(" and Status!=-1 and Status !=0 and Status !=2 ");
            }
            else
            {
                sbWhere.Append(" Status!=-1 and Status !=0 and Status !=2 ");
            }
            // A status of -1 adds a condition that every row meets. A positive status or -2
            // filters on that exact value. A status of 0 or below -2 adds nothing.
            if (status == -1)
            {
                if (sbWhere.Length > 0)
                {
                    sbWhere.Append(" and [id] is not null");
                }
                else
                {
                    sbWhere.Append(" id is not null");
                }
            }
            else if (status > 0 || status == -2)
            {
                if (sbWhere.Length > 0)
                {
                    sbWhere.Append(" and [Status] = ").Append(status.ToString());
                }
                else
                {
                    sbWhere.Append(" [Status] = ").Append(status.ToString());
                }
            }

            //关键字搜索
            if (!string.IsNullOrEmpty(key))
            {
                // The key matches a substring of either the product names or the order number, so
                // key 123 finds every order number containing 123.
                if (sbWhere.Length > 0)
                {
                    sbWhere.Append(" and ([ProductNames] like '%").Append(key)
                        .Append("%' or [OrderNo] like '%").Append(key).Append("%')");
                }
                else
                {
                    sbWhere.Append("[ProductNames] like '%").Append(key)
                        .Append("%' or [OrderNo] like '%").Append(key).Append("%'");
                }

            }
            //时间范围搜索
            if (!string.IsNullOrEmpty(beginTime))
            {
                // endTime is parsed only when beginTime is given, and without it the range ends on
                // the current day. A value that cannot be parsed reports a system error and stops
                // the run.
                try
                {
                    begin = DateTime.Parse(beginTime);
                    if (!string.IsNullOrEmpty(endTime))
                    {
                        end = DateTime.Parse(endTime);
                    }
                }
                catch
                {

                    SitePublicFunction.SysError(new Exception("无效的参数"));
                    return;
                }
            }
            if (!string.IsNullOrEmpty(beginTime))
            {
                if (sbWhere.Length > 0)
                {
                    // The upper bound is end plus one day minus one second, so a date-only end at
                    // midnight covers that whole day up to 23:59:59.
                    sbWhere.Append(" and [DateTime] between '").Append(SitePublicFunction.FormatDateTimeToString(begin))
                        .Append("' and '").Append(SitePublicFunction.FormatDateTimeToString(end.AddDays(1).AddSeconds(-1)))
                        .Append("'");
                    // For equal date-only values, both like patterns name the same day, which
                    // limits the rows to that calendar day.
                    if (begin == end)
                    {
                        sbWhere.Append(" and [DateTime] like '%").Append(begin.ToString("yyyy-MM-dd"))
                            .Append("%' and [DateTime] like '%").Append(end.AddDays(1).AddSeconds(-1).ToString("yyyy-MM-dd")).Append("%'");
                    }
                }
                else
                {
                    sbWhere.Append(" [DateTime] between '").Append(SitePublicFunction.FormatDateTimeToString(begin))
                        .Append("' and '").Append(SitePublicFunction.FormatDateTimeToString(end.AddDays(1).AddSeconds(-1))).Append("'");
                    if (begin == end)
                    {
                        sbWhere.Append(" [DateTime] like '%").Append(begin.ToString("yyyy-MM-dd"))
                            .Append("%' and [DateTime] like '%").Append(end.AddDays(1).AddSeconds(-1).ToString("yyyy-MM-dd")).Append("%'");
                    }
                }
            }
            //分页
            int pageIndex = Shove._Convert.StrToInt(page.Request[pageIndexVariableName], -1);
            CyteNex_Paging pager = page.Form.FindControl(_NameTag + "_Paging") as CyteNex_Paging;
            // Counting with the same filter as the fetch keeps the pager total in step with the
            // rows listed.
            int totalCount = currentUser.Order.Count(sbWhere.ToString());
            int pageCount = 0;
            // SplitPage receives pageIndex by reference and can change it. The pager shows the
            // value after this call, and the returned value is the start argument of the fetch
            // below.
            int tempStart = SitePublicFunction.SplitPage(totalCount, pageSize, ref pageIndex, out pageCount);

            pager.RowCount = totalCount;
            pager.PageSize = pageSize;
            pager.PageIndex = pageIndex;
            pager.PiParaName = pageIndexVariableName;

            // Orders are listed newest first, pageSize rows at a time.
            List<Order> orderList = currentUser.Order.ChildrensByObject(sbWhere.ToString(), " [DateTime] desc", tempStart, pageSize, out documentHTML);
            System.Web.UI.WebControls.Repeater repeater_AllList = page.Form.FindControl(_NameTag + "_AllList") as System.Web.UI.WebControls.Repeater;
            repeater_AllList.DataSource = orderList;
            repeater_AllList.DataBind();

            //订单总数
            HtmlGenericControl HTMLorderNumber = page.Form.FindControl(_NameTag + "_totalnumber") as HtmlGenericControl;
            // This shows the total of all matching orders, not just the rows on this page.
            HTMLorderNumber.InnerHtml = totalCount.ToString();
        }
        #endregion
    }
}
