/*
 * Confirms a site for intranet printing and, once it is confirmed, sets the SitePrintSystem option
 * to "1". The checks run in this order: the signature over the ID and password first, then
 * APIMethod.NormallCheck.
 */
using System.Data;
using System.Web;
using System.Web.Services;
using SolteVex.Site.Log;
using SolteVex.Site.Service;
using SolteVex.Site.Service.Base;
namespace SolteVex.Site.Business.API
{
    /// <summary>
    /// API校验
    /// </summary>
    [WebService(Namespace = "http://tempuri.org/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    public class APIValidation : System.Web.Services.WebService
    {

        /// <summary>
        /// 效验内网打印
        /// </summary>
        /// <param name="eimsId">站点Key</param>
        /// <param name="password">站点密码</param>
        /// <param name="sign">签名</param>
        /// <returns>结果XML数据</returns>
        [WebMethod]
        public DataTable BindExPressPrintValidation(int eimsId, string password, string sign)
        {
            // The signature covers the ID and the password in that order.
            if (!SitePublicFunction.CheckSign(sign, SitePublicFunction.PublicKey, new string[] { eimsId.ToString(), password }))
            {
                return APIMethod.BuildMsg(APIMethod.ERROR_SOIGN, "签名错误");
            }

            DataTable dt = null;
            // When NormallCheck fails, the table it placed in dt is returned as the response.
            if (!APIMethod.NormallCheck(eimsId, password, ref dt))
            {
                return dt;
            }

            // Even after both checks pass, a failed option write is reported as ERROR_VALID_FAIL.
            if (!Option.Create((long)Option.OptionKeyCollect.SitePrintSystem).ChangeValue("1"))
            {
                return APIMethod.BuildMsg(APIMethod.ERROR_VALID_FAIL, "效验失败");
            }

            return APIMethod.BuildMsg(APIMethod.SUCCESS, "效验成功");
        }
    }
}
