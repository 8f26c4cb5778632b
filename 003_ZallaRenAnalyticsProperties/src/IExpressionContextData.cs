/*
 * Declares the data an expression context exposes: output culture and language settings, all
 * series by key with aliases, calendars, document data with its metadata, formatting groups,
 * observation values, title sources and default texts. Only TitleGroupName and TitleAttributeSets
 * have setters. The IDictionary members still let callers change their contents, while the
 * IReadOnly members do not.
 */
using ZallaRen.AnalyticsProperties.Analyses.Lag;
using ZallaRen.AnalyticsProperties.Analyses.Regression;
using ZallaRen.AnalyticsProperties.PublishedAssets;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Utilities;
using System;
using System.Collections.Generic;
using System.Globalization;

namespace ZallaRen.AnalyticsProperties
{
    public interface IExpressionContextData
    {
        bool CreateSample { get; }
        bool UseThousandSeparator { get; }
        IScaleMagnitudeNameProvider MagnitudeNameProvider { get; }
        IFrequencyLanguageProvider FrequencyLanguageProvider { get; }
        CultureInfo OutputCulture { get; }
        /// <summary>
        /// Written as Common.Translations.Language because the using directives here do not import
        /// the translations namespace.
        /// </summary>
        Common.Translations.Language DataLanguage { get; }
        IDictionary<string, SeriesData> AllSeries { get; }
        IDictionary<string, string> AliasToId { get; }
        bool UseListDescription { get; }
        SeriesCalendar Calendar { get; }
        IDictionary<string, DocumentPropertyMetadata> DocumentDataMetadata { get; }
        IDictionary<string, object> DocumentData { get; }
        IReadOnlyDictionary<string, bool> ReferencedDocumentData { get; }
        IDictionary<string, int> FormattingGroups { get; }
        /// <summary>
        /// Each tuple names a group and its values; FormattedObservationValues keys first by string
        /// and then by ObservationValue to the formatted text.
        /// </summary>
        IEnumerable<(string group, IReadOnlyCollection<ObservationValue> values)> ObservationValues { get; }
        IDictionary<string, IDictionary<ObservationValue, string>> FormattedObservationValues { get; }
        string TitleGroupName { get; set; }
        IDictionary<string, MetaAttributeCollection> TitleGeneratingSeries { get; }
        IDictionary<string, List<TitleValue>> TitleAttributeSets { get; set; }
        IReadOnlyList<(string id, string group)> SeriesAndDefaultFormattingGroup { get; }
        ICustomValueProvider CustomValues { get; }
        SeriesCalendar DisplayRangeCalendar { get; }
        PointInTime Index { get; }
        bool IndexIsEndOfInterval { get; }
        IDefaultTexts DefaultTexts { get; }
        IReadOnlyCollection<string> LegendText { get; }
        /// <summary>
        /// Keyed and valued by strings, and read-only to callers.
        /// </summary>
        IReadOnlyDictionary<string, string> DisabledProperties { get; }
    }
}
