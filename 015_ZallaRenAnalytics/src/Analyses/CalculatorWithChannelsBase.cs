/*
 * Runs a channel-based analysis in two phases. The announce phase compares the new analysis
 * properties and input data with the previous output and queues one calculation task for each
 * input channel that needs work. The calculate phase runs the queued tasks and assembles their
 * outputs. Announcing either rebuilds everything or works out which channels changed, reusing
 * untouched outputs and deleting outputs and internal settings that no input backs any more.
 * Calculating runs optional downloads, then the per-task calculations in sequence or in parallel,
 * sync or async depending on the derived class's switches, and merges partial report grids and
 * HTML reports. Both phases share the instance's task list, so an announce must come before each
 * calculate on the same instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Threading.Tasks.Dataflow;
using ZallaRen.Analytics.Analyses.Report;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Extensions;
using ZallaRen.Common.Logging;
using ZallaRen.Communication.Entity;

namespace ZallaRen.Analytics.Analyses
{
    /// <summary>
    /// Base for analyses that turn each selected input channel into one calculation task. Derived
    /// classes supply the task factory and override the virtual hooks and switches to choose how
    /// tasks download, calculate and report.
    /// </summary>
    public abstract class CalculatorWithChannelsBase<TCommonProperties, TChannelProperties, TCalculationTask>
        : IAnalysis
        where TCommonProperties : new()
        where TChannelProperties : class, new()
        where TCalculationTask : ChannelCalculationTask<TCommonProperties, TChannelProperties>
    {
        /// <summary>
        /// Holds the tasks queued by the last announce. The partial path clears the list, the
        /// full-rebuild path replaces it, and DoCalculate clears it in its finally block, so a task
        /// never runs twice.
        /// </summary>
        private List<TCalculationTask> m_calculationTasks = new List<TCalculationTask>();
        /// <summary>
        /// Called once for each input channel in CreateChannelTask to get the task object that is
        /// then filled with the properties and results.
        /// </summary>
        private readonly Func<TCalculationTask> m_factory;
        private readonly IRecordFactory m_recordFactory;
        /// <summary>
        /// Picks which channels of the input result become calculation tasks. Both announce paths
        /// use it, as does the change check.
        /// </summary>
        private readonly Func<CalculationResult, IEnumerable<ChannelCalculationResult>> m_inputSelector;
        /// <summary>
        /// Decides which input lists are copied to the output and stored as internal settings.
        /// </summary>
        private readonly Func<ListChannelCalculationResult, bool> m_listFilter;
        public abstract IAnalysisInformation AnalysisInformation { get; }

        /// <summary>
        /// Uses the input's time-series channels as the task source and keeps only non-ordinal
        /// lists.
        /// </summary>
        protected CalculatorWithChannelsBase(
            IConverter converter,
            ILogger logger,
            IRecordFactory recordFactory,
            Func<TCalculationTask> factory)
            : this(
                converter,
                logger,
                recordFactory,
                factory,
                x => x.TimeSeries.ChannelCalculationResults,
                l => !l.IsOrdinal)
        {
        }

        protected CalculatorWithChannelsBase(
            IConverter converter,
            ILogger logger,
            IRecordFactory recordFactory,
            Func<TCalculationTask> factory,
            Func<CalculationResult, IEnumerable<ChannelCalculationResult>> inputSelector,
            Func<ListChannelCalculationResult, bool> listFilter)
        {
            Converter = converter;
            Logger = logger;

            m_factory = factory;
            m_inputSelector = inputSelector;
            m_listFilter = listFilter;
            m_recordFactory = recordFactory;
        }

        /// <summary>
        /// Stays false here; derived classes can override it.
        /// </summary>
        public virtual bool NeedDataForAnnouncement => false;

        /// <summary>
        /// When true, DoAnnounce rebuilds every output from scratch whenever anything changed,
        /// instead of reusing unchanged channels.
        /// </summary>
        protected virtual bool CreatesNewCalendar => false;
        /// <summary>
        /// When true, tasks are calculated in parallel with up to one worker per processor, instead
        /// of one after another.
        /// </summary>
        protected virtual bool UseConcurrentCalculations => false;
        /// <summary>
        /// Selects which AnalysisHelper routine LoadChannelPropertiesAndStoreSettings uses.
        /// </summary>
        protected virtual bool StoreChannelPropertiesInInternalSettings => false;

        /// <summary>
        /// Queues the tasks that DoCalculate will run. It returns true in every path, so announcing
        /// never reports failure itself.
        /// </summary>
        public virtual async Task<bool> DoAnnounce(
            ICalculationCoordinator coordinator,
            object taskId,
            AnalysisProperties analysisProperties,
            CalculationResult inputData,
            CalculationResult result)
        {
            if (CreatesNewCalendar)
            {
                // With a new calendar and nothing changed, the existing result stands and no tasks
                // are queued, so the next DoCalculate returns true at once.
                if (!CheckForAnyChange(analysisProperties, inputData, result))
                {
                    return true;
                }

                await PrepareAllForRecalculation(
                        analysisProperties,
                        inputData,
                        result,
                        coordinator.CancellationToken)
                    .ConfigureAwait(false);
            }
            else
            {
                await CheckAndPreparePartialCalculations(
                        analysisProperties,
                        inputData,
                        result,
                        coordinator.CancellationToken)
                    .ConfigureAwait(false);
            }

            return true;
        }

        /// <summary>
        /// Runs the queued tasks. Returns false when a hook fails, a task is cancelled or a task's
        /// calculation returns false.
        /// </summary>
        public virtual async Task<bool> DoCalculate(
            ICalculationCoordinator coordinator,
            object taskId,
            AnalysisProperties analysisProperties,
            CalculationResult inputData,
            CalculationResult result)
        {
            var returnResult = true;

            try
            {
                // Nothing was queued, for example when the announce found no change. The finally
                // block still runs PostCalculation and clears the list.
                if (m_calculationTasks.Count == 0)
                {
                    return true;
                }

                // PreCalculation can veto the whole run before any download starts.
                if (!PreCalculation(m_calculationTasks, coordinator))
                {
                    return false;
                }

                if (coordinator.CancellationPending)
                {
                    return false;
                }

                // Gives every task 10 steps. With 4 tasks there are 40 steps: 10 per task for a
                // failed download, and a 10-step sub-tracker per task for its calculation.
                var progressTracker = new ProgressReportTracker(coordinator, taskId, 100) { Steps = m_calculationTasks.Count * 10 };

                // Keeps each task paired with its download so failures can be traced back to the
                // task. DownloadAsync returns null when a task has nothing to download.
                var downloadTasks = m_calculationTasks
                    .Select(t => (task: t, work: DownloadAsync(t, coordinator)))
                    .ToArray();

                // Only real downloads are awaited. If every entry is null, WhenAll gets an empty
                // array and completes at once.
                var workTasks = downloadTasks
                    .Select(x => x.work)
                    .WhereNotNull()
                    .ToArray();

                if (downloadTasks.Length != 0)
                {
                    try
                    {
                        // A faulted download must not abort the others. Each task's outcome is
                        // inspected one by one below, after all have finished.
                        await Task.WhenAll(workTasks)
                            .ConfigureAwait(false);
                    }
                    catch
                    {
                    }

                    // If cancel has been pressed, stop the execution
                    if (coordinator.CancellationPending)
                    {
                        return false;
                    }

                    foreach (var wt in downloadTasks)
                    {
                        var (calculationTask, workTask) = wt;
                        // A task with a cancelled download stops the run. A failed download only
                        // records its error on the task's output and lets the run go on.
                        if (workTask != null && !InspectTaskResult(workTask, progressTracker, calculationTask, 10))
                        {
                            return false;
                        }
                    }
                }

                // Read once, so the same calculation path is used for every task.
                var asyncCalculation = SupportsAsyncCalculation;

                if (UseConcurrentCalculations)
                {
                    // Tasks whose download faulted already carry an error message and are left out
                    // of the calculation. Tasks without a download are always kept.
                    var successfulTasks = downloadTasks.Where(x => x.work == null || !x.work.IsFaulted)
                        .Select(x => x.task);

                    if (asyncCalculation)
                    {
                        if (!await CalculateAsyncParallel(
                                successfulTasks,
                                coordinator,
                                10,
                                progressTracker)
                            .ConfigureAwait(false))
                        {
                            return false;
                        }
                    }
                    else
                    {
                        if (!CalculateSyncParallel(successfulTasks, coordinator, 10, progressTracker))
                        {
                            return false;
                        }
                    }
                }
                else
                {
                    // Sequential path. It checks for cancellation after each task, so a cancel
                    // takes effect between tasks.
                    var successfulTasks = downloadTasks.Where(x => x.work == null || !x.work.IsFaulted);

                    foreach (var workTask in successfulTasks)
                    {
                        if (asyncCalculation)
                        {
                            if (!await CalculateOneTaskAsync(progressTracker, workTask.Item1, 10, coordinator.CancellationToken)
                                .ConfigureAwait(false))
                            {
                                return false;
                            }
                        }
                        else
                        {
                            if (!CalculateOneTask(progressTracker, workTask.Item1, 10))
                            {
                                return false;
                            }
                        }

                        // If cancel has been pressed, stop the execution
                        if (coordinator.CancellationPending)
                        {
                            return false;
                        }
                    }
                }

                // Merges the partial grids and HTML reports in task order. Tasks with no HTML
                // report are skipped.
                result.ReportGridData = ConcatenateReportGrids();
                result.HtmlReport = GenerateHtmlReport(
                    m_calculationTasks.Select(ct => ct.PartialHtmlReport)
                        .Where(html => html != null));

                // Runs only after every task succeeded. Early returns skip it.
                await PostCalculationTasks(analysisProperties, result, coordinator)
                    .ConfigureAwait(false);
            }
            finally
            {
                // Runs on every exit, including early returns and exceptions. The false it can set
                // only changes the returned value when the try block finished normally, because an
                // early return has already fixed the value.
                if (!PostCalculation(m_calculationTasks, coordinator))
                {
                    returnResult = false;
                }

                m_calculationTasks.Clear();
            }

            return returnResult;
        }

        /// <summary>
        /// Runs synchronous calculations in parallel. A cancel or a task that returns false stops
        /// the loop, and the result is false whenever the loop did not complete.
        /// </summary>
        private bool CalculateSyncParallel(
            IEnumerable<TCalculationTask> calculationTasks,
            ICalculationCoordinator coordinator,
            int progressPerTask,
            ProgressReportTracker progressTracker)
        {
            return Parallel.ForEach(calculationTasks, ProcessorCountParallelism, (task, loopState) =>
                {
                    // Iterations that started before another iteration called Stop leave at once
                    // without calculating.
                    if (loopState.IsStopped)
                    {
                        return;
                    }

                    // If cancel has been pressed, stop the execution
                    if (coordinator.CancellationPending)
                    {
                        loopState.Stop();
                        return;
                    }

                    if (!CalculateOneTask(progressTracker, task, progressPerTask))
                    {
                        loopState.Stop();
                    }
                })
                .IsCompleted;
        }

        /// <summary>
        /// Runs asynchronous calculations through an ActionBlock with up to one worker per
        /// processor. Once any task returns false, items not yet started are skipped, and the
        /// method returns false.
        /// </summary>
        private async Task<bool> CalculateAsyncParallel(
            IEnumerable<TCalculationTask> calculationTasks,
            ICalculationCoordinator coordinator,
            int progressPerTask,
            ProgressReportTracker progressTracker)
        {
            var isAnyFalse = 0;

            var actionBlock = new ActionBlock<TCalculationTask>(
                async t =>
                {
                    // The flag is only raised, never reset, so a non-zero value means some task
                    // has already failed.
                    if (isAnyFalse != 0)
                    {
                        return;
                    }

                    if (!await CalculateOneTaskAsync(progressTracker, t, progressPerTask, coordinator.CancellationToken)
                        .ConfigureAwait(false))
                    {
                        // Interlocked keeps concurrent failures from losing an update. Only zero
                        // versus non-zero matters.
                        Interlocked.Increment(ref isAnyFalse);
                    }
                },
                new ExecutionDataflowBlockOptions
                {
                    MaxDegreeOfParallelism = Environment.ProcessorCount,
                    CancellationToken = coordinator.CancellationToken,
                    EnsureOrdered = false,
                    SingleProducerConstrained = true,
                });

            foreach (var task in calculationTasks)
            {
                actionBlock.Post(task);
            }

            // Completion finishes only after Complete and after every posted item has been handled
            // or skipped.
            actionBlock.Complete();
            await actionBlock.Completion.ConfigureAwait(false);

            return isAnyFalse == 0;
        }

        /// <summary>
        /// The default returns an empty tuple. Derived classes build the HTML report from the
        /// partial reports.
        /// </summary>
        protected virtual (Lazy<Task<string>>, IDisposable) GenerateHtmlReport(IEnumerable<IPartialHtmlReport> reports) => default;

        /// <summary>
        /// The default does nothing extra after a successful calculation.
        /// </summary>
        protected virtual Task PostCalculationTasks(AnalysisProperties analysisProperties, CalculationResult result, ICalculationCoordinator coordinator) => ZallaRen.Common.Extensions.TaskExtensions.CompletedTrue;

        /// <summary>
        /// Stacks every non-empty partial grid into one grid as wide as the widest one. Each grid
        /// gets a heading row with its output description first. Example: grids of 3×5 and 2×4 give
        /// 3 columns and 11 rows: heading, 5 rows as they are, heading, then 4 rows each padded
        /// with one empty cell.
        /// </summary>
        private ReportGridData ConcatenateReportGrids()
        {
            // Returns null when no task produced a grid. Grids that exist but are empty are caught
            // by the next check.
            if (m_calculationTasks.All(x => x.PartialReportResult == null))
            {
                return null;
            }

            var columns = 0;
            var rows = 0;
            // Counts the grids that get a heading row, which adds to the list capacity below.
            var activeCalculationTasks = 0;

            foreach (var ct in m_calculationTasks)
            {
                var reportGrid = ct.PartialReportResult;
                if (reportGrid != null)
                {
                    var cols = reportGrid.ColumnCount;
                    var rws = reportGrid.Rows.Count;
                    if (cols != 0 && rws != 0)
                    {
                        columns = Math.Max(columns, cols);
                        rows = Math.Max(rows, reportGrid.Rows.Count);
                        activeCalculationTasks++;
                    }
                }
            }

            if (columns == 0 || rows == 0)
            {
                return null;
            }

            // The capacity is only a hint: row counts are maxima, not sums, so the list may grow.
            var reportRows = new List<ReportRow>(rows + activeCalculationTasks);
            foreach (var ct in m_calculationTasks)
            {
                var reportGrid = ct.PartialReportResult;
                if (reportGrid == null || reportGrid.ColumnCount == 0 || reportGrid.Rows.Count == 0)
                {
                    continue;
                }

                var taskCaption = new StaticTextCell(
                    ct.OutputCalculationResult.Description,
                    null,
                    AnalyticsProperties.Analyses.Report.ReportCellStyle.Heading2,
                    ReportCellAlignment.Left) { SpanSubsequentCells = true };
                reportRows.Add(MakeReportRow(columns, taskCaption));

                // Rows already as wide as the grid are added as they are. Narrower rows are padded
                // by MakeReportRow.
                if (reportGrid.ColumnCount == columns)
                {
                    reportRows.AddRange(reportGrid.Rows);
                }
                else
                {
                    reportRows.AddRange(
                        reportGrid.Rows.Select(
                            x => MakeReportRow(columns, x)));
                }
            }

            return new ReportGridData(columns, reportRows);
        }

        /// <summary>
        /// Pads a row with empty text cells up to the column count. With 3 columns and 2 cells, one
        /// empty cell is appended. Throws when there are more cells than columns.
        /// </summary>
        private static ReportRow MakeReportRow(int columns, IReadOnlyCollection<IReportCell> cells)
        {
            var cellsCount = cells.Count;

            if (columns - cellsCount < 0)
            {
                throw new ArgumentException("You can't have more cells than columns!");
            }

            var cellsList = new List<IReportCell>(cells);
            for (var i = 0; i < columns - cellsCount; i++)
            {
                cellsList.Add(StaticTextCell.Empty);
            }

            return new ReportRow(cellsList);
        }

        /// <summary>
        /// Builds a one-cell row, such as a heading, padded with empty cells. Throws when the
        /// column count is zero or negative.
        /// </summary>
        private static ReportRow MakeReportRow(int columns, IReportCell cell)
        {
            if (columns - 1 < 0)
            {
                throw new ArgumentException("You can't have more cells than columns!");
            }

            var cellsList = new List<IReportCell> { cell };
            for (var i = 0; i < columns - 1; i++)
            {
                cellsList.Add(StaticTextCell.Empty);
            }

            return new ReportRow(cellsList);
        }

        /// <summary>
        /// Calculates one task against its own 10-step sub-tracker, which is disposed afterwards.
        /// It returns false on cancellation or when CalculateTask returns false, which stops the
        /// run. Invalid-operation and argument errors are recorded on the task's output, which
        /// loses its series, and the method returns true so other tasks go on. Other exception
        /// types propagate.
        /// </summary>
        private bool CalculateOneTask(
            IProgressReportTracker parentProgressTracker,
            TCalculationTask task,
            int progressPerTask)
        {
            using (var progressReporter = parentProgressTracker.CreateSubTracker(progressPerTask, 100))
            {
                try
                {
                    if (!CalculateTask(task, progressReporter))
                    {
                        return false;
                    }
                }
                catch (AggregateException ex) when (ex.IsOperationCanceled())
                {
                    Logger.LogDebug(ex, "Calculating task cancelled.");
                    return false;
                }
                catch (OperationCanceledException ex)
                {
                    Logger.LogDebug(ex, "Calculating task cancelled.");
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

        /// <summary>
        /// Async counterpart of CalculateOneTask with the same outcomes. It passes the cancellation
        /// token so the aggregate-cancellation check can be tied to it.
        /// </summary>
        private async Task<bool> CalculateOneTaskAsync(
            IProgressReportTracker parentProgressTracker,
            TCalculationTask task,
            int progressPerTask,
            CancellationToken cancellationToken)
        {
            using (var progressReporter = parentProgressTracker.CreateSubTracker(progressPerTask, 100))
            {
                try
                {
                    if (!await CalculateTaskAsync(task, progressReporter, cancellationToken)
                        .ConfigureAwait(false))
                    {
                        return false;
                    }
                }
                catch (AggregateException ex) when (ex.IsOperationCanceled(cancellationToken))
                {
                    Logger.LogDebug(ex, "Calculating task cancelled.");
                    return false;
                }
                catch (OperationCanceledException ex)
                {
                    Logger.LogDebug(ex, "Calculating task cancelled.");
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

        /// <summary>
        /// Rebuilds the result's lists so that each keeps only channel ids present among the
        /// result's output channels. Metadata items are taken at the same index as the kept ids, so
        /// the two sequences must line up. A list left with no channels is dropped entirely.
        /// </summary>
        protected void RemoveExcludedListChannels(CalculationResult result)
        {
            // The lists are copied before the result's lists are cleared, so the loop still sees
            // the old entries.
            var lists = result.Lists.ListChannelCalculationResults.ToList();
            result.Lists.ClearCalculationResult();

            foreach (var list in lists)
            {
                var listChannelsToKeep = new List<ListChannelMetadata>();
                var listChannelIdsToKeep = new List<string>();

                for (var i = 0; i < list.ChannelIds.Count; i++)
                {
                    var channelId = list.ChannelIds[i];
                    if (result.AllChannelCalculationResults.Any(x => x.Id == channelId))
                    {
                        listChannelIdsToKeep.Add(channelId);
                        listChannelsToKeep.Add(list.ListMeta.Items[i]);
                    }
                }

                if (listChannelIdsToKeep.Count > 0)
                {
                    result.Lists.StoreListChannelCalculationResult(
                        new ListChannelCalculationResult(
                            list.Id,
                            list.Description,
                            list.IsOrdinal,
                            listChannelIdsToKeep,
                            new ListMetadata(list.ListMeta, listChannelsToKeep)));
                }
            }
        }

        /// <summary>
        /// Turns a finished download into a go/no-go answer. Cancellation returns false. A
        /// successful download returns true without ticking progress. Any other failure ticks the
        /// task's steps, records the error on its output and clears the series, then returns true
        /// so the run goes on without this task.
        /// </summary>
        bool InspectTaskResult(
            Task workTask,
            IProgressReportTracker parentProgressTracker,
            TCalculationTask calculationTask,
            int progressPerTask)
        {
            if (workTask.IsCanceled)
            {
                parentProgressTracker.Tick(progressPerTask);
                Logger.LogDebug("Calculating task cancelled.");
                return false;
            }

            var exception = workTask.Exception;
            if (exception == null)
            {
                return true;
            }

            parentProgressTracker.Tick(progressPerTask);

            // A fault whose single inner exception is a cancellation counts as cancelled rather
            // than as an error.
            if (exception.UnwrapIfSingle() is OperationCanceledException oce)
            {
                Logger.LogDebug(oce, "Calculating task cancelled.");
                return false;
            }

            Logger.LogWarning(exception, "Error calculating task.");
            calculationTask.OutputCalculationResult.ErrorMessage = exception.Message;
            calculationTask.OutputCalculationResult.Series = null;
            return true;
        }

        /// <summary>
        /// Default hooks. No pre-check, no download, and PostCalculation always succeeds.
        /// </summary>
        protected virtual bool PreCalculation(IReadOnlyCollection<TCalculationTask> calculationTasks, ICalculationCoordinator coordinator) => true;

        protected virtual Task DownloadAsync(TCalculationTask calculationTask, ICalculationCoordinator coordinator) => null;

        /// <summary>
        /// Used when SupportsAsyncCalculation is false. The exception it throws by default is not
        /// one that CalculateOneTask catches.
        /// </summary>
        protected virtual bool CalculateTask(TCalculationTask calculationTask, IProgressReportTracker progressReporter) => throw new NotImplementedException("This method should be overridden if async calculations is not enabled.");

        /// <summary>
        /// Used when SupportsAsyncCalculation is true.
        /// </summary>
        protected virtual Task<bool> CalculateTaskAsync(TCalculationTask calculationTask, IProgressReportTracker progressReporter, CancellationToken cancellationToken) => throw new NotImplementedException("This method should be overridden if async calculations are enabled.");

        protected virtual bool SupportsAsyncCalculation => false;

        protected virtual bool PostCalculation(IEnumerable<TCalculationTask> calculationTasks, ICalculationCoordinator coordinator) => true;

        /// <summary>
        /// Loads the channel's properties and stores them in the result's internal settings. Which
        /// helper does this depends on StoreChannelPropertiesInInternalSettings.
        /// </summary>
        protected virtual TChannelProperties LoadChannelPropertiesAndStoreSettings(
            CalculationResult result,
            AnalysisProperties analysisProperties,
            ChannelCalculationResult channel)
        {
            return StoreChannelPropertiesInInternalSettings ?
                AnalysisHelper.LoadChannelPropertiesAndStoreSettingsWithProperty<TChannelProperties>(Converter, result, analysisProperties, channel) :
                AnalysisHelper.LoadChannelPropertiesAndStoreSettings<TChannelProperties>(Converter, result, analysisProperties, channel);
        }

        protected ILogger Logger { get; }

        protected IConverter Converter { get; }

        /// <summary>
        /// Passed to AnalysisHelper.MapLists when a dependency channel is looked up.
        /// </summary>
        protected IDictionaryAttributeCollectionSource DictionarySource { get; set; }

        /// <summary>
        /// Shared by every instance. Caps the synchronous parallel loop at one worker per
        /// processor.
        /// </summary>
        private static readonly ParallelOptions ProcessorCountParallelism = new ParallelOptions { MaxDegreeOfParallelism = Environment.ProcessorCount };

        /// <summary>
        /// Default null. Overrides return the channel id a list channel depends on, for use with
        /// ChannelsCanDependOnMultipleInputs.
        /// </summary>
        protected virtual string GetDependencyChannelId(ListChannelBase c) => null;

        /// <summary>
        /// When true, an unchanged input channel is still recalculated if the channel it depends on
        /// was marked for recalculation.
        /// </summary>
        protected bool ChannelsCanDependOnMultipleInputs { get; set; } = false;

        /// <summary>
        /// Queues tasks only for input channels whose output must be recalculated. Outputs of
        /// unchanged channels are kept. Outputs and internal settings not claimed by any input are
        /// removed at the end.
        /// </summary>
        private async Task CheckAndPreparePartialCalculations(
            AnalysisProperties analysisProperties,
            CalculationResult inputData,
            CalculationResult result,
            CancellationToken cancellationToken)
        {
            // Snapshots of the current output channels and settings. Each entry still backed by
            // input is removed from the snapshot, so whatever is left at the end is stale.
            // ToDictionary throws if an id appears twice.
            var oldChannels = result.AllChannelCalculationResults
                .ToDictionary(x => x.Id, x => x);
            var oldSettings = result.InternalChannelSettings
                .ToDictionary(x => x.Id, x => x);

            m_calculationTasks.Clear();

            // The result's lists are rebuilt from the input below by CopyLists.
            result.Lists.ClearCalculationResult();

            inputData.CopyVariables(result);

            var commonProperties = new TCommonProperties();
            // Variables are copied into the result first, so they can be applied before the common
            // record is loaded.
            analysisProperties.ApplyVariables(typeof(TCommonProperties), result.VariableLookup, Converter);
            analysisProperties.LoadRecord(commonProperties, Converter, m_recordFactory);

            // True only when previous properties exist and equal the new ones apart from channel
            // settings. Only then can an existing output be reused.
            var hasSettingsChanged = result.AnalysisProperties?.EqualsExceptChannels(analysisProperties) == true;
            var changedListIds = new HashSet<string>();

            foreach (var inputList in inputData.Lists.ListChannelCalculationResults.Where(m_listFilter))
            {
                var toBeUsed = result.FindInternalChannelSettings(inputList.Id);
                var newChannelProperties = analysisProperties.GetChannelProperties(inputList.Id);

                // A list counts as changed when its new channel properties differ from the stored
                // settings. The static Equals also covers a missing stored setting.
                if (!Equals(newChannelProperties, toBeUsed?.AnalysisChannelProperties))
                {
                    changedListIds.Add(inputList.Id);
                }
            }

            // Set lists as settings channels
            AnalysisHelper.StoreListsAsInternalSettings<TChannelProperties>(Converter, inputData, analysisProperties, result, m_listFilter);
            CopyLists(inputData, result);

            // Every input list keeps its internal setting, including lists the filter excluded.
            foreach (var list in inputData.Lists.ListChannelCalculationResults)
            {
                oldSettings.Remove(list.Id);
            }

            // Created at most once and shared by all channels that have no stored settings. It
            // serves only as a default for the list-channel check below.
            TChannelProperties newListProperties = null;

            var inputHashSet = new HashSet<string>();

            // First pass: decides for each input channel whether its outputs can be reused.
            // Channels that cannot are collected in inputHashSet.
            foreach (var inputChannel in m_inputSelector.Invoke(inputData))
            {
                // The input still uses this setting, so it must not be deleted later.
                oldSettings.Remove(inputChannel.Id);
                var toBeUsed = result.FindInternalChannelSettings(inputChannel.Id);

                var foundSeries = hasSettingsChanged;
                if (foundSeries)
                {
                    // Reuse also needs the stored parent calculation tag to match the input's,
                    // which shows the input data is the same as last time.
                    foundSeries = toBeUsed != null &&
                        inputChannel.CalculationTag == toBeUsed.ParentCalculationTag;
                }

                var mightBeChanged = !foundSeries;

                var appliedChannel = analysisProperties.GetOrCreateChannelProperties(inputChannel.Id);

                // The channel's own properties changed since the last run.
                if (toBeUsed != null && !mightBeChanged && !toBeUsed.AnalysisChannelProperties.Equals(appliedChannel))
                {
                    mightBeChanged = true;
                }

                if (!mightBeChanged && inputChannel.ListId != null)
                {
                    var channelSettings = toBeUsed?.ChannelProperties ?? (newListProperties ??= new TChannelProperties());
                    // A list channel that loads its properties from a changed list, and is not
                    // marked custom, must be recalculated even if its own settings are unchanged.
                    if (channelSettings is ListChannelBase listChannel && listChannel.LoadPropertiesFromList && !appliedChannel.GetProperty(
                            nameof(ListChannelBase.IsCustom),
                            false,
                            Converter) && changedListIds.Contains(inputChannel.ListId))
                    {
                        mightBeChanged = true;
                    }
                }

                if (!mightBeChanged)
                {
                    // An existing output with neither a series nor an error message was never
                    // calculated, so the channel is redone.
                    mightBeChanged = result.TimeSeries
                        .GetCalculationResultsForSettingsChannel(inputChannel.Id)
                        .Concat(
                            result.OrdinalSeries
                                .GetCalculationResultsForSettingsChannel(inputChannel.Id))
                        .Any(r => r.Series == null && r.ErrorMessage == null);
                }

                // Unchanged channel: its outputs are taken out of the stale set so they survive.
                if (!mightBeChanged)
                {
                    foreach (var calcRes in result.TimeSeries.GetCalculationResultsForSettingsChannel(inputChannel.Id))
                    {
                        oldChannels.Remove(calcRes.Id);
                    }

                    foreach (var calcRes in result.OrdinalSeries.GetCalculationResultsForSettingsChannel(inputChannel.Id))
                    {
                        oldChannels.Remove(calcRes.Id);
                    }

                    continue;
                }

                inputHashSet.Add(inputChannel.Id);
            }

            // Second pass, run after the first pass has filled the set, so the dependency check
            // does not depend on channel order.
            foreach (var inputChannel in m_inputSelector.Invoke(inputData))
            {
                if (!inputHashSet.Contains(inputChannel.Id))
                {
                    if (ChannelsCanDependOnMultipleInputs)
                    {
                        var used = inputHashSet;

                        // Finds the channel this one depends on. The channel is queued only if
                        // that dependency was marked for recalculation.
                        var dependencyChannel = await LoadChannelPropertiesAndFindDependantId(inputChannel, inputData, result, analysisProperties, cancellationToken)
                            .ConfigureAwait(false);

                        if (!used.Contains(dependencyChannel))
                        {
                            continue;
                        }
                    }
                    else
                    {
                        continue;
                    }
                }

                // Queues a task and stores its fresh output channels. Their ids come out of the
                // stale set so the new outputs are not deleted below.
                var newTasks = await SetupCalculationTasks(
                        commonProperties,
                        analysisProperties,
                        inputData,
                        result,
                        inputChannel,
                        cancellationToken)
                    .ConfigureAwait(false);

                foreach (var id in newTasks)
                {
                    oldChannels.Remove(id);
                }
            }

            // Any queued task, stale output or first run (no previous properties) re-initialises
            // the result for new data before the stale entries are removed.
            if (m_calculationTasks.Count > 0 || oldChannels.Count > 0 || result.AnalysisProperties == null)
            {
                Logger.LogDebug($"There were some changes to the output result. calculationTasks={m_calculationTasks.Count}, unusedChannels={oldChannels.Count}");
                result.InitiateForNewData(analysisProperties, inputData.VariableLookup);
            }

            foreach (var cr in oldChannels.Values)
            {
                Logger.LogDebug($"Channel no longer used. Removing: ChannelId={cr.Id}");
                // The output's kind is not checked, so it is removed from both the time-series and
                // the ordinal collections.
                result.TimeSeries.RemoveChannelCalculationResult(cr);
                result.OrdinalSeries.RemoveChannelCalculationResult(cr);
            }

            foreach (var set in oldSettings.Values)
            {
                Logger.LogDebug($"InternalChannelSetting no longer used. Removing: AnalysisChannelId={set.Id}");
                result.RemoveInternalChannelSettings(set);
            }
        }

        /// <summary>
        /// Loads the channel's properties as a ListChannelBase (null when they are of another
        /// type). It then asks MapLists for the dependency id, using the GetDependencyChannelId
        /// hook.
        /// </summary>
        private async Task<string> LoadChannelPropertiesAndFindDependantId(
            ChannelCalculationResult inputChannel,
            CalculationResult inputData,
            CalculationResult result,
            AnalysisProperties analysisProperties,
            CancellationToken cancellationToken)
        {
            var c = AnalysisHelper.LoadChannelProperties<TChannelProperties>(Converter, result, analysisProperties, inputChannel) as ListChannelBase;

            return await AnalysisHelper.MapLists(c, inputChannel, inputData.Lists, GetDependencyChannelId, DictionarySource, cancellationToken)
                .ConfigureAwait(false);
        }

        /// <summary>
        /// Used only on the new-calendar path to skip the rebuild when nothing relevant changed. It
        /// passes the same selector and list filter that the announce paths use.
        /// </summary>
        private bool CheckForAnyChange(
            ManuscriptPropertiesBase analysisProperties,
            CalculationResult inputData,
            CalculationResult result)
        {
            return AnalysisHelper.HasSomethingChanged(
                analysisProperties,
                inputData,
                m_inputSelector,
                m_listFilter,
                result,
                true);
        }

        /// <summary>
        /// By default an output list keeps the input list's ordinal flag.
        /// </summary>
        protected virtual bool IsOutputListOrdinal(ListChannelCalculationResult inputList) => inputList.IsOrdinal;

        /// <summary>
        /// Copies each input list that passes the list filter into the result, with the ordinal
        /// flag chosen by IsOutputListOrdinal.
        /// </summary>
        protected virtual void CopyLists(CalculationResult inputData, CalculationResult result)
        {
            foreach (var list in inputData.Lists.ListChannelCalculationResults.Where(m_listFilter))
            {
                result.Lists.StoreListChannelCalculationResult(
                    new ListChannelCalculationResult(list, IsOutputListOrdinal(list), null));
            }
        }

        /// <summary>
        /// Full-rebuild path. It clears the whole result and queues a task for every selected input
        /// channel, whether it changed or not.
        /// </summary>
        private async Task PrepareAllForRecalculation(
            AnalysisProperties analysisProperties,
            CalculationResult inputData,
            CalculationResult result,
            CancellationToken cancellationToken)
        {
            m_calculationTasks = new List<TCalculationTask>();

            result.ClearAll();
            result.InitiateForNewData(analysisProperties, inputData.VariableLookup);

            var commonProperties = new TCommonProperties();
            // Applies variables from the input rather than the result, because the cleared result
            // has not received them.
            analysisProperties.ApplyVariables(typeof(TCommonProperties), inputData.VariableLookup, Converter);
            analysisProperties.LoadRecord(commonProperties, Converter, m_recordFactory);

            // Set lists as settings channels
            AnalysisHelper.StoreListsAsInternalSettings<TChannelProperties>(Converter, inputData, analysisProperties, result, m_listFilter);
            CopyLists(inputData, result);

            foreach (var inputChannel in m_inputSelector.Invoke(inputData))
            {
                await SetupCalculationTasks(
                        commonProperties,
                        analysisProperties,
                        inputData,
                        result,
                        inputChannel,
                        cancellationToken)
                    .ConfigureAwait(false);
            }

            Logger.LogDebug($"Everything will be recalculated. calculationTasks={m_calculationTasks.Count}");
        }

        /// <summary>
        /// Creates one task for an input channel and lets it announce its outputs. Each output
        /// becomes an output channel whose parent is the input channel, with the input's
        /// description and error message. It goes to the ordinal or time-series collection by its
        /// ordinal flag. Returns the new output ids.
        /// </summary>
        private async Task<List<string>> SetupCalculationTasks(
            TCommonProperties commonProperties,
            AnalysisProperties analysisProperties,
            CalculationResult inputData,
            CalculationResult result,
            ChannelCalculationResult channel,
            CancellationToken cancellationToken)
        {
            // BTW: Always create task, even if there might be an existing internal channel settings.
            // Because some of the calculation task properties might need to be setup though the loaded channel properties.
            var channelIds = new List<string>();

            // Loading also stores the properties in the result's internal settings, which the next
            // partial announce compares against.
            var channelProperties = LoadChannelPropertiesAndStoreSettings(
                result,
                analysisProperties,
                channel);

            var calculationTask = CreateChannelTask(commonProperties, channelProperties, inputData, analysisProperties, result);

            // The task's Setup decides how many outputs one input channel yields. It may yield
            // none, in which case the task is still queued.
            var calculationInfos = await calculationTask.Setup(channel, cancellationToken)
                .ConfigureAwait(false);

            // 20 is only the list's initial capacity.
            var channels = new List<ChannelCalculationResult>(20);
            foreach (var calculationInfo in calculationInfos)
            {
                var description = channel.Description;

                var calculationResult = new ChannelCalculationResult(
                    calculationInfo.ChannelId,
                    channel.Id,
                    description,
                    calculationInfo.MetaAttributes,
                    calculationInfo.IsOrdinal,
                    calculationInfo.ListId)
                {
                    ErrorMessage = channel.ErrorMessage
                };

                if (calculationResult.IsOrdinal)
                {
                    result.OrdinalSeries.StoreChannelCalculationResult(calculationResult);
                }
                else
                {
                    result.TimeSeries.StoreChannelCalculationResult(calculationResult);
                }

                channelIds.Add(calculationInfo.ChannelId);
                channels.Add(calculationResult);

                Logger.LogDebug($"Adding new output channel: ChannelId={calculationResult.Id}");
            }

            // Hands the created outputs to the task so its calculation writes into them.
            calculationTask.ConfigureOutputCalculationResults(channelProperties, channels);

            m_calculationTasks.Add(calculationTask);

            return channelIds;
        }

        /// <summary>
        /// Gets a fresh task from the factory and fills it with the properties and both results.
        /// Derived tasks read these later in Setup and calculation.
        /// </summary>
        private TCalculationTask CreateChannelTask(
            TCommonProperties commonProperties,
            TChannelProperties channelProperties,
            CalculationResult inputResult,
            AnalysisProperties analysisProperties,
            CalculationResult result)
        {
            var channelTask = m_factory();
            channelTask.AnalysisProperties = analysisProperties;
            channelTask.ChannelProperties = channelProperties;
            channelTask.CommonProperties = commonProperties;
            channelTask.Result = result;
            channelTask.InputResult = inputResult;

            return channelTask;
        }
    }
}
