/*
 * Builds histograms, fitted normal curves and a statistics report for each input series, in two
 * phases. DoAnnounce runs first: it clears the result and creates empty output channels with
 * display metadata for each channel whose method is not None. It also groups list-member outputs
 * into output lists and leaves an OutputData object in result.InternalSettings with DoCalculate
 * set. DoCalculate needs that object: it computes statistics and histograms for all input channels
 * in parallel, fills the announced channels with series on a shared calendar, writes error
 * messages onto failed ones and builds the report grid. Both phases append list item keys to
 * output ids through UpdateOutputChannelIds, so they address the same channels.
 */
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses.Histogram;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Analyses.Report;
using ZallaRen.Analytics.Analyses.Report;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Extensions;
using ZallaRen.Common.Logging;
using ZallaRen.Common.Numerics;
using ZallaRen.Utilities.Async;
using ZallaRen.DataSeries;
using ZallaRen.Collections;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using ZallaRen.UsageStatistics;
using ZallaRen.Analytics.Document;

namespace ZallaRen.Analytics.Analyses.Histogram
{
    /// <summary>
    /// Instance fields hold only the converter and logger; the state of one run lives in the
    /// OutputData stored on the CalculationResult between the two phases.
    /// </summary>
    public class HistogramAnalysis : IAnalysis
    {
        /// <summary>
        /// Shared by every instance; limits the per-channel Parallel.ForEach in DoCalculate to one
        /// worker per logical processor.
        /// </summary>
        private static readonly ParallelOptions ProcessorCountParallelism = new ParallelOptions
        {
            MaxDegreeOfParallelism = Environment.ProcessorCount
        };

        private readonly ILogger m_logger;
        private readonly IConverter m_converter;
        /// <summary>
        /// Each construction increments the histogram usage counter once, so the count follows
        /// created instances, not calculations.
        /// </summary>
        public HistogramAnalysis(IConverter converter, ILogger logger, IUsageCounter usageCounter)
        {
            usageCounter.Increment("Framework.Analysis.Histogram");
            m_converter = converter;
            m_logger = logger;
        }

        public IAnalysisInformation AnalysisInformation => HistogramAnalysisInformation;
        /// <summary>
        /// One static instance, returned through AnalysisInformation by every analysis object.
        /// </summary>
        public static HistogramAnalysisInformation HistogramAnalysisInformation { get; } = new HistogramAnalysisInformation();

        /// <summary>
        /// False because announcement needs only channel ids, properties and metadata; DoAnnounce
        /// never reads observations.
        /// </summary>
        public bool NeedDataForAnnouncement => false;

        /// <summary>
        /// Per-run state handed from DoAnnounce to DoCalculate through result.InternalSettings;
        /// DoCalculate ignores any other object found there.
        /// </summary>
        private sealed class OutputData : IHistogramAnalysisOutputData
        {
            /// <summary>
            /// Written from the parallel loop in DoCalculate with mean, deviation and bin width per
            /// input channel id.
            /// </summary>
            private readonly ConcurrentDictionary<string, IHistogramChannelOutputData> m_channelData = new ConcurrentDictionary<string, IHistogramChannelOutputData>();

            /// <summary>
            /// Outer key is an input list id; the inner map goes from a member channel id to the id
            /// of that channel's list item key, and UpdateOutputChannelIds reads it.
            /// </summary>
            public Dictionary<string, Dictionary<string, string>> ListToListChannelKey { get; } = new Dictionary<string, Dictionary<string, string>>();

            /// <summary>
            /// Set true by DoAnnounce and cleared at the end of a completed DoCalculate, so a
            /// second DoCalculate without a new announcement returns at once.
            /// </summary>
            public bool DoCalculate { get; set; }

            /// <summary>
            /// Succeeds only for channels that reached the setting registration in DoCalculate,
            /// that is, channels that have a series.
            /// </summary>
            public bool TryGetOutputData(string channelId, out IHistogramChannelOutputData data)
            {
                return m_channelData.TryGetValue(channelId, out data);
            }

            /// <summary>
            /// The latest entry replaces any earlier one, so a repeated channel id takes its
            /// newest setting.
            /// </summary>
            public void Add(string channelId, IHistogramChannelOutputData data)
            {
                m_channelData[channelId] = data;
            }
        }

        /// <summary>
        /// Makes output ids unique per list member by appending the member's item key id to each
        /// configured output id; with X-axis id "hx" and key id "k2" the id becomes "hxk2". The
        /// lookup throws KeyNotFoundException if DoAnnounce did not record the channel's list or
        /// id. The properties object is changed in place, and both callers run this once, right
        /// after loading the properties.
        /// </summary>
        private static void UpdateOutputChannelIds(
            OutputData internalSettings,
            ChannelCalculationResult channel,
            HistogramChannelProperties channelProperties)
        {
            if (channel.ListId == null)
            {
                return;
            }

            string key = internalSettings.ListToListChannelKey[channel.ListId][channel.Id];
            // Null ids stay null, so an output that is not configured does not turn into a bare
            // key id.
            if (channelProperties.OutputChannelIdXAxis != null)
            {
                channelProperties.OutputChannelIdXAxis += key;
            }
            if (channelProperties.OutputChannelIdYAxis != null)
            {
                channelProperties.OutputChannelIdYAxis += key;
            }
            if (channelProperties.NormalDistributionOutputChannelId != null)
            {
                channelProperties.NormalDistributionOutputChannelId += key;
            }
        }

