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
	public class ChartIntvSeries
	{
		private List<SeriesData> seriesDataField = new List<SeriesData>();

		private string descriptionField;

		private int numSeriesField;

        private bool numSeriesFieldSpecified;

		/// <remarks/>
		[XmlElement("SeriesData")]
		public SeriesData[] SeriesData
		{
			get
			{
				if (this.seriesDataField != null)
					return this.seriesDataField.ToArray();
				return null;
			}
			set
			{
				this.seriesDataField = (value == null ? null : new List<SeriesData>(value));
			}
		}

		/// <remarks/>
		[XmlIgnore]
        public List<SeriesData> SeriesDataList
		{
			get
			{
				return this.seriesDataField;
			}
		}

		/// <remarks/>
		[XmlAttribute]
		public string Description
		{
			get
			{
				return this.descriptionField;
			}
			set
			{
				this.descriptionField = value;
			}
		}

		/// <remarks/>
		[XmlAttribute]
		public int NumSeries
		{
			get
			{
				return this.numSeriesField;
			}
			set
			{
				this.numSeriesField = value;
			}
		}

		/// <remarks/>
		[XmlIgnore]
		public bool NumSeriesSpecified
		{
			get
			{
				return this.numSeriesFieldSpecified;
			}
			set
			{
				this.numSeriesFieldSpecified = value;
			}
		}
	}
}
