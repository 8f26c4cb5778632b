/*
 * Builds cross-section series: each configured operation combines a set of input channels into one
 * derived output channel, with time and category inputs handled separately. DoAnnounce runs first
 * and builds the result's structure: it loads the settings, maps each operation to the input
 * channels it includes, creates an empty output channel per operation and input kind, and records
 * the pass-through inputs in a CrossSectionInternalSettings object on the result. DoCalculate then
 * reads that object back, copies the pass-through data, optionally trims the calendars to common
 * values, and fills the prepared output channels in parallel, one operation per iteration.
 * Calculation is skipped when the stored settings are missing or already marked done.
 */
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses.CrossSection;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Extensions;
using ZallaRen.Communication.Entity;
using ZallaRen.Communication.PerformanceReporting;
using ZallaRen.UsageStatistics;
using ZallaRen.Utilities.Async;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;

namespace ZallaRen.Analytics.Analyses.CrossSection
{
    public class CrossSectionAnalysis : IAnalysis
    {
        /// <summary>
        /// Used with every LoadRecord and settings-storing call to turn stored analysis properties
        /// into typed records.
        /// </summary>
        private readonly IConverter m_converter;
        private readonly IEntityDefinitionCollectionSource m_definitionCollectionSource;
        private readonly IPerformanceReporter m_performanceReporter;

        /// <summary>
        /// One shared, static information instance is returned by every CrossSectionAnalysis object
        /// through AnalysisInformation.
        /// </summary>
        public static CrossSectionAnalysisInformation CrossSectionAnalysisInformation { get; } = new CrossSectionAnalysisInformation();

        public CrossSectionAnalysis(IConverter converter, IUsageCounter usageCounter, IPerformanceReporter performanceReporter, IEntityDefinitionCollectionSource definitionCollectionSource)
        {
            m_converter = converter;
            m_definitionCollectionSource = definitionCollectionSource;
            m_performanceReporter = performanceReporter;

            // The usage counter is incremented once per constructed instance, not once per
            // calculation.
            usageCounter.Increment("Framework.Analysis.CrossSection");
        }

        public IAnalysisInformation AnalysisInformation => CrossSectionAnalysisInformation;

        public bool NeedDataForAnnouncement => false;

        /// <summary>
        /// Converts old-format operations, which lack per-channel operand entries, by adding one
        /// series definition for each input channel, taking IsIncluded from that channel's stored
        /// properties. IsNewFormat is set inside the channel loop, so an operation seen while there
        /// are no input channels stays old-format and is converted on a later announce.
        /// </summary>
        private void UpdateOperationsToNewFormat(AnalysisProperties analysisProperties, CalculationResult inputData, ObservableCollection<CrossSectionOperation> operations)
        {
            // On V0 the operands where defined in the CrossSectionOperation itself. V1 has a separate list for operands
            foreach (var operation in operations.Where(op => !op.IsNewFormat))
            {
                foreach (var channel in inputData.AllChannelCalculationResults)
                {
                    var channelProperties = analysisProperties.GetOrCreateChannelProperties(channel.Id);
                    // Starts from default channel properties and lets LoadRecord overwrite them
                    // from the stored channel settings, so a channel with nothing stored gets the
                    // default IsIncluded.
                    var originalProperties = new CrossSectionChannelProperties();
                    channelProperties.LoadRecord(originalProperties, m_converter);
                    var channels = operation.Channels;
                    var newChannel = new CrossSectionSeriesDefinition
                    {
                        ChannelId = channel.Id,
                        IsIncluded = originalProperties.IsIncluded,
                        IsNew = false
                    };
                    channels.Add(newChannel);
                    operation.IsNewFormat = true;
                }
            }
        }

