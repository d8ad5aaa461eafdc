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
	public class Image
	{
		private string sourceField;

		private int coreControlIdField;

		private bool coreControlIdFieldSpecified;

		/// <remarks/>
		[XmlAttribute]
		public string Source
		{
			get
			{
				return this.sourceField;
			}
			set
			{
				this.sourceField = value;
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
