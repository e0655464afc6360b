#pragma warning disable 1591

namespace BrareLin.seldatroSwy {
    using System;
    using System.Web.Services;
    using System.Diagnostics;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    using System.ComponentModel;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.1026")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    [System.SerializableAttribute()]
    public class t_title_search_count {
        
        private long idField;
        
        private long key_word_idField;
        
        private string key_word_nameField;
        
        private long release_site_idField;
        
        private int rankingField;
        
        private int positionField;
        
        private string urlField;
        
        private int search_typeField;
        
        private bool is_release_site_dataField;
        
        private int countField;
        
        private int overall_countField;
        
        private string html_urlField;
        
        private string label_typeField;
        
        private string label_attribute_typeField;
        
        private string label_attribute_valueField;
        
        private string label_positionField;
        
        private System.DateTime datetimeField;
        
        private int yearField;
        
        private int weekField;
        
        private int is_shortField;
        
        private bool is_erasedField;
        
        private bool is_platformField;
        
        private byte[] resultsField;
        
        private string strSerialNumberField;
        
        /// <remarks/>
        public long id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
        
        /// <remarks/>
        public long key_word_id {
            get {
                return this.key_word_idField;
            }
            set {
                this.key_word_idField = value;
            }
        }
        
        /// <remarks/>
        public string key_word_name {
            get {
                return this.key_word_nameField;
            }
            set {
                this.key_word_nameField = value;
            }
        }
        
        /// <remarks/>
        public long release_site_id {
            get {
                return this.release_site_idField;
            }
            set {
                this.release_site_idField = value;
            }
        }
        
        /// <remarks/>
        public int ranking {
            get {
                return this.rankingField;
            }
            set {
                this.rankingField = value;
            }
        }
        
        /// <remarks/>
        public int position {
            get {
                return this.positionField;
            }
            set {
                this.positionField = value;
            }
        }
        
        /// <remarks/>
        public string url {
            get {
                return this.urlField;
            }
            set {
                this.urlField = value;
            }
        }
        
        /// <remarks/>
        public int search_type {
            get {
                return this.search_typeField;
            }
            set {
                this.search_typeField = value;
            }
        }
        
        /// <remarks/>
        public bool is_release_site_data {
            get {
                return this.is_release_site_dataField;
            }
            set {
                this.is_release_site_dataField = value;
            }
        }
        
        /// <remarks/>
        public int count {
            get {
                return this.countField;
            }
            set {
                this.countField = value;
            }
        }
        
        /// <remarks/>
        public int overall_count {
            get {
                return this.overall_countField;
            }
            set {
                this.overall_countField = value;
            }
        }
        
        /// <remarks/>
        public string html_url {
            get {
                return this.html_urlField;
            }
            set {
                this.html_urlField = value;
            }
        }
        
        /// <remarks/>
        public string label_type {
            get {
                return this.label_typeField;
            }
            set {
                this.label_typeField = value;
            }
        }
        
        /// <remarks/>
        public string label_attribute_type {
            get {
                return this.label_attribute_typeField;
            }
            set {
                this.label_attribute_typeField = value;
            }
        }
        
        /// <remarks/>
        public string label_attribute_value {
            get {
                return this.label_attribute_valueField;
            }
            set {
                this.label_attribute_valueField = value;
            }
        }
        
        /// <remarks/>
        public string label_position {
            get {
                return this.label_positionField;
            }
            set {
                this.label_positionField = value;
            }
        }
        
        /// <remarks/>
        public System.DateTime datetime {
            get {
                return this.datetimeField;
            }
            set {
                this.datetimeField = value;
            }
        }
        
        /// <remarks/>
        public int year {
            get {
                return this.yearField;
            }
            set {
                this.yearField = value;
            }
        }
        
        /// <remarks/>
        public int week {
            get {
                return this.weekField;
            }
            set {
                this.weekField = value;
            }
        }
        
        /// <remarks/>
        public int is_short {
            get {
                return this.is_shortField;
            }
            set {
                this.is_shortField = value;
            }
        }
        
        /// <remarks/>
        public bool is_erased {
            get {
                return this.is_erasedField;
            }
            set {
                this.is_erasedField = value;
            }
        }
        
        /// <remarks/>
        public bool is_platform {
            get {
                return this.is_platformField;
            }
            set {
                this.is_platformField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")]
        public byte[] Results {
            get {
                return this.resultsField;
            }
            set {
                this.resultsField = value;
            }
        }
        
        /// <remarks/>
        public string StrSerialNumber {
            get {
                return this.strSerialNumberField;
            }
            set {
                this.strSerialNumberField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.1026")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    [System.SerializableAttribute()]
    public class KeyWordMD {
        
        private long lIdField;
        
        private string strNameField;
        
        private string strReleaseSiteIdField;
        
        private string strSiteUrlField;
        
        private string strCompanyNameField;
        
        private string strCompanyShortNameField;
        
        private int iIsShortField;
        
        private string strProduct_IdField;
        
        private string strTrademarkField;
        
        private string strSerialNumberField;
        
        private string strStrSiteIdField;
        
        /// <remarks/>
        public long LId {
            get {
                return this.lIdField;
            }
            set {
                this.lIdField = value;
            }
        }
        
        /// <remarks/>
        public string StrName {
            get {
                return this.strNameField;
            }
            set {
                this.strNameField = value;
            }
        }
        
        /// <remarks/>
        public string StrReleaseSiteId {
            get {
                return this.strReleaseSiteIdField;
            }
            set {
                this.strReleaseSiteIdField = value;
            }
        }
        
        /// <remarks/>
        public string StrSiteUrl {
            get {
                return this.strSiteUrlField;
            }
            set {
                this.strSiteUrlField = value;
            }
        }
        
        /// <remarks/>
        public string StrCompanyName {
            get {
                return this.strCompanyNameField;
            }
            set {
                this.strCompanyNameField = value;
            }
        }
        
        /// <remarks/>
        public string StrCompanyShortName {
            get {
                return this.strCompanyShortNameField;
            }
            set {
                this.strCompanyShortNameField = value;
            }
        }
        
        /// <remarks/>
        public int IIsShort {
            get {
                return this.iIsShortField;
            }
            set {
                this.iIsShortField = value;
            }
        }
        
        /// <remarks/>
        public string StrProduct_Id {
            get {
                return this.strProduct_IdField;
            }
            set {
                this.strProduct_IdField = value;
            }
        }
        
        /// <remarks/>
        public string StrTrademark {
            get {
                return this.strTrademarkField;
            }
            set {
                this.strTrademarkField = value;
            }
        }
        
        /// <remarks/>
        public string StrSerialNumber {
            get {
                return this.strSerialNumberField;
            }
            set {
                this.strSerialNumberField = value;
            }
        }
        
        /// <remarks/>
        public string StrStrSiteId {
            get {
                return this.strStrSiteIdField;
            }
            set {
                this.strStrSiteIdField = value;
            }
        }
    }
}

#pragma warning restore 1591
