/*
 * Builds histograms for input time series in two phases that run in a fixed order. DoAnnounce
 * declares the output channels and lists for each input channel: the bin X values, the histogram Y
 * values and, optionally, a fitted normal curve. It stores the list-key map and a DoCalculate flag
 * in an OutputData object on result.InternalSettings. DoCalculate reads that object back and
 * processes the channels in parallel. It fills per-channel settings, sorts each outcome into a
 * results or errors collection, and writes series or error messages onto the announced channels.
 * It also builds a report grid of summary statistics, percentiles and tails, ordered by input
 * position.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Analyses.Histogram;
using ZallaRen.AnalyticsProperties.Analyses.Report;
using ZallaRen.Analytics.Analyses.Report;
using ZallaRen.Analytics.Document;
using ZallaRen.Collections;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Extensions;
using ZallaRen.Common.Logging;
using ZallaRen.Common.Numerics;
using ZallaRen.DataSeries;
using ZallaRen.UsageStatistics;

namespace ZallaRen.Analytics.Analyses.Histogram
{
    /// <summary>
    /// Analysis plugin with two entry points. DoAnnounce must run before DoCalculate, because
    /// DoCalculate does nothing unless the announce step left an OutputData with DoCalculate set.
    /// </summary>
    public class HistogramAnalysis : IAnalysis
    {
        /// <summary>
        /// One static information object is shared by every instance and returned through
        /// AnalysisInformation.
        /// </summary>
        public static HistogramAnalysisInformation HistogramAnalysisInformation { get; } = new HistogramAnalysisInformation();

        private readonly ILogger m_logger;
        private readonly IConverter m_converter;

        /// <summary>
        /// Counts each construction under a fixed usage key, then keeps the converter used to load
        /// property records and the logger used for debug and error output.
        /// </summary>
        public HistogramAnalysis(IConverter converter, ILogger logger, IUsageCounter usageCounter)
        {
            usageCounter.Increment("Framework.Analysis.Histogram");

            m_converter = converter;
            m_logger = logger;
        }

        public IAnalysisInformation AnalysisInformation => HistogramAnalysisInformation;

        /// <summary>
        /// Announcement never reads channel series; it only uses ids, descriptions, list metadata
        /// and properties.
        /// </summary>
        public bool NeedDataForAnnouncement => false;

        /// <summary>
        /// Gives each list member distinct output ids by appending that member's list item key to
        /// every non-null output id. Both DoAnnounce and DoCalculate call this on the properties
        /// they load, so the ids searched in DoCalculate match the ids announced. Channels outside
        /// a list keep their configured ids unchanged.
        /// </summary>
        private static void UpdateOutputChannelIds(OutputData internalSettings, ChannelCalculationResult channel, HistogramChannelProperties channelProperties)
        {
            if (channel.ListId == null)
            {
                return;
            }

            // Looks up the list id first, then the channel id, in the map DoAnnounce filled from
            // the input lists. A channel whose list or id is missing from that map makes the
            // indexer throw.
            var channelKey = internalSettings.ListToListChannelKey[channel.ListId][channel.Id];
            if (channelProperties.OutputChannelIdXAxis != null)
            {
                channelProperties.OutputChannelIdXAxis += channelKey;
            }
            if (channelProperties.OutputChannelIdYAxis != null)
            {
                channelProperties.OutputChannelIdYAxis += channelKey;
            }
            if (channelProperties.NormalDistributionOutputChannelId != null)
            {
                channelProperties.NormalDistributionOutputChannelId += channelKey;
            }
        }

        /// <summary>
        /// Resets the result and re-declares every output channel, but only when AnalysisHelper
        /// reports a change in the properties or the input. When nothing changed it returns true
        /// and keeps the earlier announcement and settings. It returns false only when cancellation
        /// is seen between channels.
        /// </summary>
        public Task<bool> DoAnnounce(ICalculationCoordinator coordinator, object taskId, AnalysisProperties analysisProperties, CalculationResult inputData, CalculationResult result)
        {
            if (!AnalysisHelper.HasSomethingChanged(analysisProperties, inputData, result))
            {
                return TaskExtensions.CompletedTrue;
            }

            // The result is cleared before new settings are attached, so no channel or list from
            // an earlier announcement survives.
            result.ClearAll();
            result.InitiateForNewData(analysisProperties, inputData.VariableLookup);

            // DoCalculate = true arms the next DoCalculate call. That call clears the flag only
            // after a run completes, so a cancelled or skipped calculation is retried.
            var internalSettings = new OutputData
            {
                DoCalculate = true
            };
            result.InternalSettings = internalSettings;

            AnalysisHelper.StoreListsAsInternalSettings<HistogramChannelProperties>(m_converter, inputData, analysisProperties, result, _ => true);
            foreach (var list in inputData.Lists.ListChannelCalculationResults)
            {
                // Pairs each list's channel ids with its items' key ids by position; Zip stops at
                // the shorter sequence. Example: channels [a, b] with items keyed [k1, k2] map
                // a→k1 and b→k2. A repeated list id or a repeated channel id within a list throws
                // here.
                internalSettings.ListToListChannelKey.Add(list.Id, list.ChannelIds.Zip(list.ListMeta.Items.Select(i => i.KeyValue.GetId()), Tuple.Create).ToDictionary(v => v.Item1, v => v.Item2));
            }

            var commonProperties = new HistogramProperties();
            analysisProperties.LoadRecord<HistogramProperties>(commonProperties, m_converter);

            // These strings are passed below as the calendar-graph hint of the bin channel
            // (GroupX) and of the histogram channel (GroupY).
            var scatterGraphGroupY = GraphGroupTypeHelper.GraphGroupTypeToString(GraphGroupType.GroupY);
            var scatterGraphGroupX = GraphGroupTypeHelper.GraphGroupTypeToString(GraphGroupType.GroupX);

            foreach (var channel in inputData.AllChannelCalculationResults)
            {
                // Returns the output list id for this channel: the source list id plus a
                // three-letter suffix ("bin", "his" or "std"). The grouping loop after the channel
                // loop removes exactly three characters to find the source list again, so any
                // suffix must stay three characters long. Returns null when list output is
                // switched off or the channel is not in a list.
                string ListIfInList(string suffix)
                {
                    if (!commonProperties.OutputLists || channel.ListId == null)
                    {
                        return null;
                    }
                    return channel.ListId + suffix;
                }

                if (coordinator.CancellationPending)
                {
                    return TaskExtensions.CompletedFalse;
                }

                // Loads and stores this channel's properties in the result. UpdateOutputChannelIds
                // then appends the list item key, so all three output ids used below are the
                // per-member ids.
                var channelProperties = AnalysisHelper.LoadChannelPropertiesAndStoreSettings<HistogramChannelProperties>(m_converter, result, analysisProperties, channel, null);
                UpdateOutputChannelIds(internalSettings, channel, channelProperties);

                string method;
                // The method text goes into the analyses description. None skips the channel
                // entirely, so no output channel is declared for it. FixedSize contributes
                // nothing, because ConcatAnalysis drops empty parts.
                switch (channelProperties.Method)
                {
                    case HistogramChannelCalculationMethod.Cumulative:
                        method = "cumu.";
                        break;
                    case HistogramChannelCalculationMethod.None:
                        continue;
                    case HistogramChannelCalculationMethod.UniformSize:
                        method = "uniform";
                        break;
                    case HistogramChannelCalculationMethod.FixedSize:
                        method = string.Empty;
                        break;
                    case HistogramChannelCalculationMethod.CumulativeEmpirical:
                        method = "cumu. emp.";
                        break;
                    default:
                        throw new ArgumentOutOfRangeException(nameof(inputData), channelProperties.Method, "Unknown histogram method");
                }

                var meta = channel.MetaAttributes;
                var normalizedProbabilityDistribution = channelProperties.NormalDistributionType != HistogramNormalDistributionType.None;
                var seriesId = channelProperties.OutputChannelIdXAxis;
                var outputChannelIdXAxisNorm = channelProperties.OutputChannelIdYAxis;
                // The histogram group id ties the bin and histogram channels together. Example:
                // X-axis id "h1" in analysis "7" gives group "h17", and the normal curve's group
                // is "h17n".
                var histogramGroupId = seriesId + analysisProperties.Id;
                var normalOfHistogramGroupId = histogramGroupId + "n";

                // The bin channel joins both groups, separated by "|", when a normal curve is
                // drawn, so it serves as the X axis for the histogram and for the curve.
                var histogramGroupIds = normalizedProbabilityDistribution ? histogramGroupId + "|" + normalOfHistogramGroupId : histogramGroupId;

                // A null unit makes CreateChannelMeta hide DisplayUnit rather than set it; any
                // other output unit labels the Y values "Count".
                var outputUnit = commonProperties.OutputUnit == HistogramOutputUnit.DotPerUnit ? null : "Count";
                var errorMessage = channel.ErrorMessage;
                var analysesDescription = string.Empty;
                // The input's analyses description is carried over only when the channel has no
                // error. Otherwise, or when the channel has no meta attributes, it stays empty and
                // ConcatAnalysis leaves it out.
                if (string.IsNullOrEmpty(errorMessage))
                {
                    channel.MetaAttributes?.TryGetFirstValue("AnalysesDescription", out analysesDescription);
                }
                if (!string.IsNullOrEmpty(seriesId))
                {
                    var histogramType = normalizedProbabilityDistribution ? "histogram, normal" : "histogram";
                    // Example: a FixedSize method with a normal curve and no inherited description
                    // gives "histogram, normal, bin". The bin values get unit "num" and sort order
                    // 0, placing them before the order-1 Y channels.
                    var metaAttributes = CreateChannelMeta(ConcatAnalysis(histogramType, method, "bin", analysesDescription), "num", scatterGraphGroupX, histogramGroupIds, 0, meta);
                    var binChannel = new ChannelCalculationResult(seriesId, seriesId, channel.Description, metaAttributes, true, ListIfInList("bin"));
                    // Output channels are declared without series here; DoCalculate later finds
                    // them by id and attaches series, or an error message when the input has one.
                    result.OrdinalSeries.StoreChannelCalculationResult(binChannel);
                    if (!string.IsNullOrEmpty(errorMessage))
                    {
                        binChannel.ErrorMessage = errorMessage;
                    }
                }

                if (!string.IsNullOrEmpty(outputChannelIdXAxisNorm))
                {
                    var metaAttributes = CreateChannelMeta(ConcatAnalysis("histogram", method, analysesDescription), outputUnit, scatterGraphGroupY, histogramGroupId, 1, meta);
                    var hisChannel = new ChannelCalculationResult(outputChannelIdXAxisNorm, outputChannelIdXAxisNorm, channel.Description, metaAttributes, true, ListIfInList("his"));
                    result.OrdinalSeries.StoreChannelCalculationResult(hisChannel);
                    if (!string.IsNullOrEmpty(errorMessage))
                    {
                        hisChannel.ErrorMessage = errorMessage;
                    }
                }

                if (normalizedProbabilityDistribution)
                {
                    var normalOfHisChannel = channelProperties.NormalDistributionOutputChannelId;
                    if (!string.IsNullOrEmpty(normalOfHisChannel))
                    {
                        // The normal curve belongs only to its own "n" group and is marked
                        // Ungrouped for the calendar graph hint.
                        var metaAttributes = CreateChannelMeta(ConcatAnalysis("normal", method, analysesDescription), outputUnit, GraphGroupTypeHelper.GraphGroupTypeToString(GraphGroupType.Ungrouped), normalOfHistogramGroupId, 1, meta);
                        var normalOfHisResultChannel = new ChannelCalculationResult(normalOfHisChannel, normalOfHisChannel, channel.Description, metaAttributes, true, ListIfInList("std"));

                        if (!string.IsNullOrEmpty(errorMessage))
                        {
                            normalOfHisResultChannel.ErrorMessage = errorMessage;
                        }
                        result.OrdinalSeries.StoreChannelCalculationResult(normalOfHisResultChannel);
                    }
                }
            }


            // Turns the output channels declared with a list id into output lists, one per
            // suffixed id. Example: channels with list id "L1bin" form list "L1bin", whose source
            // list is "L1".
            foreach (var channelsGroupedByListId in result.OrdinalSeries.ChannelCalculationResults.Where(c => c.ListId != null).GroupBy(c => c.ListId))
            {
                var listCalculationResult = inputData.Lists;
                var list = listCalculationResult.ListFromListId(channelsGroupedByListId.Key.Substring(0, channelsGroupedByListId.Key.Length - 3));
                var key = new ListKeyValue(list.ListMeta.AttributeKey);
                // Without an attribute key, the list metadata comes straight from the output
                // channels' meta attributes. With a key, the source list items are zipped by
                // position with the grouped channels. Each item's key value is added to a copy of
                // its channel's attributes, so the output channels must appear in the same order
                // as the source list items.
                var listMeta = list.ListMeta.AttributeKey == null
                    ? new ListMetadata(list.ListMeta.Family, channelsGroupedByListId.Select(c => c.MetaAttributes))
                    : new ListMetadata(list.ListMeta.Family, list.ListMeta.AttributeKey, list.ListMeta.Items.Zip(channelsGroupedByListId,
                                      (l, g) => new ListChannelMetadata(key, new MetaAttributeCollection(g.MetaAttributes, false)
                                      {
                                              { list.ListMeta.AttributeKey, l.KeyValue.Value.ToList<object>() }
                                      }.MakeImmutable(), g.MetaAttributes)));

                result.Lists.StoreListChannelCalculationResult(new ListChannelCalculationResult(channelsGroupedByListId.Key, list.Description, true, channelsGroupedByListId.Select(c => c.Id).ToList(), listMeta));
            }

            // Produced output lists need a newer document version, so one is required only when at
            // least one list was created.
            if (result.Lists.ListChannelCalculationResults.Any())
            {
                result.RequiredVersion = DocumentUpgrade.HistogramOutputListsVersion;
            }

            return TaskExtensions.CompletedTrue;
        }

        /// <summary>
        /// Joins only the non-empty parts with ", "; for example ("histogram", "", "his") gives
        /// "histogram, his".
        /// </summary>
        private static string ConcatAnalysis(params string[] values)
        {
            return string.Join(", ", values.Where(v => !string.IsNullOrEmpty(v)));
        }

        /// <summary>
        /// Builds read-only metadata that inherits the parent's attributes. It adds an undefined
        /// frequency, the analyses description, the optional calendar and scatter group hints, and
        /// the sort order. When unit is null DisplayUnit is hidden rather than added, so an
        /// inherited unit is not shown.
        /// </summary>
        private static MetaAttributeCollection CreateChannelMeta(string analysesDescription, string unit, string calendarGraphType, string scatterGraphGroup, int scatterGraphOrder, MetaAttributeCollection parentMetaAttributes)
        {
            var metaAttributes = new MetaAttributeCollection(parentMetaAttributes, false)
            {
                {"Frequency", WellKnownAttributeNames.FrequencyToString(SeriesCalendarFrequency.Undefined)},
                {"AnalysesDescription", analysesDescription}
            };

            if (!string.IsNullOrEmpty(calendarGraphType))
            {
                metaAttributes.Add("CalendarGraphHintType", calendarGraphType);
            }

            if (!string.IsNullOrEmpty(scatterGraphGroup))
            {
                metaAttributes.Add("ScatterGraphHintGroup", scatterGraphGroup);
            }
            metaAttributes.Add("ScatterGraphHintSortOrder", scatterGraphOrder);

            if (unit == null)
            {
                metaAttributes.Hide("DisplayUnit");
            }
            else
            {
                metaAttributes.Add("DisplayUnit", unit);
            }
            metaAttributes.MakeReadOnly();
            return metaAttributes;
        }

        /// <summary>
        /// Shared by all calculations and caps each parallel loop at one worker per processor.
        /// </summary>
        private static readonly ParallelOptions ProcessorCountParallelism = new ParallelOptions{MaxDegreeOfParallelism = Environment.ProcessorCount};

        /// <summary>
        /// Computes statistics and histograms for every input channel in parallel, then writes the
        /// outcomes onto the channels announced earlier. It returns false when cancellation stopped
        /// the loop, leaving DoCalculate set for a retry. Otherwise it returns true, including the
        /// early exit when there is no announced OutputData or it is already calculated.
        /// </summary>
        public Task<bool> DoCalculate(ICalculationCoordinator coordinator, object taskId,
            AnalysisProperties analysisProperties, CalculationResult inputData,
            CalculationResult result)
        {
            var internalSettings = result.InternalSettings as OutputData;
            if (internalSettings == null || !internalSettings.DoCalculate)
            {
                return TaskExtensions.CompletedTrue;
            }

            var commonProperties = new HistogramProperties();
            analysisProperties.LoadRecord(commonProperties, m_converter);

            // One lock guards the report list, both outcome lists and the setting registration,
            // because the loop body runs on several threads.
            var locker = new object();
            var reportData = new List<ReportDataContainer>();
            var results = new List<Pair<HistogramChannelProperties, HistogramResult>>();
            var errors = new List<Pair<HistogramChannelProperties, HistogramResult>>();

            var parallelResult = Parallel.ForEach(inputData.AllChannelCalculationResults, ProcessorCountParallelism, (channel, loopState, index) =>
            {
                if (coordinator.CancellationPending)
                {
                    loopState.Stop();
                    return;
                }

                // The loop index records the input position, so the report can later be sorted
                // back into input order despite parallel completion.
                var wholeIndex = (int)index;
                var channelDescription = channel.Description.JoinNotEmptyWithComma(inputData.Lists.ListFromListId(channel.ListId)?.Description) ;

                var series = channel.Series;

                var channelProperties = AnalysisHelper.LoadChannelProperties<HistogramChannelProperties>(m_converter, result, analysisProperties, channel);
                UpdateOutputChannelIds(internalSettings, channel, channelProperties);

                // A channel without a series records its input error in both the errors and report
                // lists. Channels with method None are skipped silently here and in every later
                // error path.
                if (series == null)
                {
                    if (channelProperties.Method != HistogramChannelCalculationMethod.None)
                    {
                        lock (locker)
                        {
                            errors.Add(Pair.Create(channelProperties, new HistogramResult(channel.ErrorMessage)));
                            reportData.Add(new ReportDataContainer(channelDescription, channel.ErrorMessage, wholeIndex));
                        }
                    }
                    return;
                }

                var setting = new ChannelSetting();

                // The setting is registered before any validation, so channels that fail later
                // still have an entry, holding the defaults or the values set before the failure.
                lock (locker)
                {
                    internalSettings.Add(channel.Id, setting);
                }

                var calendar = series.Calendar;
                var observationValues = series.Observations;

                int startRange;
                int endRange;
                try
                {
                    // Clamps the configured range to the stored observations. Example:
                    // observations at indexes 5..14 with a configured range 3..20 give 5..14. An
                    // ArgumentException from resolving the range becomes this channel's error.
                    startRange = Math.Max(channelProperties.StartRange.GetCalendarIndex(calendar), observationValues.StartIndex);
                    endRange = Math.Min(channelProperties.EndRange.GetCalendarIndex(calendar, true), observationValues.StartIndex + observationValues.Count - 1);
                }
                catch (ArgumentException e)
                {
                    if (channelProperties.Method != HistogramChannelCalculationMethod.None)
                    {
                        lock (locker)
                        {
                            errors.Add(Pair.Create(channelProperties, new HistogramResult(e.Message)));
                            reportData.Add(new ReportDataContainer(channelDescription, e.Message, wholeIndex));
                        }
                    }
                    return;
                }

                // Example: start 10 and end 9 give zero observations, and start 10 and end 5 give
                // -4. Each case is reported with its own message.
                var nrObservations = endRange - startRange + 1;
                if (nrObservations < 0)
                {
                    if (channelProperties.Method != HistogramChannelCalculationMethod.None)
                    {
                        lock (locker)
                        {
                            errors.Add(Pair.Create(channelProperties, new HistogramResult("Start range must be after end range")));
                            reportData.Add(new ReportDataContainer(channelDescription, "Start range must be after end range", wholeIndex));
                        }
                    }
                    return;
                }

                if (nrObservations == 0)
                {
                    if (channelProperties.Method != HistogramChannelCalculationMethod.None)
                    {
                        lock (locker)
                        {
                            errors.Add(Pair.Create(channelProperties, new HistogramResult("Not enough observations to create histogram")));
                            reportData.Add(new ReportDataContainer(channelDescription, "Not enough observations to create histogram", wholeIndex));
                        }
                    }
                    return;
                }

                // Cancellation is checked after each pass over the observations, so a stop request
                // takes effect between the statistics rather than only per channel.
                var count = observationValues.CountValid(startRange, nrObservations);
                if (coordinator.CancellationPending)
                {
                    loopState.Stop();
                    return;
                }

                setting.StandardDeviation = observationValues.StdDev(startRange, nrObservations);
                if (coordinator.CancellationPending)
                {
                    loopState.Stop();
                    return;
                }

                var vector = new ObservationValue[nrObservations];
                // The span holds the observations from StartIndex on, so the slice offset is
                // relative. Example: StartIndex 5 and startRange 8 copy from span position 3.
                // Without a span, the indexer is read with absolute indexes.
                if (observationValues.TryGetSpan(out var rawValues))
                {
                    rawValues.Slice(startRange - observationValues.StartIndex, nrObservations).CopyTo(vector);
                }
                else
                {
                    for (var i = 0; i < vector.Length; i++)
                    {
                        vector[i] = observationValues[startRange + i];
                    }
                }

                setting.Mean = observationValues.Mean(startRange, nrObservations);
                if (coordinator.CancellationPending)
                {
                    loopState.Stop();
                    return;
                }
                // The range may hold observations of which none are valid; this check uses the
                // valid count taken above.
                if (count.ValueAsInteger == 0)
                {
                    if (channelProperties.Method != HistogramChannelCalculationMethod.None)
                    {
                        lock (locker)
                        {
                            errors.Add(Pair.Create(channelProperties, new HistogramResult("Not enough valid observations to create histogram")));
                            reportData.Add(new ReportDataContainer(channelDescription, "Not enough valid observations to create histogram", wholeIndex));
                        }
                    }
                    return;
                }

                // setting.BinWidth always keeps the automatic width. The width actually used is
                // the user's BinWidth unless automatic sizing is on.
                setting.BinWidth = HistogramCalculationHelper.CalculateAutomaticBinSize(setting.StandardDeviation, count);
                var binWidth = channelProperties.IsAutoBinSize ? setting.BinWidth : new ObservationValue(channelProperties.BinWidth);

                if (m_logger.IsDebugEnabled)
                {
                    m_logger.LogDebug($"Evaluated stdDev={setting.StandardDeviation} count={count} mean={setting.Mean} width={setting.BinWidth}");
                }

                if (binWidth.Value <= 0)
                {
                    if (channelProperties.Method != HistogramChannelCalculationMethod.None)
                    {
                        lock (locker)
                        {
                            errors.Add(Pair.Create(channelProperties, new HistogramResult("Bin width must be greater than 0")));
                            reportData.Add(new ReportDataContainer(channelDescription, "Bin width must be greater than 0", wholeIndex));
                        }
                    }
                    return;
                }

                // Method None stops after the mean, standard deviation and bin width have been
                // stored in the setting, and no histogram or report row is made.
                if (channelProperties.Method == HistogramChannelCalculationMethod.None)
                {
                    return;
                }

                // Missing mean and deviation are passed when no normal curve is wanted.
                // SameAsSeries uses the series statistics. UserDefined uses the user's values,
                // falling back to the series value for each one that is NaN.
                var naReplacementMean = ObservationValue.Missing;
                var naReplacementStdDev = ObservationValue.Missing;

                switch (channelProperties.NormalDistributionType)
                {
                    case HistogramNormalDistributionType.None:
                        break;
                    case HistogramNormalDistributionType.SameAsSeries:
                        naReplacementMean = setting.Mean;
                        naReplacementStdDev = setting.StandardDeviation;
                        break;
                    case HistogramNormalDistributionType.UserDefined:
                        naReplacementMean = double.IsNaN(channelProperties.Mean)
                            ? setting.Mean
                            : new ObservationValue(channelProperties.Mean);
                        naReplacementStdDev = double.IsNaN(channelProperties.StdDev)
                            ? setting.StandardDeviation
                            : new ObservationValue(channelProperties.StdDev);
                        break;
                    default:
                        // This throw sits outside the try below, so it is not turned into a
                        // channel error and leaves the parallel loop.
                        throw new ArgumentException("Unknown normal distribution type: " +
                                                    channelProperties.NormalDistributionType);
                }

                try
                {
                    // The calculator sorts the values itself; its SortedValues feeds the
                    // percentile and tail calculations, which assume ascending order.
                    var calculator = HistogramCalculationHelper.GetHistogramCalculator(vector, binWidth,
                        channelProperties.Method, commonProperties.OutputUnit);
                    var histogramResult = calculator.CreateHistogram(naReplacementMean, naReplacementStdDev, count);
                    histogramResult.PrimaryName = series.PrimaryName;

                    var sortedValues = calculator.SortedValues;
                    var percentiles = CalculatePercentiles(sortedValues);
                    // Tails at 1% and 5% each give a lower and an upper cut with the mean of the
                    // values beyond it. The report reserves five rows per tail.
                    var tails = CalculateTails(sortedValues, 1, 5);

                    var variance = observationValues.Variance(startRange, nrObservations);
                    if (coordinator.CancellationPending)
                    {
                        loopState.Stop();
                        return;
                    }
                    var nrValid = observationValues.CountValid(startRange, nrObservations);
                    if (coordinator.CancellationPending)
                    {
                        loopState.Stop();
                        return;
                    }
                    var median = observationValues.Median(startRange, nrObservations);
                    if (coordinator.CancellationPending)
                    {
                        loopState.Stop();
                        return;
                    }
                    var skewness = FormulaFunctions.Skewness(null, observationValues, startRange, nrObservations);
                    if (coordinator.CancellationPending)
                    {
                        loopState.Stop();
                        return;
                    }
                    var kurtosis = FormulaFunctions.Kurtosis(null, observationValues, startRange, nrObservations);
                    if (coordinator.CancellationPending)
                    {
                        loopState.Stop();
                        return;
                    }

                    // The report row is added before the error check, so a histogram with an error
                    // still shows its statistics in the report.
                    lock (locker)
                    {
                        reportData.Add(new ReportDataContainer(channelDescription, nrValid, median, setting.Mean, variance, skewness, kurtosis, percentiles, tails, wholeIndex));
                    }

                    if (histogramResult.HasError)
                    {
                        lock (locker)
                        {
                            errors.Add(Pair.Create(channelProperties, histogramResult));
                        }
                    }
                    else
                    {
                        lock (locker)
                        {
                            results.Add(Pair.Create(channelProperties, histogramResult));
                        }
                    }
                }
                catch (ArgumentException e)
                {
                    m_logger.LogError(e, "Exception while calculating histogram.");
                    lock (locker)
                    {
                        errors.Add(Pair.Create(channelProperties, new HistogramResult(e.Message)));
                    }
                }
            });

            // A loop stopped by cancellation leaves DoCalculate set and writes nothing to the
            // result.
            if (!parallelResult.IsCompleted)
            {
                return TaskExtensions.CompletedFalse;
            }



            // Sorting by the loop index restores input order for the report columns.
            result.ReportGridData = CreateReport(reportData.OrderBy(report => report.Index).ToList());

            // Each failed channel's message goes onto all three of its output channels that exist.
            foreach (var pair in errors)
            {
                var channelProperties = pair.First;
                var histogramResult = pair.Second;
                SetErrorMessages(channelProperties, result, histogramResult.ErrorMessage);
            }

            if (results.Count == 0)
            {
                return TaskExtensions.CompletedTrue;
            }

            // All outputs share one ordinal calendar sized by the longest ValuesX, so histograms
            // of different lengths line up on a common axis.
            var maxValueCount = results.Max(a => a.Second.ValuesX.Length);
            var countCalendar = new SeriesCalendar(0, maxValueCount);

            foreach (var result1 in results)
            {
                var channelProperties = result1.First;
                var histogramResult = result1.Second;
                var valuesX = histogramResult.ValuesX;
                var valuesY = histogramResult.ValuesY;
                var normalDist = histogramResult.NormalDistribution;
                var labels = histogramResult.Labels;
                var primaryName = histogramResult.PrimaryName;

                ChannelCalculationResult histogramChannelResult = null;
                if (!string.IsNullOrEmpty(channelProperties.OutputChannelIdYAxis))
                {
                    histogramChannelResult = result.OrdinalSeries.FindChannelCalculationResult(channelProperties.OutputChannelIdYAxis);
                }

                // An output channel that already carries an error, set during announcement or by
                // the error pass above, keeps it and gets no series.
                if (histogramChannelResult != null && string.IsNullOrEmpty(histogramChannelResult.ErrorMessage))
                {
                    histogramChannelResult.Series = new Series(primaryName + "_hist_y", null, new ObservationValueCollection(valuesY), countCalendar, histogramChannelResult.MetaAttributes, labels);
                }

                ChannelCalculationResult channelResult = null;
                if (!string.IsNullOrEmpty(channelProperties.OutputChannelIdXAxis))
                {
                    channelResult = result.OrdinalSeries.FindChannelCalculationResult(channelProperties.OutputChannelIdXAxis);
                }

                if (channelResult != null && string.IsNullOrEmpty(channelResult.ErrorMessage))
                {
                    channelResult.Series = new Series(primaryName + "_hist_x", null, new ObservationValueCollection(valuesX), countCalendar, channelResult.MetaAttributes, labels);
                }

                var normalOfHisChannel = channelProperties.NormalDistributionOutputChannelId;
                if (!string.IsNullOrEmpty(normalOfHisChannel))
                {
                    ChannelCalculationResult normalOfHisResultChannel = null;
                    if (!string.IsNullOrEmpty(normalOfHisChannel))
                    {
                        normalOfHisResultChannel = result.OrdinalSeries.FindChannelCalculationResult(normalOfHisChannel);
                    }

                    if (normalOfHisResultChannel != null && string.IsNullOrEmpty(normalOfHisResultChannel.ErrorMessage))
                    {
                        // A histogram without normal-curve values sets an error on the curve
                        // channel instead of a series.
                        if (normalDist == null)
                        {
                            normalOfHisResultChannel.ErrorMessage = "Too few observations";
                        }
                        else
                        {
                            normalOfHisResultChannel.Series = new Series(primaryName + "_hist_nd", null, new ObservationValueCollection(normalDist), countCalendar, normalOfHisResultChannel.MetaAttributes, labels);
                        }
                    }
                }
            }
            // Clearing the flag makes later calls skip calculation until DoAnnounce arms it again.
            internalSettings.DoCalculate = false;
            return TaskExtensions.CompletedTrue;
        }

        /// <summary>
        /// Returns nine labelled percentile values, for 10% to 90% in steps of 10. Each label is
        /// the percentile's text plus "%", and each value comes from PercentileRank on the sorted
        /// values.
        /// </summary>
        private static IEnumerable<Pair<string, ObservationValue>> CalculatePercentiles(ObservationValue[] sortedValues)
        {
            var percentiles = new List<Pair<string, ObservationValue>>(10);
            for (var i = 0; i < 9; i++)
            {
                var percentileValue = new ObservationValue((i + 1) * 10);
                var percentileRank = PercentileRank(sortedValues, percentileValue);
                percentiles.Add(Pair.Create(percentileValue.ToString(CultureInfo.CurrentCulture) + "%", percentileRank));
            }
            return percentiles;
        }

        /// <summary>
        /// For each requested percentile p, the lower cut is the p-th percentile and the upper cut
        /// the (100 − p)-th. The two scans then add to each tail the values beyond its cut.
        /// </summary>
        private static TailCalculationResult[] CalculateTails(ObservationValue[] sortedValues, params int[] percentiles)
        {

            var results = new TailCalculationResult[percentiles.Length];
            for (var j = 0; j < percentiles.Length; j++)
            {
                var percentile = percentiles[j];
                var lower = PercentileRank(sortedValues, new ObservationValue(percentile));
                var upper = PercentileRank(sortedValues, new ObservationValue(100 - percentile));
                results[j] = new TailCalculationResult(percentile, lower, upper);
            }


            // Scans upward from the smallest value, adding each value to every tail whose lower
            // cut it is below. Because the values are sorted, the first value below no cut ends
            // the scan. A value below the 1% cut is therefore also counted in the 5% tail.
            for (var i = 0; i < sortedValues.Length; i++)
            {
                var value = sortedValues[i];
                var handled = false;
                foreach (var tailResult in results)
                {
                    if (value < tailResult.LowerTail)
                    {
                        tailResult.AddLower(value);
                        handled = true;
                    }
                }
                if (!handled) { break; }
            }

            // Scans downward from the largest value in the same way for the upper cuts, stopping
            // at the first value above none of them.
            for (var i = sortedValues.Length - 1; i >= 0; i--)
            {
                var value = sortedValues[i];
                var handled = false;
                foreach (var tailResult in results)
                {
                    if (value > tailResult.UpperTail)
                    {
                        tailResult.AddUpper(value);
                        handled = true;
                    }
                }
                if (!handled) { break; }
            }

            return results;
        }

        /// <summary>
        /// Linear interpolation between neighbouring sorted values at rank p/100·(n−1)+1, counted
        /// from 1. Example: values [1,2,3,4,5] and p = 10 give rank 1.4, so ri = 1 and the result
        /// is 1 + 0.4·(2 − 1) = 1.4. For p = 100 the rank equals n and the last value is returned.
        /// </summary>
        private static ObservationValue PercentileRank(ObservationValue[] vector, ObservationValue percentileValue)
        {
            var count = vector.Length;
            var rank_num = ((percentileValue.Value / 100) * (count - 1)) + 1;
            var rank_int = Math.Truncate(rank_num);
            var rank_rem = rank_num - rank_int;
            int ri = (int)rank_int;
            double res;
            if (ri == 0)
            {
                res = vector[0].Value;
            }
            else if (ri == count)
            {
                res = vector[count - 1].Value;
            }
            else
            {
                double dr_i_m_1 = vector[ri - 1].Value;
                double dr_i = vector[ri].Value;
                res = dr_i_m_1 + (rank_rem * (dr_i - dr_i_m_1));
            }
            return new ObservationValue(res);
        }

        /// <summary>
        /// Settings shared between the two phases. The channel data is a concurrent dictionary
        /// because DoCalculate adds to it from the parallel loop. The list-key map is a plain
        /// dictionary filled only in DoAnnounce.
        /// </summary>
        private sealed class OutputData : IHistogramAnalysisOutputData
        {
            private readonly ConcurrentDictionary<string, IHistogramChannelOutputData> m_channelData =
                new ConcurrentDictionary<string, IHistogramChannelOutputData>();

            /// <summary>
            /// Maps a list id to a map from that list's channel id to its item key id;
            /// UpdateOutputChannelIds reads it in both phases.
            /// </summary>
            public Dictionary<string, Dictionary<string, string>> ListToListChannelKey { get; } = new Dictionary<string, Dictionary<string, string>>();
            public bool DoCalculate { get; set; }

            public bool TryGetOutputData(string channelId, out IHistogramChannelOutputData data)
            {
                return m_channelData.TryGetValue(channelId, out data);
            }

            public void Add(string channelId, IHistogramChannelOutputData data)
            {
                // The latest entry replaces any earlier one, so a repeated channel id takes its
                // newest setting.
                m_channelData[channelId] = data;
            }
        }

        /// <summary>
        /// Per-channel statistics stored during calculation. It starts at mean 0, standard
        /// deviation 0 and bin width 1, and keeps whatever the calculation reached before any
        /// failure.
        /// </summary>
        private sealed class ChannelSetting : IHistogramChannelOutputData
        {
            public ChannelSetting()
            {
                Mean = StandardDeviation = new ObservationValue(0);
                BinWidth = new ObservationValue(1);
            }
            public ObservationValue StandardDeviation { get; internal set; }
            public ObservationValue Mean { get; internal set; }
            public ObservationValue BinWidth { get; internal set; }
        }

        /// <summary>
        /// Builds a grid with one heading column plus one column per report entry. A title row and
        /// the "Time series" row are always present. The statistic, percentile and tail rows follow
        /// only when at least one entry has no error. Error entries show their message in the "Time
        /// series" row and leave their cells in the other rows unset.
        /// </summary>
        private static ReportGridData CreateReport(IList<ReportDataContainer> reportData)
        {
            var columns = reportData.Count;
            var totalColumns = columns + 1;

            var reportRows = new List<ReportRow>
            {
                MakeReportRow(totalColumns, new StaticTextCell("Histogram report", null, ReportCellStyle.TableGroupHeading) { SpanSubsequentCells = true })
            };

            // With no entries, only the spanning title row is returned.
            if (columns == 0)
            {
                return new ReportGridData(totalColumns, reportRows);
            }

            var nextReportRow = new Cell[totalColumns];
            nextReportRow[0] = new StaticTextCell("Time series", null, ReportCellStyle.TableHeading);
            var meanCells = new Cell[totalColumns];
            meanCells[0] = new StaticTextCell("Mean", null, ReportCellStyle.TableHeading);
            var varCells = new Cell[totalColumns];
            varCells[0] = new StaticTextCell("Variance", null, ReportCellStyle.TableHeading);
            var skewCells = new Cell[totalColumns];
            skewCells[0] = new StaticTextCell("Skewness", null, ReportCellStyle.TableHeading);
            var kurtCells = new Cell[totalColumns];
            kurtCells[0] = new StaticTextCell("Excess kurtosis", null, ReportCellStyle.TableHeading);
            var medianCells = new Cell[totalColumns];
            medianCells[0] = new StaticTextCell("Median", null, ReportCellStyle.TableHeading);
            var countCells = new Cell[totalColumns];
            countCells[0] = new StaticTextCell("Nr of observations", null, ReportCellStyle.TableHeading);
            var percentileCells = new Dictionary<string, Cell[]>();
            var tailsMatrix = BuildTailsMatrix(totalColumns, reportData);
            var startOfTable = false;

            for (var i = 0; i < columns; i++)
            {
                var actualIndex = i + 1;
                var reportRow = reportData[i];
                if (!string.IsNullOrEmpty(reportRow.ErrorMessage))
                {
                    nextReportRow[actualIndex] = new StaticTextCell(reportRow.Description, reportRow.ErrorMessage, ReportCellStyle.Error);
                    continue;
                }

                startOfTable = true;
                nextReportRow[actualIndex] = new StaticTextCell(reportRow.Description);
                meanCells[actualIndex] = new StaticValueCell(reportRow.Mean, "0.00000", NumericalUtilities.FormatNumberWithDecimals(CultureInfo.CurrentCulture, reportRow.Mean.Value));
                varCells[actualIndex] = new StaticValueCell(reportRow.Variance, "0.00000", NumericalUtilities.FormatNumberWithDecimals(CultureInfo.CurrentCulture, reportRow.Variance.Value));
                skewCells[actualIndex] = new StaticValueCell(reportRow.Skewness, "0.00000", NumericalUtilities.FormatNumberWithDecimals(CultureInfo.CurrentCulture, reportRow.Skewness.Value));
                kurtCells[actualIndex] = new StaticValueCell(reportRow.Kurtosis, "0.00000", NumericalUtilities.FormatNumberWithDecimals(CultureInfo.CurrentCulture, reportRow.Kurtosis.Value));
                countCells[actualIndex] = new StaticValueCell(reportRow.Count.ValueAsInteger, "0", NumericalUtilities.FormatNumberWithDecimals(CultureInfo.CurrentCulture, reportRow.Count.ValueAsInteger, 0));
                medianCells[actualIndex] = new StaticValueCell(reportRow.Median, "0.00000", NumericalUtilities.FormatNumberWithDecimals(CultureInfo.CurrentCulture, reportRow.Median.Value));

                // Percentile rows are created the first time their label appears and shared by
                // later columns, keyed by the label text.
                foreach (var valuePair in reportRow.Percentiles)
                {
                    if (!percentileCells.TryGetValue(valuePair.First, out var cells))
                    {
                        cells = new Cell[totalColumns];
                        cells[0] = new StaticTextCell(valuePair.First, null, ReportCellStyle.TableHeading);
                        percentileCells.Add(valuePair.First, cells);
                    }

                    cells[actualIndex] = new StaticValueCell(valuePair.Second, "0.00000", NumericalUtilities.FormatNumberWithDecimals(CultureInfo.CurrentCulture, valuePair.Second.Value));
                }

                if (reportRow.Tails != null)
                {
                    for (var j = 0; j < reportRow.Tails.Length; j++)
                    {
                        var tailCalculationResult = reportRow.Tails[j];
                        if (tailCalculationResult == null)
                        {
                            continue;
                        }
                        // Each tail takes five consecutive matrix rows: a group heading, lower
                        // cut, lower mean, upper cut and upper mean. Example: tails [1%, 5%] use
                        // rows 0–4 and 5–9. The headings are written once, by the first column
                        // that reaches them.
                        var offset = j * 5;
                        if (tailsMatrix[offset][0] == null)
                        {
                            tailsMatrix[offset][0] = new StaticTextCell("Tail " + tailCalculationResult.Percentile + "%", null, ReportCellStyle.TableGroupHeading);
                            tailsMatrix[offset + 1][0] = new StaticTextCell("Lower tail", null, ReportCellStyle.TableHeading);
                            tailsMatrix[offset + 2][0] = new StaticTextCell("Lower tail expectation", null, ReportCellStyle.TableHeading);

                            tailsMatrix[offset + 3][0] = new StaticTextCell("Upper tail", null, ReportCellStyle.TableHeading);
                            tailsMatrix[offset + 4][0] = new StaticTextCell("Upper tail expectation", null, ReportCellStyle.TableHeading);
                        }
                        tailsMatrix[offset + 1][actualIndex] = new StaticValueCell(tailCalculationResult.LowerTail, "0.00000", NumericalUtilities.FormatNumberWithDecimals(CultureInfo.CurrentCulture, tailCalculationResult.LowerTail.Value));
                        tailsMatrix[offset + 2][actualIndex] = new StaticValueCell(tailCalculationResult.LowerExpectation, "0.00000", NumericalUtilities.FormatNumberWithDecimals(CultureInfo.CurrentCulture, tailCalculationResult.LowerExpectation.Value));
                        tailsMatrix[offset + 3][actualIndex] = new StaticValueCell(tailCalculationResult.UpperTail, "0.00000", NumericalUtilities.FormatNumberWithDecimals(CultureInfo.CurrentCulture, tailCalculationResult.UpperTail.Value));
                        tailsMatrix[offset + 4][actualIndex] = new StaticValueCell(tailCalculationResult.UpperExpectation, "0.00000", NumericalUtilities.FormatNumberWithDecimals(CultureInfo.CurrentCulture, tailCalculationResult.UpperExpectation.Value));
                    }
                }
            }
            reportRows.Add(MakeReportRow(totalColumns, nextReportRow));
            if (startOfTable)
            {
                reportRows.Add(MakeReportRow(totalColumns, countCells));
                reportRows.Add(MakeReportRow(totalColumns, meanCells));
                reportRows.Add(MakeReportRow(totalColumns, medianCells));
                reportRows.Add(MakeReportRow(totalColumns, varCells));
                reportRows.Add(MakeReportRow(totalColumns, skewCells));
                reportRows.Add(MakeReportRow(totalColumns, kurtCells));
                reportRows.Add(MakeReportRow(totalColumns, new StaticTextCell("Percentile", null, ReportCellStyle.TableGroupHeading) { SpanSubsequentCells = true }));
                foreach (var cells in percentileCells.Values)
                {
                    reportRows.Add(MakeReportRow(totalColumns, cells));
                }

                if (tailsMatrix != null)
                {
                    foreach (var matrixRow in tailsMatrix)
                    {
                        reportRows.Add(MakeReportRow(totalColumns, matrixRow));
                    }
                }
            }

            return new ReportGridData(totalColumns, reportRows);
        }

        /// <summary>
        /// Holds one report column. The short constructor records only a description, an error
        /// message and the position, leaving the statistics unset and Tails null. The long one
        /// carries every statistic.
        /// </summary>
        private sealed class ReportDataContainer
        {
            public ReportDataContainer(string channelId, string errorMessage, int index)
            {
                Description = channelId;
                ErrorMessage = errorMessage;
                Index = index;
            }

            public ReportDataContainer(string description, ObservationValue count, ObservationValue median, ObservationValue mean, ObservationValue variance, ObservationValue skewness, ObservationValue kurtosis,
                IEnumerable<Pair<string, ObservationValue>> percentiles, TailCalculationResult[] tails, int index)
            {
                Description = description;
                Mean = mean;
                Variance = variance;
                Skewness = skewness;
                Kurtosis = kurtosis;
                Percentiles = percentiles;
                Tails = tails;
                Index = index;
                Median = median;
                Count = count;
            }

            public int Index { get; }

            public TailCalculationResult[] Tails { get; }
            public IEnumerable<Pair<string, ObservationValue>> Percentiles { get; }
            public string ErrorMessage { get; }
            public string Description { get; }
            public ObservationValue Mean { get; }
            public ObservationValue Variance { get; }
            public ObservationValue Skewness { get; }
            public ObservationValue Kurtosis { get; }
            public ObservationValue Median { get; }
            public ObservationValue Count { get; }
        }

        /// <summary>
        /// Sizes the tail rows from the first entry that has tails, at five rows per tail with one
        /// cell per column. It returns null when no entry has tails, and CreateReport then adds no
        /// tail rows.
        /// </summary>
        private static Cell[][] BuildTailsMatrix(int columns, IList<ReportDataContainer> reportData)
        {
            if (reportData.Count == 0)
            {
                return null;
            }

            var firstElement = reportData.FirstOrDefault(a => a.Tails != null);
            if (firstElement == null)
            {
                return null;
            }
            var result = new Cell[firstElement.Tails.Length * 5][];

            for (var i = 0; i < result.Length; i++)
            {
                result[i] = new Cell[columns];
            }
            return result;
        }

        /// <summary>
        /// Holds a tail's two cut values and the running count and sum of values beyond each cut.
        /// The expectation is the sum divided by the count.
        /// </summary>
        private sealed class TailCalculationResult
        {
            private int m_lowerCount;
            private int m_upperCount;

            private ObservationValue m_lowerSum = new ObservationValue(0);
            private ObservationValue m_upperSum = new ObservationValue(0);

            public TailCalculationResult(int percentile, ObservationValue lowerTail, ObservationValue upperTail)
            {
                Percentile = percentile;
                UpperTail = upperTail;
                LowerTail = lowerTail;
            }

            public ObservationValue UpperTail { get; }
            public ObservationValue LowerTail { get; }
            public ObservationValue UpperExpectation => m_upperSum / new ObservationValue(m_upperCount);
            public ObservationValue LowerExpectation => m_lowerSum / new ObservationValue(m_lowerCount);
            public int Percentile { get; }

            public void AddLower(ObservationValue value)
            {
                m_lowerCount++;
                m_lowerSum += value;
            }

            public void AddUpper(ObservationValue value)
            {
                m_upperCount++;
                m_upperSum += value;
            }
        }

        /// <summary>
        /// Writes the same message on each of the channel's three output channels that has a
        /// non-empty id and is found in the result.
        /// </summary>
        private static void SetErrorMessages(HistogramChannelProperties channelProperties, CalculationResult result, string errorMessage)
        {
            if (!string.IsNullOrEmpty(channelProperties.OutputChannelIdYAxis))
            {
                var histogramChannelResult = result.OrdinalSeries.FindChannelCalculationResult(channelProperties .OutputChannelIdYAxis);
                if (histogramChannelResult != null)
                {
                    histogramChannelResult.ErrorMessage = errorMessage;
                }
            }

            if (!string.IsNullOrEmpty(channelProperties.OutputChannelIdXAxis))
            {
                var channelResult = result.OrdinalSeries.FindChannelCalculationResult(channelProperties.OutputChannelIdXAxis);
                if (channelResult != null)
                {
                    channelResult.ErrorMessage = errorMessage;
                }
            }

            if (!string.IsNullOrEmpty(channelProperties.NormalDistributionOutputChannelId))
            {
                var normalOfHisResultChannel = result.OrdinalSeries.FindChannelCalculationResult(channelProperties.NormalDistributionOutputChannelId);
                if (normalOfHisResultChannel != null)
                {
                    normalOfHisResultChannel.ErrorMessage = errorMessage;
                }
            }
        }

        /// <summary>
        /// Pads a row with empty cells up to the column count and throws when given more cells than
        /// columns. Example: 4 columns and one spanning title cell give the title plus three empty
        /// cells. Full-width arrays are passed unchanged.
        /// </summary>
        private static ReportRow MakeReportRow(int columns, params Cell[] cells)
        {
            if (columns - cells.Length < 0)
            {
                throw new ArgumentException("You can't have more cells than columns!");
            }

            var rowCells = new List<IReportCell>(cells);
            var nrRequiredEmptyCells = columns - cells.Length;
            for (int i = 0; i < nrRequiredEmptyCells; i++)
            {
                rowCells.Add(StaticTextCell.Empty);
            }

            return new ReportRow(rowCells);
        }
    }
}