        /// <summary>
        /// Announce phase. Returns true at once when nothing changed and false when cancellation is
        /// seen in the channel loop. Otherwise it returns true after rebuilding all channels. It
        /// throws ArgumentOutOfRangeException for an unknown method.
        /// </summary>
        public Task<bool> DoAnnounce(
            ICalculationCoordinator coordinator,
            object taskId,
            AnalysisProperties analysisProperties,
            CalculationResult inputData,
            CalculationResult result)
        {
            // When the helper reports no change, the channels and InternalSettings from the
            // earlier announcement stay as they are.
            if (!AnalysisHelper.HasSomethingChanged(analysisProperties, inputData, result))
            {
                return TaskUtilities.CompletedTrue;
            }

            // The result is wiped before anything is stored, so channels from an earlier
            // announcement never mix with the new ones.
            result.ClearAll();
            result.InitiateForNewData(analysisProperties, inputData.VariableLookup);

            var internalSettings = new OutputData
            {
                DoCalculate = true
            };

            // Set before the channel loop; DoCalculate finds the object here and skips all work
            // when it is missing.
            result.InternalSettings = internalSettings;

            // store the lists data
            AnalysisHelper.StoreListsAsInternalSettings<HistogramChannelProperties>(m_converter, inputData, analysisProperties, result, _ => true);

            // Channel ids and list items are paired by position through Zip, which stops at the
            // shorter sequence. ToDictionary throws if one list repeats a channel id, and Add
            // throws if two lists share an id.
            foreach (var list in inputData.Lists.ListChannelCalculationResults)
            {
                internalSettings.ListToListChannelKey.Add(
                    list.Id,
                    list.ChannelIds
                        .Zip(list.ListMeta.Items.Select(i => i.KeyValue.GetId()), (id, kv) => (id, kv))
                        .ToDictionary(v => v.id, v => v.kv)
                );
            }

            // Settings for the whole analysis; only OutputLists and OutputUnit are read in this
            // phase.
            HistogramProperties commonProperties = new HistogramProperties();
            analysisProperties.LoadRecord(commonProperties, m_converter);

            // Passed as calendar graph hints: Bar for the y channel and NotUsed for the x channel,
            // while the normal curve uses Line.
            var graphGroupTypeForScatter = GraphGroupTypeHelper.GraphGroupTypeToString(GraphGroupType.Bar);
            var graphGroupTypeForCalendar = GraphGroupTypeHelper.GraphGroupTypeToString(GraphGroupType.NotUsed);

            foreach (ChannelCalculationResult channel in inputData.AllChannelCalculationResults)
            {
                // With OutputLists on and the channel in a list, an output's list id is the input
                // list id plus a three-character suffix, "bin", "his" or "std". The grouping loop
                // below strips exactly three characters to find the source list again; list "L1"
                // gives "L1his" and back "L1".
                string ListIfInList(string suffix) => commonProperties.OutputLists && channel.ListId != null ? channel.ListId + suffix : null;

                // Cancellation returns false with the result only partly announced; the
                // InternalSettings set above still has DoCalculate true.
                if (coordinator.CancellationPending)
                {
                    return TaskUtilities.CompletedFalse;
                }

                // UpdateOutputChannelIds must run right after loading, so every id used below
                // already carries the list key.
                HistogramChannelProperties channelProperties =
                    AnalysisHelper.LoadChannelPropertiesAndStoreSettings<HistogramChannelProperties>(m_converter, result, analysisProperties, channel);

                UpdateOutputChannelIds(internalSettings, channel, channelProperties);

                // The label becomes part of the analyses description text; NormalKernel gives an
                // empty label, which ConcatAnalysis drops. None skips the channel, so it gets no
                // output channels.
                string analysisType;
                switch (channelProperties.Method)
                {
                    case HistogramChannelCalculationMethod.Uniform:
                        analysisType = "cumu.";
                        break;
                    case HistogramChannelCalculationMethod.UniformKernel:
                        analysisType = "uniform";
                        break;
                    case HistogramChannelCalculationMethod.NormalKernel:
                        analysisType = string.Empty;
                        break;
                    case HistogramChannelCalculationMethod.Empirical:
                        analysisType = "cumu. emp.";
                        break;
                    case HistogramChannelCalculationMethod.None:
                        continue;
                    default:
                        throw new ArgumentOutOfRangeException(nameof(inputData), channelProperties.Method, "Unknown histogram method");
                }

                var metaAttributes = channel.MetaAttributes;

                // Any type other than None makes the x channel join both scatter groups and
                // enables the normal-curve output.
                bool hasNormalDistribution = channelProperties.NormalDistributionType != HistogramNormalDistributionType.None;

                var outputChannelIdXAxis = channelProperties.OutputChannelIdXAxis;
                var outputChannelIdYAxis = channelProperties.OutputChannelIdYAxis;

                // With x id "hx" and analysis id "7", the groups are "hx7" and "hx7n". The x
                // channel gets "hx7|hx7n" when a normal curve is shown, the y channel "hx7" and
                // the normal curve "hx7n", so the bins pair with both series.
                var scatterHintGroup1 = outputChannelIdXAxis + analysisProperties.Id;
                var scatterHintGroup2 = scatterHintGroup1 + "n";
                var scatterHintGroup = hasNormalDistribution ? scatterHintGroup1 + "|" + scatterHintGroup2 : scatterHintGroup1;

                // A null unit makes CreateChannelMeta hide the display unit for relative output
                // instead of labelling it "Count".
                string unit = commonProperties.OutputUnit == HistogramOutputUnit.Relative ? null : "Count";

                // An input error message takes precedence and is copied onto every output channel;
                // the descriptive attribute is read only when there is none. With null
                // MetaAttributes the call is skipped and channelDescription stays empty.
                var analysesDescription = channel.ErrorMessage;
                var channelDescription = String.Empty;
                if (string.IsNullOrEmpty(analysesDescription))
                {
                    channel.MetaAttributes?.TryGetFirstValue("AnalysesDescription", out channelDescription);
                }

                // For the x channel, the suffix "histogram, normal", type "uniform", "bin" and a
                // description "D" join as "histogram, normal, uniform, bin, D". Scatter sort order
                // 0 puts the bins before the y and normal series, which use order 1.
                if (!String.IsNullOrEmpty(outputChannelIdXAxis))
                {
                    var suffix = hasNormalDistribution ? "histogram, normal" : "histogram";
                    var meta = CreateChannelMeta(ConcatAnalysis(suffix, analysisType, "bin", channelDescription), "num", graphGroupTypeForCalendar, scatterHintGroup, 0, metaAttributes);
                    var xChannel = new ChannelCalculationResult(outputChannelIdXAxis, outputChannelIdXAxis, channel.Description, meta, true, ListIfInList("bin"));
                    // The error message is set after storing, on the same instance, so the stored
                    // channel carries it.
                    result.OrdinalSeries.StoreChannelCalculationResult(xChannel);
                    if (!String.IsNullOrEmpty(analysesDescription))
                    {
                        xChannel.ErrorMessage = analysesDescription;
                    }
                }

                if (!String.IsNullOrEmpty(outputChannelIdYAxis))
                {
                    var meta = CreateChannelMeta(ConcatAnalysis("histogram", analysisType, channelDescription), unit, graphGroupTypeForScatter, scatterHintGroup1, 1, metaAttributes);
                    var yChannel = new ChannelCalculationResult(outputChannelIdYAxis, outputChannelIdYAxis, channel.Description, meta, true, ListIfInList("his"));
                    result.OrdinalSeries.StoreChannelCalculationResult(yChannel);
                    if (!String.IsNullOrEmpty(analysesDescription))
                    {
                        yChannel.ErrorMessage = analysesDescription;
                    }
                }

                // The curve channel needs both a normal distribution type and a configured output
                // id.
                if (hasNormalDistribution)
                {
                    var channelId = channelProperties.NormalDistributionOutputChannelId;
                    if (!String.IsNullOrEmpty(channelId))
                    {
                        var meta = CreateChannelMeta(ConcatAnalysis("normal", analysisType, channelDescription), unit, GraphGroupTypeHelper.GraphGroupTypeToString(GraphGroupType.Line), scatterHintGroup2, 1, metaAttributes);
                        var nd = new ChannelCalculationResult(channelId, channelId, channel.Description, meta, true, ListIfInList("std"));
                        if (!string.IsNullOrEmpty(analysesDescription))
                        {
                            nd.ErrorMessage = analysesDescription;
                        }

                        result.OrdinalSeries.StoreChannelCalculationResult(nd);
                    }
                }
            }

            // list
            foreach (var gr in result.OrdinalSeries.ChannelCalculationResults.Where(c => c.ListId != null).GroupBy(c => c.ListId))
            {
                // Each group gathers the announced output channels that share one output list id;
                // only list members with OutputLists on have such an id.
                var list = inputData.Lists; // list of input lists
                var srcList = list.ListFromListId(gr.Key.Substring(0, gr.Key.Length - 3)); // input list based on key, histogram list = key + 3-character suffix

                // When the source list has an attribute key, each output channel's metadata gets
                // that key's values from the source item at the same position. Zip pairs them and
                // stops at the shorter side. Without a key, only the channels' own attributes are
                // used.
                var key = new ListKeyValue(srcList.ListMeta.AttributeKey);
                ListMetadata metas = srcList.ListMeta.AttributeKey == null ?
                    new ListMetadata(srcList.ListMeta.Family, gr.Select(c => c.MetaAttributes)) :
                    new ListMetadata(
                    srcList.ListMeta.Family, srcList.ListMeta.AttributeKey,
                    srcList.ListMeta.Items.Zip(gr, (l, g) => new ListChannelMetadata(
                        key,
                        new MetaAttributeCollection(g.MetaAttributes) { { srcList.ListMeta.AttributeKey, l.KeyValue.Value.ToList() } }.MakeImmutable(),
                        g.MetaAttributes)));

                // One output list per group, named by the suffixed id and described like its
                // source list, holding the group's channel ids in stored order.
                result.Lists.StoreListChannelCalculationResult(
                    new ListChannelCalculationResult(
                        gr.Key,
                        srcList.Description,
                        true,
                        gr.Select(c => c.Id).ToList(),
                        metas));
            }

            // only set report version to histogram specific if any data is part of outputlist
            if (result.Lists.ListChannelCalculationResults.Any())
            {
                result.RequiredVersion = DocumentUpgrade.HistogramOutputListsVersion;
            }

            return TaskUtilities.CompletedTrue;
        }

