/*
 * Publishes the document properties a pie chart recognizes as a fixed, case-insensitive table from
 * property name to metadata, reusing the shared well-known entries and adding one chart-specific
 * calendar unit property.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using ZallaRen.Analytics.DynamicText;
using ZallaRen.AnalyticsProperties;

namespace ZallaRen.WpfClient.Analyses.PieChart
{
    public static class WellKnownChartDocumentProperties
    {
        public const string AutomaticUnit = "AutomaticUnit";
        public static readonly DocumentPropertyMetadata AutomaticUnitMetadata = new DocumentPropertyMetadata(AutomaticUnit, "Calendar unit", TypeCode.String, false);

        /// <summary>
        /// Lookups ignore case, so "now" finds the Now entry; the ReadOnlyDictionary wrapper
        /// rejects changes, and the keys must stay distinct or type initialization fails.
        /// </summary>
        public static readonly IDictionary<string, DocumentPropertyMetadata> AllDocumentProperties = new ReadOnlyDictionary<string, DocumentPropertyMetadata>(
            new Dictionary<string, DocumentPropertyMetadata>(StringComparer.OrdinalIgnoreCase)
            {
                { "Now", WellKnownDocumentProperties.NowMetadata },
                { "DocumentSources", WellKnownDocumentProperties.DocumentSourcesMetadata },
                { "DocumentSourceAbbreviations", WellKnownDocumentProperties.DocumentSourceAbbreviationsMetadata },
                { AutomaticUnit, AutomaticUnitMetadata },
                { "DocumentName", WellKnownDocumentProperties.DocumentNameMetadata },
                { "DocumentLastDataRevision", WellKnownDocumentProperties.DocumentLastDataRevisionMetadata },
            });
    }
}
