/*
 * Builds daily zero-coupon rate series from input rate channels in two phases that share a
 * ZeroRateInternalData object through result.InternalSettings. DoAnnounce runs first: it copies
 * input channels that no epoch segment uses into the result as pass-through channels, and it
 * creates one empty output channel, with metadata, for each output definition whose count is
 * positive. DoCalculate then gives the pass-through channels their series and pairs every input
 * channel with its stored channel properties. For each epoch it builds one curve segment generator
 * per segment that has data, and it hands the epochs and one instrument per usable output channel
 * to ZeroCouponSeriesGenerator. Expected failures become error messages on the output channels. An
 * AggregateException that is not recognised is rethrown.
 */
using ZallaRen.AnalyticsProperties.Analyses.ZeroRate;
using ZallaRen.Analytics.Analyses.YieldCurve;
using ZallaRen.Analytics.Analyses.ZeroRate.Calculations;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Extensions;
using ZallaRen.Common.Localization;
using ZallaRen.Common.Logging;
using ZallaRen.Communication.Entity;
using ZallaRen.UsageStatistics;
using ZallaRen.Utilities.Async;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using ZallaRen.AnalyticsProperties;

namespace ZallaRen.Analytics.Analyses.ZeroRate
{
    public sealed class ZeroRateAnalysis : IAnalysis
    {
        /// <summary>
        /// Appended to each output's ChannelId to form the output channel id, so an output "x"
        /// becomes channel "xzc". Both phases must build the id the same way, because DoCalculate
        /// finds the channels created in DoAnnounce by this id.
        /// </summary>
        private const string ZeroCouponOutputChannelSuffix = "zc";
        private readonly IConverter m_converter;
        private readonly IEntityDefinitionCollectionSource m_definitionCollectionSource;
        private readonly ILogger m_logger;

        
        /// <summary>
        /// A single static instance that every ZeroRateAnalysis returns through
        /// AnalysisInformation.
        /// </summary>
        public static ZeroRateAnalysisInformation ZeroRateAnalysisInformation { get; } = new ZeroRateAnalysisInformation();

        /// <summary>
        /// Every construction increments the usage counter once, so the count follows the number of
        /// instances created, not the number of calculations.
        /// </summary>
        public ZeroRateAnalysis(IConverter converter, IUsageCounter counter, IEntityDefinitionCollectionSource definitionCollectionSource, ILogger logger)
        {
            m_converter = converter;
            m_definitionCollectionSource = definitionCollectionSource;
            m_logger = logger;
            counter.Increment("Framework.Analysis.ZeroRate");
        }

        public IAnalysisInformation AnalysisInformation => ZeroRateAnalysisInformation;

        /// <summary>
        /// DoAnnounce reads only the ids, error messages and metadata of input channels. Input
        /// series are read in DoCalculate.
        /// </summary>
        public bool NeedDataForAnnouncement => false;