        /// <summary>
        /// Skips empty parts, so NormalKernel (empty type) or missing descriptions leave no stray commas.
        /// </summary>
        private static string ConcatAnalysis(params string[] values)
        {
            // The call ("histogram", "", "D") yields "histogram, D"; input that is entirely empty
            // yields an empty string.
            return string.Join(", ", values.Where(v => !string.IsNullOrEmpty(v)));
        }

        /// <summary>
        /// Starts from the parent's attributes and adds frequency None, the analyses description,
        /// the graph hints that are not empty and the scatter sort order. It then makes the
        /// collection read-only before returning it.
        /// </summary>
        private static MetaAttributeCollection CreateChannelMeta(string analysesDescription, string unit, string calendarGraphType, string scatterGraphGroup, int scatterGraphOrder, MetaAttributeCollection parentMetaAttributes)
        {
            var result = new MetaAttributeCollection(parentMetaAttributes)
            {
                { WellKnownAttributeNames.SeriesFrequency, WellKnownAttributeNames.FrequencyToString(SeriesCalendarFrequency.None) },
                { WellKnownAttributeNames.SeriesAnalysesDescription, analysesDescription },
            };

            if (!string.IsNullOrEmpty(calendarGraphType))
            {
                result.Add(WellKnownAttributeNames.CalendarGraphHintType, calendarGraphType);
            }

            if (!string.IsNullOrEmpty(scatterGraphGroup))
            {
                result.Add(WellKnownAttributeNames.ScatterGraphHintGroup, scatterGraphGroup);
            }
            result.Add(WellKnownAttributeNames.ScatterGraphHintSortOrder, scatterGraphOrder);

            // Null is passed for relative output; the display unit is then hidden instead of set
            // to a value.
            if (unit == null)
            {
                result.Hide(WellKnownAttributeNames.SeriesDisplayUnit);
            }
            else
            {
                result.Add(WellKnownAttributeNames.SeriesDisplayUnit, unit);
            }

            result.MakeReadOnly();
            return result;
        }

