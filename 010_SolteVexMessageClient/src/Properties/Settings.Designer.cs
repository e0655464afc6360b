// The project's settings class (the designer file was missing): the address of the public web
// service that the SOAP proxy in cloud_public_webservice reads.
namespace SolteVex.MessageClient.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "11.0.0.0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.WebServiceUrl)]
        [global::System.Configuration.DefaultSettingValueAttribute("http://isv.portal.example/PublicWebService.asmx")]
        public string SolteVex_MessageClient_cloud_public_webservice_PublicWebService {
            get {
                return ((string)(this["SolteVex_MessageClient_cloud_public_webservice_PublicWebService"]));
            }
        }
    }
}
