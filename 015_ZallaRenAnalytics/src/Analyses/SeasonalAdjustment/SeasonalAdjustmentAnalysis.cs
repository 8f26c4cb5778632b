/*
 * Performs a per-channel seasonal adjustment, either multiplicative or additive, by handing each
 * input series and a weight window to VectorCalculations.CalculateSimpleSeasonalAdjustment. The
 * adjusted series becomes the main output and keeps the input's calendar. When the task's Setup
 * adds a second output, the seasonal component is written there as a weights series. That weights
 * series sits on an ordinal calendar that PreCalculation builds once for all tasks and
 * PostCalculation clears. Channel settings can be inherited from the list the channel belongs to,
 * except for the weights channel id.
 */
using ZallaRen.AnalyticsProperties;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Logging;
using ZallaRen.UsageStatistics;
namespace ZallaRen.Analytics.Analyses.SeasonalAdjustment {
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;

    using ZallaRen.AnalyticsProperties;
    using ZallaRen.AnalyticsProperties.Analyses;
    using ZallaRen.AnalyticsProperties.Analyses.SeasonalAdjustment;
    using ZallaRen.Common;
    using ZallaRen.Common.Entities;
    using ZallaRen.Common.Logging;
    using ZallaRen.Common.Utilities;
    using ZallaRen.DataSeries;
    using ZallaRen.UsageStatistics;

    using Models;

    using Document;
    using JetBrains.Annotations;
    using NotNull = JetBrains.Annotations.NotNullAttribute;
    using ZallaRen.Common.Entities;
    using ZallaRen.AnalyticsProperties.Analyses.SeasonalAdjustment;

    public sealed class SeasonalAdjustmentAnalysis : CalculatorWithChannelsBase<SeasonalAdjustmentProperties, SeasonalAdjustmentChannelProperties, SeasonalAdjustmentCalculationTask> {
        /// <summary>
        /// Each construction records one usage count under the analysis key before the instance is
        /// used.
        /// </summary>
        public SeasonalAdjustmentAnalysis([NotNull]IConverter converter, [NotNull]ILogger logger, [NotNull]IRecordFactory recordFactory, [NotNull]IUsageCounter usageCounter, [NotNull] Func<SeasonalAdjustmentCalculationTask> factory)
            : base(converter, logger, recordFactory, factory) {
            usageCounter.Increment("Framework.Analysis.SeasonalAdjustment");
        }

        /// <summary>
        /// One static information object is shared by every instance, and AnalysisInformation
        /// returns it.
        /// </summary>
        public static SeasonalAdjustmentAnalysisInformation SeasonalAdjustmentAnalysisInformation { get; } = new();

        public override IAnalysisInformation AnalysisInformation => SeasonalAdjustmentAnalysisInformation;

        /// <summary>
        /// Tasks may run concurrently. The only instance state they touch is m_ordinalCalendar,
        /// which PreCalculation writes before calculation and task code only reads.
        /// </summary>
        protected override bool UseConcurrentCalculations => true;

        /// <summary>
        /// Loads the channel's own properties first. If they are not custom, ask to load from a
        /// list, and the channel has a ListId, the list's stored settings overwrite them. The
        /// per-channel settings are then stored so that list lookups can find them.
        /// </summary>
        protected override SeasonalAdjustmentChannelProperties LoadChannelPropertiesAndStoreSettings(CalculationResult result, AnalysisProperties analysisProperties, ChannelCalculationResult channel) {
            var channelProperties = analysisProperties.GetOrCreateChannelProperties(channel.Id);
            var childProperties = new SeasonalAdjustmentChannelProperties();
            channelProperties.LoadRecord(childProperties, Converter);

            // listProperties is the same object as childProperties, so the list load and the
            // ListId assignment both change the returned properties.
            if (childProperties is { IsCustom: false, LoadPropertiesFromList: true } listProperties && channel.ListId != null) {
                var settings = result.FindInternalChannelSettings(channel.ListId);
                // The weights channel id is saved before the list settings overwrite it, then
                // restored. Without this, every channel in a list would share the list's weights
                // output id.
                var weightId = listProperties.WeightsCalculationChannelId;

                settings.AnalysisChannelProperties.LoadRecord(childProperties, Converter);
                listProperties.ListId = channel.ListId;
                childProperties.WeightsCalculationChannelId = weightId;
            }

            result.StoreInternalChannelSettings(new InternalChannelSettings(channelProperties, channel));
            return childProperties;
        }

