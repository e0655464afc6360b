/*
 * Exposes one SOAP web method that checks a signed request and, if the request passes, sets one
 * stored option to "1". Every outcome comes back as a message table built by APIMethod.BuildMsg.
 */
using System.Web;
using System.Web.Services;
using System.Data;
using SolteVex.Site.Business.API;
using static SolteVex.Site.Business.SiteBackGroundLogic;

namespace SolteVex.Site.Business.API
{
    /// <summary>
    /// APIValidation 的摘要说明
    /// </summary>
    [WebService(Namespace = "http://tempuri.org/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    public class APIValidation : System.Web.Services.WebService
    {
        /// <summary>
        /// 面单打印设置更改验证
        /// </summary>
        /// <param name="eimsId">用户名</param>
        /// <param name="password">密码</param>
        /// <param name="sign">签名</param>
        /// <returns></returns>
        [WebMethod]
        public DataTable BindExPressPrintValidation(int eimsId, string password,string sign)
        {
            // The signature is checked against the public key, the id as text and the password
            // before any credential or database work is done; a mismatch answers with code -1001.
            if (!SitePublicFunction.CheckSign(sign, SitePublicFunction.PublicKey, eimsId.ToString(), password))
            {
                return APIMethod.BuildMsg(-1001, "签名错误");
            }

            DataTable dtResult = null;

            // When NormallCheck fails it fills dtResult with its own reply, and that table is
            // returned unchanged.
            if (!APIMethod.NormallCheck(eimsId, password,ref dtResult))
            {
                return dtResult;
            }

            EBOption boption = new EBOption();
            string erMsg = string.Empty;

            if (!boption.UpdateValueByLineId(11083, "1", out erMsg))
            {
                return APIMethod.BuildMsg(-1100, "效验失败");
            }

            return APIMethod.BuildMsg(1, "效验成功");
        }
    }
}
