/*
 * Builds the previous and next item links for a content detail page. Run reads its settings by
 * position from the instance's CyteNex_IsPostBack control and takes the current item's Id from the
 * query string. It loads the visible items of the configured navigate section, narrowed either to
 * one type or to a set of types that GetTypeGroup expands with their descendants. It then finds
 * the current item in that list and points the _Up and _Down anchors at the items on either side
 * of it. A missing required control or setting writes a message into the optional _ShowInfo
 * element and stops; a missing neighbour hides its anchor and puts fallback text into _Upli or
 * _Downli.
 */
using System;
using System.Collections.Generic;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using SolteVex.Web.UI.WebControls;
using System.Collections;

using SolteVex.Site.Business.Navigate.Public;
using SolteVex.Site.Business;
using SolteVex.Site.Business.Navigate.Base;
using Shove._Web;

namespace SolteVex.Site.Control
{
    /// <summary>
    /// 控制对象初始化类:"上一条/下一条"链接的初始化
    /// </summary>
    public class EIMS_C_3_Init2 : IControlRun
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
            // The version argument is passed through, but the constructor does not keep it, so
            // only page and nameTag affect behaviour.
            return new EIMS_C_3_Init2(page, version, nameTag);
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
        protected EIMS_C_3_Init2(Page page, int version, string nameTag)
        {
            // Both values are kept for the object's lifetime and read by Run. Run dereferences
            // _Page.Form, so the page must have a server form.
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
            // These are the defaults used when the matching attribute is empty: no section, titles
            // shown, names cut to 10 characters, type filtering on, no type, no explicit order,
            // and a fallback text for each missing neighbour.
            string CatId = "";
            string Show = "true";
            int Lng = 10;
            bool IsCat = true;
            string Type = "";
            string orderBy = "";
            string topUpMsg = "无T";
            string downMsg = "无T";

            // This is a direct cast, so a control with this id but of another type throws. Only a
            // control that is missing entirely reaches the null check below.
            CyteNex_IsPostBack hid_IsPostBack = (CyteNex_IsPostBack)_Page.Form.FindControl(_NameTag + "_IsPostBack");
            HtmlGenericControl lblShowInfo = _Page.Form.FindControl(_NameTag + "_ShowInfo") as HtmlGenericControl;
            // Clearing the element first means only a message from this run is ever shown.
            if (lblShowInfo != null) lblShowInfo.InnerHtml = string.Empty;
            if (hid_IsPostBack == null)
            {
                if (lblShowInfo != null) lblShowInfo.InnerHtml = "页面不存在ID为EIMS_C_3_IsPostBack的控件";
                return;
            }
            // Settings are read by position, so the control must carry at least eight attributes
            // in exactly this order: section id, show flag, length, type-filter flag, type list,
            // order clause, up fallback and down fallback.
            ArrayList attributeList = hid_IsPostBack.AttributeList;
            AttributeItem attr_CatId = (AttributeItem)attributeList[0];
            AttributeItem attr_Keys = (AttributeItem)attributeList[1];
            AttributeItem attr_Lng = (AttributeItem)attributeList[2];
            AttributeItem attr_IsCat = (AttributeItem)attributeList[3];
            AttributeItem attr_Type = (AttributeItem)attributeList[4];
            AttributeItem attr_orderBy = (AttributeItem)attributeList[5];
            AttributeItem attr_topUpMsg = (AttributeItem)attributeList[6];
            AttributeItem attr_downMsg = (AttributeItem)attributeList[7];

            // Each setting is taken only when non-empty and is trimmed; otherwise the default
            // above stays.
            if (!string.IsNullOrEmpty(attr_CatId.Value))
            {
                CatId = attr_CatId.Value.ToString().Trim();
            }
            // The attribute at index 1 decides whether the neighbour title labels are shown. It is
            // later compared with the exact lowercase string "true", so "True" hides them.
            if (!string.IsNullOrEmpty(attr_Keys.Value))
            {
                Show = attr_Keys.Value.ToString().Trim();
            }
            if (!string.IsNullOrEmpty(attr_Lng.Value))
            {
                // A length that cannot be parsed falls back to 10.
                Lng = SolteVex.Web.UI.WebControls.PublicFunction.ParseToInt(attr_Lng.Value.ToString().Trim(), 10);
            }

            if (!string.IsNullOrEmpty(attr_IsCat.Value))
            {
                // A flag that cannot be parsed falls back to true.
                IsCat = SolteVex.Web.UI.WebControls.PublicFunction.ParseToBool(attr_IsCat.Value, true);
            }
            if (!string.IsNullOrEmpty(attr_Type.Value))
            {
                Type = attr_Type.Value.ToString().Trim();
            }
            if (!string.IsNullOrEmpty(attr_orderBy.Value))
            {
                orderBy = attr_orderBy.Value.ToString().Trim();
            }
            if (!string.IsNullOrEmpty(attr_topUpMsg.Value))
            {
                topUpMsg = attr_topUpMsg.Value.ToString().Trim();
            }
            if (!string.IsNullOrEmpty(attr_downMsg.Value))
            {
                downMsg = attr_downMsg.Value.ToString().Trim();
            }
            // A missing or non-numeric Id yields -1, and the method then returns without touching
            // any control.
            int Id = SolteVex.Web.UI.WebControls.PublicFunction.ParseToInt(_Page.Request["Id"], -1);

            if (Id == -1)
            {
                return;
            }

            #region 调用函数生成相关的A LINK数据
            // The section id must be numeric. It is checked here because int.Parse below would
            // throw on anything else.
            if (SolteVex.Web.UI.WebControls.PublicFunction.ParseToInt(CatId, -1) == -1)
            {
                if (lblShowInfo != null) lblShowInfo.InnerHtml = "请设置栏目id";
                return;
            }
            Navigate naviTable = Navigate.Create(int.Parse(CatId));

            List<IDataContent> dtInfos = null;
            if (IsCat)
            {
                // Full-width commas become ASCII commas, and commas at either end are trimmed, so
                // "，3,5," becomes "3,5".
                string TypeIdSql = Type.Replace('，',',').TrimStart(new char[]{','});
                Type = TypeIdSql.TrimEnd(new char[]{','});

                // When the configured value is not exactly one number, a TypeId query parameter
                // replaces it. For example, Type "3,5" with TypeId=7 in the request becomes "7";
                // without that parameter the list is kept.
                if (SolteVex.Web.UI.WebControls.PublicFunction.ParseToInt(Type, -1) == -1 || Type.Split(new char[] { ',' }).Length != 1)
                {
                    if (!string.IsNullOrEmpty(_Page.Request["TypeId"]))
                    {
                        Type = _Page.Request["TypeId"];
                    }
                }

            }


            HtmlAnchor upAText = null;
            HtmlAnchor downAText = null;
            System.Web.UI.WebControls.Label upTitle = null;
            System.Web.UI.WebControls.Label downTitle = null;
            // Both anchors are required. If one is missing, the message names its id and nothing
            // else is rendered.
            if(_Page.Form.FindControl(_NameTag+"_Up")==null)
            {
                if(lblShowInfo!=null)lblShowInfo.InnerHtml="没有发现ID为"+_NameTag+"_Up的控件";
                return;
            }
            upAText = (HtmlAnchor)_Page.Form.FindControl(_NameTag + "_Up");
            if (_Page.Form.FindControl(_NameTag + "_Down") == null)
            {
                if(lblShowInfo!=null) lblShowInfo.InnerHtml = "没有发现ID为" + _NameTag + "_Down的控件";
                return;
            }
            downAText = (HtmlAnchor)_Page.Form.FindControl(_NameTag + "_Down");

            //字段设置
            string Key = "Name";
            // Items in T_News keep their display text in Title and all others in Name. This field
            // feeds the truncated neighbour labels.
            if(naviTable.ContentTable=="T_News")
                Key="Title";

            // Only rows flagged IsShow are considered, so hidden items are never chosen as
            // neighbours.
            string sWhere = "IsShow and ";
            // A single type id filters by equality. Anything else, including IsCat being false,
            // goes to the type-group branch.
            if (IsCat && Type != "-1" && Type.Split(new char[] { ',' }).Length == 1)
            {
                sWhere += Type == "-1" ? String.Empty : " TypeId=" + Shove._Convert.StrToLong(Type.Trim(), -1).ToString();
            }
            else
            {
                // Splitting drops empty entries, so "3,,5" gives two ids. An empty list becomes
                // -1, which GetTypeGroup expands to every type of the section.
                string[] typeList = Type.Replace("，", ",").Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                if (typeList.Length == 0) typeList = new string[] { "-1" };
                sWhere += " TypeId in (" + GetTypeGroup(naviTable, typeList) + ")";
            }

            try
            {
                // Neighbours follow the order this call returns, so orderBy decides which item
                // counts as previous and which as next.
                dtInfos = naviTable.ContentCollection.ChildrensByObject(sWhere,orderBy,0,0);
            }
            catch (Exception error)
            {
                // A query failure is logged, and both anchors are left as they were.
                SitePublicFunction.RecordError(error);
                return;
            }

            //如果为null，就不处理
            if (dtInfos == null)
            {
                return;
            }

            IDataContent infoUp = null;
            IDataContent infoDown = null;
            string upName = "";
            string downName = "";

            // This loop locates the current item and takes the items directly on either side. For
            // example, with ids 4, 9, 12 and Id 9, up is 4 and down is 12. The first item has no
            // up, the last has no down, and if Id is not in the list both stay null.
            for (int i = 0; i < dtInfos.Count; i++)
            {

                long contentId = dtInfos[i].ID;

                // The values are compared as text; the long ID and the int Id give the same text
                // when they are equal.
                if (contentId.ToString().Trim() == Id.ToString())
                {
                    // At index 0 only the following item can exist; the loop stops at the first
                    // match.
                    if (i == 0)
                    {
                        if (dtInfos.Count > (i + 1))
                        {

                            infoDown = dtInfos[i + 1];
                        }
                        break;
                    }
                    else
                    {
                        infoUp = dtInfos[i - 1];
                        if (dtInfos.Count > (i + 1))
                        {
                            infoDown = dtInfos[i + 1];
                        }
                        break;

                    }

                }

            }

            if (infoUp != null)
            {

                // Labels are cut to Lng characters, so with Lng 10 a 15-character title keeps its
                // first 10. Shorter titles are used whole.
                if (infoUp.GetPropertyToString(Key).ToString().Length > Lng)
                {
                    upName = infoUp.GetPropertyToString(Key).ToString().Substring(0, Lng);
                }
                else
                {
                    upName = infoUp.GetPropertyToString(Key).ToString();
                }
                // Passing the neighbour's TypeId keeps the type in effect on the next page,
                // because Run falls back to the TypeId request value when the configured type is
                // not a single id.
                upAText.HRef = SitePublicFunction.MergeUrlParas(string.Empty, false, new string[] { "Id", "TypeId" }, new string[] { infoUp.ID.ToString(), infoUp.TypeId.ToString() });
                //判断控件是否存在，存在则填充 
                if (_Page.Form.FindControl(_NameTag + "_UpNew") != null)
                {
                    // The _UpNew label is optional. When present it gets the truncated title and
                    // is visible only if the show setting is exactly "true".
                    upTitle = (System.Web.UI.WebControls.Label)_Page.Form.FindControl(_NameTag + "_UpNew");
                    upTitle.Text = upName;
                    if (Show == "true")
                    {
                        upTitle.Visible = true;
                    }
                    else
                    {
                        upTitle.Visible = false;
                    }
                }
            }
            else
            {
                // With no previous item the anchor is hidden. The optional _Upli element, searched
                // on the whole page rather than the form, receives the fallback text as HTML.
                upAText.Visible = false;
                if (_Page.FindControl(_NameTag + "_Upli") != null)
                {
                    HtmlGenericControl upli = (HtmlGenericControl)_Page.FindControl(_NameTag + "_Upli");
                    upli.InnerHtml = topUpMsg;
                }
            }

            if (infoDown != null)
            {

                // The following item gets the same truncation, link and optional label handling as
                // the previous one.
                if (infoDown.GetPropertyToString(Key).ToString().Length > Lng)
                {
                    downName = infoDown.GetPropertyToString(Key).ToString().Substring(0, Lng);
                }
                else
                {
                    downName = infoDown.GetPropertyToString(Key).ToString();
                }
                downAText.HRef = SitePublicFunction.MergeUrlParas(string.Empty, false, new string[] { "Id", "TypeId" }, new string[] { infoDown.ID.ToString(), infoDown.TypeId.ToString() });
                //判断控件是否存在，存在则填充

                if (_Page.Form.FindControl(_NameTag + "_DownNew") != null)
                {
                    downTitle = (System.Web.UI.WebControls.Label)_Page.Form.FindControl(_NameTag + "_DownNew");
                    downTitle.Text = downName;
                    if (Show == "true")
                    {
                        downTitle.Visible = true;
                    }
                    else
                    {
                        downTitle.Visible = false;
                    }

                }


            }
            else
            {
                downAText.Visible = false;
                // This is the last step of Run, so returning when _Downli is missing only skips
                // the fallback text.
                if (_Page.FindControl(_NameTag + "_Downli") == null) return;
                HtmlGenericControl downli = (HtmlGenericControl)_Page.FindControl(_NameTag + "_Downli");
                downli.InnerHtml = downMsg;
            }
            #endregion
        }
        //取分类分组
        protected string GetTypeGroup(Navigate naviTable, string[] TypeList)
        {
            //递归自身所属父类ID和子类ID
            string result = "";
            // GetTypeGroup returns a comma-separated list of type ids for the IN clause. Each
            // requested id contributes itself and all its descendants in this section, and -1
            // contributes every type of the section. Ids are appended in query order without
            // removing duplicates, so ["3","5"] might give "3,7,8,5". If no type matches, the
            // result is an empty string.
            List<IDataType> subType = null;
            for (int i = 0; i < TypeList.Length; i++)
            {
                if (TypeList[i].ToString().Trim() == "-1")
                {
                    // Here ChildrensWithSub is filtered only by section, so the result is every
                    // type belonging to naviTable.
                    subType = DataFactory.Create(naviTable.ID).CreateType(Shove._Convert.StrToLong(TypeList[i], 0)).ChildrensWithSub(" NavigateId = " + naviTable.ID.ToString());
                }
                else
                {

                    string typeId = Shove._Convert.StrToLong(TypeList[i].ToString().Trim(), 0).ToString();
                    // A descendant is found when its ParentIDList contains the id wrapped in
                    // commas, so id 3 matches ",1,3," but not ",13,"; the Id= part adds the type
                    // itself. Entries are converted with 0 as the fallback.
                    subType = DataFactory.Create(naviTable.ID).CreateType(Shove._Convert.StrToLong(TypeList[i], 0)).ChildrensWithSub(" (ParentIDList like'%," + typeId + ",%' or Id=" + typeId + ") and NavigateId=" + naviTable.ID.ToString());
                }
                for (int j = 0; j < subType.Count; j++)
                {
                    if (result == "")
                    {
                        result += subType[j].ID.ToString();
                    }
                    else
                    {
                        result = result + "," + subType[j].ID.ToString();
                    }
                }

            }
            return result;
        }
        #endregion

       
    }
}
