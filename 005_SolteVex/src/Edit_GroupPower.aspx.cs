/*
 * Renders a member group's page-access settings as a nested HTML tree of navigation nodes and the
 * pages attached to them, with action buttons on each row. BindData loads the group, every
 * navigation node and the group's T_PowerList rows into the allNavList and powerList fields. It
 * then walks the top-level nodes and hands each one to AddSubLi, which recurses through the
 * children. NaviLeftLevel picks connector images for navigation rows and grows the indent prefix,
 * while GetPages emits page rows whose indent comes from PageLeftLevel and PageNvg, both of which
 * read the two fields. The finished markup replaces the inner HTML of the powerLists element.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Shove;
using SolteVex.Site.Business;
using SolteVex.Site.Business.Navigate.Base;
using SolteVex.Site.Business.Navigate.Public;
using SolteVex.Site.Service;
using SolteVex.Site.Service.Base;
using SolteVex.Web.UI.WebControls;
public partial class Edit_GroupPower : AdminBasePage
{
    /// <summary>
    /// Holds every navigation node and is filled by BindData. PageNvg walks up the tree through it,
    /// so it must be set before any page row is built.
    /// </summary>
    List<Navigate> allNavList = null;
    /// <summary>
    /// Holds the group's rows from T_PowerList. GetPages and PageLeftLevel filter it by ParentId to
    /// find the pages under a navigation node.
    /// </summary>
    DataTable powerList = null;
    protected void Page_Load(object sender, EventArgs e)
    {
        // Runs on every request, postbacks included, so the tree is rebuilt each time.
        BindData();
    }

    /// <summary>
    /// 绑定数据
    /// </summary>
    private void BindData()
    {
        if (Request.QueryString["Id"] == null)
        {
            EIMS3_BPublicFunction.Alert(this.Page, "不存在参数　组ID");
            return;
        }
        long userGroupId = _Convert.StrToLong(Request.QueryString["Id"], -1);
        //根据组ID获取组信息
        UserGroup userGroup = UserGroup.Create(userGroupId);
        // A group ID of 0 means no group was found, and the page is left empty without an alert.
        if ((userGroup.ID) == 0)
        {
            return;
        }
        this.powerName.Text = userGroup.Name;
        this.powerdesc.Text = userGroup.Description;
        //获取所有导航
        allNavList = NavigateCollection.Create().ChildrensByObject(string.Empty, string.Empty, 0, 0);
        //获取所有组的页面权限设置
        DBFactory df = DBFactory.Create(false);
        // The factory is closed with true when the read throws and with false after it succeeds.
        try
        {
            powerList = df.Factory.Open("T_PowerList"
                 , new Shove.DatabaseFactory.Factory.FieldCollect("*")
                 , "GroupId=" + userGroupId, "");
        }
        catch (Exception ex) { df.CloseFactory(true); SitePublicFunction.SysError(ex); return; }
        df.CloseFactory(false);
        // Both fields are set before this check, because the tree helpers below read them.
        if (allNavList == null || allNavList.Count == 0) return;
        StringBuilder sb = new StringBuilder();
        //构造导航树
        Indented indented = new Indented();
        indented.lagHeight = "";
        indented.smallHeight = "";
        int i = 0;
        // Top-level nodes are those whose ParentId is below 1.
        List<Navigate> navigateChildren = allNavList.FindAll(delegate(Navigate item) { return item.ParentId < 1; });
        if (navigateChildren == null || navigateChildren.Count <= 0) return;
        sb.Append("<ul style=\"overflow:auto\">");
        foreach (Navigate item in navigateChildren)
        {
            sb.Append("<li types=\"navi\" ids=\"" + item.ID + "\">");
            // This is true for every root except the last; with a single root it is false.
            bool isParentHaveNext = i < navigateChildren.Count - 1 ? true : false;
            // The first root is marked as top and the last as end, which selects the top or end
            // connector image; middle roots get neither.
            if (i == 0)
            {
                AddSubLi(userGroupId, item.Childrens, this.powerList, item.ID, item.Name, 0, true, false, indented, ref sb, isParentHaveNext); //有兄弟节点
            }
            else if (i == navigateChildren.Count - 1)
            {
                AddSubLi(userGroupId, item.Childrens, this.powerList, item.ID, item.Name, 0, false, true, indented, ref sb, false); //无兄弟节点
            }
            else
            {
                AddSubLi(userGroupId, item.Childrens, this.powerList, item.ID, item.Name, 0, false, false, indented, ref sb, isParentHaveNext); //有兄弟节点
            }
            i++;
            sb.Append("</li>");
        }
        sb.Append("</ul>");
        // The cast needs the page to have an HtmlGenericControl with the ID powerLists.
        HtmlGenericControl lab = (HtmlGenericControl)(this.Page.FindControl("powerLists"));
        lab.InnerHtml = sb.ToString();

    }

    /// <summary>
    /// Appends one navigation node and, recursively, its subtree to sb. A leaf node emits its row
    /// div, followed by its pages in their own ul if it has any. A node with children emits its row
    /// and opens a ul. It lists its own pages first and then adds one li per child, passing isEnd
    /// for the last child so that its connector differs.
    /// </summary>
    private void AddSubLi(long groupId, List<Navigate> navigateChildren, DataTable powerList, long parentId, string parentName, int level, bool isTop, bool isEnd, Indented parentIndented, ref StringBuilder sb, bool isParntHaveNext)
    {
        // Indented is a struct, so this copy, and the one made in NaviLeftLevel, leave the
        // caller's prefix untouched; each child gets the prefix extended by this level only.
        Indented indented = parentIndented;
        string pageStr = "";
        string rightStr = "";
        if (navigateChildren.Count == 0)  //挂在节点上的页面
        {
            pageStr = this.GetPages(powerList, groupId, parentId, false, indented,isParntHaveNext);
            rightStr = this.NaviLeftLevel(true, false, isTop, isEnd, parentIndented, ref indented);
            // Navigation rows get the non-page option set, which is just the add-page button
            // carrying groupId and this node as parentId.
            sb.Append("<div>" + rightStr + "<span class=\"wordMiddle\">" + parentName + "</span>"+this.RightOption(false,groupId,parentId,"","")+"</div>");
            if (!string.IsNullOrEmpty(pageStr))
                sb.Append("<ul>" + pageStr + "</ul>");
            return;
        }
        rightStr =this.NaviLeftLevel(true, true, isTop, isEnd, parentIndented,ref indented);
        sb.Append("<div>" + rightStr + "<span class=\"wordMiddle\">" + parentName + "</span>" + this.RightOption(false, groupId, parentId, "", "") + "</div>"); //打开节点
        sb.Append("<ul>");
        pageStr = this.GetPages(powerList, groupId, parentId, true, indented, isParntHaveNext);
        if (!string.IsNullOrEmpty(pageStr))
            sb.Append(pageStr);
        int i = 0;
        foreach (Navigate item in navigateChildren)
        {
            sb.Append("<li types=\"navi\" ids=\"" + item.ID + "\">");
            if (i == navigateChildren.Count - 1)
            {
                AddSubLi(groupId, item.Childrens, powerList, item.ID, item.Name, level + 1, false, true, indented, ref sb, true);
            }
            else
            {
                AddSubLi(groupId, item.Childrens, powerList, item.ID, item.Name, level + 1, false, false, indented, ref sb, false);
            }
            i++;
            sb.Append("</li>");
        }
        sb.Append("</ul>"); //关闭节点
    }
    /// <summary>
    /// 操作按钮字符串
    /// </summary>
    /// <param name="isPages"></param>
    /// <param name="Id"></param>
    /// <returns></returns>
    private string RightOption(bool isPages, long groupId,long Id,string powerName,string desc_Context)
    {
        string OptionStr = "";
        // The description is URL-encoded before it is placed inside the quoted mousemove_Desc
        // argument.
        desc_Context = Server.UrlEncode(desc_Context);
        // Page rows get a browse link, an access checkbox, a description hover and delete, edit
        // and move buttons; each control passes the page Id to client script or to a dialog URL.
        if (isPages)
        {
            OptionStr = "<img class=\"imageMiddle directwairz\" src=\"../Images/user_dright.jpg\">" + "<a href='" + Request.ApplicationPath + "/" + powerName + "' target=\"_blank\"><span  class='smallImg' style=\"margin-right:5px;\">浏览</span></a>";
            OptionStr += "状态:<input type=\"checkbox\" id='" + Id + "' checked onclick=\"DeletePage(this,'" + Id + "');\"><span style=\"margin-right:5px;\" >禁止访问</span>";
            OptionStr += "<img class=\"imageMiddle\" src=\"../Images/user_memo.jpg\">" + "<span onmouseleave=\"mouseleave_Desc()\" onmousemove=\"mousemove_Desc('" + desc_Context + "')\" >功能说明</span>";
            OptionStr += "<input type=\"button\" onclick=\"DeletePage(this,"+Id+")\"  class=\"lineButton\" style=\"background:url(../Images/user_delete.jpg)\">";
            OptionStr += "<input type=\"button\" onclick=\"JqueryDialog.Open('编辑页面', 'pageedit.aspx?Id=" + Id + "', 900, 450)\"  class=\"lineButton\" style=\"background:url(../Images/user_edit.jpg)\">";
            OptionStr += "<input type=\"button\" onclick=\"JqueryDialog.Open('将页面移动到', 'pageMove.aspx?Id=" + Id + "', 500, 400)\" class=\"lineButton\" style=\"background:url(../Images/user_move.jpg)\">";
        }
        else
        {
            OptionStr = "<img class=\"imageMiddle directwairz\" src=\"../Images/user_dright.jpg\">";
            OptionStr += "<span><input type=\"button\" onclick=\"JqueryDialog.Open('添加页面', 'pagelist.aspx?groupId=" + groupId + "&parentId=" + Id + "&op=Add', 900, 500)\"  class=\"lineButton\" style=\"background:url(../Images/user_add.jpg)\"></span>";
        }

        return OptionStr;
    }
    /// <summary>
    /// 左侧样式
    /// </summary>
    /// <param name="isExpend"></param>
    /// <param name="isHaveNext"></param>
    /// <param name="isTop"></param>
    /// <param name="isEnd"></param>
    /// <param name="parentIndented"></param>
    /// <param name="nextIndented"></param>
    /// <returns></returns>
    private string NaviLeftLevel(bool isExpend, bool isHaveNext, bool isTop, bool isEnd, Indented parentIndented, ref Indented nextIndented)
    {
        string returnStr = "";
        // nextIndented starts as a copy of the parent's prefix and gains one image, a vertical
        // line when the node has children and a blank otherwise, for the next level to draw under
        // this row.
        nextIndented = parentIndented;
        if (isHaveNext)
        {
            nextIndented.lagHeight += "<img class=\"imageMiddle\" src=\"../Images/user_line.jpg\">";
            nextIndented.smallHeight += "<img class=\"imageMiddle\" src=\"../Images/user_line.jpg\">";
        }
        else
        {
            nextIndented.lagHeight += "<img class=\"imageMiddle\" src=\"../Images/user_nullrmallpage.jpg\">";
            nextIndented.smallHeight += "<img class=\"imageMiddle\" src=\"../Images/user_nullrmallpage.jpg\">";
        }

        // The row's connector is the parent's lagHeight followed by one image chosen by position
        // (top, end or middle) and by whether the node has children. For example, a last child
        // with children gets user_endexpend after the parent prefix.
        if (isExpend)
        {
            if (isTop)
                if (isHaveNext) returnStr += parentIndented.lagHeight + "<img  class=\"imageMiddle expend\" src=\"../Images/user_topsub.jpg\">";
                else returnStr += parentIndented.lagHeight + "<img  class=\"imageMiddle expend\" src=\"../Images/user_topnosub.jpg\">";
            else if (isEnd)
                if (isHaveNext) returnStr += parentIndented.lagHeight + "<img   class=\"imageMiddle expend\" src=\"../Images/user_endexpend.jpg\">";
                else returnStr += parentIndented.lagHeight + "<img  class=\"imageMiddle expend\" src=\"../Images/user_endnosub.jpg\">";
            else if (isHaveNext) returnStr += parentIndented.lagHeight + "<img    class=\"imageMiddle expend\" src=\"../Images/user_expend.jpg\">";
            else returnStr += parentIndented.lagHeight + "<img   class=\"imageMiddle expend\" src=\"../Images/user_nosub.jpg\">";
        }
        else
        {
            if (isTop)
                if (isHaveNext) returnStr += parentIndented.lagHeight + "<img class=\"imageMiddle\" src=\"../Images/user_topclose.jpg\">";
                else returnStr += parentIndented.lagHeight + "<img class=\"imageMiddle\" src=\"../Images/user_topnosub.jpg\">";
            else if (isEnd)
                if (isHaveNext) returnStr += parentIndented.lagHeight + "<img class=\"imageMiddle\" src=\"../Images/user_endclose.jpg\">";
                else returnStr += parentIndented.lagHeight + "<img class=\"imageMiddle\" src=\"../Images/user_endnosub.jpg\">";
            else
                if (isHaveNext) returnStr += parentIndented.lagHeight + "<img class=\"imageMiddle\" src=\"../Images/user_close.jpg\">";
                else returnStr += parentIndented.lagHeight + "<img class=\"imageMiddle\" src=\"../Images/user_nosub.jpg\">";
        }

        
        return returnStr;
    }
    /// <summary>
    /// 获得页面节点
    /// </summary>
    /// <param name="powerList">页面权限信息表</param>
    /// <param name="groupId">组ID</param>
    /// <param name="parentId">父级ID</param>
    /// <param name="parentHaveSub">父级够不包含页面</param>
    /// <param name="parentIndented">父级页面缩进字符串</param>
    /// <returns></returns>
    private string GetPages(DataTable powerList, long groupId, long parentId, bool parentHaveSub,Indented parentIndented ,bool nviIsHaveNext)
    {
        Indented indented = parentIndented;
        string liStr = "";
        string pageStr = "";
        string rightStr = "";
        // Pages are the power rows whose ParentId is this navigation node's ID.
        DataRow[] dr = powerList.Select("ParentId=" + parentId);
        
        for (int ii = 0; ii < dr.Length; ii++)
        {
            // The Id is parsed with -1 as the fallback when it is not an int.
            rightStr=RightOption(true, groupId, _Convert.StrToInt(dr[ii]["Id"].ToString(), -1), dr[ii]["powername"].ToString(),dr[ii]["Description"].ToString());
            if (!nviIsHaveNext)  pageStr =NaviLeftLevel(true, false, false, true, parentIndented, ref indented);
           
            if (ii == dr.Length -1 && !parentHaveSub)
            {
                pageStr = PageLeftLevel(parentId, dr[ii]["id"].ToString());
            }
            else
            {
                pageStr = PageLeftLevel(parentId, dr[ii]["id"].ToString());
            }
            // Each page li carries type page and its id, shows a hover preview of PreviewImage and
            // links to ApplicationPath/PowerName in a new window.
            liStr += "<li type=\"page\" ids=\"" + dr[ii]["id"].ToString() + "\" class=\"licontent\"><div>" + pageStr + "<a  onmouseout=\"mouseleave_img()\" onmousemove=\"mousemove_img('" + dr[ii]["PreviewImage"].ToString() + "')\"  href='" + Request.ApplicationPath + "/" + dr[ii]["PowerName"].ToString() + "' target=_blank><span class=\"wordMiddle\">" + dr[ii]["PowerName"].ToString() + "</span></a>" + rightStr + "</div></li>";
        }
        return liStr;
    }
    /// <summary>
    /// 页面左侧级别缩进
    /// </summary>
    /// <param name="NvgId"></param>
    /// <param name="PageId"></param>
    /// <returns></returns>
    private string PageLeftLevel(long NvgId, string PageId)
    {
        string returnStr = "";
        // PageNvg returns flags joined by underscores, one per ancestor level. "1" draws a
        // continuing vertical line, "0" draws a blank gap, and any other value adds nothing.
        string[] levelArr = PageNvg(NvgId, PageId).Split('_');//根据导航结构获取缩进
        for (int i = 0; i < levelArr.Length; i++)
        {
            if (levelArr[i] == "0")
            {
                returnStr += "<img class=\"imageMiddle\" src=\"../Images/user_nullrmallpage.jpg\">";
            }
            else if (levelArr[i] == "1")
            {
                returnStr += "<img class=\"imageMiddle\" src=\"../Images/user_line.jpg\">";
            }
        }
        long parertId = Navigate.Create(NvgId).ParentId;
        // If another page under the same navigation node has a greater id, this page gets the tee
        // connector; otherwise it gets the end connector.
        if (this.powerList.Select("parentid='" + NvgId + "' and  id>'" + PageId + "'").Length > 0)
        {
            returnStr += "<img class=\"imageMiddle\" src=\"../Images/user_normallpage.jpg\">";
        }
        else
        {
            returnStr += "<img class=\"imageMiddle\" src=\"../Images/user_endpage.jpg\">";
        }
        return returnStr;

    }
    /// <summary>
    /// 获取导航级别
    /// </summary>
    /// <param name="NvgId"></param>
    /// <param name="PageId"></param>
    /// <returns></returns>
    public string PageNvg(long NvgId, string PageId)
    {
        try
        {
            // Builds the indent flags by walking from NvgId up through its parents in allNavList.
            // At each step it prepends "1" if the parent has another child with a larger ID than
            // the current node, and "0" if not. The walk stops when no node has the current ID
            // together with a ParentId other than -1, and a last flag is then prepended for
            // whether any node at all has a larger ID than where the walk stopped.
            long parertId = 0;
            long nowNvgId = NvgId;
            string str = "";
            List<Navigate> navListByChlid;
            List<SolteVex.Site.Business.Navigate.Public.Navigate> navListByParent;

            navListByChlid = allNavList.FindAll(delegate(SolteVex.Site.Business.Navigate.Public.Navigate item) { return item.ID == nowNvgId && item.ParentId != -1; });
            while (navListByChlid != null && navListByChlid.Count > 0)  //根据ID
            {
                parertId = navListByChlid[0].ParentId;

                navListByParent = this.allNavList.FindAll(delegate(SolteVex.Site.Business.Navigate.Public.Navigate item) { return item.ParentId == parertId && item.ID > nowNvgId; });
                if (navListByParent.Count > 0)
                {
                    str = "1" + ((str == "") ? "" : "_" + str);
                }
                else
                {
                    str = "0" + ((str == "") ? "" : "_" + str);
                }
                nowNvgId = parertId;
                navListByChlid = this.allNavList.FindAll(delegate(SolteVex.Site.Business.Navigate.Public.Navigate item) { return item.ID == nowNvgId && item.ParentId != -1; });
            }
            // Example: node 5 and node 7 are under node 2, node 2 is under node 0, and no other
            // child of 0 is above 2. The first step gives "1" and the second gives "0_1". If no
            // node 0 exists the walk ends there, and this check, true when any node has an ID
            // above 0, gives "1_0_1".
            if (allNavList.FindAll(delegate(SolteVex.Site.Business.Navigate.Public.Navigate item) { return item.ID > nowNvgId; }).Count > 0)
            {
                str = "1" + ((str == "") ? "" : "_" + str);
            }
            else
            {
                str = "0" + ((str == "") ? "" : "_" + str);
            }
            return str;
        }
        catch (Exception e)
        {
            return e.ToString();
        }
    }
    /// <summary>
    /// 缩进结构体
    /// </summary>
    private struct Indented
    {
        /// <summary>
        /// Image-markup prefix shared by the rows of one level; NaviLeftLevel extends it per level,
        /// and rows read lagHeight as their leading indent.
        /// </summary>
        public string lagHeight;
        public string smallHeight;
    }
}
