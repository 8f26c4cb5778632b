/*
 * Runs one announce-and-calculate job over a tree of analysis nodes and reports progress,
 * completion and a result snapshot. StartAsync moves onto the thread pool and walks the tree
 * children-before-parent to build a CalculationStatus for each node and the progress total. It
 * then runs passes that first cover only priority nodes (those for which IsParentOfOrSame holds
 * for some target) and then, unless OnlyToTarget is set, the whole tree. Each pass recurses from
 * the root and fans children out onto the thread pool. The one-shot counters in CalculationStatus
 * make sure each node is announced and calculated at most once, even when several passes reach it.
 * Progress and completion go to the foreground scheduler through the supplied delegates, and the
 * class also checks list and series consistency of results and carries the ICalculationCoordinator
 * cancellation and progress members.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Threading.Tasks.Dataflow;
using ZallaRen.AnalyticsProperties;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Extensions;
using ZallaRen.Common.Logging;
using ZallaRen.Communication;
using ZallaRen.Utilities;
using ZallaRen.Utilities.Async;
using ZallaRen.Analytics.Document;
using static ZallaRen.Analytics.Document.AnalysisPropertiesTree;
using ZallaRen.UsageStatistics;

namespace ZallaRen.Analytics.Analyses
{
    internal sealed partial class CalculationTask : ICalculationCoordinator, IDisposable
    {
        /// <summary>
        /// Shared by every instance and incremented once per StartAsync to number the run in the
        /// log tag; Interlocked keeps the numbers distinct when runs start concurrently.
        /// </summary>
        private static int CalculationTag = 0;
        /// <summary>
        /// Runs that take longer than this are logged at Info level instead of Debug.
        /// </summary>
        private const int LogThresholdMilliseconds = 1000;
        private readonly Action<CalculateProgressChangedEventArgs> m_progressChangedDelegate;
        private readonly Action<PartialCalculationResult> m_nodeCompleted;
        private readonly Action<CalculationCompletedState> m_completionDelegate;
        private readonly CalculationTreeNode m_root;
        private readonly AnalysisPropertiesTreeSnapshot m_settings;
        private readonly IErrorSink m_errorSink;
        private readonly ILogger m_logger;
        private readonly IForeground m_foregroundTaskScheduler;
        private readonly IUsageCounter m_usageCounter;
        /// <summary>
        /// Compared with the node count in m_calculationStatus to tell the progress handler whether
        /// every node has been announced.
        /// </summary>
        private int m_announced;
        /// <summary>
        /// Last percentage that was posted; IncrementProgress swaps it with CompareExchange so that
        /// only one thread posts a given change.
        /// </summary>
        private int m_progressPercentage;
        /// <summary>
        /// Running sum of progress units, added with Interlocked from any thread.
        /// </summary>
        private int m_currentProgress;
        /// <summary>
        /// Sum of units fixed in StartAsync: 100 per node, plus 1 more for a node whose analysis
        /// does not need data for announcement.
        /// </summary>
        private int m_totalProgress;

        public CalculationTask(
            CalculationTreeNode root,
            AnalysisPropertiesTreeSnapshot settings,
            Action<CalculateProgressChangedEventArgs> progressChangedDelegate,
            Action<PartialCalculationResult> nodeCompleted,
            Action<CalculationCompletedState> completionDelegate,
            IErrorSink errorSink,
            ILogger logger,
            CalculationContext calculationContext,
            IForeground foregroundTaskScheduler,
            IUsageCounter usageCounter)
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
            m_usageCounter = usageCounter;
        }

        /// <summary>
        /// Filled only by the setup loop in StartAsync before any pass starts, so the concurrent
        /// passes and IncrementProgress only read it.
        /// </summary>
        private readonly Dictionary<CalculationTreeNode, CalculationStatus> m_calculationStatus = new Dictionary<CalculationTreeNode, CalculationStatus>();

        public async Task<CalculationResultSnapshot> StartAsync()
        {
            // Creating an opportunity to set the thread as a background thread (IsBackground = true).
            // If the CalculationTask thread is not a background thread, it will block the application on exit.
            await TaskScheduler.Default;

            // The pushed value labels every log line of this run and is popped when the using
            // block ends, including when an await throws.
            using (var tag = m_logger.LogicalThreadStacks["CalculationTaskTag"].Push((Interlocked.Increment(ref CalculationTag)).ToString(CultureInfo.InvariantCulture)))
            {
                m_logger.LogDebug("StartAsync");
                var stopWatch = Stopwatch.StartNew();

                // A null context gives an empty target set and onlyToTarget false, so there is no
                // priority pass and everything runs in the full pass.
                var targetSet = CalculationContext?.TargetAnalyses;
                var targets = targetSet != null ? new HashSet<Guid>(targetSet) : new HashSet<Guid>();
                var onlyToTarget = CalculationContext?.OnlyToTarget == true;

                // Maps each visited node to its childNeedsData value, so a parent can see whether
                // any deeper node needs data for announcement.
                var seen = new Dictionary<CalculationTreeNode, bool>();
                // Children come before their parent, so seen already holds an entry for every
                // child when the parent is processed.
                foreach (var node in m_root.Yield().SelectChildrenBeforeParent(n => n.Children))
                {
                    bool isPriorityNode = targets.Any(t => node.IsParentOfOrSame(t));
                    if (isPriorityNode || !onlyToTarget)
                    {
                        // With OnlyToTarget, nodes that are not priority keep their previous
                        // result state because no pass will visit them.
                        node.CalculationResult.CalculationResultState = CalculationResultState.Unannounced;
                    }

                    // Because && binds tighter than ||, a child's own flag only counts for a
                    // priority node, while a child's seen value counts for any node. For example,
                    // with OnlyToTarget a non-priority parent whose leaf child needs data gets
                    // false.
                    bool childNeedsData = onlyToTarget
                        ? node.Children.Any(c => isPriorityNode && c.Analysis.NeedDataForAnnouncement || seen.GetValueOrDefault(c))
                        : node.Children.Any(c => c.Analysis.NeedDataForAnnouncement || seen.GetValueOrDefault(c));
                    seen[node] = childNeedsData;
                    // Both counters start at one; the passes below decide through them which
                    // caller does the announcement and the calculation.
                    m_calculationStatus[node] = new CalculationStatus(node.Analysis.NeedDataForAnnouncement, isPriorityNode)
                    {
                        ChildNeedDataForAnnouncement = childNeedsData
                    };
                    // Two nodes, one needing data and one not, give 100 + 101 = 201 units; each
                    // node can report at most 100 through IncrementProgress.
                    m_totalProgress += node.Analysis.NeedDataForAnnouncement ? 100 : 100 + 1;
                }

                // announce/calculate with focus on priority targets
                if (CalculationContext?.OnlyAnnounce == true)
                {
                    if (targets.Count > 0)
                    {
                        // Priority first: calculate the nodes whose subtrees hold need-data nodes,
                        // then announce every priority node.
                        await CalculateNodesBeforeNeedData(m_root, true).ConfigureAwait(false);
                        await AnnounceAll(m_root, true).ConfigureAwait(false);
                    }

                    // Full pass over the tree; nodes already handled in the priority pass are
                    // skipped by their spent counters.
                    if (CalculationContext?.OnlyToTarget != true)
                    {
                        await CalculateNodesBeforeNeedData(m_root, false).ConfigureAwait(false);
                        await AnnounceAll(m_root, false).ConfigureAwait(false);
                    }
                    stopWatch.Stop();

                    if (stopWatch.ElapsedMilliseconds > LogThresholdMilliseconds)
                    {
                        m_logger.LogInfo($"All is only announced, {stopWatch.ElapsedMilliseconds} ms");
                    }
                    else
                    {
                        m_logger.LogDebug($"All is only announced, {stopWatch.ElapsedMilliseconds} ms");
                    }

                    // Completion runs on the foreground scheduler with false as the second
                    // argument, unlike the failure helpers further down.
                    await m_foregroundTaskScheduler.BeginInvoke(() =>
                    {
                        m_completionDelegate(new CalculationCompletedState(null, false, null));
                    }).ConfigureAwait(false);
                }
                else // calculate
                {
                    if (targets.Count > 0)
                    {
                        // Announce priority nodes up to the need-data boundary, then calculate
                        // them; CalculateAll announces each need-data node only after its parent
                        // is calculated.
                        await AnnounceAllUpToNeedData(m_root, true).ConfigureAwait(false);
                        await CalculateAll(m_root, true).ConfigureAwait(false);
                    }

                    if (CalculationContext?.OnlyToTarget != true)
                    {
                        // In this mode the nodes outside the target pass are only announced, after
                        // the nodes leading to need-data nodes are calculated; only targets get
                        // full calculation.
                        if (CalculationContext?.CalculationType == CalculationKind.AnnounceAllAndCalculateToTarget)
                        {
                            await CalculateNodesBeforeNeedData(m_root, false).ConfigureAwait(false);
                            await AnnounceAll(m_root, false).ConfigureAwait(false);
                        }
                        else
                        {
                            await AnnounceAllUpToNeedData(m_root, false).ConfigureAwait(false);
                            await CalculateAll(m_root, false).ConfigureAwait(false);
                        }
                    }
                    stopWatch.Stop();

                    if (stopWatch.ElapsedMilliseconds > LogThresholdMilliseconds)
                    {
                        m_logger.LogInfo($"All is calculated, {stopWatch.ElapsedMilliseconds} ms");
                    }
                    else
                    {
                        m_logger.LogDebug($"All is calculated, {stopWatch.ElapsedMilliseconds} ms");
                    }

                    await m_foregroundTaskScheduler.BeginInvoke(() =>
                    {
                        m_completionDelegate(new CalculationCompletedState(null, false, null));
                    }).ConfigureAwait(false);
                }
                
                // With OnlyToTarget the snapshot holds priority nodes only; otherwise it holds
                // every node in the tree.
                return BuildResultSnapshot(onlyToTarget);
            } 
        }

        private CalculationResultSnapshot BuildResultSnapshot(bool onlyPriorityTargets)
        {
            // Each entry wraps the node's CalculationResult in a FullReadOnlyCalculationResult,
            // keyed by AnalysisId.
            IEnumerable<CalculationTreeNode> nodes = onlyPriorityTargets ? m_calculationStatus.Where(kvp => kvp.Value.IsPriority).Select(kvp => kvp.Key) : m_calculationStatus.Keys;
            return new CalculationResultSnapshot(true, nodes.ToDictionary(n => n.AnalysisId, n => new FullReadOnlyCalculationResult(n.CalculationResult)));
        }

        /// <summary>
        /// Per-node state shared by the concurrent passes. Each counter starts at 1, and
        /// Interlocked.Decrement returns 0 to exactly one caller. That caller does the work; later
        /// calls get negative values and do nothing.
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

            public bool ChildNeedDataForAnnouncement { get; set; }

            public int CalculationProgress => this.m_calculationProgress;

            public bool IsPriority { get; set; }
            /// <summary>
            /// True as soon as any caller has decremented the announcement counter, which can be
            /// before that caller's Announce has finished.
            /// </summary>
            public bool IsAnnounced => this.m_remainingAnnouncements != 1;

            public int DecrementAnnouncements()
            {
                return Interlocked.Decrement(ref this.m_remainingAnnouncements);
            }

            public int DecrementCalculations()
            {
                return Interlocked.Decrement(ref this.m_remainingCalculations);
            }

            public int AddProgress(int incrementProgress)
            {
                // Returns the node's new total, which IncrementProgress uses to drop increments
                // past 100.
                return Interlocked.Add(ref this.m_calculationProgress, incrementProgress);
            }
        }

        /// <summary>
        /// Gets the calculation context.
        /// </summary>
        /// <value>
        /// The calculation context.
        /// </value>
        public CalculationContext CalculationContext { get; }

        /// <summary>
        /// Announce all predecessors, except ancestors who need data for announcement first.
        /// Calculation of a node is called when all predecessors except ancestors who need data for announcement first are announced.
        /// Furthermore, the node is only calculated if the node does not need data for announcement first.
        /// </summary>
        /// <param name="node">The node from which to start announcing and calculating</param>
        /// <param name="isPriority">If set to <c>true</c>, we focus on announcing and calculating priority nodes first.</param>
        private Task AnnounceAllUpToNeedData(CalculationTreeNode node, bool isPriority)
        {
            // Passing isCalculate false makes the walk stop at nodes that need data for
            // announcement, without visiting their subtrees.
            return this.TryAnnounceAll(node, isPriority, false);
        }

        private async Task TryAnnounceAll(CalculationTreeNode node, bool isPriority, bool isCalculate = false)
        {
            var informationItem = this.m_calculationStatus[node];
            // In a priority pass a non-priority node ends the walk for its whole subtree.
            if (!informationItem.IsPriority && isPriority)
            {
                return;
            }

            // A need-data node is announced here only when called from CalculateAll, which reaches
            // it after its parent's Calculate has been awaited.
            if (!informationItem.IsAnnounced && informationItem.NeedDataForAnnouncement && !isCalculate)
            {
                return;
            }

            // A node that is already announced gets a negative count here, so it is not announced
            // again, but the walk still continues into its children.
            if (informationItem.DecrementAnnouncements() == 0)
            {
                await this.Announce(node).ConfigureAwait(false);
            }

            // Children always continue with isCalculate false, so the walk stops again at the next
            // need-data node.
            await RunAll(node.Children, n => this.AnnounceAllUpToNeedData(n, isPriority)).ConfigureAwait(false);
        }
    
        /// <summary>
        /// All predecessors must be to be announced prior to calculation.
        /// Calculation of a node is called when all predecessors are announced.
        /// </summary>
        /// <param name="node">The node from which to start announcing and calculating</param>
        /// <param name="isPriority">If set to <c>true</c>, we focus on announcing and calculating priority nodes first.</param>
        private async Task CalculateAll(CalculationTreeNode node, bool isPriority)
        {
            var informationItem = this.m_calculationStatus[node];
            if (!informationItem.IsPriority && isPriority)
            {
                return;
            }

            // Besides announcing this node, this also walks its subtree down to the next need-data
            // nodes.
            if (!informationItem.IsAnnounced)
            {
                await this.TryAnnounceAll(node, isPriority, isCalculate: true).ConfigureAwait(false);
            }

            // Only the caller that takes the counter from 1 to 0 calculates, so a node reached by
            // both passes is calculated once.
            if (informationItem.DecrementCalculations() == 0)
            {
                await this.Calculate(node).ConfigureAwait(false);
            }

            // Children start only after this node's Calculate has been awaited, so a parent is
            // always calculated before its children in this pass.
            await RunAll(node.Children, n => this.CalculateAll(n, isPriority)).ConfigureAwait(false);
        }

        /// <summary>
        /// All nodes must be announced.
        /// </summary>
        /// <param name="node">The node from which to start announcing and calculating</param>
        /// <param name="isPriority">If set to <c>true</c>, we focus on announcing and calculating priority nodes first.</param>
        private async Task AnnounceAll(CalculationTreeNode node, bool isPriority)
        {
            var informationItem = this.m_calculationStatus[node];
            if (!informationItem.IsPriority && isPriority)
            {
                return;
            }

            // Checking IsAnnounced first avoids extra decrements, while the decrement still
            // settles a race between two callers.
            if (!informationItem.IsAnnounced)
            {
                if (informationItem.DecrementAnnouncements() == 0)
                {
                    await this.Announce(node).ConfigureAwait(false);
                }
            }

            await RunAll(node.Children, n => this.AnnounceAll(n, isPriority)).ConfigureAwait(false);
        }

        /// <summary>
        /// All predecessors that do not need data for announcement must be announced prior to calculation.
        /// Calculation of a node is called when all predecessors are announced that does not need data for announcement.
        /// </summary>
        /// <param name="node">The node from which to start announcing and calculating</param>
        /// <param name="isPriority">If set to <c>true</c>, we focus on announcing and calculating priority nodes first.</param>
        private async Task CalculateNodesBeforeNeedData(CalculationTreeNode node, bool isPriority)
        {
            // Announces and calculates only the nodes whose subtrees contain a need-data node, so
            // that a later AnnounceAll can announce those need-data nodes.
            var informationItem = this.m_calculationStatus[node];
            if (isPriority && !informationItem.IsPriority)
            {
                return;
            }

            // The flag already covers the whole subtree through seen, so the walk ends here when
            // nothing below needs data.
            if (!informationItem.ChildNeedDataForAnnouncement)
            {
                return;
            }

            if (!informationItem.IsAnnounced)
            {
                if (informationItem.DecrementAnnouncements() == 0)
                {
                    await this.Announce(node).ConfigureAwait(false);
                }
            }

            if (informationItem.DecrementCalculations() == 0)
            {
                await this.Calculate(node).ConfigureAwait(false);
            }

            await RunAll(node.Children, n => this.CalculateNodesBeforeNeedData(n, isPriority)).ConfigureAwait(false);
        }

        /// <summary>
        /// Runs the function for each node on the thread pool.
        /// </summary>
        /// <param name="nodes">The nodes to run the function for</param>
        /// <param name="func">The function to execute</param>
        /// <returns>A task that completes when all functions have completed</returns>
        private static Task RunAll(IEnumerable<CalculationTreeNode> nodes, Func<CalculationTreeNode, Task> func)
        {
            // Each child runs through Task.Run, so siblings proceed in parallel; an empty child
            // list yields a completed task, which ends the recursion at leaves. A fault in any
            // child surfaces through WhenAll to the awaiting caller.
            return Task.WhenAll(nodes.Select(node => Task.Run(() => func(node))));
        }

        /// <summary>
        /// Reports the first mismatch between the result's lists and the list ids on its channel
        /// results to the error sink and returns false at once; true means everything matched.
        /// </summary>
        private bool CheckListConsistency(CalculationTreeNode node)
        {
            // With Source (the analysis makes the lists), the node is accepted without any of the list checks
            // below.
            if (node.Analysis.AnalysisInformation.OutputCapabilities.HasFlag(AnalysisDataCapabilities.Source))
            {
                return true;
            }

            foreach (var result in node.CalculationResult.Lists.ListChannelCalculationResults)
            {
                // Each list must have exactly one meta item per channel id; for example, 3 ids
                // against 2 items fails.
                if (result.ChannelIds.Count != result.ListMeta.Items.Count)
                {
                    m_errorSink.ReportError($"Error in {node.Analysis.AnalysisInformation.DisplayName}: List '{result.Description}' have {result.ChannelIds.Count} channel ids but {result.ListMeta.Items.Count} list meta items");
                    return false;
                }
            }

            // Channel results with a list id, grouped so that each group can be compared with the
            // list of the same id.
            var listChannelCalculationResults = node.CalculationResult.AllChannelCalculationResults
                .Where(c => c.ListId != null)
                .GroupBy(c => c.ListId)
                .ToList();

            // List ids not yet matched by any channel group; anything left after the loop is a
            // list that no channel refers to.
            var parentListChannels = node.CalculationResult.Lists.ListChannelCalculationResults
                .Select(l => l.Id)
                .ToList();

            foreach (var listChannelCalculationResult in listChannelCalculationResults)
            {
                // List.Remove drops one occurrence, so a list id listed twice leaves one behind
                // and fails the final check.
                parentListChannels.Remove(listChannelCalculationResult.Key);

                var listChannelData = node.CalculationResult.Lists.ListFromListId(listChannelCalculationResult.Key);
                if (listChannelData == null)
                {
                    m_errorSink.ReportError($"Error in {node.Analysis.AnalysisInformation.DisplayName}: ChannelResult with id(s) {string.Join(", ", listChannelCalculationResult.Select(c => c.Id))} have list id {listChannelCalculationResult.Key}, but no list with that id exists");
                    return false;
                }

                // A working copy, so that removing matched ids does not change the list data.
                var listChannelDataChannelList = listChannelData.ChannelIds.ToList();

                foreach (var c in listChannelCalculationResult)
                {
                    // Remove also fails when two channel results share one id and the list holds
                    // it once.
                    if (!listChannelDataChannelList.Remove(c.Id))
                    {
                        m_errorSink.ReportError($"Error in {node.Analysis.AnalysisInformation.DisplayName}: ChannelResult with id {c.Id} have list id {listChannelCalculationResult.Key}, but it is not present in list");
                        return false;
                    }
                }

                // Ids left over belong to the list but to none of its channel results.
                if (listChannelDataChannelList.Count != 0)
                {
                    m_errorSink.ReportError($"Error in {node.Analysis.AnalysisInformation.DisplayName}: List has channel id(s) {string.Join(", ", listChannelDataChannelList)}, but no channels with these ids exists");
                    return false;
                }
            }

            if (parentListChannels.Count != 0)
            {
                m_errorSink.ReportError($"Error in {node.Analysis.AnalysisInformation.DisplayName}: Result has list(s) with id {string.Join(", ", parentListChannels)}, but no channels with these list ids exists");
                return false;
            }

            return true;
        }

        private bool CheckTimeSeriesConsistency(CalculationTreeNode node)
        {
            // Checked when the output or the transitive capabilities include TimeSeries; on
            // failure the node's calculation state is cleared.
            if ((node.Analysis.AnalysisInformation.OutputCapabilities | node.Analysis.AnalysisInformation.TransitiveCapabilities).HasFlag(AnalysisDataCapabilities.TimeSeries))
            {
                if (!CheckCalculationResultConsistency(node.CalculationResult.TimeSeries.ChannelCalculationResults, node.Analysis.AnalysisInformation.AnalysisName))
                {
                    this.CancelledDuringCalculate(node, true);
                    return false;
                }
            }

            return true;
        }

        private bool CheckOrdinalSeriesConsistency(CalculationTreeNode node)
        {
            // Same check as for time series, for ordinal series.
            if ((node.Analysis.AnalysisInformation.OutputCapabilities | node.Analysis.AnalysisInformation.TransitiveCapabilities).HasFlag(AnalysisDataCapabilities.OrdinalSeries))
            {
                if (!CheckCalculationResultConsistency(node.CalculationResult.OrdinalSeries.ChannelCalculationResults, node.Analysis.AnalysisInformation.AnalysisName))
                {
                    this.CancelledDuringCalculate(node, true);
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Rules for every channel: exactly one of ErrorMessage and Series is set; an ordinal
        /// calendar goes with IsOrdinal and no other frequency does; all series share one calendar
        /// instance; and each series carries a Frequency meta attribute equal to that calendar's
        /// frequency. An empty sequence passes.
        /// </summary>
        private bool CheckCalculationResultConsistency(IEnumerable<ChannelCalculationResult> channelCalculationResults, string analysisName)
        {
            // Set from the first series and used as the reference for every later one.
            SeriesCalendar seriesCalendar = null;
            string seriesFrequency = null;

            foreach (var channelCalculationResult in channelCalculationResults)
            {
                // A channel with neither value, or with both, fails; the message says "null" for
                // the first case and "set" for the second.
                if ((channelCalculationResult.ErrorMessage == null && channelCalculationResult.Series == null) || (channelCalculationResult.ErrorMessage != null && channelCalculationResult.Series != null))
                {
                    m_errorSink.ReportError(
                        "One or more of the calculation results are inconsistent in '{0}'. ErrorMessage and Series are {1} for channel '{2}'.",
                        analysisName,
                        channelCalculationResult.ErrorMessage == null ? "null" : "set",
                        channelCalculationResult.Id);
                    return false;
                }

                if (channelCalculationResult.Series != null)
                {
                    // The cast throws InvalidCastException if a calendar is not a GenesisCalendar.
                    if ((((GenesisCalendar)channelCalculationResult.Series.Calendar).Frequency == SeriesCalendarFrequency.Ordinal) != channelCalculationResult.IsOrdinal)
                    {
                        m_errorSink.ReportError(
                            "The calculation results are inconsistent in '{0}' for series '{1}'. The calendar frequency does not match the result type IsOrdinal={2}.",
                            analysisName,
                            channelCalculationResult.Series.Name,
                            channelCalculationResult.IsOrdinal);
                        return false;
                    }

                    if (seriesCalendar is null)
                    {
                        seriesCalendar = channelCalculationResult.Series.Calendar;
                        seriesFrequency = WellKnownAttributeNames.FrequencyToString(((GenesisCalendar)channelCalculationResult.Series.Calendar).Frequency);
                    }
                    else if (!ReferenceEquals(seriesCalendar, channelCalculationResult.Series.Calendar))
                    {
                        m_errorSink.ReportError("The calculation results are inconsistent in '{0}'. All series must have the same calendar instance.", analysisName);
                        return false;
                    }

                    // The string from FrequencyToString must equal the series' first Frequency
                    // meta value, and a series without that attribute fails.
                    if (channelCalculationResult.Series.MetaAttributes.TryGetFirstValue("Frequency", out string channelcalculationResultSeriesMetaAttributesFrequency))
                    {
                        if (seriesFrequency != channelcalculationResultSeriesMetaAttributesFrequency)
                        {
                            m_errorSink.ReportError(
                                "The calculation results are inconsistent in '{0}' for series '{1}'. The calendar frequency '{2}' does not match the metadata '{3}'.",
                                analysisName,
                                channelCalculationResult.Series.Name,
                                seriesFrequency,
                                channelcalculationResultSeriesMetaAttributesFrequency);
                            return false;
                        }
                    }
                    else
                    {
                        m_errorSink.ReportError("The frequency is not specified in '{0}' for series '{1}'", analysisName, channelCalculationResult.Series.Name);
                        return false;
                    }
                }
            }

            return true;
        }

        private void CancelledDuringAnnounce(CalculationTreeNode node, bool clear)
        {
            m_logger.LogDebug("Announce cancelled");

            if (clear)
            {
                // ClearAll is used when cancelled while announcing, so the whole result is reset.
                node.CalculationResult.ClearAll();
            }
        }

        private void CancelledDuringCalculate(CalculationTreeNode node, bool clear)
        {
            m_logger.LogDebug("Calculate cancelled");

            if (clear)
            {
                // After a cancelled calculation only the calculation state is cleared.
                node.CalculationResult.ClearAllCalculationState();
            }
        }

        /// <summary>
        /// Calls the completion delegate directly on the current thread, not through the foreground
        /// scheduler, with true as the second argument.
        /// </summary>
        private void CompleteAfterFailedAnnouncement()
        {
            m_completionDelegate(new CalculationCompletedState(null, true, null));
        }

        private void CompleteAfterFailedCalculation()
        {
            m_completionDelegate(new CalculationCompletedState(null, true, null));
        }

        /// <summary>
        /// One source backs both CancellationPending and CancellationToken; Dispose releases it.
        /// </summary>
        private readonly CancellationTokenSource m_cancellationTokenSource = new CancellationTokenSource();

        #region Implementation of ICalculationCoordinator

        public bool CancellationPending => m_cancellationTokenSource.IsCancellationRequested;

        /// <summary>
        /// DownloadIfExpired applies when there is no context or it has no preference.
        /// </summary>
        public CachePreference CachePreference => CalculationContext?.CachePreference ?? CachePreference.DownloadIfExpired;

        public CancellationToken CancellationToken => m_cancellationTokenSource.Token;

        public void CalculateCancel()
        {
            // The check keeps repeated calls from logging again; two racing calls may both call
            // Cancel, which is allowed on a CancellationTokenSource.
            if (!m_cancellationTokenSource.IsCancellationRequested)
            {
                m_logger.LogDebug("Setting flag for cancelling calculation");
                m_cancellationTokenSource.Cancel();
            }
        }

        public void Dispose()
        {
            m_cancellationTokenSource?.Dispose();
        }

        public void IncrementProgress(object taskId, int progressIncrease)
        {
            // Ids that are not tree nodes are ignored; a node from another tree makes the
            // dictionary lookup throw.
            if (!(taskId is CalculationTreeNode node))
            {
                return;
            }

            // One call may add 0 to 100; values outside that range are dropped.
            if (progressIncrease < 0 || progressIncrease > 100)
            {
                return;
            }

            // The node's own total still grows, but once it passes 100 the amount is kept out of
            // overall progress. For example, 60 then 50 gives 110, so only 60 is counted.
            int progress = m_calculationStatus[node].AddProgress(progressIncrease);
            if (progress > 100)
            {
                return;
            }

            this.IncrementProgress(progressIncrease, false);
        }

        private void IncrementProgress(int amount, bool forceReporting)
        {
            bool allAnnounced;
            int currentProgressPercentage = m_progressPercentage;
            int newCurrentprogress = Interlocked.Add(ref m_currentProgress, amount);

            // Integer division: 150 of 201 units gives 74 percent.
            int newProgressPercentage = newCurrentprogress * 100 / m_totalProgress;
            if (forceReporting || currentProgressPercentage != newProgressPercentage)
            {
                // Only the thread whose CompareExchange succeeds posts the new value, unless
                // reporting is forced.
                if (Interlocked.CompareExchange(ref m_progressPercentage, newProgressPercentage, currentProgressPercentage) == currentProgressPercentage || forceReporting)
                {
                    try
                    {
                        allAnnounced = this.m_calculationStatus.Count == this.m_announced;
                        // The posted task is not awaited, so the progress handler runs later on
                        // the foreground scheduler with the values captured here.
                        m_foregroundTaskScheduler.BeginInvoke(() => m_progressChangedDelegate(new CalculateProgressChangedEventArgs(newProgressPercentage, allAnnounced, CancellationPending)));
                    }
                    catch (InvalidOperationException exception)
                    {
                        m_logger.LogDebug(exception, "There was an exception posting progress data. Possibly, the task was already completed.");
                    }
                }
            }
        }

        #endregion Implementation of ICalculationCoordinator
    }
}
