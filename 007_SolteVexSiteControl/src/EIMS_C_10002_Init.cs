/*
 * Prepares a form page on load from the settings held on its CyteNex_IsPostBack control. It writes
 * a script variable carrying the page id and template style into the _Params element. When member
 * validation is on, it checks the login and prefills member text boxes. Create builds the instance
 * with the page and name tag, and Run finds every element by putting that tag in front of a fixed
 * suffix, so the markup must use the same prefix. Each failed check alerts or returns early, and
 * the later steps then do not run.
 */
namespace SolteVex.Site.Control
{
    using SolteVex.Site.Service;
    using System;
    using System.Collections;
    using System.Text;
    using System.Web;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;
    using SolteVex.Site.Business;
    using SolteVex.Web.UI.WebControls;

    using Shove;

    public class EIMS_C_10002_Init : IControlRun
    {
        #region Shove_ControlGenerator
// Web 窗体设计器生成的代码。
#region Web 窗体设计器生成的代码
//[LqsMemo] Control_Instance_Variable
#region 实例化变量
private System.Web.UI.Page _Page;
#endregion


/// <summary>
/// Factory that returns the runner as IControlRun; the constructor is protected, so instances come
/// from here or from subclasses.
/// </summary>
public static IControlRun Create(System.Web.UI.Page page, int version, string nameTag) {
return new EIMS_C_10002_Init(page, version, nameTag);
}

/// <summary>
/// Prefix for every control id looked up in Run; for example, tag "F1" finds "F1_IsPostBack" and
/// "F1_Main".
/// </summary>
private string _NameTag = string.Empty;

protected EIMS_C_10002_Init(System.Web.UI.Page page, int version, string nameTag)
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
        public void Run()
        {
            // 转换CyteNex_IsPostBack项为可操作变量
            CyteNex_IsPostBack IsPostBack = _Page.Form.FindControl(_NameTag + "_IsPostBack") as CyteNex_IsPostBack;

            // Without the settings control nothing can be read, so the page is alerted and Run
            // stops.
            if (IsPostBack == null)
            {
                SitePublicFunction.Alert(_Page, "出现错误，没有找到ID为\"" + _NameTag + "_IsPostBack\"的元素");
                return;
            }

            // The settings are read by position: indexes 0 to 4 must exist or the casts below
            // throw, while index 5 is optional.
            ArrayList a = IsPostBack.AttributeList;

            //获取界面传入参数值
            AttributeItem isMemberUse = (AttributeItem)a[0];    // 是否启用会员身份验证
            AttributeItem noSession = (AttributeItem)a[1];    // 未登录时跳转页面
            AttributeItem fillMemberInfo = (AttributeItem)a[2];    // 是否填充会员信息
            AttributeItem submitSuccess = (AttributeItem)a[3];    // 提交成功跳转页面
            AttributeItem pageId = (AttributeItem)a[4];    // 该Form页面id
            string templetStyle = "";
            // Any failure reading the sixth attribute, such as a list holding only five items,
            // falls back to style "1".
            try
            {
                AttributeItem templetStyle_ = (AttributeItem)a[5];    // 模板样式
                templetStyle = templetStyle_.Value;
            }
            catch
            {
                templetStyle = "1";
            }


            // 解析该参数项为可操作数据类型
            //[LqsProperty] Control_Paras_Property
            #region 参数属性
            bool s_isMemberUse = SolteVex.Web.UI.WebControls.PublicFunction.ParseToBool(isMemberUse.Value, false);
            string s_noSession = noSession.Value;
            bool s_fillMemberInfo = SolteVex.Web.UI.WebControls.PublicFunction.ParseToBool(fillMemberInfo.Value, false);
            string s_submitSuccess = submitSuccess.Value;
            // A missing or non-numeric page id becomes -1, and that value is still written into
            // the script.
            long s_pageId = _Convert.StrToLong(pageId.Value, -1L);
            #endregion


            // Without the _Params element no script is written, and none of the later checks or
            // prefilling run.
            HtmlGenericControl htcParams = _Page.FindControl(_NameTag + "_Params") as HtmlGenericControl;
            if (htcParams == null)
            {
                return;
            }

            StringBuilder sb = new StringBuilder();
            // Builds one string literal; for example, page id 42 and style 1 give: var
            // para="42,1";
            sb.Append("<script type=\"text/javascript\">var para=");
            sb.Append("\"").Append(s_pageId);
            sb.Append(",").Append(templetStyle);            
            sb.Append("\"");
            sb.Append(";</script>");
            string htmlCode = sb.ToString();
            sb = null;

            htcParams.InnerHtml = htmlCode;

            // A blank or whitespace-only success page alerts and stops before any member handling.
            if (((s_submitSuccess == null) || (s_submitSuccess.Trim() == ""))) 
            {
                SolteVex.Web.UI.WebControls.PublicFunction.Alert(_Page, "请设置提交成功跳转页面");
                return;
            }

            // With member validation off, Run ends here and no fields are filled.
            if (!s_isMemberUse)
            {
                return;
            }

            // Member mode needs a page for visitors who are not logged in, because the login check
            // below passes it to the alert.
            if ((s_noSession == null) || (s_noSession.Trim() == ""))
            {
                SolteVex.Web.UI.WebControls.PublicFunction.Alert(_Page, "请设置未登录跳转页面");
                return;
            }

            User user = User.Current();
            if (!user.IsLogin)
            {
                SolteVex.Web.UI.WebControls.PublicFunction.Alert(_Page, "还没登录，请先登录！", s_noSession);
                return;
            }

            // Only direct children of _Main are scanned, so text boxes nested inside other
            // containers are not filled.
            HtmlGenericControl mainDiv = _Page.Form.FindControl(_NameTag + "_Main") as HtmlGenericControl;
            if (mainDiv == null)
            {
                return;
            }

            ControlCollection cs = mainDiv.Controls;
            string CtrlType = "";
            for (int j = 0; j < cs.Count; j++)
            {
                // Matching on the exact type name means subclasses of CyteNex_TextBox are skipped.
                CtrlType = cs[j].GetType().Name;
                if (CtrlType == "CyteNex_TextBox")
                {
                    CyteNex_TextBox txt = cs[j] as CyteNex_TextBox;
                    // BindField is compared in lower case, so "Email" and "EMAIL" both match;
                    // boxes bound to any other field keep their text.
                    switch (txt.BindField.ToLower())
                    {
                        case "authorname":
                            txt.Text = user.Name;
                            break;
                        case "telephone":
                            txt.Text = user.Telephone;
                            break;
                        case "email":
                            txt.Text = user.Email;
                            break;
                    }
                }
            }
        }
    }
}