        /// <summary>
        /// Calculate phase. Returns true without work unless DoAnnounce left an OutputData with
        /// DoCalculate set. It returns false if cancellation stopped the parallel loop, with no
        /// series set. Otherwise it returns true after filling channels and the report.
        /// </summary>
        public Task<bool> DoCalculate(
            ICalculationCoordinator coordinator,
            object taskId,
            AnalysisProperties analysisProperties,
            CalculationResult inputData,
            CalculationResult result)
        {
            object internalSettings = result.InternalSettings;

            if (!(internalSettings is OutputData histogramAnalysisSettings) || histogramAnalysisSettings.DoCalculate == false)
            {
                return TaskUtilities.CompletedTrue;
            }

            // Only OutputUnit is read here, and it goes to the bin calculator.
            HistogramProperties commonProperties = new HistogramProperties();
            analysisProperties.LoadRecord(commonProperties, m_converter);

            // Guards the three lists and OutputData.Add, which the parallel body writes from many
            // threads; List<T> does not support concurrent writes.
            object locker = new object();

            // reportData gets one entry per reported channel, whether it worked or failed. results
            // and errors pair each channel's properties with its histogram or with an error-only
            // HistogramResult.
            var reportData = new List<ReportDataContainer>();
            var results = new List<Collections.Pair<HistogramChannelProperties, HistogramResult>>();
            var errors = new List<Collections.Pair<HistogramChannelProperties, HistogramResult>>();

            // The loop's long index is the channel's position in AllChannelCalculationResults. It
            // is kept as Index so the report can be put back in input order after threads finish
            // in any order.
            ParallelLoopResult parallelLoopResult = Parallel.ForEach(inputData.AllChannelCalculationResults, ProcessorCountParallelism, (channel, loopState, index) =>
            {
                // loopState.Stop prevents new iterations; IsCompleted is then false and the method
                // returns false after the loop.
                if (coordinator.CancellationPending)
                {
                    loopState.Stop();
                    return;
                }

                var index32 = (int) index;

                // Report column title: the channel description followed by its list's description,
                // if any.
                string description = channel.Description.JoinNotEmptyWithComma(inputData.Lists.ListFromListId(channel.ListId)?.Description);
                Series series = channel.Series;
                HistogramChannelProperties channelProperties = AnalysisHelper.LoadChannelProperties<HistogramChannelProperties>(m_converter, result, analysisProperties, channel);

                UpdateOutputChannelIds(histogramAnalysisSettings, channel, channelProperties);

                // A channel without a series counts as an error only when its method is not None;
                // None channels are dropped silently here and in every later check.
                if (series == null)
                {
                    if (channelProperties.Method != HistogramChannelCalculationMethod.None)
                    {
                        lock (locker)
                        {
                            errors.Add(Collections.Pair.Create(channelProperties, new HistogramResult(channel.ErrorMessage)));
                            reportData.Add(new ReportDataContainer(description, channel.ErrorMessage, index32));
                        }
                    }

                    return;
                }

                // Registered before any validation, so channels that fail later, and None
                // channels, still expose a setting. Values the body never reaches keep the
                // defaults: mean 0, deviation 0, width 1.
                var setting = new ChannelSetting();
                lock (locker)
                {
                    histogramAnalysisSettings.Add(channel.Id, setting);
                }

                SeriesCalendar calendar = series.Calendar;
                ObservationValueCollection vector = series.Observations;

                int startIndex;
                int endIndex;

                try
                {
                    // Clamps the configured range to the observations present. Observations from
                    // index 10 with 5 values (last 14) and range indices 12 to 20 give start 12,
                    // end 14 and count 3. An ArgumentException from resolving the range becomes
                    // the channel's error.
                    startIndex = Math.Max(channelProperties.StartRange.GetCalendarIndex(calendar), vector.StartIndex);
                    endIndex = Math.Min(channelProperties.EndRange.GetCalendarIndex(calendar, true),
                        vector.StartIndex + vector.Count - 1);
                }
                catch (ArgumentException e)
                {
                    if (channelProperties.Method != HistogramChannelCalculationMethod.None)
                    {
                        lock (locker)
                        {
                            errors.Add(Collections.Pair.Create(channelProperties, new HistogramResult(e.Message)));
                            reportData.Add(new ReportDataContainer(description, e.Message, index32));
                        }
                    }

                    return;
                }

                // A negative count means the range ends before it starts; 0 means start is exactly
                // one past end. Both return before any statistic is computed.
                var count = endIndex - startIndex + 1;
                if (count < 0)
                {
                    if (channelProperties.Method != HistogramChannelCalculationMethod.None)
                    {
                        lock (locker)
                        {
                            errors.Add(Collections.Pair.Create(channelProperties, new HistogramResult("Start range must be after end range")));
                            reportData.Add(new ReportDataContainer(description, "Start range must be after end range", index32));
                        }
                    }

                    return;
                }

                if (count == 0)
                {
                    if (channelProperties.Method != HistogramChannelCalculationMethod.None)
                    {
                        lock (locker)
                        {
                            errors.Add(Collections.Pair.Create(channelProperties, new HistogramResult("Not enough observations to create histogram")));
                            reportData.Add(new ReportDataContainer(description, "Not enough observations to create histogram", index32));
                        }
                    }

                    return;
                }

                // Counted apart from count because the window can hold observations that are not
                // valid; a zero result is reported further down.
                ObservationValue observationCount = FormulaFunctions.CountValid(vector, startIndex, count);

                if (coordinator.CancellationPending)
                {
                    loopState.Stop();
                    return;
                }

                // Computed before the zero-valid check, so a window with no valid values still
                // stores a deviation and a mean in the setting.
                setting.StandardDeviation = FormulaFunctions.StdDev(vector, startIndex, count);

                if (coordinator.CancellationPending)
                {
                    loopState.Stop();
                    return;
                }

                // Holds the window as it is, invalid values included, for the bin calculator.
                var values = new ObservationValue[count];

                // The fast path copies from contiguous storage. The slice offset turns the
                // calendar index into a storage position: storage starting at index 10 with
                // startIndex 12 slices from offset 2.
                if (vector.TryGetSpan(out var span))
                {
                    span.Slice(startIndex - vector.StartIndex, count).CopyTo(values);
                }
                else
                {
                    // generic fallback
                    for (int i = 0; i < values.Length; ++i)
                    {
                        values[i] = vector[startIndex + i];
                    }
                }

                setting.Mean = FormulaFunctions.Mean(vector, startIndex, count);

                if (coordinator.CancellationPending)
                {
                    loopState.Stop();
                    return;
                }

                if (observationCount.ValueAsInteger == 0)
                {
                    if (channelProperties.Method != HistogramChannelCalculationMethod.None)
                    {
                        lock (locker)
                        {
                            errors.Add(Collections.Pair.Create(channelProperties, new HistogramResult("Not enough valid observations to create histogram")));
                            reportData.Add(new ReportDataContainer(description, "Not enough valid observations to create histogram", index32));
                        }
                    }

                    return;
                }

                // The automatic width is stored even when the channel uses a fixed width.
                setting.BinWidth = HistogramCalculationHelper.CalculateAutomaticBinSize(setting.StandardDeviation, observationCount);

                // A fixed width comes from the channel properties; a zero or negative width from
                // either source is rejected below.
                var actualBinSize = channelProperties.IsAutoBinSize ? setting.BinWidth : new ObservationValue(channelProperties.BinWidth);

                if (m_logger.IsDebugEnabled)
                {
                    m_logger.LogDebug($"Evaluated stdDev={setting.StandardDeviation} count={observationCount} mean={setting.Mean} width={setting.BinWidth}");
                }

                // Checked after the automatic width is stored, so a fixed width of 0 still leaves
                // the automatic value in OutputData.
                if (actualBinSize.Value <= 0.0)
                {
                    if (channelProperties.Method != HistogramChannelCalculationMethod.None)
                    {
                        lock (locker)
                        {
                            errors.Add(Collections.Pair.Create(channelProperties, new HistogramResult("Bin width must be greater than 0")));
                            reportData.Add(new ReportDataContainer(description, "Bin width must be greater than 0", index32));
                        }
                    }

                    return;
                }

                // None channels stop only here, after their setting is filled, so they get
                // statistics in OutputData but no histogram, report entry or error.
                if (channelProperties.Method == HistogramChannelCalculationMethod.None)
                {
                    return;
                }

                // Both stay Missing for type None. Automatic and Manual set them and then jump
                // with goto case None to the shared calculation.
                ObservationValue mean = ObservationValue.Missing;
                ObservationValue stdDev = ObservationValue.Missing;
                switch (channelProperties.NormalDistributionType)
                {
                    case HistogramNormalDistributionType.Automatic:
                        mean = setting.Mean;
                        stdDev = setting.StandardDeviation;
                        goto case HistogramNormalDistributionType.None;
                    case HistogramNormalDistributionType.Manual:
                        // A NaN in the manual properties falls back to the computed statistic, so
                        // only the mean or only the deviation can be fixed by hand.
                        mean = double.IsNaN(channelProperties.Mean) ? setting.Mean : new ObservationValue(channelProperties.Mean);
                        stdDev = double.IsNaN(channelProperties.StdDev) ? setting.StandardDeviation : new ObservationValue(channelProperties.StdDev);
                        goto case HistogramNormalDistributionType.None;
                    case HistogramNormalDistributionType.None:
                        // Should never thrown an exception here, because validated in properties
                        try
                        {
                            var binCalculator = HistogramCalculationHelper.GetHistogramCalculator(values, actualBinSize, channelProperties.Method, commonProperties.OutputUnit);
                            var histogram = binCalculator.CreateHistogram(mean, stdDev, observationCount);
                            histogram.PrimaryName = series.PrimaryName;

                            // The calculator's sorted values feed percentiles and tails, so both
                            // are taken from the same window as the histogram.
                            var sortedValues = binCalculator.SortedValues;
                            IEnumerable<Collections.Pair<string, ObservationValue>> percentiles = CalculatePercentiles(sortedValues);

                            // Tails at 1 % and 5 %; in the report each tail takes five rows.
                            var tails = CalculateTails(sortedValues, 1, 5);
                            // Variance, median, skewness and kurtosis are computed on the window
                            // of the vector, not on the sorted array.
                            ObservationValue variance = FormulaFunctions.Variance(vector, startIndex, count);

                            // break leaves the switch and with it the loop body, adding no report
                            // data or result; the loop then ends as not completed.
                            if (coordinator.CancellationPending)
                            {
                                loopState.Stop();
                                break;
                            }
                            ObservationValue validCount = FormulaFunctions.CountValid(vector, startIndex, count);

                            if (coordinator.CancellationPending)
                            {
                                loopState.Stop();
                                break;
                            }
                            ObservationValue median = FormulaFunctions.Median(vector, startIndex, count);

                            if (coordinator.CancellationPending)
                            {
                                loopState.Stop();
                                break;
                            }
                            ObservationValue skewness = FormulaFunctions.Skewness(null, vector, startIndex, count);

                            if (coordinator.CancellationPending)
                            {
                                loopState.Stop();
                                break;
                            }
                            ObservationValue kurtosis = FormulaFunctions.Kurtosis(null, vector, startIndex, count);

                            if (coordinator.CancellationPending)
                            {
                                loopState.Stop();
                                break;
                            }

                            // Added before the HasError check, so a channel whose histogram
                            // reports an error still gets a statistics column.
                            lock (locker)
                            {
                                reportData.Add(
                                    new ReportDataContainer(description,
                                        validCount,
                                        median,
                                        setting.Mean,
                                        variance,
                                        skewness,
                                        kurtosis,
                                        percentiles,
                                        tails,
                                        index32)
                                );
                            }

                            // A histogram reporting an error goes to errors with its own message;
                            // SetErrorMessages later writes it onto the output channels.
                            if (histogram.HasError)
                            {
                                lock (locker)
                                {
                                    errors.Add(Collections.Pair.Create(channelProperties, histogram));
                                }
                            }
                            else
                            {
                                lock (locker)
                                {
                                    results.Add(Collections.Pair.Create(channelProperties, histogram));
                                }
                            }
                        }
                        catch (ArgumentException e)
                        {
                            // Unlike the earlier failures, this one adds no report entry, so such
                            // a channel has no report column.
                            m_logger.LogError(e, "Exception while calculating histogram.");
                            lock (locker)
                            {
                                errors.Add(Collections.Pair.Create(channelProperties, new HistogramResult(e.Message)));
                            }
                        }

                        break;
                    default:
                        // Reached only for a value outside the three handled types; the exception
                        // leaves Parallel.ForEach wrapped in an AggregateException.
                        throw new ArgumentException("Unknown normal distribution type: " +
                                                    channelProperties.NormalDistributionType);
                }
            });

            // After cancellation no report or series is written, and DoCalculate stays true for a
            // later run.
            if (!parallelLoopResult.IsCompleted)
            {
                return TaskUtilities.CompletedFalse;
            }

            // Sorting by Index puts the report columns in input channel order, whichever thread
            // finished first.
            result.ReportGridData = CreateReport(reportData.OrderBy(report => report.Index).ToList());

            // Errors are written after the loop, on the calling thread, onto every output channel
            // the failed channel announced.
            foreach (var error in errors)
            {
                HistogramResult histogram = error.Second;
                SetErrorMessages(error.First, result, histogram.ErrorMessage);
            }

            // With no successful histogram the method returns here, before DoCalculate is cleared.
            if (results.Count == 0)
            {
                return TaskUtilities.CompletedTrue;
            }

            // One calendar, built from 0 and the length of the longest ValuesX, is shared by every
            // output series.
            var maxSize = results.Max(a => a.Second.ValuesX.Length);
            var commonCalendar = new SeriesCalendar(0, maxSize);

            foreach (var channelCalculationResult in results)
            {
                HistogramChannelProperties property = channelCalculationResult.First;
                HistogramResult histogram = channelCalculationResult.Second;

                ObservationValue[] valuesX = histogram.ValuesX;
                ObservationValue[] valuesY = histogram.ValuesY;
                ObservationValue[] normalDistribution = histogram.NormalDistribution;
                ValueLabels labels = histogram.Labels;

                var primaryName = histogram.PrimaryName;

                ChannelCalculationResult channelYAxis = null;
                if (!string.IsNullOrEmpty(property.OutputChannelIdYAxis))
                {
                    channelYAxis = result.OrdinalSeries.FindChannelCalculationResult(property.OutputChannelIdYAxis);
                }
                // A channel that already carries an error, such as an input error copied in
                // DoAnnounce, gets no series.
                if (channelYAxis != null && string.IsNullOrEmpty(channelYAxis.ErrorMessage))
                {
                    // Series names come from the histogram's primary name with "_hist_y",
                    // "_hist_x" or "_hist_nd" appended; all three use the same labels.
                    channelYAxis.Series = new Series(primaryName + "_hist_y", null, new ObservationValueCollection(valuesY), commonCalendar,
                        channelYAxis.MetaAttributes, labels);
                }

                ChannelCalculationResult channelXAxis = null;
                if (!string.IsNullOrEmpty(property.OutputChannelIdXAxis))
                {
                    channelXAxis = result.OrdinalSeries.FindChannelCalculationResult(property.OutputChannelIdXAxis);
                }
                if (channelXAxis != null && string.IsNullOrEmpty(channelXAxis.ErrorMessage))
                {
                    channelXAxis.Series = new Series(primaryName + "_hist_x", null, new ObservationValueCollection(valuesX),
                        commonCalendar, channelXAxis.MetaAttributes, labels);
                }

                var normalDistChannelId = property.NormalDistributionOutputChannelId;
                if (!string.IsNullOrEmpty(normalDistChannelId))
                {
                    ChannelCalculationResult channelNormalDist = null;
                    if (!string.IsNullOrEmpty(normalDistChannelId))
                    {
                        channelNormalDist = result.OrdinalSeries.FindChannelCalculationResult(normalDistChannelId);
                    }
                    if (channelNormalDist != null && string.IsNullOrEmpty(channelNormalDist.ErrorMessage))
                    {
                        // A missing normal curve becomes an error on its channel instead of an
                        // empty series.
                        if (normalDistribution == null)
                        {
                            channelNormalDist.ErrorMessage = "Too few observations";
                        }
                        else
                        {
                            channelNormalDist.Series = new Series(primaryName + "_hist_nd", null,
                                new ObservationValueCollection(normalDistribution),
                                commonCalendar, channelNormalDist.MetaAttributes, labels);
                        }
                    }
                }
            }

            // Cleared only after all series are set, so a later DoCalculate without a new
            // announcement returns at once.
            histogramAnalysisSettings.DoCalculate = false;
            return TaskUtilities.CompletedTrue;
        }