        /// <summary>
        /// Returns false only when cancellation is seen while scanning the input channels. Every
        /// other path reports true, including the path that stops the later calculation.
        /// </summary>
        public Task<bool> DoAnnounce(ICalculationCoordinator coordinator, object taskId,
            AnalysisProperties analysisProperties, CalculationResult inputData, CalculationResult result)
        {
            // When the helper reports no change, the result from the previous announcement is kept
            // untouched and DoCalculate works on the state stored then.
            if (!AnalysisHelper.HasSomethingChanged(analysisProperties, inputData,
                    r => r.TimeSeries.ChannelCalculationResults, l => false, result, true))
            {
                return TaskUtilities.CompletedTrue;
            }

            // Clearing first means output channels from earlier settings, such as a removed output
            // definition, do not survive into the new result.
            result.ClearAll();

            result.InitiateForNewData(analysisProperties, inputData.VariableLookup);
            var properties = analysisProperties.LoadRecord<ZeroRateProperties>(m_converter);

            var epochs = properties.Epochs;
            // The state starts with calculation enabled. The checks below switch it off, and
            // DoCalculate does nothing when it finds it off.
            var state = new ZeroRateInternalData
            {
                ContinueWithCalculation = true,
                Properties = properties
            };
            result.InternalSettings = state;

            var segments = epochs.Epochs;

            bool hasContent = false;

            foreach (ChannelCalculationResult ccr in inputData.TimeSeries.ChannelCalculationResults)
            {
                if (coordinator.CancellationPending) return TaskUtilities.CompletedFalse;

                string channelId = ccr.Id;

                bool isIncluded = false;
                foreach (var epoch in segments)
                {
                    // A channel counts as included when any included series in any segment of any
                    // epoch names it. It adds content only if it also carries no error message.
                    if (epoch.Segments.Any(a => a.SeriesCollection.Any(s => s.IsIncluded && s.ChannelId == channelId)))
                    {
                        if (String.IsNullOrEmpty(ccr.ErrorMessage)) hasContent = true;
                        isIncluded = true;
                    }
                }

                // A channel no segment uses is copied into the result and registered by id as a
                // pass-through channel. Its series or error is filled in by
                // SetSeriesOrErrorValuesOnNonIncludedChannels during DoCalculate.
                if (!isIncluded)
                {
                    ChannelCalculationResult copy = new ChannelCalculationResult(ccr);
                    result.TimeSeries.StoreChannelCalculationResult(copy);
                    state.PassThroughChannels.Add(copy.Id, copy);
                }

                // Channel properties are loaded and stored for every input channel, used or not,
                // so DoCalculate can read them back per channel id.
                AnalysisHelper.LoadChannelPropertiesAndStoreSettings<ZeroRateChannelProperties>(m_converter, result,
                    analysisProperties, ccr, c => AnalysisHelper.DescriptionWithListName(inputData, c));
            }

            inputData.CopyPassThroughLists(result, state.PassThroughChannels.Values);

            // With no error-free included channel and nothing to pass through, announcing ends
            // before any output channel is created.
            if (!hasContent && state.PassThroughChannels.Count == 0)
            {
                state.ContinueWithCalculation = false;
                return TaskUtilities.CompletedTrue;
            }

            var outputs = properties.Outputs.Outputs;
            // With no outputs but some pass-through channels, calculation stays enabled, so
            // DoCalculate can still give those channels their series.
            if (outputs.Count == 0 && state.PassThroughChannels.Count == 0) state.ContinueWithCalculation = false;

            // The attributes shared by the metadata of the included input channels become the
            // parent metadata of every output channel. They are made read-only before that
            // sharing.
            var metaAttributeCollection = MetaAttributeCollectionUtilities.IntersectAttributesForCalculatedSeries(
                GetIncludedMeta(inputData.AllChannelCalculationResults,
                    segments.SelectMany(a => a.Segments)), m_definitionCollectionSource, new[] { "Unit", "DisplayUnit" });
            metaAttributeCollection.MakeReadOnly();
            metaAttributeCollection.MakeCalculatedReadOnly();

            // Counts only unnamed outputs, so the first output without a description is "Unnamed
            // output 1" even when it is not the first output.
            int nr = 0;
            foreach (var output in outputs)
            {
                // Outputs with a count of zero or less get no channel. DoCalculate then finds no
                // channel for them and builds no instrument for them either.
                if (IsValid(output))
                {
                    string channelId = output.ChannelId + ZeroCouponOutputChannelSuffix;
                    // The length is handled as years. It is multiplied by 360 for MaturityDays and
                    // checked against the 200-year limit, so a length of 0.5 gives MaturityDays
                    // 180.
                    double maturityLength = MaturityHelper.GetMaturityLength(output.Count, output.Unit);
                    string durations =
                        MaturityHelper.TranslateMaturityLength(
                            CultureInfo.CurrentCulture, new ObservationValue(maturityLength));
                    string description = output.Description;
                    if (String.IsNullOrEmpty(description)) description = "Unnamed output " + (++nr);

                    var meta = CreateChannelMetaAttributes(description, durations, metaAttributeCollection, "Rate", maturityLength*360);
                    ChannelCalculationResult rate = new ChannelCalculationResult(channelId, channelId, description + ", " + durations, meta, false, null);
                    // The channel is still stored when it carries this error. DoCalculate skips
                    // channels with an error, so such an output never gets an instrument or a
                    // series.
                    if (maturityLength > 200) rate.ErrorMessage = "Maturity is too far in the future, it should be 200 years or less";
                    result.TimeSeries.StoreChannelCalculationResult(rate);
                }
            }

            return TaskUtilities.CompletedTrue;
        }

