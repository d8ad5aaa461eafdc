using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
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
	public class DynamicLookupTable
	{
		private List<Cell> cellField = new List<Cell>();

		private List<DynamicLookupTableHeaderLabel> dltHeaderLabelsField = new List<DynamicLookupTableHeaderLabel>();

		private int numVisibleRecordsField;

		private bool numVisibleRecordsFieldSpecified;

		private int maxRecordsAllowedField;

		private bool maxRecordsAllowedFieldSpecified;

		private int totalRecordsField;

		private bool totalRecordsFieldSpecified;

		private int numHeadersField;

		private bool numHeadersFieldSpecified;

		private bool isHorizontalField;

		private bool isHorizontalFieldSpecified;

		private bool isDeleteRowLegalField;

		private bool isDeleteRowLegalFieldSpecified;

		private int coreControlIdField;

		private bool coreControlIdFieldSpecified;

		/// <remarks/>
		[XmlElement("Cell")]
		public Cell[] Cell
		{
			get
			{
				if (this.cellField != null)
					return this.cellField.ToArray();
				return null;
			}
			set
			{
				this.cellField = (value == null ? null : new List<Cell>(value));
			}
		}

		/// <remarks/>
		[XmlIgnore]
		public List<Cell> CellList
		{
			get
			{
				return this.cellField;
			}
		}


		/// <remarks/>
		[XmlArrayItem("HeaderLabel")]
		public DynamicLookupTableHeaderLabel[] DltHeaderLabels
		{
			get
			{
				if (this.dltHeaderLabelsField != null)
					return this.dltHeaderLabelsField.ToArray();
				return null;
			}
			set
			{
				this.dltHeaderLabelsField = (value == null ? null : new List<DynamicLookupTableHeaderLabel>(value));
			}
		}

		/// <remarks/>
		[XmlIgnore]
		public List<DynamicLookupTableHeaderLabel> DltHeaderLabelsList
		{
			get
			{
				return this.dltHeaderLabelsField;
			}
		}

		/// <remarks/>
		[XmlAttribute]
		public int NumVisibleRecords
		{
			get
			{
				return this.numVisibleRecordsField;
			}
			set
			{
				this.numVisibleRecordsField = value;
			}
		}

		/// <remarks/>
		[XmlIgnore]
		public bool NumVisibleRecordsSpecified
		{
			get
			{
				return this.numVisibleRecordsFieldSpecified;
			}
			set
			{
				this.numVisibleRecordsFieldSpecified = value;
			}
		}

		/// <remarks/>
		[XmlAttribute]
		public int MaxRecordsAllowed
		{
			get
			{
				return this.maxRecordsAllowedField;
			}
			set
			{
				this.maxRecordsAllowedField = value;
			}
		}

		/// <remarks/>
		[XmlIgnore]
		public bool MaxRecordsAllowedSpecified
		{
			get
			{
				return this.maxRecordsAllowedFieldSpecified;
			}
			set
			{
				this.maxRecordsAllowedFieldSpecified = value;
			}
		}

		/// <remarks/>
		[XmlAttribute]
		public int TotalRecords
		{
			get
			{
				return this.totalRecordsField;
			}
			set
			{
				this.totalRecordsField = value;
			}
		}

		/// <remarks/>
		[XmlIgnore]
		public bool TotalRecordsSpecified
		{
			get
			{
				return this.totalRecordsFieldSpecified;
			}
			set
			{
				this.totalRecordsFieldSpecified = value;
			}
		}

		/// <remarks/>
		[XmlAttribute]
		public int NumHeaders
		{
			get
			{
				return this.numHeadersField;
			}
			set
			{
				this.numHeadersField = value;
			}
		}

		/// <remarks/>
		[XmlIgnore]
		public bool NumHeadersSpecified
		{
			get
			{
				return this.numHeadersFieldSpecified;
			}
			set
			{
				this.numHeadersFieldSpecified = value;
			}
		}

		/// <remarks/>
		[XmlAttribute]
		public bool IsHorizontal
		{
			get
			{
				return this.isHorizontalField;
			}
			set
			{
				this.isHorizontalField = value;
			}
		}

		/// <remarks/>
		[XmlIgnore]
		public bool IsHorizontalSpecified
		{
			get
			{
				return this.isHorizontalFieldSpecified;
			}
			set
			{
				this.isHorizontalFieldSpecified = value;
			}
		}

		/// <remarks/>
		[XmlAttribute]
		public bool IsDeleteRowLegal
		{
			get
			{
				return this.isDeleteRowLegalField;
			}
			set
			{
				this.isDeleteRowLegalField = value;
			}
		}

		/// <remarks/>
		[XmlIgnore]
		public bool IsDeleteRowLegalSpecified
		{
			get
			{
				return this.isDeleteRowLegalFieldSpecified;
			}
			set
			{
				this.isDeleteRowLegalFieldSpecified = value;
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
	}
}
