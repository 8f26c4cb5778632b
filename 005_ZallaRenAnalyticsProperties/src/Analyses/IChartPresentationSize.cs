using ZallaRen.Common.Enums;

namespace ZallaRen.AnalyticsProperties.Analyses
{
	/// <summary>
	/// An interface with properties of chart size
	/// </summary>
	public interface IChartPresentationSize
	{
		/// <summary>
		/// Chart presentation size input unit
		/// </summary>
		ChartSizeUnit Unit { get; set; }

		/// <summary>
		/// Chart presentation size on the selected presentation unit
		/// </summary>
		System.Windows.Size PresentationSizeInUnit { get; set; }

		/// <summary>
		/// Gets or sets whether analyses has fixed or undefine size
		/// </summary>
		bool IsFixedSize { get; set; }
	}
}