        /// <summary>
        /// The input's error message is always carried over. Every path that does not throw returns
        /// true, including a missing input series, which leaves the output series unset.
        /// </summary>
        protected override bool CalculateTask(SeasonalAdjustmentCalculationTask calculationTask, IProgressReportTracker progressReporter) {
            calculationTask.OutputCalculationResult.ErrorMessage = calculationTask.InputCalculationResult.ErrorMessage;

            // With no method, the input series object itself is passed through as the output, and
            // no weights are produced.
            if (calculationTask.ChannelProperties.Method == SeasonalAdjustmentMethod.None) {
                calculationTask.OutputCalculationResult.Series = calculationTask.InputCalculationResult.Series;
                return true;
            }

            // With no input series, the input error is also copied to the weights output when one
            // exists, so both outputs report why they are empty.
            if (calculationTask.InputCalculationResult.Series == null) {
                if (calculationTask.WeightsCalculationResult != null)
                    calculationTask.WeightsCalculationResult.ErrorMessage = calculationTask.InputCalculationResult.ErrorMessage;
                return true;
            }

            switch (calculationTask.ChannelProperties.Method) {
                case SeasonalAdjustmentMethod.Multiplicative:
                    CalculateSeasonalAdjustment(calculationTask, false);
                    break;

                case SeasonalAdjustmentMethod.Additive:
                    CalculateSeasonalAdjustment(calculationTask, true);
                    break;

                // Any method value other than None, Multiplicative or Additive is rejected with an
                // exception.
                default:
                    throw new InvalidOperationException("Unknown calculation method for seasonal adjustment: " + calculationTask.ChannelProperties.Method);
            }

            return true;
        }

        protected override bool CreatesNewCalendar => true;

        /// <summary>
        /// Builds the calendar shared by every task's weights series, using only the first task
        /// that has an input series, so later tasks' calendars are not consulted.
        /// </summary>
        protected override bool PreCalculation(IReadOnlyCollection<SeasonalAdjustmentCalculationTask> calculationTasks, ICalculationCoordinator coordinator) {
            if (!base.PreCalculation(calculationTasks, coordinator))
                return false;

            // According to X-13 https://www.census.gov/data/software/x13as/latestVersion/doc/partialli.htm#Actual_meaning_of_frequency_N_with_partial_span_data
            // for a monthly time series, we need a calendar of 12 positions per year.
            // For others we need a calendar of the same length

            var inputTask = calculationTasks.FirstOrDefault(x => x.InputCalculationResult.Series != null);
            // When no task has input, m_ordinalCalendar is left unchanged, so it stays null after
            // an earlier PostCalculation.
            if (inputTask == null)
                return true;

            var calendar = inputTask.InputCalculationResult.Series.Calendar;
            // Annual and ordinal inputs get an empty calendar with zero positions.
            if (calendar.Frequency is SeriesCalendarFrequency.Annual or SeriesCalendarFrequency.Ordinal) {
                m_ordinalCalendar = new SeriesCalendar(0, 0);
                return true;
            }

            // Counts the input's observations per year and rounds up, so a hypothetical 52.14
            // becomes 53 positions. The value is computed for monthly input too but is only used
            // for the other frequencies.
            var observationCalendar = (int)Math.Ceiling(calendar.GetObservationCountInOtherFrequency(SeriesCalendarFrequency.Annual, calendar.DayMask));
            var itemCount = calendar.Frequency == SeriesCalendarFrequency.Monthly
                ? 12
                : observationCalendar;

            m_ordinalCalendar = new SeriesCalendar(0, itemCount);

            return true;
        }

        protected override bool PostCalculation(IEnumerable<SeasonalAdjustmentCalculationTask> calculationTasks, ICalculationCoordinator coordinator) {
            // Cleared after each run so that the next run's PreCalculation sets it afresh from its
            // own input.
            m_ordinalCalendar = null;
            return base.PostCalculation(calculationTasks, coordinator);
        }

