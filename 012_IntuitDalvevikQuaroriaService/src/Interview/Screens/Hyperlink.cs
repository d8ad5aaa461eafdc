using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Intuit.Dalvevik.Quaroria.Service.Interview.Screens
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "", IsNullable = false)]
    public class Hyperlink
    {
        private string navigateUriField;

        private string styleField;

        private HyperlinkType typeField;

        private bool typeFieldSpecified;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string NavigateUri
        {
            get
            {
                return this.navigateUriField;
            }
            set
            {
                this.navigateUriField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Style
        {
            get
            {
                return this.styleField;
            }
            set
            {
                this.styleField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public HyperlinkType Type
        {
            get
            {
                return this.typeField;
            }
            set
            {
                this.typeField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TypeSpecified
        {
            get
            {
                return this.typeFieldSpecified;
            }
            set
            {
                this.typeFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlTextAttribute()]
        public string[] Text
        {
            get
            {
                if (textField != null)
                {
                    return textField.ToArray();
                }
                else
                {
                    return null;
                }
            }
            set
            {
                textField = (value == null) ? null : new List<string>(value);
            }
        }

        [XmlIgnore]
        public List<string> TextList
        {
            get { return textField; }
        }

        private List<string> textField = new List<string>();
    }
}
