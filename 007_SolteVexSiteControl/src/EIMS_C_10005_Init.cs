/*
 * Builds a detail view for one content item and, on the first load, writes the list of all related
 * content ids into the page as a script variable. `EIMS_C_10005_Init.Create` picks the
 * implementation by version, and for version 1 returns an `EIMS_C_10005_Init1`. That class's `Run`
 * finds its controls by the control's name tag and reads the navigate id, sort order and display
 * url from the postback control's attribute list. It binds the item named by the request `Id` into
 * the data control and stores the merged url on the index element. When the request has no
 * `Index`, it queries every matching content row and injects their ids into the `_Ids` element.
 */
using System;
using System.Collections.Generic;
using System.Text;
using SolteVex.Site.Service;
using SolteVex.Site.Business;
using SolteVex.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI;
using SolteVex.Site.Business.Navigate.Base;
using Shove._Web;
using SolteVex.Site.Business.Navigate.Public;

namespace SolteVex.Site.Control
{
    public class EIMS_C_10005_Init:IControlRun
    {

        public static IControlRun Create(Page page, int version, string nameTag)
        {
            if (version == 1)
            { 
                // Only version 1 gets this implementation; every other value, including 0 and
                // negatives, falls through to `EIMS_C_10005_Init2`.
                return EIMS_C_10005_Init1.Create(page,version,nameTag); 
            }
            else
            { 
                return EIMS_C_10005_Init2.Create(page,version,nameTag); 
            }
        }

        /// <summary>
        /// Does nothing here; callers use the instance returned by `Create`, whose `Run` does the
        /// work.
        /// </summary>
        public void Run()
        {
        }
    }


    public class EIMS_C_10005_Init1 : IControlRun
    {

        /// <summary>
        /// `version` is accepted for the shared `Create` signature but is not stored.
        /// </summary>
        protected EIMS_C_10005_Init1(System.Web.UI.Page page, int version, string nameTag)
        {
            this._Page = page;
            this._NameTag = nameTag;
        }
        private System.Web.UI.Page _Page;

        public static IControlRun Create(System.Web.UI.Page page, int version, string nameTag)
        {
            return new EIMS_C_10005_Init1(page, version, nameTag);
        }
        //控件唯一名,
        private string _NameTag = string.Empty;

        public void Run()
        {
            int navigateId = -1;
            // Default sort, replaced only when the configured order attribute is non-empty.
            string order = "[DateTime] asc";
            string url = string.Empty;

            CyteNex_IsPostBack IsBackDom=this._Page.Form.FindControl(_NameTag+"_IsPostBack") as CyteNex_IsPostBack;
            HtmlGenericControl IndexDom = this._Page.Form.FindControl(_NameTag + "_IndexItem") as HtmlGenericControl;
            CyteNex_Data DataDom = this._Page.Form.FindControl(_NameTag + "_Data") as CyteNex_Data;

            // If any of the three controls is missing, the method ends quietly with no alert or
            // log.
            if (IsBackDom == null || IndexDom==null || DataDom==null)
            {
                return;
            }

            // A missing or non-numeric `Id` parses to -1, so both cases get the same alert.
            int id = PublicFunction.ParseToInt(Shove._Web.Utility.GetRequest("Id"), -1);
            if (id == -1)
            {
                SitePublicFunction.Alert(_Page, "请传入参数id");
                return;
            }

            // The attribute list is read by position: 0 is the navigate id, 1 the sort order, 2
            // the display url. At least three entries are required.
            System.Collections.ArrayList aryList = IsBackDom.AttributeList;
            AttributeItem NavigateId = aryList[0] as AttributeItem;
            AttributeItem NavOrder = aryList[1] as AttributeItem;
            AttributeItem NavUrl = aryList[2] as AttributeItem;
            
            if (string.IsNullOrEmpty(NavigateId.Value) || string.IsNullOrEmpty(NavUrl.Value))
            {
                SitePublicFunction.Alert(_Page, "请设置栏目Id参数和显示页面url地址！");
                return;
            }

            navigateId = PublicFunction.ParseToInt(NavigateId.Value, -1);
            url = NavUrl.Value;
            int TypeId=Shove._Convert.StrToInt(_Page.Request["TypeId"],-1);

            // A non-numeric navigate id ends silently, unlike an empty one, which raised an alert
            // above.
            if (navigateId == -1)
            {
                return;
            }

            if (!string.IsNullOrEmpty(NavOrder.Value))
            {
                order = NavOrder.Value;
            }

            Navigate navigate = Navigate.Create(navigateId);
            List<IDataContent> datas = null;

            // `TypeId` is merged into the url even when it is -1, meaning it was absent from the
            // request.
            url = SitePublicFunction.MergeUrlParas(url, false, new string[] { "TypeId" }, new string[] { TypeId.ToString() });

            IndexDom.Attributes.Add("url",url);

            // With no `TypeId`, rows of any type under this navigate are matched; with `TypeId`=7,
            // the filter becomes "TypeId =7".
            string strWhere = TypeId == -1 ? "TypeId in (select Id from " + navigate.TypeTable + " where NavigateId=" + navigateId + ")" : "TypeId =" + TypeId;

            IDataContent data = null;
            try
            {
                // Loading the single item can throw; the error is logged and nothing is bound.
                data = navigate.CreateContent(id);
                datas = new List<IDataContent>() { data };
            }
            catch (Exception ex)
            {
                SitePublicFunction.RecordError(ex);
                return;
            }

            if (datas == null || datas.Count == 0)
            {
                return;
            }

            DataDom.DataSource = datas;
            DataDom.DataBind();

            // The full id list is built only when `Index` is absent. With `Index` present, `datas`
            // becomes null and the method returns before any script is written.
            int Index = Shove._Convert.StrToInt(_Page.Request["Index"],-1);
            try
            {
                if (Index == -1)
                {
                    datas = DataCollectionFactory.CreateByTable(navigate.ContentTable).CreateContentCollection().ChildrensByObject(strWhere, order, 0, 0);
                }
                else
                {
                    datas = null;
                }
            }
            catch (Exception ex)
            {
                SitePublicFunction.RecordError(ex);
            }
            if (datas == null || datas.Count == 0)
            {
                return;
            }
            StringBuilder strIds = new StringBuilder();

            // For name tag "N1" and ids 3 and 5, the output is `<script type="text/javascript">var
            // N1_PIds='3,5';</script>`. `TrimEnd` drops the trailing comma.
            strIds.Append("<script type=\"text/javascript\">var " + _NameTag + "_PIds='");
            for (int i = 0; i < datas.Count; i++)
            {
                strIds.Append(datas[i].GetProperty1ToString("Id")).Append(",");
            }
            string strIdsContent = strIds.ToString().TrimEnd(',') + "';</script>";
            strIds = null;
            // The script is injected only if an `_Ids` element exists; otherwise a message naming
            // the missing tag is built.
            HtmlGenericControl DomIds = this._Page.Form.FindControl(_NameTag + "_Ids") as HtmlGenericControl;
            if (DomIds != null)
            {
                DomIds.InnerHtml = strIdsContent;
                return;
            }
            SitePublicFunction.BuildReturnMsg("找不到id为 " + _NameTag + "_Ids 的标签！");
        }
    }
}
