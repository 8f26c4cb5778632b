using System.Windows.Media;

namespace ZallaRen.AnalyticsProperties.Analyses.TimeChart
{
	/// <summary>
	/// Interface for templates exposing axis annotation information
	/// </summary>
	public interface IAxisAnnotationTemplate
	{
		/// <summary>
		/// Gets the line color
		/// </summary>
		Color Color { get; }

		/// <summary>
		/// Gets the line width
		/// </summary>
		double LineWidth { get; }

		/// <summary>
		/// Gets the line dash style
		/// </summary>
		LineDashStyle LineDashStyle { get; }
	}
}