        /// <summary>
        /// Nine deciles, 10 % to 90 %. Each is labelled with its percent value in the current
        /// culture plus "%", and valued by PercentileRank on the sorted values.
        /// </summary>
        private static IEnumerable<Collections.Pair<string, ObservationValue>> CalculatePercentiles(
            ObservationValue[] sortedValues)
        {
            var result = new List<Collections.Pair<string, ObservationValue>>(10);
            for (int i = 0; i < 9; i++)
            {
                var percentile = new ObservationValue((i + 1) * 10);
                ObservationValue percentileRank = PercentileRank(sortedValues, percentile);
                result.Add(Collections.Pair.Create(percentile.ToString(CultureInfo.CurrentCulture) + "%", percentileRank));
            }

            return result;
        }

        /// <summary>
        /// Returns one entry per requested percent p, holding the p-th and (100 − p)-th percentiles
        /// and the mean of the values beyond each. For sorted values 1 to 101 and p = 1 and 5, the
        /// lower cutoffs are 2 and 6 and the upper are 100 and 96. The lower means are 1 and 3
        /// (values 1 to 5), the upper 101 and 99 (values 97 to 101).
        /// </summary>
        private static TailCalculationResult[] CalculateTails(ObservationValue[] sortedValues, params int[] percentiles)
        {
            var result = new TailCalculationResult[percentiles.Length];
            for (var index = 0; index < percentiles.Length; index++)
            {
                int percentile = percentiles[index];
                ObservationValue lowerTail = PercentileRank(sortedValues, new ObservationValue(percentile));
                ObservationValue upperTail = PercentileRank(sortedValues, new ObservationValue(100 - percentile));
                result[index] = new TailCalculationResult(percentile, lowerTail, upperTail);
            }

            // Walks upward from the smallest value, adding it to every tail whose cutoff is still
            // above it. Values are sorted, so the first value below no cutoff ends the walk; all
            // later ones are larger.
            for (var i = 0; i < sortedValues.Length; i++)
            {
                ObservationValue value = sortedValues[i];
                bool found = false;
                foreach (TailCalculationResult calculation in result)
                {
                    if (value < calculation.LowerTail)
                    {
                        calculation.AddLower(value);
                        found = true;
                    }
                }

                if (!found)
                {
                    break;
                }
            }

            // Mirror walk from the largest value down, collecting values strictly above each upper
            // cutoff; a value equal to a cutoff belongs to neither tail.
            for (var i = sortedValues.Length - 1; i >= 0; i--)
            {
                ObservationValue value = sortedValues[i];
                bool found = false;
                foreach (TailCalculationResult calculation in result)
                {
                    if (value > calculation.UpperTail)
                    {
                        calculation.AddUpper(value);
                        found = true;
                    }
                }

                if (!found)
                {
                    break;
                }
            }

            return result;
        }

