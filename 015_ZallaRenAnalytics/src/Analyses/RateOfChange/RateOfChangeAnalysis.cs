/*
 * Derives rate-of-change series, such as period-over-period differences, percentage changes, log
 * changes and annualised rates, from each channel's input series, and computes a single such
 * figure from raw values and metadata. CalculateTask first screens each channel with the
 * CanDoRateOfChange pair, which reject series whose metadata already marks them as rate-of-change
 * output or as percentage data that clashes with the settings. Each channel then follows either a
 * fixed observation count or a calendar-date offset function before going to a VectorCalculations
 * routine. Series tagged with a MoveBase attribute are first rebuilt as an index by
 * PerformMoveBaseTransformation where the method needs levels. Every result keeps the input's
 * name, calendar and labels but takes the output's meta attributes.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Analyses.RateOfChange;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Logging;
using ZallaRen.Common.Numerics;
using ZallaRen.DataSeries;
using ZallaRen.UsageStatistics;

namespace ZallaRen.Analytics.Analyses.RateOfChange {
    /// <summary>
    /// Channel calculator whose static calculation methods read only the task passed in and
    /// readonly static fields, which is what allows UseConcurrentCalculations to return true.
    /// </summary>
    public sealed class RateOfChangeAnalysis : CalculatorWithChannelsBase<RateOfChangeProperties, RateOfChangeChannelProperties, RateOfChangeCalculationTask> {
        /// <summary>
        /// Fixed start date for the calendar that CalculateRateOfChangeFromMeta builds when the
        /// caller passes none, so a calendar can be made from the Frequency attribute alone.
        /// </summary>
        private static readonly DateTime SampleDate = new DateTime(2001, 1, 1);
        /// <summary>
        /// Shared constants for percentage arithmetic: results are scaled by one hundred, and One
        /// is subtracted from growth ratios before scaling.
        /// </summary>
        private static readonly ObservationValue OneHundred = new ObservationValue(100d);
        private static readonly ObservationValue One = new ObservationValue(1d);

        /// <summary>
        /// The lambdas given to the base create a new task each time, select
        /// AllChannelCalculationResults from a result, and accept every channel result, because the
        /// filter returns true.
        /// </summary>
        public RateOfChangeAnalysis(IConverter converter, ILogger logger, IRecordFactory recordFactory, IUsageCounter usageCounter)
            : base(
                converter,
                logger,
                recordFactory,
                () => new RateOfChangeCalculationTask(),
                (CalculationResult result) => result.AllChannelCalculationResults,
                (ListChannelCalculationResult _) => true) {
            // The usage counter is incremented once for each instance constructed, not for each
            // calculation.
            usageCounter.Increment("Framework.Analysis.RateOfChange");
        }

        /// <summary>
        /// Single static instance, so every analysis instance reports the same information object
        /// through AnalysisInformation.
        /// </summary>
        public static RateOfChangeAnalysisInformation RateOfChangeAnalysisInformation { get; } = new RateOfChangeAnalysisInformation();

        public override IAnalysisInformation AnalysisInformation => RateOfChangeAnalysisInformation;

        protected override bool UseConcurrentCalculations => true;

        /// <summary>
        /// Returns true on every path that does not throw, including the two early exits that leave
        /// the output without a series.
        /// </summary>
        protected override bool CalculateTask(RateOfChangeCalculationTask calculationTask, IProgressReportTracker progressReporter) {
            // The input's error message is copied first so it survives the early returns, though
            // CanDoRateOfChange can overwrite it with its own rejection text.
            calculationTask.OutputCalculationResult.ErrorMessage = calculationTask.InputCalculationResult.ErrorMessage;
            if (calculationTask.InputCalculationResult.Series is null) {
                return true;
            }
            // A rejected channel is not treated as a failure; the reason is left in the output's
            // ErrorMessage and no series is set.
            if (!CanDoRateOfChange(calculationTask)) {
                return true;
            }
            // When the channel does not support mode settings, the fixed-length path is used
            // whatever Mode holds.
            if (!calculationTask.ChannelProperties.CanDoModeSettingsBase) {
                CalculateFixedLengthPeriod(calculationTask);
                return true;
            }
            switch (calculationTask.ChannelProperties.Mode) {
                case RateOfChangeMode.FixedPeriod:
                    CalculateFixedLengthPeriod(calculationTask);
                    break;
                case RateOfChangeMode.CalendarDate:
                    CalculateCalendarDatePeriod(calculationTask);
                    break;
                default:
                    throw new InvalidOperationException(string.Format(CultureInfo.CurrentCulture, "Unknown mode for Rate Of Change: {0}", calculationTask.ChannelProperties.Mode));
            }
            return true;
        }

        /// <summary>
        /// Resolves the channel's Length and Unit to a single observation count and applies the
        /// chosen method with that fixed lag at every point; None passes the input series through
        /// unchanged.
        /// </summary>
        private static void CalculateFixedLengthPeriod(RateOfChangeCalculationTask calculationTask) {
            if (calculationTask.InputCalculationResult.Series is null) {
                throw new ArgumentException("Series is null in result", nameof(calculationTask));
            }
            // The output meta attributes must exist beforehand, because every derived series is
            // built with them rather than with the input's attributes.
            if (calculationTask.OutputCalculationResult.MetaAttributes is null) {
                throw new ArgumentException("MetaAttributes is null in result", nameof(calculationTask));
            }
            var output = calculationTask.OutputCalculationResult;
            var calendar = calculationTask.InputCalculationResult.Series.Calendar;
            var attributes = calculationTask.OutputCalculationResult.MetaAttributes;
            Series series;
            switch (calculationTask.ChannelProperties.Method) {
                case RateOfChangeMethod.None:
                    series = calculationTask.InputCalculationResult.Series;
                    break;
                case RateOfChangeMethod.ChangeOverPeriodValue:
                    series = CalculateChangeOverPeriodValue(calculationTask, GetObservationLength(calendar, calculationTask.ChannelProperties), attributes);
                    break;
                case RateOfChangeMethod.LogChangeOverPeriod:
                    series = CalculateLogChangeOverPeriod(calculationTask, GetObservationLength(calendar, calculationTask.ChannelProperties), attributes);
                    break;
                case RateOfChangeMethod.ChangeOverPeriodPercentage:
                    series = CalculateChangeOverPeriodPercentage(calculationTask, GetObservationLength(calendar, calculationTask.ChannelProperties), attributes);
                    break;
                case RateOfChangeMethod.AnnualRateValue:
                    series = CalculateAnnualRateValue(calculationTask, GetObservationLength(calendar, calculationTask.ChannelProperties), attributes);
                    break;
                case RateOfChangeMethod.AnnualRatePercentage:
                    series = CalculateAnnualRatePercent(calculationTask, GetObservationLength(calendar, calculationTask.ChannelProperties), attributes);
                    break;
                default:
                    throw new InvalidOperationException(string.Format(CultureInfo.CurrentCulture, "Unknown method for Rate Of Change: {0}", calculationTask.ChannelProperties.Method));
            }
            output.Series = series;
        }

        /// <summary>
        /// Calendar-date variant: most methods receive a function that maps an observation index to
        /// the index one period earlier, so the lag can vary with the calendar. AnnualRateValue is
        /// the exception and still receives a fixed observation count, exactly as on the
        /// fixed-length path.
        /// </summary>
        private static void CalculateCalendarDatePeriod(RateOfChangeCalculationTask calculationTask) {
            if (calculationTask.InputCalculationResult.Series is null) {
                throw new ArgumentException("Series is null in result", nameof(calculationTask));
            }
            if (calculationTask.OutputCalculationResult.MetaAttributes is null) {
                throw new ArgumentException("MetaAttributes is null in result", nameof(calculationTask));
            }
            var output = calculationTask.OutputCalculationResult;
            var calendar = calculationTask.InputCalculationResult.Series.Calendar;
            var attributes = calculationTask.OutputCalculationResult.MetaAttributes;
            Series series;
            switch (calculationTask.ChannelProperties.Method) {
                case RateOfChangeMethod.None:
                    series = calculationTask.InputCalculationResult.Series;
                    break;
                case RateOfChangeMethod.ChangeOverPeriodValue:
                    series = CalculateChangeOverCalendarPeriodValue(calculationTask, GetObservationLengthFunction(calendar, calculationTask.ChannelProperties), attributes);
                    break;
                case RateOfChangeMethod.LogChangeOverPeriod:
                    series = CalculateLogChangeOverCalendarPeriod(calculationTask, GetObservationLengthFunction(calendar, calculationTask.ChannelProperties), attributes);
                    break;
                case RateOfChangeMethod.ChangeOverPeriodPercentage:
                    series = CalculateChangeOverCalendarPeriodPercentage(calculationTask, GetObservationLengthFunction(calendar, calculationTask.ChannelProperties), attributes);
                    break;
                case RateOfChangeMethod.AnnualRateValue:
                    series = CalculateAnnualRateValue(calculationTask, GetObservationLength(calendar, calculationTask.ChannelProperties), attributes);
                    break;
                case RateOfChangeMethod.AnnualRatePercentage:
                    series = CalculateAnnualRatePercentCalendarPeriod(calculationTask, GetObservationLengthFunction(calendar, calculationTask.ChannelProperties), attributes);
                    break;
                default:
                    throw new InvalidOperationException(string.Format(CultureInfo.CurrentCulture, "Unknown method for Rate Of Change: {0}", calculationTask.ChannelProperties.Method));
            }
            output.Series = series;
        }

        /// <summary>
        /// Converts the channel's Length and Unit into a number of observations on this series
        /// calendar.
        /// </summary>
        private static int GetObservationLength(SeriesCalendar calendar, RateOfChangeChannelProperties properties) {
            return ObservationLengthEvaluator.GetObservationLength(calendar, properties.Length, properties.Unit);
        }

        /// <summary>
        /// Returns a function from an observation index to the index it is compared with, worked
        /// out from Length and Unit on this calendar.
        /// </summary>
        private static Func<int, int> GetObservationLengthFunction(SeriesCalendar calendar, RateOfChangeChannelProperties properties) {
            return ObservationLengthEvaluator.GetObservationLengthFunction(calendar, properties.Length, properties.Unit);
        }

        /// <summary>
        /// Difference between each observation and the one observationHorizon positions earlier,
        /// computed by VectorCalculations.
        /// </summary>
        private static Series CalculateChangeOverPeriodValue(RateOfChangeCalculationTask task, int observationHorizon, MetaAttributeCollection attributes) {
            var series = task.InputCalculationResult.Series ?? throw new ArgumentException("Series is null in result", nameof(task));
            var observations = VectorCalculations.CalculateChangeOverPeriodValue(series.Observations, observationHorizon);
            return new Series(series.Name, series.PrimaryName, observations, series.Calendar, attributes, series.Labels);
        }

        private static Series CalculateLogChangeOverPeriod(RateOfChangeCalculationTask task, int observationHorizon, MetaAttributeCollection attributes) {
            var series = task.InputCalculationResult.Series ?? throw new ArgumentException("Series is null in result", nameof(task));
            var observations = VectorCalculations.CalculateLogChangeOverPeriod(series.Observations, observationHorizon);
            return new Series(series.Name, series.PrimaryName, observations, series.Calendar, attributes, series.Labels);
        }

        /// <summary>
        /// Same difference as the fixed-length version, but the earlier index comes from
        /// previousObservationIndex for each position.
        /// </summary>
        private static Series CalculateChangeOverCalendarPeriodValue(RateOfChangeCalculationTask task, Func<int, int> previousObservationIndex, MetaAttributeCollection attributes) {
            var series = task.InputCalculationResult.Series ?? throw new ArgumentException("Series is null in result", nameof(task));
            var observations = VectorCalculations.CalculateChangeOverPeriodValue(series.Observations, previousObservationIndex);
            return new Series(series.Name, series.PrimaryName, observations, series.Calendar, attributes, series.Labels);
        }

        private static Series CalculateLogChangeOverCalendarPeriod(RateOfChangeCalculationTask task, Func<int, int> previousObservationIndex, MetaAttributeCollection attributes) {
            var series = task.InputCalculationResult.Series ?? throw new ArgumentException("Series is null in result", nameof(task));
            var observations = VectorCalculations.CalculateLogChangeOverPeriod(series.Observations, previousObservationIndex);
            return new Series(series.Name, series.PrimaryName, observations, series.Calendar, attributes, series.Labels);
        }

        /// <summary>
        /// Percent-tagged series are passed through unchanged, since they are already rates.
        /// Non-percent series tagged with MoveBase cppy100 or chgytdpy100 only have 100 subtracted,
        /// and observationHorizon is ignored; for example, 103.5 becomes 3.5. All other series are
        /// first turned into an index by PerformMoveBaseTransformation and then compared across the
        /// horizon.
        /// </summary>
        private static Series CalculateChangeOverPeriodPercentage(RateOfChangeCalculationTask task, int observationHorizon, MetaAttributeCollection attributes) {
            var series = task.InputCalculationResult.Series ?? throw new ArgumentException("Series is null in result", nameof(task));
            var observations = series.Observations;
            if (!IsPercent(series.MetaAttributes)) {
                if (series.MetaAttributes.ContainsAny("MoveBase", "cppy100", "chgytdpy100")) {
                    observations = VectorCalculations.Subtract(series.Observations, OneHundred);
                } else {
                    observations = VectorCalculations.CalculateChangeOverPeriodPercent(PerformMoveBaseTransformation(series).Observations, observationHorizon);
                }
            }
            return new Series(series.Name, series.PrimaryName, observations, series.Calendar, attributes, series.Labels);
        }

        /// <summary>
        /// Array form of CalculateChangeOverPeriodPercentage, working from bare metadata, values
        /// and calendar, and following the same three branches in the same order.
        /// </summary>
        private static ObservationValueCollection CalculateChangeOverPeriodPercentageFromMeta(MetaAttributeCollection meta, int observationHorizon, ObservationValueCollection values, SeriesCalendar calendar) {
            if (!IsPercent(meta)) {
                if (meta.ContainsAny("MoveBase", "cppy100", "chgytdpy100")) {
                    values = VectorCalculations.Subtract(values, OneHundred);
                } else {
                    values = VectorCalculations.CalculateChangeOverPeriodPercent(PerformMoveBaseTransformation(meta, values, calendar), observationHorizon);
                }
            }
            return values;
        }

        /// <summary>
        /// Lag function x =&gt; x - length compares each index with the one length positions before
        /// it; with length 1, index 5 is compared with index 4.
        /// </summary>
        private static ObservationValueCollection CalculateChangeOverCalendarPeriodValueFromMeta(int length, ObservationValueCollection observations) {
            return VectorCalculations.CalculateChangeOverPeriodValue(observations, x => x - length);
        }

        /// <summary>
        /// Unlike the fixed-length version, there is no subtract-100 branch here: every non-percent
        /// series goes through the moving-base transformation and then the calendar-based percent
        /// change.
        /// </summary>
        private static Series CalculateChangeOverCalendarPeriodPercentage(RateOfChangeCalculationTask task, Func<int, int> previousObservationIndex, MetaAttributeCollection attributes) {
            var series = task.InputCalculationResult.Series ?? throw new ArgumentException("Series is null in result", nameof(task));
            var observations = series.Observations;
            if (!IsPercent(series.MetaAttributes)) {
                observations = VectorCalculations.CalculateChangeOverPeriodPercent(PerformMoveBaseTransformation(series).Observations, previousObservationIndex);
            }
            return new Series(series.Name, series.PrimaryName, observations, series.Calendar, attributes, series.Labels);
        }

        /// <summary>
        /// The number of observations per year comes from the calendar and is truncated to int by
        /// the cast before it is handed to VectorCalculations along with the fixed horizon.
        /// </summary>
        private static Series CalculateAnnualRateValue(RateOfChangeCalculationTask task, int observationHorizon, MetaAttributeCollection attributes) {
            var series = task.InputCalculationResult.Series ?? throw new ArgumentException("Series is null in result", nameof(task));
            int observationsPerYear = (int)series.Calendar.GetObservationCountInOtherFrequency(SeriesCalendarFrequency.Annual, Weekdays.All);
            var observations = VectorCalculations.CalculateAnnualRateValue(series.Observations, observationHorizon, observationsPerYear);
            return new Series(series.Name, series.PrimaryName, observations, series.Calendar, attributes, series.Labels);
        }

        /// <summary>
        /// The moving-base transformation runs before the annual rate is taken, so rates are
        /// computed on index levels, while observations per year are read from the transformed
        /// calendar.
        /// </summary>
        private static Series CalculateAnnualRatePercent(RateOfChangeCalculationTask task, int observationHorizon, MetaAttributeCollection attributes) {
            var series = task.InputCalculationResult.Series ?? throw new ArgumentException("Series is null in result", nameof(task));
            var transformed = PerformMoveBaseTransformation(series);
            int observationsPerYear = (int)transformed.Calendar.GetObservationCountInOtherFrequency(SeriesCalendarFrequency.Annual, Weekdays.All);
            var observations = VectorCalculations.CalculateAnnualRatePercent(transformed.Observations, observationHorizon, observationsPerYear);
            // The pp100 transformation is given a calendar built with offset -1, so its output can
            // start before the input calendar. This trim restores the input calendar's start and
            // count so the observations match the series calendar they are stored with.
            if (observations.StartIndex < series.Calendar.StartIndex) {
                observations = observations.SubRange(series.Calendar.StartIndex, series.Calendar.Count);
            }
            return new Series(series.Name, series.PrimaryName, observations, series.Calendar, attributes, series.Labels);
        }

        /// <summary>
        /// Calendar-date annual percent rate on the moving-base-transformed values, with the
        /// transformed calendar and the lag function passed to VectorCalculations. No trim follows
        /// here, unlike the fixed-length version.
        /// </summary>
        private static Series CalculateAnnualRatePercentCalendarPeriod(RateOfChangeCalculationTask task, Func<int, int> previousObservationIndex, MetaAttributeCollection attributes) {
            var series = task.InputCalculationResult.Series ?? throw new ArgumentException("Series is null in result", nameof(task));
            var transformed = PerformMoveBaseTransformation(series);
            var observations = VectorCalculations.CalculateAnnualRatePercent(transformed.Observations, transformed.Calendar, previousObservationIndex);
            return new Series(series.Name, series.PrimaryName, observations, series.Calendar, attributes, series.Labels);
        }

        /// <summary>
        /// Computes one rate-of-change figure from an ordered run of values, with the first taken
        /// as the start of the period and the last as its end. Unless force is set, the percentage
        /// methods return Missing when the metadata rules reject them. ChangeOverPeriodValue,
        /// AnnualRateValue and LogChangeOverPeriod skip that check.
        /// </summary>
        public static ObservationValue CalculateRateOfChangeFromMeta(MetaAttributeCollection meta, RateOfChangeMethod method, bool force, double annualRateFactor, [AllowNull] SeriesCalendar calendar, params ObservationValue[] values) {
            if (method == RateOfChangeMethod.None) {
                return ObservationValue.Missing;
            }
            // With no calendar, one is built from the Frequency attribute and the day mask in the
            // metadata, starting at index 0 and spanning values.Length observations. Metadata
            // without Frequency yields Missing.
            if (calendar is null) {
                if (!meta.TryGetFirstValue<string>("Frequency", out var frequencyText)) {
                    return ObservationValue.Missing;
                }
                var frequency = WellKnownAttributeNames.ParseFrequency(frequencyText);
                var dayMask = EntityDataToSeriesConverter.ParseDayMask(meta, frequency);
                calendar = new SeriesCalendar(frequency, dayMask, SampleDate, 0, values.Length, (IEnumerable<DateTime>)null);
            }
            if (method == RateOfChangeMethod.AnnualRatePercentage) {
                // The length passed to the check is 1 when annualRateFactor is about 1 and 2
                // otherwise, so with unit Year, IsLengthOneYear accepts the one-year case and
                // rejects any other factor.
                if (!force && !CanDoRateOfChange(meta, string.Empty, calendar.Frequency, method, StandardLengthUnit.Year, NumericalUtilities.AreValuesApproximatelyEqual(annualRateFactor, 1d) ? 1 : 2, out _)) {
                    return ObservationValue.Missing;
                }
                var transformed = PerformMoveBaseTransformation(meta, new ObservationValueCollection(values, 0), calendar);
                // Compound growth from the first to the last transformed value: for values 100 and
                // 110 with factor 1, the ratio is 1.1, then 1.1 - 1 = 0.1, then times 100 gives
                // 10.
                return (ObservationValue.Pow(transformed[values.Length - 1] / transformed[0], new ObservationValue(annualRateFactor)) - One) * OneHundred;
            }
            if (method == RateOfChangeMethod.ChangeOverPeriodPercentage) {
                if (!force && !CanDoRateOfChange(meta, string.Empty, calendar.Frequency, method, StandardLengthUnit.Observation, 1, out _)) {
                    return ObservationValue.Missing;
                }
                // Horizon 1 yields a change for each consecutive pair, but only the last element,
                // the change into the final value, is returned.
                var changes = CalculateChangeOverPeriodPercentageFromMeta(meta, 1, new ObservationValueCollection(values, 0), calendar);
                return changes[changes.StartIndex + changes.Count - 1];
            }
            if (method == RateOfChangeMethod.ChangeOverPeriodValue) {
                // Difference over one observation, with the last element returned, so values 4, 7,
                // 9 give 9 - 7 = 2.
                var changes = CalculateChangeOverCalendarPeriodValueFromMeta(1, new ObservationValueCollection(values, 0));
                return changes[changes.StartIndex + changes.Count - 1];
            }
            var factor = new ObservationValue(annualRateFactor);
            // Missing values are skipped and the rest summed then scaled: values 1, 2, Missing and
            // 3 with factor 4 give 6 × 4 = 24. An empty array gives zero.
            if (method == RateOfChangeMethod.AnnualRateValue) {
                var sum = new ObservationValue(0d);
                foreach (var value in values) {
                    if (!value.IsMissing) {
                        sum += value;
                    }
                }
                return sum * factor;
            }
            // Each consecutive pair gives 100 × (Log(v[i]^factor) - Log(v[i-1]^factor)), yet only
            // the first pair's result is returned. Fewer than two values give Missing.
            if (method == RateOfChangeMethod.LogChangeOverPeriod) {
                if (values.Length < 2) {
                    return ObservationValue.Missing;
                }
                var logChanges = new ObservationValue[values.Length - 1];
                for (int i = 1; i < values.Length; i++) {
                    logChanges[i - 1] = OneHundred * (ObservationValue.Log(ObservationValue.Pow(values[i], factor)) - ObservationValue.Log(ObservationValue.Pow(values[i - 1], factor)));
                }
                return logChanges[0];
            }
            return ObservationValue.Missing;
        }

        /// <summary>
        /// Convenience overload: no force, factor 1, and a calendar built from the metadata's
        /// Frequency attribute.
        /// </summary>
        public static ObservationValue CalculateRateOfChangeFromMeta(MetaAttributeCollection meta, RateOfChangeMethod method, params ObservationValue[] values) {
            return CalculateRateOfChangeFromMeta(meta, method, false, 1d, null, values);
        }

        /// <summary>
        /// Task-level gate: None and Force always pass, and so does a series whose calendar
        /// frequency is None, because the metadata rules are then never consulted. On rejection,
        /// the message, which names the channel by its relative description, replaces the output's
        /// ErrorMessage.
        /// </summary>
        private static bool CanDoRateOfChange(ChannelCalculationTask<RateOfChangeProperties, RateOfChangeChannelProperties> calculationTask) {
            var series = calculationTask.InputCalculationResult.Series ?? throw new ArgumentException("Series is null in result", nameof(calculationTask));
            if (calculationTask.ChannelProperties.Method == RateOfChangeMethod.None || calculationTask.ChannelProperties.Force) {
                return true;
            }
            if (series.Calendar.Frequency == SeriesCalendarFrequency.None) {
                return true;
            }
            var meta = series.MetaAttributes;
            string description = calculationTask.InputResult.FindRelativeChannelDescription(calculationTask.InputCalculationResult.Id);
            var frequency = series.Calendar.Frequency;
            var method = calculationTask.ChannelProperties.Method;
            var unit = calculationTask.ChannelProperties.Unit;
            int length = calculationTask.ChannelProperties.Length;
            if (!CanDoRateOfChange(meta, description, frequency, method, unit, length, out var errorMessage)) {
                calculationTask.OutputCalculationResult.ErrorMessage = errorMessage;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Rules are checked in a fixed order and the first match decides. Earlier rate-of-change
        /// output is refused. MoveBase data is allowed only in the combinations listed. Percent
        /// data is allowed only for matching change-over-period settings. Any other metadata
        /// passes. The error text embeds description, which is empty when called from
        /// CalculateRateOfChangeFromMeta.
        /// </summary>
        private static bool CanDoRateOfChange(MetaAttributeCollection meta, string description, SeriesCalendarFrequency frequency, RateOfChangeMethod method, StandardLengthUnit unit, int length, out string errorMessage) {
            errorMessage = null;
            if (meta.ContainsAny("AnalysisRateOfChange")) {
                errorMessage = string.Format(CultureInfo.InvariantCulture, "Cannot do c.o.p for channel '{0}', it already has a c.o.p analysis applied to it, use the Force setting to override this behaviour", description);
                return false;
            }
            // Only the MoveBase values pp100, cppy100, chgytdpy100 and decpy100 reach the
            // method-specific checks. Any other MoveBase value, py100 included, gets the general
            // incompatibility message.
            if (meta.ContainsAny("MoveBase")) {
                if (meta.ContainsAny("MoveBase", "pp100", "cppy100", "chgytdpy100", "decpy100")) {
                    // pp100 and decpy100 data can be given either percentage method at any length,
                    // since PerformMoveBaseTransformation rebuilds index levels from them first.
                    if ((method == RateOfChangeMethod.ChangeOverPeriodPercentage || method == RateOfChangeMethod.AnnualRatePercentage)
                        && meta.ContainsAny("MoveBase", "pp100", "decpy100")) {
                        return true;
                    }
                    // cppy100 and chgytdpy100 data is accepted only for a one-year
                    // change-over-period percentage, the case where
                    // CalculateChangeOverPeriodPercentage just subtracts 100.
                    if (method == RateOfChangeMethod.ChangeOverPeriodPercentage && meta.ContainsAny("MoveBase", "cppy100", "chgytdpy100") && IsLengthOneYear(unit, length, frequency)) {
                        return true;
                    }
                    errorMessage = string.Format(CultureInfo.InvariantCulture, "Cannot do c.o.p for channel '{0}'; its underlying observations are expressed as % rates that are not compatible with current c.o.p settings", description);
                    return false;
                }
                errorMessage = string.Format(CultureInfo.InvariantCulture, "Cannot do c.o.p for channel '{0}'; its underlying observations are expressed as % rates that are not compatible with c.o.p", description);
                return false;
            }
            if (IsPercent(meta)) {
                // Percent data that also has any TimeDim attribute is refused for every method.
                if (meta.ContainsAny("TimeDim")) {
                    errorMessage = string.Format(CultureInfo.InvariantCulture, "Cannot do c.o.p for channel '{0}'; its underlying observations are expressed as % rates that are aggregated or in moving avarage form which is not compatible with c.o.p", description);
                    return false;
                }
                // chgyy percentages are accepted only for a one-year change-over-period
                // percentage.
                if (method == RateOfChangeMethod.ChangeOverPeriodPercentage && meta.ContainsAny("Percent", "chgyy") && IsLengthOneYear(unit, length, frequency)) {
                    return true;
                }
                // chgpp percentages are accepted for a length of 1, either one observation or one
                // unit matching the series frequency, such as one month on a monthly series.
                if (meta.ContainsAny("Percent", "chgpp") && method == RateOfChangeMethod.ChangeOverPeriodPercentage && unit == StandardLengthUnit.Observation && length == 1) {
                    return true;
                }
                if (meta.ContainsAny("Percent", "chgpp") && method == RateOfChangeMethod.ChangeOverPeriodPercentage && SamePeriodicity(frequency, unit) && length == 1) {
                    return true;
                }
                errorMessage = string.Format(CultureInfo.InvariantCulture, "Cannot do c.o.p for channel '{0}'; its underlying observations are expressed as % rates that are not compatible with the current c.o.p settings", description);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Treats a length as one year when it is 1 Year, 4 Quarters, 12 Months or 52 Weeks,
        /// whatever the frequency. One observation counts only on an annual calendar.
        /// </summary>
        private static bool IsLengthOneYear(StandardLengthUnit unit, int length, SeriesCalendarFrequency frequency) {
            return (unit == StandardLengthUnit.Year && length == 1)
                || (unit == StandardLengthUnit.Quarter && length == 4)
                || (unit == StandardLengthUnit.Month && length == 12)
                || (unit == StandardLengthUnit.Week && length == 52)
                || (frequency == SeriesCalendarFrequency.Annual && unit == StandardLengthUnit.Observation && length == 1);
        }

        /// <summary>
        /// Checks the MoveBase values in the order pp100, cppy100, py100, decpy100, and the first
        /// match picks the converter. With no MoveBase attribute, or no match, the input series is
        /// returned as is.
        /// </summary>
        private static Series PerformMoveBaseTransformation(Series inputSeries) {
            if (inputSeries.MetaAttributes.TryGetValues("MoveBase", out List<object> moveBase)) {
                if (moveBase.Contains("pp100")) {
                    // The pp100 conversion gets the input calendar with offset -1, which is why
                    // CalculateAnnualRatePercent may have to trim the result.
                    return new MovingBaseToIndexPP100Converter().Convert(inputSeries, new SeriesCalendar(inputSeries.Calendar, -1, 0));
                }
                if (moveBase.Contains("cppy100")) {
                    return new MovingBaseToIndexCPPY100Converter().Convert(inputSeries, inputSeries.Calendar);
                }
                if (moveBase.Contains("py100")) {
                    return new MovingBaseToIndexPY100Converter().Convert(inputSeries, inputSeries.Calendar);
                }
                if (moveBase.Contains("decpy100")) {
                    return new MovingBaseToIndexDECPY100Converter().Convert(inputSeries, inputSeries.Calendar);
                }
            }
            return inputSeries;
        }

        /// <summary>
        /// Array counterpart with the same match order. The pp100 converter takes no calendar,
        /// while the others take the supplied one.
        /// </summary>
        private static ObservationValueCollection PerformMoveBaseTransformation(MetaAttributeCollection meta, ObservationValueCollection values, SeriesCalendar calendar) {
            if (meta.TryGetValues("MoveBase", out List<object> moveBase)) {
                if (moveBase.Contains("pp100")) {
                    return MovingBaseToIndexPP100Converter.Convert(values);
                }
                if (moveBase.Contains("cppy100")) {
                    return MovingBaseToIndexCPPY100Converter.Convert(values, calendar);
                }
                if (moveBase.Contains("py100")) {
                    return MovingBaseToIndexPY100Converter.Convert(values, calendar);
                }
                if (moveBase.Contains("decpy100")) {
                    return MovingBaseToIndexDECPY100Converter.Convert(values, calendar);
                }
            }
            return values;
        }

        /// <summary>
        /// Any Percent attribute marks the series as already expressed as a rate, whatever its
        /// value.
        /// </summary>
        private static bool IsPercent(MetaAttributeCollection meta) {
            return meta.ContainsAny("Percent");
        }

        /// <summary>
        /// Checks whether one unit of length equals one observation at this frequency; Observation
        /// matches only frequency None. Any unit not listed throws ArgumentOutOfRangeException.
        /// </summary>
        private static bool SamePeriodicity(SeriesCalendarFrequency frequency, StandardLengthUnit unit) {
            switch (unit) {
                case StandardLengthUnit.Observation:
                    return frequency == SeriesCalendarFrequency.None;
                case StandardLengthUnit.Year:
                    return frequency == SeriesCalendarFrequency.Annual;
                case StandardLengthUnit.Quarter:
                    return frequency == SeriesCalendarFrequency.Quarterly;
                case StandardLengthUnit.Month:
                    return frequency == SeriesCalendarFrequency.Monthly;
                case StandardLengthUnit.Week:
                    return frequency == SeriesCalendarFrequency.Weekly;
                default:
                    throw new ArgumentOutOfRangeException(nameof(unit));
            }
        }
    }
}
