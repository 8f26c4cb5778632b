/*
 * Constant string keys for performance timings and one analysis-error report. Each key is a dotted
 * name with a category prefix.
 */
namespace ZallaRen.Communication.PerformanceReporting;

public static class WellKnownPerformanceReportingItems
{
	public const string ApplicationStartup = "performance.applicationStartup";
	public const string FullDictionaryLoad = "performance.loadFullDictionary";
	public const string X13Error = "analysisError.x13";
	public const string CrossSection = "performance.crossSection";
}
