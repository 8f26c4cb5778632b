using System.Runtime.CompilerServices;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.Common;

namespace ZallaRen.AnalyticsProperties.Analyses.TimeChart
{
	/// <summary>
	/// Class RangePaintCollectionProperties.
	/// </summary>
	public partial class RangePaintCollectionProperties : PropertyChangedBase
	{
	}
}
