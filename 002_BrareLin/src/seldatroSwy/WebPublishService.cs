// Proxy of the web service "WebPublishService" (part of the web reference "seldatroSwy"): the
// methods that the collectors call, sent as SOAP to the URL of the app setting
// "BrareLin_seldatroSwy_WebPublishService" (a local address when unset).
namespace BrareLin.seldatroSwy {
    using System.Configuration;
    using System.Web.Services;
    using System.Web.Services.Protocols;
    
    
    /// <remarks/>
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="WebPublishServiceSoap", Namespace="http://tempuri.org/")]
    public class WebPublishService : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        /// <remarks/>
        public WebPublishService() {
            // The address is read from the application settings each time a proxy is constructed,
            // so a changed setting applies only to proxies created afterwards; Url can still be
            // reassigned on an instance before a call.
            string url = ConfigurationManager.AppSettings["BrareLin_seldatroSwy_WebPublishService"];
            // A null or empty setting falls back to the built-in default endpoint, so Url is never
            // left unset after construction.
            this.Url = string.IsNullOrEmpty(url) ? "http://127.0.0.1:8090/WebPublishService.asmx" : url;
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/getKeyWordMD", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public KeyWordMD getKeyWordMD(int searchType, int edition) {
            // Invoke sends the arguments in array order as the wrapped document/literal request,
            // so the array must list them in the same order as the method's parameters; a SOAP
            // fault returned by the service surfaces here as a SoapException.
            object[] results = this.Invoke("getKeyWordMD", new object[] {
                        searchType,
                        edition});
            // The first result element holds the deserialized return value; the cast relies on the
            // response matching the KeyWordMD schema.
            return ((KeyWordMD)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/UploadFileHtml", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool UploadFileHtml([System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")] byte[] fs, string fileName) {
            // The whole byte array travels base64-encoded inside one SOAP message, so the request
            // is about a third larger than the file (3 MB of bytes becomes roughly 4 MB of text)
            // and is held in memory in full.
            object[] results = this.Invoke("UploadFileHtml", new object[] {
                        fs,
                        fileName});
            // The proxy only unwraps the boolean the service sends back; it adds no checking of
            // its own.
            return ((bool)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/setTitleSearchCountInsertList", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int setTitleSearchCountInsertList(t_title_search_count[] list) {
            // The whole array goes out in a single request, each element serialized with the
            // t_title_search_count schema.
            object[] results = this.Invoke("setTitleSearchCountInsertList", new object[] {
                        list});
            // The integer is returned exactly as the service sent it.
            return ((int)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/setSearchReleaseDelete", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int setSearchReleaseDelete(string serialNumber) {
            // One serial number is sent per call.
            object[] results = this.Invoke("setSearchReleaseDelete", new object[] {
                        serialNumber});
            return ((int)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/getReleaseSelect", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")]
        public byte[] getReleaseSelect() {
            // An empty argument array because the operation takes no parameters; the request body
            // is just the wrapped operation element.
            object[] results = this.Invoke("getReleaseSelect", new object[0]);
            // The bytes arrive already decoded from base64; how they are interpreted is left to
            // the caller.
            return ((byte[])(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/getCooperationPlatform", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")]
        public byte[] getCooperationPlatform() {
            // Same shape as getReleaseSelect: no arguments and a single base64Binary result.
            object[] results = this.Invoke("getCooperationPlatform", new object[0]);
            // The raw decoded bytes are passed through unchanged.
            return ((byte[])(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/getSynthTitleSelect", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")]
        public byte[] getSynthTitleSelect(string releaseId, string siteId) {
            // releaseId precedes siteId both in this array and in the wire request, matching the
            // method's parameter order.
            object[] results = this.Invoke("getSynthTitleSelect", new object[] {
                        releaseId,
                        siteId});
            // The decoded bytes are returned unchanged.
            return ((byte[])(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/getSynthTitlePlatromSelect", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")]
        public byte[] getSynthTitlePlatromSelect(string siteId) {
            // Only the site identifier is sent for this operation.
            object[] results = this.Invoke("getSynthTitlePlatromSelect", new object[] {
                        siteId});
            // The decoded bytes are returned unchanged.
            return ((byte[])(results[0]));
        }
    }
}
