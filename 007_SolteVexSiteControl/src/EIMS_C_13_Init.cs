/*
 * Sets up a form on load from the settings held on its CyteNex_IsPostBack control. It fills an
 * agreement text and can hide the check-code block. When user groups are enabled, it shows the
 * group row and binds top-level groups to a dropdown. Run stores the parsed settings in instance
 * fields before acting on them, and ends by alerting a visitor who is already logged in. Element
 * ids are built from the name tag, some with an underscore and some without.
 */
namespace SolteVex.Site.Control
{
    using Shove;
    using SolteVex.Site.Business;
    using SolteVex.Site.Service;
    using SolteVex.Web.UI.WebControls;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;

    public class EIMS_C_13_Init : IControlRun
    {
        #region Shove_ControlGenerator
// Web 窗体设计器生成的代码。
#region Web 窗体设计器生成的代码
//[LqsMemo] Control_Instance_Variable
#region 实例化变量
private System.Web.UI.Page _Page;
#endregion


public static IControlRun Create(System.Web.UI.Page page, int version, string nameTag) {
return new EIMS_C_13_Init(page, version, nameTag);
}

private string _NameTag = string.Empty;

protected EIMS_C_13_Init(System.Web.UI.Page page, int version, string nameTag)
{
#region Control_Begin
this._Page = page;
//[LqsMemo] Control_Instance_Assignment
#region 赋实例值
this._NameTag = nameTag;
#endregion
#endregion
}

#endregion
#endregion


        /// <summary>
        /// Settings parsed by Run: the check-code flag, the lower-cased group switch (default
        /// "false") and the preselected group id (default 1).
        /// </summary>
        string IsInCheckCode;
        string IsOpenUserGroup = "false";
        int DefaultUserGroup = 1;


        public void Run()
        {
            // A missing settings control returns silently, but a control of another type under
            // this id makes the cast throw.
            CyteNex_IsPostBack p = (CyteNex_IsPostBack)this._Page.Form.FindControl(this._NameTag + "_IsPostBack");

            if (p == null)
            {
                return;
            }
            ArrayList arrayList = p.AttributeList;
            // Only positions 3 to 5 are read here, so the list must hold at least six items.
            AttributeItem item = (AttributeItem)arrayList[3];
            AttributeItem openUserGroupItem = (AttributeItem)arrayList[4];
            AttributeItem defaultUserG = (AttributeItem)arrayList[5];

            // This id has no underscore, e.g. tag "F1" gives "F1AgreementInfo"; when the element
            // is present, its content is the text of option 11001.
            HtmlGenericControl protocolinfo = (HtmlGenericControl)this._Page.Form.FindControl(this._NameTag + "AgreementInfo");
            if (protocolinfo != null)
            {
                protocolinfo.InnerHtml = Option.GetString(11001L);
            }
            // A null value keeps the check code visible; only the exact string "false" hides it,
            // so "False" leaves it shown.
            this.IsInCheckCode = (item.Value == null) ? "true" : item.Value.ToString();
            if (!string.IsNullOrEmpty(openUserGroupItem.Value))
            {
                // Lower-cased, so "True" and "TRUE" both enable groups.
                this.IsOpenUserGroup = openUserGroupItem.Value.ToLower();
            }
            if (!string.IsNullOrEmpty(defaultUserG.Value))
            {
                // A non-numeric value falls back to group 1.
                this.DefaultUserGroup = _Convert.StrToInt(defaultUserG.Value, 1);
            }
            if (this.IsInCheckCode == "false")
            {
                // A missing check-code block is simply not hidden; the rest of the setup still runs.
                if (this._Page.Form.FindControl(this._NameTag + "_DIV_CheckCode") != null)
                {
                    HtmlGenericControl checkcode = (HtmlGenericControl)this._Page.Form.FindControl(this._NameTag + "_DIV_CheckCode");

                    checkcode.Style.Add("display", "none");
                }
            }
            if (this.IsOpenUserGroup == "true")
            {
                HtmlTableRow usergroup = (HtmlTableRow)this._Page.Form.FindControl(this._NameTag + "group");
                if (usergroup != null)
                {
                    usergroup.Attributes.Add("style", "clear:both");
                }
                CyteNex_DropDownList ug = (CyteNex_DropDownList)this._Page.Form.FindControl(this._NameTag + "_groupddl");
                if (ug != null)
                {
                    string innerError = "";
                    // Selects only top-level groups, whose ParentId is null or -1.
                    List<UserGroup> list = UserGroupCollection.Create().ChildrensByObject("(ParentId is null or ParentId = -1)", "", 0, 0, out innerError);
                    if ((list != null) && (list.Count > 0))
                    {
                        ug.DataTextField = "Name";
                        ug.DataValueField = "Id";
                        // The selection is set before binding and applied when DataBind runs; an
                        // id that is not among the bound groups makes DataBind throw.
                        ug.SelectedValue = DefaultUserGroup.ToString();
                        ug.DataSource = list;
                        ug.DataBind();
                    }
                    else
                    {
                        // An empty or failed lookup records the error text and ends Run, so the
                        // logged-in alert below is skipped.
                        SitePublicFunction.RecordMsg(innerError);
                        return;
                    }
                }
            }




            // Logged-in visitors still get the form, along with an alert.
            User CurUser = User.Current();
            if (CurUser.IsLogin) {
                Shove._Web.JavaScript.Alert(_Page, "用户已经登录");
            }
        }
    }
}
