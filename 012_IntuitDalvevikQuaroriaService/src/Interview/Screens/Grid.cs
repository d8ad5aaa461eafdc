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
	public class Grid
	{
		private List<object> itemsField = new List<object>();

		private int coreControlIdField;

		private bool coreControlIdFieldSpecified;

		private string backgroundField;

		/// <remarks/>
		[XmlElement("Cell", typeof(Cell))]
		[XmlElement("If", typeof(If))]
		public object[] Items
		{
			get
			{
				if (this.itemsField != null)
					return this.itemsField.ToArray();
				return null;
			}
			set
			{
				this.itemsField = (value == null ? null : new List<object>(value));
			}
		}

		/// <remarks/>
		[XmlIgnore]
		public List<object> ItemsList
		{
			get
			{
				return this.itemsField;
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
		public string Background
		{
			get
			{
				return this.backgroundField;
			}
			set
			{
				this.backgroundField = value;
			}
		}
	}
}
