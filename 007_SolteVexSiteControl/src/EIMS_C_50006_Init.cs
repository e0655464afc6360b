/*
 * Builds a paged, filtered product list. Page size, page-parameter name, purchase flag and default
 * type come by position from the EIMS_C_50006_IsPostBack attribute list. The product type, stock,
 * price range and sort choices come from the query string, and bad price parameters stop the page
 * through SysError. A filter string and an order fragment are assembled and passed to
 * ProductCollection.MuiltFilter, and the result is bound to the product repeater. Optional
 * property and type repeaters are bound as well, and the type repeater's ItemDataBound handler
 * fills a nested repeater with each type's children. All control IDs are fixed EIMS_C_50006 names
 * rather than built from _NameTag.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using System.Web.UI;
using System.Web.UI.WebControls;
using Shove;
using SolteVex.Site.Business;
using SolteVex.Site.Cache;
using SolteVex.Site.Service;
using SolteVex.Web.UI.WebControls;

namespace SolteVex.Site.Control
{
    /// <summary>
    /// EIMS_C_50006 的摘要说明
    /// </summary>
    public class EIMS_C_50006_Init : IControlRun
    {
        private Page _Page = null;
        #region 创建对象
        public static IControlRun Create(Page page, int version, string nameTag)
        {
            return new EIMS_C_50006_Init(page, version, nameTag);
        }
        #endregion
        string _NameTag = string.Empty;
        protected EIMS_C_50006_Init(Page page, int version, string nameTag)
        {
            this._Page = page;
            this._NameTag = nameTag;
        }
        public void Run()
        {
            string message = string.Empty;
            int saleSort = Product.Create().SaleCount;
            int commSort = Product.Create().CommentCount;
            // Entries 1 to 4 map the Order value to a column: sortname sorts descending and
            // sortname2 ascending. Only the price entry of sortname2 is used.
            string[] sortname = { "", "[MemberPrice] DESC", "[SaleCount] DESC", "[CommentCount] DESC", "[DateTime] DESC" };
            string[] sortname2 = { "", "[MemberPrice]", "[SaleCount]", "[CommentCount]", "[DateTime]" };
            // 加载相关属性
            string pageParameter = "pageindex";// 页码名称
            bool showPurchase = false;// 控制购物车显示
            int showNumber = 8;// 取项数量
            int defShowType = 1;// 默认显示的产品类型（列表生成）

            // This control must exist with at least four attributes, because it is used without a
            // null check.
            CyteNex_IsPostBack isPostBack = (this._Page.Form.FindControl("EIMS_C_50006_IsPostBack") as CyteNex_IsPostBack);
            ArrayList alist = isPostBack.AttributeList;
            // Positions: 0 is items per page, 1 the page query-parameter name, 2 the show-purchase
            // flag and 3 the default type id.
            AttributeItem numAttribute = alist[0] as AttributeItem;
            AttributeItem pageParameterAttribute = alist[1] as AttributeItem;//取属性"ProductPage"
            AttributeItem isShowPurchaseAttribute = alist[2] as AttributeItem;
            AttributeItem defShowTypeAttribute = alist[3] as AttributeItem;
            if (numAttribute.Value != null)
            {
                // A count that isn't a number falls back to 5, not the 8 used when the attribute
                // is absent.
                showNumber = _Convert.StrToInt(numAttribute.Value.ToString(), 5);
            }
            if (pageParameterAttribute.Value != null)
            {
                pageParameter = pageParameterAttribute.Value;
            }
            if (isShowPurchaseAttribute.Value != null)
            {
                showPurchase = _Convert.StrToBool(isShowPurchaseAttribute.Value, false);
            }
            if (defShowTypeAttribute.Value != null)
            {
                defShowType = _Convert.StrToInt(defShowTypeAttribute.Value, 1);
            }

            // 参数处理
            int typeId = _Convert.StrToInt((this._Page.Request["TypeId"]), -1);//是否根据类型切换产品

            // A missing, non-numeric or non-positive TypeId in the query string is replaced by the
            // configured default type.
            if (typeId < 1)
            {
                typeId = defShowType;
            }

            bool onlyQuantityGreater0 = _Convert.StrToBool(this._Page.Request["quantity"], false);//仅搜索库存有的产品
            // The page number is read from the configured parameter name, for example ?pageindex=3
            // with the default; it falls back to 1.
            int pageNumber = _Convert.StrToInt(this._Page.Request[pageParameter], 1);

            // p1 and p2 are passed to MuiltFilter as raw strings after the character check below.
            string priceRegionSection1 = this._Page.Request["p1"] == null ? string.Empty : this._Page.Request["p1"].ToString();
            string priceRegionSection2 = this._Page.Request["p2"] == null ? string.Empty : this._Page.Request["p2"].ToString();
            // Order and priceOrder pass through FilteSqlInfusion before parsing; the other numeric
            // parameters are parsed directly, defaulting to 0.
            int sortBy = _Convert.StrToInt(Shove._Web.Utility.FilteSqlInfusion(this._Page.Request["Order"]), 0);
            int salePrice = _Convert.StrToInt(Shove._Web.Utility.FilteSqlInfusion(this._Page.Request["priceOrder"]), 0);
            int bestSell = _Convert.StrToInt(this._Page.Request["saleOrder"], 0);
            int commonHighProductList = _Convert.StrToInt(this._Page.Request["goodDisOrder"], 0);
            int newSaleSortList = _Convert.StrToInt(this._Page.Request["newProOrder"], 0);
            int beginPrice = _Convert.StrToInt(this._Page.Request["bprice"], 0);
            int endPrice = _Convert.StrToInt(this._Page.Request["eprice"], 0);
            int exacPrice = _Convert.StrToInt(this._Page.Request["price"], 0);
            if (endPrice < 0 && this._Page.Request["eprice"] == null)
            {
                SitePublicFunction.SysError(new Exception("无效的参数"));
                return;
            }

            if (exacPrice < 0 && this._Page.Request["price"] == null)
            {
                SitePublicFunction.SysError(new Exception("无效的参数"));
                return;
            }

            // p1 and p2 may hold only digits and commas. For example "100,200" passes and "10-20"
            // stops with SysError; empty values are allowed.
            if (!string.IsNullOrEmpty(priceRegionSection1) && !Regex.IsMatch(priceRegionSection1, "^[,\\d]*$"))
            {
                SitePublicFunction.SysError(new Exception("无效的参数"));
                return;
            }
            if (!string.IsNullOrEmpty(priceRegionSection2) && !Regex.IsMatch(priceRegionSection2, "^[,\\d]*$"))
            {
                SitePublicFunction.SysError(new Exception("无效的参数"));
                return;
            }

            // Each clause gets a leading " and " only when the builder already holds text. For
            // example quantity=true, bprice=10 and eprice=50 give "Quantity > 0 and [MemberPrice]
            // between 10 and 50 and [DeviceP] ".
            StringBuilder filter = new StringBuilder();
            if (onlyQuantityGreater0)
            {
                if (filter.Length <= 0)
                {
                    filter.Append("Quantity > 0");
                }
                else
                {
                    filter.Append(" and Quantity > 0");
                }
            }

            //价格区间
            if (showPurchase)
            {
                // With the purchase flag on, only products with a non-negative member price are
                // kept.
                if (filter.Length > 0)
                {
                    filter.Append(" and [MemberPrice] >= 0 ");
                }
                else
                {
                    filter.Append(" [MemberPrice] >= 0 ");
                }

            }
            // A range applies only when 0 <= bprice < eprice. For example bprice=60 with eprice=50
            // adds no price bound.
            if (beginPrice >= 0 && endPrice > 0 && beginPrice < endPrice)
            {
                if (filter.Length > 0)
                {
                    filter.Append(" and [MemberPrice] between ").Append(beginPrice).Append(" and ").Append(endPrice);
                }
                else
                {
                    filter.Append(" [MemberPrice] between ").Append(beginPrice).Append(" and ").Append(endPrice);
                }
            }
            // A lower bound alone applies when bprice is positive and eprice is 0, for example
            // bprice=20 gives [MemberPrice] >= 20.
            if (beginPrice > 0)
            {
                if (endPrice == 0)
                {
                    if (filter.Length > 0)
                    {
                        filter.Append(" and [MemberPrice] >= ").Append(beginPrice);
                    }
                    else
                    {
                        filter.Append(" [MemberPrice] >= ").Append(beginPrice);
                    }
                }
            }
            #region 产品属性相关
            // The [DeviceP] clause is appended last in every case, so the filter passed on is
            // never empty.
            if (filter.Length > 0)
            {
                filter.Append(" and [DeviceP] ");
            }
            else
            {
                filter.Append(" [DeviceP] ");
            }
            #endregion
            string desc = string.Empty;
            // A negative Order or one above 5 becomes 0, meaning no sort. The value 5 passes this
            // check but matches none of the cases below, so desc stays empty.
            sortBy = (sortBy < 0 || sortBy > sortname.Length) ? 0 : sortBy;
            if (sortBy == 0)
            {
                desc = string.Empty;
            }
            // For each Order value a companion parameter sets the direction. 0 gives the
            // descending column, 1 gives ascending for price and no sort for the others, and any
            // other value leaves desc empty. For example Order=2&saleOrder=0 gives "[SaleCount]
            // DESC".
            if (salePrice == 0 && sortBy == 1)
            {
                desc = sortname[sortBy];
            }
            else if (salePrice == 1 && sortBy == 1)
            {
                desc = sortname2[sortBy];
            }
            else if (salePrice == 2 && sortBy == 1)
            {
                desc = string.Empty;
            }
            if (bestSell == 0 && sortBy == 2)
            {
                desc = sortname[sortBy];
            }
            else if (bestSell == 1 && sortBy == 2)
            {
                desc = string.Empty;
            }
            if (commonHighProductList == 0 && sortBy == 3)
            {
                desc = sortname[sortBy];
            }
            else if (commonHighProductList == 1 && sortBy == 3)
            {
                desc = string.Empty;
            }
            if (newSaleSortList == 0 && sortBy == 4)
            {
                desc = sortname[sortBy];
            }
            else if (newSaleSortList == 1 && sortBy == 4)
            {
                desc = string.Empty;
            }

            // MuiltFilter gets the type, p1/p2, filter, order, page number and page size, and
            // writes the total count and any error text to the out parameters.
            int itemCount = 0;
            bool verifyAndMember = true;

            //筛选产品类表数据
            List<Product> productCollection = ProductCollection.Create().MuiltFilter((long)typeId, priceRegionSection1, priceRegionSection2, filter.ToString(), desc, verifyAndMember, pageNumber, showNumber, out itemCount, out message);
            //筛选类型属性表数据
            Repeater propertyList = this._Page.Form.FindControl("EIMS_C_50006_PropertyList") as Repeater;
            // The property repeater is optional and gets keys with ParentId -1; the keys repeater
            // below gets all the other keys.
            if ((propertyList != null))
            {
                propertyList.DataSource = ProductPropertyKey.QueryByObject("[ParentId]=-1", "", 0, 0, out message);
                propertyList.DataBind();
            }
            Repeater keys = this._Page.Form.FindControl("EIMS_C_50006_PropertyKeys") as Repeater;
            if ((keys != null))
            {
                keys.DataSource = ProductPropertyKey.QueryByObject("[ParentId]!=-1", "", 0, 0, out message);
                keys.DataBind();
            }

            // The product repeater must be on the page, since it is bound without a null check.
            Repeater repProductList = this._Page.Form.FindControl("EIMS_C_50006_repProductList") as Repeater;
            repProductList.DataSource = productCollection;
            repProductList.DataBind();

            Repeater repTypeList = this._Page.Form.FindControl("EIMS_C_50006_repTypeList") as Repeater;
            if ((repTypeList != null))
            {
                // The handler is attached before DataBind so that it runs for each top-level type
                // row as it is bound.
                repTypeList.ItemDataBound += new RepeaterItemEventHandler(RepeaterItemEventHandler);
                repTypeList.DataSource = ProductTypeCollection.Create().ChildrensByObject("[ParentId] = -1", "", 0, 0, out message);
                repTypeList.DataBind();
            }
        }
        /// <summary>
        /// For item and alternating rows, binds the nested EIMS_C_50006_repType to the row's
        /// ProductType children; header, footer and separator rows are skipped.
        /// </summary>
        private void RepeaterItemEventHandler(object obj, RepeaterItemEventArgs e)
        {
            if ((e.Item.ItemType == ListItemType.AlternatingItem) || (e.Item.ItemType == ListItemType.Item))
            {
                Repeater repType = (Repeater)(e.Item.FindControl("EIMS_C_50006_repType"));
                ProductType prPro = (ProductType)e.Item.DataItem;
                repType.DataSource = prPro.Childrens;
                repType.DataBind();
            }
        }
    }
}
