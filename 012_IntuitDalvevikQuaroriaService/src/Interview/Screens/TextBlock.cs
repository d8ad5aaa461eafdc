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
    public class TextBlock
    {
        private string styleField;

        [System.Xml.Serialization.XmlElementAttribute("Hyperlink", typeof(Hyperlink))]
        [System.Xml.Serialization.XmlElementAttribute("LineBreak", typeof(LineBreak))]
        [System.Xml.Serialization.XmlElementAttribute("Run", typeof(Run))]
        public object[] Items
        {
            get
            {
                if (itemsField != null)
                {
                    return itemsField.ToArray();
                }
                else
                {
                    return null;
                }
            }
            set
            {
                itemsField = (value == null) ? null : new List<object>(value);
            }
        }

        [XmlIgnore]
        public List<object> ItemsList
        {
            get { return itemsField; }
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

        private List<object> itemsField = new List<object>();
    }
}
