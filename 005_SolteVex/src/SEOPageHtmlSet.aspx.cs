/*
 * Backs an admin page that, on first load, wires a client-side dialog for editing a table's
 * displayed columns from the option and nId request values, then runs the owner-info completeness
 * check. Its public methods read or write single settings on the t_options row whose id is 1. Each
 * one creates a DBFactory, runs one statement and closes the factory. On any exception it closes
 * the factory with true, logs the error and returns 0, so a caller cannot tell a failure from a
 * stored zero or false.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using SolteVex.Site.Business.Navigate.Field;
using SolteVex.Site.Business;
using Shove;
using SolteVex.Site.Service.Base;
using SolteVex.Web.UI.WebControls;

public partial class Admin_SubManagers_SEOPageHtmlSet : System.Web.UI.Page
{
    #region Templete methods

    /// <summary>
    /// Raises the <see cref="E:System.Web.UI.Control.Load"/> event.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
    protected void Page_Load(object sender, EventArgs e)
    {
        // Binding happens only on the first request, so postbacks skip both the request-value
        // binding and the owner-info check.
        if (!IsPostBack)
        {
            this.BindData();//绑定数据

            //检查更新云下载数据库中的未完善信息
            EIMS3_BPublicFunction.CheckCompleteOwnerInfo(this.Page);
        }
    }
    #endregion

    #region Private methods

    /// <summary>
    /// 绑定数据
    /// </summary>
    private void BindData()
    {
        // Both option and nId must be present in the request or the dialog stays unwired; an empty
        // value still passes these null checks.
        if (Request["option"] == null)
        {
            return;
        }
        if (Request["nId"] == null)
        {
            return;
        }

        // An unparseable option or nId falls back to -1, and the enum cast keeps any integer, so
        // the URL carries the raw numbers, e.g. option=3 and nId=5 give
        // ../Edit/ChangeColDisplay.aspx?option=3&nId=5.
        SitePublicEnum.Model option = (SitePublicEnum.Model)_Convert.StrToInt(Request["option"], -1);
        int nId = _Convert.StrToInt(Request["nId"], -1);
        string editUrl = "../Edit/ChangeColDisplay.aspx?option=" + ((int)option) + "&nId=" + nId;
        editChangeColDisplay.Attributes.Add("onclick", "JqueryDialog.Open('编辑表显示字段', '" + editUrl + "', 800, 450)");
    }
    #endregion

    #region Custom methods

    /// <summary>
    /// 获取导航
    /// </summary>
    /// <param name="nId"></param>
    /// <returns></returns>
    public string GetNavigateChild(string nId)
    {
        // Always returns an empty string, whatever nId is.
        return string.Empty;
    }

    /// <summary>
    /// 是否自动生成HTML页面
    /// </summary>
    /// <returns></returns>
    public int IsAutoCreateHtml()
    {
        DBFactory rFactory = DBFactory.Create(false);
        object returnValue = null;
        try
        {
            returnValue = rFactory.Factory.ExecuteScalar("select IsAutoCreateHtml from t_options where id = 1");
            rFactory.CloseFactory(false);
        }
        catch (Exception error)
        {
            rFactory.CloseFactory(true);
            SitePublicFunction.RecordError(error);
            return 0;
        }
        // StrToBool with default false maps the stored value to 1 only when it reads as true; a
        // null result, an unreadable value or a failed query all give 0.
        if (returnValue != null)
        {
            if (!Shove._Convert.StrToBool(returnValue.ToString(), false))
            {
                return 0;
            }
            else
            {
                return 1;
            }
        }
        return 0;
    }

    /// <summary>
    /// 睡眠的毫秒数
    /// </summary>
    /// <returns></returns>
    public int SleepMillisecond()
    {
        DBFactory rFactory = DBFactory.Create(false);
        object returnValue = null;
        try
        {
            returnValue = rFactory.Factory.ExecuteScalar("select SleepMillisecond from t_options where id = 1");
            rFactory.CloseFactory(false);
        }
        catch (Exception error)
        {
            rFactory.CloseFactory(true);
            SitePublicFunction.RecordError(error);
            return 0;
        }
        if (returnValue != null)
        {
            // A non-numeric stored value becomes 0, the same result as a missing row or a failed
            // query.
            return Shove._Convert.StrToInt(returnValue.ToString(), 0);
        }
        return 0;
    }

    /// <summary>
    /// 是否重写URL
    /// </summary>
    /// <returns></returns>
    public int IsReWriteUrl()
    {
        DBFactory rFactory = DBFactory.Create(false);
        object returnValue = null;
        try
        {
            returnValue = rFactory.Factory.ExecuteScalar("select IsReWriteUrl from t_options where id = 1");
            rFactory.CloseFactory(false);
        }
        catch (Exception error)
        {
            rFactory.CloseFactory(true);
            SitePublicFunction.RecordError(error);
            return 0;
        }
        if (returnValue != null)
        {
            if (!Shove._Convert.StrToBool(returnValue.ToString(), false))
            {
                return 0;
            }
            else
            {
                return 1;
            }
        }
        return 0;
    }

    /// <summary>
    /// 设置定伪静态策略
    /// </summary>
    /// <returns></returns>
    public int SetReWriteUrl(int value)
    {
        // Zero and negative values return 0 without touching the database, so this method never
        // writes 0 into IsReWriteUrl.
        if (value <= 0)
        {//非正数则不更新
            return 0;
        }

        DBFactory rFactory = DBFactory.Create(false);
        string sql = string.Format("update t_options set IsReWriteUrl = {0} where id = 1", value);
        int nResult = 0;
        try
        {
            // The result is whatever ExecuteNonQuery reports for the update, or 0 on an exception,
            // so 0 can mean either that no row matched or that the call failed.
            nResult = rFactory.Factory.ExecuteNonQuery(sql);
            rFactory.CloseFactory(false);
        }
        catch (Exception error)
        {
            rFactory.CloseFactory(true);
            SitePublicFunction.RecordError(error);
            return 0;
        }

        return nResult;
    }
    #endregion
}
