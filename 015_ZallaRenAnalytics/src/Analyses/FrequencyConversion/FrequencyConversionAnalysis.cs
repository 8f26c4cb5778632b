/*
 * Converts every channel's time series to one target frequency. DoAnnounce stores the target
 * frequency for later list metadata. PreCalculation builds a single merged calendar from all
 * channels' inputs, limited by custom time ranges unless the merge mode is AvailableInAny, or
 * stores a range error instead. CalculateTask then converts each channel onto that shared
 * calendar, and PostCalculation clears both values. The fields carry state between these calls, so
 * tasks must run after PreCalculation and before PostCalculation of the same run.
 */
using ZallaRen.AnalyticsProperties;
using System;
using ZallaRen.AnalyticsProperties.Analyses.FrequencyConversion;
using ZallaRen.AnalyticsProperties.Analyses.SeriesList;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.DataSeries;
using ZallaRen.Analytics.Analyses.SeriesList;
using ZallaRen.Analytics.Document;
using ZallaRen.Common.Logging;
using ZallaRen.UsageStatistics;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ZallaRen.Analytics.Analyses.FrequencyConversion
{
    public sealed class FrequencyConversionAnalysis : CalculatorWithChannelsBase<FrequencyConversionProperties,
        FrequencyConversionChannelProperties, FrequencyConversionAnalysisTask>
    {
        /// <summary>
        /// Target calendar shared by all tasks of one run; PreCalculation sets it to null when no
        /// channel has an input series.
        /// </summary>
        private SeriesCalendar m_calendar;
        /// <summary>
        /// Time-range error from PreCalculation that CalculateTask copies to every channel.
        /// </summary>
        private string m_errorMessage;
        /// <summary>
        /// Target frequency loaded in DoAnnounce and written into list metadata by CopyLists.
        /// </summary>
        private SeriesCalendarFrequency m_frequency;

        public static FrequencyConversionAnalysisInformation FrequencyConversionAnalysisInformation { get; }
            = new FrequencyConversionAnalysisInformation();

        public FrequencyConversionAnalysis(
            IConverter converter, 
            ILogger logger, 
            RecordFactory recordFactory,
            IUsageCounter counter)
            : base(converter, logger, recordFactory, () => new FrequencyConversionAnalysisTask())
        {
            // Counts one usage each time an instance is constructed.
            counter.Increment("Framework.Analysis.FrequencyConversion");
        }

        public override IAnalysisInformation AnalysisInformation => FrequencyConversionAnalysisInformation;

        public override Task<bool> DoAnnounce(ICalculationCoordinator coordinator, object taskId, AnalysisProperties analysisProperties,
            CalculationResult inputData, CalculationResult result)
        {
            // Read here because CopyLists runs outside the per-task flow and needs the frequency
            // to relabel list items.
            m_frequency = analysisProperties.LoadRecord<FrequencyConversionProperties>(Converter).Frequency;
            return base.DoAnnounce(coordinator, taskId, analysisProperties, inputData, result);
        }

        protected override bool CreatesNewCalendar => true;

        protected override bool PreCalculation(IReadOnlyCollection<FrequencyConversionAnalysisTask> calculationTasks,
            ICalculationCoordinator coordinator)
        {
            // Reuses the collection when it already is an array; a null collection stays null.
            var calculationTaskArray = calculationTasks as FrequencyConversionAnalysisTask[] ?? calculationTasks?.ToArray();

            // Reset so an error from an earlier run cannot affect this one.
            m_errorMessage = null;

            if (calculationTaskArray == null || calculationTaskArray.Length == 0)
            {
                m_calendar = null;
            }
            else
            {
                // The common properties are taken from the first task.
                FrequencyConversionProperties commonProperties = calculationTaskArray.First().CommonProperties;
                // The first channel with a series provides the day mask for the merged calendar.
                FrequencyConversionAnalysisTask input = calculationTaskArray.FirstOrDefault(x => x.InputCalculationResult.Series != null);
                // No series anywhere: this path returns true without calling the base
                // PreCalculation.
                if (input == null)
                {
                    m_calendar = null;
                    return true;
                }

                SeriesCalendar calendar = input.InputCalculationResult.Series.Calendar;
                // Channels whose input already failed are left out, and each calendar is trimmed
                // to start at its series' first observation. The flag records whether partial
                // periods are kept, that is, anything other than None.
                List<ValueTuple<SeriesCalendar, bool>> calendars = (from a in calculationTaskArray
                    where string.IsNullOrEmpty(a.InputCalculationResult.ErrorMessage) && a.InputCalculationResult.Series != null
                    select new
                        { Series = a.InputCalculationResult.Series, PartialPeriod = a.ChannelProperties.PartialPeriodsMethod != PartialPeriodsToLowerMethod.None } into x
                    select new ValueTuple<SeriesCalendar, bool>(
                        new SeriesCalendar(x.Series.Calendar, x.Series.Observations.StartIndex - x.Series.Calendar.StartIndex, 0),
                        x.PartialPeriod)).ToList();
                    
                SeriesCalendarFrequency frequency = commonProperties.Frequency;
                SeriesCalendarMergeMode mergeMode = commonProperties.MergeMode;
                // This merged calendar has no exclusions; it is the result for AvailableInAny and
                // otherwise the reference for turning custom ranges into dates.
                SeriesCalendar mergedCalendarAll = new SeriesCalendar(frequency, calendar.DayMask, mergeMode, calendars);

                // The AvailableInAny merge mode ignores the custom time ranges.
                if (commonProperties.MergeMode == SeriesCalendarMergeMode.AvailableInAny)
                {
                    m_calendar = mergedCalendarAll;
                }
                else
                {
                    try
                    {
                        // The evaluator returns the calendar spans lying outside the custom
                        // ranges, and the constructor below receives them as excluded ranges.
                        IReadOnlyList<DataRange<DateTime>>
                            excludedTimeRanges = FrequencyConversionTimeRangeEvaluator.GetExcludedTimeRanges(
                                commonProperties.CustomTimeRanges.TimeRanges, mergedCalendarAll);

                        var mergedCalendar = new SeriesCalendar(frequency, calendar.DayMask, mergeMode, calendars,
                            excludedTimeRanges);
                        m_calendar = mergedCalendar;
                    }
                    catch (UserErrorException e)
                    {
                        // A range that ends before it starts lands here; every channel then
                        // reports this message instead of a series.
                        m_errorMessage = e.Message;
                    }
                }
            }

            return base.PreCalculation(calculationTaskArray, coordinator);
        }

        protected override bool PostCalculation(IEnumerable<FrequencyConversionAnalysisTask> calculationTasks,
            ICalculationCoordinator coordinator)
        {
            // Clears per-run state so a later run cannot use this run's calendar or error.
            m_calendar = null;
            m_errorMessage = null;
            return base.PostCalculation(calculationTasks, coordinator);
        }

        protected override bool CalculateTask(FrequencyConversionAnalysisTask calculationTask,
            IProgressReportTracker progressReporter)
        {
            // A shared range error takes precedence over each channel's own input.
            if (!string.IsNullOrEmpty(m_errorMessage))
            {
                calculationTask.OutputCalculationResult.ErrorMessage = m_errorMessage;
                return true;
            }

            // An input error passes through unchanged; a null input leaves the error null.
            calculationTask.OutputCalculationResult.ErrorMessage = calculationTask.InputCalculationResult?.ErrorMessage;
            if (calculationTask.OutputCalculationResult.ErrorMessage != null)
            {
                return true;
            }

            if (calculationTask.InputCalculationResult == null)
            {
                return true;
            }

            Series putInSeries = calculationTask.InputCalculationResult.Series;
            if (putInSeries == null)
            {
                calculationTask.OutputCalculationResult.ErrorMessage =
                    calculationTask.InputCalculationResult.ErrorMessage;
                return true;
            }

            FrequencyConversionChannelProperties channelProperties = calculationTask.ChannelProperties;
            MetaAttributeCollection metaAttributes = putInSeries.MetaAttributes;

            ISeriesConverter seriesConverter;
            // An input frequency value above the target's selects a to-lower converter; equal or
            // lower values select a to-higher converter.
            if (putInSeries.Calendar.Frequency > m_calendar.Frequency)
            {
                // Auto is resolved from the input series' meta attributes.
                ToLowerFrequencyConversionMethod toLowerMethod =
                    channelProperties.ToLowerConversionMethod == ToLowerFrequencyConversionMethod.Auto
                        ? SeriesListProcessorUtilities.GetToLowerFrequencyConversionMethodForAuto(metaAttributes)
                        : channelProperties.ToLowerConversionMethod;
                PartialPeriodsToLowerMethod partialPeriodsMethod =
                    channelProperties.PartialPeriodsMethod == PartialPeriodsToLowerMethod.Auto
                        ? SeriesListProcessorUtilities.GetPartialPeriodsToLowerMethodForAuto(metaAttributes)
                        : channelProperties.PartialPeriodsMethod;
                // ConditionalPercentageChange is resolved a second time from the meta attributes.
                if (toLowerMethod == ToLowerFrequencyConversionMethod.ConditionalPercentageChange)
                {
                    toLowerMethod = SeriesListProcessorUtilities.GetToLowerFrequencyConversionMethodForConditionalPercentageChange(metaAttributes);
                }

                // The partial-periods setting only takes part when converting to a lower
                // frequency.
                seriesConverter = SeriesListProcessorUtilities.CreateFrequencyConverter(toLowerMethod, partialPeriodsMethod);
            }
            else
            {
                ToHigherFrequencyConversionMethod toHigherMethod =
                    channelProperties.ToHigherConversionMethod == ToHigherFrequencyConversionMethod.Auto
                        ? SeriesListProcessorUtilities.GetToHigherFrequencyConversionMethodForAuto(metaAttributes)
                        : channelProperties.ToHigherConversionMethod;
                if (toHigherMethod == ToHigherFrequencyConversionMethod.ConditionalPercentageChange)
                {
                    toHigherMethod = SeriesListProcessorUtilities.GetToHigherFrequencyConversionMethodForConditionalPercentageChange(metaAttributes);
                }

                // For a higher target frequency, only the to-higher method is passed.
                seriesConverter = SeriesListProcessorUtilities.CreateFrequencyConverter(toHigherMethod);
            }

            // Every channel is converted onto the same shared calendar, so all outputs align
            // period by period.
            Series series = seriesConverter.Convert(putInSeries, m_calendar);
            var calculationResult = calculationTask.OutputCalculationResult;
            // Keeps the input's names and the output's meta attributes, but takes the observations
            // from the converted series.
            calculationResult.Series = new Series(putInSeries.Name, putInSeries.PrimaryName, series.Observations,
                m_calendar, calculationResult.MetaAttributes);

            return true;
        }

        protected override void CopyLists(CalculationResult inputData, CalculationResult result)
        {
            // Each list is copied with its id, description and channel ids; each item's result
            // metadata gets the target frequency.
            foreach (ListChannelCalculationResult inputListResult in inputData.Lists.ListChannelCalculationResults)
            {
                ListMetadata listMeta = inputListResult.ListMeta;
                ListMetadata newListMeta = new ListMetadata(listMeta.Family, listMeta.AttributeKey,
                    listMeta.Items.Select(m => new ListChannelMetadata(m.KeyValue, m.ListMeta, CreateDescriptions(m.ResultMeta, m_frequency), m.Error)).ToList());
                result.Lists.StoreListChannelCalculationResult(new ListChannelCalculationResult(inputListResult.Id,
                    inputListResult.Description, IsOutputListOrdinal(inputListResult),
                    inputListResult.ChannelIds.ToList(), newListMeta));
            }
        }
        private MetaAttributeCollection CreateDescriptions(MetaAttributeCollection m, SeriesCalendarFrequency freq)
        {
            // Copies the item's attributes, adds the Frequency text and freezes the collection
            // against further changes.
            var newMetaAttributeCollection =
                new MetaAttributeCollection(m, false){{"Frequency", WellKnownAttributeNames.FrequencyToString(freq)}}
                    .MakeImmutable();
            return newMetaAttributeCollection;
        }
    }
}
