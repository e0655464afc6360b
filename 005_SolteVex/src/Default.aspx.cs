/*
 * Builds the admin frameset on first load. It first prepares the private directory and the upload
 * size limit. It then reads page, option and nId from the request and turns option and nId into a
 * query string. The left iframe points at the admin menu and the right iframe at the requested
 * manager page, both carrying that query. When page is missing, or neither option nor nId was
 * sent, it returns early and both frames keep the sources from the markup.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using SolteVex.Site.Business;
using SolteVex.Ajax.Admin;
using Shove;

public partial class Default : AdminBasePage
{
    //====================Event====================
    #region

    //===================== Page_load ====================

    # region

    /// ***********************************************************************************
    /// 名    称：Page_Load
    /// 功    能：页面载入
    /// 入口参数：sender：对象
    ///           e：事件变量
    /// 出口参数：无
    /// 创建日期：2012/2/16
    /// 调用提示：
    /// ***********************************************************************************
    protected void Page_Load (object sender, EventArgs e)
    {
        if (!this.IsPostBack)
        {
            // Runs only on the first request; postbacks skip the setup and the iframe source
            // changes.
            this.BindData();
        }
    }

    /// ***********************************************************************************
    /// 名    称：BindData
    /// 功    能：绑定数据
    /// 入口参数：无
    /// 出口参数：无
    /// 创建日期：2012/2/17
    /// 调用提示：传递参数过来决定left.aspx，right.aspx的Src格式
    /// ***********************************************************************************
    private void BindData ()
    {
        //创建目录的时候使用
        EIMS3_BPublicFunction.CheckPrivateDirectory();

        //设置文件的大小最大大小
        DataListFunction.SetMaxUploadFileSize();



        string pageType = "";
        int nOption = -1;
        long nId = -1;
        string strCode = "";

        string sitedomain = EIMS3_BPublicFunction.GetUrl();
        if (System.Web.HttpContext.Current.Request["page"] != null)
        {
            pageType = System.Web.HttpContext.Current.Request["page"].ToString();
        }


        if (System.Web.HttpContext.Current.Request["option"] != null)
        {
            nOption = _Convert.StrToInt(System.Web.HttpContext.Current.Request["option"], -1);
        }



        if (System.Web.HttpContext.Current.Request["nId"] != null)
        {
            // nId gets the same treatment: an unparseable value becomes -1 but is still added to
            // the query.
            nId = _Convert.StrToLong(System.Web.HttpContext.Current.Request["nId"], -1);
        }


        // Whichever parameter comes first starts with '?', and nId follows with '&'. For example,
        // option=3 and nId=15 give "?option=3&nId=15", while nId=15 alone gives "?nId=15".
        strCode += string.IsNullOrEmpty(System.Web.HttpContext.Current.Request["option"]) ? "" : "?option=" + nOption;
        if (string.IsNullOrEmpty(strCode))
        {
            strCode += string.IsNullOrEmpty(System.Web.HttpContext.Current.Request["nId"]) ? "" : "?nId=" + nId;
        }
        else
        {
            strCode += string.IsNullOrEmpty(System.Web.HttpContext.Current.Request["nId"]) ? "" : "&nId=" + nId;
        }


        // Both a page name and at least one of option or nId are required before any iframe source
        // is set.
        if (string.IsNullOrEmpty(pageType) || string.IsNullOrEmpty(strCode))
        {
            //如果是Web.Admin/的Defalut.aspx默认从Private/Admin目录下读取
            return;
        }
        else
        {
            // For example, page=X.aspx with option=3 gives pageType "X.aspx?option=3".
            pageType = pageType + strCode;
        }

        this.left.Attributes["src"] = sitedomain + "/Admin/left.aspx" + strCode;


        if (pageType.StartsWith("http://"))
        {
            this.right.Attributes["src"] = pageType;
        }
        else
        {
            this.right.Attributes["src"] = sitedomain + "/Admin/Managers/" + pageType;
        }
    }

    #endregion 
    #endregion


}
