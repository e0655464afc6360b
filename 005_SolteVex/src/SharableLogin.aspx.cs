/*
 * Shows whether each of three third-party logins, Alipay, QQ and Weibo, is switched on. It reads
 * one boolean option per provider and writes 启用 when true or 暂停 when false into its label. It runs
 * on every request, postbacks included, so the labels always reflect the stored state. Keys 11185,
 * 11189 and 11193 are the same enable keys that SharableLoginSet writes "True" to when a provider
 * is saved.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using static Shove._Convert;
using Shove._Security;
using Shove._Web;
using SolteVex.Site.Business;
using static SolteVex.Site.Business.SiteBackGroundLogic;
using System.Data.SqlClient;
using SolteVex.Web.UI.WebControls;
using SolteVex.Site.Service;

public class SharableLogin : System.Web.UI.Page
{
    #region 页面控件
    protected MenuNav NaviMenu1;
    protected HtmlGenericControl isAlipay;
    protected HtmlGenericControl isQQ;
    protected HtmlGenericControl isWeiBo;
    protected HtmlForm form1;
    #endregion

    #region 浏览器对象

    /// <summary>
    /// 声明一个Profile对象。
    /// </summary>
    protected new System.Web.Profile.DefaultProfile Profile
    {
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
        #region 支付宝
        // The three blocks are independent; another provider would need its own label control and
        // a key read the same way.
        if (Option.GetBoolean(11185))//判断是否启用支付宝
        {
            isAlipay.InnerText = "启用";
        }
        else
        {
            isAlipay.InnerText = "暂停";
        }
        #endregion

        #region QQ登录
        if (Option.GetBoolean(11189))//判断是否启用QQ登陆
        {
            isQQ.InnerText = "启用";
        }
        else
        {
            isQQ.InnerText = "暂停";
        }
        #endregion

        #region 微博
        if (Option.GetBoolean(11193))//判断是否启用微博登陆
        {
            isWeiBo.InnerText = "启用";
        }
        else
        {
            isWeiBo.InnerText = "暂停";
        }
        #endregion
    }
    #endregion
};
