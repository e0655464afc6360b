/*
 * Builds a server self-check page. On the first GET, Page_Load either converts text columns in a
 * SQLite database or runs the diagnostics. TestWRPower collects one HTML fragment from each check
 * into a single StringBuilder and puts it into resultdiv. The checks cover writable folders, one
 * project file, the cloud site lookup, service flags, and process statistics. Each check catches
 * its own failures and reports them as red entries, so one failing check does not stop the checks
 * after it. The remaining private helpers run separate actions that Page_Load does not call.
 */
using System;
using System.Data;
using System.Collections;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;

using SolteVex.Business;
using System.Collections.Generic;

public partial class CheckServer : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // Runs only on the initial request, so a postback from form1 renders nothing new and
        // leaves resultdiv as it was.
        if (!IsPostBack)
        {
            // Request["utf8"] is looked up across the query string, form, cookies and server
            // variables, and false is passed as the fallback. The early return means a conversion
            // request never renders the diagnostics.
            if(Shove._Convert.StrToBool(this.Page.Request["utf8"], false))
            {
                this.ConvertUtf8();
                return;
            }


            this.TestWRPower();
        }
    }

    /// <summary>
    /// 测试读写权限
    /// </summary>
    private void TestWRPower()
    {
        // Every helper returns a self-contained fragment that closes its own dl, so the order of
        // these appends is the order of the sections on the page.
        StringBuilder sbnrHTML = new StringBuilder();
        // MapPath("/") resolves to the physical root of the site, and all tested folders and the
        // project file are looked up directly under it.
        string strPath = System.Web.HttpContext.Current.Server.MapPath("/");

        sbnrHTML.Append("<div class=\"title\">测试路径权限</div>");
        sbnrHTML.Append(TestPath(Path.Combine(strPath, "App_Data")));
        sbnrHTML.Append(TestPath(Path.Combine(strPath, "Images")));
        sbnrHTML.Append(TestPath(Path.Combine(strPath, "Private")));
        sbnrHTML.Append(TestPath(Path.Combine(strPath, "App_Log")));
        sbnrHTML.Append(TestPath(Path.Combine(strPath, "ControlCaches")));

        // Directory.GetFiles can throw if the root cannot be listed. Only that failure produces
        // the red project-file entry here, because TestFile reports its own errors.
        try
        {
            string[] filelist = Directory.GetFiles(strPath);
            foreach (string strFileName in filelist)
            {
                // GetFiles already returns full paths, and Path.Combine returns a rooted second
                // argument unchanged, so this points at the listed file itself.
                FileInfo file = new FileInfo(Path.Combine(strPath, strFileName));
                // The extension comparison is case-sensitive, and only the first matching file is
                // tested because of the break. If no file matches, the page has no project-file
                // entry at all.
                if (file.Extension == ".eims")
                {
                    sbnrHTML.Append(this.TestFile(Path.Combine(strPath, strFileName)));

                    break;
                }
            }
        }
        catch (Exception ex)
        {
            sbnrHTML.Append("<dl><dt>测试工程文件:&nbsp;&nbsp;获取工程文件时失败'</dt>");
            sbnrHTML.Append("<dd>" + ex.Message + "</dd></dl>");
        }

        sbnrHTML.Append("<div class=\"title\">测试连接EIMS3云端</div>");
        sbnrHTML.Append(TestConnectEIMS());
        sbnrHTML.Append("<div class=\"title\">查看网站功能</div>");
        sbnrHTML.Append(ShowCacheService());
        sbnrHTML.Append("<div class=\"title\">Ajax支持测试</div>");
        // The dd with id ajaxresult is left empty here. This page renders no code that fills it.
        sbnrHTML.Append("<dl class=\"connecteims\"><dt>Ajax调用：</dt><dd id='ajaxresult'></dd></dl>");
        sbnrHTML.Append("<div class=\"title\">服务器信息</div>");
        // The empty catch drops the whole server-info block if any part of it throws, so only its
        // title is left. The helpers it calls already return the fallback text on their own
        // failures.
        try
        {
            sbnrHTML.Append(GetSrverInfo());

        }
        catch { }


        this.resultdiv.InnerHtml = sbnrHTML.ToString();
    }

    /// <summary>
    /// 测试路径权限
    /// </summary>
    /// <param name="path"></param>
    /// <returns></returns>
    private string TestPath(string path)
    {
        // Adds a trailing backslash, so the shown path reads as a folder and Path.Combine below
        // joins the probe file name onto it.
        path = path + "\\";
        StringBuilder result = new StringBuilder();
        result.Append("<dl><dt>测试路径:'" + path + "'</dt>");
        // A missing folder is reported and no probe file is created, so the test never creates the
        // folder.
        if (!Directory.Exists(path))
        {
            result.Append("<dd style=\"color:red;font-weight:600\">&nbsp;&nbsp;路径不存在</dd></dl>");
            return result.ToString();
        }
        // The probe file t.test is created, or opened if a previous run left it behind, then
        // written and deleted. The folder passes only if both create/write and delete succeed.
        string strFileName = Path.Combine(path, "t.test");
        try
        {
            // OpenOrCreate with a one-byte write overwrites only the first byte of any leftover
            // probe file. The using block closes the handle before the delete, which would
            // otherwise fail on an open file.
            using (FileStream fs = File.Open(strFileName, FileMode.OpenOrCreate))
            {
                byte[] info = new byte[1];
                fs.Write(info, 0, info.Length);
                fs.Flush();
            }
        }
        catch (Exception ex)
        {
            result.Append("<dd style=\"color:red;font-weight:600\">&nbsp;&nbsp;" + ex.Message + "</dd></dl>");
            return result.ToString();
        }
        // Deletion is checked separately because a folder can allow writing but not deleting. In
        // that case the probe file stays and the error is shown.
        try
        {
            File.Delete(strFileName);
        }
        catch (Exception ex)
        {
            result.Append("<dd style=\"color:red;font-weight:600\">&nbsp;&nbsp;" + ex.Message + "</dd></dl>");
            return result.ToString();
        }

        result.Append("<dd>&nbsp;&nbsp;测试成功</dd></dl>");
        return result.ToString();
    }
    /// <summary>
    /// 测试文件权限
    /// </summary>
    /// <param name="filePath"></param>
    /// <returns></returns>
    private string TestFile(string filePath)
    {
        // Checks read and write access on an existing file by reading its whole content and
        // writing the same bytes back. If both steps succeed, the content is unchanged.
        StringBuilder result = new StringBuilder();
        result.Append("<dl><dt>测试文件:'" + filePath + "'</dt>");
        // A missing file returns early, so the read-back-write test is never run against a path
        // that would create a new file.
        if (!File.Exists(filePath))
        {
            result.Append("<dd style=\"color:red;font-weight:600\">&nbsp;&nbsp;文件不存在</dd></dl>");
            return result.ToString();
        }

        byte[] bytes = new byte[0];

        try
        {
            bytes = File.ReadAllBytes(filePath);
        }
        catch (Exception ex)
        {
            result.Append("<dd style=\"color:red;font-weight:600\">&nbsp;&nbsp;" + ex.Message + "</dd></dl>");
            return result.ToString();
        }

        try
        {
            // WriteAllBytes replaces the file with the bytes just read. This is the step that
            // fails when the process can read the file but not write it.
            File.WriteAllBytes(filePath, bytes);
        }
        catch (Exception ex)
        {
            bytes = null;

            result.Append("<dd style=\"color:red;font-weight:600\">&nbsp;&nbsp;" + ex.Message + "</dd></dl>");
            return result.ToString();
        }
        finally
        {
            // The finally block clears the buffer on both the success and failure paths, so the
            // catch assignment above is repeated by it.
            bytes = null;
        }

        result.Append("<dd>&nbsp;&nbsp;测试成功</dd></dl>");
        return result.ToString();
    }

    /// <summary>
    /// 获得服务器信息
    /// </summary>
    /// <returns></returns>
    private string GetSrverInfo()
    {
        // Called inside the try in TestWRPower. The helpers called for the values below return the
        // fallback text on failure instead of throwing.
        StringBuilder result = new StringBuilder();

        result.Append("<dl class=\"serverInfo\">");
        result.Append("<dt class=\"serverInfo\">进程开始时间：</dt><dd>&nbsp;&nbsp;" + GetPrStart() + "</dd>");
        result.Append("<dt class=\"serverInfo\">虚拟内存: </dt><dd>&nbsp;&nbsp;" + Environment.WorkingSet / 1024 + "M</dd>");
        result.Append("<dt class=\"serverInfo\">Asp.Net 内存占用：</dt><dd>&nbsp;&nbsp;" + GetAspNetN() + "</dd>");
        result.Append("<dt class=\"serverInfo\">Asp.Net CPU时间：</dt><dd>&nbsp;&nbsp;" + GetAspNetCpu() + "</dd>");
        result.Append("<dt class=\"serverInfo\">当前程序占用内存：</dt><dd>&nbsp;&nbsp;" + GetServerAppN() + "</dd>");
        // Prints all four parts of Environment.Version, the runtime version of the running CLR.
        result.Append("<dt class=\"serverInfo\">.NET解释引擎版本：</dt><dd>&nbsp;&nbsp;.NET CLR" + Environment.Version.Major + "." + Environment.Version.Minor + "." + Environment.Version.Build + "." + Environment.Version.Revision + "</dd>");
        // The SERVER_SOFTWARE and HTTP_ACCEPT_LANGUAGE server variables come from the web server
        // and the client request. Either can be empty and is inserted as-is.
        result.Append("<dt class=\"serverInfo\">服务器IIS版本：</dt><dd style='color:red'>&nbsp;&nbsp;" + Request.ServerVariables["SERVER_SOFTWARE"] + "</dd>");
        result.Append("<dt class=\"serverInfo\">服务器区域语言：</dt><dd>&nbsp;&nbsp;" + Request.ServerVariables["HTTP_ACCEPT_LANGUAGE"] + "</dd>");

        result.Append("</dl>");
        return result.ToString();
    }

    /// <summary>
    /// 测试连接EIMS3
    /// </summary>
    private string TestConnectEIMS()
    {
        // The site id is read once and used both for display and for the cloud lookup below.
        long siteId = SolteVex.Site.Business.SitePublicValue.SiteId;

        StringBuilder result = new StringBuilder();
        result.Append("<dl class=\"connecteims\">");
        result.Append("<dt>当前站点ID：</dt><dd>&nbsp;&nbsp;" + siteId + "</dd>");
        result.Append("<dt>网站运行坏境：</dt><dd style=\"color:blue;font-weight:600\">&nbsp;&nbsp;" + (SolteVex.Site.Business.SitePublicValue.IsRunInBeta ? "测试环境(" + SolteVex.Site.Business.SitePublicValue.RunEnvironmentUrlPrefix + ")" : "正式环境") + "</dd>");
        result.Append("<dt>测试连接EIMS3服务器,获取站点信息：</dt>");

        string pError = string.Empty;
        DataRow dr = null;
        // The cloud client is disposed by the using block before the results are checked. Only the
        // returned row and the error text are kept.
        using (CloudBusinessLogic cloudBusinessLogic = new CloudBusinessLogic())
        {
            dr = cloudBusinessLogic.Cloud_Get_Site_SiteInfo(siteId, out pError);
        }

        // An empty error string counts as a successful call. A null row is still reported
        // separately, because the call can succeed yet return no site record.
        if (string.IsNullOrEmpty(pError))
        {
            if (dr == null)
            {
                result.Append("<dd style=\"color:red;font-weight:600\">&nbsp;&nbsp;服务器返回成功,但返回结果为空</dd>");
            }
            else
            {
                result.Append("<dd>&nbsp;&nbsp;测试成功</dd>");
            }
        }
        else
        {
            result.Append("<dd style=\"color:red;font-weight:600\">&nbsp;&nbsp;测试失败,因为&nbsp;" + pError + "</dd>");
        }
        // The owner line is appended whatever the lookup result, using the site info held by
        // SitePublicValue rather than the row just fetched.
        result.Append("<dt>拥有者：</dt><dd>&nbsp;&nbsp;" + SolteVex.Site.Business.SitePublicValue.SiteInfo.OwnerId + "</dd>");

        result.Append("</dl>");
        return result.ToString();
    }

    /// <summary>
    /// Lists the service flags, purchase states, expiry times and domains held by SitePublicValue
    /// as dt/dd pairs. Values are printed through their default string form.
    /// </summary>
    private string ShowCacheService()
    {
        StringBuilder result = new StringBuilder();
        result.Append("<dl class=\"connecteims\">");

        //PC网站
        result.Append("<dt>PC网站：</dt><dd>&nbsp;&nbsp;" + (SolteVex.Site.Business.SitePublicValue.IsEPlus ? SolteVex.Site.Business.SitePublicValue.Service.IsOpenPCSite : 1) + "</dd>");
        //手机网站
        result.Append("<dt>手机网站：</dt><dd>&nbsp;&nbsp;" + SolteVex.Site.Business.SitePublicValue.Service.IsOpenMobile + "</dd>");
        //微信
        result.Append("<dt>微信功能：</dt><dd>&nbsp;&nbsp;" + SolteVex.Site.Business.SitePublicValue.Service.IsOpenWeChat + "</dd>");
        //APP
        result.Append("<dt>APP功能：</dt><dd>&nbsp;&nbsp;" + SolteVex.Site.Business.SitePublicValue.Service.IsOpenApp + "</dd>");
        //静态化
        result.Append("<dt>静态化：</dt><dd>&nbsp;&nbsp;" + SolteVex.Site.Business.SitePublicValue.Service.IsOpenAspxToHtml + "</dd>");
        //已购买
        result.Append("<dt>已购买PC网站：</dt><dd>&nbsp;&nbsp;" + (SolteVex.Site.Business.SitePublicValue.IsEPlus ? SolteVex.Site.Business.SitePublicValue.Service.IsBuyPC.ToString() : "true") + "</dd>");
        // Unlike the PC entries above, the mobile, WeChat and app purchase flags are printed
        // directly, with no IsEPlus branch.
        result.Append("<dt>已购买手机网站：</dt><dd>&nbsp;&nbsp;" + SolteVex.Site.Business.SitePublicValue.Service.IsBuyMobile + "</dd>");
        result.Append("<dt>已购买微信功能：</dt><dd>&nbsp;&nbsp;" + SolteVex.Site.Business.SitePublicValue.Service.IsBuyWeixin + "</dd>");
        result.Append("<dt>已购买APP：</dt><dd>&nbsp;&nbsp;" + SolteVex.Site.Business.SitePublicValue.Service.IsBuyApp + "</dd>");

        result.Append("<dt>PC云网站试用到期时间：</dt><dd>&nbsp;&nbsp;" + SolteVex.Site.Business.SitePublicValue.Service.PcReleaseTestExpireTime + "</dd>");
        result.Append("<dt>PC云网站开通到期时间：</dt><dd>&nbsp;&nbsp;" + SolteVex.Site.Business.SitePublicValue.Service.PcOpenExpireTime + "</dd>");

        result.Append("<dt>手机云网站试用到期时间：</dt><dd>&nbsp;&nbsp;" + SolteVex.Site.Business.SitePublicValue.Service.MobileReleaseTestExpireTime + "</dd>");
        result.Append("<dt>手机云网站开通到期时间：</dt><dd>&nbsp;&nbsp;" + SolteVex.Site.Business.SitePublicValue.Service.MobileOpenExpireTime + "</dd>");

        result.Append("<dt>微信云网站试用到期时间：</dt><dd>&nbsp;&nbsp;" + SolteVex.Site.Business.SitePublicValue.Service.WeixinReleaseTestExpireTime + "</dd>");
        result.Append("<dt>微信云网站开通到期时间：</dt><dd>&nbsp;&nbsp;" + SolteVex.Site.Business.SitePublicValue.Service.WeixinOpenExpireTime + "</dd>");

        result.Append("<dt>APP云网站试用到期时间：</dt><dd>&nbsp;&nbsp;" + SolteVex.Site.Business.SitePublicValue.Service.AppReleaseTestExpireTime + "</dd>");
        result.Append("<dt>APP云网站开通到期时间：</dt><dd>&nbsp;&nbsp;" + SolteVex.Site.Business.SitePublicValue.Service.AppOpenExpireTime + "</dd>");

        result.Append("<dt>--------------</dt><dd>&nbsp;&nbsp;</dd>");
        result.Append("<dt>手机站点域名：</dt><dd>&nbsp;&nbsp;" + SolteVex.Site.Business.SitePublicValue.SiteInfo.MobileDomain + "</dd>");
        result.Append("<dt>PC站点域名：</dt><dd>&nbsp;&nbsp;" + SolteVex.Site.Business.SitePublicValue.SiteInfo.Domain + "</dd>");
        result.Append("<dt>站点行业Id：</dt><dd>&nbsp;&nbsp;" + SolteVex.Site.Business.SitePublicValue.SiteInfo.Industry + "</dd>");

        result.Append("</dl>");
        return result.ToString();
    }

    /// <summary>
    /// 获得服务器占用空间
    /// </summary>
    /// <returns></returns>
    private string GetServerAppN()
    {
        // GC.GetTotalMemory(false) reports managed heap bytes without forcing a collection.
        // Dividing by 1024*1024 and formatting with N2 turns 52428800 into "50.00M". The group and
        // decimal separators follow the current culture.
        try
        {
            return (System.GC.GetTotalMemory(false) / (1024.0 * 1024.0)).ToString("N2") + "M";
        }
        catch
        {
            return "未知";
        }
    }

    /// <summary>
    /// 获得AspNet工作集
    /// </summary>
    /// <returns></returns>
    private string GetAspNetN()
    {
        // WorkingSet64 is the physical memory of the whole worker process, not just the managed
        // heap, so it is normally larger than the figure from GetServerAppN.
        try
        {
            return (System.Diagnostics.Process.GetCurrentProcess().WorkingSet64 / (1024.0 * 1024.0)).ToString("N2") + "M";
        }
        catch
        {
            return "未知";
        }
    }

    /// <summary>
    /// Cpu占用时间
    /// </summary>
    /// <returns></returns>
    private string GetAspNetCpu()
    {
        try
        {
            // TotalProcessorTime adds up user and kernel CPU time since the process started. N0
            // rounds to whole seconds, so 12.6 seconds is shown as "13".
            System.TimeSpan cpuTimeSpan = System.Diagnostics.Process.GetCurrentProcess().TotalProcessorTime;
            return cpuTimeSpan.TotalSeconds.ToString("N0");
        }
        catch
        {
            return "未知";
        }
    }

    /// <summary>
    /// 获得进程开始时间
    /// </summary>
    /// <returns></returns>
    private string GetPrStart()
    {
        try
        {
            // StartTime is formatted with the default DateTime string of the current culture.
            // Access to the process can throw, which returns the fallback text.
            return System.Diagnostics.Process.GetCurrentProcess().StartTime.ToString();
        }
        catch
        {
            return "未知";
        }
    }

    /// <summary>
    /// 检测控件返回是否支持
    /// </summary>
    /// <param name="obj">控件名称</param>
    /// <returns></returns>
    private string Check(string obj)
    {
        // Server.CreateObject creates a COM object by its ProgID. Any exception, including an
        // unregistered ProgID, is reported as not supported, and the created object is discarded.
        try
        {
            Server.CreateObject(obj);
            return "支持";
        }
        catch
        {
            return "不支持";
        }
    }

    /// <summary>
    /// Runs the account write of the online payment flow with fixed manager, order and amount
    /// values and a log named OnlinePay_Alipay. The same order id serves as both transaction
    /// numbers in the description text.
    /// </summary>
    private void TestPayLogic()
    {
        long managerID = 1;
        long orderID = 11;
        double money = 500;
        double paidMoney = 0;

        SolteVex.Site.Business.SiteBackGroundLogic.EBOption option = new SolteVex.Site.Business.SiteBackGroundLogic.EBOption();
        SolteVex.Site.Business.SiteFrontBaseLogic.User user = new SolteVex.Site.Business.SiteFrontBaseLogic.User();
        SolteVex.Site.Log.OnlinePayLog log = SolteVex.Site.Log.OnlinePayLog.Create("OnlinePay_Alipay");

        int accountResult = SolteVex.Site.Business.OnlinePayLogic.PayLogic.WriteUserAccount(managerID, orderID, money, paidMoney,
    "系统交易号：" + orderID.ToString() + ",支付宝交易号：" + orderID.ToString(), "中国交通银行",
    option, user, log);

        // WriteUserAccount return codes 0 and 1 are both treated as success. Any other value is
        // logged as fatal.
        if (accountResult == 0 || accountResult == 1)
        {
            //帐户修改成功
            log.Info("在线支付：充值成功！(Notify)支付号：" + orderID);

            //如果充值成功
            Response.Write("success");//请不要修改或删除
            // Response.End stops the page after the plain-text reply, so nothing else is rendered
            // into the response.
            Response.End();
        }
        else
        {
            //帐户修改失败
            log.Fatal("在线支付：写入返回数据出错！(Notify)支付号：" + orderID);

            //出错则返回错误码
            Response.Write("fail");//请不要修改或删除
            Response.End();
        }
    }

    /// <summary>
    /// Rewrites the listed rich-text columns in place for every row of each table. The loops run
    /// one after another over the same factory connection.
    /// </summary>
    private void ConvertUtf8()
    {
        // The conversion only runs when the data provider is sqlite. For any other provider, this
        // method writes nothing to the response.
        if (SolteVex.Site.Business.SitePublicValue.DataProvider != "sqlite")
            return;

        Shove.DatabaseFactory.Factory factory = new Shove.DatabaseFactory.FactoryManager().factory;
        DataTable dt = null;
        try
        {
            // Each Open selects only Id plus the columns to rewrite. Empty filter and order
            // arguments and zero paging values are passed, so all rows are read.
            dt = factory.Open("T_News", new  Shove.DatabaseFactory.Factory.FieldCollect("Id","Content","M_Content"), "", "", 0, 0);
            foreach(DataRow dr in dt.Rows)
            {
                // The string is encoded to gb2312 bytes, converted from gb2312 to UTF-8 bytes,
                // then decoded as UTF-8. The net result is the same text, except that characters
                // with no gb2312 mapping are replaced by the encoder fallback. So "ab" followed by
                // an unmappable character comes back as "ab&nbsp; ".
                string content = Encoding.UTF8.GetString(Encoding.Convert(
			        Encoding.GetEncoding("gb2312"), //源编码格式
			        Encoding.UTF8,                  //目标编码格式
			        Encoding.GetEncoding("gb2312", new EncoderReplacementFallback("&nbsp; "), DecoderFallback.ReplacementFallback).GetBytes(dr["Content"].ToString())));//源字符串
                string mContent = Encoding.UTF8.GetString(Encoding.Convert(
			        Encoding.GetEncoding("gb2312"),
			        Encoding.UTF8,
			        Encoding.GetEncoding("gb2312", new EncoderReplacementFallback("&nbsp; "), DecoderFallback.ReplacementFallback).GetBytes(dr["M_Content"].ToString())));

                // Each row is updated by its own Id, with the new values in the same order as the
                // field list. Content pairs with content and M_Content with mContent.
                factory.Update("T_News"
                    , new Shove.DatabaseFactory.Factory.FieldCollect(new string[]{"Content", "M_Content"})
                    , new Shove.DatabaseFactory.Factory.FieldValueCollect(new object[]{content, mContent})
                    ,"Id=" + dr["Id"].ToString());
            }

            // The same gb2312 round trip is applied to both the Introduce and M_Introduce columns
            // of every news type.
            dt = factory.Open("T_NewsTypes", new  Shove.DatabaseFactory.Factory.FieldCollect("Id","Introduce","M_Introduce"), "", "", 0, 0);
            foreach(DataRow dr in dt.Rows)
            {
                string introduce = Encoding.UTF8.GetString(Encoding.Convert(
                    Encoding.GetEncoding("gb2312"), 
                    Encoding.UTF8,
                    Encoding.GetEncoding("gb2312", new EncoderReplacementFallback("&nbsp; "), DecoderFallback.ReplacementFallback).GetBytes(dr["Introduce"].ToString())));
                string mIntroduce = Encoding.UTF8.GetString(Encoding.Convert(
                    Encoding.GetEncoding("gb2312"), 
                    Encoding.UTF8,
                    Encoding.GetEncoding("gb2312", new EncoderReplacementFallback("&nbsp; "), DecoderFallback.ReplacementFallback).GetBytes(dr["M_Introduce"].ToString())));

                factory.Update("T_NewsTypes"
                    , new Shove.DatabaseFactory.Factory.FieldCollect(new string[]{"Introduce", "M_Introduce"})
                    , new Shove.DatabaseFactory.Factory.FieldValueCollect(new object[]{introduce, mIntroduce})
                    ,"Id=" + dr["Id"].ToString());
            }


            dt = factory.Open("T_Products", new  Shove.DatabaseFactory.Factory.FieldCollect("Id","Introduce","M_Introduce"), "", "", 0, 0);
            foreach(DataRow dr in dt.Rows)
            {
                string introduce = Encoding.UTF8.GetString(Encoding.Convert(
                    Encoding.GetEncoding("gb2312"), 
                    Encoding.UTF8,
                    Encoding.GetEncoding("gb2312", new EncoderReplacementFallback("&nbsp; "), DecoderFallback.ReplacementFallback).GetBytes(dr["Introduce"].ToString())));
                string mIntroduce = Encoding.UTF8.GetString(Encoding.Convert(
                    Encoding.GetEncoding("gb2312"), 
                    Encoding.UTF8,
                    Encoding.GetEncoding("gb2312", new EncoderReplacementFallback("&nbsp; "), DecoderFallback.ReplacementFallback).GetBytes(dr["M_Introduce"].ToString())));

                factory.Update("T_Products"
                    , new Shove.DatabaseFactory.Factory.FieldCollect(new string[]{"Introduce", "M_Introduce"})
                    , new Shove.DatabaseFactory.Factory.FieldValueCollect(new object[]{introduce, mIntroduce})
                    ,"Id=" + dr["Id"].ToString());
            }

            dt = factory.Open("T_ProductTypes", new  Shove.DatabaseFactory.Factory.FieldCollect("Id","Introduce","M_Introduce"), "", "", 0, 0);
            foreach(DataRow dr in dt.Rows)
            {
                string introduce = Encoding.UTF8.GetString(Encoding.Convert(
                    Encoding.GetEncoding("gb2312"), 
                    Encoding.UTF8,
                    Encoding.GetEncoding("gb2312", new EncoderReplacementFallback("&nbsp; "), DecoderFallback.ReplacementFallback).GetBytes(dr["Introduce"].ToString())));
                string mIntroduce = Encoding.UTF8.GetString(Encoding.Convert(
                    Encoding.GetEncoding("gb2312"), 
                    Encoding.UTF8,
                    Encoding.GetEncoding("gb2312", new EncoderReplacementFallback("&nbsp; "), DecoderFallback.ReplacementFallback).GetBytes(dr["M_Introduce"].ToString())));

                factory.Update("T_ProductTypes"
                    , new Shove.DatabaseFactory.Factory.FieldCollect(new string[]{"Introduce", "M_Introduce"})
                    , new Shove.DatabaseFactory.Factory.FieldValueCollect(new object[]{introduce, mIntroduce})
                    ,"Id=" + dr["Id"].ToString());
            }

            // T_JobTypes has only an Introduce column in this selection, so a single value is
            // rewritten per row.
            dt = factory.Open("T_JobTypes", new  Shove.DatabaseFactory.Factory.FieldCollect("Id","Introduce"), "", "", 0, 0);
            foreach(DataRow dr in dt.Rows)
            {
                string introduce = Encoding.UTF8.GetString(Encoding.Convert(
                    Encoding.GetEncoding("gb2312"), 
                    Encoding.UTF8,
                    Encoding.GetEncoding("gb2312", new EncoderReplacementFallback("&nbsp; "), DecoderFallback.ReplacementFallback).GetBytes(dr["Introduce"].ToString())));

                factory.Update("T_JobTypes"
                    , new Shove.DatabaseFactory.Factory.FieldCollect(new string[]{"Introduce"})
                    , new Shove.DatabaseFactory.Factory.FieldValueCollect(new object[]{introduce})
                    ,"Id=" + dr["Id"].ToString());
            }

            // For T_Jobs the converted column is Description, written back under the same name.
            dt = factory.Open("T_Jobs", new  Shove.DatabaseFactory.Factory.FieldCollect("Id","Description"), "", "", 0, 0);
            foreach(DataRow dr in dt.Rows)
            {
                string content = Encoding.UTF8.GetString(Encoding.Convert(
			        Encoding.GetEncoding("gb2312"), //源编码格式
			        Encoding.UTF8,                  //目标编码格式
			        Encoding.GetEncoding("gb2312", new EncoderReplacementFallback("&nbsp; "), DecoderFallback.ReplacementFallback).GetBytes(dr["Description"].ToString())));

                factory.Update("T_Jobs"
                    , new Shove.DatabaseFactory.Factory.FieldCollect(new string[]{"Description"})
                    , new Shove.DatabaseFactory.Factory.FieldValueCollect(new object[]{content})
                    ,"Id=" + dr["Id"].ToString());
            }


            dt = factory.Open("T_JobTypes", new  Shove.DatabaseFactory.Factory.FieldCollect("Id","Introduce"), "", "", 0, 0);
            foreach(DataRow dr in dt.Rows)
            {
                string introduce = Encoding.UTF8.GetString(Encoding.Convert(
                    Encoding.GetEncoding("gb2312"), 
                    Encoding.UTF8,
                    Encoding.GetEncoding("gb2312", new EncoderReplacementFallback("&nbsp; "), DecoderFallback.ReplacementFallback).GetBytes(dr["Introduce"].ToString())));

                factory.Update("T_JobTypes"
                    , new Shove.DatabaseFactory.Factory.FieldCollect(new string[]{"Introduce"})
                    , new Shove.DatabaseFactory.Factory.FieldValueCollect(new object[]{introduce})
                    ,"Id=" + dr["Id"].ToString());
            }


            // Files and their types go through the same two-column conversion as news and
            // products.
            dt = factory.Open("T_Files", new  Shove.DatabaseFactory.Factory.FieldCollect("Id","Introduce","M_Introduce"), "", "", 0, 0);
            foreach(DataRow dr in dt.Rows)
            {
                string introduce = Encoding.UTF8.GetString(Encoding.Convert(
                    Encoding.GetEncoding("gb2312"), 
                    Encoding.UTF8,
                    Encoding.GetEncoding("gb2312", new EncoderReplacementFallback("&nbsp; "), DecoderFallback.ReplacementFallback).GetBytes(dr["Introduce"].ToString())));
                string mIntroduce = Encoding.UTF8.GetString(Encoding.Convert(
                    Encoding.GetEncoding("gb2312"), 
                    Encoding.UTF8,
                    Encoding.GetEncoding("gb2312", new EncoderReplacementFallback("&nbsp; "), DecoderFallback.ReplacementFallback).GetBytes(dr["M_Introduce"].ToString())));

                factory.Update("T_Files"
                    , new Shove.DatabaseFactory.Factory.FieldCollect(new string[]{"Introduce", "M_Introduce"})
                    , new Shove.DatabaseFactory.Factory.FieldValueCollect(new object[]{introduce, mIntroduce})
                    ,"Id=" + dr["Id"].ToString());
            }

            dt = factory.Open("T_FileTypes", new  Shove.DatabaseFactory.Factory.FieldCollect("Id","Introduce","M_Introduce"), "", "", 0, 0);
            foreach(DataRow dr in dt.Rows)
            {
                string introduce = Encoding.UTF8.GetString(Encoding.Convert(
                    Encoding.GetEncoding("gb2312"), 
                    Encoding.UTF8,
                    Encoding.GetEncoding("gb2312", new EncoderReplacementFallback("&nbsp; "), DecoderFallback.ReplacementFallback).GetBytes(dr["Introduce"].ToString())));
                string mIntroduce = Encoding.UTF8.GetString(Encoding.Convert(
                    Encoding.GetEncoding("gb2312"), 
                    Encoding.UTF8,
                    Encoding.GetEncoding("gb2312", new EncoderReplacementFallback("&nbsp; "), DecoderFallback.ReplacementFallback).GetBytes(dr["M_Introduce"].ToString())));

                factory.Update("T_FileTypes"
                    , new Shove.DatabaseFactory.Factory.FieldCollect(new string[]{"Introduce", "M_Introduce"})
                    , new Shove.DatabaseFactory.Factory.FieldValueCollect(new object[]{introduce, mIntroduce})
                    ,"Id=" + dr["Id"].ToString());
            }

            dt = factory.Open("T_LinkTypes", new  Shove.DatabaseFactory.Factory.FieldCollect("Id","Introduce","M_Introduce"), "", "", 0, 0);
            foreach(DataRow dr in dt.Rows)
            {
                string introduce = Encoding.UTF8.GetString(Encoding.Convert(
                    Encoding.GetEncoding("gb2312"), 
                    Encoding.UTF8,
                    Encoding.GetEncoding("gb2312", new EncoderReplacementFallback("&nbsp; "), DecoderFallback.ReplacementFallback).GetBytes(dr["Introduce"].ToString())));
                string mIntroduce = Encoding.UTF8.GetString(Encoding.Convert(
                    Encoding.GetEncoding("gb2312"), 
                    Encoding.UTF8,
                    Encoding.GetEncoding("gb2312", new EncoderReplacementFallback("&nbsp; "), DecoderFallback.ReplacementFallback).GetBytes(dr["M_Introduce"].ToString())));

                factory.Update("T_LinkTypes"
                    , new Shove.DatabaseFactory.Factory.FieldCollect(new string[]{"Introduce", "M_Introduce"})
                    , new Shove.DatabaseFactory.Factory.FieldValueCollect(new object[]{introduce, mIntroduce})
                    ,"Id=" + dr["Id"].ToString());
            }


            // The connection is closed before the completion message. The catch closes it too, so
            // both paths leave the factory closed.
            factory.Close();
            this.Page.Response.Write("转换完成");
        }
        catch(Exception ex)
        {
            // On any failure the error is recorded and no message is written, so the response
            // stays empty. Tables processed before the failing row have already been updated.
            factory.Close();
            SolteVex.Site.Business.SitePublicFunction.RecordError(ex);
        }
    }

    private void RebuildView()
    {
        string message = string.Empty;

        // RefreshAllViews is called with the Article menu type. A false result carries its reason
        // in message, which is recorded as an exception before the failure text is written.
        if (false == SolteVex.Site.Business.SiteRefreshView.RefreshAllViews((int)SolteVex.Site.Business.SiteRefreshView.ConstMenuType.Article, out message))
        {
            SolteVex.Site.Business.SitePublicFunction.RecordError(new Exception(message));
            this.Page.Response.Write("重建视图失败");

            return;
        }

        this.Page.Response.Write("重建视图完成");
    }

    /// <summary>
    /// Starts three background threads that each run ThreadInvoke at the same time. Being
    /// background threads, they do not keep the process alive, and the method returns without
    /// waiting for them.
    /// </summary>
    private void ThreadTestMethod()
    {

        Thread thread1 = new Thread(new ThreadStart(ThreadInvoke));
        thread1.IsBackground = true;

        Thread thread2 = new Thread(new ThreadStart(ThreadInvoke));
        thread2.IsBackground = true;

        Thread thread3 = new Thread(new ThreadStart(ThreadInvoke));
        thread3.IsBackground = true;

        thread1.Start();
        thread2.Start();
        thread3.Start();
    }

    private void ThreadInvoke()
    {
        // The source declares SolteVex.EIMS_C_3 with an empty SolteVexMain that takes the page.
        // The type and method names passed to ExecuteCodeBlock below must match these
        // declarations.
        string code = @"
            using System;
            using System.Data;
            using System.Data.SqlClient;
            using System.Collections;
            using System.Collections.Generic;
            using System.Text.RegularExpressions;
            using System.Drawing;
            using System.Web;
            using System.Web.UI;
            using System.Web.UI.WebControls;
            using System.Web.UI.HtmlControls;

            namespace SolteVex
            {
                public class EIMS_C_3
                {
                    public EIMS_C_3() {}

                    public void SolteVexMain(System.Web.UI.Page Page)
                    {
                    }
                }
            }";
        // The list starts empty and is passed by ref, so ExecuteCodeBlock may fill it. The current
        // page instance is passed as the argument to SolteVexMain.
        IList<string> assembly = new List<string>();
        DynamicCode.CShap.ExecuteCodeBlock("SolteVex.EIMS_C_3", "SolteVexMain", code, ref assembly, this.Page);
    }
}
