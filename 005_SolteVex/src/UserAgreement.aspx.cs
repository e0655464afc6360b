/*
 * Edits the site's user agreement, kept as the Value of the F8_Options row whose Key is
 * User_Agreement. On the first load, GetEBOptionValueByKey fills the rich-text editor.
 * confirm_Click builds an Option and saves it through UpdateValueByKey, which updates the existing
 * row by key.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using SolteVex.Site.Business;
using SolteVex.Web.UI.WebControls;
using System.Web.UI.WebControls;
using System.Data;
using Shove;
using SolteVex.Site.Service;
using SolteVex.Site.Service.Base;

public partial class Admin_BusinessManger_UserAgreement : AdminBasePage
{
    protected MenuNav NaviMenu1;
    protected EIMS_Kindeditor useragreement;
    protected Button confirm;
    protected HtmlForm form1;

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            string erMsg = string.Empty;
            useragreement.Value = this.GetEBOptionValueByKey("User_Agreement", out erMsg);
            // The option read returns an empty string both when the row is missing and when the
            // read fails. Only a non-empty erMsg tells the two apart, and only a failure triggers
            // the alert.
            if (!string.IsNullOrEmpty(erMsg))
            {
                SitePublicFunction.Alert(this.Page, erMsg);
                return;
            }
        }
    }

    private string GetEBOptionValueByKey(string key, out string erMsg)
    {
        erMsg = string.Empty;
        DBFactory df = DBFactory.Create(true);
        DataTable optionTable = null;
        try
        {
            // Only the Value column is read. When several rows share the key, the first row
            // returned wins.
            optionTable = df.Factory.Open("F8_Options", new Shove.DatabaseFactory.Factory.FieldCollect("Value"), "[Key]='" + key + "'", "", 0, 0);
        }
        catch (Exception e)
        {
            // An exception closes the factory with true, records the error and returns an empty
            // value. The full exception text becomes erMsg.
            df.CloseFactory(true);
            erMsg = e.ToString();
            SitePublicFunction.RecordError(e);
            return string.Empty;
        }
        df.CloseFactory(false);

        if (optionTable == null || optionTable.Rows.Count == 0)
        {
            return string.Empty;
        }
        else
        {
            return optionTable.Rows[0]["Value"].ToString();
        }    
    }

    protected void confirm_Click(object sender, EventArgs e)
    {
        // Only Key and Value are set on the Option, because UpdateValueByKey reads nothing else.
        Option option = Option.Create();
        option.Key = "User_Agreement";
        option.Value = useragreement.Value;
        string erMsg = string.Empty;
        if (!UpdateValueByKey( option, out erMsg))
        {
            SitePublicFunction.Alert(this.Page, erMsg);
            return;
        }
        SitePublicFunction.Alert(this.Page, "保存成功!");
        return;
    }

    private bool UpdateValueByKey(Option option, out string erMsg)
    {
        erMsg = string.Empty;
        DBFactory df = DBFactory.Create(true);
        long er = -1;
        try
        {
            // This is a plain update with no insert. When no User_Agreement row exists it matches
            // nothing, and er is not negative, so the save still reports success.
            er = df.Factory.Update("F8_Options", new Shove.DatabaseFactory.Factory.FieldCollect("Value"), new Shove.DatabaseFactory.Factory.FieldValueCollect(option.Value), "[Key]='" + option.Key + "'");
        }
        catch (Exception e)
        {
            df.CloseFactory(true);
            erMsg = e.ToString();
            SitePublicFunction.RecordError(e);
            return false;
        }
        // Only a negative result counts as failure.
        if (er < 0)
        {
            df.CloseFactory(true);
            erMsg = "更改失败";
            return false;
        }
        df.CloseFactory(false);
        return true;
    }
}
