/*
 * Edits the per-category settings of a news or product category opened in a dialog; id gives the
 * category and nid its navigation entry. On the first load, BindData resolves the entry and
 * category, hides the sections ruled out by the data type or by cloud service switches, and fills
 * the controls and hidden fields from the category's properties. bt_Submit_Click validates the
 * form, resolves the same entry and category again, and writes the visible settings back. It then
 * updates the category, may remove property rows of the category and its descendants, saves
 * member-group discounts through SaveDiscount, refreshes the caches and closes the dialog. The two
 * CheckedChanged handlers keep each reply checkbox disabled while its parent option is off.
 */
using System;
using System.Collections.Generic;
using System.Web.UI.WebControls;
using SolteVex.Site.Business.Navigate.AdminRule;
using SolteVex.Site.Business.Navigate.Public;
using SolteVex.Site.Business.Navigate.Base;
using System.Text;
using SolteVex.Site.Service;
using System.Web.UI;
using static SolteVex.Site.Business.SitePublicEnum;
using DataType = SolteVex.Site.Business.SitePublicEnum.NavigateDataType;
using SolteVex.Ajax.Admin;
using Shove;
using SolteVex.Site.Business;
using System.Web.UI.HtmlControls;
using SolteVex.Site.Cache;

public class Admin_Edit_Productconfig : AdminBasePage
{
    /// <summary>
    /// These hold request-derived state. Each request gets a new page instance, so BindData and
    /// bt_Submit_Click each parse them again from the query values.
    /// </summary>
    int naviType = -1;
    int naviId = -1;
    long id = -1;
    protected RadioButtonList rbtIsMitOrder;
    protected HtmlGenericControl divMitOrder;
    protected CheckBox cbOpenComment;
    protected CheckBox cbCommentManager;
    protected HtmlGenericControl divComment;
    protected CheckBox cbOpenEncryption;
    protected HtmlInputText PwdEncryption;
    protected HtmlGenericControl setEncryption;
    protected HtmlGenericControl divEncryption;
    protected CheckBox openContentCheck;
    protected DropDownList choosePage;
    protected HtmlGenericControl divContentCheck;
    protected CheckBox opendiscount;
    protected HtmlInputButton discountconfig;
    protected CheckBox disoveralready;
    protected HtmlGenericControl discountset;
    protected CheckBox openTypeShow;
    protected TextBox typeShowLevel;
    protected TextBox nameShowLevel;
    protected TextBox tyePropertyLabel;
    protected HtmlGenericControl showContent;
    protected HtmlGenericControl typeShow;
    protected CheckBox cbOpenAdvisory;
    protected CheckBox cbReplyAdvisory;
    protected HtmlGenericControl divAdvisory;
    protected TextBox tbPay1;
    protected TextBox tbPay2;
    protected TextBox tbPay3;
    protected HtmlGenericControl divPayPercent;
    protected Label lbTypeName;
    protected DropDownList userRankList;
    protected TextBox tbDiscount;
    protected HtmlInputButton btnInsert;
    protected HtmlTableRow trDiscount;
    protected HtmlTable tableDiscount;
    protected HtmlGenericControl divPayDiscount;
    protected DropDownList dropAttribute;
    protected HtmlInputButton btnAttribut;
    protected HtmlTableRow trAttribut;
    protected HtmlTable tableAttribut;
    protected HtmlGenericControl divSecondaryAttributeSet;
    protected DropDownList dropScreening;
    protected HtmlInputButton btnScreening;
    protected HtmlTableRow tr1;
    protected HtmlTable tabScreening;
    protected HtmlGenericControl screeningListSet;
    protected CheckBox chkIntegralConfig;
    protected TextBox txtMaxMoney;
    protected CheckBox chkSingle;
    protected HtmlGenericControl ContentMaxMoney;
    protected HtmlGenericControl divIntegralToMoney;
    protected CheckBox chkProductRemark;
    protected HtmlGenericControl divProductRemark;
    protected Button bt_Submit;
    protected HiddenField hiddDiscount;
    protected HiddenField hiddProperty;
    protected HiddenField hiddScreening;
    protected HiddenField hiddPropertyIsDelete;
    protected HiddenField hiddScreeningIsDelete;
    protected System.Web.UI.HtmlControls.HtmlForm form1;
    /// <summary> 页面初始化方法 </summary>
    protected void Page_Load(object sender, System.EventArgs e)
    {
        if (!IsPostBack)
        {
            BindData();
        }
    }

