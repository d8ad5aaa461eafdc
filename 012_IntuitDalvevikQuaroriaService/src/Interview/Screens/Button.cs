using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;

namespace Intuit.Dalvevik.Quaroria.Service.Interview.Screens
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "", IsNullable = false)]
    public class Button
    {
        private string idField;

        private string eventField;

        private string sourceField;

        private string defaultField;

        private int imageWidthField;

        private bool imageWidthFieldSpecified;

        private string actionField;

        private int coreControlIdField;

        private bool coreControlIdFieldSpecified;

        private ButtonType typeField;

        private ButtonStyle styleField;

        private List<string> textField = new List<string>();

        public Button()
        {
            typeField = ButtonType.Button;
            styleField = ButtonStyle.Large;
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Event {
            get {
                return this.eventField;
            }
            set {
                this.eventField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Source {
            get {
                return this.sourceField;
            }
            set {
                this.sourceField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Default {
            get {
                return this.defaultField;
            }
            set {
                this.defaultField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int ImageWidth {
            get {
                return this.imageWidthField;
            }
            set {
                this.imageWidthField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ImageWidthSpecified {
            get {
                return this.imageWidthFieldSpecified;
            }
            set {
                this.imageWidthFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Action {
            get {
                return this.actionField;
            }
            set {
                this.actionField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int CoreControlId {
            get {
                return this.coreControlIdField;
            }
            set {
                this.coreControlIdField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CoreControlIdSpecified {
            get {
                return this.coreControlIdFieldSpecified;
            }
            set {
                this.coreControlIdFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(ButtonType.Button)]
        public ButtonType Type {
            get {
                return this.typeField;
            }
            set {
                this.typeField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(ButtonStyle.Large)]
        public ButtonStyle Style {
            get {
                return this.styleField;
            }
            set {
                this.styleField = value;
            }
        }

        [System.Xml.Serialization.XmlTextAttribute()]
        public string[] Text {
            get {
                if (textField != null)
                {
                    return textField.ToArray();
                }
                else
                {
                    return null;
                }
            }
            set {
                textField = (value == null) ? null : new List<string>(value);
            }
        }

        [XmlIgnore]
        public List<string> TextList
        {
            get { return textField; }
        }
    }
}
