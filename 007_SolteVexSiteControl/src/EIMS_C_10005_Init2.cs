/*
 * Sets up a previous/next navigation block for one content record. It reads the record Id from the
 * request and binds that single record to the data control. It then looks for the record's
 * position in a list of records of the same Navigate, and writes the neighbouring Ids, the
 * position and the link url onto the index element as attributes. Settings come by position from
 * the attribute list of the tag's _IsPostBack control. Any missing control, parameter or empty
 * result ends Run silently and leaves the page unchanged.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using SolteVex.Site.Business.Navigate.Public;
using System.Collections.Generic;
using SolteVex.Site.Business.Navigate;
using SolteVex.Site.Business.Navigate.Base;
using System.Collections;
using SolteVex.Web.UI.WebControls;

namespace SolteVex.Site.Control
{
    /// <summary>
    /// 执行控制
    /// </summary>
    public class EIMS_C_10005_Init2 : IControlRun
    {
        private Page _Page = null;

        /// <summary>
        /// Prefix for every control ID looked up in Run; a tag of X finds X_IsPostBack, X_IndexItem
        /// and X_Data.
        /// </summary>
        private string _NameTag = string.Empty;

        /// <summary>
        /// Matches the IControlRun creation signature; version is accepted but not kept.
        /// </summary>
        public static IControlRun Create(Page page, int version, string nameTag)
        {
            return new EIMS_C_10005_Init2(page, version, nameTag);
        }

        protected EIMS_C_10005_Init2(Page page, int version, string nameTag)
        {
            this._Page = page;
            this._NameTag = nameTag;
        }

        public void Run()
        { 
            int pageIdNavParm = -1;
            // Default order when the sort attribute is empty; it is passed unchanged as the order
            // of the record query.
            string sortStrParm = "[DateTime] asc";
            string nextUrlParm = string.Empty;

            SolteVex.Web.UI.WebControls.CyteNex_IsPostBack contrllerAttrList = _Page.Form.FindControl(_NameTag + "_IsPostBack") as SolteVex.Web.UI.WebControls.CyteNex_IsPostBack;
            HtmlGenericControl showIndexControl = _Page.Form.FindControl(_NameTag + "_IndexItem") as HtmlGenericControl;
            CyteNex_Data data = _Page.Form.FindControl(_NameTag + "_Data") as CyteNex_Data;
            // All three controls must exist, otherwise Run returns without touching the page.
            if (contrllerAttrList == null || showIndexControl == null || data == null)
            {
                return;
            }

            // The record to show comes from the Id request value; a missing or non-numeric value
            // falls back to -1, and the visitor is alerted.
            int pageId = PublicFunction.ParseToInt(Shove._Web.Utility.GetRequest("Id"), -1);
            if (pageId == -1)
            {
                SolteVex.Site.Business.SitePublicFunction.Alert(_Page, "请传入参数id");
                return;
            }

            // Attributes are read by position: 0 is the Navigate id, 1 the sort order and 2 the
            // url for the neighbour links, so the list must hold at least three items.
            ArrayList attrControl = contrllerAttrList.AttributeList;
            AttributeItem pageIdNav = attrControl[0] as AttributeItem;
            AttributeItem sortStr = attrControl[1] as AttributeItem;
            AttributeItem nextUrl = attrControl[2] as AttributeItem;
            if (string.IsNullOrEmpty(pageIdNav.Value) || string.IsNullOrEmpty(nextUrl.Value))
            {
                SolteVex.Site.Business.SitePublicFunction.Alert(_Page, "请设置栏目Id参数和显示页面url地址！");
                return;
            }


            pageIdNavParm = PublicFunction.ParseToInt(pageIdNav.Value, -1);
            nextUrlParm = nextUrl.Value;

            // TypeId narrows both the link url and the record search; -1 when absent means every
            // type of this Navigate.
            int typeId = Shove._Convert.StrToInt(_Page.Request["TypeId"], -1);

            if (pageIdNavParm == -1)
            {
                return;
            }
            if (!string.IsNullOrEmpty(sortStr.Value))
            {
                sortStrParm = sortStr.Value;
            }
            Navigate navigate = Navigate.Create(pageIdNavParm);
            List<IDataContent> contentList = null;
            // TypeId is written into the target url even when it is -1, so the links carry the
            // current type filter.
            nextUrlParm = SolteVex.Site.Business.SitePublicFunction.MergeUrlParas(nextUrlParm, false, new string[] { "TypeId" }, new string[] { typeId.ToString() });
            showIndexControl.Attributes.Add("url", nextUrlParm);

            // For Navigate 7 with no TypeId this gives TypeId in (select Id from <type table>
            // where NavigateId=7); with TypeId=3 it gives TypeId =3.
            string condition = typeId == -1 ? "TypeId in (select Id from " + navigate.TypeTable + " where NavigateId=" + pageIdNavParm + ") " : "TypeId =" + typeId;
            IDataContent content = null;
            try
            {
                // A failure to load the requested record is logged and ends Run before anything is
                // bound.
                content = navigate.CreateContent(pageId);
                contentList = new List<IDataContent>() { content };
            }
            catch (Exception err)
            {
                SolteVex.Site.Business.SitePublicFunction.RecordError(err);
                return;
            }
            if (contentList == null || contentList.Count == 0)
            {
                return;
            }
            data.DataSource = contentList;
            data.DataBind();

            //index
            int index = Shove._Convert.StrToInt(_Page.Request["Index"], -1);
            List<IDataContent> recordList = contentList;
            try
            {
                // Without Index the query gets 0, 0; with Index it gets index - 1 and 3, so
                // Index=5 passes start 4 and count 3. If the query throws, recordList stays the
                // one-record list, so the record is found at position 0 with no neighbours.
                if (index == -1)
                {
                    recordList = DataCollectionFactory.CreateByTable(navigate.ContentTable).CreateContentCollection().ChildrensByObject(condition, sortStrParm, 0, 0);
                }
                else
                {
                    recordList = DataCollectionFactory.CreateByTable(navigate.ContentTable).CreateContentCollection().ChildrensByObject(condition, sortStrParm, index - 1, 3);
                }

            }
            catch (Exception err)
            {
                SolteVex.Site.Business.SitePublicFunction.RecordError(err);

            }
            if (recordList == null || recordList.Count == 0)
            {
                return;
            }
            // Ids are compared as strings and only the first match counts. Its predecessor and
            // successor become preid and nextid when they exist. Index is the match's position
            // within recordList, not the Index from the request.
            for (int i = 0; i < recordList.Count; i++)
            {
                if (((DataHelper.IData)recordList[i]).GetProperty1ToString("Id") == pageId.ToString())
                {
                    if (i > 0)
                    {
                        showIndexControl.Attributes.Add("preid", ((DataHelper.IData)recordList[i - 1]).GetProperty1ToString("Id"));
                    }
                    if (i + 1 < recordList.Count)
                    {
                        showIndexControl.Attributes.Add("nextid", ((DataHelper.IData)recordList[i + 1]).GetProperty1ToString("Id"));
                    }
                    showIndexControl.Attributes.Add("Index", i.ToString());
                    return;
                }
            }
        }


    }
}
