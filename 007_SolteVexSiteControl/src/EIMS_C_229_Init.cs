/*
 * Binds a repeater to navigation entries chosen in the control's settings. Run checks that the
 * "_IsPostBack" and "_DataHead" controls exist and reports through SysError before stopping if one
 * is missing. It then reads three attributes by position: the id list, an extra condition and a
 * first-nav value. The ids are normalized into a comma-separated list of longs and combined with a
 * base condition for NavigateCollection.ChildrensByObject, and the result is bound only when it is
 * non-empty.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Web.UI;
using System.Web.UI.WebControls;
using SolteVex.Web.UI.WebControls;
using SolteVex.Site.Business;
using SolteVex.Site.Business.Navigate.Public;

namespace SolteVex.Site.Control
{
    /// <summary>
    /// 分站业务类实现
    /// </summary>
    public class EIMS_C_229_Init : IControlRun
    {
        #region 参数及构造函数
        private Page _Page;
        public static IControlRun Create(Page page, int version, string nameTag)
        {
            return new EIMS_C_229_Init(page, version, nameTag);
        }

        private string _NameTag = string.Empty;
        protected EIMS_C_229_Init(Page page, int version, string nameTag)
        {
            _Page = page;
            _NameTag = nameTag;
        }
        #endregion

        public void Run()
        {
            if (_Page.Form.FindControl(_NameTag + "_IsPostBack") == null)
            {
                SitePublicFunction.SysError(new Exception("没有发现Id为" + _NameTag + "_IsPostBack的控件"));
                return;
            }
            if (_Page.Form.FindControl(_NameTag + "_DataHead") == null)
            {
                SitePublicFunction.SysError(new Exception("没有发现Id为" + _NameTag + "_DataHead的控件"));
                return;
            }

            CyteNex_IsPostBack isp = _Page.Form.FindControl(_NameTag + "_IsPostBack") as CyteNex_IsPostBack;

            ArrayList alist = isp.AttributeList;
            // Positions 0 to 2 hold the id list, the extra condition and the first-nav value.
            AttributeItem NavArray = alist[0] as AttributeItem;
            AttributeItem Condition = alist[1] as AttributeItem;
            AttributeItem FirstNavArray = alist[2] as AttributeItem;

            string NavId = (string.IsNullOrEmpty(NavArray.Value) ? string.Empty : NavArray.Value);
            if (string.IsNullOrEmpty(NavId))
            {
                SitePublicFunction.SysError(new Exception("请设置栏目Id集合"));
                return;
            }
            // Every query starts with BackgroundShow; a configured extra condition is appended
            // after " and " exactly as written.
            string _Condition = "BackgroundShow";
            if (!string.IsNullOrEmpty(Condition.Value))
            {
                _Condition += " and " + Condition.Value;
            }
            string _FirstNavArray = (string.IsNullOrEmpty(FirstNavArray.Value) ? string.Empty : FirstNavArray.Value);

            CyteNex_Data _DataHead = _Page.Form.FindControl(_NameTag + "_DataHead") as CyteNex_Data;
            // Full-width commas are turned into ASCII commas and outer commas are trimmed; "12，34,
            // x,56," becomes "12,34, x,56", and the loop then drops " x", which leaves "12,34,56".
            NavId = NavId.Replace('，', ',').Trim(',');
            List<string> ids = new List<string>();
            foreach (string id in NavId.Split(','))
            {
                long parsedId;
                // Each entry is parsed and written back with ToString, so only integer text
                // reaches the Id in() clause.
                if (long.TryParse(id.Trim(), out parsedId)) { ids.Add(parsedId.ToString()); }
            }
            NavId = string.Join(",", ids);
            _Condition += " and Id in(" + NavId + ")";
            List<Navigate> navs = NavigateCollection.Create().ChildrensByObject(_Condition, _FirstNavArray, 0, 0);
            // With no matching entries the repeater is not bound, and this call leaves it without
            // data.
            if (navs == null || navs.Count <= 0) { return; }          
            
            ((Repeater)_DataHead).DataSource = navs;
            ((System.Web.UI.Control)_DataHead).DataBind();
        }
    }
}
