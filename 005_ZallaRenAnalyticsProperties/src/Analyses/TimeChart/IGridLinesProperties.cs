using ZallaRen.AnalyticsProperties.Analyses;
using System.Text.Json.Serialization;

namespace ZallaRen.AnalyticsProperties.Analyses.TimeChart
{
	/// <summary>
	/// Interface implemented by the type parameter to GridLinesProperties
	/// </summary>
	public interface IGridLinesProperties
	{
		/// <summary>
		/// Gets the major grid lines.
		/// </summary>
		/// <value>
		/// The major grid lines.
		/// </value>
		[ManuscriptNestedProperty]
		MajorGridLinesProperties MajorGridLines { get; set; }

		/// <summary>
		/// Gets the minor grid lines.
		/// </summary>
		/// <value>
		/// The minor grid lines.
		/// </value>
		[ManuscriptNestedProperty]
		MinorGridLinesProperties MinorGridLines { get; set; }
	}
}
