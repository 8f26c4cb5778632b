using System.Windows.Media;

namespace ZallaRen.AnalyticsProperties.Analyses.TimeChart
{
	/// <summary>
	/// The interface for the range paint template
	/// </summary>
	public interface IRangePaintTemplate
	{
		/// <summary>
		/// Gets the color
		/// </summary>
		Color Color { get; }
	}
}