        // Implementation of Microsoft functions PERCENTILE

        private sealed class TailCalculationResult
        {
            /// <summary>
            /// Count and running sum of the values collected on each side; the expectations divide
            /// them on every read.
            /// </summary>
            private int m_lowerCount;

            private ObservationValue m_lowerSum = new ObservationValue(0.0);
            private int m_upperCount;
            private ObservationValue m_upperSum = new ObservationValue(0.0);

            public TailCalculationResult(int percentile, ObservationValue lowerTail, ObservationValue upperTail)
            {
                Percentile = percentile;
                UpperTail = upperTail;
                LowerTail = lowerTail;
            }

            public ObservationValue UpperTail { get; }

            public ObservationValue LowerTail { get; }

            public ObservationValue UpperExpectation
            {
                get
                {
                    return m_upperSum / new ObservationValue(m_upperCount);
                }
            }

            public ObservationValue LowerExpectation
            {
                get
                {
                    return m_lowerSum / new ObservationValue(m_lowerCount);
                }
            }

            public int Percentile { get; }

            public void AddLower(ObservationValue value)
            {
                ++m_lowerCount;
                m_lowerSum += value;
            }

            public void AddUpper(ObservationValue value)
            {
                ++m_upperCount;
                m_upperSum += value;
            }
        }

        /// <summary>
        /// Per-channel data kept in OutputData. Mean and deviation start at 0 and width at 1, and
        /// each keeps that start value if the loop never reaches its assignment.
        /// </summary>
        private sealed class ChannelSetting : IHistogramChannelOutputData
        {
            public ChannelSetting()
            {
                var initValue = new ObservationValue(0);
                Mean = initValue;
                StandardDeviation = initValue;
                BinWidth = new ObservationValue(1);
            }

            public ObservationValue StandardDeviation { get; internal set; }

            public ObservationValue Mean { get; internal set; }

            public ObservationValue BinWidth { get; internal set; }
        }

        /// <summary>
        /// Interpolates linearly between the two neighbouring ranks, counted from 1; callers pass
        /// sorted values. With five values and percentile 10, h = 0.1 × 4 + 1 = 1.4, so the result
        /// is vector[0] + 0.4 × (vector[1] − vector[0]). Percentile 100 gives h = 5 = count and
        /// returns the last value.
        /// </summary>
        private static ObservationValue PercentileRank(ObservationValue[] vector, ObservationValue percentileValue)
        {
            int count = vector.Count();

            // from docs.microsoft.com
            double h = (percentileValue.Value / (double)100) * ((double)count - 1) + 1;
            double hFloor = Math.Truncate(h);
            double hFrac = h - hFloor;

            var hFloorInt = (int) hFloor;
            double result;
            // hFloorInt is 0 only when h is below 1, which needs a negative percentile or an empty
            // array; on an empty array this read throws IndexOutOfRangeException.
            if (hFloorInt == 0)
            {
                result = vector[0].Value;
            }
            else if (hFloorInt == count)
            {
                result = vector[count - 1].Value;
            }
            else
            {
                double low = vector[hFloorInt - 1].Value;
                double heigh = vector[hFloorInt].Value;

                result = low + hFrac * (heigh - low);
            }

            return new ObservationValue(result);
        }

