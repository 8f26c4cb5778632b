/*
 * Names the built-in document properties. For each one it gives metadata holding a key, a display
 * name, a TypeCode and a boolean flag, and several names also get an upper-case invariant form.
 * AllDocumentProperties maps upper-case names to their metadata in a read-only dictionary, so a
 * lookup must upper-case its key first. For example, "now" becomes "NOW" before it can find
 * NowMetadata.
 */
using ZallaRen.Analytics.DynamicText;
using ZallaRen.AnalyticsProperties;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace ZallaRen.Analytics.Analyses.BarChart
{
    public static class WellKnownChartDocumentProperties
    {
        public const string Now = "Now";
        /// <summary>
        /// Now is typed DateTime; every other metadata entry here is typed String.
        /// </summary>
        public static readonly DocumentPropertyMetadata NowMetadata = new DocumentPropertyMetadata(Now, Now, System.TypeCode.DateTime, false);

        public const string DocumentSources = "DocumentSources";
        /// <summary>
        /// Uses static readonly rather than const because ToUpperInvariant runs at type
        /// initialization, not at compile time.
        /// </summary>
        public static readonly string DocumentSourcesUpper = DocumentSources.ToUpperInvariant();
        public const string DocumentSourceAbbreviations = "DocumentSourceAbbreviations";
        public static readonly string DocumentSourceAbbreviationsUpper = DocumentSourceAbbreviations.ToUpperInvariant();
        public static readonly DocumentPropertyMetadata DocumentSourcesMetadata = new DocumentPropertyMetadata(DocumentSources, "Document sources", System.TypeCode.String, false);
        public static readonly DocumentPropertyMetadata DocumentSourceAbbreviationsMetadata = new DocumentPropertyMetadata(DocumentSourceAbbreviations, "Document source abbreviations", System.TypeCode.String, false);

        public const string AutomaticUnitCalendar = "AutomaticUnitCalendar";
        public static readonly DocumentPropertyMetadata AutomaticUnitCalendarMetadata = new DocumentPropertyMetadata(AutomaticUnitCalendar, "Calendar unit", System.TypeCode.String, false);
        public const string AutomaticUnitValue = "AutomaticUnitValue";
        public static readonly DocumentPropertyMetadata AutomaticUnitValueMetadata = new DocumentPropertyMetadata(AutomaticUnitValue, "Value unit", System.TypeCode.String, false);

        public const string AutomaticTitle = "AutomaticTitle";
        public static readonly string AutomaticTitleUpper = AutomaticTitle.ToUpperInvariant();
        public static readonly DocumentPropertyMetadata AutomaticTitleMetadata = new DocumentPropertyMetadata(AutomaticTitle, "Automatic title", System.TypeCode.String, false);

        public const string AutomaticColumnTitle = "AutomaticColumnTitle";
        public static readonly string AutomaticColumnTitleUpper = AutomaticColumnTitle.ToUpperInvariant();
        public static readonly DocumentPropertyMetadata AutomaticColumnTitleMetadata = new DocumentPropertyMetadata(AutomaticColumnTitle, "Automatic column title", System.TypeCode.String, false);

        public const string DocumentName = "DocumentName";
        public static readonly DocumentPropertyMetadata DocumentNameMetadata = new DocumentPropertyMetadata(DocumentName, "Document name", System.TypeCode.String, false);

        /// <summary>
        /// Holds seven entries keyed by upper-case invariant name. It must stay below the fields it
        /// reads, because static initializers run in textual order; placed above them, it would
        /// read null upper-case strings and metadata. A duplicate key would make the type
        /// initializer throw. Through IDictionary, Add and Remove on the ReadOnlyDictionary wrapper
        /// throw NotSupportedException.
        /// </summary>
        public static readonly IDictionary<string, DocumentPropertyMetadata> AllDocumentProperties = new ReadOnlyDictionary<string, DocumentPropertyMetadata>(
            new Dictionary<string, DocumentPropertyMetadata>()
            {
                { Now.ToUpperInvariant(), NowMetadata },
                { DocumentSourcesUpper, DocumentSourcesMetadata },
                { DocumentSourceAbbreviationsUpper, DocumentSourceAbbreviationsMetadata },
                { AutomaticUnitCalendar.ToUpperInvariant(), AutomaticUnitCalendarMetadata },
                { AutomaticUnitValue.ToUpperInvariant(), AutomaticUnitValueMetadata },
                { AutomaticTitleUpper, AutomaticTitleMetadata },
                { DocumentName.ToUpperInvariant(), DocumentNameMetadata },
            });
    }
}
