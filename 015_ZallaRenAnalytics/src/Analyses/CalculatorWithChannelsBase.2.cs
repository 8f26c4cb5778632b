using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Threading.Tasks.Dataflow;
using ZallaRen.Analytics.Analyses.Report;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Analyses.Report;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Extensions;
using ZallaRen.Common.Logging;
using ZallaRen.Communication;
using ZallaRen.Communication.Entity;
using ZallaRen.Utilities.Async;
using JetBrains.Annotations;

namespace ZallaRen.Analytics.Analyses
{
    /// <summary>
    /// Base class for calculators that provides a setup task for input channels and uses CalculationTasks for the calculations.
    /// </summary>
    public abstract class CalculatorWithChannelsBase<TCommonProperties, TChannelProperties, TCalculationTask> : IAnalysis
        where TCommonProperties : new()
        where TChannelProperties : class, new()
        where TCalculationTask : ChannelCalculationTask<TCommonProperties, TChannelProperties>
    {
        [NotNull] private readonly Func<TCalculationTask> m_factory;
        [NotNull] private readonly IRecordFactory m_recordFactory;
        [NotNull] private readonly Func<CalculationResult, IEnumerable<ChannelCalculationResult>> m_inputSelector;
        [NotNull] private readonly Func<ListChannelCalculationResult, bool> m_listFilter;

        [NotNull] private List<TCalculationTask> m_calculationTasks = new();

        private static readonly ParallelOptions ProcessorCountParallelism =
            new() { MaxDegreeOfParallelism = Environment.ProcessorCount };

        /// <summary>
        /// Override to provide a description of this analysis.
        /// </summary>
        public abstract IAnalysisInformation AnalysisInformation { get; }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="converter">A converter for analysis properties</param>
        /// <param name="logger">A logger</param>
        /// <param name="recordFactory">A record factory for common properties</param>
        /// <param name="factory">A factory for calculation task</param>
        protected CalculatorWithChannelsBase(IConverter converter, ILogger logger, IRecordFactory recordFactory,
            Func<TCalculationTask> factory)
            : this(converter, logger, recordFactory, factory, x => x.TimeSeries.ChannelCalculationResults,
                l => !l.IsOrdinal)
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="converter">A converter for analysis properties</param>
        /// <param name="logger">A logger</param>
        /// <param name="recordFactory">A record factory for common properties</param>
        /// <param name="factory">A factory for creating new calculation tasks</param>
        /// <param name="inputSelector">An input selector to select your channel type</param>
        /// <param name="listFilter">A filter to select your list channels</param>
        protected CalculatorWithChannelsBase([NotNull] IConverter converter, [NotNull] ILogger logger,
            [NotNull] IRecordFactory recordFactory, Func<TCalculationTask> factory,
            [NotNull] Func<CalculationResult, IEnumerable<ChannelCalculationResult>> inputSelector,
            Func<ListChannelCalculationResult, bool> listFilter)
        {
            this.Converter = converter;
            this.Logger = logger;
            m_factory = factory;
            m_inputSelector = inputSelector;
            m_listFilter = listFilter;
            m_recordFactory = recordFactory;
        }

        /// <inheritdoc />
        public virtual bool NeedDataForAnnouncement => false;

        /// <summary>
        /// Gets a value indicating whether a new calendar should be initialized and thus forcing a recalculation, if this analysis is a step in an analysis chain.
        /// </summary>
        protected virtual bool CreatesNewCalendar => false;

        /// <summary>
        /// Gets a value indicating whether to use concurrent calculations
        /// </summary>
        /// <remarks>
        /// Only in use if performed the calculations with the sync-methods!
        /// </remarks>
        protected virtual bool UseConcurrentCalculations => false;

        /// <summary>
        /// Gets a valuie indication whether to channel properties should be stored in internel settings
        /// </summary>
        protected virtual bool StoreChannelPropertiesInInternalSettings => false;

        /// <inheritdoc />
        public virtual async Task<bool> DoAnnounce(ICalculationCoordinator coordinator,
            object taskId,
            AnalysisProperties analysisProperties, CalculationResult inputData, CalculationResult result)
        {
            // An analysis that creates a new calendar cannot reuse earlier outputs, so any change
            // rebuilds everything; with no change, no tasks are queued and DoCalculate returns
            // early.
            if (CreatesNewCalendar)
            {
                if (!CheckForAnyChange(analysisProperties, inputData, result))
                {
                    return true;
                }

                await PrepareAllForRecalculation(analysisProperties, inputData, result, coordinator.CancellationToken)
                    .ConfigureAwait(false);
                return true;
            }

            await CheckAndPreparePartialCalculations(analysisProperties, inputData, result,
                    coordinator.CancellationToken)
                .ConfigureAwait(false);
            return true;
        }

        /// <inheritdoc />
        public virtual async Task<bool> DoCalculate(ICalculationCoordinator coordinator,
            object taskId,
            AnalysisProperties analysisProperties, CalculationResult inputData, CalculationResult result)
        {
            var returnResult = true;
            try
            {
                // No tasks means the announce step found nothing to recalculate; PostCalculation
                // still runs in the finally block and the task list is cleared.
                if (m_calculationTasks.Count == 0)
                {
                    return true;
                }

                if (!PreCalculation(m_calculationTasks, coordinator))
                {
                    return false;
                }

                if (coordinator.CancellationPending)
                {
                    return false;
                }

                // Each task takes 10 progress steps, e.g. 5 tasks give 50 steps for the tracker.
                const int progressPerTask = 10;
                var progressTracker =
                    new ProgressReportTracker(coordinator, taskId, 100) { Steps = m_calculationTasks.Count * 10 };
                var workTasks = m_calculationTasks
                    .Select(t => (calculationTask: t, task: this.DownloadAsync(t, coordinator.CachePreference, coordinator.CancellationToken))).ToArray();
                // DownloadAsync may return null for tasks with nothing to download; those are left
                // out of WhenAll and count as successful.
                var monitoredTasks = workTasks.Select(x => x.task).WhereNotNull().ToArray();
                if (workTasks.Length > 0)
                {
                    try
                    {
                        // Download faults are swallowed here and inspected per task below, so one
                        // failed download does not stop the others from finishing first.
                        await Task.WhenAll(monitoredTasks).ConfigureAwait(false);
                    }
                    catch
                    {
                        // This is check later, just not to have this propagate before the calculations are completed
                    }

                    if (coordinator.CancellationPending)
                    {
                        return false;
                    }

                    // Now we check whether the got a normal return or are in trouble. Run trough all tasks to get them processed, we do it just to have
                    // the exception on this thread.
                    foreach (var (t, task) in workTasks)
                    {
                        if (task != null)
                        {
                            // A cancelled download aborts the whole calculation; any other fault
                            // is recorded on that channel and the run continues.
                            if (!InspectTaskResult(task, progressTracker, t, progressPerTask))
                                return false;
                        }
                    }
                }

                var asyncCalculation = SupportsAsyncCalculation;
                if (UseConcurrentCalculations)
                {
                    // Run concurrent if it is actually just sync calculations
                    var calculationTasks = workTasks.Where(x => x.Item2 == null || !x.Item2.IsFaulted).Select(x => x.Item1);
                    if (asyncCalculation)
                    {
                        if (!await CalculateAsyncParallel(calculationTasks, coordinator, progressPerTask,
                                progressTracker).ConfigureAwait(false))
                        {
                            return false;
                        }
                    }
                    else
                    {
                        // Run as sync calculations 
                        if (!CalculateSyncParallel(calculationTasks, coordinator, progressPerTask,
                                progressTracker))
                        {
                            return false;
                        }
                    }
                }
                else
                {
                    // Run them one at a time.
                    foreach (var t in workTasks.Where(x => x.Item2 == null || !x.Item2.IsFaulted))
                    {
                        if (asyncCalculation)
                        {
                            if (!await CalculateOneTaskAsync(progressTracker, t.Item1, progressPerTask,
                                    coordinator.CancellationToken).ConfigureAwait(false))
                            {
                                return false;
                            }
                        }
                        else
                        {
                            if (!CalculateOneTask(progressTracker, t.Item1, progressPerTask))
                            {
                                return false;
                            }
                        }

                        if (coordinator.CancellationPending)
                        {
                            return false;
                        }
                    }
                }

                // Reports are merged only after all tasks have finished, in the order the tasks
                // were set up, no matter in what order they ran.
                result.ReportGridData = ConcatenateReportGrids();
                result.HtmlReport = GenerateHtmlReport(m_calculationTasks.Select(ct => ct.PartialHtmlReport)
                    .Where(html => html != null));
                await PostCalculationTasks(analysisProperties, result, coordinator).ConfigureAwait(false);
            }
            finally
            {
                // PostCalculation always runs, even after an early false return or an exception,
                // and a false result here turns the whole run into a failure.
                if (!PostCalculation(m_calculationTasks, coordinator))
                {
                    returnResult = false;
                }

                // Clearing here means the next DoCalculate does nothing unless a new announce sets
                // up tasks again.
                m_calculationTasks.Clear();
            }

            return returnResult;
        }

        private bool CalculateSyncParallel(IEnumerable<TCalculationTask> calculationTasks,
            ICalculationCoordinator coordinator, int progressPerTask, ProgressReportTracker progressTracker)
        {
            // IsCompleted is false whenever any iteration called Stop, so one failed or cancelled
            // task makes the whole parallel run return false.
            return Parallel.ForEach(calculationTasks, ProcessorCountParallelism, (task, loopState) =>
            {
                if (loopState.IsStopped)
                {
                    return;
                }

                if (coordinator.CancellationPending)
                {
                    loopState.Stop();
                    return;
                }

                if (!CalculateOneTask(progressTracker, task, progressPerTask))
                {
                    loopState.Stop();
                }
            }).IsCompleted;
        }

        private async Task<bool> CalculateAsyncParallel(IEnumerable<TCalculationTask> calculationTasks,
            ICalculationCoordinator coordinator, int progressPerTask, ProgressReportTracker progressTracker)
        {
            // This counter acts as a flag: once a task fails, tasks that have not yet started
            // return at once instead of calculating.
            var isAnyFalse = 0;

            async Task RunOne(TCalculationTask t)
            {
                if (isAnyFalse != 0)
                {
                    return;
                }

                if (!await CalculateOneTaskAsync(progressTracker, t, progressPerTask, coordinator.CancellationToken)
                        .ConfigureAwait(false))
                {
                    Interlocked.Increment(ref isAnyFalse);
                }
            }

            // Cancelling the token faults the block's Completion, so the awaited completion throws
            // instead of returning false.
            var block = new ActionBlock<TCalculationTask>(RunOne, new ExecutionDataflowBlockOptions()
            {
                MaxDegreeOfParallelism = Environment.ProcessorCount,
                CancellationToken = coordinator.CancellationToken,
                EnsureOrdered = false,
                SingleProducerConstrained = true
            });
            foreach (var t in calculationTasks)
            {
                block.Post(t);
            }

            block.Complete();
            await block.Completion.ConfigureAwait(false);
            return isAnyFalse == 0;
        }

        /// <summary>
        /// Generates an HTML docText out of a set of patial HTML reports.
        /// </summary>
        /// <param name="reports">The set of reports.</param>
        /// <returns>The final HTML report.</returns>
        protected virtual (Lazy<Task<string>> htmlReport, IDisposable documentAvailabilityDisposable)
            GenerateHtmlReport([NotNull] IEnumerable<IPartialHtmlReport> reports)
        {
            return (null, null);
        }

        /// <summary>
        /// Performs post-calculations tasks
        /// </summary>
        protected virtual Task PostCalculationTasks(
            AnalysisProperties analysisProperties,
            CalculationResult result,
            ICalculationCoordinator coordinator)
        {
            return TaskUtilities.CompletedTrue;
        }

        [CanBeNull]
        private ReportGridData ConcatenateReportGrids()
        {
            // With no partial reports at all there is no grid, as opposed to an empty grid.
            if (m_calculationTasks.All(x => x.PartialReportResult == null))
            {
                return null;
            }

            int columns = 0;
            var rows = 0;
            var usedTasksCount = 0;
            foreach (var task in m_calculationTasks)
            {
                var report = task.PartialReportResult;
                if (report != null)
                {
                    var reportColumns = report.ColumnCount;
                    var reportRows = report.Rows.Count;
                    if (reportColumns != 0 && reportRows != 0)
                    {
                        // The merged grid is as wide as the widest partial report; narrower
                        // reports are padded with empty cells.
                        columns = (columns > reportColumns) ? columns : reportColumns;
                        rows = (rows > report.Rows.Count) ? rows : report.Rows.Count;
                        usedTasksCount++;
                    }
                }
            }

            if (columns == 0 || rows == 0)
            {
                return null;
            }

            // The capacity reserves one title row per report plus the tallest report's rows; it is
            // only an estimate, since the rows of all reports are added.
            var reportRowList = new List<ReportRow>(rows + usedTasksCount);

            // Make sure that all rows have equal number of cells. 
            foreach (var task in m_calculationTasks)
            {
                var report = task.PartialReportResult;
                // Empty reports are skipped here in the same way as in the sizing pass, so no
                // report gets a title without any rows.
                if (report == null || report.ColumnCount == 0 || report.Rows.Count == 0)
                {
                    continue;
                }

                // Here we have everything we need.
                var title = new StaticTextCell(task.OutputCalculationResult.Description, null,
                    ReportCellStyle.Heading4, ReportCellAlignment.Left)
                { SpanSubsequentCells = true };
                reportRowList.Add(MakeReportRow(columns, title));
                // Rows that already have the full width are reused unchanged; others are padded to
                // the same width.
                if (report.ColumnCount == columns)
                {
                    reportRowList.AddRange(report.Rows);
                }
                else
                {
                    reportRowList.AddRange(report.Rows.Select(x => MakeReportRow(columns, x)));
                }
            }

            return new ReportGridData(columns, reportRowList);
        }

        [NotNull]
        private static ReportRow MakeReportRow(int columns, IReadOnlyCollection<IReportCell> cells)
        {
            var cellCount = cells.Count;
            if ((columns - cellCount) < 0)
            {
                // A row wider than the grid cannot be padded, so it is rejected instead of
                // truncated.
                throw new ArgumentException("You can't have more cells than columns!");
            }
            var builder = new List<IReportCell>(cells);
            for (var i = 0; i < (columns - cellCount); i++)
            {
                builder.Add(StaticTextCell.Empty);
            }

            return new ReportRow(builder);
        }

        [NotNull]
        private static ReportRow MakeReportRow(int columns, IReportCell cell)
        {
            if ((columns - 1) < 0)
            {
                throw new ArgumentException("You can't have more cells than columns!");
            }

            var builder = new List<IReportCell>() { cell };
            for (var i = 0; i < (columns - 1); i++)
            {
                builder.Add(StaticTextCell.Empty);
            }

            return new ReportRow(builder);
        }

        private bool CalculateOneTask(IProgressReportTracker parentProgressTracker, TCalculationTask task, int progressPerTask)
        {
            using (var progressReporter = parentProgressTracker.CreateSubTracker(progressPerTask))
            {
                try
                {
                    if (!CalculateTask(task, progressReporter))
                    {
                        return false;
                    }
                }
                catch (AggregateException ae)
                {
                    if (ae.IsOperationCanceled())
                    {
                        Logger.LogDebug(ae, "Calculating task cancelled.");
                        return false;
                    }

                    throw;
                }
                catch (OperationCanceledException oce)
                {
                    Logger.LogDebug(oce, "Calculating task cancelled.");
                    return false;
                }
                catch (InvalidOperationException ex)
                {
                    Logger.LogWarning(ex, "Error calculating task.");
                    task.OutputCalculationResult.ErrorMessage = ex.Message;
                    task.OutputCalculationResult.Series = null;
                }
                catch (ArgumentException ex)
                {
                    Logger.LogWarning(ex, "Error calculating task.");
                    task.OutputCalculationResult.ErrorMessage = ex.Message;
                    task.OutputCalculationResult.Series = null;
                }
            }

            return true;
        }

        private async Task<bool> CalculateOneTaskAsync(IProgressReportTracker parentProgressTracker, TCalculationTask task,
            int progressPerTask, CancellationToken cancellationToken)
        {
            using (var progressReporter = parentProgressTracker.CreateSubTracker(progressPerTask))
            {
                try
                {
                    if (!await CalculateTaskAsync(task, progressReporter, cancellationToken).ConfigureAwait(false))
                    {
                        return false;
                    }
                }
                catch (AggregateException ae)
                {
                    if (ae.IsOperationCanceled(cancellationToken))
                    {
                        Logger.LogDebug(ae, "Calculating task cancelled.");
                        return false;
                    }

                    throw;
                }
                catch (OperationCanceledException oce)
                {
                    Logger.LogDebug(oce, "Calculating task cancelled.");
                    return false;
                }
                catch (InvalidOperationException ex)
                {
                    Logger.LogWarning(ex, "Error calculating task.");
                    task.OutputCalculationResult.ErrorMessage = ex.Message;
                    task.OutputCalculationResult.Series = null;
                }
                catch (ArgumentException ex)
                {
                    Logger.LogWarning(ex, "Error calculating task.");
                    task.OutputCalculationResult.ErrorMessage = ex.Message;
                    task.OutputCalculationResult.Series = null;
                }
            }

            return true;
        }

        // This method will not remove any list channels that in input but not xml or trimmed.
        // This is by intention - this actually only cleans up missing channels in the the list which we most likely would want to
        // keep available up until actual calculation of channels.
        protected void RemoveExcludedListChannels([NotNull] CalculationResult result)
        {
            // The lists are copied before being cleared, because the loop below stores the trimmed
            // lists back into the same collection.
            var listsCacheData = result.Lists.ListChannelCalculationResults.ToList();
            result.Lists.ClearCalculationResult();
            foreach (var list in listsCacheData)
            {
                var newLists = new List<ListChannelMetadata>();
                var newChannels = new List<string>();
                for (var i = 0; i < list.ChannelIds.Count; i++)
                {
                    var channelId = list.ChannelIds[i];
                    if (!result.AllChannelCalculationResults.Any(x => x.Id == channelId))
                        continue;

                    newChannels.Add(channelId);
                    // Metadata items are kept at the same index as the channel ids, so both lists
                    // stay aligned after trimming.
                    newLists.Add(list.ListMeta.Items[i]);
                }

                // We also don't store any channel if there are no channels anymore, that will also prevent us from using it.
                if (newChannels.Count == 0)
                {
                    continue;
                }

                result.Lists.StoreListChannelCalculationResult(new ListChannelCalculationResult(list.Id, list.Description, list.IsOrdinal, newChannels,
                    new ListMetadata(list.ListMeta, newLists, null)));
            }
        }

        private bool InspectTaskResult(Task workTask, IProgressReportTracker parentProgressTracker, TCalculationTask calculationTask, int progressPerTask)
        {
            // Only faulted tasks have an exception, so a task cancelled without faulting is
            // caught here and stops the run.
            if (workTask.IsCanceled)
            {
                parentProgressTracker.Tick(progressPerTask);
                Logger.LogDebug("Calculating task cancelled.");
                return false;
            }

            var excp = workTask.Exception;
            if (excp == null)
            {
                return true;
            }
            // A failed download still advances progress by its full share, since that task's
            // calculation will be skipped.
            parentProgressTracker.Tick(progressPerTask);
            // Cancellation is recognised only when the aggregate wraps exactly one
            // OperationCanceledException.
            var ex1 = excp.UnwrapIfSingle() as OperationCanceledException;
            if (ex1 != null)
            {
                Logger.LogDebug(ex1, "Calculating task cancelled.");
                return false;
            }

            Logger.LogWarning(excp, "Error calculating task.");
            calculationTask.OutputCalculationResult.ErrorMessage = excp.Message;
            calculationTask.OutputCalculationResult.Series = null;
            return true;
        }

        /// <summary>
        /// Calls before calculation has begun. Can be overridden if you need anything before checking on the calculation tasks. This method is called after the
        /// setup task, only if there are recalculation work to do.
        /// </summary>
        protected virtual bool PreCalculation([NotNull] IReadOnlyCollection<TCalculationTask> calculationTasks,
            [NotNull] ICalculationCoordinator coordinator)
        {
            return true;
        }

        protected virtual Task DownloadAsync([NotNull] TCalculationTask calculationTask, CachePreference cachePreference, CancellationToken cancellationToken)
        {
            return null;
        }

        /// <summary>
        /// Needs to be overridden, when using sync calculation.
        /// </summary>
        protected virtual bool CalculateTask(TCalculationTask calculationTask, IProgressReportTracker progressReporter)
        {
            throw new NotImplementedException("This method should be overridden if async calculations is not enabled.");
        }

        /// <summary>
        /// Needs to be overridden, when using async calculation.
        /// </summary>
        protected virtual Task<bool> CalculateTaskAsync(TCalculationTask calculationTask,
            IProgressReportTracker progressReporter, CancellationToken cancellationToken)
        {
            throw new NotImplementedException("This method should be overridden if async calculations are enabled.");
        }

        /// <summary>
        /// Set this to true to enable the use of async calculations. In that case, remember to override <see cref="CalculateTaskAsync"/>.
        /// </summary>
        protected virtual bool SupportsAsyncCalculation => false;

        /// <summary>
        /// Gets called after calculation (both sync and async calculations), even if no calculation were needed. Can be overriden if you need anything when the
        /// calculations are done.
        /// </summary>
        protected virtual bool PostCalculation(IEnumerable<TCalculationTask> calculationTasks, ICalculationCoordinator coordinator)
        {
            return true;
        }

        protected virtual TChannelProperties LoadChannelPropertiesAndStoreSettings(CalculationResult result,
            AnalysisProperties analysisProperties, ChannelCalculationResult channel)
        {
            if (StoreChannelPropertiesInInternalSettings)
            {
                return AnalysisHelper.LoadChannelPropertiesAndStoreSettingsWithProperty<TChannelProperties>(Converter,
                    result,
                    analysisProperties, channel);
            }
            return AnalysisHelper.LoadChannelPropertiesAndStoreSettings<TChannelProperties>(Converter, result,
                analysisProperties, channel);
        }

        [NotNull]
        protected ILogger Logger { get; }

        [NotNull]
        protected IConverter Converter { get; }

        protected IDictionaryAttributeCollectionSource DictionarySource { get; set; }

        [CanBeNull]
        protected virtual string GetDependencyChannelId(ListChannelBase c)
        {
            return null;
        }

        /// <summary>
        /// Gets or sets a value whether this analysis works with multiple input channels
        /// </summary>
        protected bool ChannelsCanDependOnMultipleInputs { get; set; }

        private async Task CheckAndPreparePartialCalculations(AnalysisProperties analysisProperties, CalculationResult inputData,
            CalculationResult result, CancellationToken cancellationToken)
        {
            // Every existing output channel and internal setting starts out as unused; whatever is
            // still in these dictionaries after both passes below is removed at the end.
            var unusedChannels = result.AllChannelCalculationResults.ToDictionary(x => x.Id, x => x);
            var unusedSettings = result.InternalChannelSettings.ToDictionary(x => x.Id, x => x);
            // Tasks are rebuilt from scratch on every announce, so a task from an earlier announce
            // is never calculated twice.
            this.m_calculationTasks.Clear();
            result.Lists.ClearCalculationResult();

            // At this point in time, we have everything we need - we have captured if anything has changed and we have the input.
            // Lets make sure that we carry on the outcome of the input channel.
            inputData.CopyVariables(result);

            var commonProperties = new TCommonProperties();
            analysisProperties.ApplyVariables(typeof(TCommonProperties), result.VariableLookup, Converter);
            analysisProperties.LoadRecord(commonProperties, Converter, m_recordFactory);

            // A missing previous AnalysisProperties counts as changed, so the first run always
            // recalculates every channel.
            var analysisPropertiesHaveChanged =
                !(result.AnalysisProperties?.EqualsExceptChannels(analysisProperties) ?? false);

            //
            // Setup of settings for input lists
            // This should be part of any list dependent analysis and must come before the setup of calculation task for channel inputs (this is identical to part of HasChanges)
            //
            var listsWithChangedLocalProperties = new HashSet<string>();
            // This must run before StoreListsAsInternalSettings overwrites the cached list
            // settings, otherwise the comparison would always see equal settings.
            foreach (var list in inputData.Lists.ListChannelCalculationResults.Where(m_listFilter))
            {
                var catchedSettings = result.FindInternalChannelSettings(list.Id);
                if (!Equals(analysisProperties.GetChannelProperties(list.Id), catchedSettings?.AnalysisChannelProperties))
                {
                    // When the analysis properties has changed for a list channel, that is gotta be a recalculation.
                    listsWithChangedLocalProperties.Add(list.Id);
                }
            }

            AnalysisHelper.StoreListsAsInternalSettings<TChannelProperties>(Converter, inputData, analysisProperties, result, m_listFilter);
            CopyLists(inputData, result);

            // We remove the outputted lists because they might alter the count of input channels
            foreach (var list in inputData.Lists.ListChannelCalculationResults)
            {
                // Removing every input list id, filtered or not, keeps settings for lists that
                // still exist from being deleted as unused.
                unusedSettings.Remove(list.Id);
            }


            // One shared default instance, created lazily, so that channels without stored
            // settings can still be tested for ListChannelBase without allocating per channel.
            var channelSettingsToTouchForLists = default(TChannelProperties);
            // Store any lists dependencies on input channels before running through the channels to setup tasks.
            var channelsWithChangedInput = new HashSet<string>();
            foreach (var channel in m_inputSelector.Invoke(inputData))
            {
                unusedSettings.Remove(channel.Id);

                // We need a parent key, we can't use the id's as the algorithm that determines it might change.
                // Such change will then alter it and prevent us from discovering the requested change.
                var existingSettings = result.FindInternalChannelSettings(channel.Id);
                var hasChanges = true;
                // Only when the analysis properties are unchanged and settings exist can the
                // parent calculation tag decide; otherwise the channel is always recalculated.
                if (!analysisPropertiesHaveChanged && existingSettings != null)
                {
                    // This means that we really can't use what we already calculated.
                    hasChanges = channel.CalculationTag != existingSettings.ParentCalculationTag;
                }

                // Pull out the manuscript for this channel.
                var properties = analysisProperties.GetOrCreateChannelProperties(channel.Id);
                if (existingSettings != null && !hasChanges)
                {
                    // Make sure that the analysis and local properties for this channel isn't changed from last calculation.
                    if (!existingSettings.AnalysisChannelProperties.Equals(properties))
                    {
                        // We have changed the properties for this channel, that is certainly reason to perform the calculation.
                        hasChanges = true;
                    }
                }

                if (!hasChanges && channel.ListId != null)
                {
                    // For any list we need to take care in case of changing lists that are to be copied.
                    var channelProperties = existingSettings?.ChannelProperties;
                    // Existing channel properties win; the shared default is used only when the
                    // channel has no stored settings.
                    channelProperties ??= channelSettingsToTouchForLists ??= new TChannelProperties();
                    if (channelProperties is ListChannelBase listChannelBase &&
                        listChannelBase.LoadPropertiesFromList &&
                        !properties.GetProperty<bool>("IsCustom", false, Converter) &&
                        listsWithChangedLocalProperties.Contains(channel.ListId))
                    {
                        hasChanges = true;
                    }
                }

                // An output with neither a series nor an error message was never finished, so it
                // forces a recalculation.
                if (!hasChanges)
                {
                    // Calculation is not required if we have everything we need for this channel.
                    hasChanges = (result.TimeSeries.GetCalculationResultsForSettingsChannel(channel.Id)
                        .Concat(result.OrdinalSeries.GetCalculationResultsForSettingsChannel(channel.Id))).Any(
                        r => r.Series == null && r.ErrorMessage == null);
                }

                // Unchanged channels keep their outputs: they are taken out of the unused set and
                // no task is created for them.
                if (!hasChanges)
                {
                    foreach (var item in result.TimeSeries.GetCalculationResultsForSettingsChannel(channel.Id))
                    {
                        unusedChannels.Remove(item.Id);
                    }

                    foreach (var item in result.OrdinalSeries.GetCalculationResultsForSettingsChannel(channel.Id))
                    {
                        unusedChannels.Remove(item.Id);
                    }

                    continue;
                }

                channelsWithChangedInput.Add(channel.Id);
            }

            // We have to store the parent calculation tags after we have gone trough all the changes - otherwise they would never show.
            // We also use the calculation tags to clean up any lingering properties that are no longer used.
            foreach (var channel in m_inputSelector.Invoke(inputData))
            {
                // This trail of thought is basically just follow up after the code above.
                var hasChanges = channelsWithChangedInput.Contains(channel.Id);
                if (!hasChanges)
                {
                    // With multiple inputs, a channel that is unchanged itself is still
                    // recalculated when the channel it depends on changed. A null dependency id is
                    // not in the set, so such a channel stays unchanged.
                    if (ChannelsCanDependOnMultipleInputs)
                    {
                        // Calculations are based upon the channel, meaning channel metadata and properties. The calculations will be result between 1 and N channels based upon the
                        // metadata and properties.
                        var dependentChannelId = await GetDependentChannelId(channel, analysisProperties, inputData, result,
                            cancellationToken).ConfigureAwait(false);
                        hasChanges = channelsWithChangedInput.Contains(dependentChannelId);
                    }
                }

                if (hasChanges)
                {
                    var channelIds = await SetupCalculationTasks(commonProperties, analysisProperties, inputData,
                        result, channel, cancellationToken).ConfigureAwait(false);
                    foreach (var outChannelId in channelIds)
                    {
                        unusedChannels.Remove(outChannelId);
                    }
                }
            }

            // Reinitialising resets the result before stale channels are removed; a first run (no
            // previous AnalysisProperties) always initialises, even with no tasks.
            if (m_calculationTasks.Count > 0 || unusedChannels.Count > 0 || result.AnalysisProperties == null)
            {
                // Log what we have done before cleaning. So we don't base the log on anything recently cleaned up.
                Logger.LogDebug($"There were some changes to the output result. calculationTasks={m_calculationTasks.Count}, unusedChannels={unusedChannels.Count}");
                result.InitiateForNewData(analysisProperties, inputData.VariableLookup);
            }

            // At last, clean up and remove anything that could be lingering around from before the changed.
            foreach (var channel in unusedChannels.Values)
            {
                Logger.LogDebug($"Channel no longer used. Removing: ChannelId={channel.Id}");
                result.TimeSeries.RemoveChannelCalculationResult(channel);
                result.OrdinalSeries.RemoveChannelCalculationResult(channel);
            }

            foreach (var channel in unusedSettings.Values)
            {
                Logger.LogDebug($"InternalChannelSetting no longer used. Removing: AnalysisChannelId={channel.Id}");
                result.RemoveInternalChannelSettings(channel);
            }
        }

        private async Task<List<string>> SetupCalculationTasks(TCommonProperties commonProperties, AnalysisProperties analysisProperties,
            CalculationResult inputData, CalculationResult result, ChannelCalculationResult channel,
            CancellationToken cancellationToken)
        {
            var outputChannelIds = new List<string>();
            var properties = LoadChannelPropertiesAndStoreSettings(result, analysisProperties, channel);
            var calculationTask = CreateChannelTask(commonProperties, properties, inputData, analysisProperties, result);
            // Setup may produce zero or more output channels for one input channel; each one is
            // stored right away, so it is not removed as unused.
            var taskInformation = await calculationTask.Setup(channel, cancellationToken).ConfigureAwait(false);
            var settings = new List<ChannelCalculationResult>(20);
            foreach (var description in taskInformation)
            {
                var desc = channel.Description;
                var output = new ChannelCalculationResult(description.ChannelId, channel.Id, desc,
                    description.MetaAttributes, description.IsOrdinal, description.ListId)
                {
                    // To securely track error mesages being output by the analysis tasks, we will add all error messages here.
                    ErrorMessage = channel.ErrorMessage
                };
                if (output.IsOrdinal)
                {
                    result.OrdinalSeries.StoreChannelCalculationResult(output);
                }
                else
                {
                    result.TimeSeries.StoreChannelCalculationResult(output);
                }

                // We want to return the new set of channel ids to be able to continue to use the channels downstream for dependency resolution.
                // And in addition to the added output channel id's, we want the settings.
                outputChannelIds.Add(description.ChannelId);
                settings.Add(output);
                Logger.LogDebug($"Adding new output channel: ChannelId={output.Id}");
            }

            // Done
            calculationTask.ConfigureOutputCalculationResults(properties, settings);
            // The task is queued even when it produced no outputs.
            m_calculationTasks.Add(calculationTask);
            return outputChannelIds;
        }

        private bool CheckForAnyChange(ManuscriptPropertiesBase analysisProperties, CalculationResult inputData,
            CalculationResult result)
        {
            return AnalysisHelper.HasSomethingChanged(analysisProperties, inputData, m_inputSelector, m_listFilter, result, true);
        }

        /// <summary>
        /// Gets a value indicationg wether the lists output by this analysis are to be treated as ordinal or not
        /// </summary>
        protected virtual bool IsOutputListOrdinal(ListChannelCalculationResult inputList)
        {
            return inputList.IsOrdinal;
        }

        protected virtual void CopyLists(CalculationResult inputData, CalculationResult result)
        {
            foreach (var inputList in inputData.Lists.ListChannelCalculationResults.Where(m_listFilter))
            {
                // Make sure to clear the attached metadata, as the id channel changes here
                result.Lists.StoreListChannelCalculationResult(new ListChannelCalculationResult(inputList, IsOutputListOrdinal(inputList), null));
            }
        }

        private async Task PrepareAllForRecalculation(AnalysisProperties analysisProperties,
            CalculationResult inputData, CalculationResult result, CancellationToken cancellationToken)
        {
            // A new list instance is used instead of Clear; tasks from an earlier announce are
            // dropped without being calculated.
            m_calculationTasks = new List<TCalculationTask>();
            // Everything is cleared and reinitialised before the tasks are set up, so outputs
            // stored by SetupCalculationTasks are not wiped.
            result.ClearAll();
            result.InitiateForNewData(analysisProperties, inputData.VariableLookup);

            // Setup the analysis properties
            // Setup the channel properties
            //
            // Features of this analysis need to be handled by the analyses:
            //  1. No need to handle any inter-dependencies, as there are none
            var commonParsedProperties = new TCommonProperties();
            analysisProperties.ApplyVariables(typeof(TCommonProperties), inputData.VariableLookup, Converter);
            analysisProperties.LoadRecord(commonParsedProperties, Converter, m_recordFactory);

            // Setup input channel settings
            // This should be part of any list dependent analysis and must come before the setup of calculation task for channel inputs (this is identical to part of CheckAndPreparePartialCalculations)
            AnalysisHelper.StoreListsAsInternalSettings<TChannelProperties>(Converter, inputData, analysisProperties, result, m_listFilter);

            CopyLists(inputData, result);

            foreach (var channel in m_inputSelector.Invoke(inputData))
            {
                // Setup the calculation task, but first
                // pull out the manuscript for this channel.
                await SetupCalculationTasks(commonParsedProperties, analysisProperties, inputData, result, channel,
                    cancellationToken).ConfigureAwait(false);
            }

            Logger.LogDebug($"Everything will be recalculated. calculationTasks={m_calculationTasks.Count}");
        }


        [NotNull]
        private TCalculationTask CreateChannelTask([NotNull] TCommonProperties commonProperties,
            [NotNull] TChannelProperties channelProperties, [NotNull] CalculationResult inputResult,
            [NotNull] AnalysisProperties analysisProperties, [NotNull] CalculationResult result)
        {
            // Every input channel gets a new task from the factory; the factory must not return a
            // shared instance.
            var task = m_factory.Invoke();
            task.AnalysisProperties = analysisProperties;
            task.ChannelProperties = channelProperties;
            task.CommonProperties = commonProperties;
            task.Result = result;
            task.InputResult = inputResult;
            return task;
        }

        [ItemCanBeNull]
        private async Task<string> GetDependentChannelId([NotNull] ChannelCalculationResult channel,
            AnalysisProperties analysisProperties, CalculationResult inputData, CalculationResult result,
            CancellationToken cancellationToken)
        {
            var channelProperties = AnalysisHelper.LoadChannelProperties<TChannelProperties>(Converter, result,
                analysisProperties, channel);
            var inputChannel = await AnalysisHelper.MapLists<ListChannelBase>(channelProperties as ListChannelBase, channel, inputData.Lists,
                GetDependencyChannelId, DictionarySource, cancellationToken).ConfigureAwait(false);
            return inputChannel;
        }
    }
}
