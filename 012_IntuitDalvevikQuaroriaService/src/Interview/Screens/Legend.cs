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
	public class Legend
	{
		private List<LegendCategory> categoriesField = new List<LegendCategory>();

		private string colorSchemeField;

		private int numCategoriesField;

		/// <remarks/>
		[XmlArrayItem("Category")]
		public LegendCategory[] Categories
		{
			get
			{
				if (this.categoriesField != null)
				{
					return this.categoriesField.ToArray();
				}
				return null;
			}
			set
			{
				this.categoriesField = (value == null ? null : new List<LegendCategory>(value));
			}
		}

		/// <remarks/>
		[XmlIgnore]
		public List<LegendCategory> CategoriesList
		{
			get
			{
				return this.categoriesField;
			}
		}

		/// <remarks/>
		[XmlAttribute]
		public string ColorScheme
		{
			get
			{
				return this.colorSchemeField;
			}
			set
			{
				this.colorSchemeField = value;
			}
		}

		/// <remarks/>
		[XmlAttribute]
		public int NumCategories
		{
			get
			{
				return this.numCategoriesField;
			}
			set
			{
				this.numCategoriesField = value;
			}
		}
	}
}
