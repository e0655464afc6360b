/*
 * Base for admin AJAX pages: it keeps the AdminBasePage checks, disables event validation and
 * allows controls to render outside a server form.
 */
using System.Web;
using System.Web.UI;
using SolteVex.Site.Business;
using SolteVex.Site.Cache;

public class EIMS3_BAjaxPage : AdminBasePage
{
    public EIMS3_BAjaxPage()
    {
        EnableEventValidation = false;
    }

    //解决无成员进行数据绑定导致出错的问题
    public override void VerifyRenderingInServerForm(Control control)
    {

    }
}
