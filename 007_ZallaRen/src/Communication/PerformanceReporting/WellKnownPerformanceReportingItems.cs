/*
 * String constants naming performance-reporting items; as const fields, their values are compiled
 * into every assembly that uses them.
 */
namespace ZallaRen.Communication.PerformanceReporting
{
    public static class WellKnownPerformanceReportingItems
    {
        public const string ApplicationStartup = "performance.applicationStartup";
        public const string FullDictionaryLoad = "performance.loadFullDictionary";
        public const string X13Error = "analysisError.x13";
        public const string CrossSection = "performance.crossSection";
    }
}
