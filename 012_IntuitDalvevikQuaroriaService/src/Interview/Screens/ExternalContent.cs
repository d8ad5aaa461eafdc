using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;
using System.Collections.Generic;

namespace Intuit.Dalvevik.Quaroria.Service.Interview.Screens
{
	/// <remarks/>
	[Serializable]
	[GeneratedCode("xsd", "2.0.50727.42")]
	[DebuggerStepThrough]
	[DesignerCategory("code")]
	[XmlType(AnonymousType = true)]
	[XmlRoot(Namespace = "", IsNullable = false)]
	public class ExternalContent
	{
		private string systemNameField;
		private string fileNameField;
		private string mimeTypeField;

        private Dictionary<string,string> nameValuePair;


		/// <remarks/>
		[XmlAttribute]
		public string SystemName
		{
			get
			{
				return this.systemNameField;
			}
			set
			{
				this.systemNameField = value;
			}
		}

		/// <remarks/>
		[XmlAttribute]
		public string FileName
		{
			get
			{
				return this.fileNameField;
			}
			set
			{
				this.fileNameField = value;
			}
		}

		/// <remarks/>
		[XmlAttribute]
		public string MimeType
		{
			get
			{
				return this.mimeTypeField;
			}
			set
			{
				this.mimeTypeField = value;
			}
		}


		/// <remarks/>
		[XmlIgnore]
        public Dictionary<string,string> NameValuePair
		{
			get
			{
				return this.nameValuePair;
			}
			set
			{
				this.nameValuePair = value;
			}
		}
	}
}
