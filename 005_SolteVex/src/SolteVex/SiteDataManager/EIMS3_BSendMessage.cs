/*
 * Sends a text message through an HTTP SMS gateway and an e-mail through SMTP, each reading its
 * account settings from the T_Options table via BackLogic. Both report failure by returning false
 * with a message in erMsg instead of throwing. The SMS path reads T_Options as Name/Value rows,
 * while the e-mail path reads named columns of its first row.
 */
using System;
using System.Linq;
using System.Data;
using static SolteVex.Site.Business.SiteBackGroundLogic;
using SolteVex.Site.Business;
using SolteVex.Web.UI.WebControls;

namespace SolteVex.SiteDataManager
{
    /// <summary>
    /// 发送短信类
    /// </summary>
    public class EIMS3_BSendMessage
    {
        public EIMS3_BSendMessage() { }

        /// <summary>
        /// 通过HTTP协议调用短网关发短信
        /// </summary>
        /// <param name="to"></param>
        /// <param name="content"></param>
        /// <param name="erMsg"></param>
        /// <returns></returns>
        public bool SendSMSCode(string to, string content, out string erMsg)
        {
            PublicFunction.GetRandNum(Web.UI.WebControls.Enums.CharSet.OnlyNumeric, 0);
            BackLogic bllSite = new BackLogic();
            // This call sets erMsg, and success paths return without resetting it.
            DataTable dtOption = bllSite.GetTableByNameWithCondition("T_Options", string.Empty, out erMsg);
            if (dtOption == null || dtOption.Rows.Count == 0)
            {
                erMsg = "系统选项损坏";
                return false;
            }
            DateTime dt = DateTime.Now;
            string SMSAccount = "sms-account";
            string SMSPassword = "SMS_PASSWORD_PLACEHOLDER";
            DataRow[] drs;
            try
            {
                // A missing SMSAccount row leaves drs empty, so drs[0] throws and the catch turns
                // that into a failure; the password lookup below works the same way.
                drs = dtOption.Select("Name='SMSAccount'");
                SMSAccount = drs[0]["Value"].ToString();
            }
            catch
            {
                erMsg = "发送短信失败";
                return false;
            }
            try
            {
                drs = dtOption.Select("Name='SMSPassword'");
                SMSPassword = drs[0]["Value"].ToString();
            }
            catch
            {
                erMsg = "发送短信失败";
                return false;
            }
            Shove.I3kmSMS_GatewayService.sms_gateway sms = new Shove.I3kmSMS_GatewayService.sms_gateway();
            // The signature is the MD5 of account, timestamp text, content, recipient and password
            // joined in that order. The same dt.ToString() text is also passed as the timestamp
            // argument.
            string sign = Shove._Security.Encrypt.MD5(SMSAccount + dt.ToString() + content + to + SMSPassword);//签名序列;
            System.Data.DataSet ds = null;
            try
            {
                ds = sms.SMSReceive(SMSAccount, dt.ToString(), sign, content, to);
            }
            catch
            {
                erMsg = "发送短信失败";
                return false;
            }
            finally
            {
                // The gateway client is disposed whether or not the call throws.
                sms.Dispose();
            }
            // Success requires a Result of "0" in the first row of the first returned table.
            if (ds == null || ds.Tables[0].Rows[0]["Result"].ToString() != "0")
            {
                erMsg = "发送短信失败";
                return false;
            }
            return true;
        }

        /// <summary>
        /// 发送邮件
        /// </summary>
        /// <param name="to">接收者</param>
        /// <param name="title">主题</param>
        /// <param name="content">内容</param>
        /// <param name="erMsg">错误消息</param>
        /// <returns>bool</returns>
        public bool SendEmailCode(string to, string title, string content, out string erMsg)
        {
            BackLogic bllSite = new BackLogic();
            DataTable dtOption = bllSite.GetTableByNameWithCondition("T_Options", string.Empty, out erMsg);
            if (dtOption == null || dtOption.Rows.Count == 0)
            {
                erMsg = "系统选项损坏";
                return false;
            }
            // An empty EmailUser is treated as e-mail not being set up.
            if (string.IsNullOrEmpty(dtOption.Rows[0]["EmailUser"].ToString()))
            {
                erMsg = "请先完善您的邮件资料";
                return false;
            }
            string from = dtOption.Rows[0]["Email"].ToString();   // 发送者
            string host = dtOption.Rows[0]["EmailHost"].ToString();   //SMTP服务器
            string username = dtOption.Rows[0]["EmailUser"].ToString();      //smtp账户
            // The stored password is decrypted with SitePublicFunction.PublicKey using UTF-8
            // before it is handed to SendEmail.
            string password = Shove._Security.Encrypt.DecryptSES(dtOption.Rows[0]["EmailPass"].ToString(), SitePublicFunction.PublicKey, "utf-8");
            int ret = -1;
            try
            {
                ret = Shove._Net.Email.SendEmail(from, to, title, content, host, username, password);
            }
            catch (Exception er)
            {
                erMsg = er.Message;
                return false;
            }
            // A negative result means failure, and erMsg then keeps whatever the options lookup
            // put there.
            if (ret >= 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

    }
}
