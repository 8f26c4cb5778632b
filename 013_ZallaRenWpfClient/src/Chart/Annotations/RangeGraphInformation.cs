using ZallaRen.Common.Entities;
namespace ZallaRen.WpfClient.Chart.Annotations
{
	using System.Collections.Generic;
	using ZallaRen.DataSeries;
	using ZallaRen.AnalyticsProperties.Analyses.TimeChart;

	/// <summary>
	/// Holds graph information that is applicable for a range graph.
	/// </summary>
	public sealed class RangeGraphInformation
	{
		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="RangeGraphInformation" /> class.
		/// </summary>
		/// <param name="properties">The properties.</param>
		/// <param name="rangeStart">Start of the range.</param>
		/// <param name="rangeEnd">End of the range.</param>
		public RangeGraphInformation(
			IReadOnlyCollection<TimeChartGraphProperties> properties,
			PointInTime rangeStart,
			PointInTime rangeEnd)
		{
			// Holds the graphs and the time span a range annotation covers; the values are stored
			// as given.
			Properties = properties;
			RangeStart = rangeStart;
			RangeEnd = rangeEnd;
		}

		#endregion Constructors

		#region Public Properties

		/// <summary>
		/// Gets the graph properties.
		/// </summary>
		/// <value>
		/// The graph properties.
		/// </value>
		public IReadOnlyCollection<TimeChartGraphProperties> Properties { get; }

		/// <summary>
		/// Gets the end of the range.
		/// </summary>
		/// <value>
		/// The end of the range.
		/// </value>
		public PointInTime RangeEnd { get; }

		/// <summary>
		/// Gets the start of the range.
		/// </summary>
		/// <value>
		/// The start of the range.
		/// </value>
		public PointInTime RangeStart { get; }

		#endregion Public Properties
	}
}