        /// <summary>
        /// Gives each report entry a column after the label column. It writes a spanning title,
        /// then a "Time series" row of descriptions, error-styled for failed entries. Only if some
        /// entry succeeded do rows for count, mean, median, variance, skewness and excess kurtosis
        /// follow, then a spanning "Percentile" title, one row per percentile label and five rows
        /// per tail. Three entries give four columns.
        /// </summary>
        private static ReportGridData CreateReport(IList<ReportDataContainer> reportData)
        {
            int length = reportData.Count;
            int columns = 1 + length; // 1 description + n channels

            var rows = new List<ReportRow>();

            // Header
            rows.Add(MakeReportRow(columns, new StaticTextCell("Histogram report", null, ReportCellStyle.Heading1, ReportCellAlignment.Left) { SpanSubsequentCells = true }));

            // With no entries the report is only the title row, in a single column.
            if (length == 0)
            {
                return new ReportGridData(columns, rows);
            }

            // Description row
            var row = new Cell[columns];
            row[0] = new StaticTextCell("Time series", null, ReportCellStyle.Heading2, ReportCellAlignment.Left);

            // Second header
            var mean = new Cell[columns];
            mean[0] = new StaticTextCell("Mean", null, ReportCellStyle.Heading2, ReportCellAlignment.Left);

            // Third header
            var variance = new Cell[columns];
            variance[0] = new StaticTextCell("Variance", null, ReportCellStyle.Heading2, ReportCellAlignment.Left);

            // Fourth header
            var skewness = new Cell[columns];
            skewness[0] = new StaticTextCell("Skewness", null, ReportCellStyle.Heading2, ReportCellAlignment.Left);

            // Fifth header
            var kurtosis = new Cell[columns];
            kurtosis[0] = new StaticTextCell("Excess kurtosis", null, ReportCellStyle.Heading2, ReportCellAlignment.Left);
            // Median
            var medianColumn = new Cell[columns];
            medianColumn[0] = new StaticTextCell("Median", null, ReportCellStyle.Heading2, ReportCellAlignment.Left);

            // Count
            var countMession = new Cell[columns];
            countMession[0] = new StaticTextCell("Nr of observations", null, ReportCellStyle.Heading2, ReportCellAlignment.Left);

            // Percentiles should be the same in all recipes - so create only once
            var percentilesDictionary = new Dictionary<string, Cell[]>();

            // Tails are dynamic between lists, but between channels in one list - determine size in the graph
            var matrixTails = BuildTailsMatrix(columns, reportData);
            // Stays false when every entry carries an error, which suppresses all statistic rows
            // below.
            bool anyValid = false;
            for (int i = 0; i < length; i++)
            {
                int j = i + 1; // column index
                ReportDataContainer reportContainer = reportData[i];

                // A failed entry fills only its description cell; its cells in the statistic,
                // percentile and tail rows stay null.
                if (!string.IsNullOrEmpty(reportContainer.ErrorMessage))
                {
                    row[j] = new StaticTextCell(reportContainer.Description, reportContainer.ErrorMessage, ReportCellStyle.Error, ReportCellAlignment.Left);
                }
                else
                {
                    anyValid = true;
                    row[j] = new StaticTextCell(reportContainer.Description, null, ReportCellStyle.Normal, ReportCellAlignment.Left);
                    // Each value cell pairs the "0.00000" format with text formatted to 10
                    // decimals in the current culture; the count uses "0" and no decimals.
                    mean[j] = new StaticValueCell(reportContainer.Mean, "0.00000", NumericalUtilities.FormatNumberWithDecimals(CultureInfo.CurrentCulture, reportContainer.Mean.Value, 10));
                    variance[j] = new StaticValueCell(reportContainer.Variance, "0.00000", NumericalUtilities.FormatNumberWithDecimals(CultureInfo.CurrentCulture, reportContainer.Variance.Value, 10));
                    skewness[j] = new StaticValueCell(reportContainer.Skewness, "0.00000", NumericalUtilities.FormatNumberWithDecimals(CultureInfo.CurrentCulture, reportContainer.Skewness.Value, 10));
                    kurtosis[j] = new StaticValueCell(reportContainer.Kurtosis, "0.00000", NumericalUtilities.FormatNumberWithDecimals(CultureInfo.CurrentCulture, reportContainer.Kurtosis.Value, 10));
                    countMession[j] = new StaticValueCell((double)reportContainer.Count.ValueAsInteger, "0", NumericalUtilities.FormatNumberWithDecimals(CultureInfo.CurrentCulture, (double)reportContainer.Count.ValueAsInteger, 0));
                    medianColumn[j] = new StaticValueCell(reportContainer.Median, "0.00000", NumericalUtilities.FormatNumberWithDecimals(CultureInfo.CurrentCulture, reportContainer.Median.Value, 10));

                    foreach (Collections.Pair<string, ObservationValue> p in reportContainer.Percentiles)
                    {
                        // The first valid entry with a given label creates that row; later entries
                        // fill their own column in it.
                        if (!percentilesDictionary.TryGetValue(p.First, out var percentColumn))
                        {
                            percentColumn = new Cell[columns];
                            percentColumn[0] = new StaticTextCell(p.First, null, ReportCellStyle.Heading2, ReportCellAlignment.Left);
                            percentilesDictionary.Add(p.First, percentColumn);
                        }

                        percentColumn[j] = new StaticValueCell(p.Second, "0.00000", NumericalUtilities.FormatNumberWithDecimals(CultureInfo.CurrentCulture, p.Second.Value, 10));
                    }

                    if (reportContainer.Tails != null)
                    {
                        for (var tailIndex = 0; tailIndex < reportContainer.Tails.Length; tailIndex++)
                        {
                            TailCalculationResult calculation = reportContainer.Tails[tailIndex];
                            if (calculation == null)
                            {
                                continue;
                            }

                            // Each tail takes five rows from tailIndex × 5: its title, lower
                            // cutoff, lower expectation, upper cutoff and upper expectation. The
                            // first entry reaching that tail writes the labels.
                            int realIndex = tailIndex * 5;
                            if (matrixTails[realIndex][0] == null)
                            {
                                matrixTails[realIndex][0] = new StaticTextCell("Tail " + calculation.Percentile + "%", null, ReportCellStyle.Heading1, ReportCellAlignment.Left);
                                matrixTails[realIndex + 1][0] = new StaticTextCell("Lower tail", null, ReportCellStyle.Heading2, ReportCellAlignment.Left);

                                matrixTails[realIndex + 2][0] = new StaticTextCell("Lower tail expectation", null, ReportCellStyle.Heading2, ReportCellAlignment.Left);

                                matrixTails[realIndex + 3][0] = new StaticTextCell("Upper tail", null, ReportCellStyle.Heading2, ReportCellAlignment.Left);

                                matrixTails[realIndex + 4][0] = new StaticTextCell("Upper tail expectation", null, ReportCellStyle.Heading2, ReportCellAlignment.Left);
                            }

                            matrixTails[realIndex + 1][j] = new StaticValueCell(calculation.LowerTail, "0.00000", NumericalUtilities.FormatNumberWithDecimals(CultureInfo.CurrentCulture, calculation.LowerTail.Value, 10));
                            matrixTails[realIndex + 2][j] = new StaticValueCell(calculation.LowerExpectation, "0.00000", NumericalUtilities.FormatNumberWithDecimals(CultureInfo.CurrentCulture, calculation.LowerExpectation.Value, 10));
                            matrixTails[realIndex + 3][j] = new StaticValueCell(calculation.UpperTail, "0.00000", NumericalUtilities.FormatNumberWithDecimals(CultureInfo.CurrentCulture, calculation.UpperTail.Value, 10));
                            matrixTails[realIndex + 4][j] = new StaticValueCell(calculation.UpperExpectation, "0.00000", NumericalUtilities.FormatNumberWithDecimals(CultureInfo.CurrentCulture, calculation.UpperExpectation.Value, 10));
                        }
                    }
                }
            }

            // Put everything together -- append header rows first, before put all reportdata
            rows.Add(MakeReportRow(columns, row));
            // Statistic, percentile and tail rows are added only when at least one entry
            // succeeded; otherwise the grid ends after the description row.
            if (anyValid)
            {
                rows.Add(MakeReportRow(columns, countMession));
                rows.Add(MakeReportRow(columns, mean));
                rows.Add(MakeReportRow(columns, medianColumn));
                rows.Add(MakeReportRow(columns, variance));
                rows.Add(MakeReportRow(columns, skewness));
                rows.Add(MakeReportRow(columns, kurtosis));

                rows.Add(MakeReportRow(columns, new StaticTextCell("Percentile", null, ReportCellStyle.Heading1, ReportCellAlignment.Left) { SpanSubsequentCells = true }));
                foreach (Cell[] percentCell in percentilesDictionary.Values)
                {
                    rows.Add(MakeReportRow(columns, percentCell));
                }

                if (matrixTails != null)
                {
                    foreach (Cell[] tail in matrixTails)
                    {
                        rows.Add(MakeReportRow(columns, tail));
                    }
                }
            }

            return new ReportGridData(columns, rows);
        }

