/*
 * Turns daily input rate series into zero-coupon rate series in two phases that share state
 * through the result's InternalSettings. DoAnnounce rebuilds the result only when inputs or
 * settings changed. It copies input channels that no included segment series uses straight
 * through, creates one empty output channel per valid output definition, and stores a
 * ZeroRateInternalData. DoCalculate reads that state back and gives pass-through channels their
 * series on a common calendar. It then builds curve segment generators for each epoch from the
 * included channels and their per-channel settings, and runs ZeroCouponSeriesGenerator to fill the
 * output channels. Most failures end up as ErrorMessage on every output channel instead of
 * exceptions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ZallaRen.Analytics.Analyses.YieldCurve;
using ZallaRen.Analytics.Analyses.ZeroRate.Calculations;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses.YieldCurve;
using ZallaRen.AnalyticsProperties.Analyses.ZeroRate;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Extensions;
using ZallaRen.Common.Logging;
using ZallaRen.Communication.Entity;
using ZallaRen.UsageStatistics;
using TaskExtensions = ZallaRen.Common.Extensions.TaskExtensions;

namespace ZallaRen.Analytics.Analyses.ZeroRate {
    public sealed class ZeroRateAnalysis : IAnalysis {
        /// <summary>
        /// Appended to an output's ChannelId to form its channel id, for example "a" becomes "azc".
        /// DoAnnounce and DoCalculate build the id the same way, which is how calculation finds the
        /// channels that announce created.
        /// </summary>
        private const string ZeroCouponOutputChannelSuffix = "zc";
        private readonly IConverter m_converter;
        private readonly IEntityDefinitionCollectionSource m_definitionCollectionSource;
        private readonly ILogger m_logger;

        public ZeroRateAnalysis(IConverter converter,
                                IUsageCounter counter,
                                IEntityDefinitionCollectionSource definitionCollectionSource,
                                ILogger logger) {
            m_converter = converter;
            m_definitionCollectionSource = definitionCollectionSource;
            m_logger = logger;
            // Counted once for each constructed analysis instance, not once per run.
            counter.Increment("Framework.Analysis.ZeroRate");
        }

        public IAnalysisInformation AnalysisInformation { get { return ZeroRateAnalysisInformation; } }
        /// <summary>
        /// Announce reads only channel ids, error messages, metadata and settings, never
        /// observations.
        /// </summary>
        public bool NeedDataForAnnouncement { get { return false; } }

        public Task<bool> DoAnnounce(ICalculationCoordinator coordinator, object taskId, AnalysisProperties analysisProperties,
            CalculationResult inputData, CalculationResult result) {
            // When nothing relevant changed, the result keeps its earlier channels and
            // InternalSettings, and announce reports success.
            if (
                !AnalysisHelper.HasSomethingChanged(analysisProperties, inputData, r => r.TimeSeries.ChannelCalculationResults,
                    l => false, result, true)) {
                return TaskExtensions.CompletedTrue;
            }

            // Clearing first removes output and pass-through channels left by a previous announce,
            // so outputs that were deleted or renamed do not linger.
            result.ClearAll();
            result.InitiateForNewData(analysisProperties, inputData.VariableLookup);

            ZeroRateProperties properties = analysisProperties.LoadRecord<ZeroRateProperties>(m_converter);
            ZeroCouponEpochSettings epochs = properties.Epochs;
            var internalData = new ZeroRateInternalData {
                ContinueWithCalculation = true,
                Properties = properties
            };
            // Stored on the result so DoCalculate on the same result can fetch it.
            // ContinueWithCalculation starts true and is switched off by the checks below.
            result.InternalSettings = internalData;

            var epochSettings = epochs.Epochs;
            bool containsAtLeastOneValidSegment = false;
            // Cancellation is checked once per input channel. A cancelled announce returns false
            // and leaves the result partly built.
            foreach (ChannelCalculationResult inputChannel in inputData.TimeSeries.ChannelCalculationResults) {
                if (coordinator.CancellationPending) {
                    return TaskExtensions.CompletedFalse;
                }
                string channelId = inputChannel.Id;
                bool isUsedInSegment = false;
                foreach (ZeroCouponEpochSetting epochSetting in epochSettings) {
                    // Only series marked as included count, matched by channel id across every
                    // segment of every epoch. A channel with an error still counts as used, so it
                    // is not passed through, but it does not count as a valid segment input.
                    if (epochSetting.Segments.Any(a => a.SeriesCollection.Any(s => s.IsIncluded && s.ChannelId == channelId))) {
                        if (string.IsNullOrEmpty(inputChannel.ErrorMessage)) {
                            containsAtLeastOneValidSegment = true;
                        }
                        isUsedInSegment = true;
                    }
                }

                // Unused channels are copied to the output and recorded by id. DoCalculate later
                // sets the series or error on these same objects. A repeated input id would make
                // Dictionary.Add throw.
                if (!isUsedInSegment) {
                    var passThroughchannel = new ChannelCalculationResult(inputChannel);
                    result.TimeSeries.StoreChannelCalculationResult(passThroughchannel);
                    internalData.PassThroughChannels.Add(passThroughchannel.Id, passThroughchannel);
                }

                // Channel properties are loaded and stored for every input channel, whether it is
                // used or passed through.
                AnalysisHelper.LoadChannelPropertiesAndStoreSettings<ZeroRateChannelProperties>(m_converter, result, analysisProperties,
                    inputChannel, c => AnalysisHelper.DescriptionWithListName(inputData, c));
            }

            inputData.CopyPassThroughLists(result, internalData.PassThroughChannels.Values);

            // With no usable segment input and nothing to pass through, there is nothing to
            // produce, so calculation is disabled but the result still counts as success.
            if (!containsAtLeastOneValidSegment && internalData.PassThroughChannels.Count == 0) {
                internalData.ContinueWithCalculation = false;
                return TaskExtensions.CompletedTrue;
            }

            var outputs = properties.Outputs.Outputs;
            // With no outputs but some pass-through channels, calculation stays enabled because
            // DoCalculate must still give those channels their series.
            if (outputs.Count == 0 && internalData.PassThroughChannels.Count == 0) {
                internalData.ContinueWithCalculation = false;
            }

            // Takes the metadata of the included input channels that have any, across all epochs,
            // and intersects it. The result becomes the read-only parent of each output channel's
            // attributes.
            MetaAttributeCollection parentAttributes = GetIncludedMeta(inputData.AllChannelCalculationResults,
                epochSettings.SelectMany(a => a.Segments))
                .IntersectAttributesForCalculatedSeries(m_definitionCollectionSource, new[] { "Unit", "DisplayUnit" });
            parentAttributes.MakeReadOnly();
            parentAttributes.MakeCalculatedReadOnly();

            int unnamedOutput = 0;
            foreach (ZeroCouponOutputDefinition output in outputs) {
                // Outputs with Count of zero or less get no channel. DoCalculate then finds no
                // channel under that id and skips them.
                if (IsValid(output)) {
                    var channelId = output.ChannelId + ZeroCouponOutputChannelSuffix;

                    // Length is treated as years here: the limit below is 200 years, and
                    // MaturityDays is length times 360. A length of 0.5 gives 180 days.
                    double length = MaturityHelper.GetMaturityLength(output.Count, output.Unit);
                    string tenor = MaturityHelper.TranslateMaturityLength(System.Globalization.CultureInfo.CurrentCulture,
                        new ObservationValue(length));
                    var description = output.Description;
                    if (string.IsNullOrEmpty(description)) {
                        // The pre-increment numbers only nameless outputs, starting at 1, so the
                        // first one is "Unnamed output 1".
                        description = "Unnamed output " + ++unnamedOutput;
                    }

                    var channelMetaAttributes = CreateChannelMetaAttributes(description, tenor,
                        parentAttributes, "Rate", length * 360);

                    var channel = new ChannelCalculationResult(channelId, channelId,
                        description + ", " + tenor, channelMetaAttributes, false);

                    // The channel is still stored so the error shows. DoCalculate skips channels
                    // that carry an error, so this one never gets a series.
                    if (length > 200) {
                        channel.ErrorMessage = "Maturity is too far in the future, it should be 200 years or less";
                    }

                    result.TimeSeries.StoreChannelCalculationResult(channel);
                }
            }
            return TaskExtensions.CompletedTrue;
        }

        /// <summary>
        /// Only Count is checked; Unit is accepted as given.
        /// </summary>
        private static bool IsValid(ZeroCouponOutputDefinition output) {
            return output.Count > 0;
        }

        private static IEnumerable<MetaAttributeCollection> GetIncludedMeta(IEnumerable<ChannelCalculationResult> inputChannels,
            IEnumerable<ZeroCouponSegment> definitions) {
            // Searches AllChannelCalculationResults, not just the time series channels. Channels
            // whose MetaAttributes is null are dropped before intersecting.
            return inputChannels.Where(t => definitions.Any(s => s.SeriesCollection.Any(a => a.ChannelId == t.Id && a.IsIncluded))).Where(t => t.MetaAttributes != null).Select(t => t.MetaAttributes);
        }

        private static MetaAttributeCollection CreateChannelMetaAttributes(string seriesDescription, string analysesDescription,
            MetaAttributeCollection parentMetaAttributes, string unit, double maturityDays) {
            // Null is returned only when both the description and the parent are missing. A
            // description with no parent still gets a collection of its own.
            if (string.IsNullOrEmpty(seriesDescription) && parentMetaAttributes == null) {
                return null;
            }

            // RateMethod and Frequency are fixed values. This matches DoCalculate, which refuses
            // input that is not daily.
            var attr = new MetaAttributeCollection(parentMetaAttributes, false) {
                {"FullDescription", seriesDescription},
                {"AnalysesDescription", analysesDescription},
                {"RateMethod", "effective"},
                {"MaturityDays", (int) maturityDays},
                {"Frequency", "daily"}
            };
            if (unit != null) {
                attr.Add("DisplayUnit", unit);
            }
            attr.MakeReadOnly();
            return attr;
        }

        public Task<bool> DoCalculate(ICalculationCoordinator coordinator, object taskId, AnalysisProperties analysisProperties,
            CalculationResult inputData, CalculationResult result) {
            // Without announce state, or after a finished or abandoned run, calculation does
            // nothing and reports success.
            var internalData = result.InternalSettings as ZeroRateInternalData;
            if (internalData == null || !internalData.ContinueWithCalculation) {
                return TaskExtensions.CompletedTrue;
            }
            ZeroRateProperties properties = internalData.Properties;

            // Per-channel settings are reloaded from analysisProperties here rather than taken
            // from the announce phase.
            CalculationData data = LoadProperties(inputData, analysisProperties);

            // Done before the output check so that pass-through channels get series even when no
            // outputs are defined.
            SetSeriesOrErrorValuesOnNonIncludedChannels(data.Calendar, internalData, inputData);

            var outputs = properties.Outputs.Outputs;
            if (outputs.Count == 0) {
                internalData.ContinueWithCalculation = false;
                return TaskExtensions.CompletedTrue;
            }

            List<ZeroCouponInstrument> zeroCouponOutputs = new List<ZeroCouponInstrument>();
            var outputChannels = new List<ChannelCalculationResult>();
            foreach (ZeroCouponOutputDefinition output in outputs) {
                var channelId = output.ChannelId + ZeroCouponOutputChannelSuffix;
                ChannelCalculationResult outputChannel = result.TimeSeries.FindChannelCalculationResult(channelId);
                // outputChannels and zeroCouponOutputs grow together, so entry i of one matches
                // entry i of the other. The generator's series are indexed the same way below.
                // Outputs without a channel, or whose channel has an error, are left out of both
                // lists.
                if (outputChannel != null && string.IsNullOrEmpty(outputChannel.ErrorMessage)) {
                    outputChannels.Add(outputChannel);
                    // Count is cast to int, so any fraction is dropped for the instrument even
                    // though the channel's tenor used the full length.
                    CalendarTimeSpan converted = new CalendarTimeSpan(output.Unit, (int) output.Count);
                    zeroCouponOutputs.Add(new ZeroCouponInstrument(converted, output.TradeDayOffset));
                }
            }

            // The calendar is null when no input channel is free of errors, because LoadProperties
            // takes the calendar of the first error-free channel.
            if (data.Calendar == null) {
                outputChannels.ForEach(c => c.ErrorMessage = "Unable to calculate zero coupon rate since there are errors in input series.");
                internalData.ContinueWithCalculation = false;
                return TaskExtensions.CompletedTrue;
            }
            var inputTuples = data.Data;
            var calendar = data.Calendar;
            if (calendar.Frequency != SeriesCalendarFrequency.Daily) {
                outputChannels.ForEach(c => c.ErrorMessage = "Unable to calculate zero coupon rate. Input must be in daily frequency");
                internalData.ContinueWithCalculation = false;
                return TaskExtensions.CompletedTrue;
            }

            if (!inputTuples.Any()) {
                outputChannels.ForEach(c => c.ErrorMessage = "Not enough series to create output");
                internalData.ContinueWithCalculation = false;
                return TaskExtensions.CompletedTrue;
            }

            var epochs = properties.Epochs.Epochs;
            // With no epochs the run stops without setting series or errors on the output
            // channels.
            if (epochs.Count == 0) {
                internalData.ContinueWithCalculation = false;
                return TaskExtensions.CompletedTrue;
            }

            var epochCalculations = new List<ZeroCouponEpoch>();
            // Epochs are handled in order. The first failure writes the same message to every
            // output channel and abandons the whole calculation.
            foreach (var epoch in epochs) {
                try {
                    string errorMessage;
                    // GetDataForSegment can leave the message null instead of empty, so the check
                    // uses IsNullOrEmpty.
                    List<ICurveSegmentGenerator> generators = GetSegmentGeneratorsForEpoch(inputTuples, epoch, out errorMessage);
                    if (!string.IsNullOrEmpty(errorMessage)) {
                        outputChannels.ForEach(c => c.ErrorMessage = errorMessage);
                        return TaskExtensions.CompletedTrue;
                    }

                    var zeroCouponEpoch = new ZeroCouponEpoch(generators, epoch.Start);
                    epochCalculations.Add(zeroCouponEpoch);
                }
                catch (ArgumentException e) {
                    outputChannels.ForEach(
                        c =>
                        c.ErrorMessage = "Unable to calculate zero coupon for epoch '" + (epoch.Start == null ? null : epoch.Start.ToString()) + "'. " + e.Message);
                    return TaskExtensions.CompletedTrue;
                }
                catch (AggregateException e) {
                    // Known inner exception kinds become channel messages. Any other kind is
                    // rethrown with its original stack trace.
                    if (HandleExpectedAggregateExceptions(e, outputChannels)) {
                        return TaskExtensions.CompletedTrue;
                    }
                    throw;
                }
                catch (OverflowException) {
                    // Overflow while building an epoch is reported as a maturity that is too far
                    // out, naming the epoch's start.
                    outputChannels.ForEach(c => c.ErrorMessage = "Unable to calculate zero coupon for epoch '" + (epoch.Start == null ? null : epoch.Start.ToString()) + "'. Maturity is too far in the future.");
                    return TaskExtensions.CompletedTrue;
                }
            }

            try {
                // All epochs, the output instruments and the shared calendar go into one
                // generator. Its ObservationCollections follow the order of zeroCouponOutputs.
                var outputCalculator = new ZeroCouponSeriesGenerator(epochCalculations, zeroCouponOutputs, calendar);
                var outputSeries = outputCalculator.ObservationCollections;

                for (int i = 0; i < outputChannels.Count; i++) {
                    var outputChannel = outputChannels[i];
                    var outputSeriesObservations = outputSeries[i];

                    // Series are named by position, for example "zerorate0", and reuse the
                    // channel's metadata.
                    var series = new Series("zerorate" + i, null, outputSeriesObservations, calendar,
                        outputChannel.MetaAttributes);
                    outputChannel.Series = series;
                }
            }
            catch (ArgumentException e) {
                outputChannels.ForEach(c => c.ErrorMessage = "Unable to calculate zero coupon rate. " + e.Message);
                // Only this path logs; the other handled failures just set channel messages.
                m_logger.LogError(e, "Error in ZeroRateAnalysis");
            }
            catch (AggregateException e) {
                if (HandleExpectedAggregateExceptions(e, outputChannels)) {
                    return TaskExtensions.CompletedTrue;
                }
                throw;
            }

            // Cleared after a run so a repeated DoCalculate does nothing until a changed announce
            // stores fresh state.
            internalData.ContinueWithCalculation = false;
            return TaskExtensions.CompletedTrue;
        }

        private static bool HandleExpectedAggregateExceptions(AggregateException e, List<ChannelCalculationResult> outputChannels) {
            // The unwrapped exception is tested first. Only when it is itself an
            // AggregateException are the inner exceptions of e checked as a group.
            Exception unwrap = e.UnwrapIfSingle();

            if (unwrap is InvalidOperationException) {
                outputChannels.ForEach(c => c.ErrorMessage = "Unable to calculate zero coupon rate. " + unwrap.Message);
                return true;
            }

            // The message comes from the first inner exception of e, not from the unwrapped one.
            if (unwrap is ArgumentException) {
                outputChannels.ForEach(c => c.ErrorMessage = "Unable to calculate zero coupon rate. " + e.InnerExceptions.First().Message);
                return true;
            }

            if (unwrap is AggregateException) {
                // Each group test needs every inner exception to be of the same kind. A mix of
                // kinds falls through to false.
                if (e.InnerExceptions.All(a => a is InvalidOperationException)) {
                    outputChannels.ForEach(c => c.ErrorMessage = "Unable to calculate zero coupon rate. " + e.InnerExceptions.First().Message);
                    return true;
                }
                if (e.InnerExceptions.All(a => a is OverflowException)) {
                    outputChannels.ForEach(c => c.ErrorMessage = "Unable to calculate zero coupon rate. Maturity is too far in the future.");
                    return true;
                }
                if (e.InnerExceptions.All(a => a is ArgumentException)) {
                    outputChannels.ForEach(c => c.ErrorMessage = "Unable to calculate zero coupon rate. " + e.InnerExceptions.First().Message);
                    return true;
                }
            }
            // False makes the caller rethrow.
            return false;
        }

        /// <summary>
        /// Only channels recorded as pass-through are touched. Their observations are reused on the
        /// shared calendar, so all output series use one calendar. A channel with an error, or no
        /// calendar, gets the input's error message instead.
        /// </summary>
        private static void SetSeriesOrErrorValuesOnNonIncludedChannels(SeriesCalendar newCalendar, ZeroRateInternalData state, CalculationResult inputData) {
            foreach (ChannelCalculationResult inputChannel in inputData.TimeSeries.ChannelCalculationResults) {
                ChannelCalculationResult outputChannel;
                if (state.PassThroughChannels.TryGetValue(inputChannel.Id, out outputChannel)) {
                    if (string.IsNullOrEmpty(inputChannel.ErrorMessage) && newCalendar != null) {
                        var series = new Series(inputChannel.Series.Name, inputChannel.Series.PrimaryName, inputChannel.Series.Observations, newCalendar,
                            inputChannel.Series.MetaAttributes);
                        outputChannel.Series = series;
                    } else {
                        outputChannel.ErrorMessage = inputChannel.ErrorMessage;
                    }
                }
            }
        }

        /// <summary>
        /// Builds one generator per segment that has included channels. Segments with none are
        /// skipped. On an error it returns the generators built so far together with the message,
        /// and the caller checks the message first.
        /// </summary>
        private static List<ICurveSegmentGenerator> GetSegmentGeneratorsForEpoch(
            IEnumerable<Tuple<ChannelCalculationResult, ZeroRateChannelProperties>> data,
            ZeroCouponEpochSetting epoch, out string errorMessage) {
            errorMessage = string.Empty;
            List<ICurveSegmentGenerator> generators = new List<ICurveSegmentGenerator>();

            foreach (ZeroCouponSegment segment in epoch.Segments) {
                // GetDataForSegment returns null along with an error, so the message must be
                // checked before Count is read.
                List<Tuple<ChannelCalculationResult, ZeroRateChannelProperties>> validChannels = GetDataForSegment(data, segment, out errorMessage);
                if (!string.IsNullOrEmpty(errorMessage)) {
                    return generators;
                }
                if (validChannels.Count == 0) {
                    continue;
                }
                // A segment that has any included channels needs at least two of them to form a
                // curve segment.
                if (validChannels.Count < 2) {
                    errorMessage = "Too few series used";
                    return generators;
                }

                ICurveSegmentGenerator generator;
                switch (segment.SegmentType) {
                    case ZeroCouponSegmentType.FraImm: {
                            generator = new FraImmCurveSegmentGenerator(InstrumentCreator(validChannels,
                        tuple => new FraImmInstrument(tuple.Item1.Series.Observations, GetPosition(tuple), GetTradeDayOffset(tuple))), segment.PreferBeforePrevious);
                            break;
                        }
                    case ZeroCouponSegmentType.Interest: {
                            generator = new InterestRateCurveSegmentGenerator(InstrumentCreator(validChannels,
                        tuple => new InterestRateInstrument(tuple.Item1.Series.Observations, GetCalendarTimeSpan(tuple), GetYieldRate(tuple), GetTradeDayOffset(tuple))), segment.PreferBeforePrevious);
                            break;
                        }
                    case ZeroCouponSegmentType.Swap: {
                            generator = new SwapCurveSegmentGenerator(InstrumentCreator(validChannels,
                        tuple =>
                        new SwapInstrument(tuple.Item1.Series.Observations,
                        AnnualizeSwapTimeSpan(GetCalendarTimeSpan(tuple, SeriesCalendarFrequency.Annual), tuple.Item2), GetTradeDayOffset(tuple))), segment.PreferBeforePrevious);
                            break;
                        }
                    default:
                        // ArgumentOutOfRangeException is an ArgumentException, so DoCalculate
                        // turns it into a channel message naming the epoch.
                        throw new ArgumentOutOfRangeException(nameof(epoch), "Unknown value for zero coupon segment type");
                }
                generators.Add(generator);
            }
            return generators;
        }
        
        /// <summary>
        /// Matters when metadata yields a non-annual span, for example six months. The span then
        /// becomes Annual with the channel's manual Count, and the metadata count is dropped.
        /// </summary>
        private static CalendarTimeSpan AnnualizeSwapTimeSpan(CalendarTimeSpan calendarTimeSpan, ZeroRateChannelProperties properties) {
            if (calendarTimeSpan.Unit != SeriesCalendarFrequency.Annual) {
                return new CalendarTimeSpan(SeriesCalendarFrequency.Annual, properties.Count);  // Currently just overwriting
            }
            return calendarTimeSpan;
        }

        private static List<TInstrument> InstrumentCreator<TInstrument>(IEnumerable<Tuple<ChannelCalculationResult, ZeroRateChannelProperties>> input,
            Func<Tuple<ChannelCalculationResult, ZeroRateChannelProperties>, TInstrument> func) {
            List<TInstrument> result = new List<TInstrument>();
            foreach (Tuple<ChannelCalculationResult, ZeroRateChannelProperties> tuple in input) {
                result.Add(func(tuple));
            }
            return result;
        }

        /// <summary>
        /// With the Automatic setting, a position found in the channel metadata wins. Otherwise, or
        /// when none is found, the manual Position is used. The three getters below follow the same
        /// pattern.
        /// </summary>
        private static int GetPosition(Tuple<ChannelCalculationResult, ZeroRateChannelProperties> tuple) {
            ZeroRateChannelProperties properties = tuple.Item2;
            int overridePosition;
            if (properties.MaturitySetting == ZeroCouponMaturitySettingType.Automatic && YieldCurveAutomaticValueProvider.TryGetRatePosition(tuple.Item1.MetaAttributes, out overridePosition))
            {
                return overridePosition;
            }
            return properties.Position;
        }

        private static YieldRateType GetYieldRate(Tuple<ChannelCalculationResult, ZeroRateChannelProperties> tuple) {
            ZeroRateChannelProperties properties = tuple.Item2;
            YieldRateType type;
            if (properties.MaturitySetting == ZeroCouponMaturitySettingType.Automatic && YieldCurveAutomaticValueProvider.TryGetYieldRateType(tuple.Item1.MetaAttributes, out type)) {
                return type;
            }
            return properties.YieldRate;
        }

        private static int GetTradeDayOffset(Tuple<ChannelCalculationResult, ZeroRateChannelProperties> tuple) {
            ZeroRateChannelProperties properties = tuple.Item2;
            int type;
            if (properties.MaturitySetting == ZeroCouponMaturitySettingType.Automatic && YieldCurveAutomaticValueProvider.TryGetTradeDayOffset(tuple.Item1.MetaAttributes, out type)) {
                return type;
            }
            return properties.TradeDayOffset;
        }

        /// <summary>
        /// A maturity from metadata is given in days and translated into a unit and count, with the
        /// count truncated to int. automaticUnit replaces properties.Unit only in the manual
        /// fallback.
        /// </summary>
        private static CalendarTimeSpan GetCalendarTimeSpan(Tuple<ChannelCalculationResult, ZeroRateChannelProperties> tuple, SeriesCalendarFrequency? automaticUnit = null) {
            ZeroRateChannelProperties properties = tuple.Item2;
            double overrideMaturityInDays;
            if (properties.MaturitySetting == ZeroCouponMaturitySettingType.Automatic && YieldCurveAutomaticValueProvider.TryGetMaturityCount(tuple.Item1.MetaAttributes, out overrideMaturityInDays)) {
                var convertedCount = MaturityHelper.TranslateDaysToUnitAndCount(overrideMaturityInDays);
                return new CalendarTimeSpan(convertedCount.Item2, (int) convertedCount.Item1);
            }
            return new CalendarTimeSpan(automaticUnit ?? properties.Unit, properties.Count);
        }

        private static List<Tuple<ChannelCalculationResult, ZeroRateChannelProperties>> GetDataForSegment(
            IEnumerable<Tuple<ChannelCalculationResult, ZeroRateChannelProperties>> inputData, ZeroCouponSegment segment,
            out string errorMessage) {
            var validData = new List<Tuple<ChannelCalculationResult, ZeroRateChannelProperties>>();
            // Sorted so that BinarySearch works. Both calls use the default string comparer, and a
            // negative result means the id was not found.
            var included = (from a in segment.SeriesCollection where a.IsIncluded select a.ChannelId).ToArray();

            Array.Sort(included);

            // The returned list follows the order of inputData, not the order of the segment's
            // series.
            foreach (Tuple<ChannelCalculationResult, ZeroRateChannelProperties> dataset in inputData) {
                ChannelCalculationResult channel = dataset.Item1;

                if ((Array.BinarySearch(included, channel.Id) > -1)) {
                    // The first included channel with an error aborts the whole segment with a
                    // null list.
                    if ((!string.IsNullOrEmpty(dataset.Item1.ErrorMessage))) {
                        errorMessage = dataset.Item1.ErrorMessage;
                        return null;
                    }
                    validData.Add(dataset);
                }
            }
            errorMessage = null;
            return validData;
        }

        public static ZeroRateAnalysisInformation ZeroRateAnalysisInformation { get; } = new ZeroRateAnalysisInformation();

        /// <summary>
        /// Returns one tuple per input channel, including channels with errors. The calendar is
        /// that of the first error-free channel in collection order, or null if there is none.
        /// </summary>
        private CalculationData LoadProperties(CalculationResult inputData, AnalysisProperties analysisProperties) {
            var zeroRateProperties = new List<Tuple<ChannelCalculationResult, ZeroRateChannelProperties>>();
            SeriesCalendar calendar = null;
            foreach (ChannelCalculationResult inputChannel in inputData.TimeSeries.ChannelCalculationResults) {
                var channelProperties = analysisProperties.GetOrCreateChannelProperties(inputChannel.Id);
                var zeroRateChannelProperties = new ZeroRateChannelProperties();
                channelProperties.LoadRecord(zeroRateChannelProperties, m_converter);
                zeroRateProperties.Add(Tuple.Create(inputChannel, zeroRateChannelProperties));
                if (string.IsNullOrEmpty(inputChannel.ErrorMessage) && calendar == null) {
                    calendar = inputChannel.Series.Calendar;
                }
            }
            return new CalculationData(calendar, zeroRateProperties);
        }

        /// <summary>
        /// Holds the settings loaded for each channel together with the shared calendar for one
        /// DoCalculate run.
        /// </summary>
        private sealed class CalculationData {
            public CalculationData(SeriesCalendar calendar, List<Tuple<ChannelCalculationResult, ZeroRateChannelProperties>> data) {
                Calendar = calendar;
                Data = data;
            }

            public List<Tuple<ChannelCalculationResult, ZeroRateChannelProperties>> Data { get; }
            public SeriesCalendar Calendar { get; }
        }

        /// <summary>
        /// Kept in InternalSettings from announce to calculate. PassThroughChannels maps input
        /// channel ids to the output-side copies that DoCalculate fills in.
        /// </summary>
        public sealed class ZeroRateInternalData {
            public ZeroRateInternalData() {
                PassThroughChannels = new Dictionary<string, ChannelCalculationResult>();
            }

            public bool ContinueWithCalculation { get; set; }
            public ZeroRateProperties Properties { get; set; }
            public Dictionary<string, ChannelCalculationResult> PassThroughChannels { get; }
        }
    }
}
