/*
 * Renders a keyword search page for navigate sections of the 产品, 新闻 and 文件 data types. Run reads
 * thirty attribute values from a postback control and request parameters such as key, nId, tId and
 * typeId. It then fills a top link list, a side link list and a bound data list. BuildNavigateUL
 * and BuildTypeUL build counted link lists. GetAllSearchInfo and GetChildInfo assemble SQL through
 * BuildShowFields and BuildFindFields and post-process the rows with HighListKeyWord. The instance
 * fields hold the settings that Run overwrites, and every later helper reads them, so Run must
 * parse the attributes before any helper is called.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using Shove;
using Shove.DatabaseFactory;
using SolteVex.Web.UI.WebControls;
using SolteVex.Site.Business;
using SolteVex.Site.Business.Navigate.Public;
using SolteVex.Site.Business.Navigate.Base;
using IService = SolteVex.Site.Service.Base.IService;
using SolteVex.Site.Service.Base;

namespace SolteVex.Site.Control
{
    /// <summary>
    /// Page control created through the static Create factory. One instance serves one Run on one
    /// page, because Run writes settings and paging state into instance fields that the helper
    /// methods then read.
    /// </summary>
    public class EIMS_C_10003_Init : IControlRun
    {
        /// <summary>
        /// Page whose form holds the controls looked up by _NameTag prefix and whose Request
        /// supplies the search parameters.
        /// </summary>
        private Page _Page;
        /// <summary>
        /// Set from the eleventh attribute. When true, both link builders append a "(count)" after
        /// each link text and after the all-results link.
        /// </summary>
        private bool ShowSumData;
        /// <summary>
        /// Written by BuildNavigateUL as the sum of its per-navigate counts and read by Run for the
        /// TotallRows attribute of the more button. BuildTypeUL never writes it, so on that path it
        /// keeps whatever value it already had, which is 0 for a fresh instance.
        /// </summary>
        private int allRows;
        private bool SplitPage;
        /// <summary>
        /// Prefix that Run and HighListKeyWord join to suffixes such as _IsPostBack, _Top,
        /// _Content, _TypeList, _Data, _MoreNewsBtn and _KeyWords.
        /// </summary>
        private string _NameTag = string.Empty;

        /// <summary>
        /// Comma list of column names for products. BuildFindFields matches the keyword against
        /// these columns, and BuildShowFields maps them by position onto the ShowColumnList
        /// aliases.
        /// </summary>
        private string ProColumnList = "Name,Introduce";

        /// <summary>
        /// File columns, used the same way as ProColumnList when the navigate data type is 3.
        /// </summary>
        private string FileColumnList = "Name,Introduce";

        /// <summary>
        /// News columns, used the same way as ProColumnList when the navigate data type is 2.
        /// </summary>
        private string NewColumnList = "Title,Content";

        /// <summary>
        /// Output column aliases for GetAllSearchInfo. HighListKeyWord later reads the same names
        /// back from the result rows, so each name here becomes both a SELECT alias and a DataRow
        /// column.
        /// </summary>
        private string ShowColumnList = "Name,Content";

        /// <summary>
        /// Target page of every link in the two link lists. The links append query strings such as
        /// ?key=…&amp;nId=… to this value.
        /// </summary>
        private string ShowPageUrl = "EIMS_C_10003.aspx";

        /// <summary>
        /// Fallback detail page URL that is written into the PageUrl column for product rows when
        /// no PageGroup entry matches the navigate.
        /// </summary>
        private string ShowProUrl = "index.aspx";

        private string ShowFileUrl = "index.aspx";

        private string ShowNewUrl = "index.aspx";

        /// <summary>
        /// Raw ORDER BY text that is appended to the outer query in GetAllSearchInfo. The columns
        /// it names must exist in the unioned select, which supplies Order, DateTime and Id.
        /// </summary>
        private string ShowOrder = "Order Desc,DateTime Desc,Id Desc";

        /// <summary>
        /// Literal value that is emitted as the FilePath column for product rows. The NewFilePath
        /// and FileFilePath fields below do the same for news and files.
        /// </summary>
        private string ProFilePath = "";

        private string NewFilePath = "";

        private string FileFilePath = "";

        /// <summary>
        /// Alias of the file path column in every generated select. HighListKeyWord skips a column
        /// named FilePath, which matches this default.
        /// </summary>
        private string UnityFilePath = "FilePath";

        /// <summary>
        /// Comma list of navigate ids that pairs by position with PageGroup. GetAllSearchInfo uses
        /// the pair list only when both lists have the same number of entries.
        /// </summary>
        private string PageGroupId = "";


        /// <summary>
        /// Comma list of page URLs, one per entry in PageGroupId. A matching entry overrides the
        /// per-type fallback URL for that navigate's rows.
        /// </summary>
        private string PageGroup = "";

        /// <summary>
        /// Id of the paging control that Run looks up on the page. SplitePage returns at once when
        /// this id is empty.
        /// </summary>
        private string PagingerId = "";

        /// <summary>
        /// Rows per page, used by CreateFenYeTable, by the row trimming in Run's depth branch and
        /// by SplitePage. The default is 10, and an attribute or the PageSize request value can
        /// replace it.
        /// </summary>
        private int PageSize = 10;

        /// <summary>
        /// One-based current page. Run replaces it with the request's pageindex value, defaulting
        /// to 1, right before the rows are sliced.
        /// </summary>
        private int PageIndex = 1;

        /// <summary>
        /// Name of the request parameter that SplitePage reads as the page index and passes on to
        /// the paging control.
        /// </summary>
        private string PiParaName = "_Page";

        /// <summary>
        /// Extra text placed after "b.isShow" in every select of GetAllSearchInfo. Nothing in Run
        /// assigns it, so the empty initial value is what the queries get.
        /// </summary>
        private string tempCnd = string.Empty;

        /// <summary>
        /// Protected, so instances come from Create. The version argument is accepted but not
        /// stored.
        /// </summary>
        protected EIMS_C_10003_Init(Page page, int version, string nameTag)
        {
            this._Page = page;
            this._NameTag = nameTag;
        }

        /// <summary>
        /// Factory entry point that returns the control behind the IControlRun interface.
        /// </summary>
        public static IControlRun Create(Page page, int version, string nameTag)
        {
            return new EIMS_C_10003_Init(page, version, nameTag);
        }

        /// <summary>
        /// Reads settings and request parameters and then takes one of two paths. When the navigate
        /// depth is 0, it searches across whole navigate sections. Otherwise it searches the types
        /// of a single navigate. Each path renders the link lists and binds a page of rows to the
        /// _Data control. The outer finally closes the factory opened here, and the helpers open
        /// and close their own factories.
        /// </summary>
        public void Run()
        {
            bool uTopShow = true;
            bool uContentShow = true;
            bool uNavigateShow = true;
            int uNavigateDepth = 0;
            string uParentNaviID = "-1";
            string uTypeId = "-1";
            bool UseFontHighlight = true;
            int UseStrLength = 0;
            // URL condition text from a shared helper. It is passed to the helpers in their
            // condition slot, while cnd, the raw key parameter, goes in their key slot.
            string key = SolteVex.Site.Business.SitePublicFunction.GetUrlConditonPara();
            string cnd = this._Page.Request["key"] == null ? string.Empty : this._Page.Request["key"].ToString();
            // A missing or non-numeric nId becomes -1, which later means "search every navigate"
            // instead of a single one.
            int navId = this._Page.Request["nId"] == null ? -1 : _Convert.StrToInt(this._Page.Request["nId"].ToString(), -1);

            int typeId = this._Page.Request["tId"] == null ? -1 : _Convert.StrToInt(this._Page.Request["tId"].ToString(), -1);

            // The lowercase typeId parameter that BuildTypeUL writes into its links. It is used at
            // the TypeId check further down.
            int dTypeId = this._Page.Request["typeId"] == null ? -1 : _Convert.StrToInt(this._Page.Request["typeId"].ToString(), -1);

            // With neither a keyword nor a URL condition there is nothing to search, so the page
            // is left untouched.
            if (string.IsNullOrEmpty(cnd) && string.IsNullOrEmpty(key))
            {
                return;
            }

            // Without the _IsPostBack control carrying the attributes, the control has no settings
            // and renders nothing.
            if (this._Page.Form.FindControl(this._NameTag + "_IsPostBack") == null)
            {
                return;
            }
            CyteNex_IsPostBack controlParaTOSet = (CyteNex_IsPostBack)this._Page.Form.FindControl(this._NameTag + "_IsPostBack");

            // The attributes are read by position from index 0 through 29. A list with fewer than
            // thirty items throws on the indexing below, before any output is produced.
            ArrayList alist = controlParaTOSet.AttributeList;
            AttributeItem ai01 = (AttributeItem)alist[0];
            AttributeItem ai02 = (AttributeItem)alist[1];
            AttributeItem ai03 = (AttributeItem)alist[2];
            AttributeItem ai04 = (AttributeItem)alist[3];
            AttributeItem ai05 = (AttributeItem)alist[4];
            AttributeItem ai06 = (AttributeItem)alist[5];
            AttributeItem ai07 = (AttributeItem)alist[6];
            AttributeItem ai08 = (AttributeItem)alist[7];
            AttributeItem ai09 = (AttributeItem)alist[8];
            AttributeItem ai10 = (AttributeItem)alist[9];

            AttributeItem ai11 = (AttributeItem)alist[10];
            AttributeItem ai12 = (AttributeItem)alist[11];
            AttributeItem ai13 = (AttributeItem)alist[12];
            AttributeItem ai14 = (AttributeItem)alist[13];
            AttributeItem ai15 = (AttributeItem)alist[14];
            AttributeItem ai16 = (AttributeItem)alist[15];
            AttributeItem ai17 = (AttributeItem)alist[16];
            AttributeItem ai18 = (AttributeItem)alist[17];
            AttributeItem ai19 = (AttributeItem)alist[18];
            AttributeItem ai20 = (AttributeItem)alist[19];

            AttributeItem ai21 = (AttributeItem)alist[20];
            AttributeItem ai22 = (AttributeItem)alist[21];

            AttributeItem ai23 = (AttributeItem)alist[22];
            AttributeItem ai24 = (AttributeItem)alist[23];
            AttributeItem ai25 = (AttributeItem)alist[24];
            AttributeItem ai26 = (AttributeItem)alist[25];
            AttributeItem ai27 = (AttributeItem)alist[26];
            AttributeItem ai28 = (AttributeItem)alist[27];
            AttributeItem ai29 = (AttributeItem)alist[28];
            AttributeItem ai30 = (AttributeItem)alist[29];

            // Strips every "M_" from each attribute value before any of them is parsed. For
            // example, "M_10" becomes "10".
            foreach (AttributeItem item in alist)
            {
                item.Value = item.Value.Replace("M_", "");
            }

            // Each setting keeps its default above unless the attribute has a value. Bool and int
            // values parse with the defaults shown as fallbacks.
            if (ai01.Value != null)
            {
                uTopShow = PublicFunction.ParseToBool(ai01.Value.ToString(), true);
            }

            if (ai02.Value != null)
            {
                uContentShow = PublicFunction.ParseToBool(ai02.Value.ToString(), true);
            }

            if (ai03.Value != null)
            {
                uNavigateShow = PublicFunction.ParseToBool(ai03.Value.ToString(), true);
            }

            if (ai04.Value != null)
            {
                uNavigateDepth = PublicFunction.ParseToInt(ai04.Value.ToString(), 0);
            }

            // Full-width commas are turned into ASCII commas so the id lists can be split on ','
            // later.
            if (ai05.Value != null)
            {
                uParentNaviID = ai05.Value.ToString().Replace("，", ",");
            }

            if (ai06.Value != null)
            {
                uTypeId = ai06.Value.ToString().Replace("，", ",");
            }

            if (ai07.Value != null)
            {
                PublicFunction.ParseToBool(ai07.Value.ToString(), false);
            }

            if (ai08.Value != null)
            {
                string highLightFields = ai08.Value.ToString().Replace("，", ",").Replace("：", ":").Replace("|", "|");
            }

            if (ai09.Value != null)
            {
                // Sets the output aliases that BuildShowFields and HighListKeyWord both rely on.
                ShowColumnList = ai09.Value.ToString().Replace("，", ",");
            }

            if (ai10.Value != null)
            {
                UseFontHighlight = PublicFunction.ParseToBool(ai10.Value.ToString(), true);
            }

            if (ai11.Value != null)
            {
                // Must be set before BuildNavigateUL or BuildTypeUL run, because both decide from
                // it whether to print counts.
                ShowSumData = PublicFunction.ParseToBool(ai11.Value.ToString(), false);
            }

            // The following attributes set the target URLs, column lists, file paths, sort order
            // and paging values that the helpers read from fields.
            if (ai12.Value != null)
            {
                ShowPageUrl = ai12.Value.ToString();
            }

            if (ai13.Value != null)
            {
                ProColumnList = ai13.Value.ToString().Replace("，", ",");
            }

            if (ai14.Value != null)
            {
                ShowProUrl = ai14.Value.ToString();
            }

            if (ai15.Value != null)
            {
                ProFilePath = ai15.Value.ToString();
            }

            if (ai16.Value != null)
            {
                NewColumnList = ai16.Value.ToString().Replace("，", ",");
            }

            if (ai17.Value != null)
            {
                ShowNewUrl = ai17.Value.ToString();
            }

            if (ai18.Value != null)
            {
                NewFilePath = ai18.Value.ToString();
            }

            if (ai19.Value != null)
            {
                FileColumnList = ai19.Value.ToString();
            }

            if (ai20.Value != null)
            {
                ShowFileUrl = ai20.Value.ToString();
            }

            if (ai21.Value != null)
            {
                FileFilePath = ai21.Value.ToString();
            }

            // ShowOrder is inserted as raw ORDER BY text, so its columns must be among those
            // selected in GetAllSearchInfo.
            if (ai22.Value != null)
            {
                ShowOrder = ai22.Value.ToString();
            }
            if (ai23.Value != null)
            {
                SplitPage = PublicFunction.ParseToBool(ai23.Value.ToString(), false);
            }
            if (ai24.Value != null)
            {
                PagingerId = ai24.Value.ToString();
            }
            if (ai25.Value != null)
            {
                // A page size that fails to parse falls back to 10, and a page index that fails to
                // parse falls back to 1.
                PageSize = PublicFunction.ParseToInt(ai25.Value.ToString(), 10);
            }
            if (ai26.Value != null)
            {
                PageIndex = PublicFunction.ParseToInt(ai26.Value.ToString(), 1);
            }
            if (ai27.Value != null)
            {
                PiParaName = ai27.Value.ToString();
            }

            if (ai28.Value != null)
            {
                PageGroupId = ai28.Value.ToString();
            }

            if (ai29.Value != null)
            {
                PageGroup = ai29.Value.ToString();
            }

            if (ai30.Value != null)
            {
                // Byte budget for CutString when highlighting. 0 leaves the text uncut.
                UseStrLength = _Convert.StrToInt(ai30.Value, 0);
            }

            // The request lookup finds the same "typeId" parameter read into dTypeId, so a present
            // parameter replaces the attribute type list with that single id. A non-numeric value
            // arrives as "-1".
            uTypeId = this._Page.Request["TypeId"] == null ? uTypeId : dTypeId.ToString();

            // The _Top, _Content and _TypeList containers are cast without a null check, so the
            // page must provide them whenever their section is shown or hidden.
            HtmlGenericControl topShow = (HtmlGenericControl)this._Page.Form.FindControl(this._NameTag + "_Top");

            HtmlGenericControl contentShow = (HtmlGenericControl)this._Page.Form.FindControl(this._NameTag + "_Content");

            HtmlGenericControl typeList = (HtmlGenericControl)this._Page.Form.FindControl(this._NameTag + "_TypeList");


            // Looked up by PagingerId on the whole page rather than the form.
            CyteNex_Paging paging = (CyteNex_Paging)this._Page.FindControl(this.PagingerId);

            DataTable dt = null;

            // This factory serves the depth branch's own type query and is closed in the finally
            // block. The helper methods open separate factories.
            FactoryManager manager = new FactoryManager();
            Factory factory = manager.factory;

            try
            {
                // tArr holds the type ids and navArr holds the navigate ids. A Convert.ToInt32
                // failure on a non-numeric navigate id lands in the outer catch.
                string[] tArr = uTypeId.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                string[] navArr = uParentNaviID.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                long[] navIdArr = new long[navArr.Length];
                for (int i = 0; i < navArr.Length; i++)
                {
                    navIdArr[i] = Convert.ToInt32(navArr[i]);
                }

                // Depth 0 means a multi-section search. Any other value means the types of one
                // navigate.
                if (uNavigateDepth == 0)
                {
                    List<Site.Business.Navigate.Public.Navigate> cc = null;
                    // "-1" means no parent list was configured, so every navigate whose TypeID is
                    // 1, 2 or 3 is loaded. A load failure is reported through SysError and ends
                    // Run.
                    if (uParentNaviID == "-1")
                    {
                        try
                        {
                            cc = NavigateCollection.Create().ChildrensByObject("TypeID in (1,2,3) ", "");
                        }
                        catch (Exception ex)
                        {
                            SitePublicFunction.SysError(ex);
                            return;
                        }
                    }
                    else
                    {
                        try
                        {
                            // Loads the configured navigates and keeps those whose data type is
                            // 产品, 新闻 or 文件.
                            cc = Site.Business.Navigate.Public.Navigate.Create(navIdArr).FindAll(delegate(Site.Business.Navigate.Public.Navigate n) { return n.DataTypeId == (int)SitePublicEnum.NavigateDataType.产品 || n.DataTypeId == (int)SitePublicEnum.NavigateDataType.新闻 || n.DataTypeId == (int)SitePublicEnum.NavigateDataType.文件; });
                        }
                        catch (Exception ex)
                        {
                            SitePublicFunction.SysError(ex);
                            return;
                        }
                    }

                    // Rebuilds uParentNaviID from the loaded navigates. For example, ids 4, 9 and
                    // 12 give "4,9,12", which becomes navArr. When nothing was loaded, navArr
                    // keeps the split of the configured value.
                    if (cc != null && cc.Count > 0)
                    {
                        uParentNaviID = string.Empty;
                        for (int i = 0; i < cc.Count; i++)
                        {
                            if (string.IsNullOrEmpty(uParentNaviID))
                            {
                                uParentNaviID = uParentNaviID + cc[i].ID;
                            }
                            else
                            {
                                uParentNaviID = uParentNaviID + "," + cc[i].ID;
                            }

                        }
                        navArr = uParentNaviID.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                    }


                    // The top list and the side list hold the same HTML. Each call runs its own
                    // count queries and rewrites allRows.
                    if (uTopShow)
                    {
                        topShow.InnerHtml = BuildNavigateUL(navArr, cnd, key);
                    }
                    else
                    {
                        topShow.Visible = false;
                    }


                    if (uNavigateShow)
                    {
                        typeList.InnerHtml = BuildNavigateUL(navArr, cnd, key);
                    }
                    else
                    {
                        typeList.Visible = false;
                    }
                    // A specific nId narrows the search to that one navigate. Otherwise every
                    // navigate in navArr is searched and the selects are unioned.
                    if (uContentShow)
                    {
                        if (navId != -1)
                        {
                            string[] navArr1 = navId.ToString().Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                            dt = GetAllSearchInfo(navArr1, cnd, key, UseFontHighlight, UseStrLength);
                        }
                        else
                        {
                            dt = GetAllSearchInfo(navArr, cnd, key, UseFontHighlight, UseStrLength);
                        }
                        // An empty or null result shows a fixed message in the content block
                        // instead of binding the data list.
                        if (dt != null && dt.Rows.Count > 0)
                        {

                            int maxPage = 0;
                            CyteNex_Data dataList;
                            dataList = this._Page.Form.FindControl(this._NameTag + "_Data") as CyteNex_Data;
                            // SplitPage computes maxPage from the row count and the data control's
                            // page size. PageIndex is then taken from the request, so its value
                            // after SplitPage is replaced.
                            SitePublicFunction.SplitPage(dt.Rows.Count, dataList.StP.PageSize, ref PageIndex, out maxPage);
                            PageIndex = _Convert.StrToInt(System.Web.HttpContext.Current.Request["pageindex"], 1);
                            // Copies the current page's rows using the PageSize field and the
                            // PageIndex just read.
                            DataTable pageDt = this.CreateFenYeTable(dt);
                            List<IService> ilist = new List<IService>();
                            // Each row becomes a Common object with one property per column. An
                            // "id" column, matched in any case, also sets the ID property, and
                            // text that is not numeric gives 0.
                            foreach (DataRow row in pageDt.Rows)
                            {
                                Common Info = new Common();

                                foreach (DataColumn dcol in pageDt.Columns)
                                {
                                    Info.SetProperty(dcol.ColumnName, row[dcol]);
                                    if (dcol.ColumnName.ToLower() == "id")
                                    {
                                        Info.ID = _Convert.StrToInt(row[dcol].ToString(), 0);
                                    }
                                }
                                ilist.Add(Info);
                            }
                            dataList.DataSource = ilist;
                            dataList.DataBind();
                            // The optional more button is hidden on the last page. On other pages
                            // it gets attributes describing the paging state.
                            HtmlInputButton moreNewsBtn = this._Page.Form.FindControl(this._NameTag + "_MoreNewsBtn") as HtmlInputButton;
                            if (moreNewsBtn != null)
                            {
                                if (PageIndex >= maxPage)
                                {
                                    moreNewsBtn.Style["display"] = "none";
                                }
                                else
                                {
                                    // Collects only the parameter names of the current query
                                    // string. For example, "?key=a&nId=3" gives "key,nId". A URL
                                    // without a '?' after its first character yields an empty
                                    // list.
                                    var tempStr = this._Page.Request.Url.AbsoluteUri;
                                    var tempVal = "";
                                    if (tempStr.IndexOf('?') > 0)
                                    {
                                        var str = tempStr.Split('?')[1].Split('&');
                                        for (int i = 0; i < str.Length; i++)
                                        {
                                            tempVal += str[i].Split('=')[0] + ",";
                                        }
                                    }
                                    moreNewsBtn.Attributes.Add("MergeParas", tempVal.Trim(','));
                                    moreNewsBtn.Attributes.Add("maxPage", maxPage.ToString());
                                    moreNewsBtn.Attributes.Add("PageSize", dataList.StP.PageSize.ToString());
                                    moreNewsBtn.Attributes.Add("TotallRows", allRows.ToString());
                                    // PageRows is the smaller of the total row count and the data
                                    // control's page size. For example, 7 rows with a page size of
                                    // 10 give 7.
                                    moreNewsBtn.Attributes.Add("PageRows", (dt.Rows.Count < dataList.StP.PageSize) ? dt.Rows.Count.ToString() : dataList.StP.PageSize.ToString());
                                }
                            }
                        }
                        else
                        {
                            contentShow.InnerHtml = "<p style=\"width:100%; height:100px; text-align:ceter; \">无任何相关信息</p>";
                        }
                    }
                    else
                    {
                        contentShow.Visible = false;
                    }
                }
                else
                {
                    // A type search runs against one navigate, so a list with more than one id
                    // shows an alert and stops.
                    if (uParentNaviID.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Length > 1)
                    {
                        PublicFunction.Alert(_Page, "栏目ID集合错误！一单栏目统计只支持一个栏目ID");
                        return;
                    }
                    // long.Parse throws on a non-numeric id. The outer catch records that error.
                    Site.Business.Navigate.Public.Navigate nav = SolteVex.Site.Business.Navigate.Public.Navigate.Create(long.Parse(uParentNaviID));

                    // With no configured type, the navigate's top-level types are used, meaning
                    // those whose ParentId is null or -1. For example, rows with ids 3 and 5 give
                    // the type list "3,5".
                    if (uTypeId == "-1")
                    {
                        try
                        {
                            dt = factory.Open(
                                 nav.TypeTable,
                                 new Factory.FieldCollect("Id"),
                                "(ParentId is null or ParentId=-1) and NavigateId =" + uParentNaviID,
                                "");
                            if (dt != null && dt.Rows.Count > 0)
                            {
                                string typeId_tm = "";
                                for (int i = 0; i < dt.Rows.Count; i++)
                                {
                                    if (typeId_tm == "")
                                    {
                                        typeId_tm = typeId_tm + dt.Rows[i]["ID"].ToString();
                                    }
                                    else
                                    {
                                        typeId_tm = typeId_tm + "," + dt.Rows[i]["ID"].ToString();
                                    }
                                }
                                uTypeId = typeId_tm;
                                tArr = uTypeId.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                            }
                        }
                        catch (Exception ex)
                        {
                            // On failure the factory is closed here and again by the outer
                            // finally, and Run ends.
                            factory.Close();
                            SitePublicFunction.SysError(ex);
                            return;
                        }
                    }
                    else if (nav.DataTypeId != (int)SitePublicEnum.NavigateDataType.产品 && nav.DataTypeId != (int)SitePublicEnum.NavigateDataType.新闻 && nav.DataTypeId != (int)SitePublicEnum.NavigateDataType.文件)
                    {
                        // This data-type check runs only when a type list was supplied. A navigate
                        // that is not 产品, 新闻 or 文件 then renders nothing.
                        return;
                    }
                    // BuildTypeUL produces one link per type in tArr for the single parent
                    // navigate.
                    if (uTopShow)
                    {
                        topShow.InnerHtml = BuildTypeUL(uParentNaviID, tArr, cnd, key);
                    }
                    else
                    {
                        topShow.Visible = false;
                    }

                    if (uNavigateShow)
                    {
                        typeList.InnerHtml = BuildTypeUL(uParentNaviID, tArr, cnd, key);
                    }
                    else
                    {
                        typeList.Visible = false;
                    }

                    if (uContentShow)
                    {
                        // With nId in the request, the types come from tId: -1 means all types of
                        // that navigate, and any other value means that type and its descendants.
                        if (navId != -1)
                        {
                            dt = GetChildInfo(navId, GetTypeTableIdList(navId, typeId), cnd, key, UseFontHighlight, UseStrLength);
                        }
                        else
                        {
                            // Without nId, the configured parent id is used. A non-numeric id
                            // gives 0.
                            navId = PublicFunction.ParseToInt(uParentNaviID, 0);

                            string typeId_tm = "";

                            // A leading "-1" passes 0 to GetTypeTableIdList, which then matches
                            // Id=0 or a ParentIDList containing ",0,". Otherwise each type's
                            // descendant list is joined with commas, and a type id that fails to
                            // parse counts as 1.
                            if (tArr[0].ToString() == "-1")
                            {
                                typeId_tm = GetTypeTableIdList(navId, 0);
                            }
                            else
                            {
                                for (int i = 0; i < tArr.Length; i++)
                                {
                                    if (typeId_tm == "")
                                    {
                                        typeId_tm += GetTypeTableIdList(navId, PublicFunction.ParseToInt(tArr[i].ToString(), 1));
                                    }
                                    else
                                    {
                                        typeId_tm = typeId_tm + "," + GetTypeTableIdList(navId, PublicFunction.ParseToInt(tArr[i].ToString(), 1));
                                    }
                                }
                            }
                            dt = GetChildInfo(navId, typeId_tm, cnd, key, UseFontHighlight, UseStrLength);
                        }
                        if (dt != null && dt.Rows.Count > 0)
                        {
                            int maxPage = 0;
                            CyteNex_Data dataList;
                            dataList = this._Page.Form.FindControl(this._NameTag + "_Data") as CyteNex_Data;
                            // As in the other branch, maxPage comes from SplitPage, and PageIndex
                            // is then reset from the request's pageindex.
                            SitePublicFunction.SplitPage(dt.Rows.Count, dataList.StP.PageSize, ref PageIndex, out maxPage);
                            PageIndex = _Convert.StrToInt(System.Web.HttpContext.Current.Request["pageindex"], 1);


                            // Marks every row outside the current page as deleted. With PageIndex
                            // 2 and PageSize 10, rows 10 through 19 stay.
                            for (int i = 0; i < dt.Rows.Count; i++)
                            {
                                if (i >= (PageIndex - 1) * PageSize && i < PageIndex * PageSize)
                                    continue;
                                else
                                {
                                    dt.Rows[i].Delete();
                                }
                            }
                            // AcceptChanges removes the rows marked deleted, leaving only the
                            // current page for binding.
                            dt.AcceptChanges();

                            // Every column becomes a property of a Common object, in the same way
                            // as the depth 0 branch.
                            List<IService> ilist = new List<IService>();
                            foreach (DataRow row in dt.Rows)
                            {
                                Common Info = new Common();
                                foreach (DataColumn dcol in dt.Columns)
                                {
                                    Info.SetProperty(dcol.ColumnName, row[dcol]);
                                }
                                ilist.Add(Info);
                            }
                            dataList.DataSource = ilist;
                            dataList.DataBind();
                            HtmlInputButton moreNewsBtn = this._Page.Form.FindControl(this._NameTag + "_MoreNewsBtn") as HtmlInputButton;
                            if (moreNewsBtn != null)
                            {
                                if (PageIndex >= maxPage)
                                {
                                    moreNewsBtn.Style["display"] = "none";
                                }
                                else
                                {
                                    var tempStr = this._Page.Request.Url.AbsoluteUri;
                                    var tempVal = "";
                                    if (tempStr.IndexOf('?') > 0)
                                    {
                                        var str = tempStr.Split('?')[1].Split('&');
                                        for (int i = 0; i < str.Length; i++)
                                        {
                                            tempVal += str[i].Split('=')[0] + ",";

                                        }
                                    }
                                    moreNewsBtn.Attributes.Add("MergeParas", tempVal.Trim(','));
                                    moreNewsBtn.Attributes.Add("maxPage", maxPage.ToString());
                                    moreNewsBtn.Attributes.Add("PageSize", dataList.StP.PageSize.ToString());
                                    moreNewsBtn.Attributes.Add("TotallRows", allRows.ToString());
                                    moreNewsBtn.Attributes.Add("PageRows", (dt.Rows.Count < dataList.StP.PageSize) ? dt.Rows.Count.ToString() : dataList.StP.PageSize.ToString());
                                }
                            }
                        }
                        else
                        {
                            // The fixed message is shown when GetChildInfo returned no rows or
                            // null.
                            contentShow.InnerHtml = "<p style=\"width:100%; height:100px; text-align:ceter; \">无任何相关信息</p>";
                        }
                    }
                    else
                    {
                        contentShow.Visible = false;
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors inside the branches are recorded and the page renders whatever was set
                // before the failure.
                SitePublicFunction.RecordError(ex);
            }
            finally
            {
                // Closes the factory opened at the top of Run, including after the early returns
                // inside the try.
                factory.Close();
            }
        }
        #region 自定义方法
        /// <summary>
        /// 创建分页的表格
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        public DataTable CreateFenYeTable(DataTable dt)
        {
            //获取总数
            int totalRecords = 0;
            // RowIndex counts the copied rows but is not read afterwards.
            int RowIndex = 0;
            totalRecords = dt.Rows.Count;
            //计算总页
            int totalPages = totalRecords / PageSize;
            // Rounds the page count up. For example, 23 rows with PageSize 10 give 2 remaining 3,
            // so 3 pages.
            if (totalRecords % PageSize > 0)
            {
                totalPages++;
            }
            int startIndex = 0, endIndex = 0;
            // Clone copies the schema without rows, so ImportRow can fill the new table.
            DataTable newTable = dt.Clone();
            // The last page ends at the final row. For example, 23 rows on page 3 give endIndex
            // 23, while page 2 gives 20.
            if (PageIndex == totalPages)
            {
                endIndex = totalRecords;
            }
            else
            {
                endIndex = PageSize * PageIndex;
            }
            // Page 3 of size 10 starts at index 20, so rows 20 to 22 are copied. A PageIndex past
            // the last page makes startIndex exceed the row count, and dt.Rows[i] then throws.
            startIndex = PageSize * (PageIndex - 1);
            for (int i = startIndex; i < endIndex; i++)
            {

                // ImportRow keeps the row's values and state in the new table and leaves dt's rows
                // in place.
                newTable.ImportRow(dt.Rows[i]);
                RowIndex++;
            }
            dt.AcceptChanges();
            return newTable;
        }
        /// <summary>
        /// 创建导航列表HTML
        /// </summary>
        /// <param name="separator"></param>
        /// <param name="key"></param>
        /// <param name="condition"></param>
        /// <returns></returns>
        public string BuildNavigateUL(string[] separator, string key, string condition)
        {
            // Builds an HTML list with one link per navigate id, each showing how many rows match
            // the search. It returns an empty string for no ids.
            if (separator.Length == 0) return string.Empty;

            int totalrows = 0;
            string typeList = string.Empty;
            // condit carries the search into every link. For example, key "abc" with cnd absent
            // and TypeId absent gives "key=abc&tId=-1".
            string condit = string.IsNullOrEmpty(key) ? string.Empty : "key=" + HttpUtility.UrlEncode(key);
            // The cnd and TypeId request values are URL-encoded and appended with '&' only when
            // something already precedes them.
            if (HttpContext.Current.Request["cnd"] != null)
            {
                condit += string.IsNullOrEmpty(condit) ? "cnd=" + HttpUtility.UrlEncode(HttpContext.Current.Request["cnd"].ToString()) : "&cnd=" + HttpUtility.UrlEncode(HttpContext.Current.Request["cnd"].ToString());
            }

            if (HttpContext.Current.Request["TypeId"] != null)
            {
                condit += string.IsNullOrEmpty(condit) ? "TypeId=" + HttpUtility.UrlEncode(HttpContext.Current.Request["TypeId"].ToString()) : "&TypeId=" + HttpUtility.UrlEncode(HttpContext.Current.Request["TypeId"].ToString());
            }

            // tId=-1 is always appended, so the target page starts with all types of the chosen
            // navigate.
            condit += string.IsNullOrEmpty(condit) ? "tId=-1" : "&tId=-1";

            DataTable dt = null;

            FactoryManager manager = new FactoryManager();
            Factory factory = manager.factory;

            try
            {
                for (int i = 0; i < separator.Length; i++)
                {
                    string navId = separator[i].ToString();

                    // int.Parse throws on a non-numeric id, which ends the loop and goes to the
                    // catch.
                    Site.Business.Navigate.Public.Navigate nav = SolteVex.Site.Business.Navigate.Public.Navigate.Create(int.Parse(navId));

                    // Builds the keyword filter from this navigate's column list. For example, key
                    // "ab" with products gives "a.[Name] like '%ab%' or b.[Introduce] like
                    // '%ab%'".
                    string findWhere = BuildFindFields(nav.DataTypeId, key);
                    // Combines the URL condition and the keyword filter. With condition "x=1" and
                    // a keyword filter F, this gives "x=1 and (F)". If either part is empty, the
                    // other is used alone.
                    findWhere = string.IsNullOrEmpty(condition) ? findWhere : string.IsNullOrEmpty(findWhere) ? condition : condition + " and (" + findWhere + ")";
                    // Wraps the combined filter as " and (…)" so it can follow the fixed WHERE
                    // clause. An empty filter stays empty.
                    findWhere = string.IsNullOrEmpty(findWhere) ? findWhere : " and (" + findWhere + ")";
                    string extendInfo = string.Empty;
                    // Each content table has a matching extend table joined on masterid. For any
                    // other content table, extendInfo stays empty.
                    switch (nav.ContentTable.ToLower())
                    {
                        case "t_products":
                            extendInfo = "T_ProductExtends";
                            break;
                        case "t_news":
                            extendInfo = "T_NewExtends";
                            break;
                        case "t_files":
                            extendInfo = "T_FileExtends";
                            break;
                    }
                    StringBuilder stb = new StringBuilder();
                    // Counts content rows whose extend row's type belongs to this navigate,
                    // further limited by the filter.
                    stb.AppendFormat("select count(*) as count from {0} a , {1} b where a.id=b.masterid ",
                       nav.ContentTable, extendInfo);
                    stb.AppendFormat(" and b.typeid in(select id from {0} where NavigateId={1}) ", nav.TypeTable, separator[i].ToString());
                    stb.AppendFormat(" {0}", findWhere);
                    // The query is passed through ConvertSqlForDbs before it runs.
                    string RealSql = SitePublicFunction.ConvertSqlForDbs(stb.ToString());

                    dt = factory.ExecuteQuery(RealSql);
                    // A missing result or a count that is not numeric counts as 0.
                    int rows = dt == null || dt.Rows.Count == 0 ? 0 : _Convert.StrToInt(dt.Rows[0]["count"].ToString(), 0);

                    // Each link sends the search parameters plus nId. For example,
                    // "…?key=abc&tId=-1&nId=7".
                    if (ShowSumData)
                    {

                        typeList += "<li><a href=\"" + ShowPageUrl + "?" + condit + "&nId=" + navId + "\" >" + nav.Name + "(" + rows.ToString() + ")</a></li>";
                    }
                    else
                    {
                        typeList += "<li><a href=\"" + ShowPageUrl + "?" + condit + "&nId=" + navId + "\" >" + nav.Name + "</a></li>";
                    }
                    totalrows += rows;
                }

                // Stores the total for Run's more button. For example, counts of 3 and 5 give 8.
                allRows = totalrows;

                // Prepends an all-results link with nId=-1, which Run reads as "search every
                // navigate".
                if (ShowSumData)
                {
                    typeList = "<ul><li><a href=\"" + ShowPageUrl + "?" + condit + "&nId=-1\" >所有结果(" + totalrows + ")</a></li>" + typeList + "</ul>";
                }
                else
                {
                    typeList = "<ul><li><a href=\"" + ShowPageUrl + "?" + condit + "&nId=-1\" >所有结果</a></li>" + typeList + "</ul>";
                }
            }
            catch (Exception ex)
            {
                // On error the factory is closed here and again below, and the links built so far
                // are returned.
                factory.Close();
                SitePublicFunction.RecordError(ex);
                SitePublicFunction.SysError(ex);
            }

            factory.Close();
            return typeList;
        }

        /// <summary>
        /// 创建栏目列表HTML
        /// </summary>
        /// <param name="navid"></param>
        /// <param name="separator"></param>
        /// <param name="key"></param>
        /// <param name="condition"></param>
        /// <returns></returns>
        public string BuildTypeUL(string navid, string[] separator, string key, string condition)
        {
            // Builds an HTML list of type links for one navigate, with each count including the
            // type's descendants. It returns an empty string for no type ids.
            if (separator.Length == 0) return string.Empty;
            int totalrows = 0;
            string typeList = string.Empty;
            // condit keeps the keyword and cnd and fixes nId to this navigate, so every type link
            // stays within it.
            string condit = string.IsNullOrEmpty(key) ? string.Empty : "key=" + HttpUtility.UrlEncode(key);

            if (HttpContext.Current.Request["cnd"] != null)
            {
                condit += string.IsNullOrEmpty(condit) ? "cnd=" + HttpUtility.UrlEncode(HttpContext.Current.Request["cnd"].ToString()) : "&cnd=" + HttpUtility.UrlEncode(HttpContext.Current.Request["cnd"].ToString());
            }
            condit += string.IsNullOrEmpty(condit) ? "nId=" + navid : "&nId=" + navid;

            DataTable dt = null;

            FactoryManager manager = new FactoryManager();
            Factory factory = manager.factory;
            // Created once outside the loop, because all types belong to the same navigate.
            // int.Parse here is outside the try, so a bad id throws to the caller.
            Site.Business.Navigate.Public.Navigate nav = SolteVex.Site.Business.Navigate.Public.Navigate.Create(int.Parse(navid));
            try
            {
                for (int i = 0; i < separator.Length; i++)
                {
                    // The keyword filter is rebuilt on each pass from the same navigate, so every
                    // type uses the same filter.
                    string findWhere = BuildFindFields(nav.DataTypeId, key);
                    findWhere = string.IsNullOrEmpty(condition) ? findWhere : string.IsNullOrEmpty(findWhere) ? condition : condition + " and (" + findWhere + ")";
                    findWhere = string.IsNullOrEmpty(findWhere) ? findWhere : " and (" + findWhere + ")";
                    string extendInfo = string.Empty;
                    string type = string.Empty;
                    switch (nav.ContentTable.ToLower())
                    {
                        case "t_products":
                            extendInfo = "T_ProductExtends";
                            type = "T_ProductTypeExtends";
                            break;
                        case "t_news":
                            extendInfo = "T_NewExtends";
                            type = "T_NewsTypeExtends";
                            break;
                        case "t_files":
                            extendInfo = "T_FileExtends";
                            type = "T_FileTypeExtends";
                            break;
                    }

                    // Reads the type's display name from the type extend table. A type with no
                    // name row gets no link and adds nothing to the total.
                    string sql = string.Format("select a.[Name] from {0} as a,{1} as b where b.Id=a.MasterId AND b.id={2}", type, nav.TypeTable, separator[i]);
                    DataTable typeDt = factory.ExecuteQuery(sql);
                    if (typeDt != null && typeDt.Rows.Count > 0)
                    {
                        StringBuilder stb = new StringBuilder();
                        stb.AppendFormat("select count(*) as count from {0} a , {1} b where a.id=b.masterid ",
                            nav.ContentTable, extendInfo);
                        // Counts rows of the type itself or of any type whose ParentIDList
                        // contains ",id,". For example, id 7 also matches ParentIDList ",3,7,".
                        stb.AppendFormat(" AND b.TypeId in (select Id from {0} where Id={1} or ParentIDList like '%,{1},%')  ", nav.TypeTable, separator[i]);
                        stb.AppendFormat(" {0}", findWhere);
                        dt = factory.ExecuteQuery(stb.ToString());
                        int rows = dt == null || dt.Rows.Count == 0 ? 0 : _Convert.StrToInt(dt.Rows[0]["count"].ToString(), 0);

                        if (ShowSumData)
                        {

                            // Each link sets tId and typeId to the same type id. Run reads tId as
                            // typeId, and its TypeId lookup replaces the attribute type list with
                            // it.
                            typeList += "<li><a href=\"" + ShowPageUrl + "?" + condit + "&tId=" + separator[i] + "&typeId=" + separator[i] + "\" >" + typeDt.Rows[0]["Name"].ToString() + "(" + rows.ToString() + ")</a></li>";
                        }
                        else
                        {
                            typeList += "<li><a href=\"" + ShowPageUrl + "?" + condit + "&tId=" + separator[i] + "&typeId=" + separator[i] + "\" >" + typeDt.Rows[0]["Name"].ToString() + "</a></li>";
                        }
                        totalrows += rows;
                    }
                }

                // The all-results link sends tId=-1, which GetTypeTableIdList treats as every type
                // of the navigate.
                if (ShowSumData)
                {
                    typeList = "<ul><li><a href=\"" + ShowPageUrl + "?" + condit + "&tId=-1\" >所有结果(" + totalrows + ")</a></li>" + typeList + "</ul>";
                }
                else
                {
                    typeList = "<ul><li><a href=\"" + ShowPageUrl + "?" + condit + "&tId=-1\" >所有结果</a></li>" + typeList + "</ul>";
                }

            }
            catch (Exception ex)
            {
                // On error the factory is closed twice, and the list built so far is returned
                // without the surrounding ul.
                factory.Close();
                SitePublicFunction.RecordError(ex);
                SitePublicFunction.SysError(ex);
            }
            factory.Close();
            return typeList;
        }

        /// <summary>
        /// 获取搜索结果
        /// </summary>
        /// <param name="separator"></param>
        /// <param name="key"></param>
        /// <param name="condition"></param>
        /// <param name="fontHighlight"></param>
        /// <param name="strLength"></param>
        /// <returns></returns>
        public DataTable GetAllSearchInfo(string[] separator, string key, string condition, bool fontHighlight, int strLength)
        {
            // Builds one select per navigate, unions them, and returns the sorted result with the
            // keyword highlighted. It returns null for an empty id list or on error, and dt stays
            // null when no navigate has one of the three data types.
            if (separator.Length == 0) return null;

            string typeId = string.Empty;

            string SqlWhere = string.Empty;

            DataTable dt = null;

            // One factory for the whole union query, closed on both the success and error paths.
            FactoryManager manager = new FactoryManager();
            Factory factory = manager.factory;

            try
            {
                // Each pass adds a select for one navigate. The first select starts SqlWhere and
                // the later ones are prefixed with UNION.
                for (int i = 0; i < separator.Length; i++)
                {
                    string naviId = separator[i].ToString();

                    Site.Business.Navigate.Public.Navigate nav = SolteVex.Site.Business.Navigate.Public.Navigate.Create(int.Parse(naviId));

                    string extendInfo = string.Empty;

                    switch (nav.ContentTable.ToLower())
                    {
                        case "t_products":
                            extendInfo = "T_ProductExtends";
                            break;
                        case "t_news":
                            extendInfo = "T_NewExtends";
                            break;
                        case "t_files":
                            extendInfo = "T_FileExtends";
                            break;
                    }

                    string PageGroupIdtm = string.Empty;

                    // PageGroupId and PageGroup act as parallel lists. For example, "5,8" and
                    // "a.aspx,b.aspx" give navigate 8 the PageUrl 'b.aspx'.
                    string[] path = PageGroupId.Replace("，", ",").Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                    string[] pathtm = PageGroup.Replace("，", ",").Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

                    // Lists of different lengths are ignored entirely, so every navigate falls
                    // back to its type's URL.
                    if (path.Length == pathtm.Length)
                    {
                        for (int j = 0; j < path.Length; j++)
                        {
                            // Every matching entry overwrites the previous one, so the last
                            // duplicate id wins.
                            if (path[j].ToString() == separator[i].ToString())
                            {
                                PageGroupIdtm = pathtm[j].ToString();
                            }
                        }
                    }

                    // An empty type list is replaced with "-1". The selects below call
                    // GetTypeTableIdList again instead of using this value.
                    string typeList = GetTypeTableIdList(int.Parse(naviId), -1);

                    if (string.IsNullOrEmpty(typeList))
                        typeList = "-1";

                    // Every branch selects the same column shape so the UNION lines up: Id,
                    // TypeId, isShow, the ShowColumnList aliases, PageUrl, the file path alias,
                    // ImageUrl, DateTime and Order.
                    if (nav.DataTypeId == (int)SitePublicEnum.NavigateDataType.产品)
                    {
                        // Maps this data type's column list onto the ShowColumnList aliases, so
                        // rows from different tables share the same column names.
                        string naviFields = BuildShowFields(nav.DataTypeId, ShowColumnList);

                        // The same condition and keyword combination as in BuildNavigateUL,
                        // wrapped as " and (…) ".
                        string whereFields = BuildFindFields(nav.DataTypeId, key);
                        whereFields = string.IsNullOrEmpty(condition) ? whereFields : string.IsNullOrEmpty(whereFields) ? condition : condition + " and (" + whereFields + ")";
                        whereFields = string.IsNullOrEmpty(whereFields) ? whereFields : " and (" + whereFields + ") ";

                        // Falls back to the product detail URL when no PageGroup entry matched.
                        if (string.IsNullOrEmpty(PageGroupIdtm))
                        {
                            PageGroupIdtm = ShowProUrl;
                        }
                        // The first select has no UNION prefix, and later ones add one.
                        if (string.IsNullOrEmpty(SqlWhere))
                        {
                            // Products take SmallImageUrl as ImageUrl and are limited to the
                            // current visit device. The page URL and file path are embedded as
                            // string literals.
                            SqlWhere = SqlWhere
                                + " select a.Id,b.TypeId,b.isShow," + naviFields + ",'" + PageGroupIdtm + "' as PageUrl,'" + ProFilePath + "' as "
                                + UnityFilePath + " ,b.SmallImageUrl as ImageUrl,a.[DateTime],b.[Order]  from " + nav.ContentTable + " a , " + extendInfo + " b where a.id=b.masterid "
                                + "and b.deviceType=" + SolteVex.Site.Cache.CachePage.CurrentVisitDevice + " and b.TypeId in (" + GetTypeTableIdList(int.Parse(naviId), -1) + ") and b.isShow " + tempCnd + whereFields;

                        }
                        else
                        {
                            // UNION also drops rows that are exact duplicates across the selects.
                            SqlWhere = SqlWhere
                                + " UNION select a.Id,b.TypeId,b.isShow," + naviFields + ",'" + PageGroupIdtm + "' as PageUrl,'" + ProFilePath + "' as "
                                + UnityFilePath + " ,b.SmallImageUrl as ImageUrl,a.[DateTime],b.[Order]  from " + nav.ContentTable + " a , " + extendInfo + " b where a.id=b.masterid "
                                + "and b.deviceType=" + SolteVex.Site.Cache.CachePage.CurrentVisitDevice + " and b.TypeId in (" + GetTypeTableIdList(int.Parse(naviId), -1) + ") and b.isShow " + tempCnd + whereFields;
                        }
                    }
                    else if (nav.DataTypeId == (int)SitePublicEnum.NavigateDataType.新闻)
                    {
                        string naviFields = BuildShowFields(nav.DataTypeId, ShowColumnList);
                        string whereFields = BuildFindFields(nav.DataTypeId, key);
                        whereFields = string.IsNullOrEmpty(condition) ? whereFields : string.IsNullOrEmpty(whereFields) ? condition : condition + " and (" + whereFields + ")";
                        whereFields = string.IsNullOrEmpty(whereFields) ? whereFields : " and (" + whereFields + ") ";
                        if (string.IsNullOrEmpty(PageGroupIdtm))
                        {
                            PageGroupIdtm = ShowNewUrl;
                        }
                        if (string.IsNullOrEmpty(SqlWhere))
                        {
                            // News rows use ImageUrl directly and are also limited to the current
                            // visit device.
                            SqlWhere = SqlWhere
                                + " select a.Id,b.TypeId,b.isShow," + naviFields + ",'" + PageGroupIdtm + "' as PageUrl,'" + NewFilePath + "' as "
                                + UnityFilePath + " ,b.ImageUrl as ImageUrl,a.[DateTime],b.[Order]  from " + nav.ContentTable + " a , " + extendInfo + " b where a.id=b.masterid "
                                + " and b.deviceType=" + SolteVex.Site.Cache.CachePage.CurrentVisitDevice + " and b.TypeId in (" + GetTypeTableIdList(int.Parse(naviId), -1) + ") and b.isShow " + tempCnd + whereFields;
                        }
                        else
                        {
                            SqlWhere = SqlWhere
                                + " UNION  select a.Id,b.TypeId,b.isShow," + naviFields + ",'" + PageGroupIdtm + "' as PageUrl,'" + NewFilePath + "' as "
                                + UnityFilePath + " ,b.ImageUrl as ImageUrl,a.[DateTime],b.[Order]  from " + nav.ContentTable + " a , " + extendInfo + " b where a.id=b.masterid "
                                + "and b.deviceType=" + SolteVex.Site.Cache.CachePage.CurrentVisitDevice + " and b.TypeId in (" + GetTypeTableIdList(int.Parse(naviId), -1) + ") and b.isShow " + tempCnd + whereFields;
                        }
                    }

                    else if (nav.DataTypeId == (int)SitePublicEnum.NavigateDataType.文件)
                    {
                        string naviFields = BuildShowFields(nav.DataTypeId, ShowColumnList);
                        string whereFields = BuildFindFields(nav.DataTypeId, key);
                        whereFields = string.IsNullOrEmpty(condition) ? whereFields : string.IsNullOrEmpty(whereFields) ? condition : condition + " and (" + whereFields + ")";
                        whereFields = string.IsNullOrEmpty(whereFields) ? whereFields : " and (" + whereFields + ") ";
                        if (string.IsNullOrEmpty(PageGroupIdtm))
                        {
                            PageGroupIdtm = ShowFileUrl;
                        }
                        if (string.IsNullOrEmpty(SqlWhere))
                        {
                            // File selects have no deviceType filter, unlike products and news.
                            SqlWhere = SqlWhere
                                + " select a.Id,b.TypeId,b.isShow," + naviFields + ",'" + PageGroupIdtm + "' as PageUrl,'"
                                + FileFilePath + "' as " + UnityFilePath + " ,b.ImageUrl as ImageUrl,a.[DateTime],b.[Order]  from " + nav.ContentTable + " a , " + extendInfo + " b where a.id=b.masterid and b.TypeId in ("
                                    + GetTypeTableIdList(int.Parse(naviId), -1) + ") and b.isShow " + tempCnd + whereFields;
                        }
                        else
                        {
                            SqlWhere = SqlWhere
                                + " UNION  select a.Id,b.TypeId,b.isShow," + naviFields + ",'" + PageGroupIdtm + "' as PageUrl,'"
                                + FileFilePath + "' as " + UnityFilePath + " ,b.ImageUrl as ImageUrl,a.[DateTime],b.[Order]  from " + nav.ContentTable + " a , " + extendInfo + " b where a.id=b.masterid and b.TypeId in ("
                                    + GetTypeTableIdList(int.Parse(naviId), -1) + ") and b.isShow " + tempCnd + whereFields;
                        }
                    }
                }

                // Wraps the union as a derived table t so ShowOrder can sort across all selects by
                // their shared column names.
                if (!string.IsNullOrEmpty(SqlWhere))
                {
                    // For example, the default order gives "… ) t order by Order Desc,DateTime
                    // Desc,Id Desc".
                    SqlWhere = " select * from (" + SqlWhere + ") t order by " + ShowOrder;
                    string query = SitePublicFunction.ConvertSqlForDbs(SqlWhere);
                    dt = factory.ExecuteQuery(SitePublicFunction.ConvertSqlForDbs(query));
                }
                // Highlights the ShowColumnList columns, which exist in the result because
                // BuildShowFields used them as aliases.
                HighListKeyWord(fontHighlight, dt, ShowColumnList, key, strLength);
            }
            catch (Exception ex)
            {
                // Any failure closes the factory, records and reports the error, and returns null
                // to Run, which then shows the fixed message.
                factory.Close();
                SitePublicFunction.RecordError(ex);
                SitePublicFunction.SysError(ex);
                return null;
            }

            factory.Close();
            return dt;
        }

        /// <summary>
        /// 去除HTML标记
        /// </summary>
        /// <param name="html">HTML字符串</param>
        /// <returns></returns>
        private string CheckStr(string html)
        {
            // Removes anything shaped like an HTML tag. For example, "<p>Hi</p>" becomes "Hi".
            Regex regex1 = new Regex(@"</?[^>]*>", RegexOptions.IgnoreCase);
            Regex regex2 = new Regex(@"\r\n", RegexOptions.IgnoreCase);
            // After tags and CRLF pairs are removed, spaces, commas and tabs are also deleted. For
            // example, "a, b" becomes "ab".
            Regex regex3 = new Regex(@"[ ,\t]", RegexOptions.IgnoreCase);

            html = regex1.Replace(html, "");
            html = regex2.Replace(html, "");
            html = regex3.Replace(html, "");

            return html;
        }

        /// <summary>
        /// Builds an OR of LIKE tests for the keyword over the column list chosen by data type 1, 2
        /// or 3. It returns an empty string for an empty key or any other type.
        /// </summary>
        private string BuildFindFields(int naviType, string key)
        {
            if (string.IsNullOrEmpty(key)) return string.Empty;
            // Doubles single quotes so the keyword stays inside its quoted literal. For example,
            // "it's" becomes "it''s".
            key = key.Replace("'", "''");
            string[] needColumn = new string[0];
            // 1 selects ProColumnList, 2 NewColumnList and 3 FileColumnList.
            if (naviType == 1)
            {
                needColumn = ProColumnList.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            }
            else if (naviType == 2)
            {
                needColumn = NewColumnList.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            }
            else if (naviType == 3)
            {
                needColumn = FileColumnList.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            }
            else
            {
                return string.Empty;
            }
            string queryField = string.Empty;
            foreach (string f in needColumn)
            {
                if (string.IsNullOrEmpty(queryField))
                {
                    // Title, Alianame and Name are tested on the content table a. Every other
                    // column is tested on the extend table b.
                    if (f.ToLower() == "title" || f.ToLower() == "alianame" || f.ToLower() == "name")
                    {
                        queryField = queryField + "a.[" + f + "] like '%" + key + "%'";
                    }
                    else
                    {
                        queryField = queryField + "b.[" + f + "] like '%" + key + "%'";
                    }
                }
                else
                {
                    if (f.ToLower() == "title" || f.ToLower() == "alianame" || f.ToLower() == "name")
                    {
                        queryField = queryField + " or a.[" + f + "] like '%" + key + "%'";
                    }
                    else
                    {
                        queryField = queryField + " or b.[" + f + "] like '%" + key + "%'";
                    }
                }

            }
            return queryField;
        }

        /// <summary>
        /// Builds "source as [alias]" pairs, matching the data type's columns by position with the
        /// aliases in fields. Data types other than 1, 2 and 3 give an empty string.
        /// </summary>
        private string BuildShowFields(int naviType, string fields)
        {
            // conditions holds the output aliases, normally ShowColumnList. Their count decides
            // how many pairs are built.
            string[] conditions = fields.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            string[] needColumn = new string[0];
            if (naviType == 1)
            {
                needColumn = ProColumnList.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            }
            else if (naviType == 2)
            {
                needColumn = NewColumnList.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            }
            else if (naviType == 3)
            {
                needColumn = FileColumnList.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            }
            else
            {
                return string.Empty;
            }
            fields = string.Empty;

            for (int i = 0; i < conditions.Length; i++)
            {

                // For example, ProColumnList "Name,Introduce" and fields "Name,Content" give
                // "a.[Name] as [Name],b.[Introduce] as [Content]".
                if (needColumn.Length >= i + 1)
                {
                    // Name-like columns get the prefix a. and Content or Introduce get the prefix
                    // b. Any other column stays bare, so it must be unambiguous across both joined
                    // tables.
                    if (needColumn[i].ToLower() == "title" || needColumn[i].ToLower() == "alianame" || needColumn[i].ToLower() == "name")
                    {
                        needColumn[i] = "a.[" + needColumn[i].ToString() + "]";
                    }
                    if (needColumn[i].ToLower() == "content" || needColumn[i].ToLower() == "introduce")
                    {
                        needColumn[i] = "b.[" + needColumn[i].ToString() + "]";
                    }
                    // The first pair is written without a leading comma.
                    fields += string.IsNullOrEmpty(fields) ? needColumn[i] + " as [" + conditions[i] + "]" : "," + needColumn[i] + " as [" + conditions[i] + "]";
                }
                else
                {
                    // Aliases beyond the end of the column list become empty literals. For
                    // example, a third alias X gives "'' as [X]".
                    fields += string.IsNullOrEmpty(fields) ? "'' as [" + conditions[i] + "]" : ",'' as [" + conditions[i] + "]";
                }
            }
            return fields;
        }

        /// <summary>
        /// Strips markup, shortens the text, and wraps each occurrence of the key in a span for the
        /// listed columns of every row. It modifies dt in place.
        /// </summary>
        private void HighListKeyWord(bool isHighLight, DataTable dt, string highLightFields, string key, int strLength)
        {
            // Does nothing when highlighting is off, the key is empty, or there are no rows.
            if (!isHighLight || string.IsNullOrEmpty(key) || dt == null || dt.Rows.Count == 0) { return; }
            string[] columnName = highLightFields.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            foreach (DataRow row in dt.Rows)
            {
                foreach (string c in columnName)
                {
                    // Link and path columns are skipped, so their values stay intact.
                    if (c == "PageUrl"
                        || c == "FilePath"
                        || c == "PageUrl"
                        )
                        continue;

                    // row[c] throws for a column the result does not have, so every listed name
                    // must be an output column.
                    string value = row[c].ToString();
                    // Cutting happens before the span is added, so the markup neither counts
                    // toward strLength nor gets cut. Replace is case-sensitive, so "Ab" is not
                    // highlighted for the key "ab".
                    value = CutString(CheckStr(value), strLength).Replace(key, "<span class='" + this._NameTag + "_KeyWords' >" + key + "</span>");
                    row[c] = value;
                }
                // Accepting changes per row keeps the edited values as the rows' current,
                // unchanged state.
                row.AcceptChanges();
            }

            dt.AcceptChanges();
        }

        /// <summary>
        /// Queries one navigate's content rows for a type list, with PageUrl, the file path alias
        /// and, for products and news, a Name alias added. Name is then highlighted.
        /// </summary>
        private DataTable GetChildInfo(int navid, string typelist, string key, string condition, bool fontHighlight, int strLength)
        {
            DataTable dt = null;

            FactoryManager manager = new FactoryManager();
            Factory factory = manager.factory;

            Site.Business.Navigate.Public.Navigate nav = SolteVex.Site.Business.Navigate.Public.Navigate.Create(navid);
            try
            {
                string naviFields = string.Empty;

                string pageUrl = string.Empty;
                // Each data type chooses its file path literal and its detail URL. Any other type
                // leaves both empty, which results in an empty naviFields.
                if (nav.DataTypeId == (int)SitePublicEnum.NavigateDataType.产品)
                {
                    naviFields = "'" + ProFilePath + "' as " + UnityFilePath;
                    pageUrl = ShowProUrl;
                }
                else if (nav.DataTypeId == (int)SitePublicEnum.NavigateDataType.新闻)
                {
                    naviFields = "'" + NewFilePath + "' as " + UnityFilePath;
                    pageUrl = ShowNewUrl;
                }
                else if (nav.DataTypeId == (int)SitePublicEnum.NavigateDataType.文件)
                {
                    naviFields = "'" + FileFilePath + "' as " + UnityFilePath;
                    pageUrl = ShowFileUrl;
                }
                // An empty type list becomes "-1" so the IN clause stays valid.
                typelist = string.IsNullOrEmpty(typelist) ? "-1" : typelist;
                string findWhere = BuildFindFields(nav.DataTypeId, key);
                // For example, types "3,5" and key "ab" give "b.TypeId in (3,5) and b.isShow  and
                // (a.[Name] like '%ab%' or …)".
                findWhere = "b.TypeId in (" + typelist + ") and b.isShow " + (string.IsNullOrEmpty(findWhere) ? findWhere : " and (" + findWhere + ")");

                // A non-empty condition is placed in front, joined by " and isShow and ".
                findWhere = string.IsNullOrEmpty(condition) ? findWhere : condition + " and isShow and " + findWhere;

                Factory.FieldCollect f = new Factory.FieldCollect("*");
                f.Add(naviFields);
                f.Add("'" + pageUrl + "' as PageUrl");
                string fields = naviFields + ",'" + pageUrl + "' as PageUrl";
                string extendInfo = string.Empty;
                // Products expose Alianame as Name and news expose Title. Files add no alias, so
                // their Name comes from the tables' own columns in "select *".
                switch (nav.ContentTable.ToLower())
                {
                    case "t_products":
                        fields = fields + ",a.Alianame as Name ";
                        extendInfo = "T_ProductExtends";
                        break;
                    case "t_news":
                        fields = fields + ",a.Title as Name ";
                        extendInfo = "T_NewExtends";
                        break;
                    case "t_files":
                        extendInfo = "T_FileExtends";
                        break;
                }

                StringBuilder stb = new StringBuilder();
                // The WHERE clause starts with the join and ends with " and ", and findWhere is
                // appended after it.
                stb.AppendFormat("select *, {0} from {1} a , {2} b where a.Id=b.MasterId and ",
                    fields, nav.ContentTable, extendInfo);

                stb.AppendFormat(" {0}", findWhere);
                dt = factory.ExecuteQuery(stb.ToString());

                // Highlights only the Name column, with the same key and length settings as the
                // multi-section search.
                HighListKeyWord(fontHighlight, dt, "Name", key, strLength);
                factory.Close();
            }
            catch (Exception ex)
            {
                factory.Close();
                SitePublicFunction.SysError(ex);
            }

            return dt;
        }

        /// <summary>
        /// 获取分类ID列表
        /// </summary>
        /// <param name="navigateId">栏目ID</param>
        /// <param name="typeId">分类ID，-1 表示栏目下全部分类</param>
        /// <returns></returns>
        public static string GetTypeTableIdList(int navigateId, int typeId)
        {
            // Returns a comma list of type ids, which is empty when no type matches or the query
            // fails.
            string typeIdList = string.Empty;
            Site.Business.Navigate.Public.Navigate nav = SolteVex.Site.Business.Navigate.Public.Navigate.Create(navigateId);

            FactoryManager manager = new FactoryManager();
            Factory factory = manager.factory;
            DataTable dt = null;
            try
            {
                // -1 selects every type row of the navigate.
                if (typeId == -1)
                {
                    dt = factory.Open(nav.TypeTable, new Factory.FieldCollect("*"), "NavigateId=" + navigateId.ToString(), "");
                }
                else
                {
                    // Any other id selects that type and its descendants. For example, 7 matches
                    // Id=7 and any row whose ParentIDList contains ",7,".
                    dt = factory.Open(nav.TypeTable, new Factory.FieldCollect("*"), "Id=" + typeId.ToString() + " or ParentIDList like '%," + typeId.ToString() + ",%'", "");
                }

                if (dt != null && dt.Rows.Count > 0)
                {
                    // For example, ids 7, 12 and 15 give "7,12,15".
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        if (typeIdList == "")
                        {
                            typeIdList += dt.Rows[i]["Id"].ToString();
                        }
                        else
                        {
                            typeIdList = typeIdList + "," + dt.Rows[i]["Id"].ToString();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                factory.Close();
                SitePublicFunction.SysError(ex);
            }
            factory.Close();
            return typeIdList;
        }


        /// <summary>
        /// 展现分页内容。
        /// </summary>
        /// <param name="dt"></param>
        /// <param name="paging"></param>
        private void SplitePage(DataTable dt, CyteNex_Paging paging)
        {
            // Trims dt to the current page and passes the counts to the paging control. It leaves
            // dt untouched when there is no table, no PagingerId or no control.
            if (dt == null || string.IsNullOrEmpty(PagingerId)) { return; }

            if (paging == null) return;

            // A PageSize request value overrides the field. int.Parse throws on a non-numeric
            // value.
            if (HttpContext.Current.Request["PageSize"] != null)
            {
                PageSize = int.Parse(HttpContext.Current.Request["PageSize"].ToString());
            }

            // The page index is read from the parameter named by PiParaName, which the paging
            // control also receives.
            if (HttpContext.Current.Request[PiParaName] != null)
            {
                PageIndex = int.Parse(HttpContext.Current.Request[PiParaName].ToString());
            }

            // RowCount is set from the full table before any rows are removed.
            paging.RowCount = dt.Rows.Count;
            paging.PageSize = PageSize;
            paging.PageIndex = PageIndex;
            paging.PiParaName = PiParaName;


            // A table that fits on one page is kept whole.
            if (dt == null || dt.Rows.Count == 0 || dt.Rows.Count <= PageSize) return;

            int rows = dt.Rows.Count;

            // For example, 25 rows with PageSize 10 give maxPage 3.
            int maxPage = rows % PageSize == 0 ? rows / PageSize : rows / PageSize + 1;

            // Clamps PageIndex to the range 1 to maxPage. For example, page 5 of 3 becomes 3, so
            // rows 20 through 24 remain.
            if (PageIndex > maxPage) PageIndex = maxPage;

            if (PageIndex <= 0) PageIndex = 1;

            // Page 3 of size 10 starts at row 20.
            int PageStartRow = (PageIndex - 1) * PageSize;

            int intCount = 0;
            DataRow[] rowss = dt.Select("");
            foreach (var row in rowss)
            {
                // Select("") returns the rows as an array, and rows outside the page window are
                // marked deleted until AcceptChanges removes them.
                if (intCount < PageStartRow || intCount >= PageStartRow + PageSize)
                {
                    row.Delete();
                }
                intCount++;
            }
            dt.AcceptChanges();

            paging.PageIndex = PageIndex;
            if (paging.RowCount == 0)
            {
                paging.RowCount = -1;  //解决如果查询结果是空的时，会引起Pager控件的无限循环
            }
        }

        /// <summary>
        /// Shortens text to about len bytes in the system default encoding and appends "...". A len
        /// of zero or less returns the text untrimmed.
        /// </summary>
        private string CutString(string inputString, int len)
        {
            // The input is trimmed only when a cut is possible.
            if (len <= 0)
                return inputString;

            inputString = inputString.Trim();

            // The limit is measured in bytes, not characters, so multi-byte characters use up the
            // budget faster.
            byte[] strBytes = System.Text.Encoding.Default.GetBytes(inputString);

            if (strBytes.Length > len)
            {
                string result = "";

                // Adds characters until the result reaches len bytes. With len 5 and two-byte
                // characters, three characters are kept (6 bytes), so the result can exceed len by
                // one character.
                for (int i = 0; i < inputString.Length; i++)
                {
                    byte[] bytes = System.Text.Encoding.Default.GetBytes(result);

                    // The check happens before each character is added, so the result stops at the
                    // first length that is len bytes or more.
                    if (bytes.Length >= len)
                        break;

                    result += inputString.Substring(i, 1);
                }

                // For example, "abcdefgh" with len 6 and single-byte characters gives "abcdef...".
                return result + "...";
            }

            return inputString;
        }
        #endregion

    }
}
