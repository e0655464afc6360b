/*
 * Saves a logged-in member's profile edits. Run reads URLs, a list of reward fields, a points
 * amount and a jump value from the postback control's attributes, then checks login. It copies
 * fixed controls (sex, city, address, marital status, phones, name, interest), and then the
 * dynamic controls under the "_DIV" container, onto the current user through SetFieldValue.
 * SetFieldValue sets each property and strikes the field from integralFields when its value is
 * non-empty, so the list ends up naming the reward fields still left blank. After Update succeeds,
 * points are added only when the amount is positive, no listed field remains, and the user has no
 * OperType 601 record yet.
 */
using System;
using System.Collections;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Shove;
using SolteVex.Site.Business;
using SolteVex.Site.Service;
using SolteVex.Web.UI.WebControls;

namespace SolteVex.Site.Control
{
    /// <summary>
    /// 提交修改基本资料
    /// </summary>
    public class EIMS_C_63_Submit : IControlRun
    {
        private Page _Page;

        public static IControlRun Create(Page page, int version, string nameTag)
        {
            return new EIMS_C_63_Submit(page, version, nameTag);
        }

        private string _NameTag = string.Empty;
        /// <summary>
        /// Lower-case, comma-terminated field names. SetFieldValue removes an entry each time that
        /// field gets a non-empty value.
        /// </summary>
        private string integralFields = string.Empty;//积分规则
        /// <summary>
        /// This is set in Run before GetData or SetFieldValue are called; both read it.
        /// </summary>
        private User userInfo;

        protected EIMS_C_63_Submit(Page page, int version, string nameTag)
        {
            this._Page = page;
            this._NameTag = nameTag;
        }