        /// <summary>
        /// The weight window comes from the channel properties' start and end times, converted to
        /// indices in the input calendar. The main output keeps the input's name, calendar and the
        /// output result's meta attributes.
        /// </summary>
        private void CalculateSeasonalAdjustment(SeasonalAdjustmentCalculationTask calculationTask, bool isAdditive) {
            var inputSeries = calculationTask.InputCalculationResult.Series;
            var startingPoint = calculationTask.ChannelProperties.WeightStartTime;
            var endPoint = calculationTask.ChannelProperties.WeightEndTime;
            var attributes = calculationTask.OutputCalculationResult.MetaAttributes;

            GetWeightIndices(inputSeries, startingPoint, endPoint, out var startIndex, out var endIndex);

            var (observations, seasonalComponent) = VectorCalculations.CalculateSimpleSeasonalAdjustment(inputSeries.Observations, inputSeries.Calendar, startIndex, endIndex, isAdditive);
            calculationTask.OutputCalculationResult.Series = new Series(inputSeries.Name, inputSeries.PrimaryName, observations, inputSeries.Calendar, attributes);

            // Without a configured weights output, only the adjusted series is kept.
            if (calculationTask.WeightsCalculationResult == null)
                // Nowhere to put this, that's OK
                return;

            // A null seasonal component from the calculation leaves the weights series unset and
            // records an error on the weights output instead.
            if (seasonalComponent == null)
                calculationTask.WeightsCalculationResult.ErrorMessage = "No season weights produced for input series at current frequency";
            else {
                var weightAttributes = calculationTask.WeightsCalculationResult.MetaAttributes;
                // The weights collection starts at index 0, which matches the ordinal calendar
                // starting at position 0 and the labels generated from 0.
                calculationTask.WeightsCalculationResult.Series = GetWeightsSeries(inputSeries, new ObservationValueCollection(seasonalComponent, 0), weightAttributes);
            }
        }

        /// <summary>
        /// Pairs the weights with m_ordinalCalendar from PreCalculation and adds one part-of-year
        /// label per weight.
        /// </summary>
        private Series GetWeightsSeries(Series inputSeries, ObservationValueCollection seasonWeights, MetaAttributeCollection attributes) {
            var labels = GenerateLabels(inputSeries, 0, seasonWeights.Count);

            return new Series(inputSeries.Name, inputSeries.PrimaryName, seasonWeights, m_ordinalCalendar, attributes, new ValueLabels(seasonWeights.StartIndex, labels));
        }

        /// <summary>
        /// The end time is converted with the extra true argument while the start uses the default,
        /// so the two bounds are resolved differently against the calendar.
        /// </summary>
        private static void GetWeightIndices(Series inputSeries, PointInTime startingPoint, PointInTime endPoint, out int startIndex, out int endIndex) {
            startIndex = startingPoint.GetCalendarIndex(inputSeries.Calendar);
            endIndex = endPoint.GetCalendarIndex(inputSeries.Calendar, true);
        }

        /// <summary>
        /// Labels come from a fresh calendar that starts on 1 January of the input's start year and
        /// has startIndex + count positions. Any frequency ordered after Weekly in the enum is
        /// replaced by Weekly. For monthly input with count 12, positions 0 through 11 are
        /// formatted as short part-of-year labels in the current culture.
        /// </summary>
        private static string[] GenerateLabels(Series inputSeries, int startIndex, int count) {
            var cal = new SeriesCalendar(inputSeries.Calendar.Frequency > SeriesCalendarFrequency.Weekly
                ? SeriesCalendarFrequency.Weekly
                : inputSeries.Calendar.Frequency, inputSeries.Calendar.DayMask, new DateTime(inputSeries.Calendar.StartDate.Year, 1, 1), 0, startIndex + count);
            var labels = new string[count];
            var j = 0;
            var calIndex = startIndex;
            while (j < count) {
                SeriesCalendarFormatter.FormatPointInTimeParts(cal, System.Globalization.CultureInfo.CurrentCulture, null, SeriesCalendarLabelMode.PartOfYear, true, calIndex, out _, out var shortLabel);
                labels[j] = shortLabel;
                ++j;
                ++calIndex;
            }

            return labels;
        }

        /// <summary>
        /// Shared by all tasks; written only in PreCalculation and PostCalculation.
        /// </summary>
        private SeriesCalendar m_ordinalCalendar;
    }

    /// <summary>
    /// Static descriptive metadata for the analysis: time series in, time series out, and no
    /// transitive capabilities.
    /// </summary>
    public class SeasonalAdjustmentAnalysisInformation : AnalysisInformationBase {
        public override string AnalysisName => "SeasonalAdjustment";

        public override AnalysisGroupKind AnalysisGroup => AnalysisGroupKind.Transformations;

        public override string DisplayName => "Seasonal adjustment MA";

        public override string Description => "Seasonal adjusts time series using average values for each time period";

        public override AnalysisDataCapabilities InputCapabilities => AnalysisDataCapabilities.TimeSeries;

        public override AnalysisDataCapabilities OutputCapabilities => AnalysisDataCapabilities.TimeSeries;

