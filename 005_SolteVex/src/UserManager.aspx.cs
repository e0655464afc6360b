/*
 * Backs an admin page that, on first load, wires the column-display dialog from the option, nId
 * and dataType request values. It also fills fieldsList with the columns that FieldFactory returns
 * for that option and nId, tagging each item with its data type.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using SolteVex.Site.Business.Navigate.Field;
using SolteVex.Site.Business;
using Shove;

public partial class UserManager : AdminBasePage
{

    #region Templete methods

    /// <summary>
    /// Raises the <see cref="E:System.Web.UI.Control.Load"/> event.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            this.BindData();//绑定数据
        }
    }
    #endregion

    #region Private methods

    /// <summary>
    /// 绑定数据
    /// </summary>
    private void BindData()
    {
        if (Request["option"] == null)
        {
            return;
        }
        if (Request["nId"] == null)
        {
            return;
        }

        // An unparseable option or dataType becomes 1 and nId becomes -1; dataType is also passed
        // on in the dialog URL.
        SitePublicEnum.Model option = (SitePublicEnum.Model)_Convert.StrToInt(Request["option"], 1);
        int dataType = _Convert.StrToInt(Request["dataType"], 1);//查询类型 0：只能查询数据库 1：只能查询网站信息管理系统 2：都可查询
        int nId = _Convert.StrToInt(Request["nId"], -1);
        string editUrl = "../Edit/ChangeColDisplay.aspx?option=" + ((int)option) + "&nId=" + nId + "&dataType=" + dataType;
        editChangeColDisplay.Attributes.Add("onclick", "JqueryDialog.Open('编辑表显示字段', '" + editUrl + "', 800, 450)");
        if (nId == 2)
        {
            editFields.Visible = false;
        }
        Field[] nFields = FieldFactory.Create(option,nId).GetColumns(1);
        // A null column array leaves fieldsList empty without error.
        if (nFields != null)
        {
            foreach (Field field in nFields)
            {
                // Trailing ASCII colons and then full-width colons are trimmed from the label, so
                // 姓名： becomes 姓名; the item value is the field name, with a type attribute holding
                // DataType, plus IsEquel=1 when IsEquelField accepts that type.
                fieldsList.Items.Add(new ListItem(field.FiledsText.TrimEnd(':').TrimEnd('：'), field.FieldsName));
                fieldsList.Items[fieldsList.Items.Count - 1].Attributes.Add("type", field.DataType);
                if (EIMS3_BPublicFunction.IsEquelField(field.DataType))
                {
                    fieldsList.Items[fieldsList.Items.Count - 1].Attributes.Add("IsEquel", "1");
                }
                
            }
        }
    }

    #endregion
}
