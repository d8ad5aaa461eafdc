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
	public class HelpSummary
	{
		private TextBlock textBlockField;

		private string styleField;

		private string titleField;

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
		public string Style
		{
			get
			{
				return this.styleField;
			}
			set
			{
				this.styleField = value;
			}
		}

		/// <remarks/>
		[XmlAttribute]
		public string Title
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
	}
}
