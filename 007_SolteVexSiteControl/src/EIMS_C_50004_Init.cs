/*
 * Checks on load that a password retrieval request is still valid. It requires a logged-in user
 * and reads the chosen way from one cookie. It then reads the matching mobile or email check data
 * from another cookie and reports expiry when the stored time is more than 20 minutes old. Each
 * failed step reports through SitePublicFunction and stops Run.
 */
namespace SolteVex.Site.Control
{
    using SolteVex.Site.Service;
    using System;
    using System.Web;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using SolteVex.Site.Business;

    using Shove;

    public class EIMS_C_50004_Init : IControlRun
    {
        #region Shove_ControlGenerator
// Web 窗体设计器生成的代码。
#region Web 窗体设计器生成的代码
//[LqsMemo] Control_Instance_Variable
#region 实例化变量
private System.Web.UI.Page _Page;
#endregion


public static IControlRun Create(System.Web.UI.Page page, int version, string nameTag) {
return new EIMS_C_50004_Init(page, version, nameTag);
}

private string _NameTag = string.Empty;

protected EIMS_C_50004_Init(System.Web.UI.Page page, int version, string nameTag)
{
#region Control_Begin
this._Page = page;
//[LqsMemo] Control_Instance_Assignment
#region 赋实例值
this._NameTag = nameTag;
#endregion
#endregion
}

#endregion
#endregion
        public void Run()
        {

            User CurUser = User.Current();
            if (!CurUser.IsLogin)
            {
                // A visitor who is not logged in gets return message 10011 with no arguments, and
                // no cookies are read.
                SitePublicFunction.BuildReturnMsg(10011, new string[] { });
                return;
            }

            string para = SitePublicFunction.GetCookieParas("_SeekPwdWay", true);
            if (string.IsNullOrEmpty(para))
            {
                SitePublicFunction.SysError(new Exception("非法参数"));
                return;
            }

            // Empty entries are dropped, so "a,,mobile" splits into two parts and fails the length
            // check; the way is the second part.
            string[] ts = para.Split((",").ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
            if (ts.Length < 3)
            {
                SitePublicFunction.SysError(new Exception("无效的参数"));
                return;
            }

            string checkInfo = string.Empty;
            // A way other than "mobile" or "email" leaves checkInfo empty, which is reported below
            // as an illegal parameter.
            if (ts[1] == "mobile")
            {
                checkInfo = SitePublicFunction.GetCookieParas("_MobileCheckInfo", true);
            }
            else if(ts[1] == "email")
            {
                checkInfo = SitePublicFunction.GetCookieParas("_EmailCheckInfo", true);
            }

            if (string.IsNullOrEmpty(checkInfo))
            {
                SitePublicFunction.SysError(new Exception("非法参数"));
                return;
            }

            string[] ss = checkInfo.Split((",").ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
            if (ss.Length < 4)
            {
                SitePublicFunction.SysError(new Exception("无效的参数"));
                return;
            }

            // The third part is the stored time; if it cannot be parsed, the current time is used,
            // so the age is about zero and the request passes.
            DateTime Now = _Convert.StrToDateTime(ss[2].ToString(), DateTime.Now.ToString());

            // For example, a stamp 25 minutes old gives 25 > 20 and reports expiry, while one
            // exactly 20 minutes old passes.
            if (DateTime.Now.Subtract(Now).TotalMinutes > 20)
            {
                SitePublicFunction.SysError(new Exception("对不起你的找回密码链接已经失效！如需找回请再次申请!"));
            }

        }
    }
}