    /// <summary> 数据绑定方法 </summary>
    private void BindData()
    {
        // Both the category id and the navigation id are required; a missing or empty one closes
        // the dialog with an error before anything is loaded.
        if (Request["id"] == null || Request["id"] == "" || Request["nid"] == null || Request["nid"] == "")
        {
            EIMS3_BPublicFunction.CloseDialog("数据参数错误!", false);
            return;
        }
        naviId = Shove._Convert.StrToInt(Request["nid"], -1);
        SolteVex.Site.Business.Navigate.Public.Navigate navifunc = SolteVex.Site.Business.Navigate.Public.Navigate.Create(naviId);

        // The navigation entry's data type decides which sections show below and which properties
        // are read and saved.
        naviType = navifunc.DataTypeId;

        id = Shove._Convert.StrToLong(Request["id"], -1);
        // News categories hide the product sections, and product categories show theirs (only
        // T_ProductTypes has their columns). Any other data type closes the dialog.
        if (naviType == (int)DataType.News)
        {
            divMitOrder.Visible = false;
            divEncryption.Visible = false;
            discountset.Visible = false;
            divAdvisory.Visible = false;
            divPayPercent.Visible = false;
            divPayDiscount.Visible = false;
            divSecondaryAttributeSet.Visible = false;
            divIntegralToMoney.Visible = false;
            divProductRemark.Visible = false;
        }
        else if (naviType == (int)DataType.Product)
        {
            // Product categories switch these four sections on; the others keep their markup
            // visibility, and the checks below can still hide any of them.
            divMitOrder.Visible = true;
            divEncryption.Visible = true;
            discountset.Visible = true;
            divPayPercent.Visible = true;
        }
        else
        {
            EIMS3_BPublicFunction.CloseDialog("本页面功能只针对新闻和产品类别进行设置", false);
            return;
        }

        // On an EShop site the integral-to-money and product remark sections stay hidden, even for
        // product categories.
        if (SitePublicValue.SiteInfo.IsEBusiness == (int)IsEBusiness.EShop)
        {
            divIntegralToMoney.Visible = false;
            divProductRemark.Visible = false;
        }

        // Each cloud service switch that is off hides its section and overrides the visibility set
        // above. bt_Submit_Click later reads several of these Visible values to decide what to
        // save.
        if (!DataListFunction.CloudService.IsOpenOrders)
        {
            divMitOrder.Visible = false;
        }

        if (!DataListFunction.CloudService.IsOpenComments)
        {
            divComment.Visible = false;
        }
        if (!DataListFunction.CloudService.IsOpenPWSView)
        {
            divEncryption.Visible = false;
        }
        if (!DataListFunction.CloudService.IsOpenContentCheck)
        {
            divContentCheck.Visible = false;
        }
        if (!DataListFunction.CloudService.IsOpenProductDiscount)
        {
            discountset.Visible = false;
        }
        if (!DataListFunction.CloudService.IsOpenAdvisory)
        {
            divAdvisory.Visible = false;
        }
        if (!DataListFunction.CloudService.IsOpenInstalment)
        {
            divPayPercent.Visible = false;
        }
        if (!DataListFunction.CloudService.IsOpenPGDiscount)
        {
            divPayDiscount.Visible = false;
        }
        // Without a category table there is nothing to edit, so the error goes to SysError and
        // binding stops with the dialog still open.
        if (string.IsNullOrEmpty(navifunc.TypeTable))
        {
            SolteVex.Site.Business.SitePublicFunction.SysError(new Exception("当前功能无存在类别表"));
            return;
        }

        string erroInfo = string.Empty;
        // Fills the member-group list used to add discount rows; an empty result leaves the list
        // as the markup has it.
        List<UserGroup> ugList = SolteVex.Site.Service.UserGroupCollection.Create().ChildrensByObject(string.Empty, string.Empty, 0, 0, out erroInfo);
        if (ugList.Count > 0)
        {
            EIMS3_BPublicFunction.DropDownAddSubType(userRankList, ugList, -1, 0, "Id", "Name");
        }

        // Top-level (ParentId=-1) property keys of type 1 feed the sale attribute list, and those
        // of type 2 feed the screening list below.
        List<ProductPropertyKey> keyList = ProductPropertyKey.QueryByObject("Type=1 and ParentId=-1", string.Empty, 0, 0, out erroInfo);//销售属性
        if (keyList.Count > 0)
        {
            EIMS3_BPublicFunction.DropDownAddSubType(dropAttribute, keyList, -1, 0, "Id", "Name");
        }

        keyList = ProductPropertyKey.QueryByObject("Type=2 and ParentId=-1", string.Empty, 0, 0, out erroInfo);//筛选属性
        if (keyList.Count > 0)
        {
            EIMS3_BPublicFunction.DropDownAddSubType(dropScreening, keyList, -1, 0, "Id", "Name");
        }

        // A negative ID on the created object means no category matched, and the dialog closes.
        IDataType type = navifunc.CreateType(id);
        if (type.ID < 0)
        {
            EIMS3_BPublicFunction.CloseDialog("未知的类别", false);
            return;
        }

        if (naviType == (int)DataType.Product)
        {
            cbOpenEncryption.Checked = Shove._Convert.StrToBool(type.GetPropertyToString("isEncryption").ToString(), false);
            PwdEncryption.Value = type.GetPropertyToString("setEncryption").ToString();

            // With discounts on, the config button and the cover option are shown and enabled, and
            // the cover option loads its stored value. With discounts off, the cover option is
            // pre-checked.
            if (Shove._Convert.StrToBool(type.GetPropertyToString("isOpenDiscount").ToString().ToLower(), false))
            {
                opendiscount.Checked = true;
                discountconfig.Style.Add("display", "");
                discountconfig.Disabled = false;
                disoveralready.Style.Add("display", "");
                disoveralready.Checked = Shove._Convert.StrToBool(type.GetPropertyToString("CoverContentDis").ToString(), false);
            }
            else
            {
                opendiscount.Checked = false;
                disoveralready.Checked = true;
            }

            if (DataListFunction.CloudService.IsOpenInstalment)
            {
                // PayInstalment holds up to three comma-separated fractions, shown here as
                // percents. For example, "0.5,0.25" fills 50 and 25 and leaves the third box
                // empty, and an unparsable part shows 0.
                string[] tmpa = type.GetPropertyToString("PayInstalment").ToString().Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                tbPay1.Text = tmpa.Length > 0 ? ((Shove._Convert.StrToDouble(tmpa[0], 0) * 100).ToString()) : string.Empty;
                tbPay2.Text = tmpa.Length > 1 ? ((Shove._Convert.StrToDouble(tmpa[1], 0) * 100).ToString()) : string.Empty;
                tbPay3.Text = tmpa.Length > 2 ? ((Shove._Convert.StrToDouble(tmpa[2], 0) * 100).ToString()) : string.Empty;
            }

            // Only a stored value from 1 to 99 turns the integral option on and shows its inputs.
            // A value of 0, 100 or anything unparsable leaves them as the markup sets them.
            if (0 < Shove._Convert.StrToInt(type.GetPropertyToString("MaxIntegralToMoney").ToString(), 0) && Shove._Convert.StrToInt(type.GetPropertyToString("MaxIntegralToMoney").ToString(), 0) < 100)//产品积分转余额的默认设置为0~100之间的数字
            {
                chkIntegralConfig.Checked = true;
                txtMaxMoney.Text = type.GetPropertyToString("MaxIntegralToMoney").ToString();
                ContentMaxMoney.Style.Add("display", "");
                chkSingle.Style.Add("display", "");
            }
            chkProductRemark.Checked = Shove._Convert.StrToBool(type.GetPropertyToString("IsContentShowDesc").ToString(), false);
        }
        // The reply checkbox keeps its stored value but is disabled while comments are off;
        // advisory replies below work the same way.
        cbOpenComment.Checked = Shove._Convert.StrToBool(type.GetPropertyToString("isAllowComments").ToString(), false);
        if (!cbOpenComment.Checked)
        {
            cbCommentManager.Enabled = false;
        }
        cbCommentManager.Checked = Shove._Convert.StrToBool(type.GetPropertyToString("isAllowReplyComments").ToString(), false);

        cbOpenAdvisory.Checked = Shove._Convert.StrToBool(type.GetPropertyToString("IsAllowAdvisory").ToString(), false);

        if (!cbOpenAdvisory.Checked)
        {
            cbReplyAdvisory.Enabled = false;
        }

        cbReplyAdvisory.Checked = Shove._Convert.StrToBool(type.GetPropertyToString("IsAllowReplyAdvisory").ToString(), false);

        if (DataListFunction.CloudService.IsOpenContentCheck)
        {
            // Each user page is added with its key as text, and the one whose key matches
            // AuditBrowsePage, ignoring case, is selected. The counter starts at 1.
            // bt_Submit_Click treats SelectedIndex 0 as no page chosen and saves
            // SelectedItem.Text, the key, back to AuditBrowsePage.
            Dictionary<string, string> userpage = EIMS3_BPublicFunction.GetUserCreatePage();
            int ipageIndex = 1;
            string openPage = type.GetPropertyToString("AuditBrowsePage").ToString().ToLower();
            foreach (KeyValuePair<string, string> item in userpage)
            {
                choosePage.Items.Add(new ListItem(item.Key, item.Value));
                if (item.Key.ToLower() == openPage)
                {
                    choosePage.SelectedIndex = ipageIndex;
                }
                ipageIndex++;
            }
            openContentCheck.Checked = Shove._Convert.StrToBool(type.GetPropertyToString("isOpenChecked").ToString(), false);
        }

        #region 类别显示设置
        // Both branches hide typeShow. The final check is skipped only for a top-level product
        // category (ParentId -1 or unparsable). Otherwise, if all six listed sections are hidden,
        // the dialog closes because nothing is left to set.
        if (naviType == (int)DataType.Product && Shove._Convert.StrToInt(type.GetPropertyToString("ParentId").ToString(), -1) == -1)
        {
            typeShow.Visible = false;
        }
        else
        {
            typeShow.Visible = false;
            if (divMitOrder.Visible == false && divComment.Visible == false && divEncryption.Visible == false
                && divContentCheck.Visible == false && divAdvisory.Visible == false && discountset.Visible == false)
            {
                EIMS3_BPublicFunction.CloseDialog(this, "当前没有可用的设置项!", false);
                return;
            }
        }
        #endregion

        #region 显示所有直接父级

        // Builds a breadcrumb from ParentIDList, a comma-separated list of ancestor ids. The
        // ancestors' names come first, each followed by a slash, and the category's own name comes
        // last, e.g. "Parent/Child/Current".
        string[] parentList = type.GetPropertyToString("ParentIDList").ToString().Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
        if (parentList.Length > 0)
        {
            string orderby = "";
            // The order expression depends on the provider. Under mysql, rows sort by where ",Id,"
            // sits in ",list,"; with list 3,7, Id 3 gives 1 and Id 7 gives 3. Under sqlite and
            // mssql, rows sort by the list string with the row's ",Id," replaced by "0".
            if (SitePublicValue.DataProvider == "sqlite")
            {
                orderby = " replace(',"
                         + string.Join(",", parentList)
                         + ",',',' || Id || ',','0')";
            }
            else if (SitePublicValue.DataProvider == "mysql")
            {

                orderby = " locate(concat(',',Id,','),',"
                         + string.Join(",", parentList)
                         + ",')";
            }
            else if (SitePublicValue.DataProvider == "mssql")
            {
                orderby = " replace(',"
                         + string.Join(",", parentList)
                         + ",',','+cast(Id as varchar(20))+',','0')";
            }

            // Loads only the categories whose ids appear in the list, in the order built above.
            List<IDataType> typeList = navifunc.TypeCollection.ChildrensByObject("Id in (" + string.Join(",", parentList) + ")", orderby, 0, 0);

            foreach (IDataType tyleObj in typeList)
            {
                lbTypeName.Text += tyleObj.GetPropertyToString("Name").ToString() + "/";
            }
        }
        lbTypeName.Text += type.GetPropertyToString("Name").ToString();
        #endregion
        #region 显示折扣信息

        string newUpList = string.Empty;
        {
            string erroinfo = string.Empty;
            // The rows of GroupDisParentId when it is set, else the category's own (SaveDiscount's
            // TypeId), as DiscountConfig reads DiscountParentId; only the member-group way.
            long groupDisParentId = Shove._Convert.StrToLong(type.GetPropertyToString("GroupDisParentId").ToString(), -1);
            List<ProductDiscount> upList = ProductDiscountCollection.Create().ChildrensByObject("TypeId =" + (groupDisParentId > 0 ? groupDisParentId : id) + " and DiscountWay=" + (int)ProductDiscountWay.Percent, string.Empty, 0, 0, out erroinfo);
            if (upList.Count > 0)
            {

                foreach (ProductDiscount pu in upList)
                {
                    // hiddDiscount carries one "Id,UserGroupId,Discount|" entry per row, e.g.
                    // "5,2,0.9|", which is the format SaveDiscount parses back on submit.
                    newUpList += pu.GetPropertyToString("Id").ToString() + ",";
                    newUpList += pu.GetPropertyToString("UserGroupId").ToString() + ",";
                    newUpList += pu.GetPropertyToString("Discount").ToString() + "|";
                }
            }
            hiddDiscount.Value = newUpList;
        }

        #endregion
        #region 属性设置
        // Sale and screening property ids are read only for categories stored in the product type
        // table; for others the hidden fields stay empty.
        if (navifunc.TypeTableId == SolteVex.Site.Service.ProductType.TableID)
        {
            hiddProperty.Value = type.GetPropertyToString("SalePropertyIDS").ToString();
            hiddScreening.Value = type.GetPropertyToString("SearchPropertyIDS").ToString();
        }
        #endregion
    }

