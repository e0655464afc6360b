/*
 * Stores outgoing text messages, sends them through Shove.Gateways.SMS, and looks up the newest
 * stored message for a phone number. Add follows a fixed order. It reads the gateway account from
 * T_Options, inserts the F8_SMS row, reads that row back by the new id, closes the connection, and
 * then sends using the stored content and recipient. Each stage has its own negative return code,
 * so callers can tell where it stopped. Both methods use the factory and transaction flag given at
 * construction.
 */
using System;
using System.Data;
using System.Web;

namespace SolteVex.Site.Business
{
    public partial class SiteFrontBaseLogic
    {
        public class SMS
        {
            Shove.DatabaseFactory.Factory _factory;
            bool _isOpenTransaction = false;

            /// <summary>
            /// 初始化
            /// </summary>
            public SMS()
            {
            }

            /// <summary>
            /// 初始化，非事务性类型
            /// </summary>
            /// <param name="factory"></param>
            public SMS(Shove.DatabaseFactory.Factory factory, bool isOpenTransaction)
            {
                // A null factory forces the non-transactional mode, whatever isOpenTransaction
                // says.
                _factory = factory;
                if (_factory == null)
                {
                    _isOpenTransaction = false;
                }
                else
                {
                    _isOpenTransaction = isOpenTransaction;
                }
            }
            /// <summary>
            /// 添加一个短信
            /// </summary>
            /// <param name="fields">字段</param>
            /// <param name="values">数据</param>
            /// <param name="erMsg">返回的错误信息</param>
            /// <returns>添加成功后生成的新记录编号，-3：读取配置数据失败；配置数据异常；-2：写入短信记录失败；-4：没有配置账号信息；-5：读取短信记录失败；-6：短信没有接收手机或者短信内容；-7：通过短信网关 发送失败</returns>
            public virtual long Add(Shove.DatabaseFactory.Factory.FieldCollect fields, Shove.DatabaseFactory.Factory.FieldValueCollect values, out string erMsg)
            {
                erMsg = string.Empty;
                Shove.DatabaseFactory.Factory factory = FactoryTranscation.OpenConnection(_factory, _isOpenTransaction);
                DataTable sms = null;
                try
                {
                    // Only the first T_Options row is read (begin 0, page size 1); it holds the
                    // gateway account and password used for sending.
                    sms = factory.Open("T_Options", new Shove.DatabaseFactory.Factory.FieldCollect(new string[] { "*" }), "", "", 0, 1);
                }
                catch (Exception ex)
                {
                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, _isOpenTransaction);
                    erMsg = ex.ToString();
                    SitePublicFunction.RecordError(ex);
                    return -3;
                }
                if (sms == null || sms.Rows.Count == 0)
                {
                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, _isOpenTransaction);
                    erMsg = "T_Options 读取错误";
                    return -3;
                }
                string account = sms.Rows[0]["SMSAccount"].ToString();
                string pass = sms.Rows[0]["SMSPass"].ToString();
                // Both the account and the password must be non-empty before anything is written,
                // so a missing configuration leaves no F8_SMS row behind and returns -4.
                if (string.IsNullOrEmpty(account) || string.IsNullOrEmpty(pass))
                {
                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, _isOpenTransaction);
                    erMsg = "没有配置短信账号";
                    return -4;
                }
                long ret = -1;
                try
                {
                    // The insert result is treated as the new record id, both for the read-back
                    // below and as the success return value.
                    ret = factory.Insert("F8_SMS", fields, values);
                }
                catch (Exception ex)
                {
                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, _isOpenTransaction);
                    erMsg = ex.ToString();
                    SitePublicFunction.RecordError(ex);
                    return -2;
                }
                try
                {
                    // The content and recipient are taken from the stored row rather than from
                    // fields and values, so they reflect what the insert actually wrote.
                    sms = factory.Open("F8_SMS", new Shove.DatabaseFactory.Factory.FieldCollect(new string[] { "*" }), "id=" + ret.ToString(), "", 0, 1);
                }
                catch (Exception ex)
                {
                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, _isOpenTransaction);
                    erMsg = ex.ToString();
                    return -5;
                }
                if (sms == null || sms.Rows.Count == 0)
                {
                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, _isOpenTransaction);
                    erMsg = "短信读取错误";
                    return -5;
                }
                // The connection is closed as successful before the send, so a -6 or -7 result
                // comes back after the row has already been written.
                FactoryTranscation.CloseConnection(factory, _isOpenTransaction, false, _isOpenTransaction);
                string accountContent = sms.Rows[0]["Content"].ToString();
                string accountNumber = sms.Rows[0]["To"].ToString();
                if (string.IsNullOrEmpty(accountContent) || string.IsNullOrEmpty(accountNumber))
                {
                    erMsg = "短信内容为空，或者短信的通知手机号码为空";
                    return -6;
                }
                try
                {
                    Shove.Gateways.SMS.SendSMS(account, pass, accountContent, accountNumber);
                }
                catch (Exception ex)
                {
                    // Gateway failures return only the exception message, not the full exception
                    // text used on the other paths.
                    erMsg = ex.Message;
                    return -7;
                }
                // The stored record's id is returned only when the gateway call finished without
                // throwing.
                return ret;
            }

            /// <summary>
            /// 根据手机号码查询短信文本
            /// </summary>
            /// <param name="Mobile">手机号码</param>
            /// <param name="erMsg">返回的错误信息</param>
            /// <returns>短信表</returns>
            public virtual DataTable GetSMSDetailByMobile(string Mobile, out string erMsg)
            {
                erMsg = string.Empty;
                // An empty number is rejected before any connection is opened.
                if (string.IsNullOrEmpty(Mobile))
                {
                    erMsg = "手机号码不能为空";
                    return null;
                }
                Shove.DatabaseFactory.Factory factory = FactoryTranscation.OpenConnection(_factory, _isOpenTransaction);
                DataTable returnValue = null;
                try
                {
                    // Single quotes in the number are doubled for the SQL literal. Only the newest
                    // row is returned, ordered by DateTime descending with a page size of 1.
                    returnValue = factory.Open("F8_SMS", new Shove.DatabaseFactory.Factory.FieldCollect(new string[] { "*" }), "[To]='" + Mobile.Replace("'", "''") + "'", "[DateTime] desc", 0, 1);
                }
                catch (Exception ex)
                {
                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, _isOpenTransaction);
                    erMsg = ex.ToString();
                    SitePublicFunction.RecordError(ex);
                    return null;
                }
                FactoryTranscation.CloseConnection(factory, _isOpenTransaction, false, _isOpenTransaction);
                return returnValue;
            }
        }
    }
}
