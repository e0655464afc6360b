/*
 * Fills a profile-editing form with the logged-in user's current data. `Run` reads its settings by
 * position from the `_IsPostBack` control's attribute list and stops if the user is not logged in
 * or the `_DIV` container is missing. It then sets fixed fields (avatar, name, area, address, sex,
 * marital status, phones, interests) found by ids built from the name tag. Next, `InitData` walks
 * the `_DIV` container and fills each bindable control from the user property named by its
 * `BindField`. Finally it writes the email and mobile verification links. If `InitData` throws,
 * the error is logged and the links are not written.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using Shove._Web;
using System.Data.SqlClient;
using System.Collections;

using Shove;
using SolteVex.Web.UI.WebControls;
using SolteVex.Site.Service;
using SolteVex.Site.Business.Navigate.Others;
using SolteVex.Site.Business.Navigate.Base;
using SolteVex.Site.Business;

namespace SolteVex.Site.Control
{
    public class EIMS_C_63_Init : IControlRun
    {
        protected EIMS_C_63_Init(System.Web.UI.Page page, int version, string nameTag)
        {
            this._Page = page;
            this._NameTag = nameTag;
        }
        private System.Web.UI.Page _Page;

        public static IControlRun Create(System.Web.UI.Page page, int version, string nameTag)
        { 
            return new EIMS_C_63_Init(page,version,nameTag);
        }
        //控件唯一名,
        private string _NameTag = string.Empty;

        public void Run()
        {
            CyteNex_IsPostBack nstIsPostBack = (CyteNex_IsPostBack)this._Page.Form.FindControl(_NameTag + "_IsPostBack");
            if (nstIsPostBack == null)
            {
                // A missing settings control is logged as an error rather than alerted, and
                // nothing is filled.
                SitePublicFunction.RecordError(new Exception("出现错误,未能找到ID为\"" + _NameTag + "_IsPostBack\"的元素"));
                return;
            }

            // Positions read are 0, 1 and 5 to 9, so the list needs at least ten entries. Entries
            // 2 to 4 are not read.
            ArrayList aryIsPostBack = nstIsPostBack.AttributeList;
            AttributeItem itemValidFieldString = (AttributeItem)aryIsPostBack[0];
            AttributeItem itemErrorMessageString = (AttributeItem)aryIsPostBack[1];
            AttributeItem itemPopCtlUrl = (AttributeItem)aryIsPostBack[5];
            AttributeItem itemMsgEmailValidUrl = (AttributeItem)aryIsPostBack[6];
            AttributeItem itemNavigateId = (AttributeItem)aryIsPostBack[7];
            AttributeItem itemArriveId = (AttributeItem)aryIsPostBack[8];
            AttributeItem itemMobileValidUrl = (AttributeItem)aryIsPostBack[9];

            // Turns a null value into an empty string, so later concatenations never see null.
            string strValidFields = string.IsNullOrEmpty(itemValidFieldString.Value) ? string.Empty : itemValidFieldString.Value;
            string strErrorMessage = string.IsNullOrEmpty(itemErrorMessageString.Value) ? string.Empty : itemErrorMessageString.Value;
            string strPopCtlUrl = string.IsNullOrEmpty(itemPopCtlUrl.Value) ? string.Empty : itemPopCtlUrl.Value;
            string strEmailValidUrl = string.IsNullOrEmpty(itemMsgEmailValidUrl.Value) ? string.Empty : itemMsgEmailValidUrl.Value;
            string strMobileValidUrl = string.IsNullOrEmpty(itemMobileValidUrl.Value) ? string.Empty : itemMobileValidUrl.Value;
            
            // Empty and non-numeric values both give -1.
            int navigateId = string.IsNullOrEmpty(itemNavigateId.Value) ? -1 : Shove._Convert.StrToInt(itemNavigateId.Value, -1);
            int arriveId = string.IsNullOrEmpty(itemArriveId.Value) ? -1 :Shove._Convert.StrToInt(itemArriveId.Value, -1);

            User user = User.Current();

            if (!user.IsLogin)
            {
                // `strErrorMessage`, read from entry 1, is passed along with the fixed login
                // prompt.
                PublicFunction.Alert(this._Page, "还未登录或登录超时，请登录", strErrorMessage);
                return;
            }

            #region 初始化

            //初始login
            HtmlGenericControl loginDiv = (HtmlGenericControl)this._Page.Form.FindControl(_NameTag + "_DIV");
            // `_DIV` is required here because `InitData` uses it as the container for bound
            // controls. `loginDiv` is reused below for the section wrappers.
            if (loginDiv == null)
            {
                SitePublicFunction.Alert(_Page, "出现错误,未能找到ID为\"" + _NameTag + "_DIV\"的div元素");
                return;
            }


            //头像
            if (!string.IsNullOrEmpty(user.Image))
            {
                HtmlImage headImg = (HtmlImage)this._Page.Form.FindControl(_NameTag + "_Head_Img");
                if (headImg != null)
                {
                    headImg.Src = "/Private/User/" + user.Image;
                }
            }


            //初始有效性验证标记
            if (this._Page.Form.FindControl(_NameTag + "_ValidFields") != null)
            {
                // The configured field list from entry 0 is copied into the hidden field for
                // client-side validation.
                HiddenField validFields = (HiddenField)this._Page.Form.FindControl(_NameTag + "_ValidFields");
                validFields.Value = strValidFields;
            }
            
            //姓名
            HtmlInputText userNameInput = (HtmlInputText)this._Page.Form.FindControl(_NameTag + "_Name");
            if (userNameInput != null)
            {
                userNameInput.Value = user.Name;
            }

            // The hidden copy of the name uses an id prefixed with "H" before the name tag.
            HtmlInputHidden hiddenUserName = (this._Page.Form.FindControl("H" + _NameTag + "_Name") as HtmlInputHidden);
            if (hiddenUserName != null)
            {
                hiddenUserName.Value = user.Name;
            }

            //地区
            loginDiv = (HtmlGenericControl)this._Page.Form.FindControl(_NameTag + "_Area_Div");
            if (loginDiv != null)
            {
                HiddenField hiddenCityId = (HiddenField)this._Page.Form.FindControl(_NameTag + "_HArea");
                hiddenCityId.Value = user.CityId.ToString();
            }

            //详细地址
            loginDiv = (HtmlGenericControl)this._Page.Form.FindControl(_NameTag + "_Address_Div");
            if (loginDiv != null)
            {
                TextBox txtAddress = (TextBox)this._Page.Form.FindControl(_NameTag + "_Address");
                txtAddress.Text = user.Address;
            }

            //性别
            loginDiv = (HtmlGenericControl)this._Page.Form.FindControl(_NameTag + "_Sex_Div");
            if (loginDiv != null)
            {
                // The sex value goes into a hidden field with an "H" prefix and lower-case "_sex".
                HiddenField hiddenSex = (HiddenField)this._Page.Form.FindControl("H" + _NameTag + "_sex");
                hiddenSex.Value = user.Sex;
            }

            //婚姻状态
            loginDiv = (HtmlGenericControl)this._Page.Form.FindControl(_NameTag + "_IsMarry_Div");
            if (loginDiv != null)
            {
                HiddenField hiddenSex = (HiddenField)this._Page.Form.FindControl("H" + _NameTag + "_IsMarry");
                // A boolean is mapped to one of two fixed labels; anything but true gives the
                // second label.
                hiddenSex.Value = user.IsMarry == true ? "已婚" : "未婚";
            }

            //座机 
            TextBox txtTelephone = this._Page.Form.FindControl(_NameTag + "_Telephone") as TextBox;
            if (txtTelephone != null)
            {
                string phoneString = user.Telephone;
                // Splits at the first hyphen only when it is not at position 0. For "010-1234-5",
                // the prefix box gets "010" and the main box "1234-5". For "-123", the whole
                // string goes to the main box.
                if (phoneString.IndexOf('-') > 0)
                {
                    TextBox txtTelephonePre = this._Page.Form.FindControl(_NameTag + "_TelephonePre") as TextBox;
                    if (txtTelephonePre != null)
                    {
                        txtTelephonePre.Text = phoneString.Split('-')[0];
                    }
                    // The main number is filled even when no prefix box exists.
                    txtTelephone.Text = phoneString.Substring(phoneString.IndexOf('-') + 1);
                }
                else
                {
                    txtTelephone.Text = phoneString;
                }
            }

            //手机 
            TextBox txtMobile = this._Page.Form.FindControl(_NameTag + "_Mobile") as TextBox;
            if (txtMobile != null)
            {
                // Same split as the landline, applied to the mobile number and the `_MobilePre`
                // box.
                string phoneString = user.Mobile;
                if (txtMobile != null)
                {
                    if (phoneString.IndexOf('-') > 0)
                    {
                        TextBox txtMobilePre = this._Page.Form.FindControl(_NameTag + "_MobilePre") as TextBox;
                        if (txtMobilePre != null)
                        {
                            txtMobilePre.Text = phoneString.Split('-')[0];
                        }
                        txtMobile.Text = phoneString.Substring(phoneString.IndexOf('-') + 1);
                    }
                    else
                    {
                        txtMobile.Text = phoneString;
                    }
                }
            }
                
            //兴趣爱好
            HtmlTextArea txaInterest = (HtmlTextArea)this._Page.Form.FindControl(_NameTag + "_Interest");
            if (txaInterest != null)
            {
                txaInterest.Value = user.Interest;
            }

            // The bound-field pass runs after the fixed fields, so a control reached by both ends
            // up with the `BindField` value.
            try
            {
                //根据XML初始Data的数据
                InitData(_Page, user);
            }
            catch (Exception e)
            {
                SitePublicFunction.RecordError(e);
                return;
            }

            // The email link always points to the entry 6 url; only its text changes with the
            // verified state.
            HtmlGenericControl emailValidtag = (HtmlGenericControl)this._Page.Form.FindControl(_NameTag + "_EmailIsCheck");
            if (emailValidtag != null)
            {
                if (user.IsEmailValided)
                {
                    emailValidtag.InnerHtml = "<a href=\"" + strEmailValidUrl + "\">已验证，去修改</a>";
                }
                else
                {
                    emailValidtag.InnerHtml = "<a href=\"" + strEmailValidUrl + "\">未验证，去验证</a>";
                }
            }

            // The mobile link uses the popup url from entry 5.
            HtmlGenericControl mobileValidtag = (HtmlGenericControl)this._Page.Form.FindControl(_NameTag + "_MobileIsCheck");
            if (mobileValidtag != null)
            {
                if (user.IsMobileValided)
                {
                    mobileValidtag.InnerHtml = "<a href=\"" + strPopCtlUrl + "\">已验证，去修改</a>";
                }
                else
                {
                    mobileValidtag.InnerHtml = "<a href=\"" + strPopCtlUrl + "\">未验证，去验证</a>";
                }
            }
            #endregion
        }


        #region 根据XML，初始Data的数据
        /// <summary>
        /// Only direct children of `_DIV` are visited, not nested controls. Matching is on the
        /// exact runtime type name, so subclasses of these controls are skipped. Each visited
        /// control's bound user property must not be null, because `ToString` is called on it.
        /// </summary>
        private void InitData(System.Web.UI.Page page, SolteVex.Site.Service.User userInfo)
        {
            HtmlGenericControl divObj = (HtmlGenericControl)page.Form.FindControl(_NameTag + "_DIV");
            if (divObj == null)
            {
                return;
            }

            ControlCollection collection = divObj.Controls;
            for (int j = 0; j < collection.Count; j++)
            {
                string strControlType = collection[j].GetType().Name;
                switch (strControlType)
                {
                    case "CyteNex_TextBox":
                        CyteNex_TextBox textobj = (CyteNex_TextBox)collection[j];
                        if (string.IsNullOrEmpty(textobj.BindField))
                        {
                            continue;
                        }
                        // The text box shows the bound property as text.
                        textobj.Text = userInfo.GetProperty(textobj.BindField).ToString();
                        // The comparison ignores case and surrounding spaces. An already-verified
                        // email box is disabled; otherwise any disabled attribute is removed.
                        if (textobj.BindField.ToLower().Trim() == "email")
                        {
                            if (userInfo.IsEmailValided)
                            {
                                textobj.Attributes.Add("disabled","");
                            }
                            else
                            {
                                textobj.Attributes.Remove("disabled");
                            }
                        }
                        break;
                    case "CyteNex_CheckBoxList":
                        CyteNex_CheckBoxList chkobj = (CyteNex_CheckBoxList)collection[j];
                        if (string.IsNullOrEmpty(chkobj.BindField))
                        {
                            continue;
                        }
                        chkobj.SelectedValue = userInfo.GetProperty(chkobj.BindField).ToString();
                        // The `data` attribute records which user field the list is bound to, for
                        // client-side use.
                        chkobj.Attributes.Add("data", chkobj.BindField);
                        break;
                    case "CyteNex_RadioList":
                        CyteNex_RadioList radiobj = (CyteNex_RadioList)collection[j];
                        if (string.IsNullOrEmpty(radiobj.BindField))
                        {
                            continue;
                        }
                        // An empty stored value selects the first item, or "-1" when the list has
                        // no items.
                        if (string.IsNullOrEmpty(userInfo.GetProperty(radiobj.BindField).ToString()))
                        {
                            radiobj.SelectedValue = radiobj.Items.Count>0?radiobj.Items[0].Value:"-1";
                        }
                        else
                        {
                            radiobj.SelectedValue = userInfo.GetProperty(radiobj.BindField).ToString();
                        }
                        radiobj.Attributes.Add("data", radiobj.BindField);
                        break;
                    case "CyteNex_DropDownList":
                        CyteNex_DropDownList dropobj = (CyteNex_DropDownList)collection[j];
                        // A dropdown without `BindField` is left untouched, the same outcome as
                        // the `continue` used for the other types.
                        if (!string.IsNullOrEmpty(dropobj.BindField))
                        {
                            dropobj.SelectedValue = userInfo.GetProperty(dropobj.BindField).ToString();
                            dropobj.Attributes.Add("data", dropobj.BindField);
                        }
                        break;
                    default:
                        break;
                }
            }
        }
        #endregion
    }
}
