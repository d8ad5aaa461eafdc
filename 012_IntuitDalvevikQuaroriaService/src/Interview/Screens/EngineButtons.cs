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
	public class EngineButtons
	{
		private List<EngineButton> engineButtonField = new List<EngineButton>();

		/// <remarks/>
		[XmlElement("EngineButton")]
		public EngineButton[] EngineButton
		{
			get
			{
				if (this.engineButtonField != null)
				{
					return this.engineButtonField.ToArray();
				}
				return null;
			}
			set
			{
				this.engineButtonField = (value == null ? null : new List<EngineButton>(value));
			}
		}

		/// <remarks/>
		[XmlIgnore]
		public List<EngineButton> EngineButtonList
		{
			get
			{
				return this.engineButtonField;
			}
		}
	}
}
