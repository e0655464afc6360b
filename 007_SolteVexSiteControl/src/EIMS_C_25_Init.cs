/*
 * Runs a site search control that reads a keyword and a condition from the request, loads about
 * thirty settings from the attribute list of a postback control named by the tag, and fills a top
 * bar, a type list and a data list on the page. Run branches on the device-type setting. Mode 0
 * searches across several navigates through one UNION query from GetAllSearchInfo, and any other
 * mode searches one navigate and its types through GetChildInfo. BuildFindFields and
 * BuildShowFields turn the configured column lists into WHERE and SELECT fragments, and
 * GetTypeTableIdList expands a type id into itself plus its descendants. Results are paged in
 * memory by SplitePage, wrapped by HighListKeyWord, and bound as Common objects. The helpers read
 * the instance fields that Run sets, so Run must finish loading settings before it calls them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Web.UI.HtmlControls;
using Shove;
using System.Data;
using System.Web;
using System.Web.UI.WebControls;
using System.Text;
using System.Web.UI;
using SolteVex.Site.Service.Base;
using SolteVex.Web.UI.WebControls;
using SolteVex.Site.Business;
using SolteVex.Site.Business.Navigate.Base;
using IService = SolteVex.Site.Service.Base.IService;
using SolteVex.Site.Business.Navigate.Public;
using SolteVex.Site.Cache;

/// <summary>
/// 对数据源的条件实现
/// </summary>

namespace SolteVex.Site.Control
{
    /// <summary>
    /// Instances are built through Create because the constructor is protected. Each instance
    /// serves one control tag on one page, and it keeps that tag's settings in instance fields for
    /// the life of the request.
    /// </summary>
    public class EIMS_C_25_Init : IControlRun
    {
        /// <summary>
        /// Returns a new instance bound to the given page and name tag.
        /// </summary>
        public static IControlRun Create(Page page, int version, string nameTag)
        {
            return new EIMS_C_25_Init(page, version, nameTag);
        }

        /// <summary>
        /// Stores the page and the tag. The tag prefixes every control id looked up later, so a tag
        /// "S1" leads to lookups of "S1_IsPostBack", "S1_Top", "S1_Content", "S1_TypeList" and
        /// "S1_Data".
        /// </summary>
        protected EIMS_C_25_Init(Page page, int version, string nameTag)
        {
            this._Page = page;
            this._NameTag = nameTag;
        }
        private Page _Page;
        private string _NameTag = string.Empty;
        /// <summary>
        /// Set from attribute 10. When true, BuildNavigateUL and BuildTypeUL add a "(count)" after
        /// each link text and after the all-results link.
        /// </summary>
        private bool ShowSumData = false;
        private bool SplitPage = false;
        /// <summary>
        /// These are comma-separated database columns, one list per data type. BuildFindFields
        /// searches each of them with LIKE, and BuildShowFields maps them by position onto
        /// ShowColumnList. The names Title, Alianame and Name are read from the content table a,
        /// and any other name is read from the extension table b.
        /// </summary>
        private string ProColumnList = "Name,Introduce";
        private string FileColumnList = "Name,Introduce";
        private string NewColumnList = "Title,Content";
        /// <summary>
        /// Output column aliases. Alias i takes column i of the per-type list, so these aliases are
        /// the column names the bound data control and the keyword highlighting see.
        /// </summary>
        private string ShowColumnList = "Name,Content";
        /// <summary>
        /// Target page of every link that BuildNavigateUL and BuildTypeUL emit.
        /// </summary>
        private string ShowPageUrl = "EIMS_C_25.aspx";
        /// <summary>
        /// Detail-page urls for each data type. They are written into every result row as the
        /// PageUrl column, unless PageGroupId/PageGroup supply a url for that navigate.
        /// </summary>
        private string ShowProUrl = "index.aspx";
        private string ShowFileUrl = "index.aspx";
        private string ShowNewUrl = "index.aspx";
        /// <summary>
        /// ORDER BY text. GetAllSearchInfo applies it to the outer select that wraps the UNION, so
        /// it can only name columns the union returns, such as Order, DateTime and Id.
        /// </summary>
        private string ShowOrder = "Order Desc,DateTime Desc,Id Desc";
        /// <summary>
        /// File paths for each data type. They are emitted as a literal string column whose alias
        /// is UnityFilePath.
        /// </summary>
        private string ProFilePath = "";
        private string NewFilePath = "";
        private string FileFilePath = "";

        private string UnityFilePath = "FilePath";
        /// <summary>
        /// Parallel comma lists. The navigate id at position i maps to the page url at position i.
        /// GetAllSearchInfo uses them only when both lists have the same length.
        /// </summary>
        private string PageGroupId = "";
        private string PageGroup = "";
        /// <summary>
        /// Id of the paging control. Run looks it up on the page, not on the form.
        /// </summary>
        private string PagingerId = "CyteNex_Paging1";

        /// <summary>
        /// Defaults that attributes 24 and 25 override. SplitePage then overrides them again from
        /// the query string.
        /// </summary>
        private int PageSize = 10;
        private int PageIndex = 1;
        /// <summary>
        /// Name of the query-string parameter that carries the page index, read in SplitePage and
        /// handed to the paging control.
        /// </summary>
        private string PiParaName = "_Page";

        /// <summary>
        /// Appended verbatim after the isShow predicate in the search queries. No code in this
        /// class assigns it, so it stays empty.
        /// </summary>
        private string tempCnd = string.Empty;
        /// <summary>
        /// Entry point. The steps run in this order: read the request, stop early when there is
        /// nothing to search, load the attributes, then render the navigate or type lists and the
        /// data list for the chosen mode. One shared factory is closed at the end.
        /// </summary>
        public void Run()
        {
            // Each display flag defaults to true, and its attribute can turn it off.
            bool ShowNaviData = true;
            bool ShowDataList = true;
            bool ShowTypeList = true;


            // Mode 0 searches many navigates. Any other value restricts the search to the single
            // navigate in ListNavigateId.
            int tagDeviceType = 0;
            string ListNavigateId = "-1";      //在_Top 与 _MenuList 显示的导航Id
            string ListTypeId = "-1";          //在上面显示的导航所包括的栏目Id

            bool IsSerchIcon = true;          //搜索界面上最外层是否显示搜索按钮

            //从页面取参数
            string _key = _Page.Request["key"] == null ? string.Empty : _Page.Request["key"].ToString();         //关键字
            // Raw condition text that the helpers splice into SQL ahead of the keyword clause.
            string _cnd = SolteVex.Site.Business.SitePublicFunction.GetUrlConditonPara();          //条件
            // A missing or unparsable nId becomes -1, which means the user has not narrowed the
            // search to one navigate.
            int nId = _Page.Request["nId"] == null ? -1 : Shove._Convert.StrToInt(_Page.Request["nId"].ToString(), -1);    //当前导航
            int tId = _Page.Request["tId"] == null ? -1 : Shove._Convert.StrToInt(_Page.Request["tId"].ToString(), -1);    //在每个导航所包括的栏目，是某个导航下面的栏目，所以一个 nId 可以对应多个tId
            // Read here, but it only takes effect below, where a TypeId in the request replaces
            // the configured type list.
            int TypeId = _Page.Request["typeId"] == null ? -1 : Shove._Convert.StrToInt(_Page.Request["typeId"].ToString(), -1);


            // With neither a keyword nor a condition, the method returns before touching any
            // control, so the divs keep their markup from the page.
            if (string.IsNullOrEmpty(_key) && string.IsNullOrEmpty(_cnd))
            {
                return;
            }


            // Without the tag's postback control there are no settings, and the method stops.
            if (_Page.Form.FindControl(_NameTag + "_IsPostBack") == null)
            {
                return;
            }
            CyteNex_IsPostBack swIsPostBack = _Page.Form.FindControl(_NameTag + "_IsPostBack") as SolteVex.Web.UI.WebControls.CyteNex_IsPostBack;

            // 控件初始化
            ArrayList attributeList = swIsPostBack.AttributeList;


            // Settings are read by fixed position, so the list must hold at least 30 entries. A
            // shorter ArrayList throws ArgumentOutOfRangeException here, outside the try block.
            AttributeItem TipShowNaviData = attributeList[0] as AttributeItem;
            AttributeItem TipShowDataList = attributeList[1] as AttributeItem;
            AttributeItem TipShowTypeList = attributeList[2] as AttributeItem;
            AttributeItem TipTagDeviceType = attributeList[3] as AttributeItem;
            AttributeItem TipListNavigateId = attributeList[4] as AttributeItem;
            AttributeItem TipListTypeId = attributeList[5] as AttributeItem;
            AttributeItem TipShowNavigateSumInfo = attributeList[6] as AttributeItem;
            AttributeItem TipShowColumnMap = attributeList[7] as AttributeItem;
            AttributeItem TipShowColumnList = attributeList[8] as AttributeItem;
            AttributeItem TipIsSerchIcon = attributeList[9] as AttributeItem;
            AttributeItem TipShowTypeSumInfo = attributeList[10] as AttributeItem;
            AttributeItem TipShowPageUrl = attributeList[11] as AttributeItem;
            AttributeItem TipProColumnList = attributeList[12] as AttributeItem;
            AttributeItem TipShowProUrl = attributeList[13] as AttributeItem;
            AttributeItem TipProFilePath = attributeList[14] as AttributeItem;
            AttributeItem TipNewColumnList = attributeList[15] as AttributeItem;
            AttributeItem TipShowNewUrl = attributeList[16] as AttributeItem;
            AttributeItem TipNewFilePath = attributeList[17] as AttributeItem;
            AttributeItem TipFileColumnList = attributeList[18] as AttributeItem;
            AttributeItem TipShowFileUrl = attributeList[19] as AttributeItem;
            AttributeItem TipFileFilePath = attributeList[20] as AttributeItem;
            AttributeItem TipShowOrder = attributeList[21] as AttributeItem;
            AttributeItem TipSplitPage = attributeList[22] as AttributeItem;
            AttributeItem TipPagingerId = attributeList[23] as AttributeItem;
            AttributeItem TipPageSize = attributeList[24] as AttributeItem;
            AttributeItem TipPageIndex = attributeList[25] as AttributeItem;
            AttributeItem TipPiParaName = attributeList[26] as AttributeItem;
            AttributeItem TipPageGroupId = attributeList[27] as AttributeItem;
            AttributeItem TipPageGroup = attributeList[28] as AttributeItem;
            AttributeItem TipUnityFilePath = attributeList[29] as AttributeItem;


            #region AttributeList[index]
            // Each setting replaces its default only when its value is non-null. Boolean and
            // integer values fall back to the given default when they cannot be parsed.
            if (TipShowNaviData.Value != null)
            {
                ShowNaviData = PublicFunction.ParseToBool(TipShowNaviData.Value.ToString(), true);
            }
            if (TipShowDataList.Value != null)
            {
                ShowDataList = PublicFunction.ParseToBool(TipShowDataList.Value.ToString(), true);
            }
            if (TipShowTypeList.Value != null)
            {
                ShowTypeList = PublicFunction.ParseToBool(TipShowTypeList.Value.ToString(), true);
            }
            if (TipTagDeviceType.Value != null)
            {
                tagDeviceType = PublicFunction.ParseToInt(TipTagDeviceType.Value.ToString(), 0);
            }
            if (TipListNavigateId.Value != null)
            {
                // Full-width commas are changed to ASCII ones so that "1，2" splits the same way as
                // "1,2".
                ListNavigateId = TipListNavigateId.Value.ToString().Replace("，", ",");
            }
            if (TipListTypeId.Value != null)
            {
                ListTypeId = TipListTypeId.Value.ToString().Replace("，", ",");
            }
            if (TipShowColumnList.Value != null)
            {
                ShowColumnList = TipShowColumnList.Value.ToString().Replace("，", ",");
            }
            if (TipIsSerchIcon.Value != null)
            {
                IsSerchIcon = PublicFunction.ParseToBool(TipIsSerchIcon.Value.ToString(), true);
            }
            if (TipShowTypeSumInfo.Value != null)
            {
                // The sum flag comes from attribute 10, the type-sum setting.
                ShowSumData = PublicFunction.ParseToBool(TipShowTypeSumInfo.Value.ToString(), false);
            }
            if (TipShowPageUrl.Value != null)
            {
                ShowPageUrl = TipShowPageUrl.Value.ToString();
            }
            if (TipProColumnList.Value != null)
            {
                ProColumnList = TipProColumnList.Value.ToString().Replace("，", ",");
            }
            if (TipShowProUrl.Value != null)
            {
                ShowProUrl = TipShowProUrl.Value.ToString();
            }
            if (TipProFilePath.Value != null)
            {
                ProFilePath = TipProFilePath.Value.ToString();
            }
            if (TipNewColumnList.Value != null)
            {
                NewColumnList = TipNewColumnList.Value.ToString().Replace("，", ",");
            }
            if (TipShowNewUrl.Value != null)
            {
                ShowNewUrl = TipShowNewUrl.Value.ToString();
            }
            if (TipNewFilePath.Value != null)
            {
                NewFilePath = TipNewFilePath.Value.ToString();
            }
            if (TipFileColumnList.Value != null)
            {
                FileColumnList = TipFileColumnList.Value.ToString();
            }
            if (TipShowFileUrl.Value != null)
            {
                ShowFileUrl = TipShowFileUrl.Value.ToString();
            }
            if (TipFileFilePath.Value != null)
            {
                FileFilePath = TipFileFilePath.Value.ToString();
            }
            if (TipShowOrder.Value != null)
            {
                ShowOrder = TipShowOrder.Value.ToString();
            }
            if (TipSplitPage.Value != null)
            {
                SplitPage = PublicFunction.ParseToBool(TipSplitPage.Value.ToString(), false);
            }
            if (TipPagingerId.Value != null)
            {
                PagingerId = TipPagingerId.Value.ToString();
            }
            if (TipPageSize.Value != null)
            {
                PageSize = PublicFunction.ParseToInt(TipPageSize.Value.ToString(), 10);
            }
            if (TipPageIndex.Value != null)
            {
                PageIndex = PublicFunction.ParseToInt(TipPageIndex.Value.ToString(), 1);
            }
            if (TipPiParaName.Value != null)
            {
                PiParaName = TipPiParaName.Value.ToString();
            }
            if (TipPageGroupId.Value != null)
            {
                PageGroupId = TipPageGroupId.Value.ToString();
            }
            if (TipPageGroup.Value != null)
            {
                PageGroup = TipPageGroup.Value.ToString();
            }

            #endregion

            // A TypeId in the request replaces the configured type list. The request collections
            // ignore case, so this sees the same value as "typeId" above, and an unparsable value
            // turns into "-1".
            ListTypeId = _Page.Request["TypeId"] == null ? ListTypeId : TypeId.ToString();

            // ---------------------------------
            // 逻辑实现
            // ---------------------------------


            HtmlGenericControl TopDiv = _Page.Form.FindControl(_NameTag + "_Top") as HtmlGenericControl;
            // If any of these divs is missing, the later InnerHtml or Visible access throws, and
            // the outer catch logs the error.
            HtmlGenericControl ContentDiv = _Page.Form.FindControl(_NameTag + "_Content") as HtmlGenericControl;
            HtmlGenericControl TypeListDiv = _Page.Form.FindControl(_NameTag + "_TypeList") as HtmlGenericControl;
            // A null result makes SplitePage skip paging, so every row is bound.
            CyteNex_Paging swPaging = _Page.FindControl(PagingerId) as SolteVex.Web.UI.WebControls.CyteNex_Paging;

            DataTable dt = null;


            // One factory serves the mode-1 type lookup and is closed after the try block. The
            // helper methods open and close their own factories.
            Shove.DatabaseFactory.Factory factory = new Shove.DatabaseFactory.FactoryManager().factory;
            List<Navigate> NavigateList = null;

            try
            {
                string[] ListTypeIdArr = ListTypeId.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                string[] ListNavigateIdArr = ListNavigateId.Replace("，", ",").Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

                // Ids are parsed with long.Parse, so an entry such as "a" throws FormatException.
                // The outer catch logs it and nothing is rendered. A value of "-1" parses to -1.
                long[] NavigateLongArr = new long[ListNavigateIdArr.Length];
                for (int i = 0; i < ListNavigateIdArr.Length; i++)
                {
                    NavigateLongArr[i] = long.Parse(ListNavigateIdArr[i]);
                }

                // Multi-navigate mode.
                if (tagDeviceType == 0)   //导航
                {
                    // "-1", either the default or a configured value, means every navigate whose
                    // TypeID is 1, 2 or 3.
                    if (ListNavigateId == "-1")
                    {
                        //取出栏目的数据（新闻、产品、资料）
                        try
                        {
                            NavigateList = NavigateCollection.Create().ChildrensByObject("TypeID in (1,2,3) ", "", 0, 0);
                        }
                        catch (Exception e)
                        {
                            SitePublicFunction.SysError(e);
                            return;
                        }
                    }
                    else
                    {
                        //只提取新闻、产品、资料(过滤掉其他类别的栏目)
                        try
                        {
                            // Loads the configured navigates and keeps only those whose data type
                            // is 产品, 新闻 or 文件.
                            NavigateList = SolteVex.Site.Business.Navigate.Public.Navigate.Create(NavigateLongArr).FindAll(delegate(SolteVex.Site.Business.Navigate.Public.Navigate n)
                            {
                                return (n.DataTypeId == (int)SitePublicEnum.NavigateDataType.产品 || n.DataTypeId == (int)SitePublicEnum.NavigateDataType.新闻 || n.DataTypeId == (int)SitePublicEnum.NavigateDataType.文件);
                            });
                        }
                        catch (Exception e)
                        {
                            SitePublicFunction.SysError(e);
                            return;
                        }


                    }

                    // The id list is rebuilt from the navigates actually found. For example,
                    // configured "5,9" where 9 is a different data type gives "5". When nothing is
                    // found, the earlier array is kept unchanged.
                    if (NavigateList != null && NavigateList.Count > 0)
                    {

                        ListNavigateId = string.Empty;
                        for (int i = 0; i < NavigateList.Count; i++)
                        {
                            if (string.IsNullOrEmpty(ListNavigateId))
                            {
                                ListNavigateId = ListNavigateId + NavigateList[i].ID;
                            }
                            else
                            {
                                ListNavigateId = ListNavigateId + "," + NavigateList[i].ID;
                            }
                        }
                        ListNavigateIdArr = ListNavigateId.Replace("，", ",").Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                    }

                    // The top bar and the type list receive the same markup, built by two separate
                    // calls.
                    if (ShowNaviData)
                    {
                        TopDiv.InnerHtml = BuildNavigateUL(ListNavigateIdArr, _key, _cnd);
                    }
                    else
                    {
                        TopDiv.Visible = false;
                    }
                    if (ShowTypeList)
                    {
                        TypeListDiv.InnerHtml = BuildNavigateUL(ListNavigateIdArr, _key, _cnd);
                    }
                    else
                    {
                        TypeListDiv.Visible = false;
                    }
                    if (ShowDataList)
                    {
                        // An nId from a clicked link narrows the data to that one navigate.
                        // Because nId is an int, the split always yields exactly one id.
                        if (nId != -1)
                        {
                            string[] idArr = nId.ToString().Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                            dt = GetAllSearchInfo(idArr, _key, _cnd, IsSerchIcon);
                        }
                        else
                        {
                            dt = GetAllSearchInfo(ListNavigateIdArr, _key, _cnd, IsSerchIcon);
                            // Logs how many rows the multi-navigate search returned before paging.
                            SitePublicFunction.RecordMsg("多栏目搜索 内容：  " + (dt == null ? 0 : dt.Rows.Count));
                        }

                        //分页
                        SplitePage(dt, swPaging);

                        //绑定数据
                        if (dt != null && dt.Rows.Count > 0)
                        {
                            // Each row becomes a Common whose properties are named after the
                            // columns. The id column also sets ID, with 0 when it cannot be
                            // parsed, so the data control can link rows by id.
                            CyteNex_Data swDataContent = _Page.Form.FindControl(_NameTag + "_Data") as SolteVex.Web.UI.WebControls.CyteNex_Data;

                            List<IService> list = new List<IService>();
                            foreach (System.Data.DataRow row in dt.Rows)
                            {
                                Common common = new SolteVex.Site.Business.Navigate.Base.Common();
                                foreach (System.Data.DataColumn column in dt.Columns)
                                {
                                    common.SetProperty(column.ColumnName, row[column]);
                                    if (column.ColumnName.ToLower() == "id")
                                    {
                                        common.ID = Shove._Convert.StrToInt(row[column].ToString(), 0);
                                    }
                                }
                                list.Add(common);
                            }
                            swDataContent.DataSource = list;
                            swDataContent.DataBind();
                        }
                        else
                        {
                            // Shown when the search found no rows, including when GetAllSearchInfo
                            // returned null.
                            ContentDiv.InnerHtml = "<p style=\"width:100%; height:100px; text-align:ceter; \">无任何相关信息</p>";
                        }
                    }
                    else
                    {
                        // With the data list turned off, the content area is hidden whatever the
                        // search found.
                        ContentDiv.Visible = false;
                    }

                }
                else
                {
                    // Single-navigate mode. ListNavigateId must hold exactly one id.
                    SitePublicFunction.RecordMsg("单栏目：  ");

                    // More than one configured id stops rendering and shows an alert.
                    if (NavigateLongArr.Length > 1)
                    {
                        Web.UI.WebControls.PublicFunction.Alert(_Page, "栏目ID集合错误！一单栏目统计只支持一个栏目ID");
                        return;
                    }

                    // int.Parse here throws on a non-numeric id, and the outer catch handles it.
                    Navigate ndata = Navigate.Create(int.Parse(ListNavigateId));
                    // With no configured types, the root types of this navigate (ParentId null or
                    // -1) are loaded and joined. For example, root rows 4 and 7 give "4,7". If
                    // none are found, the list stays "-1".
                    if (ListTypeId == "-1")
                    {
                        try
                        {
                            dt = factory.Open(ndata.TypeTable, new Shove.DatabaseFactory.Factory.FieldCollect("Id"), "(ParentId is null or ParentId=-1) and NavigateId =" + ListNavigateId, "", 0, 0);

                            if (dt != null && dt.Rows.Count > 0)
                            {
                                string vls = "";
                                for (int i = 0; i < dt.Rows.Count; i++)
                                {
                                    if (vls == "")
                                    {
                                        vls = vls + dt.Rows[i]["ID"].ToString();
                                    }
                                    else
                                    {
                                        vls = vls + "," + dt.Rows[i]["ID"].ToString();
                                    }
                                }
                                ListTypeId = vls;

                            }
                        }
                        catch (Exception e)
                        {
                            factory.Close();
                            SitePublicFunction.SysError(e);
                            return;
                        }
                    }
                    else
                    {
                        // With configured types, rendering goes on only for product, news or file
                        // navigates.
                        if (ndata.DataTypeId != (int)SitePublicEnum.NavigateDataType.产品 && ndata.DataTypeId != (int)SitePublicEnum.NavigateDataType.新闻 && ndata.DataTypeId != (int)SitePublicEnum.NavigateDataType.文件)
                        {
                            return;
                        }
                    }

                    // This array drives both the type links and the data query below.
                    string[] ListTypeIdArr2 = ListTypeId.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                    if (ShowNaviData)
                    {
                        TopDiv.InnerHtml = BuildTypeUL(ListNavigateId, ListTypeIdArr2, _key, _cnd);
                    }
                    else
                    {
                        TopDiv.Visible = false;
                    }
                    if (ShowTypeList)
                    {
                        TypeListDiv.InnerHtml = BuildTypeUL(ListNavigateId, ListTypeIdArr2, _key, _cnd);
                    }
                    else
                    {
                        TypeListDiv.Visible = false;
                    }

                    if (ShowDataList)
                    {
                        if (nId != -1)
                        {
                            // A clicked navigate link supplies nId, and tId (default -1) is
                            // expanded into itself plus its descendants. A tId of -1 selects every
                            // type of that navigate.
                            dt = GetChildInfo(nId, GetTypeTableIdList(nId, tId), _key, _cnd, IsSerchIcon);
                        }
                        else
                        {
                            // Without nId from the request, the single configured navigate is
                            // used. It falls back to 0 when it cannot be parsed.
                            nId = Web.UI.WebControls.PublicFunction.ParseToInt(ListNavigateId, 0);

                            string tIds = "";

                            // A first entry of "-1" passes 0 to GetTypeTableIdList. Because 0 is
                            // not the -1 sentinel, the call takes the Id/ParentIDList branch with
                            // 0.
                            if (ListTypeIdArr2[0].ToString() == "-1")
                            {
                                tIds = GetTypeTableIdList(nId, 0);
                            }
                            else
                            {
                                // Each configured type is expanded and the results are joined with
                                // commas. Entries that cannot be parsed become 1. For example,
                                // "4,7" gives expand(4)+","+expand(7), and overlaps do no harm in
                                // an IN list.
                                for (int i = 0; i < ListTypeIdArr2.Length; i++)
                                {
                                    if (tIds == "")
                                    {
                                        tIds += GetTypeTableIdList(nId, Web.UI.WebControls.PublicFunction.ParseToInt(ListTypeIdArr2[i].ToString(), 1));
                                    }
                                    else
                                    {
                                        tIds = tIds + "," + GetTypeTableIdList(nId, Web.UI.WebControls.PublicFunction.ParseToInt(ListTypeIdArr2[i].ToString(), 1));
                                    }
                                }
                            }

                            // An empty tIds becomes "-1" inside GetChildInfo.
                            dt = GetChildInfo(nId, tIds, _key, _cnd, IsSerchIcon);

                        }

                        //分页
                        SplitePage(dt, swPaging);


                        // Unlike the multi-navigate branch, ID is not set separately here. It
                        // comes only from SetProperty.
                        if (dt != null && dt.Rows.Count > 0)
                        {
                            CyteNex_Data swDataContent = _Page.Form.FindControl(_NameTag + "_Data") as SolteVex.Web.UI.WebControls.CyteNex_Data;

                            List<IService> list = new List<IService>();
                            foreach (System.Data.DataRow row in dt.Rows)
                            {
                                Common common = new Common();
                                foreach (System.Data.DataColumn column in dt.Columns)
                                {
                                    common.SetProperty(column.ColumnName, row[column]);
                                }
                                list.Add(common);
                            }
                            swDataContent.DataSource = list;
                            swDataContent.DataBind();
                        }
                        else
                        {
                            // The empty-result markup here differs from the multi-navigate branch
                            // and uses the nodatatip class.
                            ContentDiv.InnerHtml = "<div class=\"nodatatip\">无任何相关信息</div>";
                        }
                    }
                    else
                    {
                        // With the data list turned off, the content area is hidden.
                        ContentDiv.Visible = false;
                    }
                }
            }
            catch (Exception e)
            {
                // Any failure in either mode is only logged, so the page renders whatever was
                // filled before the exception.
                SitePublicFunction.RecordError(e);
            }

            // Reached after the try block finishes or the catch logs an exception. The early
            // returns above skip it.
            factory.Close();
        }

        #region 获取搜索数据结果集
        /// <summary>
        /// 获取所有栏目的结果集
        /// </summary>
        /// <param name="separator">导航ID集合</param>
        /// <param name="key">用于搜索的关键字</param>
        /// <param name="condition">搜索条件</param>
        /// <param name="fontHighlight">是否高亮显示关键字</param>
        /// <returns></returns>
        public DataTable GetAllSearchInfo(string[] separator, string key, string condition, bool fontHighlight)
        {
            // An empty id list yields null. The caller then skips paging and shows the no-data
            // message.
            if (separator.Length == 0) return null;


            string cmdText = string.Empty;
            string cmdText1 = string.Empty;

            DataTable dt = null;
            Shove.DatabaseFactory.Factory factory = new Shove.DatabaseFactory.FactoryManager().factory;
            string extendTable = string.Empty;

            try
            {

                // Each navigate adds one SELECT, and the SELECTs are joined with UNION. Every
                // branch produces the same column shape (Id, TypeId, isShow, the ShowColumnList
                // aliases, PageUrl, the file-path column, ImageUrl, DateTime, Order), which the
                // UNION requires. UNION also drops duplicate rows.
                for (int i = 0; i < separator.Length; i++)
                {
                    string strNid = separator[i].ToString();
                    Navigate navigate = Navigate.Create(int.Parse(strNid));

                    extendTable = string.Empty;
                    // The content table decides which extension table is joined as b. An
                    // unrecognised table leaves the name empty.
                    switch (navigate.ContentTable.ToLower())
                    {
                        case "t_products":
                            extendTable = "T_ProductExtends";
                            break;
                        case "t_news":
                            extendTable = "T_NewExtends";
                            break;
                        case "t_files":
                            extendTable = "T_FileExtends";
                            break;
                        default:
                            break;
                    }

                    #region 获取导航对应的栏目连接


                    string labelUrl = "";

                    // A PageGroup url whose position matches this navigate's position in
                    // PageGroupId overrides the per-type detail url. If the two lists differ in
                    // length, the override is ignored.
                    string[] NavigateId_arr = this.PageGroupId.Replace("，", ",").Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                    string[] PageGroup_arr = this.PageGroup.Replace("，", ",").Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                    if (NavigateId_arr.Length == PageGroup_arr.Length)
                    {
                        for (int id_i = 0; id_i < NavigateId_arr.Length; id_i++)
                        {
                            if (NavigateId_arr[id_i].ToString() == separator[i].ToString())
                            {
                                labelUrl = (PageGroup_arr[id_i].ToString());
                            }
                        }
                    }

                    #endregion


                    // Navigates of any other data type add nothing to the query.
                    switch (navigate.DataTypeId)
                    {
                        case (int)SitePublicEnum.NavigateDataType.产品:
                            #region 产品
                            // Maps the product columns onto the shared output aliases.
                            string showProFields = BuildShowFields(navigate.DataTypeId, ShowColumnList);   //获取导航和搜索表的对应字段
                            string productCondition = BuildFindFields(navigate.DataTypeId, key);                                  //搜索产品内容




                            // Joins the condition and the keyword clause, then prefixes the result
                            // with " and ". For example, condition "x=1" and keyword clause
                            // "a.[Name] like '%k%'" give " and (x=1 and (a.[Name] like '%k%')) ".
                            // With neither, the result is empty.
                            productCondition = string.IsNullOrEmpty(condition) ? productCondition : string.IsNullOrEmpty(productCondition) ? condition : condition + " and (" + productCondition + ")";
                            productCondition = string.IsNullOrEmpty(productCondition) ? productCondition : " and (" + productCondition + ") ";

                            // The PageGroup url wins, and otherwise the product detail url is
                            // used.
                            if (string.IsNullOrEmpty(labelUrl))
                            {
                                labelUrl = ShowProUrl;
                            }

                            if (string.IsNullOrEmpty(cmdText))
                            {
                                // The first SELECT has no UNION prefix. Products take
                                // SmallImageUrl as ImageUrl, while news and files take ImageUrl.
                                // Rows are limited to the current visiting device and to all types
                                // of this navigate.
                                cmdText = cmdText + " select a.Id,b.TypeId,b.isShow," + showProFields + ",'" + labelUrl + "' as PageUrl,'" + ProFilePath + "' as " + this.UnityFilePath + " ,b.SmallImageUrl as ImageUrl,a.[DateTime],b.[Order]  from " + navigate.ContentTable + " a , " + extendTable + " b where a.id=b.masterid  and b.deviceType=" + CachePage.CurrentVisitDevice + " and b.TypeId in (" + GetTypeTableIdList(int.Parse(strNid), -1) + ") and b.isShow " + tempCnd + productCondition;
                            }
                            else
                            {
                                cmdText = cmdText + " UNION select a.Id,b.TypeId,b.isShow," + showProFields + ",'" + labelUrl + "' as PageUrl,'" + ProFilePath + "' as " + this.UnityFilePath + " ,b.SmallImageUrl as ImageUrl,a.[DateTime],b.[Order]  from " + navigate.ContentTable + " a , " + extendTable + " b where a.id=b.masterid  and b.deviceType=" + CachePage.CurrentVisitDevice + " and b.TypeId in (" + GetTypeTableIdList(int.Parse(strNid), -1) + ") and b.isShow " + tempCnd + productCondition;
                            }
                            #endregion
                            break;
                        case (int)SitePublicEnum.NavigateDataType.新闻:
                            #region 新闻
                            // Same construction as the product branch, using the news column list,
                            // url and file path.
                            string showNewFields = BuildShowFields(navigate.DataTypeId, ShowColumnList);
                            string newsCondition = BuildFindFields(navigate.DataTypeId, key);

                            // Same joining as in the product branch: the condition first, then the
                            // keyword clause in parentheses.
                            newsCondition = string.IsNullOrEmpty(condition) ? newsCondition : string.IsNullOrEmpty(newsCondition) ? condition : condition + " and (" + newsCondition + ")";
                            newsCondition = string.IsNullOrEmpty(newsCondition) ? newsCondition : " and (" + newsCondition + ") ";

                            if (string.IsNullOrEmpty(labelUrl))
                            {
                                labelUrl = ShowNewUrl;
                            }
                            if (string.IsNullOrEmpty(cmdText))
                            {
                                cmdText = cmdText + " select a.Id,b.TypeId,b.isShow," + showNewFields + ",'" + labelUrl + "' as PageUrl,'" + NewFilePath + "' as " + this.UnityFilePath + " ,b.ImageUrl as ImageUrl,a.[DateTime],b.[Order]  from " + navigate.ContentTable + " a , " + extendTable + " b where a.id=b.masterid  and b.deviceType=" + CachePage.CurrentVisitDevice + " and b.TypeId in (" + GetTypeTableIdList(int.Parse(strNid), -1) + ") and b.isShow " + tempCnd + newsCondition;
                            }
                            else
                            {
                                cmdText = cmdText + " UNION  select a.Id,b.TypeId,b.isShow," + showNewFields + ",'" + labelUrl + "' as PageUrl,'" + NewFilePath + "' as " + this.UnityFilePath + " ,b.ImageUrl as ImageUrl,a.[DateTime],b.[Order]  from " + navigate.ContentTable + " a , " + extendTable + " b where a.id=b.masterid  and b.deviceType=" + CachePage.CurrentVisitDevice + " and b.TypeId in (" + GetTypeTableIdList(int.Parse(strNid), -1) + ") and b.isShow " + tempCnd + newsCondition;
                            }
                            #endregion
                            break;
                        case (int)SitePublicEnum.NavigateDataType.文件:
                            #region 附件

                            // Same construction as the product branch, using the file column list,
                            // url and file path.
                            string showFileFields = BuildShowFields(navigate.DataTypeId, ShowColumnList); ;
                            string fileCondition = BuildFindFields(navigate.DataTypeId, key);

                            // Same joining as in the product branch: the condition first, then the
                            // keyword clause in parentheses.
                            fileCondition = string.IsNullOrEmpty(condition) ? fileCondition : string.IsNullOrEmpty(fileCondition) ? condition : condition + " and (" + fileCondition + ")";
                            fileCondition = string.IsNullOrEmpty(fileCondition) ? fileCondition : " and (" + fileCondition + ") ";


                            if (string.IsNullOrEmpty(labelUrl))
                            {
                                labelUrl = ShowFileUrl;
                            }

                            if (string.IsNullOrEmpty(cmdText))
                            {
                                cmdText = cmdText + " select a.Id,b.TypeId,b.isShow," + showFileFields + ",'" + labelUrl + "' as PageUrl,'" + FileFilePath + "' as " + this.UnityFilePath + " ,b.ImageUrl as ImageUrl,a.[DateTime],b.[Order]  from " + navigate.ContentTable + " a , " + extendTable + " b where a.id=b.masterid  and b.deviceType=" + CachePage.CurrentVisitDevice + " and b.TypeId in (" + GetTypeTableIdList(int.Parse(strNid), -1) + ") and b.isShow " + tempCnd + fileCondition;
                            }
                            else
                            {
                                cmdText = cmdText + " UNION  select a.Id,b.TypeId,b.isShow," + showFileFields + ",'" + labelUrl + "' as PageUrl,'" + FileFilePath + "' as " + this.UnityFilePath + " ,b.ImageUrl as ImageUrl,a.[DateTime],b.[Order]  from " + navigate.ContentTable + " a , " + extendTable + " b where a.id=b.masterid  and b.deviceType=" + CachePage.CurrentVisitDevice + " and b.TypeId in (" + GetTypeTableIdList(int.Parse(strNid), -1) + ") and b.isShow " + tempCnd + fileCondition;
                            }
                            #endregion
                            break;
                        default:
                            break;
                    }

                }
                if (!string.IsNullOrEmpty(cmdText))
                {
                    // The union is wrapped in an outer select so that ShowOrder sorts the combined
                    // rows. The text then goes through ConvertSqlForDbs before it runs.
                    cmdText = " select * from (" + cmdText + ") t order by " + ShowOrder;
                    cmdText1 = SitePublicFunction.ConvertSqlForDbs(cmdText);
                    dt = factory.ExecuteQuery(cmdText1);
                }

                // Wraps keyword matches in the ShowColumnList alias columns. This works because
                // every union branch produces those aliases.
                this.HighListKeyWord(fontHighlight, dt, ShowColumnList, key);

            }
            catch (Exception e)
            {
                // On failure the factory is closed, the error is logged twice, and null is
                // returned.
                factory.Close();
                SitePublicFunction.RecordError(e);
                SitePublicFunction.SysError(e);
                return null;
            }

            factory.Close();
            return dt;
        }


        /// <summary>
        /// 根据数据类型创建搜索字段集，以逗号分割
        /// </summary>
        /// <param name="naviType">1 产品----2 新闻-----3 附件</param>
        /// <param name="key">搜索关键字</param>
        /// <returns></returns>
        private string BuildFindFields(int naviType, string key)
        {
            // An empty keyword adds no search clause.
            if (string.IsNullOrEmpty(key)) return string.Empty;
            // Single quotes are doubled because the keyword is placed inside a quoted SQL literal.
            key = key.Replace("'", "''");
            string[] fields = new string[] { };
            // Picks the column list by data-type value: 1 for the product list, 2 for news and 3
            // for files. Any other value returns an empty clause.
            if (naviType == 1)
            {
                fields = ProColumnList.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            }
            else if (naviType == 2)
            {
                fields = NewColumnList.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            }
            else if (naviType == 3)
            {
                fields = FileColumnList.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            }
            else { return string.Empty; }
            string andOP = string.Empty;

            // Builds an OR chain of LIKE tests. For example, "Name,Introduce" with key "abc" gives
            // "a.[Name] like '%abc%' or b.[Introduce] like '%abc%'". An empty column list returns
            // "".
            foreach (string item in fields)
            {
                if (string.IsNullOrEmpty(andOP))
                {
                    if (item.ToLower() == "title" || item.ToLower() == "alianame" || item.ToLower() == "name")
                    {
                        andOP = andOP + "a.[" + item + "] like '%" + key + "%'";
                    }
                    else
                    {
                        andOP = andOP + "b.[" + item + "] like '%" + key + "%'";
                    }
                }
                else
                {
                    if (item.ToLower() == "title" || item.ToLower() == "alianame" || item.ToLower() == "name")
                    {
                        andOP = andOP + " or a.[" + item + "] like '%" + key + "%'";
                    }
                    else
                    {
                        andOP = andOP + " or b.[" + item + "] like '%" + key + "%'";
                    }
                }
            }
            return andOP;
        }
        #endregion

        #region 根据数栏目类型组合展现字段集
        /// <summary>
        /// 根据数栏目类型创建搜索字段集，以逗号分割
        /// </summary>
        /// <param name="naviType">栏目类型 1 产品 2新闻 3附件</param>
        /// <param name="fields">搜索字段集 p.w_p_new.w_p_file</param>
        /// <returns></returns>
        private string BuildShowFields(int naviType, string fields)
        {

            // Pairs output aliases with the type's columns by position. For example, aliases
            // "Name,Content" with product columns "Name,Introduce" give "a.[Name] as
            // [Name],b.[Introduce] as [Content]".
            string[] showFields = fields.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            string[] temp = new string[] { };
            // Picks the column list by data-type value: 1 for products, 2 for news, 3 for files.
            // Any other value returns "".
            if (naviType == 1)
            {
                temp = ProColumnList.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            }
            else if (naviType == 2)
            {
                temp = NewColumnList.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            }
            else if (naviType == 3)
            {
                temp = FileColumnList.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            }
            else
            {
                return string.Empty;
            }


            fields = string.Empty;
            for (int i = 0; i < showFields.Length; i++)
            {
                // When the type list is shorter than the alias list, each extra alias becomes an
                // empty literal, so every union branch still has the same column count. Extra type
                // columns beyond the alias list are ignored.
                if (temp.Length >= (i + 1))
                {
                    if (temp[i].ToLower() == "title" || temp[i].ToLower() == "alianame" || temp[i].ToLower() == "name")
                    {
                        // The names Title, Alianame and Name are qualified with a, and Content and
                        // Introduce with b. Any other name is left unqualified.
                        temp[i] = "a.[" + temp[i].ToString() + "]";
                    }
                    if (temp[i].ToLower() == "content" || temp[i].ToLower() == "introduce")
                    {
                        temp[i] = "b.[" + temp[i].ToString() + "]";
                    }
                    fields += string.IsNullOrEmpty(fields) ? temp[i] + " as [" + showFields[i] + "]" : "," + temp[i] + " as [" + showFields[i] + "]";
                }
                else
                {
                    fields += string.IsNullOrEmpty(fields) ? "'' as [" + showFields[i] + "]" : ",'' as [" + showFields[i] + "]";
                }
            }


            return fields;
        }
        #endregion

        #region 获取栏目的字段集数据结果集
        /// <summary>
        /// 获取栏目的字段集数据结果集
        /// </summary>
        /// <param name="navid">导航ID</param>
        /// <param name="typelist">栏目集</param>
        /// <returns></returns>
        private DataTable GetChildInfo(int navid, string typelist, string key, string condition, bool fontHighlight)
        {
            DataTable dt = null;
            Shove.DatabaseFactory.Factory factory = new Shove.DatabaseFactory.FactoryManager().factory;
            // The navigate's data type chooses the file path, the url and the name alias below.
            Navigate navigate = Navigate.Create(navid);

            try
            {
                string pageUrl = string.Empty;
                string fileField = string.Empty;
                // A navigate of any other data type leaves the url and the file field empty.
                if (navigate.DataTypeId == (int)SitePublicEnum.NavigateDataType.产品)
                {
                    fileField = "'" + ProFilePath + "' as " + this.UnityFilePath;
                    pageUrl = ShowProUrl;
                }
                else if (navigate.DataTypeId == (int)SitePublicEnum.NavigateDataType.新闻)
                {
                    fileField = "'" + NewFilePath + "' as " + this.UnityFilePath;
                    pageUrl = ShowNewUrl;
                }
                else if (navigate.DataTypeId == (int)SitePublicEnum.NavigateDataType.文件)
                {
                    fileField = "'" + FileFilePath + "' as " + this.UnityFilePath;
                    pageUrl = ShowFileUrl;
                }
                // An empty type list becomes "-1" so the IN clause is never empty.
                typelist = string.IsNullOrEmpty(typelist) ? "-1" : typelist;
                string andOP = BuildFindFields(navigate.DataTypeId, key); //获取所有的搜索字段集

                // For example, typelist "4,9" with a keyword clause on Name gives "b.TypeId in
                // (4,9) and b.isShow  and (a.[Name] like '%k%')".
                andOP = "b.TypeId in (" + typelist + ") and b.isShow " + (string.IsNullOrEmpty(andOP) ? andOP : " and (" + andOP + ")");
                // The condition is prepended with "and". tempCnd is appended only when a condition
                // is present.
                andOP = string.IsNullOrEmpty(condition) ? andOP : condition + " and " + andOP + tempCnd;

                string fileForm = fileField + ",'" + pageUrl + "' as PageUrl";
                string extendTable = string.Empty;
                switch (navigate.ContentTable.ToLower())
                {
                    // Products expose Alianame and news expose Title as a Name column, which
                    // HighListKeyWord wraps. Files get no such alias.
                    case "t_products":
                        fileForm += ",a.Alianame as Name ";
                        extendTable = "T_ProductExtends";
                        break;
                    case "t_news":
                        fileForm += ",a.Title as Name ";
                        extendTable = "T_NewExtends";
                        break;
                    case "t_files":
                        extendTable = "T_FileExtends";
                        break;
                    default:
                        break;
                }
                StringBuilder strSql = new StringBuilder();
                // Selects every column of both tables plus the file path and PageUrl, limited to
                // the current visiting device.
                strSql.AppendFormat("select *, {0} from {1} a , {2} b where a.Id=b.MasterId and b.deviceType=" + CachePage.CurrentVisitDevice + "  and ", fileForm, navigate.ContentTable, extendTable);
                strSql.AppendFormat(" {0}", andOP);

                dt = factory.ExecuteQuery(strSql.ToString());
                this.HighListKeyWord(fontHighlight, dt, "Name", key);

                // If the query or the highlighting throws, the catch closes the factory and logs.
                // dt is returned as it stood, null if the query itself failed.
                factory.Close();
            }
            catch (Exception e)
            {
                factory.Close();
                SitePublicFunction.SysError(e);
            }
            return dt;
        }
        #endregion

        #region 获取栏目以及下面的子类的栏目Id集合
        /// <summary>
        /// 获取栏目以及下面的子类的栏目Id集合
        /// </summary>
        /// <param name="navigateId">导航Id</param>
        /// <returns></returns>
        public static string GetTypeTableIdList(int navigateId, int typeId)
        {
            // Returns a comma-separated list of type ids. It is "" when nothing matches or the
            // lookup fails.
            string tId = string.Empty;
            Navigate navigate = Navigate.Create(navigateId);
            Shove.DatabaseFactory.Factory factory = new Shove.DatabaseFactory.FactoryManager().factory;

            DataTable dt = null;
            List<IDataType> list = null;
            try
            {
                // -1 selects every type row of the navigate.
                if (typeId == -1)
                {
                    dt = factory.Open(navigate.TypeTable, new Shove.DatabaseFactory.Factory.FieldCollect("*"), "NavigateId=" + navigateId.ToString(), "", 0, 0);
                }
                else
                {
                    // Any other id selects the type itself plus every row whose ParentIDList
                    // contains ",id,". The commas on both sides stop 4 from matching 14: ",1,4,"
                    // matches and ",14," does not.
                    dt = factory.Open(navigate.TypeTable, new Shove.DatabaseFactory.Factory.FieldCollect("*"), "Id=" + typeId.ToString() + " or ParentIDList like '%," + typeId.ToString() + ",%'", "", 0, 0);

                    IDataType dddt = navigate.CreateType(typeId);


                    //在我们的理解中应该是取当前栏目，并且把下面的子类取出来，所以在此添加当前栏目
                    list = dddt.ChildrensWithSub(string.Empty);
                    list.Add(dddt);
                }

                if (dt != null && dt.Rows.Count > 0)
                {

                    // Joins the Id column in row order. For example, rows 4, 8 and 9 give "4,8,9".
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        if (tId == "")
                        {
                            tId = tId + dt.Rows[i]["Id"].ToString();
                        }
                        else
                        {
                            tId = tId + "," + dt.Rows[i]["Id"].ToString();
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // On error the ids collected so far are returned, which is usually "".
                factory.Close();
                SitePublicFunction.SysError(e);
            }
            factory.Close();
            return tId;
        }
        #endregion

        #region 分页
        /// <summary>
        /// 列表分页
        /// </summary>
        /// <param name="dt"></param>
        /// <param name="paging"></param>
        private void SplitePage(DataTable dt, CyteNex_Paging paging)
        {
            // With no rows, no paging id or no paging control, the table is left whole and nothing
            // is paged.
            if (dt == null || string.IsNullOrEmpty(this.PagingerId)) return;

            if (paging == null) return;

            // Query-string values override the settings. int.Parse throws on text that is not a
            // number, and Run's catch logs it.
            if (HttpContext.Current.Request["PageSize"] != null)
            {
                this.PageSize = int.Parse(HttpContext.Current.Request["PageSize"].ToString());
            }

            if (HttpContext.Current.Request[this.PiParaName] != null)
            {
                this.PageIndex = int.Parse(HttpContext.Current.Request[this.PiParaName].ToString());
            }
            // The paging control receives the total row count before any rows are removed.
            paging.RowCount = dt.Rows.Count;
            paging.PageSize = this.PageSize;
            paging.PageIndex = this.PageIndex;
            paging.PiParaName = this.PiParaName;
            SitePublicFunction.RecordMsg("RowCount:  " + paging.RowCount);
            // When every row fits on one page, nothing is trimmed.
            if (dt == null || dt.Rows.Count == 0 || dt.Rows.Count <= this.PageSize)
            {
                return;
            }
            int rowCount = dt.Rows.Count;
            // Rounds the page count up. For example, 23 rows at size 10 give 3 pages. A PageIndex
            // of 5 is clamped to 3, start becomes 20, and rows 20 to 22 are kept. A PageSize of 0
            // makes the modulo throw DivideByZeroException.
            int pageCount = rowCount % this.PageSize == 0 ? rowCount / this.PageSize : rowCount / this.PageSize + 1;
            if (this.PageIndex > pageCount) this.PageIndex = pageCount;
            if (this.PageIndex <= 0) this.PageIndex = 1;
            int start = (this.PageIndex - 1) * this.PageSize;
            int j = 0;
            // Select("") returns a separate array of the rows, so rows can be marked deleted while
            // the loop runs.
            System.Data.DataRow[] rows = dt.Select("");
            foreach (System.Data.DataRow row in rows)
            {
                if (j < start || j >= start + this.PageSize)
                {
                    row.Delete();
                }
                j++;
            }
            // AcceptChanges removes the rows marked deleted, so only the current page is bound.
            dt.AcceptChanges();
            // Writes back the clamped index so the pager highlights the page actually shown.
            paging.PageIndex = this.PageIndex;
            if (paging.RowCount == 0) paging.RowCount = -1;
        }
        #endregion


        public string BuildNavigateUL(string[] separator, string key, string condition)  //第二次重构BuildNavigateUL方法
        {
            // With no navigate ids, no list is built.
            if (separator.Length == 0) return string.Empty;
            int count = 0;
            string labelHtml = string.Empty;


            #region 搜索参数取出
            //原始关键字
            //搜索参数
            //条件
            //搜索页面的公共参数
            string strWhere = string.IsNullOrEmpty(key) ? string.Empty : "key=" + System.Web.HttpUtility.UrlEncode(key);
            // Carries the key, cnd and TypeId over into every link, each URL-encoded.
            if (HttpContext.Current.Request["cnd"] != null)
            {
                strWhere += string.IsNullOrEmpty(strWhere) ? "cnd=" + System.Web.HttpUtility.UrlEncode(HttpContext.Current.Request["cnd"].ToString()) : "&cnd=" + System.Web.HttpUtility.UrlEncode(HttpContext.Current.Request["cnd"].ToString());
            }
            if (HttpContext.Current.Request["TypeId"] != null)
            {
                strWhere += string.IsNullOrEmpty(strWhere) ? "TypeId=" + System.Web.HttpUtility.UrlEncode(HttpContext.Current.Request["TypeId"].ToString()) : "&TypeId=" + System.Web.HttpUtility.UrlEncode(HttpContext.Current.Request["TypeId"].ToString());
            }
            #endregion



            // tId=-1 is added so that choosing a navigate clears any earlier type filter.
            strWhere += string.IsNullOrEmpty(strWhere) ? "tId=-1" : "&tId=-1";

            DataTable dt = null;
            Shove.DatabaseFactory.Factory factory = new Shove.DatabaseFactory.FactoryManager().factory;
            try
            {
                // Runs one count query for each navigate. It counts content rows of any type that
                // belongs to that navigate, filtered by device, condition and keyword.
                for (int i = 0; i < separator.Length; i++)
                {

                    string strNid = separator[i].ToString();
                    Navigate navigate = Navigate.Create(int.Parse(strNid));


                    string strAndOp = BuildFindFields(navigate.DataTypeId, key);          //获取搜索参数
                    strAndOp = string.IsNullOrEmpty(condition) ? strAndOp : string.IsNullOrEmpty(strAndOp) ? condition : condition + " and (" + strAndOp + ")"; //条件和关键字组合
                    strAndOp = string.IsNullOrEmpty(strAndOp) ? strAndOp : " and (" + strAndOp + ")";                    //最终的查询SQLl块


                    string extendTable = string.Empty;
                    switch (navigate.ContentTable.ToLower())
                    {
                        case "t_products":
                            extendTable = "T_ProductExtends";
                            break;
                        case "t_news":
                            extendTable = "T_NewExtends";
                            break;
                        case "t_files":
                            extendTable = "T_FileExtends";
                            break;
                        default:
                            break;
                    }


                    StringBuilder strSql = new StringBuilder();
                    strSql.AppendFormat("select count(*) as count from {0} a , {1} b where a.id=b.masterid and b.deviceType=" + CachePage.CurrentVisitDevice, navigate.ContentTable, extendTable);
                    strSql.AppendFormat(" and b.typeid in(select id from {0} where NavigateId={1}) ", navigate.TypeTable, separator[i].ToString());
                    strSql.AppendFormat(" {0}", strAndOp);

                    dt = factory.ExecuteQuery(SitePublicFunction.ConvertSqlForDbs(strSql.ToString()));

                    // A missing result counts as 0.
                    int iCount = dt == null || dt.Rows.Count == 0 ? 0 : Shove._Convert.StrToInt(dt.Rows[0]["count"].ToString(), 0);


                    // Each navigate becomes a list item linking with its nId. The count is shown
                    // only when ShowSumData is set.
                    if (ShowSumData)
                    {
                        labelHtml = labelHtml + "<li><a href=\"" + ShowPageUrl + "?" + strWhere + "&nId=" + strNid + "\" >" + navigate.Name + "(" + iCount.ToString() + ")</a></li>";
                    }
                    else
                    {
                        labelHtml = labelHtml + "<li><a href=\"" + ShowPageUrl + "?" + strWhere + "&nId=" + strNid + "\" >" + navigate.Name + "</a></li>";
                    }
                    // Running total used by the all-results link.
                    count += iCount;
                }

                // The all-results link (nId=-1) goes first. For example, counts 3 and 5 show (8).
                if (ShowSumData)
                {
                    labelHtml = "<ul><li><a href=\"" + ShowPageUrl + "?" + strWhere + "&nId=-1\" >所有结果(" + count + ")</a></li>" + labelHtml + "</ul>";
                }
                else
                {
                    labelHtml = "<ul><li><a href=\"" + ShowPageUrl + "?" + strWhere + "&nId=-1\" >所有结果</a></li>" + labelHtml + "</ul>";
                }
            }
            catch (Exception e)
            {
                // On error the factory is closed and the error logged. Whatever markup was built
                // so far is returned, without the ul wrapper.
                factory.Close();
                SitePublicFunction.RecordError(e);
                SitePublicFunction.SysError(e);
            }
            factory.Close();
            return labelHtml;
        }

        public string BuildTypeUL(string navid, string[] separator, string key, string condition) //第二次重构BuildTypeUL方法
        {
            // With no type ids, no list is built.
            if (separator.Length == 0) return string.Empty;
            int count = 0;
            string labelHtml = string.Empty;

            #region 搜索参数取出
            //原始关键字
            //搜索参数
            //条件
            //搜索页面的公共参数
            string strWhere = string.IsNullOrEmpty(key) ? string.Empty : "key=" + System.Web.HttpUtility.UrlEncode(key);
            if (HttpContext.Current.Request["cnd"] != null)
            {
                strWhere += string.IsNullOrEmpty(strWhere) ? "cnd=" + System.Web.HttpUtility.UrlEncode(HttpContext.Current.Request["cnd"].ToString()) : "&cnd=" + System.Web.HttpUtility.UrlEncode(HttpContext.Current.Request["cnd"].ToString());
            }
            // nId is fixed to this navigate so that every type link stays inside it.
            strWhere += string.IsNullOrEmpty(strWhere) ? "nId=" + navid : "&nId=" + navid;
            #endregion



            DataTable dt = null;
            Shove.DatabaseFactory.Factory factory = new Shove.DatabaseFactory.FactoryManager().factory;
            string strnId = navid.ToString();
            // The navigate is loaded once, and its tables serve every type in the loop.
            Navigate navigate = Navigate.Create(int.Parse(strnId));

            try
            {
                for (int i = 0; i < separator.Length; i++)
                {
                    // The search clause is the same on every pass, because it depends only on the
                    // navigate, the key and the condition.
                    string strAndOp = BuildFindFields(navigate.DataTypeId, key);          //获取搜索参数
                    strAndOp = string.IsNullOrEmpty(condition) ? strAndOp : string.IsNullOrEmpty(strAndOp) ? condition : condition + " and (" + strAndOp + ")"; //条件和关键字组合
                    strAndOp = string.IsNullOrEmpty(strAndOp) ? strAndOp : " and (" + strAndOp + ")";                    //最终的查询SQLl块

                    string extendTable = string.Empty;
                    string typeExtendTable = string.Empty;
                    // The type-extension table holds the display names of the types.
                    switch (navigate.ContentTable.ToLower())
                    {
                        case "t_products":
                            extendTable = "T_ProductExtends";
                            typeExtendTable = "T_ProductTypeExtends";
                            break;
                        case "t_news":
                            extendTable = "T_NewExtends";
                            typeExtendTable = "T_NewsTypeExtends";
                            break;
                        case "t_files":
                            extendTable = "T_FileExtends";
                            typeExtendTable = "T_FileTypeExtends";
                            break;
                        default:
                            break;
                    }



                    // Looks up the type's name for the current device. Types without a name row
                    // produce no link and add nothing to the total.
                    string cmdText = string.Format("select a.[Name] from {0} as a,{1} as b where b.Id=a.MasterId AND b.deviceType=" + CachePage.CurrentVisitDevice + " AND b.id={2}", typeExtendTable, navigate.TypeTable, separator[i]);

                    DataTable nameDt = factory.ExecuteQuery(cmdText);

                    if (nameDt != null && nameDt.Rows.Count > 0)
                    {
                        StringBuilder strSql = new StringBuilder();
                        strSql.AppendFormat("select count(*) as count from {0} a , {1} b where a.id=b.masterid  and b.deviceType=" + CachePage.CurrentVisitDevice, navigate.ContentTable, extendTable);
                        // Counts content in the type and all its descendants, matched through
                        // ParentIDList.
                        strSql.AppendFormat(" AND b.TypeId in (select Id from {0} where Id={1} or ParentIDList like '%,{1},%')  ", navigate.TypeTable, separator[i].ToString());
                        strSql.AppendFormat(" {0}", strAndOp);

                        dt = factory.ExecuteQuery(strSql.ToString());

                        int Con = dt == null || dt.Rows.Count == 0 ? 0 : Shove._Convert.StrToInt(dt.Rows[0]["count"].ToString(), 0);


                        if (ShowSumData)
                        {
                            // Each link sets both tId and typeId. On the next request, typeId
                            // makes Run replace the configured type list with this type.
                            labelHtml = labelHtml + "<li><a href=\"" + ShowPageUrl + "?" + strWhere + "&tId=" + separator[i] + "&typeId=" + separator[i] + "\" >" + nameDt.Rows[0]["Name"].ToString() + "(" + Con.ToString() + ")</a></li>";
                        }
                        else
                        {
                            labelHtml = labelHtml + "<li><a href=\"" + ShowPageUrl + "?" + strWhere + "&tId=" + separator[i] + "&typeId=" + separator[i] + "\" >" + nameDt.Rows[0]["Name"].ToString() + "</a></li>";
                        }

                        count += Con;
                    }
                }

                // The all-results link (tId=-1) goes first, with the total when ShowSumData is
                // set.
                if (ShowSumData)
                    labelHtml = "<ul><li><a href=\"" + ShowPageUrl + "?" + strWhere + "&tId=-1\" >所有结果(" + count + ")</a></li>" + labelHtml + "</ul>";
                else
                {
                    labelHtml = "<ul><li><a href=\"" + ShowPageUrl + "?" + strWhere + "&tId=-1\" >所有结果</a></li>" + labelHtml + "</ul>";
                }
            }
            catch (Exception e)
            {
                // On error the partial markup is returned, without the ul wrapper.
                factory.Close();
                SitePublicFunction.RecordError(e);
                SitePublicFunction.SysError(e);
            }
            factory.Close();
            return labelHtml;
        }

        /// <summary>
        /// Tags are stripped from each listed field, then every match of the key is wrapped in a
        /// span whose class is the tag followed by "_KeyWords".
        /// </summary>
        private void HighListKeyWord(bool isHighLight, DataTable dt, string highLightFields, string key)
        {
            // Does nothing when highlighting is off, the key is empty or there are no rows.
            if (!isHighLight || string.IsNullOrEmpty(key) || dt == null || dt.Rows.Count == 0) return;
            string[] fields = highLightFields.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);


            string colvalue;

            foreach (DataRow row in dt.Rows)
            {
                foreach (string field in fields)
                {
                    // Every listed field must be a column of dt, otherwise the row indexer throws
                    // ArgumentException and the caller's catch handles it.
                    colvalue = row[field].ToString();
                    // CheckStr runs before the span is inserted, so the span survives the tag
                    // removal. Replace is case-sensitive, so "ABC" does not wrap "abc".
                    colvalue = CheckStr(colvalue).Replace(key, "<span class='" + _NameTag + "_KeyWords' >" + key + "</span>");
                    row[field] = colvalue;
                }
                // Accepting each row keeps the edits from staying pending in the table.
                row.AcceptChanges();
            }
            dt.AcceptChanges();
        }


        private string CheckStr(string html)
        {
            // Applies the patterns in order. Script, iframe and frameset blocks are removed
            // together with their contents before regex9 strips the remaining tags, which would
            // otherwise leave their inner text behind. [\s\S]+ is greedy, so one match spans from
            // the first opening tag to the last closing tag.
            System.Text.RegularExpressions.Regex regex1 = new System.Text.RegularExpressions.Regex(@"<script[\s\S]+</script *>", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            System.Text.RegularExpressions.Regex regex2 = new System.Text.RegularExpressions.Regex(@" href *= *[\s\S]*script *:", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            System.Text.RegularExpressions.Regex regex3 = new System.Text.RegularExpressions.Regex(@" on[a-z]+ *=", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            System.Text.RegularExpressions.Regex regex4 = new System.Text.RegularExpressions.Regex(@"<iframe[\s\S]+</iframe *>", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            System.Text.RegularExpressions.Regex regex5 = new System.Text.RegularExpressions.Regex(@"<frameset[\s\S]+</frameset *>", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            System.Text.RegularExpressions.Regex regex6 = new System.Text.RegularExpressions.Regex(@"\<img[^\>]+\>", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            System.Text.RegularExpressions.Regex regex7 = new System.Text.RegularExpressions.Regex(@"</p>", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            System.Text.RegularExpressions.Regex regex8 = new System.Text.RegularExpressions.Regex(@"<p>", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            System.Text.RegularExpressions.Regex regex9 = new System.Text.RegularExpressions.Regex(@"<[^>]*>", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            html = regex1.Replace(html, ""); //过滤<script></script>标记
            html = regex2.Replace(html, "");//过滤href=javascript: (<A>) 属性
            // Attributes that begin with "on" are renamed instead of removed, so the tag stays
            // intact until regex9 strips it.
            html = regex3.Replace(html, " _disibledevent=");//过滤其它控件的on...事件
            html = regex4.Replace(html, ""); //过滤iframe
            html = regex5.Replace(html, ""); //过滤frameset
            html = regex6.Replace(html, ""); //过滤img
            html = regex7.Replace(html, ""); //过滤</p>
            html = regex8.Replace(html, ""); //过滤<p>
            html = regex9.Replace(html, ""); //过滤其它标记
            html = html.Replace("</strong>", "");
            html = html.Replace("<strong>", "");
            return html;
        }
    }
}