        public Task<bool> DoAnnounce(ICalculationCoordinator coordinator, object taskId, AnalysisProperties analysisProperties, CalculationResult inputData, CalculationResult result)
        {
            // When nothing has changed, the result and its internal settings are left as they are,
            // so a finished calculation is not redone by DoCalculate.
            if (!AnalysisHelper.HasSomethingChanged(analysisProperties, inputData, result))
            {
                return TaskUtilities.CompletedTrue;
            }

            // The result is cleared and re-initialised before anything is stored, because every
            // output channel below is recreated from scratch on each changed announce.
            result.ClearAll();
            result.InitiateForNewData(analysisProperties, inputData.VariableLookup);

            var commonProperties = new CrossSectionProperties();
            analysisProperties.LoadRecord(commonProperties, m_converter);
            // Old-format operations are converted before the operation-to-channel maps are built,
            // because that matching reads each operation's Channels list.
            UpdateOperationsToNewFormat(analysisProperties, inputData, commonProperties.Operations.Operations);

            var internalSettings = new CrossSectionInternalSettings
            {
                Properties = commonProperties
            };
            // The internal settings object is attached now and filled in below; DoCalculate reads
            // the maps, pass-through list and properties back from it.
            result.InternalSettings = internalSettings;

            // Store list properties

            AnalysisHelper.StoreListsAsInternalSettings<CrossSectionChannelProperties>(m_converter, inputData, analysisProperties, result, _ => true);

            // Store time series which should be calculated

            var unusedInputs = inputData.AllChannelCalculationResults.ToHashSet();

            // Returns a map from operation ChannelId to the input channels that operation
            // includes. An input channel can appear under several operations, and any matched
            // input is removed from unusedInputs. Operations that include no input of this kind
            // get no entry.
            Dictionary<string, List<ChannelCalculationResult>> CreateMapOfOperationsToTargets(IEnumerable<ChannelCalculationResult> input)
            {
                // Find channels matching each operation

                var operationsPerChannel = new Dictionary<string, List<ChannelCalculationResult>>();

                foreach (var inputChannel in input)
                {
                    // Per-channel properties are loaded and stored for every input channel,
                    // whether or not any operation includes it.
                    AnalysisHelper.LoadChannelPropertiesAndStoreSettings<CrossSectionChannelProperties>(m_converter, result, analysisProperties, inputChannel, null);

                    foreach (var operation in commonProperties.Operations.Operations.Where(o =>
                    {
                        // Per channel settings
                        var channel = o.Channels.FirstOrDefault(c => c.ChannelId == inputChannel.Id) ??
                            o.Channels.FirstOrDefault(c => c.ChannelId == inputChannel.ListId);

                        return channel?.IsIncluded ?? commonProperties.IncludeNewSeriesAutomatically;
                    }))
                    {
                        unusedInputs.Remove(inputChannel);

                        if (operationsPerChannel.TryGetValue(operation.ChannelId, out var channels))
                        {
                            channels.Add(inputChannel);
                        }
                        else
                        {
                            operationsPerChannel.Add(operation.ChannelId, new List<ChannelCalculationResult> { inputChannel });
                        }
                    }
                }

                return operationsPerChannel;
            }

            // The maps are built separately for time and category inputs, and both are kept in the
            // internal settings for DoCalculate.
            var timeSeriesPerOperation = internalSettings.TimeSeriesPerOperation = CreateMapOfOperationsToTargets(inputData.TimeSeries.ChannelCalculationResults);
            var ordinalSeriesPerOperation = internalSettings.OrdinalSeriesPerOperation = CreateMapOfOperationsToTargets(inputData.OrdinalSeries.ChannelCalculationResults);
            // The ", time series" or ", category series" suffix is added only when both kinds of
            // input exist. Example: with both kinds present, "Mean" gives "Mean, time series" and
            // "Mean, category series"; with only time inputs it stays "Mean".
            var hasBothTypes = timeSeriesPerOperation.Count > 0 && ordinalSeriesPerOperation.Count > 0;

            foreach (var operation in commonProperties.Operations.Operations)
            {
                // A non-empty custom name replaces the function description; a non-empty operand
                // description is appended after one space.
                var functionDescription = string.IsNullOrEmpty(operation.CustomName) ? operation.FunctionDescription : operation.CustomName;
                var operandDescription = operation.GetOperandDescription();
                var analysesDescription = string.IsNullOrEmpty(operandDescription) ? functionDescription : functionDescription +  " " + operandDescription;

                if (ordinalSeriesPerOperation.TryGetValue(operation.ChannelId, out var channels))
                {
                    var metaAttributes = GetIntersectedMeta(channels, operation, commonProperties.IncludeNewSeriesAutomatically);
                    var channelMetaAttributes = CreateChannelMetaAttributes(functionDescription, operandDescription, metaAttributes);

                    // The output Id is the operation's ChannelId plus "O" for category output or
                    // "T" for time output; DoCalculate looks the outputs up with the same
                    // suffixes, so both places must change together.
                    var channelId = operation.ChannelId + "O";
                    var channelDescription = hasBothTypes ? analysesDescription + ", category series" : analysesDescription;
                    // The first error message found among the included input channels at announce
                    // time is copied to the output; DoCalculate then leaves that output
                    // uncalculated.
                    var errorMessage = channels.Where(s => s.ErrorMessage != null).FirstOrDefault()?.ErrorMessage;
                    result.OrdinalSeries.StoreChannelCalculationResult(new ChannelCalculationResult(channelId, channelId, channelDescription, channelMetaAttributes, true) { ErrorMessage = errorMessage });
                }

                if (timeSeriesPerOperation.TryGetValue(operation.ChannelId, out channels))
                {
                    var metaAttributes = GetIntersectedMeta(channels, operation, commonProperties.IncludeNewSeriesAutomatically);
                    var channelMetaAttributes = CreateChannelMetaAttributes(functionDescription, operandDescription, metaAttributes);

                    var channelId = operation.ChannelId + "T";
                    var channelDescription = hasBothTypes ? analysesDescription + ", time series" : analysesDescription;
                    var errorMessage = channels.Where(s => s.ErrorMessage != null).FirstOrDefault()?.ErrorMessage;
                    result.TimeSeries.StoreChannelCalculationResult(new ChannelCalculationResult(channelId, channelId, channelDescription, channelMetaAttributes, false) { ErrorMessage = errorMessage });
                }
            }

            // When inputs are excluded, only inputs that no operation used are passed through;
            // otherwise every list is copied and every input channel is passed through next to the
            // new outputs.
            if (commonProperties.ExcludeInputChannelsInOutput)
            {
                // Store channels which are not used by the calculation.

                foreach (var inputChannel in unusedInputs)
                {
                    StorePassThrough(inputChannel);
                }

                inputData.CopyPassThroughLists(result, unusedInputs);
            }
            else
            {
                inputData.CopyLists(result, _ => true);

                foreach (var inputChannel in inputData.AllChannelCalculationResults)
                {
                    StorePassThrough(inputChannel);
                }
            }

            return TaskUtilities.CompletedTrue;

            // Stores a copy of the input channel in the result collection that matches its ordinal
            // flag, and records the original in PassThrough so DoCalculate can later find the copy
            // by Id and give it the input's series.
            void StorePassThrough(ChannelCalculationResult inputChannel)
            {
                var newInputChannel = new ChannelCalculationResult(inputChannel);
                if (inputChannel.IsOrdinal)
                {
                    result.OrdinalSeries.StoreChannelCalculationResult(newInputChannel);
                }
                else
                {
                    result.TimeSeries.StoreChannelCalculationResult(newInputChannel);
                }

                internalSettings.PassThrough.Add(inputChannel);
            }
        }

