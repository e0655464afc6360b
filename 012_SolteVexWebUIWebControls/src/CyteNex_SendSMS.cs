/*
 * Sends SMS through Shove.Gateways.SMS.SendSMS and returns its DataSet, or null after logging with
 * SitePublicFunction.RecordMsg when the gateway throws. One overload takes the account and
 * password directly. The other reads account, password and a message template from the first
 * T_Options row through GetSMSAccounts, then fills the template for 验证码 messages before sending.
 */
using System;
using System.Data;
using System.Web.UI.WebControls;
using System.Web.UI;
using System.Web;
using System.Windows.Forms.Design;

using DataHelper;
using SolteVex.Site.Business;
using Shove;
using Shove.DatabaseFactory;
using Shove.Gateways;
using SolteVex.Site.Log;
using System.Drawing.Design;
using SolteVex.Site.Cache;

namespace SolteVex.Web.UI.WebControls
{
    class CyteNex_SendSMS
    {
        /// <summary>
        /// 短信消息发送的类型
        /// </summary>
        public enum SMSFormate :int
        { 
            /// <summary>
            /// [0]验证码
            /// </summary>
            验证码=0,
            /// <summary>
            /// [1]消息
            /// </summary>
            消息=1
        }
        /// <summary>
        /// 登录短信平台的账户信息
        /// </summary>
        struct SMSAccount
        {
            /// <summary>
            /// These are filled by GetSMSAccounts from the SMSAccount, SMSPass and SMSCCTip
            /// columns.
            /// </summary>
            public string LoginAccount;
            public string LoginPassword;
            public string MsgFormat;
        }
        /// <summary>
        /// 短信息结构
        /// </summary>
        public struct SMSMessage
        {
            /// <summary>
            /// 发送短信类型枚举
            /// </summary>
            public SMSFormate MsgFormate;
            /// <summary>
            /// 消息源地址
            /// </summary>
            public string From;
            /// <summary>
            /// 接收短信的手机号
            /// </summary>
            public string To;
            /// <summary>
            /// 主题
            /// </summary>
            public string Subject;
            /// <summary>
            /// 消息内容
            /// </summary>
            public string Content;
           

        }
        /// <summary>
        /// 发送短信接口
        /// </summary>
        /// <param name="RegCode">短信平台登录的账号</param>
        /// <param name="RegKey">登录短信平台的密码</param>
        /// <param name="Content">消息内容</param>
        /// <param name="To">接收短信的手机号,多个接收账号用逗号;分割</param>
        /// <returns></returns>
        public System.Data.DataSet SendSMS(string RegCode, string RegKey, string Content, string To)
        {
            DateTime NowTimeStamp = System.DateTime.Now;
            DataSet sendDs = null;

            try
            {
                // The arguments go straight to the gateway without checks, and an exception
                // becomes a logged null.
                sendDs = Shove.Gateways.SMS.SendSMS(RegCode, RegKey, Content, To);
            }
            catch (Exception ex)
            {
                SitePublicFunction.RecordMsg(ex.ToString());
                return null;
            }

            return sendDs;
        }
        /// <summary>
        /// 发送短信接口
        /// </summary>
        /// <param name="NewSMS">要发送的信息,SMSMessage.Content不为空则将此项的内容发送到短信平台</param>
        /// <returns></returns>
        public System.Data.DataSet SendSMS(SMSMessage NewSMS)
        {
            SMSAccount sender = new SMSAccount();
            // Null is returned when T_Options has no row, and also when account or password is
            // empty, but only the second case is logged.
            if (!GetSMSAccounts(ref sender))
                return null;
            if (string.IsNullOrEmpty(sender.LoginAccount) || string.IsNullOrEmpty(sender.LoginPassword))
            {
                SitePublicFunction.RecordMsg("短信通道信息未填写");
                return null;
            }

            // For 验证码 the Content is the code itself and replaces XXXXX in the template, so
            // Content 4821 turns a template ending in XXXXX into one ending in 4821. Other formats
            // send Content unchanged.
            if (NewSMS.MsgFormate == SMSFormate.验证码)
                NewSMS.Content = sender.MsgFormat.Replace("XXXXX", NewSMS.Content);
            else
                if (string.IsNullOrEmpty(NewSMS.Content))
                    throw new Exception("发送消息为空");

            System.Data.DataSet sendDs = null;
            try
            {
                sendDs = Shove.Gateways.SMS.SendSMS(sender.LoginAccount, sender.LoginPassword, NewSMS.Content, NewSMS.To);
            }
            catch (Exception ex)
            {
                SitePublicFunction.RecordMsg(ex.ToString());
                return null;
            }

            return sendDs;
        }

        private bool GetSMSAccounts(ref SMSAccount Sender)
        {
            Factory factory = new FactoryManager().factory;
            // All columns are requested with at most one row, so only the first T_Options row is
            // used.
            DataTable dtOption = factory.Open("T_Options", new Shove.DatabaseFactory.Factory.FieldCollect(new string[] { "*" }), "", "", 0, 1);
            if (dtOption == null || dtOption.Rows.Count == 0)
                return false;
            factory.Close();

            Sender.LoginAccount = dtOption.Rows[0]["SMSAccount"].ToString();
            Sender.LoginPassword = dtOption.Rows[0]["SMSPass"].ToString();
            // An empty SMSCCTip falls back to a built-in template containing XXXXX, so the 验证码
            // substitution has a placeholder in that case.
            Sender.MsgFormat = string.IsNullOrEmpty(dtOption.Rows[0]["SMSCCTip"].ToString()) ? "您的验证码为:XXXXX" : dtOption.Rows[0]["SMSCCTip"].ToString();
            return true;
        }
    }
}
