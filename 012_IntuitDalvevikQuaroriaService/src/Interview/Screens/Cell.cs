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
    public class Cell
    {
        private int rowField;

        private int colField;

        private int spanField;

        private int widthField;

        private CellHAlign hAlignField;

        private CellVAlign vAlignField;

        [System.Xml.Serialization.XmlElementAttribute("BList", typeof(BList))]
        [System.Xml.Serialization.XmlElementAttribute("Button", typeof(Button))]
        [System.Xml.Serialization.XmlElementAttribute("Cell", typeof(Cell))]
        [System.Xml.Serialization.XmlElementAttribute("Chart", typeof(Chart))]
        [System.Xml.Serialization.XmlElementAttribute("CheckBox", typeof(CheckBox))]
        [System.Xml.Serialization.XmlElementAttribute("DynamicLookupTable", typeof(DynamicLookupTable))]
        [System.Xml.Serialization.XmlElementAttribute("ExternalContent", typeof(ExternalContent))]
        [System.Xml.Serialization.XmlElementAttribute("FIListControl", typeof(FIListControl))]
        [System.Xml.Serialization.XmlElementAttribute("Grid", typeof(Grid))]
        [System.Xml.Serialization.XmlElementAttribute("HelpSummary", typeof(HelpSummary))]
        [System.Xml.Serialization.XmlElementAttribute("If", typeof(If))]
        [System.Xml.Serialization.XmlElementAttribute("Image", typeof(Image))]
        [System.Xml.Serialization.XmlElementAttribute("Legend", typeof(Legend))]
        [System.Xml.Serialization.XmlElementAttribute("ListBox", typeof(ListBox))]
        [System.Xml.Serialization.XmlElementAttribute("MoreInfo", typeof(MoreInfo))]
        [System.Xml.Serialization.XmlElementAttribute("MultiColumnUI", typeof(MultiColumnUI))]
        [System.Xml.Serialization.XmlElementAttribute("Popup", typeof(Popup))]
        [System.Xml.Serialization.XmlElementAttribute("RadioButton", typeof(RadioButton))]
        [System.Xml.Serialization.XmlElementAttribute("RadioGroup", typeof(RadioGroup))]
        [System.Xml.Serialization.XmlElementAttribute("Separator", typeof(Separator))]
        [System.Xml.Serialization.XmlElementAttribute("Spacer", typeof(Spacer))]
        [System.Xml.Serialization.XmlElementAttribute("TextBlock", typeof(TextBlock))]
        [System.Xml.Serialization.XmlElementAttribute("TextBox", typeof(TextBox))]
        [System.Xml.Serialization.XmlElementAttribute("TogglePanel", typeof(TogglePanel))]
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

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int Row
        {
            get
            {
                return this.rowField;
            }
            set
            {
                this.rowField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int Col
        {
            get
            {
                return this.colField;
            }
            set
            {
                this.colField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int Span
        {
            get
            {
                return this.spanField;
            }
            set
            {
                this.spanField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int Width
        {
            get
            {
                return this.widthField;
            }
            set
            {
                this.widthField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public CellHAlign HAlign
        {
            get
            {
                return this.hAlignField;
            }
            set
            {
                this.hAlignField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public CellVAlign VAlign
        {
            get
            {
                return this.vAlignField;
            }
            set
            {
                this.vAlignField = value;
            }
        }

        private List<object> itemsField = new List<object>();

        private List<string> textField = new List<string>();
    }
}