        /// <summary>
        /// Collects the meta attributes of included channels that have no error message,
        /// re-applying the same Id, then ListId, then IncludeNewSeriesAutomatically rule used to
        /// build the map. The collected sets are intersected, with "Unit" and "DisplayUnit" handed
        /// to the intersection helper, and the result is made read-only.
        /// </summary>
        private MetaAttributeCollection GetIntersectedMeta(List<ChannelCalculationResult> includedChannels, CrossSectionOperation operation, bool includeNewSeries)
        {
            // Intersect meta attributes

            var inputMetaData = new List<MetaAttributeCollection>();

            foreach (var channel in includedChannels)
            {
                if (string.IsNullOrEmpty(channel.ErrorMessage))
                {
                    var channelOperation = operation.Channels.FirstOrDefault(a => a.ChannelId == channel.Id) ??
                        operation.Channels.FirstOrDefault(a => a.ChannelId == channel.ListId);

                    if (channelOperation?.IsIncluded ?? includeNewSeries)
                    {
                        inputMetaData.Add(channel.MetaAttributes);
                    }
                }
            }

            var metaAttributes = MetaAttributeCollectionUtilities.IntersectAttributesForCalculatedSeries(inputMetaData, m_definitionCollectionSource, ["Unit", "DisplayUnit"]);
            metaAttributes.MakeReadOnly().MakeCalculatedReadOnly();

            return metaAttributes;
        }

