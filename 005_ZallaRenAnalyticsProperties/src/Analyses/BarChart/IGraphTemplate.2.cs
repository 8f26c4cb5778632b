using System.Windows.Media;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.Common.Enums;
using System.Text.Json.Serialization;

namespace ZallaRen.AnalyticsProperties.Analyses.BarChart
{
	/// <summary>
	/// The interface for graph templates
	/// </summary>
	[JsonPolymorphic(TypeDiscriminatorPropertyName = "$ibarchartgraphtemplate-type", IgnoreUnrecognizedTypeDiscriminators = true)]
	[JsonDerivedType(typeof(GraphProperties), "graphproperties")]
	[JsonDerivedType(typeof(GraphTemplateProperties), "graphtemplateproperties")]
	[JsonDerivedType(typeof(GraphGroupProperties), "graphgroupproperties")]
	public interface IGraphTemplate
	{
		/// <summary>
		/// Gets the color
		/// </summary>
		Color Color { get; }

		/// <summary>
		/// Gets the gradient color
		/// </summary>
		GradientColor GradientColor { get; }

		/// <summary>
		/// Gets the gradient color two
		/// </summary>
		GradientColor GradientColorTwo { get; }

		/// <summary>
		/// Gets the border color
		/// </summary>
		Color BorderColor { get; }

		/// <summary>
		/// Gets the line width
		/// </summary>
		double LineWidth { get; }

		/// <summary>
		/// Gets the border width
		/// </summary>
		double BorderWidth { get; }

		/// <summary>
		/// Gets the line dash style
		/// </summary>
		LineDashStyle LineDashStyle { get; }

		/// <summary>
		/// Gets the forecast color
		/// </summary>
		Color ForecastColor { get; }

		/// <summary>
		/// Gets the forecast gradient color
		/// </summary>
		GradientColor ForecastGradientColor { get; }

		/// <summary>
		/// Gets the forecast gradient color two
		/// </summary>
		GradientColor ForecastGradientColorTwo { get; }

		/// <summary>
		/// Gets the forecast border color
		/// </summary>
		Color ForecastBorderColor { get; }

		/// <summary>
		/// Gets the forecast line width
		/// </summary>
		double ForecastLineWidth { get; }

		/// <summary>
		/// Gets the forecast border width
		/// </summary>
		double ForecastBorderWidth { get; }

		/// <summary>
		/// Gets the forecast line dash style
		/// </summary>
		LineDashStyle ForecastLineDashStyle { get; }

		#region Markers

		/// <summary>
		/// Gets the marker style
		/// </summary>
		MarkerStyle MarkerStyle { get; set; }

		/// <summary>
		/// Gets the marker color
		/// </summary>
		Color MarkerColor { get; set; }

		/// <summary>
		/// Gets the marker size
		/// </summary>
		double MarkerSize { get; set; }

		/// <summary>
		/// Gets the forecast marker style
		/// </summary>
		MarkerStyle ForecastMarkerStyle { get; set; }

		/// <summary>
		/// Gets the forecast marker color
		/// </summary>
		Color ForecastMarkerColor { get; set; }

		/// <summary>
		/// Gets the forecast marker size
		/// </summary>
		double ForecastMarkerSize { get; set; }

		#endregion Markers
	}
}
