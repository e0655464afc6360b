/*
 * Prepares the admin list page for comments or for the other entry kind: Page_Load picks the label
 * word from the "option" request value, and on first load only, BindData fills the search-field
 * dropdown. BindData needs a positive "nId" navigation id. When an "Id" for one news item or
 * product is also given, it checks that the item exists and that its category allows comments (or
 * advisory for products). If either check fails, it writes a script to the parent dialog and
 * stops; otherwise it shows the item's title. Without an Id it adds a title or name search field
 * instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using DataHelper;
using SolteVex.Site.Business;
using SolteVex.Site.Business.Navigate.Base;
using SolteVex.Site.Business.Navigate.Public;
using SolteVex.Site.Service;
using Service = SolteVex.Site.Service;
using ProductTypeCollection = SolteVex.Site.Business.Navigate.Public.ProductTypeCollection;

public partial class Admin_Edit_CommentList : AdminBasePage
{
    /// <summary>
    /// Label word used as the prefix of the dropdown item texts in BindData; Page_Load may replace
    /// it before BindData runs.
    /// </summary>
    public string dataType = "评论";
    protected void Page_Load(object sender, EventArgs e)
    {
        SitePublicEnum.Model mod = (SitePublicEnum.Model)Shove._Convert.StrToInt(Request["option"], -1);
        // A missing or unparsable "option" becomes -1, which is not the comment model, so it also
        // switches the label.
        if (mod != SitePublicEnum.Model.comment)
        {
            dataType = "咨询";
        }
        // BindData adds dropdown items, so running it only on the first request keeps them from
        // being added again on postback.
        if (!Page.IsPostBack)
        {
            BindData();
        }
    }

    private void BindData()
    {
     
        // These two base fields are added before any early return, so they are present even when
        // nId or Id is invalid.
        fieldList.Items.Add(new ListItem(dataType + "内容", "content"));
        fieldList.Items.Add(new ListItem(dataType + "人", "nickName"));
        SitePublicEnum.Model mod = (SitePublicEnum.Model)Shove._Convert.StrToInt(Request["option"], -1);
        // 1 means comment mode and 2 means anything else; for products it selects which category
        // flag is checked below.
        int UserAgent = 2;
        if (mod == SitePublicEnum.Model.comment)
        {
            UserAgent = 1;
        }
        // A missing or unparsable Id gives -1, which takes the listing branch that adds a title or
        // name field.
        long Id = Request["Id"] == null ? -1 : Shove._Convert.StrToLong(Request["Id"].ToString(), -1);

        int nId = Request["nId"] == null ? -1 : Shove._Convert.StrToInt(Request["nId"].ToString(), -1);
        // Without a valid navigation id the dropdown keeps only the two base fields and no title
        // is shown.
        if (nId <= 0)
        {
            return;
        }        
        // The type name is compared with literal strings below; with an Id, a type that is neither
        // of the two shown only reaches OneLineTip.
        string type = Navigate.Create(nId).NaviType.Name;
        
        if (Id > 0)
        {          
            if (type == "新闻")
            {
                News news = News.Create(Id);
                if (news != null)
                {
                    // This checks every news type under the navigation id for the comments flag,
                    // not the article's own type; one allowing type is enough to pass.
                    List<IDataType> newList = NewsTypeCollection.Create().ChildrensByObject("NavigateId='" + nId + "' and isAllowComments='1'", string.Empty, 0, 0);
                    if (newList == null || newList.Count <= 0)
                    {
                        Response.Write("<script type='text/javascript'>window.parent.JqueryDialog.SubmitCompleted ('当前新闻所在类别没有开启评论！', 'true', 'false');</script>");
                        return;
                    }
                    // The label shows the article's title, as the product's name below.
                    lbTitle.Text = news.Title;
                }
                else
                {
                    Response.Write("<script type='text/javascript'>window.parent.JqueryDialog.SubmitCompleted ('不存在此新闻！', 'true', 'false');</script>");
                    return;
                }
            }
            else if (type == "产品")
            {
                Service.Product product = Service.Product.Create(Id);
                if (product != null)
                {
                    if (UserAgent == 1) //查找是否评论 
                    {
                        // Unlike the news check, this uses the product's own type id, so only that
                        // type's comments flag counts.
                        List<IDataType> proList = ProductTypeCollection.Create().ChildrensByObject(" Id=" + product.TypeId + " and isAllowComments='1'", string.Empty, 0, 0);
                        if (proList == null || proList.Count <= 0)
                        {
                            Response.Write("<script type='text/javascript'>window.parent.JqueryDialog.SubmitCompleted ('当前产品所在类别没有开启评论！', 'true', 'false');</script>");
                            return;
                        }
                    } 
                    else //查找是否开启咨询
                    {
                        // Same lookup as above, but on the advisory flag, because UserAgent is 2
                        // when the page is not in comment mode.
                        List<IDataType> proList = ProductTypeCollection.Create().ChildrensByObject(" Id=" + product.TypeId + " and IsAllowAdvisory='1'", string.Empty, 0, 0);
                        if (proList == null || proList.Count <= 0)
                        {
                            Response.Write("<script type='text/javascript'>window.parent.JqueryDialog.SubmitCompleted ('当前产品所在类别没有开启评论！', 'true', 'false');</script>");
                            return;
                        }
                    }
                    // Drops everything from the last space onward, so "Blue Chair XL" shows as
                    // "Blue Chair"; a name with no space is shown whole.
                    lbTitle.Text = product.AliaName.Contains(" ") ? product.AliaName.Substring(0, product.AliaName.ToString().LastIndexOf(" ")) : product.AliaName;
                }
                else
                {
                    Response.Write("<script type='text/javascript'>window.parent.JqueryDialog.SubmitCompleted ('不存在此产品！', 'true', 'false');</script>");
                    return;
                }
            }
            // The one-line tip is shown for any single-item view that passed the checks above.
            OneLineTip.Visible = true;
        }
        else
        {
            //新闻和产品动态添加 栏目
            if (type == "新闻")
            {
                // Inserted at index 1 so the new field sits between the content field and the
                // person field.
                fieldList.Items.Insert(1,new ListItem("新闻标题", "title"));
                contentName.Value = "请输入新闻标题";
            }
            else
            {
                fieldList.Items.Insert(1, new ListItem("产品名称","name"));
                contentName.Value = "请输入产品名称";
            }             
            OneLineTip.Visible = false;
        }
    }
}
