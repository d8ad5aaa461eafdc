namespace Intuit.Dalvevik.Quaroria.Persistence {
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://schemas.cfp.example/LocalCfpContainer.xsd")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://schemas.cfp.example/LocalCfpContainer.xsd", IsNullable=false)]
    public partial class Manifest {
        
        private string intuitIdentityField;
        
        private Document[] documentsField;
        
        private Security securityField;
        
        private Relationship[] relationshipsField;
        
        /// <remarks/>
        public string intuitIdentity {
            get {
                return this.intuitIdentityField;
            }
            set {
                this.intuitIdentityField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("document", IsNullable=false)]
        public Document[] documents {
            get {
                return this.documentsField;
            }
            set {
                this.documentsField = value;
            }
        }
        
        /// <remarks/>
        public Security security {
            get {
                return this.securityField;
            }
            set {
                this.securityField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("relationship", IsNullable=false)]
        public Relationship[] relationships {
            get {
                return this.relationshipsField;
            }
            set {
                this.relationshipsField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.cfp.example/LocalCfpContainer.xsd")]
    public partial class Document {
        
        private string entityTypeField;
        
        private string entityKeyField;
        
        private System.DateTime entityVerField;

        private bool entityVerFieldSpecified;
        
        private KeyValue[] attributesField;
        
        /// <remarks/>
        public string entityType {
            get {
                return this.entityTypeField;
            }
            set {
                this.entityTypeField = value;
            }
        }
        
        /// <remarks/>
        public string entityKey {
            get {
                return this.entityKeyField;
            }
            set {
                this.entityKeyField = value;
            }
        }
        
        /// <remarks/>
        public System.DateTime entityVer {
            get {
                return this.entityVerField;
            }
            set {
                this.entityVerField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool entityVerSpecified {
            get {
                return this.entityVerFieldSpecified;
            }
            set {
                this.entityVerFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("attribute", IsNullable=false)]
        public KeyValue[] attributes {
            get {
                return this.attributesField;
            }
            set {
                this.attributesField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.cfp.example/LocalCfpContainer.xsd")]
    public partial class KeyValue {
        
        private string keyField;
        
        private string valueField;
        
        /// <remarks/>
        public string key {
            get {
                return this.keyField;
            }
            set {
                this.keyField = value;
            }
        }
        
        /// <remarks/>
        public string value {
            get {
                return this.valueField;
            }
            set {
                this.valueField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.cfp.example/LocalCfpContainer.xsd")]
    public partial class Relationship {
        
        private string relationshipTypeField;
        
        private string fromField;
        
        private string toField;
        
        private KeyValue[] attributesField;
        
        /// <remarks/>
        public string relationshipType {
            get {
                return this.relationshipTypeField;
            }
            set {
                this.relationshipTypeField = value;
            }
        }
        
        /// <remarks/>
        public string from {
            get {
                return this.fromField;
            }
            set {
                this.fromField = value;
            }
        }
        
        /// <remarks/>
        public string to {
            get {
                return this.toField;
            }
            set {
                this.toField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("attribute", IsNullable=false)]
        public KeyValue[] attributes {
            get {
                return this.attributesField;
            }
            set {
                this.attributesField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.cfp.example/LocalCfpContainer.xsd")]
    public partial class Security {
        
        private string typeField;
        
        private string versionField;
        
        private string passwordField;
        
        private string encryptedPasswordField;
        
        private string questionField;
        
        private string answerField;
        
        private string ipField;
        
        private string iaField;
        
        private string kpField;
        
        private string kaField;
        
        private string padField;
        
        /// <remarks/>
        public string type {
            get {
                return this.typeField;
            }
            set {
                this.typeField = value;
            }
        }
        
        /// <remarks/>
        public string version {
            get {
                return this.versionField;
            }
            set {
                this.versionField = value;
            }
        }
        
        /// <remarks/>
        public string password {
            get {
                return this.passwordField;
            }
            set {
                this.passwordField = value;
            }
        }
        
        /// <remarks/>
        public string encryptedPassword {
            get {
                return this.encryptedPasswordField;
            }
            set {
                this.encryptedPasswordField = value;
            }
        }
        
        /// <remarks/>
        public string question {
            get {
                return this.questionField;
            }
            set {
                this.questionField = value;
            }
        }
        
        /// <remarks/>
        public string answer {
            get {
                return this.answerField;
            }
            set {
                this.answerField = value;
            }
        }
        
        /// <remarks/>
        public string ip {
            get {
                return this.ipField;
            }
            set {
                this.ipField = value;
            }
        }
        
        /// <remarks/>
        public string ia {
            get {
                return this.iaField;
            }
            set {
                this.iaField = value;
            }
        }
        
        /// <remarks/>
        public string kp {
            get {
                return this.kpField;
            }
            set {
                this.kpField = value;
            }
        }
        
        /// <remarks/>
        public string ka {
            get {
                return this.kaField;
            }
            set {
                this.kaField = value;
            }
        }
        
        /// <remarks/>
        public string pad {
            get {
                return this.padField;
            }
            set {
                this.padField = value;
            }
        }
    }
}
