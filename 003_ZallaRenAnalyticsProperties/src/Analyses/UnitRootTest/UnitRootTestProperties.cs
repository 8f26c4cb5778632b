/*
 * Empty property holder for the unit root test analysis, deriving from PropertyChangedBase.
 */
using ZallaRen.AnalyticsProperties;
using ZallaRen.Common;
using ZallaRen.Common.Extensions;

namespace ZallaRen.AnalyticsProperties.Analyses.UnitRootTest
{
	public class UnitRootTestProperties
		: PropertyChangedBase
	{
	}
}
