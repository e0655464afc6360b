/*
 * Confirms a member's email from an activation link. Run reads the link lifetime in hours from the
 * control with the fixed ID EIMS_C_40026_IsPostBack. It then takes the active query value,
 * URL-decodes it when it still looks encoded, and decrypts it into three comma-separated parts:
 * user id, send time and new email. An unknown user, an already confirmed email or an expired link
 * stops the run. Otherwise the email is replaced if it differs, marked as confirmed and saved.
 */
using System;
using System.Web;
using System.Web.UI;
using SolteVex.Site.Business;
using SolteVex.Site.Service;
using SolteVex.Web.UI.WebControls;
using Shove;
namespace SolteVex.Site.Control
{
    /// <summary>
    /// 邮箱认证
    /// </summary>
    public class EIMS_C_40026 : IControlRun
    {
        private Page _Page;
        public static IControlRun Create(Page page, int version, string nameTag)
        {
            return new EIMS_C_40026(page, version, nameTag);
        }
        private string _NameTag = string.Empty;
        protected EIMS_C_40026(Page page, int version, string nameTag) { this._Page = page; this._NameTag = nameTag; }
        public void Run()
        {
            CyteNex_IsPostBack postBack = this._Page.Form.FindControl("EIMS_C_40026_IsPostBack") as CyteNex_IsPostBack;
            if (postBack == null)
            {
                SitePublicFunction.Alert(_Page, "出现错误，没有找到ID为\"EIMS_C_40026_IsPostBack\"的元素");
                return;
            }
            int timeOut = 24;
            var allAttributeList = postBack.AttributeList;
            //超时时长
            AttributeItem timeOutAttribute = (AttributeItem)allAttributeList[0];
            // The lifetime is in hours; a missing or non-numeric value parses to -1, which makes
            // every link count as expired.
            timeOut = _Convert.StrToInt(timeOutAttribute.Value, -1);

            string strActive = this._Page.Request["active"] == null ? string.Empty : this._Page.Request["active"].ToString();
            if (string.IsNullOrEmpty(strActive)) return;
            // Decoding is applied only when a %2 sequence is present, so an already decoded value
            // is not decoded twice.
            if (strActive.Contains("%2"))
            {
                strActive = HttpUtility.UrlDecode(strActive);
            }
            try
            {
                // Any decryption failure is logged as an invalid parameter, and the page renders
                // without a message.
                strActive = Shove._Security.Encrypt.DecryptSES(strActive, SitePublicFunction.PublicKey, "UTF-8");
            }
            catch (Exception)
            {
                SitePublicFunction.SysError(new Exception("无效的参数"));
                return;
            }

            string[] strActives = strActive.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            long userId = -1;
            DateTime sendDateTime;
            string newEmail = string.Empty;
            string errMsg = string.Empty;
            // Anything other than exactly three non-empty parts ends the run silently; an
            // unparsable send time falls back to now.
            if (strActives.Length == 3)
            {
                userId = _Convert.StrToLong(strActives[0], -1);
                sendDateTime = _Convert.StrToDateTime(strActives[1], DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                newEmail = strActives[2];
            }
            else
            {
                return;
            }
            User user = User.Create(userId);
            if (user.ID < 1)
            {
                SitePublicFunction.Alert(_Page, "无会员信息");
                return;
            }
            string currentDateTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            // Round-tripping now through the same format drops fractions of a second, so both
            // times compare at whole seconds.
            DateTime ss = _Convert.StrToDateTime(currentDateTime, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
            TimeSpan sentTime = new TimeSpan(sendDateTime.Ticks);
            TimeSpan currentTime = new TimeSpan(ss.Ticks);
            // Duration makes the gap absolute, so a send time in the future counts the same as one
            // in the past. With 24 hours the limit is 1440 minutes, and a 25-hour-old link (1500
            // minutes) is refused.
            TimeSpan elapsed = sentTime.Subtract(currentTime).Duration();
            // An already confirmed email returns before the expiry check, so reopening an old link
            // shows nothing.
            if (user.IsEmailValided)
            {
                return;
            }
            if (elapsed.TotalMinutes > (double)timeOut * 60.0)
            {
                SitePublicFunction.Alert(_Page, "激活已过期,请重新激活");
                return;
            }
            if (user.Email != newEmail)
            {
                user.Email = newEmail;
            }
            user.IsEmailValided = true;
            if (!user.Update(out errMsg)) SitePublicFunction.Alert(_Page, "激活失败");
        }
    }
}
