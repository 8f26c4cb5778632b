/*
 * Builds the properties a pie chart is drawn from, using one time series of a calculation result.
 * Announcing checks whether the input has changed. If it has, it resets the result, stores the
 * lists and one internal channel setting per input channel, and then stamps the required version.
 * Calculating picks the configured series, or else falls back to the first one by list id and id.
 * It then syncs one slice per non-missing observation, styles the slices from eight graph
 * templates, maps series ids to aliases and runs dynamic text through an expression context. The
 * output is stored as PieChartPresentationSettings, and a later calculate that finds those
 * settings returns at once without rebuilding.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Controls;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Analyses.Common;
using ZallaRen.AnalyticsProperties.Analyses.PieChart;
using ZallaRen.AnalyticsProperties.Variables;
using ZallaRen.Analytics.DynamicText;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Utilities;
using ZallaRen.Utilities.Async;

namespace ZallaRen.Analytics.Analyses.PieChart
{
    using GraphStyleSource = ZallaRen.AnalyticsProperties.Analyses.GraphStyleSource;

    /// <summary>
    /// A base for a PieChart Analysis, not depending on WPF.
    /// </summary>
    public abstract class PieChartPresentationBase : IAnalysis
    {
        /// <summary>
        /// Shared empty channel record that every newly inserted slice is loaded from, so new
        /// slices start from the same empty state.
        /// </summary>
        private static readonly AnalysisChannelProperties EmptyProperties = ManuscriptPropertiesBase.CreateChannelProperties();

        /// <summary>
        /// Stamped onto every announced result and also returned by GetRequiredVersion.
        /// </summary>
        private static readonly Version RequiredVersion = new Version(1, 26, 0);

        private readonly IConverter m_converter;
        private readonly Document.RecordFactory m_recordFactory;
        private readonly IDynamicTextProcessor m_dynamicTextProcessor;
        private readonly IClock m_clock;

        /// <summary>
        /// Initializes a new instance of the <see cref="PieChartPresentationBase"/> class.
        /// </summary>
        /// <param name="analysisInformation">
        /// The <see cref="IAnalysisInformation"/> instance this analysis is based on.
        /// </param>
        /// <param name="converter">
        /// The <see cref="IConverter"/> instance to use.
        /// </param>
        /// <param name="recordFactory">
        /// The <see cref="RecordFactory"/> instance to use.
        /// </param>
        /// <param name="dynamicTextProcessor">The <see cref="IDynamicTextProcessor"/> to use for dynamic text processing.</param>
        /// <param name="clock">The <see cref="IClock"/> to get the current time, for where to use the {Now} metadata.</param>
        protected PieChartPresentationBase(
            PieChartPresentationInformationBase analysisInformation,
            IConverter converter,
            Document.RecordFactory recordFactory,
            IDynamicTextProcessor dynamicTextProcessor,
            IClock clock)
        {
            this.m_converter = converter;
            this.m_recordFactory = recordFactory;
            this.m_dynamicTextProcessor = dynamicTextProcessor;
            this.m_clock = clock;
            this.AnalysisInformation = analysisInformation;

            // The factory takes a slice template's zero-based number from the last character of
            // the property name, so a name ending in "3" gives index 2. Only that final character
            // is parsed, which means names are expected to end in one digit from 1 to 9; a
            // non-digit last character makes int.Parse throw FormatException.
            this.m_recordFactory.RegisterType(
                propertyName =>
                    {
                        ArgumentNullExceptionEx.ThrowIfNull(propertyName, nameof(propertyName));
                        return new SliceTemplateProperties(
                            int.Parse(
                                propertyName.Substring(propertyName.Length - 1),
                                NumberStyles.Integer,
                                CultureInfo.InvariantCulture) - 1);
                    });
            // A label record is inside only when the property name equals "InsideLabel" exactly
            // (ordinal, case-sensitive); any other name yields an outside label.
            this.m_recordFactory.RegisterType(p => new LabelProperties { IsInside = p == "InsideLabel" });
        }

        /// <summary>
        /// Gets the <see cref="IAnalysisInformation"/> instance this analysis is based on.
        /// </summary>
        public IAnalysisInformation AnalysisInformation { get; }

        /// <inheritdoc/>
        public bool NeedDataForAnnouncement => false;

        /// <inheritdoc/>
        public Task<bool> DoAnnounce(
            ICalculationCoordinator coordinator,
            object taskId,
            AnalysisProperties analysisProperties,
            CalculationResult inputData,
            CalculationResult result)
        {
            // Skip extra complexity and just check if something has changed and thus the lists
            // will be regenerated.
            if (AnalysisHelper.HasSomethingChanged(
                analysisProperties,
                inputData,
                this.GetCalculationResults,
                ListFilter,
                result,
                checkChannelProperties: false))
            {
                // Resetting before repopulating ensures no channel or list settings from the
                // previous input survive next to the new ones.
                result.ClearAll();
                result.InitiateForNewData(analysisProperties, inputData.VariableLookup);
                AnalysisHelper.StoreListsAsInternalSettings(inputData, analysisProperties, result, this.ListFilter);
                // One internal setting per channel returned by GetCalculationResults. The list id
                // is kept so the fallback in DoCalculate can order series by their list.
                foreach (var c in this.GetCalculationResults(inputData))
                {
                    var cs = new InternalChannelSettings(c) { ListId = c.ListId };
                    result.StoreInternalChannelSettings(cs);
                }

                // The predicate accepts every list, so all input lists are copied to the result.
                inputData.CopyLists(result, _ => true);
            }

            // Set whether or not anything changed, so every announced result carries the version.
            result.RequiredVersion = RequiredVersion;

            // Announcement does no asynchronous work and always reports success.
            return TaskUtilities.CompletedTrue;
        }

        /// <inheritdoc/>
        public async Task<bool> DoCalculate(
            ICalculationCoordinator coordinator,
            object taskId,
            AnalysisProperties analysisProperties,
            CalculationResult inputData,
            CalculationResult result)
        {
            // Null when no presentation settings are stored yet. The cast throws
            // InvalidCastException if InternalSettings holds some other type.
            var presentationSettings = (PieChartPresentationSettings)result.InternalSettings;

            // Check if we already have presentation result data to work with.
            if (presentationSettings != null)
            {
                return true;
            }

            // If we get here, we need to create custom result data.
            // Split the series into browser lists and the single one to visualize.
            var series = result.InternalChannelSettings
                .Where(s => !s.IsList)
                .ToDictionary(
                    i => i.Id,
                    i => new SeriesData(
                        i.Id,
                        i.ParentCalculationResult!.Series,
                        i.MetaAttributes,
                        i.Description,
                        i.ListId,
                        i.IsError));

            // Start with properties from an existing template.
            var properties = presentationSettings?.Properties;
            // Default properties: all four template subtitles have no text, and only the chart's
            // own top subtitle gets a dynamic text expression.
            if (properties is null)
            {
                properties = new PieChartProperties();
                properties.Template = new PieChartTemplateProperties
                {
                    SubtitleTop = new SubtitleProperties(Orientation.Horizontal, null),
                    SubtitleLeft = new SubtitleProperties(Orientation.Vertical, null),
                    SubtitleRight = new SubtitleProperties(Orientation.Vertical, null),
                    SubtitleBottom = new SubtitleProperties(Orientation.Horizontal, null),
                    Copyright = new CopyrightProperties { DefaultTextMode = TextMode.Default },
                };
                properties.SubtitleTop = new SubtitleProperties(Orientation.Horizontal, "{s .DisplayUnit -m}");
                properties.SubtitleLeft = new SubtitleProperties(Orientation.Vertical, null);
                properties.SubtitleRight = new SubtitleProperties(Orientation.Vertical, null);
                properties.SubtitleBottom = new SubtitleProperties(Orientation.Horizontal, null);
            }

            // Load the stored analysis values into the properties.
            analysisProperties.LoadRecord(properties, this.m_converter, this.m_recordFactory);

            // Runs after LoadRecord, so it configures the loaded values against the result's
            // variable lookup.
            ActivatedVariableHelper.Configure(properties, result.VariableLookup);

            // Order matters: TemplateStyleN uses entry N-1, and automatic styling cycles through
            // this list by slice number.
            var graphTemplates = new List<SliceTemplateProperties>(8)
            {
                properties.GraphTemplate1,
                properties.GraphTemplate2,
                properties.GraphTemplate3,
                properties.GraphTemplate4,
                properties.GraphTemplate5,
                properties.GraphTemplate6,
                properties.GraphTemplate7,
                properties.GraphTemplate8
            };
            Series? series1 = null;
            PieSeriesProperties? seriesProperties = null;

            // Only the first configured series is charted. The others in properties.Series are
            // ignored here.
            var configuredSeries = properties.Series.FirstOrDefault();
            // The configured series is used only if its input channel id is a key among the
            // non-list channels gathered above.
            if (configuredSeries is not null &&
                configuredSeries.InputChannelId is not null &&
                series.TryGetValue(configuredSeries.InputChannelId, out var seriesData))
            {
                series1 = seriesData.Series;
                seriesProperties = configuredSeries;
            }
            else
            {
                // No channel configure, fall back to first alphabetic.
                var firstSeriesData = series.Values.OrderBy(v => v.ListId ?? v.Id).ThenBy(v => v.Id).FirstOrDefault();
                // The sort key is the list id, or the channel id when there is no list. For
                // example, a channel "a" with no list sorts before a channel "z" in list "b",
                // because the keys compare as "a" against "b".
                if (firstSeriesData is not null)
                {
                    series1 = firstSeriesData.Series;
                    // A fresh analysis channel id, pointing at the chosen input channel.
                    seriesProperties = new PieSeriesProperties
                    {
                        AnalysisChannelId = Manuscript.CreateChannelId(),
                        InputChannelId = firstSeriesData.Id
                    };

                    // Suggest to change the first series to use something with data.
                    properties.Series.Clear();
                    properties.Series.Add(seriesProperties);
                    properties.SaveAllProperties = true;
                }
                else
                {
                    // Just no series available.
                    properties.Series.Clear();
                }
            }

            // series1 may still be null here if the matched channel has no series;
            // UpdateSliceProperties then empties the slice list.
            if (seriesProperties is not null)
            {
                UpdateSliceProperties(seriesProperties.Slices, series1, properties);
                // Styling runs after syncing, so inserted slices are styled and slice numbers
                // follow the final order.
                SetSliceStyles(seriesProperties.Slices, graphTemplates);
            }

            if (series1 is not null)
            {
                var calendar = series1.Calendar;
                // Aliases are numbered from 1 in id order over all non-list series, not only the
                // charted one. For example, ids "b" and "a" give a→s1 and b→s2.
                var n = 1;
                var seriesIdToAliasMap = new Dictionary<string, string>();
                var aliasToSeriesIdMap = new Dictionary<string, string>();

                foreach (var graph in series.OrderBy(i => i.Value.Id).Select(i => i.Value))
                {
                    var id = "s" + n;
                    // Both maps are keyed in upper case for case-insensitive lookup. Add throws
                    // ArgumentException if two ids differ only in case.
                    seriesIdToAliasMap.Add(graph.Id.ToUpperInvariant(), id);
                    aliasToSeriesIdMap.Add(id.ToUpperInvariant(), graph.Id);
                    n++;
                }

                properties.IdToAliasMap = new ReadOnlyDictionary<string, string>(seriesIdToAliasMap);
                properties.AliasToIdMap = new ReadOnlyDictionary<string, string>(aliasToSeriesIdMap);

                // Each setting comes from the chart's own value when its UseCustom flag is set,
                // otherwise from the template.
                var expressionContext = new ExpressionContext(
                    properties.MagnitudeName.UseCustomMagnitudeNames
                        ? properties.MagnitudeName
                        : properties.Template.MagnitudeName,
                    properties.FrequencyName.UseCustomFrequencyNames
                        ? properties.FrequencyName
                        : properties.Template.FrequencyName,
                    GetActualFormatProvider(properties),
                    new ReadOnlyDictionary<string, SeriesData>(series),
                    new ReadOnlyDictionary<string, string>(aliasToSeriesIdMap),
                    calendar,
                    properties.UseCustomUseThousandSeparator
                        ? properties.UseThousandSeparator
                        : properties.Template.UseThousandSeparator,
                    properties.Legend.UseCustomShowListDescriptionInLegend
                        ? properties.Legend.ShowListDescriptionInLegend
                        : properties.Template.Legend.ShowListDescriptionInLegend,
                    properties.DataLanguage);
                // Document metadata that dynamic text can reference; the current time comes from
                // the injected clock so it can be controlled.
                expressionContext.SetDocumentData(
                    WellKnownDocumentProperties.NowMetadata,
                    this.m_clock.Now);
                expressionContext.SetDocumentData(
                    WellKnownDocumentProperties.DocumentSourcesMetadata,
                    result.GlobalState.DocumentSourceEntityNames);
                expressionContext.SetDocumentData(
                    WellKnownDocumentProperties.DocumentSourceAbbreviationsMetadata,
                    result.GlobalState.DocumentSourceEntityNames);
                expressionContext.SetDocumentData(
                    WellKnownDocumentProperties.DocumentDatabasesMetadata,
                    result.GlobalState.DocumentDatabaseEntityNames);
                // The series-list document name is preferred, and the document name is used when
                // it is null.
                expressionContext.SetDocumentData(
                    WellKnownDocumentProperties.DocumentNameMetadata,
                    result.GlobalState.SeriesListDocumentName ?? result.GlobalState.DocumentName);
                expressionContext.SetDocumentData(
                    WellKnownDocumentProperties.DocumentLastDataRevisionMetadata,
                    result.GlobalState.DocumentLastDataRevision);

                // Carries the properties, calendar and series labels that the processor resolves
                // dynamic text for.
                var groper = new PieChartDynamicTextGroup(
                    properties,
                    calendar,
                    series1.Labels);

                // Honors the coordinator's cancellation token. Because of ConfigureAwait(false),
                // the rest of this method may continue on a thread-pool thread.
                await this.m_dynamicTextProcessor.Process(
                    expressionContext,
                    groper,
                    coordinator.CalculationContext,
                    coordinator.CancellationToken).ConfigureAwait(false);

                // Resolved after dynamic text processing, preferring the chart's own ShowLegend
                // when its custom flag is set.
                properties.Legend.ActualShowLegendOverride = properties.Legend.UseCustomShowLegend
                    ? properties.Legend.ShowLegend
                    : properties.Template.Legend.ShowLegend;
            }

            // Stored even when no series exists, so the next calculate returns early at the
            // settings check.
            result.InternalSettings = new PieChartPresentationSettings(properties);
            return true;
        }

        /// <summary>
        /// The document version that pie chart properties need: every announcement sets
        /// <see cref="RequiredVersion"/>, whatever the properties hold.
        /// </summary>
        public static Version? GetRequiredVersion(AnalysisProperties analysisProperties, IConverter converter, bool includeChannels)
        {
            return RequiredVersion;
        }

        /// <summary>
        /// Override this method to provide alternative ways of announcing and processing
        /// calculation results.
        /// </summary>
        /// <param name="inputCalculationResult">The input <see cref="CalculationResult"/>.</param>
        /// <returns>The <see cref="ChannelCalculationResult"/>s to announce.</returns>
        protected virtual IEnumerable<ChannelCalculationResult> GetCalculationResults(CalculationResult inputCalculationResult)
        {
            return inputCalculationResult.TimeSeries.ChannelCalculationResults;
        }

        /// <summary>
        /// Override this method to provide alternative ways of filtering lists.
        /// </summary>
        /// <param name="list">The <see cref="ListChannelCalculationResult"/> to announce.</param>
        /// <returns>True if included in the chart's lists, false if not.</returns>
        protected virtual bool ListFilter(ListChannelCalculationResult list)
        {
            return !list.IsOrdinal;
        }

        /// <summary>
        /// Merges target, kept in Index order, with the calendar positions using cursor cur. A
        /// missing observation removes the slice at cur only if it sits at that same position.
        /// Otherwise a new slice is inserted when target is exhausted or cur's slice lies later,
        /// and in any other case cur's slice is reused. Example: indexes [2,5], positions 1..5,
        /// position 3 missing, result [1,2,4,5].
        /// </summary>
        private void UpdateSliceProperties(ObservableCollection<SliceProperties>? target, Series? series, PieChartProperties pieChartProperties)
        {
            if (series is null)
            {
                target?.Clear();
                return;
            }

            var calendar = series.Calendar;
            var observations = series.Observations;
            var startIndex = calendar.StartIndex;
            // Inclusive end: start 10 with count 5 covers positions 10 to 14.
            var endIndex = calendar.StartIndex + calendar.Count - 1;
            // Value ids keyed by calendar position; only newly inserted slices take one from it.
            var valueIdDictionary = ValueIdHelper.UpdateCalendarIndex(startIndex, endIndex, pieChartProperties, calendar, new[] { series }, target);
            var cur = 0;

            for (var pos = startIndex; pos <= endIndex; pos++)
            {
                var obs = observations[pos];
                if (obs.IsMissing)
                {
                    // Remove any existing at this pos.
                    if (cur < target.Count && target[cur].Index == pos)
                    {
                        target.RemoveAt(cur);
                        pieChartProperties.SaveAllProperties = true;
                    }

                    continue;
                }

                if (obs.Value < 0)
                {
                    // Pie charts can't handle negative values. reset them to 0.
                    obs = new ObservationValue(0, obs.Properties);
                }

                SliceProperties slice;
                if (cur == target.Count || pos < target[cur].Index)
                {
                    // Insert new before cur.
                    slice = this.m_recordFactory.CreateOrThrow<SliceProperties>();
                    // New slices are loaded from the shared empty record before getting their own
                    // channel id and point in time.
                    EmptyProperties.LoadRecord(slice, this.m_converter, this.m_recordFactory);
                    slice.AnalysisChannelId = Manuscript.CreateChannelId();
                    slice.PointInTime = new PointInTime(calendar, pos);
                    if (valueIdDictionary.TryGetValue(pos, out var valueId))
                    {
                        slice.ValueId = valueId;
                    }

                    target.Insert(cur, slice);
                }
                else
                {
                    slice = target[cur];
                }

                // Set on reused slices too, so a reused slice takes the current position.
                slice.Index = pos;
                slice.IsForecast = obs.IsForecast;
                // Clamped negatives arrive here as 0, so such a slice keeps its place with a zero
                // value.
                slice.Value = obs.Value;

                cur++;
            }
        }

        /// <summary>
        /// The slice number is the position in target, so automatic styling gives consecutive
        /// slices consecutive templates.
        /// </summary>
        internal static void SetSliceStyles(
            ObservableCollection<SliceProperties> target,
            List<SliceTemplateProperties> graphTemplates)
        {
            var sliceNo = 0;
            foreach (var slice in target)
            {
                ConfigureSliceTemplate(sliceNo, graphTemplates, slice);
                sliceNo++;
            }
        }

        /// <summary>
        /// Automatic wraps the slice number over the templates, so with eight templates slice
        /// number 8 gets template 0. Custom makes the slice its own template. TemplateStyleN picks
        /// entry N-1, and any other value picks the first.
        /// </summary>
        internal static void ConfigureSliceTemplate(int index, List<SliceTemplateProperties> graphTemplates, SliceProperties slice)
        {
            ISliceTemplate? sliceTemplate = null;
            switch (slice.GraphStyleSource)
            {
                case GraphStyleSource.Automatic:
                    // With an empty template list this modulo throws DivideByZeroException;
                    // DoCalculate always passes eight entries.
                    index %= graphTemplates.Count;
                    break;
                case GraphStyleSource.Custom:
                    sliceTemplate = slice;
                    break;
                case GraphStyleSource.TemplateStyle1:
                    index = 0;
                    break;
                case GraphStyleSource.TemplateStyle2:
                    index = 1;
                    break;
                case GraphStyleSource.TemplateStyle3:
                    index = 2;
                    break;
                case GraphStyleSource.TemplateStyle4:
                    index = 3;
                    break;
                case GraphStyleSource.TemplateStyle5:
                    index = 4;
                    break;
                case GraphStyleSource.TemplateStyle6:
                    index = 5;
                    break;
                case GraphStyleSource.TemplateStyle7:
                    index = 6;
                    break;
                case GraphStyleSource.TemplateStyle8:
                    index = 7;
                    break;
                default:
                    index = 0;
                    break;
            }

            if (sliceTemplate is null)
            {
                // Fixed-style indexes assume at least eight templates; a shorter list makes this
                // indexer throw ArgumentOutOfRangeException.
                sliceTemplate = graphTemplates[index];
            }

            // Forecast slices take the template's forecast gradient so they differ from actual
            // values.
            if (slice.IsForecast)
            {
                slice.ActualGradientColor = sliceTemplate.ForecastGradientColor;
            }
            else
            {
                slice.ActualGradientColor = sliceTemplate.GradientColor;
            }

            slice.SliceTemplate = sliceTemplate;
        }

        /// <summary>
        /// A null or empty locale name gives the current culture. A neutral name such as "de"
        /// becomes a specific culture, and an unknown name makes CreateSpecificCulture throw
        /// ArgumentException (CultureNotFoundException derives from it), which falls back to the
        /// current culture.
        /// </summary>
        internal static CultureInfo GetActualFormatProvider(PieChartProperties properties)
        {
            var localeName = properties.LocaleName;
            if (string.IsNullOrEmpty(localeName))
            {
                return CultureInfo.CurrentCulture;
            }

            try
            {
                return CultureInfo.CreateSpecificCulture(localeName);
            }
            catch (ArgumentException)
            {
                return CultureInfo.CurrentCulture;
            }
        }
    }
}
