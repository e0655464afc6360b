/*
 * Handles the password-reset submit. It rebuilds the reset context from two cookies: the saved
 * mobile or email, then the matching check-info cookie. It rejects the request if either cookie is
 * missing or too short, or if the check time is more than 20 minutes old. It then sets the new
 * password on the one user matching the saved contact and saves it. On success it redirects to the
 * target URL.
 */
using System;

namespace SolteVex.Site.Control
{
	/// <summary>
	/// Link 提交（密码修改）
	/// </summary>
	public class EIMS_C_50004_Submit : IControlRun
	{
		private System.Web.UI.Page _Page;

		/// <summary>
		/// 创建抽象的一个实例
		/// </summary>
		public static IControlRun Create(System.Web.UI.Page page,int version,string nameTag)
		{
			return new EIMS_C_50004_Submit(page,version,nameTag);
		}

		private string _NameTag = string.Empty;
		protected EIMS_C_50004_Submit(System.Web.UI.Page page,int version,string nameTag)
		{
			this._Page = page;
			this._NameTag = nameTag;
		}

		public void Run()
		{
            var msg = string.Empty;
            // This default target is replaced by the first attribute of the postback control when
            // that value is not null. If the control is absent, nothing runs at all.
            string strUrl = "/EIMS_C_50001.aspx";
            Web.UI.WebControls.CyteNex_IsPostBack wcIsTrueToSend =this._Page.Form.FindControl("EIMS_C_50004_IsPostBack") as Web.UI.WebControls.CyteNex_IsPostBack;
            if(wcIsTrueToSend==null){
                return;
            }
            System.Collections.ArrayList attributeList = wcIsTrueToSend.AttributeList;
            Web.UI.WebControls.AttributeItem ai = (Web.UI.WebControls.AttributeItem)attributeList[0];
            if(ai.Value!=null){
                strUrl = ai.Value.ToString();
            }

            // The cookie is expected to hold comma-separated parts with empty parts dropped. Part
            // 0 is the mobile or email, and part 1 is the word "mobile" or "email". At least three
            // parts are required.
            string str = SolteVex.Site.Business.SitePublicFunction.GetCookieParas("_SeekPwdWay", true);//取出保存的手机或者邮箱地址
            string[] s = str.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            if (string.IsNullOrEmpty(str))
            {
                Business.SitePublicFunction.SysError(new Exception("非法参数"));
                return;
            }
            if (s.Length < 3)
            {
                Business.SitePublicFunction.SysError( new Exception("无效的参数"));
                return;
            }

            //判断验证的有效性
            string checkInfo="";
            // Any channel word other than "mobile" or "email" leaves checkInfo empty. That case
            // then fails with the same error as a missing cookie.
            if (s[1] == "mobile") {
                checkInfo = Business.SitePublicFunction.GetCookieParas("_MobileCheckInfo", true);
            }
            else if (s[1] == "email") { 
                checkInfo=Business.SitePublicFunction.GetCookieParas("_EmailCheckInfo", true);
            }
            if (string.IsNullOrEmpty(checkInfo))
            {
                Business.SitePublicFunction.SysError(new Exception("非法参数"));
                return;
            }
            string[] checkInfoParts = checkInfo.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            if (checkInfoParts.Length < 4)
            {
                Business.SitePublicFunction.SysError( new Exception("无效的参数"));
                return;
            }
            // The third part of the check info is the issue time. For example, an issue time of
            // 10:00 checked at 10:25 is 25 minutes old, which is over 20, so it is rejected.
            DateTime issuedAt=Shove._Convert.StrToDateTime(checkInfoParts[2].ToString(),DateTime.Now.ToString());
            if (DateTime.Now.Subtract(issuedAt).TotalMinutes > 20) {
                Business.SitePublicFunction.SysError(new Exception("对不起你的找回密码链接已经失效！如需找回请再次申请!"));
                return;
            }

       
            System.Web.UI.HtmlControls.HtmlInputControl hicNewPwd = this._Page.Form.FindControl("EIMS_C_50004_NewPwd") as System.Web.UI.HtmlControls.HtmlInputControl;
            string newPwd = Shove._Web.Utility.FilteSqlInfusion(hicNewPwd.Value);
            System.Threading.Thread.Sleep(200);
            // Both branches run the same steps with different lookup columns. Single quotes in the
            // contact value are doubled so the value stays inside the quoted SQL string.
            if (s[1] == "email")
            {
                var UserList = Service.UserCollection.Create().ChildrensByObject("Email='" + s[0].Replace("'", "''") + "'",string.Empty, 0, 0,out msg); 
                // If there is not exactly one matching user, the method returns without a redirect
                // and without an error page.
                if (UserList.Count != 1){ 
                    msg="无效的邮箱用户";
                    return;
                }
                var user = UserList[0];
                user.Password = newPwd;
                if (user.Update(out msg))
                {
                    this._Page.Response.Redirect(strUrl);
                }
                else { 
                    Site.Business.SitePublicFunction.SysError(new Exception("密码修改失败！")); 
                }

            }
            // This is a separate if, not else if, but part 1 can equal only one of the two words,
            // so at most one branch runs.
            if (s[1] == "mobile")
            {
                var UserList = Service.UserCollection.Create().ChildrensByObject("Mobile='"+s[0].Replace("'", "''") +"'",string.Empty, 0, 0,out msg); 
                if (UserList.Count != 1){ 
                    msg="无效的手机用户";
                    return;
                }
                var user = UserList[0];
                user.Password = (newPwd);
                if (user.Update(out msg))
                {
                    this._Page.Response.Redirect(strUrl);
                }
                else { 
                    Site.Business.SitePublicFunction.SysError(new Exception("密码修改失败！")); 
                }
            }
		}
	}
}
