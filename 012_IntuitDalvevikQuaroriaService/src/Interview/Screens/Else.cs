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
	public class Else
	{
		private List<object> itemsField = new List<object>();

		private List<ItemsChoiceType> itemsElementNameField = new List<ItemsChoiceType>();

		private List<string> textField = new List<string>();

		/// <remarks/>
		[XmlElement("Button", typeof(Button))]
		[XmlElement("Cell", typeof(Cell))]
		[XmlElement("EngineButtons", typeof(EngineButtons))]
		[XmlElement("Grid", typeof(Grid))]
		[XmlElement("If", typeof(If))]
		[XmlElement("Subtitle", typeof(string))]
		[XmlElement("TextBlock", typeof(TextBlock))]
		[XmlElement("Title", typeof(string))]
		[XmlChoiceIdentifier("ItemsElementName")]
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
		[XmlElement("ItemsElementName")]
		[XmlIgnore]
		public ItemsChoiceType[] ItemsElementName
		{
			get
			{
				if (this.itemsElementNameField != null)
				{
					return this.itemsElementNameField.ToArray();
				}
				return null;
			}
			set
			{
				this.itemsElementNameField = (value == null ? null : new List<ItemsChoiceType>(value));
			}
		}

		/// <remarks/>
		[XmlIgnore]
        public List<ItemsChoiceType> ItemsElementNameList
		{
			get
			{
				return this.itemsElementNameField;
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
