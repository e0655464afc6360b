/*
 * Builds a product listing page. It reads the page size, the name of the page-index query
 * parameter and a sale-list flag from the settings control, then reads the type, price range,
 * property filters, special filter and sort choice from the query string. It validates these,
 * builds a SQL where fragment and an order-by string, and asks ProductCollection.MuiltFilter for
 * one page of products plus the total row count. It then binds the property and sale-property
 * repeaters, whose rows fill their own key lists through RepeaterItemEventHandler, and sets up the
 * pager, the page labels and the product repeater.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Collections;
using SolteVex.Web.UI.WebControls;
using SolteVex.Site.Business;
using SolteVex.Site.Business.Navigate.Base;
using DataHelper;
using SolteVex.Site.Service;
using System.Text;
using System.Text.RegularExpressions;
using Repeater = System.Web.UI.WebControls.Repeater;

namespace SolteVex.Site.Control
{
    public class EIMS_C_40018_Init : IControlRun
    {
        private Page _Page;

        #region 构造器
        public static IControlRun Create(Page page, int version, String nameTag)
        {
            return new EIMS_C_40018_Init(page, version, nameTag);
        }

        private string _NameTag = string.Empty;

        protected EIMS_C_40018_Init(Page page, int version,string nameTag)
        {
            this._Page = page;
            this._NameTag = nameTag;
        }
        #endregion

        #region  处理事件

        /// <summary>
        /// 执行换页控件
        /// </summary>
        public void Run()
        {
            // Filled by MuiltFilter through its out parameter.
            string searchInfo = string.Empty;
            float minStock = Product.Create().SaleCount;
            float minEvaluate = Product.Create().CommentCount;

            //标志位Order 1最小价格 2销量 3评价 4新品

            string[] arr = new string[] { 
                "" ,
                "[MemberPrice] DESC" ,
                "[SaleCount] DESC" , //销量
                "[CommentCount] DESC" ,   //评论数
                "[DateTime] DESC"};
           // Indexes match the Order query value. arr gives descending sorts and str gives the
           // same columns with no direction. For example, Order=1 with priceOrder=1 sorts by
           // [MemberPrice] only.
           string[] str = new string[] { 
                "" ,
                "[MemberPrice]" ,
                "[SaleCount]" , //销量
                "[CommentCount]" ,   //评论数
                "[DateTime]"};
           // Indexes match the Active query value. A non-zero index appends that column as a bare
           // condition; for example, Active=3 adds " and [isHot]".
           string[] serachOption = new string[] { 
                ""  ,
                "[MonthRecommend]"     , 
                "[IsLowerPrices]"     ,  
                "[isHot]"           ,   
                "[isNew]"        ,   
                
            };
                        
                                    

              // Used when the setting is missing. A setting that is present but does not parse
              // gives 5.
              int productCount = 8;
              bool isSaleList = false;
              string pageParameter = "pageindex";

              #region 读取设置参数 和 url参数
              // Settings are read by position: 0 page size, 1 page-index query parameter name, 2
              // sale-list flag.
              CyteNex_IsPostBack isPostBack = _Page.Form.FindControl(this._NameTag + "_IsPostBack") as CyteNex_IsPostBack;
              //获取界面筛选参数
              ArrayList paraList = isPostBack.AttributeList;

              AttributeItem pCount = paraList[0] as AttributeItem;
              AttributeItem pPI = paraList[1] as AttributeItem;
              AttributeItem pisSale = paraList[2] as AttributeItem;
              //控件初始化参数设置
              if (pCount.Value != null)
                  productCount = Shove._Convert.StrToInt(pCount.Value.ToString(), 5);
              if (pPI.Value != null)
                  pageParameter = pPI.Value;
              if (pisSale.Value != null)
                  isSaleList = Shove._Convert.StrToBool(pisSale.Value, false);

              // A missing or unparsable TypeId becomes -1, which picks a default type below.
              long typeId = Shove._Convert.StrToInt(_Page.Request["TypeId"], -1);
              bool qty = Shove._Convert.StrToBool(_Page.Request["quantity"],false);
              // The page number is read from whatever query key the settings named, "pageindex" by
              // default.
              int page = Shove._Convert.StrToInt(_Page.Request[pageParameter], 1);
              string p1 = _Page.Request["p1"] == null ? string.Empty : _Page.Request["p1"].ToString();
              string p2 = _Page.Request["p2"] == null ? string.Empty : _Page.Request["p2"].ToString();

              // Order and priceOrder are passed through FilteSqlInfusion before parsing; all sort
              // inputs end up as integers.
              int order = Shove._Convert.StrToInt(Shove._Web.Utility.FilteSqlInfusion(_Page.Request["Order"]), 0);
               //排序
              int priceOrder = Shove._Convert.StrToInt(Shove._Web.Utility.FilteSqlInfusion(_Page.Request["priceOrder"]), 0);
              int saleOrder = Shove._Convert.StrToInt(_Page.Request["saleOrder"],0);
              int goodDisOrder = Shove._Convert.StrToInt(_Page.Request["goodDisOrder"],0);
              int newProOrder = Shove._Convert.StrToInt(_Page.Request["newProOrder"], 0);
              //特殊筛选
              int serachTag = Shove._Convert.StrToInt(_Page.Request["Active"],0);
              float minPrice = Shove._Convert.StrToFloat(_Page.Request["bprice"],0);
              float maxPrice = Shove._Convert.StrToFloat(_Page.Request["eprice"],0);
              int price = Shove._Convert.StrToInt(_Page.Request["price"], 0);
              #endregion 读取设置参数 和 url参数

              #region 搜索条件 参数校验
              // With no type given, the first shown top-level type (ParentId -1), ordered by
              // [Order], is used. If there is none, an error is reported and nothing is bound.
              if (typeId < 1)
              { 
              //进来一个默认的产品目录
                  var Types = ((TypeCollection)ProductTypeCollection.Create()).ChildrensByObject("ParentId = -1 and IsShow", "[Order]", 0, 1);
                  if (Types == null || Types.Count == 0)
                  {
                      SitePublicFunction.SysError(new Exception("无效的参数"));
                      return;

                  }
                  typeId = ((IData)Types[0]).ID;
              }

              // The resolved type ID is written to the hidden field so the page keeps it on later
              // requests.
              HtmlInputHidden hftypeId = _Page.Form.FindControl(this._NameTag + "_typeId") as HtmlInputHidden;
              if (hftypeId != null)
                  hftypeId.Value = typeId.ToString();

              // Prices must not be negative. When a maximum is given, the minimum must not exceed
              // it.
              if (minPrice < 0 || maxPrice < 0)
              {
                  //不允许输入负数
                  SitePublicFunction.SysError(new Exception("无效的参数"));
                  return;
              }
              if (maxPrice > 0 && minPrice > maxPrice)
              {
                  //最小价格不允许大于最大价格
                  SitePublicFunction.SysError(new Exception("无效的参数"));
                  return;
              }
              //筛选条件过滤 都是数字 ，用逗号分割
              if (!string.IsNullOrEmpty(p1) && !Regex.IsMatch(p1, @"^[,\d]*$"))
              {
                  SitePublicFunction.SysError(new Exception("无效的参数"));
                  return;
              }
              if (!string.IsNullOrEmpty(p2) && !Regex.IsMatch(p2, @"^[,\d]*$"))
              {
                  SitePublicFunction.SysError(new Exception("无效的参数"));
                  return;
              }
              //排序条件过滤
              StringBuilder sbWhere = new StringBuilder();
              // Matches the type itself and every type whose ParentIDList contains ",typeId,".
              // With typeId 7, a type whose list is ",1,7," is included.
              sbWhere.Append("TypeId In (select Id from T_ProductTypes where ParentIDList like '%,").Append(typeId).Append(",%' or Id = ").Append(typeId).Append(")");
              if (qty)
              {
                  sbWhere.Append(" and Quantity > 0");
              }
              if (isSaleList)
              {
                  sbWhere.Append(" and [MemberPrice] >= 0 ");
              }
              // bprice=10 with eprice=0 gives ">= 10". bprice=10 with eprice=50 gives "between 10
              // and 50".
              if (maxPrice == 0)
              {
                  sbWhere.Append(" and [MemberPrice] >= ").Append(minPrice);
              }
              else
              { //都大于0才进行过滤
                  if (minPrice <= maxPrice)
                  {
                      sbWhere.Append(" and [MemberPrice] between ").Append(minPrice).Append(" and ").Append(maxPrice);
                  }
              }


              // Active values outside the option array fall back to 0, which means no special
              // filter.
              serachTag = (serachTag < 0 || serachTag >= serachOption.Length) ? 0 : serachTag;

              if (serachTag != 0)
                  sbWhere.Append(" and ").Append(serachOption[serachTag]);
              sbWhere.Append(" and [DeviceP] ");

              //排序条件过滤
              string orderBy = string.Empty;
              // Only the sub-flag that matches Order is consulted. Order=2 with saleOrder=0 gives
              // "[SaleCount] DESC", and saleOrder=1 gives no sort. For price, 0 is descending, 1
              // is the plain column, and 2 is no sort.
              order = (order < 0 || order > arr.Length) ? 0 : order;
              if (order == 0)
                  orderBy = string.Empty;
              //价格:0降序 1升序 2不排序
              if (priceOrder == 0 && order == 1)
                  orderBy = arr[order];
              else if (priceOrder == 1 && order == 1)
                  orderBy = str[order];
              else if (priceOrder == 2 && order == 1)
                  orderBy = string.Empty;
              //销量:0降序 1不排序
              if (saleOrder == 0 && order == 2)
                  orderBy = arr[order];
              else if (saleOrder == 1 && order == 2)
                  orderBy = string.Empty;
              //评论数:0降序 1不排序
              if (goodDisOrder == 0 && order == 3)
                  orderBy = arr[order];
              else if (goodDisOrder == 1 && order == 3)
                  orderBy = string.Empty;
              //新品:0 降序 1不排序
              if (newProOrder == 0 && order == 4)
                  orderBy = arr[order];
              else if (newProOrder == 1 && order == 4)
                  orderBy = string.Empty;
              #endregion 搜索条件 参数校验
              
              int rowCount = 0;
              bool readable = true;
              // Returns only the requested page of productCount items; rowCount receives the total
              // across all pages.
              List<Product> Products = ProductCollection.Create().MuiltFilter(
                  typeId,
                  p1,
                  p2,
                  sbWhere.ToString(),
                  orderBy,
                  readable,
                  page,
                  productCount,
                  out rowCount,
                  out searchInfo);
              //属性筛选器
            Repeater repProperty = _Page.Form.FindControl(this._NameTag + "_productPropertys") as Repeater;
            if (repProperty != null)
            {
                // The handler is attached before DataBind so that each row's nested key repeater
                // is filled during binding.
                repProperty.ItemDataBound += new RepeaterItemEventHandler(RepeaterItemEventHandler);
                repProperty.DataSource = ProductType.Create(typeId).SearchPropertys;
                repProperty.DataBind();
            }

            Repeater repSaleProperty = _Page.Form.FindControl(this._NameTag + "_saleProperty") as Repeater;
            if (repSaleProperty != null)
            {
                repSaleProperty.ItemDataBound += new RepeaterItemEventHandler(RepeaterItemEventHandler);
                repSaleProperty.DataSource = ProductType.Create(typeId).SalePropertys;
                repSaleProperty.DataBind();
            }

            //页控件
           CyteNex_Paging paging = (CyteNex_Paging)_Page.Form.FindControl(this._NameTag + "_Paging");
            //计算页数
            int pageCount = Shove._Convert.StrToInt(_Page.Request["pageCount"], 0);
            // page is passed by reference, so the labels and pager below use whatever page number
            // SplitPage leaves. pageCount is overwritten by the out value.
            SitePublicFunction.SplitPage(rowCount, productCount, ref page, out pageCount);

            paging.RowCount = rowCount;
            paging.PageSize = productCount;
            paging.PageIndex = page;
            // The pager gets the same parameter name, so its links carry the page in the
            // configured query key.
            paging.PiParaName = pageParameter;
            //当前页
            HtmlGenericControl currentPage = (HtmlGenericControl)_Page.Form.FindControl(this._NameTag + "_currentPage");
            if (currentPage != null)
                currentPage.InnerHtml = page.ToString();
            //总页数
            HtmlGenericControl pageAll = (HtmlGenericControl)_Page.Form.FindControl(this._NameTag + "_pageCount");
            if (pageAll != null)
                pageAll.InnerHtml = pageCount.ToString();

            HtmlGenericControl PageText = (HtmlGenericControl)_Page.Form.FindControl(this._NameTag + "_pagetext");
            if (PageText != null)
                PageText.InnerHtml = rowCount.ToString();

            // The product repeater must exist on the form; it receives the current page of
            // products.
            Repeater rep = _Page.Form.FindControl(this._NameTag + "_repProductList") as Repeater;

            rep.DataSource = Products;
            rep.DataBind();
        }

         private void RepeaterItemEventHandler(object obj, RepeaterItemEventArgs e)
      {
       // Only data rows are handled; header, footer and separator rows are skipped.
       if (e.Item.ItemType == ListItemType.AlternatingItem || e.Item.ItemType == ListItemType.Item)
       {   

        // A row without a nested repeater named with the name tag plus "_propertyKeys" is left
        // unchanged.
        Repeater rplist = e.Item.FindControl(this._NameTag+"_propertyKeys") as Repeater;
        if (rplist == null)
         return;

           // Each data row is a ProductPropertyKey, and its Childrens become the nested list.
           ProductPropertyKey ppk = (ProductPropertyKey)(e.Item.DataItem);

        rplist.DataSource = ppk.Childrens;
        rplist.DataBind();
       }

      }

        #endregion
    }
}
