/*
 * Declares the names of built-in chart document properties, one DocumentPropertyMetadata for each,
 * and a read-only lookup from upper-cased name to metadata. Now is typed as DateTime and the rest
 * as String.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using ZallaRen.Analytics.DynamicText;
using ZallaRen.AnalyticsProperties;

namespace ZallaRen.Analytics.Analyses.TimeChart
{
    public static class WellKnownChartDocumentProperties
    {
        public const string Now = "Now";

        /// <summary>
        /// The metadata constructor gets the name twice here, while the other entries pass a
        /// separate readable label as the second argument.
        /// </summary>
        public static readonly DocumentPropertyMetadata NowMetadata =
            new DocumentPropertyMetadata(Now, Now, TypeCode.DateTime, false);

        public const string DocumentSources = "DocumentSources";

        /// <summary>
        /// Cached upper-case copies exist for only three names; the other keys are upper-cased
        /// inline when the lookup table is built, and both ways give the same strings.
        /// </summary>
        public static readonly string DocumentSourcesUpper = DocumentSources.ToUpperInvariant();

        public const string DocumentSourceAbbreviations = "DocumentSourceAbbreviations";

        public static readonly string DocumentSourceAbbreviationsUpper = DocumentSourceAbbreviations.ToUpperInvariant();

        public static readonly DocumentPropertyMetadata DocumentSourcesMetadata =
            new DocumentPropertyMetadata(DocumentSources, "Document sources", TypeCode.String, false);
        
        public static readonly DocumentPropertyMetadata DocumentSourceAbbreviationsMetadata =
            new DocumentPropertyMetadata(DocumentSourceAbbreviations, "Document source abbreviations", TypeCode.String, false);

        public const string AutomaticUnitXAxis = "AutomaticUnitXAxis";

        public static readonly DocumentPropertyMetadata AutomaticUnitXAxisMetadata =
            new DocumentPropertyMetadata(AutomaticUnitXAxis, "X-axis unit", TypeCode.String, false);

        public const string AutomaticUnitYAxisMain = "AutomaticUnitYAxisMain";

        public static readonly DocumentPropertyMetadata AutomaticUnitYAxisMainMetadata =
            new DocumentPropertyMetadata(AutomaticUnitYAxisMain, "Main Y-axis unit", TypeCode.String, false);

        public const string AutomaticUnitYAxisAlternate = "AutomaticUnitYAxisAlternate";

        public static readonly DocumentPropertyMetadata AutomaticUnitYAxisAlternateMetadata =
            new DocumentPropertyMetadata(AutomaticUnitYAxisAlternate, "Alternate Y-axis unit", TypeCode.String, false);

        public const string AutomaticTitle = "AutomaticTitle";

        public static readonly string AutomaticTitleUpper = AutomaticTitle.ToUpperInvariant();

        public static readonly DocumentPropertyMetadata AutomaticTitleMetadata =
            new DocumentPropertyMetadata(AutomaticTitle, "Automatic title", TypeCode.String, false);

        public const string DocumentName = "DocumentName";

        public static readonly DocumentPropertyMetadata DocumentNameMetadata =
            new DocumentPropertyMetadata(DocumentName, "Document name", TypeCode.String, false);


        /// <summary>
        /// Must stay below every field it references: static readonly fields initialize in
        /// declaration order, so moving this up would store null metadata. Keys use
        /// ToUpperInvariant and the dictionary uses the default case-sensitive string comparer, so
        /// callers must upper-case a name the same way; for example, "documentname" becomes
        /// "DOCUMENTNAME" to find DocumentNameMetadata. The ReadOnlyDictionary wrapper makes Add
        /// and indexer assignment through IDictionary throw NotSupportedException.
        /// </summary>
        public static readonly IDictionary<string, DocumentPropertyMetadata> AllDocumentProperties =
            new ReadOnlyDictionary<string, DocumentPropertyMetadata>(
                new Dictionary<string, DocumentPropertyMetadata>
                {
                    { Now.ToUpperInvariant(), NowMetadata },
                    { DocumentSourcesUpper, DocumentSourcesMetadata },
                    { DocumentSourceAbbreviationsUpper, DocumentSourceAbbreviationsMetadata },
                    { AutomaticUnitXAxis.ToUpperInvariant(), AutomaticUnitXAxisMetadata },
                    { AutomaticUnitYAxisMain.ToUpperInvariant(), AutomaticUnitYAxisMainMetadata },
                    { AutomaticUnitYAxisAlternate.ToUpperInvariant(), AutomaticUnitYAxisAlternateMetadata },
                    { AutomaticTitle.ToUpperInvariant(), AutomaticTitleMetadata },
                    { DocumentName.ToUpperInvariant(), DocumentNameMetadata }
                }
        );
    }
}
