using System.ComponentModel;

namespace ZallaRen.AnalyticsProperties.Analyses.TimeChart
{
	/// <summary>
	/// Pane properties interface.
	/// </summary>
	public interface IPaneProperties : INotifyPropertyChanged
	{
		/// <summary>
		/// Context data for channel.
		/// </summary>
		IExpressionContextData PaneContext { get; set; }

		/// <summary>
		/// Series pane id.
		/// </summary>
		string ChannelId { get; }

		/// <summary>
		/// Series pane index.
		/// </summary>
		int PaneIndex { get; set; }

		/// <summary>
		/// Gets or sets the height of the pane in percent.
		/// </summary>
		double PaneHeight { get; set; }

		/// <summary>
		/// Gets the subtitle.
		/// </summary>
		SubtitleProperties Subtitle { get; }
		/// <summary>
		/// Gets the legend.
		/// </summary>
		LegendProperties Legend { get; }

		CopyrightProperties Copyright { get; }

		/// <summary>
		/// Gets or sets an Axis with primary values.
		/// </summary>
		ValueAxisProperties MainScale { get; }

		/// <summary>
		/// Gets or sets an Axis with alternate values.
		/// </summary>
		ValueAxisProperties AlternateScale { get; }

		/// <summary>
		/// Gets or sets an graph area properties.
		/// </summary>
		GraphAreaProperties GraphArea { get; }

		/// <summary>
		/// Ink drawn on the chart, held as a string; get and set, unlike the read-only sub-objects.
		/// </summary>
		string ChartInkData { get; set; }

		/// <summary>
		/// Gets ornament collection.
		/// </summary>
		OrnamentCollectionProperties OrnamentCollection { get; }

		/// <summary>
		/// Axis annotation collection.
		/// </summary>
		AxisAnnotationCollectionProperties AxisAnnotationCollection { get; }

		/// <summary>
		/// Range paint collection.
		/// </summary>
		RangePaintCollectionProperties RangePaint { get; }

		/// <summary>
		/// Vertical grid lines.
		/// </summary>
		IGridLinesProperties VerticalGridLines { get; }

		/// <summary>
		/// Vertical value grid lines.
		/// </summary>
		IGridLinesProperties VerticalValueGridLines { get; }

		/// <summary>
		/// Whether legend labels are shown in this pane.
		/// </summary>
		bool ShowLegendLabels { get; set; }

		/// <summary>
		/// Text used for observation labels when no other text is set.
		/// </summary>
		string DefaultObservationLabelText { get; set; }
		/// <summary>
		/// Text used for axis value labels when no other text is set.
		/// </summary>
		string DefaultAxisValueLabelText { get; set; }

		/// <summary>
		/// Whether axis value labels are on by default in this pane.
		/// </summary>
		bool DefaultAxisValueLabelsIsEnabled { get; set; }

		/// <summary>
		/// Whether axis annotation labels are on by default in this pane.
		/// </summary>
		bool DefaultAxisAnnotationLabelsIsEnabled { get; set; }
	}
}
