/*
 * Declares the controls of a market trend report page, a year list and a month list, plus typed
 * Profile and Application accessors; Page_Load does nothing, so the page renders as its markup
 * declares on every request.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using static Shove._Convert;
using Shove._Security;
using SolteVex.Site.Business;

public class MarketTrendReport : System.Web.UI.Page
{
    #region 页面控件
    protected MenuNav NaviMenu1;
    protected DropDownList deviceYearType;
    protected DropDownList deviceMonthType;
    protected HtmlForm form2;
    protected HtmlGenericControl content;
    #endregion

    #region 浏览器对象

    /// <summary>
    /// 声明一个Profile对象。
    /// </summary>
    protected new System.Web.Profile.DefaultProfile Profile
    {
        // new hides the inherited Profile member; the cast throws InvalidCastException if the
        // context profile is of another type.
        get { return (System.Web.Profile.DefaultProfile)this.Context.Profile; }
    }

    /// <summary>
    /// 声明一个Application对象。
    /// </summary>
    protected new System.Web.HttpApplication ApplicationInstance
    {
        get { return this.Context.ApplicationInstance; }
    }

    #endregion

    #region 页面加载时执行函数
    /// <summary>
    /// 页面加载时执行函数。
    /// </summary>
    /// <param name="sender">引发事件的对象</param>
    /// <param name="e">事件参数</param>
    protected void Page_Load(object sender, EventArgs e)
    {
    }
    #endregion
};