        private static MetaAttributeCollection CreateChannelMetaAttributes(string seriesDescription, string analysesDescription, MetaAttributeCollection parentMetaAttributes)
        {
            // Returns null only when there is neither a description nor parent attributes; a null
            // parent with a description still gives a new collection.
            if (string.IsNullOrEmpty(seriesDescription) && parentMetaAttributes == null)
            {
                return null;
            }

            // Always name attribute 'FullDescription' the same for all analyses units
            var metaAttributes = new MetaAttributeCollection(parentMetaAttributes)
                {
                    { "FullDescription", seriesDescription }
                };

            // AnalysesDescription is added only when the second argument is non-empty; callers
            // pass the operand description here and the function description or custom name as
            // FullDescription.
            if (!string.IsNullOrEmpty(analysesDescription))
            {
                // For internal analyses generated names
                metaAttributes.Add("AnalysesDescription", analysesDescription);
            }

            return metaAttributes.MakeReadOnly();
        }

        /// <summary>
        /// A single static options object caps the operation loop at one worker per processor and
        /// is shared by all instances.
        /// </summary>
        private static readonly ParallelOptions ProcessorCountParallelism = new() { MaxDegreeOfParallelism = Environment.ProcessorCount };

        /// <summary>
        /// Sets up a passthrough channel by finding the corresponding target list and setting the series and error message.
        /// </summary>
        private static void SetupPassthroughChannel(CalculationResult result, ChannelCalculationResult inputChannel)
        {
            // The target must be the copy stored by StorePassThrough at announce time; a missing
            // copy means announce and calculate disagree, so an exception is thrown.
            var targetChannel = inputChannel.IsOrdinal ? result.OrdinalSeries.FindChannelCalculationResult(inputChannel.Id) : result.TimeSeries.FindChannelCalculationResult(inputChannel.Id);

            if (targetChannel == null)
            {
                throw new InvalidOperationException("Could not find the channel calculation result");
            }
            targetChannel.Series = inputChannel.Series;
            targetChannel.ErrorMessage = inputChannel.ErrorMessage;
        }

