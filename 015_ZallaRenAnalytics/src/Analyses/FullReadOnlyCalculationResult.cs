/*
 * Captures a CalculationResult as a fixed snapshot. The base constructor receives the ready flag,
 * the analysis id, read-only views of series and lists, and channel settings keyed by Id, while
 * this class keeps report, matrix and usage data. Collection members are copied into new lists,
 * with null becoming an empty list, so later edits to the source result do not show here. Object
 * members such as the properties, report data and global state are shared with the source rather
 * than copied.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZallaRen.Analytics.Analyses.Report;
using ZallaRen.Analytics.Analyses.SeriesList;
using ZallaRen.Analytics.Document;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Lists;
using ZallaRen.DataSeries.FormulaLanguage;
using JetBrains.Annotations;

namespace ZallaRen.Analytics.Analyses
{
    public sealed class FullReadOnlyCalculationResult : ReadOnlyCalculationResult
    {
        /// <summary>
        /// Requires TimeSeries, OrdinalSeries and Lists on the source to be non-null. Channel
        /// settings must have distinct Ids, because ToDictionary throws on a duplicate key.
        /// InternalSettings reaches the base as null when it does not implement IInternalSettings,
        /// but it is still kept unchanged below.
        /// </summary>
        public FullReadOnlyCalculationResult([NotNull] CalculationResult result)
            : base(
                result.CalculationResultState == CalculationResultState.Ready,
                result.AnalysisId,
                result.InternalSettings as IInternalSettings,
                result.TimeSeries!.ToReadOnly(),
                result.OrdinalSeries!.ToReadOnly(),
                result.Lists!.ToReadOnly(),
                result.VariableLookup,
                result.UsesEmbeddedSeries,
                result.HasRevisionWarning,
                result.IsUsingMissingFunctions,
                result.InternalChannelSettings.ToDictionary(s => s.Id, s => (IInternalChannelSettings)s))
        {
            this.AnalysisProperties = result.AnalysisProperties;
            this.m_internalSettings = result.InternalSettings;
            this.ReportGridData = result.ReportGridData;
            this.HtmlReport = result.HtmlReport;
            this.MatrixResult = result.MatrixResult;
            this.RequiredVersion = result.RequiredVersion;
            // ToList takes a copy at this moment, so items the source adds or removes afterwards
            // are not reflected in this snapshot.
            this.RequiredFeatures = result.RequiredFeatures?.ToList() ?? new List<string>();
            this.UsedSeries = result.UsedSeries?.ToList() ?? new List<string>();
            this.UsedInHouseSeries = result.UsedInHouseSeries?.ToList() ?? new List<EntityReference>();
            this.UsedInHouseLists = result.UsedInHouseLists?.ToList() ?? new List<MyListPropertiesBase>();
            this.UsedEmbeddedLists = result.UsedEmbeddedLists?.ToList() ?? new List<MyListProperties>();
            // Unlike the members around it, this one keeps the source's own collection instead of
            // copying it. Only a null is replaced, by an empty array.
            this.UsedFunctions = result.UsedFunctions ?? Array.Empty<(ParsedFunction pf, bool)>();
            this.DiscontinuedSeries = result.DiscontinuedSeries?.ToList() ?? new List<(string, string)>();
            this.SuppressedDiscontinuedSeries = result.SuppressedDiscontinuedSeries?.ToList() ?? new List<string>();
            this.GlobalState = result.GlobalState;
        }

        public AnalysisProperties AnalysisProperties { get; }

        public ReportGridData ReportGridData { get; }

        /// <summary>
        /// The same lazy task and disposable object as the source result, so the HTML is produced
        /// at most once across both.
        /// </summary>
        public (Lazy<System.Threading.Tasks.Task<string>> htmlTask, IDisposable disposable) HtmlReport { get; }

        public MatrixResult MatrixResult { get; }

        public GlobalCalculationState GlobalState { get; }

        public Version RequiredVersion { get; }

        public IReadOnlyCollection<string> RequiredFeatures { get; }

        public IReadOnlyCollection<string> UsedSeries { get; }

        public IReadOnlyCollection<EntityReference> UsedInHouseSeries { get; }

        public IReadOnlyCollection<MyListPropertiesBase> UsedInHouseLists { get; }

        public IReadOnlyCollection<MyListProperties> UsedEmbeddedLists { get; }

        public IReadOnlyCollection<(ParsedFunction pf, bool isSuppressed)> UsedFunctions { get; }

        public IReadOnlyCollection<(string id, string isin)> DiscontinuedSeries { get; }

        public IReadOnlyCollection<string> SuppressedDiscontinuedSeries { get; }
    }
}
