/*
 * Admin page for shopping cart settings, split into three groups that are saved independently:
 * general rules, customer notifications and order settings. BindData fills every control from
 * Option on the first request only. Each button handler builds a dictionary from OptionID keys to
 * string values for its own group only, and hands it to Option.Update in one call. On failure it
 * alerts the returned error and stops; on success it alerts 保存成功 with the page's own URL. Saving
 * one group never writes the options of another.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Shove.Database;
using Shove;
using static Shove._Convert;
using Shove._Security;
using SolteVex.Site.Business;
using static SolteVex.Site.Business.SiteBackGroundLogic;
using SolteVex.Site.Service;

public class Admin_ShoppingCartSet1 : AdminBasePage
{
    #region 页面控件
    protected MenuNav NaviMenu1;
    protected CheckBox general_releproduct;
    protected CheckBox general_noproduct;
    protected CheckBox general_nopayMaxMoney;
    protected TextBox general_maxMoney;
    protected CheckBox general_autoconfirm;
    protected TextBox general_autoday;
    protected CheckBox general_selecarriageself;
    protected CheckBox general_selectSelfDispatchTime;
    protected CheckBox general_selectSelfInvoiceMessage;
    protected CheckBox general_inventoryAlert;
    protected TextBox general_inventoryNumber;
    protected Button btnOftenRuleSubmit;
    protected CheckBox userlogin_sendmsg;
    protected CheckBox userlogin_sendemail;
    protected CheckBox message_sendmsg;
    protected CheckBox message_sendemail;
    protected Button btnCommumicationSubmit;
    protected CheckBox order_openTime;
    protected TextBox order_normalTime;
    protected HtmlGenericControl order_liOpenTime;
    protected Button btnOrderSubmit;
    protected HtmlGenericControl content;
    protected HiddenField hid_discount;
    protected HiddenField hid_priceField;
    protected HtmlForm form1;
    #endregion

    #region 浏览器对象

    /// <summary>
    /// 声明一个Profile对象。
    /// </summary>
    protected new System.Web.Profile.DefaultProfile Profile
    {
        get { return (System.Web.Profile.DefaultProfile)this.Context.Profile; }
    }

    /// <summary>
    /// 声明一个Application对象。
    /// </summary>
    protected new System.Web.HttpApplication ApplicationInstance
    {
        get { return this.Context.ApplicationInstance; }
    }

    #endregion

    #region 页面加载时执行函数
    /// <summary>
    /// 页面加载时执行函数。
    /// </summary>
    /// <param name="sender">引发事件的对象</param>
    /// <param name="e">事件参数</param>
    protected void Page_Load(object sender, EventArgs e)
    {
        // Loading only on the first request keeps the posted checkbox and text values intact for
        // the button handlers, which run after Page_Load.
        if (!IsPostBack)
        {            
            //绑定数据
            BindData();
        }
    }
    #endregion

    #region 数据绑定
    /// <summary>
    /// 数据绑定
    /// </summary>
    private void BindData()
    {
        #region 常规设置
        // Reads use numeric keys while the handlers write through OptionID members; each pair must
        // name the same key, or a saved value will not reappear on the next load.
        general_releproduct.Checked = Option.GetBoolean(11002);
        general_noproduct.Checked = Option.GetBoolean(11003);
        general_nopayMaxMoney.Checked = Option.GetBoolean(11004);
        // Text settings are shown as stored, with no numeric parsing on either load or save.
        general_maxMoney.Text = Option.GetString(11012);
        general_autoconfirm.Checked = Option.GetBoolean(11005);
        general_autoday.Text = Option.GetString(11013);
        general_selecarriageself.Checked = Option.GetBoolean(11006);
        general_selectSelfDispatchTime.Checked = Option.GetBoolean(11173);
        general_selectSelfInvoiceMessage.Checked = Option.GetBoolean(11174);
        general_inventoryAlert.Checked = Option.GetBoolean(11178);
        general_inventoryNumber.Text = Option.GetString(11165);
        #endregion

        #region 客户通知
        userlogin_sendmsg.Checked = Option.GetBoolean(11084);
        userlogin_sendemail.Checked = Option.GetBoolean(11085);
        message_sendmsg.Checked = Option.GetBoolean(11007);
        message_sendemail.Checked = Option.GetBoolean(11008);
        #endregion

        #region 订单设置
        order_openTime.Checked = Option.GetBoolean(11060);
        // The normal time is filled only while open time is on; otherwise the box keeps its markup
        // text.
        if (Option.GetBoolean(11060))
        {
            order_normalTime.Text = Option.GetString(11061);
        }
        #endregion
    }
    #endregion

    #region 常规设置
    /// <summary>
    /// 常规设置事件
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void btnOftenRule_Click(object sender, EventArgs e)
    {
        Dictionary<int, string> oMedifyOptionID = new Dictionary<int, string>();
        // Checked.ToString() stores booleans as "True" or "False".
        oMedifyOptionID.Add((int)OptionID.general_releproduct, general_releproduct.Checked.ToString());
        oMedifyOptionID.Add((int)OptionID.general_noproduct, general_noproduct.Checked.ToString());
        oMedifyOptionID.Add((int)OptionID.general_nopayMaxMoney, general_nopayMaxMoney.Checked.ToString());
        // The text is passed exactly as typed; this handler does not check that it is a number.
        oMedifyOptionID.Add((int)OptionID.general_maxMoney, general_maxMoney.Text);
        oMedifyOptionID.Add((int)OptionID.general_autoconfirm, general_autoconfirm.Checked.ToString());
        oMedifyOptionID.Add((int)OptionID.general_autoday, general_autoday.Text);
        oMedifyOptionID.Add((int)OptionID.general_selecarriageself, general_selecarriageself.Checked.ToString());
        oMedifyOptionID.Add((int)OptionID.general_selectSelfDispatchTime, general_selectSelfDispatchTime.Checked.ToString());
        oMedifyOptionID.Add((int)OptionID.general_selectSelfInvoiceMessage, general_selectSelfInvoiceMessage.Checked.ToString());
        // The inventory alert flag and its threshold are saved together, like the max money and
        // auto-confirm day pairs above.
        oMedifyOptionID.Add((int)OptionID.general_inventoryAlert, general_inventoryAlert.Checked.ToString());
        oMedifyOptionID.Add((int)OptionID.general_inventoryNumber, general_inventoryNumber.Text);

        string sErrorMessage = string.Empty;
        // On failure nothing is reloaded: the alert shows Option.Update's message and the form
        // keeps the posted values.
        if (!Option.Update(oMedifyOptionID, out sErrorMessage))
        {
            SitePublicFunction.Alert(this.Page, sErrorMessage);
            return;
        }

        // Reached only when Update succeeds; the current URL is handed to Alert together with the
        // success text.
        SitePublicFunction.Alert(this.Page, "保存成功", this.Page.Request.Url.ToString());
    }
    #endregion

    #region 客户通知设置
    /// <summary>
    /// Saves only the four notification flags, two for userlogin and two for message.
    /// </summary>
    protected void btnCommumication_Click(object sender, EventArgs e)
    {
        Dictionary<int, string> oMedifyOptionID = new Dictionary<int, string>();
        oMedifyOptionID.Add((int)OptionID.userlogin_sendmsg, userlogin_sendmsg.Checked.ToString());
        oMedifyOptionID.Add((int)OptionID.userlogin_sendemail, userlogin_sendemail.Checked.ToString());
        oMedifyOptionID.Add((int)OptionID.message_sendmsg, message_sendmsg.Checked.ToString());
        oMedifyOptionID.Add((int)OptionID.message_sendemail, message_sendemail.Checked.ToString());
        string sErrorMessage = string.Empty;
        if (!Option.Update(oMedifyOptionID, out sErrorMessage))
        {
            SitePublicFunction.Alert(this.Page, sErrorMessage);
            return;
        }
        SitePublicFunction.Alert(this.Page, "保存成功", this.Page.Request.Url.ToString());
    }
    #endregion      

    #region 订单设置
    protected void btnOrder_Click(object sender, EventArgs e)
    {
        Dictionary<int, string> oMedifyOptionID = new Dictionary<int, string>();
        oMedifyOptionID.Add((int)OptionID.order_openTime, this.order_openTime.Checked.ToString());
        // With open time unchecked the normal time is not written, so its stored value stays
        // unchanged; BindData then skips filling it because the flag is off.
        if (this.order_openTime.Checked)
        {
            oMedifyOptionID.Add((int)OptionID.order_normalTime, this.order_normalTime.Text.ToString());
        }

        string sErrorMessage = string.Empty;
        if (!Option.Update(oMedifyOptionID, out sErrorMessage))
        {
            SitePublicFunction.Alert(this.Page, sErrorMessage);
            return;
        }

        SitePublicFunction.Alert(this.Page, "保存成功", this.Page.Request.Url.ToString());
    }

    #endregion

};
