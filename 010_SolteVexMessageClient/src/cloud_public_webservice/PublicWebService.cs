#pragma warning disable 1591

namespace SolteVex.MessageClient.cloud_public_webservice {
    using System;
    using System.Web.Services;
    using System.Diagnostics;
    using System.Web.Services.Protocols;
    using System.ComponentModel;
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.17929")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="PublicWebServiceSoap", Namespace="http://tempuri.org/")]
    public class PublicWebService : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        private System.Threading.SendOrPostCallback EIMS_MessageClient_ProxyOperationCompleted;
        
        private bool useDefaultCredentialsSetExplicitly;
        
        public PublicWebService() {
            this.Url = global::SolteVex.MessageClient.Properties.Settings.Default.SolteVex_MessageClient_cloud_public_webservice_PublicWebService;
            if ((this.IsLocalFileSystemWebService(this.Url) == true)) {
                this.UseDefaultCredentials = true;
                this.useDefaultCredentialsSetExplicitly = false;
            }
            else {
                this.useDefaultCredentialsSetExplicitly = true;
            }
        }
        
        public new string Url {
            get {
                return base.Url;
            }
            set {
                if ((((this.IsLocalFileSystemWebService(base.Url) == true) 
                            && (this.useDefaultCredentialsSetExplicitly == false)) 
                            && (this.IsLocalFileSystemWebService(value) == false))) {
                    base.UseDefaultCredentials = false;
                }
                base.Url = value;
            }
        }
        
        public new bool UseDefaultCredentials {
            get {
                return base.UseDefaultCredentials;
            }
            set {
                base.UseDefaultCredentials = value;
                this.useDefaultCredentialsSetExplicitly = true;
            }
        }
        
        /// <remarks/>
        public event EIMS_MessageClient_ProxyCompletedEventHandler EIMS_MessageClient_ProxyCompleted;
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/EIMS_MessageClient_Proxy", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string EIMS_MessageClient_Proxy(string input) {
            object[] results = this.Invoke("EIMS_MessageClient_Proxy", new object[] {
                        input});
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public void EIMS_MessageClient_ProxyAsync(string input) {
            this.EIMS_MessageClient_ProxyAsync(input, null);
        }
        
        /// <remarks/>
        public void EIMS_MessageClient_ProxyAsync(string input, object userState) {
            if ((this.EIMS_MessageClient_ProxyOperationCompleted == null)) {
                this.EIMS_MessageClient_ProxyOperationCompleted = new System.Threading.SendOrPostCallback(this.OnEIMS_MessageClient_ProxyOperationCompleted);
            }
            this.InvokeAsync("EIMS_MessageClient_Proxy", new object[] {
                        input}, this.EIMS_MessageClient_ProxyOperationCompleted, userState);
        }
        
        private void OnEIMS_MessageClient_ProxyOperationCompleted(object arg) {
            if ((this.EIMS_MessageClient_ProxyCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.EIMS_MessageClient_ProxyCompleted(this, new EIMS_MessageClient_ProxyCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        public new void CancelAsync(object userState) {
            base.CancelAsync(userState);
        }
        
        private bool IsLocalFileSystemWebService(string url) {
            if (((url == null) 
                        || (url == string.Empty))) {
                return false;
            }
            System.Uri wsUri = new System.Uri(url);
            if (((wsUri.Port >= 1024) 
                        && (string.Compare(wsUri.Host, "localHost", System.StringComparison.OrdinalIgnoreCase) == 0))) {
                return true;
            }
            return false;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.17929")]
    public delegate void EIMS_MessageClient_ProxyCompletedEventHandler(object sender, EIMS_MessageClient_ProxyCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.17929")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class EIMS_MessageClient_ProxyCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal EIMS_MessageClient_ProxyCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <remarks/>
        public string Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((string)(this.results[0]));
            }
        }
    }
}

#pragma warning restore 1591
