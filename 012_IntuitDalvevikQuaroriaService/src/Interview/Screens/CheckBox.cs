using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;

namespace Intuit.Dalvevik.Quaroria.Service.Interview.Screens
{
	/// <remarks/>
	[Serializable]
	[GeneratedCode("xsd", "2.0.50727.42")]
	[DebuggerStepThrough]
	[DesignerCategory("code")]
	[XmlType(AnonymousType = true)]
	[XmlRoot(Namespace = "", IsNullable = false)]
	public class CheckBox
	{
		private TextBlock textBlockField;
        private bool isTiedToFieldField;
        private bool isTiedToFieldFieldSpecified;
        private bool hasControlIdField;
        private bool hasControlIdFieldSpecified;

		private string controlIdField;

		private string fieldField;

		private int coreControlIdField;

		private bool coreControlIdFieldSpecified;

		private bool canBeEditedField;

		private bool canBeEditedFieldSpecified;

		/// <remarks/>
		public TextBlock TextBlock
		{
			get
			{
				return this.textBlockField;
			}
			set
			{
				this.textBlockField = value;
			}
		}

		/// <remarks/>
		[XmlAttribute]
		public bool IsTiedToField
		{
			get
			{
				return this.isTiedToFieldField;
			}
			set
			{
				this.isTiedToFieldField = value;
			}
		}

		/// <remarks/>
		[XmlIgnore]
        public bool IsTiedToFieldSpecified
		{
			get
			{
				return this.isTiedToFieldFieldSpecified;
			}
			set
			{
				this.isTiedToFieldFieldSpecified = value;
			}
		}

		/// <remarks/>
		[XmlAttribute]
		public bool HasControlId
		{
			get
			{
				return this.hasControlIdField;
			}
			set
			{
				this.hasControlIdField = value;
			}
		}

		/// <remarks/>
		[XmlIgnore]
		public bool HasControlIdSpecified
		{
			get
			{
				return this.hasControlIdFieldSpecified;
			}
			set
			{
				this.hasControlIdFieldSpecified = value;
			}
		}

		/// <remarks/>
		[XmlAttribute]
		public string ControlId
		{
			get
			{
				return this.controlIdField;
			}
			set
			{
				this.controlIdField = value;
			}
		}

		/// <remarks/>
		[XmlAttribute]
		public string Field
		{
			get
			{
				return this.fieldField;
			}
			set
			{
				this.fieldField = value;
			}
		}

		/// <remarks/>
		[XmlAttribute]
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

		/// <remarks/>
		[XmlIgnore]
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

		/// <remarks/>
		[XmlAttribute]
		public bool CanBeEdited
		{
			get
			{
				return this.canBeEditedField;
			}
			set
			{
				this.canBeEditedField = value;
			}
		}

		/// <remarks/>
		[XmlIgnore]
		public bool CanBeEditedSpecified
		{
			get
			{
				return this.canBeEditedFieldSpecified;
			}
			set
			{
				this.canBeEditedFieldSpecified = value;
			}
		}
	}
}