        /// <summary>
        /// Only the count is checked. The unit and the channel id are not validated here.
        /// </summary>
        private static bool IsValid(ZeroCouponOutputDefinition output)
        {
            return output.Count > 0.0;
        }

        
        /// <summary>
        /// Selects the channels that an included series of any given segment refers to, and keeps
        /// only those whose metadata is not null. The result is the input for intersecting
        /// attributes.
        /// </summary>
        private static IEnumerable<MetaAttributeCollection> GetIncludedMeta(IEnumerable<ChannelCalculationResult> inputChannels, IEnumerable<ZeroCouponSegment> definitions)
        {
            return inputChannels.Where(t => definitions.Any(s => s.SeriesCollection.Any(a => a.ChannelId == t.Id && a.IsIncluded))).
                Where(t => t.MetaAttributes != null).Select(t => t.MetaAttributes);
        }



        /// <summary>
        /// Returns null only when there is no description and no parent metadata. The caller in
        /// DoAnnounce always passes a non-empty description.
        /// </summary>
        private static MetaAttributeCollection CreateChannelMetaAttributes(string seriesDescription, string analysesDescription, 
            MetaAttributeCollection parentMetaAttributes, string unit, double maturityDays)
        {
            if (String.IsNullOrEmpty(seriesDescription) && parentMetaAttributes == null) return null;

            // The cast to int truncates toward zero, so a day count of 100.9 becomes MaturityDays
            // 100.
            MetaAttributeCollection metaAttributes = new MetaAttributeCollection(parentMetaAttributes, false)
            {
                {"FullDescription", seriesDescription},
                {"AnalysesDescription", analysesDescription},
                {"RateMethod", "effective"},
                {"MaturityDays", (int)(maturityDays)}, 
                {"Frequency", "daily"},
            };
            // The only caller passes "Rate", so output channels always get a DisplayUnit.
            if (unit != null) metaAttributes.Add("DisplayUnit", unit);

            metaAttributes.MakeReadOnly();

            return metaAttributes;
        }

