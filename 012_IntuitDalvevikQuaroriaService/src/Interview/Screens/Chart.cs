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
    public class Chart
    {
        private List<ChartIntvSeries> intvSeriesField = new List<ChartIntvSeries>();

        private ChartType chartTypeField;

        private string colorSchemeField;

        private int widthField;

        private int aspectField;

        private int numSeriesField;

        private bool hasDataField;

        private int coreControlIdField;

        private bool coreControlIdFieldSpecified;

        [System.Xml.Serialization.XmlArrayItemAttribute("IntvSeries")]
        public ChartIntvSeries[] IntvSeries
        {
            get
            {
                if (intvSeriesField != null)
                {
                    return intvSeriesField.ToArray();
                }
                else
                {
                    return null;
                }
            }
            set
            {
                intvSeriesField = (value == null) ? null : new List<ChartIntvSeries>(value);
            }
        }

        [XmlIgnore]
        public List<ChartIntvSeries> IntvSeriesList
        {
            get { return intvSeriesField; }
        }

        public ChartType ChartType
        {
            get
            {
                return this.chartTypeField;
            }
            set
            {
                this.chartTypeField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ColorScheme
        {
            get
            {
                return this.colorSchemeField;
            }
            set
            {
                this.colorSchemeField = value;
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
        public int Aspect
        {
            get
            {
                return this.aspectField;
            }
            set
            {
                this.aspectField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int NumSeries
        {
            get
            {
                return this.numSeriesField;
            }
            set
            {
                this.numSeriesField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool HasData
        {
            get
            {
                return this.hasDataField;
            }
            set
            {
                this.hasDataField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int CoreControlId
        {
            get
            {
                return this.coreControlIdField;
            }
            set
            {
                this.coreControlIdField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CoreControlIdSpecified
        {
            get
            {
                return this.coreControlIdFieldSpecified;
            }
            set
            {
                this.coreControlIdFieldSpecified = value;
            }
        }
    }
}
