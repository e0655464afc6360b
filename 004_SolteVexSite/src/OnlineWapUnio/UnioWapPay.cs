/*
 * Builds the signed, self-submitting payment form for the gateway's mobile consumption
 * transaction. ConfigSet first stores certificate paths, the password and the gateway URL in the
 * static SDKConfig settings, which apply to the whole process until the next call.
 * CreateUnioPayForm then fills the fixed product fields and the order fields, signs the dictionary
 * in UTF-8 and turns it into HTML.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace OnlineWapUnio
{
    public class UnioWapPay
    {

        /// <summary>
        /// txnAmt must already be in the smallest unit, such as "10500"; frontUrl receives the
        /// browser return and backUrl receives the server notice.
        /// </summary>
        public string CreateUnioPayForm(string orderID, string txnAmt, string orderDesc, string merId, string txnTime, string frontUrl, string backUrl)
        {

            Dictionary<String, String> requestData = new Dictionary<String, String>();
            /***银联全渠道系统，产品参数，除了encoding自行选择外其他不需修改***/
            requestData["version"] = "5.0.0";			  //版本号，全渠道默认值     
            requestData["encoding"] = "UTF-8";			  //字符集编码，可以使用UTF-8,GBK两种方式
            requestData["certId"] = CertUtil.GetSignCertId();             //证书ID
            requestData["txnType"] = "01";				  //交易类型 ，01：消费
            requestData["txnSubType"] = "01";			  //交易子类型， 01：自助消费
            requestData["bizType"] = "000201";			  //业务类型，B2C网关支付，手机wap支付
            requestData["frontUrl"] = frontUrl;  //前台通知地址，控件接入方式无作用
            requestData["backUrl"] = backUrl;      //后台通知地址，需设置为【外网】能访问 http协议	
            /***商户接入参数***/
            requestData["signMethod"] = "01";			  //签名方法，目前只支持01：RSA方式证书加密
            requestData["channelType"] = "08";			  //渠道类型，这个字段区分B2C网关支付和手机wap支付；07：PC,平板  08：手机 
            requestData["accessType"] = "0";			  //接入类型，0：直连商户
            requestData["merId"] = merId;		      //商户代码
            /***要调通交易以下字段必须修改***/
            requestData["orderId"] = orderID;				//商户订单号，8-32位数字字母，不能含“-”或“_”
            // The send time is always the current time, whatever time the caller passes in.
            requestData["txnTime"] = DateTime.Now.ToString("yyyyMMddHHmmss");			  //订单发送时间，格式为yyyyMMddHHmmss，必须取当前时间，否则会报txnTime无效
            requestData["txnAmt"] = txnAmt;						      //交易金额，单位分
            // The currency code is fixed here, separately from any configured currency.
            requestData["currencyCode"] = "156";				      //交易币种 
            requestData["orderDesc"] = orderDesc;			      //订单描述，可不上送，上送时控件中会显示该信息
            requestData["reqReserved"] = "透传信息";	      	      //请求方保留域，允许含特殊字符，透传参数
            /**对请求参数进行签名并生成自动提交的表单**/
            SDKUtil.Sign(requestData, System.Text.Encoding.UTF8);
            // The same UTF-8 encoding is used for signing and for building the form.
            String html = SDKUtil.CreateAutoSubmitForm(SDKConfig.FrontTransUrl, requestData, System.Text.Encoding.UTF8);


            return html;

        }

        /// <summary>
        /// Values are written to static SDKConfig members, so they are shared by all instances and
        /// concurrent requests.
        /// </summary>
        public void ConfigSet(string signCertPath, string signCertPwd, string validateCertDir, string encryptCert, string frontTransUrl)
        {
            SDKConfig.signCertPath = signCertPath;
            SDKConfig.signCertPwd = signCertPwd;
            SDKConfig.validateCertDir = validateCertDir;
            SDKConfig.encryptCert = encryptCert;
            SDKConfig.frontTransUrl = frontTransUrl;

        }
    }
}