        /// <summary>
        /// Allocates five empty rows per tail of the first entry that has tails, each as wide as
        /// the report, and returns null when no entry has tails. Later entries index into it by
        /// tail position; CalculateTails is always called with 1 and 5 here, so every successful
        /// entry has two tails.
        /// </summary>
        private static Cell[][] BuildTailsMatrix(int columns, IList<ReportDataContainer> reportData)
        {
            if (reportData.Count == 0)
            {
                return null;
            }

            ReportDataContainer nonError = reportData.FirstOrDefault(a => a.Tails != null);
            if (nonError == null)
            {
                return null;
            }

            var result = new Cell[nonError.Tails.Length * 5][];
            for (int i = 0; i < result.Length; i++)
            {
                result[i] = new Cell[columns];
            }

            return result;
        }

        /// <summary>
        /// Writes the same message onto each of the three outputs the properties name, skipping ids
        /// that are empty or not found. The properties went through UpdateOutputChannelIds, so the
        /// ids include any list key.
        /// </summary>
        private static void SetErrorMessages(HistogramChannelProperties channelProperties, CalculationResult result, string errorMessage)
        {
            if (!String.IsNullOrEmpty(channelProperties.OutputChannelIdYAxis))
            {
                ChannelCalculationResult yChannel = result.OrdinalSeries.FindChannelCalculationResult(channelProperties.OutputChannelIdYAxis);
                if (yChannel != null)
                {
                    yChannel.ErrorMessage = errorMessage;
                }
            }

            if (!String.IsNullOrEmpty(channelProperties.OutputChannelIdXAxis))
            {
                ChannelCalculationResult xChannel = result.OrdinalSeries.FindChannelCalculationResult(channelProperties.OutputChannelIdXAxis);
                if (xChannel != null)
                {
                    xChannel.ErrorMessage = errorMessage;
                }
            }

            if (!String.IsNullOrEmpty(channelProperties.NormalDistributionOutputChannelId))
            {
                ChannelCalculationResult nd = result.OrdinalSeries.FindChannelCalculationResult(channelProperties.NormalDistributionOutputChannelId);
                if (nd != null)
                {
                    nd.ErrorMessage = errorMessage;
                }
            }
        }

        /// <summary>
        /// Pads the given cells with StaticTextCell.Empty up to exactly columns cells, so a single
        /// spanning title cell becomes a full row. Arrays already of full length are kept as they
        /// are, null entries included.
        /// </summary>
        private static ReportRow MakeReportRow(int columns, params Cell[] cells)
        {
            if (columns - cells.Length < 0)
            {
                throw new ArgumentException("You can't have more cells than columns!");
            }

            var result = new List<IReportCell>(cells);
            for (var i = 0; i < columns - cells.Length; i++)
            {
                result.Add(StaticTextCell.Empty);
            }

            return new ReportRow(result);
        }

        /// <summary>
        /// Data for one report column. The three-argument form serves failures and leaves Tails,
        /// Percentiles and the statistics at their defaults. The full form serves channels whose
        /// histogram was computed.
        /// </summary>
        private sealed class ReportDataContainer
        {
            public ReportDataContainer(
                string channelId,
                string errorMessage,
                int index)
            {
                Description = channelId;
                ErrorMessage = errorMessage;
                Index = index;
            }

            public ReportDataContainer(
                string description,
                ObservationValue count,
                ObservationValue median,
                ObservationValue mean,
                ObservationValue variance,
                ObservationValue skewness,
                ObservationValue kurtosis,
                IEnumerable<Collections.Pair<string, ObservationValue>> percentiles,
                TailCalculationResult[] tails,
                int index)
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

            /// <summary>
            /// Position of the input channel, used only to sort the report columns.
            /// </summary>
            public int Index { get; }

            public TailCalculationResult[] Tails { get; }

            public IEnumerable<Collections.Pair<string, ObservationValue>> Percentiles { get; }

            public string ErrorMessage { get; }

            public string Description { get; }

            public ObservationValue Mean { get; }

            public ObservationValue Variance { get; }

            public ObservationValue Skewness { get; }

            public ObservationValue Kurtosis { get; }

            public ObservationValue Median { get; }

            public ObservationValue Count { get; }
        }
    }
}
