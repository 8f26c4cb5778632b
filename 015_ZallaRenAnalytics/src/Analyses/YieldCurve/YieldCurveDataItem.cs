using ZallaRen.AnalyticsProperties.Analyses.YieldCurve;

namespace ZallaRen.Analytics.Analyses.YieldCurve
{
	/// <summary>
	/// This object stores information about x and y axes. Since we don't know the ID strings in advance, we use the axes names instead to identify observation sets.
	/// </summary>
	public sealed record YieldCurveDataItem(string XAxisOutputChannelId, string YAxisOutputChannelId, YieldCurveModelSetting Curve, YieldCurveDateDefinition Date);
}
