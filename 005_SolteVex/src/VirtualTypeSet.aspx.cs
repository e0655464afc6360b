/*
 * Sets how many items a virtual type shows, keyed by the Id request value. BindData loads the
 * current ContentCount into tbItemCount. Saving writes the new count to the type and all its
 * descendants, then flags the type itself with ResetConfig. Both updates run inside one
 * transaction, which rolls back if either update changes no row or throws. On success the dialog
 * closes with a success message.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using static SolteVex.Site.Business.SiteBackGroundLogic;
using Shove.DatabaseFactory;
using SolteVex.Site.Business;

public partial class Admin_Edit_VirtualTypeSet : AdminBasePage
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            this.BindData();
        }
    }

    /// <summary>
    /// 绑定数据
    /// </summary>
    private void BindData()
    {
        int nIdConfigId = this.Request["Id"] == null ? -1 : Shove._Convert.StrToInt(this.Request["Id"].ToString(), -1);
        BackLogic backLogic = new BackLogic();
        string message = string.Empty;
        // A missing or non-numeric Id becomes -1, and the query then runs with Id=-1.
        DataTable dt = backLogic.GetTableByNameWithCondition("T_VirtualTypes", "Id=" + nIdConfigId,out message);
        if (dt == null)
        {
            return;
        }
        this.tbItemCount.Text = dt.Rows[0]["ContentCount"].ToString();
    }

    /// <summary>
    /// 保存
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void btOK_Click(object sender, EventArgs e)
    {
        int nIdConfigId = this.Request["Id"] == null? -1 : Shove._Convert.StrToInt(this.Request["Id"].ToString(), -1);
        if (nIdConfigId <= 0)
        {
            return;
        }
        Factory myFactory = new Shove.DatabaseFactory.FactoryManager().factory;
        myFactory.BeginTransaction();
        try
        {
            // Descendants are found by ParentIDList holding comma-wrapped ids, e.g. for id 7 the
            // pattern '%,7,%' matches ',1,7,' but not ',17,'. A non-numeric count is stored as 0.
            if (myFactory.Update("T_VirtualTypes", new Factory.FieldCollect("ContentCount"), new Factory.FieldValueCollect(Shove._Convert.StrToInt(this.tbItemCount.Text, 0)), "Id=" + nIdConfigId + " or ParentIDList like '%," + nIdConfigId + ",%'") <= 0)
            {
                myFactory.RollbackTranscation();
                myFactory.Close();
                SitePublicFunction.Alert(this.Page, "设置失败");
                return;
            }

            // This update runs in the same transaction, so a miss here also undoes the count
            // change above.
            if (myFactory.Update("T_VirtualTypes", new Factory.FieldCollect("ResetConfig"), new Factory.FieldValueCollect(true), "Id=" + nIdConfigId) <= 0)
            {
                myFactory.RollbackTranscation();
                myFactory.Close();
                SitePublicFunction.Alert(this.Page, "设置失败");
                return;
            }
        }
        catch (Exception ex)
        {
            myFactory.RollbackTranscation();
            myFactory.Close();
            SitePublicFunction.RecordError(ex);
            return;
        }
        // The commit is reached only when both updates changed at least one row.
        myFactory.CommitTranscation();
        myFactory.Close();
        //无错则把面板刷新，退出当前的编辑界面
        EIMS3_BPublicFunction.CloseDialog("设置成功", false);
    }
}
