using System.Text.Json.Serialization;

namespace ZallaRen.AnalyticsProperties.Analyses.PieChart
{
	/// <summary>
	/// Interface for series templates
	/// </summary>
	[JsonPolymorphic(TypeDiscriminatorPropertyName = "$islicetemplate-type", IgnoreUnrecognizedTypeDiscriminators = true)]
	[JsonDerivedType(typeof(SliceProperties), "sliceproperties")]
	[JsonDerivedType(typeof(SliceTemplateProperties), "slicetemplateproperties")]
	public interface ISliceTemplate
	{
		/// <summary>
		/// Gets the gradient color
		/// </summary>
		GradientColor GradientColor { get; }

		/// <summary>
		/// Gets the gradient color for forecast
		/// </summary>
		GradientColor ForecastGradientColor { get; }
	}
}
