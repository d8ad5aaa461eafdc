using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;
using System.Collections.Generic;

namespace Intuit.Dalvevik.Quaroria.Service.Interview.Screens
{
    [GeneratedCode("xsd", "2.0.50727.42")]
    [Serializable]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    [XmlType(AnonymousType = true)]
    [XmlRoot(Namespace = "", IsNullable = false)]
    public class BList
    {
        private List<ListItem> listItemField = new List<ListItem>();
        private int lineHeightField;

        private bool lineHeightFieldSpecified;

        private int markerOffsetField;

        private bool markerOffsetFieldSpecified;

        private BListMarkerStyle markerStyleField;

        private bool markerStyleFieldSpecified;

        [System.Xml.Serialization.XmlElementAttribute("ListItem")]
        public ListItem[] ListItem
        {
            get
            {
                if (listItemField != null)
                {
                    return listItemField.ToArray();
                }
                else
                {
                    return null;
                }
            }
            set
            {
                listItemField = (value == null) ? null : new List<ListItem>(value);
            }
        }

        [XmlIgnore]
        public List<ListItem> ListItemList
        {
            get { return listItemField; }
        }

        [XmlAttribute]
        public int LineHeight
        {
            get
            {
                return this.lineHeightField;
            }
            set
            {
                this.lineHeightField = value;
            }
        }

        [XmlIgnore]
        public bool LineHeightSpecified
        {
            get
            {
                return this.lineHeightFieldSpecified;
            }
            set
            {
                this.lineHeightFieldSpecified = value;
            }
        }

        [XmlAttribute()]
        public int MarkerOffset
        {
            get
            {
                return this.markerOffsetField;
            }
            set
            {
                this.markerOffsetField = value;
            }
        }

        [XmlIgnore]
        public bool MarkerOffsetSpecified
        {
            get
            {
                return this.markerOffsetFieldSpecified;
            }
            set
            {
                this.markerOffsetFieldSpecified = value;
            }
        }

        [XmlAttribute()]
        public BListMarkerStyle MarkerStyle
        {
            get
            {
                return this.markerStyleField;
            }
            set
            {
                this.markerStyleField = value;
            }
        }

        [XmlIgnore]
        public bool MarkerStyleSpecified
        {
            get
            {
                return this.markerStyleFieldSpecified;
            }
            set
            {
                this.markerStyleFieldSpecified = value;
            }
        }
    }
}
