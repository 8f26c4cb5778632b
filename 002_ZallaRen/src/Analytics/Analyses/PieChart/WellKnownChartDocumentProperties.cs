#region

using ZallaRen.Analytics.DynamicText;
using ZallaRen.AnalyticsProperties;
using System;
using System.Collections.Generic;

#endregion

namespace ZallaRen.Analytics.Analyses.PieChart
{

    /// <summary>
    /// <para>Well known document properties in addition to the <see cref="WellKnownDocumentProperties">default well-known document properties.</see></para>
    /// <para>These document properties are common to all <see cref="IAnalysisItem">analysis items</see> containing a pie chart.</para>
    /// </summary>
    public static class WellKnownChartDocumentProperties
    {
        /// <summary>
        /// The automatically chosen calendar unit in effect, such as 'Month' or 'Year'.
        /// </summary>
        public const string AutomaticUnit = "AutomaticUnit";
        /// <summary>
        /// The word metadata for the automatically chosen calendar unit symbol in effect, such as 'Month' or 'Year'.
        /// </summary>
        public static readonly DocumentPropertyMetadata AutomaticUnitMetadata = new DocumentPropertyMetadata(WellKnownChartDocumentProperties.AutomaticUnit, "Calendar unit", TypeCode.String, false);

        /// <summary>
        /// All document properties containing the default document properties and the properties specific to this analysis item.
        /// </summary>
        public static readonly IDictionary<string, DocumentPropertyMetadata> AllDocumentProperties;

        /// <summary>
        /// Field initializers, including AutomaticUnitMetadata, run before this body, so the
        /// metadata added below is never null here.
        /// </summary>
        static WellKnownChartDocumentProperties()
        {
            // Keys match ordinally ignoring case, so a lookup of "now" finds "Now" and the result
            // does not depend on the current culture.
            Dictionary<string, DocumentPropertyMetadata> dictionary = new Dictionary<string, DocumentPropertyMetadata>(System.StringComparer.OrdinalIgnoreCase);
            dictionary.Add("Now", WellKnownDocumentProperties.NowMetadata);
            dictionary.Add("DocumentSources", WellKnownDocumentProperties.DocumentSourcesMetadata);
            dictionary.Add("DocumentSourceAbbreviations", WellKnownDocumentProperties.DocumentSourceAbbreviationsMetadata);
            // Add throws on a duplicate key, even one differing only in case; a throw here
            // surfaces as TypeInitializationException and leaves the class unusable.
            dictionary.Add(AutomaticUnit, AutomaticUnitMetadata);
            dictionary.Add("DocumentName", WellKnownDocumentProperties.DocumentNameMetadata);
            dictionary.Add("DocumentLastDataRevision", WellKnownDocumentProperties.DocumentLastDataRevisionMetadata);
            // The read-only wrapper holds the only reference to this local dictionary, so its
            // entries can no longer change.
            AllDocumentProperties = new System.Collections.ObjectModel.ReadOnlyDictionary<string, DocumentPropertyMetadata>(dictionary);
        }

    }

}