    protected void bt_Submit_Click(object sender, EventArgs e)
    {
        #region 合法性验证
        // Content check needs a chosen page, since index 0 is taken as none.
        if (DataListFunction.CloudService.IsOpenContentCheck && openContentCheck.Checked && choosePage.SelectedIndex <= 0)
        {
            EIMS3_BPublicFunction.Alert(this.Page, "请选择审核浏览页面");
            return;
        }
        // Payment parts must be filled in order: a positive third needs a positive first and
        // second, and a positive second needs a positive first. Blank or unparsable boxes count as
        // 0.
        if (DataListFunction.CloudService.IsOpenInstalment)
        {
            if (Shove._Convert.StrToDouble(tbPay3.Text, 0) > 0)
            {
                if (Shove._Convert.StrToDouble(tbPay2.Text, 0) <= 0 || Shove._Convert.StrToDouble(tbPay1.Text, 0) <= 0)
                {
                    EIMS3_BPublicFunction.Alert(this.Page, "第三次之前的付款比例不能为空");
                    return;
                }
            }
            if (Shove._Convert.StrToDouble(tbPay2.Text, 0) > 0)
            {
                if (Shove._Convert.StrToDouble(tbPay1.Text, 0) <= 0)
                {
                    EIMS3_BPublicFunction.Alert(this.Page, "第一次的付款比例不能为空");
                    return;
                }
            }
        }
        #endregion

        // Resolves the navigation entry and category again from the query, because the fields set
        // in BindData do not carry over into this postback.
        naviId = Shove._Convert.StrToInt(Request["nid"], -1);
        SolteVex.Site.Business.Navigate.Public.Navigate navifunc = SolteVex.Site.Business.Navigate.Public.Navigate.Create(naviId);
        naviType = navifunc.DataTypeId;

        id = Shove._Convert.StrToLong(Request["id"], -1);

        IDataType type = navifunc.CreateType(id);
        // A hidden comment section saves both options as off rather than keeping their stored
        // values.
        if (divComment.Visible)
        {
            type.SetProperty("IsAllowComments", cbOpenComment.Checked);
            type.SetProperty("IsAllowReplyComments", cbCommentManager.Checked);
        }
        else
        {
            type.SetProperty("IsAllowComments", false);
            type.SetProperty("IsAllowReplyComments", false);
        }

        // Without content check, both the flag and the page are cleared.
        if (DataListFunction.CloudService.IsOpenContentCheck && openContentCheck.Checked)
        {
            type.SetProperty("IsOpenChecked", true);
            type.SetProperty("AuditBrowsePage", choosePage.SelectedItem.Text);
        }
        else
        {
            type.SetProperty("IsOpenChecked", false);
            type.SetProperty("AuditBrowsePage", string.Empty);
        }
        string erroInfo = string.Empty;

        // A news category saves only the comment and content-check settings above.
        if (naviType == (int)DataType.News)
        {
            if (!type.Update(out erroInfo))
            {
                return;
            }
        }
        else if (naviType == (int)DataType.Product)
        {

            // When encryption is hidden, only the flag is cleared and the stored password is left
            // as it is.
            if (divEncryption.Visible)
            {
                type.SetProperty("IsEncryption", cbOpenEncryption.Checked);
                type.SetProperty("SetEncryption", PwdEncryption.Value);
            }
            else
            {
                type.SetProperty("isEncryption", false);
            }
            // Advisory options are saved only while their checkboxes report visible; otherwise
            // they are stored as off.
            if (cbOpenAdvisory.Visible)
            {
                type.SetProperty("IsAllowAdvisory", cbOpenAdvisory.Checked);
            }
            else
            {
                type.SetProperty("IsAllowAdvisory", false);
            }
            if (cbReplyAdvisory.Visible)
            {
                type.SetProperty("IsAllowReplyAdvisory", cbReplyAdvisory.Checked);
            }
            else
            {
                type.SetProperty("IsAllowReplyAdvisory", false);
            }

            if (chkProductRemark.Visible)
            {
                type.SetProperty("IsContentShowDesc", chkProductRemark.Checked);
            }
            else
            {
                type.SetProperty("IsContentShowDesc", false);
            }

            // Percent boxes are turned back into fractions and joined with commas; for example, 50
            // and 25 with an empty third give "0.5,0.25".
            string utils = string.Empty;
            //分期付款 IsOpenInstalment
            if (DataListFunction.CloudService.IsOpenInstalment)
            {
                utils += (string.IsNullOrEmpty(tbPay1.Text) ? string.Empty : (Shove._Convert.StrToDouble(tbPay1.Text, 0) / 100).ToString());
                utils += (string.IsNullOrEmpty(tbPay2.Text) ? string.Empty : "," + (Shove._Convert.StrToDouble(tbPay2.Text, 0) / 100).ToString());
                utils += (string.IsNullOrEmpty(tbPay3.Text) ? string.Empty : "," + (Shove._Convert.StrToDouble(tbPay3.Text, 0) / 100).ToString());
                type.SetProperty("PayInstalment", utils);
            }

            // This check returns before Update, so none of the settings made above are stored.
            if (!String.IsNullOrEmpty(hiddProperty.Value) && openTypeShow.Checked)
            {
                EIMS3_BPublicFunction.Alert(this.Page, "类别显示设置与产品销售属性设置不可同时设置！");
                return;
            }

            type.SetProperty("SalePropertyIDS", hiddProperty.Value);
            type.SetProperty("SearchPropertyIDS", hiddScreening.Value);


            // An update failure shows the error and stops before the discount, property and cache
            // steps.
            if (!type.Update(out erroInfo))
            {
                SitePublicFunction.Alert(this.Page, erroInfo);
                return;
            }
            // 开启优惠, 覆盖商品优惠 and 最大抵用货币 go through the category saver, after Update (which writes the loaded
            // ones); its integralConfig is written to IsContentShowDesc, the column the load shows in chkProductRemark.
            if (discountset.Visible && !new SiteBackGroundLogic.ProductDiscount().SaveTypeConfig(id, opendiscount.Checked, disoveralready.Checked, chkProductRemark.Checked, txtMaxMoney.Text, chkSingle.Checked, out erroInfo))
            {
                SitePublicFunction.Alert(this.Page, erroInfo);
                return;
            }

        }

        navifunc.CreateType(id);

        #region 右击页面操作
        try
        {
            // Collects the category id and the ids of all its descendants, e.g. "12,15,16", for
            // the TypeId in (...) filters below.
            StringBuilder oresult = new StringBuilder(id.ToString());
            foreach (IDataType dt in navifunc.CreateType(id).ChildrensWithSub(""))
            {
                oresult.Append("," + dt.ID);
            }

            // When the flag holds "true", the screening property rows of this category and its
            // subcategories are removed; the sale property flag below works the same way.
            if (hiddScreeningIsDelete.Value == "true")
            {
                ProductSearchProperty.RemoveByProduct("TypeId in (" + (oresult.ToString()) + ")", out erroInfo);
            }

            if (hiddPropertyIsDelete.Value == "true")
            {
                ProductSaleProperty.RemoveByProduct("TypeId in (" + (oresult.ToString()) + ")", out erroInfo);
            }
            // Only product categories carry group discounts. A failure here comes after the
            // category itself was already updated.
            if (naviType == (int)DataType.Product)
            {
                if (!SaveDiscount())
                {
                    EIMS3_BPublicFunction.Alert(this.Page, "保存失败");
                    return;
                }
            }

            // Both caches are refreshed after saving, so the pages pick up the new category
            // settings; the data cache too, whose category and products SaveTypeConfig wrote past.
            SolteVex.Site.Cache.CachePage.Refresh(TableType.PublicParameter);
            SolteVex.Site.Cache.CachePage.Refresh(TableType.Content);
            SolteVex.Site.Cache.CacheData.Clear();
            EIMS3_BPublicFunction.CloseDialog("保存成功", false);

        }
        catch
        {
            // Any exception in this block ends in a generic failure alert, and the dialog stays
            // open.
            EIMS3_BPublicFunction.Alert(this.Page, "保存失败,出现异常");
        }
        #endregion
    }

