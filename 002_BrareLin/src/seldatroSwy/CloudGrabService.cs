// Proxy of the web service "CloudGrabService" (part of the web reference "seldatroSwy"): the
// methods that the handlers call, sent as SOAP to the URL of the app setting
// "BrareLin_seldatroSwy_CloudGrabService" (a local address when unset).
namespace BrareLin.seldatroSwy {
    using System.Configuration;
    using System.Web.Services;
    using System.Web.Services.Protocols;
    
    
    /// <remarks/>
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="CloudGrabServiceSoap", Namespace="http://tempuri.org/")]
    public class CloudGrabService : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        /// <remarks/>
        public CloudGrabService() {
            // The endpoint is read from the app setting once, when the proxy is built. A missing
            // or empty setting falls back to the local default address, and Url can still be
            // changed on the instance before any call.
            string url = ConfigurationManager.AppSettings["BrareLin_seldatroSwy_CloudGrabService"];
            this.Url = string.IsNullOrEmpty(url) ? "http://127.0.0.1:8090/CloudGrabService.asmx" : url;
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/GetRankingPath", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public RankingPathModel GetRankingPath(int type) {
            // Each method sends a document/literal wrapped SOAP request whose action name matches
            // the method, with arguments in the listed order. Invoke returns the response parts,
            // and element 0 is the return value cast to the declared type. A SOAP fault or
            // transport error surfaces as an exception from Invoke.
            object[] results = this.Invoke("GetRankingPath", new object[] {
                        type});
            return ((RankingPathModel)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/GetKeyWordMD", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public KeyWordMD GetKeyWordMD(int searchType, int edition) {
            // searchType and edition are sent as two separate int elements, in this order. The
            // reply is deserialized into a KeyWordMD.
            object[] results = this.Invoke("GetKeyWordMD", new object[] {
                        searchType,
                        edition});
            return ((KeyWordMD)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/GetResoucesList", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")]
        public byte[] GetResoucesList() {
            // This call takes no arguments. The response element is base64 text that the
            // serializer decodes into the returned byte array, and the proxy does not interpret
            // those bytes.
            object[] results = this.Invoke("GetResoucesList", new object[0]);
            return ((byte[])(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/GetCooperationPlatform", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")]
        public byte[] GetCooperationPlatform() {
            // Same base64 byte-array pattern as GetResoucesList, with an empty request body.
            object[] results = this.Invoke("GetCooperationPlatform", new object[0]);
            return ((byte[])(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/GetSynthWordPrefixList", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")]
        public byte[] GetSynthWordPrefixList() {
            // Empty request. The byte array is returned exactly as the serializer decoded it.
            object[] results = this.Invoke("GetSynthWordPrefixList", new object[0]);
            return ((byte[])(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/GetSynthWordSuffixList", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")]
        public byte[] GetSynthWordSuffixList() {
            // Empty request, returning base64-decoded bytes like the prefix list call above.
            object[] results = this.Invoke("GetSynthWordSuffixList", new object[0]);
            return ((byte[])(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/GetSynthWordTitleList", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")]
        public byte[] GetSynthWordTitleList() {
            // Empty request. Bytes come back through the same base64 decoding.
            object[] results = this.Invoke("GetSynthWordTitleList", new object[0]);
            return ((byte[])(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/GetSynthProvincesList", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")]
        public byte[] GetSynthProvincesList() {
            // Empty request. The province data arrives as base64-decoded bytes.
            object[] results = this.Invoke("GetSynthProvincesList", new object[0]);
            return ((byte[])(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/GetSynthCitysList", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")]
        public byte[] GetSynthCitysList() {
            // Empty request. The city data arrives as base64-decoded bytes.
            object[] results = this.Invoke("GetSynthCitysList", new object[0]);
            return ((byte[])(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/GetSynthKeyWordList", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")]
        public byte[] GetSynthKeyWordList(string releaseSiteId) {
            // This is the only byte-array call that sends an argument. releaseSiteId goes as a
            // string element, so callers holding a numeric id convert it first.
            object[] results = this.Invoke("GetSynthKeyWordList", new object[] {
                        releaseSiteId});
            return ((byte[])(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/SetRankingResult", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int SetRankingResult(t_title_search_count[] list) {
            // The whole array is serialized in one request as a sequence of t_title_search_count
            // elements. The int reply is unboxed from results[0].
            object[] results = this.Invoke("SetRankingResult", new object[] {
                        list});
            return ((int)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/RemoveSearchRelease", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int RemoveSearchRelease(string serialNumber, int isShort) {
            // isShort is sent as an int, not a bool, and passed through unchanged.
            object[] results = this.Invoke("RemoveSearchRelease", new object[] {
                        serialNumber,
                        isShort});
            return ((int)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/UploadFileHtml", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool UploadFileHtml([System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")] byte[] fs, string fileName) {
            // fs travels as base64 inside the SOAP body, so the whole file is held in memory and
            // grows by about a third on the wire; for example, a 3 MB file becomes about 4 MB of
            // text. The bool reply is the service's answer.
            object[] results = this.Invoke("UploadFileHtml", new object[] {
                        fs,
                        fileName});
            return ((bool)(results[0]));
        }
    }
}
