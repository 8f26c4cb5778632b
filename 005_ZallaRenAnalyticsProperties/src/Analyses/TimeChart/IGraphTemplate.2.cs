using System.Windows.Media;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.Common.Enums;
using System.Text.Json.Serialization;

namespace ZallaRen.AnalyticsProperties.Analyses.TimeChart
{
	/// <summary>
	/// The interface for graph templates
	/// </summary>
	[JsonPolymorphic(TypeDiscriminatorPropertyName = "$itimechartgraphtemplate-type", IgnoreUnrecognizedTypeDiscriminators = true)]
	[JsonDerivedType(typeof(TimeChartGraphProperties), "graphproperties")]
	[JsonDerivedType(typeof(TimeChartGraphGroupProperties), "graphgroupplateproperties")]
	[JsonDerivedType(typeof(TimeChartSubGraphProperties), "subgraphgroupplateproperties")]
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

		#region Candle styles

		/// <summary>
		/// Gets the up color of candle represenatation of serias
		/// </summary>
		Color UpColor { get; }

		/// <summary>
		/// Gets the down color of candle represenatation of serias
		/// </summary>
		Color DownColor { get; }

		/// <summary>
		/// Gets the forecast up color of candle represenatation of serias
		/// </summary>
		Color ForecastUpColor { get; }

		/// <summary>
		/// Gets the forecast down color of candle represenatation of serias
		/// </summary>
		Color ForecastDownColor { get; }

		#endregion Candle styles

		#region Markers

		/// <summary>
		/// Gets the marker style
		/// </summary>
		MarkerStyle MarkerStyle { get; }

		/// <summary>
		/// Gets the marker color
		/// </summary>
		Color MarkerColor { get; }

		/// <summary>
		/// Gets the marker size
		/// </summary>
		double MarkerSize { get; }

		/// <summary>
		/// Gets the forecast marker style
		/// </summary>
		MarkerStyle ForecastMarkerStyle { get; }

		/// <summary>
		/// Gets the forecast marker color
		/// </summary>
		Color ForecastMarkerColor { get; }

		/// <summary>
		/// Gets the forecast marker size
		/// </summary>
		double ForecastMarkerSize { get; }

		#endregion Markers
	}
}
