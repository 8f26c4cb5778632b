/*
 * Builds the data behind a pie chart from the first usable non-list channel: each non-missing
 * observation in the series calendar becomes one slice, and each slice gets a style template. The
 * calculation coordinator calls DoAnnounce first. It resets the result's internal settings and
 * channel settings whenever the inputs have changed. DoCalculate then casts those settings to
 * PieChartPresentationSettings, so it depends on DoAnnounce having run. It loads or creates the
 * chart properties, picks the channel, merges slices, assigns templates and aliases, and runs the
 * dynamic-text processor. It sets IsCalculated, so later calls do nothing until DoAnnounce
 * replaces the settings.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Controls;

using ZallaRen;
using ZallaRen.Analytics;
using ZallaRen.Analytics.Analyses;
using ZallaRen.Analytics.Analyses.PieChart;
using ZallaRen.Analytics.DynamicText;
using ZallaRen.Analytics.Document;
using ZallaRen.Collections;
using ZallaRen.Communication;
using ZallaRen.DataSeries;
using ZallaRen.Utilities;
using ZallaRen.Utilities.Async;
using ZallaRen.WpfClient.Modules.DocumentVariables.ViewModels;
using ZallaRen.Common;
using ZallaRen.Common.Entities;

namespace ZallaRen.WpfClient.Analyses.PieChart
{
    public abstract class PieChartPresentationBase : IAnalysis
    {
        /// <summary>
        /// Stamped onto every result in DoAnnounce, whether or not anything changed.
        /// </summary>
        private static readonly Version RequiredVersion = new Version(1, 26, 0);
        /// <summary>
        /// Shared record that UpdateSlices loads into every newly created slice, so new slices
        /// start from the same initial property values.
        /// </summary>
        private static readonly AnalysisChannelProperties EmptyProperties = ManuscriptPropertiesBase.CreateChannelProperties();
        private readonly IConverter m_converter;
        private readonly IRecordFactory m_recordFactory;
        private readonly IDynamicTextProcessor m_dynamicTextProcessor;
        protected PieChartPresentationBase(PieChartPresentationInformationBase analysisInformation, IConverter converter, IRecordFactory recordFactory, IDynamicTextProcessor dynamicTextProcessor)
        {
            m_converter = converter;
            m_recordFactory = recordFactory;
            m_dynamicTextProcessor = dynamicTextProcessor;
            AnalysisInformation = analysisInformation;
            // The slice template index comes from the last character of the property name, minus
            // one: a name ending in "3" yields index 2. Only that single character is parsed, so a
            // name ending in a non-digit throws a FormatException.
            m_recordFactory.RegisterType(propertyName => new SliceTemplateProperties(int.Parse("" + propertyName[propertyName.Length - 1], NumberStyles.Integer, CultureInfo.InvariantCulture) - 1));
            // A label is marked inside only when the property name is exactly "InsideLabel"; any
            // other name produces an outside label.
            m_recordFactory.RegisterType(p => new LabelProperties { IsInside = p == "InsideLabel" });
            m_recordFactory.RegisterType<DocumentVariable>(EditVariablesViewModel.Instantiate);
        }
        #region IAnalysis Members

        public IAnalysisInformation AnalysisInformation { get; }

        public bool NeedDataForAnnouncement => false;

        public Task<bool> DoAnnounce(ICalculationCoordinator coordinator, object taskId, AnalysisProperties analysisProperties, CalculationResult inputData, CalculationResult result)
        {
            // Internal settings are rebuilt only when the helper reports a change. Otherwise the
            // existing settings, including an already calculated state, are kept and DoCalculate
            // reuses them.
            if (AnalysisHelper.HasSomethingChanged(analysisProperties, inputData, GetCalculationResults, ListFilter, result, false))
            {
                result.ClearAll();
                result.InitiateForNewData(analysisProperties);
                // A fresh settings object discards any previously calculated properties, which
                // forces the next DoCalculate to do the full work again.
                result.InternalSettings = new PieChartPresentationSettings();
                AnalysisHelper.StoreListsAsInternalSettings(inputData, analysisProperties, result, ListFilter);
                // Each input channel is stored with its list id, so DoCalculate can later separate
                // list entries from ordinary channels.
                foreach (ChannelCalculationResult channel in GetCalculationResults(inputData))
                {
                    result.StoreInternalChannelSettings(new InternalChannelSettings(channel.Id, channel)
                    {
                        ListId = channel.ListId
                    });
                }
            }
            result.RequiredVersion = RequiredVersion;
            return TaskUtilities.CompletedTrue;
        }

        public async Task<bool> DoCalculate(ICalculationCoordinator coordinator, object taskId, AnalysisProperties analysisProperties, CalculationResult inputData, CalculationResult result)
        {
            // This cast fails, or yields null, unless DoAnnounce stored a
            // PieChartPresentationSettings in the same result beforehand.
            PieChartPresentationSettings settings = (PieChartPresentationSettings)result.InternalSettings;
            if (!settings.IsCalculated)
            {
                // Lists are excluded and the remaining channels are keyed by Id. ToDictionary
                // throws if two channel settings share an Id.
                Dictionary<string, InternalChannelSettings> inputChannelResults = result.InternalChannelSettings.Where(s => !s.IsList).ToDictionary(s => s.Id);
                // Properties saved by an earlier calculation are reused. Otherwise a default
                // record with horizontal top/bottom and vertical left/right subtitles is built,
                // and LoadRecord then fills it from the analysis properties.
                PieChartProperties properties = settings.Properties ?? new PieChartProperties
                {
                    Template = new PieChartTemplateProperties
                    {
                        SubtitleTop = new SubtitleProperties(Orientation.Horizontal, null),
                        SubtitleLeft = new SubtitleProperties(Orientation.Vertical, null),
                        SubtitleRight = new SubtitleProperties(Orientation.Vertical, null),
                        SubtitleBottom = new SubtitleProperties(Orientation.Horizontal, null),
                        Copyright = new CopyrightProperties { DefaultTextMode = TextMode.Logo }
                    },
                    SubtitleTop = new SubtitleProperties(Orientation.Horizontal, "{s .DisplayUnit -m}"),
                    SubtitleLeft = new SubtitleProperties(Orientation.Vertical, null),
                    SubtitleRight = new SubtitleProperties(Orientation.Vertical, null),
                    SubtitleBottom = new SubtitleProperties(Orientation.Horizontal, null),
                };
                analysisProperties.LoadRecord(properties, m_converter, m_recordFactory);
                properties.UpdateLookup();
                // Holds exactly eight templates. UpdateTemplate relies on this: its fixed
                // Template1..Template8 cases map to indexes 0..7, and the Default case cycles over
                // the list's count.
                List<SliceTemplateProperties> graphTemplates = new List<SliceTemplateProperties>(8)
                {
                    properties.GraphTemplate1,
                    properties.GraphTemplate2,
                    properties.GraphTemplate3,
                    properties.GraphTemplate4,
                    properties.GraphTemplate5,
                    properties.GraphTemplate6,
                    properties.GraphTemplate7,
                    properties.GraphTemplate8,
                };
                Series series = null;
                PieSeriesProperties pe = null;
                // Only the first series entry is used. It is kept if its input channel still
                // exists among the non-list channels.
                PieSeriesProperties pie = properties.Series.FirstOrDefault();
                if (pie?.InputChannelId != null
                    && inputChannelResults.TryGetValue(pie.InputChannelId, out InternalChannelSettings channel))
                {
                    // The series can be null here while pe is set. UpdateSlices then clears the
                    // slices instead of building them.
                    series = channel.ParentCalculationResult?.Series;
                    pe = pie;
                }
                else
                {
                    // Fallback: take the channel with the smallest ListId (or Id when ListId is
                    // null), breaking ties by Id. The stored series entry is then replaced with
                    // one pointing at that channel.
                    ChannelCalculationResult channelCalculationResult = inputChannelResults.Values.Where(s => !s.IsList)
                        .OrderBy(v => v.ListId ?? v.Id).ThenBy(v => v.Id)
                        .FirstOrDefault()?.ParentCalculationResult;
                    if (channelCalculationResult != null)
                    {
                        series = channelCalculationResult.Series;
                        PieSeriesProperties newSeries = new PieSeriesProperties
                        {
                            AnalysisChannelId = ManuscriptPropertiesBase.CreateChannelPropertiesId(),
                            InputChannelId = channelCalculationResult.Id,
                        };
                        pe = newSeries;
                        properties.Series.Clear();
                        properties.Series.Add(pe);
                        // Set because the series list was rewritten and so differs from what was
                        // loaded.
                        properties.SaveAllProperties = true;
                    }
                    else
                    {
                        // No non-list channel exists, so any stale series configuration is dropped
                        // and no slices are built.
                        properties.Series.Clear();
                    }
                }
                if (pe != null)
                {
                    // Passed by reference so UpdateSlices can flag SaveAllProperties on the shared
                    // properties object when it removes a slice.
                    UpdateSeries target = new UpdateSeries { properties = properties, pmnt = this };
                    UpdateSlices(pe.Slices, series, ref target);
                    UpdateGraphTemplates(pe.Slices, graphTemplates);
                }
                if (series != null)
                {
                    SeriesCalendar calendar = series.Calendar;
                    // Short aliases are handed out in Id order, with upper-cased keys for
                    // case-insensitive lookup. For channels "b" and "a", "A" maps to "s1" and "B"
                    // to "s2", and the reverse map takes "S1" back to "a".
                    int nextShortAlias = 1;
                    Dictionary<string, string> shortAliasReverseLookup = new Dictionary<string, string>();
                    Dictionary<string, string> shortAliasLookup = new Dictionary<string, string>();
                    foreach (InternalChannelSettings internalChannelSettings in inputChannelResults.OrderBy(i => i.Value.Id).Select(i => i.Value))
                    {
                        string shortAlias = "s" + nextShortAlias;
                        shortAliasLookup.Add(internalChannelSettings.Id.ToUpperInvariant(), shortAlias);
                        shortAliasReverseLookup.Add(shortAlias.ToUpperInvariant(), internalChannelSettings.Id);
                        nextShortAlias++;
                    }
                    properties.IdToAliasMap = new ReadOnlyDictionary<string, string>(shortAliasLookup);
                    properties.AliasToIdMap = new ReadOnlyDictionary<string, string>(shortAliasReverseLookup);
                    // Each of these settings uses the custom value when its Use... flag is set and
                    // falls back to the template's value otherwise.
                    MagnitudeNameProperties magnitude = properties.MagnitudeName.UseCustomMagnitudeNames ? properties.MagnitudeName : properties.Template.MagnitudeName;
                    LocalizedFrequencyNameProperties freqName = properties.FrequencyName.UseCustomFrequencyNames ? properties.FrequencyName : properties.Template.FrequencyName;
                    CultureInfo cultureInfo = GetCulture(properties);
                    ReadOnlyDictionary<string, InternalChannelSettings> channels = new ReadOnlyDictionary<string, InternalChannelSettings>(inputChannelResults);
                    ReadOnlyDictionary<string, string> aliasLookup = new ReadOnlyDictionary<string, string>(shortAliasReverseLookup);
                    SeriesCalendar seriesCalendar = calendar;
                    bool thousSep = properties.UseCustomUseThousandSeparator ? properties.UseThousandSeparator : properties.Template.UseThousandSeparator;
                    // Maps every list channel's Id to its description for use by the expression
                    // context. ToDictionary throws on duplicate list Ids.
                    Dictionary<string, string> calculationLists = inputData.Lists.ListChannelCalculationResults.ToDictionary(l => l.Id, l => l.Description);

                    bool useListDescription = properties.Legend.UseCustomShowListDescriptionInLegend
                        ? properties.Legend.ShowListDescriptionInLegend
                        : properties.Template.Legend.ShowListDescriptionInLegend;

                    ExpressionContext context = new ExpressionContext(magnitude, freqName, cultureInfo, channels, aliasLookup, seriesCalendar, thousSep, calculationLists, useListDescription);
                    // Document metadata is made available to dynamic text expressions evaluated
                    // through this context.
                    context.SetDocumentData(WellKnownDocumentProperties.NowMetadata, DateTime.Now);
                    context.SetDocumentData(WellKnownDocumentProperties.DocumentSourcesMetadata, result.GlobalState.DocumentSourceEntityNames);
                    context.SetDocumentData(WellKnownDocumentProperties.DocumentSourceAbbreviationsMetadata, result.GlobalState.DocumentSourceEntityNames);
                    context.SetDocumentData(WellKnownDocumentProperties.DocumentDatabasesMetadata, result.GlobalState.DocumentDatabaseEntityNames);
                    // The series-list document name takes precedence, and the plain document name
                    // is used only when it is null.
                    context.SetDocumentData(WellKnownDocumentProperties.DocumentNameMetadata, result.GlobalState.SeriesListDocumentName ?? result.GlobalState.DocumentName);
                    context.SetDocumentData(WellKnownDocumentProperties.DocumentLastDataRevisionMetadata, result.GlobalState.DocumentLastDataRevision);

                    PieChartDynamicTextGroup textsGroup = new PieChartDynamicTextGroup(properties, calendar, series.Labels);
                    textsGroup.Initialize();
                    // Uses DownloadIfExpired when the coordinator gives no cache preference, and
                    // stops through the coordinator's cancellation token.
                    IDictionary<string, IList<Pair<string, object>>> textResults = await m_dynamicTextProcessor.Process(context, textsGroup, coordinator.CachePreference ?? CachePreference.DownloadIfExpired, coordinator.CancellationToken)
                        .ConfigureAwait(false);
                    // Resolves the effective legend visibility from the custom setting or the
                    // template in the same way as the settings above.
                    properties.Legend.ActualShowLegendOverride = properties.Legend.UseCustomShowLegend ? properties.Legend.ShowLegend : properties.Template.Legend.ShowLegend;
                }
                settings.Properties = properties;
                settings.Lists = inputData.Lists.ListChannelCalculationResults.ToDictionary(l => l.Id);
                // Marks the work done so repeated DoCalculate calls return immediately until
                // DoAnnounce installs new settings.
                settings.IsCalculated = true;
            }
            // Returns true whether or not a calculation was needed.
            return true;
        }

        #endregion

        /// <summary>
        /// Default source of channels for both announcement and calculation. Derived classes can
        /// substitute another set of channel results.
        /// </summary>
        protected virtual IEnumerable<ChannelCalculationResult> GetCalculationResults(CalculationResult inputCalculationResult)
        {
            return inputCalculationResult.TimeSeries.ChannelCalculationResults;
        }

        /// <summary>
        /// By default only non-ordinal lists are passed to the change check and stored as internal
        /// settings.
        /// </summary>
        protected virtual bool ListFilter(ListChannelCalculationResult list)
        {
            return !list.IsOrdinal;
        }

        /// <summary>
        /// A null or empty locale, or a name that CreateSpecificCulture rejects with an
        /// ArgumentException, falls back to the current culture. A neutral name such as "fr" is
        /// turned into a specific culture.
        /// </summary>
        internal static CultureInfo GetCulture(PieChartProperties properties)
        {
            string localeName = properties.LocaleName;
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

        /// <summary>
        /// Bundles the chart properties and the owning presentation into one value, so UpdateSlices
        /// can receive them together by reference.
        /// </summary>
        private struct UpdateSeries
        {
            public PieChartProperties properties;
            public PieChartPresentationBase pmnt;
        }

        /// <summary>
        /// Merges the slice list with the series observations in calendar order and keeps the list
        /// sorted by Index. Existing slices keep their user settings, new slices are inserted where
        /// observations appear, and slices whose observation is now missing are removed. For
        /// example, with slices at [5] and a calendar of 3..5 where all observations are present,
        /// index 3 inserts a new slice at position 0, index 4 inserts another, and index 5 reuses
        /// the old slice.
        /// </summary>
        private void UpdateSlices(ObservableCollection<SliceProperties> target, Series series, ref UpdateSeries a)
        {

            if (series == null)
            {
                if (target != null)
                {
                    target.Clear();
                }
                return;
            }

            SeriesCalendar calendar = series.Calendar;
            ObservationValueCollection observations = series.Observations;

            int startIndex = calendar.StartIndex;
            int endIndex = calendar.StartIndex + calendar.Count - 1;

            // The lookup maps calendar indexes to value ids and is consulted only when a new slice
            // is created.
            Dictionary<int, string> valueIdLookup = ValueIdHelper.UpdateCalendarIndex(startIndex, endIndex, a.properties, calendar, new[] {series}, target);

            int positionIndex = 0;
            for (int calendarIndex = startIndex; calendarIndex <= endIndex; calendarIndex++)
            {
                ObservationValue observation = observations[calendarIndex];
                if (observation.IsMissing)
                {
                    // A slice is removed only if the slice at the current merge position belongs
                    // to exactly this calendar index.
                    if (positionIndex < target.Count && target[positionIndex].Index == calendarIndex)
                    {
                        target.RemoveAt(positionIndex);
                        a.properties.SaveAllProperties = true;
                    }
                }
                else
                {
                    // Negative values are clamped to zero, because a pie slice cannot show a
                    // negative share. The observation's other properties are kept.
                    if (observation.Value < 0)
                    {
                        observation = new ObservationValue(0, observation.Properties);
                    }
                    SliceProperties sliceProperties;
                    // Insert when the list is exhausted or the next existing slice belongs to a
                    // later index. Otherwise the slice at this position is reused and its Index is
                    // overwritten below.
                    if (positionIndex == target.Count || calendarIndex < target[positionIndex].Index)
                    {
                        sliceProperties = (SliceProperties)m_recordFactory.Create(typeof(SliceProperties));
                        EmptyProperties.LoadRecord(sliceProperties, m_converter, m_recordFactory);
                        sliceProperties.AnalysisChannelId = ManuscriptPropertiesBase.CreateChannelPropertiesId();
                        sliceProperties.PointInTime = new PointInTime(calendar, calendarIndex);
                        string valueId;
                        if (valueIdLookup.TryGetValue(calendarIndex, out valueId))
                        {
                            sliceProperties.ValueId = valueId;
                        }
                        target.Insert(positionIndex, sliceProperties);
                    }
                    else
                    {
                        sliceProperties = target[positionIndex];
                    }
                    sliceProperties.Index = calendarIndex;
                    sliceProperties.IsForecast = observation.IsForecast;
                    sliceProperties.Value = observation.Value;

                    // Advances only for present observations, so positionIndex always equals the
                    // number of slices handled so far.
                    ++positionIndex;
                }
            }
        }

        /// <summary>
        /// Templates are assigned by position in the slice list, not by calendar index, so removing
        /// a slice shifts the default colours of the slices after it.
        /// </summary>
        internal static void UpdateGraphTemplates(ObservableCollection<SliceProperties> target, List<SliceTemplateProperties> graphTemplates)
        {
            int i = 0;
            foreach (var s in target)
            {
                UpdateTemplate(i, graphTemplates, s);
                i++;
            }
        }

        internal static void UpdateTemplate(int index, List<SliceTemplateProperties> graphTemplates, SliceProperties slice)
        {
            ISliceTemplate template = null;
            switch (slice.GraphStyleSource)
            {
                case GraphStyleSource.Default:
                    // Default styles cycle through the templates: with eight templates, the tenth
                    // slice (index 9) gets index 1, which is GraphTemplate2.
                    index = index % graphTemplates.Count;
                    break;
                case GraphStyleSource.Slice:
                    // The slice carries its own style, so it acts as its own template and the
                    // template list is not consulted.
                    template = slice;
                    break;
                case GraphStyleSource.Template1:
                    index = 0;
                    break;
                case GraphStyleSource.Template2:
                    index = 1;
                    break;
                case GraphStyleSource.Template3:
                    index = 2;
                    break;
                case GraphStyleSource.Template4:
                    index = 3;
                    break;
                case GraphStyleSource.Template5:
                    index = 4;
                    break;
                case GraphStyleSource.Template6:
                    index = 5;
                    break;
                case GraphStyleSource.Template7:
                    index = 6;
                    break;
                case GraphStyleSource.Template8:
                    index = 7;
                    break;
                default:
                    // Any unrecognised style source falls back to the first template.
                    index = 0;
                    break;
            }

            if (template == null)
            {
                template = graphTemplates[index];
            }

            // Forecast slices take the template's forecast gradient colour, and all other slices
            // take its normal gradient colour.
            if (slice.IsForecast)
            {
                slice.ActualGradientColor = template.ForecastGradientColor;
            }
            else
            {
                slice.ActualGradientColor = template.GradientColor;
            }
            
            slice.SliceTemplate = template;
        }
    }
}
