/*
 * Classes shaped by an XSD for reading and writing, with XmlSerializer, the forms in a product's
 * formsets together with their print and e-file availability. ProductItemFormset holds a formset's
 * attributes and its list of FormItem entries, each written as a "form" child element. FormItem
 * keeps each form's attributes as raw strings, plus typed helpers that turn the date attributes
 * into DateTime values, preferring actual dates to planned ones and falling back to today when a
 * date is missing or cannot be parsed.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml;
using System.Xml.Serialization;

namespace Intuit.Dalvevik.Quaroria.Service.Forms.Availability
{
    [Serializable, GeneratedCode("xsd", "2.0.50727.42"), DebuggerStepThrough, DesignerCategory("code"), XmlType(AnonymousType = true)]
    public class ProductItemFormset
    {
        /// <summary>
        /// Each read copies the internal list into a new array, so changes made to the returned
        /// array are not kept; the setter copies the given array into a new list, and null leaves
        /// the list null.
        /// </summary>
        [XmlElement("form")]
        public FormItem[] form
        {
            get
            {
                if (formField != null)
                {
                    return formField.ToArray();
                }
                // Reached only after form has been set to null; until then the initial empty list
                // gives an empty array.
                return null;
            }
            set
            {
                formField = (value == null) ? null : new List<FormItem>(value);
            }
        }

        /// <summary>
        /// Exposes the live list itself, so adding or removing through it changes what form
        /// returns; it is null after form was set to null.
        /// </summary>
        [XmlIgnore]
        public List<FormItem> formList
        {
            get { return formField; }
        }

        /// <summary>
        /// All formset attributes, dates included, are kept as raw strings with no parsing.
        /// </summary>
        [XmlAttribute]
        public string formsetid
        {
            get
            {
                return this.formsetidField;
            }
            set
            {
                this.formsetidField = value;
            }
        }

        [XmlAttribute]
        public string formsetplannedprintdate
        {
            get
            {
                return this.formsetplannedprintdateField;
            }
            set
            {
                this.formsetplannedprintdateField = value;
            }
        }

        [XmlAttribute]
        public string formsetactualprintdate
        {
            get
            {
                return this.formsetactualprintdateField;
            }
            set
            {
                this.formsetactualprintdateField = value;
            }
        }

        [XmlAttribute]
        public string title
        {
            get
            {
                return this.titleField;
            }
            set
            {
                this.titleField = value;
            }
        }

        [XmlAttribute]
        public string efsupport
        {
            get
            {
                return this.efsupportField;
            }
            set
            {
                this.efsupportField = value;
            }
        }

        [XmlAttribute]
        public string formsetplannedefdate
        {
            get
            {
                return this.formsetplannedefdateField;
            }
            set
            {
                this.formsetplannedefdateField = value;
            }
        }

        [XmlAttribute]
        public string formsetactualefdate
        {
            get
            {
                return this.formsetactualefdateField;
            }
            set
            {
                this.formsetactualefdateField = value;
            }
        }

        [XmlAttribute]
        public string plat
        {
            get
            {
                return this.platField;
            }
            set
            {
                this.platField = value;
            }
        }

        [XmlAttribute]
        public string prod
        {
            get
            {
                return this.prodField;
            }
            set
            {
                this.prodField = value;
            }
        }
        private string formsetidField;

        private string formsetplannedprintdateField;

        private string formsetactualprintdateField;

        private string titleField;

        private string efsupportField;

        private string formsetplannedefdateField;

        private string formsetactualefdateField;

        private string platField;

        private string prodField;
        /// <summary>
        /// Starts as an empty list so form and formList return something usable before any
        /// deserialisation.
        /// </summary>
        private List<FormItem> formField = new List<FormItem>();
    }

    [Serializable, GeneratedCode("xsd", "2.0.50727.42"), DebuggerStepThrough, DesignerCategory("code")]
    public class FormItem
    {
        [XmlAttribute]
        public string formid
        {
            get
            {
                return this.formidField;
            }
            set
            {
                this.formidField = value;
            }
        }

        [XmlAttribute]
        public string title
        {
            get
            {
                return this.titleField;
            }
            set
            {
                this.titleField = value;
            }
        }

        /// <summary>
        /// A real bool, unlike the string attributes; the serializer accepts the xsd:boolean forms
        /// true, false, 1 and 0.
        /// </summary>
        [XmlAttribute]
        public bool efilable
        {
            get
            {
                return this.efilableField;
            }
            set
            {
                this.efilableField = value;
            }
        }

        /// <summary>
        /// Follows the XmlSerializer convention for value types: efilable is written only when this
        /// is true, and the serializer sets it when the attribute is read.
        /// </summary>
        [XmlIgnore]
        public bool efilableSpecified
        {
            get
            {
                return this.efilableFieldSpecified;
            }
            set
            {
                this.efilableFieldSpecified = value;
            }
        }

        [XmlAttribute]
        public string plannedefdate
        {
            get
            {
                return this.plannedefdateField;
            }
            set
            {
                this.plannedefdateField = value;
            }
        }

        [XmlAttribute]
        public string actualefdate
        {
            get
            {
                return this.actualefdateField;
            }
            set
            {
                this.actualefdateField = value;
            }
        }

        [XmlAttribute]
        public string efilehandoffdate
        {
            get
            {
                return this.efilehandoffdateField;
            }
            set
            {
                this.efilehandoffdateField = value;
            }
        }

        [XmlAttribute]
        public bool printable
        {
            get
            {
                return this.printableField;
            }
            set
            {
                this.printableField = value;
            }
        }

        /// <summary>
        /// Same convention, for printable.
        /// </summary>
        [XmlIgnore]
        public bool printableSpecified
        {
            get
            {
                return this.printableFieldSpecified;
            }
            set
            {
                this.printableFieldSpecified = value;
            }
        }

        [XmlAttribute]
        public string plannedprintdate
        {
            get
            {
                return this.plannedprintdateField;
            }
            set
            {
                this.plannedprintdateField = value;
            }
        }

        [XmlAttribute]
        public string actualprintdate
        {
            get
            {
                return this.actualprintdateField;
            }
            set
            {
                this.actualprintdateField = value;
            }
        }

        [XmlAttribute]
        public string printhandoffdate
        {
            get
            {
                return this.printhandoffdateField;
            }
            set
            {
                this.printhandoffdateField = value;
            }
        }

        [XmlAttribute]
        public string formtype
        {
            get
            {
                return this.formtypeField;
            }
            set
            {
                this.formtypeField = value;
            }
        }

        /// <summary>
        /// Written as an integer attribute; an absent id reads as 0 with idSpecified false.
        /// </summary>
        [XmlAttribute]
        public int id
        {
            get
            {
                return this.idField;
            }
            set
            {
                this.idField = value;
            }
        }

        /// <summary>
        /// Same convention, for id.
        /// </summary>
        [XmlIgnore]
        public bool idSpecified
        {
            get
            {
                return this.idFieldSpecified;
            }
            set
            {
                this.idFieldSpecified = value;
            }
        }

        /// <summary>
        /// Uses actualefdate when the attribute is present and plannedefdate otherwise; a present
        /// but unparsable actual date yields today rather than falling back to the planned one.
        /// </summary>
        [XmlIgnore]
        public DateTime EFDateTime
        {
            get
            {
                if (actualefdate != null)
                    return GetDateTime(actualefdate);
                else
                    return GetDateTime(plannedefdate);
            }
        }
        /// <summary>
        /// True whenever the attribute is present, even when it is empty or unparsable, so it can
        /// be true while ActualEFDateTime returns today.
        /// </summary>
        public bool HasActualEFDate
        {
            get
            {
                if (actualefdate != null)
                    return true;
                else
                    return false;
            }
        }

        /// <summary>
        /// Returns today when actualefdate is missing, so HasActualEFDate is the way to tell a real
        /// date from the fallback.
        /// </summary>
        [XmlIgnore]
        public DateTime ActualEFDateTime
        {
            get
            {
                return GetDateTime(actualefdate);
            }
        }

        /// <summary>
        /// Returns today when plannedefdate is missing or cannot be parsed.
        /// </summary>
        [XmlIgnore]
        public DateTime PlannedEFDateTime
        {
            get
            {
                return GetDateTime(plannedefdate);
            }
        }

        /// <summary>
        /// Has no actual and planned pair, so a missing handoff date simply reads as today.
        /// </summary>
        [XmlIgnore]
        public DateTime EFileHandoffDateTime
        {
            get
            {
                return GetDateTime(efilehandoffdate);
            }
        }

        /// <summary>
        /// Same choice as EFDateTime applied to the print dates: actual when present, otherwise
        /// planned, each falling back to today.
        /// </summary>
        [XmlIgnore]
        public DateTime PrintDate
        {
            get
            {
                if (actualprintdate != null)
                    return GetDateTime(actualprintdate);
                else
                    return GetDateTime(plannedprintdate);
            }
        }
        /// <summary>
        /// Presence test only, like HasActualEFDate.
        /// </summary>
        [XmlIgnore]
        public bool HasActualPrintDate
        {
            get
            {
                if (actualprintdate != null)
                    return true;
                else
                    return false;
            }
        }

        [XmlIgnore]
        public DateTime ActualPrintDateTime
        {
            get
            {
                return GetDateTime(actualprintdate);
            }
        }

        /// <summary>
        /// Returns today when plannedprintdate is missing or cannot be parsed.
        /// </summary>
        [XmlIgnore]
        public DateTime PlannedPrintDateTime
        {
            get
            {
                return GetDateTime(plannedprintdate);
            }
        }

        [XmlIgnore]
        public DateTime PrintHandoffDateTime
        {
            get
            {
                return GetDateTime(printhandoffdate);
            }
        }

        /// <summary>
        /// Parses with DateTime.TryParse under the current culture, so the same text can parse
        /// differently on machines with other settings; null, empty or unparsable input gives
        /// DateTime.Today, midnight of the local date, and never an exception.
        /// </summary>
        private DateTime GetDateTime(string formattedDate)
        {
            DateTime result;
            if (!DateTime.TryParse(formattedDate, out result))
            {
                result = DateTime.Today;
            }
            return result;
        }

        /// <summary>
        /// Backing fields for the attributes; strings default to null, which is what the date
        /// helpers test for presence.
        /// </summary>
        private string formidField;
        private string titleField;
        private bool efilableField;
        private bool efilableFieldSpecified;
        private string plannedefdateField;
        private string actualefdateField;
        private string efilehandoffdateField;
        private bool printableField;
        private bool printableFieldSpecified;
        private string plannedprintdateField;
        private string actualprintdateField;
        private string printhandoffdateField;
        private string formtypeField;
        private int idField;
        private bool idFieldSpecified;
    }
}
