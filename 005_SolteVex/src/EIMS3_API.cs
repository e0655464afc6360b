/*
 * Answers HTTP API calls by reading values from the current request, checking that VER equals 1,
 * and passing the other parameters, including timestamp and sign, to business objects. A wrong
 * version is answered with an XML message before any other parameter is read. The three 5000x
 * handlers write the string returned by APIWYZC straight to the response and turn any exception
 * into an XML message with code -1100. Every method reads HttpContext.Current, so it can run only
 * inside a live request.
 */
using System.Web;
using System.Web.Security;
using Shove;
using SolteVex.Site.Business.API;

/// <summary>
/// EIMS3_API 的摘要说明
/// </summary>
public class EIMS3_API
{
    /// <summary>
    /// 获取七巧板图标信息
    /// </summary>
    private void API40001()
    {
        // VER is parsed with -1 as the fallback, so anything other than exactly 1, including that
        // fallback, ends the call with code -1000 before APINaviData is created.
        int version = _Convert.StrToInt(HttpContext.Current.Request["VER"], -1);
        if (version != 1)
        {
            HttpContext.Current.Response.Write(APIMethod.BuildXMLMsg(-1000, "无效的版本号"));
            return;
        }
        string images = HttpContext.Current.Request["images"];
        string lastCacheTime = HttpContext.Current.Request["lastCacheTime"];
        string timestamp = HttpContext.Current.Request["timestamp"];
        string sign = HttpContext.Current.Request["sign"];
        int siteId = -1;
        // int.TryParse writes 0 to siteId when parsing fails, so the -1 start value never
        // survives: a missing or non-numeric siteId such as "abc" reaches GetImages as 0.
        int.TryParse(HttpContext.Current.Request["siteId"], out siteId);
        APINaviData navi = new APINaviData();
        // After the version check this method writes nothing to the response itself, and the call
        // is not inside a try/catch.
        navi.GetImages(siteId, images, lastCacheTime, timestamp, sign);
    }
    /// <summary>
    /// 添加超链接到内容管理平台
    /// </summary>
    private void API50001()
    {
        int version = _Convert.StrToInt(HttpContext.Current.Request["VER"], -1);
        if (version != 1)
        {
            // In this handler a wrong version is reported with code -1007.
            HttpContext.Current.Response.Write(APIMethod.BuildXMLMsg(-1007, "无效的版本号"));
            return;
        }
        int identityId = -1;
        int siteId = -1;
        string href = HttpContext.Current.Request["href"];
        string linkName = HttpContext.Current.Request["linkName"];
        string timestamp = HttpContext.Current.Request["timestamp"];
        string sign = HttpContext.Current.Request["sign"];
        int.TryParse(HttpContext.Current.Request["identityId"], out identityId);
        int.TryParse(HttpContext.Current.Request["siteId"], out siteId);
        APIWYZC home = new APIWYZC();
        // A bare catch turns any exception from the business call into the generic -1100 XML
        // message, so the client gets an XML body instead of an error page.
        try
        {
            HttpContext.Current.Response.Write(home.YunLianAddHtmlHref(siteId, identityId, href, linkName, timestamp, sign));
        }
        catch
        {
            HttpContext.Current.Response.Write(APIMethod.BuildXMLMsg(-1100, "其他异常"));
        }
    }

    /// <summary>
    /// 更新所有栏目和内容的最新链接到链接表
    /// </summary>
    private void API50002()
    {
        int version = _Convert.StrToInt(HttpContext.Current.Request["VER"], -1);
        if (version != 1)
        {
            HttpContext.Current.Response.Write(APIMethod.BuildXMLMsg(-1000, "无效的版本号"));
            return;
        }
        int identityId = -1;
        int siteId = -1;
        string href = HttpContext.Current.Request["href"];
        string linkName = HttpContext.Current.Request["linkName"];
        string timestamp = HttpContext.Current.Request["timestamp"];
        string sign = HttpContext.Current.Request["sign"];
        int.TryParse(HttpContext.Current.Request["identityId"], out identityId);
        int.TryParse(HttpContext.Current.Request["siteId"], out siteId);
        APIWYZC home = new APIWYZC();
        try
        {
            HttpContext.Current.Response.Write(home.YunLianUpdateHtmlHref(siteId, identityId, href, linkName, timestamp, sign));
        }
        catch
        {
            HttpContext.Current.Response.Write(APIMethod.BuildXMLMsg(-1100, "其他异常"));
        }
    }

    /// <summary>
    /// Reads only the ids, timestamp and sign; no href or linkName is passed to
    /// YunLianDeleteHtmlHref.
    /// </summary>
    private void API50003()
    {
        int version = _Convert.StrToInt(HttpContext.Current.Request["VER"], -1);
        if (version != 1)
        {
            HttpContext.Current.Response.Write(APIMethod.BuildXMLMsg(-1000, "无效的版本号"));
            return;
        }
        int identityId = -1;
        int siteId = -1;
        string timestamp = HttpContext.Current.Request["timestamp"];
        string sign = HttpContext.Current.Request["sign"];
        int.TryParse(HttpContext.Current.Request["identityId"], out identityId);
        int.TryParse(HttpContext.Current.Request["siteId"], out siteId);
        APIWYZC home = new APIWYZC();
        try
        {
            HttpContext.Current.Response.Write(home.YunLianDeleteHtmlHref(siteId, identityId, timestamp, sign));
        }
        catch
        {
            HttpContext.Current.Response.Write(APIMethod.BuildXMLMsg(-1100, "其他异常"));
        }
    }
}
