using ZallaRen.Common.Entities;

namespace ZallaRen.AnalyticsProperties.Analyses.BarChart
{
	/// <summary>
	/// The interface for series properties in Bar graphs
	/// </summary>
	public interface ISeriesProperties
	{
		/// <summary>
		/// Gets the column id
		/// </summary>
		string InputChannelId { get; }

		/// <summary>
		/// Gets the series
		/// </summary>
		Series Series { get; }

		/// <summary>
		/// Gets if the properties have some errors
		/// </summary>
		bool HasInputError { get; }

		/// <summary>
		/// Gets the text of error that is show when there is a problem with input
		/// </summary>
		string ErrorText { get; }
	}
}
