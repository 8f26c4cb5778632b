/*
 * Drives an announce-then-calculate walk over a tree of calculation nodes, running sibling
 * subtrees concurrently on thread-pool tasks. StartAsync resets every node, gives each a status
 * with one-shot announce and calculate counters, and then runs priority passes over the nodes on
 * the path to the target(s) before an optional full pass. The counters make sure a node reached by
 * several passes is announced and calculated at most once. Progress is added up atomically and,
 * like the final completion callback, posted through the foreground scheduler. Consistency checks
 * validate list and series results and report the first problem found to the error sink.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ZallaRen.Common.Assert;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Extensions;
using ZallaRen.Analytics.Document.AnalysisPropertiesTree;
using ZallaRen.AnalyticsProperties;
using ZallaRen.Common;
using ZallaRen.Common.Logging;
using ZallaRen.Communication;
using ZallaRen.Utilities.Async;

namespace ZallaRen.Analytics.Analyses
{
    /// <summary>
    /// Represents the calculation of one target
    /// </summary>
    internal sealed partial class CalculationTask : ICalculationCoordinator, IDisposable
    {
        /// <summary>
        /// Shared by all instances and incremented atomically in StartAsync, so each run gets its
        /// own tag in the log.
        /// </summary>
        private static int CalculationTag;
        /// <summary>
        /// Runs slower than this are logged at info level; faster ones are logged at debug level.
        /// </summary>
        private const int LogThresholdMilliseconds = 1000;

        /// <summary>
        /// the delegate that report progress in the UI thread
        /// </summary>
        private readonly Action<CalculateProgressChangedEventArgs> m_progressChangedDelegate;
        private readonly Action<PartialCalculationResult> m_nodeCompleted;
        private readonly Action<CalculationCompletedState> m_completionDelegate;
        private readonly CalculationTreeNode m_root;
        private readonly AnalysisPropertiesTreeSnapshot m_settings;
        private readonly CancellationTokenSource m_cancellationTokenSource = new CancellationTokenSource();
        private readonly IErrorSink m_errorSink;
        private readonly ILogger m_logger;

        /// <summary>
        /// Entries are added only at the start of StartAsync, before any parallel task starts;
        /// after that the dictionary is only read.
        /// </summary>
        private readonly Dictionary<CalculationTreeNode, CalculationStatus> m_calculationStatus = new Dictionary<CalculationTreeNode, CalculationStatus>();
        private readonly IForeground m_foregroundTaskScheduler;
        /// <summary>
        /// Compared with the number of statuses when progress is posted, to flag whether every node
        /// counts as announced.
        /// </summary>
        private int m_announced;
        /// <summary>
        /// Last posted percentage; read and replaced with CompareExchange so that only one racing
        /// thread posts a given change.
        /// </summary>
        private int m_progressPercentage;
        /// <summary>
        /// Running sum of accepted progress units across all nodes.
        /// </summary>
        private int m_currentProgress;
        /// <summary>
        /// Sum of per-node budgets computed in StartAsync; it is the divisor for the percentage.
        /// </summary>
        private int m_totalProgress;

        /// <summary>
        /// Only stores its dependencies; no work starts until StartAsync is awaited.
        /// </summary>
        public CalculationTask(CalculationTreeNode root, AnalysisPropertiesTreeSnapshot settings, Action<CalculateProgressChangedEventArgs> progressChangedDelegate, Action<PartialCalculationResult> nodeCompleted, Action<CalculationCompletedState> completionDelegate, IErrorSink errorSink, ILogger logger, CalculationContext calculationContext, IForeground foregroundTaskScheduler)
        {
            m_progressChangedDelegate = progressChangedDelegate;
            m_nodeCompleted = nodeCompleted;
            m_completionDelegate = completionDelegate;
            m_root = root;
            m_settings = settings;
            m_errorSink = errorSink;
            m_logger = logger;
            CalculationContext = calculationContext;
            m_foregroundTaskScheduler = foregroundTaskScheduler;
        }

        public CalculationContext CalculationContext { get; }

        public async Task StartAsync()
        {
            // Continues on the default thread-pool scheduler, so the tree walk does not run on the
            // caller's thread.
            await TaskScheduler.Default;

            var tag = Interlocked.Increment(ref CalculationTag);
            // The tag stays on the logical thread stack for the whole run and is popped when the
            // using block ends.
            using (m_logger.LogicalThreadStacks["CalculationTaskTag"].Push(tag.ToString(CultureInfo.InvariantCulture)))
            {
                m_logger.LogDebug("StartAsync");

                var sw = Stopwatch.StartNew();
                // Visits the root and every descendant.
                foreach (var node in new[] { m_root }.SelectRecursive(n => n.Children))
                {
                    node.CalculationResult.CalculationResultState = CalculationResultState.Unannounced;
                    // At first only the target analysis and the nodes that are its parents count
                    // as priority.
                    m_calculationStatus[node] = new CalculationStatus(node.Analysis.NeedDataForAnnouncement, node.IsParentOfOrSame(CalculationContext?.TargetAnalysis));
                    // Each node has a budget of 100 units, or 101 if it does not need data for
                    // announcement. For example, three nodes of which one needs data give 100 +
                    // 101 + 101 = 302.
                    m_totalProgress += node.Analysis.NeedDataForAnnouncement ? 100 : 101;
                }

                if (CalculationContext?.OnlyAnnounce == true)
                {
                    // Priority is rebuilt from scratch in this mode.
                    m_calculationStatus.ForEach(s => s.Value.IsPriority = false);
                    // Priority targets are every node that needs data for announcement, plus the
                    // single target and the target list when they are set.
                    var priority = m_calculationStatus
                        .Where(kv => kv.Value.NeedDataForAnnouncement)
                        .Select(kv => kv.Key.AnalysisId)
                        .ToList();

                    if (CalculationContext.TargetAnalysis is { } ta)
                    {
                        priority.Add(ta);
                    }

                    if (CalculationContext.TargetAnalyses is { } analyses)
                    {
                        priority.AddRange(analyses);
                    }

                    foreach (var (node, status) in m_calculationStatus)
                    {
                        // A node is priority when it is the same as or a parent of any target, so
                        // the walk can reach each target from the root.
                        status.IsPriority = priority.Any(t => node.IsParentOfOrSame(t));
                    }

                    // Calculating first lets nodes that need data get announced through
                    // CalculateAll. The announce pass that follows uses isCalculate true so those
                    // nodes are not skipped, and it is limited to priority nodes only when a
                    // target list was given.
                    await CalculateAll(m_root, true).ConfigureAwait(false);
                    await AnnounceAll(m_root, CalculationContext.TargetAnalyses != null, true).ConfigureAwait(false);
                    sw.Stop();
                    if (sw.ElapsedMilliseconds > LogThresholdMilliseconds)
                    {
                        m_logger.LogInfo($"All is only announced, {sw.ElapsedMilliseconds} ms");
                    }
                    else
                    {
                        m_logger.LogDebug($"All is only announced, {sw.ElapsedMilliseconds} ms");
                    }

                    // Completion is posted to the foreground scheduler and awaited before
                    // returning, so the full pass below never runs in this mode.
                    await m_foregroundTaskScheduler.BeginInvoke(() => m_completionDelegate(new CalculationCompletedState(null, false, null))).ConfigureAwait(false);
                    return;
                }

                // With a target, the priority nodes are announced and calculated first, so the
                // target's branch finishes before the rest of the tree.
                if (CalculationContext?.TargetAnalysis != null)
                {
                    await AnnounceAll(m_root, true, false).ConfigureAwait(false);
                    await CalculateAll(m_root, true).ConfigureAwait(false);
                }

                // The full pass also revisits priority nodes, but their one-shot counters are
                // already spent, so only their children's walks repeat.
                if (CalculationContext?.OnlyToTarget != true)
                {
                    await AnnounceAll(m_root, false, false).ConfigureAwait(false);
                    await CalculateAll(m_root, false).ConfigureAwait(false);
                }

                sw.Stop();
                if (sw.ElapsedMilliseconds > LogThresholdMilliseconds)
                {
                    m_logger.LogInfo($"All is calculated, {sw.ElapsedMilliseconds} ms");
                }
                else
                {
                    m_logger.LogDebug($"All is calculated, {sw.ElapsedMilliseconds} ms");
                }

                await m_foregroundTaskScheduler.BeginInvoke(() => m_completionDelegate(new CalculationCompletedState(null, false, null))).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Returns early for a non-priority node during a priority pass, and also for an
        /// unannounced node that needs data when not called from a calculation; in both cases its
        /// whole subtree is skipped.
        /// </summary>
        private async Task AnnounceAll(CalculationTreeNode node, bool isPriority, bool isCalculate = false)
        {
            CalculationStatus status = m_calculationStatus[node];
            // During a priority pass, a non-priority node ends the walk for its entire subtree.
            if (!status.IsPriority & isPriority)
            {
                return;
            }

            // Nodes that need data are left for CalculateAll, which announces them with
            // isCalculate true.
            if (!status.IsAnnounced && status.NeedDataForAnnouncement && !isCalculate)
            {
                return;
            }

            //announce
            if (status.DecrementAnnouncements() == 0)
            {
                // The counter starts at 1, so only the first caller sees 0; later or concurrent
                // callers get negative values and skip. Children are then walked with isCalculate
                // left false, even when this node was already announced.
                await Announce(node).ConfigureAwait(false);
            }

            //children
            await RunAll(node.Children, n => AnnounceAll(n, isPriority)).ConfigureAwait(false);
        }

        /// <summary>
        /// Same priority filter as AnnounceAll; an unannounced node is announced before it is
        /// calculated.
        /// </summary>
        private async Task CalculateAll(CalculationTreeNode node, bool isPriority)
        {
            CalculationStatus status = m_calculationStatus[node];
            if (!status.IsPriority & isPriority)
            {
                return;
            }

            if (!status.IsAnnounced)
            {
                // Passing isCalculate true bypasses the need-data skip. This call also walks the
                // node's children for announcement.
                await AnnounceAll(node, isPriority, true).ConfigureAwait(false);
            }

            //calculate
            if (status.DecrementCalculations() == 0)
            {
                // One-shot like the announce counter, so each node is calculated at most once
                // across all passes.
                await Calculate(node).ConfigureAwait(false);
            }

            //children
            await RunAll(node.Children, n => CalculateAll(n, isPriority)).ConfigureAwait(false);
        }

        /// <summary>
        /// Each child's work is started with Task.Run, so siblings proceed in parallel. The result
        /// completes once all of them finish and faults if any does; no children gives an already
        /// completed task.
        /// </summary>
        private static Task RunAll(IEnumerable<CalculationTreeNode> nodes, Func<CalculationTreeNode, Task> func)
        {
            return Task.WhenAll(nodes.Select(node => Task.Run(() => func(node))));
        }

        /// <summary>
        /// Returns true without checks when the outputs declare NoList. Otherwise it checks that
        /// each list's channel ids match its meta items one for one, that the channels pointing at
        /// a list match its ids exactly, and that every list is pointed at by some channel. Only
        /// the first failure is reported.
        /// </summary>
        private bool CheckListConsistency(CalculationTreeNode node)
        {
            if (node.Analysis.AnalysisInformation.OutputCapabilities.HasFlag(AnalysisDataCapabilities.NoList))
            {
                return true;
            }

            foreach (var l in node.CalculationResult.Lists.ListChannelCalculationResults)
            {
                if (l.ChannelIds.Count != l.ListMeta.Items.Count)
                {
                    m_errorSink.ReportError(FormattableString.Invariant($"Error in {node.Analysis.AnalysisInformation.DisplayName}: List '{l.Description}' have {l.ChannelIds.Count} channel ids but {l.ListMeta.Items.Count} list meta items"));
                    return false;
                }
            }

            // Channel results without a list id are left out of these checks.
            var listsGroup = node.CalculationResult.AllChannelCalculationResults.Where(c => c.ListId != null).GroupBy(c => c.ListId).ToList();
            // Each group removes its list id from this copy; any ids left afterwards belong to
            // lists that no channel references.
            var lists = node.CalculationResult.Lists.ListChannelCalculationResults.Select(l => l.Id).ToList();

            foreach (var g in listsGroup)
            {
                lists.Remove(g.Key);
                var list = node.CalculationResult.Lists.ListFromListId(g.Key);
                if (list != null)
                {
                    // Copied so removals track matches without touching the result. Each channel
                    // removes one occurrence, so for list [a, b] the channels a and b leave it
                    // empty, while an extra channel c fails.
                    var listChannelIds = list.ChannelIds.ToList();
                    foreach (var channel in g)
                    {
                        if (!listChannelIds.Remove(channel.Id))
                        {
                            m_errorSink.ReportError(FormattableString.Invariant($"Error in {node.Analysis.AnalysisInformation.DisplayName}: ChannelResult with id {channel.Id} have list id {g.Key}, but it is not present in list"));
                            return false;
                        }
                    }

                    if (listChannelIds.Count != 0)
                    {
                        m_errorSink.ReportError(FormattableString.Invariant($"Error in {node.Analysis.AnalysisInformation.DisplayName}: List has channel id(s) {string.Join(", ", listChannelIds)}, but no channels with these ids exists"));
                        return false;
                    }
                }
                else
                {
                    m_errorSink.ReportError(FormattableString.Invariant($"Error in {node.Analysis.AnalysisInformation.DisplayName}: ChannelResult with id(s) {string.Join(", ", g.Select(c => c.Id))} have list id {g.Key}, but no list with that id exists"));
                    return false;
                }
            }

            if (lists.Count != 0)
            {
                m_errorSink.ReportError(FormattableString.Invariant($"Error in {node.Analysis.AnalysisInformation.DisplayName}: Result has list(s) with id {string.Join(", ", lists)}, but no channels with these list ids exists"));
                return false;
            }

            return true;
        }

        /// <summary>
        /// Checks only when the output or transitive capabilities include InternalTimeSeries. On
        /// failure the node's calculation state is cleared and false is returned.
        /// </summary>
        private bool CheckTimeSeriesConsistency(CalculationTreeNode node)
        {
            if ((node.Analysis.AnalysisInformation.OutputCapabilities | node.Analysis.AnalysisInformation.TransitiveCapabilities).HasFlag(AnalysisDataCapabilities.InternalTimeSeries) &&
                !CheckCalculationResultConsistency(node.CalculationResult.TimeSeries.ChannelCalculationResults, node.Analysis.AnalysisInformation.AnalysisName))
            {
                CancelledDuringCalculate(node, true);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Same as the time-series check, but for ordinal series gated on the OrdinalTimeSeries
        /// capability.
        /// </summary>
        private bool CheckOrdinalSeriesConsistency(CalculationTreeNode node)
        {
            if ((node.Analysis.AnalysisInformation.OutputCapabilities | node.Analysis.AnalysisInformation.TransitiveCapabilities).HasFlag(AnalysisDataCapabilities.OrdinalTimeSeries) &&
                !CheckCalculationResultConsistency(node.CalculationResult.OrdinalSeries.ChannelCalculationResults, node.Analysis.AnalysisInformation.AnalysisName))
            {
                CancelledDuringCalculate(node, true);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Each channel must carry exactly one of ErrorMessage and Series. Every series must match
        /// IsOrdinal, share one calendar instance, and carry a Frequency attribute equal to that
        /// calendar's frequency name. An empty sequence passes.
        /// </summary>
        private bool CheckCalculationResultConsistency(IEnumerable<ChannelCalculationResult> channelCalculationResults, string analysisName)
        {
            SeriesCalendar? calendar = null;
            string? frequencyName = null;

            foreach (var channelResult in channelCalculationResults)
            {
                // Rejects both 'neither set' and 'both set'.
                if (channelResult.ErrorMessage == null && channelResult.Series == null ||
                    channelResult.ErrorMessage != null && channelResult.Series != null)
                {
                    m_errorSink.ReportError("One or more of the calculation results are inconsistent in '{0}'. ErrorMessage and Series are {1} for channel '{2}'.",
                        analysisName, channelResult.ErrorMessage == null ? "null" : "set", channelResult.Id);
                    return false;
                }

                var resultSeries = channelResult.Series;
                if (resultSeries != null)
                {
                    // Parsed as (frequency == Ordinal) != IsOrdinal. The cast throws if the
                    // calendar is not a GenesisCalendar.
                    if (((GenesisCalendar)resultSeries.Calendar).Frequency == SeriesCalendarFrequency.Ordinal != channelResult.IsOrdinal)
                    {
                        m_errorSink.ReportError("The calculation results are inconsistent in '{0}' for series '{1}'. The calendar frequency does not match the result type IsOrdinal={2}.",
                            analysisName, resultSeries.Name, channelResult.IsOrdinal);
                        return false;
                    }

                    if (calendar == null)
                    {
                        calendar = resultSeries.Calendar;
                        // Taken from the first series; because later series must be the same
                        // instance, this name holds for all of them.
                        frequencyName = WellKnownAttributeNames.FrequencyToString(((GenesisCalendar)resultSeries.Calendar).Frequency);
                    }
                    else
                    {
                        // Reference equality is required, so two equal but distinct calendar
                        // objects still fail.
                        if (!ReferenceEquals(calendar, resultSeries.Calendar))
                        {
                            m_errorSink.ReportError("The calculation results are inconsistent in '{0}'. All series must have the same calendar instance.", analysisName);
                            return false;
                        }
                    }

                    // A missing Frequency attribute is an error in its own right.
                    if (resultSeries.MetaAttributes.TryGetFirstValue("Frequency", out string metadataFrequency))
                    {
                        if (frequencyName != metadataFrequency)
                        {
                            m_errorSink.ReportError("The calculation results are inconsistent in '{0}' for series '{1}'. The calendar frequency '{2}' does not match the metadata '{3}'.",
                                analysisName, resultSeries.Name, frequencyName, metadataFrequency);
                            return false;
                        }
                    }
                    else
                    {
                        m_errorSink.ReportError(
                            "The frequency is not specified in '{0}' for series '{1}'",
                            analysisName, resultSeries.Name);
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Logs the cancellation, and only when clear is true wipes the whole result with ClearAll.
        /// </summary>
        private void CancelledDuringAnnounce(CalculationTreeNode node, bool clear)
        {
            m_logger.LogDebug("Announce cancelled");
            if (clear)
            {
                node.CalculationResult.ClearAll();
            }
        }

        /// <summary>
        /// Logs the cancellation, and when clear is true clears only the calculation state; the
        /// consistency checks call it this way.
        /// </summary>
        private void CancelledDuringCalculate(CalculationTreeNode node, bool clear)
        {
            m_logger.LogDebug("Calculate cancelled");
            if (clear)
            {
                node.CalculationResult.ClearAllCalculationState();
            }
        }

        /// <summary>
        /// The flag check keeps repeated calls from logging more than once.
        /// </summary>
        public void CalculateCancel()
        {
            if (!m_cancellationTokenSource.IsCancellationRequested)
            {
                m_logger.LogDebug("Setting flag for cancelling calculation");
                m_cancellationTokenSource.Cancel();
            }
        }

        public bool CancellationPending => m_cancellationTokenSource.IsCancellationRequested;

        /// <summary>
        /// Falls back to DownloadIfExpired when the context yields null.
        /// </summary>
        public CachePreference CachePreference => CalculationContext?.CachePreference ?? CachePreference.DownloadIfExpired;

        /// <summary>
        /// Reading the token after Dispose throws, since the source is disposed.
        /// </summary>
        public CancellationToken CancellationToken => m_cancellationTokenSource.Token;

        /// <summary>
        /// Per-node state shared by the parallel walks. The counters change only through
        /// Interlocked calls; IsPriority is written only in StartAsync before the passes begin.
        /// </summary>
        private sealed class CalculationStatus
        {
            private int m_remainingAnnouncements;
            private int m_remainingCalculations;
            private int m_calculationProgress;

            public CalculationStatus(bool needDataForAnnouncement, bool isPriority)
            {
                NeedDataForAnnouncement = needDataForAnnouncement;
                IsPriority = isPriority;
                m_remainingAnnouncements = 1;
                m_remainingCalculations = 1;
            }

            public bool NeedDataForAnnouncement { get; }

            public int CalculationProgress => m_calculationProgress;

            public bool IsPriority { get; set; }

            /// <summary>
            /// Becomes true at the first decrement, which happens before the announcement itself
            /// has finished.
            /// </summary>
            public bool IsAnnounced => m_remainingAnnouncements != 1;

            public int DecrementAnnouncements()
            {
                return Interlocked.Decrement(ref m_remainingAnnouncements);
            }

            public int DecrementCalculations()
            {
                return Interlocked.Decrement(ref m_remainingCalculations);
            }

            /// <summary>
            /// Returns the node's new total, which the caller uses to enforce the 100-unit cap.
            /// </summary>
            public int AddProgress(int incrementProgress)
            {
                return Interlocked.Add(ref m_calculationProgress, incrementProgress);
            }
        }

        public void Dispose()
        {
            m_cancellationTokenSource?.Dispose();
        }

        /// <summary>
        /// Ignores task ids that are not nodes and increments outside 0 to 100. An increment that
        /// pushes a node past 100 is dropped entirely: a node at 90 that gets +20 reaches 110, so
        /// nothing is added to the overall total and the node keeps contributing 90.
        /// </summary>
        public void IncrementProgress(object taskId, int progressIncrease)
        {
            if (!(taskId is CalculationTreeNode t))
            {
                return;
            }

            if (progressIncrease < 0 || progressIncrease > 100)
            {
                return;
            }

            // The indexer throws for a node outside this task's tree.
            if (m_calculationStatus[t].AddProgress(progressIncrease) > 100)
            {
                return;
            }

            IncrementProgress(progressIncrease, false);
        }

        /// <summary>
        /// Needs m_totalProgress from StartAsync, since it is zero before that. The percentage uses
        /// integer division: 151 units out of 302 give 50. A report is posted only when the
        /// percentage changes, or always when forced.
        /// </summary>
        private void IncrementProgress(int amount, bool forceReporting)
        {
            // Read before the add, so racing callers compare against the value they saw.
            var oldProgressPercentage = m_progressPercentage;
            var progress = Interlocked.Add(ref m_currentProgress, amount);
            var newProgressPercentage = (progress * 100) / m_totalProgress;
            if (forceReporting || oldProgressPercentage != newProgressPercentage)
            {
                var v = Interlocked.CompareExchange(ref m_progressPercentage, newProgressPercentage, oldProgressPercentage);
                // A forced report is posted even when another thread won the exchange.
                if (v == oldProgressPercentage || forceReporting)
                {
                    try
                    {
                        // Computed when the report is posted; the post itself is not awaited.
                        var allAnnounced = m_calculationStatus.Count == m_announced;
                        m_foregroundTaskScheduler.BeginInvoke(() => m_progressChangedDelegate(new CalculateProgressChangedEventArgs(newProgressPercentage, allAnnounced, CancellationPending)));
                    }
                    catch (InvalidOperationException ex)
                    {
                        // Only InvalidOperationException from posting is caught; other exceptions
                        // propagate to the caller.
                        m_logger.LogDebug(ex, "There was an exception posting progress data. Possibly, the task was already completed.");
                    }
                }
            }
        }
    }
}
