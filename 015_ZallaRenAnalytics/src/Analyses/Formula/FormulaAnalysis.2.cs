/*
 * Runs a formula over input time series in two phases that share one InternalData object, stored
 * in result.InternalSettings. DoAnnounce builds an alias channel for every input series and list.
 * It parses and validates each formula channel and stores output channel results with generated
 * metadata and titles, all before any observations are read. DoCalculate then evaluates the parsed
 * formulas in parallel against the aliased inputs, merges their index ranges into one calendar,
 * and attaches the resulting series. Problems are recorded as ErrorMessage on channels and results
 * instead of being thrown, so one failing formula leaves the others intact.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Analyses.Formula;
using ZallaRen.AnalyticsProperties.Analyses.SeriesList;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Extensions;
using ZallaRen.Common.Logging;
using ZallaRen.Communication.Entity;
using ZallaRen.DataSeries.FormulaLanguage;
using ZallaRen.UsageStatistics;
using ZallaRen.Utilities.Async;
using ZallaRen.Common.Translations;
using ZallaRen.Translations;
using Antlr4.Runtime.Tree;

namespace ZallaRen.Analytics.Analyses.Formula
{
    /// <summary>
    /// Analysis that can execute a formula on one or more time series.
    /// </summary>
    public partial class FormulaAnalysis : IAnalysis
    {
        /// <summary>
        /// 48% of the progress is with calculating each formula, parsing.
        /// </summary>
        private const int ProgressParseExpressions = 48;

        /// <summary>
        /// 2% of the progress is with announcing the results.
        /// </summary>
        private const int ProgressAnnounceFinal = 2;

        /// <summary>
        /// 48% of the progress is with calculating each formula invoking all functions in the formula.
        /// </summary>
        private const int ProgressEvaluation = 48;

        /// <summary>
        /// 2% of the progress is with calculating the results.
        /// </summary>
        private const int ProgressCalculateFinal = 2;

        /// <summary>
        /// Shared by every instance and caps the Parallel.ForEach in DoCalculate at one formula
        /// evaluation per logical processor.
        /// </summary>
        private static readonly ParallelOptions ProcessorCountParallelism = new ParallelOptions
        {
            MaxDegreeOfParallelism = Environment.ProcessorCount
        };

        /// <summary>
        /// Injected collaborators, assigned once in the constructor and read by the announce and
        /// calculate phases below.
        /// </summary>
        private readonly ILogger m_logger;
        private readonly IConverter m_converter;
        private readonly IClock m_clock;
        private readonly IEntityDefinitionCollectionSource m_entityDefinitionCollectionSource;
        private readonly ITitleGenerator m_titleGenerator;
        private readonly FormulaProvider m_formulaProvider;
        private readonly IBuiltInFunctionProvider m_builtInFunctionProvider;
        private readonly IDbLanguageAccessor m_dbLanguageAccessor;

        /// <summary>
        /// Initializes a new instance of the <see cref="FormulaAnalysis"/> class.
        /// </summary>
        public FormulaAnalysis(ILogger logger, IConverter converter, IUsageCounter usageCounter, IClock clock, IEntityDefinitionCollectionSource entityDefinitionCollectionSource, ITitleGenerator titleGenerator, FormulaProvider formulaProvider, IBuiltInFunctionProvider builtInFunctionProvider, IDbLanguageAccessor dbLanguageAccessor)
        {
            m_logger = logger;
            m_converter = converter;
            m_clock = clock;
            m_entityDefinitionCollectionSource = entityDefinitionCollectionSource;
            m_titleGenerator = titleGenerator;
            m_formulaProvider = formulaProvider;
            m_builtInFunctionProvider = builtInFunctionProvider;
            m_dbLanguageAccessor = dbLanguageAccessor;
            // The usage counter is incremented once per constructed analysis, not once per
            // announce or calculate run.
            usageCounter.Increment("Framework.Analysis.Formula");
        }

        /// <inheritdoc />
        public static FormulaAnalysisInformation FormulaAnalysisInformation { get; } =
            new FormulaAnalysisInformation();

        /// <inheritdoc />
        public IAnalysisInformation AnalysisInformation => FormulaAnalysisInformation;

        /// <inheritdoc />
        public bool NeedDataForAnnouncement => false;

        /// <inheritdoc />
        public async Task<bool> DoAnnounce(ICalculationCoordinator coordinator, object taskId,
            AnalysisProperties analysisProperties, CalculationResult inputData, CalculationResult result)
        {
            // When no input series changed, the result from the previous announce is left
            // untouched and reported as done.
            if (!AnalysisHelper.HasSomeTimeSeriesChanged(analysisProperties, inputData, result))
            {
                // Nothing to do
                return true;
            }
            // Progress is split across trackers: parsing takes 48 of the announce share and the
            // final step takes 2. The overall tracker has a single step, which is ticked once at
            // the end of a successful announce.
            using var parseExpressionTracker =
                new ProgressReportTracker(coordinator, taskId, ProgressParseExpressions);
            using var announceOverallTracker =
                new ProgressReportTracker(coordinator, taskId, ProgressAnnounceFinal) { Steps = 1 };

            // Any exception inside this block resets InternalSettings to null. DoCalculate then
            // reads a null InternalData, and `internalData?.IsCalculated ?? true` makes it return
            // early without evaluating.
            try
            {
                // Clearing first and then initiating with the input's variable lookup makes the
                // announce rebuild the result from scratch instead of merging with stale channels.
                result.ClearAll();

                result.InitiateForNewData(analysisProperties, inputData.VariableLookup);

                var internalData = new InternalData();
                // The InternalData is attached before it is filled so the calculate phase finds
                // the same instance; the catch block below detaches it again on failure.
                result.InternalSettings = internalData;

                // Load properties
                var analysisProps = new FormulaProperties();
                // Formula properties are read from the generic analysis property record through
                // the converter. They are kept on InternalData so DoCalculate can check
                // IncludeInputSeriesAsOutput.
                analysisProperties.LoadRecord(analysisProps, m_converter);
                internalData.Properties = analysisProps;

                // Setup aliases
                foreach (var alias in analysisProps.FormulaAlias.Aliases)
                {
                    // Each stored alias is re-flagged against the current input. If its channel id
                    // names an input list, it becomes a list alias. Otherwise ListId is taken from
                    // a list channel result with the same id, or is null when there is none.
                    var list = inputData.Lists.ListFromListId(alias.AnalysisChannelId);
                    if (list == null)
                    {
                        alias.IsList = false;
                        alias.ListId = inputData.Lists.ListChannelCalculationResults.FirstOrDefault(l => l.Id == alias.AnalysisChannelId)?.Id;
                    }
                    else
                    {
                        alias.IsList = true;
                        alias.ListId = list.Id;
                    }
                }

                // Prepare the internal formula-channels
                var allChannels = analysisProperties.Channels
                    .Select(x => new InternalFormulaChannel(x, m_converter))
                    .ToList();

                // Aliases from the saved properties are wrapped with the flag false.
                // RefreshAndValidateAliases uses true for the aliases it generates itself, and
                // CreatePassthroughResult treats the two kinds differently.
                var aliasChannels = analysisProps.FormulaAlias.Aliases
                    .Select(p => new FormulaAliasChannel(p, false))
                    .ToList();

                // Built-in functions and callable document functions are exposed to the parse step
                // through InternalData.
                internalData.BuiltInFunctions = m_builtInFunctionProvider.AllUniqueFunctions;

                // Only functions with no identifiers and without an ObsoleteAndReplacedBy
                // replacement are offered to formulas.
                var functions = result.GlobalState.Functions.ListAllFunctions();
                internalData.Functions = functions
                    .Where(f => f.Identifiers.Count == 0 && string.IsNullOrEmpty(f.Definition.ObsoleteAndReplacedBy))
                    .ToList();

                // Document variables are converted to parse-context definitions, so formulas can
                // reference them and the description code can later show their names.
                internalData.DocumentVariables = FormulaAnalysisParseContext.ToVariableDefinitions(result.VariableLookup.Values);

                // Formulas are parsed before the aliases are refreshed. Parsing fills
                // ParsedFormula and ExpressionIdentifiers, or sets ErrorMessage, on each internal
                // channel; ValidateChannels then checks those identifiers against the refreshed
                // alias map.
                ParseExpressions(internalData, parseExpressionTracker, result, allChannels);

                // This call mutates aliasChannels in place. It drops aliases whose input is gone,
                // sets alias errors, and appends generated aliases for inputs that have none, so
                // the map below must be built afterwards.
                RefreshAndValidateAliases(inputData, result, aliasChannels);

                // The map is keyed by normalized alias and compared case-insensitively. Within
                // each GroupBy group only the first alias is kept; the duplicates already carry a
                // "not unique" error from RefreshAndValidateAliases.
                var aliasChannelMap = aliasChannels
                    .GroupBy(a => a.NormalizedAlias)
                    .Select(g => g.First()) // To solve duplicated aliases
                    .ToDictionary(a => a.NormalizedAlias, StringComparer.OrdinalIgnoreCase);

                // Handling of pass-through of input series
                var includeInputSeriesAsOutput = analysisProps.IncludeInputSeriesAsOutput;
                // With pass-through on, non-ordinal input lists are copied first, then one result
                // per non-list alias is stored. The storing order sets the order shown to the
                // user.
                if (includeInputSeriesAsOutput)
                {
                    // The order we invoke `StoreChannelCalculationResult` is the order they are listed in the UI
                    inputData.CopyLists(result, list => !list.IsOrdinal);
                    foreach (var channel in aliasChannels.Where(a => !a.Properties.IsList))
                    {
                        result.TimeSeries.StoreChannelCalculationResult(CreatePassthroughResult(channel));
                    }
                }

                // Returns the channels that passed validation. Failing channels get an error
                // ChannelCalculationResult stored here.
                var validChannels = ValidateChannels(result, allChannels, aliasChannelMap);

                internalData.AllChannels = allChannels;
                internalData.AliasChannels = aliasChannels;
                internalData.AliasChannelMap = aliasChannelMap;

                // Creates the output channel and list results for the valid channels and returns
                // the common title across all outputs.
                internalData.CommonDescription = await CreateCalculationResults
                    (result, validChannels, internalData, inputData.Lists, analysisProps, coordinator.CancellationToken)
                    .ConfigureAwait(false);

                // Only channels still free of errors after result creation are evaluated in
                // DoCalculate. An empty set is stored as null, which DoCalculate checks instead of
                // Count.
                internalData.CalculationTasks = allChannels.FindAll(x => x.ErrorMessage == null);
                if (internalData.CalculationTasks.Count == 0)
                {
                    internalData.CalculationTasks = null;
                }

                // With any list alias present no common alias description is produced. Otherwise
                // the aliases with metadata and no list id get a unique title each as Description.
                if (aliasChannels.Any(a => a.Properties.IsList))
                {
                    internalData.AliasCommonDescription = null;
                }
                else
                {
                    // Assigning temporary descriptions to the aliases
                    var aliasChannelsWithValidInput = aliasChannels
                        .Where(a => a.InputCalculationResult?.MetaAttributes != null && a.Properties.ListId == null) // exclude empty aliases and list aliases
                        .ToList();

                    // Zip pairs aliases with UniqueTitles by position and stops at the shorter
                    // sequence, so any alias beyond the returned titles keeps its previous
                    // Description.
                    var titles = await m_titleGenerator.GetCommonAndUniqueTitlesForEntities
                        ("TimeSeries", aliasChannelsWithValidInput.Select(a => a.InputCalculationResult.MetaAttributes),
                            null, EmptyTitleTreatment.Accept, coordinator.CancellationToken)
                        .ConfigureAwait(false);
                    foreach (var (channel, title) in aliasChannelsWithValidInput.Zip(titles.UniqueTitles, ValueTuple.Create))
                    {
                        channel.Description = title;
                    }

                    internalData.AliasCommonDescription = titles.CommonTitle;
                }

                // Reached only when the whole announce succeeded; this is the single step of the
                // overall tracker.
                announceOverallTracker.Tick();
            }
            catch (Exception)
            {
                // Mark as incomplete
                result.InternalSettings = null;

                // The exception is rethrown after InternalSettings is cleared, so the caller still
                // sees the failure.
                throw;
            }

            return true;
        }

        /// <inheritdoc />
        public Task<bool> DoCalculate(ICalculationCoordinator coordinator, object taskId,
            AnalysisProperties analysisProperties, CalculationResult inputData, CalculationResult result)
        {
            // A cancelled run reports false (not completed) before touching any state.
            if (coordinator.CancellationPending)
            {
                return TaskUtilities.CompletedFalse;
            }

            // InternalSettings is null when the announce threw, and the null check below then ends
            // the run.
            var internalData = (InternalData)result.InternalSettings;

            // A fresh copy of the properties is loaded for SelectedMissingInputMode. Other
            // settings are read from internalData.Properties, which the announce loaded.
            var properties = new FormulaProperties();
            analysisProperties.LoadRecord(properties, m_converter);

            // Both trackers are created before the early returns below, so the using declarations
            // dispose them on every path.
            using var evaluationTracker = new ProgressReportTracker(coordinator, taskId, ProgressEvaluation);
            using var announceOverallTracker = new ProgressReportTracker(coordinator, taskId, ProgressCalculateFinal);

            // Null internal data, or data already calculated and cleared, means there is nothing
            // to evaluate; this still counts as success.
            if (internalData?.IsCalculated ?? true)
            {
                m_logger.LogDebug("DoCalculate: Nothing to do.");
                return TaskUtilities.CompletedTrue;
            }

            // With pass-through on, an input channel's error is copied onto the matching output
            // result. Inputs without a matching output result are skipped.
            if (internalData.Properties.IncludeInputSeriesAsOutput)
            {
                // Pass through errors
                foreach (var channel in inputData.TimeSeries.ChannelCalculationResults)
                {
                    var error = channel.ErrorMessage;
                    if (error != null)
                    {
                        var er = result.TimeSeries.FindChannelCalculationResult(channel.Id);
                        if (er == null)
                        {
                            continue;
                        }

                        er.ErrorMessage = error;
                    }
                }
            }

            // The first series neat enough to set the calendar for
            var refCal = internalData.AliasChannels
                .SelectMany(a => a.InputCalculationResults.Select(c => c.Series?.Calendar))
                .FirstOrDefault(c => c != null);

            // refCal is the calendar of the first input series found, in alias order, including
            // list members. When no alias has any series, every pending formula and each of its
            // results gets the same error, and the run still reports success.
            if (refCal == null)
            {
                // None at all!
                if (internalData.CalculationTasks != null)
                {
                    foreach (var channel in internalData.CalculationTasks)
                    {
                        if (channel.ErrorMessage == null)
                        {
                            channel.ErrorMessage = "No valid input series found.";
                        }

                        foreach (var r in channel.ChannelCalculationResults)
                        {
                            r.ErrorMessage = "No valid input series found.";
                        }
                    }
                }

                return TaskUtilities.CompletedTrue;
            }

            // Collects one entry per successfully evaluated output. It is filled from parallel
            // workers, so every write goes through the lock below, and it is consumed after the
            // loop to build the calendar and series.
            var evaluationResults =
                new List<(InternalFormulaChannel channel, ChannelCalculationResult calcResult, ObservationValueCollection observations,
                    HashSet<Series> inputSeries)>();
            // A single evaluation context built on refCal is shared by all parallel evaluations.
            var evaluationContext = new FunctionEvaluationContext(refCal, m_clock, coordinator.CancellationToken);

            if (internalData.CalculationTasks != null)
            {
                // One step per formula. The success and shortcut paths each tick once; the outer
                // catch path does not tick.
                evaluationTracker.Steps = internalData.CalculationTasks.Count;

                var evaluateFormulasTime = Stopwatch.StartNew();

                // Formulas are evaluated in parallel, at most one per processor. Writes to the
                // shared channel and result objects happen only inside the lock, except in the
                // shortcut and exception paths, which only touch this channel's own objects.
                Parallel.ForEach(internalData.CalculationTasks, ProcessorCountParallelism, (channel, loopState) =>
                {
                    try
                    {
                        // Stop prevents new iterations from starting once cancellation is pending;
                        // iterations already running finish on their own.
                        if (coordinator.CancellationPending)
                        {
                            loopState.Stop();
                            return;
                        }

                        // The three maps are keyed by the parse-tree node of each identifier and
                        // feed error sets, observations and input series into the formula. A list
                        // alias maps to a List with one entry per list member. A non-list alias
                        // with exactly one input maps to a single value. Other aliases get no
                        // entry.
                        var identifierErrors = new Dictionary<IParseTree, object>();
                        var identifierObs = new Dictionary<IParseTree, object>();
                        var identifierSeries = new Dictionary<IParseTree, object>();
                        foreach (var (tree, identifier, _, _) in channel.ExpressionIdentifiers)
                        {
                            // The alias map compares names case-insensitively, so an identifier
                            // written in a different case still resolves to its alias.
                            if (internalData.AliasChannelMap.TryGetValue(identifier.Name,
                                    out var c))
                            {
                                if (c.Properties.IsList)
                                {
                                    // Each list member contributes a set holding its own error
                                    // message, which is null for members without an error.
                                    identifierErrors.Add(
                                        tree,
                                        c.InputCalculationResults.Select(r => new HashSet<string>
                                        {
                                            r.ErrorMessage
                                        }).ToList());
                                    identifierObs.Add(
                                        tree,
                                        c.InputCalculationResults.Select(r => r.Series?.Observations)
                                            .ToList());
                                    identifierSeries.Add(
                                        tree,
                                        c.InputCalculationResults
                                            .Select(r => new HashSet<Series> { r.Series }).ToList());
                                }
                                else if (c.InputCalculationResults.Count == 1)
                                {
                                    identifierErrors.Add(tree, new HashSet<string>
                                    {
                                        c.InputCalculationResults[0].ErrorMessage
                                    });
                                    identifierObs.Add(
                                        tree,
                                        c.InputCalculationResults[0].Series?.Observations);
                                    identifierSeries.Add(
                                        tree,
                                        new HashSet<Series> { c.InputCalculationResults[0].Series });
                                }
                            }
                        }

                        // ListIntermediate holds the per-node context saved by EvaluateMetadata
                        // for list formulas in CreateCalculationResults. For non-list formulas
                        // there is no entry, and cachedContext stays null.
                        internalData.ListIntermediate.TryGetValue(channel.AnalysisChannelProperties.Id, out var cachedContext);

                        // Error sets are pushed through the formula first. The result is a single
                        // HashSet for a scalar outcome or a List of HashSets for a list outcome,
                        // and that shape decides which shortcut below applies.
                        var listErrors = channel.ParsedFormula.EvaluateLists<string>(identifierErrors, cachedContext);
                        // A scalar outcome with any non-null error fails the whole channel, and
                        // only its first result receives the message.
                        if (listErrors is HashSet<string> errors &&
                            errors.WhereNotNull().FirstOrDefault() is { } firstError)
                        {
                            // shortcut with error
                            channel.ErrorMessage = firstError;
                            channel.ChannelCalculationResults[0].ErrorMessage = firstError;
                            evaluationTracker.Tick();
                            return;
                        }

                        // A list outcome in which every entry has an error gives each output
                        // result its own first error, paired by position. When only some entries
                        // fail, evaluation continues and the per-entry errors are applied further
                        // down.
                        if (listErrors is List<HashSet<string>> perEntryErrors
                            && perEntryErrors.All(
                                e => e?.WhereNotNull().Any() == true))
                        {
                            // shortcut with global error - only if all entries are in error!
                            foreach (var (calcResult, entryErrors) in channel.ChannelCalculationResults.ZipSafe(perEntryErrors))
                            {
                                calcResult.ErrorMessage = entryErrors.WhereNotNull().First();
                            }

                            evaluationTracker.Tick();
                            return;
                        }

                        // The input series are pushed through the formula in the same way, so each
                        // output knows which series fed it when metadata is propagated later.
                        var inputSeries = channel.ParsedFormula.EvaluateLists<Series>(identifierSeries, cachedContext);

                        string errMsg = null;
                        object value = null;
                        try
                        {
                            // Evaluation failures are caught here rather than by the outer catch,
                            // so they become per-result errors under the lock instead of aborting
                            // the channel.
                            value = channel.ParsedFormula.Evaluate(evaluationContext, identifierObs, cachedContext);
                        }
                        catch (TargetInvocationException e) when (e.InnerException != null)
                        {
                            m_logger.LogError(e, "Evaluation failed");
                            errMsg = e.InnerException.Message;
                        }
                        catch (Exception e)
                        {
                            m_logger.LogError(e, "Evaluation failed");
                            errMsg = e.Message;
                        }

                        // Not guaranteed re-entrance of the calculation results classes, so a global lock
                        // remains for writing. The above calculation is the slow bit anyway.
                        lock (evaluationResults)
                        {
                            // A null value marks every result of the channel as failed. The
                            // message is chosen in this order: first non-null scalar list error,
                            // then the caught exception message, then the generic text.
                            if (value == null)
                            {
                                // A list error shape gives no single error set here, so the
                                // exception message or the generic text is used.
                                var errorsL = listErrors as HashSet<string>;
                                foreach (var r in channel.ChannelCalculationResults)
                                {
                                    r.ErrorMessage = errorsL?.WhereNotNull().FirstOrDefault() ??
                                                     errMsg ??
                                                     "Failed to evaluate formula";
                                }
                            }
                            else if (value is ObservationValueCollection obs)
                            {
                                // A single observation collection goes to the channel's first
                                // result, unless the scalar error set holds an error, in which
                                // case the channel and that result are marked instead.
                                var overallError = ((HashSet<string>)listErrors)?.WhereNotNull().FirstOrDefault();
                                if (overallError != null)
                                {
                                    channel.ErrorMessage = overallError;
                                    channel.ChannelCalculationResult.ErrorMessage = overallError;
                                }
                                else
                                {
                                    // For a scalar outcome the input-series evaluation is expected
                                    // to be a single HashSet of series.
                                    var o = (HashSet<Series>)inputSeries;
                                    evaluationResults.Add((channel, channel.ChannelCalculationResult, obs, o));
                                }
                            }
                            else if (value is List<ObservationValueCollection> values)
                            {
                                // For list outcomes, values, error sets and input series are
                                // parallel per-entry sequences.
                                var listErrorsList = (IEnumerable<HashSet<string>>)listErrors;
                                var inputSeriesList = (IEnumerable<HashSet<Series>>)inputSeries;
                                // In Exclude mode, entries are dropped when their error set's
                                // first element is non-null, when the first element of their
                                // series set is null, or when their observations are null.
                                // CreateCalculationResults also drops errored items in this mode,
                                // and the sequences left here are then matched to
                                // ChannelCalculationResults purely by position.
                                if (properties.SelectedMissingInputMode ==
                                    MissingInputMode.Exclude)
                                {
                                    listErrorsList =
                                        listErrorsList.Where(x => x != null && x.FirstOrDefault() == null);
                                    inputSeriesList =
                                        inputSeriesList.Where(x => x != null && (object)x.FirstOrDefault() != null);
                                    values = values.Where(x => (object)x != null).ToList();
                                }

                                // ZipSafe pairs observations, output result, input series and
                                // error set by position. Results that already carry an error from
                                // the announce are left as they are.
                                foreach (var (itemObs, chResult, series, listError) in values.ZipSafe(
                                             channel.ChannelCalculationResults,
                                             inputSeriesList,
                                             listErrorsList,
                                             ValueTuple.Create))
                                {
                                    if (chResult.ErrorMessage == null)
                                    {
                                        // The entry's first non-null error is set on its result;
                                        // an entry without errors is queued for series creation.
                                        var e = listError.WhereNotNull().FirstOrDefault();
                                        if (e != null)
                                        {
                                            chResult.ErrorMessage = e;
                                        }
                                        else
                                        {
                                            evaluationResults.Add((channel, chResult, itemObs, series));
                                        }
                                    }
                                }
                            }
                        }

                        // One tick per formula that finished normally or produced a per-result
                        // error.
                        evaluationTracker.Tick();
                    }
                    catch (Exception e)
                    {
                        // An exception seen while cancellation is pending only stops the loop.
                        // DoCalculate then returns false below, after the loop, without recording
                        // the exception.
                        if (coordinator.CancellationPending)
                        {
                            loopState.Stop();
                            return;
                        }

                        // Any other unexpected exception marks every result of this channel and
                        // the channel itself. The other parallel iterations keep running.
                        foreach (var o in channel.ChannelCalculationResults)
                        {
                            o.ErrorMessage = e.Message;
                        }

                        channel.ErrorMessage = e.Message;
                    }
                });
                // The elapsed evaluation time is logged at debug level only.
                evaluateFormulasTime.Stop();
                m_logger.LogDebug($"Evaluate formulas duration: {evaluateFormulasTime.Elapsed}");
            }

            // Cancellation observed during or after the loop reports the run as not completed,
            // before any series is attached.
            if (coordinator.CancellationPending)
            {
                return TaskUtilities.CompletedFalse;
            }

            // Combine calendars and set
            var minStart = int.MaxValue;
            // The output calendar must span every evaluated result. For example, refCal starting
            // at 10 with 20 points covers [10,30); a result starting at 5 with 30 points covers
            // [5,35), so minStart becomes 5 and maxEnd 35.
            var maxEnd = int.MinValue;

            // With pass-through on, the range starts as refCal's own range, so the passed-through
            // inputs stay fully covered even when the formula results are shorter.
            if (internalData.Properties.IncludeInputSeriesAsOutput)
            {
                minStart = refCal.StartIndex;
                maxEnd = refCal.StartIndex + refCal.Count;
            }

            foreach (var obs in evaluationResults.Select(e => e.observations))
            {
                if (minStart > obs.StartIndex)
                {
                    minStart = obs.StartIndex;
                }

                if (maxEnd < obs.StartIndex + obs.Count)
                {
                    maxEnd = obs.StartIndex + obs.Count;
                }
            }

            // With no evaluated results and no pass-through, the range stays at its sentinels and
            // falls back to refCal unchanged.
            if (minStart == int.MaxValue)
            {
                minStart = refCal.StartIndex;
                maxEnd = refCal.StartIndex + refCal.Count;
            }

            // The calendar is rebuilt only if the range differs. Continuing the example, the
            // deltas are 5 - 10 = -5 at the start and 35 - (10 + 20) = 5 at the end.
            if (refCal.StartIndex != minStart || refCal.Count != maxEnd - minStart)
            {
                try
                {
                    // When the SeriesCalendar constructor rejects the extension with
                    // ArgumentOutOfRangeException, the run gives every output the same error and
                    // still reports success.
                    refCal = new SeriesCalendar(refCal, minStart - refCal.StartIndex,
                        maxEnd - (refCal.StartIndex + refCal.Count));
                }
                catch (ArgumentOutOfRangeException e)
                {
                    var error =
                        $"Failed to create calendar. Perhaps because it is lagged too much.\n{e.Message}";

                    AssignErrorToAllOutput(inputData, result, error, internalData);
                    return TaskUtilities.CompletedTrue;
                }

                // Passed-through inputs are rebuilt on the widened calendar with their own
                // observations and the output result's metadata, so every output shares one
                // calendar.
                if (internalData.Properties.IncludeInputSeriesAsOutput)
                {
                    // Make sure listed as input to all
                    foreach (var channel in inputData.TimeSeries.ChannelCalculationResults)
                    {
                        // Each input channel is expected to have a result created during the
                        // announce. A missing one is treated as an inconsistency and thrown.
                        var cr = result.TimeSeries.FindChannelCalculationResult(channel.Id) ?? throw new InvalidOperationException("Could not find expected calculation result");
                        if (cr.ErrorMessage == null)
                        {
                            var series = channel.Series;
                            cr.Series = series == null ? null : new Series(series.Name, series.PrimaryName, series.Observations, refCal,
                                cr.MetaAttributes, series.Labels);
                        }
                    }
                }
            }
            else if (internalData.Properties.IncludeInputSeriesAsOutput) // They keep their current observations, but adjust their calendar reference
            {
                // The calendar is unchanged here. An input series is reused as is unless the
                // output metadata differs from the series' metadata (for example, after
                // CreatePassthroughResult added an alias hint); in that case it is wrapped with
                // the output metadata.
                foreach (var channel in inputData.TimeSeries.ChannelCalculationResults)
                {
                    var cr = result.TimeSeries.FindChannelCalculationResult(channel.Id) ?? throw new InvalidOperationException("Could not find expected calculation result");
                    if (cr.ErrorMessage == null)
                    {
                        var ser = channel.Series;
                        if (ser != null && !ReferenceEquals(ser.MetaAttributes, cr.MetaAttributes))
                        {
                            cr.Series = new Series(ser.Name, ser.PrimaryName, ser.Observations, refCal, cr.MetaAttributes, ser.Labels);
                        }
                        else
                        {
                            cr.Series = ser;
                        }
                    }
                }
            }

            // Create the series and update them to our resulting ChannelCalculationResults
            
            foreach (var (channel, chResult, obs, inputSeries) in evaluationResults)
            {
                // A primary name is inherited only when the formula references one identifier and
                // exactly one input series reached this output.
                string primaryName = null;
                if (channel.ExpressionIdentifiers.Count == 1)
                {
                    var ser = inputSeries.SingleIfOnlyOneOrDefault();
                    if (ser != null)
                    {
                        primaryName = ser.PrimaryName;
                    }
                }

                var existingMeta = chResult.MetaAttributes;
                // Calculated attributes from the contributing input series are merged in only
                // while the metadata is not yet marked calculated-read-only.
                if (existingMeta?.IsCalculatedReadOnly == false && inputSeries != null)
                {
                    var allMeta = chResult.MetaAttributes;
                    allMeta.PropagateCalculatedAttributesForCalculatedSeries(inputSeries.Select(s => s.MetaAttributes));
                }

                // Each output series is named by its result id and placed on the shared calendar.
                // Its metadata is sealed as calculated read-only.
                chResult.Series = new Series(
                    chResult.Id,
                    primaryName,
                    obs,
                    refCal,
                    chResult.MetaAttributes.MakeCalculatedReadOnly(),
                    null
                );
            }

            announceOverallTracker.Tick();

            // Marking the run as calculated and releasing parse trees, alias map and list contexts
            // makes any later DoCalculate return at the IsCalculated check until a new announce
            // replaces InternalData.
            internalData.IsCalculated = true;
            internalData.ClearInternalData();

            return TaskUtilities.CompletedTrue;
        }

        /// <summary>
        /// Sets one error on all formula channels, their results and every output result that
        /// mirrors an input channel. Nothing is changed when no calculation tasks exist, including
        /// the pass-through results.
        /// </summary>
        private static void AssignErrorToAllOutput(CalculationResult inputData, CalculationResult result, string error, InternalData internalData)
        {
            if (internalData.CalculationTasks != null)
            {
                foreach (var channel in internalData.CalculationTasks)
                {
                    channel.ErrorMessage = error;
                    foreach (var r in channel.ChannelCalculationResults)
                    {
                        r.ErrorMessage = error;
                    }
                }

                foreach (var channel in inputData.TimeSeries.ChannelCalculationResults)
                {
                    var ch = result.TimeSeries.FindChannelCalculationResult(channel.Id);
                    if (ch != null)
                    {
                        ch.ErrorMessage = error;
                    }
                }
            }
        }

        /// <summary>
        /// Re-syncs the alias channels with the current input. It registers internal settings for
        /// each input channel and non-ordinal list, drops aliases whose input no longer exists and
        /// flags invalid or duplicate aliases. It then binds every input to an existing alias or a
        /// newly generated one: fx:lN for lists and fx:sN (or the input's FormulaAliasHint) for
        /// single series. The generated aliases are added after validation has run, so the
        /// validation errors only concern aliases from the saved properties.
        /// </summary>
        private static void RefreshAndValidateAliases(
            CalculationResult inputData, 
            CalculationResult result, 
            List<FormulaAliasChannel> aliasChannels)
        {
            // Collects the ids of every input channel and non-ordinal list; aliases pointing
            // anywhere else are removed below.
            var usedIds = new HashSet<string>(aliasChannels.Count);
            // The lookup by input id is built from the aliases as passed in, before any are
            // removed or added.
            var aliasChannelMap = aliasChannels.ToDictionary(a => a.Properties.AnalysisChannelId);

            // Register all input channels and lists
            foreach (var inputChannel in inputData.TimeSeries.ChannelCalculationResults)
            {
                usedIds.Add(inputChannel.Id);
                // Each input channel is registered with its list id so the result knows which
                // inputs belong to lists.
                result.StoreInternalChannelSettings(new InternalChannelSettings(inputChannel) { ListId = inputChannel.ListId });
            }

            // Non-ordinal lists are registered as list channel settings with a placeholder result
            // that carries the list's id and description.
            foreach (var inputList in inputData.Lists.ListChannelCalculationResults.Where(l => !l.IsOrdinal))
            {
                usedIds.Add(inputList.Id);
                result.StoreInternalChannelSettings(new InternalChannelSettings(
                    new ChannelCalculationResult(inputList.Id, inputList.Description, null, inputList.IsOrdinal, inputList.Id))
                {
                    IsList = true,
                    ListId = inputList.Id
                });
            }

            // Remove non-existing channels
            aliasChannels.RemoveAll(c => !usedIds.Contains(c.Properties.AnalysisChannelId));

            // Find the aliases that are used more than once
            var usedAliases = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            // After this loop usedAliases holds every remaining alias, case-insensitively. The
            // generator below consults it so new aliases never collide with existing ones.
            var duplicateAliases = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            foreach (var a in aliasChannels)
            {
                var normalizedAlias = a.NormalizedAlias;

                if (!usedAliases.Add(normalizedAlias))
                {
                    duplicateAliases.Add(normalizedAlias);
                }
            }

            // Validating the aliases
            foreach (var a in aliasChannels)
            {
                var normalizedAlias = a.NormalizedAlias;

                // Only the first failing rule is reported: a missing alias first, then a missing
                // "fx:" prefix, then duplication.
                if (string.IsNullOrWhiteSpace(normalizedAlias))
                {
                    a.ErrorMessage = "No alias set.";
                }
                else if (!normalizedAlias.StartsWithOrdinalIgnoreCase("fx:"))
                {
                    a.ErrorMessage = "Invalid alias, an alias must start with 'fx:'.";
                }
                else if (duplicateAliases.Contains(normalizedAlias))
                {
                    a.ErrorMessage = $"Alias '{a.Properties.Alias}' is not unique.";
                }
            }

            // Tries prefix + counter, raising the counter until the name is unused, and then
            // reserves it. For example, with fx:s1 taken, the first call returns fx:s2 and leaves
            // the counter at 3.
            string CreateLocalPrefixAlias(string prefix, ref int suffixCounter)
            {
                string s;
                do
                {
                    s = prefix + suffixCounter++;
                } while (!usedAliases.Add(s));

                return s;
            }

            //
            // Added all current list channels
            //

            int listSuffixCounter = 1;
            
            // Lists are processed in id order so generated list aliases get stable numbers across
            // runs.
            foreach (var inputListChannel in inputData.Lists.ListChannelCalculationResults
                         .OrderBy(i => i.Id))
            {
                // The inputs of a list alias are its member channels, looked up in the order of
                // the list's ChannelIds.
                var inputCalcResults =
                    inputListChannel.ChannelIds.Select(inputData.TimeSeries.FindChannelCalculationResult).ToList();

                // An existing alias for the list keeps its name but takes the current members and
                // description and is forced to list mode.
                if (aliasChannelMap.TryGetValue(inputListChannel.Id, out var existingAliasChannel))
                {
                    existingAliasChannel.InputCalculationResults = inputCalcResults;
                    existingAliasChannel.Description = inputListChannel.Description;
                    existingAliasChannel.Properties.IsList = true;
                    existingAliasChannel.Properties.ListId = inputListChannel.Id;
                }
                else
                {
                    // A list without an alias gets the next free fx:lN name.
                    var aliasPrefix = CreateLocalPrefixAlias("fx:l", ref listSuffixCounter);

                    aliasChannels.Add(new FormulaAliasChannel(
                        new FormulaSeriesAliasProperties
                        {
                            AnalysisChannelId = inputListChannel.Id,
                            Alias = aliasPrefix,
                            ListId = inputListChannel.Id,
                            IsList = true
                        }, true)
                    {
                        Description = inputListChannel.Description,
                        InputCalculationResults = inputCalcResults
                    });
                }
            }
            
            //
            // Added all current single channels
            //
            
            int singleSuffixCounter = 1;
            
            // Single channels are ordered by their list id, or by their own id when standalone,
            // and then by position inside the list, so the members of one list are numbered
            // consecutively and in list order.
            foreach (var inputChannel in inputData.TimeSeries.ChannelCalculationResults.OrderBy(
                         i => i.ListId == null ? i.Id : i.ListId).ThenBy(c =>
                     {
                         if (c.ListId == null)
                         {
                             return 0;
                         }

                         var list = inputData.Lists.ListFromListId(c.ListId);
                         if (list == null)
                         {
                             return 0;
                         }

                         // Yields -1 when the channel is not a member of the list it names.
                         return list.ChannelIds.IndexOf(c.Id);
                     }))
            {
                // An existing alias keeps its name and only takes the current input result and
                // description.
                if (aliasChannelMap.TryGetValue(inputChannel.Id, out var existingAliasChannel))
                {
                    existingAliasChannel.InputCalculationResult = inputChannel;
                    existingAliasChannel.Description = inputChannel.Description;
                }
                else
                {
                    string aliasPrefix;

                    // A FormulaAliasHint found in the input's metadata is reused as the alias when
                    // it is still free. It is not checked for the "fx:" prefix, because validation
                    // has already run.
                    if (inputChannel.MetaAttributes != null &&
                        inputChannel.MetaAttributes.TryGetFirstValue(
                            "FormulaAliasHint", out string metaAliasHint) &&
                        !usedAliases.Contains(metaAliasHint))
                    {
                        aliasPrefix = metaAliasHint;
                        usedAliases.Add(aliasPrefix);
                    }
                    else
                    {
                        aliasPrefix = CreateLocalPrefixAlias("fx:s", ref singleSuffixCounter);
                    }

                    existingAliasChannel = new FormulaAliasChannel(
                        new FormulaSeriesAliasProperties
                        {
                            AnalysisChannelId = inputChannel.Id,
                            Alias = aliasPrefix,
                            ListId = inputChannel.ListId
                        }, true)
                    {
                        InputCalculationResult = inputChannel,
                        Description = inputChannel.Description
                    };
                    aliasChannels.Add(existingAliasChannel);
                }
            }
        }

        /// <summary>
        /// Splits formula channels into valid and failing ones. A failing channel gets one error
        /// ChannelCalculationResult, stored in the result and on the channel. A valid channel gets
        /// no result here; CreateCalculationResults creates its outputs.
        /// </summary>
        private List<InternalFormulaChannel> ValidateChannels(
            CalculationResult result,
            IEnumerable<InternalFormulaChannel> allChannels,
            Dictionary<string, FormulaAliasChannel> aliasChannelMap)
        {
            var validChannels = new List<InternalFormulaChannel>();

            foreach (var channel in allChannels)
            {
                ChannelCalculationResult chResult = null;

                if (channel.ErrorMessage != null)
                {
                    // A channel that already failed to parse keeps its parse error. The expression
                    // text, or an empty string, becomes the result description.
                    chResult = new ChannelCalculationResult(
                        channel.AnalysisChannelProperties.Id,
                        channel.AnalysisChannelProperties.Id,
                        channel.Properties.SeriesExpression ?? string.Empty,
                        null,
                        false,
                        null)
                    {
                        ErrorMessage = channel.ErrorMessage
                    };
                }
                else
                {
                    // Every identifier is checked in order and the first message wins. A name that
                    // is not a formula alias fails, and so does one missing from the map. A list
                    // alias always passes. A single alias fails with its own error, or with
                    // "Unknown input error" when it has neither metadata nor an error.
                    var error = channel.ExpressionIdentifiers
                        .Select(identifier =>
                        {
                            if (!identifier.identifier.IsFormulaAlias)
                            {
                                return identifier.tree.GetText() + " : Not an alias";
                            }
                            
                            if (aliasChannelMap.TryGetValue(identifier.identifier.Name, out var inputChannel))
                            {
                                if (inputChannel.Properties.IsList)
                                {
                                    return null;
                                }

                                if (inputChannel.InputCalculationResult?.MetaAttributes == null &&
                                    inputChannel.AliasOrInputErrorMessage == null)
                                {
                                    return "Unknown input error";
                                }

                                return inputChannel.AliasOrInputErrorMessage;
                            }

                            return identifier.tree.GetText() + " : Not found";
                        })
                        .FirstOrDefault(e => e != null);

                    // A formula with no identifiers is allowed only if some alias supplies an
                    // error-free input with metadata, because the output calendar needs at least
                    // one series.
                    if (error == null && channel.ExpressionIdentifiers.Count == 0)
                    {
                        // Formula with no series involved: these are still allowed, when used as a parameter to somethink like RankList or NumberComparison
                        // but not if none of them contain a series at all since we need to know the common start and length.
                        if (!aliasChannelMap.Values.Any(c => c.InputCalculationResults.Any(r => r.MetaAttributes != null) && c.AliasOrInputErrorMessage == null))
                        {
                            error = "At least one expression must contain a series.";
                        }
                    }

                    // Validate description settings (since the UI is shared with RankList we lean on it for validation)
                    if (error == null && channel.Properties.ExpressionDescriptionMode == ExpressionDescriptionMode.Entity)
                    {
                        // Entity description mode needs an existing, error-free alias with
                        // metadata. The alias name is trimmed and looked up case-insensitively.
                        FormulaAliasChannel aliasChannel = null;
                        if (string.IsNullOrWhiteSpace(channel.Properties.DescriptionEntity))
                        {
                            error = "Please select the alias to use for generating the description.";
                        }
                        else if (!aliasChannelMap.TryGetValue(channel.Properties.DescriptionEntity.Trim(), out aliasChannel))
                        {
                            error = $"The selected description alias does not exist: {channel.Properties.DescriptionEntity}";
                        }
                        else if (!string.IsNullOrEmpty(aliasChannel.AliasOrInputErrorMessage))
                        {
                            error = aliasChannel.AliasOrInputErrorMessage;
                        }
                        else if (aliasChannel.InputCalculationResult?.MetaAttributes == null)
                        {
                            error = "Unknown error with the selected description alias";
                        }

                        // The entity metadata is remembered whenever the alias was found, even if
                        // an error was chosen above. GenerateMetadata reads it only for channels
                        // that passed.
                        if (aliasChannel != null)
                        {
                            channel.DescriptionEntityMetadata = aliasChannel.InputCalculationResult?.MetaAttributes;
                        }
                    }

                    if (error != null)
                    {
                        channel.ErrorMessage = error;
                        chResult = new ChannelCalculationResult(
                            channel.AnalysisChannelProperties.Id,
                            channel.AnalysisChannelProperties.Id,
                            channel.Properties.SeriesExpression,
                            null,
                            false,
                            null)
                        {
                            ErrorMessage = error
                        };
                    }
                    else
                    {
                        validChannels.Add(channel);
                    }
                }

                // Only failing channels reach this step; valid ones are returned and get their
                // results later.
                if (chResult != null)
                {
                    result.TimeSeries.StoreChannelCalculationResult(chResult);
                    channel.ChannelCalculationResults.Add(chResult);
                    if (m_logger.IsDebugEnabled)
                        m_logger.LogDebug($"Loaded expression '{channel.Properties.SeriesExpression}'");
                }
            }

            return validChannels;
        }

        /// <summary>
        /// Builds the announce-time outputs for the valid channels. A formula over non-list aliases
        /// only gets one output result with generated metadata. A formula touching a list alias has
        /// its list metadata evaluated and gets one result per list item plus a
        /// ListChannelCalculationResult. The return value is the common title over all output
        /// metadata. Channels that fail here get ErrorMessage and are left out of CalculationTasks
        /// by DoAnnounce.
        /// </summary>
        private async Task<string> CreateCalculationResults(CalculationResult result,
            List<InternalFormulaChannel> validChannels, InternalData internalData,
            ListCalculationResult lists, FormulaProperties properties,
            CancellationToken cancellationToken)
        {
            // The first Frequency value found among all alias inputs, list members included, is
            // later stamped on outputs that lack one. The query runs lazily and is enumerated only
            // by FirstOrDefault.
            var frequencys = internalData.AliasChannels
                .SelectMany(a => a.InputCalculationResults.Select(c => c.MetaAttributes))
                .WhereNotNull()
                .Select(meta =>
                {
                    if (meta.TryGetFirstValue("Frequency", out string frequency))
                        return frequency;
                    return null;
                })
                .WhereNotNull();

            var frequencyString = frequencys.FirstOrDefault();

            // Setting generated time series description - The code basically follows what is needed for list channels without putting the common/unique in the alias
            // list itself, but it avoid repeating the expression and uses any existing description parts
            var inputDescriptions = internalData.AliasChannels
                .Where(c => c.Properties.IsList == false && c.InputCalculationResult != null)
                .ToDictionary(c => c.InputCalculationResult.Id, c => c.Description);
            
            
            // metadata and result series
            var resultMetaPerChannel = new List<(InternalFormulaChannel, MetaAttributeCollection)>();

            // listChannelMeta gathers per-item metadata of list outputs, so they take part in the
            // common title. inputDescriptions above maps each single input id to its alias
            // description; list items look their descriptions up there.
            var listChannelMeta = new List<MetaAttributeCollection>();

            foreach (var channel in validChannels)
            {
                // IsSingleItemIdentifier decides whether an output simply reuses its one input's
                // metadata and description instead of generating combined ones.
                var isSingleIdentifier = channel.ParsedFormula.IsSingleItemIdentifier;

                // All identifiers resolve to non-list aliases, which is vacuously true for a
                // formula with no identifiers. This path generates metadata now and stores the
                // result after the common titles are known.
                if (channel.ExpressionIdentifiers.All(v =>
                        internalData.AliasChannelMap.TryGetValue(v.identifier.Name, out var a) &&
                        !a.Properties.IsList))
                {
                    // OK - only non-list series are involved - we want the description of those series
                    var metaAttributeCollections = new List<MetaAttributeCollection>();
                    // Metadata is collected in identifier order, one entry per occurrence, and may
                    // contain null for an alias without an input result.
                    foreach (var (_, identifier, _, _) in channel.ExpressionIdentifiers)
                    {
                        if (internalData.AliasChannelMap.TryGetValue(identifier.Name, out var c))
                        {
                            metaAttributeCollections.Add(c.InputCalculationResult?.MetaAttributes);
                        }
                    }

                    var resultMeta =
                        await GenerateMetadata(channel, metaAttributeCollections,
                            frequencyString, isSingleIdentifier, cancellationToken).ConfigureAwait(false);

                    // needed for entity description based generation
                    resultMetaPerChannel.Add((channel, resultMeta));

                    if (m_logger.IsDebugEnabled)
                        m_logger.LogDebug($"Loaded expression '{channel.Properties.SeriesExpression}'");

                    // The output result for this channel is created after the loop, from
                    // resultMetaPerChannel.
                    continue;
                }

                // This is a list operation, getting into rather difficult string merging scenarios

                channel.IsList = true;

                // Ensure that all with the same key has the same region (if at all any region in the first place)
                if (!ValidateListRegions(channel))
                {
                    // The channel is marked as failed and produces no output, so it is later
                    // excluded from CalculationTasks.
                    channel.ErrorMessage =
                        "Cannot perform list merge due to mixing plain lists and regions lists where the plain lists have different regions for the same key.";
                    continue; // There is no output to generate here
                }

                // In case we have non-list and list series we only mention the list ones for the output, but all for input
                var exp = channel.ExpressionIdentifiers.ToLookup(v => v.identifier.Name, v => v.tree);
                // Identifier nodes are grouped by alias name, so every occurrence of a non-list
                // alias gets the same title in the description.
                var nonLists = exp
                    .Where(e => !internalData.AliasChannelMap[e.Key].Properties.IsList)
                    .ToList();

                // Non list items (since partial List merge is allowed)
                var inputMetasNotLists = nonLists.Select(e => internalData.AliasChannelMap[e.Key].InputCalculationResult.MetaAttributes)
                    .ToList();
                // Titles that contain a comma are wrapped in quotes so they stay readable inside
                // the formatted expression.
                var uniqueTitles = (await m_titleGenerator.GetCommonAndUniqueTitlesForEntities
                            ("TimeSeries", inputMetasNotLists, null, EmptyTitleTreatment.Accept, cancellationToken)
                        .ConfigureAwait(false))
                    .UniqueTitles
                    .Select(t => t.Contains(',') ? "\"" + t + "\"" : t)
                    .ToList();

                // Maps every parse node of each non-list alias to that alias's unique title,
                // pairing aliases and titles by position.
                var replacements = nonLists
                    .Zip(uniqueTitles, ValueTuple.Create)
                    .SelectMany(t => t.Item1.Select(c => (c, t.Item2)))
                    .ToDictionary(v => v.c, v => v.Item2);
                
                AddReplacementsForDocumentVariables(channel, replacements);
                
                // List items with common/unique

                foreach (var (trees, listAliasChannel) in exp
                             .Select(e => (e, internalData.AliasChannelMap[e.Key]))
                             .Where(e => e.Item2.Properties.IsList))
                {
                    // Occurrences of list aliases are described by the list alias's description
                    // instead of an entity title.
                    foreach (var t in trees)
                    {
                        replacements[t] = listAliasChannel.Description;
                    }
                }

                string listDescription;
                // Auto and Entity build the list description the same way. A lone identifier
                // without document variables reuses that alias's description; anything else
                // formats the expression with the replacements. Custom uses the user's text,
                // Expression uses the raw formula on one line, and unknown modes give an empty
                // description.
                switch (channel.Properties.ExpressionDescriptionMode)
                {
                    case ExpressionDescriptionMode.Auto:
                        listDescription =
                            isSingleIdentifier &&
                            !channel.ParsedFormula.ReferencesDocumentVariable
                                ? internalData.AliasChannelMap[channel.ExpressionIdentifiers.Single().identifier
                                    .Name].Description
                                : channel.ParsedFormula.Format(replacements, true, true, true);

                        break;
                    case ExpressionDescriptionMode.Custom:
                        listDescription = channel.Properties.CustomDescription;

                        break;
                    case ExpressionDescriptionMode.Expression:
                        listDescription =
                            channel.Properties.SeriesExpression.Replace("\r\n", " ").Replace("\n", " ");
                        break;
                    case ExpressionDescriptionMode.Entity:
                        listDescription =
                            isSingleIdentifier &&
                            !channel.ParsedFormula.ReferencesDocumentVariable
                                ? internalData.AliasChannelMap[channel.ExpressionIdentifiers.Single().identifier
                                    .Name].Description
                                : channel.ParsedFormula.Format(replacements, true, true, true);
                        break;
                    default: 
                        listDescription = null;
                        break;
                }

                listDescription ??= string.Empty;

                // Each identifier node maps either to a single input's metadata or to the
                // ListMetadata of its list, which is what the metadata evaluation works on.
                var metaObjects = channel.ExpressionIdentifiers
                    .ToDictionary(l => l.tree, l => GetMetaObject(l.identifier.Name));

                ListMetadata list;
                // EvaluateMetadata gives the output list metadata and a per-node context. The
                // context is saved under the channel id, and DoCalculate passes it back into
                // EvaluateLists and Evaluate. Any failure becomes the channel's error and skips
                // its outputs.
                try
                {
                    (object metadata, Dictionary<IParseTree, object> context) = await channel.ParsedFormula
                        .EvaluateMetadata(metaObjects, cancellationToken).ConfigureAwait(false);
                    internalData.ListIntermediate.Add(channel.AnalysisChannelProperties.Id, context);
                    list = (ListMetadata)metadata;
                }
                catch (Exception e)
                {
                    m_logger.LogDebug(e, "EvaluateMetadata failed");
                    e = e.UnwrapIfSingle();
                    channel.ErrorMessage = e.Message;
                    continue;
                }

                // Maps each key value to the input channel ids of the list aliases that use the
                // same attribute key as the output list, pairing list items with ChannelIds by
                // position.
                var keyToInputChannelIds = channel.ExpressionIdentifiers
                    .Select(e => internalData.AliasChannelMap[e.identifier.Name])
                    .Where(a => a.Properties.IsList)
                    .Select(a => lists.ListFromListId(a.Properties.AnalysisChannelId))
                    .Where(l => l.ListMeta.AttributeKey == list.AttributeKey)
                    .SelectMany(l => l.ListMeta.Items.Zip(l.ChannelIds, (i, id) => (i.KeyValue, id)))
                    .ToLookup(t => t.KeyValue, t => t.id);

                // Now finalize the actual list output with our input channels, since we rely to get the errors of those
                var itemSubIds = new List<string>(list.Items.Count);
                var finalItems = new List<ListChannelMetadata>(list.Items.Count);
                foreach (var item in list.Items)
                {
                    // In Exclude mode items with an error get no output at all. DoCalculate
                    // filters errored entries the same way so positions still match.
                    if (item.Error != null && 
                        properties.SelectedMissingInputMode == MissingInputMode.Exclude)
                    {
                        continue;
                    }

                    // Each item's output id is the channel id followed by the item's key id, so
                    // the ids are distinct within one list as long as the keys are.
                    var subId = channel.AnalysisChannelProperties.Id + item.KeyValue.GetId();
                    itemSubIds.Add(subId);
                    finalItems.Add(item);
                    MetaAttributeCollection itemMeta = null;
                    string description = null;

                    // Only items with result metadata get metadata and a description, taken from
                    // the first input channel that shares the item's key.
                    if (item.ResultMeta != null)
                    {
                        var entry = keyToInputChannelIds[item.KeyValue].First();
                        description = inputDescriptions[entry];
                        // For a single-identifier formula the item keeps its own metadata plus the
                        // FullDescription; otherwise the attributes are intersected into
                        // calculated-series metadata.
                        if (isSingleIdentifier)
                        {
                            itemMeta = new MetaAttributeCollection(item.ResultMeta, true)
                            {
                                { "FullDescription", description }
                            };
                        }
                        else
                        {
                            itemMeta = MetaAttributeCollectionUtilities.IntersectAttributesForCalculatedSeries(
                                item.ResultMeta.Yield(), m_entityDefinitionCollectionSource);
                        }

                        if (!string.IsNullOrEmpty(frequencyString))
                        {
                            if (!itemMeta.ContainsAny("Frequency"))
                            {
                                itemMeta.SetValue("Frequency", frequencyString);
                            }
                        }

                        // FullDescription is set again in both branches. Every item also records
                        // the list-level description as ListDescription before its metadata is
                        // sealed.
                        itemMeta.SetValue("FullDescription", description);
                        itemMeta.SetValue("ListDescription", new TitleWithMetadata(listDescription));

                        itemMeta.MakeReadOnly();
                    }


                    // Every kept item gets an output result, including errored ones in Include
                    // mode. In that case the error also serves as the description.
                    EnsureInputChannelResult(subId, item.Error ?? description, itemMeta, channel.AnalysisChannelProperties.Id,
                        item.Error, channel);
                    if (itemMeta != null)
                        listChannelMeta.Add(itemMeta);
                }

                // The list output is stored only when some items survived. An empty result happens
                // only when every item was excluded, or when the evaluated list had no items.
                if (itemSubIds.Count > 0)
                {
                    channel.Description = listDescription;
                    result.Lists.StoreListChannelCalculationResult(new ListChannelCalculationResult(
                        channel.AnalysisChannelProperties.Id,
                        listDescription,
                        false,
                        itemSubIds,
                        new ListMetadata(list.Family, list.AttributeKey, finalItems)));
                }
                else
                {
                    // All were in error
                    channel.ErrorMessage = "The resulting list is empty.";
                }
            }

            // Now make titles for the outputs and assign to the actual output
            var titles = await m_titleGenerator.GetCommonAndUniqueTitlesForEntities
                    ("TimeSeries", resultMetaPerChannel.Select(v => v.Item2).Concat(listChannelMeta), null,
                        EmptyTitleTreatment.Accept, cancellationToken)
                .ConfigureAwait(false);
            // Titles are requested for the single-output metadata first and the list item metadata
            // after it. Zip therefore pairs each single-output channel with its own unique title,
            // while the list items only affect CommonTitle.
            foreach (var ((formulaChannel, meta), title) in resultMetaPerChannel.Zip(titles.UniqueTitles, ValueTuple.Create))
            {
                var computedTitle = title;
                // Entity mode replaces the unique part with the full title of the output's own
                // metadata.
                if (formulaChannel.Properties.ExpressionDescriptionMode == ExpressionDescriptionMode.Entity)
                {
                    computedTitle = await m_titleGenerator.GetTitleForEntity("TimeSeries", meta, null, cancellationToken).ConfigureAwait(false);
                }

                formulaChannel.Description = computedTitle;
                // Single-output channels get exactly one result, stored in the result and on the
                // channel; DoCalculate reaches it through ChannelCalculationResult.
                var ch = new ChannelCalculationResult(
                    formulaChannel.AnalysisChannelProperties.Id,
                    formulaChannel.AnalysisChannelProperties.Id,
                    computedTitle,
                    meta,
                    false,
                    null);
                result.TimeSeries.StoreChannelCalculationResult(ch);
                formulaChannel.ChannelCalculationResults.Add(ch);
            }

            return titles.CommonTitle;

            // local functions
            object GetMetaObject(string alias)
            {
                // The indexer throws for an unknown alias. Callers pass only identifier names that
                // ValidateChannels already found in the map.
                var aliasChannel = internalData.AliasChannelMap[alias];
                if (!aliasChannel.Properties.IsList)
                {
                    return aliasChannel.InputCalculationResult.MetaAttributes;
                }

                // For a list alias the ListMeta of the matching input list is returned, or null
                // when that list no longer exists.
                return lists.ListFromListId(aliasChannel.Properties.AnalysisChannelId)?.ListMeta;
            }

            bool ValidateListRegions(InternalFormulaChannel channelToValidate)
            {
                // Groups the list metadata used by the formula by attribute key. A single group
                // always matches items directly by key.
                var listGroups = channelToValidate.ExpressionIdentifiers
                    .Select(e => GetMetaObject(e.identifier.Name))
                    .OfType<ListMetadata>()
                    .ToList()
                    .GroupBy(l => l.AttributeKey)
                    .ToList();
                if (listGroups.Count == 1)
                {
                    // Straight match between key and items
                    return true;
                }

                // When AllSameOrDefault of the plain lists' families (those with a null key)
                // yields null, the region check is skipped and the formula is accepted.
                if (listGroups
                        .Where(g => g.Key == null)
                        .SelectMany(g => g.Select(l => l.Family))
                        .AllSameOrDefault() == null)
                {
                    return true;
                }

                // For plain-list items without errors, the same key must always carry the same
                // comma-joined Region. For example, key K with region "A" in one list and "B" in
                // another fails the check.
                var keyToRegion = new Dictionary<ListKeyValue, string>();
                foreach (var item in listGroups
                             .Where(g => g.Key == null) // single list
                             .SelectMany(g =>
                                 g.ToList().SelectMany(l => l.Items).Where(
                                     item => item.Error == null))) // skip all that results in errors
                {
                    string region = null;
                    if (item.ListMeta.TryGetValues("Region", out var listRegions))
                    {
                        region = listRegions.JoinStrings(",");
                    }

                    if (keyToRegion.TryGetValue(item.KeyValue, out var exitingRegion) && exitingRegion != region)
                    {
                        return false;
                    }

                    keyToRegion[item.KeyValue] = region;
                }

                return true;
            }

            void EnsureInputChannelResult(string id, string resultDescription, MetaAttributeCollection resultMeta,
                string listId, string error, InternalFormulaChannel targetChannel)
            {
                // Creates and stores an item output that belongs to the list channel listId and
                // records it on the formula channel, so DoCalculate can fill it by position.
                var channelResult = new ChannelCalculationResult(id, id, resultDescription, resultMeta, false, listId)
                {
                    ErrorMessage = error
                };
                result.TimeSeries.StoreChannelCalculationResult(channelResult);
                targetChannel.ChannelCalculationResults.Add(channelResult);
            }
        }

        /// <summary>
        /// Builds the metadata of a non-list formula output according to its description mode, then
        /// adds the shared Frequency when the output has none and seals the collection. The input
        /// collections arrive in identifier order.
        /// </summary>
        private async Task<MetaAttributeCollection> GenerateMetadata(InternalFormulaChannel channel,
            List<MetaAttributeCollection> metaAttributeCollections, string frequencyString,
            bool isSingleIdentifier, CancellationToken cancellationToken)
        {
            MetaAttributeCollection mac;
            switch (channel.Properties.ExpressionDescriptionMode)
            {
                case ExpressionDescriptionMode.Custom:
                    // Custom mode: a single identifier copies its input metadata and hides
                    // AnalysesDescription, while several inputs are intersected. Either way
                    // FullDescription becomes the custom text, or empty.
                    if (isSingleIdentifier)
                    {
                        mac = new MetaAttributeCollection(metaAttributeCollections[0], false);
                        mac.Hide("AnalysesDescription");
                    }
                    else
                    {
                        mac = MetaAttributeCollectionUtilities.IntersectAttributesForCalculatedSeries(
                            metaAttributeCollections, m_entityDefinitionCollectionSource);
                    }

                    mac.Remove("FullDescription");
                    mac.Add("FullDescription", channel.Properties.CustomDescription ?? string.Empty);

                    break;
                case ExpressionDescriptionMode.Expression:
                    // Expression mode: the intersected metadata gets the formula text, with line
                    // breaks turned into spaces, as FullDescription.
                    mac = MetaAttributeCollectionUtilities.IntersectAttributesForCalculatedSeries(
                        metaAttributeCollections, m_entityDefinitionCollectionSource);
                    mac.Remove("FullDescription");
                    mac.Add("FullDescription", (channel.Properties.SeriesExpression ?? string.Empty)
                        .Replace("\r\n", " ").Replace("\n", " "));
                    break;
                case ExpressionDescriptionMode.Entity:
                    // Entity mode starts from the selected alias's metadata and appends
                    // AnalysisText to any existing AnalysesDescription. For example, "Growth" and
                    // "x2" become "Growth, x2".
                    mac = new MetaAttributeCollection(channel.DescriptionEntityMetadata, false);
                    if (!string.IsNullOrWhiteSpace(channel.Properties.AnalysisText))
                    {
                        var suffix = channel.Properties.AnalysisText;
                        if (mac.TryGetFirstValue("AnalysesDescription", out string existingAnalysisDescription))
                        {
                            suffix = existingAnalysisDescription + ", " + suffix;
                        }

                        mac.Remove("AnalysesDescription");
                        mac.Add("AnalysesDescription", suffix);
                    }
                    break;
                case ExpressionDescriptionMode.Auto:
                default:
                    // Auto mode: a lone identifier with no document variable just copies its input
                    // metadata unchanged.
                    if (isSingleIdentifier &&
                        !channel.ParsedFormula.Annotations.Values.Any(a => a.FormulaDocumentVariable != null))
                    {
                        // This is a single item expression, so there is no point in adding the mutated description, the original is enough
                        mac = new MetaAttributeCollection(metaAttributeCollections[0], false);
                        break;
                    }

                    mac = MetaAttributeCollectionUtilities.IntersectAttributesForCalculatedSeries(
                        metaAttributeCollections, m_entityDefinitionCollectionSource);

                    IEnumerable<string> descriptions;
                    // For one identifier the description is the input's FullDescription in the
                    // database language, then its Description, then the identifier name. Several
                    // identifiers use the unique titles from the title generator.
                    if (channel.ExpressionIdentifiers.Count == 1)
                    {
                        var singleMeta = metaAttributeCollections[0];
                        if (singleMeta.TryGetFirstString("FullDescription", m_dbLanguageAccessor.Language, out var description))
                        {
                            descriptions = new[] { description };
                        }
                        else if (singleMeta.TryGetFirstString("Description", m_dbLanguageAccessor.Language, out description))
                        {
                            descriptions = new[] { description };
                        }
                        else
                        {
                            descriptions = channel.ExpressionIdentifiers
                                .Select(i => i.identifier.Name);
                        }
                    }
                    else
                    {
                        descriptions = (await m_titleGenerator.GetCommonAndUniqueTitlesForEntities
                                    ("TimeSeries", metaAttributeCollections, null,
                                        EmptyTitleTreatment.Accept, cancellationToken)
                                .ConfigureAwait(false))
                            .UniqueTitles;
                    }

                    var uniqueTitles = descriptions
                        .Select(t => t.Contains(',') ? "\"" + t + "\"" : t)
                        .ToList();

                    // Replacements are assigned by index, so the descriptions must line up with
                    // ExpressionIdentifiers. One description is produced per identifier in both
                    // branches above.
                    var replacements = new Dictionary<IParseTree, string>(channel.ExpressionIdentifiers.Count);
                    channel.ExpressionIdentifiers.ForEachWithIndex((identifier, index) =>
                    {
                        replacements[identifier.tree] = uniqueTitles[index];
                    });
                    
                    // Document-variable nodes show the variable name instead of a series title.
                    AddReplacementsForDocumentVariables(channel, replacements);

                    var fullDescription =
                        channel.ParsedFormula.Format(replacements, true, true, true);

                    if (!string.IsNullOrEmpty(fullDescription))
                    {
                        // An existing ExpressionDescription that differs is kept and the new one
                        // appended. For example, "A + B" followed by "(A + B) * 2" gives "A + B,
                        // (A + B) * 2".
                        if (mac.TryGetFirstValue("ExpressionDescription", out string existing))
                        {
                            if (existing != fullDescription)
                            {
                                mac.Remove("ExpressionDescription");
                                mac.Add("ExpressionDescription",
                                    existing + ", " + fullDescription);
                            }
                        }
                        else
                        {
                            mac.Remove("ExpressionDescription");
                            mac.Add("ExpressionDescription", fullDescription);
                        }
                    }

                    break;
            }
            
            // Frequency is added only when the metadata lacks it, so an input's own frequency is
            // never overwritten.
            if (!string.IsNullOrEmpty(frequencyString))
            {
                if (!mac.ContainsAny("Frequency"))
                {
                    mac.Remove("Frequency");
                    mac.Add("Frequency", frequencyString);
                }
            }

            mac.MakeReadOnly();

            return mac;
        }

        /// <summary>
        /// Overrides or adds replacements for every parse node that refers to a document variable,
        /// so the formatted description shows the variable's name.
        /// </summary>
        private static void AddReplacementsForDocumentVariables(InternalFormulaChannel channel, Dictionary<IParseTree, string> replacements)
        {
            foreach (var (tree, annotation) in channel.ParsedFormula.Annotations)
            {
                if (annotation.FormulaDocumentVariable != null)
                {
                    replacements[tree] = annotation.FormulaDocumentVariable.Name;
                }
            }
        }

        /// <summary>
        /// Builds the output result that mirrors an input under pass-through. Generated aliases and
        /// aliases with errors are copied from the input result as they are. For user-set aliases,
        /// the output metadata gets a FormulaAliasHint equal to the alias, the key that
        /// RefreshAndValidateAliases reads when proposing an alias. The alias or input error is
        /// carried over to the result.
        /// </summary>
        private static ChannelCalculationResult CreatePassthroughResult(FormulaAliasChannel inputChannel)
        {
            if (inputChannel.IsAuto || !string.IsNullOrEmpty(inputChannel.ErrorMessage))
            {
                return new ChannelCalculationResult(inputChannel.InputCalculationResult);
            }

            var c = inputChannel.InputCalculationResult;
            var meta = c.MetaAttributes;
            if (meta != null)
            {
                // A new read-only collection is created only when the hint is missing or differs,
                // so matching metadata is reused unchanged.
                if (!meta.TryGetFirstValue("FormulaAliasHint",
                        out string aliasHint) || aliasHint != inputChannel.Properties.Alias)
                {
                    meta = new MetaAttributeCollection(c.MetaAttributes, false)
                    {
                        {
                            "FormulaAliasHint", inputChannel.Properties.Alias
                        }
                    }.MakeReadOnly();
                }
            }

            return new ChannelCalculationResult(
                c.Id,
                c.SettingsId,
                c.Description,
                meta,
                c.IsOrdinal,
                c.ListId)
            {
                ErrorMessage = inputChannel.AliasOrInputErrorMessage
            };
        }

        /// <summary>
        /// Per-formula state across both phases: the loaded channel properties, the parse results,
        /// the output results and the entity metadata chosen for descriptions.
        /// </summary>
        private sealed class InternalFormulaChannel : FormulaChannel
        {
            public InternalFormulaChannel(AnalysisChannelProperties analysisProperties, IConverter converter) : base(analysisProperties)
            {
                Properties = new FormulaChannelProperties();
                // The formula-specific settings are read from the channel's generic property
                // record when the channel is constructed.
                analysisProperties.LoadRecord(Properties, converter);
            }

            /// <summary>
            /// Holds one result for a single-series output, or one per list item in item order;
            /// DoCalculate pairs list values with these by position.
            /// </summary>
            public List<ChannelCalculationResult> ChannelCalculationResults { get; } = new List<ChannelCalculationResult>();

            public FormulaChannelProperties Properties { get; }

            /// <summary>
            /// The first result, used for single-series outputs; null before any result is added.
            /// </summary>
            public ChannelCalculationResult ChannelCalculationResult => ChannelCalculationResults.FirstOrDefault();

            public ParsedFormula ParsedFormula { get; set; }

            /// <summary>
            /// Each tuple holds an identifier's parse node, the identifier, whether it refers to a
            /// list, and its postfix identifiers; only the node and identifier are read here.
            /// </summary>
            public IReadOnlyCollection<(IParseTree tree, ItemIdentifier identifier, bool isListIdentifier, (IParseTree tree, ItemIdentifier identifier)[] postfixIdentifiers)> ExpressionIdentifiers { get; set; }
            
            /// <summary>
            /// Gets or sets the description entity metadata.
            /// </summary>
            public MetaAttributeCollection DescriptionEntityMetadata { get; set; }

            /// <summary>
            /// Drops parse-time data after calculation so it is not kept alive with the result.
            /// </summary>
            internal void ClearInternalData()
            {
                ParsedFormula = null;
                ExpressionIdentifiers = null;
                DescriptionEntityMetadata = null;
            }
        }

        /// <summary>
        /// Carries the announce results over to DoCalculate through result.InternalSettings.
        /// </summary>
        private sealed class InternalData : FormulaInternalData
        {
            /// <summary>
            /// Channels to evaluate in DoCalculate; null, never empty, when there are none.
            /// </summary>
            public List<InternalFormulaChannel> CalculationTasks { get; set; }

            /// <summary>
            /// Case-insensitive lookup from normalized alias to alias channel, used when binding
            /// identifiers during evaluation.
            /// </summary>
            public Dictionary<string, FormulaAliasChannel> AliasChannelMap { get; set; }

            /// <summary>
            /// Set once evaluation finished. A later DoCalculate treats a true value as nothing to
            /// do.
            /// </summary>
            public bool IsCalculated { get; set; }

            /// <summary>
            /// Marks the data as calculated and releases the calculation tasks' parse data, the
            /// alias map and the cached list contexts; the calculate phase calls it last.
            /// </summary>
            internal void ClearInternalData()
            {
                IsCalculated = true;
                if (CalculationTasks != null)
                {
                    foreach (var i in CalculationTasks)
                    {
                        i.ClearInternalData();
                    }
                }

                CalculationTasks = null;
                AliasChannelMap = null;

                ListIntermediate = null;
            }
            
            /// <summary>
            /// Per-channel evaluation context from list metadata evaluation, keyed by the channel's
            /// analysis channel id, filled during the announce and read during calculation.
            /// </summary>
            public Dictionary<string, Dictionary<IParseTree, object>> ListIntermediate { get; private set; } = new();
        }
    }
}