        public void Run()
        {
            HiddenField txtValue;
            TextBox txtBox;
            CyteNex_IsPostBack postBack = _Page.Form.FindControl(_NameTag + "_IsPostBack") as CyteNex_IsPostBack;
            if (postBack == null)
            {
                return;
            }
            ArrayList al = postBack.AttributeList;

            // Only indices 1, 2, 3, 4 and 9 of the attribute list are read here.
            AttributeItem sucUrl = al[1] as AttributeItem;
            AttributeItem faiUrl = al[2] as AttributeItem;
            AttributeItem _integralFields = al[3] as AttributeItem;
            AttributeItem _userIntegral = al[4] as AttributeItem;
            AttributeItem _jump = al[9] as AttributeItem;

            string strSUrl = string.IsNullOrEmpty(sucUrl.Value) ? string.Empty : sucUrl.Value;
            string strFUrl = string.IsNullOrEmpty(faiUrl.Value) ? string.Empty : faiUrl.Value;

            // Only surrounding commas are trimmed before one comma is added back. For example,
            // ",Sex,Address" becomes "sex,address,", which SetFieldValue can then match entry by
            // entry.
            integralFields = string.IsNullOrEmpty(_integralFields.Value) ? string.Empty : _integralFields.Value.ToLower().Trim(new char[] { ',' }) + ",";
            // A missing or non-numeric amount gives 0, which skips the points step after Update.
            int userIntegral = string.IsNullOrEmpty(_userIntegral.Value) ? 0 : _Convert.StrToInt(_userIntegral.Value, 0);
            string juMpUrl = string.IsNullOrEmpty(_jump.Value) ? string.Empty : _jump.Value;

            userInfo = User.Current();

            // A user who is not logged in gets an alert that is passed strSUrl, and nothing is
            // saved.
            if (!userInfo.IsLogin)
            {
                SitePublicFunction.Alert(_Page, "未登录或登录超时，请先登录", strSUrl);
                return;
            }

            #region 修改个人资料

            //性别
            txtValue = _Page.Form.FindControl("H" + _NameTag + "_sex") as HiddenField;
            // These hidden field ids put "H" before the tag. The sex value is stored as the raw
            // string.
            if (txtValue != null)
            {
                SetFieldValue(txtValue.Value, "Sex");
            }

            //城市
            txtValue = _Page.Form.FindControl(_NameTag + "_HArea") as HiddenField;
            if (txtValue != null)
            {
                // A non-numeric city gives -1. Its text "-1" is non-empty, so SetFieldValue counts
                // CityId as filled.
                SetFieldValue(_Convert.StrToInt(txtValue.Value, -1), "CityId");
            }

            //地址
            txtBox = _Page.Form.FindControl(_NameTag + "_Address") as TextBox;
            if (txtBox != null)
            {
                // The address is the hidden area text followed by the typed street. For example,
                // "X" and "Y" become "XY". A missing hidden field adds nothing.
                txtValue = _Page.Form.FindControl(_NameTag + "_HSArea") as HiddenField;
                string _Address = txtValue != null ? txtValue.Value : string.Empty;
                _Address += txtBox.Text;
                SetFieldValue(_Address, "Address");
            }

            //婚否
            txtValue = _Page.Form.FindControl("H" + _NameTag + "_IsMarry") as HiddenField;
            // An empty hidden value skips the field. Any other value that does not parse as true
            // saves false, and false still counts as filled because its text is non-empty.
            if (txtValue != null && !string.IsNullOrEmpty(txtValue.Value))
            {
                if (_Convert.StrToBool(txtValue.Value, false))
                {
                    SetFieldValue(true, "IsMarry");
                }
                else
                {
                    SetFieldValue(false, "IsMarry");
                }

            }
            //固定电话
            txtBox = _Page.Form.FindControl(_NameTag + "_Telephone") as TextBox;
            if (txtBox != null)
            {
                TextBox telephonepre = _Page.Form.FindControl(_NameTag + "_TelephonePre") as TextBox;
                // With a prefix, the prefix and number are joined with a dash, as in "021" and
                // "5550000" giving "021-5550000". Without one, the number alone is saved. An empty
                // number with no prefix sets an empty string and leaves the field on the reward
                // list.
                if (telephonepre != null && telephonepre.Text != "")
                {
                    SetFieldValue(telephonepre.Text + "-" + txtBox.Text, "Telephone");
                }
                else
                {
                    SetFieldValue(txtBox.Text, "Telephone");
                }

            }

            //手机号
            txtBox = _Page.Form.FindControl(_NameTag + "_Mobile") as TextBox;
            if (txtBox != null)
            {
                TextBox Mobilepre = _Page.Form.FindControl(_NameTag + "_MobilePre") as TextBox;
                if (Mobilepre != null && Mobilepre.Text != "")
                {
                    SetFieldValue(Mobilepre.Text + "-" + txtBox.Text, "Mobile");
                }
                else
                {
                    SetFieldValue(txtBox.Text, "Mobile");
                }

            }
            //检查用户名
            HtmlInputText _Name = _Page.Form.FindControl(_NameTag + "_Name") as HtmlInputText;
            HtmlInputHidden _HName = _Page.Form.FindControl("H" + _NameTag + "_Name") as HtmlInputHidden;
            if (_Name != null && _HName != null)
            {
                // A blank name stops Run before Update is called, so values set above are not sent
                // to Update.
                if (_Name.Value.Trim() == "")
                {
                    SitePublicFunction.Alert(_Page, "用户名不能为空");
                    return;
                }
                // The hidden field holds the name shown on load. Only a changed name is checked
                // for duplicates and passed to SetFieldValue, so an unchanged name stays on the
                // reward list if it is listed there.
                if (_Name.Value != _HName.Value)
                {
                    string strWhere = "[Name]='" + _Name.Value.Replace("'", "''") + "'";
                    int c = UserCollection.Create().Count(strWhere);
                    if (c > 0)
                    {
                        SitePublicFunction.Alert(_Page, "该用户名已经存在，请更改用户名 ");
                        return;
                    }
                    SetFieldValue(_Name.Value, "Name");
                    // The hidden copy is moved to the new name, so a later post compares against
                    // it.
                    _HName.Value = _Name.Value;
                }
            }
            //个人简介
            HtmlTextArea txtArea = _Page.Form.FindControl(_NameTag + "_Interest") as HtmlTextArea;
            if (txtArea != null)
            {
                SetFieldValue(txtArea.Value, "Interest");
            }

            // Dynamic controls are read after the fixed ones, so a dynamic control bound to the
            // same property overwrites the fixed value.
            GetData(_Page, userInfo);

            string msg = string.Empty;
            try
            {
                // If Update fails, its message is shown and the points step is skipped.
                if (!userInfo.Update(out msg))
                {
                    SitePublicFunction.Alert(_Page, msg);
                    return;
                }
                if (userIntegral > 0)
                {
                    // The trimmed list is empty when every listed field got a value, or when no
                    // fields were listed.
                    if (string.IsNullOrEmpty(integralFields.Trim(new char[] { ',' })))
                    {
                        // Points are added only when the user has no detail row with OperType 601
                        // yet.
                        int D = UserIntegralDetailCollection.Create().Count("UserId=" + userInfo.ID + " and OperType=601");
                        if (D <= 0)
                        {
                            UserIntegralDetail uI = UserIntegralDetail.Create();
                            uI.DateTime = DateTime.Now;
                            uI.UserId = userInfo.ID;
                            uI.OperType = SitePublicEnum.OperType.会员资料;
                            uI.Integral = userIntegral;
                            uI.OperIp = _Page.Request.UserHostAddress;
                            uI.Description = "完善会员资料";
                            // A returned ID of 0 or less is treated as a failed insert.
                            UserIntegralDetail us = UserIntegralDetailCollection.Create().Add(uI, out msg);
                            if (us.ID <= 0)
                            {
                                SitePublicFunction.Alert(_Page, "赠送积分失败！");
                                return;
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Exceptions from Update or from adding points are recorded, and their message is
                // shown to the user.
                SitePublicFunction.RecordError(e);
                SitePublicFunction.Alert(_Page, e.Message);
                return;
            }

            #endregion

            // The success alert is passed strFUrl.
            SitePublicFunction.Alert(_Page, "提交成功", strFUrl);
        }


        /// <summary>
        /// 动态表单取值
        /// </summary>
        /// <param name="page"></param>
        private void GetData(Page page, User userInfo)
        {
            // Only direct children of the "_DIV" container are scanned. They are matched by exact
            // runtime type name, so nested controls and subclasses fall into the default case and
            // are skipped.
            HtmlGenericControl divObj = _Page.Form.FindControl(this._NameTag + "_DIV") as HtmlGenericControl;
            if (divObj == null)
            {
                return;
            }
            ControlCollection divChild = divObj.Controls;//获取工作的DIV集合
            for (int i = 0; i < divChild.Count; i++)
            {
                string typeName = divChild[i].GetType().Name;
                switch (typeName)
                {

                    case "CyteNex_TextBox":
                        CyteNex_TextBox txtCtrl = divChild[i] as CyteNex_TextBox;
                        if (string.IsNullOrEmpty(txtCtrl.BindField))
                        {
                            continue;
                        }

                        // The conversion is chosen by the type of the property's current value.
                        // For example, an int property with text "abc" saves 0.
                        object obj = userInfo.GetProperty(txtCtrl.BindField);
                        this.SetFieldValue(this.ConvertType(txtCtrl.Text, obj.GetType()), txtCtrl.BindField);
                        break;
                    case "CyteNex_CheckBoxList":
                        CyteNex_CheckBoxList cblCtrl = divChild[i] as CyteNex_CheckBoxList;
                        // The selection is wrapped in commas, so "3" becomes ",3,". Even an empty
                        // SelectedValue gives ",,", which SetFieldValue counts as filled.
                        SetFieldValue("," + cblCtrl.SelectedValue + ",", cblCtrl.BindField);
                        break;
                    case "CyteNex_RadioList":
                        CyteNex_RadioList rblCtrl = divChild[i] as CyteNex_RadioList;
                        object obj1 = userInfo.GetProperty(rblCtrl.BindField);
                        this.SetFieldValue(this.ConvertType(rblCtrl.SelectedValue, obj1.GetType()), rblCtrl.BindField);
                        break;
                    case "CyteNex_DropDownList":
                        CyteNex_DropDownList ddCtrl = divChild[i] as CyteNex_DropDownList;
                        object obj2 = userInfo.GetProperty(ddCtrl.BindField);
                        this.SetFieldValue(this.ConvertType(ddCtrl.SelectedValue, obj2.GetType()), ddCtrl.BindField);
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// DBNull and String pass through unchanged. Boolean falls back to false, and DateTime
        /// falls back to now and is returned as a formatted string. Any other type is read as an
        /// int that falls back to 0, so empty or non-numeric text saves 0.
        /// </summary>
        private object ConvertType(string fieldValue, Type dataType)
        {
            // Types are matched by Type.Name. A DBNull current value means the text is stored
            // unchanged, as a string.
            if (dataType.Name == "DBNull" || dataType.Name == "String")
            {
                return fieldValue;
            }
            else if (dataType.Name == "Boolean")
            {
                return _Convert.StrToBool(fieldValue, false);
            }
            else if (dataType.Name == "DateTime")
            {
                return SitePublicFunction.FormatDateTimeToString(_Convert.StrToDateTime(fieldValue, DateTime.Now.ToString()));
            }
            return _Convert.StrToInt(fieldValue, 0);
        }

        /// <summary>
        /// 给用户赋值操作
        /// </summary>
        /// <param name="value"></param>
        /// <param name="field"></param>
        private void SetFieldValue(object value, string field)
        {
            // For example, field "[Sex]" becomes "sex,", and removing it from "sex,cityid," leaves
            // "cityid,". A null or empty value is still assigned but stays on the list.
            if (value != null && !string.IsNullOrEmpty(value.ToString()))
            {
                integralFields = integralFields.Replace(field.TrimStart(new char[] { '[' }).TrimEnd(new char[] { ']' }).ToLower() + ",", "");//去除完成的行为反馈											
            }
            userInfo.SetProperty(field, value);
        }
    }

}