        /// <summary>
        /// Every return reports true. Problems are reported as channel error messages, and only
        /// unrecognised aggregate exceptions escape.
        /// </summary>
        public Task<bool> DoCalculate(ICalculationCoordinator coordinator, object taskId, AnalysisProperties analysisProperties,
            CalculationResult inputData, CalculationResult result)
        {
            // Requires the state stored by DoAnnounce. A missing state or a state that was
            // switched off means there is nothing to compute.
            if (!(result.InternalSettings is ZeroRateInternalData state) || !state.ContinueWithCalculation)
            {
                return TaskUtilities.CompletedTrue;
            }

            var properties = state.Properties;
            var data = LoadProperties(inputData, analysisProperties);
            // Pass-through channels are filled before the output check, so they get their series
            // even when there are no outputs.
            SetSeriesOrErrorValuesOnNonIncludedChannels(data.Calendar, state, inputData);

            var outputs = properties.Outputs.Outputs;
            if (outputs.Count == 0)
            {
                state.ContinueWithCalculation = false;
                return TaskUtilities.CompletedTrue;
            }

            List<ZeroCouponInstrument> zeroCouponInstruments = new List<ZeroCouponInstrument>();
            List<ChannelCalculationResult> outputChannels = new List<ChannelCalculationResult>();
            // Output channels and instruments are added as pairs, so index i in both lists refers
            // to the same output. The series assignment at the end depends on this order.
            foreach (ZeroCouponOutputDefinition output in outputs)
            {
                string channelId = output.ChannelId + ZeroCouponOutputChannelSuffix;
                var channel = result.TimeSeries.FindChannelCalculationResult(channelId);
                if (channel != null && String.IsNullOrEmpty(channel.ErrorMessage))
                {
                    outputChannels.Add(channel);
                    // The cast truncates the count, so a count of 2.9 months becomes a span of 2
                    // months.
                    CalendarTimeSpan timeSpan = new CalendarTimeSpan(output.Unit, (int) output.Count);
                    zeroCouponInstruments.Add(new ZeroCouponInstrument(timeSpan, output.TradeDayOffset));
                }
            }

            // A null calendar means no input channel was free of errors, because LoadProperties
            // takes the calendar only from error-free channels.
            if (data.Calendar == null)
            {
                outputChannels.ForEach(c=>c.ErrorMessage = "Unable to calculate zero coupon rate since there are errors in input series.");
                state.ContinueWithCalculation = false;
                return TaskUtilities.CompletedTrue;
            }

            var seriesData = data.Data;
            var calendar = data.Calendar;

            // Only daily input is supported. Any other frequency marks every usable output channel
            // with the same error.
            if (calendar.Frequency != SeriesCalendarFrequency.Day)
            {
                outputChannels.ForEach(c=>c.ErrorMessage = "Unable to calculate zero coupon rate. Input must be in daily frequency");
                state.ContinueWithCalculation = false;
                return TaskUtilities.CompletedTrue;
            }

            if (!seriesData.Any())
            {
                outputChannels.ForEach(c=>c.ErrorMessage = "Not enough series to create output");
                state.ContinueWithCalculation = false;
                return TaskUtilities.CompletedTrue;
            }

            var epochs = properties.Epochs.Epochs;

            // Without epochs the calculation stops without error messages, and the output channels
            // are left without series.
            if (epochs.Count == 0)
            {
                state.ContinueWithCalculation = false;
                return TaskUtilities.CompletedTrue;
            }

            List<ZeroCouponEpoch> epochList = new List<ZeroCouponEpoch>();
            // One failing epoch stops the whole calculation, and every usable output channel gets
            // that epoch's message.
            foreach (var epoch in epochs)
            {
                try
                {
                    string errorMessage;
                    // An error message is checked before the generators are used, because the
                    // returned list holds only the segments processed before the failure.
                    var generators = GetSegmentGeneratorsForEpoch(seriesData, epoch, out errorMessage);
                    if (!string.IsNullOrEmpty(errorMessage))
                    {
                        outputChannels.ForEach(c=>c.ErrorMessage = errorMessage);
                        return TaskUtilities.CompletedTrue;
                    }

                    // An epoch pairs its segment generators with its start value.
                    var epochResult = new ZeroCouponEpoch(generators, epoch.Start);
                    epochList.Add(epochResult);
                }
                catch (ArgumentException e)
                {
                    outputChannels.ForEach(c=>c.ErrorMessage = "Unable to calculate zero coupon for epoch '" + epoch.Start + "'. " + e.Message);
                    return TaskUtilities.CompletedTrue;
                }
                catch (AggregateException e)
                {
                    // Aggregate exceptions that the helper does not recognise are rethrown with
                    // their original stack.
                    if (HandleExpectedAggregateExceptions(e, outputChannels)) return TaskUtilities.CompletedTrue; 
                    throw;
                }
                catch (OverflowException)
                {
                    outputChannels.ForEach(c=>c.ErrorMessage = "Unable to calculate zero coupon for epoch '" + epoch.Start + "'. Maturity is too far in the future.");
                    return TaskUtilities.CompletedTrue;
                }
            }

            try
            {
                // The generator's observation collections are read by position, one collection for
                // each instrument and in the same order.
                ZeroCouponSeriesGenerator zeroCouponSeriesGenerator = new ZeroCouponSeriesGenerator(epochList,
                    zeroCouponInstruments, calendar);

                IList<ObservationValueCollection> observationValues = 
                    zeroCouponSeriesGenerator.ObservationCollections;


                for(int i = 0; i < outputChannels.Count; i++)
                {
                    ChannelCalculationResult c = outputChannels[i];
                    ObservationValueCollection oc = observationValues[i];
                    // Each series is named by its index, has no primary name, and uses the shared
                    // input calendar and the channel's own metadata.
                    Series series = new Series("zerorate"+i, null, oc, calendar, c.MetaAttributes);
                    c.Series = series;
                }
            }
            catch (ArgumentException e)
            {
                // The message is put on every usable output channel and the exception is also
                // logged. The method then falls through, switches calculation off and reports
                // true.
                outputChannels.ForEach(c=>c.ErrorMessage = "Unable to calculate zero coupon rate. " + e.Message);
                m_logger.LogError( e, "Error in ZeroRateAnalysis" );
            }
            catch (AggregateException e)
            {
                if (HandleExpectedAggregateExceptions(e, outputChannels)) return TaskUtilities.CompletedTrue; 
                throw;
            }

            // Switched off after a finished pass, so the same state is not computed a second time.
            state.ContinueWithCalculation = false;
            return TaskUtilities.CompletedTrue;
        }

