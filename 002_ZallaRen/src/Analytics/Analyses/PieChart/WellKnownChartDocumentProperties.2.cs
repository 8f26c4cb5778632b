using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using ZallaRen.AnalyticsProperties;
using ZallaRen.Analytics.DynamicText;

namespace ZallaRen.Analytics.Analyses.PieChart
{
    /// <summary>
    /// Well-known extensions to the document properties.
    /// </summary>
    public static class WellKnownChartDocumentProperties
    {
        /// <summary>
        /// The name of the <c>AutomaticUnit</c> property.
        /// </summary>
        public const string AutomaticUnit = "AutomaticUnit";

        /// <summary>
        /// The <see cref="DocumentPropertyMetadata"/> for the <c>AutomaticUnit</c> property.
        /// </summary>
        public static readonly DocumentPropertyMetadata AutomaticUnitMetadata = new DocumentPropertyMetadata(AutomaticUnit, "Calendar unit", TypeCode.String, false);

        /// <summary>
        /// All available document properties and their metadata.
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