        public override AnalysisDataCapabilities TransitiveCapabilities => AnalysisDataCapabilities.None;
    }

    public class SeasonalAdjustmentCalculationTask : ChannelCalculationTask<SeasonalAdjustmentProperties, SeasonalAdjustmentChannelProperties> {
        /// <summary>
        /// Set only when ConfigureOutputCalculationResults receives exactly two outputs; otherwise
        /// it stays null and the analysis skips writing weights.
        /// </summary>
        public ChannelCalculationResult WeightsCalculationResult { get; private set; }

        /// <summary>
        /// Get the description suffix added to the input series name to create the
        /// output series name for channel calculation properties.
        /// </summary>
        /// <param name="properties">The properties to get the description for.</param>
        /// <param name="result">An unused calculation-specific context object</param>
        /// <returns>A description, or <c>null</c> if no description is used by the analysis.</returns>
        public override string GetChannelAnalysisDescription(SeasonalAdjustmentChannelProperties properties, ChannelCalculationResult result) {
            // The suffix distinguishes the multiplicative and additive outputs; any other method
            // returns null.
            if (properties.Method == SeasonalAdjustmentMethod.Multiplicative)
                return "sa. *";

            if (properties.Method == SeasonalAdjustmentMethod.Additive)
                return "sa. +";

            // Let the caller show the proper output description
            return null;
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Major Code Smell", "S3265:Non-flags enums should not be used in bitwise operations", Justification = "This is by design")]
        public override void ConfigureOutputCalculationResults(SeasonalAdjustmentChannelProperties calculationProperties, IList<ChannelCalculationResult> outputCalculationResults) {
            base.ConfigureOutputCalculationResults(calculationProperties, outputCalculationResults);

            // The second output is taken to be the weights result appended in Setup. Its ListId is
            // cleared, so it is not tied to the input channel's list.
            if (outputCalculationResults.Count == 2) {
                WeightsCalculationResult = outputCalculationResults[1];
                WeightsCalculationResult.ListId = null;
            }
        }

        /// <summary>
        /// Passes through a null from the base. Otherwise it adds the method attribute and hides
        /// the "SeasonAdj" attribute.
        /// </summary>
        protected override MetaAttributeCollection CreateChannelMetaAttributes(string analysisDescription, AnalysisUnits analysisUnits,
                                                                                    SeasonalAdjustmentChannelProperties properties, ChannelCalculationResult inputResult) {
            var c = base.CreateChannelMetaAttributes(analysisDescription, analysisUnits, properties, inputResult);
            if (c == null)
                return null;

            c.Add("AnalysisSeasonalAdjustment", "Method=MA");
            c.Hide("SeasonAdj");

            return c;
        }

        /// <summary>
        /// When a method is set, one extra output for the seasonal weights is appended after the
        /// base outputs. If the base yields one result, the weights output lands at index 1, where
        /// ConfigureOutputCalculationResults expects it.
        /// </summary>
        public override async ValueTask<IEnumerable<CalculationTaskInformation>> Setup(ChannelCalculationResult channel, CancellationToken cancellationToken) {
            if (ChannelProperties.Method != SeasonalAdjustmentMethod.None) {
                var seasonsMetaAttributes = CreateChannelMetaAttributes("sa. weights", AnalysisUnits.Default, ChannelProperties, channel);
                if (seasonsMetaAttributes != null) {
                    // Multiplicative weights are factors rather than values in the input's unit,
                    // so the unit attributes are hidden.
                    if (ChannelProperties.Method == SeasonalAdjustmentMethod.Multiplicative) {
                        seasonsMetaAttributes.Hide("Unit");
                        seasonsMetaAttributes.Hide("DisplayUnit");
                    }

                    seasonsMetaAttributes.Add("Frequency", "ordinal"); // Ensures that the series is categorized/formatted by numbers, if possible,
                                                              // rather than falling back on "by date" because there is no input series.
                    seasonsMetaAttributes.MakeReadOnly();
                }

                // The weights channel id comes from the properties when set; otherwise it is
                // derived from the input channel id.
                var extraTask = new CalculationTaskInformation(ChannelProperties.WeightsCalculationChannelId ?? SeasonalAdjustmentChannelProperties.CreateWeightChannelId(channel.Id), "sa. weights", seasonsMetaAttributes, true, channel.ListId);
                var results = await base.Setup(channel, cancellationToken).ConfigureAwait(false);
                var allResults = results.Append(extraTask);
                return allResults;
            }

            return await base.Setup(channel, cancellationToken).ConfigureAwait(false);
        }
    }
}