        /// <summary>
        /// Returns a task completed with false when cancelled before or during the operation loop,
        /// and with true otherwise; IsCalculationDone stays false after a cancelled run so the next
        /// call repeats the work.
        /// </summary>
        public Task<bool> DoCalculate(ICalculationCoordinator coordinator, object taskId, AnalysisProperties analysisProperties, CalculationResult inputData, CalculationResult result)
        {
            if (coordinator.CancellationPending)
            {
                return TaskUtilities.CompletedFalse;
            }

            result.TimestampLastProcessingStart = DateTime.UtcNow;

            // Missing or foreign internal settings, or a calculation already marked done, end the
            // call with true and no work.
            if (result.InternalSettings is not CrossSectionInternalSettings internalSettings || internalSettings.IsCalculationDone)
            {
                return TaskUtilities.CompletedTrue;
            }

            var sw = Stopwatch.StartNew();

            // Copy data

            foreach (var inputChannel in internalSettings.PassThrough)
            {
                // Pass-through data is copied before the early exit below, so inputs reach the
                // output even when no operation matched any channel.
                SetupPassthroughChannel(result, inputChannel);
            }

            // With no operation matching any input, there is nothing to calculate and the result
            // is marked done.
            if (internalSettings.TimeSeriesPerOperation.Count == 0 && internalSettings.OrdinalSeriesPerOperation.Count == 0)
            {
                internalSettings.IsCalculationDone = true;

                return TaskUtilities.CompletedTrue;
            }

            var timeSeriesInputList = internalSettings.TimeSeriesPerOperation.Values.SelectMany(v => v).ToList();
            var ordinalSeriesInputList = internalSettings.OrdinalSeriesPerOperation.Values.SelectMany(v => v).ToList();

            var timeSeriesList = timeSeriesInputList.Where(x => x.Series is not null).Select(x => x.Series).ToList();
            var ordinalSeriesList = ordinalSeriesInputList.Where(x => x.Series is not null).Select(x => x.Series).ToList();

            // The first series that has a calendar supplies the calendar for all operations of
            // that kind; if no input of a kind has a series with a calendar, every output of that
            // kind gets an error below.
            var timeCalendar = timeSeriesList.FirstOrDefault(s => s.Calendar is not null)?.Calendar;
            var ordinalCalendar = ordinalSeriesList.FirstOrDefault(s => s.Calendar is not null)?.Calendar;
            // The category labels are derived with AllSameOrDefault over all category inputs and
            // are handed only to the category calculators; time calculators get null labels.
            var labels = ordinalSeriesList.Select(s => s.Labels).AllSameOrDefault();

            var commonProperties = internalSettings.Properties;

            // Apply common calendar
            if (commonProperties.IncludeOnlyCommonValues)
            {
                if (timeCalendar is not null)
                {
                    var timePassthrough = internalSettings.PassThrough.Where(x => x.IsOrdinal == false && x.Series?.Observations is not null).ToList();
                    if (timePassthrough.Count == 0)
                    {
                        // With no time pass-through observations, the bounds handed to the trimmer
                        // come from the calendar's own start index and count.
                        timeCalendar = CrossSectionCalendarTrimmer.TrimCalendar(timeCalendar, timeSeriesList, timeCalendar.StartIndex + timeCalendar.Count, timeCalendar.StartIndex);
                    }
                    else
                    {
                        // The trim range spans all time pass-through observations. Example: one
                        // pass-through starting at index 5 with 10 values (end 15) and another
                        // starting at 2 with 8 values (end 10) give start 2 and end 15.
                        var timeCalStart = timePassthrough.Min(x => x.Series.Observations.StartIndex);
                        var timeCalEnd = timePassthrough.Max(x => x.Series.Observations.StartIndex + x.Series.Observations.Count);
                        timeCalendar = CrossSectionCalendarTrimmer.TrimCalendar(timeCalendar, timeSeriesList, timeCalStart, timeCalEnd);
                    }
                    foreach (var outputChannel in timePassthrough)
                    {
                        // Each pass-through series is rebased onto the trimmed calendar so it
                        // lines up with the calculated outputs.
                        result.TimeSeries.FindChannelCalculationResult(outputChannel.Id).Series = outputChannel.Series.WithNewCalendar(timeCalendar);
                    }
                }
                if (ordinalCalendar is not null)
                {
                    var ordinalPassthrough = internalSettings.PassThrough.Where(x => x.IsOrdinal == true && x.Series?.Observations is not null).ToList();
                    if (ordinalPassthrough.Count == 0)
                    {
                        // The category calendar follows the same rule as the time calendar, using
                        // category pass-through channels only.
                        ordinalCalendar = CrossSectionCalendarTrimmer.TrimCalendar(ordinalCalendar, ordinalSeriesList, ordinalCalendar.StartIndex + ordinalCalendar.Count, ordinalCalendar.StartIndex);
                    }
                    else
                    {
                        var ordinalCalStart = ordinalPassthrough.Min(x => x.Series.Observations.StartIndex);
                        var ordinalCalEnd = ordinalPassthrough.Max(x => x.Series.Observations.StartIndex + x.Series.Observations.Count);
                        ordinalCalendar = CrossSectionCalendarTrimmer.TrimCalendar(ordinalCalendar, ordinalSeriesList, ordinalCalStart, ordinalCalEnd);
                    }
                    foreach (var outputChannel in ordinalPassthrough)
                    {
                        result.OrdinalSeries.FindChannelCalculationResult(outputChannel.Id).Series = outputChannel.Series.WithNewCalendar(ordinalCalendar);
                    }
                }
            }

            // Ten progress steps are reserved per operation, so three operations give 30 steps.
            var progressTracker = new ProgressReportTracker(coordinator, taskId, 100) { Steps = commonProperties.Operations.Operations.Count * 10 };

            // ForEach runs each operation once, possibly in parallel; each iteration writes only
            // to its own "O" and "T" outputs. IsCompleted is false when an iteration called Stop,
            // either on cancellation or because a calculator returned null.
            if (!Parallel.ForEach(commonProperties.Operations.Operations, ProcessorCountParallelism, (operation, loopState) =>
            {
                if (progressTracker.CancellationPending)
                {
                    loopState.Stop();
                    // A return inside the lambda ends only this operation's iteration;
                    // loopState.Stop is what ends the loop.
                    return;
                }

                using var t = progressTracker.CreateSubTracker(10, 1);

                // Ordinal series

                var ordinalResult = result.OrdinalSeries.FindChannelCalculationResult(operation.ChannelId + "O");
                if (ordinalResult is not null)
                {
                    // An error stored at announce time leaves the category output as it is; the
                    // time-series output is still calculated.
                    if (ordinalResult.ErrorMessage is not null)
                    {
                    }
                    else if (ordinalCalendar == null)
                    {
                        // A null category calendar means no category input supplied one, so the
                        // output gets a generic error instead of a calculation.
                        ordinalResult.ErrorMessage = "One or more input series contains errors";
                    }
                    else if (internalSettings.OrdinalSeriesPerOperation.TryGetValue(operation.ChannelId, out var channels))
                    {
                        // Input errors are checked again here because the inputs may have gained
                        // errors after announce.
                        var errorMessage = channels.FirstOrDefault(c => c.ErrorMessage is not null)?.ErrorMessage;
                        if (errorMessage is not null)
                        {
                            ordinalResult.ErrorMessage = errorMessage;
                        }
                        else
                        {
                            var seriesList = channels.Select(c => c.Series).ToList();
                            var calculator = new CrossSectionSeriesCalculator(seriesList, ordinalCalendar, labels);

                            var series = calculator.CalculateCrossSectionSeries(operation, ordinalResult.MetaAttributes, commonProperties.IncludeOnlyCommonValues, t);
                            // A null series from the calculator stops the whole loop, so the call
                            // returns false and IsCalculationDone stays false.
                            if (series is null)
                            {
                                loopState.Stop();
                                return;
                            }
                            ordinalResult.ErrorMessage = series.ErrorMessage;
                            ordinalResult.Series = series.Series;
                        }
                    }
                }

                // Time series

                var timeResult = result.TimeSeries.FindChannelCalculationResult(operation.ChannelId + "T");
                if (timeResult is not null)
                {
                    // An error stored at announce time leaves the time output as it is.
                    if (timeResult.ErrorMessage is not null)
                    {
                        return;
                    }

                    if (timeCalendar is null)
                    {
                        timeResult.ErrorMessage = "One or more input series contains errors";
                        // These returns end the iteration early; nothing follows the time branch,
                        // so the category output above is already done.
                        return;
                    }

                    if (internalSettings.TimeSeriesPerOperation.TryGetValue(operation.ChannelId, out var channels))
                    {
                        var errorMessage = channels.FirstOrDefault(c => c.ErrorMessage is not null)?.ErrorMessage;
                        if (errorMessage is not null)
                        {
                            timeResult.ErrorMessage = errorMessage;
                            return;
                        }

                        var seriesList = channels.Select(c => c.Series).ToList();
                        // Time calculators get the trimmed time calendar and null labels.
                        var calculator = new CrossSectionSeriesCalculator(seriesList, timeCalendar, null);

                        var series = calculator.CalculateCrossSectionSeries(operation, timeResult.MetaAttributes, commonProperties.IncludeOnlyCommonValues, t);
                        if (series is null)
                        {
                            loopState.Stop();
                            return;
                        }
                        timeResult.ErrorMessage = series.ErrorMessage;
                        timeResult.Series = series.Series;
                    }
                }

            }).IsCompleted)
            {
                // After a stopped loop some outputs may already hold new series, but the run is
                // not marked done, so the next call calculates again from the start.
                return TaskUtilities.CompletedFalse;
            }

            internalSettings.IsCalculationDone = true;

            if (sw.ElapsedMilliseconds > 200)
            {
                // Runs of more than 200 ms are reported, and the report is started without waiting
                // for it and with its exceptions ignored.
                m_performanceReporter.ReportPerformance("performance.crossSection", sw.ElapsedMilliseconds, default).IgnoreExceptionsAndResult();
            }

            return TaskUtilities.CompletedTrue;
        }
    }
}
