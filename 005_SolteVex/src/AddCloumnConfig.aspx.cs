/*
 * Shows one of two optional form sections depending on the numeric "option" query value: the
 * course edit model shows the save path section, and the course category model shows the interval
 * date section. Any other value leaves both sections as the markup defines them.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

using Shove;
using SolteVex.Site.Business;

///<summary>
///添加模块
///添加栏目扩展属性 培训管理使用
///</summary> 
public class Admin_Edit_AddCloumnConfig : System.Web.UI.Page
{
    protected HtmlGenericControl dlSavePath;
    protected HtmlGenericControl dlIntervalDate;
    protected HtmlForm form1;

    protected void Page_Load(object sender, EventArgs e)
    {
        // The parse is given -1 as its fallback, for an absent or non-numeric value.
        SitePublicEnum.Model option = (SitePublicEnum.Model)(_Convert.StrToInt(Request["option"], -1));

        if (option == SitePublicEnum.Model.CourseEdit)//课件模块
        {
            dlSavePath.Visible = true;
            dlIntervalDate.Visible = false;
        }

        if (option == SitePublicEnum.Model.CourseCategory)//课件类别
        {
            dlSavePath.Visible = false;
            dlIntervalDate.Visible = true;
        }
    }
}
