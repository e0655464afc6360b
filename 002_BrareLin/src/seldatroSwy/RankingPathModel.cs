// The web service's model of one search engine's result page: the search URL and the XPath of a
// result block and of its title link (part of the web reference "seldatroSwy").
namespace BrareLin.seldatroSwy {
    
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public class RankingPathModel {
        
        private string urlField;
        
        private string nodePathField;
        
        private string titlePathField;
        
        /// <remarks/>
        public string Url {
            get {
                return this.urlField;
            }
            set {
                this.urlField = value;
            }
        }
        
        /// <remarks/>
        public string NodePath {
            get {
                return this.nodePathField;
            }
            set {
                this.nodePathField = value;
            }
        }
        
        /// <remarks/>
        public string TitlePath {
            get {
                return this.titlePathField;
            }
            set {
                this.titlePathField = value;
            }
        }
    }
}