        /// <summary>
        /// Returns true after putting a message on every usable output channel, and false when the
        /// caller should rethrow. The unwrapped exception is tested in order:
        /// InvalidOperationException uses its own message, and ArgumentException uses the message
        /// of the first inner exception.
        /// </summary>
        private static bool HandleExpectedAggregateExceptions(AggregateException e, List<ChannelCalculationResult> outputChannels)
        {
            Exception exception = e.UnwrapIfSingle();
            if (exception is InvalidOperationException )
            {
                outputChannels.ForEach(c=>c.ErrorMessage = "Unable to calculate zero coupon rate. " + exception.Message);
                return true;
            }

            if (exception is ArgumentException)
            {
                outputChannels.ForEach(c=>c.ErrorMessage = "Unable to calculate zero coupon rate. " + e.InnerExceptions.First().Message);
                return true;
            }

            // When the exception is still an aggregate, all inner exceptions must share one of
            // three types. A mix of types returns false, so the caller rethrows.
            if (exception is AggregateException)
            {

                if (e.InnerExceptions.All(a => a is InvalidOperationException))
                {
                    outputChannels.ForEach(c=>c.ErrorMessage = "Unable to calculate zero coupon rate. " + e.InnerExceptions.First().Message);
                    return true;
                }
                if (e.InnerExceptions.All(a => a is OverflowException))
                {
                    outputChannels.ForEach(c=>c.ErrorMessage = "Unable to calculate zero coupon rate. Maturity is too far in the future.");
                    return true;
                }

                if (e.InnerExceptions.All(a => a is ArgumentException))
                {
                    outputChannels.ForEach(c=>c.ErrorMessage = "Unable to calculate zero coupon rate. " + e.InnerExceptions.First().Message);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// For each input channel registered as a pass-through, this builds a new Series from the
        /// old name, primary name, observations and metadata on the given calendar. Otherwise it
        /// copies the input error message onto the pass-through channel.
        /// </summary>
        private static void SetSeriesOrErrorValuesOnNonIncludedChannels(SeriesCalendar newCalendar, ZeroRateInternalData state, CalculationResult inputData)
        {
            foreach (ChannelCalculationResult oldCalc in inputData.TimeSeries.ChannelCalculationResults)
            {
                if (state.PassThroughChannels.TryGetValue(oldCalc.Id, out ChannelCalculationResult passThroughChannel))
                {
                    // A null calendar also leads to the else branch, even for a channel without an
                    // error. That channel then gets its own empty message and no series.
                    if (String.IsNullOrEmpty(oldCalc.ErrorMessage) && newCalendar != null)
                    {
                        string name = oldCalc.Series.Name;
                        string primaryName = oldCalc.Series.PrimaryName;
                        ObservationValueCollection observations = oldCalc.Series.Observations;
                        MetaAttributeCollection metaAttributes = oldCalc.Series.MetaAttributes;

                        Series series = new Series(name, primaryName, observations, newCalendar, metaAttributes);

                        passThroughChannel.Series = series;
                    }
                    else
                    {
                        passThroughChannel.ErrorMessage = oldCalc.ErrorMessage;
                    }
                }
            }
        }

        /// <summary>
        /// Builds one generator for each segment that has matching channels and skips segments with
        /// none. A segment with exactly one channel sets "Too few series used". Any error message
        /// stops the loop and leaves the list partial.
        /// </summary>
        private static List<ICurveSegmentGenerator> GetSegmentGeneratorsForEpoch(
            IEnumerable<Tuple<ChannelCalculationResult, ZeroRateChannelProperties>> data, ZeroCouponEpochSetting epoch,
            out string errorMessage)
        {
            // The message starts empty and GetDataForSegment sets it to null on success, so
            // callers test both cases with IsNullOrEmpty.
            errorMessage = String.Empty;
            List<ICurveSegmentGenerator> generatorList = new List<ICurveSegmentGenerator>();

            foreach (ZeroCouponSegment segment in epoch.Segments)
            {
                var dataForSegment = GetDataForSegment(data, segment, out errorMessage);
                // Checked before the count, because GetDataForSegment returns a null list when it
                // reports an error.
                if (!String.IsNullOrEmpty(errorMessage)) break;
                if (dataForSegment.Count > 0)
                {
                    if (dataForSegment.Count < 2)
                    {
                        errorMessage = "Too few series used";
                        break;
                    }
                    ICurveSegmentGenerator generator;
                    switch (segment.SegmentType)
                    {
                        // The segment type decides which instrument is built from each channel and
                        // which generator takes them. PreferBeforePrevious is passed to the
                        // generator unchanged.
                        case ZeroCouponSegmentType.FraImm:

                            var insts = InstrumentCreator(dataForSegment, (tuple)=> new FraImmInstrument(tuple.Item1.Series.Observations, GetPosition(tuple), GetTradeDayOffset(tuple)));
                            generator = new FraImmCurveSegmentGenerator(insts, segment.PreferBeforePrevious);

                            break;
                        case ZeroCouponSegmentType.InterestRate:

                            var instruments = InstrumentCreator(dataForSegment, 
                                (tuple) => new InterestRateInstrument(tuple.Item1.Series.Observations, GetCalendarTimeSpan(tuple, null), GetYieldRate(tuple), GetTradeDayOffset(tuple)));
                            generator = new InterestRateCurveSegmentGenerator(instruments, segment.PreferBeforePrevious);

                            break;
                        case ZeroCouponSegmentType.Swap:

                            // Swap spans default to years and are then forced to years by
                            // AnnualizeSwapTimeSpan, even when the metadata gives another unit.
                            var insts2 = InstrumentCreator(dataForSegment,
                                (tuple) => new SwapInstrument(tuple.Item1.Series.Observations, AnnualizeSwapTimeSpan(GetCalendarTimeSpan(tuple, SeriesCalendarFrequency.Year), tuple.Item2), 
                                    GetTradeDayOffset(tuple)));
                            generator = new SwapCurveSegmentGenerator(insts2, segment.PreferBeforePrevious);
                            break;
                        default:
                            // ArgumentOutOfRangeException derives from ArgumentException, so
                            // DoCalculate catches it and reports it as an error for the epoch.
                            throw new ArgumentOutOfRangeException(nameof(epoch), "Unknown value for zero coupon segment type");
                    }
                    generatorList.Add(generator);
                }
            }
            return generatorList;
        }

        /// <summary>
        /// A span in any unit other than years is replaced by the channel property count in years,
        /// and the metadata count is dropped. For example, a metadata span of 6 months with a
        /// property count of 2 becomes 2 years.
        /// </summary>
        private static CalendarTimeSpan AnnualizeSwapTimeSpan(CalendarTimeSpan calendarTimeSpan, ZeroRateChannelProperties properties)
        {
            if (calendarTimeSpan.Unit != SeriesCalendarFrequency.Year)
                return new CalendarTimeSpan(SeriesCalendarFrequency.Year, properties.Count);
            return calendarTimeSpan;
        }

        /// <summary>
        /// Maps each pair through the factory and keeps the input order, so the instruments follow
        /// the order of the channels given by GetDataForSegment.
        /// </summary>
        private static List<TInstrument> InstrumentCreator<TInstrument>(IEnumerable<Tuple<ChannelCalculationResult, ZeroRateChannelProperties>> input, Func<Tuple<ChannelCalculationResult, ZeroRateChannelProperties>, TInstrument> func)
        {
            List<TInstrument> instruments = new List<TInstrument>();
            foreach (Tuple<ChannelCalculationResult, ZeroRateChannelProperties> tuple in input)
            {
                instruments.Add(func(tuple));
            }
            return instruments;
        }

        /// <summary>
        /// Uses the rate position from the metadata only when the channel is set to the Metadata
        /// setting and the value is found there. Otherwise it uses the configured Position. The
        /// next two getters follow the same rule.
        /// </summary>
        private static int GetPosition(Tuple<ChannelCalculationResult,ZeroRateChannelProperties> tuple)
        {
            ZeroRateChannelProperties properties = tuple.Item2;
            
            if (properties.MaturitySetting == ZeroCouponMaturitySettingType.Metadata && 
                YieldCurveAutomaticValueProvider.TryGetRatePosition(tuple.Item1.MetaAttributes, out int value)) return value;

            return properties.Position;
        }


        private static YieldRateType GetYieldRate(Tuple<ChannelCalculationResult, ZeroRateChannelProperties> tuple)
        {
            ZeroRateChannelProperties properties = tuple.Item2;
            
            if (properties.MaturitySetting == ZeroCouponMaturitySettingType.Metadata && 
                YieldCurveAutomaticValueProvider.TryGetYieldRateType(tuple.Item1.MetaAttributes, out YieldRateType value)) return value;
            return properties.YieldRate;
        }

        private static int GetTradeDayOffset(Tuple<ChannelCalculationResult, ZeroRateChannelProperties> tuple)
        {
            ZeroRateChannelProperties properties = tuple.Item2;

            if (properties.MaturitySetting == ZeroCouponMaturitySettingType.Metadata &&
                YieldCurveAutomaticValueProvider.TryGetTradeDayOffset(tuple.Item1.MetaAttributes, out int value))
                return value;
            return properties.TradeDayOffset;
        }

        /// <summary>
        /// With the Metadata setting and a maturity count found there, the count is translated to a
        /// unit and a count, and the count is truncated to an integer. Otherwise automaticUnit,
        /// when given, overrides the configured unit but keeps the configured count.
        /// </summary>
        private static CalendarTimeSpan GetCalendarTimeSpan(Tuple<ChannelCalculationResult,ZeroRateChannelProperties> tuple,
                                                            SeriesCalendarFrequency? automaticUnit)
        {
            ZeroRateChannelProperties properties = tuple.Item2;
            if (properties.MaturitySetting == ZeroCouponMaturitySettingType.Metadata && 
                YieldCurveAutomaticValueProvider.TryGetMaturityCount(tuple.Item1.MetaAttributes, out double value))
            {
                Tuple<double, SeriesCalendarFrequency> tp = MaturityHelper.TranslateDaysToUnitAndCount(value);
                return new CalendarTimeSpan(tp.Item2, (int)tp.Item1);
            }
            
            return new CalendarTimeSpan(automaticUnit ?? properties.Unit, properties.Count);
        }

        /// <summary>
        /// Returns the channels named by the segment's included series, in input order and not in
        /// segment order. The first matching channel with an error stops the search and returns
        /// null together with that error message.
        /// </summary>
        private static List<Tuple<ChannelCalculationResult, ZeroRateChannelProperties>> GetDataForSegment(
            IEnumerable<Tuple<ChannelCalculationResult, ZeroRateChannelProperties>> inputData, ZeroCouponSegment segment,
            out string errorMessage)
        {
            List<Tuple<ChannelCalculationResult, ZeroRateChannelProperties>> list = 
                new List<Tuple<ChannelCalculationResult, ZeroRateChannelProperties>>();

            string[] ids = segment.SeriesCollection.Where(a => a.IsIncluded).Select(a => a.ChannelId).ToArray();
            // BinarySearch needs a sorted array. Array.Sort and BinarySearch both use the default
            // string comparer, so they agree on the order.
            Array.Sort(ids);
            foreach (var channel in inputData)
            {
                ChannelCalculationResult c = channel.Item1;
                if (Array.BinarySearch(ids, c.Id) > -1)
                {
                    if (!String.IsNullOrEmpty(channel.Item1.ErrorMessage))
                    {
                        errorMessage = channel.Item1.ErrorMessage;
                        return null;
                    }
                    list.Add(channel);
                }
            }
            // Null rather than empty on success, which callers still read as no error through
            // IsNullOrEmpty.
            errorMessage = null;
            return list;
        }

        /// <summary>
        /// Pairs every input channel, including those with errors, with the properties loaded from
        /// its channel settings, creating the settings when they are absent. The calendar comes
        /// from the first error-free channel, and the calendars of other channels are not compared
        /// with it.
        /// </summary>
        private CalculationData LoadProperties(CalculationResult inputData, AnalysisProperties analysisProperties)
        {
            var dataWithProperties = new List<Tuple<ChannelCalculationResult, ZeroRateChannelProperties>>();
            SeriesCalendar calendar = null;
            foreach (ChannelCalculationResult ccr in inputData.TimeSeries.ChannelCalculationResults)
            {
                var c = analysisProperties.GetOrCreateChannelProperties(ccr.Id);
                var properties = new ZeroRateChannelProperties();
                c.LoadRecord(properties, m_converter);
                dataWithProperties.Add(new Tuple<ChannelCalculationResult, ZeroRateChannelProperties>(ccr, properties));
                if (String.IsNullOrEmpty(ccr.ErrorMessage))
                {
                    if (calendar == null) calendar = ccr.Series.Calendar;
                }
            }

            return new CalculationData(calendar, dataWithProperties);
        }

        /// <summary>
        /// Carries the shared calendar and the pairs of channels and properties from LoadProperties
        /// into DoCalculate.
        /// </summary>
        private sealed class CalculationData
        {
            public CalculationData(SeriesCalendar calendar, List<Tuple<ChannelCalculationResult, ZeroRateChannelProperties>> data)
            {
                Calendar = calendar;
                Data = data;
            }

            public List<Tuple<ChannelCalculationResult, ZeroRateChannelProperties>> Data { get; }

            public SeriesCalendar Calendar { get; }
        }

        /// <summary>
        /// Passed from DoAnnounce to DoCalculate through result.InternalSettings.
        /// PassThroughChannels is keyed by channel id, and Dictionary.Add throws on a duplicate id.
        /// </summary>
        public sealed class ZeroRateInternalData
        {
            public ZeroRateInternalData()
            {
                PassThroughChannels = new Dictionary<string, ChannelCalculationResult>();
            }

            public bool ContinueWithCalculation { get; set; }
            public ZeroRateProperties Properties { get; set; }
            public Dictionary<string, ChannelCalculationResult> PassThroughChannels { get; }
        }
    }
}
