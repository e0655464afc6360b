/*
 * Edits or creates product property keys from a dialog: the op query value picks the action, and
 * Id names either the key to rename or the parent to add under. Page_Load prefills the name for an
 * edit. Confrim rereads the query on postback, saves through ProductPropertyKey and reports back
 * to the parent window's JqueryDialog.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using SolteVex.Site.Service;
using SolteVex.Site.Business;
using Shove;
public partial class AddSecondaryAttribute : AdminBasePage
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            // Missing or non-numeric values become -1, so nothing is prefilled.
            int op = Shove._Convert.StrToInt(Request["op"], -1);
            int propId = Shove._Convert.StrToInt(Request["Id"], -1);
            if (op != 1)
                return;
            ProductPropertyKey pro = ProductPropertyKey.Create(propId);
            if (pro.ID < 1)
                return;
            txtProperty.Text = pro.Name;
        }
    }

    protected void Confrim(object sender, EventArgs e)
    {
        int op = Shove._Convert.StrToInt(Request["op"], -1);
        int propId = Shove._Convert.StrToInt(Request["Id"], -1);
        int proType =Shove._Convert.StrToInt(Request["type"],-1);
        string strPropName = txtProperty.Text;
        if (string.IsNullOrEmpty(strPropName))
        {
            EIMS3_BPublicFunction.Alert(this.Page,"属性名称为空");
            return;
        }
        #region  修改
        bool bo=false;
        string err=string.Empty;
        ProductPropertyKey p = null;
        // Op 1 renames key Id, op 2 adds a top-level key with ParentId -1, and op 3 adds a child
        // under Id. Any other op writes no response.
        if (op == 1)
        {
            p = ProductPropertyKey.Create(propId);
            p.Name = strPropName;
            bo = p.Update(out err);
        }
        else if (op == 2)//一级
        {
            p = ProductPropertyKey.Create();
            p.ParentId = -1;
            p.Name = strPropName;
            p.Type = proType;
            bo = p.Add(out err);
        }
        else if (op == 3)//子属性
        {
            p = ProductPropertyKey.Create();
            p.ParentId = propId;
            p.Name = strPropName;
            p.Type = proType;
            bo = p.Add(out err);
        }
        else
            return;
        #endregion
        // The err text is not shown; the parent dialog only receives a success or failure message.
        if (bo)
            Response.Write("<script type=\"text/javascript\" language=\"javascript\">window.parent.JqueryDialog.SubmitCompleted ('保存成功', 'true', 'true');</script>");
        else
            Response.Write("<script type=\"text/javascript\" language=\"javascript\">window.parent.JqueryDialog.SubmitCompleted ('保存失败', 'true', 'true');</script>");
    }
}
