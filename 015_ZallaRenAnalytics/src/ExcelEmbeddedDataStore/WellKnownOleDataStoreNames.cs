/*
 * Constant names for data store definitions, including a separate legacy overview name beside the
 * current overview name.
 */
namespace ZallaRen.Analytics.ExcelEmbeddedDataStore
{
    public static class WellKnownOleDataStoreNames
    {
        public const string LegacyOverviewDataStoreName = "OverviewDataStoreDefinition";
        public const string OverviewDataStoreName = "OverviewDataStore";
        public const string ReportsStoreName = "ReportsStoreDefinition";
        public const string SeriesDataStoreName = "DataStoreDefinition";
        public const string DocumentDataStoreName = "DocumentDataStoreDefinition";
    }
}