    /// <summary> 保存产品折扣信息 </summary>
    /// <returns> </returns>
    private bool SaveDiscount()
    {
        #region 保存会员组折扣信息

        // An empty value means no discount rows were listed, which counts as success.
        string ugList = hiddDiscount.Value;//ID,会员组ID,折扣

        if (string.IsNullOrEmpty(ugList))
        {
            return true;
        }
        string erroinfo = string.Empty;

        // New rows are tied through RelationType to the category given by the query id.
        long navId = Shove._Convert.StrToLong(Request["id"], -1);

        // Entries are split on '|' and fields on ','. Given "-1,3,0.8|7,-1,1|9,4,0.95", the first
        // entry adds a 0.8 discount for group 3, the second removes row 7, and the third updates
        // row 9 to group 4 at 0.95. A negative Id is tested first, so an entry with a negative Id
        // is added even when its group is negative.
        string[] oids = ugList.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
        UserGroupDiscountCollection UGDC = UserGroupDiscountCollection.Create();
        // The factory is closed with true on each failure path, and with false only after every
        // entry has been handled.
        SolteVex.Site.Service.Base.DBFactory DBF = SolteVex.Site.Service.Base.DBFactory.Create(true);
        for (int i = 0; i < oids.Length; i++)
        {
            string[] node = oids[i].Split(new char[] { ',' });
            //ID为负数时添加，会员组ID为负数时删除，否则修改
            if (Shove._Convert.StrToInt(node[0], 0) < 0)
            {
                UserGroupDiscount up = UserGroupDiscount.Create();
                up.DiscountType = DiscountType.ProductType;
                up.RelationType = navId;
                // An unparsable discount falls back to 1.
                up.Discount = Shove._Convert.StrToDouble(node[2], 1);
                up.DiscountWay = ProductDiscountWay.Percent;
                up.UserGroupId = Shove._Convert.StrToLong(node[1], -1);

                up = UGDC.Add(up, out erroinfo);
                if (up == null || up.ID < 1)
                {
                    DBF.CloseFactory(true);
                    return false;
                }
            }
            else if (Shove._Convert.StrToInt(node[1], 0) < 0)
            {
                if (!UGDC.Remove("Id=" + Shove._Convert.StrToLong(node[0], 0), out erroinfo))
                {
                    DBF.CloseFactory(true);
                    return false;
                }
            }
            else
            {
                UserGroupDiscount up = UserGroupDiscount.Create(Shove._Convert.StrToLong(node[0], 0));
                up.Discount = Shove._Convert.StrToDouble(node[2], 1);
                up.DiscountWay = ProductDiscountWay.Percent;
                up.UserGroupId = Shove._Convert.StrToLong(node[1], -1);
                if (!up.Update(out erroinfo))
                {
                    DBF.CloseFactory(true);
                    return false;
                }
            }
        }
        DBF.CloseFactory(false);
        #endregion
        return true;
    }

    protected void bt_Cancel_Click(object sender, EventArgs e)
    {
        // Tells the parent page's dialog to close without saving.
        Response.Write("<script type='text/javascript'>window.parent.JqueryDialog.Close();</script>");
    }

    /// <summary> 设置查看在线留言菜单可见性 </summary>
    /// <param name="sender"> </param>
    /// <param name="e"> </param>
    protected void cbOpenComment_CheckedChanged(object sender, EventArgs e)
    {
        // Unchecking comments also clears and disables the reply option; checking only re-enables
        // it and leaves it unchecked.
        if (cbOpenComment.Checked)
        {
            cbCommentManager.Enabled = true;
        }
        else
        {
            cbCommentManager.Checked = false;
            cbCommentManager.Enabled = false;
        }
    }

    /// <summary>
    /// Applies the same rule to advisory replies.
    /// </summary>
    protected void cbOpenAdvisory_CheckedChanged(object sender, EventArgs e)
    {
        if (cbOpenAdvisory.Checked)
        {
            cbReplyAdvisory.Enabled = true;
        }
        else
        {
            cbReplyAdvisory.Checked = false;
            cbReplyAdvisory.Enabled = false;
        }
    }
}
