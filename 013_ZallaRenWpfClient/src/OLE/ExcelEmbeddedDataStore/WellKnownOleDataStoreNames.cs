/*
 * String constants naming the OLE data stores. The overview store has a legacy name alongside its
 * current one, and every name except the current overview name ends in Definition.
 */
namespace ZallaRen.WpfClient.OLE.ExcelEmbeddedDataStore
{
    public static class WellKnownOleDataStoreNames
    {
        public const string LegacyOverviewDataStoreName = "OverviewDataStoreDefinition";
        public const string OverviewDataStoreName = "OverviewDataStore";
        public const string ReportsStoreName = "ReportsStoreDefinition";
        public const string SeriesDataStoreName = "DataStoreDefinition";
        public const string DocumentDataStoreName = "DocumentDataStoreDefinition";
        public const string LinkedDocumentDataStoreName = "LinkedDocumentDataStoreDefinition";
    }
}
