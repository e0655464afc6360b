/*
 * Lets an admin view and edit one stored option value (option 11104) through a rich-text editor.
 * The first GET fills TextEditor1 from that option, and Submit_Click writes the editor's value
 * back to the same option.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Shove._Web;
using SolteVex.Site.Business;
using SolteVex.Site.Service;

public partial class WeiXinAttentionWelcome: AdminBasePage
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // Loading only on the first request keeps a postback from replacing what the user just
        // typed with the stored value.
        if (!IsPostBack)
        {
            string strErr = string.Empty;
            string content = Option.GetString(11104);
            if (!string.IsNullOrEmpty(content))
            {
                TextEditor1.Value = content;
            }
        }
    }

    protected void Submit_Click(object sender, EventArgs e)
    {
        string strErr = string.Empty;
        string strValue = TextEditor1.Value;
        // Empty text is rejected before anything is saved, so this page never stores an empty
        // value.
        if (string.IsNullOrEmpty(strValue))
        {
            SitePublicFunction.Alert(Page, "请输入欢迎语内容！");
            return;
        }
        else if (!Option.Create(11104).ChangeValue(strValue))
        {
            SitePublicFunction.Alert(Page, "保存失败！原因：" + strErr);
            return;
        }
        SitePublicFunction.Alert(Page, "保存成功！");
    }
}
