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
	public class EngineButton
	{
		private List<string> textField = new List<string>();

		private EngineButtonType typeField;

		private int controlIdField;

		private bool controlIdFieldSpecified;

		private string idField;

		private string eventField;

		private bool defaultField;

		private bool defaultFieldSpecified;

		private EngineButtonHAlign hAlignField;

		/// <remarks/>
		[XmlAttribute]
		public EngineButtonType Type
		{
			get
			{
				return this.typeField;
			}
			set
			{
				this.typeField = value;
			}
		}

		/// <remarks/>
		[XmlAttribute]
		public int ControlId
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
		[XmlIgnore]
		public bool ControlIdSpecified
		{
			get
			{
				return this.controlIdFieldSpecified;
			}
			set
			{
				this.controlIdFieldSpecified = value;
			}
		}

		/// <remarks/>
		[XmlAttribute]
		public string Id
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

		/// <remarks/>
		[XmlAttribute]
		public string Event
		{
			get
			{
				return this.eventField;
			}
			set
			{
				this.eventField = value;
			}
		}

		/// <remarks/>
		[XmlAttribute]
		public bool Default
		{
			get
			{
				return this.defaultField;
			}
			set
			{
				this.defaultField = value;
			}
		}

		/// <remarks/>
		[XmlIgnore]
		public bool DefaultSpecified
		{
			get
			{
				return this.defaultFieldSpecified;
			}
			set
			{
				this.defaultFieldSpecified = value;
			}
		}

		/// <remarks/>
		[XmlAttribute]
		public EngineButtonHAlign HAlign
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

		/// <remarks/>
		[XmlText]
		public string[] Text
		{
			get
			{
				if (this.textField != null)
				{
					return this.textField.ToArray();
				}
				return null;
			}
			set
			{
				this.textField = (value == null ? null : new List<string>(value));
			}
		}

		/// <remarks/>
		[XmlIgnore]
        public List<string> TextList
		{
			get
			{
				return this.textField;
			}
		}
	}
}
