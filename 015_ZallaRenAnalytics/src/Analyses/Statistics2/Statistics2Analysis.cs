/*
 * Builds and fills the output channels for a statistics analysis that derives series such as mean,
 * median, min, max, trend, line, percentile, standardize and percent rank from each input channel,
 * with optional standard-deviation bands. DoAnnounce runs first: it rebuilds the method list from
 * the current input channels and lists, then creates empty output channels and list channels in
 * the result. It stores a Statistics2InternalSettings object with DoCalculate set to true.
 * DoCalculate later reads those settings, computes a common calendar per series kind, fills each
 * output series or its error message, and clears the flag so that another DoCalculate call skips
 * the work until the next announce.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using ZallaRen.Analytics.Analyses.Statistics;
using ZallaRen.Analytics.Document;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Analyses.Statistics2;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Extensions;
using ZallaRen.Communication.Entity;
using ZallaRen.DataSeries;
using ZallaRen.Utilities.Async;
using ZallaRen.UsageStatistics;

namespace ZallaRen.Analytics.Analyses.Statistics2
{
    /// <summary>Provides a statistics analysis that allow the user to calculate some basic statistics for each observed value.</summary>
    public sealed class Statistics2Analysis : IAnalysis
    {
        /// <summary>
        /// Shared error text for both standard-deviation channels whenever the band cannot be
        /// produced: a bad confidence interval, a missing deviation, or an error on the main output
        /// or on the input channel.
        /// </summary>
        private const string NoStdDev = "Std. dev. could not be calculated.";
        /// <summary>
        /// Converter passed to every property load and variable substitution, so DoAnnounce and the
        /// AnalysisHelper calls read settings the same way.
        /// </summary>
        private readonly IConverter m_converter;

        /// <summary>
        /// Initializes a new instance of the Statistics2Analysis class
        /// </summary>
        /// <param name="converter">The string converter</param>
        /// <param name="counter">The counter to keep track how often an analysis is used.</param>
        public Statistics2Analysis(IConverter converter, IUsageCounter counter)
        {
            m_converter = converter;
            // The usage counter is incremented once per constructed instance, not once per
            // calculation run.
            counter.Increment("Framework.Analysis.Statistics2Analysis");
        }

        /// <summary>Gets static information about the analysis</summary>
        public IAnalysisInformation AnalysisInformation
        {
            // Returns the single static information object, so every analysis instance shares the
            // same AnalysisInformation.
            get { return StatisticsAnalysisInformation; }
        }

        /// <summary>Gets the a value indicating whether the analysis need data in the Announce phase</summary>
        public bool NeedDataForAnnouncement
        {
            // The announce phase works only from channel metadata and list structure, never from
            // series values, so no data has to be loaded before it.
            get { return false; }
        }

        /// <summary>Gets the static instance of <see cref="Statistics2AnalysisInformation"/>/></summary>
        public static Statistics2AnalysisInformation StatisticsAnalysisInformation { get; } = new Statistics2AnalysisInformation();

        /// <summary>Calculates the analysis channel description for a statistics method properties</summary>
        /// <param name="properties">The statistics method to calculate the description for.</param>
        /// <returns>The analysis channel description, or <c>null</c> if the statistics method property has no analysis channel description.</returns>
        public static string ChannelAnalysisDescription(StatisticsMethodProperties properties)
        {
            // Maps the method to a base label, then appends the start and end points if they are
            // set. For example, Mean with only Start set gives "mean S - ", with only End set
            // gives "mean - E", and with both gives "mean S - E". Any method not listed, such as
            // None, returns null, so the caller gets no description.
            string name;
            switch (properties.Method)
            {
                case CalculationMethod.Mean:
                    name = "mean";
                    break;
                case CalculationMethod.Median:
                    name = "median";
                    break;
                case CalculationMethod.Min:
                    name = "min";
                    break;
                case CalculationMethod.Max:
                    name = "max";
                    break;
                case CalculationMethod.Trend:
                    name = "trend";
                    break;
                case CalculationMethod.ExponentialTrend:
                    name = "exp. trend";
                    break;
                case CalculationMethod.Line:
                    name = "line";
                    break;
                case CalculationMethod.Percentile:
                    // The percentile number is part of the label, so a Percentile of 90 gives
                    // "percentile 90".
                    name = "percentile " + properties.Percentile;
                    break;
                case CalculationMethod.Standardize:
                    name = "standardize";
                    break;
                case CalculationMethod.PercentRank:
                    name = "percent rank";
                    break;
                default:
                    return null;
            }

            var extraDescription = string.Empty;
            if (!properties.Start.IsEmpty)
            {
                extraDescription = " " + properties.Start.ToString(CultureInfo.CurrentCulture) + " - ";
            }

            if (!properties.End.IsEmpty)
            {
                // When Start was empty, a leading " - " is still written so that an end-only range
                // reads as open at the start.
                if (string.IsNullOrEmpty(extraDescription))
                {
                    extraDescription = " - ";
                }

                extraDescription += properties.End.ToString(CultureInfo.CurrentCulture);
            }

            return name + extraDescription;
        }

        /// <summary>Executed during the Announce phase of the calculation cycle.</summary>
        /// <param name="coordinator">The coordinator of the calculation</param>
        /// <param name="taskId">The ID of the task being executed.</param>
        /// <param name="analysisProperties">The <see cref="AnalysisProperties" /> of the analysis being executed.</param>
        /// <param name="inputData">The input data to be considered during the analysis' execution.</param>
        /// <param name="result">The <see cref="CalculationResult" /> the analysis is executed upon.</param>
        /// <returns>
        /// <c>true</c> if the analysis finished normally and the calculation run should continue; <c>false</c> if the analysis should abort
        /// the entire calculation run.
        /// </returns>
        public Task<bool> DoAnnounce(ICalculationCoordinator coordinator, object taskId, AnalysisProperties analysisProperties, CalculationResult inputData, CalculationResult result)
        {
            // If neither the properties nor the input changed, the previous result is kept as it
            // is, and DoCalculate also does nothing because the old settings flag was already
            // cleared.
            if (!AnalysisHelper.HasSomethingChanged(analysisProperties, inputData, result))
            {
                return TaskUtilities.CompletedTrue;
            }

            // The result is cleared and re-initialised before any channels are stored, so channels
            // from an earlier announce cannot survive next to the new ones.
            result.ClearAll();
            result.InitiateForNewData(analysisProperties, inputData.VariableLookup);
            inputData.CopyVariables(result);

            var properties = new Statistics2Properties();
            // Variables must be applied to the stored properties before LoadRecord, so that the
            // loaded Statistics2Properties see the substituted values.
            analysisProperties.ApplyVariables(typeof(Statistics2Properties), result.VariableLookup, m_converter);
            analysisProperties.LoadRecord(properties, m_converter);

            // DoCalculate takes its work from these settings: the method collection edited below
            // and the flag that allows one calculation pass.
            var calculationSettings = new Statistics2InternalSettings { DoCalculate = true, Properties = properties };
            result.InternalSettings = calculationSettings;

            // Later steps add, remove and edit items in this collection directly, and those edits
            // are what DoCalculate sees through the settings object.
            var methodPropertiesCollection = properties.Methods.Properties;

            // The lists are copied into a new List here, so that every later lookup against
            // oldInputLists uses the lists as they were before the helper call below.
            var oldInputLists = inputData.Lists.ListChannelCalculationResults.ToList();

            AnalysisHelper.StoreListsAsInternalSettings<Statistics2ChannelProperties>(m_converter, inputData, analysisProperties, result, _ => true);

            // Create new methods if some appeared.
            foreach (var list in oldInputLists)
            {
                // Each input list with no method yet gets one marked as a list method, keyed by
                // the list id.
                if (!methodPropertiesCollection.Any(a => a.AnalysisChannelId == list.Id))
                {
                    methodPropertiesCollection.Add(new StatisticsMethodProperties(list.Id) { IsList = true, ListId = list.Id, UseDefaultChannelId = properties.UseDefaultChannelIdForAutoMethod });
                }
            }

            var inputChannels = new List<ChannelCalculationResult>();
            foreach (var channel in inputData.AllChannelCalculationResults)
            {
                if (coordinator.CancellationPending)
                {
                    // A cancellation during the channel scan aborts the whole run by returning
                    // false, and the result is left partly initialised.
                    return TaskUtilities.CompletedFalse;
                }

                // Loads each channel's Statistics2ChannelProperties and stores them as settings on
                // the result, whether or not a method is created for the channel.
                var channelProperty = AnalysisHelper.LoadChannelPropertiesAndStoreSettings<Statistics2ChannelProperties>(m_converter, result, analysisProperties, channel);

                inputChannels.Add(channel);

                // Only channels outside a list get an automatic method here. Channels inside a
                // list get their per-item methods later, in the list branch.
                if (channelProperty.ListId == null && !methodPropertiesCollection.Any(a => a.AnalysisChannelId == channel.Id))
                {
                    methodPropertiesCollection.Add(new StatisticsMethodProperties { AnalysisChannelId = channel.Id, ChannelId = channel.Id });
                }
            }

            foreach (var method in methodPropertiesCollection.ToList())
            {
                // A method is kept while its AnalysisChannelId matches either a current input
                // channel or a current list id. All others are dropped. The loop runs over a copy
                // of the collection because it removes items from it.
                if (!inputChannels.Any(a => a.Id == method.AnalysisChannelId) && inputData.Lists.ListFromListId(method.AnalysisChannelId) == null)
                {
                    // If input channel does not still exist, remove it.
                    methodPropertiesCollection.Remove(method);
                }
            }

            // This pass also runs over a snapshot, so per-item methods it adds for list channels
            // are not visited here, but they are picked up by the result-creation loop further
            // down.
            foreach (var method in methodPropertiesCollection.ToList())
            {
                switch (method.Method)
                {
                    case CalculationMethod.Standardize:
                    case CalculationMethod.PercentRank:
                        // Using either of these two methods sets the document's required version,
                        // whichever method in the collection triggers it.
                        result.RequiredVersion = DocumentUpgrade.Statistics2StandardizeAndPercentRankVersion;
                        break;
                }

                var list = inputData.Lists.ListFromListId(method.AnalysisChannelId);
                if (list == null)
                {
                    // A method that is not itself a list gets the id of the old list that contains
                    // its channel, or null if no such list exists.
                    method.ListId = oldInputLists.FirstOrDefault(l => l.ChannelIds.Contains(method.AnalysisChannelId))?.Id;

                    if (method.ListId == null)
                    {
                        // Trigger a rename.
                        method.Tag = null;
                    }
                    else
                    {
                        continue;
                    }
                }
                else
                {
                    // The list branch treats the method as the template for the whole list. Its
                    // Tag groups the per-item methods, and the first channel whose ListId matches
                    // the list supplies IsOrdinal, which defaults to false.
                    method.IsList = true;
                    method.ListId = list.Id;

                    if (method.Tag == null)
                    {
                        method.Tag = method.ChannelId;
                    }

                    method.IsOrdinal = inputData.AllChannelCalculationResults.FirstOrDefault(c => c.ListId == list.Id)?.IsOrdinal ?? false;

                    // Candidates are the non-list methods with the same Tag. For each channel in
                    // the list, an existing candidate only has its std-dev ids set up from the
                    // list method, and a missing one is created from the list method for that
                    // channel.
                    var channelMethods = methodPropertiesCollection.Where(m => m.Tag == method.Tag && !m.IsList).ToList();
                    foreach (var channelId in list.ChannelIds)
                    {
                        var channelMethod = channelMethods.FirstOrDefault(m => m.AnalysisChannelId == channelId);
                        if (channelMethod != null)
                        {
                            // Setup list channel StdDev Ids.
                            channelMethod.SetupListChannelStdDevIds(method);
                        }
                        else
                        {
                            // Add a method to one item in the list.
                            methodPropertiesCollection.Add(new StatisticsMethodProperties(method, channelId));
                        }
                    }

                    // Methods are ordered by the position of their channel in the list. A method
                    // whose channel is not in the list gets IndexOf -1 and sorts first. For
                    // example, list channels [b, a] and methods for a and b give the order b, a.
                    var sortedChannelMethods =
                        methodPropertiesCollection.Where(m => m.Tag == method.Tag && !m.IsList)
                            .OrderBy(m => list.ChannelIds.IndexOf(m.AnalysisChannelId))
                            .ToList();

                    var channelIds = sortedChannelMethods.Select(m => m.ChannelId).ToList();

                    // The output list channel uses the Tag as its id and holds the per-item output
                    // channel ids, in the list's own order.
                    result.Lists.StoreListChannelCalculationResult(
                        new ListChannelCalculationResult(method.Tag, list.Description, list.IsOrdinal, channelIds, list.ListMeta));

                    // Create list channel for std. dev. if one of the methods of the list have std. dev.
                    var stdDevMethods = sortedChannelMethods.Where(m => m.CalculateStdDev && m.Method != CalculationMethod.None).ToList();

                    if (stdDevMethods.Count == 0)
                    {
                        continue;
                    }

                    // Pairs each list channel id with its metadata item by position and keeps only
                    // the items whose channel has a std-dev method. Zip stops at the shorter
                    // sequence, so extra ids or metadata items are dropped. For example, ids [a,
                    // b, c] with std-dev only on a and c keep the metadata of a and c.
                    var channelMetas = list.ChannelIds
                        .Zip(list.ListMeta.Items, ValueTuple.Create)
                        .Where(v => stdDevMethods.Any(m => m.AnalysisChannelId == v.Item1))
                        .Select(v => v.Item2)
                        .ToList();
                    var stdDevLowerChannelIds = stdDevMethods.Select(m => m.LowerStdDevChannelId).ToList();
                    // Lower and upper bands each get their own list channel, with ids taken from
                    // the list method's lower and upper std-dev ids and items in the same order as
                    // the std-dev methods.
                    result.Lists.StoreListChannelCalculationResult(new ListChannelCalculationResult(method.LowerStdDevChannelId, list.Description, list.IsOrdinal, stdDevLowerChannelIds, new ListMetadata(list.ListMeta, channelMetas)));
                    var stdDevUpperChannelIds = stdDevMethods.Select(m => m.UpperStdDevChannelId).ToList();
                    result.Lists.StoreListChannelCalculationResult(new ListChannelCalculationResult(method.UpperStdDevChannelId, list.Description, list.IsOrdinal, stdDevUpperChannelIds, new ListMetadata(list.ListMeta, channelMetas)));
                }
            }

            // Create result now for all methods.
            foreach (var method in methodPropertiesCollection.ToList())
            {
                // List methods have no series of their own. Their per-item methods produce the
                // channels.
                if (method.IsList)
                {
                    continue;
                }

                // The removal pass above dropped methods that matched neither a channel nor a
                // list, and list methods were skipped just above, so a match is expected here.
                // First throws if none is found.
                var channel = inputChannels.First(c => c.Id == method.AnalysisChannelId);
                var destinationChannelId = method.ChannelId;
                method.IsOrdinal = channel.IsOrdinal;

                // The output goes into the same series kind as its input, ordinal or time, and
                // DoCalculate later finds it by id in either kind.
                var destination = channel.IsOrdinal ? result.OrdinalSeries : result.TimeSeries;

                var analysisDescription = ChannelAnalysisDescription(method);
                destination.StoreChannelCalculationResult(NewChannelCalculationResult(channel, destinationChannelId, analysisDescription, method.Tag));

                if (method.CalculateStdDev)
                {
                    // Both band channels get the Stripe hint type and the lower channel's id as
                    // their hint group, which pairs the upper and lower channels as one group.
                    var graphHintType = GraphGroupTypeHelper.GraphGroupTypeToString(GraphGroupType.Stripe);

                    var graphHintGroup = method.LowerStdDevChannelId;

                    // Links each band channel to the list channel that contains its id, which
                    // exists only if the list branch above created band lists. Otherwise the list
                    // id is null.
                    var upperStdDevChannelListId = result.Lists.ListChannelCalculationResults.FirstOrDefault(
                        l => l.ChannelIds.Contains(method.UpperStdDevChannelId))?.Id;
                    var upperStdDevChannelListDescription = analysisDescription.JoinNotEmptyWithComma("std. dev. upper");
                    destination.StoreChannelCalculationResult(NewChannelCalculationResult(channel, method.UpperStdDevChannelId, upperStdDevChannelListDescription, upperStdDevChannelListId, graphHintGroup, graphHintType));

                    var lowerStdDevChannelListId = result.Lists.ListChannelCalculationResults.FirstOrDefault(
                        l => l.ChannelIds.Contains(method.LowerStdDevChannelId))?.Id;
                    var lowerStdDevChannelListDescription = analysisDescription.JoinNotEmptyWithComma("std. dev. lower");
                    destination.StoreChannelCalculationResult(NewChannelCalculationResult(channel, method.LowerStdDevChannelId, lowerStdDevChannelListDescription, lowerStdDevChannelListId, graphHintGroup, graphHintType));
                }
            }

            return TaskUtilities.CompletedTrue;
        }

        /// <summary>Executed during the last phase of the calculation cycle. </summary>
        /// <param name="coordinator">The coordinator of the calculation</param>
        /// <param name="taskId">The ID of the task being executed.</param>
        /// <param name="analysisProperties">The <see cref="AnalysisProperties" /> of the analysis being executed.</param>
        /// <param name="inputData">The input data to be considered during the analysis' execution.</param>
        /// <param name="result">The <see cref="CalculationResult" /> the analysis is executed upon.</param>
        /// <returns>
        /// <c>true</c> if the analysis finished normally and the calculation run should continue; <c>false</c> if the analysis should abort
        /// the entire calculation run.
        /// </returns>
        public Task<bool> DoCalculate(ICalculationCoordinator coordinator, object taskId, AnalysisProperties analysisProperties, CalculationResult inputData, CalculationResult result)
        {
            // Runs only after an announce that set DoCalculate. Without matching internal
            // settings, or after one pass already finished, it returns true and changes nothing.
            if (!(result.InternalSettings is Statistics2InternalSettings settings) || !settings.DoCalculate)
            {
                return TaskUtilities.CompletedTrue;
            }

            var methodPropertiesCollection = settings.Properties.Methods.Properties;

            (SeriesCalendar commonCalendar, string errorMessage) commonTimeSeriesCalendar = EvaluateCommonCalendar(methodPropertiesCollection, inputData, false);
            (SeriesCalendar commonCalendar, string errorMessage) commonOrdinalSeriesCalendar = EvaluateCommonCalendar(methodPropertiesCollection, inputData, true);

            foreach (ChannelCalculationResult channel in inputData.AllChannelCalculationResults)
            {
                string inputChannelId = channel.Id;
                Series inputSeries = channel.Series;

                // The ordinal calendar is used for ordinal channels and the time calendar for time
                // channels.
                var requestedRange = channel.IsOrdinal
                    ? commonOrdinalSeriesCalendar : commonTimeSeriesCalendar;

                foreach (StatisticsMethodProperties method in methodPropertiesCollection.Where(a => a.AnalysisChannelId == inputChannelId))
                {
                    // Error precedence for the main output: the input channel's own error comes
                    // first, then the common-calendar error, and only then the calculation's own
                    // result or error.
                    var attributes = channel.ErrorMessage;
                    ChannelCalculationResult destinationSeriesOutput = FindOutputChannel(result, method.ChannelId);

                    if (!string.IsNullOrEmpty(attributes))
                    {
                        destinationSeriesOutput.ErrorMessage = attributes;
                    }
                    else if (!string.IsNullOrEmpty(requestedRange.errorMessage))
                    {
                        destinationSeriesOutput.ErrorMessage = requestedRange.errorMessage;
                    }
                    else
                    {
                        (Series calculatedSeries, string error) = CalculateStatistics(requestedRange.commonCalendar, inputSeries, method, destinationSeriesOutput.MetaAttributes);
                        if (!string.IsNullOrEmpty(error))
                        {
                            destinationSeriesOutput.ErrorMessage = error;
                        }
                        else
                        {
                            destinationSeriesOutput.Series = calculatedSeries;
                        }
                    }

                    var upperStdChannelId = method.UpperStdDevChannelId;
                    var lowerStdChannelId = method.LowerStdDevChannelId;

                    // Band channels get NoStdDev whenever the main output or the input carries an
                    // error. This is checked after the main output was written, so the errors set
                    // just above count here too.
                    if (method.CalculateStdDev)
                    {
                        ChannelCalculationResult upperStdDevOutput = FindOutputChannel(result, upperStdChannelId);
                        ChannelCalculationResult lowerStdDevOutput = FindOutputChannel(result, lowerStdChannelId);

                        if (!string.IsNullOrEmpty(destinationSeriesOutput.ErrorMessage) || !string.IsNullOrEmpty(attributes))
                        {
                            lowerStdDevOutput.ErrorMessage = upperStdDevOutput.ErrorMessage = NoStdDev;
                        }
                        else if (string.IsNullOrEmpty(requestedRange.errorMessage))
                        {
                            // The band is centred on the series just calculated for the main
                            // output.
                            CalculateStandardDeviation(requestedRange.commonCalendar, destinationSeriesOutput.Series, inputSeries, method, upperStdDevOutput, lowerStdDevOutput);
                        }
                        else
                        {
                            lowerStdDevOutput.ErrorMessage = upperStdDevOutput.ErrorMessage = requestedRange.errorMessage;
                        }
                    }
                }
            }

            // Clearing the flag makes a repeated DoCalculate a no-op until DoAnnounce stores fresh
            // settings.
            settings.DoCalculate = false;

            return TaskUtilities.CompletedTrue;
        }

        /// <summary>
        /// Evaluates a calendar that covers the calculation ranges of all statistics methods of the time or ordinal series.
        /// </summary>
        /// <param name="methodProperties">The statistics methods.</param>
        /// <param name="inputData">The input data.</param>
        /// <param name="isOrdinal">A value indicating whether the ordinal series or the time series are evaluated.</param>
        /// <returns>The common calendar, or an error message if it could not be evaluated.</returns>
        private static (SeriesCalendar commonCalendar, string errorMessage) EvaluateCommonCalendar(ObservableCollection<StatisticsMethodProperties> methodProperties, CalculationResult inputData, bool isOrdinal)
        {
            // Starts from the calendar of the first channel that has a series and records how far
            // each method's calculation range reaches outside it. The widened calendar is built
            // only if at least one range falls outside. Otherwise the first calendar is returned
            // unchanged, or null if no channel had a series.
            SeriesCalendar commonCalendar = null;
            // The two trackers start at opposite extremes. The start tracker keeps the smallest
            // offset seen and the end tracker keeps the largest. The first out-of-range method
            // always sets both, so after the loop they are either both changed or both untouched.
            int minOffsetFromCommonStart = int.MaxValue;
            int minOffsetFromCommonEnd = int.MinValue;

            int inputMinOffsetFromCommonStart = 0; // There must be observations at least one step in the past.
            int inputMaxOffsetFromCommonEnd = 0; // There must be observations at least one step in the future.

            CalculationResult result = inputData;
            foreach (ChannelCalculationResult channel in isOrdinal ? result.OrdinalSeries.ChannelCalculationResults : result.TimeSeries.ChannelCalculationResults)
            {
                Series inputSeries = channel.Series;
                if (inputSeries == null)
                {
                    continue;
                }

                if (commonCalendar == null)
                {
                    commonCalendar = inputSeries.Calendar;
                }

                string inputChannelId = channel.Id;
                // The lookup is made in the object passed as input data, and any existing series
                // found there widens the input bounds by its calendar start and by its start plus
                // count.
                Series outputSeries = FindOutputChannel(result, inputChannelId).Series;

                if(outputSeries != null)
                {
                    var n = outputSeries.Calendar.StartIndex + outputSeries.Calendar.Count;
                    if (inputMaxOffsetFromCommonEnd < n)
                    {
                        inputMaxOffsetFromCommonEnd = n;
                    }

                    if (inputMinOffsetFromCommonStart < outputSeries.Calendar.StartIndex)
                    {
                        inputMinOffsetFromCommonStart = outputSeries.Calendar.StartIndex;
                    }
                }

                foreach (StatisticsMethodProperties method in methodProperties.Where(a => a.AnalysisChannelId == inputChannelId))
                {
                    if (method.Method == CalculationMethod.None)
                    {
                        // Nothing to calculate
                        continue;
                    }

                    PointInTime start = method.Start;
                    PointInTime end = method.End;
                    try
                    {
                        // With no start set, the range begins at the first index of the series'
                        // observations.
                        int firstInputCalendarIndex = start != null && !start.IsEmpty
                            ? start.GetCalendarIndex(inputSeries.Calendar, false)
                            : inputSeries.Observations.StartIndex;

                        int calculationRangeCount = StatisticsAnalysisHelper.GetRangeCount(
                            inputSeries,
                            end,
                            firstInputCalendarIndex);

                        // Only ranges that begin before the common start, or that are longer than
                        // the common calendar, change the bounds.
                        if (firstInputCalendarIndex < commonCalendar.StartIndex || calculationRangeCount > commonCalendar.Count)
                        {
                            // For example, with a common calendar at StartIndex 10 and Count 20, a
                            // range starting at index 5 with count 30 gives a start offset of -5
                            // and an end offset of -5 + 30 - 20 = 5.
                            int startOffsetFromCommonStart = firstInputCalendarIndex - commonCalendar.StartIndex;
                            if (startOffsetFromCommonStart < minOffsetFromCommonStart)
                            {
                                minOffsetFromCommonStart = startOffsetFromCommonStart;
                            }

                            // The end offset is measured from this method's own start offset, so
                            // the widened calendar keeps room for the whole calculation range
                            // after that start.
                            int endOffsetFromCommonEnd = startOffsetFromCommonStart + calculationRangeCount - commonCalendar.Count;
                            if (endOffsetFromCommonEnd > minOffsetFromCommonEnd)
                            {
                                minOffsetFromCommonEnd = endOffsetFromCommonEnd;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Any failure while resolving a method's range makes the whole calendar
                        // for this series kind fail. The message is returned and DoCalculate
                        // writes it to every affected output.
                        return (null, ex.Message);
                    }
                }
            }

            if (commonCalendar != null && minOffsetFromCommonStart != int.MaxValue && minOffsetFromCommonEnd != int.MinValue)
            {
                // The final bounds also cover the input series' own reach. For example, with
                // inputMinOffsetFromCommonStart 0 and common StartIndex 10, the start offset is
                // Min(-10, -5) = -10. With inputMaxOffsetFromCommonEnd 0 and StartIndex plus Count
                // equal to 30, the end offset is Max(-30, 5) = 5.
                minOffsetFromCommonStart = Math.Min(inputMinOffsetFromCommonStart - commonCalendar.StartIndex, minOffsetFromCommonStart);
                minOffsetFromCommonEnd = Math.Max(inputMaxOffsetFromCommonEnd - (commonCalendar.StartIndex + commonCalendar.Count), minOffsetFromCommonEnd);

                // The new calendar is built from the first calendar plus the start and end offsets
                // found above.
                return (new SeriesCalendar(commonCalendar, minOffsetFromCommonStart, minOffsetFromCommonEnd), null);
            }

            return (commonCalendar, null);
        }

        /// <summary>
        /// Builds lower and upper bands around the calculated series, at a distance of the
        /// deviation between source and calculated values times a confidence factor, and puts both
        /// bands on the common calendar.
        /// </summary>
        private static void CalculateStandardDeviation(SeriesCalendar commonCalendar, Series calculated, Series source, StatisticsMethodProperties method, ChannelCalculationResult upperStdChannel, ChannelCalculationResult lowerStdChannel)
        {
            try
            {
                // The confidence interval must lie strictly between 0 and 100. The values 0 and
                // 100 themselves are rejected.
                if (method.ConfidenceInterval <= 0 || method.ConfidenceInterval >= 100)
                {
                    upperStdChannel.ErrorMessage = lowerStdChannel.ErrorMessage = NoStdDev;
                    return;
                }

                var start = method.Start;
                var end = method.End;

                // The factor is the inverse standard normal value for the confidence interval, and
                // it scales the raw deviation.
                var factor = new ObservationValue(VectorCalculations.StandardNormInvPercentile(method.ConfidenceInterval));

                // Source and calculated observations are cut to the same start and end range, so
                // the deviation compares matching points only.
                var sourceObservations = StatisticsAnalysisHelper.GetRange(source, start, end);
                var calculatedObservations = StatisticsAnalysisHelper.GetRange(calculated, start, end);

                var factoredStandardDeviation = VectorCalculations.StandardDeviation(
                        sourceObservations,
                        calculatedObservations)
                    * factor;

                // A missing deviation, for example when there are no usable observations, marks
                // both bands as unavailable instead of writing a partial series.
                if (factoredStandardDeviation.IsMissing)
                {
                    upperStdChannel.ErrorMessage = lowerStdChannel.ErrorMessage = NoStdDev;
                    return;
                }

                // The same deviation is passed negated for the lower band and positive for the
                // upper band, so both bands are symmetric around the calculated series.
                var lowerSeries = StatisticsAnalysisHelper.CalculateDiffSeries(calculated, new ObservationValue(-factoredStandardDeviation.Value), lowerStdChannel.MetaAttributes);
                var upperSeries = StatisticsAnalysisHelper.CalculateDiffSeries(calculated, factoredStandardDeviation, upperStdChannel.MetaAttributes);

                // The band series are rebuilt on the common calendar so that they line up with the
                // main output from CalculateStatistics.
                lowerSeries = new Series(lowerSeries.Name, lowerSeries.PrimaryName, lowerSeries.Observations, commonCalendar, lowerSeries.MetaAttributes, lowerSeries.Labels);
                upperSeries = new Series(upperSeries.Name, upperSeries.PrimaryName, upperSeries.Observations, commonCalendar, upperSeries.MetaAttributes, upperSeries.Labels);

                lowerStdChannel.Series = lowerSeries;
                upperStdChannel.Series = upperSeries;

            }
            catch (InvalidDateRangeException ex)
            {
                // Only an invalid date range is caught and turned into a message on both bands.
                // Any other exception leaves this method.
                upperStdChannel.ErrorMessage = lowerStdChannel.ErrorMessage = ex.Message;
            }
        }

        /// <summary>
        /// Validates the start and end points against the input calendar, resolves the first index
        /// and the range count, runs the chosen statistic, and returns either a series on the
        /// common calendar or an error message, never both.
        /// </summary>
        private static (Series series, string error) CalculateStatistics(SeriesCalendar commonCalendar, Series inputSeries, StatisticsMethodProperties method, MetaAttributeCollection attributes)
        {
            SeriesCalendar inputCalendar = inputSeries.Calendar;

            PointInTime start = method.Start;
            PointInTime end = method.End;
            // The same errorMessage variable is reused by both checks, so a failure on either
            // start or end returns that check's own message.
            if (!StatisticsAnalysisHelper.IsRangeValidForCalendar(inputCalendar, start, out var errorMessage)
                || !StatisticsAnalysisHelper.IsRangeValidForCalendar(inputCalendar, end, out errorMessage))
            {
                return (null, errorMessage);
            }

            var firstInputCalendarIndex = start != null && !start.IsEmpty
                ? start.GetCalendarIndex(inputCalendar, false)
                : inputSeries.Observations.StartIndex;

            // The count runs from the first index up to the end point, or as the helper decides
            // when no end is set. A negative count means the end lies before the start and is
            // rejected by each method below.
            var calculationRangeCount = StatisticsAnalysisHelper.GetRangeCount(
                inputSeries,
                end,
                firstInputCalendarIndex);

            Series series;
            switch (method.Method)
            {
                case CalculationMethod.None:
                    // None passes the input observations through unchanged, only placing them on
                    // the common calendar with the new attributes.
                    return (new Series(inputSeries.Name, inputSeries.PrimaryName, inputSeries.Observations, commonCalendar, attributes, inputSeries.Labels), null);

                case CalculationMethod.Mean:
                    if (calculationRangeCount < 0)
                    {
                        return (null, "Mean value could not be calculated since end is not after the start");
                    }

                    series = StatisticsAnalysisHelper.CalculateMeanSeries(inputSeries, firstInputCalendarIndex, calculationRangeCount, attributes, method.ExtrapolateValue);
                    break;

                case CalculationMethod.Median:
                    if (calculationRangeCount < 0)
                    {
                        return (null, "Median value could not be calculated since end is not after the start");
                    }

                    series = StatisticsAnalysisHelper.CalculateMedianSeries(inputSeries, firstInputCalendarIndex, calculationRangeCount, attributes, method.ExtrapolateValue);
                    break;

                case CalculationMethod.Min:
                    if (calculationRangeCount < 0)
                    {
                        return (null, "Min value could not be calculated since end is not after the start");
                    }

                    series = StatisticsAnalysisHelper.CalculateMinSeries(inputSeries, firstInputCalendarIndex, calculationRangeCount, attributes, method.ExtrapolateValue);
                    break;

                case CalculationMethod.Line:
                {
                    // Line uses an inclusive last index, so a first index of 4 and a count of 6
                    // give a last index of 9. Both end values must be present, and the last index
                    // must be after the first.
                    int lastInputIndex = firstInputCalendarIndex + calculationRangeCount - 1;

                    if (inputSeries.Observations[firstInputCalendarIndex].IsMissing)
                    {
                        return (null, "Line cannot be calculated since the start value is missing");
                    }

                    if (inputSeries.Observations[lastInputIndex].IsMissing)
                    {
                        return (null, "Line cannot be calculated since the end value is missing");
                    }

                    if (lastInputIndex <= firstInputCalendarIndex)
                    {
                        return (null, "Line cannot be calculated since the end is not after the start");
                    }

                    series = StatisticsAnalysisHelper.CalculateLine(inputSeries, firstInputCalendarIndex, lastInputIndex, attributes, method.ExtrapolateValue);
                    break;
                }
                case CalculationMethod.Max:
                    if (calculationRangeCount < 0)
                    {
                        return (null, "Max value could not be calculated since end is not after the start");
                    }

                    series = StatisticsAnalysisHelper.CalculateMaxSeries(inputSeries, firstInputCalendarIndex, calculationRangeCount, attributes, method.ExtrapolateValue);
                    break;

                case CalculationMethod.Trend:
                    if (calculationRangeCount < 0)
                    {
                        return (null, "Trend could not be calculated since end is not after the start");
                    }

                    series = StatisticsAnalysisHelper.CalculateLinearRegressionSeries(inputSeries, firstInputCalendarIndex, calculationRangeCount, attributes, method.ExtrapolateValue);
                    break;

                case CalculationMethod.ExponentialTrend:
                    if (calculationRangeCount < 0)
                    {
                        return (null, "Exponential trend could not be calculated since end is not after the start");
                    }

                    series = StatisticsAnalysisHelper.CalculateExponentialRegressionSeries(inputSeries, firstInputCalendarIndex, calculationRangeCount, attributes, method.ExtrapolateValue);
                    break;

                case CalculationMethod.Percentile:
                    if (calculationRangeCount < 0)
                    {
                        return (null, "Percentile could not be calculated since end is not after the start");
                    }

                    series = StatisticsAnalysisHelper.CalculatePercentileSeries(inputSeries, method.Percentile, firstInputCalendarIndex, calculationRangeCount, attributes, method.ExtrapolateValue);
                    break;

                case CalculationMethod.Standardize:
                    if (calculationRangeCount < 0)
                    {
                        return (null, "Standardize could not be calculated since end is not after the start");
                    }

                    // Standardize and PercentRank take no ExtrapolateValue, unlike the other
                    // methods.
                    series = StatisticsAnalysisHelper.CalculateStandardizeSeries(inputSeries, firstInputCalendarIndex, calculationRangeCount, attributes);
                    break;

                case CalculationMethod.PercentRank:
                    if (calculationRangeCount < 0)
                    {
                        return (null, "Percent rank could not be calculated since end is not after the start");
                    }

                    series = StatisticsAnalysisHelper.CalculatePercentRankSeries(inputSeries, firstInputCalendarIndex, calculationRangeCount, attributes);

                    break;

                default:
                    // An unknown method value throws instead of returning an error message, so it
                    // leaves DoCalculate as an exception.
                    throw new ArgumentOutOfRangeException(nameof(method), method, "Unknown calculation method for statistics");
            }

            // Ensure that we use the commonCalendar.
            series = new Series(series.Name, series.PrimaryName, series.Observations, commonCalendar, series.MetaAttributes, series.Labels);

            return (series, null);
        }

        private static ChannelCalculationResult FindOutputChannel(CalculationResult result, string channelId)
        {
            // Searches the time series first and then the ordinal series. It returns null if the
            // id is in neither.
            return result.TimeSeries.FindChannelCalculationResult(channelId) ?? result.OrdinalSeries.FindChannelCalculationResult(channelId);
        }

        /// <summary>Creates new ChannelCalculationResult</summary>
        /// <param name="sourceChannel">The input channel the result is calculated from.</param>
        /// <param name="id">The channel's ID.</param>
        /// <param name="analysisDescription">The analysis description</param>
        /// <param name="listId">The list channel ID</param>
        /// <param name="graphHintGroup">The graph hint group</param>
        /// <param name="graphHintType">The graph hint type</param>
        /// <returns>A new ChannelCalculationResult.</returns>
        private static ChannelCalculationResult NewChannelCalculationResult(ChannelCalculationResult sourceChannel, string id, string analysisDescription, string listId, string graphHintGroup = null, string graphHintType = null)
        {
            // The output channel reuses the id for both of the first constructor arguments, copies
            // the source's description, ordinal flag and error message, and starts with no series.
            var attributes = NewAttributeCollection(sourceChannel.MetaAttributes, analysisDescription, graphHintGroup, graphHintType);

            return new ChannelCalculationResult(id, id, sourceChannel.Description, attributes, sourceChannel.IsOrdinal, null)
                   {
                       ErrorMessage = sourceChannel.ErrorMessage,
                       ListId = listId
                   };
        }

        /// <summary>Creates a new Meta Attribute Collection with the attributes corresponding to the specified parameters.</summary>
        /// <param name="parentMetaAttributes">The meta attributes of the input channel</param>
        /// <param name="analysisDescription">The analysis description</param>
        /// <param name="graphHintGroup">The graph hint group</param>
        /// <param name="graphHintType">The graph hint type</param>
        /// <returns>The meta attribute collection for the calendar channel</returns>
        private static MetaAttributeCollection NewAttributeCollection(MetaAttributeCollection parentMetaAttributes, string analysisDescription, string graphHintGroup, string graphHintType)
        {
            // The new collection is built from the parent's attributes, the analysis description
            // is appended, and the graph hints are added only when they are given.
            var metaAttributeCollection = new MetaAttributeCollection(parentMetaAttributes, false);
            MetaAttributeCollectionUtilities.AppendAnalysisDescription(metaAttributeCollection, parentMetaAttributes, analysisDescription);

            if (!string.IsNullOrEmpty(graphHintGroup))
            {
                metaAttributeCollection.Add("CalendarGraphHintGroup", graphHintGroup);
            }

            if (!string.IsNullOrEmpty(graphHintType))
            {
                metaAttributeCollection.Add("CalendarGraphHintType", graphHintType);
            }

            // The collection is made read-only before it is returned, so callers cannot change it
            // afterwards.
            return metaAttributeCollection.MakeReadOnly();
        }
    }
}
