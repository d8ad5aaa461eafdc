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
	public class FIListControl
	{
		private int coreControlIdField;

		private bool coreControlIdFieldSpecified;

		private string textField;

		private int sourceFilterField;

		private int heightField;

		private string importableListField;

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
		public string Text
		{
			get
			{
				return this.textField;
			}
			set
			{
				this.textField = value;
			}
		}

		/// <remarks/>
		[XmlAttribute]
		public int SourceFilter
		{
			get
			{
				return this.sourceFilterField;
			}
			set
			{
				this.sourceFilterField = value;
			}
		}

		/// <remarks/>
		[XmlAttribute]
		public int Height
		{
			get
			{
				return this.heightField;
			}
			set
			{
				this.heightField = value;
			}
		}

		/// <remarks/>
		[XmlAttribute]
		public string ImportableList
		{
			get
			{
				return this.importableListField;
			}
			set
			{
				this.importableListField = value;
			}
		}
	}
}
