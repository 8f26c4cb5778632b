namespace ZallaRen.AnalyticsProperties.Analyses.BarChart.FormatRules
{
	/// <summary>ManuscriptChannelProperties for Target</summary>
	// ReSharper disable once PartialTypeWithSinglePart
	public partial class TargetProperties : ChannelPropertiesBase
	{
		/// <summary>
		/// Backing field for SourceSeriesId, so assignments go through UpdateProperty like Include.
		/// </summary>
		string m_sourceSeriesId;

		/// <summary>Property for ColumnId</summary>
		[ManuscriptProperty("Column")]
		public string ColumnId { get; set; }

		/// <summary>Property for GroupId</summary>
		[ManuscriptProperty("Group")]
		public string GroupId { get; set; }

		/// <summary>Property for GraphId</summary>
		[ManuscriptProperty("Graph")]
		public string GraphId { get; set; }

		bool m_include;
		/// <summary>Property for Include</summary>
		[ManuscriptProperty("Include", Default = false)]
		public bool Include
		{
			get { return m_include; }
			// UpdateProperty is used so bindings hear of the change; ColumnId, GroupId and GraphId
			// are auto-properties and raise nothing.
			set { UpdateProperty(ref m_include, value); }
		}

		/// <summary>
		/// Series source property
		/// </summary>
		[ManuscriptProperty("Series source")]
		public string SourceSeriesId
		{
			get { return m_sourceSeriesId; }
			set { UpdateProperty(ref m_sourceSeriesId, value); }
		}
	}
}
