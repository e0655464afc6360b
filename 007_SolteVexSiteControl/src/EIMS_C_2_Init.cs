/*
 * Fills a booking form when the page loads. If the request carries an "id", it loads that product,
 * writes its name, model, price and type name into optional labels, and sets the quantity box to
 * 1. It then reads settings from the "_IPBonLoad" postback control's attribute list: an order
 * number prefix at index 0, product and subject ids at 3 and 4, and type ids at 13 and 14. Those
 * ids decide whether the first-come row is shown and which products fill the product dropdown.
 * Controls are found by tag plus suffix, and each block runs only when its control exists.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using SolteVex.Site.Business;
using SolteVex.Site.Service;
using SolteVex.Site.Business.Navigate.Base;
using SolteVex.Site.Business.Navigate.Public;
using Product = SolteVex.Site.Service.Product;
using ProductCollection = SolteVex.Site.Business.Navigate.Public.ProductCollection;
using SolteVex.Web.UI.WebControls;

namespace SolteVex.Site.Control
{
    /// <summary>
    /// 初始化交友网站预约表单
    /// </summary>
    public class EIMS_C_2_Init : IControlRun
    {
        private Page _Page;

        public static IControlRun Create(Page page, int version, string nameTag)
        {
            return new EIMS_C_2_Init(page, version, nameTag);
        }

        private string _NameTag = string.Empty;

        protected EIMS_C_2_Init(Page page, int version, string nameTag)
        {
            this._Page = page;
            this._NameTag = nameTag;
        }

        public void Run()
        {
            int productId = -1;//请求的产品ID
            int proId = -1;//产品ID
            int subjectId = -1;//预约主题ID

            int proTitlaTypes = -1;//产品分类ID
            int proTitla = -1;//产品父分类

            #region 产品赋值

            if (_Page.Request["id"] != null)
            {
                try
                {
                    // A non-numeric id leaves productId at -1, and Create is still called with it.
                    // The fill block runs only when Create returns an object.
                    productId = Int32.Parse(_Page.Request["id"].ToString());
                }
                catch { productId = -1; }

                Product productModel = Product.Create(productId);
                if (productModel != null)
                {
                    if (_Page.Form.FindControl(_NameTag + "_types") != null)
                    {
                        Label lblTypes = (Label)_Page.Form.FindControl(_NameTag + "_types");//头像类型
                        lblTypes.Text = productModel.Name;
                    }
                    if (_Page.Form.FindControl(_NameTag + "_num") != null)
                    {
                        TextBox lblNum = (TextBox)_Page.Form.FindControl(_NameTag + "_num");//头像数量
                        lblNum.Text = "1";
                    }
                    if (_Page.Form.FindControl(_NameTag + "_Model") != null)
                    {
                        Label lblModel = (Label)_Page.Form.FindControl(_NameTag + "_Model");//头像规格
                        lblModel.Text = productModel.GetPropertyToString("Model").ToString();
                    }
                    if (_Page.Form.FindControl(_NameTag + "_Price") != null)
                    {
                        Label lblPrice = (Label)_Page.Form.FindControl(_NameTag + "_Price");//头像价格
                        lblPrice.Text = productModel.Price.ToString();
                    }
                    ProductType proTypeModel = ProductType.Create(productModel.TypeId);
                    if (proTypeModel != null && _Page.Form.FindControl(_NameTag + "_TypeName") != null)
                    {
                        Label lblProTypeName = (Label)_Page.Form.FindControl(_NameTag + "_TypeName");//头像类型
                        lblProTypeName.Text = proTypeModel.Name.ToString();
                    }
                }
            }

            #endregion

            CyteNex_IsPostBack wcIPBonLoad = (CyteNex_IsPostBack)_Page.Form.FindControl(_NameTag + "_IPBonLoad");
            ArrayList al = wcIPBonLoad.AttributeList;

            #region 订单编号

            if (_Page.Form.FindControl(_NameTag + "_ordernum") != null)
            {
                AttributeItem order = (AttributeItem)al[0];
                TextBox txtOrderNum = (TextBox)_Page.Form.FindControl(_NameTag + "_ordernum");
                // The order number is the configured prefix, a dash, and a 14-digit timestamp to
                // the second. For example, prefix "A" gives "A-" followed by the current time in
                // yyyyMMddHHmmss form.
                txtOrderNum.Text = order.Value.ToString() + "-" + DateTime.Now.ToString("yyyyMMddHHmmss");

                AttributeItem product = (AttributeItem)al[3];
                // Non-numeric values parse to -1. All four ids are read only inside this block, so
                // they stay -1 when the "_ordernum" control is absent, and the dropdown block
                // below then returns early.
                proId = PublicFunction.ParseToInt(product.Value.ToString(), -1);

                AttributeItem subject = (AttributeItem)al[4];
                subjectId = PublicFunction.ParseToInt(subject.Value.ToString(), -1);

                AttributeItem proTypeX = (AttributeItem)al[13];
                proTitlaTypes = PublicFunction.ParseToInt(proTypeX.Value.ToString(), -1);

                AttributeItem proTypeP = (AttributeItem)al[14];
                proTitla = PublicFunction.ParseToInt(proTypeP.Value.ToString(), -1);

            }

            #endregion

            #region 抢购 先到先得

            if (_Page.Form.FindControl(_NameTag + "_CHK") != null)//先到先得产品
            {
                bool ischk = false;
                HtmlTableRow _CHK = _Page.Form.FindControl(_NameTag + "_CHK") as HtmlTableRow;
                // Both timing attributes are set to "0" first, so they exist even when no list row
                // is found or the query throws.
                _CHK.Attributes.Add("iptime", "0");
                _CHK.Attributes.Add("usertime", "0");

                // The factory is closed on both the success path and the exception path.
                Shove.DatabaseFactory.Factory pfact = new Shove.DatabaseFactory.FactoryManager().factory;
                try
                {
                    // The lookup uses the product and subject ids read above. Only the first
                    // returned item's IsChk, IPTime and UserTime are used.
                    List<SolteVex.Site.Business.Navigate.Others.AdvisoryReceiveList> advXdList = SolteVex.Site.Business.Navigate.Others.AdvisoryReceiveList.Create(proId, subjectId);
                    if (advXdList != null && advXdList.Count > 0)
                    {
                        ischk = PublicFunction.ParseToBool(advXdList[0].IsChk.ToString(), false);
                        _CHK.Attributes.Add("iptime", PublicFunction.ParseToInt(advXdList[0].IPTime.ToString(), 0).ToString());
                        _CHK.Attributes.Add("usertime", PublicFunction.ParseToInt(advXdList[0].UserTime.ToString(), 0).ToString());
                    }

                    // The row is shown with check="1" only when the first item's flag parses as
                    // true. An empty list or a false flag hides it and sets check="0".
                    if (ischk)//显示
                    {
                        _CHK.Visible = true;
                        _CHK.Attributes.Add("check", "1");
                    }
                    else//隐藏
                    {
                        _CHK.Visible = false;
                        _CHK.Attributes.Add("check", "0");
                    }

                    pfact.Close();
                }
                catch (Exception e)
                {
                    pfact.Close();

                    //写日志
                    SitePublicFunction.SysError(e);
                }

            }

            #endregion

            //初始日期
            if (_Page.Form.FindControl(_NameTag + "_jdate") != null)
            {
                CyteNex_TextBox wchotel = (CyteNex_TextBox)_Page.Form.FindControl(_NameTag + "_jdate");
                // Pre-fills the date box with the current time as yyyy-MM-dd HH:mm:ss.
                wchotel.Text = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            }

            //产品名称
            if (_Page.Form.FindControl(_NameTag + "_DdlProTitle") != null)
            {
                DropDownList ddlProTitle = _Page.Form.FindControl(_NameTag + "_DdlProTitle") as DropDownList;
                ddlProTitle.Items.Clear();
                List<IDataContent> pList = null;//查询集合  
                string wherestr = "";

                // This returns from Run itself. Items were already cleared, so the dropdown stays
                // empty, without even the placeholder item.
                if (proTitlaTypes == -1) { return; }

                // With no parent category, the filter uses the type ids that Navigate gives for
                // the category. Otherwise it matches types whose ParentIDList contains the parent
                // id between commas, or the parent itself. For example, parent 5 matches "%,5,%"
                // or Id=5.
                if (proTitla == -1)
                {
                    wherestr = " TypeId in (" + Navigate.Create(proTitlaTypes).AllTypeIDS + ")";
                }
                else
                {
                    wherestr = " TypeId in (select Id from T_ProductTypes where ParentIDList like '%," + proTitla + ",%' or Id=" + proTitla + ")";
                }

                // Each returned item becomes a list entry with its Name property as text and its
                // ID as value.
                pList = ProductCollection.Create().ChildrensByObject(wherestr, "", 0, 0);
                if (pList != null && pList.Count > 0)
                {
                    foreach (IDataContent idc in pList)
                    {
                        ddlProTitle.Items.Add(new ListItem(idc.GetPropertyToString("Name"), idc.ID.ToString()));
                    }
                }
                // A placeholder with value "0" is inserted at the top and selected, so nothing is
                // chosen by default.
                ddlProTitle.Items.Insert(0, new ListItem("请选择产品名称", "0"));
                ddlProTitle.SelectedIndex = 0;
            }


        }
    }
}
